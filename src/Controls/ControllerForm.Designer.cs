namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal partial class ControllerForm
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControllerForm));
            this.ControllerListView = new System.Windows.Forms.ListView();
            this.ControllerNameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.ControllerTypeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.ControllerBufferCountColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.ControllerUsedBufferCountColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.ControllerSyncColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.ControllerStartupColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.MembershipColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.RequiredBCTexttlabel = new System.Windows.Forms.Label();
            this.RequiredBCValueLabel = new System.Windows.Forms.Label();
            this.AvailableBCTextLabel = new System.Windows.Forms.Label();
            this.AvailableBCValueLabel = new System.Windows.Forms.Label();
            this.CloseButton = new System.Windows.Forms.Button();
            this.UpdateButton = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // ControllerListView
            // 
            this.ControllerListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ControllerNameColumnHeader,
            this.ControllerTypeColumnHeader,
            this.ControllerBufferCountColumnHeader,
            this.ControllerUsedBufferCountColumnHeader,
            this.ControllerSyncColumnHeader,
            this.ControllerStartupColumnHeader,
            this.MembershipColumnHeader});
            resources.ApplyResources(this.ControllerListView, "ControllerListView");
            this.ControllerListView.FullRowSelect = true;
            this.ControllerListView.MultiSelect = false;
            this.ControllerListView.Name = "ControllerListView";
            this.ControllerListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ControllerListView.UseCompatibleStateImageBehavior = false;
            this.ControllerListView.View = System.Windows.Forms.View.Details;
            // 
            // ControllerNameColumnHeader
            // 
            resources.ApplyResources(this.ControllerNameColumnHeader, "ControllerNameColumnHeader");
            // 
            // ControllerTypeColumnHeader
            // 
            resources.ApplyResources(this.ControllerTypeColumnHeader, "ControllerTypeColumnHeader");
            // 
            // ControllerBufferCountColumnHeader
            // 
            resources.ApplyResources(this.ControllerBufferCountColumnHeader, "ControllerBufferCountColumnHeader");
            // 
            // ControllerUsedBufferCountColumnHeader
            // 
            resources.ApplyResources(this.ControllerUsedBufferCountColumnHeader, "ControllerUsedBufferCountColumnHeader");
            // 
            // ControllerSyncColumnHeader
            // 
            resources.ApplyResources(this.ControllerSyncColumnHeader, "ControllerSyncColumnHeader");
            // 
            // ControllerStartupColumnHeader
            // 
            resources.ApplyResources(this.ControllerStartupColumnHeader, "ControllerStartupColumnHeader");
            // 
            // MembershipColumnHeader
            // 
            resources.ApplyResources(this.MembershipColumnHeader, "MembershipColumnHeader");
            // 
            // RequiredBCTexttlabel
            // 
            resources.ApplyResources(this.RequiredBCTexttlabel, "RequiredBCTexttlabel");
            this.RequiredBCTexttlabel.Name = "RequiredBCTexttlabel";
            // 
            // RequiredBCValueLabel
            // 
            resources.ApplyResources(this.RequiredBCValueLabel, "RequiredBCValueLabel");
            this.RequiredBCValueLabel.Name = "RequiredBCValueLabel";
            // 
            // AvailableBCTextLabel
            // 
            resources.ApplyResources(this.AvailableBCTextLabel, "AvailableBCTextLabel");
            this.AvailableBCTextLabel.Name = "AvailableBCTextLabel";
            // 
            // AvailableBCValueLabel
            // 
            resources.ApplyResources(this.AvailableBCValueLabel, "AvailableBCValueLabel");
            this.AvailableBCValueLabel.Name = "AvailableBCValueLabel";
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CloseButton, "CloseButton");
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.button3_Click);
            // 
            // UpdateButton
            // 
            resources.ApplyResources(this.UpdateButton, "UpdateButton");
            this.UpdateButton.Name = "UpdateButton";
            this.UpdateButton.UseVisualStyleBackColor = true;
            this.UpdateButton.Click += new System.EventHandler(this.button1_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.UpdateButton);
            this.panel1.Controls.Add(this.CloseButton);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.RequiredBCTexttlabel);
            this.panel2.Controls.Add(this.RequiredBCValueLabel);
            this.panel2.Controls.Add(this.AvailableBCValueLabel);
            this.panel2.Controls.Add(this.AvailableBCTextLabel);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.ControllerListView);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // ControllerForm
            // 
            this.AcceptButton = this.CloseButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CloseButton;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "ControllerForm";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView ControllerListView;
        private System.Windows.Forms.ColumnHeader ControllerNameColumnHeader;
        private System.Windows.Forms.ColumnHeader ControllerTypeColumnHeader;
        private System.Windows.Forms.ColumnHeader ControllerBufferCountColumnHeader;
        private System.Windows.Forms.Label RequiredBCTexttlabel;
        private System.Windows.Forms.Label RequiredBCValueLabel;
        private System.Windows.Forms.Label AvailableBCTextLabel;
        private System.Windows.Forms.Label AvailableBCValueLabel;
        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.ColumnHeader ControllerUsedBufferCountColumnHeader;
        private System.Windows.Forms.ColumnHeader ControllerSyncColumnHeader;
        private System.Windows.Forms.ColumnHeader ControllerStartupColumnHeader;
        private System.Windows.Forms.Button UpdateButton;
        internal System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.ColumnHeader MembershipColumnHeader;
    }
}
