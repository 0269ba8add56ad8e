namespace PEX2.Classes
{
    /// <summary>
    /// The PEX interface over TCP. [protocol issue]
    /// </summary>
    public class ProtocolPexOverIP : ProtocolPex
    {
        public ProtocolPexOverIP(StatusBarLine statusBar) : base(statusBar) { }
    }
}
