/*
 * Lets the user edit a CRC configuration: a list of named algorithms with numeric IDs, plus a
 * header file path, an include directory and a frame ID file path, each paired with a checkbox
 * that picks the form in which the path is written back. The constructor links each path text box
 * to its checkbox in a two-way dictionary, and the path handlers, browse dialogs and validation
 * all look up the partner control there. When the form is shown, the crcDataStructure property is
 * copied into the controls; OK copies the controls back into it, while export and import go
 * through a separate CRCDataStructure and a file. After each edit, a group of Set… methods
 * recomputes the enabled buttons, the menu items and the error icons. The creation button builds
 * the header file from the listed algorithms through CrcFileGenerator and reports progress through
 * the sendMessage delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using System.Security;
using System.Xml.Schema;

using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using System.Xml;

namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    public partial class CRCConfigForm : Form
    {
        /// <summary>
        /// Read when the form is shown and overwritten only by the OK handler; import and export
        /// never touch it directly.
        /// </summary>
        private CRCDataStructure crcDataStructure;
        /// <summary>
        /// Base directory passed to every PathHelper.TransformPath call, so paths can be tested on
        /// disk and rewritten relative to it.
        /// </summary>
        private string generationAbsolutePath;
        private SendMessage sendMessage;
        private IDataStructure configDataStructure;
        /// <summary>
        /// Maps each path text box to its checkbox and each checkbox back to its text box, so one
        /// handler can serve all three pairs from either side.
        /// </summary>
        private IDictionary<Control, Control> textBoxCheckBoxDictionary;
        /// <summary>
        /// Together with newItemName, hands an accepted rename from AfterLabelEdit to timer1_Tick,
        /// which waits for the new text before sorting.
        /// </summary>
        private ListViewItem renamedItem;
        private string newItemName;
        /// <summary>
        /// Constructor of the CRC configuration form.
        /// </summary>
        /// <param name="generationAbsolutePath">Path of the generation directory.</param>
        /// <param name="sendMessage">Delegate that is called for information and error messages.</param>
        /// <param name="configDataStructure">Data structure that holds the FlexRayMM configuration.</param>
        public CRCConfigForm(string generationAbsolutePath, IDataStructure configDataStructure, SendMessage sendMessage)
        {
            // Must run first: Connect and the sorter below use controls that only exist once
            // InitializeComponent has created them.
            this.InitializeComponent();
            this.textBoxCheckBoxDictionary = new Dictionary<Control, Control>();
            this.Connect(this.headerPathTextBox, this.headerPathCheckBox);
            this.Connect(this.includePathTextBox, this.includePathCheckBox);
            this.Connect(this.frameIdPathTextBox, this.frameIdPathCheckBox);
            // A fresh, empty structure is the default; a caller can replace it through
            // CrcDataStructure before showing the form, and the Shown handler reads it then.
            this.crcDataStructure = new CRCDataStructure();
            this.generationAbsolutePath = generationAbsolutePath;
            this.sendMessage = sendMessage;
            this.configDataStructure = configDataStructure;
            // Client side sorting of the sub items of the given list view in the UI:
            ListViewSorterHelper listViewHelper = new ListViewSorterHelper(this.algorithmListView);
            // The comparer for column 1 is built with Convert.ToInt32, so IDs are compared as
            // numbers and "9" sorts before "10", which plain text order would not do.
            listViewHelper.SetComparer(1, new ListViewItemSorter<int>(1, Convert.ToInt32).Compare);
        }
        /// <summary>
        /// gets or sets the <see cref="CRCDataStructure"/>
        /// </summary>
        public CRCDataStructure CrcDataStructure
        {
            get { return this.crcDataStructure; }
            set { this.crcDataStructure = value; }
        }
        /// <summary>
        /// Connects two controls of type <see cref="TextBox"/> and <see cref="CheckBox"/>.
        /// </summary>
        /// <param name="c1">First control</param>
        /// <param name="c2">Second control</param>
        private void Connect(Control c1, Control c2)
        {
            // Both directions are added so a lookup works from either control; Dictionary.Add
            // throws ArgumentException if a control is connected twice.
            this.textBoxCheckBoxDictionary.Add(c1, c2);
            this.textBoxCheckBoxDictionary.Add(c2, c1);
        }
        private void okButton_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is OK, so the form closes after this handler; the
            // structure gets the edited values only on this path, and Cancel leaves it as it was.
            this.CopyDataFromGUIToCrcDataStructure(this.crcDataStructure);
        }
        private void CRCConfigForm_Shown(object sender, EventArgs e)
        {
            this.CopyDataFromCrcDataStructureToGUI(this.crcDataStructure);
        }
        private void addButton_Click(object sender, EventArgs e)
        {
            // A new entry gets the lowest unused "Algorithm n" name, the lowest unused ID and is
            // marked unused, so it can be removed right away.
            this.CreateAndInsertNewAlgorithmEntry(this.GetUniqueAlgorithmName(), this.GetUniqueIndexText(), false);
            this.SetOkButtonAndExportMenuEnable();
            this.SetRemoveAndRenameButtonEnable();
            // Adding the first algorithm can make an empty header path an error, so the error
            // icons are refreshed along with the buttons.
            this.SetErrorProvider();
        }
        private void removeButton_Click(object sender, EventArgs e)
        {
            if (this.algorithmListView.SelectedItems.Count > 0)
            {
                // MultiSelect is off in the designer, so at most one item is selected and index 0
                // is the only candidate.
                this.algorithmListView.SelectedItems[0].Remove();
            }
            this.SetOkButtonAndExportMenuEnable();
            this.SetRemoveAndRenameButtonEnable();
            this.SetErrorProvider();
        }
        private void renameButton_Click(object sender, EventArgs e)
        {
            if (this.algorithmListView.SelectedItems.Count > 0)
            {
                // Opens the in-place editor; the result comes back through
                // algorithmListView_AfterLabelEdit.
                this.algorithmListView.SelectedItems[0].BeginEdit();
            }
        }
        private void algorithmListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetRemoveAndRenameButtonEnable();
        }
        private void crcHeaderButton_Click(object sender, EventArgs e)
        {
            this.AskUserForFilePath(this.headerPathTextBox, "c", "C Files (*.c)|*.c", "CRC C File");
        }
        private void frameIdPathButton_Click(object sender, EventArgs e)
        {
            this.AskUserForFilePath(this.frameIdPathTextBox, "xml", "XML Files (*.xml)|*.xml", "Frame ID File");
        }
        /// <summary>
        /// Shows an OpenFileDialog under usage of the <paramref name="defaultExt"/>, the <paramref name="filter"/>,
        /// and the <paramref name="title"/>. The result of the OpenFileDialog is ignored in cases of abort or overlength.
        /// </summary>
        /// <param name="textBox">TextBox</param>
        /// <param name="defaultExt">Default file extension</param>
        /// <param name="filter">Extension filter</param>
        /// <param name="title">Dialog title</param>
        private void AskUserForFilePath(TextBox textBox, string defaultExt, string filter, string title)
        {
            // One OpenFileDialog is shared by both file browse buttons, so extension, filter and
            // title are reset on every call.
            this.openFileDialog1.DefaultExt = defaultExt;
            this.openFileDialog1.Filter = filter;
            this.openFileDialog1.Title = title;
            try
            {
                // The false argument is used wherever a path must be tested on disk, as it is in
                // IsFilePathExists; the checkbox form is applied only when the result is written
                // back.
                string path = PathHelper.TransformPath(textBox.Text, generationAbsolutePath, false);
                if (File.Exists(path))
                {   // try to set file name otherwise initial directory
                    openFileDialog1.FileName = path;
                }
                else
                {
                    if (Directory.Exists(path))
                    {   // try to set initial directory
                        openFileDialog1.InitialDirectory = path;
                    }
                    else
                    {   // try to set initial directory to my documents
                        openFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    }
                    // Clearing the name keeps an earlier selection from another browse button from
                    // showing up in the dialog.
                    openFileDialog1.FileName = string.Empty;
                }
            }
            catch (ArgumentException)
            {
                // Raised for text that cannot be used as a path; the dialog then opens with no
                // preset file instead of failing.
                openFileDialog1.FileName = string.Empty;
            }
            catch (PathTooLongException)
            {
                openFileDialog1.FileName = string.Empty;
            }
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Text is set twice, so TextChanged runs twice and button and error state are
                // refreshed with the final value.
                textBox.Text = this.openFileDialog1.FileName;
                CheckBox checkBox = this.textBoxCheckBoxDictionary[textBox] as CheckBox;
                // Rewrites the chosen file into the form selected by the partner checkbox, the
                // same rewrite that pathCheckBox_CheckedChanged and pathTextBox_Validating do.
                textBox.Text = PathHelper.TransformPath(textBox.Text, generationAbsolutePath, checkBox.Checked);
            }
        }
        private void includePathButton_Click(object sender, EventArgs e)
        {
            this.folderBrowserDialog1.Description = this.includePathLabel.Text;
            // Overwritten in every branch below; the value kept is an existing directory, the
            // user's documents folder, or empty when the text is not a usable path.
            this.folderBrowserDialog1.SelectedPath = this.includePathTextBox.Text;
            try
            {
                string path = PathHelper.TransformPath(this.includePathTextBox.Text, generationAbsolutePath, false);
                if (Directory.Exists(path))
                {   // existing directory - try to use it as selected path
                    this.folderBrowserDialog1.SelectedPath = path;
                }
                else
                {   // use my documents as selected path
                    this.folderBrowserDialog1.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
            }
            catch (ArgumentException)
            {
                this.folderBrowserDialog1.SelectedPath = string.Empty;
            }
            catch (PathTooLongException)
            {
                this.folderBrowserDialog1.SelectedPath = string.Empty;
            }
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                this.includePathTextBox.Text = this.folderBrowserDialog1.SelectedPath;
                // Same rewrite as for files: the dialog returns a full path, which is then
                // converted to the form the include checkbox asks for.
                this.includePathTextBox.Text = PathHelper.TransformPath(this.includePathTextBox.Text, this.generationAbsolutePath, this.includePathCheckBox.Checked);
            }
        }
        private void algorithmListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // A cancelled edit (null label) or an unchanged name needs no check and no re-sort.
            if (this.WasEditingAbortedOrIsNewNameLikeOldName(e))
            {
                return;
            }
            string mbText = null;
            // Names made only of spaces count as empty, so "   " is refused while " A " is
            // accepted with its spaces kept.
            if (e.Label.Trim().Length == 0)
            {
                mbText = Strings.NameIsEmpty;
            }
            else if (this.ContainsSubItemText(e.Label, 0))
            {
                mbText = Strings.AlgorithmNameExists;
            }
            if (!string.IsNullOrEmpty(mbText))
            {
                // Cancelling keeps the old name; the editor is then reopened so the user can
                // correct the entry at once.
                e.CancelEdit = true;
                MessageBox.Show(mbText, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.algorithmListView.Items[e.Item].BeginEdit();
                return;
            }
            this.newItemName = e.Label;
            this.renamedItem = this.algorithmListView.Items[e.Item];
            // While AfterLabelEdit runs, the item still has its old text, so sorting here would
            // use the old name; the timer sorts once the new text is in place.
            this.timer1.Enabled = true;
        }
        private bool WasEditingAbortedOrIsNewNameLikeOldName(LabelEditEventArgs e)
        {
            // Returns true for a cancelled edit (null label) or an unchanged name; both let the
            // caller skip all checks.
            return e.Label == null || this.algorithmListView.Items[e.Item].Text.Equals(e.Label);
        }
        private void pathTextBox_TextChanged(object sender, EventArgs e)
        {
            this.SetOkButtonAndExportMenuEnable();
            this.SetCreationButtonEnable();
            // Runs for every keystroke in any of the three path boxes, and also when code sets
            // their Text.
            this.SetErrorProvider();
        }
        private void pathTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            CheckBox checkBox = this.textBoxCheckBoxDictionary[textBox] as CheckBox;
            // Runs when focus leaves a path box, putting whatever was typed into the form chosen
            // by its checkbox.
            textBox.Text = PathHelper.TransformPath(textBox.Text, this.generationAbsolutePath, checkBox.Checked);
        }
        private void pathCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            TextBox textBox = this.textBoxCheckBoxDictionary[checkBox] as TextBox;
            // Toggling a checkbox rewrites the path at once; the TextChanged that follows
            // refreshes buttons and error icons.
            textBox.Text = PathHelper.TransformPath(textBox.Text, this.generationAbsolutePath, checkBox.Checked);
        }
        private void CreateAndInsertNewAlgorithmEntry(string name, string idText, bool isUsed)
        {
            ListViewItem item = new ListViewItem(name);
            item.SubItems.Add(idText);
            // Column 2 holds bool.ToString(), "True" or "False", which
            // SetRemoveAndRenameButtonEnable reads back with bool.Parse.
            item.SubItems.Add(isUsed.ToString());
            this.algorithmListView.Items.Add(item);
        }
        private string GetUniqueAlgorithmName()
        {
            // Counts up from 0 and returns the first free name; with "Algorithm 0" and "Algorithm
            // 2" present it returns "Algorithm 1".
            for (uint i = 0; i < uint.MaxValue; i++)
            {
                string str = "Algorithm " + i.ToString("d", CultureInfo.InvariantCulture.NumberFormat);
                if (!this.ContainsSubItemText(str, 0))
                {
                    return str;
                }
            }
            return null;
        }
        private string GetUniqueIndexText()
        {
            // Same search over column 1: with IDs "0", "1" and "3" present it returns "2".
            for (uint i = 0; i < uint.MaxValue; i++)
            {
                string str = i.ToString("d", CultureInfo.InvariantCulture.NumberFormat);
                if (!this.ContainsSubItemText(str, 1))
                {
                    return str;
                }
            }
            return null;
        }
        private void CopyDataFromGUIToCrcDataStructure(CRCDataStructure crcDataStructure)
        {
            // Clearing first makes the structure mirror the list exactly, so removed algorithms
            // are not kept.
            crcDataStructure.AlgorithmDefinitions.Clear();
            foreach (ListViewItem item in this.algorithmListView.Items)
            {
                // The ID text is parsed back to an int; for every entry the ID comes from
                // GetUniqueIndexText or from a loaded Index, so it is a decimal number.
                crcDataStructure.AlgorithmDefinitions.Add(item.SubItems[0].Text, int.Parse(item.SubItems[1].Text));
            }
            crcDataStructure.CrcHeaderFilePath = this.headerPathTextBox.Text;
            crcDataStructure.IncludePath = this.includePathTextBox.Text;
            crcDataStructure.FrameIdFilePath = this.frameIdPathTextBox.Text;
            crcDataStructure.IsCrcHeaderFilePathRelativeIfPossible = this.headerPathCheckBox.Checked;
            crcDataStructure.IsIncludePathRelativeIfPossible = this.includePathCheckBox.Checked;
            crcDataStructure.IsFrameIdFilePathRelativeIfPossible = this.frameIdPathCheckBox.Checked;
        }
        private void CopyDataFromCrcDataStructureToGUI(CRCDataStructure crcDataStructure)
        {
            // Replaces all entries, so an import drops whatever was listed before.
            this.algorithmListView.Items.Clear();
            foreach (IAlgorithmDefinition definition in crcDataStructure.AlgorithmDefinitions)
            {
                this.CreateAndInsertNewAlgorithmEntry(definition.Name, definition.Index.ToString(), definition.IsUsed);
            }
            // Setting Text fires TextChanged; setting Checked afterwards fires CheckedChanged only
            // when the value differs, and then rewrites the path just loaded.
            this.headerPathTextBox.Text = crcDataStructure.CrcHeaderFilePath;
            this.headerPathCheckBox.Checked = crcDataStructure.IsCrcHeaderFilePathRelativeIfPossible;
            this.includePathTextBox.Text = crcDataStructure.IncludePath;
            this.includePathCheckBox.Checked = crcDataStructure.IsIncludePathRelativeIfPossible;
            this.frameIdPathTextBox.Text = crcDataStructure.FrameIdFilePath;
            this.frameIdPathCheckBox.Checked = crcDataStructure.IsFrameIdFilePathRelativeIfPossible;
            // Refilling the list raises no handler that updates state, so all states are
            // recomputed here from the loaded values.
            this.SetOkButtonAndExportMenuEnable();
            this.SetCreationButtonEnable();
            this.SetRemoveAndRenameButtonEnable();
            this.SetErrorProvider();
            // Works on the structure just copied in, so the import that was just done can itself
            // lock further imports if it holds a used algorithm.
            this.SetImportMenuEnable(crcDataStructure);
        }
        /// <summary>
        /// Enables or disables the import menu.
        /// </summary>
        /// <param name="crcDataStructure">CRC data structure to import.</param>
        private void SetImportMenuEnable(CRCDataStructure crcDataStructure)
        {
            // do not change configuration when algorithms are in use:
            foreach (IAlgorithmDefinition definition in crcDataStructure.AlgorithmDefinitions)
            {
                // A single used definition is enough to disable import; with no definitions,
                // import stays enabled.
                if (definition.IsUsed)
                {
                    this.importToolStripMenuItem.Enabled = false;
                    return;
                }
            }
            this.importToolStripMenuItem.Enabled = true;
        }
        /// <summary>
        /// Returns whether the given item list contains a sub item with the specified <paramref name="text"/>.
        /// </summary>
        /// <param name="text">Specified text</param>
        /// <param name="subItemIndex">Index of the sub item</param>
        /// <returns>True if there is a sub item with the given <paramref name="text"/>, false otherwise</returns>
        private bool ContainsSubItemText(string text, int subItemIndex)
        {
            foreach (ListViewItem item in this.algorithmListView.Items)
            {
                // The count check skips items with fewer columns instead of throwing; comparison
                // is exact and case-sensitive.
                if (item.SubItems.Count > subItemIndex && item.SubItems[subItemIndex].Text.Equals(text))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Sets the error provider inclusive its error message.
        /// </summary>
        private void SetErrorProvider()
        {
            // The three checks are independent; each sets or clears the icon on its own label, so
            // any mix of errors can show at once.
            this.SetErrorProviderToHeaderPathTextBoxIfIsEmptyAndAlgorithmsExistOrPathIsInvalid();
            this.SetErrorProviderToIncludePathTextBoxIfPathIsInvalid();
            this.SetErrorProviderToFrameIdPathTextBoxIfIsInvalid();
        }
        private void SetErrorProviderToFrameIdPathTextBoxIfIsInvalid()
        {
            // An empty frame ID path is allowed; only a non-empty path that names no existing file
            // is marked.
            if (!string.IsNullOrEmpty(this.frameIdPathTextBox.Text) && !this.IsFilePathExists(this.frameIdPathTextBox.Text))
            {
                // The error is attached to the label rather than the text box, so the icon appears
                // next to the caption.
                this.errorProvider.SetError(this.frameIdPathLabel, Strings.PathDoesntExist);
                return;
            }
            // An empty message clears the icon, which is needed after the user has corrected the
            // path.
            this.errorProvider.SetError(this.frameIdPathLabel, string.Empty);
        }
        private void SetErrorProviderToIncludePathTextBoxIfPathIsInvalid()
        {
            // An empty include path is allowed; a non-empty one must name an existing directory.
            if (!string.IsNullOrEmpty(this.includePathTextBox.Text) && !this.IsIncludeDirectoryExists())
            {
                this.errorProvider.SetError(this.includePathLabel, Strings.PathDoesntExist);
                return;
            }
            this.errorProvider.SetError(this.includePathLabel, string.Empty);
        }
        private void SetErrorProviderToHeaderPathTextBoxIfIsEmptyAndAlgorithmsExistOrPathIsInvalid()
        {
            // An empty header path is an error only while algorithms exist; with an empty list it
            // falls through and the icon is cleared.
            if (string.IsNullOrEmpty(this.headerPathTextBox.Text))
            {
                if (this.algorithmListView.Items.Count != 0)
                {
                    this.errorProvider.SetError(this.headerPathLabel, Strings.PathMustBeSpecified);
                    return;
                }
            }
            else if (!this.IsFilePathExists(this.headerPathTextBox.Text))
            {
                this.errorProvider.SetError(this.headerPathLabel, Strings.PathDoesntExist);
                return;
            }
            this.errorProvider.SetError(this.headerPathLabel, string.Empty);
        }
        private void SetOkButtonAndExportMenuEnable()
        {
            // OK needs a header file that exists, or an empty header path with no algorithms, plus
            // an include path and a frame ID path that are each empty or exist; e.g. one algorithm
            // with an empty header path disables it.
            this.okButton.Enabled =
                (this.IsFilePathExists(this.headerPathTextBox.Text) || this.HeaderPathAndAlgorithmListAreEmpty) &&
                (string.IsNullOrEmpty(this.includePathTextBox.Text) || this.IsIncludeDirectoryExists()) &&
                (string.IsNullOrEmpty(this.frameIdPathTextBox.Text) || this.IsFilePathExists(this.frameIdPathTextBox.Text));
            // Export follows OK, so only configurations that OK would accept can be written to a
            // file.
            this.exportToolStripMenuItem.Enabled = this.okButton.Enabled;
        }
        private void SetCreationButtonEnable()
        {
            string filePath = PathHelper.TransformPath(this.headerPathTextBox.Text, this.generationAbsolutePath, false);
            // Only the shape of the path is checked here, not whether the file exists, because the
            // creation button is the way to make that file.
            this.creationButton.Enabled = FilePathIsValid(filePath);
        }
        /// <summary>
        /// Returns whether <paramref name="path"/> is a valid filePath.
        /// </summary>
        /// <param name="path">String that represents a filePath</param>
        /// <returns>True if <paramref name="path"/> is a valid filePath, false otherwise.</returns>
        private static bool FilePathIsValid(string path)
        {
            // filePath must not be null
            if (string.IsNullOrEmpty(path))
            {
                // A null or empty path is never a usable file name.
                return false;
            }
            // string must not be empty
            if (string.IsNullOrEmpty(path.Trim()))
            {
                // A path made only of white space, such as "   ", is refused too.
                return false;
            }
            // filePath must not contain invalid filePath characters
            if (path.IndexOfAny(Path.GetInvalidPathChars()) != -1)
            {
                return false;
            }
            // filename must not be null
            string filename = Path.GetFileName(path);
            // A path ending in a separator, such as "C:\dir\", yields an empty file name and is
            // refused, since it names a directory.
            if (string.IsNullOrEmpty(filename))
            {
                return false;
            }
            // filename must not contain invalid filename characters
            if (filename.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
            {
                return false;
            }
            return true;
        }
        private bool HeaderPathAndAlgorithmListAreEmpty
        {
            get
            {
                // True only when both are empty; it lets OK stay enabled for a configuration with
                // no algorithms and no header file.
                return string.IsNullOrEmpty(this.headerPathTextBox.Text) && this.algorithmListView.Items.Count == 0;
            }
        }
        private bool IsFilePathExists(string filePath)
        {
            // The path is first converted with the false form, as everywhere a path is tested on
            // disk.
            string path = PathHelper.TransformPath(filePath, this.generationAbsolutePath, false);
            return File.Exists(path);
        }
        private bool IsIncludeDirectoryExists()
        {
            string path = PathHelper.TransformPath(this.includePathTextBox.Text, this.generationAbsolutePath, false);
            return Directory.Exists(path);
        }
        private void SetRemoveAndRenameButtonEnable()
        {
            if (this.algorithmListView.SelectedItems.Count > 0)
            {
                // A used algorithm cannot be removed, but it can still be renamed; removal is
                // allowed only when column 2 reads "False".
                this.removeButton.Enabled = !bool.Parse(this.algorithmListView.SelectedItems[0].SubItems[2].Text);
                this.renameButton.Enabled = true;
            }
            else
            {
                this.removeButton.Enabled = false;
                this.renameButton.Enabled = false;
            }
        }
        private void creationButton_Click(object sender, EventArgs e)
        {
            // The header path is used with the false form for both the existence check and the
            // generator.
            string fileAbsolutePath = PathHelper.TransformPath(this.headerPathTextBox.Text, this.generationAbsolutePath, false);
            // check existing of header file and overwrite it
            if (File.Exists(fileAbsolutePath))
            {
                string question = String.Format("The file {0} already exists. Do you want to replace it?", fileAbsolutePath);
                // Button2 makes Cancel the default, so pressing Enter does not overwrite the
                // existing file.
                DialogResult dialogResult = MessageBox.Show(question, Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                if (dialogResult == DialogResult.Cancel)
                {
                    return;
                }
            }
            // create dictionary that contains CRC algorithm definitions
            Dictionary<int, string> algorithmDefinitions = new Dictionary<int, string>();
            foreach (ListViewItem item in this.algorithmListView.Items)
            {
                // The map is keyed by ID, so each ID may appear only once; Dictionary.Add throws
                // if an ID is repeated.
                algorithmDefinitions.Add(int.Parse(item.SubItems[1].Text), item.SubItems[0].Text);
            }
            // create a default parameter object in case of no configuration GUI
            DefaultCrcFileGeneratorParameters parameters =
                new DefaultCrcFileGeneratorParameters(fileAbsolutePath, algorithmDefinitions);
            // create generator object in order to create the CRC file
            CrcFileGenerator crcFileGenerator = new CrcFileGenerator(this.sendMessage);
            // Start and finish messages are both sent even when generation is incomplete, so the
            // log always shows a matching pair.
            this.sendMessage(MessageIDList.InformationStartingCrcGenerator, MessagePriority.Priority3, this);
            try
            {
                crcFileGenerator.GenerateCode(parameters, this.configDataStructure);
            }
            catch (IncompletedCodeGenerationException)
            {
                // An incomplete generation is reported through the message delegate and does not
                // stop the rest of the handler.
                this.sendMessage(MessageIDList.ErrorCrcGeneratorIncomplete, MessagePriority.Error, this);
            }
            this.sendMessage(MessageIDList.InformationFinishedCrcGenerator, MessagePriority.Priority3, this);
            // Generation may have created the header file, so OK, the error icons and the creation
            // button are re-evaluated.
            this.SetOkButtonAndExportMenuEnable();
            this.SetErrorProvider();
            this.SetCreationButtonEnable();
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is switched off first so that only a confirmed rename, or an explicit
            // restart below, lets it tick again.
            this.timer1.Enabled = false;
            // Sorting waits until the item shows the name accepted in AfterLabelEdit; clearing
            // renamedItem keeps later ticks from sorting again.
            if (this.renamedItem != null && this.renamedItem.Text.Equals(this.newItemName))
            {
                this.renamedItem = null;
                this.algorithmListView.Sort();
            }
            else
            {   // maybe sort needs more time so restart timer
                // The new name is not in place yet, so the check is tried again on the next tick.
                this.timer1.Enabled = true;
            }
        }
        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult result = this.exportCrcConfigDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                try
                {
                    FileStream fileStream = new FileStream(this.exportCrcConfigDialog.FileName, FileMode.Create, FileAccess.Write);
                    // A separate structure is written, so exporting never changes the
                    // configuration the caller will receive on OK.
                    CRCDataStructure crcDataStructure = new CRCDataStructure();
                    this.CopyDataFromGUIToCrcDataStructure(crcDataStructure);
                    crcDataStructure.Write(fileStream);
                    fileStream.Close();
                }
                catch (NotSupportedException)
                {
                    this.sendMessage(MessageIDList.ErrorCannotOpenFileBecausePathIsInvalid, MessagePriority.Error, this);
                }
                catch (DirectoryNotFoundException)
                {
                    this.sendMessage(MessageIDList.ErrorCannotOpenFileBecausePathIsInvalid, MessagePriority.Error, this);
                }
                catch (ArgumentException)
                {
                    // Argument errors from opening the stream are handled by a shared routine in
                    // CrcFileGenerator, which receives the file name, the delegate and this form.
                    CrcFileGenerator.FileStreamArgumentExceptionHandling(this.exportCrcConfigDialog.FileName, this.sendMessage, this);
                }
                catch (SecurityException)
                {
                    this.sendMessage(MessageIDList.ErrorCannotCreateFileBecauseOfMissinDiskPermissions, MessagePriority.Error, this);
                }
                catch (UnauthorizedAccessException)
                {
                    this.sendMessage(MessageIDList.ErrorCannotCreateFileBecauseOfMissinDiskPermissions, MessagePriority.Error, this);
                }
                catch (PathTooLongException)
                {
                    this.sendMessage(MessageIDList.ErrorCannotCreateFileBecausePathIsTooLong, MessagePriority.Error, this);
                }
                catch (IOException ex)
                {
                    // The I/O catch is last because PathTooLongException and
                    // DirectoryNotFoundException derive from IOException and have their own
                    // messages above.
                    this.sendMessage(MessageIDList.ErrorIO, MessagePriority.Error, this, ex.Message);
                }
            }
        }
        private void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult result = this.importCrcConfigDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                try
                {
                    // The using block closes the stream on every path out, including the early
                    // returns from the inner XML catches.
                    using (FileStream fileStream = new FileStream(this.importCrcConfigDialog.FileName, FileMode.Open, FileAccess.Read))
                    {
                        try
                        {
                            CRCDataStructure crcDataStructure = new CRCDataStructure();
                            // The file is read into a new structure and reaches the GUI only if
                            // reading succeeds, so a bad file leaves the current entries
                            // untouched.
                            crcDataStructure.Read(fileStream);
                            // Only the controls are filled; the crcDataStructure field is changed
                            // only if the user then presses OK.
                            this.CopyDataFromCrcDataStructureToGUI(crcDataStructure);
                        }
                        catch (XmlSchemaValidationException exception)
                        {
                            // Schema errors are caught inside the using block so that the message
                            // carries the validator's own text.
                            this.sendMessage(MessageIDList.ErrorFileContentIsInvalid, MessagePriority.Error, this, exception.Message);
                            return;
                        }
                        catch (XmlException exception)
                        {   // e.g. (hex) characters are continously separated by white space character:
                            this.sendMessage(MessageIDList.ErrorIO, MessagePriority.Error, this, exception.Message);
                            return;
                        }
                    }
                }
                catch (NotSupportedException)
                {
                    this.sendMessage(MessageIDList.ErrorCannotOpenFileBecausePathIsInvalid, MessagePriority.Error, this);
                }
                catch (DirectoryNotFoundException)
                {
                    this.sendMessage(MessageIDList.ErrorCannotOpenFileBecausePathIsInvalid, MessagePriority.Error, this);
                }
                catch (ArgumentException)
                {
                    CrcFileGenerator.FileStreamArgumentExceptionHandling(this.importCrcConfigDialog.FileName, this.sendMessage, this);
                }
                catch (SecurityException)
                {
                    this.sendMessage(MessageIDList.ErrorCannotOpenFileBecauseOfMissinDiskPermissions, MessagePriority.Error, this);
                }
                catch (UnauthorizedAccessException)
                {
                    this.sendMessage(MessageIDList.ErrorCannotOpenFileBecauseOfMissinDiskPermissions, MessagePriority.Error, this);
                }
                catch (PathTooLongException)
                {
                    this.sendMessage(MessageIDList.ErrorCannotOpenFileBecausePathIsTooLong, MessagePriority.Error, this);
                }
                catch (FileNotFoundException ex)
                {
                    // FileNotFoundException must come before IOException, which it derives from,
                    // so that the missing file name is reported.
                    this.sendMessage(MessageIDList.ErrorFileNotFound, MessagePriority.Error, this, ex.FileName);
                }
                catch (IOException ex)
                {
                    this.sendMessage(MessageIDList.ErrorIO, MessagePriority.Error, this, ex.Message);
                }
            }
        }
    }
}
