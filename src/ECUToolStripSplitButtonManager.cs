using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.InternalDesign.Filters;

namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    class ECUToolStripSplitButtonManager<ECUTYPE> where ECUTYPE : ElementHandler
    {
        private ToolStripSplitButton m_Button;
        private IFilterManager m_FilterManager;
        private ToolStripMenuItem m_AllECUsItem;
        private IFilterTreeNode rootElementHandler;

        public ECUToolStripSplitButtonManager(IFilterManager filterManager, ToolStripSplitButton Button)
        {
            if (Button == null)
            {
                throw new ArgumentNullException("Button");
            }

            m_Button = Button;
            m_FilterManager = filterManager;
            rootElementHandler = null;
            m_AllECUsItem = CreateAllECUsItem();
            // The drop-down is made here, on the UI thread, and not on the import worker by the first entry.
            _ = m_Button.DropDown;
        }

        public IFilterTreeNode RootElementHandler
        {
            set
            {
                // Setting the same root again does nothing; a new root first detaches the old tree
                // so no handlers stay subscribed to it.
                if (rootElementHandler != value)
                {
                    if (rootElementHandler != null)
                    {
                        ElementRemoved(rootElementHandler);
                    }

                    rootElementHandler = value;

                    if (rootElementHandler != null)
                    {
                        ElementAdded(rootElementHandler);
                    }
                }
            }
        }

        /// <summary>
        /// Recursive method to parse Tree and add elements to Dropdown-Button if necessary
        /// </summary>
        /// <param name="handler">ElementHandler for Branch, Branchdata or branchdata subelement</param>
        private void ElementAdded(IFilterTreeNode handler)
        {
            ECUTYPE eh = handler as ECUTYPE;
            if (eh != null)
            {
                // The "all" entry goes in only when the first unit arrives, so a tree with no
                // units leaves the drop-down empty; it is always inserted at index 0 because the
                // list is empty here.
                if(m_Button.DropDownItems.Count == 0)
                {
                    m_AllECUsItem.Checked = true;
                    AddToolStripItem(m_AllECUsItem);
                }
                
                ToolStripMenuItem item = CreateECUToolStripItem(eh.Name, new BranchDataTreeViewFilter(eh));
                AddToolStripItem(item);
                // A matrix update keeps the handler of a renamed unit, so its entry and key follow the name.
                MethodInvoker rename = delegate { item.Text = eh.Name; item.Name = string.Format("ECU_{0}", eh.Name); };
                eh.ContentChanged += delegate { if (m_Button.Owner.InvokeRequired) m_Button.Owner.Invoke(rename); else rename(); };
            }
            else
            {
                // Only non-unit nodes are subscribed, so units nested below another unit are never
                // listed or tracked.
                handler.ChildElementAddedEvent += this.IElementHandler_ChildAdded;
                handler.ChildElementRemovedEvent += this.IElementHandler_ChildRemoved;

                foreach (IFilterTreeNode i in handler.Children)
                {
                    ElementAdded(i);
                }
            }
        }

        /// <summary>
        /// calls overloaded method ElementAdded for every new child added to ElementHandler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">object returned from event</param>
        private void IElementHandler_ChildAdded(object sender, FilterTreeNodeChildEventArgs e)
        {
            ElementAdded(e.Child);
        }

        /// <summary>
        /// Recursive method to parse Tree and remove elements from Dropdown-Button if necessary
        /// </summary>
        /// <param name="Handler">ElementHandler for Branch, Branchdata or branchdata subelement</param>
        private void ElementRemoved(IFilterTreeNode Handler)
        {
            ECUTYPE eh = Handler as ECUTYPE;
            if (eh != null)
            {
                // Removal runs on the thread owning the tool strip; calls from other threads block
                // until the UI thread has done the work.
                if (m_Button.Owner.InvokeRequired)
                {
                    m_Button.Owner.Invoke(new ThreadStart(delegate()
                    {
                        // The selection is reset to the "all" entry before the unit's entry is
                        // removed, so a filter belonging to the removed unit never stays active in
                        // the tree view.
                        ClearFiltersAndSetNewFilterFromItem(m_AllECUsItem);

                        RemoveToolStripItemByName(string.Format("ECU_{0}", eh.Name));
                        // Count 1 means only the "all" entry is left, so it is removed too and the
                        // list becomes empty again, matching the state before the first unit was
                        // added.
                        if (m_Button.DropDownItems.Count == 1)
                        {
                            RemoveToolStripItemByName(m_AllECUsItem.Name);
                        }
                    }));
                }
                else
                {
                    ClearFiltersAndSetNewFilterFromItem(m_AllECUsItem);

                    RemoveToolStripItemByName(string.Format("ECU_{0}", eh.Name));
                    if (m_Button.DropDownItems.Count == 1)
                    {
                        RemoveToolStripItemByName(m_AllECUsItem.Name);
                    }     
                }
            }
            else
            {
                Handler.ChildElementAddedEvent -= this.IElementHandler_ChildAdded;
                Handler.ChildElementRemovedEvent -= this.IElementHandler_ChildRemoved;

                // As in ElementAdded, nothing below a unit node is visited: it has no entries.
                foreach (IFilterTreeNode n in Handler.Children)
                {
                    ElementRemoved(n);
                }
            }
    }

        /// <summary>
        /// calls overloaded method ElementRemoved for every child removed from ElementHandler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">object returned from event</param>
        private void IElementHandler_ChildRemoved(object sender, FilterTreeNodeChildEventArgs e)
        {
            ElementRemoved(e.Child);
        }

        /// <summary>
        /// Creates ToolStripMenuItem with Text of "All ECUs"
        /// </summary>
        /// <returns>ToolStripMenuItem</returns>
        private ToolStripMenuItem CreateAllECUsItem()
        {
            // A null filter marks the "all" entry: selecting it adds no filter, so the tree shows
            // everything.
            ToolStripMenuItem Item = CreateECUToolStripItem(Strings.AllEcus, null);
            Item.Checked = true;
            // The "all" entry's name is its plain text, not the "ECU_" form, and its removal uses
            // this name.
            Item.Name = Item.Text;

            return Item;
        }

        /// <summary>
        /// Creates ToolStripMenuItem and assigns Filter to Tag
        /// </summary>
        /// <param name="Text">Text of Menuelement</param>
        /// <param name="Filter">Filter to be assigned to Tag</param>
        /// <returns>ToolStripMenuItem</returns>
        private ToolStripMenuItem CreateECUToolStripItem(string Text, ITreeViewFilter Filter)
        {
            ToolStripMenuItem Item = new ToolStripMenuItem(Text);
            // Names take the form "ECU_" plus the text; removal looks entries up by this key, so
            // two units with the same name share one key.
            Item.Name = string.Format("ECU_{0}", Text);
            Item.Tag = Filter;
            Item.Click += Item_Click;

            return Item;
        }

        /// <summary>
        /// Click event for newly added ToolStripMenuItem
        /// </summary>
        /// <param name="sender">ToolStripMenuItem that was clicked</param>
        /// <param name="e"></param>
        private void Item_Click(object sender, EventArgs e)
        {
            ClearFiltersAndSetNewFilterFromItem((ToolStripMenuItem)sender);
        }

        /// <summary>
        /// Clear Filters and set up new Filter from clicked Item
        /// </summary>
        /// <param name="Item"></param>
        private void ClearFiltersAndSetNewFilterFromItem(ToolStripMenuItem Item)
        {
            // remove all Filters from TreeViewFilterManager
            RemoveAllFiltersFromTreeView();
            SetFilterFromItem(Item);
            // Update Filter
            m_FilterManager.RunFilters();
        }

        /// <summary>
        /// Sets up Filter from menu item by setting Checked Property and adding filter
        /// </summary>
        /// <param name="Item">selected item in menu</param>
        private void SetFilterFromItem(ToolStripMenuItem Item)
        {
            // mark selected item as checked
            Item.Checked = true;

            // Add new filter to TreeViewFilterManager AddFilter is "thread-safe" so no invoke required
            if (Item.Tag != null)
            {
                // Only one filter from this list is active at a time, because all are removed
                // before a new one is added.
                m_FilterManager.AddFilter((ITreeViewFilter)Item.Tag);
            }

            m_Button.ToolTipText = Item.Text;
        }

        /// <summary>
        /// Removes all Filters from Filtermanger by removing the Filter in the Tag element of each 
        /// Toolstripmenuitem within the DropDownItems
        /// and removes the Checked value
        /// </summary>
        private void RemoveAllFiltersFromTreeView()
        {
            // remove all Filters from TreeViewFilterManager
            foreach (ToolStripMenuItem item in m_Button.DropDownItems)
            {
                if (item.Tag != null)
                {
                    m_FilterManager.RemoveFilter((ITreeViewFilter)item.Tag);
                }
                item.Checked = false;
            }

            m_Button.ToolTipText = "";
        }

        /// <summary>
        /// Inserts a ToolStripItem into DropDownItems of the Button based on sorted list.
        /// </summary>
        /// <param name="newItem"></param>
        private void AddToolStripItem(ToolStripItem newItem)
        {
            // The index is computed on the calling thread before any Invoke, so it reads the
            // drop-down list outside the UI thread.
            int idx = GetInsertIndex(newItem);

            MethodInvoker d = new MethodInvoker(delegate()
            {
                m_Button.DropDownItems.Insert(idx, newItem);
            });

            // Insertion is marshalled to the UI thread the same way, blocking the caller until
            // done.
            if (m_Button.Owner.InvokeRequired)
            {
                m_Button.Owner.Invoke(d);
            }
            else
            {
                d();
            }
        }

        /// <summary>
        /// determines where the to be added element has to be inserted in alphabetical order
        /// expects AllECUs to be first item always
        /// </summary>
        /// <param name="newItem">the new toolstrip element</param>
        /// <returns>insert index</returns>
        private int GetInsertIndex(ToolStripItem newItem)
        {
            int i = 0;
            foreach (ToolStripItem item in m_Button.DropDownItems)
            {
                // Index 0 is skipped because the "all" entry always sits first and must not take
                // part in the alphabetical order.
                if (i == 0)
                {
                    // skip index 0 (AllECUS should always be first element)
                    i++;
                    continue;
                }

                // Ordinal culture-aware string comparison; the first existing entry sorting after
                // the new text wins, so equal names go after existing ones. Example: entries All,
                // B, D and new C gives index 2.
                if (item.Text.CompareTo(newItem.Text) > 0)
                {
                    // insert prior
                    return i;
                }

                i++;
            }

            return i;
        }

        /// <summary>
        /// Removes Assigns null to the TagProperty and Removes ToolStripItem from dropdownItems list by key.
        /// Invokes Method if TreeView is on other thread
        /// </summary>
        /// <param name="Name"></param>
        private void RemoveToolStripItemByName(string Name)
        {
            if (m_Button.Owner.InvokeRequired)
            {
                m_Button.Owner.Invoke(new Action<string>(thread_RemoveItemByKey), Name);
            }
            else
            {
                thread_RemoveItemByKey(Name);
            }
        }

        /// <summary>
        /// Assigns null to the Tagfield, removes the element from the Filtermanager and Removes the toolstripItem from the Button
        /// </summary>
        /// <param name="Key"></param>
        private void thread_RemoveItemByKey(string Key)
        {
            // Throws if no entry has this key, since the indexer returns null; the filter is also
            // dropped from the filter manager before the entry goes away.
            m_FilterManager.RemoveFilter((ITreeViewFilter)m_Button.DropDownItems[Key].Tag);
            m_Button.DropDownItems[Key].Tag = null;
            m_Button.DropDownItems.RemoveByKey(Key);
        }

        private delegate void Operation();
    }
}
