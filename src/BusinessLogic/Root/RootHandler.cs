/*
 * Top of the handler tree. The root object is the first top node of the KMatrix root, and its
 * children are one ClusterHandler per cluster under it. The constructor creates the HandlerAccess
 * that ClusterHandler reaches through its parent. Children are built with the same pattern as at
 * cluster level: keyed by KMatrix ID, reused when present, inserted otherwise, and marked up to
 * date.
 */
using System.Linq;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using TorneTec.Hbc.Data;
using IStreams = torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.IStreams;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Root
{
    internal class RootHandler : ElementHandler
    {
        public RootHandler(IdSPACENodeConsistencyChecker consistencyChecker)
        {
            HandlerAccess = (new Tools.HandlerAccess(consistencyChecker));
        }

        public override string Name
        {
            get { return Tools.GlobalAccessor.BDASHelper.KMatrixShortNameAccessor.GetValue(Root); }
        }
        public IObjectBase Root
        {
            // Evaluated again on every access. When there are no top nodes it returns null, and
            // CreateNewChildren then adds nothing.
            get { return Tools.GlobalAccessor.BDASHelper.KMatrixRoot.TopNodes.FirstOrDefault(); }
        }
        internal Tools.HandlerAccess HandlerAccess { get; private set; }
        protected override void CreateNewChildren()
        {
            if (Root != null)
            {

                var TreeNodeCluster = Tools.GlobalAccessor.BDASHelper.KMatrixRoot.Relations.IsParentOfKMatrixCluster.Children(Root);

                foreach (var Cluster in TreeNodeCluster)
                {
                    string key = Tools.GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(Cluster);

                    BusinessLogic.Cluster.ClusterHandler clusterHandler;
                    if (!TryGetChild(key, out clusterHandler))
                    {
                        InsertChild(new BusinessLogic.Cluster.ClusterHandler(Cluster), key);
                    }
                    else
                    {
                        clusterHandler.Set(Cluster);
                    }
                    KeyIsUpToDate(key);
                }
            }
        }

        /// <summary>
        /// Only forwards to the base class implementation.
        /// </summary>
        public void SynchronizeBranch()
        {
            base.SynchronizeBranch();
        }
    }
}
