// Stand-in for the path helper of the FlexRay configuration manager: turns a path into the form
// relative to a base folder (".\sub\file", "..\" where needed) when asked and possible, otherwise
// into the absolute form. Either separator is accepted.
using System;
using System.IO;
using System.Linq;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;

namespace torneTec.FlexRayMM.FlexRayConfigurationManager
{
    public class PathHelper : IPathHelper
    {
        private static readonly char[] s_Separators = { '\\', '/' };

        private static string Native(string path) => path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);

        /// <summary>converted: the result is relative (relative asked), or a relative path was made absolute.</summary>
        public string TransformPath(string path, string basePath, bool relative, out bool converted)
        {
            converted = false;
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(basePath))
            {
                return path;
            }
            try
            {
                string root = Path.GetFullPath(Native(basePath));
                string full = Path.GetFullPath(Path.Combine(root, Native(path)));
                if (!relative)
                {
                    converted = !Path.IsPathRooted(Native(path));
                    return full;
                }
                if (!string.Equals(Path.GetPathRoot(full), Path.GetPathRoot(root), StringComparison.OrdinalIgnoreCase))
                {
                    return path;
                }
                StringComparison comparison = Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
                string[] target = full.Split(s_Separators, StringSplitOptions.RemoveEmptyEntries), folder = root.Split(s_Separators, StringSplitOptions.RemoveEmptyEntries);
                int common = 0;
                while (common < target.Length && common < folder.Length && string.Equals(target[common], folder[common], comparison))
                {
                    common++;
                }
                converted = true;
                return "." + string.Concat(Enumerable.Repeat("\\..", folder.Length - common).Concat(target.Skip(common).Select(s => "\\" + s)));
            }
            catch (Exception e) when (e is ArgumentException || e is NotSupportedException || e is PathTooLongException)
            {
                return path;
            }
        }
    }
}
