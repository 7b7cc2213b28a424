/*
 * Adds copy-only drag and drop to a MultiSelectionTreeView and lets a pluggable data structure
 * wrapper decide what may be dragged out and what may be dropped in. The constructor subscribes to
 * the view's drag events. ItemsDrag starts a drag, DragOver sets the Copy effect when the wrapper
 * accepts at least one dragged element handler, and DragDrop hands the handlers of all dragged
 * nodes to the wrapper. When the wrapper demands a parent, the node under the mouse supplies the
 * parent handlers and stays highlighted during the drag, with its own colors saved and restored
 * afterwards. A private null wrapper stands in whenever no wrapper is set, so the event handlers
 * can always call the wrapper.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.MessageManager.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView
{
  internal class DragingHandler : IDisposable
  {
    private MultiSelectionTreeView dataTreeView;
    private IDataStructureWrapper dataStructure;
    /// <summary>
    /// Used only to report exceptions thrown while dropping; while it is null, a failed drop is not
    /// reported.
    /// </summary>
    private SendMessage sendMessageFunction;

    /// <summary>
    /// Bevor der dataTreeView Control oder Dieses Object vewendet wird ist
    /// das DragingHandler Object abzumelden, diese Methode Gewährleistet das Abmelden
    /// </summary>
    public void Dispose()
    {
      // Each new delegate is built from the same method on this instance, so delegate equality
      // matches it to the one added in the constructor.
      this.dataTreeView.ItemsDrag -= new EventHandler<MultiItemDragEventArgs>(dataTreeView_ItemsDrag);
      this.dataTreeView.DragDrop -= new DragEventHandler(dataTreeView_DragDrop);
      this.dataTreeView.DragLeave -= new EventHandler(dataTreeView_DragLeave);
      this.dataTreeView.DragOver -= new DragEventHandler(dataTreeView_DragOver);
      this.dataTreeView = null;
      this.dataStructure = null;
    }

    /// <summary>
    /// Das ist der Konstruktor, in ihm erfolgt die Anmeldung des gesendten
    /// dataTreeView an das DragingHandler Objekt, welches Drag und Drop liegen
    /// an MausEreignisse ausfühert.
    /// Achtung!
    /// Wenn Sie der dataTreeView mit einem DragingHandler verbinden wollen sorgen Sie dafür das
    /// der DragingHandler sieht das dataTreeView in den eigenen Eigenschaften AllowDrop auf true liegt
    /// </summary>
    /// <param name="dataTreeView">Der dataTreeView der durch dieses Objekt mit Drag und Drop versehen wird.</param>
    public DragingHandler(MultiSelectionTreeView dataTreeView)
    {
      this.dataTreeView = dataTreeView;
      // The null wrapper refuses every copy and insert, so drags do nothing until DataStructure is
      // set.
      this.dataStructure = new NullDataStructureWrapper();
      this.sendMessageFunction = null;
      this.dataTreeView.ItemsDrag += new EventHandler<MultiItemDragEventArgs>(dataTreeView_ItemsDrag);
      this.dataTreeView.DragDrop += new DragEventHandler(dataTreeView_DragDrop);
      this.dataTreeView.DragLeave += new EventHandler(dataTreeView_DragLeave);
      this.dataTreeView.DragOver += new DragEventHandler(dataTreeView_DragOver);
    }

    /// <summary>
    /// Property setzen oder abfragen des zugehörigen DataStructure Objektes
    /// </summary>
    public IDataStructureWrapper DataStructure
    {
      get
      {
        // The getter hides the internal null wrapper as null, and the setter maps null back to it,
        // so callers see null while the event handlers always have an object.
        if (this.dataStructure is NullDataStructureWrapper)
          return null;
        return this.dataStructure;
      }
      set
      {
        if (value == null)
          this.dataStructure = new NullDataStructureWrapper();
        else
          this.dataStructure = value;
      }
    }

    /// <summary>
    /// Property setzen oder abfragen der zugehörigen "MessageStore" Funktion
    /// </summary>
    public SendMessage SendMessage
    {
      get { return sendMessageFunction; }
      set { sendMessageFunction = value; }
    }

    private void dataTreeView_DragOver(object sender, DragEventArgs e)
    {
      // The effect starts as None, so any check below that fails leaves the drop refused.
      e.Effect = DragDropEffects.None;

      // Reads the data in its first available format and goes on only if it is a node collection,
      // which is what dataTreeView_ItemsDrag passes to DoDragDrop.
      ICollection<TreeNode> nodes = e.Data.GetData(e.Data.GetFormats(true)[0]) as ICollection<TreeNode>;
      if (nodes != null)
      {
        // This is an equality test, so only an allowed effect of exactly Copy passes; Copy
        // combined with Move does not.
        if (e.AllowedEffect == DragDropEffects.Copy)
        {
          if (this.dataStructure.MustInsertUnderParent)
          {
            Point p = new Point(e.X, e.Y);
            // Drag coordinates are screen coordinates and must be converted to client coordinates
            // before hit testing.
            TreeNode node = this.dataTreeView.GetNodeAt(this.dataTreeView.PointToClient(p));
            if ((node != null) && CanOneTreeNodesInsertedUnderOneParent(ElementHandlerTreeView.GetElementHandlers(node), nodes))
            {
              // The highlight marks the target for the user; DragLeave or DragDrop restores the
              // node's saved colors.
              SelectParentNode(node);
              e.Effect = DragDropEffects.Copy;
            }
          }
          else
            if (CanOneTreeNodesInserted(nodes))
              e.Effect = DragDropEffects.Copy;
        }
      }
    }

    /// <summary>
    /// Holds the highlighted target node, and the two colors below are that node's own colors,
    /// saved so the highlight can be undone.
    /// </summary>
    private TreeNode LastSelectedParentTreeNode = null;
    private Color SavedBackColorOfParentTreeNode = Color.Empty;
    private Color SavedForeColorOfParentTreeNode = Color.Empty;

    private void dataTreeView_DragLeave(object sender, EventArgs e)
    {
      // A highlight exists only in parent mode, so only that mode has one to remove.
      if (this.dataStructure.MustInsertUnderParent)
        UnselectOldParentNode();
    }

    private void dataTreeView_DragDrop(object sender, DragEventArgs e)
    {
      try
      {
        Cursor oldCursor = this.dataTreeView.Cursor;
        this.dataTreeView.Cursor = Cursors.WaitCursor;

        ICollection<TreeNode> nodes = e.Data.GetData(e.Data.GetFormats(true)[0]) as ICollection<TreeNode>;
        if (nodes != null)
        {
          if (e.AllowedEffect == DragDropEffects.Copy)
          {
            if (this.dataStructure.MustInsertUnderParent)
            {
              // The highlight is removed before inserting, so the target node is left with its own
              // colors.
              UnselectOldParentNode();
              Point p = new Point(e.X, e.Y);
              TreeNode node = this.dataTreeView.GetNodeAt(this.dataTreeView.PointToClient(p));
              if (node != null)
                InsertNodesUnderParents(ElementHandlerTreeView.GetElementHandlers(node), nodes);
            }
            else
              InsertNodes(nodes);
          }
        }

        this.dataTreeView.Cursor = oldCursor;
        // Copy is reported after every drop that reaches this line, whether or not anything was
        // inserted.
        e.Effect = DragDropEffects.Copy;
      }
      catch(Exception exc)
      {
        // Reports the exception message together with the declaring type and name of the throwing
        // method.
        if(this.sendMessageFunction!=null)
          this.sendMessageFunction(MessageManager.Interfaces.MessageIDList.eMessageStorePath2,
                                                                          MessagePriority.eError,this,
                                                                           new object[] {exc.Message,
                                                                           exc.TargetSite.DeclaringType.ToString(),
                                                                           exc.TargetSite.Name});
      }
    }

    private void dataTreeView_ItemsDrag(object sender, MultiItemDragEventArgs e)
    {
      // A drag begins only when at least one element handler of the dragged nodes is copyable;
      // otherwise the view sees no drag at all.
      if (CanOneTreeNodesCopied(e.Items))
        this.dataTreeView.DoDragDrop(e.Items, DragDropEffects.Copy);
    }

    /// <summary>
    /// Returns true at the first accepted pair. For example, parents {A, B} and handlers {x, y} are
    /// tried as A-x, A-y, B-x, B-y. Empty parents or empty nodes give false.
    /// </summary>
    private Boolean CanOneTreeNodesInsertedUnderOneParent(IEnumerable<IElementHandler> Parents, ICollection<TreeNode> Nodes)
    {
      foreach (IElementHandler Parent in Parents)
        foreach (TreeNode Node in Nodes)
          foreach (IElementHandler elementHandler in ElementHandlerTreeView.GetElementHandlers(Node))
            if (this.dataStructure.CanInsertUnderParent(Parent, elementHandler))
              return true;

      return false;
    }

    /// <summary>
    /// A single accepted handler from any dragged node is enough to allow the drop.
    /// </summary>
    private Boolean CanOneTreeNodesInserted(ICollection<TreeNode> Nodes)
    {
      foreach (TreeNode Node in Nodes)
        foreach (IElementHandler elementHandler in ElementHandlerTreeView.GetElementHandlers(Node))
          if (this.dataStructure.CanInserted(elementHandler))
            return true;

      return false;
    }

    /// <summary>
    /// Passes all handlers in one call, including those CanInserted would refuse, so the wrapper
    /// itself must filter what it accepts.
    /// </summary>
    private void InsertNodes(ICollection<TreeNode> Nodes)
    {
      List<IElementHandler> elementHandlers = new List<IElementHandler>();
      foreach (TreeNode Node in Nodes)
        elementHandlers.AddRange(ElementHandlerTreeView.GetElementHandlers(Node));
      this.dataStructure.Insert(elementHandlers);
    }

    /// <summary>
    /// A fresh list is built for each parent handler of the target node, so with two parents the
    /// same dragged handlers are inserted twice, once under each parent.
    /// </summary>
    private void InsertNodesUnderParents(IEnumerable<IElementHandler> Parents, ICollection<TreeNode> Nodes)
    {
      foreach (IElementHandler Parent in Parents)
      {
        List<IElementHandler> elementHandlers = new List<IElementHandler>();
        foreach (TreeNode node in Nodes)
          elementHandlers.AddRange(ElementHandlerTreeView.GetElementHandlers(node));

        this.dataStructure.InsertUnderParent(Parent, elementHandlers);
      }
    }

    private Boolean CanOneTreeNodesCopied(ICollection<TreeNode> Nodes)
    {
      foreach (TreeNode Node in Nodes)
        foreach (IElementHandler elementHandler in ElementHandlerTreeView.GetElementHandlers(Node))
          if (this.dataStructure.CanCopied(elementHandler))
            return true;

      return false;
    }

    /// <summary>
    /// Clearing the field makes a second call do nothing, so DragLeave and DragDrop may both call
    /// this safely in sequence.
    /// </summary>
    private void UnselectOldParentNode()
    {
      if (this.LastSelectedParentTreeNode!=null)
      {
        this.LastSelectedParentTreeNode.ForeColor = SavedForeColorOfParentTreeNode;
        this.LastSelectedParentTreeNode.BackColor = SavedBackColorOfParentTreeNode;
        this.LastSelectedParentTreeNode = null;
      }
    }
    
    private void SelectParentNode(TreeNode Node)
    {
      // On repeated DragOver events over the same node nothing happens, so the saved colors are
      // never overwritten with the highlight colors.
      if (this.LastSelectedParentTreeNode != Node)
      {
        UnselectOldParentNode();
        this.LastSelectedParentTreeNode = Node;
        this.SavedForeColorOfParentTreeNode = Node.ForeColor;
        this.SavedBackColorOfParentTreeNode = Node.BackColor;
        this.LastSelectedParentTreeNode.ForeColor = SystemColors.HighlightText;
        this.LastSelectedParentTreeNode.BackColor = SystemColors.Highlight;
      }
    }

    /// <summary>
    /// Every query returns false, every change does nothing, there is no root element, and event
    /// subscriptions are accepted and discarded.
    /// </summary>
    private class NullDataStructureWrapper : IDataStructureWrapper
    {
      public Boolean CanCopied(IElementHandler Element)
      {
        return false;
      }

      public Boolean CanInserted(IElementHandler Element)
      {
        return false;
      }

      public Boolean CanInsertUnderParent(IElementHandler Parent, IElementHandler Element)
      {
        return false;
      }

      public Boolean CanRemoved(IElementHandler Element)
      {
        return false;
      }

      public void Insert(IEnumerable<IElementHandler> elementHandlers)
      {
      }

      public void InsertUnderParent(IElementHandler parent, IEnumerable<IElementHandler> elementHandlers)
      {
      }

      public void Remove(IEnumerable<IElementHandler> Elements)
      {
      }

      /// <summary>
      /// Returning false sends DragOver and DragDrop down the path without a parent.
      /// </summary>
      public Boolean MustInsertUnderParent
      {
        get { return false; }
      }

      public IElementHandler RootElement
      {
        get { return null; }
      }

      public event ElementHandlerChanged RootElementChangedEvent
      {
        add { }
        remove { }
      }

      public event System.Threading.ThreadStart ElementParameterChangedEvent
      {
        add { }
        remove { }
      }

      public void ElementParameterChanged()
      { }
    }

  }
}
