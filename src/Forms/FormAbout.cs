using System.Windows.Forms;

namespace PEX2.Forms
{
    /// <summary>
    /// Program name and version. [project tools issue]
    /// </summary>
    public class FormAbout : Form
    {
    }
}
