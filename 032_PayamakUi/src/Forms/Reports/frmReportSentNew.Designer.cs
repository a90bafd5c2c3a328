namespace PayamakUi.Forms.Reports
{
    partial class frmReportSentNew
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle columnHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReportSentNew));
            this.ViewSMSSentBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ucSearchBox1 = new FormCustom.UC.UcSearchBox();
            this.DGrid = new System.Windows.Forms.DataGridView();
            this.DeliveryStatusForDisplay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.numberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sendDateShDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sendTimeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.refrencedIDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.messageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.imgDataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.isCheckedDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.sendDateMDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deliveryStDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deliverySTShortDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deliveryRequestedDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.refrencedIdsDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.senderNumberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.refrenseAccountIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.refrenceGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.iDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateMDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateSHDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.customerIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.customerNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fixedMessageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sTDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.lblCounter = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ViewSMSSentBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // ViewSMSSentBindingSource
            // 
            this.ViewSMSSentBindingSource.DataSource = typeof(PayamakUi.Classes.Entities.SmsSent);
            // 
            // ucSearchBox1
            // 
            this.ucSearchBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSearchBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucSearchBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSearchBox1.IsSaerchBox = true;
            this.ucSearchBox1.Location = new System.Drawing.Point(69, 7);
            this.ucSearchBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSearchBox1.Name = "ucSearchBox1";
            this.ucSearchBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSearchBox1.SelectionLength = 0;
            this.ucSearchBox1.SelectionStart = 0;
            this.ucSearchBox1.Size = new System.Drawing.Size(664, 44);
            this.ucSearchBox1.TabIndex = 168;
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
            columnHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            columnHeadersStyle.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            columnHeadersStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            columnHeadersStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGrid.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DeliveryStatusForDisplay,
            this.numberDataGridViewTextBoxColumn,
            this.sendDateShDataGridViewTextBoxColumn,
            this.sendTimeDataGridViewTextBoxColumn,
            this.refrencedIDDataGridViewTextBoxColumn,
            this.messageDataGridViewTextBoxColumn,
            this.imgDataGridViewImageColumn,
            this.isCheckedDataGridViewCheckBoxColumn,
            this.sendDateMDataGridViewTextBoxColumn,
            this.deliveryStDataGridViewTextBoxColumn,
            this.deliverySTShortDataGridViewTextBoxColumn,
            this.deliveryRequestedDataGridViewCheckBoxColumn,
            this.refrencedIdsDataGridViewTextBoxColumn,
            this.senderNumberDataGridViewTextBoxColumn,
            this.refrenseAccountIdDataGridViewTextBoxColumn,
            this.refrenceGuidDataGridViewTextBoxColumn,
            this.iDDataGridViewTextBoxColumn,
            this.dateMDataGridViewTextBoxColumn,
            this.dateSHDataGridViewTextBoxColumn,
            this.customerIdDataGridViewTextBoxColumn,
            this.customerNameDataGridViewTextBoxColumn,
            this.fixedMessageDataGridViewTextBoxColumn,
            this.sTDataGridViewCheckBoxColumn});
            this.DGrid.DataSource = this.ViewSMSSentBindingSource;
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            defaultCellStyle.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = defaultCellStyle;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(8, 57);
            this.DGrid.Name = "DGrid";
            this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            rowHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            rowHeadersStyle.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            rowHeadersStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeadersStyle.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            rowHeadersStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGrid.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this.DGrid.RowHeadersVisible = false;
            rowsStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            rowsStyle.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            this.DGrid.RowsDefaultCellStyle = rowsStyle;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(769, 457);
            this.DGrid.TabIndex = 167;
            this.DGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DGrid_KeyPress);
            // 
            // DeliveryStatusForDisplay
            // 
            this.DeliveryStatusForDisplay.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DeliveryStatusForDisplay.DataPropertyName = "DeliveryStatusForDisplay";
            this.DeliveryStatusForDisplay.HeaderText = "وضعیت";
            this.DeliveryStatusForDisplay.Name = "DeliveryStatusForDisplay";
            this.DeliveryStatusForDisplay.ReadOnly = true;
            this.DeliveryStatusForDisplay.Visible = false;
            // 
            // numberDataGridViewTextBoxColumn
            // 
            this.numberDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.numberDataGridViewTextBoxColumn.DataPropertyName = "Number";
            this.numberDataGridViewTextBoxColumn.HeaderText = "گیرنده";
            this.numberDataGridViewTextBoxColumn.Name = "numberDataGridViewTextBoxColumn";
            this.numberDataGridViewTextBoxColumn.Width = 66;
            // 
            // sendDateShDataGridViewTextBoxColumn
            // 
            this.sendDateShDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.sendDateShDataGridViewTextBoxColumn.DataPropertyName = "SendDateSh";
            this.sendDateShDataGridViewTextBoxColumn.HeaderText = "تاریخ ارسال";
            this.sendDateShDataGridViewTextBoxColumn.Name = "sendDateShDataGridViewTextBoxColumn";
            this.sendDateShDataGridViewTextBoxColumn.ReadOnly = true;
            this.sendDateShDataGridViewTextBoxColumn.Width = 92;
            // 
            // sendTimeDataGridViewTextBoxColumn
            // 
            this.sendTimeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.sendTimeDataGridViewTextBoxColumn.DataPropertyName = "SendTime";
            this.sendTimeDataGridViewTextBoxColumn.HeaderText = "زمان ارسال";
            this.sendTimeDataGridViewTextBoxColumn.Name = "sendTimeDataGridViewTextBoxColumn";
            this.sendTimeDataGridViewTextBoxColumn.ReadOnly = true;
            this.sendTimeDataGridViewTextBoxColumn.Width = 90;
            // 
            // refrencedIDDataGridViewTextBoxColumn
            // 
            this.refrencedIDDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.refrencedIDDataGridViewTextBoxColumn.DataPropertyName = "RefrencedID";
            this.refrencedIDDataGridViewTextBoxColumn.HeaderText = "مرجع";
            this.refrencedIDDataGridViewTextBoxColumn.Name = "refrencedIDDataGridViewTextBoxColumn";
            this.refrencedIDDataGridViewTextBoxColumn.ReadOnly = true;
            this.refrencedIDDataGridViewTextBoxColumn.Width = 59;
            // 
            // messageDataGridViewTextBoxColumn
            // 
            this.messageDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.messageDataGridViewTextBoxColumn.DataPropertyName = "Message";
            this.messageDataGridViewTextBoxColumn.HeaderText = "پیام";
            this.messageDataGridViewTextBoxColumn.Name = "messageDataGridViewTextBoxColumn";
            // 
            // imgDataGridViewImageColumn
            // 
            this.imgDataGridViewImageColumn.DataPropertyName = "Img";
            this.imgDataGridViewImageColumn.HeaderText = "Img";
            this.imgDataGridViewImageColumn.Name = "imgDataGridViewImageColumn";
            this.imgDataGridViewImageColumn.Visible = false;
            // 
            // isCheckedDataGridViewCheckBoxColumn
            // 
            this.isCheckedDataGridViewCheckBoxColumn.DataPropertyName = "IsChecked";
            this.isCheckedDataGridViewCheckBoxColumn.HeaderText = "IsChecked";
            this.isCheckedDataGridViewCheckBoxColumn.Name = "isCheckedDataGridViewCheckBoxColumn";
            this.isCheckedDataGridViewCheckBoxColumn.Visible = false;
            // 
            // sendDateMDataGridViewTextBoxColumn
            // 
            this.sendDateMDataGridViewTextBoxColumn.DataPropertyName = "SendDateM";
            this.sendDateMDataGridViewTextBoxColumn.HeaderText = "SendDateM";
            this.sendDateMDataGridViewTextBoxColumn.Name = "sendDateMDataGridViewTextBoxColumn";
            this.sendDateMDataGridViewTextBoxColumn.Visible = false;
            // 
            // deliveryStDataGridViewTextBoxColumn
            // 
            this.deliveryStDataGridViewTextBoxColumn.DataPropertyName = "DeliverySt";
            this.deliveryStDataGridViewTextBoxColumn.HeaderText = "DeliverySt";
            this.deliveryStDataGridViewTextBoxColumn.Name = "deliveryStDataGridViewTextBoxColumn";
            this.deliveryStDataGridViewTextBoxColumn.Visible = false;
            // 
            // deliverySTShortDataGridViewTextBoxColumn
            // 
            this.deliverySTShortDataGridViewTextBoxColumn.DataPropertyName = "DeliverySTShort";
            this.deliverySTShortDataGridViewTextBoxColumn.HeaderText = "DeliverySTShort";
            this.deliverySTShortDataGridViewTextBoxColumn.Name = "deliverySTShortDataGridViewTextBoxColumn";
            this.deliverySTShortDataGridViewTextBoxColumn.ReadOnly = true;
            this.deliverySTShortDataGridViewTextBoxColumn.Visible = false;
            // 
            // deliveryRequestedDataGridViewCheckBoxColumn
            // 
            this.deliveryRequestedDataGridViewCheckBoxColumn.DataPropertyName = "DeliveryRequested";
            this.deliveryRequestedDataGridViewCheckBoxColumn.HeaderText = "DeliveryRequested";
            this.deliveryRequestedDataGridViewCheckBoxColumn.Name = "deliveryRequestedDataGridViewCheckBoxColumn";
            this.deliveryRequestedDataGridViewCheckBoxColumn.Visible = false;
            // 
            // refrencedIdsDataGridViewTextBoxColumn
            // 
            this.refrencedIdsDataGridViewTextBoxColumn.DataPropertyName = "RefrencedIds";
            this.refrencedIdsDataGridViewTextBoxColumn.HeaderText = "RefrencedIds";
            this.refrencedIdsDataGridViewTextBoxColumn.Name = "refrencedIdsDataGridViewTextBoxColumn";
            this.refrencedIdsDataGridViewTextBoxColumn.Visible = false;
            // 
            // senderNumberDataGridViewTextBoxColumn
            // 
            this.senderNumberDataGridViewTextBoxColumn.DataPropertyName = "SenderNumber";
            this.senderNumberDataGridViewTextBoxColumn.HeaderText = "SenderNumber";
            this.senderNumberDataGridViewTextBoxColumn.Name = "senderNumberDataGridViewTextBoxColumn";
            this.senderNumberDataGridViewTextBoxColumn.Visible = false;
            // 
            // refrenseAccountIdDataGridViewTextBoxColumn
            // 
            this.refrenseAccountIdDataGridViewTextBoxColumn.DataPropertyName = "RefrenseAccountId";
            this.refrenseAccountIdDataGridViewTextBoxColumn.HeaderText = "RefrenseAccountId";
            this.refrenseAccountIdDataGridViewTextBoxColumn.Name = "refrenseAccountIdDataGridViewTextBoxColumn";
            this.refrenseAccountIdDataGridViewTextBoxColumn.Visible = false;
            // 
            // refrenceGuidDataGridViewTextBoxColumn
            // 
            this.refrenceGuidDataGridViewTextBoxColumn.DataPropertyName = "RefrenceGuid";
            this.refrenceGuidDataGridViewTextBoxColumn.HeaderText = "RefrenceGuid";
            this.refrenceGuidDataGridViewTextBoxColumn.Name = "refrenceGuidDataGridViewTextBoxColumn";
            this.refrenceGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // iDDataGridViewTextBoxColumn
            // 
            this.iDDataGridViewTextBoxColumn.DataPropertyName = "ID";
            this.iDDataGridViewTextBoxColumn.HeaderText = "ID";
            this.iDDataGridViewTextBoxColumn.Name = "iDDataGridViewTextBoxColumn";
            this.iDDataGridViewTextBoxColumn.Visible = false;
            // 
            // dateMDataGridViewTextBoxColumn
            // 
            this.dateMDataGridViewTextBoxColumn.DataPropertyName = "DateM";
            this.dateMDataGridViewTextBoxColumn.HeaderText = "DateM";
            this.dateMDataGridViewTextBoxColumn.Name = "dateMDataGridViewTextBoxColumn";
            this.dateMDataGridViewTextBoxColumn.Visible = false;
            // 
            // dateSHDataGridViewTextBoxColumn
            // 
            this.dateSHDataGridViewTextBoxColumn.DataPropertyName = "DateSH";
            this.dateSHDataGridViewTextBoxColumn.HeaderText = "DateSH";
            this.dateSHDataGridViewTextBoxColumn.Name = "dateSHDataGridViewTextBoxColumn";
            this.dateSHDataGridViewTextBoxColumn.ReadOnly = true;
            this.dateSHDataGridViewTextBoxColumn.Visible = false;
            // 
            // customerIdDataGridViewTextBoxColumn
            // 
            this.customerIdDataGridViewTextBoxColumn.DataPropertyName = "CustomerId";
            this.customerIdDataGridViewTextBoxColumn.HeaderText = "CustomerId";
            this.customerIdDataGridViewTextBoxColumn.Name = "customerIdDataGridViewTextBoxColumn";
            this.customerIdDataGridViewTextBoxColumn.Visible = false;
            // 
            // customerNameDataGridViewTextBoxColumn
            // 
            this.customerNameDataGridViewTextBoxColumn.DataPropertyName = "CustomerName";
            this.customerNameDataGridViewTextBoxColumn.HeaderText = "CustomerName";
            this.customerNameDataGridViewTextBoxColumn.Name = "customerNameDataGridViewTextBoxColumn";
            this.customerNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.customerNameDataGridViewTextBoxColumn.Visible = false;
            // 
            // fixedMessageDataGridViewTextBoxColumn
            // 
            this.fixedMessageDataGridViewTextBoxColumn.DataPropertyName = "FixedMessage";
            this.fixedMessageDataGridViewTextBoxColumn.HeaderText = "FixedMessage";
            this.fixedMessageDataGridViewTextBoxColumn.Name = "fixedMessageDataGridViewTextBoxColumn";
            this.fixedMessageDataGridViewTextBoxColumn.ReadOnly = true;
            this.fixedMessageDataGridViewTextBoxColumn.Visible = false;
            // 
            // sTDataGridViewCheckBoxColumn
            // 
            this.sTDataGridViewCheckBoxColumn.DataPropertyName = "ST";
            this.sTDataGridViewCheckBoxColumn.HeaderText = "ST";
            this.sTDataGridViewCheckBoxColumn.Name = "sTDataGridViewCheckBoxColumn";
            this.sTDataGridViewCheckBoxColumn.Visible = false;
            // 
            // lblCounter
            // 
            this.lblCounter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCounter.BackColor = System.Drawing.Color.Transparent;
            this.lblCounter.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblCounter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(123)))), ((int)(((byte)(132)))));
            this.lblCounter.Location = new System.Drawing.Point(215, 531);
            this.lblCounter.Name = "lblCounter";
            this.lblCounter.Size = new System.Drawing.Size(562, 21);
            this.lblCounter.TabIndex = 182;
            this.lblCounter.Text = "---";
            // 
            // frmReportSentNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.lblCounter);
            this.Controls.Add(this.ucSearchBox1);
            this.Controls.Add(this.DGrid);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(698, 407);
            this.Name = "frmReportSentNew";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "گزارش پیامک های ارسال شده";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmReportSentNew_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmReportSentNew_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.ViewSMSSentBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            this.ResumeLayout(false);

        }

        internal System.Windows.Forms.BindingSource ViewSMSSentBindingSource;
        private FormCustom.UC.UcSearchBox ucSearchBox1;
        private System.Windows.Forms.DataGridView DGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeliveryStatusForDisplay;
        private System.Windows.Forms.DataGridViewTextBoxColumn numberDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sendDateShDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sendTimeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn refrencedIDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn messageDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewImageColumn imgDataGridViewImageColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isCheckedDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sendDateMDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deliveryStDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deliverySTShortDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn deliveryRequestedDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn refrencedIdsDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn senderNumberDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn refrenseAccountIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn refrenceGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn iDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateMDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateSHDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn customerIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn customerNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fixedMessageDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn sTDataGridViewCheckBoxColumn;
        internal System.Windows.Forms.Label lblCounter;
    }
}
