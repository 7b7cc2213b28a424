/*
 * Represents one sub-frame in the HIL tree, holding the sub-frame, whether its frame is dynamic
 * and whether it is simulated. Children come from the parent HILFrameHandler's
 * HilSignalInstancesUnderFrame pairs. A pair is kept only when the instance's referenced ECU
 * signal instance lies in this sub-frame. The parent must be a HILFrameHandler, since both
 * ParentFrameHandler and CreateNewChildren cast it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Signal;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.SubFrame
{
  internal class HILSubFrameHandler : HILHandlerBase, ISubFrameHandler, IFilterTreeNode
  {
    #region c'tor
    public HILSubFrameHandler(IObjectBase subFrame, bool isDynamic, bool isSimulated)
    {
      Set(subFrame, isDynamic, isSimulated);
    }
    #endregion
    #region methods
    public void Set(IObjectBase subFrame, bool isDynamic, bool isSimulated)
    {
      SubFrame = subFrame;
      IsDynamic = isDynamic;
      IsSimulated = isSimulated;
    }

    #endregion
    #region properties

    public IObjectBase SubFrame { get; private set; }
    public bool IsDynamic { get; private set; }
    public IFrameHandler ParentFrameHandler
    {
      get
      {
        return (IFrameHandler)Parent;
      }
    }

    protected override void CreateNewChildren()
    {
      // Each pair holds a HIL signal instance as its key and the port it belongs to as its value.
      foreach (KeyValuePair<IObjectBase, IObjectBase> el in ((HILFrameHandler)Parent).HilSignalInstancesUnderFrame)
      {
        IObjectBase hilSignalInstance = el.Key;
        IObjectBase hilPort = el.Value;
        if (IsHILSignalInstanceUnderSubFrame(hilSignalInstance))
        {
          // Keys use the bus configuration ID rather than the KMatrix ID, joined with a group ID
          // that also depends on IsSimulated.
          string signalInstanceKey = GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(hilSignalInstance) + ", " + HILSignalInstanceHandler.GetGroupID(hilSignalInstance, ParentFrameHandler,  IsSimulated);
          HILSignalInstanceHandler signalHandler;
          if (!TryGetChild(signalInstanceKey, out signalHandler))
          {
            InsertChild(new HILSignalInstanceHandler(hilSignalInstance, hilPort, (HILFrameHandler)Parent), signalInstanceKey);
          }
          else
          {
            signalHandler.Set(hilSignalInstance, hilPort, (HILFrameHandler)Parent);
          }


          KeyIsUpToDate(signalInstanceKey);
        }
      }
    }

    private bool IsHILSignalInstanceUnderSubFrame(IObjectBase HILSigInst)
    {
      // Follows the first ECU signal instance reference and throws if there is none. The instance
      // matches when any sub-frame of that ECU instance is this one.
      IObjectBase ecuSignalInstance = GlobalAccessor.BDASHelper.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(HILSigInst).First();
      return GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Relations.IsChildOfKMatrixSubFrame.Children(ecuSignalInstance).Contains(SubFrame);
    }

    #endregion

    internal override string GetImageKeyInternal()
    {
      // A simulated dynamic incoming sub-frame gives "DynEmpSubFrame", and a monitored static
      // outgoing one gives "monStatSendSubFrame".
      return string.Format("{0}{1}", GetMonitoringString(), GetDirectionString());
    }

    private string GetDirectionString()
    {
      string dynamicType = IsDynamic ? "Dyn" : "Stat";
      if(GlobalAccessor.BDASHelper.IsKMatrixInPort(ParentFrameHandler.ECUPort))
        return dynamicType + "EmpSubFrame";
      return dynamicType + "SendSubFrame";
    }

    private string GetMonitoringString()
    {
      if (IsSimulated)
        return string.Empty;
      return "mon";
    }
    public override ElementParameterProvider GetParameterProvider()
    {
      return CheckParameterProvider(ParameterProviderFactory.CreateSubframeParameterProvider(this));
    }

    internal override string GetNameInternal()
    {
      return GlobalAccessor.BDASHelper.KMatrixShortNameAccessor.GetValue(SubFrame);
    }
    internal override string GetGroupIDInternal()
    {
      // Sub-frame ID plus the entity type name of the parent frame's port.
      return string.Format("{0}, {1}",
       GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(SubFrame),
        GlobalAccessor.BDASHelper.KMatrixAbstractPortIfc.Data.EntityTypeName.GetValue(ParentFrameHandler.ECUPort));
    }
  }
}
