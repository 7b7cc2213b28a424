/*
 * Folder view modes for the dialog's file list. Each is a fixed base plus a consecutive offset
 * from 0x28 to 0x2F, so the values must stay exactly as given.
 */
namespace torneTec.FlexRayMM.GUI.Controls.FileDialogAddOn
{
  /// <summary>
  /// Provides FolderView modes.
  /// </summary>
  public enum FolderViewMode
  {
    Default = 0x7000 + 0x0028,
    Icon = 0x7000 + 0x0029,
    SmallIcon = 0x7000 + 0x002A,
    List = 0x7000 + 0x002B,
    Details = 0x7000 + 0x002C,
    Thumbnails = 0x7000 + 0x002D,
    Title = 0x7000 + 0x002E,
    Thumbstrip = 0x7000 + 0x002F
  }
}
