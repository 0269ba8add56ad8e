/*
 * Main window of a desktop tool that reads units from a bus through a serial or IP protocol, shows
 * the current project and an archive of saved projects in a tree, and hosts one control panel for
 * the selected item plus a command monitor. The constructor runs in a fixed order under a splash
 * screen: settings and UI culture, designer and manual UI setup, status bar, archive, protocol
 * with its monitor, then the current project (which may read the bus and load the archive), and
 * finally the tree. The tree is rebuilt from scratch by loadTreeList whenever project, archive or
 * bus data change, and each node's Tag holds the object it shows (Project, UnitAbstract, Archive,
 * or the string "type" for unit-type folders), which every tree handler branches on. Bus reloads
 * run on a worker thread that hands UI and model updates back to the UI thread through Invoke.
 * Tree context menus act on nodeRightClicked, set by a right click or the Apps key, and
 * unitClipboard holds one unit for copy and paste.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using PEX2.Controls;
using PEX2.Forms;
using PEX2.Resources;
using PEX2.Classes;
using System.Resources;
using System.Globalization;
using System.IO.Ports;
using System.IO;
using System.Reflection;
using log4net;
using Settings = PEX2.Classes.Settings;

namespace PEX2
{
    public partial class FormMain : Form
    {
        #region properties

        /// <summary>
        /// Each access goes through Settings.GetSettings instead of a cached field, so this form
        /// always reads whatever instance that call returns, including changes made by the settings
        /// dialog.
        /// </summary>
        private Settings settings { get { return Settings.GetSettings(); } }

        /// <summary>
        /// Created in createProtocol, bound to lbMonitor and subscribed to the protocol's
        /// MonitorCommand event; the monitor buttons and copy handlers use it without a null check
        /// (except the Ctrl+C handler), so they rely on createProtocol having run in the
        /// constructor.
        /// </summary>
        private Classes.CommandMonitor monitor;

        /// <summary>
        /// Contains archive data
        /// </summary>
        public Archive archive { get; private set; }

        /// <summary>
        /// used for copy_paste into archived treeview
        /// </summary>
        private TreeNode nodeRightClicked = null;

        /// <summary>
        /// cache last command from FormCommand dialog
        /// </summary>
        private string[] lastDirectCommand;

        /// <summary>
        /// to select type folders
        /// </summary>
        private enum treeViewIcons
        {
            /// <summary>
            /// Only the member names matter to the tree: InitializeComponentManually registers
            /// images under ToString() of these members and nodes request the same strings as
            /// ImageKey, so renaming a member changes both sides together while the numeric values
            /// are never read.
            /// </summary>
            Normal = 0,
            Active = 1,
            ActiveConnected = 2,
            ActiveDisconnected = 3,

            InactiveConnected = 4,
            InactiveDisconnected = 5,
            Inactive = 6,
            New = 7,
            NewConnected = 8,

            Project = 9,
            ProjectConnected = 10,
            ProjectActive = 11,

            Folder = 12,
            FolderConnected = 13,
            Archive = 14
        }

        /// <summary>
        /// clipboard source unit - tree view clipboard
        /// </summary>
        private Classes.UnitAbstract unitClipboard;
        
        /// <summary>
        /// Tooltip for status bar buttons etc.
        /// </summary>
        private ToolTip toolTipGeneral;

        /// <summary>
        /// Keeps internal status bar, able to save last 50 events + multiple events view option
        /// </summary>
        private StatusBarLine statusBar;

        /// <summary>
        /// Solves bus loading in thread
        /// </summary>
        private Thread busReloading;

        /// <summary>
        /// Preview thread of serial communication
        /// </summary>
        private Classes.ProtocolAbstract protocol;

        /// <summary>
        /// Keeps all actual project units, selected units are in separate objects
        /// </summary>
        private Project project;

        /// <summary>
        /// Splash screen class during program loading and setting everything up
        /// </summary>
        private static FormSplash splash;
        #endregion properties

        #region Form_And_Others

        /// <summary>
        /// An empty path makes openNewCurrentProject start with a fresh project instead of loading
        /// one from a file.
        /// </summary>
        public FormMain()
            : this(String.Empty)
        {
        }

        /// <summary>
        /// Main form, every method is here
        /// </summary>
        /// <param name="projectPath">path of loaded project, if != string.empty</param>
        public FormMain(string projectPath)
        {
            // The splash is static and is shown before anything else because its setProgress
            // method is handed as a progress callback to the bus read and the archive load inside
            // openNewCurrentProject; it must stay alive until that call returns.
            splash = new FormSplash();
            splash.Show();
            DateTime loadingStart = DateTime.Now;
            // The second argument is the percentage; the steps rise 0, 5, 10, 25, 30, 35, 65, 85,
            // 95, 100 across this constructor and openNewCurrentProject, so a new step must keep
            // that order.
            splash.setProgress(Default.loadingProgressInit, 0);

            // clears setup settings, gets archived port
            splash.setProgress(Default.loadingProgressSettings, 5);
            // Settings are loaded before applyLanguage, and both before InitializeComponent,
            // because the ComponentResourceManager used there picks localized resources from the
            // thread's CurrentUICulture at the moment it applies them.
            Classes.Settings.GetSettings();
            this.applyLanguage();

            // set base settings
            splash.setProgress(Default.loadingProgressBase, 10);
            // InitializeComponent must come first: InitializeComponentManually sets the image
            // list, tree listeners, monitor buttons and tooltips on controls that
            // InitializeComponent creates.
            this.InitializeComponent();
            this.InitializeComponentManually();

            // instance of new StatusBarLine, which is not yet ready to show
            this.statusBar = new StatusBarLine(
                this.statusDropDownToolStrip,
                this.statusStripProgressBar,
                this.statusStrip);

            // The first entry shown is the status message stored in the settings, with its detail
            // text and type.
            this.statusBar.addStatusMessage(this.settings.statusText,
                this.settings.statusTextMore,
                this.settings.statusType);

            // load some archived units
            splash.setProgress(Default.loadingProgressInitArchive, 25);
            // The archive is only constructed here; its contents are loaded in
            // openNewCurrentProject when loadArchiveOnStartup is set, after the bus read, so
            // connected units are known.
            this.archive = new Archive(this.statusBar);

            // start new protocol and loads to bus
            splash.setProgress(Default.loadingProgressInitProtocol, 30);

            // createProtocol needs statusBar and lbMonitor to exist; an unknown protocol type
            // throws NotImplementedException, which is not caught here and ends construction.
            createProtocol(settings.protocol);

            splash.setProgress(Default.loadingProgressBus, 35);
            // true selects the startup branch, which honours the startup settings for bus and
            // archive and loads projectPath when it is not empty.
            this.openNewCurrentProject(true, projectPath);

            // load tree view
            splash.setProgress(Default.loadingProgressUI, 95);
            // The tree is built only once project and archive exist, because loadTreeList reads
            // both.
            this.loadTreeList();
            // Writes the total startup time to the console.
            Console.WriteLine(DateTime.Now.Subtract(loadingStart));
            splash.setProgress(Default.loadingProgressDone, 100);

            // temporary treeNodeWelcome
            this.selectTab("welcome");

            splash.close();
            splash.Dispose();

            // Restores the saved window bounds and splitters; a saved splitter distance is applied
            // only while it still fits, e.g. with a container 800 wide and Panel2MinSize 300,
            // splitter1 must be above Panel1MinSize and below 500, otherwise the designer distance
            // stays.
            if(this.settings.remememberLastWindowPosition)
            {
                this.StartPosition = FormStartPosition.Manual;
                this.Bounds = this.settings.lastWinPosition;
                if(this.settings.splitter1 > this.splitContTreeUnit.Panel1MinSize
                    && this.settings.splitter1 < this.splitContTreeUnit.Width - this.splitContTreeUnit.Panel2MinSize)
                {
                    this.splitContTreeUnit.SplitterDistance = this.settings.splitter1;
                }
                // Unlike splitter1, splitter2 is accepted when it equals Panel1MinSize.
                if(this.settings.splitter2 >= this.splitContUnitMonitor.Panel1MinSize
                    && this.settings.splitter2 < this.splitContUnitMonitor.Width - this.splitContUnitMonitor.Panel2MinSize)
                {
                    this.splitContUnitMonitor.SplitterDistance = this.settings.splitter2;
                }
            }
            else
            {
                // Lets Windows choose both position and size when the last position is not
                // remembered.
                this.StartPosition = FormStartPosition.WindowsDefaultBounds;
            }
            // showMonitor also writes the value back to settings and syncs the menu check mark, so
            // the three stay consistent from the start.
            this.showMonitor(this.settings.showMonitor);
        }

        /// <summary>
        /// Builds the protocol chosen in settings and wires its events; each call also creates a
        /// new CommandMonitor that replaces the monitor field.
        /// </summary>
        private void createProtocol(Classes.protocolType type)
        {
            switch (type)
            { 
                case Classes.protocolType.Pex :
                    this.protocol = new Classes.ProtocolPex(this.statusBar);
                    break;
                case Classes.protocolType.PexOverIP :
                    this.protocol = new ProtocolPexOverIP(this.statusBar);
                    break;
                default :
                    throw new NotImplementedException("Unknown protocol type");
            }
            // The toolbar connect button follows the protocol's connection state through this
            // event.
            this.protocol.ConnectionStateChanged += setConnectionIcon;
            monitor = new Classes.CommandMonitor(this.lbMonitor);
            // Every command the protocol reports is passed to the monitor, which lists it in
            // lbMonitor.
            this.protocol.MonitorCommand += monitor.addCommand;
        }

        /// <summary>
        /// downloads archive and if project is not null, save bus settings into new project
        /// </summary>
        /// <param name="appLoading">true - cache appLanguage settings; false - like pressed button in runtime (do not archive old project)</param>
        /// <param name="projectPath">path of loaded project, if != string.empty</param>
        private void openNewCurrentProject(bool appLoading, string projectPath)
        {
            // The bus is read on startup only when readBusOnStartup is set; the port is opened
            // first only if connectPortOnStartup is also set, otherwise readAllUnits runs on
            // whatever port state the protocol has.
            if(appLoading && this.settings.readBusOnStartup)
            {
                try
                {
                    if (this.settings.connectPortOnStartup)
                        this.protocol.connectPort();
                    // The splash's setProgress is usable here because this branch runs only during
                    // startup, while the splash is still open.
                    this.protocol.readAllUnits(splash.setProgress);
                    // For each connected unit of type UnitPEF150, the ballast list is replaced by
                    // the result of daliReloadBallasts; OfType skips every other unit type.
                    if (this.settings.readDaliBusOnStartup)
                        foreach (Classes.Units.UnitPEF150 pef in this.protocol.connectedUnits.OfType<Classes.Units.UnitPEF150>())
                            pef.ballasts = this.protocol.daliReloadBallasts(pef, splash.setProgress);
                    this.statusBar.hideProgress();
                }
                catch (Exception ex)
                {
                    // A failed bus read does not stop startup: a warning goes to the status bar
                    // with message and stack trace, it is logged silently, and loading continues
                    // with whatever units the protocol holds.
                    this.statusBar.addStatusMessage(Exceptions.BusLoadingFailed, ex.Message + Environment.NewLine + ex.StackTrace, statusMessageType.Warning);
                    ExceptionHandler.handleThis(ex, statusMessageType.SilentWarning);
                }
            }

            if(appLoading)
            {
                // The archive is loaded after the bus read so the connected units passed in
                // reflect that read.
                splash.setProgress(Default.loadingProgressLoadArchive, 65);
                if(this.settings.loadArchiveOnStartup)
                {
                    // Loading Archive of projects and unitDirectory
                    this.archive.loadArchive(this.protocol.connectedUnits, splash.setProgress);
                }

                splash.setProgress(Default.loadingProgressCurProject, 85);
                // No path gives a new project; a path that fails to load (loadProject returns
                // null) also falls back to a new project, so this.project is never null after
                // startup.
                if(string.IsNullOrEmpty(projectPath))
                {
                    this.project = new Project(true, this.statusBar);
                }
                else
                {
                    this.project = Project.loadProject(true, projectPath, this.statusBar, null);
                    if(this.project == null)
                    {
                        this.project = new Project(true, this.statusBar);
                    }
                }

                // updates project units to always right connected status information 
                this.project.updateConnected(this.protocol.connectedUnits);
            }
            else
            {
                // Runtime path, used by File > New: the old reference is kept so a refused
                // openProject can be detected by identity.
                Project current = this.project;
                this.openProject(null); // new project
                if(this.project == current)
                    return; // the open was refused, so the current project keeps its units
                this.project.projectUnits.Clear(); // load from bus instead of project
                // reloadBus returns before any unit is read; the worker thread later updates
                // archive, project connection flags and the tree.
                this.reloadBus();
            }
        }

        /// <summary>
        /// Applies language settings, because language files are loaded with cult info
        /// </summary>
        private void applyLanguage()
        {
            // Maps the language setting to a culture name for the UI thread; any value without a
            // case shows a message box and falls back to en-US, so the form always gets a culture
            // before InitializeComponent.
            switch (this.settings.language)
            {
                case language.English:
                    {
                        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
                        break;
                    }
                case language.Czech:
                    {
                        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("cs-CZ");
                        break;
                    }
                case language.German:
                    {
                        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de-DE");
                        break;
                    }
                case language.French:
                    {
                        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("fr-FR");
                        break;
                    }
                default:
                    {
                        MessageBox.Show("Selected language not implemented. Rolling back to english.");
                        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
                        break;
                    }
            }
        }

        /// <summary>
        /// Loads new project:
        /// 1) closes current unit tab and current project
        /// 2) loads new project and updates connected status of its units
        /// 3) loads whole project stuff to tree
        /// </summary>
        /// <param name="path">string.empty = oppen dialog for loading; string null = loads new project</param>
        public void openProject(string path)
        {
            // Every control in panelUnit is asked closingUnit and one refusal aborts the whole
            // open; the foreach casts each control to ControlUnitAbstract, so any other control
            // type in panelUnit would throw InvalidCastException here.
            foreach(ControlUnitAbstract subControl in panelUnit.Controls)
            {
                if(!subControl.closingUnit())
                    return;
            }

            // A false from close aborts and leaves the current project assigned, which
            // openNewCurrentProject detects by comparing references.
            if(!this.project.close())
                return;

            try
            {
                // The wait cursor is reset in finally, so it is also restored after the early
                // returns below and after an exception.
                this.Cursor = Cursors.WaitCursor;
                Project newProject;
                // Three cases: null creates a new project, an empty string lets loadProject show
                // its own open dialog, and any other string loads that file; when a load returns
                // null, this.project keeps pointing at the previous project.
                if(path == null)
                {
                    newProject = new Project(true, this.statusBar);
                    this.project = newProject;
                }
                else if(path == string.Empty)
                {
                    newProject = Project.loadProject(true, this.statusBar, null);
                    if(newProject == null)
                        return;
                    this.project = newProject;
                }
                else
                {
                    newProject = Project.loadProject(true, path, this.statusBar, null);
                    if(newProject == null)
                        return;
                    this.project = newProject;
                }

                // this updates project units to always right connected status information 
                this.project.updateConnected(this.protocol.connectedUnits);
                // this clears current selected device if is displayed
                this.panelUnit.Controls.Clear();               
                // loadTreeList adds the current project's node first, and TopNode is then used to
                // select it and show its panel.
                this.loadTreeList();                
                this.treeViewMain.SelectedNode = this.treeViewMain.TopNode;
                this.selectTab(this.treeViewMain.TopNode.Tag);
            }
            catch (Exception ex)
            {
                // When path is null the formatted messages receive no path text; the error is
                // shown in the status bar and then passed to ExceptionHandler.
                this.statusBar.addStatusMessage(string.Format(Exceptions.ProjectLoadingFailed1, path), string.Format(Exceptions.ProjectLoadingFailedMore2, path, ex.Message + Environment.NewLine + ex.StackTrace), statusMessageType.Error);
                ExceptionHandler.handleThis(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Reloads current bus in extra thread;
        /// ignored while previous reloading is still running
        /// </summary>
        public void reloadBus()
        {
            // ThreadState is compared against Stopped and Unstarted only, so any other state,
            // including combined flags such as Running with WaitSleepJoin, counts as still busy
            // and the call does nothing; this keeps repeated clicks from starting parallel reads.
            if(this.busReloading != null && this.busReloading.ThreadState != ThreadState.Stopped && this.busReloading.ThreadState != ThreadState.Unstarted)
            {
                // The numbered console lines trace the worker's state before and after Start.
                Console.Out.WriteLine("1" + this.busReloading.ThreadState);
                return;
            }

                
            // The progress indicator is turned on here and turned off by the worker through Invoke
            // in its finally block.
            this.statusBar.setProgress(true);
            // A fresh thread is created for each reload; it is a foreground thread by default, so
            // the process does not end until it finishes.
            this.busReloading = new Thread(new ThreadStart(this.runBusReloading));
            Console.Out.WriteLine("2" + this.busReloading.ThreadState);
            this.busReloading.Start();   
            Console.Out.WriteLine("3" + this.busReloading.ThreadState);
        }

        /// <summary>
        /// Reads all units from bus, then reloads archive, project and tree in UI thread
        /// </summary>
        private void runBusReloading()
        {
            // Runs on the worker thread: readAllUnits runs directly on it, while every cursor,
            // status bar, archive, project and tree change is marshalled to the UI thread with
            // Invoke.
            try
            {
                this.Invoke(new MethodInvoker(delegate
                    {
                        this.Cursor = Cursors.AppStarting;
                    }));

                try
                {
                    // An InvalidOperationException from the read is reported as a port connection
                    // error and the method carries on, so archive, project and tree are still
                    // refreshed with whatever units the protocol holds.
                    this.protocol.readAllUnits();
                }
                catch(InvalidOperationException ioEx)
                {
                    this.statusBar.addStatusMessage(Exceptions.ErrorProtocol, Exceptions.portCannotconnect, statusMessageType.Error);
                    ExceptionHandler.handleThis(ioEx);
                }

                // On the UI thread: reload the archive against the new connected units, hide
                // progress, refresh the project's connection flags, then rebuild the tree and
                // reselect the project; an exception here is logged and rethrown, and Invoke
                // passes it back to the worker, where the outer catch reports it again.
                this.Invoke(new MethodInvoker(delegate
                    {
                        try
                        {
                            this.archive.loadArchive(this.protocol.connectedUnits);
                            this.statusBar.hideProgress();
                            this.project.updateConnected(this.protocol.connectedUnits);
                            this.selectTabAndReloadTree(this.project);
                        }
                        catch(Exception loadEx)
                        {
                            ExceptionHandler.handleThis(loadEx, statusMessageType.SilentError);
                            throw;
                        }
                    }));
            }
            catch(Exception ex)
            {
                this.statusBar.addStatusMessage(Exceptions.ErrorProtocol, ex.Message, statusMessageType.Error);
                ExceptionHandler.handleThis(ex, statusMessageType.SilentError);
            }
            finally
            {
                // Always restores the cursor and hides progress, even after a failure; Invoke
                // blocks the worker until the UI thread has run this.
                this.Invoke(new MethodInvoker(delegate
                    {
                        this.Cursor = Cursors.Default;
                        this.statusBar.hideProgress();
                    }));
            }
        }

        /// <summary>
        /// Sends direct command
        /// </summary>
        public void sendCommand()
        {
            try
            {
                // The dialog works directly on the current protocol and status bar and is disposed
                // when the using block ends.
                using(FormCommand frmCommand = new FormCommand(this.protocol, this.statusBar))
                {
                    // The previously sent command is pre-filled, and the dialog's command is
                    // cached again after it closes, whatever button closed it.
                    frmCommand.setLastCommand(this.lastDirectCommand);
                    frmCommand.ShowDialog();
                    this.lastDirectCommand = frmCommand.command;
                }
            }
            catch (Exception ex)
            {
                this.statusBar.addStatusMessage(Exceptions.ErrorCommunication, ex.ToString(), Classes.statusMessageType.Error);
                ExceptionHandler.handleThis(ex);
            }
        }
#endregion Form_And_Others

        #region TreeView_&_TabControl

        /// <summary>
        /// released control access, selects only one unit in form view
        /// </summary>
        /// <param name="value">unknown object type</param>
        public void selectTab(object value)
        {
            // The protocol's selected unit is released first, for every value including null;
            // closingUnit is not asked here, callers such as nodeBeforeSelect, selectTreeNode and
            // openProject do that before calling.
            this.protocol.deselectUnit();
            this.Cursor = Cursors.WaitCursor;
            if(value == null)
                return;

            ControlUnitAbstract controlUnit;
            // The string "welcome" shows the welcome panel and clears the tree selection so no
            // node appears current.
            if(value.GetType() == typeof(string) && ((string) value) == "welcome")
            {
                controlUnit = new ControlWelcome();
                this.treeViewMain.SelectedNode = null;
            }
            else if(value.GetType() == typeof(Project))
            {
                // The project panel receives openProject, so opening a project from that panel
                // goes through the same closing checks as the menu.
                controlUnit = new ControlProject((Project) value, this.openProject);
            }
            else if(typeof(UnitAbstract).IsInstanceOfType(value))
            {
                UnitAbstract unit = (UnitAbstract) value;
                // The unit is given the current protocol before its panel loads it.
                unit.Protocol = this.protocol;
                // The panel class is chosen by UnitType: six types share ControlDimmer, PER610 and
                // PEF150 have their own panels, and any other type gets ControlUnknown.
                switch (unit.UnitType)
                {
                    case UnitTypeEnum.PER610:
                        controlUnit = new ControlPER610(this.statusBar);
                        break;
                    case UnitTypeEnum.PEA208:
                    case UnitTypeEnum.PED108:
                    case UnitTypeEnum.PED202:
                    case UnitTypeEnum.PEF200:
                    case UnitTypeEnum.PET102:
                    case UnitTypeEnum.PET105:
                        controlUnit = new ControlDimmer(this.statusBar);
                        break;
                    case UnitTypeEnum.PEF150:
                        controlUnit = new ControlPEF150(this.statusBar);
                        break;
                    default:
                        controlUnit = new ControlUnknown();
                        break;
                }
                controlUnit.loadAndSelectUnit(unit);
            }
            else
            {
                // Any other tag, such as the Archive object or a folder's "type" string, is
                // reported as a loading error and the current panel stays in place.
                statusBar.addStatusMessage(Exceptions.ErrorLoading, string.Format(Exceptions.ErrorLoadingTab1, value + " (" + value.GetType() + ")"), statusMessageType.Error);
                return;
            }

            // The previous panels are disposed and the collection cleared before the new one is
            // added, so panelUnit holds exactly one control afterwards.
            controlUnit.Dock = DockStyle.Fill;
            foreach(Control control in panelUnit.Controls)
            {
                control.Dispose();
            }
            this.panelUnit.Controls.Clear();
            this.panelUnit.Controls.Add(controlUnit);
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Select in TreeView object and display its class controlpanel
        /// </summary>
        /// <param name="value">warning! different treeview types</param>
        public void selectTabAndNode(object value)
        {
            // The panel changes only if a node tagged with this exact object is found and the
            // current panel agreed to close.
            if(this.selectTreeNode(value, this.treeViewMain.TopNode))
                this.selectTab(value);
        }

        /// <summary>
        /// Depth-first search comparing each Tag with obj by reference; it starts at topNode and
        /// visits only that node's subtree, never its siblings.
        /// </summary>
        private bool selectTreeNode(object obj, TreeNode topNode)
        {
            if(topNode == null)
                return false;

            if(topNode.Tag != null && topNode.Tag == obj)
            {
                // On a match the current panel is asked closingUnit first; a refusal returns
                // false, so the caller does not switch panels.
                if(this.panelUnit.Controls.Count > 0 && this.panelUnit.Controls[0] != null
                    && typeof(ControlUnitAbstract).IsInstanceOfType(this.panelUnit.Controls[0])
                    && !((ControlUnitAbstract) this.panelUnit.Controls[0]).closingUnit())
                    return false;

                // Setting SelectedNode in code raises AfterSelect with action Unknown, which
                // nodeSelected ignores, so selectTabAndNode shows the panel itself.
                this.treeViewMain.SelectedNode = topNode;
                return true;
            }
            foreach(TreeNode node in topNode.Nodes)
            {
                if(this.selectTreeNode(obj, node))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// released control access, reloads treeview, selects only one unit in form view
        /// </summary>
        /// <param name="value">unknown object type</param>
        public void selectTabAndReloadTree(object value)
        {
            // The tree nodes are new objects after the rebuild, so the selection has to be found
            // again by the object they show.
            this.loadTreeList();
            this.selectTabAndNode(value);
        }

        /// <summary>
        /// Load tree list, project, unit archive etc.
        /// </summary>
        public void loadTreeList()
        {
            // Returns without work when the tree control does not exist yet.
            if(this.treeViewMain == null)
            {
                return;
            }
            DateTime loadTreeListTime = DateTime.Now;

            // Handlers are detached during the rebuild so Nodes.Clear and the node additions do
            // not fire selection or edit handlers; they are attached again after EndUpdate.
            this.RemoveTreeViewListeners();

            this.treeViewMain.BeginUpdate();

            this.treeViewMain.HotTracking = false;
            this.treeViewMain.ShowNodeToolTips = true;
            this.treeViewMain.Nodes.Clear();

            // The current project node is added first; openProject depends on finding it through
            // TopNode.
            var nodeCurrentProject = FormMain.loadTreeListProject(this.project, this.sortDirection);
            // Folders are sorted by Text, which already carries the unit count suffix added in
            // loadTreeListProject.
            sortUnitTypeFolders(nodeCurrentProject);
            this.treeViewMain.Nodes.Add(nodeCurrentProject);

            // The archive node shows the number of archived projects and carries the Archive
            // object as Tag, which makes the right-click menu offer cmArchive.
            var nodeProjectArchive = new TreeNode(string.Format(Default.treeNodeArchive1, this.archive.projects.Count));
            nodeProjectArchive.ToolTipText = Default.treeViewArchive + Environment.NewLine + this.archive.ArchiveDir;
            nodeProjectArchive.ImageKey = treeViewIcons.Archive.ToString();
            nodeProjectArchive.SelectedImageKey = nodeProjectArchive.ImageKey;
            nodeProjectArchive.Tag = this.archive;
            // Sorts the archive's own project list in place, so its order changes for every other
            // user of that list.
            sortProjects(this.archive.projects);

            TreeNode tmpNode;
            foreach(Project project in this.archive.projects)
            {
                tmpNode = FormMain.loadTreeListProject(project, this.sortDirection);
                sortUnitTypeFolders(tmpNode);
                nodeProjectArchive.Nodes.Add(tmpNode);
            }
            // The archive node is expanded to list its projects; each archived project node is
            // collapsed by loadTreeListProject because it is not active.
            nodeProjectArchive.Expand();
            this.treeViewMain.Nodes.Add(nodeProjectArchive);
            this.treeViewMain.EndUpdate();

            this.AddTreeViewListeners();

            Console.WriteLine("Reloading treelist timex:" + DateTime.Now.Subtract(loadTreeListTime).TotalMilliseconds);
        }

        /// <summary>
        /// sets unit icon inn a tree node - according to status flags
        /// </summary>
        /// <param name="unitNode"></param>
        /// <param name="unit"></param>
        private static void nodeSetToolTipAndImage(TreeNode unitNode, UnitAbstract unit)
        {
            // NewUnit is checked before Active and takes precedence; the six branches cover every
            // combination of the flags, e.g. NewUnit false, Active true, Connected false gives
            // ActiveDisconnected, so ImageKey is always set.
            if(unit.NewUnit && unit.Connected)
            {
                unitNode.ToolTipText = Default.nodeToolTipNewFromBus;
                unitNode.ImageKey = treeViewIcons.NewConnected.ToString();
            }
            else if(unit.NewUnit && !unit.Connected)
            {
                unitNode.ToolTipText = Default.nodeToolTipNew;
                unitNode.ImageKey = treeViewIcons.New.ToString();
            }
            else if(unit.Active && unit.Connected)
            {
                unitNode.ToolTipText = Default.nodeToolTipActiveConnected;
                unitNode.ImageKey = treeViewIcons.ActiveConnected.ToString();
            }
            else if(unit.Active && !unit.Connected)
            {
                unitNode.ToolTipText = Default.nodeToolTipActiveDisconnected;
                unitNode.ImageKey = treeViewIcons.ActiveDisconnected.ToString();
            }
            else if(!unit.Active && unit.Connected)
            {
                unitNode.ToolTipText = Default.nodeToolTipInactiveConnected;
                unitNode.ImageKey = treeViewIcons.InactiveConnected.ToString();
            }
            else if(!unit.Active && !unit.Connected)
            {
                unitNode.ToolTipText = Default.nodeToolTipInactiveDisconnected;
                unitNode.ImageKey = treeViewIcons.InactiveDisconnected.ToString();
            }
            // The selected icon equals the normal one, so the icon does not change when a node is
            // selected.
            unitNode.SelectedImageKey = unitNode.ImageKey;
        }

        /// <summary>
        /// Builds one project node with unit-type folders under it and unit leaves under those; a
        /// null project yields a node with the loading-failed text and no Tag.
        /// </summary>
        private static TreeNode loadTreeListProject(Project treeProject, SortDirection sortDirection)
        {
            var nodeProjectCurrent = treeProject == null
                ? new TreeNode(string.Format(Exceptions.ProjectLoadingFailed1, string.Empty))
                : new TreeNode(treeProject.projectName);
            if(treeProject == null)
                return nodeProjectCurrent;

            // The active project node is expanded and gets a tooltip; inactive ones are collapsed
            // and may be switched to ProjectConnected further down.
            if(treeProject.projectActive)
            {
                nodeProjectCurrent.ImageKey = treeViewIcons.ProjectActive.ToString();
                nodeProjectCurrent.Expand();
                nodeProjectCurrent.ToolTipText = Default.treeViewCurProject;
            }
            else
            {
                nodeProjectCurrent.ImageKey = treeViewIcons.Project.ToString();
                nodeProjectCurrent.Collapse();
            }

            nodeProjectCurrent.SelectedImageKey = nodeProjectCurrent.ImageKey;
            nodeProjectCurrent.Tag = treeProject;

            var list_Unit_CurrentProject = treeProject.projectUnits;
            // Sorts the project's own unit list in place before the nodes are built, so folder
            // contents appear in that order.
            sortUnits(list_Unit_CurrentProject, sortDirection);

            foreach(var unit in list_Unit_CurrentProject)
            {
                // Folders are keyed by the UnitType name through the node Name, so units of the
                // same type share one folder, e.g. two PEF150 units and one PER610 give folders
                // PEF150 and PER610.
                var nodeType = unit.UnitType.ToString();

                TreeNode nodeType_Current;
                if(nodeProjectCurrent.Nodes.ContainsKey(nodeType))
                {
                    nodeType_Current = nodeProjectCurrent.Nodes[nodeType];
                }
                else
                {

                    nodeType_Current = new TreeNode(nodeType);
                    nodeType_Current.Name = nodeType;
                    // The string "type" in Tag is what nodeBeforeSelect and treeViewMain_DragOver
                    // test to recognise folders.
                    nodeType_Current.Tag = "type";
                    nodeType_Current.ImageKey = treeViewIcons.Folder.ToString();
                    nodeType_Current.SelectedImageKey = nodeType_Current.ImageKey;
                    nodeProjectCurrent.Nodes.Add(nodeType_Current);
                }

                // One connected unit is enough to switch its folder to FolderConnected; for an
                // inactive project the project node also becomes ProjectConnected, while the
                // active project keeps ProjectActive.
                if(unit.Connected)
                {
                    nodeType_Current.ImageKey = treeViewIcons.FolderConnected.ToString();
                    nodeType_Current.SelectedImageKey = nodeType_Current.ImageKey;

                    if(!treeProject.projectActive)
                    {
                        nodeProjectCurrent.ImageKey = treeViewIcons.ProjectConnected.ToString();
                        nodeProjectCurrent.SelectedImageKey = nodeProjectCurrent.ImageKey;
                    }
                }

                var unitNode = new TreeNode(unit.Label);
                unitNode.Tag = unit;
                // The node Name is the unit Id and the Text is the Label, which label editing
                // changes.
                unitNode.Name = unit.Id;
                nodeSetToolTipAndImage(unitNode, unit);
                nodeType_Current.Nodes.Add(unitNode);
            }


            // The count is appended after all units are placed, e.g. a folder with three units
            // becomes "PEF150 (3)"; folder lookup uses Name, so changing Text does not disturb it.
            foreach(TreeNode node in nodeProjectCurrent.Nodes)
            {
                node.Text += " (" + node.Nodes.Count + ")";
            }

            return nodeProjectCurrent;
        }

        /// <summary>
        /// Sorts folder nodes by Text and re-adds them in that order; if any folder has null Text,
        /// the method returns before Clear, leaving the nodes unchanged.
        /// </summary>
        private static void sortUnitTypeFolders(TreeNode nodeCurrentProject)
        {
            var nodeList = new List<TreeNode>(nodeCurrentProject.Nodes.Count);
            foreach(TreeNode node in nodeCurrentProject.Nodes)
            {
                if(node.Text == null)
                    return;
                nodeList.Add(node);
            }

            // String.CompareTo compares with the current culture.
            nodeList.Sort(new Comparison<TreeNode>((t1, t2) => t1.Text.CompareTo(t2.Text)));

            nodeCurrentProject.Nodes.Clear();
            foreach(TreeNode node in nodeList)
            {
                nodeCurrentProject.Nodes.Add(node);
            }
        }

        /// <summary>
        /// used for on/off status for sorted listviews
        /// </summary>
        private SortDirection sortDirection = SortDirection.LabelAsc;
        
        /// <summary>
        /// Sorting unit's list
        /// </summary>
        /// <param name="list"></param>
        /// <param name="sortDirection"></param>
        private static void sortUnits(List<UnitAbstract> list, SortDirection sortDirection)
        {
            // If any unit has a null Id the list is left unsorted altogether, for every sort
            // direction.
            if (!list.TrueForAll(u => u.Id != null))
            {
                return;
            }

            switch (sortDirection)
            {
                // Ids are compared as strings; because changeSerialNumber stores five digits with
                // leading zeros, string order matches numeric order, e.g. "00099" before "00100".
                case SortDirection.idAsc:
                    {
                        list.Sort(delegate(UnitAbstract u1, UnitAbstract u2)
                                      {
                                          if (u1.Id == null)
                                              return -1;
                                          if (u2.Id == null)
                                              return 1;
                                          else
                                              return u1.Id.CompareTo(u2.Id);
                                      });
                        break;
                    }
                case SortDirection.idDesc:
                    {
                        list.Sort(delegate(UnitAbstract u1, UnitAbstract u2)
                                      {
                                          if (u2.Id == null)
                                              return -1;
                                          else
                                              return u2.Id.CompareTo(u1.Id);
                                      });
                        break;
                    }
                case SortDirection.LabelAsc:
                    {
                        list.Sort(delegate(UnitAbstract u1, UnitAbstract u2)
                                      {
                                          if (u1.Label == null)
                                              return -1;
                                          else
                                              return u1.Label.CompareTo(u2.Label);
                                      });
                        break;
                    }
                case SortDirection.LabelDesc:
                    {
                        list.Sort(delegate(UnitAbstract u1, UnitAbstract u2)
                                      {
                                          if (u2.Label == null)
                                              return -1;
                                          else
                                              return u2.Label.CompareTo(u1.Label);
                                      });
                        break;
                    }
            }
        }

        /// <summary>
        /// Sort project, projects according to their name
        /// </summary>
        /// <param name="list"></param>
        private static void sortProjects(List<Project> list)
        {
            // Sorts the given list in place by projectName.
            list.Sort(delegate(Project p1, Project p2) { return p1.projectName.CompareTo(p2.projectName); });
        }

        /// <summary>
        /// Add and Remove must stay paired: loadTreeList and nodeBeforeSelect remove before adding,
        /// and only InitializeComponentManually adds without removing, so each handler is
        /// subscribed once.
        /// </summary>
        private void AddTreeViewListeners()
        {
            this.treeViewMain.AfterLabelEdit += this.treeViewMain_AfterLabelEdit;
            this.treeViewMain.MouseUp += this.treeViewMain_MouseUp;
            this.treeViewMain.AfterSelect += new TreeViewEventHandler(this.nodeSelected);
            this.treeViewMain.BeforeLabelEdit += new NodeLabelEditEventHandler(this.treeViewMain_BeforeLabelEdit);
            this.treeViewMain.BeforeSelect += this.nodeBeforeSelect;
            this.treeViewMain.ItemDrag += new ItemDragEventHandler(this.treeViewMain_ItemDrag);
            this.treeViewMain.DragOver += new DragEventHandler(this.treeViewMain_DragOver);
            this.treeViewMain.DragDrop += new DragEventHandler(this.treeViewMain_DragDrop);
            this.treeViewMain.KeyUp += new KeyEventHandler(this.treeViewMain_KeyUp);
        }

        private void RemoveTreeViewListeners()
        {
            this.treeViewMain.AfterLabelEdit -= this.treeViewMain_AfterLabelEdit;
            this.treeViewMain.MouseUp -= this.treeViewMain_MouseUp;
            this.treeViewMain.AfterSelect -= this.nodeSelected;
            this.treeViewMain.BeforeLabelEdit -= this.treeViewMain_BeforeLabelEdit;
            this.treeViewMain.BeforeSelect -= this.nodeBeforeSelect;
            this.treeViewMain.ItemDrag -= this.treeViewMain_ItemDrag;
            this.treeViewMain.DragOver -= this.treeViewMain_DragOver;
            this.treeViewMain.DragDrop -= this.treeViewMain_DragDrop;
            this.treeViewMain.KeyUp -= this.treeViewMain_KeyUp;
        }

        /// <summary>
        /// Handlers are removed while this runs, so the Collapse and Expand calls below do not
        /// re-enter tree handlers; the finally block attaches them again on every path.
        /// </summary>
        private void nodeBeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            this.RemoveTreeViewListeners();
            try
            {
                // Selections caused by collapsing, expanding or keyboard navigation pass without
                // asking the current panel.
                if(e.Action == TreeViewAction.Collapse || e.Action == TreeViewAction.Expand || e.Action == TreeViewAction.ByKeyboard)
                    return;

                // A click on a folder only toggles it and cancels the selection, so folders never
                // become selected and the panel stays as it is.
                if(e.Node != null && e.Node.Tag != null && e.Node.Tag is string)
                {
                    if(e.Node.IsExpanded)
                    {
                        e.Node.Collapse();
                    }
                    else
                    {
                        e.Node.Expand();
                    }
                    e.Cancel = true;
                    return;
                }
                

                // If the current panel refuses to close, the selection is cancelled and the tree
                // stays on the previous node.
                if(this.panelUnit != null && this.panelUnit.Controls != null && this.panelUnit.Controls.Count > 0 && this.panelUnit.Controls[0] != null && typeof(ControlUnitAbstract).IsInstanceOfType(panelUnit.Controls[0]) && !((ControlUnitAbstract) panelUnit.Controls[0]).closingUnit())
                {
                    e.Cancel = true;
                    Console.WriteLine("Sem zabrzdil ja, before selekt");
                    return;
                }
            }
            finally
            {
                this.AddTreeViewListeners();
            }
        }

        private void nodeSelected(object o, TreeViewEventArgs trvE)
        {
            // The Object menu's delete item is disabled on every selection and re-enabled only for
            // an active, disconnected unit chosen by the user.
            deleteUnitToolStripMenuItem.Enabled = false;
            if(trvE.Node == null || trvE.Node.Tag == null)
            {
                return;
            }
                if(typeof(UnitAbstract).IsInstanceOfType(trvE.Node.Tag) || typeof(Project).IsInstanceOfType(trvE.Node.Tag))
                {
                // Selections made in code arrive with action Unknown and are skipped; the callers
                // that set SelectedNode in code call selectTab themselves where a new panel is
                // wanted.
                if(trvE.Action != TreeViewAction.Unknown)
                {
                    this.selectTab(trvE.Node.Tag);
                     if (typeof(UnitAbstract).IsInstanceOfType(trvE.Node.Tag) &&
                         !((UnitAbstract) trvE.Node.Tag).Connected && ((UnitAbstract)trvE.Node.Tag).Active)
                         deleteUnitToolStripMenuItem.Enabled = true;
                }
            }
        }

       
#endregion TreeView_&_TabControl

        #region TreeView_Callback

        private void treeViewMain_KeyUp(object sender, KeyEventArgs e)
        {
            // The Apps key opens the same context menu as a right click, placed at the
            // bottom-right corner of the selected node.
            if (e.KeyData == Keys.Apps)
            {
                if(this.treeViewMain.SelectedNode == null)
                    return;
                this.nodeRightClicked = this.treeViewMain.SelectedNode;
                Point pnt = new Point();
                pnt.X = this.treeViewMain.SelectedNode.Bounds.Right;
                pnt.Y = this.treeViewMain.SelectedNode.Bounds.Bottom;
                this.showTreeViewContextMenu(pnt);
                e.Handled = true;
                Console.WriteLine("Mirkooo?");
                return;
            }
            // The Delete key deletes the selected unit through the project, which calls
            // loadTreeList to rebuild the tree; any exception is shown in the status bar and
            // passed to ExceptionHandler.
            if(e.KeyData == Keys.Delete)
            {
                try
                {
                    if(typeof(UnitAbstract).IsInstanceOfType(this.treeViewMain.SelectedNode.Tag))
                    {
                        this.project.deleteUnit((UnitAbstract) this.treeViewMain.SelectedNode.Tag, loadTreeList);
                    }
                }
                catch(Exception ex)
                {
                    this.statusBar.addStatusMessage(Exceptions.Error, ex.Message + Environment.NewLine + ex.StackTrace, Classes.statusMessageType.Error);
                    ExceptionHandler.handleThis(ex);
                }
                return;
            }
        }

        private void treeViewMain_MouseUp(object sender, MouseEventArgs e)
        {
            // Only the right button acts; the node under the pointer is remembered, possibly null,
            // and showTreeViewContextMenu then does nothing for null.
            if(e.Button == MouseButtons.Right)
            {
                Point pnt = new Point(e.X, e.Y);
                this.nodeRightClicked = this.treeViewMain.GetNodeAt(pnt);
                this.showTreeViewContextMenu(pnt);
            }
        }

        /// <summary>
        /// Chooses the menu by the Tag's type: Archive gives cmArchive, an inactive project
        /// cmArchiveProject, the active project cmCurrentProject, and a unit cmUnit with items
        /// enabled according to the unit's state.
        /// </summary>
        private void showTreeViewContextMenu(Point point)
        {
            if(this.nodeRightClicked == null)
                return;
            if(this.nodeRightClicked.Tag == null)
            {
                Console.Out.WriteLine("CM: Zmrd nic");
            }
            else if(this.nodeRightClicked.Tag.GetType() == typeof(Archive))
            {
                Console.Out.WriteLine("CML: Jejky archive");
                this.cmArchive.Show(this.treeViewMain, point);
            }
            else if(this.nodeRightClicked.Tag.GetType() == typeof(Project))
            {
                Console.Out.WriteLine("CM: Jejky projekt");
                if(!(this.nodeRightClicked.Tag as Project).projectActive)
                {
                    this.cmArchiveProject.Show(this.treeViewMain, point);
                }
                else
                {
                    this.cmCurrentProject.Show(this.treeViewMain, point);
                    // Paste as new is enabled only while the clipboard holds a unit, and its text
                    // then shows that unit's Id.
                    if(this.unitClipboard != null)
                    {
                        this.pasteAsNewToolStripMenuItem.Enabled = true;
                        this.pasteAsNewToolStripMenuItem.Text = Default.treeViewPaste + " " + this.unitClipboard.Id;
                    }

                    else
                    {
                        this.pasteAsNewToolStripMenuItem.Text = Default.treeViewPaste;
                        this.pasteAsNewToolStripMenuItem.Enabled = false;
                    }
                }
            }
            else if(this.nodeRightClicked.Tag == typeof(string) && this.nodeRightClicked.Tag.ToString() == "type")
            {
            }
            else if(typeof(UnitAbstract).IsInstanceOfType(this.nodeRightClicked.Tag))
            {
                // Pasting over a unit is enabled only when the target is active and has the same
                // UnitType as the clipboard unit, e.g. a PEF150 in the clipboard shown on a PER610
                // keeps the item disabled but still names the clipboard label.
                if(this.unitClipboard != null 
                    && ((UnitAbstract)this.nodeRightClicked.Tag).Active
                    && this.unitClipboard.UnitType == ((UnitAbstract)this.nodeRightClicked.Tag).UnitType)
                {
                    this.pasteUnitToolStripMenuItem.Enabled = true;
                    this.pasteUnitToolStripMenuItem.Text = Default.treeViewPaste + " " + this.unitClipboard.Label;
                }

                else if(this.unitClipboard != null)
                    {
                        this.pasteUnitToolStripMenuItem.Text = Default.treeViewPaste + " " + this.unitClipboard.Label;
                        this.pasteUnitToolStripMenuItem.Enabled = false;
                    }
                    else
                    {
                        this.pasteUnitToolStripMenuItem.Text = Default.treeViewPaste;
                        this.pasteUnitToolStripMenuItem.Enabled = false;
                    }

                // Renaming needs an active unit; changing the serial number and deleting also need
                // it to be disconnected, and inactive units get all three disabled.
                if(((UnitAbstract) this.nodeRightClicked.Tag).Active)
                {
                    this.changeLabeltoolStripMenuItem.Enabled = true;
                    if(!((UnitAbstract) this.nodeRightClicked.Tag).Connected)
                    {
                        this.changeSerialToolStripMenuItem.Enabled = true;
                        this.deleteToolStripMenuItem.Enabled = true;

                    }
                    else
                    {
                        this.changeSerialToolStripMenuItem.Enabled = false;
                        this.deleteToolStripMenuItem.Enabled = false;
                    }
                }
                else
                {
                    this.changeLabeltoolStripMenuItem.Enabled = false;
                    this.changeSerialToolStripMenuItem.Enabled = false;
                    this.deleteToolStripMenuItem.Enabled = false;
                }

                this.cmUnit.Show(this.treeViewMain, point);
            }
            else
            {
                Console.WriteLine("EEEEH coze? zeby node?");
            }
        }

        private void changeArchiveDir(object o, System.EventArgs e)
        {
            // The folder dialog starts at the current archive directory; a cancelled or empty
            // choice returns, and finally restores the cursor.
            string archiveDir = Archive.selectArchiveDir(this.archive.ArchiveDir);
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if(string.IsNullOrEmpty(archiveDir))
                {
                    return;
                }
                this.archive.ArchiveDir = archiveDir;
                // The archive is reloaded against the connected units so archived projects show
                // connection state; without a protocol it loads with null and logs a silent
                // warning.
                if(this.protocol != null)
                    this.archive.loadArchive(this.protocol.connectedUnits);
                else
                {
                    this.archive.loadArchive(null);
                    ExceptionHandler.handleThis("protocol is null in formMain.changeArchiveDir", statusMessageType.SilentWarning);
                }
                this.loadTreeList();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void openProjectFromTree(object o, EventArgs e)
        {
            // Only inactive (archived) projects are opened by their Path; a null or empty Path
            // would make openProject create a new project or show the open dialog.
            if(this.nodeRightClicked != null && this.nodeRightClicked.Tag != null &&
                this.nodeRightClicked.Tag.GetType() == typeof(Project))
            {       
                if(!((Project) nodeRightClicked.Tag).projectActive)
                {
                    this.openProject(((Project) nodeRightClicked.Tag).Path);
                    this.nodeRightClicked = null;
                }
            }
        }

        /// <summary>
        /// Shows the project's panel and then selects its node; that selection arrives with action
        /// Unknown, so nodeSelected does not load the panel again.
        /// </summary>
        private void projectInfoToolStripMenuItem_Click(object o, System.EventArgs e)
        {
            if(this.nodeRightClicked != null && this.nodeRightClicked.Tag != null &&
               this.nodeRightClicked.Tag.GetType() == typeof(Project))
            {
                this.selectTab(nodeRightClicked.Tag);
                this.treeViewMain.SelectedNode = this.nodeRightClicked;
            }
        }

        private void openUnitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // No null check: this item is reachable only through cmUnit, which is shown only when
            // nodeRightClicked holds a unit.
            this.selectTab(this.nodeRightClicked.Tag);
            this.treeViewMain.SelectedNode = this.nodeRightClicked;
        }

        private void copyUnitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if(this.nodeRightClicked != null && typeof(UnitAbstract).IsInstanceOfType(this.nodeRightClicked.Tag))
            {
                // Stores the unit object itself, not a copy, so edits made to the source before
                // pasting are what gets pasted.
                this.unitClipboard = (UnitAbstract) this.nodeRightClicked.Tag;
            }
        }

        private void pasteUnitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Requires the exact same runtime class, stricter than the menu's UnitType check; the
            // if covers the whole try/catch, so nothing happens when the conditions fail. copyTo
            // is called on the target with the clipboard unit as argument, then the target is
            // reselected so its panel shows the new data.
            if(this.nodeRightClicked != null && this.unitClipboard != null
                && this.nodeRightClicked.Tag.GetType() == this.unitClipboard.GetType())
            try
            {
                ((UnitAbstract) this.nodeRightClicked.Tag).copyTo(this.unitClipboard);
                this.selectTabAndNode(this.nodeRightClicked.Tag);
                this.statusBar.addStatusMessage(string.Format(Default.UnitPastedOverwrite2, ((UnitAbstract) this.nodeRightClicked.Tag).Id, this.unitClipboard.Id), statusMessageType.Success);
            }
            catch(Exception ex)
            {
                this.statusBar.addStatusMessage(Exceptions.Error, ex.Message + Environment.NewLine + ex.StackTrace, Classes.statusMessageType.Error);
                ExceptionHandler.handleThis(ex);
            }
        }

        private void pasteAsNewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // pasteUnit receives selectTabAndReloadTree to refresh the view; true is reported
                // as a new unit, false as an overwrite of an existing one.
                if(this.project.pasteUnit(this.selectTabAndReloadTree, this.unitClipboard))
                    this.statusBar.addStatusMessage(string.Format(Default.UnitPastedNew1, this.unitClipboard.Id), statusMessageType.Success);
                else
                    this.statusBar.addStatusMessage(string.Format(Default.UnitPastedOverwrite2, this.unitClipboard.Id, this.unitClipboard.Label), statusMessageType.Success);
            }
            catch(Exception ex)
            {
                this.statusBar.addStatusMessage(Exceptions.Error, ex.Message + Environment.NewLine + ex.StackTrace, Classes.statusMessageType.Error);
                ExceptionHandler.handleThis(ex);
            }
        }


        private void treeViewMain_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // e.Label is null when the user leaves the text unchanged, so changeUnitLabel rejects
            // it with a warning and the edit is cancelled.
            if(this.changeUnitLabel(e.Node.Tag, e.Label))
            {
                this.treeViewMain.SelectedNode = e.Node;
                // On success the node text is set from the unit's stored Label.
                e.Node.Text = ((UnitAbstract) e.Node.Tag).Label;
                e.CancelEdit = false;
            }
            else
                e.CancelEdit = true;
        }

        /// <summary>
        /// Accepts labels of 2 to 20 characters, e.g. "A" and a 21-character name are refused while
        /// "Hall" is taken; anything that is not a unit is refused with an error message.
        /// </summary>
        private bool changeUnitLabel(object unit, string newLabel)
        {
            if(typeof(UnitAbstract).IsInstanceOfType(unit))
            {
                if(newLabel != null && newLabel.Length > 1 && newLabel.Length < 21)
                {
                    string oldLabel = ((UnitAbstract) unit).Label;
                    ((UnitAbstract) unit).Label = newLabel;
                    this.statusBar.addStatusMessage(string.Format(Default.LabelChanged2, oldLabel, ((UnitAbstract) unit).Label), statusMessageType.Success);
                    return true;
                }
                this.statusBar.addStatusMessage(string.Format(Default.LabelNotChanged1, ((UnitAbstract) unit).Label), statusMessageType.Warning);
                return false;
            }
            this.statusBar.addStatusMessage(string.Format(Default.LabelNotChanged1, string.Empty), statusMessageType.Error);
            return false;
        }

        private bool changeSerialNumber(object unit)
        {
            if(!typeof(UnitAbstract).IsInstanceOfType(unit))
            {
                return false;
            }
            string newNumber;
            // The dialog starts with the current Id and accepts at most five characters.
            using(FormInputBox formInputBox = new FormInputBox(Default.ChangeSerialNumber, Default.EnterNewSerialNumber))
            {
                formInputBox.valueStr = ((UnitAbstract) unit).Id;
                formInputBox.setMaxInputLength(5);
                formInputBox.ShowDialog();

                if(formInputBox.DialogResult != DialogResult.OK)
                    return false;

                newNumber = formInputBox.valueStr;
            }
            if(newNumber == null)
                return false;

            int newNumInt;
            // The new value must be exactly five characters and parse as an int, e.g. "00042"
            // passes while "4200" is refused.
            if(newNumber.Length != 5 || !(int.TryParse(newNumber, out newNumInt)))
            {
                this.statusBar.addStatusMessage(Default.IdNotChanged, Default.IdMustBe5Chars, statusMessageType.Warning);
                return false;
            }

            // An unchanged Id is reported as a success without touching the project.
            if(newNumber == ((UnitAbstract) unit).Id)
            {
                this.statusBar.addStatusMessage(Default.IdChanged, statusMessageType.Success);
                return true;
            }

            // Uniqueness is checked only against units of the current project.
            if(this.project.unitWithSameId(newNumber) != null)
            {
                this.statusBar.addStatusMessage(Default.IdNotChanged, Default.IdInUse, statusMessageType.Warning);
                return false;
            }

            ((UnitAbstract) unit).Id = newNumInt.ToString("D5");

            // Reloads the unit's panel and marks the project changed; the tree itself is rebuilt
            // by the caller when this returns true.
            this.selectTab(unit);
            this.project.projectChanged = true;
            this.statusBar.addStatusMessage(Default.IdChanged, statusMessageType.Success);
            return true;
        }

        private void treeViewMain_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Whether a node may be renamed is decided only by UnitAbstract.changeLabelCondition.
            if(UnitAbstract.changeLabelCondition(e.Node.Tag))
                e.CancelEdit = false;
            else
                e.CancelEdit = true;
        }

        private void treeViewMain_DragDrop(object sender, DragEventArgs e)
        {
            // Drag coordinates are in screen space and must be converted to tree client space
            // before GetNodeAt.
            Point pnt = this.treeViewMain.PointToClient(new Point(e.X, e.Y));
            TreeNode nodeDestiny = this.treeViewMain.GetNodeAt(pnt);

            if(nodeDestiny == null || nodeDestiny.Tag == null)
                return;

            // The target only gates the drop: an active unit or the active project is accepted,
            // and in both cases the dragged unit is pasted into this.project.
            if((typeof(UnitAbstract).IsInstanceOfType(nodeDestiny.Tag) && ((UnitAbstract) nodeDestiny.Tag).Active)
                || (typeof(Project).IsInstanceOfType(nodeDestiny.Tag) && ((Project) nodeDestiny.Tag).projectActive))
            {
                // The payload is the dragged TreeNode, read back by its full type name as placed
                // by treeViewMain_ItemDrag.
                var nodeSource = (TreeNode) e.Data.GetData("System.Windows.Forms.TreeNode");
                if(nodeSource == null)
                    return;

                this.project.pasteUnit(this.selectTabAndReloadTree, (UnitAbstract) nodeSource.Tag);
            }
        }

        private void treeViewMain_DragOver(object sender, DragEventArgs e)
        {
            // The effect shown tells the user where a drop is accepted: Link over an active unit,
            // Copy over the active project, None elsewhere.
            Point pnt = this.treeViewMain.PointToClient(new Point(e.X, e.Y));
            TreeNode nodeDestiny = this.treeViewMain.GetNodeAt(pnt);

            if(nodeDestiny == null || nodeDestiny.Tag == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if(typeof(UnitAbstract).IsInstanceOfType(nodeDestiny.Tag))
            {
                if(((UnitAbstract) nodeDestiny.Tag).Active)
                {
                    e.Effect = DragDropEffects.Link;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
                return;
            }
            else if(typeof(string).IsInstanceOfType(nodeDestiny.Tag))
            {
                e.Effect = DragDropEffects.None;
                // Hovering over a folder expands it so the units inside become reachable drop
                // targets.
                if(!nodeDestiny.IsExpanded)
                {
                    nodeDestiny.Expand();
                }
            }
            else if(nodeDestiny.Tag is Project && ((Project) nodeDestiny.Tag).projectActive)
            {
                e.Effect = DragDropEffects.Copy; 
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
            Console.WriteLine("Drogy {0}  at pos x {1}, y {2}", nodeDestiny, e.X, e.Y);
        }

        private void treeViewMain_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Only nodes carrying a unit start a drag; DoDragDrop blocks until the drag ends.
            if(e.Item != null && typeof(System.Windows.Forms.TreeNode).IsInstanceOfType(e.Item) && typeof(UnitAbstract).IsInstanceOfType(((TreeNode) e.Item).Tag))
            {
                this.DoDragDrop(e.Item, DragDropEffects.All | DragDropEffects.Link);
                Console.WriteLine("Dragy");
            }
        }
        #endregion TreeView_Callback

        #region Menu_TreeView_Other_Callbacks

        private void menuItemToolsReload_Click(object sender, System.EventArgs e)
        {
            this.reloadBus();
        }

        private void menuItemFileSaveProject_Click(object sender, System.EventArgs e)
        {
            // The tree is rebuilt after saving so a changed project name and archive contents
            // show.
            this.project.saveProject();
            this.loadTreeList();
        }

        private void menuItemFileSaveProjectAs_Click(object sender, EventArgs e)
        {
            this.project.saveProjectAs();
            this.loadTreeList();
        }

        private void menuItemFileOpenProject_Click(object sender, EventArgs e)
        {
            // An empty string makes openProject let the project loader show its file dialog.
            this.openProject(string.Empty);
        }

        private void menuItemFileExit_Click(object sender, System.EventArgs e)
        {
            // Goes through closePEX, which also disposes the form and exits the application.
            this.closePEX();
        }

        private void menuItemHelpAbout_Click(object sender, System.EventArgs e)
        {
            using(FormAbout formAbout = new FormAbout())
                formAbout.ShowDialog();
        }

        private void menuItemToolsSettings_Click(object sender, EventArgs e)
        {
            this.showSettingsDialog();
        }

        /// <summary>
        /// Shows and handle settings form
        /// </summary>
        private void showSettingsDialog()
        {
            using(FormSettings formSettings = new FormSettings(this))
            {
                // A status message appears only when the dialog closes with OK.
                formSettings.ShowDialog();
                if(formSettings.DialogResult == DialogResult.OK)
                    this.statusBar.addStatusMessage(Default.SettingsSaved, statusMessageType.Success);
            }
        }
        
        private void menuItemToolsEnterCommand_Click(object sender, EventArgs e)
        {
            this.sendCommand();
        }

        private void menuItemShowMonitor_Click(object sender, EventArgs e)
        {
            if (menuItemShowMonitor.Checked)
                this.showMonitor(false);
            else this.showMonitor(true);
        }

        /// <summary>
        /// Hides the monitor panel, collapses the second split panel, syncs the menu check mark and
        /// stores the choice in settings, which FormMain_FormClosing saves.
        /// </summary>
        private void showMonitor(bool show)
        {
            this.panelMonitor.Visible = show;
            this.splitContUnitMonitor.Panel2Collapsed = !show;
            this.menuItemShowMonitor.Checked = show;
            this.settings.showMonitor = show;
        }

        private void menuItemToolsAddressCheck_Click(object sender, EventArgs e)
        {
            // The address check window is modeless and owned by this form; it receives
            // selectTabAndNode so it can jump to a unit in the tree.
            FormAddressCheck formAddrCheck = new FormAddressCheck(this.project, this.selectTabAndNode);
            formAddrCheck.Show(this);
        }

        private void menuItemExportProjectUnits_Click(object sender, EventArgs e) 
        {
            exportProject();
        }

        
        private void exportProject()
        {
            using(FormExport formExport = new FormExport(this.project))
            {
                DialogResult result = formExport.ShowDialog();

                // The export dialog's message is shown on OK and on Abort; any other result shows
                // nothing.
                if(result == DialogResult.OK || result == DialogResult.Abort)
                {
                    this.statusBar.addStatusMessage(formExport.returnMessage, formExport.returnMessageMore, formExport.returnState);
                }
            }
        }

        private void menuItemFileNewProject_Click(object sender, EventArgs e)
        {
            // this is fired catching closingUnit and saving project before creatin new project
            if(!this.project.close())
                return;

            // false selects the runtime branch: a new empty project is opened, its units cleared,
            // and an asynchronous bus reload fills it.
            this.openNewCurrentProject(false, string.Empty);
        }

        #endregion Menu_TreeView_Other_Callbacks

        #region TreeView_Context_Menu_Callbacks

        private void changeSerialToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Uses the same condition as label editing; on success the tree is rebuilt because the
            // unit Id is the node Name.
            if(!UnitAbstract.changeLabelCondition(this.nodeRightClicked.Tag))
                return;

            if(this.changeSerialNumber(this.nodeRightClicked.Tag))
                this.loadTreeList();
        }

        private void changeLabeltoolStripMenuItem_Click(object sender, EventArgs e)
        {
            if(!typeof(UnitAbstract).IsInstanceOfType(this.nodeRightClicked.Tag) || !((UnitAbstract) this.nodeRightClicked.Tag).Active)
                return;

            // BeginEdit starts in-place editing, which goes through treeViewMain_BeforeLabelEdit
            // and treeViewMain_AfterLabelEdit.
            this.nodeRightClicked.BeginEdit();
        }

        private void addUnitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The project adds the unit and calls selectTabAndReloadTree to show it; failures
                // are shown in the status bar.
                this.project.addNewUnit(this.selectTabAndReloadTree);
            }
            catch(Exception ex)
            {
                this.statusBar.addStatusMessage(Exceptions.Error, ex.Message + Environment.NewLine + ex.StackTrace, Classes.statusMessageType.Error);
                ExceptionHandler.handleThis(ex);
            }
        }

        private void deleteUnitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The Object menu deletes the selected node's unit, not the right-clicked one;
            // nodeSelected decides whether this item is enabled.
            if(this.treeViewMain.SelectedNode != null && typeof(UnitAbstract).IsInstanceOfType(this.treeViewMain.SelectedNode.Tag))
            {
                try
                {
                    this.project.deleteUnit((UnitAbstract) this.treeViewMain.SelectedNode.Tag, this.loadTreeList);
                }
                catch(Exception ex)
                {
                    this.statusBar.addStatusMessage(Exceptions.Error, ex.Message + Environment.NewLine + ex.StackTrace, Classes.statusMessageType.Error);
                    ExceptionHandler.handleThis(ex);
                }
            }
        }

        #endregion TreeView_Context_Menu_Callbacks

        #region Buttons_Toolbar_Callbacks

        private void toolStripButton_ReloadBus_Click(object sender, EventArgs e)
        {
            this.reloadBus();
        }

        private void toolStripButton_Settings_Click(object sender, EventArgs e)
        {
            this.showSettingsDialog();
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The context menu deletes the right-clicked unit and rebuilds the tree through the
            // loadTreeList callback.
            if(typeof(UnitAbstract).IsInstanceOfType(this.nodeRightClicked.Tag))
            {
                try
                {
                    this.project.deleteUnit((UnitAbstract) this.nodeRightClicked.Tag, this.loadTreeList);
                }
                catch(Exception ex)
                {
                    this.statusBar.addStatusMessage(Exceptions.Error, ex.Message + Environment.NewLine + ex.StackTrace, Classes.statusMessageType.Error);
                    ExceptionHandler.handleThis(ex);
                }
                return;
            }
        }

        /// <summary>
        /// Called by the protocol's ConnectionStateChanged event and once with false from
        /// InitializeComponentManually; the button text names the action the next click takes.
        /// </summary>
        public void setConnectionIcon(bool connectionStatus)
        {
            if(connectionStatus)
            {
                this.toolStripButton_PortConnect.Image = icons.portConnected;
                this.toolStripButton_PortConnect.Text = Resources.Default.DisconnectPort;
            }
            else
            {
                this.toolStripButton_PortConnect.Image = icons.portNotConnected;
                this.toolStripButton_PortConnect.Text = Resources.Default.ConnectPort;
            }
        }

        private void PortConnect_Click(object sender, EventArgs e)
        {
            // Toggles the port on the protocol's current state; exceptions from connecting or
            // disconnecting are not caught here.
            if(this.protocol.PortConnected)
            {
                this.protocol.disconnectPort();
            }
            else
            {
                this.protocol.connectPort();
            }
        }

        #endregion Buttons_Toolbar_Callbacks

        private void testToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            // Opens two modeless windows; the menu item is hidden by InitializeComponentManually.
            FormScenes formScenes = new FormScenes();
            formScenes.Show();
            FormScreens formScreens = new FormScreens();
            formScreens.Show();
        }

        void protocol_StatusBarMessage(string message, string moreInfo, statusMessageType type)
        {
            // Forwards a protocol status message unchanged to the status bar.
            this.statusBar.addStatusMessage(message, moreInfo, type);
        }

        private void btnMonitorRun_Click(object sender, EventArgs e)
        {
            // Toggles monitor.running; the button image shows the action of the next click, pause
            // while running and play while stopped, with the matching toolTipGeneral text.
            if (monitor.running)
            {
                monitor.running = false;
                this.btnMonitorRun.Image = icons.play;
                this.toolTipGeneral.SetToolTip(this.btnMonitorRun, Default.monitorRunToolTipRun);
            } else
            {
                monitor.running = true;
                this.btnMonitorRun.Image = icons.pause;
                this.toolTipGeneral.SetToolTip(this.btnMonitorRun, Default.monitorRunToolTipStop);
            }
        }

        private void btnMonitorSendCmd_Click(object sender, EventArgs e)
        {
            this.sendCommand();
        }

        private void btnMonitorClear_Click(object sender, EventArgs e)
        {
            monitor.clear();
        }

        private void lbMonitor_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+C copies with the same argument as the Copy menu item; Copy All passes true.
            if (e.Control && e.KeyCode == Keys.C && this.monitor != null)
            {
                monitor.CopyToClipboard(false);
            }
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            monitor.CopyToClipboard(false);
        }

        private void copyAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            monitor.CopyToClipboard(true);
        }

        private void InitializeComponentManually()
        {
            // Images are registered under the enum member names that loadTreeListProject and
            // nodeSetToolTipAndImage later use as ImageKey values.
            ImageList treeViewImageList = new ImageList();
            treeViewImageList.ColorDepth = ColorDepth.Depth32Bit;
            treeViewImageList.Images.Add(treeViewIcons.Normal.ToString(), icons.unit);
            treeViewImageList.Images.Add(treeViewIcons.ActiveConnected.ToString(), icons.unitActiveConnected);
            treeViewImageList.Images.Add(treeViewIcons.ActiveDisconnected.ToString(), icons.unitActiveDisconnected);
            treeViewImageList.Images.Add(treeViewIcons.New.ToString(), icons.unitNew);
            treeViewImageList.Images.Add(treeViewIcons.NewConnected.ToString(), icons.unitNewConnected);
            treeViewImageList.Images.Add(treeViewIcons.InactiveDisconnected.ToString(), icons.unitDisconnected);
            treeViewImageList.Images.Add(treeViewIcons.InactiveConnected.ToString(), icons.unitInactiveConnected);
            treeViewImageList.Images.Add(treeViewIcons.Project.ToString(), icons.project);
            treeViewImageList.Images.Add(treeViewIcons.ProjectActive.ToString(), icons.projectActive);
            treeViewImageList.Images.Add(treeViewIcons.ProjectConnected.ToString(), icons.projectConnected);
            treeViewImageList.Images.Add(treeViewIcons.Folder.ToString(), icons.folder);
            treeViewImageList.Images.Add(treeViewIcons.FolderConnected.ToString(), icons.folderConnected);
            treeViewImageList.Images.Add(treeViewIcons.Archive.ToString(), icons.archive);
            this.treeViewMain.ImageList = treeViewImageList;

            // First and only subscription without a preceding remove; later rebuilds detach and
            // reattach the same handlers.
            this.AddTreeViewListeners();

            this.btnMonitorRun.Text = String.Empty;
            // toolTipGeneral holds the short monitor button tips, separate from ttVerbose, whose
            // activity depends on a setting.
            this.toolTipGeneral = new ToolTip();
            // Sets the same image and tooltip pair that btnMonitorRun_Click sets when it turns
            // running on.
            this.btnMonitorRun.Image = icons.pause;
            this.toolTipGeneral.SetToolTip(this.btnMonitorRun, Default.monitorRunToolTipStop);
            this.toolTipGeneral.SetToolTip(this.btnMonitorSendCmd, Default.monitorSendCommand);
            this.btnMonitorClear.Image = icons.stop;
            this.toolTipGeneral.SetToolTip(this.btnMonitorClear, Default.monitorClear);

            // The connect button starts in the disconnected state until the protocol reports
            // otherwise.
            this.setConnectionIcon(false);

            // Verbose tooltips from the resources are switched on or off by a setting.
            this.ttVerbose.Active = this.settings.enableVerboseTooltips;

            // These two menu items are hidden from the menu.
            this.testToolStripMenuItem.Visible = false;
            this.menuItemToolsLocate.Visible = false;
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Stores the archive directory and, when enabled, the window bounds and both
                // splitter distances, then writes settings; any exception is logged as a warning
                // so closing is not blocked.
                if(this.settings.saveArchivePathOnExit)
                    this.settings.archiveDirectory = this.archive.ArchiveDir;

                if(this.settings.remememberLastWindowPosition)
                {
                    this.settings.lastWinPosition = this.Bounds;
                    this.settings.splitter1 = this.splitContTreeUnit.SplitterDistance;
                    this.settings.splitter2 = this.splitContUnitMonitor.SplitterDistance;
                }

                Classes.Settings.saveSettings();
            }
            catch(Exception ex)
            {
                ExceptionHandler.handleThis(ex, statusMessageType.Warning);
            }
        }

        /// <summary>
        /// after form load make form active, scroll List box to last entry
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // Brings the window to the front after the splash closes and scrolls the monitor list
            // to its last entry when a monitor exists.
            base.OnLoad(e);
            this.Activate();

            if (this.protocol != null && this.monitor != null)
                this.monitor.scrollToLast();
        }

        #region Exit_&_Help

        public void closePEX()
        {
            // Close raises FormClosing, which saves settings, before the form is disposed and the
            // message loop is ended.
            this.Close();
            this.Dispose(true);
            Application.Exit();
        }

        private void toolStripButton_Help_Click(object sender, EventArgs e)
        {
            this.showHelpContents();
        }

        private void menuItemHelpHelp_Click(object sender, EventArgs e)
        {
            this.showHelpContents();
        }

        /// <summary>
        /// Opens the help file at the index when no unit panel is shown, otherwise at a topic
        /// chosen by the panel's class; any other ControlUnitAbstract, such as the welcome or
        /// project panel, gets the general topic, and the cursor is restored in finally.
        /// </summary>
        private void showHelpContents()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (this.panelUnit == null || this.panelUnit.Controls == null || this.panelUnit.Controls.Count == 0
                    || this.panelUnit.Controls[0] == null || !typeof(ControlUnitAbstract).IsInstanceOfType(panelUnit.Controls[0])
                   )
                {
                    Help.ShowHelp(this, Classes.Settings.generalHelp, HelpNavigator.Index);
                }
                else if (typeof(ControlPER610).IsInstanceOfType(this.panelUnit.Controls[0]))
                    Help.ShowHelp(this, Classes.Settings.generalHelp, HelpNavigator.TopicId, "1310");
                else if (typeof(ControlDimmer).IsInstanceOfType(this.panelUnit.Controls[0]))
                    Help.ShowHelp(this, Classes.Settings.generalHelp, HelpNavigator.TopicId, "1320");
                else if (typeof(ControlPEF150).IsInstanceOfType(this.panelUnit.Controls[0]))
                    Help.ShowHelp(this, Classes.Settings.generalHelp, HelpNavigator.TopicId, "1330");
                else Help.ShowHelp(this, Classes.Settings.generalHelp, HelpNavigator.TopicId, "1100");
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        #endregion Exit_&_Help
    }
}
