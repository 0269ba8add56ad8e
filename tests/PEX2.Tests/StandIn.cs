using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using PEX2.Classes;
using PexBus;

namespace PEX2.Tests
{
    /// <summary>
    /// The bus stand-in's server in-process on a free port of 127.0.0.1 with the given bus file text
    /// (ballasts seeded with 1), Settings pointed at it (protocol PexOverIP, comPortPortName
    /// 127.0.0.1:port, the parity check asked for; sendAlive and enableSounds off), and a
    /// ProtocolPexOverIP with a StatusBarLine, connected unless asked not to. Monitor collects the
    /// protocol's monitor entries, StatusText is the status bar's text. Dispose disconnects, stops
    /// the server and restores every public field of Settings, including those a test changed.
    /// </summary>
    internal sealed class StandIn : IDisposable
    {
        public const string DefaultBus = "00042 PER610 2.1\n00117 PED202 2.0\n00300 PEF150 2.1 ballasts=2\n00450 PEW200 1.0";

        public readonly BusServer Server;
        public readonly ProtocolPexOverIP Protocol;
        public readonly StatusBarLine StatusBar;
        public readonly List<CommandMonitorEventArgs> Monitor = new List<CommandMonitorEventArgs>();
        private readonly ToolStripDropDownButton statusButton = new ToolStripDropDownButton();
        private readonly Dictionary<FieldInfo, object> savedSettings = new Dictionary<FieldInfo, object>();

        public StandIn(string busText = DefaultBus, ParityCheck parityCheck = ParityCheck.None, bool connect = true)
        {
            Settings settings = Settings.GetSettings();
            foreach (FieldInfo field in typeof(Settings).GetFields(BindingFlags.Public | BindingFlags.Instance))
                savedSettings[field] = field.GetValue(settings);

            Server = new BusServer(Bus.parse(busText.Split('\n'), 1), parityCheck);
            Server.Start(0);
            settings.protocol = protocolType.PexOverIP;
            settings.comPortPortName = "127.0.0.1:" + Server.Port;
            settings.parityCheck = parityCheck != ParityCheck.None;
            settings.parity = parityCheck == ParityCheck.Odd ? portParity.Odd : portParity.Even;
            settings.sendAlive = false;
            settings.enableSounds = false;

            StatusBar = new StatusBarLine(statusButton, new ToolStripProgressBar(), new StatusStrip());
            Protocol = new ProtocolPexOverIP(StatusBar);
            Protocol.MonitorCommand += (o, e) => { lock (Monitor) Monitor.Add(e); };
            if (connect) Protocol.connectPort();
        }

        public string StatusText { get { return statusButton.Text; } }

        public void Dispose()
        {
            Protocol.disconnectPort();
            Server.Dispose();
            Settings settings = Settings.GetSettings();
            foreach (KeyValuePair<FieldInfo, object> saved in savedSettings)
                saved.Key.SetValue(settings, saved.Value);
        }
    }
}
