/*
 * Shows a communication task in a property grid on top of the task entries inherited from
 * TaskParameterProvider. It adds dynamic or static to the inherited TaskType text, based on the
 * task's ECommunciationTaskType. It also adds a TaskTiming entry, edited through
 * TaskParameterEditor, which is locked or unlocked depending on three timing parameters of the
 * task.
 */
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Business;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using System.ComponentModel;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class ComTaskParameterProvider : TaskParameterProvider
    {
        /// <summary>
        /// Wrapper over the same task element for BaseCycle, CycleRepetition and Offset. It is
        /// created in the constructor and replaced only by the TaskTiming setter.
        /// </summary>
        private TaskTiming m_TaskTiming;
        public ComTaskParameterProvider(IElement ComTask, IdSPACENodeConsistencyChecker Checker, IdSPACENodeConfigurationSupporter Supporter)
            : base(ComTask, Checker, Supporter)
        {
            m_TaskTiming = new TaskTiming(ComTask, Checker, Supporter);
        }

        [Category("Task")]
        [Browsable(true)]
        public override object TaskType
        {
            get
            {
                // The type is read here as an enum, while base.TaskType supplies the displayed
                // text. The three listed cases get " dynamic" appended, and every other value gets
                // " static".
                switch (GetParameter<ECommunciationTaskType>("TaskType"))
                {
                    case ECommunciationTaskType.DynamicSegmentTransmission:
                    case ECommunciationTaskType.StaticSegmentTransmitAndReceive:
                    case ECommunciationTaskType.DynamicSegmentReception:
                        return base.TaskType + " dynamic";
                    default:
                        return base.TaskType + " static";
                }
            }
        }

        [Category("Configurable")]
        [Browsable(true)]
        [Editor(typeof(TaskParameterEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [RefreshProperties(RefreshProperties.All)]
        public TaskTiming TaskTiming
        {
            get
            {
                return m_TaskTiming;
            }
            set
            {
                m_TaskTiming = value;
                // This notification, together with RefreshProperties.All, makes the grid re-read
                // every entry after a new TaskTiming is assigned.
                OnParameterChanged();
            }
        }

        protected override bool IsReadOnly(PropertyDescriptor PD)
        {
            if (PD.Name.Equals("TaskTiming"))
            {
                // The timing entry is locked when any one of its three parameters is read-only,
                // because TaskTiming.SetValues writes all three together.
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
