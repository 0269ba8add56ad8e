using System;
using System.Drawing;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Resources;

namespace PEX2.Controls
{
    /// <summary>
    /// The common top part of a unit panel: the unit's caption, serial number, firmware and
    /// connection, and its editable bank, filter, long press, device address and (PEF150 only) DALI
    /// power supply. A value that differs from the unit is coloured COLOR_CHANGED and reported by
    /// wasChanged. The device address is only set by setAddressing, never by loadUnit, so that
    /// reloading the top part does not raise the panels' renumbering handlers.
    /// </summary>
    public class TopDefault : UserControl
    {
        public NumericUpDown updwnDeviceAddress = new NumericUpDown();
        public NumericUpDown updwnBank = new NumericUpDown();
        private NumericUpDown updwnFilter = new NumericUpDown();
        private NumericUpDown updwnLongPress = new NumericUpDown();
        private CheckBox cbDaliPower = new CheckBox();
        private Label lblCaption = new Label();
        private Label lblSerial = new Label();
        private Label lblFirmware = new Label();
        private Label lblConnected = new Label();

        private UnitAbstract unit;
        /// <summary>
        /// True under Cue addressing, where the channel addresses follow the device address.
        /// </summary>
        private bool deviceAddressUsed;
        private bool daliPowerVisible;
        private bool daliPowerEnabled;
        /// <summary>
        /// The DALI power as setDaliPower was given it, the value the check box is compared with.
        /// </summary>
        private bool daliPowerStored;
        private bool isDisabled;

        /// <summary>
        /// True when a field the user can edit differs from the unit. A disabled (inactive) unit
        /// never counts as changed.
        /// </summary>
        public bool wasChanged
        {
            get
            {
                if (unit == null || isDisabled) return false;
                return Bank != unit.Bank || Filter != unit.Filter || LongPress != unit.LongPress
                    || (deviceAddressUsed && DeviceAddress != unit.getDeviceAddress())
                    || (daliPowerVisible && daliPower != daliPowerStored);
            }
        }
        public bool daliPower { get { return cbDaliPower.Checked; } }
        public int Filter { get { return (int)updwnFilter.Value; } }
        public int LongPress { get { return (int)updwnLongPress.Value; } }
        public int Bank { get { return (int)updwnBank.Value; } }
        public int DeviceAddress { get { return (int)updwnDeviceAddress.Value; } }
        /// <summary>
        /// Upper limit of the device address; a lower limit than the current value lowers the value.
        /// </summary>
        public int maxDeviceAddress { set { updwnDeviceAddress.Maximum = Math.Max(0, value); } }

        public TopDefault()
        {
            this.MinimumSize = new Size(380, 120);
            this.Size = new Size(400, 120);

            lblCaption.Location = new Point(6, 4);
            lblCaption.Size = new Size(388, 18);
            lblCaption.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblCaption.Font = new Font(this.Font, FontStyle.Bold);
            lblSerial.Location = new Point(6, 26);
            lblSerial.AutoSize = true;
            lblFirmware.Location = new Point(230, 26);
            lblFirmware.AutoSize = true;
            lblConnected.Location = new Point(6, 46);
            lblConnected.AutoSize = true;

            updwnBank.Maximum = 9;
            updwnFilter.Maximum = 180;
            updwnFilter.Increment = 20;
            updwnLongPress.Maximum = 900;
            updwnLongPress.Increment = 100;
            addField(Default.unitBank, updwnBank, 6, 70, 45);
            addField(Default.unitFilter, updwnFilter, 122, 70, 50);
            addField(Default.unitLongPress, updwnLongPress, 250, 70, 55);
            addField(Default.unitDeviceAddress, updwnDeviceAddress, 6, 96, 45);

            cbDaliPower.Text = Default.DaliPowerSupply;
            cbDaliPower.Location = new Point(180, 95);
            cbDaliPower.AutoSize = true;
            cbDaliPower.Visible = false;

            this.Controls.AddRange(new Control[] { lblCaption, lblSerial, lblFirmware, lblConnected, cbDaliPower });

            updwnBank.ValueChanged += new EventHandler(field_Changed);
            updwnFilter.ValueChanged += new EventHandler(field_Changed);
            updwnLongPress.ValueChanged += new EventHandler(field_Changed);
            updwnDeviceAddress.ValueChanged += new EventHandler(field_Changed);
            cbDaliPower.CheckedChanged += new EventHandler(field_Changed);
        }

