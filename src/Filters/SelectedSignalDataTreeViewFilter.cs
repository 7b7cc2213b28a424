/*
 * Hides HIL frame and sub-frame nodes from a tree view while always setting checkChildrenIfFalse
 * so their children are still examined; every other node passes.
 */
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.SubFrame;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Filters
{
    internal class SelectedSignalDataTreeViewFilter : ITreeViewFilter
    {
        public bool isTrue(IFilterTreeNode EHandler, out bool checkChildrenIfFalse)
        {
            checkChildrenIfFalse = true;

            if (EHandler is HILFrameHandler)
            {
                return false;
            }

            if (EHandler is HILSubFrameHandler)
            {
                return false;
            }

            return true;
        }
    }
}
