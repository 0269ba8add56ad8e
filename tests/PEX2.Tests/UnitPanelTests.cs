/*
 * Drives the main form's unit panels through a whole user session against a StandIn built from a
 * bus text, checking what each panel shows, what reaches the project units and what reaches
 * StandIn.Server. Each test calls start, which creates the StandIn and then the form, so the form
 * reads the units from that bus text. The helpers then reach private members through Priv and
 * reflection: the current panel, its top and bottom bars, grids, dimmer channels and tree nodes.
 * open calls selectTab and casts the panel, so a panel of the wrong type fails the test. The
 * constructor and Dispose bracket every test with fresh settings and a Windows Forms
 * synchronization context, so posted online callbacks can run on the test thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Classes.Units;
using PEX2.Controls;
using PEX2.Resources;
using Xunit;

namespace PEX2.Tests
{
    /// <summary>
    /// The unit panels as FormMain.selectTab opens them, on units FormMain read at start from the
    /// bus stand-in, and the rules they rest on.
    /// </summary>
    public class UnitPanelTests : IDisposable
    {
        /// <summary>
        /// Six units as id, type and firmware: one PER610, two PED202, one PEF150, and two types
        /// that open ControlUnknown.
        /// </summary>
        private const string bus = "00042 PER610 2.1\n00117 PED202 2.0\n00118 PED202 2.0\n00300 PEF150 2.1\n00450 PEW200 1.0\n00470 PEX999 1.0";
        /// <summary>
        /// A field initializer runs before the constructor body, so this keeps the context that was
        /// current before the test replaced it, and Dispose puts it back.
        /// </summary>
        private readonly SynchronizationContext context = SynchronizationContext.Current;
        private StandIn standIn;
        private FormMain main;

        public UnitPanelTests()
        {
            // Called again at the end of Dispose, so settings changed by a test's start callback
            // do not carry into the next test.
            Priv.freshSettings();
            // The UI thread's context, as Application.Run gives the program: the online ticks come back on it.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        public void Dispose()
        {
            if (main != null)
            {
                // The form's protocol port is disconnected before the form is disposed, then the
                // StandIn is disposed after it.
                Priv.get<ProtocolAbstract>(main, "protocol").disconnectPort();
                main.Dispose();
            }
            if (standIn != null) standIn.Dispose();
            Priv.freshSettings();
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>
        /// FormMain started on the stand-in, which it reads at start.
        /// </summary>
        private void start(string busText = bus, Action<Settings> set = null)
        {
            // connect: false is passed here, and the form, created below, is what reads the units
            // at start.
            standIn = new StandIn(busText, connect: false);
            Settings s = Settings.GetSettings();
            // Set before the optional callback, so a test that passes its own saveUnitOnLeave,
            // such as the leave test, overrides this no.
            s.saveUnitOnLeave = yesNoAsk.no;
            if (set != null) set(s);
            main = new FormMain(string.Empty);
            main.Show();
            // Lets the messages queued by Show run before the test touches the form.
            Application.DoEvents();
        }

        /// <summary>
        /// Looks units up by id in the live project; First throws if no unit has that id.
        /// </summary>
        private UnitAbstract unit(string id) { return Priv.get<Project>(main, "project").projectUnits.First(u => u.Id == id); }
        /// <summary>
        /// The open unit panel is taken as the first control inside panelUnit.
        /// </summary>
        private Control panel { get { return Priv.get<Panel>(main, "panelUnit").Controls[0]; } }
        private TopDefault top { get { return Priv.get<TopDefault>(panel, "topDefault"); } }
        private BottomDefault bottom { get { return Priv.get<BottomDefault>(panel, "bottomDefault"); } }
        private DataGridView grid(string name = "grid") { return Priv.get<DataGridView>(panel, name); }

        /// <summary>
        /// The cast is the check on panel type: an unexpected panel class throws
        /// InvalidCastException.
        /// </summary>
        private T open<T>(string id) where T : Control
        {
            main.selectTab(unit(id));
            return (T)panel;
        }

        private ControlDimmerChannel channel(int n)
        {
            // Every control in panelMid is cast to ControlDimmerChannel, and the channel is chosen
            // by ChannelNum, not by position.
            return Priv.get<Panel>(panel, "panelMid").Controls.Cast<ControlDimmerChannel>().First(c => c.channel.ChannelNum == n);
        }

        private TreeNode node(object tag)
        {
            // Declared as null first so the lambda can call itself when it descends into child
            // nodes.
            Func<TreeNodeCollection, TreeNode> find = null;
            // Depth-first search comparing Tag by reference; Select is lazy, so FirstOrDefault
            // stops at the first hit, and null comes back when no node carries the tag.
            find = nodes => nodes.Cast<TreeNode>().Select(n => n.Tag == tag ? n : find(n.Nodes)).FirstOrDefault(n => n != null);
            return find(Priv.get<TreeView>(main, "treeViewMain").Nodes);
        }

        private void rightClick(object tag)
        {
            // The copy and paste menu handlers called later act on this private field, so setting
            // it stands in for the right-click that picks their target.
            typeof(FormMain).GetField("nodeRightClicked", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, node(tag));
        }

        [Fact]
        public void EachUnitTypeOpensItsPanelWithItsValues()
        {
            start();
            open<ControlPER610>("00042");
            // The PER610 panel shows one row per channel; the third row's address is 3 under the
            // default addressing.
            Assert.Equal(6, grid().RowCount);
            Assert.Equal("3", grid().Rows[2].Cells["gridColAddress"].Value.ToString());
            Assert.Equal(unit("00042").getCaption(), Priv.get<Label>(top, "lblCaption").Text);

            open<ControlDimmer>("00117");
            Assert.Equal(8, channel(1).Address);
            Assert.Contains("2.0", Priv.get<Label>(top, "lblFirmware").Text);

            open<ControlPEF150>("00300");
            Assert.Equal(15, grid("gridPEFChannels").RowCount);

            // Both PEW200 and PEX999 open ControlUnknown, whose info label names the unit type.
            Assert.Contains("PEW200", Priv.get<Label>(open<ControlUnknown>("00450"), "lblInfo").Text);
            Assert.Contains("PEX999", Priv.get<Label>(open<ControlUnknown>("00470"), "lblInfo").Text);
        }

        [Fact]
        public void EditsAreMarkedAndWrongValuesAreNotTaken()
        {
            start();
            open<ControlPER610>("00042");
            top.updwnBank.Value = 4;
            foreach (int row in new[] { 0, 1 })
            {
                // As a user: a click on the cell opens its list on the cell's function, the user
                // picks a function by the name it shows, then clicks the label cell.
                grid().CurrentCell = grid().Rows[row].Cells["gridColFunction"];
                // The function column edits through a ComboBox, which exists only while the cell
                // is current.
                ComboBox list = (ComboBox)grid().EditingControl;
                Assert.Equal(Default.functionNoAction, list.Text);
                list.SelectedIndex = list.FindStringExact(Default.functionDelayedOn);
                // Moving to the label cell ends the edit, which commits the picked function to the
                // cell.
                grid().CurrentCell = grid().Rows[row].Cells["gridColLabel"];
            }
            Assert.Equal(Default.functionDelayedOn, grid().Rows[0].Cells["gridColFunction"].FormattedValue);
            // Once DelayedOn is picked, the time cell must be editable.
            Assert.False(grid().Rows[0].Cells["gridColTime"].ReadOnly);
            // The decimal comma is part of the input; the save below expects it to read as 2.5
            // seconds.
            grid().Rows[0].Cells["gridColTime"].Value = "2,5";
            // Text that is not a time leaves an error on the cell, and after the save row 1's time
            // is still zero.
            grid().Rows[1].Cells["gridColTime"].Value = "soon";
            Assert.Equal(ControlUnitAbstract.COLOR_CHANGED, top.updwnBank.BackColor);
            Assert.NotEmpty(grid().Rows[1].Cells["gridColTime"].ErrorText);
            Assert.True(((ControlUnitAbstract)panel).wasChanged());

            bottom.btnSave.PerformClick();
            UnitPER610 per = (UnitPER610)unit("00042");
            Assert.Equal(4, per.Bank);
            Assert.Equal(PERChannelFunction.DelayedOn, per.ChannelsPer610[0].channelFunction);
            Assert.Equal(TimeSpan.FromSeconds(2.5), per.ChannelsPer610[0].time);
            Assert.Equal(TimeSpan.Zero, per.ChannelsPer610[1].time);
            // The server holds the time in tenths of a second: 2.5 s is saved as 25.
            Assert.Equal(25, standIn.Server.unit("00042").Channels[0].Time);
            Assert.False(((ControlUnitAbstract)panel).wasChanged());
        }

        [Fact]
        public void AFunctionTheUnitLacksStaysWhenLeftAndGivesWayToAChosenOne()
        {
            // Firmware 1.05 on a single PER610; RunDc is set straight on the unit, outside the
            // panel.
            start("00043 PER610 1.05");
            ((UnitPER610)unit("00043")).ChannelsPer610[0].channelFunction = PERChannelFunction.RunDc;
            open<ControlPER610>("00043");
            DataGridViewCell function = grid().Rows[0].Cells["gridColFunction"];
            DataGridViewCell label = grid().Rows[0].Cells["gridColLabel"];
            // Entering the function cell and leaving it with no pick must keep RunDc, even though
            // the list opened on it.
            grid().CurrentCell = function;
            grid().CurrentCell = label;
            Assert.Equal((int)PERChannelFunction.RunDc, function.Value);

            // The second pass does pick a function, and Relay must replace RunDc both in the cell
            // and on the server.
            grid().CurrentCell = label;
            grid().CurrentCell = function;
            ComboBox list = (ComboBox)grid().EditingControl;
            list.SelectedIndex = list.FindStringExact(Default.functionRelay);
            grid().CurrentCell = label;
            bottom.btnSave.PerformClick();
            Assert.Equal((int)PERChannelFunction.Relay, standIn.Server.unit("00043").Channels[0].Function);
        }

        [Fact]
        public void SaveWritesAConnectedUnitAndReloadReadsItBackAndADisconnectedOneStaysInTheProject()
        {
            start();
            open<ControlDimmer>("00117");
            top.updwnBank.Value = 3;
            channel(0).Label = "Hall";
            // The unit is connected, so Save writes the bank and the channel name to the server.
            bottom.btnSave.PerformClick();
            Assert.Equal(3, standIn.Server.unit("00117").Bank);
            Assert.Equal("Hall", standIn.Server.unit("00117").Channels[0].Name);

            // The name is changed on the server only, so Reload must read it back into both the
            // panel and the project unit.
            standIn.Server.unit("00117").Channels[0].Name = "Stairs";
            bottom.btnReload.PerformClick();
            Assert.Equal("Stairs", channel(0).Label);
            Assert.Equal("Stairs", ((UnitPED)unit("00117")).ChannelsDimmer[0].Name);

            // A disconnected unit turns Save into SaveToProject: the bank goes into the project,
            // and the server keeps 0.
            unit("00118").Connected = false;
            open<ControlDimmer>("00118");
            Assert.Equal(Default.SaveToProject, bottom.btnSave.Text);
            top.updwnBank.Value = 5;
            bottom.btnSave.PerformClick();
            Assert.Equal(5, unit("00118").Bank);
            Assert.Equal(0, standIn.Server.unit("00118").Bank);
        }

        [Fact]
        public void ShortFadesWithTenthsAreSavedBack()
        {
            start();
            ((UnitPED)unit("00117")).ChannelsDimmer[0].shortFade = 2.5M;
            open<ControlDimmer>("00117");
            // Short fades with tenths, 2.5 set on the unit and 1,5 typed into the panel, must
            // reach the server as 25 and 15 without raising any dialog.
            Priv.get<TextBox>(channel(1), "tbShortFade").Text = "1,5";
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            {
                bottom.btnSave.PerformClick();
                Assert.Equal(0, dialogs.Answered);
            }
            Assert.Equal(25, standIn.Server.unit("00117").Channels[0].ShortFade);
            Assert.Equal(15, standIn.Server.unit("00117").Channels[1].ShortFade);
        }

        [Fact]
        public void AnInvalidChannelBlocksTheUpload()
        {
            start();
            open<ControlDimmer>("00117");
            // Address 40 is out of range for this dimmer; the channel's ErrorProvider flags the
            // address box right away.
            channel(0).Address = 40;
            Assert.NotEmpty(Priv.get<ErrorProvider>(channel(0), "errorProvider1").GetError(channel(0).mtbAddress));
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            {
                // Save refuses the upload with a dialog and records the formatted message, for
                // channel 1 and address 40, on the unit, while the server keeps address 7.
                bottom.btnSave.PerformClick();
                Assert.Equal(Exceptions.UnitNotUploadedValuesAreInvalid, dialogs.LastText);
            }
            Assert.Contains(string.Format(Exceptions.AddressOutOfRangeDimmer2, 1, 40), unit("00117").errorMessage);
            Assert.Equal(7, standIn.Server.unit("00117").Channels[0].Address);
        }

        [Theory]
        [InlineData("00042", new[] { 7, 8, 9, 10, 11, 12 })]
        [InlineData("00117", new[] { 3, 4 })]
        public void CueAddressingRenumbersTheChannelsFromTheDeviceAddress(string id, int[] addresses)
        {
            // Cue addressing: channel addresses follow from the device address and the channel
            // count, e.g. address 1 gives 1*6+1 to 1*6+6, that is 7 to 12, for the six PER610
            // channels, and 1*2+1 to 1*2+2, that is 3 and 4, for the two PED202 channels.
            start(set: s => s.addressType = addressType.Cue);
            open<Control>(id);
            // Going through 0 first makes the change to 1 a real value change, so the ValueChanged
            // handling runs even if the field already showed 1.
            top.updwnDeviceAddress.Value = 0;
            top.updwnDeviceAddress.Value = 1;
            bottom.btnSave.PerformClick();
            Assert.Equal(addresses, unit(id).Channels.Select(c => c.Address));
            Assert.Equal(addresses, standIn.Server.unit(id).Channels.Select(c => c.Address));
            Assert.Equal(1, standIn.Server.unit(id).DeviceAddress);

            // Reopening must show the saved device address and addresses, with the panel not
            // marked as changed.
            open<Control>(id);
            Assert.Equal(1, top.DeviceAddress);
            Assert.False(((ControlUnitAbstract)panel).wasChanged());
            // Dimmers show addresses on channel controls; PER610 and PEF150 show them in grids
            // with different names.
            if (panel is ControlDimmer) Assert.Equal(addresses, new[] { channel(0).Address, channel(1).Address });
            else Assert.Equal(addresses, grid(panel is ControlPER610 ? "grid" : "gridPEFChannels").Rows.Cast<DataGridViewRow>().Select(r => (int)r.Cells["gridColAddress"].Value));
        }

        [Fact]
        public void APef150WithItsChannelsOffOpensAndCountsItsButtonsInTheCueRange()
        {
            start(set: s => s.addressType = addressType.Cue);
            // Every PEF150 channel is disabled before the panel opens; the device address limit is
            // then 15.
            foreach (UnitPEF150Channel c in ((UnitPEF150)unit("00300")).unitPEF150Channel) c.enabled = false;
            open<ControlPEF150>("00300");
            Assert.Equal(15, top.updwnDeviceAddress.Maximum);

            // Enabling one channel lowers the limit to 9; device address 9 must give the first
            // channel address 28 on the server.
            grid("gridPEFChannels").Rows[0].Cells["gridColEnabled"].Value = true;
            Assert.Equal(9, top.updwnDeviceAddress.Maximum);
            top.updwnDeviceAddress.Value = 9;
            bottom.btnSave.PerformClick();
            Assert.Equal(28, standIn.Server.unit("00300").Channels[0].Address);
        }

        [Theory]
        [InlineData("2.1", true)]
        [InlineData("1.08", false)]
        public void APef150ButtonDrivesTheChannelChosenWhereTheFirmwareAllows(string firmware, bool choice)
        {
            // Firmware 2.1 lets button 1 be assigned to a chosen channel; with 1.08 the list is
            // disabled, and the test ends after checking its text.
            start("00300 PEF150 " + firmware);
            open<ControlPEF150>("00300");
            ControlPefChannel button1 = Priv.get<Panel>(panel, "panelPEDChannels").Controls.Cast<ControlPefChannel>().First(c => Priv.get<Pef150button>(c, "button") == Pef150button.button1);
            ComboBox choose = Priv.get<ComboBox>(button1, "cmbButtonChannel");
            Assert.Equal(choice, choose.Enabled);
            Assert.Equal("[01]: " + Default.Empty, choose.Text);
            if (!choice) return;

            // Picking index 4 assigns button 1 to channel 4, which the server stores as Button 1
            // on Channels[4].
            choose.SelectedIndex = 4;
            Assert.True(button1.wasChanged);
            bottom.btnSave.PerformClick();
            Assert.Equal(4, ((UnitPEF150)unit("00300")).buttonAssignedTo(Pef150button.button1).ChannelNum);
            Assert.Equal(1, standIn.Server.unit("00300").Channels[4].Button);
        }

        [Theory]
        [InlineData(yesNoAsk.yes, 5)]
        [InlineData(yesNoAsk.no, 0)]
        public void LeavingAnEditedUnitSavesItAsSaveUnitOnLeaveSays(yesNoAsk saveUnitOnLeave, int bank)
        {
            start(set: s => s.saveUnitOnLeave = saveUnitOnLeave);
            // With yes, the edited bank is saved to 00117 on leaving; with no, it stays 0. Either
            // way the panel moves on to 00118.
            main.selectTabAndNode(unit("00117"));
            top.updwnBank.Value = 5;
            main.selectTabAndNode(unit("00118"));
            Assert.Same(unit("00118"), ((ControlUnitAbstract)panel).unit);
            Assert.Equal(bank, unit("00117").Bank);
        }

        [Fact]
        public void CopiedUnitsArePastedOverAsNewAndByDragging()
        {
            // A unique temp directory serves as the archive, with one saved project that holds
            // 00077 and 00117, and it is deleted in finally.
            string archive = Path.Combine(Path.GetTempPath(), "pex2-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(archive);
            try
            {
                Project old = new Project(false, new StatusBarLine()) { projectName = "old" };
                old.addUnitOfType(u => { }, UnitTypeEnum.PER610);
                old.projectUnits[0].Id = "00077";
                ((UnitPER610)old.projectUnits[0]).ChannelsPer610[2].Name = "Gate";
                old.addUnitOfType(u => { }, UnitTypeEnum.PED202);
                old.projectUnits[1].Id = "00117";
                ((UnitPED)old.projectUnits[1]).ChannelsDimmer[1].Name = "Archived";
                using (StreamWriter w = File.CreateText(Path.Combine(archive, "old.pex"))) Project.getXmlSerializer().Serialize(w, old);
                start(set: s => s.archiveDirectory = archive);
                // The archive read at start, whose first project is the one serialized above.
                Project archived = Priv.get<Archive>(main, "archive").projects[0];

                ((UnitPED)unit("00117")).ChannelsDimmer[0].Name = "Hall";
                // The copy from 00117 and paste onto 00118 must show the copied label on 00118's
                // panel.
                rightClick(unit("00117"));
                Priv.call(main, "copyUnitToolStripMenuItem_Click", null, EventArgs.Empty);
                rightClick(unit("00118"));
                Priv.call(main, "pasteUnitToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Same(unit("00118"), ((ControlUnitAbstract)panel).unit);
                Assert.Equal("Hall", channel(0).Label);
                ((UnitPED)unit("00117")).ChannelsDimmer[0].channelFunction = DimmerChannelFunction.ThreeButton; // the clipboard holds 00117 itself; no PED202 firmware has this function
                using (Dialogs dialogs = new Dialogs(DialogResult.OK))
                {
                    // A second paste, now carrying a function no PED202 firmware has, must end in
                    // the Error dialog.
                    Priv.call(main, "pasteUnitToolStripMenuItem_Click", null, EventArgs.Empty);
                    Assert.Equal(Exceptions.Error, dialogs.LastText);
                }

                rightClick(archived.projectUnits.First(u => u.Id == "00077"));
                Priv.call(main, "copyUnitToolStripMenuItem_Click", null, EventArgs.Empty);
                // Paste as new on the project node adds archived 00077 to the project and opens it
                // with its Gate label.
                rightClick(Priv.get<Project>(main, "project"));
                Priv.call(main, "pasteAsNewToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Same(unit("00077"), ((ControlUnitAbstract)panel).unit);
                Assert.Equal("Gate", grid().Rows[2].Cells["gridColLabel"].Value);

                TreeView tree = Priv.get<TreeView>(main, "treeViewMain");
                TreeNode target = node(unit("00042"));
                // DragEventArgs takes screen coordinates, so a point 2 px inside 00042's node is
                // converted from tree coordinates.
                System.Drawing.Point at = tree.PointToScreen(new System.Drawing.Point(target.Bounds.X + 2, target.Bounds.Y + 2));
                DataObject data = new DataObject(node(archived.projectUnits.First(u => u.Id == "00117")));
                // Dropping archived 00117's node onto 00042 must open the project's 00117 with the
                // archived channel name.
                Priv.call(main, "treeViewMain_DragDrop", tree, new DragEventArgs(data, 0, at.X, at.Y, DragDropEffects.All, DragDropEffects.Link));
                Assert.Same(unit("00117"), ((ControlUnitAbstract)panel).unit);
                Assert.Equal("Archived", channel(1).Label);
            }
            finally
            {
                Directory.Delete(archive, true);
            }
        }

        [Fact]
        public void OnlineModeTogglesRelaysAndSetsDimmerLevelsAndShowsTheLiveValues()
        {
            // sendAlive and a 50 ms timer repeat keep online ticks coming, and they are posted
            // back through the context set in the constructor.
            start(set: s => { s.sendAlive = true; s.protocolTimerRepeat = 50; });
            open<ControlPER610>("00042");
            Priv.get<CheckBox>(panel, "cbOnline").Checked = true;
            Assert.True(grid().Columns["gridColState"].Visible);
            grid().CurrentCell = grid().Rows[0].Cells["gridColState"]; // passing over a state cell leaves its output alone
            grid().CurrentCell = grid().Rows[1].Cells["gridColLabel"];
            // The validation handler is called straight for row 1's state cell, which must switch
            // that relay on the server.
            Priv.call(panel, "grid_CellValidated", grid(), new DataGridViewCellEventArgs(grid().Columns["gridColState"].Index, 1));
            Assert.Equal(1, standIn.Server.unit("00042").Channels[1].Output);
            // A change made on the server side must show up in the grid through the online ticks,
            // hence the wait.
            standIn.Server.unit("00042").Channels[3].Output = 1;
            waitFor(() => Equals(grid().Rows[3].Cells["gridColState"].Value, true));
            Assert.Equal(true, grid().Rows[1].Cells["gridColState"].Value);
            Assert.Equal(0, standIn.Server.unit("00042").Channels[0].Output);

            open<ControlDimmer>("00117");
            Priv.get<CheckBox>(channel(0), "cbOnline").Checked = true;
            Priv.get<TrackBar>(channel(0), "tbarMax").Value = 40;
            // Setting Value does not raise Scroll, so the handler is called straight to send level
            // 40.
            Priv.call(channel(0), "tbarMax_Scroll", null, EventArgs.Empty);
            Assert.Equal(40, standIn.Server.unit("00117").Channels[0].Output);
            waitFor(() => Priv.get<CheckBox>(channel(0), "cbOnline").Text == string.Format(Default.OnlineValue1, 40));
        }

        /// <summary>
        /// Pumps messages every 10 ms for up to 5 s so posted callbacks can run; the last check
        /// makes a timeout fail the test.
        /// </summary>
        private static void waitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(condition());
        }
    }
}
