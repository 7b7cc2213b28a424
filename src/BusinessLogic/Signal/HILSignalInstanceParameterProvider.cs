/*
 * Exposes the editable settings of one signal instance on a HIL port to a property grid, reading
 * and writing each value through ParameterAccess on the parent signal, the port, the frame or the
 * linked ECU signal instance. The constructor hands the ECU-side signal instance to the base class
 * and keeps the HIL signal instance, its parent signal and the port. It then calls
 * SynchronizeWithOtherPorts for selected port flags before any property is read. Port direction,
 * taken from whether the port is an out port, chooses the CRC accessors, decides which
 * direction-tagged properties are shown and makes port-specific properties read-only on the wrong
 * kind of port.
 */
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Attributes;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using System.ComponentModel;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using g = torneTec.FlexRayMM.GUI.InternalDesign.Tools.GlobalAccessor;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Signal
{


    public class HILSignalInstanceParameterProvider : SignalInstanceParameterProvider
    {
        /// <summary>
        /// The base receives the first ECU signal instance referenced by the HIL instance, or null
        /// if there is none, and later reads it as ECUElement.
        /// </summary>
        public HILSignalInstanceParameterProvider(IObjectBase hilSignalInstance, IObjectBase ParentECU, IObjectBase hilPort, EChannelPosition channel, IParameterAccess parameterAccess)
            :
            base(g.BDASHelper.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(hilSignalInstance).FirstOrDefault(), ParentECU, channel, parameterAccess)
        {
            // HILSignalInstance must be set here, before IsFrameUsedForXCP runs below, because
            // HILFrame is worked out from it on every access.
            HILSignalInstance = hilSignalInstance;
            // First throws if the instance has no parent signal, so construction fails for an
            // orphaned instance rather than leaving HILSignal null.
            HILSignal = g.BDASHelper.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(hilSignalInstance).First();
            HILPort = hilPort;
            // The read-status and RX status flags belong to the in-port data, so they are
            // synchronized only when the in-port interface can handle this port.
            if (g.BDASHelper.BusCfgInPortIfc.CanHandleEntity(HILPort))
            {
                ParameterAccess.SynchronizeWithOtherPorts  <bool?>(HILPort, hilSignalInstance, g.BDASHelper.BusCfgInPortIfc.Data.ReadStatusPort);
                ParameterAccess.SynchronizeWithOtherPorts<bool?>(HILPort, hilSignalInstance, g.BDASHelper.BusCfgInPortIfc.Data.GenerateTRCSignalStatusVariables);
            }
            // For a frame that counts as XCP (see IsFrameUsedForXCP), SLBlockGeneration is not
            // synchronized. The value-variable flag below is synchronized for every port of either
            // direction.
            if (!IsFrameUsedForXCP(HILFrame))
            {
                ParameterAccess.SynchronizeWithOtherPorts<bool?>(HILPort, hilSignalInstance, g.BDASHelper.BusCfgAbstractPortIfc.Data.SLBlockGeneration);
            }

            ParameterAccess.SynchronizeWithOtherPorts<bool?>(HILPort, hilSignalInstance, g.BDASHelper.BusCfgAbstractPortIfc.Data.GenerateTRCSignalValueVariables);
            
        }

        /// <summary>
        /// Obsolete function will be removed soon
        /// </summary>
        [System.Obsolete("This function will be removed soon." )]
        private bool IsFrameUsedForXCP(IObjectBase hilFrame)
        {
            // A frame counts as XCP only when two things hold: its ECU frame has content type XCP
            // or XCPINFO, and the first bus cluster has a non-null XCP master node id. For
            // example, content type XCP with a null master id returns false.
            bool result = false;
            // First throws if the HIL frame has no ECU frame reference, and likewise
            // TopNodes.First below throws if no bus cluster exists.
            var ecuFrame = g.BDASHelper.BusCfgFrameIfc.Relations.ECUFrameRef.Children(hilFrame).First();
            var contentType = ParameterAccess.GetParameter<EFrameContentType?,EFrameContentType >(ecuFrame, g.BDASHelper.KMatrixFrameIfc.Data.FrameContentType);
            result = (contentType == EFrameContentType.XCP || contentType == EFrameContentType.XCPINFO);
            var busCfgCluster=g.BDASHelper.BusCfgClusterIfc.TopNodes.First();


            return result && (ParameterAccess.GetParameter<string >(busCfgCluster, g.BDASHelper.BusCfgClusterIfc.Data.XCPMasterNodeId) !=null );
        }
        /// <summary>
        /// Gets the currently active <see cref="SignalData"/>.
        /// </summary>
        private torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgSignalData SignalData { get { return g.BDASHelper.BusCfgSignalIfc.Data; } }
        /// <summary>
        /// Gets the currently active <see cref="SignalInPort"/>.
        /// </summary>
        private torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgInPortData SignalInPort { get { return g.BDASHelper.BusCfgInPortIfc.Data; } }
        /// <summary>
        /// Gets the currently active <see cref="SignalOutPort"/>.
        /// </summary>
        private torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgOutPortData SignalOutPort { get { return g.BDASHelper.BusCfgOutPortIfc.Data; } }
        /// <summary>
        /// Gets the currently active <see cref="AbstractPort"/>.
        /// </summary>
        private torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgAbstractPortData AbstractPort { get { return g.BDASHelper.BusCfgAbstractPortIfc.Data; } }
    
    

        /// <summary>
        /// The parent signal is shared by the instances below it, so properties keyed by HILSignal
        /// read and write the same entry for all of them.
        /// </summary>
        [Browsable(false)]
        public IObjectBase HILSignal { get; private set; }
        [Browsable(false)]
        public IObjectBase HILPort { get; private set; }
        [Browsable(false)]
        public IObjectBase HILSignalInstance { get; private set; }
        /// <summary>
        /// Resolved afresh on each access through the parent-frame relation. First throws if the
        /// instance has no parent frame.
        /// </summary>
        [Browsable(false)]
        public IObjectBase HILFrame { get { return g.BDASHelper.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgFrame.Children(HILSignalInstance).First(); } }
        /// <summary>
        /// True for an out port and false for any other port kind. It drives the CRC accessor
        /// choice and the DirectionBrowsable filtering in IsBrowsable.
        /// </summary>
        private bool IsSending { get { return g.BDASHelper.IsBusCfgOutPort(HILPort); } }
        /// <summary>
        /// Tests only whether the frame's direction-specific CRC flag holds a value, so a stored
        /// false still counts as being in a CRC frame.
        /// </summary>
        private bool IsInCRCFrame { get { return ParameterAccess.GetParameter< bool?>(HILFrame, GetCrcCalculationEnabledAccessor()).HasValue; } }
        #region SignalVariableGeneration Category
        [Category("Configurable")]
        [Browsable(true)]
        public bool IsMonitored { get { return ParameterAccess.GetParameter< bool?, bool >(HILPort, g.BDASHelper.BusCfgAbstractPortIfc.Data.IsMonitored); } }
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Configurable")]
        public bool GenerateValidityPort { get { return ParameterAccess.GetParameter< bool?, bool >(HILSignal, SignalData.ValidityPort); } set { ParameterAccess.SetParameter (HILSignal, SignalData.ValidityPort, value); } }
        [DefaultValue(false)]
        [DirectionBrowsable(false)]
        [Category("Configurable")]
        public bool GenerateReadStatusPort { get { return ParameterAccess.GetParameter< bool?, bool >(HILPort, SignalInPort.ReadStatusPort); } set { if (g.BDASHelper.IsBusCfgInPort(HILPort)) ParameterAccess.SetParameter (HILPort, SignalInPort.ReadStatusPort, value); } }

        [Category("Configurable")]
        [Browsable(true)]
        public string SignalUpdateBit { get { var updateBitPosition = ParameterAccess.GetParameter< short?, short >(ECUElement, g.BDASHelper.KMatrixSignalInstanceIfc.Data.UpdateBitPosition); return updateBitPosition != -1 ? updateBitPosition.ToString() : Strings.NotDefined; } }

        [DefaultValue(true)]
        [Category("Configurable")]
        [Browsable(true)]
        public bool SLBlockGeneration { get { return ParameterAccess.GetParameter< bool?, bool >(HILPort, AbstractPort.SLBlockGeneration); } set { ParameterAccess.SetParameter (HILPort, AbstractPort.SLBlockGeneration,  value); } }
        #endregion

        #region SignalValue Category
        /// <summary>
        /// DirectionBrowsable(true) shows this only for a sending port. The getter formats the
        /// stored object for the current culture, and the setter stores the grid's string as an
        /// object. RefreshProperties.All makes the grid re-read every property after an edit.
        /// </summary>
        [DirectionBrowsable(true)]
        [Category("Configurable")]
        [DefaultValue("0")]
        [RefreshProperties(RefreshProperties.All)]
        public string CodedDefaultValue { get { return Helper.GetCurrentCultureString(ParameterAccess.GetParameter<object>(HILSignal, SignalData.CodedDefaultValue)); } set { ParameterAccess.SetParameter<object>(HILSignal, SignalData.CodedDefaultValue, value); } }

        /// <summary>
        /// The initial values are shown only on a port that is not sending, which mirrors the
        /// default values shown for a sending port.
        /// </summary>
        [Category("Configurable")]
        [DefaultValue("0")]
        [DirectionBrowsable(false)]
        [RefreshProperties(RefreshProperties.All)]
        public string CodedInitialValue { get { return Helper.GetCurrentCultureString(ParameterAccess.GetParameter<object>(HILSignal, SignalData.CodedInitialValue)); } set { ParameterAccess.SetParameter<object>(HILSignal, SignalData.CodedInitialValue, value); } }

        [Category("Configurable")]
        [DirectionBrowsable(true)]
        [DefaultValue("0")]
        [RefreshProperties(RefreshProperties.All)]
        public string PhysicalDefaultValue { get { return Helper.GetCurrentCultureString(ParameterAccess.GetParameter<object>(HILSignal, SignalData.PhysicalDefaultValue)); } set { ParameterAccess.SetParameter<object>(HILSignal, SignalData.PhysicalDefaultValue, value); } }

        [Category("Configurable")]
        [DirectionBrowsable(false)]
        [DefaultValue("0")]
        [RefreshProperties(RefreshProperties.All)]
        public string PhysicalInitialValue { get { return Helper.GetCurrentCultureString(ParameterAccess.GetParameter<object>(HILSignal, SignalData.PhysicalInitialValue)); } set { ParameterAccess.SetParameter<object>(HILSignal, SignalData.PhysicalInitialValue, value); } }
        #endregion

        #region CRC / Alive Counter
        [Category("Configurable")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool UsedForCRCCalculation
        {
            // True only when two things hold: the instance's direction-specific CRC flag is true,
            // with null taken as false, and the frame's matching CRC flag holds any value. For
            // example, an instance flag of true with a null frame flag yields false.
            get
            {
                return (ParameterAccess.GetParameter<bool?>(HILSignalInstance, GetUsedForCRCCalculationAccessor()) ?? false) &&
                    (ParameterAccess.GetParameter< bool?>(HILFrame, GetCrcCalculationEnabledAccessor()).HasValue);
            }
            set
            {
                // Writes whatever the frame state is. IsReadOnly blocks editing in the grid when
                // the frame has no CRC flag value.
                ParameterAccess.SetParameter(HILSignalInstance, GetUsedForCRCCalculationAccessor(), value);
            }
        }
        [DirectionBrowsable(true)]
        [Category("Configurable")]
        [DefaultValue(false)]
        [RefreshProperties(RefreshProperties.All)]
        public bool UsedForAliveCounter { get { return ParameterAccess.GetParameter<bool?>(HILPort, SignalOutPort.IsUsedAsAliveCounter) ?? false; } set { ParameterAccess.SetParameter (HILPort, SignalOutPort.IsUsedAsAliveCounter, value); } }
        [DirectionBrowsable(true)]
        [Category("Configurable")]
        [DefaultValue("0")]
        public string AliveCounterStart { get { return Helper.GetCurrentCultureString(ParameterAccess.GetParameter<object>(HILPort, SignalOutPort.AliveCounterStart)); } set { ParameterAccess.SetParameter<object>(HILPort, SignalOutPort.AliveCounterStart, value); } }
        [Category("Configurable")]
        [DefaultValue("1")]
        [DirectionBrowsable(true)]
        public string AliveCounterStop { get { return Helper.GetCurrentCultureString(ParameterAccess.GetParameter<object>(HILPort, SignalOutPort.AliveCounterStop)); } set { ParameterAccess.SetParameter<object>(HILPort, SignalOutPort.AliveCounterStop, value); } }
        [DirectionBrowsable(true)]
        [DefaultValue("1")]
        [Category("Configurable")]
        public string AliveCounterStep { get { return Helper.GetCurrentCultureString(ParameterAccess.GetParameter<object>(HILPort, SignalOutPort.AliveCounterIncrement)); } set { ParameterAccess.SetParameter<object>(HILPort, SignalOutPort.AliveCounterIncrement, value); } }
        #endregion
        [DefaultValue(EDataTypeTypes.Undefined)]
        [Browsable(true)]
        [Category("Configurable")]
        public EDataTypeTypes PortDataType { get { return ParameterAccess.GetParameter<EDataTypeTypes?,EDataTypeTypes >(HILSignal, SignalData.DefaultSLDataType); } set { ParameterAccess.SetParameter (HILSignal, SignalData.DefaultSLDataType, value); } }
        #region TRC Category
        /// <summary>
        /// These TRC generation flags are hidden from the grid but remain readable and writable in
        /// code. The value flag is aligned with other ports in the constructor.
        /// </summary>
        [Browsable(false)]
        public bool TRCValueControlGeneration { get { return ParameterAccess.GetParameter< bool?, bool >(HILPort, AbstractPort.GenerateTRCSignalValueVariables); } set { ParameterAccess.SetParameter (HILPort, AbstractPort.GenerateTRCSignalValueVariables, value); } }
        [Browsable(false)]
        public bool TRCValidityControlGeneration { get { return ParameterAccess.GetParameter< bool?, bool >(HILPort, SignalOutPort.GenerateTRCSignalValidityVariables); } set { ParameterAccess.SetParameter (HILPort, SignalOutPort.GenerateTRCSignalValidityVariables, value); } }
        [Browsable(false)]
        public bool TRCAliveCounterControlGeneration { get { return ParameterAccess.GetParameter< bool?, bool >(HILPort, SignalOutPort.GenerateTRCSignalAliveCounterVariables); } set { ParameterAccess.SetParameter (HILPort, SignalOutPort.GenerateTRCSignalAliveCounterVariables, value); } }
        /// <summary>
        /// Also aligned with other ports in the constructor, but only for an in port.
        /// </summary>
        [Browsable(false)]
        public bool TRCRXStatusControlGeneration { get { return ParameterAccess.GetParameter< bool?, bool >(HILPort, SignalInPort.GenerateTRCSignalStatusVariables); } set { ParameterAccess.SetParameter (HILPort, SignalInPort.GenerateTRCSignalStatusVariables, value); } }
        #endregion

        /// <summary>
        /// Picks the TX flag for an out port and the RX flag for any other port. This matches the
        /// choice GetUsedForCRCCalculationAccessor makes through IsSending.
        /// </summary>
        private IDataAccessor<bool?> GetCrcCalculationEnabledAccessor()
        { return g.BDASHelper.IsBusCfgOutPort(HILPort) ? g.BDASHelper.BusCfgFrameIfc.Data.TXCRCCalculationEnabled : g.BDASHelper.BusCfgFrameIfc.Data.RXCRCCalculationEnabled; }
        private IDataAccessor<bool?> GetUsedForCRCCalculationAccessor()
        { return IsSending ? g.BDASHelper.BusCfgSignalInstanceIfc.Data.IsUsedForTXCRCCalculation : g.BDASHelper.BusCfgSignalInstanceIfc.Data.IsUsedForRXCRCCalculation; }

        /// <summary>
        /// A property tagged with DirectionBrowsable is visible only when IsSending equals its
        /// BrowsableIfSending value. For example, a false tag shows the property only for a port
        /// that is not an out port. Untagged properties fall back to the base rule.
        /// </summary>
        protected override bool IsBrowsable(PropertyDescriptor PD)
        {
            var directionBrowsable = (PD.Attributes[typeof(DirectionBrowsableAttribute)] as DirectionBrowsableAttribute);
            return directionBrowsable != null ? IsSending == directionBrowsable.BrowsableIfSending : base.IsBrowsable(PD);
        }
        
        
        /// <summary>
        /// Properties are matched by their name as a string literal, so renaming a property means
        /// updating its entry here. A mapped property is read-only when its stored parameter is not
        /// configurable, and port-specific ones are also read-only on the wrong port kind.
        /// UsedForCRCCalculation is locked unless the frame is a CRC frame, and every other name
        /// defers to the base.
        /// </summary>
        protected override bool IsReadOnly(PropertyDescriptor PD)
        {
            if      (PD.Name.Equals("GenerateValidityPort"))               return !ParameterAccess.GetConfigurable< bool?       >(HILSignal, SignalData.ValidityPort);
            else if (PD.Name.Equals("PhysicalInitialValue"))               return !ParameterAccess.GetConfigurable< object      >(HILSignal, SignalData.PhysicalInitialValue);
            else if (PD.Name.Equals("PhysicalDefaultValue"))               return !ParameterAccess.GetConfigurable< object      >(HILSignal, SignalData.PhysicalDefaultValue);
            else if (PD.Name.Equals("CodedInitialValue"))                  return !ParameterAccess.GetConfigurable< object      >(HILSignal, SignalData.CodedInitialValue);
            else if (PD.Name.Equals("CodedDefaultValue"))                  return !ParameterAccess.GetConfigurable< object      >(HILSignal, SignalData.CodedDefaultValue);
            else if (PD.Name.Equals("PortDataType"))                       return !ParameterAccess.GetConfigurable<EDataTypeTypes?    >(HILSignal, SignalData.DefaultSLDataType);
            else if (PD.Name.Equals("SLBlockGeneration"))                  return !ParameterAccess.GetConfigurable< bool?       >(HILPort,   AbstractPort.SLBlockGeneration);
            else if (PD.Name.Equals("GenerateReadStatusPort"))             
                return !(g.BDASHelper.IsBusCfgInPort(HILPort)) || !ParameterAccess.GetConfigurable< bool?       >(HILPort,   SignalInPort.ReadStatusPort);
            else if (PD.Name.Equals("TRCRXStatusControlGeneration"))
                return !g.BDASHelper.IsBusCfgInPort(HILPort) || !ParameterAccess.GetConfigurable<bool?>(HILPort,   SignalInPort.GenerateTRCSignalStatusVariables);
            else if (PD.Name.Equals("UsedForAliveCounter"))
                return !g.BDASHelper.IsBusCfgOutPort(HILPort) || !ParameterAccess.GetConfigurable< bool?       >(HILPort,   SignalOutPort.IsUsedAsAliveCounter);
            else if (PD.Name.Equals("AliveCounterStart"))
                return !g.BDASHelper.IsBusCfgOutPort(HILPort) || !ParameterAccess.GetConfigurable< object      >(HILPort,   SignalOutPort.AliveCounterStart);
            else if (PD.Name.Equals("AliveCounterStop"))
                return !g.BDASHelper.IsBusCfgOutPort(HILPort) || !ParameterAccess.GetConfigurable< object      >(HILPort,   SignalOutPort.AliveCounterStop);
            else if (PD.Name.Equals("AliveCounterStep"))
                return !g.BDASHelper.IsBusCfgOutPort(HILPort) || !ParameterAccess.GetConfigurable< object      >(HILPort,   SignalOutPort.AliveCounterIncrement);
            else if (PD.Name.Equals("TRCValidityControlGeneration"))
                return !g.BDASHelper.IsBusCfgOutPort(HILPort) || !ParameterAccess.GetConfigurable<bool?>(HILPort,   SignalOutPort.GenerateTRCSignalValidityVariables);
            else if (PD.Name.Equals("TRCAliveCounterControlGeneration"))
                return !g.BDASHelper.IsBusCfgOutPort(HILPort) || !ParameterAccess.GetConfigurable<bool?>(HILPort,   SignalOutPort.GenerateTRCSignalAliveCounterVariables);
            else if (PD.Name.Equals("UsedForCRCCalculation"))              return !IsInCRCFrame;
            else return base.IsReadOnly(PD);
        }
    }
}
