using System.Windows.Forms;

namespace PEX2.Forms
{
    /// <summary>
    /// Opened only by the hidden test menu item.
    /// </summary>
    public class FormScreens : Form
    {
    }
}
