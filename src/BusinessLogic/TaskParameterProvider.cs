/*
 * Exposes a task element's short name, type, WCET and WCET adjustment factor as grid properties on
 * top of ElementParameterProvider. Each setter writes the new value, asks the consistency checker
 * whether the task is still valid and restores the old value if it is not. The change notification
 * is raised whenever the value differed, even after a rollback, so the grid refreshes either way.
 * Read-only state for the three editable properties comes from the element's parameters rather
 * than from the base rule.
 */
using System;
using System.ComponentModel;

using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    class TaskParameterProvider : ElementParameterProvider
    {
        /// <summary>
        /// Consistency checker used by each setter to validate the new value after it has been
        /// written.
        /// </summary>
        FlexRayConfigurationManager.Interfaces.IdSPACENodeConsistencyChecker Checker;
        FlexRayConfigurationManager.Interfaces.IdSPACENodeConfigurationSupporter Supporter;

        public TaskParameterProvider(torneTec.FlexRayMM.FlexRayDataModel.Interfaces.IElement Task,
            FlexRayConfigurationManager.Interfaces.IdSPACENodeConsistencyChecker Checker, FlexRayConfigurationManager.Interfaces.IdSPACENodeConfigurationSupporter Supporter)
            : base(Task)
        {
            this.Checker = Checker;
            this.Supporter = Supporter;
        }

        [RefreshProperties(RefreshProperties.All), Browsable(true), Category("Configurable"),]
        public String ShortName
        {
            set
            {
                String oldShortName = GetParameter<String>("ShortName");
                // Setting the same name again does nothing; no checks or notifications are run.
                if (!oldShortName.Equals(value))
                {
                    SetParameter<String>("ShortName", value);
                    // The check runs after the new name is stored, so it validates the name as it
                    // now stands in the model.
                    if (Checker.IsTaskNameValid(m_Element.Id))
                    {
                        // ShortNameChangedEvent is raised only for an accepted name; a rejected
                        // name is silently reverted.
                        this.OnShortNameChanged();
                    }
                    else
                    {
                        SetParameter<String>("ShortName", oldShortName);
                    }
                    // Raised for accepted and rejected names alike, so the grid reloads and shows
                    // whichever name is now stored.
                    OnParameterChanged();
                }
            }
            get
            {
                return GetParameter<String>("ShortName");
            }
        }

        [Category("Task"), Browsable(true)]
        public virtual Object TaskType
        {
            get
            {
                // Only the three task element types have a label; any other type writes a debug
                // line and returns an empty string.
                switch (m_Element.Type)
                {
                    case EElementType.SynchronizationTask:
                        return "Synchronization Task";
                    case EElementType.CommunicationTask:
                        return "Communication Task";
                    case EElementType.ApplicationTask:
                        return "Application Task";
                    default:
                        System.Diagnostics.Debug.WriteLine("Unknown element type in TaskParameterProvider");
                        return "";
                }
            }
        }


        [Browsable(true), Category("Configurable"), RefreshProperties(RefreshProperties.All)]
        public UInt32 WCET
        {
            set
            {
                UInt32 oldWCETValue = GetParameter<UInt32>("WCET");
                if (oldWCETValue != value)
                {
                    SetParameter<UInt32>("WCET", value);
                    // A timing-invalid WCET is put back to the old value; OnParameterChanged still
                    // follows.
                    if (!Checker.IsTaskTimingValid(m_Element.Id))
                    {
                        SetParameter<UInt32>("WCET", oldWCETValue);
                    }
                    OnParameterChanged();
                }
            }
            get
            {
                return GetParameter<UInt32>("WCET");
            }
        }


        [Browsable(true), Category("Configurable"), TypeConverter(typeof(UICultureDoubleConverter)), RefreshProperties(RefreshProperties.All)]
        public double WCETAdjustmentFactor
        {
            set
            {
                double oldWCETAdjustmentFactorValue = GetParameter<double>("WCETAdjustmentFactor");
                if (oldWCETAdjustmentFactorValue != value)
                {
                    SetParameter<double>("WCETAdjustmentFactor", value);
                    // WCET is recalculated from the new factor before the timing check, since the
                    // check reads the derived WCET.
                    Supporter.RecalculateWCET(m_Element.Id);
                    if (!Checker.IsTaskTimingValid(m_Element.Id))
                    {
                        SetParameter<double>("WCETAdjustmentFactor", oldWCETAdjustmentFactorValue);
                        // The rollback also recalculates WCET, so the derived value matches the
                        // restored factor again.
                        Supporter.RecalculateWCET(m_Element.Id);
                    }
                    OnParameterChanged();
                }
            }
            get
            {
                return GetParameter<double>("WCETAdjustmentFactor");
            }
        }


        public event PropertyChangedEventHandler ShortNameChangedEvent;
        protected void OnShortNameChanged()
        {
            if (null != ShortNameChangedEvent)
            {
                ShortNameChangedEvent(this, new PropertyChangedEventArgs("ShortName"));
            }
        }

        protected override bool IsReadOnly(PropertyDescriptor PD)
        {
            // WCET, ShortName and WCETAdjustmentFactor take their read-only state from the
            // element's parameters; all other properties fall back to the base class.
            if (PD.Name.Equals("WCET"))
            {
                return IsParameterReadOnly(m_Element, "WCET");
            }
            else

                if (PD.Name.Equals("ShortName"))
                {
                    return IsParameterReadOnly(m_Element, "ShortName");
                }
                else

                    if (PD.Name.Equals("WCETAdjustmentFactor"))
                    {
                        return IsParameterReadOnly(m_Element, "WCETAdjustmentFactor");
                    }
            return base.IsReadOnly(PD);
        }
    }
}
