using System.Drawing;
using System.Windows.Forms;
using PEX2.Resources;

namespace PEX2.Controls
{
    /// <summary>
    /// The Save and Reload buttons of a unit panel. The panel saves its fields into the unit and,
    /// when the unit is connected, writes it to the unit on the bus; Reload reads the unit back
    /// from the bus, or shows the unit as the project holds it when it is not connected.
    /// </summary>
    public class BottomDefault : UserControl
    {
        public Button btnReload = new Button();
        public Button btnSave = new Button();

        public BottomDefault()
        {
            this.Size = new Size(400, 40);
            btnSave.Size = new Size(120, 26);
            btnSave.Location = new Point(this.Width - 2 * (btnSave.Width + 6), 7);
            btnSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnReload.Size = new Size(120, 26);
            btnReload.Location = new Point(this.Width - btnReload.Width - 6, 7);
            btnReload.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Controls.Add(btnSave);
            this.Controls.Add(btnReload);
            setConnected(false);
        }

        /// <summary>
        /// Names where Save writes and where Reload reads: the unit on the bus, or the project.
        /// </summary>
        public void setConnected(bool connected)
        {
            btnSave.Text = connected ? Default.SaveToUnit : Default.SaveToProject;
            btnReload.Text = connected ? Default.ReloadFromUnit : Default.ReloadFromProject;
        }

        /// <summary>
        /// An inactive (archived) unit can neither be saved nor reloaded.
        /// </summary>
        public void disable(bool disable)
        {
            btnSave.Enabled = !disable;
            btnReload.Enabled = !disable;
        }
    }
}
