using System.Windows.Forms;
using PEX2.Classes;

namespace PEX2.Controls
{
    /// <summary>
    /// The common top part of a unit panel. [unit screens issue]
    /// </summary>
    public class TopDefault : UserControl
    {
        public NumericUpDown updwnDeviceAddress = new NumericUpDown();
        public NumericUpDown updwnBank = new NumericUpDown();
        public bool wasChanged { get { return false; } }
        public bool daliPower { get { return false; } }
        public int Filter { get { return 0; } }
        public int LongPress { get { return 0; } }
        public int Bank { get { return 0; } }
        public int DeviceAddress { get { return 0; } }
        public int maxDeviceAddress { set { } }

        public void loadUnit(UnitAbstract unit) { }
        public void setConnected(bool connected) { }
        public void setAddressing(addressType addressing, int deviceAddress, int max) { }
        public void setDaliPower(bool visible, bool enabled, bool power) { }
        public void revalidate() { }
        public void disable(bool disable) { }
    }
}
