/*
 * Extends the progress bar so it draws a centred text over its bar on every window message it
 * handles. The text's size and start point are measured once when TextToDraw is set, from the
 * current Width and Height.
 */
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    class CustomProgressBar : ProgressBar
    {
        private string m_TextToDraw;
        private Size m_TextSize;
        private Point m_TextStartPoint;

        public CustomProgressBar()
        {
            DrawFont = new Font("Arial", 12, FontStyle.Bold);
            m_TextToDraw = "";
            m_TextSize = new Size(0, 0);
            m_TextStartPoint = new Point(0, 0);
            DoubleBuffered = true;
        }

        public string TextToDraw
        {
            get { return m_TextToDraw; }
            set
            {
                m_TextToDraw = value;
                m_TextSize = TextRenderer.MeasureText(TextToDraw, DrawFont);
                // Centres the text, for example a 200-pixel-wide bar and a 50-pixel-wide text give
                // x = 75.
                m_TextStartPoint = new Point((Width - m_TextSize.Width) / 2, (Height - m_TextSize.Height) / 2);
            }
        }
        
        private Font DrawFont { get; set; }

        protected override void WndProc(ref Message m)
        {
            const int WM_ERASEBKGND = 0x14;
            // The background erase is not passed to the base control; the text is still drawn
            // after every message, erase included.
            if (m.Msg != WM_ERASEBKGND)
                base.WndProc(ref m);

            Graphics graphics = Graphics.FromHwnd(Handle);

            TextRenderer.DrawText(graphics, TextToDraw, DrawFont, m_TextStartPoint, SystemColors.WindowText);

            graphics.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The bar owns its font, so the font is released together with the control.
            DrawFont.Dispose();
        }
    }
}
