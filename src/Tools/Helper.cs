/*
 * Static helpers for the design GUI. One group runs a platform check through DSCSecureInit4 and
 * reads data from the global BDAS accessors. Another parses the command line and builds help file
 * paths from EnvironmentAccessor. A third validates and formats text and converts transmission
 * mode texts to and from their numeric codes. The members do not depend on each other, except that
 * GetdSPACENodeId also stores its result in a static field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.Configuration;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using TorneTec.Hbc.Data;
using System.Text;
using System;
using System.Reflection;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.IO;
using System.Globalization;
using torneTec.Uld.GenericDataAccess;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
using torneTec.MD.Provider;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using IStreams = torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.IStreams;
using MessageIDList = torneTec.FlexRayMM.MessageManager.Interfaces.MessageIDList;
using torneTec.Common.DSSecureInit;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Tools
{
    public class Helper
    {
        /// <summary>
        /// On failure this returns false and, when a callback is given, posts GUI_WrongPlatform at
        /// Info priority with the error text. A null callback only suppresses the message; the
        /// result is the same.
        /// </summary>
        internal static bool CheckAddress(SendMessage sendMessage)
        {
            bool retCode = true;
            DSCSecureInit4 ds1000 = new DSCSecureInit4();
            ds1000.DS4656(new string[] { PlaceSupporter.DefaultPlaceSupporter.Address });
            string errorString;
            if (!DS9835Call(ds1000, out errorString))
            {
                if (sendMessage != null)
                {
                    sendMessage(MessageIDList.GUI_WrongPlatform, MessagePriority.Info, null, errorString);
                }
                retCode = false;
            }
            return retCode;
        }
        /// <summary>
        /// Overwritten by GetdSPACENodeId each time an ECU is found, and left as it was when none
        /// is found.
        /// </summary>
        static string torneTecNodeID = null;

        /// <summary>
        /// Built once, at type initialization, from the executable path under
        /// Application.StartupPath; both help path methods read OnlineHelpPath from it.
        /// </summary>
        public static IEnvironmentAccessor2 EnvironmentAccessor = new EnvironmentAccessor(Application.StartupPath + @"\FlexRayConfigurationTool.exe");
        /// <summary>
        /// Calls DS9835, then treats any nonzero DS5901 result as failure and takes the error text
        /// from DS0133. On success errorString stays empty.
        /// </summary>
        private static bool DS9835Call(DSCSecureInit4 ds1000, out string errorString)
        {
            errorString = "";
            ds1000.DS9835();
            if (ds1000.DS5901() != 0)
            {
                errorString = ds1000.DS0133();
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// Finds the enum field named by the value and returns the text of its first
        /// DescriptionAttribute, or the plain name when it has none. The value must be a defined
        /// member: for any other value GetField returns null and the next line throws.
        /// </summary>
        internal static string EnumToString(object e)
        {

            FieldInfo fieldInfo = e.GetType().GetField(e.ToString());
            DescriptionAttribute[] attributes = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length > 0)
                return attributes[0].Description;
            else
                return e.ToString();
        }
        
        [System.Obsolete("Wird demnächst entfernt, muss ne bessere Lösung für her.")]
        public static IEnumerable<IObjectBase> AlgorithmListAccessor()
        {

            // Any exception, including First on an empty settings list, produces an empty list
            // instead.
            try
            {
                var project = GlobalAccessor.ProjectSettings;
                var projSettings = GlobalAccessor.BDASHelper.BusCfgProjectSettings.Relations.IsParentOfBusCfgCrcSettings.Children(project).First();

                return GlobalAccessor.BDASHelper.BusCfgCrcSettingsIfc.Relations.IsParentOfBusCfgCrcAlgorithm.Children(projSettings);
            }
            catch (Exception)
            {

                return new List<IObjectBase>();
            }
        }

        public static string GetdSPACENodeId()
        {
            string nodeId = null;
            var list = GlobalAccessor.BDASHelper.BusCfgData.Entities.ECU.TopNodes;

            // Uses the ID of the first ECU top node only. With a null or empty list the method
            // returns null.
            if (list != null
                && list.Any()
                   )
            {
                torneTecNodeID = GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(list.First());
                nodeId = torneTecNodeID;
            }
            return nodeId;
        }

        public static bool IsFlagSet(char flagChar)
        {
            // Check for the flagChar as case insensitive
            Regex findFlag = new Regex(String.Format(@"^-\w*{0}\w*", flagChar), RegexOptions.Compiled);
            string[] args = Environment.GetCommandLineArgs();
            // Starts at 1 because index 0 of GetCommandLineArgs is the program path.
            for (Int32 x = 1; x < args.Length; x++)
            {
                // Arguments are lowercased before matching, so with flag 'v' both "-V" and "-xvz"
                // match, while an uppercase flagChar never matches a letter.
                if (findFlag.IsMatch(args[x].ToLowerInvariant()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Here the flag character must end the dash group. The result joins the arguments that
        /// follow it, up to the next argument starting with "-", each with a trailing space. For
        /// example, with 'o', the arguments "-o a b -x" give "a b ". The result is null when the
        /// flag is missing or is followed directly by another flag.
        /// </summary>
        public static string GetFlagArgument(char flagChar)
        {
            Regex findFlag = new Regex(String.Format(@"^-\w*{0}$", flagChar), RegexOptions.Compiled);
            String returnValue = null;
            string[] args = Environment.GetCommandLineArgs();
            bool flagFound = false;
            foreach (string eachArg in args)
            {
                if (!flagFound)
                {
                    if (findFlag.IsMatch(eachArg.ToLowerInvariant()))
                    {
                        flagFound = true;
                        continue;
                    }
                }
                else if (eachArg.StartsWith("-"))
                {
                    // if this is a flag, we are done
                    break;
                }
                else if (flagFound)
                {
                    returnValue += eachArg + " ";
                }
            }
            return returnValue;
        }

        public static string GetHelpPath()
        {
            return Path.Combine(EnvironmentAccessor.OnlineHelpPath, @"FlexRayConfigToolRef.chm");
        }

        public static string GetDSHelpPath()
        {
            return Path.Combine(EnvironmentAccessor.OnlineHelpPath, @"torneTecHelpDesk.chm");
        }

        /// <summary>
        /// Null or empty input returns false. Otherwise the name must start with an ASCII letter
        /// and contain only letters, digits or underscores, so "_a" and "1a" both fail.
        /// </summary>
        public static bool IsAnsiCName(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return false;
            }
            Regex rgx = new Regex(@"^[a-zA-Z][a-zA-Z0-9_]*$", RegexOptions.Compiled);
            return rgx.IsMatch(name);
        }

        // In :Format(...) anstelle von CurrentCulture wird CurrentUICulture verwendet.
        // Mit der zweiteren erhält man beim deutschen Betriebssystem die Unterstützung der (entspr.) NGM-Sprachmaske .
        public static void Append(StringBuilder StrBld, string Text, object Object)
        {
            if (Object != null)
            {
                // A null value appends nothing. Otherwise, for example, ("Id: ", 5) appends "Id:
                // 5; ".
                StrBld.AppendFormat(CultureInfo.CurrentUICulture, "{0}{1}; ", Text, Object);
            }
        }

        public static string GetCurrentCultureString(object obj)
        {
            // Null maps to null rather than to an empty string.
            if (obj == null)
            {
                return null;
            }
            return String.Format(CultureInfo.CurrentUICulture, "{0}", obj);
        }

        /// <summary>
        /// The three texts offered for selection. "Not Supported" is accepted by the converter
        /// below but is not listed here.
        /// </summary>
        internal static List<string> TransmissionModeValues = new List<string>
        {
            "True",
            "False",
            "User Defined"
        };

        /// <summary>
        /// Maps "True" to 1, "False" to 0, "User Defined" to 99 and "Not Supported" to null. The
        /// comparison is case-sensitive, and any other text, including null, throws
        /// ArgumentException.
        /// </summary>
        internal static uint? TransMissionModeConverter(string transmissionMode)
        {
            uint? value = null;

            if (transmissionMode == "True")
            {
                value = 1u;
            }
            else if (transmissionMode == "False")
            {
                value = 0u;
            }
            else if (transmissionMode == "User Defined")
            {
                value = 99u;
            }
            else if (transmissionMode == "Not Supported")
            {
                value = null;
            }
            else
                throw new ArgumentException("TransmissionMode " + transmissionMode + " not possible!");

            return value;
        }

        /// <summary>
        /// Reverse mapping: 0, 1, 99 and null map back to their texts, so 99 gives "User Defined".
        /// Any other number, such as 2, throws ArgumentException.
        /// </summary>
        internal static string TransMissionModeConverter(uint? transmissionMode)
        {
            string transMode = "";

            if (transmissionMode == 0u)
            {
                transMode = "False";
            }
            else if (transmissionMode == 1u)
            {
                transMode = "True";
            }
            else if (transmissionMode == 99u)
            {
                transMode = "User Defined";
            }
            else if (transmissionMode == null)
            {
                transMode = "Not Supported";
            }
            else
                throw new ArgumentException("TransmissionMode " + transmissionMode + " not possible!");

            return transMode;
        }
    }
}
