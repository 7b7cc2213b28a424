/*
 * Sequential-layout window-position record for native interop: two window handles, position, size
 * and flag bits. ToString prints the position, size and flags, with the flags cast to SWP_Flags.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.FlexRayMM.GUI.Controls.FileDialogAddOn
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct WINDOWPOS
    {
        public IntPtr hwnd;
        public IntPtr hwndAfter;
        public int x;
        public int y;
        public int cx;
        public int cy;
        public uint flags;
        public override string ToString()
        {
            return (string.Format("{0}:{1}:{2}:{3}:{4}", x, y, cx, cy, (SWP_Flags)flags));
        }
    }
}
