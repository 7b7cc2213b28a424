/*
 * Wraps a generators manager as a project component. It saves the manager's data in a versioned
 * dictionary, upgrades older saved data when it is loaded, and runs code generation for the first
 * TORNETEC node. Loading through DataObject first extracts the stored object and its version, then
 * passes the object to the manager, then applies the migrations for versions 0 and 1. GenerateCode
 * sets fill bits, clears user-defined frame IDs, and can import new IDs from an XML file. It then
 * assigns frames to controllers and buffers, prepares the node and runs each generator, reporting
 * progress through the sendMessage delegate. The node data in torneTecNodeData is shared state,
 * written by the migrations, the frame ID import and the fill-bit step.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using torneTec.FlexRayMM.GeneratorsManager.Interfaces;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.ProjectManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;


namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// Keeps its own change flag and raises IsChangedPropertyChangedEvent only on real transitions;
    /// the other project-component calls are forwarded to the wrapped manager.
    /// </summary>
    public class GeneratorsManagerComponent : IChangableProjectComponent
    {
        private IGeneratorsMananager genManager;
        private bool isChanged;

        private IDataStructure torneTecNodeData;
        private IDataStructure fibexDataStructure;
        private IFlexRayConfigurationManager flexRayConfigManager;
        private SendMessage sendMessage;

        /// <summary>
        /// Stays null unless the loaded data was older than version 2. In that case it points to
        /// the SL data-type migration so that it can be run again later. Nothing in this class
        /// invokes it.
        /// </summary>
        internal CrossAppDomainDelegate UpdateGeneratorsAfterGUILoad;

        /// <summary>
        /// Generators are instantiated at once, so the manager must be ready to create them when
        /// passed in. The change flag starts as false and no event is raised.
        /// </summary>
        public GeneratorsManagerComponent(IGeneratorsMananager manager, IFlexRayConfigurationManager flexRayConfigManager, IDataStructure torneTecNodeData, IDataStructure fibexDataStructure, SendMessage sendMessage)
        {
            genManager = manager;
            genManager.InstantiateGenerators();
            isChanged = false;
            this.torneTecNodeData = torneTecNodeData;
            this.fibexDataStructure = fibexDataStructure;
            this.flexRayConfigManager = flexRayConfigManager;
            this.sendMessage = sendMessage;
            UpdateGeneratorsAfterGUILoad = null;
        }

        #region IProjectComponent Members

        public bool IsChanged
        {
            get { return isChanged; }
            set
            {
                // Setting the current value again does nothing, so subscribers see one event per
                // actual change.
                if (isChanged != value)
                {
                    isChanged = value;
                    OnIsChangedPropertyChanged(isChanged);
                }
            }
        }

        public event IsChangedPropertyChanged IsChangedPropertyChangedEvent;
        public void ClearDataStructure() { (genManager as IProjectComponent).ClearDataStructure(); }
        public object DataObject
        {
            // Each read builds a new dictionary that holds the manager's data and version 2.
            get { return CombineData(); }
            set
            {
                object myDataObject; // the object which was stored
                int version;         // the version of the object
                ExtractData(value, out myDataObject, out version);
                // Any failure in the manager is rethrown as ArgumentException with the same
                // message and inner exception, and the migrations below are then skipped.
                try { (genManager as IProjectComponent).DataObject = myDataObject; }
                catch (Exception ex) { throw new ArgumentException(ex.Message, ex); }

                // Version 0 is the format saved before the dictionary. It reads both TRC flags
                // from the TRCFileGenerator settings and copies them into the node data. The last
                // argument is false for the receiving flag and true for the sending flag.
                if (version < 1)
                {
                    IGenerator gen = genManager.GetGenerator("TRCFileGenerator");

                    bool generateReceived = (bool)gen.GetGeneratorSettings().GetParameter("IncludeReceivingData").Value;
                    bool generateSending = (bool)gen.GetGeneratorSettings().GetParameter("IncludeSendingData").Value;

                    GeneratorParameterProvider.SetDataTRCGeneration(generateReceived, torneTecNodeData, false);
                    GeneratorParameterProvider.SetDataTRCGeneration(generateSending, torneTecNodeData, true);
                }
                // The ifs are not exclusive, so version 0 runs both migrations, version 1 runs
                // only this one, and version 2 runs none.
                if (version < 2)
                {
                    SetSLGeneratorPhysicalParameterToHilSignalPhysicalParameter();
                    UpdateGeneratorsAfterGUILoad = SetSLGeneratorPhysicalParameterToHilSignalPhysicalParameter;
                }
            }
        }

        /// <summary>
        /// Reads the UsePhysicalDataType default from SLDataGenerator and applies it to the
        /// HilSignals. The cast throws InvalidCastException if the node data is not an
        /// IDataStructureSuperUser.
        /// </summary>
        private void SetSLGeneratorPhysicalParameterToHilSignalPhysicalParameter()
        {
            IGenerator gen = genManager.GetGenerator("SLDataGenerator");
            bool usePhysicalDataTypesAsDefault = (bool)gen.GetGeneratorSettings().GetParameter("UsePhysicalDataType").Value;
            UpdateDefaultSLDataTypeParameters((IDataStructureSuperUser)torneTecNodeData, usePhysicalDataTypesAsDefault);
        }

        /// <summary>
        /// A signal gets Physical only when the default flag is on and its data type allows
        /// physical values; otherwise it gets Raw. Configurable follows usability alone. For
        /// example, flag off and usable gives Raw and configurable; flag on and not usable gives
        /// Raw and not configurable.
        /// </summary>
        public static void UpdateDefaultSLDataTypeParameters(IDataStructureSuperUser torneTecNodeData, bool usePhysicalDataTypesAsDefault)
        {
            foreach (IElementSuperUser hilSignal in torneTecNodeData.GetElements(EElementType.HilSignal))
            {
                EDataTypeTypes dataTypeType;
                if (usePhysicalDataTypesAsDefault && IsPhysicalDataTypeUsable(hilSignal))
                    dataTypeType = EDataTypeTypes.Physical;
                else
                    dataTypeType = EDataTypeTypes.Raw;
                SetParameter(hilSignal, "DefaultSLDataType", dataTypeType, IsPhysicalDataTypeUsable(hilSignal));
            }
        }

        /// <summary>
        /// Follows ECUSignalRef to the ECU signal and reads the flag from its first DataType child.
        /// This requires the reference to be set and at least one DataType child to exist,
        /// otherwise the call throws.
        /// </summary>
        private static bool IsPhysicalDataTypeUsable(IElementSuperUser hilSignal)
        {
            IElement ecuSignal = hilSignal.GetParameter("ECUSignalRef").Value as IElement;
            IElement dataType = ecuSignal.GetChildren(EElementType.DataType)[0];
            return (bool)dataType.GetParameter("IsPhysicalDataTypeUsable").Value;
        }

        /// <summary>
        /// The value is written before Configurable is changed.
        /// </summary>
        private static void SetParameter(IElementSuperUser element, string parameterName, object value, bool configurable)
        {
            IParameter parameter = element.GetParameter(parameterName);
            parameter.Value = value;
            parameter.Configurable = configurable;
        }


        private Dictionary<string, object> CombineData()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["GeneratorsManager"] = (genManager as IProjectComponent).DataObject;
            // Must stay equal to the threshold of the newest migration in the DataObject setter,
            // because any stored version below it triggers upgrades on load.
            data["Version"] = 2;
            return data;
        }

        /// <summary>
        /// A non-dictionary value, including null, counts as version 0 and is returned unchanged as
        /// the manager data. A dictionary must contain both keys, or ArgumentException is thrown.
        /// </summary>
        private static void ExtractData(object value, out object generatorsManagerData, out int version)
        {
            Dictionary<string, object> data = value as Dictionary<string, object>;

            if (data == null) //no Dictionary, so it is the old storing version and the only object stored by the generatormanager
            {
                generatorsManagerData = value;
                version = 0;
                return;
            }

            if (!data.TryGetValue("GeneratorsManager", out generatorsManagerData))
                throw new ArgumentException("GeneratorsManager doesn't exist in dictionary.");

            object versionObject;
            if (!data.TryGetValue("Version", out versionObject))
                throw new ArgumentException("Version doesn't exist in dictionary.");

            // Requires a boxed int, so a Version stored as a long or a string is rejected.
            if (!(versionObject is int))
                throw new ArgumentException("Version is not an integer.");

            version = (int)versionObject;
        }

        public Type GetDeserializationType(AssemblyName assemblyName, string typeName)
        {
            return (genManager as IProjectComponent).GetDeserializationType(assemblyName, typeName);
        }

        /// <summary>
        /// Raises the event with the new state if anyone has subscribed.
        /// </summary>
        private void OnIsChangedPropertyChanged(bool newState)
        {
            if (IsChangedPropertyChangedEvent != null)
                IsChangedPropertyChangedEvent(newState);
        }

        #endregion


        #region Backend Features

        /// <summary>
        /// Reading this property changes data. After a consistency check that passes false, it
        /// assigns frames to CCs and buffers for the node, then returns true only if at least one
        /// Buffer exists. An ApplicationException during assignment gives false; other exceptions
        /// propagate.
        /// </summary>
        public bool IsCodeGenerationPossible
        {
            get
            {
                if (flexRayConfigManager.GetdSPACENodeConsistencyChecker().CheckConfigurationConsistency(false))
                {
                    IElement torneTecNode = TORNETECNode;
                    if (torneTecNode != null)
                    {
                        try
                        {
                            flexRayConfigManager.GetdSPACENodeConfigurationWizard().AutomaticallyAssignFramesToCCsAndBuffers(torneTecNode.Id);
                            return torneTecNodeData.GetElements(EElementType.Buffer).Count > 0;
                        }
                        catch (ApplicationException) { return false; }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Each early return still sends the finished announcement, so the starting announcement is
        /// paired with an end.
        /// </summary>
        public void GenerateCode(bool useFillBits, string frameIdFilePath)
        {
            sendMessage(MessageIDList.GENMANIF_TaskAnnouncementStartingCodeGeneration, MessagePriority.InformationalMessage, this);
            SetFillBitsParameterOfAllHilFrames(useFillBits);
            // IDs left from an earlier run are cleared, so only IDs from the current file, if any,
            // take effect.
            ResetFrameIds();
            // With a null or empty path, every HilFrame keeps UserDefinedId 0 after the reset.
            if (!string.IsNullOrEmpty(frameIdFilePath))
            {
                try
                {
                    // Any file or format problem arrives here as ArgumentException after its own
                    // specific message has been sent.
                    LoadFrameIds(frameIdFilePath);
                }
                catch (ArgumentException)
                {
                    sendMessage(MessageIDList.UIMANIF_Error_CodeGenerationAbortedBeingDueToErrors, MessagePriority.ErrorMessage, this);
                    sendMessage(MessageIDList.GENMANIF_TaskAnnouncementFinishedCodeGenerationResultSuccessfull, MessagePriority.InformationalMessage, this);
                    return;
                }
            }

            IElement torneTecNode = TORNETECNode;
            // With no node there is nothing to generate; only the finished message is sent and no
            // error is reported.
            if (torneTecNode == null)
            {
                sendMessage(MessageIDList.GENMANIF_TaskAnnouncementFinishedCodeGenerationResultSuccessfull, MessagePriority.InformationalMessage, this);
                return;
            }
            try { flexRayConfigManager.GetdSPACENodeConfigurationWizard().AutomaticallyAssignFramesToCCsAndBuffers(torneTecNode.Id); }
            catch (ApplicationException)
            {
                sendMessage(MessageIDList.GENMANIF_TaskAnnouncementFinishedCodeGenerationResultSuccessfull, MessagePriority.InformationalMessage, this);
                return;
            }
            flexRayConfigManager.GetdSPACENodeConfigurationSupporter().PrepareForCodeGeneration(torneTecNode.Id);
            bool someGenOutputIsIncomplete = false;
            // An incomplete result from one generator does not stop the others. The flag collects
            // such results, and one error message is sent however many occur.
            foreach (IGenerator generator in genManager.GetGenerators())
            {
                try { generator.GenerateCode(fibexDataStructure, torneTecNodeData); }
                catch (IncompletedCodeGenerationException) { someGenOutputIsIncomplete = true; }
            }
            if (someGenOutputIsIncomplete)
                sendMessage(MessageIDList.UIMANIF_Error_CodeGenerationAbortedBeingDueToErrors, MessagePriority.ErrorMessage, this);
            sendMessage(MessageIDList.GENMANIF_TaskAnnouncementFinishedCodeGenerationResultSuccessfull, MessagePriority.InformationalMessage, this);
        }

        /// <summary>
        /// Translates each kind of failure into a specific message and an ArgumentException for
        /// GenerateCode. The outer finally sends the end-loading message on every path, including
        /// failures.
        /// </summary>
        private void LoadFrameIds(string frameIdFilePath)
        {
            sendMessage(MessageIDList.GUIMANIF_BeginLoadingFrameConfigurationFile, MessagePriority.InformationalMessage, this, frameIdFilePath);
            try
            {
                FileStream stream;
                // FileNotFoundException, DirectoryNotFoundException and PathTooLongException
                // derive from IOException. They must be caught before the general IOException
                // handler, or their specific messages would never be sent.
                try { stream = new FileStream(frameIdFilePath, FileMode.Open, FileAccess.Read); }
                catch (NotSupportedException) { sendMessage(MessageIDList.GUIMANIF_Error_FileNameIsNull, MessagePriority.ErrorMessage, this); throw new ArgumentException(); }
                catch (DirectoryNotFoundException) { sendMessage(MessageIDList.GUIMANIF_Error_FileNameIsNull, MessagePriority.ErrorMessage, this); throw new ArgumentException(); }
                catch (ArgumentException) { CrcFileGenerator.FileStreamArgumentExceptionHandling(frameIdFilePath, sendMessage, this); throw new ArgumentException(); }
                catch (System.Security.SecurityException) { sendMessage(MessageIDList.GUIMANIF_Error_FileNameIsInvalid, MessagePriority.ErrorMessage, this); throw new ArgumentException(); }
                catch (UnauthorizedAccessException) { sendMessage(MessageIDList.GUIMANIF_Error_FileNameIsInvalid, MessagePriority.ErrorMessage, this); throw new ArgumentException(); }
                catch (PathTooLongException) { sendMessage(MessageIDList.GUIMANIF_Error_FileNameIsTooLong, MessagePriority.ErrorMessage, this); throw new ArgumentException(); }
                catch (FileNotFoundException e) { sendMessage(MessageIDList.GUIMANIF_Error_FileDoesNotExist, MessagePriority.ErrorMessage, this, e.FileName); throw new ArgumentException(); }
                catch (IOException e) { sendMessage(MessageIDList.GUIMANIF_Error_FileCorruptedOrWrongFormat, MessagePriority.ErrorMessage, this, e.Message); throw new ArgumentException(); }
                
                // The stream is closed even when the import throws.
                try { ImportAndSetFrameIds(stream); }
                finally { stream.Close(); }
            }
            finally { sendMessage(MessageIDList.GUIMANIF_EndLoadingFrameConfigurationFile, MessagePriority.InformationalMessage, this, frameIdFilePath); }
        }

        private void ResetFrameIds()
        {
            // Uses 0u so that the stored value is a uint, the same type the XML import writes.
            foreach (IElement hilFrame in torneTecNodeData.GetElements(EElementType.HilFrame))
                hilFrame.GetParameter("UserDefinedId").Value = 0u;
        }

        /// <summary>
        /// A null XmlResolver stops the document from loading external resources. Validation uses
        /// the schema text in Strings.frame_config and has no handler, so a schema violation throws
        /// XmlSchemaValidationException.
        /// </summary>
        private void ImportAndSetFrameIds(Stream stream)
        {
            XmlDocument frameConfiguration = new XmlDocument();
            frameConfiguration.XmlResolver = null;
            frameConfiguration.Schemas.Add(XmlSchema.Read(new StringReader(Strings.frame_config), null));
            try
            {
                frameConfiguration.Load(stream);
                frameConfiguration.Validate(null);
                // Indexing an empty node list yields null, so a missing frame-config element
                // reaches the explicit validation exception below.
                XmlElement frameConfigurationElement = frameConfiguration.GetElementsByTagName("frame-config")[0] as XmlElement;
                if (frameConfigurationElement == null)
                    throw new XmlSchemaValidationException("The element \"frame-config\" dosn't exist in target namespace.");
                IDictionary<string, IList<IElement>> sortedFrames = GetShortNameSortedFrames();
                XmlElement framesNode = frameConfigurationElement.GetElementsByTagName("frames")[0] as XmlElement;
                // GetElementsByTagName searches all descendants, so every frame element anywhere
                // under frames is read.
                foreach (XmlElement frameNode in framesNode.GetElementsByTagName("frame"))
                {
                    string frameName = frameNode.GetElementsByTagName("name")[0].ChildNodes[0].Value;
                    // The text is converted with XmlConvert, for example "42" becomes 42u.
                    uint frameId = XmlConvert.ToUInt32(frameNode.GetElementsByTagName("id")[0].ChildNodes[0].Value);
                    // When the file names the same frame twice, the later entry's ID wins.
                    SetIdToFramesWithShortName(sortedFrames, frameName, frameId);
                }
            }
            catch (XmlSchemaValidationException e) { sendMessage(MessageIDList.GUIMANIF_Error_FrameConfigCorruptedOrWrongFormat, MessagePriority.ErrorMessage, this, e.Message); throw new ArgumentException(); }
            catch (XmlException e) { sendMessage(MessageIDList.GUIMANIF_Error_FileCorruptedOrWrongFormat, MessagePriority.ErrorMessage, this, e.Message); throw new ArgumentException(); }
        }

        /// <summary>
        /// Groups HilFrames by ShortName because names may repeat. Two frames both named A give one
        /// key A with a list of two frames, kept in data-structure order.
        /// </summary>
        private IDictionary<string, IList<IElement>> GetShortNameSortedFrames()
        {
            Dictionary<string, IList<IElement>> sortedFrames = new Dictionary<string, IList<IElement>>();
            foreach (IElement hilFrame in torneTecNodeData.GetElements(EElementType.HilFrame))
            {
                IList<IElement> framesWithSameShortName;
                if (!sortedFrames.TryGetValue(hilFrame.ShortName, out framesWithSameShortName))
                {
                    framesWithSameShortName = new List<IElement>();
                    sortedFrames.Add(hilFrame.ShortName, framesWithSameShortName);
                }
                framesWithSameShortName.Add(hilFrame);
            }
            return sortedFrames;
        }

        /// <summary>
        /// Every frame that shares the name gets the same ID. A name with no matching frame only
        /// produces a warning.
        /// </summary>
        private void SetIdToFramesWithShortName(IDictionary<string, IList<IElement>> frames, string name, uint id)
        {
            IList<IElement> framesWithSameName;
            if (frames.TryGetValue(name, out framesWithSameName))
            {
                foreach (IElement frame in framesWithSameName)
                    frame.GetParameter("UserDefinedId").Value = id;
            }
            else sendMessage(MessageIDList.GUIMANIF_Warning_FrameNameOfIdIsNotAssignedToAnyHilFrameName, MessagePriority.WarningMessage, this, name);
        }

        private void SetFillBitsParameterOfAllHilFrames(bool useFillBits)
        {
            // Overwrites FillBit on every HilFrame, so the last value passed to GenerateCode
            // applies.
            foreach (IElement hilFrame in torneTecNodeData.GetElements(EElementType.HilFrame))
                hilFrame.GetParameter("FillBit").Value = useFillBits;
        }

        /// <summary>
        /// Reading can also write. If the providers report an empty path, the default is stored
        /// first and then returned. The setter writes through a new provider built over the current
        /// generators.
        /// </summary>
        public string AbsoluteGenerationPath
        {
            get
            {
                GlobalGeneratorParameterProvider GlobalGenerator = new GlobalGeneratorParameterProvider(genManager.GetGenerators(), this);
                if(string.IsNullOrEmpty(GlobalGenerator.AbsolutePath))
                    SetAbsolutePathToDefault(GlobalGenerator);
                return GlobalGenerator.AbsolutePath;
            }
            set { new GlobalGeneratorParameterProvider(genManager.GetGenerators(), this).AbsolutePath = value; }
        }
        internal static void SetAbsolutePathToDefault(GlobalGeneratorParameterProvider GlobalGenerator)
        {
            // TORNETEC_ROOT takes precedence when set, even if empty. Otherwise the user's
            // documents folder is used, and "Work" is appended in either case.
            string personealWorkspaceFolder = Environment.GetEnvironmentVariable("TORNETEC_ROOT");
            if (personealWorkspaceFolder == null)
                personealWorkspaceFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // If TORNETEC_ROOT is set but empty, Path.Combine returns the relative path Work.
            GlobalGenerator.AbsolutePath = Path.Combine(personealWorkspaceFolder, "Work");
        }

        /// <summary>
        /// Returns the wrapped manager instance itself, so changes made through it affect this
        /// component.
        /// </summary>
        public IGeneratorsMananager GeneratorsManager { get { return genManager; } }

        #endregion


        private IElement TORNETECNode
        {
            get
            {
                // Only the first TORNETECNode is used; null means no node exists.
                IList<IElement> torneTecNodes = torneTecNodeData.GetElements(EElementType.TORNETECNode);
                // A null list is handled in the same way as an empty one.
                if (torneTecNodes != null && torneTecNodes.Count > 0)
                    return torneTecNodes[0];
                return null;
            }
        }
    }
}
