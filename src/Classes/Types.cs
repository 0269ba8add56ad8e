using PEX2.Classes.Units;

namespace PEX2.Classes
{
    /// <summary>
    /// Which class talks to the PEX interface: serial line or TCP.
    /// </summary>
    public enum protocolType { Pex, PexOverIP }

    public enum yesNoAsk { yes, no, ask }

    /// <summary>
    /// Which version of a unit wins when the bus and the project hold the same id.
    /// </summary>
    public enum synchronizationDirection { OverwriteFromBus, keepProjectData, OverwriteUnitsOnBus }

    /// <summary>
    /// Silent types are only logged, never shown on the status bar.
    /// </summary>
    public enum statusMessageType { Success, Info, Warning, SilentWarning, Error, ProgramError, SilentError }

    public enum language { English, Czech, German, French }

    public enum baudRate { Bd19200, Bd14400, Bd9600, Bd4800, Bd2400 }

    /// <summary>
    /// Parity of the check characters; Off sends the check without inverting it, like Even.
    /// </summary>
    public enum portParity { Even, Odd, Off }

    /// <summary>
    /// ApolloArt: each channel address is set by hand; Cue: addresses follow the device address.
    /// </summary>
    public enum addressType { ApolloArt, Cue }

    /// <summary>
    /// Which units a bus read keeps: those with a unit class, those without, or both.
    /// </summary>
    public enum PexBusLoadingStyle { ValidAndInvalid, Valid, Invalid }

    public enum CommandType { log, failed, received, sent }

    public enum SortDirection { idAsc, idDesc, LabelAsc, LabelDesc }

    public enum UnitTypeEnum { PED202, PED108, PEF200, PET102, PET105, PEA208, PEF150, PER610, PEW200, PEE120 }

    public delegate void ProgressInfoDlg(string text, int percent);

    public delegate void selectTabDlg(object value);

    public delegate void reloadTreeListDlg();

    public delegate void LbMonitorAddDlg(string message);

    public interface IUnit
    {
    }

    public interface IChannel
    {
        int Address { get; set; }
        int ChannelNum { get; set; }
    }
}

namespace PEX2.Controls
{
    public interface IControlUnitAbstract
    {
    }

    public delegate void loadUnitDlg(PEX2.Classes.UnitAbstract unit);
}
