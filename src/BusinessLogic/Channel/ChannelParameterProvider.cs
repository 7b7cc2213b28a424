/*
 * Exposes a FlexRay channel element to a property grid through its base provider, which holds the
 * element and the parameter access. The one property reads the channel name through the shared
 * data-access helper.
 */
using System.ComponentModel;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Channel
{
    /// <summary>
    /// Describes a FlexRay channel.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class ChannelParameterProvider : DescribedElementParameterProvider
    {
        public ChannelParameterProvider(TorneTec.Hbc.Data.IObjectBase Channel, IParameterAccess parameterAccess)
            : base(Channel, parameterAccess)
        {
        }

        #region Main

        [Browsable(true)]
        [Category("Channel")]
        public object FlexRayChannelName
        {
            get
            {
                // The name is read as a nullable char, so the grid shows a single-character
                // channel name or nothing when the parameter is not set.
                return this.ParameterAccess.GetParameter<char?>(base.ECUElement, GlobalAccessor.BDASHelper.KMatrixChannelIfc.Data.FlexRayChannelName);
            }
        }


        #endregion

    }
}
