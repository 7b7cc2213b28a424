/*
 * Specializes the task node for application tasks, whose channels and HIL ports are reached
 * through the communication tasks they own rather than directly. Both channel discovery and port
 * matching go one level deeper than in TaskHandler. The results feed TaskHandler's child building
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Channel;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task
{
    class ApplicationTaskHandler : TaskHandler, IApplicationTaskHandler 
    {
        public ApplicationTaskHandler(IObjectBase element)
        : base(element)
        {

        }

        /// <summary>
        /// Walks from the application task to its communication tasks, then to their ports, and
        /// takes each port's first channel. It returns as soon as two distinct channels are found,
        /// since the caller only needs to tell one channel from more than one. An entity the
        /// application task interface cannot handle gives an empty list.
        /// </summary>
        protected override ICollection<IObjectBase> GetAllChannelsConnectedWithTask()
        {
            List<IObjectBase> resultList = new List<IObjectBase>();

            if (GlobalAccessor.BDASHelper.BusCfgApplicationTaskIfc.CanHandleEntity(Task))
            {
                foreach (IObjectBase communicationTask in GlobalAccessor.BDASHelper.BusCfgApplicationTaskIfc.Relations.IsParentOfBusCfgCommunicationTask.Children(Task))
                {
                    foreach (IObjectBase port in GlobalAccessor.BDASHelper.BusCfgCommunicationTaskIfc.Relations.IsParentOfBusCfgAbstractPort.Children(communicationTask))
                    {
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
                }
            }
            return resultList;
        }

        /// <summary>
        /// True when any communication task under this application task is also a parent of the
        /// given port.
        /// </summary>
        public override bool IsHILPortConnectedWithTask(IObjectBase HILPort)
        {
            IEnumerable<IObjectBase> tasks = GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(HILPort);

            foreach (IObjectBase task in GlobalAccessor.BDASHelper.BusCfgApplicationTaskIfc.Relations.IsParentOfBusCfgCommunicationTask.Children(Task))
            {
                if (tasks.Contains(task))
                {
                    return true;
                }
            }
            return false;
        }

        internal override string GetImageKeyInternal()
        {
            return "ApplTask";
        }

        internal override TaskParameterProvider GetParamaterProviderInternal(TaskHandler handler)
        {
            return ParameterProviderFactory.CreateApplicationTaskParameterProvider(this);
        }
    }
}
