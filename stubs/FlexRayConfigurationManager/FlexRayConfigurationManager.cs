// Stand-in for the FlexRay configuration manager of the product's other assemblies: hands out its
// services (parameter access, matrix import, hardware, node supporter, wizard and checker, memberships,
// paths, CRC), keeps the bus configuration skeleton (root, project settings with CRC settings; after an
// import the cluster, its channels, the test node with its synchronisation task and the ECU memberships) and, as a project component,
// saves the bus configuration objects with their values and links and restores them.
using System;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.ProjectManager.Interfaces;

namespace torneTec.FlexRayMM.FlexRayConfigurationManager
{
    public class FlexRayConfigurationManager : ChangableProjectComponentBase, IFlexRayConfigurationManager, IChangableProjectComponent
    {
        private readonly ParameterAccess m_ParameterAccess = new ParameterAccess();
        private readonly PathHelper m_PathHelper = new PathHelper();
        private readonly CRCHelper m_CRCHelper;
        private readonly HardwareConfigurationHelper m_Hardware;
        private readonly CCMembershipHandler m_Memberships;
        private readonly KMatrixHandler m_KMatrixHandler;
        private readonly Supporter.NodeConfigurationSupporter m_Supporter;

        public FlexRayConfigurationManager(IBusDataAccessSupporter bdas, SendMessage sendMessage)
        {
            var kMatrixData = bdas.FlexRayDataModel.KMatrixData(null);
            BusCfg = bdas.FlexRayDataModel.BusCfgData(null).Store;
            KMatrix = kMatrixData.Store;
            m_Hardware = new HardwareConfigurationHelper(BusCfg, KMatrix, sendMessage, m_ParameterAccess);
            m_CRCHelper = new CRCHelper(m_ParameterAccess);
            m_Memberships = new CCMembershipHandler(BusCfg, KMatrix);
            m_KMatrixHandler = new KMatrixHandler(this, kMatrixData, sendMessage);
            m_Supporter = new Supporter.NodeConfigurationSupporter(KMatrix, BusCfg, m_ParameterAccess);
            m_ParameterAccess.Changed += () => IsChanged = true;
            CreateDefaultConfiguration();
        }

        public DataStore BusCfg { get; }

        public DataStore KMatrix { get; }

        public bool SchemaValidation { get; set; }

        public IParameterAccess GetParameterAccess() => m_ParameterAccess;

        public IKMatrixHandler GetKMatrixHandler() => m_KMatrixHandler;

        public IHardwareConfigurationHelper GetHardwareConfigurationHelper() => m_Hardware;

        public IdSPACENodeConfigurationSupporter GetdSPACENodeConfigurationSupporter() => m_Supporter;

        public IdSPACENodeConfigurationWizard GetdSPACENodeConfigurationWizard() => m_Supporter;

        public IdSPACENodeConsistencyChecker GetdSPACENodeConsistencyChecker() => m_Supporter;

        public ICCMembershipHandler GetCCMembershipHandler() => m_Memberships;

        public IPathHelper GetPathHelper() => m_PathHelper;

        public ICRCHelper GetCRCHelper() => m_CRCHelper;

        /// <summary>Adds the cluster with its channels and the test node for the imported matrix where missing, the node's synchronisation task, the ECU memberships and, where none are, the hardware's controllers.</summary>
        public void RefreshAfterECUNetworkRead()
        {
            CreateDefaultConfiguration();
            DataObject kCluster = KMatrix.OfKind("Cluster").FirstOrDefault();
            if (kCluster != null && !BusCfg.OfKind("Cluster").Any())
            {
                DataObject cluster = BusCfg.Create("Cluster", shortName: kCluster.ShortName);
                DataStore.Link(BusCfg.OfKind("Root").First(), cluster);
                DataStore.Link(cluster, BusCfg.Create("ECU", shortName: "TestNode"));
            }
            DataObject busCfgCluster = BusCfg.OfKind("Cluster").FirstOrDefault();
            foreach (DataObject kChannel in KMatrix.OfKind("Channel").Where(k => busCfgCluster != null && !k.Linked("ECUChannelRefOf").Any()).ToList())
            {
                DataObject channel = BusCfg.Create("Channel", shortName: kChannel.ShortName);
                channel.Set("FlexRayChannelName", kChannel.Get("FlexRayChannelName"));
                DataStore.Ref(channel, "ECUChannelRef", kChannel);
                DataStore.Link(busCfgCluster, channel);
            }
            m_Supporter.InitializeNode();
            m_Memberships.SynchronizeEcuMemberhships();
            if (m_Hardware.UsedProcessorBoardType != null && !BusCfg.OfKind("CommunicationController").Any())
            {
                m_Hardware.SearchAndSetFirstCompatibleHardware();
            }
        }

