/*
 * Caches the entity interfaces and data accessors of two data models, the bus configuration
 * (IBusCfgData) and the KMatrix (IKMatrixData), as short properties so that callers do not repeat
 * long Entities chains. The constructor hands both models to InitializeProperties, which assigns
 * every property once; the private setters keep them fixed afterwards. Four port checks each
 * delegate to CanHandleEntity of one port interface. GetHilPortRef follows a bus configuration
 * relation to the matching KMatrix port, reading through the global BDASHelper of GlobalAccessor
 * rather than this instance.
 */
using System.Linq;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using TorneTec.Hbc.Data;
using static torneTec.FlexRayMM.GUI.InternalDesign.Tools.GlobalAccessor;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;

namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    /// <summary>
    ///     class to handle the objects for long access commands to the BDAS
    /// </summary>
    public class BDASHelper
    {
        /// <summary>
        /// Both arguments must be non-null, because InitializeProperties dereferences Entities on
        /// each of them. A null busCfgData throws right after BusCfgData is set. A null kMatrixData
        /// throws only after every bus configuration property has been filled, which leaves a
        /// half-initialised helper behind.
        /// </summary>
        public BDASHelper(IBusCfgData busCfgData, IKMatrixData kMatrixData)
        {
            InitializeProperties(busCfgData, kMatrixData);
        }

        #region access to BusCfgData entities

        /// <summary>
        /// The bus configuration model exactly as passed to the constructor. InitializeProperties
        /// also reads the communication task interface back through this property, so the property
        /// must be assigned before that read.
        /// </summary>
        internal IBusCfgData BusCfgData { get; private set; }

        internal IBusCfgLPDU BusCfgLPduIfc { get; private set; }

        /// <summary>
        ///     The root node of the BusCfg data
        /// </summary>
        internal IBusCfgRoot BusCfgRoot { get; private set; }

        internal IBusCfgCrcAlgorithm BusCfgCrcAlgorithmIfc { get; private set; }

        internal IBusCfgCrcSettings BusCfgCrcSettingsIfc { get; private set; }

        internal IBusCfgProjectSettings BusCfgProjectSettings { get; private set; }

        internal IBusCfgGroundStateTask BusCfgGroundStateTaskIfc { get; private set; }

        internal IBusCfgApplicationTask BusCfgApplicationTaskIfc { get; private set; }

        internal IBusCfgCommunicationTask BusCfgCommunicationTaskIfc { get; private set; }

        internal IBusCfgAbstractTask BusCfgAbstractTaskIfc { get; private set; }

        internal IBusCfgCluster BusCfgClusterIfc { get; private set; }

        internal IBusCfgChannel BusCfgChannelIfc { get; private set; }

        /// <summary>
        /// Taken from the generic Element entity rather than a specific entity type, so callers use
        /// it on different kinds of bus configuration objects.
        /// </summary>
        internal IDataAccessor<string> BusCfgIdAccessor { get; private set; }

        internal IDataAccessor<string> BusCfgShortNameAccessor { get; private set; }

        internal IBusCfgAbstractPort BusCfgAbstractPortIfc { get; private set; }

        internal IBusCfgInPort BusCfgInPortIfc { get; private set; }

        internal IBusCfgOutPort BusCfgOutPortIfc { get; private set; }

        internal IBusCfgSignal BusCfgSignalIfc { get; private set; }

        internal IBusCfgSignalInstance BusCfgSignalInstanceIfc { get; private set; }

        internal IBusCfgFrame BusCfgFrameIfc { get; private set; }

        internal IBusCfgECU BusCfgEcuIfc { get; private set; }

        internal IBusCfgECUMembership BusCfgEcuMembershipIfc { get; private set; }

        internal IBusCfgPortMembership BusCfgPortMembershipIfc { get; private set; }

        internal IBusCfgCCBuffer BusCfgCcBufferIfc { get; private set; }

        internal IBusCfgCommunicationController BusCfgCommunicationControllerIfc { get; private set; }

        internal IBusCfgAbstractNamedElement BusCfgAbstractNamedElementIfc { get; private set; }

        #endregion

        #region access to the KMatrixData

        internal IKMatrixData KMatrixData { get; private set; }

        internal IKMatrixRoot KMatrixRoot { get; private set; }

        /// <summary>
        /// Like BusCfgIdAccessor, this comes from the Element entity, but of the KMatrix model. It
        /// reads ids of KMatrix objects only and does not read bus configuration ids.
        /// </summary>
        internal IDataAccessor<string> KMatrixIdAccessor { get; private set; }

        /// <summary>
        /// Callers pass KMatrix ECU objects to this accessor to read their short names, for example
        /// when listing XCP capable ECUs.
        /// </summary>
        internal IDataAccessor<string> KMatrixShortNameAccessor { get; private set; }

        internal IKMatrixAbstractPort KMatrixAbstractPortIfc { get; private set; }

        internal IKMatrixECU KMatrixECUIfc { get; private set; }

        internal IKMatrixAbsolutelyScheduledTiming KMatrixAbsolutelyScheduledTimingIfc { get; private set; }

        internal IKMatrixFrame KMatrixFrameIfc { get; private set; }

        internal IKMatrixSubFrame KMatrixSubFrameIfc { get; private set; }

        internal IKMatrixFrameMultiplexer KMatrixFrameMultiplexerIfc { get; private set; }

        internal IKMatrixSignalInstance KMatrixSignalInstanceIfc { get; private set; }

        internal IKMatrixInPort KMatrixInPortIfc { get; private set; }

        internal IKMatrixOutPort KMatrixOutPortIfc { get; private set; }

        internal IKMatrixCommunicationController KMatrixCommunicationControllerIfc { get; private set; }

        internal IKMatrixChannel KMatrixChannelIfc { get; private set; }

        internal IKMatrixCluster KMatrixClusterIfc { get; private set; }

        internal IKMatrixSignal KMatrixSignalIfc { get; private set; }

        internal IKMatrixCyclicControlledTiming KMatrixCyclicControlledTiming { get; private set; }

        internal IKMatrixEventControlledTiming KMatrixEventControlledTiming { get; private set; }

        internal IKMatrixTransmissionModeTiming KMatrixDataTransmissionModeTiming { get; private set; }

        internal IKMatrixEndToEndProtectionSignalIPDU KMatrixE2EProtectionSignalIPDU { get; private set; }

        internal IKMatrixEndToEndProtection KMatrixE2EProtection { get; private set; }

        internal IKMatrixEndToEndDescription KMatrixE2EDescription { get; private set; }

        internal IKMatrixSignalGroup KMatrixSignalGroupIfc { get; private set; }
        internal IKMatrixCoding KMatrixCodingIfc { get; private set; }

        internal IKMatrixECUDiagnosticAddress KMatrixECUDiagnosticAddressIfc { get; private set; }

        #endregion

        #region public interfaces

        /// <summary>
        ///     checks if the given port is an outpPort of the
        ///     BusConfigurationManager
        /// </summary>
        /// <param name="port">a port OutPort or InPort</param>
        /// <returns>true if the given port is an outpPort of the BCM tree</returns>
        public bool IsBusCfgOutPort(IObjectBase port)
        {
            // The answer depends only on BusCfgOutPortIfc.CanHandleEntity; no other state is
            // consulted, and the if/else returns exactly that boolean. It is meaningful only after
            // the constructor has set the interface.
            if (BusCfgOutPortIfc.CanHandleEntity(port))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///     checks if the given port is an inpPort of the
        ///     BusConfigurationManager
        /// </summary>
        /// <param name="port">a port OutPort or InPort</param>
        /// <returns>true if the given port is an inpPort of the BCM tree</returns>
        public bool IsBusCfgInPort(IObjectBase port)
        {
            // Same pattern as IsBusCfgOutPort, but asks the bus configuration InPort interface, so
            // a bus configuration OutPort is judged by a different entity handler.
            if (BusCfgInPortIfc.CanHandleEntity(port))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///     checks if the given port is an outpPort of the KMatrix
        /// </summary>
        /// <param name="port">a port OutPort or InPort</param>
        /// <returns>true if the given port is an outpPort of the KMatrix</returns>
        public bool IsKMatrixOutPort(IObjectBase port)
        {
            // Asks the KMatrix OutPort interface; the bus configuration and KMatrix checks are
            // independent, and each consults only its own model's handler.
            if (KMatrixOutPortIfc.CanHandleEntity(port))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///     checks if the given port is an inpPort of the KMatrix
        /// </summary>
        /// <param name="port">a port OutPort or InPort</param>
        /// <returns>true if the given port is an inpPort of the KMatrix</returns>
        public bool IsKMatrixInPort(IObjectBase port)
        {
            // Same pattern, asking the KMatrix InPort interface; the result is the plain return
            // value of CanHandleEntity.
            if (KMatrixInPortIfc.CanHandleEntity(port))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///     gets the corresponding port of the hilPort in the KMatrix
        /// </summary>
        /// <param name="hilPort">a port OutPort or InPort, member of the HIL</param>
        /// <returns>the corresponding port in the KMatrix</returns>
        public IObjectBase GetHilPortRef(IObjectBase hilPort)
        {
            // Takes the children of hilPort under the bus configuration AbstractPort relation
            // IsParentOfKMatrixAbstractPort and returns the first one. With no child, First throws
            // InvalidOperationException; with several, only the first in the relation's order is
            // returned. The path goes through the static GlobalAccessor helper, so this works only
            // once that global BDASHelper has been set, even when called on another instance.
            return Tools.GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Relations.IsParentOfKMatrixAbstractPort.Children(hilPort).First();
        }

        #endregion

        #region private interfaces

        /// <summary>
        ///     initialize the internal access points
        /// </summary>
        /// <param name="busCfgData"></param>
        /// <param name="kMatrixData"></param>
        private void InitializeProperties(IBusCfgData busCfgData, IKMatrixData kMatrixData)
        {
            #region proprietary

            // Stored first because a later assignment in this method reads the model back through
            // the BusCfgData property instead of the parameter.
            BusCfgData = busCfgData;

            // main elements
            BusCfgRoot = busCfgData.Entities.Root;

            // CRC settings and the CRC algorithm are separate entity interfaces of the same model,
            // so each one is cached separately.
            BusCfgCrcSettingsIfc = busCfgData.Entities.CrcSettings;
            BusCfgCrcAlgorithmIfc = busCfgData.Entities.CrcAlgorithm;

            // The abstract task interface is cached alongside the concrete ground state,
            // application and communication task interfaces, so callers can choose either level.
            BusCfgAbstractTaskIfc = busCfgData.Entities.AbstractTask;
            BusCfgGroundStateTaskIfc = busCfgData.Entities.GroundStateTask;
            BusCfgApplicationTaskIfc = busCfgData.Entities.ApplicationTask;
            // Reads through the BusCfgData property, not the busCfgData parameter; both are the
            // same object only because the property was assigned at the start of this method.
            BusCfgCommunicationTaskIfc = BusCfgData.Entities.CommunicationTask;

            BusCfgProjectSettings = busCfgData.Entities.ProjectSettings;

            BusCfgClusterIfc = busCfgData.Entities.Cluster;
            BusCfgChannelIfc = busCfgData.Entities.Channel;

            // Both accessors belong to the Element entity's data, which makes them the shared way
            // to read ids and short names of bus configuration objects.
            BusCfgIdAccessor = busCfgData.Entities.Element.Data.Id;
            BusCfgShortNameAccessor = busCfgData.Entities.Element.Data.ShortName;

            // The abstract port interface holds the relation that GetHilPortRef follows, while the
            // InPort and OutPort interfaces back the type checks above.
            BusCfgAbstractPortIfc = busCfgData.Entities.AbstractPort;
            BusCfgInPortIfc = busCfgData.Entities.InPort;
            BusCfgOutPortIfc = busCfgData.Entities.OutPort;

            BusCfgSignalIfc = busCfgData.Entities.Signal;
            BusCfgSignalInstanceIfc = busCfgData.Entities.SignalInstance;

            BusCfgFrameIfc = busCfgData.Entities.Frame;

            BusCfgEcuIfc = busCfgData.Entities.ECU;
            BusCfgEcuMembershipIfc = busCfgData.Entities.ECUMembership;
            BusCfgPortMembershipIfc = busCfgData.Entities.PortMembership;
            BusCfgCcBufferIfc = busCfgData.Entities.CCBuffer;
            BusCfgCommunicationControllerIfc = busCfgData.Entities.CommunicationController;
            BusCfgLPduIfc = busCfgData.Entities.LPDU;

            BusCfgAbstractNamedElementIfc = busCfgData.Entities.AbstractNamedElement;

            #endregion {properiaty}

            #region KMatrixData

            // Must precede the next lines, which read the KMatrix entities through this property;
            // moving it below them would dereference a null property.
            KMatrixData = kMatrixData;
            KMatrixDataTransmissionModeTiming = KMatrixData.Entities.TransmissionModeTiming;
            KMatrixCyclicControlledTiming = KMatrixData.Entities.CyclicControlledTiming;
            KMatrixEventControlledTiming = KMatrixData.Entities.EventControlledTiming;

            KMatrixE2EProtectionSignalIPDU = KMatrixData.Entities.EndToEndProtectionSignalIPDU;
            KMatrixE2EProtection = KMatrixData.Entities.EndToEndProtection;
            KMatrixE2EDescription = KMatrixData.Entities.EndToEndDescription;

            // From here on the kMatrixData parameter is used directly, which is the same object
            // just stored in KMatrixData.
            KMatrixRoot = kMatrixData.Entities.Root;
            KMatrixAbsolutelyScheduledTimingIfc = kMatrixData.Entities.AbsolutelyScheduledTiming;

            // These KMatrix Id and ShortName accessors mirror the bus configuration ones set
            // earlier, and again come from the Element entity.
            KMatrixIdAccessor = kMatrixData.Entities.Element.Data.Id;
            KMatrixShortNameAccessor = kMatrixData.Entities.Element.Data.ShortName;

            KMatrixAbstractPortIfc = kMatrixData.Entities.AbstractPort;
            KMatrixECUIfc = kMatrixData.Entities.ECU;
            KMatrixFrameIfc = kMatrixData.Entities.Frame;
            KMatrixSubFrameIfc = kMatrixData.Entities.SubFrame;
            KMatrixFrameMultiplexerIfc = kMatrixData.Entities.FrameMultiplexer;

            // The KMatrix InPort and OutPort interfaces cached here back IsKMatrixInPort and
            // IsKMatrixOutPort.
            KMatrixSignalInstanceIfc = kMatrixData.Entities.SignalInstance;
            KMatrixInPortIfc = kMatrixData.Entities.InPort;
            KMatrixOutPortIfc = kMatrixData.Entities.OutPort;
            KMatrixCommunicationControllerIfc = kMatrixData.Entities.CommunicationController;
            KMatrixChannelIfc = kMatrixData.Entities.Channel;
            KMatrixClusterIfc = kMatrixData.Entities.Cluster;

            KMatrixSignalIfc = kMatrixData.Entities.Signal;
            KMatrixSignalGroupIfc = kMatrixData.Entities.SignalGroup;
            KMatrixCodingIfc = kMatrixData.Entities.Coding;

            // This is the last assignment; after it every property of the helper is set, provided
            // both models supplied non-null entity interfaces.
            KMatrixECUDiagnosticAddressIfc = kMatrixData.Entities.ECUDiagnosticAddress;
            #endregion
        }

        #endregion
    }
}
