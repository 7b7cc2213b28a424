/*
 * Adapts a FlexRay frame's transmission-mode parameters and its transmission-mode timing objects
 * into properties for a property grid. Both classes read and write through the ParameterAccess and
 * ECUElement inherited from ElementParameterProvider. They look up parameter descriptors through
 * GlobalAccessor.BDASHelper on each access instead of storing them. TransmissionModesConfiguration
 * exposes three frame-level settings and makes each one read-only when its parameter is not
 * configurable for the element. TransmissionMode picks up the first cyclic and the first
 * event-controlled timing child of a transmission mode and shows them as expandable sub-objects.
 */
using System;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.ECU.Blueprint.Helpers;
using System.ComponentModel;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using TorneTec.ECU.Blueprint.Technology.FlexRay.Data;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls.ProjectSettings;
using TorneTec.ECU.Blueprint.Communication.Protocol.Interfaces;
using TorneTec.Hbc.ECUBuilder.Data;
using TorneTec.Common.MetaModel.Core;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
using TorneTec.ECU.Blueprint.Communication.Bus.FlexRay;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame
{
    /// <summary>
    /// ExpandableObjectConverter lets the property grid show this object as a collapsible node,
    /// with its own properties listed beneath the parent's entry.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TransmissionModesConfiguration : ElementParameterProvider
    {        
        /// <summary>
        /// Owning frame provider handed in by the constructor; within this class it is only stored.
        /// </summary>
        private FrameParameterProvider Parent
        {
            get;
            set;
        }

        /// <summary>
        /// Whether the frame is sent by this node; ToString uses it to choose the text shown for
        /// the collapsed node.
        /// </summary>
        private bool m_IsSending = false;

        public TransmissionModesConfiguration(FrameParameterProvider parent, IObjectBase hilFrame, IParameterAccess pAccess, bool IsSending) :
            base(hilFrame, pAccess)
        {
            Parent = parent;
            m_IsSending = IsSending;
        }

        /// <summary>
        /// Resolved from the global accessor on every read, so it follows the current BDAS helper
        /// rather than a copy taken at construction.
        /// </summary>
        private torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgFrameData FrameData
        {
            get
            {
                return GlobalAccessor.BDASHelper.BusCfgFrameIfc.Data;
            }
        }

        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        [Category("TransmissionMode")]
        public bool OverrideGlobalDefaultTransmissionMode
        {
            get
            {
                return ParameterAccess.GetParameter<bool?>(ECUElement, FrameData.OverrideDefaultTransmissionMode).Value;
            }
            set
            {
                ParameterAccess.SetParameter<bool?>(ECUElement, FrameData.OverrideDefaultTransmissionMode, value);
            }
        }

        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        [Category("TransmissionMode")]
        public bool SLInterfaceTransmissionMode
        {
            get
            {
                return ParameterAccess.GetParameter<bool?>(ECUElement, FrameData.EnableTXTransmissionModesSLInterface).Value;
            }
            set
            {
                ParameterAccess.SetParameter<bool?>(ECUElement, FrameData.EnableTXTransmissionModesSLInterface, value);
            }
        }

        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(GenerelPropertiesConverter))]
        [Category("TransmissionMode")]
        public string PDUDefaultTransmissionMode
        {
            get
            {
                return Helper.TransMissionModeConverter(ParameterAccess.GetParameter<uint?>(ECUElement,FrameData.DefaultTransmissionMode));
            }
            set
            {
                ParameterAccess.SetParameter<uint?>(ECUElement, FrameData.DefaultTransmissionMode, Helper.TransMissionModeConverter(value));
            }
        }

        /// <summary>
        /// The grid asks this for each property, and the string names must match the property names
        /// above exactly or the property falls through to the base rule. Each mapped property is
        /// read-only exactly when its parameter is not configurable for this element.
        /// </summary>
        protected override bool IsReadOnly(PropertyDescriptor PD)
        {
            if (PD.Name.Equals("OverrideGlobalDefaultTransmissionMode"))
            {
                return !ParameterAccess.GetConfigurable<bool?>(ECUElement, FrameData.OverrideDefaultTransmissionMode);
            }
            else if (PD.Name.Equals("SLInterfaceTransmissionMode"))
            {
                return !ParameterAccess.GetConfigurable<bool?>(ECUElement, FrameData.EnableTXTransmissionModesSLInterface);
            }
            else if (PD.Name.Equals("PDUDefaultTransmissionMode"))
            {
                return !ParameterAccess.GetConfigurable<uint?>(ECUElement, FrameData.DefaultTransmissionMode);
            }

            return base.IsReadOnly(PD);
        }
 
        /// <summary>
        /// Returns "Not Supported" for a frame that is not sent, and also for a sent frame when the
        /// matrix declares no transmission modes at all. Otherwise it returns an empty string, so
        /// the collapsed row shows no summary text.
        /// </summary>
        public override string ToString()
        {
            if (!m_IsSending)
                return "Not Supported";
            else
                if (GlobalAccessor.BDASHelper.KMatrixData.Entities.TransmissionModeDeclaration.TopNodes.Any())
                    return "";
                else
                    return "Not Supported";
        }
    }

    /// <summary>
    /// Grid view of one transmission mode object, tied to the channel it was built for.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TransmissionMode : ElementParameterProvider
    {
        public TransmissionMode(IObjectBase transmissionMode, EChannelPosition channel, IParameterAccess parameterAccess) :
            base(transmissionMode, parameterAccess)
        {            
            Channel = channel;
            // Only the first cyclic-controlled timing child is used; FirstOrDefault yields null
            // when the mode has none, and the property then stays null.
            IObjectBase CTMode = GlobalAccessor.BDASHelper.KMatrixDataTransmissionModeTiming.Relations.IsParentOfKMatrixCyclicControlledTiming.Children(transmissionMode).FirstOrDefault();

            if (CTMode != null)
            {
                CyclicTiming = new CyclicTimingTM(CTMode, parameterAccess);

                // A cyclic timing without a repeating time range is dropped, so the grid shows an
                // empty property instead of an incomplete object.
                if (CyclicTiming.RepeatingTimeRange == null)
                    CyclicTiming = null;
            }

            // Event-controlled timing follows the same rule: only the first child is taken, and it
            // is discarded when its debounce time range is null.
            IObjectBase ETMode = GlobalAccessor.BDASHelper.KMatrixDataTransmissionModeTiming.Relations.IsParentOfKMatrixEventControlledTiming.Children(transmissionMode).FirstOrDefault();

            if (ETMode != null)
            {
                EventControlledTiming = new EventControlledTimingTM(ETMode, parameterAccess);

                if (EventControlledTiming.DebounceTimeRange == null)
                    EventControlledTiming = null;
            }
        }

        protected EChannelPosition Channel { get; private set; }

        [Browsable(true)]
        [Category("Timing Types")]
        public CyclicTimingTM CyclicTiming { get; private set; }
        [Browsable(true)]
        [Category("Timing Types")]
        public EventControlledTimingTM EventControlledTiming { get; private set; }

        [Category("Timing Types")]
        [Browsable(true)]
        public object FrameTriggeringType
        {
            get
            {
                return ParameterAccess.GetParameter<EFrameTriggeringType?>(ECUElement, GlobalAccessor.BDASHelper.KMatrixDataTransmissionModeTiming.Data.FrameTriggeringType);
            }
        }

        /// <summary>
        /// Names the mode through the converter, reading the raw value directly from the timing
        /// data rather than through ParameterAccess.
        /// </summary>
        public override string ToString()
        {
            return Helper.TransMissionModeConverter(GlobalAccessor.BDASHelper.KMatrixDataTransmissionModeTiming.Data.TransmissionMode.GetValue(ECUElement));
        }
    }
}
