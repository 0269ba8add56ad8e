using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Media;
using System.Text;
using System.Threading;
using PEX2.Classes.Units;
using PEX2.Resources;

namespace PEX2.Classes
{
    /// <summary>
    /// The PEX interface on a serial port (settings comPortPortName, ComPortBaudRate, comPortParity,
    /// comPortDataBits, comPortStopBits, comPortReadTimeout). The line protocol:
    /// - one command from the PC, one answer line from the interface, both ending with CR; no answer
    ///   within comPortReadTimeout ms is a failed command, an answer "ERR reason" an error;
    /// - with settings.parityCheck on, both carry a check before the CR: two upper-case hex digits,
    ///   the XOR of all characters of the text, inverted (^ 0xFF) when settings.parity is Odd;
    ///   a wrong check is an error;
    /// - A: OK (alive, each protocolTimerRepeat ms while connected and sendAlive is on);
    ///   L: "&lt;id&gt;&lt;type&gt; ..." space separated; R&lt;id&gt;: type;firmware;bank;filter;longPress;deviceAddress;channelCount;
    ///   R&lt;id&gt;;n: channel n; W&lt;id&gt;;bank;filter;longPress;deviceAddress and W&lt;id&gt;;n;channel fields: OK;
    ///   V&lt;id&gt;, O&lt;id&gt;;n;value, T&lt;id&gt;;n: online (ProtocolPex.Online.cs); D&lt;id&gt;;AADD, B&lt;id&gt;;short;0/1: DALI (ProtocolPex.Dali.cs);
    /// - channel fields, dimmers and PEF150: address;function;min;inter;max;shortFade in tenths;longFade;enabled 0/1;button 0-2;name,
    ///   PER610: address;function;time in tenths of a second;pair;name (the name is the rest of the line).
    /// Every frame goes to the monitor (sent / received / failed), connecting and disconnecting as log;
    /// one command at a time: the callers, the timer and the UI share busLock.
    /// </summary>
    public partial class ProtocolPex : ProtocolAbstract
    {
        /// <summary>
        /// One byte a character on the line.
        /// </summary>
        protected static readonly Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
        /// <summary>
        /// One command at a time: taken by every exchange, connecting and disconnecting.
        /// </summary>
        private readonly object busLock = new object();
        /// <summary>
        /// Runs while connected, on a pool thread so a slow bus never holds the UI.
        /// </summary>
        private System.Timers.Timer timer;
        private SerialPort serialPort;

        public ProtocolPex(StatusBarLine statusBar) : base(statusBar) { }

        /// <summary>
        /// Called on each timer tick after the alive message; the online members poll the
        /// selected unit's live values here.
        /// </summary>
        partial void pollSelectedUnit();

        /// <summary>
        /// One command, one answer (without check characters and CR); an answer "ERR ..." throws
        /// an IOException. Used by the online and DALI members.
        /// </summary>
        protected string query(string command)
        {
            string answer = exchange(command);
            if (answer.StartsWith("ERR"))
            {
                throw new IOException(answer);
            }
            return answer;
        }

        /// <summary>
        /// Sends one command and returns the answer's text, ERR included; no answer or a wrong
        /// check throws an IOException (or TimeoutException), a closed port an InvalidOperationException.
        /// </summary>
        private string exchange(string command)
        {
            lock (busLock)
            {
                if (!portConnected)
                {
                    throw new InvalidOperationException(Exceptions.PortNotConnected);
                }
                string frame = command + checkOf(command);
                OnMonitorCommand(frame, CommandType.sent);
                string answer;
                try
                {
                    portWrite((frame + "\r").ToCharArray());
                    answer = portRead();
                }
                catch (Exception e) when (e is IOException || e is TimeoutException)
                {
                    OnMonitorCommand(frame + ": " + e.Message, CommandType.failed);
                    throw;
                }
                OnMonitorCommand(answer, CommandType.received);
                string text = answer.Length < 2 || !settings.parityCheck ? answer : answer.Substring(0, answer.Length - 2);
                if (answer != text + checkOf(text))
                {
                    string message = string.Format(Exceptions.BadCheck1, answer);
                    OnMonitorCommand(message, CommandType.failed);
                    throw new IOException(message);
                }
                return text;
            }
        }

        /// <summary>
        /// The check characters of a frame's text; empty when settings.parityCheck is off.
        /// </summary>
        private string checkOf(string text)
        {
            if (!settings.parityCheck)
            {
                return string.Empty;
            }
            int check = 0;
            foreach (byte b in latin1.GetBytes(text))
            {
                check ^= b;
            }
            if (settings.parity == portParity.Odd)
            {
                check ^= 0xFF;
            }
            return check.ToString("X2");
        }

