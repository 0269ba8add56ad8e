namespace PEX2.Classes.Units
{
    /// <summary>
    /// Values are the codes the dimmer channel combo and the protocol use.
    /// </summary>
    public enum DimmerChannelFunction
    {
        NoAction = 0, Toggle = 1, SolidState = 2, Dimmer = 3, ThreeButton = 4, OneButton = 5, Fluorescent = 6, InvalidFunction
    }

    /// <summary>
    /// Values are the digits of the old .zar format.
    /// </summary>
    public enum PERChannelFunction
    {
        NoAction = 0, Coded = 1, Relay = 2, SystemOn = 3, Run = 4, Direction = 5, DelayedOff = 6, DelayedOn = 7, RunDc = 8, Pulse = 9
    }

    public enum Pef150button { none, button1, button2 }

    /// <summary>
    /// Light levels a DALI switch command can set.
    /// </summary>
    public enum LightLevel { Off, Min, Max }
}
