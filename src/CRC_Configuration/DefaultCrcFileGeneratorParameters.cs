/*
 * Holds the CRC file path and the algorithm table handed to a CRC file generator, both fixed once
 * the constructor has run.
 */
using System.Collections.Generic;
using torneTec.FlexRayMM.GUI.InternalDesign.CRC_Configuration;

namespace torneTec.FlexRayMM.GUI.InternalDesign.CRC_Configuration
{
    public class DefaultCrcFileGeneratorParameters: ICrcFileGeneratorParameters
    {
        public DefaultCrcFileGeneratorParameters(string crcFilePath
                                                 , IDictionary<int, string> algorithms)
        {
            CrcFilePath = crcFilePath;
            // The table is copied, so later changes to the caller's dictionary do not reach this
            // object; a null argument makes the Dictionary constructor throw.
            Algorithms = new Dictionary<int, string>(algorithms);
        }

        public System.Collections.Generic.IDictionary<int, string> Algorithms
        {
            get; private set;
        }

        public string CrcFilePath
        {
            get; private set;
        }
    }
}
