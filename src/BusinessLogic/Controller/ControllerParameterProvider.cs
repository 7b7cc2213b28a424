/*
 * Exposes a controller's key slot settings as read-only properties for a property grid, grouped
 * under "Key Slot". Each getter reads the current value through the shared parameter access,
 * naming the parameter by a member of the communication controller data interface.
 */
using System.ComponentModel;

using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;

using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Controller
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid show this provider as an expandable node of
    /// its properties.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    class ControllerParameterProvider : DescribedElementParameterProvider
    {
        public ControllerParameterProvider(IObjectBase Controller, IParameterAccess parameterAccess)
            : base(Controller, parameterAccess)
        {
        }

        /// <summary>
        /// Fetched anew from the global helper on each access; its members are passed to
        /// GetParameter to name which parameter to read.
        /// </summary>
        private IKMatrixCommunicationControllerData ControllerData
        {
            get
            {
                return GlobalAccessor.BDASHelper.KMatrixCommunicationControllerIfc.Data;
            }
        }

        /// <summary>
        /// Each getter reads from the base's ECUElement with a nullable type argument, uint? here
        /// and bool? for the three flags below, and returns the result as object.
        /// </summary>
        [Category("Key Slot")]
        [Browsable(true)]
        public object pKeySlotId
        {
            get
            {
                return ParameterAccess.GetParameter<uint?>(ECUElement, ControllerData.PKeySlotId);
            }
        }

        [Browsable(true)]
        [Category("Key Slot")]
        public object pKeySlotUsedForStartup
        {
            get
            {
                return ParameterAccess.GetParameter<bool?>(ECUElement, ControllerData.PKeySlotUsedForStartup);
            }
        }

        [Browsable(true)]
        [Category("Key Slot")]
        public object pKeySlotUsedForSync
        {
            get
            {
                return ParameterAccess.GetParameter<bool?>(ECUElement, ControllerData.PKeySlotUsedForSync);
            }
        }

        [Browsable(true)]
        [Category("Key Slot")]
        public object IsLeadingColdStarter
        {
            get
            {
                return ParameterAccess.GetParameter<bool?>(ECUElement, ControllerData.IsLeadingColdStarter);
            }
        }
    }
}
