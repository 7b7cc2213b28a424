/*
 * Sequential-layout rectangle stored as four int edges for native interop, with helpers that move
 * or resize it while keeping its size or its top-left corner.
 */
using System;
using System.Runtime.InteropServices;
namespace torneTec.FlexRayMM.GUI.Controls.FileDialogAddOn
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
        public POINT Location
        {
            get { return new POINT(left, top); }
            set
            {
                // Right and bottom shift by the same offset as left and top, so the size is kept.
                // For example, left 10 and right 50 with a new x of 30 gives right = 50 - (10 -
                // 30) = 70, so the width stays 40.
                right -= left - value.x;
                bottom -= top - value.y;
                left = value.x;
                top = value.y;
            }
        }
        internal UInt32 Width
        {
            get { return (uint)Math.Abs(right - left); }  // Abs needed for BIDI OS
            // Only the right edge moves; left stays fixed. Height works the same way with bottom.
            set { right = left + (int)value; }
        }
        internal UInt32 Height
        {
            get { return (uint)Math.Abs(bottom - top); }  // Abs needed for BIDI OS
            set { bottom = top + (int)value; }
        }
        public override string ToString()
        {
            return this.left + ":" + this.top + ":" + this.right + ":" + this.bottom;
        }
    }
}
