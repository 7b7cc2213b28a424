using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView;

namespace torneTec.FlexRayMM.GUI.CommonControls
{
    /// <summary>
    /// Shows a tree of <see cref="IFilterTreeNode"/> elements in a tree view: the children of the
    /// root element are the top nodes, the added filters (all must pass) decide which elements are
    /// shown, and sibling elements with the same group id share one node. A node's children enter
    /// the tree view when it is expanded.
    /// </summary>
    public class FilterTreeViewHelper : IFilterManager
    {
        private readonly TreeView treeView;
        private readonly FilterFastTreeNode rootNode;
        private readonly FastTreeViewHelper fastTreeViewHelper;
        private readonly List<ITreeViewFilter> filters;
        private IFilterTreeNode rootElementHandler;

        public FilterTreeViewHelper(TreeView treeView)
        {
            this.treeView = treeView;
            this.filters = new List<ITreeViewFilter>();
            this.rootNode = new FilterFastTreeNode(null, null);
            this.fastTreeViewHelper = new FastTreeViewHelper(treeView, this.rootNode);
        }

        /// <summary>
        /// Gets or sets the element whose children are the top nodes of the tree.
        /// </summary>
        public IFilterTreeNode RootElementHandler
        {
            get
            {
                return this.rootElementHandler;
            }
            set
            {
                if (value != this.rootElementHandler)
                {
                    this.rootNode.RemoveAllElementHandlers();
                    this.rootElementHandler = value;
                    if (value != null)
                    {
                        this.rootNode.AddElementHandler(value);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a filter; it takes effect on <see cref="RunFilters"/>.
        /// </summary>
        public void AddFilter(ITreeViewFilter filter)
        {
            lock (this.filters)
            {
                if (!this.filters.Contains(filter))
                {
                    this.filters.Add(filter);
                }
            }
        }

        /// <summary>
        /// Removes a filter; it takes effect on <see cref="RunFilters"/>.
        /// </summary>
        public void RemoveFilter(ITreeViewFilter filter)
        {
            lock (this.filters)
            {
                this.filters.Remove(filter);
            }
        }

        /// <summary>
        /// Applies the current filters to the whole tree.
        /// </summary>
        public void RunFilters()
        {
            ITreeViewFilter[] current;
            lock (this.filters)
            {
                current = this.filters.ToArray();
            }
            this.rootNode.Filter = new AndFilter(current);
        }

        /// <summary>
        /// Selects the next node after the selected one whose text contains the text, ignoring case.
        /// </summary>
        public bool FindNext(string subText)
        {
            string text = subText.ToLower();
            return this.FindNext(node => node.Text.ToLower().Contains(text));
        }

        /// <summary>
        /// Selects the next node after the selected one that fulfills the condition; the search
        /// runs through collapsed branches too.
        /// </summary>
        public bool FindNext(Predicate<TreeNode> condition)
        {
            TreeNode found = this.Walk(this.treeView.SelectedNode, condition, true).FirstOrDefault();
            if (found != null)
            {
                this.treeView.SelectedNode = found;
            }
            return found != null;
        }

        /// <summary>
        /// Returns all nodes of the tree that fulfill the condition.
        /// </summary>
        public IList<TreeNode> FindAll(Predicate<TreeNode> passedSearchCriteria)
        {
            return this.Walk(null, passedSearchCriteria, false);
        }

        /// <summary>
        /// Returns the node showing the element, filling the branches above it; null if the element
        /// is not shown.
        /// </summary>
        public TreeNode GetTreeNode(IFilterTreeNode elementHandler)
        {
            Stack<FilterFastTreeNode> path = new Stack<FilterFastTreeNode>();
            for (FilterFastTreeNode node = this.rootNode.Find(elementHandler); node != null && node != this.rootNode; node = node.ParentNode)
            {
                path.Push(node);
            }

            TreeNode treeNode = null;
            while (path.Count > 0)
            {
                FilterFastTreeNode wanted = path.Pop();
                TreeNodeCollection nodes = (treeNode == null) ? this.treeView.Nodes : BringOnline(treeNode).Nodes;
                treeNode = nodes.Cast<TreeNode>().FirstOrDefault(n => FastTreeViewHelper.GetFastTreeNode(n) == wanted);
                if (treeNode == null)
                {
                    return null;
                }
            }
            return treeNode;
        }

        /// <summary>
        /// Returns the elements shown by the tree node; empty for other nodes.
        /// </summary>
        public static IList<IFilterTreeNode> GetElementHandlers(TreeNode node)
        {
            FilterFastTreeNode fastTreeNode = FastTreeViewHelper.GetFastTreeNode(node) as FilterFastTreeNode;
            return (fastTreeNode != null) ? fastTreeNode.ElementHandlers : new List<IFilterTreeNode>();
        }

        /// <summary>
        /// Returns the elements shown by the tree nodes, each once.
        /// </summary>
        public static IList<IFilterTreeNode> GetElementHandlers(IEnumerable<TreeNode> nodes)
        {
            List<IFilterTreeNode> handlers = new List<IFilterTreeNode>();
            foreach (TreeNode node in nodes)
            {
                handlers.AddRange(GetElementHandlers(node).Where(handler => !handlers.Contains(handler)));
            }
            return handlers;
        }

        /// <summary>
        /// Walks the tree in display order after the start node (from the top if null), filling
        /// each branch it enters, and returns the first match or all matches.
        /// </summary>
        private IList<TreeNode> Walk(TreeNode start, Predicate<TreeNode> condition, bool firstOnly)
        {
            List<TreeNode> found = new List<TreeNode>();
            this.treeView.BeginUpdate();
            try
            {
                for (TreeNode node = this.GetNextTreeNode(start); node != null && !(firstOnly && found.Count > 0); node = this.GetNextTreeNode(node))
                {
                    if (condition(node))
                    {
                        found.Add(node);
                    }
                }
            }
            finally
            {
                this.treeView.EndUpdate();
            }
            return found;
        }

        private TreeNode GetNextTreeNode(TreeNode node)
        {
            if (node == null)
            {
                return (this.treeView.Nodes.Count > 0) ? this.treeView.Nodes[0] : null;
            }
            if (BringOnline(node).Nodes.Count > 0)
            {
                return node.Nodes[0];
            }
            for (; node != null; node = node.Parent)
            {
                if (node.NextNode != null)
                {
                    return node.NextNode;
                }
            }
            return null;
        }

        private static TreeNode BringOnline(TreeNode node)
        {
            ExtendedTreeNode extendedTreeNode = node as ExtendedTreeNode;
            if (extendedTreeNode != null)
            {
                extendedTreeNode.IsOnline = true;
            }
            return node;
        }

        /// <summary>
        /// Passes an element when every filter passes it; the first filter that fails decides
        /// whether the children are checked.
        /// </summary>
        private class AndFilter : ITreeViewFilter
        {
            private readonly ITreeViewFilter[] filters;

            public AndFilter(ITreeViewFilter[] filters)
            {
                this.filters = filters;
            }

            public bool isTrue(IFilterTreeNode EHandler, out bool checkChildrenIfFalse)
            {
                checkChildrenIfFalse = true;
                foreach (ITreeViewFilter filter in this.filters)
                {
                    if (!filter.isTrue(EHandler, out checkChildrenIfFalse))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }

    /// <summary>
    /// The model of one tree node: the elements it shows (one group id) and the nodes for their
    /// children that pass the filter. Children that fail it while their descendants may pass are
    /// watched, and those descendants are shown directly below this node.
    /// </summary>
    internal class FilterFastTreeNode : IFastTreeNode
    {
        private readonly List<IFilterTreeNode> handlers = new List<IFilterTreeNode>();
        private readonly List<IFilterTreeNode> filteredHandlers = new List<IFilterTreeNode>();
        private readonly List<IFastTreeNode> childNodes = new List<IFastTreeNode>();
        private readonly Dictionary<string, FilterFastTreeNode> groups = new Dictionary<string, FilterFastTreeNode>();
        private ITreeViewFilter filter;

        public FilterFastTreeNode(FilterFastTreeNode parent, ITreeViewFilter filter)
        {
            this.ParentNode = parent;
            this.filter = filter;
        }

        public event EventHandler<ChildChangedEventArgs> ChildAdded;
        public event EventHandler<ChildChangedEventArgs> ChildRemoved;
        public event EventHandler ContentChanged;

        public FilterFastTreeNode ParentNode { get; private set; }

        public IList<IFilterTreeNode> ElementHandlers
        {
            get { return this.handlers.AsReadOnly(); }
        }

        IList<IFastTreeNode> IFastTreeNode.Children
        {
            get { return this.childNodes.AsReadOnly(); }
        }

        IFastTreeNode IFastTreeNode.Parent
        {
            get { return this.ParentNode; }
        }

        /// <summary>
        /// Sets the filter of this node and its whole branch and brings the branch in line with it.
        /// </summary>
        public ITreeViewFilter Filter
        {
            set
            {
                this.filter = value;
                foreach (IFilterTreeNode handler in this.handlers.ToArray())
                {
                    this.SynchronizeChildren(handler);
                }
                foreach (FilterFastTreeNode child in this.childNodes.ToArray())
                {
                    child.Filter = value;
                }
            }
        }

        void IFastTreeNode.ConfigureTreeNode(TreeNode treeNode)
        {
            if (this.handlers.Count > 0)
            {
                this.handlers[0].ConfigureTreeNode(treeNode);
            }
        }

        public void AddElementHandler(IFilterTreeNode handler)
        {
            if (!this.handlers.Contains(handler))
            {
                this.handlers.Add(handler);
                this.ConnectChildEvents(handler);
                handler.ContentChanged += this.Handler_ContentChanged;
                this.SynchronizeChildren(handler);
                this.OnContentChanged();
            }
        }

        public void RemoveAllElementHandlers()
        {
            while (this.handlers.Count > 0)
            {
                this.RemoveHandler(this.handlers[0], this.handlers);
            }
        }

        /// <summary>
        /// Returns the node below this one that shows the element.
        /// </summary>
        public FilterFastTreeNode Find(IFilterTreeNode handler)
        {
            foreach (FilterFastTreeNode child in this.childNodes)
            {
                FilterFastTreeNode found = child.handlers.Contains(handler) ? child : child.Find(handler);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private void SynchronizeChildren(IFilterTreeNode handler)
        {
            foreach (IFilterTreeNode child in handler.Children.ToArray())
            {
                this.SynchronizeChild(child);
            }
        }

        private void SynchronizeChild(IFilterTreeNode child)
        {
            bool checkChildren = false;
            if (this.filter == null || this.filter.isTrue(child, out checkChildren))
            {
                this.RemoveHandler(child, this.filteredHandlers);
                this.InsertIntoTree(child);
            }
            else
            {
                this.RemoveFromTree(child);
                if (checkChildren)
                {
                    if (!this.filteredHandlers.Contains(child))
                    {
                        this.filteredHandlers.Add(child);
                        this.ConnectChildEvents(child);
                    }
                    this.SynchronizeChildren(child);
                }
                else
                {
                    this.RemoveHandler(child, this.filteredHandlers);
                }
            }
        }

        private void InsertIntoTree(IFilterTreeNode child)
        {
            FilterFastTreeNode node;
            if (this.groups.TryGetValue(child.GroupId, out node))
            {
                node.AddElementHandler(child);
            }
            else
            {
                node = new FilterFastTreeNode(this, this.filter);
                node.AddElementHandler(child);
                this.groups.Add(child.GroupId, node);
                this.childNodes.Add(node);
                if (this.ChildAdded != null)
                {
                    this.ChildAdded(this, new ChildChangedEventArgs(node));
                }
            }
        }

        /// <summary>
        /// Removes the element from the child nodes; a node losing its last element goes.
        /// </summary>
        private bool RemoveFromTree(IFilterTreeNode child)
        {
            FilterFastTreeNode node;
            if (!this.groups.TryGetValue(child.GroupId, out node) || !node.handlers.Contains(child))
            {
                return false;
            }
            if (node.handlers.Count == 1)
            {
                this.groups.Remove(child.GroupId);
                this.childNodes.Remove(node);
                if (this.ChildRemoved != null)
                {
                    this.ChildRemoved(this, new ChildChangedEventArgs(node));
                }
                node.RemoveAllElementHandlers();
            }
            else
            {
                node.RemoveHandler(child, node.handlers);
                node.OnContentChanged();
            }
            return true;
        }

        /// <summary>
        /// Stops watching an element of the list and removes what its children put below this node.
        /// </summary>
        private void RemoveHandler(IFilterTreeNode handler, List<IFilterTreeNode> list)
        {
            if (list.Remove(handler))
            {
                handler.ChildElementAddedEvent -= this.Handler_ChildAdded;
                handler.ChildElementRemovedEvent -= this.Handler_ChildRemoved;
                handler.ContentChanged -= this.Handler_ContentChanged;
                foreach (IFilterTreeNode child in handler.Children.ToArray())
                {
                    this.RemoveChild(child);
                }
            }
        }

        private void RemoveChild(IFilterTreeNode child)
        {
            if (!this.RemoveFromTree(child))
            {
                this.RemoveHandler(child, this.filteredHandlers);
            }
        }

        private void ConnectChildEvents(IFilterTreeNode handler)
        {
            handler.ChildElementAddedEvent += this.Handler_ChildAdded;
            handler.ChildElementRemovedEvent += this.Handler_ChildRemoved;
        }

        private void Handler_ChildAdded(object sender, FilterTreeNodeChildEventArgs e)
        {
            this.SynchronizeChild(e.Child);
        }

        private void Handler_ChildRemoved(object sender, FilterTreeNodeChildEventArgs e)
        {
            this.RemoveChild(e.Child);
        }

        private void Handler_ContentChanged(object sender, EventArgs e)
        {
            this.OnContentChanged();
        }

        private void OnContentChanged()
        {
            if (this.ContentChanged != null)
            {
                this.ContentChanged(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Access to the elements shown by a tree node.
    /// </summary>
    public static class TreeNodeExtensions
    {
        public static IList<IFilterTreeNode> GetElementHandlers(this TreeNode treeNode)
        {
            return FilterTreeViewHelper.GetElementHandlers(treeNode);
        }
    }

    /// <summary>
    /// Orders tree nodes by their first elements with the given element comparer; nodes without
    /// elements compare equal.
    /// </summary>
    public class TreeNodeComparer : IComparer
    {
        private readonly IComparer<IFilterTreeNode> elementHandlerComparer;

        public TreeNodeComparer(IComparer<IFilterTreeNode> elementHandlerComparer)
        {
            this.elementHandlerComparer = elementHandlerComparer;
        }

        public int Compare(object x, object y)
        {
            IFilterTreeNode handlerX = FilterTreeViewHelper.GetElementHandlers(x as TreeNode).FirstOrDefault();
            IFilterTreeNode handlerY = FilterTreeViewHelper.GetElementHandlers(y as TreeNode).FirstOrDefault();
            return (handlerX != null && handlerY != null) ? this.elementHandlerComparer.Compare(handlerX, handlerY) : 0;
        }
    }
}
