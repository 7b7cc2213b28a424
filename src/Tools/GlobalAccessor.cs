using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.FlexRayMM.GeneratorsManager.Interfaces;


namespace torneTec.FlexRayMM.GUI.InternalDesign.Tools
{
    /// <summary>
    /// Collects instances that are needed to be acceded via a static way. Should be initiated
    /// before any other component tries to access the instance.
    /// </summary>
    public class GlobalAccessor
    {
        #region Constructor

        /// <summary>
        /// Constructor. Parameter are needed later to retrieve the Data Model interfaces
        /// which are important for a clean logic separation.
        /// </summary>
        public GlobalAccessor(IParameterAccess pAccess, IFlexRayConfigurationManager configManager, IBusDataAccessSupporter bdas )
        {
            // The constructor assigns static properties, so every new instance replaces the values
            // seen by all readers; the last construction wins.
            ParameterAccess = pAccess;
            FlexRayConfigurationManager = configManager;
            // BDASHelper is built from bdas at construction time, so bdas and its FlexRayDataModel
            // must not be null here.
            BDASHelper = new BDASHelper(bdas.FlexRayDataModel.BusCfgData(null), bdas.FlexRayDataModel.KMatrixData(null));
        }

        #endregion

        #region Properties

        public static IParameterAccess ParameterAccess { get; private set; }
        public static BDASHelper BDASHelper { get; private set; }
        public static IFlexRayConfigurationManager FlexRayConfigurationManager { get; private set;}
        /// <summary>
        /// Returns the first top node on each read; First throws if the project settings tree has
        /// no top nodes.
        /// </summary>
        public static IObjectBase ProjectSettings{ get { return BDASHelper.BusCfgProjectSettings.TopNodes.First(); } }

        #endregion
    }
}
