// Stand-in for the matrix file handler of the FlexRay configuration manager: imports a FIBEX file into
// the K-matrix store (after a schema validation when asked for), keeps the imported state and the file
// names, tells the file dialog about a file (format, version, time, whether a schema is at hand) and, as
// a project component, keeps the matrix file path in the project (relative to the project file when the
// project settings ask for it) and reads the file again on load.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.ProjectManager.Interfaces;

namespace torneTec.FlexRayMM.FlexRayConfigurationManager
{
    public class KMatrixFileInformation : IKMatrixFileInformation
    {
        public DateTime FileModificationTime { get; set; }
        public EKMatrixFileSupportInfo FileSupportInfo { get; set; }
        public bool SchemaValidationSupportInfo { get; set; }
        public string FileFormat { get; set; }
        public string FileVersion { get; set; }
    }

    public class KMatrixHandler : ChangableProjectComponentBase, IKMatrixHandler, IChangableProjectComponent
    {
        private const string XsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";
        private readonly FlexRayConfigurationManager m_Manager;
        private readonly IKMatrixData m_KMatrix;
        private readonly SendMessage m_SendMessage;
        private GetFIBEXFileName m_GetKMatrixFileName;
        private bool m_Imported;

        public KMatrixHandler(FlexRayConfigurationManager manager, IKMatrixData kMatrix, SendMessage sendMessage)
        {
            m_Manager = manager;
            m_KMatrix = kMatrix;
            m_SendMessage = sendMessage;
        }

        public event PropertyChangedEventHandler KMatrixFileImportedChangedEvent;

        /// <summary>Whether a matrix file is imported; each import and clear raises the event, so the views read the K-matrix again.</summary>
        public bool KMatrixFileImported
        {
            get { return m_Imported; }
            private set
            {
                m_Imported = value;
                KMatrixFileImportedChangedEvent?.Invoke(this, new PropertyChangedEventArgs(nameof(KMatrixFileImported)));
            }
        }

        public string KMatrixFileName { get; set; }

        /// <summary>The file the K-matrix was read from (empty when none is).</summary>
        public string ImportedKMatrixFilePathName
            => m_KMatrix.Store.OfKind("Root").Select(r => r.Get("ECUNetworkFileName") as string).FirstOrDefault() ?? string.Empty;

        public string ProjectPath { get; set; }

        public GetFIBEXFileName GetKMatrixFileName { set { m_GetKMatrixFileName = value; } }

        /// <summary>Imports the file, looks for hardware that fits it and builds the configuration for it.</summary>
        public bool ImportKMatrixFile(string fileName, IHardwareConfigurationHelper hardware)
        {
            if (!Read(fileName))
            {
                return false;
            }
            if (hardware != null && !((HardwareConfigurationHelper)hardware).SearchAndSetFirstCompatibleHardware())
            {
                m_SendMessage?.Invoke(MessageIDList.FEX2_PF_DIFFERENT_TIMING_COMPARED_TO_HW, MessagePriority.Error, this, fileName);
                ClearDataStructure();
                return false;
            }
            m_Manager?.RefreshAfterECUNetworkRead();
            KMatrixFileImported = true;
            IsChanged = true;
            return true;
        }

        /// <summary>Reads the file into the K-matrix alone (project load, matrix update).</summary>
        public bool ReadKMatrixFile(string fileName)
        {
            if (!Read(fileName))
            {
                return false;
            }
            KMatrixFileImported = true;
            return true;
        }

        /// <summary>
        /// Reads the file into the K-matrix, validating it first when schema validation is on; a file that fails
        /// before the reading starts (not valid, no FIBEX) leaves the K-matrix as it was, one that fails while being read empties it.
        /// </summary>
        private bool Read(string fileName)
        {
            bool reading = false;
            try
            {
                if (m_Manager != null && m_Manager.SchemaValidation && !Validate(fileName))
                {
                    return false;
                }
                XDocument doc = XDocument.Load(fileName);
                if (doc.Root.Name.LocalName != "FIBEX")
                {
                    throw new XmlException("The root element is " + doc.Root.Name.LocalName + ", not FIBEX.");
                }
                reading = true;
                FibexReader.Read(doc, fileName, m_KMatrix.Store);
                KMatrixFileName = fileName;
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                m_SendMessage?.Invoke(MessageIDList.ERR_FILEACCESS_FAILED, MessagePriority.Error, this, fileName, ex.Message);
            }
            catch (Exception ex) when (ex is XmlException || ex is XmlSchemaException || ex is FormatException || ex is OverflowException)
            {
                m_SendMessage?.Invoke(MessageIDList.GUIMANIF_Error_FileCorruptedOrWrongFormat, MessagePriority.Error, this, fileName, ex.Message);
            }
            if (reading)
            {
                ClearDataStructure();
            }
            return false;
        }

