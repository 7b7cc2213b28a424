// Stand-in for the generators manager and code generators of the product's other assemblies. Two
// generators read the tasks of the bus configuration with the frames and signals assigned to them and
// write files computed from them into the generation folder: the ComCodeGenerator a C file with the
// task, frame and signal tables, the TRCFileGenerator a variable description grouped by task and frame.
// The manager runs them (taking user-defined frame ids from a frame id file), keeps the generators'
// settings and saves the configurable ones with the project.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using TorneTec.Hbc.Data;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.GeneratorsManager.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.ProjectManager.Interfaces;

namespace torneTec.FlexRayMM.GeneratorsManager
{
    public class GeneratorParameter : IGeneratorParameter
    {
        public GeneratorParameter(object defaultValue, bool configurable)
        {
            Value = DefaultValue = defaultValue;
            Type = defaultValue.GetType();
            Configurable = configurable;
        }

        public object Value { get; set; }
        public object DefaultValue { get; }
        public bool Configurable { get; }
        public Type Type { get; }
    }

    public class GeneratorSettings : IGeneratorSettings
    {
        private readonly Dictionary<string, IGeneratorParameter> m_Parameters = new Dictionary<string, IGeneratorParameter>();

        public void Add(string key, object defaultValue, bool configurable) => m_Parameters[key] = new GeneratorParameter(defaultValue, configurable);

        public IDictionary<string, IGeneratorParameter> GetParameters() => m_Parameters;

        public IGeneratorParameter GetParameter(string key) => m_Parameters[key];
    }

    /// <summary>A generator writing one file, computed from the tasks of the bus configuration, into AbsolutePath\RelativePath.</summary>
    public abstract class ConfigurationFileGenerator : IGenerator
    {
        private readonly IBusDataAccessSupporter m_Bdas;
        private readonly SendMessage m_SendMessage;

        protected ConfigurationFileGenerator(string id, IBusDataAccessSupporter bdas, SendMessage sendMessage)
        {
            Id = id;
            m_Bdas = bdas;
            m_SendMessage = sendMessage;
            Settings.Add("AbsolutePath", "", true);
            Settings.Add("RelativePath", "", false);
            Settings.Add("ProjectName", "FlexRayConfiguration", false);
        }

        public string Id { get; }

        protected GeneratorSettings Settings { get; } = new GeneratorSettings();

        public IGeneratorSettings GetGeneratorSettings() => Settings;

        protected T Get<T>(string key) => (T)Settings.GetParameter(key).Value;

        protected string ProjectName => Get<string>("ProjectName");

        protected abstract string FileName { get; }

        protected abstract void Write(StringBuilder text, IList<TaskInfo> tasks);

        /// <summary>User-defined frame ids by frame name, set by the manager before generating.</summary>
        internal IDictionary<string, uint> FrameIds { get; set; } = new Dictionary<string, uint>();

        public void GenerateCode()
        {
            var tasks = ReadTasks(m_Bdas);
            foreach (FrameInfo frame in tasks.SelectMany(t => t.Frames))
            {
                FrameIds.TryGetValue(frame.Name ?? "", out frame.UserDefinedId);
            }
            var text = new StringBuilder();
            Write(text, tasks);
            string file = null;
            try
            {
                string folder = Path.Combine(Get<string>("AbsolutePath"), Get<string>("RelativePath"));
                file = Path.Combine(folder, FileName);
                Directory.CreateDirectory(folder);
                File.WriteAllText(file, text.ToString());
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is System.Security.SecurityException)
            {
                m_SendMessage?.Invoke(MessageIDList.ERR_NOT_ENOUGH_RIGHTS, MessagePriority.Error, this, file);
                throw new IncompletedCodeGenerationException(ex.Message);
            }
            catch (Exception ex) when (ex is IOException || ex is ArgumentException || ex is NotSupportedException)
            {
                m_SendMessage?.Invoke(MessageIDList.ERR_FILEACCESS_FAILED, MessagePriority.Error, this, file ?? FileName, ex.Message);
                throw new IncompletedCodeGenerationException(ex.Message);
            }
        }

        public class FrameInfo
        {
            public string Name;
            public bool Sending;
            public uint UserDefinedId;
            public List<string> Signals;
        }

        public class TaskInfo
        {
            public string Name;
            public string Kind;
            public string ApplicationTask;
            public List<FrameInfo> Frames = new List<FrameInfo>();
        }

