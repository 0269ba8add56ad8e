using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Classes.Units;

namespace PEX2.Forms
{
    /// <summary>
    /// The DALI ballasts of a PEF150. [DALI issue]
    /// </summary>
    public class FormConfigureDali : Form
    {
        public FormConfigureDali(UnitPEF150 unit, StatusBarLine statusBar) { }
    }
}
