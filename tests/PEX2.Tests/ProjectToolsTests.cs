/*
 * Tests the main window's project tools, then the address check and export on their own. Window
 * tests call FormMain's private menu handlers through Priv and use the prepare callback of Dialogs
 * to fill in and click the modal form that opens. Rule tests build FormAddressCheck, FormExport or
 * FormExport.exportLines directly on a Project put together by projectOf and unit, without a main
 * window. The panel and status properties read what the window shows at that moment, so they are
 * read after the call under test.
 */
using System;
using System.IO;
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
    /// Project panel, add unit, serial number, address check, export and about, as FormMain joins
    /// them, then the address check's and the export's rules.
    /// </summary>
    public class ProjectToolsTests : MainWindowTests
    {
        /// <summary>
        /// Re-read on each use, because the first control of panelUnit is replaced whenever another
        /// node or tab is selected.
        /// </summary>
        private Control panel { get { return Priv.get<Panel>(main, "panelUnit").Controls[0]; } }
        private ToolStripDropDownButton status { get { return Priv.get<ToolStripDropDownButton>(main, "statusDropDownToolStrip"); } }

        /// <summary>
        /// Sets the id, marks the unit active and gives the first channels the addresses in order.
        /// Later channels keep their defaults, and more addresses than channels throws on the array
        /// index.
        /// </summary>
        private static T unit<T>(T unit, string id, params int[] addresses) where T : UnitAbstract
        {
            unit.Id = id;
            unit.Active = true;
            for (int i = 0; i < addresses.Length; i++) unit.Channels[i].Address = addresses[i];
            return unit;
        }

        private static Project projectOf(params UnitAbstract[] units)
        {
            // Every project built here is named Hall. The export tests rely on this for the file
            // name Hall.txt and for the first exported line.
            Project p = new Project(true, null);
            p.projectName = "Hall";
            p.projectUnits.AddRange(units);
            return p;
        }

        [Fact]
        public void ProjectPanelEditsTheCurrentProjectAndOpensAnArchivedOne()
        {
            // Saves an archived project as stairs.pex into the scratch folder and makes that
            // folder the archive, loaded at start, so tree.Nodes[1].Nodes[0] is stairs.
            Project archived = projectOf(unit(new UnitPED(UnitTypeEnum.PED108), "00117"));
            archived.projectComments = "Second floor";
            using (StreamWriter writer = File.CreateText(Path.Combine(dir, "stairs.pex"))) Project.getXmlSerializer().Serialize(writer, archived);
            Settings.GetSettings().archiveDirectory = dir;
            Settings.GetSettings().loadArchiveOnStartup = true;
            start();

            main.selectTab(project);
            ControlProject current = Assert.IsType<ControlProject>(panel);
            // Typing in the comments box writes straight to the current project and flags it
            // changed. The flag is then cleared for the archived part of the test.
            current.txtComments.Text = "Ground floor";
            Assert.Equal("Ground floor", project.projectComments);
            Assert.True(project.projectChanged);
            project.projectChanged = false;

            typeof(FormMain).GetField("nodeRightClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(main, tree.Nodes[1].Nodes[0]);
            // Project info on an archived node shows the same ControlProject, but read-only and
            // with the archived comments. Its Open button then loads that project as the active
            // one.
            Priv.call(main, "projectInfoToolStripMenuItem_Click", null, EventArgs.Empty);
            ControlProject info = Assert.IsType<ControlProject>(panel);
            Assert.True(info.txtComments.ReadOnly);
            Assert.Equal("Second floor", info.txtComments.Text);

            info.btnOpen.PerformClick();
            Assert.Equal("stairs", project.projectName);
            Assert.True(project.projectActive);
            Assert.Equal("00117", project.projectUnits.Single().Id);
        }

        [Fact]
        public void AddUnitPutsTheChosenTypeInTheTreeWithItsPanel()
        {
            start();
            string[] offered = null;
            // The callback runs while the type dialog is modal. It records the listed types,
            // selects PER610 and clicks OK, and Dialogs then sets OK on the form as well.
            using (new Dialogs(DialogResult.OK, f =>
            {
                FormSelectUnitType select = (FormSelectUnitType)f;
                offered = select.lbTypes.Items.Cast<object>().Select(o => o.ToString()).ToArray();
                select.lbTypes.SelectedItem = UnitTypeEnum.PER610;
                select.btnOk.PerformClick();
            }))
                Priv.call(main, "addUnitToolStripMenuItem_Click", null, EventArgs.Empty);

            // The list offers every UnitTypeEnum name except PEW200 and PEE120, in enum order.
            Assert.Equal(Enum.GetNames(typeof(UnitTypeEnum)).Except(new[] { "PEW200", "PEE120" }), offered);
            UnitAbstract added = Assert.IsType<UnitPER610>(project.projectUnits.Single());
            Assert.Same(added, tree.SelectedNode.Tag);
            Assert.IsType<ControlPER610>(panel);
        }

        /// <summary>
        /// Each row gives the entered text, whether changeSerialNumber returns true, the id
        /// afterwards and the resource name of the refusal shown as the status tooltip. "1234" and
        /// "12a45" fail with IdMustBe5Chars; "00002" already belongs to the second unit, so it
        /// fails with IdInUse.
        /// </summary>
        [Theory]
        [InlineData("12345", true, "12345", null)]
        [InlineData("1234", false, "00001", "IdMustBe5Chars")]
        [InlineData("12a45", false, "00001", "IdMustBe5Chars")]
        [InlineData("00002", false, "00001", "IdInUse")]
        public void SerialNumberMustBeFiveDigitsNotInUse(string entered, bool changed, string id, string refusal)
        {
            start();
            UnitAbstract first = unit(new UnitPER610(), "00001");
            project.projectUnits.AddRange(new[] { first, unit(new UnitPER610(), "00002") });
            // The input box receives the entered text through valueStr before Dialogs closes it
            // with OK.
            using (new Dialogs(DialogResult.OK, f => ((FormInputBox)f).valueStr = entered))
                Assert.Equal(changed, Priv.call(main, "changeSerialNumber", first));

            Assert.Equal(id, first.Id);
            Assert.Equal(changed ? Default.IdChanged : Default.IdNotChanged, status.Text);
            if (refusal != null) Assert.Equal(Default.ResourceManager.GetString(refusal), status.ToolTipText);
        }

        [Fact]
        public void AddressCheckListsDuplicateAndOutOfRangeAndJumpsToTheUnit()
        {
            start();
            // PED202 00001 uses addresses 5 and 40, and PER610 00002 uses 5, 97 and 60 to 63.
            // Sorted by address, both 5s are marked used by 2 units, 40 is out of range for PED202
            // (limit 32), 60 to 63 are clean, and 97 is out of range for PER610 (limit 96).
            UnitAbstract relays = unit(new UnitPER610(), "00002", 5, 97, 60, 61, 62, 63);
            project.projectUnits.AddRange(new UnitAbstract[] { unit(new UnitPED(UnitTypeEnum.PED202), "00001", 5, 40), relays });
            // Reloads the tree so the units added straight into projectUnits get nodes that the
            // double-click can select.
            main.loadTreeList();
            Priv.call(main, "menuItemToolsAddressCheck_Click", null, EventArgs.Empty);
            // No Dialogs instance wraps this call, and the check is found among the main window's
            // owned forms, then closed at the end.
            FormAddressCheck check = main.OwnedForms.OfType<FormAddressCheck>().Single();

            ListViewItem[] items = check.lvAddresses.Items.Cast<ListViewItem>().ToArray();
            Assert.Equal(new[] { "5", "5", "40", "60", "61", "62", "63", "97" }, items.Select(i => i.Text));
            Assert.All(items.Take(2), i => Assert.Equal(string.Format(Default.AddressCheckUsedBy1, 2), i.SubItems[4].Text));
            Assert.Equal(string.Format(Default.AddressCheckOutOfRange1, 32), items[2].SubItems[4].Text);
            Assert.Equal("", items[3].SubItems[4].Text);
            Assert.Equal(string.Format(Default.AddressCheckOutOfRange1, 96), items[7].SubItems[4].Text);

            // Double-clicking the row for address 97 selects the PER610 node and shows its panel.
            items[7].Selected = true;
            Priv.call(check, "lvAddresses_DoubleClick", null, EventArgs.Empty);
            Assert.Same(relays, tree.SelectedNode.Tag);
            Assert.IsType<ControlPER610>(panel);
            check.Close();
        }

        [Theory]
        [InlineData(UnitTypeEnum.PED108, 32, false)]
        [InlineData(UnitTypeEnum.PED108, 33, true)]
        [InlineData(UnitTypeEnum.PEA208, 0, true)]
        [InlineData(UnitTypeEnum.PER610, 96, false)]
        [InlineData(UnitTypeEnum.PER610, 97, true)]
        [InlineData(UnitTypeEnum.PEF150, 96, false)]
        public void AddressCheckMarksAddressesOutsideTheTypesRange(UnitTypeEnum type, int address, bool outOfRange)
        {
            // Channels get distinct addresses counting from 10, so only channel 1's address can be
            // flagged. Its row is the one whose column 3 reads "1", and column 4 holds the flag.
            // For example, PED108 accepts 32 but not 33, PER610 and PEF150 accept 96, PER610
            // rejects 97, and PEA208 rejects 0.
            UnitAbstract u = type == UnitTypeEnum.PER610 ? new UnitPER610() : type == UnitTypeEnum.PEF150 ? new UnitPEF150()
                : type == UnitTypeEnum.PEA208 ? new UnitPEA() : (UnitAbstract)new UnitPED(type);
            for (int i = 0; i < u.Channels.Length; i++) u.Channels[i].Address = 10 + i;
            u.Channels[0].Address = address;

            using (FormAddressCheck check = new FormAddressCheck(projectOf(u), null))
            {
                ListViewItem first = check.lvAddresses.Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == "1");
                Assert.Equal(outOfRange ? string.Format(Default.AddressCheckOutOfRange1, UnitAbstract.maxAddress(type)) : "", first.SubItems[4].Text);
            }
        }

        [Fact]
        public void AddressCheckCountsChannelsOfAllUnitsButNotDisabledPef150Channels()
        {
            // The PEF150 gets addresses 1, 2 and 7, but its third channel (address 7) and channels
            // from index 3 to 14 are disabled. Only its addresses 1 and 2 appear, so 7 is listed
            // once, for the PED202. Address 8 is shared by the PED202 and the PED108, so both rows
            // show "used by 2", in project order.
            UnitPEF150 pef = unit(new UnitPEF150(), "00003", 1, 2, 7);
            pef.unitPEF150Channel[2].enabled = false;
            for (int i = 3; i < 15; i++) pef.unitPEF150Channel[i].enabled = false;
            Project p = projectOf(unit(new UnitPED(UnitTypeEnum.PED202), "00001", 7, 8), unit(new UnitPED(UnitTypeEnum.PED108), "00002", 8), pef);

            using (FormAddressCheck check = new FormAddressCheck(p, null))
            {
                var rows = check.lvAddresses.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text + " " + i.SubItems[4].Text);
                string twice = string.Format(Default.AddressCheckUsedBy1, 2);
                Assert.Equal(new[] { "1 PEF150 ", "2 PEF150 ", "7 PED202 ", "8 PED202 " + twice, "8 PED108 " + twice }, rows);
            }
        }

        [Fact]
        public void ExportWritesTheProjectUnitsAndReportsIt()
        {
            // The prepare callback clicks Export, which writes <projectName>.txt to exportPath.
            // Its lines are the project name, a unit line of type, id and label (the label
            // defaults to the id), and a channel line for the one channel with an address set:
            // number, address, empty name and function.
            Settings.GetSettings().exportPath = dir;
            start();
            project.projectUnits.Add(unit(new UnitPED(UnitTypeEnum.PED108), "00001", 5));
            using (new Dialogs(DialogResult.OK, f => ((FormExport)f).btnExport.PerformClick()))
                Priv.call(main, "menuItemExportProjectUnits_Click", null, EventArgs.Empty);

            string file = Path.Combine(dir, project.projectName + ".txt");
            Assert.Equal(new[] { project.projectName, "PED108\t00001\t00001", "\t1\t5\t\t" + Default.functionNoAction }, File.ReadAllLines(file));
            Assert.Equal(string.Format(Default.ExportDone1, Path.GetFileName(file)), status.Text);
        }

        [Fact]
        public void ExportIntoAFolderThatCannotBeWrittenAborts()
        {
            // A plain file where the export folder should be makes writing Hall.txt fail. export()
            // then sets Abort, an Error state, ExportFailed and a detail message that starts with
            // the target path.
            string notAFolder = Path.Combine(dir, "plain");
            File.WriteAllText(notAFolder, "");
            Settings.GetSettings().exportPath = notAFolder;
            using (FormExport export = new FormExport(projectOf()))
            {
                export.export();
                Assert.Equal(DialogResult.Abort, export.DialogResult);
                Assert.Equal(statusMessageType.Error, export.returnState);
                Assert.Equal(Exceptions.ExportFailed, export.returnMessage);
                Assert.StartsWith(Path.Combine(notAFolder, "Hall.txt"), export.returnMessageMore);
            }
        }

        [Fact]
        public void AboutShowsTheProgramVersion()
        {
            // The about box title carries the program name, and its version label carries the
            // assembly version.
            start();
            string shown = null;
            using (new Dialogs(DialogResult.OK, f => shown = f.Text + " " + ((FormAbout)f).lblVersion.Text))
                Priv.call(main, "menuItemHelpAbout_Click", null, EventArgs.Empty);
            Assert.Equal(string.Format(Default.AboutTitle1, "PEX2") + " " + string.Format(Default.AboutVersion1, typeof(FormMain).Assembly.GetName().Version), shown);
        }

        /// <summary>
        /// Each row lists the lines expected after the Hall name line. PER610 prints 90.5 s as
        /// 1:30,5 and unset times as 0,0, and lists all six channels even at address 0. PEF150
        /// lists only its enabled channels 1 and 5 (address 9), with no function column. An unknown
        /// PEE120 gives only its unit line.
        /// </summary>
        [Theory]
        [InlineData(UnitTypeEnum.PED202, "PED202\t00117\tHall", "\t1\t5\tLamp\tDimmer", "\t2\t6\t\tNo action")]
        [InlineData(UnitTypeEnum.PER610, "PER610\t00042\t00042", "\t1\t7\tGate\tRelay\t1:30,5", "\t2\t8\t\tNo action\t0,0",
            "\t3\t0\t\tNo action\t0,0", "\t4\t0\t\tNo action\t0,0", "\t5\t0\t\tNo action\t0,0", "\t6\t0\t\tNo action\t0,0")]
        [InlineData(UnitTypeEnum.PEF150, "PEF150\t00150\t00150", "\t1\t3\tDali", "\t5\t9\t")]
        [InlineData(UnitTypeEnum.PEE120, "PEE120\t00300\t00300")]
        public void ExportLinesOfEachUnitType(UnitTypeEnum type, params string[] expected)
        {
            UnitAbstract u;
            switch (type)
            {
                case UnitTypeEnum.PED202:
                    UnitPED ped = unit(new UnitPED(type), "00117", 5, 6);
                    ped.Label = "Hall";
                    ped.ChannelsDimmer[0].Name = "Lamp";
                    ped.ChannelsDimmer[0].channelFunction = DimmerChannelFunction.Dimmer;
                    u = ped;
                    break;
                case UnitTypeEnum.PER610:
                    UnitPER610 per = unit(new UnitPER610(), "00042", 7, 8);
                    per.ChannelsPer610[0].Name = "Gate";
                    per.ChannelsPer610[0].channelFunction = PERChannelFunction.Relay;
                    per.ChannelsPer610[0].time = TimeSpan.FromSeconds(90.5);
                    u = per;
                    break;
                case UnitTypeEnum.PEF150:
                    UnitPEF150 pef = unit(new UnitPEF150(), "00150", 3, 4, 5, 6, 9);
                    pef.unitPEF150Channel[0].Name = "Dali";
                    foreach (int i in new[] { 1, 2, 3, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 }) pef.unitPEF150Channel[i].enabled = false;
                    u = pef;
                    break;
                default:
                    // Any other type is built as UnitUnknown with TypeName PEE120, and no
                    // addresses are given.
                    u = unit(new UnitUnknown() { TypeName = "PEE120" }, "00300");
                    break;
            }
            Assert.Equal(new[] { "Hall" }.Concat(expected), FormExport.exportLines(projectOf(u)));
        }
    }
}
