/*
 * ControlPER610 is a WinForms user control that edits one PER610 unit: a top panel for unit-wide
 * settings, a grid with one row per channel, and a bottom panel with reload and save buttons.
 * loadUnit checks the unit's type and then calls reloadUnit, which sets up the panels, the address
 * mode and the online checkbox before fillGrid writes every channel into the grid. User edits go
 * to grid_CellValidated, which compares each cell with the channel it shows, colours it and sets
 * the change flag. saveUnit copies the grid back into the channel objects, and btnSave_Click then
 * uploads and reloads. Code that writes many cells detaches the grid listeners first and
 * reattaches them afterwards, so its own writes are not treated as user edits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEX2.Classes;

namespace PEX2.Controls
{
    partial class ControlPER610 : ControlUnitAbstract, IControlUnitAbstract
    {
        /// <summary>
        /// Hosts the reload and save buttons, whose Click events the constructor wires to
        /// btnReload_Click and btnSave_Click.
        /// </summary>
        private BottomDefault bottomDefault;
        private TopDefault topDefault;
        /// <summary>
        /// Holds the same object as the inherited unit field, typed as UnitPER610; loadUnit sets
        /// both together. Most handlers read it without a null check, so they assume loadUnit has
        /// already accepted a unit.
        /// </summary>
        private Classes.Units.UnitPER610 unitPer610;
        /// <summary>
        /// Set by grid_CellValidated when a cell no longer matches its channel and cleared by
        /// resetColorPER610 after a save; wasChanged combines it with topDefault's own flag.
        /// </summary>
        private bool wasChangedBool;
        /// <summary>
        /// Style that hideCell applies to time and pair cells the row's function does not use, so
        /// those cells take the control background instead of the white cell background.
        /// </summary>
        private DataGridViewCellStyle fieldInvisible;

        /// <summary>
        /// default constructor
        /// </summary>
        public ControlPER610(StatusBarLine statusBar)
            : base(statusBar)
        {
            // Must run first, because the panels, grid and columns that the lines below use are
            // created here.
            InitializeComponent();
            bottomDefault = new BottomDefault();
            bottomDefault.Dock = DockStyle.Fill;
            this.panelBottom.Controls.Add(bottomDefault);

            topDefault = new TopDefault();
            topDefault.Dock = DockStyle.Fill;
            this.panelTop.Controls.Add(topDefault);

            // These headers replace the texts the designer assigned; the pair-with column keeps
            // its designer header.
            gridColLabel.HeaderText = Resources.Default.Label;
            gridColChannel.HeaderText = Resources.Default.channel;
            gridColFunction.HeaderText = Resources.Default.function;
            gridColState.HeaderText = Resources.Default.enabled;
            gridColAddress.HeaderText = Resources.Default.address;
            gridColState.ReadOnly = true;
            gridColTime.HeaderText = Resources.Default.time;

            // Attaches grid_CellValidated and the online checkbox handler; RemoveGridListener
            // detaches exactly the same three, so callers always use them as a pair.
            AddGridListener();

            // Every change of the device address spinner recomputes the address column through
            // deviceAddress_Validated.
            topDefault.updwnDeviceAddress.ValueChanged += new EventHandler(deviceAddress_Validated);
            bottomDefault.btnReload.Click += new System.EventHandler(this.btnReload_Click);
            bottomDefault.btnSave.Click += new System.EventHandler(this.btnSave_Click);

            // Copied after InitializeComponent has set the grid's default style, so hidden cells
            // keep its font and alignment and differ only in back colour.
            fieldInvisible = new DataGridViewCellStyle(grid.DefaultCellStyle);
            fieldInvisible.BackColor = System.Drawing.SystemColors.Control;

            grid.DataError += new DataGridViewDataErrorEventHandler(grid_DataError);
            grid.CellFormatting += new DataGridViewCellFormattingEventHandler(grid_CellFormatting);
            grid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(grid_EditingControlShowing);
        }

        /// <summary>
        /// Mono's combo editor takes the column's items without DisplayMember and selects none of
        /// them, so its list would show the raw pairs and open on no function. The editor shows
        /// the names and starts on the cell's function.
        /// </summary>
        private void grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Text-box editors of the other columns pass through unchanged.
            ComboBox editor = e.Control as ComboBox;
            if (editor == null) return;
            editor.DisplayMember = "Key";
            // The items are the KeyValuePair entries built by prepareFunctionsCombo; Equals
            // compares the boxed int code, so a cell holding 3 selects the pair whose Value is 3.
            // If the cell holds null or text, no item matches and nothing is selected.
            foreach (KeyValuePair<string, int> item in editor.Items)
                if (Equals(item.Value, grid.CurrentCell.Value)) editor.SelectedItem = item;
        }

        /// <summary>
        /// Shows a function cell's code by its name. Mono's combo cells ignore DisplayMember and
        /// ValueMember, so the cell would show the bare code.
        /// </summary>
        private void grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Only function cells whose value is an int are translated; any other value is
            // formatted as usual.
            if (e.ColumnIndex != gridColFunction.Index || !(e.Value is int)) return;
            // A code with no matching item falls through the loop and is shown as the plain
            // number.
            foreach (KeyValuePair<string, int> item in gridColFunction.Items)
            {
                if (item.Value == (int)e.Value)
                {
                    e.Value = item.Key;
                    e.FormattingApplied = true;
                    return;
                }
            }
        }

        /// <summary>
        /// add listener to grid
        /// </summary>
        private void AddGridListener()
        {
            // Both events go to the same handler; CellContentClick is what reports clicks on the
            // state check box column.
            grid.CellValueChanged += new DataGridViewCellEventHandler(grid_CellValidated);
            grid.CellContentClick += new DataGridViewCellEventHandler(grid_CellValidated);
            this.cbOnline.CheckedChanged += new System.EventHandler(this.cbOnline_CheckedChanged);
        }

        /// <summary>
        /// remove listener from grid
        /// </summary>
        private void RemoveGridListener()
        {
            // Removal with a new delegate works because delegates compare by target and method, so
            // this detaches the instances added in AddGridListener.
            grid.CellValueChanged -= new DataGridViewCellEventHandler(grid_CellValidated);
            grid.CellContentClick -= new DataGridViewCellEventHandler(grid_CellValidated);
            this.cbOnline.CheckedChanged -= new System.EventHandler(this.cbOnline_CheckedChanged);
        }

        private void grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Mono's combo cells ignore ValueMember: committing a choice parses the chosen item's
            // text as the cell's int and fails. The chosen item's code is taken instead; with no
            // item chosen the cell keeps its value (emptied, Mono would store the text next time).
            ComboBox editor = grid.EditingControl as ComboBox;
            // Handles only commit errors in the function column while a combo editor is open;
            // other errors in that column reach the branch below.
            if (e.ColumnIndex == grid.Columns.IndexOf(gridColFunction) && (e.Context & DataGridViewDataErrorContexts.Commit) != 0
                && editor != null)
            {
                // The selected item is read before CancelEdit reverts the edit; the code written
                // afterwards reaches grid_CellValidated through CellValueChanged, because the
                // listeners are attached.
                object chosen = editor.SelectedItem;
                e.Cancel = true;
                grid.CancelEdit();
                if (chosen is KeyValuePair<string, int>)
                    grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = ((KeyValuePair<string, int>)chosen).Value;
                return;
            }
            // Any other error in the function column empties the cell; with a null value saveUnit
            // leaves that channel's function unchanged.
            if (e.ColumnIndex == grid.Columns.IndexOf(gridColFunction))
            {
                e.Cancel = true;
                grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = null;
            }
        }


        /// <summary>
        /// loads an unit to the control layout
        /// </summary>
        /// <param name="unit">unit to show</param>
        public override void loadUnit(UnitAbstract unit)
        {
            // A null or wrong-typed unit only posts a warning, and the control keeps showing the
            // previous unit. The check is on the exact type, so a subclass of UnitPER610 is
            // rejected as well.
            if (unit == null)
            {
                statusBar.addStatusMessage(Resources.Exceptions.GeneralException,
                    string.Format(Resources.Exceptions.ProgramError1, "Trying to retype null to " + typeof(Classes.Units.UnitPER610).ToString()),
                    statusMessageType.Warning);
            }
            else if (unit.GetType() != typeof(Classes.Units.UnitPER610))
            {
                statusBar.addStatusMessage(Resources.Exceptions.GeneralException,
                    string.Format(Resources.Exceptions.ProgramError1, "Trying to retype " + unit.GetType().ToString() + " to " + typeof(Classes.Units.UnitPER610).ToString()),
                    statusMessageType.Warning);
            }
            else
            {
                // unit and unitPer610 must be set before reloadUnit, which reads both.
                this.unit = unit;
                this.unitPer610 = (Classes.Units.UnitPER610)unit;
                reloadUnit();
            }
        }

        /// <summary>
        /// reload the actual unit
        /// </summary>
        public override void reloadUnit()
        {
            System.Console.WriteLine("Reloading unit");
            // The device address handler is detached while topDefault loads values so loading does
            // not trigger it. It is reattached at the end.
            topDefault.updwnDeviceAddress.ValueChanged -= new EventHandler(deviceAddress_Validated);

            topDefault.loadUnit(unit);
            topDefault.setConnected(unitPer610.Connected);
            bottomDefault.setConnected(unitPer610.Connected);
            // disabledStyle greys out read-only columns; the empty normal style lets an editable
            // column fall back to the grid's defaults.
            DataGridViewCellStyle disabledStyle = new DataGridViewCellStyle();
            disabledStyle.ForeColor = SystemColors.GrayText;
            DataGridViewCellStyle normal = new DataGridViewCellStyle();

            //deviceAddress group   
            topDefault.setAddressing(settings.addressType, unitPer610.getDeviceAddress(), 15);
            // In ApolloArt mode each channel's address is edited by hand. In every other mode the
            // column is read-only and is computed from the device address by fillGrid and
            // deviceAddress_Validated.
            if (settings.addressType == addressType.ApolloArt)
            {
                gridColAddress.ReadOnly = false;
                gridColAddress.DefaultCellStyle = normal;
            }
            else
            {
                gridColAddress.ReadOnly = true;
                gridColAddress.DefaultCellStyle = disabledStyle;
            }


            // This choice can be overridden a few lines below, because disable also sets the
            // panel's visibility.
            if (unit.isCapableOfOnlineMode())
            {
                panelMidCbOnline.Visible = true;
            }
            else
            {
                panelMidCbOnline.Visible = false;
            }

            // The checkbox is cleared with its handler detached so that fillGrid does not run an
            // extra time; every reload therefore leaves online mode switched off.
            cbOnline.CheckedChanged -= new EventHandler(cbOnline_CheckedChanged);
            cbOnline.Checked = false;
            cbOnline.CheckedChanged += new EventHandler(cbOnline_CheckedChanged);
            unit.OnlineModeActivated = false;
            // fillGrid runs with online mode off, so the state column is hidden. disable then
            // makes the grid read-only for an inactive unit and shows the online panel only for a
            // connected unit that supports online mode.
            fillGrid();
            disable(!unitPer610.Active);

            // The channel number is never editable; grid_CellValidated returns early for this
            // column.
            gridColChannel.ReadOnly = true;
            gridColChannel.DefaultCellStyle = disabledStyle;

            topDefault.updwnDeviceAddress.ValueChanged += new EventHandler(deviceAddress_Validated);
        }

        /// <summary>
        /// fill the grid with the data out of the channellist of unit
        /// </summary>
        private void fillGrid()
        {
            // Listeners are off while every cell is rewritten; otherwise each write would run
            // grid_CellValidated and mark the whole grid as changed.
            RemoveGridListener();
            // The state column shows live outputs and appears only while online mode is on.
            if (unit.OnlineModeActivated)
            {
                gridColState.Visible = true;
            }
            else
            {
                gridColState.Visible = false;
            }
            grid.Rows.Clear();
            // The function items are rebuilt before any row gets its function code, so each code
            // written below has a matching item.
            prepareFunctionsCombo();

            // After the clear the grid has no rows, so this adds exactly one row per channel; row
            // i then shows ChannelsPer610[i].
            if (grid.Rows.Count < unitPer610.ChannelsPer610.Length)
                grid.Rows.Add((unitPer610.ChannelsPer610.Length - grid.Rows.Count));

            int i = 0;
            foreach (Classes.Units.UnitPER610Channel channel in unitPer610.ChannelsPer610)
            {
                // Channels are shown 1-based: ChannelNum 0 appears as 1.
                grid.Rows[i].Cells["gridColChannel"].Value = (channel.ChannelNum + 1);
                grid.Rows[i].Cells["gridColTime"].Value = Classes.Units.UnitPER610.timeSpanToString(channel.time);

                if (settings.addressType == addressType.ApolloArt)
                {
                    grid.Rows[i].Cells["gridColAddress"].Value = channel.Address;
                }
                else
                {
                    // The address shown in this mode is computed, not stored. If it differs from
                    // channel.Address, the cell is coloured as changed because saving will write
                    // the computed value.
                    int address = Classes.UnitAbstract.addressCue(unitPer610.getDeviceAddress(), i, 6);
                    grid.Rows[i].Cells["gridColAddress"].Value = address;
                    if (address == channel.Address)
                        grid.Rows[i].Cells["gridColAddress"].Style.BackColor = SystemColors.Window;
                    else
                        grid.Rows[i].Cells["gridColAddress"].Style.BackColor = ControlUnitAbstract.COLOR_CHANGED;
                }

                // The cell holds the int code; grid_CellFormatting shows the function's name.
                int func = (int)channel.channelFunction;
                grid.Rows[i].Cells["gridColFunction"].Value = func;

                // Pair and time cells are shown only for functions that use them. For example, Run
                // shows both, DelayedOn shows only the time, and Coded hides both as empty
                // read-only cells. hideCell also overwrites the time written above.
                hideCell(conditionPairwithField(func), grid.Rows[i].Cells["gridColPairWith"], channel.channelPair.ToString());
                hideCell(conditionTimeField(func), grid.Rows[i].Cells["gridColTime"], channel.timeToString);
                grid.Rows[i].Cells["gridColLabel"].Value = channel.Name;

                i++;
            }
            // Colouring runs after all rows are filled, because a pair can point to a later row.
            colorPairWith();
            AddGridListener();
        }

        /// <summary>
        /// prepare the function combobox
        /// </summary>
        private void prepareFunctionsCombo()
        {
            grid.Rows.Clear();
            // Rebuilt on every fill, because the RunDc and Pulse entries depend on the current
            // unit.
            gridColFunction.Items.Clear();

            // Each item pairs a display name with the function's int code; the order of these
            // lines is the order of the drop-down list.
            gridColFunction.Items.Add(new KeyValuePair<string, int>(Resources.Default.functionNoAction, (int)Classes.Units.PERChannelFunction.NoAction));
            gridColFunction.Items.Add(new KeyValuePair<string, int>(Resources.Default.functionCoded, (int)Classes.Units.PERChannelFunction.Coded));
            gridColFunction.Items.Add(new KeyValuePair<string, int>(Resources.Default.functionRelay, (int)Classes.Units.PERChannelFunction.Relay));
            gridColFunction.Items.Add(new KeyValuePair<string, int>(Resources.Default.functionSystemOn, (int)Classes.Units.PERChannelFunction.SystemOn));
            gridColFunction.Items.Add(new KeyValuePair<string, int>(Resources.Default.functionRun, (int)Classes.Units.PERChannelFunction.Run));
            gridColFunction.Items.Add(new KeyValuePair<string, int>(Resources.Default.functionDirection, (int)Classes.Units.PERChannelFunction.Direction));
            gridColFunction.Items.Add(new KeyValuePair<string, int>(Resources.Default.functionDelayedOff, (int)Classes.Units.PERChannelFunction.DelayedOff));
            gridColFunction.Items.Add(new KeyValuePair<string, int>(Resources.Default.functionDelayedOn, (int)Classes.Units.PERChannelFunction.DelayedOn));

            // A channel whose stored function is not in this list has no matching item, which is
            // the case the DataError handler clears.
            if (unit.hasFunctionRunDC())
            {
                gridColFunction.Items.Add(new KeyValuePair<string, int>(Resources.Default.functionRunDC, (int)Classes.Units.PERChannelFunction.RunDc));
            }
            if (unit.hasFunctionPulse())
            {
                gridColFunction.Items.Add(new KeyValuePair<string, int>(Resources.Default.functionPuls, (int)Classes.Units.PERChannelFunction.Pulse));
            }
            // DisplayMember and ValueMember make runtimes that honour them show names and store
            // codes; the three Mono handlers cover the runtime that ignores them.
            gridColFunction.DisplayMember = "Key"; ;
            gridColFunction.ValueMember = "Value";
        }

        /// <summary>
        /// reset all color informations changed per610
        /// </summary>
        private void resetColorPER610()
        {
            // Every cell loses its error text and colour, hidden cells included; btnSave_Click
            // reloads afterwards, which restores the hidden look.
            foreach (DataGridViewRow row in grid.Rows)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    cell.ErrorText = String.Empty;
                    cell.Style.BackColor = SystemColors.Window;
                }
            }
            wasChangedBool = false;
        }

        /// <summary>
        /// returns if any option has changed since last save of this unit
        /// </summary>
        /// <returns>true if changed, else false</returns>
        public override bool wasChanged()
        {
            // A change in the top panel counts even when no grid cell changed.
            if (topDefault.wasChanged)
                return true;
            return wasChangedBool;
        }

        private void deviceAddress_Validated(object sender, EventArgs e)
        {            
            // The spinner is coloured as changed when it differs from the unit's stored device
            // address.
            topDefault.updwnDeviceAddress.BackColor = (unitPer610.DeviceAddress == decimal.ToInt32(topDefault.updwnDeviceAddress.Value)) ? SystemColors.Window : COLOR_CHANGED;
            int cue = (int)topDefault.updwnDeviceAddress.Value;
            
            int channel = 0;
            // The listeners stay attached, so each rewritten address cell passes through
            // grid_CellValidated and is compared with its channel's stored address.
            foreach (DataGridViewRow row in grid.Rows)
                row.Cells["gridColAddress"].Value = Classes.UnitAbstract.addressCue(cue, channel++, 6);
        }

        /// <summary>
        /// saves the actual data to the unit object
        /// </summary>
        public override void saveUnit()
        {
            // Unit-wide settings are copied first. The device address is taken only in Cue mode;
            // in ApolloArt mode the per-channel addresses below are used.
            unitPer610.Filter = topDefault.Filter;
            unitPer610.LongPress = topDefault.LongPress;
            unitPer610.Bank = topDefault.Bank;
            if (settings.addressType == addressType.Cue)
                unitPer610.DeviceAddress = topDefault.DeviceAddress;
            // The top panel is reloaded from the updated unit so its change markers reflect the
            // saved state.
            topDefault.loadUnit(unit);
            topDefault.revalidate();

            // channelnumber walks the rows in step with the channel array, relying on fillGrid
            // having made one row per channel in the same order.
            int channelnumber = 0;
            foreach (Classes.Units.UnitPER610Channel channel in unitPer610.ChannelsPer610)
            {
                // A value its cell marks as wrong (not a time, not a number, a function the unit
                // lacks) is not taken; the channel keeps what it had.
                int number;
                try
                {
                    channel.time = unitPer610.stringToTimespan(grid.Rows[channelnumber].Cells["gridColTime"].Value.ToString());
                }
                catch (FormatException) { }
                if (Int32.TryParse(grid.Rows[channelnumber].Cells["gridColAddress"].Value.ToString(), out number))
                    channel.Address = number;
                // An empty label cell is saved as an empty name rather than null.
                channel.Name = (grid.Rows[channelnumber].Cells["gridColLabel"].Value == null) ? string.Empty : grid.Rows[channelnumber].Cells["gridColLabel"].Value.ToString();

                // The cell holds the int code, which is parsed and cast back to the enum.
                if (grid.Rows[channelnumber].Cells["gridColFunction"].Value != null)
                    channel.channelFunction = (Classes.Units.PERChannelFunction)Int32.Parse(grid.Rows[channelnumber].Cells["gridColFunction"].Value.ToString());

                // An empty pair cell, whether hidden or unpaired, keeps the channel's previous
                // partner.
                if (!string.IsNullOrEmpty(grid.Rows[channelnumber].Cells["gridColPairWith"].Value.ToString())
                    && Int32.TryParse(grid.Rows[channelnumber].Cells["gridColPairWith"].Value.ToString(), out number))
                {
                    channel.channelPair = number;
                }

                channelnumber++;
            }
            // Clears the change colours and wasChangedBool, so wasChanged reports false for the
            // grid until the next edit.
            resetColorPER610();
        }

        /// <summary>
        /// enable or disable editing of grid, deviceAddress and channel
        /// </summary>
        public override void disable(bool disable)
        {
            // Called by reloadUnit with !Active. When editing is enabled, the online panel appears
            // only for a unit that is loaded, supports online mode and is connected.
            grid.ReadOnly = disable;
            topDefault.disable(disable);
            bottomDefault.disable(disable);
            if (unit != null && unit.isCapableOfOnlineMode() && unit.Connected)
            {
                panelMidCbOnline.Visible = !disable;
            }
            else
            {
                panelMidCbOnline.Visible = false;
            }
        }

        #region PER610 specific functions
        void grid_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // Skips header clicks, which report index -1, and any indexes outside the grid.
            if (e.RowIndex < 0 || e.RowIndex >= grid.RowCount || e.ColumnIndex < 0 || e.ColumnIndex >= grid.ColumnCount)
            { return; }
            // Read-only cells are ignored, except in the address column. In cue mode that column
            // is read-only, but deviceAddress_Validated rewrites it and the result must still be
            // compared and coloured. The state column is read-only so that a click only toggles
            // the output (an edited state cell would be committed, and toggled again, on leaving).
            if (grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly &&
                grid.Columns[e.ColumnIndex] != grid.Columns["gridColAddress"] && grid.Columns[e.ColumnIndex] != gridColState)
            {
                return;
            }

            gridColFunction.DefaultCellStyle.Format = "d";

            // The row index is also the channel's index, as fillGrid laid them out.
            Classes.Units.UnitPER610Channel c = unitPer610.ChannelsPer610[e.RowIndex];

            object obj = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;

            // A cleared cell is compared as 0. An emptied address therefore fails the range check,
            // and an emptied label never equals the name, so it counts as changed.
            if (obj == null)
                obj = 0;

            // Starts true; each case sets it false only when the value equals the stored one, so
            // cells with an error are coloured as changed too.
            Boolean changed = true;
            grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = String.Empty;

            try
            {
                // Writes made inside the switch (the state value, the reformatted time, the
                // re-pairing) would otherwise fire this handler again. The finally block
                // reattaches the listeners even after the early returns.
                RemoveGridListener();
                int value;
                switch (grid.Columns[e.ColumnIndex].Name)
                {

                    // In online mode the click is sent to the device through the unit's protocol
                    // for this channel. The cell then shows the channel's currentState, and the
                    // return skips the change colouring.
                    case "gridColState":{
                            if (unit.OnlineModeActivated)
                            {
                                unit.Protocol.onlinePER610(unitPer610, c.ChannelNum);

                            }
                            grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = this.unitPer610.ChannelsPer610[e.RowIndex].currentState;
                            return; 
                        }
                    case "gridColChannel":
                        return;
                    case "gridColAddress":       
                        // Accepts 1 to 96. For example, 97 gets an error naming channel
                        // c.ChannelNum+1 and the value 97; non-numeric text leaves value at 0, so
                        // the message reports 0.
                        if (!Int32.TryParse(obj.ToString(), out value) ||
                            value <= 0 || value > 96)
                        {
                            grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText =
                                string.Format(Resources.Exceptions.AddressOutOfRangeDimmer2, (c.ChannelNum + 1), value);
                        }
                        else
                        {
                            // Only an address equal to the stored one counts as unchanged.
                            if (Int32.TryParse(obj.ToString(), out value))
                            {
                                if (c.Address == value)
                                    changed = false;
                            }
                            else
                            {
                                grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = Resources.Default.errorMustBeANumber;
                            }
                        }
                        break;
                    case "gridColFunction":
                        if (obj != null)
                        {
                            // A non-numeric value throws FormatException here, and the catch below
                            // turns it into the cell's error text.
                            value = Int32.Parse(obj.ToString());
                            if ((int)c.channelFunction == value)
                            {
                                changed = false;
                            }
                            // Switching function shows or hides the time and pair cells; a cell
                            // that becomes visible gets the channel's stored value back.
                            hideCell(conditionTimeField(value), grid.Rows[e.RowIndex].Cells["gridColTime"], c.timeToString);
                            hideCell(conditionPairwithField(value), grid.Rows[e.RowIndex].Cells["gridColPairWith"], c.channelPair.ToString());
                            // A new function can make or break pairs, so every row is re-paired
                            // and recoloured.
                            setPairWith();
                        }
                        break;
                    case "gridColTime":
                        // A FormatException while parsing is caught below. On success the cell is
                        // rewritten in the form timeSpanToString produces, and it is compared as a
                        // TimeSpan, not as text.
                        TimeSpan timespan = unitPer610.stringToTimespan(obj.ToString());
                        if (timespan.CompareTo(c.time) == 0)
                        {
                            changed = false;
                        }
                        grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = Classes.Units.UnitPER610.timeSpanToString(timespan);
                        break;
                    case "gridColLabel":
                        // Compares the text with the stored name; a null name never equals the
                        // cell text.
                        if (Equals(c.Name, obj))
                        {
                            changed = false;
                        }
                        break;
                    case "gridColPairWith":
                        // A number equal to the stored partner is unchanged, non-numeric text gets
                        // a must-be-a-number error, and an empty editable cell gets a
                        // missing-value error.
                        if (!string.IsNullOrEmpty(obj.ToString()) || grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly)
                        {
                            if (Int32.TryParse(obj.ToString(), out value))
                            {
                                if (value == c.channelPair)
                                {
                                    changed = false;
                                }
                            }
                            else
                            {
                                grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = Resources.Default.errorMustBeANumber;
                            }
                        }
                        else
                        {
                            grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText =  Resources.Default.ValueInvalidOrMissing;
                            changed = true;
                        }
                        // Pair colours depend on both rows, so they are recomputed after any pair
                        // edit.
                        colorPairWith();
                        break;
                    default:
                        // An unknown column gets the strange colour and returns without setting
                        // the change flag.
                        grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = ControlUnitAbstract.COLOR_STRANGE;
                        return;
                }
            }
            catch (FormatException expception)
            {
                grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = expception.Message;
            }
            catch (OverflowException expception)
            {
                grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = expception.Message;
            }
            finally
            {
                AddGridListener();
            }

            // An unchanged cell goes back to the grid's default back colour, undoing an earlier
            // changed colour.
            if (changed)
            {
                grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = ControlUnitAbstract.COLOR_CHANGED;
                wasChangedBool = true;
            }
            else
            {
                grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = grid.DefaultCellStyle.BackColor;
            }
        }

        /// <summary>
        /// Hides (or unhides) a DataGridViewCell
        /// </summary>
        /// <param name="condition">boolean condition, if true unhidden</param>
        /// <param name="cell">cell to unhide/hide</param>
        /// <param name="value">value of the hidden cell if unhidden, set empty if hidden</param>
        private void hideCell(Boolean condition, DataGridViewCell cell, String value)
        {
            // When shown, the cell gets the default style, its value and editing back. When
            // hidden, it loses its error, takes the background style, becomes read-only and is
            // emptied.
            if (condition)
            {
                cell.Style.ApplyStyle(grid.DefaultCellStyle);
                cell.Value = value;
                cell.ReadOnly = false;
            }
            else
            {
                cell.ErrorText = string.Empty;
                cell.Style.ApplyStyle(fieldInvisible);
                cell.ReadOnly = true;
                cell.Value = string.Empty;
            }
        }

        /// <summary>
        /// Time is used by Direction, Run, DelayedOff, DelayedOn, RunDc and Pulse; NoAction, Coded,
        /// Relay and SystemOn hide it.
        /// </summary>
        private static Boolean conditionTimeField(int val)
        {
            return val == (int)Classes.Units.PERChannelFunction.Direction ||
                val == (int)Classes.Units.PERChannelFunction.Run ||
                val == (int)Classes.Units.PERChannelFunction.DelayedOff ||
                val == (int)Classes.Units.PERChannelFunction.DelayedOn ||
                val == (int)Classes.Units.PERChannelFunction.RunDc ||
                val == (int)Classes.Units.PERChannelFunction.Pulse;
        }

        /// <summary>
        /// Only Direction, Run and RunDc take a partner channel.
        /// </summary>
        private static Boolean conditionPairwithField(int val)
        {
            return val == (int)Classes.Units.PERChannelFunction.Direction ||
                val == (int)Classes.Units.PERChannelFunction.Run ||
                val == (int)Classes.Units.PERChannelFunction.RunDc;
        }

        /// <summary>
        /// setPairWith - Automatically set all channe as pair, that are possible as pair and do not already have a pair
        /// </summary>
        private void setPairWith()
        {
            // first set all channels as unpaired
            foreach (DataGridViewRow row in grid.Rows)
            {
                // Every pair value is cleared first, so hand-entered pairs are replaced each time
                // a function changes.
                row.Cells["gridColPairWith"].Value = string.Empty;
            }

            // actual pairing
            for (int i = 0; i < grid.RowCount; i++)
            {
                // Greedy pass from the top: each pairing row i takes the first later row j with a
                // matching function (Direction with Run, Run with Direction, RunDc with RunDc)
                // while both are still unpaired. For example, rows 1 Run, 2 Coded, 3 Direction
                // give row 1 the value 3 and row 3 the value 1.
                if (grid.Rows[i].Cells["gridColFunction"].Value != null)
                {
                    int func = Int32.Parse(grid.Rows[i].Cells["gridColFunction"].Value.ToString());
                    if (conditionPairwithField(func))
                    {
                        for (int j = i + 1; j < grid.RowCount; j++)
                        {
                            if (grid.Rows[j].Cells["gridColFunction"].Value != null)
                            {
                                int pairFunc = Int32.Parse(grid.Rows[j].Cells["gridColFunction"].Value.ToString());
                                if (((func == (int)Classes.Units.PERChannelFunction.Direction) && pairFunc == (int)Classes.Units.PERChannelFunction.Run) ||
                                    ((func == (int)Classes.Units.PERChannelFunction.Run) && pairFunc == (int)Classes.Units.PERChannelFunction.Direction) ||
                                    ((func == (int)Classes.Units.PERChannelFunction.RunDc) && pairFunc == (int)Classes.Units.PERChannelFunction.RunDc))
                                {
                                    int aux;
                                    int aux2;
                                    // A row counts as unpaired unless its cell holds a number from
                                    // 1 to RowCount; this stops a row that was already paired from
                                    // an earlier row being paired again.
                                    if ((grid.Rows[i].Cells["gridColPairWith"].Value == null ||
                                        !int.TryParse(grid.Rows[i].Cells["gridColPairWith"].Value.ToString(), out aux) ||
                                        aux <= 0 || aux > grid.RowCount) &&
                                        (grid.Rows[j].Cells["gridColPairWith"].Value == null ||
                                        !int.TryParse(grid.Rows[j].Cells["gridColPairWith"].Value.ToString(), out aux2) ||
                                        aux2 <= 0 || aux2 > grid.RowCount))
                                    {
                                        // Pair values are 1-based row numbers, matching the
                                        // channel numbers shown.
                                        grid.Rows[i].Cells["gridColPairWith"].Value = (j+1);
                                        grid.Rows[j].Cells["gridColPairWith"].Value = (i + 1);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            colorPairWith();
        }

        /// <summary>
        /// changes the color of the pairwith cells if correct
        /// </summary>

        private void colorPairWith()
        {
            // Matched pairs get these colours in the order their first rows appear; the last entry
            // is Color.Empty.
            Color[] pairWithColors = { Color.Orange, Color.Aquamarine, Color.Violet, Color.Lavender, Color.Wheat, Color.Empty };
            int numcolors = 0;

            foreach (DataGridViewRow row in grid.Rows)
            {
                // Channel cells are reset first, so stale colours and errors from an earlier
                // layout disappear.
                row.Cells["gridColChannel"].Style.BackColor = grid.DefaultCellStyle.BackColor;
                row.Cells["gridColChannel"].ErrorText = string.Empty;
            }

            for (int i = 0; i < grid.RowCount; i++)
            {
                if (grid.Rows[i].Cells["gridColFunction"].Value != null)
                {
                    int func = Int32.Parse(grid.Rows[i].Cells["gridColFunction"].Value.ToString());
                    if (conditionPairwithField(func))
                    {
                        int correctpair;
                        // A pairing row without a valid partner number gets an error on its
                        // channel cell naming the function it needs: Run needs Direction,
                        // Direction needs Run, and RunDc needs RunDc.
                        if (grid.Rows[i].Cells["gridColPairWith"].Value == null ||
                            !Int32.TryParse(grid.Rows[i].Cells["gridColPairWith"].Value.ToString(), out correctpair) ||
                            correctpair <= 0 || correctpair > grid.RowCount)
                        {
                            if (func == (int)Classes.Units.PERChannelFunction.RunDc)
                                grid.Rows[i].Cells["gridColChannel"].ErrorText =
                                    string.Format(Resources.Default.ValuePairWithInvalidOrMissing, Resources.Default.functionRunDC);
                            else if (func == (int)Classes.Units.PERChannelFunction.Run)
                                grid.Rows[i].Cells["gridColChannel"].ErrorText =
                                    string.Format(Resources.Default.ValuePairWithInvalidOrMissing, Resources.Default.functionDirection);
                            else if (func == (int)Classes.Units.PERChannelFunction.Direction)
                                grid.Rows[i].Cells["gridColChannel"].ErrorText =
                                    string.Format(Resources.Default.ValuePairWithInvalidOrMissing, Resources.Default.functionRun);
                        }
                        else
                        {
                            // Only mutual references are coloured. If row 1 holds 3 and row 3
                            // holds 1, both channel cells share a colour; a one-sided reference
                            // gets neither colour nor error.
                            for (int j = i+1; j < grid.RowCount; j++)
                            {
                                if (grid.Rows[j].Cells["gridColPairWith"].Value != null)
                                {
                                    int paircorrect;
                                    if (Int32.TryParse(grid.Rows[j].Cells["gridColPairWith"].Value.ToString(), out paircorrect) &&
                                        paircorrect > 0 && paircorrect <= grid.RowCount)
                                    {
                                        if (correctpair == j + 1 && paircorrect == i + 1)
                                        {
                                            grid.Rows[j].Cells["gridColChannel"].Style.BackColor = pairWithColors[numcolors];
                                            grid.Rows[i].Cells["gridColChannel"].Style.BackColor = pairWithColors[numcolors];
                                            numcolors++;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reloads through the base class's reloadForceUnit for this unit.
        /// </summary>
        private void btnReload_Click(object sender, EventArgs e)
        {
            reloadForceUnit(unitPer610);
        }

        /// <summary>
        /// The grid is written into the unit before upload, and reloadUnit then redraws the grid
        /// and top panel from the saved state.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            this.saveUnit();
            this.uploadUnit(unitPer610);
            this.reloadUnit();
        }
        #endregion

        #region OnlineMode
        /// <summary>
        /// Toggling only switches the flag and refills the grid to show or hide the state column.
        /// </summary>
        private void cbOnline_CheckedChanged(object sender, EventArgs e)
        {
            unit.OnlineModeActivated = cbOnline.Checked;
            fillGrid();
        }

        /// <summary>
        /// Called on each online timer tick to copy every channel's currentState into the state
        /// column. The listeners are off so these writes do not reach grid_CellValidated, and the
        /// finally block restores the cursor and listeners even after the early return.
        /// </summary>
        public override void OnlineTimerTick()
        {
           
            try{  this.Cursor = Cursors.WaitCursor;
            RemoveGridListener();
            if (grid == null || grid.RowCount == 0 || unitPer610 == null)
                return;

            // The current cell is cleared while the states are written, which ends any open edit,
            // and is restored afterwards.
            DataGridViewCell currentCell = grid.CurrentCell;
            grid.CurrentCell = null;

            foreach (Classes.Units.UnitPER610Channel channel in unitPer610.ChannelsPer610)
            {
                // Channels are looked up by ChannelNum as the row index, matching fillGrid's
                // layout of one row per channel in array order.
                if (grid.Rows[channel.ChannelNum] != null)
                {
                    grid.Rows[channel.ChannelNum].Cells["gridColState"].Value = channel.currentState;                   
                    grid.EndEdit();
                }
                    
            }
            grid.CurrentCell = currentCell;
            }
            finally
            {
                this.Cursor = Cursors.Default;
                AddGridListener();
            }
        }
        #endregion
    }
}
