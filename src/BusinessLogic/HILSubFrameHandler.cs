using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;

using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.KMatrixImporter.Interfaces;



namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// This is the tree node for a subframe beneath a HIL frame. Its parent must be a
    /// HILFrameHandler.
    /// </summary>
    internal class HILSubFrameHandler : ElementHandler, IHILElementHandler, IFrameChildHandler, IFilterTreeNode
    {

        #region Constructors / Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="HILSubFrameHandler"/> class.
        /// </summary>
        /// <param name="SubFrame">The sub frame.</param>
        /// <param name="IsSimulated">The is simulated.</param>
        /// <param name="DKey">The DKey.</param>
        public HILSubFrameHandler(IElement SubFrame, bool IsSimulated, string DKey)
            : base(DKey)
        {
            this.subframeElement = SubFrame;
            this.m_IsSimulated = IsSimulated;
        }


        /// <summary>
        /// Determines whether the specified list contains the given ID List.
        /// </summary>
        /// <param name="List">The List.</param>
        /// <param name="Id">The Id.</param>
        /// <returns>
        ///     <c>true</c> if the specified List contains ID; otherwise, <c>false</c>.
        /// </returns>
        private bool ContainsId(ICollection<IElement> List, string Id)
        {
            foreach (IElement Element in List)
            {
                if (Element.Id.Equals(Id))
                {
                    return true;
                }
            }

            return false;
        }

        private delegate bool IsPortInBranch(IElement HILPort);



        #endregion






        /// <summary>
        /// Creates the new children.
        /// </summary>
        protected override void CreateNewChildren()
        {

            // The signal-instance pairs come from the parent frame, which must be a
            // HILFrameHandler or the cast throws. Only the pairs that belong to this subframe
            // become children.
            foreach (KeyValuePair<IElement, IElement> keyValuePair in ((HILFrameHandler)Parent).HilSignalInstancesUnderFrame)
            {
                IElement HILSigInst = keyValuePair.Key;
                IElement HILPort = keyValuePair.Value;

                //Create HIL Signal Instance handler if signal instance belongs to Subframe
                if (IsHILSignalInstanceUnderSubFrame(HILSigInst))
                {
                    string DKey = HILSigInst.Id;
                    if (!ContainsChildKey(DKey))
                        InsertChild(new HILSignalInstanceHandler(HILSigInst, HILPort, DKey,
                                                         (HILFrameHandler)Parent), DKey);
                    KeyIsUpToDate(DKey);
                }

            }

        }

        private bool IsHILSignalInstanceUnderSubFrame(IElement HILSigInst)
        {
            // Membership is decided through the ECU signal instance that the HIL instance refers
            // to, not through the HIL instance itself.
            IElement ECUSigInst = (IElement)HILSigInst.GetParameter("ECUSignalInstanceRef").Value;
            return GetParents(ECUSigInst, EElementType.Subframe).Contains(Subframe);
        }


        /// <summary>
        /// Gets the image key.
        /// </summary>
        /// <value>The image key.</value>
        public override string ImageKey
        {
            get
            {
                StringBuilder ImageKeyString = new StringBuilder();
                // The "mon" prefix marks monitored, non-simulated subframes. An input port gives
                // "DynEmpSubFrame"; for example a monitored input gives "monDynEmpSubFrame".
                if(!m_IsSimulated)
                    ImageKeyString.Append("mon");
                if (((IFrameHandler)Parent).ECUPort.Type == EElementType.InputPort)
                    ImageKeyString.Append("DynEmpSubFrame");
                else
                    ImageKeyString.Append("DynSendSubFrame");
                return ImageKeyString.ToString();
            }
        }


        private IElement GetMultiplexer()
        {
             // This throws ArgumentOutOfRangeException if the subframe has no Multiplexer parent.
             return  base.GetParents(this.Subframe, EElementType.Multiplexer)[0]; 
        }


        #region Methods: IElementHandlerParameters
        /// <summary>   
        /// Returns the <see cref="ElementParameterProvider"/> object of an element.
        /// </summary>
        /// <returns>The <see cref="ElementParameterProvider"/> object of an element.</returns>
        public override ElementParameterProvider GetParameterProvider()
        {
            return ParameterProviderFactory.CreateSubframeParameterProvider(this);
        }

        /// <summary>   
        /// Returns the handler id of an element.
        /// </summary>
        /// <returns>String with some information of an element.</returns>
        public override string GetHandlerId()
        {
            // The handler id is built once and cached. It pairs the subframe Id with the port Id,
            // so the same subframe on different ports gets distinct ids.
            if (m_HandlerId == null)
            {
                m_HandlerId = Subframe.Id + ", " + this.Frame.ECUPort.Id;
            }
            return m_HandlerId;
        }


        #endregion


        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public override string Name
        {
            get
            {
                return Subframe.ShortName; 
            }
        }

        /// <summary>
        /// Gets the frame.
        /// </summary>
        /// <value>The frame.</value>
        public IFrameHandler Frame
        {
            get
            {
                return (IFrameHandler)Parent;
            }
        }


        #region Properties
        /// <summary>
        /// Gets the subframe.
        /// </summary>
        /// <value>The Subframe.</value>
        public IElement Subframe 
        {
            get
            {
                return subframeElement;
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether this instance is a simulated signal instance.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is simulated; otherwise, <c>false</c>.
        /// </value>
        public bool IsSimulated
        {
            get
            {
                return m_IsSimulated;
            }
        }

        #endregion




        #region Member Fields
        private bool m_IsSimulated;

        private string m_HandlerId;
        private IElement subframeElement;
        #endregion
    }
}
