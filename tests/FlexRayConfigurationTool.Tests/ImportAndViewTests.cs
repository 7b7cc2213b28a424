/*
 * Imports the sample FIBEX matrix into a fresh main form and checks how the FIBEX and simulation
 * views behave. The tests cover import and update, the recent-file list, the file dialog add-on,
 * the property grid, system creation, filters, sorting, search, the context menu and the view
 * menu. Private helpers reach controls through MainFormFixture.Get by field name, walk trees as
 * backslash-separated full paths, and read message texts from the log's list view. Theory values
 * reach the body through an environment variable, so Arguments must be called with values before
 * Run and without values inside it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.Controls.FileDialogAddOn;
using torneTec.FlexRayMM.GUI.InternalDesign;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using torneTec.FlexRayMM.GUI.InternalDesign.Filters;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using Xunit;

namespace FlexRayConfigurationTool.Tests
{
    /// <summary>
    /// Importing and updating the matrix, and working in the views on it.
    /// </summary>
    public class ImportAndViewTests
    {
        /// <summary>
        /// This is the Engine unit's channel A below the cluster root, the prefix of many of the
        /// asserted paths.
        /// </summary>
        private const string EngineA = @"FR_Cluster\Engine\CC_Engine\Channel_A";

        /// <summary>
        /// Every view window keeps its tree in a field with the same name, so this one helper
        /// serves both the FIBEX view and the simulation view.
        /// </summary>
        private static MultiSelectionTreeView Tree(Control window)
        {
            return MainFormFixture.Get<MultiSelectionTreeView>(window, "multiSelectionTreeView");
        }

        private static FIBEXViewWindow FibexView(GUIMainForm form)
        {
            return MainFormFixture.Get<FIBEXViewWindow>(form, "fibexViewWindow1");
        }

        private static ConfigurationViewWindow SimulationView(GUIMainForm form)
        {
            return MainFormFixture.Get<ConfigurationViewWindow>(form, "configurationViewWindow1");
        }

        /// <summary>
        /// The paths of all nodes of a tree, filling every branch (collapsed first: an empty node
        /// left expanded would not be filled again).
        /// </summary>
        private static List<string> Paths(TreeView tree)
        {
            tree.CollapseAll();
            tree.ExpandAll();
            var paths = new List<string>();
            // This is a depth-first walk with an explicit stack, so the list is not in tree order;
            // callers only test whether a path is present or absent.
            var open = new Stack<TreeNode>(tree.Nodes.Cast<TreeNode>());
            while (open.Count > 0)
            {
                TreeNode node = open.Pop();
                paths.Add(node.FullPath);
                node.Nodes.Cast<TreeNode>().ToList().ForEach(open.Push);
            }
            return paths;
        }

        /// <summary>
        /// Finds the node of the path, opening its branch; the tree gets its window first, as on the
        /// screen, so that selecting the node raises the selection events.
        /// </summary>
        private static TreeNode Node(TreeView tree, string path)
        {
            // Reading Handle creates the tree's window if it does not exist yet; the value itself
            // is not used.
            IntPtr window = tree.Handle;
            TreeNode node = null;
            // Each segment must equal a node's Text exactly, and First throws when a segment is
            // missing. For example, "FR_Cluster\Engine" finds FR_Cluster among the root nodes,
            // expands it, then finds Engine among its children.
            foreach (string name in path.Split('\\'))
            {
                // The parent is expanded before its children are searched, so a branch that is
                // filled on opening has its nodes ready.
                node?.Expand();
                node = (node == null ? tree.Nodes : node.Nodes).Cast<TreeNode>().First(n => n.Text == name);
            }
            // The found node is also expanded, so callers can read its children right away, as the
            // sorting test does with Nodes[0].
            node.Expand();
            return node;
        }

        private static object ShortName(object parameters)
        {
            // TypeDescriptor reads the ShortName property from whatever object the property grid
            // holds, without the test knowing that object's type.
            return System.ComponentModel.TypeDescriptor.GetProperties(parameters)["ShortName"].GetValue(parameters);
        }

        /// <summary>
        /// Hands theory values to the program's domain (the test body may capture nothing).
        /// </summary>
        private static string[] Arguments(params string[] values)
        {
            // With values, the helper stores them joined by "|"; without values, it reads them
            // back, so no value may contain "|". For example, Arguments("ECU_Engine", "a", "b")
            // stores "ECU_Engine|a|b", and a later Arguments() returns the three strings again.
            if (values.Length > 0)
            {
                Environment.SetEnvironmentVariable("IMPORT_AND_VIEW_ARGS", string.Join("|", values));
            }
            // Calling this without values before any call with values finds the variable unset, so
            // the calls must come in that order.
            return Environment.GetEnvironmentVariable("IMPORT_AND_VIEW_ARGS").Split('|');
        }

        private static List<string> Messages(GUIMainForm form)
        {
            Control viewer = MainFormFixture.Get<Control>(MainFormFixture.Get<MessageViewerWindow>(form, "messageViewerWindow1"), "messageManagerViewer1");
            // The text at index 2 of each row is the message text; the tests match it by the
            // message ID at its start.
            return MainFormFixture.Get<ListView>(viewer, "listView1").Items.Cast<ListViewItem>().Select(item => item.SubItems[2].Text).ToList();
        }

        /// <summary>
        /// Selects the control unit in the FIBEX view and clicks its create-system button.
        /// </summary>
        private static void CreateSystemFor(GUIMainForm form, string ecu)
        {
            // Node opens the branch and gives the tree its window, so setting SelectedNode raises
            // the selection events that decide whether the create button is enabled.
            Tree(FibexView(form)).SelectedNode = Node(Tree(FibexView(form)), @"FR_Cluster\" + ecu);
            // PerformClick has no effect on a disabled item, so the selection above must have
            // enabled the button.
            MainFormFixture.Get<ToolStripButton>(FibexView(form), "CreateCorrespondingSystemToolStripButton").PerformClick();
        }

        [Fact]
        public void ImportFillsTheFibexViewAndSwitchesImportToUpdate()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                {
                    // Calling the menu handler directly under the refusing licence adds exactly
                    // one refusal and leaves the FIBEX tree empty.
                    int refusals = Messages(form).Count(m => m.StartsWith("GUI_WrongPlatform"));
                    MainFormFixture.Call(form, "ImportFIBEXToolStripMenuItem_Click", null, EventArgs.Empty);
                    Assert.Equal(refusals + 1, Messages(form).Count(m => m.StartsWith("GUI_WrongPlatform")));
                    Assert.Empty(Tree(FibexView(form)).Nodes);

                    // The fixture's import is used for the actual loading, because the menu path
                    // is refused above.
                    Assert.True(MainFormFixture.Import(form));

                    List<string> paths = Paths(Tree(FibexView(form)));
                    // The cluster node's children are the three control units, checked in the
                    // order the tree shows them.
                    Assert.Equal(new[] { "Brake", "Engine", "Gateway" }, Tree(FibexView(form)).Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Assert.Contains(EngineA + @"\BrakeStatus\BrakePressure", paths);
                    Assert.Contains(@"FR_Cluster\Gateway\CC_Gateway\Channel_B\GatewayInfo\VehicleSpeed", paths);
                    // After an import, import is disabled while update and save are enabled, and
                    // the recent-file list no longer takes a path.
                    Assert.False(MainFormFixture.Get<ToolStripButton>(form, "FIBEXImportToolStripButton").Enabled);
                    Assert.True(MainFormFixture.Get<ToolStripButton>(form, "updateFibexFileToolStripButton").Enabled);
                    Assert.True(MainFormFixture.Get<ToolStripButton>(form, "saveToolStripButton").Enabled);
                    Assert.False(MainFormFixture.Get<FileListMenu>(form, "FIBEXFileListMenu").FilePathEnable);
                }
            });
        }

        [Fact]
        public void FileDialogAddOnShowsTheFileInformation()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                using (var addOn = new OpenFileDialogEx(form.ProjectComponentsContainer.FlexRayConfigurationManager) { FibexUpdate = true })
                {
                    // The handler receives the file path as its event argument; the sample is
                    // reported as FIBEX 3.1.0.
                    MainFormFixture.Call(addOn, "MyOpenFileDialogControl_FileNameChanged", null, MainFormFixture.DataFile("Sample.xml"));
                    Assert.Equal("FIBEX", MainFormFixture.Get<Label>(addOn, "l_Format").Text);
                    Assert.Equal("3.1.0", MainFormFixture.Get<Label>(addOn, "l_Version").Text);
                    // The validation checkbox is shown for this file, and FibexUpdate, set when
                    // the add-on was created, makes the update label visible.
                    Assert.True(MainFormFixture.Get<CheckBox>(addOn, "cb_SchemaValidation").Visible);
                    Assert.True(MainFormFixture.Get<Label>(addOn, "l_FibexUpdate").Visible);

                    // A file whose root element is AUTOSAR is reported as not supported, and the
                    // validation checkbox is hidden for it.
                    string other = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
                    File.WriteAllText(other, "<AUTOSAR/>");
                    MainFormFixture.Call(addOn, "MyOpenFileDialogControl_FileNameChanged", null, other);
                    Assert.False(MainFormFixture.Get<CheckBox>(addOn, "cb_SchemaValidation").Visible);
                    Assert.True(MainFormFixture.Get<Label>(addOn, "l_NotSupported").Visible);
                    Assert.Equal("not supported", MainFormFixture.Get<Label>(addOn, "l_Version").Text);
                }
            });
        }

        [Fact]
        public void RecentMatrixListImportsTheFileAgainAndReportsAMissingOne()
        {
            MainFormFixture.Run(() =>
            {
                using (var first = MainFormFixture.Create())
                {
                    // The first form is loaded and imports the sample; the second form, loaded
                    // afterwards, must list that file as its first recent entry.
                    MainFormFixture.Call(first, "OnLoad", EventArgs.Empty);
                    Assert.True(MainFormFixture.Import(first));
                }
                using (var form = MainFormFixture.Create())
                {
                    MainFormFixture.Call(form, "OnLoad", EventArgs.Empty);
                    ToolStripItem recent = MainFormFixture.Get<FileListMenu>(form, "FIBEXFileListMenu").DropDownItems[0];
                    Assert.Equal(MainFormFixture.DataFile("Sample.xml"), recent.Tag);

                    // The second argument is false here, paired with the FibexImport worker, and
                    // true in the update test, paired with FibexUpdate. A path that does not exist
                    // returns false and logs M_SET_FILE_DIALOG_ERROR as the latest message.
                    Assert.False((bool)MainFormFixture.Call(form, "GetFixbexPath", "/gone/Matrix.xml", false));
                    Assert.StartsWith("M_SET_FILE_DIALOG_ERROR", Messages(form).Last());
                    Assert.True((bool)MainFormFixture.Call(form, "GetFixbexPath", recent.Tag, false));
                    // The import worker runs on the path accepted just above, and the tree fills
                    // again.
                    Assert.True(MainFormFixture.RunWorker(form, WorkerThreadType.FibexImport));
                    Assert.Contains(EngineA + @"\EngineStatus\EngineTemp", Paths(Tree(FibexView(form))));
                }
            });
        }

        [Fact]
        public void UpdateReadsTheChangedFileAndKeepsTheConfiguration()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                {
                    Assert.True(MainFormFixture.Import(form));
                    // Creating a system first gives the update a configuration that it has to
                    // keep.
                    CreateSystemFor(form, "Engine");
                    string changed = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
                    // An AUTOSAR file makes the update fail with a format error, and the form
                    // keeps the sample file as its matrix and save stays enabled.
                    File.WriteAllText(changed, "<AUTOSAR/>");
                    Assert.True((bool)MainFormFixture.Call(form, "GetFixbexPath", changed, true));
                    Assert.False(MainFormFixture.RunWorker(form, WorkerThreadType.FibexUpdate));
                    Assert.StartsWith("GUIMANIF_Error_FileCorruptedOrWrongFormat", Messages(form).Last());
                    Assert.Equal(MainFormFixture.DataFile("Sample.xml"), form.ProjectComponentsContainer.FIBEXComponent.KMatrixFileName);
                    Assert.True(MainFormFixture.Get<ToolStripButton>(form, "saveToolStripButton").Enabled);
                    // The angle brackets limit each replacement to element text that matches
                    // exactly. For example, ">Brake<" is changed, while BrakeStatus and
                    // BrakePressure are left alone.
                    File.WriteAllText(changed, File.ReadAllText(MainFormFixture.DataFile("Sample.xml")).Replace(">VehicleSpeed<", ">VehicleVelocity<").Replace(">Brake<", ">BrakeFront<"));

                    Assert.True((bool)MainFormFixture.Call(form, "GetFixbexPath", changed, true));
                    Assert.True(MainFormFixture.RunWorker(form, WorkerThreadType.FibexUpdate));

                    List<string> paths = Paths(Tree(FibexView(form)));
                    // The renamed signal appears under GatewayInfo on the Engine unit's channel B,
                    // and the old name is gone from every path.
                    Assert.Contains(@"FR_Cluster\Engine\CC_Engine\Channel_B\GatewayInfo\VehicleVelocity", paths);
                    Assert.DoesNotContain(paths, p => p.EndsWith("VehicleSpeed"));
                    // The simulation view keeps the system created for Engine: its top nodes are
                    // the other units, with Brake now shown as BrakeFront.
                    Assert.Equal(new[] { "BrakeFront", "Gateway" }, Tree(SimulationView(form)).Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Assert.Contains(@"Gateway\Channel_B\GatewayInfo", Paths(Tree(SimulationView(form))));
                    Func<Control, ToolStripItemCollection> ecus = v => MainFormFixture.Get<ToolStripSplitButton>(v, "ECUFilterToolStripSplitButton").DropDownItems;
                    // The FIBEX view's unit filter lists every unit under its new name, while the
                    // simulation view's filter leaves out Engine, the simulated unit.
                    Assert.Equal("All ECUs|BrakeFront|Engine|Gateway", string.Join("|", ecus(FibexView(form)).Cast<ToolStripItem>().Select(i => i.Text)));
                    Assert.Equal("All ECUs|BrakeFront|Gateway", string.Join("|", ecus(SimulationView(form)).Cast<ToolStripItem>().Select(i => i.Text)));
                    // Dropdown items are named "ECU_" followed by the unit name; clicking one
                    // leaves only that unit at the top of the tree.
                    ecus(FibexView(form))["ECU_BrakeFront"].PerformClick();
                    Assert.Equal(new[] { "BrakeFront" }, Tree(FibexView(form)).Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Assert.True(MainFormFixture.RunWorker(form, WorkerThreadType.Clear));
                }
            });
        }

        [Fact]
        public void SelectedNodeShowsItsPropertiesAndOnlyControlUnitsAllowCreatingASystem()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                {
                    Assert.True(MainFormFixture.Import(form));
                    MultiSelectionTreeView tree = Tree(FibexView(form));
                    PropertyGrid grid = MainFormFixture.Get<PropertyGridWindow>(form, "propertyGridWindow1").PropertyGrid;
                    ToolStripButton create = MainFormFixture.Get<ToolStripButton>(FibexView(form), "CreateCorrespondingSystemToolStripButton");

                    // Selecting a control unit shows its short name in the grid and enables the
                    // create button, while selecting a frame below disables it.
                    tree.SelectedNode = Node(tree, @"FR_Cluster\Engine");
                    Assert.Equal("Engine", ShortName(grid.SelectedObject));
                    Assert.True(create.Enabled);

                    tree.SelectedNode = Node(tree, EngineA + @"\BrakeStatus");
                    Assert.Equal("BrakeStatus", ShortName(grid.SelectedObject));
                    Assert.False(create.Enabled);

                    // A shift-click (as the tree's mouse-down sets it up) selects the range from the anchor, also
                    // when the anchor's branch has been collapsed since.
                    System.Reflection.FieldInfo mode = typeof(MultiSelectionTreeView).GetField("Mode", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    // Node expands channel A here, so each collapse in the loop has an open branch
                    // to close.
                    TreeNode channelA = Node(tree, EngineA);
                    foreach (string path in new[] { @"FR_Cluster\Engine\CC_Engine\Channel_B", @"FR_Cluster\Engine" })
                    {
                        // The mode is set before each of the two selections, as a shift mouse-down
                        // would set it before each click.
                        mode.SetValue(tree, Enum.Parse(mode.FieldType, "MultiShiftImmediately"));
                        tree.SelectedNode = Node(tree, path);
                        channelA.Collapse();
                    }
                    // The result runs in tree order from Engine down to BrakeStatus, the node
                    // selected before the loop; Channel_B, chosen by the first shift-click, is not
                    // kept.
                    Assert.Equal(new[] { "Engine", "CC_Engine", "Channel_A", "BrakeStatus" }, tree.SelectedNodes.Select(n => n.Text));
                }
            });
        }

        [Fact]
        public void CreatingTheSystemSimulatesWhatTheSelectedUnitReceives()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                {
                    Assert.True(MainFormFixture.Import(form));
                    CreateSystemFor(form, "Engine");

                    // The simulation tree holds the frames and signals the other units send,
                    // grouped by unit and channel, and nothing that belongs to Engine itself.
                    List<string> simulated = Paths(Tree(SimulationView(form)));
                    Assert.Contains(@"Brake\Channel_A\BrakeStatus\BrakePressure", simulated);
                    Assert.Contains(@"Gateway\Channel_A\DiagRequest\DiagRequest", simulated);
                    Assert.Contains(@"Gateway\Channel_B\GatewayInfo\VehicleSpeed", simulated);
                    Assert.DoesNotContain(simulated, p => p.StartsWith("Engine") || p.Contains("EngineStatus"));
                }
            });
        }

        [Theory]
        [InlineData("ECU_Engine", @"Engine\CC_Engine\Channel_A\BrakeStatus", @"FR_Cluster")]
        [InlineData("channelFilterToolStripButton", @"FR_Cluster\Brake\CC_Brake\Logical_Channel_AB\EngineStatus", @"FR_Cluster\Brake\CC_Brake\Channel_B\EngineStatus")]
        [InlineData("SignalFilterToolStripButton", @"FR_Cluster\Engine\Channel_B\VehicleSpeed", @"FR_Cluster\Engine\CC_Engine")]
        public void FibexViewFiltersHideWhatTheyShould(string item, string shown, string hidden)
        {
            // The values are stored before Run, and the body reads them back with Arguments()
            // without values.
            Arguments(item, shown, hidden);
            MainFormFixture.Run(() =>
            {
                string[] args = Arguments();
                using (var form = MainFormFixture.Create())
                {
                    Assert.True(MainFormFixture.Import(form));
                    FIBEXViewWindow view = FibexView(form);
                    // The first argument names either an item in the unit dropdown, found by its
                    // Name, or a tool strip item field of the view; the collection's string
                    // indexer returns null when no item has that name, which triggers the
                    // fallback. For example, with the channel filter, EngineStatus appears under
                    // Logical_Channel_AB instead of Channel_B.
                    ToolStripSplitButton ecus = MainFormFixture.Get<ToolStripSplitButton>(view, "ECUFilterToolStripSplitButton");
                    (ecus.DropDownItems[args[0]] ?? MainFormFixture.Get<ToolStripItem>(view, args[0])).PerformClick();

                    List<string> paths = Paths(Tree(view));
                    Assert.Contains(args[1], paths);
                    Assert.DoesNotContain(args[2], paths);
                }
            });
        }

        [Fact]
        public void ScheduleViewOrdersFramesBySlot()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                {
                    Assert.True(MainFormFixture.Import(form));
                    // With the frame filter, frames are listed at the top level in schedule order,
                    // not alphabetically: EngineStatus comes before BrakeStatus.
                    MainFormFixture.Get<ToolStripButton>(FibexView(form), "FrameFilterToolStripButton").PerformClick();
                    Assert.Equal(new[] { "EngineStatus", "BrakeStatus", "GatewayInfo", "DiagRequest" }, Tree(FibexView(form)).Nodes.Cast<TreeNode>().Select(n => n.Text));
                }
            });
        }

        [Fact]
        public void ShortNameFilterKeepsMatchingNamesWithTheirPath()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                {
                    Assert.True(MainFormFixture.Import(form));
                    FIBEXViewWindow view = FibexView(form);
                    // What the filter dialog hands over when activated with the pattern "brake*".
                    var dialog = MainFormFixture.Get<ShortNameFilterDialog>(view, "shortNameFilterDialog1");
                    ((ShortNameFilter)dialog.Filter).Condition = TextSearchConfigurationPanel.GetWildcardsConditionCheckFunction("brake*", false);
                    // Adding the filter has no effect on the tree until RunFilters applies it.
                    view.FIBEXTreeView.AddFilter(dialog.Filter);
                    view.RunFilters();

                    // Matching names are kept together with all the nodes above them, while
                    // branches with no match, such as Channel_B, are dropped.
                    List<string> paths = Paths(Tree(view));
                    Assert.Contains(EngineA + @"\BrakeStatus\BrakeActive", paths);
                    Assert.DoesNotContain(EngineA + @"\EngineStatus", paths);
                    Assert.DoesNotContain(@"FR_Cluster\Engine\CC_Engine\Channel_B", paths);
                }
            });
        }

        [Fact]
        public void PropertyFilterOfTheConfigurationViewKeepsTheKeySlotFrame()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                {
                    Assert.True(MainFormFixture.Import(form));
                    CreateSystemFor(form, "Engine");

                    // Filtering on that property keeps BrakeStatus and drops DiagRequest and
                    // GatewayInfo; the "none" item below shows them again.
                    MainFormFixture.Get<ToolStripMenuItem>(SimulationView(form), "usedAsStatupSyncIsTrueToolStripMenuItem").PerformClick();
                    List<string> paths = Paths(Tree(SimulationView(form)));
                    Assert.Contains(@"Brake\Channel_A\BrakeStatus", paths);
                    Assert.DoesNotContain(paths, p => p.Contains("DiagRequest") || p.Contains("GatewayInfo"));

                    MainFormFixture.Get<ToolStripMenuItem>(SimulationView(form), "noneToolStripMenuItem").PerformClick();
                    Assert.Contains(@"Gateway\Channel_B\GatewayInfo", Paths(Tree(SimulationView(form))));
                }
            });
        }

        [Theory]
        [InlineData("AlphabeticSortingToolStripButton", "BrakeStatus")]
        [InlineData("DirectionSortingToolStripButton", "EngineStatus")]
        [InlineData("TypeSortingToolStripButton", "DiagRequest")]
        public void SortingButtonPutsItsFrameFirst(string button, string first)
        {
            Arguments(button, first);
            MainFormFixture.Run(() =>
            {
                string[] args = Arguments();
                using (var form = MainFormFixture.Create())
                {
                    Assert.True(MainFormFixture.Import(form));
                    FIBEXViewWindow view = FibexView(form);
                    // A different sorting button is clicked first, so the button under test
                    // actually changes the order. For example, the Type button is clicked before
                    // the Alphabetic one, and the Direction button before the Type one.
                    MainFormFixture.Get<ToolStripButton>(view, args[0] == "TypeSortingToolStripButton" ? "DirectionSortingToolStripButton" : "TypeSortingToolStripButton").PerformClick();
                    MainFormFixture.Get<ToolStripButton>(view, args[0]).PerformClick();
                    // Node expands channel A, so its first child is the first frame in the chosen
                    // sorting.
                    Assert.Equal(args[1], Node(Tree(view), EngineA).Nodes[0].Text);

                    // The signal view, turned on while the frame view is off, keeps the sorting.
                    MainFormFixture.Get<ToolStripButton>(view, "SignalFilterToolStripButton").PerformClick();
                    Assert.True(MainFormFixture.Get<ToolStripButton>(view, args[0]).Checked);
                }
            });
        }

        [Fact]
        public void SearchMovesToTheNextMatchInTheFocusedView()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                {
                    Assert.True(MainFormFixture.Import(form));
                    MultiSelectionTreeView tree = Tree(FibexView(form));
                    // The form is shown, the tree is focused and pending events are processed, so
                    // the search works on this view as the focused one.
                    form.Show();
                    tree.Focus();
                    Application.DoEvents();

                    MainFormFixture.Get<ToolStripComboBox>(form, "SearchToolStripComboBox").Text = "*Speed";
                    // Each click moves to the next match of "*Speed": first EngineSpeed on Brake's
                    // channel A, then the same signal on channel B.
                    MainFormFixture.Call(form, "toolStripButton2_Click", null, EventArgs.Empty);
                    Assert.Equal(@"FR_Cluster\Brake\CC_Brake\Channel_A\EngineStatus\EngineSpeed", tree.SelectedNode.FullPath);
                    MainFormFixture.Call(form, "toolStripButton2_Click", null, EventArgs.Empty);
                    Assert.Equal(@"FR_Cluster\Brake\CC_Brake\Channel_B\EngineStatus\EngineSpeed", tree.SelectedNode.FullPath);
                    // The property grid follows the node that the search selected.
                    Assert.Equal("EngineSpeed", ShortName(MainFormFixture.Get<PropertyGridWindow>(form, "propertyGridWindow1").PropertyGrid.SelectedObject));
                    form.Hide();
                }
            });
        }

        [Fact]
        public void ContextMenuExpandsAndCollapsesTheSelectedBranch()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                {
                    Assert.True(MainFormFixture.Import(form));
                    MultiSelectionTreeView tree = Tree(FibexView(form));
                    ContextMenuStrip menu = MainFormFixture.Get<ContextMenuStrip>(FibexView(form), "treeViewContextMenuStrip");
                    // What a right click sends to the tree: the context menu at the tree's centre.
                    Message rightClick = Message.Create(tree.Handle, 0x7B, tree.Handle, new IntPtr(-1));
                    // The root is expanded so its children exist; index 1 is Engine, in the order
                    // Brake, Engine, Gateway.
                    tree.Nodes[0].Expand();
                    TreeNode engine = tree.Nodes[0].Nodes[1];

                    tree.SelectedNode = tree.Nodes[0];
                    // The root node gets no context menu.
                    MainFormFixture.Call(tree, "WndProc", rightClick);
                    Assert.False(menu.Visible);

                    tree.SelectedNode = engine;
                    MainFormFixture.Call(tree, "WndProc", rightClick);
                    // The first item's text depends on the branch's state: "Expand All" first,
                    // then "Collapse All" once the branch is expanded.
                    Assert.Equal("Expand All", menu.Items[0].Text);
                    menu.Items[0].PerformClick();
                    menu.Close();
                    // A grandchild being expanded shows that "Expand All" reached below the first
                    // level.
                    Assert.True(engine.Nodes[0].Nodes[0].IsExpanded);

                    MainFormFixture.Call(tree, "WndProc", rightClick);
                    Assert.Equal("Collapse All", menu.Items[0].Text);
                    menu.Items[0].PerformClick();
                    menu.Close();
                    Assert.False(engine.IsExpanded);
                }
            });
        }

        [Fact]
        public void ViewMenuListsTheInnerWindowsAndHidesOne()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                {
                    // OnLoad fills the view menu with one item for each inner window.
                    MainFormFixture.Call(form, "OnLoad", EventArgs.Empty);
                    var view = MainFormFixture.Get<ToolStripMenuItem>(form, "ViewToolStripMenuItem");
                    Assert.Equal(new[] { "Messages", "Properties", "Tasks", "Monitoring", "Simulation", "FIBEX View" }, view.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));

                    // The third item is Tasks; unchecking it collapses Panel1 of the split
                    // container two levels above the task window.
                    view.DropDownItems[2].PerformClick();
                    Assert.False(((ToolStripMenuItem)view.DropDownItems[2]).Checked);
                    Assert.True(((SplitContainer)MainFormFixture.Get<Control>(form, "taskViewWindow1").Parent.Parent).Panel1Collapsed);
                }
            });
        }
    }
}
