using System.Drawing;
using System.Windows.Forms;

namespace PEX2.Forms
{
    public delegate void SetProgressDelegate(string text, int percent);

    /// <summary>
    /// Shows the loading text and progress while FormMain loads.
    /// </summary>
    public class FormSplash : Form
    {
        private Label lblText = new Label();
        private ProgressBar progressBar = new ProgressBar();

        public FormSplash()
        {
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(400, 80);
            this.Text = "PEX2";
            this.lblText.SetBounds(12, 12, 376, 24);
            this.progressBar.SetBounds(12, 44, 376, 20);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.progressBar);
        }

        /// <summary>
        /// The main thread is busy loading, so the splash repaints itself here. A negative percent
        /// keeps the bar where it is.
        /// </summary>
        public void setProgress(string text, int percent)
        {
            this.lblText.Text = text;
            if (percent >= 0)
                this.progressBar.Value = percent;
            this.Refresh();
        }

        public void close()
        {
            this.Close();
        }
    }
}
