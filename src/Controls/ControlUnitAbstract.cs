/*
 * Base WinForms control for editing a single unit. It holds the current unit, a shared status bar
 * and a verbose tooltip, and leaves loading, saving, reloading and change detection to subclasses;
 * the base versions of loadUnit, saveUnit and reloadUnit throw. loadAndSelectUnit registers the
 * unit with its protocol before loading it. uploadUnit validates the unit and writes it to the
 * device, and reloadForceUnit reads it back, both through the protocol of the stored unit.
 * closingUnit uses the save-on-leave setting to decide whether leaving needs a save or a prompt.
 */
using System;
using System.Windows.Forms;
using PEX2.Classes;

namespace PEX2.Controls
{
    public class ControlUnitAbstract : UserControl, IControlUnitAbstract
    {
        public static readonly System.Drawing.Color COLOR_STRANGE = System.Drawing.Color.Plum;
        public static readonly System.Drawing.Color COLOR_CHANGED = System.Drawing.Color.LightGreen;
        public static readonly System.Drawing.Color COLOR_ERROR = System.Drawing.Color.Crimson;

        /// <summary>
        /// uploadUnit and reloadForceUnit reach the device through this field's protocol, not
        /// through the protocol of the unit passed to them.
        /// </summary>
        internal PEX2.Classes.UnitAbstract unit;

        public ToolTip ttVerbose;
        private System.ComponentModel.IContainer components;
        internal StatusBarLine statusBar;

        /// <summary>
        /// Because the default reports no change, closingUnit never saves or prompts unless a
        /// subclass overrides this.
        /// </summary>
        public virtual bool wasChanged() { return false; }

        /// <summary>
        /// Simple property returning the Protocol for current unit
        /// </summary>
        internal PEX2.Classes.ProtocolAbstract Protocol
        {
            get
            {
                return (this.unit == null ? null : this.unit.Protocol);
            }
        }
        /// <summary>
        /// Simple property for getting the settings
        /// </summary>
        internal Settings settings
        {
            // Fetched anew on each access, so nothing is cached in the control.
            get { return Settings.GetSettings(); }
        }

        /// <summary>
        /// Supplies its own StatusBarLine so the control can be built with no arguments.
        /// </summary>
        public ControlUnitAbstract()
            : this(new StatusBarLine())
        { }

        public ControlUnitAbstract(StatusBarLine statusBar)
        {
            this.statusBar = statusBar;
            // The tooltip is created inside InitializeComponent, so the next line must come after
            // it.
            InitializeComponent();
            // Read once at construction; a later change to the setting does not reach an existing
            // control.
            this.ttVerbose.Active = settings.enableVerboseTooltips;
        }
        /// <summary>
        /// This methods disables/enables the controls in tab
        /// </summary>
        public virtual void disable(bool disable) { }

