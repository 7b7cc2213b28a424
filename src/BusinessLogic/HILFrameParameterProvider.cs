/*
 * Exposes the configurable settings of one HIL-side frame as property-grid properties, reading and
 * writing named parameters on the frame element and its ports through the base provider's
 * GetParameter and SetParameter helpers. The constructor fixes once whether the frame counts as
 * sending or receiving, and that flag picks the TX or RX parameter name for most properties.
 * Setters that act on a whole slot gather every frame under the node's receiver and sender ports,
 * keep those whose referenced ECU frame has the same slot id, and write to each. Every setter ends
 * with OnParameterChanged, and several first pass the changed parameter to a ParameterSupporter.
 * IsBrowsable and IsReadOnly override the base checks by property name, hiding or locking entries
 * by direction, frame triggering and each backing parameter's own read-only state.
 */
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using torneTec.FlexRayMM.ProjectManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Support;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// Wraps a HIL frame next to the ECU frame and parent ECU handed to the base class;
    /// single-argument GetParameter calls, such as the slot id lookups, are resolved by the base
    /// provider, while m_HILFrame and hilPort carry the HIL-side data.
    /// </summary>
    internal class HILFrameParameterProvider : FrameParameterProvider
    {
        #region Instance variables
        private readonly IElement m_HILFrame;
        /// <summary>
        /// Set once in the constructor; it chooses TX or RX parameter names and decides which
        /// properties are shown or locked.
        /// </summary>
        private readonly bool m_IsSending;
        private IFlexRayConfigurationManager flexRayConfigManager;
        /// <summary>
        /// The port through which this frame is edited; its ECUPortId, IsMonitored and CCMembership
        /// values select related ports, and its element type selects which parents of the frame are
        /// visited when payload-length settings change.
        /// </summary>
        private IElement hilPort;
        /// <summary>
        /// Holds per-port membership overrides; ControllerMembership reads and writes through it.
        /// </summary>
        private ControllerMembershipContainer ccMembershipContainer;
        /// <summary>
        /// Built from the configuration manager's node supporter and given each changed parameter
        /// after key slot type, raw data access and CRC algorithm writes.
        /// </summary>
        private ParameterSupporter parameterSupporter;
        #endregion

        public HILFrameParameterProvider(IElement HILFrame, IElement ECUFrame, IElement ParentECU, IElement hilPort, IFlexRayConfigurationManager flexRayConfigManager, ControllerMembershipContainer ccMembershipContainer)
            : base(ECUFrame, ParentECU)
        {
            this.m_HILFrame = HILFrame;
            // Only a sender port whose IsSimulated parameter is true makes the frame sending; a
            // receiver port, or a sender port with IsSimulated false, gives RX behavior. The &&
            // short-circuits, so IsSimulated is unboxed only for sender ports and must then hold a
            // bool.
            if (hilPort.Type == EElementType.PortSender && ((bool)hilPort.GetParameter("IsSimulated").Value) == true)
            {
                this.m_IsSending = true;
            }
            else
            {
                this.m_IsSending = false;
            }
            this.flexRayConfigManager = flexRayConfigManager;
            // The supporter wraps the same node configuration supporter that the WCET and
            // payload-length helpers fetch from the manager on each call.
            parameterSupporter = new ParameterSupporter(flexRayConfigManager.GetdSPACENodeConfigurationSupporter());
            this.hilPort = hilPort;
            this.ccMembershipContainer = ccMembershipContainer;
        }

        #region Browsable Properties
        [Category("Configurable")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public EUsingFrameType FlexRayKeySlotType
        {
            get
            {
                // Reads the key frame type stored on the HIL frame and maps it onto the grid's
                // enum; any value other than None, Sync or StartupSync is shown as None.
                EFlexRayKeySlotType keySlotType = GetParameter<EFlexRayKeySlotType>(m_HILFrame, "FlexRayKeyFrameType");
                switch (keySlotType)
                {
                    case EFlexRayKeySlotType.None:
                        return EUsingFrameType.None;
                    case EFlexRayKeySlotType.Sync:
                        return EUsingFrameType.Sync;
                    case EFlexRayKeySlotType.StartupSync:
                        return EUsingFrameType.StartupSync;
                    default:
                        return EUsingFrameType.None;
                }
            }
            set
            {
                EFlexRayKeySlotType keyFrameType;
                // Sync and None reset ControllerMembership to Identical, which removes any
                // separate port membership for every frame in the slot; StartupSync leaves
                // memberships as they are. For Sync the membership then stays locked, because
                // IsReadOnly marks it read-only whenever the key slot type is Sync.
                switch (value)
                {
                    case EUsingFrameType.Sync:
                        keyFrameType = EFlexRayKeySlotType.Sync;
                        ControllerMembership = ERXMembership.Identical;
                        break;
                    case EUsingFrameType.StartupSync:
                        keyFrameType = EFlexRayKeySlotType.StartupSync;
                        break;
                    default:
                        keyFrameType = EFlexRayKeySlotType.None;
                        ControllerMembership = ERXMembership.Identical;
                        break;
                }
                // The new type is written to every HIL frame sharing this slot, not only to this
                // one.
                SetKeyFrameTypeToAllFramesInSlot(GetParameter<int>("SlotId"), keyFrameType);
                OnParameterChanged();
            }
        }

        [Category("Configurable")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverterAttribute(typeof(AlgorithmDefinitionConverter))]
        [DefaultValue(null)]
        public int? CRCAlgorithm
        {
            get
            {
                // Reads only the algorithm id of this frame's direction; a null parameter value is
                // returned as null.
                string crcAlgorithmParameterName = m_IsSending ? "TXCRCAlgorithmId" : "RXCRCAlgorithmId";
                return (int?)m_HILFrame.GetParameter(crcAlgorithmParameterName).Value;
            }
            set
            {
                // Writes the same id to both the TX and RX parameters, each followed by a
                // supporter notification, so the getter returns it whichever direction the frame
                // has.
                SetCRCAlgorithmIdAndCalculationEnabled(value, true);
                SetCRCAlgorithmIdAndCalculationEnabled(value, false);
                OnParameterChanged();
            }
        }

        [Category("Configurable")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool InitialCRCCalculationEnabled
        {
            get
            {
                // A null stored value reads as false; the parameter is fetched once for the null
                // check and again for the unboxing cast.
                string crcCalculationEnabled = m_IsSending ? "TXCRCCalculationEnabled" : "RXCRCCalculationEnabled";
                return null != m_HILFrame.GetParameter(crcCalculationEnabled).Value && ((bool)m_HILFrame.GetParameter(crcCalculationEnabled).Value);
            }
            set
            {
                // Both directions receive the same flag, matching how the CRC algorithm setter
                // writes both ids.
                SetParameter<bool>(m_HILFrame, "RXCRCCalculationEnabled", value);
                SetParameter<bool>(m_HILFrame, "TXCRCCalculationEnabled", value);
                OnParameterChanged();
            }
        }

        [Category("Configurable")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(false)]
        public bool RawDataAccess
        {
            get
            {
                string accessEnabled = m_IsSending ? "TXRawDataSLGeneration" : "RXRawDataSLGeneration";
                return GetParameter<bool>(m_HILFrame, accessEnabled);
            }
            set
            {
                string accessEnabled = m_IsSending ? "TXRawDataSLGeneration" : "RXRawDataSLGeneration";
                // The direction's flag is written, and the returned parameter is then handed to
                // the supporter together with the frame before listeners are notified.
                IParameter changedParameter = SetParameter<bool>(m_HILFrame, accessEnabled, value);
                parameterSupporter.ParameterChanged(changedParameter, m_HILFrame);
                OnParameterChanged();
            }
        }

        [Category("Configurable")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool PayloadLengthManipulable
        {
            get
            {
                // Backed only by the TX parameter, and IsBrowsable shows it only for sending
                // frames; an unset value reads as false.
                bool? isManipulable = GetParameter<bool?>(m_HILFrame, "IsTXPayloadLengthManipulable");
                if(!isManipulable.HasValue)
                {
                    return false;
                }
                return isManipulable.Value;
            }
            set
            {
                SetParameter<bool>(m_HILFrame, "IsTXPayloadLengthManipulable", value);
                OnParameterChanged();
            }
        }

        [Category("Configurable")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(false)]
        public bool PayloadLengthReadable
        {
            get
            {
                // Backed by the RX manipulation parameter, and IsBrowsable shows it only for
                // receiving frames; an unset value reads as false.
                bool? isReadable = GetParameter<bool?>(m_HILFrame, "IsRXPayloadLengthManipulable");
                if (!isReadable.HasValue)
                {
                    return false;
                }
                return isReadable.Value;
            }
            set
            {
                // Applies the value, then runs the node consistency check; if the check fails, the
                // opposite value is applied again, which repeats the per-parent updates and the
                // WCET recalculation. Listeners are notified in either case.
                SetRXPayloadLengthManipulable(value);
                if (!flexRayConfigManager.GetdSPACENodeConsistencyChecker().CheckConfigurationConsistency(false))
                {
                    SetRXPayloadLengthManipulable(!value);
                }
                OnParameterChanged();
            }
        }

        /// <summary>
        /// Writes the RX flag, then, for each parent of the frame whose element type equals
        /// hilPort's type, asks the node supporter to update the payload-length manipulation
        /// property by frame id and parent id. All WCETs of the node are recalculated last, after
        /// the flag and the per-parent updates are in place.
        /// </summary>
        private void SetRXPayloadLengthManipulable(bool value)
        {
            SetParameter<bool>(m_HILFrame, "IsRXPayloadLengthManipulable", value);
            foreach (IElement torneTecNode in m_HILFrame.GetParents(hilPort.Type))
            {
                flexRayConfigManager.GetdSPACENodeConfigurationSupporter().SetPayloadLengthManipulationProperty(m_HILFrame.Id, torneTecNode.Id);
            }
            RecalculateAllWCETs();
        }

        [RefreshProperties(RefreshProperties.All)]
        [Category("Configurable")]
        [Browsable(true)]
        [TypeConverterAttribute(typeof(DescriptionEnumConverter))]
        [DefaultValue(ERXMembership.Identical)]
        public ERXMembership ControllerMembership
        {
            get
            {
                // For a sending frame, the first port of this frame sharing hilPort's ECU port id
                // and monitoring state that has a separate membership decides the result; when
                // none has one, the value is Identical.
                if (m_IsSending)
                {
                    foreach (IElement hilPort in GetAllHilPortsOfThisFrame())
                    {
                        if (ccMembershipContainer.HasSeparateMembership(hilPort))
                        {
                            int membership = (int)hilPort.GetParameter("CCMembership").Value;

                            // A CCMembership of -1, the value SetPortToGlobalRXPool stores, maps
                            // to RXPool; any other value, for example 2, maps to Identical.
                            return membership == -1 ? ERXMembership.RXPool : ERXMembership.Identical;
                        }
                    }

                    return ERXMembership.Identical;
                }
                else
                {
                    // A receiving frame reads its own port's CCMembership directly, without
                    // consulting the container; the unboxing cast needs the value to be set.
                    int ccMembership = (int)hilPort.GetParameter("CCMembership").Value;

                    return ccMembership == -1 ? ERXMembership.RXPool : ERXMembership.Identical;
                }
            }
            set
            {
                Action<IElement> portMembershipSetter;

                // The action is chosen once and then applied to every sender port of every frame
                // in the slot; receiver ports are not visited.
                if (value == ERXMembership.RXPool)
                {
                    portMembershipSetter = SetPortToGlobalRXPool;
                }
                else
                {
                    portMembershipSetter = SetPortToParentEcuMembership;
                }

                foreach (IElement hilFrame in GetAllHilFramesWithSlotId(GetParameter<int>("SlotId")))
                {
                    // Unlike the getter, ports here are not filtered by ECU port id or monitoring
                    // state.
                    foreach (IElement ccHilPort in hilFrame.GetParents(EElementType.PortSender))
                    {
                        portMembershipSetter(ccHilPort);
                    }
                }

                OnParameterChanged();
            }
        }

        private void SetPortToParentEcuMembership(IElement hilPort)
        {
            // Removing the separate entry makes the getter skip this port, so it no longer counts
            // toward RXPool.
            ccMembershipContainer.UndefineSeparateHilPortMembership(hilPort);
        }

        private void SetPortToGlobalRXPool(IElement hilPort)
        {
            // -1 is the marker that the getter maps to RXPool.
            ccMembershipContainer.DefineSeparateHilPortMembership(hilPort, -1);
        }


        [Browsable(true)]
        [Category("Configurable")]
        [DefaultValue(false)]
        public bool GeneratePayloadLengthPort
        {
            get
            {
                // Reads the flag from hilPort alone; an unset value reads as false.
                string propertyName = m_IsSending ? "TXPayloadLengthPort" : "RXPayloadLengthPort";
                bool? isEnabled = GetParameter<bool?>(hilPort, propertyName);
                if (!isEnabled.HasValue)
                {
                    return false;
                }
                return isEnabled.Value;
            }
            set
            {
                // Writes to every parent port of the frame of the matching direction, without the
                // ECU port id and monitoring filter used by the TRC setters.
                if (m_IsSending)
                {
                    foreach (IElement hilPort in m_HILFrame.GetParents(EElementType.PortSender))
                    {
                        SetParameter<bool>(hilPort, "TXPayloadLengthPort", value);
                    }
                }
                else
                {
                    foreach (IElement hilPort in m_HILFrame.GetParents(EElementType.PortReceiver))
                    {
                        SetParameter<bool>(hilPort, "RXPayloadLengthPort", value);
                    }
                }

                OnParameterChanged();
            }
        }

        [Browsable(true)]
        [Category("Configurable")]
        [DefaultValue(false)]
        public bool IgnoreUpdateBit
        {
            get
            {
                // An unset value reads as false; IsBrowsable shows this entry only while
                // UpdateBitExist is true.
                bool? ignoreUpdateBit = GetParameter<bool?>(m_HILFrame, "IgnoreUpdateBit");
                if(!ignoreUpdateBit.HasValue)
                {
                    return false;
                }
                return ignoreUpdateBit.Value;
            }
            set
            {
                SetParameter<bool>(m_HILFrame, "IgnoreUpdateBit", value);
                OnParameterChanged();
            }
        }

        [Category("Configurable")]
        [Browsable(true)]
        public uint? MaxRawDataBytes
        {
            get
            {
                // Convert.ToUInt32 accepts whichever numeric type the parameter holds; a null
                // value is passed through as null.
                object dataBytes = m_HILFrame.GetParameter("MaxNumberOfSLRawDataBytes").Value;
                if (dataBytes == null)
                {
                    return null;
                }
                return Convert.ToUInt32(dataBytes);
            }
            set
            {
                // Zero and values above the base PayloadLength are rejected: with PayloadLength
                // 32, a value of 32 is stored and 33 throws. A null value makes both lifted
                // comparisons false, so it passes and is stored as null.
                if(value == 0 || value > PayloadLength)
                {
                    throw new ArgumentOutOfRangeException();                  
                }

                SetParameter<uint?>(m_HILFrame, "MaxNumberOfSLRawDataBytes", value);
                OnParameterChanged();
            }
        }

        [Browsable(true)]
        [Category("Configurable")]
        [DefaultValue(true)]
        public bool HWEnableAtStart
        {
            get
            {
                // The getter reads this frame only, while the setter writes the flag to every
                // frame in the same slot.
                return GetParameter<bool>(m_HILFrame, "InitSLModelStartHWEnable");
            }
            set 
            {
                foreach (IElement hilFrame in GetAllHilFramesWithSlotId(GetParameter<int>("SlotId")))
                {
                    SetParameter<bool>(hilFrame, "InitSLModelStartHWEnable", value);
                }
                OnParameterChanged();
            }
        }

        [Browsable(true)]
        [Category("Configurable")]
        [DefaultValue(true)]
        public bool SWEnableAtStart
        {
            get
            {
                return GetParameter<bool>(m_HILFrame, "InitSLModelStartSWEnable");
            }
            set
            {
                // Unlike HWEnableAtStart, this flag is written to this frame alone.
                SetParameter<bool>(m_HILFrame, "InitSLModelStartSWEnable", value);
                OnParameterChanged();
            }
        }

        [Browsable(true)]
        [Category("Configurable")]
        [DefaultValue(false)]
        public bool GenerateCommitFunction
        {
            get
            {
                // An unset value reads as false; IsBrowsable shows this entry only for static
                // sending frames.
                bool? generateCommitAPI = GetParameter<bool?>(m_HILFrame, "CommitAPIFunctionGeneration");
                if(!generateCommitAPI.HasValue)
                {
                    return false;
                }
                return generateCommitAPI.Value;
            }
            set
            {
                SetParameter<bool>(m_HILFrame, "CommitAPIFunctionGeneration", value);
                OnParameterChanged();
            }
        }

        /// <summary>
        /// The hidden TRC properties read from hilPort but write to every port of this frame that
        /// shares hilPort's ECU port id and monitoring state; the attribute makes IsReadOnly check
        /// the named parameter on hilPort.
        /// </summary>
        [DataModelReadOnly(EElementType.PortSender, "GenerateTRCPDUTXControlVariables")]
        [Browsable(false)]
        public bool TRCDynamicControlGeneration
        {
            get
            {
                return GetParameter<bool>(hilPort, "GenerateTRCPDUTXControlVariables");
            }
            set
            {
                foreach (IElement hilPort in GetAllHilPortsOfThisFrame())
                {
                    SetParameter<bool>(hilPort, "GenerateTRCPDUTXControlVariables", value);
                }
                OnParameterChanged();
            }
        }

        /// <summary>
        /// Reads and writes the same GenerateTRCPDUTXControlVariables parameter as
        /// TRCDynamicControlGeneration, so setting either one changes what both return.
        /// </summary>
        [DataModelReadOnly(EElementType.PortSender, "GenerateTRCPDUTXControlVariables")]
        [Browsable(false)]
        public bool TRCStaticControlGeneration
        {
            get
            {
                return GetParameter<bool>(hilPort, "GenerateTRCPDUTXControlVariables");
            }
            set
            {
                foreach (IElement hilPort in GetAllHilPortsOfThisFrame())
                {
                    SetParameter<bool>(hilPort, "GenerateTRCPDUTXControlVariables", value);
                }
                OnParameterChanged();
            }
        }

        [DataModelReadOnly(EElementType.PortSender, "GenerateTRCPDURawDataVariables")]
        [Browsable(false)]
        public bool TRCRawDataControlGeneration
        {
            get
            {
                return GetParameter<bool>(hilPort, "GenerateTRCPDURawDataVariables");
            }
            set
            {
                foreach (IElement hilPort in GetAllHilPortsOfThisFrame())
                {
                    SetParameter<bool>(hilPort, "GenerateTRCPDURawDataVariables", value);
                }
                OnParameterChanged();
            }
        }

        [DataModelReadOnly(EElementType.PortSender, "GenerateTRCPDUCRCVariables")]
        [Browsable(false)]
        public bool TRCCRCControlGeneration
        {
            get
            {
                return GetParameter<bool>(hilPort, "GenerateTRCPDUCRCVariables");
            }
            set
            {
                foreach (IElement hilPort in GetAllHilPortsOfThisFrame())
                {
                    SetParameter<bool>(hilPort, "GenerateTRCPDUCRCVariables", value);
                }
                OnParameterChanged();
            }
        }

        [DataModelReadOnly(EElementType.PortSender, "GenerateTRCPDUUpdateBitVariables")]
        [Browsable(false)]
        public bool TRCUpdateBitControlGeneration
        {
            get
            {
                return GetParameter<bool>(hilPort, "GenerateTRCPDUUpdateBitVariables");
            }
            set
            {
                foreach (IElement hilPort in GetAllHilPortsOfThisFrame())
                {
                    SetParameter<bool>(hilPort, "GenerateTRCPDUUpdateBitVariables", value);
                }
                OnParameterChanged();
            }
        }

        /// <summary>
        /// Follows the same pattern as the other TRC properties, using the receive status parameter
        /// on the port.
        /// </summary>
        [DataModelReadOnly(EElementType.PortSender, "GenerateTRCPDUReceiveStatusVariables")]
        [Browsable(false)]
        public bool TRCReceiveStatusControlGeneration
        {
            get
            {
                return GetParameter<bool>(hilPort, "GenerateTRCPDUReceiveStatusVariables");
            }
            set
            {
                foreach (IElement hilPort in GetAllHilPortsOfThisFrame())
                {
                    SetParameter<bool>(hilPort, "GenerateTRCPDUReceiveStatusVariables", value);
                }
                OnParameterChanged();
            }
        }
        #endregion

        #region Browsable

        /// <summary>
        /// Direction decides between the TX manipulation entry and the RX readable entry; the
        /// start-enable and commit entries need a static sending frame; any other property falls
        /// back to the base check.
        /// </summary>
        protected override bool IsBrowsable(PropertyDescriptor PD)
        {
            if (PD.Name.Equals("PayloadLengthManipulable"))
            {
                return m_IsSending;
            }
            if (PD.Name.Equals("PayloadLengthReadable"))
            {
                return !m_IsSending;
            }
            if (PD.Name.Equals("IgnoreUpdateBit"))
            {
                return UpdateBitExist;
            }
            if (PD.Name.Equals("HWEnableAtStart"))
            {
                return IsStaticSendingFrame;
            }
            if (PD.Name.Equals("SWEnableAtStart"))
            {
                return IsStaticSendingFrame;
            }
            if (PD.Name.Equals("GenerateCommitFunction"))
            {
                return IsStaticSendingFrame;
            }
            return base.IsBrowsable(PD);
        }

        #endregion

        #region ReadOnly

        protected override bool IsReadOnly(PropertyDescriptor PD)
        {
            // Properties carrying DataModelReadOnly are decided first, against the element
            // returned by GetParameterElement; the rest map by name to the read-only state of
            // their backing parameter, with the extra rules below.
            DataModelReadOnlyAttribute DataModelReadOnly = PD.Attributes[typeof(DataModelReadOnlyAttribute)] as DataModelReadOnlyAttribute;
            if (null != DataModelReadOnly)
            {
                IElement parameterElement = GetParameterElement(DataModelReadOnly);
                return IsParameterReadOnly(parameterElement, DataModelReadOnly.ParameterName);
            }

            if (PD.Name.Equals("FlexRayKeySlotType"))
            {
                return IsParameterReadOnly(m_HILFrame, "FlexRayKeyFrameType");
            }

            if (PD.Name.Equals("CRCAlgorithm"))
            {
                string crcAlgoName = m_IsSending ? "TXCRCAlgorithmId" : "RXCRCAlgorithmId";
                return IsParameterReadOnly(m_HILFrame, crcAlgoName);
            }

            if (PD.Name.Equals("InitialCRCCalculationEnabled"))
            {
                string TXorRXCrcCalculationEnabled = m_IsSending ? "TXCRCCalculationEnabled" : "RXCRCCalculationEnabled";
                // An unset calculation flag keeps the entry locked until the parameter holds a
                // value.
                if (null == m_HILFrame.GetParameter(TXorRXCrcCalculationEnabled).Value)
                {
                    return true;
                }
                return IsParameterReadOnly(m_HILFrame, TXorRXCrcCalculationEnabled);
            }

            if (PD.Name.Equals("RawDataAccess"))
            {
                string accessEnabled = m_IsSending ? "TXRawDataSLGeneration" : "RXRawDataSLGeneration";
                return IsParameterReadOnly(m_HILFrame, accessEnabled);
            }

            if (PD.Name.Equals("PayloadLengthManipulable"))
            {
                return IsParameterReadOnly(m_HILFrame, "IsTXPayloadLengthManipulable");
            }

            if (PD.Name.Equals("PayloadLengthReadable"))
            {
                return IsParameterReadOnly(m_HILFrame, "IsRXPayloadLengthManipulable");
            }

            if(PD.Name.Equals("GeneratePayloadLengthPort"))
            {
                string propertyName = m_IsSending ? "TXPayloadLengthPort" : "RXPayloadLengthPort";
                return IsParameterReadOnly(hilPort, propertyName);
            }

            if (PD.Name.Equals("MaxRawDataBytes"))
            {
                // The raw byte limit is also locked while RawDataAccess is off, even when its own
                // parameter is writable.
                return IsParameterReadOnly(m_HILFrame, "MaxNumberOfSLRawDataBytes") || !RawDataAccess;
            }

            if (PD.Name.Equals("HWEnableAtStart"))
            {
                return IsParameterReadOnly(m_HILFrame, "InitSLModelStartHWEnable");
            }

            if (PD.Name.Equals("SWEnableAtStart"))
            {
                return IsParameterReadOnly(m_HILFrame, "InitSLModelStartSWEnable");
            }

            if(PD.Name.Equals("ControllerMembership"))
            {
                // Locked for Sync key slots, whose setter forces Identical, and for every
                // receiving frame, whose getter reads the port directly.
                return FlexRayKeySlotType == EUsingFrameType.Sync || !m_IsSending;
            }

            if(PD.Name.Equals("IgnoreUpdateBit"))
            {
                return IsParameterReadOnly(m_HILFrame, "IgnoreUpdateBit");
            }

            if (PD.Name.Equals("GenerateCommitFunction"))
            {
                return IsParameterReadOnly(m_HILFrame, "CommitAPIFunctionGeneration");
            }

            return base.IsReadOnly(PD);
        }

        /// <summary>
        /// True only for a sending frame whose base element has Static triggering according to
        /// FrameParameterProvider.GetFrameTriggeringType; a null triggering type counts as not
        /// static.
        /// </summary>
        private bool IsStaticSendingFrame
        {
            get
            {
                if (m_IsSending)
                {
                    EFrameTriggeringType? frameType = FrameParameterProvider.GetFrameTriggeringType(m_Element);
                    return (frameType == EFrameTriggeringType.Static && frameType != null);
                }
                return false;
            }
        }

        [Browsable(false)]
        public bool UpdateBitExist
        {
            get
            {
                // The update bit counts as present exactly when the IgnoreUpdateBit parameter on
                // the frame is writable.
                return !IsParameterReadOnly(m_HILFrame, "IgnoreUpdateBit");
            }
        }
        #endregion

        #region Help methods
        private IList<IElement> GetAllHilPortsOfThisFrame()
        {
            // Uses hilPort's IsMonitored and ECUPortId as the filter, so the result holds hilPort
            // itself when it is a parent of the frame, plus any other parent ports of the same
            // type on the same ECU port with the same monitoring state.
            return GetAllHilPortsOfFrame((bool)hilPort.GetParameter("IsMonitored").Value,
                hilPort.GetParameter("ECUPortId").Value as string, m_HILFrame, hilPort.Type);
        }

        /// <summary>
        /// ecuPortId must not be null, because Equals is called on it; an empty list is returned
        /// when no parent of the given type matches.
        /// </summary>
        public static IList<IElement> GetAllHilPortsOfFrame(bool isMonitoring, string ecuPortId, IElement hilFrame, EElementType hilPortType)
        {
            List<IElement> hilPorts = new List<IElement>();

            foreach (IElement hilPort in hilFrame.GetParents(hilPortType))
            {
                if (IsHilPortConnectedWithEcuPortAndInCorrectConfigurationState(hilPort, ecuPortId, isMonitoring))
                {
                    hilPorts.Add(hilPort);
                }
            }
            return hilPorts;
        }

        private static bool IsHilPortConnectedWithEcuPortAndInCorrectConfigurationState(IElement hilPort, string ecuPortId, bool isMonitoring)
        {
            // Both the ECU port id and the monitoring flag must match; IsMonitored is unboxed, so
            // it must be set on every candidate port.
            return ecuPortId.Equals(hilPort.GetParameter("ECUPortId").Value as string) &&
                             (isMonitoring == (bool)hilPort.GetParameter("IsMonitored").Value);
        }

        private void RecalculateAllWCETs()
        {
            // Takes the first node parent of hilPort, so at least one must exist; WCET is then
            // recalculated by id for each I-PDU, signal-in-PDU and PDU group child of that node.
            IElement torneTecNode = hilPort.GetParents(EElementType._torneTecNode)[0];
            EElementType[] childTypes = new EElementType[]
            {
                EElementType._I_PDU,
                EElementType.SignalInPDU,
                EElementType.IPDUGroup
            };

            foreach (EElementType childType in childTypes)
            {
                foreach (IElement pdu in torneTecNode.GetChildren(childType))
                {
                    flexRayConfigManager.GetdSPACENodeConfigurationSupporter().RecalculateWCET(pdu.Id);
                }
            }
        }

        private void SetKeyFrameTypeToAllFramesInSlot(int slotId, EFlexRayKeySlotType keyFrameType)
        {
            // For each frame in the slot, the frame parameter is written first, then its
            // payload-carrying parents get the same type, and only then is the supporter told
            // about the frame's change.
            foreach (IElement hilFrame in GetAllHilFramesWithSlotId(slotId))
            {
                IParameter changedParameter = SetParameter<EFlexRayKeySlotType>(hilFrame, "FlexRayKeyFrameType", keyFrameType);
                SetKeyFrameTypeToAllLPDUsOfFrame(keyFrameType, hilFrame);
                parameterSupporter.ParameterChanged(changedParameter, hilFrame);
            }
        }

        private void SetKeyFrameTypeToAllLPDUsOfFrame(EFlexRayKeySlotType keyFrameType, IElement hilFrame)
        {
            // Each payload-carrying parent of the frame receives the same key frame type, so the
            // frame and the elements above it carry one value.
            foreach (IElement lPDU in hilFrame.GetParents(EElementType.__FIBEXElementWithPayload__))
            {
                SetParameter<EFlexRayKeySlotType>(lPDU, "FlexRayKeyFrameType", keyFrameType);
            }
        }

        private bool IsFrameInSlot(int slotId, IElement hilFrame)
        {
            // The slot id is read from the ECU frame that the HIL frame references, not from the
            // HIL frame itself.
            IElement ecuFrame = GetParameter<IElement>(hilFrame, "ECUFrameRef");
            return slotId == GetParameter<int>(ecuFrame, "SlotId");
        }

        private void SetCRCAlgorithmIdAndCalculationEnabled(int? crcAlgorithmId, bool isSending)
        {
            string crcAlgoName = isSending ? "TXCRCAlgorithmId" : "RXCRCAlgorithmId";
            IParameter changedParameter = m_HILFrame.GetParameter(crcAlgoName);
            // The conditional keeps null as null, and a non-null id is stored as a boxed int. Only
            // the algorithm id is written here, followed by the supporter notification.
            changedParameter.Value = crcAlgorithmId == null ? null : crcAlgorithmId;

            parameterSupporter.ParameterChanged(changedParameter, m_HILFrame);
        }

        private IList<IElement> GetAllHilFrames()
        {
            // Takes the first node parent of hilPort; receiver ports are scanned before sender
            // ports, and a frame reachable from several ports appears once, at its first position.
            IElement torneTecNode = hilPort.GetParents(EElementType._torneTecNode)[0];
            IList<IElement> hilFrames = new List<IElement>();

            InsertAllHilFramesConnectedWithEcuAndPorts(hilFrames, torneTecNode, false);
            InsertAllHilFramesConnectedWithEcuAndPorts(hilFrames, torneTecNode, true);

            return hilFrames;
        }

        private IEnumerable<IElement> GetAllHilFramesWithSlotId(int slotId)
        {
            // Runs lazily: the full frame list is built when enumeration starts and is then
            // filtered by slot.
            foreach (IElement hilFrame in GetAllHilFrames())
            {
                if (IsFrameInSlot(slotId, hilFrame))
                {
                    yield return hilFrame;
                }
            }
        }

        private static void InsertAllHilFramesConnectedWithEcuAndPorts(IList<IElement> frames, IElement torneTecNode, bool sending)
        {
            EElementType elementType = sending ? EElementType.PortSender : EElementType.PortReceiver;
            foreach (IElement hilPort in torneTecNode.GetChildren(elementType))
            {
                // Frames are the _IPDU children of each port; the Contains check keeps the list
                // free of duplicates, at a cost that grows with the square of the frame count.
                foreach (IElement hilFrame in hilPort.GetChildren(EElementType._IPDU))
                {
                    if (!frames.Contains(hilFrame))
                    {
                        frames.Add(hilFrame);
                    }
                }
            }
        }

        private IElement GetParameterElement(DataModelReadOnlyAttribute dataModelReadOnly)
        {
            // Only port attributes are handled, and both port types resolve to hilPort whatever
            // its actual type; any other element type throws ArgumentException.
            switch (dataModelReadOnly.ElementType)
            {
                case EElementType.PortReceiver:
                case EElementType.PortSender:
                    return hilPort;
                default:
                    throw new ArgumentException("EElementType not defined");
            }
        }
 
        #endregion
    }
}
