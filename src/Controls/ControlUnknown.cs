namespace PEX2.Controls
{
    /// <summary>
    /// Panel of a unit whose type has no panel. [unit screens issue]
    /// </summary>
    public class ControlUnknown : ControlUnitAbstract
    {
        public override void loadUnit(Classes.UnitAbstract unit) { this.unit = unit; }
    }
}
