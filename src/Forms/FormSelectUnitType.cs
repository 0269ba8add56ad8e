using System.Windows.Forms;
using PEX2.Classes;

namespace PEX2.Forms
{
    /// <summary>
    /// Choice of the type of a new unit. [project tools issue]
    /// </summary>
    public class FormSelectUnitType : Form
    {
        public UnitTypeEnum selectedUnit;
    }
}