        /// <summary>The tasks in the order of the configuration; a communication task with each frame of its ports once (a port per signal holds its frame).</summary>
        internal static List<TaskInfo> ReadTasks(IBusDataAccessSupporter bdas)
        {
            var cfg = bdas.FlexRayDataModel.BusCfgData(null).Entities;
            IDataAccessor<string> name = cfg.Element.Data.ShortName;
            var tasks = new List<TaskInfo>();
            foreach (IObjectBase task in cfg.AbstractTask.TopNodes)
            {
                var info = new TaskInfo { Name = name.GetValue(task) };
                if (cfg.CommunicationTask.CanHandleEntity(task))
                {
                    info.Kind = "Communication";
                    info.ApplicationTask = cfg.CommunicationTask.Relations.IsChildOfBusCfgApplicationTask.Children(task).Select(a => name.GetValue(a)).FirstOrDefault();
                    var listed = new HashSet<IObjectBase>();
                    foreach (IObjectBase port in cfg.CommunicationTask.Relations.IsParentOfBusCfgAbstractPort.Children(task))
                    {
                        foreach (IObjectBase frame in cfg.AbstractPort.Relations.IsParentOfBusCfgFrame.Children(port).Where(listed.Add))
                        {
                            info.Frames.Add(new FrameInfo
                            {
                                Name = name.GetValue(frame),
                                Sending = cfg.OutPort.CanHandleEntity(port),
                                Signals = cfg.Frame.Relations.IsParentOfBusCfgSignalInstance.Children(frame)
                                    .Select(si => name.GetValue(cfg.SignalInstance.Relations.IsChildOfBusCfgSignal.Children(si).FirstOrDefault() ?? si)).ToList(),
                            });
                        }
                    }
                }
                else
                {
                    info.Kind = cfg.ApplicationTask.CanHandleEntity(task) ? "Application" : "GroundState";
                }
                tasks.Add(info);
            }
            return tasks;
        }

        protected static string Quote(string text) => "\"" + (text ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
    }

    /// <summary>Writes {ProjectName}_com.c: the settings as defines and the task, frame and signal tables.</summary>
    public class ComCodeGenerator : ConfigurationFileGenerator
    {
        public ComCodeGenerator(IBusDataAccessSupporter bdas, SendMessage sendMessage) : base("ComCodeGenerator", bdas, sendMessage)
        {
            Settings.Add("ConsistencyCheck", false, true);
            Settings.Add("IntegrityCheck", false, true);
            Settings.Add("ResetManipulationLayerAfterBusResynchronization", false, true);
            Settings.Add("TRCUsesPhysicalDataType", false, true);
        }

        protected override string FileName => ProjectName + "_com.c";

        protected override void Write(StringBuilder text, IList<TaskInfo> tasks)
        {
            var frames = tasks.SelectMany(t => t.Frames).ToList();
            var signals = frames.SelectMany(f => f.Signals).ToList();
            text.AppendLine("/* " + FileName + ": communication tables of the FlexRay configuration " + ProjectName + ". */");
            text.AppendLine("/* Written by the " + Id + "; changes are lost on the next generation. */").AppendLine();
            foreach (string key in new[] { "ConsistencyCheck", "IntegrityCheck", "ResetManipulationLayerAfterBusResynchronization", "TRCUsesPhysicalDataType" })
            {
                text.AppendLine("#define COM_" + key.ToUpperInvariant() + " " + (Get<bool>(key) ? 1 : 0));
            }
            text.AppendLine().AppendLine("#define COM_TASK_COUNT " + tasks.Count + "u");
            text.AppendLine("#define COM_FRAME_COUNT " + frames.Count + "u");
            text.AppendLine("#define COM_SIGNAL_COUNT " + signals.Count + "u").AppendLine();
            text.AppendLine("typedef struct { const char *name; const char *kind; const char *applicationTask; unsigned firstFrame; unsigned frameCount; } ComTask;");
            text.AppendLine("typedef struct { const char *name; int sending; unsigned userDefinedId; unsigned firstSignal; unsigned signalCount; } ComFrame;").AppendLine();

            var rows = signals.Select(Quote).ToList();
            AppendTable(text, "const char *const ComSignalNames[]", rows);
            rows.Clear();
            int first = 0;
            foreach (FrameInfo frame in frames)
            {
                rows.Add(string.Format("{{ {0}, {1}, {2}u, {3}u, {4}u }}", Quote(frame.Name), frame.Sending ? 1 : 0, frame.UserDefinedId, first, frame.Signals.Count));
                first += frame.Signals.Count;
            }
            AppendTable(text, "const ComFrame ComFrames[]", rows);
            rows.Clear();
            first = 0;
            foreach (TaskInfo task in tasks)
            {
                rows.Add(string.Format("{{ {0}, {1}, {2}, {3}u, {4}u }}", Quote(task.Name), Quote(task.Kind), task.ApplicationTask == null ? "0" : Quote(task.ApplicationTask), first, task.Frames.Count));
                first += task.Frames.Count;
            }
            AppendTable(text, "const ComTask ComTasks[]", rows);
        }

