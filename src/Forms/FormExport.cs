using System.Windows.Forms;
using PEX2.Classes;

namespace PEX2.Forms
{
    /// <summary>
    /// Writes the project's units to a text file. [project tools issue]
    /// </summary>
    public class FormExport : Form
    {
        public string returnMessage;
        public string returnMessageMore;
        public statusMessageType returnState;

        public FormExport(Project project) { }
    }
}
