/*
 * Represents a communication task node whose children are the channels its ports lead to: one
 * HILChannelHandler per distinct channel, keyed by bus configuration id, plus a channel-less
 * handler when the task reaches more than one channel. Each channel handler receives
 * IsHILPortConnectedWithTask as a callback, so subclasses that override it change how those
 * handlers match ports. The parameter provider is created on first request, and its short-name
 * event is forwarded as a name change of this node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Channel;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task
{
    class TaskHandler : ElementHandler, ITaskHandler
    {
        public TaskHandler(IObjectBase task)
        {
            Set(task);
        }

        /// <summary>
        /// Reassigns only when the new task differs by Equals, so passing the same task again
        /// leaves the property untouched.
        /// </summary>
        public void Set(IObjectBase task)
        {
            if (Task == null || !Task.Equals(task))
            {
                Task = task;
            }
        }

        #region dragable 
        /// <summary>
        /// Always reports true; the setter still forwards to the base, but that value does not
        /// affect this getter.
        /// </summary>
        protected override bool Dragable
        {
            get
            {
                return true;
            }
            set
            {
                base.Dragable = value;
            }
        }
        #endregion
        #region TaskHandler properties
        
        public override string Name
        {
            get
            {
                return GlobalAccessor.BDASHelper.KMatrixShortNameAccessor.GetValue(Task);
            }
        }

        public IObjectBase Task { get; private set; }

        private TaskParameterProvider TPProvider { get; set; }
        #endregion  

        /// <summary>
        /// Both implementations of GetAllChannelsConnectedWithTask shown stop at two distinct
        /// channels, so num ends at 0, 1 or 2.
        /// </summary>
        protected override void CreateNewChildren()
        {
            int num = 0;
            foreach (IObjectBase item in GetAllChannelsConnectedWithTask())
            {
                num++;
                string key = GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(item);

                HILChannelHandler channelHandler;
                if (!TryGetChild(key, out channelHandler))
                {
                    InsertChild(new HILChannelHandler(true, IsHILPortConnectedWithTask, item, Task), key);
                }
                else
                {
                    channelHandler.Set(true, item, Task);
                }

                KeyIsUpToDate(key);
            }

            // With two channels the task gets three children: each channel's handler plus one
            // built without a channel, which Set refreshes with null.
            if (num > 1)
            {
                string logicalChannelKey = string.Empty;
                HILChannelHandler logicalChannelHandler;
                if (!TryGetChild(logicalChannelKey, out logicalChannelHandler))
                {
                    InsertChild(new HILChannelHandler(true, IsHILPortConnectedWithTask, Task), logicalChannelKey);
                }
                else
                {
                    logicalChannelHandler.Set(true, null, Task);
                }
                KeyIsUpToDate(logicalChannelKey);
            }
        }


        /// <summary>
        /// Takes the first channel of each port of the task, skipping duplicates. It stops at the
        /// second distinct channel because callers only need to know whether there is more than
        /// one. For example, ports on A, A, B and C return [A, B].
        /// </summary>
        protected virtual ICollection<IObjectBase> GetAllChannelsConnectedWithTask()
        {
            List<IObjectBase> resultList = new List<IObjectBase>();

            foreach (IObjectBase port in GlobalAccessor.BDASHelper.BusCfgCommunicationTaskIfc.Relations.IsParentOfBusCfgAbstractPort.Children(Task))
            {
                // A port not yet linked to a channel is skipped.
                IObjectBase channel = GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Relations.IsChildOfBusCfgChannel.Children(port).FirstOrDefault();

                if (channel != null && !resultList.Contains(channel))
                {
                    resultList.Add(channel);
                    if (resultList.Count > 1)
                    {
                        return resultList;
                    }
                }
            }
            return resultList;
        }


        /// <summary>
        /// Passed as a delegate to each HILChannelHandler; because it is virtual, a subclass
        /// override is the one those handlers call.
        /// </summary>
        public virtual bool IsHILPortConnectedWithTask(IObjectBase HILPort)
        {
            return GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(HILPort).Contains(Task);
        }

        /// <summary>
        /// Created once and cached, so the event subscription is also made only once per handler.
        /// </summary>
        public override ElementParameterProvider GetParameterProvider()
        {
            if (TPProvider == null)
            {
                TPProvider = GetParamaterProviderInternal(this);
                TPProvider.ShortNameChangedEvent += ShortNameChangedEvent;
            }
            return TPProvider;
        }

        internal virtual TaskParameterProvider GetParamaterProviderInternal(TaskHandler handler)
        {
            return ParameterProviderFactory.CreateTaskParameterProvider(this);
        }

        protected void ShortNameChangedEvent(object sender, PropertyChangedEventArgs e)
        {
            base.OnNameChanged();
        }

        internal override string GetGroupIDInternal()
        {
            return GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(Task);
        }


        /// <summary>
        /// DAPSctStat1, DAPSctStat2 and NMSct share the "StatKommTask" image key; any other value
        /// falls to the default branch and gets "DynKommTask".
        /// </summary>
        internal override string GetImageKeyInternal()
        {
            switch (GlobalAccessor.ParameterAccess.GetParameter<ECommunciationTaskType?, ECommunciationTaskType>(Task, GlobalAccessor.BDASHelper.BusCfgCommunicationTaskIfc.Data.TaskType))
            {
                case ECommunciationTaskType.DAPSctStat1:
                case ECommunciationTaskType.DAPSctStat2:
                case ECommunciationTaskType.NMSct:
                    return "StatKommTask";
                default:
                    return "DynKommTask";
            }
        }


    }
}
