using System;
using System.Collections.Generic;
using System.Text;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GeneratorsManager.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using System.IO;
using System.Security;
using torneTec.FlexRayMM.ProjectManager.Interfaces;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    /// <summary>
    /// Provides methods for generating the CRC file.
    /// </summary>
    public class CrcFileGenerator : ICRCFileGenerator
    {
        /// <summary>
        /// The sendMessage delegate instance
        /// </summary>
        private SendMessage sendMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="CrcFileGenerator"/> class.
        /// </summary>
        /// <param name="sendMessage">The send message.</param>
        public CrcFileGenerator(SendMessage sendMessage)
        {
            this.sendMessage = sendMessage;
        }

        #region ICRCFileGenerator Members

        /// <summary>
        /// Generates the code.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="configDataStructure">Configuration data structure</param>
        /// <exception cref="ArgumentNullException"><paramref name="parameters"/> or
        /// <paramref name="configDataStructure"/> is a null reference.</exception>
        /// <exception cref="ArgumentException">Properties of <paramref name="parameters"/> are invalid.</exception>
        /// <exception cref="IncompletedCodeGenerationException">File generation failed. See submessages for details.</exception>
        public void GenerateCode(ICrcFileGeneratorParameters parameters, IDataStructure configDataStructure)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");
            if (string.IsNullOrEmpty(parameters.CrcFilePath))
                throw new ArgumentException("parameters.CrcFilePath is null or empty");
            if (parameters.Algorithms == null)
                throw new ArgumentException("parameters.Algorithms is a null reference");
            if (configDataStructure == null)
                throw new ArgumentNullException("configDataStructure");            
            
            
            // All lines are built in memory first, so the target file is only opened once
            // generation has fully succeeded.
            var outputLines = new List<string>();
            AppendLine appendLine = line =>
            {
                outputLines.Add(line);
            };

            GetString(appendLine,
                "SIGNALS"   , GetSignalComment(configDataStructure, 1),
                "ALGORITHMS", GetAlgorithmCases(2, parameters.Algorithms),
                "FILE_NAME" , "*   " + Path.GetFileName(parameters.CrcFilePath)
            );

            // Failures while writing are reported through sendMessage and surface as
            // IncompletedCodeGenerationException.
            WriteIntoFile(parameters.CrcFilePath, outputLines);
        }

        /// <summary>
        /// Writes the given lines into the given file.
        /// The sendMessage delegate is to be invoked to log warning and error messages.
        /// </summary>
        /// <param name="crcFilePath">CRC file path</param>
        /// <param name="outputLines">Lines to be written into the file</param>
        private void WriteIntoFile(string crcFilePath, IEnumerable<string> outputLines)
        {
            try
            {
                // create directory if it does not exist
                if (!Directory.Exists(Path.GetDirectoryName(crcFilePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(crcFilePath));
                }

                // FileMode.Create truncates an existing file, so a failed write can leave an empty
                // or partial file behind.
                using (StreamWriter streamWriter = new StreamWriter(new FileStream(crcFilePath, FileMode.Create)))
                {
                    try
                    {
                        foreach (string line in outputLines)
                        {
                            streamWriter.WriteLine(line);
                        }

                        // Flushing both the writer and its underlying stream before reporting
                        // success keeps the success message from preceding a write failure that
                        // surfaces on flush.
                        streamWriter.Flush();
                        streamWriter.BaseStream.Flush();

                        //Output: "File '%1' has been successfully generated."
                        sendMessage(MessageIDList.MsgFlexrayGeneratorOutputCrcFileSuccessfullyGenerated, MessagePriority.Normal, this, crcFilePath);
                    }
                    catch (IOException ioEx)
                    {
                        // Rethrowing with "throw ioEx" resets the stack trace; the outer
                        // IOException handler then turns it into a user message.
                        throw ioEx;
                    }
                }
            }
            catch (NotSupportedException)
            {
                //Output: "The specified file path %1 is not supported."
                sendMessage(MessageIDList.MsgFlexrayGeneratorOutputCrcFileSpecifiedFilePathIsNotSupported, MessagePriority.High, this, null);
                throw new IncompletedCodeGenerationException();
            }
            catch (DirectoryNotFoundException)
            {
                //Output: "The specified file path %1 is not supported."
                sendMessage(MessageIDList.MsgFlexrayGeneratorOutputCrcFileSpecifiedFilePathIsNotSupported, MessagePriority.High, this, null);
                throw new IncompletedCodeGenerationException();
            }
            catch (ArgumentException)
            {
                FileStreamArgumentExceptionHandling(crcFilePath, sendMessage, this);
                throw new IncompletedCodeGenerationException();
            }
            catch (SecurityException)
            {
                //Output: "The right needed for accessing the file is not available."
                sendMessage(MessageIDList.MsgFlexrayGeneratorOutputCrcFileSecurityError, MessagePriority.High, this, null);
                throw new IncompletedCodeGenerationException();
            }
            catch (UnauthorizedAccessException)
            {
                //Output: "The right needed for accessing the file is not available."
                sendMessage(MessageIDList.MsgFlexrayGeneratorOutputCrcFileSecurityError, MessagePriority.High, this, null);
                throw new IncompletedCodeGenerationException();
            }
            catch (PathTooLongException)
            {
                //Output: "The specified path %1 is too long physically."
                sendMessage(MessageIDList.MsgFlexrayGeneratorOutputCrcFileTooLongPath, MessagePriority.High, this, null);
                throw new IncompletedCodeGenerationException();
            }
            catch (IOException ioEx)
            {
                //Output: "I/O error %1"
                sendMessage(MessageIDList.MsgFlexrayGeneratorOutputCrcFileIOerror, MessagePriority.High, this, ioEx.Message);
                throw new IncompletedCodeGenerationException();
            }
        }

        /// <summary>
        /// Handles the file stream argument exception.
        /// </summary>
        /// <param name="crcFilePath">The CRC file path.</param>
        /// <param name="sendMessage">The send message.</param>
        /// <param name="sourceModule">The source module.</param>
        internal static void FileStreamArgumentExceptionHandling(string crcFilePath, SendMessage sendMessage, Object sourceModule)
        {
            if (string.IsNullOrEmpty(crcFilePath))
            {
                // crcFilePath is null or empty
                sendMessage(MessageIDList.MsgFlexrayGeneratorOutputCrcFileGeneratorPathIsNullOrEmpty, MessagePriority.High, sourceModule, null);
                return;
            }

            // Whitespace-only paths get the same message as null or empty ones.
            if (crcFilePath.Trim().Length == 0)
            {
                // crcFilePath consists of whitespace only
                sendMessage(MessageIDList.MsgFlexrayGeneratorOutputCrcFileGeneratorPathIsNullOrEmpty, MessagePriority.High, sourceModule, null);
                return;
            }

            int invalidCharIndex = GetIndexOfFirstInvalidPathOrFileChar(crcFilePath);
            if (invalidCharIndex > -1 )
            {
                // The offending character is wrapped in parentheses, e.g. "C:\a|b.c" becomes
                // "C:\a(|)b.c".
                sendMessage(MessageIDList.MsgFlexrayGeneratorOutputCrcFileGeneratorPathContainsInvalidChars, MessagePriority.High, sourceModule,
                    crcFilePath.Substring(0, invalidCharIndex) +
                    "("+crcFilePath[invalidCharIndex]+")" +
                    crcFilePath.Substring(invalidCharIndex+1));
            }
            else
            {
                // Output: "The specified file path %1 is not supported."
                sendMessage(MessageIDList.MsgFlexrayGeneratorOutputCrcFileSpecifiedFilePathIsNotSupported, MessagePriority.High, sourceModule, null);
            }
        }

        /// <summary>
        /// Gets the index of the first invalid path or file char. Returns -1 if no invalid characters are found.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>The index of the first invalid character, or -1.</returns>
        private static int GetIndexOfFirstInvalidPathOrFileChar(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                // check invalid path characters
                int invalidCharIndex = path.IndexOfAny(Path.GetInvalidPathChars());
                if (invalidCharIndex != -1)
                {
                    // found invalid char
                    return invalidCharIndex;
                }

                // File-name characters such as '\' or ':' are valid in the directory part, so only
                // the last segment is checked against the stricter set.
                string filename = Path.GetFileName(path);
                if (!string.IsNullOrEmpty(filename))
                {
                    // check invalid file characters
                    invalidCharIndex = filename.IndexOfAny(Path.GetInvalidFileNameChars());
                    if (invalidCharIndex != -1)
                    {
                        // found invalid char
                        // map the character index from the statement
                        // 'string filename = Path.GetFileName(path);'
                        // to the corresponding location in the path string
                        return (path.Length - filename.Length + invalidCharIndex);
                    }
                }
            }

            // we didn't find any invalid chars or the path is null or ""
            return -1;
        }

        #endregion

        /// <summary>
        /// Substitutes all placeholders in a template with the specified content.
        /// </summary> 
        /// <param name="appendLine">for appending one line into output file</param>
        /// <param name="templates">One dimensional pairs of Placeholders and corresponding content
        /// to be substituted</param>
        private void GetString(AppendLine appendLine, params string[] templates)
        {
            // throw an exception exactly when templates is no valid key-value-pair collection
            if (templates.Length % 2 != 0)
                throw new System.ArgumentException();

            // dictionary of the template and it's corresponding value
            Dictionary<string, string> templatesDict = new Dictionary<string, string>();

            // populate the dictionary with templates
            for (int i = 0; i < templates.Length / 2; i++)
                templatesDict.Add(templates[i * 2], templates[i * 2 + 1]);

            // Some line examples:
            // SIGNALS     -> /*--TEMPLATE_SIGNALS--*/
            // FILE_NAME   -> /*--TEMPLATE_FILE_NAME--*/
            System.Text.RegularExpressions.Regex templatePattern = new System.Text.RegularExpressions.Regex("/\\*--TEMPLATE_(.*)--\\*/",
                System.Text.RegularExpressions.RegexOptions.Compiled);

            System.IO.StringReader stringReader = new System.IO.StringReader(Strings.crc_template);
            string line = stringReader.ReadLine();
            while (line != null)
            {
                System.Text.RegularExpressions.Match m = templatePattern.Match(line);
                // A matched placeholder line is replaced as a whole; any other text on that line
                // is dropped.
                if (m.Success)
                {
                    // the template is the second group -> Groups[1]
                    string template = m.Groups[1].Value;

                    // look for the template of the line
                    string value;
                    if (templatesDict.TryGetValue(template, out value))
                    {
                        // a template can refer to multiple lines!
                        appendLine(value);
                    }
                }
                else
                {
                    appendLine(line);
                }

                // read next line
                line = stringReader.ReadLine();
            }
        }

        /// <summary>
        /// Composes the signal comment for the CRC file.
        /// </summary>
        /// <param name="torneTecNodeData">The data structure that contains the frames for
        /// calculating the comments</param>
        /// <param name="tabCount">number of tabs for indenting the comments</param>
        /// <returns>The comment that is ready to be inserted into the
        /// CRC file</returns>
        private string GetSignalComment (IDataStructure torneTecNodeData, uint tabCount)
        {
            // 3 spaces for tab
            string tab = new string(' ', 3);
            // tab string for indenting comments
            string tabstr = new string(' ', 3 * (int)tabCount);
            
            StringBuilder comment = new StringBuilder();         

            // comment header
            comment.AppendFormat("{0}/* Frame - signal assignment:{1}{0} *{1}", tabstr, Environment.NewLine);
            
            // Only frames with both TX and RX algorithm ids appear; with none, the comment holds
            // just the header and closing line.
            IEnumerable<IElement> crcConfigFrames = GetSortedCrcConfigFrames(torneTecNodeData);

            foreach (IElement configFrame in crcConfigFrames)
            {
                comment.AppendFormat("{0} * {1}", tabstr, configFrame.ShortName);

                var crcSignalInstances = new List<IElement>(GetCrcSignalInstances(configFrame));
                if (crcSignalInstances.Count == 0)
                { 
                    // AppendLine ends the frame line here; frames with signals end it with ":"
                    // instead and list one signal per line.
                    comment.AppendLine(" (no signals selected)");
                    continue;
                }
                
                // Signals are ordered by owning ECU switch code, then by bit position.
                crcSignalInstances.Sort(new SignalInstanceComparer());
                comment.AppendFormat(":{0}", Environment.NewLine);

                foreach (IElement configSignalInstance in crcSignalInstances)
                {
                    // Assumes every signal instance has at least one EcuSignalInstance parent; the
                    // first one is named.
                    IElement ecuSignalInstance = configSignalInstance.GetParents(EElementType.EcuSignalInstance)[0];
                    comment.AppendFormat("{0} *{1}{2}{3}", tabstr, tab, ecuSignalInstance.ShortName, Environment.NewLine);
                }
            }

            // comment finish
            comment.AppendFormat("{0} */", tabstr);

            return comment.ToString();
        }

        /// <summary>
        /// Gets the sorted crc config frames.
        /// </summary>
        /// <param name="torneTecNodeData">The data structure that holds all configuration frames</param>
        private IEnumerable<IElement> GetSortedCrcConfigFrames(IDataStructure torneTecNodeData)
        {
            var crcConfigFrames = new List<IElement>();
            var configFrames = GetNotNullList(torneTecNodeData.GetElements(EElementType.FlexRayFrame));
            foreach (var configFrame in configFrames)
            {
                // The "as int?" casts yield null when a parameter value is absent or not an int,
                // which excludes the frame.
                int? txAlgoId = configFrame.GetParameter("TXCRCAlgorithmId").Value as int?;
                int? rxAlgoId = configFrame.GetParameter("RXCRCAlgorithmId").Value as int?;
                if (txAlgoId.HasValue && rxAlgoId.HasValue)
                {
                    crcConfigFrames.Add(configFrame);
                }
            }

            // Frames are sorted by ShortName with culture-sensitive string comparison.
            crcConfigFrames.Sort((IElement e1, IElement e2) =>
                    { return e1.ShortName.CompareTo(e2.ShortName); });

            return crcConfigFrames;
        }

        /// <summary>
        /// Gets the signal instances which are used
        /// for CRC calculation in the given frame.
        /// </summary>
        /// <param name="configFrame"></param>
        private IEnumerable<IElement> GetCrcSignalInstances(IElement configFrame)
        {
            foreach (IElement configSignalInstance in configFrame.GetChildren(EElementType.FlexRaySignalInstance))
            {
                bool? isUsedForCRCCalculation = configSignalInstance.GetParameter("IsUsedForCRCCalculation").Value as bool?;
                // Missing or non-bool values count as not used.
                if (isUsedForCRCCalculation.HasValue && isUsedForCRCCalculation.Value)
                {
                    yield return configSignalInstance;
                }
            }
        }

        /// <summary>
        /// Gets the not null list.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">The list.</param>
        private static IList<T> GetNotNullList<T>(IList<T> list)
        {
            // Lets callers iterate element queries without null checks.
            return (list == null) ? new List<T>() : list;
        }

        /// <summary>
        /// Determines whether [is hil frame connected with task].
        /// </summary>
        /// <param name="hilFrame">The hil frame.</param>
        /// <param name="isSended">if set to <c>true</c> [is sended].</param>
        /// <returns>
        /// 	<c>true</c> if [is hil frame connected with task] [the specified hil frame]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsConnectedWithTask(IElement hilFrame, bool isSended)
        {
            EElementType typeOfLink = isSended ? EElementType.SenderFrameLink : EElementType.ReceiverFrameLink;
            foreach (IElement frameLink in GetNotNullList(hilFrame.GetParents(typeOfLink)))
            {
                if (GetNotNullList(frameLink.GetParents(EElementType.Task)).Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates the algorithm cases for the switch statement.
        /// A call with every number and name of algorithm returns a case with the branch filled with comments.
        /// </summary>
        /// <param name="tabCount">number of tabs for indenting the comments</param>
        /// <param name="crcAlgorithms">A dictionary with the numbers and the names of CRC-Algorithms.</param>
        private string GetAlgorithmCases(uint tabCount, IDictionary<int, string> crcAlgorithms)
        {
            // tab string for indentation
            string indent = new string(' ', 3);
            string baseIndent = new string(' ', 3 * (int)tabCount);

            StringBuilder cases = new StringBuilder();

            // Sorting makes the case order ascending by algorithm id regardless of the input
            // dictionary's order.
            SortedDictionary<int, string> sortedAlgorithms = new SortedDictionary<int, string>(crcAlgorithms);
            foreach (KeyValuePair<int, string> pair in sortedAlgorithms)
            {
                // Cases are separated by a blank line, with none before the first.
                if (cases.Length > 0)
                {
                    cases.AppendLine();
                }

                // Indices: 0 id, 1 name, 2 newline, 3 inner indent, 4 outer indent; doubled braces
                // emit literal '{' and '}'. Id 3 "X" yields "case 3: // X", then "{", the insert
                // comment, and "};break;".
                cases.AppendFormat(
                    "{4}case {0}: // {1}{2}{4}{{{2}{4}{3}// Insert code for algorithm {0}{2}{4}}};break;{2}",
                    pair.Key,
                    pair.Value,
                    Environment.NewLine,
                    indent,
                    baseIndent);
            }
            return cases.ToString();
        }
    }

    /// <summary>
    /// Compares two ConfigSignalInstances by their bit position.
    /// </summary>
    internal class SignalInstanceComparer : IComparer<IElement>
    {
        /// <summary>
        /// Compares two ConfigSignalInstances by their bit position in the FlexRay frame.
        /// A ConfigSignalInstance refers to an EcuSignalInstance.
        /// </summary>
        /// <param name="configSignalInstance1"></param>
        /// <param name="configSignalInstance2"></param>
        public int Compare(IElement configSignalInstance1, IElement configSignalInstance2)
        {
            IElement ecuSignalInstance1 = GetEcuSignalInstance(configSignalInstance1);
            IElement ecuSignalInstance2 = GetEcuSignalInstance(configSignalInstance2);

            // An ECU instance without an EcuInstance parent gets switch code -1 and sorts before
            // those with one.
            int switchDiff = GetSwitchCode(ecuSignalInstance1) - GetSwitchCode(ecuSignalInstance2);
            if (switchDiff != 0)
            {
                return switchDiff;
            }

            // The uint difference wraps when the first position is smaller, and the int cast turns
            // it back into the signed difference for positions below 2^31.
            return (int)(GetBitPosition(ecuSignalInstance1) - GetBitPosition(ecuSignalInstance2));
        }

        private static uint GetBitPosition(IElement ecuSignalInstance)
        {
            // The unboxing cast throws if BitPosition is not stored as a uint.
            return (uint)ecuSignalInstance.GetParameter("BitPosition").Value;
        }

        private static IElement GetEcuSignalInstance(IElement configSignalInstance)
        {
            return configSignalInstance.GetParameter("ECUSignalInstanceRef").Value as IElement;
        }

        private int GetSwitchCode(IElement ecuSignalInstance)
        {
            IList<IElement> ecuInstances = ecuSignalInstance.GetParents(EElementType.EcuInstance);
            if (ecuInstances != null && ecuInstances.Count > 0)
            {
                // The unboxing cast throws if SwitchCode is not stored as an int.
                return (int)ecuInstances[0].GetParameter("SwitchCode").Value;
            }
            else
            {
                return -1;
            }         
        }
    }
}
