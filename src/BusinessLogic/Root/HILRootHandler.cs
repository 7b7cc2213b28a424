/*
 * Builds the root node of the HIL port tree, whose children are HILECUHandler nodes keyed by ECU
 * ID and simulation state. When children are created, ECU memberships are synchronized first. Then
 * the in and out ports of the first ECU in the first cluster are scanned, and the configuration
 * mode decides which ports count. An existing child is updated in place, and a new one is inserted
 * only for an unseen key. Signal instance handlers below this root read DragableMustBeTrue to
 * decide whether they may be dragged.
 */
#region Using Directives

using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using System.Linq;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using TorneTec.Hbc.Data;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

using System.Collections.Generic;

#endregion

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Root
{
    /// <summary>
    /// Represents the root node for Network services in a hierarchical tree.
    /// </summary>
    internal class HILRootHandler : HILHandlerBase
    {
        /// <summary>
        /// The configuration mode that decides which ports are shown.
        /// </summary>
        private EConfigurationMode configMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="HILRootHandler" /> class with a flag to force HILPorts to be dragable.
        /// </summary>
        /// <param name="configMode">The configuration mode.</param>
        /// <param name="dragableMustBeTrue"><c>true</c>, forces HILPorts to be dragable, otherwise <c>false</c>.</param>
        public HILRootHandler(EConfigurationMode configMode, bool dragableMustBeTrue)
        {
            this.configMode = configMode;
            DragableMustBeTrue = dragableMustBeTrue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HILRootHandler" /> class.
        /// </summary>
        /// <param name="configMode">The configuration mode.</param>
        public HILRootHandler(EConfigurationMode configMode)
            :
            this(configMode, false)        
        {
        }

        /// <summary>
        /// When false, signal instances under this root are dragable only if their port belongs to
        /// no communication task. When true, they are always dragable.
        /// </summary>
        public bool DragableMustBeTrue { get; private set; }

        protected override void CreateNewChildren()
        {
            GlobalAccessor.FlexRayConfigurationManager.GetCCMembershipHandler().SynchronizeEcuMemberhships();
            InsertPortECUsInListIfNew();
        }


        private void InsertPortECUsInListIfNew()
        {

            // Only clusters of the first root top node are read, and below that only the first
            // cluster and its first ECU are used.
            IEnumerable<IObjectBase> clusters = GlobalAccessor.BDASHelper.BusCfgRoot.Relations.IsParentOfBusCfgCluster.Children(GlobalAccessor.BDASHelper.BusCfgRoot.TopNodes.FirstOrDefault());

                if (clusters.Any())
                {

                    // A cluster without an ECU yields no children.
                    IObjectBase ecus = GlobalAccessor.BDASHelper.BusCfgClusterIfc.Relations.IsParentOfBusCfgECU.Children(clusters.First()).FirstOrDefault();
                    if (ecus == null)
                    {
                        return;
                    }

                    IObjectBase settings = GlobalAccessor.ProjectSettings;

                    IEnumerable<IObjectBase> ecuMemberships = GlobalAccessor.BDASHelper.BusCfgProjectSettings.Relations.IsParentOfBusCfgECUMembership.Children(settings);

                    // Union joins in ports and out ports and drops duplicates, so a port found
                    // through both relations is handled once.
                    IEnumerable<IObjectBase> ports = GlobalAccessor.BDASHelper.BusCfgEcuIfc.Relations.IsParentOfBusCfgInPort.Children(ecus);
                    ports = ports.Union(GlobalAccessor.BDASHelper.BusCfgEcuIfc.Relations.IsParentOfBusCfgOutPort.Children(ecus));
                    
                    foreach (IObjectBase port in ports)
                    {
                        var isSimulated = GlobalAccessor.ParameterAccess.GetParameter<bool?, bool>(port, GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Data.IsSimulated);

                        // && binds tighter than ||, so this accepts non-simulated ports in
                        // distribution mode, simulated ports in IL mode, and every port in cluster
                        // export mode.
                        if (!isSimulated && this.configMode == EConfigurationMode.DistributionConfigurationMode ||
                            isSimulated && (this.configMode == EConfigurationMode.IlConfigurationMode) ||
                            (this.configMode == EConfigurationMode.ClusterExportMode))
                        {
                            IObjectBase ecu = GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Relations.ECURef.Children(port).First();
                    
                            // A bool formats as True or False, so a simulated port of an ECU with
                            // ID E1 gets the key "E1, True". Its non-simulated ports map to a
                            // separate child, "E1, False".
                            string newKey = string.Format("{0}, {1}", GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(ecu), isSimulated);
                            HILECUHandler childECU;
                    
                            if (!TryGetChild(newKey, out childECU))
                            {
                                string ecuID = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(ecu);
                                // SingleOrDefault passes null to the handler when no membership
                                // has this ECU ID, and throws if more than one does.
                                InsertChild(new HILECUHandler(ecu, isSimulated, ecuMemberships.SingleOrDefault(x => GlobalAccessor.ParameterAccess.GetParameter<string>(x, GlobalAccessor.BDASHelper.BusCfgEcuMembershipIfc.Data.EcuID) == ecuID)), newKey);
                            }
                            else
                            {
                                // handler object already in the list, just set new port
                                childECU.Set(ecu, isSimulated);
                            }
                            // This runs for new and existing children alike, so every key matched
                            // in this pass is reported.
                            KeyIsUpToDate(newKey);
                        }
                    }
                }
        }

        internal override string GetNameInternal()
        {
            // Unlike the scan above, this uses First() and throws when the root has no top node.
            return GlobalAccessor.BDASHelper.BusCfgShortNameAccessor.GetValue(GlobalAccessor.BDASHelper.BusCfgRoot.TopNodes.First());
        }

        public void SynchronizeBranch()
        {
            base.SynchronizeBranch();
        }
    }

}
