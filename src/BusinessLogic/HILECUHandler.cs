/*
 * Represents one ECU in the HIL tree and fills its children with one HILFrameHandler per frame
 * reached through HIL ports that point at this ECU. Outgoing HIL ports are always scanned, and
 * incoming ones only when the handler is simulated. Each port must also carry the same IsSimulated
 * flag as the handler, so simulated and monitored views of one ECU never share frames. After the
 * children are built, the controller membership container is synchronized. The three membership
 * properties read and write straight through to that shared container.
 */
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    internal class HILECUHandler : ElementHandler, IHILElementHandler, IFilterTreeNode
    {

        #region private variables
        /// <summary>
        /// Fixed at construction; it selects which port types are scanned, which ports pass the
        /// filter, and the image key.
        /// </summary>
        private bool m_IsSimulated;

        /// <summary>
        /// Supplied by the caller and used both for the membership properties and the
        /// synchronization after children are built.
        /// </summary>
        private ControllerMembershipContainer controllerMemberships;

        private ElementParameterProvider elementParameterProvider;

        private IElement ecuElement;

        /// <summary>
        /// The HIL data structure whose port elements are searched for frames of this ECU.
        /// </summary>
        private IDataStructure torneTecNodeDataStructure;
        #endregion

        public HILECUHandler( IElement ECU, IDataStructure torneTecNodeDataStructure, string DKey, bool IsSimulated, ControllerMembershipContainer CCMembershipContainer )
            : base( DKey )
        {
            this.ecuElement = ECU;
            this.m_IsSimulated = IsSimulated;
            this.controllerMemberships = CCMembershipContainer;
            this.elementParameterProvider = null;
            this.torneTecNodeDataStructure = torneTecNodeDataStructure;
        }

        #region ElementHandler Members

        protected override void CreateNewChildren()
        {
            // Outgoing ports are scanned first; incoming ports are added only when simulated, so a
            // monitored ECU lists only outgoing ports.
            this.InsertFramesAndPortsInList( EElementType.HILFrameOutgoingPort, torneTecNodeDataStructure );
            if( this.m_IsSimulated )
            {
                this.InsertFramesAndPortsInList( EElementType.HILFrameIncomingPort, torneTecNodeDataStructure );
            }
            // Runs after both scans, so synchronization sees the final set of frame children.
            this.controllerMemberships.SynchronizeMemberships();
        }

        private void InsertFramesAndPortsInList( EElementType PortType, IDataStructure HILDS )
        {
            foreach( IElement port in HILDS.GetElements( PortType ) )
            {
                // A port is skipped unless its IsSimulated flag equals this handler's, even if it
                // belongs to the same ECU.
                if( (bool)port.GetParameter( "IsSimulated" ).Value == this.m_IsSimulated )
                {
                    IElement curECU = (IElement)port.GetParameter( "ECURef" ).Value;
                    // IElement is an interface, so == compares references: the port must point at
                    // this exact ECU element.
                    if( this.Ecu == curECU )
                    {
                        IElement ecuPortRef = (IElement)port.GetParameter( "ECUPortRef" ).Value;
                        foreach( IElement frame in this.GetChilds( port, EElementType.ECUFrame_LinkToECU_RedPortRef ) )
                        {
                            // Key format is "frameId, ecuPortId", the same layout FrameHandler
                            // uses for its handler id; a frame reached twice through the same ECU
                            // port is inserted only once.
                            string key = frame.Id + ", " + ecuPortRef.Id;
                            if( !this.ContainsChildKey( key ) )
                            {
                                this.InsertChild( new HILFrameHandler( frame, port, key ), key );
                            }
                            this.KeyIsUpToDate( key );
                        }
                    }
                }
            }
        }

        public override ElementParameterProvider GetParameterProvider()
        {
            if( elementParameterProvider == null)
            {
                elementParameterProvider = ParameterProviderFactory.CreateHilEcuParameterProvider( this );
            }
            return elementParameterProvider;
        }

        public override string Name
        {
            get 
            {
                return Ecu.ShortName ;
            }
        }

        public override string ImageKey
        {
            get
            {
                if( m_IsSimulated )
                {
                    // "ECU" for simulated, "monECU" for monitored.
                    return "ECU";
                }
                return "monECU";
            }
        }

        #endregion

        internal int SendingControllerMembership
        {
            set
            {
                this.controllerMemberships.TXControllerMembership = value;
            }
            get
            {
                return this.controllerMemberships.TXControllerMembership;
            }
        }

        internal int ReceivingControllerMembership
        {
            set
            {
                this.controllerMemberships.RXControllerMembership = value;
            }
            get
            {
                return this.controllerMemberships.RXControllerMembership;
            }
        }

        internal int MonitoringControllerMembership
        {
            set
            {
                this.controllerMemberships.MonitoringControllerMembership = value;
            }
            get
            {
                return this.controllerMemberships.MonitoringControllerMembership;
            }
        }

        public IElement Ecu
        {
            get
            { 
                return this.ecuElement; 
            }
        }

        public bool IsSimulated
        {
            get
            { 
                return this.m_IsSimulated; 
            }
        }
    }

}
