#region Usings

using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;

#endregion

namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView
{
    internal partial class ElementHandlerTreeView
    {
        private System.ComponentModel.IContainer components;
        private MultiSelectionTreeView multiSelectionTreeView1;
        private ContextMenuStrip TreeViewContextMenuStrip;
        private ToolStripMenuItem FolderToolStripMenuItem;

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
            this.components = new System.ComponentModel.Container();
            this.TreeViewContextMenuStrip = new ContextMenuStrip(this.components);
            this.FolderToolStripMenuItem = new ToolStripMenuItem();
            this.multiSelectionTreeView1 = new MultiSelectionTreeView();
            this.TreeViewContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // TreeViewContextMenuStrip
            // 
            this.TreeViewContextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.FolderToolStripMenuItem});
            this.TreeViewContextMenuStrip.Name = "contextMenuStrip1";
            this.TreeViewContextMenuStrip.Size = new System.Drawing.Size(136, 26);
            this.TreeViewContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.TreeViewContextMenuStrip_Opening);
            // 
            // FolderToolStripMenuItem
            // 
            this.FolderToolStripMenuItem.Name = "FolderToolStripMenuItem";
            this.FolderToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.FolderToolStripMenuItem.Text = "Expand All";
            this.FolderToolStripMenuItem.Click += new System.EventHandler(this.testToolStripMenuItem_Click);
            // 
            // multiSelectionTreeView1
            // 
            this.multiSelectionTreeView1.AllowDrop = true;
            this.multiSelectionTreeView1.ContextMenuStrip = this.TreeViewContextMenuStrip;
            this.multiSelectionTreeView1.Dock = DockStyle.Fill;
            this.multiSelectionTreeView1.Location = new System.Drawing.Point(0, 0);
            this.multiSelectionTreeView1.Name = "multiSelectionTreeView1";
            this.multiSelectionTreeView1.Size = new System.Drawing.Size(235, 265);
            this.multiSelectionTreeView1.TabIndex = 0;
            this.multiSelectionTreeView1.KeyUp += new KeyEventHandler(this.multiSelectionTreeView1_KeyUp);
            this.multiSelectionTreeView1.KeyDown += new KeyEventHandler(this.multiSelectionTreeView1_KeyDown);
            // 
            // ElementHandlerTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.multiSelectionTreeView1);
            this.Name = "ElementHandlerTreeView";
            this.Size = new System.Drawing.Size(235, 265);
            this.TreeViewContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
