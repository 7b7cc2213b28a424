/*
 * Edits the CRC part of the project settings: a list of named CRC algorithms, each with an id and
 * a used flag, plus three file or folder paths, each paired with a "relative to generation path"
 * checkbox. The constructor fetches the CRC settings node and helpers, and Init loads the node's
 * values into the controls. After that, edits live only in the controls.
 * CopyDataFromGUIToCrcDataStructure writes them back when the parent dialog closes with Ok, on
 * export and from CreateAndInsertNewAlgorithmEntry. Import fills the controls from a file without
 * touching the node. After each change, button enablement and two error providers are recomputed,
 * and the parent's OK button is allowed only while neither path label shows an error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.InternalDesign.CRC_Configuration;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using System.IO;
using System.Xml.Schema;
using System.Xml;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using System.Globalization;
using TorneTec.Hbc.Data;
using torneTec.DataAccessHelpers;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls.ProjectSettings
{
    internal partial class CRC_Panel : UserControl
    {
        #region strom initialize

        /// <summary>
        /// Order matters here: controls must exist before anything touches them, and
        /// GenerationAbsolutePath and parent must be set before Init. Init transforms paths against
        /// the generation path and, through CopyDataFromCrcDataStructureToGUI, calls
        /// parent.SetOKButtonState.
        /// </summary>
        public CRC_Panel(ProjectSettingsDialog parentForm, ProjectComponentsContainer pcc, SendMessage sendMessage)
        {
            InitializeComponent();
            
            ConfigurationManager = pcc.FlexRayConfigurationManager;
            m_CRCHelper = ConfigurationManager.GetCRCHelper();
            m_PathHelper = ConfigurationManager.GetPathHelper();
            ParameterAccess = GlobalAccessor.ParameterAccess;
            ProjectSettings = GlobalAccessor.ProjectSettings;
            // The CRC settings node is the first child of the project settings node under this
            // relation; LINQ First throws InvalidOperationException if there is none.
            CrcDataStructure = GlobalAccessor.BDASHelper.BusCfgProjectSettings.Relations.IsParentOfBusCfgCrcSettings.Children(ProjectSettings).First();
            GenerationAbsolutePath = pcc.GeneratorsManager.AbsoluteGenerationPath;

            SendMessage = sendMessage;

            parent = parentForm;
            // Hooks the parent's close so that an Ok close commits the controls' contents to the
            // node.
            parent.OnCloseOperation += new ProjectSettingsDialog.CloseOperation(parent_OnCloseOperation);

            openFileDialog1 = new OpenFileDialog();
            openFileDialog1.FileName = "openFileDialog1";
            folderBrowserDialog1 = new FolderBrowserDialog();

            // The resource manager applies any resources stored for the two dialogs under the
            // given names on top of the defaults set in code.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CRC_Panel));

            exportCrcConfigDialog = new SaveFileDialog();
            exportCrcConfigDialog.DefaultExt = "xml";
            exportCrcConfigDialog.Filter = "xml-Files (*.xml)|*.xml";
            exportCrcConfigDialog.AddExtension = true;
            exportCrcConfigDialog.ValidateNames = true;
            exportCrcConfigDialog.SupportMultiDottedExtensions = true;
            resources.ApplyResources(exportCrcConfigDialog, "exportCrcConfigDialog");

            importCrcConfigDialog = new OpenFileDialog();
            importCrcConfigDialog.DefaultExt = "xml";
            importCrcConfigDialog.Filter = "xml-Files (*.xml)|*.xml";
            resources.ApplyResources(importCrcConfigDialog, "importCrcConfigDialog");
            
            Init();
        }

        #endregion

        #region private members

        /// <summary>
        /// Pairs each path text box with its checkbox in both directions, so handlers that get
        /// either control can look up the other one.
        /// </summary>
        private IDictionary<Control, Control> textBoxCheckBoxDictionary;
        /// <summary>
        /// Defers the list sort after a rename until the ListView has committed the new label; no
        /// Interval is set, so the WinForms default applies.
        /// </summary>
        private Timer timer;
        private SaveFileDialog exportCrcConfigDialog;
        private OpenFileDialog importCrcConfigDialog;
        private OpenFileDialog openFileDialog1;
        private FolderBrowserDialog folderBrowserDialog1;
        private ErrorProvider errorProvider;
        /// <summary>
        /// The owning settings dialog; this panel reports its OK state to it and listens for its
        /// close operation.
        /// </summary>
        private ProjectSettingsDialog parent;
        private ICRCHelper m_CRCHelper;
        private IPathHelper m_PathHelper;

        /// <summary>
        /// Only Ok writes to the node; Cancel and any other type leave the node as it currently is.
        /// </summary>
        private void parent_OnCloseOperation(OperationType type)
        {
            switch (type)
            {
                case OperationType.Ok:
                    CopyDataFromGUIToCrcDataStructure();
                    break;
                case OperationType.Cancel:
                    // nothing to do, the crc datastructure contains the data before this operation 
                    break;
                default:
                    break;
            }
        }

        #region PROPERTIES

        /// <summary>
        /// Re-read from the global accessor on every use; it supplies the parameter descriptors of
        /// the CRC settings node.
        /// </summary>
        private IBusCfgCrcSettingsData CrcData
        {
            get
            {
                return GlobalAccessor.BDASHelper.BusCfgCrcSettingsIfc.Data;
            }
        }

        /// <summary>
        /// Parameter descriptors for algorithm nodes, such as Name and Index.
        /// </summary>
        private IBusCfgCrcAlgorithmData AlgoData
        {
            get
            {
                return GlobalAccessor.BDASHelper.BusCfgCrcAlgorithmIfc.Data;
            }
        }

        /// <summary>
        /// Base directory that relative paths are resolved against in every TransformPath call;
        /// AdjustRelativePathes replaces it.
        /// </summary>
        private string GenerationAbsolutePath { get; set; }

        private SendMessage SendMessage { get; set; }

        private IObjectBase CrcDataStructure { get; set; }

        private IObjectBase ProjectSettings { get; set; }

        private IParameterAccess ParameterAccess { get; set; }

        private IFlexRayConfigurationManager ConfigurationManager { get; set; }

        /// <summary>
        /// returns an enumerable containing all crcalgorithm nodes
        /// </summary>
        private IEnumerable<IObjectBase> CRCAlgoithms
        {
            get
            {
                // Re-queried on each access, so it reflects the node as it is now, not the list
                // view.
                return GlobalAccessor.BDASHelper.BusCfgCrcSettingsIfc.Relations.IsParentOfBusCfgCrcAlgorithm.Children(CrcDataStructure);
            }
        }

        #endregion

        #region private init functions

        /// <summary>
        /// Order matters: the dictionary and errorProvider must exist before
        /// CopyDataFromCrcDataStructureToGUI. Setting Checked and Text there fires
        /// CheckBox_CheckedChanged and the TextChanged handlers, which index the dictionary and
        /// call the error provider.
        /// </summary>
        private void Init()
        {
            
            textBoxCheckBoxDictionary = new Dictionary<Control, Control>();
            Connect(headerPathTextBox, headerPathCheckBox);
            Connect(includePathTextBox, includePathCheckBox);
            Connect(frameIdPathTextBox, frameIdPathCheckBox);

            errorProvider = new ErrorProvider(this);
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            timer = new Timer();
            timer.Tick += new EventHandler(timer_Tick);

            ListViewSorterHelper listViewSorter = new ListViewSorterHelper(algorithmListView);
            // Column 1 holds ids, so its comparer converts text with Convert.ToInt32; this makes
            // ids such as 2 and 10 compare as numbers rather than as strings.
            listViewSorter.SetComparer(1, new ListViewItemSorter<int>(1, Convert.ToInt32).Compare);

            CopyDataFromCrcDataStructureToGUI();
            CheckAllCheckBoxes(); // to prevent translated (relative) Pathes which are no longer possible to represent relative after changing the BGU working directory
        }

        #endregion

        /// <summary>
        /// Unlike edits in the text box, this writes the frame ID path straight into the node
        /// rather than waiting for OK. Setting the text also fires the frame ID TextChanged
        /// handler, which re-runs SetFrameIDErrorProvider.
        /// </summary>
        public void SetFrameIDPathCommandLine(string path)
        {
            bool converted = false;
            frameIdPathTextBox.Text = m_PathHelper.TransformPath(path, GenerationAbsolutePath, this.frameIdPathCheckBox.Checked, out converted);
            IsRelativePath(converted, frameIdPathCheckBox, frameIdPathTextBox);
            this.ParameterAccess.SetParameter(this.CrcDataStructure, this.CrcData.FrameIdFilePath, this.frameIdPathTextBox.Text);
        }

        /// <summary>
        /// Runs each of the three paths through TransformPath with its current checkbox state and
        /// then updates whether that checkbox may be changed.
        /// </summary>
        private void CheckAllCheckBoxes()
        {
            bool converted = false;
            frameIdPathTextBox.Text = m_PathHelper.TransformPath(frameIdPathTextBox.Text, GenerationAbsolutePath, this.frameIdPathCheckBox.Checked, out converted);
            IsRelativePath(converted, frameIdPathCheckBox, frameIdPathTextBox);
            includePathTextBox.Text = m_PathHelper.TransformPath(includePathTextBox.Text, GenerationAbsolutePath, this.includePathCheckBox.Checked, out converted);
            IsRelativePath(converted, includePathCheckBox, includePathTextBox);
            headerPathTextBox.Text = m_PathHelper.TransformPath(headerPathTextBox.Text, GenerationAbsolutePath, this.headerPathCheckBox.Checked, out converted);
            IsRelativePath(converted, headerPathCheckBox, headerPathTextBox);
        }
            
        /// <summary>
        /// Called when the generation path changes. Each text is resolved against the old base with
        /// relative conversion off, so it no longer depends on the old directory. If old and new
        /// values are equal, nothing happens.
        /// </summary>
        public void AdjustRelativePathes(string oldValue, string newPath)
        {
            if (oldValue != newPath)
            {
                GenerationAbsolutePath = newPath;
                bool converted = false;
                // The text assignments raise TextChanged, and those handlers already see the new
                // GenerationAbsolutePath stored above.
                frameIdPathTextBox.Text = m_PathHelper.TransformPath(frameIdPathTextBox.Text, oldValue, false, out converted);
                IsRelativePath(converted, frameIdPathCheckBox, frameIdPathTextBox);
                includePathTextBox.Text = m_PathHelper.TransformPath(includePathTextBox.Text, oldValue, false, out converted);
                IsRelativePath(converted, includePathCheckBox, includePathTextBox);
                headerPathTextBox.Text = m_PathHelper.TransformPath(headerPathTextBox.Text, oldValue, false, out converted);
                IsRelativePath(converted, headerPathCheckBox, headerPathTextBox);
            }
        }

        /// <summary>
        /// Collects the distinct RX and TX CRC algorithm ids named by all frame top nodes, skipping
        /// null ids. For example, frames with (RX 1, TX 1) and (RX null, TX 3) give {1, 3}.
        /// </summary>
        public ICollection<int> GetUsedCRCAlgorithmIds()
        {
            List<int> result = new List<int>();

            foreach (IObjectBase node in GlobalAccessor.BDASHelper.BusCfgFrameIfc.TopNodes)
            {
                int? algoId = this.ParameterAccess.GetParameter<int?>(node, GlobalAccessor.BDASHelper.BusCfgFrameIfc.Data.RXCRCAlgorithmId);
                if (algoId.HasValue && !result.Contains(algoId.Value))
                {
                    result.Add(algoId.Value);
                }
                algoId = this.ParameterAccess.GetParameter<int?>(node, GlobalAccessor.BDASHelper.BusCfgFrameIfc.Data.TXCRCAlgorithmId);
                if (algoId.HasValue && !result.Contains(algoId.Value))
                {
                    result.Add(algoId.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// An algorithm is used when a frame names its index as RX or TX CRC algorithm.
        /// </summary>
        private bool IsUsed(IObjectBase algorithm)
        {
            // The frame scan is repeated on every call, so checking all algorithms costs one full
            // frame scan per algorithm.
            return GetUsedCRCAlgorithmIds().Contains(ParameterAccess.GetParameter<int?, int>(algorithm, AlgoData.Index));
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key, so each control may be
        /// connected only once.
        /// </summary>
        private void Connect(Control c1, Control c2)
        {
            textBoxCheckBoxDictionary.Add(c1, c2);
            textBoxCheckBoxDictionary.Add(c2, c1);
        }


        /// <summary>
        /// inserts a new algorithm entry with a unique name and id in the list view
        /// </summary>
        internal void CreateAndInsertNewAlgorithmEntry()
        {
            CreateAndInsertNewAlgorithmEntry(GetUniqueAlgorithmName(), GetUniqueIndexText(), false);
            // Unlike addButton_Click, this commits the new entry to the node at once.
            CopyDataFromGUIToCrcDataStructure();
        }

        /// <summary>
        /// The used flag is stored as bool.ToString ("True" or "False");
        /// SetRemoveAndRenameButtonEnable reads it back with bool.Parse and the write-back uses
        /// Convert.ToBoolean.
        /// </summary>
        private void CreateAndInsertNewAlgorithmEntry(string name, string idText, bool isUsed)
        {
            ListViewItem newItem = new ListViewItem(name);
            newItem.SubItems.Add(idText);
            newItem.SubItems.Add(isUsed.ToString());
            algorithmListView.Items.Add(newItem);
        }

        private string GetUniqueAlgorithmName()
        {
            // Picks the smallest free number: with "Algorithm 0" and "Algorithm 2" in column 0,
            // the result is "Algorithm 1". Invariant culture keeps the digits free of group
            // separators. Null is returned only if every uint is taken.
            for (uint i = 0; i < UInt32.MaxValue; ++i)
            {
                string candidate = "Algorithm " + i.ToString("d", CultureInfo.InvariantCulture.NumberFormat);
                if (!ContainsSubItemText(candidate, 0))
                {
                    return candidate;
                }
            }

            return null;
        }

        private string GetUniqueIndexText()
        {
            // Same search over column 1: with ids "0", "1" and "3" the result is "2". The
            // comparison is on text, so an id written as "01" does not block "1".
            for (uint i = 0; i < UInt32.MaxValue; ++i)
            {
                string candidate = i.ToString("d", CultureInfo.InvariantCulture.NumberFormat);
                if (!ContainsSubItemText(candidate, 1))
                {
                    return candidate;
                }
            }

            return null;
        }

        /// <summary>
        /// copies crc data from GUI to the CRCHoldingStructure
        /// </summary>
        private void CopyDataFromGUIToCrcDataStructure()
        {
            // Paths are written exactly as shown in the text boxes, relative or not, together with
            // the three checkbox states.
            ParameterAccess.SetParameter(CrcDataStructure, CrcData.CrcHeaderFilePath, headerPathTextBox.Text);
            ParameterAccess.SetParameter(CrcDataStructure, CrcData.IncludePath, includePathTextBox.Text);
            ParameterAccess.SetParameter(CrcDataStructure, CrcData.FrameIdFilePath, frameIdPathTextBox.Text);
            ParameterAccess.SetParameter<bool?>(CrcDataStructure, CrcData.IsCrcHeaderFilePathRelativeIfPossible, this.headerPathCheckBox.Checked);
            ParameterAccess.SetParameter<bool?>(CrcDataStructure, CrcData.IsIncludePathRelativeIfPossible, this.includePathCheckBox.Checked);
            ParameterAccess.SetParameter<bool?>(CrcDataStructure, CrcData.IsFrameIdFilePathRelativeIfPossible, this.frameIdPathCheckBox.Checked);

            IEnumerable<IObjectBase> algoNodes = GlobalAccessor.BDASHelper.BusCfgCrcSettingsIfc.Relations.IsParentOfBusCfgCrcAlgorithm.Children(CrcDataStructure);

            // delete or add algo-nodes which are inserted or deleted via an import (delete should only occur with several node versions)
            IObjectBase foundNode;
            foreach (ListViewItem item in algorithmListView.Items)
            {
                // A node matches a row only if both name and index text are equal; a null index
                // turns into an empty string. SingleOrDefault throws if more than one node matches
                // the same row.
                foundNode = algoNodes.SingleOrDefault(x => ParameterAccess.GetParameter<string>(x, GlobalAccessor.BDASHelper.BusCfgCrcAlgorithmIfc.Data.Name) == item.SubItems[0].Text && ParameterAccess.GetParameter<int?>(x, GlobalAccessor.BDASHelper.BusCfgCrcAlgorithmIfc.Data.Index).ToString() == item.SubItems[1].Text);
                if (foundNode == null)
                {
                    using (TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect, "CRC-Settings", true))
                    {
                        // Each unmatched row becomes a new node with a fresh GUID, inside a write
                        // transaction. Convert.ToInt32 throws FormatException if the id column is
                        // not numeric.
                        m_CRCHelper.CreateAlgorithmDefinition(Guid.NewGuid().ToString(), item.SubItems[0].Text, Convert.ToInt32(item.SubItems[1].Text), CrcDataStructure, Convert.ToBoolean(item.SubItems[2].Text));
                    }
                }
            }
            
            // Second pass: any node whose name and index pair no longer appears in the list is
            // removed. A rename therefore ends up as a new node plus the deletion of the old one.
            // Nodes are collected first and deleted after the loop, so the sequence being
            // enumerated is not changed during iteration.
            IList<IObjectBase> nodesToRemove = new List<IObjectBase>();
            bool nodeFound;
            foreach (IObjectBase node in algoNodes)
            {
                nodeFound = false;
                foreach (ListViewItem item in this.algorithmListView.Items)
                {
                    if (item.SubItems[0].Text == ParameterAccess.GetParameter<string>(node, GlobalAccessor.BDASHelper.BusCfgCrcAlgorithmIfc.Data.Name))
                    {
                        if (item.SubItems[1].Text == ParameterAccess.GetParameter<int?>(node, GlobalAccessor.BDASHelper.BusCfgCrcAlgorithmIfc.Data.Index).ToString())
                        {
                            nodeFound = true;
                            break;
                        }
                    }
                }
                if (!nodeFound)
                {
                    nodesToRemove.Add(node);
                }
            }

            foreach (IObjectBase node in nodesToRemove)
            {
                m_CRCHelper.DeleteCrcAlgorithmDefinition(node);
            }
        }

        /// <summary>
        /// copies crc data from CRCHoldingStructure to GUI
        /// </summary>
        private void CopyDataFromCrcDataStructureToGUI()
        {
            // The list is rebuilt from the node, and each row's used flag is computed from the
            // current frames.
            algorithmListView.Items.Clear();
            foreach (IObjectBase item in CRCAlgoithms)
            {
                CreateAndInsertNewAlgorithmEntry(ParameterAccess.GetParameter<string>(item, AlgoData.Name), ParameterAccess.GetParameter<int?, string>(item, AlgoData.Index), IsUsed(item));
            }

            // Each checkbox is set before its text box, so the stored text is what remains even
            // though the CheckedChanged handler transforms the earlier text.
            headerPathCheckBox.Checked = ParameterAccess.GetParameter<bool?, bool>(CrcDataStructure, CrcData.IsCrcHeaderFilePathRelativeIfPossible);
            headerPathTextBox.Text = ParameterAccess.GetParameter<string>(CrcDataStructure, CrcData.CrcHeaderFilePath);
            includePathCheckBox.Checked = ParameterAccess.GetParameter<bool?, bool>(CrcDataStructure, CrcData.IsIncludePathRelativeIfPossible);
            includePathTextBox.Text = ParameterAccess.GetParameter<string>(CrcDataStructure, CrcData.IncludePath);
            frameIdPathCheckBox.Checked = ParameterAccess.GetParameter<bool?, bool>(CrcDataStructure, CrcData.IsFrameIdFilePathRelativeIfPossible);
            frameIdPathTextBox.Text = ParameterAccess.GetParameter<string>(CrcDataStructure, CrcData.FrameIdFilePath);

            // SetFrameIDErrorProvider also sets the parent's OK state, so it has the final say.
            // SetErrorProvider runs first so that the header error it reads is already current.
            SetOkButtonAndExportMenuEnable();
            SetCreationButtonEnable();
            SetRemoveAndRenameButtonEnable();
            SetErrorProvider();
            SetFrameIDErrorProvider();
            SetImportMenuEnable();
        }

        /// <summary>
        /// SetImportMenuEnable is invoked by CopyDataFromCrcDataStructureToGUI and modifies the menu entry 'Import' in Project Settings Window
        /// </summary>
        private void SetImportMenuEnable()
        {
            // Import stays disabled while any stored algorithm is used by a frame, because an
            // import replaces the whole algorithm list.
            foreach (IObjectBase item in CRCAlgoithms)
            {
                if (IsUsed(item))
                {
                    b_Import.Enabled = false;
                    return;
                }
            }
            // Reached only when no stored algorithm is used, including when there are none. The
            // check uses the node's children, not the list view.
            b_Import.Enabled = true;
        }


        /// <summary>
        /// proofs if a list element containes the given String
        /// </summary>
        /// <param name="text">the string to check</param>
        /// <param name="subItemIndex">0 for name, 1 for id</param>
        /// <returns>true if the string is used, otherwise false</returns>
        private bool ContainsSubItemText(string text, int subItemIndex)
        {
            // string.Equals is an ordinal, case-sensitive comparison; rows with too few subitems
            // are skipped.
            foreach (ListViewItem item in algorithmListView.Items)
            {
                if (item.SubItems.Count > subItemIndex && item.SubItems[subItemIndex].Text.Equals(text))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// SetErrorProvider is invoked by CopyDataFromCrcDataStructureToGUI() and PathTextBox_TextChanged. It ensures that "OK" action will not be executed when a invalid path has been entered for the header path.
        /// </summary>
        private void SetErrorProvider()
        {
            SetErrorProviderToHeaderPathTextBoxIfIsEmptyAndAlgorithmsExist();
        }

        private void SetErrorProviderToHeaderPathTextBoxIfIsEmptyAndAlgorithmsExist()
        {
            // An empty header path is an error only while algorithms exist: an empty path with an
            // empty list sets no error.
            if (string.IsNullOrEmpty(headerPathTextBox.Text) && algorithmListView.Items.Count != 0)
            {
                errorProvider.SetError(headerPathLabel, Strings.PathMustBeSpecified);
            }
            else
            {
                errorProvider.SetError(headerPathLabel, string.Empty);
            }
        }

        /// <summary>
        /// SetOkButtonAndExportMenuEnable is used by CopyDataFromCrcDataStructureToGUI() ,AddButton_Click(object sender, EventArgs e), RemoveButton_Click(object sender, EventArgs e), PathTextBox_TextChanged(object sender, EventArgs e). It is invoked to enable or disable the "OK" button in Project Settings Window and the "Export" Menu respectively.
        /// </summary>
        private void SetOkButtonAndExportMenuEnable()
        {

            // This condition matches the header error rule, so the OK state is true when a header
            // path is given or the list is empty, and the error labels are clear. The
            // non-short-circuit & evaluates both operands.
            bool enableOkButton = (!string.IsNullOrEmpty(headerPathTextBox.Text) || algorithmListView.Items.Count == 0);
            parent.SetOKButtonState(ConfigType.CRC, enableOkButton & CheckOKButtonStateInternal());

            SetExportButtonState();
        }

        private void SetExportButtonState()
        {
            // Export requires at least one algorithm and a header path.
            b_Export.Enabled = (algorithmListView.Items.Count != 0 && !string.IsNullOrEmpty(headerPathTextBox.Text));
        }

        /// <summary>
        /// SetCreationButtonEnable is invoked by CopyDataFromCrcDataStructureToGUI() and by headerPathTextbox_TextChanged. It is used to enable or disable the Create button in Project Settings Window.
        /// </summary>
        private void SetCreationButtonEnable()
        {
            bool converted = false;
            // The text is resolved against the generation path with relative conversion off, and
            // only its syntax is checked; the file does not need to exist yet, because Create
            // writes it.
            string AbsoluteHeaderPath = m_PathHelper.TransformPath(headerPathTextBox.Text, GenerationAbsolutePath, false, out converted);
            creationButton.Enabled = FilePathIsValid(AbsoluteHeaderPath);
        }

        /// <summary>
        /// Rejects null, empty or whitespace-only paths, invalid path characters, paths with no
        /// file name part and file names with invalid characters. For example, a path ending in a
        /// separator gives an empty file name and returns false.
        /// </summary>
        private static bool FilePathIsValid(string path)
        {
            // check Null or empty String
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            // check String containing whitespaces only
            if (string.IsNullOrEmpty(path.Trim()))
            {
                return false;
            }
            // check String containing invalid path chars.
            if (path.IndexOfAny(Path.GetInvalidPathChars()) != -1)
            {
                return false;
            }

            string filename = Path.GetFileName(path);

            // check empty filename.
            if (string.IsNullOrEmpty(filename))
            {
                return false;
            }
            // check String containing invalid filename chars.
            if (filename.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// SetRemoveAndRenameButtonEnable is invoked by CopyDataFromCrcDataStructureToGUI(), algorithmListview_SelectedIndexChanged(object sender, EventArgs e). It is used to enable or disable the Remove and Rename button in Project Settings Window.
        /// </summary>
        private void SetRemoveAndRenameButtonEnable()
        {
            if (algorithmListView.SelectedItems.Count > 0)
            {
                // A selected algorithm that frames use cannot be removed, but it can always be
                // renamed.
                removeButton.Enabled = !bool.Parse(algorithmListView.SelectedItems[0].SubItems[2].Text);
                renameButton.Enabled = true;
            }
            else
            {
                removeButton.Enabled = false;
                renameButton.Enabled = false;
            }
        }

        /// <summary>
        /// AskUserForFilePath is invoked by crcHeaderButton_Click(object sender, EventArgs e) and includePathButton_Click(object sender, EventArgs e). It is used to  identify the path to the CRC C File and the header files .
        /// </summary>
        private void AskUserForFilePath(TextBox textBox, CheckBox checkBox, string defaultExt, string filter, string title)
        {
            // restriction of the OpenFileDialog
            openFileDialog1.DefaultExt = defaultExt;
            openFileDialog1.Filter = filter;
            openFileDialog1.Title = title;

            try
            {
                bool converted = false;
                // The current text is resolved to preselect the file, or else to start in its
                // folder, or else in the user's Personal folder. An ArgumentException or
                // PathTooLongException in this block just clears the preset file name.
                string resolvedPath = m_PathHelper.TransformPath(textBox.Text, GenerationAbsolutePath, false, out converted);
                if (File.Exists(resolvedPath))
                {
                    openFileDialog1.FileName = resolvedPath;
                }
                else
                {
                    if (Directory.Exists(resolvedPath))
                    {
                        openFileDialog1.InitialDirectory = resolvedPath;
                    }
                    else
                    {
                        openFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    }
                    openFileDialog1.FileName = string.Empty;
                }
            }
            catch (ArgumentException) { openFileDialog1.FileName = string.Empty; }
            catch (PathTooLongException) { openFileDialog1.FileName = string.Empty; }
            
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                bool converted = false;
                // The chosen file is stored in relative form if the checkbox asks for it and
                // TransformPath can convert it.
                textBox.Text = m_PathHelper.TransformPath(openFileDialog1.FileName, GenerationAbsolutePath, checkBox.Checked, out converted);
                IsRelativePath(converted, checkBox, textBox);
            }
        }

        private bool WasEditingAbortedOrIsNewNameLikeOldName(LabelEditEventArgs e)
        {
            // LabelEditEventArgs.Label is null when the user cancels the edit; an unchanged name
            // also counts as nothing to do.
            return e.Label == null || algorithmListView.Items[e.Item].Text.Equals(e.Label);
        }

        /// <summary>
        /// SetFrameIDErrorProvider is invoked by frameIdPathTextBox_Change_Leave() and frameIdPathTextBox_KeyDown(). It is used to ensure that "OK" action will not be executed when the specified file is not a xml file.
        /// </summary>

        private void SetFrameIDErrorProvider()
        {
            string FilePath = frameIdPathTextBox.Text;
            // The state starts pessimistic, with an error shown and OK disabled, and is cleared
            // only by the empty-path case or by the final existence check.
            errorProvider.SetError(frameIdPathLabel, Strings.MustBeXMLFile);
            parent.SetOKButtonState(ConfigType.CRC, false);
            if (FilePath == "")
            {
                errorProvider.SetError(frameIdPathLabel, string.Empty);
                parent.SetOKButtonState(ConfigType.CRC, CheckOKButtonStateInternal());
                return;
            }

            string Full_Path = FilePath;
            // converted starts true so that text already starting with ".\\" is treated as
            // relative without calling TransformPath.
            bool converted = true;
            // A path starting with ".\\" is taken as already relative; other paths are made
            // relative to the generation path where they can be.
            if (!Full_Path.StartsWith(".\\"))
            {                
                FilePath = m_PathHelper.TransformPath(Full_Path, GenerationAbsolutePath, true, out converted);
            }

            // For example, with the box checked and text ".\\ids.xml", the first two characters
            // are dropped and the rest is joined to the generation path, then made absolute with
            // GetFullPath. Any exception here leaves Full_Path as the original text.
            if (converted && frameIdPathCheckBox.Checked)
            {
                try
                {
                    FilePath = GenerationAbsolutePath + "\\" + FilePath.Substring(2);
                    Full_Path = Path.GetFullPath(FilePath);
                }
                catch
                {

                }
            }

            // The suffix test is case-sensitive, so a name ending in ".XML" keeps the error.
            if (File.Exists(Full_Path) && frameIdPathTextBox.Text.EndsWith(".xml"))
            {
                errorProvider.SetError(frameIdPathLabel, string.Empty);
                parent.SetOKButtonState(ConfigType.CRC, CheckOKButtonStateInternal());
            }
        }

        //This function checks the States of the 2 error providers for the path texts and returns the final status of OK button.
        private bool CheckOKButtonStateInternal()
        {
            bool finalState = false;
            // ErrorProvider.GetError returns an empty string when no error is set on the label, so
            // both labels must be clear.
            if (errorProvider.GetError(frameIdPathLabel) == "" && errorProvider.GetError(headerPathLabel) == "")
            {
                finalState = true;
            }

            return finalState;
        }

        internal void ImportCRCFile(string path)
        {

            // The stream is closed also when ReadToStructure throws; the exception is left to the
            // caller's catch blocks.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                // Only the controls change here; the node is updated later, when an Ok close or an
                // export runs CopyDataFromGUIToCrcDataStructure.
                WriteStructureDataToGUI(m_CRCHelper.ReadToStructure(fs));
            }
        }


        private void WriteStructureDataToGUI(ICRCHoldingStructure crcStructure)
        {
            // A null structure leaves every control unchanged.
            if (crcStructure != null)
            {
                //write path to GUI
                frameIdPathTextBox.Text = crcStructure.FrameIDPath;
                headerPathTextBox.Text = crcStructure.HeaderPath;
                includePathTextBox.Text = crcStructure.IncludePath;
                //write Is Relative path to GUI
                frameIdPathCheckBox.Checked = crcStructure.IsFrameIDPathRelative;
                headerPathCheckBox.Checked = crcStructure.IsHeaderPathRelative;
                includePathCheckBox.Checked = crcStructure.IsIncludePathRelative;
                // the frame ID path is checked again now that its box is set
                SetFrameIDErrorProvider();
                // clear list
                algorithmListView.Items.Clear();
                //add items to listview
                foreach (IAlgorithm item in crcStructure.CRCAlgorithms)
                {
                    CreateAndInsertNewAlgorithmEntry(item.Name, item.ID.ToString(), item.Used);
                }
            }
        }
        #endregion

        #region events
        private void b_Import_Click(object sender, EventArgs e)
        {

            DialogResult result = importCrcConfigDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                try
                {
                    string path = importCrcConfigDialog.FileName;
                    try
                    {
                        // Only names ending in ".xml" (case-sensitive) are read; anything else is
                        // reported and nothing is imported.
                        if (path.EndsWith(".xml"))
                        {
                            ImportCRCFile(path);
                            SetExportButtonState();
                        }
                        else
                        {
                            SendMessage(MessageIDList.CRC_INVALID_XML, MessagePriority.Medium, this, Strings.MustBeXMLFile);
                            return;
                        }
                    }
                    catch (XmlSchemaValidationException xsve)
                    {
                        SendMessage(MessageIDList.CRC_INVALID_XML, MessagePriority.Medium, this, xsve.Message);
                        return;
                    }
                    catch (XmlException xe)
                    {
                        SendMessage(MessageIDList.ERR_XMLError, MessagePriority.Medium, this, xe.Message);
                        return;
                    }
                }
                catch (NotSupportedException)
                {
                    SendMessage(MessageIDList.ERR_FILEACCESS_FAILED, MessagePriority.Medium, this);
                }
                catch (DirectoryNotFoundException)
                {
                    SendMessage(MessageIDList.ERR_FILEACCESS_FAILED, MessagePriority.Medium, this);
                }
                catch (ArgumentException)
                {
                    CrcFileGenerator.FileStreamArgumentExceptionHandling(importCrcConfigDialog.FileName, SendMessage, this);
                }
                catch (System.Security.SecurityException)
                {
                    SendMessage(MessageIDList.ERR_NOT_ENOUGH_RIGHTS, MessagePriority.Medium, this);
                }
                catch (UnauthorizedAccessException)
                {
                    SendMessage(MessageIDList.ERR_NOT_ENOUGH_RIGHTS, MessagePriority.Medium, this);
                }
                catch (PathTooLongException)
                {
                    SendMessage(MessageIDList.ERR_FILENAME_COULD_NOT_BE_PROCESSED, MessagePriority.Medium, this);
                }
                catch (FileNotFoundException fis)
                {
                    SendMessage(MessageIDList.BGU_DOESNT_EXIST, MessagePriority.Medium, this, fis.FileName);
                }
                catch (IOException ioe)
                {
                    SendMessage(MessageIDList.ERR_XMLError, MessagePriority.Medium, this, ioe.Message);
                }
            }
        }

        private void b_Export_Click(object sender, EventArgs e)
        {
            
            DialogResult result = exportCrcConfigDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                try
                {
                    // Accepts any name ending in "xml", with or without a dot; the dialog's
                    // AddExtension and DefaultExt append ".xml" when the user types no extension.
                    if (exportCrcConfigDialog.FileName.EndsWith("xml"))
                    {
                        // FileMode.Create creates the file or truncates an existing one.
                        using (FileStream fs = new FileStream(exportCrcConfigDialog.FileName, FileMode.Create, FileAccess.Write))
                        {
                            // The controls are committed to the node before writing, so the export
                            // includes unsaved edits and those edits also stay in the node.
                            CopyDataFromGUIToCrcDataStructure();
                            m_CRCHelper.Write(fs, CrcDataStructure, ParameterAccess);
                            fs.Close();
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, "Filetype must be a xml-file.", "Filetype incorrect");
                        // The handler calls itself to reopen the dialog, and does so until the
                        // user picks an xml name or cancels.
                        b_Export_Click(sender, e);
                    }
                }
                catch (NotSupportedException)
                {
                    SendMessage(MessageIDList.ERR_FILEACCESS_FAILED, MessagePriority.Medium, this);
                }
                catch (DirectoryNotFoundException)
                {
                    SendMessage(MessageIDList.ERR_FILEACCESS_FAILED, MessagePriority.Medium, this);
                }
                catch (ArgumentException)
                {
                    CrcFileGenerator.FileStreamArgumentExceptionHandling(exportCrcConfigDialog.FileName, SendMessage, this);
                }
                catch (System.Security.SecurityException)
                {
                    SendMessage(MessageIDList.ERR_NOT_ENOUGH_RIGHTS, MessagePriority.Medium, this);
                }
                catch (UnauthorizedAccessException)
                {
                    SendMessage(MessageIDList.ERR_NOT_ENOUGH_RIGHTS, MessagePriority.Medium, this);
                }
                catch (PathTooLongException)
                {
                    SendMessage(MessageIDList.ERR_FILENAME_COULD_NOT_BE_PROCESSED, MessagePriority.Medium, this);
                }
                catch (IOException ioe)
                {
                    SendMessage(MessageIDList.ERR_XMLError, MessagePriority.Medium, this, ioe.Message);
                }
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Polls: inside AfterLabelEdit the item still has its old text, so sorting waits until
            // the text equals the new name. Until then the timer is re-armed.
            timer.Enabled = false;
            if (m_RenamedItem != null && m_RenamedItem.Text.Equals(this.m_NewItemName))
            {
                m_RenamedItem = null;
                algorithmListView.Sort();
            }
            else
            {
                timer.Enabled = true;
            }
        }

        private void crcHeaderButton_Click(object sender, EventArgs e)
        {
            // openFileDialog.DefaultExt, openFileDialog.Filter, openFileDialog.Title - here are specified according to the type of file required for this dialog box.
            AskUserForFilePath(headerPathTextBox, headerPathCheckBox, "c", "C Files (*.c)|*.c", "CRC C File");
        }

        private void creationButton_Click(object sender, EventArgs e)
        {
            bool converted = false;
            string AbsoluteHeaderPath = m_PathHelper.TransformPath(headerPathTextBox.Text, GenerationAbsolutePath, false, out converted);
            // Asks before overwriting an existing file; Cancel is the default button and aborts
            // generation.
            if (File.Exists(AbsoluteHeaderPath))
            {
                string text = string.Format("The file {0} already exists. Do you want to replace it?", AbsoluteHeaderPath);
                DialogResult result = MessageBox.Show(text, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                if (result == DialogResult.Cancel)
                {
                    return;
                }
            }

            Dictionary<int, string> NamedIdCollection = new Dictionary<int, string>();
            foreach (ListViewItem item in algorithmListView.Items)
            {
                // Maps id to name; int.Parse throws on non-numeric ids and Dictionary.Add throws
                // ArgumentException if two rows share an id.
                NamedIdCollection.Add(int.Parse(item.SubItems[1].Text), item.SubItems[0].Text);
            }

            DefaultCrcFileGeneratorParameters parameter = new DefaultCrcFileGeneratorParameters(AbsoluteHeaderPath, NamedIdCollection);

            CrcFileGenerator cfg = new CrcFileGenerator(SendMessage);
            
            // The started and finished messages bracket generation. Finished is also sent after an
            // IncompletedCodeGenerationException, but any other exception skips it.
            SendMessage(MessageIDList.GENERATION_STARTED, MessagePriority.VeryHigh, this);
            
            try
            {
                cfg.GenerateCode(parameter);
            }
            catch (IncompletedCodeGenerationException)
            {
                SendMessage(MessageIDList.ERR_GENERATION_CANCELED, MessagePriority.Medium, this);
            }
            SendMessage(MessageIDList.GENERATION_FINISHED, MessagePriority.VeryHigh, this);

            SetOkButtonAndExportMenuEnable();
            SetErrorProvider();
            SetCreationButtonEnable();
        }

        private void includePathButton_Click(object sender, EventArgs e)
        {
            folderBrowserDialog1.Description = includePathLabel.Text;
            // The raw text is only a first value; the resolved folder or the Personal folder
            // replaces it, and an exception in the try block leaves it empty.
            folderBrowserDialog1.SelectedPath = includePathTextBox.Text;
            try
            {
                bool converted = false;
                string resolvedPath = m_PathHelper.TransformPath(includePathTextBox.Text, GenerationAbsolutePath, false, out converted);
                if (Directory.Exists(resolvedPath))
                {
                    folderBrowserDialog1.SelectedPath = resolvedPath;
                }
                else
                {
                    folderBrowserDialog1.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
            }
            catch (ArgumentException) { folderBrowserDialog1.SelectedPath = string.Empty; }
            catch (PathTooLongException) { folderBrowserDialog1.SelectedPath = string.Empty; }
        
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                bool converted = false;
                includePathTextBox.Text = m_PathHelper.TransformPath(folderBrowserDialog1.SelectedPath, GenerationAbsolutePath, includePathCheckBox.Checked, out converted);
                IsRelativePath(converted, includePathCheckBox, includePathTextBox);
            }
        }

        private void frameIdPathButton_Click(object sender, EventArgs e)
        {
            AskUserForFilePath(frameIdPathTextBox, frameIdPathCheckBox, "xml", "XML Files (*.xml)|*.xml", "Frame ID File");
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            // Changes only the list; the node receives the new algorithm when the dialog closes
            // with Ok.
            CreateAndInsertNewAlgorithmEntry(GetUniqueAlgorithmName(), GetUniqueIndexText(), false);
            SetOkButtonAndExportMenuEnable();
            SetRemoveAndRenameButtonEnable();
            SetErrorProvider();
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            if (algorithmListView.SelectedItems.Count > 0)
            {
                // The node for the removed row is deleted only by the next write-back. Removal is
                // reachable only for rows not marked used, because the button is disabled
                // otherwise.
                algorithmListView.SelectedItems[0].Remove();
            }

            SetOkButtonAndExportMenuEnable();
            SetRemoveAndRenameButtonEnable();
            SetErrorProvider();
            SetFrameIDErrorProvider();
        }

        private void renameButton_Click(object sender, EventArgs e)
        {
            if (algorithmListView.SelectedItems.Count > 0)
            {
                // Works because LabelEdit is enabled on the list; the result arrives in
                // algorithmListView_AfterLabelEdit.
                algorithmListView.SelectedItems[0].BeginEdit();
            }
        }

        private void algorithmListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetRemoveAndRenameButtonEnable();
        }

        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox verifiedSender = sender as CheckBox;
            // The dictionary gives the text box that belongs to this checkbox; its text is
            // transformed again under the new checked state.
            TextBox ToTransformTextBox = (TextBox)textBoxCheckBoxDictionary[verifiedSender];
            bool converted = false;
            ToTransformTextBox.Text = m_PathHelper.TransformPath(ToTransformTextBox.Text, GenerationAbsolutePath, verifiedSender.Checked, out converted);
            IsRelativePath(converted, verifiedSender, ToTransformTextBox);
        }

        private void PathTextBox_TextChanged(object sender, EventArgs e)
        {
            // Wired only to the header and include text boxes; the frame ID box uses its own
            // handlers.
            SetCreationButtonEnable();
            SetErrorProvider();
            SetOkButtonAndExportMenuEnable();
        }

        private void PathTextBox_Validating(object sender, CancelEventArgs e)
        {
            TextBox verifiedSender = sender as TextBox;
            CheckBox textBoxOwner = (CheckBox)textBoxCheckBoxDictionary[verifiedSender];
            bool converted = false;
            // e.Cancel is never set, so focus can always leave; the text is only normalized to the
            // checkbox's relative or absolute form.
            verifiedSender.Text = m_PathHelper.TransformPath(verifiedSender.Text, GenerationAbsolutePath, textBoxOwner.Checked, out converted);
            IsRelativePath(converted, textBoxOwner, verifiedSender);
        }

        private void IsRelativePath(bool couldConvert, CheckBox checkbox, TextBox textbox)
        {
            // The checkbox is locked only when the text is non-empty, does not start with ".\\",
            // could not be converted and the box is checked. Every other case re-enables it.
            if (textbox.Text != String.Empty) 
            {
                bool wasRelative = textbox.Text.StartsWith(".\\");
                if (!wasRelative && !couldConvert && checkbox.Checked)
                {
                    checkbox.Enabled = false;
                }
                else
                {
                    checkbox.Enabled = true;
                }
            }
            else
            {
                checkbox.Enabled = true;
            }
        }

        private void algorithmListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            if (WasEditingAbortedOrIsNewNameLikeOldName(e))
            {
                return;
            }

            string msg = null;
            // A name that is blank after Trim, or one that already appears in column 0, is
            // rejected. The edited row cannot match itself here, because an unchanged name already
            // returned above.
            if (e.Label.Trim().Length == 0)
            {
                msg = Strings.NameIsEmpty;
            }
            else if (ContainsSubItemText(e.Label, 0))
            {
                msg = Strings.AlgorithmNameExists;
            }

            if (!string.IsNullOrEmpty(msg))
            {
                // Cancelling keeps the old label, and editing is reopened so the user can try
                // another name.
                e.CancelEdit = true;
                MessageBox.Show(msg, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);

                algorithmListView.Items[e.Item].BeginEdit();
            }
            else
            {
                // The name and item are stored for timer_Tick, which sorts once the ListView has
                // committed the label.
                m_NewItemName = e.Label;
                this.m_RenamedItem = algorithmListView.Items[e.Item];
                timer.Enabled = true;
            }
        }


        private void frameIdPathTextBox_Change_Leave(object sender, EventArgs e)
        {
            // Wired to both TextChanged and Leave of the frame ID text box.
            SetFrameIDErrorProvider();
           
        }

        private void frameIdPathTextBox_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.KeyCode == Keys.Return)
            {
                // The path is checked first and then normalized; assigning the normalized text
                // fires TextChanged, which checks it again.
                SetFrameIDErrorProvider();

                TextBox verifiedSender = sender as TextBox;
                CheckBox textBoxOwner = (CheckBox)textBoxCheckBoxDictionary[verifiedSender];
                bool converted = false;
                verifiedSender.Text = m_PathHelper.TransformPath(verifiedSender.Text, GenerationAbsolutePath, textBoxOwner.Checked, out converted);
                IsRelativePath(converted, textBoxOwner, verifiedSender);
            }
        }

        /// <summary>
        /// Set by AfterLabelEdit and cleared by timer_Tick once the list has been sorted with the
        /// new name.
        /// </summary>
        private ListViewItem m_RenamedItem;

        /// <summary>
        /// The label that timer_Tick waits for on m_RenamedItem before sorting.
        /// </summary>
        private string m_NewItemName;
        #endregion
    }
}
