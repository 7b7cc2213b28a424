/*
 * Translates between the description strings shown in the UI and the processor board, IO board and
 * controller enums, and uses the node configuration supporter to list, check and apply hardware
 * choices for the first TORNETEC element of the node data. Caller strings go in through
 * StringToEnum, the supporter decides compatibility, and results go back out through EnumToString.
 * A successful set writes the hardware type, raises HardwareConfigurationChangedEvent and then
 * sends a Silent state message. The same message and event follow every data set or clear of the
 * project component. It also reads and writes the application node's RX and TX slot safety
 * margins, rolling back any change the consistency checker rejects.
 */
using System;
using System.Collections.Generic;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// Wraps the hardware choice for the first TORNETEC node behind strings, so the UI can work
    /// with the enum descriptions rather than the enum values.
    /// </summary>
    class HardwareConfigurationHelper
    {
        /// <summary>
        /// Source of node data, network data, the supporter, the wizard and the consistency
        /// checker; every lookup goes through it on each call, so nothing is cached in this class.
        /// </summary>
        torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.IFlexRayConfigurationManager dataManager;
        /// <summary>
        /// Outgoing message delegate, used both for the Silent state report and for the Urgent
        /// not-supported report.
        /// </summary>
        torneTec.FlexRayMM.MessageManager.Interfaces.SendMessage sendMessage;


        public HardwareConfigurationHelper(torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.IFlexRayConfigurationManager dataManager,
            ConfigurationProjectComponent configProjectComponent,
            torneTec.FlexRayMM.MessageManager.Interfaces.SendMessage sendMessage)
        {
            this.dataManager = dataManager;
            this.sendMessage = sendMessage;
            // Ties state reporting to the project component, so loading or clearing data
            // re-publishes the hardware state and notifies listeners.
            configProjectComponent.DataSetOrClearedEvent += new EventHandler(configProjectComponent_DataSetOrClearedEvent);
        }

        /// <summary>
        /// Does nothing when there is no TORNETEC node. The message is sent with Silent priority,
        /// so it only reports the current state and does not alert the user.
        /// </summary>
        private void SendHardwareConfigurationMessage()
        {
            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement torneTecNode = this.TORNETECNode;
            if (null != torneTecNode)
            {
                // Raw parameter values are passed to EnumToString, which expects each to be an
                // enum value whose name is a declared member.
                Object processBoardType = torneTecNode.GetParameter("BoardType").Value;
                Object IOBoardType = torneTecNode.GetParameter("IOBoardType").Value;
                Object ccType = torneTecNode.GetParameter("CCType").Value;
                // The three strings are sent in the order processor board, IO board, controller,
                // matching the order of the setter's parameters.
                sendMessage(torneTec.FlexRayMM.MessageManager.Interfaces.MessageIDList.FlexRayMM_ApplicationGUI_SetHardwareConfiguration, torneTec.FlexRayMM.MessageManager.Interfaces.MessagePriority.Silent, this,
                    EnumToString(processBoardType), EnumToString(IOBoardType), EnumToString(ccType));
            }
        }

        /// <summary>
        /// Unlike the other entry points, this neither catches nor checks anything, so a missing
        /// TORNETEC node fails on the Id access.
        /// </summary>
        public void SendDetailedInformationAboutHardwareConfigurationToMessageManager(string processorBoardType, string IOBoardType, string controllerModule)
        {
            // StringToEnum accepts either a Description text or a member name; anything else
            // throws an ArgumentException from Enum.Parse.
            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType eProcessorBoardType = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType>(processorBoardType);

            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedIOBoardType eIOBoardType = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedIOBoardType>(IOBoardType);
            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedCCType eCCType = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedCCType>(controllerModule);

            Supporter.ListConfigurationViolations(TORNETECNode.Id, eProcessorBoardType, eIOBoardType, eCCType);
        }

        public bool IsTaskConfigurationCompatibleWithHardwareConfiguration(string processorBoardType, string IOBoardType, string controllerModule)
        {
            try
            {
                torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType eProcessorBoardType = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType>(processorBoardType);
                torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedIOBoardType eIOBoardType = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedIOBoardType>(IOBoardType);
                torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedCCType eCCType = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedCCType>(controllerModule);

                // Only Full counts as compatible here, whereas the GST placing checks accept any
                // level other than None.
                bool isHardwareAndTasksCompatible = Supporter.CheckConfigurationAgainstHardware(TORNETECNode.Id, eProcessorBoardType, eIOBoardType, eCCType)
                                                    == FlexRayConfigurationManager.Interfaces.EBoardTypeCompatibilityLevel.Full;

                // Both conditions must hold: full hardware compatibility and the separate logging
                // and replay restriction for the processor board.
                return isHardwareAndTasksCompatible && IsLoggingAndReplayConfigurationCompatibleWithHardwareConfiguration(eProcessorBoardType);
            }
            catch (ArgumentNullException e)
            {
                // This catch must stay above the ArgumentException one, because
                // ArgumentNullException derives from it; each rethrow keeps the message and wraps
                // the caught exception as inner.
                throw new ArgumentNullException(e.Message, e);
            }
            catch (ArgumentException e)
            {
                throw new ArgumentException(e.Message, e);
            }
        }

        private bool IsLoggingAndReplayConfigurationCompatibleWithHardwareConfiguration(torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType processorBoardType)
        {
            // Only DS6101 is restricted: any other board passes at once, and DS6101 passes only
            // when no application task has logging or replay active.
            return (processorBoardType != torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType.DS6101)
                    || !IsApplicationTaskWithLoggingOrReplayExist;
        }

        /// <summary>
        /// Returns whether the data model contains a logging task or whether
        /// there is an replay task with enabled replay.
        /// </summary>
        /// <returns>True if a logging task and/or an replay task with enabled
        /// replay is present.</returns>
        private bool IsApplicationTaskWithLoggingOrReplayExist
        {
            get
            {
                // A null task list counts as having no such task, so the property then returns
                // false.
                IList<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement> appTasks = dataManager.GetdSPACENodeData().GetElements(torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EElementType.ApplicationTask);
                if (null != appTasks)
                {
                    foreach (torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement appTask in appTasks)
                    {
                        // Stops at the first matching task; the order of the remaining tasks does
                        // not matter.
                        if (ApplicationTaskParameterProvider.IsLoggingOrReplayActivated(appTask))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        public bool IsGSTPlacingPossibleForProcessorBoardType(string processorBoardType)
        {
            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType eProcessorBoardType = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType>(processorBoardType);
            // Tries each IO board the supporter lists for this processor board and returns true at
            // the first one that has at least one placeable controller.
            foreach (torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedIOBoardType IOBoardType in Supporter.GetSupportedIOBoards(eProcessorBoardType))
            {
                // The enum is turned back into its description string because the called method
                // takes strings and converts them again.
                if (IsGSTPlacingPossibleForProcessorAndIOBoardType(processorBoardType, EnumToString(IOBoardType)))
                {
                    return true;
                }
            }
            return false;
        }


        public bool IsGSTPlacingPossibleForProcessorAndIOBoardType(string processorBoardType, string IOBoardType)
        {
            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType eProcessorBoardType = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType>(processorBoardType);

            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedIOBoardType eIOBoardType = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedIOBoardType>(IOBoardType);

            // Same search one level down: true as soon as any supported controller gives a
            // compatibility other than None for this board pair.
            foreach (torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedCCType ccType in Supporter.GetSupportedCCs(eProcessorBoardType, eIOBoardType))
            {
                if (IsGSTPlacingPossibleForHardwareConfiguration(processorBoardType, IOBoardType, EnumToString(ccType)))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsGSTPlacingPossibleForHardwareConfiguration(string processorBoardType, string IOBoardType, string controllerModule)
        {
            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType eProcessorBoardType = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType>(processorBoardType);
            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedIOBoardType eIOBoardType = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedIOBoardType>(IOBoardType);
            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedCCType eCCType = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedCCType>(controllerModule);
            // Partial compatibility counts as placeable; only None rejects the combination.
            return !(Supporter.CheckConfigurationAgainstHardware(TORNETECNode.Id, eProcessorBoardType, eIOBoardType, eCCType)
                    == FlexRayConfigurationManager.Interfaces.EBoardTypeCompatibilityLevel.None);
        }

        public void SetHardwareConfiguration(string processorBoardTypeString, string ioBoardTypeString, string controllerModuleString)
        {
            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType processorBoardType
                    = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType>(processorBoardTypeString);

            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedIOBoardType ioBoardType
                    = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedIOBoardType>(ioBoardTypeString);

            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedCCType controllerModule
                    = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedCCType>(controllerModuleString);

            // The Silent state message is sent only after the configuration was actually applied;
            // a rejected combination has already produced the Urgent message.
            if (SetHardwareConfiguration(processorBoardType, ioBoardType, controllerModule))
            {
                SendHardwareConfigurationMessage();
            }
        }

        private bool SetHardwareConfiguration(torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType processorBoardType, torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedIOBoardType ioBoardType, torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedCCType controllerModule)
        {
            // A missing TORNETEC node throws on the Id access rather than reaching the null check
            // below, which only guards against a null Id.
            string nodeId = TORNETECNode.Id;
            if (nodeId != null)
            {
                // Applies the configuration only when the level is not None; on None the model is
                // left unchanged.
                FlexRayConfigurationManager.Interfaces.EBoardTypeCompatibilityLevel compatibility =
                                        Supporter.CheckConfigurationAgainstHardware(nodeId, processorBoardType, ioBoardType, controllerModule);

                if (compatibility != FlexRayConfigurationManager.Interfaces.EBoardTypeCompatibilityLevel.None)
                {
                    // The flag passed to SetHardwareType is true when compatibility is only
                    // partial or when the logging and replay restriction fails.
                    bool isIncompatibleLoggingOrReplayConfigurationDetected =
                                    (compatibility != FlexRayConfigurationManager.Interfaces.EBoardTypeCompatibilityLevel.Full)
                                    || !IsLoggingAndReplayConfigurationCompatibleWithHardwareConfiguration(processorBoardType);

                    // The hardware type is written before the event is raised, so handlers that
                    // read the Used properties see the new values.
                    Supporter.SetHardwareType(nodeId, processorBoardType, ioBoardType, controllerModule, isIncompatibleLoggingOrReplayConfigurationDetected);

                    OnHardwareConfigurationChanged();
                    return true;
                }
                else
                {
                    // Urgent priority, unlike the Silent state message, because the chosen
                    // combination was refused.
                    sendMessage(torneTec.FlexRayMM.MessageManager.Interfaces.MessageIDList.FlexRayMM_ApplicationGUI_HardwareConfigurationNotSupported,
                        torneTec.FlexRayMM.MessageManager.Interfaces.MessagePriority.Urgent, this, EnumToString(processorBoardType), EnumToString(ioBoardType), EnumToString(controllerModule));
                }
            }
            // Reached both for a refused combination and for a node whose Id is null.
            return false;
        }


        public bool SearchAndSetFirstCompatibleHardware()
        {
            // Walks processor boards, then their IO boards, then their controllers in the
            // supporter's order and keeps the first combination that can be set.
            foreach (torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType processorBoardType in Supporter.GetSupportedProcessorBoards())
            {
                foreach (torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedIOBoardType ioBoardType in Supporter.GetSupportedIOBoards(processorBoardType))
                {
                    foreach (torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedCCType controllerModule in Supporter.GetSupportedCCs(processorBoardType, ioBoardType))
                    {
                        // Every refused combination tried on the way also sends its own Urgent
                        // not-supported message.
                        if (SetHardwareConfiguration(processorBoardType, ioBoardType, controllerModule))
                        {
                            SendHardwareConfigurationMessage();
                            return true;
                        }
                    }
                }
            }
            // False when no combination could be set; the model is then unchanged.
            return false;
        }

        public string UsedProcessorBoardType
        {
            get
            {
                // Null when there is no TORNETEC node or the parameter holds no value.
                return GetTORNETECNodeParameter("BoardType");
            }
        }

        public string UsedIOBoardType
        {
            get
            {
                return GetTORNETECNodeParameter("IOBoardType");
            }
        }

        public string UsedControllerModule
        {
            get
            {
                return GetTORNETECNodeParameter("CCType");
            }
        }

        public IList<string> GetAvailableProcessorBoardTypes()
        {
            // The list keeps the supporter's order, so the UI shows the boards in the same order
            // as the search in SearchAndSetFirstCompatibleHardware.
            IList<string> processorBoardTypes = new List<string>();
            foreach (torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType procBoardType in Supporter.GetSupportedProcessorBoards())
            {
                processorBoardTypes.Add(EnumToString(procBoardType));
            }
            return processorBoardTypes;
        }

        public IList<string> GetAvailableIOBoardTypes(string processorBoardType)
        {
            // Unknown text throws from StringToEnum before any list is built.
            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType eProcessorBoardType = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType>(processorBoardType);

            IList<string> ioBoardTypes = new List<string>();
            foreach (torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedIOBoardType ioBoardType in Supporter.GetSupportedIOBoards(eProcessorBoardType))
            {
                ioBoardTypes.Add(EnumToString(ioBoardType));
            }
            return ioBoardTypes;
        }

        public IList<string> GetAvailableControllerModules(string processorBoardType, string IOBoardType)
        {
            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType eProcessorBoardType = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedBoardType>(processorBoardType);

            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedIOBoardType eIOBoardType = StringToEnum<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedIOBoardType>(IOBoardType);

            IList<string> ccModules = new List<string>();
            // The controller list depends on both board choices, so callers must pass the
            // processor board and the IO board already chosen.
            foreach (torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESupportedCCType ccType in Supporter.GetSupportedCCs(eProcessorBoardType, eIOBoardType))
            {
                ccModules.Add(EnumToString(ccType));
            }

            return ccModules;
        }

        /// <summary>
        /// Only the first TORNETEC element is used. Null when there is none, so callers that read
        /// Id directly throw in that case.
        /// </summary>
        private torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement TORNETECNode
        {
            get
            {
                var tornetecNodes = dataManager.GetdSPACENodeData().GetElements(torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EElementType.TORNETEC);
                // A null list and an empty list are treated the same way.
                return ((null != tornetecNodes) && (tornetecNodes.Count > 0)) ? tornetecNodes[0] : null;
            }
        }

        private string GetTORNETECNodeParameter(string parameterName)
        {
            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement torneTecNode = TORNETECNode;
            if (null != torneTecNode)
            {
                // Reads through ElementParameterProvider here, whereas
                // SendHardwareConfigurationMessage reads the parameter Value directly.
                Object parameterData = ElementParameterProvider.GetParameter<Object>(torneTecNode, parameterName);
                if (null != parameterData)
                {
                    return EnumToString(parameterData);
                }
            }
            return null;
        }


        private FlexRayConfigurationManager.Interfaces.IdSPACENodeConfigurationSupporter Supporter
        {
            get
            {
                // Fetched from the data manager on every access rather than stored.
                return dataManager.GetdSPACENodeConfigurationSupporter();
            }
        }

        public event EventHandler HardwareConfigurationChangedEvent;

        /// <summary>
        /// Skips raising when there are no subscribers, so the event field is never invoked while
        /// null.
        /// </summary>
        private void OnHardwareConfigurationChanged()
        {
            if (null != HardwareConfigurationChangedEvent)
            {
                HardwareConfigurationChangedEvent(this, new EventArgs());
            }
        }
        #region EventHandlers
        private void configProjectComponent_DataSetOrClearedEvent(object sender, EventArgs e)
        {
            // The state message goes out before the change event is raised.
            SendHardwareConfigurationMessage();
            OnHardwareConfigurationChanged();
        }
        #endregion


        public IList<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement> HILBuffers
        {
            get
            {
                torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement torneTecNode = TORNETECNode;
                if (null != torneTecNode)
                {
                    try
                    {
                        // Each read runs the automatic frame assignment first, so reading this
                        // property changes the model.
                        dataManager.GetdSPACENodeConfigurationWizard().AutomaticallyAssignFramesToCCsAndBuffers(torneTecNode.Id);
                        return dataManager.GetdSPACENodeData().GetElements(torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EElementType.HILBuffer);
                    }
                    catch (ApplicationException)
                    {
                        
                    }
                }
                // An empty list is returned when there is no node or when the assignment throws an
                // ApplicationException, so callers never receive null from this path.
                return new List<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement>();
            }
        }

        public IList<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement> HILControllers
        {
            get
            {
                torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement torneTecNode = TORNETECNode;
                if (null != torneTecNode)
                {
                    try
                    {
                        // Runs the same automatic assignment as HILBuffers before the controllers
                        // are read.
                        dataManager.GetdSPACENodeConfigurationWizard().AutomaticallyAssignFramesToCCsAndBuffers(torneTecNode.Id);
                        return dataManager.GetdSPACENodeData().GetElements(torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EElementType.Controller);
                    }
                    catch (ApplicationException)
                    {
                        
                    }
                }
                return new List<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement>();
            }
        }

        public double TXSlotSafetyMarginFactor
        {
            get
            {
                torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement applicationNode = dataManager.GetdSPACENodeData().GetElements(torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EElementType.ApplicationNode)[0];
                return System.Convert.ToDouble(applicationNode.GetParameter("TXSlotSafetyMarginFactor").Value);
            }
            set
            {
                SetSlotSafetyMarginFactor(value, "TXSlotSafetyMarginFactor");
            }
        }

        public double RXSlotSafetyMarginFactor
        {
            get
            {
                torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement applicationNode = dataManager.GetdSPACENodeData().GetElements(torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EElementType.ApplicationNode)[0];
                return System.Convert.ToDouble(applicationNode.GetParameter("RXSlotSafetyMarginFactor").Value);
            }
            set
            {
                SetSlotSafetyMarginFactor(value, "RXSlotSafetyMarginFactor");
            }
        }

        private void SetSlotSafetyMarginFactor(double value, string safetyMarginParameterName)
        {
            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement applicationNode = dataManager.GetdSPACENodeData().GetElements(torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EElementType.ApplicationNode)[0];
            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IParameter slotSafetyMarginParameter = applicationNode.GetParameter(safetyMarginParameterName);
            Object oldValue = slotSafetyMarginParameter.Value;
            // The new double is compared with the stored boxed value through Equals, so a stored
            // value of another numeric type counts as a change.
            if (!value.Equals(oldValue))
            {
                slotSafetyMarginParameter.Value = value;
                // The new value is written first because the consistency check works on the model
                // as it currently stands.
                if (!dataManager.GetdSPACENodeConsistencyChecker().CheckConfigurationConsistency(false))
                {
                    slotSafetyMarginParameter.Value = oldValue;
                    // Before throwing, the old value is restored, so a rejected margin leaves the
                    // model as it was.
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        public double MaximumSlotSafetyMarginFactor
        {
            get
            {
                torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement cycleElement = dataManager.GetECUNetworkData().GetElements(torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EElementType.FlexRayClusterConfiguration)[0];
                double cycleTime = System.Convert.ToDouble(cycleElement.GetParameter("gdCycle").Value);
                double slotLength = System.Convert.ToDouble(cycleElement.GetParameter("gdStaticSlot").Value);
                double macroTickLength = System.Convert.ToDouble(cycleElement.GetParameter("gdMacrotick").Value);
                // Macroticks per cycle divided by the static slot length in macroticks; for
                // example gdCycle 5000, gdMacrotick 1 and gdStaticSlot 50 give 5000 / 1 / 50 =
                // 100.
                return (cycleTime / macroTickLength) / slotLength;
            }
        }

        public double GetMicroSeconds(double slotLength)
        {
            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement cycleElement = dataManager.GetECUNetworkData().GetElements(torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EElementType.FlexRayClusterConfiguration)[0];
            double slotLengthInMacroTicks = System.Convert.ToDouble(cycleElement.GetParameter("gdStaticSlot").Value);
            double macroTickLength = System.Convert.ToDouble(cycleElement.GetParameter("gdMacrotick").Value);
            // Slot count times macroticks per slot times the macrotick length; for example 2.5
            // slots, 50 macroticks and a macrotick of 1 give 125.
            return slotLength * slotLengthInMacroTicks * macroTickLength;
        }

        public void ResetSafetyMargins()
        {
            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement applicationNode = dataManager.GetdSPACENodeData().GetElements(torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EElementType.ApplicationNode)[0];

            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IParameter rxSlotSafetyMarginParameter = applicationNode.GetParameter("RXSlotSafetyMarginFactor");
            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IParameter txSlotSafetyMarginParameter = applicationNode.GetParameter("TXSlotSafetyMarginFactor");

            Object oldRXValue = rxSlotSafetyMarginParameter.Value;
            Object oldTXValue = txSlotSafetyMarginParameter.Value;

            // Both old values are captured before the defaults are written, so both can be
            // restored if the check fails.
            dataManager.GetdSPACENodeConfigurationSupporter().SetDefaultSlotSafetyMarginsFactor();
            // On failure the RX and TX margins are restored and an exception is thrown, the same
            // pattern as SetSlotSafetyMarginFactor.
            if (!dataManager.GetdSPACENodeConsistencyChecker().CheckConfigurationConsistency(false))
            {
                rxSlotSafetyMarginParameter.Value = oldRXValue;
                txSlotSafetyMarginParameter.Value = oldTXValue;
                throw new ArgumentOutOfRangeException();
            }
        }

        internal static string EnumToString(Object e)
        {
            // Looks up the declared field whose name is the value's ToString text, so the value
            // must name exactly one declared member.
            System.Reflection.FieldInfo finfo = e.GetType().GetField(e.ToString());

            System.ComponentModel.DescriptionAttribute[] attributes
                 = ((System.ComponentModel.DescriptionAttribute[])
                    (finfo.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)));
            // Only the first Description attribute is used; a member without one falls back to its
            // member name.
            if (attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            else
            {
                return e.ToString();
            }
        }

        internal static enumType StringToEnum<enumType>(string s)
        {
            Type typeOfEnum = typeof(enumType);
            // Scans every public field of the type; fields without a Description are skipped.
            foreach (System.Reflection.FieldInfo fif in typeOfEnum.GetFields())
            {
                System.ComponentModel.DescriptionAttribute[] attributes
                     = ((System.ComponentModel.DescriptionAttribute[])
                        (fif.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)));
                // Description matching uses exact, case-sensitive string equality.
                if ((attributes.Length > 0) && (attributes[0].Description.Equals(s)))
                {
                    return (enumType)Enum.Parse(typeOfEnum, fif.Name);
                }
            }

            // With no Description match the text is parsed as a member name, so both display text
            // and member names are accepted, and unknown text throws.
            return (enumType)Enum.Parse(typeOfEnum, s);
        }

        
    }
}
