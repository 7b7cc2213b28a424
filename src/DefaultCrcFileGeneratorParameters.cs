using System.Collections.Generic;

namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    /// <summary>
    /// Immutable parameter set for the CRC file generator: a target path and algorithm id-to-name
    /// pairs.
    /// </summary>
    public class DefaultCrcFileGeneratorParameters : ICrcFileGeneratorParameters
    {
        private string crcFilePath;
        private IDictionary<int, string> algorithms;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DefaultCrcFileGeneratorParameters"></see> class.
        /// </summary>
        /// <param name="crcFilePath">File path of CRC file</param>
        /// <param name="algorithms">A dictionary with supported CRC algorithms</param>
        public DefaultCrcFileGeneratorParameters(string crcFilePath, IDictionary<int, string> algorithms)
        {
            this.crcFilePath = crcFilePath;
            // Copying the dictionary keeps later changes to the caller's instance from affecting
            // this object; a null argument throws ArgumentNullException here.
            this.algorithms = new Dictionary<int, string>(algorithms);
        }

        #region ICrcFileGeneratorParameters Members

        /// <summary>
        /// Gets a dictionary with supported CRC algorithms. The key is an interpretation
        /// specific identifier and the value is the algorithms name. 
        /// At least one key-value pair is needed.
        /// </summary>
        public IDictionary<int, string> Algorithms
        {
            get { return this.algorithms; }
        }

        /// <summary>
        /// Gets the CRC file path.
        /// </summary>
        public string CrcFilePath
        {
            get { return this.crcFilePath; }
        }
        #endregion
    }
}
