/*
 * Passes only task handlers and HIL signal instance handlers. Every other node is rejected but
 * keeps checkChildrenIfFalse true, so the search continues into its children to find them.
 */
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class TaskDataTreeViewFilter : ITreeViewFilter
    {
        #region ITreeViewFilter
        public bool isTrue(IFilterTreeNode EHandler, out bool checkChildrenIfFalse)
        {
            checkChildrenIfFalse = true;

            if ((EHandler is TaskHandler) ||
                (EHandler is HILSignalInstanceHandler))
                return true;
            else
                return false;
        }
        #endregion
    
    }
}
