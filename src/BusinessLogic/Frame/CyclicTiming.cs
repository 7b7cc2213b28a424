/*
 * Exposes a frame's repeating time range and its minimum and maximum tolerance as read-only,
 * culture-formatted properties for display. The constructor picks one of two sets of three data
 * accessors by channel. Each getter then reads the current parameter value from the wrapped
 * element through ParameterAccess on every call, so nothing is cached. ToString and Equals are
 * built on those same getters.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame
{
    using InternalDesign.Interfaces.Frame;
    using System;
    using System.ComponentModel;
    using System.Text;
    using Tools;

    /// <summary>
    /// ExpandableObjectConverter lets a PropertyGrid show this object as an expandable node listing
    /// its browsable properties instead of only its ToString text.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CyclicTiming :  ElementParameterProvider
    {
	/// <summary>
	/// This field and the two below are assigned once in the constructor, from either the channel A
	/// set or the Ch2 set of accessors.
	/// </summary>
	private readonly TorneTec.Hbc.Data.IDataAccessor<double?> m_RepeatingTimeRangeParamaterName;
        private readonly TorneTec.Hbc.Data.IDataAccessor<double?> m_RepeatingTimeRangeToleranceMinValueParameterName;
        private readonly TorneTec.Hbc.Data.IDataAccessor<double?> m_RepeatingTimeRangeToleranceMaxValueParameterName;

        private Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixFrameData FrameData
        {
            get
            {
                return GlobalAccessor.BDASHelper.KMatrixFrameIfc.Data;
            }
        }

        /// <summary>
        /// n outer executed cycle duration
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public object RepeatingTimeRange
        {

            // Queried anew on each get, so the shown value follows the element; the nullable
            // double goes straight to the formatter.
            get { return Helper.GetCurrentCultureString(ParameterAccess.GetParameter<double?>(ECUElement, m_RepeatingTimeRangeParamaterName)); }
        }

        /// <summary>
        /// inner executed cycle duration
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public object RepeatingTimeRangeMinTolerance
        {
            get { return Helper.GetCurrentCultureString(ParameterAccess.GetParameter<double?>(ECUElement, m_RepeatingTimeRangeToleranceMinValueParameterName)); }
        }

        /// <summary>
        /// max value for inner executed cycle duration
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public object RepeatingTimeRangeMaxTolerance
        {
            get { return Helper.GetCurrentCultureString(ParameterAccess.GetParameter<double?>(ECUElement, m_RepeatingTimeRangeToleranceMaxValueParameterName)); }
        }

        /// <summary>
        /// returns all information of the FrameCyclicTiming
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder(40);
            builder.Append("RT:", RepeatingTimeRange);
            builder.Append("RTMIN:", RepeatingTimeRangeMinTolerance);
            builder.Append("RTMAX:", RepeatingTimeRangeMaxTolerance);
            // Cuts the last two characters left by the appends; if they wrote fewer than two, the
            // negative Length throws ArgumentOutOfRangeException.
            builder.Length -= 2;

            return builder.ToString();
        }




        /// <summary>
        /// Create a new instance of the cyclic timing wrapper.
        /// </summary>
        /// <param name="ECUFrame">Cyclic timing element</param>
        public CyclicTiming(TorneTec.Hbc.Data.IObjectBase ECUFrame, EChannelPosition channel, torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.IParameterAccess parameterAccess) : base(ECUFrame, parameterAccess)
        {
            // Only channelA takes the first accessor set; every other EChannelPosition value falls
            // through to the Ch2 accessors.
            if (channel == EChannelPosition.channelA)
            {
                m_RepeatingTimeRangeParamaterName = FrameData.RepeatingTimeRange;
                m_RepeatingTimeRangeToleranceMinValueParameterName = FrameData.RepeatingTimeRangeToleranceMinValue;
                m_RepeatingTimeRangeToleranceMaxValueParameterName = FrameData.RepeatingTimeRangeToleranceMaxValue;
                return;
            }

            m_RepeatingTimeRangeParamaterName = FrameData.RepeatingTimeRangeCh2;
            m_RepeatingTimeRangeToleranceMinValueParameterName = FrameData.RepeatingTimeRangeToleranceMinValueCh2;
            m_RepeatingTimeRangeToleranceMaxValueParameterName = FrameData.RepeatingTimeRangeToleranceMaxValueCh2;
        }

        /// <summary>
        /// Compares the underlying collections of <see cref="CyclicTiming"/>.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as CyclicTiming;
            if (other != null)
            {
                // Compares the formatted getter results, not the wrapped elements, so wrappers
                // over different elements with the same three values are equal.
                return EqualsValueOrBothNull(RepeatingTimeRange, other.RepeatingTimeRange)
                       &&
                       EqualsValueOrBothNull(RepeatingTimeRangeMinTolerance, other.RepeatingTimeRangeMinTolerance)
                       &&
                       EqualsValueOrBothNull(RepeatingTimeRangeMaxTolerance, other.RepeatingTimeRangeMaxTolerance);
            }
            // Anything that is not a CyclicTiming, including null, is left to the base comparison.
            return base.Equals(obj);
        }

        /// <summary>
        /// (null, null) gives true, (null, x) and (x, null) give false, and otherwise obj1.Equals
        /// decides, so two separate strings "5" and "5" match by value.
        /// </summary>
        internal static bool EqualsValueOrBothNull(object obj1, object obj2)
        {
            if (obj1 == null)
            {
                return obj2 == null;
            }
            if (obj2 == null)
            {
                return false;
            }
            return obj1.Equals(obj2);
        }

    }
}
