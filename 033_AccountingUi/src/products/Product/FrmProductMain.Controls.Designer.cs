namespace AccountingUi.Products.Product
{
    public partial class FrmProductMain : FormCustom.AccountingBaseForm
    {
        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            FormCustom.Assistance.Formatters.FloatFormatter floatFormatter1 = new FormCustom.Assistance.Formatters.FloatFormatter();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmProductMain));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            cmbstring = new System.Windows.Forms.ComboBox();
            cmbfield = new System.Windows.Forms.ComboBox();
            txtsearch = new System.Windows.Forms.TextBox();
            DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            DG_Guid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgKind = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DgServerStatusIcon = new System.Windows.Forms.DataGridViewImageColumn();
            DGCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DgColumn_PrdRemAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            VahedName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DgGroupName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGSell1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGsell2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DgColumn_OrderedQuantity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            CMA = new System.Windows.Forms.ContextMenuStrip(components);
            CMASend2Sell_1 = new System.Windows.Forms.ToolStripMenuItem();
            CMASend2SellQT = new System.Windows.Forms.ToolStripMenuItem();
            CMASend2Buy = new System.Windows.Forms.ToolStripMenuItem();
            mnuSendToPreBuy = new System.Windows.Forms.ToolStripMenuItem();
            ToolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            CMGroup_Change = new System.Windows.Forms.ToolStripMenuItem();
            CMAutoSell = new System.Windows.Forms.ToolStripMenuItem();
            CMAutoSell_True = new System.Windows.Forms.ToolStripMenuItem();
            CMAutoSell_False = new System.Windows.Forms.ToolStripMenuItem();
            CM_TS = new System.Windows.Forms.ToolStripMenuItem();
            CM_T1 = new System.Windows.Forms.ToolStripMenuItem();
            CM_T2 = new System.Windows.Forms.ToolStripMenuItem();
            CM_T3 = new System.Windows.Forms.ToolStripMenuItem();
            CM_T4 = new System.Windows.Forms.ToolStripMenuItem();
            CM_T5 = new System.Windows.Forms.ToolStripMenuItem();
            CM_T6 = new System.Windows.Forms.ToolStripMenuItem();
            CM_T7 = new System.Windows.Forms.ToolStripMenuItem();
            CM_T8 = new System.Windows.Forms.ToolStripMenuItem();
            CM_TS_Change = new System.Windows.Forms.ToolStripMenuItem();
            CM_T1_Change = new System.Windows.Forms.ToolStripMenuItem();
            CM_T2_Change = new System.Windows.Forms.ToolStripMenuItem();
            CM_T3_Change = new System.Windows.Forms.ToolStripMenuItem();
            CM_T4_Change = new System.Windows.Forms.ToolStripMenuItem();
            CM_T5_Change = new System.Windows.Forms.ToolStripMenuItem();
            CM_T6_Change = new System.Windows.Forms.ToolStripMenuItem();
            CM_T7_Change = new System.Windows.Forms.ToolStripMenuItem();
            CM_T8_Change = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            mnuProductLog = new System.Windows.Forms.ToolStripMenuItem();
            mnuProductPriceUpdate = new System.Windows.Forms.ToolStripMenuItem();
            productCompactBusinessBindingSource = new System.Windows.Forms.BindingSource(components);
            GroupBox1 = new System.Windows.Forms.GroupBox();
            picSearch = new System.Windows.Forms.PictureBox();
            BTNSelect = new DevComponents.DotNetBar.ButtonX();
            LBLST = new System.Windows.Forms.Label();
            Label1 = new System.Windows.Forms.Label();
            btnSendToScale = new DevComponents.DotNetBar.ButtonX();
            BTNPrint = new DevComponents.DotNetBar.ButtonX();
            BTNUpdate = new DevComponents.DotNetBar.ButtonX();
            BTNInsert = new DevComponents.DotNetBar.ButtonX();
            BTNDelete = new DevComponents.DotNetBar.ButtonX();
            Status_products = new System.Windows.Forms.StatusStrip();
            status_product_insert = new System.Windows.Forms.ToolStripStatusLabel();
            statuse_product_edit = new System.Windows.Forms.ToolStripStatusLabel();
            statuse_product_delete = new System.Windows.Forms.ToolStripStatusLabel();
            statuse_product_close = new System.Windows.Forms.ToolStripStatusLabel();
            ToolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            ToolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            ToolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            BTNBUY = new System.Windows.Forms.ToolStripStatusLabel();
            BTNSell = new System.Windows.Forms.ToolStripStatusLabel();
            Label2 = new System.Windows.Forms.Label();
            LBLCount = new System.Windows.Forms.Label();
            DGGroup = new DevComponents.DotNetBar.Controls.DataGridViewX();
            DGGroup_Guid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGGroup_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            CMGroup = new System.Windows.Forms.ContextMenuStrip(components);
            cmGRP_New = new System.Windows.Forms.ToolStripMenuItem();
            cmGRP_Edit = new System.Windows.Forms.ToolStripMenuItem();
            cmGRP_Delete = new System.Windows.Forms.ToolStripMenuItem();
            ProductGroupBindingSource = new System.Windows.Forms.BindingSource(components);
            Timer1 = new System.Windows.Forms.Timer(components);
            LBLLastBuy = new System.Windows.Forms.Label();
            PNLReport = new System.Windows.Forms.Panel();
            LBLLastBuy_AVG = new System.Windows.Forms.Label();
            MenuStrip1 = new System.Windows.Forms.MenuStrip();
            دریافتوارسالدادههاToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            CMExelKhoroj = new System.Windows.Forms.ToolStripMenuItem();
            CMExcel_Add = new System.Windows.Forms.ToolStripMenuItem();
            tsmItemsPrice = new System.Windows.Forms.ToolStripMenuItem();
            CMPrice_Auto = new System.Windows.Forms.ToolStripMenuItem();
            CMPrice_Auto__New = new System.Windows.Forms.ToolStripMenuItem();
            ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            CMPrice_Increase = new System.Windows.Forms.ToolStripMenuItem();
            ToolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            CMRowDiscount = new System.Windows.Forms.ToolStripMenuItem();
            mnuChangeTaxPercent = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            تغییردستهایقیمتفروشبراساسنرخارزToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            tsmItemCodings = new System.Windows.Forms.ToolStripMenuItem();
            CMCode_RenewAll = new System.Windows.Forms.ToolStripMenuItem();
            CMCode_Recod_NoCode = new System.Windows.Forms.ToolStripMenuItem();
            CMTeck = new System.Windows.Forms.ToolStripMenuItem();
            ایجادکاتالوگمحصولاتToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            mnuSelectedList = new System.Windows.Forms.ToolStripMenuItem();
            LBLDesc = new System.Windows.Forms.Label();
            Label4 = new System.Windows.Forms.Label();
            Label3 = new System.Windows.Forms.Label();
            LBLCount_GRP = new System.Windows.Forms.Label();
            LBLLastSell = new System.Windows.Forms.Label();
            PNLSum = new System.Windows.Forms.Panel();
            LBLRows = new System.Windows.Forms.Label();
            LBLSumPrice = new System.Windows.Forms.Label();
            LBLSumQT = new System.Windows.Forms.Label();
            PIC = new System.Windows.Forms.PictureBox();
            PNLKarde = new System.Windows.Forms.Panel();
            DGDepot = new DevComponents.DotNetBar.Controls.DataGridViewX();
            nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGDepot_AnbarGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            amountDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            minDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            prdGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            prdAnbarRelationBusinessBindingSource = new System.Windows.Forms.BindingSource(components);
            LBLV2 = new System.Windows.Forms.Label();
            PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            pnlContent = new System.Windows.Forms.FlowLayoutPanel();
            PNLTax = new System.Windows.Forms.Panel();
            LBLTaxCode = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            LBLTaxName = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            LBLTaxPercent = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            LLCardex = new System.Windows.Forms.LinkLabel();
            LBLTECK = new System.Windows.Forms.Label();
            LBLGroup = new System.Windows.Forms.Label();
            contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
            UcprD_Grid_QT1 = new AccountingUi.Products.Product.UC.UCPRD_Grid_QT();
            ((System.ComponentModel.ISupportInitialize)DGrid).BeginInit();
            CMA.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)productCompactBusinessBindingSource).BeginInit();
            GroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picSearch).BeginInit();
            Status_products.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)DGGroup).BeginInit();
            CMGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ProductGroupBindingSource).BeginInit();
            PNLReport.SuspendLayout();
            MenuStrip1.SuspendLayout();
            PNLSum.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)PIC).BeginInit();
            PNLKarde.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)DGDepot).BeginInit();
            ((System.ComponentModel.ISupportInitialize)prdAnbarRelationBusinessBindingSource).BeginInit();
            ((System.Windows.Forms.Control)PanelEx1).SuspendLayout();
            PNLTax.SuspendLayout();
            SuspendLayout();
            // 
            // cmbstring
            // 
            cmbstring.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmbstring.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbstring.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmbstring.FormattingEnabled = true;
            cmbstring.Location = new System.Drawing.Point(663, 16);
            cmbstring.Margin = new System.Windows.Forms.Padding(4);
            cmbstring.Name = "cmbstring";
            cmbstring.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            cmbstring.Size = new System.Drawing.Size(69, 21);
            cmbstring.TabIndex = 1;
            cmbstring.SelectedIndexChanged += new System.EventHandler(cmbstring_SelectedIndexChanged);
            cmbstring.Enter += new System.EventHandler(Cmb_Enter);
            cmbstring.GotFocus += new System.EventHandler(cmbstring_GotFocus);
            cmbstring.KeyDown += new System.Windows.Forms.KeyEventHandler(cmbstring_KeyDown);
            cmbstring.Leave += new System.EventHandler(Cmb_Leave);
            cmbstring.LostFocus += new System.EventHandler(cmbstring_LostFocus);
            // 
            // cmbfield
            // 
            cmbfield.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmbfield.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbfield.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmbfield.FormattingEnabled = true;
            cmbfield.Location = new System.Drawing.Point(572, 16);
            cmbfield.Margin = new System.Windows.Forms.Padding(4);
            cmbfield.Name = "cmbfield";
            cmbfield.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            cmbfield.Size = new System.Drawing.Size(91, 21);
            cmbfield.TabIndex = 2;
            cmbfield.SelectedIndexChanged += new System.EventHandler(cmbfield_SelectedIndexChanged);
            cmbfield.Enter += new System.EventHandler(Cmb_Enter);
            cmbfield.KeyDown += new System.Windows.Forms.KeyEventHandler(cmbfield_KeyDown);
            cmbfield.Leave += new System.EventHandler(Cmb_Leave);
            // 
            // txtsearch
            // 
            txtsearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtsearch.ForeColor = System.Drawing.Color.Black;
            txtsearch.Location = new System.Drawing.Point(423, 16);
            txtsearch.Margin = new System.Windows.Forms.Padding(4);
            txtsearch.Name = "txtsearch";
            txtsearch.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            txtsearch.Size = new System.Drawing.Size(149, 21);
            txtsearch.TabIndex = 3;
            txtsearch.TextChanged += new System.EventHandler(txtsearch_TextChanged);
            txtsearch.GotFocus += new System.EventHandler(txtsearch_GotFocus);
            txtsearch.KeyDown += new System.Windows.Forms.KeyEventHandler(txtsearch_KeyDown);
            txtsearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(txtsearch_KeyPress);
            txtsearch.LostFocus += new System.EventHandler(txtsearch_LostFocus);
            // 
            // DGrid
            // 
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            DGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            DGrid.AutoGenerateColumns = false;
            DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { DG_Guid, dgKind, DgServerStatusIcon, DGCode, DGName, DgColumn_PrdRemAmount, VahedName, DgGroupName, DGSell1, DGsell2, DgColumn_OrderedQuantity, DGPrice });
            DGrid.ContextMenuStrip = CMA;
            DGrid.DataSource = productCompactBusinessBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            DGrid.DefaultCellStyle = dataGridViewCellStyle2;
            DGrid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            DGrid.Location = new System.Drawing.Point(164, 112);
            DGrid.Margin = new System.Windows.Forms.Padding(4);
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            DGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            DGrid.RowHeadersVisible = false;
            DGrid.RowHeadersWidth = 62;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            DGrid.RowsDefaultCellStyle = dataGridViewCellStyle4;
            DGrid.RowTemplate.Height = 30;
            DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new System.Drawing.Size(492, 413);
            DGrid.StandardTab = true;
            DGrid.TabIndex = 1;
            DGrid.CellFormatting += DGrid_CellFormatting;
            DGrid.CellMouseClick += DGrid_CellMouseClick;
            DGrid.RowLeave += DGrid_RowLeave;
            DGrid.Scroll += DGrid_Scroll;
            DGrid.Sorted += DGrid_Sorted;
            DGrid.DoubleClick += DGrid_DoubleClick;
            DGrid.GotFocus += DGrid_GotFocus;
            DGrid.KeyDown += DataGridView1_KeyDown;
            DGrid.KeyPress += DGrid_KeyPress;
            DGrid.LostFocus += DGrid_LostFocus;
            DGrid.MouseWheel += DGrid_MouseWheel;
            // 
            // DG_Guid
            // 
            DG_Guid.DataPropertyName = "Guid";
            DG_Guid.HeaderText = "Guid";
            DG_Guid.MinimumWidth = 8;
            DG_Guid.Name = "DG_Guid";
            DG_Guid.ReadOnly = true;
            DG_Guid.Visible = false;
            DG_Guid.Width = 150;
            // 
            // dgKind
            // 
            dgKind.DataPropertyName = "Kind";
            dgKind.HeaderText = "Kind";
            dgKind.Name = "dgKind";
            dgKind.ReadOnly = true;
            dgKind.Visible = false;
            // 
            // DgServerStatusIcon
            // 
            DgServerStatusIcon.DataPropertyName = "ServerStatusIcon";
            DgServerStatusIcon.FillWeight = 20F;
            DgServerStatusIcon.HeaderText = "";
            DgServerStatusIcon.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            DgServerStatusIcon.MinimumWidth = 20;
            DgServerStatusIcon.Name = "DgServerStatusIcon";
            DgServerStatusIcon.ReadOnly = true;
            DgServerStatusIcon.Width = 20;
            // 
            // DGCode
            // 
            DGCode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DGCode.DataPropertyName = "IdProduct";
            DGCode.HeaderText = "[کد]";
            DGCode.MinimumWidth = 50;
            DGCode.Name = "DGCode";
            DGCode.ReadOnly = true;
            DGCode.Width = 54;
            // 
            // DGName
            // 
            DGName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            DGName.DataPropertyName = "Name";
            DGName.HeaderText = "[نام]";
            DGName.MinimumWidth = 200;
            DGName.Name = "DGName";
            DGName.ReadOnly = true;
            // 
            // DgColumn_PrdRemAmount
            // 
            DgColumn_PrdRemAmount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DgColumn_PrdRemAmount.DataPropertyName = "Amount";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.Format = "d";
            dataGridViewCellStyle5.FormatProvider = floatFormatter1;
            dataGridViewCellStyle5.NullValue = null;
            DgColumn_PrdRemAmount.DefaultCellStyle = dataGridViewCellStyle5;
            DgColumn_PrdRemAmount.HeaderText = "[موجودی]";
            DgColumn_PrdRemAmount.MinimumWidth = 90;
            DgColumn_PrdRemAmount.Name = "DgColumn_PrdRemAmount";
            DgColumn_PrdRemAmount.ReadOnly = true;
            DgColumn_PrdRemAmount.Width = 90;
            // 
            // VahedName
            // 
            VahedName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            VahedName.DataPropertyName = "VahedName";
            VahedName.HeaderText = "[واحد]";
            VahedName.MinimumWidth = 90;
            VahedName.Name = "VahedName";
            VahedName.ReadOnly = true;
            VahedName.Width = 90;
            // 
            // DgGroupName
            // 
            DgGroupName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DgGroupName.DataPropertyName = "GroupName";
            DgGroupName.HeaderText = "[گروه]";
            DgGroupName.MinimumWidth = 8;
            DgGroupName.Name = "DgGroupName";
            DgGroupName.ReadOnly = true;
            DgGroupName.Width = 66;
            // 
            // DGSell1
            // 
            DGSell1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DGSell1.DataPropertyName = "sell1";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.Format = "N0";
            DGSell1.DefaultCellStyle = dataGridViewCellStyle6;
            DGSell1.HeaderText = "[عنوان قیمت 1]";
            DGSell1.MinimumWidth = 70;
            DGSell1.Name = "DGSell1";
            DGSell1.ReadOnly = true;
            DGSell1.Width = 93;
            // 
            // DGsell2
            // 
            DGsell2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DGsell2.DataPropertyName = "sell2";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.Format = "N0";
            DGsell2.DefaultCellStyle = dataGridViewCellStyle7;
            DGsell2.HeaderText = "[عنوان قیمت 2]";
            DGsell2.MinimumWidth = 70;
            DGsell2.Name = "DGsell2";
            DGsell2.ReadOnly = true;
            DGsell2.Width = 93;
            // 
            // DgColumn_OrderedQuantity
            // 
            DgColumn_OrderedQuantity.DataPropertyName = "OrderQuantityString";
            DgColumn_OrderedQuantity.HeaderText = "[مقدار]";
            DgColumn_OrderedQuantity.MinimumWidth = 8;
            DgColumn_OrderedQuantity.Name = "DgColumn_OrderedQuantity";
            DgColumn_OrderedQuantity.ReadOnly = true;
            DgColumn_OrderedQuantity.Visible = false;
            DgColumn_OrderedQuantity.Width = 150;
            // 
            // DGPrice
            // 
            DGPrice.DataPropertyName = "OrderPriceString";
            DGPrice.HeaderText = "[مبلغ]";
            DGPrice.MinimumWidth = 8;
            DGPrice.Name = "DGPrice";
            DGPrice.ReadOnly = true;
            DGPrice.Visible = false;
            DGPrice.Width = 150;
            // 
            // CMA
            // 
            CMA.ImageScalingSize = new System.Drawing.Size(24, 24);
            CMA.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { CMASend2Sell_1, CMASend2SellQT, CMASend2Buy, mnuSendToPreBuy, ToolStripSeparator3, CMGroup_Change, CMAutoSell, CM_TS, CM_TS_Change, toolStripMenuItem1, mnuProductLog, mnuProductPriceUpdate });
            CMA.Name = "CMA";
            CMA.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            CMA.Size = new System.Drawing.Size(330, 236);
            CMA.Opened += CMA_Opened;
            // 
            // CMASend2Sell_1
            // 
            CMASend2Sell_1.Name = "CMASend2Sell_1";
            CMASend2Sell_1.Size = new System.Drawing.Size(329, 22);
            CMASend2Sell_1.Text = "ارسال به فاکتور فروش با مقدار 1";
            CMASend2Sell_1.Click += CMASend2Sell_1_Click;
            // 
            // CMASend2SellQT
            // 
            CMASend2SellQT.Name = "CMASend2SellQT";
            CMASend2SellQT.Size = new System.Drawing.Size(329, 22);
            CMASend2SellQT.Text = "ارسال به فاکتور فروش با مقدار موجودی";
            CMASend2SellQT.Click += CMASend2Sell_Click;
            // 
            // CMASend2Buy
            // 
            CMASend2Buy.Name = "CMASend2Buy";
            CMASend2Buy.Size = new System.Drawing.Size(329, 22);
            CMASend2Buy.Text = "ارسال مقادیر منفی به فاکتور خرید";
            CMASend2Buy.Click += CMASend2Buy_Click;
            // 
            // mnuSendToPreBuy
            // 
            mnuSendToPreBuy.Name = "mnuSendToPreBuy";
            mnuSendToPreBuy.Size = new System.Drawing.Size(329, 22);
            mnuSendToPreBuy.Text = "ارسال کالاهای زیرنقطه سفارش به درخواست خرید";
            mnuSendToPreBuy.Click += mnuSendToPreBuy_Click;
            // 
            // ToolStripSeparator3
            // 
            ToolStripSeparator3.Name = "ToolStripSeparator3";
            ToolStripSeparator3.Size = new System.Drawing.Size(326, 6);
            // 
            // CMGroup_Change
            // 
            CMGroup_Change.Name = "CMGroup_Change";
            CMGroup_Change.Size = new System.Drawing.Size(329, 22);
            CMGroup_Change.Text = "تغییر دسته ای گروه کالاهای انتخاب شده";
            CMGroup_Change.Click += CMGroup_Change_Click;
            // 
            // CMAutoSell
            // 
            CMAutoSell.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { CMAutoSell_True, CMAutoSell_False });
            CMAutoSell.Name = "CMAutoSell";
            CMAutoSell.Size = new System.Drawing.Size(329, 22);
            CMAutoSell.Text = "تغییر اتوماتیک قیمت فروش برای کالاهای انتخاب شده";
            // 
            // CMAutoSell_True
            // 
            CMAutoSell_True.Name = "CMAutoSell_True";
            CMAutoSell_True.Size = new System.Drawing.Size(142, 22);
            CMAutoSell_True.Text = "فعال شود";
            CMAutoSell_True.Click += CMAutoSell_True_Click;
            // 
            // CMAutoSell_False
            // 
            CMAutoSell_False.Name = "CMAutoSell_False";
            CMAutoSell_False.Size = new System.Drawing.Size(142, 22);
            CMAutoSell_False.Text = "غیر فعال شود";
            CMAutoSell_False.Click += CMAutoSell_False_Click;
            // 
            // CM_TS
            // 
            CM_TS.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { CM_T1, CM_T2, CM_T3, CM_T4, CM_T5, CM_T6, CM_T7, CM_T8 });
            CM_TS.Name = "CM_TS";
            CM_TS.Size = new System.Drawing.Size(329, 22);
            CM_TS.Text = "نمایش مشخصات فنی";
            // 
            // CM_T1
            // 
            CM_T1.CheckOnClick = true;
            CM_T1.Name = "CM_T1";
            CM_T1.Size = new System.Drawing.Size(148, 22);
            CM_T1.Text = "مشخصه فنی 1";
            CM_T1.Click += CM_T1_Click;
            // 
            // CM_T2
            // 
            CM_T2.CheckOnClick = true;
            CM_T2.Name = "CM_T2";
            CM_T2.Size = new System.Drawing.Size(148, 22);
            CM_T2.Text = "مشخصه فنی 2";
            CM_T2.Click += CM_T2_Click;
            // 
            // CM_T3
            // 
            CM_T3.CheckOnClick = true;
            CM_T3.Name = "CM_T3";
            CM_T3.Size = new System.Drawing.Size(148, 22);
            CM_T3.Text = "مشخصه فنی 3";
            CM_T3.Click += CM_T3_Click;
            // 
            // CM_T4
            // 
            CM_T4.CheckOnClick = true;
            CM_T4.Name = "CM_T4";
            CM_T4.Size = new System.Drawing.Size(148, 22);
            CM_T4.Text = "مشخصه فنی 4";
            CM_T4.Click += CM_T4_Click;
            // 
            // CM_T5
            // 
            CM_T5.CheckOnClick = true;
            CM_T5.Name = "CM_T5";
            CM_T5.Size = new System.Drawing.Size(148, 22);
            CM_T5.Text = "مشخصه فنی 5";
            CM_T5.Click += CM_T5_Click;
            // 
            // CM_T6
            // 
            CM_T6.CheckOnClick = true;
            CM_T6.Name = "CM_T6";
            CM_T6.Size = new System.Drawing.Size(148, 22);
            CM_T6.Text = "مشخصه فنی 6";
            CM_T6.Click += CM_T6_Click;
            // 
            // CM_T7
            // 
            CM_T7.CheckOnClick = true;
            CM_T7.Name = "CM_T7";
            CM_T7.Size = new System.Drawing.Size(148, 22);
            CM_T7.Text = "مشخصه فنی 7";
            CM_T7.Click += CM_T7_Click;
            // 
            // CM_T8
            // 
            CM_T8.CheckOnClick = true;
            CM_T8.Name = "CM_T8";
            CM_T8.Size = new System.Drawing.Size(148, 22);
            CM_T8.Text = "مشخصه فنی 8";
            CM_T8.Click += CM_T8_Click;
            // 
            // CM_TS_Change
            // 
            CM_TS_Change.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { CM_T1_Change, CM_T2_Change, CM_T3_Change, CM_T4_Change, CM_T5_Change, CM_T6_Change, CM_T7_Change, CM_T8_Change });
            CM_TS_Change.Name = "CM_TS_Change";
            CM_TS_Change.Size = new System.Drawing.Size(329, 22);
            CM_TS_Change.Text = "تغییر دسته ای مشخصات فنی";
            // 
            // CM_T1_Change
            // 
            CM_T1_Change.Name = "CM_T1_Change";
            CM_T1_Change.Size = new System.Drawing.Size(175, 22);
            CM_T1_Change.Text = "تغییر مشخصه فنی 1";
            // 
            // CM_T2_Change
            // 
            CM_T2_Change.Name = "CM_T2_Change";
            CM_T2_Change.Size = new System.Drawing.Size(175, 22);
            CM_T2_Change.Text = "تغییر مشخصه فنی 2";
            // 
            // CM_T3_Change
            // 
            CM_T3_Change.Name = "CM_T3_Change";
            CM_T3_Change.Size = new System.Drawing.Size(175, 22);
            CM_T3_Change.Text = "تغییر مشخصه فنی 3";
            // 
            // CM_T4_Change
            // 
            CM_T4_Change.Name = "CM_T4_Change";
            CM_T4_Change.Size = new System.Drawing.Size(175, 22);
            CM_T4_Change.Text = "تغییر مشخصه فنی 4";
            // 
            // CM_T5_Change
            // 
            CM_T5_Change.Name = "CM_T5_Change";
            CM_T5_Change.Size = new System.Drawing.Size(175, 22);
            CM_T5_Change.Text = "تغییر مشخصه فنی 5";
            // 
            // CM_T6_Change
            // 
            CM_T6_Change.Name = "CM_T6_Change";
            CM_T6_Change.Size = new System.Drawing.Size(175, 22);
            CM_T6_Change.Text = "تغییر مشخصه فنی 6";
            // 
            // CM_T7_Change
            // 
            CM_T7_Change.Name = "CM_T7_Change";
            CM_T7_Change.Size = new System.Drawing.Size(175, 22);
            CM_T7_Change.Text = "تغییر مشخصه فنی 7";
            // 
            // CM_T8_Change
            // 
            CM_T8_Change.Name = "CM_T8_Change";
            CM_T8_Change.Size = new System.Drawing.Size(175, 22);
            CM_T8_Change.Text = "تغییر مشخصه فنی 8";
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new System.Drawing.Size(326, 6);
            // 
            // mnuProductLog
            // 
            mnuProductLog.Name = "mnuProductLog";
            mnuProductLog.Size = new System.Drawing.Size(329, 22);
            mnuProductLog.Text = "مشاهده سابقه کالا";
            mnuProductLog.Click += mnuProductLog_Click;
            // 
            // mnuProductPriceUpdate
            // 
            mnuProductPriceUpdate.Name = "mnuProductPriceUpdate";
            mnuProductPriceUpdate.Size = new System.Drawing.Size(329, 22);
            mnuProductPriceUpdate.Text = "مشاهده نوسانات قیمت کالا";
            mnuProductPriceUpdate.Click += mnuProductPriceUpdate_Click;
            // 
            // productCompactBusinessBindingSource
            // 
            productCompactBusinessBindingSource.DataSource = typeof(EntitiesForDisplay.ProductCompactForDisplay);
            productCompactBusinessBindingSource.CurrentChanged += productCompactBusinessBindingSource_CurrentChanged;
            // 
            // GroupBox1
            // 
            GroupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            GroupBox1.Controls.Add(txtsearch);
            GroupBox1.Controls.Add(picSearch);
            GroupBox1.Controls.Add(BTNSelect);
            GroupBox1.Controls.Add(LBLST);
            GroupBox1.Controls.Add(Label1);
            GroupBox1.Controls.Add(cmbfield);
            GroupBox1.Controls.Add(cmbstring);
            GroupBox1.Controls.Add(btnSendToScale);
            GroupBox1.Controls.Add(BTNPrint);
            GroupBox1.Controls.Add(BTNUpdate);
            GroupBox1.Controls.Add(BTNInsert);
            GroupBox1.Controls.Add(BTNDelete);
            GroupBox1.Location = new System.Drawing.Point(7, 21);
            GroupBox1.Margin = new System.Windows.Forms.Padding(4);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Padding = new System.Windows.Forms.Padding(4);
            GroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            GroupBox1.Size = new System.Drawing.Size(785, 49);
            GroupBox1.TabIndex = 2;
            GroupBox1.TabStop = false;
            GroupBox1.Enter += GroupBox1_Enter;
            // 
            // picSearch
            // 
            picSearch.Cursor = System.Windows.Forms.Cursors.Hand;
            picSearch.Image = Properties.Resources.Filter;
            picSearch.Location = new System.Drawing.Point(335, 17);
            picSearch.Name = "picSearch";
            picSearch.Size = new System.Drawing.Size(31, 28);
            picSearch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            picSearch.TabIndex = 0;
            picSearch.TabStop = false;
            picSearch.Click += picSearch_Click;
            // 
            // BTNSelect
            // 
            BTNSelect.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            BTNSelect.Location = new System.Drawing.Point(1, 6);
            BTNSelect.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            BTNSelect.Name = "BTNSelect";
            BTNSelect.Size = new System.Drawing.Size(334, 43);
            BTNSelect.TabIndex = 22;
            BTNSelect.Text = "انتخاب\r\n(Enter)";
            BTNSelect.Visible = false;
            BTNSelect.Click += BTNSelect_Click;
            // 
            // LBLST
            // 
            LBLST.ForeColor = System.Drawing.Color.Red;
            LBLST.Location = new System.Drawing.Point(359, 11);
            LBLST.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            LBLST.Name = "LBLST";
            LBLST.Size = new System.Drawing.Size(71, 33);
            LBLST.TabIndex = 19;
            LBLST.Text = "[فعال]";
            LBLST.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            LBLST.Click += LBLST_Click;
            // 
            // Label1
            // 
            Label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label1.AutoSize = true;
            Label1.Location = new System.Drawing.Point(732, 20);
            Label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(62, 13);
            Label1.TabIndex = 0;
            Label1.Text = "[جستجو :]";
            // 
            // btnSendToScale
            // 
            btnSendToScale.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            btnSendToScale.Location = new System.Drawing.Point(277, 7);
            btnSendToScale.Margin = new System.Windows.Forms.Padding(4);
            btnSendToScale.Name = "btnSendToScale";
            btnSendToScale.Size = new System.Drawing.Size(58, 42);
            btnSendToScale.TabIndex = 6;
            btnSendToScale.TabStop = false;
            btnSendToScale.Text = "ارسال کالا\r\n به ترازو";
            btnSendToScale.Click += btnSendToScale_Click;
            // 
            // BTNPrint
            // 
            BTNPrint.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            BTNPrint.Location = new System.Drawing.Point(234, 7);
            BTNPrint.Margin = new System.Windows.Forms.Padding(4);
            BTNPrint.Name = "BTNPrint";
            BTNPrint.Size = new System.Drawing.Size(40, 42);
            BTNPrint.TabIndex = 6;
            BTNPrint.TabStop = false;
            BTNPrint.Text = "چاپ";
            BTNPrint.Click += BTNPrint_Click;
            // 
            // BTNUpdate
            // 
            BTNUpdate.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            BTNUpdate.Image = (System.Drawing.Image)resources.GetObject("BTNUpdate.Image");
            BTNUpdate.Location = new System.Drawing.Point(69, 7);
            BTNUpdate.Margin = new System.Windows.Forms.Padding(4);
            BTNUpdate.Name = "BTNUpdate";
            BTNUpdate.Size = new System.Drawing.Size(77, 42);
            BTNUpdate.TabIndex = 5;
            BTNUpdate.TabStop = false;
            BTNUpdate.Text = "ویرایش      ";
            BTNUpdate.Click += BTNUpdate_Click;
            // 
            // BTNInsert
            // 
            BTNInsert.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            BTNInsert.Image = (System.Drawing.Image)resources.GetObject("BTNInsert.Image");
            BTNInsert.Location = new System.Drawing.Point(1, 7);
            BTNInsert.Margin = new System.Windows.Forms.Padding(4);
            BTNInsert.Name = "BTNInsert";
            BTNInsert.Size = new System.Drawing.Size(66, 42);
            BTNInsert.TabIndex = 4;
            BTNInsert.TabStop = false;
            BTNInsert.Text = "اضافه      ";
            BTNInsert.Click += BTNInsert_Click;
            // 
            // BTNDelete
            // 
            BTNDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            BTNDelete.Location = new System.Drawing.Point(148, 7);
            BTNDelete.Margin = new System.Windows.Forms.Padding(4);
            BTNDelete.Name = "BTNDelete";
            BTNDelete.Size = new System.Drawing.Size(84, 42);
            BTNDelete.TabIndex = 3;
            BTNDelete.TabStop = false;
            BTNDelete.Text = "حذف     ";
            BTNDelete.Click += BTNDelete_Click;
            // 
            // Status_products
            // 
            Status_products.GripMargin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            Status_products.ImageScalingSize = new System.Drawing.Size(24, 24);
            Status_products.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { status_product_insert, statuse_product_edit, statuse_product_delete, statuse_product_close, ToolStripStatusLabel1, ToolStripStatusLabel2, ToolStripStatusLabel3, BTNBUY, BTNSell });
            Status_products.Location = new System.Drawing.Point(0, 549);
            Status_products.Margin = new System.Windows.Forms.Padding(5, 3, 5, 2);
            Status_products.Name = "Status_products";
            Status_products.Padding = new System.Windows.Forms.Padding(16, 0, 1, 0);
            Status_products.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Status_products.Size = new System.Drawing.Size(804, 32);
            Status_products.TabIndex = 6;
            Status_products.Text = "StatusStrip1";
            // 
            // status_product_insert
            // 
            status_product_insert.AutoSize = false;
            status_product_insert.Margin = new System.Windows.Forms.Padding(6, 3, 2, 2);
            status_product_insert.Name = "status_product_insert";
            status_product_insert.RightToLeftAutoMirrorImage = true;
            status_product_insert.Size = new System.Drawing.Size(79, 27);
            status_product_insert.Text = "[اضافه : Insert        ]";
            status_product_insert.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            status_product_insert.Click += status_product_insert_Click;
            // 
            // statuse_product_edit
            // 
            statuse_product_edit.AutoSize = false;
            statuse_product_edit.Name = "statuse_product_edit";
            statuse_product_edit.Size = new System.Drawing.Size(68, 27);
            statuse_product_edit.Text = "[ویرایش :F7         ]";
            statuse_product_edit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            statuse_product_edit.Click += statuse_product_edit_Click;
            // 
            // statuse_product_delete
            // 
            statuse_product_delete.AutoSize = false;
            statuse_product_delete.Name = "statuse_product_delete";
            statuse_product_delete.Size = new System.Drawing.Size(79, 27);
            statuse_product_delete.Text = "[حذف :Delete ]";
            statuse_product_delete.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            statuse_product_delete.Click += statuse_product_delete_Click;
            // 
            // statuse_product_close
            // 
            statuse_product_close.Name = "statuse_product_close";
            statuse_product_close.Size = new System.Drawing.Size(60, 27);
            statuse_product_close.Text = "[خروج:Esc]";
            statuse_product_close.Click += statuse_product_close_Click;
            // 
            // ToolStripStatusLabel1
            // 
            ToolStripStatusLabel1.Margin = new System.Windows.Forms.Padding(5, 3, 5, 2);
            ToolStripStatusLabel1.Name = "ToolStripStatusLabel1";
            ToolStripStatusLabel1.Size = new System.Drawing.Size(158, 27);
            ToolStripStatusLabel1.Text = "[جستجو بر اساس کد و نام (F2)]";
            ToolStripStatusLabel1.Click += ToolStripStatusLabel1_Click;
            // 
            // ToolStripStatusLabel2
            // 
            ToolStripStatusLabel2.Margin = new System.Windows.Forms.Padding(5, 3, 5, 2);
            ToolStripStatusLabel2.Name = "ToolStripStatusLabel2";
            ToolStripStatusLabel2.Size = new System.Drawing.Size(134, 27);
            ToolStripStatusLabel2.Text = "[جستجو بر اساس نام (F3)]";
            // 
            // ToolStripStatusLabel3
            // 
            ToolStripStatusLabel3.Margin = new System.Windows.Forms.Padding(5, 3, 5, 2);
            ToolStripStatusLabel3.Name = "ToolStripStatusLabel3";
            ToolStripStatusLabel3.Size = new System.Drawing.Size(132, 27);
            ToolStripStatusLabel3.Text = "[جستجو بر اساس کد (F4)]";
            // 
            // BTNBUY
            // 
            BTNBUY.Margin = new System.Windows.Forms.Padding(5, 3, 5, 2);
            BTNBUY.Name = "BTNBUY";
            BTNBUY.Size = new System.Drawing.Size(95, 15);
            BTNBUY.Text = "کاردکس خرید (F5)";
            BTNBUY.Click += BTNBUY_Click;
            // 
            // BTNSell
            // 
            BTNSell.Margin = new System.Windows.Forms.Padding(5, 3, 5, 2);
            BTNSell.Name = "BTNSell";
            BTNSell.Size = new System.Drawing.Size(102, 15);
            BTNSell.Text = "کاردکس فروش (F6)";
            BTNSell.Click += BTNSell_Click;
            // 
            // Label2
            // 
            Label2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            Label2.Location = new System.Drawing.Point(581, 532);
            Label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            Label2.Name = "Label2";
            Label2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Label2.Size = new System.Drawing.Size(76, 23);
            Label2.TabIndex = 8;
            Label2.Text = "[تعداد کالا:]";
            Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LBLCount
            // 
            LBLCount.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            LBLCount.ForeColor = System.Drawing.Color.Blue;
            LBLCount.Location = new System.Drawing.Point(493, 532);
            LBLCount.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            LBLCount.Name = "LBLCount";
            LBLCount.Size = new System.Drawing.Size(84, 23);
            LBLCount.TabIndex = 9;
            LBLCount.Text = "-";
            LBLCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DGGroup
            // 
            DGGroup.AllowUserToAddRows = false;
            DGGroup.AllowUserToDeleteRows = false;
            DGGroup.AllowUserToResizeRows = false;
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            DGGroup.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle8;
            DGGroup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            DGGroup.AutoGenerateColumns = false;
            DGGroup.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGGroup.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { DGGroup_Guid, DGGroup_Name });
            DGGroup.ContextMenuStrip = CMGroup;
            DGGroup.DataSource = ProductGroupBindingSource;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            DGGroup.DefaultCellStyle = dataGridViewCellStyle9;
            DGGroup.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            DGGroup.Location = new System.Drawing.Point(656, 112);
            DGGroup.Margin = new System.Windows.Forms.Padding(4);
            DGGroup.Name = "DGGroup";
            DGGroup.ReadOnly = true;
            DGGroup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            DGGroup.RowHeadersVisible = false;
            DGGroup.RowHeadersWidth = 62;
            DGGroup.RowTemplate.Height = 30;
            DGGroup.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            DGGroup.Size = new System.Drawing.Size(136, 413);
            DGGroup.StandardTab = true;
            DGGroup.TabIndex = 0;
            DGGroup.GotFocus += DGGroup_GotFocus;
            DGGroup.KeyDown += DGGroup_KeyDown;
            DGGroup.KeyPress += DGGroup_KeyPress;
            DGGroup.LostFocus += DGGroup_LostFocus;
            // 
            // DGGroup_Guid
            // 
            DGGroup_Guid.DataPropertyName = "Guid";
            DGGroup_Guid.HeaderText = "Guid";
            DGGroup_Guid.MinimumWidth = 8;
            DGGroup_Guid.Name = "DGGroup_Guid";
            DGGroup_Guid.ReadOnly = true;
            DGGroup_Guid.Visible = false;
            DGGroup_Guid.Width = 150;
            // 
            // DGGroup_Name
            // 
            DGGroup_Name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            DGGroup_Name.DataPropertyName = "Name";
            DGGroup_Name.HeaderText = "[نام گروه]";
            DGGroup_Name.MinimumWidth = 8;
            DGGroup_Name.Name = "DGGroup_Name";
            DGGroup_Name.ReadOnly = true;
            // 
            // CMGroup
            // 
            CMGroup.ImageScalingSize = new System.Drawing.Size(24, 24);
            CMGroup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { cmGRP_New, cmGRP_Edit, cmGRP_Delete });
            CMGroup.Name = "CMGroup";
            CMGroup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            CMGroup.Size = new System.Drawing.Size(159, 70);
            // 
            // cmGRP_New
            // 
            cmGRP_New.Name = "cmGRP_New";
            cmGRP_New.Size = new System.Drawing.Size(158, 22);
            cmGRP_New.Text = "تعریف گروه جدید";
            cmGRP_New.Click += cmGRP_New_Click;
            // 
            // cmGRP_Edit
            // 
            cmGRP_Edit.Name = "cmGRP_Edit";
            cmGRP_Edit.Size = new System.Drawing.Size(158, 22);
            cmGRP_Edit.Text = "ویرایش گروه";
            cmGRP_Edit.Click += cmGRP_Edit_Click;
            // 
            // cmGRP_Delete
            // 
            cmGRP_Delete.Name = "cmGRP_Delete";
            cmGRP_Delete.Size = new System.Drawing.Size(158, 22);
            cmGRP_Delete.Text = "حذف گروه";
            cmGRP_Delete.Click += cmGRP_Delete_Click;
            // 
            // ProductGroupBindingSource
            // 
            ProductGroupBindingSource.DataSource = typeof(EntityCache.Business.PrdGroupBusiness);
            ProductGroupBindingSource.CurrentChanged += ProductGroupBindingSource_CurrentChanged;
            // 
            // Timer1
            // 
            Timer1.Enabled = true;
            // 
            // LBLLastBuy
            // 
            LBLLastBuy.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            LBLLastBuy.ForeColor = System.Drawing.Color.Blue;
            LBLLastBuy.Location = new System.Drawing.Point(2, 18);
            LBLLastBuy.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            LBLLastBuy.Name = "LBLLastBuy";
            LBLLastBuy.Size = new System.Drawing.Size(141, 22);
            LBLLastBuy.TabIndex = 10;
            LBLLastBuy.Text = "--";
            LBLLastBuy.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // PNLReport
            // 
            PNLReport.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            PNLReport.Controls.Add(LBLLastBuy_AVG);
            PNLReport.Controls.Add(LBLLastBuy);
            PNLReport.Location = new System.Drawing.Point(10, 436);
            PNLReport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            PNLReport.Name = "PNLReport";
            PNLReport.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            PNLReport.Size = new System.Drawing.Size(147, 43);
            PNLReport.TabIndex = 11;
            // 
            // LBLLastBuy_AVG
            // 
            LBLLastBuy_AVG.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            LBLLastBuy_AVG.ForeColor = System.Drawing.Color.Blue;
            LBLLastBuy_AVG.Location = new System.Drawing.Point(4, 0);
            LBLLastBuy_AVG.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            LBLLastBuy_AVG.Name = "LBLLastBuy_AVG";
            LBLLastBuy_AVG.Size = new System.Drawing.Size(138, 15);
            LBLLastBuy_AVG.TabIndex = 10;
            LBLLastBuy_AVG.Text = "--";
            LBLLastBuy_AVG.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // MenuStrip1
            // 
            MenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            MenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { دریافتوارسالدادههاToolStripMenuItem, tsmItemsPrice, tsmItemCodings, CMTeck, ایجادکاتالوگمحصولاتToolStripMenuItem, mnuSelectedList });
            MenuStrip1.Location = new System.Drawing.Point(0, 0);
            MenuStrip1.Name = "MenuStrip1";
            MenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            MenuStrip1.Size = new System.Drawing.Size(804, 24);
            MenuStrip1.TabIndex = 14;
            MenuStrip1.Text = "MenuStrip1";
            // 
            // دریافتوارسالدادههاToolStripMenuItem
            // 
            دریافتوارسالدادههاToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { CMExelKhoroj, CMExcel_Add });
            دریافتوارسالدادههاToolStripMenuItem.Name = "دریافتوارسالدادههاToolStripMenuItem";
            دریافتوارسالدادههاToolStripMenuItem.Size = new System.Drawing.Size(141, 20);
            دریافتوارسالدادههاToolStripMenuItem.Text = "[دریافت و ارسال داده ها]";
            // 
            // CMExelKhoroj
            // 
            CMExelKhoroj.Name = "CMExelKhoroj";
            CMExelKhoroj.Size = new System.Drawing.Size(221, 22);
            CMExelKhoroj.Text = "[ارسال خروجی Excel]";
            CMExelKhoroj.Click += CMExelKhoroj_Click;
            // 
            // CMExcel_Add
            // 
            CMExcel_Add.Name = "CMExcel_Add";
            CMExcel_Add.Size = new System.Drawing.Size(221, 22);
            CMExcel_Add.Text = "[دریافت داده ها از فایل Excel]";
            CMExcel_Add.Click += CMExcel_Add_Click;
            // 
            // tsmItemsPrice
            // 
            tsmItemsPrice.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { CMPrice_Auto, CMPrice_Auto__New, ToolStripSeparator1, CMPrice_Increase, ToolStripSeparator2, CMRowDiscount, mnuChangeTaxPercent, toolStripMenuItem2, تغییردستهایقیمتفروشبراساسنرخارزToolStripMenuItem });
            tsmItemsPrice.Name = "tsmItemsPrice";
            tsmItemsPrice.Size = new System.Drawing.Size(85, 20);
            tsmItemsPrice.Text = "[قیمت کالاها]";
            // 
            // CMPrice_Auto
            // 
            CMPrice_Auto.Name = "CMPrice_Auto";
            CMPrice_Auto.Size = new System.Drawing.Size(294, 22);
            CMPrice_Auto.Text = "[ثبت اتوماتیک قیمت کالاها]";
            CMPrice_Auto.Click += CMPrice_Auto_Click;
            // 
            // CMPrice_Auto__New
            // 
            CMPrice_Auto__New.Name = "CMPrice_Auto__New";
            CMPrice_Auto__New.Size = new System.Drawing.Size(294, 22);
            CMPrice_Auto__New.Text = "[ثبت و مشاهده قیمت کالاها]";
            CMPrice_Auto__New.Click += CMPrice_Auto__New_Click;
            // 
            // ToolStripSeparator1
            // 
            ToolStripSeparator1.Name = "ToolStripSeparator1";
            ToolStripSeparator1.Size = new System.Drawing.Size(291, 6);
            // 
            // CMPrice_Increase
            // 
            CMPrice_Increase.Name = "CMPrice_Increase";
            CMPrice_Increase.Size = new System.Drawing.Size(294, 22);
            CMPrice_Increase.Text = "[افزایش قیمت کالاها]";
            CMPrice_Increase.Click += CMPrice_Increase_Click;
            // 
            // ToolStripSeparator2
            // 
            ToolStripSeparator2.Name = "ToolStripSeparator2";
            ToolStripSeparator2.Size = new System.Drawing.Size(291, 6);
            // 
            // CMRowDiscount
            // 
            CMRowDiscount.Name = "CMRowDiscount";
            CMRowDiscount.Size = new System.Drawing.Size(294, 22);
            CMRowDiscount.Text = "[ثبت تخفیفات سطری کالاها]";
            CMRowDiscount.Click += CMRowDiscount_Click;
            // 
            // mnuChangeTaxPercent
            // 
            mnuChangeTaxPercent.Name = "mnuChangeTaxPercent";
            mnuChangeTaxPercent.Size = new System.Drawing.Size(294, 22);
            mnuChangeTaxPercent.Text = "[ثبت درصد عوارض و مالیات]";
            mnuChangeTaxPercent.Click += mnuChangeTaxPercent_Click;
            // 
            // toolStripMenuItem2
            // 
            toolStripMenuItem2.Name = "toolStripMenuItem2";
            toolStripMenuItem2.Size = new System.Drawing.Size(291, 6);
            // 
            // تغییردستهایقیمتفروشبراساسنرخارزToolStripMenuItem
            // 
            تغییردستهایقیمتفروشبراساسنرخارزToolStripMenuItem.Name = "تغییردستهایقیمتفروشبراساسنرخارزToolStripMenuItem";
            تغییردستهایقیمتفروشبراساسنرخارزToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            تغییردستهایقیمتفروشبراساسنرخارزToolStripMenuItem.Text = "[تغییر دسته ای قیمت فروش بر اساس نرخ ارز]";
            تغییردستهایقیمتفروشبراساسنرخارزToolStripMenuItem.Click += تغییردستهایقیمتفروشبراساسنرخارزToolStripMenuItem_Click;
            // 
            // tsmItemCodings
            // 
            tsmItemCodings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { CMCode_RenewAll, CMCode_Recod_NoCode });
            tsmItemCodings.Name = "tsmItemCodings";
            tsmItemCodings.Size = new System.Drawing.Size(88, 20);
            tsmItemCodings.Text = "[کدینگ کالاها]";
            // 
            // CMCode_RenewAll
            // 
            CMCode_RenewAll.Name = "CMCode_RenewAll";
            CMCode_RenewAll.Size = new System.Drawing.Size(262, 22);
            CMCode_RenewAll.Text = "[حذف کدهای قدیمی و کد گذاری مجدد]";
            CMCode_RenewAll.Click += CMCode_RenewAll_Click;
            // 
            // CMCode_Recod_NoCode
            // 
            CMCode_Recod_NoCode.Name = "CMCode_Recod_NoCode";
            CMCode_Recod_NoCode.Size = new System.Drawing.Size(262, 22);
            CMCode_Recod_NoCode.Text = "[کد گذاری کالاهای فاقد کد]";
            CMCode_Recod_NoCode.Click += CMCode_Recod_NoCode_Click;
            // 
            // CMTeck
            // 
            CMTeck.Name = "CMTeck";
            CMTeck.Size = new System.Drawing.Size(157, 20);
            CMTeck.Text = "[جستجومشخصات فنی(F9) ]";
            CMTeck.Click += CMTeck_Click;
            // 
            // ایجادکاتالوگمحصولاتToolStripMenuItem
            // 
            ایجادکاتالوگمحصولاتToolStripMenuItem.Name = "ایجادکاتالوگمحصولاتToolStripMenuItem";
            ایجادکاتالوگمحصولاتToolStripMenuItem.Size = new System.Drawing.Size(143, 20);
            ایجادکاتالوگمحصولاتToolStripMenuItem.Text = "[ایجاد کاتالوگ محصولات]";
            ایجادکاتالوگمحصولاتToolStripMenuItem.Click += ایجادکاتالوگمحصولاتToolStripMenuItem_Click;
            // 
            // mnuSelectedList
            // 
            mnuSelectedList.Name = "mnuSelectedList";
            mnuSelectedList.Size = new System.Drawing.Size(133, 20);
            mnuSelectedList.Text = "[لیست کالاهای انتخابی]";
            // 
            // LBLDesc
            // 
            LBLDesc.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            LBLDesc.AutoEllipsis = true;
            LBLDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            LBLDesc.ForeColor = System.Drawing.Color.Blue;
            LBLDesc.Location = new System.Drawing.Point(484, 531);
            LBLDesc.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            LBLDesc.Name = "LBLDesc";
            LBLDesc.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            LBLDesc.Size = new System.Drawing.Size(0, 23);
            LBLDesc.TabIndex = 16;
            LBLDesc.Text = "-";
            LBLDesc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label4
            // 
            Label4.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            Label4.Location = new System.Drawing.Point(386, 531);
            Label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            Label4.Name = "Label4";
            Label4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Label4.Size = new System.Drawing.Size(104, 23);
            Label4.TabIndex = 15;
            Label4.Text = "[توضیحات کالا:]";
            Label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Label3
            // 
            Label3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            Label3.Location = new System.Drawing.Point(707, 531);
            Label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            Label3.Name = "Label3";
            Label3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Label3.Size = new System.Drawing.Size(99, 23);
            Label3.TabIndex = 8;
            Label3.Text = "[تعداد گروهها:]";
            Label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LBLCount_GRP
            // 
            LBLCount_GRP.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            LBLCount_GRP.ForeColor = System.Drawing.Color.Blue;
            LBLCount_GRP.Location = new System.Drawing.Point(671, 531);
            LBLCount_GRP.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            LBLCount_GRP.Name = "LBLCount_GRP";
            LBLCount_GRP.Size = new System.Drawing.Size(31, 23);
            LBLCount_GRP.TabIndex = 9;
            LBLCount_GRP.Text = "-";
            LBLCount_GRP.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LBLLastSell
            // 
            LBLLastSell.ForeColor = System.Drawing.Color.Red;
            LBLLastSell.Location = new System.Drawing.Point(4, 1);
            LBLLastSell.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            LBLLastSell.Name = "LBLLastSell";
            LBLLastSell.Size = new System.Drawing.Size(136, 20);
            LBLLastSell.TabIndex = 18;
            LBLLastSell.Text = "-";
            LBLLastSell.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            LBLLastSell.Visible = false;
            // 
            // PNLSum
            // 
            PNLSum.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            PNLSum.Controls.Add(LBLRows);
            PNLSum.Controls.Add(LBLSumPrice);
            PNLSum.Controls.Add(LBLSumQT);
            PNLSum.Controls.Add(LBLLastSell);
            PNLSum.Location = new System.Drawing.Point(10, 348);
            PNLSum.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            PNLSum.Name = "PNLSum";
            PNLSum.Size = new System.Drawing.Size(148, 82);
            PNLSum.TabIndex = 20;
            // 
            // LBLRows
            // 
            LBLRows.ForeColor = System.Drawing.Color.Black;
            LBLRows.Location = new System.Drawing.Point(4, 21);
            LBLRows.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            LBLRows.Name = "LBLRows";
            LBLRows.Size = new System.Drawing.Size(136, 20);
            LBLRows.TabIndex = 21;
            LBLRows.Text = "-";
            LBLRows.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            LBLRows.Visible = false;
            // 
            // LBLSumPrice
            // 
            LBLSumPrice.ForeColor = System.Drawing.Color.Black;
            LBLSumPrice.Location = new System.Drawing.Point(4, 61);
            LBLSumPrice.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            LBLSumPrice.Name = "LBLSumPrice";
            LBLSumPrice.Size = new System.Drawing.Size(136, 20);
            LBLSumPrice.TabIndex = 20;
            LBLSumPrice.Text = "-";
            LBLSumPrice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            LBLSumPrice.Visible = false;
            // 
            // LBLSumQT
            // 
            LBLSumQT.ForeColor = System.Drawing.Color.Black;
            LBLSumQT.Location = new System.Drawing.Point(4, 41);
            LBLSumQT.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            LBLSumQT.Name = "LBLSumQT";
            LBLSumQT.Size = new System.Drawing.Size(136, 20);
            LBLSumQT.TabIndex = 19;
            LBLSumQT.Text = "-";
            LBLSumQT.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            LBLSumQT.Visible = false;
            // 
            // PIC
            // 
            PIC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            PIC.Cursor = System.Windows.Forms.Cursors.Hand;
            PIC.Location = new System.Drawing.Point(10, 226);
            PIC.Margin = new System.Windows.Forms.Padding(4);
            PIC.Name = "PIC";
            PIC.Size = new System.Drawing.Size(147, 117);
            PIC.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            PIC.TabIndex = 7;
            PIC.TabStop = false;
            PIC.Click += PIC_Click;
            // 
            // PNLKarde
            // 
            PNLKarde.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            PNLKarde.Controls.Add(DGDepot);
            PNLKarde.Location = new System.Drawing.Point(4, 503);
            PNLKarde.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            PNLKarde.Name = "PNLKarde";
            PNLKarde.Size = new System.Drawing.Size(158, 55);
            PNLKarde.TabIndex = 23;
            // 
            // DGDepot
            // 
            DGDepot.AllowUserToAddRows = false;
            DGDepot.AllowUserToDeleteRows = false;
            DGDepot.AllowUserToResizeColumns = false;
            DGDepot.AllowUserToResizeRows = false;
            DGDepot.AutoGenerateColumns = false;
            DGDepot.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGDepot.ColumnHeadersVisible = false;
            DGDepot.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { nameDataGridViewTextBoxColumn, DGDepot_AnbarGuid, amountDataGridViewTextBoxColumn, minDataGridViewTextBoxColumn, prdGuidDataGridViewTextBoxColumn });
            DGDepot.DataSource = prdAnbarRelationBusinessBindingSource;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            DGDepot.DefaultCellStyle = dataGridViewCellStyle10;
            DGDepot.Dock = System.Windows.Forms.DockStyle.Fill;
            DGDepot.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            DGDepot.Location = new System.Drawing.Point(0, 0);
            DGDepot.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            DGDepot.Name = "DGDepot";
            DGDepot.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            DGDepot.RowHeadersVisible = false;
            DGDepot.RowHeadersWidth = 62;
            DGDepot.ScrollBars = System.Windows.Forms.ScrollBars.None;
            DGDepot.Size = new System.Drawing.Size(158, 55);
            DGDepot.TabIndex = 13;
            DGDepot.Visible = false;
            DGDepot.DoubleClick += DGDepot_DoubleClick;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            nameDataGridViewTextBoxColumn.HeaderText = "Name";
            nameDataGridViewTextBoxColumn.MinimumWidth = 8;
            nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // DGDepot_AnbarGuid
            // 
            DGDepot_AnbarGuid.DataPropertyName = "AnbarGuid";
            DGDepot_AnbarGuid.HeaderText = "AnbarGuid";
            DGDepot_AnbarGuid.MinimumWidth = 8;
            DGDepot_AnbarGuid.Name = "DGDepot_AnbarGuid";
            DGDepot_AnbarGuid.Visible = false;
            DGDepot_AnbarGuid.Width = 150;
            // 
            // amountDataGridViewTextBoxColumn
            // 
            amountDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            amountDataGridViewTextBoxColumn.DataPropertyName = "AmountForDisplay";
            amountDataGridViewTextBoxColumn.HeaderText = "Amount";
            amountDataGridViewTextBoxColumn.MinimumWidth = 8;
            amountDataGridViewTextBoxColumn.Name = "amountDataGridViewTextBoxColumn";
            // 
            // minDataGridViewTextBoxColumn
            // 
            minDataGridViewTextBoxColumn.DataPropertyName = "Min";
            minDataGridViewTextBoxColumn.HeaderText = "Min";
            minDataGridViewTextBoxColumn.MinimumWidth = 8;
            minDataGridViewTextBoxColumn.Name = "minDataGridViewTextBoxColumn";
            minDataGridViewTextBoxColumn.Visible = false;
            minDataGridViewTextBoxColumn.Width = 150;
            // 
            // prdGuidDataGridViewTextBoxColumn
            // 
            prdGuidDataGridViewTextBoxColumn.DataPropertyName = "PrdGuid";
            prdGuidDataGridViewTextBoxColumn.HeaderText = "PrdGuid";
            prdGuidDataGridViewTextBoxColumn.MinimumWidth = 8;
            prdGuidDataGridViewTextBoxColumn.Name = "prdGuidDataGridViewTextBoxColumn";
            prdGuidDataGridViewTextBoxColumn.Visible = false;
            prdGuidDataGridViewTextBoxColumn.Width = 150;
            // 
            // prdAnbarRelationBusinessBindingSource
            // 
            prdAnbarRelationBusinessBindingSource.DataSource = typeof(EntityCache.Business.PrdAnbarRelationBusiness);
            // 
            // LBLV2
            // 
            LBLV2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            LBLV2.ForeColor = System.Drawing.Color.Blue;
            LBLV2.Location = new System.Drawing.Point(172, 531);
            LBLV2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            LBLV2.Name = "LBLV2";
            LBLV2.Size = new System.Drawing.Size(136, 23);
            LBLV2.TabIndex = 24;
            LBLV2.Text = "-";
            LBLV2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(pnlContent);
            PanelEx1.Controls.Add(PNLTax);
            PanelEx1.Controls.Add(LLCardex);
            PanelEx1.Controls.Add(LBLTECK);
            PanelEx1.Controls.Add(LBLGroup);
            PanelEx1.Controls.Add(GroupBox1);
            PanelEx1.Controls.Add(PNLSum);
            PanelEx1.Controls.Add(PNLKarde);
            PanelEx1.Controls.Add(PNLReport);
            PanelEx1.Controls.Add(LBLV2);
            PanelEx1.Controls.Add(PIC);
            PanelEx1.Controls.Add(Label2);
            PanelEx1.Controls.Add(LBLCount);
            PanelEx1.Controls.Add(DGGroup);
            PanelEx1.Controls.Add(DGrid);
            PanelEx1.Controls.Add(LBLDesc);
            PanelEx1.Controls.Add(Label4);
            PanelEx1.Controls.Add(Label3);
            PanelEx1.Controls.Add(LBLCount_GRP);
            PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            PanelEx1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            PanelEx1.Location = new System.Drawing.Point(0, 0);
            PanelEx1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new System.Drawing.Size(804, 581);
            PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx1.Style.BorderWidth = 5;
            PanelEx1.Style.CornerDiameter = 10;
            PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 25;
            // 
            // pnlContent
            // 
            pnlContent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlContent.AutoScroll = true;
            pnlContent.Location = new System.Drawing.Point(162, 73);
            pnlContent.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            pnlContent.Name = "pnlContent";
            pnlContent.Size = new System.Drawing.Size(630, 35);
            pnlContent.TabIndex = 142;
            // 
            // PNLTax
            // 
            PNLTax.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            PNLTax.Controls.Add(LBLTaxCode);
            PNLTax.Controls.Add(label9);
            PNLTax.Controls.Add(LBLTaxName);
            PNLTax.Controls.Add(label7);
            PNLTax.Controls.Add(LBLTaxPercent);
            PNLTax.Controls.Add(label5);
            PNLTax.Location = new System.Drawing.Point(10, 78);
            PNLTax.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            PNLTax.Name = "PNLTax";
            PNLTax.Size = new System.Drawing.Size(148, 144);
            PNLTax.TabIndex = 28;
            // 
            // LBLTaxCode
            // 
            LBLTaxCode.Font = new System.Drawing.Font("B Titr", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            LBLTaxCode.ForeColor = System.Drawing.Color.Blue;
            LBLTaxCode.Location = new System.Drawing.Point(4, 115);
            LBLTaxCode.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            LBLTaxCode.Name = "LBLTaxCode";
            LBLTaxCode.Size = new System.Drawing.Size(136, 20);
            LBLTaxCode.TabIndex = 5;
            LBLTaxCode.Text = "-------";
            LBLTaxCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            label9.Location = new System.Drawing.Point(2, 99);
            label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label9.Name = "label9";
            label9.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            label9.Size = new System.Drawing.Size(144, 13);
            label9.TabIndex = 4;
            label9.Text = "[کد مالیاتی:]";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LBLTaxName
            // 
            LBLTaxName.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            LBLTaxName.ForeColor = System.Drawing.Color.Blue;
            LBLTaxName.Location = new System.Drawing.Point(4, 69);
            LBLTaxName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            LBLTaxName.Name = "LBLTaxName";
            LBLTaxName.Size = new System.Drawing.Size(136, 20);
            LBLTaxName.TabIndex = 3;
            LBLTaxName.Text = "-------";
            LBLTaxName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            label7.Location = new System.Drawing.Point(2, 48);
            label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label7.Name = "label7";
            label7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            label7.Size = new System.Drawing.Size(144, 13);
            label7.TabIndex = 2;
            label7.Text = "[نام مالیاتی:]";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LBLTaxPercent
            // 
            LBLTaxPercent.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            LBLTaxPercent.ForeColor = System.Drawing.Color.Blue;
            LBLTaxPercent.Location = new System.Drawing.Point(4, 21);
            LBLTaxPercent.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            LBLTaxPercent.Name = "LBLTaxPercent";
            LBLTaxPercent.Size = new System.Drawing.Size(136, 20);
            LBLTaxPercent.TabIndex = 1;
            LBLTaxPercent.Text = "-------";
            LBLTaxPercent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(10, 4);
            label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label5.Name = "label5";
            label5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            label5.Size = new System.Drawing.Size(136, 13);
            label5.TabIndex = 0;
            label5.Text = "[درصد  مالیاتی:]";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LLCardex
            // 
            LLCardex.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            LLCardex.Location = new System.Drawing.Point(7, 482);
            LLCardex.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            LLCardex.Name = "LLCardex";
            LLCardex.Size = new System.Drawing.Size(154, 18);
            LLCardex.TabIndex = 27;
            LLCardex.TabStop = true;
            LLCardex.Text = "[مشاهده کاردکس این کالا]";
            LLCardex.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            LLCardex.LinkClicked += LLCardex_LinkClicked_1;
            // 
            // LBLTECK
            // 
            LBLTECK.AutoEllipsis = true;
            LBLTECK.AutoSize = true;
            LBLTECK.BackColor = System.Drawing.Color.FromArgb(255, 255, 128);
            LBLTECK.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            LBLTECK.ForeColor = System.Drawing.Color.Red;
            LBLTECK.Location = new System.Drawing.Point(715, 138);
            LBLTECK.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            LBLTECK.Name = "LBLTECK";
            LBLTECK.Size = new System.Drawing.Size(46, 15);
            LBLTECK.TabIndex = 26;
            LBLTECK.Text = "Label5";
            LBLTECK.Visible = false;
            // 
            // LBLGroup
            // 
            LBLGroup.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            LBLGroup.ForeColor = System.Drawing.Color.Blue;
            LBLGroup.Location = new System.Drawing.Point(314, 531);
            LBLGroup.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            LBLGroup.Name = "LBLGroup";
            LBLGroup.Size = new System.Drawing.Size(136, 23);
            LBLGroup.TabIndex = 25;
            LBLGroup.Text = "-";
            LBLGroup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // UcprD_Grid_QT1
            // 
            UcprD_Grid_QT1.ContextGuid = null;
            UcprD_Grid_QT1.Location = new System.Drawing.Point(0, 0);
            UcprD_Grid_QT1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            UcprD_Grid_QT1.Name = "UcprD_Grid_QT1";
            UcprD_Grid_QT1.OrderDet = null;
            UcprD_Grid_QT1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            UcprD_Grid_QT1.Size = new System.Drawing.Size(232, 37);
            UcprD_Grid_QT1.TabIndex = 0;
            // 
            // FrmProductMain
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(804, 581);
            Controls.Add(MenuStrip1);
            Controls.Add(Status_products);
            Controls.Add(PanelEx1);
            Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new System.Windows.Forms.Padding(4);
            MinimumSize = new System.Drawing.Size(798, 469);
            Name = "FrmProductMain";
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "[لیست کالاها]";
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            FormClosed += FrmProductMain_FormClosed;
            GotFocus += FrmProductMain_GotFocus;
            KeyDown += FRMProducts_KeyDown;
            ((System.ComponentModel.ISupportInitialize)DGrid).EndInit();
            CMA.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)productCompactBusinessBindingSource).EndInit();
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)picSearch).EndInit();
            Status_products.ResumeLayout(false);
            Status_products.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)DGGroup).EndInit();
            CMGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ProductGroupBindingSource).EndInit();
            PNLReport.ResumeLayout(false);
            MenuStrip1.ResumeLayout(false);
            MenuStrip1.PerformLayout();
            PNLSum.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)PIC).EndInit();
            PNLKarde.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)DGDepot).EndInit();
            ((System.ComponentModel.ISupportInitialize)prdAnbarRelationBusinessBindingSource).EndInit();
            ((System.Windows.Forms.Control)PanelEx1).ResumeLayout(false);
            ((System.Windows.Forms.Control)PanelEx1).PerformLayout();
            PNLTax.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
