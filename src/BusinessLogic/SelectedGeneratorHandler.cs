namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU;
    using System.Linq;
    using Tools;

    /// <summary>
    /// Wrapper for the CodeGenerationConfiguration object of the FlexRay Bus Manager
    /// This node is displayed in the filter view in the code generation tab 
    /// </summary>
    internal class SelectedGeneratorHandler : ElementHandler
    {
        #region ElementHandler overrides

        public override string Name
        {
            get { return "Trc File Generator"; }
        }      

        /// <summary>
        /// Create child nodes for the generators "tree".
        /// </summary>
        protected override void CreateNewChildren()
        {
            // Child nodes are the port ECUs of the bus configuration; each refresh adds new ones
            // and updates existing ones.
            InsertPortECUsInListIfNew();
        }

        /// <summary>
        /// Insert all PortECUs if not existing in the list.
        /// </summary>
        private void InsertPortECUsInListIfNew()
        {
            // Only the first top node and the first cluster are read. An empty cluster list leaves
            // the node without children.
            var busCfgClusters = GlobalAccessor.BDASHelper.BusCfgRoot.Relations.IsParentOfBusCfgCluster.Children(GlobalAccessor.BDASHelper.BusCfgRoot.TopNodes.First());
            if (busCfgClusters.Any())
            {
                // Only the first ECU of the first cluster is used; a cluster without an ECU
                // yields no children.
                var busCfgEcu = GlobalAccessor.BDASHelper.BusCfgClusterIfc.Relations.IsParentOfBusCfgECU.Children(busCfgClusters.First()).FirstOrDefault();
                if (busCfgEcu == null)
                {
                    return;
                }
                var projectSettings = GlobalAccessor.ProjectSettings;
                var ecuMemberships = GlobalAccessor.BDASHelper.BusCfgProjectSettings.Relations.IsParentOfBusCfgECUMembership.Children(projectSettings);
                foreach (var abstractPort in GlobalAccessor.BDASHelper.BusCfgEcuIfc.Relations.IsParentOfBusCfgAbstractPort.Children(busCfgEcu))
                {
                    bool isBeingSimulated = GlobalAccessor.ParameterAccess.GetParameter<bool?, bool>(abstractPort, GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Data.IsSimulated);
                    // Each abstract port must reference at least one ECU, otherwise First()
                    // throws.
                    var ecuFromKMatrix = GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Relations.ECURef.Children(abstractPort).First();
                    // The key combines the ECU ID with the simulation flag, e.g. "ECU1, True". The
                    // same ECU simulated and not simulated gives two separate nodes, and a changed
                    // flag produces a new key instead of updating the old node.
                    string childKey = string.Format("{0}, {1}", GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(ecuFromKMatrix), isBeingSimulated);

                    HILECUHandler torneTecEcu;
                    if (!TryGetChild(childKey, out torneTecEcu))
                    {
                        string kMatrixEcuId = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(ecuFromKMatrix);
                        // SingleOrDefault passes null when no membership matches the K-matrix ECU
                        // ID, and throws if more than one matches.
                        InsertChild(new HILECUHandler(ecuFromKMatrix, isBeingSimulated, 
                            ecuMemberships.SingleOrDefault(x => GlobalAccessor.ParameterAccess.GetParameter<string>(x, GlobalAccessor.BDASHelper.BusCfgEcuMembershipIfc.Data.EcuID) == kMatrixEcuId)), 
                            childKey);
                    }
                    else
                    {
                        // An existing node gets the current ECU object and flag so it reflects the
                        // latest data.
                        torneTecEcu.Set(ecuFromKMatrix, isBeingSimulated);
                    }
                    // Marks this key as current for this refresh, whether the child was just
                    // inserted or already existed.
                    KeyIsUpToDate(childKey);
                }
            }
        }

        #endregion

        /// <summary>
        /// Return for the generator its has a fixed value 'TRCFileGenerator'.
        /// </summary>
        internal override string GetGroupIDInternal()
        {
            // Same fixed string the root uses as this node's child key.
            return "TRCFileGenerator";
        }

        internal override string GetImageKeyInternal()
        {
            return "CodeGenConfig";
        }
    }
}
