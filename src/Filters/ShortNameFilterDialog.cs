namespace torneTec.FlexRayMM.GUI.InternalDesign.Filters;

using System.ComponentModel;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;

/// <summary>
/// Short name filter of a tree view with its dialog: shows <see cref="ShortNameFilterForm"/> and,
/// unless cancelled, takes over its active state and pattern into the one <see cref="Filter"/> that
/// the view adds to or removes from its tree.
/// </summary>
internal class ShortNameFilterDialog : Component
{
    private readonly ShortNameFilter filter = new ShortNameFilter();
    private ShortNameFilterForm form;

    public bool IsActive { get; set; }

    public ITreeViewFilter Filter
    {
        get { return filter; }
    }

    public DialogResult ShowDialog()
    {
        if (form == null)
        {
            form = new ShortNameFilterForm();
        }

        form.IsActive = IsActive;
        DialogResult result = form.ShowDialog();
        if (result != DialogResult.Cancel)
        {
            IsActive = form.IsActive;
            filter.Condition = IsActive ? form.ConditionCheckFunction : null;
        }

        return result;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && form != null)
        {
            form.Dispose();
        }
        base.Dispose(disposing);
    }
}
