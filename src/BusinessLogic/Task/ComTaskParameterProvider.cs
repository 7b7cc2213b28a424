/*
 * Presents a communication task's settings as properties in a property grid, with the
 * ExpandableObjectConverter letting the object expand there. TaskType reads the task type through
 * ParameterAccess and labels the base type text as dynamic or static. TaskTiming holds a
 * TaskTiming object built from the constructor's arguments, and assigning it raises
 * OnParameterChanged. IsReadOnly locks TaskTiming unless its three underlying parameters are all
 * configurable.
 */
using System;
using System.Linq;
using System.ComponentModel;

using torneTec.FlexRayMM.GUI.InternalDesign.TypeEditors;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;

using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.BusDataModelSupporter;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    class ComTaskParameterProvider : TaskParameterProvider
    {
        /// <summary>
        /// Fetched from the global accessor on every read rather than cached; it supplies the
        /// parameter identifiers passed to ParameterAccess.
        /// </summary>
        private IBusCfgCommunicationTaskData TaskData
        {
            get { return GlobalAccessor.BDASHelper.BusCfgCommunicationTaskIfc.Data; }
        }

        private TaskTiming taskTiming;

        public ComTaskParameterProvider(TorneTec.Hbc.Data.IObjectBase ComTask, IdSPACENodeConsistencyChecker Checker, IdSPACENodeConfigurationSupporter Supporter,IParameterAccess parameterAccess)
            : base(ComTask, Checker, Supporter,parameterAccess)
        {

            // Built from the same task, checker, supporter and parameter access handed to the base
            // class, so both see the same element.
            taskTiming = new TaskTiming(ComTask, Checker, Supporter, parameterAccess);
        }

        [Browsable(true)]
        [Category("Task")]
        public override object TaskType
        {
            get
            {
                ECommunciationTaskType taskType = ParameterAccess.GetParameter<ECommunciationTaskType?, ECommunciationTaskType>(ECUElement, TaskData.TaskType);
                switch (taskType)
                {
                    case ECommunciationTaskType.CommunicationTaskTypeDynChannelA:
                    case ECommunciationTaskType.CommunicationTaskTypeDynChannelB:
                    case ECommunciationTaskType.CommunicationTaskTypeDynChannelAB:
                        // For the three dynamic-channel types the base text gets " dynamic"
                        // appended; any other value falls to default and gets " static".
                        return String.Format("{0} dynamic", base.TaskType);
                    default:
                        return String.Format("{0} static", base.TaskType);
                }
            }
        }

        [Editor(typeof(TaskParameterEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("Configurable")]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(true)]
        public TaskTiming TaskTiming
        {
            get { return taskTiming; }
            set
            {
                taskTiming = value;
                // RefreshProperties.All on this property makes the grid re-read every property
                // after the change.
                OnParameterChanged();
            }
        }

        protected override bool IsReadOnly(PropertyDescriptor PD)
        {
            if (PD.Name.Equals("TaskTiming"))
            {
                // Read-only if any one parameter is not configurable, e.g. base cycle and offset
                // configurable but cycle repetition not gives true.
                return !ParameterAccess.GetConfigurable<int?>(ECUElement, TaskData.BaseCycle)
                    || !ParameterAccess.GetConfigurable<int?>(ECUElement, TaskData.CycleRepetition)
                    || !ParameterAccess.GetConfigurable<uint?>(ECUElement, TaskData.Offset);
            }
            // Every other property keeps the base class's read-only rule.
            return base.IsReadOnly(PD);
        }
    }
}
