/*
 * Carries a monitored command's text and CommandType to handlers of the protocol's MonitorCommand
 * event.
 */
using System;

namespace PEX2.Classes {
    public class CommandMonitorEventArgs: EventArgs {
        public CommandType LogEntryType { get; set; }
        public string Value { get; set; }

        public CommandMonitorEventArgs(string value, CommandType type) {
            Value = value;
            LogEntryType = type;
        }
    }
}
