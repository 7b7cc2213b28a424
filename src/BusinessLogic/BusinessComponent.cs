/*
 * Connects a GUI to a data manager and a generators manager for a FlexRay node configuration. It
 * owns four tree wrappers (FIBEX network data, simulation node data, monitoring node data and task
 * data) and three nested project components that track unsaved changes to the configuration, the
 * FIBEX import and the generator settings. The constructor fixes the setup order: check arguments,
 * instantiate generators, create the membership dictionary and its refill handler, create the
 * project components, create the wrappers that share them, then hook tree events so that any child
 * added or removed marks the configuration changed. Commands are delegated to CommandWrapper, and
 * the matching IsChanged flag is set afterwards. Hardware choices pass through the public API as
 * description strings, which EnumToString and StringToEnum convert. DataObject saves and restores
 * this component's own settings as a string-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Reflection;
using System.Threading;
using System.IO;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using torneTec.FlexRayMM.ProjectManager.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.DataManager.Interfaces;
using torneTec.FlexRayMM.GeneratorsManager.Interfaces;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// Implements IChangableProjectComponent, but its own IsChanged always reads false and its
    /// change event ignores subscribers. Real change tracking is done by the nested components
    /// exposed through ConfigurationComponent, FIBEXComponent and GenManComponent.
    /// </summary>
    public sealed class BusinessComponent : IChangableProjectComponent
    {
        private IDataManager m_DataManager = null;
        private FIBEXDataStructureWrapper m_FIBEXDataStructureWrapper = null;
        private torneTecNodeDataStructureWrapper m_torneTecNodeDataStructureWrapper = null;
        private TaskDataStructureWrapper m_TaskDataStructureWrapper = null;
        /// <summary>
        /// Has the same wrapper type as the simulation tree. The constructor flag (false here, true
        /// for simulation) is what tells the two trees apart.
        /// </summary>
        private torneTecNodeDataStructureWrapper m_MonitoringDataStructureWrapper = null;
        private ConfigurationProjectComponent m_ConfigComp = null;
        private FIBEXReaderProjectComponent m_FIBEXComp = null;
        private GeneratorsManagerComponent m_GenManComp = null;
        private SendMessage m_SendMessage = null;
        private GetFIBEXFileName m_GetFIBEXFileName = null;
        private IGeneratorsMananager m_GenManager = null;
        /// <summary>
        /// Backing field of FIBEXImported. Apart from the constructor, it is written only through
        /// that property's private setter, so every real change raises FibexImportedChangedEvent.
        /// </summary>
        private bool m_FIBEXImported = false;
        /// <summary>
        /// The path persisted by FIBEXReaderProjectComponent.DataObject. It is set after a
        /// successful import and reset to empty when an import fails.
        /// </summary>
        private string importedFIBEXFilePath;
        /// <summary>
        /// Maps an ECU element Id to its membership container. The same instance is handed to both
        /// node wrappers, so it is cleared and refilled in place rather than replaced.
        /// </summary>
        private IDictionary<string, ControllerMembershipContainer> CCMembershipList;
        private EBufferTransmissionMode bufferTransmissionMode = EBufferTransmissionMode.StaticAndDynamic;
        /// <summary>
        /// Only stored here. It reaches the HIL frames' FillBit parameters when generateCode runs.
        /// </summary>
        private bool useFillBits = false;
        private CRCDataStructure crcDataStructure;
        private bool physicalDataTypesAreDeduced = false;
        private CommandWrapper commandWrapper;

        /// <summary>
        /// Builds Beginning followed by 1, 2, 3 and so on, and returns the first candidate that no
        /// task of any kind uses. Setting Length back to len strips the previous number before the
        /// next one is appended. Example: with Application1 and Application2 taken, the loop tests
        /// Application1 and then Application2, and returns Application3. It throws only if every
        /// suffix up to long.MaxValue is taken.
        /// </summary>
        private string CreateNewTaskName(string Beginning)
        {
            int len = Beginning.Length;
            StringBuilder stringBuilder = new StringBuilder(Beginning);
            for (long i = 1; i < long.MaxValue; i++)
            {
                stringBuilder.Length = len;
                stringBuilder.Append(i);
                if (IsNameUnique(stringBuilder.ToString()))
                {
                    return stringBuilder.ToString();
                }
            }
            throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// A name counts as unique only if it is free among application, dynamic and static
        /// communication tasks alike. This stops one short name from being reused across task
        /// kinds.
        /// </summary>
        private bool IsNameUnique(string Name)
        {
            if (IsNameUnique(Name, EElementType.torneTecNode_ApplicationTask) &&
                IsNameUnique(Name, EElementType.torneTecNode_DynamicComTask) &&
                IsNameUnique(Name, EElementType.torneTecNode_StaticComTask))
            {
                return true;
            }
            return false;
        }

        private bool IsNameUnique(string Name, EElementType TaskType)
        {
            // Every element of the given task type must carry a ShortName parameter holding a
            // string. The comparison is the exact, case-sensitive string.Equals.
            foreach (IElement element in m_DataManager.GetdSPACENodeData().GetElements(TaskType))
            {
                string name = (string)element.GetParameter("ShortName").Value;
                if (name.Equals(Name))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each argument is checked just before it is first stored. InstantiateGenerators therefore
        /// runs before dataManager is checked, so a null dataManager throws only after the
        /// generators have been instantiated.
        /// </summary>
        public BusinessComponent(IDataManager dataManager,
                                IGeneratorsMananager generatorsManager,
                                SendMessage SendMessageFunction)
        {
            if (SendMessageFunction == null)
            {
                throw new ArgumentNullException("SendMessageFunction");
            }
            m_SendMessage = SendMessageFunction;
            if (generatorsManager == null)
            {
                throw new ArgumentNullException("generatorsManager");
            }
            m_GenManager = generatorsManager;
            m_GenManager.InstantiateGenerators();
            if (dataManager == null)
            {
                throw new ArgumentNullException("dataManager");
            }
            m_DataManager = dataManager;

            // This must come before InitDataStructureWrappers, because the node wrappers take the
            // CCMembershipList reference created here. It also subscribes the handler that refills
            // that list.
            InitCCMembershipManagement();

            // Comes before the wrappers because TaskDataStructureWrapper receives m_ConfigComp.
            InitProjectComponents();

            InitDataStructureWrappers();

            // Attaches the child handlers to the current roots once, then subscribes to root
            // replacement so the handlers move from an old root to a new one. Simulation and
            // monitoring trees share one handler pair. The task tree uses a separate pair.
            SimulationRootElementChangedEventFunction(null, m_torneTecNodeDataStructureWrapper.RootElement);
            m_torneTecNodeDataStructureWrapper.RootElementChangedEvent += new ElementHandlerChanged(SimulationRootElementChangedEventFunction);
            SimulationRootElementChangedEventFunction(null, m_MonitoringDataStructureWrapper.RootElement);
            m_MonitoringDataStructureWrapper.RootElementChangedEvent += new ElementHandlerChanged(SimulationRootElementChangedEventFunction);
            TaskRootElementChangedEventFunction(null, m_TaskDataStructureWrapper.RootElement);
            m_TaskDataStructureWrapper.RootElementChangedEvent += new ElementHandlerChanged(TaskRootElementChangedEventFunction);

            m_FIBEXImported = false;
            importedFIBEXFilePath = String.Empty;
            m_GetFIBEXFileName = null;
            bufferTransmissionMode = EBufferTransmissionMode.StaticAndDynamic;
            // A fresh CRC settings object. DataObject later fills or saves it, and
            // ClearDataStructure resets its values without replacing it.
            crcDataStructure = new CRCDataStructure();

            physicalDataTypesAreDeduced = false;

            // Created last because it needs all four wrappers. The same send-message delegate is
            // passed on for its own reporting.
            this.commandWrapper = new CommandWrapper(dataManager, m_FIBEXDataStructureWrapper, 
                                                     m_torneTecNodeDataStructureWrapper, m_MonitoringDataStructureWrapper, 
                                                     m_TaskDataStructureWrapper, SendMessageFunction);
        }

        /// <summary>
        /// Initializes the project components.
        /// </summary>
        private void InitProjectComponents()
        {
        	// The data manager is passed through an `as` cast to IProjectComponent. After each
        	// load or clear, the configuration component calls back
        	// OnConfigurationComponentChanged so that all trees resynchronize.
        	this.m_ConfigComp = new ConfigurationProjectComponent(m_DataManager as IProjectComponent, OnConfigurationComponentChanged);

        	// Receives this instance so that loading a project can call ImportFIBEXFile and update
        	// FIBEXImported.
        	this.m_FIBEXComp = new FIBEXReaderProjectComponent(m_DataManager, this, m_SendMessage);

        	this.m_GenManComp = new GeneratorsManagerComponent(m_GenManager as IProjectComponent);
        }

        /// <summary>
        /// Initializes the management of the Controller module membership.
        /// </summary>
        private void InitCCMembershipManagement() {
            this.CCMembershipList = new Dictionary<string, ControllerMembershipContainer>();

            // Runs on every FibexImportedChangedEvent. When the flag is true, it rebuilds the
            // dictionary from every ECU found under the FIBEX clusters, and each ECU gets a new
            // container. When the flag is false, the existing entries are left untouched.
            // Dictionary.Add throws if two ECUs share an Id.
            this.FibexImportedChangedEvent += (sender, e) => {
                if (this.FIBEXImported) {
                    this.CCMembershipList.Clear();
                    foreach (ECUHandler ecu in this.GetAllEcus()) {
                        this.CCMembershipList.Add(ecu.Element.Id, new ControllerMembershipContainer(ecu, this.m_DataManager));
                    }
                }
            };
        }

        private void InitDataStructureWrappers()
        {
            m_FIBEXDataStructureWrapper = new FIBEXDataStructureWrapper(m_DataManager);
            // The boolean is the only difference between the simulation wrapper (true) and the
            // monitoring wrapper (false). Both receive the shared membership dictionary.
            m_torneTecNodeDataStructureWrapper = new torneTecNodeDataStructureWrapper(m_DataManager, true, this, CCMembershipList);
            m_MonitoringDataStructureWrapper = new torneTecNodeDataStructureWrapper(m_DataManager, false, this, CCMembershipList);
            m_TaskDataStructureWrapper = new TaskDataStructureWrapper(this, m_DataManager, m_ConfigComp);
        }


        /// <summary>
        /// Marks the configuration changed after the command wrapper has created the tasks.
        /// </summary>
        public void AutomaticallyCreateAndConfigureTasks()
        {
            this.commandWrapper.AutomaticallyCreateAndConfigureTasks();
            this.m_ConfigComp.IsChanged = true;
        }
        
        /// <summary>
        /// The name is chosen before the task is created, and the same name is returned to the
        /// caller. SynchronizeChildren refreshes the task root so the new element appears in the
        /// tree before the change flag is set.
        /// </summary>
        public string CreateApplicationTask()
        {
            string newTaskName = CreateNewTaskName("Application");
            this.commandWrapper.CreateApplicationTask(newTaskName);
            this.m_TaskDataStructureWrapper.RootElement.SynchronizeChildren();
            this.m_ConfigComp.IsChanged = true;
            return newTaskName;
        }

        public string CreateDynamicComTask()
        {
            string newTaskName = CreateNewTaskName("ComDynamic");
            this.commandWrapper.CreateDynamicCommunicationTask(newTaskName);
            this.m_TaskDataStructureWrapper.RootElement.SynchronizeChildren();
            this.m_ConfigComp.IsChanged = true;
            return newTaskName;
        }

        public string CreateStaticComTask()
        {
            string newTaskName = CreateNewTaskName("ComStatic");
            this.commandWrapper.CreateStaticCommunicationTask(newTaskName);
            this.m_TaskDataStructureWrapper.RootElement.SynchronizeChildren();
            this.m_ConfigComp.IsChanged = true;
            return newTaskName;
        }

        /// <summary>
        /// The root is synchronized first so the copied list holds its current children. The copy
        /// gives Remove a snapshot that is independent of the root's live Children collection.
        /// </summary>
        public void ClearTaskConfiguration()
        {
            m_TaskDataStructureWrapper.RootElement.SynchronizeChildren();
            ICollection<IElementHandler> taskChildren = new List<IElementHandler>(this.m_TaskDataStructureWrapper.RootElement.Children);
            m_TaskDataStructureWrapper.Remove(taskChildren);
            m_ConfigComp.IsChanged = true;
        }

        /// <summary>
        /// Order matters: the hardware notification is sent before the path and flag are set, and
        /// setting FIBEXImported true fires the event that rebuilds controller membership. If the
        /// flag was already true the event is raised directly so membership is rebuilt as well.
        /// </summary>
        public bool ImportFIBEXFile(string FileName, bool sendHardwareChangeMessage)
        {
            // The hardware notification is sent only when the caller asks for it. Project loading
            // passes false.
            if (this.commandWrapper.ImportFIBEXFile(FileName))
            {
                OnHardwareConfigurationChanged(sendHardwareChangeMessage);
                importedFIBEXFilePath = FileName;
                if (FIBEXImported)
                {
                    OnFIBEXImportedChanged();
                }
                else
                {
                    FIBEXImported = true;
                }
                // Marks the FIBEX component changed so the new path is saved with the project.
                m_FIBEXComp.IsChanged = true;
                return true;
            }
            else
            {
                // On failure only the stored path is cleared. FIBEXImported, the membership list
                // and the FIBEX change flag keep their previous state.
                importedFIBEXFilePath = String.Empty;
                return false;
            }
        }

        /// <summary>
        /// Gets all Electronic control units included in the FIBEX configuration.
        /// </summary>
        /// <returns>An enumerator object which allows to iterate over the found ECUHandlers.</returns>
        private IEnumerable<ECUHandler> GetAllEcus() {
            // Walks two levels: the root's children are clusters, and their children are cast to
            // ECUHandler by the foreach. The iterator is lazy, so the tree is read only when the
            // caller enumerates.
            foreach (IElementHandler cluster in m_FIBEXDataStructureWrapper.RootElement.Children) {
                foreach (ECUHandler ecu in cluster.Children) {
                    yield return ecu;
                }
            }
        }

        internal CommandWrapper CommandWrapper
        {
            get { return this.commandWrapper; }
        }

        /// <summary>
        /// Marks the configuration changed after the command wrapper has applied the ECU selection.
        /// </summary>
        internal void ConfigureCorrespondedSystem(IList<ECUHandler> ECUHandlers)
        {
            this.commandWrapper.ConfigureCorrespondedSystem(ECUHandlers);
            this.m_ConfigComp.IsChanged = true;
        }

        /// <summary>
        /// Acts only when the value actually changes. True asks the configuration supporter to
        /// deduce physical data types, false clears the deduced ones, and then the change event is
        /// raised. Both ClearDataStructure and DataObject loading go through this setter, so
        /// loading a project saved with true triggers deduction.
        /// </summary>
        public bool ArePhysicalDataTypesDeduced
        {
            get
            { return physicalDataTypesAreDeduced; }
            set
            {
                if (value != physicalDataTypesAreDeduced)
                {
                    physicalDataTypesAreDeduced = value;
                    if (value)
                    {
                        m_DataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().DeducePhysicalDataTypes();
                    }
                    else
                    {
                        m_DataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().ClearDeducedPhysicalDataTypes();
                    }
                    OnArePhysicalDataTypesDeducedChangedEvent();
                }
            }
        }

        public event PropertyChangedEventHandler ArePhysicalDataTypesDeducedChangedEvent;

        protected void OnArePhysicalDataTypesDeducedChangedEvent()
        {
            if (ArePhysicalDataTypesDeducedChangedEvent != null)
            {
                ArePhysicalDataTypesDeducedChangedEvent(this, new PropertyChangedEventArgs("ArePhysicalDataTypesDeduced"));
            }
        }

        /// <summary>
        /// Compares handler Ids against the direct children of the simulation root only. ECUs that
        /// appear only in the monitoring tree return false.
        /// </summary>
        public bool IsECUInConfiguration(IElementHandler ECUHandler)
        {
            foreach (IElementHandler ecu in m_torneTecNodeDataStructureWrapper.RootElement.Children)
            {
                if (ECUHandler.GetHandlerId().Equals(ecu.GetHandlerId()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The value is stored even when no node element exists, but it is passed to the
        /// configuration wizard only when one does. Assigning the current value does nothing, so it
        /// is not pushed again.
        /// </summary>
        public EBufferTransmissionMode BufferTransmissionMode
        {
            get { return bufferTransmissionMode; }
            set
            {
                if (bufferTransmissionMode != value)
                {
                    bufferTransmissionMode = value;
                    IElement torneTecNode = GetTORNETECNode();
                    if (torneTecNode != null)
                    {
                        m_DataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationWizard().
                            SetStaticTXBuffersTransmissionMode(torneTecNode.Id, value);
                    }
                }
            }
        }

        public bool UseFillBits
        {
            get { return useFillBits; }
            set
            {
                useFillBits = value;
            }
        }

        /// <summary>
        /// Lazily yields each PDU instance of Frame that lists Port among its parents of Port's
        /// element type. Frames without PDU instances, or PDUs without such parents, yield nothing.
        /// </summary>
        private IEnumerable<IElement> GetSignalInstancesOfFrameAndPort(IElement Frame, IElement Port)
        {
            IList<IElement> pdus = Frame.GetChilds(EElementType.torneTecNode_PDUInstance);
            if (pdus != null)
            {
                foreach (IElement pdu in pdus)
                {
                    IList<IElement> parents = pdu.GetParents(Port.Type);
                    if (parents != null)
                    {
                        if (parents.Contains(Port))
                        {
                            yield return pdu;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Steps in order: copy the fill-bit setting into all HIL frames, find the node, let the
        /// wizard assign frames to controllers and buffers, prepare for generation, then run every
        /// generator. Without a node, or when assignment throws ApplicationException, it returns
        /// silently with nothing generated. An IncompletedCodeGenerationException from a generator
        /// is caught so the remaining generators still run, and one message is sent at the end.
        /// Other exceptions propagate.
        /// </summary>
        public void generateCode()
        {
            SetFillBitsParameterOfAllHilFrames();
            IElement torneTecNodeElement = GetTORNETECNode();
            if (torneTecNodeElement == null)
            {
                return;
            }
            try
            {
                m_DataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationWizard().
                    AutomaticallyAssignFramesToCCsAndBuffers(torneTecNodeElement.Id);
            }
            catch (ApplicationException)
            {
                return;
            }
            m_DataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().PrepareForCodeGeneration(torneTecNodeElement.Id);
            bool incompletedCodeGeneration = false;
            foreach (IGenerator gen in m_GenManager.GetGenerators())
            {
                try
                {
                    gen.GenerateCode(m_DataManager.GetECUNetworkData(), m_DataManager.GetdSPACENodeData());
                }
                catch (IncompletedCodeGenerationException)
                {
                    incompletedCodeGeneration = true;
                }
            }
            if (incompletedCodeGeneration)
            {
                SendMessage(MessageIDList.GeneratorsIncompleted, MessagePriority.Normal);
            }
        }

        /// <summary>
        /// Writes the same boolean into the FillBit parameter of every HIL frame in the node data.
        /// </summary>
        private void SetFillBitsParameterOfAllHilFrames()
        {
            foreach (IElement hilFrame in m_DataManager.GetdSPACENodeData().GetElements(EElementType.torneTecNode_HILFrame))
            {
                hilFrame.GetParameter("FillBit").Value = this.useFillBits;
            }
        }

        /// <summary>
        /// Builds a new parameter provider from the generators and the configuration component on
        /// every read. If no absolute path is set, GeneratorsForm applies its default to the
        /// provider before the path is returned.
        /// </summary>
        public string AbsoluteGenerationPath
        {
            get
            {
                GlobalGeneratorParameterProvider provider = new GlobalGeneratorParameterProvider(m_GenManager.GetGenerators(),
                                                                                                 this.ConfigurationComponent);
                if (String.IsNullOrEmpty(provider.AbsolutePath))
                {
                    GeneratorsForm.SetAbsolutePathToDefault(provider);
                }
                return provider.AbsolutePath;
            }
        }

        /// <summary>
        /// Reads the file name recorded on the first ECU network element of the network data, not
        /// importedFIBEXFilePath. It yields null when there is no network element or the parameter
        /// is not a string.
        /// </summary>
        public string CurrentFIBEXFileName
        {
            get
            {
                IList<IElement> ECUNetworks = m_DataManager.GetECUNetworkData().GetElements(EElementType.torneTecNode_ECUNetwork);
                if (ECUNetworks.Count > 0)
                {
                    return ECUNetworks[0].GetParameter("ECUNetworkFileName").Value as string;
                }
                return null;
            }
        }

        /// <summary>
        /// Reading this property has a side effect: it runs automatic frame-to-controller and
        /// frame-to-buffer assignment first, so the returned buffers reflect the current
        /// configuration. It returns a new empty list when there is no node or the assignment
        /// throws ApplicationException.
        /// </summary>
        public IList<IElement> HILBuffers
        {
            get
            {
                IElement torneTecNodeElement = GetTORNETECNode();
                if (torneTecNodeElement != null)
                {
                    try
                    {
                        m_DataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationWizard().
                        AutomaticallyAssignFramesToCCsAndBuffers(torneTecNodeElement.Id);
                    }
                    catch (ApplicationException)
                    {
                        return new List<IElement>();
                    }
                    return m_DataManager.GetdSPACENodeData().GetElements(EElementType.torneTecNode_HILBuffer);
                }
                return new List<IElement>();
            }
        }

        /// <summary>
        /// Because &amp;&amp; short-circuits, the HILControllers getter (and its automatic
        /// assignment) runs only when the consistency check, called with false, passes. At least
        /// one HIL controller must exist.
        /// </summary>
        public bool IsCodeGenerationPossible
        {
            get
            {
                return (m_DataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().CheckConfigurationConsistency(false) &&
                        HILControllers.Count > 0);
            }
        }

        /// <summary>
        /// Same pattern as HILBuffers: assignment runs on every read, and an empty list is returned
        /// when there is no node or assignment fails.
        /// </summary>
        public IList<IElement> HILControllers
        {
            get
            {
                IElement torneTecNodeElement = GetTORNETECNode();
                if (torneTecNodeElement != null)
                {
                    try
                    {
                    m_DataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationWizard().
                        AutomaticallyAssignFramesToCCsAndBuffers(torneTecNodeElement.Id);
                    }
                    catch (ApplicationException)
                    {
                        return new List<IElement>();
                    }
                    return m_DataManager.GetdSPACENodeData().GetElements(EElementType.torneTecNode_HILController);
                }
                return new List<IElement>();
            }
        }

        public IGeneratorsMananager GeneratorsManager
        {
            get { return m_GenManager; }
        }

        public IDataStructureWrapper torneTecNodeDataStructure
        {
            get { return m_torneTecNodeDataStructureWrapper; }
        }

        public IDataStructureWrapper FIBEXDataStructure
        {
            get { return m_FIBEXDataStructureWrapper; }
        }

        public IDataStructureWrapper MonitoringDataStructure
        {
            get { return m_MonitoringDataStructureWrapper; }
        }

        public IDataStructureWrapper TaskDataStructure
        {
            get { return m_TaskDataStructureWrapper; }
        }

        public IChangableProjectComponent ConfigurationComponent
        {
            get { return m_ConfigComp; }
        }

        public IChangableProjectComponent FIBEXComponent
        {
            get { return m_FIBEXComp; }
        }

        public IChangableProjectComponent GenManComponent
        {
            get { return m_GenManComp; }
        }

        /// <summary>
        /// The private setter raises FibexImportedChangedEvent only on a real change.
        /// ImportFIBEXFile raises the event itself when the flag is already true, so membership is
        /// rebuilt after every successful import.
        /// </summary>
        public bool FIBEXImported
        {
            get { return m_FIBEXImported; }
            private set
            {
                if (m_FIBEXImported != value)
                {
                    m_FIBEXImported = value;
                    OnFIBEXImportedChanged();
                }
            }
        }

        /// <summary>
        /// A callback that supplies a replacement FIBEX path when a project refers to a missing
        /// file. Left null, it offers no replacement and that project load fails.
        /// </summary>
        public GetFIBEXFileName GetFIBEXFileNameFunction
        {
            get { return m_GetFIBEXFileName; }
            set { m_GetFIBEXFileName = value; }
        }

        /// <summary>
        /// Collects the distinct RX and TX CRC algorithm Ids across all HIL frames, in first-seen
        /// order, with RX before TX within each frame. Example: frames (RX 2, TX 5) and (RX 5, TX
        /// none) give [2, 5]. A non-null value must be a boxed int for the cast to succeed.
        /// </summary>
        public ICollection<int> GetUsedCRCAlgorithmIds()
        {
            IList<int> usedIds = new List<int>();
            foreach (IElement hilFrame in m_DataManager.GetdSPACENodeData().GetElements(EElementType.torneTecNode_HILFrame))
            {
                if (hilFrame.GetParameter("RXCRCAlgorithmId").Value != null)
                {
                    int id = (int)hilFrame.GetParameter("RXCRCAlgorithmId").Value;
                    if (!usedIds.Contains(id))
                    {
                        usedIds.Add(id);
                    }
                }
                if (hilFrame.GetParameter("TXCRCAlgorithmId").Value != null)
                {
                    int id = (int)hilFrame.GetParameter("TXCRCAlgorithmId").Value;
                    if (!usedIds.Contains(id))
                    {
                        usedIds.Add(id);
                    }
                }
            }
            return usedIds;
        }

        /// <summary>
        /// The message carries the node's board, IO board and controller types as description
        /// strings. It is sent only when sendMessage is true and a node exists.
        /// HardwareConfigurationChangedEvent is raised in every case.
        /// </summary>
        private void OnHardwareConfigurationChanged(bool sendMessage)
        {
            if (sendMessage)
            {
                IElement torneTecNode = GetTORNETECNode();
                if (torneTecNode != null)
                {
                    object boardType = torneTecNode.GetParameter("BoardType").Value;
                    object ioBoardType = torneTecNode.GetParameter("IOBoardType").Value;
                    object ccType = torneTecNode.GetParameter("CCType").Value;
                    SendMessage(MessageIDList.GUI_HardwareConfigurationChanged, MessagePriority.Low, EnumToString(boardType),
                        EnumToString(ioBoardType), EnumToString(ccType));
                }
            }
            if (HardwareConfigurationChangedEvent != null)
            {
                HardwareConfigurationChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// The node is taken to be the first ECU element of the node data. It is null when the list
        /// is null or empty.
        /// </summary>
        private IElement GetTORNETECNode()
        {
            IList<IElement> resultList = m_DataManager.GetdSPACENodeData().GetElements(EElementType.torneTecNode_ECU);
            if (resultList != null && resultList.Count > 0)
            {
                return resultList[0];
            }
            return null;
        }

        /// <summary>
        /// Wraps the injected delegate and adds this instance as the sender.
        /// </summary>
        private void SendMessage(MessageIDList messageId, MessagePriority priority, params object[] parameters)
        {
            m_SendMessage(messageId, priority, this, parameters);
        }

        /// <summary>
        /// GetTORNETECNode may return null here, which would make the Id access throw.
        /// </summary>
        public void SendDetailedInformationAboutHardwareConfigurationToMessageManager(string processorBoardType,
            string IOBoardType, string controllerModule)
        {
            ESupportedBoardType supportedBoaradType = StringToEnum<ESupportedBoardType>(processorBoardType);
            ESupportedIOBoardType supportedIOBoardType = StringToEnum<ESupportedIOBoardType>(IOBoardType);
            ESupportedCCType supportedCCType = StringToEnum<ESupportedCCType>(controllerModule);
            m_DataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter()
                .ListConfigurationViolations(GetTORNETECNode().Id, supportedBoaradType,
                supportedIOBoardType, supportedCCType);
        }

        /// <summary>
        /// Converts each supported board enum value to its description. These strings are the ones
        /// the other hardware methods accept back through StringToEnum.
        /// </summary>
        public IList<string> GetAvailableProcessorBoardTypes()
        {
            IList<string> resultList = new List<string>();
            IEnumerable<ESupportedBoardType> processorBoards = m_DataManager.GetdSPACENodeManager().
                GetdSPACENodeConfigurationSupporter().GetSupportedProcessorBoards();
            foreach (ESupportedBoardType type in processorBoards)
            {
                resultList.Add(EnumToString(type));
            }
            return resultList;
        }

        /// <summary>
        /// The processor board string narrows the result: only IO boards the supporter lists for
        /// that board type are returned, again as description strings.
        /// </summary>
        public IList<string> GetAvailableIOBoardTypes(string processorBoardType)
        {
            ESupportedBoardType boardType = StringToEnum<ESupportedBoardType>(processorBoardType);
            IList<string> resultList = new List<string>();
            IEnumerable<ESupportedIOBoardType> ioBoards = m_DataManager.GetdSPACENodeManager().
                GetdSPACENodeConfigurationSupporter().GetSupportedIOBoards(boardType);
            foreach (ESupportedIOBoardType type in ioBoards)
            {
                resultList.Add(EnumToString(type));
            }
            return resultList;
        }

        /// <summary>
        /// Narrows further to the controller modules that the supporter lists for the given
        /// processor and IO board pair.
        /// </summary>
        public IList<string> GetAvailableControllerModules(string processorBoardType, string IOBoardType)
        {
            ESupportedBoardType boardType = StringToEnum<ESupportedBoardType>(processorBoardType);
            ESupportedIOBoardType ioBoardType = StringToEnum<ESupportedIOBoardType>(IOBoardType);
            IList<string> resultList = new List<string>();
            IElement node = GetTORNETECNode();
            IEnumerable<ESupportedCCType> ccs = m_DataManager.GetdSPACENodeManager().
                GetdSPACENodeConfigurationSupporter().GetSupportedCCs(boardType, ioBoardType);
            foreach (ESupportedCCType type in ccs)
            {
                resultList.Add(EnumToString(type));
            }
            return resultList;
        }

        /// <summary>
        /// Null when there is no node or the node has no board type set. Otherwise it is the
        /// description string of the stored enum value.
        /// </summary>
        public string UsedProcessorBoardType
        {
            get
            {
                string result = null;
                IElement node = GetTORNETECNode();
                if (node != null)
                {
                    object boardType = node.GetParameter("BoardType").Value;
                    if (boardType != null)
                    {
                        result = EnumToString(boardType);
                    }
                }
                return result;
            }
        }

        public string UsedIOBoardType
        {
            get
            {
                string result = null;
                IElement node = GetTORNETECNode();
                if (node != null)
                {
                    object ioBoardType = node.GetParameter("IOBoardType").Value;
                    if (ioBoardType != null)
                    {
                        result = EnumToString(ioBoardType);
                    }
                }
                return result;
            }
        }

        public string UsedControllerModule
        {
            get
            {
                string result = null;
                IElement node = GetTORNETECNode();
                if (node != null)
                {
                    object ccType = node.GetParameter("CCType").Value;
                    if (ccType != null)
                    {
                        result = EnumToString(ccType);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// All three strings are converted first, so an unknown string throws before anything
        /// changes. The notification and event follow only when the command wrapper reports
        /// success.
        /// </summary>
        public void SetHardwareConfiguration(string processorBoardTypeString,
                                             string ioBoardTypeString,
                                             string controllerModuleString)
        {
            if (this.commandWrapper.SetHardwareConfiguration(
                                        StringToEnum<ESupportedBoardType>(processorBoardTypeString),
                                        StringToEnum<ESupportedIOBoardType>(ioBoardTypeString),
                                        StringToEnum<ESupportedCCType>(controllerModuleString)))
            {
                OnHardwareConfigurationChanged(true);
            }
        }

        public event EventHandler HardwareConfigurationChangedEvent;

        /// <summary>
        /// Returns true only for the Supported compatibility level. Conversion and checker errors
        /// are rethrown as new exceptions with the original as inner exception.
        /// ArgumentNullException is caught first because it derives from ArgumentException, so both
        /// catch clauses stay reachable.
        /// </summary>
        public bool IsTaskConfigurationCompatibleWithHardwareConfiguration(string processorBoardType,
            string IOBoardType, string controllerModule)
        {
            try
            {
                ESupportedBoardType procBoardType = StringToEnum<ESupportedBoardType>(processorBoardType);
                ESupportedIOBoardType sIOBoardType = StringToEnum<ESupportedIOBoardType>(IOBoardType);
                ESupportedCCType ccType = StringToEnum<ESupportedCCType>(controllerModule);
                return (m_DataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().
                    CheckConfigurationAgainstHardware(GetTORNETECNode().Id, procBoardType,
                    sIOBoardType, ccType) == EBoardTypeCompatibilityLevel.Supported);
            }
            catch (ArgumentNullException ex)
            {
                throw new ArgumentNullException(ex.Message, ex);
            }
            catch (ArgumentException ex)
            {
                throw new ArgumentException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Unlike the compatibility check above, any level other than NoTaskConfigurationSupported
        /// counts as possible, including partial support.
        /// </summary>
        public bool IsGSTPlacingPossibleForHardwareConfiguration(string processorBoardType, string IOBoardType,
            string controllerModule)
        {
            ESupportedBoardType procBoardType = StringToEnum<ESupportedBoardType>(processorBoardType);
            ESupportedIOBoardType sIOBoardType = StringToEnum<ESupportedIOBoardType>(IOBoardType);
            ESupportedCCType ccType = StringToEnum<ESupportedCCType>(controllerModule);
            return !(m_DataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().
                    CheckConfigurationAgainstHardware(GetTORNETECNode().Id, procBoardType, sIOBoardType, ccType)
                    == EBoardTypeCompatibilityLevel.NoTaskConfigurationSupported);
        }

        /// <summary>
        /// True as soon as one supported IO board has at least one controller module that allows
        /// placement. Enum values are turned back into description strings so the string-based
        /// helpers can be reused. Example: if board P supports IO boards A and B, and only B with
        /// controller C passes, the loop checks A, fails, checks B, and returns true.
        /// </summary>
        public bool IsGSTPlacingPossibleForProcessorBoardType(string processorBoardType)
        {
            ESupportedBoardType procBoardType = StringToEnum<ESupportedBoardType>(processorBoardType);
            IEnumerable<ESupportedIOBoardType> sIOBoardTypeList = m_DataManager.GetdSPACENodeManager().
                GetdSPACENodeConfigurationSupporter().GetSupportedIOBoards(procBoardType);
            foreach (ESupportedIOBoardType sIOBoardType in sIOBoardTypeList)
            {
                if (IsGSTPlacingPossibleForProcessorAndIOBoardType(processorBoardType, EnumToString(sIOBoardType)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Iterates the controller modules supported for this board pair and stops at the first one
        /// that allows placement. It returns false when the supporter lists none.
        /// </summary>
        public bool IsGSTPlacingPossibleForProcessorAndIOBoardType(string processorBoardType, string IOBoardType)
        {
            ESupportedBoardType procBoardType = StringToEnum<ESupportedBoardType>(processorBoardType);
            ESupportedIOBoardType sIOBoardType = StringToEnum<ESupportedIOBoardType>(IOBoardType);
            IEnumerable<ESupportedCCType> ccTypeList = m_DataManager.GetdSPACENodeManager().
                GetdSPACENodeConfigurationSupporter().GetSupportedCCs(procBoardType, sIOBoardType);
            foreach (ESupportedCCType ccType in ccTypeList)
            {
                if (IsGSTPlacingPossibleForHardwareConfiguration(processorBoardType, IOBoardType, EnumToString(ccType)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks up the enum member by its ToString name and returns its first DescriptionAttribute
        /// text. A member without that attribute falls back to its name, so undecorated members
        /// round-trip through StringToEnum by name.
        /// </summary>
        internal static string EnumToString(object e)
        {
            FieldInfo fi = e.GetType().GetField(e.ToString());
            System.ComponentModel.DescriptionAttribute[] attributes =
                (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes(
                typeof(System.ComponentModel.DescriptionAttribute), false);
            if (attributes.Length > 0)
                return attributes[0].Description;
            else
                return e.ToString();
        }

        /// <summary>
        /// Description match is tried first: the first field whose DescriptionAttribute text equals
        /// s exactly is parsed by its member name. Otherwise s is parsed as a member name.
        /// Enum.Parse throws ArgumentException when neither matches, and ArgumentNullException for
        /// a null s.
        /// </summary>
        internal static enumType StringToEnum<enumType>(string s)
        {
            Type type = typeof(enumType);
            foreach (FieldInfo fi in type.GetFields())
            {
                System.ComponentModel.DescriptionAttribute[] attributes =
                (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes(
                typeof(System.ComponentModel.DescriptionAttribute), false);
                if (attributes.Length > 0 && attributes[0].Description.Equals(s))
                    return (enumType)Enum.Parse(type, fi.Name);
            }

            return (enumType)Enum.Parse(type, s);
        }
        
        public event PropertyChangedEventHandler FibexImportedChangedEvent;

        /// <summary>
        /// Runs after the configuration component has loaded or cleared data. It resynchronizes all
        /// four trees and then reports the hardware configuration with a message.
        /// </summary>
        private void OnConfigurationComponentChanged()
        {
            m_FIBEXDataStructureWrapper.RootElement.SynchronizeBranch();
            m_torneTecNodeDataStructureWrapper.RootElement.SynchronizeBranch();
            m_MonitoringDataStructureWrapper.RootElement.SynchronizeBranch();
            m_TaskDataStructureWrapper.RootElement.SynchronizeBranch();
            OnHardwareConfigurationChanged(true);
        }

        private void OnFIBEXImportedChanged()
        {
            if (FibexImportedChangedEvent != null)
            {
                FibexImportedChangedEvent(this, new PropertyChangedEventArgs("FIBEXImported"));
            }
        }


        /// <summary>
        /// Subscribes the same handlers to each newly added child. Tracking therefore grows with
        /// the tree, and additions or removals at any depth mark the configuration changed.
        /// </summary>
        private void IElementHandler_SimulationChildAdded(object sender, ElementHandlerChildEventArgs e)
        {
            m_ConfigComp.IsChanged = true;
            e.Child.ChildElementAddedEvent += new EventHandler<ElementHandlerChildEventArgs>(IElementHandler_SimulationChildAdded);
            e.Child.ChildElementRemovedEvent += new EventHandler<ElementHandlerChildEventArgs>(IElementHandler_SimulationChildRemoved);
        }

        private void IElementHandler_TaskChildAdded(object sender, ElementHandlerChildEventArgs e)
        {
            m_ConfigComp.IsChanged = true;
            e.Child.ChildElementAddedEvent += new EventHandler<ElementHandlerChildEventArgs>(IElementHandler_TaskChildAdded);
            e.Child.ChildElementRemovedEvent += new EventHandler<ElementHandlerChildEventArgs>(IElementHandler_TaskChildRemoved);
        }

        /// <summary>
        /// Marks the configuration changed, then unsubscribes from the removed subtree depth-first.
        /// A freshly created delegate removes the earlier one because delegate equality compares
        /// target and method.
        /// </summary>
        private void TaskChildRemoved(IElementHandler Child)
        {
            m_ConfigComp.IsChanged = true;
            foreach (IElementHandler ele in Child.Children)
            {
                TaskChildRemoved(ele);
            }
            Child.ChildElementAddedEvent -= new EventHandler<ElementHandlerChildEventArgs>(IElementHandler_TaskChildAdded);
            Child.ChildElementRemovedEvent -= new EventHandler<ElementHandlerChildEventArgs>(IElementHandler_TaskChildRemoved);
        }

        /// <summary>
        /// Simulation counterpart of TaskChildRemoved. It walks the removed subtree and detaches
        /// the simulation handlers from every node.
        /// </summary>
        private void SimulationChildRemoved(IElementHandler Child)
        {
            m_ConfigComp.IsChanged = true;
            foreach (IElementHandler ele in Child.Children)
            {
                SimulationChildRemoved(ele);
            }
            Child.ChildElementAddedEvent -= new EventHandler<ElementHandlerChildEventArgs>(IElementHandler_SimulationChildAdded);
            Child.ChildElementRemovedEvent -= new EventHandler<ElementHandlerChildEventArgs>(IElementHandler_SimulationChildRemoved);
        }

        private void IElementHandler_SimulationChildRemoved(object sender, ElementHandlerChildEventArgs e)
        {
            SimulationChildRemoved(e.Child);
        }

        private void IElementHandler_TaskChildRemoved(object sender, ElementHandlerChildEventArgs e)
        {
            TaskChildRemoved(e.Child);
        }

        /// <summary>
        /// Called with null for the old root during construction. Later root replacements detach
        /// from the old root and attach to the new one. Handlers on deeper nodes are attached as
        /// children are added.
        /// </summary>
        private void SimulationRootElementChangedEventFunction(IElementHandler OldElementHandler, IElementHandler NewElementHandler)
        {
            if (OldElementHandler != null)
            {
                OldElementHandler.ChildElementAddedEvent -= new EventHandler<ElementHandlerChildEventArgs>(IElementHandler_SimulationChildAdded);
                OldElementHandler.ChildElementRemovedEvent -= new EventHandler<ElementHandlerChildEventArgs>(IElementHandler_SimulationChildRemoved);
            }
            if (NewElementHandler != null)
            {
                NewElementHandler.ChildElementAddedEvent += new EventHandler<ElementHandlerChildEventArgs>(IElementHandler_SimulationChildAdded);
                NewElementHandler.ChildElementRemovedEvent += new EventHandler<ElementHandlerChildEventArgs>(IElementHandler_SimulationChildRemoved);
            }
        }

        private void TaskRootElementChangedEventFunction(IElementHandler OldElementHandler, IElementHandler NewElementHandler)
        {
            if (OldElementHandler != null)
            {
                OldElementHandler.ChildElementAddedEvent -= new EventHandler<ElementHandlerChildEventArgs>(IElementHandler_TaskChildAdded);
                OldElementHandler.ChildElementRemovedEvent -= new EventHandler<ElementHandlerChildEventArgs>(IElementHandler_TaskChildRemoved);
            }
            if (NewElementHandler != null)
            {
                NewElementHandler.ChildElementAddedEvent += new EventHandler<ElementHandlerChildEventArgs>(IElementHandler_TaskChildAdded);
                NewElementHandler.ChildElementRemovedEvent += new EventHandler<ElementHandlerChildEventArgs>(IElementHandler_TaskChildRemoved);
            }
        }

        #region IChangableProjectComponent Members

        /// <summary>
        /// Always reports unchanged and ignores assignments. Callers track changes through the
        /// nested components instead.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public event IsChangedPropertyChanged IsChangedPropertyChangedEvent
        {
            add
            {
            }
            remove
            {
            }
        }
        #endregion

        /// <summary>
        /// Gets the crc data structure.
        /// </summary>
        /// <value>The CRC data structure.</value>
        public CRCDataStructure CrcDataStructure
        {
            get {
                return this.crcDataStructure;
            }
        }

        /// <summary>
        /// Resets membership values in place without removing entries. Buffer mode and deduction go
        /// through their properties, so the wizard and the supporter are updated when these values
        /// change. Fill bits are reset through the field only.
        /// </summary>
        public void ClearDataStructure()
        {
            this.ClearCCMembership();
            this.BufferTransmissionMode = EBufferTransmissionMode.StaticAndDynamic;
            this.useFillBits = false;
            this.ClearCrcData();
            this.ArePhysicalDataTypesDeduced = false;
        }

        /// <summary>
        /// Saved keys: Version (2), EcuToMembershipDictionary, BufferTransmissionMode, UseFillBits,
        /// the CRC keys and PhysicalDataTypesAreDeduced. On load, the string Dummy resets
        /// everything to defaults. Any other non-dictionary throws ArgumentException. A missing key
        /// falls back to its default with a message, except the membership key, which throws.
        /// </summary>
        public object DataObject
        {
            get
            {
                IDictionary<string, object> businessProjectBranch = new Dictionary<string, object>();
                businessProjectBranch.Add("Version", 2);
                this.SaveCCMembership(businessProjectBranch);
                businessProjectBranch.Add("BufferTransmissionMode", this.bufferTransmissionMode);
                businessProjectBranch.Add("UseFillBits", this.useFillBits);
                this.SaveCrcData(businessProjectBranch);
                businessProjectBranch.Add("PhysicalDataTypesAreDeduced", this.physicalDataTypesAreDeduced);
                return businessProjectBranch;
            }
            set
            {
                IDictionary<string, object> businessProjectBranch = value as IDictionary<string, object>;
                if (businessProjectBranch == null)
                {
                    string dummyString = value as string;
                    if (dummyString != null && dummyString.Equals("Dummy"))
                    {
                        this.ClearDataStructure();
                        return;
                    }
                    else
                    {
                        throw new ArgumentException();
                    }
                }
                // Membership is restored first. Only ECUs already present in CCMembershipList
                // receive saved values.
                this.LoadCCMembership(businessProjectBranch);
                this.BufferTransmissionMode = this.GetValueToKey<EBufferTransmissionMode>(businessProjectBranch,
                                                                                    "BufferTransmissionMode",
                                                                                    EBufferTransmissionMode.StaticAndDynamic);
                this.useFillBits = this.GetValueToKey(businessProjectBranch, "UseFillBits", false);
                this.LoadCrcData(businessProjectBranch);
                this.ArePhysicalDataTypesDeduced = this.GetValueToKey(businessProjectBranch, "PhysicalDataTypesAreDeduced",
                                                                       false);
            }
        }

        /// <summary>
        /// Loads the data of the EcuMembershipList.
        /// </summary>
        /// <param name="businessProjectNode">The business project node.</param>
        private void LoadCCMembership(IDictionary<string, object> businessProjectNode) {
            // Saved entries whose ECU Id is not in the current list are ignored, and current ECUs
            // without a saved entry keep their values. A missing EcuToMembershipDictionary key
            // surfaces as ArgumentException.
            try {
                IDictionary<string, IDictionary<string, int>> ecuToMembershipDic = businessProjectNode["EcuToMembershipDictionary"] as IDictionary<string, IDictionary<string, int>>;

                foreach (KeyValuePair<string, ControllerMembershipContainer> kvp in CCMembershipList) {
                    ControllerMembershipContainer membershipContainer = kvp.Value;
                    IDictionary<string, int> ecuObject;
                    if (ecuToMembershipDic.TryGetValue(kvp.Key, out ecuObject)) {
                        membershipContainer.DataObject = ecuObject;
                    }
                }
            }
            catch (KeyNotFoundException ex) {
                throw new ArgumentException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Saves the CCMembershipList as DataObject.
        /// </summary>
        /// <param name="businessProjectNode">The business project info.</param>
        private void SaveCCMembership(IDictionary<string, object> businessProjectNode) {
            // Stores each container's DataObject under its ECU Id, the same key LoadCCMembership
            // looks up.
            IDictionary<string, IDictionary<string, int>> ecuToMembershipDic = new Dictionary<string, IDictionary<string, int>>();
            foreach (KeyValuePair<string, ControllerMembershipContainer> kvp in CCMembershipList) {
                ControllerMembershipContainer membershipContainer = kvp.Value;
                ecuToMembershipDic.Add(kvp.Key, membershipContainer.DataObject);
            }
            businessProjectNode.Add("EcuToMembershipDictionary", ecuToMembershipDic);
        }

        /// <summary>
        /// Clears the CCMembershipList to the default values.
        /// </summary>
        private void ClearCCMembership() {
            // Sets TX, RX and monitoring membership of every known ECU to 1, the value used as the
            // reset default.
            foreach (KeyValuePair<string, ControllerMembershipContainer> kvp in CCMembershipList) {
                ControllerMembershipContainer membershipContainer = kvp.Value;
                membershipContainer.TXControllerMembership = 1;
                membershipContainer.RXControllerMembership = 1;
                membershipContainer.MonitoringControllerMembership = 1;
            }
        }

        /// <summary>
        /// Path flags default to true and paths default to empty when keys are missing. The
        /// algorithm list replaces the current definitions. An entry lacking Name or Index throws
        /// ArgumentException, and definitions added before that entry stay in place.
        /// </summary>
        private void LoadCrcData(IDictionary<string, object> businessProjectNode)
        {
            crcDataStructure.IsCrcHeaderFilePathRelativeIfPossible = this.GetValueToKey<bool>(businessProjectNode, "IsCrcHeaderPathRelative", true);
            crcDataStructure.IsIncludePathRelativeIfPossible = this.GetValueToKey<bool>(businessProjectNode, "IsIncludePathRelative", true); 
            crcDataStructure.CrcHeaderFilePath = this.GetValueToKey<string>(businessProjectNode, "CRCHeaderPath", "");
            crcDataStructure.IncludePath  = this.GetValueToKey<string>(businessProjectNode, "CRCIncludePath", "");
            IList<IDictionary<string, object>> crcAlgorithmList = this.GetValueToKey<IList<IDictionary<string, object>>>(businessProjectNode, "AlgorithmDefinitionList", new List<IDictionary<string, object>>());
            crcDataStructure.AlgorithmDefinitions.Clear();
            foreach (IDictionary<string, object> algorithmObject in crcAlgorithmList)
            {
                try
                {
                    string name;
                    name = algorithmObject["Name"] as string;
                    int index = (int)(algorithmObject["Index"]);
                    crcDataStructure.AlgorithmDefinitions.Add(name, index);
                }
                catch (KeyNotFoundException ex)
                {
                    throw new ArgumentException(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Writes the same keys that LoadCrcData reads, with each algorithm stored as a small
        /// dictionary holding Name and Index.
        /// </summary>
        private void SaveCrcData(IDictionary<string, object> businessProjectNode)
        {
            businessProjectNode.Add("IsCrcHeaderPathRelative", this.crcDataStructure.IsCrcHeaderFilePathRelativeIfPossible);
            businessProjectNode.Add("IsIncludePathRelative", this.crcDataStructure.IsIncludePathRelativeIfPossible);
            businessProjectNode.Add("CRCHeaderPath", this.crcDataStructure.CrcHeaderFilePath);
            businessProjectNode.Add("CRCIncludePath", this.crcDataStructure.IncludePath);
            IList<IDictionary<string, object>> crcAlgorithmList = new List<IDictionary<string,object>>();
            IDictionary<string, object> algorithmObject;
            foreach (IAlgorithmDefinition algDefinition in this.crcDataStructure.AlgorithmDefinitions)
            {
                algorithmObject = new Dictionary<string, object>();
                algorithmObject.Add("Name", algDefinition.Name);
                algorithmObject.Add("Index", algDefinition.Index);
                crcAlgorithmList.Add(algorithmObject);
            }
            businessProjectNode.Add("AlgorithmDefinitionList", crcAlgorithmList);
        }

        private void ClearCrcData()
        {
            this.crcDataStructure.AlgorithmDefinitions.Clear();
            crcDataStructure.CrcHeaderFilePath = string.Empty;
            crcDataStructure.IncludePath = string.Empty;
            crcDataStructure.IsCrcHeaderFilePathRelativeIfPossible = true;
            crcDataStructure.IsIncludePathRelativeIfPossible = true;
        }

        /// <summary>
        /// A present key is cast directly to T, which throws InvalidCastException when the stored
        /// type differs. A missing key sends a default-value message and returns the default.
        /// Example: missing UseFillBits sends GUI.UseFillBits with Set to default value: False.
        /// </summary>
        private T GetValueToKey<T>(IDictionary<string, object> dictionary, string key, T defaultValue)
        {
            object storedValue;
            if (dictionary.TryGetValue(key, out storedValue))
            {
                return (T)storedValue;
            }
            else
            {
                SendMessage(MessageIDList.GUI_GlobalDefaultValue, MessagePriority.Medium, "GUI." + key,
                            "Set to default value: " + defaultValue.ToString());
                return defaultValue;
            }
        }
        #region ITypeResolver Members

        /// <summary>
        /// Supplies no type, so deserialization receives null from this component.
        /// </summary>
        public Type GetDeserializationType(AssemblyName assemblyName, string typeName)
        {
            return null;
        }

        #endregion

        /// <summary>
        /// Wraps the data manager as a project component. After a successful load or clear, it
        /// invokes the supplied callback so the business trees resynchronize. A failed load is
        /// rethrown as ArgumentException before the callback runs. IsChanged raises its event only
        /// on a real change.
        /// </summary>
        private class ConfigurationProjectComponent : IChangableProjectComponent
        {
            private IProjectComponent projectComponent;
            private OnDataChanged m_Function;
            private bool m_IsChanged;

            public delegate void OnDataChanged();

            public delegate bool OnErrorHandling();
            
            public ConfigurationProjectComponent(IProjectComponent projectComponent, OnDataChanged Function)
            {
                this.projectComponent = projectComponent;
                m_Function = Function;
                m_IsChanged = false;
            }

            private void DataManager_IsChangedPropertyChangedEvent(bool NewState)
            {
                OnIsChangedPropertyChangedEvent(NewState);
            }
            #region IProjectComponent Members

            public void ClearDataStructure()
            {
                projectComponent.ClearDataStructure();
                m_Function();
            }
            
            public object DataObject
            {
                get
                {
                    return projectComponent.DataObject;
                }
                set
                {
                    try
                    {
                        projectComponent.DataObject = value;
                        m_Function();
                    }
                    catch (ArgumentException ex)
                    {
                        throw new ArgumentException(ex.Message, ex);
                    }
                }
            }
            #endregion

            #region IChangableProjectComponent Members
            
            public bool IsChanged
            {
                get
                {
                    return m_IsChanged;
                }
                set
                {
                    if (m_IsChanged != value)
                    {
                        m_IsChanged = value;
                        OnIsChangedPropertyChangedEvent(m_IsChanged);
                    }
                }
            }

            /// <summary>
            /// Gets the deserialization type.
            /// </summary>
            /// <param name="assemblyName">Name of the assembly.</param>
            /// <param name="typeName">Name of the type.</param>
            /// <returns></returns>
            public Type GetDeserializationType(AssemblyName assemblyName, string typeName)
            {
                return projectComponent.GetDeserializationType(assemblyName, typeName);
            }

            public event IsChangedPropertyChanged IsChangedPropertyChangedEvent;
            #endregion
            protected void OnIsChangedPropertyChangedEvent(bool NewValue)
            {
                if (IsChangedPropertyChangedEvent != null)
                {
                    IsChangedPropertyChangedEvent(NewValue);
                }
            }
        }

        /// <summary>
        /// Wraps the generators manager. Any exception during load becomes an ArgumentException
        /// with the original as inner exception. Clearing and loading leave isChanged untouched.
        /// </summary>
        private class GeneratorsManagerComponent : IChangableProjectComponent
        {
            private IProjectComponent genManager;
            private bool isChanged;

            #region IChangableProjectComponent Members

            public GeneratorsManagerComponent(IProjectComponent manager)
            {
                genManager = manager;
                isChanged = false;
            }

            public bool IsChanged
            {
                get
                {
                    return isChanged;
                }
                set
                {
                    if (isChanged != value)
                    {
                        isChanged = value;
                        OnIsChangedPropertyChanged(isChanged);
                    }
                }
            }

            public event IsChangedPropertyChanged IsChangedPropertyChangedEvent;

            #endregion
            #region IProjectComponent Members

            public void ClearDataStructure()
            {
                genManager.ClearDataStructure();
            }

            public object DataObject
            {
                get
                {
                    return genManager.DataObject;
                }
                set
                {
                    try
                    {
                        genManager.DataObject = value;
                    }
                    catch (Exception ex)
                    {
                        throw new ArgumentException(ex.Message, ex);
                    }
                }
            }

            /// <summary>
            /// Gets the deserialization type.
            /// </summary>
            /// <param name="assemblyName">Name of the assembly.</param>
            /// <param name="typeName">Name of the type.</param>
            /// <returns></returns>
            public Type GetDeserializationType(AssemblyName assemblyName, string typeName)
            {
                return genManager.GetDeserializationType(assemblyName, typeName);
            }
            #endregion

            protected void OnIsChangedPropertyChanged(bool newState)
            {
                if (IsChangedPropertyChangedEvent != null)
                {
                    IsChangedPropertyChangedEvent(newState);
                }
            }
        }

        /// <summary>
        /// Persists only the imported FIBEX file path, and restores it by importing that file again
        /// through the business component.
        /// </summary>
        private class FIBEXReaderProjectComponent : IChangableProjectComponent
        {
            private bool m_IsChanged;
            private BusinessComponent businessComponent;
            private IDataManager dataManager;
            private SendMessage sendMessage;

            public FIBEXReaderProjectComponent(IDataManager dataManager, BusinessComponent businessComponent, 
                SendMessage sendMessage)
            {
                this.dataManager = dataManager;
                m_IsChanged = false;
                this.businessComponent = businessComponent;
                this.sendMessage = sendMessage;
            }

            private void DataManager_IsChangedPropertyChangedEvent(bool NewState)
            {
                OnIsChangedPropertyChangedEvent(NewState);
            }
            #region IProjectComponent Members

            public void ClearDataStructure()
            {
                (this.dataManager.GetECUNetworkFileReader() as IProjectComponent).ClearDataStructure();
                this.OnFIBEXComponentChanged();
            }

            /// <summary>
            /// Version 1 dictionary holding the last successfully imported path, or empty after a
            /// failed import.
            /// </summary>
            public object DataObject
            {
                get
                {
                    IDictionary<string, object> ECUNetworkFileReaderNode = new Dictionary<string, object>();
                    ECUNetworkFileReaderNode.Add("Version", 1);
                    ECUNetworkFileReaderNode.Add("FIBEXFilePath", businessComponent.importedFIBEXFilePath);
                    return ECUNetworkFileReaderNode;
                }
                // An existing file is imported without a hardware message, and the import result
                // is not checked. A missing file triggers a message and an offer to pick another
                // file. The load fails when that offer yields nothing or the import fails. A null
                // path fails too. FIBEXImported is then set from the resynchronized tree.
                set
                {
                    string filePath = this.GetPathNameFromDataObject(value) as string;
                    if (filePath != null)
                    {
                        if (File.Exists(filePath))
                        {
                            this.businessComponent.ImportFIBEXFile(filePath, false);
                        }
                        else
                        {
                            this.sendMessage(MessageIDList.Business_FIBEXFileNotFound, MessagePriority.Normal,
                                             this, filePath);
                            if (this.FibexImporterProjectErrorHandling() == false)
                            {
                                throw new ArgumentException();
                            }
                        }
                    }
                    else
                    {
                        throw new ArgumentException();
                    }
                    this.OnFIBEXComponentChanged();
                }
            }

            /// <summary>
            /// Accepts either an object whose runtime type is named ECUNetworkFileInfo, read by
            /// reflection through its ECUNetworkFileName property, or a dictionary holding
            /// FIBEXFilePath. Anything else, or a dictionary without that key, throws
            /// ArgumentException. A non-string stored value yields null.
            /// </summary>
            private string GetPathNameFromDataObject(object dataObject)
            {
                string filePath = null;
                if (dataObject.GetType().Name.Equals("ECUNetworkFileInfo"))
                {
                    try
                    {
                        PropertyInfo pi = dataObject.GetType().GetProperty("ECUNetworkFileName");
                        filePath = pi.GetValue(dataObject, null) as string;
                    }
                    catch (Exception ex)
                    {
                        throw new ArgumentException(ex.Message, ex);
                    }
                }
                else
                {
                    IDictionary<string, object> businessDataNode = dataObject as IDictionary<string, object>;
                    if (businessDataNode == null)
                    {
                        throw new ArgumentException();
                    }
                    object storedFilePath;
                    if (businessDataNode.TryGetValue("FIBEXFilePath", out storedFilePath))
                    {
                        filePath = storedFilePath as string;
                    }
                    else
                    {
                        throw new ArgumentException();
                    }
                }
                return filePath;
            }
            #endregion

            #region IChangableProjectComponent Members

            public bool IsChanged
            {
                get
                {
                    return m_IsChanged;
                }
                set
                {
                    if (m_IsChanged != value)
                    {
                        m_IsChanged = value;
                        OnIsChangedPropertyChangedEvent(m_IsChanged);
                    }
                }
            }
            #endregion

            #region IChangableProjectComponent Members

            public event IsChangedPropertyChanged IsChangedPropertyChangedEvent;

            #endregion

            #region IProjectComponent Members

            public Type GetDeserializationType(AssemblyName assemblyName, string typeName)
            {
                return (this.dataManager.GetECUNetworkFileReader() as IProjectComponent).GetDeserializationType(assemblyName, typeName);
            }

            #endregion
            protected void OnIsChangedPropertyChangedEvent(bool NewValue)
            {
                if (IsChangedPropertyChangedEvent != null)
                {
                    IsChangedPropertyChangedEvent(NewValue);
                }
            }

            /// <summary>
            /// The flag follows the tree: true when at least one cluster exists after
            /// synchronization, false otherwise. Setting it true for the first time raises the
            /// event that rebuilds membership.
            /// </summary>
            private void OnFIBEXComponentChanged()
            {
                businessComponent.m_FIBEXDataStructureWrapper.RootElement.SynchronizeBranch();
                if (this.businessComponent.m_FIBEXDataStructureWrapper.RootElement.Children.Count > 0)
                {
                    businessComponent.FIBEXImported = true;
                }
                else
                {
                    businessComponent.FIBEXImported = false;
                }
            }

            /// <summary>
            /// Runs the path callback on a new single-threaded-apartment thread and joins it, so a
            /// callback that shows COM-based UI such as a file dialog can work. The caller blocks
            /// until it returns. A non-null path marks this component changed and tries the import.
            /// The import result is returned.
            /// </summary>
            private bool FibexImporterProjectErrorHandling()
            {
                string fibexPath = null;
                var thread = new Thread(delegate() {
                    if (this.businessComponent.m_GetFIBEXFileName != null)
                    {
                        fibexPath = this.businessComponent.m_GetFIBEXFileName();
                    }
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                thread.Join();
                if (fibexPath != null)
                {
                    this.IsChanged = true;
                    return this.businessComponent.ImportFIBEXFile(fibexPath, false);
                }
                return false;
            }
        }

        /// <summary>
        /// Supplies a FIBEX file path, or null when none is chosen.
        /// </summary>
        public delegate string GetFIBEXFileName();
    }
}
