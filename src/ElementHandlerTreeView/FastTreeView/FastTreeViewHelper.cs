using System;
using System.Windows.Forms;
using System.Threading;

namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView
{
  /// <summary>
  /// This class has two propose
  /// <para></para>
  /// <para></para>
  /// Make the interface the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode"/> usable .
  /// A <see cref="System.Windows.Forms.TreeView"/> Control is connected with a <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode"/>
  /// element and after that the <see cref="System.Windows.Forms.TreeView"/> also works with all elements the
  /// the inserted <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode"/> element contain.
  /// <para>
  /// The Second propose is to increase the performance of the
  /// <see cref="System.Windows.Forms.TreeView"/> on work with the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode"/>.
  /// The  <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.FastTreeViewHelper"/> class ensure
  /// that all elements on each level are online. If the user expanding the specified Node by pressing the +,
  /// then the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.FastTreeViewHelper"/> make the elements, there are all children
  /// from corresponded Parent <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode"/> element to the <see cref="System.Windows.Forms.TreeView"/>
  /// Control visible.
  /// </para>
  /// </summary>
    public class FastTreeViewHelper : IDisposable
    {
      /// <summary>
      /// Drives lazy loading: expanding a branch moves its children into the control.
      /// </summary>
      private TreeView treeView;
      private IFastTreeNode rootNode;

      /// <summary>
      /// Constructor for creating <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.FastTreeViewHelper"/>.
      /// </summary>
      /// <param name="treeView">this parameter passed the <see cref="System.Windows.Forms.TreeView"/>
      /// control to bind it with a <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode"/> element.</param>
      /// <param name="root">this parameter passed the root  <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode"/> element to the <see cref="System.Windows.Forms.TreeView"/>
      /// when the constructor called the"TreeView" is automatic initialized with the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode.Children"/>  of passed root element.</param>
      public FastTreeViewHelper(TreeView treeView, IFastTreeNode root)
        {
            this.treeView = treeView;
            treeView.BeforeExpand+=new TreeViewCancelEventHandler(treeView_BeforeExpand);
            treeView.AfterExpand+=new TreeViewEventHandler(treeView_AfterExpand);
            treeView.BeforeCollapse+=new TreeViewCancelEventHandler(treeView_BeforeCollapse);

            rootNode = root;
            rootNode.ChildAdded+=new EventHandler<ChildChangedEventArgs>(rootNode_ChildAdded);
            rootNode.ChildRemoved+=new EventHandler<ChildChangedEventArgs>(rootNode_ChildRemoved);
            // Only the root's direct children are created here. Deeper levels stay offline until
            // they are expanded.
            foreach (IFastTreeNode child in root.Children)
            {
              Add(treeView.Nodes, child);
            }

        }

      /// <summary>
      /// Dispose all bound resources
      /// </summary>
      public void Dispose()
      {
        // Disposing each top-level node recursively disposes its subtree and detaches all node
        // events.
        foreach (IFastTreeNode child in this.rootNode.Children)
          Remove(this.treeView.Nodes, child);
        
        this.rootNode.ChildAdded -= new EventHandler<ChildChangedEventArgs>(rootNode_ChildAdded);
        this.rootNode.ChildRemoved -= new EventHandler<ChildChangedEventArgs>(rootNode_ChildRemoved);
        rootNode = null;

        this.treeView.BeforeExpand -= new TreeViewCancelEventHandler(treeView_BeforeExpand);
        this.treeView.AfterExpand -= new TreeViewEventHandler(treeView_AfterExpand);
        this.treeView.BeforeCollapse -= new TreeViewCancelEventHandler(treeView_BeforeCollapse);
        this.treeView = null;
      }

      /// <summary>
      /// Influences the <see cref="System.Windows.Forms.TreeView"/> control, to select with selected
      /// <paramref name="node"/> <see cref="IFastTreeNode"/> element. The selected Element is automatic visible. 
      /// </summary>
      /// <param name="node"><see cref="IFastTreeNode"/> element that the <see cref="System.Windows.Forms.TreeView"/>
      /// control must select, this element is also visible.</param>
      public void SelectTreeNode(IFastTreeNode node)
      {
        TreeNode treeNode = EnsureVisible(node);
        if (treeNode != null)
          CallOnTreeViewThreadIfNecessary(()=>
          {
          this.treeView.SelectedNode = treeNode;
          });
      }

      /// <summary>
      /// Search the next <see cref="TreeNode"/> from given <see cref="TreeView.SelectedNode"/> which contains the specified <paramref name="SubText"/>.
      /// This methode works hierarchic, and search the next <see cref="IFastTreeNode"/> from this <see cref="TreeView.SelectedNode"/> in the Tree.
      /// <para>
      /// The found <see cref="TreeNode"/> is selected.</para>
      /// </summary>
      /// <param name="SubText">the Text which the next <see cref="TreeNode"/>.<see cref="TreeView.SelectedNode"/> must
      /// match.</param>
      /// <returns>The <see cref="IFastTreeNode"/> was selected</returns>
      public IFastTreeNode FindAndSelectNextTreeNode(string SubText)
      {
        CallOnTreeViewThreadIfNecessary(() =>
        {
        this.treeView.Cursor = Cursors.WaitCursor;
        treeView.BeginUpdate();
        });
        // The search runs on the tree view thread while the tree is frozen. It also brings every
        // node it passes online, so a search that reaches the end has loaded the whole tree.
        TreeNode nextTreeNode = null;
        CallOnTreeViewThreadIfNecessary(() =>
        {
        nextTreeNode = FindNextTreeNode(treeView.SelectedNode, SubText);
        });
        CallOnTreeViewThreadIfNecessary(() =>
        {
        this.treeView.EndUpdate();
        this.treeView.Cursor = Cursors.Default;
        });
        if (nextTreeNode!=null)
        {
          CallOnTreeViewThreadIfNecessary(() =>
          {
          treeView.SelectedNode = nextTreeNode;
          });
          return GetFastTreeNode(nextTreeNode);
        }
        return null;
      }
      private void rootNode_ChildRemoved(object sender, ChildChangedEventArgs e)
      {
        Remove(this.treeView.Nodes, e.Child);
      }

      private void rootNode_ChildAdded(object sender, ChildChangedEventArgs e)
      {
        Add(this.treeView.Nodes, e.Child);
      }

      /// <summary>
      /// Children are moved in just before the expand, so the control expands a branch that is
      /// already filled. The update bracket avoids repainting for each node added.
      /// </summary>
      private void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
      {
        TreeView tv = sender as TreeView;
        if (tv != null)
        {
          tv.Cursor = Cursors.WaitCursor;
          tv.BeginUpdate();
          (e.Node as ExtendedTreeNode).IsOnline = true;
          tv.EndUpdate();
        }
      }

      private void treeView_AfterExpand(object sender, TreeViewEventArgs e)
      {
        TreeView tv = sender as TreeView;
        if (tv != null)
          tv.Cursor = Cursors.Default;
      }

      private void treeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
      {
        CallOnTreeViewThreadIfNecessary(() =>
        {
        this.treeView.BeginUpdate();
        });
        (e.Node as ExtendedTreeNode).IsOnline = false;
        CallOnTreeViewThreadIfNecessary(() =>
        {
        this.treeView.EndUpdate();
        });
      }
      
      private void Add(TreeNodeCollection dest, IFastTreeNode child)
      {
        CallOnTreeViewThreadIfNecessary(() =>
        {
        dest.Add(new ExtendedTreeNode(child));
        });
      }

      private void Remove(TreeNodeCollection src, IFastTreeNode child)
      {
        ExtendedTreeNode removedTreeNode=null;
        foreach (TreeNode node in src)
          if (GetFastTreeNode(node)==child)
          {
            removedTreeNode = node as ExtendedTreeNode;
            break;
          }
        if (removedTreeNode != null)
        {
          CallOnTreeViewThreadIfNecessary(()=>
          {
            src.Remove(removedTreeNode);
          });
          removedTreeNode.Dispose();
        }
      }

      private void CallOnTreeViewThreadIfNecessary(ThreadStart asynchronCall)
      {
        if (this.treeView.InvokeRequired)
          this.treeView.Invoke(asynchronCall);
        else
          asynchronCall();
      }

      private TreeNode EnsureVisible(IFastTreeNode node)
      {
        TreeNode treeNode = GetTreeNodeToFastTreeNode(node);
        if (treeNode != null)
          CallOnTreeViewThreadIfNecessary(() =>
          {
            treeNode.EnsureVisible();
          });
        return treeNode;
      }

      private TreeNode GetTreeNodeToFastTreeNode(IFastTreeNode fastTreeNode)
      {
        // The lookup walks up to the root recursively and brings each ancestor online, so a deep
        // target loads its whole ancestor path. Returns null if any ancestor has no tree node.
        TreeNodeCollection collection=null;
        if (fastTreeNode!=null)
        {
          if (fastTreeNode.Parent==this.rootNode)
            collection = this.treeView.Nodes;
          else
          {
            TreeNode treeNode = GetTreeNodeToFastTreeNode(fastTreeNode.Parent);
            if (treeNode!=null)
            {
              (treeNode as ExtendedTreeNode).IsOnline = true;
              collection = treeNode.Nodes;
            }
          }
          if (collection!=null)
            foreach (TreeNode node in collection)
              if (GetFastTreeNode(node) == fastTreeNode)
                return node;
        }
        return null;
      }

      private TreeNode FindNextTreeNode(TreeNode StartTreeNode, string SubText)
      {
        // The match is a case-insensitive substring test. With no node selected, the search starts
        // at the first root node.
        String searchText = SubText.ToLower();
        for (TreeNode NextTreeNode = GetNextTreeNode(StartTreeNode); NextTreeNode != null; NextTreeNode = GetNextTreeNode(NextTreeNode))
        {
          String nodeText = NextTreeNode.Text.ToLower();
          if (nodeText.Contains(searchText))
            return NextTreeNode;
        }
        return null;
      }

      /// <summary>
      /// Depth-first pre-order step: the first child if there is one, otherwise the next sibling of
      /// the nearest ancestor that has one.
      /// </summary>
      private TreeNode GetNextTreeNode(TreeNode currentTreeNode)
      {
        if (currentTreeNode == null)
        {
          if (this.treeView.Nodes.Count > 0)
            return this.treeView.Nodes[0];
          else
            return null;
        }
        (currentTreeNode as ExtendedTreeNode).IsOnline = true;
        if (currentTreeNode.Nodes.Count > 0)
          return currentTreeNode.Nodes[0];
        // The placeholder is gone once the node is online, so a Nodes count of 0 here really means
        // the node has no children.
        return GetNextTreeNodeWithoutChildren(currentTreeNode);
      }

      private TreeNode GetNextTreeNodeWithoutChildren(TreeNode CurrentTreeNode)
      {
        TreeNode NextTreeNode = CurrentTreeNode.NextNode;
        if (NextTreeNode != null)
          return NextTreeNode;

        if (CurrentTreeNode.Parent != null)
          return GetNextTreeNodeWithoutChildren(CurrentTreeNode.Parent);

        return null;
      }

      /// <summary>
      /// <para>
      /// This  method return the <see cref="IFastTreeNode"/> which is connected with
      /// specified <see cref="System.Windows.Forms.TreeNode"/> from parameter <paramref name="node"/>.
      /// </para>
      /// <para>
      /// This methode do only one operation, make a Cast from TreeNode to ExtendedTreeNode
      /// and return the <see cref="ExtendedTreeNode.FastTreeNode"/> Property.
      /// </para>
      /// </summary>
      /// <param name="node">Element from which a <see cref="IFastTreeNode"/> is returned</param>
      /// <returns><see cref="IFastTreeNode"/> that were connected with specified <see cref="System.Windows.Forms.TreeNode"/>
      /// or <c>null</c> if no <see cref="IFastTreeNode"/> specified for the <see cref="System.Windows.Forms.TreeNode"/>.</returns>
      public static IFastTreeNode GetFastTreeNode(TreeNode node)
      {
        ExtendedTreeNode extNode = node as ExtendedTreeNode;
        if (extNode != null)
          return extNode.FastTreeNode;
        return null;
      }
  }
}
