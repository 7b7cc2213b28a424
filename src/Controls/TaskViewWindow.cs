/*
 * Shows the task tree of a FlexRay bus configuration in a multi-select tree view and lets the user
 * create, fill, remove and auto-generate tasks. SetData must run before any toolbar or drag
 * action, because it supplies the transformer, the K-matrix handler and the HandlerAccess that
 * those handlers call. Every edit goes through DataManagerTreeNodeTransformer, and most edits run
 * inside a named write transaction. Filters are kept on the FilterTreeViewHelper and take effect
 * only when RunFilters is called. After edits, CheckCodeGenerationPossible raises OnItemDropped so
 * that listeners learn whether any task has children.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.CommonControls;
using TorneTec.Architecture.Helpers;
using System.Threading;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Signal;
using System.ComponentModel;
using torneTec.FlexRayMM.GUI.InternalDesign.Filters;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using TorneTec.Hbc.Data.Helpers.Helpers;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class TaskViewWindow : InnerWindow, ITextFinder
    {
        /// <summary>
        /// Listeners get true when at least one task under the root has a child element, and false
        /// otherwise.
        /// </summary>
        public delegate void ItemDropped(bool generationPossible);

        private IContainer components;
        private ToolStripButton SignalFilterToolStripButton;
        public ToolStrip ToolStrip;
        private ToolStripButton RemoveTaskToolStripButton;
        private ToolStripDropDownButton CreateNewTaskButton;
        private ToolStripMenuItem CreateApplicationTaskMenuItem;
        private ToolStripMenuItem CreateDynamicComTaskMenuItem;
        private ToolStripMenuItem CreateStaticComTaskMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton AutomaticallyTaskCreationButton;
        private MultiSelectionTreeView multiSelectionTreeView;
        private ContextMenuStrip treeViewContextMenuStrip;
        private ToolStripButton toolStripButton1;
        private ShortNameFilterDialog shortNameFilterDialog1;
        private ToolStripButton channelFilterToolStripButton;
        private ToolStripSeparator toolStripSeparator2;

        /// <summary>
        /// Exactly one of the two channel filters is on the tree at any time; the constructor
        /// starts with the single-channel one, which matches the unchecked channel button.
        /// </summary>
        private ITreeViewFilter singleChannelFilter;
        private ITreeViewFilter allChannelFilter;
        /// <summary>
        /// Keeps only task and signal-instance handler types while the signal filter button is
        /// checked.
        /// </summary>
        private ITreeViewFilter SignalFilter;
        internal FilterTreeViewHelper TaskTreeView;
        private IFlexRayConfigurationManager dataManager;
        private DataManagerTreeNodeTransformer dataTransformer;
        private IKMatrixHandler fibexProjectComponent;
        /// <summary>
        /// Latches while Delete is held, so that key auto-repeat does not start one removal per
        /// KeyDown; KeyUp clears it.
        /// </summary>
        private bool DeleteKeyPressed;
        /// <summary>
        /// Runs automatic task creation off the UI thread; its argument is a TaskWorkerType flag
        /// set.
        /// </summary>
        private BackgroundWorker worker;

        public bool HideSelection
        {
            get { return multiSelectionTreeView.HideSelection; }
            set { multiSelectionTreeView.HideSelection = value; }
        }

        public ImageList ImageList
        {
            get { return multiSelectionTreeView.ImageList; }
            set { multiSelectionTreeView.ImageList = value; }
        }

        public MessageManager.Interfaces.SendMessage SendMessage { get; set; }

        public IPropertyGrid PropertyGrid { get; set; }

        /// <summary>
        /// Built in SetData from the data manager's consistency checker; the create handlers and
        /// drag checks need it to be set.
        /// </summary>
        internal HandlerAccess HandlerAccess { get; set; }

        /// <summary>
        /// Sets up the filters, the tree and the worker; data arrives later through SetData.
        /// </summary>
        public TaskViewWindow()
        {
            SignalFilter = new TreeNodeTypeFilter(typeof(TaskHandler), typeof(HILSignalInstanceHandler));
            dataTransformer = null;
            
            InitializeComponent();
            // The shared helper handles context menu opening, so this window adds no menu logic of
            // its own.
            treeViewContextMenuStrip.Opening += TreeNodeExpansionHelper.TreeViewContextMenuStripOpening;
            TaskTreeView = new FilterTreeViewHelper(multiSelectionTreeView);
            multiSelectionTreeView.Sorted = true;
            fibexProjectComponent = null;

            singleChannelFilter = new ChannelFilter(ChannelFilterMode.ShowOnlySingleChannels, ElementMode.Configuration);
            allChannelFilter = new ChannelFilter(ChannelFilterMode.ShowAllChannels, ElementMode.Configuration);

            TaskTreeView.AddFilter(singleChannelFilter);
            // The first run applies the default single-channel filter even before any data is
            // attached.
            TaskTreeView.RunFilters();

            worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
        }

        /// <summary>
        /// The item dropped.
        /// </summary>
        public event ItemDropped OnItemDropped;

        /// <summary>
        /// Disposes the designer container (which owns the context menu strip) before the base
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout: it wires every toolbar and tree event handler used below and
        /// loads texts and images from the resources.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TaskViewWindow));
            multiSelectionTreeView = new MultiSelectionTreeView();
            treeViewContextMenuStrip = new ContextMenuStrip(components);
            ToolStrip = new ToolStrip();
            channelFilterToolStripButton = new ToolStripButton();
            SignalFilterToolStripButton = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            toolStripButton1 = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            AutomaticallyTaskCreationButton = new ToolStripButton();
            CreateNewTaskButton = new ToolStripDropDownButton();
            CreateStaticComTaskMenuItem = new ToolStripMenuItem();
            CreateDynamicComTaskMenuItem = new ToolStripMenuItem();
            CreateApplicationTaskMenuItem = new ToolStripMenuItem();
            RemoveTaskToolStripButton = new ToolStripButton();
            shortNameFilterDialog1 = new ShortNameFilterDialog();
            ToolStrip.SuspendLayout();
            SuspendLayout();
            // 
            // multiSelectionTreeView
            // 
            multiSelectionTreeView.AllowDrop = true;
            multiSelectionTreeView.ContextMenuStrip = treeViewContextMenuStrip;
            resources.ApplyResources(multiSelectionTreeView, "multiSelectionTreeView");
            multiSelectionTreeView.HideSelection = false;
            multiSelectionTreeView.Name = "multiSelectionTreeView";
            multiSelectionTreeView.SelectedDragging = true;
            multiSelectionTreeView.AfterSelect += new TreeViewEventHandler(TaskTreeView_AfterSelect);
            multiSelectionTreeView.KeyUp += new KeyEventHandler(TaskTreeView_KeyUp);
            multiSelectionTreeView.SelectedDragOver += new EventHandler<SelectedDragEventArgs>(treeView_SelectedDragOver);
            multiSelectionTreeView.KeyDown += new KeyEventHandler(TaskTreeView_KeyDown);
            multiSelectionTreeView.SelectedDragDrop += new EventHandler<SelectedDragEventArgs>(treeView_SelectedDragDrop);
            // 
            // treeViewContextMenuStrip
            // 
            treeViewContextMenuStrip.Name = "treeViewContextMenuStrip";
            resources.ApplyResources(treeViewContextMenuStrip, "treeViewContextMenuStrip");
            // 
            // ToolStrip
            // 
            ToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            ToolStrip.Items.AddRange(new ToolStripItem[]
            {
                channelFilterToolStripButton,
                SignalFilterToolStripButton,
                toolStripSeparator2,
                toolStripButton1,
                toolStripSeparator1,
                AutomaticallyTaskCreationButton,
                CreateNewTaskButton,
                RemoveTaskToolStripButton
            });
            ToolStrip.LayoutStyle = ToolStripLayoutStyle.Flow;
            resources.ApplyResources(ToolStrip, "ToolStrip");
            ToolStrip.Name = "ToolStrip";
            ToolStrip.MouseDown += new MouseEventHandler(ToolStrip_MouseDown);
            // 
            // channelFilterToolStripButton
            // 
            channelFilterToolStripButton.CheckOnClick = true;
            channelFilterToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(channelFilterToolStripButton, "channelFilterToolStripButton");
            channelFilterToolStripButton.Name = "channelFilterToolStripButton";
            channelFilterToolStripButton.Click += new EventHandler(channelFilterToolStripButton_Click);
            // 
            // SignalFilterToolStripButton
            // 
            SignalFilterToolStripButton.CheckOnClick = true;
            SignalFilterToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(SignalFilterToolStripButton, "SignalFilterToolStripButton");
            SignalFilterToolStripButton.Name = "SignalFilterToolStripButton";
            SignalFilterToolStripButton.Click += new EventHandler(SignalFilterToolStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButton1
            // 
            toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(toolStripButton1, "toolStripButton1");
            toolStripButton1.Name = "toolStripButton1";
            toolStripButton1.Click += new EventHandler(toolStripButton1_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // AutomaticallyTaskCreationButton
            // 
            AutomaticallyTaskCreationButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(AutomaticallyTaskCreationButton, "AutomaticallyTaskCreationButton");
            AutomaticallyTaskCreationButton.Name = "AutomaticallyTaskCreationButton";
            AutomaticallyTaskCreationButton.Click += new EventHandler(AutomaticallyTaskCreationButton_Click);
            // 
            // CreateNewTaskButton
            // 
            CreateNewTaskButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            CreateNewTaskButton.DropDownItems.AddRange(new ToolStripItem[]
            {
                CreateStaticComTaskMenuItem,
                CreateDynamicComTaskMenuItem,
                CreateApplicationTaskMenuItem
            });
            resources.ApplyResources(CreateNewTaskButton, "CreateNewTaskButton");
            CreateNewTaskButton.Name = "CreateNewTaskButton";
            // 
            // CreateStaticComTaskMenuItem
            // 
            resources.ApplyResources(CreateStaticComTaskMenuItem, "CreateStaticComTaskMenuItem");
            CreateStaticComTaskMenuItem.Name = "CreateStaticComTaskMenuItem";
            CreateStaticComTaskMenuItem.Click += new EventHandler(CreateStaticComTaskMenuItem_Click);
            // 
            // CreateDynamicComTaskMenuItem
            // 
            resources.ApplyResources(CreateDynamicComTaskMenuItem, "CreateDynamicComTaskMenuItem");
            CreateDynamicComTaskMenuItem.Name = "CreateDynamicComTaskMenuItem";
            CreateDynamicComTaskMenuItem.Click += new EventHandler(CreateDynamicComTaskMenuItem_Click);
            // 
            // CreateApplicationTaskMenuItem
            // 
            resources.ApplyResources(CreateApplicationTaskMenuItem, "CreateApplicationTaskMenuItem");
            CreateApplicationTaskMenuItem.Name = "CreateApplicationTaskMenuItem";
            CreateApplicationTaskMenuItem.Click += new EventHandler(CreateApplicationTaskMenuItem_Click);
            // 
            // RemoveTaskToolStripButton
            // 
            RemoveTaskToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(RemoveTaskToolStripButton, "RemoveTaskToolStripButton");
            RemoveTaskToolStripButton.Name = "RemoveTaskToolStripButton";
            RemoveTaskToolStripButton.Click += new EventHandler(RemoveTaskToolStripButton_Click);
            // 
            // shortNameFilterDialog1
            // 
            shortNameFilterDialog1.IsActive = false;
            // 
            // TaskViewWindow
            // 
            resources.ApplyResources(this, "$this");
            BorderStyle = BorderStyle.None;
            Controls.Add(multiSelectionTreeView);
            Controls.Add(ToolStrip);
            Name = "TaskViewWindow";
            Load += new EventHandler(TaskViewWindow_Load);
            Controls.SetChildIndex(ToolStrip, 0);
            Controls.SetChildIndex(multiSelectionTreeView, 0);
            ToolStrip.ResumeLayout(false);
            ToolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Calculates the task creation enable.
        /// </summary>
        private void SetTaskCreationEnable()
        {
            // Both creation buttons follow the handler's KMatrixFileImported flag; without a
            // handler they stay disabled.
            if (fibexProjectComponent != null)
            {
                AutomaticallyTaskCreationButton.Enabled = fibexProjectComponent.KMatrixFileImported;
                CreateNewTaskButton.Enabled = fibexProjectComponent.KMatrixFileImported;
            }
            else
            {
                AutomaticallyTaskCreationButton.Enabled = false;
                CreateNewTaskButton.Enabled = false;
            }
        }

        /// <summary>
        /// Adds or removes the signal filter on the task tree view.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void SignalFilterToolStripButton_Click(object sender, EventArgs e)
        {
            // The button's Checked state has already toggled (CheckOnClick) by the time Click
            // fires, so it shows the new state.
            if (SignalFilterToolStripButton.Checked)
                TaskTreeView.AddFilter(SignalFilter);
            else
                TaskTreeView.RemoveFilter(SignalFilter);

            TaskTreeView.RunFilters();
        }

        private void ToolStrip_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicking the toolbar moves focus to this window so that it becomes the active inner
            // window.
            Focus();
        }

        private void CreateStaticComTaskMenuItem_Click(object sender, EventArgs e)
        {
            // The name is generated before the transaction so SelectTask can look up the new task
            // by that exact name afterwards.
            string newTaskShortName = HandlerAccess.CreateNewTaskName("ComStatic");
            using (TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect, "Create_StaticCom_Task", true))
            {
                dataTransformer.CreateStaticCommunicationTask(newTaskShortName);
            }

            // Selection happens after the transaction is disposed, once the new task is expected
            // among the root children.
            SelectTask(newTaskShortName);
        }

        private void CreateDynamicComTaskMenuItem_Click(object sender, EventArgs e)
        {
            string newTaskShortName = HandlerAccess.CreateNewTaskName("ComDynamic");
            using (TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect, "Create_DynCom_Task", true))
            {
                dataTransformer.CreateDynamicCommunicationTask(newTaskShortName);
            }

            SelectTask(newTaskShortName);
        }

        private void CreateApplicationTaskMenuItem_Click(object sender, EventArgs e)
        {
            string newTaskShortName = HandlerAccess.CreateNewTaskName("Application");
            using (TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect, "Create_Appl_Task", true))
            {
                dataTransformer.CreateApplicationTask(newTaskShortName);
            }

            SelectTask(newTaskShortName);
        }

        private void TaskViewWindow_Load(object sender, EventArgs e)
        {
            SetTaskCreationEnable();
        }

        /// <summary>
        /// Delete only acts while the remove button is enabled, so synchronization tasks can't be
        /// deleted by keyboard either.
        /// </summary>
        private void TaskTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (RemoveTaskToolStripButton.Enabled)
            {
                if (e.KeyCode == Keys.Delete && !DeleteKeyPressed)
                {
                    DeleteKeyPressed = true;
                    // RemoveSelectedTreeNodes disables the remove button, so further Delete
                    // presses do nothing until a new selection enables it again.
                    RemoveSelectedTreeNodes();
                }
            }
        }

        private void TaskTreeView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteKeyPressed = false;
            }
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // This button has no CheckOnClick, so its Checked state is set only below from the
            // dialog result.
            var button = (ToolStripButton)sender;
            // The dialog opens showing whether the short-name filter is already active.
            shortNameFilterDialog1.IsActive = button.Checked;
            var result = shortNameFilterDialog1.ShowDialog();

            // A cancelled dialog leaves the filter set and the button state as they were.
            if (result == DialogResult.Cancel)
                return;

            button.Checked = shortNameFilterDialog1.IsActive;

            if (shortNameFilterDialog1.IsActive)
            {
                TaskTreeView.AddFilter(shortNameFilterDialog1.Filter);
            }
            else
            {
                TaskTreeView.RemoveFilter(shortNameFilterDialog1.Filter);
            }

            TaskTreeView.RunFilters();
        }

        /// <summary>
        /// Swaps one channel filter for the other, so that at most one of them is on the helper at
        /// a time.
        /// </summary>
        private void channelFilterToolStripButton_Click(object sender, EventArgs e)
        {

            if (channelFilterToolStripButton.Checked)
            {
                TaskTreeView.RemoveFilter(singleChannelFilter);
                TaskTreeView.AddFilter(allChannelFilter);
            }
            else
            {
                TaskTreeView.RemoveFilter(allChannelFilter);
                TaskTreeView.AddFilter(singleChannelFilter);
            }
            TaskTreeView.RunFilters();
        }

        private void RemoveTaskToolStripButton_Click(object sender, EventArgs e)
        {
            RemoveSelectedTreeNodes();
        }

        /// <summary>
        /// Removes the selected tree nodes.
        /// </summary>
        private void RemoveSelectedTreeNodes()
        {
            Cursor lastCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            RemoveTaskToolStripButton.Enabled = false;
            // The selected handlers are copied into a new list first, because removing elements
            // changes the tree's selection during the loop.
            foreach (IFilterTreeNode element in new List<IFilterTreeNode>(FilterTreeViewHelper.GetElementHandlers(multiSelectionTreeView.SelectedNodes)))
            {
                // Task nodes are removed as a whole; any other selected node is taken as an
                // element to unassign from its task.
                TaskHandler taskHandler = element as TaskHandler;

                if (taskHandler != null)
                {
                    dataTransformer.RemoveTask(taskHandler);
                }
                else
                {

                    // Each element removal gets its own write transaction, so three selected
                    // signals give three transactions.
                    using (TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect, "RemoveElementFrom_Task", true))
                    {
                        dataTransformer.RemoveElementHandlerFromTask(element as IHILElementHandler);
                    }
                    
                    // Filters are re-run only while the short-name or channel filter button is
                    // active.
                    if (shortNameFilterDialog1.IsActive || channelFilterToolStripButton.Checked)
                        TaskTreeView.RunFilters();
                }
            }

            // The remove button stays disabled here; TaskTreeView_AfterSelect sets it again on the
            // next selection.
            Cursor = lastCursor;
            // Listeners are told again, since removing the last element of a task can make
            // generation impossible.
            CheckCodeGenerationPossible();
        }

        public void RunFilters()
        {
            TaskTreeView.RunFilters();
        }

        private void TaskTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The property grid always follows the current multi-selection, also when removal gets
            // blocked below.
            TreeNodeExpansionHelper.SetPropertyGridElements(PropertyGrid, multiSelectionTreeView, dataTransformer);

            foreach (IFilterTreeNode element in FilterTreeViewHelper.GetElementHandlers(multiSelectionTreeView.SelectedNodes))
            {
                // Any synchronization task in the selection blocks removal of the whole selection;
                // e.g. one application task plus one synchronization task leaves the button
                // disabled.
                if (element is SynchronizationTaskHandler)
                {
                    RemoveTaskToolStripButton.Enabled = false;
                    return;
                }
            }
            RemoveTaskToolStripButton.Enabled = true;
        }

        #region Drag&Drop
        private void treeView_SelectedDragOver(object sender, SelectedDragEventArgs e)
        {
            // The effect starts at None, so any drop that fails the checks below is refused.
            e.Effect = DragDropEffects.None;

            // Only the first data format is read; data that is not a TreeNode collection leaves
            // the effect at None.
            var tmp = e.Data.GetData(e.Data.GetFormats(true)[0]) as ICollection<TreeNode>;
            if (tmp != null)
            {
                // Copy needs both an allowed effect of exactly Copy and HandlerAccess agreeing
                // that the dragged handlers fit under the target node's handlers.
                if (e.AllowedEffect == DragDropEffects.Copy 
                    && HandlerAccess.CanOneElementHandlerBeInsertedUnderOneParent(FilterTreeViewHelper.GetElementHandlers(e.SelectedNode), FilterTreeViewHelper.GetElementHandlers(tmp)))
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
        }

        private void treeView_SelectedDragDrop(object sender, SelectedDragEventArgs e)
        {
            // A sender that is not a TreeView ends the drop before anything is written or checked.
            var senderTreeView = sender as TreeView;

            if (senderTreeView == null)
                return;

            try
            {
                Cursor objectTreeViewCursor = senderTreeView.Cursor;
                senderTreeView.Cursor = Cursors.WaitCursor;

                // All insertions of one drop share a single write transaction.
                using (TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect, "TaskTree_D&D", true))
                {
                    var nodes = e.Data.GetData(e.Data.GetFormats(true)[0]) as ICollection<TreeNode>;
                    if (nodes != null)
                    {
                        if (e.AllowedEffect == DragDropEffects.Copy)
                        {
                            InsertNodesUnderParents(FilterTreeViewHelper.GetElementHandlers(e.SelectedNode), nodes);
                        }
                    }
                }

                senderTreeView.Cursor = objectTreeViewCursor;
                e.Effect = DragDropEffects.Copy;
            }
            catch (Exception ex)
            {
                // Errors are reported only when a SendMessage delegate is set; the message carries
                // the failing method's type and name.
                if (SendMessage != null)

                    SendMessage(
                    MessageManager.Interfaces.MessageIDList.MsgBoxWithNames,
                    MessageManager.Interfaces.MessagePriority.ERROR,
                    this,
                    ex.Message, ex.TargetSite.DeclaringType.ToString(), ex.TargetSite.Name);
            }

            // This runs after both success and failure, so listeners always learn the current
            // state; the grid then shows the changed values (a task's WCET).
            CheckCodeGenerationPossible();
            PropertyGrid.RefreshPropertyView();
        }

        /// <summary>
        /// Checks the code generation.
        /// </summary>
        /// <returns>
        /// The check code generation possible.
        /// </returns>
        public bool CheckCodeGenerationPossible()
        {
            // Only the first level under the root is checked: generation is possible as soon as
            // one task has a child. With task A empty and task B holding two signals the result is
            // true.
            foreach (IFilterTreeNode child in TaskTreeView.RootElementHandler.Children)
            {
                if (child.Children.Count > 0)
                {
                    if (OnItemDropped != null)
                    {
                        OnItemDropped(true);
                    }

                    return true;
                }
            }
            
            if (OnItemDropped != null)
            {
                OnItemDropped(false);
            }

            return false;

        }
        #endregion

        /// <summary>
        /// Handles the FibexImportedChangedEvent event of the FibexProjectComponent control.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.
        /// </param>
        private void FibexProjectComponent_FibexImportedChangedEvent(object sender, PropertyChangedEventArgs e)
        {
            // The import event may come from another thread, and Invoke moves the button update
            // onto the UI thread.
            if (InvokeRequired)
            {
                Invoke(new ThreadStart(SetTaskCreationEnable));
            }
            else
            {
                SetTaskCreationEnable();
            }
        }

        private void AutomaticallyTaskCreationButton_Click(object sender, EventArgs e)
        {
            TaskWorkerType workerArg = TaskWorkerType.Create;
            // Children are synchronized first so the count below reflects the current data.
            dataTransformer.TaskRootElement.SynchronizeChildren();
            
            // The override prompt appears only when the root has more than one child; with zero or
            // one child the worker runs with Create alone.
            if (dataTransformer.TaskRootElement.Children.Count > 1)
            {

                AutomaticTaskMessageBoxResult boxResult = AutomaticTaskMessageBox.ShowModal();
                
                if (boxResult == AutomaticTaskMessageBoxResult.Override)
                {
                    // XOR adds the Clean flag to workerArg, which holds only Create here, so
                    // worker_DoWork clears the existing tasks before creating new ones, as long as
                    // the two flags are distinct bits.
                    workerArg ^= TaskWorkerType.Clean;
                }
                else if (boxResult == AutomaticTaskMessageBoxResult.Cancel)
                {
                    return;
                }
            }

            (ParentForm as IProgressProvider).PrepareGUI(false);
            // The flag set is passed as the worker argument, and worker_DoWork reads it back from
            // e.Argument.
            worker.RunWorkerAsync(workerArg);
            (ParentForm as IProgressProvider).ProgressPopup.ShowDialog("Cleaning tasks...");
            // This runs once ShowDialog returns, after the popup has been shown for the worker.
            CheckCodeGenerationPossible();
        }

        public void ClearTreeNodes()
        {
            // Removing the nodes changes what the root's children report, so listeners are told
            // again.
            multiSelectionTreeView.Nodes.Clear();
            CheckCodeGenerationPossible();
        }

        public void ClearSelectedTreeNodes()
        {
            multiSelectionTreeView.SelectedNodes.Clear();
            CheckCodeGenerationPossible();
        }

        #region default automated task creation

        /// <summary>
        /// The worker reports progress once, between cleaning and creating, so the popup text
        /// switches to the generation step.
        /// </summary>
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            (ParentForm as IProgressProvider).ProgressPopup.UpdateText("Generating tasks...");
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            (ParentForm as IProgressProvider).PrepareGUI(true);
            (ParentForm as IProgressProvider).ProgressPopup.Close();
            // The grid takes the selection anew: an overridden task it showed is gone.
            TreeNodeExpansionHelper.SetPropertyGridElements(PropertyGrid, multiSelectionTreeView, dataTransformer);
        }

        /// <summary>
        /// Runs on the worker thread; the Clean and Create flags are tested independently, so
        /// either step can run alone.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            TaskWorkerType workerArgs = (TaskWorkerType)e.Argument;

            if ((workerArgs & TaskWorkerType.Clean) == TaskWorkerType.Clean)
            {
                ClearTaskConfiguration();
            }

            // Progress is reported even when no cleaning took place, so the popup text changes in
            // every run.
            worker.ReportProgress(1);
            
            if ((workerArgs & TaskWorkerType.Create) == TaskWorkerType.Create)
            {
                dataTransformer.AutomaticallyCreateAndConfigureTasks();
            }

            // Filters re-run only while the short-name or channel filter is active, the same rule
            // as in manual edits.
            if (shortNameFilterDialog1.IsActive || channelFilterToolStripButton.Checked)
                TaskTreeView.RunFilters();
        }
        #endregion

        /// <summary>
        /// Search is delegated to the filter helper, so it works on the tree as filtered.
        /// </summary>
        public bool FindNext(string subText)
        {
            return TaskTreeView.FindNext(subText);
        }

        public bool FindNext(Predicate<TreeNode> condition)
        {
            return TaskTreeView.FindNext(condition);
        }

        public IList<TreeNode> FindAll(Predicate<TreeNode> passedSearchCriteria)
        {
             return TaskTreeView.FindAll(passedSearchCriteria);
        }

        public void SetData(DataManagerTreeNodeTransformer dataTransformer, IFlexRayConfigurationManager dataManager, IKMatrixHandler fibexProjectComponent)
        {
            // The previous handler's import event is detached before the field is replaced, so an
            // old project can't toggle this window's buttons.
            if (this.fibexProjectComponent != null)
            {
                this.fibexProjectComponent.KMatrixFileImportedChangedEvent -= new PropertyChangedEventHandler(FibexProjectComponent_FibexImportedChangedEvent);
            }

            this.dataManager = dataManager;
            this.dataTransformer = dataTransformer;
            // Each synchronization of the transformer re-checks whether code generation is
            // possible.
            this.dataTransformer.OnSynchronizationFinished += dataTransformer_OnSynchronizationFinished;
            this.fibexProjectComponent = fibexProjectComponent;

            // The helper's root is the transformer's task root, which CheckCodeGenerationPossible
            // and SelectTask also walk.
            TaskTreeView.RootElementHandler = dataTransformer.TaskRootElement;

            this.fibexProjectComponent.KMatrixFileImportedChangedEvent += new PropertyChangedEventHandler(FibexProjectComponent_FibexImportedChangedEvent);

            HandlerAccess = new HandlerAccess(dataManager.GetdSPACENodeConsistencyChecker());
        }

        private void dataTransformer_OnSynchronizationFinished(object sender, EventArgs e)
        {
            CheckCodeGenerationPossible();
        }

        private void SelectTask(string taskShortName)
        {
            // The foreach casts each root child to TaskHandler, and the first task whose name
            // equals the given one is selected.
            foreach (TaskHandler task in dataTransformer.TaskRootElement.Children)
            {
                if (task.Name.Equals(taskShortName))
                {
                    multiSelectionTreeView.SelectedNode = TaskTreeView.GetTreeNode(task);
                    break;
                }
            }
        }

        private void ClearTaskConfiguration()
        {
            // Synchronizes, then copies the children, because RemoveTask changes the collection
            // being walked.
            dataTransformer.TaskRootElement.SynchronizeChildren();
            ICollection<IFilterTreeNode> tmpChilds = new List<IFilterTreeNode>(dataTransformer.TaskRootElement.Children);
            foreach (TaskHandler taskHandler in tmpChilds)
            {
                dataTransformer.RemoveTask(taskHandler);
            }
        }

        /// <summary>
        /// Dropped nodes are assigned to every target that is a TaskHandler; other targets are
        /// skipped without notice.
        /// </summary>
        internal void InsertNodesUnderParents(IEnumerable<IFilterTreeNode> parents, ICollection<TreeNode> nodes)
        {
            foreach (IFilterTreeNode parentElement in parents)
            {
                TaskHandler parent = parentElement as TaskHandler;
                if (parent != null)
                {
                    List<IHILElementHandler> tmpList = new List<IHILElementHandler>();

                    // The handler list is rebuilt for each parent, and nodes whose handlers are
                    // not IHILElementHandler are left out; e.g. two signals and one frame node
                    // give a list of two only if the frame is not an IHILElementHandler.
                    foreach (IFilterTreeNode element in FilterTreeViewHelper.GetElementHandlers(nodes))
                    {
                        IHILElementHandler elementHandler = element as IHILElementHandler;

                        if (elementHandler != null)
                        {
                            tmpList.Add(elementHandler);
                        }
                    }

                    // The whole list goes to the transformer in one call for each target task.
                    dataTransformer.AssignElementHandlersToTask(tmpList, parent);

                    if (shortNameFilterDialog1.IsActive || channelFilterToolStripButton.Checked)
                        TaskTreeView.RunFilters(); 
                }
            }
        }
    }
}
