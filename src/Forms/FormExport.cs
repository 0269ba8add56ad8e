using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Classes.Units;
using PEX2.Resources;

namespace PEX2.Forms
{
    /// <summary>
    /// Shows and writes the project's units and their channels as a plain text file: into
    /// settings.exportPath when it is set, else where the user chooses. The caller reads
    /// returnMessage, returnMessageMore and returnState after OK (written) or Abort (failed).
    /// </summary>
    public class FormExport : Form
    {
        public string returnMessage;
        public string returnMessageMore;
        public statusMessageType returnState;

        private Project project;
        internal TextBox txtPreview = new TextBox();
        internal Button btnExport = new Button();

        private Settings settings { get { return Settings.GetSettings(); } }

        public FormExport(Project project)
        {
            this.project = project;

            this.Text = Default.ExportTitle;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(560, 420);

            this.txtPreview.Dock = DockStyle.Fill;
            this.txtPreview.Multiline = true;
            this.txtPreview.ReadOnly = true;
            this.txtPreview.WordWrap = false;
            this.txtPreview.ScrollBars = ScrollBars.Both;
            this.txtPreview.Font = new Font(FontFamily.GenericMonospace, 9);
            this.txtPreview.Lines = exportLines(project);

            this.btnExport.Text = Default.ButtonExport;
            this.btnExport.Click += (s, e) => this.export();
            Button btnCancel = new Button() { Text = Default.ButtonCancel, DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel() { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(this.btnExport);

            TableLayoutPanel table = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 2 };
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(this.txtPreview, 0, 0);
            table.Controls.Add(buttons, 0, 1);
            this.Controls.Add(table);
            this.AcceptButton = this.btnExport;
            this.ActiveControl = this.btnExport;
            this.CancelButton = btnCancel;
        }

        /// <summary>
        /// The project name, then for each unit a line "type, Id, label" (tab separated) and below
        /// it a line a channel starting with a tab: number, address, label, and the function for
        /// dimmers and PER610 (PER610 also its time). A PEF150 lists its enabled channels without
        /// function; a unit of a type without class (its TypeName if known) has no channel lines.
        /// </summary>
        internal static string[] exportLines(Project project)
        {
            List<string> lines = new List<string>();
            lines.Add(project.projectName);
            foreach(UnitAbstract unit in project.projectUnits)
            {
                string type = unit.UnitType.ToString();
                if(unit is UnitUnknown && !string.IsNullOrEmpty(((UnitUnknown) unit).TypeName))
                    type = ((UnitUnknown) unit).TypeName;
                lines.Add(type + "\t" + unit.Id + "\t" + unit.Label);

                if(unit is UnitPER610)
                {
                    foreach(UnitPER610Channel ch in ((UnitPER610) unit).ChannelsPer610)
                        lines.Add(channelLine(ch, ch.Name) + "\t" + ch.Function() + "\t" + ch.timeToString);
                }
                else if(unit is UnitPEF150)
                {
                    foreach(UnitPEF150Channel ch in ((UnitPEF150) unit).unitPEF150Channel)
                        if(ch.enabled)
                            lines.Add(channelLine(ch, ch.Name));
                }
                else if(unit is UnitDimmerAbstract)
                {
                    foreach(DimmerChannel ch in ((UnitDimmerAbstract) unit).ChannelsDimmer)
                        lines.Add(channelLine(ch, ch.Name) + "\t" + ch.Function());
                }
            }
            return lines.ToArray();
        }

        private static string channelLine(IChannel channel, string name)
        {
            return "\t" + (channel.ChannelNum + 1) + "\t" + channel.Address + "\t" + name;
        }

        /// <summary>
        /// Writes the file and closes with OK, or with Abort and the error; a cancelled file
        /// choice leaves the form open.
        /// </summary>
        internal void export()
        {
            string path;
            if(!string.IsNullOrEmpty(this.settings.exportPath))
            {
                path = Path.Combine(this.settings.exportPath, this.project.projectName + ".txt");
            }
            else
            {
                using(SaveFileDialog saveFileDialog = new SaveFileDialog())
                {
                    saveFileDialog.OverwritePrompt = true;
                    saveFileDialog.FileName = this.project.projectName;
                    saveFileDialog.DefaultExt = "txt";
                    saveFileDialog.AddExtension = true;
                    saveFileDialog.Filter = Default.ExportFileTypeTxt + " |*.txt|" + Default.projectFileTypeAll + " |*.*";
                    if(saveFileDialog.ShowDialog() != DialogResult.OK)
                        return;
                    path = saveFileDialog.FileName;
                }
            }

            try
            {
                File.WriteAllLines(path, this.txtPreview.Lines);
                this.returnMessage = string.Format(Default.ExportDone1, Path.GetFileName(path));
                this.returnMessageMore = path;
                this.returnState = statusMessageType.Success;
                this.DialogResult = DialogResult.OK;
            }
            catch(Exception ex)
            {
                this.returnMessage = Exceptions.ExportFailed;
                this.returnMessageMore = path + Environment.NewLine + ex.Message;
                this.returnState = statusMessageType.Error;
                this.DialogResult = DialogResult.Abort;
            }
        }
    }
}
