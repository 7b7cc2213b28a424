/*
 * Sorts nodes that belong to dynamic frames before static ones, since false sorts before true.
 * Nodes outside any frame count as static, so they follow dynamic frames and their children.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class TypeComparer: IComparer<IFilterTreeNode> 
    {
        #region IComparer<IFilterTreeNode> Members

        public int Compare(IFilterTreeNode x, IFilterTreeNode y)
        {
            return GetIsStatic(x).CompareTo(GetIsStatic(y));
        }

        #endregion

        static private bool GetIsStatic(IFilterTreeNode Handler)
        {

            IFrameHandler FrameHandler = Handler as IFrameHandler;
            if (FrameHandler != null)
                return !FrameHandler.IsDynamic();
            else
            {
                IFrameChildHandler FrameChildHandler = Handler as IFrameChildHandler;
                // A frame child uses its owning Frame; a node that is neither frame nor frame
                // child counts as static.
                return ((FrameChildHandler == null) || !FrameChildHandler.Frame.IsDynamic());
            }
        }
    }
}
