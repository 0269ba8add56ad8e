using System;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Resources;

namespace PEX2.Controls
{
    /// <summary>
    /// The project panel: name, file, dates, unit count and comments of a project. The comments of
    /// the current project can be edited and mark it changed; an archived project offers Open.
    /// </summary>
    public class ControlProject : ControlUnitAbstract
    {
        public delegate void openProjectDlg(string path);

        private Project project;
        private openProjectDlg openProject;
        private TableLayoutPanel table = new TableLayoutPanel();
        internal TextBox txtComments = new TextBox();
        internal Button btnOpen = new Button();

        /// <param name="project">the current or an archived project</param>
        /// <param name="openProject">opens a project file as the current project (FormMain.openProject)</param>
        public ControlProject(Project project, openProjectDlg openProject)
        {
            this.project = project;
            this.openProject = openProject;

            this.table.Dock = DockStyle.Fill;
            this.table.ColumnCount = 2;
            this.table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            this.addRow(Default.ProjectPanelName, new Label() { Text = project.projectName });
            this.addRow(Default.ProjectPanelPath, new Label() { Text = project.Path, AutoEllipsis = true });
            this.addRow(Default.ProjectPanelCreated, new Label() { Text = dateText(project.projectCreated) });
            this.addRow(Default.ProjectPanelModified, new Label() { Text = dateText(project.projectModified) });
            this.addRow(Default.ProjectPanelUnits, new Label() { Text = project.projectUnits.Count.ToString() });

            this.txtComments.Multiline = true;
            this.txtComments.ScrollBars = ScrollBars.Vertical;
            this.txtComments.Text = project.projectComments;
            // Only the current project is edited here; an archived one is read from its file.
            this.txtComments.ReadOnly = !project.projectActive;
            this.txtComments.TextChanged += this.txtComments_TextChanged;
            this.addRow(Default.ProjectPanelComments, this.txtComments);
            this.table.RowStyles[this.table.RowCount - 1].SizeType = SizeType.Percent;
            this.table.RowStyles[this.table.RowCount - 1].Height = 100;

            if(!project.projectActive)
            {
                this.btnOpen.Text = Default.ProjectPanelOpen;
                this.btnOpen.AutoSize = true;
                this.btnOpen.Anchor = AnchorStyles.Right;
                this.btnOpen.Click += this.btnOpen_Click;
                this.table.RowCount++;
                this.table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                this.table.Controls.Add(this.btnOpen, 1, this.table.RowCount - 1);
            }
            this.Controls.Add(this.table);
        }

        /// <summary>
        /// Adds one line: a caption on the left, its value filling the right column.
        /// </summary>
        private void addRow(string caption, Control value)
        {
            Label lblCaption = new Label() { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Top };
            value.Dock = DockStyle.Fill;
            this.table.RowCount++;
            this.table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.table.Controls.Add(lblCaption, 0, this.table.RowCount - 1);
            this.table.Controls.Add(value, 1, this.table.RowCount - 1);
        }

        /// <summary>
        /// A date never set (a project not yet saved has no modified date) is shown empty.
        /// </summary>
        private static string dateText(DateTime date)
        {
            return date == DateTime.MinValue ? string.Empty : date.ToString();
        }

        private void txtComments_TextChanged(object sender, EventArgs e)
        {
            this.project.projectComments = this.txtComments.Text;
            this.project.projectChanged = true;
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            this.openProject(this.project.Path);
        }
    }
}
