/*
 * Wraps one frame for display in a property grid. The constructor gathers the frame's absolute
 * timings, transmission modes and end-to-end descriptions into child objects once, while most
 * simple properties read the data model on every access. IsBrowsable decides, per property,
 * whether it appears. It does so from whether the frame has a multiplexer, whether any
 * transmission-mode declaration exists in the model, and how many sending ECUs or timings were
 * found. The static helpers resolve sending ECUs and the per-channel triggering type and need no
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using System.ComponentModel;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid expand this object into its browsable
    /// properties, with ToString giving the collapsed text.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FrameParameterProvider : DescribedElementParameterProvider
    {
        /// <summary>
        /// Sorted once in CreateAbsoluteScheduledTimingArray; length zero when the frame has no
        /// such timing.
        /// </summary>
        private AbsoluteScheduledTiming[] absoluteScheduledTimings;
        /// <summary>
        /// The only timing when exactly one exists, otherwise a timing built from the frame itself.
        /// </summary>
        private AbsoluteScheduledTiming optimizedAbsoluteScheduledTiming;
        /// <summary>
        /// Kept null when the frame has no repeating time range; the event timing below follows the
        /// same pattern with its debounce range.
        /// </summary>
        private CyclicTiming cyclicTiming;
        private EventControlledTiming eventControlledTiming;

        /// <summary>
        /// Channel is assigned before CreateAbsoluteScheduledTimingArray because every timing is
        /// built with Channel; moving the assignment below that call would give them the enum's
        /// default value.
        /// </summary>
        public FrameParameterProvider(IObjectBase ECUFrame, IObjectBase parentECU, EChannelPosition channel,
            IParameterAccess parameterAccess)
            : base(ECUFrame, parameterAccess)
        {     
            ParentECU = parentECU;
            Channel = channel;

            CreateAbsoluteScheduledTimingArray(ECUFrame);
            // With zero or several timings, a summary timing is made with the frame passed as both
            // frame and timing element. For example, three timings leave the array at length 3
            // with the summary built from the frame, while one timing makes both properties return
            // the same object.
            if (absoluteScheduledTimings.Length != 1)
            {
                optimizedAbsoluteScheduledTiming = new AbsoluteScheduledTiming(ECUFrame, ECUFrame, Channel, parameterAccess);
            }
            else
            {
                optimizedAbsoluteScheduledTiming = absoluteScheduledTimings[0];
            }
              
            TransmissionModes = new List<TransmissionMode>();
            // Two levels: each transmission-mode declaration under the frame, then each timing
            // under that declaration. One TransmissionMode is created per timing, all in one flat
            // list.
            var transmittingModes_Collection = GlobalAccessor.BDASHelper.KMatrixFrameIfc.Relations.IsParentOfKMatrixTransmissionModeDeclaration.Children(ECUFrame);
            foreach (var TransmissionMode_Data in transmittingModes_Collection)
            {
                var transmissionMode_Collection = GlobalAccessor.BDASHelper.KMatrixData.Entities.TransmissionModeDeclaration.Relations.IsParentOfKMatrixTransmissionModeTiming.Children(TransmissionMode_Data);
                foreach (var transmissionMode in transmissionMode_Collection)
                {
                    TransmissionMode p = new TransmissionMode(transmissionMode, channel, ParameterAccess);
                    TransmissionModes.Add(p);
                }
            }
            // An empty list is replaced by null, so readers see either null or a non-empty list.
            if (!TransmissionModes.Any()) TransmissionModes = null;

            cyclicTiming = new CyclicTiming(ECUFrame, Channel, parameterAccess);
            // A timing object is kept only when its defining range is present, so an absent cyclic
            // or event timing shows as null.
            if (cyclicTiming.RepeatingTimeRange == null) cyclicTiming = null;
            eventControlledTiming = new EventControlledTiming(ECUFrame, Channel, parameterAccess);
            if (eventControlledTiming.DebounceTimeRange == null) eventControlledTiming = null;

            // Protection signal IPDUs that hold this frame as a child. When there are none,
            // E2EProviderIntern stays null and E2EProvider is hidden.
            IEnumerable<IObjectBase> E2Esignals = GlobalAccessor.BDASHelper.KMatrixFrameIfc.Relations.IsChildOfKMatrixEndToEndProtectionSignalIPDU.Children(ECUFrame);

            if (E2Esignals.Any())
            {
                E2EProviderIntern = new List<EndToEndDescriptionProvider>();

                foreach (var item in E2Esignals)
                {
                    // Only the first protection of each IPDU is used, so each IPDU must have one,
                    // since First throws on an empty sequence. Every description under that
                    // protection becomes a provider: two IPDUs with three descriptions each give
                    // six providers.
                    var protection = GlobalAccessor.BDASHelper.KMatrixE2EProtectionSignalIPDU.Relations.IsChildOfKMatrixEndToEndProtection.Children(item).First();
                    var description_Collection = GlobalAccessor.BDASHelper.KMatrixE2EProtection.Relations.IsParentOfKMatrixEndToEndDescription.Children(protection);

                    foreach (var description in description_Collection)
                    {
                        E2EProviderIntern.Add(new EndToEndDescriptionProvider(ParameterAccess, description));
                    }
                }
            }


        }

        protected EChannelPosition Channel { get; private set; }
        
        protected IObjectBase ParentECU { get; private set; }

        private static IKMatrixFrameData FrameData
        {
            get { return GlobalAccessor.BDASHelper.KMatrixFrameIfc.Data; }
        }

        /// <summary>
        /// Null unless the frame takes part in end-to-end protection; E2EProvider copies it into a
        /// new array on each read.
        /// </summary>
        private List<EndToEndDescriptionProvider> E2EProviderIntern { get; set; }

        [TypeConverter(typeof(DictionaryConverter))]
        [Category("Frame")]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(true)]
        public EndToEndDescriptionProvider[] E2EProvider
        {
            get
            {
                if (E2EProviderIntern != null)
                {
                    return E2EProviderIntern.ToArray();
                }
                return null;
            }
        }

        [Browsable(true)]
        [Category("Frame")]
        public object FrameContentType
        { 
            get { return ParameterAccess.GetParameter<EFrameContentType?>(this.ECUElement,
                FrameData.FrameContentType); }
        }

        [TypeConverter(typeof(DictionaryConverter))]
        [Browsable(true)]
        [Category("Timing Types")]
        public IList<TransmissionMode> TransmissionModes { get; private set; }

        [Browsable(true)]
        [Category("Frame")]
        public int? PayloadLength
        {
            get
            {
                return ParameterAccess.GetParameter<int?>(this.ECUElement, FrameData.PayloadLength);
            }
        }

        [Browsable(true)]
        [Category("Frame")]
        public object SendECUShortName
        {
            get
            {
                object sendECUShortName = null;

                // The sending ECUs are recomputed on every read. A name is returned only for
                // exactly one sender, otherwise null, leaving the multi-sender case to
                // SendECUsShortName.
                IList<IObjectBase> sendingECUs = GetSendingECUs(ECUElement);

                if (sendingECUs.Count == 1)
                {
                    sendECUShortName = GlobalAccessor.BDASHelper.BusCfgShortNameAccessor.GetValue(sendingECUs.First());
                }

                return sendECUShortName;
            }
        }

        [Browsable(true)]
        [TypeConverter(typeof(DictionaryConverter))]
        [Category("Frame")]
        public IList<string> SendECUsShortName
        {
            get 
            {
                IList<IObjectBase> sendingECUs = GetSendingECUs(ECUElement);
                // Complement of SendECUShortName: names are listed only for two or more senders.
                // For example, senders A and B give their two names in discovery order, while one
                // or zero senders give null.
                if (sendingECUs.Count > 1)
                {
                    List<string> ecuShortNames = new List<string>(); 
                    foreach (IObjectBase sendingECU in sendingECUs)
                    {
                        string shortName = GlobalAccessor.BDASHelper.BusCfgShortNameAccessor.GetValue(sendingECU);
                        ecuShortNames.Add(shortName);
                    }

                    return ecuShortNames;
                }

                return null;
            }
        }

        [Browsable(true)]
        [Category("Frame")]
        public object ParentECUShortName
        {
            get
            {
                // Reads the KMatrix ECU short name from ParentECU, unlike the sender names, which
                // go through the BusCfg short-name accessor.
                return ParameterAccess.GetParameter<string>(ParentECU,
                    GlobalAccessor.BDASHelper.KMatrixECUIfc.Data.ShortName);
            }
        }

        [Category("Timing Types")]
        [Browsable(true)]
        public AbsoluteScheduledTiming AbsoluteScheduledTiming
        {
            get
            {
                return optimizedAbsoluteScheduledTiming;
            }
        }

        [Category("Timing Types")]
        [Browsable(true)]
        public AbsoluteScheduledTiming[] AbsoluteScheduledTimings
        {
            get
            {
                return absoluteScheduledTimings;
            }
        }

         [Category("Frame")]
        [Browsable(true)]
        public object IsStartUpFrame
        {
            get
            {
                return ParameterAccess.GetParameter<bool?>(this.ECUElement, FrameData.IsStartUpFrame);
            }
        }

        [Category("Frame")]
        [Browsable(true)]
        public object IsSyncFrame
        {
            get
            {
                return ParameterAccess.GetParameter<bool?>(this.ECUElement, FrameData.IsSyncFrame);

            }
        }
        
        [Category("Frame")]
        [Browsable(true)]
        public Multiplexer Multiplexer
        {
            get
            {
                Multiplexer multiplexer = null;
                // A new Multiplexer is built on every read from the first multiplexer child only.
                // IsBrowsable reads this property in several branches, so each check rebuilds it.
                IEnumerable<IObjectBase> muxGenerator = GlobalAccessor.BDASHelper.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(this.ECUElement);
                
                if (muxGenerator != null)
                {
                    if (muxGenerator.Any())
                    {
                        multiplexer = new Multiplexer(muxGenerator.First(), ParameterAccess);
                    }
                }
                return multiplexer;
            }
        }

        [Browsable(true)]
        [Category("Timing Types")]
        public object FrameTriggeringType
        {
            get
            {
                // Text for this frame on its own channel, through the static helper; empty when
                // the type is unset or has no mapped text.
                return GetFrameTriggeringTypeString(this.ECUElement, Channel);
            }
        }

        [Browsable(true)]
        [Category("Timing Types")]
        public CyclicTiming CyclicTiming
        {
            get
            {
                return cyclicTiming;
            }
        }

        [Browsable(true)]
        [Category("Timing Types")]
        public EventControlledTiming EventControlledTiming
        {
            get
            {
                return eventControlledTiming;
            }
        }

        /// <summary>
        /// FrameTriggeringType, CyclicTiming and EventControlledTiming share one rule, and
        /// TransmissionModes uses its complement. With a multiplexer, the first three show and
        /// TransmissionModes hides. Without one, the first three show only when the model has no
        /// transmission-mode declaration at all, and TransmissionModes shows only when it has some.
        /// That declaration check looks at every top node in the model, not just this frame's.
        /// </summary>
        protected override bool IsBrowsable(PropertyDescriptor PD)
        {
            if (PD.Name.Equals("FrameTriggeringType"))
            {
                if (Multiplexer != null)
                {
                    return true;
                }
                else
                {
                    if (!GlobalAccessor.BDASHelper.KMatrixData.Entities.TransmissionModeDeclaration.TopNodes.Any())
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            if (PD.Name.Equals("CyclicTiming"))
            {
                if (Multiplexer != null)
                {
                    return true;
                }
                else
                {
                    if (!GlobalAccessor.BDASHelper.KMatrixData.Entities.TransmissionModeDeclaration.TopNodes.Any())
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            if (PD.Name.Equals("EventControlledTiming"))
            {
                if (Multiplexer != null)
                {
                    return true;
                }
                else
                {
                    if (!GlobalAccessor.BDASHelper.KMatrixData.Entities.TransmissionModeDeclaration.TopNodes.Any())
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            if (PD.Name.Equals("TransmissionModes"))
            {
                if (Multiplexer != null)
                {
                    return false;
                }
                else
                {
                    if (GlobalAccessor.BDASHelper.KMatrixData.Entities.TransmissionModeDeclaration.TopNodes.Any())
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            if (PD.Name.Equals("Multiplexer"))
            {
                return Multiplexer != null;
            }
            // A single timing is already shown through AbsoluteScheduledTiming, so the array
            // appears only with two or more entries.
            if (PD.Name.Equals("AbsoluteScheduledTimings"))
            {
                return AbsoluteScheduledTimings.Length > 1;
            }
            // At most one of the two sender properties is non-null, so at most one shows; with no
            // sender both are hidden.
            if (PD.Name.Equals("SendECUShortName"))
            {
                return this.SendECUShortName != null;
            }
            if (PD.Name.Equals("SendECUsShortName"))
            {
                return this.SendECUsShortName != null;
            }
            if (PD.Name.Equals("E2EProvider"))
            {
                return this.E2EProvider != null;
            }
    
            // Properties not named above fall back to the base rule.
            return base.IsBrowsable(PD);
        }

        public override string ToString()
        {
            // Uses the ShortName inherited from the base class as the text for the collapsed
            // object.
            return this.ShortName;
        }

        /// <summary>
        /// Walks from the frame to the out ports it belongs to, then to the ECUs owning each port,
        /// keeping the first occurrence of each ECU in discovery order. For example, two ports of
        /// the same ECU give one entry. The list is empty when no port is found.
        /// </summary>
        internal static IList<IObjectBase> GetSendingECUs(IObjectBase ECUFrame)
        {
            List<IObjectBase> sendingEcuCollection = new List<IObjectBase>();
            IEnumerable<IObjectBase> ports = GlobalAccessor.BDASHelper.KMatrixFrameIfc.Relations.IsChildOfKMatrixOutPort.Children(ECUFrame);
            foreach (IObjectBase outport in ports)
            {
                IEnumerable<IObjectBase> ecus =GlobalAccessor.BDASHelper.KMatrixOutPortIfc.Relations.IsChildOfKMatrixECU.Children(outport);
                foreach (IObjectBase ecu in ecus)
                {
                    if (!sendingEcuCollection.Contains(ecu))
                    {
                        sendingEcuCollection.Add(ecu);
                    }
                }
            }
            return sendingEcuCollection;
        }


        /// <summary>
        /// Maps the triggering type for the chosen channel to display text. A missing type, and
        /// values without a case here such as StaticEvent or StaticCyclicEvent, give an empty
        /// string.
        /// </summary>
        public static string GetFrameTriggeringTypeString(IObjectBase frame, EChannelPosition channel)
        {
            var type = GetFrameTriggeringType(frame, channel);
            if (type != null)
            {
                switch (type)
                {
                    case EFrameTriggeringType.Cyclic:
                        {
                            return "dynamic cyclic";
                        }
                    case EFrameTriggeringType.StaticCyclic:
                        {
                            return "static cyclic";
                        }
                    case EFrameTriggeringType.Event:
                        {
                            return "dynamic event";
                        }
                    case EFrameTriggeringType.CyclicEvent:
                        {
                            return "dynamic event cyclic";
                        }
                    case EFrameTriggeringType.EventSubframe:
                        {
                            return "dynamic event subframe";
                        }
                    case EFrameTriggeringType.CyclicSubframe:
                        {
                            return "dynamic cyclic subframe";
                        }
                    case EFrameTriggeringType.StaticEventSubframe:
                        {
                            return "static event subframe";
                        }
                    case EFrameTriggeringType.StaticCyclicSubframe:
                        {
                            return "static cyclic subframe";
                        }
                    case EFrameTriggeringType.CyclicEventSubframe:
                        {
                            return "dynamic event cyclic subframe";
                        }
                    case EFrameTriggeringType.StaticCyclicEventSubframe:
                        {
                            return "static event cyclic subframe";
                        }
                }
            }
            return string.Empty;
        }

        internal static EFrameTriggeringType? GetFrameTriggeringType(IObjectBase frame, EChannelPosition channel)
        {
            // CH1 reads the first-channel accessor, and any other channel value reads the Ch2
            // accessor; IsDynamicFrame selects the same way.
            IDataAccessor<EFrameTriggeringType?> triggeringType = channel == EChannelPosition.CH1 ? 
                FrameData.FrameTriggeringType : FrameData.FrameTriggeringTypeCh2;

            return GlobalAccessor.ParameterAccess.GetParameter<EFrameTriggeringType?>(frame, triggeringType);

        }

        internal static bool IsDynamicFrame(IObjectBase ecuFrame, EChannelPosition channel)
        {
            IDataAccessor<EFrameTriggeringType?> triggeringType = channel == EChannelPosition.CH1 ? 
                FrameData.FrameTriggeringType : FrameData.FrameTriggeringTypeCh2;

            EFrameTriggeringType triggerType = GlobalAccessor.ParameterAccess.GetParameter<EFrameTriggeringType?, EFrameTriggeringType>(ecuFrame, triggeringType);

            // Only the six Static values listed count as static. Every other triggering type,
            // including Cyclic, Event and their forms without Static, is treated as dynamic.
            switch (triggerType)
            {
                case EFrameTriggeringType.StaticCyclic:
                case EFrameTriggeringType.StaticEvent:
                case EFrameTriggeringType.StaticCyclicEvent:
                case EFrameTriggeringType.StaticEventSubframe:
                case EFrameTriggeringType.StaticCyclicEventSubframe:
                case EFrameTriggeringType.StaticCyclicSubframe:
                    {
                        return false;
                    }
                default:
                    {
                        return true;
                    }
            }

        }

        /// <summary>
        /// Fills absoluteScheduledTimings from the frame's absolutely scheduled timing children and
        /// sorts them. It reads Channel and ParameterAccess, so both must be set before it runs.
        /// </summary>
        private void CreateAbsoluteScheduledTimingArray(IObjectBase ecuFrame)
        {
            IEnumerable<IObjectBase> timings = GlobalAccessor.BDASHelper.KMatrixFrameIfc.Relations.IsParentOfKMatrixAbsolutelyScheduledTiming.Children(ecuFrame);

            // timings is enumerated twice, once to size the array and once to fill it, so the
            // relation must yield the same children both times.
            absoluteScheduledTimings = new AbsoluteScheduledTiming[timings.Count()];
            
            int i = 0;

            foreach (IObjectBase timing in timings)
            {                      
                absoluteScheduledTimings[i] = new AbsoluteScheduledTiming(ecuFrame, 
                    timing, Channel, ParameterAccess);
                i++;
            }
            // Array.Sort uses the default comparer, so AbsoluteScheduledTiming must be comparable.
            // AbsoluteScheduledTimings exposes the array in this sorted order.
            Array.Sort(absoluteScheduledTimings);
        }

    }

}
