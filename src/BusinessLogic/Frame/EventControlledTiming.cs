/*
 * Exposes one frame's three debounce timing parameters for a property grid, picking the channel-A
 * or second-channel accessors once in the constructor. Each property reads its value again through
 * the inherited ParameterAccess and element on every access and converts it with
 * Helper.GetCurrentCultureString. ToString and Equals build on those same reads, so both reflect
 * the data as it is at call time.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;

using System;
using System.ComponentModel;
using System.Text;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using Data = global::TorneTec.Hbc.Data;

/// <summary>
/// ExpandableObjectConverter lets a property grid show this object as an expandable node with its
/// browsable properties beneath it.
/// </summary>
[TypeConverter(typeof(ExpandableObjectConverter))]
public class EventControlledTiming : ElementParameterProvider
{
    private readonly Data.IDataAccessor<Double?> m_DebounceTimeRangeParameterName;
    private readonly Data.IDataAccessor<Double?> m_DebounceTimeRangeToleranceMinValueParamaterName;
    private readonly Data.IDataAccessor<Double?> m_DbounceTimeRangeToleranceMaxValueParameterName;

    public EventControlledTiming(Data.IObjectBase ECUFrame, EChannelPosition channel, IParameterAccess parameterAccess) :
        base(ECUFrame, parameterAccess)
    {
        // Only eCP_CHANNEL_A selects the channel-A accessors; every other channel value falls
        // through to the Ch2 accessors.
        if (channel == EChannelPosition.eCP_CHANNEL_A)
        {
            this.m_DebounceTimeRangeParameterName = FrameData.DebounceTimeRange;
            this.m_DebounceTimeRangeToleranceMinValueParamaterName = FrameData.DebounceTimeRangeToleranceMinValue;
            this.m_DbounceTimeRangeToleranceMaxValueParameterName = FrameData.DebounceTimeRangeToleranceMaxValue;
        }
        else
        {
            this.m_DebounceTimeRangeParameterName = FrameData.DebounceTimeRangeCh2;
            this.m_DebounceTimeRangeToleranceMinValueParamaterName = FrameData.DebounceTimeRangeToleranceMinValueCh2;
            this.m_DbounceTimeRangeToleranceMaxValueParameterName = FrameData.DebounceTimeRangeToleranceMaxValueCh2;
        }
    }

    /// <summary>
    /// Resolved through GlobalAccessor on each use, so the global helper must be ready before the
    /// constructor runs.
    /// </summary>
    private IKMatrixFrameData FrameData => GlobalAccessor.BDASHelper.KMatrixFrameIfc.Data;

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
        // Trims the last two characters of what the three Append calls wrote; StringBuilder throws
        // ArgumentOutOfRangeException if fewer than two were written.
        stringBuilder.Length -= 2;

        return stringBuilder.ToString();
    }

    public override Boolean Equals(Object obj)
    {
        // Null and objects of other types fail this pattern and go to the base class comparison;
        // matching instances compare the three converted values pair by pair.
        if (obj is EventControlledTiming eventControlledTiming)
        {
            return
                CyclicTiming.EqualsValueOrBothNull(DebounceTimeRange, eventControlledTiming.DebounceTimeRange) &&
                CyclicTiming.EqualsValueOrBothNull(DebounceTimeRangeMinTolerance, eventControlledTiming.DebounceTimeRangeMinTolerance) &&
                CyclicTiming.EqualsValueOrBothNull(DebounceTimeRangeMaxTolerance, eventControlledTiming.DebounceTimeRangeMaxTolerance);
        }

        return base.Equals(obj);
    }
}
