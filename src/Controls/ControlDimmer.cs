/*
 * A WinForms control for editing a dimmer unit. It shows shared unit settings in a top panel,
 * Reload and Save buttons in a bottom panel, and one ControlDimmerChannel row per channel in a
 * scrolling middle panel. loadUnit accepts only a UnitDimmerAbstract, then reloadUnit refreshes
 * the top panel, connection state and addressing, and rebuilds the channel rows. Save copies the
 * top-panel values and each row's values into the unit before uploadUnit sends it. Changing the
 * device address renumbers every row.
 */
using System;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Classes.Units;

namespace PEX2.Controls
{
    public class ControlDimmer : ControlUnitAbstract
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelMid;
        private BottomDefault bottomDefault;
        private TopDefault topDefault;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelMid = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(400, 120);
            this.panelTop.TabIndex = 1;
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 365);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(400, 40);
            this.panelBottom.TabIndex = 0;
            // 
            // panelMid
            // 
            this.panelMid.AutoScroll = true;
            this.panelMid.AutoScrollMinSize = new System.Drawing.Size(380, 120);
            this.panelMid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMid.Location = new System.Drawing.Point(0, 120);
            this.panelMid.Name = "panelMid";
            this.panelMid.Size = new System.Drawing.Size(400, 245);
            this.panelMid.TabIndex = 2;
            // 
            // ControlDimmer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMid);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.MinimumSize = new System.Drawing.Size(380, 0);
            this.Name = "ControlDimmer";
            this.Size = new System.Drawing.Size(400, 405);
            this.ResumeLayout(false);

        }


        /// <summary>
        /// Reads through unitDimmer, which is null unless a dimmer unit has been stored; loadUnit
        /// refuses to store anything else.
        /// </summary>
        private DimmerChannel[] channels
        {
            get
            {
                return unitDimmer.ChannelsDimmer;

            }
        }

        #region Unit abstract members
        /// <summary>
        /// Stops at the first change it finds, checking the top panel before any channel row.
        /// </summary>
        public override bool wasChanged()
        {
            if (topDefault.wasChanged)
                return true;
            foreach (ControlDimmerChannel c in panelMid.Controls)
                if (c.wasChanged)
                    return true;
            return false;
        }

        public UnitDimmerAbstract unitDimmer
        {
            get
            {
                // The as cast returns null for a unit that is not a dimmer, so callers rely on
                // loadUnit's type check.
                return unit as UnitDimmerAbstract;
            }
        }
        #endregion

        #region constructors
        public ControlDimmer()
            : this(new StatusBarLine())
        {
        }

        public ControlDimmer(StatusBarLine statusBar)
            : base(statusBar)
        {
            InitializeComponent();
            bottomDefault = new BottomDefault();
            bottomDefault.Dock = DockStyle.Fill;
            panelBottom.Controls.Add(bottomDefault);

            topDefault = new TopDefault();
            topDefault.Dock = DockStyle.Fill;
            panelTop.Controls.Add(topDefault);

            // The same handler is unhooked and rehooked around reloadUnit.
            topDefault.updwnDeviceAddress.ValueChanged += new EventHandler(deviceAddress_Validated);
            bottomDefault.btnReload.Click += new EventHandler(btnReload_Click);
            bottomDefault.btnSave.Click += new EventHandler(btnSave_Click);
        }
        #endregion
        #region public members
        public override void loadUnit(PEX2.Classes.UnitAbstract unit)
        {
            if (unit == null)
            {
                statusBar.addStatusMessage(PEX2.Resources.Exceptions.GeneralException, String.Format(Resources.Exceptions.ProgramError1, "Trying to retype null to " + typeof(UnitDimmerAbstract).ToString()), statusMessageType.Warning);
                return;
            }
            // A rejected unit leaves the previously loaded unit and its display unchanged; only a
            // warning is posted.
            if (unit as UnitDimmerAbstract == null)
            {
                statusBar.addStatusMessage(PEX2.Resources.Exceptions.GeneralException, String.Format(Resources.Exceptions.ProgramError1, "Trying to retype " + unit.GetType().ToString() + " to UnitPED at ControlPED.loadUnit"), statusMessageType.Warning);
                return;
            }
            this.unit = unit;
            this.reloadUnit();
        }

        public override void reloadUnit()
        {
            System.Console.WriteLine("reloading unit...");
            // Unhooked so that the address value set by loadUnit and setAddressing does not
            // renumber rows mid-reload; it is reattached after fillChannels.
            topDefault.updwnDeviceAddress.ValueChanged -= new EventHandler(deviceAddress_Validated);
            topDefault.loadUnit(unit);
            topDefault.setConnected(unitDimmer.Connected);
            bottomDefault.setConnected(unitDimmer.Connected);

            int max = UnitAbstract.maxDeviceAddress(unitDimmer.UnitType);
            topDefault.setAddressing(settings.addressType, unit.getDeviceAddress(), max);
            disable(!unitDimmer.Active);

            fillChannels();
            topDefault.updwnDeviceAddress.ValueChanged += new EventHandler(deviceAddress_Validated);
        }

        internal void fillChannels()
        {
            // Runs backwards because disposing a child removes it from the collection, and a
            // forward loop would skip entries.
            for (int i = panelMid.Controls.Count - 1; i >= 0; i--) panelMid.Controls[i].Dispose();
            panelMid.Controls.Clear();
            // Rows are added from last to first with Top docking, so channel 0 appears at the top.
            // Index 0 of panelMid.Controls then holds the last channel, which
            // deviceAddress_Validated relies on.
            for (int i = channels.Length-1; i >= 0; i--)
            {
                ControlDimmerChannel c = new ControlDimmerChannel();
                c.Dock = DockStyle.Top;
                c.loadChannel(unitDimmer, channels[i]);
                c.TabIndex = i;
                panelMid.Controls.Add(c);
                // For example, 8 rows 30 px high give a 240 px scroll height. The value is the
                // same on every pass.
                panelMid.AutoScrollMinSize = new System.Drawing.Size(c.Width, channels.Length * c.Height);
            }
        }

        public override void saveUnit()
        {
            unitDimmer.Filter = topDefault.Filter;
            unitDimmer.LongPress = topDefault.LongPress;
            unitDimmer.Bank = topDefault.Bank;
            unitDimmer.DeviceAddress = topDefault.DeviceAddress;
            // Reloads and revalidates the top panel so it shows the values just stored in the
            // unit.
            topDefault.loadUnit(unit);
            topDefault.revalidate();

            foreach (ControlDimmerChannel c in panelMid.Controls)
                c.saveChannel();
        }

        public override void disable(bool disable)
        {
            topDefault.disable(disable);
            bottomDefault.disable(disable);
            foreach (ControlDimmerChannel c in panelMid.Controls)
            {
                c.disable(disable);
            }
        }
        #endregion

        #region UI Events
        private void deviceAddress_Validated(object o, System.EventArgs e)
        {
            int startAddress = (int)topDefault.updwnDeviceAddress.Value;
            // The rows take addresses counting down from (start + 1) × channel count. With start 2
            // and 4 channels, the rows in collection order get 12, 11, 10 and 9, so channel i gets
            // start × 4 + i + 1.
            int addr = (startAddress + 1) * unit.Channels.Length;
            foreach (ControlDimmerChannel c in panelMid.Controls)
            {
                c.Address = addr--;
            }
        }
        private void btnReload_Click(object sender, EventArgs e)
        {
            reloadForceUnit(unitDimmer);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The editor values are written into the unit first, so the upload sends the edited
            // values.
            this.saveUnit();
            uploadUnit(unitDimmer);
        }

        public override void OnlineTimerTick()
        {
            // Each channel row is ticked after the base tick.
            base.OnlineTimerTick();
            foreach (ControlDimmerChannel c in panelMid.Controls)
            {
                c.OnlineTimerTick();
            }

        }
        #endregion
    }
}
