/*
 * Exposes an event-controlled timing object's debounce time value and its minimum and maximum
 * tolerances for a property grid. Unlike the frame-level variant there is no channel choice: the
 * constructor always binds the three accessors from the event-controlled timing data interface.
 * Every property re-reads and converts its value through ParameterAccess on each access, and
 * ToString and Equals both rely on those reads.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;

using System;
using System.ComponentModel;
using System.Text;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using Data = global::TorneTec.Hbc.Data;

[TypeConverter(typeof(ExpandableObjectConverter))]
public class EventControlledTimingTM : ElementParameterProvider
{
    private readonly Data.IDataAccessor<Double?> m_DebounceTimeRangeParameterName;
    private readonly Data.IDataAccessor<Double?> m_DebounceTimeRangeToleranceMinValueParamaterName;
    private readonly Data.IDataAccessor<Double?> m_DbounceTimeRangeToleranceMaxValueParameterName;

    /// <summary>
    /// eventTiming goes to the base constructor; the getters read their values from the inherited
    /// ECUElement.
    /// </summary>
    public EventControlledTimingTM(Data.IObjectBase eventTiming,IParameterAccess parameterAccess) :
        base(eventTiming, parameterAccess)
    {
        this.m_DebounceTimeRangeParameterName = EventData.DebounceTimeRangeValue;
        this.m_DebounceTimeRangeToleranceMinValueParamaterName = EventData.DebounceTimeRangeMinValue;
        this.m_DbounceTimeRangeToleranceMaxValueParameterName = EventData.DebounceTimeRangeMaxValue;
    }

    /// <summary>
    /// Looked up through GlobalAccessor on each use, so the global helper must be available before
    /// construction.
    /// </summary>
    private IKMatrixEventControlledTimingData EventData => GlobalAccessor.BDASHelper.KMatrixEventControlledTiming.Data;

    [Browsable(true)]
    public Object DebounceTimeRange => Helper.GetCurrentCultureString(
        ParameterAccess.GetParameter<Double?>(ECUElement, this.m_DebounceTimeRangeParameterName));

    [Browsable(true)]
    public Object DebounceTimeRangeMinTolerance => Helper.GetCurrentCultureString(
        ParameterAccess.GetParameter<Double?>(ECUElement, this.m_DebounceTimeRangeToleranceMinValueParamaterName));

    [Browsable(true)]
    public Object DebounceTimeRangeMaxTolerance => Helper.GetCurrentCultureString(
        ParameterAccess.GetParameter<Double?>(ECUElement, this.m_DbounceTimeRangeToleranceMaxValueParameterName));

    public override string ToString()
    {
        var stringBuilder = new StringBuilder(40);
        Helper.Append(stringBuilder, $"DT:", DebounceTimeRange);
        Helper.Append(stringBuilder, $"DTMIN:", DebounceTimeRangeMinTolerance);
        Helper.Append(stringBuilder, $"DTMAX:", DebounceTimeRangeMaxTolerance);
        // Removes the final two characters written by the Append calls; setting Length below zero
        // would throw ArgumentOutOfRangeException.
        stringBuilder.Length -= 2;

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Compares the displayed values of another <see cref="EventControlledTimingTM"/>; any other
    /// object uses reference equality.
    /// </summary>
    public override Boolean Equals(Object obj)
    {
        // Only this class or a subclass matches; an EventControlledTiming with equal values is a
        // separate type and goes to the base comparison.
        if (obj is EventControlledTimingTM eventControlledTiming)
        {
            return
                CyclicTiming.EqualsValueOrBothNull(this.DebounceTimeRange, eventControlledTiming.DebounceTimeRange) &&
                CyclicTiming.EqualsValueOrBothNull(this.DebounceTimeRangeMinTolerance, eventControlledTiming.DebounceTimeRangeMinTolerance) &&
                CyclicTiming.EqualsValueOrBothNull(this.DebounceTimeRangeMaxTolerance, eventControlledTiming.DebounceTimeRangeMaxTolerance);
        }
        
        return base.Equals(obj);
    }
}
