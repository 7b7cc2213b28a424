/*
 * A two-pane WinForms control: the user picks a feature in a combo box and drags elements between
 * an "Available Elements" tree on the left and a "Selected Elements" tree on the right. Each tree
 * is driven by its own FilterTreeViewHelper, which holds that tree's filters and reapplies them on
 * RunFilters. Those filters are the channel filter, the optional signal and short-name filters,
 * and the current feature's left or right filter. A successful drop calls the current feature's
 * SetProperties, passing false when dropping on the left and true when dropping on the right, then
 * reruns both helpers and invokes ParameterChangedFunction. The constructor wires sorting,
 * features and default filters, but the trees only get root handlers when SetData is called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Root;
using torneTec.FlexRayMM.GUI.InternalDesign.Comparer;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Signal;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Filters;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    /// <summary>
    /// Represents the element selection controls, which contains two MultiSelectionListBoxes.
    /// The left one shows the available elements and the right one the actual selected one.
    /// </summary>
    internal class ElementSelectionPanel : UserControl
    {

        #region Fields

        /// <summary>
        /// Container that the context menu strip registers with in InitializeComponent; Dispose
        /// releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private MultiSelectionTreeView multiSelectionTreeView1;
        private MultiSelectionTreeView multiSelectionTreeView2;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton AlphabeticSortingToolStripButton;
        private System.Windows.Forms.ToolStripButton DirectionSortingToolStripButton;
        private System.Windows.Forms.ToolStripButton TypeSortingToolStripButton;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton AlphabeticSortingToolStripButton2;
        private System.Windows.Forms.ToolStripButton DirectionSortingToolStripButton2;
        private System.Windows.Forms.ToolStripButton TypeSortingToolStripButton2;
        private System.Windows.Forms.ToolStripButton SignalFilterToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton SignalFilterToolStripButton2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ContextMenuStrip treeViewContextMenuStrip;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private ShortNameFilterDialog shortNameFilterDialog1;
        private ShortNameFilterDialog shortNameFilterDialog2;
        private System.Windows.Forms.ToolStripButton channelFilterToolStripButton;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

        /// <summary>
        /// Channel filter pairs, one pair per tree. At any time exactly one filter of each pair is
        /// added to its helper, and the channel toolbar buttons swap between them.
        /// </summary>
        private ITreeViewFilter singleChannelFilter1;
        private ITreeViewFilter allChannelFilter1;
        private ITreeViewFilter singleChannelFilter2;
        private ITreeViewFilter allChannelFilter2;

        /// <summary>
        /// helper1 drives the left (available) tree and helper2 the right (selected) tree; every
        /// filter change must be followed by RunFilters on the matching helper.
        /// </summary>
        private FilterTreeViewHelper helper1;
        private FilterTreeViewHelper helper2;

        /// <summary>
        /// A single instance shared by both trees; each helper adds or removes it independently.
        /// </summary>
        private ITreeViewFilter signalFilter;

        /// <summary>
        /// The feature whose left and right filters are currently added to the helpers; it stays
        /// null until SetCurrentFeatureFromComboBox first runs.
        /// </summary>
        private IFeatureDescription currentFeature;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Creates a new <see cref="ElementSelectionPanel"/> instance.
        /// </summary>
        public ElementSelectionPanel()
        {
            // Must run first, because every step below uses the controls created here.
            InitializeComponent();

            //avoids flickering
            this.DoubleBuffered = true;

            //adds the fix by Microsoft to the context menu so that no lag appears
            //at the expansion of the context menu.
            this.treeViewContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(TreeNodeExpansionHelper.TreeViewContextMenuStripOpening);

            //the MultiSelectionListBox should be sorted.
            this.multiSelectionTreeView1.Sorted = true;
            this.multiSelectionTreeView2.Sorted = true;

            //Registers the sorting ToolStripButtons.
            SortingButtonManager manager1 = new SortingButtonManager(this.multiSelectionTreeView1);
            // Each manager ties three sorting buttons to comparers for one tree; the alphabetic
            // button starts checked in the designer code.
            manager1.Add(AlphabeticSortingToolStripButton, new ConfigurationMonitoringComparer(SortingComparer.Alphabetic));
            manager1.Add(DirectionSortingToolStripButton, new ConfigurationMonitoringComparer(SortingComparer.Direction));
            manager1.Add(TypeSortingToolStripButton, new ConfigurationMonitoringComparer(SortingComparer.Type));

            // The right tree gets its own manager and its own comparer instances, so the two trees
            // sort independently.
            SortingButtonManager manager2 = new SortingButtonManager(this.multiSelectionTreeView2);
            manager2.Add(AlphabeticSortingToolStripButton2, new ConfigurationMonitoringComparer(SortingComparer.Alphabetic));
            manager2.Add(DirectionSortingToolStripButton2, new ConfigurationMonitoringComparer(SortingComparer.Direction));
            manager2.Add(TypeSortingToolStripButton2, new ConfigurationMonitoringComparer(SortingComparer.Type));

            //prepares the filter logic for both treeViews
            this.helper1 = new FilterTreeViewHelper(this.multiSelectionTreeView1);
            // The helpers wrap the trees created in InitializeComponent, so they must be built
            // before any filter is added.
            this.helper2 = new FilterTreeViewHelper(this.multiSelectionTreeView2);

            //creates the signalFilter
            this.signalFilter = new SelectedSignalDataTreeViewFilter();
            
            //creates the features
            this.CreateFeatureObjects();

            //selects the first feature which will determine the current feature
            this.comboBox1.SelectedItem = this.comboBox1.Items[0];
            // CreateFeatureObjects must already have filled the combo box, or Items[0] throws.
            // Setting SelectedItem already raises SelectedIndexChanged, which runs this method
            // once; this call then removes and re-adds the same feature's filters.
            this.SetCurrentFeatureFromComboBox();

            //adds standard filter to tree-views
            this.singleChannelFilter1 = new ChannelFilter(ChannelFilterMode.ShowOnlySingleChannels, ElementMode.Configuration);
            // Each tree gets separate filter instances, so toggling the channel mode of one tree
            // leaves the other unchanged.
            this.allChannelFilter1 = new ChannelFilter(ChannelFilterMode.ShowAllChannels, ElementMode.Configuration);
            this.singleChannelFilter2 = new ChannelFilter(ChannelFilterMode.ShowOnlySingleChannels, ElementMode.Configuration);
            this.allChannelFilter2 = new ChannelFilter(ChannelFilterMode.ShowAllChannels, ElementMode.Configuration);

            // Both trees start in single-channel mode, which matches the unchecked state of both
            // channel buttons.
            this.helper1.AddFilter(this.singleChannelFilter1);
            this.helper1.RunFilters();
            this.helper2.AddFilter(this.singleChannelFilter2);
            this.helper2.RunFilters();
        }

        #endregion Constructor

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is released, and only when disposing is true; the base
            // class handles the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer code. Both trees share multiSelectionTreeView1_ItemsDrag. The left tree handles
        /// plain DragOver and DragDrop, while the right tree has SelectedDragging on and handles
        /// SelectedDragOver and SelectedDragDrop instead. Both short-name dialogs start inactive.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElementSelectionPanel));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.multiSelectionTreeView1 = new MultiSelectionTreeView();
            this.treeViewContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.channelFilterToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.SignalFilterToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.AlphabeticSortingToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.DirectionSortingToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.TypeSortingToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.label1 = new System.Windows.Forms.Label();
            this.multiSelectionTreeView2 = new MultiSelectionTreeView();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.SignalFilterToolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.AlphabeticSortingToolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.DirectionSortingToolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.TypeSortingToolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.shortNameFilterDialog1 = new ShortNameFilterDialog();
            this.shortNameFilterDialog2 = new ShortNameFilterDialog();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 27);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.multiSelectionTreeView1);
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel1MinSize = 113;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.multiSelectionTreeView2);
            this.splitContainer1.Panel2.Controls.Add(this.toolStrip2);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Panel2MinSize = 113;
            this.splitContainer1.Size = new System.Drawing.Size(549, 482);
            this.splitContainer1.SplitterDistance = 244;
            this.splitContainer1.SplitterWidth = 40;
            this.splitContainer1.TabIndex = 0;
            // 
            // multiSelectionTreeView1
            // 
            this.multiSelectionTreeView1.AllowDrop = true;
            this.multiSelectionTreeView1.ContextMenuStrip = this.treeViewContextMenuStrip;
            this.multiSelectionTreeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.multiSelectionTreeView1.Location = new System.Drawing.Point(0, 38);
            this.multiSelectionTreeView1.Name = "multiSelectionTreeView1";
            this.multiSelectionTreeView1.SelectedDragging = false;
            this.multiSelectionTreeView1.Size = new System.Drawing.Size(244, 444);
            this.multiSelectionTreeView1.TabIndex = 2;
            this.multiSelectionTreeView1.DragOver += new System.Windows.Forms.DragEventHandler(this.multiSelectionTreeView1_DragOver);
            this.multiSelectionTreeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.multiSelectionTreeView1_DragDrop);
            this.multiSelectionTreeView1.ItemsDrag += new System.EventHandler<MultiItemDragEventArgs>(this.multiSelectionTreeView1_ItemsDrag);
            // 
            // treeViewContextMenuStrip
            // 
            this.treeViewContextMenuStrip.Name = "treeViewContextMenuStrip";
            this.treeViewContextMenuStrip.Size = new System.Drawing.Size(61, 4);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.channelFilterToolStripButton,
            this.SignalFilterToolStripButton,
            this.toolStripSeparator3,
            this.toolStripButton2,
            this.toolStripSeparator7,
            this.AlphabeticSortingToolStripButton,
            this.DirectionSortingToolStripButton,
            this.TypeSortingToolStripButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 13);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(244, 25);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // channelFilterToolStripButton
            // 
            this.channelFilterToolStripButton.CheckOnClick = true;
            this.channelFilterToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.channelFilterToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("channelFilterToolStripButton.Image")));
            this.channelFilterToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.channelFilterToolStripButton.Name = "channelFilterToolStripButton";
            this.channelFilterToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.channelFilterToolStripButton.Text = "Shows redundant frames in logical channel";
            this.channelFilterToolStripButton.Click += new System.EventHandler(this.channelFilterToolStripButton_Click);
            // 
            // SignalFilterToolStripButton
            // 
            this.SignalFilterToolStripButton.CheckOnClick = true;
            this.SignalFilterToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SignalFilterToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("SignalFilterToolStripButton.Image")));
            this.SignalFilterToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SignalFilterToolStripButton.Name = "SignalFilterToolStripButton";
            this.SignalFilterToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.SignalFilterToolStripButton.Text = "Show only the ECUs and the signals";
            this.SignalFilterToolStripButton.Click += new System.EventHandler(this.SignalFilterToolStripButton_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton2.Text = "Shows only the elements with the specified short name";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // AlphabeticSortingToolStripButton
            // 
            this.AlphabeticSortingToolStripButton.Checked = true;
            this.AlphabeticSortingToolStripButton.CheckOnClick = true;
            this.AlphabeticSortingToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.AlphabeticSortingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AlphabeticSortingToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("AlphabeticSortingToolStripButton.Image")));
            this.AlphabeticSortingToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.AlphabeticSortingToolStripButton.Name = "AlphabeticSortingToolStripButton";
            this.AlphabeticSortingToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.AlphabeticSortingToolStripButton.Text = "Alphabetic sorting";
            // 
            // DirectionSortingToolStripButton
            // 
            this.DirectionSortingToolStripButton.CheckOnClick = true;
            this.DirectionSortingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DirectionSortingToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("DirectionSortingToolStripButton.Image")));
            this.DirectionSortingToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DirectionSortingToolStripButton.Name = "DirectionSortingToolStripButton";
            this.DirectionSortingToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.DirectionSortingToolStripButton.Text = "Direction sorting";
            // 
            // TypeSortingToolStripButton
            // 
            this.TypeSortingToolStripButton.CheckOnClick = true;
            this.TypeSortingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.TypeSortingToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("TypeSortingToolStripButton.Image")));
            this.TypeSortingToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.TypeSortingToolStripButton.Name = "TypeSortingToolStripButton";
            this.TypeSortingToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.TypeSortingToolStripButton.Text = "Type sorting";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Available Elements:";
            // 
            // multiSelectionTreeView2
            // 
            this.multiSelectionTreeView2.AllowDrop = true;
            this.multiSelectionTreeView2.ContextMenuStrip = this.treeViewContextMenuStrip;
            this.multiSelectionTreeView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.multiSelectionTreeView2.Location = new System.Drawing.Point(0, 38);
            this.multiSelectionTreeView2.Name = "multiSelectionTreeView2";
            this.multiSelectionTreeView2.SelectedDragging = true;
            this.multiSelectionTreeView2.Size = new System.Drawing.Size(265, 444);
            this.multiSelectionTreeView2.TabIndex = 1;
            this.multiSelectionTreeView2.ItemsDrag += new System.EventHandler<MultiItemDragEventArgs>(this.multiSelectionTreeView1_ItemsDrag);
            this.multiSelectionTreeView2.SelectedDragOver += new System.EventHandler<SelectedDragEventArgs>(this.multiSelectionTreeView2_SelectedDragOver);
            this.multiSelectionTreeView2.SelectedDragDrop += new System.EventHandler<SelectedDragEventArgs>(this.multiSelectionTreeView2_SelectedDragDrop);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.SignalFilterToolStripButton2,
            this.toolStripSeparator2,
            this.toolStripButton3,
            this.toolStripSeparator1,
            this.AlphabeticSortingToolStripButton2,
            this.DirectionSortingToolStripButton2,
            this.TypeSortingToolStripButton2});
            this.toolStrip2.Location = new System.Drawing.Point(0, 13);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(265, 25);
            this.toolStrip2.TabIndex = 4;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.CheckOnClick = true;
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "Shows redundant frames in logical channel";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // SignalFilterToolStripButton2
            // 
            this.SignalFilterToolStripButton2.CheckOnClick = true;
            this.SignalFilterToolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SignalFilterToolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("SignalFilterToolStripButton2.Image")));
            this.SignalFilterToolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SignalFilterToolStripButton2.Name = "SignalFilterToolStripButton2";
            this.SignalFilterToolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.SignalFilterToolStripButton2.Text = "Show only the ECUs and the signals";
            this.SignalFilterToolStripButton2.Click += new System.EventHandler(this.SignalFilterToolStripButton2_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton3.Text = "Shows only the elements with the specified short name";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // AlphabeticSortingToolStripButton2
            // 
            this.AlphabeticSortingToolStripButton2.Checked = true;
            this.AlphabeticSortingToolStripButton2.CheckOnClick = true;
            this.AlphabeticSortingToolStripButton2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.AlphabeticSortingToolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AlphabeticSortingToolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("AlphabeticSortingToolStripButton2.Image")));
            this.AlphabeticSortingToolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.AlphabeticSortingToolStripButton2.Name = "AlphabeticSortingToolStripButton2";
            this.AlphabeticSortingToolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.AlphabeticSortingToolStripButton2.Text = "Alphabetic sorting";
            // 
            // DirectionSortingToolStripButton2
            // 
            this.DirectionSortingToolStripButton2.CheckOnClick = true;
            this.DirectionSortingToolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DirectionSortingToolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("DirectionSortingToolStripButton2.Image")));
            this.DirectionSortingToolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DirectionSortingToolStripButton2.Name = "DirectionSortingToolStripButton2";
            this.DirectionSortingToolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.DirectionSortingToolStripButton2.Text = "Direction sorting";
            // 
            // TypeSortingToolStripButton2
            // 
            this.TypeSortingToolStripButton2.CheckOnClick = true;
            this.TypeSortingToolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.TypeSortingToolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("TypeSortingToolStripButton2.Image")));
            this.TypeSortingToolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.TypeSortingToolStripButton2.Name = "TypeSortingToolStripButton2";
            this.TypeSortingToolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.TypeSortingToolStripButton2.Text = "Type sorting";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(98, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Selected Elements:";
            // 
            // comboBox1
            // 
            this.comboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(55, 3);
            this.comboBox1.MaxDropDownItems = 10;
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(262, 21);
            this.comboBox1.TabIndex = 1;
            this.comboBox1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBox1_DrawItem);
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 7);
            this.label3.Margin = new System.Windows.Forms.Padding(3, 7, 3, 7);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(46, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Feature:";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.label3);
            this.flowLayoutPanel1.Controls.Add(this.comboBox1);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(549, 27);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // shortNameFilterDialog1
            // 
            this.shortNameFilterDialog1.IsActive = false;
            // 
            // shortNameFilterDialog2
            // 
            this.shortNameFilterDialog2.IsActive = false;
            // 
            // ElementSelectionPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "ElementSelectionPanel";
            this.Size = new System.Drawing.Size(549, 509);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Component Designer generated code

        #region properties

        /// <summary>
        /// The <see cref="ThreadStart"/> delegate, which points to the function
        /// that will be executed at a changed of the parameter configuration.
        /// </summary>
        public ThreadStart ParameterChangedFunction
        {
            // Only code in this assembly can assign the callback; outside callers can only read
            // it.
            get;
            internal set;
        }

        /// <summary>
        /// Sets the image list of the internal TreeView-controls.
        /// </summary>
        public ImageList ImageList
        {
            // Write-only property; the same ImageList is assigned to both trees.
            set
            {
                this.multiSelectionTreeView1.ImageList = value;
                this.multiSelectionTreeView2.ImageList = value;
            }
        }

        #endregion properties

        #region Events

        /// <summary>
        /// Called if the <see cref="Controls.ElementSelectionPanel"/> changed the
        /// parameter configuration.
        /// </summary>
        protected void OnParameterChanged()
        {
            // Without an assigned delegate nothing happens. The delegate is invoked directly, not
            // started on a new thread, so it runs on the caller's thread.
            if (ParameterChangedFunction != null)
            {
                ParameterChangedFunction();
            }
        }
    
        #endregion Events

        #region Features

        /// <summary>
        /// Swaps feature filters. The previous feature's filters are removed first, so each helper
        /// holds at most one feature filter at a time, and then both trees are re-filtered.
        /// </summary>
        private void SetCurrentFeatureFromComboBox()
        {
            if (this.currentFeature != null)
            {
                //removes old filters from previous feature
                this.helper1.RemoveFilter(this.currentFeature.LeftTreeViewFilter);
                this.helper2.RemoveFilter(this.currentFeature.RightTreeViewFilter);
            }
            // The as-cast yields null for an item that is not an IFeatureDescription, and the next
            // line dereferences it, so the combo box must hold only feature descriptions.
            this.currentFeature = this.comboBox1.SelectedItem as IFeatureDescription;
            this.helper1.AddFilter(this.currentFeature.LeftTreeViewFilter);
            this.helper1.RunFilters();
            
            this.helper2.AddFilter(this.currentFeature.RightTreeViewFilter);
            this.helper2.RunFilters();
        }

        /// <summary>
        /// Each call builds new root handlers for both trees, and each is synchronized before being
        /// handed to its helper.
        /// </summary>
        public void SetData()
        {
            HILRootHandler root = new HILRootHandler(EConfigurationMode.Configuration, true);
            root.SynchronizeBranch();
            this.helper1.RootElementHandler = root;

            //creates the root node and fills the right tree view.
            SelectedRootHandler selectedRoot = new SelectedRootHandler();
            selectedRoot.SynchronizeBranch();
            this.helper2.RootElementHandler = selectedRoot;
        }

        #endregion

        #region Internal Classes

        /// <summary>
        /// Predicate signature for feature conditions; the FilterCondition methods passed to
        /// CreateAndAddFeature are used where this delegate is expected.
        /// </summary>
        internal delegate bool ConditionPassed<T>(T treeNode, bool selected) 
            where T : IFilterTreeNode;

        /// <summary>
        /// Creates the feature information.
        /// </summary>
        public void CreateFeatureObjects()
        {
            //adds the features of the feature selection combo box
            this.CreateAndAddFeature<HILFrameHandler>("Frame Dynamic Control (only PDU concept)",
                "TRCDynamicControlGeneration",
                FilterCondition.IsDynamicSendFrame);

            // The order of these calls sets the combo box order, and the constructor selects index
            // 0, the frame dynamic control feature. The type argument picks frame or
            // signal-instance handlers. The parenthesised text in a name is drawn in a separate
            // aligned column by comboBox1_DrawItem.
            this.CreateAndAddFeature<HILFrameHandler>("Frame Static Control (only PDU concept)",
                "TRCStaticControlGeneration",
                FilterCondition.IsStaticSendFrame);

            this.CreateAndAddFeature<HILFrameHandler>("Frame CRC Control (only PDU concept)",
                "TRCCRCControlGeneration",
                FilterCondition.IsCRCFrame);

            this.CreateAndAddFeature<HILFrameHandler>("Frame Update Bit Control (only PDU concept)",
                "TRCUpdateBitControlGeneration",
                FilterCondition.IsUpdateBitFrame);

            this.CreateAndAddFeature<HILFrameHandler>("Frame Receive Status Access (only PDU concept)",
                "TRCReceiveStatusControlGeneration",
                FilterCondition.IsReceivingFrame);

            // This name and the signal names below contain no '(' and so have an empty second
            // column.
            this.CreateAndAddFeature<HILFrameHandler>("Frame Raw Data Access",
                "TRCRawDataControlGeneration",
                FilterCondition.IsRawDataFrame);

            // Signal features use HILSignalInstanceHandler as the element type, unlike the frame
            // features above.
            this.CreateAndAddFeature<HILSignalInstanceHandler>("Signal Value Access",
                "TRCValueControlGeneration",
                FilterCondition.IsSignal);

            this.CreateAndAddFeature<HILSignalInstanceHandler>("Signal Validity Control",
                "TRCValidityControlGeneration",
                FilterCondition.IsInvalidSupportedSendSignal);

            this.CreateAndAddFeature<HILSignalInstanceHandler>("Signal Alive Counter Control",
                "TRCAliveCounterControlGeneration",
                FilterCondition.IsAliveCounterSendSignal);

            this.CreateAndAddFeature<HILSignalInstanceHandler>("Signal RX Status Access",
                "TRCRXStatusControlGeneration",
                FilterCondition.IsReceivingSignal);
        }

        /// <summary>
        /// Wraps the name, the property name and the condition in a FeatureDescription and appends
        /// it as a combo item; nothing else stores the feature.
        /// </summary>
        private void CreateAndAddFeature<ET>(string featureName, string propertyName, ConditionPassed<ET> condition)
            where ET : ElementHandler
        {
            this.comboBox1.Items.Add(new FeatureDescription<ET>(featureName, propertyName, condition));
        }

        #endregion Internal Classes

        #region TreeView-Drag & Drop

        /// <summary>
        /// Shared by both trees. The dragged nodes are copied into a List&lt;TreeNode&gt; payload,
        /// which the drag handlers read back by that exact type.
        /// </summary>
        private void multiSelectionTreeView1_ItemsDrag(object sender, MultiItemDragEventArgs e)
        {
            List<TreeNode> data = new List<TreeNode>(e.Items);
            MultiSelectionTreeView view = sender as MultiSelectionTreeView;
            // DoDragDrop blocks until the drop finishes or is cancelled, and only a move is
            // offered.
            view.DoDragDrop(data, DragDropEffects.Move);
        }

        /// <summary>
        /// Drop target check for the left tree. The effect stays None unless a move is allowed and
        /// the payload's first node belongs to another tree, so nodes dragged within the left tree
        /// are refused.
        /// </summary>
        private void multiSelectionTreeView1_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
            {
                List<TreeNode> data = e.Data.GetData(typeof(List<TreeNode>)) as List<TreeNode>;
                // Only the first node is checked, because all nodes in one drag come from the same
                // tree.
                if (data != null && !object.ReferenceEquals(data[0].TreeView, sender))
                {
                    e.Effect = DragDropEffects.Move;
                }
            }
        }

        /// <summary>
        /// Dropping on the left calls SetProperties with false. Only when it returns true are both
        /// trees re-filtered and the change reported, and re-filtering happens before the callback.
        /// </summary>
        private void multiSelectionTreeView1_DragDrop(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
            {
                List<TreeNode> data = e.Data.GetData(typeof(List<TreeNode>)) as List<TreeNode>;
                if (data != null && !object.ReferenceEquals(data[0].TreeView, sender)
                    && this.currentFeature.SetProperties(FilterTreeViewHelper.GetElementHandlers(data), false))
                {
                    e.Effect = DragDropEffects.Move;
                    this.helper1.RunFilters();
                    this.helper2.RunFilters();
                    this.OnParameterChanged();
                }
            }
        }

        #endregion TreeView-Drag & Drop

        #region Feature Selection

        /// <summary>
        /// Each selection change swaps the feature filters on both trees.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetCurrentFeatureFromComboBox();
        }

        /// <summary>
        /// Dropping on the right is accepted only onto a node whose first element handler is a
        /// SelectedGeneratorHandler; any other target leaves the effect at None. SetProperties
        /// receives true here.
        /// </summary>
        private void multiSelectionTreeView2_SelectedDragDrop(object sender, SelectedDragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            if (FilterTreeViewHelper.GetElementHandlers(e.SelectedNode)[0] is SelectedGeneratorHandler
                && (e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
            {
                // The same payload rules as the left tree apply: a List<TreeNode> whose nodes come
                // from the other tree.
                List<TreeNode> data = e.Data.GetData(typeof(List<TreeNode>)) as List<TreeNode>;
                if (data != null && !object.ReferenceEquals(data[0].TreeView, sender)
                    && this.currentFeature.SetProperties(FilterTreeViewHelper.GetElementHandlers(data), true))
                {
                    e.Effect = DragDropEffects.Move;
                    this.helper1.RunFilters();
                    this.helper2.RunFilters();
                    this.OnParameterChanged();
                }
            }
        }

        /// <summary>
        /// Mirrors the checks in multiSelectionTreeView2_SelectedDragDrop, except SetProperties, so
        /// the cursor shows a move only where a drop can succeed.
        /// </summary>
        private void multiSelectionTreeView2_SelectedDragOver(object sender, SelectedDragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            if (FilterTreeViewHelper.GetElementHandlers(e.SelectedNode)[0] is SelectedGeneratorHandler
                && (e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
            {
                List<TreeNode> data = e.Data.GetData(typeof(List<TreeNode>)) as List<TreeNode>;
                if (data != null && !object.ReferenceEquals(data[0].TreeView, sender))
                {
                    e.Effect = DragDropEffects.Move;
                }
            }
        }

        #endregion Feature Selection

        #region Tool Strip Event Handler

        /// <summary>
        /// With CheckOnClick on, the button toggles Checked before Click fires, so Checked is
        /// already the new state.
        /// </summary>
        private void SignalFilterToolStripButton_Click(object sender, EventArgs e)
        {
            SetSignalFilter(this.helper1, ((ToolStripButton)sender).Checked);
        }

        private void SignalFilterToolStripButton2_Click(object sender, EventArgs e)
        {
            SetSignalFilter(this.helper2, ((ToolStripButton)sender).Checked);
        }

        /// <summary>
        /// Adds or removes the shared signal filter on one helper, then re-filters only that tree.
        /// </summary>
        private void SetSignalFilter(FilterTreeViewHelper helper, bool toolStripChecked)
        {
            if (toolStripChecked)
            {
                helper.AddFilter(this.signalFilter);
            }
            else
            {
                helper.RemoveFilter(this.signalFilter);
            }
            helper.RunFilters();
        }

        #endregion Tool Strip Event Handler

        #region Drawing

        /// <summary>
        /// Checks the maximal width of the text of all item at first and the
        /// draws the items at second.
        /// </summary>
        private void comboBox1_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Splits each item at its first '('. For example, "Frame CRC Control (only PDU
            // concept)" becomes "Frame CRC Control " and "(only PDU concept)".
            ComboBox comboBox = sender as ComboBox;
            string item = comboBox.Items[e.Index].ToString();
            int parenthesisIndex = item.IndexOf('(');

            //splits feature name and U/S info in two part (because choose alignment)
            string featureName;
            string uAndS;

            // Items without '(' are drawn entirely in the first column with an empty second part.
            if (parenthesisIndex >= 0)
            {
                featureName = item.Substring(0, parenthesisIndex);
                uAndS = item.Substring(parenthesisIndex);
            }
            else
            {
                featureName = item;
                uAndS = string.Empty;
            }

            //Draw the text
            e.DrawBackground();
            e.Graphics.DrawString(featureName, e.Font, new SolidBrush(e.ForeColor),
                e.Bounds.Left, e.Bounds.Top);
            // The second part is drawn at an x position equal to the widest feature name, so all
            // parenthesised parts line up in one column.
            e.Graphics.DrawString(uAndS, e.Font, new SolidBrush(e.ForeColor),
                this.GetMaximalItemTextWidth(e.Graphics, e.Font), e.Bounds.Top);
        }

        //field for storing the maximal width of the Combobox-items.
        private int maxWidth = 0;

        /// <summary>
        /// Determines the width of the longest item
        /// </summary>
        /// <param name="font">The font to measure.</param>
        /// <returns>The width.</returns>
        private int GetMaximalItemTextWidth(Graphics g, Font font)
        {
            //if the maximal size was determined approve this value
            if (this.maxWidth > 0) 
            {
                // The width is computed once and then cached, so items added after the first draw
                // do not change it.
                return this.maxWidth;
            }

            //iterate all strings
            foreach (object obj in this.comboBox1.Items)
            {
                string item = obj.ToString();
                // Uses the same split as comboBox1_DrawItem, so only the text before '(' is
                // measured.
                int parenthesisIndex = item.IndexOf('(');
                string featureName;

                //cuts the string if it is a usage U/S string
                if (parenthesisIndex >= 0)
                {
                    featureName = item.Substring(0, parenthesisIndex);
                }
                else
                {
                    featureName = item;
                }

                //measures the length of the feature name
                SizeF sizef = g.MeasureString(featureName, font);

                // Rounds up to whole pixels; for example, a measured width of 97.3 becomes 98.
                int width = (int)Math.Ceiling(sizef.Width);
                if (width > this.maxWidth)
                {
                    this.maxWidth = width;
                }
            }

            return this.maxWidth;
        }

        #endregion Drawing

        #region Short Name Filter

        /// <summary>
        /// Left tree: uses the first dialog and helper1.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            ShowShortNameFilterDialog((ToolStripButton)sender, shortNameFilterDialog1, helper1);
        }

        /// <summary>
        /// Right tree: uses the second dialog and helper2.
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            ShowShortNameFilterDialog((ToolStripButton)sender, shortNameFilterDialog2, helper2);
        }

        /// <summary>
        /// Shows the short-name dialog modally. These buttons lack CheckOnClick, so their Checked
        /// state changes only here, after the dialog is confirmed.
        /// </summary>
        private static void ShowShortNameFilterDialog(
            ToolStripButton button, ShortNameFilterDialog shortNameFilterDialog,
            FilterTreeViewHelper filterTreeViewHelper)
        {
            //synchronizes the dialog and the appearance of the filter button
            shortNameFilterDialog.IsActive = button.Checked;
            DialogResult result = shortNameFilterDialog.ShowDialog();
            // On Cancel, neither the button state nor the filters change.
            if (result == DialogResult.Cancel)
            {
                return;
            }

            //the user confirmed the current filter state
            button.Checked = shortNameFilterDialog.IsActive;
            // The dialog's IsActive decides whether its Filter is added to or removed from the
            // tree's helper.
            if (shortNameFilterDialog.IsActive)
            {
                filterTreeViewHelper.AddFilter(shortNameFilterDialog.Filter);
            }
            else
            {
                filterTreeViewHelper.RemoveFilter(shortNameFilterDialog.Filter);
            }
            filterTreeViewHelper.RunFilters();
        }

        #endregion Short Name Filter

        #region Channel Filter

        /// <summary>
        /// A checked button switches the left tree to showing all channels, and an unchecked one
        /// switches back to single channels. The old filter is removed before the new one is added,
        /// so only one channel filter is active.
        /// </summary>
        private void channelFilterToolStripButton_Click(object sender, EventArgs e)
        {
            if (((ToolStripButton)sender).Checked)
            {
                //shows all channels
                helper1.RemoveFilter(this.singleChannelFilter1);
                helper1.AddFilter(this.allChannelFilter1);
            }
            else
            {
                //shows only single channels
                helper1.RemoveFilter(this.allChannelFilter1);
                helper1.AddFilter(this.singleChannelFilter1);
            }
            helper1.RunFilters();
        }

        /// <summary>
        /// Same channel swap as channelFilterToolStripButton_Click, applied to the right tree with
        /// its own filter pair.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            if (((ToolStripButton)sender).Checked)
            {
                //shows all channels
                helper2.RemoveFilter(this.singleChannelFilter2);
                helper2.AddFilter(this.allChannelFilter2);
            }
            else
            {
                //shows only single channels
                helper2.RemoveFilter(this.allChannelFilter2);
                helper2.AddFilter(this.singleChannelFilter2);
            }
            helper2.RunFilters();
        }

        #endregion Channel Filter


    }

}
