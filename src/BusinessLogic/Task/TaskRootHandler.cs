using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task
{
    using static torneTec.FlexRayMM.GUI.InternalDesign.Tools.GlobalAccessor;
    /// <summary>
    /// handler for the root tasks
    /// </summary>
    internal class TaskRootHandler : ElementHandler
    {
        /// <summary>
        /// Gets the short name of the bus configuration root.
        /// </summary>
        /// <value>The short name of the first top node of the bus configuration.</value>
        public override string Name
        {
            // First() throws InvalidOperationException when the bus configuration has no top node.
            get { return BDASHelper.BusCfgShortNameAccessor.GetValue(BDASHelper.BusCfgRoot.TopNodes.First()); }
        }

        /// <summary>
        /// Only the first cluster and that cluster's first ECU are read; a cluster without an
        /// ECU yields no children. Application, communication and ground-state tasks share one key
        /// space, the bus configuration ID, so equal IDs across the lists map to a single child.
        /// </summary>
        protected override void CreateNewChildren()
        {
            // Relations of the bus configuration root
            IEnumerable<IObjectBase> clusters = BDASHelper.BusCfgRoot.Relations.IsParentOfBusCfgCluster.Children(BDASHelper.BusCfgRoot.TopNodes.FirstOrDefault());

            if (clusters.Any())
            {
                // Relations of the busconfiguration cluster
                IObjectBase ecu = BDASHelper.BusCfgClusterIfc.Relations.IsParentOfBusCfgECU.Children(clusters.First()).FirstOrDefault();
                if (ecu == null)
                {
                    return;
                }
                IEnumerable<IObjectBase> tasks;
                string strKeyBusCfgID;
                TaskHandler tempTaskHandler;

                tasks = BDASHelper.BusCfgEcuIfc.Relations.IsParentOfBusCfgApplicationTask.Children(ecu);
                foreach (IObjectBase element in tasks)   // each taskhandler as a taskchild
                {
                    strKeyBusCfgID = BDASHelper.BusCfgIdAccessor.GetValue(element);

                    // An existing child is updated in place through Set; only a missing one is
                    // created. In both cases the ID is marked up to date so
                    // RemoveAllUnvalidChildren keeps the child.
                    if (!this.TryGetChild<TaskHandler>(strKeyBusCfgID, out tempTaskHandler))
                    {
                        this.CreateAndInsertApplicationTask(element);
                    }
                    else
                    {
                        tempTaskHandler.Set(element);
                    }
                    this.KeyIsUpToDate(strKeyBusCfgID);
                }

                tasks = BDASHelper.BusCfgEcuIfc.Relations.IsParentOfBusCfgCommunicationTask.Children(ecu);
                foreach (IObjectBase element in tasks)   // each comtask as a taskhandler child
                {
                    strKeyBusCfgID = BDASHelper.BusCfgIdAccessor.GetValue(element);

                    // When creation is skipped, marking the ID below is a no-op because it was
                    // never in the removal list.
                    if (!this.TryGetChild<TaskHandler>(strKeyBusCfgID, out tempTaskHandler))
                    {
                        this.CreateAndInsertComTask(element);
                    }
                    else
                    {
                        tempTaskHandler.Set(element);
                    }
                    this.KeyIsUpToDate(strKeyBusCfgID);
                }

                tasks = BDASHelper.BusCfgEcuIfc.Relations.IsParentOfBusCfgGroundStateTask.Children(ecu);
                foreach (IObjectBase element in tasks)
                {
                    strKeyBusCfgID = BDASHelper.BusCfgIdAccessor.GetValue(element);

                    if (!this.TryGetChild<TaskHandler>(strKeyBusCfgID, out tempTaskHandler))
                    {
                        this.CreateAndInsertGroundStateTask(element);
                    }
                    else
                    {
                        tempTaskHandler.Set(element);
                    }
                    this.KeyIsUpToDate(strKeyBusCfgID);
                }
            }
        }

        #region Private Functions
        /// <summary>
        ///  Function indicates the creation and insertion of an application task
        /// </summary>
        /// <param name="Task">
        ///  represents the onbject of this interface is used to create a taskhandler and 
        ///  is used to knit this taskhandler to other elemenhandlers and to knitt this object to the taskhandler.
        ///  The result will be one taskhandler containing one object. 
        /// </param>
        private void CreateAndInsertApplicationTask(IObjectBase Task)
        {
            this.InsertChild(new ApplicationTaskHandler(Task), BDASHelper.BusCfgIdAccessor.GetValue(Task));
        }

        /// <summary>
        ///  Function indicates the creation and insertion of an communication task
        /// </summary>
        /// <param name="Task">
        ///  represents the onbject of this interface is used to create a taskhandler and 
        ///  is used to knit this taskhandler to other elemenhandlers and to knitt this object to the taskhandler.
        ///  The result will be one taskhandler containing one object. 
        /// </param>
        private void CreateAndInsertComTask(IObjectBase Task)
        {
            // Communication tasks that have an application task parent get no root-level node.
            // This check applies only when a node is created; an already present child with the
            // same ID is still updated by Set.
            if (!(BDASHelper.BusCfgCommunicationTaskIfc.Relations.IsChildOfBusCfgApplicationTask.Children(Task).Any()))
            {
                this.InsertChild(new TaskHandler(Task), BDASHelper.BusCfgIdAccessor.GetValue(Task));
            }
        }


        /// <summary>
        ///  Function indicates the creation and insertion of an groundstate task
        /// </summary>
        /// <param name="Task">
        ///  represents the onbject of this interface is used to create a taskhandler and 
        ///  is used to knit this taskhandler to other elemenhandlers and to knitt this object to the taskhandler.
        ///  The result will be one taskhandler containing one object. 
        /// </param>
        private void CreateAndInsertGroundStateTask(IObjectBase Task)
        {
            this.InsertChild(new SynchronizationTaskHandler(Task), BDASHelper.BusCfgIdAccessor.GetValue(Task));
        }
        #endregion

        #region Wrapper for Test
        /// <summary>
        /// wrapper for test mode
        /// </summary>
        public void SynchronizeChildren()
        {
            // Exposes the protected base method so tests can drive synchronization directly.
            base.SynchronizeChildren();
        }

        /// <summary>
        /// wrapper for test mode
        /// </summary>
        public void SynchronizeBranch()
        {
            base.SynchronizeBranch();
        }
        #endregion


        /// <summary>
        /// delegate for creating and inserting a new <see cref="ApplicationTaskHandler"/>
        /// </summary>
        /// <param name="Task">The task object.</param>
        private delegate void CreateAndInsertTask(IObjectBase Task);
    }
}
