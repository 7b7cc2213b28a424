/*
 * Wraps one frame, as seen from one port, as a node in a filterable tree. Set stores the port and
 * the frame and works out the channel position, so every other member depends on it having run
 * first. CreateNewChildren walks the frame's signal instances. It creates or refreshes one
 * SubFrameHandler per sub-frame, and a SignalInstanceHandler for each instance outside any
 * sub-frame. The image key, group ID and drag permission are built from frame parameters read
 * through GlobalAccessor. HandlerAccess needs the parent node to be a ChannelHandler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Channel;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Signal;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.SubFrame;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame
{
  [TypeConverter(typeof(ExpandableObjectConverter))]
  internal class FrameHandler : ElementHandler, IFrameHandler, IFilterTreeNode
  {
    #region c'tor
    public FrameHandler(IObjectBase port, IObjectBase frame)
    {
      Set(port, frame);
    }

    public void Set(IObjectBase port, IObjectBase frame)
    {
      Frame = frame;
      ECUPort = port;
      // First() takes the port's channel and throws InvalidOperationException if the port has no
      // channel.
      Channel = GetChannelPosition(GlobalAccessor.BDASHelper.KMatrixAbstractPortIfc.Relations.IsChildOfKMatrixChannel.Children(port).First());
    }
    #endregion

    #region methods
    /// <summary>
    /// A cluster with a single channel always gives First, whatever the channel's name. Otherwise
    /// only the name 'A' gives First, and any other character, such as 'B', gives Second. The
    /// cluster lookup also uses First() and throws if the channel has no cluster.
    /// </summary>
    internal static EChannelPosition GetChannelPosition(IObjectBase channelElement)
    {
      IObjectBase KMClus = GlobalAccessor.BDASHelper.KMatrixChannelIfc.Relations.IsChildOfKMatrixCluster.Children(channelElement).First();
      int num = GlobalAccessor.BDASHelper.KMatrixClusterIfc.Relations.IsParentOfKMatrixChannel.Children(KMClus).Count();
      if (num == 1)
        return EChannelPosition.First;
      char cname = GlobalAccessor.ParameterAccess.GetParameter<char?, char>(channelElement, GlobalAccessor.BDASHelper.BusCfgChannelIfc.Data.FlexRayChannelName);
      if (!cname.Equals('A'))
        return EChannelPosition.Second;
      return EChannelPosition.First;
    }
    public override string ToString()
    {
      return Name;
    }
    protected override void CreateNewChildren()
    {
      // Signal instances that share a sub-frame map to one key. The first of them creates the
      // SubFrameHandler, and each later one calls Set on that same handler again.
      foreach (IObjectBase signalInstance in GlobalAccessor.BDASHelper.KMatrixFrameIfc.Relations.IsParentOfKMatrixSignalInstance.Children(Frame))
      {
        IEnumerable<IObjectBase> subFrames = GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Relations.IsChildOfKMatrixSubFrame.Children(signalInstance);
        if (subFrames.Any())
        {
          string subFrameKey = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(subFrames.First());
          SubFrameHandler subFrame;
          if (!TryGetChild(subFrameKey, out subFrame))
          {
            InsertChild(new SubFrameHandler(subFrames.First(), IsDynamic()), subFrameKey);
          }
          else
          {
            subFrame.Set(subFrames.First(), IsDynamic());
          }

          KeyIsUpToDate(subFrameKey);
          // continue skips the signal-instance branch, so an instance inside a sub-frame never
          // gets its own node directly under the frame.
          continue;
        }
        // The key joins the instance ID with its group ID, for example "instance ID, signal ID,
        // True, False, ECU ID" for an incoming static frame. GetGroupID is static, so the key can
        // be built before any handler for it exists.
        string signalInstanceKey = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(signalInstance) + ", " + SignalInstanceHandler.GetGroupID(signalInstance, this);
        SignalInstanceHandler signalHandler;
        if (!TryGetChild(signalInstanceKey, out signalHandler))
        {
          InsertChild(new SignalInstanceHandler(signalInstance, this), signalInstanceKey);
        }
        else
        {
          signalHandler.Set(signalInstance, this);
        }


        KeyIsUpToDate(signalInstanceKey);
      }
    }
    private IKMatrixFrameData FrameDate
    {
      get
      {
        return GlobalAccessor.BDASHelper.KMatrixFrameIfc.Data;
      }

    }
    public override ElementParameterProvider GetParameterProvider()
    {
      return ParameterProviderFactory.CreateFrameParameterProvider(this);
    }

    #endregion
    #region properties
    private string GetDirectionString()
    {
      if (IsIncoming())
        return "Emp";
      return "Send";
    }

    private string GetSyncTypeString()
    {
      // The start-up flag only counts when the sync flag is set; a frame with the start-up flag
      // but without sync gives an empty string.
      if (GlobalAccessor.ParameterAccess.GetParameter<bool?, bool>(Frame, FrameDate.IsSyncFrame))
      {
        if (GlobalAccessor.ParameterAccess.GetParameter<bool?, bool>(Frame, FrameDate.IsStartUpFrame))
          return "Start";
        return "Sync";
      }
      return string.Empty;
    }
    private string GetTriggeringTypeString()
    {
      if (IsDynamic())
        return "Dyn";
      return "Stat";
    }

    internal HandlerAccess HandlerAccess
    {
      get
      {
        // Throws NullReferenceException if the parent is missing or is not a ChannelHandler,
        // because the as-cast then yields null.
        return (Parent as ChannelHandler).HandlerAccess;
      }
    }


    [Browsable(false)]
    public IObjectBase ECUPort { get; private set; }
    public IObjectBase ECU
    {
      get
      {
        // Looks up the ECU that owns the port on every read, and throws if the port has no ECU.
        return GlobalAccessor.BDASHelper.KMatrixAbstractPortIfc.Relations.IsChildOfKMatrixECU.Children(ECUPort).First();
      }
    }

    public IObjectBase Frame { get; private set; }
    public EChannelPosition Channel { get; private set; }

    public AbsoluteScheduledTiming AbsoluteScheduledTiming
    {
      get
      {
        // Gets a provider through GetParameterProvider on every read and returns its timing;
        // nothing is stored on this handler.
        return (GetParameterProvider() as FrameParameterProvider).AbsoluteScheduledTiming;
      }
    }



    public override string Name
    {
      get
      {
        return GlobalAccessor.BDASHelper.KMatrixShortNameAccessor.GetValue(Frame);
      }
    }
    protected override bool Dragable
    {
      get
      {
        // Without a parent the node cannot be dragged, and HandlerAccess below could not be
        // reached.
        if (Parent == null)
          return false;
        IEnumerable<IObjectBase> signalInstances = GlobalAccessor.BDASHelper.KMatrixFrameIfc.Relations.IsParentOfKMatrixSignalInstance.Children(Frame);
        // A frame with signal instances leaves the decision to the base class. An empty frame may
        // be dragged if it can be assigned, or if it is not yet in the configuration for this
        // port.
        if (signalInstances != null && signalInstances.Any())
          return base.Dragable;
        return HandlerAccess.CanFrameHandlerBeAssignedToConfiguration(this) || !HandlerAccess.IsFrameOrSignalInstanceInConfiguration(ECUPort, Frame);

      }
      set
      {
        base.Dragable = value;
      }
    }
    #endregion


    internal override string GetGroupIDInternal()
    {
      // Gives six comma-separated values: frame ID, direction, slot, base cycle, cycle repetition
      // and ECU ID. A missing int parameter is formatted as an empty string, for example "ID,
      // True, 5, , 2, ECU ID".
      return string.Format("{0}, {1}, {2}, {3}, {4}, {5}",
        GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(Frame),
        IsIncoming(),
        GlobalAccessor.ParameterAccess.GetParameter<int?>(Frame, FrameDate.SlotId),
        GlobalAccessor.ParameterAccess.GetParameter<int?>(Frame, FrameDate.BaseCycle),
        GlobalAccessor.ParameterAccess.GetParameter<int?>(Frame, FrameDate.CycleRepetition),
        GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(ECU));
    }

    internal override string GetImageKeyInternal()
    {
      // Combines the triggering, sync and direction strings. A dynamic incoming start-up frame
      // gives "DynStartEmpFrame", and a static outgoing non-sync frame gives "StatSendFrame".
      return String.Format("{0}{1}{2}Frame", GetTriggeringTypeString(), GetSyncTypeString(), GetDirectionString());
    }

    public bool IsIncoming()
    {
      // Direction is taken from the port this handler was Set with, not from the frame.
      return GlobalAccessor.BDASHelper.IsKMatrixInPort(ECUPort);
    }

    public bool IsDynamic()
    {
      return FrameParameterProvider.IsDynamicFrame(Frame, Channel);
    }
    public bool IsNM()
    {
      return GlobalAccessor.ParameterAccess.GetParameter<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EFrameContentType?, torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EFrameContentType>(Frame, GlobalAccessor.BDASHelper.KMatrixFrameIfc.Data.FrameContentType) == torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EFrameContentType.NetworkManagement;
    }

  }
}
