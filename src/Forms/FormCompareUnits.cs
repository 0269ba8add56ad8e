using System.Windows.Forms;
using PEX2.Classes;

namespace PEX2.Forms
{
    /// <summary>
    /// A bus unit beside its project unit. [synchronization issue]
    /// </summary>
    public class FormCompareUnits : Form
    {
        public FormCompareUnits(UnitAbstract busUnit, UnitAbstract projectUnit) { }
    }
}
