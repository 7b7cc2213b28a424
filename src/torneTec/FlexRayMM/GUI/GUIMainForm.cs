/*
 * Builds the main window's behaviour around a project manager, a FIBEX reader component and a
 * FlexRay configuration manager that are passed in by the caller. The constructor creates a shared
 * hardware helper and a tree-node transformer, hands them to every view window, and subscribes to
 * change events so that the title bar, menu check marks and enabled states follow the project
 * state. The menu and toolbar commands for new, open, save, import and the tools dialogs run the
 * license check first. Long operations then run through StartAsThread, with
 * SetOperationEnable(false) before and SetOperationEnable(true) after, so the UI keeps painting
 * but cannot start a second command. Once the form is shown, command-line arguments are evaluated
 * in a fixed order, and the process exit code is set to -1 if any step fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.IO;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using torneTec.FlexRayMM.GUI.InternalDesign;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.ProjectManager;
using torneTec.FlexRayMM.ProjectManager.Interfaces;
using System.Threading;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.MessageManager;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.KMatrixImporter.Interfaces;
using torneTec.FlexRayMM.GeneratorsManager.Interfaces;
using torneTec.FlexRayMM.GeneratorsManager;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using System.ComponentModel;
using System.Drawing;
using torneTec.Common.Licensing;
using System.Reflection;

namespace torneTec.FlexRayMM.GUI
{
    public partial class GUIMainForm : Form
    {
        /// <summary>
        /// Holds the caption set by InitializeComponent. SetWindowTitle adds it as a suffix, so
        /// project "Demo" with unsaved changes shows as "Demo* - " followed by this caption.
        /// </summary>
        private string FormTitle;
        /// <summary>
        /// Created at the end of the constructor, so it is null during earlier calls.
        /// SetOperationEnable checks for null for that reason, and SearchNextItem reads its
        /// CurrentWindow.
        /// </summary>
        private FocusManager m_FocusManager;
        /// <summary>
        /// Set when operations are disabled and focused again when they are re-enabled. It is not
        /// cleared afterwards, so a later enable focuses the same window again.
        /// </summary>
        private Control m_LastFocusedInnerWindowBeforeEnable;
        private IProjectManagerController m_ProjectManager;
        private IMessageManagerMessageProvider m_MMProvider;
        /// <summary>
        /// Callback for reporting numbered messages. It takes a message id, a priority, a sender
        /// and optional parameters.
        /// </summary>
        private torneTec.FlexRayMM.MessageManager.Interfaces.SendMessage m_SendMessageFunction;
        private ProjectComponentsContainer projectComponentsContainer;

        /// <summary>
        /// The last directories used for FIBEX import and for project files, always stored with a
        /// trailing backslash. The dialogs use them as their initial directory. They start empty
        /// and are updated only by import, open and save-as.
        /// </summary>
        private string CurrentFIBEXImportDirectory = "";
        private string CurrentProjectDirectory = "";
        /// <summary>
        /// Starts true and is set false once the user has agreed to close. The FormClosing raised
        /// again by Application.Exit then skips the save question.
        /// </summary>
        private bool AskIfExist = true;

        public GUIMainForm(IMessageManagerMessageProvider messageProvider,
                           ProjectComponentsContainer projectComponentsContainer,
                           IFlexRayConfigurationManager flexRayConfigManager,
                           IDataStructure fibexDataStructure,
                           IProjectManagerController projectManager,
                           SendMessage sendMessageFunction)
        {
            // Stored before anything else, because the FlexRayConfigManager property used further
            // down reads this field.
            this.flexRayConfigManager = flexRayConfigManager;
            this.fibexDataStructure = fibexDataStructure;

            // These are static fields, so every ParameterProviderFactory user in the process sees
            // the managers of the form constructed last.
            ParameterProviderFactory.torneTecNodeManager = flexRayConfigManager;
            ParameterProviderFactory.guiProjectComponent = projectComponentsContainer.GUIComponent;

            // need to bring data manager and controller form together
            hardwareWrapper = new HardwareConfigurationHelper(flexRayConfigManager, projectComponentsContainer.ConfigurationComponent, sendMessageFunction); // create helper
            // One transformer instance is shared by all four tree views, the XCP dialog and the
            // element selection dialog, so parameter changes made in any of them go through the
            // same object.
            dataTransformer = new DataManagerTreeNodeTransformer(flexRayConfigManager, fibexDataStructure, flexRayConfigManager.GetdSPACENodeData(), projectComponentsContainer.GUIComponent, hardwareWrapper, projectComponentsContainer.FIBEXComponent, projectComponentsContainer.ConfigurationComponent, sendMessageFunction);

            m_MMProvider = messageProvider;

            this.projectComponentsContainer = projectComponentsContainer;
            // Project loading calls back through this delegate when it needs a FIBEX path. See
            // GetFIBEXFileNameForProjectManager for how the answer is chosen.
            FibexReaderComponent.GetFibexFileName = new GetFIBEXFileName(GetFIBEXFileNameForProjectManager);

            m_ProjectManager = projectManager;
            m_SendMessageFunction = sendMessageFunction;
            // The designer fields exist only after this call. Every access to a control below must
            // come after it, and the designer's SendMessage = null settings would overwrite any
            // earlier assignment.
            InitializeComponent();
            // Read before SetWindowTitle replaces Text. Otherwise the suffix would already contain
            // a project name.
            FormTitle = this.Text;
            SetWindowTitle();
            projectManager.CurrentProjectNameChangedEvent +=new CurrentProjectNameChanged(ProjectManager_CurrentProjectNameChangedEvent);
            projectManager.IsChangedPropertyChangedEvent +=new IsChangedPropertyChanged(ProjectManager_IsChangedPropertyChangedEvent);
            // Sets the initial import-dependent enable state. The change event subscribed just
            // below keeps it current afterwards.
            SetControlEnableDependedOfFIBEXImportState();
            hardwareWrapper.HardwareConfigurationChangedEvent += new EventHandler(hardwareConfigurationChanged);
            FibexReaderComponent.FibexImportedChangedEvent +=new PropertyChangedEventHandler(Business_FibexImportedChangedEvent);
            projectComponentsContainer.GUIComponent.ArePhysicalDataTypesDeducedChangedEvent += new PropertyChangedEventHandler(m_Business_ArePhysicalDataTypesDeducedChangedEvent);
            FibexReaderComponent.SaveRelativeFibexPathChanged += new PropertyChangedEventHandler(m_Business_SaveRelativeFibexPathChanged);
            // The FIBEX view and both configuration views get the same transformer, consistency
            // checker and node data. A parameter edited in one view therefore refers to the same
            // objects as in the others.
            fibexViewWindow1.SetData(dataTransformer, FlexRayConfigManager.GetdSPACENodeConsistencyChecker(), FlexRayConfigManager.GetdSPACENodeData());
            fibexViewWindow1.SendMessage = sendMessageFunction;
            messageViewerWindow1.MessageProvider = messageProvider;
            configurationViewWindow1.SetData(dataTransformer, FlexRayConfigManager.GetdSPACENodeConsistencyChecker(), FlexRayConfigManager.GetdSPACENodeData());
            configurationViewWindow1.SendMessage = sendMessageFunction;
            configurationViewWindow2.SetData(dataTransformer, FlexRayConfigManager.GetdSPACENodeConsistencyChecker(), FlexRayConfigManager.GetdSPACENodeData());
            configurationViewWindow2.SendMessage = sendMessageFunction;
            taskViewWindow1.SetData(dataTransformer, flexRayConfigManager, FibexReaderComponent);
            taskViewWindow1.SendMessage = sendMessageFunction;
            // Order matters: createImageList fills the list with the plain icons, and
            // ExtendImageList then adds a lightened "Disabled" copy of each key that is present at
            // that point.
            createImageList(TreeViewImageList);
            ExtendImageList(TreeViewImageList);
            m_FocusManager = new FocusManager(this);
            helpProvider1.HelpNamespace = GetHelpPath();
            // Command-line state starts cleared. EvaluateCommandLineParameters sets it later,
            // after the form is shown.
            commandLineExitWithoutSave = false;
            commandLineFibexPath = null;
            useCommandLineFibexPath = false;

            //Due to initializing the License Mechanism by torneTec.Common.Licensing
            //code will detect the License information 

            Alabama l_AL = new Alabama();
            DSCCPPCLIMD5 l_lucy = new DSCCPPCLIMD5();
            // The address from PlaceSupporter's default instance is passed to Houston before
            // SanFrancisco and LasVegas are called.
            String l_em_num = PlaceSupporter.DefaultPlaceSupporter.Address;
            l_AL.Houston(l_em_num);
           

            l_AL.SanFrancisco();

            // In the constructor an AlabamaException from LasVegas only sends the license-invalid
            // message and construction continues. The command handlers below return instead.
            try
            {
                l_AL.LasVegas();

            }
            catch (AlabamaException)
            {
                sendMessageFunction.Invoke(MessageIDList.FLEXRAY0506_LicenseKeyIsInvalid, MessagePriority.Normal, null, null);
            }
        }

        /// <summary>
        /// At most one modeless controller window exists. The field is null when none is open, and
        /// the FormClosed handler resets it so the next click creates a new one.
        /// </summary>
        private ControllerForm m_ControllerForm;

        /// <summary>
        /// True exactly while SetOperationEnable(false) is in effect. FormClosing cancels any close
        /// request while it is set.
        /// </summary>
        bool threadIsRunning = false;
        
        private DataManagerTreeNodeTransformer dataTransformer;

        private HardwareConfigurationHelper hardwareWrapper;

     

        private IFlexRayConfigurationManager flexRayConfigManager;

        /// <summary>
        /// Read from the container on every access rather than cached.
        /// </summary>
        private FIBEXReaderProjectComponent FibexReaderComponent
        {
            get { return projectComponentsContainer.FIBEXComponent; }
        }

        private IDataStructure fibexDataStructure;
       
        private static string GetHelpPath()
        {
            // The help file under TORNETEC_ROOT is used if it exists. Otherwise it is taken from
            // the current directory, whether or not it exists there.
            string helpPath = Environment.GetEnvironmentVariable("TORNETEC_ROOT");
            if (helpPath != null)
            {
                // For a root value R this becomes R\Doc\Online\FlexRayConfigToolRef.chm.
                helpPath = Path.Combine(helpPath, @"Doc\Online\FlexRayConfigToolRef.chm");
                if (System.IO.File.Exists(helpPath))
                {
                    return helpPath;
                }
            }
            return Path.Combine(Environment.CurrentDirectory, "FlexRayConfigToolRef.chm");
        }

        /// <summary>
        /// Import and save commands swap their state. Before a FIBEX file is imported, only the
        /// import commands and the FIBEX recent list are usable. After import, those are disabled,
        /// and save, save-as and the tools items are enabled. A null container counts as not
        /// imported.
        /// </summary>
        private void SetControlEnableDependedOfFIBEXImportState()
        {
            bool newEnableState;
            if (projectComponentsContainer != null)
            {
                newEnableState = FibexReaderComponent.FIBEXImported;
            }
            else
            {
                newEnableState = false;
            }
            saveToolStripMenuItem.Enabled = newEnableState;
            saveAsToolStripMenuItem.Enabled = newEnableState;
            saveToolStripButton.Enabled = newEnableState;
            FIBEXImportToolStripButton.Enabled = !newEnableState;
            ImportFIBEXToolStripMenuItem.Enabled = !newEnableState;
            FIBEXFileListMenu.FilePathEnable = !newEnableState;
            ControllerToolStripMenuItem.Enabled = newEnableState;
            BoardToolStripMenuItem.Enabled = newEnableState;
            crcConfigurationToolStripMenuItem.Enabled = newEnableState;
            deducePhysicalDataTypesToolStripMenuItem.Enabled = newEnableState;
            saveRelativeFIBEXPathToolStripMenuItem.Enabled = newEnableState;
            xcpConfigurationToolStripMenuItem.Enabled = newEnableState;
            elementSelectionToolStripMenuItem.Enabled = newEnableState;
        }

        private void m_Business_SaveRelativeFibexPathChanged(object sender, PropertyChangedEventArgs e)
        {
            // The change notification can arrive on a worker thread. The update is marshalled to
            // the thread that owns the menu strip holding the item, or run directly when already
            // on it.
            ThreadStart ts = delegate()
            {
                saveRelativeFIBEXPathToolStripMenuItem.Checked = FibexReaderComponent.SaveRelativeFibexPath;
            };
            if (saveRelativeFIBEXPathToolStripMenuItem.Owner.InvokeRequired)
            {
                saveRelativeFIBEXPathToolStripMenuItem.Owner.Invoke(ts);
            }
            else
            {
                ts();
            }
        }

        /// <summary>
        /// Same marshalling pattern as the relative-path handler: the check mark mirrors the GUI
        /// component's deduction flag.
        /// </summary>
        private void m_Business_ArePhysicalDataTypesDeducedChangedEvent(object sender, PropertyChangedEventArgs e)
        {
            ThreadStart ts = delegate()
            {
                deducePhysicalDataTypesToolStripMenuItem.Checked = projectComponentsContainer.GUIComponent.ArePhysicalDataTypesDeduced;
            };
            if (deducePhysicalDataTypesToolStripMenuItem.Owner.InvokeRequired)
            {
                deducePhysicalDataTypesToolStripMenuItem.Owner.Invoke(ts);
            }
            else
            {
                ts();
            }
        }

        /// <summary>
        /// Calls must come in pairs, false then true, around each long operation. Disabling records
        /// the focused window, sets threadIsRunning, shows the busy status image and sets the wait
        /// cursor. Enabling reverses these and restores focus.
        /// </summary>
        private void SetOperationEnable(bool enable)
        {
            if (!enable && m_FocusManager != null)
            {
                m_LastFocusedInnerWindowBeforeEnable = m_FocusManager.CurrentWindow;
            }
            threadIsRunning = !enable;
            ImageToolStripStatusLabel.Visible = !enable;
            WindowMenuStrip.Enabled = enable;
            CommandsToolStrip.Enabled = enable;
            fibexViewWindow1.Enabled = enable;
            configurationViewWindow1.Enabled = enable;
            configurationViewWindow2.Enabled = enable;
            taskViewWindow1.Enabled = enable;
            propertyGridWindow1.Enabled = enable;
            if (enable && m_LastFocusedInnerWindowBeforeEnable != null)
            {
                m_LastFocusedInnerWindowBeforeEnable.Focus();
            }
            if (enable)
            {
                this.Cursor = Cursors.Default;
            }
            else
            {
                this.Cursor = Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// Sends the message with this form as the sender.
        /// </summary>
        private void SendMessage(MessageIDList messageId, MessagePriority priority, params object[] parameters)
        {
            m_SendMessageFunction(messageId, priority, this, parameters);
        }

        /// <summary>
        /// For each key, for example "Folder", a lightened copy is added under "DisabledFolder".
        /// The blank "&lt;empty&gt;" entry also gets a "Disabled&lt;empty&gt;" copy.
        /// </summary>
        private void ExtendImageList(ImageList Src)
        {
            foreach (string key in Src.Images.Keys)
            {
                Bitmap bitmap = (Bitmap)Src.Images[key];
                Src.Images.Add("Disabled"+key, this.CreateNewImage(bitmap));
            }
        }
        /// <summary>
        /// Copies pixel by pixel with GetPixel and SetPixel, so the cost grows with the image area.
        /// A 16x16 icon takes 256 calls of each.
        /// </summary>
        private Bitmap CreateNewImage(Bitmap Org)
        {
            Bitmap b = new Bitmap(Org.Width, Org.Height);

            for (int x = 0; x < Org.Width; x++)
            {
                for (int y = 0; y < Org.Height; y++)
                {
                    Color c = Org.GetPixel(x, y);
                    b.SetPixel(x, y, this.CreateNewColor(c));
                }
            }
            return b;
        }
        /// <summary>
        /// Alpha is kept and each colour channel is moved three quarters of the way toward 255,
        /// which washes the image out toward white.
        /// </summary>
        private Color CreateNewColor(Color Org)
        {
            Color newColor = Color.FromArgb(Org.A,
                                            IncPC(Org.R,0.75f),
                                            IncPC(Org.G, 0.75f),
                                            IncPC(Org.B, 0.75f));
            return newColor;
        }
        private byte IncPC(byte b, float p)
        {
            // Worked value: b=100 gives 0.75*155=116.25, truncated to 116, plus 100 = 216. b=0
            // gives 191, and b=255 stays 255. With p at most 1 the sum never exceeds 255, so the
            // byte cast cannot wrap.
            return (byte)((byte)(p*(255f-b))+b);
        }

        private void createImageList(ImageList dest)
        {
            // Clears the list first, so the blank image inserted next always sits at index 0.
            dest.Images.Clear();
            InsertEmptyImage(dest);
            Assembly assembly = this.GetType().Assembly;
            foreach (string file in assembly.GetManifestResourceNames())
            {
                // Only embedded resources whose names start with the icons namespace and end in
                // ".ico" are loaded. Any other resource in the assembly is ignored.
                if (file.StartsWith("torneTec.FlexRayMM.GUI.InternalDesign.Icons")&&file.EndsWith(".ico"))
                {
                    System.Drawing.Icon loadImg = new System.Drawing.Icon(assembly.GetManifestResourceStream(file));
                    string[] strKeys = file.Split('.');
                    // The key is the next-to-last dot segment of the resource name.
                    // "torneTec.FlexRayMM.GUI.InternalDesign.Icons.Folder.ico" gives "Folder". Two
                    // icons with the same last segment would clash.
                    string imgKey = strKeys[strKeys.Length-2];
                    dest.Images.Add(imgKey, loadImg);
                }
            }
        }

        private static void InsertEmptyImage(ImageList imageList)
        {
            // A new 16x16 bitmap is fully transparent, which gives a blank entry under the key
            // "<empty>".
            Bitmap bmp = new Bitmap(16, 16);
            imageList.Images.Add("<empty>", bmp);
        }

        private void SetWindowTitle()
        {
            string changedChar;
            // An asterisk after the project name marks unsaved changes.
            if (m_ProjectManager.IsChanged)
            {
                changedChar = "*";
            }
            else
            {
                changedChar = "";
            }
            this.Text = GetWindowTitleProjectName() + changedChar + " - " + FormTitle;
        }

        private string GetWindowTitleProjectName()
        {
            if (m_ProjectManager.CurrentProjectName == null)
            {
                return Strings.DefaultProjectName;
            }
            else
            {
                // "dir/Demo.prj" becomes "Demo".
                return Path.GetFileNameWithoutExtension(m_ProjectManager.CurrentProjectName);
            }
        }

        /// <summary>
        /// The OpenFileDialog is shared with project loading, so its title, filter and extension
        /// are reset on every call. OpenFileDialog_FileOk uses the title to tell the two uses
        /// apart. Returns null on cancel.
        /// </summary>
        private string GetFIBEXFileName()
        {
            OpenFileDialog.Title = Strings.FIBEXImportDialogTitle;
            OpenFileDialog.InitialDirectory = CurrentFIBEXImportDirectory;
            OpenFileDialog.FileName = "";
            OpenFileDialog.Filter = "FIBEX File (*.xml)|*.xml";
            OpenFileDialog.FilterIndex = 1;
            OpenFileDialog.DefaultExt = "xml";
            DialogResult result = OpenFileDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                return OpenFileDialog.FileName;
            }
            else
            {
                return null;
            }
        }

        private string GetFIBEXFileNameForProjectManager()
        {
            // In command-line mode the path given on the command line is returned without any
            // prompt, even when it is null.
            if (useCommandLineFibexPath)
            {
                return commandLineFibexPath;
            }
            // Otherwise the user first confirms whether to look for the FIBEX file. Answering No
            // returns null.
            DialogResult loadFibexDialogResult = MessageBox.Show(Strings.FIBEXNotFoundAtProjectLoadText, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
            if (loadFibexDialogResult == DialogResult.Yes)
            {
                return GetFIBEXFileName();
            }
            return null;
        }

        /// <summary>
        /// Returns true when nothing is unsaved, when the command line asked to exit without
        /// saving, or when the user chooses No. Yes returns the result of the save, so a failed or
        /// cancelled save also stops the caller. Cancel returns false.
        /// </summary>
        private bool CanProjectCleared()
        {
            if (m_ProjectManager.IsChanged && !commandLineExitWithoutSave)
            {
                DialogResult result = AskUserForContinueWithOrWithoutProjectSavingOrCancel();
                if (result == DialogResult.Yes)
                {
                    return SaveProject();
                }
                else if (result == DialogResult.Cancel)
                {
                    return false;
                }
            }
            return true;
        }

        private static DialogResult AskUserForContinueWithOrWithoutProjectSavingOrCancel()
        {
            return MessageBox.Show(Strings.AskUserForProjectSavingText, Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Runs the delegate on a new thread and blocks the caller until it ends. Meanwhile
        /// DoEvents keeps processing window messages about every millisecond, so the form repaints
        /// and cross-thread Invoke calls from the worker can complete. Input is also processed,
        /// which is why callers disable the controls first.
        /// </summary>
        private void StartAsThread(ThreadStart Running)
        {
            Thread thread = new Thread(Running);
            thread.Start();
            while (thread.IsAlive)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Runs the license check, asks for a file name, then saves on a worker thread. It returns
        /// false on license failure or dialog cancel, and otherwise returns the save result.
        /// </summary>
        private bool SaveProjectAs()
        {
            //Due to initializing the License Mechanism by torneTec.Common.Licensing
            //code will detect the License information 

            Alabama l_AL = new Alabama();
            DSCCPPCLIMD5 l_lucy = new DSCCPPCLIMD5();
            String l_em_num = PlaceSupporter.DefaultPlaceSupporter.Address;
            
            l_AL.Houston(l_em_num);
            

            l_AL.SanFrancisco();
            try
            {
                l_AL.LasVegas();

            }
            catch (AlabamaException)
            {
                    m_SendMessageFunction(MessageIDList.FLEXRAY0506_LicenseKeyIsInvalid, MessagePriority.Normal, null, null);
                    return false;
              
            }
          

            string projectFileName = GetProjectSaveFileNameFromUser();
            if (projectFileName == null)
            {
                return false;
            }
            // The component receives the project path before the save starts.
            FibexReaderComponent.ProjectPath = projectFileName;
            SetOperationEnable(false);
            // The directory is updated before the save runs, and stored with a trailing backslash
            // like the other directory fields.
            CurrentProjectDirectory = Path.GetDirectoryName(projectFileName) + "\\";
            bool savingWasSuccessful = false;
            StartAsThread(delegate() { savingWasSuccessful = m_ProjectManager.SaveAs(projectFileName); });
            // Added to the recent-project list whatever the save returned.
            ProjectFileListMenu.Add(projectFileName);
            SetOperationEnable(true);
            return savingWasSuccessful;
        }

        /// <summary>
        /// SaveFileDialog_FileOk keeps the dialog open for names that are not C identifiers, so any
        /// returned name has passed that check. Cancel gives null.
        /// </summary>
        private string GetProjectSaveFileNameFromUser()
        {
            SaveFileDialog.InitialDirectory = CurrentProjectDirectory;
            SaveFileDialog.FileName = "";
            DialogResult result = SaveFileDialog.ShowDialog();
            if (result != DialogResult.OK)
            {
                return null;
            }
            return SaveFileDialog.FileName;
        }

        private bool SaveProject()
        {
            //Due to initializing the License Mechanism by torneTec.Common.Licensing
            //code will detect the License information 

            Alabama l_AL = new Alabama();
            DSCCPPCLIMD5 l_lucy = new DSCCPPCLIMD5();
            String l_em_num = PlaceSupporter.DefaultPlaceSupporter.Address;

            l_AL.Houston(l_em_num);
           

            l_AL.SanFrancisco();
           
            try
            {
                l_AL.LasVegas();

            }
            catch (AlabamaException)
            {
                    m_SendMessageFunction(MessageIDList.FLEXRAY0506_LicenseKeyIsInvalid, MessagePriority.Normal, null, null);
                    return false;
               
            }

            // A project that has never been saved has no name, so saving falls through to save-as,
            // which runs the license check again.
            if (m_ProjectManager.CurrentProjectName == null)
            {
                return SaveProjectAs();
            }
            else
            {
                SetOperationEnable(false);
                bool savingWasSuccessful = false;
                StartAsThread(delegate() { savingWasSuccessful = m_ProjectManager.Save(); });
                SetOperationEnable(true);
                return savingWasSuccessful;
            }
        }

        /// <summary>
        /// New search texts are added once to both the autocomplete source and the drop-down
        /// history. The search then runs in the focused inner window only if that window implements
        /// ITextFinder, passing the text in upper case. Otherwise nothing is searched.
        /// </summary>
        private void SearchNextItem(string Text)
        {
            if (!SearchToolStripComboBox.AutoCompleteCustomSource.Contains(Text))
            {
                SearchToolStripComboBox.AutoCompleteCustomSource.Add(Text);
                SearchToolStripComboBox.Items.Add(Text);
            }

            ITextFinder finder = m_FocusManager.CurrentWindow as ITextFinder;
            if (finder != null)
            {
                Cursor old = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                bool found = finder.FindNext(Text.ToUpper());
                this.Cursor = old;
                if (!found)
                {
                    MessageBox.Show(Strings.NoElementFound, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        #region Event handling

        /// <summary>
        /// Marshals the enable-state update to the UI thread when the import flag changes on a
        /// worker thread.
        /// </summary>
        private void Business_FibexImportedChangedEvent(object sender, PropertyChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                this.Invoke(new ThreadStart(SetControlEnableDependedOfFIBEXImportState));
            }
            else
            {
                SetControlEnableDependedOfFIBEXImportState();
            }
        }

        private void ImportFIBEXToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImportFIBEX(null);
        }

        /// <summary>
        /// A null or missing path opens the file dialog. A missing non-null path, for example a
        /// stale recent-list entry, first sends the file-not-found message. The import runs on a
        /// worker thread, and the path joins the recent-FIBEX list only on success. The return
        /// value reports success.
        /// </summary>
        private bool ImportFIBEX(string FIBEXPath)
        {
            //Due to initializing the License Mechanism by torneTec.Common.Licensing
            //code will detect the License information 

            Alabama l_AL = new Alabama();
            DSCCPPCLIMD5 l_lucy = new DSCCPPCLIMD5();
            String l_em_num = PlaceSupporter.DefaultPlaceSupporter.Address;

            l_AL.Houston(l_em_num);


            l_AL.SanFrancisco();

            try
            {
                l_AL.LasVegas();

            }
            catch (AlabamaException)
            {
                m_SendMessageFunction(MessageIDList.FLEXRAY0506_LicenseKeyIsInvalid, MessagePriority.Normal, null, null);
                return false;

            }
          

            // File.Exists returns false for null, so the menu command's null argument also reaches
            // the dialog.
            if (!System.IO.File.Exists(FIBEXPath))
            {
                if (FIBEXPath != null)
                {
                    SendMessage(MessageIDList.FLEXRAY0406_FailedToFindRequiredFile,MessagePriority.Normal,FIBEXPath);
               }
                FIBEXPath = GetFIBEXFileName();
            }
            if (FIBEXPath != null)
            {
                // Remembered even when the import fails afterwards.
                CurrentFIBEXImportDirectory = Path.GetDirectoryName(FIBEXPath) + "\\";
                SetOperationEnable(false);
                bool fibexWasImported = false;
                StartAsThread(delegate() { fibexWasImported = FibexReaderComponent.ImportFibexFile(FIBEXPath, hardwareWrapper); });
                if (fibexWasImported)
                {
                    FIBEXFileListMenu.Add(FIBEXPath);
                    SetOperationEnable(true);
                    return true;
                }
                SetOperationEnable(true);
                return false;
            }
            return false;
        }

        private void ControllerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //Due to initializing the License Mechanism by torneTec.Common.Licensing
            //code will detect the License information 

            Alabama l_AL = new Alabama();
            DSCCPPCLIMD5 l_lucy = new DSCCPPCLIMD5();
            String l_em_num = PlaceSupporter.DefaultPlaceSupporter.Address;
            
            l_AL.Houston(l_em_num);
          

            l_AL.SanFrancisco();
            
            try
            {
                l_AL.LasVegas();

            }
            catch (AlabamaException)
            {
                    m_SendMessageFunction(MessageIDList.FLEXRAY0506_LicenseKeyIsInvalid, MessagePriority.Normal, null, null);
                    return;
               
            }
           

            // Shows the existing controller window instead of opening a second one.
            if (m_ControllerForm == null)
            {
                m_ControllerForm = new ControllerForm(hardwareWrapper);
                m_ControllerForm.FormClosed += new FormClosedEventHandler(m_ControllerForm_FormClosed);

                 // Each child dialog gets the same help file path as the main form.
                 m_ControllerForm.helpProvider1.HelpNamespace = helpProvider1.HelpNamespace;
                m_ControllerForm.Show();
            }
            else
            {
                m_ControllerForm.BringToFront();
            }
        }

        /// <summary>
        /// Unsubscribes and clears the field so the form can be released and recreated on the next
        /// click.
        /// </summary>
        private void m_ControllerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_ControllerForm.FormClosed -= new FormClosedEventHandler(m_ControllerForm_FormClosed);
            m_ControllerForm = null;
        }

        private void GeneratorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowGeneratorsForm(false);
        }

        /// <summary>
        /// Modal generator dialog. The command line passes true to request direct code generation.
        /// </summary>
        private void ShowGeneratorsForm(bool generateCodeDirectly)
        {
            //Due to initializing the License Mechanism by torneTec.Common.Licensing
            //code will detect the License information 

            Alabama l_AL = new Alabama();
            DSCCPPCLIMD5 l_lucy = new DSCCPPCLIMD5();
            String l_em_num = PlaceSupporter.DefaultPlaceSupporter.Address;
           
            l_AL.Houston(l_em_num);
           

            l_AL.SanFrancisco();
           
            try
            {
                l_AL.LasVegas();

            }
            catch (AlabamaException)
            {
                    m_SendMessageFunction(MessageIDList.FLEXRAY0506_LicenseKeyIsInvalid, MessagePriority.Normal, null, null);
                    return;
                
            }
           
           
            // The title-style project name and the full project path are both passed, together
            // with the managers and the message provider.
            GeneratorsForm generatorsForm = new GeneratorsForm(GetWindowTitleProjectName(),
                                                               m_ProjectManager.CurrentProjectName,
                                                               flexRayConfigManager,
                                                               projectComponentsContainer.GeneratorsManager,
                                                               projectComponentsContainer.GUIComponent,
                                                               m_MMProvider);
            generatorsForm.helpProvider1.HelpNamespace = helpProvider1.HelpNamespace;
            generatorsForm.GenerateCodeDirectly = generateCodeDirectly;
            generatorsForm.ShowDialog();
        }

        private void newToolStripButton_Click(object sender, EventArgs e)
        {
            //Due to initializing the License Mechanism by torneTec.Common.Licensing
            //code will detect the License information 

            Alabama l_AL = new Alabama();
            DSCCPPCLIMD5 l_lucy = new DSCCPPCLIMD5();
            String l_em_num = PlaceSupporter.DefaultPlaceSupporter.Address;

            l_AL.Houston(l_em_num);


            l_AL.SanFrancisco();
           
            try
            {
                l_AL.LasVegas();

            }
            catch (AlabamaException)
            {
                    m_SendMessageFunction(MessageIDList.FLEXRAY0506_LicenseKeyIsInvalid, MessagePriority.Normal, null, null);
                    return;
              
            }
           


            // Clears the project only after any unsaved changes have been dealt with. The property
            // grid is emptied afterwards so it no longer shows objects from the cleared project.
            if (CanProjectCleared())
            {
                SetOperationEnable(false);
                ThreadStart clearProject = delegate() { m_ProjectManager.Clear(); };
                StartAsThread(clearProject);
                propertyGridWindow1.SelectedObject = null;
                SetOperationEnable(true);
            }
        }

        private void saveAsToolStripButton_Click(object sender, EventArgs e)
        {
            SaveProjectAs();
        }

        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            SaveProject();
        }

        private void openToolStripButton_Click(object sender, EventArgs e)
        {
            OpenProject(null);
        }

        /// <summary>
        /// Opens the given path directly only if the file exists and its name is a C identifier.
        /// Otherwise the user picks a file. It returns true only when loading succeeds.
        /// </summary>
        private bool OpenProject(string projectPath)
        {
            //Due to initializing the License Mechanism by torneTec.Common.Licensing
            //code will detect the License information 

            Alabama l_AL = new Alabama();
            DSCCPPCLIMD5 l_lucy = new DSCCPPCLIMD5();
            String l_em_num = PlaceSupporter.DefaultPlaceSupporter.Address;

            l_AL.Houston(l_em_num);
           

            l_AL.SanFrancisco();
            
            try
            {
                l_AL.LasVegas();

            }
            catch (AlabamaException)
            {
                    m_SendMessageFunction(MessageIDList.FLEXRAY0506_LicenseKeyIsInvalid, MessagePriority.Normal, null, null);
                    return false;

            }
           
            if (CanProjectCleared())
            {
                // Passing true also shows a warning box for an invalid name before the dialog
                // opens.
                if (!ProjectFileNameExistsAndIsAnsiC(projectPath, true))
                {
                    projectPath = GetLoadProjectPathFromUser();
                }
                if (projectPath != null)
                {
                    // The path is handed to the FIBEX component before loading starts, and the
                    // property grid is cleared before the old objects go away.
                    FibexReaderComponent.ProjectPath = projectPath;
                    SetOperationEnable(false);
                    CurrentProjectDirectory = Path.GetDirectoryName(projectPath) + "\\";
                    propertyGridWindow1.SelectedObject = null;
                    bool loadingWasSuccessful = false;
                    StartAsThread(delegate() { loadingWasSuccessful = m_ProjectManager.Load(projectPath); });
                    if (loadingWasSuccessful)
                    {
                        // If loading had to use a different FIBEX path, the project is marked
                        // changed so the new path gets saved.
                        if (FibexReaderComponent.FibexPathWasChangedInLoading)
                        {
                            FibexReaderComponent.IsChanged = true;
                        }
                        ProjectFileListMenu.Add(projectPath);
                        // Both recent lists are updated: the project file and the FIBEX file it
                        // imported.
                        FIBEXFileListMenu.Add(FibexReaderComponent.ImportedFibexFilePathName);
                        SetOperationEnable(true);
                        return true;
                    }
                    SetOperationEnable(true);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false for a missing or null path, sending the file-not-found message only for a
        /// non-null path. It also returns false when the file name without extension is not a C
        /// identifier. For example, "my project.prj" fails and "Demo_1.prj" passes.
        /// </summary>
        private bool ProjectFileNameExistsAndIsAnsiC(string projectPath, bool showMessageBox)
        {
            if (!System.IO.File.Exists(projectPath))
            {
                if (projectPath != null)
                {
                    SendMessage(MessageIDList.FLEXRAY0406_FailedToFindRequiredFile, MessagePriority.Normal, projectPath);
               }
                return false;
            }
            if (!IsAnsiCName(Path.GetFileNameWithoutExtension(projectPath)))
            {
                SendMessage(MessageIDList.FLEXRAY0508_InvalidName, MessagePriority.Normal); // Invalid Name
                if (showMessageBox)
                {
                    MessageBox.Show(Strings.ProjectNameWarning, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reconfigures the shared OpenFileDialog for project files. Its title is what makes
        /// OpenFileDialog_FileOk apply the name check. Returns null on cancel.
        /// </summary>
        private string GetLoadProjectPathFromUser()
        {
            OpenFileDialog.Title = Strings.ProjectLoadDialogTitle;
            OpenFileDialog.InitialDirectory = CurrentProjectDirectory;
            OpenFileDialog.FileName = "";
            OpenFileDialog.Filter = "Project File (*.prj)|*.prj";
            OpenFileDialog.FilterIndex = 1;
            OpenFileDialog.DefaultExt = "prj";
            DialogResult result = OpenFileDialog.ShowDialog();
            if (result != DialogResult.OK)
            {
                return null;
            }
            return OpenFileDialog.FileName;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void SearchToolStripComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the search box searches the next match, then gives focus back to the box so
            // the user can press Enter again.
            if (e.KeyCode == Keys.Return)
            {
                SearchNextItem(((ToolStripComboBox)sender).Text);
                ((ToolStripComboBox)sender).Focus();
            }
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            SearchNextItem(SearchToolStripComboBox.Text);
        }

        /// <summary>
        /// While a worker thread runs, closing is refused. On the first close the user is asked
        /// about unsaved changes. If closing is allowed, Application.Exit is called and returns
        /// early. The FormClosing it raises then skips the question and saves the settings. If the
        /// user cancels, the settings are still saved below.
        /// </summary>
        private void GUIMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (threadIsRunning)
            {
                e.Cancel = true;
                return;
            }
            else if(AskIfExist)
            {
                
                if (CanProjectCleared())
                {
                    e.Cancel = false;
                    AskIfExist = false;
                    Application.Exit();
                    return;
                }
                else
                {
                    e.Cancel = true;
                }
            }
            InternalDesign.Properties.Settings.Default.Save();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new AboutForm().ShowDialog();
        }

        /// <summary>
        /// Re-evaluated every time the Tools menu opens, because whether generation is possible
        /// depends on the current project state.
        /// </summary>
        private void toolsToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            GeneratorsToolStripMenuItem.Enabled = projectComponentsContainer.GeneratorsManager.IsCodeGenerationPossible;
        }

        private void contentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.TableOfContents);
        }

        private void indexToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.Index);
        }

        private void searchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the help search page with an empty search string.
            Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.Find, "");
        }

        private void ProjectManager_IsChangedPropertyChangedEvent(bool NewState)
        {
            // May be raised on a worker thread during load or save. Invoke blocks until the title
            // is updated, which works because StartAsThread keeps the UI thread pumping messages.
            this.Invoke(new ThreadStart(SetWindowTitle));
        }

        private void ProjectManager_CurrentProjectNameChangedEvent(object sender, EventArgs args)
        {
            this.Invoke(new ThreadStart(SetWindowTitle));
        }

        /// <summary>
        /// Opens the hardware dialog modally after the license check. The property grid is
        /// refreshed afterwards because hardware choices can change the values it shows.
        /// </summary>
        private void BoardToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            //Due to initializing the License Mechanism by torneTec.Common.Licensing
            //code will detect the License information 

            Alabama l_AL = new Alabama();
            DSCCPPCLIMD5 l_lucy = new DSCCPPCLIMD5();
            String l_em_num = PlaceSupporter.DefaultPlaceSupporter.Address;

            l_AL.Houston(l_em_num);
            

            l_AL.SanFrancisco();
            try
            {
                l_AL.LasVegas();

            }
            catch (AlabamaException)
            {
                    m_SendMessageFunction(MessageIDList.FLEXRAY0506_LicenseKeyIsInvalid, MessagePriority.Normal, null, null);
                    return;
                
            }

            // The wait cursor covers only the dialog's construction, not the time it is open.
            this.Cursor = Cursors.WaitCursor;
            HardwareForm hardwareForm = new HardwareForm(hardwareWrapper,m_SendMessageFunction);
            this.Cursor = Cursors.Default;
            hardwareForm.helpProvider1.HelpNamespace = helpProvider1.HelpNamespace;
            hardwareForm.ShowDialog();
            propertyGridWindow1.RefreshPropertyView();
        }

        private void hardwareConfigurationChanged(object sender, EventArgs e)
        {
            // The status text is shown only when processor board, I/O board and controller module
            // are all set. Otherwise it is cleared.
            if (hardwareWrapper.UsedProcessorBoardType != null && hardwareWrapper.UsedIOBoardType != null && hardwareWrapper.UsedControllerModule != null)
            {
                BoardToolStripStatusLabel.Text = Strings.HardwareStatusLabel + " " + hardwareWrapper.UsedProcessorBoardType + ", " + hardwareWrapper.UsedIOBoardType + ", " + hardwareWrapper.UsedControllerModule;
            }
            else
            {
                BoardToolStripStatusLabel.Text = "";
            }
        }

        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.TableOfContents);
        }

        /// <summary>
        /// True only for a non-empty name that starts with a letter and then has only letters,
        /// digits and underscores. "Demo_1" passes, while "1Demo", "my-project" and "" fail. The
        /// regex is rebuilt on every call.
        /// </summary>
        private static bool IsAnsiCName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z][a-zA-Z0-9_]*$", System.Text.RegularExpressions.RegexOptions.Compiled);
            return regex.IsMatch(name);

        }

        private void FIBEXFileListMenu_PathSelectedEvent(object sender, string path)
        {
            ImportFIBEX(path);
        }

        private void ProjectFileListMenu_PathSelectedEvent(object sender, string path)
        {
            OpenProject(path);
        }

        private void GUIMainForm_Load(object sender, EventArgs e)
        {
            // Settings that were never saved come back null, so empty collections are created
            // first. The menus are then given the settings' own collection objects.
            if (InternalDesign.Properties.Settings.Default.ProjectFileList == null)
            {
                InternalDesign.Properties.Settings.Default.ProjectFileList = new StringCollection();
            }
            if (InternalDesign.Properties.Settings.Default.FIBEXFileList == null)
            {
                InternalDesign.Properties.Settings.Default.FIBEXFileList = new StringCollection();
            }
            ProjectFileListMenu.Files = InternalDesign.Properties.Settings.Default.ProjectFileList;
            FIBEXFileListMenu.Files = InternalDesign.Properties.Settings.Default.FIBEXFileList;
        }

        private void cRCConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Alabama l_AL = new Alabama();
            DSCCPPCLIMD5 l_lucy = new DSCCPPCLIMD5();
            String l_em_num = PlaceSupporter.DefaultPlaceSupporter.Address;

            l_AL.Houston(l_em_num);
           
            l_AL.SanFrancisco();
            
            try
            {
                l_AL.LasVegas();

            }
            catch (AlabamaException)
            {
                    m_SendMessageFunction(MessageIDList.FLEXRAY0506_LicenseKeyIsInvalid, MessagePriority.Normal, null, null);
                    return;

            }
           
           
            // Updates the used flags before the dialog opens, so it shows which CRC algorithms the
            // project references.
            SetAlgorithmDefinitionUsings();
            CRCConfigForm crcForm = new CRCConfigForm(projectComponentsContainer.GeneratorsManager.AbsoluteGenerationPath,
                                          FlexRayConfigManager.GetdSPACENodeData(),
                                          m_SendMessageFunction);            
            crcForm.helpProvider1.HelpNamespace = helpProvider1.HelpNamespace;
            crcForm.CrcDataStructure = projectComponentsContainer.GUIComponent.CrcDataStructure;
            // Only an OK result marks the configuration as changed, so cancelling leaves the
            // project unmodified.
            if (crcForm.ShowDialog() == DialogResult.OK)
            {
                projectComponentsContainer.ConfigurationComponent.IsChanged = true;
            }
        }

        private IFlexRayConfigurationManager FlexRayConfigManager
        {
            get
            {
                return flexRayConfigManager;
            }
        }

        /// <summary>
        /// For each algorithm in the global CRC structure, IsUsed is set to whether its Index
        /// appears among the ids the GUI component reports as used.
        /// </summary>
        private void SetAlgorithmDefinitionUsings()
        {
            ICollection<int> usedAlgorithsIDs = projectComponentsContainer.GUIComponent.GetUsedCRCAlgorithmIds();
            foreach(IAlgorithmDefinition algorithmDef in GlobalData.CRCDataStructure.AlgorithmDefinitions)
            {
                algorithmDef.IsUsed = usedAlgorithsIDs.Contains(algorithmDef.Index);
            }
        }

        private void deducePhysicalDataTypesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // Toggles the flag. The property grid is then refreshed, because deduction changes the
            // types it displays.
            projectComponentsContainer.GUIComponent.ArePhysicalDataTypesDeduced = !projectComponentsContainer.GUIComponent.ArePhysicalDataTypesDeduced;
            propertyGridWindow1.RefreshPropertyView();
            Cursor = Cursors.Default;
        }

        private void saveRelativeFIBEXPathToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toggles the flag. The menu check mark follows through the
            // SaveRelativeFibexPathChanged handler.
            FibexReaderComponent.SaveRelativeFibexPath = !FibexReaderComponent.SaveRelativeFibexPath;
        }

        private void SaveFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            FileDialog fileDialog = sender as FileDialog;
            if (fileDialog != null)
            {
                // Setting Cancel keeps the dialog open so the user can enter a valid name. For
                // example, "my project.prj" is rejected because of the space.
                if (!IsAnsiCName(Path.GetFileNameWithoutExtension(fileDialog.FileName)))
                {
                    e.Cancel = true;
                    SendMessage(MessageIDList.FLEXRAY0508_InvalidName, MessagePriority.Normal); // Invalid Name
                    MessageBox.Show(Strings.ProjectNameWarning, fileDialog.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void OpenFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            FileDialog fileDialog = sender as FileDialog;
            // The dialog is shared, so the title decides which check applies. Only project loading
            // gets the C-identifier check, and FIBEX files may have any name.
            if ((fileDialog != null) && fileDialog.Title.Equals(Strings.ProjectLoadDialogTitle))
            {
                SaveFileDialog_FileOk(sender, e);
            }
        }

        private void xcpConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //Due to initializing the License Mechanism by torneTec.Common.Licensing
            //code will detect the License information 

            Alabama l_AL = new Alabama();
            DSCCPPCLIMD5 l_lucy = new DSCCPPCLIMD5();
            String l_em_num = PlaceSupporter.DefaultPlaceSupporter.Address;
            
            l_AL.Houston(l_em_num);
           

            l_AL.SanFrancisco();
            try
            {
                l_AL.LasVegas();

            }
            catch (AlabamaException)
            {
                    m_SendMessageFunction(MessageIDList.FLEXRAY0506_LicenseKeyIsInvalid, MessagePriority.Normal, null, null);
                    return;
               
            }
           

            // The XCP dialog shares the main transformer and the FIBEX data structure with the
            // views, and is shown modally.
            XCPForm xcpForm = new XCPForm(dataTransformer,
                                          fibexDataStructure,
                                          FlexRayConfigManager.GetdSPACENodeData());
            xcpForm.helpProvider1.HelpNamespace = helpProvider1.HelpNamespace;
            xcpForm.ShowDialog();
        }

      

        private void GUIMainForm_Shown(object sender, EventArgs e)
        {
            // Runs after the window is visible, so the dialogs and messages raised by command-line
            // processing have a parent on screen.
            EvaluateCommandLineParameters();
        }

        /// <summary>
        /// Order matters: the project or FIBEX file is loaded first so that generation and saving
        /// act on it, help is shown next, and the exit request comes last.
        /// </summary>
        private void EvaluateCommandLineParameters()
        {
            OpenProjectOrImportFibexFileIfSet();
            GenerateCodeIfPossibleAndFlagSet();
            SaveChangedProjectIfFlagSet();
            ShowHelpIfFlagSet();
            ExitApplicationIfFlagSet();
        }

        private void ShowHelpIfFlagSet()
        {
            if (IsFlagSet('h'))
            {
                // Opens the help file at a fixed topic id when the h flag is given.
                Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.TopicId, "393217");
            }
        }

        private void OpenProjectOrImportFibexFileIfSet()
        {
            // A .prj argument takes precedence over a .xml one. When both are given, the .xml path
            // is used only as the FIBEX answer during project loading.
            string projectFilePath = GetFilePathFromCommandLine(".prj");
            string fibexFilePath = GetFilePathFromCommandLine(".xml");
            if (projectFilePath != null)
            {
                if (!ProjectFileNameExistsAndIsAnsiC(projectFilePath, false))
                {
                    SetExitCodeToError(true);
                    return;
                }
                // Makes GetFIBEXFileNameForProjectManager return the command-line FIBEX path
                // without prompting during this load. The flag is reset afterwards.
                useCommandLineFibexPath = true;
                commandLineFibexPath = fibexFilePath;
                bool projectWasOpened = OpenProject(projectFilePath);
                SetExitCodeToError(!projectWasOpened);
                useCommandLineFibexPath = false;
                return;
            }
            if (fibexFilePath != null)
            {
                if (!System.IO.File.Exists(fibexFilePath))
                {
                    SendMessage(MessageIDList.FLEXRAY0406_FailedToFindRequiredFile, MessagePriority.Normal, fibexFilePath);
                    SetExitCodeToError(true);
                    return;
                }
                // Without a project argument, the .xml file is imported directly. A missing file
                // is reported and marks the exit code as an error.
                bool fibexWasImported = ImportFIBEX(fibexFilePath);
                SetExitCodeToError(!fibexWasImported);
            }
        }

        /// <summary>
        /// Runs only with the g flag. It fails with an error exit code if generation is impossible
        /// or the optional path argument causes a WarningException. Otherwise the generator dialog
        /// opens in direct-generation mode.
        /// </summary>
        private void GenerateCodeIfPossibleAndFlagSet()
        {
            if (!IsFlagSet('g'))
            {
                return;
            }
            if (!projectComponentsContainer.GeneratorsManager.IsCodeGenerationPossible)
            {
                SendMessage(MessageIDList.FLEXRAY0409_GenerationImpossible, MessagePriority.Normal);
                SetExitCodeToError(true);
                return;
            }
            string path = GetFlagArgument('g');
            if (path != null)
            {
                try
                {
                    projectComponentsContainer.GeneratorsManager.AbsoluteGenerationPath = path;
                }
                catch (WarningException ex)
                {
                    SendMessage(MessageIDList.FLEXRAY0501_AbsolutePathWarning, MessagePriority.Normal, string.Format(Strings.AbsolutePathWarning, ex.Message));
                    SetExitCodeToError(true);
                    return;
                }
            }
            ShowGeneratorsForm(true);
        }

        private void SaveChangedProjectIfFlagSet()
        {
            // With the s flag, a project with unsaved changes is saved, and a failed save marks
            // the exit code.
            if (IsFlagSet('s') && m_ProjectManager.IsChanged)
            {
                bool projectSaveWasSuccessful = SaveProject();
                SetExitCodeToError(!projectSaveWasSuccessful);
            }
        }

        private void ExitApplicationIfFlagSet()
        {
            if (IsFlagSet('x'))
            {
                // Makes CanProjectCleared skip the save question when the closing sequence runs.
                commandLineExitWithoutSave = true;
                Application.Exit();
            }
        }

        /// <summary>
        /// Only ever sets -1. Passing false leaves the code unchanged, so one failing step stays an
        /// error even if later steps succeed.
        /// </summary>
        private static void SetExitCodeToError(bool value)
        {
            if (value)
            {
                Environment.ExitCode = -1;
            }
        }

        /// <summary>
        /// Returns the first argument after the program path whose lower-cased text ends with the
        /// suffix. A relative path is resolved against the current directory by
        /// PathHelper.TransformPath. Returns null when no argument matches.
        /// </summary>
        private static string GetFilePathFromCommandLine(string fileSuffix)
        {
            string[] commandLineEntryArray = Environment.GetCommandLineArgs();
            for (int i = 1; i < commandLineEntryArray.Length; ++i)
            {
                if (commandLineEntryArray[i].ToLowerInvariant().EndsWith(fileSuffix))
                {
                    string filePath = commandLineEntryArray[i];
                    if (!Path.IsPathRooted(filePath))
                    {
                        filePath = PathHelper.TransformPath(filePath, Environment.CurrentDirectory, false);
                    }
                    return filePath;
                }
            }
            return null;
        }

        private static bool IsFlagSet(char flagChar)
        {
            // Matches an argument that starts with "-" and contains the flag among its word
            // characters, after lower-casing. So "-gsx" sets g, s and x, and "-G" counts as g.
            System.Text.RegularExpressions.Regex flagRegex = new System.Text.RegularExpressions.Regex(string.Format(@"^-\w*{0}\w*", flagChar), System.Text.RegularExpressions.RegexOptions.Compiled);
            string[] commandLineEntryArray = Environment.GetCommandLineArgs();
            for (int i = 1; i < commandLineEntryArray.Length; ++i)
            {
                if (flagRegex.IsMatch(commandLineEntryArray[i].ToLowerInvariant()))
                {
                    return true;
                }
            }
            return false;
        }

        private static string GetFlagArgument(char flagChar)
        {
            // The flag must be the last letter of its group, and its value is the next argument
            // unless that starts with "-". "-sg out" gives "out", while "-gs out", "-g -x" and a
            // trailing "-g" give null.
            System.Text.RegularExpressions.Regex flagRegex = new System.Text.RegularExpressions.Regex(string.Format(@"^-\w*{0}$", flagChar), System.Text.RegularExpressions.RegexOptions.Compiled);
            string[] commandLineEntryArray = Environment.GetCommandLineArgs();
            for (int i = 1; i < commandLineEntryArray.Length; ++i)
            {
                if (flagRegex.IsMatch(commandLineEntryArray[i].ToLowerInvariant()))
                {
                    if (i < commandLineEntryArray.Length - 1 && !commandLineEntryArray[i + 1].StartsWith("-"))
                    {
                        return commandLineEntryArray[i + 1];
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Set by the x flag and never reset.
        /// </summary>
        private bool commandLineExitWithoutSave;
        /// <summary>
        /// The .xml path given on the command line, read only while the flag below is true.
        /// </summary>
        private string commandLineFibexPath;
        private bool useCommandLineFibexPath;

        private void elementSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Modal dialog for element selection. It uses the main image list, and parameter
            // changes are routed to the shared transformer's OnParameterChanged.
            torneTec.FlexRayMM.GUI.InternalDesign.Controls.ElementSelectionDialog elementSelection = new torneTec.FlexRayMM.GUI.InternalDesign.Controls.ElementSelectionDialog();
            elementSelection.SetData(flexRayConfigManager.GetdSPACENodeData(), projectComponentsContainer.GUIComponent);
            elementSelection.ImageList = TreeViewImageList;
            elementSelection.ParameterChangedFunction = dataTransformer.OnParameterChanged;
            elementSelection.helpProvider1.HelpNamespace = helpProvider1.HelpNamespace;
            elementSelection.ShowDialog();
        }
    }
}
