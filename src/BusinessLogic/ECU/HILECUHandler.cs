/*
 * Presents one ECU, paired with a simulated flag, as a node whose children are the channels that
 * ECU reaches through a port carrying the same flag. CreateNewChildren walks every top-level
 * channel and checks its ports against the ECU and flag. For each match it reuses or inserts a
 * channel handler keyed by the channel's Id. When more than one channel matches, an extra child
 * under the empty key is kept as well, and the controller memberships are synchronized at the end
 * of every pass. The membership and disable-mode properties read and write the membership
 * container given at construction. The name, group id and image key come from the ECU object and
 * the flag.
 */
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Channel;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU
{
    internal class HILECUHandler : HILHandlerBase, IECUHandler
    {
        /// <summary>
        /// Taken once from GlobalAccessor at construction and used both for the port flag test and
        /// for all membership parameters.
        /// </summary>
        private IParameterAccess ParameterAccess;

        /// <summary>
        /// Target of every membership and disable-mode read and write below, and the object handed
        /// to SynchronizeMemberships; it is stored separately from Ecu.
        /// </summary>
        private IObjectBase ControlerMembershipContainer;
    

        /// <summary>
        /// Set runs before the membership container is stored, so nothing reached from Set may rely
        /// on ControlerMembershipContainer.
        /// </summary>
        public HILECUHandler(IObjectBase ECU, bool isSimulated, IObjectBase ccMembership)
        {
            ParameterAccess = GlobalAccessor.ParameterAccess;
            Set(ECU, isSimulated);
            ControlerMembershipContainer = ccMembership;
        }

        /// <summary>
        /// Only reassigns the two values; existing children are not rebuilt here, and the next
        /// CreateNewChildren pass uses the new ECU and flag.
        /// </summary>
        public void Set(IObjectBase ECU, bool isSimulated)
        {
            Ecu = ECU;
            IsSimulated = isSimulated;
        }

        public IObjectBase Ecu { get; private set; }
        
        /// <summary>
        /// The membership accessors are fetched from the global helper on every use instead of
        /// being cached.
        /// </summary>
        private IBusCfgECUMembershipData CCData 
        {
            get { return GlobalAccessor.BDASHelper.BusCfgEcuMembershipIfc.Data; }
        }

        internal override string GetNameInternal()
        {
            return GlobalAccessor.BDASHelper.BusCfgShortNameAccessor.GetValue(Ecu);
        }

        /// <summary>
        /// Children are keyed by the channel's BusCfg Id, so a channel already present keeps its
        /// handler and only has its state refreshed through Set. Each matched key, and the empty
        /// key when it is used, is passed to KeyIsUpToDate.
        /// </summary>
        protected override void CreateNewChildren()
        {
            int channelCounter = 0;

            foreach (IObjectBase channel in GetHilChannelsConnectedWithFibexEcu())
            {
                channelCounter++;

                string newKey = GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(channel);

                HILChannelHandler oldChild;
                if (!TryGetChild<HILChannelHandler>(newKey, out oldChild))
                {
                    // The port test is handed to the new handler as a method group bound to this
                    // ECU and flag.
                    this.InsertChild(new HILChannelHandler(IsSimulated,
                        IsHilPortConnectedWithFibexEcu, channel, null), newKey);
                }
                else
                {
                    oldChild.Set(IsSimulated, channel, null);
                }
                KeyIsUpToDate(newKey);
            }
            {
                // The empty-key child is only created or refreshed when at least two channels
                // matched. For example, with channels A and B connected the node holds A, B and
                // the empty key, while a single match yields just that channel.
                if (channelCounter > 1)
                {
                    // unconnected channel
                    string newKey = string.Empty;
                    HILChannelHandler oldChild;
                    if (!TryGetChild(newKey, out oldChild))
                    {
                        this.InsertChild(new HILChannelHandler(IsSimulated,
                            IsHilPortConnectedWithFibexEcu, null), newKey);
                    }
                    else
                    {
                        oldChild.Set(IsSimulated, null, null);
                    }
                    KeyIsUpToDate(newKey);
                }
                // Runs at the end of every pass, even when no channel matched.
                GlobalAccessor.FlexRayConfigurationManager.GetCCMembershipHandler().SynchronizeMemberships(ControlerMembershipContainer);
            }
        }

        /// <summary>
        /// Lazy iterator: each channel is tested only as CreateNewChildren pulls it.
        /// </summary>
        private IEnumerable<IObjectBase> GetHilChannelsConnectedWithFibexEcu()
        {
            foreach (IObjectBase channel in
                GlobalAccessor.BDASHelper.BusCfgData.Entities.Channel.TopNodes)
            {
                if (IsChannelConnectedWithFibexEcu(channel))
                {
                    yield return channel;
                }
            }
        }

        /// <summary>
        /// Stops at the first matching port; a channel without ports yields false.
        /// </summary>
        private bool IsChannelConnectedWithFibexEcu(IObjectBase channel)
        {
            IEnumerable<IObjectBase> ports = GlobalAccessor.BDASHelper.BusCfgChannelIfc.Relations.IsParentOfBusCfgAbstractPort.Children(channel);
            foreach (IObjectBase port in ports)
            {
                if (IsHilPortConnectedWithFibexEcu(port))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Both conditions must hold: the port's first ECU reference is this Ecu, compared by
        /// reference, and the port's IsSimulated parameter equals the handler's flag. Each port
        /// checked must reference at least one ECU, since First throws on an empty sequence.
        /// </summary>
        private bool IsHilPortConnectedWithFibexEcu(IObjectBase hilPort)
        {
            return
                Ecu == GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Relations.ECURef.Children(hilPort).First() &&
                ParameterAccess.GetParameter<bool?, bool>(hilPort, GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Data.IsSimulated) == IsSimulated;
        }

        public override ElementParameterProvider GetParameterProvider()
        {
            return CheckParameterProvider(ParameterProviderFactory.CreateHilEcuParameterProvider(this));
        }

        internal override string GetGroupIDInternal()
        {
            // Combines the ECU's KMatrix Id with the flag, so the same ECU simulated and not
            // simulated falls into different groups. For example, Id 7 with IsSimulated true gives
            // "7, True".
            return string.Format("{0}, {1}", GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(Ecu), IsSimulated);
        }

        internal override string GetImageKeyInternal()
        {
            // The image key depends only on the simulated flag.
            return IsSimulated ? "ECU" : "monECU";
        }

        /// <summary>
        /// Asks whether the disable mode is configurable on the membership container, not on the
        /// ECU.
        /// </summary>
        internal bool GetECUDisableModeConfigurable()
        {
            return ParameterAccess.GetConfigurable<EECUDisableMode?>(ControlerMembershipContainer, CCData.ECUDisableMode);
        }

        /// <summary>
        /// The Tx, Rx and monitoring memberships and the disable mode all go through the membership
        /// container. Reads use the two-type GetParameter overload to obtain a plain value from the
        /// nullable parameter, and writes store it as nullable.
        /// </summary>
        internal int SendingControllerMembership
        {
            get
            {
                return ParameterAccess.GetParameter<int?, int>(ControlerMembershipContainer, CCData.TxCCMembership);
            }
            set
            {
                ParameterAccess.SetParameter<int?>(ControlerMembershipContainer, CCData.TxCCMembership, value);
            }
        }

        internal int ReceivingControllerMembership
        {
            get
            {
                return ParameterAccess.GetParameter<int?, int>(ControlerMembershipContainer, CCData.RxCCMembership);
            }
            set
            {
                ParameterAccess.SetParameter<int?>(ControlerMembershipContainer, CCData.RxCCMembership, value);
            }
        }

        internal int MonitoringControllerMembership
        {
            get
            {
                return ParameterAccess.GetParameter<int?, int>(ControlerMembershipContainer, CCData.MonitoringCCMembership);
            }
            set
            {
                ParameterAccess.SetParameter<int?>(ControlerMembershipContainer, CCData.MonitoringCCMembership, value);
            }
        }

        internal EECUDisableMode ECUDisableMode
        {
            get
            {
                return ParameterAccess.GetParameter<EECUDisableMode?, EECUDisableMode>(ControlerMembershipContainer, CCData.ECUDisableMode);
            }
            set
            {
                ParameterAccess.SetParameter<EECUDisableMode?>(ControlerMembershipContainer, CCData.ECUDisableMode, value);
            }
        }
    }
}
