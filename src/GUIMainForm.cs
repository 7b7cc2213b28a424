/*
 * Main window logic for a FlexRay configuration editor. It connects the tree views, property grid
 * and message viewer to one shared data transformer and configuration manager, and turns menu,
 * toolbar and command-line requests into project and communication-matrix operations. Every long
 * operation takes the same path: an action handler checks the message sink with
 * Helper.CheckAddress and resolves a file path, possibly through a dialog. It then disables the
 * form with PrepareGUI(false), starts the single BackgroundWorker with a WorkerThreadType and
 * blocks in ProgressPopup.ShowDialog. worker_DoWork runs the job, mostly inside a named write
 * transaction, and worker_RunWorkerCompleted re-enables the form, updates menus, recent-file lists
 * and LoadSaveSuccessfull, then closes the popup. Command-line flags are handled once the form is
 * shown, after the project or matrix file has been opened.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO;

using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using System.Collections.Specialized;
using torneTec.FlexRayMM.GUI.Controls;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls.ProjectSettings;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
using TorneTec.Hbc.Data.Interfaces.Helpers;
using TorneTec.Hbc.Data.Interfaces;
using TorneTec.Hbc.Data.Helpers.Helpers;
using torneTec.FlexRayMM.ProjectManager.Interfaces;
using torneTec.FlexRayMM.GeneratorsManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.Controls.FileDialogAddOn;

namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    public partial class GUIMainForm : Form, IProgressProvider
    {
        #region Fields
        /// <summary>
        /// Base caption taken from the form's resources after InitializeComponent; SetWindowTitle
        /// puts it after the project name, so the caption is rebuilt from scratch each time and
        /// never gathers prefixes.
        /// </summary>
        private string FormTitle;
        /// <summary>
        /// Tracks which inner window currently has focus; SearchNextItem asks it which view to
        /// search.
        /// </summary>
        private FocusManager m_FocusManager = null;
        /// <summary>
        /// Message provider handed on to the settings dialog and generator panels created from this
        /// form; the message viewer receives the same instance in the constructor.
        /// </summary>
        private IMessageManagerMessageProvider m_MMProvider=null;
        /// <summary>
        /// Static, so the dialogs and tree views created here all share one message sink; it is
        /// assigned from the project components container in the constructor, so a second form
        /// instance would replace it for everyone.
        /// </summary>
        public static SendMessage SendMessageFunction;

        /// <summary>
        /// The one open controller window, or null when none is open; its FormClosed handler resets
        /// it so the next menu click creates a new window.
        /// </summary>
        private ControllerForm m_ControllerForm = null;
        /// <summary>
        /// One transformer is shared by the FIBEX, configuration and task views and by the dialogs,
        /// so they all present the same data model.
        /// </summary>
        DataManagerTreeNodeTransformer dataTransformer;
        /// <summary>
        /// Single worker for every clear, load, import, update and save job. BackgroundWorker
        /// throws if RunWorkerAsync is called while it is busy, so each caller waits in the modal
        /// progress popup before another job can start.
        /// </summary>
        private BackgroundWorker worker = null;

        /// <summary>
        /// Set as soon as any command-line action runs; from then on
        /// GetFIBEXFileNameForProjectManager returns the stored matrix file name instead of asking
        /// the user.
        /// </summary>
        private bool useCommandLine = false;

        /// <summary>
        /// Parameter access obtained from the configuration manager; it is also installed as
        /// ParameterProviderFactory.ParameterAccess and passed to GenerelProperties.
        /// </summary>
        private IParameterAccess m_PAccess = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="GUIMainForm"/> class.
        /// </summary>
        /// <param name="projectComponentsContainer">An instance of Project Components Container.</param>
        /// <param name="projectManager">An instance of Project Manager.</param>
        /// <param name="bdas">The bus data access supporter.</param>
        public GUIMainForm(IMessageManagerMessageProvider messageProvider, ProjectComponentsContainer projectComponentsContainer, IProjectManagerController projectManager, IBusDataAccessSupporter bdas)

        {
            // The hidden form gets a window handle here, so the Help menu handlers can parent help
            // windows to it instead of to this main window.
            m_DummyHelpForm = new Form();
            m_DummyHelpForm.CreateControl();
     
            // The configuration manager, the parameter access and the static
            // ParameterProviderFactory settings are set first; the global accessor, hardware
            // wrapper and data transformer below are all built from them.
            FlexRayConfigManager = projectComponentsContainer.FlexRayConfigurationManager;
            SendMessageFunction=projectComponentsContainer.SendMessage;
            m_PAccess = FlexRayConfigManager.GetParameterAccess();
            ParameterProviderFactory.ParameterAccess = m_PAccess;
            ParameterProviderFactory.torneTecNodeManager = FlexRayConfigManager;

            // GlobalAccessor is static; the worker jobs and command-line steps open their
            // transactions through the BDASHelper of the instance created here.
            GlobalAccessor = new GlobalAccessor(m_PAccess, FlexRayConfigManager, bdas);
            HardwareWrapper = FlexRayConfigManager.GetHardwareConfigurationHelper();
            dataTransformer = new DataManagerTreeNodeTransformer(HardwareWrapper, projectComponentsContainer, projectManager);
           

            ProjectComponentsContainer = projectComponentsContainer;
            // Changes to the matrix file's imported state re-evaluate which commands are enabled.
            // The delegate assigned next lets the FIBEX component ask this form for a file name,
            // see GetFIBEXFileNameForProjectManager.
            projectComponentsContainer.FIBEXComponent.KMatrixFileImportedChangedEvent += new PropertyChangedEventHandler(FIBEXComponent_FibexImportedChangedEvent);
            ProjectComponentsContainer.FIBEXComponent.GetKMatrixFileName = GetFIBEXFileNameForProjectManager;
            m_MMProvider = messageProvider;

            // ProjectManager has to be set before SetWindowTitle below, which reads its
            // CurrentProjectName and IsChanged.
            ProjectManager = projectManager;


            // Creates all controls; the views used below exist only after this call.
            this.InitializeComponent();
            
            // Text now holds the caption from the resources; it is captured once and used as the
            // fixed suffix.
            this.FormTitle = this.Text;
            this.SetWindowTitle();
             
            // Changes to the project name or the dirty flag refresh the caption; for example
            // Demo.prj with unsaved changes shows "Demo* - " followed by FormTitle.
            this.ProjectManager.CurrentProjectNameChangedEvent += new CurrentProjectNameChanged(ProjectManager_CurrentProjectNameChangedEvent);
            this.ProjectManager.IsChangedPropertyChangedEvent += new IsChangedPropertyChanged(ProjectManager_IsChangedPropertyChangedEvent);

            // Each time the project data is set or cleared, the hardware wrapper is asked to send
            // its hardware configuration message again.
            ProjectManager.DataSetOrClearedEvent += new EventHandler(projectManager_DataSetOrClearedEvent);
           
            // Register Hardwarechanged event
            HardwareWrapper.HardwareConfigurationChangedEvent +=new EventHandler(hardwareConfigurationChanged);
           
            
            // The four tree views share the transformer, the image list and the property grid set
            // in the designer, and each gets the static message sink.
            this.fibexViewWindow1.SetData(dataTransformer, FlexRayConfigManager.GetdSPACENodeConsistencyChecker());
            this.fibexViewWindow1.SendMessage = SendMessageFunction;
            this.messageViewerWindow1.MessageProvider = messageProvider;
            this.configurationViewWindow1.SetData(dataTransformer, FlexRayConfigManager.GetdSPACENodeConsistencyChecker());
            this.configurationViewWindow1.SendMessage = SendMessageFunction;
            this.configurationViewWindow2.SetData(dataTransformer, FlexRayConfigManager.GetdSPACENodeConsistencyChecker());
            this.configurationViewWindow2.SendMessage = SendMessageFunction;

            // Unlike the other views, the task view also receives the configuration manager and
            // the FIBEX component.
            this.taskViewWindow1.SetData(dataTransformer, FlexRayConfigManager, ProjectComponentsContainer.FIBEXComponent);
            this.taskViewWindow1.SendMessage = SendMessageFunction;

            // Set the image list for the tree views
            ImageListCreator.CreateImageList(this.TreeViewImageList);
            ImageListCreator.ExtendImageList(this.TreeViewImageList);

            // The focus manager watches this form's inner windows so that search targets the
            // active one.
            this.m_FocusManager = new FocusManager(this);

          
            // Two help files are used. helpProvider1 serves F1 help, the toolbar button and the
            // Contents and Search items, and is copied into dialogs; helpProvider2 serves
            // toolStripMenuItem1 in the Help menu.
            helpProvider1.HelpNamespace = torneTec.FlexRayMM.GUI.InternalDesign.Tools.Helper.GetHelpPath();
            helpProvider2.HelpNamespace = torneTec.FlexRayMM.GUI.InternalDesign.Tools.Helper.GetDSHelpPath();

            // Init BackgroundWorker and ProgressPopup
            this.worker = new BackgroundWorker();
            // Progress reporting is switched on, but only DoWork and RunWorkerCompleted are
            // handled; the popup shows a fixed text for each job.
            this.worker.WorkerReportsProgress = true;
            this.worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            // The popup is owned by this form, so it stays in front of it while the form is
            // disabled.
            this.ProgressPopup = new ProgressPopup();
            this.ProgressPopup.Owner = this;

            // Sets the initial enable state: with no matrix file imported yet, save, update and
            // the Tools items start disabled and import starts enabled.
            this.SetControlEnableDependedOfFIBEXImportState();

            // Dropping an item into the task view turns the Generate button on or off.
            taskViewWindow1.OnItemDropped += new TaskViewWindow.ItemDropped(taskViewWindow1_OnItemDropped);

            Tools.Helper.CheckAddress(SendMessageFunction);
        }

        
        /// <summary>
        /// Raised by the project manager whenever its data is set or cleared, for example by a load
        /// or clear job.
        /// </summary>
        void projectManager_DataSetOrClearedEvent(object sender, EventArgs e)
        {
            this.HardwareWrapper.SendHardwareConfigurationMessage();
        }
        #endregion

        #region Eventhandling
        /// <summary>
        /// Handles the ItemDropped event of the taskViewWindow1 control.
        /// Generation ist possible if kmfileExists.
        /// </summary>
        /// <param name="generationPossible">if set to <c>true</c> generate button is enabled.</param>
        void taskViewWindow1_OnItemDropped(bool generationPossible)
        {
            // The event can be raised off the UI thread. Invoke marshals the button change, and
            // the return stops it from being applied a second time.
            if (this.InvokeRequired)
            {
                System.Threading.ThreadStart action = () => generateStripButton.Enabled = generationPossible;
                this.Invoke(action);
                return;
            }

            generateStripButton.Enabled = generationPossible;
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns or throws. It re-enables the form first, so
        /// the window is usable whatever the outcome, and its ProgressPopup.Close is what releases
        /// the caller blocked in ShowDialog.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            PrepareGUI(true);
            // A job that threw has no result: it failed, its error goes to the message log, and the
            // popup is closed so that the window can be used again.
            if (e.Error != null)
            {
                SendMessage(MessageIDList.M_PROCESSING_EXCEPTION, MessagePriority.ERROR, e.Error.Message);
                this.LoadSaveSuccessfull = false;
                Environment.ExitCode = -1;
                ProgressPopup.Close();
                return;
            }
            // Otherwise e.Result is a BGWorkerStatusObject, set at the end of worker_DoWork.
            BGWorkerStatusObject bGWorkerStatusObject = (BGWorkerStatusObject)e.Result;

            // Each case either sets the menu state or sets LoadSaveSuccessfull, which
            // CanProjectBeCleared reads. A failed load, save or save-as also sets exit code -1, so
            // a command-line run reports the failure.
            switch (bGWorkerStatusObject.Type)
            {
                // Clear always enables import and disables update, because no matrix file remains.
                case WorkerThreadType.Clear:
                    FIBEXImportToolStripButton.Enabled = true;
                    ImportFIBEXToolStripMenuItem.Enabled = true;
                    updateFibexFileToolStripButton.Enabled = false;
                    updateFIBEXToolStripMenuItem.Enabled = false;
                    break;
                // A successful import or update adds the matrix file to the recent list, re-runs
                // each view's filters on the new tree content, and swaps import for update. On
                // failure the menus stay as they were.
                case WorkerThreadType.FibexImport:
                case WorkerThreadType.FibexUpdate:
                    if (bGWorkerStatusObject.Succeeded == true)
                    {
                        this.SetFibexMenuText(ProjectComponentsContainer.FIBEXComponent.KMatrixFileName);
                        this.fibexViewWindow1.RunFilters();
                        this.configurationViewWindow1.RunFilters();
                        this.configurationViewWindow2.RunFilters();
                        this.taskViewWindow1.RunFilters();
                        FIBEXImportToolStripButton.Enabled = false;
                        ImportFIBEXToolStripMenuItem.Enabled = false;
                        updateFibexFileToolStripButton.Enabled = true;
                        updateFIBEXToolStripMenuItem.Enabled = true;
                    }
                    break;
                // After a load, the recent lists receive the project path and the matrix path
                // recorded in the project.
                case WorkerThreadType.Load:
                    if (bGWorkerStatusObject.Succeeded == true)
                    {
                        this.SetProjectMenuText(ProjectComponentsContainer.FIBEXComponent.ProjectPath);
                        this.SetFibexMenuText(ProjectComponentsContainer.FIBEXComponent.ImportedKMatrixFilePathName);
                        FIBEXImportToolStripButton.Enabled = false;
                        ImportFIBEXToolStripMenuItem.Enabled = false;
                        updateFibexFileToolStripButton.Enabled = true;
                        updateFIBEXToolStripMenuItem.Enabled = true;
                        this.LoadSaveSuccessfull = true;
                    }
                    else
                    {
                        this.LoadSaveSuccessfull = false;
                        Environment.ExitCode = -1;
                    }
                    break;
                // Save keeps the existing project path, so only the caption is refreshed.
                case WorkerThreadType.Save:
                    if (bGWorkerStatusObject.Succeeded == false)
                    {
                        this.LoadSaveSuccessfull = false;
                        Environment.ExitCode = -1;
                    }
                    else
                    {
                        this.LoadSaveSuccessfull = true;
                        this.Invoke(new ThreadStart(SetWindowTitle));
                    }
                    break;
                // Save As also adds the new path to the recent project list.
                case WorkerThreadType.SaveAs:
                    if (bGWorkerStatusObject.Succeeded == true)
                    {
                        this.LoadSaveSuccessfull = true;
                        this.SetProjectMenuText(ProjectComponentsContainer.FIBEXComponent.ProjectPath);
                        this.Invoke(new ThreadStart(SetWindowTitle));
                    }
                    else
                    {
                        this.LoadSaveSuccessfull = false;
                        Environment.ExitCode = -1;
                    }
                    break;

            }

            // Closing the popup ends the ShowDialog call that started this job.
            ProgressPopup.Close();
        }

        /// <summary>
        /// Runs on a thread-pool thread, so it must not touch controls. e.Argument is the
        /// WorkerThreadType passed to RunWorkerAsync, and any exception thrown here reaches the
        /// completion handler as e.Error.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // ret stays true for Clear, which returns no status, so the completion handler treats
            // a clear as successful.
            bool ret = true;
            IDisposable statusTransaction = null;
            WorkerThreadType threadType = (WorkerThreadType)e.Argument;
            switch (threadType)
            {
                case WorkerThreadType.Clear:
                    // Each project job runs inside a named write transaction on the bus
                    // configuration data; the using block disposes the transaction when the call
                    // returns or throws.
                    using (var transaction = TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect,"ProjectClear",true))
                    {

                        this.ProjectManager.Clear();
                    }
                    break;
                case WorkerThreadType.Load:
                    using (var transaction = TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect, "ProjectLoad", true))
                    {
                        ret = ProjectManager.Load(ProjectComponentsContainer.FIBEXComponent.ProjectPath);
                    }
                    break;
                case WorkerThreadType.FibexImport:
                    using (var transaction = TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect, "FibexLoad/Import",true))
                    {
                        ret = this.ProjectComponentsContainer.FIBEXComponent.ImportKMatrixFile(this.ProjectComponentsContainer.FIBEXComponent.KMatrixFileName, this.HardwareWrapper);
                    }
                    break;
                // The update goes through the configuration update manager with the file chosen in
                // UpdateFIBEX; unlike the other jobs, it opens no transaction here.
                case WorkerThreadType.FibexUpdate:
                    ret = this.ProjectComponentsContainer.BusConfigurationManager.FlexRayConfigurationUpdateManager.UpdateConfiguration(ProjectComponentsContainer.FIBEXComponent.KMatrixFileName);
                    break;
                case WorkerThreadType.Save:
                    using (var transaction = TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect, "ProjectSave", true))
                    {
                        ret = ProjectManager.Save();
                    }
                    break;
                case WorkerThreadType.SaveAs:
                    using (var transaction = TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect, "ProjectSaveAs", true))
                    {
                        ret = ProjectManager.SaveAs(ProjectComponentsContainer.FIBEXComponent.ProjectPath);
                    }
                    break;
            }
            // The job type is read from e.Argument again so the completion handler knows which job
            // finished.
            e.Result = new BGWorkerStatusObject() { Succeeded = ret, Type = (WorkerThreadType)e.Argument,Transaction=statusTransaction };

           
            
        }

        


        /// <summary>
        /// The imported flag can change during an import on the worker thread; Invoke moves the
        /// enable-state refresh onto the UI thread.
        /// </summary>
        void FIBEXComponent_FibexImportedChangedEvent(object sender, PropertyChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ThreadStart(this.SetControlEnableDependedOfFIBEXImportState));
            }
            else
            {
                this.SetControlEnableDependedOfFIBEXImportState();
            }
        }


        /// <summary>
        /// Invoke is called unconditionally. On the UI thread it runs the delegate at once; from
        /// the worker thread it waits until the UI thread has run it.
        /// </summary>
        void ProjectManager_IsChangedPropertyChangedEvent(bool NewState)
        {
            this.Invoke(new ThreadStart(SetWindowTitle));
        }


        /// <summary>
        /// Handles the CurrentProjectNameChangedEvent event of the ProjectManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void ProjectManager_CurrentProjectNameChangedEvent(object sender, EventArgs args)
        {
            this.Invoke(new ThreadStart(SetWindowTitle));
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the Tools/GlobalAccessor
        /// </summary>
        /// <value>The global accessor.</value>
        internal static GlobalAccessor GlobalAccessor
        {
            // Static and assigned in the constructor; worker jobs and command-line steps take
            // BDASHelper from it to open their transactions.
            get;
            private set;
        }
        
        /// <summary>
        /// Gets the flex ray config manager.
        /// </summary>
        /// <value>The flex ray config manager.</value>
        private IFlexRayConfigurationManager FlexRayConfigManager
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the ProjectManager of this DataManipulationApplication.
        /// </summary>
        /// <value>The project manager.</value>
        public IProjectManagerController ProjectManager
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the Project Components Container of this DataManinpulationApplication.
        /// </summary>
        /// <value>The project components container.</value>
        public ProjectComponentsContainer ProjectComponentsContainer
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Gets the FlexRayConfigurationManager Wrapper for HardwareConfiguration.
        /// </summary>
        /// <value>The hardware wrapper.</value>
        public IHardwareConfigurationHelper HardwareWrapper
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether [load save successfull].
        /// </summary>
        /// <value><c>true</c> if [load save successfull]; otherwise, <c>false</c>.</value>
        private bool LoadSaveSuccessfull
        {
            // Set by worker_RunWorkerCompleted for load, save and save-as jobs;
            // CanProjectBeCleared reads it right after SaveProject to decide whether the project
            // may be dropped.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether [command line exit without save].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [command line exit without save]; otherwise, <c>false</c>.
        /// </value>
        private bool CommandLineExitWithoutSave
        {
            // Set by the x flag; it makes CanProjectBeCleared skip the save prompt, so the
            // command-line exit never waits on a dialog.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the current project directory.
        /// </summary>
        /// <value>The current project directory.</value>
        private string CurrentProjectDirectory
        {
            // Start folder for the project open and save dialogs. It is null until a save path is
            // chosen, then holds that path's folder with a trailing backslash.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the progress popup.
        /// </summary>
        /// <value>The progress popup.</value>
        public ProgressPopup ProgressPopup
        {
            // Modal popup shown for each worker job; only worker_RunWorkerCompleted closes it.
            get;
            private set;
        }

        #endregion

        #region Public Methods
        
        /// <summary>
        /// Sets the fibex menu text.
        /// </summary>
        /// <param name="text">The text.</param>
        public void SetFibexMenuText(string text)
        {
            // Adds the path to the recent matrix list, saves the application settings, and then
            // rebinds both menus to the settings collections, so the menus show what was stored.
            this.FIBEXFileListMenu.Add(text);
            torneTec.FlexRayMM.GUI.InternalDesign.Properties.Settings.Default.Save();
            this.ResyncFileListEntries();
        }
        
        /// <summary>
        /// Sets the project menu text.
        /// </summary>
        /// <param name="text">The text.</param>
        public void SetProjectMenuText(string text)
        {
           
            // Same sequence as SetFibexMenuText, applied to the recent project list.
            this.ProjectFileListMenu.Add(text);
            torneTec.FlexRayMM.GUI.InternalDesign.Properties.Settings.Default.Save();
            this.ResyncFileListEntries();

            
        }
        /// <summary>
        /// Sens a message to the Message Translator.
        /// </summary>
        /// <param name="messageId">The message id.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="parameters">The parameters.</param>
        public void SendMessage(MessageIDList messageId, MessagePriority priority, params Object[] parameters)
        {
            // Forwards to the static sink with this form as the sender; the parameters are passed
            // on unchanged.
            SendMessageFunction(messageId, priority, this, parameters);
        }

       

        /// <summary>
        /// Sets the title of the window.
        /// </summary>
        private void SetWindowTitle()
        {
            // Example: CurrentProjectName "C:\p\Demo.prj", IsChanged true and FormTitle "Editor"
            // give "Demo* - Editor"; with no project name the default name from Strings is used
            // instead.
            this.Text = string.Format("{0}{1} - {2}", GetWindowTitleProjectName(), ProjectManager.IsChanged ? "*" : "", this.FormTitle);
        }
        /// <summary>
        /// Folder and extension are stripped, so the caption and the dialogs see only the project's
        /// base name.
        /// </summary>
        string GetWindowTitleProjectName()
        {
            if (ProjectManager.CurrentProjectName == null)
            {
                return Strings.DefaultProjectName;
            }
            return System.IO.Path.GetFileNameWithoutExtension(ProjectManager.CurrentProjectName);
        }

        /// <summary>
        /// Opens a File Dialog to get an Fibex file.
        /// </summary>
        /// <param name="updateFibex">Uses a different dialog for fibex update.</param>
        /// <returns>The retrieved path.</returns>
        public string GetFIBEXFileName(Boolean updateFibex)
        {
            // Stays null when the user cancels; otherwise it receives the selected path.
            string fibexFileName = null;
            // The extended dialog is passed to ShowDialog below together with this form as owner;
            // the using block disposes it afterwards.
            using (var openFileDialogEx = new OpenFileDialogEx(FlexRayConfigManager))
            {
                openFileDialogEx.FibexUpdate = updateFibex;
                var openFileDialog = new System.Windows.Forms.OpenFileDialog();
                openFileDialog.Title = Strings.FIBEXImportDialogTitle;
                openFileDialog.InitialDirectory = this.CurrentFIBEXImportDirectory;
                openFileDialog.AddExtension = true;
                // The filter accepts both .xml and .arxml, and CheckFileExists makes the dialog
                // refuse names that do not exist.
                openFileDialog.Filter = "Communication Matrix File (*.xml,*.arxml)|*.xml;*.arxml";
                openFileDialog.FilterIndex = 1;
                openFileDialog.CheckFileExists = true;
                openFileDialog.DefaultExt = "xml";
                openFileDialog.FileName = "";
                openFileDialog.DereferenceLinks = true;
                openFileDialog.AutoUpgradeEnabled = true;
                openFileDialog.Multiselect = false;

                if (openFileDialog.ShowDialog(openFileDialogEx, this) == DialogResult.OK)
                {
                    fibexFileName = openFileDialog.FileName;
                }
                
            }
            return fibexFileName;

        }

        /// <summary>
        /// Delegate handed to the FIBEX component and possibly called from the worker thread during
        /// a load. In command-line mode it returns the stored matrix name without asking. Otherwise
        /// Yes opens the file dialog on the UI thread and No returns null.
        /// </summary>
        private string GetFIBEXFileNameForProjectManager()
        {
            if (useCommandLine)
            {
                return ProjectComponentsContainer.FIBEXComponent.KMatrixFileName;
            }

            DialogResult res = MessageBox.Show(Strings.FIBEXNotFoundAtProjectLoadText, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            if (res == DialogResult.Yes)
            {
                if (this.InvokeRequired)
                {
                    string ret = "";
                    // The dialog has to run on the UI thread. The lambda writes its result into
                    // the captured local, which holds the chosen path, or null on cancel, once
                    // Invoke returns.
                    this.Invoke(new ThreadStart(() => ret = GetFIBEXFileName(false)));
                    return ret;
                }
                else
                {
                    return GetFIBEXFileName(false);
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Handles the command line of the application.
        /// </summary>
        private void InterpreteCommandLine()
        {
          
            // Order matters: the project or matrix file opened first supplies the data that the
            // later flags change, generate and save. Each step finishes before the next one,
            // because worker jobs block in the progress popup.
            this.OpenProjectCommandLine();

            if (torneTec.FlexRayMM.GUI.InternalDesign.Tools.Helper.IsFlagSet('m'))
            {
                ConfigureMultipleBussesCommandLine();
                useCommandLine = true;
            }

            if (torneTec.FlexRayMM.GUI.InternalDesign.Tools.Helper.IsFlagSet('b'))
            {
                this.SetBoards();
                useCommandLine = true;
            }

            

            if (torneTec.FlexRayMM.GUI.InternalDesign.Tools.Helper.IsFlagSet('g'))
            {
                this.GenerateCodeIfPossibleAndFlagSet();
                useCommandLine = true;
            }

            if (torneTec.FlexRayMM.GUI.InternalDesign.Tools.Helper.IsFlagSet('s'))
            {
                this.SaveChangedProjectIfFlagSet();
                useCommandLine = true;
            }

            if (torneTec.FlexRayMM.GUI.InternalDesign.Tools.Helper.IsFlagSet('h'))
            {
                Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.TopicId, "393217");
                useCommandLine = true;
            }

            // The transaction is opened whether or not f is set; SetFrameIDPath runs inside it.
            using (var transaction = TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect, "Commandline-SetFramePathID", true))
            {
                if (torneTec.FlexRayMM.GUI.InternalDesign.Tools.Helper.IsFlagSet('f'))
                {
                    SetFrameIDPath();
                    useCommandLine = true;
                }
            }

            // x ends the run. The flag set first makes the closing prompt skip saving, so unsaved
            // changes are dropped unless the s flag already saved them.
            if (torneTec.FlexRayMM.GUI.InternalDesign.Tools.Helper.IsFlagSet('x'))
            {
             
                CommandLineExitWithoutSave = true;
                // Application.Exit raises FormClosing, where GUIMainForm_FormClosing lets the form
                // close without asking.
                Application.Exit();
            }



            
        }

        /// <summary>
        /// Builds a hidden settings dialog and CRC panel only to call SetFrameIDPathCommandLine
        /// with the trimmed f argument, then disposes both.
        /// </summary>
        private void SetFrameIDPath()
        {

            string flagArgument = torneTec.FlexRayMM.GUI.InternalDesign.Tools.Helper.GetFlagArgument('f').Trim();
            ProjectSettingsDialog projectSettings = new ProjectSettingsDialog(this.ProjectComponentsContainer, this.dataTransformer, this.HardwareWrapper, SendMessageFunction, this.ProjectComponentsContainer, GetWindowTitleProjectName(), ProjectManager.CurrentProjectName, FlexRayConfigManager, m_MMProvider, this, FlexRayConfigManager.GetParameterAccess());
            projectSettings.Hide();
            CRC_Panel crcPanel = new CRC_Panel(projectSettings, this.ProjectComponentsContainer, SendMessageFunction);
            crcPanel.Hide();
            crcPanel.SetFrameIDPathCommandLine(flagArgument);
            crcPanel.Dispose();
            projectSettings.Dispose();
        }

        /// <summary>
        /// Sets the boards.
        /// </summary>
        private void SetBoards()
        {
            // Expects exactly three space-separated names: processor board, I/O board and
            // controller module. For example "A * C" keeps the current I/O board; two spaces in a
            // row produce an empty entry, so the count is no longer three.
            string[] boards = torneTec.FlexRayMM.GUI.InternalDesign.Tools.Helper.GetFlagArgument('b').Trim().Split(' ');
            if (boards.Length == 3)
            {
                string procBoard = boards[0].Equals("*") ? this.HardwareWrapper.UsedProcessorBoardType : boards[0];
                string ioBoard = boards[1].Equals("*") ? this.HardwareWrapper.UsedIOBoardType : boards[1];
                string ctrlModul = boards[2].Equals("*") ? this.HardwareWrapper.UsedControllerModule : boards[2];
                using (var transaction = TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect, "SetBoard", true))
                {
                    // Ok and TaskIdle levels apply the configuration and return without touching
                    // the exit code. Any other level logs the combination and falls through to the
                    // failure exit code.
                    EBoardTypeCompatibilityLevel level = this.HardwareWrapper.CheckHardwareConfiguration(procBoard, ioBoard, ctrlModul);
                    if (level == EBoardTypeCompatibilityLevel.Ok || level == EBoardTypeCompatibilityLevel.TaskIdle)
                    {
                        this.HardwareWrapper.SetHardwareConfiguration(procBoard, ioBoard, ctrlModul);
                        return;
                    }
                }
                SendMessage(MessageIDList.M_BOARDS_COMBINATION_NOT_VALID, MessagePriority.ERROR, procBoard, ioBoard, ctrlModul);
            }
            // Reached on a wrong argument count, with no message, or on a rejected combination;
            // exit code -1 marks the command-line failure.
            Environment.ExitCode = -1;
        }

        /// <summary>
        /// Sets menu string.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="element">The element.</param>
        public void SetMenuString(string text, ElementMode element)
        {
            // Unlike SetFibexMenuText, this neither saves the settings nor resyncs the menus.
            if (element == ElementMode.FIBEX)
            {
                this.FIBEXFileListMenu.Add(text);
            }
            else
            {  // ELEMENTMODE=>>PROJECT
                this.ProjectFileListMenu.Add(text);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Asks the user for saving if there are unsaved changes and the command line ends without save.
        /// </summary>
        /// <returns></returns>
        public bool CanProjectBeCleared()
        {
            // Returns true without asking when nothing changed or when the x flag requested exit
            // without saving. No discards the changes and returns true; Cancel returns false.
            bool canBeCleared = true;
            // The single & evaluates both bool operands; the result is the same as with &&.
            if (this.ProjectManager.IsChanged & !this.CommandLineExitWithoutSave)    
            {
                DialogResult res = MessageBox.Show(Strings.AskUserForProjectSavingText,Application.ProductName,MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (res == DialogResult.Yes)
                {
                    // SaveProject blocks in the progress popup until the worker has set the flag; reset
                    // first, it stays false when the save returns early (dialog cancelled, licence refused).
                    this.LoadSaveSuccessfull = false;
                    this.SaveProject();
                    canBeCleared = this.LoadSaveSuccessfull;
                }
                else if (res == DialogResult.Cancel)
                {
                    canBeCleared = false;
                }
            }
            return canBeCleared;
        }

        /// <summary>
        /// Projects the name of the file.
        /// </summary>
        /// <param name="projectPath">The project path.</param>
        /// <param name="showMessageBox">if set to <c>true</c> [show message box].</param>
        /// <returns></returns>
        private bool ProjectFileNameExistsAndIsAnsiC(string projectPath, bool showMessageBox)
        {
            // A null path fails File.Exists and returns false silently, while a missing named file
            // is logged. showMessageBox true means interactive use; false means command line,
            // where failures set exit code -1 instead of showing a box.
            if (!System.IO.File.Exists(projectPath))
            {
                if (projectPath != null)
                {
                    // ELEMENTMODE=>>PROJECT
                    this.SendMessage(MessageIDList.M_SET_FILE_DIALOG_ERROR, MessagePriority.ERROR, projectPath);
                    if (!showMessageBox)
                    {
                        Environment.ExitCode = -1;
                    }
                }

                return false;
            }
            else
            {
                // The base name without extension must pass Helper.IsAnsiCName, the same rule
                // SaveFileDialog_FileOk enforces when saving.
                if (!Tools.Helper.IsAnsiCName(Path.GetFileNameWithoutExtension(projectPath)))
                {
                    this.SendMessage(MessageIDList.M_INVALID_PROJECTNAME, MessagePriority.ERROR);
                    if (showMessageBox)
                    {
                        MessageBox.Show(Strings.ProjectNameWarning, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        Environment.ExitCode = -1;
                    }
                   
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gets a file name for pathless project and save it as the project path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>true if successful</returns>
        private bool GetProjectSaveFileNameFromUser(string path)
        {
            // A non-null path is used as given, with no dialog. Null shows the save dialog, whose
            // FileOk handler has already rejected invalid names. The method returns false only on
            // cancel.
            this.SaveFileDialog.InitialDirectory = this.CurrentProjectDirectory;
            this.SaveFileDialog.FileName = "";
            
            string projectName =path;

            if (projectName == null)
            {
                
                if (this.SaveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    projectName = this.SaveFileDialog.FileName;
                }
                else
                {
                    return false;
                }
                
            }

            // The chosen path is stored on the FIBEX component, where the SaveAs job reads it. For
            // example "C:\p\Demo.prj" sets CurrentProjectDirectory to "C:\p\".
            ProjectComponentsContainer.FIBEXComponent.ProjectPath = projectName;
            this.CurrentProjectDirectory = string.Format(@"{0}\",Path.GetDirectoryName(projectName));
            return true;
        }

        /// <summary>
        /// Handles all actions beginning with the search click.
        /// Searchs treeview items.
        /// </summary>
        /// <param name="Text">The text to search.</param>
        private void SearchNextItem(string Text)
        {
            // Add Text to autocomplete list
            if (SearchToolStripComboBox.AutoCompleteCustomSource.Contains(Text) == false)
            {
                // Each distinct search text is added once, to both the suggestion source and the
                // drop-down.
                SearchToolStripComboBox.AutoCompleteCustomSource.Add(Text);
                SearchToolStripComboBox.Items.Add(Text);
            }

            // Get current active tree view
            ITextFinder view = m_FocusManager.CurrentWindow as ITextFinder;
            // Only a window that implements ITextFinder can be searched; otherwise nothing happens
            // beyond recording the text.
            if (view != null)
            {
                //Show wait cursor while searching
                Cursor oldCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                // The typed text becomes a wildcard predicate, which is applied to each tree
                // node's Text.
                Predicate<string> textSearchFunction = TextSearchConfigurationPanel.GetWildcardsConditionCheckFunction(Text, false);
                Predicate<TreeNode> condition = delegate(TreeNode treeNode)
                {
                    return textSearchFunction(treeNode.Text);
                };

                Boolean result = view.FindNext(condition);


                // Restore cursor
                this.Cursor = oldCursor;

                // A miss shows a message box after the cursor has been restored.
                if (result == false)
                {
                    MessageBox.Show(Strings.NoElementFound, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Gets the pathess Fibex and opens up a dialog if neccesary.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        private Boolean GetFixbexPath(string path, Boolean updateFibex)
        {
            // There are three cases: an existing file is kept; a named but missing file is logged
            // and gives false; null opens the dialog and gives false on cancel. In every case the
            // resulting path is written to KMatrixFileName, which the import and update jobs read.
            Boolean ret = true;

            if (!File.Exists(path))
            {
                if (path != null)
                {
                    SendMessage(MessageIDList.M_SET_FILE_DIALOG_ERROR, MessagePriority.ERROR, path);
                    ret = false;
                }
                else
                {
                    
                    path = this.GetFIBEXFileName(updateFibex);
                    if (path == null)
                    {
                        ret = false;
                    }
                }
            }

            ProjectComponentsContainer.FIBEXComponent.KMatrixFileName = path;

            return ret;

        }

        /// <summary>
        /// Gets the pathless load path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        private Boolean GetLoadPath(string path)
        {
            // An invalid or null path falls back to the open dialog. ProjectPath ends up null on
            // cancel, and OpenProject checks for that.
            Boolean ret = true;

            if (!this.ProjectFileNameExistsAndIsAnsiC(path, true))
            {
                path = this.GetLoadProjectPathFromUser();
                if (path == null)
                {
                    ret = false;
                }
            }

            ProjectComponentsContainer.FIBEXComponent.ProjectPath = path;
            
            return ret;

        }

        /// <summary>
        /// Prepares the GUI.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        public void PrepareGUI(Boolean enabled)
        {
            // Disabling the form blocks all input while a job runs; WndProc keeps the wait cursor
            // for as long as Enabled is false.
            this.Enabled = enabled;
            this.Cursor = enabled ? Cursors.Default : Cursors.WaitCursor;
        }

        /// <summary>
        /// Calles the generate code.
        /// </summary>
        /// <returns></returns>
        private Boolean CallGenerateCode()
        {
            // Returns true once generation has run on an imported matrix, and false without any
            // message when the sink check fails or nothing is imported.
            Boolean ret = false;
            if (!Helper.CheckAddress(SendMessageFunction))
            {
                return false;
            }
            bool importSet = ProjectComponentsContainer == null ? false : ProjectComponentsContainer.FIBEXComponent.KMatrixFileImported;
            if (importSet == true)
            {
                // A panel built with null as its first argument runs Generate directly and is then
                // disposed, so the toolbar, the menu item and the g flag all share this generation
                // path.
                Generators_Panel generators = new Generators_Panel(null, ProjectComponentsContainer, GetWindowTitleProjectName(), ProjectManager.CurrentProjectName, FlexRayConfigManager, ProjectComponentsContainer.GeneratorsManager, m_MMProvider, this);
                generators.Generate();
                generators.Dispose();
                ret = true;
            }

            return ret;
        }
        #endregion

        #region FileAccessRegion

        /// <summary>
        /// Handles Wndproc messages.
        /// </summary>
        /// <param name="m">The message.</param>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            // Wird diese Form noch verwendet, wird der Cursor immer wieder auf "Normal" gestellt, wodurch man den Eindruck
            // hat, dass das Programm abgestuerzt ist, tatsaechlich aber im Hintergrund noch etwas durchgeuehrt wird.
            // Deswegen wird der Cursor bei einem Maus-Event hier wieder eingeschaltet.
            const Int32  WM_SETCURSOR = 0x0020;
            // Base handling runs first and sets the normal cursor; replacing Cursor.Current
            // afterwards keeps the wait cursor while PrepareGUI has the form disabled.
            if (m.Msg == WM_SETCURSOR)
            {
                if (!this.Enabled)
                {
                    Cursor.Current = Cursors.WaitCursor;
                }
            }
        }

      

        /// <summary>
        /// Imports the FIBEX.
        /// </summary>
        /// <param name="path">The path.</param>
        private void ImportFIBEX(string path)
        {
            // Called with null from the menu and toolbar, which leads to the dialog, and with a
            // path from the recent list or the command line.
            if (!Helper.CheckAddress(SendMessageFunction))
            {
                return;
            }
            if (GetFixbexPath(path,false))
            {
                // The form is disabled before the worker starts, and ShowDialog blocks until the
                // completion handler closes the popup.
                PrepareGUI(false);
                this.worker.RunWorkerAsync(WorkerThreadType.FibexImport);
                this.ProgressPopup.ShowDialog("Importing Communication Cluster...");
            }
        }

        /// <summary>
        /// Updates the FIBEX.
        /// </summary>
        private void UpdateFIBEX()
        {
            if (!Tools.Helper.CheckAddress(SendMessageFunction))
            {
                return;
            }

            // Always passes null, so the update file is always picked in the dialog's update
            // variant.
            if (GetFixbexPath(null,true))
            {
                PrepareGUI(false);
                // The grid is emptied before the update rewrites the configuration.
                propertyGridWindow1.SelectedObject = null;
                this.worker.RunWorkerAsync(WorkerThreadType.FibexUpdate);
                this.ProgressPopup.ShowDialog("Update Communication Cluster...");

            }
        }

        /// <summary>
        /// Clears the project.
        /// </summary>
        public void ClearProject()
        {
            if (!Helper.CheckAddress(SendMessageFunction))
            {
                return;
            }

            if (CanProjectBeCleared())
            {
                this.ClearProjectWithoutCheck();
            }
        }

        private void ClearProjectWithoutCheck()
        {
            // Tree nodes are cleared here on the UI thread, because the worker thread must not
            // touch controls; the Clear job then empties the project data.
            this.PrepareGUI(false);
            this.propertyGridWindow1.SelectedObject = null;

            this.fibexViewWindow1.ClearTreeNodes();
            this.configurationViewWindow1.ClearTreeNodes();
            this.configurationViewWindow2.ClearTreeNodes();
            this.taskViewWindow1.ClearTreeNodes();

            this.worker.RunWorkerAsync(WorkerThreadType.Clear);
            this.ProgressPopup.ShowDialog("Clearing project...");
        }

        /// <summary>
        /// Saves the project.
        /// </summary>
        public void SaveProject()
        {

            if (!Helper.CheckAddress(SendMessageFunction))
            {
                return;
            }
            // No current name means the project has never been saved, so this becomes a Save As
            // with a file chosen by the user; cancelling that dialog starts no job.
            if (ProjectManager.CurrentProjectName == null)
            {
                if (this.GetProjectSaveFileNameFromUser(null))
                {
                    this.PrepareGUI(false);
                    this.worker.RunWorkerAsync(WorkerThreadType.SaveAs);
                    this.ProgressPopup.ShowDialog("Saving project...");
                }
            }
            else
            {
                this.PrepareGUI(false);
                this.worker.RunWorkerAsync(WorkerThreadType.Save);
                this.ProgressPopup.ShowDialog("Saving project...");
            }

        }

        /// <summary>
        /// Saves the project as.
        /// </summary>
        /// <param name="path">The path.</param>
        public void SaveProjectAs(string path)
        {
            if (!Helper.CheckAddress(SendMessageFunction))
            {
                return;
            }

            // Null shows the dialog, as the menu does; a non-null path is used directly.
            if (this.GetProjectSaveFileNameFromUser(path))
            {
                this.PrepareGUI(false);
                this.worker.RunWorkerAsync(WorkerThreadType.SaveAs);
                this.ProgressPopup.ShowDialog("Saving project...");
            }
        }

        /// <summary>
        /// Opens the project.
        /// </summary>
        /// <param name="path">The path.</param>
        public void OpenProject(string path)
        {
            if (!Helper.CheckAddress(SendMessageFunction))
            {
                return;
            }
            // Unsaved changes are dealt with first; a cancelled prompt or a cancelled dialog
            // starts nothing.
            if (this.CanProjectBeCleared())
            {
                this.GetLoadPath(path);

                if (ProjectComponentsContainer.FIBEXComponent.ProjectPath != null)
                {
                    this.PrepareGUI(false);
                    // Clear runs to completion before Load starts. ShowDialog returns only after
                    // the completion handler has run, and by then the worker is no longer busy, so
                    // the second RunWorkerAsync does not throw.
                    this.ClearProjectWithoutCheck();
                    this.propertyGridWindow1.SelectedObject = null;
                    
                    this.worker.RunWorkerAsync(WorkerThreadType.Load);
                    this.ProgressPopup.ShowDialog("Loading project...");
                }
            }


        }

        /// <summary>
        /// Opens the project command line.
        /// </summary>
        public void OpenProjectCommandLine()
        {
            // A .prj argument takes precedence; only when there is none is an .xml argument
            // imported as the matrix file. A missing .xml file is logged and sets exit code -1.
            string path = GetFilePathFromCommandLine(@".prj");
            if (path != null)
            {
                this.OpenProject(path);
                useCommandLine = true;
            }
            else
            {
                string fibexFilePath = this.GetFilePathFromCommandLine(@".xml");
                if (fibexFilePath != null)
                {
                    if (!File.Exists(fibexFilePath))
                    {
                        SendMessage(MessageIDList.M_SET_FILE_DIALOG_ERROR, MessagePriority.ERROR, fibexFilePath);
                        Environment.ExitCode = -1;
                    }
                    else
                    {
                        this.ImportFIBEX(fibexFilePath);
                        useCommandLine = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the path from the command line depending on the given suffix.
        /// </summary>
        /// <param name="fileSuffix">Suffix is corresponding to the type of the data.</param>
        /// <returns>Path as string if exists, otherwise null.</returns>
        public string GetFilePathFromCommandLine(string fileSuffix)
        {
            // Index 0 is the executable, so scanning starts at 1 and the first argument ending in
            // the suffix wins. The argument is lower-cased before the check, so "A.PRJ" matches
            // ".prj", while ".xml" does not match "b.arxml".
            string[] commandLine = Environment.GetCommandLineArgs();

            for (int i = 1; i < commandLine.Length; i++)
            {
                if (commandLine[i].ToLowerInvariant().EndsWith(fileSuffix))
                {
                    string path = commandLine[i];
                    if (!Path.IsPathRooted(path))
                    {
                        bool hasTrailing = false;
                        // A relative path is resolved against the current directory by the path
                        // helper; the trailing-separator flag is not needed here.
                        path = this.FlexRayConfigManager.GetPathHelper().TransformPath(path,Environment.CurrentDirectory, false,out hasTrailing);
                    }

                    return path;
                }
            }
            return null;
        }

        /// <summary>
        /// Configures the multiple bussed from the Flexray UI command line.
        /// </summary>
        private void ConfigureMultipleBussesCommandLine()
        {
            // Exactly three values are expected, for example "1 CFG 5": "0" turns multiple buses
            // off and anything else turns them on, CFG becomes the configuration ID, and 5 the
            // offset shift. Convert.ToUInt32 throws on a non-numeric or negative third value.
            string[] args = Tools.Helper.GetFlagArgument('m').Trim().Split(' ');
            if (args.Length != 3)
            {
                Environment.ExitCode = -1;
                return;
            }

            Boolean isMultipfleBusses = args[0] == "0" ? false : true;
            string configurationID = args[1];
            UInt32 autoCOMDeliverOffsetShift = Convert.ToUInt32(args[2]);

            // Without an imported matrix, these settings are skipped without any message.
            bool importSet = this.ProjectComponentsContainer == null ? false : this.ProjectComponentsContainer.FIBEXComponent.KMatrixFileImported;
            if (importSet == true)
            {
                using (var transaction = TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect, "Commandline-SetMultipleBusses", true))
                {
                    // The values are written through the properties of a GenerelProperties object
                    // while the write transaction is open.
                    GenerelProperties gP = new GenerelProperties(this.ProjectComponentsContainer, this.FlexRayConfigManager, this.dataTransformer, this.m_PAccess);
                    gP.EnableMultipleBusses = isMultipfleBusses;
                    gP.ConfigurationID = configurationID;
                    gP.AutomaticComDeliverTaskOffsetShift = autoCOMDeliverOffsetShift;
                }
            }
        }

        /// <summary>
        /// Generates the code if possible and flag set.
        /// </summary>
        private void GenerateCodeIfPossibleAndFlagSet()
        {
            // The configuration supporter must report that generation is possible; otherwise an
            // error is logged and the exit code is set.
            if (FlexRayConfigManager.GetdSPACENodeConfigurationSupporter().IsCodeGenerationPossible == false)
            {
                SendMessage(MessageIDList.M_NOT_POSSIBLE_TO_START_GENERETION, MessagePriority.ERROR);
                Environment.ExitCode = -1;
                return;
            }
            // The g flag may come without an argument, giving null and keeping the current
            // generation path. A rejected path raises WarningException from the setter, which
            // stops the run with exit code -1.
            string genPath = torneTec.FlexRayMM.GUI.InternalDesign.Tools.Helper.GetFlagArgument('g')?.Trim();
            if (genPath != null)
            {
                try
                {
                    ProjectComponentsContainer.GeneratorsManager.AbsoluteGenerationPath = genPath;
                }
                catch (WarningException ex)
                {
                    SendMessage(MessageIDList.M_PROCESSING_EXCEPTION, MessagePriority.ERROR, string.Format(Strings.AbsolutePathWarning, ex.Message));
                    Environment.ExitCode = -1;
                    return;
                }
            }
            CallGenerateCode();
        }

        /// <summary>
        /// Saves the changed project if flag set.
        /// </summary>
        private void SaveChangedProjectIfFlagSet()
        {
            // An unchanged project is not saved; SaveProject may still open a dialog if the
            // project has no name yet.
            if (ProjectManager.IsChanged)
            {
                SaveProject();
            }
        }

       /// <summary>
       /// Gets the load project path from user.
       /// </summary>
       /// <returns></returns>
        private string GetLoadProjectPathFromUser()
        {
            // The shared OpenFileDialog is reconfigured on each call. The title set here is what
            // OpenFileDialog_FileOk checks before applying the project-name rule; the method
            // returns null on cancel.
            this.OpenFileDialog.Title = Strings.ProjectLoadDialogTitle;
            this.OpenFileDialog.InitialDirectory = this.CurrentProjectDirectory;
            this.OpenFileDialog.FileName = "";
            this.OpenFileDialog.Filter = "Project File (*.prj)|*.prj";
            this.OpenFileDialog.FilterIndex = 1;
            this.OpenFileDialog.DefaultExt = "prj";

            if (this.OpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                return this.OpenFileDialog.FileName;
            }
            return null;
        }

        /// <summary>
        /// Sets the control enable dependend of FIBEX import state.
        /// </summary>
        private void SetControlEnableDependedOfFIBEXImportState()
        {
            // One flag drives everything. With a matrix imported, save, update and the Tools items
            // are enabled while import and the recent matrix list are disabled, and the reverse
            // holds without one. A null container counts as not imported.
            Boolean projectOpen = ProjectComponentsContainer == null ? false : ProjectComponentsContainer.FIBEXComponent.KMatrixFileImported;
            this.saveToolStripMenuItem.Enabled = projectOpen;
            this.saveAsToolStripMenuItem.Enabled = projectOpen;
            this.saveToolStripButton.Enabled = projectOpen;
            this.FIBEXImportToolStripButton.Enabled = !projectOpen;
            this.ImportFIBEXToolStripMenuItem.Enabled = !projectOpen;
            this.updateFibexFileToolStripButton.Enabled = projectOpen;
            this.updateFIBEXToolStripMenuItem.Enabled = projectOpen;
            this.FIBEXFileListMenu.FilePathEnable = !projectOpen;
            this.ControllerToolStripMenuItem.Enabled = projectOpen;
            this.generelProperties.Enabled = projectOpen;
            this.elementSelectionToolStripMenuItem.Enabled = projectOpen;
        }
        #endregion

        private void GUIMainForm_Load(object sender, EventArgs e)
        {
            // On first run the stored lists are null, so empty collections are created before the
            // menus bind to them.
            if (torneTec.FlexRayMM.GUI.InternalDesign.Properties.Settings.Default.ProjectFileList == null)
            {
                torneTec.FlexRayMM.GUI.InternalDesign.Properties.Settings.Default.ProjectFileList = new StringCollection();
            }

            if (torneTec.FlexRayMM.GUI.InternalDesign.Properties.Settings.Default.FIBEXFileList == null)
            {
                torneTec.FlexRayMM.GUI.InternalDesign.Properties.Settings.Default.FIBEXFileList = new StringCollection();
            }
            ResyncFileListEntries();
            
        }

        private void ResyncFileListEntries()
        {
            // Rebinds both recent-file menus to the collections held in the settings, replacing
            // the lists loaded from the form's resources.
            this.ProjectFileListMenu.Files = torneTec.FlexRayMM.GUI.InternalDesign.Properties.Settings.Default.ProjectFileList;
            this.FIBEXFileListMenu.Files = torneTec.FlexRayMM.GUI.InternalDesign.Properties.Settings.Default.FIBEXFileList;
        }

        #region Eventhandler

        private void generelPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!Helper.CheckAddress(SendMessageFunction))
            {
                return;
            }

            // The dialog works on the same container, transformer and wrapper as the main form,
            // and it receives the main help file.
            ProjectSettingsDialog projectSettings = new ProjectSettingsDialog(this.ProjectComponentsContainer, this.dataTransformer, this.HardwareWrapper, SendMessageFunction, this.ProjectComponentsContainer, GetWindowTitleProjectName(),ProjectManager.CurrentProjectName, FlexRayConfigManager, m_MMProvider, this,FlexRayConfigManager.GetParameterAccess());
            projectSettings.helpProvider1.HelpNamespace=this.helpProvider1.HelpNamespace;
    
            // OK refreshes the grid, so it shows values the dialog may have changed.
            if (projectSettings.ShowDialog() == DialogResult.OK)
            {
                this.propertyGridWindow1.PropertyGrid.Refresh();
            }
            
        }

        private void SaveFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            FileDialog dialog = sender as FileDialog;
            if (dialog != null)
            {
                // Setting e.Cancel keeps the dialog open so the user can choose another name; the
                // rule is checked against the name without its extension.
                if (!Tools.Helper.IsAnsiCName(Path.GetFileNameWithoutExtension(dialog.FileName)))
                {
                    e.Cancel = true;
                    SendMessage(MessageIDList.M_INVALID_PROJECTNAME, MessagePriority.ERROR);
                    MessageBox.Show(Strings.ProjectNameWarning, dialog.Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                }
            }
        }

        private void OpenFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            FileDialog dialog = sender as FileDialog;
            // The title check limits the project-name rule to project loading, so other uses of
            // this dialog are not affected.
            if ((dialog != null) && (dialog.Title.Equals(Strings.ProjectLoadDialogTitle)))
            {
                this.SaveFileDialog_FileOk(sender, e);
            }
        }

        private void GUIMainForm_Shown(object sender, EventArgs e)
        {
            // Command-line handling waits until the form is visible, so the progress popups and
            // dialogs it may open have an owner on screen.
            this.InterpreteCommandLine();
        }

        private void elementSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!Helper.CheckAddress(SendMessageFunction))
            {
                return;
            }
            ElementSelectionDialog selectionWindow = new ElementSelectionDialog();
            selectionWindow.SetData();
            selectionWindow.ImageList = TreeViewImageList;
            // The dialog reports parameter changes to the shared transformer through its
            // OnParameterChanged method.
            selectionWindow.ParameterChangedFunction = new ThreadStart(dataTransformer.OnParameterChanged);
            
           
            selectionWindow.helpProvider1.HelpNamespace = this.helpProvider1.HelpNamespace;
            selectionWindow.ShowDialog();
        }

        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, helpProvider1.HelpNamespace,HelpNavigator.TableOfContents);
        }

        private void newToolStripButton_Click(object sender, EventArgs e)
        {
            this.ClearProject();
        }

        private void saveAsToolStripButton_Click(object sender, EventArgs e)
        {
            // Passing null makes Save As always show the dialog.
            this.SaveProjectAs(null);
        }

        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            this.SaveProject();
        }

        private void openToolStripButton_Click(object sender, EventArgs e)
        {
            // Passing null makes the open dialog appear unless a path is supplied elsewhere, for
            // example by the recent list.
            this.OpenProject(null);
        }

        private void ImportFIBEXToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ImportFIBEX(null);
        }

        /// <summary>
        /// Selecting an entry in the recent matrix list imports that file directly, without a
        /// dialog, if it still exists.
        /// </summary>
        private void FIBEXFileListMenu_PathSelectedEvent(object sender, string path)
        {
            this.ImportFIBEX(path);
        }

        private void UpdateFIBEXToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateFIBEX();
        }

        private void ProjectFileListMenu_PathSelectedEvent(object sender, string path)
        {
            this.OpenProject(path);
        }

        private void hardwareConfigurationChanged(object sender, EventArgs e)
        {
            if (HardwareWrapper.UsedProcessorBoardType != null
                   && HardwareWrapper.UsedIOBoardType != null
                   && HardwareWrapper.UsedControllerModule != null)
            {
                BoardToolStripStatusLabel.Text = Strings.HardwareStatusLabel + " "
                    + HardwareWrapper.UsedProcessorBoardType + ", "
                    + HardwareWrapper.UsedIOBoardType + ", "
                    + HardwareWrapper.UsedControllerModule;
            }
            else
            {
                BoardToolStripStatusLabel.Text = "";
            }
        }

        private void ControllerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!Helper.CheckAddress(SendMessageFunction))
            {
                return;
            }

            // Only one controller window exists at a time; a second click brings the open one to
            // the front. The window is modeless, so the main form stays usable.
            if (m_ControllerForm == null)
            {
                m_ControllerForm = new ControllerForm(this.HardwareWrapper);
                m_ControllerForm.FormClosed += new FormClosedEventHandler(m_ControllerForm_FormClosed);
                m_ControllerForm.helpProvider.HelpNamespace = helpProvider1.HelpNamespace;
                m_ControllerForm.Show();
            }
            else
            {
                m_ControllerForm.BringToFront();
            }
        }

        private void m_ControllerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unhooking the handler and clearing the field lets the next click create a new
            // window.
            m_ControllerForm.FormClosed -= new FormClosedEventHandler(m_ControllerForm_FormClosed);
            m_ControllerForm = null;

        }
       

        /// <summary>
        /// The toolbar button and the dummy strip's menu item both go through CallGenerateCode.
        /// </summary>
        private void generateStripButton_Click(object sender, EventArgs e)
        {
            this.CallGenerateCode();
        }
        private void dummyGenerateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.CallGenerateCode();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close passes through GUIMainForm_FormClosing, which may cancel it.
            this.Close();
        }

        private void SearchToolStripComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter searches for the typed text, then refocuses the box so that pressing Enter
            // again finds the next match.
            if (e.KeyCode == Keys.Return)
            {
                SearchNextItem(((ToolStripComboBox)sender).Text);
                ((ToolStripComboBox)sender).Focus();
            }
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            // The button searches with the same text as pressing Enter in the box.
            SearchNextItem(SearchToolStripComboBox.Text);
        }

        private void GUIMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // askIfExist starts true. After a permitted close it is set to false before
            // Application.Exit, so the FormClosing raised again by that exit passes without asking
            // twice. If the user cancels or the save fails, the close is cancelled.
            if (askIfExist)
            {
                if (CanProjectBeCleared())
                {
                    e.Cancel = false;
                    askIfExist = false;
                    Application.Exit();
                }
                else
                {
                    e.Cancel = true;
                }
            }

        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutForm fAboutForm = new AboutForm();
            
            fAboutForm.ShowDialog();
        }

        private void contentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Help windows are parented to the hidden helper form created in the constructor.
            Help.ShowHelp(m_DummyHelpForm, helpProvider1.HelpNamespace, HelpNavigator.TableOfContents);
        }

        private void indexToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This entry opens the second help file, configured on helpProvider2.
            Help.ShowHelp(m_DummyHelpForm, helpProvider2.HelpNamespace, HelpNavigator.TableOfContents);
        }

        private void searchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the main help file in its search view.
            Help.ShowHelp(m_DummyHelpForm, helpProvider1.HelpNamespace, HelpNavigator.Find,"");
        }
        IDisposable tmpTransaction = null;
        /// <summary>
        /// Helper form with a window handle, used only as the parent for help windows opened from
        /// the Help menu.
        /// </summary>
        private Form m_DummyHelpForm;
        #endregion
    } // class
} // namespace
