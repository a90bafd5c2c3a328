namespace AccountingUi.Check.Check;

partial class frmChequeMOperation
{
    private System.ComponentModel.IContainer components;
    protected System.Windows.Forms.DataGridView DGrid;
    private System.Windows.Forms.BindingSource ChequeBindingSource;
    internal System.Windows.Forms.Button btnInsertOperation;
    internal System.Windows.Forms.Button btnDeleteOperation;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label lblTafsilName;
    private System.Windows.Forms.Label lblPrice;
    private System.Windows.Forms.Label lblNumber;
    private System.Windows.Forms.DataGridViewTextBoxColumn ordinalDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn dateShDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn cashierNameDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn sanadNODataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn oldStateStrDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn newStateStrDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn guidChequeDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn priceDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn tafsilNameDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn numberDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn dateMDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn cashierGuidDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn oldStateDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn newStateDataGridViewTextBoxColumn;

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.DGrid = new System.Windows.Forms.DataGridView();
        this.ChequeBindingSource = new System.Windows.Forms.BindingSource(this.components);
        this.btnInsertOperation = new System.Windows.Forms.Button();
        this.btnDeleteOperation = new System.Windows.Forms.Button();
        this.panel1 = new System.Windows.Forms.Panel();
        this.lblTafsilName = new System.Windows.Forms.Label();
        this.lblPrice = new System.Windows.Forms.Label();
        this.lblNumber = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.label1 = new System.Windows.Forms.Label();
        this.ordinalDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dateShDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.cashierNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.sanadNODataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.oldStateStrDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.newStateStrDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.guidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.guidChequeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.priceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.tafsilNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.numberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dateMDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.cashierGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.oldStateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.newStateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.ChequeBindingSource)).BeginInit();
        this.panel1.SuspendLayout();
        this.SuspendLayout();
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
        this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.ordinalDataGridViewTextBoxColumn,
        this.dateShDataGridViewTextBoxColumn,
        this.cashierNameDataGridViewTextBoxColumn,
        this.sanadNODataGridViewTextBoxColumn,
        this.oldStateStrDataGridViewTextBoxColumn,
        this.newStateStrDataGridViewTextBoxColumn,
        this.guidDataGridViewTextBoxColumn,
        this.guidChequeDataGridViewTextBoxColumn,
        this.priceDataGridViewTextBoxColumn,
        this.tafsilNameDataGridViewTextBoxColumn,
        this.numberDataGridViewTextBoxColumn,
        this.dateMDataGridViewTextBoxColumn,
        this.cashierGuidDataGridViewTextBoxColumn,
        this.oldStateDataGridViewTextBoxColumn,
        this.newStateDataGridViewTextBoxColumn});
        this.DGrid.DataSource = this.ChequeBindingSource;
        this.DGrid.Location = new System.Drawing.Point(6, 88);
        this.DGrid.Name = "DGrid";
        this.DGrid.ReadOnly = true;
        this.DGrid.RowHeadersVisible = false;
        this.DGrid.RowHeadersWidth = 62;
        this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.DGrid.Size = new System.Drawing.Size(513, 417);
        this.DGrid.TabIndex = 19;
        this.DGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.DGrid_MouseDoubleClick);
        // 
        // ChequeBindingSource
        // 
        this.ChequeBindingSource.DataSource = typeof(EntityCache.Business.Accounting.Cheque.ChequeMOperationReportBusiness);
        this.ChequeBindingSource.CurrentChanged += new System.EventHandler(this.ChequeBindingSource_CurrentChanged);
        // 
        // btnInsertOperation
        // 
        this.btnInsertOperation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.btnInsertOperation.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.btnInsertOperation.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.btnInsertOperation.Location = new System.Drawing.Point(304, 511);
        this.btnInsertOperation.Name = "btnInsertOperation";
        this.btnInsertOperation.Size = new System.Drawing.Size(215, 31);
        this.btnInsertOperation.TabIndex = 26;
        this.btnInsertOperation.TabStop = false;
        this.btnInsertOperation.Text = "[افزودن عملیات جدید (F5)]";
        this.btnInsertOperation.UseVisualStyleBackColor = true;
        this.btnInsertOperation.Click += new System.EventHandler(this.btnInsertOperation_Click);
        // 
        // btnDeleteOperation
        // 
        this.btnDeleteOperation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.btnDeleteOperation.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.btnDeleteOperation.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.btnDeleteOperation.Location = new System.Drawing.Point(6, 511);
        this.btnDeleteOperation.Name = "btnDeleteOperation";
        this.btnDeleteOperation.Size = new System.Drawing.Size(215, 31);
        this.btnDeleteOperation.TabIndex = 27;
        this.btnDeleteOperation.TabStop = false;
        this.btnDeleteOperation.Text = "[حذف عملیات جاری از گردش چک]";
        this.btnDeleteOperation.UseVisualStyleBackColor = true;
        this.btnDeleteOperation.Click += new System.EventHandler(this.btnDeleteOperation_Click);
        // 
        // panel1
        // 
        this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.panel1.Controls.Add(this.lblTafsilName);
        this.panel1.Controls.Add(this.lblPrice);
        this.panel1.Controls.Add(this.lblNumber);
        this.panel1.Controls.Add(this.label2);
        this.panel1.Controls.Add(this.label3);
        this.panel1.Controls.Add(this.label1);
        this.panel1.Location = new System.Drawing.Point(6, 4);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(513, 78);
        this.panel1.TabIndex = 28;
        // 
        // lblTafsilName
        // 
        this.lblTafsilName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.lblTafsilName.Location = new System.Drawing.Point(6, 45);
        this.lblTafsilName.Name = "lblTafsilName";
        this.lblTafsilName.Size = new System.Drawing.Size(422, 20);
        this.lblTafsilName.TabIndex = 2;
        this.lblTafsilName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // lblPrice
        // 
        this.lblPrice.Location = new System.Drawing.Point(6, 15);
        this.lblPrice.Name = "lblPrice";
        this.lblPrice.Size = new System.Drawing.Size(213, 20);
        this.lblPrice.TabIndex = 2;
        this.lblPrice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // lblNumber
        // 
        this.lblNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.lblNumber.Location = new System.Drawing.Point(269, 15);
        this.lblNumber.Name = "lblNumber";
        this.lblNumber.Size = new System.Drawing.Size(159, 20);
        this.lblNumber.TabIndex = 1;
        this.lblNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(220, 15);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(67, 30);
        this.label2.TabIndex = 0;
        this.label2.Text = "[مبلغ:]";
        // 
        // label3
        // 
        this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(429, 45);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(121, 30);
        this.label3.TabIndex = 0;
        this.label3.Text = "[طرف حساب:]";
        // 
        // label1
        // 
        this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(434, 15);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(111, 30);
        this.label1.TabIndex = 0;
        this.label1.Text = "[شماره چک:]";
        // 
        // ordinalDataGridViewTextBoxColumn
        // 
        this.ordinalDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.ordinalDataGridViewTextBoxColumn.DataPropertyName = "Ordinal";
        this.ordinalDataGridViewTextBoxColumn.HeaderText = "[ردیف]";
        this.ordinalDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.ordinalDataGridViewTextBoxColumn.Name = "ordinalDataGridViewTextBoxColumn";
        this.ordinalDataGridViewTextBoxColumn.ReadOnly = true;
        this.ordinalDataGridViewTextBoxColumn.Width = 106;
        // 
        // dateShDataGridViewTextBoxColumn
        // 
        this.dateShDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.dateShDataGridViewTextBoxColumn.DataPropertyName = "DateSh";
        this.dateShDataGridViewTextBoxColumn.HeaderText = "[تاریخ]";
        this.dateShDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.dateShDataGridViewTextBoxColumn.Name = "dateShDataGridViewTextBoxColumn";
        this.dateShDataGridViewTextBoxColumn.ReadOnly = true;
        this.dateShDataGridViewTextBoxColumn.Width = 103;
        // 
        // cashierNameDataGridViewTextBoxColumn
        // 
        this.cashierNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        this.cashierNameDataGridViewTextBoxColumn.DataPropertyName = "CashierName";
        this.cashierNameDataGridViewTextBoxColumn.HeaderText = "[کاربر]";
        this.cashierNameDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.cashierNameDataGridViewTextBoxColumn.Name = "cashierNameDataGridViewTextBoxColumn";
        this.cashierNameDataGridViewTextBoxColumn.ReadOnly = true;
        // 
        // sanadNODataGridViewTextBoxColumn
        // 
        this.sanadNODataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.sanadNODataGridViewTextBoxColumn.DataPropertyName = "SanadNO";
        this.sanadNODataGridViewTextBoxColumn.HeaderText = "[ش سند]";
        this.sanadNODataGridViewTextBoxColumn.MinimumWidth = 8;
        this.sanadNODataGridViewTextBoxColumn.Name = "sanadNODataGridViewTextBoxColumn";
        this.sanadNODataGridViewTextBoxColumn.ReadOnly = true;
        this.sanadNODataGridViewTextBoxColumn.Width = 124;
        // 
        // oldStateStrDataGridViewTextBoxColumn
        // 
        this.oldStateStrDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.oldStateStrDataGridViewTextBoxColumn.DataPropertyName = "OldStateStr";
        this.oldStateStrDataGridViewTextBoxColumn.HeaderText = "[از وضعیت]";
        this.oldStateStrDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.oldStateStrDataGridViewTextBoxColumn.Name = "oldStateStrDataGridViewTextBoxColumn";
        this.oldStateStrDataGridViewTextBoxColumn.ReadOnly = true;
        this.oldStateStrDataGridViewTextBoxColumn.Width = 140;
        // 
        // newStateStrDataGridViewTextBoxColumn
        // 
        this.newStateStrDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.newStateStrDataGridViewTextBoxColumn.DataPropertyName = "NewStateStr";
        this.newStateStrDataGridViewTextBoxColumn.HeaderText = "[به وضعیت]";
        this.newStateStrDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.newStateStrDataGridViewTextBoxColumn.Name = "newStateStrDataGridViewTextBoxColumn";
        this.newStateStrDataGridViewTextBoxColumn.ReadOnly = true;
        this.newStateStrDataGridViewTextBoxColumn.Width = 142;
        // 
        // guidDataGridViewTextBoxColumn
        // 
        this.guidDataGridViewTextBoxColumn.DataPropertyName = "Guid";
        this.guidDataGridViewTextBoxColumn.HeaderText = "Guid";
        this.guidDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.guidDataGridViewTextBoxColumn.Name = "guidDataGridViewTextBoxColumn";
        this.guidDataGridViewTextBoxColumn.ReadOnly = true;
        this.guidDataGridViewTextBoxColumn.Visible = false;
        this.guidDataGridViewTextBoxColumn.Width = 150;
        // 
        // guidChequeDataGridViewTextBoxColumn
        // 
        this.guidChequeDataGridViewTextBoxColumn.DataPropertyName = "GuidCheque";
        this.guidChequeDataGridViewTextBoxColumn.HeaderText = "GuidCheque";
        this.guidChequeDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.guidChequeDataGridViewTextBoxColumn.Name = "guidChequeDataGridViewTextBoxColumn";
        this.guidChequeDataGridViewTextBoxColumn.ReadOnly = true;
        this.guidChequeDataGridViewTextBoxColumn.Visible = false;
        this.guidChequeDataGridViewTextBoxColumn.Width = 150;
        // 
        // priceDataGridViewTextBoxColumn
        // 
        this.priceDataGridViewTextBoxColumn.DataPropertyName = "Price";
        this.priceDataGridViewTextBoxColumn.HeaderText = "Price";
        this.priceDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.priceDataGridViewTextBoxColumn.Name = "priceDataGridViewTextBoxColumn";
        this.priceDataGridViewTextBoxColumn.ReadOnly = true;
        this.priceDataGridViewTextBoxColumn.Visible = false;
        this.priceDataGridViewTextBoxColumn.Width = 150;
        // 
        // tafsilNameDataGridViewTextBoxColumn
        // 
        this.tafsilNameDataGridViewTextBoxColumn.DataPropertyName = "TafsilName";
        this.tafsilNameDataGridViewTextBoxColumn.HeaderText = "TafsilName";
        this.tafsilNameDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.tafsilNameDataGridViewTextBoxColumn.Name = "tafsilNameDataGridViewTextBoxColumn";
        this.tafsilNameDataGridViewTextBoxColumn.ReadOnly = true;
        this.tafsilNameDataGridViewTextBoxColumn.Visible = false;
        this.tafsilNameDataGridViewTextBoxColumn.Width = 150;
        // 
        // numberDataGridViewTextBoxColumn
        // 
        this.numberDataGridViewTextBoxColumn.DataPropertyName = "Number";
        this.numberDataGridViewTextBoxColumn.HeaderText = "Number";
        this.numberDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.numberDataGridViewTextBoxColumn.Name = "numberDataGridViewTextBoxColumn";
        this.numberDataGridViewTextBoxColumn.ReadOnly = true;
        this.numberDataGridViewTextBoxColumn.Visible = false;
        this.numberDataGridViewTextBoxColumn.Width = 150;
        // 
        // dateMDataGridViewTextBoxColumn
        // 
        this.dateMDataGridViewTextBoxColumn.DataPropertyName = "DateM";
        this.dateMDataGridViewTextBoxColumn.HeaderText = "DateM";
        this.dateMDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.dateMDataGridViewTextBoxColumn.Name = "dateMDataGridViewTextBoxColumn";
        this.dateMDataGridViewTextBoxColumn.ReadOnly = true;
        this.dateMDataGridViewTextBoxColumn.Visible = false;
        this.dateMDataGridViewTextBoxColumn.Width = 150;
        // 
        // cashierGuidDataGridViewTextBoxColumn
        // 
        this.cashierGuidDataGridViewTextBoxColumn.DataPropertyName = "CashierGuid";
        this.cashierGuidDataGridViewTextBoxColumn.HeaderText = "CashierGuid";
        this.cashierGuidDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.cashierGuidDataGridViewTextBoxColumn.Name = "cashierGuidDataGridViewTextBoxColumn";
        this.cashierGuidDataGridViewTextBoxColumn.ReadOnly = true;
        this.cashierGuidDataGridViewTextBoxColumn.Visible = false;
        this.cashierGuidDataGridViewTextBoxColumn.Width = 150;
        // 
        // oldStateDataGridViewTextBoxColumn
        // 
        this.oldStateDataGridViewTextBoxColumn.DataPropertyName = "OldState";
        this.oldStateDataGridViewTextBoxColumn.HeaderText = "OldState";
        this.oldStateDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.oldStateDataGridViewTextBoxColumn.Name = "oldStateDataGridViewTextBoxColumn";
        this.oldStateDataGridViewTextBoxColumn.ReadOnly = true;
        this.oldStateDataGridViewTextBoxColumn.Visible = false;
        this.oldStateDataGridViewTextBoxColumn.Width = 150;
        // 
        // newStateDataGridViewTextBoxColumn
        // 
        this.newStateDataGridViewTextBoxColumn.DataPropertyName = "NewState";
        this.newStateDataGridViewTextBoxColumn.HeaderText = "NewState";
        this.newStateDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.newStateDataGridViewTextBoxColumn.Name = "newStateDataGridViewTextBoxColumn";
        this.newStateDataGridViewTextBoxColumn.ReadOnly = true;
        this.newStateDataGridViewTextBoxColumn.Visible = false;
        this.newStateDataGridViewTextBoxColumn.Width = 150;
        // 
        // frmChequeMOperation
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 30F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(525, 546);
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.btnDeleteOperation);
        this.Controls.Add(this.btnInsertOperation);
        this.Controls.Add(this.DGrid);
        this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.KeyPreview = true;
        this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmChequeMOperation";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmChequeMOperation_FormClosed);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmChequeMOperation_KeyDown);
        ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.ChequeBindingSource)).EndInit();
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        this.ResumeLayout(false);
    }
}