        /// <summary>The root and the project settings with their CRC settings, made where missing.</summary>
        private void CreateDefaultConfiguration()
        {
            DataObject root = BusCfg.OfKind("Root").FirstOrDefault() ?? BusCfg.Create("Root", shortName: "Configuration");
            DataObject settings = BusCfg.OfKind("ProjectSettings").FirstOrDefault();
            if (settings == null)
            {
                settings = BusCfg.Create("ProjectSettings", shortName: "ProjectSettings");
                // The margins as an unset margin reads, so that the hardware tab showing them changes nothing.
                settings.Set("RXSlotSafetyMarginFactor", HardwareConfigurationHelper.DefaultSlotSafetyMarginFactor);
                settings.Set("TXSlotSafetyMarginFactor", HardwareConfigurationHelper.DefaultSlotSafetyMarginFactor);
                DataStore.Link(root, settings);
            }
            if (!settings.Linked("IsParentOfBusCfgCrcSettings").Any())
            {
                DataObject crc = BusCfg.Create("CrcSettings", shortName: "CrcSettings");
                foreach (string flag in new[] { "IsCrcHeaderFilePathRelativeIfPossible", "IsIncludePathRelativeIfPossible", "IsFrameIdFilePathRelativeIfPossible" })
                {
                    crc.Set(flag, true);
                }
                // An unset path reads as the empty text the CRC tab shows for it, so an OK without change changes nothing.
                foreach (string path in new[] { "CrcHeaderFilePath", "IncludePath", "FrameIdFilePath" })
                {
                    crc.Set(path, string.Empty);
                }
                DataStore.Link(settings, crc);
            }
        }

        #region Saving and restoring the bus configuration

        /// <summary>
        /// The bus configuration as framework types: per object its kind, values and links (targets as
        /// "B:" + id or "K:" + id), and the links of K-matrix objects to bus configuration objects.
        /// </summary>
        public static object Snapshot(DataStore busCfg, DataStore kMatrix)
        {
            Func<IObjectBase, string> key = o => (((DataObject)o).Store == busCfg ? "B:" : "K:") + ((DataObject)o).Id;
            var objects = busCfg.Objects.Select(o => new object[]
            {
                o.Kind, new Dictionary<string, object>(o.Values), o.Links.ToDictionary(l => l.Key, l => l.Value.Select(key).ToList()),
            }).ToList();
            var back = kMatrix.Objects.SelectMany(k => k.Links.SelectMany(l => l.Value.Where(t => ((DataObject)t).Store == busCfg)
                .Select(t => new[] { k.Id, l.Key, ((DataObject)t).Id }))).ToList();
            return new object[] { objects, back };
        }

        /// <summary>
        /// Replaces the bus configuration by a snapshot; links to K-matrix objects that are gone are left out,
        /// and objects that only referred to such gone objects are dropped.
        /// </summary>
        public static void Restore(DataStore busCfg, DataStore kMatrix, object snapshot)
        {
            var parts = (object[])snapshot;
            var objects = (List<object[]>)parts[0];
            busCfg.Clear();
            var made = objects.Select(e => busCfg.Create((string)e[0], (string)((Dictionary<string, object>)e[1])["Id"])).ToList();
            var orphans = new List<DataObject>();
            for (int i = 0; i < made.Count; i++)
            {
                foreach (var value in (Dictionary<string, object>)objects[i][1])
                {
                    made[i].Set(value.Key, value.Value);
                }
                bool referred = false, found = false;
                foreach (var link in (Dictionary<string, List<string>>)objects[i][2])
                {
                    foreach (string target in link.Value)
                    {
                        DataObject o = (target.StartsWith("B:") ? busCfg : kMatrix).Find(target.Substring(2));
                        referred |= target.StartsWith("K:");
                        found |= o != null && target.StartsWith("K:");
                        if (o != null)
                        {
                            made[i].Add(link.Key, o);
                        }
                    }
                }
                if (referred && !found)
                {
                    orphans.Add(made[i]);
                }
            }
            foreach (string[] link in (List<string[]>)parts[1])
            {
                DataObject k = kMatrix.Find(link[0]), b = busCfg.Find(link[2]);
                if (k != null && b != null)
                {
                    k.Add(link[1], b);
                }
            }
            orphans.ForEach(o => busCfg.Remove(o, true));
        }

        #endregion

        #region IChangableProjectComponent

        public object DataObject
        {
            get { return Snapshot(BusCfg, KMatrix); }
            set
            {
                try
                {
                    Restore(BusCfg, KMatrix, value);
                }
                catch (Exception ex) when (ex is InvalidCastException || ex is NullReferenceException || ex is KeyNotFoundException || ex is IndexOutOfRangeException)
                {
                    throw new ArgumentException("The project holds no usable bus configuration.", ex);
                }
                CreateDefaultConfiguration();
            }
        }

        public void ClearDataStructure()
        {
            BusCfg.Clear();
            CreateDefaultConfiguration();
        }

        #endregion
    }
}
