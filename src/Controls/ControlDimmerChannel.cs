/*
 * Shows one dimmer channel as a set of WinForms fields and copies values between those fields and
 * a DimmerChannel. loadChannel stores the unit and channel, fills every field from the channel,
 * builds the function list and applies the addressing mode. saveChannel then writes the fields
 * back. Each field's TextChanged handler compares the text with the stored channel value, colours
 * the field and sets wasChanged when they differ, and the Min/Inter/Max text boxes stay in step
 * with their sliders. The online check box and the sliders send live values through the unit's
 * protocol while both the unit and channel online flags are set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using PEX2.Classes;
using PEX2.Classes.Units;
using PEX2.Resources;

namespace PEX2.Controls
{
    /// <summary>
    /// This control represents dimmer unit channel in a GUI and allows modification of its values
    /// </summary>
    public class ControlDimmerChannel : UserControl
    {
        /// <summary>
        /// Get firmware version as a decimal value. Correct version must be set in unit in order to make this working.
        /// </summary>
        private Decimal unitFirmwareVersion { get { return unit == null ? 0.1M : unit.getFirmwareDec(); } }

        /// <summary>
        /// Tracks whether ControlDimmerChannel_MouseMove last showed or hid the online tooltip, so
        /// that each move over the check box flips it.
        /// </summary>
        private bool tooltipOnlineIsShown = false;

        /// <summary>
        /// Gets or sets address of corresponding dimmer channel. If address is not numeric, 0 is returned.
        /// </summary>
        public Int32 Address
        {
            // Returns 0 when the box is missing or its text is not an integer. For example, "12"
            // gives 12 and an empty box gives 0.
            get
            {
                try
                {
                    Int32 add = 0;
                    // TryParse uses the current culture and does not throw, so bad text falls
                    // through to the else branch rather than to the catch.
                    if (((this.mtbAddress != null) && (Int32.TryParse(this.mtbAddress.Text, out add))))
                    {
                        return add;
                    }
                    else return 0;
                }
                catch (Exception exc) { throw new DivideByZeroException(exc.Message + ";" + mtbAddress.Text); }
            }
            set
            {
                if (this.mtbAddress != null) this.mtbAddress.Text = value.ToString();
            }
        }
        public Decimal ShortFade
        {
            get
            {
                // Parses with nfi, whose decimal separator is a comma, and returns whatever
                // DimmerChannel.shortFadeMax gives for the firmware version and that number. For
                // example, "1,5" parses to 1.5 before that call. Text that cannot be parsed throws
                // FormatException, which saveChannel catches.
                if ((this.nfi != null) || (this.tbShortFade != null)) return DimmerChannel.shortFadeMax(this.unitFirmwareVersion, Decimal.Parse(this.tbShortFade.Text, this.nfi));
                else return 0.1M;
            }
            set
            {
                // Formats with nfi, so 1.5 is shown as "1,5" and reads back the same way through
                // the getter.
                if (this.tbShortFade != null) this.tbShortFade.Text = value.ToString(this.nfi);
            }
        }
        public Int32 LongFade
        {
            get
            {
                // Int32.Parse throws FormatException on empty or non-numeric text, and saveChannel
                // catches that. The parsed value goes through DimmerChannel.longFadeMax for the
                // current firmware version.
                return DimmerChannel.longFadeMax(unitFirmwareVersion, Int32.Parse(tbLongFade.Text));
            }
            set
            {
                tbLongFade.Text = value.ToString();
            }
        }
        /// <summary>
        /// Gets or sets the selected function index from combobox.
        /// </summary>
        public DimmerChannelFunction Function
        {
            get
            {
                // SelectedValue is only a null check here; the value comes from SelectedItem,
                // which holds a KeyValuePair because prepareFunctionsCombo binds the list to those
                // pairs. With nothing selected, the result is InvalidFunction.
                if ((this.cmbFunction != null) && (this.cmbFunction.SelectedValue != null))
                {
                    return (DimmerChannelFunction)((KeyValuePair<string, int>)this.cmbFunction.SelectedItem).Value;
                }
                else return DimmerChannelFunction.InvalidFunction;
            }
            set
            {
                if (this.cmbFunction == null) return;
                // Works because ValueMember is "Value": the int cast of the enum is matched
                // against each pair's Value, so the combo must already be filled.
                this.cmbFunction.SelectedValue = (int)value;
            }
        }
        /// <summary>
        /// Gets or sets the minimum value in a channel range slider
        /// </summary>
        public Int32 MinVal
        {
            // Throws FormatException when the box is empty, which is the case after the setter
            // rejects a negative value.
            get { return Int32.Parse(this.mtbMin.Text);}
            set
            {
                // textBoxCheckErrorValue rejects only negative values, clearing the box and
                // showing an error. Values over 100 are cut to 100 later by textBoxValueChanged
                // when the text changes.
                if (textBoxCheckErrorValue(this.mtbMin, value))
                {
                    this.mtbMin.Text = value.ToString();
                }
            }
        }
        /// <summary>
        /// Gets or sets the intermediate value in a channel range slider
        /// </summary>
        public Int32 InterVal
        {
            get { return Int32.Parse(this.mtbInter.Text); }
            set
            {
                if (textBoxCheckErrorValue(this.mtbInter, value))
                {
                    this.mtbInter.Text = value.ToString();
                }
            }
        }
        /// <summary>
        /// Gets or sets the maximum value in a channel range slider
        /// </summary>
        public Int32 MaxVal
        {
            get { return Int32.Parse(this.mtbMax.Text); }
            set
            {
                if (textBoxCheckErrorValue(mtbMax, value))
                {
                    this.mtbMax.Text = value.ToString();
                }
            }
        }
        /// <summary>
        /// Gets or sets the label value of corresponding dimmer channel
        /// </summary>
        public String Label
        {
            get { return tbLabel.Text; }
            set {tbLabel.Text = value; }
        }

        /// <summary>
        /// Sets the value in online box
        /// </summary>
        public Int32 OnlineCurrentValue { set { if ((this.channel != null) && (this.channel.OnlineModeActivated)) cbOnline.Text = String.Format(PEX2.Resources.Default.OnlineValue1, value); else cbOnline.Text = String.Format(PEX2.Resources.Default.OnlineValue1, "--"); } }

        /// <summary>
        /// Set only by disable; while true, the change handlers keep sliders in sync but skip
        /// colouring and wasChanged.
        /// </summary>
        public Boolean isDisabled = false;
        /// <summary>
        /// Raised by the change handlers whenever a field differs from the stored channel value,
        /// and cleared by loadChannel and by a saveChannel that gets through every field.
        /// </summary>
        public Boolean wasChanged = false;

        /// <summary>
        /// Stays null until loadChannel, so unitFirmwareVersion falls back to 0.1 before then.
        /// </summary>
        private UnitDimmerAbstract unit = null;
        /// <summary>
        /// Read by every TextChanged handler, so those handlers only work once loadChannel has
        /// assigned it.
        /// </summary>
        internal DimmerChannel channel = null;
        /// <summary>
        /// Used for parsing and printing short fades so that a comma is always the decimal
        /// separator, whatever the current culture.
        /// </summary>
        internal NumberFormatInfo nfi;

        /// <summary>
        /// Owns errorProvider1 and ttVerbose, and Dispose releases them through it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.ToolTip ttVerbose;
        public System.Windows.Forms.GroupBox gbChannel;
        public System.Windows.Forms.TextBox tbLabel;
        private System.Windows.Forms.CheckBox cbOnline;
        private System.Windows.Forms.TextBox tbLongFade;
        private System.Windows.Forms.Label lblMax;
        private System.Windows.Forms.TextBox tbShortFade;
        private System.Windows.Forms.Label lblLongFade;
        public System.Windows.Forms.Label lblChanAdr;
        private System.Windows.Forms.Label lblShortFade;
        public System.Windows.Forms.MaskedTextBox mtbAddress;
        private System.Windows.Forms.Label lblFunction;
        private System.Windows.Forms.ComboBox cmbFunction;
        private System.Windows.Forms.MaskedTextBox mtbMax;
        public System.Windows.Forms.Label lblLabel;
        private System.Windows.Forms.Label lblInter;
        private System.Windows.Forms.TrackBar tbarMin;
        private System.Windows.Forms.MaskedTextBox mtbInter;
        private System.Windows.Forms.TrackBar tbarInter;
        private System.Windows.Forms.Label lblMin;
        private System.Windows.Forms.TrackBar tbarMax;
        private System.Windows.Forms.MaskedTextBox mtbMin;
        private System.Windows.Forms.Label lblPerc1;
        private System.Windows.Forms.Label lblPerc2;
        private System.Windows.Forms.Label lblPerc3;
        private System.Windows.Forms.Label lblS;
        private System.Windows.Forms.Label lblS2;


        /// <summary>
        /// Sets or changes the number of the channel. This method also changes the name of whole control in the GUI
        /// </summary>
        public virtual void setTitle()
        {
            // ChannelNum starts at zero, so channel 0 is shown with the number 1 in the caption.
            if (channel != null)
            {
                this.gbChannel.Text = String.Format(PEX2.Resources.Default.lblCaptionChannel1, (channel.ChannelNum + 1));
            }
        }

        /// <summary>
        /// Handlers are attached only after InitializeComponent, so setting up the child controls
        /// does not run handlers that read the still-null channel.
        /// </summary>
        public ControlDimmerChannel()
        {
            InitializeComponent();
            // Clone gives a writable copy, so changing the separator does not touch the culture's
            // own format used elsewhere.
            nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            nfi.NumberDecimalSeparator = ",";   //nice way to handle cultures in comma values

            tbarMin.Scroll += new System.EventHandler(this.tbarMin_Scroll);
            mtbMin.TextChanged += new System.EventHandler(this.mtbMin_TextChanged);

            tbarInter.Scroll += new System.EventHandler(this.tbarInter_Scroll);
            mtbInter.TextChanged += new System.EventHandler(this.mtbInter_TextChanged);

            tbarMax.Scroll += new System.EventHandler(this.tbarMax_Scroll);
            mtbMax.TextChanged += new System.EventHandler(this.mtbMax_TextChanged);

            cmbFunction.SelectedIndexChanged += new System.EventHandler(this.cmbFunction_SelectedIndexChanged);

            tbLabel.TextChanged += new System.EventHandler(this.tbLabel_TextChanged);
            tbShortFade.TextChanged += new System.EventHandler(this.tbShortFade_TextChanged);
            tbLongFade.TextChanged += new System.EventHandler(this.tbLongFade_TextChanged);

            this.mtbAddress.TextChanged += new System.EventHandler(this.mtbAddress_TextChanged);

            // GotFocus covers tabbing into the box and MouseDown covers clicks; both select the
            // whole text so a new value replaces the old.
            this.mtbAddress.GotFocus += new EventHandler(textBoxFocus); //handles keyboard focus events eg. tab
            this.mtbAddress.MouseDown += new MouseEventHandler(textBoxFocus); //handles also mouse events
            this.mtbMin.GotFocus += new EventHandler(textBoxFocus);
            this.mtbMin.MouseDown += new MouseEventHandler(textBoxFocus);
            this.mtbInter.GotFocus += new EventHandler(textBoxFocus);
            this.mtbInter.MouseDown += new MouseEventHandler(textBoxFocus);
            this.mtbMax.GotFocus += new EventHandler(textBoxFocus);
            this.mtbMax.MouseDown += new MouseEventHandler(textBoxFocus);
            this.tbLongFade.GotFocus += new EventHandler(textBoxFocus);
            this.tbLongFade.MouseDown += new MouseEventHandler(textBoxFocus);
            this.tbShortFade.GotFocus += new EventHandler(textBoxFocus);
            this.tbShortFade.MouseDown += new MouseEventHandler(textBoxFocus);
        }


        /// <summary>
        /// This  should be called when unit is loaded from file, or internal values are changed by other means.
        /// </summary>
        /// <param name="chan"></param>
        public virtual void loadChannel(UnitDimmerAbstract unit, DimmerChannel chan)
        {
            // unit and channel are assigned before any field is set, because each setter raises a
            // TextChanged handler that reads channel and the firmware version.
            this.unit = unit;
            this.channel = chan;
            this.Label = chan.Name;
            this.MinVal = chan.minVal;
            this.InterVal = chan.interVal;
            this.MaxVal = chan.maxVal;
            this.Address = chan.Address;
            this.ShortFade = chan.shortFade;
            this.LongFade = chan.longFade;

            // The combo must be filled before Function is set, because selection works by matching
            // the int value against the bound items. Setting Function also raises
            // SelectedIndexChanged, which shows or hides the fields for that function.
            this.prepareFunctionsCombo();
            this.Function = chan.channelFunction;
            // The setters above ran the change handlers, so the flag is reset once the fields hold
            // the stored values.
            this.wasChanged = false;

            this.setTitle();

            //onlineMode
            cbOnline.CheckedChanged -= new System.EventHandler(this.cbOnline_CheckedChanged);
            // The handler is detached first, so unchecking here does not run
            // cbOnline_CheckedChanged. Re-adding it afterwards leaves exactly one subscription
            // even when loadChannel is called again.
            this.cbOnline.Checked = false;
            this.unit.OnlineModeActivated = false;
            this.channel.OnlineModeActivated = false;
            cbOnline.CheckedChanged += new System.EventHandler(this.cbOnline_CheckedChanged);

            // The addressing mode comes from the global settings, and both branches write
            // mtbAddress.
            if (Settings.GetSettings().addressType == addressType.ApolloArt) this.setAddressingApollo();
            else this.setAddressingCue();

            // Reset again because setAddressingCue may put a computed address that differs from
            // the stored one into the box, and that change sets wasChanged through
            // mtbAddress_TextChanged.
            this.wasChanged = false;
        }

        private void cbOnline_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box turns on both the unit and channel flags only if the unit supports
            // online mode. Unchecking clears only the channel flag and leaves the unit flag as it
            // is.
            if (cbOnline.Checked && unit.isCapableOfOnlineMode())
            {
                unit.OnlineModeActivated = true;
                channel.OnlineModeActivated = true;
            }
            else
            {
                channel.OnlineModeActivated = false;
            }
        }

        public virtual void OnlineTimerTick()
        {
            // The OnlineCurrentValue setter shows the number only while the channel's online flag
            // is set and "--" otherwise.
            OnlineCurrentValue = this.channel.OnlineCurrentValue;
        }

        /// <summary>
        /// send value on Online channel
        /// </summary>
        /// <param name="value"></param>
        protected void onlineSendCurrentValue(Int32 value)
        {
            // Sends only while both online flags are set and the unit has a protocol. Otherwise
            // the box is unchecked, which through cbOnline_CheckedChanged also clears the channel
            // flag.
            if ((unit.OnlineModeActivated) && (channel.OnlineModeActivated) && (this.unit != null) && (this.unit.Protocol != null))
            {
                // Sends the zero-based channel number and the slider value, which lies between 0
                // and 100.
                unit.Protocol.onlineDimmer(unit, channel.ChannelNum, value);
            }
            else
                cbOnline.Checked = false;
        }

        private void prepareFunctionsCombo()
        {
            // A bound combo's items cannot be changed, so a channel loaded again is unbound first.
            this.cmbFunction.DataSource = null;
            // The four functions with values 0 to 3 are always offered; 4, 6 and 5 are added only
            // when the unit reports support, and in that order.
            this.cmbFunction.Items.Clear();
            this.cmbFunction.Items.Add(new KeyValuePair<string, int>(PEX2.Resources.Default.functionNoAction, 0));
            this.cmbFunction.Items.Add(new KeyValuePair<string, int>(PEX2.Resources.Default.functionToggle, 1));
            this.cmbFunction.Items.Add(new KeyValuePair<string, int>(PEX2.Resources.Default.functionSolidState, 2));
            this.cmbFunction.Items.Add(new KeyValuePair<string, int>(PEX2.Resources.Default.functionDimmer, 3));
            if (this.unit.hasFunctionThreeButton()) this.cmbFunction.Items.Add(new KeyValuePair<string, int>(PEX2.Resources.Default.functionThreeButton, 4));
            if (this.unit.hasFunctionFluorescent()) this.cmbFunction.Items.Add(new KeyValuePair<string, int>(PEX2.Resources.Default.functionFluorescent, 6));
            if (this.unit.hasFunctionOneButton()) this.cmbFunction.Items.Add(new KeyValuePair<string, int>(PEX2.Resources.Default.functionOneButton, 5));

            // Bound to a copy of the items: binding a combo to its own Items collection empties it
            // first (Mono), leaving nothing to select.
            this.cmbFunction.DataSource = new System.Collections.ArrayList(this.cmbFunction.Items);
            // Key is the text shown from resources, and Value is the int that SelectedValue
            // returns and that the Function setter matches.
            this.cmbFunction.DisplayMember = "Key";
            this.cmbFunction.ValueMember = "Value";
        }

        /// <summary>
        /// This method should be called when channel values should be replaced with control values. (based on GUI input only, no other channel is changed)
        /// </summary>
        public virtual void saveChannel()
        {
            // Fields are copied one by one, so a parse failure partway through leaves the earlier
            // fields stored and the later ones unchanged, and wasChanged stays set.
            try
            {
                channel.Address = this.Address;
                channel.channelFunction = this.Function;
                channel.Name = this.Label;
                channel.longFade = this.LongFade;
                channel.shortFade = this.ShortFade;
                channel.minVal = this.MinVal;
                channel.interVal = this.InterVal;
                channel.maxVal = this.MaxVal;
                this.wasChanged = false;
            }
            catch (FormatException)
            {
                //unsaved send error message
                ExceptionHandler.handleThis(Exceptions.NotSaved, Exceptions.FormatColoured, statusMessageType.Error);
            }

            // Runs every handler against the new stored values, so fields that now match go back
            // to the normal background.
            this.revalidate();
        }
        /// <summary>
        /// reloads all fields, to ensure correct checking of all possibile errors. This could cause significant slowdown in runtime if called too frequently, please make use of this wisely.
        /// </summary>
        public virtual void revalidate()
        {
            // Each handler is called directly with a null sender, which none of them reads. The
            // short and long fade handlers may also rewrite their text while doing so.
            EventArgs emptyarg = new EventArgs();
            this.tbLongFade_TextChanged(null, emptyarg);
            this.tbShortFade_TextChanged(null, emptyarg);
            this.tbLabel_TextChanged(null, emptyarg);
            this.mtbAddress_TextChanged(null, emptyarg);
            this.mtbInter_TextChanged(null, emptyarg);
            this.mtbMax_TextChanged(null, emptyarg);
            this.mtbMin_TextChanged(null, emptyarg);
        }

        /// <summary>
        /// Set/unset disabled mode.
        /// </summary>
        /// <param name="setDisabled">Whether to diable channel or not</param>
        public virtual void disable(Boolean setDisabled)
        {
            // Text boxes become read-only while the combo and sliders are disabled, so values stay
            // readable and selectable.
            this.isDisabled = setDisabled;
            this.mtbMin.ReadOnly = setDisabled;
            this.mtbInter.ReadOnly = setDisabled;
            this.mtbMax.ReadOnly = setDisabled;
            this.cmbFunction.Enabled = !setDisabled;
            this.mtbAddress.ReadOnly = setDisabled;
            this.tbShortFade.ReadOnly = setDisabled;
            this.tbLongFade.ReadOnly = setDisabled;
            this.tbLabel.ReadOnly = setDisabled;

            this.tbarMin.Enabled = !setDisabled;
            this.tbarInter.Enabled = !setDisabled;
            this.tbarMax.Enabled = !setDisabled;

            // The online box is usable only with a loaded unit that supports online mode, is
            // connected, and while the control is not disabled.
            if ((unit != null) && (unit.isCapableOfOnlineMode() && (unit.Connected) && (!setDisabled)))
            {
                this.cbOnline.Enabled = true;
                ttVerbose.SetToolTip(this.cbOnline, String.Empty);      //revoke possible tooltip
            }
            else this.cbOnline.Enabled = false;

        }

        /// <summary>
        /// This method sets addressing in dimmer channel to Cue addressing, and it changes background color if value does not match
        /// </summary>
        public void setAddressingCue()
        {
            // In this mode the address is computed from the unit's device address, the channel
            // number and the channel count, so the box is locked.
            this.mtbAddress.ReadOnly = true;
            Int32 addVal = UnitAbstract.addressCue(this.unit.getDeviceAddress(), this.channel.ChannelNum, this.unit.Channels.Length);
            this.mtbAddress.Text = addVal.ToString();
            // channel.Address is not changed here. The box is marked when the computed value
            // differs, and saveChannel later stores the box value through Address.
            if (addVal != this.channel.Address) this.mtbAddress.BackColor = ControlUnitAbstract.COLOR_CHANGED;
            else this.mtbAddress.BackColor = System.Drawing.SystemColors.Window;
        }

        /// <summary>
        /// This method sets addressing in dimmer unit to classical Apollo addressing mode
        /// </summary>
        public void setAddressingApollo()
        {
            // The box is made editable only when the control is not disabled, so this mode does
            // not override disable(true).
            if (!isDisabled) this.mtbAddress.ReadOnly = false;
            this.mtbAddress.Text = channel.Address.ToString();
        }




        /// <summary>
        /// Handler for Min scrollbar. Handles bounds of min and max if they are swapped.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbarMin_Scroll(object sender, EventArgs e)
        {

            // Keeps min at or below max. For example, with max at 60, dragging min to 75 snaps it
            // back to 60. Writing the text then runs mtbMin_TextChanged for colouring.
            if (this.tbarMin.Value > this.tbarMax.Value) this.tbarMin.Value = this.tbarMax.Value;
            this.mtbMin.Text = this.tbarMin.Value.ToString();

            // Each scroll step is also sent live when online mode is on.
            onlineSendCurrentValue(tbarMin.Value);
        }
        /// <summary>
        /// Handler to set values in sliders.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mtbMin_TextChanged(object sender, EventArgs e)
        {
            // Compares against the stored minimum, so typing the saved value again clears the
            // highlight.
            textBoxValueChanged(mtbMin, tbarMin, channel.minVal);
        }
        /// <summary>
        /// Handler for Inter scrollbar. Keeps the value between min and max.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbarInter_Scroll(object sender, EventArgs e)
        {
            // Keeps inter between min and max. For example, with min 20 and max 80, dragging inter
            // to 10 gives 20 and dragging it to 90 gives 80.
            if (this.tbarInter.Value < this.tbarMin.Value) this.tbarInter.Value = this.tbarMin.Value;
            if (this.tbarInter.Value > this.tbarMax.Value) this.tbarInter.Value = this.tbarMax.Value;
            this.mtbInter.Text = this.tbarInter.Value.ToString();

            onlineSendCurrentValue(tbarInter.Value);
        }
        /// <summary>
        /// Handler to set values in sliders.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mtbInter_TextChanged(object sender, EventArgs e)
        {
            textBoxValueChanged(mtbInter, tbarInter, channel.interVal);
        }
        /// <summary>
        /// Handler for Max scrollbar. Handles bounds of min and max if they are swapped.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbarMax_Scroll(object sender, EventArgs e)
        {
            // Keeps max at or above min. Writing the text then syncs colouring through
            // mtbMax_TextChanged.
            if (this.tbarMax.Value < this.tbarMin.Value) this.tbarMax.Value = this.tbarMin.Value;
            this.mtbMax.Text = this.tbarMax.Value.ToString();

            onlineSendCurrentValue(tbarMax.Value);
        }
        /// <summary>
        /// Handler to set values in sliders.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mtbMax_TextChanged(object sender, EventArgs e)
        {
            textBoxValueChanged(mtbMax, tbarMax, channel.maxVal);
        }

        /// <summary>
        /// Handler for Textbox focus. handles also mouse clicks on textbox.
        /// Selects all text in textbox after focus is gained.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        private void textBoxFocus(object o, EventArgs e)
        {
            // The cast holds for every subscribed box, since TextBox and MaskedTextBox both derive
            // from TextBoxBase.
            TextBoxBase text_box = (TextBoxBase)o;
            System.Console.WriteLine(text_box.Name);
            text_box.SelectAll();
        }

        /// <summary>
        /// This method covers all possible scenarios of textbox text change. Sets trackbars and handles boundaries.
        /// </summary>
        /// <param name="tBase">Hte textbox (MaskedTextBox) which fires this event.</param>
        /// <param name="tBar">The trackbar of same range</param>
        /// <param name="savedValue">The saved value</param>
        private void textBoxValueChanged(TextBoxBase tBase, TrackBar tBar, Int32 savedValue)
        {
            // For example, typing "150" rewrites the text to "100", which raises TextChanged again
            // with 100, and moves the slider to 100, the sliders' maximum.
            Int32 newval = 0;
            if (Int32.TryParse(tBase.Text, out newval))
            {
                if (newval >= 100)
                {
                    tBase.Text = "100";
                    newval = 100;
                }
                tBar.Value = newval;

                // When disabled, the slider still follows the text, but no highlight or change
                // flag is set.
                if (this.isDisabled) return;

                if (savedValue == newval) tBase.BackColor = System.Drawing.SystemColors.Window;
                else
                {
                    tBase.BackColor = ControlUnitAbstract.COLOR_CHANGED;
                    this.wasChanged = true;
                }

                errorProvider1.SetError(tBase, String.Empty);
            }
            else
            {
                // Unparsable text, such as an empty box, shows an error and leaves the slider
                // where it was.
                errorProvider1.SetError(tBase, Default.InvalidValue);
            }

        }

        /// <summary>
        /// This method handles validity check of Min Inter and Max values. Sets error provider if error is found
        /// </summary>
        /// <param name="textBox">The textbox to check</param>
        /// <param name="value">value to compare</param>
        private Boolean textBoxCheckErrorValue(TextBoxBase textBox, Int32 value)
        {
            // Clearing the text raises TextChanged, so textBoxValueChanged also sets the
            // invalid-value error on the same box.
            if ((value < 0))
            {
                textBox.Text = String.Empty;
                errorProvider1.SetError(textBox, Default.InvalidValue);
                return false;
            }
            else
            {
                errorProvider1.SetError(textBox, String.Empty);
                return true;
            }
        }

        #region visibility methods

        /// <summary>
        /// Each show method toggles the caption, the input and the unit label of one setting
        /// together.
        /// </summary>
        private void showInter(Boolean show)
        {
            this.lblInter.Visible = show;
            this.mtbInter.Visible = show;
            this.lblPerc2.Visible = show;
            this.tbarInter.Visible = show;
        }

        private void showShortFade(Boolean show)
        {
            this.lblShortFade.Visible = show;
            this.tbShortFade.Visible = show;
            this.lblS.Visible = show;
        }

        private void showLongFade(Boolean show)
        {
            this.lblLongFade.Visible = show;
            this.tbLongFade.Visible = show;
            this.lblS2.Visible = show;
        }

        #endregion

        /// <summary>
        /// Handler for selected index changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbFunction_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Function returns InvalidFunction when nothing is selected, and the default case then
            // leaves visibility as it was.
            DimmerChannelFunction f = this.Function;
            System.Console.WriteLine(sender.ToString() + f.ToString());
            switch (f)
            {
                // No action shows neither the intermediate value nor either fade.
                case DimmerChannelFunction.NoAction:
                    showInter(false);
                    showShortFade(false);
                    showLongFade(false);
                    break;
                case DimmerChannelFunction.Toggle:
                    showInter(false);
                    showShortFade(true);
                    showLongFade(false);
                    break;
                case DimmerChannelFunction.SolidState:
                // Solid state and three-button share a layout: intermediate value and short fade
                // shown, long fade hidden.
                case DimmerChannelFunction.ThreeButton:
                    showInter(true);
                    showShortFade(true);
                    showLongFade(false);
                    break;
                case DimmerChannelFunction.Dimmer:
                // Dimmer, one-button and fluorescent show both fades but no intermediate value.
                case DimmerChannelFunction.OneButton:
                case DimmerChannelFunction.Fluorescent:
                    showInter(false);
                    showShortFade(true);
                    showLongFade(true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handler of text change event for the label text field
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbLabel_TextChanged(object sender, EventArgs e)
        {
            if (this.isDisabled) return;
            // The comparison is exact and case-sensitive, so "Lamp" and "lamp" count as a change.
            if (this.tbLabel.Text == this.channel.Name) this.tbLabel.BackColor = System.Drawing.SystemColors.Window;
            else
            {
                this.tbLabel.BackColor = ControlUnitAbstract.COLOR_CHANGED;
                this.wasChanged = true;
            }

        }
        /// <summary>
        /// Handler of text change event for short fade textbox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbShortFade_TextChanged(object sender, EventArgs e)
        {
            // The error is cleared before the disabled check, so an error from earlier text does
            // not stay on a disabled field.
            errorProvider1.SetError(this.tbShortFade, String.Empty);
            if (this.isDisabled) return;

            Decimal input;
            // AllowDecimalPoint permits no sign, spaces or group separators. "1,5" parses to 1.5,
            // while "1.5" fails because nfi uses a comma.
            if (Decimal.TryParse(this.tbShortFade.Text, NumberStyles.AllowDecimalPoint, this.nfi, out input))
            {
                // Decimal equality ignores trailing zeros, so "1,50" matches a stored 1.5.
                if (input == this.channel.shortFade)
                {
                    //unchanged value
                    this.tbShortFade.BackColor = System.Drawing.SystemColors.Window;
                }
                else
                {
                    this.tbShortFade.BackColor = ControlUnitAbstract.COLOR_CHANGED;
                    this.wasChanged = true;
                    // A trailing comma is kept so typing can continue. For example, "2," parses to
                    // 2 and is rewritten as the shortFadeMax result followed by ",". Writing Text
                    // raises this handler again with the rewritten text.
                    if (!String.IsNullOrEmpty(this.tbShortFade.Text) && this.tbShortFade.Text.Substring(this.tbShortFade.Text.Length - 1, 1) == this.nfi.NumberDecimalSeparator)
                        this.tbShortFade.Text = (DimmerChannel.shortFadeMax(unitFirmwareVersion, input)).ToString(nfi) + nfi.NumberDecimalSeparator;
                    else this.tbShortFade.Text = DimmerChannel.shortFadeMax(unitFirmwareVersion, input).ToString(nfi);
                }
            }
            else
            {
                errorProvider1.SetError(this.tbShortFade, "Invalid value");
                //show error: wrong number;
            }
        }
        /// <summary>
        /// Handler of text change event for long fade textbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbLongFade_TextChanged(object sender, EventArgs e)
        {
            errorProvider1.SetError(this.tbLongFade, String.Empty);
            if (this.isDisabled) return;

            Int32 input;
            // NumberStyles.Integer allows surrounding spaces and a leading sign, so " 5" and "-3"
            // both parse.
            if (Int32.TryParse(this.tbLongFade.Text, NumberStyles.Integer, this.nfi, out input))
            {
                // The comparison is by text, not by number. For example, "05" with a stored 5 goes
                // to the changed branch and is rewritten to "5"; the next pass then restores the
                // normal background, but wasChanged stays true.
                if (this.tbLongFade.Text == this.channel.longFade.ToString())
                {
                    //unchanged value
                    this.tbLongFade.BackColor = System.Drawing.SystemColors.Window;
                }
                else
                {
                    this.tbLongFade.BackColor = ControlUnitAbstract.COLOR_CHANGED;
                    this.wasChanged = true;
                    this.tbLongFade.Text = DimmerChannel.longFadeMax(unitFirmwareVersion, input).ToString();
                }
            }
            else
            {
                errorProvider1.SetError(this.tbLongFade, "Invalid value");
                //show error: wrong number;
            }
        }
        /// <summary>
        /// Handler of text change event for address textbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mtbAddress_TextChanged(object sender, EventArgs e)
        {
            Int32 newNum = 0;
            // Valid addresses are 1 to 32. The message shows the 1-based channel number and the
            // parsed value, which is 0 when the text did not parse.
            if (!Int32.TryParse(this.mtbAddress.Text, out newNum) || (newNum <= 0) || (newNum > 32))
                errorProvider1.SetError(this.mtbAddress, String.Format(Resources.Exceptions.AddressOutOfRangeDimmer2, this.channel.ChannelNum + 1, newNum));
            else errorProvider1.SetError(this.mtbAddress, String.Empty);
            // Unlike the other handlers, this one does not check isDisabled, so the highlight and
            // wasChanged also update on a disabled control.
            if (this.mtbAddress.Text == this.channel.Address.ToString())
            {
                //unchanged
                this.mtbAddress.BackColor = System.Drawing.SystemColors.Window;
            }
            else
            {
                this.mtbAddress.BackColor = ControlUnitAbstract.COLOR_CHANGED;
                this.wasChanged = true;
            }
        }

        /// <summary>
        /// Attached to gbChannel's MouseMove, so e.Location is relative to the group box, as
        /// GetChildAtPoint expects. It acts only when the online box is disabled, tooltips are
        /// active and the control is not disabled.
        /// </summary>
        internal virtual void ControlDimmerChannel_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.cbOnline.Enabled || !this.ttVerbose.Active || isDisabled) return;
            Control c = gbChannel.GetChildAtPoint(e.Location);
            if( (c!=null)  && (c == cbOnline))
            {
                // Each move event over the check box flips between showing and hiding the tooltip.
                if (!this.tooltipOnlineIsShown)
                {
                    this.ttVerbose.Show(Resources.Default.ttOnlineDisabled, cbOnline, cbOnline.Location);
                    this.tooltipOnlineIsShown = true;
                }
                else
                {
                    this.ttVerbose.Hide(cbOnline);
                    this.tooltipOnlineIsShown = false;
                }
            }
            
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null only if InitializeComponent did not run. Base disposal always
            // follows.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds all child controls, applies their localized layout and tooltips from the resource
        /// manager, sets the three sliders to a maximum of 100 with steps of 10, and places
        /// everything inside gbChannel. MouseMove is wired on the group box here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlDimmerChannel));
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblS2 = new System.Windows.Forms.Label();
            this.lblS = new System.Windows.Forms.Label();
            this.lblPerc3 = new System.Windows.Forms.Label();
            this.lblPerc2 = new System.Windows.Forms.Label();
            this.lblPerc1 = new System.Windows.Forms.Label();
            this.mtbMin = new System.Windows.Forms.MaskedTextBox();
            this.tbarMax = new System.Windows.Forms.TrackBar();
            this.lblMin = new System.Windows.Forms.Label();
            this.tbarInter = new System.Windows.Forms.TrackBar();
            this.mtbInter = new System.Windows.Forms.MaskedTextBox();
            this.tbarMin = new System.Windows.Forms.TrackBar();
            this.lblInter = new System.Windows.Forms.Label();
            this.lblLabel = new System.Windows.Forms.Label();
            this.mtbMax = new System.Windows.Forms.MaskedTextBox();
            this.cmbFunction = new System.Windows.Forms.ComboBox();
            this.lblFunction = new System.Windows.Forms.Label();
            this.mtbAddress = new System.Windows.Forms.MaskedTextBox();
            this.lblShortFade = new System.Windows.Forms.Label();
            this.lblChanAdr = new System.Windows.Forms.Label();
            this.lblLongFade = new System.Windows.Forms.Label();
            this.tbShortFade = new System.Windows.Forms.TextBox();
            this.lblMax = new System.Windows.Forms.Label();
            this.tbLongFade = new System.Windows.Forms.TextBox();
            this.cbOnline = new System.Windows.Forms.CheckBox();
            this.tbLabel = new System.Windows.Forms.TextBox();
            this.gbChannel = new System.Windows.Forms.GroupBox();
            this.ttVerbose = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarInter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarMin)).BeginInit();
            this.gbChannel.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // lblS2
            // 
            resources.ApplyResources(this.lblS2, "lblS2");
            this.lblS2.Name = "lblS2";
            // 
            // lblS
            // 
            resources.ApplyResources(this.lblS, "lblS");
            this.lblS.Name = "lblS";
            // 
            // lblPerc3
            // 
            resources.ApplyResources(this.lblPerc3, "lblPerc3");
            this.lblPerc3.Name = "lblPerc3";
            // 
            // lblPerc2
            // 
            resources.ApplyResources(this.lblPerc2, "lblPerc2");
            this.lblPerc2.Name = "lblPerc2";
            // 
            // lblPerc1
            // 
            resources.ApplyResources(this.lblPerc1, "lblPerc1");
            this.lblPerc1.Name = "lblPerc1";
            // 
            // mtbMin
            // 
            resources.ApplyResources(this.mtbMin, "mtbMin");
            this.mtbMin.Name = "mtbMin";
            this.ttVerbose.SetToolTip(this.mtbMin, resources.GetString("mtbMin.ToolTip"));
            // 
            // tbarMax
            // 
            resources.ApplyResources(this.tbarMax, "tbarMax");
            this.tbarMax.LargeChange = 10;
            this.tbarMax.Maximum = 100;
            this.tbarMax.Name = "tbarMax";
            this.tbarMax.TabStop = false;
            this.tbarMax.TickFrequency = 10;
            this.ttVerbose.SetToolTip(this.tbarMax, resources.GetString("tbarMax.ToolTip"));
            // 
            // lblMin
            // 
            resources.ApplyResources(this.lblMin, "lblMin");
            this.lblMin.Name = "lblMin";
            // 
            // tbarInter
            // 
            resources.ApplyResources(this.tbarInter, "tbarInter");
            this.tbarInter.LargeChange = 10;
            this.tbarInter.Maximum = 100;
            this.tbarInter.Name = "tbarInter";
            this.tbarInter.TabStop = false;
            this.tbarInter.TickFrequency = 10;
            this.ttVerbose.SetToolTip(this.tbarInter, resources.GetString("tbarInter.ToolTip"));
            // 
            // mtbInter
            // 
            resources.ApplyResources(this.mtbInter, "mtbInter");
            this.mtbInter.Name = "mtbInter";
            this.ttVerbose.SetToolTip(this.mtbInter, resources.GetString("mtbInter.ToolTip"));
            // 
            // tbarMin
            // 
            resources.ApplyResources(this.tbarMin, "tbarMin");
            this.tbarMin.LargeChange = 10;
            this.tbarMin.Maximum = 100;
            this.tbarMin.Name = "tbarMin";
            this.tbarMin.TabStop = false;
            this.tbarMin.TickFrequency = 10;
            this.ttVerbose.SetToolTip(this.tbarMin, resources.GetString("tbarMin.ToolTip"));
            // 
            // lblInter
            // 
            resources.ApplyResources(this.lblInter, "lblInter");
            this.lblInter.Name = "lblInter";
            // 
            // lblLabel
            // 
            resources.ApplyResources(this.lblLabel, "lblLabel");
            this.lblLabel.Name = "lblLabel";
            // 
            // mtbMax
            // 
            resources.ApplyResources(this.mtbMax, "mtbMax");
            this.mtbMax.Name = "mtbMax";
            this.ttVerbose.SetToolTip(this.mtbMax, resources.GetString("mtbMax.ToolTip"));
            // 
            // cmbFunction
            // 
            this.cmbFunction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFunction.FormattingEnabled = true;
            resources.ApplyResources(this.cmbFunction, "cmbFunction");
            this.cmbFunction.Name = "cmbFunction";
            this.ttVerbose.SetToolTip(this.cmbFunction, resources.GetString("cmbFunction.ToolTip"));
            // 
            // lblFunction
            // 
            resources.ApplyResources(this.lblFunction, "lblFunction");
            this.lblFunction.Name = "lblFunction";
            // 
            // mtbAddress
            // 
            resources.ApplyResources(this.mtbAddress, "mtbAddress");
            this.mtbAddress.Name = "mtbAddress";
            this.ttVerbose.SetToolTip(this.mtbAddress, resources.GetString("mtbAddress.ToolTip"));
            // 
            // lblShortFade
            // 
            resources.ApplyResources(this.lblShortFade, "lblShortFade");
            this.lblShortFade.Name = "lblShortFade";
            // 
            // lblChanAdr
            // 
            resources.ApplyResources(this.lblChanAdr, "lblChanAdr");
            this.lblChanAdr.Name = "lblChanAdr";
            // 
            // lblLongFade
            // 
            resources.ApplyResources(this.lblLongFade, "lblLongFade");
            this.lblLongFade.Name = "lblLongFade";
            // 
            // tbShortFade
            // 
            resources.ApplyResources(this.tbShortFade, "tbShortFade");
            this.tbShortFade.Name = "tbShortFade";
            this.ttVerbose.SetToolTip(this.tbShortFade, resources.GetString("tbShortFade.ToolTip"));
            // 
            // lblMax
            // 
            resources.ApplyResources(this.lblMax, "lblMax");
            this.lblMax.Name = "lblMax";
            // 
            // tbLongFade
            // 
            resources.ApplyResources(this.tbLongFade, "tbLongFade");
            this.tbLongFade.Name = "tbLongFade";
            this.ttVerbose.SetToolTip(this.tbLongFade, resources.GetString("tbLongFade.ToolTip"));
            // 
            // cbOnline
            // 
            resources.ApplyResources(this.cbOnline, "cbOnline");
            this.cbOnline.Name = "cbOnline";
            this.ttVerbose.SetToolTip(this.cbOnline, resources.GetString("cbOnline.ToolTip"));
            this.cbOnline.UseVisualStyleBackColor = true;
            // 
            // tbLabel
            // 
            resources.ApplyResources(this.tbLabel, "tbLabel");
            this.tbLabel.Name = "tbLabel";
            this.ttVerbose.SetToolTip(this.tbLabel, resources.GetString("tbLabel.ToolTip"));
            // 
            // gbChannel
            // 
            resources.ApplyResources(this.gbChannel, "gbChannel");
            this.gbChannel.Controls.Add(this.tbLabel);
            this.gbChannel.Controls.Add(this.cbOnline);
            this.gbChannel.Controls.Add(this.tbLongFade);
            this.gbChannel.Controls.Add(this.lblMax);
            this.gbChannel.Controls.Add(this.tbShortFade);
            this.gbChannel.Controls.Add(this.lblLongFade);
            this.gbChannel.Controls.Add(this.lblChanAdr);
            this.gbChannel.Controls.Add(this.lblShortFade);
            this.gbChannel.Controls.Add(this.mtbAddress);
            this.gbChannel.Controls.Add(this.lblFunction);
            this.gbChannel.Controls.Add(this.cmbFunction);
            this.gbChannel.Controls.Add(this.mtbMax);
            this.gbChannel.Controls.Add(this.lblLabel);
            this.gbChannel.Controls.Add(this.lblInter);
            this.gbChannel.Controls.Add(this.tbarMin);
            this.gbChannel.Controls.Add(this.mtbInter);
            this.gbChannel.Controls.Add(this.tbarInter);
            this.gbChannel.Controls.Add(this.lblMin);
            this.gbChannel.Controls.Add(this.tbarMax);
            this.gbChannel.Controls.Add(this.mtbMin);
            this.gbChannel.Controls.Add(this.lblPerc1);
            this.gbChannel.Controls.Add(this.lblPerc2);
            this.gbChannel.Controls.Add(this.lblPerc3);
            this.gbChannel.Controls.Add(this.lblS);
            this.gbChannel.Controls.Add(this.lblS2);
            this.gbChannel.MinimumSize = new System.Drawing.Size(380, 130);
            this.gbChannel.Name = "gbChannel";
            this.gbChannel.TabStop = false;
            // 
            // ttVerbose
            // 
            this.ttVerbose.AutoPopDelay = 10000;
            this.ttVerbose.InitialDelay = 500;
            this.ttVerbose.IsBalloon = true;
            this.ttVerbose.ReshowDelay = 100;
            this.ttVerbose.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.ttVerbose.ToolTipTitle = "Hint";
            // 
            // ControlDimmerChannel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbChannel);
            this.MinimumSize = new System.Drawing.Size(380, 130);
            this.Name = "ControlDimmerChannel";
            this.gbChannel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ControlDimmerChannel_MouseMove);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarInter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarMin)).EndInit();
            this.gbChannel.ResumeLayout(false);
            this.gbChannel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


    }
}
