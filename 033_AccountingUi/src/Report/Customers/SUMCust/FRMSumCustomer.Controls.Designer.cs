namespace AccountingUi.Report.Customers.SUMCust
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class FRMSumCustomer : global::FormCustom.Cache.CacheBaseForm
    {
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var DataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle31 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle32 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle33 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle34 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle35 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle36 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle37 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle38 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle39 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle40 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle41 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle42 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle43 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle44 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle45 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle46 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle47 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle48 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle49 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle50 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle51 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle52 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle53 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle54 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle55 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle56 = new System.Windows.Forms.DataGridViewCellStyle();
            var DataGridViewCellStyle61 = new System.Windows.Forms.DataGridViewCellStyle();
            DGrid = new System.Windows.Forms.DataGridView();
            DG_Code_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGTafsilGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGGuidGroup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_Name_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_SD_SellSum_105_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_SSD_SellQT_104_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_DD_SellSum_105_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_DD_SellQT_104_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_SD_BBuyQT_110_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_SD_BBuySum_111_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_SD_BSellQT_108_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_SD_BSellSum_109_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_DD_Debit_103_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_DD_Credit_103_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_SSD_Sood_101_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_DD_Sood_101_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_DD_VorodQT_102_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_DD_KhorojQT_102_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG2_SD_BuyQT_106_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG2_SD_BuyPrice_107_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_DD_BuyQT_106_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_DD_BuyPrice_107_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_DD_BBuyQT_110_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_DD_BBuySum_111_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_DD_BSellQT_108_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_DD_BSellSum_109_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_ED_Debit_103_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_ED_Credit_103_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_ED_Sood_101_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_ED_VorodQT_102_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_ED_KhorojQT_102_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_ED_BuyQT_106_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_ED_BuyPrice_107_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_ED_SellQT_104_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_ED_SellSum_105_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_ED_BBuyQT_110_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_ED_BBuySum_111_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_ED_BSellQT_108_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_ED_BSellSum_109_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_VorodQT_102_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_Khoroj_QT_102_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_RemQT_102_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_Debit_103_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_Credit_103_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_Sood_101_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_BuyQT_106_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_BuyPrice_107_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_SellQT_104_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_SellSum_105_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_BBuyQT_110_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_BBuySum_111_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_BSellQT_108_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_BSellSum_109_ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            SpKardexCustomerGardeshBetweenBindingSource = new System.Windows.Forms.BindingSource(components);
            GroupBox2 = new System.Windows.Forms.GroupBox();
            BTNPrintA4 = new System.Windows.Forms.Button();
            BTNPrintA5 = new System.Windows.Forms.Button();
            BTNPrint8c = new System.Windows.Forms.Button();
            Panel2 = new System.Windows.Forms.Panel();
            TXTName = new System.Windows.Forms.TextBox();
            Label2 = new System.Windows.Forms.Label();
            DGGroup = new System.Windows.Forms.DataGridView();
            DG_GrpGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DG_GrpName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            SpecialDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            StatusDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            MoeinDefaultGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            CoustomersgroupBindingSource = new System.Windows.Forms.BindingSource(components);
            ((System.ComponentModel.ISupportInitialize)DGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)SpKardexCustomerGardeshBetweenBindingSource).BeginInit();
            GroupBox2.SuspendLayout();
            Panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)DGGroup).BeginInit();
            ((System.ComponentModel.ISupportInitialize)CoustomersgroupBindingSource).BeginInit();
            base.SuspendLayout();
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.AllowUserToResizeRows = false;
            DataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            DGrid.AlternatingRowsDefaultCellStyle = DataGridViewCellStyle3;
            DGrid.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            DGrid.AutoGenerateColumns = false;
            DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { DG_Code_, DGTafsilGuid, DGGuidGroup, DG_Name_, DG_SD_SellSum_105_, DG_SSD_SellQT_104_, DG_DD_SellSum_105_, DG_DD_SellQT_104_, DG_SD_BBuyQT_110_, DG_SD_BBuySum_111_, DG_SD_BSellQT_108_, DG_SD_BSellSum_109_, DG_DD_Debit_103_, DG_DD_Credit_103_, DG_SSD_Sood_101_, DG_DD_Sood_101_, DG_DD_VorodQT_102_, DG_DD_KhorojQT_102_, DG2_SD_BuyQT_106_, DG2_SD_BuyPrice_107_, DG_DD_BuyQT_106_, DG_DD_BuyPrice_107_, DG_DD_BBuyQT_110_, DG_DD_BBuySum_111_, DG_DD_BSellQT_108_, DG_DD_BSellSum_109_, DG_ED_Debit_103_, DG_ED_Credit_103_, DG_ED_Sood_101_, DG_ED_VorodQT_102_, DG_ED_KhorojQT_102_, DG_ED_BuyQT_106_, DG_ED_BuyPrice_107_, DG_ED_SellQT_104_, DG_ED_SellSum_105_, DG_ED_BBuyQT_110_, DG_ED_BBuySum_111_, DG_ED_BSellQT_108_, DG_ED_BSellSum_109_, DG_VorodQT_102_, DG_Khoroj_QT_102_, DG_RemQT_102_, DG_Debit_103_, DG_Credit_103_, DG_Sood_101_, DG_BuyQT_106_, DG_BuyPrice_107_, DG_SellQT_104_, DG_SellSum_105_, DG_BBuyQT_110_, DG_BBuySum_111_, DG_BSellQT_108_, DG_BSellSum_109_ });
            DGrid.DataSource = SpKardexCustomerGardeshBetweenBindingSource;
            DGrid.Location = new System.Drawing.Point(12, 85);
            DGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            DGrid.RowHeadersVisible = false;
            DGrid.RowTemplate.Height = 30;
            DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new System.Drawing.Size(723, 386);
            DGrid.StandardTab = true;
            DGrid.TabIndex = 2;
            DGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(DGrid_KeyDown);
            // 
            // DG_Code_
            // 
            DG_Code_.DataPropertyName = "TafsilCode";
            DG_Code_.HeaderText = "کد طرف حساب";
            DG_Code_.Name = "DG_Code_";
            DG_Code_.ReadOnly = true;
            // 
            // DGTafsilGuid
            // 
            DGTafsilGuid.DataPropertyName = "TafsilGuid";
            DGTafsilGuid.HeaderText = "TafsilGuid";
            DGTafsilGuid.Name = "DGTafsilGuid";
            DGTafsilGuid.ReadOnly = true;
            DGTafsilGuid.Visible = false;
            // 
            // DGGuidGroup
            // 
            DGGuidGroup.DataPropertyName = "GroupGuid";
            DGGuidGroup.HeaderText = "GroupGuid";
            DGGuidGroup.Name = "DGGuidGroup";
            DGGuidGroup.ReadOnly = true;
            DGGuidGroup.Visible = false;
            // 
            // DG_Name_
            // 
            DG_Name_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            DG_Name_.DataPropertyName = "TafsilName";
            DG_Name_.HeaderText = "نام طرف حساب";
            DG_Name_.Name = "DG_Name_";
            DG_Name_.ReadOnly = true;
            // 
            // DG_SD_SellSum_105_
            // 
            DG_SD_SellSum_105_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_SD_SellSum_105_.DataPropertyName = "PreSellSum";
            DataGridViewCellStyle31.Format = "N0";
            DG_SD_SellSum_105_.DefaultCellStyle = DataGridViewCellStyle31;
            DG_SD_SellSum_105_.HeaderText = "مبلغ فروش ا.د";
            DG_SD_SellSum_105_.Name = "DG_SD_SellSum_105_";
            DG_SD_SellSum_105_.ReadOnly = true;
            DG_SD_SellSum_105_.Visible = false;
            // 
            // DG_SSD_SellQT_104_
            // 
            DG_SSD_SellQT_104_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_SSD_SellQT_104_.DataPropertyName = "PreSellQt";
            DG_SSD_SellQT_104_.HeaderText = "مقدار فروش ا.د";
            DG_SSD_SellQT_104_.Name = "DG_SSD_SellQT_104_";
            DG_SSD_SellQT_104_.ReadOnly = true;
            DG_SSD_SellQT_104_.Visible = false;
            // 
            // DG_DD_SellSum_105_
            // 
            DG_DD_SellSum_105_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_DD_SellSum_105_.DataPropertyName = "BetweenSellSum";
            DataGridViewCellStyle32.Format = "N0";
            DG_DD_SellSum_105_.DefaultCellStyle = DataGridViewCellStyle32;
            DG_DD_SellSum_105_.HeaderText = "مبلغ فروش ط.د";
            DG_DD_SellSum_105_.Name = "DG_DD_SellSum_105_";
            DG_DD_SellSum_105_.ReadOnly = true;
            DG_DD_SellSum_105_.Visible = false;
            // 
            // DG_DD_SellQT_104_
            // 
            DG_DD_SellQT_104_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_DD_SellQT_104_.DataPropertyName = "BetweenSellQt";
            DG_DD_SellQT_104_.HeaderText = "مقدار فروش ط.د";
            DG_DD_SellQT_104_.Name = "DG_DD_SellQT_104_";
            DG_DD_SellQT_104_.ReadOnly = true;
            DG_DD_SellQT_104_.Visible = false;
            // 
            // DG_SD_BBuyQT_110_
            // 
            DG_SD_BBuyQT_110_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_SD_BBuyQT_110_.DataPropertyName = "PreBackBuyQt";
            DG_SD_BBuyQT_110_.HeaderText = "مقدار ب خرید ا.د";
            DG_SD_BBuyQT_110_.Name = "DG_SD_BBuyQT_110_";
            DG_SD_BBuyQT_110_.ReadOnly = true;
            DG_SD_BBuyQT_110_.Visible = false;
            // 
            // DG_SD_BBuySum_111_
            // 
            DG_SD_BBuySum_111_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_SD_BBuySum_111_.DataPropertyName = "PreBackBuySum";
            DataGridViewCellStyle33.Format = "N0";
            DG_SD_BBuySum_111_.DefaultCellStyle = DataGridViewCellStyle33;
            DG_SD_BBuySum_111_.HeaderText = "مبلغ ب خرید ا.د";
            DG_SD_BBuySum_111_.Name = "DG_SD_BBuySum_111_";
            DG_SD_BBuySum_111_.ReadOnly = true;
            DG_SD_BBuySum_111_.Visible = false;
            // 
            // DG_SD_BSellQT_108_
            // 
            DG_SD_BSellQT_108_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_SD_BSellQT_108_.DataPropertyName = "PreBackSellQt";
            DG_SD_BSellQT_108_.HeaderText = "مقدار ب فروش ا.د";
            DG_SD_BSellQT_108_.Name = "DG_SD_BSellQT_108_";
            DG_SD_BSellQT_108_.ReadOnly = true;
            DG_SD_BSellQT_108_.Visible = false;
            // 
            // DG_SD_BSellSum_109_
            // 
            DG_SD_BSellSum_109_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_SD_BSellSum_109_.DataPropertyName = "PreBackSellSum";
            DataGridViewCellStyle34.Format = "N0";
            DG_SD_BSellSum_109_.DefaultCellStyle = DataGridViewCellStyle34;
            DG_SD_BSellSum_109_.HeaderText = "مبلغ ب فروش ا.د";
            DG_SD_BSellSum_109_.Name = "DG_SD_BSellSum_109_";
            DG_SD_BSellSum_109_.ReadOnly = true;
            DG_SD_BSellSum_109_.Visible = false;
            // 
            // DG_DD_Debit_103_
            // 
            DG_DD_Debit_103_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_DD_Debit_103_.DataPropertyName = "BetweenDebit";
            DataGridViewCellStyle35.Format = "N0";
            DG_DD_Debit_103_.DefaultCellStyle = DataGridViewCellStyle35;
            DG_DD_Debit_103_.HeaderText = "گردش بد ط..د";
            DG_DD_Debit_103_.Name = "DG_DD_Debit_103_";
            DG_DD_Debit_103_.ReadOnly = true;
            DG_DD_Debit_103_.Visible = false;
            // 
            // DG_DD_Credit_103_
            // 
            DG_DD_Credit_103_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_DD_Credit_103_.DataPropertyName = "BetweenCredit";
            DataGridViewCellStyle36.Format = "N0";
            DG_DD_Credit_103_.DefaultCellStyle = DataGridViewCellStyle36;
            DG_DD_Credit_103_.HeaderText = "گردش بس ط.د";
            DG_DD_Credit_103_.Name = "DG_DD_Credit_103_";
            DG_DD_Credit_103_.ReadOnly = true;
            DG_DD_Credit_103_.Visible = false;
            // 
            // DG_SSD_Sood_101_
            // 
            DG_SSD_Sood_101_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_SSD_Sood_101_.DataPropertyName = "PreSood";
            DataGridViewCellStyle37.Format = "N0";
            DG_SSD_Sood_101_.DefaultCellStyle = DataGridViewCellStyle37;
            DG_SSD_Sood_101_.HeaderText = "سود ا.د";
            DG_SSD_Sood_101_.Name = "DG_SSD_Sood_101_";
            DG_SSD_Sood_101_.ReadOnly = true;
            DG_SSD_Sood_101_.Visible = false;
            // 
            // DG_DD_Sood_101_
            // 
            DG_DD_Sood_101_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_DD_Sood_101_.DataPropertyName = "BetweenSood";
            DataGridViewCellStyle38.Format = "N0";
            DG_DD_Sood_101_.DefaultCellStyle = DataGridViewCellStyle38;
            DG_DD_Sood_101_.HeaderText = "سود ط.د";
            DG_DD_Sood_101_.Name = "DG_DD_Sood_101_";
            DG_DD_Sood_101_.ReadOnly = true;
            DG_DD_Sood_101_.Visible = false;
            // 
            // DG_DD_VorodQT_102_
            // 
            DG_DD_VorodQT_102_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_DD_VorodQT_102_.DataPropertyName = "BetweenVorodQt";
            DG_DD_VorodQT_102_.HeaderText = "مقدار ورود ط.د";
            DG_DD_VorodQT_102_.Name = "DG_DD_VorodQT_102_";
            DG_DD_VorodQT_102_.ReadOnly = true;
            DG_DD_VorodQT_102_.Visible = false;
            // 
            // DG_DD_KhorojQT_102_
            // 
            DG_DD_KhorojQT_102_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_DD_KhorojQT_102_.DataPropertyName = "BetweenKhorojQt";
            DG_DD_KhorojQT_102_.HeaderText = "مقدار خروج ط.د";
            DG_DD_KhorojQT_102_.Name = "DG_DD_KhorojQT_102_";
            DG_DD_KhorojQT_102_.ReadOnly = true;
            DG_DD_KhorojQT_102_.Visible = false;
            // 
            // DG2_SD_BuyQT_106_
            // 
            DG2_SD_BuyQT_106_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG2_SD_BuyQT_106_.DataPropertyName = "PreBuyQt";
            DG2_SD_BuyQT_106_.HeaderText = "مقدار خرید ا.د";
            DG2_SD_BuyQT_106_.Name = "DG2_SD_BuyQT_106_";
            DG2_SD_BuyQT_106_.ReadOnly = true;
            DG2_SD_BuyQT_106_.Visible = false;
            // 
            // DG2_SD_BuyPrice_107_
            // 
            DG2_SD_BuyPrice_107_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG2_SD_BuyPrice_107_.DataPropertyName = "PreBuySum";
            DataGridViewCellStyle39.Format = "N0";
            DG2_SD_BuyPrice_107_.DefaultCellStyle = DataGridViewCellStyle39;
            DG2_SD_BuyPrice_107_.HeaderText = "مبلغ خرید ا.د";
            DG2_SD_BuyPrice_107_.Name = "DG2_SD_BuyPrice_107_";
            DG2_SD_BuyPrice_107_.ReadOnly = true;
            DG2_SD_BuyPrice_107_.Visible = false;
            // 
            // DG_DD_BuyQT_106_
            // 
            DG_DD_BuyQT_106_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_DD_BuyQT_106_.DataPropertyName = "BetweenBuyQt";
            DG_DD_BuyQT_106_.HeaderText = "مقدار خرید ط.د";
            DG_DD_BuyQT_106_.Name = "DG_DD_BuyQT_106_";
            DG_DD_BuyQT_106_.ReadOnly = true;
            DG_DD_BuyQT_106_.Visible = false;
            // 
            // DG_DD_BuyPrice_107_
            // 
            DG_DD_BuyPrice_107_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_DD_BuyPrice_107_.DataPropertyName = "BetweenBuySum";
            DataGridViewCellStyle40.Format = "N0";
            DG_DD_BuyPrice_107_.DefaultCellStyle = DataGridViewCellStyle40;
            DG_DD_BuyPrice_107_.HeaderText = "مبلغ خرید ط.د";
            DG_DD_BuyPrice_107_.Name = "DG_DD_BuyPrice_107_";
            DG_DD_BuyPrice_107_.ReadOnly = true;
            DG_DD_BuyPrice_107_.Visible = false;
            // 
            // DG_DD_BBuyQT_110_
            // 
            DG_DD_BBuyQT_110_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_DD_BBuyQT_110_.DataPropertyName = "BetweenBackBuyQt";
            DG_DD_BBuyQT_110_.HeaderText = "مقدار ب خرید ط.د";
            DG_DD_BBuyQT_110_.Name = "DG_DD_BBuyQT_110_";
            DG_DD_BBuyQT_110_.ReadOnly = true;
            DG_DD_BBuyQT_110_.Visible = false;
            // 
            // DG_DD_BBuySum_111_
            // 
            DG_DD_BBuySum_111_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_DD_BBuySum_111_.DataPropertyName = "BetweenBackBuySum";
            DataGridViewCellStyle41.Format = "N0";
            DG_DD_BBuySum_111_.DefaultCellStyle = DataGridViewCellStyle41;
            DG_DD_BBuySum_111_.HeaderText = "مبلغ ب خرید ط.د";
            DG_DD_BBuySum_111_.Name = "DG_DD_BBuySum_111_";
            DG_DD_BBuySum_111_.ReadOnly = true;
            DG_DD_BBuySum_111_.Visible = false;
            // 
            // DG_DD_BSellQT_108_
            // 
            DG_DD_BSellQT_108_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_DD_BSellQT_108_.DataPropertyName = "BetweenBackSellQt";
            DG_DD_BSellQT_108_.HeaderText = "مقدار ب فروش ط.د";
            DG_DD_BSellQT_108_.Name = "DG_DD_BSellQT_108_";
            DG_DD_BSellQT_108_.ReadOnly = true;
            DG_DD_BSellQT_108_.Visible = false;
            // 
            // DG_DD_BSellSum_109_
            // 
            DG_DD_BSellSum_109_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_DD_BSellSum_109_.DataPropertyName = "BetweenBackSellSum";
            DataGridViewCellStyle42.Format = "N0";
            DG_DD_BSellSum_109_.DefaultCellStyle = DataGridViewCellStyle42;
            DG_DD_BSellSum_109_.HeaderText = "مبلغ ب فروش ط.د";
            DG_DD_BSellSum_109_.Name = "DG_DD_BSellSum_109_";
            DG_DD_BSellSum_109_.ReadOnly = true;
            DG_DD_BSellSum_109_.Visible = false;
            // 
            // DG_ED_Debit_103_
            // 
            DG_ED_Debit_103_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_ED_Debit_103_.DataPropertyName = "AfterDebit";
            DataGridViewCellStyle43.Format = "N0";
            DG_ED_Debit_103_.DefaultCellStyle = DataGridViewCellStyle43;
            DG_ED_Debit_103_.HeaderText = "گردش بد پ.د";
            DG_ED_Debit_103_.Name = "DG_ED_Debit_103_";
            DG_ED_Debit_103_.ReadOnly = true;
            DG_ED_Debit_103_.Visible = false;
            // 
            // DG_ED_Credit_103_
            // 
            DG_ED_Credit_103_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_ED_Credit_103_.DataPropertyName = "AfterCredit";
            DataGridViewCellStyle44.Format = "N0";
            DG_ED_Credit_103_.DefaultCellStyle = DataGridViewCellStyle44;
            DG_ED_Credit_103_.HeaderText = "گردش بس پ.د";
            DG_ED_Credit_103_.Name = "DG_ED_Credit_103_";
            DG_ED_Credit_103_.ReadOnly = true;
            DG_ED_Credit_103_.Visible = false;
            // 
            // DG_ED_Sood_101_
            // 
            DG_ED_Sood_101_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_ED_Sood_101_.DataPropertyName = "AfterSood";
            DataGridViewCellStyle45.Format = "N0";
            DG_ED_Sood_101_.DefaultCellStyle = DataGridViewCellStyle45;
            DG_ED_Sood_101_.HeaderText = "سود پ.د";
            DG_ED_Sood_101_.Name = "DG_ED_Sood_101_";
            DG_ED_Sood_101_.ReadOnly = true;
            DG_ED_Sood_101_.Visible = false;
            // 
            // DG_ED_VorodQT_102_
            // 
            DG_ED_VorodQT_102_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_ED_VorodQT_102_.DataPropertyName = "AfterVorodQt";
            DG_ED_VorodQT_102_.HeaderText = "مقدار ورود پ.د";
            DG_ED_VorodQT_102_.Name = "DG_ED_VorodQT_102_";
            DG_ED_VorodQT_102_.ReadOnly = true;
            DG_ED_VorodQT_102_.Visible = false;
            // 
            // DG_ED_KhorojQT_102_
            // 
            DG_ED_KhorojQT_102_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_ED_KhorojQT_102_.DataPropertyName = "AfterKhorojQt";
            DG_ED_KhorojQT_102_.HeaderText = "مقدار خروج پ.د";
            DG_ED_KhorojQT_102_.Name = "DG_ED_KhorojQT_102_";
            DG_ED_KhorojQT_102_.ReadOnly = true;
            DG_ED_KhorojQT_102_.Visible = false;
            // 
            // DG_ED_BuyQT_106_
            // 
            DG_ED_BuyQT_106_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_ED_BuyQT_106_.DataPropertyName = "AfterBuyQt";
            DG_ED_BuyQT_106_.HeaderText = "مقدار خرید پ.د";
            DG_ED_BuyQT_106_.Name = "DG_ED_BuyQT_106_";
            DG_ED_BuyQT_106_.ReadOnly = true;
            DG_ED_BuyQT_106_.Visible = false;
            // 
            // DG_ED_BuyPrice_107_
            // 
            DG_ED_BuyPrice_107_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_ED_BuyPrice_107_.DataPropertyName = "AfterBuySum";
            DataGridViewCellStyle46.Format = "N0";
            DG_ED_BuyPrice_107_.DefaultCellStyle = DataGridViewCellStyle46;
            DG_ED_BuyPrice_107_.HeaderText = "مبلغ خرید پ.د";
            DG_ED_BuyPrice_107_.Name = "DG_ED_BuyPrice_107_";
            DG_ED_BuyPrice_107_.ReadOnly = true;
            DG_ED_BuyPrice_107_.Visible = false;
            // 
            // DG_ED_SellQT_104_
            // 
            DG_ED_SellQT_104_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_ED_SellQT_104_.DataPropertyName = "AfterSellQt";
            DG_ED_SellQT_104_.HeaderText = "مقدار فروش پ.د";
            DG_ED_SellQT_104_.Name = "DG_ED_SellQT_104_";
            DG_ED_SellQT_104_.ReadOnly = true;
            DG_ED_SellQT_104_.Visible = false;
            // 
            // DG_ED_SellSum_105_
            // 
            DG_ED_SellSum_105_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_ED_SellSum_105_.DataPropertyName = "AfterSellSum";
            DataGridViewCellStyle47.Format = "N0";
            DG_ED_SellSum_105_.DefaultCellStyle = DataGridViewCellStyle47;
            DG_ED_SellSum_105_.HeaderText = "مبلغ فروش پ.د";
            DG_ED_SellSum_105_.Name = "DG_ED_SellSum_105_";
            DG_ED_SellSum_105_.ReadOnly = true;
            DG_ED_SellSum_105_.Visible = false;
            // 
            // DG_ED_BBuyQT_110_
            // 
            DG_ED_BBuyQT_110_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_ED_BBuyQT_110_.DataPropertyName = "AfterBackBuyQt";
            DG_ED_BBuyQT_110_.HeaderText = "مقدار ب خرید پ.د";
            DG_ED_BBuyQT_110_.Name = "DG_ED_BBuyQT_110_";
            DG_ED_BBuyQT_110_.ReadOnly = true;
            DG_ED_BBuyQT_110_.Visible = false;
            // 
            // DG_ED_BBuySum_111_
            // 
            DG_ED_BBuySum_111_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_ED_BBuySum_111_.DataPropertyName = "AfterBackBuySum";
            DataGridViewCellStyle48.Format = "N0";
            DG_ED_BBuySum_111_.DefaultCellStyle = DataGridViewCellStyle48;
            DG_ED_BBuySum_111_.HeaderText = "مبلغ ب خرید پ.د";
            DG_ED_BBuySum_111_.Name = "DG_ED_BBuySum_111_";
            DG_ED_BBuySum_111_.ReadOnly = true;
            DG_ED_BBuySum_111_.Visible = false;
            // 
            // DG_ED_BSellQT_108_
            // 
            DG_ED_BSellQT_108_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_ED_BSellQT_108_.DataPropertyName = "AfterBackSellQt";
            DG_ED_BSellQT_108_.HeaderText = "مقدار ب فروش پ.د";
            DG_ED_BSellQT_108_.Name = "DG_ED_BSellQT_108_";
            DG_ED_BSellQT_108_.ReadOnly = true;
            DG_ED_BSellQT_108_.Visible = false;
            // 
            // DG_ED_BSellSum_109_
            // 
            DG_ED_BSellSum_109_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_ED_BSellSum_109_.DataPropertyName = "AfterBackSellSum";
            DataGridViewCellStyle49.Format = "N0";
            DG_ED_BSellSum_109_.DefaultCellStyle = DataGridViewCellStyle49;
            DG_ED_BSellSum_109_.HeaderText = "مبلغ ب فروش پ.د";
            DG_ED_BSellSum_109_.Name = "DG_ED_BSellSum_109_";
            DG_ED_BSellSum_109_.ReadOnly = true;
            DG_ED_BSellSum_109_.Visible = false;
            // 
            // DG_VorodQT_102_
            // 
            DG_VorodQT_102_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_VorodQT_102_.DataPropertyName = "VorodQt";
            DG_VorodQT_102_.HeaderText = "مقدار ورود";
            DG_VorodQT_102_.Name = "DG_VorodQT_102_";
            DG_VorodQT_102_.ReadOnly = true;
            DG_VorodQT_102_.Visible = false;
            // 
            // DG_Khoroj_QT_102_
            // 
            DG_Khoroj_QT_102_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_Khoroj_QT_102_.DataPropertyName = "KhorojQt";
            DG_Khoroj_QT_102_.HeaderText = "مقدار خروج";
            DG_Khoroj_QT_102_.Name = "DG_Khoroj_QT_102_";
            DG_Khoroj_QT_102_.ReadOnly = true;
            DG_Khoroj_QT_102_.Visible = false;
            // 
            // DG_RemQT_102_
            // 
            DG_RemQT_102_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_RemQT_102_.DataPropertyName = "RemQt";
            DG_RemQT_102_.HeaderText = "مقدار باقیمانده";
            DG_RemQT_102_.Name = "DG_RemQT_102_";
            DG_RemQT_102_.ReadOnly = true;
            DG_RemQT_102_.Visible = false;
            // 
            // DG_Debit_103_
            // 
            DG_Debit_103_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_Debit_103_.DataPropertyName = "Debit";
            DataGridViewCellStyle50.Format = "N0";
            DG_Debit_103_.DefaultCellStyle = DataGridViewCellStyle50;
            DG_Debit_103_.HeaderText = "گردش بدهکار";
            DG_Debit_103_.Name = "DG_Debit_103_";
            DG_Debit_103_.ReadOnly = true;
            DG_Debit_103_.Visible = false;
            // 
            // DG_Credit_103_
            // 
            DG_Credit_103_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_Credit_103_.DataPropertyName = "Credit";
            DataGridViewCellStyle51.Format = "N0";
            DG_Credit_103_.DefaultCellStyle = DataGridViewCellStyle51;
            DG_Credit_103_.HeaderText = "گردش بستانکار";
            DG_Credit_103_.Name = "DG_Credit_103_";
            DG_Credit_103_.ReadOnly = true;
            DG_Credit_103_.Visible = false;
            // 
            // DG_Sood_101_
            // 
            DG_Sood_101_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_Sood_101_.DataPropertyName = "Sood";
            DataGridViewCellStyle52.Format = "N0";
            DG_Sood_101_.DefaultCellStyle = DataGridViewCellStyle52;
            DG_Sood_101_.HeaderText = "سود";
            DG_Sood_101_.Name = "DG_Sood_101_";
            DG_Sood_101_.ReadOnly = true;
            DG_Sood_101_.Visible = false;
            // 
            // DG_BuyQT_106_
            // 
            DG_BuyQT_106_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_BuyQT_106_.DataPropertyName = "BuyQt";
            DG_BuyQT_106_.HeaderText = "مقدار خرید";
            DG_BuyQT_106_.Name = "DG_BuyQT_106_";
            DG_BuyQT_106_.ReadOnly = true;
            DG_BuyQT_106_.Visible = false;
            // 
            // DG_BuyPrice_107_
            // 
            DG_BuyPrice_107_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_BuyPrice_107_.DataPropertyName = "BuySum";
            DataGridViewCellStyle53.Format = "N0";
            DG_BuyPrice_107_.DefaultCellStyle = DataGridViewCellStyle53;
            DG_BuyPrice_107_.HeaderText = "مبلغ خرید";
            DG_BuyPrice_107_.Name = "DG_BuyPrice_107_";
            DG_BuyPrice_107_.ReadOnly = true;
            DG_BuyPrice_107_.Visible = false;
            // 
            // DG_SellQT_104_
            // 
            DG_SellQT_104_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_SellQT_104_.DataPropertyName = "SellQt";
            DG_SellQT_104_.HeaderText = "مقدار فروش";
            DG_SellQT_104_.Name = "DG_SellQT_104_";
            DG_SellQT_104_.ReadOnly = true;
            DG_SellQT_104_.Visible = false;
            // 
            // DG_SellSum_105_
            // 
            DG_SellSum_105_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_SellSum_105_.DataPropertyName = "SellSum";
            DataGridViewCellStyle54.Format = "N0";
            DG_SellSum_105_.DefaultCellStyle = DataGridViewCellStyle54;
            DG_SellSum_105_.HeaderText = "مبلغ فروش";
            DG_SellSum_105_.Name = "DG_SellSum_105_";
            DG_SellSum_105_.ReadOnly = true;
            DG_SellSum_105_.Visible = false;
            // 
            // DG_BBuyQT_110_
            // 
            DG_BBuyQT_110_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_BBuyQT_110_.DataPropertyName = "BackBuyQt";
            DG_BBuyQT_110_.HeaderText = "مقدار ب خرید";
            DG_BBuyQT_110_.Name = "DG_BBuyQT_110_";
            DG_BBuyQT_110_.ReadOnly = true;
            DG_BBuyQT_110_.Visible = false;
            // 
            // DG_BBuySum_111_
            // 
            DG_BBuySum_111_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_BBuySum_111_.DataPropertyName = "BackBuySum";
            DataGridViewCellStyle55.Format = "N0";
            DG_BBuySum_111_.DefaultCellStyle = DataGridViewCellStyle55;
            DG_BBuySum_111_.HeaderText = "مبلغ ب خرید";
            DG_BBuySum_111_.Name = "DG_BBuySum_111_";
            DG_BBuySum_111_.ReadOnly = true;
            DG_BBuySum_111_.Visible = false;
            // 
            // DG_BSellQT_108_
            // 
            DG_BSellQT_108_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_BSellQT_108_.DataPropertyName = "BackSellQt";
            DG_BSellQT_108_.HeaderText = "مقدار ب فروش";
            DG_BSellQT_108_.Name = "DG_BSellQT_108_";
            DG_BSellQT_108_.ReadOnly = true;
            DG_BSellQT_108_.Visible = false;
            // 
            // DG_BSellSum_109_
            // 
            DG_BSellSum_109_.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DG_BSellSum_109_.DataPropertyName = "BackSellSum";
            DataGridViewCellStyle56.Format = "N0";
            DG_BSellSum_109_.DefaultCellStyle = DataGridViewCellStyle56;
            DG_BSellSum_109_.HeaderText = "مبلغ ب فروش";
            DG_BSellSum_109_.Name = "DG_BSellSum_109_";
            DG_BSellSum_109_.ReadOnly = true;
            DG_BSellSum_109_.Visible = false;
            // 
            // SpKardexCustomerGardeshBetweenBindingSource
            // 
            SpKardexCustomerGardeshBetweenBindingSource.DataSource = typeof(PacketParser.BusinessLayer.Models.KardexCustomerModel);
            // 
            // GroupBox2
            // 
            GroupBox2.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            GroupBox2.Controls.Add(BTNPrintA4);
            GroupBox2.Controls.Add(BTNPrintA5);
            GroupBox2.Controls.Add(BTNPrint8c);
            GroupBox2.Controls.Add(Panel2);
            GroupBox2.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(178));
            GroupBox2.Location = new System.Drawing.Point(12, 12);
            GroupBox2.Name = "GroupBox2";
            GroupBox2.Size = new System.Drawing.Size(865, 66);
            GroupBox2.TabIndex = 41;
            GroupBox2.TabStop = false;
            // 
            // BTNPrintA4
            // 
            BTNPrintA4.Location = new System.Drawing.Point(206, 19);
            BTNPrintA4.Name = "BTNPrintA4";
            BTNPrintA4.Size = new System.Drawing.Size(94, 32);
            BTNPrintA4.TabIndex = 51;
            BTNPrintA4.Text = "A4";
            BTNPrintA4.UseVisualStyleBackColor = true;
            BTNPrintA4.Click += new System.EventHandler(BTNPrintA4_Click);
            // 
            // BTNPrintA5
            // 
            BTNPrintA5.Location = new System.Drawing.Point(106, 19);
            BTNPrintA5.Name = "BTNPrintA5";
            BTNPrintA5.Size = new System.Drawing.Size(94, 32);
            BTNPrintA5.TabIndex = 52;
            BTNPrintA5.Text = "A5";
            BTNPrintA5.UseVisualStyleBackColor = true;
            BTNPrintA5.Click += new System.EventHandler(BTNPrintA5_Click);
            // 
            // BTNPrint8c
            // 
            BTNPrint8c.Location = new System.Drawing.Point(6, 19);
            BTNPrint8c.Name = "BTNPrint8c";
            BTNPrint8c.Size = new System.Drawing.Size(94, 32);
            BTNPrint8c.TabIndex = 50;
            BTNPrint8c.Text = "حرارتی 8 سانت";
            BTNPrint8c.UseVisualStyleBackColor = true;
            BTNPrint8c.Click += new System.EventHandler(BTNPrint8c_Click);
            // 
            // Panel2
            // 
            Panel2.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            Panel2.Controls.Add(TXTName);
            Panel2.Controls.Add(Label2);
            Panel2.Location = new System.Drawing.Point(306, 19);
            Panel2.Name = "Panel2";
            Panel2.Size = new System.Drawing.Size(553, 32);
            Panel2.TabIndex = 49;
            // 
            // TXTName
            // 
            TXTName.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            TXTName.Location = new System.Drawing.Point(3, 5);
            TXTName.Name = "TXTName";
            TXTName.Size = new System.Drawing.Size(484, 21);
            TXTName.TabIndex = 44;
            TXTName.TextChanged += new System.EventHandler(TXTName_TextChanged);
            TXTName.GotFocus += new System.EventHandler(TXTName_GotFocus);
            TXTName.KeyDown += new System.Windows.Forms.KeyEventHandler(TXTName_KeyDown);
            TXTName.LostFocus += new System.EventHandler(TXTName_LostFocus);
            // 
            // Label2
            // 
            Label2.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            Label2.BackColor = System.Drawing.Color.Transparent;
            Label2.Location = new System.Drawing.Point(493, 4);
            Label2.Name = "Label2";
            Label2.Size = new System.Drawing.Size(57, 20);
            Label2.TabIndex = 45;
            Label2.Text = "جستجو: ";
            Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DGGroup
            // 
            DGGroup.AllowUserToAddRows = false;
            DGGroup.AllowUserToDeleteRows = false;
            DGGroup.AllowUserToResizeRows = false;
            DataGridViewCellStyle61.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            DGGroup.AlternatingRowsDefaultCellStyle = DataGridViewCellStyle61;
            DGGroup.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            DGGroup.AutoGenerateColumns = false;
            DGGroup.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGGroup.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { DG_GrpGuid, DG_GrpName, SpecialDataGridViewCheckBoxColumn, StatusDataGridViewCheckBoxColumn, MoeinDefaultGuidDataGridViewTextBoxColumn });
            DGGroup.DataSource = CoustomersgroupBindingSource;
            DGGroup.Location = new System.Drawing.Point(741, 85);
            DGGroup.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            DGGroup.Name = "DGGroup";
            DGGroup.ReadOnly = true;
            DGGroup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            DGGroup.RowHeadersVisible = false;
            DGGroup.RowTemplate.Height = 30;
            DGGroup.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            DGGroup.Size = new System.Drawing.Size(136, 386);
            DGGroup.StandardTab = true;
            DGGroup.TabIndex = 42;
            DGGroup.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(DGGroup_CellEnter);
            DGGroup.KeyPress += new System.Windows.Forms.KeyPressEventHandler(DGGroup_KeyPress);
            // 
            // DG_GrpGuid
            // 
            DG_GrpGuid.DataPropertyName = "Guid";
            DG_GrpGuid.HeaderText = "Guid";
            DG_GrpGuid.Name = "DG_GrpGuid";
            DG_GrpGuid.ReadOnly = true;
            DG_GrpGuid.Visible = false;
            // 
            // DG_GrpName
            // 
            DG_GrpName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            DG_GrpName.DataPropertyName = "Name";
            DG_GrpName.HeaderText = "نام گروه";
            DG_GrpName.Name = "DG_GrpName";
            DG_GrpName.ReadOnly = true;
            // 
            // SpecialDataGridViewCheckBoxColumn
            // 
            SpecialDataGridViewCheckBoxColumn.DataPropertyName = "Special";
            SpecialDataGridViewCheckBoxColumn.HeaderText = "Special";
            SpecialDataGridViewCheckBoxColumn.Name = "SpecialDataGridViewCheckBoxColumn";
            SpecialDataGridViewCheckBoxColumn.ReadOnly = true;
            SpecialDataGridViewCheckBoxColumn.Visible = false;
            // 
            // StatusDataGridViewCheckBoxColumn
            // 
            StatusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
            StatusDataGridViewCheckBoxColumn.HeaderText = "Status";
            StatusDataGridViewCheckBoxColumn.Name = "StatusDataGridViewCheckBoxColumn";
            StatusDataGridViewCheckBoxColumn.ReadOnly = true;
            StatusDataGridViewCheckBoxColumn.Visible = false;
            // 
            // MoeinDefaultGuidDataGridViewTextBoxColumn
            // 
            MoeinDefaultGuidDataGridViewTextBoxColumn.DataPropertyName = "MoeinDefaultGuid";
            MoeinDefaultGuidDataGridViewTextBoxColumn.HeaderText = "MoeinDefaultGuid";
            MoeinDefaultGuidDataGridViewTextBoxColumn.Name = "MoeinDefaultGuidDataGridViewTextBoxColumn";
            MoeinDefaultGuidDataGridViewTextBoxColumn.ReadOnly = true;
            MoeinDefaultGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // CoustomersgroupBindingSource
            // 
            CoustomersgroupBindingSource.DataSource = typeof(EntityCache.Business.CusGroupBusiness);
            CoustomersgroupBindingSource.CurrentChanged += new System.EventHandler(CoustomersgroupBindingSource_CurrentChanged);
            // 
            // FRMSumCustomer
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(889, 484);
            Controls.Add(DGGroup);
            Controls.Add(GroupBox2);
            Controls.Add(DGrid);
            KeyPreview = true;
            MinimizeBox = false;
            Name = "FRMSumCustomer";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "گزارش تجمیعی طرف حساب";
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(FRMSumCustomer_FormClosed);
            Load += new System.EventHandler(FRMSumCustomer_Load);
            KeyDown += new System.Windows.Forms.KeyEventHandler(FRMSumCustomer_KeyDown);
            ((System.ComponentModel.ISupportInitialize)DGrid).EndInit();
            ((System.ComponentModel.ISupportInitialize)SpKardexCustomerGardeshBetweenBindingSource).EndInit();
            GroupBox2.ResumeLayout(false);
            Panel2.ResumeLayout(false);
            Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)DGGroup).EndInit();
            ((System.ComponentModel.ISupportInitialize)CoustomersgroupBindingSource).EndInit();
            base.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.DataGridView DGrid;
        internal System.Windows.Forms.BindingSource SpKardexCustomerGardeshBetweenBindingSource;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_SD_Debit_103_;

        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_SD_Credit_103_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_SD_Sood_101_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_SD_VorodQT_102_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_SD_KhorojQT_102_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_SD_BuyQT_106_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_SD_BuyPrice_107_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_SD_SellQT_104_;
        internal System.Windows.Forms.GroupBox GroupBox2;
        internal System.Windows.Forms.Panel Panel2;
        internal System.Windows.Forms.TextBox TXTName;
        internal System.Windows.Forms.Label Label2;
        internal System.Windows.Forms.Button BTNPrintA4;
        internal System.Windows.Forms.Button BTNPrintA5;
        internal System.Windows.Forms.Button BTNPrint8c;
        internal System.Windows.Forms.DataGridView DGGroup;
        internal System.Windows.Forms.BindingSource CoustomersgroupBindingSource;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_IDGroup;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_GrpGuid;
        internal System.Windows.Forms.DataGridViewTextBoxColumn NameDDG_GrpName;
        internal System.Windows.Forms.DataGridViewCheckBoxColumn SpecialDataGridViewCheckBoxColumn;
        internal System.Windows.Forms.DataGridViewCheckBoxColumn StatusDataGridViewCheckBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn MoeinDefaultGuidDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn TafsilLevelGuidDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_Code_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DGTafsilGuid;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DGGuidGroup;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_Name_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_SD_SellSum_105_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_SSD_SellQT_104_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_DD_SellSum_105_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_DD_SellQT_104_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_SD_BBuyQT_110_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_SD_BBuySum_111_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_SD_BSellQT_108_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_SD_BSellSum_109_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_DD_Debit_103_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_DD_Credit_103_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_SSD_Sood_101_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_DD_Sood_101_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_DD_VorodQT_102_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_DD_KhorojQT_102_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG2_SD_BuyQT_106_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG2_SD_BuyPrice_107_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_DD_BuyQT_106_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_DD_BuyPrice_107_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_DD_BBuyQT_110_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_DD_BBuySum_111_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_DD_BSellQT_108_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_DD_BSellSum_109_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_ED_Debit_103_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_ED_Credit_103_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_ED_Sood_101_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_ED_VorodQT_102_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_ED_KhorojQT_102_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_ED_BuyQT_106_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_ED_BuyPrice_107_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_ED_SellQT_104_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_ED_SellSum_105_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_ED_BBuyQT_110_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_ED_BBuySum_111_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_ED_BSellQT_108_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_ED_BSellSum_109_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_VorodQT_102_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_Khoroj_QT_102_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_RemQT_102_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_Debit_103_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_Credit_103_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_Sood_101_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_BuyQT_106_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_BuyPrice_107_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_SellQT_104_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_SellSum_105_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_BBuyQT_110_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_BBuySum_111_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_BSellQT_108_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_BSellSum_109_;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DG_GrpName;
    }
}
