using System.Windows.Forms;

namespace PEX2.Controls
{
    /// <summary>
    /// The Save and Reload buttons of a unit panel. [unit screens issue]
    /// </summary>
    public class BottomDefault : UserControl
    {
        public Button btnReload = new Button();
        public Button btnSave = new Button();

        public void setConnected(bool connected) { }
        public void disable(bool disable) { }
    }
}
