/*
 * Drives FormMain end to end through its private handlers, which Priv reaches by reflection, while
 * a Dialogs instance answers any message or input box that opens during a call. Each test inherits
 * MainWindowTests, so it starts from fresh settings in its own scratch folder. Most tests then
 * open a project from .zar lines written by file and act on the tree, the menus or the status
 * history. Handlers run synchronously on the test thread, so a Dialogs instance must exist before
 * the call that opens a dialog. Application.DoEvents lets queued tree and edit events finish
 * before the asserts read results.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Classes.Units;
using PEX2.Controls;
using PEX2.Resources;
using Xunit;

namespace PEX2.Tests
{
    /// <summary>
    /// Start, projects, archive and tree jobs of the main window, and the rules they rest on.
    /// </summary>
    public class ProgramTests : MainWindowTests
    {
        /// <summary>
        /// Each constant is one line of a .zar file. The tests below read ped202 back as unit
        /// 00117, with its first dimmer channel at address 5, and per610 as unit 00042.
        /// </summary>
        private const string ped202 = "00117PED202" + "8123" + "05310509912503" + "Hall                  " + "06300509912503" + "Stairs                ";
        private const string per610 = "00042PER610" + "9012" + "0760125" + "0" + "Gate                  ";

        /// <summary>
        /// Writes the lines in code page 1250 into the test's scratch folder and returns the full
        /// path, so the input files go away when Dispose deletes the folder.
        /// </summary>
        private string file(string name, params string[] lines)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllLines(path, lines, System.Text.Encoding.GetEncoding(1250));
            return path;
        }

        /// <summary>
        /// Starts the window, opens old.zar (both units), saves it as the named .pex project and
        /// opens that; returns the .pex path.
        /// </summary>
        private string startWithZarSavedAsPex(string name)
        {
            start();
            string pex = Path.Combine(dir, name);
            main.openProject(file("old.zar", ped202, per610));
            // Writes the project loaded from .zar with Project's own XML serializer, so the second
            // openProject reads a real .pex and the project takes that file's name.
            using (StreamWriter writer = File.CreateText(pex)) Project.getXmlSerializer().Serialize(writer, project);
            main.openProject(pex);
            return pex;
        }

        private TreeNode unitNode(UnitAbstract unit)
        {
            // Unit nodes sit under folder nodes below the project root tree.Nodes[0]. This
            // flattens the folders' children and matches by Tag reference, so First throws if the
            // unit has no node.
            return tree.Nodes[0].Nodes.Cast<TreeNode>().SelectMany(folder => folder.Nodes.Cast<TreeNode>()).First(n => n.Tag == unit);
        }

        /// <summary>
        /// Types a new label into the tree's edit box and ends the edit, as a user does.
        /// </summary>
        private string rename(UnitAbstract unit, string label)
        {
            TreeNode node = unitNode(unit);
            // Starting the edit makes the tree create its edit TextBox, and Single fails unless
            // exactly one exists. EndEdit(false) commits rather than cancels, and DoEvents lets
            // the label-edit handlers run before the unit's label is read back.
            node.BeginEdit();
            tree.Controls.OfType<TextBox>().Single().Text = label;
            node.EndEdit(false);
            Application.DoEvents();
            return unit.Label;
        }

        [Fact]
        public void StartLaysOutTheWindowAndKeepsSettings()
        {
            // Deletes settings.xml and clears the singleton again, so this start runs on untouched
            // defaults rather than the readBusOnStartup=false set by the base constructor.
            Priv.freshSettings();
            start();
            Assert.Equal(2, tree.Nodes.Count);
            Assert.Equal(Default.projectUntitled, tree.Nodes[0].Text);
            Assert.IsType<Archive>(tree.Nodes[1].Tag);
            Assert.IsType<ControlWelcome>(Priv.get<Panel>(main, "panelUnit").Controls[0]);
            Assert.True(Priv.get<MenuStrip>(main, "menuStrip").Visible && Priv.get<StatusStrip>(main, "statusStrip").Visible);

            // Toggles the monitor, then closes the window, which must write settings.xml.
            // Reloading without deleting that file proves showMonitor was stored, and the load
            // sets the status text to SettingsLoaded.
            Priv.call(main, "menuItemShowMonitor_Click", null, EventArgs.Empty);
            main.Close();
            Assert.True(File.Exists(Settings.getSettingsPath()));
            Assert.True(Priv.freshSettings(false).showMonitor);
            Assert.Equal(Default.SettingsLoaded, Settings.GetSettings().statusText);
        }

        [Fact]
        public void OpensZarAndPexProjectsAndRefusesOtherFiles()
        {
            start();
            // The project name is the file name without its extension: old.zar becomes old.
            main.openProject(file("old.zar", ped202, per610));
            Assert.Equal("old", project.projectName);
            Assert.Equal(new[] { "00042", "00117" }, project.projectUnits.Select(u => u.Id).OrderBy(i => i));

            string pex = Path.Combine(dir, "saved.pex");
            using (StreamWriter writer = File.CreateText(pex)) Project.getXmlSerializer().Serialize(writer, project);
            main.openProject(pex);
            Assert.Equal("saved", project.projectName);
            Assert.Equal(2, project.projectUnits.Count);

            // A .pex that is not project XML must raise exactly one message and leave the
            // previously loaded project, saved, in place.
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            {
                main.openProject(file("notes.pex", "not a project"));
                Assert.Equal(1, dialogs.Answered);
            }
            Assert.Equal("saved", project.projectName);
            // An upper-case .ZAR extension is still read as a .zar, and the project is replaced by
            // its single unit.
            using (new Dialogs(DialogResult.OK)) main.openProject(file("UPPER.ZAR", per610));
            Assert.Equal("00042", project.projectUnits.Single().Id);
        }

        [Fact]
        public void SavedProjectOpensAgainWithTheSameUnits()
        {
            using (StandIn bus = new StandIn(connect: false))
                saveOpenAndStartNew();
        }

        private void saveOpenAndStartNew()
        {
            string pex = startWithZarSavedAsPex("p.pex");
            // Changes a label and a PER610 channel time, then saves through the menu handler to
            // the opened .pex. Reopening checks that both survive, including the half second of
            // 90.5 s, and that the dimmer address 5 read from the .zar is still there.
            project.projectUnits.First(u => u.Id == "00117").Label = "Renamed";
            ((UnitPER610)project.projectUnits.First(u => u.Id == "00042")).ChannelsPer610[0].time = TimeSpan.FromSeconds(90.5);
            Priv.call(main, "menuItemFileSaveProject_Click", null, EventArgs.Empty);

            main.openProject(pex);
            Assert.Equal("Renamed", project.projectUnits.First(u => u.Id == "00117").Label);
            Assert.Equal(TimeSpan.FromSeconds(90.5), ((UnitPER610)project.projectUnits.First(u => u.Id == "00042")).ChannelsPer610[0].time);
            Assert.Equal(5, ((UnitPED)project.projectUnits.First(u => u.Id == "00117")).ChannelsDimmer[0].Address);

            // A new project is filled from the bus.
            Priv.call(main, "PortConnect_Click", null, EventArgs.Empty);
            Priv.call(main, "menuItemFileNewProject_Click", null, EventArgs.Empty);
            // New Project starts a read on the busReloading thread. The loop pumps messages until
            // that thread ends, so any UI updates it posts can run before the asserts.
            System.Threading.Thread reload = Priv.get<System.Threading.Thread>(main, "busReloading");
            while (reload.IsAlive) Application.DoEvents();
            Priv.call(main, "PortConnect_Click", null, EventArgs.Empty);
            Assert.Equal(Default.projectUntitled, project.projectName);
            // After the read, the untitled project holds four units whose sorted ids are 00042,
            // 00117, 00300 and 00450.
            Assert.Equal(new[] { "00042", "00117", "00300", "00450" }, project.projectUnits.Select(u => u.Id).OrderBy(i => i));
        }

        [Fact]
        public void AProjectStaysOpenWithItsUnitsWhenItCannotBeClosed()
        {
            string pex = startWithZarSavedAsPex("kept.pex");
            Project kept = project;

            // A unit panel whose edit the user does not leave.
            Settings.GetSettings().saveUnitOnLeave = yesNoAsk.ask;
            // Opens unit 00117's panel and changes its bank spinner, so leaving the panel with
            // saveUnitOnLeave=ask raises a question. Clearing projectChanged means only that
            // pending unit edit can hold the close.
            main.selectTabAndNode(kept.projectUnits.First(u => u.Id == "00117"));
            Priv.get<TopDefault>(Priv.get<Panel>(main, "panelUnit").Controls[0], "topDefault").updwnBank.Value = 5;
            kept.projectChanged = false;
            // Cancelling the question must abandon New Project, keeping the same Project instance
            // and both its units.
            using (Dialogs dialogs = new Dialogs(DialogResult.Cancel))
                Priv.call(main, "menuItemFileNewProject_Click", null, EventArgs.Empty);
            Assert.Same(kept, project);
            Assert.Equal(2, kept.projectUnits.Count);

            // Changes the user wants saved, into a folder that is gone.
            Settings.GetSettings().saveUnitOnLeave = yesNoAsk.no;
            // Points the save path into a folder that does not exist. Answering Yes to saving
            // leaves the same project open and still marked changed.
            kept.Path = Path.Combine(dir, "gone", "kept.pex");
            kept.projectChanged = true;
            using (Dialogs dialogs = new Dialogs(DialogResult.Yes))
                Priv.call(main, "menuItemFileNewProject_Click", null, EventArgs.Empty);
            Assert.Same(kept, project);
            Assert.True(kept.projectChanged);
        }

        [Fact]
        public void ArchiveListsItsProjectsAndOpensOne()
        {
            // The archive root lists each project file in archiveDirectory by its name without
            // extension, here first then second.
            Settings.GetSettings().archiveDirectory = dir;
            file("first.zar", ped202);
            file("second.zar", per610);
            start();
            TreeNode archive = tree.Nodes[1];
            Assert.Equal(new[] { "first", "second" }, archive.Nodes.Cast<TreeNode>().Select(n => n.Text));

            // nodeRightClicked is the node that context-menu commands act on, and setting it
            // replaces a right click. openProjectFromTree then loads that archived file as the
            // active project.
            typeof(FormMain).GetField("nodeRightClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(main, archive.Nodes[0]);
            Priv.call(main, "openProjectFromTree", null, EventArgs.Empty);
            Assert.Equal("first", project.projectName);
            Assert.True(project.projectActive);
            Assert.Equal("00117", project.projectUnits.Single().Id);
        }

        [Fact]
        public void UnitsAreRenamedInPlaceAndDeletedUnlessConnected()
        {
            start();
            main.openProject(file("old.zar", ped202, per610));
            UnitAbstract unit = project.projectUnits.First(u => u.Id == "00117");
            TreeNode node = unitNode(unit);

            // A one-character label and a 21-character label are both refused, so the label stays
            // at its default, the id 00117. "Hall dimmer", 11 characters, is accepted.
            foreach (string refused in new[] { "A", new string('x', 21) })
                Assert.Equal("00117", rename(unit, refused));
            Assert.Equal("Hall dimmer", rename(unit, "Hall dimmer"));

            // While the unit is Connected, Delete on its selected node only shows a message,
            // answered OK, and the unit stays. Once disconnected, exactly one confirmation is
            // answered Yes and the unit is removed.
            unit.Connected = true;
            tree.SelectedNode = unitNode(unit);
            using (new Dialogs(DialogResult.OK))
                Priv.call(main, "treeViewMain_KeyUp", tree, new KeyEventArgs(Keys.Delete));
            Assert.Contains(unit, project.projectUnits);

            unit.Connected = false;
            using (Dialogs dialogs = new Dialogs(DialogResult.Yes))
            {
                Priv.call(main, "treeViewMain_KeyUp", tree, new KeyEventArgs(Keys.Delete));
                Assert.Equal(1, dialogs.Answered);
            }
            Assert.DoesNotContain(unit, project.projectUnits);

            // The status history drop-down keeps an entry for the earlier rename, formatted with
            // the id and the new label.
            ToolStripDropDownButton history = Priv.get<ToolStripDropDownButton>(main, "statusDropDownToolStrip");
            Assert.Contains(history.DropDown.Items.Cast<ToolStripItem>(), i => i.Text == string.Format(Default.LabelChanged2, "00117", "Hall dimmer"));
        }
    }
}
