/*
 * Notification codes the file dialog sends about its state. They count downward from CDN_FIRST in
 * unsigned arithmetic, each code one lower than the one before it.
 */
namespace torneTec.FlexRayMM.GUI.Controls.FileDialogAddOn
{
  // this mess is taken from: http://msdn.microsoft.com/en-us/library/ms646997(VS.85).aspx
  internal enum DialogChangeStatus : uint
  {
    CDN_FIRST = 0xFFFFFDA7, // (0U-601U),
    CDN_INITDONE = CDN_FIRST - 0x0000,
    CDN_SELCHANGE = CDN_FIRST - 0x0001,
    CDN_FOLDERCHANGE = CDN_FIRST - 0x0002,
    CDN_SHAREVIOLATION = CDN_FIRST - 0x0003,
    CDN_HELP = CDN_FIRST - 0x0004,
    CDN_FILEOK = CDN_FIRST - 0x0005,
    CDN_TYPECHANGE = CDN_FIRST - 0x0006,
    CDN_INCLUDEITEM = CDN_FIRST - 0x0007
  }
}