        /// <summary>C has no empty arrays, so an empty table holds one zero entry (its count says 0).</summary>
        private static void AppendTable(StringBuilder text, string declaration, IList<string> rows)
        {
            text.AppendLine(declaration + " =").AppendLine("{");
            text.AppendLine(rows.Count == 0 ? "   { 0 }" : "   " + string.Join("," + Environment.NewLine + "   ", rows));
            text.AppendLine("};").AppendLine();
        }
    }

    /// <summary>Writes {ProjectName}.trc: a group per task holding a group per frame holding its signal variables.</summary>
    public class TRCFileGenerator : ConfigurationFileGenerator
    {
        public TRCFileGenerator(IBusDataAccessSupporter bdas, SendMessage sendMessage) : base("TRCFileGenerator", bdas, sendMessage)
        {
            Settings.Add("UsePhysicalDataType", false, true);
            Settings.Add("GenerateDataTypeSuffix", false, true);
        }

        protected override string FileName => ProjectName + ".trc";

        protected override void Write(StringBuilder text, IList<TaskInfo> tasks)
        {
            string suffix = Get<bool>("GenerateDataTypeSuffix") ? (Get<bool>("UsePhysicalDataType") ? "_phys" : "_raw") : "";
            text.AppendLine("-- " + FileName + ": variables of the FlexRay configuration " + ProjectName);
            text.AppendLine("-- Written by the " + Id + "; changes are lost on the next generation.");
            foreach (TaskInfo task in tasks)
            {
                text.AppendLine("group " + Quote(task.Name) + " -- " + task.Kind + " task");
                foreach (FrameInfo frame in task.Frames)
                {
                    text.AppendLine("   group " + Quote(frame.Name) + (frame.Sending ? " -- sent" : " -- received"));
                    frame.Signals.ForEach(s => text.AppendLine("      " + Quote(s + suffix)));
                    text.AppendLine("   endgroup");
                }
                text.AppendLine("endgroup");
            }
        }
    }

    /// <summary>Holds and runs the generators; as a project component it saves and restores their configurable settings.</summary>
    public class CodeGeneratorsManager : ChangableProjectComponentBase, IGeneratorsMananager, IChangableProjectComponent
    {
        private readonly List<ConfigurationFileGenerator> m_Generators;
        private readonly IBusDataAccessSupporter m_Bdas;
        private readonly SendMessage m_SendMessage;

        public CodeGeneratorsManager(IBusDataAccessSupporter bdas, SendMessage sendMessage)
        {
            m_Bdas = bdas;
            m_SendMessage = sendMessage;
            m_Generators = new List<ConfigurationFileGenerator> { new ComCodeGenerator(bdas, sendMessage), new TRCFileGenerator(bdas, sendMessage) };
        }

        public IList<IGenerator> GetGenerators() => m_Generators.ToList<IGenerator>();

        public IGenerator GetGenerator(string id) => m_Generators.FirstOrDefault(g => g.Id == id);

        /// <summary>While unset, the folder Work in TORNETEC_ROOT or else in the user's documents.</summary>
        public string AbsoluteGenerationPath
        {
            get
            {
                string path = (string)m_Generators[0].GetGeneratorSettings().GetParameter("AbsolutePath").Value;
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetEnvironmentVariable("TORNETEC_ROOT") ?? Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Work");
                    SetAbsolutePath(path);
                }
                return path;
            }
            set
            {
                if (value == null || value.IndexOfAny(Path.GetInvalidPathChars()) >= 0
                    || value.Split(Path.DirectorySeparatorChar).Skip(1).Any(part => part.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0))
                {
                    throw new WarningException("The path is invalid.");
                }
                if (!Path.IsPathRooted(value))
                {
                    throw new WarningException("The value is not an absolute path.");
                }
                if (value != AbsoluteGenerationPath)
                {
                    SetAbsolutePath(value);
                    IsChanged = true;
                }
            }
        }

        private void SetAbsolutePath(string path) => m_Generators.ForEach(g => g.GetGeneratorSettings().GetParameter("AbsolutePath").Value = path);

