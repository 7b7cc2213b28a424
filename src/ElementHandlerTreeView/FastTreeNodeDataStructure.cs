/*
 * Owns the root tree node of an element-handler tree view and keeps it bound to a data structure
 * wrapper and a set of filters. Assigning DataStructure unhooks the old wrapper and empties the
 * root node. It then adds the new wrapper's root element and starts listening for root changes.
 * Filters collected with AddFilter and RemoveFilter take effect only when RunFilters combines them
 * into one AND filter and pushes it down the node tree. GetFastTreeNodeToElementHandler finds the
 * displayed node for a handler by walking up past parents the filter hides.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
	using torneTec.FlexRayMM.GUI.InternalDesign.Controls;

	using torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView;

	internal class FastTreeNodeDataStructure {
		private ElementHandlerFastTreeNode rootNode;
		private IList<IDataTreeViewFilter> filters;
		private IDataStructureWrapper dataStructure;

		private AndDataTreeViewFilter CreateAndDataTreeViewFilter() {
			AndDataTreeViewFilter andFilter = new AndDataTreeViewFilter(true);
			// A new combined filter is built from the current list on each call, so later
			// AddFilter or RemoveFilter calls need another RunFilters before they show.
			foreach (IDataTreeViewFilter f in filters) {
				andFilter.AddFilter(f);
			}
			return andFilter;
		}
		#region IDataAccess Members

		public IFastTreeNode RootNode {
			get { return this.rootNode; }
		}

		public IDataStructureWrapper DataStructure {
			get { return this.dataStructure; }
			set {
				// Assigning the same wrapper again does nothing and raises no event; assigning
				// null only unregisters the old wrapper and then raises the event.
				if (this.dataStructure != value) {
					UnregisterDataStructure();
					RegisterDataStructure(value);
					OnDataStructureChanged();
				}
			}
		}

        public event EventHandler<PropertyChangedEventArgs> DataStructureChangedEvent;
        private void OnDataStructureChanged() {
            if (DataStructureChangedEvent != null)
                DataStructureChangedEvent(this, new PropertyChangedEventArgs("DataStructure"));
        }

        private void RegisterDataStructure(IDataStructureWrapper dataStructure) {
			if (dataStructure != null) {
				this.dataStructure = dataStructure;
				// Adding the root element makes the root node synchronize that handler's children,
				// which become the top-level tree nodes.
				this.rootNode.AddElementHandler(dataStructure.RootElement);
				dataStructure.RootElementChangedEvent += new ElementHandlerChanged(dataStructure_RootElementChangedEvent);
			}
		}

		private void UnregisterDataStructure() {
			if (this.dataStructure != null) {
				// Removing a fresh delegate instance works because delegate removal matches by
				// target and method.
				dataStructure.RootElementChangedEvent -= new ElementHandlerChanged(dataStructure_RootElementChangedEvent);
				this.rootNode.RemoveAllElementHandlers();
				this.dataStructure = null;
			}

		}

		#endregion

		public FastTreeNodeDataStructure() {
			this.dataStructure = null;
			this.rootNode = new ElementHandlerFastTreeNode();
			this.filters = new List<IDataTreeViewFilter>();
		}

		#region IFilterManager Members

		public void AddFilter(IDataTreeViewFilter f) {
			this.filters.Add(f);
		}

		public void RemoveFilter(IDataTreeViewFilter f) {
			this.filters.Remove(f);
		}

		public void RunFilters() {
			// The Filter setter resynchronizes the root's children and then sets the same filter
			// on every child node, recursively.
			this.rootNode.Filter = CreateAndDataTreeViewFilter();
		}

		#endregion

		public IFastTreeNode GetFastTreeNodeToElementHandler(IElementHandler elementHandler) {
			IElementHandler nearestNonFilteredParent = GetNearestNonFilteredParent(elementHandler);

			IFastTreeNode parent;
			// A null parent or one of the three root handler types is treated as displayed
			// directly under the root node.
			if (nearestNonFilteredParent == null
				|| nearestNonFilteredParent is RootHandler
				|| nearestNonFilteredParent is HILRootHandler
				|| nearestNonFilteredParent is TaskRootHandler) {
				parent = this.rootNode;
			} else {
				// Recurses upward until a root-level parent is reached, then resolves each level
				// downward by scanning that node's children.
				parent = GetFastTreeNodeToElementHandler(nearestNonFilteredParent);
			}

			if (parent != null) {
				// Returns null if the parent has no node, or if no child node holds this handler,
				// for example when the handler itself fails the filter.
				foreach (ElementHandlerFastTreeNode child in parent.Children) {
					if (child.ElementHandlers.Contains(elementHandler)) {
						return child;
					}
				}
			}

			return null;

		}

		private IElementHandler GetNearestNonFilteredParent(IElementHandler elementHandler) {
			IDataTreeViewFilter filter = this.rootNode.Filter;
			IElementHandler parent = (elementHandler != null ? elementHandler.Parent : null);

			if (parent != null && filter != null) {
				bool checkChildren;
				// A parent that fails the filter has no node of its own, so the walk moves on to
				// its parent; the checkChildren output is ignored here.
				if (!filter.isTrue(parent, out checkChildren)) {
					return GetNearestNonFilteredParent(parent);
				}
			}
			return parent;
		}

		private void dataStructure_RootElementChangedEvent(IElementHandler OldElementHandler, IElementHandler NewElementHandler) {
			// Both handler arguments are ignored; the current RootElement is read again from the
			// wrapper after the root node is emptied.
			this.rootNode.RemoveAllElementHandlers();
			this.rootNode.AddElementHandler(dataStructure.RootElement);
		}

	}
}
