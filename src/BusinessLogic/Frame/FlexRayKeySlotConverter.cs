using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame
{
    /// <summary>
    /// Converts the key slot type of a HIL frame to and from the texts shown in the property grid.
    /// </summary>
    internal class FlexRayKeySlotConverter : DescriptionEnumConverter
    {
        public FlexRayKeySlotConverter()
            : base(typeof(EFlexRayKeySlotType))
        {
        }
    }
}
