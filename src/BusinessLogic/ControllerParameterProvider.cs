/*
 * Shows a controller element as an expandable group in a property grid, adding four read-only Key
 * Slot entries to those from DescribedElementParameterProvider. Each getter reads its parameter
 * from the controller by key at call time and returns it as object, so the grid displays whatever
 * type the data model stores. Property names match the parameter keys one to one.
 */
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using System.ComponentModel;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class ControllerParameterProvider : DescribedElementParameterProvider
    {
        public ControllerParameterProvider(IElement Controller)
            : base(Controller)
        {
        }

        [Category("Key Slot")]
        [Browsable(true)]
        public object pKeySlotId
        {
            get
            {
                return GetParameter<object>("pKeySlotId");
            }
        }

        [Category("Key Slot")]
        [Browsable(true)]
        public object pKeySlotUsedForStartup
        {
            get
            {
                return GetParameter<object>("pKeySlotUsedForStartup");
            }
        }

        [Category("Key Slot")]
        [Browsable(true)]
        public object pKeySlotUsedForSync
        {
            get
            {
                return GetParameter<object>("pKeySlotUsedForSync");
            }
        }

        [Category("Key Slot")]
        [Browsable(true)]
        public object IsLeadingColdStarter
        {
            get
            {
                return GetParameter<object>("IsLeadingColdStarter");
            }
        }
    }
}
