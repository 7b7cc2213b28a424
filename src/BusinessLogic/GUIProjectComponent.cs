using System;
using System.Collections.Generic;
using System.Reflection;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.ProjectManager.Interfaces;
using ComponentModel = System.ComponentModel;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// The BusinessComponent concerning GUI data.
    /// </summary>
    public class GUIProjectComponent : IChangableProjectComponent
    {
        #region private fields

        /// <summary>
        /// The current project file version.
        /// </summary>
        /// <remarks>
        /// Old PFX versions: 1 and 2
        /// </remarks>
        private const int currentProjectFileVersion = 3;

        /// <summary>
        /// Membership information for some controllers.
        /// </summary>
        private IDictionary<string, ControllerMembershipContainer> ccMembershipList;

        /// <summary>
        /// torneTec ECU buffer transmission mode.
        /// </summary>
        private EBufferTransmissionMode bufferTransmissionMode;

        /// <summary>
        /// The data manager.
        /// </summary>
        private IFlexRayConfigurationManager flexRayConfigManager;

        /// <summary>
        /// The data structure for the Fibex data.
        /// </summary>
        private IDataStructure fibexDataStructure;

        /// <summary>
        /// A Generator Manager object containing states to reset after loading a .pfx project file
        /// </summary>
        private GeneratorsManagerComponent generatorsManagerComponent;

        /// <summary>
        /// Specifies if fill bits are used.
        /// </summary>
        private bool useFillBits;

        private CRCDataStructure crcDataStructure;

        private bool physicalDataTypesAreDeduced;

        /// <summary>
        /// SendMessage methode delegate
        /// </summary>
        private SendMessage sendMessage;

        /// <summary>
        /// Flag indicating whether data is modified and needs to be saved
        /// (true means that data is modified and needs to be saved).
        /// </summary>
        private bool m_IsChanged;

        /// <summary>
        /// IsChangedPropertyChanged event delegate
        /// </summary>
        private IsChangedPropertyChanged m_IsChangedPropertyChangedEvent;

        /// <summary>
        /// ArePhysicalDataTypesDeducedChanged event delegate.
        /// </summary>
        private ComponentModel.PropertyChangedEventHandler m_ArePhysicalDataTypesDeducedChangedEvent;

        #endregion

        /// <summary>
        /// Initializes a new instance of the GUIProjectComponent class.
        /// </summary>
        public GUIProjectComponent(IFlexRayConfigurationManager dataManager, IDataStructure fibexDataStructure, GeneratorsManagerComponent generatorsManagerComponent, SendMessage sendMessage)
        {
            this.flexRayConfigManager = dataManager;
            this.fibexDataStructure = fibexDataStructure;
            this.sendMessage = sendMessage;

            useFillBits = false;
            physicalDataTypesAreDeduced = false;
            m_IsChanged = false;

            ccMembershipList = new Dictionary<string, ControllerMembershipContainer>();
            bufferTransmissionMode = EBufferTransmissionMode.eDefaultMode;
            crcDataStructure = GlobalData.CRCDataStructure;
            this.generatorsManagerComponent = generatorsManagerComponent;
        }

        #region IChangableProjectComponent Members


        /// <summary>
        /// Property 'IsChanged'.
        /// Flag is set when changing the dictionary since we can not track that change.
        /// </summary>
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
        /// Occurs after the value of the IsChanged-Property is changed.
        /// </summary>
        public event IsChangedPropertyChanged IsChangedPropertyChangedEvent
        {
            add
            {
                m_IsChangedPropertyChangedEvent += value;
            }
            remove
            {
                m_IsChangedPropertyChangedEvent -= value;
            }
        }
        #endregion

        #region IProjectComponent-Implementation

        /// <summary>
        /// Clears the whole data structure.
        /// </summary>
        public void ClearDataStructure()
        {
            ClearCCMembership();
            BufferTransmissionMode = EBufferTransmissionMode.eDefaultMode;
            useFillBits = false;
            ClearCrcData();
            ArePhysicalDataTypesDeduced = false;
        }

        /// <summary>
        /// Provides access to the data object of the  data strucutre.
        /// </summary>
        public object DataObject
        {
            get
            {
                IDictionary<string, object> objectToSerialize = new Dictionary<string, object>();

                objectToSerialize.Add("Version", currentProjectFileVersion);

                // Add ECU specific information.
                SaveCCMembership(objectToSerialize);

                objectToSerialize.Add("BufferTransmissionMode", bufferTransmissionMode);
                objectToSerialize.Add("UseFillBits", useFillBits);

                // Save CRC information.
                SaveCrcData(objectToSerialize);

                objectToSerialize.Add("PhysicalDataTypesAreDeduced", physicalDataTypesAreDeduced);

                return objectToSerialize;
            }

            set
            {
                IDictionary<string, object> deserializedObject = value as IDictionary<string, object>;
                if (deserializedObject == null)
                {
                    // A plain "Dummy" string is accepted as an empty payload and leaves every
                    // field untouched; any other non-dictionary value is rejected.
                    if (value is string && value.Equals("Dummy"))
                    {
                        return;
                    }
                    else
                    {
                        throw new ArgumentException();
                    }
                }

                // A missing "Version" key throws KeyNotFoundException here rather than the
                // ArgumentException below; only a present but non-int value reaches the null
                // check.
                int? projectFileVersion = deserializedObject["Version"] as int?;
                if (projectFileVersion == null)
                {
                    throw new ArgumentException("No version number found.");
                }

                // Older versions (1 and 2) are accepted and read with per-key defaults; only a
                // newer file is refused, after the user has been told why.
                if (projectFileVersion.Value > currentProjectFileVersion)
                {
                    sendMessage(MessageIDList.IDS_GENERAL_INFORMATION_FILE_SAVED_WITH_NEWER_VERSION, MessagePriority.eMedium, this, null);
                    throw new ArgumentException("The project was saved with a newer version.");
                }

                // Membership is applied only to containers already in ccMembershipList, so
                // SynchronizeEcuMemberhships must have filled the list before loading or the
                // stored memberships are dropped.
                LoadCCMembership(deserializedObject);

                // Assigned through the property so that a changed mode is also pushed to the
                // static TX buffers of the node; useFillBits has no such side effect and is set on
                // the field.
                BufferTransmissionMode = GetValueToKey(deserializedObject, "BufferTransmissionMode", EBufferTransmissionMode.eDefaultMode);
                useFillBits = GetValueToKey(deserializedObject, "UseFillBits", false);

                LoadCrcData(deserializedObject);

                // Assigned through the property: a change re-runs deduction or clears it, rewrites
                // every signal's physical parameters and sets IsChanged, so this must come after
                // the CRC and membership data are in place.
                ArePhysicalDataTypesDeduced = GetValueToKey(deserializedObject, "PhysicalDataTypesAreDeduced", false);

                // load generator states
                if (generatorsManagerComponent.UpdateGeneratorsAfterGUILoad != null)
                {
                    generatorsManagerComponent.UpdateGeneratorsAfterGUILoad();
                }
            }
        }

        /// <summary>
        /// Loads the type object with the given name.
        /// </summary>
        /// <param name="assemblyName">The Assembly Name.</param>
        /// <param name="typeName">The name of the type.</param>
        /// <returns>The desired type.</returns>
        public Type GetDeserializationType(AssemblyName assemblyName, string typeName)
        {
            return null;
        }

        #endregion

        #region ClearDataStructure()-Methods
        /// <summary>
        /// Clears the cc membership.
        /// </summary>
        private void ClearCCMembership()
        {
            foreach (KeyValuePair<string, ControllerMembershipContainer> entry in ccMembershipList)
            {
                // Each container clears its own data before the list drops it, as the list is the
                // only reference held here.
                entry.Value.ClearDataObject();
            }

            ccMembershipList.Clear();
        }

        /// <summary>
        /// Clears the Crc data.
        /// </summary>
        private void ClearCrcData()
        {
            // The structure is shared through GlobalData, so clearing it here also clears it for
            // every other holder; relative-path flags return to their default of true.
            crcDataStructure.AlgorithmDefinitions.Clear();
            crcDataStructure.CrcHeaderFilePath = string.Empty;
            crcDataStructure.IncludePath = string.Empty;
            crcDataStructure.FrameIdFilePath = string.Empty;
            crcDataStructure.IsCrcHeaderFilePathRelativeIfPossible = true;
            crcDataStructure.IsIncludePathRelativeIfPossible = true;
            crcDataStructure.IsFrameIdFilePathRelativeIfPossible = true;
        }
        #endregion

        #region LoadDataStructure()-Methods

        /// <summary>
        /// Loads the CRC-related data from the deserialized project file.
        /// </summary>
        /// <param name="businessProjectNode">Root node of the deserialized project file.</param>
        private void LoadCrcData(IDictionary<string, object> businessProjectNode)
        {
            crcDataStructure.IsCrcHeaderFilePathRelativeIfPossible = GetValueToKey(businessProjectNode, "IsCrcHeaderPathRelative", true);
            crcDataStructure.IsIncludePathRelativeIfPossible = GetValueToKey(businessProjectNode, "IsIncludePathRelative", true);
            crcDataStructure.IsFrameIdFilePathRelativeIfPossible = GetValueToKey(businessProjectNode, "IsFramePathRelative", true);

            crcDataStructure.CrcHeaderFilePath = GetValueToKey(businessProjectNode, "CRCHeaderPath", "");
            crcDataStructure.IncludePath = GetValueToKey(businessProjectNode, "CRCIncludePath", "");
            crcDataStructure.FrameIdFilePath = GetValueToKey(businessProjectNode, "FrameIDPath", "");

            // Any existing definitions are discarded before the loaded ones are added, so loading
            // never merges with previous entries.
            IList<IDictionary<string, object>> algorithmDefinitionList = GetValueToKey<IList<IDictionary<string, object>>>(businessProjectNode, "AlgorithmDefinitionList", new List<IDictionary<string, object>>());
            crcDataStructure.AlgorithmDefinitions.Clear();
            foreach (IDictionary<string, object> algo in algorithmDefinitionList)
            {
                try
                {
                    string name = algo["Name"] as string;
                    // A missing "Name" or "Index" becomes an ArgumentException, matching the other
                    // load failures; an Index of another type still throws InvalidCastException.
                    int index = (int)algo["Index"];
                    crcDataStructure.AlgorithmDefinitions.Add(name, index);
                }
                catch (KeyNotFoundException exc)
                {
                    throw new ArgumentException(exc.Message, exc);
                }
            }
        }
        #endregion

        #region Event-Invoking
        /// <summary>
        /// Fires the PhysicalDataTypesAreDeduced changed event.
        /// </summary>
        /// <remarks>
        /// This event is needed instead of binding the checkbox directly to the property
        /// as a remove would have to raise an application exception because the 
        /// removeable subscribers are not deletable.
        /// </remarks>
        protected void OnArePhysicalDataTypesDeducedChangedEvent()
        {
            if (m_ArePhysicalDataTypesDeducedChangedEvent != null)
            {
                m_ArePhysicalDataTypesDeducedChangedEvent(this, new ComponentModel.PropertyChangedEventArgs("ArePhysicalDataTypesDeduced"));
            }
        }

        /// <summary>
        /// Notifies that a value has been changed.
        /// </summary>
        /// <param name="NewValue">New 'IsChanged' property value.</param>
        protected void OnIsChangedPropertyChangedEvent(bool NewValue)
        {
            if (m_IsChangedPropertyChangedEvent != null)
            {
                m_IsChangedPropertyChangedEvent(NewValue);
            }
        }
        #endregion

        #region Get/Set DataObject-Methods
        /// <summary>
        /// Saves the state of the CCMembership to the businessProjectNode.
        /// </summary>
        /// <param name="businessProjectNode">Node to save the information to.</param>
        private void SaveCCMembership(IDictionary<string, object> businessProjectNode)
        {
            IDictionary<string, object> ecuToMembershipsDictionary = new Dictionary<string, object>();
            foreach (KeyValuePair<string, ControllerMembershipContainer> entry in ccMembershipList)
            {
                ControllerMembershipContainer membership = entry.Value;
                string ecuId = entry.Key;
                ecuToMembershipsDictionary.Add(ecuId, membership.ExtendedDataObject);
            }

            businessProjectNode.Add("EcuToMembershipDictionary", ecuToMembershipsDictionary);
        }

        /// <summary>
        /// Loads the CC membership from the businessProjectNode.
        /// </summary>
        /// <param name="businessProjectNode">Node to load the information from.</param>
        private void LoadCCMembership(IDictionary<string, object> businessProjectNode)
        {
            try
            {
                // In the current format each ECU maps to an opaque object; in the older format the
                // value is a string-to-int dictionary, which the "as" cast above turns into null,
                // so the typed cast below is tried instead.
                IDictionary<string, object> ecuToMembershipsDictionary = businessProjectNode["EcuToMembershipDictionary"] as IDictionary<string, object>;
                if (ecuToMembershipsDictionary != null)
                {
                    // new version
                    LoadCCMembershipDataObject(ecuToMembershipsDictionary);
                }
                else
                {
                    // old version
                    IDictionary<string, IDictionary<string, int>> ecuToMembershipsDictionaryOldVersion = businessProjectNode["EcuToMembershipDictionary"] as IDictionary<string, IDictionary<string, int>>;
                    // If the key holds neither shape the old-version overload receives null and
                    // its TryGetValue fails on the first container; with an empty membership list
                    // nothing is looked up.
                    LoadCCMembershipDataObject(ecuToMembershipsDictionaryOldVersion);
                }
            }
            catch (KeyNotFoundException exc)
            {
                throw new ArgumentException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Loads the CC membership from the ecuToMembershipsDicitonary.
        /// </summary>
        /// <param name="ecuToMembershipsDictionary">Dictionary with the ecu ids and the corresponding membership.</param>
        private void LoadCCMembershipDataObject(IDictionary<string, object> ecuToMembershipsDictionary)
        {
            // Iterate over injected information.
            foreach (KeyValuePair<string, ControllerMembershipContainer> iterator in ccMembershipList)
            {
                // ECUs stored in the file but absent from the current list are ignored, and
                // containers with no stored entry keep their current data.
                object membershipData;
                if (ecuToMembershipsDictionary.TryGetValue(iterator.Key, out membershipData))
                {
                    iterator.Value.ExtendedDataObject = membershipData;
                }
            }
        }

        /// <summary>
        /// Loads the CC membership from the ecuToMembershipsDicitonary.
        /// </summary>
        /// <param name="ecuToMembershipsDictionaryOldVersion">Dictionary with the ecu ids and the corresponding membership.</param>
        private void LoadCCMembershipDataObject(IDictionary<string, IDictionary<string, int>> ecuToMembershipsDictionaryOldVersion)
        {
            // Iterate over injected information.
            foreach (KeyValuePair<string, ControllerMembershipContainer> iterator in ccMembershipList)
            {
                IDictionary<string, int> membershipData;
                if (ecuToMembershipsDictionaryOldVersion.TryGetValue(iterator.Key, out membershipData))
                {
                    iterator.Value.ExtendedDataObject = membershipData;
                }
            }
        }

        /// <summary>
        /// Saves the CRC-related data to the deserialized project file.
        /// </summary>
        /// <param name="businessProjectNode">Root node of the deserialized project file.</param>
        private void SaveCrcData(IDictionary<string, object> businessProjectNode)
        {
            businessProjectNode.Add("IsCrcHeaderPathRelative", crcDataStructure.IsCrcHeaderFilePathRelativeIfPossible);
            businessProjectNode.Add("IsIncludePathRelative", crcDataStructure.IsIncludePathRelativeIfPossible);
            businessProjectNode.Add("IsFramePathRelative", crcDataStructure.IsFrameIdFilePathRelativeIfPossible);

            businessProjectNode.Add("CRCHeaderPath", crcDataStructure.CrcHeaderFilePath);
            businessProjectNode.Add("CRCIncludePath", crcDataStructure.IncludePath);
            businessProjectNode.Add("FrameIDPath", crcDataStructure.FrameIdFilePath);

            IList<IDictionary<string, object>> algorithmDefinitionList = new List<IDictionary<string, object>>();
            foreach (IAlgorithmDefinition algo in crcDataStructure.AlgorithmDefinitions)
            {
                IDictionary<string, object> node = new Dictionary<string, object>();

                node.Add("Name", algo.Name);
                node.Add("Index", algo.Index);

                algorithmDefinitionList.Add(node);
            }

            businessProjectNode.Add("AlgorithmDefinitionList", algorithmDefinitionList);
        }
        #endregion

        /// <summary>
        /// Retrieves the node element with the type torneTecNode.
        /// </summary>
        /// <returns>The node if it has been found; null otherwise.</returns>
        private IElement TORNETECNode
        {
            get
            {
                IList<IElement> tornetecNodes = flexRayConfigManager.GetdSPACENodeData().GetElements(EElementType.eTORNETECNode);

                if ((tornetecNodes != null) && (tornetecNodes.Count > 0))
                {
                    return tornetecNodes[0];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value from a dictionary element to a given key.
        /// If the key does not exist, a message is sent and a default value is returned.
        /// </summary>
        /// <typeparam name="T">Type of the data.</typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The desired value.</returns>
        private T GetValueToKey<T>(IDictionary<string, object> dictionary, string key, T defaultValue)
        {
            object value;
            if (dictionary.TryGetValue(key, out value))
            {
                // A stored value of another type throws InvalidCastException rather than falling
                // back to the default; the default is used only when the key is missing, and each
                // such case sends a low-priority message, e.g. "GUI.UseFillBits" with "Set to
                // default value: False".
                return (T)value;
            }

            // defaultValue must not be null, because ToString is called on it.
            sendMessage(MessageIDList.IDS_GENERAL_INFORMATION_NOT_FOUND_SET_DEFAULT, MessagePriority.eLow, this, new object[] { "GUI." + key, "Set to default value: " + defaultValue.ToString() });
            return defaultValue;
        }

        /// <summary>
        /// Creates/removes CCMemberships based on the number of CCs in FIBEX.
        /// </summary>
        public void SynchronizeEcuMemberhships()
        {
            // save current memberships in a dictionary
            IDictionary<string, ControllerMembershipContainer> oldCCMemberships = new Dictionary<string, ControllerMembershipContainer>(ccMembershipList);
            ccMembershipList.Clear();

            // The list ends up in the order of the clusters and their ECUs; an ECU id that occurs
            // in two clusters makes Add throw ArgumentException.
            foreach (IElement ecu in GetAllFibexEcus())
            {
                ccMembershipList.Add(ecu.Id, GetCcMembershipFromDictionaryOrCreateItIfNotExist(oldCCMemberships, ecu.Id));
            }

            // Flags are recomputed from the HIL ports after every rebuild, so containers taken
            // over from the old list do not keep stale flags.
            SetCurrentConfigurationStateForEveryMembership();
        }

        /// <summary>
        /// Sets the membership info according to the HILPorts in the configuration.
        /// </summary>
        private void SetCurrentConfigurationStateForEveryMembership()
        {
            IDictionary<string, string> simulatedEcus = new Dictionary<string, string>();
            IDictionary<string, string> monitoredEcus = new Dictionary<string, string>();

            foreach (IElement hilPort in GetAllHilPorts())
            {
                // A port whose ECURef is not an IElement gives a null ecu and fails on ecu.Id.
                IElement ecu = hilPort.GetParameter("ECURef").Value as IElement;

                // An ECU can be both simulated and monitored if it has ports of both kinds; the
                // dictionaries are used as sets to skip duplicate ports.
                if ((bool)hilPort.GetParameter("IsSimulated").Value)
                {
                    if (!simulatedEcus.ContainsKey(ecu.Id))
                    {
                        simulatedEcus.Add(ecu.Id, ecu.Id);
                    }
                }
                else if (!monitoredEcus.ContainsKey(ecu.Id))
                {
                    monitoredEcus.Add(ecu.Id, ecu.Id);
                }
            }

            foreach (KeyValuePair<string, ControllerMembershipContainer> item in CCMembershipList)
            {
                string ecuId = item.Key;
                ControllerMembershipContainer membership = item.Value;

                // Every membership is overwritten, so an ECU with no HIL port ends up neither in
                // configuration nor in monitoring.
                membership.IsInConfiguration = simulatedEcus.ContainsKey(ecuId);
                membership.IsInMonitoring = monitoredEcus.ContainsKey(ecuId);
            }
        }

        private IEnumerable<IElement> GetAllHilPorts()
        {
            // Without the node there are no ports, so every membership is reset to false.
            IElement dsNode = TORNETECNode;
            if (dsNode == null)
            {
                yield break;
            }

            // LIN ports are returned before FlexRay ports.
            EElementType[] hilPortTypes =
                new EElementType[]
                {
                    EElementType.eLINHILPort,
                    EElementType.eFlexRayHILPort
                };

            foreach (EElementType type in hilPortTypes)
            {
                foreach (IElement port in dsNode.GetChildren(type))
                {
                    yield return port;
                }
            }
        }

        /// <summary>
        /// Gets the CCMembership for a CC from a dictionary.
        /// </summary>
        /// <remarks>
        /// If the dictionary(oldCCMemberships) does not contain the CC (ecuId),
        /// a new object is created.
        /// </remarks>
        /// <param name="oldCCMemberships">Dictionary containing the already created CCMMembership objects.</param>
        /// <param name="ecuId">Id of the CC to get the membership for.</param>
        /// <returns>CCMembership object corresponding to the ecuId parameter.</returns>
        private ControllerMembershipContainer GetCcMembershipFromDictionaryOrCreateItIfNotExist(IDictionary<string, ControllerMembershipContainer> oldCCMemberships, string ecuId)
        {
            ControllerMembershipContainer membership;
            if (!oldCCMemberships.TryGetValue(ecuId, out membership))
            {
                // New containers are bound to the current node data and configuration manager.
                membership = new ControllerMembershipContainer(ecuId, flexRayConfigManager.GetdSPACENodeData(), flexRayConfigManager);
            }

            return membership;
        }

        /// <summary>
        /// Gets all ECUs in the fibex.
        /// </summary>
        private IEnumerable<IElement> GetAllFibexEcus()
        {
            // Missing clusters or ECU lists are treated as empty, which empties the membership
            // list.
            IList<IElement> clusterList = fibexDataStructure.GetElements(EElementType.eFIBEXCluster);
            if (clusterList == null)
            {
                yield break;
            }

            foreach (IElement cluster in clusterList)
            {
                IList<IElement> ecuList = cluster.GetChildren(EElementType.eFIBEXECU);
                if (ecuList == null)
                {
                    continue;
                }

                foreach (IElement ecu in ecuList)
                {
                    yield return ecu;
                }
            }
        }

        /// <summary>
        /// Get all ids (RX and TX) of FlexRay driver algorithms used in the hil port settings.
        /// </summary>
        /// <returns>A collection with the ids.</returns>
        public ICollection<int> GetUsedCRCAlgorithmIds()
        {
            List<int> usedAlgorithmIds = new List<int>();
            // Despite the RX name, both RX and TX algorithm ids are gathered from each PDU;
            // duplicates are removed while keeping first-seen order, so the list is small enough
            // for Contains to be adequate.
            foreach (IElement hilPortRxPDU in flexRayConfigManager.GetdSPACENodeData().GetElements(EElementType.eFlexRayRXPDU))
            {
                if (hilPortRxPDU.GetParameter("RXCRCAlgorithmId").Value != null)
                {
                    // A non-null value that is not a boxed int throws InvalidCastException.
                    int rxCrcAlgorithmId = (int)hilPortRxPDU.GetParameter("RXCRCAlgorithmId").Value;
                    if (!usedAlgorithmIds.Contains(rxCrcAlgorithmId))
                    {
                        usedAlgorithmIds.Add(rxCrcAlgorithmId);
                    }
                }

                if (hilPortRxPDU.GetParameter("TXCRCAlgorithmId").Value != null)
                {
                    int txCrcAlgorithmId = (int)hilPortRxPDU.GetParameter("TXCRCAlgorithmId").Value;
                    if (!usedAlgorithmIds.Contains(txCrcAlgorithmId))
                    {
                        usedAlgorithmIds.Add(txCrcAlgorithmId);
                    }
                }
            }

            return usedAlgorithmIds;
        }

        #region properties

        internal IDictionary<string, ControllerMembershipContainer> CCMembershipList
        {
            get
            {
                return ccMembershipList;
            }
        }

        public CRCDataStructure CrcDataStructure
        {
            get
            {
                return crcDataStructure;
            }
        }

        public bool UseFillBits
        {
            get
            {
                return useFillBits;
            }

            set
            {
                useFillBits = value;
            }
        }

        /// <summary>
        /// Gets or sets the buffer transmission mode.
        /// </summary>
        public EBufferTransmissionMode BufferTransmissionMode
        {
            get
            {
                return bufferTransmissionMode;
            }

            set
            {
                // The node is updated only on an actual change; if the node is absent only the
                // local field changes.
                if (bufferTransmissionMode != value)
                {
                    bufferTransmissionMode = value;

                    IElement tornetecNode = TORNETECNode;
                    if (tornetecNode != null)
                    {
                        flexRayConfigManager.GetdSPACENodeConfigurationWizard().SetStaticTXBuffersTransmissionMode(tornetecNode.Id, value);
                    }
                }
            }
        }

        public bool ArePhysicalDataTypesDeduced
        {
            get
            {
                return physicalDataTypesAreDeduced;
            }

            set
            {
                if (value != physicalDataTypesAreDeduced)
                {
                    physicalDataTypesAreDeduced = value;
                    // Deduction runs first because the physical values written next depend on the
                    // data types it sets.
                    if (value)
                    {
                        flexRayConfigManager.GetdSPACENodeConfigurationSupporter().DeducePhysicalDataTypes();
                    }
                    else
                    {
                        flexRayConfigManager.GetdSPACENodeConfigurationSupporter().ClearDeducedPhysicalDataTypes();
                    }

                    UpdatePhysicalValueAndDefaultSLDataTypeParameters();
                    OnArePhysicalDataTypesDeducedChangedEvent();
                    // Set last so listeners see the new signal parameters; UseFillBits and
                    // BufferTransmissionMode do not set this flag.
                    IsChanged = true;
                }
            }
        }

        private void UpdatePhysicalValueAndDefaultSLDataTypeParameters()
        {
            foreach (IElement signal in flexRayConfigManager.GetdSPACENodeData().GetElements(EElementType.eHILSignal))
            {
                SetPhysicalValueParameters(signal);
                SetDefaultSLDataTypeParameter(signal);
            }
        }

        private void SetPhysicalValueParameters(IElement hilSignal)
        {
            IdSPACENodeConfigurationSupporter supporter = flexRayConfigManager.GetdSPACENodeConfigurationSupporter();

            // A usable type makes the physical values derived from the coded ones and editable;
            // otherwise they are nulled and locked.
            if (IsPhysicalDataTypeUsable(hilSignal))
            {
                IElement ecuSignal = hilSignal.GetParameter("ECUSignalRef").Value as IElement;
                // Assumes the ECU signal has at least one data type child; the first one is used.
                string dataTypeId = ecuSignal.GetChildren(EElementType.eDataType)[0].Id;

                SetParameter(hilSignal, "PhysicalInitialValue", supporter.GetPhysicalValue(hilSignal.GetParameter("CodedInitialValue").Value, dataTypeId), true);
                SetParameter(hilSignal, "PhysicalDefaultValue", supporter.GetPhysicalValue(hilSignal.GetParameter("CodedDefaultValue").Value, dataTypeId), true);
            }
            else
            {
                SetParameter(hilSignal, "PhysicalInitialValue", null, false);
                SetParameter(hilSignal, "PhysicalDefaultValue", null, false);
            }
        }

        private static void SetDefaultSLDataTypeParameter(IElement hilSignal)
        {
            if (IsPhysicalDataTypeUsable(hilSignal))
            {
                // The current value is written back unchanged; only its configurability is
                // switched on.
                SetParameter(hilSignal, "DefaultSLDataType", hilSignal.GetParameter("DefaultSLDataType").Value, true);
            }
            else
            {
                // When the physical type is not usable, the data type is forced to double and
                // locked.
                SetParameter(hilSignal, "DefaultSLDataType", EDataTypeTypes.eSLDouble, false);
            }
        }

        private static bool IsPhysicalDataTypeUsable(IElement hilSignal)
        {
            // Fails if ECUSignalRef is not an IElement or the signal has no data type child.
            IElement ecuSignal = hilSignal.GetParameter("ECUSignalRef").Value as IElement;
            IElement ecuDataType = ecuSignal.GetChildren(EElementType.eDataType)[0];
            return (bool)ecuDataType.GetParameter("IsPhysicalDataTypeUsable").Value;
        }

        private static void SetParameter(IElement element, string parameterName, object value, bool configurable)
        {
            IParameter param = element.GetParameter(parameterName);
            param.Value = value;
            param.Configurable = configurable;
        }

        /// <summary>
        /// Gets or sets the event delegate when the ArePhysicalDataTypesDeduced parameter changed.
        /// </summary>
        public event ComponentModel.PropertyChangedEventHandler ArePhysicalDataTypesDeducedChangedEvent
        {
            add
            {
                m_ArePhysicalDataTypesDeducedChangedEvent += value;
            }
            remove
            {
                m_ArePhysicalDataTypesDeducedChangedEvent -= value;
            }
        }
        #endregion
    }
}
