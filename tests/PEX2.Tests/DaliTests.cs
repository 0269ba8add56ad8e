using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Classes.Units;
using PEX2.Forms;
using PEX2.Resources;
using PexBus;
using Xunit;

namespace PEX2.Tests
{
    /// <summary>
    /// The DALI jobs through the protocol against the stand-in's PEF150 00300, then the rules they rest on.
    /// </summary>
    public class DaliTests
    {
        private static readonly UnitPEF150 pef = new UnitPEF150 { Id = "00300" };

        /// <summary>A stand-in PEF150 whose ballasts (random addresses given) have the short addresses given (-1 none).</summary>
        private static StandIn standIn(int[] shortAddresses, string randoms = "0x300000,0x200000,0x100000,0x400000")
        {
            // Bus.parse adds the "0x" random addresses in the order given, so ballast i gets the
            // i-th entry. Take keeps as many entries as shortAddresses has, so the default list
            // allows up to four ballasts; for example, {4} gives one ballast at 0x300000.
            StandIn s = new StandIn("00300 PEF150 2.1 ballasts=" + string.Join(",", randoms.Split(',').Take(shortAddresses.Length)));
            for (int i = 0; i < shortAddresses.Length; i++) s.Server.unit("00300").Ballasts[i].ShortAddress = shortAddresses[i];
            return s;
        }

        [Fact]
        public void Job1_FindShortAddresses_ThreeDistinctWithProgress_ReloadFindsTheSame()
        {
            using (StandIn s = new StandIn("00300 PEF150 2.1 ballasts=3"))
            {
                List<int> progress = new List<int>();
                List<Ballast> found = s.Protocol.daliFindShortAddresses(pef, (text, percent) => progress.Add(percent));

                List<BusBallast> bus = s.Server.unit("00300").Ballasts;
                Assert.Equal(new[] { 0, 1, 2 }, found.Select(b => b.shortAddress));
                Assert.Equal(new[] { 0, 1, 2 }, bus.Select(b => b.ShortAddress).OrderBy(a => a));
                Assert.All(found, b => Assert.Equal(bus.Single(x => x.ShortAddress == b.shortAddress).RandomAddress, b.longAddress));
                // Progress must be reported more than three times and end at 100. Comparing the
                // list with its sorted copy fails on any decrease.
                Assert.True(progress.Count > 3 && progress.Last() == 100);
                Assert.Equal(progress.OrderBy(p => p), progress);

                List<Ballast> reloaded = s.Protocol.daliReloadBallasts(pef, null);
                // Short and random address pairs must match in the same order, so the reload reads
                // back exactly what the find programmed.
                Assert.Equal(found.Select(b => b.shortAddress + ":" + b.longAddress), reloaded.Select(b => b.shortAddress + ":" + b.longAddress));
            }
        }

        /// <summary>Channel 12 = group 12: its bits are in the second byte (assign 6C, query C1).</summary>
        [Theory]
        [InlineData(3)]
        [InlineData(12)]
        public void Job2_AssignAndRemoveChannel_GroupsReadBackAgree(int channel)
        {
            using (StandIn s = standIn(new[] { 4 }))
            {
                BusBallast bus = s.Server.unit("00300").Ballasts[0];
                Ballast ballast = new Ballast(4);

                s.Protocol.daliAssignBallastToGroup("00300", ballast, channel);
                // 1 << 12 is 0x1000, so for channel 12 query C0 answers 00 and C1 answers 10.
                // Channel 3 gives 08 in C0 only.
                Assert.Equal(1 << channel, bus.Groups);
                // Cleared first so that only the read-back fills the list.
                ballast.assignedToChannelNum.Clear();
                s.Protocol.daliBallastGetGroups("00300", ballast);
                Assert.Equal(new[] { channel }, ballast.assignedToChannelNum);

                s.Protocol.daliRemoveBallastFromGroup("00300", ballast, channel);
                Assert.Equal(0, bus.Groups);
                s.Protocol.daliBallastGetGroups("00300", ballast);
                Assert.Empty(ballast.assignedToChannelNum);
            }
        }

