namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task
{
  using System;
  using System.ComponentModel;

  using TorneTec.Hbc.Data;
  using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
  using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
  using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
  using torneTec.FlexRayMM.GUI.InternalDesign.Tools;

  /// <summary>
  /// This parameter provider allows save modification of Synchronization Task parameter of a given version
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  internal class SynchronizationTaskParameterProvider: TaskParameterProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SynchronizationTaskParameterProvider"/> class.
    /// </summary>
    /// <param name="SynchronizationTask">The synchronization task of the accessed destination element</param>
    /// <param name="Checker">The consistency checker of the torneTec ComAPI</param>
    /// <param name="Supporter">The node configuration supporter of the torneTec ComAPI</param>
    /// <param name="parameterAccess">Need to access save modifications of configurable fields</param>
    public SynchronizationTaskParameterProvider(IObjectBase SynchronizationTask, IdSPACENodeConsistencyChecker Checker, IdSPACENodeConfigurationSupporter Supporter, IParameterAccess parameterAccess)
      : base(SynchronizationTask, Checker, Supporter, parameterAccess)
    {
      // The timing object wraps the same task, checker, supporter and access, so its edits hit the
      // same element.
      this.TaskTiming = new TaskTiming(SynchronizationTask, Checker, Supporter, parameterAccess);
    }

    #region Properties

    /// <summary>
    /// Gets the Synchronization task data
    /// </summary>
    private IBusCfgGroundStateTaskData GSTData
    {
      get
      {
        return GlobalAccessor.BDASHelper.BusCfgGroundStateTaskIfc.Data;
      }
    }

    /// <summary>
    /// Gets the task timing object within this synchronization task object
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Category("Configurable")]
    public TaskTiming TaskTiming
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets or sets a value indicating the cold / warmStart or no-SyncNode role
    /// </summary>
    [System.ComponentModel.RefreshProperties(RefreshProperties.All)]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Category("Configurable")]
    public EStartupSyncMode StartupSyncMode
    {
      get
      {
        return this.ParameterAccess.GetParameter<EStartupSyncMode?, EStartupSyncMode>(ECUElement, this.GSTData.StartupSyncMode);
      }

      set
      {
        // Written without validation or rollback, unlike the timing setters.
        ParameterAccess.SetParameter<EStartupSyncMode?>(ECUElement, GSTData.StartupSyncMode, value);
      }
    }

    /// <summary>
    /// Gets a value indicating whether shifted mode is used or not
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Category("Task")]
    public object IsShifted
    {
      get
      {
        return this.ParameterAccess.GetParameter<bool?>(ECUElement, GSTData.IsShifted);
      }
    }

    /// <summary>
    /// Gets the phase shift value. This is only available of WakeupTiming is shifted
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Category("Task")]
    public object PhaseShift
    {
      get
      {
        return this.ParameterAccess.GetParameter<int?>(ECUElement, GSTData.PhaseShift);
      }
    }
    #endregion

    /// <summary>
    /// Makes the TaskTiming read only
    /// </summary>
    /// <param name="PD">Description</param>
    /// <returns>Description</returns>
    protected override bool IsReadOnly(PropertyDescriptor PD)
    {
      if (PD.Name.Equals("TaskTiming"))
      {
        // The whole timing node is read-only as soon as any one of base cycle, cycle repetition or
        // offset is not configurable.
        return !ParameterAccess.GetConfigurable<int?>(ECUElement, GSTData.BaseCycle) || !ParameterAccess.GetConfigurable<int?>(ECUElement, GSTData.CycleRepetition) || !ParameterAccess.GetConfigurable<uint?>(ECUElement, GSTData.Offset);
      }

      return base.IsReadOnly(PD);
    }
  }
}
