/*
 * Checks code generation, the message log, the help and About windows, and command-line exit codes
 * by driving the tool's main form through its private fields and handlers. Each UI test runs its
 * body through MainFormFixture.Run, builds a fresh form with MainFormFixture.Create and disposes
 * it at the end. The generation test follows a fixed order: it imports the matrix, assigns one
 * frame to the simulation configuration, creates a static task, places that task under the
 * configuration nodes, and only then generates. The command-line theory starts a separate process
 * instead and compares the low byte of its exit code.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls.ProjectSettings;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using Xunit;

// The About box shows the entry assembly's copyright; the tests' entry assembly carries the exe's.
[assembly: AssemblyCopyright("Copyright © torneTec")]

namespace FlexRayConfigurationTool.Tests
{
    /// <summary>
    /// No state is shared between tests: every fact creates its own form, and generation writes
    /// into a folder with a unique name.
    /// </summary>
    public class GenerationAndCommandLineTests
    {
        [Fact]
        public void GeneratedFileHoldsTheFramesOfTheConfiguredTask()
        {
            MainFormFixture.Run(() =>
            {
            using (var form = MainFormFixture.Create())
            {
                // The "N" format gives 32 hex digits without dashes, so each run gets a new folder
                // and the later Directory.Exists check cannot see a leftover from an earlier run.
                string folder = Path.Combine(Path.GetTempPath(), "GenerationTest_" + Guid.NewGuid().ToString("N"));
                ProjectComponentsContainer container = form.ProjectComponentsContainer;
                // The path is set before the generate button is clicked, so the refusal check
                // below can show that nothing was written there.
                container.GeneratorsManager.AbsoluteGenerationPath = folder;
                Assert.True(MainFormFixture.Import(form));
                var transformer = MainFormFixture.Get<DataManagerTreeNodeTransformer>(form, "dataTransformer");
                var taskView = MainFormFixture.Get<TaskViewWindow>(form, "taskViewWindow1");

                // First throws when the imported matrix has no frame of that name, so the test
                // fails here and not at a later assert.
                FrameHandler frame = HandlerAccess.GetChildHandlers<FrameHandler>(transformer.FIBEXRootElement).First(f => f.Name == "EngineStatus");
                // Only EngineStatus is assigned, which is why BrakeStatus must be absent from the
                // generated text.
                transformer.AssignElementHandlersToConfiguration(new IFilterTreeNode[] { frame }, EConfigurationMode.Simulation);
                // ToList takes a snapshot of the existing tasks, so children added by the click
                // below are not part of it.
                var tasks = transformer.TaskRootElement.Children.ToList();
                MainFormFixture.Call(taskView, "CreateStaticComTaskMenuItem_Click", null, EventArgs.Empty);
                // Single picks out the task created by the click as the only child missing from
                // the snapshot; it throws if the click added no task or more than one.
                TaskHandler task = transformer.TaskRootElement.Children.OfType<TaskHandler>().Single(t => !tasks.Contains(t));
                // Places the new task under every top-level node of the simulation view's tree
                // before generation is checked as possible.
                taskView.InsertNodesUnderParents(new IFilterTreeNode[] { task }, MainFormFixture.Get<MultiSelectionTreeView>(MainFormFixture.Get<ConfigurationViewWindow>(form, "configurationViewWindow1"), "multiSelectionTreeView").Nodes.Cast<TreeNode>().ToList());
                Assert.True(taskView.CheckCodeGenerationPossible());

                // The generate button refuses under the refusing licence: it logs the refusal and writes nothing.
                var messages = MainFormFixture.Get<IMessageManagerMessageProvider>(form, "m_MMProvider");
                // Comparing the count before and after the click, rather than checking a total,
                // allows for refusals that were logged earlier, such as the one logged at
                // start-up.
                int refusals = messages.AllMessages.Count(m => m.MessageText.StartsWith("GUI_WrongPlatform"));
                MainFormFixture.Call(form, "generateStripButton_Click", null, EventArgs.Empty);
                Assert.Equal(refusals + 1, messages.AllMessages.Count(m => m.MessageText.StartsWith("GUI_WrongPlatform")));
                Assert.False(Directory.Exists(folder));

                // What CallGenerateCode does after the licence check.
                var generators = new Generators_Panel(null, container, (string)MainFormFixture.Call(form, "GetWindowTitleProjectName"), null, container.FlexRayConfigurationManager, container.GeneratorsManager, messages, form);
                // Generate is called on the panel directly, with the form's container, generators
                // manager and message provider, so the output goes to the folder set above;
                // Directory.GetFiles below would throw if that folder had not been created.
                generators.Generate();
                // The contents of all generated files are joined into one text, so the asserts do
                // not depend on which file holds which name.
                string text = string.Join("\n", Directory.GetFiles(folder).Select(File.ReadAllText));
                Assert.Contains(task.Name, text);
                Assert.Contains("EngineStatus", text);
                Assert.DoesNotContain("BrakeStatus", text);
                // EngineStatus is held by a port per signal: one frame with its two signals.
                Assert.Contains("COM_FRAME_COUNT 1u", text);
                // The "u" suffix matches the unsigned literal as written in the generated text;
                // for example, a second frame would make the count "2u" and fail the check above.
                Assert.Contains("COM_SIGNAL_COUNT 2u", text);

                // A generation that aborts (its folder cannot be made below a file) reports the abort and no success.
                Func<string, int> count = id => messages.AllMessages.Count(m => m.MessageText.StartsWith(id));
                // This is the baseline from the successful run, so the assert below shows that the
                // aborted run adds no success message.
                int successes = count("GENMANIF_TaskAnnouncementFinished");
                // Directory.GetFiles(folder)[0] is a file written by the first run, so the new
                // path asks for a folder "Code" whose parent is a file.
                container.GeneratorsManager.AbsoluteGenerationPath = Path.Combine(Directory.GetFiles(folder)[0], "Code");
                generators.Generate();
                Assert.Equal(successes, count("GENMANIF_TaskAnnouncementFinished"));
                // The count is exactly one because no earlier generation in this form aborted.
                Assert.Equal(1, count("UIMANIF_Error_CodeGenerationAborted"));
                // The recursive delete removes the generated files; it runs only if every assert
                // above passed.
                Directory.Delete(folder, true);
            }
            });
        }

        [Fact]
        public void MessageLogRowsFollowTheTogglesWhileTheCountsStayAndClearEmptiesIt()
        {
            MainFormFixture.Run(() =>
            {
            using (var form = MainFormFixture.Create())
            {
                // The viewer is reached through two private fields: the message window on the
                // form, then the viewer control inside it.
                var viewer = MainFormFixture.Get<MessageManagerViewer>(MainFormFixture.Get<MessageViewerWindow>(form, "messageViewerWindow1"), "messageManagerViewer1");
                ListView rows = MainFormFixture.Get<ListView>(viewer, "listView1");
                // The asserts treat toolStripButton1 as the error toggle and toolStripButton3 as
                // the info toggle; each button's text ends with its message count in parentheses.
                ToolStripButton errors = MainFormFixture.Get<ToolStripButton>(viewer, "toolStripButton1");
                ToolStripButton infos = MainFormFixture.Get<ToolStripButton>(viewer, "toolStripButton3");
                // The licence refusal at the start is one message: one row, also after the log is first shown.
                MainFormFixture.Call(viewer, "MessageManagerViewer_Load", null, EventArgs.Empty);
                Assert.Equal(1, rows.Items.Count);
                Assert.EndsWith("(1)", infos.Text);

                // The static send function adds an error message, which the viewer shows at once
                // as a second row.
                GUIMainForm.SendMessageFunction(MessageIDList.M_INVALID_PROJECTNAME, MessagePriority.Error, null);
                Assert.Equal(2, rows.Items.Count);
                Assert.EndsWith("(1)", errors.Text);
                // The first click unchecks the toggle, which hides the error row; the "(1)" in the
                // button text stays because the count does not depend on the filter.
                errors.PerformClick();
                Assert.False(errors.Checked);
                Assert.Equal(1, rows.Items.Count);
                Assert.EndsWith("(1)", errors.Text);
                errors.PerformClick();
                Assert.Equal(2, rows.Items.Count);

                // Clear removes every row and also resets both counts to "(0)".
                MainFormFixture.Call(viewer, "clearToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal(0, rows.Items.Count);
                Assert.EndsWith("(0)", errors.Text);
                Assert.EndsWith("(0)", infos.Text);
            }
            });
        }

        [Fact]
        public void HelpReachesTheHelpFileBesideTheProgramAndAboutShowsTheProgramAndNoLicence()
        {
            MainFormFixture.Run(() =>
            {
            using (var form = MainFormFixture.Create())
            {
                // The help files the program names, in the help folder the environment gives.
                Assert.EndsWith("FlexRayConfigToolRef.chm", MainFormFixture.Get<HelpProvider>(form, "helpProvider1").HelpNamespace);
                Assert.EndsWith("torneTecHelpDesk.chm", MainFormFixture.Get<HelpProvider>(form, "helpProvider2").HelpNamespace);
            }
            // The About form is created on its own, after the main form has been disposed.
            using (var about = new AboutForm())
            {
                // Application.ProductName and ProductVersion are read from the entry assembly, so
                // the expected text is built the same way the form builds it.
                Assert.Equal(Application.ProductName + " Version " + Application.ProductVersion, MainFormFixture.Get<Label>(about, "label1").Text);
                Assert.Equal(Strings.PlaceNothing, MainFormFixture.Get<Label>(about, "label3").Text);
                // Each entry in the list starts with an assembly name followed by " ("; the GUI
                // assembly must be one of them.
                Assert.Contains(MainFormFixture.Get<ListBox>(about, "listBox1").Items.Cast<string>(), item => item.StartsWith(typeof(GUIMainForm).Assembly.GetName().Name + " ("));
            }
            });
        }

        /// <summary>
        /// Starts the program with a command line as a user does (the exe asks about its own licence place, so
        /// no program domain is needed); a failed flag, or a matrix file that is missing, ends it with -1.
        /// </summary>
        [Theory]
        [InlineData("-x", 0)]
        [InlineData("-b PB100 IO99 CC1 -x", -1)]
        [InlineData("-m 1 CFG -x", -1)]
        [InlineData("-g /tmp -x", -1)]
        [InlineData("Missing.xml -x", -1)]
        public void CommandLineRunEndsWithMinusOneOnAFailedFlag(string arguments, int exitCode)
        {
            // The current process's main module (the test host) is started with the tool's exe
            // path, quoted, as its first argument, followed by the flags. Every case ends with -x,
            // and -x alone exits with 0, so a -1 comes from the flag or the file given before it.
            var start = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FlexRayConfigurationTool.exe") + "\" " + arguments) { UseShellExecute = false };
            using (Process program = Process.Start(start))
            {
                // The wait is limited to 60 seconds, so a program that never exits fails the test
                // instead of blocking the test run.
                Assert.True(program.WaitForExit(60000));
                // The cast to sbyte keeps only the low byte, read as signed. For example, an exit
                // code of 255 becomes -1, and -1 stays -1, so both forms match the expected -1.
                Assert.Equal(exitCode, (sbyte)program.ExitCode);
            }
        }
    }
}
