using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Resources;

namespace PEX2.Forms
{
    public partial class FormSettings
    {
        private TabControl tabControl;
        private TabPage tabPageGeneral;
        private TabPage tabPageCommunication;
        private TableLayoutPanel tableGeneral;
        private TableLayoutPanel tableCommunication;
        private FlowLayoutPanel flowLanguages;
        private FlowLayoutPanel flowButtons;
        private Label labelLanguage;
        private RadioButton radioButtonEnglish;
        private RadioButton radioButtonCzech;
        private RadioButton radioButtonGerman;
        private Label labelPort;
        private ComboBox comboBoxPort;
        private Label labelProtocol;
        private ComboBox comboBoxProtocol;
        private Label labelBaudRate;
        private ComboBox comboBoxBaudRate;
        private Label labelDataBits;
        private NumericUpDown numericUpDownDataBits;
        private Label labelParity;
        private ComboBox comboBoxParity;
        private Label labelParityCheck;
        private CheckBox checkBoxParityCheck;
        private Label labelStopBits;
        private ComboBox comboBoxStopBits;
        private Button buttonSave;
        private Button buttonCancel;

        private void InitializeComponent()
        {
            this.tabControl = new TabControl();
            this.tabPageGeneral = new TabPage();
            this.tabPageCommunication = new TabPage();
            this.tableGeneral = new TableLayoutPanel();
            this.tableCommunication = new TableLayoutPanel();
            this.flowLanguages = new FlowLayoutPanel();
            this.flowButtons = new FlowLayoutPanel();
            this.labelLanguage = new Label();
            this.radioButtonEnglish = new RadioButton();
            this.radioButtonCzech = new RadioButton();
            this.radioButtonGerman = new RadioButton();
            this.labelPort = new Label();
            this.comboBoxPort = new ComboBox();
            this.labelProtocol = new Label();
            this.comboBoxProtocol = new ComboBox();
            this.labelBaudRate = new Label();
            this.comboBoxBaudRate = new ComboBox();
            this.labelDataBits = new Label();
            this.numericUpDownDataBits = new NumericUpDown();
            this.labelParity = new Label();
            this.comboBoxParity = new ComboBox();
            this.labelParityCheck = new Label();
            this.checkBoxParityCheck = new CheckBox();
            this.labelStopBits = new Label();
            this.comboBoxStopBits = new ComboBox();
            this.buttonSave = new Button();
            this.buttonCancel = new Button();

            // General: language
            this.labelLanguage.Text = formSettings.formSettingsGeneralLabelLanguage;
            this.labelLanguage.AutoSize = true;
            this.labelLanguage.Margin = new Padding(3, 6, 3, 3);
            this.radioButtonEnglish.Name = "radioButtonEnglish";
            this.radioButtonEnglish.Text = formSettings.formSettingsGeneralLanguageRadioButtonEnglish;
            this.radioButtonEnglish.AutoSize = true;
            this.radioButtonCzech.Name = "radioButtonCzech";
            this.radioButtonCzech.Text = formSettings.formSettingsGeneralLanguageRadioButtonCzech;
            this.radioButtonCzech.AutoSize = true;
            this.radioButtonGerman.Name = "radioButtonGerman";
            this.radioButtonGerman.Text = formSettings.formSettingsGeneralLanguageRadioButtonGerman;
            this.radioButtonGerman.AutoSize = true;
            this.flowLanguages.FlowDirection = FlowDirection.TopDown;
            this.flowLanguages.AutoSize = true;
            this.flowLanguages.Controls.Add(this.radioButtonEnglish);
            this.flowLanguages.Controls.Add(this.radioButtonCzech);
            this.flowLanguages.Controls.Add(this.radioButtonGerman);

            this.tableGeneral.Dock = DockStyle.Fill;
            this.tableGeneral.Padding = new Padding(6);
            this.tableGeneral.ColumnCount = 2;
            this.tableGeneral.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableGeneral.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableGeneral.Controls.Add(this.labelLanguage, 0, 0);
            this.tableGeneral.Controls.Add(this.flowLanguages, 1, 0);

            this.tabPageGeneral.Text = formSettings.formSettingsTabPageGeneral;
            this.tabPageGeneral.Controls.Add(this.tableGeneral);

            // Communication: port (free to type, host:port for PEX over IP), protocol and line
            this.labelPort.Text = formSettings.formSettingsCommunicationLabelSelectedPort;
            this.comboBoxPort.Name = "comboBoxPort";
            this.comboBoxPort.DropDownStyle = ComboBoxStyle.DropDown;

            this.labelProtocol.Text = formSettings.formSettingsCommunicationLabelSelectedProtocol;
            this.comboBoxProtocol.Name = "comboBoxProtocol";
            this.comboBoxProtocol.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxProtocol.Items.AddRange(new object[] { Default.protocolTypePex, Default.protocolTypePexOverIP });

            this.labelBaudRate.Text = formSettings.formSettingsCommunicationLabelBaudRate;
            this.comboBoxBaudRate.Name = "comboBoxBaudRate";
            this.comboBoxBaudRate.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (baudRate rate in Enum.GetValues(typeof(baudRate)))
                this.comboBoxBaudRate.Items.Add(rate.ToString().Substring(2));     // Bd19200 shows 19200

            this.labelDataBits.Text = formSettings.formSettingsCommunicationLabelDataBits;
            this.numericUpDownDataBits.Name = "numericUpDownDataBits";
            this.numericUpDownDataBits.Minimum = 5;
            this.numericUpDownDataBits.Maximum = 8;

            this.labelParity.Text = formSettings.formSettingsCommunicationLabelParity;
            this.comboBoxParity.Name = "comboBoxParity";
            this.comboBoxParity.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxParity.Items.AddRange(new object[] {
                formSettings.formSettingsCommunicationComboBoxParityEven,
                formSettings.formSettingsCommunicationComboBoxParityOdd });

            this.labelParityCheck.Text = formSettings.formSettingsCommunicationLabelParityCheck;
            this.checkBoxParityCheck.Name = "checkBoxParityCheck";
            this.checkBoxParityCheck.Text = formSettings.formSettingsCommunicationCheckBoxParityCheck;

            this.labelStopBits.Text = formSettings.formSettingsCommunicationLabelStopBits;
            this.comboBoxStopBits.Name = "comboBoxStopBits";
            this.comboBoxStopBits.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (StopBits bits in Enum.GetValues(typeof(StopBits)))
                this.comboBoxStopBits.Items.Add(bits);

            this.tableCommunication.Dock = DockStyle.Fill;
            this.tableCommunication.Padding = new Padding(6);
            this.tableCommunication.ColumnCount = 2;
            this.tableCommunication.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableCommunication.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            Control[] rows = {
                this.labelPort, this.comboBoxPort,
                this.labelProtocol, this.comboBoxProtocol,
                this.labelBaudRate, this.comboBoxBaudRate,
                this.labelDataBits, this.numericUpDownDataBits,
                this.labelParity, this.comboBoxParity,
                this.labelParityCheck, this.checkBoxParityCheck,
                this.labelStopBits, this.comboBoxStopBits };
            for (int i = 0; i < rows.Length; i += 2)
            {
                rows[i].AutoSize = true;
                rows[i].Anchor = AnchorStyles.Left;
                rows[i + 1].Anchor = AnchorStyles.Left | AnchorStyles.Right;
                this.tableCommunication.Controls.Add(rows[i], 0, i / 2);
                this.tableCommunication.Controls.Add(rows[i + 1], 1, i / 2);
                this.tableCommunication.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }
            // an empty last row takes the height left, so the rows stay at the top
            this.tableCommunication.RowCount = rows.Length / 2 + 1;
            this.tableCommunication.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));

            this.tabPageCommunication.Text = formSettings.formSettingsTabPageCommunication;
            this.tabPageCommunication.Controls.Add(this.tableCommunication);

            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.TabPages.Add(this.tabPageGeneral);
            this.tabControl.TabPages.Add(this.tabPageCommunication);

            // Save, Cancel
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Text = formSettings.formSettingsSaveSettings;
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = formSettings.formSettingsCancel;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            this.flowButtons.Dock = DockStyle.Bottom;
            this.flowButtons.FlowDirection = FlowDirection.RightToLeft;
            this.flowButtons.AutoSize = true;
            this.flowButtons.Padding = new Padding(6);
            this.flowButtons.Controls.Add(this.buttonCancel);
            this.flowButtons.Controls.Add(this.buttonSave);

            this.Text = formSettings.formSettingsName;
            this.ClientSize = new Size(380, 320);
            this.MinimumSize = new Size(320, 300);
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.AcceptButton = this.buttonSave;
            this.CancelButton = this.buttonCancel;
            // the Fill control first, so the button row docks to the bottom before it
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.flowButtons);
        }
    }
}
