using System;
using System.IO.Ports;
using System.Windows.Forms;
using PEX2.Classes;

namespace PEX2.Forms
{
    /// <summary>
    /// The settings dialog: the language (General tab) and the PEX line (Communication tab). The
    /// controls show the shared Settings; only Save writes them back and into settings.xml, so Cancel
    /// keeps nothing. The protocol reads the port values again at each connect; FormMain creates the
    /// protocol and applies the language only when it starts.
    /// </summary>
    public partial class FormSettings : Form
    {
        private Settings settings { get { return Settings.GetSettings(); } }

        public FormSettings(FormMain formMain)
        {
            this.InitializeComponent();
            this.Owner = formMain;
            this.loadSettings();
        }

        /// <summary>
        /// Shows the shared settings in the controls. A language without a radio button (French)
        /// leaves all three unchecked, and saving then keeps it.
        /// </summary>
        private void loadSettings()
        {
            this.radioButtonEnglish.Checked = this.settings.language == language.English;
            this.radioButtonCzech.Checked = this.settings.language == language.Czech;
            this.radioButtonGerman.Checked = this.settings.language == language.German;

            this.comboBoxPort.Items.AddRange(SerialPort.GetPortNames());
            this.comboBoxPort.Text = this.settings.comPortPortName;
            // items follow the order of the enums protocolType and baudRate
            this.comboBoxProtocol.SelectedIndex = (int)this.settings.protocol;
            this.comboBoxBaudRate.SelectedIndex = (int)this.settings.comPortBaudRate;
            this.numericUpDownDataBits.Value = this.settings.comPortDataBits;
            // Off sends the check like Even, so it is shown (and saved) as even.
            this.comboBoxParity.SelectedIndex = this.settings.parity == portParity.Odd ? 1 : 0;
            this.checkBoxParityCheck.Checked = this.settings.parityCheck;
            this.comboBoxStopBits.SelectedItem = this.settings.comPortStopBits;
        }

        /// <summary>
        /// Writes the controls into the shared settings.
        /// </summary>
        private void saveSettings()
        {
            if (this.radioButtonEnglish.Checked)
                this.settings.language = language.English;
            else if (this.radioButtonCzech.Checked)
                this.settings.language = language.Czech;
            else if (this.radioButtonGerman.Checked)
                this.settings.language = language.German;

            this.settings.comPortPortName = this.comboBoxPort.Text;
            this.settings.protocol = (protocolType)this.comboBoxProtocol.SelectedIndex;
            this.settings.comPortBaudRate = (baudRate)this.comboBoxBaudRate.SelectedIndex;
            this.settings.comPortDataBits = (int)this.numericUpDownDataBits.Value;
            this.settings.parity = this.comboBoxParity.SelectedIndex == 1 ? portParity.Odd : portParity.Even;
            this.settings.parityCheck = this.checkBoxParityCheck.Checked;
            this.settings.comPortStopBits = (StopBits)this.comboBoxStopBits.SelectedItem;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            this.saveSettings();
            Settings.saveSettings();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
