namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView {
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Diagnostics;

	using System.ComponentModel; // for PropertyChangedEventArgs
	using System.Windows.Forms;

	using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
	using torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView;

	[DebuggerDisplay("IFastTreeNode: {(this as IFastTreeNode).Text}, Children: {(this as IFastTreeNode).Children.Count}")]
	internal class ElementHandlerFastTreeNode: IFastTreeNode, IDisposable {
		/// <summary>
		/// Handlers represented by this node; their children become child nodes or are tracked as
		/// filtered-out.
		/// </summary>
		private IList<IElementHandler> parentElementHandlers;

		private IList<IFastTreeNode> childTreeNodes;
		private ElementHandlerGroupList childElementHandlerGroupList;
		/// <summary>
		/// Children of this node's handlers that failed the filter but whose descendants may still
		/// match; only child add/remove events are hooked on them, so their matching descendants
		/// surface directly under this node.
		/// </summary>
		private IList<IElementHandler> filteredElementHandlers;
		private IDataTreeViewFilter filter;
		private string imageKey;
		private string text;
		private IFastTreeNode parent;

		public ElementHandlerFastTreeNode() {
			this.parentElementHandlers = new List<IElementHandler>();
			this.childTreeNodes = new List<IFastTreeNode>();
			this.childElementHandlerGroupList = new ElementHandlerGroupList();
			this.filteredElementHandlers = new List<IElementHandler>();
			this.filter = null;
			this.imageKey = String.Empty;
			this.text = String.Empty;
			this.parent = null;
		}

		/// <summary>
		/// Adds the specified element handler and it's hole branch
		/// </summary>
		public void AddElementHandler(IElementHandler elementHandler) {
			// Duplicates are ignored, so events are never subscribed twice for the same handler.
			if (!parentElementHandlers.Contains(elementHandler)) {
				this.parentElementHandlers.Add(elementHandler);
				// Events are hooked before synchronizing so no child added meanwhile is missed.
				ConnectWithAllElementHandlerEvents(elementHandler);
				SynchonizeChildrenOfElementHandler(elementHandler);
				rebuildTextAndImageKey();
			}
		}
		/// <summary>
		/// Removes the ElementHandler and it's child element from the object
		/// </summary>
		/// <param name="elementHandler">ElementHandler to remove</param>
		public void RemoveElementHandler(IElementHandler elementHandler) {
			// Only handlers in parentElementHandlers are removed; an unknown handler leaves the
			// lists unchanged but text and image key are still rebuilt.
			RemoveElementHandlerWithoutUpdateTextAndImageKey(elementHandler, this.parentElementHandlers);
			this.rebuildTextAndImageKey();
		}
		/// <summary>
		/// Removes all ElementHandlers 
		/// </summary>
		public void RemoveAllElementHandlers() {
			RemoveAllElementHandlersWithoutUpdateTextAndImageKey();
			this.rebuildTextAndImageKey();
		}

		/// <summary>
		/// Takes index 0 each pass because every removal shrinks the list; a foreach would throw on
		/// the modified collection.
		/// </summary>
		private void RemoveAllElementHandlersWithoutUpdateTextAndImageKey() {
			while (parentElementHandlers.Count > 0) {
				RemoveElementHandlerWithoutUpdateTextAndImageKey(parentElementHandlers[0], parentElementHandlers);
			}
		}

		public IList<IElementHandler> ElementHandlers {
			// Cast assumes the field is always a List; it is null after Dispose, so this throws
			// then.
			get { return (this.parentElementHandlers as List<IElementHandler>).AsReadOnly(); }
		}

		internal IDataTreeViewFilter Filter {
			get { return this.filter; }
			set { 
				// Setting the filter resynchronizes every child, then pushes the same filter down
				// so the whole subtree is re-evaluated.
				this.filter = value;
				foreach(IElementHandler eH in parentElementHandlers) {
					SynchonizeChildrenOfElementHandler(eH);
				}
				// The loop reads childTreeNodes after resynchronizing, so nodes just created for
				// newly matching children are included.
				foreach(ElementHandlerFastTreeNode child in childTreeNodes) {
					child.Filter = this.filter;
				}
			}
		}

		#region IFastTreeNode Members

		public event EventHandler<ChildChangedEventArgs> ChildAdded;
		public event EventHandler<ChildChangedEventArgs> ChildRemoved;
		public event EventHandler ContentChanged;

		IList<IFastTreeNode> IFastTreeNode.Children {
			get { return (this.childTreeNodes as List<IFastTreeNode>).AsReadOnly(); }
		}

		IFastTreeNode IFastTreeNode.Parent {
			get { return this.parent; }
		}

		void IFastTreeNode.ConfigureTreeNode(TreeNode treeNode) {
			// Writes are skipped when values match, to avoid redundant TreeNode updates and
			// repaints.
			if (!treeNode.Text.Equals(this.text))
				treeNode.Text = this.text;

			if (!treeNode.ImageKey.Equals(this.imageKey)) {
				treeNode.ImageKey = this.imageKey;
				// SelectedImageKey follows ImageKey so the icon does not change on selection.
				treeNode.SelectedImageKey = this.imageKey;
			}
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Unsubscribes from every handler before dropping references, so a disposed node no longer
		/// reacts to events; the node must not be used afterwards.
		/// </summary>
		public void Dispose() {
			this.RemoveAllElementHandlersWithoutUpdateTextAndImageKey();
			this.parentElementHandlers = null;
			this.childTreeNodes = null;
			this.childElementHandlerGroupList = null;
			this.filteredElementHandlers = null;
			this.parent = null;
		}

        #endregion

        private void elementHandler_NameChangedEvent(object sender, PropertyChangedEventArgs e) {
            rebuildText();
        }

        #region Events from Handler

        /// <summary>
        /// If the child element handler was removed from a elementhandler then synchronize this with the dataTree view
        /// </summary>
        private void elementHandler_ChildElementRemovedEvent(object sender, ElementHandlerChildEventArgs e) {
            // Removes the child from whichever place holds it, the child nodes or the filtered
            // list.
            RemoveChildElementHandler(e.Child);
        }

        /// <summary>
        /// If the child element handler was added to a elementhandler then synchronize this with the dataTree view
        /// </summary>
        private void elementHandler_ChildElementAddedEvent(object sender, ElementHandlerChildEventArgs e) {
            // A new child is run through the filter like any other child.
            SynchronizeChild(e.Child);
        }

        /// <summary>
        /// Only the icon depends on draggability, so the text is left alone.
        /// </summary>
        private void elementHandler_DragableChangedEvent(bool NewDragableValue) {
            this.rebuildImageKey();
        }

        #endregion

        #region Private Methods

        private void AddFilteredElementHandlerIfNotIncludedAndSynchronizeChildren(IElementHandler elementHandler) {
            if (!filteredElementHandlers.Contains(elementHandler)) {
                filteredElementHandlers.Add(elementHandler);
                ConnectWithElementHandlerChildEvents(elementHandler);
            }
            // Runs even when already tracked, so a filter change re-evaluates its children.
            SynchonizeChildrenOfElementHandler(elementHandler);
        }

        /// <summary>
        /// Removes the specified element handler and it's hole branch without update the TextAndImageKey
        /// </summary>
        private void RemoveElementHandlerWithoutUpdateTextAndImageKey(IElementHandler elementHandler, IList<IElementHandler> elementHandlers) {
            if (elementHandlers.Contains(elementHandler)) {
                // Disconnecting all four events is harmless for filtered handlers that only had
                // the two child events, as removing an absent delegate does nothing.
                DisconnectFromAllElementHandlerEvents(elementHandler);
                elementHandlers.Remove(elementHandler);
                // Descendants are removed too, since they may sit in this node's child list or
                // filtered list.
                foreach (IElementHandler child in elementHandler.Children) {
                    RemoveChildElementHandler(child);
                }
            }
        }

        /// <summary>
        /// removes the specified element handler and it's childnodes
        /// </summary>
        /// <param name="Element">element to remove</param>
        /// <returns>true if the element was included in tree view</returns>
        private bool RemoveChildElementHandlerFromTree(IElementHandler Element) {
            ElementHandlerFastTreeNode child = this.childElementHandlerGroupList.GetTreeNodeToElementHandlerGroup(Element);
            if (child != null && child.ElementHandlers.Contains(Element)) {
                // The last handler of a group takes the whole node and its group entry with it;
                // otherwise the node stays for the other group members.
                if (child.ElementHandlers.Count == 1) {
                    RemoveTreeNodeFromChildList(child);
                    childElementHandlerGroupList.DisconnectElementHandlerGroupFromTreeNode(Element);
                    child.Dispose();
                } else {
                    child.RemoveElementHandler(Element);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// synchronize the specified childelementhandler 
        /// </summary>
        /// <param name="childElementHandler"></param>
        private void SynchronizeChild(IElementHandler childElementHandler) {
            if (IsElementHandlerValidToFilter(childElementHandler)) {
                // MUST NOT CHECK THE CHILDREN OF THIS CHILDELEMENTHANDLER because the filter is true and so the children will be automatically available
                RemoveElementHandlerWithoutUpdateTextAndImageKey(childElementHandler, filteredElementHandlers);
                InsertElementHandlerIntoTreeIfNotIncluded(childElementHandler);
            } else {
                RemoveChildElementHandlerFromTree(childElementHandler);
                // A non-matching handler's descendants are kept only if the filter says they may
                // match; otherwise the whole branch is dropped.
                if (MustChildrenBeChecked(childElementHandler)) {
                    AddFilteredElementHandlerIfNotIncludedAndSynchronizeChildren(childElementHandler); // because the filter is false BUT the children may be true
                } else {
                    RemoveElementHandlerWithoutUpdateTextAndImageKey(childElementHandler, filteredElementHandlers);
                }
            }
        }

        private bool MustChildrenBeChecked(IElementHandler elementHandler) {
            if (this.filter != null) {
                bool checkChildren;
                bool isValid = this.filter.isTrue(elementHandler, out checkChildren);
                // Non-short-circuit & is used, but both operands are plain bools so it equals &&.
                return (!isValid & checkChildren);
            }
            return false;
        }

        /// <summary>
        /// If the element is included in the tree view it will be removed and the removed result will return
        /// if the element is included into the filter list, the element will be removed
        /// all the childeren of the specified child element handler will be removed recursivly from the corrsponding ElementHandlerFastTreeNode or from the filterlist
        /// </summary>
        /// <param name="Element">the element to remove from the tree view or the filter list</param>
        private void RemoveChildElementHandler(IElementHandler Element) {
            // A handler is either in the tree or in the filtered list, so the second is tried only
            // if the first fails.
            if (!RemoveChildElementHandlerFromTree(Element)) {
                this.RemoveElementHandlerWithoutUpdateTextAndImageKey(Element, this.filteredElementHandlers);
            }
        }

        /// <summary>
        /// Returns true if the elementHandler must be included in the tree view
        /// </summary>
        /// <param name="elementHandler">ElementHandler to checked</param>
        /// <returns>true if the ElementHandler must be included in the tree view</returns>
        private bool IsElementHandlerValidToFilter(IElementHandler elementHandler) {
            bool dummy;
            // No filter means everything is shown.
            return (this.filter == null || this.filter.isTrue(elementHandler, out dummy));
        }

        /// <summary>
        /// If the specified ElementHandler is already in the tree view no action will be done
        /// If a tree node for the group of the specified elementHandler is already in the tree view the elementHandler will be added to it
        /// Otherwise a new ElementHandlerFastTreeNode will be created
        /// </summary>
        /// <param name="elementHandler">The ElementHandler to insert</param>
        private void InsertElementHandlerIntoTreeIfNotIncluded(IElementHandler elementHandler) {
            ElementHandlerFastTreeNode treeNode = this.childElementHandlerGroupList.GetTreeNodeToElementHandlerGroup(elementHandler);
            if (treeNode != null) {
                // Several handlers with the same GroupId share one node; a new handler joins the
                // existing node instead of creating a sibling.
                if (!treeNode.parentElementHandlers.Contains(elementHandler)) {
                    treeNode.AddElementHandler(elementHandler);
                }
            } else {
                treeNode = new ElementHandlerFastTreeNode();
                treeNode.AddElementHandler(elementHandler);
                // The group entry is registered before the node is announced, so lookups during
                // ChildAdded find it.
                childElementHandlerGroupList.ConnectElementHandlerGroupWithTreeNode(elementHandler, treeNode);
                InsertTreeNodeIntoChildList(treeNode);
                // The new node inherits the filter after AddElementHandler, so its children are
                // synchronized a second time under the current filter.
                treeNode.Filter = this.Filter;
            }
        }

        private void InsertTreeNodeIntoChildList(ElementHandlerFastTreeNode childNode) {
            this.childTreeNodes.Add(childNode);
            // The parent is set before ChildAdded fires, so listeners see a linked node.
            childNode.parent = this;
            OnChildAdded(childNode);
        }

        private void RemoveTreeNodeFromChildList(ElementHandlerFastTreeNode childNode)
        {
            // parent is not cleared here; the caller disposes the node right after.
            this.childTreeNodes.Remove(childNode);
            OnChildRemoved(childNode);
        }

        protected void OnChildAdded(IFastTreeNode childNode) {
            if (this.ChildAdded != null) {
                this.ChildAdded(this, new ChildChangedEventArgs(childNode));
            }
        }

        protected void OnChildRemoved(IFastTreeNode childNode) {
            if (this.ChildRemoved != null) {
                this.ChildRemoved(this, new ChildChangedEventArgs(childNode));
            }
        }

        protected void OnContentChanged() {
            if (this.ContentChanged != null) {
                this.ContentChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Locked wins over everything: one locked handler gives "Locked". Otherwise "Disabled"
        /// unless at least one handler is draggable. Example: handlers (not locked, not draggable)
        /// and (not locked, draggable) give "".
        /// </summary>
        private string GetImageKeyStringPrefix() {
            bool isDragable = false;

            foreach (IElementHandler elementHandler in this.parentElementHandlers) {
                if (elementHandler.IsLocked()) {
                    return "Locked";
                }
                isDragable |= elementHandler.IsDragable();
            }

            if (!isDragable) {
                return "Disabled";
            }

            return string.Empty;
        }

        private void rebuildImageKey() {
            if (parentElementHandlers.Count > 0) {
                StringBuilder newImageKey = new StringBuilder();
                newImageKey.Append(this.GetImageKeyStringPrefix());
                // Key is prefix plus the first handler's key, e.g. "Locked" + "Frame" gives
                // "LockedFrame"; the ImageList must hold all variants.
                newImageKey.Append(parentElementHandlers[0].ImageKey);

                if (!imageKey.Equals(newImageKey.ToString())) {
                    imageKey = newImageKey.ToString();
                    OnContentChanged();
                }
            } else {
                // Emptying does not raise ContentChanged, unlike rebuildText.
                imageKey = string.Empty;
            }
        }

        private void rebuildText() {
            string newText;
            if (parentElementHandlers.Count > 0) {
                newText = parentElementHandlers[0].Name;
            } else {
                newText = String.Empty;
            }
            if (!newText.Equals(text)) {
                text = newText;
                OnContentChanged();
            }
        }

        private void rebuildTextAndImageKey() {
            rebuildText();
            rebuildImageKey();
        }

        private void ConnectWithAllElementHandlerEvents(IElementHandler elementHandler) {
            this.ConnectWithElementHandlerChildEvents(elementHandler);
            elementHandler.NameChangedEvent += new PropertyChangedEventHandler(elementHandler_NameChangedEvent);
            elementHandler.DragableChangedEvent += new DragableChanged(elementHandler_DragableChangedEvent);
        }
        private void DisconnectFromAllElementHandlerEvents(IElementHandler elementHandler) {
            elementHandler.ChildElementAddedEvent -= new EventHandler<ElementHandlerChildEventArgs>(elementHandler_ChildElementAddedEvent);
            elementHandler.ChildElementRemovedEvent -= new EventHandler<ElementHandlerChildEventArgs>(elementHandler_ChildElementRemovedEvent);
            elementHandler.NameChangedEvent -= new PropertyChangedEventHandler(elementHandler_NameChangedEvent);
            elementHandler.DragableChangedEvent -= new DragableChanged(elementHandler_DragableChangedEvent);
        }

        private void ConnectWithElementHandlerChildEvents(IElementHandler elementHandler) {
            elementHandler.ChildElementAddedEvent += new EventHandler<ElementHandlerChildEventArgs>(elementHandler_ChildElementAddedEvent);
            elementHandler.ChildElementRemovedEvent += new EventHandler<ElementHandlerChildEventArgs>(elementHandler_ChildElementRemovedEvent);
        }

        /// <summary>
        /// Synchornizes all children of the elementHandler depending of the filterlist
        /// </summary>
        /// <remarks>
        /// If the ElementHandler &amp; their childs doesn't match the filter criteria's the ElementHandler will not be inserted into the tree view.
        /// </remarks>
        /// <param name="elementHandler">ElementHandler to check</param>
        private void SynchonizeChildrenOfElementHandler(IElementHandler elementHandler) {
            foreach (IElementHandler child in elementHandler.Children) {
                SynchronizeChild(child);
            }
        }

        #endregion
    }
}
