/*
 * Adds a ShowDialog overload that shows a file dialog through a FileDialogControlBase add-on,
 * always set up as an open-file dialog, and reports either OK or Ignore.
 */
using System.Windows.Forms;

namespace torneTec.FlexRayMM.GUI.Controls.FileDialogAddOn
{
    public static class Extensions
    {
        public static DialogResult ShowDialog(this FileDialog fdlg, FileDialogControlBase ctrl, IWin32Window owner)
        {
            DialogResult result = DialogResult.Ignore;
            ctrl.FileDlgType = FileDialogType.OpenFileDlg;
            // Any result other than OK, including Cancel, is reported as Ignore.
            if (ctrl.ShowDialogExt(fdlg, owner) == DialogResult.OK)
            {
                result = DialogResult.OK;
            }
            return result;
        }

    }
    
}
