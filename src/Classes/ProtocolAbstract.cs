using System;
using System.Data;
using System.Collections.Generic;
using PEX2.Forms;
using PEX2.Classes.Units;
using PEX2.Resources;

namespace PEX2.Classes {
    public abstract class ProtocolAbstract {
        protected StatusBarLine statusBar;
        /// <summary>
        /// Reports connection/disconnection of communication port. Doesn't indicate daliIsOccupied.
        /// </summary>
        protected bool portConnected;
        public List<UnitAbstract> connectedUnits { get; set; }
        // indicates if DALI channel is occupied
        public bool daliIsOccupied { get; set; }

        /// <summary>
        /// Each access calls Settings.GetSettings() again rather than keeping a reference in the
        /// instance.
        /// </summary>
        internal Settings settings {
            get {
                return Settings.GetSettings();
            }
        }

        /// <summary>
        /// Tells if the port is connected.
        /// </summary>
        public bool PortConnected {
            get {
                return portConnected;
            }
        }

        /// <summary>
        /// This constructor skips the initialization above, so connectedUnits stays null.
        /// </summary>
        [Obsolete("Use parametrical constructor")]
        public ProtocolAbstract() {
        }

        protected ProtocolAbstract(StatusBarLine statusBar) {
            this.statusBar = statusBar;
            // The unit list starts empty here. The parameterless constructor leaves it null, and
            // statusBar too.
            connectedUnits = new List<UnitAbstract>();
        }

        /// <summary>
        /// Select unit before using any DALI command.
        /// Sets to current unit commands to be related, selects unit for DALI
        /// commands if supported.
        /// </summary>
        /// <param name="unit"></param>
        public abstract void selectUnit(UnitAbstract unit);
        /// <summary>
        /// Deselect unit - unit won't be accessible by commands until 
        /// it is selected again.
        /// </summary>
        public abstract void deselectUnit();

        /// <summary>
        /// Reads specified unit information from remote unit;
        /// </summary>
        public abstract void readUnit(UnitAbstract unit);

        /// <summary>
        /// Reads all unit information from remote units;
        /// </summary>
        public abstract void readAllUnits();
        /// <summary>
        /// Reads all unit information from remote units and provides
        /// progress info.
        /// </summary>
        public abstract void readAllUnits(ProgressInfoDlg progressInfoDlg);

        /// <summary>
        /// Writes specified unit information to remote unit;
        /// </summary>
        public abstract void writeUnit(UnitAbstract unit);

        /// <summary>
        /// Tries to connect selected port.
        /// </summary>
        public abstract void connectPort();
        /// <summary>
        /// Tries to disconnect port.
        /// </summary>
        public abstract void disconnectPort();

        /// <summary>
        /// Sends command described by protocol.
        /// Events (eg. monitor commands) are raised synchronously - i.e.
        /// they are raised by this method.
        /// Check semantics of each method executing a command
        /// (commands send one-by-one).
        /// </summary>
        /// <returns></returns>
        public abstract string sendCommand(char[] command);
        /// <summary>
        /// The string overloads only convert to a char array and forward, so derived protocols
        /// implement only the char[] versions.
        /// </summary>
        public virtual string sendCommand(string command) {
            return sendCommand(command.ToCharArray());
        }
        /// <summary>
        /// Sends command described by protocol, executes it async.
        /// Check semantics of each method executing a command
        /// (commands send one-by-one).
        /// </summary>
        /// <returns></returns>
        public abstract void sendCommandAsync(char[] command);
        public virtual void sendCommandAsync(string command) {
            sendCommandAsync(command.ToCharArray());
        }

        protected abstract void portWrite(char[] message);

        // Bellow we're using delegates - if generic's are used it complicates the 
        // computation and should give better speed, however this turns out to be more
        // clear since we have a lot of types.
        public delegate void addCommandMonitorEntry(object o, CommandMonitorEventArgs e);
        public delegate void addStatusBarMessage(string message, string moreInfo, statusMessageType type);
        public delegate void setConnectionStatusDlg(bool connected);
        public delegate void OnlineTimerTick();

        // we try to gently write to Form UI, indicating port connection status.
        public event setConnectionStatusDlg ConnectionStateChanged;
        protected virtual void OnConnectionChanged(bool connected) {
            // Raising is skipped when nobody listens, so a connection change with no UI attached
            // goes unreported.
            if (ConnectionStateChanged != null) {
                ConnectionStateChanged(connected);
            }
        }// OnConnectionChanged

