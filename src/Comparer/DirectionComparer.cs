/*
 * Orders filter tree nodes by direction. Non-incoming nodes come first, because false compares
 * lower than true. A sub-frame handler takes the direction of its parent frame, and any other node
 * type counts as not incoming.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Comparer
{
  internal class DirectionComparer:IComparer<IFilterTreeNode>
  {
    #region IComparer members

    public int Compare(IFilterTreeNode x, IFilterTreeNode y)
    {
      // An outgoing x and an incoming y compare as false against true, which gives a negative
      // result.
      return IsDirectionIncoming(x).CompareTo(IsDirectionIncoming(y));
    }
    #endregion

    #region Helper methods

    private static bool IsDirectionIncoming(IFilterTreeNode Handler)
    {
      IFrameHandler handler = Handler as IFrameHandler;
      if (handler != null)
      {
        return handler.IsIncoming();
      }
      ISubFrameHandler subFrameHandler = Handler as ISubFrameHandler;
      return subFrameHandler != null && subFrameHandler.ParentFrameHandler.IsIncoming();
    }
    #endregion
  }
}
