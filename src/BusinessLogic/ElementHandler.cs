using System;
using System.Collections.Generic;
using System.Text;
using torneTec.FlexRayMM.GUI.CommonControls;
using System.ComponentModel;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using System.Linq;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// Base implementation of the <see cref="IFilterTreeNode"/>
    /// </summary>
    internal abstract class ElementHandler : IFilterTreeNode
    {
        #region Structural Variables

        /// <summary>
        /// The child element handlers. key = uniqueIdentifier, value = ElementHandler
        /// </summary>
        private IDictionary<string, IFilterTreeNode> children;

        /// <summary>
        /// The list of element handler keys that has to be removed.
        /// </summary>
        private List<string> childrenRemovingList;

        /// <summary>
        /// Temporary list to store all element handlers, that will be removed. 
        /// </summary>
        private List<ElementHandler> removedChildren;

        /// <summary>
        /// Temporary list to store all element handler, that will be added.
        /// </summary>
        private List<ElementHandler> addedChildren;

        /// <summary>
        /// Determines whether to send events when adding child elements.
        /// </summary>
        private bool sendAddEventsLater;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementHandler"/> class.
        /// </summary>
        protected ElementHandler()
        {
            this.Parent = null;
            this.children = new Dictionary<string, IFilterTreeNode>();
            this.childrenRemovingList = new List<string>();
            this.removedChildren = new List<ElementHandler>();
            this.addedChildren = new List<ElementHandler>();
            this.sendAddEventsLater = false;
            this.groupId = null;
            // Starting at true means the first Refresh of a handler whose Dragable is false
            // reports a drag change before any name or icon check.
            this.OldDragable = true;
            this.OldName = string.Empty;
            this.OldImageKey = string.Empty;
        }
        #region Events

        /// <summary>
        /// occurs when the content or the visualisation of the conent has been changed.
        /// </summary>
        public event System.EventHandler ContentChanged;

        /// <summary>
        /// Delegate of <see cref="DragableChangedEvent"/>
        /// </summary>
        /// <param name="NewDragableValue">The new value.</param>
        public delegate void DragableChanged(bool NewDragableValue);

        /// <summary>
        /// Occurs when Drawable property changed.
        /// </summary>
        public event DragableChanged DragableChangedEvent;

        /// <summary>
        /// Occurs when a child has been added.
        /// </summary>
        public event System.EventHandler<FilterTreeNodeChildEventArgs> ChildElementAddedEvent;

        /// <summary>
        /// Occurs when a child has been removed.
        /// </summary>
        public event System.EventHandler<FilterTreeNodeChildEventArgs> ChildElementRemovedEvent;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the status of the element.
        /// </summary>
        public ElementStatus Status { get; private set; }

        /// <summary>
        /// gets or sets a value indicating whether changing allowed.
        /// </summary>
        /// <value><c>true</c> if locked; otherwise, <c>false</c>.</value>
        public bool Locked { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether drag&amp;drop allowed.
        /// </summary>
        /// <value><c>true</c> if dragable; otherwise, <c>false</c>.</value>
        protected virtual bool Dragable { get; set; }

        /// <summary>
        /// indicates the value of <see cref="Dragable"/> of the last refresh
        /// </summary>
        private bool OldDragable { get; set; }

        /// <summary>
        /// indicates the value of <see cref="Name"/> of the last refresh
        /// </summary>
        private string OldName { get; set; }

        /// <summary>
        /// indicates the value of <see cref="ImageKey"/> of the last refresh
        /// </summary>
        private string OldImageKey { get; set; }

        /// <summary>
        /// Gets or sets the parent element handler.
        /// </summary>
        /// <value>The parent.</value>
        [Browsable(false)]
        public ElementHandler Parent { get; private set; }

        /// <summary>
        /// Gets the parent element handler.
        /// </summary>
        /// <value>The parent.</value>
        [Browsable(false)]
        IFilterTreeNode IFilterTreeNode.Parent
        {
            get { return this.Parent; }
        }


        /// <summary>
        /// Gets the child element handlers.
        /// </summary>
        /// <value>The children.</value>
        [Browsable(false)]
        public System.Collections.Generic.ICollection<IFilterTreeNode> Children
        {
            // This is the dictionary's live value view, so enumerating it while children are
            // inserted or removed throws InvalidOperationException. Its order is not guaranteed.
            get { return this.children.Values; }
        }

        /// <summary>
        /// the id of this group
        /// </summary>
        private string groupId;

        /// <summary>
        /// Gets the group id.
        /// </summary>
        /// <value>The group ID.</value>
        public string GroupId
        {
            get
            {
                // Computed once and cached. Only null triggers the lookup, so an empty id is
                // cached as well, and later changes in GetGroupIDInternal are not seen.
                if (this.groupId == null)
                {
                    this.groupId = this.GetGroupIDInternal();
                }
                return this.groupId;
            }
        }

        /// <summary>
        /// Gets the key of the ImageList in TreeView.
        /// </summary>
        /// <value>The key of the ImageList in TreeView.</value>
        [Browsable(false)]
        public string ImageKey
        {
            // Not cached; the override is called on every access.
            get { return this.GetImageKeyInternal(); }
        }

        /// <summary>
        /// Gets the type name.
        /// </summary>
        /// <value>Returns the type name of the represented element.</value>
        public abstract string Name { get; }

        #endregion

        /// <summary>
        /// Applies the specified <see cref="ElementStatus"/> new status to this element.
        /// </summary>
        /// <param name="newStatus">The new status.</param>
        /// <param name="element">if set to <c>true</c> [element].</param>
        protected void SetState(ElementStatus newStatus, bool element)
        {
            // With element true the flag is OR'ed in; with false it is cleared.
            this.Status = element ? (this.Status | newStatus) : (this.Status & ~newStatus);

            // The check runs after the assignment, so Status already holds the combined value when
            // the exception is raised.
            if ((((this.Status & ElementStatus.Locked) == ElementStatus.Locked) && ((this.Status & ElementStatus.Dragable) == ElementStatus.Dragable)))
            {
                throw new Exception("An Element cannot be Locked AND Dragable at the same time.");
            }
        }

        /// <summary>
        /// Gets the IDs the of this Group.
        /// </summary>
        /// <value>The ID.</value>
        internal virtual string GetGroupIDInternal()
        {
            return string.Empty;
        }


        /// <summary>
        /// Gets the key of the ImageList in TreeView.
        /// </summary>
        /// <value>The key of the ImageList in TreeView.</value>
        internal virtual string GetImageKeyInternal()
        {
            return string.Empty;
        }

        /// <summary>
        /// Called when child added.
        /// </summary>
        /// <param name="Child">The child element handler.</param>
        protected void OnChildAdded(IFilterTreeNode Child)
        {
            if (this.ChildElementAddedEvent != null)
            {
                this.ChildElementAddedEvent(this, new FilterTreeNodeChildEventArgs(Child));
            }
        }

        /// <summary>
        /// Inserts a child element handler, if it is not already a child of any element handler.
        /// </summary>
        /// <param name="child">The element id of the child element, that should be inserted.</param>
        /// <param name="ChildKey">The child key.</param>
        /// <returns><c>true</c> if the child has been inserted successfully, otherwise <c>false</c>.</returns>
        protected bool InsertChild(ElementHandler child, string ChildKey)
        {
            // A null child, or one already attached to a parent, is rejected with false. A
            // duplicate ChildKey makes Dictionary.Add throw before anything is changed.
            if ((child != null) && (child.Parent == null))
            {
                this.children.Add(ChildKey, child);
                child.Parent = this;
                // The parent's drag state follows its children. RemoveAllUnvalidChildren
                // unsubscribes the same method, which removes this delegate because delegates with
                // equal target and method compare equal.
                child.DragableChangedEvent += new DragableChanged(this.ChildDragableChanged);

                // During SynchronizeBranch, the add event and the drag update are queued until the
                // whole subtree has been synchronized.
                if (!this.sendAddEventsLater)
                {
                    this.OnChildAdded(child);
                    // A newly added dragable child can make this handler, and through the event
                    // its ancestors, dragable.
                    this.ChildDragableChanged(child.Dragable);
                }
                else
                {
                    this.addedChildren.Add(child);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the root element handler.
        /// </summary>
        /// <returns>the root element handler.</returns>
        protected ElementHandler GetRootElementHandler()
        {
            // Recursion depth equals the depth of the tree.
            if (this.Parent != null)
            {
                return (this.Parent.GetRootElementHandler());
            }
            else
            {
                return (this);
            }
        }

        /// <summary>
        /// Creates the new children. When overwriting this methods the child keys have to be added to the childrenRemovingList
        /// to indicate, that these children are valide an do not have to be removed. (No children at the moment).
        /// </summary>
        protected virtual void CreateNewChildren()
        {
        }

        /// <summary>
        /// synchronize the children with the current bus configuration
        /// </summary>
        protected void SynchronizeChildren()
        {
            // Every current key is first assumed stale. CreateNewChildren must call KeyIsUpToDate
            // for each child it keeps; whatever is left in the list is removed afterwards.
            // Children inserted during CreateNewChildren are not in the list and so are kept.
            this.childrenRemovingList.Clear();
            this.childrenRemovingList.AddRange(this.children.Keys); // include all children in the removing process

            this.CreateNewChildren();   // remove all already in the list and create new ones
            this.RemoveAllUnvalidChildren();    // remove all keys from the list   
        }

        /// <summary>
        /// synchronizes the branch
        /// </summary>
        protected void SynchronizeBranch()
        {
            // Set before synchronizing so that InsertChild queues new children instead of raising
            // events for a half-built branch.
            this.sendAddEventsLater = true;
            this.addedChildren.Clear();

            this.SynchronizeChildren();
            // This runs after stale children are removed. Each remaining child first refreshes its
            // own display values, then synchronizes its own subtree.
            foreach (ElementHandler child in this.children.Values)
            {
                child.Refresh(); // not more than necessary
                child.SynchronizeBranch();
            }

            // raising delayed add events
            this.addedChildren.ForEach(delegate(ElementHandler child)
            {
                OnChildAdded(child);
                ChildDragableChanged(child.Dragable);
            });

            this.sendAddEventsLater = false;
        }


        /// <summary>
        /// refreshes the values which are important for the gui
        /// </summary>
        public virtual void Refresh()
        {
            // Reports at most one change per call, checking drag state, then name, then image key.
            // It returns after the first difference, so the values not yet compared keep their old
            // snapshot and are picked up on later calls.
            bool currentDragable = this.Dragable;
            // Dragable contains all informations to update the gui if needed 
            if (this.OldDragable != currentDragable)
            {
                this.OldDragable = currentDragable;
                this.OnDragableChanged(currentDragable);
                return;
            }

            // Name is expected to be non-null, because it is stored in OldName and used as the
            // Equals target on the next call.
            string currentName = this.Name;
            // Name contains all informations to update the gui if needed 
            if (!this.OldName.Equals(currentName))
            {
                this.OldName = currentName;
                this.OnNameChanged();
                return;
            }

            string currentImageKey = this.ImageKey;
            // ImageKey contains all informations to update the gui if needed 
            if (!this.OldImageKey.Equals(currentImageKey))
            {
                this.OldImageKey = currentImageKey;
                OnContentChanged();
            }
        }

        /// <summary>
        /// Keys the is up to date.
        /// </summary>
        /// <param name="Key">The key of a child that has been synchronized.</param>
        protected void KeyIsUpToDate(string Key)
        {
            // Removing a key that is not in the list is a no-op, so keys of newly inserted
            // children can be passed too.
            this.childrenRemovingList.Remove(Key);
        }

        /// <summary>
        /// Called when child removed.
        /// </summary>
        /// <param name="Child">The child element handler.</param>
        protected void OnChildRemoved(IFilterTreeNode Child)
        {
            if (this.ChildElementRemovedEvent != null)
            {
                this.ChildElementRemovedEvent(this, new FilterTreeNodeChildEventArgs(Child));
            }
        }

        /// <summary>
        /// Removed all the unvalide children.
        /// </summary>
        private void RemoveAllUnvalidChildren()
        {
            if (this.childrenRemovingList.Count > 0)
            {
                this.removedChildren.Clear();
                // Each key was taken from children at the start of SynchronizeChildren, so the
                // indexer finds it unless CreateNewChildren removed that key itself.
                this.childrenRemovingList.ForEach(delegate(string DKey)
                {
                    ElementHandler Child = this.children[DKey] as ElementHandler;
                    this.children.Remove(DKey);
                    Child.DragableChangedEvent -= new DragableChanged(this.ChildDragableChanged);
                    Child.Parent = null;
                    this.removedChildren.Add(Child);
                });

                // Removed events are raised only after all stale children are detached, so
                // listeners see the final child set. The following ChildDragableChanged(false)
                // re-evaluates this handler against the remaining children.
                this.removedChildren.ForEach(this.OnChildRemoved);

                // Refresh the Dragable
                this.ChildDragableChanged(false);
            }
        }

        #region Tools
        /// <summary>
        /// Configures the tree node.
        /// </summary>
        /// <param name="treeNode">The tree node to configure.</param>
        public void ConfigureTreeNode(System.Windows.Forms.TreeNode treeNode)
        {
            string newText = this.Name;
            // The icon key combines a state prefix, taken from the handlers attached to the node,
            // with this handler's own ImageKey.
            string newImageKey = this.GetComplexImageKey(treeNode.GetElementHandlers());

            // Text and icons are assigned only when they differ, so unchanged nodes are not
            // updated.
            if (!treeNode.Text.Equals(newText))
            {
                treeNode.Text = newText;
            }

            if (!treeNode.ImageKey.Equals(newImageKey))
            {
                treeNode.ImageKey = newImageKey;
                // The selected image is kept equal to the normal image so the icon does not change
                // when the node is selected.
                treeNode.SelectedImageKey = newImageKey;
            }
        }

        /// <summary>
        /// Gets the image key of a list of element handlers.
        /// </summary>
        /// <param name="elementHandlers">A list of element handlers.</param>
        /// <returns>The image key.</returns>
        private string GetComplexImageKey(IList<IFilterTreeNode> elementHandlers)
        {
            string retVal = string.Empty;
            // Without any handlers the node gets an empty image key.
            if (elementHandlers.Count > 0)
            {
                StringBuilder imageKeySb = new StringBuilder();
                imageKeySb.Append(GetImageKeyInternalStringPrefix(elementHandlers));
                imageKeySb.Append(this.ImageKey);
                retVal = imageKeySb.ToString();
            }
            return retVal;
        }

        /// <summary>
        /// Gets the image key inside the treeview.
        /// </summary>
        /// <param name="elementHandlers">A list with element handlers.</param>
        /// <returns>The image key.</returns>
        private static string GetImageKeyInternalStringPrefix(IEnumerable<IFilterTreeNode> elementHandlers)
        {
            bool dragEnabled = false;
            // Each node is cast to ElementHandler, so any other IFilterTreeNode throws
            // InvalidCastException. Locked wins over everything else. For own key "Task": any
            // handler locked gives "LockedTask", none dragable gives "DisabledTask", and at least
            // one dragable gives "Task".
            foreach (ElementHandler e in elementHandlers)
            {
                if (e.Locked)
                {
                    return "Locked";
                }

                dragEnabled |= e.Dragable;
            }

            if (!dragEnabled)
            {
                return "Disabled";
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Gets the child with a given key.
        /// </summary>
        /// <typeparam name="T"> The child must be an instance of type T. </typeparam>
        /// <param name="key">The key of the child.</param>
        /// <param name="child">The child.</param>
        /// <returns> A child with a given key.</returns>
        protected bool TryGetChild<T>(string key, out T child) where T : IFilterTreeNode
        {
            IFilterTreeNode tempChild;
            bool retVal = this.children.TryGetValue(key, out tempChild);
            if (retVal)
            {
                // Throws InvalidCastException if the stored child is not a T.
                child = (T)tempChild;
            }
            else
            {
                child = default(T);
            }
            return retVal;
        }

        /// <summary>
        /// Determines whether a child with the given key already exists.
        /// </summary>
        /// <param name="Key">The given key.</param>
        /// <returns>
        ///   <c>true</c> if a child with the given key exists otherwise <c>false</c>
        /// </returns>
        protected bool ContainsChildKey(string Key)
        {
            return (this.children.ContainsKey(Key));
        }

        /// <summary>
        /// Gets the parameter provider.
        /// </summary>
        /// <returns>Reference to the parameter provider</returns>
        public virtual ElementParameterProvider GetParameterProvider()
        {
            return null;
        }

        /// <summary>
        /// Childs the dragable changed.
        /// </summary>
        /// <param name="NewDragableValue">The new dragable value.</param>
        private void ChildDragableChanged(bool NewDragableValue)
        {
            // A true from any child makes this handler dragable. A false applies only once no
            // child is still dragable, so one dragable child keeps the whole ancestor chain
            // dragable.
            if (NewDragableValue != this.Dragable)
            {
                if (!NewDragableValue)
                {
                    foreach (ElementHandler child in this.Children)
                    {
                        if (child.Dragable)
                        {
                            return; // no changes necessary, one child element is still dragable.
                        }
                    }
                }

                // OnDragableChanged raises DragableChangedEvent, which the parent handles in its
                // own ChildDragableChanged, so the change bubbles toward the root.
                this.Dragable = NewDragableValue;
                this.OnDragableChanged(NewDragableValue);
            }

            // when a child is added with Dragable == true the changes have to be signalized too.
        }

        /// <summary>
        /// Triggers the <see cref="DragableChangedEvent"/>.
        /// </summary>
        /// <param name="NewDragableValue">The new value.</param>
        protected void OnDragableChanged(bool NewDragableValue)
        {
            if (this.DragableChangedEvent != null)
            {
                // ContentChanged follows even when no drag listener is attached.
                this.DragableChangedEvent(NewDragableValue);
            }

            this.OnContentChanged();
        }

        /// <summary>
        /// A name change is reported only through ContentChanged.
        /// </summary>
        protected void OnNameChanged()
        {
            this.OnContentChanged();
        }

        /// <summary>
        /// Occurs when the content or the visualisation of the conent has been changed.
        /// </summary>
        protected void OnContentChanged()
        {

            if (this.ContentChanged != null)
            {
                this.ContentChanged(this, new System.EventArgs());
            }
        }
    }
}
