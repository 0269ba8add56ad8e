/*
 * A modal list of unit types, filled from the static unitTypes array in its order and opened on
 * the first entry. The OK click, Enter through AcceptButton and a double-click on the list all run
 * btnOk_Click. That handler copies the selected enum into selectedUnit and sets DialogResult to
 * OK, which closes the modal form. Cancel and Escape close it through the button's own
 * DialogResult and leave selectedUnit untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Resources;

namespace PEX2.Forms
{
    /// <summary>
    /// Choice of the type of a new unit; on OK selectedUnit holds the chosen type.
    /// </summary>
    public class FormSelectUnitType : Form
    {
        /// <summary>
        /// Written only by btnOk_Click; after Cancel it keeps the enum's default value, so read it
        /// only after an OK result.
        /// </summary>
        public UnitTypeEnum selectedUnit;

        /// <summary>
        /// The types that have a unit class (Project.createUnitOfType); PEW200 and PEE120 have none.
        /// </summary>
        private static readonly UnitTypeEnum[] unitTypes = {
            UnitTypeEnum.PED202, UnitTypeEnum.PED108, UnitTypeEnum.PEF200, UnitTypeEnum.PET102,
            UnitTypeEnum.PET105, UnitTypeEnum.PEA208, UnitTypeEnum.PEF150, UnitTypeEnum.PER610 };

        internal ListBox lbTypes = new ListBox();
        internal Button btnOk = new Button();

        public FormSelectUnitType()
        {
            this.Text = Default.SelectUnitTypeTitle;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(280, 210);

            TableLayoutPanel table = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 3 };
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(new Label() { Text = Default.SelectUnitTypePrompt, AutoSize = true }, 0, 0);

            this.lbTypes.Dock = DockStyle.Fill;
            // The items are boxed enum values, so the list shows their names and the handler can
            // cast SelectedItem straight back.
            foreach(UnitTypeEnum type in unitTypes)
                this.lbTypes.Items.Add(type);
            // Preselecting index 0 lets Enter alone confirm PED202; it needs unitTypes to be
            // non-empty.
            this.lbTypes.SelectedIndex = 0;
            this.lbTypes.DoubleClick += this.btnOk_Click;
            table.Controls.Add(this.lbTypes, 0, 1);

            Button btnCancel = new Button() { Text = Default.ButtonCancel, DialogResult = DialogResult.Cancel };
            this.btnOk.Text = Default.ButtonOk;
            // btnOk has no DialogResult of its own, so it closes the form only when the handler
            // finds a selection.
            this.btnOk.Click += this.btnOk_Click;
            FlowLayoutPanel buttons = new FlowLayoutPanel() { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(this.btnOk);
            table.Controls.Add(buttons, 0, 2);

            this.Controls.Add(table);
            this.AcceptButton = this.btnOk;
            this.CancelButton = btnCancel;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // With no selection nothing is stored and the dialog stays open.
            if(this.lbTypes.SelectedItem == null)
                return;
            this.selectedUnit = (UnitTypeEnum) this.lbTypes.SelectedItem;
            this.DialogResult = DialogResult.OK;
        }
    }
}
