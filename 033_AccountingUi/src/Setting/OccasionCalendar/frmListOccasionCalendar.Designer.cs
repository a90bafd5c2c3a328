namespace AccountingUi.Setting.OccasionCalendar
{
    partial class frmListOccasionCalendar
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmListOccasionCalendar));
            this.DGrid = new System.Windows.Forms.DataGridView();
            this.dgOrdinal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.requiredDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.valueDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.smsPatternDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bindOccasionCalender = new System.Windows.Forms.BindingSource(this.components);
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.btnDelete = new FormCustom.UC.UcActionPictureBox();
            this.btnEdit = new FormCustom.UC.UcActionPictureBox();
            this.btnAdd = new FormCustom.UC.UcActionPictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSabt = new FormCustom.UC.UcButtons();
            this.btn_cancel = new FormCustom.UC.UcButtons();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindOccasionCalender)).BeginInit();
            this.SuspendLayout();
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgOrdinal,
            this.dgTitle,
            this.statusDataGridViewCheckBoxColumn,
            this.requiredDataGridViewCheckBoxColumn,
            this.valueDataGridViewTextBoxColumn,
            this.smsPatternDataGridViewTextBoxColumn});
            this.DGrid.DataSource = this.bindOccasionCalender;
            this.DGrid.Location = new System.Drawing.Point(2, 152);
            this.DGrid.Name = "DGrid";
            this.DGrid.Size = new System.Drawing.Size(494, 367);
            this.DGrid.TabIndex = 0;
            this.DGrid.DoubleClick += new System.EventHandler(this.btnEdit_OnClick);
            this.DGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGrid_KeyDown);
            // 
            // dgOrdinal
            // 
            this.dgOrdinal.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dgOrdinal.DataPropertyName = "Ordinal";
            this.dgOrdinal.HeaderText = "[ردیف]";
            this.dgOrdinal.Name = "dgOrdinal";
            this.dgOrdinal.Width = 70;
            // 
            // dgTitle
            // 
            this.dgTitle.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dgTitle.DataPropertyName = "Title";
            this.dgTitle.HeaderText = "[عنوان]";
            this.dgTitle.Name = "dgTitle";
            // 
            // statusDataGridViewCheckBoxColumn
            // 
            this.statusDataGridViewCheckBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.statusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
            this.statusDataGridViewCheckBoxColumn.HeaderText = "[وضعیت]";
            this.statusDataGridViewCheckBoxColumn.Name = "statusDataGridViewCheckBoxColumn";
            this.statusDataGridViewCheckBoxColumn.Width = 62;
            // 
            // requiredDataGridViewCheckBoxColumn
            // 
            this.requiredDataGridViewCheckBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.requiredDataGridViewCheckBoxColumn.DataPropertyName = "Required";
            this.requiredDataGridViewCheckBoxColumn.HeaderText = "[اجباری]";
            this.requiredDataGridViewCheckBoxColumn.Name = "requiredDataGridViewCheckBoxColumn";
            this.requiredDataGridViewCheckBoxColumn.Width = 57;
            // 
            // valueDataGridViewTextBoxColumn
            // 
            this.valueDataGridViewTextBoxColumn.DataPropertyName = "Value";
            this.valueDataGridViewTextBoxColumn.HeaderText = "Value";
            this.valueDataGridViewTextBoxColumn.Name = "valueDataGridViewTextBoxColumn";
            this.valueDataGridViewTextBoxColumn.Visible = false;
            // 
            // smsPatternDataGridViewTextBoxColumn
            // 
            this.smsPatternDataGridViewTextBoxColumn.DataPropertyName = "SmsPattern";
            this.smsPatternDataGridViewTextBoxColumn.HeaderText = "SmsPattern";
            this.smsPatternDataGridViewTextBoxColumn.Name = "smsPatternDataGridViewTextBoxColumn";
            this.smsPatternDataGridViewTextBoxColumn.Visible = false;
            // 
            // bindOccasionCalender
            // 
            this.bindOccasionCalender.DataSource = typeof(PacketParser.BusinessLayer.Models.OccasionCalendarModel);
            this.bindOccasionCalender.CurrentChanged += new System.EventHandler(this.bindOccasionCalender_CurrentChanged);
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 40;
            this.ucGroupBox1.IsShowHeader = false;
            this.ucGroupBox1.Location = new System.Drawing.Point(2, 4);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(494, 86);
            this.ucGroupBox1.TabIndex = 232;
            this.ucGroupBox1.Title = "        عنوان";
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.btnDelete.DisableColor = System.Drawing.Color.FromArgb(199, 205, 255);
            this.btnDelete.DisableImage = global::AccountingUi.Properties.Resources.DeleteRowEnable;
            this.btnDelete.EnableColor = System.Drawing.Color.FromArgb(65, 81, 219);
            this.btnDelete.EnableImage = global::AccountingUi.Properties.Resources.DeleteRowHover;
            this.btnDelete.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnDelete.HoverColor = System.Drawing.Color.FromArgb(30, 46, 75);
            this.btnDelete.HoverImage = global::AccountingUi.Properties.Resources.DeleteAllRowsHover2;
            this.btnDelete.Location = new System.Drawing.Point(222, 14);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(5);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnDelete.Size = new System.Drawing.Size(83, 61);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.OnClick += new FormCustom.UC.UcActionPictureBox.OnClickEventHandler(this.btnDelete_OnClick);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEdit.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.btnEdit.DisableColor = System.Drawing.Color.FromArgb(199, 205, 255);
            this.btnEdit.DisableImage = global::AccountingUi.Properties.Resources.DescriptionEnable;
            this.btnEdit.EnableColor = System.Drawing.Color.FromArgb(65, 81, 219);
            this.btnEdit.EnableImage = global::AccountingUi.Properties.Resources.DescriptionHover;
            this.btnEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnEdit.HoverColor = System.Drawing.Color.FromArgb(30, 46, 75);
            this.btnEdit.HoverImage = global::AccountingUi.Properties.Resources.DescriptionHover2;
            this.btnEdit.Location = new System.Drawing.Point(310, 14);
            this.btnEdit.Margin = new System.Windows.Forms.Padding(5);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnEdit.Size = new System.Drawing.Size(83, 61);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.OnClick += new FormCustom.UC.UcActionPictureBox.OnClickEventHandler(this.btnEdit_OnClick);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.btnAdd.DisableColor = System.Drawing.Color.FromArgb(199, 205, 255);
            this.btnAdd.DisableImage = global::AccountingUi.Properties.Resources.AddEnable;
            this.btnAdd.EnableColor = System.Drawing.Color.FromArgb(65, 81, 219);
            this.btnAdd.EnableImage = global::AccountingUi.Properties.Resources.AddHover;
            this.btnAdd.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnAdd.HoverColor = System.Drawing.Color.FromArgb(30, 46, 75);
            this.btnAdd.HoverImage = global::AccountingUi.Properties.Resources.AddHover2;
            this.btnAdd.Location = new System.Drawing.Point(399, 14);
            this.btnAdd.Margin = new System.Windows.Forms.Padding(5);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnAdd.Size = new System.Drawing.Size(83, 61);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.OnClick += new FormCustom.UC.UcActionPictureBox.OnClickEventHandler(this.btnAdd_OnClick);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 96);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(474, 47);
            this.label1.TabIndex = 233;
            this.label1.Text = "[کاربر گرامی، توجه داشته باشید که با نگهداشتن کلید Ctrl و با فشردن جهت های پایین و بالا، می توانید ترتیب نمایش را به دلخواه تغییر دهید]";
            // 
            // btnSabt
            // 
            this.btnSabt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSabt.BackColor = System.Drawing.Color.Transparent;
            this.btnSabt.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btnSabt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSabt.DisplayText = "[تایید (F5)]";
            this.btnSabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSabt.IsShowMoreDetails = false;
            this.btnSabt.Location = new System.Drawing.Point(149, 525);
            this.btnSabt.Margin = new System.Windows.Forms.Padding(5);
            this.btnSabt.Name = "btnSabt";
            this.btnSabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSabt.Size = new System.Drawing.Size(229, 30);
            this.btnSabt.TabIndex = 234;
            this.btnSabt.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnSabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSabt_OnClick);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_cancel.BackColor = System.Drawing.Color.Transparent;
            this.btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btn_cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_cancel.DisplayText = "[انصراف (Esc)]";
            this.btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new System.Drawing.Point(3, 525);
            this.btn_cancel.Margin = new System.Windows.Forms.Padding(5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn_cancel.Size = new System.Drawing.Size(136, 30);
            this.btn_cancel.TabIndex = 235;
            this.btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Type = FormCustom.UC.EnButtonType.Secondary;
            this.btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // 
            // frmListOccasionCalendar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.ClientSize = new System.Drawing.Size(496, 561);
            this.Controls.Add(this.btnSabt);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.ucGroupBox1);
            this.Controls.Add(this.DGrid);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MinimumSize = new System.Drawing.Size(512, 600);
            this.Name = "frmListOccasionCalendar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "لیست  مناسبت ها";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmOccasionCalendar_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmOccasionCalendar_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindOccasionCalender)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView DGrid;
        private System.Windows.Forms.BindingSource bindOccasionCalender;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        private FormCustom.UC.UcActionPictureBox btnDelete;
        private FormCustom.UC.UcActionPictureBox btnEdit;
        private FormCustom.UC.UcActionPictureBox btnAdd;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgOrdinal;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgTitle;
        private System.Windows.Forms.DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn requiredDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn valueDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn smsPatternDataGridViewTextBoxColumn;
        private System.Windows.Forms.Label label1;
        private FormCustom.UC.UcButtons btnSabt;
        private FormCustom.UC.UcButtons btn_cancel;
    }
}
