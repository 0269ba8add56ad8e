namespace PEX2
{
    partial class FormMain
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.splitContTreeUnit = new System.Windows.Forms.SplitContainer();
            this.treeViewMain = new System.Windows.Forms.TreeView();
            this.splitContUnitMonitor = new System.Windows.Forms.SplitContainer();
            this.panelUnit = new System.Windows.Forms.Panel();
            this.panelMonitor = new System.Windows.Forms.Panel();
            this.lbMonitor = new System.Windows.Forms.ListBox();
            this.cmMonitor = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelMonitorControls = new System.Windows.Forms.Panel();
            this.lblMonitorHelp = new System.Windows.Forms.Label();
            this.btnMonitorClear = new System.Windows.Forms.Button();
            this.btnMonitorRun = new System.Windows.Forms.Button();
            this.btnMonitorSendCmd = new System.Windows.Forms.Button();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemNewProject = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFileOpenProject = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFileSaveProject = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFileSaveProjectAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemFileChangeArchiveDir = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemToolsLocate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemToolsReload = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemToolsAddressCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemToolsEnterCommand = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemToolsSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToPortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemShowMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemExportProjectUnits = new System.Windows.Forms.ToolStripMenuItem();
            this.objectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addUnitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteUnitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHelpHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_PortConnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_ReloadBus = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Settings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Help = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusDropDownToolStrip = new System.Windows.Forms.ToolStripDropDownButton();
            this.statusStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.panelBackground = new System.Windows.Forms.Panel();
            this.cmArchiveProject = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.projectInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmArchive = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.changeArchDirToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmUnit = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openUnitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeLabeltoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeSerialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.copyUnitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteUnitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmCurrentProject = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pasteAsNewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ttVerbose = new System.Windows.Forms.ToolTip(this.components);
            this.splitContTreeUnit.Panel1.SuspendLayout();
            this.splitContTreeUnit.Panel2.SuspendLayout();
            this.splitContTreeUnit.SuspendLayout();
            this.splitContUnitMonitor.Panel1.SuspendLayout();
            this.splitContUnitMonitor.Panel2.SuspendLayout();
            this.splitContUnitMonitor.SuspendLayout();
            this.panelMonitor.SuspendLayout();
            this.cmMonitor.SuspendLayout();
            this.panelMonitorControls.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.panelBackground.SuspendLayout();
            this.cmArchiveProject.SuspendLayout();
            this.cmArchive.SuspendLayout();
            this.cmUnit.SuspendLayout();
            this.cmCurrentProject.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContTreeUnit
            // 
            this.splitContTreeUnit.AccessibleDescription = null;
            this.splitContTreeUnit.AccessibleName = null;
            resources.ApplyResources(this.splitContTreeUnit, "splitContTreeUnit");
            this.splitContTreeUnit.BackgroundImage = null;
            this.splitContTreeUnit.Font = null;
            this.splitContTreeUnit.Name = "splitContTreeUnit";
            // 
            // splitContTreeUnit.Panel1
            // 
            this.splitContTreeUnit.Panel1.AccessibleDescription = null;
            this.splitContTreeUnit.Panel1.AccessibleName = null;
            resources.ApplyResources(this.splitContTreeUnit.Panel1, "splitContTreeUnit.Panel1");
            this.splitContTreeUnit.Panel1.BackgroundImage = null;
            this.splitContTreeUnit.Panel1.Controls.Add(this.treeViewMain);
            this.splitContTreeUnit.Panel1.Font = null;
            this.ttVerbose.SetToolTip(this.splitContTreeUnit.Panel1, resources.GetString("splitContTreeUnit.Panel1.ToolTip"));
            // 
            // splitContTreeUnit.Panel2
            // 
            this.splitContTreeUnit.Panel2.AccessibleDescription = null;
            this.splitContTreeUnit.Panel2.AccessibleName = null;
            resources.ApplyResources(this.splitContTreeUnit.Panel2, "splitContTreeUnit.Panel2");
            this.splitContTreeUnit.Panel2.BackgroundImage = null;
            this.splitContTreeUnit.Panel2.Controls.Add(this.splitContUnitMonitor);
            this.splitContTreeUnit.Panel2.Font = null;
            this.ttVerbose.SetToolTip(this.splitContTreeUnit.Panel2, resources.GetString("splitContTreeUnit.Panel2.ToolTip"));
            this.splitContTreeUnit.TabStop = false;
            this.ttVerbose.SetToolTip(this.splitContTreeUnit, resources.GetString("splitContTreeUnit.ToolTip"));
            // 
            // treeViewMain
            // 
            this.treeViewMain.AccessibleDescription = null;
            this.treeViewMain.AccessibleName = null;
            this.treeViewMain.AllowDrop = true;
            resources.ApplyResources(this.treeViewMain, "treeViewMain");
            this.treeViewMain.BackgroundImage = null;
            this.treeViewMain.Font = null;
            this.treeViewMain.HideSelection = false;
            this.treeViewMain.LabelEdit = true;
            this.treeViewMain.Name = "treeViewMain";
            this.ttVerbose.SetToolTip(this.treeViewMain, resources.GetString("treeViewMain.ToolTip"));
            // 
            // splitContUnitMonitor
            // 
            this.splitContUnitMonitor.AccessibleDescription = null;
            this.splitContUnitMonitor.AccessibleName = null;
            resources.ApplyResources(this.splitContUnitMonitor, "splitContUnitMonitor");
            this.splitContUnitMonitor.BackgroundImage = null;
            this.splitContUnitMonitor.Font = null;
            this.splitContUnitMonitor.Name = "splitContUnitMonitor";
            // 
            // splitContUnitMonitor.Panel1
            // 
            this.splitContUnitMonitor.Panel1.AccessibleDescription = null;
            this.splitContUnitMonitor.Panel1.AccessibleName = null;
            resources.ApplyResources(this.splitContUnitMonitor.Panel1, "splitContUnitMonitor.Panel1");
            this.splitContUnitMonitor.Panel1.BackgroundImage = null;
            this.splitContUnitMonitor.Panel1.Controls.Add(this.panelUnit);
            this.splitContUnitMonitor.Panel1.Font = null;
            this.ttVerbose.SetToolTip(this.splitContUnitMonitor.Panel1, resources.GetString("splitContUnitMonitor.Panel1.ToolTip"));
            // 
            // splitContUnitMonitor.Panel2
            // 
            this.splitContUnitMonitor.Panel2.AccessibleDescription = null;
            this.splitContUnitMonitor.Panel2.AccessibleName = null;
            resources.ApplyResources(this.splitContUnitMonitor.Panel2, "splitContUnitMonitor.Panel2");
            this.splitContUnitMonitor.Panel2.BackgroundImage = null;
            this.splitContUnitMonitor.Panel2.Controls.Add(this.panelMonitor);
            this.splitContUnitMonitor.Panel2.Font = null;
            this.ttVerbose.SetToolTip(this.splitContUnitMonitor.Panel2, resources.GetString("splitContUnitMonitor.Panel2.ToolTip"));
            this.splitContUnitMonitor.TabStop = false;
            this.ttVerbose.SetToolTip(this.splitContUnitMonitor, resources.GetString("splitContUnitMonitor.ToolTip"));
            // 
            // panelUnit
            // 
            this.panelUnit.AccessibleDescription = null;
            this.panelUnit.AccessibleName = null;
            resources.ApplyResources(this.panelUnit, "panelUnit");
            this.panelUnit.BackgroundImage = null;
            this.panelUnit.Font = null;
            this.panelUnit.MinimumSize = new System.Drawing.Size(380, 280);
            this.panelUnit.Name = "panelUnit";
            this.ttVerbose.SetToolTip(this.panelUnit, resources.GetString("panelUnit.ToolTip"));
            // 
            // panelMonitor
            // 
            this.panelMonitor.AccessibleDescription = null;
            this.panelMonitor.AccessibleName = null;
            resources.ApplyResources(this.panelMonitor, "panelMonitor");
            this.panelMonitor.BackgroundImage = null;
            this.panelMonitor.Controls.Add(this.lbMonitor);
            this.panelMonitor.Controls.Add(this.panelMonitorControls);
            this.panelMonitor.Font = null;
            this.panelMonitor.MinimumSize = new System.Drawing.Size(150, 200);
            this.panelMonitor.Name = "panelMonitor";
            this.ttVerbose.SetToolTip(this.panelMonitor, resources.GetString("panelMonitor.ToolTip"));
            // 
            // lbMonitor
            // 
            this.lbMonitor.AccessibleDescription = null;
            this.lbMonitor.AccessibleName = null;
            resources.ApplyResources(this.lbMonitor, "lbMonitor");
            this.lbMonitor.BackgroundImage = null;
            this.lbMonitor.ContextMenuStrip = this.cmMonitor;
            this.lbMonitor.Font = null;
            this.lbMonitor.FormattingEnabled = true;
            this.lbMonitor.Items.AddRange(new object[] {
            resources.GetString("lbMonitor.Items")});
            this.lbMonitor.MinimumSize = new System.Drawing.Size(4, 100);
            this.lbMonitor.Name = "lbMonitor";
            this.lbMonitor.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.ttVerbose.SetToolTip(this.lbMonitor, resources.GetString("lbMonitor.ToolTip"));
            this.lbMonitor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbMonitor_KeyDown);
            // 
            // cmMonitor
            // 
            this.cmMonitor.AccessibleDescription = null;
            this.cmMonitor.AccessibleName = null;
            resources.ApplyResources(this.cmMonitor, "cmMonitor");
            this.cmMonitor.BackgroundImage = null;
            this.cmMonitor.Font = null;
            this.cmMonitor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem,
            this.copyAllToolStripMenuItem});
            this.cmMonitor.Name = "cmMonitor";
            this.cmMonitor.ShowImageMargin = false;
            this.ttVerbose.SetToolTip(this.cmMonitor, resources.GetString("cmMonitor.ToolTip"));
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.AccessibleDescription = null;
            this.copyToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.BackgroundImage = null;
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // copyAllToolStripMenuItem
            // 
            this.copyAllToolStripMenuItem.AccessibleDescription = null;
            this.copyAllToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.copyAllToolStripMenuItem, "copyAllToolStripMenuItem");
            this.copyAllToolStripMenuItem.BackgroundImage = null;
            this.copyAllToolStripMenuItem.Name = "copyAllToolStripMenuItem";
            this.copyAllToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.copyAllToolStripMenuItem.Click += new System.EventHandler(this.copyAllToolStripMenuItem_Click);
            // 
            // panelMonitorControls
            // 
            this.panelMonitorControls.AccessibleDescription = null;
            this.panelMonitorControls.AccessibleName = null;
            resources.ApplyResources(this.panelMonitorControls, "panelMonitorControls");
            this.panelMonitorControls.BackgroundImage = null;
            this.panelMonitorControls.Controls.Add(this.lblMonitorHelp);
            this.panelMonitorControls.Controls.Add(this.btnMonitorClear);
            this.panelMonitorControls.Controls.Add(this.btnMonitorRun);
            this.panelMonitorControls.Controls.Add(this.btnMonitorSendCmd);
            this.panelMonitorControls.Font = null;
            this.panelMonitorControls.Name = "panelMonitorControls";
            this.ttVerbose.SetToolTip(this.panelMonitorControls, resources.GetString("panelMonitorControls.ToolTip"));
            // 
            // lblMonitorHelp
            // 
            this.lblMonitorHelp.AccessibleDescription = null;
            this.lblMonitorHelp.AccessibleName = null;
            resources.ApplyResources(this.lblMonitorHelp, "lblMonitorHelp");
            this.lblMonitorHelp.Font = null;
            this.lblMonitorHelp.Name = "lblMonitorHelp";
            this.ttVerbose.SetToolTip(this.lblMonitorHelp, resources.GetString("lblMonitorHelp.ToolTip"));
            // 
            // btnMonitorClear
            // 
            this.btnMonitorClear.AccessibleDescription = null;
            this.btnMonitorClear.AccessibleName = null;
            resources.ApplyResources(this.btnMonitorClear, "btnMonitorClear");
            this.btnMonitorClear.BackgroundImage = null;
            this.btnMonitorClear.Font = null;
            this.btnMonitorClear.Image = global::PEX2.Resources.icons.stop;
            this.btnMonitorClear.Name = "btnMonitorClear";
            this.ttVerbose.SetToolTip(this.btnMonitorClear, resources.GetString("btnMonitorClear.ToolTip"));
            this.btnMonitorClear.UseVisualStyleBackColor = true;
            this.btnMonitorClear.Click += new System.EventHandler(this.btnMonitorClear_Click);
            // 
            // btnMonitorRun
            // 
            this.btnMonitorRun.AccessibleDescription = null;
            this.btnMonitorRun.AccessibleName = null;
            resources.ApplyResources(this.btnMonitorRun, "btnMonitorRun");
            this.btnMonitorRun.BackgroundImage = null;
            this.btnMonitorRun.Font = null;
            this.btnMonitorRun.Image = global::PEX2.Resources.icons.play;
            this.btnMonitorRun.Name = "btnMonitorRun";
            this.ttVerbose.SetToolTip(this.btnMonitorRun, resources.GetString("btnMonitorRun.ToolTip"));
            this.btnMonitorRun.UseVisualStyleBackColor = true;
            this.btnMonitorRun.Click += new System.EventHandler(this.btnMonitorRun_Click);
            // 
            // btnMonitorSendCmd
            // 
            this.btnMonitorSendCmd.AccessibleDescription = null;
            this.btnMonitorSendCmd.AccessibleName = null;
            resources.ApplyResources(this.btnMonitorSendCmd, "btnMonitorSendCmd");
            this.btnMonitorSendCmd.BackgroundImage = null;
            this.btnMonitorSendCmd.Font = null;
            this.btnMonitorSendCmd.Name = "btnMonitorSendCmd";
            this.ttVerbose.SetToolTip(this.btnMonitorSendCmd, resources.GetString("btnMonitorSendCmd.ToolTip"));
            this.btnMonitorSendCmd.UseVisualStyleBackColor = true;
            this.btnMonitorSendCmd.Click += new System.EventHandler(this.btnMonitorSendCmd_Click);
            // 
            // menuStrip
            // 
            this.menuStrip.AccessibleDescription = null;
            this.menuStrip.AccessibleName = null;
            resources.ApplyResources(this.menuStrip, "menuStrip");
            this.menuStrip.BackgroundImage = null;
            this.menuStrip.Font = null;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.menuTools,
            this.objectToolStripMenuItem,
            this.menuHelp});
            this.menuStrip.Name = "menuStrip";
            this.ttVerbose.SetToolTip(this.menuStrip, resources.GetString("menuStrip.ToolTip"));
            // 
            // menuFile
            // 
            this.menuFile.AccessibleDescription = null;
            this.menuFile.AccessibleName = null;
            resources.ApplyResources(this.menuFile, "menuFile");
            this.menuFile.BackgroundImage = null;
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemNewProject,
            this.menuItemFileOpenProject,
            this.menuItemFileSaveProject,
            this.menuItemFileSaveProjectAs,
            this.toolStripSeparator1,
            this.toolStripMenuItemFileChangeArchiveDir,
            this.toolStripSeparator3,
            this.menuItemFileExit});
            this.menuFile.Name = "menuFile";
            this.menuFile.ShortcutKeyDisplayString = null;
            // 
            // menuItemNewProject
            // 
            this.menuItemNewProject.AccessibleDescription = null;
            this.menuItemNewProject.AccessibleName = null;
            resources.ApplyResources(this.menuItemNewProject, "menuItemNewProject");
            this.menuItemNewProject.BackgroundImage = null;
            this.menuItemNewProject.Name = "menuItemNewProject";
            this.menuItemNewProject.ShortcutKeyDisplayString = null;
            this.menuItemNewProject.Click += new System.EventHandler(this.menuItemFileNewProject_Click);
            // 
            // menuItemFileOpenProject
            // 
            this.menuItemFileOpenProject.AccessibleDescription = null;
            this.menuItemFileOpenProject.AccessibleName = null;
            resources.ApplyResources(this.menuItemFileOpenProject, "menuItemFileOpenProject");
            this.menuItemFileOpenProject.BackgroundImage = null;
            this.menuItemFileOpenProject.Name = "menuItemFileOpenProject";
            this.menuItemFileOpenProject.ShortcutKeyDisplayString = null;
            this.menuItemFileOpenProject.Click += new System.EventHandler(this.menuItemFileOpenProject_Click);
            // 
            // menuItemFileSaveProject
            // 
            this.menuItemFileSaveProject.AccessibleDescription = null;
            this.menuItemFileSaveProject.AccessibleName = null;
            resources.ApplyResources(this.menuItemFileSaveProject, "menuItemFileSaveProject");
            this.menuItemFileSaveProject.BackgroundImage = null;
            this.menuItemFileSaveProject.Name = "menuItemFileSaveProject";
            this.menuItemFileSaveProject.ShortcutKeyDisplayString = null;
            this.menuItemFileSaveProject.Click += new System.EventHandler(this.menuItemFileSaveProject_Click);
            // 
            // menuItemFileSaveProjectAs
            // 
            this.menuItemFileSaveProjectAs.AccessibleDescription = null;
            this.menuItemFileSaveProjectAs.AccessibleName = null;
            resources.ApplyResources(this.menuItemFileSaveProjectAs, "menuItemFileSaveProjectAs");
            this.menuItemFileSaveProjectAs.BackgroundImage = null;
            this.menuItemFileSaveProjectAs.Name = "menuItemFileSaveProjectAs";
            this.menuItemFileSaveProjectAs.ShortcutKeyDisplayString = null;
            this.menuItemFileSaveProjectAs.Click += new System.EventHandler(this.menuItemFileSaveProjectAs_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.AccessibleDescription = null;
            this.toolStripSeparator1.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // toolStripMenuItemFileChangeArchiveDir
            // 
            this.toolStripMenuItemFileChangeArchiveDir.AccessibleDescription = null;
            this.toolStripMenuItemFileChangeArchiveDir.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItemFileChangeArchiveDir, "toolStripMenuItemFileChangeArchiveDir");
            this.toolStripMenuItemFileChangeArchiveDir.BackgroundImage = null;
            this.toolStripMenuItemFileChangeArchiveDir.Name = "toolStripMenuItemFileChangeArchiveDir";
            this.toolStripMenuItemFileChangeArchiveDir.ShortcutKeyDisplayString = null;
            this.toolStripMenuItemFileChangeArchiveDir.Click += new System.EventHandler(this.changeArchiveDir);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.AccessibleDescription = null;
            this.toolStripSeparator3.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // menuItemFileExit
            // 
            this.menuItemFileExit.AccessibleDescription = null;
            this.menuItemFileExit.AccessibleName = null;
            resources.ApplyResources(this.menuItemFileExit, "menuItemFileExit");
            this.menuItemFileExit.BackgroundImage = null;
            this.menuItemFileExit.Name = "menuItemFileExit";
            this.menuItemFileExit.ShortcutKeyDisplayString = null;
            this.menuItemFileExit.Click += new System.EventHandler(this.menuItemFileExit_Click);
            // 
            // menuTools
            // 
            this.menuTools.AccessibleDescription = null;
            this.menuTools.AccessibleName = null;
            resources.ApplyResources(this.menuTools, "menuTools");
            this.menuTools.BackgroundImage = null;
            this.menuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemToolsLocate,
            this.menuItemToolsReload,
            this.menuItemToolsAddressCheck,
            this.menuItemToolsEnterCommand,
            this.menuItemToolsSettings,
            this.connectToPortToolStripMenuItem,
            this.testToolStripMenuItem,
            this.menuItemShowMonitor,
            this.menuItemExportProjectUnits});
            this.menuTools.Name = "menuTools";
            this.menuTools.ShortcutKeyDisplayString = null;
            // 
            // menuItemToolsLocate
            // 
            this.menuItemToolsLocate.AccessibleDescription = null;
            this.menuItemToolsLocate.AccessibleName = null;
            resources.ApplyResources(this.menuItemToolsLocate, "menuItemToolsLocate");
            this.menuItemToolsLocate.BackgroundImage = null;
            this.menuItemToolsLocate.Name = "menuItemToolsLocate";
            this.menuItemToolsLocate.ShortcutKeyDisplayString = null;
            // 
            // menuItemToolsReload
            // 
            this.menuItemToolsReload.AccessibleDescription = null;
            this.menuItemToolsReload.AccessibleName = null;
            resources.ApplyResources(this.menuItemToolsReload, "menuItemToolsReload");
            this.menuItemToolsReload.BackgroundImage = null;
            this.menuItemToolsReload.Name = "menuItemToolsReload";
            this.menuItemToolsReload.ShortcutKeyDisplayString = null;
            this.menuItemToolsReload.Click += new System.EventHandler(this.menuItemToolsReload_Click);
            // 
            // menuItemToolsAddressCheck
            // 
            this.menuItemToolsAddressCheck.AccessibleDescription = null;
            this.menuItemToolsAddressCheck.AccessibleName = null;
            resources.ApplyResources(this.menuItemToolsAddressCheck, "menuItemToolsAddressCheck");
            this.menuItemToolsAddressCheck.BackgroundImage = null;
            this.menuItemToolsAddressCheck.Name = "menuItemToolsAddressCheck";
            this.menuItemToolsAddressCheck.ShortcutKeyDisplayString = null;
            this.menuItemToolsAddressCheck.Click += new System.EventHandler(this.menuItemToolsAddressCheck_Click);
            // 
            // menuItemToolsEnterCommand
            // 
            this.menuItemToolsEnterCommand.AccessibleDescription = null;
            this.menuItemToolsEnterCommand.AccessibleName = null;
            resources.ApplyResources(this.menuItemToolsEnterCommand, "menuItemToolsEnterCommand");
            this.menuItemToolsEnterCommand.BackgroundImage = null;
            this.menuItemToolsEnterCommand.Name = "menuItemToolsEnterCommand";
            this.menuItemToolsEnterCommand.ShortcutKeyDisplayString = null;
            this.menuItemToolsEnterCommand.Click += new System.EventHandler(this.menuItemToolsEnterCommand_Click);
            // 
            // menuItemToolsSettings
            // 
            this.menuItemToolsSettings.AccessibleDescription = null;
            this.menuItemToolsSettings.AccessibleName = null;
            resources.ApplyResources(this.menuItemToolsSettings, "menuItemToolsSettings");
            this.menuItemToolsSettings.BackgroundImage = null;
            this.menuItemToolsSettings.Name = "menuItemToolsSettings";
            this.menuItemToolsSettings.ShortcutKeyDisplayString = null;
            this.menuItemToolsSettings.Click += new System.EventHandler(this.menuItemToolsSettings_Click);
            // 
            // connectToPortToolStripMenuItem
            // 
            this.connectToPortToolStripMenuItem.AccessibleDescription = null;
            this.connectToPortToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.connectToPortToolStripMenuItem, "connectToPortToolStripMenuItem");
            this.connectToPortToolStripMenuItem.BackgroundImage = null;
            this.connectToPortToolStripMenuItem.Name = "connectToPortToolStripMenuItem";
            this.connectToPortToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.connectToPortToolStripMenuItem.Click += new System.EventHandler(this.PortConnect_Click);
            // 
            // testToolStripMenuItem
            // 
            this.testToolStripMenuItem.AccessibleDescription = null;
            this.testToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.testToolStripMenuItem, "testToolStripMenuItem");
            this.testToolStripMenuItem.BackgroundImage = null;
            this.testToolStripMenuItem.Name = "testToolStripMenuItem";
            this.testToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.testToolStripMenuItem.Click += new System.EventHandler(this.testToolStripMenuItem_Click_1);
            // 
            // menuItemShowMonitor
            // 
            this.menuItemShowMonitor.AccessibleDescription = null;
            this.menuItemShowMonitor.AccessibleName = null;
            resources.ApplyResources(this.menuItemShowMonitor, "menuItemShowMonitor");
            this.menuItemShowMonitor.BackgroundImage = null;
            this.menuItemShowMonitor.Checked = true;
            this.menuItemShowMonitor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.menuItemShowMonitor.Name = "menuItemShowMonitor";
            this.menuItemShowMonitor.ShortcutKeyDisplayString = null;
            this.menuItemShowMonitor.Click += new System.EventHandler(this.menuItemShowMonitor_Click);
            // 
            // menuItemExportProjectUnits
            // 
            this.menuItemExportProjectUnits.AccessibleDescription = null;
            this.menuItemExportProjectUnits.AccessibleName = null;
            resources.ApplyResources(this.menuItemExportProjectUnits, "menuItemExportProjectUnits");
            this.menuItemExportProjectUnits.BackgroundImage = null;
            this.menuItemExportProjectUnits.Name = "menuItemExportProjectUnits";
            this.menuItemExportProjectUnits.ShortcutKeyDisplayString = null;
            this.menuItemExportProjectUnits.Click += new System.EventHandler(this.menuItemExportProjectUnits_Click);
            // 
            // objectToolStripMenuItem
            // 
            this.objectToolStripMenuItem.AccessibleDescription = null;
            this.objectToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.objectToolStripMenuItem, "objectToolStripMenuItem");
            this.objectToolStripMenuItem.BackgroundImage = null;
            this.objectToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addUnitToolStripMenuItem,
            this.deleteUnitToolStripMenuItem});
            this.objectToolStripMenuItem.Name = "objectToolStripMenuItem";
            this.objectToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // addUnitToolStripMenuItem
            // 
            this.addUnitToolStripMenuItem.AccessibleDescription = null;
            this.addUnitToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.addUnitToolStripMenuItem, "addUnitToolStripMenuItem");
            this.addUnitToolStripMenuItem.BackgroundImage = null;
            this.addUnitToolStripMenuItem.Name = "addUnitToolStripMenuItem";
            this.addUnitToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.addUnitToolStripMenuItem.Click += new System.EventHandler(this.addUnitToolStripMenuItem_Click);
            // 
            // deleteUnitToolStripMenuItem
            // 
            this.deleteUnitToolStripMenuItem.AccessibleDescription = null;
            this.deleteUnitToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.deleteUnitToolStripMenuItem, "deleteUnitToolStripMenuItem");
            this.deleteUnitToolStripMenuItem.BackgroundImage = null;
            this.deleteUnitToolStripMenuItem.Name = "deleteUnitToolStripMenuItem";
            this.deleteUnitToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.deleteUnitToolStripMenuItem.Click += new System.EventHandler(this.deleteUnitToolStripMenuItem_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.AccessibleDescription = null;
            this.menuHelp.AccessibleName = null;
            resources.ApplyResources(this.menuHelp, "menuHelp");
            this.menuHelp.BackgroundImage = null;
            this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemHelpHelp,
            this.menuItemHelpAbout});
            this.menuHelp.Name = "menuHelp";
            this.menuHelp.ShortcutKeyDisplayString = null;
            // 
            // menuItemHelpHelp
            // 
            this.menuItemHelpHelp.AccessibleDescription = null;
            this.menuItemHelpHelp.AccessibleName = null;
            resources.ApplyResources(this.menuItemHelpHelp, "menuItemHelpHelp");
            this.menuItemHelpHelp.BackgroundImage = null;
            this.menuItemHelpHelp.Name = "menuItemHelpHelp";
            this.menuItemHelpHelp.ShortcutKeyDisplayString = null;
            this.menuItemHelpHelp.Click += new System.EventHandler(this.menuItemHelpHelp_Click);
            // 
            // menuItemHelpAbout
            // 
            this.menuItemHelpAbout.AccessibleDescription = null;
            this.menuItemHelpAbout.AccessibleName = null;
            resources.ApplyResources(this.menuItemHelpAbout, "menuItemHelpAbout");
            this.menuItemHelpAbout.BackgroundImage = null;
            this.menuItemHelpAbout.Name = "menuItemHelpAbout";
            this.menuItemHelpAbout.ShortcutKeyDisplayString = null;
            this.menuItemHelpAbout.Click += new System.EventHandler(this.menuItemHelpAbout_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.AccessibleDescription = null;
            this.toolStrip.AccessibleName = null;
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.BackgroundImage = null;
            this.toolStrip.Font = null;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_PortConnect,
            this.toolStripButton_ReloadBus,
            this.toolStripButton_Settings,
            this.toolStripButton_Help});
            this.toolStrip.Name = "toolStrip";
            this.ttVerbose.SetToolTip(this.toolStrip, resources.GetString("toolStrip.ToolTip"));
            // 
            // toolStripButton_PortConnect
            // 
            this.toolStripButton_PortConnect.AccessibleDescription = null;
            this.toolStripButton_PortConnect.AccessibleName = null;
            resources.ApplyResources(this.toolStripButton_PortConnect, "toolStripButton_PortConnect");
            this.toolStripButton_PortConnect.BackgroundImage = null;
            this.toolStripButton_PortConnect.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.toolStripButton_PortConnect.Name = "toolStripButton_PortConnect";
            this.toolStripButton_PortConnect.Click += new System.EventHandler(this.PortConnect_Click);
            // 
            // toolStripButton_ReloadBus
            // 
            this.toolStripButton_ReloadBus.AccessibleDescription = null;
            this.toolStripButton_ReloadBus.AccessibleName = null;
            resources.ApplyResources(this.toolStripButton_ReloadBus, "toolStripButton_ReloadBus");
            this.toolStripButton_ReloadBus.BackgroundImage = null;
            this.toolStripButton_ReloadBus.Image = global::PEX2.Properties.Resources.reloadBus;
            this.toolStripButton_ReloadBus.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.toolStripButton_ReloadBus.Name = "toolStripButton_ReloadBus";
            this.toolStripButton_ReloadBus.Click += new System.EventHandler(this.toolStripButton_ReloadBus_Click);
            // 
            // toolStripButton_Settings
            // 
            this.toolStripButton_Settings.AccessibleDescription = null;
            this.toolStripButton_Settings.AccessibleName = null;
            resources.ApplyResources(this.toolStripButton_Settings, "toolStripButton_Settings");
            this.toolStripButton_Settings.BackgroundImage = null;
            this.toolStripButton_Settings.Image = global::PEX2.Properties.Resources.settings;
            this.toolStripButton_Settings.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.toolStripButton_Settings.Name = "toolStripButton_Settings";
            this.toolStripButton_Settings.Click += new System.EventHandler(this.toolStripButton_Settings_Click);
            // 
            // toolStripButton_Help
            // 
            this.toolStripButton_Help.AccessibleDescription = null;
            this.toolStripButton_Help.AccessibleName = null;
            resources.ApplyResources(this.toolStripButton_Help, "toolStripButton_Help");
            this.toolStripButton_Help.BackgroundImage = null;
            this.toolStripButton_Help.Image = global::PEX2.Properties.Resources.help;
            this.toolStripButton_Help.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.toolStripButton_Help.Name = "toolStripButton_Help";
            this.toolStripButton_Help.Click += new System.EventHandler(this.toolStripButton_Help_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.AccessibleDescription = null;
            this.statusStrip.AccessibleName = null;
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.BackgroundImage = null;
            this.statusStrip.Font = null;
            this.statusStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusDropDownToolStrip,
            this.statusStripProgressBar});
            this.statusStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.ShowItemToolTips = true;
            this.ttVerbose.SetToolTip(this.statusStrip, resources.GetString("statusStrip.ToolTip"));
            // 
            // statusDropDownToolStrip
            // 
            this.statusDropDownToolStrip.AccessibleDescription = null;
            this.statusDropDownToolStrip.AccessibleName = null;
            resources.ApplyResources(this.statusDropDownToolStrip, "statusDropDownToolStrip");
            this.statusDropDownToolStrip.BackgroundImage = null;
            this.statusDropDownToolStrip.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.statusDropDownToolStrip.Name = "statusDropDownToolStrip";
            // 
            // statusStripProgressBar
            // 
            this.statusStripProgressBar.AccessibleDescription = null;
            this.statusStripProgressBar.AccessibleName = null;
            this.statusStripProgressBar.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.statusStripProgressBar, "statusStripProgressBar");
            this.statusStripProgressBar.Margin = new System.Windows.Forms.Padding(4, 1, 10, 1);
            this.statusStripProgressBar.Name = "statusStripProgressBar";
            this.statusStripProgressBar.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.statusStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // panelBackground
            // 
            this.panelBackground.AccessibleDescription = null;
            this.panelBackground.AccessibleName = null;
            resources.ApplyResources(this.panelBackground, "panelBackground");
            this.panelBackground.BackgroundImage = null;
            this.panelBackground.Controls.Add(this.splitContTreeUnit);
            this.panelBackground.Font = null;
            this.panelBackground.Name = "panelBackground";
            this.ttVerbose.SetToolTip(this.panelBackground, resources.GetString("panelBackground.ToolTip"));
            // 
            // cmArchiveProject
            // 
            this.cmArchiveProject.AccessibleDescription = null;
            this.cmArchiveProject.AccessibleName = null;
            resources.ApplyResources(this.cmArchiveProject, "cmArchiveProject");
            this.cmArchiveProject.BackgroundImage = null;
            this.cmArchiveProject.Font = null;
            this.cmArchiveProject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openProjectToolStripMenuItem,
            this.projectInfoToolStripMenuItem});
            this.cmArchiveProject.Name = "cmArchiveProject";
            this.cmArchiveProject.ShowImageMargin = false;
            this.ttVerbose.SetToolTip(this.cmArchiveProject, resources.GetString("cmArchiveProject.ToolTip"));
            // 
            // openProjectToolStripMenuItem
            // 
            this.openProjectToolStripMenuItem.AccessibleDescription = null;
            this.openProjectToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.openProjectToolStripMenuItem, "openProjectToolStripMenuItem");
            this.openProjectToolStripMenuItem.BackgroundImage = null;
            this.openProjectToolStripMenuItem.Name = "openProjectToolStripMenuItem";
            this.openProjectToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.openProjectToolStripMenuItem.Click += new System.EventHandler(this.openProjectFromTree);
            // 
            // projectInfoToolStripMenuItem
            // 
            this.projectInfoToolStripMenuItem.AccessibleDescription = null;
            this.projectInfoToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.projectInfoToolStripMenuItem, "projectInfoToolStripMenuItem");
            this.projectInfoToolStripMenuItem.BackgroundImage = null;
            this.projectInfoToolStripMenuItem.Name = "projectInfoToolStripMenuItem";
            this.projectInfoToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.projectInfoToolStripMenuItem.Click += new System.EventHandler(this.projectInfoToolStripMenuItem_Click);
            // 
            // cmArchive
            // 
            this.cmArchive.AccessibleDescription = null;
            this.cmArchive.AccessibleName = null;
            resources.ApplyResources(this.cmArchive, "cmArchive");
            this.cmArchive.BackgroundImage = null;
            this.cmArchive.Font = null;
            this.cmArchive.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.changeArchDirToolStripMenuItem});
            this.cmArchive.Name = "cmArchive";
            this.cmArchive.ShowImageMargin = false;
            this.ttVerbose.SetToolTip(this.cmArchive, resources.GetString("cmArchive.ToolTip"));
            // 
            // changeArchDirToolStripMenuItem
            // 
            this.changeArchDirToolStripMenuItem.AccessibleDescription = null;
            this.changeArchDirToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.changeArchDirToolStripMenuItem, "changeArchDirToolStripMenuItem");
            this.changeArchDirToolStripMenuItem.BackgroundImage = null;
            this.changeArchDirToolStripMenuItem.Name = "changeArchDirToolStripMenuItem";
            this.changeArchDirToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.changeArchDirToolStripMenuItem.Click += new System.EventHandler(this.changeArchiveDir);
            // 
            // cmUnit
            // 
            this.cmUnit.AccessibleDescription = null;
            this.cmUnit.AccessibleName = null;
            resources.ApplyResources(this.cmUnit, "cmUnit");
            this.cmUnit.BackgroundImage = null;
            this.cmUnit.Font = null;
            this.cmUnit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openUnitToolStripMenuItem,
            this.changeLabeltoolStripMenuItem,
            this.changeSerialToolStripMenuItem,
            this.toolStripSeparator2,
            this.copyUnitToolStripMenuItem,
            this.pasteUnitToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.cmUnit.Name = "cmUnit";
            this.cmUnit.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.cmUnit.ShowImageMargin = false;
            this.ttVerbose.SetToolTip(this.cmUnit, resources.GetString("cmUnit.ToolTip"));
            // 
            // openUnitToolStripMenuItem
            // 
            this.openUnitToolStripMenuItem.AccessibleDescription = null;
            this.openUnitToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.openUnitToolStripMenuItem, "openUnitToolStripMenuItem");
            this.openUnitToolStripMenuItem.BackgroundImage = null;
            this.openUnitToolStripMenuItem.Name = "openUnitToolStripMenuItem";
            this.openUnitToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.openUnitToolStripMenuItem.Click += new System.EventHandler(this.openUnitToolStripMenuItem_Click);
            // 
            // changeLabeltoolStripMenuItem
            // 
            this.changeLabeltoolStripMenuItem.AccessibleDescription = null;
            this.changeLabeltoolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.changeLabeltoolStripMenuItem, "changeLabeltoolStripMenuItem");
            this.changeLabeltoolStripMenuItem.BackgroundImage = null;
            this.changeLabeltoolStripMenuItem.Name = "changeLabeltoolStripMenuItem";
            this.changeLabeltoolStripMenuItem.ShortcutKeyDisplayString = null;
            this.changeLabeltoolStripMenuItem.Click += new System.EventHandler(this.changeLabeltoolStripMenuItem_Click);
            // 
            // changeSerialToolStripMenuItem
            // 
            this.changeSerialToolStripMenuItem.AccessibleDescription = null;
            this.changeSerialToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.changeSerialToolStripMenuItem, "changeSerialToolStripMenuItem");
            this.changeSerialToolStripMenuItem.BackgroundImage = null;
            this.changeSerialToolStripMenuItem.Name = "changeSerialToolStripMenuItem";
            this.changeSerialToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.changeSerialToolStripMenuItem.Click += new System.EventHandler(this.changeSerialToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.AccessibleDescription = null;
            this.toolStripSeparator2.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // copyUnitToolStripMenuItem
            // 
            this.copyUnitToolStripMenuItem.AccessibleDescription = null;
            this.copyUnitToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.copyUnitToolStripMenuItem, "copyUnitToolStripMenuItem");
            this.copyUnitToolStripMenuItem.BackgroundImage = null;
            this.copyUnitToolStripMenuItem.Name = "copyUnitToolStripMenuItem";
            this.copyUnitToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.copyUnitToolStripMenuItem.Click += new System.EventHandler(this.copyUnitToolStripMenuItem_Click);
            // 
            // pasteUnitToolStripMenuItem
            // 
            this.pasteUnitToolStripMenuItem.AccessibleDescription = null;
            this.pasteUnitToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.pasteUnitToolStripMenuItem, "pasteUnitToolStripMenuItem");
            this.pasteUnitToolStripMenuItem.BackgroundImage = null;
            this.pasteUnitToolStripMenuItem.Name = "pasteUnitToolStripMenuItem";
            this.pasteUnitToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.pasteUnitToolStripMenuItem.Click += new System.EventHandler(this.pasteUnitToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.AccessibleDescription = null;
            this.deleteToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.BackgroundImage = null;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // cmCurrentProject
            // 
            this.cmCurrentProject.AccessibleDescription = null;
            this.cmCurrentProject.AccessibleName = null;
            resources.ApplyResources(this.cmCurrentProject, "cmCurrentProject");
            this.cmCurrentProject.BackgroundImage = null;
            this.cmCurrentProject.Font = null;
            this.cmCurrentProject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pasteAsNewToolStripMenuItem});
            this.cmCurrentProject.Name = "cmCurrentProject";
            this.cmCurrentProject.ShowImageMargin = false;
            this.ttVerbose.SetToolTip(this.cmCurrentProject, resources.GetString("cmCurrentProject.ToolTip"));
            // 
            // pasteAsNewToolStripMenuItem
            // 
            this.pasteAsNewToolStripMenuItem.AccessibleDescription = null;
            this.pasteAsNewToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.pasteAsNewToolStripMenuItem, "pasteAsNewToolStripMenuItem");
            this.pasteAsNewToolStripMenuItem.BackgroundImage = null;
            this.pasteAsNewToolStripMenuItem.Name = "pasteAsNewToolStripMenuItem";
            this.pasteAsNewToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.pasteAsNewToolStripMenuItem.Click += new System.EventHandler(this.pasteAsNewToolStripMenuItem_Click);
            // 
            // ttVerbose
            // 
            this.ttVerbose.AutoPopDelay = 10000;
            this.ttVerbose.InitialDelay = 500;
            this.ttVerbose.IsBalloon = true;
            this.ttVerbose.ReshowDelay = 100;
            this.ttVerbose.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.ttVerbose.ToolTipTitle = "Nápověda";
            // 
            // FormMain
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.panelBackground);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.Font = null;
            this.HelpButton = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "FormMain";
            this.ttVerbose.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.splitContTreeUnit.Panel1.ResumeLayout(false);
            this.splitContTreeUnit.Panel2.ResumeLayout(false);
            this.splitContTreeUnit.ResumeLayout(false);
            this.splitContUnitMonitor.Panel1.ResumeLayout(false);
            this.splitContUnitMonitor.Panel2.ResumeLayout(false);
            this.splitContUnitMonitor.ResumeLayout(false);
            this.panelMonitor.ResumeLayout(false);
            this.cmMonitor.ResumeLayout(false);
            this.panelMonitorControls.ResumeLayout(false);
            this.panelMonitorControls.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panelBackground.ResumeLayout(false);
            this.cmArchiveProject.ResumeLayout(false);
            this.cmArchive.ResumeLayout(false);
            this.cmUnit.ResumeLayout(false);
            this.cmCurrentProject.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuFile;
        private System.Windows.Forms.ToolStripMenuItem menuTools;
        private System.Windows.Forms.ToolStripMenuItem menuHelp;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileOpenProject;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileSaveProject;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileSaveProjectAs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileExit;
        private System.Windows.Forms.ToolStripMenuItem menuItemToolsLocate;
        private System.Windows.Forms.ToolStripMenuItem menuItemToolsReload;
        private System.Windows.Forms.ToolStripMenuItem menuItemToolsAddressCheck;
        private System.Windows.Forms.ToolStripMenuItem menuItemToolsEnterCommand;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelpHelp;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelpAbout;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.Panel panelBackground;
        private System.Windows.Forms.SplitContainer splitContTreeUnit;
        private System.Windows.Forms.TreeView treeViewMain;
        private System.Windows.Forms.ToolStripButton toolStripButton_ReloadBus;
        private System.Windows.Forms.ToolStripProgressBar statusStripProgressBar;
        private System.Windows.Forms.ToolStripMenuItem menuItemToolsSettings;
        private System.Windows.Forms.ToolStripMenuItem connectToPortToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem testToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip cmArchiveProject;
        private System.Windows.Forms.ToolStripMenuItem openProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem projectInfoToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip cmArchive;
        private System.Windows.Forms.ToolStripMenuItem changeArchDirToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuItemShowMonitor;
        private System.Windows.Forms.ContextMenuStrip cmUnit;
        private System.Windows.Forms.ToolStripMenuItem openUnitToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem copyUnitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteUnitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeSerialToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton statusDropDownToolStrip;
        private System.Windows.Forms.ToolStripMenuItem menuItemExportProjectUnits;
        private System.Windows.Forms.Panel panelMonitor;
        private System.Windows.Forms.ListBox lbMonitor;
        private System.Windows.Forms.Panel panelMonitorControls;
        private System.Windows.Forms.Button btnMonitorClear;
        private System.Windows.Forms.Button btnMonitorRun;
        private System.Windows.Forms.Button btnMonitorSendCmd;
        private System.Windows.Forms.Panel panelUnit;
        private System.Windows.Forms.SplitContainer splitContUnitMonitor;
        private System.Windows.Forms.ToolStripMenuItem menuItemNewProject;
        private System.Windows.Forms.ContextMenuStrip cmMonitor;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem objectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addUnitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteUnitToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButton_Settings;
        private System.Windows.Forms.ToolStripButton toolStripButton_Help;
        private System.Windows.Forms.ToolStripButton toolStripButton_PortConnect;
        private System.Windows.Forms.ContextMenuStrip cmCurrentProject;
        private System.Windows.Forms.ToolStripMenuItem pasteAsNewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeLabeltoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFileChangeArchiveDir;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.Label lblMonitorHelp;
        private System.Windows.Forms.ToolTip ttVerbose;
    }
}
