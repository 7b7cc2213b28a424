using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// Controller element handler class.
    /// </summary>
    /// <remarks>
    /// No Requirements
    /// </remarks>
    internal class ControllerHandler : ElementHandler
    {
        #region Member variables

        /// <summary>
        /// Controller element.
        /// </summary>
        /// <remarks>
        /// No Requirements
        /// </remarks>
        private IElement controllerElement;

        /// <summary>
        /// The checker is not used here; it is handed on to every ChannelHandler created below.
        /// </summary>
        private FrameSignalChecker checker;

        #endregion

        /// <summary>
        /// Standard Constructor.
        /// </summary>
        /// <param name="Controller">Controller element from data source.</param>
        /// <remarks>
        /// Requirements:<br></br>
        /// AR-190
        /// </remarks>
        public ControllerHandler(IElement Controller, string DKey, 
            FrameSignalChecker checker) : base(DKey) {
            this.controllerElement = Controller;
            this.checker = checker;
        }

        /// <summary>
        /// Determines whether the specified channel element is in the cluster.
        /// </summary>
        /// <param name="Channel">The channel.</param>
        /// <returns>
        ///     <c>true</c> if the specified channel element is in cluster; otherwise, <c>false</c>.
        /// </returns>
        private bool ChannelIsInCluster(IElement Channel)
        {
            // A channel may have several cluster parents; it counts when any of them is the
            // cluster of the handler two levels up in the tree.
            foreach (IElement Cluster in GetParents(Channel, EElementType.FlexRay_Cluster))
            {
                // This assumes the grandparent handler is a ClusterHandler; any other handler type
                // there makes the cast yield null and the access throw.
                if ((Parent.Parent as ClusterHandler).Cluster == Cluster)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Compares children data objects with childrens.
        /// </summary>
        protected override void CreateNewChildren()
        {
            string Key;
            // Channels are found as parents of the controller, so only channels that reference
            // this controller become child nodes.
            foreach (IElement Channel in GetParents(Controller, EElementType.FlexRay_Channel))
            {
                if (ChannelIsInCluster(Channel))
                {
                    // The channel id is the child key, so each channel shows up at most once under
                    // this controller.
                    Key = Channel.Id;
                    if (!ContainsChildKey(Key))
                        InsertChild(new ChannelHandler(Channel, Key, checker), Key);
                    // The key is marked up to date whether it was new or existing, which keeps the
                    // node from being treated as stale by the base handler.
                    KeyIsUpToDate(Key);
                }
            }
        }

        #region IElementHandler Members

        /// <summary>
        /// Gets the name for the appropriate node of the tree view.
        /// </summary>
        public override string Name
        {
            get
            {
                // AR-171
                return Controller.ShortName;
            }
        }

        /// <summary>
        /// Gets the image key for the appropriate node of the tree view.
        /// </summary>
        public override string ImageKey
        {
            get
            {
                // The returned key has to match an image registered in the tree view's image list.
                return "Controller";
            }
        }
        #endregion

        /// <summary>
        /// Gets the parameter provider for control cluster elements.
        /// </summary>
        /// <returns>
        /// A parameter provider capable of structured data access.
        /// </returns>
        /// <remarks>
        /// No Requirements
        /// </remarks>
        public override ElementParameterProvider GetParameterProvider() {
            return ParameterProviderFactory.CreateControllerParameterProvider(this);
        }
        #region Profiled Elements

        /// <summary>
        /// Gets the controller.
        /// </summary>
        /// <value>The controller.</value>
        /// <remarks>
        /// AR-796 Compliancy with AUTOSAR 3.0
        /// </remarks>
        public IElement Controller {
            get {
                return controllerElement;
            }
        }
        #endregion
    }
}