        public IKMatrixFileInformation GetFileInfo(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return null;
            }
            var info = new KMatrixFileInformation { FileModificationTime = File.GetLastWriteTime(filePath), FileSupportInfo = EKMatrixFileSupportInfo.fsi_NonSupportedFileFormat };
            try
            {
                XElement root = ReadRoot(filePath);
                info.FileFormat = root.Name.LocalName;
                info.FileVersion = FibexReader.Attr(root, "VERSION") ?? string.Empty;
                info.SchemaValidationSupportInfo = FindSchemas(root, filePath).Any();
                if (info.FileFormat == "FIBEX")
                {
                    // The reader follows the FIBEX 2.x/3.x layout.
                    bool knownVersion = info.FileVersion.StartsWith("2.") || info.FileVersion.StartsWith("3.");
                    info.FileSupportInfo = knownVersion ? EKMatrixFileSupportInfo.fsi_SupportedFile : EKMatrixFileSupportInfo.fsi_NonSupportedFileVersion;
                }
            }
            catch (Exception ex) when (ex is XmlException || ex is IOException || ex is UnauthorizedAccessException)
            {
                info.FileFormat = string.Empty;
                info.FileVersion = string.Empty;
            }
            return info;
        }

        /// <summary>Validates the file against the schemas its schemaLocation names, where they are found beside the file; reports what it finds.</summary>
        private bool Validate(string fileName)
        {
            List<string> schemas = FindSchemas(ReadRoot(fileName), fileName).ToList();
            if (schemas.Count == 0)
            {
                m_SendMessage?.Invoke(MessageIDList.ERR_XMLError, MessagePriority.Warning, this, fileName, "No schema of the file was found beside it; the file was not validated.");
                return true;
            }
            var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema };
            settings.Schemas.XmlResolver = new XmlUrlResolver();
            foreach (string schema in schemas)
            {
                settings.Schemas.Add(null, schema);
            }
            int errors = 0;
            settings.ValidationEventHandler += (sender, e) =>
            {
                if (e.Severity == XmlSeverityType.Error)
                {
                    errors++;
                    m_SendMessage?.Invoke(MessageIDList.ERR_XMLError, MessagePriority.Error, this, fileName, string.Format("line {0}: {1}", e.Exception?.LineNumber, e.Message));
                }
            };
            using (XmlReader reader = XmlReader.Create(fileName, settings))
            {
                while (reader.Read())
                {
                }
            }
            return errors == 0;
        }

        /// <summary>The local schema files the root's xsi:schemaLocation / noNamespaceSchemaLocation name (looked for by name beside the file).</summary>
        private static IEnumerable<string> FindSchemas(XElement root, string filePath)
        {
            string[] pairs = (FibexReader.Attr(root, "schemaLocation") ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            IEnumerable<string> locations = pairs.Where((s, i) => i % 2 == 1);
            string noNamespace = (string)root.Attribute(XName.Get("noNamespaceSchemaLocation", XsiNamespace));
            if (noNamespace != null)
            {
                locations = locations.Concat(new[] { noNamespace });
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            return locations.Select(l => Path.Combine(dir, Uri.TryCreate(l, UriKind.Absolute, out Uri uri) ? Path.GetFileName(uri.LocalPath) : l))
                .Where(File.Exists).ToList();
        }

        private static XElement ReadRoot(string filePath)
        {
            using (XmlReader reader = XmlReader.Create(filePath))
            {
                reader.MoveToContent();
                var root = new XElement(XName.Get(reader.LocalName, reader.NamespaceURI));
                while (reader.MoveToNextAttribute())
                {
                    root.SetAttributeValue(XName.Get(reader.LocalName, reader.NamespaceURI), reader.Value);
                }
                return root;
            }
        }

        #region IProjectComponent

        /// <summary>
        /// The matrix file path kept in the project, relative to the project's folder when the project settings ask for it;
        /// setting it (project load) reads the file again, asking for it when it is missing.
        /// </summary>
        public object DataObject
        {
            get { return KMatrixFileImported ? TransformPath(KMatrixFileName, RelativePath) : null; }
            set
            {
                string fileName = TransformPath(value as string, false);
                if (fileName == null)
                {
                    ClearDataStructure();
                    return;
                }
                if (!File.Exists(fileName))
                {
                    fileName = m_GetKMatrixFileName?.Invoke();
                }
                if (fileName == null || !ReadKMatrixFile(fileName))
                {
                    throw new ArgumentException("The matrix file of the project could not be read: " + value);
                }
            }
        }

        private bool RelativePath => m_Manager?.BusCfg.OfKind("ProjectSettings").FirstOrDefault()?.Get<bool>("SaveRelativeCommunicationClusterPath") ?? false;

        private string TransformPath(string path, bool relative)
            => m_Manager == null || ProjectPath == null ? path : m_Manager.GetPathHelper().TransformPath(path, Path.GetDirectoryName(ProjectPath), relative, out _);

        public void ClearDataStructure()
        {
            m_KMatrix.Store.Clear();
            KMatrixFileImported = false;
        }

        #endregion
    }
}
