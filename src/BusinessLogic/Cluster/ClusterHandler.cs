/*
 * Tree handler for one cluster object. Its display name and group ID come from the KMatrix
 * accessors, and its children are one ECUHandler per ECU under the cluster. Child creation keys
 * each ECU by its KMatrix ID. It reuses an existing handler for that key and points it at the
 * current object, or inserts a new one, and then marks the key up to date. HandlerAccess is read
 * from the parent, so the handler needs a RootHandler above it.
 */
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using TorneTec.Hbc.Data;

using CommonInterfaces = torneTec.Uld.Common.Interfaces;
using Controls = torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using Generators = torneTec.FlexRayMM.GeneratorsManager.Interfaces;
using IDataHandler = torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using IProjectNodeHandler = torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using UpdateManagerInterfaces = torneTec.FlexRayMM.FlexRayConfigurationUpdateManager.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Cluster
{
    internal class ClusterHandler : ElementHandler
    {
        public ClusterHandler(IObjectBase cluster)
            : base()
        {
            Set(cluster);
        }

        public void Set(IObjectBase cluster)
        {
            Cluster = cluster;
        }

        /// <summary>
        /// Set by the constructor and by Set; every accessor call in this class reads from it.
        /// </summary>
        public IObjectBase Cluster { get; private set; }

        public override string Name
        {
            get { return Tools.GlobalAccessor.BDASHelper.KMatrixShortNameAccessor.GetValue(Cluster); }
        }

        /// <summary>
        /// The parent is cast with as, so if the parent is null or is not a RootHandler, reading
        /// this property throws NullReferenceException.
        /// </summary>
        internal Tools.HandlerAccess HandlerAccess
        {
            get { return (Parent as Root.RootHandler).HandlerAccess; }
        }

        internal override string GetGroupIDInternal()
        {
            return Tools.GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(Cluster);
        }

        internal override string GetImageKeyInternal()
        {
            return "Cluster";
        }

        public override ElementParameterProvider GetParameterProvider()
        {
            return ParameterProviderFactory.CreateClusterParameterProvider(this);
        }

        protected override void CreateNewChildren()
        {
            var TreeNodeECU = GlobalAccessor.BDASHelper.KMatrixClusterIfc.Relations.IsParentOfKMatrixECU.Children(Cluster);

            foreach (var ECU in TreeNodeECU)
            {
                string key = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(ECU);

                BusinessLogic.ECU.ECUHandler ecuHandler;
                // A handler that already exists for the same ID is kept, along with any state it
                // holds, and only receives the current ECU object.
                if (!TryGetChild(key, out ecuHandler))
                {
                    InsertChild(new BusinessLogic.ECU.ECUHandler(ECU), key);
                }
                else
                {
                    ecuHandler.Set(ECU);
                }
                // Runs for both new and reused keys, so every ECU found in this pass is marked
                // current.
                KeyIsUpToDate(key);
            }
        }

    }
}
