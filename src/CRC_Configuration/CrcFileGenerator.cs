/*
 * Builds a CRC source file from the template resource Strings.crc_template. GenerateCode checks
 * its parameters, then GetString copies the template line by line. Marker lines are replaced with
 * a signal comment, algorithm switch cases or the file name, and all lines are collected in
 * memory. WriteIntoFile then writes them to disk. The signal comment lists the bus-configuration
 * frames that have a TX or RX CRC algorithm id, together with their CRC signal instances. Every
 * result is reported through the SendMessage callback, and each I/O failure becomes an
 * IncompletedCodeGenerationException.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.GUI.InternalDesign.Comparer;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;


namespace torneTec.FlexRayMM.GUI.InternalDesign.CRC_Configuration
{
  /// <summary>
  /// 	Implements a class that implements the CRC file generator
  /// </summary>
  public class CrcFileGenerator : ICRCFileGenerator
  {
    /// <summary>
    /// This lets GetString emit lines without knowing where they go; GenerateCode collects them
    /// into a list.
    /// </summary>
    internal delegate void AppendLine(string line);
    #region Constructors

    public CrcFileGenerator(SendMessage sendMessage)
    {
      // The callback is used for both the success message and every error message.
      SendMessage = sendMessage;
    }
    #endregion

    #region Helper and Auxiliary Methods

    private SendMessage SendMessage
    {
      get;
      set;
    }

    /// <summary>
    /// Generates CRC file code.
    /// </summary>
    /// <param name="parameters">Parameters that are needed for generating CRC file code.</param>
    public void GenerateCode(ICrcFileGeneratorParameters parameters)
    {
      if (parameters == null)
      {
        throw new ArgumentNullException("parameters");
      }
      if (string.IsNullOrEmpty(parameters.CrcFilePath))
      {
        throw new ArgumentException("parameters.CrcFilePath is null or empty");
      }
      if (parameters.Algorithms == null)
      {
        throw new ArgumentException("parameters.Algorithms is a null reference");
      }

      List<string> outputLines = new List<string>();

      // All lines are collected before the file is opened, so any error in building the text
      // happens before an existing file is truncated.
      AppendLine appendLine = line => outputLines.Add(line);

      GetString(
        appendLine,
        "SIGNALS", GetSignalComment(1),
        "ALGORITHMS", GetAlgorithmCases(2, parameters.Algorithms),
        "FILE_NAME", "*   " + Path.GetFileName(parameters.CrcFilePath));

      WriteIntoFile(parameters.CrcFilePath, outputLines);
    }

    private void WriteIntoFile(string crcFilePath, IEnumerable<string> outputLines)
    {
      try
      {
        // A missing target directory is created first, so that opening the FileStream does not
        // fail on it.
        if (!Directory.Exists(Path.GetDirectoryName(crcFilePath)))
        {
          Directory.CreateDirectory(Path.GetDirectoryName(crcFilePath));
        }

        // FileMode.Create overwrites any existing file or creates a new one.
        StreamWriter streamWriter = new StreamWriter(new FileStream(crcFilePath, FileMode.Create));
        try
        {
          foreach (string outputLine in outputLines)
          {
            streamWriter.WriteLine(outputLine);
          }
          streamWriter.Flush();
          streamWriter.BaseStream.Flush();

          // The success message is sent only after both flushes have completed without an
          // exception.
          SendMessage(MessageIDList.MSG_CRCFileIsGenerated, MessagePriority.MessagePriority_Hint, this, new object[]
          {
            crcFilePath
          });
        }
        catch (IOException ex)
        {
          // The exception is rethrown after the finally block closes the writer, so the outer
          // IOException handler reports it.
          throw ex;
        }
        finally
        {
          streamWriter.Close();
          streamWriter.Dispose();
        }
      }
      catch (NotSupportedException)
      {
        SendMessage(MessageIDList.MSG_CRCFileGenErrIOError, MessagePriority.MessagePriority_High, this);
        throw new IncompletedCodeGenerationException();
      }
      catch (DirectoryNotFoundException)
      {
        SendMessage(MessageIDList.MSG_CRCFileGenErrIOError, MessagePriority.MessagePriority_High, this);
        throw new IncompletedCodeGenerationException();
      }
      catch (ArgumentException)
      {
        FileStreamArgumentExceptionHandling(crcFilePath, SendMessage, this);
        throw new IncompletedCodeGenerationException();
      }
      catch (System.Security.SecurityException)
      {
        SendMessage(MessageIDList.MSG_CRCFileGenErrFileOrDirectorryAccessPermissionDenied, MessagePriority.MessagePriority_High, this);
        throw new IncompletedCodeGenerationException();
      }
      catch (UnauthorizedAccessException)
      {
        SendMessage(MessageIDList.MSG_CRCFileGenErrFileOrDirectorryAccessPermissionDenied, MessagePriority.MessagePriority_High, this);
        throw new IncompletedCodeGenerationException();
      }
      catch (PathTooLongException)
      {
        // PathTooLongException and DirectoryNotFoundException derive from IOException, so they
        // have to be caught before the general IOException handler below.
        SendMessage(MessageIDList.MSG_CRCFileGenErrIllegalOrTooLongPath, MessagePriority.MessagePriority_High, this);
        throw new IncompletedCodeGenerationException();
      }
      catch (IOException ex)
      {
        SendMessage(MessageIDList.MSG_CRCFileGenErrCouldNotOpenFile, MessagePriority.MessagePriority_High, this, new object[]
        {
          ex.Message
        });
        throw new IncompletedCodeGenerationException();
      }
    }

    /// <summary>
    /// Picks the most specific message for an ArgumentException. An empty or whitespace path gets
    /// the invalid-path message. If the path has a bad character, that character is shown in
    /// parentheses. Anything else falls back to a general I/O error.
    /// </summary>
    internal static void FileStreamArgumentExceptionHandling(string crcFilePath, SendMessage sendMessage, object sourceModule)
    {
      if (string.IsNullOrEmpty(crcFilePath))
      {
        sendMessage(MessageIDList.MSG_CRCFileGenErrInvalidPath, MessagePriority.MessagePriority_High, sourceModule);
        return;
      }
      if (crcFilePath.Trim().Length == 0)
      {
        sendMessage(MessageIDList.MSG_CRCFileGenErrInvalidPath, MessagePriority.MessagePriority_High, sourceModule);
        return;
      }
      int index = GetIndexOfFirstInvalidPathOrFileChar(crcFilePath);
      if (index > -1)
      {
        // For "C:\out\a?.c" the bad character is at index 8, so the message argument is
        // "C:\out\a(?).c".
        sendMessage(MessageIDList.MSG_CRCFileGenErrInvalidCharInPath, MessagePriority.MessagePriority_High, sourceModule, new object[]
        {
          string.Format("{0}({1}){2}", crcFilePath.Substring(0, index), crcFilePath[index], crcFilePath.Substring(index + 1))
        });
        return;
      }
      sendMessage(MessageIDList.MSG_CRCFileGenErrIOError, MessagePriority.MessagePriority_High, sourceModule);
    }

    private static int GetIndexOfFirstInvalidPathOrFileChar(string path)
    {
      if (!string.IsNullOrEmpty(path))
      {
        int index = path.IndexOfAny(Path.GetInvalidPathChars());
        if (index != -1)
        {
          return index;
        }
        // Only the file-name part is tested against the stricter file-name characters, because
        // separators and a drive colon are legal in the directory part.
        string fileName = Path.GetFileName(path);
        if (!string.IsNullOrEmpty(fileName))
        {
          index = fileName.IndexOfAny(Path.GetInvalidFileNameChars());
          if (index != -1)
          {
            // The file name's index is converted back to a position in the whole path. For
            // "C:\out\a?.c" that is 11 - 4 + 1 = 8.
            return path.Length - fileName.Length + index;
          }
        }
      }
      return -1;
    }

    private static void GetString(AppendLine appendLine, params string[] templates)
    {
      // The arguments must come as key and value pairs, so an odd count is rejected.
      if (templates.Length % 2 != 0)
      {
        throw new ArgumentException();
      }
      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      int i;
      for (i = 0; i < templates.Length / 2; i++)
      {
        dictionary.Add(templates[i * 2], templates[i * 2 + 1]);
      }
      Regex regex = new Regex("/\\*--TEMPLATE_(.*)--\\*/", RegexOptions.Compiled);
      StringReader stringReader = new StringReader(Strings.crc_template);
      string line = stringReader.ReadLine();
      while (line != null)
      {
        Match match = regex.Match(line);
        if (match.Success)
        {
          string value;
          // A marker line whose key is not in the dictionary is dropped completely, not copied to
          // the output.
          if (dictionary.TryGetValue(match.Groups[1].Value, out value))
          {
            // A replacement may contain line breaks. It is added as a single list entry, and
            // WriteLine writes it out as several lines.
            appendLine(value);
          }
        }
        else
        {
          appendLine(line);
        }
        line = stringReader.ReadLine();
      }
      stringReader.Dispose();
    }

    /// <summary>
    /// 	This method generates the CRC-Signal-Comment via complex string operations.
    /// </summary>
    /// <param name="tabCount">Needed for the tabs.</param>
    /// <returns>The CRC-Signal-Comment</returns>
    private string GetSignalComment(uint tabCount)
    {
      // The indent is three spaces per tabCount: a value of 1 gives three spaces.
      string tabGround = new string(' ', (int)(3u * tabCount));
      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.AppendFormat("{0}/* Frame - signal assignment:{1}{0} *{1}", tabGround, Environment.NewLine);
      // Sending frames are listed before receiving frames, each group under its own heading,
      // inside one C block comment.
      this.InsertFrameSignalList(tabGround, stringBuilder, true);
      this.InsertFrameSignalList(tabGround, stringBuilder, false);
      stringBuilder.AppendFormat("{0} */", tabGround);
      return stringBuilder.ToString();
    }

    private void InsertFrameSignalList(string tabGround, StringBuilder resultString, bool isSending)
    {
      List<IObjectBase> frames = new List<IObjectBase>(GetSortedCrcConfigFrames(isSending));
      // If no frame in that direction has a CRC algorithm, the whole section, heading included, is
      // left out.
      if (frames.Count > 0)
      {
        string direction = isSending ? "Sending" : "Receiving";
        resultString.AppendFormat("{0} * {1} frames:{2}", tabGround, direction, Environment.NewLine);
        string tab = new string(' ', 3);
        foreach (IObjectBase frame in frames)
        {
          // The frame name is written without a line break. It is followed either by " (no signals
          // selected)" and a newline, or by ":" and one line per signal.
          resultString.AppendFormat("{0} * {1}{2}", tabGround, tab, GlobalAccessor.BDASHelper.BusCfgShortNameAccessor.GetValue(frame));
          List<IObjectBase> signalInstances = new List<IObjectBase>(GetCrcSignalInstances(frame, isSending));
          if (!signalInstances.Any<IObjectBase>())
          {
            resultString.AppendLine(" (no signals selected)");
          }
          else
          {
            signalInstances.Sort(new SignalInstanceComparer());
            resultString.AppendFormat(":{0}", Environment.NewLine);
            signalInstances.ForEach(delegate(IObjectBase crcConfigSignalInstance)
            {
              // The name printed is that of the first related signal, so each signal instance
              // needs at least one.
              IObjectBase signal = GlobalAccessor.BDASHelper.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(crcConfigSignalInstance).First<IObjectBase>();
              // The tab is written twice, so signal names are indented three spaces further than
              // their frame.
              resultString.AppendFormat("{0} * {1}{1}{2}{3}", new object[]
              {
                tabGround,
                tab,
                GlobalAccessor.BDASHelper.BusCfgShortNameAccessor.GetValue(signal),
                Environment.NewLine
              });
            });
          }
        }
      }
    }

    private static IEnumerable<IObjectBase> GetSortedCrcConfigFrames(bool isSending)
    {
      // The direction selects which CRC algorithm id is read from each frame.
      IDataAccessor<int?> crcAlgorithmIdParameter = isSending ? GlobalAccessor.BDASHelper.BusCfgFrameIfc.Data.TXCRCAlgorithmId : GlobalAccessor.BDASHelper.BusCfgFrameIfc.Data.RXCRCAlgorithmId;

      List<IObjectBase> crcConfigFrames = new List<IObjectBase>();
      foreach (IObjectBase frame in GetNotNullList(GlobalAccessor.BDASHelper.BusCfgFrameIfc.TopNodes))
      {
        int? parameter = GlobalAccessor.ParameterAccess.GetParameter(frame, crcAlgorithmIdParameter);
        // Any value, including 0, marks the frame as CRC-configured; only a missing value excludes
        // it.
        if (parameter.HasValue)
        {
          crcConfigFrames.Add(frame);
        }
      }
      // Frames are sorted by their KMatrix short name, which is not the bus-configuration short
      // name printed for them.
      crcConfigFrames.Sort((e1, e2) => GlobalAccessor.BDASHelper.KMatrixShortNameAccessor.GetValue(e1).CompareTo(GlobalAccessor.BDASHelper.KMatrixShortNameAccessor.GetValue(e2)));
      return crcConfigFrames;
    }

    private static IEnumerable<IObjectBase> GetCrcSignalInstances(IObjectBase configFrame, bool isSending)
    {
      IDataAccessor<bool?> isUsedForCrcParameter = isSending ? GlobalAccessor.BDASHelper.BusCfgSignalInstanceIfc.Data.IsUsedForTXCRCCalculation : GlobalAccessor.BDASHelper.BusCfgSignalInstanceIfc.Data.IsUsedForRXCRCCalculation;
      // This is a lazy iterator; the filter runs when the List constructor in
      // InsertFrameSignalList enumerates it.
      foreach (IObjectBase configSignalInstance in GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(configFrame))
      {
        bool? parameter = GlobalAccessor.ParameterAccess.GetParameter(configSignalInstance, isUsedForCrcParameter);
        // An unset flag counts as not used for CRC.
        bool isUsedForCrc = parameter ?? false;
        if (isUsedForCrc)
        {
          yield return configSignalInstance;
        }
      }
      yield break;
    }

    private static IEnumerable<T> GetNotNullList<T>(IEnumerable<T> list)
    {
      if (list == null)
      {
        // If TopNodes is null, the loop simply sees no frames.
        return new List<T>();
      }
      return list;
    }

    /// <summary>
    /// Returns a string containing a list of cases
    /// </summary>
    /// <param name="tabCount">tabulator count</param>
    /// <param name="crcAlgorithms">the dictionary containing the crc algorithms</param>
    /// <returns>formatted code with cases</returns>
    private static string GetAlgorithmCases(uint tabCount, IDictionary<int, string> crcAlgorithms)
    {
      string indent = new string(' ', 3);
      string baseIndent = new string(' ', (int)(3u * tabCount));
      StringBuilder stringBuilder = new StringBuilder();
      // Copying into a SortedDictionary makes the cases appear in ascending order of algorithm id.
      SortedDictionary<int, string> sortedDictionary = new SortedDictionary<int, string>(crcAlgorithms);
      foreach (KeyValuePair<int, string> algorithm in sortedDictionary)
      {
        // A blank line separates consecutive cases, with none before the first case.
        if (stringBuilder.Length > 0)
        {
          stringBuilder.AppendLine();
        }
        // Doubled braces produce literal braces. With tabCount 2, key 3 and value "CRC16", the
        // output is "      case 3: // CRC16", "      {", "         // Insert code for algorithm
        // 3", "      };break;".
        stringBuilder.AppendFormat("{4}case {0}: // {1}{2}{4}{{{2}{4}{3}// Insert code for algorithm {0}{2}{4}}};break;{2}", new object[]
        {
          algorithm.Key,
          algorithm.Value,
          Environment.NewLine,
          indent,
          baseIndent
        });
      }
      return stringBuilder.ToString();
    }

    #endregion
  }
}
