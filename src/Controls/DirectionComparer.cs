/*
 * Sorts tree nodes by whether they belong to an incoming frame. Since false sorts before true,
 * outgoing frames, their children and all non-frame nodes come before incoming frames and their
 * children.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class DirectionComparer : IComparer<IFilterTreeNode>
    {
        #region IComparer<IFilterTreeNode> Members

        public int Compare(IFilterTreeNode x, IFilterTreeNode y)
        {
            // Nodes with the same direction compare as 0, so their relative order is left to the
            // sort.
            return IsDirectionIncoming(x).CompareTo(IsDirectionIncoming(y));
        }

        #endregion

        #region Private methods
        /// <summary>
        /// A frame uses its own IsIncoming, a frame child asks its owning Frame, and any other node
        /// yields false.
        /// </summary>
        static private bool IsDirectionIncoming(IFilterTreeNode Handler)
        {
            IFrameHandler FrameHandler = Handler as IFrameHandler;
            if (FrameHandler != null)
                return FrameHandler.IsIncoming();
            else
            {
                IFrameChildHandler FrameChildHandler = Handler as IFrameChildHandler;
                return ((FrameChildHandler != null) && FrameChildHandler.Frame.IsIncoming());
            }
        }
        #endregion
    }
}
