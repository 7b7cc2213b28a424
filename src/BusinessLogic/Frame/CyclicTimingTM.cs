/*
 * Gives the same read-only view of repeating time range and its tolerances as the frame timing
 * wrapper, but for a cyclic controlled timing element, with no channel choice. The constructor
 * binds the three accessors once from the cyclic controlled timing data model. Each getter reads
 * the element's current value through ParameterAccess and formats it per call, so ToString and
 * Equals reflect the values at the moment they run.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame
{
    using InternalDesign.Interfaces.Frame;
    using System;
    using System.ComponentModel;
    using System.Text;
    using Tools;
    
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CyclicTimingTM : ElementParameterProvider
    {
        /// <summary>
        /// Bound in the constructor to RepeatingTimeRangeValue; the two fields below take the Min
        /// and Max value accessors.
        /// </summary>
        private readonly TorneTec.Hbc.Data.IDataAccessor<double?> m_RepeatingTimeRangeParamaterName;
        private readonly TorneTec.Hbc.Data.IDataAccessor<double?> m_RepeatingTimeRangeToleranceMinValueParameterName;
        private readonly TorneTec.Hbc.Data.IDataAccessor<double?> m_RepeatingTimeRangeToleranceMaxValueParameterName;

        private Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixCyclicControlledTimingData CyclicData
        {
            get
            {
                // Resolved through the global accessor on each read; the constructor reads it
                // three times.
                return GlobalAccessor.BDASHelper.KMatrixCyclicControlledTiming.Data;
            }
        }

        /// <summary>
        /// n outer executed cycle duration
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public object RepeatingTimeRange
        {

            // No caching: each get queries the parameter again.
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
            // Removes the final two characters; fewer than two written would make the Length
            // negative and throw.
            builder.Length -= 2;

            return builder.ToString();
        }

        /// <summary>
        /// Create a new instance of the cyclic timing wrapper.
        /// </summary>
        /// <param name="cyclicTimimg">TM specific cyclic timing element</param>
        public CyclicTimingTM(TorneTec.Hbc.Data.IObjectBase cyclicTimimg, torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.IParameterAccess parameterAccess) : base(cyclicTimimg, parameterAccess)
        {
            m_RepeatingTimeRangeParamaterName = this.CyclicData.RepeatingTimeRangeValue;
            m_RepeatingTimeRangeToleranceMinValueParameterName = this.CyclicData.RepeatingTimeRangeMinValue;
            m_RepeatingTimeRangeToleranceMaxValueParameterName = this.CyclicData.RepeatingTimeRangeMaxValue;
        }

        /// <summary>
        /// Compares the underlying collections of <see cref="CyclicTimingTM"/>.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as CyclicTimingTM;
            if (other != null)
            {
                // Short-circuits, so later values are read only while the earlier pairs match.
                return EqualsValueOrBothNull(RepeatingTimeRange, other.RepeatingTimeRange)
                    && EqualsValueOrBothNull(RepeatingTimeRangeMinTolerance, other.RepeatingTimeRangeMinTolerance)
                    && EqualsValueOrBothNull(RepeatingTimeRangeMaxTolerance, other.RepeatingTimeRangeMaxTolerance);
            }
            // Non-CyclicTimingTM arguments, including null, go to the base comparison.
            return base.Equals(obj);
        }

        /// <summary>
        /// Same rule as in CyclicTiming: both null is true, exactly one null is false, otherwise
        /// obj1.Equals(obj2).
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
