/*
 * Identifiers of the child controls in the common file dialog, grouped by role (buttons, labels,
 * combo boxes, folder view), used to address those controls by id.
 */
namespace torneTec.FlexRayMM.GUI.Controls.FileDialogAddOn
{
  // this mess is taken from: http://msdn.microsoft.com/en-us/library/ms646997(VS.85).aspx
  internal enum ControlsId
  {
    ButtonOk = 0x0001,
    ButtonCancel = 0x0002,
    ButtonHelp = 0x040E,
    GroupFolder = 0x0440,
    LabelFileType = 0x0441,
    LabelFileName = 0x0442,
    LabelLookIn = 0x0443,
    DefaultView = 0x0461,
    LeftToolBar = 0x04A0,
    ComboFileName = 0x047C,
    ComboFileType = 0x0470,
    ComboFolder = 0x0471,
    CheckBoxReadOnly = 0x0410
  }
}
