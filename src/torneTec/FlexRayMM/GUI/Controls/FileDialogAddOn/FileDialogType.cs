namespace torneTec.FlexRayMM.GUI.Controls.FileDialogAddOn
{
  /// <summary>
  /// Type of Dialog to open
  /// </summary>
  public enum FileDialogType
  {
    /// <summary>
    /// This is a FileOpenDialog.
    /// Currently not supporting a SaveAsDialog.
    /// </summary>
    OpenFileDlg
  }
}
