/*
 * Builds a fixed-size dialog, centred on its owner, that shows the executing assembly's name as
 * the title and as a large bold heading, with its version below and one OK button. A one-column
 * table stacks the three rows, and the middle row takes all the spare height, which keeps the
 * button at the bottom.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PEX2.Resources;

namespace PEX2.Forms
{
    /// <summary>
    /// Program name and version (the assembly's).
    /// </summary>
    public class FormAbout : Form
    {
        internal Label lblName = new Label();
        internal Label lblVersion = new Label();

        public FormAbout()
        {
            // The name and version come from the assembly that runs this code, so they change with
            // each build's assembly attributes.
            AssemblyName assembly = Assembly.GetExecutingAssembly().GetName();
            this.Text = string.Format(Default.AboutTitle1, assembly.Name);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(280, 110);

            this.lblName.Text = assembly.Name;
            this.lblName.Font = new Font(this.Font.FontFamily, 16, FontStyle.Bold);
            this.lblName.AutoSize = true;
            this.lblVersion.Text = string.Format(Default.AboutVersion1, assembly.Version);
            this.lblVersion.AutoSize = true;
            // Setting DialogResult lets a click close the dialog when it is shown modally.
            Button btnOk = new Button() { Text = Default.ButtonOk, DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right };

            TableLayoutPanel table = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 3, Padding = new Padding(10) };
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(this.lblName, 0, 0);
            table.Controls.Add(this.lblVersion, 0, 1);
            table.Controls.Add(btnOk, 0, 2);
            this.Controls.Add(table);
            // Enter and Escape both press the same button, so either key closes the dialog with
            // OK.
            this.AcceptButton = btnOk;
            this.CancelButton = btnOk;
        }
    }
}
