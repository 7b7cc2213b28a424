using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Root;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Signal;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using TorneTec.Hbc.Data;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
  abstract internal class HILHandlerBase : ElementHandler, IHILElementHandler, IFilterTreeNode
  {
    /// <summary>
    /// provider for element parameters passed to GUI's properties window
    /// </summary>
    protected ElementParameterProvider ElementParameterProvider = null;

    internal abstract string GetNameInternal();

    public HILHandlerBase()
      : base()
    {
    }

    /// <summary>
    /// gets a value indicating whether the element is simulated
    /// </summary>
    public bool IsSimulated
    {
      get;
      protected set;
    }


    /// <summary>
    /// Name assigned to the element within the generator application
    /// </summary>
    public override string Name
    {
      get { return GetNameInternal(); }
    }

    /// <summary>
    /// gets and stores the parameter provider for the HIL element <paramref name="epp"/>.
    /// </summary>
    protected ElementParameterProvider CheckParameterProvider(ElementParameterProvider epp)
    {
      // A null provider from the factory is passed through and any cached one is kept unchanged.
      if (epp == null)
      {
        return null;
      }
      else
      {
        // The cached provider is replaced only when it is missing or belongs to another ECU
        // element. For the same element the first instance is kept and returned, so edits made to
        // it in the grid survive later calls.
        if ((ElementParameterProvider == null) || (ElementParameterProvider.ECUElement != epp.ECUElement))
        {
          ElementParameterProvider = epp;
        }
        return ElementParameterProvider;
      }
    }
  }

  namespace Frame
  {
    internal class HILFrameHandler : HILHandlerBase, IHILFrameHandler
    {
      #region member variables....................................................................
        
        /// <summary>
        /// taskElementHandler of the parent task element of HILFrame element
        /// </summary>
        private IObjectBase m_ParentTaskElement;
        
        /// <summary>
        /// reference to parameterAccess class
        /// </summary>
        private torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.IParameterAccess m_ParameterAccess;
      #endregion...................................................................................

      #region constructor..........................................................................
        public HILFrameHandler(IObjectBase HILFrame, IObjectBase HILPort, IObjectBase parentTaskElement)
        {
            Set(HILFrame, HILPort, parentTaskElement);
        }

        /// <summary>
        /// sets the element to be handled
        /// </summary>
        /// <param name="HILFrame"></param>
        public void Set(IObjectBase HILFrame, IObjectBase HILPort, IObjectBase parentTaskElement)
        {
            m_ParameterAccess = GlobalAccessor.ParameterAccess;
            HilFrame = HILFrame;
            HilPort = HILPort;
            ECUPort = GlobalAccessor.BDASHelper.GetHilPortRef(HILPort);
            m_ParentTaskElement = parentTaskElement;
            // First() throws when the ECU port has no channel, so the handler can be built only
            // for ports assigned to a channel. Channel must be set before IsDynamic and the image
            // key use it.
            IObjectBase channel = GlobalAccessor.BDASHelper.KMatrixAbstractPortIfc.Relations.IsChildOfKMatrixChannel.Children(ECUPort).First();
            Channel = FrameHandler.GetChannelPosition(channel);
            // The port's IsSimulated parameter sets the simulated state of this frame, and the
            // child filter later matches ports against it.
            IsSimulated = m_ParameterAccess.GetParameter<bool?, bool>(HILPort, GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Data.IsSimulated);
            SetState(ElementStatus.Simulated, IsSimulated);
        }
      #endregion...................................................................................

      #region properties...........................................................................
        public IObjectBase ECUPort { get; private set; }
        public IObjectBase HilPort { get; private set; }
        public IObjectBase HilFrame { get; private set; }
        public EChannelPosition Channel { get; private set; }
        
        /// <summary>
        /// ECU containing Frame (!)
        /// </summary>
        public IObjectBase ECU
        {
          get
          {
            // Evaluated on each access, and First() throws when the ECU port has no parent ECU.
            return GlobalAccessor.BDASHelper.KMatrixAbstractPortIfc.Relations.IsChildOfKMatrixECU.Children(ECUPort).First();
          }
        }
      #endregion...................................................................................

      #region methods..............................................................................
        
        /// <summary>
        /// gets the internal name for given HilFrame
        /// </summary>
        internal override string GetNameInternal()
        {
          return GlobalAccessor.BDASHelper.BusCfgShortNameAccessor.GetValue(HilFrame);
        }

        /// <summary>
        /// gets the internal GroupID for given HilFrame
        /// </summary>
        internal override string GetGroupIDInternal()
        {
          // get corresponding ECU frame from relation
          var ECUFrame = GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.ECUFrameRef.Children(HilFrame).First();

          // The group key joins frame id, direction, slot, base cycle, repetition, ECU id and
          // simulation state. Example: "F1, True, 5, 0, 4, E1, False". Two handlers with equal
          // values share one tree group.
          return string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}",
            GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(ECUFrame),
            IsIncoming(),
            GlobalAccessor.BDASHelper.KMatrixFrameIfc.Data.SlotId.GetValue(ECUFrame),
            GlobalAccessor.BDASHelper.KMatrixFrameIfc.Data.BaseCycle.GetValue(ECUFrame),
            GlobalAccessor.BDASHelper.KMatrixFrameIfc.Data.CycleRepetition.GetValue(ECUFrame),
            GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(ECU),
            IsSimulated);
        }
      #endregion...................................................................................

      #region child handling.......................................................................

        internal IEnumerable<KeyValuePair<IObjectBase, IObjectBase>> HilSignalInstancesUnderFrame
        {
          get
          {
            foreach (IObjectBase hilSignalInstance in GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HilFrame))
            {
              // The relation walked depends on the direction of this handler's port, so in-port
              // frames pair only with in-ports and out-port frames only with out-ports.
              IEnumerable<IObjectBase> elements = GlobalAccessor.BDASHelper.IsBusCfgInPort(HilPort) ?
                GlobalAccessor.BDASHelper.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgInPort.Children(hilSignalInstance) :
                GlobalAccessor.BDASHelper.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgOutPort.Children(hilSignalInstance);

            foreach (IObjectBase hilPort in elements)
            {
              // A signal instance is yielded once for each port that passes all four checks: same
              // simulation state as this frame, mapped to this handler's ECU port, linked to this
              // frame, and inside the dragged task branch. The same instance can therefore be
              // yielded several times with different ports.
              if (IsHilPortInCorrectSimulationState(hilPort) && IsHilPortConnectedWithECUPort(hilPort) && IsHilPortConnectedWithFrame(hilPort) && IsHilPortInBranch(hilPort))
              {
                yield return new KeyValuePair<IObjectBase, IObjectBase>(hilSignalInstance, hilPort);
              }
            }
          }
        }
        }

        // Defines if the children of a handler are drag&drop-able or not in the FilterTreeView
        protected override bool Dragable
        {
            get
            {
                bool dragable = true;

                var handler = GetRootElementHandler() as HILRootHandler;

                // if the handler is a HILRootHandler & DragableMustBeTrue is false
                if ((null != handler) && (false == handler.DragableMustBeTrue))
                {

                    // if the FrameHandler has no children
                    if ((null == GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HilFrame)) ||
                        (!GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HilFrame).Any()))
                    {
                        // A frame with no signal instances may be dragged only while it is not yet
                        // linked to a communication task through this handler's ECU port.
                        dragable = !IsInTask();
                    }
                    else
                    {
                        dragable = base.Dragable;
                    }
                }
                return dragable;
            }
            set
            {
                base.Dragable = value;
            }
        }


        
        /// <summary>
        /// tests if the frame is connected to a communication task via the ECU port of this handler
        /// </summary>
        public bool IsInTask()
        {
            // By default the frame's out-ports are searched. When this handler's port is a BusCfg
            // in-port, in-ports are searched instead, so the two lists are never mixed.
            IEnumerable<IObjectBase> ports = GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.IsChildOfBusCfgOutPort.Children(HilFrame);
            // the in-ports instead, if hilPort is inPort (element or port)
            if (GlobalAccessor.BDASHelper.BusCfgInPortIfc.CanHandleEntity(HilPort))
            {
                ports = GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.IsChildOfBusCfgInPort.Children(HilFrame);
            }

            foreach (IObjectBase port in ports)
            {
                // if port is HILPort get ECUPort
                IObjectBase p_ECUPort = null;
                p_ECUPort = GlobalAccessor.BDASHelper.GetHilPortRef(port);

                // Ports are compared by reference to this handler's ECU port; a match counts only
                // if that port also hangs under a communication task.
                if ((p_ECUPort == ECUPort) && (GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(port).Any()))
                {
                  return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// gets corresponding ECUSubFrame (only if exists else null)
        /// </summary>
        private IObjectBase GetECUSubFrameToSignalInstance(IObjectBase HILSignalInstance)
        {
            //if more than one subframe contains this sigInst the dbc-import gets confused
            //normally, only one subframe may contain such a signal
            IEnumerable<IObjectBase> ECUSubFrames = GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Relations.IsChildOfKMatrixSubFrame.Children(GetECUSignalInstance(HILSignalInstance));
            // A subframe is returned only when exactly one contains the signal. If none or several
            // contain it, null is returned and the signal is shown directly as a signal instance
            // instead of under a subframe.
            if (ECUSubFrames.Count() == 1)
            {
                return ECUSubFrames.First();
            }
            return null;
        }

        /// <summary>
        /// tests if this HILPort is connected with the HILFrame
        /// </summary>
        private bool IsHilPortConnectedWithFrame (IObjectBase hilPort)
        {
          return GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Relations.IsParentOfBusCfgFrame.Children(hilPort).Contains(HilFrame);
        }

        /// <summary>
        /// tests if the HILPort is connected with the correct ECUPort of this HILFrameHandler
        /// </summary>
        private bool IsHilPortConnectedWithECUPort(IObjectBase hilPort)
        {
          // First() throws if the port references no KMatrix port, so every candidate port must
          // carry that reference.
          return GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Relations.IsParentOfKMatrixAbstractPort.Children(hilPort).First() == ECUPort;
        }

        /// <summary>
        /// tests if the HILPort is in the correct simulation state
        /// </summary>
        private bool IsHilPortInCorrectSimulationState(IObjectBase hilPort)
        {
          return m_ParameterAccess.GetParameter<bool?, bool>(hilPort, GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Data.IsSimulated) == IsSimulated;
        }

        // test if HILFrame is part of relevant Task that is dragged (or SchedulingTable) 
        private bool IsHilPortInBranch(IObjectBase hilPort)
        {
          // With no parent task every port counts as in the branch. Under a task, a port counts
          // only when its connected task has the same BusCfg id as the parent task, and a port
          // with no connected task is excluded.
          if (m_ParentTaskElement != null) // is null for hilframes directly under Configuration element
          {
            IObjectBase task = DataManagerTreeNodeTransformer.GetConnectedTask(hilPort); // not CPU and MATLAB Tasks
            if (task != null)
            {
              string taskId = GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(m_ParentTaskElement);
              return taskId.Equals(GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(task));
            }
            return false;

          }
          return true;
        }
      #endregion...................................................................................

      #region IFilterTreeNode members..............................................................
        protected override void CreateNewChildren()
        {
          foreach (var data in HilSignalInstancesUnderFrame)
          {
            IObjectBase hilSignalInstance = data.Key;
            IObjectBase subframe = GetECUSubFrameToSignalInstance(hilSignalInstance);
            // The group ID combines the signal instance's id with its handler group ID, so an
            // existing child handler is reused and updated instead of duplicated when the tree
            // refreshes.
            if (subframe == null) // no subframe --> HILSignalInstance
            {
              string groupID = GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(hilSignalInstance) + ", " + HILSignalInstanceHandler.GetGroupID(hilSignalInstance, this, IsSimulated);
              HILSignalInstanceHandler hilSignalInstanceHandler;
              if (!TryGetChild(groupID, out hilSignalInstanceHandler))
              {
                var hilPort = data.Value;
                InsertChild(new HILSignalInstanceHandler(hilSignalInstance, hilPort, this), groupID);
              }
              else
              {
                var hilPort = data.Value;
                hilSignalInstanceHandler.Set(hilSignalInstance, hilPort, this);
              }
              // Each key reached in this pass is marked current; children whose keys are never
              // marked here are left out of date.
              KeyIsUpToDate(groupID);
            }
            else // with subframe --> HILSubFrame
            {
              // Subframe children are keyed by KMatrix subframe id, so several signals in one
              // subframe share a single subframe node. The repeated Set then refreshes that node.
              string GroupID = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(subframe);
              SubFrame.HILSubFrameHandler hilSubFrameHandler;
              if (!TryGetChild(GroupID, out hilSubFrameHandler))
              {
                InsertChild(new SubFrame.HILSubFrameHandler(subframe, IsDynamic(), IsSimulated), GroupID);
              }
              else
              {
                hilSubFrameHandler.Set(subframe, IsDynamic(), IsSimulated);
              }
              KeyIsUpToDate(GroupID);
            }
          }
        }
      #endregion...................................................................................

      #region IHILFrameHandler interface implementation............................................

        /// <summary>
        /// gets the parameter provider for a Frame element
        /// </summary>
        public override ElementParameterProvider GetParameterProvider()
        {
            return CheckParameterProvider(ParameterProviderFactory.CreateHilFrameParameterProvider(this));
        }

        /// <summary>
        /// gets the image key that should be used for representing the element
        /// </summary>
        internal override string GetImageKeyInternal()
        {
          // FirstOrDefault keeps the icon lookup from failing for a frame without an ECU frame
          // reference; such a frame gets an empty key.
          IObjectBase ECUFrame = GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.ECUFrameRef.Children(HilFrame).FirstOrDefault();

          if (ECUFrame != null)
          {
            // Example: a monitored static sync-and-startup send frame gives
            // "monStatStartSendFrame", and a simulated dynamic receive frame gives "DynEmpFrame".
            return string.Format("{0}{1}{2}{3}Frame",
              GetMonitoringString(),
              FrameParameterProvider.IsDynamicFrame(ECUFrame, Channel) ? "Dyn" : "Stat",
              GetSyncTypeString(ECUFrame),
              GetDirectionString());
          }
          return "";
        }

        /// <summary>
        /// gets the string representing whether or not the element is monitored
        /// </summary>
        private string GetMonitoringString()
        {
            if (IsSimulated)
            {
                return string.Empty;
            }
            else
            {
                return "mon";
            }
        }


        /// <summary>
        /// gets a string showing the direction of the element
        /// </summary>
        private string GetDirectionString()
        {
          // Anything that is not a KMatrix in-port, including other port kinds, is treated as the
          // sending side.
          if (!GlobalAccessor.BDASHelper.KMatrixInPortIfc.CanHandleEntity(ECUPort))
          {
            // element is on transmitter side of communication
            return "Send";
          }

          // element is on receiver side of communication
          return "Emp";
        }

        /// <summary>
        /// accesses to the ECUFrame data of connected ECUFrame
        /// </summary>
        private torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixFrameData FrameData
        {
          get
          {
            return GlobalAccessor.BDASHelper.KMatrixFrameIfc.Data;
          }
        }
        /// <summary>
        /// gets a string depending on whether and what type of sync frame is used
        /// </summary>
        private string GetSyncTypeString(IObjectBase ECUFrame)
          {
            // Startup is checked only inside the sync branch, so a frame marked startup but not
            // sync gets no sync part in its key.
            if (m_ParameterAccess.GetParameter<bool?, bool>(ECUFrame, FrameData.IsSyncFrame))
          {
            if (m_ParameterAccess.GetParameter<bool?, bool>(ECUFrame, FrameData.IsStartUpFrame))
            {
              return "Start";
            }
            return "Sync";
          }
          return string.Empty;
        }

        /// <summary>
        /// tests if the associated frame is an incoming frame
        /// </summary>
        public bool IsIncoming()
        {
          return GlobalAccessor.BDASHelper.IsKMatrixInPort(ECUPort);
        }

        /// <summary>
        /// test if frame is dynamic
        /// </summary>
        public bool IsDynamic()
        {
          // Unlike the image key, this throws when the frame has no ECU frame reference.
          IObjectBase ecuFrame = GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.ECUFrameRef.Children(HilFrame).First();
          return FrameParameterProvider.IsDynamicFrame(ecuFrame, Channel);
        }

        /// <summary>
        /// test if static frame is NM only frame
        /// </summary>
        public bool IsNM()
        {
            // A frame without an ECU frame reference counts as not NM-only.
            var frameEcu = GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.ECUFrameRef.Children(HilFrame).FirstOrDefault();
            if (null != frameEcu)
            {
              return GlobalAccessor.ParameterAccess.GetParameter<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EFrameContentType?,
                torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EFrameContentType>(
                frameEcu, GlobalAccessor.BDASHelper.KMatrixFrameIfc.Data.FrameContentType) == torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EFrameContentType.NMOnly;
            }
            return false;
        }

        /// <summary>
        /// gets corresponding ECUSignalInstance
        /// </summary>
        private IObjectBase GetECUSignalInstance(IObjectBase HILSignalInstance)
        {
          return GlobalAccessor.BDASHelper.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(HILSignalInstance).First();
        }

        /// <summary>
        /// gets the corresponding HilFrame of this instance
        /// </summary>
        IObjectBase IFrameHandler.Frame
        {
            get { return HilFrame; }
        }
        #endregion
    }
  }

  namespace ECU
  {
    internal class ECUHandler : ElementHandler, IECUHandler
    {
        public ECUHandler(IObjectBase ECU)
        {
            Set(ECU);
        }

        public void Set(IObjectBase ECU)
        {
            Ecu = ECU;
        }

        /// <summary>
        /// gets the name of the ECU
        /// </summary>
        public override string Name
        {
          get
          {
            return GlobalAccessor.BDASHelper.KMatrixShortNameAccessor.GetValue(Ecu);
          }
        }

        /// <summary>
        /// reference to ECU element
        /// </summary>
        public IObjectBase Ecu { get; private set; }

        /// <summary>
        /// gets the handler access from the parent, i.e. the cluster
        /// </summary>
        internal HandlerAccess HandlerAccess
        {
          get
          {
            // Valid only while the parent is a ClusterHandler; any other parent gives a null
            // reference here.
            return (Parent as Cluster.ClusterHandler).HandlerAccess;
          }
        }

        
        /// <summary>
        /// checks if the tested controller is part of the cluster to which this ecu belongs
        /// </summary>
        private bool ControllerIsInBranch(IObjectBase Controller)
        {
          // A controller can sit on several channels; it belongs here if any of those channels
          // lies in the parent cluster.
          foreach (IObjectBase tmpChannel in GlobalAccessor.BDASHelper.KMatrixCommunicationControllerIfc.Relations.IsChildOfKMatrixChannel.Children(Controller))
          {
            foreach (IObjectBase tmpCluster in GlobalAccessor.BDASHelper.KMatrixChannelIfc.Relations.IsChildOfKMatrixCluster.Children(tmpChannel))
            {
              if (tmpCluster == (Parent as Cluster.ClusterHandler).Cluster)
              {
                return true;
              }
            }
          }
          return false;
        }
        /// <summary>
        /// create the child nodes associated with this instance
        /// </summary>
        protected override void CreateNewChildren()
        {
            foreach (IObjectBase tmpController in GlobalAccessor.BDASHelper.KMatrixECUIfc.Relations.IsParentOfKMatrixCommunicationController.Children(Ecu))
            {
                // Only controllers in this ECU's cluster become children, so an ECU on several
                // clusters shows per cluster only its local controllers.
                if (ControllerIsInBranch(tmpController))
                {
                    string controllerId = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(tmpController);
                    Controller.ControllerHandler commControllerHdl;
                    if (!TryGetChild(controllerId, out commControllerHdl))
                    {
                        InsertChild(new torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Controller.ControllerHandler(tmpController), controllerId);
                    }
                    else
                    {
                        commControllerHdl.Set(tmpController);
                    }

                    // refresh the group related to tmpController
                    KeyIsUpToDate(controllerId);
                }
            }
        }


      #region override methods.........................................................................

      /// <summary>
      /// get the group ID. It is the ID of the ECU
      /// </summary>
      internal override string GetGroupIDInternal()
      {
        return GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(Ecu);
      }

      /// <summary>
      /// gets the image key to be used for representing this instance
      /// </summary>
      internal override string GetImageKeyInternal()
      {
        return "ECU";
      }

      /// <summary>
      /// gets the parameter provider to be used for representing this instance in the property grid
      /// </summary>
      public override ElementParameterProvider GetParameterProvider()
      {
        return ParameterProviderFactory.CreateEcuParameterProvider(this);
      }
    }
    #endregion...................................................................................
  }

  namespace SubFrame
  {
    /// <summary>
    /// ExpandableObjectConverter lets the property grid expand this provider as a nested object.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class SubframeParameterProvider : DescribedElementParameterProvider
    {
      private torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixSubFrameData SubFrameData
      {
        get
        {
          return GlobalAccessor.BDASHelper.KMatrixSubFrameIfc.Data;
        }
      }
      [Browsable(false)]
      private EChannelPosition Channel { get; set; }

      public SubframeParameterProvider(IObjectBase Subframe, EChannelPosition channel, torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.IParameterAccess parameterAccess)
        : base(Subframe, parameterAccess)
      {
        Channel = channel;
        CyclicTiming = new Frame.CyclicTiming(Subframe, channel, parameterAccess);
        // A timing whose range is null is dropped, so the grid shows no empty Cyclic or Event
        // Controlled entry for a subframe without that timing type.
        if (CyclicTiming.RepeatingTimeRange == null)
        {
          CyclicTiming = null;
        }
        EventControlledTiming = new Frame.EventControlledTiming(Subframe, channel, parameterAccess);
        if (EventControlledTiming.DebounceTimeRange == null)
        {
          EventControlledTiming = null;
        }
      }

      [Category("Subframe")]
      [Browsable(true)]
      public object SwitchCode
      {
        get
        {
          return ParameterAccess.GetParameter<int?>(ECUElement, SubFrameData.SwitchCode);
        }
      }

      [Category("Frame Layout")]
      [Browsable(true)]
      public object Endianess
      {
        get
        {
          return ParameterAccess.GetParameter<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EEndianessType?>(ECUElement, SubFrameData.Endianess);
        }
      }

      [Category("Frame Layout")]
      [Browsable(true)]
      public object BitPosition
      {
        get
        {
          return ParameterAccess.GetParameter<uint?>(ECUElement, SubFrameData.BitPosition);
        }
      }

      [Category("Frame Layout")]
      [Browsable(true)]
      public uint[] BitPositions
      {
        get
        {
          // BitPosition is converted only when it holds a uint sequence; IsBrowsable hides this
          // property otherwise, because a null source would make the List constructor throw.
          List<uint> bitPositionListOfSpecificType = new List<uint>(BitPosition as IEnumerable<uint>);
          return bitPositionListOfSpecificType.ToArray();
        }
      }

      [Category("Subframe")]
      [Browsable(true)]
      public object Length
      {
        get
        {
          return ParameterAccess.GetParameter<int?>(ECUElement, SubFrameData.Length);
        }
      }

      [Category("Subframe")]
      [Browsable(true)]
      public object Lengths
      {
        get
        {
          // Same precondition as BitPositions: Length must hold a uint sequence, which IsBrowsable
          // ensures before the grid reads this property.
          List<uint> LengthListOfSpecificType = new List<uint>(Length as IEnumerable<uint>);
          return LengthListOfSpecificType.ToArray();
        }
      }

      [Category("Timing Types")]
      [Browsable(true)]
      public CyclicTiming CyclicTiming { get; private set; }

      [Category("Timing Types")]
      [Browsable(true)]
      public EventControlledTiming EventControlledTiming { get; private set; }

      [Category("Timing Types")]
      [Browsable(true)]
      public object SubframeTriggeringType
      {
        get
        {
          return Frame.FrameParameterProvider.GetFrameTriggeringTypeString(ECUElement, Channel);
        }
      }

      [Category("Subframe")]
      [Browsable(true)]
      public object SubPDUType
      {
        get
        {
          return ParameterAccess.GetParameter<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ESubPDUType?>(ECUElement, SubFrameData.SubPDUType);
        }
      }

      /// <summary>
      /// hides some members from display
      /// </summary>
      protected override bool IsBrowsable(PropertyDescriptor PD)
      {
        if (PD.Name.Equals("BitPositions"))
        {
          // BitPosition and BitPositions are mutually exclusive in the grid: the list form is
          // shown only when the stored value is a uint sequence, the scalar form otherwise, so
          // exactly one of the two appears.
          return BitPosition is IEnumerable<uint>;
        }
        else if (PD.Name.Equals("BitPosition"))
        {
          return !(BitPosition is IEnumerable<uint>);
        }
        else if (PD.Name.Equals("Lengths"))
        {
          // Length and Lengths follow the same rule as the bit positions: only one of the pair is
          // browsable, chosen by whether the stored value is a uint sequence.
          return Length is IEnumerable<uint>;
        }
        else if (PD.Name.Equals("Length"))
        {
          return !(Length is IEnumerable<uint>);
        }
        return base.IsBrowsable(PD);
      }
    }
  }
}