        [Fact]
        public void Job3_ChangeClearOneClearAllReset()
        {
            using (StandIn s = standIn(new[] { 0, 1, 2 }))
            {
                List<BusBallast> bus = s.Server.unit("00300").Ballasts;
                // 0x8001 puts each ballast in groups 0 and 15. Level 0 makes the reset's return to
                // MaxLevel visible.
                bus.ForEach(b => { b.Groups = 0x8001; b.Level = 0; });

                Ballast first = new Ballast(0);
                s.Protocol.daliChangeShortAddress("00300", first, 10);
                Assert.Equal(10, first.shortAddress);
                Assert.Equal(10, bus[0].ShortAddress);

                s.Protocol.daliClearShortAddresses("00300", new Ballast(1));
                Assert.Equal(new[] { 10, -1, 2 }, bus.Select(b => b.ShortAddress));

                s.Protocol.daliResetBallast("00300", new Ballast(2));
                // Resetting one ballast (command 20) clears only its groups and keeps its short
                // address 2. The other ballasts keep 0x8001.
                Assert.Equal(new[] { 0x8001, 0x8001, 0 }, bus.Select(b => b.Groups));
                s.Protocol.daliResetBallast("00300");
                Assert.All(bus, b => Assert.True(b.Groups == 0 && b.Level == BusBallast.MaxLevel));

                s.Protocol.daliClearShortAddresses("00300");
                // Clearing stores FF, which sets each short address to -1, so the reload that
                // follows finds no ballast.
                Assert.All(bus, b => Assert.Equal(-1, b.ShortAddress));
                Assert.Empty(s.Protocol.daliReloadBallasts(pef, null));
            }
        }

        [Fact]
        public void Job4_SwitchBallastAndChannel_Blink()
        {
            using (StandIn s = standIn(new[] { 0, 1 }))
            {
                List<BusBallast> bus = s.Server.unit("00300").Ballasts;
                // Only ballast 1 is in group 5, so the group commands below must leave ballast 0
                // at the MinLevel set by the switch before them.
                bus[1].Groups = 1 << 5;

                s.Protocol.daliSwitchBallast("00300", LightLevel.Off, new Ballast(0));
                Assert.Equal(new[] { 0, BusBallast.MaxLevel }, bus.Select(b => b.Level));
                s.Protocol.daliSwitchBallast("00300", LightLevel.Min, new Ballast(0));
                Assert.Equal(BusBallast.MinLevel, bus[0].Level);
                s.Protocol.daliSwitchGroup("00300", LightLevel.Off, 5);
                Assert.Equal(new[] { BusBallast.MinLevel, 0 }, bus.Select(b => b.Level));
                s.Protocol.daliSwitchGroup("00300", LightLevel.Max, 5);
                Assert.Equal(BusBallast.MaxLevel, bus[1].Level);

                s.Protocol.daliSetBallastBlinking(pef, new Ballast(1), true);
                // The B command sets blinking on the addressed ballast only; ballast 0 stays
                // false.
                Assert.Equal(new[] { false, true }, bus.Select(b => b.Blinking));
                s.Protocol.daliSetBallastBlinking(pef, new Ballast(1), false);
                Assert.False(bus[1].Blinking);
            }
        }

