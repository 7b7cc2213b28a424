/*
 * Lists messages from a message provider and shows per-priority counts on three toggle buttons.
 * Messages reach Provider_NewMessageReceived both from the provider's NewMessageReceived event and
 * from Rebuild, which replays AllMessages. Only priorities in Filter are listed, while the counts
 * always come from the provider. Toggling a button adds or removes its priority from Filter and
 * rebuilds the list. When no provider is set, a NullMessageProvider is held instead, so m_Provider
 * is never null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using System.Threading;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    class MessageManagerViewer : UserControl
    {
        /// <summary>
        /// Last counts written to the buttons; starting at -1 makes the first refresh write text
        /// for any real count.
        /// </summary>
        int CurrentErrorCount = -1;
        int CurrentWarningCount = -1;
        int CurrentInformationCount = -1;

        private IMessageManagerMessageProvider m_Provider;
        public MessageManagerViewer()
        {
            InitializeComponent();
            //enables the double buffering - for no flickering.
            this.DoubleBuffered = true;
            // Each button's Tag holds the priority it filters and counts.
            toolStripButton1.Tag = MessagePriority.Error;
            toolStripButton2.Tag = MessagePriority.Warning;
            toolStripButton3.Tag = MessagePriority.Information;
            
            m_Provider = new NullMessageProvider();
            SetButtonPriorityCount();
            // All three priorities start enabled, matching the buttons, which the designer code
            // creates checked.
            Filter = new List<MessagePriority>();
            Filter.Add(MessagePriority.Error);
            Filter.Add(MessagePriority.Information);
            Filter.Add(MessagePriority.Warning);

        }
        public ICollection<MessagePriority> Filter { get; private set; }
        public IMessageManagerMessageProvider MessageProvider

        {
            get
            {
                // The internal NullMessageProvider is reported as null.
                if (m_Provider is NullMessageProvider)
                {
                    return null;
                }
                return m_Provider;   
            }

            set
            {
                if (m_Provider != value)
                {
                    // The old provider is unsubscribed before the new one is attached; setting a
                    // provider does not rebuild the list.
                    m_Provider.NewMessageReceived -= Provider_NewMessageReceived;
                    if (value != null)
                    {
                        m_Provider = value;
                    }
                    else
                    {
                        m_Provider = new NullMessageProvider();
                    }

                    m_Provider.NewMessageReceived += Provider_NewMessageReceived;
                }
            }
        }

        private void Rebuild()
        {
            // Every message goes through the normal handler, so filtering, coloring and count
            // updates match live messages.
            listView1.BeginUpdate();
            listView1.Items.Clear();
            foreach (var item in m_Provider.AllMessages)
            {
                Provider_NewMessageReceived(item);
            }
            listView1.EndUpdate();
        }

        /// <summary>
        /// May run on the provider's thread. The ListView insertion and the count update are
        /// marshalled to the UI thread.
        /// </summary>
        void Provider_NewMessageReceived(IMessage Message)
        {
            // Filtered-out messages are not listed but still refresh the counts below.
            if (Filter.Contains(Message.Priority))
            {
                // Image index 0 is the information icon; errors and warnings switch to 2 and 1
                // below.
                ListViewItem Item = new ListViewItem(new string[] { "", Message.SendingTimeText, Message.MessageText }, 0);

                if (Message.Priority == MessagePriority.Error)
                {
                    Item.ForeColor = System.Drawing.Color.Red;
                    Item.ImageIndex = 2;
                }
                else if (Message.Priority == MessagePriority.Warning)
                {
                    Item.ForeColor = System.Drawing.Color.Blue;
                    Item.ImageIndex = 1;

                }
                Item.ToolTipText = Message.PriorityText;

                // Only the list insertion is invoked on the UI thread; the item itself is built on
                // the calling thread.
                if (listView1.InvokeRequired)
                {
                    listView1.Invoke(new ThreadStart(
                        delegate()
                        {
                            listView1.Items.Add(Item).EnsureVisible();
                        }
                    ));
                }
                else
                {
                    listView1.Items.Add(Item).EnsureVisible();
                }

            }

            if (toolStrip1.InvokeRequired)
            {
                toolStrip1.Invoke(new ThreadStart(SetButtonPriorityCount));
            }
            else
            {
                SetButtonPriorityCount();
            }
        }

        /// <summary>
        /// Runs on the UI thread, either directly or through Invoke, since it writes button text.
        /// </summary>
        private void SetButtonPriorityCount()
        {
            CurrentErrorCount = SetButtonTextIfNecessary(toolStripButton1, CurrentErrorCount);
            CurrentWarningCount = SetButtonTextIfNecessary(toolStripButton2, CurrentWarningCount);
            CurrentInformationCount = SetButtonTextIfNecessary(toolStripButton3, CurrentInformationCount);
        }

        private int SetButtonTextIfNecessary(ToolStripButton Button, int CurrentCount)
        {
            int ItemCount = m_Provider.GetMessagePriorityCount((MessagePriority)Button.Tag);
            // Text is rewritten only when the count has changed.
            if (ItemCount != CurrentCount)
            {
                CurrentCount = ItemCount;

                StringBuilder Sb;
                // Text up to the first space is kept and the count is appended, so 'Errors (3)'
                // becomes 'Errors (5)'; a label with no space gets ' (5)' added to the whole text.
                int i = Button.Text.IndexOf(' ');

                if (i > -1)
                {
                    Sb = new StringBuilder(Button.Text.Substring(0, i));
                }
                else
                {
                    Sb = new StringBuilder(Button.Text);
                }

                Sb.AppendFormat(" ({0})", ItemCount);

                Button.Text = Sb.ToString();
            }
            return CurrentCount;
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageManagerViewer));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.listView1 = new System.Windows.Forms.ListView();
            this.iconColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.timeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.descriptionColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripSeparator1,
            this.toolStripButton2,
            this.toolStripSeparator2,
            this.toolStripButton3});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Click += new System.EventHandler(this.toolStrip1_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Checked = true;
            this.toolStripButton1.CheckOnClick = true;
            this.toolStripButton1.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.Checked = true;
            this.toolStripButton2.CheckOnClick = true;
            this.toolStripButton2.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.Checked = true;
            this.toolStripButton3.CheckOnClick = true;
            this.toolStripButton3.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.toolStripButton3, "toolStripButton3");
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton_Click);
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.iconColumnHeader,
            this.timeColumnHeader,
            this.descriptionColumnHeader});
            this.listView1.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.ShowItemToolTips = true;
            this.listView1.SmallImageList = this.imageList1;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // iconColumnHeader
            // 
            resources.ApplyResources(this.iconColumnHeader, "iconColumnHeader");
            // 
            // timeColumnHeader
            // 
            resources.ApplyResources(this.timeColumnHeader, "timeColumnHeader");
            // 
            // descriptionColumnHeader
            // 
            resources.ApplyResources(this.descriptionColumnHeader, "descriptionColumnHeader");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            resources.ApplyResources(this.clearToolStripMenuItem, "clearToolStripMenuItem");
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // imageList1
            // 
            this.imageList1.Images.AddStrip((System.Drawing.Image)resources.GetObject("imageList1.ImageStrip"));
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList1.Images.SetKeyName(0, "Information.bmp");
            this.imageList1.Images.SetKeyName(1, "warning.bmp");
            this.imageList1.Images.SetKeyName(2, "CriticalError.bmp");
            // 
            // MessageManagerViewer
            // 
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "MessageManagerViewer";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.MessageManagerViewer_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem clearToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ColumnHeader iconColumnHeader;
        private System.Windows.Forms.ColumnHeader timeColumnHeader;
        private System.Windows.Forms.ColumnHeader descriptionColumnHeader;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

        #region GUI_Events
        private void toolStripButton_Click(object sender, EventArgs e)
        {
            ToolStripButton Button = (ToolStripButton)sender;
            // CheckOnClick has already toggled Checked when Click fires, so the filter follows the
            // new state.
            if (Button.Checked)
            {
                Filter.Add((MessagePriority)Button.Tag);
            }
            else
            {
                Filter.Remove((MessagePriority)Button.Tag);
            }
            Rebuild();

        }

        #endregion

        void toolStrip1_Click(object sender, EventArgs e)
        {
            // Clicking the toolbar moves focus to this control.
            this.Focus();
        }

        void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ((IMessageManagerController)m_Provider).ClearAllMessages();
            // After the provider clears its messages, the list and counts are reset here.
            listView1.Items.Clear();
            SetButtonPriorityCount();
        }

        void MessageManagerViewer_Load(object sender, EventArgs e)
        {
            // Refills the list with every message; those that arrived after the provider was set
            // are already listed and would otherwise show twice.
            Rebuild();
        }

        #endregion
    }
}
