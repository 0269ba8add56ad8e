/*
 * Tests the IP bus protocol against a StandIn server on the loopback. They cover connection events
 * and failures, reading units into a project, writing and reading back, raw commands through
 * FormCommand, parity check characters, the loading style filter, read timeouts and use after
 * disconnect. Each test opens a StandIn, which points the shared Settings at its server and
 * restores their public fields on Dispose. Settings a test changes inside the using block are
 * therefore put back when it ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Classes.Units;
using PEX2.Forms;
using PEX2.Resources;
using PexBus;
using Xunit;

namespace PEX2.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// Calls GetSettings on every use, so a test always reaches whatever instance is current at
        /// that moment.
        /// </summary>
        private static Settings settings { get { return Settings.GetSettings(); } }

        [Fact]
        public void ConnectDisconnect_FollowsConnectionState_NothingListeningGoesToStatusBar()
        {
            // connect: false leaves the port closed, so the test makes every connectPort call
            // itself and the event list starts empty.
            using (StandIn s = new StandIn(connect: false))
            {
                List<bool> states = new List<bool>();
                // Only changes of state are recorded. The expected true,false shows that the last
                // connectPort, made with no server, raises no event.
                s.Protocol.ConnectionStateChanged += states.Add;
                s.Protocol.connectPort();
                s.Protocol.disconnectPort();
                // With the server gone nothing listens on the port. The next connectPort is
                // expected to report portCannotconnect on the status bar rather than throw.
                s.Server.Dispose();
                s.Protocol.connectPort();

                Assert.Equal(new[] { true, false }, states);
                Assert.False(s.Protocol.PortConnected);
                Assert.Equal(Exceptions.portCannotconnect, s.StatusText);
            }
        }

        [Fact]
        public void ReadBus_UnitsJoinProjectAsTheStandInHoldsThem()
        {
            // The last unit has a type the program does not know. It is expected as a UnitUnknown
            // whose UnitType reads PEW200 while TypeName keeps PEX999.
            using (StandIn s = new StandIn("00042 PER610 2.1\n00300 PEF150 1.5\n00450 PEE120 1.0\n00451 PEX999 1.1"))
            {
                BusChannel relay = s.Server.unit("00042").Channels[5];
                // These values are set on the server before reading. The read is expected to give
                // Function 9 as Pulse and Time 15 as 1.5 s, and to keep the semicolon in the name
                // intact.
                relay.Function = 9; relay.Time = 15; relay.Pair = 4; relay.Name = "Hall; left";
                BusChannel pef = s.Server.unit("00300").Channels[14];
                // Read back as enabled false, button2, 2.5m and Dimmer, so ShortFade 25 arrives as
                // tenths.
                pef.Enabled = false; pef.Button = 2; pef.ShortFade = 25; pef.Function = 3;

                s.Protocol.readAllUnits();
                Project project = new Project(true, s.StatusBar);
                // The project starts empty, so the expected result is the bus units in the order
                // the server holds them.
                project.updateConnected(s.Protocol.connectedUnits);

                List<UnitAbstract> units = project.projectUnits;
                Assert.Equal(new[] { "00042", "00300", "00450", "00451" }, units.Select(u => u.Id));
                Assert.Equal(new[] { UnitTypeEnum.PER610, UnitTypeEnum.PEF150, UnitTypeEnum.PEE120, UnitTypeEnum.PEW200 }, units.Select(u => u.UnitType).ToArray());
                Assert.Equal(new[] { "2.1", "1.5", "1.0", "1.1" }, units.Select(u => u.Firmware));
                Assert.All(units, u => Assert.True(u.Connected && u.Active && u.Protocol == s.Protocol));
                Assert.Equal("PEX999", ((UnitUnknown)units[3]).TypeName);
                // Channel addresses are compared as whole arrays, in order, against the server's
                // channels.
                Assert.Equal(s.Server.unit("00300").Channels.Select(c => c.Address).ToArray(), units[1].Channels.Select(c => c.Address).ToArray());
                UnitPER610Channel readRelay = ((UnitPER610)units[0]).ChannelsPer610[5];
                Assert.Equal(new object[] { PERChannelFunction.Pulse, TimeSpan.FromSeconds(1.5), 4, "Hall; left" },
                    new object[] { readRelay.channelFunction, readRelay.time, readRelay.channelPair, readRelay.Name });
                UnitPEF150Channel readPef = ((UnitPEF150)units[1]).unitPEF150Channel[14];
                Assert.Equal(new object[] { false, Pef150button.button2, 2.5m, DimmerChannelFunction.Dimmer },
                    new object[] { readPef.enabled, readPef.buttonAssigned, readPef.shortFade, readPef.channelFunction });
            }
        }

        [Fact]
        public void WriteThenRead_ReturnsWhatWasWritten()
        {
            using (StandIn s = new StandIn())
            {
                s.Protocol.readAllUnits();
                UnitPER610 relay = (UnitPER610)s.Protocol.connectedUnits[0];
                // Both unit-level values and one channel of each unit are changed, so the read
                // back proves both levels travel through writeUnit.
                relay.Bank = 3; relay.Filter = 60; relay.LongPress = 400; relay.DeviceAddress = 7;
                // 1 h 2 min 3.4 s, which must come back exactly, milliseconds included.
                relay.ChannelsPer610[2].time = new TimeSpan(0, 1, 2, 3, 400);
                relay.ChannelsPer610[2].channelFunction = PERChannelFunction.DelayedOn;
                relay.ChannelsPer610[2].Name = "a;b";
                UnitPED dimmer = (UnitPED)s.Protocol.connectedUnits[1];
                dimmer.ChannelsDimmer[1].maxVal = 80;
                dimmer.ChannelsDimmer[1].shortFade = 12.5m;
                s.Protocol.writeUnit(relay);
                s.Protocol.writeUnit(dimmer);

                // The values checked below come from this second read from the server, which makes
                // this a real round trip.
                s.Protocol.readAllUnits();
                UnitPER610 read = (UnitPER610)s.Protocol.connectedUnits[0];
                UnitPED readDimmer = (UnitPED)s.Protocol.connectedUnits[1];
                Assert.Equal(new object[] { 3, 60, 400, 7, new TimeSpan(0, 1, 2, 3, 400), PERChannelFunction.DelayedOn, "a;b", 80, 12.5m },
                    new object[] { read.Bank, read.Filter, read.LongPress, read.DeviceAddress, read.ChannelsPer610[2].time,
                        read.ChannelsPer610[2].channelFunction, read.ChannelsPer610[2].Name, readDimmer.ChannelsDimmer[1].maxVal,
                        readDimmer.ChannelsDimmer[1].shortFade });
                // An id the server does not hold makes readUnit throw IOException.
                Assert.Throws<IOException>(() => s.Protocol.readUnit(new UnitPER610 { Id = "99999" }));
            }
        }

        [Fact]
        public void DirectCommand_AnswersInDialogAndMonitor()
        {
            using (StandIn s = new StandIn("00042 PER610 2.1\n00450 PEW200 1.0"))
            using (ListBox lbMonitor = new ListBox())
            using (FormCommand form = new FormCommand(s.Protocol, s.StatusBar))
            {
                // CommandMonitor adds each entry to the list box, numbered from 1, as the assert
                // below expects.
                s.Protocol.MonitorCommand += new CommandMonitor(lbMonitor).addCommand;
                // A null command sends nothing, so the monitor stays empty.
                form.setLastCommand(null);
                form.send();
                Assert.Empty(lbMonitor.Items);

                // The empty middle line is skipped. Only L and R99999 reach the bus, yet
                // form.command keeps all three lines.
                form.setLastCommand(new[] { "L", "", "R99999" });
                form.send();
                form.Show();
                form.Close();

                // Newlines are normalised so the check does not depend on Environment.NewLine. ">"
                // marks what was sent and "<" the answer. The error reply appears as text in the
                // dialog.
                Assert.Equal("> L\r\n< 00042PER610 00450PEW200\r\n> R99999\r\n< ERR unknown unit\r\n", form.txtAnswer.Text.Replace(Environment.NewLine, "\r\n"));
                Assert.Equal(new[] { "1 > L", "2 < 00042PER610 00450PEW200", "3 > R99999", "4 < ERR unknown unit" }, lbMonitor.Items.Cast<string>());
                Assert.Equal(new[] { "L", "", "R99999" }, form.command);
            }
        }

        /// <summary>
        /// With the check off, the bare command is sent. With it on, two check characters follow,
        /// chosen by the parity. Off is expected to send the same as Even. A server expecting odd
        /// parity refuses an even-checked frame.
        /// </summary>
        [Theory]
        [InlineData(false, portParity.Even, ParityCheck.None, "A")]
        [InlineData(true, portParity.Even, ParityCheck.Even, "A41")]
        [InlineData(true, portParity.Odd, ParityCheck.Odd, "ABE")]
        [InlineData(true, portParity.Off, ParityCheck.Even, "A41")]
        [InlineData(true, portParity.Even, ParityCheck.Odd, null)]
        public void CheckCharacters_SentAndVerified(bool parityCheck, portParity parity, ParityCheck standIn, string frame)
        {
            using (StandIn s = new StandIn(parityCheck: standIn))
            {
                settings.parityCheck = parityCheck;
                settings.parity = parity;
                // A null frame marks the mismatch row. The send must throw, and the last monitor
                // entry must be the failure.
                if (frame == null)
                {
                    Assert.Throws<IOException>(() => s.Protocol.sendCommand("A"));
                    Assert.Equal(CommandType.failed, s.Monitor.Last().LogEntryType);
                    return;
                }
                Assert.Equal("OK", s.Protocol.sendCommand("A"));
                // Exactly one sent entry must exist, and its Value is the full frame as logged,
                // check characters included.
                Assert.Equal(frame, s.Monitor.Single(e => e.LogEntryType == CommandType.sent).Value);
            }
        }

        /// <summary>
        /// The bus holds a PER610 and a PEW200. Valid keeps only 00042, Invalid only 00450, and
        /// ValidAndInvalid keeps both in bus order.
        /// </summary>
        [Theory]
        [InlineData(PexBusLoadingStyle.ValidAndInvalid, "00042 00450")]
        [InlineData(PexBusLoadingStyle.Valid, "00042")]
        [InlineData(PexBusLoadingStyle.Invalid, "00450")]
        public void LoadingStyle_ChoosesUnitsKept(PexBusLoadingStyle style, string ids)
        {
            using (StandIn s = new StandIn("00042 PER610 2.1\n00450 PEW200 1.0"))
            {
                settings.pexBusLoadingStyle = style;
                s.Protocol.readAllUnits();
                Assert.Equal(ids, string.Join(" ", s.Protocol.connectedUnits.Select(u => u.Id)));
            }
        }

        [Fact]
        public void NoAnswer_FailsAfterReadTimeout()
        {
            // A listener that never answers, on a port the system picks (port 0).
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                using (StandIn s = new StandIn(connect: false))
                {
                    settings.comPortPortName = "127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port;
                    // A 200 ms read timeout keeps the test short. Either IOException or
                    // TimeoutException is accepted, and the failure must still reach the monitor.
                    settings.comPortReadTimeout = 200;
                    s.Protocol.connectPort();
                    Exception e = Record.Exception(() => s.Protocol.sendCommand("A"));
                    Assert.True(e is IOException || e is TimeoutException, e == null ? "no exception" : e.ToString());
                    Assert.Equal(CommandType.failed, s.Monitor.Last().LogEntryType);
                }
            }
            finally
            {
                // Stopped in finally so the port is freed even when an assert fails.
                silent.Stop();
            }
        }

        [Fact]
        public void ReadWhileDisconnected_ThrowsInvalidOperationAndNoUnitIsConnected()
        {
            using (StandIn s = new StandIn())
            {
                // The first read fills connectedUnits. The Empty check below then shows that the
                // disconnect or the refused read leaves no unit connected.
                s.Protocol.readAllUnits();
                s.Protocol.disconnectPort();
                Assert.Throws<InvalidOperationException>(() => s.Protocol.readAllUnits());
                Assert.Empty(s.Protocol.connectedUnits);
                Assert.Throws<InvalidOperationException>(() => s.Protocol.sendCommand("L"));
            }
        }
    }
}
