/*
 * Root tree handler for the HIL view. Each refresh first synchronizes ECU memberships on the
 * project component. It then walks receiver ports and then sender ports on the first bus of the
 * first cluster of the node data. For each ECU and simulation flag that the configuration mode
 * allows, it adds one HILECUHandler. The drag flag is only stored and exposed.
 */
using System.Collections.Generic;

using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.KMatrixImporter.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    internal class HILRootHandler : ElementHandler
    {
        private EConfigurationMode configMode;
        /// <summary>
        /// Set only through the four-argument constructor; the three-argument one passes false.
        /// </summary>
        bool dragableMustBeTrue;
        GUIProjectComponent guiProjectComponent;
        private IDataStructure torneTecNodeData;

        #region Constructors / Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="HILRootHandler"/> class.
        /// </summary>
        /// <param name="torneTecNodeData">The torneTec node data.</param>
        /// <param name="configMode"></param>
        public HILRootHandler(IDataStructure torneTecNodeData, EConfigurationMode configMode,
            GUIProjectComponent guiProjectComponent, bool dragableMustBeTrue)
            : base(string.Empty)
        {
            this.torneTecNodeData = torneTecNodeData; 
            this.configMode = configMode;
            this.guiProjectComponent = guiProjectComponent;
            this.dragableMustBeTrue = dragableMustBeTrue;
        }

        public HILRootHandler(IDataStructure torneTecNodeData, EConfigurationMode configMode, GUIProjectComponent guiProjectComponent)
            : this(torneTecNodeData, configMode, guiProjectComponent, false)
        {            
        }

        #endregion


        protected override void CreateNewChildren()
        {
            // Called before the port walks, which look up each ECU by Id in CCMembershipList.
            guiProjectComponent.SynchronizeEcuMemberhships();
            InsertPortECUsInListIfNew(EElementType.Receiver);
            InsertPortECUsInListIfNew(EElementType.Sender);
        }

    


        private void InsertPortECUsInListIfNew(EElementType PortType)
        {
            // Select all elements from torneTec Fibex-File based Data Structure
            IList<IElement> Clusters = GetChilds(this.torneTecNodeData.GetRootElement(), EElementType.Cluster);
            if (Clusters.Count > 0)
            {
                // Only the first Bus of the first Cluster is walked; a cluster with no Bus makes
                // this index throw.
                IElement Cluster = GetChilds(Clusters[0], EElementType.Bus)[0];

                foreach (IElement Port in GetChilds(Cluster, PortType))
                {
                    // Only ports matching the configuration mode are shown.
                    bool isSimulated = (bool)Port.GetParameter("IsSimulated").Value;
                    // Monitoring keeps non-simulated ports, Simulation keeps simulated ones, and
                    // Both keeps every port; for example, in Monitoring a port with IsSimulated
                    // true is skipped.
                    if ((!isSimulated && configMode == EConfigurationMode.Monitoring) ||
                        (isSimulated && configMode == EConfigurationMode.Simulation) ||
                        configMode == EConfigurationMode.Both)
                    {
                        IElement ecuElement = (IElement)Port.GetParameter("ECURef").Value;
                        // The key joins the ECU Id and the flag, for example "E1, True". An ECU
                        // with both a simulated and a monitored port therefore gets two children,
                        // while several ports of one ECU with the same flag share one.
                        string DKey = ecuElement.Id + ", " + isSimulated;
                        if (!ContainsChildKey(DKey))
                            InsertChild(new HILECUHandler(ecuElement, torneTecNodeData, DKey, isSimulated, 
                                guiProjectComponent.CCMembershipList[ecuElement.Id]), DKey);

                        KeyIsUpToDate(DKey);
                    }
                }
            }

        }



        #region	Properties

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value></value>
        public override string Name
        {
            get
            {
                return this.torneTecNodeData.GetRootElement().ShortName;
            }
        }

        public bool DragableMustBeTrue
        {
            get
            {
                return this.dragableMustBeTrue;
            }
        }

        #endregion
    }
}
