/*
 * Tree handler for an ECU element. On refresh it adds one ControllerHandler for each Controller
 * child of the ECU that belongs to the cluster of this handler's parent. Each child is keyed by
 * the controller Id and shares the FrameSignalChecker passed in.
 */
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;


namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
	internal class ECUHandler : ElementHandler
	{
        #region Constructors / Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ECUHandler"/> class.
        /// </summary>
        /// <param name="ECU">The ECU.</param>
		public ECUHandler(IElement ECU, string DKey, FrameSignalChecker checker)
		: base(DKey)
		{
			ecuElement = ECU;
			this.checker = checker;
        }

        #endregion


        /// <summary>
        /// Returns true when any ControllerConfig parent of the controller has a Cluster parent
        /// that is the same object as the parent ClusterHandler's cluster; interface references
        /// compare by reference. The parent must be a ClusterHandler, otherwise the cast yields
        /// null.
        /// </summary>
        private bool ControllerIsInBranch(IElement Controller)
        {
            foreach (IElement CtrlParent in GetParents(Controller, EElementType.ControllerConfig))
                foreach (IElement ClusterParent in GetParents(CtrlParent, EElementType.Cluster))
                    if (ClusterParent == (this.Parent as ClusterHandler).Cluster)
                        return true;

            return false;
        }


        protected override void CreateNewChildren()
        {
            foreach (IElement Ctrl in GetChilds(Ecu, EElementType.Controller))
                if (ControllerIsInBranch(Ctrl))
                {
                    // The controller Id is the child key, so a controller already present keeps
                    // its existing handler across refreshes.
                    string DKey = Ctrl.Id;

                    if (!ContainsChildKey(DKey))
                        InsertChild(new ControllerHandler(Ctrl, DKey, checker), DKey);

                    // Called for every controller in the branch, new or existing.
                    KeyIsUpToDate(DKey);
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
				return this.Ecu.ShortName;
			}
		}


		/// <summary>
		/// Gets the image key.
		/// </summary>
		/// <value></value>
		public override string ImageKey
		{
			get
			{
                return "ECU";
            }
        }
        
        public override ElementParameterProvider GetParameterProvider()
        {
            return ParameterProviderFactory.CreateEcuParameterProvider(this);
        }

		/// <summary>
		/// Gets the Ecu.
		/// </summary>
		/// <value>The Ecu.</value>
		public IElement Ecu
		{
			get
			{
				return this.ecuElement;
			}
		}

		#endregion


		#region Member Fields
        private IElement ecuElement;
		private FrameSignalChecker checker;
		#endregion
	}
}
