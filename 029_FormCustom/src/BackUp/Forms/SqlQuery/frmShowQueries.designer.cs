using JallaLio;
using PacketParser;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FormCustom.BackUp.Forms.SqlQuery
{
    partial class frmShowQueries
    {
        private IContainer components;
        private BindingSource sqlQueryBindingSource;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        internal Label LBLSearch;
        internal TextBox TXTSearch;
        internal Button BTNUpdate;
        internal Button BTNInsert;
        internal Button BTNDelete;
        internal Button btnExecuteSelected;
        internal Button btnExecuteAll;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem انتخابToolStripMenuItem;
        private ToolStripMenuItem mnuSelectAll;
        private ToolStripMenuItem mnuSelectNone;
        private ToolStripMenuItem mnuReverse;
        private DataGridViewCheckBoxColumn dgChecked;
        private DataGridViewTextBoxColumn Radif;
        private DataGridViewTextBoxColumn dgTitle;
        private DataGridViewTextBoxColumn dgGuid;
        private DataGridViewTextBoxColumn dgQuery;
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            dgChecked = new DataGridViewCheckBoxColumn();
            Radif = new DataGridViewTextBoxColumn();
            dgTitle = new DataGridViewTextBoxColumn();
            dgGuid = new DataGridViewTextBoxColumn();
            dgQuery = new DataGridViewTextBoxColumn();
            contextMenuStrip1 = new ContextMenuStrip(components);
            انتخابToolStripMenuItem = new ToolStripMenuItem();
            mnuSelectAll = new ToolStripMenuItem();
            mnuSelectNone = new ToolStripMenuItem();
            mnuReverse = new ToolStripMenuItem();
            sqlQueryBindingSource = new BindingSource(components);
            LBLSearch = new Label();
            TXTSearch = new TextBox();
            BTNUpdate = new Button();
            BTNInsert = new Button();
            BTNDelete = new Button();
            btnExecuteSelected = new Button();
            btnExecuteAll = new Button();
            ((ISupportInitialize)DGrid).BeginInit();
            contextMenuStrip1.SuspendLayout();
            ((ISupportInitialize)sqlQueryBindingSource).BeginInit();
            SuspendLayout();
            // 
            // DGrid
            // 
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.AllowUserToOrderColumns = true;
            DGrid.AllowUserToResizeRows = false;
            DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DGrid.AutoGenerateColumns = false;
            DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGrid.Columns.AddRange(new DataGridViewColumn[] { dgChecked, Radif, dgTitle, dgGuid, dgQuery });
            DGrid.ContextMenuStrip = contextMenuStrip1;
            DGrid.DataSource = sqlQueryBindingSource;
            dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle.BackColor = SystemColors.Window;
            dataGridViewCellStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle.WrapMode = DataGridViewTriState.False;
            DGrid.DefaultCellStyle = dataGridViewCellStyle;
            DGrid.GridColor = Color.FromArgb(208, 215, 229);
            DGrid.Location = new Point(110, 32);
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new Size(662, 525);
            DGrid.TabIndex = 31;
            DGrid.CellClick += DGrid_CellClick;
            DGrid.CellFormatting += DGrid_CellFormatting;
            // 
            // dgChecked
            // 
            dgChecked.DataPropertyName = "IsChecked";
            dgChecked.HeaderText = "";
            dgChecked.Name = "dgChecked";
            dgChecked.ReadOnly = true;
            dgChecked.Width = 30;
            // 
            // Radif
            // 
            dataGridViewCellStyle2.NullValue = null;
            Radif.DefaultCellStyle = dataGridViewCellStyle2;
            Radif.HeaderText = "ردیف";
            Radif.Name = "Radif";
            Radif.ReadOnly = true;
            Radif.Width = 50;
            // 
            // dgTitle
            // 
            dgTitle.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgTitle.DataPropertyName = "Title";
            dgTitle.HeaderText = "عنوان";
            dgTitle.Name = "dgTitle";
            dgTitle.ReadOnly = true;
            // 
            // dgGuid
            // 
            dgGuid.DataPropertyName = "Guid";
            dgGuid.HeaderText = "Guid";
            dgGuid.Name = "dgGuid";
            dgGuid.ReadOnly = true;
            dgGuid.Visible = false;
            // 
            // dgQuery
            // 
            dgQuery.DataPropertyName = "Query";
            dgQuery.HeaderText = "Query";
            dgQuery.Name = "dgQuery";
            dgQuery.ReadOnly = true;
            dgQuery.Visible = false;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { انتخابToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(107, 26);
            // 
            // انتخابToolStripMenuItem
            // 
            انتخابToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { mnuSelectAll, mnuSelectNone, mnuReverse });
            انتخابToolStripMenuItem.Name = "انتخابToolStripMenuItem";
            انتخابToolStripMenuItem.Size = new Size(106, 22);
            انتخابToolStripMenuItem.Text = "انتخاب";
            // 
            // mnuSelectAll
            // 
            mnuSelectAll.Name = "mnuSelectAll";
            mnuSelectAll.Size = new Size(176, 22);
            mnuSelectAll.Text = "انتخاب همه";
            mnuSelectAll.Click += mnuSelectAll_Click;
            // 
            // mnuSelectNone
            // 
            mnuSelectNone.Name = "mnuSelectNone";
            mnuSelectNone.Size = new Size(176, 22);
            mnuSelectNone.Text = "انتخاب هیچکدام";
            mnuSelectNone.Click += mnuSelectNone_Click;
            // 
            // mnuReverse
            // 
            mnuReverse.Name = "mnuReverse";
            mnuReverse.Size = new Size(176, 22);
            mnuReverse.Text = "معکوس کردن انتخاب";
            mnuReverse.Click += mnuReverse_Click;
            // 
            // sqlQueryBindingSource
            // 
            sqlQueryBindingSource.DataSource = typeof(JallaLio.AssistanceClasses.SqlQuery);
            // 
            // LBLSearch
            // 
            LBLSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LBLSearch.AutoSize = true;
            LBLSearch.Location = new Point(726, 9);
            LBLSearch.Name = "LBLSearch";
            LBLSearch.Size = new Size(46, 13);
            LBLSearch.TabIndex = 40;
            LBLSearch.Text = "جستجو :";
            // 
            // TXTSearch
            // 
            TXTSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TXTSearch.Location = new Point(110, 6);
            TXTSearch.Name = "TXTSearch";
            TXTSearch.Size = new Size(610, 20);
            TXTSearch.TabIndex = 39;
            TXTSearch.TextChanged += TXTSearch_TextChanged;
            // 
            // BTNUpdate
            // 
            BTNUpdate.Image = FormCustom.Properties.Resources.edit2;
            BTNUpdate.ImageAlign = ContentAlignment.MiddleRight;
            BTNUpdate.Location = new Point(10, 76);
            BTNUpdate.Name = "BTNUpdate";
            BTNUpdate.Size = new Size(92, 38);
            BTNUpdate.TabIndex = 34;
            BTNUpdate.TabStop = false;
            BTNUpdate.Text = "ویرایش       ";
            BTNUpdate.UseVisualStyleBackColor = true;
            BTNUpdate.Click += BTNUpdate_Click;
            // 
            // BTNInsert
            // 
            BTNInsert.Image = FormCustom.Properties.Resources.edit_add1;
            BTNInsert.ImageAlign = ContentAlignment.MiddleRight;
            BTNInsert.Location = new Point(10, 32);
            BTNInsert.Name = "BTNInsert";
            BTNInsert.Size = new Size(92, 38);
            BTNInsert.TabIndex = 33;
            BTNInsert.TabStop = false;
            BTNInsert.Text = "اضافه        ";
            BTNInsert.UseVisualStyleBackColor = true;
            BTNInsert.Click += BTNInsert_Click;
            // 
            // BTNDelete
            // 
            BTNDelete.Image = FormCustom.Properties.Resources.edit_delete;
            BTNDelete.ImageAlign = ContentAlignment.MiddleRight;
            BTNDelete.Location = new Point(10, 120);
            BTNDelete.Name = "BTNDelete";
            BTNDelete.Size = new Size(92, 38);
            BTNDelete.TabIndex = 32;
            BTNDelete.TabStop = false;
            BTNDelete.Text = "حذف        ";
            BTNDelete.UseVisualStyleBackColor = true;
            BTNDelete.Click += BTNDelete_Click;
            // 
            // btnExecuteSelected
            // 
            btnExecuteSelected.ImageAlign = ContentAlignment.MiddleRight;
            btnExecuteSelected.Location = new Point(10, 164);
            btnExecuteSelected.Name = "btnExecuteSelected";
            btnExecuteSelected.Size = new Size(92, 72);
            btnExecuteSelected.TabIndex = 32;
            btnExecuteSelected.TabStop = false;
            btnExecuteSelected.Text = "اجرای دستور(های) انتخاب شده";
            btnExecuteSelected.UseVisualStyleBackColor = true;
            btnExecuteSelected.Click += btnExecuteSelected_Click;
            // 
            // btnExecuteAll
            // 
            btnExecuteAll.ImageAlign = ContentAlignment.MiddleRight;
            btnExecuteAll.Location = new Point(10, 242);
            btnExecuteAll.Name = "btnExecuteAll";
            btnExecuteAll.Size = new Size(92, 48);
            btnExecuteAll.TabIndex = 32;
            btnExecuteAll.TabStop = false;
            btnExecuteAll.Text = "اجرای همه دستورات";
            btnExecuteAll.UseVisualStyleBackColor = true;
            btnExecuteAll.Click += btnExecuteAll_Click;
            // 
            // frmShowQueries
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(784, 561);
            Controls.Add(DGrid);
            Controls.Add(LBLSearch);
            Controls.Add(TXTSearch);
            Controls.Add(BTNUpdate);
            Controls.Add(BTNInsert);
            Controls.Add(btnExecuteAll);
            Controls.Add(btnExecuteSelected);
            Controls.Add(BTNDelete);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmShowQueries";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            FormClosed += frmShowQueries_FormClosed;
            Load += frmShowQueries_Load;
            KeyDown += frmShowQueries_KeyDown;
            ((ISupportInitialize)DGrid).EndInit();
            contextMenuStrip1.ResumeLayout(false);
            ((ISupportInitialize)sqlQueryBindingSource).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
