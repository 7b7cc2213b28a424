/*
 * Keeps CRC-related settings (a list of named, indexed algorithm definitions plus three paths,
 * each with a flag for storing it relative) and saves or loads them as one "crc-data" XML
 * document. Write builds the document from the fields and AlgorithmDefinitionList.ToXmlElement.
 * Read validates the stream against a schema, then AlgorithmDefinitionList.FromXmlElement refills
 * the list and the path fields are set. ListViewItemSorter orders list view rows by one column
 * after converting its text to a comparable type. PathHelper turns a path into a form relative to
 * a base directory, or into an absolute normalized path.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Windows.Forms;
using System.Xml.Schema;

#endregion

namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    /// <summary>
    /// Holds the algorithm list and the three paths; the path strings never hold null, because the
    /// constructor starts them at String.Empty and each setter turns null into String.Empty.
    /// </summary>
    public class CRCDataStructure
    {
        AlgorithmDefinitionList algorithmsDefinitions;
        String crcHeaderFilePath;
        String includePath;
        String frameIdFilePath;
        Boolean crcHeaderFilePathRelative;        
        Boolean includePathRelative;
        Boolean frameIdFilePathRelative;

        public CRCDataStructure()
        {
            algorithmsDefinitions = new AlgorithmDefinitionList();
            crcHeaderFilePath = String.Empty;
            includePath = String.Empty;
            frameIdFilePath = String.Empty;
            crcHeaderFilePathRelative = true;
            includePathRelative = true;
            frameIdFilePathRelative = true;
        }

        /// <summary>
        /// Only a getter is offered: callers change the list in place, and Read refills this same
        /// instance rather than replacing it, so references taken before a Read see the loaded
        /// entries.
        /// </summary>
        public AlgorithmDefinitionList AlgorithmDefinitions
        {
            get
            {
                return algorithmsDefinitions;
            }
        }
        public String CrcHeaderFilePath
        {
            get
            { return crcHeaderFilePath; }
            set { crcHeaderFilePath = value == null ? String.Empty : value; }
        }
        public String IncludePath
        {
            get { return includePath; }
            set { includePath = value == null ? String.Empty : value; }
        }
        public String FrameIdFilePath
        {
            get { return frameIdFilePath; }
            set { frameIdFilePath = value == null ? String.Empty : value; }
        }
        public Boolean IsCrcHeaderFilePathRelativeIfPossible
        {
            get { return crcHeaderFilePathRelative; }
            set { crcHeaderFilePathRelative = value; }
        }
        public Boolean IsIncludePathRelativeIfPossible
        {
            get { return includePathRelative; }
            set { includePathRelative = value; }
        }
        public Boolean IsFrameIdFilePathRelativeIfPossible
        {
            get { return frameIdFilePathRelative; }
            set { frameIdFilePathRelative = value; }
        }

        /// <summary>
        /// Writes a "crc-data" root holding "algorithms" and then the three path elements in a
        /// fixed order; each path element carries its flag as a "relative" attribute, which
        /// XmlConvert writes as "true" or "false", and the path as its text.
        /// </summary>
        public void Write(Stream stream)
        {
            XmlDocument xmlDocument;
            XmlElement xmlElement;
            XmlElement algorithmsXmlElement;
            XmlElement crcFilePathXmlElement;
            XmlElement includePathXmlElement;
            XmlElement frameIdfilePath;

            xmlDocument = new XmlDocument();
            xmlElement = xmlDocument.CreateElement("crc-data");
            xmlDocument.AppendChild(xmlElement);

            //algorithms
            algorithmsXmlElement = xmlDocument.CreateElement("algorithms");
            algorithmsDefinitions.ToXmlElement(algorithmsXmlElement);
            xmlElement.AppendChild(algorithmsXmlElement);

            //crc_head_file
            crcFilePathXmlElement = xmlDocument.CreateElement("crc-file-path");            
            crcFilePathXmlElement.SetAttribute("relative", XmlConvert.ToString(crcHeaderFilePathRelative));
            crcFilePathXmlElement.AppendChild(xmlDocument.CreateTextNode(crcHeaderFilePath));
            xmlElement.AppendChild(crcFilePathXmlElement);

            //include path
            includePathXmlElement = xmlDocument.CreateElement("include-path");            
            includePathXmlElement.SetAttribute("relative", XmlConvert.ToString(includePathRelative));
            includePathXmlElement.AppendChild(xmlDocument.CreateTextNode(includePath));
            xmlElement.AppendChild(includePathXmlElement);

            //frame id file
            frameIdfilePath = xmlDocument.CreateElement("frame-id-file-path");
            frameIdfilePath.SetAttribute("relative", XmlConvert.ToString(frameIdFilePathRelative));
            frameIdfilePath.AppendChild(xmlDocument.CreateTextNode(frameIdFilePath));
            xmlElement.AppendChild(frameIdfilePath);

            xmlDocument.Save(stream);
        }

        public void Read(Stream stream)
        {
            XmlDocument xmlDocument;
            XmlElement xmlElement;
            XmlElement algorithmsXmlElement;
            XmlElement crcFilePathXmlElement;
            XmlElement includePathXmlElement;
            XmlElement frameIdFilePathXmlElement;
            XmlText xmlText;            

            xmlDocument = new XmlDocument();
            // With no resolver, loading does not fetch external entities or DTDs referenced by the
            // document.
            xmlDocument.XmlResolver = null;

            // The schema comes from the text in Strings.crc_data; Validate with a null handler
            // throws XmlSchemaValidationException on the first schema error, so everything after
            // it works on a document that passed the schema.
            xmlDocument.Schemas.Add(XmlSchema.Read(new StringReader(Strings.crc_data), null));
            xmlDocument.Load(stream);
            xmlDocument.Validate(null);

            // The node list indexer yields null when no element matches, which the check below
            // turns into a validation exception.
            xmlElement = xmlDocument.GetElementsByTagName("crc-data")[0] as XmlElement;

            if (xmlElement == null)
            {
                throw new XmlSchemaValidationException("The element \"crc-data\" dosn't exist in target namespace.");
            }

            algorithmsXmlElement = xmlElement.GetElementsByTagName("algorithms")[0] as XmlElement;
            algorithmsDefinitions.FromXmlElement(algorithmsXmlElement);

            crcFilePathXmlElement = xmlElement.GetElementsByTagName("crc-file-path")[0] as XmlElement;
            // XmlConvert.ToBoolean accepts "true", "false", "1" and "0"; any other text throws
            // FormatException.
            crcHeaderFilePathRelative = XmlConvert.ToBoolean(crcFilePathXmlElement.GetAttribute("relative"));            
            // Only a text first child is used; an empty element has no child, so the setter is
            // skipped and the path keeps whatever value it had before Read.
            xmlText = crcFilePathXmlElement.FirstChild as XmlText;

            if (xmlText != null)
            {
                CrcHeaderFilePath = xmlText.Value;
            }

            includePathXmlElement = xmlElement.GetElementsByTagName("include-path")[0] as XmlElement;
            includePathRelative = XmlConvert.ToBoolean(includePathXmlElement.GetAttribute("relative"));            
            xmlText = includePathXmlElement.FirstChild as XmlText;

            if (xmlText != null)
            {
                IncludePath = xmlText.Value;
            }

            // Alone among the child elements this one is checked for null, so documents without it
            // still load, with the frame id path set to empty and its flag to true.
            frameIdFilePathXmlElement = xmlElement.GetElementsByTagName("frame-id-file-path")[0] as XmlElement;
            if (frameIdFilePathXmlElement != null)
            {
                frameIdFilePathRelative = XmlConvert.ToBoolean(frameIdFilePathXmlElement.GetAttribute("relative"));
                xmlText = frameIdFilePathXmlElement.FirstChild as XmlText;
                if (xmlText != null)
                {
                    FrameIdFilePath = xmlText.Value;
                }
            }
            else
            {
                //patch compatibility with older versions
                frameIdFilePathRelative = true;
                FrameIdFilePath = string.Empty;
            }
        }
    }

    /// <summary>
    /// Indexes algorithm definitions both by name and by index, keeping two dictionaries in step so
    /// both lookups are direct and both keys stay unique; Count and enumeration use the index
    /// dictionary.
    /// </summary>
    public class AlgorithmDefinitionList : IEnumerable<IAlgorithmDefinition>
    {
        IDictionary<string, IAlgorithmDefinition> nameToAlgorithmDefinitions;
        IDictionary<int, IAlgorithmDefinition> indexToAlgorithmDefinitions;

        public AlgorithmDefinitionList()
        {
            this.nameToAlgorithmDefinitions = new Dictionary<string, IAlgorithmDefinition>();
            this.indexToAlgorithmDefinitions = new Dictionary<int, IAlgorithmDefinition>();
        }

        /// <summary>
        /// Both indexers throw KeyNotFoundException for an absent key; Contains tests first.
        /// </summary>
        public IAlgorithmDefinition this[int index]
        {
            get { return indexToAlgorithmDefinitions[index]; }
        }

        public IAlgorithmDefinition this[string name]
        {
            get { return nameToAlgorithmDefinitions[name]; }
        }

        public void Clear()
        {
            indexToAlgorithmDefinitions.Clear();
            nameToAlgorithmDefinitions.Clear();
        }

        /// <summary>
        /// Entries added here always start with IsUsed false; a null or blank name is rejected by
        /// the AlgorithmDefinition constructor before the duplicate checks run.
        /// </summary>
        public void Add(string name, int index)
        {
            Add(new AlgorithmDefinition(name, index, false));
        }
        
        private void Add(IAlgorithmDefinition algorithmDefinition)
        {
            // Both keys are checked before either dictionary is written, so a rejected entry
            // leaves the two dictionaries matching; with CRC16 at index 1 present, adding CRC32 at
            // index 1 throws and CRC32 is not stored by name either.
            if (indexToAlgorithmDefinitions.ContainsKey(algorithmDefinition.Index))
            {
                throw new ArgumentException("An IAlgorithmDefinition with the same index already exists.", "index");
            }
            // Names use the default string comparer, so case matters: "crc" and "CRC" count as
            // different names.
            if (nameToAlgorithmDefinitions.ContainsKey(algorithmDefinition.Name))
            {
                throw new ArgumentException("An IAlgorithmDefinition with the same name already exists.", "name");
            }
            this.indexToAlgorithmDefinitions.Add(algorithmDefinition.Index, algorithmDefinition);
            this.nameToAlgorithmDefinitions.Add(algorithmDefinition.Name, algorithmDefinition);
        }

        public bool Contains(int index)
        {
            return this.indexToAlgorithmDefinitions.ContainsKey(index);
        }

        public bool Contains(string name)
        {
            return this.nameToAlgorithmDefinitions.ContainsKey(name);
        }

        public int Count
        {
            get{ return indexToAlgorithmDefinitions.Count;}
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return indexToAlgorithmDefinitions.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable<IAlgorithmDefinition> Members

        /// <summary>
        /// Enumeration follows the index dictionary's own order, which is not guaranteed to follow
        /// the index values.
        /// </summary>
        IEnumerator<IAlgorithmDefinition> IEnumerable<IAlgorithmDefinition>.GetEnumerator()
        {
            return indexToAlgorithmDefinitions.Values.GetEnumerator();
        }

        #endregion
        
        /// <summary>
        /// It is the only entry type the list creates, which lets ToXmlElement cast each enumerated
        /// entry back to it.
        /// </summary>
        [DebuggerDisplay("{name}, {index}, {isUsed}")]
        private class AlgorithmDefinition : IAlgorithmDefinition
        {
            String name;
            int index;
            Boolean isUsed;

            /// <summary>
            /// The name needs at least one non-whitespace character: null throws
            /// ArgumentNullException, while "" or "  " throw ArgumentException.
            /// </summary>
            public AlgorithmDefinition(string name, int index, bool isUsed)
            {
                if (name == null)
                {
                    throw new ArgumentNullException("name");
                }
                if (name.Trim().Length == 0)
                {
                    throw new ArgumentException("The string contains whitespaces or is empty.", "name");
                }
                this.name = name;
                this.index = index;
                this.isUsed = isUsed;
            }

            public string Name
            {
                get { return name; }
            }
            public int Index
            {
                get { return index; }
            }
            public bool IsUsed
            {
                get { return isUsed; }
                set { isUsed = value; }
            }
        
            /// <summary>
            /// Writes the index as an "index" attribute and the name as a child "name" element;
            /// IsUsed is not written, so entries read back always have IsUsed false.
            /// </summary>
            public void ToXmlElement(XmlElement xmlElement)
            {
                XmlElement nameElement;

                xmlElement.SetAttribute("index", XmlConvert.ToString(index));

                nameElement = xmlElement.OwnerDocument.CreateElement("name");
                nameElement.AppendChild(xmlElement.OwnerDocument.CreateTextNode(name));
                xmlElement.AppendChild(nameElement);
            }

            /// <summary>
            /// Overwrites both index and name from the element; XmlConvert.ToInt32 throws on a
            /// missing or non-numeric "index" attribute, and the name is the first child node of
            /// the first "name" descendant.
            /// </summary>
            public void FromXmlElement(XmlElement xmlElement)
            {
                XmlElement nameElement;

                index = XmlConvert.ToInt32(xmlElement.GetAttribute("index"));

                nameElement = xmlElement.GetElementsByTagName("name")[0] as XmlElement;
                name = (nameElement.ChildNodes[0] as XmlText).Value;
            }      
        }

        /// <summary>
        /// Appends one "algorithm" child per entry in enumeration order; children already in the
        /// element stay.
        /// </summary>
        public void ToXmlElement(XmlElement xmlElement)
        {
            XmlElement algorithmElement;
            foreach (IAlgorithmDefinition algDef in this)
            {
                algorithmElement = xmlElement.OwnerDocument.CreateElement("algorithm");
                ((AlgorithmDefinition)algDef).ToXmlElement(algorithmElement);
                xmlElement.AppendChild(algorithmElement);
            }
        }

        /// <summary>
        /// Clears the list first, then adds one entry per "algorithm" descendant; a duplicate index
        /// or name makes Add throw partway, leaving only the entries read before it.
        /// </summary>
        public void FromXmlElement(XmlElement xmlElement)
        {
            AlgorithmDefinition algorithmDefinition;
            Clear();
            foreach (XmlElement algorithmElement in xmlElement.GetElementsByTagName("algorithm"))
            {
                algorithmDefinition = new AlgorithmDefinition("Test", 0, false);
                algorithmDefinition.FromXmlElement(algorithmElement);
                Add(algorithmDefinition);
            }
        }
    }

    /// <summary>
    /// Compares two ListViewItems by one sub-item column, converting its text first; with
    /// int.Parse, "9" sorts before "10", whereas plain text order puts "10" first.
    /// </summary>
    public class ListViewItemSorter<T>
        : IComparer
        where T : IComparable
    {
        int subItemIndex;
        Converter<String, T> Convert;

        public ListViewItemSorter(int subItemIndex, Converter<string, T> convert)
        {
            this.subItemIndex = subItemIndex;
            Convert = convert;
        }

        public int Compare(object x, object y)
        {
            ListViewItem item1;
            ListViewItem item2;
            ListViewItem.ListViewSubItem subItem1;
            ListViewItem.ListViewSubItem subItem2;
            T typedValue1;
            T typedValue2;


            item1 = x as ListViewItem;
            item2 = y as ListViewItem;

            // Items that are not ListViewItems, or lack the column, compare as equal to anything;
            // a converter that throws on a cell's text throws out of Compare.
            if ((item1 != null) && (item2 != null) && (item1.SubItems.Count > subItemIndex) && (item2.SubItems.Count > subItemIndex))
            {
                subItem1 = item1.SubItems[subItemIndex];
                subItem2 = item2.SubItems[subItemIndex];
                typedValue1 = Convert(subItem1.Text);
                typedValue2 = Convert(subItem2.Text);

                return typedValue1.CompareTo(typedValue2);
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Splits paths only on Path.DirectorySeparatorChar, so '/' stays inside a segment.
    /// </summary>
    static class PathHelper
    {
        /// <summary>
        /// Invalid paths come back unchanged. Otherwise toRelative makes the path relative to
        /// absolutePathPart where the roots match, and the other branch combines and normalizes;
        /// Path.Combine returns a rooted path as is, and two unrooted parts give an unrooted result
        /// that NormalizePath rejects with ArgumentException.
        /// </summary>
        public static String TransformPath(String path, String absolutePathPart, Boolean toRelative)
        {
            if (IsPathValid(path))
            {
                if (toRelative)
                {
                    return GetRelativePathIfPossible(path, absolutePathPart);
                }
                else
                {
                    return NormalizePath(Path.Combine(absolutePathPart, path));
                }
            }
            else
            {
                return path;
            }
        }

        /// <summary>
        /// Valid means not blank, no invalid path characters and no '?' or '*'; a rooted path also
        /// needs its root, such as a drive, to exist, while a relative path is accepted without
        /// touching the disk.
        /// </summary>
        private static Boolean IsPathValid(string path)
        {
            if (!String.IsNullOrEmpty(path) && !String.IsNullOrEmpty(path.Trim()) && (path.IndexOfAny(Path.GetInvalidPathChars()) == -1) && (path.IndexOfAny(new char[] { '?', '*' }) == -1))
            {
                if (Path.IsPathRooted(path))
                {
                    return Directory.Exists(Path.GetPathRoot(path));
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        private static String GetRelativePathIfPossible(String path, String absolutePath)
        {
            string[] pathParts;
            string[] absolutePathParts;
            int matchingPartLength;
            int addionalSteps;

            // Differing roots, compared ignoring case, leave the path as it is; a relative path
            // has an empty root, so against an absolute base it is also returned unchanged.
            if (!String.IsNullOrEmpty(path) && !String.IsNullOrEmpty(absolutePath) && Path.GetPathRoot(path).Equals(Path.GetPathRoot(absolutePath), StringComparison.OrdinalIgnoreCase))
            {
                pathParts = NormalizePath(path).Split(Path.DirectorySeparatorChar);               
                absolutePathParts = NormalizePath(absolutePath).Split(Path.DirectorySeparatorChar);              

                addionalSteps = 0;
                matchingPartLength = 0;

                // Each matching base part adds its length plus one separator to
                // matchingPartLength; the first mismatch sets addionalSteps to the number of base
                // parts left, each needing one "..".
                for (int counter = 0; counter < absolutePathParts.Length; counter++)
                {
                    if ((counter < pathParts.Length) && pathParts[counter].Equals(absolutePathParts[counter], StringComparison.OrdinalIgnoreCase))
                    {
                        matchingPartLength += pathParts[counter].Length + 1;
                    }
                    else
                    {
                        addionalSteps = absolutePathParts.Length - counter;
                        break;
                    }
                }
                // Example: C:\proj\src\a.h against base C:\proj\out matches C: and proj for a
                // length of 8 and 1 step, giving ".\..\src\a.h"; against C:\proj it gives
                // ".\src\a.h". The offset is counted on normalized parts but cut from the raw
                // path, so the matching prefix must already be normalized.
                return "." + CreateString(@"\..", addionalSteps) + path.Substring(matchingPartLength - 1);
            }
            else
            {
                return path;
            }
        }

        /// <summary>
        /// Resolves "." and ".." segments and drops empty ones after any leading separators; ".." never pops the root, so
        /// "C:\..\x" becomes "C:\x". The result has no trailing separator.
        /// </summary>
        private static String NormalizePath(String path)
        {
            String[] strings;
            Stack<String> paths;            
            string[] tempPaths;

            if (!Path.IsPathRooted(path))
            {
                throw new ArgumentException("path is not rooted.");
            }

            strings = path.Split(Path.DirectorySeparatorChar);
            paths = new Stack<String>(strings.Length);

            foreach (String currentString in strings)
            {
                // Example: C:\a\.\b\..\c pushes C:, a and b, pops b, then pushes c, giving C:\a\c.
                if (currentString.Equals(".."))
                {
                    if (paths.Count > 1)
                    {
                        paths.Pop();
                    }
                }
                else
                {
                    if (!currentString.Equals(".") && !String.IsNullOrEmpty(currentString.Trim()))
                    {
                        paths.Push(currentString);
                    }
                }
            }

            {
                StringBuilder builder = new StringBuilder();

                // Stack.ToArray lists the top first, so the array is reversed to restore path
                // order.
                tempPaths = paths.ToArray();
                Array.Reverse(tempPaths);

                foreach (string part in tempPaths)
                {
                    if (builder.Length == 0)
                    {
                        builder.Append(part);
                    }
                    else
                    {
                        builder.AppendFormat(@"{0}{1}", Path.DirectorySeparatorChar, part);
                    }
                }

                // Leading separators become empty parts that were dropped, so they are cut from
                // the front of the input and put back; "\\server\share" keeps both.
                return path.Substring(0, path.Length - path.TrimStart(Path.DirectorySeparatorChar).Length) + builder.ToString();  
            }
        }

        /// <summary>
        /// A count of zero or less yields an empty string, which is what every fully matching base
        /// produces.
        /// </summary>
        private static String CreateString(String text, int count)
        {
            StringBuilder builder;

            builder = new StringBuilder();
            for (int counter = 0; counter < count; counter++)
            {
                builder.Append(text);
            }
            return builder.ToString();
        }
    }
}
