/*
 * A fixed-size modal dialog that stacks a prompt label, one text box and OK/Cancel buttons in a
 * three-row table. The value property reads and writes the text box directly, so a caller sets it
 * before ShowDialog and reads it afterwards. Enter and Escape reach the buttons through
 * AcceptButton and CancelButton, and the buttons close the form on their own.
 */
using System.Drawing;
using System.Windows.Forms;
using PEX2.Resources;

namespace PEX2.Forms
{
    /// <summary>
    /// One line of text from the user: valueStr is shown when the box opens and holds the text
    /// entered when it closes with OK.
    /// </summary>
    public class FormInputBox : Form
    {
        internal TextBox txtValue = new TextBox();

        /// <summary>
        /// No copy is kept: after Cancel the typed text is still readable here, so callers must
        /// check the dialog result first.
        /// </summary>
        public string valueStr
        {
            get { return this.txtValue.Text; }
            set { this.txtValue.Text = value; }
        }

        public FormInputBox(string title, string prompt)
        {
            this.Text = title;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(320, 100);

            TableLayoutPanel table = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 3 };
            table.Controls.Add(new Label() { Text = prompt, AutoSize = true }, 0, 0);
            this.txtValue.Dock = DockStyle.Fill;
            table.Controls.Add(this.txtValue, 0, 1);

            // A DialogResult on each button closes the modal form with that result, without any
            // click handler.
            Button btnOk = new Button() { Text = Default.ButtonOk, DialogResult = DialogResult.OK };
            Button btnCancel = new Button() { Text = Default.ButtonCancel, DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel() { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            // RightToLeft flow puts the first added control at the right edge, so Cancel sits
            // rightmost with OK to its left.
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOk);
            table.Controls.Add(buttons, 0, 2);

            this.Controls.Add(table);
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
        }

        /// <summary>
        /// Longest text the user can type.
        /// </summary>
        public void setMaxInputLength(int length)
        {
            // MaxLength only limits typing and pasting; text assigned through valueStr is not cut
            // to it.
            this.txtValue.MaxLength = length;
        }
    }
}
