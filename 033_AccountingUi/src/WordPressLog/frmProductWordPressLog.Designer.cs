namespace AccountingUi.WordPressLog
{
    partial class frmProductWordPressLog
    {
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProductWordPressLog));
            this.WordPressLogBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ucSearchBox1 = new FormCustom.UC.UcSearchBox();
            this.DGrid = new System.Windows.Forms.DataGridView();
            this.productCodeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.productNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.productModifiedShDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.productKindForDisplayDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sendToWordPressTimeShDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sentResultForDisplayDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sentDescriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.logCountDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.delayDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.productGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.productModifiedDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.productKindDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.productGroupGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sendToWordPressTimeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sentResultDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.delayMinutesDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ProductGroupBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.DGGroup = new System.Windows.Forms.DataGridView();
            this.DGGroup_Guid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGGroup_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.WordPressLogBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProductGroupBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGGroup)).BeginInit();
            this.SuspendLayout();
            // 
            // WordPressLogBindingSource
            // 
            this.WordPressLogBindingSource.DataSource = typeof(PacketParser.BusinessLayer.Models.WordPressLog.clsProuctWordPressLogModel);
            this.WordPressLogBindingSource.CurrentChanged += new System.EventHandler(this.SarNakhBindingSource_CurrentChanged);
            // 
            // ucSearchBox1
            // 
            this.ucSearchBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSearchBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucSearchBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSearchBox1.IsSaerchBox = true;
            this.ucSearchBox1.Location = new System.Drawing.Point(68, 8);
            this.ucSearchBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSearchBox1.Name = "ucSearchBox1";
            this.ucSearchBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSearchBox1.SelectionLength = 0;
            this.ucSearchBox1.SelectionStart = 0;
            this.ucSearchBox1.Size = new System.Drawing.Size(664, 44);
            this.ucSearchBox1.TabIndex = 155;
            this.ucSearchBox1.OnTextChanged += new FormCustom.UC.UcSearchBox.EventHandler(this.ucSearchBox1_OnTextChanged);
            this.ucSearchBox1.OnKeyDown += new FormCustom.UC.UcSearchBox.KeyEventHandler(this.ucSearchBox1_OnKeyDown);
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.productCodeDataGridViewTextBoxColumn,
            this.productNameDataGridViewTextBoxColumn,
            this.productModifiedShDataGridViewTextBoxColumn,
            this.productKindForDisplayDataGridViewTextBoxColumn,
            this.sendToWordPressTimeShDataGridViewTextBoxColumn,
            this.sentResultForDisplayDataGridViewTextBoxColumn,
            this.sentDescriptionDataGridViewTextBoxColumn,
            this.logCountDataGridViewTextBoxColumn,
            this.delayDataGridViewTextBoxColumn,
            this.productGuidDataGridViewTextBoxColumn,
            this.productModifiedDataGridViewTextBoxColumn,
            this.productKindDataGridViewTextBoxColumn,
            this.productGroupGuidDataGridViewTextBoxColumn,
            this.sendToWordPressTimeDataGridViewTextBoxColumn,
            this.sentResultDataGridViewTextBoxColumn,
            this.delayMinutesDataGridViewTextBoxColumn});
            this.DGrid.DataSource = this.WordPressLogBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(5, 53);
            this.DGrid.Name = "DGrid";
            this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.DGrid.RowHeadersVisible = false;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            this.DGrid.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(632, 507);
            this.DGrid.TabIndex = 149;
            this.DGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DGrid_KeyPress);
            // 
            // productCodeDataGridViewTextBoxColumn
            // 
            this.productCodeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.productCodeDataGridViewTextBoxColumn.DataPropertyName = "ProductCode";
            this.productCodeDataGridViewTextBoxColumn.HeaderText = "[کد کالا]";
            this.productCodeDataGridViewTextBoxColumn.Name = "productCodeDataGridViewTextBoxColumn";
            this.productCodeDataGridViewTextBoxColumn.Width = 74;
            // 
            // productNameDataGridViewTextBoxColumn
            // 
            this.productNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.productNameDataGridViewTextBoxColumn.DataPropertyName = "ProductName";
            this.productNameDataGridViewTextBoxColumn.HeaderText = "[نام کالا]";
            this.productNameDataGridViewTextBoxColumn.MinimumWidth = 150;
            this.productNameDataGridViewTextBoxColumn.Name = "productNameDataGridViewTextBoxColumn";
            // 
            // productModifiedShDataGridViewTextBoxColumn
            // 
            this.productModifiedShDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.productModifiedShDataGridViewTextBoxColumn.DataPropertyName = "ProductModifiedSh";
            this.productModifiedShDataGridViewTextBoxColumn.HeaderText = "[آخرین ویرایش]";
            this.productModifiedShDataGridViewTextBoxColumn.Name = "productModifiedShDataGridViewTextBoxColumn";
            this.productModifiedShDataGridViewTextBoxColumn.ReadOnly = true;
            this.productModifiedShDataGridViewTextBoxColumn.Width = 116;
            // 
            // productKindForDisplayDataGridViewTextBoxColumn
            // 
            this.productKindForDisplayDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.productKindForDisplayDataGridViewTextBoxColumn.DataPropertyName = "ProductKindForDisplay";
            this.productKindForDisplayDataGridViewTextBoxColumn.HeaderText = "[جنس کالا]";
            this.productKindForDisplayDataGridViewTextBoxColumn.Name = "productKindForDisplayDataGridViewTextBoxColumn";
            this.productKindForDisplayDataGridViewTextBoxColumn.ReadOnly = true;
            this.productKindForDisplayDataGridViewTextBoxColumn.Visible = false;
            // 
            // sendToWordPressTimeShDataGridViewTextBoxColumn
            // 
            this.sendToWordPressTimeShDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.sendToWordPressTimeShDataGridViewTextBoxColumn.DataPropertyName = "SendToWordPressTimeSh";
            this.sendToWordPressTimeShDataGridViewTextBoxColumn.HeaderText = "[آخرین ارسال]";
            this.sendToWordPressTimeShDataGridViewTextBoxColumn.Name = "sendToWordPressTimeShDataGridViewTextBoxColumn";
            this.sendToWordPressTimeShDataGridViewTextBoxColumn.ReadOnly = true;
            this.sendToWordPressTimeShDataGridViewTextBoxColumn.Width = 108;
            // 
            // sentResultForDisplayDataGridViewTextBoxColumn
            // 
            this.sentResultForDisplayDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.sentResultForDisplayDataGridViewTextBoxColumn.DataPropertyName = "SentResultForDisplay";
            this.sentResultForDisplayDataGridViewTextBoxColumn.HeaderText = "[آخرین وضعیت]";
            this.sentResultForDisplayDataGridViewTextBoxColumn.Name = "sentResultForDisplayDataGridViewTextBoxColumn";
            this.sentResultForDisplayDataGridViewTextBoxColumn.ReadOnly = true;
            this.sentResultForDisplayDataGridViewTextBoxColumn.Width = 114;
            // 
            // sentDescriptionDataGridViewTextBoxColumn
            // 
            this.sentDescriptionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.sentDescriptionDataGridViewTextBoxColumn.DataPropertyName = "SentDescription";
            this.sentDescriptionDataGridViewTextBoxColumn.HeaderText = "[شرح]";
            this.sentDescriptionDataGridViewTextBoxColumn.MinimumWidth = 150;
            this.sentDescriptionDataGridViewTextBoxColumn.Name = "sentDescriptionDataGridViewTextBoxColumn";
            // 
            // logCountDataGridViewTextBoxColumn
            // 
            this.logCountDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.logCountDataGridViewTextBoxColumn.DataPropertyName = "LogCount";
            this.logCountDataGridViewTextBoxColumn.HeaderText = "[تعداد لاگ]";
            this.logCountDataGridViewTextBoxColumn.Name = "logCountDataGridViewTextBoxColumn";
            this.logCountDataGridViewTextBoxColumn.Width = 90;
            // 
            // delayDataGridViewTextBoxColumn
            // 
            this.delayDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.delayDataGridViewTextBoxColumn.DataPropertyName = "Delay";
            this.delayDataGridViewTextBoxColumn.HeaderText = "[زمان تاخیر]";
            this.delayDataGridViewTextBoxColumn.Name = "delayDataGridViewTextBoxColumn";
            this.delayDataGridViewTextBoxColumn.Width = 94;
            // 
            // productGuidDataGridViewTextBoxColumn
            // 
            this.productGuidDataGridViewTextBoxColumn.DataPropertyName = "ProductGuid";
            this.productGuidDataGridViewTextBoxColumn.HeaderText = "ProductGuid";
            this.productGuidDataGridViewTextBoxColumn.Name = "productGuidDataGridViewTextBoxColumn";
            this.productGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // productModifiedDataGridViewTextBoxColumn
            // 
            this.productModifiedDataGridViewTextBoxColumn.DataPropertyName = "ProductModified";
            this.productModifiedDataGridViewTextBoxColumn.HeaderText = "ProductModified";
            this.productModifiedDataGridViewTextBoxColumn.Name = "productModifiedDataGridViewTextBoxColumn";
            this.productModifiedDataGridViewTextBoxColumn.Visible = false;
            // 
            // productKindDataGridViewTextBoxColumn
            // 
            this.productKindDataGridViewTextBoxColumn.DataPropertyName = "ProductKind";
            this.productKindDataGridViewTextBoxColumn.HeaderText = "ProductKind";
            this.productKindDataGridViewTextBoxColumn.Name = "productKindDataGridViewTextBoxColumn";
            this.productKindDataGridViewTextBoxColumn.Visible = false;
            // 
            // productGroupGuidDataGridViewTextBoxColumn
            // 
            this.productGroupGuidDataGridViewTextBoxColumn.DataPropertyName = "ProductGroupGuid";
            this.productGroupGuidDataGridViewTextBoxColumn.HeaderText = "ProductGroupGuid";
            this.productGroupGuidDataGridViewTextBoxColumn.Name = "productGroupGuidDataGridViewTextBoxColumn";
            this.productGroupGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // sendToWordPressTimeDataGridViewTextBoxColumn
            // 
            this.sendToWordPressTimeDataGridViewTextBoxColumn.DataPropertyName = "SendToWordPressTime";
            this.sendToWordPressTimeDataGridViewTextBoxColumn.HeaderText = "SendToWordPressTime";
            this.sendToWordPressTimeDataGridViewTextBoxColumn.Name = "sendToWordPressTimeDataGridViewTextBoxColumn";
            this.sendToWordPressTimeDataGridViewTextBoxColumn.Visible = false;
            // 
            // sentResultDataGridViewTextBoxColumn
            // 
            this.sentResultDataGridViewTextBoxColumn.DataPropertyName = "SentResult";
            this.sentResultDataGridViewTextBoxColumn.HeaderText = "SentResult";
            this.sentResultDataGridViewTextBoxColumn.Name = "sentResultDataGridViewTextBoxColumn";
            this.sentResultDataGridViewTextBoxColumn.Visible = false;
            // 
            // delayMinutesDataGridViewTextBoxColumn
            // 
            this.delayMinutesDataGridViewTextBoxColumn.DataPropertyName = "DelayMinutes";
            this.delayMinutesDataGridViewTextBoxColumn.HeaderText = "DelayMinutes";
            this.delayMinutesDataGridViewTextBoxColumn.Name = "delayMinutesDataGridViewTextBoxColumn";
            this.delayMinutesDataGridViewTextBoxColumn.Visible = false;
            // 
            // ProductGroupBindingSource
            // 
            this.ProductGroupBindingSource.DataSource = typeof(EntityCache.Business.PrdGroupBusiness);
            this.ProductGroupBindingSource.CurrentChanged += new System.EventHandler(this.ProductGroupBindingSource_CurrentChanged);
            // 
            // DGGroup
            // 
            this.DGGroup.AllowUserToAddRows = false;
            this.DGGroup.AllowUserToDeleteRows = false;
            this.DGGroup.AllowUserToResizeRows = false;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DGGroup.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle5;
            this.DGGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGGroup.AutoGenerateColumns = false;
            this.DGGroup.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGGroup.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DGGroup_Guid,
            this.DGGroup_Name});
            this.DGGroup.DataSource = this.ProductGroupBindingSource;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGGroup.DefaultCellStyle = dataGridViewCellStyle6;
            this.DGGroup.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGGroup.Location = new System.Drawing.Point(644, 53);
            this.DGGroup.Margin = new System.Windows.Forms.Padding(4);
            this.DGGroup.Name = "DGGroup";
            this.DGGroup.ReadOnly = true;
            this.DGGroup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.DGGroup.RowHeadersVisible = false;
            this.DGGroup.RowHeadersWidth = 62;
            this.DGGroup.RowTemplate.Height = 30;
            this.DGGroup.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGGroup.Size = new System.Drawing.Size(136, 507);
            this.DGGroup.StandardTab = true;
            this.DGGroup.TabIndex = 156;
            this.DGGroup.DoubleClick += new System.EventHandler(this.DGGroup_DoubleClick);
            this.DGGroup.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGGroup_KeyDown);
            // 
            // DGGroup_Guid
            // 
            this.DGGroup_Guid.DataPropertyName = "Guid";
            this.DGGroup_Guid.HeaderText = "Guid";
            this.DGGroup_Guid.MinimumWidth = 8;
            this.DGGroup_Guid.Name = "DGGroup_Guid";
            this.DGGroup_Guid.ReadOnly = true;
            this.DGGroup_Guid.Visible = false;
            this.DGGroup_Guid.Width = 150;
            // 
            // DGGroup_Name
            // 
            this.DGGroup_Name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DGGroup_Name.DataPropertyName = "Name";
            this.DGGroup_Name.HeaderText = "[نام گروه]";
            this.DGGroup_Name.MinimumWidth = 8;
            this.DGGroup_Name.Name = "DGGroup_Name";
            this.DGGroup_Name.ReadOnly = true;
            // 
            // frmProductWordPressLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.DGGroup);
            this.Controls.Add(this.ucSearchBox1);
            this.Controls.Add(this.DGrid);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "frmProductWordPressLog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[گزارش تبادلات کالا با وردپرس]";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSarNakhMain_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSarNakhMain_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.WordPressLogBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProductGroupBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGGroup)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.BindingSource WordPressLogBindingSource;
        private FormCustom.UC.UcSearchBox ucSearchBox1;
        private System.Windows.Forms.DataGridView DGrid;
        internal System.Windows.Forms.BindingSource ProductGroupBindingSource;
        internal System.Windows.Forms.DataGridView DGGroup;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGGroup_Guid;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGGroup_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn productCodeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn productNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn productModifiedShDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn productKindForDisplayDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sendToWordPressTimeShDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sentResultForDisplayDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sentDescriptionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn logCountDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn delayDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn productGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn productModifiedDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn productKindDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn productGroupGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sendToWordPressTimeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sentResultDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn delayMinutesDataGridViewTextBoxColumn;
    }
}
