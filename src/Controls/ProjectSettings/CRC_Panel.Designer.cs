namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls.ProjectSettings
{
    partial class CRC_Panel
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
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.b_Export = new System.Windows.Forms.Button();
            this.b_Import = new System.Windows.Forms.Button();
            this.algorithmGroupBox = new System.Windows.Forms.GroupBox();
            this.algorithmListView = new System.Windows.Forms.ListView();
            this.nameHeader = new System.Windows.Forms.ColumnHeader();
            this.idHeader = new System.Windows.Forms.ColumnHeader();
            this.usedHeader = new System.Windows.Forms.ColumnHeader();
            this.renameButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
            this.algorithmenNamesLabel = new System.Windows.Forms.Label();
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
            this.groupBox3.SuspendLayout();
            this.algorithmGroupBox.SuspendLayout();
            this.pathGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.b_Export);
            this.groupBox3.Controls.Add(this.b_Import);
            this.groupBox3.Location = new System.Drawing.Point(3, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(176, 51);
            this.groupBox3.TabIndex = 14;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Operations";
            // 
            // b_Export
            // 
            this.b_Export.Enabled = false;
            this.b_Export.Location = new System.Drawing.Point(90, 19);
            this.b_Export.Name = "b_Export";
            this.b_Export.Size = new System.Drawing.Size(75, 23);
            this.b_Export.TabIndex = 1;
            this.b_Export.Text = "Export...";
            this.b_Export.UseVisualStyleBackColor = true;
            this.b_Export.Click += new System.EventHandler(this.b_Export_Click);
            // 
            // b_Import
            // 
            this.b_Import.Location = new System.Drawing.Point(9, 19);
            this.b_Import.Name = "b_Import";
            this.b_Import.Size = new System.Drawing.Size(75, 23);
            this.b_Import.TabIndex = 0;
            this.b_Import.Text = "Import...";
            this.b_Import.UseVisualStyleBackColor = true;
            this.b_Import.Click += new System.EventHandler(this.b_Import_Click);
            // 
            // algorithmGroupBox
            // 
            this.algorithmGroupBox.Controls.Add(this.algorithmListView);
            this.algorithmGroupBox.Controls.Add(this.renameButton);
            this.algorithmGroupBox.Controls.Add(this.removeButton);
            this.algorithmGroupBox.Controls.Add(this.addButton);
            this.algorithmGroupBox.Controls.Add(this.algorithmenNamesLabel);
            this.algorithmGroupBox.Location = new System.Drawing.Point(4, 60);
            this.algorithmGroupBox.Name = "algorithmGroupBox";
            this.algorithmGroupBox.Size = new System.Drawing.Size(465, 245);
            this.algorithmGroupBox.TabIndex = 15;
            this.algorithmGroupBox.TabStop = false;
            this.algorithmGroupBox.Text = "Algorithm";
            // 
            // algorithmListView
            // 
            this.algorithmListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameHeader,
            this.idHeader,
            this.usedHeader});
            this.algorithmListView.FullRowSelect = true;
            this.algorithmListView.LabelEdit = true;
            this.algorithmListView.Location = new System.Drawing.Point(9, 32);
            this.algorithmListView.MultiSelect = false;
            this.algorithmListView.Name = "algorithmListView";
            this.algorithmListView.Size = new System.Drawing.Size(369, 207);
            this.algorithmListView.TabIndex = 6;
            this.algorithmListView.UseCompatibleStateImageBehavior = false;
            this.algorithmListView.View = System.Windows.Forms.View.Details;
            this.algorithmListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.algorithmListView_AfterLabelEdit);
            this.algorithmListView.SelectedIndexChanged += new System.EventHandler(this.algorithmListView_SelectedIndexChanged);
            // 
            // nameHeader
            // 
            this.nameHeader.Text = "Name";
            this.nameHeader.Width = 103;
            // 
            // idHeader
            // 
            this.idHeader.Text = "Id";
            // 
            // usedHeader
            // 
            this.usedHeader.Text = "Used";
            // 
            // renameButton
            // 
            this.renameButton.Enabled = false;
            this.renameButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.renameButton.Location = new System.Drawing.Point(384, 90);
            this.renameButton.Name = "renameButton";
            this.renameButton.Size = new System.Drawing.Size(75, 23);
            this.renameButton.TabIndex = 4;
            this.renameButton.Text = "Rename";
            this.renameButton.UseVisualStyleBackColor = true;
            this.renameButton.Click += new System.EventHandler(this.renameButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Enabled = false;
            this.removeButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.removeButton.Location = new System.Drawing.Point(384, 61);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(75, 23);
            this.removeButton.TabIndex = 3;
            this.removeButton.Text = "Remove";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // addButton
            // 
            this.addButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.addButton.Location = new System.Drawing.Point(384, 32);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(75, 23);
            this.addButton.TabIndex = 2;
            this.addButton.Text = "Add";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // algorithmenNamesLabel
            // 
            this.algorithmenNamesLabel.AutoSize = true;
            this.algorithmenNamesLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.algorithmenNamesLabel.Location = new System.Drawing.Point(6, 16);
            this.algorithmenNamesLabel.Name = "algorithmenNamesLabel";
            this.algorithmenNamesLabel.Size = new System.Drawing.Size(111, 13);
            this.algorithmenNamesLabel.TabIndex = 0;
            this.algorithmenNamesLabel.Text = "CRC algorithm names:";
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
            this.pathGroupBox.Location = new System.Drawing.Point(4, 311);
            this.pathGroupBox.Name = "pathGroupBox";
            this.pathGroupBox.Size = new System.Drawing.Size(465, 207);
            this.pathGroupBox.TabIndex = 16;
            this.pathGroupBox.TabStop = false;
            this.pathGroupBox.Text = "Path";
            // 
            // frameIdPathCheckBox
            // 
            this.frameIdPathCheckBox.AutoSize = true;
            this.frameIdPathCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.frameIdPathCheckBox.Location = new System.Drawing.Point(9, 182);
            this.frameIdPathCheckBox.Name = "frameIdPathCheckBox";
            this.frameIdPathCheckBox.Size = new System.Drawing.Size(310, 17);
            this.frameIdPathCheckBox.TabIndex = 14;
            this.frameIdPathCheckBox.Text = "Relative to generation path (only possible on the same drive)";
            this.frameIdPathCheckBox.UseVisualStyleBackColor = true;
            this.frameIdPathCheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // frameIdPathLabel
            // 
            this.frameIdPathLabel.AutoSize = true;
            this.frameIdPathLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.frameIdPathLabel.Location = new System.Drawing.Point(6, 140);
            this.frameIdPathLabel.Name = "frameIdPathLabel";
            this.frameIdPathLabel.Size = new System.Drawing.Size(103, 13);
            this.frameIdPathLabel.TabIndex = 13;
            this.frameIdPathLabel.Text = "Path to frame ID file:";
            // 
            // frameIdPathButton
            // 
            this.frameIdPathButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.frameIdPathButton.Location = new System.Drawing.Point(384, 156);
            this.frameIdPathButton.Name = "frameIdPathButton";
            this.frameIdPathButton.Size = new System.Drawing.Size(75, 20);
            this.frameIdPathButton.TabIndex = 12;
            this.frameIdPathButton.Text = "Browse...";
            this.frameIdPathButton.UseVisualStyleBackColor = true;
            this.frameIdPathButton.Click += new System.EventHandler(this.frameIdPathButton_Click);
            // 
            // frameIdPathTextBox
            // 
            this.frameIdPathTextBox.Location = new System.Drawing.Point(6, 156);
            this.frameIdPathTextBox.Name = "frameIdPathTextBox";
            this.frameIdPathTextBox.Size = new System.Drawing.Size(372, 20);
            this.frameIdPathTextBox.TabIndex = 11;
            this.frameIdPathTextBox.TextChanged += new System.EventHandler(this.frameIdPathTextBox_Change_Leave);
            this.frameIdPathTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frameIdPathTextBox_KeyDown);
            this.frameIdPathTextBox.Leave += new System.EventHandler(this.frameIdPathTextBox_Change_Leave);
            this.frameIdPathTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.PathTextBox_Validating);
            // 
            // creationButton
            // 
            this.creationButton.Enabled = false;
            this.creationButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.creationButton.Location = new System.Drawing.Point(384, 57);
            this.creationButton.Name = "creationButton";
            this.creationButton.Size = new System.Drawing.Size(75, 21);
            this.creationButton.TabIndex = 10;
            this.creationButton.Text = "Create";
            this.creationButton.UseVisualStyleBackColor = true;
            this.creationButton.Click += new System.EventHandler(this.creationButton_Click);
            // 
            // headerPathCheckBox
            // 
            this.headerPathCheckBox.AutoSize = true;
            this.headerPathCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.headerPathCheckBox.Location = new System.Drawing.Point(9, 58);
            this.headerPathCheckBox.Name = "headerPathCheckBox";
            this.headerPathCheckBox.Size = new System.Drawing.Size(310, 17);
            this.headerPathCheckBox.TabIndex = 9;
            this.headerPathCheckBox.Text = "Relative to generation path (only possible on the same drive)";
            this.headerPathCheckBox.UseVisualStyleBackColor = true;
            this.headerPathCheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // includePathCheckBox
            // 
            this.includePathCheckBox.AutoSize = true;
            this.includePathCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.includePathCheckBox.Location = new System.Drawing.Point(9, 120);
            this.includePathCheckBox.Name = "includePathCheckBox";
            this.includePathCheckBox.Size = new System.Drawing.Size(310, 17);
            this.includePathCheckBox.TabIndex = 8;
            this.includePathCheckBox.Text = "Relative to generation path (only possible on the same drive)";
            this.includePathCheckBox.UseVisualStyleBackColor = true;
            this.includePathCheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // includePathLabel
            // 
            this.includePathLabel.AutoSize = true;
            this.includePathLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.includePathLabel.Location = new System.Drawing.Point(6, 78);
            this.includePathLabel.Name = "includePathLabel";
            this.includePathLabel.Size = new System.Drawing.Size(192, 13);
            this.includePathLabel.TabIndex = 7;
            this.includePathLabel.Text = "Path to additional included header files:";
            // 
            // includePathButton
            // 
            this.includePathButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.includePathButton.Location = new System.Drawing.Point(384, 94);
            this.includePathButton.Name = "includePathButton";
            this.includePathButton.Size = new System.Drawing.Size(75, 20);
            this.includePathButton.TabIndex = 5;
            this.includePathButton.Text = "Browse...";
            this.includePathButton.UseVisualStyleBackColor = true;
            this.includePathButton.Click += new System.EventHandler(this.includePathButton_Click);
            // 
            // crcHeaderButton
            // 
            this.crcHeaderButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.crcHeaderButton.Location = new System.Drawing.Point(384, 31);
            this.crcHeaderButton.Name = "crcHeaderButton";
            this.crcHeaderButton.Size = new System.Drawing.Size(75, 20);
            this.crcHeaderButton.TabIndex = 4;
            this.crcHeaderButton.Text = "Browse...";
            this.crcHeaderButton.UseVisualStyleBackColor = true;
            this.crcHeaderButton.Click += new System.EventHandler(this.crcHeaderButton_Click);
            // 
            // headerPathLabel
            // 
            this.headerPathLabel.AutoSize = true;
            this.headerPathLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.headerPathLabel.Location = new System.Drawing.Point(6, 16);
            this.headerPathLabel.Name = "headerPathLabel";
            this.headerPathLabel.Size = new System.Drawing.Size(58, 13);
            this.headerPathLabel.TabIndex = 2;
            this.headerPathLabel.Text = "CRC C file:";
            // 
            // includePathTextBox
            // 
            this.includePathTextBox.Location = new System.Drawing.Point(6, 94);
            this.includePathTextBox.Name = "includePathTextBox";
            this.includePathTextBox.Size = new System.Drawing.Size(372, 20);
            this.includePathTextBox.TabIndex = 1;
            this.includePathTextBox.TextChanged += new System.EventHandler(this.PathTextBox_TextChanged);
            this.includePathTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.PathTextBox_Validating);
            // 
            // headerPathTextBox
            // 
            this.headerPathTextBox.Location = new System.Drawing.Point(6, 32);
            this.headerPathTextBox.Name = "headerPathTextBox";
            this.headerPathTextBox.Size = new System.Drawing.Size(372, 20);
            this.headerPathTextBox.TabIndex = 0;
            this.headerPathTextBox.TextChanged += new System.EventHandler(this.PathTextBox_TextChanged);
            this.headerPathTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.PathTextBox_Validating);
            // 
            // CRC_Panel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pathGroupBox);
            this.Controls.Add(this.algorithmGroupBox);
            this.Controls.Add(this.groupBox3);
            this.MinimumSize = new System.Drawing.Size(472, 521);
            this.Name = "CRC_Panel";
            this.Size = new System.Drawing.Size(472, 521);
            this.groupBox3.ResumeLayout(false);
            this.algorithmGroupBox.ResumeLayout(false);
            this.algorithmGroupBox.PerformLayout();
            this.pathGroupBox.ResumeLayout(false);
            this.pathGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button b_Export;
        private System.Windows.Forms.Button b_Import;
        private System.Windows.Forms.GroupBox algorithmGroupBox;
        private System.Windows.Forms.ListView algorithmListView;
        private System.Windows.Forms.ColumnHeader nameHeader;
        private System.Windows.Forms.ColumnHeader idHeader;
        private System.Windows.Forms.ColumnHeader usedHeader;
        private System.Windows.Forms.Button renameButton;
        private System.Windows.Forms.Button removeButton;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.Label algorithmenNamesLabel;
        private System.Windows.Forms.GroupBox pathGroupBox;
        private System.Windows.Forms.CheckBox frameIdPathCheckBox;
        private System.Windows.Forms.Label frameIdPathLabel;
        private System.Windows.Forms.Button frameIdPathButton;
        private System.Windows.Forms.TextBox frameIdPathTextBox;
        private System.Windows.Forms.Button creationButton;
        private System.Windows.Forms.CheckBox headerPathCheckBox;
        private System.Windows.Forms.CheckBox includePathCheckBox;
        private System.Windows.Forms.Label includePathLabel;
        private System.Windows.Forms.Button includePathButton;
        private System.Windows.Forms.Button crcHeaderButton;
        private System.Windows.Forms.Label headerPathLabel;
        private System.Windows.Forms.TextBox includePathTextBox;
        private System.Windows.Forms.TextBox headerPathTextBox;
    }
}
