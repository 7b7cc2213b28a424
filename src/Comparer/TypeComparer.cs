/*
 * Orders tree nodes so that dynamic frames, and subframes whose parent frame is dynamic, come
 * before static ones, because false sorts before true in bool.CompareTo. Every other node counts
 * as static, so comparing two non-frame nodes, or a static frame with a non-frame node, returns 0
 * and sets no further order.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Cluster;
using ECUHandler = torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU.ECUHandler;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Comparer
{
    internal class TypeComparer : IComparer<IFilterTreeNode>
    {
        public int Compare(IFilterTreeNode x, IFilterTreeNode y)
        {
            return GetIsStatic(x).CompareTo(GetIsStatic(y));
        }

        private static bool GetIsStatic(IFilterTreeNode Handler)
        {
            if(Handler is IFrameHandler)
            {
                return !(Handler as IFrameHandler).IsDynamic();
            }

            if (Handler is ISubFrameHandler)
            {
                return !(Handler as ISubFrameHandler).ParentFrameHandler.IsDynamic();
            }
            return true;
        }
    }
}