        #region line
        /// <summary>
        /// Opens the line from the settings.
        /// </summary>
        protected virtual void portOpen()
        {
            serialPort = new SerialPort(settings.comPortPortName, settings.ComPortBaudRate, settings.comPortParity, settings.comPortDataBits, settings.comPortStopBits);
            serialPort.ReadTimeout = settings.comPortReadTimeout;
            serialPort.Encoding = latin1;
            serialPort.Open();
        }

        protected virtual void portClose()
        {
            if (serialPort != null)
            {
                serialPort.Close();
                serialPort = null;
            }
        }

        /// <summary>
        /// Writes one frame; what is still waiting on the line (a late answer) is dropped first.
        /// </summary>
        protected override void portWrite(char[] message)
        {
            serialPort.DiscardInBuffer();
            serialPort.Write(message, 0, message.Length);
        }

        /// <summary>
        /// Reads one answer line, without its CR.
        /// </summary>
        protected virtual string portRead()
        {
            return serialPort.ReadTo("\r");
        }
        #endregion line

        public override void connectPort()
        {
            try
            {
                lock (busLock)
                {
                    if (portConnected)
                    {
                        return;
                    }
                    try
                    {
                        portOpen();
                    }
                    catch
                    {
                        portClose();
                        throw;
                    }
                    portConnected = true;
                    if (settings.protocolTimerRepeat > 0)
                    {
                        timer = new System.Timers.Timer(settings.protocolTimerRepeat);
                        timer.AutoReset = false;
                        timer.Elapsed += timerElapsed;
                        timer.Start();
                    }
                }
            }
            catch (Exception e)
            {
                // Nothing to open or nothing listening: reported, and the protocol stays disconnected.
                OnMonitorCommand(Exceptions.portCannotconnect + " " + e.Message, CommandType.log);
                statusBar.addStatusMessage(Exceptions.portCannotconnect, e.Message, statusMessageType.Warning);
                return;
            }
            OnMonitorCommand(string.Format(Default.PortConnected1, settings.comPortPortName), CommandType.log);
            OnConnectionChanged(true);
            if (settings.enableSounds)
            {
                SystemSounds.Asterisk.Play();
            }
        }

        public override void disconnectPort()
        {
            lock (busLock)
            {
                if (!portConnected)
                {
                    return;
                }
                portConnected = false;
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
                portClose();
            }
            OnMonitorCommand(string.Format(Default.PortDisconnected1, settings.comPortPortName), CommandType.log);
            OnConnectionChanged(false);
            if (settings.enableSounds)
            {
                SystemSounds.Beep.Play();
            }
        }

