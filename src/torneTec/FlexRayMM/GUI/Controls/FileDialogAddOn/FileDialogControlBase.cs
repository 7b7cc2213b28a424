using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.FlexRayMM.GUI.Controls.FileDialogAddOn
{
    /// <summary>
    /// Base of a file dialog add-on. It works without hooking into the native dialog: the file
    /// dialog runs first, then the add-on is shown for the chosen file in a small window of its own,
    /// which raises the add-on events (file name changed, filter changed, closing).
    /// </summary>
    public class FileDialogControlBase : UserControl
    {
        public delegate void PathChangedEventHandler(IWin32Window sender, string filePath);

        public delegate void FilterChangedEventHandler(IWin32Window sender, int index);

        /// <summary>
        /// Raised with the chosen file before the add-on is shown.
        /// </summary>
        public event PathChangedEventHandler EventFileNameChanged;

        /// <summary>
        /// Raised with the new filter index when the user chose another filter in the file dialog.
        /// </summary>
        public event FilterChangedEventHandler EventFilterChanged;

        /// <summary>
        /// Raised when the add-on window is confirmed; cancelling keeps it open.
        /// </summary>
        public event CancelEventHandler EventClosingDialog;

        public FileDialogType FileDlgType { get; set; }

        /// <summary>
        /// Caption of the add-on window.
        /// </summary>
        public string FileDlgCaption { get; set; }

        public string FileDlgDefaultExt { get; set; }

        /// <summary>
        /// Kept for the callers; the plain file dialog has no view mode to set.
        /// </summary>
        public FolderViewMode FileDlgDefaultViewMode { get; set; }

        public string FileDlgFilter { get; set; }

        /// <summary>
        /// Text of the button that confirms the add-on window.
        /// </summary>
        public string FileDlgOkCaption { get; set; }

        public bool FileDlgEnableOkBtn { get; set; }

        /// <summary>
        /// Runs the file dialog and then the add-on window; OK only if both were confirmed.
        /// </summary>
        public DialogResult ShowDialogExt(FileDialog fdlg, IWin32Window owner)
        {
            if (!string.IsNullOrEmpty(FileDlgDefaultExt))
            {
                fdlg.DefaultExt = FileDlgDefaultExt;
            }
            if (!string.IsNullOrEmpty(FileDlgFilter))
            {
                fdlg.Filter = FileDlgFilter;
            }

            int filterIndex = fdlg.FilterIndex;
            if (fdlg.ShowDialog(owner) != DialogResult.OK)
            {
                return DialogResult.Cancel;
            }
            if (EventFileNameChanged != null)
            {
                EventFileNameChanged(this, fdlg.FileName);
            }
            if (fdlg.FilterIndex != filterIndex && EventFilterChanged != null)
            {
                EventFilterChanged(this, fdlg.FilterIndex);
            }

            using (Form form = new Form())
            {
                Button okButton = new Button() { Text = FileDlgOkCaption ?? "OK", DialogResult = DialogResult.OK, Enabled = FileDlgEnableOkBtn };
                Button cancelButton = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel };
                FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
                buttons.Controls.Add(cancelButton);
                buttons.Controls.Add(okButton);

                form.Text = FileDlgCaption;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MaximizeBox = false;
                form.MinimizeBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterParent;
                form.ClientSize = new Size(Width, Height + buttons.Height);
                form.AcceptButton = okButton;
                form.CancelButton = cancelButton;
                Dock = DockStyle.Fill;
                form.Controls.Add(this);
                form.Controls.Add(buttons);
                form.FormClosing += (sender, e) =>
                {
                    if (form.DialogResult == DialogResult.OK && EventClosingDialog != null)
                    {
                        EventClosingDialog(this, e);
                    }
                };

                DialogResult result = form.ShowDialog(owner);
                form.Controls.Remove(this);
                return result;
            }
        }
    }
}
