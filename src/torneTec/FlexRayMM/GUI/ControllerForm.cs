/*
 * Shows a read-only dialog that lists each controller the hardware helper returns, one row per
 * controller, and compares the buffers the controllers offer with the buffers needed. The
 * constructor builds the controls, stores the helper and fills the list. The Update button refills
 * the list from the helper's current data, and Close closes the form. Most parameter reads go
 * through a typed accessor that falls back to the type's default value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.InternalDesign;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.GUI
{
    internal class ControllerForm : Form
    {
        #region Member variables

        /// <summary>
        /// Source of the controller and buffer lists. It is set once in the constructor and read on
        /// every refresh.
        /// </summary>
        private HardwareConfigurationHelper hardwareWrapper;

        #endregion

        #region Designer variables

        private IContainer components = null;
        private ListView ControllerListView;
        private ColumnHeader ControllerNameColumnHeader;
        private ColumnHeader ControllerTypeColumnHeader;
        private ColumnHeader ControllerBufferCountColumnHeader;
        private Label RequiredBCTexttlabel;
        private Label RequiredBCValueLabel;
        private Label AvailableBCTextLabel;
        private Label AvailableBCValueLabel;
        private Button CloseButton;
        private ColumnHeader ControllerUsedBufferCountColumnHeader;
        private ColumnHeader ControllerSyncColumnHeader;
        private ColumnHeader ControllerStartupColumnHeader;
        private Button UpdateButton;
        internal HelpProvider helpProvider1;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private ColumnHeader MembershipColumnHeader;

        #endregion

        #region Constuctor
        /// <summary>
        /// Constuctor.
        /// </summary>
        public ControllerForm(HardwareConfigurationHelper hardwareWrapper)
        {
            InitializeComponent();

            this.hardwareWrapper = hardwareWrapper;
            SynchronizeControllerList();
        }
        #endregion

        /// <summary>
        /// Clears and rebuilds the rows, summing each controller's BuffersNumber into the available
        /// count and using the number of buffer elements as the required count. For example,
        /// controllers with 8 and 16 buffers and 20 buffer elements show 24 available and 20
        /// required. When the buffer list is null, the required label keeps its previous text.
        /// </summary>
        private void SynchronizeControllerList()
        {
            ControllerListView.Items.Clear();
            
            uint bufferCount = 0;

            IList<IElement> controllerList = hardwareWrapper.HILControllers;
            if (controllerList != null)
            {
                foreach (IElement controller in controllerList)
                {
                    ControllerListView.Items.Add(CreateListViewItem(controller));
                    // The boxed value must be a uint here, because this cast does not fall back to
                    // zero the way GetParameter does.
                    bufferCount += (uint)controller.GetParameter("BuffersNumber").Value;
                }
            }

            AvailableBCValueLabel.Text = bufferCount.ToString();

            IList<IElement> bufferList = hardwareWrapper.HILBuffers;
            if (bufferList != null)
            {
                RequiredBCValueLabel.Text = bufferList.Count.ToString();
            }
        }
        
        /// <summary>
        /// Cell order must match the seven column headers added in InitializeComponent. The used
        /// count is the number of frame children of the controller.
        /// </summary>
        private ListViewItem CreateListViewItem(IElement Controller)
        {
            ESupportedCCType CCType = GetParameter<ESupportedCCType>(Controller, "CCType");
            uint bufferNumber = GetParameter<uint>(Controller, "BuffersNumber");
            int usedBufferNumber = Controller.GetChildren(EElementType.eFrame).Count;

            bool syncUsePKeySlot = GetParameter<bool>(Controller, "pKeySlotUsedForSync");
            bool startUpUsePKeySlot = GetParameter<bool>(Controller, "pKeySlotUsedForStartup");

            ListViewItem result = new ListViewItem(new string[] { Controller.ShortName,
                HardwareConfigurationHelper.EnumToString(CCType),
                bufferNumber.ToString(),
                usedBufferNumber.ToString(), 
                syncUsePKeySlot.ToString(), 
                startUpUsePKeySlot.ToString(),
                    GetMembershipString(Controller)});
            
            return result;
        }

        /// <summary>
        /// A membership of -1 is shown as "RX Pool". A missing or non-int value comes back from
        /// GetParameter as 0 and is shown as "0".
        /// </summary>
        private string GetMembershipString(IElement controller)
        {
            int result = GetParameter<int>(controller, "CCMembership");
            if (result != -1)
            {
                return result.ToString();
            }
            return "RX Pool";
        }

        /// <summary>
        /// Returns the value when it is a T and default(T) otherwise, so null or a mismatched type
        /// yields false, 0 or null instead of throwing.
        /// </summary>
        private T GetParameter<T>(IElement Controller, string Name)
        {
            object value = Controller.GetParameter(Name).Value;
            if (value is T)
            {
                return (T)value;
            }
            return default(T);
        }

        private void button3_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            SynchronizeControllerList();
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControllerForm));
            this.ControllerListView = new ListView();
            this.ControllerNameColumnHeader = new ColumnHeader();
            this.ControllerTypeColumnHeader = new ColumnHeader();
            this.ControllerBufferCountColumnHeader = new ColumnHeader();
            this.ControllerUsedBufferCountColumnHeader = new ColumnHeader();
            this.ControllerSyncColumnHeader = new ColumnHeader();
            this.ControllerStartupColumnHeader = new ColumnHeader();
            this.MembershipColumnHeader = new ColumnHeader();
            this.RequiredBCTexttlabel = new Label();
            this.RequiredBCValueLabel = new Label();
            this.AvailableBCTextLabel = new Label();
            this.AvailableBCValueLabel = new Label();
            this.CloseButton = new Button();
            this.UpdateButton = new Button();
            this.helpProvider1 = new HelpProvider();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.panel3 = new Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // ControllerListView
            // 
            this.ControllerListView.Columns.AddRange(new ColumnHeader[] {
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
            this.ControllerListView.Sorting = SortOrder.Ascending;
            this.ControllerListView.UseCompatibleStateImageBehavior = false;
            this.ControllerListView.View = View.Details;
            // 
            // column headers
            // 
            resources.ApplyResources(this.ControllerNameColumnHeader, "ControllerNameColumnHeader");
            resources.ApplyResources(this.ControllerTypeColumnHeader, "ControllerTypeColumnHeader");
            resources.ApplyResources(this.ControllerBufferCountColumnHeader, "ControllerBufferCountColumnHeader");
            resources.ApplyResources(this.ControllerUsedBufferCountColumnHeader, "ControllerUsedBufferCountColumnHeader");
            resources.ApplyResources(this.ControllerSyncColumnHeader, "ControllerSyncColumnHeader");
            resources.ApplyResources(this.ControllerStartupColumnHeader, "ControllerStartupColumnHeader");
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
            this.CloseButton.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.CloseButton, "CloseButton");
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new EventHandler(this.button3_Click);
            // 
            // UpdateButton
            // 
            resources.ApplyResources(this.UpdateButton, "UpdateButton");
            this.UpdateButton.Name = "UpdateButton";
            this.UpdateButton.UseVisualStyleBackColor = true;
            this.UpdateButton.Click += new EventHandler(this.button1_Click);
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
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.CloseButton;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.helpProvider1.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this, ((HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "ControllerForm";
            this.helpProvider1.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
