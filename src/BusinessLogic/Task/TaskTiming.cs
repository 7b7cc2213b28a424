/*
 * Presents a task's base cycle, cycle repetition and offset as read-only grid properties, and
 * offers SetValues as the single way to change them. Reads and writes go through the
 * ParameterAccess and ECUElement from TaskBase, with descriptors taken from the global accessor on
 * each access. SetValues commits the new values, asks the supporter to recompute WCET, and lets
 * the consistency checker decide whether the change stays.
 */
using System;
using TorneTec.ECU.Blueprint.Helpers;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls.ProjectSettings;
using System.ComponentModel;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using System.Windows;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using TorneTec.ECU.Blueprint.Technology.FlexRay.Data;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    class TaskTiming : TaskBase
    {
        /// <summary>
        /// Two construction paths exist: from a task object plus its checker and supporter, or from
        /// an existing ITaskSupporter. Both pass the parameter access on to TaskBase.
        /// </summary>
        public TaskTiming(IObjectBase task, IdSPACENodeConsistencyChecker checker,
                          IdSPACENodeConfigurationSupporter supporter, IParameterAccess parameterAccess)
            : base(task, parameterAccess, checker, supporter)
        {

        }

        public TaskTiming(ITaskSupporter other, IParameterAccess parameterAccess)
            : base(other, parameterAccess) 
        {

        }

        private torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgAbstractTaskData TaskData
        {
            get
            {
                return GlobalAccessor.BDASHelper.BusCfgAbstractTaskIfc.Data;
            }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        public int BaseCycle
        {
            get
            {
                return ParameterAccess.GetParameter<int?, int>(ECUElement, TaskData.BaseCycle);				
            }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        public int CycleRepetition
        {
            get
            {
                return ParameterAccess.GetParameter<int?,int>(ECUElement, TaskData.CycleRepetition);
            }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        public uint Offset
        {
            get
            {
                return ParameterAccess.GetParameter<uint?,uint>(ECUElement, TaskData.Offset);
            }
        }
        
        /// <summary>
        /// Compact summary for the collapsed grid row; for example, base cycle 1, repetition 4 and
        /// offset 2 give "BC:1; CR:4; OFF:2".
        /// </summary>
        public override string ToString()
        {
            return String.Format("BC:{0}; CR:{1}; OFF:{2}", BaseCycle, CycleRepetition, Offset);
        }

        /// <summary>
        /// Sets BC, CR and OFF of the task instance belonging to the current ECU element
        /// </summary>
        public void SetValues(int BC, int CR, uint OF)
        {
            // The id is read before any change and is used for both the WCET recalculation and the
            // validity check.
            string id = GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(this.ECUElement);

            // The current values are captured before anything is written, so they can be restored
            // if the new combination is rejected.
            int b = this.BaseCycle;
            int r = this.CycleRepetition;
            uint o = this.Offset;

            this.ParameterAccess.SetParameter<int?>(this.ECUElement, TaskData.BaseCycle, BC);
            this.ParameterAccess.SetParameter<int?>(this.ECUElement, TaskData.CycleRepetition, CR);
            this.ParameterAccess.SetParameter<uint?>(this.ECUElement, TaskData.Offset, OF);

            // WCET is recomputed before validating because the check runs on the updated task
            // data.
            this.Supporter.RecalculateWCET(id);

            // On rejection all three old values are written back and WCET is recomputed again,
            // leaving the task as it was. The method returns nothing, so a caller sees a rejection
            // only by reading the properties again.
            if (!Checker.IsTaskTimingValid(id))
            {
                this.ParameterAccess.SetParameter<int?>(this.ECUElement, TaskData.BaseCycle, b);
                this.ParameterAccess.SetParameter<int?>(this.ECUElement, TaskData.CycleRepetition, r);
                this.ParameterAccess.SetParameter<uint?>(this.ECUElement, TaskData.Offset, o);
                this.Supporter.RecalculateWCET(id);
            }
        }
    }   
}
