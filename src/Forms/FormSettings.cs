using System.Windows.Forms;

namespace PEX2.Forms
{
    /// <summary>
    /// The settings dialog. [settings issue]
    /// </summary>
    public class FormSettings : Form
    {
        public FormSettings(FormMain formMain) { }
    }
}
