using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView
{
  /// <summary>
  /// This class is a Singleton Class, it is used to know which <see cref="ExtendedTreeNode.Nodes"/> of
  /// <see cref="System.Windows.Forms.TreeView"/> are used as a placeholder, all other <see cref="ExtendedTreeNode.Nodes"/>
  /// are the real children from a parent.
  /// This class is used by the ExtendedTreeNode class to manage the <see cref="ExtendedTreeNode.Nodes"/> of
  /// the TreeView.
  /// <para>
  /// It is used for performance purposes when the markup has at least one element.
  /// There will be an element created that is general and is a placeholder. 
  /// Introducing these placeholders achieves a dynamic development, which results in a huge performance gain.
  /// </para>
  /// </summary>
  internal class FastTreeNodePlaceholder : IFastTreeNode
  {
    /// <summary>
    /// A shared read-only empty list, so the placeholder never reports children and never gets a
    /// placeholder of its own.
    /// </summary>
    private static IList<IFastTreeNode> emptyFastTreeNodeCollection = new List<IFastTreeNode>().AsReadOnly();
    /// <summary>
    /// Only to get the <see cref="FastTreeNodePlaceholder"/> instance.
    /// </summary>
    /// <returns>Singleton <see cref="FastTreeNodePlaceholder"/> Object.</returns>
    public static FastTreeNodePlaceholder GetPlaceholder()
    {
      return singleton;
    }

    private FastTreeNodePlaceholder()
    { }
    
    /// <summary>
    /// The single instance. ExtendedTreeNode recognises placeholders by type, so all placeholder
    /// nodes share this instance.
    /// </summary>
    private static FastTreeNodePlaceholder singleton = new FastTreeNodePlaceholder();
    
    /// <summary>
    /// Returns an Empty Collection
    /// </summary>
    public IList<IFastTreeNode> Children
    {
      get
      {
        return emptyFastTreeNodeCollection;
      }
    }

    /// <summary>
    /// Returns always <c>null</c> because this isn't a real child.
    /// </summary>
    public IFastTreeNode Parent
    {
      get 
      {
        return null;
      }
    }

    /// <summary>
    /// This method return back without any operation.
    /// </summary>
    /// <param name="treeNode"></param>
    public void ConfigureTreeNode(TreeNode treeNode)
    {
      // nothing to do here
    }

    /// <summary>
    /// This Event never raised because it isn't a real child.
    /// </summary>
    public event EventHandler<ChildChangedEventArgs> ChildAdded
    {
      // Subscriptions are discarded, so many tree nodes can subscribe to the shared instance
      // without keeping each other alive.
      add
      {

      }
      remove
      {

      }
    }

    /// <summary>
    /// This Event never raised because it isn't a real child.
    /// </summary>
    public event EventHandler<ChildChangedEventArgs> ChildRemoved
    {
      add
      {

      }
      remove
      {

      }
    }

    /// <summary>
    /// This Event never raised because it isn't a real child.
    /// </summary>
    public event EventHandler ContentChanged
    {
      add
      {

      }
      remove
      {

      }
    }
  }
}
