#region Using Directives

using System;
using System.Windows.Forms;


#endregion

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    /// <summary>
    /// Form to enter and activate a filter criteria for short names.
    /// </summary>
    internal partial class ShortNameFilterForm : Form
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.activateButton = new System.Windows.Forms.Button();
            this.deactivateButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.textSearchConfigurationPanel1 = new torneTec.FlexRayMM.GUI.InternalDesign.Controls.TextSearchConfigurationPanel();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 72);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(246, 0);
            this.panel1.TabIndex = 1;
            this.panel1.Visible = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.activateButton);
            this.flowLayoutPanel1.Controls.Add(this.deactivateButton);
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 72);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(246, 30);
            this.flowLayoutPanel1.TabIndex = 2;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // activateButton
            // 
            this.activateButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.activateButton.Enabled = false;
            this.activateButton.Location = new System.Drawing.Point(3, 3);
            this.activateButton.Name = "activateButton";
            this.activateButton.Size = new System.Drawing.Size(71, 23);
            this.activateButton.TabIndex = 0;
            this.activateButton.Text = "Activate";
            this.activateButton.UseVisualStyleBackColor = true;
            this.activateButton.Click += new System.EventHandler(this.activateButton_Click);
            // 
            // deactivateButton
            // 
            this.deactivateButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.deactivateButton.Location = new System.Drawing.Point(80, 3);
            this.deactivateButton.Name = "deactivateButton";
            this.deactivateButton.Size = new System.Drawing.Size(75, 23);
            this.deactivateButton.TabIndex = 2;
            this.deactivateButton.Text = "Deactivate";
            this.deactivateButton.UseVisualStyleBackColor = true;
            this.deactivateButton.Click += new System.EventHandler(this.deactivateButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(161, 3);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // textSearchConfigurationPanel1
            // 
            this.textSearchConfigurationPanel1.AutoSize = true;
            this.textSearchConfigurationPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.textSearchConfigurationPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.textSearchConfigurationPanel1.Location = new System.Drawing.Point(0, 0);
            this.textSearchConfigurationPanel1.Name = "textSearchConfigurationPanel1";
            this.textSearchConfigurationPanel1.Padding = new System.Windows.Forms.Padding(5);
            this.textSearchConfigurationPanel1.PatternText = "";
            this.textSearchConfigurationPanel1.SelectedSearchMethod = torneTec.FlexRayMM.GUI.InternalDesign.Controls.SearchMethod.Wildcards;
            this.textSearchConfigurationPanel1.ShowAlgorithmConfiguration = false;
            this.textSearchConfigurationPanel1.ShowMatchCase = true;
            this.textSearchConfigurationPanel1.Size = new System.Drawing.Size(246, 72);
            this.textSearchConfigurationPanel1.TabIndex = 0;
            this.textSearchConfigurationPanel1.PatternTextChanged += new System.EventHandler(this.textSearchConfigurationPanel1_PatternTextChanged);
            // 
            // ShortNameFilterForm
            // 
            this.AcceptButton = this.activateButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(246, 102);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.textSearchConfigurationPanel1);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(254, 129);
            this.Name = "ShortNameFilterForm";
            this.ShowIcon = false;
            this.Text = "Short Name Filter";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private TextSearchConfigurationPanel textSearchConfigurationPanel1;
        private Panel panel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button activateButton;
        private Button cancelButton;
        private Button deactivateButton;
    }
}