        /// <summary>
        /// Sends the alive message when sendAlive is on, then lets the online members poll; the
        /// next tick is started when this one is done, so ticks never pile up on a slow bus.
        /// </summary>
        private void timerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (settings.sendAlive)
                {
                    query("A");
                }
                pollSelectedUnit();
            }
            catch (Exception ex)
            {
                // The failed frame is already in the monitor.
                ExceptionHandler.handleThis(ex, statusMessageType.SilentWarning);
            }
            finally
            {
                lock (busLock)
                {
                    if (portConnected && sender == timer)
                    {
                        timer.Start();
                    }
                }
            }
        }

        public override string sendCommand(char[] command)
        {
            return exchange(new string(command));
        }

        public override void sendCommandAsync(char[] command)
        {
            string text = new string(command);
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    exchange(text);
                }
                catch (Exception e)
                {
                    ExceptionHandler.handleThis(e, statusMessageType.SilentWarning);
                }
            });
        }

        #region units
        /// <summary>
        /// Reads the bus with the progress on the status bar (FormMain runs it on a worker thread).
        /// </summary>
        public override void readAllUnits()
        {
            readAllUnits(delegate(string text, int percent) { statusBar.setProgress(percent); });
        }

        /// <summary>
        /// Replaces connectedUnits by the units on the bus that settings.pexBusLoadingStyle keeps
        /// (none when the read fails); throws InvalidOperationException when the port is not connected.
        /// </summary>
        public override void readAllUnits(ProgressInfoDlg progressInfoDlg)
        {
            // Nothing is connected until the bus has been read again.
            connectedUnits = new List<UnitAbstract>();
            if (!portConnected)
            {
                throw new InvalidOperationException(Exceptions.PortNotConnected);
            }
            string[] found = query("L").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            List<UnitAbstract> units = new List<UnitAbstract>();
            for (int i = 0; i < found.Length; i++)
            {
                progressInfoDlg(Default.loadingProgressBus, i * 100 / found.Length);
                UnitAbstract unit = newUnit(found[i].Substring(0, 5), found[i].Substring(5));
                bool valid = !(unit is UnitUnknown);
                if ((settings.pexBusLoadingStyle == PexBusLoadingStyle.Valid && !valid)
                    || (settings.pexBusLoadingStyle == PexBusLoadingStyle.Invalid && valid))
                {
                    continue;
                }
                readUnit(unit);
                units.Add(unit);
            }
            progressInfoDlg(Default.loadingProgressBus, 100);
            connectedUnits = units;
        }

        /// <summary>
        /// A connected unit of the type the bus names, made by the project's factory; a type with
        /// no class becomes UnitUnknown (PEW200 unless the bus names PEE120) keeping the bus's text.
        /// </summary>
        private UnitAbstract newUnit(string id, string typeName)
        {
            UnitTypeEnum type = UnitTypeEnum.PEW200;
            if (Enum.IsDefined(typeof(UnitTypeEnum), typeName))
            {
                type = (UnitTypeEnum)Enum.Parse(typeof(UnitTypeEnum), typeName);
            }
            UnitAbstract unit = Project.createUnitOfType(type);
            if (unit is UnitUnknown)
            {
                unit.UnitType = type;
                ((UnitUnknown)unit).TypeName = typeName;
            }
            unit.Id = id;
            unit.Connected = true;
            unit.Active = true;
            unit.Protocol = this;
            return unit;
        }

        public override void readUnit(UnitAbstract unit)
        {
            string[] fields = query("R" + unit.Id).Split(';');
            unit.Firmware = fields[1];
            unit.Bank = number(fields[2]);
            unit.Filter = number(fields[3]);
            unit.LongPress = number(fields[4]);
            unit.DeviceAddress = number(fields[5]);
            for (int n = 0; n < number(fields[6]) && n < unit.Channels.Length; n++)
            {
                readChannel(unit.Channels[n], query("R" + unit.Id + ";" + n));
            }
        }

        private static void readChannel(IChannel channel, string answer)
        {
            UnitPER610Channel relay = channel as UnitPER610Channel;
            if (relay != null)
            {
                string[] r = answer.Split(new char[] { ';' }, 5);
                relay.Address = number(r[0]);
                relay.channelFunction = (PERChannelFunction)number(r[1]);
                relay.time = TimeSpan.FromTicks(number(r[2]) * TimeSpan.TicksPerSecond / 10);
                relay.channelPair = number(r[3]);
                relay.Name = r[4];
                return;
            }
            DimmerChannel dimmer = (DimmerChannel)channel;
            string[] d = answer.Split(new char[] { ';' }, 10);
            dimmer.Address = number(d[0]);
            dimmer.channelFunction = (DimmerChannelFunction)number(d[1]);
            dimmer.minVal = number(d[2]);
            dimmer.interVal = number(d[3]);
            dimmer.maxVal = number(d[4]);
            dimmer.shortFade = number(d[5]) / 10m;
            dimmer.longFade = number(d[6]);
            UnitPEF150Channel pef = channel as UnitPEF150Channel;
            if (pef != null)
            {
                pef.enabled = d[7] == "1";
                pef.buttonAssigned = (Pef150button)number(d[8]);
            }
            dimmer.Name = d[9];
        }

        public override void writeUnit(UnitAbstract unit)
        {
            query(string.Join(";", "W" + unit.Id, unit.Bank, unit.Filter, unit.LongPress, unit.getDeviceAddress()));
            for (int n = 0; n < unit.Channels.Length; n++)
            {
                query("W" + unit.Id + ";" + n + ";" + channelFields(unit.Channels[n]));
            }
        }

        private static string channelFields(IChannel channel)
        {
            UnitPER610Channel relay = channel as UnitPER610Channel;
            if (relay != null)
            {
                return string.Join(";", relay.Address, (int)relay.channelFunction, relay.time.Ticks * 10 / TimeSpan.TicksPerSecond,
                    relay.channelPair, relay.Name);
            }
            DimmerChannel dimmer = (DimmerChannel)channel;
            UnitPEF150Channel pef = channel as UnitPEF150Channel;
            return string.Join(";", dimmer.Address, (int)dimmer.channelFunction, dimmer.minVal, dimmer.interVal, dimmer.maxVal,
                (int)Math.Round(dimmer.shortFade * 10), dimmer.longFade, pef == null || pef.enabled ? 1 : 0,
                pef == null ? 0 : (int)pef.buttonAssigned, dimmer.Name);
        }

        private static int number(string text)
        {
            return int.Parse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }
        #endregion units
    }
}
