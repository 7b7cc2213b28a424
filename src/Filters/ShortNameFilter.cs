/*
 * Tree filter that keeps a node when its handler name satisfies the condition or any descendant's
 * name does.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.Filters;

using System;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;

class ShortNameFilter : ITreeViewFilter
{
    Predicate<String> condition;

    public ShortNameFilter()
    {
        this.condition = (String text) => true;
    }

    public Predicate<String> Condition
    {
        set
        {
            // Null resets the condition to accept-all.
            if (value != null)
                condition = value;
            else
                condition = (String text) => true;
        }
    }

    private Boolean isTrue(IFilterTreeNode EHandler)
    {
        // Every node must be an ElementHandler; otherwise handler is null and reading Name throws.
        ElementHandler handler = EHandler as ElementHandler;

        if (condition(handler.Name))
            return true;

        foreach (var child in EHandler.Children)
            if (isTrue(child))
                return true;

        return false;
    }

    public Boolean isTrue(IFilterTreeNode EHandler, out Boolean checkChildrenIfFalse)
    {
        // Always false, because the recursive check has already searched the whole subtree.
        checkChildrenIfFalse = false;

        return isTrue(EHandler);
    }
}
