/*
 * Checks what the user sees after the sample matrix is imported and the Engine ECU is dragged onto
 * the simulation view: drag checks and drops between the views, removal of signals, frames and
 * tasks, task creation and edits made through the property grid. Each test runs inside
 * MainFormFixture.Run and creates a main form that its using block disposes. The tests pass
 * handler names as strings to MainFormFixture.Call, with hand-built event arguments, instead of
 * real mouse or keyboard input. The private helpers at the end find views and tree nodes by name
 * and build the drag arguments. Every test begins with ImportAndSimulate, so each one starts from
 * the same simulated ECU.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Signal;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.FlexRayMM.ProjectManager.Interfaces;
using Xunit;

namespace FlexRayConfigurationTool.Tests
{
    /// <summary>
    /// The configuration views (simulation, monitoring) and the task view after a matrix import: drag and drop,
    /// removal, task creation and the property grid, through the views' own handlers.
    /// </summary>
    public class ConfigurationAndTaskTests
    {
        /// <summary>
        /// Simulating Engine brings in six distinct signal names. Engine can then go to neither
        /// view again, while Gateway, which is not used yet, can be monitored.
        /// </summary>
        [Fact]
        public void DraggingAnEcuOntoSimulationAssignsItsFramesAndRefusesThemForMonitoring()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                {
                    // The transformer holds the FIBEX, simulation, monitoring and task root
                    // elements that the assertions read directly, apart from the trees of the
                    // windows.
                    DataManagerTreeNodeTransformer transformer = ImportAndSimulate(form, "Engine");
                    // Single throws unless the simulation view holds exactly one node, the dropped
                    // ECU.
                    IFilterTreeNode hilEcu = transformer.SimulationRootElement.Children.Single();
                    IList<HILSignalInstanceHandler> signals = HandlerAccess.GetChildHandlers<HILSignalInstanceHandler>(hilEcu);
                    // Distinct and OrderBy make the check ignore how often a signal name repeats
                    // across frames and in what order the tree lists them.
                    Assert.Equal(new[] { "BrakeActive", "BrakePressure", "DiagRequest", "EngineSpeed", "EngineTemp", "VehicleSpeed" }, signals.Select(Name).Distinct().OrderBy(n => n));
                    // The simulated node sends through the first controller, as its properties show.
                    Assert.Equal("1", ((HILECUParameterProvider)((ElementHandler)hilEcu).GetParameterProvider()).TXControllerMembership);

                    // What the node simulates can't be simulated again nor monitored: the drag-over refuses it and a drop changes nothing.
                    IFilterTreeNode ecu = Ecu(transformer, "Engine");
                    Assert.Equal(DragDropEffects.None, DragOver(form, View(form, 1), ecu));
                    Assert.Equal(DragDropEffects.None, DragOver(form, View(form, 2), ecu));
                    // Calling the transformer directly shows that the refusal holds in the data as
                    // well as in the drag-over check of the view.
                    transformer.AssignElementHandlersToConfiguration(new[] { ecu }, EConfigurationMode.Monitoring);
                    Assert.Empty(transformer.MonitoringRootElement.Children);
                    // Another ECU is monitored.
                    IFilterTreeNode gateway = Ecu(transformer, "Gateway");
                    Assert.Equal(DragDropEffects.Copy, DragOver(form, View(form, 2), gateway));
                    // A drop that the drag-over accepted (Copy) adds exactly one node, named after
                    // the ECU.
                    Drop(form, View(form, 2), gateway);
                    Assert.Equal(new[] { "Gateway" }, transformer.MonitoringRootElement.Children.Select(Name));
                }
            });
        }

        /// <summary>
        /// A received frame loses only the selected signal. Removing a signal of a sent frame takes
        /// out the whole frame.
        /// </summary>
        [Fact]
        public void RemovingASignalRemovesItOrItsWholeSentFrameFromTheConfiguration()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                {
                    DataManagerTreeNodeTransformer transformer = ImportAndSimulate(form, "Engine");
                    ConfigurationViewWindow view = View(form, 1);
                    // Nodes nest as ECU, channel, frame and signal, and Child walks down one name
                    // at a time.
                    IFilterTreeNode channelA = transformer.SimulationRootElement.Children.Single().Children.First(c => Name(c) == "Channel_A");

                    // A received frame loses only the selected signal (Delete key).
                    Select(view, view.ConfigurationTreeView, Child(Child(channelA, "BrakeStatus"), "BrakePressure"));
                    // The sender is null, and only the key in the KeyEventArgs is given.
                    MainFormFixture.Call(view, "ConfigurationTreeView_KeyDown", null, new KeyEventArgs(Keys.Delete));
                    Assert.Equal(new[] { "BrakeActive" }, Child(channelA, "BrakeStatus").Children.Select(Name));

                    // A sent frame is simulated whole, so removing one of its signals removes the frame (Remove button).
                    Select(view, view.ConfigurationTreeView, Child(Child(channelA, "EngineStatus"), "EngineSpeed"));
                    MainFormFixture.Call(view, "RemoveToolStripButton_Click", null, EventArgs.Empty);
                    Assert.DoesNotContain("EngineStatus", channelA.Children.Select(Name));
                    // With EngineStatus gone, Engine is accepted by the simulation view again, so
                    // the ECU no longer counts as fully used there.
                    Assert.Equal(DragDropEffects.Copy, DragOver(form, view, Ecu(transformer, "Engine")));
                }
            });
        }

        /// <summary>
        /// The Synchronization task exists before any click. Static, dynamic and application tasks
        /// each number their names from 1.
        /// </summary>
        [Fact]
        public void TheTaskMenuCreatesStaticDynamicAndApplicationTasksWithFreeNames()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                {
                    DataManagerTreeNodeTransformer transformer = ImportAndSimulate(form, "Engine");
                    TaskViewWindow taskView = MainFormFixture.Get<TaskViewWindow>(form, "taskViewWindow1");
                    // The static item is clicked twice to show that the number counts up,
                    // ComStatic1 then ComStatic2.
                    foreach (string item in new[] { "CreateStaticComTaskMenuItem_Click", "CreateStaticComTaskMenuItem_Click", "CreateDynamicComTaskMenuItem_Click", "CreateApplicationTaskMenuItem_Click" })
                    {
                        MainFormFixture.Call(taskView, item, null, EventArgs.Empty);
                    }
                    // Synchronization comes first, and the created tasks follow in click order
                    // with their task types.
                    Assert.Equal(
                        new[] { "Synchronization: Synchronization Task", "ComStatic1: Communication Task static", "ComStatic2: Communication Task static", "ComDynamic1: Communication Task dynamic", "Application1: Application Task" },
                        transformer.TaskRootElement.Children.Select(t => Name(t) + ": " + ((TaskParameterProvider)((ElementHandler)t).GetParameterProvider()).TaskType));
                    // The last created task ends up selected in the tree.
                    Assert.Equal("Application1", MainFormFixture.Get<MultiSelectionTreeView>(taskView, "multiSelectionTreeView").SelectedNode.Text);
                }
            });
        }

        /// <summary>
        /// Create alone adds the automatic tasks next to the existing ones. Create together with
        /// Clean leaves only Synchronization and the automatic tasks.
        /// </summary>
        [Fact]
        public void AutomaticTaskCreationKeepsOrOverridesTheTasksThatExist()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                {
                    DataManagerTreeNodeTransformer transformer = ImportAndSimulate(form, "Engine");
                    TaskViewWindow taskView = MainFormFixture.Get<TaskViewWindow>(form, "taskViewWindow1");
                    // A manual task, ComStatic1, exists before the automatic work, so keeping it
                    // can be told apart from overriding it.
                    MainFormFixture.Call(taskView, "CreateStaticComTaskMenuItem_Click", null, EventArgs.Empty);
                    Select(taskView, taskView.TaskTreeView, transformer.TaskRootElement.Children.Last());
                    PropertyGridWindow grid = MainFormFixture.Get<PropertyGridWindow>(form, "propertyGridWindow1");
                    // The grid object of the manual task is kept, so it can be checked after the
                    // override removes the task.
                    object removed = grid.SelectedObjects.Single();
                    string[] automatic = { "ComDynA_BC0_CR1", "ComStatic_BC0_CR1", "ComStatic_BC0_CR2", "ComStatic_BC1_CR4" };

                    // The work the box's answers start: keep (create only), then override (clean, then create).
                    MainFormFixture.Call(taskView, "worker_DoWork", null, new DoWorkEventArgs(TaskWorkerType.Create));
                    // Both sides sort with the same ordinal comparer, so the check ignores
                    // creation order and culture rules.
                    Assert.Equal(new[] { "ComStatic1", "Synchronization" }.Concat(automatic).OrderBy(n => n, StringComparer.Ordinal), transformer.TaskRootElement.Children.Select(Name).OrderBy(n => n, StringComparer.Ordinal));
                    // TaskWorkerType combines as flags. Here ComStatic1 is gone while
                    // Synchronization stays.
                    MainFormFixture.Call(taskView, "worker_DoWork", null, new DoWorkEventArgs(TaskWorkerType.Create | TaskWorkerType.Clean));
                    Assert.Equal(new[] { "Synchronization" }.Concat(automatic).OrderBy(n => n, StringComparer.Ordinal), transformer.TaskRootElement.Children.Select(Name).OrderBy(n => n, StringComparer.Ordinal));
                    // Once the work is done the grid no longer shows the task the override removed.
                    MainFormFixture.Call(taskView, "worker_RunWorkerCompleted", null, null);
                    Assert.DoesNotContain(removed, grid.SelectedObjects);
                    // Skip(1) passes over the Synchronization task at the head of the list. Every
                    // automatic task must already hold elements.
                    Assert.All(transformer.TaskRootElement.Children.Skip(1), t => Assert.NotEmpty(t.Children));
                }
            });
        }

        /// <summary>
        /// A new task is empty, so generation is not possible. Dropping the simulated ECU on the
        /// task fills it and enables Generate.
        /// </summary>
        [Fact]
        public void DroppingConfigurationNodesOntoATaskFillsItAndEnablesGenerate()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                {
                    DataManagerTreeNodeTransformer transformer = ImportAndSimulate(form, "Engine");
                    TaskViewWindow taskView = MainFormFixture.Get<TaskViewWindow>(form, "taskViewWindow1");
                    MainFormFixture.Call(taskView, "CreateStaticComTaskMenuItem_Click", null, EventArgs.Empty);
                    ToolStripButton generate = MainFormFixture.Get<ToolStripButton>(form, "generateStripButton");
                    Assert.False(taskView.CheckCodeGenerationPossible());
                    Assert.False(generate.Enabled);

                    // Task drags carry nodes of the simulation view's tree, not the data elements,
                    // so the ECU's TreeNode is looked up there.
                    TreeNode hilEcu = View(form, 1).ConfigurationTreeView.GetTreeNode(transformer.SimulationRootElement.Children.Single());
                    IFilterTreeNode synchronization = transformer.TaskRootElement.Children.First(), task = transformer.TaskRootElement.Children.Last();
                    // The Synchronization task refuses the drop (None), and the new static task
                    // accepts it (Copy).
                    Assert.Equal(DragDropEffects.None, TaskDrag(taskView, "treeView_SelectedDragOver", hilEcu, synchronization).Effect);
                    Assert.Equal(DragDropEffects.Copy, TaskDrag(taskView, "treeView_SelectedDragOver", hilEcu, task).Effect);
                    TaskDrag(taskView, "treeView_SelectedDragDrop", hilEcu, task);

                    // The static task takes the static frames only; the dynamic DiagRequest stays out.
                    Assert.Equal(new[] { "BrakeStatus", "EngineStatus", "EngineStatus", "EngineStatus", "EngineStatus", "GatewayInfo" }, task.Children.SelectMany(c => c.Children).Select(Name).OrderBy(n => n));
                    Assert.Empty(synchronization.Children);
                    // Generate became enabled through the drop alone, without any direct call to
                    // CheckCodeGenerationPossible.
                    Assert.True(generate.Enabled);
                }
            });
        }

        /// <summary>
        /// The task view deletes signals and tasks, but its Remove button is disabled for the
        /// synchronisation task, and the transformer keeps that task.
        /// </summary>
        [Fact]
        public void RemovingFromTheTaskViewTakesOutSignalsAndTasksButNotTheSynchronisationTask()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                {
                    DataManagerTreeNodeTransformer transformer = ImportAndSimulate(form, "Engine");
                    TaskViewWindow taskView = MainFormFixture.Get<TaskViewWindow>(form, "taskViewWindow1");
                    MainFormFixture.Call(taskView, "CreateStaticComTaskMenuItem_Click", null, EventArgs.Empty);
                    IFilterTreeNode synchronization = transformer.TaskRootElement.Children.First(), task = transformer.TaskRootElement.Children.Last();
                    // The simulated ECUs are assigned straight through the transformer. The cast
                    // matches the element type that AssignElementHandlersToTask takes.
                    transformer.AssignElementHandlersToTask(transformer.SimulationRootElement.Children.Cast<IHILElementHandler>(), (TaskHandler)task);

                    // A signal of a received frame leaves the task alone (Delete key).
                    IFilterTreeNode brakeStatus = Child(Child(task, "Channel_A"), "BrakeStatus");
                    Select(taskView, taskView.TaskTreeView, Child(brakeStatus, "BrakePressure"));
                    MainFormFixture.Call(taskView, "TaskTreeView_KeyDown", null, new KeyEventArgs(Keys.Delete));
                    Assert.Equal(new[] { "BrakeActive" }, Child(Child(task, "Channel_A"), "BrakeStatus").Children.Select(Name));

                    // The synchronisation task can't be removed: its selection disables Remove, and removing it does nothing.
                    ToolStripButton remove = MainFormFixture.Get<ToolStripButton>(taskView, "RemoveTaskToolStripButton");
                    Select(taskView, taskView.TaskTreeView, synchronization);
                    Assert.False(remove.Enabled);
                    // Calling RemoveTask directly shows that the data refuses the removal too, not
                    // only the disabled button.
                    transformer.RemoveTask((TaskHandler)synchronization);
                    Assert.Contains(synchronization, transformer.TaskRootElement.Children);

                    Select(taskView, taskView.TaskTreeView, task);
                    Assert.True(remove.Enabled);
                    MainFormFixture.Call(taskView, "RemoveTaskToolStripButton_Click", null, EventArgs.Empty);
                    // After the created task is removed, only the Synchronization task is left.
                    Assert.Equal(new[] { synchronization }, transformer.TaskRootElement.Children);
                    // Removing the task also clears the in-task mark of every simulated signal.
                    Assert.All(HandlerAccess.GetChildHandlers<HILSignalInstanceHandler>(transformer.SimulationRootElement), s => Assert.False(s.IsInTask()));
                    // With no filled task left, Generate is disabled again.
                    Assert.False(MainFormFixture.Get<ToolStripButton>(form, "generateStripButton").Enabled);
                }
            });
        }

        /// <summary>
        /// Grid edits mark the configuration as changed. Task names and timings that the checks
        /// refuse are put back to their previous values.
        /// </summary>
        [Fact]
        public void PropertyGridEditsChangeTheProjectAndInvalidTaskNamesAndTimingsAreRolledBack()
        {
            MainFormFixture.Run(() =>
            {
                using (var form = MainFormFixture.Create())
                {
                    DataManagerTreeNodeTransformer transformer = ImportAndSimulate(form, "Engine");
                    TaskViewWindow taskView = MainFormFixture.Get<TaskViewWindow>(form, "taskViewWindow1");
                    PropertyGridWindow grid = MainFormFixture.Get<PropertyGridWindow>(form, "propertyGridWindow1");
                    // IsChanged is reset to false before an edit, so a true value afterwards shows
                    // that the edit set it.
                    IChangableProjectComponent configuration = MainFormFixture.Get<IChangableProjectComponent>(form, "FlexRayConfigManager");

                    // An element: a frame of the simulation view.
                    ConfigurationViewWindow view = View(form, 1);
                    Select(view, view.ConfigurationTreeView, Child(transformer.SimulationRootElement.Children.Single().Children.First(), "BrakeStatus"));
                    object frame = grid.SelectedObjects.Single();
                    configuration.IsChanged = false;
                    // The edit goes through the TypeDescriptor property descriptors of the
                    // selected object, not a field of it.
                    TypeDescriptor.GetProperties(frame)["RawDataAccess"].SetValue(frame, true);
                    Assert.True((bool)TypeDescriptor.GetProperties(frame)["RawDataAccess"].GetValue(frame));
                    Assert.True(configuration.IsChanged);

                    // A signal's setting stays its own when the signals of its frame are clicked.
                    IFilterTreeNode brakeStatus = Child(transformer.SimulationRootElement.Children.Single().Children.First(), "BrakeStatus");
                    // Each selection replaces the grid's SelectedObjects, so the descriptor is
                    // read from the object selected now.
                    Func<string, PropertyDescriptor> readStatus = signal =>
                    {
                        Select(view, view.ConfigurationTreeView, Child(brakeStatus, signal));
                        return TypeDescriptor.GetProperties(grid.SelectedObjects.Single())["GenerateReadStatusPort"];
                    };
                    readStatus("BrakeActive").SetValue(grid.SelectedObjects.Single(), true);
                    readStatus("BrakePressure");
                    readStatus("BrakeActive");
                    // BrakeActive was set, then BrakePressure and BrakeActive were clicked in
                    // turn, yet BrakePressure keeps its own false value.
                    Assert.False((bool)readStatus("BrakePressure").GetValue(grid.SelectedObjects.Single()));

                    // The ECU's controller membership lists NONE and a number per control unit of its cluster.
                    Select(view, view.ConfigurationTreeView, transformer.SimulationRootElement.Children.Single());
                    GridItem root = grid.PropertyGrid.SelectedGridItem;
                    // The selected grid item may sit at any depth, so the loop climbs to the root
                    // first.
                    while (root.Parent != null)
                    {
                        root = root.Parent;
                    }
                    // The search looks two levels below the root, at the root's children and then
                    // their items, for the membership property.
                    GridItem membership = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).First(i => i.PropertyDescriptor?.Name == "TXControllerMembership");
                    // GetStandardValues is given the grid item, cast as ITypeDescriptorContext, so
                    // the converter can see which object it serves.
                    Assert.Equal(new[] { "NONE", "1", "2", "3" }, membership.PropertyDescriptor.Converter.GetStandardValues((ITypeDescriptorContext)membership).Cast<string>());

                    // A task: its name (checked) and its timing (through the timing editor, checked).
                    MainFormFixture.Call(taskView, "CreateStaticComTaskMenuItem_Click", null, EventArgs.Empty);
                    IFilterTreeNode task = transformer.TaskRootElement.Children.Last();
                    Select(taskView, taskView.TaskTreeView, task);
                    object provider = grid.SelectedObjects.Single();
                    PropertyDescriptor name = TypeDescriptor.GetProperties(provider)["ShortName"], timing = TypeDescriptor.GetProperties(provider)["TaskTiming"];
                    // One name begins with a digit, the other is the synchronization task's name,
                    // and each check must keep ComStatic1.
                    foreach (string invalid in new[] { "1st", "Synchronization" })
                    {
                        name.SetValue(provider, invalid);
                        Assert.Equal("ComStatic1", name.GetValue(provider));
                    }
                    name.SetValue(provider, "Fast");
                    // A name that is accepted also changes the task's node text in the tree.
                    Assert.Equal("Fast", taskView.TaskTreeView.GetTreeNode(task).Text);

                    configuration.IsChanged = false;
                    // The timing editor comes from the property descriptor, as a property grid
                    // finds it.
                    UITypeEditor editor = (UITypeEditor)timing.GetEditor(typeof(UITypeEditor));
                    foreach (int offset in new[] { 64000, 100 })
                    {
                        // The editor receives a TimingDropDown as its service provider, and
                        // DropDownControl fills in the editor's fields.
                        object value = editor.EditValue(null, new TimingDropDown { Offset = offset }, timing.GetValue(provider));
                        // Only a value that differs by reference from the current one is set back.
                        if (value != timing.GetValue(provider))
                        {
                            timing.SetValue(provider, value);
                        }
                    }
                    // The offset beyond the cluster cycle was refused; the second edit went through.
                    Assert.Equal("BC:1; CR:2; OFF:100", timing.GetValue(provider).ToString());
                    Assert.True(configuration.IsChanged);

                    // GatewayInfo (base cycle 1 of 4) in the task doesn't fit base cycle 0: that timing is refused.
                    transformer.AssignElementHandlersToTask(transformer.SimulationRootElement.Children.Cast<IHILElementHandler>(), (TaskHandler)task);
                    Assert.NotEmpty(task.Children);
                    // Base cycle 0 is offered with the same offset of 100. The timing must stay
                    // BC:1.
                    timing.SetValue(provider, editor.EditValue(null, new TimingDropDown { Offset = 100, BaseCycle = 0 }, timing.GetValue(provider)));
                    Assert.Equal("BC:1; CR:2; OFF:100", timing.GetValue(provider).ToString());

                    // An application task's entry code WCET counts in its timing: one beyond the cycle is taken back.
                    MainFormFixture.Call(taskView, "CreateApplicationTaskMenuItem_Click", null, EventArgs.Empty);
                    Select(taskView, taskView.TaskTreeView, transformer.TaskRootElement.Children.Last());
                    object application = grid.SelectedObjects.Single();
                    PropertyDescriptor entryWcet = TypeDescriptor.GetProperties(application)["EntryComWCET"];
                    // An entry WCET of 5 is accepted. The later value of 64000 goes beyond the
                    // cycle and is taken back to 5.
                    foreach (uint wcet in new[] { 5u, 64000u })
                    {
                        entryWcet.SetValue(application, wcet);
                    }
                    Assert.Equal(5u, entryWcet.GetValue(application));
                }
            });
        }

        /// <summary>
        /// The drop-down service of the property grid: sets the timing editor's fields (repetition 2, the base cycle
        /// and the offset) and leaves it, as a user does.
        /// </summary>
        private class TimingDropDown : IServiceProvider, IWindowsFormsEditorService
        {
            /// <summary>
            /// BaseCycle defaults to 1, which the timing assertions read back as BC:1. Offset
            /// defaults to 0 unless a test sets it.
            /// </summary>
            public int Offset, BaseCycle = 1;

            /// <summary>
            /// The same object answers every service type, so the editor's request for
            /// IWindowsFormsEditorService gets this instance.
            /// </summary>
            public object GetService(Type serviceType) => this;

            /// <summary>
            /// The control is the editor's own drop-down control, and its numeric fields are found
            /// by their field names.
            /// </summary>
            public void DropDownControl(Control control)
            {
                MainFormFixture.Get<NumericUpDown>(control, "numericUpDown2").Value = 2;
                MainFormFixture.Get<NumericUpDown>(control, "numericUpDown1").Value = BaseCycle;
                MainFormFixture.Get<NumericUpDown>(control, "numericUpDown3").Value = Offset;
                // No focus moves in the test, so the Leave handler is called directly, as leaving
                // the control would run it.
                MainFormFixture.Call(control, "TaskParameterEditorControl_Leave", null, EventArgs.Empty);
            }

            /// <summary>
            /// No drop-down is really shown, so nothing needs closing.
            /// </summary>
            public void CloseDropDown()
            {
            }

            /// <summary>
            /// No dialog is shown, and DialogResult.None is returned without one.
            /// </summary>
            public DialogResult ShowDialog(Form dialog) => DialogResult.None;
        }

        /// <summary>
        /// Imports the sample matrix and drags the ECU of the FIBEX view onto the simulation view.
        /// </summary>
        private static DataManagerTreeNodeTransformer ImportAndSimulate(GUIMainForm form, string ecuName)
        {
            // Import must succeed before the transformer's FIBEX tree holds the matrix's ECUs.
            Assert.True(MainFormFixture.Import(form));
            DataManagerTreeNodeTransformer transformer = MainFormFixture.Get<DataManagerTreeNodeTransformer>(form, "dataTransformer");
            ConfigurationViewWindow simulation = View(form, 1);
            IFilterTreeNode ecu = Ecu(transformer, ecuName);
            // Asserting the drag-over first makes a refused ECU fail here instead of in a later
            // assertion.
            Assert.Equal(DragDropEffects.Copy, DragOver(form, simulation, ecu));
            Drop(form, simulation, ecu);
            return transformer;
        }

        /// <summary>Drops a node of the FIBEX view on a configuration view.</summary>
        private static void Drop(GUIMainForm form, ConfigurationViewWindow view, IFilterTreeNode fibexNode)
        {
            // The sender is the view's own tree, while the drag data carries the FIBEX view's node
            // for the element.
            MainFormFixture.Call(view, "treeView_DragDrop", MainFormFixture.Get<MultiSelectionTreeView>(view, "multiSelectionTreeView"), Drag(MainFormFixture.Get<FIBEXViewWindow>(form, "fibexViewWindow1").FIBEXTreeView.GetTreeNode(fibexNode)));
        }

        /// <summary>The simulation (1) or monitoring (2) view.</summary>
        private static ConfigurationViewWindow View(GUIMainForm form, int number) => MainFormFixture.Get<ConfigurationViewWindow>(form, "configurationViewWindow" + number);

        /// <summary>
        /// The FIBEX root holds exactly one node, whose children include the ECUs named in the
        /// tests.
        /// </summary>
        private static IFilterTreeNode Ecu(DataManagerTreeNodeTransformer transformer, string name) => Child(transformer.FIBEXRootElement.Children.Single(), name);

        /// <summary>
        /// The cast throws for any node that is not an ElementHandler.
        /// </summary>
        private static string Name(IFilterTreeNode node) => ((ElementHandler)node).Name;

        /// <summary>
        /// First throws when no child has that name, which fails the test at that point.
        /// </summary>
        private static IFilterTreeNode Child(IFilterTreeNode parent, string name) => parent.Children.First(c => Name(c) == name);

        /// <summary>
        /// The data is a list of one TreeNode, the allowed effect is Copy and the starting effect
        /// is None, so a handler that sets nothing leaves None.
        /// </summary>
        private static DragEventArgs Drag(TreeNode node) => new DragEventArgs(new System.Windows.Forms.DataObject(new List<TreeNode> { node }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);

        /// <summary>The effect the configuration view's drag-over check gives a node of the FIBEX view.</summary>
        private static DragDropEffects DragOver(GUIMainForm form, ConfigurationViewWindow view, IFilterTreeNode fibexNode)
        {
            DragEventArgs drag = Drag(MainFormFixture.Get<FIBEXViewWindow>(form, "fibexViewWindow1").FIBEXTreeView.GetTreeNode(fibexNode));
            MainFormFixture.Call(view, "treeView_DragOver", null, drag);
            // The drag-over handler reports its answer only by setting Effect on the arguments
            // passed to it.
            return drag.Effect;
        }

        /// <summary>Drags a node of the simulation view over (or drops it on) a task of the task view.</summary>
        private static SelectedDragEventArgs TaskDrag(TaskViewWindow taskView, string handler, TreeNode node, IFilterTreeNode task)
        {
            // The drop target is the task's node in the task tree, wrapped together with the plain
            // drag arguments.
            SelectedDragEventArgs drag = new SelectedDragEventArgs(Drag(node), taskView.TaskTreeView.GetTreeNode(task));
            MainFormFixture.Call(taskView, handler, MainFormFixture.Get<MultiSelectionTreeView>(taskView, "multiSelectionTreeView"), drag);
            return drag;
        }

        /// <summary>Selects the element's node alone, as a click does (the view's AfterSelect runs).</summary>
        private static void Select(Control view, FilterTreeViewHelper tree, IFilterTreeNode element)
        {
            MultiSelectionTreeView treeView = MainFormFixture.Get<MultiSelectionTreeView>(view, "multiSelectionTreeView");
            // Clearing first leaves the element's node as the only selection, even when other
            // nodes were selected before.
            treeView.SelectedNodes.Clear();
            treeView.SelectedNodes.Add(tree.GetTreeNode(element));
            // The AfterSelect handler is chosen by the type of view, since the task view and the
            // configuration views name it differently.
            MainFormFixture.Call(view, view is TaskViewWindow ? "TaskTreeView_AfterSelect" : "ConfigurationTreeView_AfterSelect", null, null);
        }
    }
}
