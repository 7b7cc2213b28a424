using System.Collections.Generic;

namespace torneTec.FlexRayMM.GUI.InternalDesign.CRC_Configuration
{
    /// <summary>
    /// What the CRC file generator needs: the output file and the algorithms by index.
    /// </summary>
    public interface ICrcFileGeneratorParameters
    {
        string CrcFilePath { get; }
        IDictionary<int, string> Algorithms { get; }
    }

    /// <summary>
    /// Writes the CRC C file.
    /// </summary>
    public interface ICRCFileGenerator
    {
        void GenerateCode(ICrcFileGeneratorParameters parameters);
    }
}