        /// <summary>
        /// We log every command sent to port with this event.
        /// </summary>
        public event addCommandMonitorEntry MonitorCommand;
        protected virtual void OnMonitorCommand(string value, CommandType type) {
            if (MonitorCommand != null) {
                MonitorCommand(this, new CommandMonitorEventArgs(value, type));
            } else {
                // With no subscriber, the sent command is still recorded as a silent warning
                // instead of being dropped, so commands sent before the monitor is attached leave
                // a trace.
                ExceptionHandler.handleThis("MonitorCommand is null, attempted to write:" + Environment.NewLine +
                    "  " + value, statusMessageType.SilentWarning);
            }
        }// OnMonitorCommand

        /// <summary>
        /// Set when some unit gets turned online and effect shall be rendered.
        /// </summary>
        public event OnlineTimerTick OnlineTimerTicked;
        /// <summary>
        /// We *should* trigger this event only from OnlineTimer context (OnlineTimerTick() handler).
        /// </summary>
        protected virtual void OnOnlineTimerTicked() {
            // Nothing happens when no handler is attached, so ticks after OnOnlineTimerTickedReset
            // are silently ignored.
            if (OnlineTimerTicked != null) {
                OnlineTimerTicked();
            }
        }// OnOnlineTimerTicked
        /// <summary>
        /// Just detaches events, allowing GC to destroy the protocol instance
        /// </summary>
        protected virtual void OnOnlineTimerTickedReset() {
            // Clearing the event drops every subscriber at once, so the handlers no longer keep
            // the protocol instance reachable. Anything that still needs ticks must subscribe
            // again.
            OnlineTimerTicked = null;
        }

        /// <summary>
        /// Gentle StatusBarMessage raising
        /// </summary>
        public event addStatusBarMessage StatusBarMessage;
        protected virtual void OnStatusBarMessage(string message, string moreInfo, statusMessageType type) {
            if (StatusBarMessage != null) {
                StatusBarMessage(message, moreInfo, type);
            }
        }
        /// <summary>
        /// No more events.
        /// </summary>
        public void StatusBarMessageReset() {
            // All status bar subscribers are removed together. Later OnStatusBarMessage calls then
            // do nothing until a new handler subscribes.
            StatusBarMessage = null;
        }

        /// <summary>
        /// Sets ballast blinking on or off.
        /// </summary>
        /// <param name="unit"></param>
        internal abstract void daliSetBallastBlinking(UnitAbstract unit, Ballast ballast, bool blinking);
        /// <param name="unitId"></param>
        /// <param name="lightLevel"></param>
        /// <param name="ballast"></param>
        internal abstract void daliSwitchBallast(string unitId, LightLevel lightLevel, Ballast ballast);
        /// <summary>
        /// The channel argument picks the DALI group being switched, which is also the number
        /// passed to the group assign and remove methods.
        /// </summary>
        internal abstract void daliSwitchGroup(string unitId, LightLevel lightLevel, int channel);
        internal abstract void daliResetBallast(string unitId);
        internal abstract void daliResetBallast(string unitId, Ballast ballast);
        /// <summary>
        /// Unit must have DALI selected
        /// </summary>
        /// <returns></returns>
        internal abstract List<Ballast> daliReloadBallasts(UnitAbstract unit, Forms.SetProgressDelegate setProgress);
        /// <param name="unit">UnitPER, UnitDimmer</param>
        internal abstract List<Ballast> daliFindShortAddresses(UnitAbstract unit, Forms.SetProgressDelegate setProgress);
        internal abstract void daliClearShortAddresses(string unitId);
        internal abstract void daliClearShortAddresses(string unitId, Ballast ballast);
        /// <summary>
        /// Only the ballast's short address changes here. Group membership is handled by the
        /// separate group methods.
        /// </summary>
        internal abstract void daliChangeShortAddress(string unitId, Ballast ballast, int newShortAddress);
        /// <param name="unitId"></param>
        /// <param name="ballast"></param>
        internal abstract void daliBallastGetGroups(string unitId, Ballast ballast);
        internal abstract void daliAssignBallastToGroup(string unitId, Ballast ballast, int channel);
        internal abstract void daliRemoveBallastFromGroup(string unitId, Ballast ballast, int channel);
        internal abstract void onlinePER610(UnitPER610 unit, int channel);
        internal abstract void onlineDimmer(UnitDimmerAbstract unit, int channel, int value);

        /// <summary>
        /// Formats string telling the number of ballasts found..
        /// </summary>
        /// <param name="num">Number of ballasts found.</param>
        /// <returns></returns>
        public static string statusNumberBallastsFound(int num) {
            // Zero gets a fixed text with no number in it. Negative counts fall through to the
            // general plural format.
            if (num == 0) {
                return Default.DaliFoundNoBallasts;
            } else if (num == 1) {
                return String.Format(Default.DaliFoundOneBallast1, num);
            } else if (num > 1 && num < 5) { // czech specific appendings
                return String.Format(Default.DaliFoundTwoBallasts1, num);
            } else {
                return String.Format(Default.DaliFoundBallasts1, num);
            }
        }
    }
}
