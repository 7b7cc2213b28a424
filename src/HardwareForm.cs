/*
 * Shows a dialog for choosing a processor board type, then an IO board type offered for it, then a
 * controller module offered for both, plus RX and TX slot safety margin factors. The three list
 * boxes cascade: changing an upstream selection refills the lists below it and rechecks whether OK
 * can be enabled. OK is enabled only when all three lists have a selection and the helper reports
 * GST placing possible for that combination. Items for which placing is not possible are
 * owner-drawn in grey. Margin factors are written to the helper as soon as a spinner changes, so
 * Cancel restores the values captured at construction, while OK writes only the board selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.MessageManager.Interfaces;
namespace torneTec.FlexRayMM.GUI.InternalDesign {
    /// <summary>
    /// Holds no selection state of its own: the list boxes' SelectedItem values are the current
    /// choice, and the helper holds the margin factors.
    /// </summary>
    internal class HardwareForm : Form {
        private HardwareConfigurationHelper hardware;
        /// <summary>
        /// Delegate used to report an incomplete selection when Detail is pressed.
        /// </summary>
        private SendMessage sendMessage;
        /// <summary>
        /// Margin factors as they were when the dialog opened; Cancel writes them back because the
        /// spinners update the helper immediately.
        /// </summary>
        private double initRxSafetyMarginFactor;
        private double initTxSafetyMarginFactor;
        private IContainer components;
        private GroupBox groupBox1;
        private Button OkButton;
        private Button CancelButton2;
        private ListBox listBox1;
        internal HelpProvider helpProvider1;
        private GroupBox groupBox3;
        private ListBox listBox3;
        private Button DetailButton;
        private Panel panel1;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private GroupBox groupBox2;
        private ListBox listBox2;
        private GroupBox safetyMarginsGroupBox;
        private NumericUpDown txMarginNumericUpDown;
        private NumericUpDown rxMarginNumericUpDown;
        private Label txMarginLabel;
        private Label rxMarginLabel;
        private Label txMicroSecondsLabel;
        private Label rxMicroSecondsLabel;
        private Button safetyMarginsResetButton;
        private Panel panel2;
        public HardwareForm(HardwareConfigurationHelper hardwareWrapper, SendMessage sendMessage) {
            this.InitializeComponent();
            // Splitter minimum sizes are set here rather than in InitializeComponent, before any
            // list content exists.
            this.setSplitterPanel(this.splitContainer2, 140, 140);
            this.setSplitterPanel(this.splitContainer1, 140, 280);
            this.hardware = hardwareWrapper;
            this.sendMessage = sendMessage;
            // Order matters: each Init method reads the selection of the list before it. Filling
            // listBox1 with a preselected item already raises SelectedIndexChanged, which cascades
            // once; these calls then refill the lower lists again.
            this.InitProcessorBoardTypeListBox();
            this.InitIOBoardTypeListBox();
            this.InitControllerModuleListBox();
            // Captured before InitSafetyMarginControls, because setting the spinner values can
            // raise ValueChanged, which writes back to the helper.
            this.initRxSafetyMarginFactor = this.hardware.RXSlotSafetyMarginFactor;
            this.initTxSafetyMarginFactor = this.hardware.TXSlotSafetyMarginFactor;
            this.InitSafetyMarginControls();
            // Needed because the Init calls above may leave some list without a selection, and the
            // event-driven cascade may not have run.
            this.SetOkButtonEnableState();
        }
        private void setSplitterPanel(SplitContainer splitContainer, int panel1MinSize, int panel2MinSize) {
            splitContainer.Panel1MinSize = panel1MinSize;
            splitContainer.Panel2MinSize = panel2MinSize;
        }
        private void InitProcessorBoardTypeListBox() {
            this.listBox1.Items.Clear();
            // Reset because drawItem only ever grows HorizontalExtent; without this, a long item
            // from an earlier fill would keep the scroll range too wide.
            this.listBox1.HorizontalExtent = 0;
            HardwareForm.FillListBox(this.listBox1, this.hardware.GetAvailableProcessorBoardTypes(), this.hardware.UsedProcessorBoardType);
        }
        private void InitIOBoardTypeListBox() {
            this.listBox2.Items.Clear();
            this.listBox2.HorizontalExtent = 0;
            // With no processor board selected, the IO list stays empty, and so does the
            // controller list below it.
            string processorBoardType = this.listBox1.SelectedItem as string;
            if (processorBoardType != null) {
                HardwareForm.FillListBox(this.listBox2, this.hardware.GetAvailableIOBoardTypes(processorBoardType), this.hardware.UsedIOBoardType);
            }
        }
        private void InitControllerModuleListBox() {
            this.listBox3.Items.Clear();
            this.listBox3.HorizontalExtent = 0;
            string processorBoardType = this.listBox1.SelectedItem as string;
            string ioBoardType = this.listBox2.SelectedItem as string;
            if (processorBoardType != null && ioBoardType != null) {
                HardwareForm.FillListBox(this.listBox3, this.hardware.GetAvailableControllerModules(processorBoardType, ioBoardType), this.hardware.UsedControllerModule);
            }
        }
        private void InitSafetyMarginControls() {
            double maximumSafetyMarginFactor = this.hardware.MaximumSlotSafetyMarginFactor;
            // Maximum is set before Value, since a NumericUpDown throws
            // ArgumentOutOfRangeException for a Value above its Maximum.
            this.rxMarginNumericUpDown.Maximum = Convert.ToDecimal(maximumSafetyMarginFactor);
            this.txMarginNumericUpDown.Maximum = Convert.ToDecimal(maximumSafetyMarginFactor);
            this.rxMarginNumericUpDown.Value = Convert.ToDecimal(this.hardware.RXSlotSafetyMarginFactor);
            this.txMarginNumericUpDown.Value = Convert.ToDecimal(this.hardware.TXSlotSafetyMarginFactor);
        }
        private void OkButton_Click(object sender, EventArgs e) {
            // Starts as Yes so a compatible configuration is applied without asking the user.
            DialogResult dialogResult = DialogResult.Yes;
            if (!this.IsTaskConfigurationCompatibleWithCurrentHardwareConfiguration()) {
                // The default button is No, so pressing Enter on the warning keeps the dialog open
                // without applying anything.
                dialogResult = MessageBox.Show(this.GetCurrentHardwareChangingQuestionText(), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
            if (dialogResult == DialogResult.Yes) {
                // Only the board selection is stored here; the margin factors were already written
                // while the spinners changed.
                this.hardware.SetHardwareConfiguration(this.SelectedProcessorBoardType, this.SelectedIOBoardType, this.SelectedControllerModule);
                base.Close();
            }
        }
        private bool IsTaskConfigurationCompatibleWithCurrentHardwareConfiguration() {
            return this.hardware.IsTaskConfigurationCompatibleWithHardwareConfiguration(this.SelectedProcessorBoardType, this.SelectedIOBoardType, this.SelectedControllerModule);
        }
        private string GetCurrentHardwareChangingQuestionText() {
            return string.Format(Strings.HardwareChangingQuestionText, this.SelectedProcessorBoardType, this.SelectedIOBoardType, this.SelectedControllerModule);
        }
        private void CancelButton2_Click(object sender, EventArgs e) {
            this.hardware.RXSlotSafetyMarginFactor = this.initRxSafetyMarginFactor;
            this.hardware.TXSlotSafetyMarginFactor = this.initTxSafetyMarginFactor;
            // Also reached by Escape, since InitializeComponent makes this button the form's
            // CancelButton.
            base.Close();
        }
        private void OkButton_EnabledChanged(object sender, EventArgs e) {
            // Detail is available exactly when OK is not, so the user can ask for details on a
            // configuration that cannot be accepted.
            this.DetailButton.Enabled = !(sender as Button).Enabled;
        }
        private void DetailButton_Click(object sender, EventArgs e) {
            if (this.IsHardwareConfigurationComplete()) {
                this.hardware.SendDetailedInformationAboutHardwareConfigurationToMessageManager(this.listBox1.SelectedItem as string, this.listBox2.SelectedItem as string, this.listBox3.SelectedItem as string);
                return;
            }
            // No details can be given without all three parts, so an error message names the
            // missing part instead.
            this.sendMessage(this.GetIncompleteConfigurationMessageId(), MessagePriority.Error, this, null);
        }
        /// <summary>
        /// Checked from left to right, so only the first missing selection is reported: with
        /// nothing selected at all, the processor board message is returned.
        /// </summary>
        private MessageIDList GetIncompleteConfigurationMessageId() {
            if (this.listBox1.SelectedItem == null) {
                return MessageIDList.NoProcessorBoardTypeSelected;
            }
            if (this.listBox2.SelectedItem == null) {
                return MessageIDList.NoIOBoardTypeSelected;
            }
            return MessageIDList.NoControllerModuleSelected;
        }
        private bool IsHardwareConfigurationComplete() {
            string selectedProcessorBoardType = this.SelectedProcessorBoardType;
            string selectedIOBoardType = this.SelectedIOBoardType;
            string selectedControllerModule = this.SelectedControllerModule;
            return selectedProcessorBoardType != null && selectedIOBoardType != null && selectedControllerModule != null;
        }
        private string SelectedControllerModule {
            get {
                return this.listBox3.SelectedItem as string;
            }
        }
        private string SelectedIOBoardType {
            get {
                return this.listBox2.SelectedItem as string;
            }
        }
        private string SelectedProcessorBoardType {
            get {
                return this.listBox1.SelectedItem as string;
            }
        }
        private void resetToDefault_Click(object sender, EventArgs e) {
            try {
                // A rejected reset is ignored; the controls are reloaded from whatever values the
                // helper holds either way.
                this.hardware.ResetSafetyMargins();
            } catch (ArgumentOutOfRangeException) {
            }
            this.InitSafetyMarginControls();
        }
        private void listBox1_SelectedIndexChanged(object sender, EventArgs e) {
            this.InitIOBoardTypeListBox();
            this.InitControllerModuleListBox();
            // listBox1 changes invalidate both lower lists, so both are rebuilt before OK is
            // re-evaluated.
            this.SetOkButtonEnableState();
        }
        private void listBox2_SelectedIndexChanged(object sender, EventArgs e) {
            this.InitControllerModuleListBox();
            this.SetOkButtonEnableState();
        }
        private void listBox3_SelectedIndexChanged(object sender, EventArgs e) {
            this.SetOkButtonEnableState();
        }
        private void rxMarginNumericUpDown_ValueChanged(object sender, EventArgs e) {
            try {
                // The helper may reject the value with ArgumentOutOfRangeException; the µs label
                // is only updated after the value has been accepted.
                this.hardware.RXSlotSafetyMarginFactor = Convert.ToDouble(this.rxMarginNumericUpDown.Value);
                this.SetMicroSecondsLabel(this.rxMarginNumericUpDown, this.rxMicroSecondsLabel);
            } catch (ArgumentOutOfRangeException) {
                // Puts the spinner back to the helper's accepted value. This raises ValueChanged
                // again, but that value is accepted, so it does not loop.
                this.rxMarginNumericUpDown.Value = Convert.ToDecimal(this.hardware.RXSlotSafetyMarginFactor);
            }
        }
        private void txMarginNumericUpDown_ValueChanged(object sender, EventArgs e) {
            try {
                this.hardware.TXSlotSafetyMarginFactor = Convert.ToDouble(this.txMarginNumericUpDown.Value);
                this.SetMicroSecondsLabel(this.txMarginNumericUpDown, this.txMicroSecondsLabel);
            } catch (ArgumentOutOfRangeException) {
                this.txMarginNumericUpDown.Value = Convert.ToDecimal(this.hardware.TXSlotSafetyMarginFactor);
            }
        }
        private void SetOkButtonEnableState() {
            string processorBoardType = this.listBox1.SelectedItem as string;
            string ioBoardType = this.listBox2.SelectedItem as string;
            string controllerModule = this.listBox3.SelectedItem as string;
            // Short-circuit evaluation means the helper is queried only once all three lists have
            // a selection.
            if (processorBoardType != null && ioBoardType != null && controllerModule != null && this.hardware.IsGSTPlacingPossibleForHardwareConfiguration(processorBoardType, ioBoardType, controllerModule)) {
                this.OkButton.Enabled = true;
                return;
            }
            this.OkButton.Enabled = false;
        }
        /// <summary>
        /// Adds items in enumeration order and selects any item equal to selectedItem. With
        /// duplicates the last match wins; with no match the list is left without a selection. For
        /// example, items A, B, C with "B" select index 1, and that selection raises
        /// SelectedIndexChanged while the list is still being filled.
        /// </summary>
        private static void FillListBox(ListBox listBox, IEnumerable<string> items, string selectedItem) {
            int index = 0;
            foreach (string current in items) {
                listBox.Items.Add(current);
                if (current.Equals(selectedItem)) {
                    listBox.SelectedIndex = index;
                }
                index++;
            }
        }
        private void SetMicroSecondsLabel(NumericUpDown slotNumericUpDown, Label microSecondsLabel) {
            // Shows up to three decimals with trailing zeros dropped: 12.3456 gives "= 12.346 µs"
            // and 5 gives "= 5 µs".
            microSecondsLabel.Text = string.Format("= {0:0.###} µs", this.hardware.GetMicroSeconds(Convert.ToDouble(slotNumericUpDown.Value)));
        }
        private void listBox1_DrawItem(object sender, DrawItemEventArgs e) {
            // DrawItem is raised with index -1 for an empty list, which has no item to draw.
            if (e.Index < 0) {
                return;
            }
            string processorBoardType = (sender as ListBox).Items[e.Index] as string;
            this.drawItem(sender, e, this.hardware.IsGSTPlacingPossibleForProcessorBoardType(processorBoardType));
        }
        private void listBox2_DrawItem(object sender, DrawItemEventArgs e) {
            if (e.Index < 0) {
                return;
            }
            string ioBoardType = (sender as ListBox).Items[e.Index] as string;
            // Whether an IO board is greyed depends on the processor board currently selected in
            // listBox1.
            this.drawItem(sender, e, this.hardware.IsGSTPlacingPossibleForProcessorAndIOBoardType(this.listBox1.SelectedItem as string, ioBoardType));
        }
        private void listBox3_DrawItem(object sender, DrawItemEventArgs e) {
            if (e.Index < 0) {
                return;
            }
            string controllerModule = (sender as ListBox).Items[e.Index] as string;
            // Greying of controller modules depends on the selections in both upper lists.
            this.drawItem(sender, e, this.hardware.IsGSTPlacingPossibleForHardwareConfiguration(this.listBox1.SelectedItem as string, this.listBox2.SelectedItem as string, controllerModule));
        }
        /// <summary>
        /// Unusable items are grey even when selected. Selected usable items use the highlight text
        /// colour, and other usable items use the normal foreground colour.
        /// </summary>
        private void drawItem(object sender, DrawItemEventArgs e, bool isGSTPlacingPossible) {
            e.DrawBackground();
            Brush brush;
            if (isGSTPlacingPossible) {
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
                    brush = new SolidBrush(SystemColors.HighlightText);
                } else {
                    brush = new SolidBrush(e.ForeColor);
                }
            } else {
                brush = new SolidBrush(SystemColors.GrayText);
            }
            ListBox listBox = sender as ListBox;
            // e.Index is used without a check here; ListBox raises DrawItem with -1 when it is
            // empty, and the DrawItem handlers skip that case before calling this method.
            RectangleF layoutRectangle = new RectangleF(e.Bounds.Location, e.Graphics.MeasureString(listBox.Items[e.Index] as string, e.Font));
            e.Graphics.DrawString(listBox.Items[e.Index] as string, e.Font, brush, layoutRectangle);
            // Grows HorizontalExtent to the right edge of the widest text drawn so far, so the
            // horizontal scroll bar can reach it. For example, text measured 87.4 wide at left 0
            // gives an extent of 87.
            listBox.HorizontalExtent = Math.Max(listBox.HorizontalExtent, (int)(layoutRectangle.Left + layoutRectangle.Width));
        }
        protected override void Dispose(bool disposing) {
            // Disposes the designer-created components, such as the help provider, before the base
            // form disposes the controls.
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the layout, with most sizes and texts taken from resources, and wires the list
        /// boxes to owner drawing and selection handlers. It also makes OkButton and CancelButton2
        /// the form's Enter and Escape buttons.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HardwareForm));
            this.splitContainer1 = new SplitContainer();
            this.groupBox1 = new GroupBox();
            this.listBox1 = new ListBox();
            this.splitContainer2 = new SplitContainer();
            this.groupBox2 = new GroupBox();
            this.listBox2 = new ListBox();
            this.groupBox3 = new GroupBox();
            this.listBox3 = new ListBox();
            this.OkButton = new Button();
            this.CancelButton2 = new Button();
            this.helpProvider1 = new HelpProvider();
            this.txMarginLabel = new Label();
            this.txMarginNumericUpDown = new NumericUpDown();
            this.txMicroSecondsLabel = new Label();
            this.DetailButton = new Button();
            this.panel1 = new Panel();
            this.safetyMarginsGroupBox = new GroupBox();
            this.safetyMarginsResetButton = new Button();
            this.rxMicroSecondsLabel = new Label();
            this.rxMarginNumericUpDown = new NumericUpDown();
            this.rxMarginLabel = new Label();
            this.panel2 = new Panel();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((ISupportInitialize)this.txMarginNumericUpDown).BeginInit();
            this.panel1.SuspendLayout();
            this.safetyMarginsGroupBox.SuspendLayout();
            ((ISupportInitialize)this.rxMarginNumericUpDown).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // splitContainer1
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            // groupBox1
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.listBox1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // listBox1
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.DrawMode = DrawMode.OwnerDrawFixed;
            this.listBox1.Name = "listBox1";
            this.listBox1.DrawItem += new DrawItemEventHandler(this.listBox1_DrawItem);
            this.listBox1.SelectedIndexChanged += new EventHandler(this.listBox1_SelectedIndexChanged);
            // splitContainer2
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add(this.groupBox2);
            this.splitContainer2.Panel2.Controls.Add(this.groupBox3);
            // groupBox2
            this.groupBox2.Controls.Add(this.listBox2);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // listBox2
            resources.ApplyResources(this.listBox2, "listBox2");
            this.listBox2.DrawMode = DrawMode.OwnerDrawFixed;
            this.listBox2.FormattingEnabled = true;
            this.listBox2.Name = "listBox2";
            this.listBox2.DrawItem += new DrawItemEventHandler(this.listBox2_DrawItem);
            this.listBox2.SelectedIndexChanged += new EventHandler(this.listBox2_SelectedIndexChanged);
            // groupBox3
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.listBox3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // listBox3
            resources.ApplyResources(this.listBox3, "listBox3");
            this.listBox3.DrawMode = DrawMode.OwnerDrawFixed;
            this.listBox3.Name = "listBox3";
            this.listBox3.DrawItem += new DrawItemEventHandler(this.listBox3_DrawItem);
            this.listBox3.SelectedIndexChanged += new EventHandler(this.listBox3_SelectedIndexChanged);
            // OkButton
            resources.ApplyResources(this.OkButton, "OkButton");
            this.OkButton.Name = "OkButton";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new EventHandler(this.OkButton_Click);
            this.OkButton.EnabledChanged += new EventHandler(this.OkButton_EnabledChanged);
            // CancelButton2
            this.CancelButton2.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.CancelButton2, "CancelButton2");
            this.CancelButton2.Name = "CancelButton2";
            this.CancelButton2.UseVisualStyleBackColor = true;
            this.CancelButton2.Click += new EventHandler(this.CancelButton2_Click);
            // txMarginLabel
            resources.ApplyResources(this.txMarginLabel, "txMarginLabel");
            this.txMarginLabel.Name = "txMarginLabel";
            this.helpProvider1.SetShowHelp(this.txMarginLabel, (bool)resources.GetObject("txMarginLabel.ShowHelp"));
            // txMarginNumericUpDown
            this.txMarginNumericUpDown.DecimalPlaces = 3;
            this.txMarginNumericUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            resources.ApplyResources(this.txMarginNumericUpDown, "txMarginNumericUpDown");
            this.txMarginNumericUpDown.Name = "txMarginNumericUpDown";
            this.helpProvider1.SetShowHelp(this.txMarginNumericUpDown, (bool)resources.GetObject("txMarginNumericUpDown.ShowHelp"));
            this.txMarginNumericUpDown.ValueChanged += new EventHandler(this.txMarginNumericUpDown_ValueChanged);
            // txMicroSecondsLabel
            resources.ApplyResources(this.txMicroSecondsLabel, "txMicroSecondsLabel");
            this.txMicroSecondsLabel.Name = "txMicroSecondsLabel";
            this.helpProvider1.SetShowHelp(this.txMicroSecondsLabel, (bool)resources.GetObject("txMicroSecondsLabel.ShowHelp"));
            // DetailButton
            resources.ApplyResources(this.DetailButton, "DetailButton");
            this.DetailButton.Name = "DetailButton";
            this.DetailButton.UseVisualStyleBackColor = true;
            this.DetailButton.Click += new EventHandler(this.DetailButton_Click);
            // panel1
            this.panel1.Controls.Add(this.CancelButton2);
            this.panel1.Controls.Add(this.DetailButton);
            this.panel1.Controls.Add(this.OkButton);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // safetyMarginsGroupBox
            this.safetyMarginsGroupBox.Controls.Add(this.safetyMarginsResetButton);
            this.safetyMarginsGroupBox.Controls.Add(this.txMicroSecondsLabel);
            this.safetyMarginsGroupBox.Controls.Add(this.rxMicroSecondsLabel);
            this.safetyMarginsGroupBox.Controls.Add(this.txMarginNumericUpDown);
            this.safetyMarginsGroupBox.Controls.Add(this.rxMarginNumericUpDown);
            this.safetyMarginsGroupBox.Controls.Add(this.txMarginLabel);
            this.safetyMarginsGroupBox.Controls.Add(this.rxMarginLabel);
            resources.ApplyResources(this.safetyMarginsGroupBox, "safetyMarginsGroupBox");
            this.safetyMarginsGroupBox.Name = "safetyMarginsGroupBox";
            this.safetyMarginsGroupBox.TabStop = false;
            // safetyMarginsResetButton
            resources.ApplyResources(this.safetyMarginsResetButton, "safetyMarginsResetButton");
            this.safetyMarginsResetButton.Name = "safetyMarginsResetButton";
            this.safetyMarginsResetButton.UseVisualStyleBackColor = true;
            this.safetyMarginsResetButton.Click += new EventHandler(this.resetToDefault_Click);
            // rxMicroSecondsLabel
            resources.ApplyResources(this.rxMicroSecondsLabel, "rxMicroSecondsLabel");
            this.rxMicroSecondsLabel.Name = "rxMicroSecondsLabel";
            // rxMarginNumericUpDown
            this.rxMarginNumericUpDown.DecimalPlaces = 3;
            this.rxMarginNumericUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            resources.ApplyResources(this.rxMarginNumericUpDown, "rxMarginNumericUpDown");
            this.rxMarginNumericUpDown.Name = "rxMarginNumericUpDown";
            this.rxMarginNumericUpDown.ValueChanged += new EventHandler(this.rxMarginNumericUpDown_ValueChanged);
            // rxMarginLabel
            resources.ApplyResources(this.rxMarginLabel, "rxMarginLabel");
            this.rxMarginLabel.Name = "rxMarginLabel";
            // panel2
            this.panel2.Controls.Add(this.safetyMarginsGroupBox);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // HardwareForm
            this.AcceptButton = this.OkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.CancelButton2;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.helpProvider1.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this, (HelpNavigator)resources.GetObject("$this.HelpNavigator"));
            this.Name = "HardwareForm";
            this.helpProvider1.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
            this.ShowInTaskbar = false;
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            ((ISupportInitialize)this.txMarginNumericUpDown).EndInit();
            this.panel1.ResumeLayout(false);
            this.safetyMarginsGroupBox.ResumeLayout(false);
            this.safetyMarginsGroupBox.PerformLayout();
            ((ISupportInitialize)this.rxMarginNumericUpDown).EndInit();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
