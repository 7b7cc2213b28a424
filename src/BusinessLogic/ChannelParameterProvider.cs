/*
 * Exposes a channel element to a property grid as an expandable object with one read-only entry,
 * FlexRayChannelName, read from the channel by key through the inherited GetParameter.
 */
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Business;
using System.ComponentModel;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class ChannelParameterProvider : DescribedElementParameterProvider
    {
        public ChannelParameterProvider(IElement Channel)
            : base(Channel)
        {
        }

        [Category("Channel")]
        [Browsable(true)]
        public object FlexRayChannelName
        {
            get
            {
                return GetParameter<object>("FlexRayChannelName");
            }
        }
    }
}
