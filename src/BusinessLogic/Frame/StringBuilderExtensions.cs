using System.Text;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Interfaces.Frame
{
    /// <summary>
    /// Builds the one-line summaries of timing values.
    /// </summary>
    internal static class StringBuilderExtensions
    {
        /// <summary>
        /// Appends "label value; " for a value that is set; nothing for null.
        /// </summary>
        public static void Append(this StringBuilder builder, string label, object value) => Helper.Append(builder, label, value);
    }
}
