using System.Drawing;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Classes.Units;
using PEX2.Resources;

namespace PEX2.Controls
{
    /// <summary>
    /// Panel of a unit whose type has no panel (PEW200, PEE120 or a type the program does not
    /// know): what is known of it, read only. It has nothing to save.
    /// </summary>
    public class ControlUnknown : ControlUnitAbstract
    {
        private Label lblCaption = new Label();
        private Label lblInfo = new Label();

        public ControlUnknown()
        {
            lblCaption.Text = Default.lblCaptionUnknown;
            lblCaption.Font = new Font(this.Font, FontStyle.Bold);
            lblCaption.Dock = DockStyle.Top;
            lblCaption.Padding = new Padding(6, 6, 0, 0);
            lblCaption.Height = 26;
            lblInfo.Dock = DockStyle.Fill;
            lblInfo.Padding = new Padding(6, 6, 0, 0);
            this.Controls.Add(lblInfo);
            this.Controls.Add(lblCaption);
        }

        /// <summary>
        /// Shows the unit's type (as the bus or file named it, when known), id and firmware.
        /// </summary>
        public override void loadUnit(UnitAbstract unit)
        {
            this.unit = unit;
            this.reloadUnit();
        }

        public override void reloadUnit()
        {
            UnitUnknown unknown = unit as UnitUnknown;
            string type = unknown != null && !string.IsNullOrEmpty(unknown.TypeName) ? unknown.TypeName : unit.UnitType.ToString();
            lblInfo.Text = Default.unitType + ": " + type + System.Environment.NewLine
                + Default.unitId + ": " + unit.Id + System.Environment.NewLine
                + Default.unitFirmware + ": " + unit.Firmware;
        }
    }
}
