/*
 * Wraps one signal instance as a tree node below a frame or a sub-frame. Set stores the instance
 * and its parent frame handler. LockIfNecessary then locks the node when the instance is not
 * attached to that frame's port in the port's direction. Name, image key and group ID are read
 * through the parent frame, and the image-key helpers cast it to FrameHandler. HandlerAccess is
 * taken from whichever SubFrameHandler or FrameHandler is the parent node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Design;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using System.ComponentModel;
using TorneTec.Hbc.Data;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Signal
{
  internal class SignalInstanceHandler : ElementHandler, ISignalInstanceHandler, ISubFrameHandler, IFilterTreeNode
  {
    #region c'tor
    /// <summary>
    /// ctor
    /// </summary>
    public SignalInstanceHandler(IObjectBase signalInstance, FrameHandler parentFrame)
    {
      Set(signalInstance, parentFrame);
    }

    public void Set(IObjectBase signalInstance, FrameHandler parentFrame)
    {
      SignalInstance = signalInstance;
      ParentFrameHandler = parentFrame;
      // Must follow the two assignments, since the lock check reads both SignalInstance and
      // ParentFrameHandler.ECUPort.
      LockIfNecessary();
   }

    #endregion

    #region methods
    internal override string GetImageKeyInternal()
    {
      return String.Format("{0}{1}{2}Signal", GetTypeString(), GetSyncTypeString(), GetDirectionString());
    }
    #endregion
    #region properties
    [Browsable(false)]
    public IFrameHandler ParentFrameHandler { get; private set; }
    public IObjectBase SignalInstance { get; private set; }

    #region ElementHandler

    protected override bool Dragable
    {
      get
      {
        // The node can be dragged only while the instance is still linked to a frame and not
        // locked. Even then, it must either be assignable or not already be in the configuration
        // for the parent's port.
        return IsInDataStructure && !Locked && (HandlerAccess.CanSignalInstanceHandlerBeAssignedToConfiguration(this) || !HandlerAccess.IsFrameOrSignalInstanceInConfiguration(ParentFrameHandler.ECUPort, SignalInstance));
      }
      set
      {
        base.Dragable = value;
      }
    }

    public override string Name
    {
      get
      {
        // Stays empty when the instance has no linked signal; when there are several, the first
        // one's short name is used.
        string name = string.Empty;
        IEnumerable<IObjectBase> kMatrix_SignalSets = GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Relations.IsChildOfKMatrixSignal.Children(SignalInstance);
        if (kMatrix_SignalSets.Any())
        {
          name = GlobalAccessor.BDASHelper.KMatrixShortNameAccessor.GetValue(kMatrix_SignalSets.First());
        }

        return name;
      }
    }

    private HandlerAccess HandlerAccess
    {
      get
      {
        if (Parent is SubFrame.SubFrameHandler)
          return (Parent as SubFrame.SubFrameHandler).HandlerAccess;
        if (Parent is FrameHandler)
          return (Parent as FrameHandler).HandlerAccess;
        // Any other parent type, or no parent at all, ends here with an exception.
        throw new Exception("Ill defined parent, this schould not happen.");

      }
    }
    #endregion

    #endregion

    #region methods
    private bool IsInDataStructure
    {
      get
      {
        return GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Relations.IsChildOfKMatrixFrame.Children(SignalInstance).Any();
      }
    }
    public override ElementParameterProvider GetParameterProvider()
    {
      return ParameterProviderFactory.CreateSignalInstanceParameterProvider(this);
    }
    #endregion

    private void LockIfNecessary()
    {
      IEnumerable<IObjectBase> ecuPorts;
      // The relation to check follows the parent port's direction: in-ports for an incoming port,
      // out-ports otherwise.
      if (GlobalAccessor.BDASHelper.IsKMatrixInPort(ParentFrameHandler.ECUPort))
      {
        ecuPorts = GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Relations.IsChildOfKMatrixInPort.Children(SignalInstance);
      }
      else
      {
        ecuPorts = GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Relations.IsChildOfKMatrixOutPort.Children(SignalInstance);
      }
      bool isInCurrentPort = ecuPorts.Contains(ParentFrameHandler.ECUPort);
      // An instance that is not on the parent's port is locked and marked not draggable. The
      // Dragable getter checks Locked again anyway.
      Locked = !isInCurrentPort;
      Dragable = isInCurrentPort;
    }





    private string GetDirectionString()
    {
      if (GlobalAccessor.BDASHelper.IsKMatrixInPort(ParentFrameHandler.ECUPort))
        return "Emp";
      return "Send";
    }

    private string GetTypeString()
    {
      if (FrameParameterProvider.IsDynamicFrame(((ParentFrameHandler as FrameHandler).Frame), ((ParentFrameHandler as FrameHandler).Channel)))
        return "Dyn";
      return "Stat";
    }
    private string GetSyncTypeString()
    {
      if (GlobalAccessor.ParameterAccess.GetParameter<bool?, bool>((ParentFrameHandler as FrameHandler).Frame, GlobalAccessor.BDASHelper.KMatrixFrameIfc.Data.IsSyncFrame))
      {
        if (GlobalAccessor.ParameterAccess.GetParameter<bool?, bool>((ParentFrameHandler as FrameHandler).Frame, GlobalAccessor.BDASHelper.KMatrixFrameIfc.Data.IsStartUpFrame))
          return "Start";
        return "Sync";
      }
      return string.Empty;
    }

    internal override string GetGroupIDInternal()
    {
      return GetGroupID(SignalInstance, ParentFrameHandler);
    }

    /// <summary>
    /// Static, so FrameHandler can build a child key before the handler exists. Gives signal ID,
    /// direction, dynamic flag and ECU ID, for example "S, False, True, E". Unlike Name, it throws
    /// when no signal is linked, because it uses First().
    /// </summary>
    internal static string GetGroupID(IObjectBase signalInstance, IFrameHandler parentFrameHandler)
    {
      IObjectBase kMatrixElement = GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Relations.IsChildOfKMatrixSignal.Children(signalInstance).First();
      return string.Format("{0}, {1}, {2}, {3}",
        GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(kMatrixElement),
        parentFrameHandler.IsIncoming(),
        parentFrameHandler.IsDynamic(),
        GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(parentFrameHandler.ECU));
    }
  }
}
