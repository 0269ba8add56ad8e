using System;
using System.IO;
using System.Threading;
using PEX2.Classes.Units;
using PEX2.Resources;

namespace PEX2.Classes
{
    /// <summary>
    /// The online members of the PEX interface: which unit the timer polls, and its live outputs.
    /// V&lt;id&gt; gives the live values (dimmer level 0-100, PER610 output 0/1), O&lt;id&gt;;n;value sets a
    /// dimmer channel's level, T&lt;id&gt;;n toggles a PER610 output and answers its new state.
    /// </summary>
    public partial class ProtocolPex
    {
        /// <summary>
        /// The unit whose panel is shown; the timer polls it while it is in online mode.
        /// </summary>
        private UnitAbstract selectedUnit;
        /// <summary>
        /// The UI thread of the panel that selected the unit: OnlineTimerTicked runs there, since
        /// its handlers redraw the panel.
        /// </summary>
        private SynchronizationContext uiContext;

        /// <summary>
        /// The timer polls this unit from now on; nothing is sent.
        /// </summary>
        public override void selectUnit(UnitAbstract unit)
        {
            uiContext = SynchronizationContext.Current;
            selectedUnit = unit;
        }

        /// <summary>
        /// The timer polls no unit, and the panels that listened to its ticks are let go (a panel
        /// subscribes again when it selects its unit); nothing is sent.
        /// </summary>
        public override void deselectUnit()
        {
            selectedUnit = null;
            OnOnlineTimerTickedReset();
        }

        /// <summary>
        /// Toggles a PER610 output; the unit's answer is the output's new state.
        /// </summary>
        internal override void onlinePER610(UnitPER610 unit, int channel)
        {
            try
            {
                unit.ChannelsPer610[channel].currentState = query("T" + unit.Id + ";" + channel) == "1";
            }
            catch (Exception e) when (e is IOException || e is TimeoutException || e is InvalidOperationException)
            {
                // The failed frame is already in the monitor.
                statusBar.addStatusMessage(Exceptions.ErrorCommunication, e.Message, statusMessageType.Warning);
            }
        }

        /// <summary>
        /// Sets a dimmer channel's level (0-100).
        /// </summary>
        internal override void onlineDimmer(UnitDimmerAbstract unit, int channel, int value)
        {
            try
            {
                query("O" + unit.Id + ";" + channel + ";" + value);
            }
            catch (Exception e) when (e is IOException || e is TimeoutException || e is InvalidOperationException)
            {
                statusBar.addStatusMessage(Exceptions.ErrorCommunication, e.Message, statusMessageType.Warning);
            }
        }

        /// <summary>
        /// On each timer tick: the live values of the selected unit, when it is in online mode, go
        /// into its channels (DimmerChannel.OnlineCurrentValue, UnitPER610Channel.currentState), then
        /// OnlineTimerTicked lets its panel show them.
        /// </summary>
        partial void pollSelectedUnit()
        {
            UnitAbstract unit = selectedUnit;
            if (unit == null || !unit.OnlineModeActivated)
            {
                return;
            }
            string[] values = query("V" + unit.Id).Split(';');
            for (int n = 0; n < values.Length && n < unit.Channels.Length; n++)
            {
                UnitPER610Channel relay = unit.Channels[n] as UnitPER610Channel;
                if (relay != null)
                {
                    relay.currentState = number(values[n]) != 0;
                }
                else
                {
                    ((DimmerChannel)unit.Channels[n]).OnlineCurrentValue = number(values[n]);
                }
            }
            SynchronizationContext ui = uiContext;
            if (ui != null)
            {
                ui.Send(delegate { OnOnlineTimerTicked(); }, null);
            }
            else
            {
                OnOnlineTimerTicked();
            }
        }
    }
}
