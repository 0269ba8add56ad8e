using System.Drawing;
using System.Windows.Forms;
using PEX2.Classes.Units;
using PEX2.Resources;

namespace PEX2.Controls
{
    /// <summary>
    /// A PEF150 button and the channel it drives (UnitPEF150.buttonAssignedTo), with that channel's
    /// dimmer settings. Where the unit's firmware allows it (AllowsChangeButtonsChannel) the user
    /// picks the channel from the unit's channels; saveChannel assigns the button to it. The label
    /// and address are shown only: the channel grid of ControlPEF150 edits them, and its values
    /// are the ones saved.
    /// </summary>
    public class ControlPefChannel : ControlDimmerChannel
    {
        private UnitPEF150 unitPef;
        private Pef150button button;
        private Label lblButtonChannel = new Label();
        private ComboBox cmbButtonChannel = new ComboBox();

        public ControlPefChannel()
        {
            lblButtonChannel.Text = Default.channel + ":";
            lblButtonChannel.AutoSize = true;
            lblButtonChannel.Location = new Point(6, 126);
            cmbButtonChannel.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbButtonChannel.Location = new Point(68, 123);
            cmbButtonChannel.Size = new Size(180, 21);
            gbChannel.Controls.Add(lblButtonChannel);
            gbChannel.Controls.Add(cmbButtonChannel);
            gbChannel.MinimumSize = new Size(380, 155);
            this.MinimumSize = new Size(380, 155);
            this.Height = 155;
        }

        /// <summary>
        /// Shows the button and the channel it drives, and fills the choice with the unit's
        /// channels.
        /// </summary>
        public void loadChannel(UnitPEF150 unit, Pef150button button)
        {
            this.unitPef = unit;
            this.button = button;
            UnitPEF150Channel chan = unit.buttonAssignedTo(button);
            cmbButtonChannel.SelectedIndexChanged -= new System.EventHandler(cmbButtonChannel_SelectedIndexChanged);
            cmbButtonChannel.Items.Clear();
            cmbButtonChannel.Items.AddRange(unit.unitPEF150Channel);
            cmbButtonChannel.SelectedItem = chan;
            cmbButtonChannel.SelectedIndexChanged += new System.EventHandler(cmbButtonChannel_SelectedIndexChanged);
            showChannel(chan);
        }

        private void showChannel(UnitPEF150Channel chan)
        {
            base.loadChannel(unitPef, chan);
            // The stored address, not one computed for Cue addressing: the grid numbers the channels.
            this.Address = chan.Address;
            this.wasChanged = chan != unitPef.buttonAssignedTo(button);
            cmbButtonChannel.BackColor = this.wasChanged ? ControlUnitAbstract.COLOR_CHANGED : SystemColors.Window;
            disable(isDisabled);
        }

        private void cmbButtonChannel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cmbButtonChannel.SelectedItem != null) showChannel((UnitPEF150Channel)cmbButtonChannel.SelectedItem);
        }

        public override void setTitle()
        {
            gbChannel.Text = string.Format(Default.lblCaptionPefButton1, (int)button);
        }

        /// <summary>
        /// Stores the channel's values and assigns the button to the chosen channel (taking it from
        /// any other channel).
        /// </summary>
        public override void saveChannel()
        {
            UnitPEF150Channel chan = (UnitPEF150Channel)channel;
            foreach (UnitPEF150Channel ch in unitPef.unitPEF150Channel)
            {
                if (ch.buttonAssigned == button) ch.buttonAssigned = Pef150button.none;
            }
            chan.buttonAssigned = button;
            cmbButtonChannel.BackColor = SystemColors.Window;
            base.saveChannel();
        }

        public override void disable(bool setDisabled)
        {
            base.disable(setDisabled);
            tbLabel.ReadOnly = true;
            mtbAddress.ReadOnly = true;
            cmbButtonChannel.Enabled = unitPef != null && unitPef.AllowsChangeButtonsChannel() && !setDisabled;
        }
    }
}
