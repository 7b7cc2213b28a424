// Stand-in for the controller membership handler of the FlexRay configuration manager: keeps one ECU
// membership (controller numbers for sending, receiving and monitoring; -1 is the RX pool, 0 none) per
// matrix ECU under the project settings, and gives each HIL port of an ECU its controller membership:
// its own port membership if one is defined, otherwise the ECU's membership for the port's direction.
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;

namespace torneTec.FlexRayMM.FlexRayConfigurationManager
{
    public class CCMembershipHandler : ICCMembershipHandler
    {
        public const int DefaultMembership = 1;

        private readonly DataStore m_BusCfg;
        private readonly DataStore m_KMatrix;

        public CCMembershipHandler(DataStore busCfg, DataStore kMatrix)
        {
            m_BusCfg = busCfg;
            m_KMatrix = kMatrix;
        }

        private IEnumerable<DataObject> PortMemberships(IObjectBase hilPort)
            => m_BusCfg.OfKind("PortMembership").Where(m => m.Get<string>("HilPortID") == ((DataObject)hilPort).Id).ToList();

        /// <summary>Adds a membership for each matrix ECU that has none and drops those of ECUs no longer in the matrix.</summary>
        public void SynchronizeEcuMemberhships()
        {
            DataObject settings = m_BusCfg.OfKind("ProjectSettings").FirstOrDefault();
            if (settings == null)
            {
                return;
            }
            List<DataObject> memberships = m_BusCfg.OfKind("ECUMembership").ToList();
            foreach (DataObject membership in memberships.Where(m => !(m_KMatrix.Find(m.Get<string>("EcuID"))?.Is("KMatrix.ECU") ?? false)))
            {
                m_BusCfg.Remove(membership, true);
            }
            foreach (DataObject ecu in m_KMatrix.OfKind("ECU").Where(e => !memberships.Any(m => m.Get<string>("EcuID") == e.Id)).ToList())
            {
                DataObject membership = m_BusCfg.Create("ECUMembership", shortName: ecu.ShortName);
                membership.Set("EcuID", ecu.Id);
                membership.Set("TxCCMembership", DefaultMembership);
                membership.Set("RxCCMembership", DefaultMembership);
                membership.Set("MonitoringCCMembership", DefaultMembership);
                DataStore.Link(settings, membership);
            }
        }

        /// <summary>Links the HIL ports of the membership's ECU under it and sets their CC membership.</summary>
        public void SynchronizeMemberships(IObjectBase ecuMembership)
        {
            var membership = ecuMembership as DataObject;
            if (membership == null)
            {
                return;
            }
            string ecuId = membership.Get<string>("EcuID");
            foreach (DataObject port in m_BusCfg.OfKind("AbstractPort").Where(p => p.Linked("ECURef").Cast<DataObject>().Any(e => e.Id == ecuId)).ToList())
            {
                DataStore.Link(membership, port);
                DataObject separate = PortMemberships(port).FirstOrDefault();
                string direction = port.Get<bool>("IsMonitored") ? "MonitoringCCMembership" : port.Is("BusCfg.OutPort") ? "TxCCMembership" : "RxCCMembership";
                port.Set("CCMembership", separate != null ? separate.Get<int?>("Membership") : membership.Get<int?>(direction));
            }
        }

        public bool HasSeparateMembership(IObjectBase hilPort) => PortMemberships(hilPort).Any();

        public void DefineSeparateHilPortMembership(IObjectBase hilPort, IObjectBase ecuMembership, int membership)
        {
            DataObject portMembership = PortMemberships(hilPort).FirstOrDefault();
            if (portMembership == null)
            {
                portMembership = m_BusCfg.Create("PortMembership", shortName: ((DataObject)hilPort).ShortName);
                portMembership.Set("HilPortID", ((DataObject)hilPort).Id);
                if (ecuMembership != null)
                {
                    DataStore.Link(ecuMembership, portMembership);
                }
            }
            portMembership.Set("Membership", membership);
            ((DataObject)hilPort).Set("CCMembership", membership);
        }

        public void UndefineSeparateHilPortMembership(IObjectBase hilPort, IObjectBase ecuMembership)
        {
            foreach (DataObject portMembership in PortMemberships(hilPort))
            {
                m_BusCfg.Remove(portMembership);
            }
            SynchronizeMemberships(ecuMembership);
        }
    }
}
