namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls.ProjectSettings
{
    partial class Hardware_Panel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Hardware_Panel));
            this.safetyMarginsGroupBox = new System.Windows.Forms.GroupBox();
            this.safetyMarginsResetButton = new System.Windows.Forms.Button();
            this.txMicroSecondsLabel = new System.Windows.Forms.Label();
            this.rxMicroSecondsLabel = new System.Windows.Forms.Label();
            this.txMarginNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.rxMarginNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.txMarginLabel = new System.Windows.Forms.Label();
            this.rxMarginLabel = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.listBox3 = new System.Windows.Forms.ListBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.safetyMarginsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txMarginNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rxMarginNumericUpDown)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // safetyMarginsGroupBox
            // 
            this.safetyMarginsGroupBox.Controls.Add(this.safetyMarginsResetButton);
            this.safetyMarginsGroupBox.Controls.Add(this.txMicroSecondsLabel);
            this.safetyMarginsGroupBox.Controls.Add(this.rxMicroSecondsLabel);
            this.safetyMarginsGroupBox.Controls.Add(this.txMarginNumericUpDown);
            this.safetyMarginsGroupBox.Controls.Add(this.rxMarginNumericUpDown);
            this.safetyMarginsGroupBox.Controls.Add(this.txMarginLabel);
            this.safetyMarginsGroupBox.Controls.Add(this.rxMarginLabel);
            this.safetyMarginsGroupBox.Location = new System.Drawing.Point(6, 453);
            this.safetyMarginsGroupBox.Name = "safetyMarginsGroupBox";
            this.safetyMarginsGroupBox.Size = new System.Drawing.Size(525, 74);
            this.safetyMarginsGroupBox.TabIndex = 13;
            this.safetyMarginsGroupBox.TabStop = false;
            this.safetyMarginsGroupBox.Text = "Safety Margins";
            // 
            // safetyMarginsResetButton
            // 
            this.safetyMarginsResetButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.safetyMarginsResetButton.Location = new System.Drawing.Point(361, 26);
            this.safetyMarginsResetButton.Name = "safetyMarginsResetButton";
            this.safetyMarginsResetButton.Size = new System.Drawing.Size(120, 25);
            this.safetyMarginsResetButton.TabIndex = 6;
            this.safetyMarginsResetButton.Text = "Reset safety margins";
            this.safetyMarginsResetButton.UseVisualStyleBackColor = true;
            this.safetyMarginsResetButton.Click += new System.EventHandler(this.safetyMarginsResetButton_Click);
            // 
            // txMicroSecondsLabel
            // 
            this.txMicroSecondsLabel.AutoSize = true;
            this.txMicroSecondsLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.txMicroSecondsLabel.Location = new System.Drawing.Point(195, 48);
            this.txMicroSecondsLabel.Name = "txMicroSecondsLabel";
            this.txMicroSecondsLabel.Size = new System.Drawing.Size(36, 13);
            this.txMicroSecondsLabel.TabIndex = 5;
            this.txMicroSecondsLabel.Text = "= 0 µs";
            // 
            // rxMicroSecondsLabel
            // 
            this.rxMicroSecondsLabel.AutoSize = true;
            this.rxMicroSecondsLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rxMicroSecondsLabel.Location = new System.Drawing.Point(195, 22);
            this.rxMicroSecondsLabel.Name = "rxMicroSecondsLabel";
            this.rxMicroSecondsLabel.Size = new System.Drawing.Size(36, 13);
            this.rxMicroSecondsLabel.TabIndex = 4;
            this.rxMicroSecondsLabel.Text = "= 0 µs";
            // 
            // txMarginNumericUpDown
            // 
            this.txMarginNumericUpDown.DecimalPlaces = 3;
            this.txMarginNumericUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.txMarginNumericUpDown.Location = new System.Drawing.Point(121, 46);
            this.txMarginNumericUpDown.Name = "txMarginNumericUpDown";
            this.txMarginNumericUpDown.Size = new System.Drawing.Size(68, 20);
            this.txMarginNumericUpDown.TabIndex = 3;
            this.txMarginNumericUpDown.ValueChanged += new System.EventHandler(this.txMarginNumericUpDown_ValueChanged);
            // 
            // rxMarginNumericUpDown
            // 
            this.rxMarginNumericUpDown.DecimalPlaces = 3;
            this.rxMarginNumericUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.rxMarginNumericUpDown.Location = new System.Drawing.Point(121, 20);
            this.rxMarginNumericUpDown.Name = "rxMarginNumericUpDown";
            this.rxMarginNumericUpDown.Size = new System.Drawing.Size(68, 20);
            this.rxMarginNumericUpDown.TabIndex = 2;
            this.rxMarginNumericUpDown.ValueChanged += new System.EventHandler(this.rxMarginNumericUpDown_ValueChanged);
            // 
            // txMarginLabel
            // 
            this.txMarginLabel.AutoSize = true;
            this.txMarginLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.txMarginLabel.Location = new System.Drawing.Point(7, 48);
            this.txMarginLabel.Name = "txMarginLabel";
            this.txMarginLabel.Size = new System.Drawing.Size(108, 13);
            this.txMarginLabel.TabIndex = 1;
            this.txMarginLabel.Text = "TX slot safety margin:";
            // 
            // rxMarginLabel
            // 
            this.rxMarginLabel.AutoSize = true;
            this.rxMarginLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rxMarginLabel.Location = new System.Drawing.Point(6, 22);
            this.rxMarginLabel.Name = "rxMarginLabel";
            this.rxMarginLabel.Size = new System.Drawing.Size(109, 13);
            this.rxMarginLabel.TabIndex = 0;
            this.rxMarginLabel.Text = "RX slot safety margin:";
            // 
            // groupBox5
            // 
            this.groupBox5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox5.Controls.Add(this.listBox3);
            this.groupBox5.Location = new System.Drawing.Point(6, 303);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(6);
            this.groupBox5.Size = new System.Drawing.Size(318, 144);
            this.groupBox5.TabIndex = 12;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Controller Module";
            // 
            // listBox3
            // 
            this.listBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox3.HorizontalScrollbar = true;
            this.listBox3.Location = new System.Drawing.Point(6, 19);
            this.listBox3.Name = "listBox3";
            this.listBox3.Size = new System.Drawing.Size(306, 108);
            this.listBox3.TabIndex = 3;
            this.listBox3.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox3_DrawItem);
            this.listBox3.SelectedIndexChanged += new System.EventHandler(this.listBox3_SelectedIndexChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.listBox2);
            this.groupBox4.Location = new System.Drawing.Point(6, 153);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(6);
            this.groupBox4.Size = new System.Drawing.Size(318, 144);
            this.groupBox4.TabIndex = 11;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "I/O Board Type";
            // 
            // listBox2
            // 
            this.listBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox2.FormattingEnabled = true;
            this.listBox2.Location = new System.Drawing.Point(6, 19);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(306, 108);
            this.listBox2.TabIndex = 0;
            this.listBox2.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox2_DrawItem);
            this.listBox2.SelectedIndexChanged += new System.EventHandler(this.listBox2_SelectedIndexChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.listBox1);
            this.groupBox3.Location = new System.Drawing.Point(6, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(6);
            this.groupBox3.Size = new System.Drawing.Size(318, 144);
            this.groupBox3.TabIndex = 10;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Processor Board Type";
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox1.HorizontalScrollbar = true;
            this.listBox1.Location = new System.Drawing.Point(6, 19);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(306, 108);
            this.listBox1.TabIndex = 3;
            this.listBox1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox1_DrawItem);
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(369, 216);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(110, 108);
            this.pictureBox1.TabIndex = 14;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.Window;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Location = new System.Drawing.Point(332, 342);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(188, 59);
            this.textBox1.TabIndex = 16;
            this.textBox1.Text = "Hardware configuration not compatible with current task configuration. If you continue, the current task configuration will be lost!";
            this.textBox1.Visible = false;
            // 
            // Hardware_Panel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.safetyMarginsGroupBox);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox5);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(534, 238);
            this.Name = "Hardware_Panel";
            this.Size = new System.Drawing.Size(534, 531);
            this.safetyMarginsGroupBox.ResumeLayout(false);
            this.safetyMarginsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txMarginNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rxMarginNumericUpDown)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox safetyMarginsGroupBox;
        private System.Windows.Forms.Button safetyMarginsResetButton;
        private System.Windows.Forms.Label txMicroSecondsLabel;
        private System.Windows.Forms.Label rxMicroSecondsLabel;
        private System.Windows.Forms.NumericUpDown txMarginNumericUpDown;
        private System.Windows.Forms.NumericUpDown rxMarginNumericUpDown;
        private System.Windows.Forms.Label txMarginLabel;
        private System.Windows.Forms.Label rxMarginLabel;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.ListBox listBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ListBox listBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox textBox1;
    }
}