        /// <summary>
        /// A second action while a find runs is refused; the form reports it on the status bar.
        /// </summary>
        [Fact]
        public void Job5_SecondActionWhileOneRuns_RefusedWithConflictMessage()
        {
            using (StandIn s = standIn(new[] { -1, -1 }))
            using (ManualResetEvent started = new ManualResetEvent(false))
            using (ManualResetEvent release = new ManualResetEvent(false))
            {
                List<Ballast> found = null;
                // The progress callback signals started and then blocks on release, so the find
                // holds the DALI line until the test lets it go.
                Thread find = new Thread(() => found = s.Protocol.daliFindShortAddresses(pef, (t, p) => { started.Set(); release.WaitOne(); }));
                find.Start();
                started.WaitOne();

                Assert.True(s.Protocol.daliIsOccupied);
                // While the find holds the line, a switch of group 0 is refused, even though no
                // ballast is in that group.
                Assert.Throws<ConflictOnDaliException>(() => s.Protocol.daliSwitchGroup("00300", LightLevel.Off, 0));

                UnitPEF150 unit = new UnitPEF150 { Id = "00300", Connected = true, Protocol = s.Protocol };
                using (FormConfigureDali form = new FormConfigureDali(unit, s.StatusBar))
                {
                    form.Show();
                    Priv.call(form, "btnReload_Click", null, EventArgs.Empty);
                    // Polls up to 200 times at 10 ms each, about two seconds. Application.DoEvents
                    // pumps Windows Forms messages so the form's status-bar update can run on this
                    // thread.
                    for (int i = 0; i < 200 && s.StatusText != Exceptions.DaliOccupied; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }
                    Assert.Equal(Exceptions.DaliOccupied, s.StatusText);
                }

                release.Set();
                find.Join();
                // Neither ballast had a short address, so once released the find must still
                // program and return both.
                Assert.Equal(2, found.Count);
                Assert.False(s.Protocol.daliIsOccupied);
            }
        }

        /// <summary>
        /// Random addresses one apart, found in ascending order; short addresses already taken are skipped.
        /// </summary>
        [Fact]
        public void FindShortAddresses_CloseRandomAddresses_TakenAddressesSkipped()
        {
            using (StandIn s = standIn(new[] { 1, -1, -1, -1 }, "0x800000,0x100001,0x0FFFFF,0x100000"))
            {
                List<Ballast> found = s.Protocol.daliFindShortAddresses(pef, null);

                // Ballast 0 keeps its short address 1. The others are numbered in ascending random
                // address: 0x0FFFFF gets 0, 0x100000 gets 2 (1 is skipped), and 0x100001 gets 3,
                // although these neighbours differ only by one.
                Assert.Equal(new[] { 1, 3, 0, 2 }, s.Server.unit("00300").Ballasts.Select(b => b.ShortAddress));
                // The expected order follows short address, so ballast 0 at 0x800000 comes second.
                Assert.Equal(new[] { 0x0FFFFF, 0x800000, 0x100000, 0x100001 }, found.Select(b => b.longAddress));
            }
        }

        [Theory]
        [InlineData("", 0)]
        [InlineData("0,1,3", 2)]
        [InlineData("1,0,2,4", 3)]
        public void GetFreeDaliAddress_LowestNotTaken(string taken, int free)
        {
            // "1,0,2,4" gives 3, so list order does not matter and the lowest gap wins. An empty
            // list gives 0.
            List<Ballast> ballasts = taken.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(a => new Ballast(int.Parse(a))).ToList();
            Assert.Equal(free, UnitPEF150.getFreeDaliAddress(ballasts));
        }

        [Fact]
        public void GetFreeDaliAddress_AllTaken_Throws()
        {
            // With short addresses 0 to 63 all taken, no address is left.
            Assert.Throws<OverflowException>(() => UnitPEF150.getFreeDaliAddress(Enumerable.Range(0, 64).Select(a => new Ballast(a)).ToList()));
        }

        /// <summary>Two ballasts on one short address answer different groups: "!!", and the line is free again after.</summary>
        [Fact]
        public void Collision_RaisesConflict()
        {
            using (StandIn s = standIn(new[] { 3, 3 }))
            {
                // With groups 0 and 1, the two ballasts at short address 3 answer query C0 with 00
                // and 01. Differing answers make Dali.forward return "!!".
                s.Server.unit("00300").Ballasts[1].Groups = 1;

                Assert.Throws<ConflictOnDaliException>(() => s.Protocol.daliBallastGetGroups("00300", new Ballast(3)));
                Assert.False(s.Protocol.daliIsOccupied);
                // The switch that follows must not throw, which shows the line is usable again
                // after the conflict.
                s.Protocol.daliSwitchBallast("00300", LightLevel.Off, new Ballast(3));
            }
        }
    }
}
