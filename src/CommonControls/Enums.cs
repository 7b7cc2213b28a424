using System;

namespace torneTec.FlexRayMM.GUI.CommonControls
{
    /// <summary>
    /// Which tree an element belongs to. The matrix (FIBEX) tree holds the plain handlers, as the
    /// default does; the configuration trees hold the HIL handlers.
    /// </summary>
    public enum ElementMode
    {
        Default,
        Fibex = Default,
        FIBEX = Default,
        Configuration
    }

    /// <summary>
    /// How a tree shows frames that run on both channels.
    /// </summary>
    public enum ChannelFilterMode
    {
        ShowOnlySingleChannels,
        ShowAllChannels
    }

    /// <summary>
    /// Common expansion state of the selected tree nodes.
    /// </summary>
    public enum ExpansionState
    {
        BothOrNothing,
        AllExpanded,
        AllCollapsed
    }

    /// <summary>
    /// State flags of a tree element.
    /// </summary>
    [Flags]
    public enum ElementStatus
    {
        None = 0,
        Locked = 1,
        Dragable = 2,
        Simulated = 4
    }

    /// <summary>
    /// Whether the elements of a kind go into a generated file: all, none, or as set per element.
    /// </summary>
    public enum IncludeIntoGeneratedFile
    {
        None,
        All,
        UserDefined
    }
}
