namespace torneTec.FlexRayMM.GUI.Controls.FileDialogAddOn
{
  internal enum DialogChangeProperties : uint
  {
    /// <summary>
    /// Each dialog message below is a consecutive offset from this base, which is WM_USER (0x0400)
    /// plus 100.
    /// </summary>
    CDM_FIRST = 0x0400 + 100,

    CDM_GETSPEC = CDM_FIRST + 0x0000,
    CDM_GETFILEPATH = CDM_FIRST + 0x0001,
    CDM_GETFOLDERPATH = CDM_FIRST + 0x0002,
    CDM_GETFOLDERIDLIST = CDM_FIRST + 0x0003,
    CDM_SETCONTROLTEXT = CDM_FIRST + 0x0004,
    CDM_HIDECONTROL = CDM_FIRST + 0x0005,
    CDM_SETDEFEXT = CDM_FIRST + 0x0006
  }
}
