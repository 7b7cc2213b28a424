using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal partial class InnerWindow : UserControl
    {
        /// <summary>
        /// Konstruktor für das inneres Fenster.
        /// </summary>
        public InnerWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Der anzeigenden Name wird mithilfe von Title bestimmt.
        /// </summary>
        [Localizable(true)]
        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue("")]
        public string Title
        {
            get
            {
                return CaptionLabel.Text;
            }
            set
            {
                CaptionLabel.Text = value;
            }
        }

        /// <summary>
        /// The caption shows active colours when focus enters; only SetWindowFocus(false) switches
        /// them back.
        /// </summary>
        private void InnerWindow_Enter(object sender, System.EventArgs e)
        {
            CaptionLabel.BackColor = SystemColors.ActiveCaption;
            CaptionLabel.ForeColor = SystemColors.ActiveCaptionText;
        }

        /// <summary>
        /// Ändert die Farbe der Überschrift bei Deaktivierung des inneren Fensters.
        /// </summary>
        /// <param name="flag"> Muss false sein, um die Farbe zu ändern.</param>
        public void SetWindowFocus(bool flag)
        {
            if (!flag)
            {
                CaptionLabel.BackColor = SystemColors.InactiveCaption;
                CaptionLabel.ForeColor = SystemColors.InactiveCaptionText;
            }
        }

        /// <summary>
        /// Clicking the caption moves focus into the panel, which sets the active colours through
        /// Enter.
        /// </summary>
        private void CaptionPanel_MouseDown(object sender, MouseEventArgs e)
        {
            this.Focus();
        }
    }
}
