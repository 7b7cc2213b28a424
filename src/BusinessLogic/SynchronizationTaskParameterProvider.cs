/*
 * Shows a synchronization task in a property grid. To the TaskParameterProvider entries it adds a
 * TaskTiming group, an editable StartupSyncMode, and the read-only IsShifted and PhaseShift
 * values. TaskTiming wraps the same task element. Its read-only state comes from the task's
 * BaseCycle, CycleRepetition and Offset parameters.
 */
using System;
using System.ComponentModel;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class SynchronizationTaskParameterProvider : TaskParameterProvider
    {
        /// <summary>
        /// Created once in the constructor. TaskTiming has no setter, so the grid cannot replace
        /// this object, only show it.
        /// </summary>
        private TaskTiming m_TaskTiming;

        public SynchronizationTaskParameterProvider(IElement SynchronizationTask, IdSPACENodeConsistencyChecker Checker, IdSPACENodeConfigurationSupporter Supporter)
            : base(SynchronizationTask, Checker, Supporter)
        {
            m_TaskTiming = new TaskTiming(SynchronizationTask, Checker, Supporter);
        }

        [Category("Configurable")]
        [Browsable(true)]
        public torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.TaskTiming TaskTiming
        {
            get
            {
                return m_TaskTiming;
            }
        }

        [Category("Configurable")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EStartupSyncMode StartupSyncMode
        {
            get
            {
                // Read as the enum type, so the grid offers the EStartupSyncMode values for
                // editing.
                return GetParameter<EStartupSyncMode>("StartupSyncMode");
            }
            set
            {
                // The value is written to the task before OnParameterChanged fires.
                // RefreshProperties.All then makes the grid re-read every entry.
                SetParameter("StartupSyncMode", value);
                OnParameterChanged();
            }
        }

        [Category("Task")]
        [Browsable(true)]
        public object IsShifted
        {
            get
            {
                return GetParameter<object>("IsShifted");
            }
        }

        [Category ("Task")]
        [Browsable (true)]
        public object PhaseShift
        {
            get
            {
                return GetParameter<object>("PhaseShift");
            }
        }

        protected override bool IsReadOnly(PropertyDescriptor PD)
        {
            if (PD.Name.Equals("TaskTiming"))
            {
                // Locks the timing group if any of its three parameters is read-only, since
                // TaskTiming.SetValues writes them as one set.
                return IsParameterReadOnly(m_Element, "BaseCycle") ||
                    IsParameterReadOnly(m_Element, "CycleRepetition") ||
                    IsParameterReadOnly(m_Element, "Offset");
            }
            else
            {
                return base.IsReadOnly(PD);
            }
        }
    }
}
