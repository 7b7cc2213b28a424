/*
 * Lets the user pick a processor board, an I/O board and a controller module in a cascade, and
 * edit the RX and TX slot safety margin factors. Picking a processor board refills the I/O board
 * list and the controller module list, and picking an I/O board refills the controller module
 * list. Every selection change re-runs validation, which sets error icons and tells the parent
 * dialog whether OK is allowed. Margin edits go straight into the hardware helper, and the values
 * captured in Init are restored on Cancel. The board selection is written only when the dialog
 * closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using Helpers = TorneTec.Hbc.Data.Helpers.Helpers;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls.ProjectSettings
{
    internal partial class Hardware_Panel : UserControl
    {
        /// <summary>
        /// Owning dialog: this panel subscribes to its close notification and reports the hardware
        /// OK-button state to it.
        /// </summary>
        private ProjectSettingsDialog parent;
        /// <summary>
        /// Shows validation messages next to the three list group boxes; set to never blink in the
        /// constructor.
        /// </summary>
        private ErrorProvider errorProvider;

        private IFlexRayConfigurationManager ConfigurationManager
        {
            get;
            set;
        }

        private IHardwareConfigurationHelper Hardware
        {
            get;
            set;
        }

        private SendMessage SendMessage
        {
            get;
            set;
        }

        /// <summary>
        /// InitializeComponent must run first because Init reads and fills the designer controls.
        /// The dependencies must be assigned before Init, because every list and margin step reads
        /// Hardware.
        /// </summary>
        public Hardware_Panel(ProjectSettingsDialog parentForm, IHardwareConfigurationHelper hardwareWrapper,
            IFlexRayConfigurationManager configManager, SendMessage sendMessage)
            : base()
        {
            InitializeComponent();

            this.ConfigurationManager = configManager;
            this.Hardware = hardwareWrapper;
            this.SendMessage = sendMessage;
            this.parent = parentForm;
            this.parent.OnCloseOperation += new ProjectSettingsDialog.CloseOperation(parent_OnCloseOperation);

            errorProvider = new ErrorProvider(this);
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            this.Init();
        }

        /// <summary>
        /// The lists are filled in order because the I/O list reads listBox1's selection and the
        /// controller list reads both. The margin factors are captured before the controls are
        /// loaded, because setting a control's Value raises ValueChanged, which writes back into
        /// Hardware.
        /// </summary>
        private void Init()
        {
            InitProcessorBoardTypeListBox();
            InitIOBoardTypeListBox();
            InitControllerModuleListBox();

            InitRxSafetyMarginFactor = Hardware.RXSlotSafetyMarginFactor;
            InitTxSafetyMarginFactor = Hardware.TXSlotSafetyMarginFactor;
            InitSafetyMarginControls();

            SetOkButtonEnableState();
        }

        /// <summary>
        /// RX factor as it was when the panel opened or at the last OK; Cancel writes it back into
        /// Hardware.
        /// </summary>
        private double InitRxSafetyMarginFactor { get; set; }

        /// <summary>
        /// TX counterpart of InitRxSafetyMarginFactor, kept and restored the same way.
        /// </summary>
        private double InitTxSafetyMarginFactor { get; set; }

        /// <summary>
        /// Null while nothing is selected in the controller list, as are the two properties below
        /// for their own lists.
        /// </summary>
        private string SelectedControllerModule
        {
            get
            {
                return listBox3.SelectedItem as string;
            }
        }

        private string SelectedIOBoardType
        {
            get
            {
                return listBox2.SelectedItem as string;
            }
        }

        private string SelectedProcessorBoardType
        {
            get
            {
                return listBox1.SelectedItem as string;
            }
        }

        private void InitProcessorBoardTypeListBox()
        {
            listBox1.Items.Clear();
            // Reset so drawItem can grow the extent again to fit only the new items.
            listBox1.HorizontalExtent = 0;

            // Preselects the board type Hardware currently uses, if it is in the list.
            FillListBox(listBox1, Hardware.GetAvailableProcessorBoardTypes(), Hardware.UsedProcessorBoardType);
        }

        private void InitIOBoardTypeListBox()
        {
            listBox2.Items.Clear();
            listBox2.HorizontalExtent = 0;

            string selectedProcessorBoard = listBox1.SelectedItem as string;
            // With no processor board selected the I/O list stays empty.
            if (selectedProcessorBoard != null)
            {
                FillListBox(listBox2, Hardware.GetAvailableIOBoardTypes(selectedProcessorBoard), Hardware.UsedIOBoardType);
            }
        }

        private void InitControllerModuleListBox()
        {
            listBox3.Items.Clear();
            listBox3.HorizontalExtent = 0;

            string selectedProcessorBoard = listBox1.SelectedItem as string;
            string selectedIOBoard = listBox2.SelectedItem as string;
            // Needs both upstream choices, otherwise the controller list stays empty.
            if (selectedProcessorBoard != null && selectedIOBoard != null)
            {
                FillListBox(listBox3, Hardware.GetAvailableControllerModules(selectedProcessorBoard, selectedIOBoard), Hardware.UsedControllerModule);
            }
        }

        /// <summary>
        /// Setting Value raises ValueChanged when the value differs, which writes it to Hardware
        /// and updates the µs label. If anything in the block throws, for example a factor above
        /// the maximum (max 2.5, RX 3.0), both controls fall back to a maximum and value of 0.
        /// </summary>
        private void InitSafetyMarginControls()
        {
            try
            {
                double max = Hardware.MaximumSlotSafetyMarginFactor;
                rxMarginNumericUpDown.Maximum = Convert.ToDecimal(max);
                txMarginNumericUpDown.Maximum = Convert.ToDecimal(max);
                rxMarginNumericUpDown.Value = Convert.ToDecimal(Hardware.RXSlotSafetyMarginFactor);
                txMarginNumericUpDown.Value = Convert.ToDecimal(Hardware.TXSlotSafetyMarginFactor);
            }
            catch
            {
                rxMarginNumericUpDown.Maximum = new decimal(0);
                txMarginNumericUpDown.Maximum = new decimal(0);
                rxMarginNumericUpDown.Value = new decimal(0);
                txMarginNumericUpDown.Value = new decimal(0);
            }
        }

        /// <summary>
        /// Clears all three error icons first so messages from an earlier selection don't linger.
        /// It then marks each empty list, and only with all three chosen asks Hardware whether the
        /// combination works.
        /// </summary>
        internal void SetOkButtonEnableState()
        {
            this.errorProvider.SetError(this.groupBox3, string.Empty);
            this.errorProvider.SetError(this.groupBox4, string.Empty);
            this.errorProvider.SetError(this.groupBox5, string.Empty);

            string selectedProcessorBoard = listBox1.SelectedItem as string;
            string selectedIOBoard = listBox2.SelectedItem as string;
            string selectedControllerModule = listBox3.SelectedItem as string;

            if (selectedProcessorBoard == null)
            {
                this.errorProvider.SetError(this.groupBox3, "The processor board, IO-board and controller module must be set.");
            }
            if (selectedIOBoard == null)
            {
                this.errorProvider.SetError(this.groupBox4, "The IO-board and controller module must be set.");
            }
            if (this.SelectedControllerModule == null)
            {
                this.errorProvider.SetError(this.groupBox5, "The controller module must be set.");
            }

            if (selectedProcessorBoard != null && selectedIOBoard != null && selectedControllerModule != null)
            {
                EBoardTypeCompatibilityLevel returnVal = Hardware.CheckHardwareConfiguration(selectedProcessorBoard, selectedIOBoard, selectedControllerModule);

                // Ok and TaskIdle return early with OK enabled. Failed, FailedWithMultipleBusses
                // and any value the switch does not handle all reach the disable call at the end.
                switch (returnVal)
                {
                    case EBoardTypeCompatibilityLevel.Ok:
                        // A valid combination still shows the warning picture and text when the
                        // logging and replay setup doesn't fit the chosen processor board.
                        if (Hardware.IsLoggingAndReplayConfigurationCompatibleWithHardwareConfiguration(selectedProcessorBoard))
                        {
                            pictureBox1.Visible = false;
                            textBox1.Visible = false;
                        }
                        else
                        {
                            pictureBox1.Visible = true;
                            textBox1.Visible = true;
                        }

                        parent.SetOKButtonState(ConfigType.Hardware, true);
                        return;
                    // Accepted, but the same warning is always shown.
                    case EBoardTypeCompatibilityLevel.TaskIdle:
                        pictureBox1.Visible = true;
                        textBox1.Visible = true;
                        parent.SetOKButtonState(ConfigType.Hardware, true);
                        return;
                    case EBoardTypeCompatibilityLevel.Failed:
                        pictureBox1.Visible = false;
                        textBox1.Visible = false;
                        break;
                    case EBoardTypeCompatibilityLevel.FailedWithMultipleBusses:
                        this.errorProvider.SetError(this.groupBox5, "This configuration is not valid with multiple busses enabled");
                        pictureBox1.Visible = false;
                        textBox1.Visible = false;
                        break;
                }
            }

            parent.SetOKButtonState(ConfigType.Hardware, false);
        }

        /// <summary>
        /// Adds the items in order and selects the one equal to selectedItem. A null selectedItem
        /// selects nothing, and with duplicates the last match wins. Setting SelectedIndex raises
        /// SelectedIndexChanged, which drives the cascade even while lists are being filled.
        /// </summary>
        private static void FillListBox(ListBox listBox, IEnumerable<string> items, string selectedItem)
        {
            int index = 0;
            foreach (string item in items)
            {
                listBox.Items.Add(item);
                if (item.Equals(selectedItem))
                {
                    listBox.SelectedIndex = index;
                }
                index++;
            }
        }

        private void SetMicroSecondsLabel(NumericUpDown slotNumericUpDown, Label microSecondsLabel)
        {
            // Shows up to three decimals, with trailing zeros dropped: a result of 1.25 reads "=
            // 1.25 µs".
            microSecondsLabel.Text = string.Format("= {0:0.###} µs", Hardware.GetMicroSeconds(Convert.ToDouble(slotNumericUpDown.Value)));
        }

        private void safetyMarginsResetButton_Click(object sender, EventArgs e)
        {
            try
            {
                // An out-of-range reset is ignored; the controls are then reloaded from whatever
                // Hardware holds.
                Hardware.ResetSafetyMargins();
            }
            catch (ArgumentOutOfRangeException)
            {
            }

            InitSafetyMarginControls();
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Downstream lists are rebuilt before validation so it sees their new, possibly empty,
            // selections.
            InitIOBoardTypeListBox();
            InitControllerModuleListBox();
            SetOkButtonEnableState();
        }

        private void listBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitControllerModuleListBox();
            SetOkButtonEnableState();
        }

        private void listBox3_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetOkButtonEnableState();
        }

        private void rxMarginNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The value is applied immediately, not on OK; Cancel undoes it through the
                // captured initial factor.
                Hardware.RXSlotSafetyMarginFactor = Convert.ToDouble(rxMarginNumericUpDown.Value);
                SetMicroSecondsLabel(rxMarginNumericUpDown, rxMicroSecondsLabel);
            }
            catch (ArgumentOutOfRangeException)
            {
                // When Hardware rejects the value, the control snaps back to the accepted one.
                // That assignment raises ValueChanged again with a value Hardware already holds.
                rxMarginNumericUpDown.Value = Convert.ToDecimal(Hardware.RXSlotSafetyMarginFactor);
            }
        }

        private void txMarginNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                Hardware.TXSlotSafetyMarginFactor = Convert.ToDouble(txMarginNumericUpDown.Value);
                SetMicroSecondsLabel(txMarginNumericUpDown, txMicroSecondsLabel);
            }
            catch (ArgumentOutOfRangeException)
            {
                txMarginNumericUpDown.Value = Convert.ToDecimal(Hardware.TXSlotSafetyMarginFactor);
            }
        }

        #region onDrawListItem

        private void listBox1_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An index of -1 arrives when the list has no items, so nothing is drawn.
            if (e.Index >= 0)
            {
                string item = (sender as ListBox).Items[e.Index] as string;
                // Each list is checked with its upstream selections, so items the helper reports
                // as failing are greyed.
                drawItem(sender, e, this.Hardware.CheckHardwareConfiguration(item));
            }
        }

        private void listBox2_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index >= 0)
            {
                string item = (sender as ListBox).Items[e.Index] as string;
                drawItem(sender, e, this.Hardware.CheckHardwareConfiguration(this.listBox1.SelectedItem as string, item));
            }
        }

        private void listBox3_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index >= 0)
            {
                string item = (sender as ListBox).Items[e.Index] as string;
                drawItem(sender, e, this.Hardware.CheckHardwareConfiguration(this.listBox1.SelectedItem as string, this.listBox2.SelectedItem as string, item));
            }
        }

        /// <summary>
        /// Only Failed is greyed; every other level is drawn in normal or highlight colour. After
        /// drawing, it measures the text and widens HorizontalExtent to the widest item drawn so
        /// far, so the horizontal scrollbar can reach its end.
        /// </summary>
        private void drawItem(object sender, DrawItemEventArgs e, torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.EBoardTypeCompatibilityLevel hardwareRetVal)
        {
            e.DrawBackground();
            Brush drawBrush;
            if (hardwareRetVal != EBoardTypeCompatibilityLevel.Failed)
            {
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    drawBrush = new SolidBrush(SystemColors.HighlightText);
                }
                else
                {
                    drawBrush = new SolidBrush(e.ForeColor);
                }
            }
            else
            {
                drawBrush = new SolidBrush(SystemColors.GrayText);
            }
            ListBox listBox = sender as ListBox;
            RectangleF textSize = new RectangleF(e.Bounds.Location, e.Graphics.MeasureString(listBox.Items[e.Index] as string, e.Font));
            e.Graphics.DrawString(listBox.Items[e.Index] as string, e.Font, drawBrush, textSize);
            listBox.HorizontalExtent = Math.Max(listBox.HorizontalExtent, (int)(textSize.Left + textSize.Width));
        }

        #endregion onDrawListItem

        private void parent_OnCloseOperation(OperationType type)
        {
            switch (type)
            {
                case OperationType.Ok:
                    // The strings are compared by value. The hardware is written only if at least
                    // one of the three choices differs from what Hardware already uses.
                    if ((Hardware.UsedControllerModule != this.SelectedControllerModule) || (Hardware.UsedIOBoardType != this.SelectedIOBoardType) || (Hardware.UsedProcessorBoardType != this.SelectedProcessorBoardType))
                    {
                        // The three values are written together inside one write transaction.
                        using (Helpers.TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect, "SetHardware", true))
                        {
                            this.Hardware.SetCurrentHardwareConfiguration(this.SelectedProcessorBoardType, this.SelectedIOBoardType, this.SelectedControllerModule);
                        }
                    }

                    // Margins are already in Hardware, so OK just moves the snapshot forward so a
                    // later Cancel restores these accepted values.
                    if (Hardware.RXSlotSafetyMarginFactor != InitRxSafetyMarginFactor)
                    {
                        InitRxSafetyMarginFactor = Hardware.RXSlotSafetyMarginFactor;
                    }
                    if (Hardware.TXSlotSafetyMarginFactor != InitTxSafetyMarginFactor)
                    {
                        InitTxSafetyMarginFactor = Hardware.TXSlotSafetyMarginFactor;
                    }
                    break;
                // Cancel restores the margin factors only; board selections were never written, so
                // they need no undo.
                case OperationType.Cancel:
                    Hardware.RXSlotSafetyMarginFactor = InitRxSafetyMarginFactor;
                    Hardware.TXSlotSafetyMarginFactor = InitTxSafetyMarginFactor;
                    break;
                // Other close operations leave Hardware and the snapshots untouched.
                default:
                    return;
            }
        }
    }
}
