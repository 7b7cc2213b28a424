using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    /// <summary>
    /// The channel of a frame: the first (A) or the second (B).
    /// </summary>
    public enum EChannelPosition
    {
        First,
        Second,
        CH1 = First,
        channelA = First,
        eCP_CHANNEL_A = First
    }

    /// <summary>
    /// An element of the simulation or monitoring configuration.
    /// </summary>
    public interface IHILElementHandler : IFilterTreeNode
    {
        bool IsSimulated { get; }
    }

    /// <summary>
    /// A frame of a control unit's port.
    /// </summary>
    public interface IFrameHandler : IFilterTreeNode
    {
        IObjectBase Frame { get; }
        IObjectBase ECUPort { get; }
        IObjectBase ECU { get; }
        EChannelPosition Channel { get; }
        bool IsIncoming();
        bool IsDynamic();
        bool IsNM();
    }

    /// <summary>
    /// An element below a frame.
    /// </summary>
    public interface IFrameChildHandler : IFilterTreeNode
    {
    }

    /// <summary>
    /// A sub-frame or signal instance of a frame.
    /// </summary>
    public interface ISubFrameHandler : IFrameChildHandler
    {
        IFrameHandler ParentFrameHandler { get; }
    }

    /// <summary>
    /// A signal instance of a frame.
    /// </summary>
    public interface ISignalInstanceHandler : IFilterTreeNode
    {
        IObjectBase SignalInstance { get; }
        IFrameHandler ParentFrameHandler { get; }
    }

    /// <summary>
    /// A frame of the configuration with its HIL port.
    /// </summary>
    public interface IHILFrameHandler : IFrameHandler, IHILElementHandler
    {
        IObjectBase HilPort { get; }
        bool IsInTask();
    }

    /// <summary>
    /// A signal instance of the configuration with its HIL port.
    /// </summary>
    public interface IHILSignalInstanceHandler : ISignalInstanceHandler, IHILElementHandler
    {
        IObjectBase HilSignalInstance { get; }
        IObjectBase HilPort { get; }
        bool IsInTask();
    }

    /// <summary>
    /// A control unit.
    /// </summary>
    public interface IECUHandler : IFilterTreeNode
    {
        IObjectBase Ecu { get; }
    }

    /// <summary>
    /// A channel.
    /// </summary>
    public interface IChannelHandler : IFilterTreeNode
    {
        IObjectBase Channel { get; }
    }

    /// <summary>
    /// A task.
    /// </summary>
    public interface ITaskHandler : IFilterTreeNode
    {
        IObjectBase Task { get; }
    }

    /// <summary>
    /// An application task.
    /// </summary>
    public interface IApplicationTaskHandler : ITaskHandler
    {
    }

    /// <summary>
    /// A synchronization task; it takes no elements.
    /// </summary>
    public interface ISynchronizationTaskHandler : ITaskHandler
    {
    }
}
