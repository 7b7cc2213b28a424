using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using System.Reflection;
using System.Globalization;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    /// <summary>
    /// Represents a form which shows information about this application
    /// </summary>
    internal class AboutForm : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AboutForm"/> class.
        /// </summary>
        internal AboutForm()
        {
            // Must run first: label1–label3, the group boxes and listBox1 are only created here,
            // so touching them earlier would throw a NullReferenceException.
            this.InitializeComponent();

            if (InternalDesign.Tools.Helper.CheckAddress(null))
            {
                torneTec.Common.DSSecureInit.DSCSecureInit4 initializer = new torneTec.Common.DSSecureInit.DSCSecureInit4();
                initializer.DS4656(new string[] { PlaceSupporter.DefaultPlaceSupporter.Address }, 0);
                // The result of DS1943 picks the label text: -1 gives Strings.PlaceEver; zero or
                // more is passed as the single format argument to Strings.PlaceNotEver; any other
                // negative value falls through to Strings.PlaceNothing.
                int days = initializer.DS1943(0);
                if (days == -1)
                {
                    this.label3.Text = Strings.PlaceEver;
                }
                else if (days >= 0)
                {
                    StringBuilder text = new StringBuilder();
                    // The count is formatted with the UI culture, so digit grouping follows the
                    // user's display language.
                    text.AppendFormat(CultureInfo.CurrentUICulture, Strings.PlaceNotEver, days);
                    this.label3.Text = text.ToString();
                }
                else
                {
                    this.label3.Text = Strings.PlaceNothing;
                }
            }
            else
            {
                // When CheckAddress fails, the DSCSecureInit4 calls are skipped and the same text
                // as the negative branch is shown.
                this.label3.Text = Strings.PlaceNothing;
            }

            // For example, product "X" with version "2.1" gives "X " followed by Strings.Version
            // and then "2.1".
            this.label1.Text = string.Format("{0} {1} {2}", Application.ProductName, Strings.Version, Application.ProductVersion);

            AssemblyCopyrightAttribute copyright = Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyCopyrightAttribute)) as AssemblyCopyrightAttribute;
            this.label2.Text = copyright.Copyright;
            // Both group boxes take the width of flowLayoutPanel1 and keep their own heights, so
            // all three blocks have the same width.
            this.groupBox1.Size = new Size(this.flowLayoutPanel1.Size.Width, this.groupBox1.Size.Height);
            this.groupBox2.Size = new Size(this.flowLayoutPanel1.Size.Width, this.groupBox2.Size.Height);

            this.listBox1.Items.Clear();
            // listBox1.Sorted is true, so the order of GetAssemblies does not affect the displayed
            // order.
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (this.IsTORNETECAssembly(asm))
                {
                    AssemblyName asmName = new AssemblyName(asm.FullName);
                    this.listBox1.Items.Add(asmName.Name + " (" + asmName.Version.ToString() + ")");
                }
            }
        }

        /// <summary>
        /// Checks the given <see cref="Assembly"/> if it is a TORNETEC assembly.
        /// </summary>
        /// <param name="assembly">The reference to the assembly to check.</param>
        /// <returns><c>true</c>if the assembly is a torneTec assembly - otherwise <c>false</c>.</returns>
        private bool IsTORNETECAssembly(Assembly assembly)
        {
            AssemblyCompanyAttribute company = Attribute.GetCustomAttribute(assembly, typeof(AssemblyCompanyAttribute)) as AssemblyCompanyAttribute;
            // Assemblies without a company attribute are rejected, and the ToUpper call makes the
            // match ignore case.
            return ((company != null) && (company.Company.ToUpper().Contains("TORNETEC")));
        }

        /// <summary>
        /// Releases all unmanaged resources and optionally releases the managed resources that are used by <see cref="T:System.Windows.Forms.Form"/>.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit Dispose, not when disposing is false.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private PictureBox pictureBox1;
        private Label label1;
        private Label label2;
        private Button OkButton;
        private GroupBox groupBox1;
        private Label label3;
        private GroupBox groupBox2;
        private ListBox listBox1;
        private Panel panel1;
        private FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AboutForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.OkButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.OkButton, "OkButton");
            this.OkButton.Name = "OkButton";
            this.OkButton.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.listBox1);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // listBox1
            // 
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Name = "listBox1";
            this.listBox1.Sorted = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.MinimumSize = new System.Drawing.Size(250, 0);
            this.panel1.Name = "panel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.pictureBox1);
            this.flowLayoutPanel1.Controls.Add(this.panel1);
            this.flowLayoutPanel1.Controls.Add(this.OkButton);
            this.flowLayoutPanel1.MinimumSize = new System.Drawing.Size(376, 57);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // AboutForm
            // 
            this.AcceptButton = this.OkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.OkButton;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
