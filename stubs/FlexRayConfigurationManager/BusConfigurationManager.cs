// Stand-in for the bus configuration manager and the configuration update manager of the product's
// other assemblies: the bus configuration manager owns the FlexRay configuration manager and the update
// manager; an update reads the matrix file again through the same import and brings the saved bus
// configuration back onto the new matrix (parts whose matrix elements are gone are dropped).
using System;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
using torneTec.FlexRayMM.BusConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayConfigurationUpdateManager.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using ConfigurationManager = torneTec.FlexRayMM.FlexRayConfigurationManager.FlexRayConfigurationManager;

namespace torneTec.FlexRayMM.FlexRayConfigurationUpdateManager
{
    public class FlexRayConfigurationUpdateManager : IFlexRayConfigurationUpdateManager
    {
        private readonly ConfigurationManager m_Manager;

        public FlexRayConfigurationUpdateManager(ConfigurationManager manager)
        {
            m_Manager = manager;
        }

        public event EventHandler FlexRayConfigurationUpdated;

        public bool UpdateConfiguration(string kMatrixFileName)
        {
            object configuration = ConfigurationManager.Snapshot(m_Manager.BusCfg, m_Manager.KMatrix);
            IKMatrixHandler handler = m_Manager.GetKMatrixHandler();
            if (!handler.ImportKMatrixFile(kMatrixFileName, null))
            {
                // A file that cannot be read leaves matrix and configuration as they were; the file name goes back to the matrix's file.
                handler.KMatrixFileName = handler.ImportedKMatrixFilePathName;
                return false;
            }
            ConfigurationManager.Restore(m_Manager.BusCfg, m_Manager.KMatrix, configuration);
            m_Manager.RefreshAfterECUNetworkRead();
            m_Manager.IsChanged = true;
            FlexRayConfigurationUpdated?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }
}

namespace torneTec.FlexRayMM.BusConfigurationManager
{
    using torneTec.FlexRayMM.FlexRayConfigurationUpdateManager;

    public class BusConfigurationManager : IBusConfigurationManager
    {
        public BusConfigurationManager(IBusDataAccessSupporter bdas, SendMessage sendMessage)
        {
            var manager = new ConfigurationManager(bdas, sendMessage);
            FlexRayConfigurationManager = manager;
            FlexRayConfigurationUpdateManager = new FlexRayConfigurationUpdateManager(manager);
        }

        public IFlexRayConfigurationManager FlexRayConfigurationManager { get; }

        public IFlexRayConfigurationUpdateManager FlexRayConfigurationUpdateManager { get; }
    }
}
