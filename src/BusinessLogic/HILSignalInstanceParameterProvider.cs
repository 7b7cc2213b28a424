/*
 * Exposes the editable settings of one HiL signal instance as properties for a property grid. Each
 * value is read and written as a named parameter on one of three data-model elements: the HiL
 * signal, the port the instance sits under, or the signal instance itself. String values are
 * parsed with fixed en-US rules against the signal's coded or physical data type and bit length.
 * Writing a coded value also stores its physical counterpart, and the reverse, through the
 * configuration supporter. Many setters copy the new value to sibling ports of the same type and
 * ECU so those ports stay in step, and the constructor realigns this port with its siblings for
 * two flags. IsBrowsable and IsReadOnly use the DirectionBrowsable and DataModelReadOnly
 * attributes on each property to decide what the grid shows and locks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.Linq;

using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.ProjectManager.Interfaces;


namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// This class handles the properties which should be visible in the properties window of a HiL signal instance.
    /// </summary>
    internal class HILSignalInstanceParameterProvider : SignalInstanceParameterProvider
    {
        /// <summary>
        /// The HiL signal that owns this instance, taken as its first HILSignal parent. Default and
        /// initial values, the validity-port flag and the port data type are stored on it, so every
        /// instance of the signal sees the same values.
        /// </summary>
        private IElement m_HILSignal;
        /// <summary>
        /// The port element this instance sits under. Its Type decides the direction (only
        /// HILSignalInstanceSend counts as sending) and which CRC parameter is consulted. It is
        /// also the parent type searched for sibling ports, and its ECURef is the ECU filter in
        /// those searches.
        /// </summary>
        private IElement m_HILPort;
        /// <summary>
        /// The HiL signal instance itself. It holds IsUsedForCRCCalculation and leads to the HiL
        /// frame through its first HILFrame parent.
        /// </summary>
        private IElement m_HILSigInst;
        /// <summary>
        /// NM state of this instance's HiL frame, fixed at construction. When true, sibling
        /// searches cover the signals of every instance in the frame rather than only this signal.
        /// Candidate frames must have the same NM state to be included.
        /// </summary>
        private bool m_IsNM;
        /// <summary>
        /// Converts between coded and physical values. It is used by the four default and initial
        /// value setters together with the coding id from the base class.
        /// </summary>
        private IdSPACENodeConfigurationSupporter supporter;
        /// <summary>
        /// Wraps supporter. UsedForAliveCounter notifies it once for each port whose flag is
        /// written.
        /// </summary>
        private ParameterSupporter parameterSupporter;
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="HILSignalInstanceParameterProvider"/> class.
        /// </summary>
        /// <param name="HILSignalInstance">The generic hil signal instance.</param>
        /// <param name="ParentECU">The ECU the signal belongs to.</param>
        /// <param name="HILPort">The instance of the element "HILPort".</param>
        /// <param name="supporter">Calculation supporter created by configuration interfcae</param>
        public HILSignalInstanceParameterProvider(IElement HILSignalInstance, IElement ParentECU, IElement HILPort, IdSPACENodeConfigurationSupporter supporter)
            : base((IElement)HILSignalInstance.GetParameter("ECUSignalInstanceRef").Value, ParentECU)
        {
            // The base class receives the ECU signal instance referenced by ECUSignalInstanceRef,
            // not this HiL instance, so base properties such as CodedDataType describe the
            // ECU-side signal.
            m_HILSigInst = HILSignalInstance;
            // Only the first parent is used, so at least one HILSignal parent must exist.
            m_HILSignal = HILSignalInstance.GetParents(EElementType.HILSignal)[0];
            m_HILPort = HILPort;
            // This must be set before the synchronize calls below, because their sibling lookup
            // filters frames by NM state.
            m_IsNM = HILFrameHandler.IsNM(HILSignalInstance.GetParents(EElementType.HILFrame)[0]);
            this.supporter = supporter;
            this.parameterSupporter = new ParameterSupporter(supporter);

            // ReadStatusPort is aligned only on receive-event ports, which matches the
            // GenerateReadStatusPort setter. That setter ignores writes on any other port type.
            if (m_HILPort.Type == EElementType.HILSignalInstanceRecEvt)
            {
                this.SynchronizeWithOtherPorts("ReadStatusPort");
            }
            // SLBlockGeneration is aligned for every port type. This runs last because the sibling
            // lookup reads m_HILPort, m_HILSigInst, m_HILSignal and m_IsNM.
            this.SynchronizeWithOtherPorts("SLBlockGeneration");
        }
        #endregion

        #region Properties
        #region IsMonitord
        /// <summary>
        /// The property has no setter, so the grid shows it but cannot change it. The value comes
        /// from this port only.
        /// </summary>
        [Category("Configurable")]
        [Browsable(true)]
        public bool IsMonitored
        {
            get
            {
                return this.ElementParameterProvider.GetParameter<bool>(m_HILPort, "IsMonitored");
            }
        }
        #endregion

        #region GenerateValidityPort
        /// <summary>
        /// Stored once on the HiL signal, so changing it on one instance changes it for all
        /// instances of that signal.
        /// </summary>
        [Browsable(true)]
        [DataModelReadOnly(EElementType.HILSignal, "ValidityPort")]
        [Category("Configurable")]
        [DefaultValue(false)]
        public bool GenerateValidityPort
        {
            get
            {
                return this.ElementParameterProvider.GetParameter<bool>(m_HILSignal, "ValidityPort");
            }
            set
            {
                this.ElementParameterProvider.SetParameter(m_HILSignal, "ValidityPort", value);
                this.OnParameterChanged();
            }
        }
        #endregion

        #region GenerateReadStatusPort
        /// <summary>
        /// Shown only on ports that are not sending. The setter does nothing unless this port is a
        /// receive-event port. Otherwise it writes the value to every sibling port of the same type
        /// and ECU, across the signal or its NM group.
        /// </summary>
        [DataModelReadOnly(EElementType.HILSignalInstanceRecEvt, "ReadStatusPort")]
        [Category("Configurable")]
        [DirectionBrowsable(false)]
        [DefaultValue(false)]
        public bool GenerateReadStatusPort
        {
            get
            {
                return this.ElementParameterProvider.GetParameter<bool>(m_HILPort, "ReadStatusPort");
            }
            set
            {
                if (m_HILPort.Type == EElementType.HILSignalInstanceRecEvt)
                {
                    this.PropagateToOtherPorts(value, "ReadStatusPort");
                    this.OnParameterChanged();
                }
            }
        }
        #endregion

        #region SLBlockGeneration
        /// <summary>
        /// Written to all sibling ports of the same type and ECU. This keeps the agreement that the
        /// constructor restores when the provider is created.
        /// </summary>
        [DataModelReadOnly(EElementType.HILSignalInstanceSend, "SLBlockGeneration")]
        [Category("Configurable")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool SLBlockGeneration
        {
            get
            {
                return this.ElementParameterProvider.GetParameter<bool>(m_HILPort, "SLBlockGeneration");
            }
            set
            {
                this.PropagateToOtherPorts(value, "SLBlockGeneration");
                this.OnParameterChanged();
            }
        }
        #endregion

        #region CodedDefaultValue
        /// <summary>
        /// Shown only on sending ports. The setter parses against the coded data type and coded bit
        /// length. A rejected value throws ArgumentOutOfRangeException and writes nothing. An
        /// accepted value is stored, and its physical equivalent replaces PhysicalDefaultValue.
        /// RefreshProperties.All makes the grid redraw so that twin appears.
        /// </summary>
        [DataModelReadOnly(EElementType.HILSignal, "CodedDefaultValue")]
        [Category("Configurable")]
        [DefaultValue("0")]
        [DirectionBrowsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string CodedDefaultValue
        {
            get
            {
                return StringBuilderHelper.GetCurrentCultureString(this.ElementParameterProvider.GetParameter<object>(this.m_HILSignal, "CodedDefaultValue"));
            }
            set
            {
                var checkValue = this.CheckValueCorrectness(value, EDataTypeTypes.coded);
                if (checkValue != null)
                {
                    this.ElementParameterProvider.SetParameter<object>(this.m_HILSignal, "CodedDefaultValue", checkValue);
                    // Both writes use the parsed, typed value rather than the raw string.
                    // m_ECUCoding comes from the base class, and its Id selects the conversion.
                    this.ElementParameterProvider.SetParameter<object>(this.m_HILSignal, "PhysicalDefaultValue", supporter.GetPhysicalValue(checkValue, this.m_ECUCoding.Id));
                    this.OnParameterChanged();
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException();
                }
            }
        }
        #endregion

        #region CodedInitialValue
        /// <summary>
        /// Mirror of CodedDefaultValue for the initial value. It is shown only on ports that are
        /// not sending, and each accepted write also recomputes PhysicalInitialValue.
        /// </summary>
        [DataModelReadOnly(EElementType.HILSignal, "CodedInitialValue")]
        [Category("Configurable")]
        [DefaultValue("0")]
        [RefreshProperties(RefreshProperties.All)]
        [DirectionBrowsable(false)]
        public string CodedInitialValue
        {
            get
            {
                return StringBuilderHelper.GetCurrentCultureString(this.ElementParameterProvider.GetParameter<object>(this.m_HILSignal, "CodedInitialValue"));
            }
            set
            {
                var checkValue = this.CheckValueCorrectness(value, EDataTypeTypes.coded);
                if (checkValue != null)
                {
                    this.ElementParameterProvider.SetParameter<object>(this.m_HILSignal, "CodedInitialValue", checkValue);
                    this.ElementParameterProvider.SetParameter<object>(this.m_HILSignal, "PhysicalInitialValue", supporter.GetPhysicalValue(checkValue, this.m_ECUCoding.Id));
                    this.OnParameterChanged();
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException();
                }
            }
        }
        #endregion

        #region PhysicalDefaultValue
        /// <summary>
        /// Validated against the physical data type with no bit-length limit, so the full width of
        /// that type applies. The coded twin is then derived through GetCodedValue and overwrites
        /// CodedDefaultValue.
        /// </summary>
        [DataModelReadOnly(EElementType.HILSignal, "PhysicalDefaultValue")]
        [Category("Configurable")]
        [DefaultValue("0")]
        [DirectionBrowsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string PhysicalDefaultValue
        {
            get
            {
                return StringBuilderHelper.GetCurrentCultureString(this.ElementParameterProvider.GetParameter<object>(this.m_HILSignal, "PhysicalDefaultValue"));
            }
            set
            {
                var checkValue = this.CheckValueCorrectness(value, EDataTypeTypes.physical);
                if (checkValue != null)
                {
                    this.ElementParameterProvider.SetParameter<object>(this.m_HILSignal, "PhysicalDefaultValue", checkValue);
                    this.ElementParameterProvider.SetParameter<object>(this.m_HILSignal, "CodedDefaultValue", supporter.GetCodedValue(checkValue, this.m_ECUCoding.Id));

                    this.OnParameterChanged();
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException();
                }
            }
        }
        #endregion

        #region PhysicalInitialValue
        /// <summary>
        /// Physical counterpart of CodedInitialValue. It is validated like PhysicalDefaultValue and
        /// overwrites CodedInitialValue with the converted value.
        /// </summary>
        [DataModelReadOnly(EElementType.HILSignal, "PhysicalInitialValue")]
        [Category("Configurable")]
        [DefaultValue("0")]
        [DirectionBrowsable(false)]
        [RefreshProperties(RefreshProperties.All)]
        public string PhysicalInitialValue
        {
            get
            {
                return StringBuilderHelper.GetCurrentCultureString(this.ElementParameterProvider.GetParameter<object>(this.m_HILSignal, "PhysicalInitialValue"));
            }
            set
            {
                var checkValue = this.CheckValueCorrectness(value, EDataTypeTypes.physical);
                if (checkValue != null)
                {
                    this.ElementParameterProvider.SetParameter<object>(this.m_HILSignal, "PhysicalInitialValue", checkValue);
                    this.ElementParameterProvider.SetParameter<object>(this.m_HILSignal, "CodedInitialValue", supporter.GetCodedValue(checkValue, this.m_ECUCoding.Id));
                    this.OnParameterChanged();
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException();
                }
            }
        }
        #endregion

        #region UsedForCRCCalculation
        /// <summary>
        /// Stored on the signal instance, not the port or signal. Its read-only state is decided by
        /// the special case in IsReadOnly.
        /// </summary>
        [DefaultValue(false)]
        [Category("Configurable")]
        [Browsable(true)]
        public bool UsedForCRCCalculation
        {
            // A missing or non-bool flag counts as false. Even when the flag is true, the result
            // is true only if the HiL frame's CRC parameter (TX for sending ports, RX otherwise)
            // has a non-null value.
            get
            {
                //there's no need to check, whether TX- or RXCRC calculatuion is generated
                //because if it's not, this element doesn't exist
                if (this.m_HILSigInst.GetParameter("IsUsedForCRCCalculation").Value as bool? ?? false)
                {
                    // Despite the name, this is the first HILFrame parent, i.e. the HiL frame.
                    var ECUFrame = this.m_HILSigInst.GetParents(EElementType.HILFrame)[0];
                    return ECUFrame.GetParameter(GetCrcCalculationEnabledParameterName()).Value != null;
                }
                return false;
            }
            set
            {
                // Written to this instance only, with no propagation to sibling ports.
                this.m_HILSigInst.GetParameter("IsUsedForCRCCalculation").Value = value;
                this.OnParameterChanged();
            }
        }
        #endregion

        #region UsedForAliveCounter
        /// <summary>
        /// Shown only on sending ports. A null stored value reads as false.
        /// </summary>
        [DefaultValue(false)]
        [Category("Configurable")]
        [DataModelReadOnly(EElementType.HILSignalInstanceSend, "IsUsedAsAliveCounter")]
        [DirectionBrowsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool UsedForAliveCounter
        {
            get
            {
                return this.ElementParameterProvider.GetParameter<bool?>(m_HILPort, "IsUsedAsAliveCounter") ?? false;
            }
            set
            {
                // Only same-direction ports of this one signal whose ECURef matches are updated,
                // even for NM frames.
                foreach (IElement HILHILSigInst in this.GetSameDirectionPortsConnectedWithSignalAndEcu())
                {
                    var param = this.ElementParameterProvider.SetParameter(HILHILSigInst, "IsUsedAsAliveCounter", value);
                    // SetParameter's return value is handed on so the supporter can react to each
                    // changed port.
                    this.parameterSupporter.ParameterChanged(param, HILHILSigInst);
                }
                // Turning the flag on also turns on TRC validity and value generation through
                // their setters. Their propagation therefore runs, and OnParameterChanged fires
                // for each. Turning it off leaves both flags as they are.
                if (value == true)
                {
                    this.TRCValidityControlGeneration = true;
                    this.TRCValueControlGeneration = true;
                }

                this.OnParameterChanged();
            }
        }
        #endregion

        #region AliveCounterStart
        /// <summary>
        /// Read from this port and stored as the typed value returned by CheckValueCorrectness, not
        /// as the string.
        /// </summary>
        [DataModelReadOnly(EElementType.HILSignalInstanceSend, "AliveCounterStart")]
        [Category("Configurable")]
        [DefaultValue("0")]
        [DirectionBrowsable(true)]
        public string AliveCounterStart
        {
            get
            {
                return StringBuilderHelper.GetCurrentCultureString(this.ElementParameterProvider.GetParameter<object>(this.m_HILPort, "AliveCounterStart"));
            }
            set
            {
                var checkValue = this.CheckValueCorrectness(value, EDataTypeTypes.coded);
                if (checkValue != null)
                {
                    // Checked against the stop and step currently stored on this port before
                    // anything is written. A throw here leaves every port unchanged.
                    this.CheckAliveCounterStartValue(checkValue);
                    // The same typed value goes to every same-direction port of this signal with
                    // the same ECU.
                    foreach (IElement ECUPort in this.GetSameDirectionPortsConnectedWithSignalAndEcu())
                    {
                        this.ElementParameterProvider.SetParameter<object>(ECUPort, "AliveCounterStart", checkValue);
                    }
                    this.OnParameterChanged();
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException();
                }
            }
        }
        #endregion

        #region AliveCounterStop
        /// <summary>
        /// Same flow as AliveCounterStart, with the new value checked as the stop against the
        /// stored start and step.
        /// </summary>
        [DataModelReadOnly(EElementType.HILSignalInstanceSend, "AliveCounterStop")]
        [Category("Configurable")]
        [DefaultValue("1")]
        [DirectionBrowsable(true)]
        public string AliveCounterStop
        {
            get
            {
                return StringBuilderHelper.GetCurrentCultureString(this.ElementParameterProvider.GetParameter<object>(this.m_HILPort, "AliveCounterStop"));
            }
            set
            {
                var checkValue = this.CheckValueCorrectness(value, EDataTypeTypes.coded);
                if (checkValue != null)
                {
                    this.CheckAliveCounterStopValue(checkValue);
                    foreach (IElement ECUPort in this.GetSameDirectionPortsConnectedWithSignalAndEcu())
                    {
                        this.ElementParameterProvider.SetParameter<object>(ECUPort, "AliveCounterStop", checkValue);
                    }
                    this.OnParameterChanged();
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException();
                }
            }
        }
        #endregion

        #region AliveCounterStep
        /// <summary>
        /// Stored under the parameter name AliveCounterIncrement. The new value is checked as the
        /// step against the stored start and stop.
        /// </summary>
        [DefaultValue("1")]
        [DataModelReadOnly(EElementType.HILSignalInstanceSend, "AliveCounterIncrement")]
        [Category("Configurable")]
        [DirectionBrowsable(true)]
        public string AliveCounterStep
        {
            get
            {
                return StringBuilderHelper.GetCurrentCultureString(this.ElementParameterProvider.GetParameter<object>(this.m_HILPort, "AliveCounterIncrement"));
            }
            set
            {
                var checkValue = this.CheckValueCorrectness(value, EDataTypeTypes.coded);
                if (checkValue != null)
                {
                    this.CheckAliveCounterStepValue(checkValue);
                    foreach (IElement ECUPort in this.GetSameDirectionPortsConnectedWithSignalAndEcu())
                    {
                        this.ElementParameterProvider.SetParameter<object>(ECUPort,
                            "AliveCounterIncrement", checkValue);
                    }
                    this.OnParameterChanged();
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException();
                }
            }
        }
        #endregion

        #region PortDataType
        /// <summary>
        /// Stored on the HiL signal as DefaultSLDataType, so it is shared by all instances of the
        /// signal.
        /// </summary>
        [DefaultValue(EDataTypeTypes.coded)]
        [DataModelReadOnly(EElementType.HILSignal, "DefaultSLDataType")]
        [Category("Configurable")]
        [Browsable(true)]
        public EDataTypeTypes PortDataType
        {
            get
            {
                return this.ElementParameterProvider.GetParameter<EDataTypeTypes>(this.m_HILSignal, "DefaultSLDataType");
            }
            set
            {
                this.ElementParameterProvider.SetParameter(this.m_HILSignal, "DefaultSLDataType", value);
                this.OnParameterChanged();
            }
        }
        #endregion

        #region TRCValueControlGeneration
        /// <summary>
        /// Hidden from the grid. Besides direct writes, it is switched on by UsedForAliveCounter,
        /// and the setter writes to every sibling port of the same type and ECU.
        /// </summary>
        [Browsable(false)]
        [DataModelReadOnly(EElementType.HILSignalInstanceSend, "GenerateTRCSignalValueVariables")]
        public bool TRCValueControlGeneration
        {
            get
            {
                return this.ElementParameterProvider.GetParameter<bool>(m_HILPort, "GenerateTRCSignalValueVariables");
            }
            set
            {
                this.PropagateToOtherPorts(value, "GenerateTRCSignalValueVariables");
                this.OnParameterChanged();
            }
        }
        #endregion

        #region TRCValidityControlGeneration
        /// <summary>
        /// Hidden from the grid. Unlike the other TRC flags, the setter writes to every send port
        /// of every instance of this signal, with no ECU or direction filter. It reads the value
        /// back from this port only.
        /// </summary>
        [Browsable(false)]
        [DataModelReadOnly(EElementType.HILSignalInstanceSend, "GenerateTRCSignalValidityVariables")]
        public bool TRCValidityControlGeneration
        {
            get
            {
                return this.ElementParameterProvider.GetParameter<bool>(m_HILPort, "GenerateTRCSignalValidityVariables");
            }
            set
            {
                foreach (IElement ECUPort in this.GetOutPortsConnectedWithSignal())
                {
                    this.ElementParameterProvider.SetParameter<bool>(ECUPort, "GenerateTRCSignalValidityVariables", value);
                }
                this.OnParameterChanged();
            }
        }
        #endregion

        #region TRCAliveCounterControlGeneration
        /// <summary>
        /// Hidden from the grid. The setter writes only to same-direction ports of this signal with
        /// the same ECU.
        /// </summary>
        [Browsable(false)]
        [DataModelReadOnly(EElementType.HILSignalInstanceSend, "GenerateTRCSignalAliveCounterVariables")]
        public bool TRCAliveCounterControlGeneration
        {
            get
            {
                return this.ElementParameterProvider.GetParameter<bool>(m_HILPort, "GenerateTRCSignalAliveCounterVariables");
            }
            set
            {
                foreach (IElement ECUPort in this.GetSameDirectionPortsConnectedWithSignalAndEcu())
                {
                    this.ElementParameterProvider.SetParameter<bool>(ECUPort, "GenerateTRCSignalAliveCounterVariables", value);
                }
                this.OnParameterChanged();
            }
        }
        #endregion

        #region TRCRXStatusControlGeneration
        /// <summary>
        /// Hidden from the grid. The setter writes to every sibling port of the same type and ECU,
        /// across the signal or its NM group.
        /// </summary>
        [Browsable(false)]
        [DataModelReadOnly(EElementType.HILSignalInstanceSend, "GenerateTRCSignalStatusVariables")]
        public bool TRCRXStatusControlGeneration
        {
            get
            {
                return this.ElementParameterProvider.GetParameter<bool>(m_HILPort, "GenerateTRCSignalStatusVariables");
            }
            set
            {
                this.PropagateToOtherPorts(value, "GenerateTRCSignalStatusVariables");
                this.OnParameterChanged();
            }
        }
        #endregion
        #endregion

        #region Methods
        #region CheckValueCorrectness
        /// <summary>
        /// Parses a string into a boxed value of the signal's coded or physical data type, or
        /// returns null if it does not parse or does not fit. The coded variant also limits the
        /// value to CodedBitLength bits. The physical variant passes no length, so each parser uses
        /// the full width of its type.
        /// </summary>
        private object CheckValueCorrectness(string value, EDataTypeTypes dataTypeType)
        {
            EDataTypes dataType;
            uint? codedBitLength;
            if (dataTypeType == EDataTypeTypes.coded)
            {
                // CodedDataType, CodedBitLength and PhysicalDataType are inherited from the base
                // class and describe the ECU signal instance.
                dataType = (EDataTypes)this.CodedDataType;
                codedBitLength = Convert.ToUInt32(this.CodedBitLength);
            }
            else
            {
                dataType = (EDataTypes)this.PhysicalDataType;
                // A null length makes each case below fall back to its own width, e.g. 16 for
                // int16.
                codedBitLength = null;
            }
            // Data types not listed fall through to return null. Callers turn null into
            // ArgumentOutOfRangeException.
            switch (dataType)
            {
                // Float types only check that the width matches exactly. For example, a coded
                // float32 must have bit length 32.
                case EDataTypes.float32:
                    return ParseToFloat<float>(value, codedBitLength ?? 32, float.TryParse, 32);
                case EDataTypes.float64:
                    return ParseToFloat<double>(value, codedBitLength ?? 64, double.TryParse, 64);
                case EDataTypes.int16:
                    return ParseToInt16(value, codedBitLength ?? 16);
                case EDataTypes.int32:
                    return ParseToInt32(value, codedBitLength ?? 32);
                case EDataTypes.int64:
                    return ParseToInt64(value, codedBitLength ?? 64);
                case EDataTypes.int8:
                    return ParseToInt8(value, codedBitLength ?? 8);
                case EDataTypes.uint16:
                    return ParseToUInt16(value, codedBitLength ?? 16);
                case EDataTypes.uint32:
                    return ParseToUInt32(value, codedBitLength ?? 32);
                case EDataTypes.uint64:
                // String types are validated as unsigned 64-bit numbers.
                case EDataTypes.StringFixed:
                case EDataTypes.StringZeroTerminated:
                    return ParseToUInt64(value, codedBitLength ?? 64);
                case EDataTypes.uint8:
                    return ParseToUInt8(value, codedBitLength ?? 8);
            }
            return null;
        }
        #endregion

        #region ParseTo...

        /// <summary>
        /// Accepts 0 up to 2^n - 1 for n between 1 and 64. Parsing uses en-US rules whatever the
        /// current culture is.
        /// </summary>
        private static object ParseToUInt64(string value, uint codedBitLength)
        {
            ulong ulongValue;
            if (codedBitLength <= 64 && codedBitLength >= 1
                && ulong.TryParse(value, System.Globalization.NumberStyles.Float, CultureInfo.GetCultureInfo("en-US"), out ulongValue))
            {
                ulong bitMask = 0ul;
                // The mask is built bit by bit rather than with Math.Pow. As a double, 2^64 - 1
                // rounds to 2^64, which would not convert to ulong.
                for (int i = 0; i < (decimal)codedBitLength; i++)
                {
                    bitMask += 1ul << i;
                }
                // The value fits when masking leaves it unchanged. For n = 12 the mask is 4095, so
                // 4095 passes and 4096 fails (4096 & 4095 = 0).
                if ((decimal)ulongValue == Convert.ToDecimal(ulongValue & (bitMask), CultureInfo.GetCultureInfo("en-US")))
                {
                    return ulongValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Accepts 0 up to 2^n - 1 for n between 1 and 8. For n = 4 the mask is 15, so 15 passes
        /// and 20 fails because 20 &amp; 15 = 4.
        /// </summary>
        private static object ParseToUInt8(string value, uint codedBitLength)
        {
            byte byteValue;
            if (codedBitLength <= 8 && codedBitLength >= 1
                && byte.TryParse(value, System.Globalization.NumberStyles.Float, CultureInfo.GetCultureInfo("en-US"), out byteValue))
            {
                byte bitMask = Convert.ToByte(Math.Pow(2, (double)codedBitLength) - 1, CultureInfo.GetCultureInfo("en-US"));
                if ((decimal)byteValue == Convert.ToDecimal(byteValue & (bitMask), CultureInfo.GetCultureInfo("en-US")))
                {
                    return byteValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Same rule for 32 bits. Here Math.Pow is usable because 2^32 - 1 is exact in a double.
        /// </summary>
        private static object ParseToUInt32(string value, uint codedBitLength)
        {
            uint uintValue;
            if (codedBitLength <= 32 && codedBitLength >= 1
                && uint.TryParse(value, System.Globalization.NumberStyles.Float, CultureInfo.GetCultureInfo("en-US"), out uintValue))
            {
                uint bitMask = Convert.ToUInt32(Math.Pow(2, (double)codedBitLength) - 1, CultureInfo.GetCultureInfo("en-US"));
                if ((decimal)uintValue == Convert.ToDecimal(uintValue & (bitMask), CultureInfo.GetCultureInfo("en-US")))
                {
                    return uintValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Same rule for 16 bits, e.g. n = 10 accepts 0 to 1023.
        /// </summary>
        private static object ParseToUInt16(string value, uint codedBitLength)
        {
            ushort ushortValue;
            if (codedBitLength <= 16 && codedBitLength >= 1
                && ushort.TryParse(value, System.Globalization.NumberStyles.Float, CultureInfo.GetCultureInfo("en-US"), out ushortValue))
            {
                ushort bitMask = Convert.ToUInt16(Math.Pow(2, (double)codedBitLength) - 1, CultureInfo.GetCultureInfo("en-US"));
                if ((decimal)ushortValue == Convert.ToDecimal(ushortValue & (bitMask), CultureInfo.GetCultureInfo("en-US")))
                {
                    return ushortValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Signed parsers accept -2^(n-1) up to 2^(n-1) - 1. The mask covers the n-1 magnitude
        /// bits. A negative value must have every bit above the mask set, and a non-negative value
        /// must have none set.
        /// </summary>
        private static object ParseToInt8(string value, uint codedBitLength)
        {
            if (codedBitLength <= 8 && codedBitLength >= 1)
            {
                sbyte sbyteValue = 0;
                if (sbyte.TryParse(value, System.Globalization.NumberStyles.Float, CultureInfo.GetCultureInfo("en-US"), out sbyteValue))
                {
                    // For n = 4 this gives 7, so the accepted range is -8 to 7.
                    byte ubyteBitMask = Convert.ToByte(Math.Pow(2, (double)(codedBitLength - 1)) - 1, CultureInfo.GetCultureInfo("en-US"));

                    // Masking keeps the low bits and OR with ~mask forces all higher bits to one.
                    // For n = 4, -8 gives (-8 & 7) | ~7 = -8 and passes, while -9 gives 7 | ~7 =
                    // -1 and fails.
                    if (sbyteValue < 0 && (decimal)sbyteValue == Convert.ToDecimal((sbyte)(sbyteValue & ubyteBitMask | ~ubyteBitMask), CultureInfo.GetCultureInfo("en-US")))
                    {
                        return sbyteValue;
                    }
                    else if ((decimal)sbyteValue == Convert.ToDecimal(sbyteValue & (sbyte)ubyteBitMask, CultureInfo.GetCultureInfo("en-US")))
                    {
                        // Reached for a non-negative value that fits under the mask. For n = 4, 7
                        // passes, while 8 gives 8 & 7 = 0 and is rejected. A negative value can
                        // never equal its masked form, so it cannot pass here.
                        return sbyteValue;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Signed 64-bit variant with the same sign-extension test. For n = 1 the mask is 0, so
        /// only -1 and 0 are accepted.
        /// </summary>
        private static object ParseToInt64(string value, uint codedBitLength)
        {
            if (codedBitLength <= 64 && codedBitLength >= 1)
            {
                long longValue = 0;
                if (long.TryParse(value, System.Globalization.NumberStyles.Float, CultureInfo.GetCultureInfo("en-US"), out longValue))
                {
                    ulong bitMask = 0ul;
                    // The mask has n-1 ones and is built by a loop, because 2^63 - 1 would also
                    // round when computed as a double.
                    for (int i = 0; i < (decimal)(codedBitLength - 1); i++)
                    {
                        bitMask += 1ul << i;
                    }
                    if (longValue < 0 && (decimal)longValue == Convert.ToDecimal((longValue & (long)bitMask | ~(long)bitMask), CultureInfo.GetCultureInfo("en-US")))
                    {
                        return longValue;
                    }
                    else if ((decimal)longValue == Convert.ToDecimal(longValue & (long)bitMask, CultureInfo.GetCultureInfo("en-US")))
                    {
                        return longValue;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Signed 32-bit variant. For example, n = 8 accepts -128 to 127 and rejects 128 and -129.
        /// </summary>
        private static object ParseToInt32(string value, uint codedBitLength)
        {
            if (codedBitLength <= 32 && codedBitLength >= 1)
            {
                int intValue = 0;
                if (int.TryParse(value, System.Globalization.NumberStyles.Float, CultureInfo.GetCultureInfo("en-US"), out intValue))
                {
                    uint bitMask = Convert.ToUInt32(Math.Pow(2, (double)(codedBitLength - 1)) - 1, CultureInfo.GetCultureInfo("en-US"));

                    if (intValue < 0 && (decimal)intValue == Convert.ToDecimal((intValue & (int)bitMask | ~(int)bitMask), CultureInfo.GetCultureInfo("en-US")))
                    {
                        return intValue;
                    }
                    else if ((decimal)intValue == Convert.ToDecimal(intValue & (int)bitMask, CultureInfo.GetCultureInfo("en-US")))
                    {
                        return intValue;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Signed 16-bit variant with the same acceptance rule as the other signed parsers.
        /// </summary>
        private static object ParseToInt16(string value, uint codedBitLength)
        {
            short shortValue;
            if (codedBitLength <= 16 && codedBitLength >= 1
                && short.TryParse(value, System.Globalization.NumberStyles.Float, CultureInfo.GetCultureInfo("en-US"), out shortValue))
            {
                ushort bitMask = Convert.ToUInt16(Math.Pow(2, (double)(codedBitLength - 1)) - 1, CultureInfo.GetCultureInfo("en-US"));
                // ~bitMask on a ushort is computed as an int. For n = 4 it is ~7 = -8, the same
                // all-ones-above pattern used in the other signed checks.
                if (shortValue < 0 && (decimal)shortValue == Convert.ToDecimal((shortValue & (short)bitMask | ~bitMask), CultureInfo.GetCultureInfo("en-US")))
                {
                    return shortValue;
                }
                else if ((decimal)shortValue == Convert.ToDecimal(shortValue & (short)bitMask, CultureInfo.GetCultureInfo("en-US")))
                {
                    return shortValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches the TryParse overloads of float and double that take a style and a provider, so
        /// one generic method serves both.
        /// </summary>
        private delegate bool TryParseDelegate<T>(string s, System.Globalization.NumberStyles style, System.IFormatProvider provider, out T value);

        /// <summary>
        /// Rejects any coded width other than the type's own before parsing. For example, float32
        /// with bit length 16 returns null. Physical values always pass the width check because
        /// their width defaults to correctBitLength.
        /// </summary>
        private static object ParseToFloat<T>(string value, uint codedBitLength, TryParseDelegate<T> tryParse, int correctBitLength)
        {
            T floatValue;
            if (codedBitLength == correctBitLength
                && tryParse(value, System.Globalization.NumberStyles.Float, CultureInfo.GetCultureInfo("en-US"), out floatValue))
            {
                return floatValue;
            }
            return null;
        }
        #endregion

        #region GetCrcCalculationEnabledParameterName()
        /// <summary>
        /// Only HILSignalInstanceSend ports use the TX name. Every other port type uses the RX
        /// name.
        /// </summary>
        private string GetCrcCalculationEnabledParameterName()
        {
            return this.m_HILPort.Type == EElementType.HILSignalInstanceSend ? "TXCRCCalculationEnabled" : "RXCRCCalculationEnabled";
        }
        #endregion

        #region SynchronizeWithOtherPorts()
        /// <summary>
        /// If any sibling port disagrees with this port's flag, this port's flag is inverted.
        /// Because the value is a bool, that makes it equal to the disagreeing value. Nothing is
        /// written when all siblings agree or when there are none.
        /// </summary>
        private void SynchronizeWithOtherPorts(string ParamName)
        {
            if (this.IsValueDifferentToOtherPorts(this.ElementParameterProvider.GetParameter<bool>(m_HILPort, ParamName), ParamName))
            {
                this.ElementParameterProvider.SetParameter<bool>(m_HILPort, ParamName, !this.ElementParameterProvider.GetParameter<bool>(m_HILPort, ParamName));
            }
        }
        #endregion

        #region IsValueDifferentToSignalInstancesInECU()
        /// <summary>
        /// Looks through the ports of the given instances that have this port's type and the given
        /// ECU. It returns true at the first port whose flag differs from value, and false when
        /// none differ or the sequence is empty.
        /// </summary>
        private bool IsValueDifferentToSignalInstancesInECU(string ParamName, bool value, IElement ECU, IEnumerable<IElement> SignalInstances)
        {
            IList<IElement> portsOfSigInst;

            foreach (IElement SigInst in SignalInstances)
            {
                // GetParents with this port's type finds ports of the same kind, i.e. the same
                // direction, for this instance.
                portsOfSigInst = SigInst.GetParents(this.m_HILPort.Type);

                foreach (IElement port in portsOfSigInst)
                {
                    if (port.GetParameter("ECURef").Value == ECU
                        && ElementParameterProvider.GetParameter<bool>(port, ParamName) != value)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region PropagateToOtherPorts()
        /// <summary>
        /// Writes the value to each port from the sibling search. It does not raise
        /// OnParameterChanged, so every caller does that itself afterwards.
        /// </summary>
        private void PropagateToOtherPorts<T>(T value, string ParamName)
        {
            foreach (IElement port in this.GetPortsConnectedWithSignalOrNMSignalsAndEcu())
            {
                this.ElementParameterProvider.SetParameter<T>(port, ParamName, value);
            }
        }
        #endregion

        #region GetPortsConnectedWithSignalOrNMSignalsAndEcu()
        /// <summary>
        /// Lazy iterator: ECURef is read when enumeration starts. The ports come from the instances
        /// chosen by sending ECU and NM state, then are filtered by type and ECU.
        /// </summary>
        private IEnumerable<IElement> GetPortsConnectedWithSignalOrNMSignalsAndEcu()
        {
            var ECU = this.m_HILPort.GetParameter("ECURef").Value as IElement;
            foreach (IElement hilSignalInstance in this.GetSignalInstancesOfSignalOrNMSignalsFromSameSendingEcu())
            {
                foreach (IElement port in hilSignalInstance.GetParents(this.m_HILPort.Type))
                {
                    if (port.GetParameter("ECURef").Value == ECU)
                    {
                        yield return port;
                    }
                }
            }
        }
        #endregion

        #region GetSameDirectionPortsConnectedWithSignalAndEcu()
        /// <summary>
        /// Returns a port which is connected to the current signal value and which
        /// is connected to the same ECU as the signal value's port.
        /// </summary>
        /// <returns>An <see cref="IElement"/> that specifies the port.</returns>
        private IEnumerable<IElement> GetSameDirectionPortsConnectedWithSignalAndEcu()
        {
            // Unlike GetPortsConnectedWithSignalOrNMSignalsAndEcu, this looks only at instances of
            // this one HiL signal, even in NM frames. It applies no sending-ECU or NM-state
            // filter; only the port's ECURef must match.
            IElement ECU = this.m_HILPort.GetParameter("ECURef").Value as IElement;
            foreach (IElement port in this.GetSameDirectionPortsConnectedWithSignal())
            {
                if (port.GetParameter("ECURef").Value == ECU)
                {
                    yield return port;
                }
            }
        }
        #endregion

        #region GetSameDirectionPortsConnectedWithSignal()
        /// <summary>
        /// Gets the ports from same direction connected with signal.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IElement> GetSameDirectionPortsConnectedWithSignal()
        {
            // foreach the HILSigInst in the HILSig
            foreach (IElement HILSigInst in this.m_HILSignal.GetChildren(EElementType.HILSignalInstance))
            {
                // foreach the port of the instance with the same type like this.m_HILPort
                foreach (IElement port in HILSigInst.GetParents(this.m_HILPort.Type))
                {
                    // Every port of this port's type under any instance of the signal is yielded,
                    // with no ECU filter.
                    yield return port;
                }
            }
        }
        #endregion

        #region GetOutPortsConnectedWithSignal()
        /// <summary>
        /// Gets the out ports that are connected with signal.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IElement> GetOutPortsConnectedWithSignal()
        {
            // foreach the HILSigInst in the HILSig
            foreach (IElement HILSigInst in this.m_HILSignal.GetChildren(EElementType.HILSignalInstance))
            {
                // foreach the send port of the instance
                foreach (IElement SendPort in HILSigInst.GetParents(EElementType.HILSignalInstanceSend))
                {
                    // Send ports are collected whatever this port's own type is, so a receive-side
                    // provider also reaches them.
                    yield return SendPort;
                }
            }
        }
        #endregion

        #region IsValueDifferentToOtherPorts()
        /// <summary>
        /// Compares against the same group of ports that PropagateToOtherPorts writes to, using
        /// this port's ECU.
        /// </summary>
        private bool IsValueDifferentToOtherPorts(bool value, string ParamName)
        {
            IElement ECU = this.m_HILPort.GetParameter("ECURef").Value as IElement;
            return this.IsValueDifferentToSignalInstancesInECU(ParamName, value, ECU, this.GetSignalInstancesOfSignalOrNMSignalsFromSameSendingEcu());
        }
        #endregion

        #region GetSignalInstancesOfSignalOrNMSignalsFromSameSendingEcu()
        /// <summary>
        /// The sending ECU is determined once when enumeration starts. Instances whose frame is
        /// sent by a different ECU, or has a different NM state, are skipped.
        /// </summary>
        private IEnumerable<IElement> GetSignalInstancesOfSignalOrNMSignalsFromSameSendingEcu()
        {
            IElement ECU = this.GetSendingEcu();
            foreach (IElement HILSigInst in this.GetHILSignalOrNMSignals())
            {
                foreach (IElement SigInst in HILSigInst.GetChildren(EElementType.HILSignalInstance))
                {
                    if (this.IsSendFromSameEcuAndHasEqualNMState(ECU, SigInst))
                    {
                        yield return SigInst;
                    }
                }
            }
        }
        #endregion

        #region IsSendFromSameEcuAndHasEqualNMState()
        /// <summary>
        /// Check if the sending ECU and the Nm-state is the same.
        /// </summary>
        /// <param name="sendingEcu">The sending ECU.</param>
        /// <param name="SigInst">The signal instance.</param>
        /// <returns></returns>
        private bool IsSendFromSameEcuAndHasEqualNMState(IElement sendingEcu, IElement SigInst)
        {
            // The candidate's HiL frame is its first HILFrame parent. Its ECUFrameRef leads to the
            // ECU frame whose content type and sender are compared.
            var HILFr = SigInst.GetParents(EElementType.HILFrame)[0];
            var ECUFr = this.ElementParameterProvider.GetParameter<IElement>(HILFr, "ECUFrameRef");
            var ECUFrIsNM = this.ElementParameterProvider.GetParameter<EFrameContentType>(ECUFr, "FrameContentType") == EFrameContentType.NM;
            // If the NM state differs, the result is false without checking the ECU.
            if (ECUFrIsNM == this.m_IsNM)
            {
                var CurIsSending = FrameParameterProvider.GetSendingECU(ECUFr);
                // The sender must be the very same element object, not just an equal one.
                return object.ReferenceEquals(CurIsSending, sendingEcu);
            }
            return false;
        }
        #endregion

        #region GetSendingEcu()
        /// <summary>
        /// Gets the ECU which is sending this signal instance.
        /// </summary>
        /// <returns>An <see cref="IElement"/> representing the sending ECU.</returns>
        private IElement GetSendingEcu()
        {
            // Uses this instance's own HiL frame and the ECU frame it references. The sender is
            // whatever FrameParameterProvider.GetSendingECU returns for that frame.
            var HILFr = this.m_HILSigInst.GetParents(EElementType.HILFrame)[0];
            var ECUFr = HILFr.GetParameter("ECUFrameRef").Value as IElement;
            return FrameParameterProvider.GetSendingECU(ECUFr);
        }
        #endregion

        #region GetHILSignalOrNMSignals()
        private IEnumerable<IElement> GetHILSignalOrNMSignals()
        {
            // For NM frames, one HiL signal is yielded per signal instance in this frame, so a
            // signal with several instances there appears more than once.
            if (this.m_IsNM)
            {
                foreach (IElement HILSigInst in this.m_HILSigInst.GetParents(EElementType.HILFrame)[0].GetChildren(EElementType.HILSignalInstance))
                {
                    yield return HILSigInst.GetParents(EElementType.HILSignal)[0];
                }
            }
            else
            {
                // For other frames, only this instance's own signal is searched.
                yield return this.m_HILSignal;
            }
        }
        #endregion

        #region CheckAliveCounterStartValue()
        /// <summary>
        /// Each alive-counter check combines the new value with the two values stored on this port
        /// and tests all three together.
        /// </summary>
        private void CheckAliveCounterStartValue(object startValue)
        {
            //get components and create decimals
            decimal start = CreateDecimal(startValue);
            // A null stored value makes CreateDecimal throw when it calls GetType, before any
            // check runs.
            decimal stop = CreateDecimal(this.GetAliveCounterStopValue());
            decimal step = CreateDecimal(this.GetAliveCounterStepValue());

            CheckAliveCounterValues(start, stop, step);
        }
        #endregion

        #region CheckAliveCounterStopValue()
        private void CheckAliveCounterStopValue(object stopValue)
        {
            //get components and create decimals
            decimal start = CreateDecimal(this.GetAliveCounterStartValue());
            decimal stop = CreateDecimal(stopValue);
            decimal step = CreateDecimal(this.GetAliveCounterStepValue());

            CheckAliveCounterValues(start, stop, step);
        }
        #endregion

        #region CheckAliveCounterStepValue()
        private void CheckAliveCounterStepValue(object stepValue)
        {
            //get components and create decimals
            decimal start = CreateDecimal(this.GetAliveCounterStartValue());
            decimal stop = CreateDecimal(this.GetAliveCounterStopValue());
            decimal step = CreateDecimal(stepValue);

            CheckAliveCounterValues(start, stop, step);
        }
        #endregion

        #region CheckAliveCounterValues()
        /// <summary>
        /// Requires stop at least start, step at least zero, and step no larger than stop minus
        /// start. For example, start 0, stop 15, step 1 passes. Start 0, stop 3, step 4 fails the
        /// last test, and start 5, stop 2 fails the first. A step of 0 passes.
        /// </summary>
        private static void CheckAliveCounterValues(decimal start, decimal stop, decimal step)
        {
            if (stop < start)
            {
                throw new ArgumentOutOfRangeException(null, Strings.AliveCounterStartStopError);
            }
            if (step < 0)
            {
                throw new ArgumentOutOfRangeException(null, Strings.NegativeAliveCounterStepError);
            }
            // With stop equal to start, only a step of 0 passes, since stop minus start is 0.
            if (stop - start < step)
            {
                throw new ArgumentOutOfRangeException(null, Strings.AliveCounterStepError);
            }
        }
        #endregion

        #region CreateDecimal()
        /// <summary>
        /// Converts a boxed number to decimal by its exact runtime type, because unboxing needs the
        /// exact type. short, ushort, sbyte and byte go through int since decimal has no
        /// constructors for them. Any other type throws ArgumentException.
        /// </summary>
        private static decimal CreateDecimal(object obj)
        {
            if (obj.GetType() == typeof(float))
            {
                return new decimal((float)obj);
            }
            if (obj.GetType() == typeof(double))
            {
                return new decimal((double)obj);
            }
            if (obj.GetType() == typeof(short))
            {
                return new decimal((int)(short)obj);
            }
            if (obj.GetType() == typeof(int))
            {
                return new decimal((int)obj);
            }
            if (obj.GetType() == typeof(long))
            {
                return new decimal((long)obj);
            }
            if (obj.GetType() == typeof(ushort))
            {
                return new decimal((int)(ushort)obj);
            }
            if (obj.GetType() == typeof(uint))
            {
                return new decimal((uint)obj);
            }
            if (obj.GetType() == typeof(ulong))
            {
                return new decimal((ulong)obj);
            }
            if (obj.GetType() == typeof(sbyte))
            {
                return new decimal((int)(sbyte)obj);
            }
            if (obj.GetType() == typeof(byte))
            {
                return new decimal((int)(byte)obj);
            }

            throw new ArgumentException();
        }
        #endregion

        #region GetAliveCounterStopValue()
        /// <summary>
        /// The stored alive-counter values are always read from this port, not from its siblings.
        /// </summary>
        private object GetAliveCounterStopValue()
        {
            return this.ElementParameterProvider.GetParameter<object>(this.m_HILPort, "AliveCounterStop");
        }
        #endregion

        #region GetAliveCounterStartValue()
        private object GetAliveCounterStartValue()
        {
            return this.ElementParameterProvider.GetParameter<object>(this.m_HILPort, "AliveCounterStart");
        }
        #endregion

        #region GetAliveCounterStepValue()
        private object GetAliveCounterStepValue()
        {
            return this.ElementParameterProvider.GetParameter<object>(this.m_HILPort, "AliveCounterIncrement");
        }
        #endregion
        #endregion

        #region IsBrowsable
        /// <summary>
        /// When a property has DirectionBrowsable, it is shown only when the port's direction
        /// matches. For example, CodedDefaultValue is shown only on send ports, and
        /// CodedInitialValue only on other ports. Properties without that attribute are left to the
        /// base class.
        /// </summary>
        protected override bool IsBrowsable(PropertyDescriptor PD)
        {
            var attr = PD.Attributes[typeof(DirectionBrowsableAttribute)] as DirectionBrowsableAttribute;
            if (attr != null)
            {
                return this.IsSending == attr.BrowsableIfSending;
            }
            return base.IsBrowsable(PD);
        }
        #endregion
        #region IsReadonly
        /// <summary>
        /// Only HILSignalInstanceSend counts as sending. Every other port type is treated as the
        /// receiving side.
        /// </summary>
        private bool IsSending
        {
            get
            {
                return this.m_HILPort.Type == EElementType.HILSignalInstanceSend;
            }
        }

        /// <summary>
        /// Applies the same frame test as the UsedForCRCCalculation getter: the direction-specific
        /// CRC parameter on the HiL frame must be non-null.
        /// </summary>
        private bool IsInCRCFrame
        {
            get
            {
                var ECUFrame = this.m_HILSigInst.GetParents(EElementType.HILFrame)[0];
                return ECUFrame.GetParameter(GetCrcCalculationEnabledParameterName()).Value != null;
            }
        }

        /// <summary>
        /// Maps an attribute's element type to the element that holds the parameter. Both port
        /// types map to m_HILPort whatever its actual type, so a property tagged
        /// HILSignalInstanceSend is checked on a receive port too. Other element types throw.
        /// </summary>
        private IElement GetParameterElement(DataModelReadOnlyAttribute dataModelReadOnly)
        {
            switch (dataModelReadOnly.ElementType)
            {
                case EElementType.HILSignalInstanceRecEvt:
                case EElementType.HILSignalInstanceSend:
                    return this.m_HILPort;
                case EElementType.HILSignal:
                    return this.m_HILSignal;
                default:
                    throw new ArgumentException("EElementType not defined");
            }
        }

        /// <summary>
        /// Properties with DataModelReadOnly are locked according to the data model's read-only
        /// state for their parameter.
        /// </summary>
        protected override bool IsReadOnly(PropertyDescriptor PD)
        {
            var attr = PD.Attributes[typeof(DataModelReadOnlyAttribute)] as DataModelReadOnlyAttribute;
            if (attr != null)
            {
                var element = this.GetParameterElement(attr);
                return this.IsParameterReadOnly(element, attr.ParameterName);
            }
            // UsedForCRCCalculation has no DataModelReadOnly attribute. It is locked only when the
            // frame has no CRC calculation for this direction and the instance's parameter is also
            // read-only.
            if (PD.Name.Equals("UsedForCRCCalculation"))
            {
                return !this.IsInCRCFrame && this.IsParameterReadOnly(this.m_HILSigInst, "IsUsedForCRCCalculation");
            }
            return base.IsReadOnly(PD);
        }
        #endregion
    }
}
