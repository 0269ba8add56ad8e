/*
 * Drives FormSettings as a user would: it finds controls by name, changes them, clicks Save or
 * Cancel, then checks the shared Settings and the settings file. The constructor captures every
 * public instance field of the current Settings and the file's bytes. Dispose writes those fields
 * back, puts the captured instance into the private static singleInstanceSettings field, and
 * restores or deletes the file. xunit creates a new instance of the class for each test, so each
 * test gets its own snapshot.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Forms;
using Xunit;

namespace PEX2.Tests
{
    /// <summary>
    /// FormSettings over the shared Settings and settings.xml; each test puts back the Settings
    /// instance and the file it found.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// Only public instance fields are captured and restored.
        /// </summary>
        private static readonly FieldInfo[] fields = typeof(Settings).GetFields(BindingFlags.Public | BindingFlags.Instance);
        private readonly Settings before = Settings.GetSettings();
        private readonly object[] valuesBefore;
        private readonly string path = Settings.getSettingsPath();
        private readonly byte[] fileBefore;

        public SettingsTests()
        {
            valuesBefore = Array.ConvertAll(fields, f => f.GetValue(before));
            // null records that no file existed, so Dispose deletes any file a test created.
            fileBefore = File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        public void Dispose()
        {
            // Values go back into the instance captured at construction, not into whatever
            // GetSettings returns after a reload.
            for (int i = 0; i < fields.Length; i++)
                fields[i].SetValue(before, valuesBefore[i]);
            // loadSettings replaces the shared instance
            typeof(Settings).GetField("singleInstanceSettings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, before);
            if (fileBefore != null) File.WriteAllBytes(path, fileBefore);
            else File.Delete(path);
        }

        private static string xml(Settings s)
        {
            var w = new StringWriter();
            // XML serialisation gives one string holding every serialised value, which
            // cancelKeepsNothing compares whole.
            new System.Xml.Serialization.XmlSerializer(typeof(Settings)).Serialize(w, s);
            return w.ToString();
        }

        private static T find<T>(Form form, string name) where T : Control
        {
            // The search includes nested controls. A missing name fails at index 0 of the empty
            // result.
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>Sets every field the dialog shows.</summary>
        private static void set(Settings s, language lang, string port, protocolType protocol, baudRate baud,
            int dataBits, portParity parity, bool parityCheck, StopBits stopBits)
        {
            s.language = lang; s.comPortPortName = port; s.protocol = protocol; s.comPortBaudRate = baud;
            s.comPortDataBits = dataBits; s.parity = parity; s.parityCheck = parityCheck; s.comPortStopBits = stopBits;
        }

        [Fact]
        public void saveKeepsTheChangesInSettingsAndSettingsXml()
        {
            set(Settings.GetSettings(), language.English, "COM1", protocolType.Pex, baudRate.Bd19200, 8, portParity.Even, true, StopBits.One);
            // Show raises the form's Load event before any control is changed.
            FormSettings form = new FormSettings(null);
            form.Show();
            find<RadioButton>(form, "radioButtonGerman").Checked = true;
            find<ComboBox>(form, "comboBoxPort").Text = "127.0.0.1:4711";
            // Per the assert below, index 1 of the protocol box is PexOverIP, index 2 of the baud
            // box is Bd9600 and index 1 of the parity box is Odd.
            find<ComboBox>(form, "comboBoxProtocol").SelectedIndex = 1;
            find<ComboBox>(form, "comboBoxBaudRate").SelectedIndex = 2;
            find<NumericUpDown>(form, "numericUpDownDataBits").Value = 7;
            find<ComboBox>(form, "comboBoxParity").SelectedIndex = 1;
            find<CheckBox>(form, "checkBoxParityCheck").Checked = false;
            find<ComboBox>(form, "comboBoxStopBits").SelectedItem = StopBits.Two;
            // PerformClick runs the Save handler, which must set DialogResult to OK and write
            // settings.xml.
            find<Button>(form, "buttonSave").PerformClick();

            Assert.Equal(DialogResult.OK, form.DialogResult);
            // Reloading gives a new instance (NotSame), so the values checked must have come
            // through the file, not from memory.
            Settings.loadSettings();
            Settings s = Settings.GetSettings();
            Assert.NotSame(before, s);
            Assert.Equal(new object[] { language.German, "127.0.0.1:4711", protocolType.PexOverIP, baudRate.Bd9600, 7, portParity.Odd, false, StopBits.Two },
                new object[] { s.language, s.comPortPortName, s.protocol, s.comPortBaudRate, s.comPortDataBits, s.parity, s.parityCheck, s.comPortStopBits });
        }

        [Fact]
        public void cancelKeepsNothing()
        {
            string xmlShown = xml(Settings.GetSettings());
            FormSettings form = new FormSettings(null);
            form.Show();
            // Each control is flipped from its current state, so every one of them differs from
            // the settings, whatever they held.
            find<RadioButton>(form, "radioButtonCzech").Checked = !find<RadioButton>(form, "radioButtonCzech").Checked;
            find<ComboBox>(form, "comboBoxPort").Text = "elsewhere:1";
            find<ComboBox>(form, "comboBoxProtocol").SelectedIndex = 1 - find<ComboBox>(form, "comboBoxProtocol").SelectedIndex;
            find<ComboBox>(form, "comboBoxParity").SelectedIndex = 1 - find<ComboBox>(form, "comboBoxParity").SelectedIndex;
            find<Button>(form, "buttonCancel").PerformClick();

            Assert.Equal(DialogResult.Cancel, form.DialogResult);
            // Both the in-memory values, compared as XML, and the file bytes must be unchanged
            // after Cancel.
            Assert.Equal(xmlShown, xml(Settings.GetSettings()));
            Assert.Equal(fileBefore, File.Exists(path) ? File.ReadAllBytes(path) : null);
        }

        /// <summary>
        /// Opening and saving without a change keeps every field the dialog shows, in Settings and
        /// through settings.xml; French has no radio button and stays, Off is saved as even, which
        /// sends the same check.
        /// </summary>
        [Theory]
        [InlineData(language.Czech, "/dev/ttyUSB0", protocolType.Pex, baudRate.Bd19200, 8, portParity.Even, true, StopBits.One, portParity.Even)]
        [InlineData(language.French, "10.0.0.7:5000", protocolType.PexOverIP, baudRate.Bd2400, 5, portParity.Odd, false, StopBits.OnePointFive, portParity.Odd)]
        [InlineData(language.English, "COM3", protocolType.Pex, baudRate.Bd14400, 6, portParity.Off, true, StopBits.Two, portParity.Even)]
        public void eachFieldRoundTripsThroughTheDialogAndSettingsXml(language lang, string port, protocolType protocol,
            baudRate baud, int dataBits, portParity parity, bool parityCheck, StopBits stopBits, portParity parityKept)
        {
            set(Settings.GetSettings(), lang, port, protocol, baud, dataBits, parity, parityCheck, stopBits);
            FormSettings form = new FormSettings(null);
            form.Show();
            // Save is clicked without touching any control.
            find<Button>(form, "buttonSave").PerformClick();

            // Reading the file back means each value made the trip form, Settings, file, Settings.
            Settings.loadSettings();
            Settings s = Settings.GetSettings();
            Assert.Equal(new object[] { lang, port, protocol, baud, dataBits, parityKept, parityCheck, stopBits },
                new object[] { s.language, s.comPortPortName, s.protocol, s.comPortBaudRate, s.comPortDataBits, s.parity, s.parityCheck, s.comPortStopBits });
        }
    }
}
