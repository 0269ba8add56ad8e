/*
 * Fills the whole panel with a single label that centres the localized welcome text from the
 * resources.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PEX2.Controls
{
    /// <summary>
    /// The welcome panel shown at start.
    /// </summary>
    public class ControlWelcome : ControlUnitAbstract
    {
        public ControlWelcome()
        {
            Label lblWelcome = new Label();
            // Filling the panel keeps the centred text in the middle as the panel is resized.
            lblWelcome.Dock = DockStyle.Fill;
            lblWelcome.TextAlign = ContentAlignment.MiddleCenter;
            lblWelcome.Text = Resources.Default.welcomeText;
            this.Controls.Add(lblWelcome);
        }
    }
}
