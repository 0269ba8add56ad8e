/*
 * Runs Project.updateConnected and FormBusSynchronizer against a StandIn bus or plain unit lists.
 * The tests check which units end up in the project and in what order, which direction each pair
 * took, and what reached the bus. Calls that open modal forms are wrapped in a Dialogs block,
 * given the DialogResult to answer with and, where needed, code to run on each form. The
 * synchronizer's private grid, buttons and handlers are reached by name through Priv. Settings are
 * reset when the test instance is made and again on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Classes.Units;
using PEX2.Controls;
using PEX2.Forms;
using PEX2.Resources;
using Xunit;

namespace PEX2.Tests
{
    /// <summary>
    /// Synchronizing the bus with the project (Project.updateConnected shows FormBusSynchronizer),
    /// comparing a bus unit with its project unit, and the pairing rules they rest on.
    /// </summary>
    public class SynchronizationTests : IDisposable
    {
        /// <summary>
        /// A field initialiser, so each test starts from freshly reset settings.
        /// </summary>
        private readonly Settings settings = Priv.freshSettings();

        public void Dispose()
        {
            Priv.freshSettings();
        }

        private static UnitPED ped(string id, bool connected, string label = null)
        {
            // Firmware 2.0 PED202 units. The label stays at its default unless one is given, so
            // the label shows which side of a pair was kept.
            UnitPED unit = new UnitPED(UnitTypeEnum.PED202) { Id = id, Connected = connected, Firmware = "2.0" };
            if (label != null) unit.Label = label;
            return unit;
        }

        /// <summary>
        /// A user's mouse click in the middle of a cell of the synchronizer's grid (shown).
        /// </summary>
        private static void click(Form sync, int row, string column)
        {
            DataGridView grid = Priv.get<DataGridView>(sync, "gridUnits");
            // Row -1 gives the column header's rectangle, which is how click(form, -1, ...) hits a
            // header.
            System.Drawing.Rectangle cell = grid.GetCellDisplayRectangle(grid.Columns[column].Index, row, false);
            MouseEventArgs mouse = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
            // The protected handlers run in the order a real click raises them, at the cell's
            // middle, so hit-testing lands in that cell.
            foreach (string step in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                Priv.call(grid, step, mouse);
        }

        [Fact]
        public void ReloadWithSynchronizationAppliesEachRowAndExportsToTheBus()
        {
            using (StandIn bus = new StandIn())
            {
                settings.useSynchronization = true;
                settings.synchronizationDirectionDefault = synchronizationDirection.OverwriteFromBus;
                // Three project units share ids with the bus (00042, 00117, 00300). 00999 exists
                // only in the project, and the bus also holds 00450, which the project lacks.
                UnitPER610 gate = new UnitPER610 { Id = "00042", Firmware = "2.1", Label = "Gate" };
                UnitPED hall = ped("00117", false, "Hall");
                hall.Bank = 3;
                hall.ChannelsDimmer[1].Name = "Stairs";
                UnitPEF150 dali = new UnitPEF150 { Id = "00300", Firmware = "2.1" };
                UnitPED away = ped("00999", false);
                Project project = new Project(true, bus.StatusBar);
                project.projectUnits.AddRange(new UnitAbstract[] { gate, hall, dali, away });
                bus.Protocol.readAllUnits();
                List<UnitAbstract> found = bus.Protocol.connectedUnits.ToList();

                string listed = null, confirmation = null;
                using (new Dialogs(DialogResult.OK, form =>
                {
                    if (!(form is FormBusSynchronizer)) { confirmation = form.Text; return; }
                    DataGridView grid = Priv.get<DataGridView>(form, "gridUnits");
                    // Each row's id and channels cell are recorded. The three rows expected below
                    // show that only paired units are listed.
                    listed = string.Join("|", grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["gridColId"].Value + " " + r.Cells["gridColChannels"].Value));
                    click(form, -1, "gridColLabel");
                    // Every row is first set to keep project data. The clicks below then set 00117
                    // to export and 00042 to overwrite from the bus, leaving 00300 on keep.
                    Priv.get<Button>(form, "btnAllKeep").PerformClick();
                    // Rows are found by id after the header click rather than by a fixed index.
                    Func<string, int> row = id => grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["gridColId"].Value == id).Index;
                    click(form, row("00117"), "gridColExportToBus");
                    click(form, row("00042"), "gridColOverwriteFromBus");
                    // Execute opens a confirmation form. Its title is recorded and must be the
                    // Confirmation text.
                    using (new Dialogs(DialogResult.OK, f => { if (f != form) confirmation = f.Text; }))
                        Priv.get<Button>(form, "btnExecute").PerformClick();
                }))
                {
                    project.updateConnected(bus.Protocol.connectedUnits);
                }

                Assert.Equal(3, listed.Split('|').Length);
                // For 00117 the channels cell lists the project line, then the bus line, with
                // fields after semicolons, so the differing name Stairs appears only on the
                // project side.
                Assert.Contains("00117 " + Default.UnitProject + ";Stairs;" + Environment.NewLine + Default.UnitBus + ";;", listed);
                Assert.Equal(Default.Confirmation, confirmation);
                // Pairs stay where the project had them. 00042 becomes the bus object, while 00117
                // and 00300 keep the project objects. The bus-only 00450 comes next, then the
                // project-only 00999.
                Assert.Equal(new UnitAbstract[] { found[0], hall, dali, found[3], away }, project.projectUnits);
                // The bus object taken for 00042 still receives the project's label.
                Assert.Equal("Gate", found[0].Label);
                Assert.True(hall.Connected && dali.Connected && !away.Connected);
                // Only 00117 was exported: its bank 3 and channel name reached the server, while
                // 00300 and 00042 stay at bank 0.
                Assert.Equal(3, bus.Server.unit("00117").Bank);
                Assert.Equal("Stairs", bus.Server.unit("00117").Channels[1].Name);
                Assert.Equal(0, bus.Server.unit("00300").Bank + bus.Server.unit("00042").Bank);
            }
        }

        [Fact]
        public void CancelTakesTheDefaultDirectionAndWritesTheBusOnce()
        {
            using (StandIn bus = new StandIn("00117 PED202 2.0"))
            {
                settings.useSynchronization = true;
                settings.synchronizationDirectionDefault = synchronizationDirection.OverwriteUnitsOnBus;
                UnitPED inProject = ped("00117", false);
                inProject.ChannelsDimmer[0].Name = "Stage";
                Project project = new Project(true, bus.StatusBar);
                project.projectUnits.Add(inProject);
                bus.Protocol.readAllUnits();
                // Cancel discards the click on the grid, so the single pair takes the default
                // OverwriteUnitsOnBus.
                using (new Dialogs(DialogResult.Cancel, form =>
                {
                    click(form, 0, "gridColOverwriteFromBus");
                    Priv.get<Button>(form, "btnCancel").PerformClick();
                }))
                {
                    project.updateConnected(bus.Protocol.connectedUnits);
                }
                Assert.Equal(new UnitAbstract[] { inProject }, project.projectUnits);
                Assert.Equal(synchronizationDirection.OverwriteUnitsOnBus, inProject.syncDirection);
                Assert.Equal("Stage", bus.Server.unit("00117").Channels[0].Name);
                // Exactly one sent command ends with the channel name, so the unit is written to
                // the bus once.
                Assert.Single(bus.Monitor, m => m.LogEntryType == CommandType.sent && m.Value.EndsWith(";Stage"));
            }
        }

        [Fact]
        public void DecliningTheOverwriteWritesNothingAndKeepsTheDialogOpen()
        {
            settings.synchronizationDirectionDefault = synchronizationDirection.OverwriteUnitsOnBus;
            // One pair under the default OverwriteUnitsOnBus, so Execute asks for confirmation
            // before writing.
            using (FormBusSynchronizer sync = new FormBusSynchronizer(new List<UnitAbstract> { ped("00001", true) }, new List<UnitAbstract> { ped("00001", false) }, true))
            {
                sync.Show();
                // Cancel answers the confirmation. Exactly one form was answered, DialogResult
                // stays None so the synchronizer stays open, and no resultSet is made.
                using (Dialogs dialogs = new Dialogs(DialogResult.Cancel))
                {
                    Priv.get<Button>(sync, "btnExecute").PerformClick();
                    Assert.Equal(1, dialogs.Answered);
                }
                Assert.Equal(DialogResult.None, sync.DialogResult);
                Assert.Null(sync.resultSet);
            }
        }

        [Fact]
        public void CompareMarksTheDifferingValues()
        {
            UnitPER610 busGate = new UnitPER610 { Id = "00042", Firmware = "2.1", Bank = 1 };
            UnitPER610 projectGate = new UnitPER610 { Id = "00042", Firmware = "2.1", Bank = 2 };
            busGate.ChannelsPer610[0].time = TimeSpan.FromSeconds(5);
            UnitPEF150 busDali = new UnitPEF150 { Id = "00300", Firmware = "2.1" };
            UnitPEF150 projectDali = new UnitPEF150 { Id = "00300", Firmware = "2.1" };
            projectDali.unitPEF150Channel[14].buttonAssigned = Pef150button.button2;
            projectDali.unitPEF150Channel[2].shortFade = 2.5m;
            // The lists are passed in different orders, so pairing must go by id, not by position.
            FormBusSynchronizer sync = new FormBusSynchronizer(new List<UnitAbstract> { busGate, busDali }, new List<UnitAbstract> { projectDali, projectGate }, true);

            List<string> marked = new List<string>();
            List<int> rows = new List<int>();
            using (new Dialogs(DialogResult.OK, form =>
            {
                // Each double-click opens a compare form holding one grid. Its row count is kept,
                // and a row counts as marked only when cells 2 and 3 both carry COLOR_CHANGED.
                DataGridView grid = form.Controls.OfType<DataGridView>().Single();
                rows.Add(grid.Rows.Count);
                foreach (DataGridViewRow r in grid.Rows)
                    if (r.Cells[2].Style.BackColor == ControlUnitAbstract.COLOR_CHANGED && r.Cells[3].Style.BackColor == ControlUnitAbstract.COLOR_CHANGED)
                        marked.Add(form.Text + ": " + string.Join(" ", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value)));
            }))
            {
                // The header (row -1) opens nothing, which is why only two counts are expected.
                // Rows 0 and 1 open the comparisons for 00042 and 00300.
                Priv.call(sync, "gridUnits_CellDoubleClick", null, new DataGridViewCellEventArgs(0, -1));
                Priv.call(sync, "gridUnits_CellDoubleClick", null, new DataGridViewCellEventArgs(0, 0));
                Priv.call(sync, "gridUnits_CellDoubleClick", null, new DataGridViewCellEventArgs(0, 1));
            }
            sync.Dispose();

            string gate = string.Format(Default.CompareUnitsTitle1, "00042") + ": ";
            string dali = string.Format(Default.CompareUnitsTitle1, "00300") + ": ";
            // The expected counts are 8 + 6 * 5 = 38 for the PER610 and 8 + 15 * 10 = 158 for the
            // PEF150, growing with the channel count.
            Assert.Equal(new[] { 8 + 6 * 5, 8 + 15 * 10 }, rows);
            // Marked rows show bus value, then project value. Channels are numbered index + 1, and
            // the PEF150's bus short fade shows its default 5.0.
            Assert.Equal(new[] {
                gate + " " + Default.unitBank + " 1 2",
                gate + string.Format(Default.lblCaptionChannel1, 1) + " " + Default.time + " 5,0 0,0",
                dali + string.Format(Default.lblCaptionChannel1, 3) + " " + Default.channelShortFade + " " + 5.0m + " " + 2.5m,
                dali + string.Format(Default.lblCaptionChannel1, 15) + " " + Default.channelButton + " none button2" }, marked);
        }

        [Fact]
        public void SynchronizationOffMergesWithoutDialogAndSaysHow()
        {
            using (StandIn bus = new StandIn())
            {
                // With synchronization off no dialog opens. 00117 keeps the project object, the
                // bus units without a partner are appended after it, and the status bar reports
                // that the pairs kept project data.
                settings.useSynchronization = false;
                settings.synchronizationDirectionDefault = synchronizationDirection.keepProjectData;
                UnitPED hall = ped("00117", false, "Hall");
                Project project = new Project(true, bus.StatusBar);
                project.projectUnits.Add(hall);
                bus.Protocol.readAllUnits();
                List<UnitAbstract> found = bus.Protocol.connectedUnits.ToList();

                project.updateConnected(bus.Protocol.connectedUnits);

                Assert.Equal(new UnitAbstract[] { hall, found[0], found[2], found[3] }, project.projectUnits);
                Assert.True(hall.Connected);
                Assert.Equal(Default.SynchronizerAllPairedKeepProjects, bus.StatusText);
            }
        }

        [Theory]
        [InlineData(synchronizationDirection.OverwriteFromBus)]
        [InlineData(synchronizationDirection.keepProjectData)]
        [InlineData(synchronizationDirection.OverwriteUnitsOnBus)]
        public void PairsByIdAndLeavesTheOthersAfterThePairs(synchronizationDirection direction)
        {
            using (StandIn bus = new StandIn())
            {
                settings.synchronizationDirectionDefault = direction;
                UnitPED busPaired = ped("00117", true), busOnly = ped("00002", true), busTwin = ped("00117", true);
                UnitPED projectPaired = ped("00117", true, "Hall"), projectOnly = ped("00003", true);
                projectPaired.ChannelsDimmer[0].Name = "Stage";
                busPaired.Protocol = bus.Protocol;

                // Only the first bus unit with id 00117 is paired. busTwin stays unpaired like
                // busOnly, placed after the pair and before the project-only unit.
                List<UnitAbstract> all = new FormBusSynchronizer(new List<UnitAbstract> { busPaired, busOnly, busTwin }, new List<UnitAbstract> { projectOnly, projectPaired }, false).getAllUnits();

                // Only OverwriteFromBus keeps the bus object. The other directions keep the
                // project object.
                UnitAbstract chosen = direction == synchronizationDirection.OverwriteFromBus ? busPaired : projectPaired;
                Assert.Equal(new UnitAbstract[] { chosen, busOnly, busTwin, projectOnly }, all);
                Assert.Equal(direction, chosen.syncDirection);
                // Connected follows the bus: projectOnly was created connected but is expected to
                // end disconnected.
                Assert.True(chosen.Connected && busOnly.Connected && !projectOnly.Connected);
                Assert.Equal("Hall", chosen.Label);
                // Whichever object is kept, the label comes from the project and the protocol from
                // the bus unit.
                Assert.Same(busPaired.Protocol, chosen.Protocol);
                // Only OverwriteUnitsOnBus writes the project's channel name to the server during
                // getAllUnits.
                Assert.Equal(direction == synchronizationDirection.OverwriteUnitsOnBus ? "Stage" : "", bus.Server.unit("00117").Channels[0].Name);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void WithOneListEmptyTheOtherIsReturnedAndNothingIsReported(bool busEmpty)
        {
            UnitPED a = ped("00001", true), b = ped("00002", true);
            List<UnitAbstract> units = new List<UnitAbstract> { a, b };
            // With one list empty there is no pair, so the other list is returned as it is.
            FormBusSynchronizer sync = busEmpty
                ? new FormBusSynchronizer(new List<UnitAbstract>(), units, false)
                : new FormBusSynchronizer(units, new List<UnitAbstract>(), false);

            Assert.Equal(units, sync.getAllUnits());
            // Bus-side units stay connected, and project-only units are expected to end
            // disconnected.
            Assert.Equal(!busEmpty, a.Connected && b.Connected);
            // Nothing to report gives an empty string, not null.
            Assert.Equal(string.Empty, sync.getStatusInfo());
        }

        [Fact]
        public void SynchronizationOnWithoutPairsMergesWithoutAsking()
        {
            settings.useSynchronization = true;
            UnitPED onlyProject = ped("00001", false), onlyBus = ped("00002", true);
            // With no shared id, updateConnected merges without showing FormBusSynchronizer, so no
            // Dialogs block is needed. Bus units come before project-only ones.
            Project project = new Project(true, new StatusBarLine());
            project.projectUnits.Add(onlyProject);
            project.updateConnected(new List<UnitAbstract> { onlyBus });
            Assert.Equal(new UnitAbstract[] { onlyBus, onlyProject }, project.projectUnits);
        }
    }
}
