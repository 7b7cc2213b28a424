/*
 * Decides which tree nodes stay visible: nodes of handler type T pass or fail by the delegate with
 * the stored selected flag, SelectedGeneratorHandler nodes always pass, and any other node passes
 * only if a descendant passes.
 */
using torneTec.FlexRayMM.GUI.CommonControls;
using static torneTec.FlexRayMM.GUI.InternalDesign.Controls.ElementSelectionPanel;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Filters
{
    class SelectedElementFilter<T> : ITreeViewFilter where T : BusinessLogic.ElementHandler
    {
        ConditionPassed<T> conditionPassed;
        bool selected;

        public SelectedElementFilter(ConditionPassed<T> conditionPassed, bool selected)
        {
            this.conditionPassed = conditionPassed;
            this.selected = selected;
        }
        public bool isTrue(IFilterTreeNode EHandler, out bool checkChildrenIfFalse)
        {
            // isTrue itself always reports false here, so callers get no request to search a
            // failing node's children.
            checkChildrenIfFalse = false;
            if (EHandler is T)
            {
                return conditionPassed((T)EHandler, selected);
            }
            else if (EHandler is BusinessLogic.SelectedGeneratorHandler)
            {
                return true;
            }
            // Calling isTrue on each child recurses through the whole subtree depth-first,
            // stopping at the first passing node.
            return IsOneChildInBranchTrue(EHandler);
        }

        private bool IsOneChildInBranchTrue(IFilterTreeNode treeNode)
        {
            bool tmpShowChildren;
            foreach (IFilterTreeNode child in treeNode.Children)
            {
                if (isTrue(child, out tmpShowChildren))
                {
                    return true;
                }
                else if (tmpShowChildren)
                {
                    if (IsOneChildInBranchTrue(child))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

    }
}
