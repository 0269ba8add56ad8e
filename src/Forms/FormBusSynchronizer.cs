/*
 * Shows a dialog that pairs units reported on the bus with project units of the same Id and lets
 * the user pick a direction for each pair: keep the project data, take the bus data, or write the
 * project unit to the bus. The constructor pairs the units first, into two index-aligned lists
 * plus a list of unpaired units, and grid row i always shows pair i. When there are no pairs or no
 * graphics are requested, the form builds its result on Load from the default direction and closes
 * itself. Otherwise Execute or Cancel fills resultSet through getAllUnits, which also sets the
 * status text that getStatusInfo returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PEX2;
using PEX2.Classes;
using PEX2.Resources;
using PEX2.Forms;

namespace PEX2.Forms
{
    public class FormBusSynchronizer : Form
    {
        /// <summary>
        /// Status text set by the last getAllUnits call; null until one runs, and empty when there
        /// were no pairs.
        /// </summary>
        private string successMessage;

        /// <summary>
        /// Bus units and project units that share an Id, kept index-aligned: entry i of each list
        /// is one pair, and grid row i shows it.
        /// </summary>
        private List<UnitAbstract> connectedUnitsSync;
        private List<UnitAbstract> projectUnitsSync;
        /// <summary>
        /// Units with no partner, appended after the pairs in every result; this is the caller's
        /// own list object when one input list is empty.
        /// </summary>
        private List<UnitAbstract> otherUnits;

        /// <summary>
        /// Output read after the dialog closes: the chosen unit of each pair, then otherUnits.
        /// </summary>
        public List<UnitAbstract> resultSet;
        private bool useGuiSynchronization = false;

        public bool UseGuiSynchronization
        {
            // False whenever there are no pairs, so a form with nothing to choose never builds its
            // controls. Reads connectedUnitsSync, which pairUnits must fill first.
            get { return useGuiSynchronization && connectedUnitsSync.Count>0; }
            set { useGuiSynchronization = value; }
        }

        /// <summary>
        /// Fetched anew on each access through Settings.GetSettings.
        /// </summary>
        private Settings settings { get { return Settings.GetSettings(); } }

        #region Initialization

        public FormBusSynchronizer(List<UnitAbstract> connectedUnits, List<UnitAbstract> projectUnits, bool initializeGraphics)
        {
            // Pairing must run before UseGuiSynchronization is read, because its getter counts the
            // paired list.
            this.pairUnits(connectedUnits, projectUnits);
            this.UseGuiSynchronization = initializeGraphics;
            if (this.UseGuiSynchronization)
            {
                // Without this branch gridUnits stays null, and getAllUnits takes that as the
                // signal to use the default direction.
                this.InitializeComponent();
                // Row i stays pair i: the grid is not sorted.
                foreach (DataGridViewColumn column in gridUnits.Columns) column.SortMode = DataGridViewColumnSortMode.NotSortable;
                fillGrid();
                addGridListeners();
                // Tooltips show only when verbose tooltips are enabled in settings.
                this.ttVerbose.Active = Settings.GetSettings().enableVerboseTooltips;
            }
            else Load += new EventHandler(FormBusSynchronizer_Load);
        }
        /// <summary>
        /// Subscribed only when no grid is built; it resolves every pair by the default direction
        /// and closes without showing any choices.
        /// </summary>
        void FormBusSynchronizer_Load(object sender, EventArgs e)
        {
            if (!UseGuiSynchronization)
            {
                // gridUnits is null here, so getAllUnits uses the default for each pair.
                resultSet = getAllUnits();
                Close();
                DialogResult = DialogResult.OK;
            }
            
        }
        #endregion

        #region Synchronization
        /// <summary>
        /// Pairs each bus unit with the first project unit that has the same Id. If that project
        /// unit is already taken, the bus unit stays unpaired and no later match is tried. Example:
        /// bus units A and B with Id 5 and one project unit P with Id 5 give the pair A–P, and B
        /// ends up in otherUnits.
        /// </summary>
        private void pairUnits(List<UnitAbstract> connectedUnits, List<UnitAbstract> projectUnits)
        {
            connectedUnitsSync = new List<UnitAbstract>();
            projectUnitsSync = new List<UnitAbstract>();
            otherUnits = new List<UnitAbstract>();
            // With no bus units, every project unit is unpaired and marked disconnected.
            if (connectedUnits.Count == 0)
            {
                this.otherUnits = projectUnits;
                foreach (UnitAbstract u in otherUnits) u.Connected = false;
            }
            else if (projectUnits.Count == 0)
            {
                // With no project units, the bus units pass through unchanged and keep their
                // Connected value.
                this.otherUnits = connectedUnits;
            }
            else
            {
                foreach (UnitAbstract connectedUnit in connectedUnits)
                    foreach (UnitAbstract projectUnit in projectUnits)
                    {
                        if (connectedUnit.Id == projectUnit.Id)
                        {
                            if (projectUnitsSync.Contains(projectUnit))
                            {
                                break;
                            }
                            connectedUnitsSync.Add(connectedUnit);
                            projectUnitsSync.Add(projectUnit);
                            break;
                        }
                    }
                // Leftovers from both sides go to otherUnits, bus units first; unpaired project
                // units are marked disconnected.
                foreach (UnitAbstract connectedUnit in connectedUnits)
                    if (!connectedUnitsSync.Contains(connectedUnit)) otherUnits.Add(connectedUnit);
                foreach (UnitAbstract projectUnit in projectUnits)
                    if (!projectUnitsSync.Contains(projectUnit)) { projectUnit.Connected = false; otherUnits.Add(projectUnit); }
            }
        }
        /// <summary>
        /// Uses the grid choices if a grid exists, otherwise the default direction.
        /// </summary>
        public List<UnitAbstract> getAllUnits()
        {
            return getAllUnits(false);
        }
        /// <summary>
        /// Builds the result list: one unit per pair according to its direction, then all
        /// otherUnits. cancel forces the default direction for every pair and ignores the grid. The
        /// grid columns are checked in the order OverwriteFromBus, KeepProject, ExportToBus, and a
        /// row with no box ticked falls back to OverwriteFromBus. Also sets successMessage.
        /// </summary>
        public List<UnitAbstract> getAllUnits(bool cancel)
        {
            List<UnitAbstract> sync = new List<UnitAbstract>();
            successMessage = string.Empty;
            bool fullySynchronized = true;
            for (int i = 0; i < connectedUnitsSync.Count; i++)
            {
                synchronizationDirection dir;
                // Without a grid, or on cancel, every pair takes the default direction. The
                // message then reports that default instead of a per-row choice. A default of
                // OverwriteUnitsOnBus writes the project unit here, as Execute writes a ticked row.
                if (cancel || this.gridUnits == null || this.gridUnits.Rows == null || this.gridUnits.Rows.Count < i)
                {
                    dir = settings.synchronizationDirectionDefault;
                    fullySynchronized = false;
                    if (dir == synchronizationDirection.OverwriteUnitsOnBus) connectedUnitsSync[i].Protocol.writeUnit(projectUnitsSync[i]);
                }
                else if ((bool)this.gridUnits.Rows[i].Cells["gridColOverwriteFromBus"].Value) dir = synchronizationDirection.OverwriteFromBus;
                else if ((bool)this.gridUnits.Rows[i].Cells["gridColKeepProject"].Value) dir = synchronizationDirection.keepProjectData;
                else if ((bool)this.gridUnits.Rows[i].Cells["gridColExportToBus"].Value) dir = synchronizationDirection.OverwriteUnitsOnBus;
                else dir = synchronizationDirection.OverwriteFromBus;

                // For keep and export, the project unit stands for the pair and takes over the bus
                // unit's Protocol, so later bus access uses the connection found on the bus. For
                // OverwriteFromBus, the bus unit itself goes into the result.
                switch (dir)
                {
                    case synchronizationDirection.keepProjectData:
                        projectUnitsSync[i].syncDirection = synchronizationDirection.keepProjectData;
                        projectUnitsSync[i].Connected = true;
                        projectUnitsSync[i].Protocol = connectedUnitsSync[i].Protocol;
                        sync.Add(projectUnitsSync[i]);
                        break;
                    case synchronizationDirection.OverwriteUnitsOnBus:
                        //the unit (project version) is about to be written to BUS.
                        projectUnitsSync[i].syncDirection = synchronizationDirection.OverwriteUnitsOnBus;
                        projectUnitsSync[i].Connected = true;
                        projectUnitsSync[i].Protocol = connectedUnitsSync[i].Protocol;
                        sync.Add(projectUnitsSync[i]);
                        break;
                    case synchronizationDirection.OverwriteFromBus:
                        connectedUnitsSync[i].syncDirection = synchronizationDirection.OverwriteFromBus;
                        connectedUnitsSync[i].Connected = true;
                        //the unit which has is actively being read will be pushed to the Application list of units. Label should be changed in order to avoid name collision
                        if (connectedUnitsSync[i].Label == connectedUnitsSync[i].Id && projectUnitsSync[i].Label != projectUnitsSync[i].Id) connectedUnitsSync[i].Label = projectUnitsSync[i].Label;
                        sync.Add(connectedUnitsSync[i]);
                        break;
                }
                
                
            }
            // No pairs means no message. A run driven by the default reports that default
            // direction, and a run driven by the grid reports the advanced result.
            if (projectUnitsSync.Count == 0) successMessage = string.Empty;
            else if (cancel || !fullySynchronized) switch (settings.synchronizationDirectionDefault)
                {
                    case synchronizationDirection.OverwriteFromBus:
                        successMessage = Default.SynchronizerAllPairedFromBus;
                        break;
                    case synchronizationDirection.keepProjectData:
                        successMessage = Default.SynchronizerAllPairedKeepProjects;
                        break;
                    case synchronizationDirection.OverwriteUnitsOnBus:
                        successMessage = Default.SynchronizerAllOverwritten;
                        break;
                }
            else successMessage = Default.SynchronizerAdvancedSynchronized;
            // Unpaired units follow the pairs, so the result is in pair order, then in otherUnits
            // order.
            sync.AddRange(otherUnits);
            return sync;
        }
        #endregion

        #region GridView
        private void addGridListeners()
        {
            this.gridUnits.CellClick += new DataGridViewCellEventHandler(gridUnits_CellClick);
            this.gridUnits.CellDoubleClick += new DataGridViewCellEventHandler(gridUnits_CellDoubleClick);
            this.gridUnits.KeyDown += new KeyEventHandler(gridUnits_KeyDown);
        }

        /// <summary>
        /// Enter or Space opens the comparison of the selected row's pair. With single full-row
        /// selection, at most one row is selected. Marking the key handled keeps the grid from
        /// processing it further.
        /// </summary>
        void gridUnits_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Space)
            {
                if (this.gridUnits != null && this.gridUnits.SelectedRows != null && this.gridUnits.SelectedRows.Count == 1)
                {
                    showFormCompareUnits(this.gridUnits.SelectedRows[0].Index);
                    e.Handled = true;
                }
            }
        }

        void gridUnits_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Cancels any cell edit before the comparison dialog opens.
            this.gridUnits.CancelEdit();
            if (e.RowIndex < 0) return; // a header
            showFormCompareUnits(e.RowIndex);
        }
        
        /// <summary>
        /// Shows the bus unit and the project unit of one pair, relying on row index equal to pair
        /// index. The wait cursor covers only the construction of the compare form and is reset
        /// before the modal dialog opens; the form is disposed once it closes.
        /// </summary>
        private void showFormCompareUnits(int rowIndex)
        {
            FormCompareUnits fCompare;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                fCompare = new FormCompareUnits(connectedUnitsSync[rowIndex], projectUnitsSync[rowIndex]);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            fCompare.ShowDialog();
            fCompare.Dispose();
        }
        
        /// <summary>
        /// Makes the three direction boxes of a row act like radio buttons: a click ticks the
        /// clicked box and clears the other two. Clicking a box that is already ticked leaves it
        /// ticked, so a row keeps exactly one choice.
        /// </summary>
        void gridUnits_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= this.gridUnits.RowCount || e.ColumnIndex < 0 || e.ColumnIndex >= this.gridUnits.ColumnCount) return;//probably header cell
            DataGridViewCell c = gridUnits.Rows[e.RowIndex].Cells[e.ColumnIndex];
            // Only check box cells hold bool values, so text cells are ignored here. The check box
            // columns are read-only, so the grid never toggles a box itself after this handler.
            if (c.ValueType != typeof(bool)) return;
            // Commits any pending edit before the cell values are set.
            gridUnits.EndEdit();
            switch (gridUnits.Columns[e.ColumnIndex].Name)
            {
                case "gridColExportToBus":
                    gridUnits.Rows[e.RowIndex].Cells["gridColKeepProject"].Value = false;
                    gridUnits.Rows[e.RowIndex].Cells["gridColOverwriteFromBus"].Value = false;
                    gridUnits.Rows[e.RowIndex].Cells["gridColExportToBus"].Value = true;
                    break;
                case "gridColOverwriteFromBus":
                    gridUnits.Rows[e.RowIndex].Cells["gridColExportToBus"].Value = false;
                    gridUnits.Rows[e.RowIndex].Cells["gridColKeepProject"].Value = false;
                    gridUnits.Rows[e.RowIndex].Cells["gridColOverwriteFromBus"].Value = true;
                    break;
                case "gridColKeepProject":
                    gridUnits.Rows[e.RowIndex].Cells["gridColExportToBus"].Value = false;
                    gridUnits.Rows[e.RowIndex].Cells["gridColOverwriteFromBus"].Value = false;
                    gridUnits.Rows[e.RowIndex].Cells["gridColKeepProject"].Value = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Adds one row per pair in pair order, so row i matches entry i of both paired lists. The
        /// boxes start from the default direction; Type and Id come from the bus unit and Label
        /// from the project unit.
        /// </summary>
        private void fillGrid()
        {
            gridUnits.Rows.Clear();
            for (int i = 0; i < connectedUnitsSync.Count; i++)
            {
                gridUnits.Rows.Add();
                gridUnits.Rows[i].Cells["gridColExportToBus"].Value = (settings.synchronizationDirectionDefault == synchronizationDirection.OverwriteUnitsOnBus);
                gridUnits.Rows[i].Cells["gridColOverwriteFromBus"].Value = (settings.synchronizationDirectionDefault == synchronizationDirection.OverwriteFromBus);
                gridUnits.Rows[i].Cells["gridColKeepProject"].Value = (settings.synchronizationDirectionDefault == synchronizationDirection.keepProjectData);
                gridUnits.Rows[i].Cells["gridColType"].Value = connectedUnitsSync[i].UnitType.ToString();
                gridUnits.Rows[i].Cells["gridColLabel"].Value = projectUnitsSync[i].Label;
                gridUnits.Rows[i].Cells["gridColId"].Value = connectedUnitsSync[i].Id;
                gridUnits.Rows[i].Cells["gridColChannels"].Value = getUnitChannels(i);
            }
        }

        /// <summary>
        /// Returns two lines: the project prefix followed by each project channel and a ';', then a
        /// line break, then the bus prefix with the bus channels in the same form. Example: project
        /// channels X and Y give the project prefix followed by X;Y; on the first line.
        /// </summary>
        private string getUnitChannels(int i)
        {
            string sProject = Default.UnitProject;
            string sBus = Default.UnitBus;

            foreach (string s in connectedUnitsSync[i].getChannels())
                sBus += s + ";";
            foreach (string s in projectUnitsSync[i].getChannels())
                sProject += s + ";";
            return sProject + Environment.NewLine + sBus;
        }
        #endregion

        #region Buttons
        /// <summary>
        /// Sets every row to keep the project data; the next two handlers do the same for their own
        /// direction.
        /// </summary>
        private void btnAllKeep_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow r in gridUnits.Rows)
            {
                r.Cells["gridColKeepProject"].Value = true;
                r.Cells["gridColOverwriteFromBus"].Value = false;
                r.Cells["gridColExportToBus"].Value = false;
            }
        }
        private void btnAllOverwrite_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow r in gridUnits.Rows)
            {
                r.Cells["gridColKeepProject"].Value = false;
                r.Cells["gridColOverwriteFromBus"].Value = true;
                r.Cells["gridColExportToBus"].Value = false;
            }
        }
        private void btnAllExport_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow r in gridUnits.Rows)
            {
                r.Cells["gridColKeepProject"].Value = false;
                r.Cells["gridColOverwriteFromBus"].Value = false;
                r.Cells["gridColExportToBus"].Value = true;
            }
        }
        /// <summary>
        /// Runs with no progress callback.
        /// </summary>
        private void btnExecute_Click(object sender, EventArgs e)
        {
            executeSynchronization(null);
        }
        /// <summary>
        /// Writes each project unit ticked for export through its paired bus unit's Protocol. The
        /// user confirms once, before the first write. Declining writes nothing and keeps the dialog
        /// open.
        /// </summary>
        private void executeSynchronization(ProgressInfoDlg progressInfo)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                bool changeConfirmed = false;
                // Writes happen inside the loop, one pair at a time. If writeUnit throws partway
                // through, the earlier pairs stay written and resultSet is not set.
                for (int i = 0; i < connectedUnitsSync.Count; i++)
                {
                    // Percent is the share of pairs already handled, using integer division: 4
                    // pairs report 0, 25, 50 and 75.
                    if (progressInfo != null) progressInfo(string.Empty, i * 100 / connectedUnitsSync.Count);
                    if ((bool)gridUnits.Rows[i].Cells["gridColExportToBus"].Value)
                    {
                        if (!changeConfirmed && MessageBox.Show(Default.ConfirmationOverwriteBusAll, Default.Confirmation, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                        {
                            // Nothing is written and the dialog stays open for another choice.
                            return;
                        }
                        changeConfirmed = true;
                        connectedUnitsSync[i].Protocol.writeUnit(projectUnitsSync[i]);
                    }
                }
                // getAllUnits reads the grid here and does not write the export rows again,
                // because it writes only on its default path. Setting DialogResult closes the
                // modal dialog.
                resultSet = getAllUnits(false);
                this.DialogResult = DialogResult.OK;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// The designer gives this button DialogResult.Cancel, so the form closes after this
        /// handler, and Escape reaches it through CancelButton. The result uses the default
        /// direction for every pair and ignores the grid.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            resultSet = getAllUnits(true);
        }

        /// <summary>
        /// Returns the message set by the last getAllUnits call.
        /// </summary>
        internal string getStatusInfo()
        {
            return this.successMessage;
        }

        /// <summary>
        /// Opens a topic of the general help file by its id, showing a wait cursor while the help
        /// starts.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                Help.ShowHelp(this, Settings.generalHelp, HelpNavigator.TopicId, "1410");
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btnExecute;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Null unless the form was built with graphics; getAllUnits checks for this.
        /// </summary>
        private System.Windows.Forms.DataGridView gridUnits;
        private System.Windows.Forms.ToolTip ttVerbose;
        private System.Windows.Forms.Button btnAllKeep;
        private System.Windows.Forms.Button btnAllExport;
        private System.Windows.Forms.Button btnAllOverwrite;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn gridColKeepProject;
        private System.Windows.Forms.DataGridViewCheckBoxColumn gridColOverwriteFromBus;
        private System.Windows.Forms.DataGridViewCheckBoxColumn gridColExportToBus;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColType;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColId;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColChannels;
        private System.Windows.Forms.Button btnHelp;

        /// <summary>
        /// Disposes components, which holds the tooltip, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. The three direction columns are read-only, so only the CellClick
        /// handler and the buttons change them. Users cannot add or delete rows, so the row count
        /// stays equal to the pair count. Single full-row selection supports the Enter and Space
        /// check, and columns may be reordered because the code looks cells up by column name.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBusSynchronizer));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnExecute = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnAllExport = new System.Windows.Forms.Button();
            this.btnAllOverwrite = new System.Windows.Forms.Button();
            this.btnAllKeep = new System.Windows.Forms.Button();
            this.gridUnits = new System.Windows.Forms.DataGridView();
            this.gridColKeepProject = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.gridColOverwriteFromBus = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.gridColExportToBus = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.gridColType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridColLabel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridColId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridColChannels = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ttVerbose = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridUnits)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.richTextBox1);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            this.ttVerbose.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // richTextBox1
            // 
            this.richTextBox1.AccessibleDescription = null;
            this.richTextBox1.AccessibleName = null;
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.BackColor = System.Drawing.SystemColors.Control;
            this.richTextBox1.BackgroundImage = null;
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox1.Cursor = System.Windows.Forms.Cursors.Default;
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.ttVerbose.SetToolTip(this.richTextBox1, resources.GetString("richTextBox1.ToolTip"));
            // 
            // panel3
            // 
            this.panel3.AccessibleDescription = null;
            this.panel3.AccessibleName = null;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackgroundImage = null;
            this.panel3.Controls.Add(this.btnHelp);
            this.panel3.Controls.Add(this.btnCancel);
            this.panel3.Controls.Add(this.btnExecute);
            this.panel3.Font = null;
            this.panel3.Name = "panel3";
            this.ttVerbose.SetToolTip(this.panel3, resources.GetString("panel3.ToolTip"));
            // 
            // btnHelp
            // 
            this.btnHelp.AccessibleDescription = null;
            this.btnHelp.AccessibleName = null;
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.BackgroundImage = global::PEX2.Properties.Resources.help;
            this.btnHelp.Font = null;
            this.btnHelp.Name = "btnHelp";
            this.ttVerbose.SetToolTip(this.btnHelp, resources.GetString("btnHelp.ToolTip"));
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.ttVerbose.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnExecute
            // 
            this.btnExecute.AccessibleDescription = null;
            this.btnExecute.AccessibleName = null;
            resources.ApplyResources(this.btnExecute, "btnExecute");
            this.btnExecute.BackgroundImage = null;
            this.btnExecute.Font = null;
            this.btnExecute.Name = "btnExecute";
            this.ttVerbose.SetToolTip(this.btnExecute, resources.GetString("btnExecute.ToolTip"));
            this.btnExecute.UseVisualStyleBackColor = true;
            this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
            // 
            // panel2
            // 
            this.panel2.AccessibleDescription = null;
            this.panel2.AccessibleName = null;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackgroundImage = null;
            this.panel2.Controls.Add(this.btnAllExport);
            this.panel2.Controls.Add(this.btnAllOverwrite);
            this.panel2.Controls.Add(this.btnAllKeep);
            this.panel2.Controls.Add(this.gridUnits);
            this.panel2.Font = null;
            this.panel2.Name = "panel2";
            this.ttVerbose.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
            // 
            // btnAllExport
            // 
            this.btnAllExport.AccessibleDescription = null;
            this.btnAllExport.AccessibleName = null;
            resources.ApplyResources(this.btnAllExport, "btnAllExport");
            this.btnAllExport.BackgroundImage = null;
            this.btnAllExport.Font = null;
            this.btnAllExport.Name = "btnAllExport";
            this.ttVerbose.SetToolTip(this.btnAllExport, resources.GetString("btnAllExport.ToolTip"));
            this.btnAllExport.UseVisualStyleBackColor = true;
            this.btnAllExport.Click += new System.EventHandler(this.btnAllExport_Click);
            // 
            // btnAllOverwrite
            // 
            this.btnAllOverwrite.AccessibleDescription = null;
            this.btnAllOverwrite.AccessibleName = null;
            resources.ApplyResources(this.btnAllOverwrite, "btnAllOverwrite");
            this.btnAllOverwrite.BackgroundImage = null;
            this.btnAllOverwrite.Font = null;
            this.btnAllOverwrite.Name = "btnAllOverwrite";
            this.ttVerbose.SetToolTip(this.btnAllOverwrite, resources.GetString("btnAllOverwrite.ToolTip"));
            this.btnAllOverwrite.UseVisualStyleBackColor = true;
            this.btnAllOverwrite.Click += new System.EventHandler(this.btnAllOverwrite_Click);
            // 
            // btnAllKeep
            // 
            this.btnAllKeep.AccessibleDescription = null;
            this.btnAllKeep.AccessibleName = null;
            resources.ApplyResources(this.btnAllKeep, "btnAllKeep");
            this.btnAllKeep.BackgroundImage = null;
            this.btnAllKeep.Font = null;
            this.btnAllKeep.Name = "btnAllKeep";
            this.ttVerbose.SetToolTip(this.btnAllKeep, resources.GetString("btnAllKeep.ToolTip"));
            this.btnAllKeep.UseVisualStyleBackColor = true;
            this.btnAllKeep.Click += new System.EventHandler(this.btnAllKeep_Click);
            // 
            // gridUnits
            // 
            this.gridUnits.AccessibleDescription = null;
            this.gridUnits.AccessibleName = null;
            this.gridUnits.AllowUserToAddRows = false;
            this.gridUnits.AllowUserToDeleteRows = false;
            this.gridUnits.AllowUserToOrderColumns = true;
            resources.ApplyResources(this.gridUnits, "gridUnits");
            this.gridUnits.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridUnits.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.gridUnits.BackgroundImage = null;
            this.gridUnits.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.gridUnits.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridUnits.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.gridColKeepProject,
            this.gridColOverwriteFromBus,
            this.gridColExportToBus,
            this.gridColType,
            this.gridColLabel,
            this.gridColId,
            this.gridColChannels});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridUnits.DefaultCellStyle = dataGridViewCellStyle1;
            this.gridUnits.Font = null;
            this.gridUnits.MultiSelect = false;
            this.gridUnits.Name = "gridUnits";
            this.gridUnits.RowHeadersVisible = false;
            this.gridUnits.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.ttVerbose.SetToolTip(this.gridUnits, resources.GetString("gridUnits.ToolTip"));
            // 
            // gridColKeepProject
            // 
            this.gridColKeepProject.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.gridColKeepProject.Frozen = true;
            resources.ApplyResources(this.gridColKeepProject, "gridColKeepProject");
            this.gridColKeepProject.Name = "gridColKeepProject";
            this.gridColKeepProject.ReadOnly = true;
            this.gridColKeepProject.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // gridColOverwriteFromBus
            // 
            this.gridColOverwriteFromBus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.gridColOverwriteFromBus.Frozen = true;
            resources.ApplyResources(this.gridColOverwriteFromBus, "gridColOverwriteFromBus");
            this.gridColOverwriteFromBus.Name = "gridColOverwriteFromBus";
            this.gridColOverwriteFromBus.ReadOnly = true;
            this.gridColOverwriteFromBus.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // gridColExportToBus
            // 
            this.gridColExportToBus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.gridColExportToBus.Frozen = true;
            resources.ApplyResources(this.gridColExportToBus, "gridColExportToBus");
            this.gridColExportToBus.Name = "gridColExportToBus";
            this.gridColExportToBus.ReadOnly = true;
            this.gridColExportToBus.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // gridColType
            // 
            this.gridColType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridColType.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.gridColType, "gridColType");
            this.gridColType.Name = "gridColType";
            this.gridColType.ReadOnly = true;
            // 
            // gridColLabel
            // 
            this.gridColLabel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.gridColLabel, "gridColLabel");
            this.gridColLabel.Name = "gridColLabel";
            this.gridColLabel.ReadOnly = true;
            // 
            // gridColId
            // 
            this.gridColId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.gridColId, "gridColId");
            this.gridColId.Name = "gridColId";
            this.gridColId.ReadOnly = true;
            // 
            // gridColChannels
            // 
            this.gridColChannels.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.gridColChannels, "gridColChannels");
            this.gridColChannels.Name = "gridColChannels";
            this.gridColChannels.ReadOnly = true;
            // 
            // ttVerbose
            // 
            this.ttVerbose.IsBalloon = true;
            this.ttVerbose.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.ttVerbose.ToolTipTitle = "Nápověda";
            // 
            // FormBusSynchronizer
            // 
            this.AcceptButton = this.btnExecute;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.Font = null;
            this.Name = "FormBusSynchronizer";
            this.ttVerbose.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridUnits)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
