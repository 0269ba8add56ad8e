/*
 * Edits one PEF 150 unit in a WinForms user control: a top strip for unit-wide settings, a bottom
 * strip with reload and save, two button-channel controls, and a grid with one row per unit
 * channel. loadUnit checks the unit's type and passes control to reloadUnit, which copies the unit
 * into the controls with the change handlers detached, so that filling the screen is not counted
 * as an edit. Edits are tracked by cell colour and by a flag that only reloadUnit clears. saveUnit
 * copies the grid rows back by index onto the same channel array, and the save button then uploads
 * the unit and reloads it. The channel array and the grid rows must stay in step, because the
 * handlers look up a channel by its grid row number.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PEX2.Resources;
using PEX2.Classes.Units;
using PEX2.Forms;

namespace PEX2.Controls
{
    public class ControlPEF150 : ControlUnitAbstract
    {
        /// <summary>
        /// Address space shared by all channels. maxDeviceAddress divides it by the occupied count,
        /// and the grid handler clamps any address cell above it to this value.
        /// </summary>
        const int MaxChannels = 32;
        /// <summary>
        /// Number of button channels. They are always counted as occupied on top of the enabled
        /// grid rows, and this is also how many channel controls fillChannels builds.
        /// </summary>
        const int NumPedChannels = 2;

        private System.ComponentModel.IContainer components;

        BottomDefault bottomDefault;
        TopDefault topDefault;

        /// <summary>
        /// Channel array of the loaded unit, assigned by reference in reloadUnit. Grid row i always
        /// shows element i, and saveUnit writes straight into these objects.
        /// </summary>
        UnitPEF150Channel[] channelsPEF;
        /// <summary>
        /// Kept so that a second click on the DALI button brings the open form forward instead of
        /// opening another one.
        /// </summary>
        FormConfigureDali formDali;

        /// <summary>
        /// Set by the grid handler when a cell differs from its stored value. Only reloadUnit
        /// resets it, so an edit undone by hand still leaves the control marked as changed.
        /// </summary>
        bool wasChangedBool;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Designer generated code

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.GroupBox gbPEFchannels;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.DataGridView gridPEFChannels;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnDali;
        private System.Windows.Forms.Panel panelMidPEF;
        private System.Windows.Forms.Panel panelPEDChannels;
        private System.Windows.Forms.DataGridViewCheckBoxColumn gridColEnabled;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColChannel;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColAddress;
        private DataGridViewTextBoxColumn gridColLabel;

        /// <summary>
        /// Private method InitializeComponent
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(
                    typeof(ControlPEF150));
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.gbPEFchannels = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.gridPEFChannels = new System.Windows.Forms.DataGridView();
            this.gridColEnabled = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.gridColChannel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridColAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridColLabel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnDali = new System.Windows.Forms.Button();
            this.panelMidPEF = new System.Windows.Forms.Panel();
            this.panelPEDChannels = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.gridPEFChannels)).BeginInit();
            this.panel1.SuspendLayout();
            this.gbPEFchannels.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelMidPEF.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.AccessibleDescription = null;
            this.panelTop.AccessibleName = null;
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.BackgroundImage = null;
            this.panelTop.Font = null;
            this.panelTop.Name = "panelTop";
            this.ttVerbose.SetToolTip(this.panelTop, resources.GetString("panelTop.ToolTip"));
            // 
            // panelBottom
            // 
            this.panelBottom.AccessibleDescription = null;
            this.panelBottom.AccessibleName = null;
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.BackgroundImage = null;
            this.panelBottom.Font = null;
            this.panelBottom.Name = "panelBottom";
            this.ttVerbose.SetToolTip(this.panelBottom, resources.GetString("panelBottom.ToolTip"));
            // 
            // gbPEFchannels
            // 
            this.gbPEFchannels.AccessibleDescription = null;
            this.gbPEFchannels.AccessibleName = null;
            resources.ApplyResources(this.gbPEFchannels, "gbPEFchannels");
            this.gbPEFchannels.BackgroundImage = null;
            this.gbPEFchannels.Controls.Add(this.panel2);
            this.gbPEFchannels.Controls.Add(this.panel1);
            this.gbPEFchannels.Font = null;
            this.gbPEFchannels.Name = "gbPEFchannels";
            this.gbPEFchannels.TabStop = false;
            this.ttVerbose.SetToolTip(this.gbPEFchannels, resources.GetString("gbPEFchannels.ToolTip"));
            // 
            // panel2
            // 
            this.panel2.AccessibleDescription = null;
            this.panel2.AccessibleName = null;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackgroundImage = null;
            this.panel2.Controls.Add(this.gridPEFChannels);
            this.panel2.Font = null;
            this.panel2.Name = "panel2";
            this.ttVerbose.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
            // 
            // gridPEFChannels
            // 
            this.gridPEFChannels.AccessibleDescription = null;
            this.gridPEFChannels.AccessibleName = null;
            this.gridPEFChannels.AllowUserToAddRows = false;
            this.gridPEFChannels.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.gridPEFChannels, "gridPEFChannels");
            this.gridPEFChannels.BackgroundImage = null;
            this.gridPEFChannels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridPEFChannels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.gridColEnabled,
            this.gridColChannel,
            this.gridColAddress,
            this.gridColLabel});
            this.gridPEFChannels.Font = null;
            this.gridPEFChannels.Name = "gridPEFChannels";
            this.ttVerbose.SetToolTip(this.gridPEFChannels, resources.GetString("gridPEFChannels.ToolTip"));
            this.gridPEFChannels.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridPEFChannels_CellValueChanged);
            // 
            // gridColEnabled
            // 
            resources.ApplyResources(this.gridColEnabled, "gridColEnabled");
            this.gridColEnabled.Name = "gridColEnabled";
            this.gridColEnabled.ReadOnly = true;
            // 
            // gridColChannel
            // 
            resources.ApplyResources(this.gridColChannel, "gridColChannel");
            this.gridColChannel.Name = "gridColChannel";
            this.gridColChannel.ReadOnly = true;
            this.gridColChannel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // gridColAddress
            // 
            resources.ApplyResources(this.gridColAddress, "gridColAddress");
            this.gridColAddress.MaxInputLength = 2;
            this.gridColAddress.Name = "gridColAddress";
            this.gridColAddress.ReadOnly = true;
            this.gridColAddress.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // gridColLabel
            // 
            this.gridColLabel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.gridColLabel, "gridColLabel");
            this.gridColLabel.MaxInputLength = 22;
            this.gridColLabel.Name = "gridColLabel";
            this.gridColLabel.ReadOnly = true;
            this.gridColLabel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.btnDali);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            this.ttVerbose.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // btnDali
            // 
            this.btnDali.AccessibleDescription = null;
            this.btnDali.AccessibleName = null;
            resources.ApplyResources(this.btnDali, "btnDali");
            this.btnDali.BackgroundImage = null;
            this.btnDali.Font = null;
            this.btnDali.Name = "btnDali";
            this.ttVerbose.SetToolTip(this.btnDali, resources.GetString("btnDali.ToolTip"));
            this.btnDali.UseVisualStyleBackColor = true;
            this.btnDali.Click += new System.EventHandler(this.btnDali_Click);
            // 
            // panelMidPEF
            // 
            this.panelMidPEF.AccessibleDescription = null;
            this.panelMidPEF.AccessibleName = null;
            resources.ApplyResources(this.panelMidPEF, "panelMidPEF");
            this.panelMidPEF.BackgroundImage = null;
            this.panelMidPEF.Controls.Add(this.gbPEFchannels);
            this.panelMidPEF.Controls.Add(this.panelPEDChannels);
            this.panelMidPEF.Font = null;
            this.panelMidPEF.Name = "panelMidPEF";
            this.ttVerbose.SetToolTip(this.panelMidPEF, resources.GetString("panelMidPEF.ToolTip"));
            // 
            // panelPEDChannels
            // 
            this.panelPEDChannels.AccessibleDescription = null;
            this.panelPEDChannels.AccessibleName = null;
            resources.ApplyResources(this.panelPEDChannels, "panelPEDChannels");
            this.panelPEDChannels.BackgroundImage = null;
            this.panelPEDChannels.Font = null;
            this.panelPEDChannels.MinimumSize = new System.Drawing.Size(380, 260);
            this.panelPEDChannels.Name = "panelPEDChannels";
            this.ttVerbose.SetToolTip(this.panelPEDChannels, resources.GetString("panelPEDChannels.ToolTip"));
            // 
            // ControlPEF150
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.panelMidPEF);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.Font = null;
            this.MinimumSize = new System.Drawing.Size(380, 260);
            this.Name = "ControlPEF150";
            this.ttVerbose.SetToolTip(this, resources.GetString("$this.ToolTip"));
            ((System.ComponentModel.ISupportInitialize)(this.gridPEFChannels)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gbPEFchannels.ResumeLayout(false);
            this.gbPEFchannels.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panelMidPEF.ResumeLayout(false);
            this.panelMidPEF.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Returns the loaded unit as UnitPEF150, or null when unit is null or of another type,
        /// since IsInstanceOfType is false for null.
        /// </summary>
        UnitPEF150 unitPef150
        {
            get
            {
                if (typeof(UnitPEF150).IsInstanceOfType(unit))
                {
                    return (UnitPEF150)unit;
                }
                return null;
            }
        }

        /// <summary>
        /// Builds the designer layout, then fills the top and bottom panels with the default strips
        /// and wires their controls. The address handler attached here, and the grid handler
        /// attached in InitializeComponent, are the ones removeListeners detaches first, so each
        /// stays subscribed exactly once.
        /// </summary>
        public ControlPEF150(Classes.StatusBarLine statusBar)
            : base(statusBar)
        {
            InitializeComponent();
            gridPEFChannels.RowHeadersWidth = 20;
            bottomDefault = new BottomDefault() { Dock = DockStyle.Fill };
            this.panelBottom.Controls.Add(bottomDefault);
            topDefault = new TopDefault() { Dock = DockStyle.Fill };
            this.panelTop.Controls.Add(topDefault);

            topDefault.updwnDeviceAddress.ValueChanged += new EventHandler(deviceAddress_Validated);
            bottomDefault.btnReload.Click += new EventHandler(btnReload_Click);
            bottomDefault.btnSave.Click += new EventHandler(btnSave_Click);

            ttVerbose.SetToolTip(btnDali, Default.ttBtnDali);
        }

        /// <summary>
        /// True if the grid flag, the top strip or any button-channel control reports an edit. It
        /// stops at the first one it finds.
        /// </summary>
        public override bool wasChanged()
        {
            if (wasChangedBool || topDefault.wasChanged)
            {
                return true;
            }
            foreach (ControlDimmerChannel ch in panelPEDChannels.Controls)
            {
                if (ch.wasChanged)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rejects null, or a unit of another type, with a warning on the status bar and keeps the
        /// current unit. Otherwise it stores the unit and reloads every control from it.
        /// </summary>
        public override void loadUnit(Classes.UnitAbstract unit)
        {
            if (unit == null)
            {
                statusBar.addStatusMessage(Exceptions.GeneralException, string.Format(Exceptions.ProgramError1,
                    "Trying to retype null to " + typeof(UnitPEF150).ToString()), Classes.statusMessageType.Warning);
                return;
            }
            if (!typeof(UnitPEF150).IsInstanceOfType(unit))
            {
                statusBar.addStatusMessage(Exceptions.GeneralException, string.Format(Exceptions.ProgramError1,
                    "Trying to retype " + unit.GetType().ToString() + " to UnitPEF150 at ControlPEF150.loadUnit")
                    , Classes.statusMessageType.Warning);
                return;
            }
            this.unit = unit;
            reloadUnit();
        }

        public override void reloadUnit()
        {
            Console.WriteLine("reloading unit...");
            // The handlers are detached so that setting the address box and filling the grid below
            // do not fire them and mark the fresh values as edits.
            removeListeners();
            UnitPEF150 unitPef150 = (UnitPEF150)unit;
            channelsPEF = unitPef150.unitPEF150Channel;

            topDefault.loadUnit(unit);
            topDefault.setConnected(unitPef150.Connected);
            bottomDefault.setConnected(unitPef150.Connected);

            // Passing false makes the maximum come from the enabled flags stored on the unit's
            // channels, because the grid has not been filled yet.
            topDefault.setAddressing(settings.addressType, unit.getDeviceAddress(), maxDeviceAddress(false));
            topDefault.setDaliPower(true, true, unitPef150.DaliPowerSupply);
            
            // Runs before fillChannels, which disables the new button controls itself because it
            // creates them afresh.
            disable(!unitPef150.Active);
            fillChannels();
            // Cleared after filling, so nothing set during the reload counts as a change.
            wasChangedBool = false;
            
            addListeners();
        }

        void addListeners()
        {
            topDefault.updwnDeviceAddress.ValueChanged += new EventHandler(deviceAddress_Validated);
            gridPEFChannels.CellValueChanged += new DataGridViewCellEventHandler(gridPEFChannels_CellValueChanged);
        }

        void removeListeners()
        {
            topDefault.updwnDeviceAddress.ValueChanged -= new EventHandler(deviceAddress_Validated);
            gridPEFChannels.CellValueChanged -= new DataGridViewCellEventHandler(gridPEFChannels_CellValueChanged);
        }

        /// <summary>
        /// Returns the highest device address that still leaves room for every occupied channel
        /// within MaxChannels. With searchGrid the count comes from the grid's check boxes, which
        /// may hold unsaved edits; without it, the count comes from the channels stored on the
        /// unit. The count is never below NumPedChannels, so the division never divides by zero.
        /// </summary>
        int maxDeviceAddress(bool searchGrid)
        {
            int enabled = 0;
            if (searchGrid)
            {
                enabled = countOccupied();
            }
            else
            {
                // The two button channels take addresses too, as countOccupied counts them.
                enabled = NumPedChannels;
                foreach (var ch in channelsPEF)
                {
                    if (ch.enabled)
                    {
                        enabled++;
                    }
                }
            }
            // Integer division, so the result is rounded down. For example, 6 enabled rows
            // searched in the grid count as 8 occupied, giving 32 / 8 - 1 = 3. Both ways count the
            // button channels.
            return (MaxChannels / enabled) - 1;
        }

        /// <summary>
        /// Counts the checked rows in the grid plus the button channels. A cell with no value
        /// counts as unchecked.
        /// </summary>
        int countOccupied()
        {
            int occupied = 0;
            foreach (DataGridViewRow row in gridPEFChannels.Rows)
            {
                //	index is between 0..chcount-1
                if (row.Cells["gridColEnabled"].Value != null && (bool)row.Cells["gridColEnabled"].Value)
                {
                    occupied++;
                }
            }
            return occupied + NumPedChannels;
        }

        /// <summary>
        /// Rebuilds both the button-channel controls and the grid from channelsPEF and the loaded
        /// unit. The old controls are disposed before the collection is cleared, because Clear
        /// alone only detaches them.
        /// </summary>
        internal void fillChannels()
        {
            for (int i = panelPEDChannels.Controls.Count - 1; i >= 0; i--) panelPEDChannels.Controls[i].Dispose();
            panelPEDChannels.Controls.Clear();
            // Counts down from the last button channel. The switch maps i of 0 to button1 and 1 to
            // button2, and TabIndex follows i rather than the order in which the controls are
            // added.
            for (int i = NumPedChannels - 1; i >= 0; i-- )
            {
                ControlPefChannel pedChannel = new ControlPefChannel() { Dock = DockStyle.Top };
                Pef150button but;
                switch (i)
                {
                    case 0:
                        but = Pef150button.button1;
                        break;
                    case 1:
                        but = Pef150button.button2;
                        break;
                    default:
                        but = Pef150button.none;
                        break;
                }
                pedChannel.loadChannel(unitPef150, but);
                pedChannel.disable(!unitPef150.Active);
                panelPEDChannels.Controls.Add(pedChannel);
                pedChannel.TabIndex = i;
                
                panelPEDChannels.Controls.Add(pedChannel);
            }
            // Rows are added in array order, so row index i and channelsPEF[i] refer to the same
            // channel, which the cell handler and saveUnit rely on.
            gridPEFChannels.Rows.Clear();
            // Cue addresses are numbered as deviceAddress_Validated numbers them.
            int occupied = NumPedChannels, cueIndex = 0;
            // The enabled count is taken before the loop, so every computed address uses the same
            // total; with 6 enabled channels, occupied is 8.
            foreach (UnitPEF150Channel c in channelsPEF) if (c.enabled) occupied++;
            for (int i = 0; i < channelsPEF.Length; i++)
            {
                UnitPEF150Channel ch = channelsPEF[i];
                gridPEFChannels.Rows.Add();
                DataGridViewRow row = gridPEFChannels.Rows[i];
                row.Cells["gridColEnabled"].Value = ch.enabled;
                // A disabled row's label and address are not editable until it is enabled.
                if (!ch.enabled) row.Cells["gridColLabel"].ReadOnly = row.Cells["gridColAddress"].ReadOnly = true;
                if (settings.addressType == PEX2.Classes.addressType.ApolloArt)
                {
                    row.Cells["gridColAddress"].Value = ch.Address;
                }
                else
                {
                    // In Cue mode the grid shows the computed address: enabled rows in turn from
                    // device address times occupied channels, disabled rows keep theirs. The cell
                    // is coloured when it differs from the address stored on the channel.
                    int cue = ch.enabled ? Classes.UnitAbstract.addressCue(unitPef150.getDeviceAddress(), cueIndex++, occupied) : ch.Address;
                    row.Cells["gridColAddress"].Value = cue;
                    if (cue == ch.Address)
                    {
                        row.Cells["gridColAddress"].Style.BackColor = System.Drawing.SystemColors.Window;
                    }
                    else
                    {
                        row.Cells["gridColAddress"].Style.BackColor = PEX2.Controls.ControlUnitAbstract.COLOR_CHANGED;
                    }

                }
                // Channel numbers are shown counting from 1, and saveUnit subtracts the 1 again.
                row.Cells["gridColChannel"].Value = ch.ChannelNum + 1;
                row.Cells["gridColLabel"].Value = ch.Name;
            }
        }

        /// <summary>
        /// Copies the unit-wide values from the top strip, then has each button-channel control
        /// save itself, then writes every grid row back into the channel at the same index.
        /// </summary>
        public override void saveUnit()
        {
            #region PEF 150 totals
            unitPef150.Filter = topDefault.Filter;
            unitPef150.LongPress = topDefault.LongPress;
            unitPef150.Bank = topDefault.Bank;
            unitPef150.DeviceAddress = topDefault.DeviceAddress;
            unitPef150.DaliPowerSupply = topDefault.daliPower;
            #endregion

            foreach (ControlDimmerChannel ch in panelPEDChannels.Controls)
            {
                ch.saveChannel();
            }
            for (int i = 0; i < channelsPEF.Length; i++)
            {
                channelsPEF[i].enabled = (bool)gridPEFChannels.Rows[i].Cells["gridColEnabled"].Value;
                try
                {
                    // An empty or non-numeric address cell is stored as 0 rather than stopping the
                    // save.
                    channelsPEF[i].Address = int.Parse(gridPEFChannels.Rows[i].Cells["gridColAddress"].Value.ToString());
                }
                catch
                {
                    channelsPEF[i].Address = 0;
                }
                //	remove -1
                channelsPEF[i].ChannelNum = -1 + int.Parse(gridPEFChannels.Rows[i].Cells["gridColChannel"].Value.ToString());
                // A label cell left without a value is stored as an empty name.
                if (gridPEFChannels.Rows[i].Cells["gridColLabel"].Value == null)
                {
                    channelsPEF[i].Name = string.Empty; ;
                }
                else
                {
                    channelsPEF[i].Name = gridPEFChannels.Rows[i].Cells["gridColLabel"].Value.ToString();
                }
            }
        }

        /// <summary>
        /// The address column stays read-only in Cue mode even when the control is enabled, because
        /// Cue addresses are computed from the device address.
        /// </summary>
        public override void disable(bool disable)
        {
            topDefault.disable(disable);
            bottomDefault.disable(disable);
            gridColAddress.ReadOnly = settings.addressType == Classes.addressType.Cue || disable;
            gridColEnabled.ReadOnly = disable;
            gridColLabel.ReadOnly = disable;
            foreach (ControlDimmerChannel ch in panelPEDChannels.Controls)
            {
                ch.disable(disable);
            }
        }

        /// <summary>
        /// Renumbers the enabled rows whenever the device address changes. For example, device
        /// address 2 with 6 checked rows gives occupied 8 and a start of 2 * 8 + 1 = 17, so the
        /// checked rows get 17 to 22 in row order while unchecked rows keep their address. Each
        /// assignment fires the grid handler, which colours the cell and sets the flag when the new
        /// value differs from the stored address.
        /// </summary>
        void deviceAddress_Validated(object o, EventArgs e)
        {
            //	from device address, counted from enabled active channels
            //	this updwn is dali unadressed
            int dev = (int)topDefault.updwnDeviceAddress.Value;
            int occupied = countOccupied();
            int cue = dev * occupied + 1;
            foreach (DataGridViewRow row in gridPEFChannels.Rows)
            {
                //	index is between 0..chcount-1
                if ((bool)row.Cells["gridColEnabled"].Value)
                {
                    row.Cells["gridColAddress"].Value = cue++;
                }
            }
        }

        void btnReload_Click(object sender, EventArgs e)
        {
            reloadForceUnit(unitPef150);
        }

        /// <summary>
        /// Copies the controls into the unit, uploads it and reloads, which redraws the grid and
        /// clears the change flag.
        /// </summary>
        void btnSave_Click(object sender, EventArgs e)
        {
            saveUnit();
            uploadUnit(unitPef150);
            reloadUnit();
        }

        /// <summary>
        /// Continues only when closingUnit returns true. A modeless form that was closed is
        /// disposed and gets replaced, while one that is still open is shown and activated.
        /// </summary>
        void btnDali_Click(object sender, EventArgs e)
        {
            if (!closingUnit())
            {
                return;
            }
            if (this.formDali == null || this.formDali.IsDisposed)
            {
                unitPef150.Protocol = this.unit.Protocol;
                this.formDali = new FormConfigureDali(unitPef150, statusBar);
                this.formDali.Show();
            }
            else
            {
                this.formDali.Show();
                this.formDali.Activate();
            }
        }

        /// <summary>
        /// Compares each edited cell with the stored channel and colours the cell when they differ.
        /// Indices outside the grid, such as those of header cells, are ignored.
        /// </summary>
        void gridPEFChannels_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= gridPEFChannels.RowCount 
                || e.ColumnIndex < 0 || e.ColumnIndex >= gridPEFChannels.ColumnCount)
            {
                return;
            }
            
            UnitPEF150Channel ch = channelsPEF[e.RowIndex];
            
            object value = gridPEFChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            bool changed = true;
            // Any earlier error on this cell is cleared before the new value is checked.
            gridPEFChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = string.Empty;

            switch (gridPEFChannels.Columns[e.ColumnIndex].Name)
            {
                case "gridColChannel":
                    //return changed state always false
                    return;
                // Checking a row unlocks its label, and in ApolloArt mode its address too;
                // unchecking locks them again. The top strip's address limit is then recomputed
                // from the grid, so it follows unsaved check boxes.
                case "gridColEnabled":
                    if ((bool)value)
                    {
                        gridPEFChannels.Rows[e.RowIndex].Cells["gridColLabel"].ReadOnly = false;
                        if (settings.addressType == Classes.addressType.ApolloArt)
                        {
                            gridPEFChannels.Rows[e.RowIndex].Cells["gridColAddress"].ReadOnly = false;
                            //	enable editing of address only in DMX, CUE can cause no end of trouble
                        }
                    }
                    else
                    {
                        gridPEFChannels.Rows[e.RowIndex].Cells["gridColLabel"].ReadOnly = true; ;
                        if (settings.addressType == Classes.addressType.ApolloArt)
                        {
                            gridPEFChannels.Rows[e.RowIndex].Cells["gridColAddress"].ReadOnly = true;
                        }
                    }
                    topDefault.maxDeviceAddress = maxDeviceAddress(true);

                    if ((bool)value == ch.enabled)
                    {
                        changed = false;
                    }
                    break;
                case "gridColAddress":
                    int adr;
                    if (value != null && int.TryParse(value.ToString(), out adr))
                    {
                        if (adr == ch.Address)
                        {
                            changed = false;
                        }
                        else if (adr > MaxChannels)
                        {
                            // The assignment re-enters this handler with the clamped value, which
                            // is then compared with the stored address; for example, 40 becomes
                            // 32.
                            gridPEFChannels.Rows[e.RowIndex].Cells["gridColAddress"].Value = MaxChannels;
                        }
                        
                    }
                    else
                    {
                        // Text that is not a number stays in the cell and gets an error mark.
                        // changed stays true, so the cell is coloured and the flag is set.
                        gridPEFChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = Default.errorMustBeANumber;
                    }
                    break;
                    
                case "gridColLabel":
                    //	does not matter null != cast name
                    if (Equals(value, ch.Name))
                    {
                        // object.Equals counts two nulls as equal and a null against a name as
                        // different.
                        changed = false;
                    }
                    break;
            }
            // The colour is reset when a value returns to the stored one, but wasChangedBool is
            // not.
            if (changed)
            {
                gridPEFChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = COLOR_CHANGED;
                this.wasChangedBool = true;
            }
            else
            {
                gridPEFChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = gridPEFChannels.DefaultCellStyle.BackColor;
            }
        }

        /// <summary>
        /// Passes the online tick on to each button-channel control after the base class has
        /// handled it.
        /// </summary>
        public override void OnlineTimerTick()
        {
            base.OnlineTimerTick();
            foreach (ControlDimmerChannel ch in panelPEDChannels.Controls)
            {
                ch.OnlineTimerTick();
            }
        }

    }
}
