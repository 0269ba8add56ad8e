using PEX2.Classes.Units;

namespace PEX2.Controls
{
    /// <summary>
    /// A PEF150 button and the channel it drives. [unit screens issue]
    /// </summary>
    public class ControlPefChannel : ControlDimmerChannel
    {
        public void loadChannel(UnitPEF150 unit, Pef150button button) { }
    }
}
