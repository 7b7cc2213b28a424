// Stand-in for the CRC helper of the FlexRay configuration manager: adds and deletes the CRC algorithm
// definitions of the CRC settings and writes the CRC settings to, and reads them from, a CRC settings
// file ("crc-data": the algorithms with index, name and use, and the three paths with their relative flags).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;

namespace torneTec.FlexRayMM.FlexRayConfigurationManager
{
    public class CRCHelper : ICRCHelper
    {
        private class Algorithm : IAlgorithm
        {
            public string Name { get; set; }
            public int ID { get; set; }
            public bool Used { get; set; }
        }

        private class CRCHoldingStructure : ICRCHoldingStructure
        {
            public string FrameIDPath { get; set; }
            public string HeaderPath { get; set; }
            public string IncludePath { get; set; }
            public bool IsFrameIDPathRelative { get; set; }
            public bool IsHeaderPathRelative { get; set; }
            public bool IsIncludePathRelative { get; set; }
            public IEnumerable<IAlgorithm> CRCAlgorithms { get; set; }
        }

        private static readonly string[][] s_Paths =
        {
            new[] { "crc-file-path", "CrcHeaderFilePath", "IsCrcHeaderFilePathRelativeIfPossible" },
            new[] { "include-path", "IncludePath", "IsIncludePathRelativeIfPossible" },
            new[] { "frame-id-file-path", "FrameIdFilePath", "IsFrameIdFilePathRelativeIfPossible" },
        };

        private readonly ParameterAccess m_ParameterAccess;

        public CRCHelper(ParameterAccess parameterAccess)
        {
            m_ParameterAccess = parameterAccess;
        }

        public IObjectBase CreateAlgorithmDefinition(string id, string name, int index, IObjectBase crcSettings, bool isUsed)
        {
            DataObject algorithm = ((DataObject)crcSettings).Store.Create("CrcAlgorithm", id, name);
            m_ParameterAccess.SetParameter(algorithm, new DataAccessor<string>("Name"), name);
            m_ParameterAccess.SetParameter(algorithm, new DataAccessor<int>("Index"), index);
            m_ParameterAccess.SetParameter(algorithm, new DataAccessor<bool>("IsUsed"), isUsed);
            DataStore.Link(crcSettings, algorithm);
            return algorithm;
        }

        /// <summary>Removes the algorithm; the parameter access marks the removal as a change.</summary>
        public void DeleteCrcAlgorithmDefinition(IObjectBase algorithm)
        {
            ((DataObject)algorithm).Store?.Remove(algorithm);
            m_ParameterAccess.OnChanged();
        }

        public void Write(Stream stream, IObjectBase crcSettings, IParameterAccess parameterAccess)
        {
            var root = new XElement("crc-data", new XElement("algorithms",
                ((DataObject)crcSettings).Linked("IsParentOfBusCfgCrcAlgorithm").Select(a => new XElement("algorithm",
                    new XAttribute("index", parameterAccess.GetParameter<int?, int>(a, new DataAccessor<int?>("Index"))),
                    new XAttribute("used", parameterAccess.GetParameter<bool?, bool>(a, new DataAccessor<bool?>("IsUsed"))),
                    new XElement("name", parameterAccess.GetParameter(a, new DataAccessor<string>("Name")))))));
            foreach (string[] path in s_Paths)
            {
                root.Add(new XElement(path[0], new XAttribute("relative", parameterAccess.GetParameter<bool?, bool>(crcSettings, new DataAccessor<bool?>(path[2]))),
                    parameterAccess.GetParameter(crcSettings, new DataAccessor<string>(path[1])) ?? string.Empty));
            }
            new XDocument(root).Save(stream);
        }

        public ICRCHoldingStructure ReadToStructure(Stream stream)
        {
            XElement root = XDocument.Load(stream).Root;
            if (root == null || root.Name != "crc-data" || root.Element("algorithms") == null)
            {
                throw new XmlSchemaValidationException("The element \"crc-data\" with its \"algorithms\" is missing.");
            }
            XElement[] paths = s_Paths.Select(p => root.Element(p[0]) ?? new XElement(p[0], new XAttribute("relative", true))).ToArray();
            return new CRCHoldingStructure
            {
                HeaderPath = paths[0].Value, IsHeaderPathRelative = Relative(paths[0]),
                IncludePath = paths[1].Value, IsIncludePathRelative = Relative(paths[1]),
                FrameIDPath = paths[2].Value, IsFrameIDPathRelative = Relative(paths[2]),
                CRCAlgorithms = root.Element("algorithms").Elements("algorithm").Select(a => new Algorithm
                {
                    ID = XmlConvert.ToInt32((string)a.Attribute("index")),
                    Name = (string)a.Element("name"),
                    Used = a.Attribute("used") != null && XmlConvert.ToBoolean((string)a.Attribute("used")),
                }).ToList(),
            };
        }

        private static bool Relative(XElement path) => XmlConvert.ToBoolean((string)path.Attribute("relative") ?? "true");
    }
}
