using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView
{
  /// <summary>
  /// This class ist used by the FastTreeViewHelper class only.
  /// <para></para>
  /// <para></para>
  /// The ExtendedTreeNode is a ordinary TreeNode with additional features to ensure, that the
  /// TreeNodes can work with a FastTreeNode, by config the TreeNode by the interface
  /// <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode"/>.
  /// The <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.ExtendedTreeNode"/>
  /// are <see cref="System.IDisposable"/> and are
  /// automatic disposed if the User, do a <see cref="System.IDisposable.Dispose"/> operation
  /// with the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.FastTreeViewHelper"/>
  /// Class. If the User dispose the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.FastTreeViewHelper"/>
  /// then all <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.ExtendedTreeNode"/> also will be disposed.
  /// </summary>
  internal class ExtendedTreeNode : TreeNode, IDisposable
  {

    /// <summary>
    /// This Constructor only used by the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.FastTreeViewHelper"/> class.
    /// <para>
    /// <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.FastTreeViewHelper"/>
    /// connect the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode.ContentChanged"/> and the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode.ChildAdded"/> and the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode.ChildRemoved"/>
    /// event with the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode"/> Interface
    /// to synchronise the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.ExtendedTreeNode"/> with the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode"/>.
    /// If the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.FastTreeViewHelper"/> is disposed these Events are
    /// also disconnected.
    /// </para>
    /// </summary>
    /// <param name="fastTreeNode">this parameter passed the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode"/> with her <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode.Children"/>
    /// to create all <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.ExtendedTreeNode"/>, and assigned
    /// to root node and her <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.ExtendedTreeNode.Nodes">Nodes</see>.</param>
    public ExtendedTreeNode(IFastTreeNode fastTreeNode)
    {
      // Children start out in the offline list rather than in Nodes, so a large subtree creates
      // TreeNode objects but keeps them out of the control until the branch is expanded.
      SetStateToOfflineAndInitializeOfflineListWithAllChildren(fastTreeNode);
      ConnectThisWithFastTreeNode(fastTreeNode);
      // Requires fastTreeNode to be set already. It adds a placeholder child when there are real
      // children, so the control shows an expand mark even though Nodes is still empty.
      RemoveOrInsertPlaceholderIfNecessary();
      fastTreeNode.ConfigureTreeNode(this);
    }

    private void ConnectThisWithFastTreeNode(IFastTreeNode fastTreeNode)
    {
      this.fastTreeNode = fastTreeNode;
      ConnectThisWithFastTreeNodeEvents(fastTreeNode);
    }

    private void ConnectThisWithFastTreeNodeEvents(IFastTreeNode fastTreeNode)
    {
      // These subscriptions keep the node alive as long as the IFastTreeNode is. Dispose must run
      // to detach them.
      fastTreeNode.ChildAdded += new EventHandler<ChildChangedEventArgs>(child_ChildAdded);
      fastTreeNode.ChildRemoved += new EventHandler<ChildChangedEventArgs>(child_ChildRemoved);
      fastTreeNode.ContentChanged += new EventHandler(fastTreeNode_ContentChanged);
    }

    private void fastTreeNode_ContentChanged(object sender, EventArgs e)
    {
      // ContentChanged may be raised off the UI thread, so the reconfiguration is marshalled to
      // the TreeView thread.
      CallOnTreeViewThreadIfNecessary(() =>
      {
        (sender as IFastTreeNode).ConfigureTreeNode(this);
      });
    }

    private void child_ChildAdded(object sender, ChildChangedEventArgs e)
    {
      // A child that arrives while the branch is collapsed goes to the offline list, and appears
      // only when the branch is expanded.
      CreateAndInsertTreeNodeInOnlineListOrOfflineList(e.Child);
      RemoveOrInsertPlaceholderIfNecessary();
    }

    private void SetStateToOfflineAndInitializeOfflineListWithAllChildren(IFastTreeNode fastTreeNode)
    {
      stateIsOnline = false;
      offLineList = new List<TreeNode>();
      foreach (IFastTreeNode child in fastTreeNode.Children)
        CreateAndInsertOfflineChild(child);
    }

    private void CreateAndInsertChild(IFastTreeNode child)
    {
      CallOnTreeViewThreadIfNecessary(() =>
      {
      this.Nodes.Add(new ExtendedTreeNode(child));
      });
    }

    private void CreateAndInsertOfflineChild(IFastTreeNode child)
    {
      this.offLineList.Add(new ExtendedTreeNode(child));
    }

    private void insertPlaceholder()
    {
      // The single shared placeholder instance; RemovePlaceholderIfExist recognises it by that
      // instance.
      ExtendedTreeNode placeholderTreeNode = new ExtendedTreeNode(FastTreeNodePlaceholder.GetPlaceholder());
      CallOnTreeViewThreadIfNecessary(() =>
      {
      this.Nodes.Add(placeholderTreeNode);
      });
    }

    private void CreateAndInsertTreeNodeInOnlineListOrOfflineList(IFastTreeNode child)
    {
      if (this.stateIsOnline)
        CreateAndInsertChild(child);
      else
        CreateAndInsertOfflineChild(child);
    }

    public void Dispose()
    {
      RemoveAndDisposeAllChildren();
      this.offLineList = null;
      DisconnectThisFromFastTreeNode();
    }

    private void child_ChildRemoved(object sender, ChildChangedEventArgs e)
    {
      RemoveAndDisposeTreeNodeFromOnlineOrOfflineList(e.Child);
      RemoveOrInsertPlaceholderIfNecessary();
    }

    private void RemoveOrInsertPlaceholderIfNecessary()
    {
      // With no real children, any placeholder is removed so no expand mark is shown. With
      // children but an empty Nodes, a placeholder is inserted to keep the mark.
      if (this.fastTreeNode.Children.Count == 0)
        RemovePlaceholderIfExist();
      else
        if (this.Nodes.Count == 0)
          insertPlaceholder();
    }

    private void RemoveAndDisposeTreeNodeFromOnlineOrOfflineList(IFastTreeNode child)
    {
      // The child is searched in the visible nodes first, then in the offline list.
      if (!RemoveAndDisposeTreeNodeConnectedWithFastTreeNode(this.Nodes, child))
        RemoveAndDisposeTreeNodeConnectedWithFastTreeNode(this.offLineList, child);
    }

    private Boolean RemoveAndDisposeTreeNodeConnectedWithFastTreeNode(System.Collections.IList list, IFastTreeNode child)
    {
      TreeNode childNode = GetTreeNodeConnectedWithFastTreeNode(list, child);
      if (childNode != null)
      {
        RemoveAndDisposeTreeNode(list, childNode);
        return true;
      }
      return false;
    }

    private void DisconnectThisFromFastTreeNode()
    {
      DisconnectThisFromFastTreeNodeEvents(fastTreeNode);
      this.fastTreeNode = null;
    }

    private void DisconnectThisFromFastTreeNodeEvents(IFastTreeNode fastTreeNode)
    {
      fastTreeNode.ChildAdded -= new EventHandler<ChildChangedEventArgs>(child_ChildAdded);
      fastTreeNode.ChildRemoved -= new EventHandler<ChildChangedEventArgs>(child_ChildRemoved);
      fastTreeNode.ContentChanged -= new EventHandler(fastTreeNode_ContentChanged);
    }

    private void RemoveAndDisposeAllChildren()
    {
      RemoveAndDisposeAllChildrenFromList(this.Nodes);
      RemoveAndDisposeAllChildrenFromList(this.offLineList);
    }

    private void RemoveAndDisposeAllChildrenFromList(System.Collections.IList list)
    {
      // Index 0 is removed each time because the list shrinks during the loop. Children are
      // disposed recursively, which also unhooks their events.
      while (list.Count > 0)
        RemoveAndDisposeTreeNode(list,list[0] as TreeNode);
    }

    private void RemoveAndDisposeTreeNode(System.Collections.IList list, TreeNode childNode)
    {
      CallOnTreeViewThreadIfNecessary(() =>
      {
        list.Remove(childNode);
      });
      DisposeTreeNode(childNode);
    }

    private static void DisposeTreeNode(TreeNode childNode)
    {
      ExtendedTreeNode child = childNode as ExtendedTreeNode;
      if (child != null)
        child.Dispose();
    }

    private void RemovePlaceholderIfExist()
    {
      // The placeholder is only ever the sole entry in Nodes, so a node count other than one means
      // there is nothing to remove.
      if (this.Nodes.Count == 1)
      {
        ExtendedTreeNode node = (this.Nodes[0] as ExtendedTreeNode);
        if (node.fastTreeNode is FastTreeNodePlaceholder)
          RemoveAndDisposeTreeNode(Nodes, node);
      }
    }

    private TreeNode GetTreeNodeConnectedWithFastTreeNode(System.Collections.IEnumerable enumeration, IFastTreeNode child)
    {
      // The cast assumes every entry is an ExtendedTreeNode; a plain TreeNode in the list would
      // throw.
      foreach (ExtendedTreeNode node in enumeration)
        if (node.fastTreeNode == child)
          return node;
      return null;
    }

    /// <summary>
    /// This Property set or get the current state. If the state is Online
    /// then the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.ExtendedTreeNode"/>
    /// contain all <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode.Children"/>
    /// from <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode"/>.
    /// If the state is offline then the the offlineList contains the all <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode.Children"/>.
    /// The switched from online to offline and vice versa all copy the corresponded list.
    /// 
    /// </summary>
    public Boolean IsOnline
    {
      get
      {
        return this.stateIsOnline;
      }
      set
      {
        // Going offline keeps the current Nodes in place; only going online moves the offline list
        // into Nodes. The placeholder is removed first so it does not sit beside the real
        // children.
        if (value != stateIsOnline)
        {
          this.stateIsOnline = value;
          if (this.stateIsOnline)
          {
            RemovePlaceholderIfExist();
            CopyOfflineListIntoOnlineListAndClearOfflineList();
          }
        }
      }
    }

    private void CopyOfflineListIntoOnlineListAndClearOfflineList()
    {
      CallOnTreeViewThreadIfNecessary(() =>
      {
      foreach (TreeNode node in this.offLineList)
        this.Nodes.Add(node);
      });
      this.offLineList.Clear();
    }

    private void CallOnTreeViewThreadIfNecessary(ThreadStart asynchronCall)
    {
      // Before the node is attached, TreeView is null, so the call runs directly on the current
      // thread.
      if ((TreeView != null) && TreeView.InvokeRequired)
        TreeView.Invoke(asynchronCall);
      else
        asynchronCall();
    }

    /// <summary>
    /// This property return a reference to the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView.IFastTreeNode"/>
    /// which passed as a constructor-Parameter from User. 
    /// </summary>
    public IFastTreeNode FastTreeNode
    {
      get
      {
        return fastTreeNode;
      }
    }

    private Boolean stateIsOnline;
    private List<TreeNode> offLineList;
    private IFastTreeNode fastTreeNode;
  }
}
