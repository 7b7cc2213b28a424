/*
 * Presents a signal instance in a property grid by drawing on four elements: the instance, its
 * first ECUSignal parent, that signal's first ECUCoding child, and a parent ECU passed in by the
 * caller. Most Coding entries read from the coding element. Default value, sending behavior,
 * calculation method and signal type come from the ECUSignal. Endianess and BitPosition come from
 * the instance, and ParentECUShortName from the parent ECU. Frames builds, on first read, one
 * FrameParameterProvider per distinct signal frame reachable from the instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Business;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    internal class SignalInstanceParameterProvider : DescribedElementParameterProvider
    {
        /// <summary>
        /// ECU whose ShortName is shown, and which is handed to every FrameParameterProvider built
        /// in CreateFrameArray.
        /// </summary>
        private IElement m_ParentECU;
        private IElement m_ECUSignal;
        /// <summary>
        /// Cache behind Frames. It is null until the first read and never reset afterwards, so
        /// frames linked later are not picked up by an existing instance.
        /// </summary>
        private FrameParameterProvider[] FrameArray;

        /// <summary>
        /// Protected, so subclasses can also read coding parameters.
        /// </summary>
        protected IElement m_ECUCoding;

        /// <summary>
        /// The base constructor gets the first ECUSignal parent as a second element, and the body
        /// looks the same parent up again. Both lookups take element [0], so the constructor needs
        /// at least one ECUSignal parent and, on it, at least one ECUCoding child.
        /// </summary>
        public SignalInstanceParameterProvider(IElement ECUSignalInstance, IElement ParentECU)
            : base(ECUSignalInstance, ECUSignalInstance.GetParents(EElementType.ECUSignal)[0])
        {
            m_ParentECU = ParentECU;
            FrameArray = null;
            m_ECUSignal = m_Element.GetParents(EElementType.ECUSignal)[0];
            // Only the first coding child is used, and every Coding getter reads from it.
            m_ECUCoding = m_ECUSignal.GetChildren(EElementType.ECUCoding)[0];
        }

        [Category("Frame Layout")]
        [Browsable(true)]
        public object UnitDisplayName
        {
            get
            {
                // Listed under Frame Layout, but it reads from the coding element like the Coding
                // entries.
                return GetParameter<object>(m_ECUCoding, "UnitDisplayName");
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object CodedDataType
        {
            get
            {
                return GetParameter<object>(m_ECUCoding, "CodedDataType");
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object CodedBitLength
        {
            get
            {
                return GetParameter<object>(m_ECUCoding, "CodedBitLength");
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object CodedMinValue
        {
            get
            {
                // The raw value is turned into text by
                // StringBuilderHelper.GetCurrentCultureString, so this entry shows a string rather
                // than the stored number. CodedMaxValue, CodedInvalidValue, PhysicalMinValue,
                // PhysicalMaxValue and DefaultValue are handled the same way.
                return StringBuilderHelper.GetCurrentCultureString(GetParameter<object>(m_ECUCoding, "CodedMinValue"));
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object CodedMaxValue
        {
            get
            {
                return StringBuilderHelper.GetCurrentCultureString(GetParameter<object>(m_ECUCoding, "CodedMaxValue"));
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object CodedInvalidValue
        {
            get
            {
                return StringBuilderHelper.GetCurrentCultureString(GetParameter<object>(m_ECUCoding, "CodedInvalidValue"));
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object CodedToPhysicalConversionType
        {
            get
            {
                // Property name and key differ: this reads CodedToPhysConversionType. Likewise
                // PhysicalInvalidValue reads PhysInvalidValue, DefaultValue reads
                // CodedDefaultValue and PhysicalDataTypeIsUsable reads IsPhysicalDataTypeUsable.
                return GetParameter<object>(m_ECUCoding, "CodedToPhysConversionType");
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object CodedMinValueIntervalType
        {
            get
            {
                return GetParameter<object>(m_ECUCoding, "CodedMinValueIntervalType");
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object CodedMaxValueIntervalType
        {
            get
            {
                return GetParameter<object>(m_ECUCoding, "CodedMaxValueIntervalType");
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object N0
        {
            get
            {
                return GetParameter<object>(m_ECUCoding, "N0");
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object N1
        {
            get
            {
                return GetParameter<object>(m_ECUCoding, "N1");
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object ArePhysicalMinMaxValuesDeduced
        {
            get
            {
                return GetParameter<object>(m_ECUCoding, "ArePhysicalMinMaxValuesDeduced");
            }
        }

        [Category("Frame Layout")]
        [Browsable(true)]
        public object Endianess
        {
            get
            {
                // Endianess and BitPosition use the single-argument overload, so they come from
                // the signal instance itself rather than from the coding or the signal.
                return GetParameter<object>("Endianess");
            }
        }

        [Category("Frame Layout")]
        [Browsable(true)]
        public object BitPosition
        {
            get
            {
                return GetParameter<object>("BitPosition");
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object PhysicalDataType
        {
            get
            {
                return GetParameter<object>(m_ECUCoding, "PhysicalDataType");
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object PhysicalMinValue
        {
            get
            {
                return StringBuilderHelper.GetCurrentCultureString(GetParameter<object>(m_ECUCoding, "PhysicalMinValue"));
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object PhysicalMaxValue
        {
            get
            {
                return StringBuilderHelper.GetCurrentCultureString(GetParameter<object>(m_ECUCoding, "PhysicalMaxValue"));
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object PhysicalInvalidValue
        {
            get
            {
                return GetParameter<object>(m_ECUCoding, "PhysInvalidValue");
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object PhysicalMinValueIntervalType
        {
            get
            {
                return StringBuilderHelper.GetCurrentCultureString(GetParameter<object>(m_ECUCoding, "PhysicalMinValueIntervalType"));
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object PhysicalMaxValueIntervalType
        {
            get
            {
                return GetParameter<object>(m_ECUCoding, "PhysicalMaxValueIntervalType");
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object IsPhysicalDataTypeDeduced
        {
            get
            {
                return GetParameter<object>(m_ECUCoding, "IsPhysicalDataTypeDeduced");
            }
        }

        [Category("Frame Layout")]
        [Browsable(true)]
        public object ParentECUShortName
        {
            get
            {
                // Reads ShortName from the ECU passed to the constructor, not from any parent
                // found through the signal.
                return GetParameter<object>(m_ParentECU, "ShortName");
            }
        }

        [Category("Frame Layout")]
        [Browsable(true)]
        [TypeConverter(typeof(DictionaryConverter))]
        public FrameParameterProvider[] Frames
        {
            get
            {
                // Built on the first read and then reused; see FrameArray.
                if (FrameArray == null)
                {
                    FrameArray = CreateFrameArray();
                }
                return FrameArray;
            }
        }

        [Category("Configurable")]
        [Browsable(true)]
        public object PhysicalDataTypeIsUsable
        {
            get
            {
                return GetParameter<object>(m_ECUCoding, "IsPhysicalDataTypeUsable");
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public object DefaultValue
        {
            get
            {
                // Read from the ECUSignal rather than the coding element, and formatted like the
                // coded minimum and maximum values.
                return StringBuilderHelper.GetCurrentCultureString(GetParameter<object>(m_ECUSignal, "CodedDefaultValue"));
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        [TypeConverter(typeof(DictionaryConverter))]
        public IDictionary<ESystemState, EECUSendingBehavior> SendingBehavior
        {
            get
            {
                return GetParameter<IDictionary<ESystemState, EECUSendingBehavior>>(m_ECUSignal, "ECUSendingBehavior");
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public string CalculationMethod
        {
            get
            {
                return GetParameter<string>(m_ECUSignal, "SignalCalculationMethod");
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        public ESignalType? SignalType
        {
            get
            {
                return GetParameter<ESignalType?>(m_ECUSignal, "SignalType");
            }
        }

        [Category("Coding")]
        [Browsable(true)]
        [TypeConverter(typeof(DictionaryConverter))]
        public IDictionary<string, string> CalculationMethodAttributes
        {
            get
            {
                return GetParameter<IDictionary<string, string>>(m_ECUSignal, "SignalCalculationMethodAttributes");
            }
        }

        /// <summary>
        /// Not browsable and internal, so the grid never shows it and only code in this assembly
        /// can read it. The parameter is read as bool.
        /// </summary>
        [Browsable(false)]
        internal bool InvalidValueCorrectness
        {
            get
            {
                return GetParameter<bool>(m_ECUCoding, "InvalidValueCorrectness");
            }
        }

        /// <summary>
        /// Walks every ECUSignal parent of the instance, not only the first one used elsewhere. For
        /// each of its ECUSignalInSigFrame children it takes the child's first ECUSigFrame parent.
        /// Frames are keyed by Id, so a frame reached through several links gets one provider.
        /// Example: two links to frame A and one to frame B yield two providers.
        /// </summary>
        private FrameParameterProvider[] CreateFrameArray()
        {
            IDictionary<string, FrameParameterProvider> ReturnDictionary = new Dictionary<string, FrameParameterProvider>();
            IElement SignalFrame;
            foreach (IElement ECUSignal in m_Element.GetParents(EElementType.ECUSignal))
            {
                foreach (IElement ECUSignalInSigFrame in ECUSignal.GetChildren(EElementType.ECUSignalInSigFrame))
                {
                    SignalFrame = ECUSignalInSigFrame.GetParents(EElementType.ECUSigFrame)[0];
                    // A repeated Id is skipped, which keeps the provider created for its first
                    // occurrence.
                    if (!ReturnDictionary.ContainsKey(SignalFrame.Id))
                    {
                        ReturnDictionary.Add(SignalFrame.Id, new FrameParameterProvider(SignalFrame, m_ParentECU));
                    }
                }
            }

            FrameParameterProvider[] ReturnArray = new FrameParameterProvider[ReturnDictionary.Count];
            // Array order follows the dictionary's enumeration of Values, which
            // Dictionary<TKey,TValue> does not guarantee to match insertion order.
            ReturnDictionary.Values.CopyTo(ReturnArray, 0);

            return ReturnArray;
        }
    }
}
