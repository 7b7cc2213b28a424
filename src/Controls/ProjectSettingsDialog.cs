namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
    using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
    using torneTec.FlexRayMM.GUI.InternalDesign.Controls.ProjectSettings;
    using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
    using torneTec.FlexRayMM.MessageManager.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;

    /// <summary>
    /// This from is used for general properties of auto generation project.
    /// </summary>
    internal class ProjectSettingsDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ListBox listBox2;

        private System.Windows.Forms.TabPage tp_Generators;

        private System.Windows.Forms.TabPage tp_CRC;

        private System.Windows.Forms.TabPage tp_Hardware;

        private System.Windows.Forms.TabControl tabControl1;

        private System.Windows.Forms.TabPage tp_Generel;

        private System.Windows.Forms.Button b_Ok;

        private System.Windows.Forms.Button b_Cancel;

        internal System.Windows.Forms.HelpProvider helpProvider1;

        internal Hardware_Panel hardware_panel;

        internal CRC_Panel crc_panel;

        internal Generators_Panel generators_panel;

        internal Generel_Panel generelPanel;

        private System.Windows.Forms.ErrorProvider errorProvider;

        private Dictionary<ConfigType, bool> errorState;

        private OperationType closeOperationType;

        /// <summary>
        /// Defines the dialog close delegate
        /// </summary>
        /// <param name="type"></param>
        public delegate void CloseOperation(OperationType type);

        /// <summary>
        /// Closing Event handler
        /// </summary>
        public event CloseOperation OnCloseOperation;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectSettingsDialog));
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.tp_Generators = new System.Windows.Forms.TabPage();
            this.tp_CRC = new System.Windows.Forms.TabPage();
            this.tp_Hardware = new System.Windows.Forms.TabPage();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tp_Generel = new System.Windows.Forms.TabPage();
            this.b_Ok = new System.Windows.Forms.Button();
            this.b_Cancel = new System.Windows.Forms.Button();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox2
            // 
            this.listBox2.FormattingEnabled = true;
            this.listBox2.Location = new System.Drawing.Point(3, 16);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(355, 186);
            this.listBox2.TabIndex = 2;
            // 
            // tp_Generators
            // 
            this.helpProvider1.SetHelpKeyword(this.tp_Generators, "131073");
            this.helpProvider1.SetHelpNavigator(this.tp_Generators, System.Windows.Forms.HelpNavigator.TopicId);
            this.tp_Generators.Location = new System.Drawing.Point(154, 4);
            this.tp_Generators.Name = "tp_Generators";
            this.tp_Generators.Padding = new System.Windows.Forms.Padding(3);
            this.helpProvider1.SetShowHelp(this.tp_Generators, true);
            this.tp_Generators.Size = new System.Drawing.Size(570, 533);
            this.tp_Generators.TabIndex = 4;
            this.tp_Generators.Text = "Generators";
            this.tp_Generators.UseVisualStyleBackColor = true;
            // 
            // tp_CRC
            // 
            this.helpProvider1.SetHelpKeyword(this.tp_CRC, "262145");
            this.helpProvider1.SetHelpNavigator(this.tp_CRC, System.Windows.Forms.HelpNavigator.TopicId);
            this.tp_CRC.Location = new System.Drawing.Point(154, 4);
            this.tp_CRC.Name = "tp_CRC";
            this.tp_CRC.Padding = new System.Windows.Forms.Padding(3);
            this.helpProvider1.SetShowHelp(this.tp_CRC, true);
            this.tp_CRC.Size = new System.Drawing.Size(570, 533);
            this.tp_CRC.TabIndex = 3;
            this.tp_CRC.Text = "CRC";
            this.tp_CRC.UseVisualStyleBackColor = true;
            // 
            // tp_Hardware
            // 
            this.helpProvider1.SetHelpKeyword(this.tp_Hardware, "196609");
            this.helpProvider1.SetHelpNavigator(this.tp_Hardware, System.Windows.Forms.HelpNavigator.TopicId);
            this.tp_Hardware.Location = new System.Drawing.Point(154, 4);
            this.tp_Hardware.Name = "tp_Hardware";
            this.tp_Hardware.Padding = new System.Windows.Forms.Padding(3);
            this.helpProvider1.SetShowHelp(this.tp_Hardware, true);
            this.tp_Hardware.Size = new System.Drawing.Size(570, 533);
            this.tp_Hardware.TabIndex = 2;
            this.tp_Hardware.Text = "Hardware";
            this.tp_Hardware.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.tabControl1.Controls.Add(this.tp_Generel);
            this.tabControl1.Controls.Add(this.tp_Hardware);
            this.tabControl1.Controls.Add(this.tp_CRC);
            this.tabControl1.Controls.Add(this.tp_Generators);
            this.tabControl1.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.helpProvider1.SetHelpKeyword(this.tabControl1, "");
            this.tabControl1.HotTrack = true;
            this.tabControl1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.tabControl1.ItemSize = new System.Drawing.Size(50, 150);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.helpProvider1.SetShowHelp(this.tabControl1, true);
            this.tabControl1.Size = new System.Drawing.Size(728, 541);
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl1.TabIndex = 0;
            // 
            // tp_Generel
            // 
            this.helpProvider1.SetHelpKeyword(this.tp_Generel, "327681");
            this.helpProvider1.SetHelpNavigator(this.tp_Generel, System.Windows.Forms.HelpNavigator.TopicId);
            this.tp_Generel.Location = new System.Drawing.Point(154, 4);
            this.tp_Generel.Name = "tp_Generel";
            this.tp_Generel.Padding = new System.Windows.Forms.Padding(3);
            this.helpProvider1.SetShowHelp(this.tp_Generel, true);
            this.tp_Generel.Size = new System.Drawing.Size(570, 533);
            this.tp_Generel.TabIndex = 5;
            this.tp_Generel.Text = "General";
            this.tp_Generel.UseVisualStyleBackColor = true;
            // 
            // b_Ok
            // 
            this.b_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.b_Ok.Location = new System.Drawing.Point(154, 543);
            this.b_Ok.Name = "b_Ok";
            this.b_Ok.Size = new System.Drawing.Size(75, 23);
            this.b_Ok.TabIndex = 1;
            this.b_Ok.Text = "Ok";
            this.b_Ok.UseVisualStyleBackColor = true;
            this.b_Ok.Click += new System.EventHandler(this.b_Ok_Click);
            // 
            // b_Cancel
            // 
            this.b_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.b_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.b_Cancel.Location = new System.Drawing.Point(652, 543);
            this.b_Cancel.Name = "b_Cancel";
            this.b_Cancel.Size = new System.Drawing.Size(75, 23);
            this.b_Cancel.TabIndex = 2;
            this.b_Cancel.Text = "Cancel";
            this.b_Cancel.UseVisualStyleBackColor = true;
            this.b_Cancel.Click += new System.EventHandler(this.b_Cancel_Click);
            // 
            // ProjectSettingsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.b_Cancel;
            this.ClientSize = new System.Drawing.Size(727, 567);
            this.Controls.Add(this.b_Ok);
            this.Controls.Add(this.b_Cancel);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ProjectSettingsDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "General Properties";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProjectSettingsDialog_FormClosed);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region c'~tor

        /// <summary>
        /// Initializes a new instance of <see cref="ProjectSettingsDialog"/>
        /// </summary>
        /// <param name="projectComponentsContainer"></param>
        /// <param name="dataTransformer"></param>
        /// <param name="hardwareWrapper"></param>
        /// <param name="sendMessage"></param>
        /// <param name="pcc"></param>
        /// <param name="projectName"></param>
        /// <param name="projectPath"></param>
        /// <param name="configManager"></param>
        /// <param name="mmp"></param>
        /// <param name="progressProvider"></param>
        /// <param name="pAccess"></param>
        public ProjectSettingsDialog(ProjectComponentsContainer projectComponentsContainer,
                                     DataManagerTreeNodeTransformer dataTransformer,
                                     IHardwareConfigurationHelper hardwareWrapper,
                                     SendMessage sendMessage,
                                     ProjectComponentsContainer pcc,
                                     string projectName,
                                     string projectPath,
                                     IFlexRayConfigurationManager configManager,
                                     IMessageManagerMessageProvider mmp,
                                     IProgressProvider progressProvider,
                                     IParameterAccess pAccess)
        {
            InitializeComponent();

            this.tabControl1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabControl1_DrawItem);

            // The provider is created here and not in the designer code, so it is not part of the
            // components container and Dispose does not release it.
            this.errorProvider = new ErrorProvider(this);
            this.errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            // Every tab starts marked true here. The OK button keeps its designer state until some
            // panel calls SetOKButtonState.
            this.errorState = new Dictionary<ConfigType, bool>();
            this.errorState.Add(ConfigType.Generel, true);
            this.errorState.Add(ConfigType.CRC, true);
            this.errorState.Add(ConfigType.Hardware, true);
            this.errorState.Add(ConfigType.Generators, true);

            // Each panel gets this dialog as its owner, presumably so it can call
            // SetOKButtonState. The panels are built after errorState is filled, so a panel that
            // reports from its constructor finds all four keys present.
            hardware_panel = new Hardware_Panel(this, hardwareWrapper, configManager, sendMessage);
            this.hardware_panel.Dock = DockStyle.Fill;
            tp_Hardware.Controls.Add(hardware_panel);

            generators_panel = new Generators_Panel(this, projectComponentsContainer, projectName, projectPath, configManager, pcc.GeneratorsManager, mmp, progressProvider);
            // When the generator output path changes, the CRC panel rebases its relative paths
            // from the old value to the new one.
            generators_panel.AbsolutePathHasChanged += generators_panel_AbsolutePathHasChanged;
            generators_panel.Dock = DockStyle.Fill;

            tp_Generators.Controls.Add(generators_panel);

            crc_panel = new CRC_Panel(this, pcc, sendMessage);
            crc_panel.Dock = DockStyle.Fill;

            this.tp_CRC.Controls.Add(crc_panel);

            var properties = new GenerelProperties(projectComponentsContainer, configManager, dataTransformer, pAccess);
            // If the multiple-bus setting changes on the General tab, the hardware panel
            // re-evaluates its OK state, because its validity depends on that setting.
            properties.OnMultipleBussesConfigChanged += props_OnMultipleBussesConfigChanged;

            generelPanel = new Generel_Panel(this, properties);
            generelPanel.Dock = DockStyle.Fill;
            tp_Generel.Controls.Add(generelPanel);

            // The dialog counts as cancelled unless b_Ok_Click sets Ok. Closing with the window
            // frame or Escape therefore reports Cancel.
            closeOperationType = OperationType.Cancel;
        }

        /// <summary>
        /// ABsolute path has changed event handler for <see cref="generators_panel"/>
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newPath"></param>
        private void generators_panel_AbsolutePathHasChanged(string oldValue, string newPath)
        {
            this.crc_panel.AdjustRelativePathes(oldValue, newPath);
        }

        /// <summary>
        /// This handler is subscribed to GenerelProperties.OnMultipleBussesConfigChanged in the
        /// constructor.
        /// </summary>
        void props_OnMultipleBussesConfigChanged(object sender, EventArgs e)
        {
            hardware_panel.SetOkButtonEnableState();
        }
        #endregion

        /// <summary>
        /// Tab control draw item event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl1_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Without visual styles only the caption is drawn. The tab background is left to the
            // default painting.
            if (VisualStyleRenderer.IsSupported)
            {
                VisualStyleElement element = null;

                // e.State is a flags value. A combined state such as Selected together with Focus
                // matches no single case here and is mapped by its Selected or HotLight flag.
                switch (e.State)
                {
                    case DrawItemState.None:
                    case DrawItemState.Default:

                        element = VisualStyleElement.TrackBar.ThumbVertical.Normal;
                        break;

                    case DrawItemState.Selected:
                    case DrawItemState.HotLight:

                        element = VisualStyleElement.TrackBar.ThumbVertical.Hot;
                        break;

                    default:

                        element = (e.State & (DrawItemState.Selected | DrawItemState.HotLight)) != 0 ? VisualStyleElement.TrackBar.ThumbVertical.Hot : VisualStyleElement.TrackBar.ThumbVertical.Normal;
                        break;
                }

                Rectangle rect = e.Bounds;
                Point loc = rect.Location;
                // The tab rectangle is moved one pixel right before the thumb background is drawn.
                loc.X += 1;
                rect.Location = loc;

                VisualStyleRenderer renderer = new VisualStyleRenderer(element);
                renderer.DrawBackground(e.Graphics, rect);
            }

            string tabName = ((TabControl)sender).TabPages[e.Index].Text;
            // The text height is measured with the form font, but the text is drawn with a 9pt
            // bold font. Vertical centring is therefore based on the form font's height.
            SizeF tabNameSize = e.Graphics.MeasureString(tabName, this.Font);
            // A new font is created on every paint and disposed at the end of this method.
            Font tabNameFont = new Font("Sans Serif", 9F, FontStyle.Bold);
            PointF tabNameDrawPos = new PointF(e.Bounds.Left + 8F, (e.Bounds.Top + ((e.Bounds.Height - tabNameSize.Height) / 2.0F)));

            // Anti-aliasing is switched on only for drawing the caption. The previous mode is then
            // restored, because the Graphics object belongs to the tab control.
            SmoothingMode oldMode = e.Graphics.SmoothingMode;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            e.Graphics.DrawString(tabName, tabNameFont, SystemBrushes.WindowText, tabNameDrawPos);
            e.Graphics.SmoothingMode = oldMode;

            tabNameFont.Dispose();
        }

        /// <summary>
        /// Close Handler with ok button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void b_Ok_Click(object sender, EventArgs e)
        {
            this.closeOperationType = OperationType.Ok;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Close Handler with cancel button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void b_Cancel_Click(object sender, EventArgs e)
        {
            this.closeOperationType = OperationType.Cancel;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Form closed event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProjectSettingsDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The close type is reported on FormClosed, so subscribers see exactly one Ok or
            // Cancel per close.
            if (this.OnCloseOperation != null)
                this.OnCloseOperation(this.closeOperationType);
        }

        /// <summary>
        /// Shows current dialog with the requested tab.
        /// </summary>
        /// <param name="type"></param>
        public void ShowDialogWithEntry(ConfigType type)
        {
            // These indices must match the order of the Controls.Add calls in InitializeComponent:
            // General, Hardware, CRC, Generators.
            switch (type)
            {
                case ConfigType.Generel:
                    this.tabControl1.SelectedIndex = 0;
                    break;
                case ConfigType.Hardware:
                    this.tabControl1.SelectedIndex = 1;
                    break;
                case ConfigType.CRC:
                    this.tabControl1.SelectedIndex = 2;
                    break;
                case ConfigType.Generators:
                    this.tabControl1.SelectedIndex = 3;
                    break;
            }

            // This is a modal call and returns only after the dialog closes.
            this.ShowDialog();
        }


        /// <summary>
        /// Sets the state for the ok button
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        internal void SetOKButtonState(ConfigType type, bool value)
        {
            // "XXX" is a placeholder that each failing tab replaces with its own name followed by
            // a new placeholder. The leftover "XXX" is removed when the error text is set. For
            // example, if CRC and Hardware fail, the text ends with "CRC HARDWARE ".
            string message = "There are errors on configuration panels: XXX";
            // In errorState, true means the tab has no errors and false means it has errors.
            this.errorState[type] = value;

            if (this.errorState[ConfigType.CRC] == false)
            {
                message = message.Replace("XXX", "CRC XXX");
            }

            if (errorState[ConfigType.Hardware] == false)
            {
                message = message.Replace("XXX", "HARDWARE XXX");
            }

            if (errorState[ConfigType.Generators] == false)
            {
                message = message.Replace("XXX", "GENERATORS XXX");
            }

            if (errorState[ConfigType.Generel] == false)
            {
                message = message.Replace("XXX", "GENEREL XXX");
            }


            // OK is enabled only when all four tabs report true. An empty message clears the error
            // icon next to the button.
            if (!this.errorState.Any(x => x.Value == false))
            {
                this.b_Ok.Enabled = true;
                message = string.Empty;
            }
            else
            {
                this.b_Ok.Enabled = false;
            }

            this.errorProvider.SetError(this.b_Ok, message.Replace("XXX", ""));
        }
    }
}

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU
{
    using torneTec.Common.Foundation.BasicDataStructureInterfaces;
    using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
    using TorneTec.Hbc.Data;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using static torneTec.FlexRayMM.GUI.InternalDesign.Tools.GlobalAccessor;
    
    /// <summary>
    /// This class is a converter for the ECU type of the Flexray Configuration property grid.
    /// </summary>
    internal class MembershipConverter : StringConverter
    {
        /// <summary>
        /// Gets a collection of standard values for the data type this type converter is designed for.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext">ITypeDescriptorContext</see> that provides a format context that can be used to extract additional information about the environment from which this converter is invoked. This parameter or properties of this parameter can be null.</param>
        /// <returns>
        /// A <see cref="T:System.ComponentModel.TypeConverter.StandardValuesCollection">StandardValuesCollection</see> that holds a standard set of valid values, or null if the data type does not support a standard set of values.
        /// </returns>
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The grid may edit a single provider or several objects at once. In the multi-select
            // case only the first selected object is used for the list.
            HILECUParameterProvider provider = context.Instance as HILECUParameterProvider;

            if (provider == null)
            {
                var parameters = context.Instance as object[];
                provider = parameters[0] as HILECUParameterProvider;
            }

            IList list = new ArrayList();
            if (provider != null)
            {
                int ecuCount = this.GetFIBEXEcuCount(provider.HilEcuHandler);

                // The list holds the NONE entry followed by the node numbers 1 to ecuCount. For
                // example, 3 ECUs give NONE, 1, 2, 3.
                list.Add(Strings.NONEValue);

                for (int i = 0; i < ecuCount; i++)
                {
                    list.Add((i + 1).ToString());
                }
            }
            return new StandardValuesCollection(list);
        }

        /// <summary>
        /// Gets a value indicating whether the collection of standard values returned from <see cref="M:System.ComponentModel.TypeConverter.GetStandardValues"/> is an exclusive list.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext">ITypeDescriptorContext</see> that provides a format context that can be used to extract additional information about the environment from which this converter is invoked. This parameter or properties of this parameter can be null.</param>
        /// <returns>
        /// true if the <see cref="T:System.ComponentModel.TypeConverter.StandardValuesCollection">StandardValuesCollection</see> returned from <see cref="M:System.ComponentModel.TypeConverter.GetStandardValues"/> is an exclusive list of possible values; false if other values are possible.
        /// </returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether this converter supports a standard set of values that can be picked from a list.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext">ITypeDescriptorContext</see> that provides a format context that can be used to extract additional information about the environment from which this converter is invoked. This parameter or properties of this parameter can be null.</param>
        /// <returns>
        /// Always true.
        /// </returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Gets the ECU count for given ECU object. 
        /// </summary>
        /// <param name="hilEcuHandler">ECU handler.</param>
        /// <returns>Represents the total ECU Count.</returns>
        private int GetFIBEXEcuCount(HILECUHandler hilEcuHandler)
        {
            // This takes the first cluster that the ECU belongs to and counts every ECU in that
            // cluster. First() throws if the ECU has no cluster.
            IObjectBase cluster = ((IForest<IObjectBase>)BDASHelper.KMatrixECUIfc.Relations.IsChildOfKMatrixCluster).Children(hilEcuHandler.Ecu).First();
            return ((IForest<IObjectBase>)BDASHelper.KMatrixClusterIfc.Relations.IsParentOfKMatrixECU).Children(cluster).Count();
        }
    }
}


namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    using torneTec.FlexRayMM.MessageManager.Interfaces;
    using System;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Provides a mechanism for handling <see cref="MessageManager"/> messages.
    /// </summary>
    public class MessageManagerErrorHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="torneTec.FlexRayMM.GUI.InternalDesign.MessageManagerErrorHandler"/> class.
        /// </summary>
        /// <param name="Provider">The <see cref="IMessageManagerMessageProvider"/>.</param>
        public MessageManagerErrorHandler(IMessageManagerMessageProvider Provider)
        {
            Provider.NewMessageReceived += (Provider_NewMessageReceived);
            this.Saver = (IMessageManagerMessageSaver)Provider;
        }

        /// <summary>
        /// Gets or sets the saver.
        /// </summary>
        /// <value>The saver.</value>
        private IMessageManagerMessageSaver Saver { get; set; }

        private void Provider_NewMessageReceived(IMessage Message)
        {
            if (Message.Priority == MessagePriority.Critical)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat(Strings.ACriticalErrorWasCaught, Environment.NewLine, Message.MessageText);

                MessageBox.Show(sb.ToString(), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Any critical message shuts the process down with exit code -1 once the box is
                // closed.
                Environment.Exit(-1);
            }
        }

        /// <summary>
        ///  This method is a delegate of the Threading Model.  Whenever a thread exception rises, this method is called.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Provides information about the exception.</param>
        public void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // The exception is first recorded as a critical message. Because this class subscribes
            // to its own provider, that message may already reach Provider_NewMessageReceived and
            // exit the process before the next line runs.
            this.Saver.SendMessage(MessageIDList.UnhandledException, MessagePriority.Critical, this, new object[]{ e.Exception.Message, GetTargetSiteDeclaringTypeString(e), GetTargetSiteName(e) });

            // Display a message to the user about the error that occurred:
            MessageBox.Show(Strings.AnUnknownErrorWasCatchedText, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

            // We're out of here.
            Environment.Exit(-1);
        }

        /// <summary>
        /// Gets the target site name.
        /// </summary>
        /// <param name="e">The <see cref="System.Threading.ThreadExceptionEventArgs"/> instance containing the event data.</param>
        /// <returns>Target Site</returns>
        private static string GetTargetSiteName(ThreadExceptionEventArgs e)
        {
            if (e.Exception.TargetSite != null)
            {
                return e.Exception.TargetSite.Name;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the target site declaring type.
        /// </summary>
        /// <param name="e">The <see cref="System.Threading.ThreadExceptionEventArgs"/> instance containing the event data.</param>
        /// <returns>Target Site Declaring Type</returns>
        private static string GetTargetSiteDeclaringTypeString(ThreadExceptionEventArgs e)
        {
            if (e.Exception.TargetSite != null && e.Exception.TargetSite.DeclaringType != null)
            {
                return e.Exception.TargetSite.DeclaringType.ToString();
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
