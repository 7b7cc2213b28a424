/*
 * Shows the FIBEX element tree in a multi-selection tree view and drives it from the toolbar.
 * Filter buttons add or remove ITreeViewFilter objects on the FilterTreeViewHelper and then re-run
 * the filters. The frame filter also replaces the node sorter with an absolute-scheduled-timing
 * comparer and disables the sorting buttons; the signal and short-name filters each switch it off.
 * SetData must run before selection, dragging or the create button are used, because HandlerAccess
 * and dataTransformer stay null until then. Selecting nodes fills the property grid and enables
 * the create button only when every selected handler is an ECU.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Channel;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Cluster;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Signal;
using torneTec.FlexRayMM.GUI.InternalDesign.Comparer;
using torneTec.FlexRayMM.GUI.InternalDesign.Filters;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.FlexRayMM.MessageManager.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal partial class FIBEXViewWindow : InnerWindow, ITextFinder
    {
        /// <summary>
        /// Type filter built from the cluster, ECU, channel and signal-instance handler types; it
        /// is registered only while the signal button is checked.
        /// </summary>
        ITreeViewFilter SignalFilter = new TreeNodeTypeFilter(new Type[] {
            typeof(ClusterHandler),
            typeof(ECUHandler),
            typeof(ChannelHandler),
            typeof(SignalInstanceHandler)});
        /// <summary>
        /// Registered only while the frame button is checked; the signal and short-name filters are
        /// removed whenever it is added.
        /// </summary>
        ITreeViewFilter FrameFilter = new SendFrameFilter();
        /// <summary>
        /// Exactly one of these two channel filters is registered at a time: the constructor adds
        /// the single-channel one, and the channel button swaps them.
        /// </summary>
        ITreeViewFilter singleChannelFilter = new ChannelFilter(ChannelFilterMode.ShowOnlySingleChannels, ElementMode.Fibex);
        ITreeViewFilter allChannelFilter = new ChannelFilter(ChannelFilterMode.ShowAllChannels, ElementMode.Fibex);

        /// <summary>
        /// Drives the ECU split button against the same tree helper; it gets its root element in
        /// SetData.
        /// </summary>
        ECUToolStripSplitButtonManager<ECUHandler> m_ButtonManager;
        /// <summary>
        /// Maps each sorting button to the comparer it applies to the tree view.
        /// </summary>
        SortingButtonManager m_SortingButtonManager;
        /// <summary>
        /// Holds the active filter set and does the searching; every filter change here goes
        /// through it.
        /// </summary>
        internal FilterTreeViewHelper FIBEXTreeView;

        /// <summary>
        /// Invoked directly when the create button skips an ECU, so it must be assigned before that
        /// button is used.
        /// </summary>
        public SendMessage SendMessage { get; set; }

        public IPropertyGrid PropertyGrid { get; set; }

        public bool HideSelection
        {
            get
            {
                return this.multiSelectionTreeView.HideSelection;
            }
            set
            {
                this.multiSelectionTreeView.HideSelection = value;
            }
        }

        public ImageList ImageList
        {
            get
            {
                return this.multiSelectionTreeView.ImageList;
            }
            set
            {
                this.multiSelectionTreeView.ImageList = value;
            }
        }

        /// <summary>
        /// Built from the consistency checker in SetData; null before that.
        /// </summary>
        private HandlerAccess HandlerAccess { get; set; }

        public FIBEXViewWindow()
        {
            HandlerAccess = null;
            dataTransformer = null;

            InitializeComponent();

            // The context menu's Opening event is handled by the shared expansion helper, not by
            // this class.
            treeViewContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(TreeNodeExpansionHelper.TreeViewContextMenuStripOpening);

            this.FIBEXTreeView = new FilterTreeViewHelper(this.multiSelectionTreeView);
            this.multiSelectionTreeView.Sorted = true;
            m_ButtonManager = new ECUToolStripSplitButtonManager<ECUHandler>(this.FIBEXTreeView, ECUFilterToolStripSplitButton);
            m_SortingButtonManager = new SortingButtonManager(multiSelectionTreeView);
            m_SortingButtonManager.Add(AlphabeticSortingToolStripButton, SortingComparer.Alphabetic);
            m_SortingButtonManager.Add(DirectionSortingToolStripButton, SortingComparer.Direction);
            m_SortingButtonManager.Add(TypeSortingToolStripButton, SortingComparer.Type);

            // Start state: the channel button is unchecked, so the single-channel filter is the
            // one active.
            FIBEXTreeView.AddFilter(singleChannelFilter);
            FIBEXTreeView.RunFilters();

            // Matches the alphabetic button that the designer marks as checked. Re-enabling the
            // sorting buttons before any disable therefore clicks the alphabetic button.
            checkedSortedButton = AlphabeticSortingToolStripButton;
        }

        public bool FindNext(string subText)
        {
            return FIBEXTreeView.FindNext(subText);
        }

        public bool FindNext(Predicate<TreeNode> condition)
        {
            return FIBEXTreeView.FindNext(condition);
        }

        public IList<TreeNode> FindAll(Predicate<TreeNode> passedSearchCriteria)
        {
            return FIBEXTreeView.FindAll(passedSearchCriteria);
        }

        public void ClearTreeNodes()
        {
            multiSelectionTreeView.Nodes.Clear();
        }

        /// <summary>
        /// Clears only the selection; the nodes stay in the tree.
        /// </summary>
        public void ClearSeelctedTreeNodes()
        {
            this.multiSelectionTreeView.SelectedNodes.Clear();
        }

        /// <summary>
        /// The tree helper and the ECU button manager get the same FIBEX root element, so their
        /// views stay in step.
        /// </summary>
        public void SetData(DataManagerTreeNodeTransformer dataTransformer, FlexRayConfigurationManager.Interfaces.IdSPACENodeConsistencyChecker consistencyChecker)
        {
            HandlerAccess = new HandlerAccess(consistencyChecker);
            this.dataTransformer = dataTransformer;
            FIBEXTreeView.RootElementHandler = dataTransformer.FIBEXRootElement;
            m_ButtonManager.RootElementHandler = dataTransformer.FIBEXRootElement;
        }

        private DataManagerTreeNodeTransformer dataTransformer;

        #region View Settings

        #region Enable Sorting Buttons

        /// <summary>
        /// The sorting button to restore when the sorting buttons are enabled again.
        /// </summary>
        ToolStripButton checkedSortedButton;

        /// <summary>
        /// The enabled state is read from the alphabetic button alone, so all three buttons must
        /// always be switched together.
        /// </summary>
        private void SetSortingButtonsEnable(bool enable)
        {
            // Buttons already in that state are left alone, so enabling them again keeps the sorting.
            if (AlphabeticSortingToolStripButton.Enabled == enable)
            {
                return;
            }
            AlphabeticSortingToolStripButton.Enabled = enable;
            DirectionSortingToolStripButton.Enabled = enable;
            TypeSortingToolStripButton.Enabled = enable;

            // remember checked sorting button when disabling buttons
            if (!enable)
            {
                // If several buttons are checked, the later test wins. For example, with both the
                // direction and type buttons checked, the type button is remembered.
                if (AlphabeticSortingToolStripButton.Checked)
                {
                    checkedSortedButton = AlphabeticSortingToolStripButton;
                }
                if (DirectionSortingToolStripButton.Checked)
                {
                    checkedSortedButton = DirectionSortingToolStripButton;
                }
                if (TypeSortingToolStripButton.Checked)
                {
                    checkedSortedButton = TypeSortingToolStripButton;
                }
                // Clears every check so no sorting button looks active while a different sorter is
                // in use.
                AlphabeticSortingToolStripButton.Checked = false;
                DirectionSortingToolStripButton.Checked = false;
                TypeSortingToolStripButton.Checked = false;
            }
            // Set check state to checked sorting button or default sorting button
            else
            {
                // The buttons were unchecked on disable and use CheckOnClick, so this click checks
                // the remembered button again and runs its Click handlers.
                checkedSortedButton.PerformClick();
            }
        }
        #endregion

        public void RunFilters()
        {
            FIBEXTreeView.RunFilters();
        }

        /// <summary>
        /// Setting Checked in code does not raise Click, so the frame filter has to be removed here
        /// explicitly. Enabling sorting also undoes the frame filter's disabled sorting buttons.
        /// </summary>
        private void SignalFilterToolStripButton_Click(object sender, EventArgs e)
        {
            if (((ToolStripButton)sender).Checked)
            {
                SetSortingButtonsEnable(true);

                FrameFilterToolStripButton.Checked = false;
                FIBEXTreeView.RemoveFilter(FrameFilter);

                FIBEXTreeView.AddFilter(SignalFilter);
            }
            else
            {
                FIBEXTreeView.RemoveFilter(SignalFilter);
            }
            FIBEXTreeView.RunFilters();
        }

        private void ToolStrip_MouseDown(object sender, MouseEventArgs e)
        {
            this.Focus();
        }

        /// <summary>
        /// Checking the frame button makes it the only content filter besides the channel and ECU
        /// ones, and switches to timing order. Unchecking it re-enables sorting, which restores the
        /// remembered sorting button.
        /// </summary>
        private void FrameFilterToolStripButton_Click(object sender, EventArgs e)
        {
            if (((ToolStripButton)sender).Checked)
            {
                SetSortingButtonsEnable(false);

                SignalFilterToolStripButton.Checked = false;
                FIBEXTreeView.RemoveFilter(SignalFilter);

                toolStripButton1.Checked = false;
                FIBEXTreeView.RemoveFilter(this.shortNameFilterDialog1.Filter);

                FIBEXTreeView.AddFilter(FrameFilter);

                // BeginUpdate and EndUpdate stop the tree from redrawing while its sorter is
                // replaced.
                this.multiSelectionTreeView.BeginUpdate();
                this.multiSelectionTreeView.TreeViewNodeSorter = new TreeNodeComparer(new AbsoluteScheduledTimingSorter());
                this.multiSelectionTreeView.EndUpdate();
            }
            else
            {
                SetSortingButtonsEnable(true);

                FIBEXTreeView.RemoveFilter(FrameFilter);
            }

            FIBEXTreeView.RunFilters();

            // The tree is sorted again after the filters run, in both branches, so the visible
            // nodes follow whichever sorter is now set.
            this.multiSelectionTreeView.BeginUpdate();
            this.multiSelectionTreeView.Sort();
            this.multiSelectionTreeView.EndUpdate();
        }

        #endregion

        /// <summary>
        /// The property grid is updated first. The loop then returns at the first handler that is
        /// not an ECUHandler; an empty selection leaves the button enabled.
        /// </summary>
        private void FIBEXTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNodeExpansionHelper.SetPropertyGridElements(PropertyGrid, multiSelectionTreeView, dataTransformer);

            var selectedNodes = FilterTreeViewHelper.GetElementHandlers(multiSelectionTreeView.SelectedNodes);
            foreach (var handler in selectedNodes)
            {
                if (!(handler is ECUHandler))
                {
                    CreateCorrespondingSystemToolStripButton.Enabled = false;
                    return;
                }
            }
            CreateCorrespondingSystemToolStripButton.Enabled = true;
        }

        private void treeView_ItemsDrag(object sender, MultiItemDragEventArgs e)
        {
            // A drag starts only if HandlerAccess allows at least one of the dragged handlers to
            // be copied. The whole item list is then offered with the Copy effect.
            if (this.HandlerAccess.CanOneElementHandlerBeCopied(FilterTreeViewHelper.GetElementHandlers(e.Items)))
            {
                var snd = sender as MultiSelectionTreeView;
                if (snd != null)
                {
                    snd.DoDragDrop(e.Items, DragDropEffects.Copy);
                }
            }
        }

        /// <summary>
        /// Handlers that are not ECUs are ignored. An ECU already sending a frame in the
        /// configuration produces a low-priority warning with its name and is skipped. The
        /// transformer is called even when no ECU remains, and a wait cursor is shown during the
        /// call.
        /// </summary>
        private void CreateCorrespondingSystemToolStripButton_Click(object sender, EventArgs e)
        {
            IList<ECUHandler> ecus = new List<ECUHandler>();

            foreach (var handler in new List<IFilterTreeNode>(FilterTreeViewHelper.GetElementHandlers(multiSelectionTreeView.SelectedNodes)))
            {
                ECUHandler ecuHandler = handler as ECUHandler;
                if (ecuHandler != null)
                {
                    if (HandlerAccess.IsECUSendingFrameInConfiguration(ecuHandler))
                    {
                        SendMessage(MessageIDList.WARN_FIBEXBUTTON_ECU_ALREADY_SENDS_FRAME_IN_CONFIGURATION, MessagePriority.Low, this, ecuHandler.Name);
                    }
                    else
                    {
                        ecus.Add(ecuHandler);
                    }
                }
            }
            this.Cursor = Cursors.WaitCursor;
            dataTransformer.ConfigureCorrespondedSystem(ecus);
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// This button has no CheckOnClick, so its current check state is passed to the dialog as
        /// the starting value. Cancel leaves both the filters and the button unchanged; otherwise
        /// the button follows the dialog's IsActive.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            ToolStripButton t = (ToolStripButton)sender;

            this.shortNameFilterDialog1.IsActive = t.Checked;
            var dialogResult = this.shortNameFilterDialog1.ShowDialog();
            if (dialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }
            t.Checked = this.shortNameFilterDialog1.IsActive;

            if (this.shortNameFilterDialog1.IsActive)
            {
                // The short-name and frame filters exclude each other, just like the signal and
                // frame filters do.
                SetSortingButtonsEnable(true);

                FrameFilterToolStripButton.Checked = false;
                FIBEXTreeView.RemoveFilter(FrameFilter);

                FIBEXTreeView.AddFilter(this.shortNameFilterDialog1.Filter);
            }
            else
            {
                FIBEXTreeView.RemoveFilter(this.shortNameFilterDialog1.Filter);
            }

            FIBEXTreeView.RunFilters();
        }

        /// <summary>
        /// Only the channel filter is swapped here; sorting and the other filters are left as they
        /// are.
        /// </summary>
        private void channelFilterToolStripButton_Click(object sender, EventArgs e)
        {
            if (((ToolStripButton)sender).Checked)
            {
                FIBEXTreeView.RemoveFilter(singleChannelFilter);
                FIBEXTreeView.AddFilter(allChannelFilter);
            }
            else
            {
                FIBEXTreeView.RemoveFilter(allChannelFilter);
                FIBEXTreeView.AddFilter(singleChannelFilter);
            }

            FIBEXTreeView.RunFilters();
        }
    }
}
