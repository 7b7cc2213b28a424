/*
 * Sequential-layout pair of int coordinates for native interop, built from two ints or from a
 * System.Drawing.Point.
 */
using System.Runtime.InteropServices;
using System.Drawing;

namespace torneTec.FlexRayMM.GUI.Controls.FileDialogAddOn
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct POINT
    {
        public int x;
        public int y;
        public POINT(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
        public POINT(Point point)
        {
            x = point.X;
            y = point.Y;
        }
    }
}
