namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    partial class FIBEXViewWindow
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FIBEXViewWindow));
            this.multiSelectionTreeView = new torneTec.FlexRayMM.GUI.InternalDesign.Controls.MultiSelectionTreeView();
            this.treeViewContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStrip = new System.Windows.Forms.ToolStrip();
            this.ECUFilterToolStripSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            this.FrameFilterToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.channelFilterToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.SignalFilterToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.AlphabeticSortingToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.DirectionSortingToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.TypeSortingToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.CreateCorrespondingSystemToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.shortNameFilterDialog1 = new torneTec.FlexRayMM.GUI.InternalDesign.Filters.ShortNameFilterDialog();
            this.ToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // multiSelectionTreeView
            // 
            this.multiSelectionTreeView.AllowDrop = true;
            this.multiSelectionTreeView.ContextMenuStrip = this.treeViewContextMenuStrip;
            resources.ApplyResources(this.multiSelectionTreeView, "multiSelectionTreeView");
            this.multiSelectionTreeView.HideSelection = false;
            this.multiSelectionTreeView.Name = "multiSelectionTreeView";
            this.multiSelectionTreeView.SelectedDragging = false;
            this.multiSelectionTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.FIBEXTreeView_AfterSelect);
            this.multiSelectionTreeView.ItemsDrag += new System.EventHandler<torneTec.FlexRayMM.GUI.InternalDesign.Controls.MultiItemDragEventArgs>(this.treeView_ItemsDrag);
            // 
            // treeViewContextMenuStrip
            // 
            this.treeViewContextMenuStrip.Name = "treeViewContextMenuStrip";
            resources.ApplyResources(this.treeViewContextMenuStrip, "treeViewContextMenuStrip");
            // 
            // ToolStrip
            // 
            this.ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ECUFilterToolStripSplitButton,
            this.FrameFilterToolStripButton,
            this.channelFilterToolStripButton,
            this.SignalFilterToolStripButton,
            this.toolStripSeparator1,
            this.toolStripButton1,
            this.toolStripSeparator2,
            this.AlphabeticSortingToolStripButton,
            this.DirectionSortingToolStripButton,
            this.TypeSortingToolStripButton,
            this.toolStripSeparator3,
            this.CreateCorrespondingSystemToolStripButton});
            this.ToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            resources.ApplyResources(this.ToolStrip, "ToolStrip");
            this.ToolStrip.Name = "ToolStrip";
            this.ToolStrip.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ToolStrip_MouseDown);
            // 
            // ECUFilterToolStripSplitButton
            // 
            this.ECUFilterToolStripSplitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.ECUFilterToolStripSplitButton, "ECUFilterToolStripSplitButton");
            this.ECUFilterToolStripSplitButton.Name = "ECUFilterToolStripSplitButton";
            // 
            // FrameFilterToolStripButton
            // 
            this.FrameFilterToolStripButton.CheckOnClick = true;
            this.FrameFilterToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.FrameFilterToolStripButton, "FrameFilterToolStripButton");
            this.FrameFilterToolStripButton.Name = "FrameFilterToolStripButton";
            this.FrameFilterToolStripButton.Click += new System.EventHandler(this.FrameFilterToolStripButton_Click);
            // 
            // channelFilterToolStripButton
            // 
            this.channelFilterToolStripButton.CheckOnClick = true;
            this.channelFilterToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.channelFilterToolStripButton, "channelFilterToolStripButton");
            this.channelFilterToolStripButton.Name = "channelFilterToolStripButton";
            this.channelFilterToolStripButton.Click += new System.EventHandler(this.channelFilterToolStripButton_Click);
            // 
            // SignalFilterToolStripButton
            // 
            this.SignalFilterToolStripButton.CheckOnClick = true;
            this.SignalFilterToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.SignalFilterToolStripButton, "SignalFilterToolStripButton");
            this.SignalFilterToolStripButton.Name = "SignalFilterToolStripButton";
            this.SignalFilterToolStripButton.Click += new System.EventHandler(this.SignalFilterToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // AlphabeticSortingToolStripButton
            // 
            this.AlphabeticSortingToolStripButton.Checked = true;
            this.AlphabeticSortingToolStripButton.CheckOnClick = true;
            this.AlphabeticSortingToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.AlphabeticSortingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.AlphabeticSortingToolStripButton, "AlphabeticSortingToolStripButton");
            this.AlphabeticSortingToolStripButton.Name = "AlphabeticSortingToolStripButton";
            // 
            // DirectionSortingToolStripButton
            // 
            this.DirectionSortingToolStripButton.CheckOnClick = true;
            this.DirectionSortingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.DirectionSortingToolStripButton, "DirectionSortingToolStripButton");
            this.DirectionSortingToolStripButton.Name = "DirectionSortingToolStripButton";
            // 
            // TypeSortingToolStripButton
            // 
            this.TypeSortingToolStripButton.CheckOnClick = true;
            this.TypeSortingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.TypeSortingToolStripButton, "TypeSortingToolStripButton");
            this.TypeSortingToolStripButton.Name = "TypeSortingToolStripButton";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // CreateCorrespondingSystemToolStripButton
            // 
            this.CreateCorrespondingSystemToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.CreateCorrespondingSystemToolStripButton, "CreateCorrespondingSystemToolStripButton");
            this.CreateCorrespondingSystemToolStripButton.Name = "CreateCorrespondingSystemToolStripButton";
            this.CreateCorrespondingSystemToolStripButton.Click += new System.EventHandler(this.CreateCorrespondingSystemToolStripButton_Click);
            // 
            // shortNameFilterDialog1
            // 
            this.shortNameFilterDialog1.IsActive = false;
            // 
            // FIBEXViewWindow
            // 
            resources.ApplyResources(this, "$this");
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Controls.Add(this.multiSelectionTreeView);
            this.Controls.Add(this.ToolStrip);
            this.Name = "FIBEXViewWindow";
            this.Controls.SetChildIndex(this.ToolStrip, 0);
            this.Controls.SetChildIndex(this.multiSelectionTreeView, 0);
            this.ToolStrip.ResumeLayout(false);
            this.ToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ToolStripButton SignalFilterToolStripButton;
        private System.Windows.Forms.ToolStripSplitButton ECUFilterToolStripSplitButton;
        public System.Windows.Forms.ToolStrip ToolStrip;
        private System.Windows.Forms.ToolStripButton FrameFilterToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton AlphabeticSortingToolStripButton;
        private System.Windows.Forms.ToolStripButton DirectionSortingToolStripButton;
        private System.Windows.Forms.ToolStripButton TypeSortingToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton CreateCorrespondingSystemToolStripButton;
        private torneTec.FlexRayMM.GUI.InternalDesign.Controls.MultiSelectionTreeView multiSelectionTreeView;
        private System.Windows.Forms.ContextMenuStrip treeViewContextMenuStrip;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private torneTec.FlexRayMM.GUI.InternalDesign.Filters.ShortNameFilterDialog shortNameFilterDialog1;
        private System.Windows.Forms.ToolStripButton channelFilterToolStripButton;
    }
}
