// Stand-in for the installation-environment access of the product's other assemblies: tells where the
// online help of the installed program lies (the Help folder beside the program file).
using System.IO;

namespace torneTec.Common.Configuration
{
    public interface IEnvironmentAccessor2
    {
        string OnlineHelpPath { get; }
    }

    public class EnvironmentAccessor : IEnvironmentAccessor2
    {
        /// <param name="programFile">The program file; '\' and '/' both separate its folders.</param>
        public EnvironmentAccessor(string programFile)
        {
            int end = programFile.LastIndexOfAny(new[] { '\\', '/' });
            m_Folder = end < 0 ? Directory.GetCurrentDirectory() : programFile.Substring(0, end);
        }

        private readonly string m_Folder;

        public string OnlineHelpPath => Path.Combine(m_Folder, "Help");
    }
}