        /// <summary>
        /// Places a label and its up-down box on one row.
        /// </summary>
        private void addField(string text, NumericUpDown box, int x, int y, int width)
        {
            Label label = new Label();
            label.Text = text + ":";
            label.AutoSize = true;
            label.Location = new Point(x, y + 2);
            this.Controls.Add(label);
            box.Location = new Point(x + TextRenderer.MeasureText(label.Text, this.Font).Width + 4, y);
            box.Width = width;
            this.Controls.Add(box);
        }

        /// <summary>
        /// Shows the unit's caption, serial number, firmware, bank, filter and long press. Values
        /// outside a box's range are shown at its limit and so are marked as changed.
        /// </summary>
        public void loadUnit(UnitAbstract unit)
        {
            this.unit = unit;
            lblCaption.Text = unit.getCaption();
            lblSerial.Text = unit.getSerialNumText();
            lblFirmware.Text = Default.unitFirmware + ": " + unit.Firmware;
            setValue(updwnBank, unit.Bank);
            setValue(updwnFilter, unit.Filter);
            setValue(updwnLongPress, unit.LongPress);
            revalidate();
        }

        private static void setValue(NumericUpDown box, int value)
        {
            box.Value = Math.Min(box.Maximum, Math.Max(box.Minimum, value));
        }

        /// <summary>
        /// Tells whether Save and Reload reach the unit or only the project.
        /// </summary>
        public void setConnected(bool connected)
        {
            lblConnected.Text = connected ? Default.UnitConnectedToBus : Default.UnitNotConnected;
        }

        /// <summary>
        /// Sets the device address and its range 0 to max. Only Cue addressing uses the device
        /// address, so only then can it be edited.
        /// </summary>
        public void setAddressing(addressType addressing, int deviceAddress, int max)
        {
            deviceAddressUsed = addressing == addressType.Cue;
            maxDeviceAddress = max;
            setValue(updwnDeviceAddress, deviceAddress);
            updwnDeviceAddress.Enabled = deviceAddressUsed && !isDisabled;
            revalidate();
        }

        /// <summary>
        /// The DALI power supply check box of a PEF150: whether it is shown, whether it can be
        /// changed, and the unit's value.
        /// </summary>
        public void setDaliPower(bool visible, bool enabled, bool power)
        {
            daliPowerVisible = visible;
            daliPowerEnabled = enabled;
            daliPowerStored = power;
            cbDaliPower.Visible = visible;
            cbDaliPower.Enabled = enabled && !isDisabled;
            cbDaliPower.Checked = power;
            revalidate();
        }

        /// <summary>
        /// Colours every field against the unit's values again.
        /// </summary>
        public void revalidate()
        {
            field_Changed(null, EventArgs.Empty);
        }

        public void disable(bool disable)
        {
            isDisabled = disable;
            updwnBank.Enabled = !disable;
            updwnFilter.Enabled = !disable;
            updwnLongPress.Enabled = !disable;
            updwnDeviceAddress.Enabled = deviceAddressUsed && !disable;
            cbDaliPower.Enabled = daliPowerEnabled && !disable;
            revalidate();
        }

        private void field_Changed(object sender, EventArgs e)
        {
            if (unit == null) return;
            colour(updwnBank, Bank != unit.Bank);
            colour(updwnFilter, Filter != unit.Filter);
            colour(updwnLongPress, LongPress != unit.LongPress);
            colour(updwnDeviceAddress, deviceAddressUsed && DeviceAddress != unit.getDeviceAddress());
            colour(cbDaliPower, daliPower != daliPowerStored);
        }

        private void colour(Control c, bool changed)
        {
            if (c is CheckBox)
                c.BackColor = changed && !isDisabled ? ControlUnitAbstract.COLOR_CHANGED : Color.Empty;
            else
                c.BackColor = changed && !isDisabled ? ControlUnitAbstract.COLOR_CHANGED : SystemColors.Window;
        }
    }
}
