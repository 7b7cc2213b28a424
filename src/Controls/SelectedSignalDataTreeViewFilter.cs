/*
 * Passes every node except HIL frame and subframe handlers, and always asks for children to be
 * checked, so content below a rejected frame can still pass.
 */
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class SelectedSignalDataTreeViewFilter : ITreeViewFilter 
    {
        #region ITreeViewFilter Members

        public bool isTrue(IFilterTreeNode EHandler, out bool checkChildrenIfFalse)
        {
            checkChildrenIfFalse = true;

            return !((EHandler is BusinessLogic.HILFrameHandler) ||
                     (EHandler is BusinessLogic.HILSubFrameHandler));
        }

        #endregion
    }
}
