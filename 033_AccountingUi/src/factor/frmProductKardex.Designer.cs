namespace AccountingUi.Factor;

partial class frmProductKardex {
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

	#region Windows Form Designer generated code

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent() {
        this.components = new System.ComponentModel.Container();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
        FormCustom.Assistance.Formatters.FloatFormatter floatFormatter1 = new FormCustom.Assistance.Formatters.FloatFormatter();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
        FormCustom.Assistance.Formatters.FloatFormatter floatFormatter2 = new FormCustom.Assistance.Formatters.FloatFormatter();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
        FormCustom.Assistance.Formatters.FloatFormatter floatFormatter3 = new FormCustom.Assistance.Formatters.FloatFormatter();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
        FormCustom.Assistance.Formatters.FloatFormatter floatFormatter4 = new FormCustom.Assistance.Formatters.FloatFormatter();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
        FormCustom.Assistance.Formatters.FloatFormatter floatFormatter5 = new FormCustom.Assistance.Formatters.FloatFormatter();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProductKardex));
        this.KardexBindingSource = new System.Windows.Forms.BindingSource(this.components);
        this.DGrid = new System.Windows.Forms.DataGridView();
        this.id2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dateShDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.sellQuantityDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.backSellQuantityDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.remainQuantityDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.sellUnitPriceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.sellTotalPriceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.detailGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.orderGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.orderTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.productGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.v2GuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.v2QuantityDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.taxDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.avarezDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.discountDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dateMDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        ((System.ComponentModel.ISupportInitialize)(this.KardexBindingSource)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
        this.SuspendLayout();
        // 
        // KardexBindingSource
        // 
        this.KardexBindingSource.DataSource = typeof(PacketParser.BusinessLayer.Models.KardexLinkedOrder);
        this.KardexBindingSource.CurrentChanged += new System.EventHandler(this.KardexBindingSource_CurrentChanged);
        // 
        // DGrid
        // 
        this.DGrid.AllowUserToAddRows = false;
        this.DGrid.AllowUserToDeleteRows = false;
        this.DGrid.AllowUserToResizeRows = false;
        this.DGrid.AutoGenerateColumns = false;
        this.DGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
        dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
        dataGridViewCellStyle1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.DodgerBlue;
        dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.DGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id2DataGridViewTextBoxColumn,
            this.dateShDataGridViewTextBoxColumn,
            this.descriptionDataGridViewTextBoxColumn,
            this.sellQuantityDataGridViewTextBoxColumn,
            this.backSellQuantityDataGridViewTextBoxColumn,
            this.remainQuantityDataGridViewTextBoxColumn,
            this.sellUnitPriceDataGridViewTextBoxColumn,
            this.sellTotalPriceDataGridViewTextBoxColumn,
            this.detailGuidDataGridViewTextBoxColumn,
            this.orderGuidDataGridViewTextBoxColumn,
            this.orderTypeDataGridViewTextBoxColumn,
            this.productGuidDataGridViewTextBoxColumn,
            this.v2GuidDataGridViewTextBoxColumn,
            this.v2QuantityDataGridViewTextBoxColumn,
            this.taxDataGridViewTextBoxColumn,
            this.avarezDataGridViewTextBoxColumn,
            this.discountDataGridViewTextBoxColumn,
            this.dateMDataGridViewTextBoxColumn});
        this.DGrid.DataSource = this.KardexBindingSource;
        dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
        dataGridViewCellStyle2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.DodgerBlue;
        dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        this.DGrid.DefaultCellStyle = dataGridViewCellStyle2;
        this.DGrid.Dock = System.Windows.Forms.DockStyle.Fill;
        this.DGrid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
        this.DGrid.Location = new System.Drawing.Point(0, 0);
        this.DGrid.Name = "DGrid";
        this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
        dataGridViewCellStyle3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.DodgerBlue;
        dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.DGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        this.DGrid.RowHeadersVisible = false;
        this.DGrid.RowHeadersWidth = 62;
        dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
        dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.DodgerBlue;
        this.DGrid.RowsDefaultCellStyle = dataGridViewCellStyle4;
        this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.DGrid.Size = new System.Drawing.Size(784, 561);
        this.DGrid.TabIndex = 38;
        this.DGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.DGrid_CellFormatting);
        this.DGrid.DoubleClick += new System.EventHandler(this.DGrid_DoubleClick);
        this.DGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGrid_KeyDown);
        // 
        // id2DataGridViewTextBoxColumn
        // 
        this.id2DataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.id2DataGridViewTextBoxColumn.DataPropertyName = "Id2";
        this.id2DataGridViewTextBoxColumn.HeaderText = "[شماره]";
        this.id2DataGridViewTextBoxColumn.MinimumWidth = 8;
        this.id2DataGridViewTextBoxColumn.Name = "id2DataGridViewTextBoxColumn";
        this.id2DataGridViewTextBoxColumn.Width = 109;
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
        // descriptionDataGridViewTextBoxColumn
        // 
        this.descriptionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
        this.descriptionDataGridViewTextBoxColumn.HeaderText = "[شرح]";
        this.descriptionDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
        // 
        // sellQuantityDataGridViewTextBoxColumn
        // 
        this.sellQuantityDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.sellQuantityDataGridViewTextBoxColumn.DataPropertyName = "SellQuantity";
        dataGridViewCellStyle5.Format = "d";
        dataGridViewCellStyle5.FormatProvider = floatFormatter1;
        this.sellQuantityDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle5;
        this.sellQuantityDataGridViewTextBoxColumn.HeaderText = "[مقدار فروش]";
        this.sellQuantityDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.sellQuantityDataGridViewTextBoxColumn.Name = "sellQuantityDataGridViewTextBoxColumn";
        this.sellQuantityDataGridViewTextBoxColumn.Width = 160;
        // 
        // backSellQuantityDataGridViewTextBoxColumn
        // 
        this.backSellQuantityDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.backSellQuantityDataGridViewTextBoxColumn.DataPropertyName = "BackSellQuantity";
        dataGridViewCellStyle6.Format = "d";
        dataGridViewCellStyle6.FormatProvider = floatFormatter2;
        this.backSellQuantityDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle6;
        this.backSellQuantityDataGridViewTextBoxColumn.HeaderText = "[مقدار مرجوع شده]";
        this.backSellQuantityDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.backSellQuantityDataGridViewTextBoxColumn.Name = "backSellQuantityDataGridViewTextBoxColumn";
        this.backSellQuantityDataGridViewTextBoxColumn.Width = 196;
        // 
        // remainQuantityDataGridViewTextBoxColumn
        // 
        this.remainQuantityDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.remainQuantityDataGridViewTextBoxColumn.DataPropertyName = "RemainQuantity";
        dataGridViewCellStyle7.Format = "d";
        dataGridViewCellStyle7.FormatProvider = floatFormatter3;
        this.remainQuantityDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle7;
        this.remainQuantityDataGridViewTextBoxColumn.HeaderText = "[مقدار قابل مرجوع]";
        this.remainQuantityDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.remainQuantityDataGridViewTextBoxColumn.Name = "remainQuantityDataGridViewTextBoxColumn";
        this.remainQuantityDataGridViewTextBoxColumn.Width = 197;
        // 
        // sellUnitPriceDataGridViewTextBoxColumn
        // 
        this.sellUnitPriceDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.sellUnitPriceDataGridViewTextBoxColumn.DataPropertyName = "SellUnitPrice";
        dataGridViewCellStyle8.Format = "d";
        dataGridViewCellStyle8.FormatProvider = floatFormatter4;
        this.sellUnitPriceDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle8;
        this.sellUnitPriceDataGridViewTextBoxColumn.HeaderText = "[مبلغ واحد]";
        this.sellUnitPriceDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.sellUnitPriceDataGridViewTextBoxColumn.Name = "sellUnitPriceDataGridViewTextBoxColumn";
        this.sellUnitPriceDataGridViewTextBoxColumn.Width = 138;
        // 
        // sellTotalPriceDataGridViewTextBoxColumn
        // 
        this.sellTotalPriceDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.sellTotalPriceDataGridViewTextBoxColumn.DataPropertyName = "SellTotalPrice";
        dataGridViewCellStyle9.Format = "d";
        dataGridViewCellStyle9.FormatProvider = floatFormatter5;
        this.sellTotalPriceDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle9;
        this.sellTotalPriceDataGridViewTextBoxColumn.HeaderText = "[مبلغ کل]";
        this.sellTotalPriceDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.sellTotalPriceDataGridViewTextBoxColumn.Name = "sellTotalPriceDataGridViewTextBoxColumn";
        this.sellTotalPriceDataGridViewTextBoxColumn.Width = 124;
        // 
        // detailGuidDataGridViewTextBoxColumn
        // 
        this.detailGuidDataGridViewTextBoxColumn.DataPropertyName = "DetailGuid";
        this.detailGuidDataGridViewTextBoxColumn.HeaderText = "DetailGuid";
        this.detailGuidDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.detailGuidDataGridViewTextBoxColumn.Name = "detailGuidDataGridViewTextBoxColumn";
        this.detailGuidDataGridViewTextBoxColumn.Visible = false;
        this.detailGuidDataGridViewTextBoxColumn.Width = 150;
        // 
        // orderGuidDataGridViewTextBoxColumn
        // 
        this.orderGuidDataGridViewTextBoxColumn.DataPropertyName = "OrderGuid";
        this.orderGuidDataGridViewTextBoxColumn.HeaderText = "OrderGuid";
        this.orderGuidDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.orderGuidDataGridViewTextBoxColumn.Name = "orderGuidDataGridViewTextBoxColumn";
        this.orderGuidDataGridViewTextBoxColumn.Visible = false;
        this.orderGuidDataGridViewTextBoxColumn.Width = 150;
        // 
        // orderTypeDataGridViewTextBoxColumn
        // 
        this.orderTypeDataGridViewTextBoxColumn.DataPropertyName = "OrderType";
        this.orderTypeDataGridViewTextBoxColumn.HeaderText = "OrderType";
        this.orderTypeDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.orderTypeDataGridViewTextBoxColumn.Name = "orderTypeDataGridViewTextBoxColumn";
        this.orderTypeDataGridViewTextBoxColumn.Visible = false;
        this.orderTypeDataGridViewTextBoxColumn.Width = 150;
        // 
        // productGuidDataGridViewTextBoxColumn
        // 
        this.productGuidDataGridViewTextBoxColumn.DataPropertyName = "ProductGuid";
        this.productGuidDataGridViewTextBoxColumn.HeaderText = "ProductGuid";
        this.productGuidDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.productGuidDataGridViewTextBoxColumn.Name = "productGuidDataGridViewTextBoxColumn";
        this.productGuidDataGridViewTextBoxColumn.Visible = false;
        this.productGuidDataGridViewTextBoxColumn.Width = 150;
        // 
        // v2GuidDataGridViewTextBoxColumn
        // 
        this.v2GuidDataGridViewTextBoxColumn.DataPropertyName = "V2Guid";
        this.v2GuidDataGridViewTextBoxColumn.HeaderText = "V2Guid";
        this.v2GuidDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.v2GuidDataGridViewTextBoxColumn.Name = "v2GuidDataGridViewTextBoxColumn";
        this.v2GuidDataGridViewTextBoxColumn.Visible = false;
        this.v2GuidDataGridViewTextBoxColumn.Width = 150;
        // 
        // v2QuantityDataGridViewTextBoxColumn
        // 
        this.v2QuantityDataGridViewTextBoxColumn.DataPropertyName = "V2Quantity";
        this.v2QuantityDataGridViewTextBoxColumn.HeaderText = "V2Quantity";
        this.v2QuantityDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.v2QuantityDataGridViewTextBoxColumn.Name = "v2QuantityDataGridViewTextBoxColumn";
        this.v2QuantityDataGridViewTextBoxColumn.Visible = false;
        this.v2QuantityDataGridViewTextBoxColumn.Width = 150;
        // 
        // taxDataGridViewTextBoxColumn
        // 
        this.taxDataGridViewTextBoxColumn.DataPropertyName = "Tax";
        this.taxDataGridViewTextBoxColumn.HeaderText = "Tax";
        this.taxDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.taxDataGridViewTextBoxColumn.Name = "taxDataGridViewTextBoxColumn";
        this.taxDataGridViewTextBoxColumn.Visible = false;
        this.taxDataGridViewTextBoxColumn.Width = 150;
        // 
        // avarezDataGridViewTextBoxColumn
        // 
        this.avarezDataGridViewTextBoxColumn.DataPropertyName = "Avarez";
        this.avarezDataGridViewTextBoxColumn.HeaderText = "Avarez";
        this.avarezDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.avarezDataGridViewTextBoxColumn.Name = "avarezDataGridViewTextBoxColumn";
        this.avarezDataGridViewTextBoxColumn.Visible = false;
        this.avarezDataGridViewTextBoxColumn.Width = 150;
        // 
        // discountDataGridViewTextBoxColumn
        // 
        this.discountDataGridViewTextBoxColumn.DataPropertyName = "Discount";
        this.discountDataGridViewTextBoxColumn.HeaderText = "Discount";
        this.discountDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.discountDataGridViewTextBoxColumn.Name = "discountDataGridViewTextBoxColumn";
        this.discountDataGridViewTextBoxColumn.Visible = false;
        this.discountDataGridViewTextBoxColumn.Width = 150;
        // 
        // dateMDataGridViewTextBoxColumn
        // 
        this.dateMDataGridViewTextBoxColumn.DataPropertyName = "DateM";
        this.dateMDataGridViewTextBoxColumn.HeaderText = "DateM";
        this.dateMDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.dateMDataGridViewTextBoxColumn.Name = "dateMDataGridViewTextBoxColumn";
        this.dateMDataGridViewTextBoxColumn.Visible = false;
        this.dateMDataGridViewTextBoxColumn.Width = 150;
        // 
        // frmProductKardex
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 30F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(784, 561);
        this.Controls.Add(this.DGrid);
        this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.KeyPreview = true;
        this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmProductKardex";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "[گردش فروش کالا]";
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmProductKardex_FormClosed);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmProductKardex_KeyDown);
        ((System.ComponentModel.ISupportInitialize)(this.KardexBindingSource)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
        this.ResumeLayout(false);

	}

	#endregion

	private System.Windows.Forms.BindingSource KardexBindingSource;
	private System.Windows.Forms.DataGridView DGrid;
	private System.Windows.Forms.DataGridViewTextBoxColumn id2DataGridViewTextBoxColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn dateShDataGridViewTextBoxColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn sellQuantityDataGridViewTextBoxColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn backSellQuantityDataGridViewTextBoxColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn remainQuantityDataGridViewTextBoxColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn sellUnitPriceDataGridViewTextBoxColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn sellTotalPriceDataGridViewTextBoxColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn detailGuidDataGridViewTextBoxColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn orderGuidDataGridViewTextBoxColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn orderTypeDataGridViewTextBoxColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn productGuidDataGridViewTextBoxColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn v2GuidDataGridViewTextBoxColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn v2QuantityDataGridViewTextBoxColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn taxDataGridViewTextBoxColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn avarezDataGridViewTextBoxColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn discountDataGridViewTextBoxColumn;
	private System.Windows.Forms.DataGridViewTextBoxColumn dateMDataGridViewTextBoxColumn;
}
