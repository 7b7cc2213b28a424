using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using System;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Signal
{
    /// <summary>
    /// This is the ParameterProvider class for ECUSignalInstance.
    /// </summary>
    public class SignalInstanceParameterProvider : DescribedElementParameterProvider
    {
        /// <summary>
        /// Built on first read of Frames and kept for the life of this provider, so frame links
        /// changed later are not picked up until a new provider is created.
        /// </summary>
        FrameParameterProvider[] frameArray;
        EChannelPosition channel;

        /// <summary>
        /// Coding element of the parent signal; all "Coding" properties read from it, while
        /// frame-layout values read from the signal instance itself.
        /// </summary>
        protected IObjectBase ECUCoding;
        IObjectBase parentECU, ECUSignal;
        IParameterAccess parameterAccess;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ECUSignalInstance">
        /// signal instance
        /// </param>
        /// <param name="parentECU">
        /// parent
        /// </param>
        /// <param name="channel">
        /// ch
        /// </param>
        /// <param name="parameterAccess">
        /// pa
        /// </param>
        public SignalInstanceParameterProvider(IObjectBase ECUSignalInstance, IObjectBase parentECU, EChannelPosition channel, IParameterAccess parameterAccess)
            : base(ECUSignalInstance, GetElementIfPossible(ECUSignalInstance), parameterAccess)
        {
            // frameArray starts null so CreateFrameArray runs lazily on the first Frames read
            // rather than during construction.
            this.parentECU = parentECU;
            this.frameArray = null;

            // Get the associated EcuSignal through the signal instance
            ECUSignal = GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Relations.IsChildOfKMatrixSignal.Children(ECUElement).First();
            // First() likewise throws when the signal has no coding, so a signal without coding
            // cannot be shown by this provider.
            ECUCoding = GlobalAccessor.BDASHelper.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(ECUSignal).First();

            this.channel = channel;
            this.parameterAccess = parameterAccess;
        }

        /// <summary>
        /// If the parameter element is a Signal's TX,RX or MON Instance gets the parent Signal otherwise returns the parameter element
        /// </summary>
        /// <param name="element">Signal Instance</param>
        /// <returns>TX,RX or MON Instances of the Signals</returns>
        private static IObjectBase GetElementIfPossible(IObjectBase element)
        {
            // A null element is passed through unchanged instead of being looked up.
            if (null != element)
            {
                // Try to reach the signal (e.g from signal instance)
                element = GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Relations.IsChildOfKMatrixSignal.Children(element).FirstOrDefault();
            }

            // The result is the parent signal, not the instance, so the base class describes the
            // signal while ECUElement here still refers to the instance.
            return element;
        }

        /// <summary>
        /// Shortened-Accessor for IEcuSignalCodingData
        /// </summary>
        private torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixCodingData SignalCodingData
        {
            get
            {
                return GlobalAccessor.BDASHelper.KMatrixCodingIfc.Data;
            }
        }

        /// <summary>
        /// Shortened-Accessor for IEcuSignalData
        /// </summary>
        private torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixSignalData SignalSignalData
        {
            get
            {
                return GlobalAccessor.BDASHelper.KMatrixSignalIfc.Data;
            }
        }

        #region Properties

        /// <summary>
        /// Gets the unit of the given signal instance at the troubled position in message
        /// (Kennziffer)
        /// </summary>
        [Category("Frame Layout")]
        [Browsable(true)]
        public object UnitDisplayName
        {
            get
            {
                return ParameterAccess.GetParameter<string>(ECUCoding, SignalCodingData.UnitDisplayName);
            }
        }

        /// <summary>
        /// Gets the information about physical data type of signals.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object CodedDataType
        {
            get
            {
                return ParameterAccess.GetParameter<EDataTypes?>(ECUCoding, SignalCodingData.CodedDataType);
            }
        }

        /// <summary>
        /// Gets the number of bits that are saved in the coded value if data type is physical-integer.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object CodedBitLength
        {
            get
            {
                return ParameterAccess.GetParameter<uint?>(ECUCoding, SignalCodingData.CodedBitLength);
            }
        }

        /// <summary>
        /// Gets the minimum value of the physical decoded message value.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object CodedMinValue
        {
            get
            {
                var value = ParameterAccess.GetParameter<object>(ECUCoding, SignalCodingData.CodedMinValue);
                // Formatted with the current culture so the grid shows the decimal separator the
                // user expects, for example "1,5" instead of "1.5" under a German culture.
                return Helper.GetCurrentCultureString(value);
            }
        }

        /// <summary>
        /// Gets the maximum value of the physical decoded message.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object CodedMaxValue
        {
            get
            {
                var value = ParameterAccess.GetParameter<object>(ECUCoding, SignalCodingData.CodedMaxValue);
                return Helper.GetCurrentCultureString(value);
            }
        }

        /// <summary>
        /// Gets the invalid coded value of the message.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object CodedInvalidValue
        {
            get
            {
                var value = ParameterAccess.GetParameter<object>(ECUCoding, SignalCodingData.CodedInvalidValue);
                return Helper.GetCurrentCultureString(value);
            }
        }

        /// <summary>
        /// Gets the type of the decoding function.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object CodedToPhysicalConversionType
        {
            get
            {
                return ParameterAccess.GetParameter<ECodedToPhysConversionType?>(ECUCoding, SignalCodingData.CodedToPhysConversionType);
            }
        }

        /// <summary>
        /// Gets the interval type of the minimum coded value to verify the coded value.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object CodedMinValueIntervalType
        {
            get
            {
                return ParameterAccess.GetParameter<EIntervalType?>(ECUCoding, SignalCodingData.CodedMinValueIntervalType);
            }
        }

        /// <summary>
        /// Gets the interval type of the maximum coded value to verify the coded value.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object CodedMaxValueIntervalType
        {
            get
            {
                return ParameterAccess.GetParameter<EIntervalType?>(ECUCoding, SignalCodingData.CodedMaxValueIntervalType);
            }
        }

        /// <summary>
        /// Gets the N0 numerator.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object N0
        {
            get
            {
                return ParameterAccess.GetParameter<string>(ECUCoding, SignalCodingData.N0);
            }
        }

        /// <summary>
        /// Gets the N1 denomerator.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object N1
        {
            get
            {
                return ParameterAccess.GetParameter<string>(ECUCoding, SignalCodingData.N1);
            }
        }

        /// <summary>
        /// Gets the boolean value if the physical minimum value is deduced from the coded minimum value of the N0 and N1 numerator.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object IsPhysicalMinValueDeduced
        {
            get
            {
                return ParameterAccess.GetParameter<bool?>(ECUCoding, SignalCodingData.IsPhysicalMinValueDeduced);
            }
        }

        /// <summary>
        /// Gets the boolean value if the physical maximum value is deduced from the coded maximum value of the N0 and N1 numerator.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object IsPhysicalMaxValueDeduced
        {
            get
            {
                return ParameterAccess.GetParameter<bool?>(ECUCoding, SignalCodingData.IsPhysicalMaxValueDeduced);
            }
        }

        /// <summary>
        /// Gets the boolean value if the coded minimum value is deduced from the physical minimum value of the N0 and N1 numerator.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object IsCodedMinValueDeduced
        {
            get
            {
                return ParameterAccess.GetParameter<bool?>(ECUCoding, SignalCodingData.IsCodedMinValueDeduced);
            }
        }

        /// <summary>
        /// Gets the boolean value if the coded maximum value is deduced from the physical maximum value of the N0 and N1 numerator.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object IsCodedMaxValueDeduced
        {
            get
            {
                return ParameterAccess.GetParameter<bool?>(ECUCoding, SignalCodingData.IsCodedMaxValueDeduced);
            }
        }

        /// <summary>
        /// Gets the endianess (big or little) of the signal instance at the troubled position in the message.
        /// </summary>
        [Category("Frame Layout")]
        [Browsable(true)]
        public object Endianess
        {
            get
            {
                // Endianess, bit position and update bit are stored per signal instance, not per
                // coding, because one signal can sit at different places in different frames.
                return ParameterAccess.GetParameter<EEndianessType?>(ECUElement, GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Data.Endianess);
            }
        }

        /// <summary>
        /// Gets the bit position of the signal instance at the troubled position in the message.
        /// </summary>
        [Category("Frame Layout")]
        [Browsable(true)]
        public object BitPosition
        {
            get
            {
                return ParameterAccess.GetParameter<uint?>(ECUElement, GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Data.BitPosition);
            }
        }

        /// <summary>
        /// Gets the "SignalUpdateBit" of the signal instances.
        /// </summary>
        [Category("Frame Layout")]
        [Browsable(true)]
        public object SignalUpdateBit
        {
            get
            {
                // Read as short? because -1 is used as a marker value for an unset update bit.
                object updateBitPos = ParameterAccess.GetParameter<short?>(ECUElement, GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Data.UpdateBitPosition);
                if (null != updateBitPos)
                {
                    // The marker -1 is shown as "Undefined"; any other position is shown as its
                    // number. Null stays null, so the grid cell stays empty.
                    updateBitPos = (updateBitPos.ToString() == "-1") ? "Undefined" : updateBitPos.ToString();
                }

                return updateBitPos;
            }
        }
              
        /// <summary>
        /// Gets the physical data type of the signal.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object PhysicalDataType
        {
            get
            {
                return ParameterAccess.GetParameter<EDataTypes?>(ECUCoding, SignalCodingData.PhysicalDataType);
            }
        }

        /// <summary>
        /// Gets the minimum physical value of the message.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object PhysicalMinValue
        {
            get
            {
                var value = ParameterAccess.GetParameter<object>(ECUCoding, SignalCodingData.PhysicalMinValue);
                return Helper.GetCurrentCultureString(value);
            }
        }

        /// <summary>
        /// Gets the maximum physical value of the message.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object PhysicalMaxValue
        {
            get
            {
                var value = ParameterAccess.GetParameter<object>(ECUCoding, SignalCodingData.PhysicalMaxValue);
                return Helper.GetCurrentCultureString(value);
            }
        }

        /// <summary>
        /// Gets the invalid physical value of the message.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object PhysicalInvalidValue
        {
            // Unlike the other physical and coded limits, this value is returned as stored,
            // without current-culture formatting.
            get { return ParameterAccess.GetParameter<object>(ECUCoding, SignalCodingData.PhysInvalidValue); }
        }

        /// <summary>
        /// Gets the interval type of the minimum physical value to verify the physical value.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object PhysicalMinValueIntervalType
        {
            get
            {
                var value = ParameterAccess.GetParameter<EIntervalType?>(ECUCoding, SignalCodingData.PhysicalMinValueIntervalType);
                // Returns a string rather than the enum, unlike PhysicalMaxValueIntervalType.
                return Helper.GetCurrentCultureString(value);
            }
        }

        /// <summary>
        /// Gets the interval type of the maximum physical value to verify the physical value.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object PhysicalMaxValueIntervalType
        {
            get
            {
                return ParameterAccess.GetParameter<EIntervalType?>(ECUCoding, SignalCodingData.PhysicalMaxValueIntervalType);
            }
        }

        /// <summary>
        /// Gets the boolean value if the physical data type is deduced from the coded data type of the signal. 
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object IsPhysicalDataTypeDeduced
        {
            get
            {
                return ParameterAccess.GetParameter<bool?>(ECUCoding, SignalCodingData.IsPhysicalDataTypeDeduced);
            }
        }

        /// <summary>
        /// Gets the short name of the parent ECU.
        /// </summary>
        [Category("Frame Layout")]
        [Browsable(true)]
        public object ParentECUShortName
        {
            get { return ParameterAccess.GetParameter<string>(parentECU, GlobalAccessor.BDASHelper.KMatrixECUIfc.Data.ShortName); }
        }

        /// <summary>
        /// Gets the information of the signal instances linked frame in a type of the FrameParameterProvider.
        /// </summary>
        [Category("Frame Layout")]
        [Browsable(true)]
        [TypeConverter(typeof(DictionaryConverter))]
        public FrameParameterProvider[] Frames
        {
            get
            {
                // Built only once; later reads return the same array, so changed frame links show
                // only in a new provider.
                if (frameArray == null)
                {
                    frameArray = CreateFrameArray();
                }
                return frameArray;
            }
        }

        /// <summary>
        /// Gets the information if the physical data type of the message is usable (fixed point).
        /// </summary>
        [Category("Configurable")]
        [Browsable(true)]
        public object PhysicalDataTypeIsUsable
        {
            get
            {
                return ParameterAccess.GetParameter<bool?>(ECUCoding, SignalCodingData.IsPhysicalDataTypeUsable);
            }
        }

        /// <summary>
        /// Gets the default value of the signal.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public object DefaultValue
        {
            get
            {
                var value = ParameterAccess.GetParameter<double?>(ECUSignal, GlobalAccessor.BDASHelper.KMatrixSignalIfc.Data.CodedDefaultValue);
                return Helper.GetCurrentCultureString(value);
            }
        }

        /// <summary>
        /// Gets the information about the behaviour if an ECU is switched into the different ECU sendind behaviour.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        [TypeConverter(typeof(DictionaryConverter))]
        public IDictionary<ESystemState, EECUSendingBehavior> SendingBehavior
        {
            get
            {
                IDictionary<ESystemState, EECUSendingBehavior> sendingbehavior = ParameterAccess.GetParameter<IDictionary<ESystemState, EECUSendingBehavior>>(ECUSignal, SignalSignalData.ECUSendingBehavior);
                // An empty dictionary replaces null so DictionaryConverter always gets a
                // collection to show.
                return sendingbehavior ?? new Dictionary<ESystemState, EECUSendingBehavior>();
            }
        }

        /// <summary>
        /// Gets the CalculationMethod for the Signal.
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public string CalculationMethod
        {
            get
            {
                return ParameterAccess.GetParameter<string>(ECUSignal, SignalSignalData.SignalCalculationMethod);
            }
        }

        /// <summary>
        /// Gets the Signal's SignalType. If it is selected it is always Value
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        public ESignalType? SignalType
        {
            get
            {
                return ParameterAccess.GetParameter<ESignalType?>(ECUSignal, SignalSignalData.SignalType);
            }
        }

        /// <summary>
        /// Gets the Attributes looking like a dictionary of value and key string
        /// </summary>
        [Category("Coding")]
        [Browsable(true)]
        [TypeConverter(typeof(DictionaryConverter))]
        public IDictionary<string, string> CalculationMethodAttributes
        {
            get
            {
                IDictionary<string, string> calcMethodAttributes = ParameterAccess.GetParameter<IDictionary<string, string>>(ECUSignal, SignalSignalData.SignalCalculationMethodAttributes);
                // An empty dictionary replaces null for the same reason as SendingBehavior.
                return calcMethodAttributes ?? new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Gets the correctness information about the InvalidValue matches zero or ones in a case of a PEPResTask. 
        /// This Property is just relevant in case of PEPResTask and is therefore browsable = false.
        /// </summary>
        [Browsable(false)]
        internal bool InvalidValueCorrectness
        {
            get
            {
                // The second type argument turns the nullable stored value into a plain bool for
                // callers.
                return ParameterAccess.GetParameter<bool?, bool>(ECUCoding, SignalCodingData.InvalidValueCorrectness);
            }
        }

        #endregion

        /// <summary>
        /// This method is a subfunction of Frames. It creates the frameArray of the Frames property.
        /// </summary>
        /// <returns>FrameParameterProvider list.</returns>
        FrameParameterProvider[] CreateFrameArray()
        {
            IDictionary<string, FrameParameterProvider> frameDictionary = new Dictionary<string, FrameParameterProvider>();

            // Goes from the instance up to its signal and then down to every instance of that
            // signal, so frames from all of the signal's instances are listed, not only this one.
            foreach (IObjectBase signalWrapper in GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Relations.IsChildOfKMatrixSignal.Children(ECUElement))
            {
                foreach (IObjectBase signalinstWrapper in GlobalAccessor.BDASHelper.KMatrixSignalIfc.Relations.IsParentOfKMatrixSignalInstance.Children(signalWrapper))
                {
                    // First() throws if any sibling instance has no frame.
                    IObjectBase frameWrapper = GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Relations.IsChildOfKMatrixFrame.Children(signalinstWrapper).First();
                    string frameId = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(frameWrapper);
                    // Keyed by frame id so a frame that holds the signal more than once is listed
                    // once; the first instance found wins.
                    if (!frameDictionary.ContainsKey(frameId))
                    {
                        frameDictionary.Add(frameId, new FrameParameterProvider(frameWrapper, parentECU, channel, parameterAccess));
                    }
                }
            }

            FrameParameterProvider[] frames = new FrameParameterProvider[frameDictionary.Count];
            // The array follows the dictionary's value order, which Dictionary does not promise to
            // match insertion order.
            frameDictionary.Values.CopyTo(frames, 0);
            return frames;
        }
    }
}
