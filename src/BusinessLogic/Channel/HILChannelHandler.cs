/*
 * Builds the frame children of a tree node for one FlexRay channel or, when no channel is given,
 * for a combined logical channel. The ports to scan are the channel's child abstract ports or
 * every top abstract port node. CreateNewChildren visits the ports that pass isHilPortInPath and,
 * for each frame that passes the insertion test, creates or refreshes a HILFrameHandler keyed by
 * frame ID, ECU ID and the port's simulation flag. For the logical channel a frame qualifies only
 * when it, or one of its signal instances, sits on a port of the same ECU and simulation flag that
 * has a related port on the second channel. Name, group ID and parameter provider change with
 * whether a channel is set.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using TorneTec.Hbc;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using System.Globalization;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.FlexRay;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU;
using System.Linq;
using CMN_DS.Interfaces.Common;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Channel
{
    using static torneTec.FlexRayMM.GUI.InternalDesign.Tools.GlobalAccessor;
    class HILChannelHandler : HILHandlerBase, IHILElementHandler, IChannelHandler
    {
        /// <summary>
        /// Insertion test called with a frame, its port and this node's simulation flag.
        /// </summary>
        delegate bool Predicate(IObjectBase e1, IObjectBase e2, bool b1);

        Predicate<IObjectBase> isHilPortInPath;
        /// <summary>
        /// Accepts everything for a concrete channel; for the logical channel it is
        /// IsFrameConnectedWithBothChannels.
        /// </summary>
        Predicate canFrameInsertedUnderChannelHandler;
        IEnumerable<IObjectBase> m_Elements;
        IObjectBase parentTaskElement;


        public HILChannelHandler(bool isSimulated, Predicate<IObjectBase> isHilPortInPath, IObjectBase channel,
                                 IObjectBase parentTaskElement)
        {
            Set(isSimulated, channel, parentTaskElement);

            this.isHilPortInPath = isHilPortInPath;
            canFrameInsertedUnderChannelHandler = (x, y, z) => { return true; };
        }

        public HILChannelHandler(bool isSimulated, Predicate<IObjectBase> isHilPortInPath, IObjectBase parentTaskElement)
        {
            Set(isSimulated, null, parentTaskElement);
            // Assigned after Set because Set fills m_Elements only when a channel is given.
            m_Elements = BDASHelper.BusCfgData.Entities.AbstractPort.TopNodes;
            this.isHilPortInPath = isHilPortInPath;
            canFrameInsertedUnderChannelHandler = IsFrameConnectedWithBothChannels;
        }

        public void Set(bool isSimulated, IObjectBase channel, IObjectBase parentTaskElement)
        {
            IsSimulated = isSimulated;
            Channel = channel;
            this.parentTaskElement = parentTaskElement;

            // A null channel leaves the previous port list in place.
            if (Channel != null)
            {
                m_Elements = BDASHelper.BusCfgChannelIfc.Relations.IsParentOfBusCfgAbstractPort.Children(Channel);
            }

        }
        public IObjectBase Channel { get; private set; }

        internal override string GetNameInternal()
        {
            if (Channel == null)
            {
                return "Logical_Channel_AB";
            }
            // The channel's FlexRay channel name parameter is formatted in, so a value of 'A'
            // gives 'Channel_A'.
            return string.Format(CultureInfo.CurrentCulture, "Channel_{0}", ParameterAccess.GetParameter<char?, char>(Channel, BDASHelper.BusCfgChannelIfc.Data.FlexRayChannelName));
        }

        protected override void CreateNewChildren()
        {
            CreateNewFramesFromHilPorts(m_Elements);

            // A node without frames is locked and made non-draggable; a node with frames is
            // unlocked but keeps its current Dragable value, which is announced either way.
            if (base.Children.Count == 0)
            {
                Dragable = false;
                Locked = true;
            }
            else
            {
                Locked = false;
            }
            OnDragableChanged(Dragable);
        }

        private void CreateNewFramesFromHilPorts(IEnumerable<IObjectBase> hilPorts)
        {
            foreach (var item in hilPorts)
            {
                if (isHilPortInPath(item))
                {
                    var refEcu = BDASHelper.GetHilPortRef(item);
                    foreach (var frame in BDASHelper.BusCfgAbstractPortIfc.Relations.IsParentOfBusCfgFrame.Children(item))
                    {
                        if (canFrameInsertedUnderChannelHandler(frame, item, IsSimulated))
                        {
                            // The key uses the port's own simulation flag, not the node's, so one
                            // frame on a simulated and a non-simulated port of the same ECU gives
                            // two children.
                            bool isSimulated = ParameterAccess.GetParameter<bool?, bool>(item, BDASHelper.BusCfgAbstractPortIfc.Data.IsSimulated);

                            // For frame ID F1, ECU ID E2 and a simulated port the key is 'F1, E2,
                            // True'.
                            var key = string.Format(CultureInfo.CurrentCulture, "{0}, {1}, {2}", BDASHelper.BusCfgIdAccessor.GetValue(frame), BDASHelper.KMatrixIdAccessor.GetValue(refEcu), isSimulated);
                            HILFrameHandler localHilFrameHandler;
                            if (!TryGetChild<HILFrameHandler>(key, out localHilFrameHandler))
                            {
                                InsertChild(new HILFrameHandler(frame, item, parentTaskElement), key);
                            }
                            else
                            {
                                // An existing child is re-pointed at the current frame and port
                                // rather than replaced.
                                localHilFrameHandler.Set(frame, item, parentTaskElement);
                            }
                            KeyIsUpToDate(key);
                        }
                    }
                }
            }
        }

        internal static bool IsFrameConnectedWithBothChannels(IObjectBase hilFrame, IObjectBase hilPort, bool isSimulated)
        {
            // Only the port's first ECU reference counts; First throws if the port has none.
            var ecu = BDASHelper.BusCfgAbstractPortIfc.Relations.ECURef.Children(hilPort).First();
            var signalInstances = BDASHelper.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(hilFrame);
            // With signal instances, one connected instance is enough; the frame itself is tested
            // only when it has none.
            if (signalInstances.Any())
            {
                foreach (var signalInstance in signalInstances)
                {
                    if (IsPortChildConnectedWithBothChannels(signalInstance, ecu, hilPort, isSimulated))
                    {
                        return true;
                    }
                }
                return false;
            }
            return IsPortChildConnectedWithBothChannels(hilFrame, ecu, hilPort, isSimulated);
        }

        private static IEnumerable<IObjectBase> GetParentPorts(IObjectBase portChild)
        {
            if (BDASHelper.BusCfgSignalInstanceIfc.CanHandleEntity(portChild))
            {
                return BDASHelper.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgAbstractPort.Children(portChild);
            }
            return BDASHelper.BusCfgFrameIfc.Relations.IsChildOfBusCfgAbstractPort.Children(portChild);
        }

        private static bool IsPortChildConnectedWithBothChannels(IObjectBase portChild, IObjectBase ecu, IObjectBase port, bool isSimulated)
        {
            // In-ports look for a related in-port on the second channel, and every other port
            // looks for a related out-port.
            var relation = BDASHelper.IsBusCfgInPort(port) ? BDASHelper.BusCfgInPortIfc.Relations.RelatedHILInPortOnTheSecondChannel : BDASHelper.BusCfgOutPortIfc.Relations.RelatedHILOutPortOnTheSecondChannel;

            var parentPorts = GetParentPorts(portChild);

            foreach (var item in parentPorts)
            {
                // A parent port matches only if its first ECU is the same object, its simulation
                // flag equals the requested one, and it has at least one related port.
                if (ReferenceEquals(BDASHelper.BusCfgAbstractPortIfc.Relations.ECURef.Children(item).First(), ecu)
                    && isSimulated == ParameterAccess.GetParameter<bool?, bool>(item, BDASHelper.BusCfgAbstractPortIfc.Data.IsSimulated)
                    && relation.Children(item).Any())
                {
                    return true;
                }
            }
            return false;
        }

        public override ElementParameterProvider GetParameterProvider()
        {
            // The logical channel gets a provider built from two nulls.
            var parameterprovider = Channel == null ? new ElementParameterProvider(null, null) : ParameterProviderFactory.CreateChannelParameterProvider(this);
            return CheckParameterProvider(parameterprovider);
        }




        internal override string GetGroupIDInternal()
        {
            string groupID = string.Empty;
            if (Channel != null)
            {
                groupID = BDASHelper.BusCfgIdAccessor.GetValue(Channel);

            }
            return groupID;
        }

        internal override string GetImageKeyInternal()
        {
            // Non-simulated channels use the 'monChannel' image key.
            if (!IsSimulated)
            {
                return "monChannel";
            }
            return "Channel";
        }

    }
}
