/*
 * Dialog that hosts an ElementSelectionPanel filling the client area above a bottom strip with a
 * single Close button. The image list and the parameter-changed callback are passed straight
 * through to the panel, and SetData asks the panel to load its data. Help is wired through a
 * HelpProvider that uses a topic-ID navigator.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;
using System;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class ElementSelectionDialog : Form
    {
        private IContainer components;
        private ElementSelectionPanel elementSelectionPanel1;
        private Panel panel1;
        private Button button1;
        internal HelpProvider helpProvider1;

        #region - Public
        /// <summary>
        /// Sets the image list
        /// </summary>
        public ImageList ImageList { set { elementSelectionPanel1.ImageList = value; } }

        /// <summary>
        /// Sets the delegate ParameterChangedFunction
        /// </summary>
        public ThreadStart ParameterChangedFunction { set { elementSelectionPanel1.ParameterChangedFunction = value; } } 
        #endregion

        #region - Properties

        #region - Public
        #endregion
        #endregion

        #region - Events

        #region - Public

        #region - Overridden
        #endregion
        #endregion
        #endregion

        #region - Methods

        #region - Private
        #endregion

        #region - Protected

        #region - Overridden
        /// <summary>
        /// Disposes the designer component container only on an explicit dispose, then lets the
        /// Form release its own controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #endregion

        #region - Public

        #region - Constructors
        /// <summary>
        /// Constructor to initialize the dialog
        /// </summary>
        public ElementSelectionDialog()
        {
            InitializeComponent();
        }
        #endregion
        /// <summary>
        /// Forwards to the panel; the dialog itself holds no element data.
        /// </summary>
        public void SetData()
        {
            elementSelectionPanel1.SetData();
        }

        #region - Overridden
        #endregion
        #endregion

        #endregion

        /// <summary>
        /// Layout is suspended while the controls are configured and resumed at the end. The Fill
        /// panel is added before the bottom-docked strip, so the strip takes its 38 pixels first
        /// and the panel takes the rest.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ElementSelectionDialog));
            this.panel1 = new Panel();
            this.button1 = new Button();
            this.helpProvider1 = new HelpProvider();
            this.elementSelectionPanel1 = new ElementSelectionPanel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button1);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 435);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(647, 38);
            this.panel1.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Location = new Point(12, 6);
            this.button1.Name = "button1";
            this.button1.Size = new Size(71, 27);
            this.button1.TabIndex = 0;
            this.button1.Text = "Close";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // elementSelectionPanel1
            // 
            this.elementSelectionPanel1.Dock = DockStyle.Fill;
            this.elementSelectionPanel1.Location = new Point(0, 0);
            this.elementSelectionPanel1.Name = "elementSelectionPanel1";
            this.elementSelectionPanel1.Size = new Size(647, 435);
            this.elementSelectionPanel1.TabIndex = 0;
            // 
            // ElementSelectionDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(647, 473);
            this.Controls.Add(this.elementSelectionPanel1);
            this.Controls.Add(this.panel1);
            this.helpProvider1.SetHelpKeyword(this, "458753");
            this.helpProvider1.SetHelpNavigator(this, HelpNavigator.TopicId);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new Size(513, 284);
            this.Name = "ElementSelectionDialog";
            this.helpProvider1.SetShowHelp(this, true);
            this.Text = "Element Selection";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The button sets no DialogResult, so when the dialog is shown modally, closing it
            // this way ends with DialogResult.Cancel.
            Close();
        }
        
    }
}
