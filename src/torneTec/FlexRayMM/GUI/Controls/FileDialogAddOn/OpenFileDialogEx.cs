/*
 * Adds a file-information panel to a file dialog: it shows the format, version and modification
 * time of the selected file and offers a schema-validation checkbox. On each file-name change the
 * panel asks the KMatrix handler, fetched from the configuration manager at construction, for file
 * information. It resets every widget to its defaults and then, depending on the support status,
 * shows either the checkbox or a red "not supported" label. The checkbox state goes straight into
 * the configuration manager's SchemaValidation flag. FibexUpdate shows a warning line above the
 * group box and resizes the panel to fit it.
 */
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace torneTec.FlexRayMM.GUI.Controls.FileDialogAddOn
{
    /// <summary>
    /// Class for a File Dialog window add-on that supports the opening of a KMatrix.
    /// </summary>
	public class OpenFileDialogEx : FileDialogControlBase
    {
        #region Members

        /// <summary>
        /// Reference to a parser that holds the informations 
        /// about the currently selcted FIBEX file.
        /// </summary>
        private IKMatrixHandler m_KMatrixHandler;

        /// <summary>
        /// Reference to the loaded configuration manager.
        /// </summary>
        private IFlexRayConfigurationManager m_ConfigurationManager;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a File dialog add-on for opening a cluster.
        /// </summary>
        /// <param name="configManager">The configuration manager.</param>
        public OpenFileDialogEx(IFlexRayConfigurationManager configManager)
        {
            // Creates the child controls and hooks up the closing, file-name and filter events; it
            // sets FileDlgEnableOkBtn to false, which the constructor then overrides to true.
            InitializeComponent();
            m_ConfigurationManager = configManager;
            // Fetched once here and reused by every file-name change.
            m_KMatrixHandler = configManager.GetKMatrixHandler();

            // Only enables an explicitly set filepath. The searchbar (default: empty) doesn't get used anyway.
            this.FileDlgEnableOkBtn = true;
        }

        /// <summary>
        /// De-/Activates the FIBEX update specialities.
        /// </summary>
        internal bool FibexUpdate
        {
            get
            {
                return m_FibexUpdate;
            }
            set
            {
                m_FibexUpdate = value;
                // On: the warning label takes the top row at y 3, the group box moves down to y
                // 24, and the panel grows to 96 pixels high, the same size the designer starts
                // with.
                if (value)
                {
                    l_FibexUpdate.Visible = true;
                    l_FibexUpdate.Location = new Point(100, 3);
                    gb_FileInfo.Location = new Point(100, 24);
                    Size = new Size(448, 96);
                }
                else
                {
                    // Off: the group box moves up into the label's row at y 3, and the panel
                    // shrinks by 21 pixels to 75.
                    l_FibexUpdate.Visible = false;
                    gb_FileInfo.Location = new Point(100, 3);
                    Size = new Size(448, 75);
                }
            }
        }
        /// <summary>
        /// Backing field; it starts false, and the layout changes only when the setter runs.
        /// </summary>
        private bool m_FibexUpdate;


        #endregion

        #region Methods

        /// <summary>
        /// Called, when the file name changed. Updates the information widgets.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="filePath">The new file name and path.</param>
        private void MyOpenFileDialogControl_FileNameChanged(IWin32Window sender, string filePath)
        {
            // Get the file information.
            IKMatrixFileInformation fileInfo = m_KMatrixHandler.GetFileInfo(filePath);

            // Set a default.
            this.cb_SchemaValidation.Enabled = false;
            // Defaults are set before the switch so nothing from the previous file remains. The
            // config flag is cleared too, so validation must be re-checked for every newly
            // selected file.
            this.cb_SchemaValidation.Checked = false;
            m_ConfigurationManager.SchemaValidation = false;
            this.l_Format.Text = "not supported";
            this.l_Version.Text = "not supported";
            // Left empty when no file information is available; otherwise the date is shown in the
            // short format of the current culture.
            this.l_ModTime.Text = fileInfo != null ? fileInfo.FileModificationTime.ToShortDateString() : "";

            // If we have a file info.
            if (fileInfo != null)
            {
                // Init with default value.
                switch (fileInfo.FileSupportInfo)
                {
                    // Supported: the checkbox is shown, and the format and version texts are
                    // filled in.
                    case EKMatrixFileSupportInfo.fsi_SupportedFile:
                        this.SwitchNotSupported(true);
                        this.HandleFileInfo(fileInfo);
                        break;
                    // Unknown format: the red label replaces the checkbox, and the format and
                    // version stay at "not supported".
                    case EKMatrixFileSupportInfo.fsi_NonSupportedFileFormat:
                        this.SwitchNotSupported(false);
                        this.l_NotSupported.Text = Strings.FileFormatNotSupported;
                        break;
                    // Unsupported version: the red label is shown, but format and version are
                    // still filled in so the user sees which version was found.
                    case EKMatrixFileSupportInfo.fsi_NonSupportedFileVersion:
                        this.SwitchNotSupported(false);
                        this.l_NotSupported.Text = Strings.FileVersionNotSupported;
                        this.HandleFileInfo(fileInfo);
                        break;

                }
                
            }
        }

        /// <summary>
        /// Sets a graphical representation, depending on the 'support'-parameter.
        /// </summary>
        /// <param name="supported">Did the selected file pass the version check? (true/false)</param>
        private void SwitchNotSupported(bool supported)
        {
            // The checkbox (143,41) and the red label (140,42) occupy almost the same spot, so
            // exactly one of them is visible.
            this.cb_SchemaValidation.Visible = supported;
            this.l_NotSupported.Visible = !supported;
        }

        /// <summary>
        /// Handles the information about the selceted input file.
        /// </summary>
        /// <param name="fileInfo">The file information.</param>
        private void HandleFileInfo(IKMatrixFileInformation fileInfo)
        {
            // Only enables the checkbox; disabling is left to the caller's defaults.
            if (fileInfo.SchemaValidationSupportInfo)
            {
                this.cb_SchemaValidation.Enabled = true;
            }
            this.l_Format.Text = fileInfo.FileFormat;
            this.l_Version.Text = fileInfo.FileVersion;
        }

        /// <summary>
        /// Called, when the dialog closes.
        /// Never blocks the close.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void MyOpenFileDialogControl_ClosingDialog(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // There is nothing to check here, so closing is always allowed.
            e.Cancel = false;
        }

        /// <summary>
        /// Called, when changing the file extension.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="index">The selected filter index.</param>
        private void MyOpenFileDialogControl_EventFilterChanged(IWin32Window sender, int index)
        {
            // Only filter index 2 enables the checkbox; any other index disables it, while its
            // Checked state and the config flag stay as they were.
            bool enableSchemaValidation = index == 2;

            this.cb_SchemaValidation.Enabled = enableSchemaValidation;
        }

        /// <summary>
        /// Called when the schema validation checkbox changes.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
        {
            // Also runs when the file-name handler unchecks the box, which leaves the flag false
            // as well.
            m_ConfigurationManager.SchemaValidation = this.cb_SchemaValidation.Checked;
        }

        #endregion

        #region Ugly stuff

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.CheckBox cb_SchemaValidation;
        private System.Windows.Forms.GroupBox gb_FileInfo;
        private System.Windows.Forms.Label l_ModTime;
        private System.Windows.Forms.Label l_Version;
        private System.Windows.Forms.Label l_Format;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label l_NotSupported;
        private System.Windows.Forms.Label l_FibexUpdate;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only when disposing is true; the base call then
            // disposes the control itself and its child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.cb_SchemaValidation = new System.Windows.Forms.CheckBox();
			this.gb_FileInfo = new System.Windows.Forms.GroupBox();
			this.l_NotSupported = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.l_ModTime = new System.Windows.Forms.Label();
			this.l_Version = new System.Windows.Forms.Label();
			this.l_Format = new System.Windows.Forms.Label();
			this.l_FibexUpdate = new System.Windows.Forms.Label();
			this.gb_FileInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// cb_SchemaValidation
			// 
			this.cb_SchemaValidation.AutoSize = true;
			this.cb_SchemaValidation.Enabled = false;
			this.cb_SchemaValidation.Location = new System.Drawing.Point(143, 41);
			this.cb_SchemaValidation.Name = "cb_SchemaValidation";
			this.cb_SchemaValidation.Size = new System.Drawing.Size(114, 17);
			this.cb_SchemaValidation.TabIndex = 9;
			this.cb_SchemaValidation.Text = "Schema Validation";
			this.cb_SchemaValidation.UseVisualStyleBackColor = true;
			this.cb_SchemaValidation.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
			// 
			// gb_FileInfo
			// 
			this.gb_FileInfo.Controls.Add(this.l_NotSupported);
			this.gb_FileInfo.Controls.Add(this.label3);
			this.gb_FileInfo.Controls.Add(this.label2);
			this.gb_FileInfo.Controls.Add(this.label1);
			this.gb_FileInfo.Controls.Add(this.l_ModTime);
			this.gb_FileInfo.Controls.Add(this.l_Version);
			this.gb_FileInfo.Controls.Add(this.l_Format);
			this.gb_FileInfo.Controls.Add(this.cb_SchemaValidation);
			this.gb_FileInfo.Location = new System.Drawing.Point(100, 24);
			this.gb_FileInfo.Name = "gb_FileInfo";
			this.gb_FileInfo.Size = new System.Drawing.Size(343, 67);
			this.gb_FileInfo.TabIndex = 10;
			this.gb_FileInfo.TabStop = false;
			this.gb_FileInfo.Text = "File Information";
			// 
			// l_NotSupported
			// 
			this.l_NotSupported.AutoSize = true;
			this.l_NotSupported.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.l_NotSupported.ForeColor = System.Drawing.Color.Red;
			this.l_NotSupported.Location = new System.Drawing.Point(140, 42);
			this.l_NotSupported.Name = "l_NotSupported";
			this.l_NotSupported.Size = new System.Drawing.Size(41, 13);
			this.l_NotSupported.TabIndex = 17;
			this.l_NotSupported.Text = "label4";
			this.l_NotSupported.Visible = false;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(140, 19);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(115, 13);
			this.label3.TabIndex = 16;
			this.label3.Text = "Modification Time: ";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(6, 42);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(57, 13);
			this.label2.TabIndex = 15;
			this.label2.Text = "Version: ";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(6, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(53, 13);
			this.label1.TabIndex = 14;
			this.label1.Text = "Format: ";
			// 
			// l_ModTime
			// 
			this.l_ModTime.AutoSize = true;
			this.l_ModTime.Location = new System.Drawing.Point(261, 19);
			this.l_ModTime.Name = "l_ModTime";
			this.l_ModTime.Size = new System.Drawing.Size(0, 13);
			this.l_ModTime.TabIndex = 13;
			// 
			// l_Version
			// 
			this.l_Version.AutoSize = true;
			this.l_Version.Location = new System.Drawing.Point(65, 42);
			this.l_Version.Name = "l_Version";
			this.l_Version.Size = new System.Drawing.Size(0, 13);
			this.l_Version.TabIndex = 11;
			// 
			// l_Format
			// 
			this.l_Format.AutoSize = true;
			this.l_Format.Location = new System.Drawing.Point(65, 19);
			this.l_Format.Name = "l_Format";
			this.l_Format.Size = new System.Drawing.Size(0, 13);
			this.l_Format.TabIndex = 10;
			// 
			// l_FibexUpdate
			// 
			this.l_FibexUpdate.AutoSize = true;
			this.l_FibexUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.l_FibexUpdate.ForeColor = System.Drawing.Color.Red;
			this.l_FibexUpdate.Location = new System.Drawing.Point(100, 3);
			this.l_FibexUpdate.Name = "l_FibexUpdate";
			this.l_FibexUpdate.Size = new System.Drawing.Size(429, 13);
			this.l_FibexUpdate.TabIndex = 17;
			this.l_FibexUpdate.Text = "Don\'t forget to create a manual backup of your project file before updating.";
			this.l_FibexUpdate.Visible = false;
			// 
			// OpenFileDialogEx
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.l_FibexUpdate);
			this.Controls.Add(this.gb_FileInfo);
			this.FileDlgCaption = "Select a Communication Cluster";
			this.FileDlgDefaultExt = "xml";
			this.FileDlgDefaultViewMode = FolderViewMode.List;
			this.FileDlgEnableOkBtn = false;
			this.FileDlgFilter = "";
			this.FileDlgOkCaption = "Select";
			this.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.Name = "OpenFileDialogEx";
			this.Size = new System.Drawing.Size(448, 96);
			this.EventClosingDialog += new System.ComponentModel.CancelEventHandler(this.MyOpenFileDialogControl_ClosingDialog);
			this.EventFileNameChanged += new torneTec.FlexRayMM.GUI.Controls.FileDialogAddOn.FileDialogControlBase.PathChangedEventHandler(this.MyOpenFileDialogControl_FileNameChanged);
			this.EventFilterChanged += new torneTec.FlexRayMM.GUI.Controls.FileDialogAddOn.FileDialogControlBase.FilterChangedEventHandler(this.MyOpenFileDialogControl_EventFilterChanged);
			this.gb_FileInfo.ResumeLayout(false);
			this.gb_FileInfo.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		#endregion
	}
}
