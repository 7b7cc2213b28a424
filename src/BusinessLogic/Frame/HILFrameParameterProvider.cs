/*
 * Exposes the configurable parameters of one HIL frame, its HIL port and its LPDU as properties
 * for a property grid, and reads and writes each one through the inherited ParameterAccess. The
 * constructor finds the LPDU and sets IsSending once, and most properties use that flag to choose
 * between the frame's TX and RX parameter. IsBrowsable and IsReadOnly override the base class and
 * decide by property name whether to hide or lock an entry, using IsSending, multiplexing,
 * dynamic-frame checks and the configurable flag kept with each parameter. ControllerMembership
 * writes the membership of the HIL ports of every frame that shares the ECU frame's slot id, then
 * raises OnParameterChanged once.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using System.ComponentModel;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using System.Linq;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame
{
    /// <summary>
    /// Adapts HIL frame parameters to be displayed in the property grid.
    /// </summary>
    public class HILFrameParameterProvider: FrameParameterProvider
    {

        #region ctor

        /// <summary>
        /// The ECU frame, parent ECU, channel and parameter access go to the base constructor,
        /// which runs before this body, so ParameterAccess is already usable in the body below.
        /// </summary>
        public HILFrameParameterProvider(IObjectBase hilFrame, IObjectBase ECUFrame, IObjectBase ParentECU, IObjectBase hilPort, EChannelPosition channel, IFlexRayConfigurationManager flexRayConfigManager, IObjectBase ccMembershipContainer, IParameterAccess parameterAccess):base(ECUFrame, ParentECU, channel, parameterAccess)
        {
            this.HILFrame = hilFrame;
            this.HILPort = hilPort;
            // First() throws InvalidOperationException when the frame has no LPDU child, so a
            // frame without an LPDU cannot get a provider.
            this.HILLPDU = GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.IsChildOfBusCfgLPDU.Children(HILFrame).First();
            // Must be assigned before IsSending is computed on the next line, which calls
            // BDASHelper.IsBusCfgOutPort.
            this.BDASHelper = GlobalAccessor.BDASHelper;
            // The && short-circuits, so for a port that is not an out port the simulated flag is
            // never read and IsSending is false. Only a simulated out port counts as sending.
            this.IsSending = BDASHelper.IsBusCfgOutPort(hilPort) && this.ParameterAccess.GetParameter<bool?, bool>(hilPort, ((IBusCfgAbstractPortData)this.OutPortData).IsSimulated);
            this.flexRayConfigManager = flexRayConfigManager;
            this.ccMembershipContainer = ccMembershipContainer;
            // Created last because it receives this provider and the IsSending value fixed just
            // above.
            this.TransmissionModesConfiguration = new TransmissionModesConfiguration(this, HILFrame, this.ParameterAccess, IsSending);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gets the list of possible switch code values.
        /// </summary>
        /// <returns>List of (IList<uint>) that represents the list of possible switch code values.</returns>
        internal List<IList<uint>> GetSwitchCodes()
        {
            // Always holds exactly two lists, event codes at index 0 and cyclic codes at index 1;
            // IsBrowsable reads them by these indexes. Both stay empty unless the frame is
            // multiplexed and sending.
            List<IList<uint>> result = new List<IList<uint>>(2);
            IList<uint> SwitchCodesEvent = new List<uint>();
            IList<uint> SwitchCodesCyclic = new List<uint>();
            if (IsMultiplex() && IsSending)
            {
                // The frame's id from BusCfgIdAccessor is the key for the switch code lookup; the
                // out arguments replace the two empty lists created above.
                string CELId = GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(HILFrame);
                flexRayConfigManager.GetdSPACENodeConfigurationSupporter().GetMuxPDUSwitchCodes(CELId, out SwitchCodesEvent, out SwitchCodesCyclic);
            }
            result.Add(SwitchCodesEvent);
            result.Add(SwitchCodesCyclic);
            return result;
        }

        /// <summary>
        /// True when the ECU frame has at least one KMatrix multiplexer child.
        /// </summary>
        private bool IsMultiplex()
        {
            return BDASHelper.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(ECUElement).Any();
        }

        #endregion

        #region Properties

        /// <summary>
        /// These five descriptor properties fetch their data object from GlobalAccessor on every
        /// access. They name parameters only; values are always read and written through
        /// ParameterAccess together with an entity such as HILFrame or HILPort.
        /// </summary>
        private IBusCfgAbstractPortData AbstractPort
        {
            get { return GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Data; }
        }

        private IBusCfgFrameData FrameData
        {
            get { return GlobalAccessor.BDASHelper.BusCfgFrameIfc.Data; }
        }

        private IBusCfgInPortData InPortData
        {
            get { return GlobalAccessor.BDASHelper.BusCfgInPortIfc.Data; }
        }

        private IBusCfgOutPortData OutPortData
        {
            get { return GlobalAccessor.BDASHelper.BusCfgOutPortIfc.Data; }
        }

        private IBusCfgLPDUData PDUData
        {
            get { return GlobalAccessor.BDASHelper.BusCfgLPduIfc.Data; }
        }

        /// <summary>
        /// Captured once in the constructor; several members use it, while others go to
        /// GlobalAccessor.BDASHelper directly.
        /// </summary>
        private BDASHelper BDASHelper { get; set; }

        #endregion

        #region Access modifier variables

        /// <summary>
        /// Browsable(false) keeps these model entities out of the grid; they are the targets of all
        /// parameter reads and writes.
        /// </summary>
        [Browsable(false)]
        public IObjectBase HILPort { get; private set; }

        [Browsable(false)]
        public IObjectBase HILFrame { get; private set; }

        [Browsable(false)]
        public IObjectBase HILLPDU { get; private set; }

        /// <summary>
        /// Fixed at construction. It chooses between TX and RX parameters and drives much of
        /// IsBrowsable and IsReadOnly.
        /// </summary>
        protected bool IsSending { get; private set; }

        #endregion

        #region Technical configurable parameters

        /// <summary>
        /// Supplies the switch code lookup and the membership handler used by ControllerMembership.
        /// </summary>
        private IFlexRayConfigurationManager flexRayConfigManager;

        /// <summary>
        /// Passed to the membership handler when port membership is defined or removed, and read
        /// for its ECU disable mode in ECUDisableModeCheck.
        /// </summary>
        private IObjectBase ccMembershipContainer;

        /// <summary>
        /// The transmission modes configuration for this HIL frame.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [Category("Configurable")]
        [Browsable(true)]
        public TransmissionModesConfiguration TransmissionModesConfiguration { get; private set; }

        /// <summary>
        /// The key slot type for this HIL frame.
        /// </summary>
        [Browsable(true)]
        [TypeConverter(typeof(FlexRayKeySlotConverter))]
        [Category("Configurable")]
        [RefreshProperties(RefreshProperties.All)]
        public EFlexRayKeySlotType FlexRayKeySlotType
        {
            get
            {
                return ParameterAccess.GetParameter<EFlexRayKeySlotType?, EFlexRayKeySlotType>(HILFrame, FrameData.FlexRayKeyFrameType);
            }
            set
            {
                // The new key slot type is stored first, so the ControllerMembership assignment
                // below already sees LeadingKeySlot.
                ParameterAccess.SetParameter(HILFrame, FrameData.FlexRayKeyFrameType, value);
                if (value == EFlexRayKeySlotType.LeadingKeySlot)
                {
                    // Runs the full ControllerMembership setter. Because the key slot is now
                    // LeadingKeySlot, ECUDisableModeCheck cannot throw and every related port is
                    // moved to the parent ECU membership; IsReadOnly then locks
                    // ControllerMembership.
                    ControllerMembership = ERXMembership.Identical;
                };
            }
        }

        /// <summary>
        /// The used CRC algorithm for this HIL frame.
        /// </summary>
        [Browsable(true)]
        [TypeConverter(typeof(AlgorithmDefinitionConverter))]
        [Category("Configurable")]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(null)]
        public int? CRCAlgorithm
        {
            // TX or RX CRC algorithm id, chosen by IsSending. A null value passes through in both
            // directions.
            get { return ParameterAccess.GetParameter<int?>(HILFrame, IsSending ? FrameData.TXCRCAlgorithmId : FrameData.RXCRCAlgorithmId); }
            set { ParameterAccess.SetParameter<int?>(HILFrame, IsSending ? FrameData.TXCRCAlgorithmId : FrameData.RXCRCAlgorithmId, value); }
        }

        /// <summary>
        /// The initial CRC calculation for this HIL frame.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Configurable")]
        public bool InitialCRCCalculationEnabled
        {
            // A null stored value reads as false. Otherwise the boxed bool is turned back into a
            // bool through its string form. IsReadOnly also locks this entry while the value is
            // null.
            get { object CRCCalculationEnabled = ParameterAccess.GetParameter<bool?>(HILFrame, IsSending ? FrameData.TXCRCCalculationEnabled : FrameData.RXCRCCalculationEnabled); return (CRCCalculationEnabled != null) && bool.Parse(CRCCalculationEnabled.ToString()); }
            set { ParameterAccess.SetParameter<bool?>(HILFrame, IsSending ? FrameData.TXCRCCalculationEnabled : FrameData.RXCRCCalculationEnabled, value); }
        }

        /// <summary>
        /// Sets or gets the raw data access of this HIL frame.
        /// </summary>
        [Browsable(true)]
        [Category("Configurable")]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(false)]
        public bool RawDataAccess
        {
            // RefreshProperties.All makes the grid ask again, because IsReadOnly locks
            // MaxRawDataBytes while this is false.
            get { return ParameterAccess.GetParameter<bool?, bool>(HILFrame, IsSending ? FrameData.TXRawDataSLGeneration : FrameData.RXRawDataSLGeneration); }
            set { ParameterAccess.SetParameter<bool?>(HILFrame, IsSending ? FrameData.TXRawDataSLGeneration : FrameData.RXRawDataSLGeneration, value); }
        }

        /// <summary>
        /// Sets or gets the transmision status PayLoadLength.
        /// </summary>
        [DefaultValue(false)]
        [Browsable(true)]
        [Category("Configurable")]
        public bool PayloadLengthManipulable
        {
            // Uses the TX flag and is shown only for sending frames; a null value reads as false.
            get { return ParameterAccess.GetParameter<bool?>(HILFrame, FrameData.IsTXPayloadLengthManipulable) ?? false; }
            set { ParameterAccess.SetParameter<bool?>(HILFrame, FrameData.IsTXPayloadLengthManipulable, value); }
        }

        /// <summary>
        /// Sets or gets the transmision status PayLoadLength.
        /// </summary>
        [DefaultValue(false)]
        [Browsable(true)]
        [Category("Configurable")]
        [RefreshProperties(RefreshProperties.All)]
        public bool PayloadLengthReadable
        {
            // Uses the RX flag IsRXPayloadLengthManipulable and is shown only for receiving
            // frames; a null value reads as false.
            get { return ParameterAccess.GetParameter<bool?>(HILFrame, FrameData.IsRXPayloadLengthManipulable) ?? false; }
            set { ParameterAccess.SetParameter<bool?>(HILFrame, FrameData.IsRXPayloadLengthManipulable, value); }
        }

        /// <summary>
        /// Sets or gets the controller membership.
        /// </summary>
        [Category("Configurable")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(ERXMembership.Identical)]
        [TypeConverter(typeof(DescriptionEnumConverter))]
        public ERXMembership ControllerMembership
        {
            get
            {
                // When sending, the first port of this frame that has a separate membership
                // decides the result. A CCMembership of -1 reads as RXPool and any other value as
                // Identical.
                if (IsSending)
                {
                    foreach (IObjectBase hilPort in GetAllHilPortsOfThisFrame())
                        if (flexRayConfigManager.GetCCMembershipHandler().HasSeparateMembership(hilPort))
                            return (ParameterAccess.GetParameter<int?, int>(hilPort, AbstractPort.CCMembership) == -1) ? ERXMembership.RXPool : ERXMembership.Identical;

                    // No port of the frame has a separate membership, so the frame follows its
                    // ECU.
                    return ERXMembership.Identical;
                }
                else
                    return (ParameterAccess.GetParameter<int?, int>(HILPort, AbstractPort.CCMembership) == -1) ? ERXMembership.RXPool : ERXMembership.Identical;
            }
            // The setter picks one action per port. RXPool puts each port into the global pool
            // (-1). For any other value ECUDisableModeCheck either returns true, which picks the
            // parent ECU membership, or throws before anything is written.
            set
            {
                Action<IObjectBase> setHIlPort;
                if (value == ERXMembership.RXPool)
                    setHIlPort = SetPortToGlobalRXPool;
                else if (ECUDisableModeCheck(ccMembershipContainer))
                    setHIlPort = SetPortToParentEcuMembership;
                else
                    return;
                // Covers every HIL frame on this port's side that has the ECU frame's SlotId, not
                // only HILFrame.
                foreach (IObjectBase hilFrame in ParameterAccess.GetAllHilFramesWithSlotId(HILPort, ParameterAccess.GetParameter<int?, int>(ECUElement, GlobalAccessor.BDASHelper.KMatrixFrameIfc.Data.SlotId)))
                {
                    foreach (IObjectBase hilPort in
                        GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.IsChildOfBusCfgOutPort.Children(hilFrame))
                    {
                        setHIlPort(hilPort);
                        // When an out port has a related out port on the second channel, the first
                        // of them gets the same action, so both channels stay in step.
                        var hilOutPortOfSameFrame = GlobalAccessor.BDASHelper.BusCfgOutPortIfc.Relations.RelatedHILOutPortOnTheSecondChannel.Children(hilPort);
                        if (hilOutPortOfSameFrame.Any())
                            setHIlPort(hilOutPortOfSameFrame.First());
                    }
                }
                // Raised once after all ports are written. It is not reached when
                // ECUDisableModeCheck throws.
                OnParameterChanged();
            }
        }

        /// <summary>
        /// Called from the setter before any write, so ControllerMembership still returns the
        /// stored value. Example: stored RXPool, key slot not leading, container disable mode
        /// Buffer, and the user picks Identical. This throws ArgumentOutOfRangeException with the
        /// message below and leaves all ports unchanged. Otherwise it returns true.
        /// </summary>
        private bool ECUDisableModeCheck(IObjectBase ccMembershipContainer)
        {
            bool returnValue = true;
            if ((ControllerMembership == ERXMembership.RXPool) &&
                (FlexRayKeySlotType != EFlexRayKeySlotType.LeadingKeySlot) &&
                (ParameterAccess.GetParameter<EECUDisableMode?, EECUDisableMode>(ccMembershipContainer, GlobalAccessor.BDASHelper.BusCfgEcuMembershipIfc.Data.ECUDisableMode) == EECUDisableMode.Buffer))
            {
                returnValue = false;
                throw new ArgumentOutOfRangeException(null, "Value not valid if ECU disable mode is set to 'Buffer'.");
            }
            return returnValue;
        }

        /// <summary>
        /// Sets the PayLoadLength-Port-Value.
        /// </summary>
        [DefaultValue(false)]
        [Browsable(true)]
        [Category("Configurable")]
        public bool GeneratePayloadLengthPort
        {
            // Stored on the port, not on the frame; IsSending picks the out-port TX or in-port RX
            // parameter. A null value reads as false.
            get { return ParameterAccess.GetParameter<bool?>(HILPort, IsSending ? OutPortData.TXPayloadLengthPort : InPortData.RXPayloadLengthPort) ?? false; }
            set { ParameterAccess.SetParameter<bool?>(HILPort, IsSending ? OutPortData.TXPayloadLengthPort : InPortData.RXPayloadLengthPort, value); }
        }

        /// <summary>
        /// Sets or gets the update bit corruption status.
        /// </summary>
        [DefaultValue(false)]
        [Category("Configurable")]
        [Browsable(true)]
        public bool IgnoreUpdateBit
        {
            // Shown only for receiving frames whose update bit exists, and read-only when sending.
            // A null value reads as false.
            get { return ParameterAccess.GetParameter<bool?>(HILFrame, FrameData.IgnoreUpdateBit) ?? false; }
            set { ParameterAccess.SetParameter<bool?>(HILFrame, FrameData.IgnoreUpdateBit, value); }
        }

        #endregion  // Public properties

        #region Access limitation variables

        /// <summary>
        /// Sets or gets the number of raw data bytes.
        /// </summary>
        [Category("Configurable")]
        [Browsable(true)]
        public uint? MaxRawDataBytes
        {
            // A null value stays null; a stored value is returned as uint through
            // Convert.ToUInt32. Read-only while RawDataAccess is false or the parameter is not
            // configurable.
            get { var result = ParameterAccess.GetParameter<uint?>(HILFrame, IsSending ? FrameData.MaxNumberOfSLTXRawDataBytes : FrameData.MaxNumberOfSLRXRawDataBytes); return result != null ? Convert.ToUInt32(result) : (uint?)null; }
            set { ParameterAccess.SetParameter<uint?>(HILFrame, IsSending ? FrameData.MaxNumberOfSLTXRawDataBytes : FrameData.MaxNumberOfSLRXRawDataBytes, value); }
        }

        #endregion // Access limitation variables

        #region Initialization parameters

        /// <summary>
        /// Sets or gets the option if this frame should be transmitted by the HW directely after the controller is started.
        /// </summary>
        [Browsable(true)]
        [Category("Configurable")]
        [DefaultValue(true)]
        public bool HWEnableAtStart
        {
            // HWEnableAtStart and SWEnableAtStart are shown only for sending frames that are not
            // dynamic on this channel.
            get { return ParameterAccess.GetParameter<bool?, bool>(HILFrame, FrameData.InitSLModelStartHWEnable); }
            set { ParameterAccess.SetParameter<bool?>(HILFrame, FrameData.InitSLModelStartHWEnable, value); }
        }

        /// <summary>
        /// Sets or gets the option if the software should directly transmit this frame.
        /// </summary>
        [Category("Configurable")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool SWEnableAtStart
        {
            get { return ParameterAccess.GetParameter<bool?, bool>(HILFrame, FrameData.InitSLModelStartSWEnable); }
            set { ParameterAccess.SetParameter<bool?>(HILFrame, FrameData.InitSLModelStartSWEnable, value); }
        }

        #endregion // Initialization settings

        #region Aurix dynamic parameters
        /// <summary>
        /// Sets or gets the channel handling.
        /// </summary>
        [Browsable(true)]
        [Category("Configurable")]
        [DefaultValue(true)]
        public bool SeparateChannelHandling
        {
            // Stored inverted on the LPDU's CommonTXBufferMode. Setting true writes false, so
            // separate handling means no common TX buffer.
            get { return !ParameterAccess.GetParameter<bool?, bool>(HILLPDU, PDUData.CommonTXBufferMode); }
            set { ParameterAccess.SetParameter<bool?>(HILLPDU, PDUData.CommonTXBufferMode, !value); }
        }

        /// <summary>
        /// Sets or gets the transmision status TRC Dynamic controll.
        /// </summary>
        [Browsable(false)]
        public bool TRCDynamicControlGeneration
        {
            // Stored on the port as an out-port parameter; IsReadOnly locks it when the port is
            // not an out port.
            get { return ParameterAccess.GetParameter<bool?, bool>(HILPort, OutPortData.GenerateTRCPDUTXControlVariables); }
            set { ParameterAccess.SetParameter<bool?>(HILPort, OutPortData.GenerateTRCPDUTXControlVariables, value); }
        }

        /// <summary>
        /// Sets or gets the transmision status TRC Static controll.
        /// </summary>
        [Browsable(false)]
        public bool TRCStaticControlGeneration
        {
            // Alias of TRCDynamicControlGeneration. Both share one parameter, so setting either
            // changes both, and IsReadOnly handles them together.
            get { return TRCDynamicControlGeneration; }
            set { TRCDynamicControlGeneration = value; }
        }

        /// <summary>
        /// Sets or gets the transmision status TRC Raw data controll.
        /// </summary>
        [Browsable(false)]
        public bool TRCRawDataControlGeneration
        {
            // The raw data, CRC and update bit flags are abstract-port parameters, so they apply
            // to in and out ports alike.
            get { return ParameterAccess.GetParameter<bool?, bool>(HILPort, AbstractPort.GenerateTRCPDURawDataVariables); }
            set { ParameterAccess.SetParameter<bool?>(HILPort, AbstractPort.GenerateTRCPDURawDataVariables, value); }
        }

        /// <summary>
        /// Sets or gets the transmision status TRC CRC controll.
        /// </summary>
        [Browsable(false)]
        public bool TRCCRCControlGeneration
        {
            get { return ParameterAccess.GetParameter<bool?, bool>(HILPort, AbstractPort.GenerateTRCPDUCRCVariables); }
            set { ParameterAccess.SetParameter<bool?>(HILPort, AbstractPort.GenerateTRCPDUCRCVariables, value); }
        }

        /// <summary>
        /// Sets or gets the transmision status update bit controll.
        /// </summary>
        [Browsable(false)]
        public bool TRCUpdateBitControlGeneration
        {
            get { return ParameterAccess.GetParameter<bool?, bool>(HILPort, AbstractPort.GenerateTRCPDUUpdateBitVariables); }
            set { ParameterAccess.SetParameter<bool?>(HILPort, AbstractPort.GenerateTRCPDUUpdateBitVariables, value); }
        }

        /// <summary>
        /// Sets or gets the transmision status receive status controll.
        /// </summary>
        [Browsable(false)]
        public bool TRCReceiveStatusControlGeneration
        {
            // An in-port parameter; IsReadOnly locks it when the port is not an in port.
            get { return ParameterAccess.GetParameter<bool?, bool>(HILPort, InPortData.GenerateTRCPDUReceiveStatusVariables); }
            set { ParameterAccess.SetParameter<bool?>(HILPort, InPortData.GenerateTRCPDUReceiveStatusVariables, value); }
        }

        /// <summary>
        /// Gets or sets whether the commit function should be generated.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Configurable")]
        public bool GenerateCommitFunction
        {
            // A null value reads as false. Shown only for sending frames that are not dynamic.
            get { return ParameterAccess.GetParameter<bool?>(HILFrame, FrameData.CommitAPIFunctionGeneration) ?? false; }
            set { ParameterAccess.SetParameter<bool?>(HILFrame, FrameData.CommitAPIFunctionGeneration, value); }
        }

        #endregion

        #region Aurix readonly parameters

        /// <summary>
        /// Shows if update bit exists.
        /// </summary>
        [Browsable(false)]
        public bool UpdateBitExist
        {
            // Reads the configurable flag of IgnoreUpdateBit, not its value. IsBrowsable uses it
            // to hide IgnoreUpdateBit when it cannot be configured.
            get { return ParameterAccess.GetConfigurable<bool?>(HILFrame, FrameData.IgnoreUpdateBit); }
        }

        #endregion  // AURIX readonly parameters

        #region Switch Code Settings
        /// <summary>
        /// Set and get Default Switch Code for Event messages. Only affects multiplex messages.
        /// </summary>
        [Browsable(true)]
        [Category("Switch Code")]
        [TypeConverter(typeof(SwitchCodeConverter))]
        public uint DefaultEventSwitchCode
        {
            // Shown only for sending multiplexed frames that have at least one event switch code
            // (index 0 of GetSwitchCodes).
            get { return ParameterAccess.GetParameter<uint?, uint>(HILFrame, FrameData.DefaultEventSwitchCode); }
            set { ParameterAccess.SetParameter<uint?>(HILFrame, FrameData.DefaultEventSwitchCode, value); }
        }

        /// <summary>
        /// Set and get Default Switch Code for Cyclic messages. Only affects multiplex messages.
        /// </summary>
        [Browsable(true)]
        [Category("Switch Code")]
        [TypeConverter(typeof(SwitchCodeConverter))]
        public uint DefaultCyclicSwitchCode
        {
            // Shown only for sending multiplexed frames that have at least one cyclic switch code
            // (index 1 of GetSwitchCodes).
            get { return ParameterAccess.GetParameter<uint?, uint>(HILFrame, FrameData.DefaultCyclicSwitchCode); }
            set { ParameterAccess.SetParameter<uint?>(HILFrame, FrameData.DefaultCyclicSwitchCode, value); }
        }

        #endregion  // Switch code settings

        #region method implementation

        /// <summary>
        /// Removes the port's separate membership so it follows the container again. Unlike
        /// SetPortToGlobalRXPool, no write transaction is opened here.
        /// </summary>
        private void SetPortToParentEcuMembership(IObjectBase hilPort)
        {
            flexRayConfigManager.GetCCMembershipHandler().UndefineSeparateHilPortMembership(hilPort, ccMembershipContainer);
        }

        private void SetPortToGlobalRXPool(IObjectBase hilPort)
        {
            // The write transaction named "SetHilPort" wraps the membership definition and ends
            // when the using block disposes it. The value -1 is what the ControllerMembership
            // getter reads back as RXPool.
            using (TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect, "SetHilPort", true))
                flexRayConfigManager.GetCCMembershipHandler().DefineSeparateHilPortMembership(hilPort, ccMembershipContainer, -1);
        }

        /// <summary>
        /// Matches properties by name string, so renaming a property silently drops its rule. Names
        /// not matched here fall through to the base class.
        /// </summary>
        protected override bool IsBrowsable(PropertyDescriptor PD)
        {
            if (PD.Name.Equals("TransmissionModesConfiguration"))
            {
                if (IsSending)
                    return true;
                else
                    return false; // hide it
            }
            //switch code settings
            if (PD.Name.Equals("DefaultCyclicSwitchCode"))
            {
                // Each call asks the configuration manager again; index 1 holds the cyclic codes.
                IList<IList<uint>> switchCodes = GetSwitchCodes();
                return (switchCodes[1].Count > 0 && IsSending && IsMultiplex());
            }
            if (PD.Name.Equals("DefaultEventSwitchCode"))
            {
                // Index 0 holds the event codes.
                IList<IList<uint>> switchCodes = GetSwitchCodes();
                return (switchCodes[0].Count > 0 && IsSending && IsMultiplex());
            }
            //AURIX parameters
            if (PD.Name.Equals("PayloadLengthManipulable"))
            {
                return IsSending;
            }
            if (PD.Name.Equals("PayloadLengthReadable"))
            {
                return !IsSending;
            }
            if (PD.Name.Equals("IgnoreUpdateBit"))
            {
                // Hidden for sending frames, and also hidden when the update bit parameter is not
                // configurable.
                return !IsSending && UpdateBitExist;
            }
            if (PD.Name.Equals("HWEnableAtStart"))
            {
                // The same sending-and-not-dynamic rule applies to HWEnableAtStart,
                // SWEnableAtStart, SeparateChannelHandling and GenerateCommitFunction.
                return IsSending && !FrameParameterProvider.IsDynamicFrame(ECUElement,Channel);
            }
            if (PD.Name.Equals("SWEnableAtStart"))
            {
                return IsSending && !FrameParameterProvider.IsDynamicFrame(ECUElement, Channel);
            }
            if (PD.Name.Equals("SeparateChannelHandling"))
            {
                return IsSending && !FrameParameterProvider.IsDynamicFrame(ECUElement, Channel);
            }
            if (PD.Name.Equals("GenerateCommitFunction"))
            {
                return IsSending && !FrameParameterProvider.IsDynamicFrame(ECUElement, Channel);
            }

            return base.IsBrowsable(PD);
        }

        /// <summary>
        /// Locks properties by name. Most locks come from the parameter's configurable flag, and
        /// names not matched here fall through to the base class.
        /// </summary>
        protected override bool IsReadOnly(PropertyDescriptor PD)
        {
            if (PD.Name.Equals("TransmissionModesConfiguration"))
            {
                // A frame with a multiplexer never has editable transmission modes.
                if (Multiplexer != null)
                {
                    return true;
                }
                else
                {

                    // Without any TransmissionModeDeclaration top nodes in the KMatrix there is
                    // nothing to choose, so the entry stays locked.
                    return !(BDASHelper.KMatrixData.Entities.TransmissionModeDeclaration.TopNodes.Any());
                }
            }
            if (PD.Name.Equals("FlexRayKeySlotType"))
            {
                // Editable only when the key frame type is configurable and the port is an out
                // port.
                return !ParameterAccess.GetConfigurable<EFlexRayKeySlotType?>(HILFrame, FrameData.FlexRayKeyFrameType) ||
                    !GlobalAccessor.BDASHelper.IsBusCfgOutPort(HILPort);
            }
            if (PD.Name.Equals("CRCAlgorithm"))
            {
                return !ParameterAccess.GetConfigurable<int?>(HILFrame, IsSending ? FrameData.TXCRCAlgorithmId : FrameData.RXCRCAlgorithmId);
            }
            if (PD.Name.Equals("InitialCRCCalculationEnabled"))
            {
                var parameter = IsSending ? FrameData.TXCRCCalculationEnabled : FrameData.RXCRCCalculationEnabled;
                // A missing value locks the entry before its configurable flag is checked.
                if (this.ParameterAccess.GetParameter<bool?>(HILFrame,parameter) == null)
                    return true;
                return !ParameterAccess.GetConfigurable<bool?>(HILFrame, parameter); 
            }
            if (PD.Name.Equals("RawDataAccess"))
            {
                return !ParameterAccess.GetConfigurable<bool?>(HILFrame, IsSending ? FrameData.TXRawDataSLGeneration : FrameData.RXRawDataSLGeneration);
            }
            if (PD.Name.Equals("PayloadLengthManipulable"))
            {
                return !ParameterAccess.GetConfigurable<bool?>(HILFrame, FrameData.IsTXPayloadLengthManipulable);
            }
            if (PD.Name.Equals("PayloadLengthReadable"))
            {
                return !ParameterAccess.GetConfigurable<bool?>(HILFrame, FrameData.IsRXPayloadLengthManipulable);
            }
            if (PD.Name.Equals("GeneratePayloadLengthPort"))
            {
                return !ParameterAccess.GetConfigurable<bool?>(HILPort, IsSending ? OutPortData.TXPayloadLengthPort : InPortData.RXPayloadLengthPort);
            }
            if (PD.Name.Equals("MaxRawDataBytes"))
            {
                // Also locked while RawDataAccess is false, which is why RawDataAccess refreshes
                // the grid.
                return !ParameterAccess.GetConfigurable<uint?>(HILFrame, IsSending ? FrameData.MaxNumberOfSLTXRawDataBytes : FrameData.MaxNumberOfSLRXRawDataBytes) || !RawDataAccess;
            }
            if (PD.Name.Equals("HWEnableAtStart"))
            {
                return !ParameterAccess.GetConfigurable<bool?>(HILFrame, FrameData.InitSLModelStartHWEnable);
            }
            if (PD.Name.Equals("SWEnableAtStart"))
            {
                return !ParameterAccess.GetConfigurable<bool?>(HILFrame, FrameData.InitSLModelStartSWEnable);
            }
            if (PD.Name.Equals("ControllerMembership"))
            {
                // Locked for a leading key slot, which forces Identical, and for receiving frames,
                // whose getter reads only HILPort.
                return ((FlexRayKeySlotType == EFlexRayKeySlotType.LeadingKeySlot) || !IsSending);
            }
            if (PD.Name.Equals("IgnoreUpdateBit"))
            {
                // Always locked when sending, even though IsBrowsable already hides it there.
                return IsSending || !ParameterAccess.GetConfigurable<bool?>(HILFrame, FrameData.IgnoreUpdateBit);
            }
            if (PD.Name.Equals("SeparateChannelHandling"))
            {
                // The configurable flag comes from the LPDU, matching where the value is stored.
                return !ParameterAccess.GetConfigurable<bool?>(HILLPDU, PDUData.CommonTXBufferMode);
            }
            if (PD.Name.Equals("TRCReceiveStatusControlGeneration"))
            {
                // CanHandleEntity checks that the port is an in port before the configurable flag
                // is consulted.
                return !BDASHelper.BusCfgInPortIfc.CanHandleEntity(HILPort)
                    || !ParameterAccess.GetConfigurable<bool?>(HILPort, InPortData.GenerateTRCPDUReceiveStatusVariables);
            }
            if (PD.Name.Equals("TRCDynamicControlGeneration") || PD.Name.Equals("TRCStaticControlGeneration"))
            {
                // Both names map to one parameter on an out port, so they lock together.
                return !BDASHelper.BusCfgOutPortIfc.CanHandleEntity(HILPort)
                    || !ParameterAccess.GetConfigurable<bool?>(HILPort, OutPortData.GenerateTRCPDUTXControlVariables);
            }
            if (PD.Name.Equals("GenerateCommitFunction"))
            {
                return !ParameterAccess.GetConfigurable<bool?>(HILFrame, FrameData.CommitAPIFunctionGeneration);
            }
            return base.IsReadOnly(PD);
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Finds the ports through the parameter access, using this port's IsMonitored flag and
        /// ECUPortId together with HILFrame. The ControllerMembership getter scans the result when
        /// sending.
        /// </summary>
        private IEnumerable<IObjectBase> GetAllHilPortsOfThisFrame()
        {
            return ParameterAccess.GetAllHilPortsOfFrame(ParameterAccess.GetParameter<bool?, bool>(HILPort, AbstractPort.IsMonitored), ParameterAccess.GetParameter<string>(HILPort, AbstractPort.ECUPortId), HILFrame);
        }

        #endregion
    }
}
