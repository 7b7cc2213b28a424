/*
 * Checks the project settings dialog, the CRC C file, the controller overview and the element
 * selection window on a form that has imported the sample matrix. Each test builds the window with
 * the main form's own objects, changes its private controls through MainFormFixture, and calls
 * click and validation handlers directly. It then reads back what the configuration holds, through
 * GlobalAccessor.ParameterAccess, the hardware wrapper or the generator manager. The dialog is
 * shown modeless, so the handlers of OK and Cancel return to the test. Logged message texts show
 * what the code reported. Each body runs in the fixture's program domain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Schema;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ParameterClasses;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls.ProjectSettings;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using Xunit;

namespace FlexRayConfigurationTool.Tests
{
    /// <summary>
    /// The project settings dialog with its tabs, the CRC file, the controller overview and the element selection,
    /// each after a matrix import, through the code their handlers run after the licence check.
    /// </summary>
    public class SettingsDialogTests
    {
        private static GUIMainForm ImportedForm()
        {
            // The caller owns the returned form and disposes it with using.
            GUIMainForm form = MainFormFixture.Create();
            // The import must succeed; otherwise the test stops here.
            Assert.True(MainFormFixture.Import(form));
            return form;
        }

        /// <summary>
        /// The dialog generelPropertiesToolStripMenuItem_Click builds, shown modeless so that OK and Cancel can be clicked.
        /// </summary>
        private static ProjectSettingsDialog OpenSettings(GUIMainForm form)
        {
            // The same configuration manager is passed to the dialog and supplies its parameter
            // access.
            IFlexRayConfigurationManager manager = MainFormFixture.Get<IFlexRayConfigurationManager>(form, "FlexRayConfigManager");
            // The project components container is passed twice, in the two places where the dialog
            // takes it.
            var dialog = new ProjectSettingsDialog(form.ProjectComponentsContainer, MainFormFixture.Get<DataManagerTreeNodeTransformer>(form, "dataTransformer"), form.HardwareWrapper,
                GUIMainForm.SendMessageFunction, form.ProjectComponentsContainer, (string)MainFormFixture.Call(form, "GetWindowTitleProjectName"), form.ProjectManager.CurrentProjectName,
                manager, MainFormFixture.Get<IMessageManagerMessageProvider>(form, "m_MMProvider"), form, manager.GetParameterAccess());
            // Show instead of ShowDialog, so that the call returns and the test can use the
            // dialog's controls.
            dialog.Show(form);
            return dialog;
        }

        private static T Tab<T>(ProjectSettingsDialog dialog, int index, T panel)
        {
            // Switches the dialog's tab control to the given page, then returns the panel
            // unchanged for inline use. Index 2 is used with crc_panel and 3 with
            // generators_panel.
            MainFormFixture.Get<TabControl>(dialog, "tabControl1").SelectedIndex = index;
            return panel;
        }

        private static void Click(object control, string handler)
        {
            // Handlers are called with a null sender and empty arguments, so only handlers that
            // use neither can be driven this way.
            MainFormFixture.Call(control, handler, null, EventArgs.Empty);
        }

        private static T Value<T>(IObjectBase element, IDataAccessor<T> parameter)
        {
            // Reads a stored value through the same parameter access the dialog writes with. Unset
            // values come back as null for the nullable types used here.
            return GlobalAccessor.ParameterAccess.GetParameter(element, parameter);
        }

        private static string[] Messages(GUIMainForm form)
        {
            // Only the texts are returned, so checks can look for a prefix or a whole message.
            return MainFormFixture.Get<IMessageManagerMessageProvider>(form, "m_MMProvider").AllMessages.Select(m => m.MessageText).ToArray();
        }

        private static string[] Algorithms(CRC_Panel crc)
        {
            // One "name=index" string for each row, from the first two columns, for example
            // "Algorithm 2=2".
            return MainFormFixture.Get<ListView>(crc, "algorithmListView").Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + "=" + i.SubItems[1].Text).ToArray();
        }

        private static IObjectBase CrcSettings
        {
            // The single CRC settings object below the project settings. First throws if there is
            // none.
            get { return GlobalAccessor.BDASHelper.BusCfgProjectSettings.Relations.IsParentOfBusCfgCrcSettings.Children(GlobalAccessor.ProjectSettings).First(); }
        }

        [Fact]
        public void GeneralTabStoresOnOkAndCancelTakesBackTheMultipleBusSettingsTheGridPassedOn()
        {
            MainFormFixture.Run(() =>
            {
                using (GUIMainForm form = ImportedForm())
                {
                    var data = GlobalAccessor.BDASHelper.BusCfgProjectSettings.Data;
                    // Cancel runs first. Its checks require that nothing was stored, so the OK
                    // pass starts from unset values.
                    foreach (bool ok in new[] { false, true })
                    {
                        ProjectSettingsDialog dialog = OpenSettings(form);
                        // The object shown in the General tab's property grid; its setters stand
                        // in for edits in the grid.
                        GenerelProperties properties = MainFormFixture.Get<GenerelProperties>(dialog.generelPanel, "properties");
                        properties.PhysicalBusAccessAlias = "FlexRayBus";
                        properties.SaveRelativeFIBEXPath = true;
                        properties.EnableMultipleBusses = true;
                        properties.ConfigurationID = "2";
                        properties.AutomaticComDeliverTaskOffsetShift = 3;
                        // The setters may already pass values on, but Cancel must take every one
                        // of them back, as the checks that expect nothing stored require.
                        Click(dialog, ok ? "b_Ok_Click" : "b_Cancel_Click");

                        Assert.Equal(ok ? "FlexRayBus" : null, Value(GlobalAccessor.ProjectSettings, data.PhysicalBusAccessAlias));
                        // Unset nullable values count as false or 0 through ??, so the Cancel pass
                        // compares them with the defaults.
                        Assert.Equal(ok, Value(GlobalAccessor.ProjectSettings, data.SaveRelativeCommunicationClusterPath) ?? false);
                        Assert.Equal(ok, Value(GlobalAccessor.ProjectSettings, data.PreparedForMultipleBussesOnCN) ?? false);
                        Assert.Equal(ok ? 2u : 0u, Value(GlobalAccessor.ProjectSettings, data.ConfigurationId) ?? 0u);
                        Assert.Equal(ok ? 3u : 0u, Value(GlobalAccessor.ProjectSettings, data.AutomaticComDeliverTaskOffsetShift) ?? 0u);
                    }
                }
            });
        }

        [Fact]
        public void OkMarksTheProjectChangedOnlyAfterAChangeOnTheHardwareGeneralOrCrcTab()
        {
            MainFormFixture.Run(() =>
            {
                using (GUIMainForm form = ImportedForm())
                {
                    // Entry 0 changes nothing. Each later entry changes the hardware, General or
                    // CRC tab: a board, a margin, a General value, an algorithm with a C file
                    // path, a bare added algorithm, and a removed algorithm.
                    Action<ProjectSettingsDialog>[] changes =
                    {
                        d => { },
                        d => MainFormFixture.Get<ListBox>(d.hardware_panel, "listBox1").SelectedItem = "PB200",
                        d => MainFormFixture.Get<NumericUpDown>(d.hardware_panel, "rxMarginNumericUpDown").Value = 2m,
                        d => MainFormFixture.Get<GenerelProperties>(d.generelPanel, "properties").AutomaticComDeliverTaskOffsetShift = 3,
                        d => { Click(d.crc_panel, "addButton_Click"); MainFormFixture.Get<TextBox>(d.crc_panel, "headerPathTextBox").Text = "user_crc.c"; },
                        d => Click(d.crc_panel, "addButton_Click"),
                        d => { MainFormFixture.Get<ListView>(Tab(d, 2, d.crc_panel), "algorithmListView").Items[0].Selected = true; Click(d.crc_panel, "removeButton_Click"); },
                    };
                    // Each pass opens a fresh dialog, so the changes do not add up across passes.
                    for (int i = 0; i < changes.Length; i++)
                    {
                        // As after saving: the title has no "*".
                        MainFormFixture.Call(form.ProjectManager, "SetUnchanged");
                        ProjectSettingsDialog dialog = OpenSettings(form);
                        changes[i](dialog);
                        Click(dialog, "b_Ok_Click");
                        // Only the no-change pass leaves the title without "*"; every real change
                        // marks the project changed on OK.
                        Assert.Equal(i > 0, form.Text.Contains("*"));
                    }
                }
            });
        }

        [Fact]
        public void HardwareTabChecksTheBoardsKeepsTheMarginsAndStoresOnOk()
        {
            MainFormFixture.Run(() =>
            {
                using (GUIMainForm form = ImportedForm())
                {
                    ProjectSettingsDialog dialog = OpenSettings(form);
                    Hardware_Panel panel = dialog.hardware_panel;
                    Button ok = MainFormFixture.Get<Button>(dialog, "b_Ok");
                    // Processor board, IO board and controller module lists, in that order from
                    // top to bottom.
                    ListBox processor = MainFormFixture.Get<ListBox>(panel, "listBox1"), io = MainFormFixture.Get<ListBox>(panel, "listBox2"), controller = MainFormFixture.Get<ListBox>(panel, "listBox3");
                    NumericUpDown rx = MainFormFixture.Get<NumericUpDown>(panel, "rxMarginNumericUpDown");

                    // One controller channel cannot carry the matrix's two channels: the check refuses and OK is off.
                    controller.SelectedItem = "CC1";
                    // The board check runs as soon as the selection changes and disables OK at
                    // once.
                    Assert.False(ok.Enabled);
                    // Another board refills the lists below it and keeps the stored choices they still offer.
                    processor.SelectedItem = "PB200";
                    // After the processor changes, IO10 and CC2 remain selected because the
                    // refilled lists still offer them.
                    Assert.Equal(new[] { "IO10", "CC2" }, new[] { io.SelectedItem, controller.SelectedItem });
                    Assert.True(ok.Enabled);
                    io.SelectedItem = "IO20";
                    // IO20 offers the controller modules CC2 and CC4.
                    Assert.Equal(new[] { "CC2", "CC4" }, controller.Items.Cast<string>());
                    controller.SelectedItem = "CC4";
                    Assert.True(ok.Enabled);

                    rx.Value = 2.5m;
                    // The margin reaches the hardware wrapper as soon as the control changes,
                    // before OK.
                    Assert.Equal(2.5, form.HardwareWrapper.RXSlotSafetyMarginFactor);
                    Click(panel, "safetyMarginsResetButton_Click");
                    // Reset puts the RX margin back to 1.
                    Assert.Equal(1m, rx.Value);
                    rx.Value = 3m;
                    Click(dialog, "b_Ok_Click");
                    // OK stores the three board choices in the hardware wrapper.
                    Assert.Equal(new[] { "PB200", "IO20", "CC4" }, new[] { form.HardwareWrapper.UsedProcessorBoardType, form.HardwareWrapper.UsedIOBoardType, form.HardwareWrapper.UsedControllerModule });
                    Assert.Equal(3.0, form.HardwareWrapper.RXSlotSafetyMarginFactor);

                    dialog = OpenSettings(form);
                    MainFormFixture.Get<NumericUpDown>(dialog.hardware_panel, "rxMarginNumericUpDown").Value = 5m;
                    MainFormFixture.Get<ListBox>(dialog.hardware_panel, "listBox3").SelectedItem = "CC2";
                    // Cancel restores the stored margin and module, although the margin control
                    // had already passed 5 on.
                    Click(dialog, "b_Cancel_Click");
                    Assert.Equal(3.0, form.HardwareWrapper.RXSlotSafetyMarginFactor);
                    Assert.Equal("CC4", form.HardwareWrapper.UsedControllerModule);
                }
            });
        }

        [Fact]
        public void CrcTabAddsRemovesAndRenamesAlgorithmsAndKeepsPathsRelativeToTheGenerationPath()
        {
            MainFormFixture.Run(() =>
            {
                using (GUIMainForm form = ImportedForm())
                {
                    ProjectSettingsDialog dialog = OpenSettings(form);
                    CRC_Panel crc = Tab(dialog, 2, dialog.crc_panel);
                    ListView list = MainFormFixture.Get<ListView>(crc, "algorithmListView");
                    TextBox header = MainFormFixture.Get<TextBox>(crc, "headerPathTextBox");
                    CheckBox relative = MainFormFixture.Get<CheckBox>(crc, "headerPathCheckBox");
                    Button ok = MainFormFixture.Get<Button>(dialog, "b_Ok");
                    string generationPath = form.ProjectComponentsContainer.GeneratorsManager.AbsoluteGenerationPath;

                    // Three adds create Algorithm 0, 1 and 2 with matching indexes.
                    for (int i = 0; i < 3; i++)
                    {
                        Click(crc, "addButton_Click");
                    }
                    list.Items[1].Selected = true;
                    // Removes the second row, Algorithm 1, which frees its name and index 1.
                    Click(crc, "removeButton_Click");
                    Click(crc, "addButton_Click");
                    // The next add reuses the freed name and index 1 and appends its row at the
                    // end.
                    Assert.Equal(new[] { "Algorithm 0=0", "Algorithm 2=2", "Algorithm 1=1" }, Algorithms(crc));

                    // Algorithms need the CRC C file: OK stays off until its path is given.
                    Assert.False(ok.Enabled);
                    // An absolute path below the generation path.
                    header.Text = Path.Combine(generationPath, "crc", "user_crc.c");
                    // Validation turns a path below the generation path into a relative one with
                    // backslashes.
                    MainFormFixture.Call(crc, "PathTextBox_Validating", header, new CancelEventArgs());
                    Assert.Equal(".\\crc\\user_crc.c", header.Text);
                    relative.Checked = false;
                    // Unchecking the relative box shows the absolute path again; checking it
                    // restores the relative form.
                    Assert.Equal(Path.Combine(generationPath, "crc", "user_crc.c"), header.Text);
                    relative.Checked = true;
                    // With an algorithm present and the C file path given, OK turns on.
                    Assert.True(ok.Enabled);

                    // An aborted edit and an unchanged name leave the row; a new name is taken once the list shows it.
                    MainFormFixture.Call(crc, "algorithmListView_AfterLabelEdit", list, new LabelEditEventArgs(0, null));
                    // A null label is an aborted edit, and the old name is an unchanged one;
                    // neither records a renamed row.
                    MainFormFixture.Call(crc, "algorithmListView_AfterLabelEdit", list, new LabelEditEventArgs(0, "Algorithm 0"));
                    Assert.Null(MainFormFixture.Get<ListViewItem>(crc, "m_RenamedItem"));
                    // A new name records the row in m_RenamedItem, which handles the row once the
                    // list shows the new text.
                    MainFormFixture.Call(crc, "algorithmListView_AfterLabelEdit", list, new LabelEditEventArgs(0, "Crc32"));
                    Assert.Same(list.Items[0], MainFormFixture.Get<ListViewItem>(crc, "m_RenamedItem"));
                    // Puts the new label into the row, as the list view does after the edit.
                    list.Items[0].Text = "Crc32";
                    // The refusal asks whether the name is taken, an empty name or an existing one.
                    Assert.True((bool)MainFormFixture.Call(crc, "ContainsSubItemText", "Algorithm 2", 0));

                    Click(dialog, "b_Ok_Click");
                    // The algorithms stored under the CRC settings object by OK.
                    IEnumerable<IObjectBase> stored = GlobalAccessor.BDASHelper.BusCfgCrcSettingsIfc.Relations.IsParentOfBusCfgCrcAlgorithm.Children(CrcSettings);
                    var algorithm = GlobalAccessor.BDASHelper.BusCfgCrcAlgorithmIfc.Data;
                    // The stored order is not checked, so the strings are sorted. The renamed
                    // algorithm keeps index 0.
                    Assert.Equal(new[] { "Algorithm 1=1", "Algorithm 2=2", "Crc32=0" }, stored.Select(a => Value(a, algorithm.Name) + "=" + Value(a, algorithm.Index)).OrderBy(s => s));
                    // The header path is stored in its relative form.
                    Assert.Equal(".\\crc\\user_crc.c", Value(CrcSettings, GlobalAccessor.BDASHelper.BusCfgCrcSettingsIfc.Data.CrcHeaderFilePath));
                    // A newly opened dialog reads the stored algorithms back and shows the rows in
                    // the same order as before OK.
                    Assert.Equal(new[] { "Crc32=0", "Algorithm 2=2", "Algorithm 1=1" }, Algorithms(OpenSettings(form).crc_panel));
                }
            });
        }

        [Fact]
        public void CrcSettingsExportedAsTheExportButtonWritesThemAreImportedBackAndAnotherXmlIsRefused()
        {
            MainFormFixture.Run(() =>
            {
                using (GUIMainForm form = ImportedForm())
                {
                    string file = Path.Combine(Path.GetTempPath(), "SettingsDialogTests_crc.xml");
                    CRC_Panel crc = OpenSettings(form).crc_panel;
                    // Two adds give Algorithm 0 and Algorithm 1, the rows checked after the
                    // import.
                    Click(crc, "addButton_Click");
                    Click(crc, "addButton_Click");
                    MainFormFixture.Get<TextBox>(crc, "headerPathTextBox").Text = ".\\user_crc.c";
                    MainFormFixture.Get<TextBox>(crc, "includePathTextBox").Text = "/usr/include/crc";
                    bool converted;
                    // Stored relative to the generation path; the converted flag is not used.
                    MainFormFixture.Get<TextBox>(crc, "frameIdPathTextBox").Text = GlobalAccessor.FlexRayConfigurationManager.GetPathHelper().TransformPath(
                        MainFormFixture.DataFile("Sample.xml"), form.ProjectComponentsContainer.GeneratorsManager.AbsoluteGenerationPath, true, out converted);
                    // The export button, its save dialog confirmed with the file name.
                    File.Delete(file);
                    // The export's save dialog opens with this name, so confirming it writes here.
                    MainFormFixture.Get<SaveFileDialog>(crc, "exportCrcConfigDialog").FileName = file;
                    var timer = new Timer { Interval = 500, Enabled = true };
                    // b_Export_Click waits in the save dialog. The timer's tick runs in that
                    // dialog's loop and presses the accept button of the last open form; ?. skips
                    // a form without one.
                    timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Last().AcceptButton?.PerformClick();
                    Click(crc, "b_Export_Click");
                    timer.Dispose();

                    crc = OpenSettings(form).crc_panel;
                    // The panel is emptied and the frame ID box unchecked, so every value checked
                    // below must come from the import.
                    MainFormFixture.Get<ListView>(crc, "algorithmListView").Items.Clear();
                    MainFormFixture.Get<TextBox>(crc, "headerPathTextBox").Text = "";
                    MainFormFixture.Get<CheckBox>(crc, "frameIdPathCheckBox").Checked = false;
                    string refused = Path.Combine(Path.GetTempPath(), "SettingsDialogTests_refused.xml");
                    // The sample matrix is valid XML that does not match the CRC settings schema.
                    File.Copy(MainFormFixture.DataFile("Sample.xml"), refused, true);
                    // The schema refusal comes out of ImportCRCFile as an exception.
                    Assert.Throws<XmlSchemaValidationException>(() => crc.ImportCRCFile(refused));
                    // The refused file is closed again: it can be written.
                    File.WriteAllText(refused, "");
                    // The refused import added no algorithm.
                    Assert.Empty(Algorithms(crc));
                    crc.ImportCRCFile(file);
                    Assert.Equal(new[] { "Algorithm 0=0", "Algorithm 1=1" }, Algorithms(crc));
                    Assert.Equal(".\\user_crc.c", MainFormFixture.Get<TextBox>(crc, "headerPathTextBox").Text);
                    Assert.Equal("/usr/include/crc", MainFormFixture.Get<TextBox>(crc, "includePathTextBox").Text);
                    // The import sets the header path's relative box back on.
                    Assert.True(MainFormFixture.Get<CheckBox>(crc, "headerPathCheckBox").Checked);
                    // The imported frame ID path is valid with its imported relative box: OK stays on.
                    Assert.True(MainFormFixture.Get<Button>(crc.ParentForm, "b_Ok").Enabled);
                }
            });
        }

        [Fact]
        public void CrcCFileListsTheAlgorithmsAndTheCrcSignalsAndAPathThatCannotBeWrittenCancels()
        {
            MainFormFixture.Run(() =>
            {
                using (GUIMainForm form = ImportedForm())
                {
                    DataManagerTreeNodeTransformer transformer = MainFormFixture.Get<DataManagerTreeNodeTransformer>(form, "dataTransformer");
                    // The whole matrix is assigned, so its frames and signals take part in the CRC
                    // file.
                    transformer.AssignElementHandlersToConfiguration(transformer.FIBEXRootElement.Children, EConfigurationMode.Simulation);
                    // First frame that has at least one signal instance; First throws if none
                    // does.
                    IObjectBase frame = GlobalAccessor.BDASHelper.BusCfgFrameIfc.TopNodes.First(f => GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(f).Any());
                    IObjectBase signalInstance = GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(frame).First();
                    // The frame's TX CRC uses algorithm 1, and its first signal instance takes
                    // part in that calculation.
                    GlobalAccessor.ParameterAccess.SetParameter<int?>(frame, GlobalAccessor.BDASHelper.BusCfgFrameIfc.Data.TXCRCAlgorithmId, 1);
                    GlobalAccessor.ParameterAccess.SetParameter<bool?>(signalInstance, GlobalAccessor.BDASHelper.BusCfgSignalInstanceIfc.Data.IsUsedForTXCRCCalculation, true);
                    IObjectBase signal = GlobalAccessor.BDASHelper.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(signalInstance).First();

                    // A new folder name for each run, so no earlier file can be read by mistake;
                    // the creation makes the folder.
                    string folder = Path.Combine(Path.GetTempPath(), "SettingsDialogTests_" + Guid.NewGuid().ToString("N"));
                    string file = Path.Combine(folder, "user_crc.c");
                    CRC_Panel crc = OpenSettings(form).crc_panel;
                    Click(crc, "addButton_Click");
                    Click(crc, "addButton_Click");
                    // An absolute path, so the file lands in the new folder.
                    MainFormFixture.Get<TextBox>(crc, "headerPathTextBox").Text = file;
                    // Writes the C file for the panel's two algorithms and the configuration's CRC
                    // frames and signals.
                    Click(crc, "creationButton_Click");

                    string code = File.ReadAllText(file);
                    // The file names itself, has one switch case for each algorithm index with its
                    // name, and lists the sending frames with their CRC signals.
                    Assert.Contains("*   user_crc.c", code);
                    Assert.Contains("case 0: // Algorithm 0", code);
                    Assert.Contains("case 1: // Algorithm 1", code);
                    Assert.Contains(" * Sending frames:", code);
                    Assert.Contains(GlobalAccessor.BDASHelper.BusCfgShortNameAccessor.GetValue(frame) + ":", code);
                    Assert.Contains(GlobalAccessor.BDASHelper.BusCfgShortNameAccessor.GetValue(signal), code);
                    // No template placeholder is left unfilled.
                    Assert.DoesNotContain("TEMPLATE_", code);
                    // The log names the written file.
                    Assert.Contains("MSG_CRCFileIsGenerated: " + file, Messages(form));

                    // A file where the folder should be: the generation is cancelled and says why.
                    MainFormFixture.Get<TextBox>(crc, "headerPathTextBox").Text = Path.Combine(file, "again.c");
                    Click(crc, "creationButton_Click");
                    // The path runs through a file, so no file is written and the log says the
                    // generation was cancelled.
                    Assert.False(File.Exists(Path.Combine(file, "again.c")));
                    Assert.Contains("ERR_GENERATION_CANCELED", Messages(form));
                    Directory.Delete(folder, true);

                    // A frame uses algorithm 1: the tab shows it used and does not let it be removed.
                    Click(crc.ParentForm, "b_Ok_Click");
                    ProjectSettingsDialog dialog = OpenSettings(form);
                    ListView list = MainFormFixture.Get<ListView>(Tab(dialog, 2, dialog.crc_panel), "algorithmListView");
                    // The third column shows whether a frame uses the algorithm: index 0 is not
                    // used, index 1 is.
                    Assert.Equal(new[] { "False", "True" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));
                    list.Items[1].Selected = true;
                    // A used algorithm's remove button stays off while its row is selected.
                    Assert.False(MainFormFixture.Get<Button>(dialog.crc_panel, "removeButton").Enabled);
                }
            });
        }

        [Fact]
        public void GeneratorsTabKeepsEachGeneratorsSettingsTillOkAndAChangedPathMovesTheCrcRelativePaths()
        {
            MainFormFixture.Run(() =>
            {
                using (GUIMainForm form = ImportedForm())
                {
                    var generators = form.ProjectComponentsContainer.GeneratorsManager;
                    string oldPath = generators.AbsoluteGenerationPath, newPath = Path.Combine(Path.GetTempPath(), "SettingsDialogTestsOut");
                    ProjectSettingsDialog dialog = OpenSettings(form);
                    TreeView tree = MainFormFixture.Get<TreeView>(Tab(dialog, 3, dialog.generators_panel), "treeView");
                    PropertyGrid grid = MainFormFixture.Get<PropertyGrid>(dialog.generators_panel, "propertyGrid");
                    TextBox header = MainFormFixture.Get<TextBox>(dialog.crc_panel, "headerPathTextBox");
                    // A path relative to the old generation path, to be followed when the path
                    // changes.
                    header.Text = ".\\crc\\user_crc.c";

                    // The COM generator's node among the children of the first root node.
                    TreeNode com = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "ComCodeGenerator");
                    tree.SelectedNode = com;
                    GeneratorParameterProviderStore settings = (GeneratorParameterProviderStore)grid.SelectedObject;
                    // The grid edits the settings object held in the node's Tag.
                    Assert.Same(com.Tag, settings);
                    settings.IntegrityCheck = !settings.IntegrityCheck;
                    // The flipped value lives only in the dialog's store; the generator keeps its
                    // old value until OK.
                    Assert.NotEqual(settings.IntegrityCheck, generators.GetGenerator("ComCodeGenerator").GetGeneratorSettings().GetParameter("IntegrityCheck").Value);

                    // A new generation path typed into the grid: the relative CRC paths keep their files.
                    TextBox frameIds = MainFormFixture.Get<TextBox>(dialog.crc_panel, "frameIdPathTextBox");
                    bool converted;
                    // The frame ID path is made relative to the old generation path, so the path
                    // change must move it too.
                    frameIds.Text = GlobalAccessor.FlexRayConfigurationManager.GetPathHelper().TransformPath(MainFormFixture.DataFile("Sample.xml"), oldPath, true, out converted);
                    // The root node brings the global settings into the grid.
                    tree.SelectedNode = tree.Nodes[0];
                    GlobalGeneratorParameterProviderStore global = (GlobalGeneratorParameterProviderStore)grid.SelectedObject;
                    // A relative generation path is refused with a WarningException.
                    Assert.Throws<WarningException>(() => global.AbsolutePath = "relative/out");
                    GridItem pathItem = grid.SelectedGridItem;
                    // Climbs from the selected item to the root of the grid's item tree.
                    while (pathItem.Parent != null)
                    {
                        pathItem = pathItem.Parent;
                    }
                    // The AbsolutePath item lies two levels below the root, in a category; Single
                    // throws unless exactly one matches.
                    grid.SelectedGridItem = pathItem.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).Single(g => g.PropertyDescriptor != null && g.PropertyDescriptor.Name == "AbsolutePath");
                    // Mono's grid: the value's text box in the grid's view, typed into and left with Enter.
                    TextBox typed = MainFormFixture.Get<TextBox>(MainFormFixture.Get<Control>(MainFormFixture.Get<Control>(grid, "property_grid_view"), "grid_textbox"), "textbox");
                    // Typing into the grid's own text box and pressing Enter commits the value as
                    // an edit would.
                    typed.Text = newPath;
                    MainFormFixture.Call(typed, "ProcessDialogKey", Keys.Return);
                    Assert.Equal(newPath, global.AbsolutePath);
                    // After the path change, the header path is shown absolute below the old path,
                    // so it still names the same file.
                    Assert.Equal(Path.Combine(oldPath, "crc", "user_crc.c"), header.Text);
                    // The frame ID path now names the same sample file, in absolute form.
                    Assert.Equal(MainFormFixture.DataFile("Sample.xml"), frameIds.Text);
                    Assert.True(MainFormFixture.Get<Button>(dialog, "b_Ok").Enabled);

                    Click(dialog, "b_Ok_Click");
                    Assert.Equal(newPath, generators.AbsoluteGenerationPath);
                    // OK hands the flipped flag on to the generator.
                    Assert.Equal(settings.IntegrityCheck, generators.GetGenerator("ComCodeGenerator").GetGeneratorSettings().GetParameter("IntegrityCheck").Value);
                    // Stored relative to the new path where the relative box allows it, the file stays the same.
                    string stored = Value(CrcSettings, GlobalAccessor.BDASHelper.BusCfgCrcSettingsIfc.Data.CrcHeaderFilePath);
                    // Backslashes become the platform separator before the stored relative path is
                    // resolved against the new path; the result must be the original file below
                    // the old path.
                    Assert.Equal(Path.Combine(oldPath, "crc", "user_crc.c"), Path.GetFullPath(Path.Combine(newPath, stored.Replace('\\', Path.DirectorySeparatorChar))));
                }
            });
        }

        [Fact]
        public void ControllerOverviewListsTheControllersWithTheirBuffersAndIsRefusedWithoutLicence()
        {
            MainFormFixture.Run(() =>
            {
                using (GUIMainForm form = ImportedForm())
                {
                    // Refusals counted before the click, so exactly one new one can be checked.
                    int refusals = Messages(form).Count(m => m.StartsWith("GUI_WrongPlatform"));
                    MainFormFixture.Call(form, "ControllerToolStripMenuItem_Click", null, EventArgs.Empty);
                    // The refused menu handler creates no overview window.
                    Assert.Null(MainFormFixture.Get<ControllerForm>(form, "m_ControllerForm"));
                    Assert.Equal(refusals + 1, Messages(form).Count(m => m.StartsWith("GUI_WrongPlatform")));

                    using (ControllerForm overview = new ControllerForm(form.HardwareWrapper))
                    {
                        ListView list = MainFormFixture.Get<ListView>(overview, "ControllerListView");
                        // The CC2 module chosen for this project gives two controllers, one row
                        // each.
                        Assert.Equal(new[] { "CC2_1", "CC2_2" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                        Assert.Equal("256", MainFormFixture.Get<Label>(overview, "AvailableBCValueLabel").Text);
                        // Before any element is assigned, the overview needs no buffers.
                        Assert.Equal("0", MainFormFixture.Get<Label>(overview, "RequiredBCValueLabel").Text);

                        DataManagerTreeNodeTransformer transformer = MainFormFixture.Get<DataManagerTreeNodeTransformer>(form, "dataTransformer");
                        transformer.AssignElementHandlersToConfiguration(transformer.FIBEXRootElement.Children, EConfigurationMode.Simulation);
                        // The button recounts the buffers from the configuration after the
                        // assignment above.
                        Click(overview, "button1_Click");
                        int required = int.Parse(MainFormFixture.Get<Label>(overview, "RequiredBCValueLabel").Text);
                        Assert.Equal(5, required); // one buffer per frame, not per signal
                        // The fourth column holds each controller's buffers, and they add up to
                        // the total shown.
                        Assert.Equal(required, list.Items.Cast<ListViewItem>().Sum(i => int.Parse(i.SubItems[3].Text)));
                        Assert.Equal(2, list.Items.Count);
                    }
                }
            });
        }

        [Fact]
        public void ElementSelectionMovesTheDraggedFramesBetweenTheTreesAndSetsTheFeatureOnlyForADropOnTheGenerator()
        {
            MainFormFixture.Run(() =>
            {
                using (GUIMainForm form = ImportedForm())
                {
                    DataManagerTreeNodeTransformer transformer = MainFormFixture.Get<DataManagerTreeNodeTransformer>(form, "dataTransformer");
                    transformer.AssignElementHandlersToConfiguration(transformer.FIBEXRootElement.Children, EConfigurationMode.Simulation);
                    // Tasks are created for the assigned elements before the dialog reads the
                    // data.
                    transformer.AutomaticallyCreateAndConfigureTasks();

                    // What elementSelectionToolStripMenuItem_Click does after the check, shown modeless.
                    using (ElementSelectionDialog dialog = new ElementSelectionDialog())
                    {
                        // Fills both trees from the configuration before the dialog is shown.
                        dialog.SetData();
                        dialog.Show(form);
                        // Changes made by drops are reported to the main window through the
                        // transformer.
                        dialog.ParameterChangedFunction = transformer.OnParameterChanged;
                        ElementSelectionPanel panel = MainFormFixture.Get<ElementSelectionPanel>(dialog, "elementSelectionPanel1");
                        MultiSelectionTreeView available = MainFormFixture.Get<MultiSelectionTreeView>(panel, "multiSelectionTreeView1");
                        MultiSelectionTreeView selected = MainFormFixture.Get<MultiSelectionTreeView>(panel, "multiSelectionTreeView2");
                        ComboBox feature = MainFormFixture.Get<ComboBox>(panel, "comboBox1");
                        // Chooses the feature by the start of its text; Single throws unless
                        // exactly one entry matches.
                        feature.SelectedItem = feature.Items.Cast<object>().Single(f => f.ToString().StartsWith("Frame Dynamic Control"));

                        // The dynamic frame the gateway sends is the one element this feature offers.
                        TreeNode ecu = available.Nodes.Cast<TreeNode>().Single();
                        // The single ECU node's dynamic frame; its flag shows whether the feature
                        // is set.
                        HILFrameHandler frame = HandlerAccess.GetChildHandlers<HILFrameHandler>(FilterTreeViewHelper.GetElementHandlers(ecu)[0]).Single(f => f.IsDynamic());
                        Func<bool> featureOn = () => ((HILFrameParameterProvider)frame.GetParameterProvider()).TRCDynamicControlGeneration;
                        // The generator node starts with no elements below it.
                        TreeNode generator = selected.Nodes[0];
                        Assert.Equal(0, generator.Nodes.Count);

                        // Nodes dropped onto the tree they come from change nothing.
                        var ownTree = new SelectedDragEventArgs(Drag(ecu), generator);
                        // The dragged ECU node lies in available, which is also the sender here,
                        // so the drop is refused with no effect.
                        MainFormFixture.Call(panel, "multiSelectionTreeView2_SelectedDragDrop", available, ownTree);
                        Assert.Equal(DragDropEffects.None, ownTree.Effect);
                        Assert.False(featureOn());
                        var drop = new SelectedDragEventArgs(Drag(ecu), generator);
                        // With selected as the sender, the drop on the generator moves the ECU and
                        // sets the feature.
                        MainFormFixture.Call(panel, "multiSelectionTreeView2_SelectedDragDrop", selected, drop);
                        Assert.Equal(DragDropEffects.Move, drop.Effect);
                        Assert.True(featureOn());
                        // The whole ECU left the available tree.
                        Assert.Empty(available.Nodes);
                        selected.ExpandAll();
                        // The frame appears three levels below the generator node, under the moved
                        // ECU.
                        Assert.Contains(frame.Name, selected.Nodes[0].Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

                        // Only the generator node takes a drop.
                        var notGenerator = new SelectedDragEventArgs(Drag(ecu), selected.Nodes[0].Nodes[0]);
                        // A drop on a node below the generator is refused with no effect.
                        MainFormFixture.Call(panel, "multiSelectionTreeView2_SelectedDragDrop", selected, notGenerator);
                        Assert.Equal(DragDropEffects.None, notGenerator.Effect);

                        var back = Drag(selected.Nodes[0].Nodes[0]);
                        // Dragging the ECU back removes it from the generator, clears the feature
                        // and returns the one ECU node.
                        MainFormFixture.Call(panel, "multiSelectionTreeView1_DragDrop", available, back);
                        Assert.Equal(DragDropEffects.Move, back.Effect);
                        Assert.False(featureOn());
                        Assert.Equal(0, selected.Nodes[0].Nodes.Count);
                        Assert.Single(available.Nodes);

                        // A signal that two ECUs receive moves for the one it is dragged from alone, and back.
                        feature.SelectedItem = feature.Items.Cast<object>().Single(f => f.ToString().StartsWith("Signal RX Status Access"));
                        available.ExpandAll();
                        // The same signal name appears under two ECUs; only the copy under Engine
                        // is dragged.
                        TreeNode signal = AllNodes(available.Nodes).First(n => n.Text == "BrakeActive" && n.FullPath.StartsWith("Engine"));
                        Assert.Contains(AllNodes(available.Nodes), n => n.Text == "BrakeActive" && n.FullPath.StartsWith("Gateway"));
                        MainFormFixture.Call(panel, "multiSelectionTreeView2_SelectedDragDrop", selected, new SelectedDragEventArgs(Drag(signal), selected.Nodes[0]));
                        selected.ExpandAll();
                        // The second segment of FullPath is the ECU, so only Engine's signal
                        // moved.
                        Assert.Equal(new[] { "Engine" }, AllNodes(selected.Nodes).Where(n => n.Text == "BrakeActive").Select(n => n.FullPath.Split('\\')[1]));
                        // Dragging it back leaves no BrakeActive node in the selected tree.
                        MainFormFixture.Call(panel, "multiSelectionTreeView1_DragDrop", available, Drag(AllNodes(selected.Nodes).Single(n => n.Text == "BrakeActive")));
                        Assert.DoesNotContain(AllNodes(selected.Nodes), n => n.Text == "BrakeActive");
                    }
                }
            });
        }

        private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            // Every node, each followed by all of its descendants, depth first.
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(AllNodes(n.Nodes)));
        }

        private static DragEventArgs Drag(TreeNode node)
        {
            // The drag carries the node in a List<TreeNode> and allows Move. Its effect starts as
            // None, so a Move effect can only come from the handler.
            return new DragEventArgs(new System.Windows.Forms.DataObject(new List<TreeNode> { node }), 0, 0, 0, DragDropEffects.Move, DragDropEffects.None);
        }
    }
}
