/*
 * Sends raw command lines to the bus from a dialog. The constructor lays out a command box and a
 * read-only answer box, both monospace, above Send and Close. send walks the command lines through
 * protocol.sendCommand and appends each exchange to the answer box. The public command field is
 * set by setLastCommand and overwritten with the box lines when the form closes, so a caller can
 * read it after the dialog and hand it back through setLastCommand next time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Resources;

namespace PEX2.Forms
{
    /// <summary>
    /// Direct commands to the bus: one command a line, Send sends them in order and shows each
    /// answer (the monitor shows the frames too); command holds the lines when the dialog closes.
    /// </summary>
    public class FormCommand : Form
    {
        /// <summary>
        /// Holds every line of the box as it was at closing, including blank lines and lines that
        /// were never sent.
        /// </summary>
        public string[] command;

        private ProtocolAbstract protocol;
        private StatusBarLine statusBar;
        internal TextBox txtCommand = new TextBox();
        internal TextBox txtAnswer = new TextBox();
        private Button btnSend = new Button();
        private Button btnClose = new Button();

        public FormCommand(ProtocolAbstract protocol, StatusBarLine statusBar)
        {
            this.protocol = protocol;
            this.statusBar = statusBar;

            this.Text = Default.CommandTitle;
            this.ClientSize = new Size(440, 380);
            this.MinimumSize = new Size(300, 260);
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.MinimizeBox = false;

            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Fill;
            table.Padding = new Padding(6);
            table.ColumnCount = 1;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // The two text boxes share the spare height equally, and the labels and buttons take
            // only what they need.
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            foreach (TextBox box in new TextBox[] { txtCommand, txtAnswer })
            {
                box.Multiline = true;
                box.ScrollBars = ScrollBars.Both;
                box.WordWrap = false;
                box.Dock = DockStyle.Fill;
                box.Font = new Font(FontFamily.GenericMonospace, 9);
            }
            // Enter starts a new command line inside the box.
            txtCommand.AcceptsReturn = true;
            txtAnswer.ReadOnly = true;

            btnSend.Text = Default.ButtonSend;
            // Send leaves the dialog open and can be pressed again. Each press appends to the
            // answers without clearing them.
            btnSend.Click += delegate { send(); };
            btnClose.Text = Default.ButtonClose;
            // Close ends a modal dialog with Cancel, and so does Escape through CancelButton.
            // OnFormClosing then stores the lines.
            btnClose.DialogResult = DialogResult.Cancel;
            this.CancelButton = btnClose;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.AutoSize = true;
            buttons.Dock = DockStyle.Fill;
            buttons.Controls.Add(btnClose);
            buttons.Controls.Add(btnSend);

            table.Controls.Add(new Label { Text = Default.CommandLines, AutoSize = true }, 0, 0);
            table.Controls.Add(txtCommand, 0, 1);
            table.Controls.Add(new Label { Text = Default.CommandAnswers, AutoSize = true }, 0, 2);
            table.Controls.Add(txtAnswer, 0, 3);
            table.Controls.Add(buttons, 0, 4);
            this.Controls.Add(table);
        }

        /// <summary>
        /// Fills the box with the commands sent last time (null: empty).
        /// </summary>
        public void setLastCommand(string[] lastCommand)
        {
            command = lastCommand;
            // For null the box is empty but command stays null.
            txtCommand.Lines = lastCommand ?? new string[0];
        }

        /// <summary>
        /// Sends the non-empty lines in order and shows each answer; the first error goes to the
        /// status bar and stops the rest.
        /// </summary>
        internal void send()
        {
            foreach (string line in txtCommand.Lines)
            {
                // The trimmed text is what is sent and echoed, and lines holding only whitespace
                // are skipped.
                string text = line.Trim();
                if (text.Length == 0)
                {
                    continue;
                }
                try
                {
                    // Runs on the UI thread, one command at a time, so the dialog waits for each
                    // answer before the next line.
                    string answer = protocol.sendCommand(text);
                    // "> " marks the line sent and "< " the answer received.
                    txtAnswer.AppendText("> " + text + Environment.NewLine + "< " + answer + Environment.NewLine);
                }
                catch (Exception ex)
                {
                    // The failing line is not echoed. Answers already shown stay, and the lines
                    // after it are not sent.
                    statusBar.addStatusMessage(Exceptions.ErrorCommunication, ex.Message, statusMessageType.Warning);
                    return;
                }
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Set on every kind of close, whatever the button or key.
            command = txtCommand.Lines;
            base.OnFormClosing(e);
        }
    }
}
