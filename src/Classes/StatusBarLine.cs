/*
 * Drives a status strip's progress bar and a drop-down history of status messages. Each UI method
 * checks InvokeRequired and re-posts itself with BeginInvoke, so it may be called from worker
 * threads but then returns before the work is done. With the parameterless constructor the
 * controls stay null, and the progress and message methods return early; addStatusMessage still
 * logs through ExceptionHandler. The drop-down keeps a reusable clear-history label at index 0,
 * followed by the newest messages.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PEX2.Resources;

namespace PEX2.Classes
{
    /// <summary>
    /// Seitenleisten Statusfenster
    /// </summary>
    public class StatusBarLine : IDisposable
    {
        private ToolStripDropDownButton statusDropDownToolStrip;
        private ToolStripProgressBar progressBar;
        private StatusStrip statusStrip;
        private ToolStripLabel deleteQueue;

        /// <summary>
        /// Step-based progress: numSteps is the total and performedSteps the count done;
        /// hideProgress resets only performedSteps.
        /// </summary>
        public int numSteps;
        public int performedSteps;

        public StatusBarLine() {}

        /// <summary>
        /// The controls stay owned by the caller; the constructor hides the bar and hooks the
        /// drop-down click handler.
        /// </summary>
        public StatusBarLine(ToolStripDropDownButton statusDropDownToolStrip, ToolStripProgressBar progressBar, StatusStrip statusStrip) {
            this.progressBar = progressBar;
            this.progressBar.Visible = false;
            this.statusStrip = statusStrip;
            this.statusDropDownToolStrip = statusDropDownToolStrip;
            this.statusDropDownToolStrip.DropDownItemClicked += new ToolStripItemClickedEventHandler(statusDropDownToolStrip_DropDownItemClicked);
        }


        #region progress method
        /// <summary>
        /// Aktiviert Progressbar als Lading Bar
        /// </summary>
        public void setProgress(bool marquee) {
            if (progressBar == null) {
                return;
            }
            // Off the UI thread the call is queued on the strip's thread with the same argument,
            // and this call returns at once.
            if (this.statusStrip.InvokeRequired) {
                this.statusStrip.BeginInvoke((MethodInvoker)delegate() { setProgress(marquee); });
                return;
            }

            progressBar.Visible = true;
            if (marquee) {
                progressBar.Style = ProgressBarStyle.Marquee;
            }
            else {
                progressBar.Style = ProgressBarStyle.Blocks;
            }
        }



        /// <summary>
        /// Rueckt einen Schritt weiter
        /// </summary>
        public void setProgress() {
            if (progressBar == null) {
                return;
            }
            if (this.statusStrip.InvokeRequired) {
                this.statusStrip.BeginInvoke((MethodInvoker)delegate() { setProgress(); });
                return;
            }
            if (!progressBar.Visible) {
                progressBar.Visible = true;
            }
            if (progressBar.Style == ProgressBarStyle.Marquee) {
                progressBar.Style = ProgressBarStyle.Blocks;
            }

            // Without a step total, the control's own PerformStep is used; otherwise the count
            // becomes a percentage, e.g. numSteps 4 with performedSteps 0 gives 1 and sets 25.
            if (numSteps <= 0) {
                progressBar.PerformStep();
            }
            else {
                setProgress(++performedSteps * 100 / numSteps);
            }
            throw new NotImplementedException("Method not finished");
        }
        /// <summary>
        /// Setzt den angegebenen Wert
        /// </summary>
        public void setProgress(int perc) {
            if (progressBar == null) {
                return;
            }
            if (this.statusStrip.InvokeRequired) {
                this.statusStrip.BeginInvoke((MethodInvoker)delegate() { setProgress(perc); });
                return;
            }
            if (!progressBar.Visible) {
                progressBar.Visible = true;
            }
            if (progressBar.Style != ProgressBarStyle.Blocks) {
                progressBar.Style = ProgressBarStyle.Blocks;
            }

            // perc must lie within the bar's Minimum..Maximum, since ProgressBar.Value throws
            // outside that range.
            progressBar.Value = perc;
        }

        /// <summary>
        /// Versteckt Progressbar und setzt alles zurueck
        /// </summary>
        public void hideProgress() {
            if (progressBar == null) {
                return;
            }
            if (this.statusStrip.InvokeRequired) {
                this.statusStrip.BeginInvoke((MethodInvoker)delegate() { hideProgress(); });
                return;
            }
            progressBar.Visible = false;
            performedSteps = 0;
        }
        #endregion progress method

        #region status message methods

        /// <summary>
        /// - setzt op  Text (Feld kuerzen!): object=MessageType, Error->Tagname=Error, Success->Tagname=Success
        /// - erweiterter Fehlertext im ToolTip
        /// - legt Message in die DropDown-Liste # das sollte (!) nicht von ausserhalb veraendert werden
        /// </summary>
        public void addStatusMessage(string message, statusMessageType type) {
            addStatusMessage(message, string.Empty, type);
        }

        public void addStatusMessage(string message, string moreInformation, statusMessageType type) {
            // Logging happens before any control check, so every message reaches the log even
            // without a UI; SilentWarning stops after logging.
            ExceptionHandler.handleThis(message, moreInformation, type);
            switch (type) {
                case statusMessageType.SilentWarning: // nur ins errorlog schreiben
                    return;
            }
            if (statusStrip == null) {
                return;
            }
            if (this.statusStrip.InvokeRequired) {
                this.statusStrip.BeginInvoke((MethodInvoker)delegate() { addStatusMessageInvoked(message, moreInformation, type); });
                return;
            }
            addStatusMessageInvoked(message, moreInformation, type);
        }

        private void addStatusMessageInvoked(string message, string moreInformation, statusMessageType type) {

            // init
            if (this.statusDropDownToolStrip.DropDown == null || this.statusDropDownToolStrip.DropDown.Items.Count == 0) {
                // A fresh drop-down replaces a missing or emptied one before anything is added.
                this.statusDropDownToolStrip.DropDown = new ToolStripDropDown();
            }

            // The status text keeps one line and the detail text eleven, each followed by "..."
            // when more lines were cut.
            message = checkMaxLines(message, 2);
            moreInformation = checkMaxLines(moreInformation, 12);
            
            // set tooltip of Dropdown
            if (moreInformation == string.Empty) {
                this.statusDropDownToolStrip.ToolTipText = message;
            }
            else {
                this.statusDropDownToolStrip.ToolTipText = moreInformation;
            }
            // clear DropDown if needed
            if (this.statusDropDownToolStrip.DropDown.Items.Count == 0) {
                // An empty list first gets the clear-history label, which is created once and
                // reused after each clear.
                if (this.deleteQueue == null) {
                    this.deleteQueue = new ToolStripLabel(Default.DeleteHistory);
                }
                this.statusDropDownToolStrip.DropDown.Items.Add(deleteQueue);
            }
            else if (this.statusDropDownToolStrip.DropDown.Items.Count >= 13) {
                // At 13 items the oldest message at index 1 is dropped and the label at 0 is kept,
                // so the list holds at most the label plus 12 messages.
                this.statusDropDownToolStrip.DropDown.Items.RemoveAt(1);
            }
            // create new label in DropDown
            ToolStripLabel newLabel = new ToolStripLabel(message, statusImage(type));
            newLabel.ToolTipText = moreInformation;
            newLabel.AutoToolTip = true;
            newLabel.Tag = type;
            this.statusDropDownToolStrip.DropDown.Items.Add(newLabel);
            // set text in StatusBar
            this.statusDropDownToolStrip.Text = message;
            this.statusDropDownToolStrip.Image = statusImage(type);
        }

        /// <summary>
        /// Splits on newlines into at most maxLines parts, with the last part holding the unsplit
        /// rest. It keeps the first maxLines-1 parts and appends "..." when more remain; blank
        /// lines are dropped and null gives an empty string. For example, with maxLines 2, the
        /// lines a, b, c split into "a" and the rest, so the result is "a", a new line and "...".
        /// </summary>
        private static string checkMaxLines(string message, int maxLines) {
            if (message == null) {
                return string.Empty;
            }
            string[] messages = message.Split(new string[] { Environment.NewLine, "\n" }, maxLines, StringSplitOptions.RemoveEmptyEntries);
            string retMessage = string.Empty;
            for (int i = 0; i < messages.Length && i < maxLines - 1; i++) {
                if (retMessage == string.Empty) {
                    retMessage = messages[i];
                }
                else {
                    retMessage += Environment.NewLine + messages[i];
                }
                if (i == maxLines - 2 && messages.Length > i + 1) {
                    retMessage += Environment.NewLine + "...";
                }
            }
            return retMessage;
        }

        /// <summary>
        /// gibt icon zurueck anhand des uebergebenen types
        /// </summary>
        public static Image statusImage(statusMessageType type) {
            switch (type) {
                case statusMessageType.Success:
                    return icons.success;
                case statusMessageType.Info:
                    return icons.information;
                case statusMessageType.Warning:
                    return icons.warning;
                case statusMessageType.Error:
                default:
                    return icons.error;
            }
        }

        /// <summary>
        /// Clicking the clear-history label empties the list, the label included, and resets the
        /// strip's text, image and tooltip; the next message adds the label again. Any other entry
        /// opens a message box with its detail text as the body and its message as the caption.
        /// </summary>
        void statusDropDownToolStrip_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            if (e.ClickedItem == null) {
                return;
            }

            if (e.ClickedItem == deleteQueue) {
                this.statusDropDownToolStrip.DropDown.Items.Clear();
                this.statusDropDownToolStrip.Text = string.Empty;
                this.statusDropDownToolStrip.Image = null;
                this.statusDropDownToolStrip.ToolTipText = string.Empty;
                return;
            }

            // messagebox list entry
            MessageBox.Show(
                e.ClickedItem.ToolTipText,
                e.ClickedItem.Text,
                MessageBoxButtons.OK, MessageBoxIcon.Information);

        }


        #endregion status message methods

        #region IDisposable Members

        /// <summary>
        /// Releases only the label this class created; the controls passed to the constructor are
        /// left to their owner.
        /// </summary>
        void IDisposable.Dispose() {
            if (this.deleteQueue != null) {
                this.deleteQueue.Dispose();
            }
        }

        #endregion
    }
}
