/*
 * Checks that the main window, built as the program builds it, registers its inner windows with
 * the focus manager, gives the FIBEX and message windows their tree view and message provider, and
 * lists the licence refusal among its messages. The body runs through MainFormFixture.Run, so it
 * executes in the second application domain, where the licence check refuses.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using Xunit;

namespace FlexRayConfigurationTool.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowJoinsItsInnerWindowsAndShowsTheLicenceRefusal()
        {
            // The lambda captures no locals, so it can cross into the other domain as a
            // CrossAppDomainDelegate.
            MainFormFixture.Run(() =>
            {
            using (var form = MainFormFixture.Create())
            {
                FocusManager focusManager = MainFormFixture.Get<FocusManager>(form, "m_FocusManager");
                List<InnerWindow> windows = MainFormFixture.Get<List<InnerWindow>>(focusManager, "Windows");
                Assert.Equal(6, windows.Count);
                Assert.NotNull(MainFormFixture.Get<FIBEXViewWindow>(form, "fibexViewWindow1").FIBEXTreeView);
                Assert.NotNull(MainFormFixture.Get<MessageViewerWindow>(form, "messageViewerWindow1").MessageProvider);
                ListView messages = MainFormFixture.Get<ListView>(MainFormFixture.Get<MessageManagerViewer>(MainFormFixture.Get<MessageViewerWindow>(form, "messageViewerWindow1"), "messageManagerViewer1"), "listView1");
                // The refusal is looked for by the start of the text in the row's third column.
                Assert.Contains(messages.Items.Cast<ListViewItem>(), item => item.SubItems[2].Text.StartsWith("GUI_WrongPlatform"));
            }
            });
        }
    }
}
