/*
 * Tree filter whose test is chosen once, in the constructor, from the channel filter mode and the
 * element mode. This gives four predicates: single-channel and all-channels views for both the
 * default handlers and the HIL handlers. The single-channel views hide only channel nodes that
 * have no channel object. The all-channels views hide only frames whose parent channel is set and
 * that are connected to both channels.
 */
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Channel;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Filters
{
    internal class ChannelFilter : ITreeViewFilter
    {
        private readonly System.Predicate<IFilterTreeNode> isTreeNodeValid;

        public ChannelFilter (ChannelFilterMode mode, ElementMode elementMode)
        {
            // Any mode other than ShowAllChannels selects the single-channel tests, and any
            // element mode other than Default selects the HIL variants.
            if (mode == ChannelFilterMode.ShowAllChannels)
            {
                if (elementMode == ElementMode.Default)
                {
                    this.isTreeNodeValid = IsTreeNodeTrueForAllChannelsView;
                }
                else
                {
                    this.isTreeNodeValid = IsTreeNodeTrueForConfigAllChannelsView;
                }
            }
            else
            {
                if (elementMode == ElementMode.Default)
                {
                    this.isTreeNodeValid = IsTreeNodeTrueForSingleChannelView;
                }
                else
                {
                    this.isTreeNodeValid = IsTreeNodeTrueForConfigSingleChannelView;
                }
            }

        }

        private static bool IsTreeNodeTrueForConfigSingleChannelView(IFilterTreeNode EHandler)
        {
            var channel = EHandler as HILChannelHandler;
            return channel == null || channel.Channel != null;
        }

        private static bool IsTreeNodeTrueForConfigAllChannelsView(IFilterTreeNode EHandler)
        {
            var frame = EHandler as HILFrameHandler;

            // Example: a frame whose parent channel has a Channel and which is connected on both
            // channels returns false and is hidden. The same frame under a channel with a null
            // Channel returns true and is kept.
            if (frame == null
                || (frame.Parent as HILChannelHandler).Channel == null
                || !HILChannelHandler.IsFrameConnectedWithBothChannels(frame.HilFrame, frame.HilPort, frame.IsSimulated))
            {
                return true;
            }

            return false;
        }

        private static bool IsTreeNodeTrueForSingleChannelView(IFilterTreeNode EHandler)
        {
            var channel = EHandler as ChannelHandler;
            return channel == null ||channel.Channel != null;
        }

        private static bool IsTreeNodeTrueForAllChannelsView(IFilterTreeNode EHandler)
        {
            var frame = EHandler as FrameHandler;

            // Unlike the HIL test, this connection check also needs the controller, taken from the
            // grandparent ControllerHandler.
            if(frame == null
                || (frame.Parent as ChannelHandler).Channel==null
                ||!ChannelHandler.IsFrameConnectedWithBothChannels(frame.Frame, frame.ECUPort, (frame.Parent.Parent as BusinessLogic.Controller.ControllerHandler).Controller))
            {
                return true;
            }

            return false;
        }
        public bool isTrue(IFilterTreeNode EHandler, out bool checkChildrenIfFalse)
        {
            // A rejected node takes its whole subtree with it, because children are never searched
            // for matches.
            checkChildrenIfFalse = false;
            return this.isTreeNodeValid(EHandler);
        }
    }
}
