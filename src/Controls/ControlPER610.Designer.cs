namespace PEX2.Controls
{
    partial class ControlPER610
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelMid = new System.Windows.Forms.Panel();
            this.grid = new System.Windows.Forms.DataGridView();
            this.panelMidCbOnline = new System.Windows.Forms.Panel();
            this.cbOnline = new System.Windows.Forms.CheckBox();
            this.gridColState = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.gridColChannel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridColAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridColFunction = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.gridColTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridColLabel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridColPairWith = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelMid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.panelMidCbOnline.SuspendLayout();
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
            this.panelBottom.Location = new System.Drawing.Point(0, 220);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(400, 40);
            this.panelBottom.TabIndex = 0;
            // 
            // panelMid
            // 
            this.panelMid.Controls.Add(this.grid);
            this.panelMid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMid.Location = new System.Drawing.Point(0, 140);
            this.panelMid.Name = "panelMid";
            this.panelMid.Size = new System.Drawing.Size(400, 80);
            this.panelMid.TabIndex = 25;
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToOrderColumns = true;
            this.grid.AllowUserToResizeRows = false;
            this.grid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.grid.BackgroundColor = System.Drawing.SystemColors.Control;
            this.grid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.gridColState,
            this.gridColChannel,
            this.gridColAddress,
            this.gridColFunction,
            this.gridColTime,
            this.gridColLabel,
            this.gridColPairWith});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grid.DefaultCellStyle = dataGridViewCellStyle2;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Name = "grid";
            this.grid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.grid.RowHeadersVisible = false;
            this.grid.RowTemplate.Height = 30;
            this.grid.Size = new System.Drawing.Size(400, 80);
            this.grid.TabIndex = 2;
            // 
            // panelMidCbOnline
            // 
            this.panelMidCbOnline.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelMidCbOnline.Controls.Add(this.cbOnline);
            this.panelMidCbOnline.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMidCbOnline.Location = new System.Drawing.Point(0, 120);
            this.panelMidCbOnline.Name = "panelMidCbOnline";
            this.panelMidCbOnline.Size = new System.Drawing.Size(400, 20);
            this.panelMidCbOnline.TabIndex = 27;
            // 
            // cbOnline
            // 
            this.cbOnline.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbOnline.AutoSize = true;
            this.cbOnline.Location = new System.Drawing.Point(341, 3);
            this.cbOnline.Name = "cbOnline";
            this.cbOnline.Size = new System.Drawing.Size(56, 17);
            this.cbOnline.TabIndex = 0;
            this.cbOnline.Text = "Online";
            this.cbOnline.UseVisualStyleBackColor = true;
            // 
            // gridColState
            // 
            this.gridColState.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.gridColState.HeaderText = "State";
            this.gridColState.MinimumWidth = 15;
            this.gridColState.Name = "gridColState";
            this.gridColState.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.gridColState.Width = 37;
            // 
            // gridColChannel
            // 
            this.gridColChannel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.gridColChannel.DividerWidth = 4;
            this.gridColChannel.HeaderText = "Channel";
            this.gridColChannel.MaxInputLength = 2;
            this.gridColChannel.MinimumWidth = 55;
            this.gridColChannel.Name = "gridColChannel";
            this.gridColChannel.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.gridColChannel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.gridColChannel.Width = 55;
            // 
            // gridColAddress
            // 
            this.gridColAddress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.gridColAddress.HeaderText = "Address";
            this.gridColAddress.MaxInputLength = 2;
            this.gridColAddress.MinimumWidth = 55;
            this.gridColAddress.Name = "gridColAddress";
            this.gridColAddress.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.gridColAddress.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.gridColAddress.Width = 55;
            // 
            // gridColFunction
            // 
            this.gridColFunction.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.gridColFunction.FillWeight = 30F;
            this.gridColFunction.HeaderText = Resources.Default.DataGridFunction;
            this.gridColFunction.MaxDropDownItems = 10;
            this.gridColFunction.MinimumWidth = 80;
            this.gridColFunction.Name = "gridColFunction";
            // 
            // gridColTime
            // 
            this.gridColTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.gridColTime.FillWeight = 10F;
            this.gridColTime.HeaderText = Resources.Default.DataGridTime;
            this.gridColTime.MaxInputLength = 8;
            this.gridColTime.MinimumWidth = 50;
            this.gridColTime.Name = "gridColTime";
            this.gridColTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // gridColLabel
            // 
            this.gridColLabel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.gridColLabel.FillWeight = 50F;
            this.gridColLabel.HeaderText = Resources.Default.DataGridLabel;
            this.gridColLabel.MaxInputLength = 22;
            this.gridColLabel.MinimumWidth = 40;
            this.gridColLabel.Name = "gridColLabel";
            this.gridColLabel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // gridColPairWith
            // 
            this.gridColPairWith.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.gridColPairWith.HeaderText = Resources.Default.DataGridPairWith;
            this.gridColPairWith.MaxInputLength = 1;
            this.gridColPairWith.MinimumWidth = 60;
            this.gridColPairWith.Name = "gridColPairWith";
            this.gridColPairWith.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.gridColPairWith.Width = 60;
            // 
            // ControlPER610
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMid);
            this.Controls.Add(this.panelMidCbOnline);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.MinimumSize = new System.Drawing.Size(380, 250);
            this.Name = "ControlPER610";
            this.Size = new System.Drawing.Size(400, 260);
            this.panelMid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.panelMidCbOnline.ResumeLayout(false);
            this.panelMidCbOnline.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelMid;
        private System.Windows.Forms.DataGridView grid;
        private System.Windows.Forms.Panel panelMidCbOnline;
        private System.Windows.Forms.CheckBox cbOnline;
        private System.Windows.Forms.DataGridViewCheckBoxColumn gridColState;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColChannel;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColAddress;
        private System.Windows.Forms.DataGridViewComboBoxColumn gridColFunction;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColPairWith;
    }
}
