using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace torneTec.FlexRayMM.GUI.CommonControls
{
    /// <summary>
    /// An element shown in a filtered tree view: the tree follows its children through the child
    /// events and redraws its node on <see cref="ContentChanged"/>.
    /// </summary>
    public interface IFilterTreeNode
    {
        /// <summary>
        /// Gets the parent element, null for a root.
        /// </summary>
        IFilterTreeNode Parent { get; }

        /// <summary>
        /// Gets the child elements.
        /// </summary>
        ICollection<IFilterTreeNode> Children { get; }

        /// <summary>
        /// Gets the group id; sibling elements with the same group id share one tree node.
        /// </summary>
        string GroupId { get; }

        /// <summary>
        /// Sets text and image of the tree node that shows this element.
        /// </summary>
        void ConfigureTreeNode(TreeNode treeNode);

        /// <summary>
        /// Occurs when the text or the image of the element changed.
        /// </summary>
        event EventHandler ContentChanged;

        /// <summary>
        /// Occurs when a child has been added.
        /// </summary>
        event EventHandler<FilterTreeNodeChildEventArgs> ChildElementAddedEvent;

        /// <summary>
        /// Occurs when a child has been removed.
        /// </summary>
        event EventHandler<FilterTreeNodeChildEventArgs> ChildElementRemovedEvent;
    }

    /// <summary>
    /// Decides which elements a filtered tree view shows.
    /// </summary>
    public interface ITreeViewFilter
    {
        /// <summary>
        /// Returns whether the element is shown; when false, <paramref name="checkChildrenIfFalse"/>
        /// tells whether its descendants must still be tested (they then show in its place).
        /// </summary>
        bool isTrue(IFilterTreeNode EHandler, out bool checkChildrenIfFalse);
    }

    /// <summary>
    /// Holds the filters of a tree view; they take effect on <see cref="RunFilters"/>.
    /// </summary>
    public interface IFilterManager
    {
        void AddFilter(ITreeViewFilter filter);
        void RemoveFilter(ITreeViewFilter filter);
        void RunFilters();
    }

    /// <summary>
    /// A window whose tree can be searched.
    /// </summary>
    public interface ITextFinder
    {
        /// <summary>
        /// Selects the next tree node after the selected one that fulfills the condition; returns
        /// whether one was found.
        /// </summary>
        bool FindNext(Predicate<TreeNode> condition);
    }

    /// <summary>
    /// A window showing the properties of the selected elements.
    /// </summary>
    public interface IPropertyGrid
    {
        object SelectedObject { get; set; }
        object[] SelectedObjects { get; set; }
        PropertyGrid PropertyGrid { get; }
        void RefreshPropertyView();
    }

    /// <summary>
    /// Event data naming the child that was added or removed.
    /// </summary>
    public class FilterTreeNodeChildEventArgs : EventArgs
    {
        public FilterTreeNodeChildEventArgs(IFilterTreeNode child)
        {
            Child = child;
        }

        public IFilterTreeNode Child { get; private set; }
    }

    /// <summary>
    /// Drag data over or dropped on a tree node; the handler sets <see cref="DragEventArgs.Effect"/>.
    /// </summary>
    public class SelectedDragEventArgs : DragEventArgs
    {
        public SelectedDragEventArgs(DragEventArgs e, TreeNode selectedNode)
            : base(e.Data, e.KeyState, e.X, e.Y, e.AllowedEffect, e.Effect)
        {
            SelectedNode = selectedNode;
        }

        /// <summary>
        /// Gets the tree node under the mouse.
        /// </summary>
        public TreeNode SelectedNode { get; private set; }
    }
}
