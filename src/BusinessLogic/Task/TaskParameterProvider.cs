namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task
{
  using System;
  using System.ComponentModel;

  using TorneTec.Hbc.Data;
  using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
  using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces;
  using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
  using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
  using torneTec.FlexRayMM.GUI.InternalDesign.Tools;

  /// <summary>
  /// This is the base class for mostly all tasks. However, a synchronization task inherits
  /// this class as well.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  internal class TaskParameterProvider: TaskBase
  {
    /// <summary>
    /// The ID of the task (Used to access ShortName and to propose an alternative SortName on
    /// shortname change.
    /// </summary>
    private string m_ElementId;

    /// <summary>
    /// Initializes a new instance of the <see cref="TaskParameterProvider"/> class.
    /// </summary>
    /// <param name="Task">The task!</param>
    /// <param name="checker">Consistency checker</param>
    /// <param name="supporter">Node Supporter</param>
    /// <param name="parameterAccess">ParameterAccess</param>
    public TaskParameterProvider(IObjectBase Task, IdSPACENodeConsistencyChecker checker, IdSPACENodeConfigurationSupporter supporter, IParameterAccess parameterAccess)
      : base(Task, parameterAccess, checker, supporter)
    {
      // The id is captured once at construction, so it stays stable while the ShortName is
      // renamed; the checker and supporter look the task up by this id.
      m_ElementId = GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(ECUElement);
    }

    /// <summary>
    /// Gets the abstract task data interface
    /// </summary>
    protected IBusCfgAbstractTaskData AbstractTaskData
    {
      get
      {
        return GlobalAccessor.BDASHelper.BusCfgAbstractTaskIfc.Data;
      }
    }

    /// <summary>
    /// Gets or sets the shortname of the task. The task has to be configurable in order to do that.
    /// </summary>
    [System.ComponentModel.RefreshProperties(RefreshProperties.All)]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Category("Configurable")]
    public string ShortName
    {
      get
      {
        return this.ParameterAccess.GetParameter<string>(this.ECUElement, AbstractTaskData.ShortName);
      }

      set
      {
        // Throws if the stored name is null, because Equals is called on it.
        string oldShortName = ShortName;

        if(!oldShortName.Equals(value))
        {
          // The new value is written first because the checker inspects the stored model, not the
          // candidate value.
          ParameterAccess.SetParameter<string>(ECUElement, AbstractTaskData.ShortName, value);

          if (Checker.IsTaskNameValid(m_ElementId))
          {
            OnShortNameChanged();
          }
          else
          {
            // An invalid name is rolled back to the old one and no change event is raised.
            ParameterAccess.SetParameter(ECUElement, AbstractTaskData.ShortName, oldShortName);
          }
        }
      }
    }

    /// <summary>
    /// Gets the Tasktype in string representation
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Category("Task")]
    public virtual object TaskType
    {
      get
      {
        // Checks run in this order and the first match wins; an element matching none of them
        // shows an empty string.
        if(GlobalAccessor.BDASHelper.BusCfgApplicationTaskIfc.CanHandleEntity(ECUElement))
        {
          return "Application Task";
        }

        if(GlobalAccessor.BDASHelper.BusCfgCommunicationTaskIfc.CanHandleEntity(ECUElement))
        {
          return "Communication Task";
        }

        if (GlobalAccessor.BDASHelper.BusCfgGroundStateTaskIfc.CanHandleEntity(ECUElement))
        {
          return "Synchronization Task";
        }

        return "";
      }
    }

    /// <summary>
    /// Gets or sets the worst case execution time which is only available for configurable
    /// destinations
    /// </summary>
    [System.ComponentModel.RefreshProperties(RefreshProperties.All)]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Category("Configurable")]
    public uint WCET
    {
      get
      {
        // Reads a nullable value but exposes a plain uint, so the two-type overload decides what
        // an unset value becomes.
        return this.ParameterAccess.GetParameter<uint?, uint>(ECUElement, AbstractTaskData.WCET);
      }

      set
      {
        uint oldWCET = WCET;
        
        if(oldWCET != value)
        {
          // Written before validation; if the checker rejects the timing, the previous value is
          // restored.
          this.ParameterAccess.SetParameter<uint?>(this.ECUElement, this.AbstractTaskData.WCET, value);

          if (!Checker.IsTaskTimingValid(m_ElementId))
          {
            ParameterAccess.SetParameter<uint?>(ECUElement, AbstractTaskData.WCET, oldWCET);
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the adjustment factor of the task. This is only available for a task
    /// having a WCET which can be calculated with this factor. Otherwise, WCET is just
    /// a figure.
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.RefreshProperties(RefreshProperties.All)]
    [System.ComponentModel.Category("Configurable")]
    [TypeConverter(typeof(UICultureDoubleConverter))]
    public double WCETAdjustmentFactor
    {
      get
      {
        return ParameterAccess.GetParameter<double?, double>(ECUElement, AbstractTaskData.WCETAdjustmentFactor);
      }

      set
      {
        double oldWCETAdjustmentFactor = WCETAdjustmentFactor;

        // Exact floating-point comparison: a value that differs only slightly still counts as a
        // change and goes through validation.
        if (oldWCETAdjustmentFactor != value)
        {
          ParameterAccess.SetParameter<double?>(ECUElement, AbstractTaskData.WCETAdjustmentFactor, value);
          // WCET is recomputed from the new factor before the check, because the checker validates
          // the resulting timing.
          Supporter.RecalculateWCET(m_ElementId);

          if (!Checker.IsTaskTimingValid(m_ElementId))
          {
            ParameterAccess.SetParameter<double?>(ECUElement, AbstractTaskData.WCETAdjustmentFactor, oldWCETAdjustmentFactor);
            // After restoring the old factor, WCET must be recomputed again, or the rejected
            // result would remain stored.
            Supporter.RecalculateWCET(m_ElementId);
          }
        }
      }
    }

    /// <summary>
    /// Defines a custom event listener for shortName change.
    /// </summary>
    public event PropertyChangedEventHandler ShortNameChangedEvent;

    /// <summary>
    /// Helper method to dispatch the event.
    /// </summary>
    protected void OnShortNameChanged()
    {
      if (ShortNameChangedEvent != null)
      {
        ShortNameChangedEvent(this, new PropertyChangedEventArgs("ShortName"));
      }
    }

    /// <summary>
    /// Returns whether the property is read-only or not.
    /// </summary>
    /// <param name="PD">The PropertyDescriptor.</param>
    /// <returns>Allow overwritings of this method to give information about readability on a per property basis.</returns>
    /// <remarks>In principle we don't need the WCETAdjustmentFactor within this condition. The parameter is
    /// by design not configurable if WCET is not configurable. However, there is an ECU element which 
    /// offers a configurable WCET attribute but not configurable adjustment factor (Which internally is
    /// calculated from the other two which sums up with two non configurable attributes).
    /// Thus, we have to use a constraint on this IsReadOnly Method.</remarks>
    protected override bool IsReadOnly(PropertyDescriptor PD)
    {
      // Matching is by property name string, so renaming a property silently drops its rule and
      // leaves it to the default.
      if(PD.Name.Equals("WCET"))
      {
        return !this.ParameterAccess.GetConfigurable<uint?>(this.ECUElement, this.AbstractTaskData.WCET);
      }

      if (PD.Name.Equals("ShortName"))
      {
        return !this.ParameterAccess.GetConfigurable<string>(this.ECUElement, this.AbstractTaskData.ShortName);
      }

      if (PD.Name.Equals("WCETAdjustmentFactor"))
      {
        // Checked separately from WCET because an element may allow WCET to be configured while
        // the factor cannot be.
        return !this.ParameterAccess.GetConfigurable<double?>(this.ECUElement, this.AbstractTaskData.WCETAdjustmentFactor);
      }

      return base.IsReadOnly(PD);
    }
  }
}
