namespace torneTec.FlexRayMM.GUI.Controls.FileDialogAddOn
{
  /// <summary>
  /// Change the location where the Add-On is placed in the dialog
  /// </summary>
  public enum AddonWindowLocation
  {
    /// <summary>
    /// Bottom of the Add-On at the bottom of the Dialog (default)
    /// </summary>
    BottomRight,

    /// <summary>
    /// Right edge of the Add-On at the right edge of the Dialog
    /// </summary>
    Right,

    /// <summary>
    /// Bottom edge of the Add-On is located at the bottom of the first dialogs content frame.
    /// </summary>
    Bottom
  }
}
