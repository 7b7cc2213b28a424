/*
 * Exposes an application task's parameters to a property grid, reading and writing them through
 * ParameterAccess on the element passed to the base class. The setters for the function WCET and
 * for the entry and exit code WCETs write the new value, call Supporter.RecalculateWCET, and then
 * ask Checker whether the task timing is still valid. If it is not, they restore the old value and
 * recalculate again. The entry and exit WCETs belong to child communication tasks found by short
 * name. Which properties are visible and which are read-only depends on the parent ECU's board
 * type and on the settings of the other application tasks under that ECU.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using System.ComponentModel;
using System.Drawing.Design;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.GUI.InternalDesign.TypeEditors;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using System.Linq;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task
{
    using static torneTec.FlexRayMM.GUI.InternalDesign.Tools.GlobalAccessor;
/// <summary>
/// the property provider for an application task element is a bit more extended than the one for a task
/// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class ApplicationTaskParameterProvider : TaskParameterProvider
    {
        /// <summary>
        /// Built in the constructor from the same arguments as the base provider, and replaced only
        /// through the TaskTiming setter.
        /// </summary>
        private ApplicationTaskTiming taskTiming;
        /// <summary>
        /// Read once from ECUElement at construction, then used as the key for every WCET
        /// recalculation and every timing validity check in this class.
        /// </summary>
        private string m_ElementId;
        public ApplicationTaskParameterProvider(IObjectBase applicationTask, IdSPACENodeConsistencyChecker checker, 
            IdSPACENodeConfigurationSupporter supporter, IParameterAccess parameterAccess)
            : base(applicationTask, checker, supporter, parameterAccess)
        {
            this.taskTiming = new ApplicationTaskTiming(applicationTask,checker,supporter, parameterAccess);
            this.m_ElementId = BDASHelper.BusCfgIdAccessor.GetValue(ECUElement);
        }

        /// <summary>
        /// Fetched from BDASHelper on each access. It supplies the parameter descriptors used here
        /// for the function WCET, the real time test trigger, the data capture id and the short
        /// name.
        /// </summary>
        private IBusCfgApplicationTaskData TaskData { get { return BDASHelper.BusCfgApplicationTaskIfc.Data; } }

        /// <summary>
        /// the timing of the task
        /// </summary>
        /// <value>an instance of the ApplicationTaskTimingObject</value>
        [Editor(typeof(ApplicationTaskParameterEditor), typeof(UITypeEditor))]
        [Category("Configurable")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ApplicationTaskTiming TaskTiming
        {
            get { return taskTiming; }
            set
            {
                // The setter only swaps the instance and raises OnParameterChanged. It writes no
                // parameters itself.
                taskTiming = value;
                OnParameterChanged();
            }
        }

        /// <summary>
        /// the wcet in microseconds ot the function section of the task
        /// </summary>
        /// <value>an non-negative integer depicting microseconds</value>
        [Browsable(true)]
        [Category("Configurable")]
        [RefreshProperties(RefreshProperties.All)]
        public uint FunctionWCET
        {
            get
            {
                return ParameterAccess.GetParameter<uint?, uint>(ECUElement, TaskData.FunctionWCET);
            }
            set
            {
                // save old function wcet so we can roll back
                uint oldValue = ParameterAccess.GetParameter<uint?, uint>(ECUElement, TaskData.FunctionWCET);
                // An equal value skips the write, the recalculation and the check. For example,
                // with an old value of 200 and a new value of 500, 500 is written and
                // recalculated. If the timing is then invalid, 200 is written back. The caller is
                // not told that the change was refused.
                if (oldValue != value)
                {
                    // set value to new value
                    ParameterAccess.SetParameter<uint?>(ECUElement, TaskData.FunctionWCET, value);
                    // Recalculation runs before the validity check, so the check sees the state
                    // produced by the new value.
                    Supporter.RecalculateWCET(m_ElementId);
                    // check for consitency of update interval
                    if (!Checker.IsTaskTimingValid(m_ElementId))
                    {
                        // value is inconsistend thus roll back
                        ParameterAccess.SetParameter<uint?>(ECUElement, TaskData.FunctionWCET, oldValue);
                        // The second recalculation brings the derived WCET back in line with the
                        // restored value.
                        Supporter.RecalculateWCET(m_ElementId);
                    }
                }
            }
        }

        /// <summary>
        /// wcet of the communication entry code
        /// </summary>
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        [Category("Configurable")]
        public uint EntryComWCET
        {
            get
            {
                uint returnValue = 0;
                // The entry code task is looked up by short name on every read, so the result
                // follows changes to the communication task children.
                IObjectBase task = GetCorrectComTask("EntryCode");
                if (task != null)
                {
                    returnValue = ParameterAccess.GetParameter<uint?, uint>(task, AbstractTaskData.WCET);
                }
                else
                {
                    returnValue = 0; //there is no entry code task and hence WCET is 0.
                }
                return returnValue;
            }
            set
            {
                IObjectBase task = GetCorrectComTask("EntryCode");
                // Without an entry code task the assigned value is discarded without error.
                // IsReadOnly also marks the property read-only in that case.
                if (task != null)
                {
                    uint oldValue = ParameterAccess.GetParameter<uint?, uint>(task, AbstractTaskData.WCET);
                    if (oldValue != value)
                    {
                        // set value to new value
                        ParameterAccess.SetParameter<uint?>(task, AbstractTaskData.WCET, value);
                        // As with FunctionWCET, the WCET is recalculated before the check and
                        // again after a rollback of the entry code task's own WCET parameter.
                        Supporter.RecalculateWCET(m_ElementId);
                        if (!Checker.IsTaskTimingValid(m_ElementId))
                        {
                            // value is inconsistend thus roll back
                            ParameterAccess.SetParameter<uint?>(task, AbstractTaskData.WCET, oldValue);
                            Supporter.RecalculateWCET(m_ElementId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// wcet of the communication exit code
        /// </summary>
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        [Category("Configurable")]
        public uint ExitComWCET
        {
            get
            {
                // Same lookup as the entry code, but for the child communication task named
                // "ExitCode".
                IObjectBase task = GetCorrectComTask("ExitCode");
                if (task != null)
                {
                    return ParameterAccess.GetParameter<uint?, uint>(task, AbstractTaskData.WCET);
                }
                return 0; //there is no exit code task and hence WCET is 0.
            }
            set
            {
                IObjectBase task = GetCorrectComTask("ExitCode");
                // As with the entry code, a missing exit code task means the write is silently
                // ignored.
                if (task != null)
                {
                    uint oldValue = ParameterAccess.GetParameter<uint?, uint>(task, AbstractTaskData.WCET);
                    if (oldValue != value)
                    {
                        // set value to new value
                        ParameterAccess.SetParameter<uint?>(task, AbstractTaskData.WCET, value);
                        // As with the entry code, the exit code WCET is checked after a
                        // recalculation, and an invalid timing restores the previous value.
                        Supporter.RecalculateWCET(m_ElementId);
                        if (!Checker.IsTaskTimingValid(m_ElementId))
                        {
                            // value is inconsistend thus roll back
                            ParameterAccess.SetParameter<uint?>(task, AbstractTaskData.WCET, oldValue);
                            Supporter.RecalculateWCET(m_ElementId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// determines if this task is triggering a real time test
        /// </summary>
        /// <value>true if this task triggers the real time test else false</value>
        [Browsable(true)]
        [Category("Replay")]
        public bool IsUsedForRealTimeTestTriggering
        {
            get
            {
                bool? isRTTTrigger = ParameterAccess.GetParameter<bool?>(ECUElement, TaskData.RTTTrigger);
                // A trigger parameter with no value counts as not triggering.
                if (!isRTTTrigger.HasValue)
                {
                    return false;
                }
                return isRTTTrigger.Value;
            }
            set
            {
                // This setter does not check the other tasks. Only IsReadOnly keeps a second task
                // from being set as trigger through the grid.
                ParameterAccess.SetParameter<bool?>(ECUElement, TaskData.RTTTrigger, value);
            }
        }

        /// <summary>
        /// the id of the measurement block used for data capture input
        /// </summary>
        /// <value>the nodes measurement block id</value>
        [Browsable(true)]
        [Category("Logging")]
        [TypeConverter(typeof(DataCaptureIdConverter))]
        public int? DataCaptureBlockId
        {
            get
            {
                return ParameterAccess.GetParameter<int?>(ECUElement, TaskData.DataCaptureId);
            }
            set
            {
                // Both branches write the parameter, so assigning null clears the stored id rather
                // than leaving it unchanged.
                if (value.HasValue)
                {
                    ParameterAccess.SetParameter<int?>(ECUElement, TaskData.DataCaptureId, value.Value);
                }
                else
                {
                    ParameterAccess.SetParameter<int?>(ECUElement, TaskData.DataCaptureId, null);
                }

            }
        }

        /// <summary>
        /// all application tasks except the one this parameter provider instance is for
        /// </summary>
        /// <value>a sequence of iobjectbase</value>
        internal IEnumerable<IObjectBase> AllOtherApplicationTasks
        {
            get
            {
                // Goes from this task to its parent ECU relation, then to every application task
                // of that ECU. This task is skipped by reference comparison. Because the iterator
                // is lazy, each enumeration reads the relations again.
                foreach (IObjectBase ecu in BDASHelper.BusCfgApplicationTaskIfc.Relations.IsChildOfBusCfgECU.Children(ECUElement))
                {
                    foreach (IObjectBase currentApplicationTask in BDASHelper.BusCfgEcuIfc.Relations.IsParentOfBusCfgApplicationTask.Children(ecu))
                    {
                        if (currentApplicationTask != this.ECUElement)
                        {
                            yield return currentApplicationTask;
                        }
                    }
                }
            }
        }

        private bool IsSmartHilSet
        {
            get
            {
                IEnumerable<IObjectBase> ecuRelation = BDASHelper.BusCfgApplicationTaskIfc.Relations.IsChildOfBusCfgECU.Children(ECUElement);
                // A null or empty ECU relation means no board type can be read, so the result is
                // false. Only the first related ECU is considered.
                if (ecuRelation != null && ecuRelation.Any())
                {
                    IObjectBase ecu = ecuRelation.First();
                    ESupportedBoardType boardType = ParameterAccess.GetParameter<ESupportedBoardType?, ESupportedBoardType>(ecu, BDASHelper.BusCfgEcuIfc.Data.BoardType);
                    // Only the t1060 board type counts as set. In that case IsBrowsable hides the
                    // real time test trigger and the data capture id.
                    if (boardType == ESupportedBoardType.t1060)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Only two properties depend on the board type. Every other property keeps the base
        /// class's browsability rule.
        /// </summary>
        protected override bool IsBrowsable(PropertyDescriptor PD)
        {
            if (PD.Name.Equals("IsUsedForRealTimeTestTriggering"))
            {
                return !IsSmartHilSet;
            }
            else if (PD.Name.Equals("DataCaptureBlockId"))
            {
                return !IsSmartHilSet;
            }
            return base.IsBrowsable(PD);
        }

        protected override bool IsReadOnly(PropertyDescriptor PD)
        {
            // The entry code WCET is read-only when there is no entry code task, or when that
            // task's WCET parameter is not configurable.
            if (PD.Name.Equals("EntryComWCET"))
            {
                IObjectBase task = GetCorrectComTask("EntryCode");
                if (task == null)
                {
                    return true;
                }
                else
                {
                    return !ParameterAccess.GetConfigurable<uint?>(task, AbstractTaskData.WCET);
                }
            }
            else if (PD.Name.Equals("ExitComWCET"))
            {
                // Same rule as the entry code, applied to the "ExitCode" communication task.
                IObjectBase task = GetCorrectComTask("ExitCode");
                if (task == null)
                {
                    return true;
                }
                else
                {
                    return !ParameterAccess.GetConfigurable<uint?>(task, AbstractTaskData.WCET);
                }
            }
            else if (PD.Name.Equals("ShortName"))
            {
                // The short name is checked with this task's own parameter descriptor, not the
                // base class rule.
                return !ParameterAccess.GetConfigurable<string>(this.ECUElement, TaskData.ShortName);
            }
            else if (PD.Name.Equals("DataCaptureBlockId"))
            {
                // The data capture id becomes read-only as soon as any other application task
                // under the same ECU has one. This means only one task can be given an id through
                // the grid. If this task already holds the only id, it stays editable, so it can
                // still be cleared or changed.
                foreach (IObjectBase otherTasks in AllOtherApplicationTasks)
                {
                    if (ParameterAccess.GetParameter<int?>(otherTasks, TaskData.DataCaptureId).HasValue)
                    {
                        return true;
                    }
                }
                return false;
            }
            else if (PD.Name.Equals("IsUsedForRealTimeTestTriggering"))
            {
                // Same exclusivity rule for the real time test trigger. A task whose flag has no
                // value is treated as not triggering.
                foreach (IObjectBase otherTasks in AllOtherApplicationTasks)
                {
                    bool? isRTTTrigger = ParameterAccess.GetParameter<bool?>(otherTasks, TaskData.RTTTrigger);
                    if (isRTTTrigger.HasValue ? isRTTTrigger.Value : false)
                    {
                        return true;
                    }
                }
                return false;
            }
            // Every other property name falls through to the base class's read-only rule.
            return base.IsReadOnly(PD);
        }

        #region helpers
        /// <summary>
        /// Searches the communication task children of this task linearly and returns the first one
        /// whose short name equals the argument exactly. It returns null when no child matches,
        /// which makes the WCET getters return 0 and the setters do nothing.
        /// </summary>
        private IObjectBase GetCorrectComTask(string ShortName)
        {
            IEnumerable<IObjectBase> possibleComTasks = BDASHelper.BusCfgApplicationTaskIfc.Relations.IsParentOfBusCfgCommunicationTask.Children(ECUElement);
            
            foreach (IObjectBase currentComTask in possibleComTasks)
            {
                if (BDASHelper.BusCfgShortNameAccessor.GetValue(currentComTask).Equals(ShortName))
                {
                    return currentComTask;
                }
            }
            return null;
        }
        #endregion
    }
}
