/*
 * Keeps a split button's drop-down in step with the ECUTYPE elements found under a tree of filter
 * nodes. Setting RootElementHandler walks the tree: each ECUTYPE node becomes a menu item carrying
 * a BranchDataTreeViewFilter for its branch, and every other node is subscribed to for child
 * additions and removals so later changes update the menu. An item for all ECUs, with no filter,
 * heads the list while any ECU item exists. Clicking an item swaps the filter manager's filters
 * for that item's filter and reruns them. Menu changes go through the owner's Invoke when called
 * off the UI thread.
 */
using System;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.CommonControls;
using System.Threading;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class ECUToolStripSplitButtonManager<ECUTYPE> where ECUTYPE : ElementHandler
    {
        private delegate int ItemAddOperation(ToolStripItem Item);
        private delegate void ItemRemoveOperation(string Key);
        private delegate void Operation();
        private ToolStripSplitButton m_Button;
        private IFilterManager m_FilterManager;
        private ToolStripMenuItem m_AllECUsItem;
        private IFilterTreeNode rootElementHandler;

        /// <summary>
        /// Button must not be null; filterManager is not checked. The all-ECUs item is created here
        /// but only added when the first ECU appears.
        /// </summary>
        public ECUToolStripSplitButtonManager(IFilterManager filterManager, ToolStripSplitButton Button)
        {
            if (Button == null)
                throw new ArgumentNullException("Button");
            this.m_Button = Button;
            this.m_FilterManager = filterManager;
            this.rootElementHandler = null;
            this.m_AllECUsItem = CreateAllECUsItem();
        }

        public IFilterTreeNode RootElementHandler
        {
            set
            {
                // Assigning the current root again does nothing; a new root first detaches the old
                // tree and removes its ECU items, then attaches the new one.
                if (this.rootElementHandler != value)
                {
                    if (this.rootElementHandler != null)
                        this.ElementRemoved(this.rootElementHandler);
                    this.rootElementHandler = value;
                    if (this.rootElementHandler != null)
                        this.ElementAdded(this.rootElementHandler);
                }
            }
        }

        #region private Methods
        private void ElementAdded(IFilterTreeNode handler)
        {
            ECUTYPE ecuHandler = handler as ECUTYPE;
            if (ecuHandler != null)
            {
                // An empty drop-down means no ECU item yet, so the checked all-ECUs item is
                // inserted first and stays at the top.
                if (this.m_Button.DropDownItems.Count == 0)
                {
                    this.m_AllECUsItem.Checked = true;
                    this.AddToolStripItem(this.m_AllECUsItem);
                }
                // The item's name becomes "ECU_" plus the ECU name, which is the key
                // ElementRemoved later uses to find it.
                this.AddToolStripItem(this.CreateECUToolStripItem(ecuHandler.Name, new BranchDataTreeViewFilter(ecuHandler)));
            }
            else
            {
                // Only non-ECU nodes are subscribed and descended into; the children of an ECU
                // node are never visited.
                handler.ChildElementAddedEvent += new EventHandler<FilterTreeNodeChildEventArgs>(IElementHandler_ChildAdded);
                handler.ChildElementRemovedEvent += new EventHandler<FilterTreeNodeChildEventArgs>(IElementHandler_ChildRemoved);
                foreach (IFilterTreeNode child in handler.Children)
                    this.ElementAdded(child);
            }
        }

        void IElementHandler_ChildAdded(object sender, FilterTreeNodeChildEventArgs e)
        {
            this.ElementAdded(e.Child);
        }

        private void ElementRemoved(IFilterTreeNode Handler)
        {
            ECUTYPE ecuHandler = Handler as ECUTYPE;
            if (ecuHandler != null)
            {
                // Removing an ECU first resets the selection to all ECUs and reruns the filters,
                // so a removed ECU's filter cannot stay active.
                ThreadStart thread = delegate()
                    {
                        this.ClearFiltersAndSetNewFilterFromItem(this.m_AllECUsItem);
                        this.RemoveToolStripItemByName("ECU_" + ecuHandler.Name);

                        // When only the all-ECUs item is left it is removed as well, returning to
                        // the empty state that ElementAdded checks for.
                        if (this.m_Button.DropDownItems.Count == 1)
                            this.RemoveToolStripItemByName(this.m_AllECUsItem.Name);
                    };
                // m_Button.Owner is dereferenced, so the button must already sit on a tool strip.
                if (this.m_Button.Owner.InvokeRequired)
                    this.m_Button.Owner.Invoke(thread);
                else
                    thread();
            }
            else
            {
                // A new delegate instance still detaches the earlier one because delegates compare
                // equal by target and method.
                Handler.ChildElementAddedEvent -= new EventHandler<FilterTreeNodeChildEventArgs>(IElementHandler_ChildAdded);
                Handler.ChildElementRemovedEvent -= new EventHandler<FilterTreeNodeChildEventArgs>(IElementHandler_ChildRemoved);

                // Children are visited recursively so that handlers on nested containers are
                // detached. Units are not descended into, as in ElementAdded.
                foreach (IFilterTreeNode child in Handler.Children)
                    ElementRemoved(child);
            }
        }

        void IElementHandler_ChildRemoved(object sender, FilterTreeNodeChildEventArgs e)
        {
            this.ElementRemoved(e.Child);
        }

        /// <summary>
        /// Removes every item's filter from the manager and empties the drop-down, both on the
        /// owner's thread.
        /// </summary>
        private void ClearToolStripMenu()
        {
            if (this.m_Button.Owner.InvokeRequired)
            {
                this.m_Button.Owner.Invoke(new Operation(this.RemoveAllFiltersFromTreeView));
                this.m_Button.Owner.Invoke(new Operation(this.m_Button.DropDownItems.Clear));
            }
            else
            {
                this.RemoveAllFiltersFromTreeView();
                this.m_Button.DropDownItems.Clear();
            }
        }

        private ToolStripMenuItem CreateAllECUsItem()
        {
            ToolStripMenuItem item = CreateECUToolStripItem(Strings.AllEcus, null);
            item.Checked = true;
            // The name is reset to the plain text, replacing the "ECU_" name, and removal looks it
            // up by this name.
            item.Name = item.Text;
            return item;
        }

        private ToolStripMenuItem CreateECUToolStripItem(String Text, ITreeViewFilter Filter)
        {
            ToolStripMenuItem Item = new ToolStripMenuItem(Text);
            Item.Name = "ECU_" + Text;
            Item.Tag = Filter;
            Item.Click += new EventHandler(this.Item_Click);
            return Item;
        }

        void Item_Click(object sender, EventArgs e)
        {
            this.ClearFiltersAndSetNewFilterFromItem((ToolStripMenuItem)sender);
        }

        /// <summary>
        /// Clearing first unchecks every item and removes every filter, so at most one ECU filter
        /// is active after SetFilterFromItem; RunFilters then applies the result.
        /// </summary>
        void ClearFiltersAndSetNewFilterFromItem(ToolStripMenuItem Item)
        {
            this.RemoveAllFiltersFromTreeView();
            this.SetFilterFromItem(Item);
            this.m_FilterManager.RunFilters();
        }

        private void SetFilterFromItem(ToolStripMenuItem Item)
        {
            Item.Checked = true;
            // The all-ECUs item has a null Tag, so choosing it leaves the tree unfiltered.
            if (Item.Tag != null)
                this.m_FilterManager.AddFilter((ITreeViewFilter)Item.Tag);
            this.m_Button.ToolTipText = Item.Text;
        }

        private void RemoveAllFiltersFromTreeView()
        {
            // Each drop-down item is cast to ToolStripMenuItem; an item of another type would
            // throw here.
            foreach (ToolStripMenuItem Item in this.m_Button.DropDownItems)
            {
                if (Item.Tag != null)
                    this.m_FilterManager.RemoveFilter((ITreeViewFilter)Item.Tag);
                Item.Checked = false;
            }
            this.m_Button.ToolTipText = "";
        }

        private void AddToolStripItem(ToolStripItem Item)
        {
            if (this.m_Button.Owner.InvokeRequired)
                this.m_Button.Owner.Invoke(new ItemAddOperation(this.m_Button.DropDownItems.Add), new object[] { Item });
            else
                this.m_Button.DropDownItems.Add(Item);
        }

        private void RemoveToolStripItemByName(string Name)
        {
            if (this.m_Button.Owner.InvokeRequired)
                this.m_Button.Owner.Invoke(new ItemRemoveOperation(this.thread_RemoveItemByKey), new object[] { Name });
            else
                thread_RemoveItemByKey(Name);
        }

        private void thread_RemoveItemByKey(string Key)
        {
            // Key must name an existing item; the string indexer returns null otherwise and the
            // Tag access throws.
            this.m_FilterManager.RemoveFilter((ITreeViewFilter)this.m_Button.DropDownItems[Key].Tag);
            this.m_Button.DropDownItems[Key].Tag = null;
            this.m_Button.DropDownItems.RemoveByKey(Key);
        }
        #endregion

    }

}