        /// <summary>
        /// Asynchronously executes method loadUnit with the unit parameter
        /// </summary>
        /// <param name="unit"></param>
        public void loadInvoke(UnitAbstract unit)
        {
            // Off the UI thread the load is queued with BeginInvoke and may not have run when this
            // returns; on the UI thread it runs at once.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new loadUnitDlg(this.loadUnit), new object[] { unit });
            }
            else
            {
                this.loadUnit(unit);
            }
        }
        public void loadAndSelectUnit(UnitAbstract unit)
        {
            // The unit must not be null. It is selected on its protocol only when connected and
            // keep-alive is enabled, and each protocol timer tick then calls OnlineTimerTick.
            if (unit.Connected && this.settings.sendAlive)
            {
                unit.Protocol.selectUnit(unit);
                unit.Protocol.OnlineTimerTicked += new ProtocolAbstract.OnlineTimerTick(this.OnlineTimerTick);
            }
            else
            {
                unit.Protocol.deselectUnit();
            }
            this.loadUnit(unit);
        }
        /// <summary>
        /// This method loads would like to be abstract
        /// </summary>
        /// <param name="unit"></param>
        public virtual void loadUnit(UnitAbstract unit)
        {
            throw new NotImplementedException("ControlUnitAbstract:You must override this method!");
        }
        /// <summary>
        /// This method is saving not abstract class of the unit
        /// </summary>
        public virtual void saveUnit()
        {
            throw new NotImplementedException("ControlUnitAbstract: You must override this method!");
        }
        /// <summary>
        /// This method writes the unit to the device
        /// </summary>
        /// <param name="unit"></param>
        internal void uploadUnit(UnitAbstract unit)
        {
            // A null or disconnected unit is skipped with no status message.
            if (unit == null || !unit.Connected) { return; }
            try
            {
                statusBar.setProgress(true);
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                // If validation fails nothing is written, and the unit's errorMessage is shown in
                // the status details.
                if (unit.checkUnit())
                {
                    this.Protocol.writeUnit(unit);
                    this.statusBar.addStatusMessage(Resources.Default.UnitWriteOk, statusMessageType.Success);
                }
                else
                {
                    this.statusBar.addStatusMessage(Resources.Exceptions.UnitNotUploadedValuesAreInvalid, string.Format(Resources.Exceptions.UnitNotUploadedValuesAreInvalidMore1, unit.errorMessage), statusMessageType.Error);
                }
            }
            catch (Exception ex)
            {
                // A communication failure is shown as a warning with the stack trace and also
                // passed on as a silent error.
                this.statusBar.addStatusMessage(Resources.Exceptions.ErrorCommunication, "Unit not saved" + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, statusMessageType.Warning);
                ExceptionHandler.handleThis(ex, statusMessageType.SilentError);
            }
            finally
            {
                // Runs after a write, a failed validation or an exception alike, so progress and
                // cursor are always restored.
                this.statusBar.hideProgress();
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }
        /// <summary>
        /// This methods is overriden in order to re-load the unit
        /// </summary>
        public virtual void reloadUnit()
        {
            throw new NotImplementedException("ControlUnitAbstract: You must override this method!");
        }
        /// <summary>
        /// This methods would reload from the settings or from the device if possible
        /// </summary>
        public virtual void reloadForceUnit(UnitAbstract unit)
        {
            statusBar.setProgress(true);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                // Reads from the device only when connected and a protocol exists, otherwise it
                // just redisplays the current data. If readUnit throws, reloadUnit is skipped. An
                // exception from the else branch is not caught here, although the finally block
                // still restores the UI.
                if (unit.Connected && this.Protocol != null)
                {
                    try
                    {
                        this.Protocol.readUnit(unit);
                        this.reloadUnit();
                        this.statusBar.addStatusMessage(Resources.Default.UnitReadOk, statusMessageType.Success);
                    }
                    catch (Exception ee)
                    {
                        this.statusBar.addStatusMessage(Resources.Exceptions.ErrorReadingUnit, Resources.Exceptions.ErrorReadingUnit + Environment.NewLine + ee.Message, statusMessageType.Error);
                        ExceptionHandler.handleThis(ee, statusMessageType.SilentError);
                    }
                }
                else
                {
                    this.reloadUnit();
                }
            }
            finally
            {
                statusBar.hideProgress();
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// This method is called when the leaving the unit
        /// </summary>
        /// <returns>False if user canceled the action and don't want leave the unit</returns>
        public virtual bool closingUnit()
        {
            // Example: with ask and a changed unit, Yes saves and returns true, No returns true
            // without saving, and Cancel returns false. With yes the unit is saved without a
            // prompt. Exceptions from saveUnit propagate to the caller.
            if (this.settings == null) { return true; }
            if (this.settings.saveUnitOnLeave == yesNoAsk.no) { return true; } //not require to save
            if (this.wasChanged()) //the unit was changed
            {
                if (this.settings.saveUnitOnLeave == yesNoAsk.yes) //do not ask and save
                {
                    this.saveUnit();
                    return true;
                }
                else//ask user if to save it or not
                {
                    DialogResult dr = MessageBox.Show(Resources.Default.questionSaveUnitOnExit, Resources.Default.savingUnit, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dr == DialogResult.Yes)
                    {
                        this.saveUnit();
                        return true;
                    }
                    else if (dr == DialogResult.Cancel)
                    {
                        return false; //do not close it
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Empty hook that a subclass can override to act on each online timer tick.
        /// </summary>
        public virtual void OnlineTimerTick() { }

        protected override void Dispose(bool disposing)
        {
            // Disposing components also releases the tooltip created in it.
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// The tooltip is a balloon with a 500 ms delay that stays for 10 s.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ttVerbose = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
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
            // ControlUnitAbstract
            // 
            this.MinimumSize = new System.Drawing.Size(380, 380);
            this.Name = "ControlUnitAbstract";
            this.Size = new System.Drawing.Size(400, 400);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
