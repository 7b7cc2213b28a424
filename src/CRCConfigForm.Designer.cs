namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    partial class CRCConfigForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CRCConfigForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.configPanel = new System.Windows.Forms.Panel();
            this.pathGroupBox = new System.Windows.Forms.GroupBox();
            this.frameIdPathCheckBox = new System.Windows.Forms.CheckBox();
            this.frameIdPathLabel = new System.Windows.Forms.Label();
            this.frameIdPathButton = new System.Windows.Forms.Button();
            this.frameIdPathTextBox = new System.Windows.Forms.TextBox();
            this.creationButton = new System.Windows.Forms.Button();
            this.headerPathCheckBox = new System.Windows.Forms.CheckBox();
            this.includePathCheckBox = new System.Windows.Forms.CheckBox();
            this.includePathLabel = new System.Windows.Forms.Label();
            this.includePathButton = new System.Windows.Forms.Button();
            this.crcHeaderButton = new System.Windows.Forms.Button();
            this.headerPathLabel = new System.Windows.Forms.Label();
            this.includePathTextBox = new System.Windows.Forms.TextBox();
            this.headerPathTextBox = new System.Windows.Forms.TextBox();
            this.algorithmGroupBox = new System.Windows.Forms.GroupBox();
            this.algorithmListView = new System.Windows.Forms.ListView();
            this.nameHeader = new System.Windows.Forms.ColumnHeader();
            this.idHeader = new System.Windows.Forms.ColumnHeader();
            this.usedHeader = new System.Windows.Forms.ColumnHeader();
            this.renameButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
            this.algorithmenNamesLabel = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.crcConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportCrcConfigDialog = new System.Windows.Forms.SaveFileDialog();
            this.importCrcConfigDialog = new System.Windows.Forms.OpenFileDialog();
            this.buttonPanel.SuspendLayout();
            this.configPanel.SuspendLayout();
            this.pathGroupBox.SuspendLayout();
            this.algorithmGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Controls.Add(this.okButton);
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Name = "buttonPanel";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // configPanel
            // 
            this.configPanel.Controls.Add(this.pathGroupBox);
            this.configPanel.Controls.Add(this.algorithmGroupBox);
            resources.ApplyResources(this.configPanel, "configPanel");
            this.configPanel.Name = "configPanel";
            // 
            // pathGroupBox
            // 
            this.pathGroupBox.Controls.Add(this.frameIdPathCheckBox);
            this.pathGroupBox.Controls.Add(this.frameIdPathLabel);
            this.pathGroupBox.Controls.Add(this.frameIdPathButton);
            this.pathGroupBox.Controls.Add(this.frameIdPathTextBox);
            this.pathGroupBox.Controls.Add(this.creationButton);
            this.pathGroupBox.Controls.Add(this.headerPathCheckBox);
            this.pathGroupBox.Controls.Add(this.includePathCheckBox);
            this.pathGroupBox.Controls.Add(this.includePathLabel);
            this.pathGroupBox.Controls.Add(this.includePathButton);
            this.pathGroupBox.Controls.Add(this.crcHeaderButton);
            this.pathGroupBox.Controls.Add(this.headerPathLabel);
            this.pathGroupBox.Controls.Add(this.includePathTextBox);
            this.pathGroupBox.Controls.Add(this.headerPathTextBox);
            resources.ApplyResources(this.pathGroupBox, "pathGroupBox");
            this.pathGroupBox.Name = "pathGroupBox";
            this.pathGroupBox.TabStop = false;
            // 
            // frameIdPathCheckBox
            // 
            resources.ApplyResources(this.frameIdPathCheckBox, "frameIdPathCheckBox");
            this.frameIdPathCheckBox.Name = "frameIdPathCheckBox";
            this.helpProvider1.SetShowHelp(this.frameIdPathCheckBox, ((bool)(resources.GetObject("frameIdPathCheckBox.ShowHelp"))));
            this.frameIdPathCheckBox.UseVisualStyleBackColor = true;
            this.frameIdPathCheckBox.CheckedChanged += new System.EventHandler(this.pathCheckBox_CheckedChanged);
            // 
            // frameIdPathLabel
            // 
            resources.ApplyResources(this.frameIdPathLabel, "frameIdPathLabel");
            this.frameIdPathLabel.Name = "frameIdPathLabel";
            this.helpProvider1.SetShowHelp(this.frameIdPathLabel, ((bool)(resources.GetObject("frameIdPathLabel.ShowHelp"))));
            // 
            // frameIdPathButton
            // 
            resources.ApplyResources(this.frameIdPathButton, "frameIdPathButton");
            this.frameIdPathButton.Name = "frameIdPathButton";
            this.helpProvider1.SetShowHelp(this.frameIdPathButton, ((bool)(resources.GetObject("frameIdPathButton.ShowHelp"))));
            this.frameIdPathButton.UseVisualStyleBackColor = true;
            this.frameIdPathButton.Click += new System.EventHandler(this.frameIdPathButton_Click);
            // 
            // frameIdPathTextBox
            // 
            resources.ApplyResources(this.frameIdPathTextBox, "frameIdPathTextBox");
            this.frameIdPathTextBox.Name = "frameIdPathTextBox";
            this.helpProvider1.SetShowHelp(this.frameIdPathTextBox, ((bool)(resources.GetObject("frameIdPathTextBox.ShowHelp"))));
            this.frameIdPathTextBox.TextChanged += new System.EventHandler(this.pathTextBox_TextChanged);
            this.frameIdPathTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.pathTextBox_Validating);
            // 
            // creationButton
            // 
            resources.ApplyResources(this.creationButton, "creationButton");
            this.creationButton.Name = "creationButton";
            this.creationButton.UseVisualStyleBackColor = true;
            this.creationButton.Click += new System.EventHandler(this.creationButton_Click);
            // 
            // headerPathCheckBox
            // 
            resources.ApplyResources(this.headerPathCheckBox, "headerPathCheckBox");
            this.headerPathCheckBox.Name = "headerPathCheckBox";
            this.headerPathCheckBox.UseVisualStyleBackColor = true;
            this.headerPathCheckBox.CheckedChanged += new System.EventHandler(this.pathCheckBox_CheckedChanged);
            // 
            // includePathCheckBox
            // 
            resources.ApplyResources(this.includePathCheckBox, "includePathCheckBox");
            this.includePathCheckBox.Name = "includePathCheckBox";
            this.includePathCheckBox.UseVisualStyleBackColor = true;
            this.includePathCheckBox.CheckedChanged += new System.EventHandler(this.pathCheckBox_CheckedChanged);
            // 
            // includePathLabel
            // 
            resources.ApplyResources(this.includePathLabel, "includePathLabel");
            this.includePathLabel.Name = "includePathLabel";
            // 
            // includePathButton
            // 
            resources.ApplyResources(this.includePathButton, "includePathButton");
            this.includePathButton.Name = "includePathButton";
            this.includePathButton.UseVisualStyleBackColor = true;
            this.includePathButton.Click += new System.EventHandler(this.includePathButton_Click);
            // 
            // crcHeaderButton
            // 
            resources.ApplyResources(this.crcHeaderButton, "crcHeaderButton");
            this.crcHeaderButton.Name = "crcHeaderButton";
            this.crcHeaderButton.UseVisualStyleBackColor = true;
            this.crcHeaderButton.Click += new System.EventHandler(this.crcHeaderButton_Click);
            // 
            // headerPathLabel
            // 
            resources.ApplyResources(this.headerPathLabel, "headerPathLabel");
            this.headerPathLabel.Name = "headerPathLabel";
            // 
            // includePathTextBox
            // 
            resources.ApplyResources(this.includePathTextBox, "includePathTextBox");
            this.includePathTextBox.Name = "includePathTextBox";
            this.includePathTextBox.TextChanged += new System.EventHandler(this.pathTextBox_TextChanged);
            this.includePathTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.pathTextBox_Validating);
            // 
            // headerPathTextBox
            // 
            resources.ApplyResources(this.headerPathTextBox, "headerPathTextBox");
            this.headerPathTextBox.Name = "headerPathTextBox";
            this.headerPathTextBox.TextChanged += new System.EventHandler(this.pathTextBox_TextChanged);
            this.headerPathTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.pathTextBox_Validating);
            // 
            // algorithmGroupBox
            // 
            this.algorithmGroupBox.Controls.Add(this.algorithmListView);
            this.algorithmGroupBox.Controls.Add(this.renameButton);
            this.algorithmGroupBox.Controls.Add(this.removeButton);
            this.algorithmGroupBox.Controls.Add(this.addButton);
            this.algorithmGroupBox.Controls.Add(this.algorithmenNamesLabel);
            resources.ApplyResources(this.algorithmGroupBox, "algorithmGroupBox");
            this.algorithmGroupBox.Name = "algorithmGroupBox";
            this.algorithmGroupBox.TabStop = false;
            // 
            // algorithmListView
            // 
            this.algorithmListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameHeader,
            this.idHeader,
            this.usedHeader});
            this.algorithmListView.FullRowSelect = true;
            this.algorithmListView.LabelEdit = true;
            resources.ApplyResources(this.algorithmListView, "algorithmListView");
            this.algorithmListView.MultiSelect = false;
            this.algorithmListView.Name = "algorithmListView";
            this.algorithmListView.UseCompatibleStateImageBehavior = false;
            this.algorithmListView.View = System.Windows.Forms.View.Details;
            this.algorithmListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.algorithmListView_AfterLabelEdit);
            this.algorithmListView.SelectedIndexChanged += new System.EventHandler(this.algorithmListView_SelectedIndexChanged);
            // 
            // nameHeader
            // 
            resources.ApplyResources(this.nameHeader, "nameHeader");
            // 
            // idHeader
            // 
            resources.ApplyResources(this.idHeader, "idHeader");
            // 
            // usedHeader
            // 
            resources.ApplyResources(this.usedHeader, "usedHeader");
            // 
            // renameButton
            // 
            resources.ApplyResources(this.renameButton, "renameButton");
            this.renameButton.Name = "renameButton";
            this.renameButton.UseVisualStyleBackColor = true;
            this.renameButton.Click += new System.EventHandler(this.renameButton_Click);
            // 
            // removeButton
            // 
            resources.ApplyResources(this.removeButton, "removeButton");
            this.removeButton.Name = "removeButton";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // addButton
            // 
            resources.ApplyResources(this.addButton, "addButton");
            this.addButton.Name = "addButton";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // algorithmenNamesLabel
            // 
            resources.ApplyResources(this.algorithmenNamesLabel, "algorithmenNamesLabel");
            this.algorithmenNamesLabel.Name = "algorithmenNamesLabel";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.crcConfigurationToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // crcConfigurationToolStripMenuItem
            // 
            this.crcConfigurationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToolStripMenuItem,
            this.importToolStripMenuItem});
            this.crcConfigurationToolStripMenuItem.Name = "crcConfigurationToolStripMenuItem";
            resources.ApplyResources(this.crcConfigurationToolStripMenuItem, "crcConfigurationToolStripMenuItem");
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            resources.ApplyResources(this.exportToolStripMenuItem, "exportToolStripMenuItem");
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            resources.ApplyResources(this.importToolStripMenuItem, "importToolStripMenuItem");
            this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
            // 
            // exportCrcConfigDialog
            // 
            this.exportCrcConfigDialog.DefaultExt = "xml";
            resources.ApplyResources(this.exportCrcConfigDialog, "exportCrcConfigDialog");
            // 
            // importCrcConfigDialog
            // 
            this.importCrcConfigDialog.DefaultExt = "xml";
            resources.ApplyResources(this.importCrcConfigDialog, "importCrcConfigDialog");
            // 
            // CRCConfigForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.configPanel);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider1.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CRCConfigForm";
            this.helpProvider1.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.CRCConfigForm_Shown);
            this.buttonPanel.ResumeLayout(false);
            this.configPanel.ResumeLayout(false);
            this.pathGroupBox.ResumeLayout(false);
            this.pathGroupBox.PerformLayout();
            this.algorithmGroupBox.ResumeLayout(false);
            this.algorithmGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Panel configPanel;
        private System.Windows.Forms.GroupBox pathGroupBox;
        private System.Windows.Forms.TextBox includePathTextBox;
        private System.Windows.Forms.TextBox headerPathTextBox;
        private System.Windows.Forms.GroupBox algorithmGroupBox;
        private System.Windows.Forms.Button crcHeaderButton;
        private System.Windows.Forms.Label headerPathLabel;
        private System.Windows.Forms.Button includePathButton;
        private System.Windows.Forms.Button renameButton;
        private System.Windows.Forms.Button removeButton;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.Label algorithmenNamesLabel;
        private System.Windows.Forms.Label includePathLabel;
        private System.Windows.Forms.ListView algorithmListView;
        private System.Windows.Forms.ColumnHeader nameHeader;
        private System.Windows.Forms.ColumnHeader idHeader;
        private System.Windows.Forms.ColumnHeader usedHeader;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.CheckBox headerPathCheckBox;
        private System.Windows.Forms.CheckBox includePathCheckBox;
        internal System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.Button creationButton;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem crcConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog exportCrcConfigDialog;
        private System.Windows.Forms.OpenFileDialog importCrcConfigDialog;
        private System.Windows.Forms.CheckBox frameIdPathCheckBox;
        private System.Windows.Forms.Label frameIdPathLabel;
        private System.Windows.Forms.Button frameIdPathButton;
        private System.Windows.Forms.TextBox frameIdPathTextBox;

    }
}
