using System.Windows.Forms;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    /// <summary>
    /// Small modal window with a running progress bar and a text, shown while a background worker
    /// runs; the worker's completion handler closes it.
    /// </summary>
    public class ProgressPopup : Form
    {
        private CustomProgressBar progressBar;

        public ProgressPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the window modally with the given text; returns when it is closed.
        /// </summary>
        public DialogResult ShowDialog(string text)
        {
            UpdateText(text);
            return ShowDialog();
        }

        /// <summary>
        /// Replaces the text shown on the progress bar.
        /// </summary>
        public void UpdateText(string text)
        {
            this.progressBar.TextToDraw = text;
            this.progressBar.Invalidate();
        }

        private void InitializeComponent()
        {
            this.progressBar = new CustomProgressBar();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 12);
            this.progressBar.MarqueeAnimationSpeed = 30;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(360, 32);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 0;
            // 
            // ProgressPopup
            // 
            this.ClientSize = new System.Drawing.Size(384, 56);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProgressPopup";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Please wait";
            this.ResumeLayout(false);
        }
    }
}
