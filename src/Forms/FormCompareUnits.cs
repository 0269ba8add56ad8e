/*
 * Compares a unit read from the bus with the matching project unit in a read-only grid. describe
 * turns a unit into rows of text: channel caption, setting name and value. fillGrid merges the two
 * lists by caption and setting name into four-column rows and colours the two value cells where
 * the texts differ. The comparison is on the displayed strings only, so two values count as equal
 * only when their text matches exactly. The constructor runs both steps, then clears the grid's
 * selection once the form is shown.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Classes.Units;
using PEX2.Controls;
using PEX2.Resources;

namespace PEX2.Forms
{
    /// <summary>
    /// A bus unit beside its project unit: one row per setting (the unit's own settings first, then
    /// each channel's), the bus value and the project value side by side, differing values marked
    /// with ControlUnitAbstract.COLOR_CHANGED.
    /// </summary>
    public class FormCompareUnits : Form
    {
        private DataGridView grid;
        private DataGridViewTextBoxColumn gridColChannel;
        private DataGridViewTextBoxColumn gridColSetting;
        private DataGridViewTextBoxColumn gridColBus;
        private DataGridViewTextBoxColumn gridColProject;
        private Panel panelBottom;
        private Button btnOk;

        public FormCompareUnits(UnitAbstract busUnit, UnitAbstract projectUnit)
        {
            this.InitializeComponent();
            // The title names the bus unit by its Id.
            this.Text = string.Format(Default.CompareUnitsTitle1, busUnit.Id);
            this.fillGrid(describe(busUnit), describe(projectUnit));
            // The grid selects its first row when shown, which would hide that row's marking.
            this.Shown += (sender, e) => this.grid.ClearSelection();
        }

        /// <summary>
        /// Puts the rows of both units together by channel and setting, in the bus unit's order
        /// followed by settings only the project unit has (a unit of another type). A value missing
        /// on one side stays empty and counts as different.
        /// </summary>
        private void fillGrid(List<string[]> busRows, List<string[]> projectRows)
        {
            List<string[]> rows = new List<string[]>();
            // A row is [caption, setting, bus value, project value]. The project value is filled
            // in by the loop below.
            foreach (string[] b in busRows) rows.Add(new string[] { b[0], b[1], b[2], null });
            foreach (string[] p in projectRows)
            {
                // Keys are compared with string equality, and the first bus row with the same
                // caption and setting receives the project value.
                string[] row = rows.Find(r => r[0] == p[0] && r[1] == p[1]);
                // A setting only the project unit has gets a row at the end with no bus value.
                if (row == null) rows.Add(new string[] { p[0], p[1], null, p[2] });
                else row[3] = p[2];
            }
            foreach (string[] row in rows)
            {
                int i = grid.Rows.Add(row[0], row[1], row[2], row[3]);
                // The string operator compares content. Null against a text counts as different,
                // so a bus "3" beside a missing project value is marked, while two nulls are not.
                if (row[2] != row[3])
                {
                    // Only the two value cells are coloured. The channel and setting cells keep
                    // their default look.
                    grid.Rows[i].Cells[gridColBus.Index].Style.BackColor = ControlUnitAbstract.COLOR_CHANGED;
                    grid.Rows[i].Cells[gridColProject.Index].Style.BackColor = ControlUnitAbstract.COLOR_CHANGED;
                }
            }
        }

        /// <summary>
        /// Rows of channel caption (empty for the unit's own settings), setting name and value as
        /// shown in the unit panels.
        /// </summary>
        private static List<string[]> describe(UnitAbstract unit)
        {
            List<string[]> rows = new List<string[]>();
            // The unit's own rows have an empty caption, so they only ever match each other.
            rows.Add(new string[] { string.Empty, Default.unitType, unit.UnitType.ToString() });
            rows.Add(new string[] { string.Empty, Default.unitId, unit.Id });
            rows.Add(new string[] { string.Empty, Default.Label, unit.Label });
            rows.Add(new string[] { string.Empty, Default.unitFirmware, unit.Firmware });
            rows.Add(new string[] { string.Empty, Default.unitBank, unit.Bank.ToString() });
            rows.Add(new string[] { string.Empty, Default.unitFilter, unit.Filter.ToString() });
            rows.Add(new string[] { string.Empty, Default.unitLongPress, unit.LongPress.ToString() });
            rows.Add(new string[] { string.Empty, Default.unitDeviceAddress, unit.getDeviceAddress().ToString() });
            // A unit without a channel list yields just its eight unit rows.
            if (unit.Channels == null) return rows;
            foreach (IChannel channel in unit.Channels)
            {
                // The one-based caption is the key that pairs channels, so channel n of the bus
                // unit is compared with channel n of the project unit.
                string caption = string.Format(Default.lblCaptionChannel1, channel.ChannelNum + 1);
                rows.Add(new string[] { caption, Default.address, channel.Address.ToString() });
                // The PEF150 rows are reached only inside this DimmerChannel branch.
                if (channel is DimmerChannel)
                {
                    DimmerChannel ch = (DimmerChannel)channel;
                    rows.Add(new string[] { caption, Default.function, ch.Function() });
                    rows.Add(new string[] { caption, Default.channelMin, ch.minVal.ToString() });
                    rows.Add(new string[] { caption, Default.channelInter, ch.interVal.ToString() });
                    rows.Add(new string[] { caption, Default.channelMax, ch.maxVal.ToString() });
                    rows.Add(new string[] { caption, Default.channelShortFade, ch.shortFade.ToString() });
                    rows.Add(new string[] { caption, Default.channelLongFade, ch.longFade.ToString() });
                    rows.Add(new string[] { caption, Default.Label, ch.Name });
                    if (channel is UnitPEF150Channel)
                    {
                        rows.Add(new string[] { caption, Default.enabled, ((UnitPEF150Channel)channel).enabled.ToString() });
                        rows.Add(new string[] { caption, Default.channelButton, ((UnitPEF150Channel)channel).buttonAssigned.ToString() });
                    }
                }
                else if (channel is UnitPER610Channel)
                {
                    UnitPER610Channel ch = (UnitPER610Channel)channel;
                    rows.Add(new string[] { caption, Default.function, ch.Function() });
                    rows.Add(new string[] { caption, Default.time, ch.timeToString });
                    rows.Add(new string[] { caption, Default.DataGridPairWith, ch.channelPair.ToString() });
                    rows.Add(new string[] { caption, Default.Label, ch.Name });
                }
            }
            return rows;
        }

        /// <summary>
        /// The column Index values used in fillGrid follow the AddRange order, 0 to 3. The bottom
        /// panel is added last, so it is docked first and the grid fills the space above it. The OK
        /// button is both AcceptButton and CancelButton, so Enter and Escape both close the form
        /// with OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.grid = new DataGridView();
            this.gridColChannel = new DataGridViewTextBoxColumn();
            this.gridColSetting = new DataGridViewTextBoxColumn();
            this.gridColBus = new DataGridViewTextBoxColumn();
            this.gridColProject = new DataGridViewTextBoxColumn();
            this.panelBottom = new Panel();
            this.btnOk = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.gridColChannel.Name = "gridColChannel";
            this.gridColChannel.HeaderText = Default.channel;
            this.gridColSetting.Name = "gridColSetting";
            this.gridColSetting.HeaderText = Default.CompareColSetting;
            this.gridColBus.Name = "gridColBus";
            this.gridColBus.HeaderText = Default.CompareColBus;
            this.gridColProject.Name = "gridColProject";
            this.gridColProject.HeaderText = Default.CompareColProject;
            this.grid.Columns.AddRange(new DataGridViewColumn[] { this.gridColChannel, this.gridColSetting, this.gridColBus, this.gridColProject });
            this.grid.Dock = DockStyle.Fill;
            this.grid.Name = "grid";
            this.grid.ReadOnly = true;
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.RowHeadersVisible = false;
            this.grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.grid.TabIndex = 1;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.btnOk);
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new Size(520, 40);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(432, 7);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(80, 26);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = Default.ButtonOk;
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // FormCompareUnits
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnOk;
            this.ClientSize = new Size(520, 560);
            this.MinimumSize = new Size(400, 300);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.panelBottom);
            this.Name = "FormCompareUnits";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
