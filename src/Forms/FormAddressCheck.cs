/*
 * Lists the channel addresses of a project so that problems can be spotted, and jumps to a unit on
 * request. The constructor sets up the list view and fills it once through fillList, which pairs
 * each counted channel with its unit, counts how often each address occurs and adds one row per
 * pair in address order. Each row keeps its unit in Tag. lvAddresses_DoubleClick hands that Tag to
 * the selectTabAndNode delegate from the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Classes.Units;
using PEX2.Controls;
using PEX2.Resources;

namespace PEX2.Forms
{
    /// <summary>
    /// Channel addresses of a project, sorted by address. An address used by more than one
    /// channel is marked, and so is one outside 1 to UnitAbstract.maxAddress of its unit's type.
    /// A double-click opens the unit of the line.
    /// </summary>
    public class FormAddressCheck : Form
    {
        /// <summary>
        /// Caller's delegate, given the Tag of the double-clicked row, which is always the row's
        /// UnitAbstract.
        /// </summary>
        private selectTabDlg selectTabAndNode;
        /// <summary>
        /// Columns are address, unit type, label, one-based channel number and remarks.
        /// </summary>
        internal ListView lvAddresses = new ListView();

        /// <param name="project">project whose units are checked</param>
        /// <param name="selectTabAndNode">selects a unit in the tree and opens its panel</param>
        public FormAddressCheck(Project project, selectTabDlg selectTabAndNode)
        {
            this.selectTabAndNode = selectTabAndNode;

            this.Text = Default.AddressCheckTitle;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(580, 400);

            this.lvAddresses.Dock = DockStyle.Fill;
            this.lvAddresses.View = View.Details;
            this.lvAddresses.FullRowSelect = true;
            this.lvAddresses.MultiSelect = false;
            this.lvAddresses.HideSelection = false;
            this.lvAddresses.Columns.Add(Default.address, 60);
            this.lvAddresses.Columns.Add(Default.AddressCheckUnit, 70);
            this.lvAddresses.Columns.Add(Default.Label, 130);
            this.lvAddresses.Columns.Add(Default.channel, 60);
            this.lvAddresses.Columns.Add(Default.AddressCheckRemark, 240);
            this.lvAddresses.DoubleClick += this.lvAddresses_DoubleClick;
            // Filled only here, so the list does not follow later changes to the project while the
            // form stays open.
            this.fillList(project);

            Button btnClose = new Button() { Text = Default.ButtonClose };
            btnClose.Click += (s, e) => this.Close();
            // Right-to-left flow puts the first control added, Close, at the right edge and the
            // hint label to its left.
            FlowLayoutPanel bottom = new FlowLayoutPanel() { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            bottom.Controls.Add(btnClose);
            bottom.Controls.Add(new Label() { Text = Default.AddressCheckHint, AutoSize = true, Anchor = AnchorStyles.Left });

            TableLayoutPanel table = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 2 };
            // The list row takes all the height that the auto-sized bottom row leaves.
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(this.lvAddresses, 0, 0);
            table.Controls.Add(bottom, 0, 1);
            this.Controls.Add(table);
            this.CancelButton = btnClose;
        }

        /// <summary>
        /// One line a channel. Channels of a PEF150 that are not enabled take no address (as in
        /// UnitPEF150.getAddresses) and are left out.
        /// </summary>
        private void fillList(Project project)
        {
            // Each channel stays paired with its unit, because its row needs the unit's type,
            // label and maximum address.
            var channels = new List<KeyValuePair<UnitAbstract, IChannel>>();
            foreach(UnitAbstract unit in project.projectUnits)
            {
                foreach(IChannel channel in unit.Channels)
                {
                    if(channel is UnitPEF150Channel && !((UnitPEF150Channel) channel).enabled)
                        continue;
                    channels.Add(new KeyValuePair<UnitAbstract, IChannel>(unit, channel));
                }
            }
            // Counted over the filtered list, so a disabled PEF150 channel never makes an address
            // look shared. Channels at 5, 5 and 7 give {5: 2, 7: 1}, and both rows with 5 get the
            // shared remark with the count 2.
            Dictionary<int, int> useCount = channels.GroupBy(c => c.Value.Address).ToDictionary(g => g.Key, g => g.Count());

            // OrderBy is stable, so channels sharing an address keep the order of project units
            // and their channels.
            foreach(var c in channels.OrderBy(c => c.Value.Address))
            {
                UnitAbstract unit = c.Key;
                int address = c.Value.Address;
                List<string> remarks = new List<string>();
                ListViewItem item = new ListViewItem(address.ToString());
                item.SubItems.Add(unit.UnitType.ToString());
                item.SubItems.Add(unit.Label);
                // ChannelNum is zero-based and is shown one-based.
                item.SubItems.Add((c.Value.ChannelNum + 1).ToString());
                // lvAddresses_DoubleClick reads this Tag back.
                item.Tag = unit;
                // The same range as UnitAbstract.checkUnit.
                if(address <= 0 || address > UnitAbstract.maxAddress(unit.UnitType))
                {
                    remarks.Add(string.Format(Default.AddressCheckOutOfRange1, UnitAbstract.maxAddress(unit.UnitType)));
                    item.ForeColor = ControlUnitAbstract.COLOR_ERROR;
                }
                // The key is always present, since useCount was built from the same list. A row
                // can carry both remarks: the out-of-range remark sets the text colour and the
                // shared remark sets the background, so both markings stay visible.
                if(useCount[address] > 1)
                {
                    remarks.Add(string.Format(Default.AddressCheckUsedBy1, useCount[address]));
                    item.BackColor = ControlUnitAbstract.COLOR_STRANGE;
                }
                // With no problem the remark cell is empty.
                item.SubItems.Add(string.Join(", ", remarks));
                this.lvAddresses.Items.Add(item);
            }
        }

        private void lvAddresses_DoubleClick(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one row is selected. A double-click with nothing
            // selected does nothing.
            if(this.lvAddresses.SelectedItems.Count > 0)
                this.selectTabAndNode(this.lvAddresses.SelectedItems[0].Tag);
        }
    }
}
