using System.Windows.Forms;
using PEX2.Classes;

namespace PEX2.Forms
{
    /// <summary>
    /// Channel addresses of a project, duplicates and out of range ones marked. [project tools issue]
    /// </summary>
    public class FormAddressCheck : Form
    {
        public FormAddressCheck(Project project, selectTabDlg selectTabAndNode) { }
    }
}
