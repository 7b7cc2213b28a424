/*
 * Tests saving, clearing, opening and the recent-project list by calling the main window's private
 * handlers and worker steps through MainFormFixture, each body running in the fixture's program
 * domain. A save asks for the name with GetProjectSaveFileNameFromUser and then runs the SaveAs
 * job. An open checks the path with GetLoadPath and then runs the Clear and Load jobs in that
 * order. The tests write into the temp folder and the stored user settings, so their finally
 * blocks delete what they made, reset Environment.ExitCode where a refused step sets it, and drop
 * test paths from the recent lists with Forget.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using torneTec.FlexRayMM.GUI.InternalDesign.Properties;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.FlexRayMM.MessageManager;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using Xunit;

namespace FlexRayConfigurationTool.Tests
{
    public class ProjectFileTests
    {
        /// <summary>
        /// Saves under a name the way Save As does after the licence check and the dialog.
        /// </summary>
        private static bool SaveAs(GUIMainForm form, string project)
        {
            // The && stops at the first failure, so a refused name runs no save job. The result is
            // true only when both the name and the save job succeed.
            return (bool)MainFormFixture.Call(form, "GetProjectSaveFileNameFromUser", project) && MainFormFixture.RunWorker(form, WorkerThreadType.SaveAs);
        }

        /// <summary>
        /// Opens a project the way OpenProject does after the licence check (the project is cleared first).
        /// </summary>
        private static bool Open(GUIMainForm form, string project)
        {
            // Clear runs before Load so that the project is read into an empty configuration.
            // Because of the short-circuit, a refused path runs neither job, and a failed Clear
            // leaves Load unrun.
            return (bool)MainFormFixture.Call(form, "GetLoadPath", project) && MainFormFixture.RunWorker(form, WorkerThreadType.Clear) && MainFormFixture.RunWorker(form, WorkerThreadType.Load);
        }

        private static MessageLog Messages(GUIMainForm form)
        {
            // The form keeps its message provider in m_MMProvider. The tests read it as a
            // MessageLog so they can clear it and search every logged message.
            return MainFormFixture.Get<MessageLog>(form, "m_MMProvider");
        }

        /// <summary>
        /// A tree of the views, one node a line, children in name order (the views sort them).
        /// </summary>
        private static string Describe(IFilterTreeNode node, int depth = 0)
        {
            // Each node becomes one line: depth spaces, then its name. Its children's blocks
            // follow, sorted ordinally as whole strings, so the order of the children in the tree
            // does not change the result. For example, a root Tasks with child Cyclic, which has
            // child F, gives "Tasks\n Cyclic\n  F\n". Every node must be an ElementHandler or the
            // cast throws.
            return new string(' ', depth) + ((ElementHandler)node).Name + "\n" + string.Concat(node.Children.Select(c => Describe(c, depth + 1)).OrderBy(d => d, StringComparer.Ordinal));
        }

        private static string Describe(DataManagerTreeNodeTransformer transformer)
        {
            // The three trees are joined in a fixed order, so comparing two snapshots as strings
            // catches a change in any of them.
            return Describe(transformer.SimulationRootElement) + Describe(transformer.MonitoringRootElement) + Describe(transformer.TaskRootElement);
        }

        private static TaskParameterProvider Task(DataManagerTreeNodeTransformer transformer, string name)
        {
            // Single throws unless exactly one task in the task tree has that name.
            return (TaskParameterProvider)transformer.TaskRootElement.Children.OfType<TaskHandler>().Single(t => t.Name == name).GetParameterProvider();
        }

        [Fact]
        public void SavedProjectOpensWithTheSameConfiguration()
        {
            MainFormFixture.Run(() =>
            {
                // Fixed names in the temp folder; the finally block deletes the project and
                // forgets it, so a later run starts clean.
                string project = Path.Combine(Path.GetTempPath(), "RoundTrip.prj");
                string generationPath = Path.Combine(Path.GetTempPath(), "RoundTripCode");
                try
                {
                    using (GUIMainForm form = MainFormFixture.Create())
                    {
                        // The Load handler runs as showing the window would, before anything else
                        // uses the form.
                        MainFormFixture.Call(form, "GUIMainForm_Load", form, EventArgs.Empty);
                        Assert.True(MainFormFixture.Import(form));
                        var transformer = MainFormFixture.Get<DataManagerTreeNodeTransformer>(form, "dataTransformer");
                        // The whole imported matrix goes into the simulation tree, so the saved
                        // project has content to compare.
                        transformer.AssignElementHandlersToConfiguration(new IFilterTreeNode[] { transformer.FIBEXRootElement }, EConfigurationMode.Simulation);
                        // Creates a static communication task named Cyclic in the configuration
                        // manager. The task tree does not show it until the branch is
                        // synchronized.
                        GlobalAccessor.FlexRayConfigurationManager.GetdSPACENodeConfigurationSupporter().CreateTask(Helper.GetdSPACENodeId(), ETaskType.StaticCommunicationTask, "Cyclic");
                        // Without this synchronization, the Single lookup on the next line finds
                        // no Cyclic handler and throws.
                        transformer.TaskRootElement.SynchronizeBranch();
                        // Only the first simulation child is assigned to the task, giving Cyclic
                        // one branch below it.
                        transformer.AssignElementHandlersToTask(transformer.SimulationRootElement.Children.Take(1).Cast<IHILElementHandler>(), transformer.TaskRootElement.Children.OfType<TaskHandler>().Single(t => t.Name == "Cyclic"));
                        Task(transformer, "Cyclic").WCETAdjustmentFactor = 2.5;
                        form.ProjectComponentsContainer.GeneratorsManager.AbsoluteGenerationPath = generationPath;
                        // Snapshot of all three trees, taken before the save, to compare with the
                        // trees after the project is reopened.
                        string saved = Describe(transformer);
                        // Checks that Cyclic sits directly under a root and has at least one child
                        // line two spaces in, which is the element assigned above.
                        Assert.Contains("\n Cyclic\n  ", saved);

                        Assert.True(SaveAs(form, project));
                        // A successful Save As names the window after the file, without the .prj
                        // extension, and with no change mark.
                        Assert.StartsWith("RoundTrip - ", form.Text);
                        // The saved project becomes the first entry of the recent-project list.
                        Assert.Equal(project, Settings.Default.ProjectFileList[0]);

                        // New project: an empty, unnamed configuration.
                        Assert.True(MainFormFixture.RunWorker(form, WorkerThreadType.Clear));
                        // After Clear the project has no name, so the title falls back to the
                        // default project name.
                        Assert.Null(form.ProjectManager.CurrentProjectName);
                        Assert.StartsWith(Strings.DefaultProjectName + " - ", form.Text);
                        Assert.Empty(transformer.SimulationRootElement.Children);
                        Assert.False(form.ProjectComponentsContainer.FIBEXComponent.KMatrixFileImported);

                        // Reopening must restore the trees, the task factor, the generation path
                        // and the matrix path, as the checks below compare.
                        Assert.True(Open(form, project));
                        Assert.Equal(saved, Describe(transformer));
                        Assert.Equal(2.5, Task(transformer, "Cyclic").WCETAdjustmentFactor);
                        Assert.Equal(generationPath, form.ProjectComponentsContainer.GeneratorsManager.AbsoluteGenerationPath);
                        // The matrix is reloaded from the path stored in the project: the
                        // fixture's data file.
                        Assert.Equal(MainFormFixture.DataFile("Sample.xml"), form.ProjectComponentsContainer.FIBEXComponent.ImportedKMatrixFilePathName);
                        Assert.StartsWith("RoundTrip - ", form.Text);

                        // A job that throws has failed: its error is logged and the progress popup closes.
                        ProgressPopup popup = MainFormFixture.Get<ProgressPopup>(form, "ProgressPopup");
                        popup.Show(form);
                        // A completion whose Error is set is treated as a failed job, even though
                        // no job ran.
                        MainFormFixture.Call(form, "worker_RunWorkerCompleted", null, new System.ComponentModel.RunWorkerCompletedEventArgs(null, new IOException("The disk is full."), false));
                        Assert.False(popup.Visible);
                        // The failure sets the process exit code to -1; the finally block puts it
                        // back to 0.
                        Assert.Equal(-1, Environment.ExitCode);
                        Assert.Contains(Messages(form).AllMessages, m => m.MessageText.Contains("The disk is full."));
                    }
                }
                finally
                {
                    // The exit code belongs to the whole process, and other tests compare it with
                    // 0, so it is reset even when an assertion fails.
                    Environment.ExitCode = 0;
                    File.Delete(project);
                    Forget(project);
                }
            });
        }

        [Fact]
        public void UnnamedProjectIsSavedUnderANameAndThenClosesWithoutAsking()
        {
            MainFormFixture.Run(() =>
            {
                string project = Path.Combine(Path.GetTempPath(), "Unnamed.prj");
                try
                {
                    using (GUIMainForm form = MainFormFixture.Create())
                    {
                        // A successful import marks the project changed, which the title shows as
                        // "*".
                        Assert.True(MainFormFixture.Import(form));
                        Assert.True(form.ProjectManager.IsChanged);
                        Assert.StartsWith(Strings.DefaultProjectName + "* - ", form.Text);

                        // SaveProject turns to Save As while the project has no name: a plain save has nowhere to go.
                        Assert.Null(form.ProjectManager.CurrentProjectName);
                        // The Save job on a project with no name fails, and nothing is written.
                        Assert.False(MainFormFixture.RunWorker(form, WorkerThreadType.Save));
                        // Reset so that the failed job's exit code does not carry into the checks
                        // below.
                        Environment.ExitCode = 0;
                        // After this the project has a name, so a plain Save has a file to write
                        // to.
                        Assert.True(SaveAs(form, project));

                        // An edit in the property grid marks the project changed; Save writes it under its name.
                        MainFormFixture.Get<DataManagerTreeNodeTransformer>(form, "dataTransformer").OnParameterChanged();
                        Assert.StartsWith("Unnamed* - ", form.Text);
                        // Exit, Yes to saving: a save that returns early (the licence refuses it here, as Cancel in
                        // Save As would) keeps the window open, though the Save As above succeeded.
                        var timer = new Timer { Interval = 200, Enabled = true };
                        // The question box is a modal form owned by this thread. The timer ticks
                        // in its message loop, and setting DialogResult on the last open form
                        // answers Yes and closes it.
                        timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Last().DialogResult = DialogResult.Yes;
                        var asked = new FormClosingEventArgs(CloseReason.UserClosing, false);
                        // The closing handler asks the question here and waits in the box's loop
                        // until the timer answers.
                        MainFormFixture.Call(form, "GUIMainForm_FormClosing", form, asked);
                        timer.Dispose();
                        // The save started by Yes is refused, so the handler cancels the close and
                        // the window stays open.
                        Assert.True(asked.Cancel);
                        // Deleted so that File.Exists below proves the Save job wrote the file
                        // again.
                        File.Delete(project);
                        Assert.True(MainFormFixture.RunWorker(form, WorkerThreadType.Save));
                        Assert.True(File.Exists(project));
                        // The successful Save clears the change mark from the title.
                        Assert.StartsWith("Unnamed - ", form.Text);

                        // Exit: a saved project closes without the question.
                        var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                        MainFormFixture.Call(form, "GUIMainForm_FormClosing", form, closing);
                        // With nothing unsaved, the handler lets the close go on.
                        Assert.False(closing.Cancel);
                        // The handler has cleared askIfExist, so it will not ask a second time.
                        Assert.False(MainFormFixture.Get<bool>(form, "askIfExist"));
                        // Application.Exit posted the quit message: take it, or it ends the next dialog's loop at once.
                        Application.Run();
                    }
                }
                finally
                {
                    File.Delete(project);
                    // Save As put the project into the stored recent list; Forget removes it and
                    // saves the settings.
                    Forget(project);
                }
            });
        }

        /// <summary>
        /// Project names, whether the file exists, and the message the check gives (null: none).
        /// </summary>
        private static readonly object[][] ProjectNames =
        {
            new object[] { "Car_1", true, null },
            new object[] { "Car-1", true, MessageIDList.M_INVALID_PROJECTNAME },
            new object[] { "Car_1", false, MessageIDList.M_SET_FILE_DIALOG_ERROR },
        };

        [Fact]
        public void ProjectToOpenMustExistAndBeNamedAsACName()
        {
            MainFormFixture.Run(() =>
            {
                using (GUIMainForm form = MainFormFixture.Create())
                {
                    // Each case supplies a file name, whether to create the file, and the one
                    // message ID expected, or null for none.
                    foreach (object[] projectCase in ProjectNames)
                    {
                        string project = Path.Combine(Path.GetTempPath(), projectCase[0] + ".prj");
                        try
                        {
                            // An empty file is enough: the check only looks at the name and
                            // whether the file exists.
                            if ((bool)projectCase[1])
                            {
                                File.WriteAllText(project, "");
                            }
                            Messages(form).ClearAllMessages();
                            // As the command line checks it (the open dialog's FileOk makes the same check on the name).
                            Assert.Equal(projectCase[2] == null, (bool)MainFormFixture.Call(form, "ProjectFileNameExistsAndIsAnsiC", project, false));
                            // A refused check sets the exit code to -1; an accepted one leaves it
                            // at 0.
                            Assert.Equal(projectCase[2] == null ? 0 : -1, Environment.ExitCode);
                            // Convert.ToString(null) gives "", and joining no messages gives "",
                            // so the accepted case needs an empty log. A refused case needs
                            // exactly one message with its ID. For example, "Car-1" has a hyphen,
                            // which a C name cannot contain.
                            Assert.Equal(Convert.ToString(projectCase[2]), string.Join(",", Messages(form).AllMessages.Select(m => ((torneTec.FlexRayMM.MessageManager.Message)m).Id)));
                        }
                        finally
                        {
                            // Reset for the next case, because a refusal sets the exit code to -1.
                            Environment.ExitCode = 0;
                            File.Delete(project);
                        }
                    }
                }
            });
        }

        [Fact]
        public void RecentProjectsAreKeptForTheNextStartAndOpenBehindTheLicenceCheck()
        {
            MainFormFixture.Run(() =>
            {
                string project = Path.Combine(Path.GetTempPath(), "Recent.prj");
                try
                {
                    using (GUIMainForm form = MainFormFixture.Create())
                    {
                        // The Load handler fills the recent-project menu, which SetProjectMenuText
                        // then adds to.
                        MainFormFixture.Call(form, "GUIMainForm_Load", form, EventArgs.Empty);
                        form.SetProjectMenuText(project);
                    }
                    // Reload drops the settings held in memory and reads the stored ones, so the
                    // entry found below must have been stored by the first window.
                    Settings.Default.Reload();
                    using (GUIMainForm form = MainFormFixture.Create())
                    {
                        MainFormFixture.Call(form, "GUIMainForm_Load", form, EventArgs.Empty);
                        // The first drop-down entry is the most recent project; its Tag holds the
                        // full path.
                        ToolStripItem entry = MainFormFixture.Get<FileListMenu>(form, "ProjectFileListMenu").DropDownItems[0];
                        Assert.Equal(project, entry.Tag);
                        // Licence messages counted before the click, so the check below looks only
                        // at the click's own message.
                        int refusals = Messages(form).AllMessages.Count(m => m.MessageText.Contains("licence"));
                        // A click on the entry goes through the licence check. The assembly
                        // attribute makes the check refuse, so exactly one more refusal is logged.
                        entry.PerformClick();
                        Assert.Equal(refusals + 1, Messages(form).AllMessages.Count(m => m.MessageText.Contains("licence")));
                        // The refused open leaves the project unnamed.
                        Assert.Null(form.ProjectManager.CurrentProjectName);
                    }
                }
                finally
                {
                    Forget(project);
                }
            });
        }

        [Fact]
        public void ProjectWhoseMatrixMovedLoadsItFromTheNewPlaceOrNotAtAll()
        {
            MainFormFixture.Run(() =>
            {
                string project = Path.Combine(Path.GetTempPath(), "Moved.prj");
                string matrix = Path.Combine(Path.GetTempPath(), "MovedMatrix.xml");
                string moved = Path.Combine(Path.GetTempPath(), "MovedMatrix2.xml");
                try
                {
                    using (GUIMainForm form = MainFormFixture.Create())
                    {
                        // A copy is used, so the test can move the matrix without touching the
                        // fixture's data.
                        File.Copy(MainFormFixture.DataFile("Sample.xml"), matrix, true);
                        Assert.True(MainFormFixture.Import(form, matrix));
                        // The project stores the matrix at its first place.
                        Assert.True(SaveAs(form, project));
                        // Deleted first because File.Move throws when the target exists, for
                        // example after an earlier run that failed.
                        File.Delete(moved);
                        File.Move(matrix, moved);

                        // GetFIBEXFileNameForProjectManager gives the new place: the user's choice, or in a command-line run the matrix name given.
                        typeof(GUIMainForm).GetField("useCommandLine", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, true);
                        // In a command-line run, this name is where the moved matrix is looked
                        // for.
                        form.ProjectComponentsContainer.FIBEXComponent.KMatrixFileName = moved;
                        Assert.True(Open(form, project));
                        // The project reopens with the matrix from its new place.
                        Assert.Equal(moved, form.ProjectComponentsContainer.FIBEXComponent.ImportedKMatrixFilePathName);

                        // The matrix now exists nowhere, so the next open cannot load it.
                        File.Delete(moved);
                        // Open fails in Load, after Clear has already emptied the project.
                        Assert.False(Open(form, project));
                        // Reset because the failed load leaves a nonzero exit code for the checks
                        // that follow.
                        Environment.ExitCode = 0;
                        Assert.Contains(Messages(form).AllMessages, m => ((torneTec.FlexRayMM.MessageManager.Message)m).Id == MessageIDList.GUIMANIF_Error_FileCorruptedOrWrongFormat);
                        // The failed load leaves no matrix imported and the project unnamed, as
                        // after Clear.
                        Assert.False(form.ProjectComponentsContainer.FIBEXComponent.KMatrixFileImported);
                        Assert.Null(form.ProjectManager.CurrentProjectName);
                    }
                }
                finally
                {
                    File.Delete(project);
                    File.Delete(matrix);
                    File.Delete(moved);
                    // Paths that may have entered the recent-project or recent-matrix lists are
                    // removed there too.
                    Forget(project, matrix, moved);
                }
            });
        }

        [Fact]
        public void ProjectSavedWithARelativeMatrixPathOpensTheMatrixBesideItInAnotherFolder()
        {
            MainFormFixture.Run(() =>
            {
                // Two folders; each gets its own copy of the matrix under the same name.
                string[] folders = { Path.Combine(Path.GetTempPath(), "RelativeA"), Path.Combine(Path.GetTempPath(), "RelativeB") };
                try
                {
                    using (GUIMainForm form = MainFormFixture.Create())
                    {
                        // CreateDirectory returns the folder, creating it if needed, so the copy
                        // can go straight into it; overwrite allows a rerun.
                        Array.ForEach(folders, f => File.Copy(MainFormFixture.DataFile("Sample.xml"), Path.Combine(Directory.CreateDirectory(f).FullName, "Matrix.xml"), true));
                        // The matrix is imported from folder A.
                        Assert.True(MainFormFixture.Import(form, Path.Combine(folders[0], "Matrix.xml")));
                        // What OK on the General tab stores for "Save relative FIBEX path".
                        GlobalAccessor.ParameterAccess.SetParameter<bool?>(GlobalAccessor.ProjectSettings, GlobalAccessor.BDASHelper.BusCfgProjectSettings.Data.SaveRelativeCommunicationClusterPath, true);
                        // Because the setting above is on, the project in A stores the matrix path
                        // relative to itself.
                        Assert.True(SaveAs(form, Path.Combine(folders[0], "P.prj")));
                        // Only the project is copied to B; B already holds its own Matrix.xml.
                        File.Copy(Path.Combine(folders[0], "P.prj"), Path.Combine(folders[1], "P.prj"));

                        Assert.True(Open(form, Path.Combine(folders[1], "P.prj")));
                        // The relative path resolves against B's project, so B's matrix is loaded,
                        // not the one in A that was imported.
                        Assert.Equal(Path.Combine(folders[1], "Matrix.xml"), form.ProjectComponentsContainer.FIBEXComponent.ImportedKMatrixFilePathName);
                    }
                }
                finally
                {
                    // Recursive delete removes the projects and matrices inside both folders.
                    Array.ForEach(folders, f => Directory.Delete(f, true));
                    // Forgets both projects and both matrices, whichever of them entered the
                    // recent lists.
                    Forget(folders.SelectMany(f => new[] { Path.Combine(f, "P.prj"), Path.Combine(f, "Matrix.xml") }).ToArray());
                }
            });
        }

        /// <summary>
        /// Takes the test's files out of the stored recent lists.
        /// </summary>
        private static void Forget(params string[] files)
        {
            // Besides the given files, also forgets the fixture's sample matrix, which the default
            // Import uses.
            foreach (string file in files.Concat(new[] { MainFormFixture.DataFile("Sample.xml") }))
            {
                // A list that was never stored can be null; the ?. then skips it instead of
                // throwing.
                Settings.Default.ProjectFileList?.Remove(file);
                Settings.Default.FIBEXFileList?.Remove(file);
            }
            // Saves the settings, so the next run and the next Reload see the cleaned lists.
            Settings.Default.Save();
        }
    }
}
