#region Usings

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.InternalDesign.TreeViewWrapper;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using torneTec.FlexRayMM.DataManager.Interfaces;
using torneTec.FlexRayMM.ProjectManager.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView;

#endregion

namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView
{
    internal partial class ElementHandlerTreeView : UserControl, IFilterManager, ISortingManager, ITextFinder, IDataAccess, ITreeViewAppearance
    {
        private IDataStructureWrapper dataStructure;
        private FastTreeNodeDataStructure treeNodeDataStructure;
        private DragingHandler dragingHandler;

        private FastTreeViewHelper helper;

        /// <summary>
        /// Creates a new instance of <see cref="ElementHandlerTreeView"/>
        /// </summary>
        public ElementHandlerTreeView()
        {
            InitializeComponent();
            multiSelectionTreeView1.AfterSelect += new TreeViewEventHandler(multiSelectionTreeView1_AfterSelect);
         
            dataStructure = null;
            treeNodeDataStructure = new FastTreeNodeDataStructure();
            helper = new FastTreeViewHelper(multiSelectionTreeView1, treeNodeDataStructure.RootNode);
            dragingHandler = new DragingHandler(multiSelectionTreeView1);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the selected node is still highlighted when the tree view control has lost the focus.
        /// </summary>
        public bool HideSelection
        {
            get
            {
                return multiSelectionTreeView1.HideSelection;
            }
            set
            {
                multiSelectionTreeView1.HideSelection = value;
            }
        }

        public ImageList ImageList
        {
            get
            {
                return multiSelectionTreeView1.ImageList;
            }
            set
            {
                multiSelectionTreeView1.ImageList = value;
            }
        }

        /// <summary>
        /// Occurs after the tree node has been selected.
        /// </summary>
        public event TreeViewEventHandler AfterSelect;

        /// <summary>
        /// Returns an empty list rather than null for nodes that are not element-handler nodes.
        /// </summary>
        public static IList<IElementHandler> GetElementHandlers(TreeNode node)
        {
            ElementHandlerFastTreeNode elementHandlerFastNode = FastTreeViewHelper.GetFastTreeNode(node) as ElementHandlerFastTreeNode;
            if (elementHandlerFastNode != null)
            {
                return elementHandlerFastNode.ElementHandlers;
            }
            return new List<IElementHandler>();
        }

        /// <summary>
        /// Gets a collection of <see cref="IElementHandler"/> objects of the selected nodes.
        /// </summary>
        public ICollection<IElementHandler> SelectedElementHandlers 
        {
            get
            {
                // A handler may sit under several selected nodes; each is added only once.
                IList<IElementHandler> Out = new List<IElementHandler>();
                foreach (TreeNode node in multiSelectionTreeView1.SelectedNodes)
                {
                    foreach (IElementHandler handler in GetElementHandlers(node))
                    {
                        if (!Out.Contains(handler))
                        {
                            Out.Add(handler);
                        }
                    }
                }
                return Out;
            }
        }
       
        public IDataStructureWrapper DataStructure
        {
            get
            {
                return dataStructure;
            }
            set
            {
                // Only a new value is passed on, so assigning the same structure again does not
                // rebuild the tree.
                if (value != dataStructure)
                {
                    dataStructure = value;
                    treeNodeDataStructure.DataStructure = value;
                    dragingHandler.DataStructure = value;
                }
            }
        }

        /// <summary>
        /// Searches for a tree node that represents the provided element handler instance and selects it. 
        /// If such a tree node cannot be found, the selection is cleared.
        /// </summary>
        /// <param name="elementHandler"><see cref="IElementHandler"/> instance to select corresponding tree node.</param>
        public void SelectElementHandler(IElementHandler elementHandler)
        {
            // Unlike the summary says, nothing is changed when no node is found; the selection
            // stays as it was.
            IFastTreeNode fastTreeNode = treeNodeDataStructure.GetFastTreeNodeToElementHandler(elementHandler);
            if (fastTreeNode != null)
            {
                helper.SelectTreeNode(fastTreeNode);
            }
        }

        #region IFilterManager Members

        /// <summary>
        /// Adds a filter to the filter chain
        /// </summary>
        /// <param name="f">Filter to add to the filter chain</param>
        /// <remarks>
        /// <para>The <see cref="TreeViewWrapper"/> creates a filter chain. The filter are always combined by
        /// a logical 'AND'. The combined result has to be refreshed by a call of the <see cref="RunFilters"/>
        /// method.</para>
        /// </remarks>
        public void AddFilter(IDataTreeViewFilter f)
        {
            treeNodeDataStructure.AddFilter(f);
        }

        /// <summary>
        /// Removes a filter from the filter chain
        /// </summary>
        /// <param name="f">Filter to remove from the filter chain</param>
        public void RemoveFilter(IDataTreeViewFilter f)
        {
            treeNodeDataStructure.RemoveFilter(f);
        }

        /// <summary>
        /// Executes the filter chain and reorganizes the tree structure.
        /// </summary>
        public void RunFilters()
        {
            multiSelectionTreeView1.Cursor = Cursors.WaitCursor;

            treeNodeDataStructure.RunFilters();

            //Work around to update the treeview
            if (multiSelectionTreeView1.Nodes.Count == 0)
            {
                multiSelectionTreeView1.Nodes.Add(new TreeNode());
                multiSelectionTreeView1.Nodes.Clear();
            }
            multiSelectionTreeView1.Cursor = Cursors.Default;
        }

        #endregion

        #region ISortingManager Members

        /// <summary>
        /// Gets or sets a value indicating whether contained tree nodes get sorted
        /// </summary>
        public bool Sorted
        {
            get
            {
                return multiSelectionTreeView1.Sorted;
            }
            set
            {
                multiSelectionTreeView1.Sorted = value;
            }
        }

        /// <summary>
        /// Gets or sets an object that performs a comparison of two data objects of type <see cref="IElementHandler"/>
        /// </summary>
        public IComparer<IElementHandler> ElementHandlerSorter
        {
            get
            {
                if (multiSelectionTreeView1.TreeViewNodeSorter is TreeNodeComparer)
                {
                    return ((TreeNodeComparer)multiSelectionTreeView1.TreeViewNodeSorter).ElementHandlerComparer;
                }
                return null;
            }
            set
            {
                multiSelectionTreeView1.BeginUpdate();
                // The comparer is wrapped for tree nodes, so the getter returns null for any other
                // TreeViewNodeSorter.
                multiSelectionTreeView1.TreeViewNodeSorter = new TreeNodeComparer(value);
                multiSelectionTreeView1.EndUpdate();
            }
        }

        /// <summary>
        /// Resorts the tree nodes, based on the how <see cref="ElementHandlerSorter"/> defines the result of a comparison.
        /// </summary>
        public void Sort()
        {
            multiSelectionTreeView1.BeginUpdate();
            multiSelectionTreeView1.Sort();
            multiSelectionTreeView1.EndUpdate();
        }

        #endregion

        #region ITextFinder Members
        /// <summary>
        /// Searches a next item in the tree view containing the sub text
        /// </summary>
        /// <param name="subText">Text to search in the <see cref="MultiSelectionTreeView"/></param>
        /// <returns>Return true if the tree view contains a node where the subText is part of</returns>
        public bool FindNext(string subText)
        {
            TreeNode findNode = helper.FindAndSelectNextTreeNode(subText);
            return findNode != null;
        }

        #endregion

        #region IDataAccess Members
        public SendMessage SendMessage { get { return dragingHandler.SendMessage; } set { dragingHandler.SendMessage = value; } }

        #endregion

        protected void OnAfterSelect(TreeViewEventArgs e)
        {
            if (AfterSelect != null)
            {
                AfterSelect(this, e);
            }
        }

        private void multiSelectionTreeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            OnAfterSelect(e);
        }

        private void multiSelectionTreeView1_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        private void multiSelectionTreeView1_KeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }

        private void testToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu text chosen in the Opening handler decides whether this expands or
            // collapses.
            bool Expand = FolderToolStripMenuItem.Text.Equals("Expand All");

            multiSelectionTreeView1.BeginUpdate();

            foreach (TreeNode tn in multiSelectionTreeView1.SelectedNodes)
            {
                if (Expand)
                {
                    tn.ExpandAll();
                }
                else
                {
                    tn.Collapse(true);
                }
            }

            multiSelectionTreeView1.EndUpdate();
        }

        private void TreeViewContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // The menu stays closed unless every selected node is in the same state and none is a
            // cluster.
            e.Cancel = true;

            bool isExpanded = true;
            bool isCollapsed = true;

            foreach (TreeNode tn in multiSelectionTreeView1.SelectedNodes)
            {
                isExpanded &= tn.IsExpanded;
                isCollapsed &= !tn.IsExpanded;

                // Equal flags mean either a mixed selection or no nodes at all, so the menu is
                // suppressed. Precondition: each node yields at least one handler, or indexing [0]
                // throws.
                if ((isExpanded == isCollapsed) || GetElementHandlers(tn)[0] is ClusterHandler)
                {
                    return;
                }
            }

            e.Cancel = false;

            if (isExpanded)
            {
                FolderToolStripMenuItem.Text = "Collapse";
            }
            else
            {
                FolderToolStripMenuItem.Text = "Expand All";
            }
        }
    }
}
