/*
 * Builds the property-grid provider for each kind of tree node handler. It pulls the handler's
 * data objects and passes them, with the shared ParameterAccess, into the matching provider
 * constructor. Most methods just forward handler fields. The HIL signal instance method may return
 * null, the HIL frame method runs model lookups before constructing, and the three task methods
 * also fetch a consistency checker and configuration supporter from the node manager.
 */
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Cluster;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Controller;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Root;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Signal;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;

using System;
using System.Linq;
using Task;
using SubFrame;
using Channel;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using Data = TorneTec.Hbc.Data;

/// <summary>
/// Static factory that turns tree handlers into property-grid providers; torneTecNodeManager and
/// ParameterAccess must be assigned before any Create method runs, since every provider receives
/// them as they are at creation time.
/// </summary>
class ParameterProviderFactory
{
    /// <summary>
    /// Only the HIL frame factory and the three task factories use it.
    /// </summary>
    public static IFlexRayConfigurationManager torneTecNodeManager { get; internal set; }

    /// <summary>
    /// Passed as-is to every provider; reassigning it later does not change the value already
    /// handed to existing providers.
    /// </summary>
    public static IParameterAccess ParameterAccess { get; internal set; }

    public static ElementParameterProvider CreateHilSignalInstanceParameterProvider(HILSignalInstanceHandler hilSignalInstanceHandler)
    {
        // A signal instance flagged as deleted gets no provider, so callers must handle a null
        // result.
        if (GlobalAccessor.BDASHelper.BusCfgSignalInstanceIfc.Data.IsDeleted.GetValue(hilSignalInstanceHandler.HilSignalInstance))
            return null;
        return new HILSignalInstanceParameterProvider(
            hilSignalInstanceHandler.HilSignalInstance,
            hilSignalInstanceHandler.ParentFrameHandler.ECU,
            hilSignalInstanceHandler.HilPort,
            hilSignalInstanceHandler.ParentFrameHandler.Channel,
            ParameterAccess);
    }

    /// <summary>
    /// Both subframe overloads build the same provider type from a subframe and the parent frame's
    /// channel; only the handler type differs.
    /// </summary>
    public static ElementParameterProvider CreateSubframeParameterProvider(HILSubFrameHandler hilSubframeHandler) =>
        new SubframeParameterProvider(hilSubframeHandler.SubFrame, hilSubframeHandler.ParentFrameHandler.Channel, ParameterAccess);

    public static ElementParameterProvider CreateSubframeParameterProvider(SubFrameHandler subframeHandler) =>
        new SubframeParameterProvider(subframeHandler.SubFrame, subframeHandler.ParentFrameHandler.Channel, ParameterAccess);

    public static ElementParameterProvider CreateHilFrameParameterProvider(HILFrameHandler hilFrameHandler)
    {
        // The ECU id is read from the HIL port through GlobalAccessor.ParameterAccess, which is
        // separate from the factory's own ParameterAccess that is handed to the provider.
        String ecuID = GlobalAccessor.ParameterAccess.GetParameter<String>(hilFrameHandler.HilPort, GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Data.ECUId);
        Data.IObjectBase busCfgProjectSettings = GlobalAccessor.ProjectSettings;
        var busCfgECUMemberships = GlobalAccessor.BDASHelper.BusCfgProjectSettings.Relations.IsParentOfBusCfgECUMembership.Children(busCfgProjectSettings);
        // Matches a project-level ECU membership by EcuID; SingleOrDefault yields null when none
        // matches and throws InvalidOperationException when several do.
        Data.IObjectBase busCfgECUMembership = busCfgECUMemberships.SingleOrDefault(x => GlobalAccessor.ParameterAccess.GetParameter<String>(x, GlobalAccessor.BDASHelper.BusCfgEcuMembershipIfc.Data.EcuID) == ecuID);
        // First needs at least one referenced frame and throws InvalidOperationException
        // otherwise; when there are several, only the first is used.
        Data.IObjectBase kMatrixFrame = GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.ECUFrameRef.Children(hilFrameHandler.HilFrame).First();
        return new HILFrameParameterProvider(hilFrameHandler.HilFrame, kMatrixFrame, hilFrameHandler.ECU, hilFrameHandler.HilPort, hilFrameHandler.Channel, torneTecNodeManager, busCfgECUMembership, ParameterAccess);
    }

    public static ElementParameterProvider CreateFrameParameterProvider(FrameHandler frameHandler)
    {
        return new FrameParameterProvider(frameHandler.Frame, frameHandler.ECU, frameHandler.Channel, ParameterAccess);
    }

    /// <summary>
    /// The HIL ECU provider receives the whole handler rather than a data object taken from it.
    /// </summary>
    public static ElementParameterProvider CreateHilEcuParameterProvider(HILECUHandler hilEcuHandler) =>
        new HILECUParameterProvider(hilEcuHandler, ParameterAccess);

    public static ElementParameterProvider CreateEcuParameterProvider(ECUHandler ecuHandler) =>
        new ECUParameterProvider(ecuHandler.Ecu, ParameterAccess);

    public static ElementParameterProvider CreateSignalInstanceParameterProvider(SignalInstanceHandler signalInstanceHandler)
    {
        return new SignalInstanceParameterProvider(
            signalInstanceHandler.SignalInstance,
            signalInstanceHandler.ParentFrameHandler.ECU,
            signalInstanceHandler.ParentFrameHandler.Channel,
            ParameterAccess);
    }

    public static ElementParameterProvider CreateChannelParameterProvider(IChannelHandler channelHandler) =>
        new ChannelParameterProvider(channelHandler.Channel, ParameterAccess);

    public static ElementParameterProvider CreateControllerParameterProvider(ControllerHandler controllerHandler) =>
        new ControllerParameterProvider(controllerHandler.Controller, ParameterAccess);

    /// <summary>
    /// The cluster's parent must be a RootHandler: otherwise the as-cast gives null and reading
    /// Root throws NullReferenceException.
    /// </summary>
    public static ElementParameterProvider CreateClusterParameterProvider(ClusterHandler clusterHandler) =>
        new ClusterParameterProvider(clusterHandler.Cluster, (clusterHandler.Parent as RootHandler).Root, ParameterAccess);

    /// <summary>
    /// The checker and supporter are requested again from the node manager on every call, so the
    /// manager must be non-null here.
    /// </summary>
    public static TaskParameterProvider CreateTaskParameterProvider(TaskHandler taskHandler) =>
        new ComTaskParameterProvider(taskHandler.Task,
                                     torneTecNodeManager.GetdSPACENodeConsistencyChecker(),
                                     torneTecNodeManager.GetdSPACENodeConfigurationSupporter(),
                                     ParameterAccess);

    /// <summary>
    /// Takes the same arguments as the com task factory; only the concrete provider type differs.
    /// </summary>
    public static TaskParameterProvider CreateApplicationTaskParameterProvider(ApplicationTaskHandler taskHandler) =>
        new ApplicationTaskParameterProvider(taskHandler.Task,
                                     torneTecNodeManager.GetdSPACENodeConsistencyChecker(),
                                     torneTecNodeManager.GetdSPACENodeConfigurationSupporter(),
                                     ParameterAccess);

    public static TaskParameterProvider CreateSynchronizationTaskParameterProvider(SynchronizationTaskHandler taskHandler) =>
        new SynchronizationTaskParameterProvider(taskHandler.Task,
                                     torneTecNodeManager.GetdSPACENodeConsistencyChecker(),
                                     torneTecNodeManager.GetdSPACENodeConfigurationSupporter(),
                                     ParameterAccess);
}
