using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;

using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task
{
    using static torneTec.FlexRayMM.GUI.InternalDesign.Tools.GlobalAccessor;

  /// <summary>
  /// Adapter for the property browser to access application task timing data
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  class ApplicationTaskTiming : TaskBase
  {
    private string m_ElementId;

    /// <summary>Construction of adapter for a newly created task</summary>
    /// <param name="Task">Application task node</param>
    /// <param name="checker"> Checker </param>
    /// <param name="supporter">Configuration support interface</param>
    /// <param name="parameterAccess">Data access interface</param>
    public ApplicationTaskTiming( TorneTec.Hbc.Data.IObjectBase Task, IdSPACENodeConsistencyChecker checker, IdSPACENodeConfigurationSupporter supporter, IParameterAccess parameterAccess )
      : base( Task, parameterAccess, checker, supporter )
    {
      // The element id is read once at construction; SetValues uses it to recalculate and check
      // the timing.
      m_ElementId = BDASHelper.BusCfgIdAccessor.GetValue( this.ECUElement );
    }

    /// <summary>Copy construction</summary>
    /// <param name="other">Other task adapter</param>
    /// <param name="parameterAccess">Data access interface</param>
    public ApplicationTaskTiming( ITaskSupporter other, IParameterAccess parameterAccess )
      : base( other, parameterAccess )
    {
      m_ElementId = BDASHelper.BusCfgIdAccessor.GetValue( this.ECUElement );
    }

    /// <summary>Accessor for task data</summary>
    private IBusCfgApplicationTaskData TaskData   
    {
      get
      {
        return BDASHelper.BusCfgApplicationTaskIfc.Data;
      }
    }

    /// <summary> Base cycle </summary>
    [ReadOnly(true)]
    [Browsable(true)]
    public int BaseCycle
    {
      get
      {
        // The property is read-only in the browser; timing changes go through SetValues so they
        // are validated.
        return ParameterAccess.GetParameter<int?, int>( this.ECUElement, TaskData.BaseCycle );
      }
    }
    /// <summary> Cycle repetition </summary>
    [ReadOnly( true )]
    [Browsable( true )]
    public int CycleRepetition
    {
      get
      {
        return ParameterAccess.GetParameter<int?, int>( this.ECUElement, TaskData.CycleRepetition );
      }
    }

    /// <summary> Offsets </summary>
    [ReadOnly( true )]
    [Browsable( true )]
    public string Offsets
    {
      get
      {
        // The text is the single Offset first, then each entry of OffsetsVector, joined by "; ".
        // For example, Offset 5 and vector {10, 20} give "5; 10; 20", which Parse splits back into
        // the same values.
        IList<uint> list = ParameterAccess.GetParameter<IList<uint>>( ECUElement, TaskData.OffsetsVector );
        StringBuilder builder = new StringBuilder();
        builder.Append( ParameterAccess.GetParameter<uint?, uint>( ECUElement, TaskData.Offset ) );
        foreach( uint offset in list )
        {
          // The Offset is always appended first, so the builder is never empty here and every
          // vector entry gets a separator in front of it.
          if( builder.Length > 0 )
          {
            builder.Append( "; " );
          }
          builder.Append( offset );
        }
        return builder.ToString();
      }
    }

    /// <summary>Setting of timing values for the task and its communication tasks without validation</summary>
    /// <param name="BC"> Base Cycle </param>
    /// <param name="CR"> Cycle Repetition </param>
    /// <param name="Offset"> Offset </param>
    /// <param name="OffsetsVector">Offset vector</param>
    private void SetValuesWithoutCheck(int BC, int CR, uint Offset, IList<uint> OffsetsVector)
    {
      ParameterAccess.SetParameter<int?>( ECUElement, TaskData.BaseCycle, BC );
      ParameterAccess.SetParameter<int?>( ECUElement, TaskData.CycleRepetition, CR );
      ParameterAccess.SetParameter<IList<uint>>( ECUElement, TaskData.OffsetsVector, OffsetsVector );
      ParameterAccess.SetParameter<uint?>( ECUElement, TaskData.Offset, Offset );
      // Communication tasks receive the base cycle, cycle repetition and single offset, but not
      // the offset vector.
      foreach( TorneTec.Hbc.Data.IObjectBase obj in BDASHelper.BusCfgApplicationTaskIfc.Relations.IsParentOfBusCfgCommunicationTask.Children( ECUElement ) )
      {
        ParameterAccess.SetParameter<int?>( obj, BDASHelper.BusCfgCommunicationTaskIfc.Data.BaseCycle, BC );
        ParameterAccess.SetParameter<int?>( obj, BDASHelper.BusCfgCommunicationTaskIfc.Data.CycleRepetition, CR );
        ParameterAccess.SetParameter<uint?>( obj, BDASHelper.BusCfgCommunicationTaskIfc.Data.Offset, Offset );
      }
    }

    /// <summary>Decomposition of offset value</summary>
    /// <param name="value"> Offset Value </param>
    /// <param name="Offset"> Offset Value </param>
    /// <returns> Task Offset Value </returns>
    private static IList<uint> Parse(string value, out uint Offset)
    {
      IList<uint> list = new List<uint>();
      // An empty string still yields one element, so the result is Offset 0 with an empty list.
      string[] values = value.Split( new char[] { ';' } );
      Offset = 0;
      if( values.Length > 0 )
      {

        values[0].Trim();
        // If the first element is not a number, TryParse leaves Offset at 0 and nothing is
        // reported.
        uint.TryParse( values[0], out Offset );
        for( Int32 i = 1; i < values.Length; ++i )
        {
          values[i].Trim();
          uint n;
          // Entries that are not numbers are dropped, so the list can be shorter than the number
          // of separators. For example, "5; x; 7" gives Offset 5 and the list {7}.
          if( uint.TryParse( values[i], out n ) )
          {
            list.Add( n );
          }
        }
      }
      return list;
    }

    /// <summary>Returns the string representation of a task</summary>
    /// <returns>The string representation</returns>
    public override string ToString()
    {
      return String.Format( "BC:{0}; CR:{1}; OFF:{2}", BaseCycle, CycleRepetition, Offsets );
    }

    /// <summary> Value set </summary>
    /// <param name="BC"> Base Cycle </param>
    /// <param name="CR"> Cycle Repetition </param>
    /// <param name="OFS"> offset </param>
    public void SetValues(int BC, int CR, string OFS)
    {
      // The old values must be read before SetValuesWithoutCheck overwrites them, because they are
      // the only copy used for the rollback below.
      int oldBC = BaseCycle;
      int oldCR = CycleRepetition;
      uint oldOffset = ParameterAccess.GetParameter<uint?, uint>( ECUElement, TaskData.Offset );
      IList<uint> oldOffsetVector = ParameterAccess.GetParameter<IList<uint>>( ECUElement, TaskData.OffsetsVector );
      uint Offset;
      IList<uint> OffsetVector = Parse( OFS, out Offset );
      SetValuesWithoutCheck( BC, CR, Offset, OffsetVector );
      this.Supporter.RecalculateWCET( this.m_ElementId );
      // Only the complete new timing is checked. If it is invalid, the values read above are
      // written back to the task and its communication tasks, and the worst-case execution time is
      // recalculated again so it matches the restored timing.
      if( !this.Checker.IsTaskTimingValid( this.m_ElementId ) )
      {
        SetValuesWithoutCheck( oldBC, oldCR, oldOffset, oldOffsetVector );
        this.Supporter.RecalculateWCET( this.m_ElementId );
      }
    }
  }
}
