/*
 * Builds the tree children of a communication controller node. For each channel the controller is
 * linked to that belongs to the enclosing cluster, it keeps one ChannelHandler keyed by the
 * channel id. When exactly two such channels exist, it adds one more channel handler with no
 * channel. Cluster membership is checked against the ClusterHandler two levels up, so the handler
 * expects to sit under an ECU handler that itself sits under a cluster handler.
 */
using System;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Channel;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;


namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Controller
{
    class ControllerHandler : ElementHandler
    {
        public ControllerHandler(IObjectBase controller)
        {
            Set(controller);
        }

        public void Set(IObjectBase controller)
        {
            Controller = controller;
        }

        public IObjectBase Controller { get; private set; }

        public override string Name
        {
                get
                {
                    return GlobalAccessor.BDASHelper.KMatrixShortNameAccessor.GetValue(Controller);
                }

        }

        /// <summary>
        /// Access is not held here but taken from the parent, which this cast expects to be an
        /// ECUHandler.
        /// </summary>
        internal HandlerAccess HandlerAccess
        {
            get
            {
                return (base.Parent as ECUHandler).HandlerAccess;
            }
        }

        /// <summary>
        /// Walks the clusters the channel is a child of and compares each with the grandparent
        /// cluster handler's Cluster by reference; the first match returns true.
        /// </summary>
        private Boolean ChannelIsInCluster(IObjectBase Channel)
        {
            foreach (IObjectBase candidate in GlobalAccessor.BDASHelper.KMatrixChannelIfc.Relations.IsChildOfKMatrixCluster.Children(Channel))
            {
                if (((base.Parent.Parent as Cluster.ClusterHandler).Cluster == candidate))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Existing children are reused through Set rather than rebuilt, and every kept key, new or
        /// reused, is passed to KeyIsUpToDate. Channels outside the cluster are neither added nor
        /// counted.
        /// </summary>
        protected override void CreateNewChildren()
        {
            var numberOfChannels = 0;

            foreach (var channel in GlobalAccessor.BDASHelper.KMatrixCommunicationControllerIfc.Relations.IsChildOfKMatrixChannel.Children(Controller))
            {
                if (ChannelIsInCluster(channel))
                {
                    numberOfChannels++;

                    string channelId = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(channel);

                    ChannelHandler channelHandler;
                    if (!TryGetChild(channelId, out channelHandler))
                    {
                        InsertChild(new ChannelHandler(channel, Controller), channelId);
                    }
                    else
                    {
                        channelHandler.Set(channel, Controller);
                    }

                    KeyIsUpToDate(channelId);
                }
            }

            // Only an exact count of two adds the channel-less handler. A controller on channels A
            // and B of this cluster gets three children, and one on A alone gets one.
            if (numberOfChannels == 2)
            {
                string logicalChannelKey = string.Empty;
                ChannelHandler logicalChannelHandler;
                if (!TryGetChild(logicalChannelKey, out logicalChannelHandler))
                {
                    InsertChild(new ChannelHandler(null, Controller), logicalChannelKey);
                }
                else
                {
                    logicalChannelHandler.Set(null, Controller);
                }
                KeyIsUpToDate(logicalChannelKey);
            }

        }

        internal override string GetGroupIDInternal()
        {
            return GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(Controller);
        }

        internal override string GetImageKeyInternal()
        {
            return "Controller";
        }

        public override ElementParameterProvider GetParameterProvider()
        {
            return ParameterProviderFactory.CreateControllerParameterProvider(this);
        }
    }
}
