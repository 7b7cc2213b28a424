using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;

using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.Common.HelperUtility;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// Provides FlexRay <see cref="torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement"/> parameters for a <see cref="System.Windows.Forms.PropertyGrid"/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class SubframeParameterProvider : DescribedElementParameterProvider
    {
        #region Class members

        private CyclicTiming m_CyclicTiming;
        private EventControlledTiming m_EventControlledTiming;

        #endregion


        /// <summary>
        /// Initializes a new instance of the <see cref="SubframeParameterProvider"/> class.
        /// </summary>
        /// <param name="Subframe">The subframe.</param>
        public SubframeParameterProvider(torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement Subframe)
            : base(Subframe)
        {
            // Each timing object is built first and then dropped when its key parameter is null.
            // The grid then shows no empty timing node for a subframe that lacks that timing type.
            m_CyclicTiming = new CyclicTiming(Subframe);
            if (m_CyclicTiming.RepeatingTimeRange == null)
            {
                m_CyclicTiming = null;
            }

            // The rule is the same as for the cyclic timing, with the debounce time range as the
            // key value.
            m_EventControlledTiming = new EventControlledTiming(Subframe);
            if (m_EventControlledTiming.DebounceTimeRange == null)
            {
                m_EventControlledTiming = null;
            }
        }

        #region Get ECU Properties

        /// <summary>
        /// Gets the subframe switch code.
        /// </summary>
        /// <value>The switch code.</value>
        [Category("Subframe"), Browsable(true)]
        public object SwitchCode
        {
            get
            {
                return GetParameter<object>("SwitchCode");
            }
        }

        /// <summary>
        /// Gets the Endianess of the subframe
        /// </summary>
        /// <value><see cref="EEndianess"/> normally <code>Intel</code> </value>
        [Category("Frame Layout"), Browsable(true)]
        public object Endianess
        {
            get
            {
                return GetParameter<object>("Endianess");
            }
        }

        /// <summary>
        /// Gets the bit position of the subframe.
        /// </summary>
        /// <value>The bit position.</value>
        [Category("Frame Layout"), Browsable(true)]
        public object BitPosition
        {
            get
            {
                return GetParameter<object>("BitPosition");
            }
        }

        /// <summary>
        /// Gets the bit positions of the subframe.
        /// </summary>
        /// <value>The bit positions.</value>
        [Category("Frame Layout"), Browsable(true)]
        public uint[] BitPositions
        {
            get
            {
                // This property is only browsable when BitPosition is an IEnumerable<uint>.
                // Calling it otherwise passes null to the List constructor, which throws
                // ArgumentNullException.
                List<UInt32> list = new List<UInt32>(BitPosition as IEnumerable<uint>);
                return list.ToArray();
            }
        }

        /// <summary>
        /// Gets the subframe length.
        /// </summary>
        /// <value>The length.</value>
        [Category("Subframe"), Browsable(true)]
        public object Length
        {
            get
            {
                return GetParameter<object>("Length");
            }
        }

        /// <summary>
        /// Gets the subframe lengths.
        /// </summary>
        /// <value>The lengths.</value>
        [Category("Subframe"), Browsable(true)]
        public object Lengths
        {
            get
            {
                // The rule for Length is the same as for BitPosition. The array copy lets the grid
                // show each value as its own item.
                List<UInt32> list = new List<UInt32>(Length as IEnumerable<uint>);
                return list.ToArray();
            }
        }
        #endregion

        #region Properties for CommunicationElements

        /// <summary>
        /// Gets the cyclic timing.
        /// </summary>
        /// <value>The cyclic timing.</value>
        [Category("Timing Types"), Browsable(true)]
        public CyclicTiming CyclicTiming
        {
            get
            {
                return m_CyclicTiming;
            }
        }

        /// <summary>
        /// Gets the event controlled timing.
        /// </summary>
        /// <value>The event controlled timing.</value>
        [Category("Timing Types"), Browsable(true)]
        public EventControlledTiming EventControlledTiming
        {
            get
            {
                return m_EventControlledTiming;
            }
        }

        /// <summary>
        /// Gets the type of the subframe triggering.
        /// </summary>
        /// <value>The type of the subframe triggering.</value>
        [Category("Timing Types"), Browsable(true)]
        public object SubframeTriggeringType
        {
            get
            {
                return FrameParameterProvider.GetFrameTriggeringTypeString(m_Element);
            }
        }

        /// <summary>
        /// Gets the type of the subframe.
        /// </summary>
        /// <value>The type of the subframe.</value>
        [Category("Subframe"), Browsable(true)]
        public object SubPDUType
        {
            get
            {
                return GetParameter<object>("SubPDUType");
            }
        }
        #endregion


        /// <summary>
        /// Gets a value indicating whether the specified PD name is browsable.
        /// </summary>
        /// <param name="PD">The property descriptor.</param>
        /// <returns>
        /// 	<c>true</c> if the property is browsable; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsBrowsable(PropertyDescriptor PD)
        {
            // BitPosition
            if (PD.Name.Equals("BitPositions"))
            {
                // BitPosition and BitPositions are mutually exclusive: exactly one is shown,
                // depending on whether the parameter holds a single value or a collection.
                return (BitPosition is IEnumerable<uint>);
            }
            else if (PD.Name.Equals("BitPosition"))
            {
                return !(BitPosition is IEnumerable<uint>);
            }
            // Length
            else if (PD.Name.Equals("Lengths"))
            {
                // Length and Lengths follow the same exclusive rule.
                return (Length is IEnumerable<uint>);
            }
            else if (PD.Name.Equals("Length"))
            {
                return !(Length is IEnumerable<uint>);
            }
            else
            {
                return base.IsBrowsable(PD);
            }
        }
    }

    /// <summary>
    /// Integrates the <see cref="DiagnosticAddress"/>class of the node Data Model into the GUI.
    /// </summary>
    /// 
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class ECUDiagnosticAddress : ElementParameterProvider
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ECUDiagnosticAddress"/> class.
        /// </summary>
        /// <param name="DA">The DA.</param>
        public ECUDiagnosticAddress(IElement DA) : base(DA) { }

        /// <summary>
        /// Short name of the Diagnostic address configuration element.
        /// </summary>
        [Browsable(true)]
        public object ShortName
        {
            get
            {
                return GetParameter<object>("ShortName");
            }
        }

        /// <summary>
        /// Return the type of Diagnostic address configuration element.
        /// </summary>
        [Browsable(true)]
        public object DiagnosticAddressType
        {
            get
            {
                return GetParameter<object>("DiagnosticAddressType");
            }
        }
        
        /// <summary>
        /// Returns the Diagnostic address of the configuration element.
        /// </summary>
        [Browsable(true)]
        public object DiagnosticAddress
        {
            get
            {
                return GetParameter<object>("DiagnosticAddress");
            }
        }
        /// <summary>
        /// To support formatting when producing comma-delimited lists.    
        /// </summary>
        /// <returns>Short name of the diagnostic address configuration element.</returns>
        public override string ToString()
        {
            // An element without a short name yields an empty string rather than null, so list
            // formatting never prints the text "null". A non-string ShortName would throw on the
            // cast.
            if (this.ShortName == null)
            {
                return "";
            }
            else
            {
                return (string)this.ShortName;
            }
        }
    }


    /// <summary>
    /// Provides FlexRay <see cref="torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement"/> parameters for a <see cref="System.Windows.Forms.PropertyGrid"/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class AbsoluteScheduledTiming : ElementParameterProvider, IComparable<AbsoluteScheduledTiming>, IComparable
    {
        private IElement ecuFrame;

        /// <summary>
        /// Initializes a new instance of the <see cref="AbsoluteScheduledTiming"/> class.
        /// </summary>
        /// <param name="ecuFrame">The frame. Normally a parent of <paramref name="absoluteScheduledTimingOwner"/>.</param>
        /// <param name="absoluteScheduledTimingOwner">The AbsoluteScheduledTiming owner.</param>
        public AbsoluteScheduledTiming(IElement ecuFrame, IElement absoluteScheduledTimingOwner)
            : base(absoluteScheduledTimingOwner)
        {
            this.ecuFrame = ecuFrame;
        }

        #region Get ECU/Bus/Cluster Properties

        /// <summary>
        /// Gets the base cycle.
        /// </summary>
        /// <value>The base cycle.</value>
        [Browsable(true)]
        public object BaseCycle
        {
            get
            {
                return GetParameter<object>("BaseCycle");
            }
        }

        /// <summary>
        /// Gets the cycle repetition.
        /// </summary>
        /// <value>The cycle repetition.</value>
        [Browsable(true)]
        public object CycleRepetition
        {
            get
            {
                return GetParameter<object>("CycleRepetition");
            }
        }
        
        /// <summary>
        /// Gets the slot ID.
        /// </summary>
        /// <value>The slot ID.</value>
        [Browsable(true)]
        public object SlotID
        {
            get
            {
                // The slot ID and the offset are read from the frame, not from the timing owner
                // passed to the base constructor.
                return ElementParameterProvider.GetParameter<object>(ecuFrame, "SlotId");
            }
        }

        /// <summary>
        /// Gets the offset.
        /// </summary>
        /// <value>The offset.</value>
        [Browsable(true)]
        public object Offset
        {
            get
            {
                return ElementParameterProvider.GetParameter<object>(ecuFrame, "Offset");
            }
        }

        
        /// <summary>
        /// Gets the position of the PDU in the Frame.
        /// </summary>
        [Browsable(true)]
        public object PDUPosition
        {
            get
            {
                // This existence check comes first, so the property reports null instead of
                // reading a parameter the owner lacks. IsBrowsable relies on that null to hide the
                // property.
                if (!IsParameterExist("PDUPosition"))
                    return null;

                return GetParameter<object>("PDUPosition");
            }
        }

        /// <summary>
        /// Gets the position of the bit that contains the information about PDU update bit of the Frame.
        /// </summary>
        [Browsable(true)]
        public object PDUUpdateBitPosition
        {
            get
            {
                if (!IsParameterExist("PDUUpdateBitPosition"))
                    return null;

                return GetParameter<object>("PDUUpdateBitPosition");
            }
        }
        #endregion

        #region IElement and TypeConverter members

        /// <summary>
        /// Gets a combined string of the types of this instances. Usefull for small displays like Grids.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder StrBld = new StringBuilder(40);
            // Each Append writes "label:value; " and skips null values. For example BC 1, CR 4 and
            // SID 12 give "BC:1; CR:4; SID:12; ", which is trimmed to "BC:1; CR:4; SID:12".
            StringBuilderHelper.Append(StrBld, "BC:", BaseCycle);
            StringBuilderHelper.Append(StrBld, "CR:", CycleRepetition);
            StringBuilderHelper.Append(StrBld, "SID:", SlotID);
            // The offset is shown only for startup frames. IsBrowsable applies the same test to
            // the Offset property.
            if (ElementParameterProvider.GetParameter<EFrameTriggeringType>(ecuFrame, "FrameTriggeringType") == EFrameTriggeringType.StartupFrame)
                StringBuilderHelper.Append(StrBld, "OFF:", Offset);

            // remove last two chars
            StrBld.Length -= 2;

            return StrBld.ToString();
        }

        /// <summary>
        /// Determines whether the specified property descriptor is browsable.
        /// </summary>
        /// <param name="PD"></param>
        /// <returns>
        /// 	<c>true</c> if the specified property descriptor is browsable; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsBrowsable(PropertyDescriptor PD)
        {
            // Offset is hidden unless the frame is a startup frame. The PDU properties are hidden
            // when their parameters are absent.
            if (PD.Name.Equals("Offset"))
                return (ElementParameterProvider.GetParameter<EFrameTriggeringType>(ecuFrame, "FrameTriggeringType") == EFrameTriggeringType.StartupFrame);
            else if (PD.Name.Equals("PDUPosition"))
                return (PDUPosition != null);
            else if (PD.Name.Equals("PDUUpdateBitPosition"))
                return (PDUUpdateBitPosition != null);

            return base.IsBrowsable(PD);
        }

        #endregion

        #region IComparable<AbsoluteScheduledTiming> and IComparable members

        /// <summary>
        /// Compares the current instance with another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this instance.</param>
        /// <returns>
        /// A 32-bit signed integer that indicates the relative order of the objects being compared. The return value has these meanings: Value Meaning Less than zero This instance is less than obj. Zero This instance is equal to obj. Greater than zero This instance is greater than obj.
        /// </returns>
        public int CompareTo(AbsoluteScheduledTiming other)
        {
            // The ordering is by SlotID, then BaseCycle, then CycleRepetition, then PDUPosition.
            // The unboxing casts throw InvalidCastException unless each value is boxed as an int.
            int a = (int)SlotID;
            int b = (int)other.SlotID;

            if (a == b)
            {
                a = (int)BaseCycle;
                b = (int)other.BaseCycle;

                if (a == b)
                {
                    a = (int)CycleRepetition;
                    b = (int)other.CycleRepetition;

                    if (a == b)
                    {
                        // If either PDU position is null, a and b are still equal here, so the
                        // method returns 0. The UInt16 difference cannot overflow an int; for
                        // example 3 - 10 gives -7.
                        object a1 = PDUPosition;
                        object b1 = other.PDUPosition;
                        if (a1 != null && b1 != null)
                            return ((UInt16)a1 - (UInt16)b1);
                    }
                }
            }

            return a.CompareTo(b);
        }

        /// <summary>
        /// Compares the current instance with another object of the same type.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that indicates the relative order of the objects being compared. The return value has these meanings: Value Meaning Less than zero This instance is less than obj. Zero This instance is equal to obj. Greater than zero This instance is greater than obj.
        /// </returns>
        /// <param name="obj">An object to compare with this instance.</param>
        int IComparable.CompareTo(object obj)
        {
            // Any non-AbsoluteScheduledTiming object, including null, sorts before this instance.
            AbsoluteScheduledTiming Other = obj as AbsoluteScheduledTiming;
            if (Other != null)
                return CompareTo(Other);
            else
                return 1;
        }

        #endregion
    }

    /// <summary>
    /// Provides FlexRay <see cref="torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement"/> parameters for a <see cref="System.Windows.Forms.PropertyGrid"/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class CyclicTiming : ElementParameterProvider
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CyclicTiming"/> class.
        /// </summary>
        /// <param name="ECUFrame">The frame.</param>
        public CyclicTiming(IElement ECUFrame) : base(ECUFrame) { }

        #region Get ECU/Bus/Cluster Properties

        /// <summary>
        /// Gets the repeating time range.
        /// </summary>
        /// <value>The repeating time range.</value>
        [Browsable(true)]
        public object RepeatingTimeRange
        {
            get
            {
                // Values are formatted with CurrentUICulture for display. A null parameter stays
                // null, which the SubframeParameterProvider constructor uses to drop this timing.
                return StringBuilderHelper.GetCurrentCultureString(GetParameter<object>("RepeatingTimeRange"));
            }
        }

        /// <summary>
        /// Gets the min value of the repeating time range tolerance.
        /// </summary>
        /// <value>The repeating time range min tolerance.</value>
        [Browsable(true)]
        public object RepeatingTimeRangeMinTolerance
        {
            get
            {
                return StringBuilderHelper.GetCurrentCultureString(GetParameter<object>("RepeatingTimeRangeToleranceMinValue"));
            }
        }

        /// <summary>
        /// Gets the max value of the repeating time range tolerance.
        /// </summary>
        /// <value>The repeating time range max tolerance.</value>
        [Browsable(true)]
        public object RepeatingTimeRangeMaxTolerance
        {
            get
            {
                return StringBuilderHelper.GetCurrentCultureString(GetParameter<object>("RepeatingTimeRangeToleranceMaxValue"));
            }
        }

        #endregion

        #region Object overrides

        /// <summary>
        /// Gets a combined string of the types of this instances. Usefull for small displays like Grids.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder StrBld = new StringBuilder(40);
            StringBuilderHelper.Append(StrBld, "RT:", RepeatingTimeRange);
            StringBuilderHelper.Append(StrBld, "RTMIN:", RepeatingTimeRangeMinTolerance);
            StringBuilderHelper.Append(StrBld, "RTMAX:", RepeatingTimeRangeMaxTolerance);

            // remove last two chars
            StrBld.Length -= 2;

            return StrBld.ToString();
        } 

        #endregion
    }

    /// <summary>
    /// Provides FlexRay <see cref="torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement"/> parameters for a <see cref="System.Windows.Forms.PropertyGrid"/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class EventControlledTiming : ElementParameterProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventControlledTiming"/> class.
        /// </summary>
        public EventControlledTiming(IElement ECUFrame)
            : base(ECUFrame)
        {
        }

        #region Get ECU/Bus/Cluster Properties

        /// <summary>
        /// Gets the debounce time range.
        /// </summary>
        /// <value>The debounce time range.</value>
        [Browsable(true)]
        public object DebounceTimeRange
        {
            get
            {
                return StringBuilderHelper.GetCurrentCultureString(GetParameter<object>("DebounceTimeRange"));
            }
        }

        /// <summary>
        /// Gets the min value of the debounce time range tolerance.
        /// </summary>
        /// <value>The debounce time range min tolerance.</value>
        [Browsable(true)]
        public object DebounceTimeRangeMinTolerance
        {
            get
            {
                return StringBuilderHelper.GetCurrentCultureString(GetParameter<object>("DebounceTimeRangeToleranceMinValue"));
            }
        }

        /// <summary>
        /// Gets the max value of the debounce time range tolerance.
        /// </summary>
        /// <value>The debounce time range max tolerance.</value>
        [Browsable(true)]
        public object DebounceTimeRangeMaxTolerance
        {
            get
            {
                return StringBuilderHelper.GetCurrentCultureString(GetParameter<object>("DebounceTimeRangeToleranceMaxValue"));
            }
        }

        #endregion

        #region Object overrides

        /// <summary>
        /// Gets a combined string of the types of this instances. Usefull for small displays like Grids.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder StrBld = new StringBuilder(40);
            StringBuilderHelper.Append(StrBld, "DT:", DebounceTimeRange);
            StringBuilderHelper.Append(StrBld, "DTMIN:", DebounceTimeRangeMinTolerance);
            StringBuilderHelper.Append(StrBld, "DTMAX:", DebounceTimeRangeMaxTolerance);

            // remove last two chars
            StrBld.Length -= 2;

            return StrBld.ToString();
        } 

        #endregion
    }

    /// <summary>
    /// Helper methods for building culture dependent display strings.
    /// </summary>
    internal class StringBuilderHelper
    {
        /// <summary>
        /// Appends the specified StrBld.
        /// </summary>
        /// <param name="StrBld">The StrBld.</param>
        /// <param name="Text">The text.</param>
        /// <param name="Object">The object.</param>
        public static void Append(StringBuilder StrBld, string Text, object Object)
        {
            // A null object contributes nothing, not even its label. Callers that trim two
            // characters depend on at least one value being appended.
            if (Object != null)
                StrBld.AppendFormat(CultureInfo.CurrentUICulture, "{0}{1}; ", Text, Object);
        }

        /// <summary>
        /// A null input returns null, not an empty string, so callers can still test for a missing
        /// parameter.
        /// </summary>
        public static string GetCurrentCultureString(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            else
            {
                return string.Format(CultureInfo.CurrentUICulture, "{0}", obj);
            }
        }
    }

    /// <summary>
    /// Integrates the <see cref="Multiplexer"/>class of the node Data Model into the GUI.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class Multiplexer : ElementParameterProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Multiplexer"/> class.
        /// </summary>
        /// <param name="MP">The Multipelxer.</param>
        public Multiplexer(IElement MP) : base(MP) { }

        /// <summary>
        /// Gets the short name property of the Multiplexer
        /// </summary>
        /// <value>The short name.</value>
        [Browsable(true)]
        public object ShortName
        {
            get
            {
                return GetParameter<object>("ShortName");
            }
        }

        /// <summary>
        /// Gets the Endianess of the Multiplexer
        /// </summary>
        /// <value><see cref="EEndianess"/> normally <code>Intel</code> </value>
        [Browsable(true)]
        public object Endianess
        {
            get
            {
                return GetParameter<object>("Endianess");
            }
        }

        /// <summary>
        /// Gets the bit position of the Multiplexer.
        /// </summary>
        /// <value>The bit position.</value>
        [Browsable(true)]
        public object BitPosition
        {
            get
            {
                return GetParameter<object>("BitPosition");
            }
        }

        /// <summary>
        /// Gets the length of the Multiplexer.
        /// </summary>
        /// <value>The length.</value>
        [Browsable(true)]
        public object Length
        {
            get
            {
                return GetParameter<object>("Length");
            }
        }


        /// <summary>
        /// Gets the dynamic segment bit positions.
        /// </summary>
        /// <value>The dynamic segment bit positions.</value>
        [Browsable(true),
        TypeConverter(typeof(DictionaryConverter))]
        public object DynamicSegmentBitPositions
        {
            get
            {
                return GetParameter<object>("DynamicSegmentBitPositions");
            }
        }

        /// <summary>
        /// Gets the dynamic segment endianesses.
        /// </summary>
        /// <value>The dynamic segment Endianesses.</value>
        [Browsable(true),
        TypeConverter(typeof(DictionaryConverter))]
        public object DynamicSegmentEndianesses
        {
            get
            {
                return GetParameter<object>("DynamicSegmentEndianesses");
            }
        }

        /// <summary>
        /// Gets the dynamic segment lengths.
        /// </summary>
        /// <value>The dynamic segment lengths.</value>
        [Browsable(true),
        TypeConverter(typeof(DictionaryConverter))]
        public object DynamicSegmentLengths
        {
            get
            {
                return GetParameter<object>("DynamicSegmentLengths");
            }
        }

        /// <summary>
        /// Gets the static segment bit positions.
        /// </summary>
        /// <value>The static segment bit positions.</value>
        [Browsable(true),
        TypeConverter(typeof(DictionaryConverter))]
        public object StaticSegmentBitPositions
        {
            get
            {
                return GetParameter<object>("StaticSegmentBitPositions");
            }
        }

        /// <summary>
        /// Gets the static segment endianesses.
        /// </summary>
        /// <value>The static segment endianesses.</value>
        [Browsable(true),
        TypeConverter(typeof(DictionaryConverter))]
        public object StaticSegmentEndianesses
        {
            get

            {
                return GetParameter<object>("StaticSegmentEndianesses");
            }
        }

        /// <summary>
        /// Gets the static segment lengths.
        /// </summary>
        /// <value>The static segment lengths.</value>
        [Browsable(true),
        TypeConverter(typeof(DictionaryConverter))]
        public object StaticSegmentLengths
        {
            get
            {
                return GetParameter<object>("StaticSegmentLengths");
            }
        }

        /// <summary>
        /// To support formatting when producing comma-delimited lists.    
        /// </summary>
        /// <returns>Short name of the multiplexer element.</returns>
        public override string ToString()
        {
            // Unlike ECUDiagnosticAddress, this override does not map a missing name to an empty
            // string.
            return GetParameter<string>("ShortName");
        }
    }
}
