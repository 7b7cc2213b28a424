// Stand-in for the message box of the product's shared helpers that asks, before tasks are created
// automatically, what to do with the tasks that exist: override them, keep them, or cancel.
using System.Drawing;
using System.Windows.Forms;

namespace TorneTec.Architecture.Helpers
{
    public enum AutomaticTaskMessageBoxResult
    {
        Override,
        Keep,
        Cancel,
    }

    public static class AutomaticTaskMessageBox
    {
        /// <summary>Shows the question modally; closing the box counts as Cancel.</summary>
        public static AutomaticTaskMessageBoxResult ShowModal()
        {
            using (var form = new Form { Text = Application.ProductName, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(420, 110), ShowInTaskbar = false })
            {
                var label = new Label { Text = "Tasks exist already. Override them with the automatically created tasks, keep them and add the new ones, or cancel?", Location = new Point(12, 12), Size = new Size(396, 48) };
                form.Controls.Add(label);
                string[] texts = { "Override", "Keep", "Cancel" };
                DialogResult[] results = { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                for (int i = 0; i < texts.Length; i++)
                {
                    var button = new Button { Text = texts[i], DialogResult = results[i], Location = new Point(168 + i * 84, 72), Size = new Size(78, 26) };
                    form.Controls.Add(button);
                }
                form.CancelButton = (Button)form.Controls[3];
                switch (form.ShowDialog())
                {
                    case DialogResult.Yes: return AutomaticTaskMessageBoxResult.Override;
                    case DialogResult.No: return AutomaticTaskMessageBoxResult.Keep;
                    default: return AutomaticTaskMessageBoxResult.Cancel;
                }
            }
        }
    }
}
