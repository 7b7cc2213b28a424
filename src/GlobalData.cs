/*
 * Gives the GUI one shared CRCDataStructure: the static constructor creates it on first use of
 * GlobalData, and every read of the CRCDataStructure property returns that same instance.
 */
#region Imports

using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.ProjectManager.Interfaces;
using torneTec.FlexRayMM.GeneratorsManager.Interfaces;

#endregion

namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    class GlobalData
    {
        static CRCDataStructure crcDataStructure;

        static GlobalData()
        {
            crcDataStructure = new CRCDataStructure();
        }

        public static CRCDataStructure CRCDataStructure
        {
            get { return crcDataStructure; }
        }
    }
}