        public void GenerateCode(string frameIdFilePath)
        {
            Send(MessageIDList.GENMANIF_TaskAnnouncementStartingCodeGeneration, MessagePriority.Information);
            var frameIds = new Dictionary<string, uint>();
            if (!string.IsNullOrEmpty(frameIdFilePath) && !LoadFrameIds(frameIdFilePath, frameIds))
            {
                Send(MessageIDList.UIMANIF_Error_CodeGenerationAbortedBeingDueToErrors, MessagePriority.Error);
                return;
            }
            else
            {
                var frameNames = new HashSet<string>(ConfigurationFileGenerator.ReadTasks(m_Bdas).SelectMany(t => t.Frames).Select(f => f.Name));
                foreach (string name in frameIds.Keys.Where(n => !frameNames.Contains(n)))
                {
                    Send(MessageIDList.GUIMANIF_Warning_FrameNameOfIdIsNotAssignedToAnyHilFrameName, MessagePriority.Warning, name);
                }
                bool incomplete = false;
                foreach (ConfigurationFileGenerator generator in m_Generators)
                {
                    generator.FrameIds = frameIds;
                    try
                    {
                        generator.GenerateCode();
                    }
                    catch (IncompletedCodeGenerationException)
                    {
                        incomplete = true;
                    }
                }
                if (incomplete)
                {
                    Send(MessageIDList.UIMANIF_Error_CodeGenerationAbortedBeingDueToErrors, MessagePriority.Error);
                    return;
                }
            }
            Send(MessageIDList.GENMANIF_TaskAnnouncementFinishedCodeGenerationResultSuccessfull, MessagePriority.Information);
        }

        /// <summary>Reads &lt;frame-config&gt;&lt;frames&gt;&lt;frame&gt;&lt;name/&gt;&lt;id/&gt;... ; a later entry for a name wins.</summary>
        private bool LoadFrameIds(string path, IDictionary<string, uint> frameIds)
        {
            Send(MessageIDList.GUIMANIF_BeginLoadingFrameConfigurationFile, MessagePriority.Information, path);
            try
            {
                var document = new XmlDocument { XmlResolver = null };
                document.Load(path);
                if (document.DocumentElement.LocalName != "frame-config")
                {
                    throw new XmlException("The element \"frame-config\" is missing.");
                }
                foreach (XmlElement frame in document.DocumentElement.GetElementsByTagName("frame"))
                {
                    XmlNode name = frame["name"], id = frame["id"];
                    if (name == null || id == null)
                    {
                        throw new XmlException("A frame lacks its name or id.");
                    }
                    frameIds[name.InnerText.Trim()] = XmlConvert.ToUInt32(id.InnerText.Trim());
                }
                return true;
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is DirectoryNotFoundException)
            {
                Send(MessageIDList.GUIMANIF_Error_FileDoesNotExist, MessagePriority.Error, path);
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is System.Security.SecurityException || ex is ArgumentException || ex is NotSupportedException)
            {
                Send(MessageIDList.GUIMANIF_Error_FileNameIsInvalid, MessagePriority.Error, path);
            }
            catch (Exception ex) when (ex is XmlException || ex is FormatException || ex is OverflowException)
            {
                Send(MessageIDList.GUIMANIF_Error_FrameConfigCorruptedOrWrongFormat, MessagePriority.Error, ex.Message);
            }
            catch (IOException ex)
            {
                Send(MessageIDList.GUIMANIF_Error_FileCorruptedOrWrongFormat, MessagePriority.Error, ex.Message);
            }
            finally
            {
                Send(MessageIDList.GUIMANIF_EndLoadingFrameConfigurationFile, MessagePriority.Information, path);
            }
            return false;
        }

        private void Send(MessageIDList id, MessagePriority priority, params object[] parameters) => m_SendMessage?.Invoke(id, priority, this, parameters);

        /// <summary>Generator id → (setting name → value) of the configurable settings.</summary>
        public object DataObject
        {
            get
            {
                return m_Generators.ToDictionary(g => g.Id, g => (object)g.GetGeneratorSettings().GetParameters()
                    .Where(p => p.Value.Configurable).ToDictionary(p => p.Key, p => p.Value.Value));
            }
            set
            {
                if (!(value is Dictionary<string, object> data))
                {
                    throw new ArgumentException("The generator settings cannot be read.");
                }
                ClearDataStructure();
                foreach (IGenerator generator in m_Generators)
                {
                    if (data.TryGetValue(generator.Id, out object stored) && stored is Dictionary<string, object> settings)
                    {
                        foreach (var setting in settings)
                        {
                            if (generator.GetGeneratorSettings().GetParameters().TryGetValue(setting.Key, out IGeneratorParameter parameter)
                                && parameter.Configurable && parameter.Type.IsInstanceOfType(setting.Value))
                            {
                                parameter.Value = setting.Value;
                            }
                        }
                    }
                }
            }
        }

        public void ClearDataStructure()
        {
            foreach (IGenerator generator in m_Generators)
            {
                foreach (GeneratorParameter parameter in generator.GetGeneratorSettings().GetParameters().Values)
                {
                    parameter.Value = parameter.DefaultValue;
                }
            }
            IsChanged = false;
        }
    }
}
