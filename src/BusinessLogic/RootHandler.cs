using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces; 
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;



namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
	/// <summary>
	/// This is the top tree node. It makes one ClusterHandler per cluster in the fibex data, and
	/// all of them share one checker.
	/// </summary>
	internal class RootHandler : ElementHandler
	{
        private FrameSignalChecker checker;
        private IDataStructure fibexDataStructure;

        #region Constructors / Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RootHandler"/> class.
        /// </summary>
        /// <param name="consistencyChecker">The consistency checker.</param>
        /// <param name="fibexDataStructure">The fibex data structure.</param>
        /// <param name="torneTecNodeData">The torneTec node data.</param>
		public RootHandler(IdSPACENodeConsistencyChecker consistencyChecker, IDataStructure fibexDataStructure,
                            IDataStructure torneTecNodeData)
		: base(string.Empty)
		{
			this.fibexDataStructure = fibexDataStructure;
			// A single checker is created here and passed to every cluster handler, so all
			// clusters use the same instance.
			checker = new FrameSignalChecker(torneTecNodeData, consistencyChecker);
		}

        #endregion


        protected override void CreateNewChildren()
		{
            foreach (IElement Cluster in GetChilds(fibexDataStructure.GetRootElement(), EElementType.Cluster))
			{
                // Cluster Ids are the child keys. Children already present are kept and only
                // marked current.
                string DKey = Cluster.Id;

                if (!ContainsChildKey(DKey))
					this.InsertChild(new ClusterHandler(Cluster, DKey, checker), DKey);

				this.KeyIsUpToDate(DKey);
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
                return fibexDataStructure.GetRootElement().ShortName;
			}
		}

        /// <summary>
        /// Gets the root element.
        /// </summary>
        /// <value>The root element.</value>
        public IElement Root
        {
            get
            {
                return fibexDataStructure.GetRootElement();
            }
        }
	
		#endregion
	}
}
