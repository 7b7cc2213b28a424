using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Root;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Signal
{
    /// <summary>
    /// Represents an HILSignalInstancehandler.
    /// </summary>
    class HILSignalInstanceHandler : 
        HILHandlerBase, 
        IHILSignalInstanceHandler,
        ISubFrameHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HILSignalInstanceHandler" /> class
        /// using an HILSignalInstance <see cref="IObjectBase" />.
        /// </summary>
        /// <param name="hilSI">An <see cref="IObjectBase" /> containing an HILSignalInstance.</param>
        /// <param name="hilPort">An <see cref="IObjectBase" /> containing an HILPort.</param>
        /// <param name="parentFrameHandler">An <see cref="IFrameHandler" />.</param>
        public HILSignalInstanceHandler(IObjectBase hilSI, IObjectBase hilPort, HILFrameHandler parentFrameHandler)
        {
            Set(hilSI, hilPort, parentFrameHandler);
        }

        #region Methods

        public void Set(
            IObjectBase hilSI, 
            IObjectBase hilPort, 
            HILFrameHandler parentFrameHandler)
        {
            // Fields are refreshed only when the signal instance or the port differs by reference.
            // Passing the same pair again keeps IsSimulated and the parent as they were, and skips
            // GetParameterProvider.
            if (!ReferenceEquals(hilSI, HilSignalInstance)
                || !ReferenceEquals(hilPort, HilPort))
            {
                HilSignalInstance = hilSI;
                HilPort = hilPort;
                // The simulated flag belongs to the port, not to the signal instance.
                IsSimulated = GlobalAccessor.ParameterAccess.GetParameter<bool?, bool>(hilPort, GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Data.IsSimulated);
                ParentFrameHandler = parentFrameHandler;
                GetParameterProvider();
            }
        }

        public IFrameHandler ParentFrameHandler { get; private set; }

        public IObjectBase SignalInstance { get; private set; }

        /// <summary>
        /// This property reads and writes the same value as SignalInstance.
        /// </summary>
        public IObjectBase HilSignalInstance
        {
            get { return SignalInstance; }
            set
            {
                SignalInstance = value;
            }
        }

        public IObjectBase HilPort { get; private set; }
        
        protected override bool Dragable
        {
            get
            {
                // Dragging is allowed by default. It is blocked only when the root does not force
                // dragability and the port belongs to a communication task.
                bool dragable = true;


                HILRootHandler hilRootHandler = GetRootElementHandler() as HILRootHandler;

                if (hilRootHandler != null && (hilRootHandler.DragableMustBeTrue == false))
                {
                    dragable = !IsInTask();
                }
                return dragable;
            }
            set
            {
                base.Dragable = value;
            }
        }
        
        /// <summary>
        /// Gets the signal instance name based on the correct decoding
        /// of its underlying ECU signal instance.
        /// </summary>
        /// <returns>The string representation of the signal instance.</returns>
        internal override string GetNameInternal()
        {

            // in the SignalRelation parents and children  are accessible only through 
            // GetParent(instance) and GetChildren(instance) mthods
            // because data structure allows double relation of SignalInstance to  BusCfgSignal. 
            // ParentBusSignal e.g. IsChildOfBusCfgSignal, and IlePosition.SignalInstance.IsChildOfBusCfgSignal
            // therefore  it lead to assertion in
            // RelationsBase.CheckExclusiveRelation(IObjectBase parent, IObjectBase child)

            IEnumerable<IObjectBase> signalCollection = GlobalAccessor.BDASHelper.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(HilSignalInstance);
            // Only the first BusCfgSignal parent is used. An instance without one gets an empty
            // name instead of throwing.
            return signalCollection.Any() ? GlobalAccessor.BDASHelper.BusCfgShortNameAccessor.GetValue(signalCollection.First()) : string.Empty;
        }

        private string GetMonitoringString()
        {
            // This prefix starts the image key: empty for simulated ports, "mon" for monitored
            // ones.
            return (IsSimulated) ? string.Empty : "mon";
        }

        public bool IsInTask()
        {
            IEnumerable<IObjectBase> tasks;

            // Any port that is not an out-port is treated as an in-port.
            if (GlobalAccessor.BDASHelper.IsBusCfgOutPort(HilPort))
            {
                tasks = GlobalAccessor.BDASHelper.BusCfgOutPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(HilPort);
            }
            else
            {
                tasks = GlobalAccessor.BDASHelper.BusCfgInPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(HilPort);
            }
            return tasks.Any();
        }

        public override ElementParameterProvider GetParameterProvider()
        {
            return CheckParameterProvider(ParameterProviderFactory.CreateHilSignalInstanceParameterProvider(this));
        }

        #endregion

        #region ImageKey handling

        /// <summary>
        /// Gets the signal direction string.
        /// </summary>
        /// <returns>The string representation of the signal direction.</returns>
        private string GetDirectionString()
        {
            // The direction comes from the parent frame's ECU port: a K-matrix in-port gives
            // "Emp", anything else gives "Send".
            return (GlobalAccessor.BDASHelper.IsKMatrixInPort(ParentFrameHandler.ECUPort)) ? "Emp" : "Send";
        }

        /// <summary>
        /// Gets the signal triggering type string.
        /// </summary>
        /// <returns>The string representation of the signal triggering type.</returns>
        private static string GetTriggeringTypeString(IObjectBase ECUFrame, EChannelPosition channel)
        {
            return FrameParameterProvider.IsDynamicFrame(ECUFrame, channel)
                ? "Dyn"
                : "Stat";
        }

        /// <summary>
        /// Gets the signal sync type string.
        /// </summary>
        /// <returns>The string representation of the signal sync type.</returns>
        private static string GetSyncTypeString(IObjectBase ECUFrame)
        {
            // The startup flag is checked only for sync frames. A non-sync frame gives an empty
            // part even if it is flagged as a startup frame.
            if (GlobalAccessor.ParameterAccess.GetParameter<bool?, bool>(ECUFrame, GlobalAccessor.BDASHelper.KMatrixFrameIfc.Data.IsSyncFrame))
                return GlobalAccessor.ParameterAccess.GetParameter<bool?, bool>(ECUFrame, GlobalAccessor.BDASHelper.KMatrixFrameIfc.Data.IsStartUpFrame)
                ? "Start"
                : "Sync";

            else return string.Empty;
        }


        #endregion

        #region Groups
        /// <summary>
        /// Gets a value indicating what group this node belongs to for display.
        /// </summary>
        /// <returns>A <see cref="System.String" />containing the string representation of the group
        /// this node belongs to for display.</returns>
        internal override string GetGroupIDInternal()
        {
            return GetGroupID(HilSignalInstance, ParentFrameHandler, IsSimulated);
        }

#endregion


        /// <summary>
        /// Gets the image key of this node for display.
        /// </summary>
        /// <returns>A <see cref="System.String" />containing the image key of this node.</returns>
        internal override string GetImageKeyInternal()
        {

            // The cast requires the parent to be a HILFrameHandler, which Set always receives.
            // Only the first referenced ECU frame is used.
            IObjectBase ecuFrm = GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.ECUFrameRef.Children(((HILFrameHandler)ParentFrameHandler).HilFrame).FirstOrDefault();

            if (ecuFrm != null)
            {
                // A monitored, dynamic, non-sync, sending signal gives "monDynSendSignal". A
                // simulated, static, startup, receiving one gives "StatStartEmpSignal".
                return string.Format("{0}{1}{2}{3}Signal",
                                     GetMonitoringString(),
                                     GetTriggeringTypeString(ecuFrm, ParentFrameHandler.Channel),
                                     GetSyncTypeString(ecuFrm),
                                     GetDirectionString());
            }

            // Without a referenced ECU frame there is no image key.
            return "";
            
        }

        internal static string GetGroupID(IObjectBase hilSignalInstance, IFrameHandler parentFrameHandler, bool isSimulated)
        {
            // Unlike GetNameInternal, First() here throws InvalidOperationException when the
            // instance has no BusCfgSignal parent or that parent has no ECU signal.
            IObjectBase hilSignal = GlobalAccessor.BDASHelper.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(hilSignalInstance).First();
            IObjectBase signal = GlobalAccessor.BDASHelper.BusCfgSignalIfc.Relations.ECUSignalRef.Children(hilSignal).First();

            // Instances with equal keys fall into one display group. The booleans print as
            // True/False, e.g. "<signal id>, True, False, <ecu id>, False".
            return string.Format("{0}, {1}, {2}, {3}, {4}", GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(signal),
                                parentFrameHandler.IsIncoming(),
                                    parentFrameHandler.IsDynamic(),
                                        GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(parentFrameHandler.ECU),
                                            isSimulated);
        }
    }
}
