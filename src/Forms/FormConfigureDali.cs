/*
 * Manages the DALI ballasts of a PEF150 unit from a dialog. The constructor builds the controls by
 * hand, shows unit.ballasts in the grid and enables the action panel only for a connected unit,
 * checking again on each activation. Every action handler first reads the selected ballast and
 * channel on the UI thread. It then hands a delegate to runOnBus, which calls the protocol on a
 * background thread. That delegate changes or replaces unit.ballasts and reports through message.
 * Controls are touched only through onUi, and fillBallasts redraws the grid from unit.ballasts
 * after a successful action. Progress from the protocol arrives through setProgress.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Classes.Units;
using PEX2.Resources;

namespace PEX2.Forms
{
    /// <summary>
    /// The DALI ballasts of a PEF150: their short and long addresses and the channels (= DALI groups)
    /// each belongs to, with the bus actions of the protocol's dali* members. The result is kept in
    /// unit.ballasts. Bus actions run on a worker thread; a second one while one runs is refused by the
    /// protocol (ConflictOnDaliException) and reported on the status bar. A disconnected unit shows its
    /// saved ballasts with the bus actions disabled.
    /// </summary>
    public class FormConfigureDali : Form
    {
        /// <summary>
        /// Shared by both threads: worker delegates change unit.ballasts, and fillBallasts reads it
        /// on the UI thread afterwards.
        /// </summary>
        private UnitPEF150 unit;
        private StatusBarLine statusBar;

        private DataGridView gridBallasts = new DataGridView();
        private Label lblFound = new Label();
        private Label lblNotConnected = new Label();
        private Label lblMessage = new Label();
        private ProgressBar progressBar = new ProgressBar();
        private FlowLayoutPanel panelActions = new FlowLayoutPanel();
        private NumericUpDown updwnShortAddress = new NumericUpDown();
        /// <summary>
        /// Kept as a field so that its visibility can follow the manual-assignment setting.
        /// </summary>
        private Button btnChangeShortAddress;
        /// <summary>
        /// Its SelectedIndex, not a channel's ChannelNum, is what the group calls receive. Its
        /// items therefore follow the order of unit.unitPEF150Channel.
        /// </summary>
        private ComboBox cbChannel = new ComboBox();

        public FormConfigureDali(UnitPEF150 unit, StatusBarLine statusBar)
        {
            this.unit = unit;
            this.statusBar = statusBar;
            initializeComponentManually();
            fillBallasts();
            setConnected();
            // Checked again on every activation, so a connection made or lost elsewhere shows when
            // the user returns to this form.
            this.Activated += delegate { setConnected(); };
        }

        private void initializeComponentManually()
        {
            this.Text = string.Format(Default.DaliFormTitle1, unit.Label);
            this.ClientSize = new Size(780, 560);
            this.MinimumSize = new Size(600, 400);
            this.StartPosition = FormStartPosition.CenterScreen;

            gridBallasts.Dock = DockStyle.Fill;
            gridBallasts.ReadOnly = true;
            gridBallasts.AllowUserToAddRows = false;
            gridBallasts.AllowUserToDeleteRows = false;
            gridBallasts.AllowUserToResizeRows = false;
            gridBallasts.MultiSelect = false;
            gridBallasts.RowHeadersVisible = false;
            gridBallasts.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gridBallasts.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            gridBallasts.Columns.Add("gridColShortAddress", Default.DaliColShortAddress);
            gridBallasts.Columns.Add("gridColLongAddress", Default.DaliColLongAddress);
            gridBallasts.Columns.Add("gridColChannels", Default.DaliColChannels);
            // Selecting a row copies its short address into the spin box. The reselection in
            // fillBallasts fires this too.
            gridBallasts.SelectionChanged += delegate { showSelectedAddress(); };

            lblFound.Dock = DockStyle.Top;
            lblFound.Height = 26;
            lblFound.TextAlign = ContentAlignment.MiddleLeft;
            lblNotConnected.Dock = DockStyle.Top;
            lblNotConnected.Height = 22;
            lblNotConnected.ForeColor = Color.DarkRed;
            lblNotConnected.Text = Default.DaliNotConnected;
            lblMessage.Dock = DockStyle.Bottom;
            lblMessage.Height = 22;
            lblMessage.TextAlign = ContentAlignment.MiddleLeft;
            progressBar.Dock = DockStyle.Bottom;
            progressBar.Height = 16;
            progressBar.Visible = false;

            panelActions.Dock = DockStyle.Right;
            panelActions.Width = 290;
            panelActions.FlowDirection = FlowDirection.TopDown;
            panelActions.WrapContents = false;
            panelActions.AutoScroll = true;

            GroupBox gbAll = addGroup(Default.DaliGroupLine, 150);
            addButton(gbAll, Default.DaliFindShortAddresses, 0, 0, 3, btnFind_Click);
            addButton(gbAll, Default.DaliReloadBallasts, 0, 1, 3, btnReload_Click);
            addButton(gbAll, Default.DaliClearAll, 0, 2, 3, btnClearAll_Click);
            addButton(gbAll, Default.DaliResetAll, 0, 3, 3, btnResetAll_Click);

            GroupBox gbBallast = addGroup(Default.DaliGroupBallast, 180);
            addButton(gbBallast, Default.DaliClearOne, 0, 0, 3, btnClearOne_Click);
            addButton(gbBallast, Default.DaliResetOne, 0, 1, 3, btnResetOne_Click);
            btnChangeShortAddress = addButton(gbBallast, Default.DaliChangeShortAddress, 0, 2, 2, btnChangeShortAddress_Click);
            updwnShortAddress.Minimum = 0;
            // DALI short addresses run from 0 to 63.
            updwnShortAddress.Maximum = 63;
            // Placed in the addButton grid at column 2, row 2 (x 172, y 82), beside the two-column
            // button and 2 px lower.
            updwnShortAddress.SetBounds(8 + 2 * 82, 20 + 2 * 30 + 2, 76, 24);
            gbBallast.Controls.Add(updwnShortAddress);
            // changing a short address by hand only when the settings allow it
            btnChangeShortAddress.Visible = updwnShortAddress.Visible = Settings.GetSettings().daliManualAddressAssign;
            addButton(gbBallast, Default.DaliOff, 0, 3, 1, delegate { switchBallast(LightLevel.Off); });
            addButton(gbBallast, Default.DaliMin, 1, 3, 1, delegate { switchBallast(LightLevel.Min); });
            addButton(gbBallast, Default.DaliMax, 2, 3, 1, delegate { switchBallast(LightLevel.Max); });
            addButton(gbBallast, Default.DaliBlink, 0, 4, 1, delegate { setBlinking(true); });
            addButton(gbBallast, Default.DaliStopBlinking, 1, 4, 2, delegate { setBlinking(false); });

            GroupBox gbChannel = addGroup(Default.DaliGroupChannel, 120);
            cbChannel.DropDownStyle = ComboBoxStyle.DropDownList;
            cbChannel.SetBounds(8, 20, 240, 24);
            foreach (UnitPEF150Channel ch in unit.unitPEF150Channel)
            {
                // channels are shown one-based, as in the PEF150 panel
                cbChannel.Items.Add((ch.ChannelNum + 1) + " " + ch.Name);
            }
            cbChannel.SelectedIndex = 0;
            gbChannel.Controls.Add(cbChannel);
            // Assign and Remove share row 1. Each is widened to 118 px, and Remove is moved to x
            // 130 so that they sit side by side.
            addButton(gbChannel, Default.DaliAssign, 0, 1, 1, btnAssign_Click).Width = 118;
            Button btnRemove = addButton(gbChannel, Default.DaliRemove, 0, 1, 1, btnRemove_Click);
            btnRemove.SetBounds(130, btnRemove.Top, 118, btnRemove.Height);
            addButton(gbChannel, Default.DaliOff, 0, 2, 1, delegate { switchChannel(LightLevel.Off); });
            addButton(gbChannel, Default.DaliMin, 1, 2, 1, delegate { switchChannel(LightLevel.Min); });
            addButton(gbChannel, Default.DaliMax, 2, 2, 1, delegate { switchChannel(LightLevel.Max); });

            // Later controls are docked first. lblMessage takes the bottom edge, progressBar sits
            // above it, lblFound takes the top with lblNotConnected below it, panelActions takes
            // the right side, and the grid fills what is left.
            this.Controls.Add(gridBallasts);
            this.Controls.Add(panelActions);
            this.Controls.Add(lblNotConnected);
            this.Controls.Add(lblFound);
            this.Controls.Add(progressBar);
            this.Controls.Add(lblMessage);
        }

        private GroupBox addGroup(string text, int height)
        {
            GroupBox gb = new GroupBox();
            gb.Text = text;
            gb.Size = new Size(256, height);
            panelActions.Controls.Add(gb);
            return gb;
        }

        /// <summary>
        /// A button in a grid of three columns (82 px) and rows of 30 px.
        /// </summary>
        private Button addButton(GroupBox parent, string text, int column, int row, int columns, EventHandler click)
        {
            Button btn = new Button();
            btn.Text = text;
            // Column 1, row 3, one column wide gives x 90, y 110 and width 76. A three-column
            // button is 240 wide, and all buttons are 26 high.
            btn.SetBounds(8 + column * 82, 20 + row * 30, columns * 82 - 6, 26);
            btn.Click += click;
            parent.Controls.Add(btn);
            return btn;
        }

        /// <summary>
        /// Bus actions only for a connected unit; otherwise the saved ballasts are shown.
        /// </summary>
        private void setConnected()
        {
            // The unit, a protocol and an open port are all required, and Protocol is tested for
            // null before PortConnected is read.
            bool connected = unit.Connected && unit.Protocol != null && unit.Protocol.PortConnected;
            // Disabling the panel disables every action button, the spin box and the channel box
            // together.
            panelActions.Enabled = connected;
            lblNotConnected.Visible = !connected;
        }

        /// <summary>
        /// Shows unit.ballasts: short address, long address (hex, empty when not read), channels one-based.
        /// </summary>
        private void fillBallasts()
        {
            // The selection is remembered by reference, so the same Ballast object is selected
            // again after the rebuild. After a find or reload, which replaces the list with new
            // objects, nothing stays selected.
            Ballast selected = selectedBallast();
            gridBallasts.Rows.Clear();
            foreach (Ballast b in unit.ballasts)
            {
                List<string> channels = new List<string>();
                foreach (int ch in b.assignedToChannelNum)
                {
                    channels.Add((ch + 1).ToString());
                }
                int row = gridBallasts.Rows.Add(b.shortAddress,
                    b.longAddress < 0 ? string.Empty : "0x" + b.longAddress.ToString("X6"),
                    string.Join(", ", channels));
                gridBallasts.Rows[row].Tag = b;
                gridBallasts.Rows[row].Selected = b == selected;
            }
            // This also replaces any progress text that setProgress left in lblFound.
            lblFound.Text = ProtocolAbstract.statusNumberBallastsFound(unit.ballasts.Count);
        }

        private Ballast selectedBallast()
        {
            if (gridBallasts.SelectedRows.Count == 0)
            {
                return null;
            }
            // Tag is set by fillBallasts for each row.
            return (Ballast)gridBallasts.SelectedRows[0].Tag;
        }

        private void showSelectedAddress()
        {
            Ballast b = selectedBallast();
            if (b != null)
            {
                updwnShortAddress.Value = b.shortAddress;
            }
        }

        /// <summary>
        /// Runs a bus action on a worker thread, then shows the ballasts again; a refused or failed
        /// action goes to the status bar.
        /// </summary>
        private void runOnBus(ThreadStart action)
        {
            // The whole delegate, including the action's changes to unit.ballasts, runs on this
            // worker thread.
            Thread worker = new Thread(delegate()
            {
                try
                {
                    action();
                    // Only a successful action hides the progress bar and redraws the grid.
                    onUi(delegate
                    {
                        progressBar.Visible = false;
                        fillBallasts();
                    });
                }
                catch (ConflictOnDaliException ex)
                {
                    // A refused action leaves the progress bar and the grid to the action still
                    // running.
                    message(ex.Message, string.Empty, statusMessageType.Warning);
                }
                catch (Exception ex)
                {
                    // A failure hides the progress bar but does not redraw the grid. Changes the
                    // action made to unit.ballasts before failing show at the next redraw.
                    onUi(delegate { progressBar.Visible = false; });
                    message(Exceptions.ErrorCommunication, ex.Message, statusMessageType.Warning);
                }
            });
            // A background thread does not keep the process alive after the main window closes.
            worker.IsBackground = true;
            worker.Start();
        }

        /// <summary>
        /// Runs on the UI thread; ignored when the form has been closed meanwhile.
        /// </summary>
        private void onUi(MethodInvoker method)
        {
            try
            {
                // BeginInvoke queues the call and returns at once, so the worker never waits for
                // the UI thread.
                this.BeginInvoke(method);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void message(string text, string moreInformation, statusMessageType type)
        {
            // The status bar is called directly, also from the worker thread.
            statusBar.addStatusMessage(text, moreInformation, type);
            // Trim drops the trailing space when there is no further information.
            onUi(delegate { lblMessage.Text = (text + " " + moreInformation).Trim(); });
        }

        /// <summary>
        /// The protocol's progress, from the worker thread.
        /// </summary>
        private void setProgress(string text, int percent)
        {
            onUi(delegate
            {
                lblFound.Text = text;
                progressBar.Visible = true;
                // Clamped to 0..100, the progress bar's default range, because a Value outside
                // Minimum and Maximum throws.
                progressBar.Value = Math.Max(0, Math.Min(100, percent));
            });
        }

        private void found(List<Ballast> ballasts)
        {
            // The whole list is replaced on the worker thread. The grid shows it when runOnBus's
            // success callback calls fillBallasts.
            unit.ballasts = ballasts;
            message(ProtocolAbstract.statusNumberBallastsFound(ballasts.Count), string.Empty, statusMessageType.Success);
        }

        private void done()
        {
            message(Default.DaliDone, string.Empty, statusMessageType.Success);
        }

        void btnFind_Click(object sender, EventArgs e)
        {
            // The protocol gets the whole unit and reports progress through setProgress.
            runOnBus(delegate { found(unit.Protocol.daliFindShortAddresses(unit, setProgress)); });
        }

        void btnReload_Click(object sender, EventArgs e)
        {
            runOnBus(delegate { found(unit.Protocol.daliReloadBallasts(unit, setProgress)); });
        }

        void btnClearAll_Click(object sender, EventArgs e)
        {
            runOnBus(delegate
            {
                unit.Protocol.daliClearShortAddresses(unit.Id);
                // without short addresses the ballasts can no longer be addressed
                unit.ballasts = new List<Ballast>();
                done();
            });
        }

        void btnResetAll_Click(object sender, EventArgs e)
        {
            runOnBus(delegate
            {
                // After the reset, the groups of each listed ballast are read back one by one, so
                // the channels column reflects the bus.
                unit.Protocol.daliResetBallast(unit.Id);
                foreach (Ballast b in unit.ballasts)
                {
                    unit.Protocol.daliBallastGetGroups(unit.Id, b);
                }
                done();
            });
        }

        void btnClearOne_Click(object sender, EventArgs e)
        {
            // The selection is read on the UI thread before the worker starts, so b stays the
            // target even if the user selects another row meanwhile.
            Ballast b = selectedBallast();
            if (b == null)
            {
                return;
            }
            runOnBus(delegate
            {
                unit.Protocol.daliClearShortAddresses(unit.Id, b);
                // Removed by reference, on the worker thread.
                unit.ballasts.Remove(b);
                done();
            });
        }

        void btnResetOne_Click(object sender, EventArgs e)
        {
            Ballast b = selectedBallast();
            if (b == null)
            {
                return;
            }
            runOnBus(delegate
            {
                unit.Protocol.daliResetBallast(unit.Id, b);
                unit.Protocol.daliBallastGetGroups(unit.Id, b);
                done();
            });
        }

        void btnChangeShortAddress_Click(object sender, EventArgs e)
        {
            Ballast b = selectedBallast();
            int newAddress = (int)updwnShortAddress.Value;
            // Choosing the current address does nothing.
            if (b == null || newAddress == b.shortAddress)
            {
                return;
            }
            // A rejected address is only reported, and no bus call is made.
            if (!UnitPEF150.isValidDaliAddress(unit.ballasts, newAddress))
            {
                message(string.Format(Default.DaliShortAddressInUse1, newAddress), string.Empty, statusMessageType.Warning);
                return;
            }
            runOnBus(delegate
            {
                unit.Protocol.daliChangeShortAddress(unit.Id, b, newAddress);
                // Sorted again so that unit.ballasts, and with it the grid, stays in short-address
                // order.
                unit.ballasts.Sort((x, y) => x.shortAddress.CompareTo(y.shortAddress));
                done();
            });
        }

        void switchBallast(LightLevel level)
        {
            Ballast b = selectedBallast();
            if (b == null)
            {
                return;
            }
            runOnBus(delegate
            {
                unit.Protocol.daliSwitchBallast(unit.Id, level, b);
                done();
            });
        }

        void setBlinking(bool blinking)
        {
            Ballast b = selectedBallast();
            if (b == null)
            {
                return;
            }
            runOnBus(delegate
            {
                // Unlike the other calls, this one receives the whole unit and not just its Id.
                unit.Protocol.daliSetBallastBlinking(unit, b, blinking);
                done();
            });
        }

        void btnAssign_Click(object sender, EventArgs e)
        {
            Ballast b = selectedBallast();
            // Read on the UI thread before the worker starts, and used as the zero-based channel
            // and group number.
            int channel = cbChannel.SelectedIndex;
            if (b == null)
            {
                return;
            }
            runOnBus(delegate
            {
                unit.Protocol.daliAssignBallastToGroup(unit.Id, b, channel);
                // the groups as the ballast reports them
                unit.Protocol.daliBallastGetGroups(unit.Id, b);
                done();
            });
        }

        void btnRemove_Click(object sender, EventArgs e)
        {
            Ballast b = selectedBallast();
            int channel = cbChannel.SelectedIndex;
            if (b == null)
            {
                return;
            }
            runOnBus(delegate
            {
                unit.Protocol.daliRemoveBallastFromGroup(unit.Id, b, channel);
                // Read back after the removal so that the ballast's channels show what it now
                // reports.
                unit.Protocol.daliBallastGetGroups(unit.Id, b);
                done();
            });
        }

        void switchChannel(LightLevel level)
        {
            // Group actions need no selected ballast. They act on the channel chosen in the box.
            int channel = cbChannel.SelectedIndex;
            runOnBus(delegate
            {
                unit.Protocol.daliSwitchGroup(unit.Id, level, channel);
                done();
            });
        }
    }
}
