/*
 * Root tree handler for tasks. Each refresh walks application, communication and synchronization
 * tasks on the first bus of the first cluster of the node data. For each task Id not yet a child,
 * it calls a type-specific delegate that builds the matching handler.
 */
using System.Collections.Generic;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces; 


namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    internal class TaskRootHandler : ElementHandler   
    {
        #region Constructors / Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskRootHandler"/> class.
        /// </summary>
        /// <param name="torneTecNodeData">The torneTec node data.</param>
        public TaskRootHandler(IDataStructure torneTecNodeData) : base(string.Empty)
        {
            this.torneTecNodeData = torneTecNodeData;
        } 

        /// <summary>
        /// Signature shared by the three creation methods, so that one walk in
        /// InsertTaskInListIfNew serves every task type.
        /// </summary>
        private delegate void CreateAndInsertTask(IElement Task, string DKey);

	#endregion


        protected override void CreateNewChildren()
        {
            InsertTaskInListIfNew(EElementType.ApplicationTask, new CreateAndInsertTask(CreateAndInsertApplicationTask));
            InsertTaskInListIfNew(EElementType.CommunicationTask, new CreateAndInsertTask(CreateAndInsertComTask));
            InsertTaskInListIfNew(EElementType.SynchronizationTask, new CreateAndInsertTask(CreateAndInsertGroundStateTask));
        }


        private void CreateAndInsertApplicationTask(IElement Task, string DKey)
        {
            this.InsertChild(new ApplicationTaskHandler(Task, DKey), DKey);
        }


        /// <summary>
        /// Communication tasks under an ApplicationTask are not inserted here, yet
        /// InsertTaskInListIfNew still marks their key up to date.
        /// </summary>
        private void CreateAndInsertComTask(IElement Task, string DKey)
        {
            // handle the not application specific (OS task) communication task
            if (GetParents(Task, EElementType.ApplicationTask).Count == 0)
                this.InsertChild(new TaskHandler(Task, DKey), DKey);
        }


        private void CreateAndInsertGroundStateTask(IElement Task, string DKey)
        {
            this.InsertChild(new SynchronizationTaskHandler(Task, DKey), DKey);
        }


        private void InsertTaskInListIfNew(EElementType TaskType, CreateAndInsertTask Creating)
        {
            // Select all elements from torneTec Fibex-File based Data Structure
            IList<IElement> Clusters = GetChilds(this.torneTecNodeData.GetRootElement(), EElementType.Cluster);
            if (Clusters.Count > 0)
            {
                // Only the first Bus of the first Cluster is read; if that cluster has no Bus the
                // index throws.
                IElement Cluster = GetChilds(Clusters[0], EElementType.Bus)[0];

                string DKey;
                foreach (IElement Task in GetChilds(Cluster, TaskType))
                {
                    DKey = Task.Id;

                    // Creating runs only for keys not yet present; because the delegate may
                    // decline to insert, the same task is offered again on the next refresh.
                    if (!this.ContainsChildKey(DKey))
                        Creating(Task, DKey);

                    this.KeyIsUpToDate(DKey);
                }
            }
        }


        private IDataStructure torneTecNodeData;


        #region	Properties

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value></value>
        public override string Name
        {
            get
            {
                // The name comes from the node data root, not from a cluster.
                return this.torneTecNodeData.GetRootElement().ShortName;
            }
        }

        #endregion
    }
}
