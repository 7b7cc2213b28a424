namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class MessageViewerWindow : torneTec.FlexRayMM.GUI.InternalDesign.Controls.InnerWindow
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

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageViewerWindow));
            this.messageManagerViewer1 = new MessageManagerViewer();
            this.SuspendLayout();
            // 
            // messageManagerViewer1
            // 
            resources.ApplyResources(this.messageManagerViewer1, "messageManagerViewer1");
            this.messageManagerViewer1.MessageProvider = null;
            this.messageManagerViewer1.Name = "messageManagerViewer1";
            // 
            // MessageViewerWindow
            // 
            resources.ApplyResources(this, "$this");
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Controls.Add(this.messageManagerViewer1);
            this.Name = "MessageViewerWindow";
            this.Controls.SetChildIndex(this.messageManagerViewer1, 0);
            this.ResumeLayout(false);

        }

        #endregion

        #region private variables

        private MessageManagerViewer messageManagerViewer1;

        #endregion

        #region properties

        public torneTec.FlexRayMM.MessageManager.Interfaces.IMessageManagerMessageProvider MessageProvider
        {
            set { messageManagerViewer1.MessageProvider = value; }
            get { return messageManagerViewer1.MessageProvider; }
        }

        #endregion

        #region constructor / destructor

        public MessageViewerWindow()
        {
            InitializeComponent();
        }

        #endregion
    }
}
