using System;

namespace AccountingUi.User;

public partial class frmUserNew : FormCustom.AccountingBaseForm
{

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUserNew));
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
        panel3 = new System.Windows.Forms.Panel();
        pictureBox2 = new System.Windows.Forms.PictureBox();
        pictureBox7 = new System.Windows.Forms.PictureBox();
        lblCurrencySetting = new System.Windows.Forms.Label();
        picSanadStatusReportAccess_ = new System.Windows.Forms.PictureBox();
        picSanadSetting_ = new System.Windows.Forms.PictureBox();
        pictureBox9 = new System.Windows.Forms.PictureBox();
        pictureBox6 = new System.Windows.Forms.PictureBox();
        picDepotSetting_ = new System.Windows.Forms.PictureBox();
        picKhazaneSetting_ = new System.Windows.Forms.PictureBox();
        pictureBox8 = new System.Windows.Forms.PictureBox();
        picOrderSetting_ = new System.Windows.Forms.PictureBox();
        pictureBoxDropDone = new System.Windows.Forms.PictureBox();
        picSanadStatusReportAccess = new System.Windows.Forms.PictureBox();
        picSanadSetting = new System.Windows.Forms.PictureBox();
        pictureBox5 = new System.Windows.Forms.PictureBox();
        picOtherSetting = new System.Windows.Forms.PictureBox();
        picDepotSetting = new System.Windows.Forms.PictureBox();
        picKhazaneSetting = new System.Windows.Forms.PictureBox();
        pictureBox4 = new System.Windows.Forms.PictureBox();
        picOrderSetting = new System.Windows.Forms.PictureBox();
        lblOtherSetting = new System.Windows.Forms.Label();
        lblOrderSetting = new System.Windows.Forms.Label();
        lblDepotSetting = new System.Windows.Forms.Label();
        pictureBox3 = new System.Windows.Forms.PictureBox();
        lblKhazaneSetting = new System.Windows.Forms.Label();
        lblSanadStatusReportAccess = new System.Windows.Forms.Label();
        lblPublicInfo = new System.Windows.Forms.Label();
        lblSanadSetting = new System.Windows.Forms.Label();
        lblProductInfo = new System.Windows.Forms.Label();
        lblHesabInfo = new System.Windows.Forms.Label();
        pictureBox1 = new System.Windows.Forms.PictureBox();
        flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
        pnlPublicInfo = new System.Windows.Forms.Panel();
        panel19 = new System.Windows.Forms.Panel();
        rbDashboard = new System.Windows.Forms.RadioButton();
        rbSimple = new System.Windows.Forms.RadioButton();
        rbCurrencyDashboard = new System.Windows.Forms.RadioButton();
        ucGroupBox19 = new FormCustom.UC.UcGroupBox();
        chbMainNotinf = new System.Windows.Forms.CheckBox();
        btnSelectCashier = new FormCustom.UC.UcButtons();
        btnAddCashier = new FormCustom.UC.UcButtons();
        this.DGrid = new System.Windows.Forms.DataGridView();
        this.NameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.UserGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.UserNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
        this.DateMDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.CashierBindingSource = new System.Windows.Forms.BindingSource(this.components);
        ucGroupBox2 = new FormCustom.UC.UcGroupBox();
        panel27 = new System.Windows.Forms.Panel();
        rbtnDisableProduct_Error = new System.Windows.Forms.RadioButton();
        rbtnDisableProduct_Warning = new System.Windows.Forms.RadioButton();
        rbtnDisableProduct_None = new System.Windows.Forms.RadioButton();
        label205 = new System.Windows.Forms.Label();
        txt_description = new System.Windows.Forms.TextBox();
        Label4 = new System.Windows.Forms.Label();
        txt_name = new System.Windows.Forms.TextBox();
        Label1 = new System.Windows.Forms.Label();
        ucGroupBox1 = new FormCustom.UC.UcGroupBox();
        pnlProductInfo = new System.Windows.Forms.Panel();
        panel24 = new System.Windows.Forms.Panel();
        panel25 = new System.Windows.Forms.Panel();
        ucKardexAccessList3 = new UcKardexAccessList();
        ucProductGroup2 = new Products.products_group.UcProductGroup();
        label3 = new System.Windows.Forms.Label();
        ucKardexAccessList2 = new UcKardexAccessList();
        ucProductGroup1 = new Products.products_group.UcProductGroup();
        label2 = new System.Windows.Forms.Label();
        ucKardexAccessList1 = new UcKardexAccessList();
        UC_Groupping = new Products.products_group.UcProductGroup();
        Label14 = new System.Windows.Forms.Label();
        pnlHesabInfo = new System.Windows.Forms.Panel();
        Label15 = new System.Windows.Forms.Label();
        this.DGTafsilLevel = new System.Windows.Forms.DataGridView();
        this.DGTafsil_JustList_Checked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
        this.DGTafsil_Checked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
        this.DGTafsil_Guid = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DGTafsil_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.TafsilLevelBindingSource = new System.Windows.Forms.BindingSource(this.components);
        pnlOrderSetting = new System.Windows.Forms.Panel();
        flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
        panel4 = new System.Windows.Forms.Panel();
        ucSellTaxAccepted = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucSellTaxFailed = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucSellSendToTax = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucSellAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucSellFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucSellFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox3 = new FormCustom.UC.UcGroupBox();
        panel5 = new System.Windows.Forms.Panel();
        ucBuyAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucBuyFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucBuyFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox5 = new FormCustom.UC.UcGroupBox();
        panel6 = new System.Windows.Forms.Panel();
        ucBackSellAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucBackSellFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucBackSellFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox4 = new FormCustom.UC.UcGroupBox();
        panel7 = new System.Windows.Forms.Panel();
        ucBackBuyAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucBackBuyFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucBackBuyFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox6 = new FormCustom.UC.UcGroupBox();
        panel9 = new System.Windows.Forms.Panel();
        ucPishFactorAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucPishFactorFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucPishFactorFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox8 = new FormCustom.UC.UcGroupBox();
        panel10 = new System.Windows.Forms.Panel();
        ucPreBuyAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucPreBuyFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucPreBuyFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox9 = new FormCustom.UC.UcGroupBox();
        panel11 = new System.Windows.Forms.Panel();
        ucZayeatAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucZayeatFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucZayeatFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox10 = new FormCustom.UC.UcGroupBox();
        panel12 = new System.Windows.Forms.Panel();
        ucAmaniVorodAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucAmaniVorodFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucAmaniVorodFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox11 = new FormCustom.UC.UcGroupBox();
        panel13 = new System.Windows.Forms.Panel();
        ucAmaniKhorojAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucAmaniKhorojFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucAmaniKhorojFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox12 = new FormCustom.UC.UcGroupBox();
        pnlKhazaneSetting = new System.Windows.Forms.Panel();
        panel14 = new System.Windows.Forms.Panel();
        ucPardakhtSmsParser = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucPardakhtAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucPardakhtFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucPardakhtFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox13 = new FormCustom.UC.UcGroupBox();
        panel8 = new System.Windows.Forms.Panel();
        ucReceptionSmsParser = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucReceptionAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucReceptionFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucReceptionFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox7 = new FormCustom.UC.UcGroupBox();
        pnlSanadSetting = new System.Windows.Forms.Panel();
        panel16 = new System.Windows.Forms.Panel();
        ucSanadChequeInsert = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox15 = new FormCustom.UC.UcGroupBox();
        panel15 = new System.Windows.Forms.Panel();
        ucSanadAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucSanadInsert = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox14 = new FormCustom.UC.UcGroupBox();
        pnlDepotSetting = new System.Windows.Forms.Panel();
        panel21 = new System.Windows.Forms.Panel();
        panel22 = new System.Windows.Forms.Panel();
        ucSanadStatusReportSelect1 = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucSanadStatusReportSelect2 = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox20 = new FormCustom.UC.UcGroupBox();
        panel23 = new System.Windows.Forms.Panel();
        ucSanadStatusReportSelect3 = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucSanadStatusReportSelect4 = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox21 = new FormCustom.UC.UcGroupBox();
        panel18 = new System.Windows.Forms.Panel();
        ucAnbarGardaniAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucAnbarGardaniInsert = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox17 = new FormCustom.UC.UcGroupBox();
        panel17 = new System.Windows.Forms.Panel();
        ucResidAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucResidInsert = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox16 = new FormCustom.UC.UcGroupBox();
        pnlSanadStatusAccess = new System.Windows.Forms.Panel();
        ucSanadStatusAccess1 = new SanadStatusReport.UserControls.UcSanadStatusAccess();
        pnlCurrency = new System.Windows.Forms.Panel();
        ucSelectCurrencyDoshbord1 = new Decimal.Uc.ucSelectCurrencyDoshbord();
        pnlOtherSetting = new System.Windows.Forms.Panel();
        flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
        panel20 = new System.Windows.Forms.Panel();
        ucSarNakhEdit = new SanadStatusReport.UcSanadStatusReportUserAccess();
        ucSarNakhAdd = new SanadStatusReport.UcSanadStatusReportUserAccess();
        ucGroupBox18 = new FormCustom.UC.UcGroupBox();
        panel2 = new System.Windows.Forms.Panel();
        btnSabt = new FormCustom.UC.UcButtons();
        btn_cancel = new FormCustom.UC.UcButtons();
        panel1 = new System.Windows.Forms.Panel();
        chbCurrency = new System.Windows.Forms.CheckBox();
        panel3.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)pictureBox2).BeginInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox7).BeginInit();
        ((System.ComponentModel.ISupportInitialize)picSanadStatusReportAccess_).BeginInit();
        ((System.ComponentModel.ISupportInitialize)picSanadSetting_).BeginInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox9).BeginInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox6).BeginInit();
        ((System.ComponentModel.ISupportInitialize)picDepotSetting_).BeginInit();
        ((System.ComponentModel.ISupportInitialize)picKhazaneSetting_).BeginInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox8).BeginInit();
        ((System.ComponentModel.ISupportInitialize)picOrderSetting_).BeginInit();
        ((System.ComponentModel.ISupportInitialize)pictureBoxDropDone).BeginInit();
        ((System.ComponentModel.ISupportInitialize)picSanadStatusReportAccess).BeginInit();
        ((System.ComponentModel.ISupportInitialize)picSanadSetting).BeginInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox5).BeginInit();
        ((System.ComponentModel.ISupportInitialize)picOtherSetting).BeginInit();
        ((System.ComponentModel.ISupportInitialize)picDepotSetting).BeginInit();
        ((System.ComponentModel.ISupportInitialize)picKhazaneSetting).BeginInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox4).BeginInit();
        ((System.ComponentModel.ISupportInitialize)picOrderSetting).BeginInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox3).BeginInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
        flowLayoutPanel1.SuspendLayout();
        pnlPublicInfo.SuspendLayout();
        panel19.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.DGrid).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.CashierBindingSource).BeginInit();
        panel27.SuspendLayout();
        pnlProductInfo.SuspendLayout();
        panel24.SuspendLayout();
        panel25.SuspendLayout();
        pnlHesabInfo.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.DGTafsilLevel).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.TafsilLevelBindingSource).BeginInit();
        pnlOrderSetting.SuspendLayout();
        flowLayoutPanel2.SuspendLayout();
        panel4.SuspendLayout();
        panel5.SuspendLayout();
        panel6.SuspendLayout();
        panel7.SuspendLayout();
        panel9.SuspendLayout();
        panel10.SuspendLayout();
        panel11.SuspendLayout();
        panel12.SuspendLayout();
        panel13.SuspendLayout();
        pnlKhazaneSetting.SuspendLayout();
        panel14.SuspendLayout();
        panel8.SuspendLayout();
        pnlSanadSetting.SuspendLayout();
        panel16.SuspendLayout();
        panel15.SuspendLayout();
        pnlDepotSetting.SuspendLayout();
        panel21.SuspendLayout();
        panel22.SuspendLayout();
        panel23.SuspendLayout();
        panel18.SuspendLayout();
        panel17.SuspendLayout();
        pnlSanadStatusAccess.SuspendLayout();
        pnlCurrency.SuspendLayout();
        pnlOtherSetting.SuspendLayout();
        flowLayoutPanel3.SuspendLayout();
        panel20.SuspendLayout();
        panel2.SuspendLayout();
        panel1.SuspendLayout();
        SuspendLayout();
        // 
        // panel3
        // 
        panel3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        panel3.BackColor = System.Drawing.Color.Transparent;
        panel3.Controls.Add(pictureBox2);
        panel3.Controls.Add(pictureBox7);
        panel3.Controls.Add(lblCurrencySetting);
        panel3.Controls.Add(picSanadStatusReportAccess_);
        panel3.Controls.Add(picSanadSetting_);
        panel3.Controls.Add(pictureBox9);
        panel3.Controls.Add(pictureBox6);
        panel3.Controls.Add(picDepotSetting_);
        panel3.Controls.Add(picKhazaneSetting_);
        panel3.Controls.Add(pictureBox8);
        panel3.Controls.Add(picOrderSetting_);
        panel3.Controls.Add(pictureBoxDropDone);
        panel3.Controls.Add(picSanadStatusReportAccess);
        panel3.Controls.Add(picSanadSetting);
        panel3.Controls.Add(pictureBox5);
        panel3.Controls.Add(picOtherSetting);
        panel3.Controls.Add(picDepotSetting);
        panel3.Controls.Add(picKhazaneSetting);
        panel3.Controls.Add(pictureBox4);
        panel3.Controls.Add(picOrderSetting);
        panel3.Controls.Add(lblOtherSetting);
        panel3.Controls.Add(lblOrderSetting);
        panel3.Controls.Add(lblDepotSetting);
        panel3.Controls.Add(pictureBox3);
        panel3.Controls.Add(lblKhazaneSetting);
        panel3.Controls.Add(lblSanadStatusReportAccess);
        panel3.Controls.Add(lblPublicInfo);
        panel3.Controls.Add(lblSanadSetting);
        panel3.Controls.Add(lblProductInfo);
        panel3.Controls.Add(lblHesabInfo);
        panel3.Location = new System.Drawing.Point(4, 138);
        panel3.Name = "panel3";
        panel3.Size = new System.Drawing.Size(227, 411);
        panel3.TabIndex = 1;
        // 
        // pictureBox2
        // 
        pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        pictureBox2.Cursor = System.Windows.Forms.Cursors.Hand;
        pictureBox2.Image = Properties.Resources.Untitled_11;
        pictureBox2.Location = new System.Drawing.Point(7, 131);
        pictureBox2.Margin = new System.Windows.Forms.Padding(15);
        pictureBox2.Name = "pictureBox2";
        pictureBox2.Size = new System.Drawing.Size(17, 17);
        pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        pictureBox2.TabIndex = 7;
        pictureBox2.TabStop = false;
        pictureBox2.Click += new EventHandler(lblCurrencySetting_Click);
        // 
        // pictureBox7
        // 
        pictureBox7.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        pictureBox7.Cursor = System.Windows.Forms.Cursors.Hand;
        pictureBox7.Image = Properties.Resources.KhazaneAccess;
        pictureBox7.Location = new System.Drawing.Point(182, 118);
        pictureBox7.Name = "pictureBox7";
        pictureBox7.Size = new System.Drawing.Size(31, 40);
        pictureBox7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        pictureBox7.TabIndex = 6;
        pictureBox7.TabStop = false;
        pictureBox7.Click += new EventHandler(lblCurrencySetting_Click);
        // 
        // lblCurrencySetting
        // 
        lblCurrencySetting.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lblCurrencySetting.Cursor = System.Windows.Forms.Cursors.Hand;
        lblCurrencySetting.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
        lblCurrencySetting.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        lblCurrencySetting.Location = new System.Drawing.Point(22, 128);
        lblCurrencySetting.Name = "lblCurrencySetting";
        lblCurrencySetting.Size = new System.Drawing.Size(154, 26);
        lblCurrencySetting.TabIndex = 5;
        lblCurrencySetting.Text = "[تنظیمات ارز]";
        lblCurrencySetting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        lblCurrencySetting.Click += new EventHandler(lblCurrencySetting_Click);
        lblCurrencySetting.MouseEnter += new EventHandler(lblPublicInfo_MouseEnter);
        lblCurrencySetting.MouseLeave += new EventHandler(lblPublicInfo_MouseLeave);
        // 
        // picSanadStatusReportAccess_
        // 
        picSanadStatusReportAccess_.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        picSanadStatusReportAccess_.Cursor = System.Windows.Forms.Cursors.Hand;
        picSanadStatusReportAccess_.Image = Properties.Resources.Untitled_11;
        picSanadStatusReportAccess_.Location = new System.Drawing.Point(7, 368);
        picSanadStatusReportAccess_.Margin = new System.Windows.Forms.Padding(15);
        picSanadStatusReportAccess_.Name = "picSanadStatusReportAccess_";
        picSanadStatusReportAccess_.Size = new System.Drawing.Size(17, 17);
        picSanadStatusReportAccess_.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        picSanadStatusReportAccess_.TabIndex = 4;
        picSanadStatusReportAccess_.TabStop = false;
        picSanadStatusReportAccess_.Click += new EventHandler(lblSanadStatusReportAccess_Click);
        // 
        // picSanadSetting_
        // 
        picSanadSetting_.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        picSanadSetting_.Cursor = System.Windows.Forms.Cursors.Hand;
        picSanadSetting_.Image = Properties.Resources.Untitled_11;
        picSanadSetting_.Location = new System.Drawing.Point(7, 249);
        picSanadSetting_.Margin = new System.Windows.Forms.Padding(15);
        picSanadSetting_.Name = "picSanadSetting_";
        picSanadSetting_.Size = new System.Drawing.Size(17, 17);
        picSanadSetting_.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        picSanadSetting_.TabIndex = 4;
        picSanadSetting_.TabStop = false;
        picSanadSetting_.Click += new EventHandler(lblSanadSetting_Click);
        // 
        // pictureBox9
        // 
        pictureBox9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        pictureBox9.Cursor = System.Windows.Forms.Cursors.Hand;
        pictureBox9.Image = Properties.Resources.Untitled_11;
        pictureBox9.Location = new System.Drawing.Point(7, 93);
        pictureBox9.Margin = new System.Windows.Forms.Padding(15);
        pictureBox9.Name = "pictureBox9";
        pictureBox9.Size = new System.Drawing.Size(17, 17);
        pictureBox9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        pictureBox9.TabIndex = 4;
        pictureBox9.TabStop = false;
        pictureBox9.Click += new EventHandler(lblHesabInfo_Click);
        // 
        // pictureBox6
        // 
        pictureBox6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        pictureBox6.Cursor = System.Windows.Forms.Cursors.Hand;
        pictureBox6.Image = Properties.Resources.Untitled_11;
        pictureBox6.Location = new System.Drawing.Point(7, 329);
        pictureBox6.Margin = new System.Windows.Forms.Padding(15);
        pictureBox6.Name = "pictureBox6";
        pictureBox6.Size = new System.Drawing.Size(17, 17);
        pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        pictureBox6.TabIndex = 4;
        pictureBox6.TabStop = false;
        pictureBox6.Click += new EventHandler(lblOtherSetting_Click);
        // 
        // picDepotSetting_
        // 
        picDepotSetting_.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        picDepotSetting_.Cursor = System.Windows.Forms.Cursors.Hand;
        picDepotSetting_.Image = Properties.Resources.Untitled_11;
        picDepotSetting_.Location = new System.Drawing.Point(7, 289);
        picDepotSetting_.Margin = new System.Windows.Forms.Padding(15);
        picDepotSetting_.Name = "picDepotSetting_";
        picDepotSetting_.Size = new System.Drawing.Size(17, 17);
        picDepotSetting_.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        picDepotSetting_.TabIndex = 4;
        picDepotSetting_.TabStop = false;
        picDepotSetting_.Click += new EventHandler(lblDepotSetting_Click);
        // 
        // picKhazaneSetting_
        // 
        picKhazaneSetting_.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        picKhazaneSetting_.Cursor = System.Windows.Forms.Cursors.Hand;
        picKhazaneSetting_.Image = Properties.Resources.Untitled_11;
        picKhazaneSetting_.Location = new System.Drawing.Point(7, 209);
        picKhazaneSetting_.Margin = new System.Windows.Forms.Padding(15);
        picKhazaneSetting_.Name = "picKhazaneSetting_";
        picKhazaneSetting_.Size = new System.Drawing.Size(17, 17);
        picKhazaneSetting_.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        picKhazaneSetting_.TabIndex = 4;
        picKhazaneSetting_.TabStop = false;
        picKhazaneSetting_.Click += new EventHandler(lblKhazaneSetting_Click);
        // 
        // pictureBox8
        // 
        pictureBox8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        pictureBox8.Cursor = System.Windows.Forms.Cursors.Hand;
        pictureBox8.Image = Properties.Resources.Untitled_11;
        pictureBox8.Location = new System.Drawing.Point(7, 53);
        pictureBox8.Margin = new System.Windows.Forms.Padding(15);
        pictureBox8.Name = "pictureBox8";
        pictureBox8.Size = new System.Drawing.Size(17, 17);
        pictureBox8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        pictureBox8.TabIndex = 4;
        pictureBox8.TabStop = false;
        pictureBox8.Click += new EventHandler(lblProductInfo_Click);
        // 
        // picOrderSetting_
        // 
        picOrderSetting_.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        picOrderSetting_.Cursor = System.Windows.Forms.Cursors.Hand;
        picOrderSetting_.Image = Properties.Resources.Untitled_11;
        picOrderSetting_.Location = new System.Drawing.Point(7, 168);
        picOrderSetting_.Margin = new System.Windows.Forms.Padding(15);
        picOrderSetting_.Name = "picOrderSetting_";
        picOrderSetting_.Size = new System.Drawing.Size(17, 17);
        picOrderSetting_.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        picOrderSetting_.TabIndex = 3;
        picOrderSetting_.TabStop = false;
        picOrderSetting_.Click += new EventHandler(lblOrderSetting_Click);
        // 
        // pictureBoxDropDone
        // 
        pictureBoxDropDone.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        pictureBoxDropDone.Cursor = System.Windows.Forms.Cursors.Hand;
        pictureBoxDropDone.Image = Properties.Resources.Untitled_11;
        pictureBoxDropDone.Location = new System.Drawing.Point(7, 12);
        pictureBoxDropDone.Margin = new System.Windows.Forms.Padding(15);
        pictureBoxDropDone.Name = "pictureBoxDropDone";
        pictureBoxDropDone.Size = new System.Drawing.Size(17, 17);
        pictureBoxDropDone.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        pictureBoxDropDone.TabIndex = 3;
        pictureBoxDropDone.TabStop = false;
        pictureBoxDropDone.Click += new EventHandler(lblPublicInfo_Click);
        // 
        // picSanadStatusReportAccess
        // 
        picSanadStatusReportAccess.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        picSanadStatusReportAccess.Cursor = System.Windows.Forms.Cursors.Hand;
        picSanadStatusReportAccess.Image = Properties.Resources.StatusAccess;
        picSanadStatusReportAccess.Location = new System.Drawing.Point(182, 356);
        picSanadStatusReportAccess.Name = "picSanadStatusReportAccess";
        picSanadStatusReportAccess.Size = new System.Drawing.Size(31, 40);
        picSanadStatusReportAccess.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        picSanadStatusReportAccess.TabIndex = 1;
        picSanadStatusReportAccess.TabStop = false;
        picSanadStatusReportAccess.Click += new EventHandler(lblSanadStatusReportAccess_Click);
        // 
        // picSanadSetting
        // 
        picSanadSetting.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        picSanadSetting.Cursor = System.Windows.Forms.Cursors.Hand;
        picSanadSetting.Image = Properties.Resources.SanadAccess;
        picSanadSetting.Location = new System.Drawing.Point(182, 236);
        picSanadSetting.Name = "picSanadSetting";
        picSanadSetting.Size = new System.Drawing.Size(31, 40);
        picSanadSetting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        picSanadSetting.TabIndex = 1;
        picSanadSetting.TabStop = false;
        picSanadSetting.Click += new EventHandler(lblSanadSetting_Click);
        // 
        // pictureBox5
        // 
        pictureBox5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        pictureBox5.Cursor = System.Windows.Forms.Cursors.Hand;
        pictureBox5.Image = Properties.Resources.HesabAccess;
        pictureBox5.Location = new System.Drawing.Point(182, 80);
        pictureBox5.Name = "pictureBox5";
        pictureBox5.Size = new System.Drawing.Size(31, 40);
        pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        pictureBox5.TabIndex = 1;
        pictureBox5.TabStop = false;
        pictureBox5.Click += new EventHandler(lblHesabInfo_Click);
        // 
        // picOtherSetting
        // 
        picOtherSetting.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        picOtherSetting.Cursor = System.Windows.Forms.Cursors.Hand;
        picOtherSetting.Image = Properties.Resources.DepotAccess;
        picOtherSetting.Location = new System.Drawing.Point(182, 316);
        picOtherSetting.Name = "picOtherSetting";
        picOtherSetting.Size = new System.Drawing.Size(31, 40);
        picOtherSetting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        picOtherSetting.TabIndex = 1;
        picOtherSetting.TabStop = false;
        picOtherSetting.Click += new EventHandler(lblOtherSetting_Click);
        // 
        // picDepotSetting
        // 
        picDepotSetting.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        picDepotSetting.Cursor = System.Windows.Forms.Cursors.Hand;
        picDepotSetting.Image = Properties.Resources.DepotAccess;
        picDepotSetting.Location = new System.Drawing.Point(182, 276);
        picDepotSetting.Name = "picDepotSetting";
        picDepotSetting.Size = new System.Drawing.Size(31, 40);
        picDepotSetting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        picDepotSetting.TabIndex = 1;
        picDepotSetting.TabStop = false;
        picDepotSetting.Click += new EventHandler(lblDepotSetting_Click);
        // 
        // picKhazaneSetting
        // 
        picKhazaneSetting.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        picKhazaneSetting.Cursor = System.Windows.Forms.Cursors.Hand;
        picKhazaneSetting.Image = Properties.Resources.KhazaneAccess;
        picKhazaneSetting.Location = new System.Drawing.Point(182, 196);
        picKhazaneSetting.Name = "picKhazaneSetting";
        picKhazaneSetting.Size = new System.Drawing.Size(31, 40);
        picKhazaneSetting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        picKhazaneSetting.TabIndex = 1;
        picKhazaneSetting.TabStop = false;
        picKhazaneSetting.Click += new EventHandler(lblKhazaneSetting_Click);
        // 
        // pictureBox4
        // 
        pictureBox4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        pictureBox4.Cursor = System.Windows.Forms.Cursors.Hand;
        pictureBox4.Image = Properties.Resources.ProductAccess;
        pictureBox4.Location = new System.Drawing.Point(182, 40);
        pictureBox4.Name = "pictureBox4";
        pictureBox4.Size = new System.Drawing.Size(31, 40);
        pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        pictureBox4.TabIndex = 1;
        pictureBox4.TabStop = false;
        pictureBox4.Click += new EventHandler(lblProductInfo_Click);
        // 
        // picOrderSetting
        // 
        picOrderSetting.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        picOrderSetting.Cursor = System.Windows.Forms.Cursors.Hand;
        picOrderSetting.Image = Properties.Resources.OrderAccess;
        picOrderSetting.Location = new System.Drawing.Point(182, 156);
        picOrderSetting.Name = "picOrderSetting";
        picOrderSetting.Size = new System.Drawing.Size(31, 40);
        picOrderSetting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        picOrderSetting.TabIndex = 1;
        picOrderSetting.TabStop = false;
        picOrderSetting.Click += new EventHandler(lblOrderSetting_Click);
        // 
        // lblOtherSetting
        // 
        lblOtherSetting.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lblOtherSetting.Cursor = System.Windows.Forms.Cursors.Hand;
        lblOtherSetting.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
        lblOtherSetting.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        lblOtherSetting.Location = new System.Drawing.Point(22, 326);
        lblOtherSetting.Name = "lblOtherSetting";
        lblOtherSetting.Size = new System.Drawing.Size(154, 26);
        lblOtherSetting.TabIndex = 0;
        lblOtherSetting.Text = "[سایر تنظیمات]";
        lblOtherSetting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        lblOtherSetting.Click += new EventHandler(lblOtherSetting_Click);
        lblOtherSetting.MouseEnter += new EventHandler(lblPublicInfo_MouseEnter);
        lblOtherSetting.MouseLeave += new EventHandler(lblPublicInfo_MouseLeave);
        // 
        // lblOrderSetting
        // 
        lblOrderSetting.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lblOrderSetting.Cursor = System.Windows.Forms.Cursors.Hand;
        lblOrderSetting.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
        lblOrderSetting.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        lblOrderSetting.Location = new System.Drawing.Point(22, 165);
        lblOrderSetting.Name = "lblOrderSetting";
        lblOrderSetting.Size = new System.Drawing.Size(154, 26);
        lblOrderSetting.TabIndex = 0;
        lblOrderSetting.Text = "[تنظیمات فاکتورها]";
        lblOrderSetting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        lblOrderSetting.Click += new EventHandler(lblOrderSetting_Click);
        lblOrderSetting.MouseEnter += new EventHandler(lblPublicInfo_MouseEnter);
        lblOrderSetting.MouseLeave += new EventHandler(lblPublicInfo_MouseLeave);
        // 
        // lblDepotSetting
        // 
        lblDepotSetting.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lblDepotSetting.Cursor = System.Windows.Forms.Cursors.Hand;
        lblDepotSetting.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
        lblDepotSetting.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        lblDepotSetting.Location = new System.Drawing.Point(22, 286);
        lblDepotSetting.Name = "lblDepotSetting";
        lblDepotSetting.Size = new System.Drawing.Size(154, 26);
        lblDepotSetting.TabIndex = 0;
        lblDepotSetting.Text = "[تنظیمات سند انبار]";
        lblDepotSetting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        lblDepotSetting.Click += new EventHandler(lblDepotSetting_Click);
        lblDepotSetting.MouseEnter += new EventHandler(lblPublicInfo_MouseEnter);
        lblDepotSetting.MouseLeave += new EventHandler(lblPublicInfo_MouseLeave);
        // 
        // pictureBox3
        // 
        pictureBox3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        pictureBox3.Cursor = System.Windows.Forms.Cursors.Hand;
        pictureBox3.Image = Properties.Resources.PublicInfoAccess;
        pictureBox3.Location = new System.Drawing.Point(182, 0);
        pictureBox3.Name = "pictureBox3";
        pictureBox3.Size = new System.Drawing.Size(31, 40);
        pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        pictureBox3.TabIndex = 1;
        pictureBox3.TabStop = false;
        pictureBox3.Click += new EventHandler(lblPublicInfo_Click);
        // 
        // lblKhazaneSetting
        // 
        lblKhazaneSetting.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lblKhazaneSetting.Cursor = System.Windows.Forms.Cursors.Hand;
        lblKhazaneSetting.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
        lblKhazaneSetting.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        lblKhazaneSetting.Location = new System.Drawing.Point(22, 206);
        lblKhazaneSetting.Name = "lblKhazaneSetting";
        lblKhazaneSetting.Size = new System.Drawing.Size(154, 26);
        lblKhazaneSetting.TabIndex = 0;
        lblKhazaneSetting.Text = "[تنظیمات خزانه]";
        lblKhazaneSetting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        lblKhazaneSetting.Click += new EventHandler(lblKhazaneSetting_Click);
        lblKhazaneSetting.MouseEnter += new EventHandler(lblPublicInfo_MouseEnter);
        lblKhazaneSetting.MouseLeave += new EventHandler(lblPublicInfo_MouseLeave);
        // 
        // lblSanadStatusReportAccess
        // 
        lblSanadStatusReportAccess.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lblSanadStatusReportAccess.Cursor = System.Windows.Forms.Cursors.Hand;
        lblSanadStatusReportAccess.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
        lblSanadStatusReportAccess.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        lblSanadStatusReportAccess.Location = new System.Drawing.Point(22, 364);
        lblSanadStatusReportAccess.Name = "lblSanadStatusReportAccess";
        lblSanadStatusReportAccess.Size = new System.Drawing.Size(154, 26);
        lblSanadStatusReportAccess.TabIndex = 0;
        lblSanadStatusReportAccess.Text = "[دسترسی وضعیت ها]";
        lblSanadStatusReportAccess.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        lblSanadStatusReportAccess.Click += new EventHandler(lblSanadStatusReportAccess_Click);
        lblSanadStatusReportAccess.MouseEnter += new EventHandler(lblPublicInfo_MouseEnter);
        lblSanadStatusReportAccess.MouseLeave += new EventHandler(lblPublicInfo_MouseLeave);
        // 
        // lblPublicInfo
        // 
        lblPublicInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lblPublicInfo.Cursor = System.Windows.Forms.Cursors.Hand;
        lblPublicInfo.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
        lblPublicInfo.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        lblPublicInfo.Location = new System.Drawing.Point(22, 9);
        lblPublicInfo.Name = "lblPublicInfo";
        lblPublicInfo.Size = new System.Drawing.Size(154, 26);
        lblPublicInfo.TabIndex = 0;
        lblPublicInfo.Text = "[مشخصـات عمومی]";
        lblPublicInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        lblPublicInfo.Click += new EventHandler(lblPublicInfo_Click);
        lblPublicInfo.MouseEnter += new EventHandler(lblPublicInfo_MouseEnter);
        lblPublicInfo.MouseLeave += new EventHandler(lblPublicInfo_MouseLeave);
        // 
        // lblSanadSetting
        // 
        lblSanadSetting.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lblSanadSetting.Cursor = System.Windows.Forms.Cursors.Hand;
        lblSanadSetting.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
        lblSanadSetting.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        lblSanadSetting.Location = new System.Drawing.Point(22, 245);
        lblSanadSetting.Name = "lblSanadSetting";
        lblSanadSetting.Size = new System.Drawing.Size(154, 26);
        lblSanadSetting.TabIndex = 0;
        lblSanadSetting.Text = "[تنظیمات سند]";
        lblSanadSetting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        lblSanadSetting.Click += new EventHandler(lblSanadSetting_Click);
        lblSanadSetting.MouseEnter += new EventHandler(lblPublicInfo_MouseEnter);
        lblSanadSetting.MouseLeave += new EventHandler(lblPublicInfo_MouseLeave);
        // 
        // lblProductInfo
        // 
        lblProductInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lblProductInfo.Cursor = System.Windows.Forms.Cursors.Hand;
        lblProductInfo.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
        lblProductInfo.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        lblProductInfo.Location = new System.Drawing.Point(22, 50);
        lblProductInfo.Name = "lblProductInfo";
        lblProductInfo.Size = new System.Drawing.Size(154, 26);
        lblProductInfo.TabIndex = 0;
        lblProductInfo.Text = "[دسترسی به کالا]";
        lblProductInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        lblProductInfo.Click += new EventHandler(lblProductInfo_Click);
        lblProductInfo.MouseEnter += new EventHandler(lblPublicInfo_MouseEnter);
        lblProductInfo.MouseLeave += new EventHandler(lblPublicInfo_MouseLeave);
        // 
        // lblHesabInfo
        // 
        lblHesabInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lblHesabInfo.Cursor = System.Windows.Forms.Cursors.Hand;
        lblHesabInfo.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
        lblHesabInfo.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        lblHesabInfo.Location = new System.Drawing.Point(22, 89);
        lblHesabInfo.Name = "lblHesabInfo";
        lblHesabInfo.Size = new System.Drawing.Size(154, 26);
        lblHesabInfo.TabIndex = 0;
        lblHesabInfo.Text = "[دسترسی به حساب]";
        lblHesabInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        lblHesabInfo.Click += new EventHandler(lblHesabInfo_Click);
        lblHesabInfo.MouseEnter += new EventHandler(lblPublicInfo_MouseEnter);
        lblHesabInfo.MouseLeave += new EventHandler(lblPublicInfo_MouseLeave);
        // 
        // pictureBox1
        // 
        pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        pictureBox1.BackColor = System.Drawing.Color.Transparent;
        pictureBox1.Image = Properties.Resources.Logo55;
        pictureBox1.Location = new System.Drawing.Point(4, 44);
        pictureBox1.Name = "pictureBox1";
        pictureBox1.Size = new System.Drawing.Size(226, 88);
        pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        pictureBox1.TabIndex = 0;
        pictureBox1.TabStop = false;
        // 
        // flowLayoutPanel1
        // 
        flowLayoutPanel1.AutoScroll = true;
        flowLayoutPanel1.Controls.Add(pnlPublicInfo);
        flowLayoutPanel1.Controls.Add(pnlProductInfo);
        flowLayoutPanel1.Controls.Add(pnlHesabInfo);
        flowLayoutPanel1.Controls.Add(pnlOrderSetting);
        flowLayoutPanel1.Controls.Add(pnlKhazaneSetting);
        flowLayoutPanel1.Controls.Add(pnlSanadSetting);
        flowLayoutPanel1.Controls.Add(pnlDepotSetting);
        flowLayoutPanel1.Controls.Add(pnlSanadStatusAccess);
        flowLayoutPanel1.Controls.Add(pnlCurrency);
        flowLayoutPanel1.Controls.Add(pnlOtherSetting);
        flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
        flowLayoutPanel1.Location = new System.Drawing.Point(3, 4);
        flowLayoutPanel1.Name = "flowLayoutPanel1";
        flowLayoutPanel1.Size = new System.Drawing.Size(538, 511);
        flowLayoutPanel1.TabIndex = 227;
        flowLayoutPanel1.WrapContents = false;
        // 
        // pnlPublicInfo
        // 
        pnlPublicInfo.Controls.Add(panel19);
        pnlPublicInfo.Controls.Add(ucGroupBox19);
        pnlPublicInfo.Controls.Add(chbCurrency);
        pnlPublicInfo.Controls.Add(chbMainNotinf);
        pnlPublicInfo.Controls.Add(btnSelectCashier);
        pnlPublicInfo.Controls.Add(btnAddCashier);
        pnlPublicInfo.Controls.Add(this.DGrid);
        pnlPublicInfo.Controls.Add(ucGroupBox2);
        pnlPublicInfo.Controls.Add(panel27);
        pnlPublicInfo.Controls.Add(label205);
        pnlPublicInfo.Controls.Add(txt_description);
        pnlPublicInfo.Controls.Add(Label4);
        pnlPublicInfo.Controls.Add(txt_name);
        pnlPublicInfo.Controls.Add(Label1);
        pnlPublicInfo.Controls.Add(ucGroupBox1);
        pnlPublicInfo.Location = new System.Drawing.Point(6, 3);
        pnlPublicInfo.Name = "pnlPublicInfo";
        pnlPublicInfo.Size = new System.Drawing.Size(512, 498);
        pnlPublicInfo.TabIndex = 0;
        // 
        // panel19
        // 
        panel19.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        panel19.Controls.Add(rbDashboard);
        panel19.Controls.Add(rbSimple);
        panel19.Controls.Add(rbCurrencyDashboard);
        panel19.Location = new System.Drawing.Point(9, 244);
        panel19.Name = "panel19";
        panel19.Size = new System.Drawing.Size(493, 34);
        panel19.TabIndex = 1076;
        // 
        // rbDashboard
        // 
        rbDashboard.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        rbDashboard.AutoSize = true;
        rbDashboard.Cursor = System.Windows.Forms.Cursors.Hand;
        rbDashboard.Font = new System.Drawing.Font("B Yekan", 9.75F);
        rbDashboard.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        rbDashboard.Location = new System.Drawing.Point(316, 3);
        rbDashboard.Name = "rbDashboard";
        rbDashboard.Size = new System.Drawing.Size(76, 24);
        rbDashboard.TabIndex = 1063;
        rbDashboard.Text = "[مدیریتی]";
        rbDashboard.UseVisualStyleBackColor = true;
        // 
        // rbSimple
        // 
        rbSimple.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        rbSimple.AutoSize = true;
        rbSimple.Cursor = System.Windows.Forms.Cursors.Hand;
        rbSimple.Font = new System.Drawing.Font("B Yekan", 9.75F);
        rbSimple.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        rbSimple.Location = new System.Drawing.Point(425, 3);
        rbSimple.Name = "rbSimple";
        rbSimple.Size = new System.Drawing.Size(60, 24);
        rbSimple.TabIndex = 1062;
        rbSimple.Text = "[ساده]";
        rbSimple.UseVisualStyleBackColor = true;
        // 
        // rbCurrencyDashboard
        // 
        rbCurrencyDashboard.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        rbCurrencyDashboard.AutoSize = true;
        rbCurrencyDashboard.Cursor = System.Windows.Forms.Cursors.Hand;
        rbCurrencyDashboard.Font = new System.Drawing.Font("B Yekan", 9.75F);
        rbCurrencyDashboard.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        rbCurrencyDashboard.Location = new System.Drawing.Point(217, 3);
        rbCurrencyDashboard.Name = "rbCurrencyDashboard";
        rbCurrencyDashboard.Size = new System.Drawing.Size(61, 24);
        rbCurrencyDashboard.TabIndex = 1060;
        rbCurrencyDashboard.Text = "[ارزی]";
        rbCurrencyDashboard.UseVisualStyleBackColor = true;
        // 
        // ucGroupBox19
        // 
        ucGroupBox19.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox19.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox19.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox19.HeadHeight = 30;
        ucGroupBox19.IsShowHeader = true;
        ucGroupBox19.Location = new System.Drawing.Point(4, 214);
        ucGroupBox19.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox19.Name = "ucGroupBox19";
        ucGroupBox19.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox19.Size = new System.Drawing.Size(504, 72);
        ucGroupBox19.TabIndex = 1077;
        ucGroupBox19.Title = "[پوسته برنامه]";
        // 
        // chbMainNotinf
        // 
        chbMainNotinf.AutoSize = true;
        chbMainNotinf.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        chbMainNotinf.Cursor = System.Windows.Forms.Cursors.Hand;
        chbMainNotinf.Font = new System.Drawing.Font("B Yekan", 9.75F);
        chbMainNotinf.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        chbMainNotinf.Location = new System.Drawing.Point(330, 143);
        chbMainNotinf.Name = "chbMainNotinf";
        chbMainNotinf.Size = new System.Drawing.Size(167, 24);
        chbMainNotinf.TabIndex = 1074;
        chbMainNotinf.Text = "[دریافت یادآوری های برنامه]";
        chbMainNotinf.UseVisualStyleBackColor = false;
        // 
        // btnSelectCashier
        // 
        btnSelectCashier.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        btnSelectCashier.BackColor = System.Drawing.Color.Transparent;
        btnSelectCashier.CornerType = FormCustom.UC.EnButtonCornerType.Square;
        btnSelectCashier.Cursor = System.Windows.Forms.Cursors.Hand;
        btnSelectCashier.DisplayText = "[انتخاب کاربر]";
        btnSelectCashier.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        btnSelectCashier.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        btnSelectCashier.IsShowMoreDetails = false;
        btnSelectCashier.Location = new System.Drawing.Point(15, 352);
        btnSelectCashier.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        btnSelectCashier.Name = "btnSelectCashier";
        btnSelectCashier.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        btnSelectCashier.Size = new System.Drawing.Size(105, 26);
        btnSelectCashier.TabIndex = 1073;
        btnSelectCashier.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        btnSelectCashier.Type = FormCustom.UC.EnButtonType.Close;
        btnSelectCashier.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSelectCashier_OnClick);
        // 
        // btnAddCashier
        // 
        btnAddCashier.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        btnAddCashier.BackColor = System.Drawing.Color.Transparent;
        btnAddCashier.CornerType = FormCustom.UC.EnButtonCornerType.Square;
        btnAddCashier.Cursor = System.Windows.Forms.Cursors.Hand;
        btnAddCashier.DisplayText = "[افزودن کاربر جدید]";
        btnAddCashier.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        btnAddCashier.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        btnAddCashier.IsShowMoreDetails = false;
        btnAddCashier.Location = new System.Drawing.Point(15, 324);
        btnAddCashier.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        btnAddCashier.Name = "btnAddCashier";
        btnAddCashier.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        btnAddCashier.Size = new System.Drawing.Size(105, 26);
        btnAddCashier.TabIndex = 1073;
        btnAddCashier.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        btnAddCashier.Type = FormCustom.UC.EnButtonType.Close;
        btnAddCashier.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnAddCashier_OnClick);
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
        this.DGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameDataGridViewTextBoxColumn,
            this.DataGridViewTextBoxColumn1,
            this.UserGuidDataGridViewTextBoxColumn,
            this.DataGridViewTextBoxColumn5,
            this.UserNameDataGridViewTextBoxColumn,
            this.DataGridViewTextBoxColumn7,
            this.DataGridViewCheckBoxColumn1,
            this.DateMDataGridViewTextBoxColumn});
        this.DGrid.DataSource = this.CashierBindingSource;
        dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle16.BackColor = System.Drawing.SystemColors.Window;
        dataGridViewCellStyle16.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        dataGridViewCellStyle16.ForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle16.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle16.SelectionForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle16.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        this.DGrid.DefaultCellStyle = dataGridViewCellStyle16;
        this.DGrid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
        this.DGrid.Location = new System.Drawing.Point(124, 322);
        this.DGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.DGrid.Name = "DGrid";
        this.DGrid.ReadOnly = true;
        this.DGrid.RowHeadersVisible = false;
        this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.DGrid.Size = new System.Drawing.Size(371, 165);
        this.DGrid.TabIndex = 1072;
        // 
        // NameDataGridViewTextBoxColumn
        // 
        this.NameDataGridViewTextBoxColumn.DataPropertyName = "Name";
        this.NameDataGridViewTextBoxColumn.HeaderText = "[نام]";
        this.NameDataGridViewTextBoxColumn.Name = "NameDataGridViewTextBoxColumn";
        this.NameDataGridViewTextBoxColumn.ReadOnly = true;
        // 
        // DataGridViewTextBoxColumn1
        // 
        this.DataGridViewTextBoxColumn1.DataPropertyName = "Guid";
        this.DataGridViewTextBoxColumn1.HeaderText = "Guid";
        this.DataGridViewTextBoxColumn1.Name = "DataGridViewTextBoxColumn1";
        this.DataGridViewTextBoxColumn1.ReadOnly = true;
        this.DataGridViewTextBoxColumn1.Visible = false;
        // 
        // UserGuidDataGridViewTextBoxColumn
        // 
        this.UserGuidDataGridViewTextBoxColumn.DataPropertyName = "UserGuid";
        this.UserGuidDataGridViewTextBoxColumn.HeaderText = "UserGuid";
        this.UserGuidDataGridViewTextBoxColumn.Name = "UserGuidDataGridViewTextBoxColumn";
        this.UserGuidDataGridViewTextBoxColumn.ReadOnly = true;
        this.UserGuidDataGridViewTextBoxColumn.Visible = false;
        // 
        // DataGridViewTextBoxColumn5
        // 
        this.DataGridViewTextBoxColumn5.DataPropertyName = "Modified";
        this.DataGridViewTextBoxColumn5.HeaderText = "Modified";
        this.DataGridViewTextBoxColumn5.Name = "DataGridViewTextBoxColumn5";
        this.DataGridViewTextBoxColumn5.ReadOnly = true;
        this.DataGridViewTextBoxColumn5.Visible = false;
        // 
        // UserNameDataGridViewTextBoxColumn
        // 
        this.UserNameDataGridViewTextBoxColumn.DataPropertyName = "UserName";
        this.UserNameDataGridViewTextBoxColumn.HeaderText = "UserName";
        this.UserNameDataGridViewTextBoxColumn.Name = "UserNameDataGridViewTextBoxColumn";
        this.UserNameDataGridViewTextBoxColumn.ReadOnly = true;
        this.UserNameDataGridViewTextBoxColumn.Visible = false;
        // 
        // DataGridViewTextBoxColumn7
        // 
        this.DataGridViewTextBoxColumn7.DataPropertyName = "Description";
        this.DataGridViewTextBoxColumn7.HeaderText = "Description";
        this.DataGridViewTextBoxColumn7.Name = "DataGridViewTextBoxColumn7";
        this.DataGridViewTextBoxColumn7.ReadOnly = true;
        this.DataGridViewTextBoxColumn7.Visible = false;
        // 
        // DataGridViewCheckBoxColumn1
        // 
        this.DataGridViewCheckBoxColumn1.DataPropertyName = "Status";
        this.DataGridViewCheckBoxColumn1.HeaderText = "Status";
        this.DataGridViewCheckBoxColumn1.Name = "DataGridViewCheckBoxColumn1";
        this.DataGridViewCheckBoxColumn1.ReadOnly = true;
        this.DataGridViewCheckBoxColumn1.Visible = false;
        // 
        // DateMDataGridViewTextBoxColumn
        // 
        this.DateMDataGridViewTextBoxColumn.DataPropertyName = "DateM";
        this.DateMDataGridViewTextBoxColumn.HeaderText = "DateM";
        this.DateMDataGridViewTextBoxColumn.Name = "DateMDataGridViewTextBoxColumn";
        this.DateMDataGridViewTextBoxColumn.ReadOnly = true;
        this.DateMDataGridViewTextBoxColumn.Visible = false;
        // 
        // CashierBindingSource
        // 
        this.CashierBindingSource.DataSource = typeof(EntityCache.Business.Accounting.CashierBusiness);
        // 
        // ucGroupBox2
        // 
        ucGroupBox2.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox2.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox2.HeadHeight = 30;
        ucGroupBox2.IsShowHeader = true;
        ucGroupBox2.Location = new System.Drawing.Point(4, 287);
        ucGroupBox2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox2.Name = "ucGroupBox2";
        ucGroupBox2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox2.Size = new System.Drawing.Size(504, 206);
        ucGroupBox2.TabIndex = 1071;
        ucGroupBox2.Title = "[لیست کاربران]";
        // 
        // panel27
        // 
        panel27.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        panel27.Controls.Add(rbtnDisableProduct_Error);
        panel27.Controls.Add(rbtnDisableProduct_Warning);
        panel27.Controls.Add(rbtnDisableProduct_None);
        panel27.Location = new System.Drawing.Point(149, 167);
        panel27.Name = "panel27";
        panel27.Size = new System.Drawing.Size(200, 34);
        panel27.TabIndex = 1069;
        // 
        // rbtnDisableProduct_Error
        // 
        rbtnDisableProduct_Error.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        rbtnDisableProduct_Error.AutoSize = true;
        rbtnDisableProduct_Error.Cursor = System.Windows.Forms.Cursors.Hand;
        rbtnDisableProduct_Error.Font = new System.Drawing.Font("B Yekan", 9.75F);
        rbtnDisableProduct_Error.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        rbtnDisableProduct_Error.Location = new System.Drawing.Point(145, 5);
        rbtnDisableProduct_Error.Name = "rbtnDisableProduct_Error";
        rbtnDisableProduct_Error.Size = new System.Drawing.Size(53, 24);
        rbtnDisableProduct_Error.TabIndex = 1057;
        rbtnDisableProduct_Error.Text = "[خطا]";
        rbtnDisableProduct_Error.UseVisualStyleBackColor = true;
        // 
        // rbtnDisableProduct_Warning
        // 
        rbtnDisableProduct_Warning.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        rbtnDisableProduct_Warning.AutoSize = true;
        rbtnDisableProduct_Warning.Cursor = System.Windows.Forms.Cursors.Hand;
        rbtnDisableProduct_Warning.Font = new System.Drawing.Font("B Yekan", 9.75F);
        rbtnDisableProduct_Warning.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        rbtnDisableProduct_Warning.Location = new System.Drawing.Point(67, 5);
        rbtnDisableProduct_Warning.Name = "rbtnDisableProduct_Warning";
        rbtnDisableProduct_Warning.Size = new System.Drawing.Size(71, 24);
        rbtnDisableProduct_Warning.TabIndex = 1059;
        rbtnDisableProduct_Warning.Text = "[هشدار]";
        rbtnDisableProduct_Warning.UseVisualStyleBackColor = true;
        // 
        // rbtnDisableProduct_None
        // 
        rbtnDisableProduct_None.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        rbtnDisableProduct_None.AutoSize = true;
        rbtnDisableProduct_None.Checked = true;
        rbtnDisableProduct_None.Cursor = System.Windows.Forms.Cursors.Hand;
        rbtnDisableProduct_None.Font = new System.Drawing.Font("B Yekan", 9.75F);
        rbtnDisableProduct_None.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        rbtnDisableProduct_None.Location = new System.Drawing.Point(-9, 5);
        rbtnDisableProduct_None.Name = "rbtnDisableProduct_None";
        rbtnDisableProduct_None.Size = new System.Drawing.Size(74, 24);
        rbtnDisableProduct_None.TabIndex = 1061;
        rbtnDisableProduct_None.TabStop = true;
        rbtnDisableProduct_None.Text = "[بی تاثیر]";
        rbtnDisableProduct_None.UseVisualStyleBackColor = true;
        // 
        // label205
        // 
        label205.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        label205.Font = new System.Drawing.Font("B Yekan", 9.75F);
        label205.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        label205.Location = new System.Drawing.Point(294, 176);
        label205.Name = "label205";
        label205.Size = new System.Drawing.Size(203, 21);
        label205.TabIndex = 1070;
        label205.Text = "[ثبت و ویرایش کالای غیرفعال]";
        // 
        // txt_description
        // 
        txt_description.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        txt_description.Font = new System.Drawing.Font("B Yekan", 9.75F);
        txt_description.Location = new System.Drawing.Point(15, 74);
        txt_description.Multiline = true;
        txt_description.Name = "txt_description";
        txt_description.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        txt_description.Size = new System.Drawing.Size(368, 65);
        txt_description.TabIndex = 11;
        // 
        // Label4
        // 
        Label4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        Label4.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        Label4.Font = new System.Drawing.Font("B Yekan", 9.75F);
        Label4.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        Label4.Location = new System.Drawing.Point(389, 74);
        Label4.Name = "Label4";
        Label4.Size = new System.Drawing.Size(112, 21);
        Label4.TabIndex = 10;
        Label4.Text = "[توضیحات :]";
        Label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // txt_name
        // 
        txt_name.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        txt_name.Font = new System.Drawing.Font("B Yekan", 9.75F);
        txt_name.Location = new System.Drawing.Point(15, 41);
        txt_name.Name = "txt_name";
        txt_name.Size = new System.Drawing.Size(368, 27);
        txt_name.TabIndex = 3;
        txt_name.KeyDown += new System.Windows.Forms.KeyEventHandler(txt_name_KeyDown);
        // 
        // Label1
        // 
        Label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        Label1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        Label1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        Label1.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        Label1.Location = new System.Drawing.Point(389, 44);
        Label1.Name = "Label1";
        Label1.Size = new System.Drawing.Size(112, 21);
        Label1.TabIndex = 2;
        Label1.Text = "[عنوان گروه کاربری:]";
        Label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // ucGroupBox1
        // 
        ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox1.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox1.HeadHeight = 30;
        ucGroupBox1.IsShowHeader = true;
        ucGroupBox1.Location = new System.Drawing.Point(4, 7);
        ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox1.Name = "ucGroupBox1";
        ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox1.Size = new System.Drawing.Size(504, 205);
        ucGroupBox1.TabIndex = 0;
        ucGroupBox1.Title = "[مشخصات عمومی]";
        // 
        // pnlProductInfo
        // 
        pnlProductInfo.Controls.Add(panel24);
        pnlProductInfo.Controls.Add(ucKardexAccessList1);
        pnlProductInfo.Controls.Add(UC_Groupping);
        pnlProductInfo.Controls.Add(Label14);
        pnlProductInfo.Location = new System.Drawing.Point(6, 507);
        pnlProductInfo.Name = "pnlProductInfo";
        pnlProductInfo.Size = new System.Drawing.Size(512, 498);
        pnlProductInfo.TabIndex = 221;
        pnlProductInfo.Visible = false;
        // 
        // panel24
        // 
        panel24.Controls.Add(panel25);
        panel24.Controls.Add(ucKardexAccessList2);
        panel24.Controls.Add(ucProductGroup1);
        panel24.Controls.Add(label2);
        panel24.Location = new System.Drawing.Point(8, 8);
        panel24.Name = "panel24";
        panel24.Size = new System.Drawing.Size(512, 498);
        panel24.TabIndex = 222;
        panel24.Visible = false;
        // 
        // panel25
        // 
        panel25.Controls.Add(ucKardexAccessList3);
        panel25.Controls.Add(ucProductGroup2);
        panel25.Controls.Add(label3);
        panel25.Location = new System.Drawing.Point(8, 8);
        panel25.Name = "panel25";
        panel25.Size = new System.Drawing.Size(512, 498);
        panel25.TabIndex = 222;
        panel25.Visible = false;
        // 
        // ucKardexAccessList3
        // 
        ucKardexAccessList3.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucKardexAccessList3.Location = new System.Drawing.Point(15, 302);
        ucKardexAccessList3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        ucKardexAccessList3.Name = "ucKardexAccessList3";
        ucKardexAccessList3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucKardexAccessList3.Size = new System.Drawing.Size(480, 192);
        ucKardexAccessList3.TabIndex = 28;
        // 
        // ucProductGroup2
        // 
        ucProductGroup2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        ucProductGroup2.CurrentGroupGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
        ucProductGroup2.IsCheckBoxTree = true;
        ucProductGroup2.Location = new System.Drawing.Point(15, 86);
        ucProductGroup2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucProductGroup2.Name = "ucProductGroup2";
        ucProductGroup2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucProductGroup2.SelectedGroupGuids = (System.Collections.Generic.List<System.Guid>)resources.GetObject("ucProductGroup2.SelectedGroupGuids");
        ucProductGroup2.Size = new System.Drawing.Size(480, 208);
        ucProductGroup2.TabIndex = 27;
        // 
        // label3
        // 
        label3.BackColor = System.Drawing.Color.Transparent;
        label3.ForeColor = System.Drawing.Color.Red;
        label3.Location = new System.Drawing.Point(4, 10);
        label3.Name = "label3";
        label3.Size = new System.Drawing.Size(498, 71);
        label3.TabIndex = 26;
        label3.Text = resources.GetString("label3.Text");
        label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // ucKardexAccessList2
        // 
        ucKardexAccessList2.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucKardexAccessList2.Location = new System.Drawing.Point(15, 302);
        ucKardexAccessList2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        ucKardexAccessList2.Name = "ucKardexAccessList2";
        ucKardexAccessList2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucKardexAccessList2.Size = new System.Drawing.Size(480, 192);
        ucKardexAccessList2.TabIndex = 28;
        // 
        // ucProductGroup1
        // 
        ucProductGroup1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        ucProductGroup1.CurrentGroupGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
        ucProductGroup1.IsCheckBoxTree = true;
        ucProductGroup1.Location = new System.Drawing.Point(15, 86);
        ucProductGroup1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucProductGroup1.Name = "ucProductGroup1";
        ucProductGroup1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucProductGroup1.SelectedGroupGuids = (System.Collections.Generic.List<System.Guid>)resources.GetObject("ucProductGroup1.SelectedGroupGuids");
        ucProductGroup1.Size = new System.Drawing.Size(480, 208);
        ucProductGroup1.TabIndex = 27;
        // 
        // label2
        // 
        label2.BackColor = System.Drawing.Color.Transparent;
        label2.ForeColor = System.Drawing.Color.Red;
        label2.Location = new System.Drawing.Point(4, 10);
        label2.Name = "label2";
        label2.Size = new System.Drawing.Size(498, 71);
        label2.TabIndex = 26;
        label2.Text = resources.GetString("label2.Text");
        label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // ucKardexAccessList1
        // 
        ucKardexAccessList1.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucKardexAccessList1.Location = new System.Drawing.Point(15, 302);
        ucKardexAccessList1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        ucKardexAccessList1.Name = "ucKardexAccessList1";
        ucKardexAccessList1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucKardexAccessList1.Size = new System.Drawing.Size(480, 192);
        ucKardexAccessList1.TabIndex = 28;
        // 
        // UC_Groupping
        // 
        UC_Groupping.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        UC_Groupping.CurrentGroupGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
        UC_Groupping.IsCheckBoxTree = true;
        UC_Groupping.Location = new System.Drawing.Point(15, 86);
        UC_Groupping.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        UC_Groupping.Name = "UC_Groupping";
        UC_Groupping.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        UC_Groupping.SelectedGroupGuids = (System.Collections.Generic.List<System.Guid>)resources.GetObject("UC_Groupping.SelectedGroupGuids");
        UC_Groupping.Size = new System.Drawing.Size(480, 208);
        UC_Groupping.TabIndex = 27;
        UC_Groupping.SelectedGroupChanged += new Action(UC_Groupping_SelectedGroupChanged);
        // 
        // Label14
        // 
        Label14.BackColor = System.Drawing.Color.Transparent;
        Label14.ForeColor = System.Drawing.Color.Red;
        Label14.Location = new System.Drawing.Point(4, 10);
        Label14.Name = "Label14";
        Label14.Size = new System.Drawing.Size(498, 71);
        Label14.TabIndex = 26;
        Label14.Text = resources.GetString("Label14.Text");
        Label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // pnlHesabInfo
        // 
        pnlHesabInfo.Controls.Add(Label15);
        pnlHesabInfo.Controls.Add(this.DGTafsilLevel);
        pnlHesabInfo.Location = new System.Drawing.Point(6, 1011);
        pnlHesabInfo.Name = "pnlHesabInfo";
        pnlHesabInfo.Size = new System.Drawing.Size(512, 498);
        pnlHesabInfo.TabIndex = 222;
        pnlHesabInfo.Visible = false;
        // 
        // Label15
        // 
        Label15.BackColor = System.Drawing.Color.Transparent;
        Label15.ForeColor = System.Drawing.Color.Red;
        Label15.Location = new System.Drawing.Point(15, 8);
        Label15.Name = "Label15";
        Label15.Size = new System.Drawing.Size(480, 77);
        Label15.TabIndex = 27;
        Label15.Text = resources.GetString("Label15.Text");
        Label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // DGTafsilLevel
        // 
        this.DGTafsilLevel.AllowUserToAddRows = false;
        this.DGTafsilLevel.AllowUserToDeleteRows = false;
        this.DGTafsilLevel.AllowUserToResizeRows = false;
        this.DGTafsilLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.DGTafsilLevel.AutoGenerateColumns = false;
        this.DGTafsilLevel.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this.DGTafsilLevel.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.DGTafsilLevel.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DGTafsil_JustList_Checked,
            this.DGTafsil_Checked,
            this.DGTafsil_Guid,
            this.DGTafsil_Name,
            this.DataGridViewTextBoxColumn3,
            this.DataGridViewTextBoxColumn4});
        this.DGTafsilLevel.DataSource = this.TafsilLevelBindingSource;
        dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle17.BackColor = System.Drawing.SystemColors.Window;
        dataGridViewCellStyle17.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        dataGridViewCellStyle17.ForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle17.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle17.SelectionForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle17.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        this.DGTafsilLevel.DefaultCellStyle = dataGridViewCellStyle17;
        this.DGTafsilLevel.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
        this.DGTafsilLevel.Location = new System.Drawing.Point(14, 88);
        this.DGTafsilLevel.Name = "DGTafsilLevel";
        this.DGTafsilLevel.ReadOnly = true;
        this.DGTafsilLevel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.DGTafsilLevel.RowHeadersVisible = false;
        this.DGTafsilLevel.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.DGTafsilLevel.Size = new System.Drawing.Size(484, 407);
        this.DGTafsilLevel.TabIndex = 26;
        this.DGTafsilLevel.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGTafsilLevel_CellClick);
        // 
        // DGTafsil_JustList_Checked
        // 
        this.DGTafsil_JustList_Checked.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.DGTafsil_JustList_Checked.DataPropertyName = "Checked";
        this.DGTafsil_JustList_Checked.FillWeight = 20.30457F;
        this.DGTafsil_JustList_Checked.HeaderText = "[لیست]";
        this.DGTafsil_JustList_Checked.Name = "DGTafsil_JustList_Checked";
        this.DGTafsil_JustList_Checked.ReadOnly = true;
        this.DGTafsil_JustList_Checked.Width = 54;
        // 
        // DGTafsil_Checked
        // 
        this.DGTafsil_Checked.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.DGTafsil_Checked.DataPropertyName = "IsChecked";
        this.DGTafsil_Checked.HeaderText = "[موجودی و گردش]";
        this.DGTafsil_Checked.Name = "DGTafsil_Checked";
        this.DGTafsil_Checked.ReadOnly = true;
        this.DGTafsil_Checked.Width = 106;
        // 
        // DGTafsil_Guid
        // 
        this.DGTafsil_Guid.DataPropertyName = "Guid";
        this.DGTafsil_Guid.HeaderText = "Guid";
        this.DGTafsil_Guid.Name = "DGTafsil_Guid";
        this.DGTafsil_Guid.ReadOnly = true;
        this.DGTafsil_Guid.Visible = false;
        // 
        // DGTafsil_Name
        // 
        this.DGTafsil_Name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        this.DGTafsil_Name.DataPropertyName = "Name";
        this.DGTafsil_Name.FillWeight = 179.6954F;
        this.DGTafsil_Name.HeaderText = "[نام]";
        this.DGTafsil_Name.Name = "DGTafsil_Name";
        this.DGTafsil_Name.ReadOnly = true;
        // 
        // DataGridViewTextBoxColumn3
        // 
        this.DataGridViewTextBoxColumn3.DataPropertyName = "CodeMin";
        this.DataGridViewTextBoxColumn3.HeaderText = "CodeMin";
        this.DataGridViewTextBoxColumn3.Name = "DataGridViewTextBoxColumn3";
        this.DataGridViewTextBoxColumn3.ReadOnly = true;
        this.DataGridViewTextBoxColumn3.Visible = false;
        // 
        // DataGridViewTextBoxColumn4
        // 
        this.DataGridViewTextBoxColumn4.DataPropertyName = "CodeMax";
        this.DataGridViewTextBoxColumn4.HeaderText = "CodeMax";
        this.DataGridViewTextBoxColumn4.Name = "DataGridViewTextBoxColumn4";
        this.DataGridViewTextBoxColumn4.ReadOnly = true;
        this.DataGridViewTextBoxColumn4.Visible = false;
        // 
        // TafsilLevelBindingSource
        // 
        this.TafsilLevelBindingSource.DataSource = typeof(EntityCache.Business.Accounting.TafsilGroupBusiness);
        // 
        // pnlOrderSetting
        // 
        pnlOrderSetting.Controls.Add(flowLayoutPanel2);
        pnlOrderSetting.Location = new System.Drawing.Point(6, 1515);
        pnlOrderSetting.Name = "pnlOrderSetting";
        pnlOrderSetting.Size = new System.Drawing.Size(512, 498);
        pnlOrderSetting.TabIndex = 223;
        pnlOrderSetting.Visible = false;
        // 
        // flowLayoutPanel2
        // 
        flowLayoutPanel2.AutoScroll = true;
        flowLayoutPanel2.Controls.Add(panel4);
        flowLayoutPanel2.Controls.Add(panel5);
        flowLayoutPanel2.Controls.Add(panel6);
        flowLayoutPanel2.Controls.Add(panel7);
        flowLayoutPanel2.Controls.Add(panel9);
        flowLayoutPanel2.Controls.Add(panel10);
        flowLayoutPanel2.Controls.Add(panel11);
        flowLayoutPanel2.Controls.Add(panel12);
        flowLayoutPanel2.Controls.Add(panel13);
        flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
        flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
        flowLayoutPanel2.Location = new System.Drawing.Point(0, 0);
        flowLayoutPanel2.Name = "flowLayoutPanel2";
        flowLayoutPanel2.Size = new System.Drawing.Size(512, 498);
        flowLayoutPanel2.TabIndex = 228;
        flowLayoutPanel2.WrapContents = false;
        // 
        // panel4
        // 
        panel4.Controls.Add(ucSellTaxAccepted);
        panel4.Controls.Add(ucSellTaxFailed);
        panel4.Controls.Add(ucSellSendToTax);
        panel4.Controls.Add(ucSellAfterEdit);
        panel4.Controls.Add(ucSellFromClients);
        panel4.Controls.Add(ucSellFromAccounting);
        panel4.Controls.Add(ucGroupBox3);
        panel4.Location = new System.Drawing.Point(4, 3);
        panel4.Name = "panel4";
        panel4.Size = new System.Drawing.Size(488, 231);
        panel4.TabIndex = 1078;
        // 
        // ucSellTaxAccepted
        // 
        ucSellTaxAccepted.BackColor = System.Drawing.Color.Transparent;
        ucSellTaxAccepted.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucSellTaxAccepted.Location = new System.Drawing.Point(4, 195);
        ucSellTaxAccepted.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucSellTaxAccepted.Name = "ucSellTaxAccepted";
        ucSellTaxAccepted.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucSellTaxAccepted.Size = new System.Drawing.Size(473, 32);
        ucSellTaxAccepted.TabIndex = 1078;
        ucSellTaxAccepted.Title = "[وضعیت پس از تایید در سامانه مودیان]";
        // 
        // ucSellTaxFailed
        // 
        ucSellTaxFailed.BackColor = System.Drawing.Color.Transparent;
        ucSellTaxFailed.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucSellTaxFailed.Location = new System.Drawing.Point(4, 164);
        ucSellTaxFailed.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucSellTaxFailed.Name = "ucSellTaxFailed";
        ucSellTaxFailed.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucSellTaxFailed.Size = new System.Drawing.Size(473, 32);
        ucSellTaxFailed.TabIndex = 1077;
        ucSellTaxFailed.Title = "[وضعیت پس از رد در سامانه مودیان]";
        // 
        // ucSellSendToTax
        // 
        ucSellSendToTax.BackColor = System.Drawing.Color.Transparent;
        ucSellSendToTax.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucSellSendToTax.Location = new System.Drawing.Point(4, 133);
        ucSellSendToTax.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucSellSendToTax.Name = "ucSellSendToTax";
        ucSellSendToTax.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucSellSendToTax.Size = new System.Drawing.Size(473, 32);
        ucSellSendToTax.TabIndex = 1076;
        ucSellSendToTax.Title = "[وضعیت پس از ارسال به سامانه مودیان]";
        // 
        // ucSellAfterEdit
        // 
        ucSellAfterEdit.BackColor = System.Drawing.Color.Transparent;
        ucSellAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucSellAfterEdit.Location = new System.Drawing.Point(4, 102);
        ucSellAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucSellAfterEdit.Name = "ucSellAfterEdit";
        ucSellAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucSellAfterEdit.Size = new System.Drawing.Size(473, 32);
        ucSellAfterEdit.TabIndex = 1075;
        ucSellAfterEdit.Title = "[وضعیت پس از ویرایش]";
        // 
        // ucSellFromClients
        // 
        ucSellFromClients.BackColor = System.Drawing.Color.Transparent;
        ucSellFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucSellFromClients.Location = new System.Drawing.Point(4, 71);
        ucSellFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucSellFromClients.Name = "ucSellFromClients";
        ucSellFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucSellFromClients.Size = new System.Drawing.Size(473, 32);
        ucSellFromClients.TabIndex = 1074;
        ucSellFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
        // 
        // ucSellFromAccounting
        // 
        ucSellFromAccounting.BackColor = System.Drawing.Color.Transparent;
        ucSellFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucSellFromAccounting.Location = new System.Drawing.Point(4, 40);
        ucSellFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucSellFromAccounting.Name = "ucSellFromAccounting";
        ucSellFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucSellFromAccounting.Size = new System.Drawing.Size(473, 32);
        ucSellFromAccounting.TabIndex = 1073;
        ucSellFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
        // 
        // ucGroupBox3
        // 
        ucGroupBox3.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox3.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
        ucGroupBox3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox3.HeadHeight = 30;
        ucGroupBox3.IsShowHeader = true;
        ucGroupBox3.Location = new System.Drawing.Point(0, 0);
        ucGroupBox3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox3.Name = "ucGroupBox3";
        ucGroupBox3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox3.Size = new System.Drawing.Size(488, 231);
        ucGroupBox3.TabIndex = 1072;
        ucGroupBox3.Title = "[تنظیمات فاکتور فروش]";
        // 
        // panel5
        // 
        panel5.Controls.Add(ucBuyAfterEdit);
        panel5.Controls.Add(ucBuyFromClients);
        panel5.Controls.Add(ucBuyFromAccounting);
        panel5.Controls.Add(ucGroupBox5);
        panel5.Dock = System.Windows.Forms.DockStyle.Fill;
        panel5.Location = new System.Drawing.Point(4, 240);
        panel5.Name = "panel5";
        panel5.Size = new System.Drawing.Size(488, 146);
        panel5.TabIndex = 1079;
        // 
        // ucBuyAfterEdit
        // 
        ucBuyAfterEdit.BackColor = System.Drawing.Color.Transparent;
        ucBuyAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucBuyAfterEdit.Location = new System.Drawing.Point(4, 102);
        ucBuyAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucBuyAfterEdit.Name = "ucBuyAfterEdit";
        ucBuyAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucBuyAfterEdit.Size = new System.Drawing.Size(473, 32);
        ucBuyAfterEdit.TabIndex = 1075;
        ucBuyAfterEdit.Title = "[وضعیت پس از ویرایش]";
        // 
        // ucBuyFromClients
        // 
        ucBuyFromClients.BackColor = System.Drawing.Color.Transparent;
        ucBuyFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucBuyFromClients.Location = new System.Drawing.Point(4, 71);
        ucBuyFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucBuyFromClients.Name = "ucBuyFromClients";
        ucBuyFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucBuyFromClients.Size = new System.Drawing.Size(473, 32);
        ucBuyFromClients.TabIndex = 1074;
        ucBuyFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
        // 
        // ucBuyFromAccounting
        // 
        ucBuyFromAccounting.BackColor = System.Drawing.Color.Transparent;
        ucBuyFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucBuyFromAccounting.Location = new System.Drawing.Point(4, 40);
        ucBuyFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucBuyFromAccounting.Name = "ucBuyFromAccounting";
        ucBuyFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucBuyFromAccounting.Size = new System.Drawing.Size(473, 32);
        ucBuyFromAccounting.TabIndex = 1073;
        ucBuyFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
        // 
        // ucGroupBox5
        // 
        ucGroupBox5.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox5.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox5.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox5.HeadHeight = 30;
        ucGroupBox5.IsShowHeader = true;
        ucGroupBox5.Location = new System.Drawing.Point(1, 5);
        ucGroupBox5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox5.Name = "ucGroupBox5";
        ucGroupBox5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox5.Size = new System.Drawing.Size(487, 139);
        ucGroupBox5.TabIndex = 1072;
        ucGroupBox5.Title = "[تنظیمات فاکتور خرید]";
        // 
        // panel6
        // 
        panel6.Controls.Add(ucBackSellAfterEdit);
        panel6.Controls.Add(ucBackSellFromClients);
        panel6.Controls.Add(ucBackSellFromAccounting);
        panel6.Controls.Add(ucGroupBox4);
        panel6.Dock = System.Windows.Forms.DockStyle.Fill;
        panel6.Location = new System.Drawing.Point(4, 392);
        panel6.Name = "panel6";
        panel6.Size = new System.Drawing.Size(488, 146);
        panel6.TabIndex = 1080;
        // 
        // ucBackSellAfterEdit
        // 
        ucBackSellAfterEdit.BackColor = System.Drawing.Color.Transparent;
        ucBackSellAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucBackSellAfterEdit.Location = new System.Drawing.Point(4, 102);
        ucBackSellAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucBackSellAfterEdit.Name = "ucBackSellAfterEdit";
        ucBackSellAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucBackSellAfterEdit.Size = new System.Drawing.Size(473, 32);
        ucBackSellAfterEdit.TabIndex = 1075;
        ucBackSellAfterEdit.Title = "[وضعیت پس از ویرایش]";
        // 
        // ucBackSellFromClients
        // 
        ucBackSellFromClients.BackColor = System.Drawing.Color.Transparent;
        ucBackSellFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucBackSellFromClients.Location = new System.Drawing.Point(4, 71);
        ucBackSellFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucBackSellFromClients.Name = "ucBackSellFromClients";
        ucBackSellFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucBackSellFromClients.Size = new System.Drawing.Size(473, 32);
        ucBackSellFromClients.TabIndex = 1074;
        ucBackSellFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
        // 
        // ucBackSellFromAccounting
        // 
        ucBackSellFromAccounting.BackColor = System.Drawing.Color.Transparent;
        ucBackSellFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucBackSellFromAccounting.Location = new System.Drawing.Point(4, 40);
        ucBackSellFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucBackSellFromAccounting.Name = "ucBackSellFromAccounting";
        ucBackSellFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucBackSellFromAccounting.Size = new System.Drawing.Size(473, 32);
        ucBackSellFromAccounting.TabIndex = 1073;
        ucBackSellFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
        // 
        // ucGroupBox4
        // 
        ucGroupBox4.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox4.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox4.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox4.HeadHeight = 30;
        ucGroupBox4.IsShowHeader = true;
        ucGroupBox4.Location = new System.Drawing.Point(1, 5);
        ucGroupBox4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox4.Name = "ucGroupBox4";
        ucGroupBox4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox4.Size = new System.Drawing.Size(487, 139);
        ucGroupBox4.TabIndex = 1072;
        ucGroupBox4.Title = "[تنظیمات فاکتور برگشت از فروش]";
        // 
        // panel7
        // 
        panel7.Controls.Add(ucBackBuyAfterEdit);
        panel7.Controls.Add(ucBackBuyFromClients);
        panel7.Controls.Add(ucBackBuyFromAccounting);
        panel7.Controls.Add(ucGroupBox6);
        panel7.Dock = System.Windows.Forms.DockStyle.Fill;
        panel7.Location = new System.Drawing.Point(4, 544);
        panel7.Name = "panel7";
        panel7.Size = new System.Drawing.Size(488, 146);
        panel7.TabIndex = 1081;
        // 
        // ucBackBuyAfterEdit
        // 
        ucBackBuyAfterEdit.BackColor = System.Drawing.Color.Transparent;
        ucBackBuyAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucBackBuyAfterEdit.Location = new System.Drawing.Point(4, 102);
        ucBackBuyAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucBackBuyAfterEdit.Name = "ucBackBuyAfterEdit";
        ucBackBuyAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucBackBuyAfterEdit.Size = new System.Drawing.Size(473, 32);
        ucBackBuyAfterEdit.TabIndex = 1075;
        ucBackBuyAfterEdit.Title = "[وضعیت پس از ویرایش]";
        // 
        // ucBackBuyFromClients
        // 
        ucBackBuyFromClients.BackColor = System.Drawing.Color.Transparent;
        ucBackBuyFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucBackBuyFromClients.Location = new System.Drawing.Point(4, 71);
        ucBackBuyFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucBackBuyFromClients.Name = "ucBackBuyFromClients";
        ucBackBuyFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucBackBuyFromClients.Size = new System.Drawing.Size(473, 32);
        ucBackBuyFromClients.TabIndex = 1074;
        ucBackBuyFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
        // 
        // ucBackBuyFromAccounting
        // 
        ucBackBuyFromAccounting.BackColor = System.Drawing.Color.Transparent;
        ucBackBuyFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucBackBuyFromAccounting.Location = new System.Drawing.Point(4, 40);
        ucBackBuyFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucBackBuyFromAccounting.Name = "ucBackBuyFromAccounting";
        ucBackBuyFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucBackBuyFromAccounting.Size = new System.Drawing.Size(473, 32);
        ucBackBuyFromAccounting.TabIndex = 1073;
        ucBackBuyFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
        // 
        // ucGroupBox6
        // 
        ucGroupBox6.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox6.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox6.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox6.HeadHeight = 30;
        ucGroupBox6.IsShowHeader = true;
        ucGroupBox6.Location = new System.Drawing.Point(1, 5);
        ucGroupBox6.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox6.Name = "ucGroupBox6";
        ucGroupBox6.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox6.Size = new System.Drawing.Size(487, 139);
        ucGroupBox6.TabIndex = 1072;
        ucGroupBox6.Title = "[تنظیمات فاکتور برگشت از خرید]";
        // 
        // panel9
        // 
        panel9.Controls.Add(ucPishFactorAfterEdit);
        panel9.Controls.Add(ucPishFactorFromClients);
        panel9.Controls.Add(ucPishFactorFromAccounting);
        panel9.Controls.Add(ucGroupBox8);
        panel9.Dock = System.Windows.Forms.DockStyle.Fill;
        panel9.Location = new System.Drawing.Point(4, 696);
        panel9.Name = "panel9";
        panel9.Size = new System.Drawing.Size(488, 146);
        panel9.TabIndex = 1083;
        // 
        // ucPishFactorAfterEdit
        // 
        ucPishFactorAfterEdit.BackColor = System.Drawing.Color.Transparent;
        ucPishFactorAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucPishFactorAfterEdit.Location = new System.Drawing.Point(4, 102);
        ucPishFactorAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucPishFactorAfterEdit.Name = "ucPishFactorAfterEdit";
        ucPishFactorAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucPishFactorAfterEdit.Size = new System.Drawing.Size(473, 32);
        ucPishFactorAfterEdit.TabIndex = 1075;
        ucPishFactorAfterEdit.Title = "[وضعیت پس از ویرایش]";
        // 
        // ucPishFactorFromClients
        // 
        ucPishFactorFromClients.BackColor = System.Drawing.Color.Transparent;
        ucPishFactorFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucPishFactorFromClients.Location = new System.Drawing.Point(4, 71);
        ucPishFactorFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucPishFactorFromClients.Name = "ucPishFactorFromClients";
        ucPishFactorFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucPishFactorFromClients.Size = new System.Drawing.Size(473, 32);
        ucPishFactorFromClients.TabIndex = 1074;
        ucPishFactorFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
        // 
        // ucPishFactorFromAccounting
        // 
        ucPishFactorFromAccounting.BackColor = System.Drawing.Color.Transparent;
        ucPishFactorFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucPishFactorFromAccounting.Location = new System.Drawing.Point(4, 40);
        ucPishFactorFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucPishFactorFromAccounting.Name = "ucPishFactorFromAccounting";
        ucPishFactorFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucPishFactorFromAccounting.Size = new System.Drawing.Size(473, 32);
        ucPishFactorFromAccounting.TabIndex = 1073;
        ucPishFactorFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
        // 
        // ucGroupBox8
        // 
        ucGroupBox8.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox8.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox8.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox8.HeadHeight = 30;
        ucGroupBox8.IsShowHeader = true;
        ucGroupBox8.Location = new System.Drawing.Point(1, 5);
        ucGroupBox8.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox8.Name = "ucGroupBox8";
        ucGroupBox8.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox8.Size = new System.Drawing.Size(487, 139);
        ucGroupBox8.TabIndex = 1072;
        ucGroupBox8.Title = "[تنظیمات پیش فاکتور فروش]";
        // 
        // panel10
        // 
        panel10.Controls.Add(ucPreBuyAfterEdit);
        panel10.Controls.Add(ucPreBuyFromClients);
        panel10.Controls.Add(ucPreBuyFromAccounting);
        panel10.Controls.Add(ucGroupBox9);
        panel10.Dock = System.Windows.Forms.DockStyle.Fill;
        panel10.Location = new System.Drawing.Point(4, 848);
        panel10.Name = "panel10";
        panel10.Size = new System.Drawing.Size(488, 146);
        panel10.TabIndex = 1084;
        // 
        // ucPreBuyAfterEdit
        // 
        ucPreBuyAfterEdit.BackColor = System.Drawing.Color.Transparent;
        ucPreBuyAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucPreBuyAfterEdit.Location = new System.Drawing.Point(4, 102);
        ucPreBuyAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucPreBuyAfterEdit.Name = "ucPreBuyAfterEdit";
        ucPreBuyAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucPreBuyAfterEdit.Size = new System.Drawing.Size(473, 32);
        ucPreBuyAfterEdit.TabIndex = 1075;
        ucPreBuyAfterEdit.Title = "[وضعیت پس از ویرایش]";
        // 
        // ucPreBuyFromClients
        // 
        ucPreBuyFromClients.BackColor = System.Drawing.Color.Transparent;
        ucPreBuyFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucPreBuyFromClients.Location = new System.Drawing.Point(4, 71);
        ucPreBuyFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucPreBuyFromClients.Name = "ucPreBuyFromClients";
        ucPreBuyFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucPreBuyFromClients.Size = new System.Drawing.Size(473, 32);
        ucPreBuyFromClients.TabIndex = 1074;
        ucPreBuyFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
        // 
        // ucPreBuyFromAccounting
        // 
        ucPreBuyFromAccounting.BackColor = System.Drawing.Color.Transparent;
        ucPreBuyFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucPreBuyFromAccounting.Location = new System.Drawing.Point(4, 40);
        ucPreBuyFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucPreBuyFromAccounting.Name = "ucPreBuyFromAccounting";
        ucPreBuyFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucPreBuyFromAccounting.Size = new System.Drawing.Size(473, 32);
        ucPreBuyFromAccounting.TabIndex = 1073;
        ucPreBuyFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
        // 
        // ucGroupBox9
        // 
        ucGroupBox9.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox9.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox9.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox9.HeadHeight = 30;
        ucGroupBox9.IsShowHeader = true;
        ucGroupBox9.Location = new System.Drawing.Point(1, 5);
        ucGroupBox9.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox9.Name = "ucGroupBox9";
        ucGroupBox9.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox9.Size = new System.Drawing.Size(487, 139);
        ucGroupBox9.TabIndex = 1072;
        ucGroupBox9.Title = "[تنظیمات درخواست خرید]";
        // 
        // panel11
        // 
        panel11.Controls.Add(ucZayeatAfterEdit);
        panel11.Controls.Add(ucZayeatFromClients);
        panel11.Controls.Add(ucZayeatFromAccounting);
        panel11.Controls.Add(ucGroupBox10);
        panel11.Dock = System.Windows.Forms.DockStyle.Fill;
        panel11.Location = new System.Drawing.Point(4, 1000);
        panel11.Name = "panel11";
        panel11.Size = new System.Drawing.Size(488, 146);
        panel11.TabIndex = 1085;
        // 
        // ucZayeatAfterEdit
        // 
        ucZayeatAfterEdit.BackColor = System.Drawing.Color.Transparent;
        ucZayeatAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucZayeatAfterEdit.Location = new System.Drawing.Point(4, 102);
        ucZayeatAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucZayeatAfterEdit.Name = "ucZayeatAfterEdit";
        ucZayeatAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucZayeatAfterEdit.Size = new System.Drawing.Size(473, 32);
        ucZayeatAfterEdit.TabIndex = 1075;
        ucZayeatAfterEdit.Title = "[وضعیت پس از ویرایش]";
        // 
        // ucZayeatFromClients
        // 
        ucZayeatFromClients.BackColor = System.Drawing.Color.Transparent;
        ucZayeatFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucZayeatFromClients.Location = new System.Drawing.Point(4, 71);
        ucZayeatFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucZayeatFromClients.Name = "ucZayeatFromClients";
        ucZayeatFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucZayeatFromClients.Size = new System.Drawing.Size(473, 32);
        ucZayeatFromClients.TabIndex = 1074;
        ucZayeatFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
        // 
        // ucZayeatFromAccounting
        // 
        ucZayeatFromAccounting.BackColor = System.Drawing.Color.Transparent;
        ucZayeatFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucZayeatFromAccounting.Location = new System.Drawing.Point(4, 40);
        ucZayeatFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucZayeatFromAccounting.Name = "ucZayeatFromAccounting";
        ucZayeatFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucZayeatFromAccounting.Size = new System.Drawing.Size(473, 32);
        ucZayeatFromAccounting.TabIndex = 1073;
        ucZayeatFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
        // 
        // ucGroupBox10
        // 
        ucGroupBox10.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox10.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox10.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox10.HeadHeight = 30;
        ucGroupBox10.IsShowHeader = true;
        ucGroupBox10.Location = new System.Drawing.Point(1, 5);
        ucGroupBox10.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox10.Name = "ucGroupBox10";
        ucGroupBox10.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox10.Size = new System.Drawing.Size(487, 139);
        ucGroupBox10.TabIndex = 1072;
        ucGroupBox10.Title = "[تنظیمات فاکتور ضایعات]";
        // 
        // panel12
        // 
        panel12.Controls.Add(ucAmaniVorodAfterEdit);
        panel12.Controls.Add(ucAmaniVorodFromClients);
        panel12.Controls.Add(ucAmaniVorodFromAccounting);
        panel12.Controls.Add(ucGroupBox11);
        panel12.Dock = System.Windows.Forms.DockStyle.Fill;
        panel12.Location = new System.Drawing.Point(4, 1152);
        panel12.Name = "panel12";
        panel12.Size = new System.Drawing.Size(488, 146);
        panel12.TabIndex = 1086;
        // 
        // ucAmaniVorodAfterEdit
        // 
        ucAmaniVorodAfterEdit.BackColor = System.Drawing.Color.Transparent;
        ucAmaniVorodAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucAmaniVorodAfterEdit.Location = new System.Drawing.Point(4, 102);
        ucAmaniVorodAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucAmaniVorodAfterEdit.Name = "ucAmaniVorodAfterEdit";
        ucAmaniVorodAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucAmaniVorodAfterEdit.Size = new System.Drawing.Size(473, 32);
        ucAmaniVorodAfterEdit.TabIndex = 1075;
        ucAmaniVorodAfterEdit.Title = "[وضعیت پس از ویرایش]";
        // 
        // ucAmaniVorodFromClients
        // 
        ucAmaniVorodFromClients.BackColor = System.Drawing.Color.Transparent;
        ucAmaniVorodFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucAmaniVorodFromClients.Location = new System.Drawing.Point(4, 71);
        ucAmaniVorodFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucAmaniVorodFromClients.Name = "ucAmaniVorodFromClients";
        ucAmaniVorodFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucAmaniVorodFromClients.Size = new System.Drawing.Size(473, 32);
        ucAmaniVorodFromClients.TabIndex = 1074;
        ucAmaniVorodFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
        // 
        // ucAmaniVorodFromAccounting
        // 
        ucAmaniVorodFromAccounting.BackColor = System.Drawing.Color.Transparent;
        ucAmaniVorodFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucAmaniVorodFromAccounting.Location = new System.Drawing.Point(4, 40);
        ucAmaniVorodFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucAmaniVorodFromAccounting.Name = "ucAmaniVorodFromAccounting";
        ucAmaniVorodFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucAmaniVorodFromAccounting.Size = new System.Drawing.Size(473, 32);
        ucAmaniVorodFromAccounting.TabIndex = 1073;
        ucAmaniVorodFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
        // 
        // ucGroupBox11
        // 
        ucGroupBox11.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox11.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox11.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox11.HeadHeight = 30;
        ucGroupBox11.IsShowHeader = true;
        ucGroupBox11.Location = new System.Drawing.Point(1, 5);
        ucGroupBox11.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox11.Name = "ucGroupBox11";
        ucGroupBox11.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox11.Size = new System.Drawing.Size(487, 139);
        ucGroupBox11.TabIndex = 1072;
        ucGroupBox11.Title = "[تنظیمات فاکتور امانی وارده]";
        // 
        // panel13
        // 
        panel13.Controls.Add(ucAmaniKhorojAfterEdit);
        panel13.Controls.Add(ucAmaniKhorojFromClients);
        panel13.Controls.Add(ucAmaniKhorojFromAccounting);
        panel13.Controls.Add(ucGroupBox12);
        panel13.Dock = System.Windows.Forms.DockStyle.Fill;
        panel13.Location = new System.Drawing.Point(4, 1304);
        panel13.Name = "panel13";
        panel13.Size = new System.Drawing.Size(488, 146);
        panel13.TabIndex = 1087;
        // 
        // ucAmaniKhorojAfterEdit
        // 
        ucAmaniKhorojAfterEdit.BackColor = System.Drawing.Color.Transparent;
        ucAmaniKhorojAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucAmaniKhorojAfterEdit.Location = new System.Drawing.Point(4, 102);
        ucAmaniKhorojAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucAmaniKhorojAfterEdit.Name = "ucAmaniKhorojAfterEdit";
        ucAmaniKhorojAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucAmaniKhorojAfterEdit.Size = new System.Drawing.Size(473, 32);
        ucAmaniKhorojAfterEdit.TabIndex = 1075;
        ucAmaniKhorojAfterEdit.Title = "[وضعیت پس از ویرایش]";
        // 
        // ucAmaniKhorojFromClients
        // 
        ucAmaniKhorojFromClients.BackColor = System.Drawing.Color.Transparent;
        ucAmaniKhorojFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucAmaniKhorojFromClients.Location = new System.Drawing.Point(4, 71);
        ucAmaniKhorojFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucAmaniKhorojFromClients.Name = "ucAmaniKhorojFromClients";
        ucAmaniKhorojFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucAmaniKhorojFromClients.Size = new System.Drawing.Size(473, 32);
        ucAmaniKhorojFromClients.TabIndex = 1074;
        ucAmaniKhorojFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
        // 
        // ucAmaniKhorojFromAccounting
        // 
        ucAmaniKhorojFromAccounting.BackColor = System.Drawing.Color.Transparent;
        ucAmaniKhorojFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucAmaniKhorojFromAccounting.Location = new System.Drawing.Point(4, 40);
        ucAmaniKhorojFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucAmaniKhorojFromAccounting.Name = "ucAmaniKhorojFromAccounting";
        ucAmaniKhorojFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucAmaniKhorojFromAccounting.Size = new System.Drawing.Size(473, 32);
        ucAmaniKhorojFromAccounting.TabIndex = 1073;
        ucAmaniKhorojFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
        // 
        // ucGroupBox12
        // 
        ucGroupBox12.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox12.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox12.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox12.HeadHeight = 30;
        ucGroupBox12.IsShowHeader = true;
        ucGroupBox12.Location = new System.Drawing.Point(1, 5);
        ucGroupBox12.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox12.Name = "ucGroupBox12";
        ucGroupBox12.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox12.Size = new System.Drawing.Size(487, 139);
        ucGroupBox12.TabIndex = 1072;
        ucGroupBox12.Title = "[تنظیمات فاکتور امانی صادره]";
        // 
        // pnlKhazaneSetting
        // 
        pnlKhazaneSetting.Controls.Add(panel14);
        pnlKhazaneSetting.Controls.Add(panel8);
        pnlKhazaneSetting.Location = new System.Drawing.Point(6, 2019);
        pnlKhazaneSetting.Name = "pnlKhazaneSetting";
        pnlKhazaneSetting.Size = new System.Drawing.Size(512, 498);
        pnlKhazaneSetting.TabIndex = 224;
        pnlKhazaneSetting.Visible = false;
        // 
        // panel14
        // 
        panel14.Controls.Add(ucPardakhtSmsParser);
        panel14.Controls.Add(ucPardakhtAfterEdit);
        panel14.Controls.Add(ucPardakhtFromClients);
        panel14.Controls.Add(ucPardakhtFromAccounting);
        panel14.Controls.Add(ucGroupBox13);
        panel14.Location = new System.Drawing.Point(12, 183);
        panel14.Name = "panel14";
        panel14.Size = new System.Drawing.Size(498, 176);
        panel14.TabIndex = 1080;
        // 
        // ucPardakhtSmsParser
        // 
        ucPardakhtSmsParser.BackColor = System.Drawing.Color.Transparent;
        ucPardakhtSmsParser.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucPardakhtSmsParser.Location = new System.Drawing.Point(4, 133);
        ucPardakhtSmsParser.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucPardakhtSmsParser.Name = "ucPardakhtSmsParser";
        ucPardakhtSmsParser.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucPardakhtSmsParser.Size = new System.Drawing.Size(482, 32);
        ucPardakhtSmsParser.TabIndex = 1076;
        ucPardakhtSmsParser.Title = "[وضعیت اولیه ثبت از طریق پردازش پیامکی]";
        // 
        // ucPardakhtAfterEdit
        // 
        ucPardakhtAfterEdit.BackColor = System.Drawing.Color.Transparent;
        ucPardakhtAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucPardakhtAfterEdit.Location = new System.Drawing.Point(4, 102);
        ucPardakhtAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucPardakhtAfterEdit.Name = "ucPardakhtAfterEdit";
        ucPardakhtAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucPardakhtAfterEdit.Size = new System.Drawing.Size(482, 32);
        ucPardakhtAfterEdit.TabIndex = 1075;
        ucPardakhtAfterEdit.Title = "[وضعیت پس از ویرایش]";
        // 
        // ucPardakhtFromClients
        // 
        ucPardakhtFromClients.BackColor = System.Drawing.Color.Transparent;
        ucPardakhtFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucPardakhtFromClients.Location = new System.Drawing.Point(4, 71);
        ucPardakhtFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucPardakhtFromClients.Name = "ucPardakhtFromClients";
        ucPardakhtFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucPardakhtFromClients.Size = new System.Drawing.Size(482, 32);
        ucPardakhtFromClients.TabIndex = 1074;
        ucPardakhtFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
        // 
        // ucPardakhtFromAccounting
        // 
        ucPardakhtFromAccounting.BackColor = System.Drawing.Color.Transparent;
        ucPardakhtFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucPardakhtFromAccounting.Location = new System.Drawing.Point(4, 40);
        ucPardakhtFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucPardakhtFromAccounting.Name = "ucPardakhtFromAccounting";
        ucPardakhtFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucPardakhtFromAccounting.Size = new System.Drawing.Size(482, 32);
        ucPardakhtFromAccounting.TabIndex = 1073;
        ucPardakhtFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
        // 
        // ucGroupBox13
        // 
        ucGroupBox13.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox13.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox13.Dock = System.Windows.Forms.DockStyle.Fill;
        ucGroupBox13.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox13.HeadHeight = 30;
        ucGroupBox13.IsShowHeader = true;
        ucGroupBox13.Location = new System.Drawing.Point(0, 0);
        ucGroupBox13.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox13.Name = "ucGroupBox13";
        ucGroupBox13.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox13.Size = new System.Drawing.Size(498, 176);
        ucGroupBox13.TabIndex = 1072;
        ucGroupBox13.Title = "[تنظیمات سند پرداخت]";
        // 
        // panel8
        // 
        panel8.Controls.Add(ucReceptionSmsParser);
        panel8.Controls.Add(ucReceptionAfterEdit);
        panel8.Controls.Add(ucReceptionFromClients);
        panel8.Controls.Add(ucReceptionFromAccounting);
        panel8.Controls.Add(ucGroupBox7);
        panel8.Location = new System.Drawing.Point(11, 5);
        panel8.Name = "panel8";
        panel8.Size = new System.Drawing.Size(498, 175);
        panel8.TabIndex = 1079;
        // 
        // ucReceptionSmsParser
        // 
        ucReceptionSmsParser.BackColor = System.Drawing.Color.Transparent;
        ucReceptionSmsParser.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucReceptionSmsParser.Location = new System.Drawing.Point(4, 133);
        ucReceptionSmsParser.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucReceptionSmsParser.Name = "ucReceptionSmsParser";
        ucReceptionSmsParser.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucReceptionSmsParser.Size = new System.Drawing.Size(483, 32);
        ucReceptionSmsParser.TabIndex = 1076;
        ucReceptionSmsParser.Title = "[وضعیت اولیه ثبت از طریق پردازش پیامکی]";
        // 
        // ucReceptionAfterEdit
        // 
        ucReceptionAfterEdit.BackColor = System.Drawing.Color.Transparent;
        ucReceptionAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucReceptionAfterEdit.Location = new System.Drawing.Point(4, 102);
        ucReceptionAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucReceptionAfterEdit.Name = "ucReceptionAfterEdit";
        ucReceptionAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucReceptionAfterEdit.Size = new System.Drawing.Size(483, 32);
        ucReceptionAfterEdit.TabIndex = 1075;
        ucReceptionAfterEdit.Title = "وضعیت پس از ویرایش";
        // 
        // ucReceptionFromClients
        // 
        ucReceptionFromClients.BackColor = System.Drawing.Color.Transparent;
        ucReceptionFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucReceptionFromClients.Location = new System.Drawing.Point(4, 71);
        ucReceptionFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucReceptionFromClients.Name = "ucReceptionFromClients";
        ucReceptionFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucReceptionFromClients.Size = new System.Drawing.Size(483, 32);
        ucReceptionFromClients.TabIndex = 1074;
        ucReceptionFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
        // 
        // ucReceptionFromAccounting
        // 
        ucReceptionFromAccounting.BackColor = System.Drawing.Color.Transparent;
        ucReceptionFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucReceptionFromAccounting.Location = new System.Drawing.Point(4, 40);
        ucReceptionFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucReceptionFromAccounting.Name = "ucReceptionFromAccounting";
        ucReceptionFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucReceptionFromAccounting.Size = new System.Drawing.Size(483, 32);
        ucReceptionFromAccounting.TabIndex = 1073;
        ucReceptionFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
        // 
        // ucGroupBox7
        // 
        ucGroupBox7.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox7.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox7.Dock = System.Windows.Forms.DockStyle.Fill;
        ucGroupBox7.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox7.HeadHeight = 30;
        ucGroupBox7.IsShowHeader = true;
        ucGroupBox7.Location = new System.Drawing.Point(0, 0);
        ucGroupBox7.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox7.Name = "ucGroupBox7";
        ucGroupBox7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox7.Size = new System.Drawing.Size(498, 175);
        ucGroupBox7.TabIndex = 1072;
        ucGroupBox7.Title = "[تنظیمات سند دریافت]";
        // 
        // pnlSanadSetting
        // 
        pnlSanadSetting.Controls.Add(panel16);
        pnlSanadSetting.Controls.Add(panel15);
        pnlSanadSetting.Location = new System.Drawing.Point(6, 2523);
        pnlSanadSetting.Name = "pnlSanadSetting";
        pnlSanadSetting.Size = new System.Drawing.Size(512, 498);
        pnlSanadSetting.TabIndex = 225;
        pnlSanadSetting.Visible = false;
        // 
        // panel16
        // 
        panel16.Controls.Add(ucSanadChequeInsert);
        panel16.Controls.Add(ucGroupBox15);
        panel16.Location = new System.Drawing.Point(7, 128);
        panel16.Name = "panel16";
        panel16.Size = new System.Drawing.Size(498, 79);
        panel16.TabIndex = 1082;
        // 
        // ucSanadChequeInsert
        // 
        ucSanadChequeInsert.BackColor = System.Drawing.Color.Transparent;
        ucSanadChequeInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucSanadChequeInsert.Location = new System.Drawing.Point(4, 35);
        ucSanadChequeInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucSanadChequeInsert.Name = "ucSanadChequeInsert";
        ucSanadChequeInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucSanadChequeInsert.Size = new System.Drawing.Size(482, 32);
        ucSanadChequeInsert.TabIndex = 1073;
        ucSanadChequeInsert.Title = "[وضعیت اولیه ثبت]";
        // 
        // ucGroupBox15
        // 
        ucGroupBox15.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox15.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox15.Dock = System.Windows.Forms.DockStyle.Fill;
        ucGroupBox15.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox15.HeadHeight = 30;
        ucGroupBox15.IsShowHeader = true;
        ucGroupBox15.Location = new System.Drawing.Point(0, 0);
        ucGroupBox15.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox15.Name = "ucGroupBox15";
        ucGroupBox15.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox15.Size = new System.Drawing.Size(498, 79);
        ucGroupBox15.TabIndex = 1072;
        ucGroupBox15.Title = "[تنظیمات سند چک ها]";
        // 
        // panel15
        // 
        panel15.Controls.Add(ucSanadAfterEdit);
        panel15.Controls.Add(ucSanadInsert);
        panel15.Controls.Add(ucGroupBox14);
        panel15.Location = new System.Drawing.Point(7, 8);
        panel15.Name = "panel15";
        panel15.Size = new System.Drawing.Size(498, 118);
        panel15.TabIndex = 1081;
        // 
        // ucSanadAfterEdit
        // 
        ucSanadAfterEdit.BackColor = System.Drawing.Color.Transparent;
        ucSanadAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucSanadAfterEdit.Location = new System.Drawing.Point(4, 69);
        ucSanadAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucSanadAfterEdit.Name = "ucSanadAfterEdit";
        ucSanadAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucSanadAfterEdit.Size = new System.Drawing.Size(482, 32);
        ucSanadAfterEdit.TabIndex = 1075;
        ucSanadAfterEdit.Title = "[وضعیت پس از ویرایش]";
        // 
        // ucSanadInsert
        // 
        ucSanadInsert.BackColor = System.Drawing.Color.Transparent;
        ucSanadInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucSanadInsert.Location = new System.Drawing.Point(4, 36);
        ucSanadInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucSanadInsert.Name = "ucSanadInsert";
        ucSanadInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucSanadInsert.Size = new System.Drawing.Size(482, 32);
        ucSanadInsert.TabIndex = 1073;
        ucSanadInsert.Title = "[وضعیت اولیه ثبت]";
        // 
        // ucGroupBox14
        // 
        ucGroupBox14.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox14.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox14.Dock = System.Windows.Forms.DockStyle.Fill;
        ucGroupBox14.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox14.HeadHeight = 30;
        ucGroupBox14.IsShowHeader = true;
        ucGroupBox14.Location = new System.Drawing.Point(0, 0);
        ucGroupBox14.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox14.Name = "ucGroupBox14";
        ucGroupBox14.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox14.Size = new System.Drawing.Size(498, 118);
        ucGroupBox14.TabIndex = 1072;
        ucGroupBox14.Title = "[تنظیمات سند حسابداری]";
        // 
        // pnlDepotSetting
        // 
        pnlDepotSetting.Controls.Add(panel21);
        pnlDepotSetting.Controls.Add(panel18);
        pnlDepotSetting.Controls.Add(panel17);
        pnlDepotSetting.Location = new System.Drawing.Point(6, 3027);
        pnlDepotSetting.Name = "pnlDepotSetting";
        pnlDepotSetting.Size = new System.Drawing.Size(512, 498);
        pnlDepotSetting.TabIndex = 226;
        pnlDepotSetting.Visible = false;
        // 
        // panel21
        // 
        panel21.Controls.Add(panel22);
        panel21.Controls.Add(panel23);
        panel21.Location = new System.Drawing.Point(8, 8);
        panel21.Name = "panel21";
        panel21.Size = new System.Drawing.Size(512, 498);
        panel21.TabIndex = 1084;
        panel21.Visible = false;
        // 
        // panel22
        // 
        panel22.Controls.Add(ucSanadStatusReportSelect1);
        panel22.Controls.Add(ucSanadStatusReportSelect2);
        panel22.Controls.Add(ucGroupBox20);
        panel22.Location = new System.Drawing.Point(7, 7);
        panel22.Name = "panel22";
        panel22.Size = new System.Drawing.Size(498, 118);
        panel22.TabIndex = 1083;
        // 
        // ucSanadStatusReportSelect1
        // 
        ucSanadStatusReportSelect1.BackColor = System.Drawing.Color.Transparent;
        ucSanadStatusReportSelect1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucSanadStatusReportSelect1.Location = new System.Drawing.Point(4, 69);
        ucSanadStatusReportSelect1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucSanadStatusReportSelect1.Name = "ucSanadStatusReportSelect1";
        ucSanadStatusReportSelect1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucSanadStatusReportSelect1.Size = new System.Drawing.Size(482, 32);
        ucSanadStatusReportSelect1.TabIndex = 1075;
        ucSanadStatusReportSelect1.Title = "[وضعیت پس از ویرایش]";
        // 
        // ucSanadStatusReportSelect2
        // 
        ucSanadStatusReportSelect2.BackColor = System.Drawing.Color.Transparent;
        ucSanadStatusReportSelect2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucSanadStatusReportSelect2.Location = new System.Drawing.Point(4, 36);
        ucSanadStatusReportSelect2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucSanadStatusReportSelect2.Name = "ucSanadStatusReportSelect2";
        ucSanadStatusReportSelect2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucSanadStatusReportSelect2.Size = new System.Drawing.Size(482, 32);
        ucSanadStatusReportSelect2.TabIndex = 1073;
        ucSanadStatusReportSelect2.Title = "[وضعیت اولیه ثبت]";
        // 
        // ucGroupBox20
        // 
        ucGroupBox20.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox20.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox20.Dock = System.Windows.Forms.DockStyle.Fill;
        ucGroupBox20.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox20.HeadHeight = 30;
        ucGroupBox20.IsShowHeader = true;
        ucGroupBox20.Location = new System.Drawing.Point(0, 0);
        ucGroupBox20.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox20.Name = "ucGroupBox20";
        ucGroupBox20.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox20.Size = new System.Drawing.Size(498, 118);
        ucGroupBox20.TabIndex = 1072;
        ucGroupBox20.Title = "[تنظیمات سند انبارگردانی]";
        // 
        // panel23
        // 
        panel23.Controls.Add(ucSanadStatusReportSelect3);
        panel23.Controls.Add(ucSanadStatusReportSelect4);
        panel23.Controls.Add(ucGroupBox21);
        panel23.Location = new System.Drawing.Point(7, 131);
        panel23.Name = "panel23";
        panel23.Size = new System.Drawing.Size(498, 118);
        panel23.TabIndex = 1082;
        // 
        // ucSanadStatusReportSelect3
        // 
        ucSanadStatusReportSelect3.BackColor = System.Drawing.Color.Transparent;
        ucSanadStatusReportSelect3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucSanadStatusReportSelect3.Location = new System.Drawing.Point(4, 69);
        ucSanadStatusReportSelect3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucSanadStatusReportSelect3.Name = "ucSanadStatusReportSelect3";
        ucSanadStatusReportSelect3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucSanadStatusReportSelect3.Size = new System.Drawing.Size(482, 32);
        ucSanadStatusReportSelect3.TabIndex = 1075;
        ucSanadStatusReportSelect3.Title = "[وضعیت پس از ویرایش]";
        // 
        // ucSanadStatusReportSelect4
        // 
        ucSanadStatusReportSelect4.BackColor = System.Drawing.Color.Transparent;
        ucSanadStatusReportSelect4.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucSanadStatusReportSelect4.Location = new System.Drawing.Point(4, 36);
        ucSanadStatusReportSelect4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucSanadStatusReportSelect4.Name = "ucSanadStatusReportSelect4";
        ucSanadStatusReportSelect4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucSanadStatusReportSelect4.Size = new System.Drawing.Size(482, 32);
        ucSanadStatusReportSelect4.TabIndex = 1073;
        ucSanadStatusReportSelect4.Title = "[وضعیت اولیه ثبت]";
        // 
        // ucGroupBox21
        // 
        ucGroupBox21.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox21.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox21.Dock = System.Windows.Forms.DockStyle.Fill;
        ucGroupBox21.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox21.HeadHeight = 30;
        ucGroupBox21.IsShowHeader = true;
        ucGroupBox21.Location = new System.Drawing.Point(0, 0);
        ucGroupBox21.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox21.Name = "ucGroupBox21";
        ucGroupBox21.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox21.Size = new System.Drawing.Size(498, 118);
        ucGroupBox21.TabIndex = 1072;
        ucGroupBox21.Title = "[تنظیمات سند رسید تحویل کالا]";
        // 
        // panel18
        // 
        panel18.Controls.Add(ucAnbarGardaniAfterEdit);
        panel18.Controls.Add(ucAnbarGardaniInsert);
        panel18.Controls.Add(ucGroupBox17);
        panel18.Location = new System.Drawing.Point(7, 7);
        panel18.Name = "panel18";
        panel18.Size = new System.Drawing.Size(498, 118);
        panel18.TabIndex = 1083;
        // 
        // ucAnbarGardaniAfterEdit
        // 
        ucAnbarGardaniAfterEdit.BackColor = System.Drawing.Color.Transparent;
        ucAnbarGardaniAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucAnbarGardaniAfterEdit.Location = new System.Drawing.Point(4, 69);
        ucAnbarGardaniAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucAnbarGardaniAfterEdit.Name = "ucAnbarGardaniAfterEdit";
        ucAnbarGardaniAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucAnbarGardaniAfterEdit.Size = new System.Drawing.Size(482, 32);
        ucAnbarGardaniAfterEdit.TabIndex = 1075;
        ucAnbarGardaniAfterEdit.Title = "[وضعیت پس از ویرایش]";
        // 
        // ucAnbarGardaniInsert
        // 
        ucAnbarGardaniInsert.BackColor = System.Drawing.Color.Transparent;
        ucAnbarGardaniInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucAnbarGardaniInsert.Location = new System.Drawing.Point(4, 36);
        ucAnbarGardaniInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucAnbarGardaniInsert.Name = "ucAnbarGardaniInsert";
        ucAnbarGardaniInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucAnbarGardaniInsert.Size = new System.Drawing.Size(482, 32);
        ucAnbarGardaniInsert.TabIndex = 1073;
        ucAnbarGardaniInsert.Title = "[وضعیت اولیه ثبت]";
        // 
        // ucGroupBox17
        // 
        ucGroupBox17.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox17.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox17.Dock = System.Windows.Forms.DockStyle.Fill;
        ucGroupBox17.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox17.HeadHeight = 30;
        ucGroupBox17.IsShowHeader = true;
        ucGroupBox17.Location = new System.Drawing.Point(0, 0);
        ucGroupBox17.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox17.Name = "ucGroupBox17";
        ucGroupBox17.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox17.Size = new System.Drawing.Size(498, 118);
        ucGroupBox17.TabIndex = 1072;
        ucGroupBox17.Title = "[تنظیمات سند انبارگردانی]";
        // 
        // panel17
        // 
        panel17.Controls.Add(ucResidAfterEdit);
        panel17.Controls.Add(ucResidInsert);
        panel17.Controls.Add(ucGroupBox16);
        panel17.Location = new System.Drawing.Point(7, 131);
        panel17.Name = "panel17";
        panel17.Size = new System.Drawing.Size(498, 118);
        panel17.TabIndex = 1082;
        // 
        // ucResidAfterEdit
        // 
        ucResidAfterEdit.BackColor = System.Drawing.Color.Transparent;
        ucResidAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucResidAfterEdit.Location = new System.Drawing.Point(4, 69);
        ucResidAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucResidAfterEdit.Name = "ucResidAfterEdit";
        ucResidAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucResidAfterEdit.Size = new System.Drawing.Size(482, 32);
        ucResidAfterEdit.TabIndex = 1075;
        ucResidAfterEdit.Title = "[وضعیت پس از ویرایش]";
        // 
        // ucResidInsert
        // 
        ucResidInsert.BackColor = System.Drawing.Color.Transparent;
        ucResidInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucResidInsert.Location = new System.Drawing.Point(4, 36);
        ucResidInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucResidInsert.Name = "ucResidInsert";
        ucResidInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucResidInsert.Size = new System.Drawing.Size(482, 32);
        ucResidInsert.TabIndex = 1073;
        ucResidInsert.Title = "[وضعیت اولیه ثبت]";
        // 
        // ucGroupBox16
        // 
        ucGroupBox16.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox16.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox16.Dock = System.Windows.Forms.DockStyle.Fill;
        ucGroupBox16.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox16.HeadHeight = 30;
        ucGroupBox16.IsShowHeader = true;
        ucGroupBox16.Location = new System.Drawing.Point(0, 0);
        ucGroupBox16.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox16.Name = "ucGroupBox16";
        ucGroupBox16.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox16.Size = new System.Drawing.Size(498, 118);
        ucGroupBox16.TabIndex = 1072;
        ucGroupBox16.Title = "[تنظیمات سند رسید تحویل کالا]";
        // 
        // pnlSanadStatusAccess
        // 
        pnlSanadStatusAccess.Controls.Add(ucSanadStatusAccess1);
        pnlSanadStatusAccess.Location = new System.Drawing.Point(6, 3531);
        pnlSanadStatusAccess.Name = "pnlSanadStatusAccess";
        pnlSanadStatusAccess.Size = new System.Drawing.Size(512, 498);
        pnlSanadStatusAccess.TabIndex = 227;
        pnlSanadStatusAccess.Visible = false;
        // 
        // ucSanadStatusAccess1
        // 
        ucSanadStatusAccess1.ContextGuid = null;
        ucSanadStatusAccess1.Dock = System.Windows.Forms.DockStyle.Fill;
        ucSanadStatusAccess1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucSanadStatusAccess1.Location = new System.Drawing.Point(0, 0);
        ucSanadStatusAccess1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucSanadStatusAccess1.Name = "ucSanadStatusAccess1";
        ucSanadStatusAccess1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucSanadStatusAccess1.Size = new System.Drawing.Size(512, 498);
        ucSanadStatusAccess1.TabIndex = 0;
        // 
        // pnlCurrency
        // 
        pnlCurrency.Controls.Add(ucSelectCurrencyDoshbord1);
        pnlCurrency.Location = new System.Drawing.Point(6, 4035);
        pnlCurrency.Name = "pnlCurrency";
        pnlCurrency.Size = new System.Drawing.Size(512, 498);
        pnlCurrency.TabIndex = 1079;
        pnlCurrency.Visible = false;
        // 
        // ucSelectCurrencyDoshbord1
        // 
        ucSelectCurrencyDoshbord1.ContextGuid = null;
        ucSelectCurrencyDoshbord1.Font = new System.Drawing.Font("B Yekan", 9.75F);
        ucSelectCurrencyDoshbord1.Location = new System.Drawing.Point(4, 5);
        ucSelectCurrencyDoshbord1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucSelectCurrencyDoshbord1.Name = "ucSelectCurrencyDoshbord1";
        ucSelectCurrencyDoshbord1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucSelectCurrencyDoshbord1.Size = new System.Drawing.Size(505, 488);
        ucSelectCurrencyDoshbord1.TabIndex = 0;
        // 
        // pnlOtherSetting
        // 
        pnlOtherSetting.Controls.Add(flowLayoutPanel3);
        pnlOtherSetting.Location = new System.Drawing.Point(6, 4539);
        pnlOtherSetting.Name = "pnlOtherSetting";
        pnlOtherSetting.Size = new System.Drawing.Size(512, 498);
        pnlOtherSetting.TabIndex = 228;
        pnlOtherSetting.Visible = false;
        // 
        // flowLayoutPanel3
        // 
        flowLayoutPanel3.AutoScroll = true;
        flowLayoutPanel3.Controls.Add(panel20);
        flowLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
        flowLayoutPanel3.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
        flowLayoutPanel3.Location = new System.Drawing.Point(0, 0);
        flowLayoutPanel3.Name = "flowLayoutPanel3";
        flowLayoutPanel3.Size = new System.Drawing.Size(512, 498);
        flowLayoutPanel3.TabIndex = 228;
        flowLayoutPanel3.WrapContents = false;
        // 
        // panel20
        // 
        panel20.Controls.Add(ucSarNakhEdit);
        panel20.Controls.Add(ucSarNakhAdd);
        panel20.Controls.Add(ucGroupBox18);
        panel20.Location = new System.Drawing.Point(21, 3);
        panel20.Name = "panel20";
        panel20.Size = new System.Drawing.Size(488, 127);
        panel20.TabIndex = 1078;
        // 
        // ucSarNakhEdit
        // 
        ucSarNakhEdit.BackColor = System.Drawing.Color.Transparent;
        ucSarNakhEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucSarNakhEdit.Location = new System.Drawing.Point(4, 75);
        ucSarNakhEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucSarNakhEdit.Name = "ucSarNakhEdit";
        ucSarNakhEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucSarNakhEdit.Size = new System.Drawing.Size(473, 32);
        ucSarNakhEdit.TabIndex = 1074;
        ucSarNakhEdit.Title = "[وضعیت پس از ویرایش]";
        // 
        // ucSarNakhAdd
        // 
        ucSarNakhAdd.BackColor = System.Drawing.Color.Transparent;
        ucSarNakhAdd.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucSarNakhAdd.Location = new System.Drawing.Point(4, 40);
        ucSarNakhAdd.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucSarNakhAdd.Name = "ucSarNakhAdd";
        ucSarNakhAdd.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucSarNakhAdd.Size = new System.Drawing.Size(473, 32);
        ucSarNakhAdd.TabIndex = 1073;
        ucSarNakhAdd.Title = "[وضعیت اولیه ثبت]";
        // 
        // ucGroupBox18
        // 
        ucGroupBox18.BackColor = System.Drawing.Color.Transparent;
        ucGroupBox18.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
        ucGroupBox18.Dock = System.Windows.Forms.DockStyle.Fill;
        ucGroupBox18.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        ucGroupBox18.HeadHeight = 30;
        ucGroupBox18.IsShowHeader = true;
        ucGroupBox18.Location = new System.Drawing.Point(0, 0);
        ucGroupBox18.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ucGroupBox18.Name = "ucGroupBox18";
        ucGroupBox18.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ucGroupBox18.Size = new System.Drawing.Size(488, 127);
        ucGroupBox18.TabIndex = 1072;
        ucGroupBox18.Title = "[تنظیمات سرنخ های فروش]";
        // 
        // panel2
        // 
        panel2.BackColor = System.Drawing.Color.White;
        panel2.Controls.Add(flowLayoutPanel1);
        panel2.Controls.Add(btnSabt);
        panel2.Controls.Add(btn_cancel);
        panel2.Dock = System.Windows.Forms.DockStyle.Fill;
        panel2.Location = new System.Drawing.Point(0, 0);
        panel2.Name = "panel2";
        panel2.Size = new System.Drawing.Size(548, 561);
        panel2.TabIndex = 164;
        // 
        // btnSabt
        // 
        btnSabt.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        btnSabt.BackColor = System.Drawing.Color.Transparent;
        btnSabt.CornerType = FormCustom.UC.EnButtonCornerType.Square;
        btnSabt.Cursor = System.Windows.Forms.Cursors.Hand;
        btnSabt.DisplayText = "[تایید (F5)]";
        btnSabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        btnSabt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        btnSabt.IsShowMoreDetails = false;
        btnSabt.Location = new System.Drawing.Point(185, 523);
        btnSabt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        btnSabt.Name = "btnSabt";
        btnSabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        btnSabt.Size = new System.Drawing.Size(284, 30);
        btnSabt.TabIndex = 2;
        btnSabt.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        btnSabt.Type = FormCustom.UC.EnButtonType.Submit;
        btnSabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(btnSabt_OnClick);
        // 
        // btn_cancel
        // 
        btn_cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        btn_cancel.BackColor = System.Drawing.Color.Transparent;
        btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.Square;
        btn_cancel.Cursor = System.Windows.Forms.Cursors.Hand;
        btn_cancel.DisplayText = "[انصراف (Esc)]";
        btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        btn_cancel.IsShowMoreDetails = false;
        btn_cancel.Location = new System.Drawing.Point(26, 523);
        btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        btn_cancel.Name = "btn_cancel";
        btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        btn_cancel.Size = new System.Drawing.Size(156, 30);
        btn_cancel.TabIndex = 154;
        btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        btn_cancel.Type = FormCustom.UC.EnButtonType.Close;
        btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(btn_cancel_OnClick);
        // 
        // panel1
        // 
        panel1.BackgroundImage = Properties.Resources._41;
        panel1.Controls.Add(panel3);
        panel1.Controls.Add(pictureBox1);
        panel1.Dock = System.Windows.Forms.DockStyle.Right;
        panel1.Location = new System.Drawing.Point(548, 0);
        panel1.Name = "panel1";
        panel1.Size = new System.Drawing.Size(236, 561);
        panel1.TabIndex = 163;
        // 
        // chbCurrency
        // 
        chbCurrency.AutoSize = true;
        chbCurrency.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        chbCurrency.Cursor = System.Windows.Forms.Cursors.Hand;
        chbCurrency.Font = new System.Drawing.Font("B Yekan", 9.75F);
        chbCurrency.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        chbCurrency.Location = new System.Drawing.Point(112, 141);
        chbCurrency.Name = "chbCurrency";
        chbCurrency.Size = new System.Drawing.Size(142, 24);
        chbCurrency.TabIndex = 1074;
        chbCurrency.Text = "[دریافت اطلاعات ارزها]";
        chbCurrency.UseVisualStyleBackColor = false;
        // 
        // frmUserNew
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(784, 561);
        Controls.Add(panel2);
        Controls.Add(panel1);
        Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
        Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "frmUserNew";
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = "[مدیریت گروه کاربری]";
        FormClosed += new System.Windows.Forms.FormClosedEventHandler(frmUserNew_FormClosed);
        KeyDown += new System.Windows.Forms.KeyEventHandler(frmUserNew_KeyDown);
        panel3.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)pictureBox2).EndInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox7).EndInit();
        ((System.ComponentModel.ISupportInitialize)picSanadStatusReportAccess_).EndInit();
        ((System.ComponentModel.ISupportInitialize)picSanadSetting_).EndInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox9).EndInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox6).EndInit();
        ((System.ComponentModel.ISupportInitialize)picDepotSetting_).EndInit();
        ((System.ComponentModel.ISupportInitialize)picKhazaneSetting_).EndInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox8).EndInit();
        ((System.ComponentModel.ISupportInitialize)picOrderSetting_).EndInit();
        ((System.ComponentModel.ISupportInitialize)pictureBoxDropDone).EndInit();
        ((System.ComponentModel.ISupportInitialize)picSanadStatusReportAccess).EndInit();
        ((System.ComponentModel.ISupportInitialize)picSanadSetting).EndInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox5).EndInit();
        ((System.ComponentModel.ISupportInitialize)picOtherSetting).EndInit();
        ((System.ComponentModel.ISupportInitialize)picDepotSetting).EndInit();
        ((System.ComponentModel.ISupportInitialize)picKhazaneSetting).EndInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox4).EndInit();
        ((System.ComponentModel.ISupportInitialize)picOrderSetting).EndInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox3).EndInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
        flowLayoutPanel1.ResumeLayout(false);
        pnlPublicInfo.ResumeLayout(false);
        pnlPublicInfo.PerformLayout();
        panel19.ResumeLayout(false);
        panel19.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)this.DGrid).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.CashierBindingSource).EndInit();
        panel27.ResumeLayout(false);
        panel27.PerformLayout();
        pnlProductInfo.ResumeLayout(false);
        panel24.ResumeLayout(false);
        panel25.ResumeLayout(false);
        pnlHesabInfo.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.DGTafsilLevel).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.TafsilLevelBindingSource).EndInit();
        pnlOrderSetting.ResumeLayout(false);
        flowLayoutPanel2.ResumeLayout(false);
        panel4.ResumeLayout(false);
        panel5.ResumeLayout(false);
        panel6.ResumeLayout(false);
        panel7.ResumeLayout(false);
        panel9.ResumeLayout(false);
        panel10.ResumeLayout(false);
        panel11.ResumeLayout(false);
        panel12.ResumeLayout(false);
        panel13.ResumeLayout(false);
        pnlKhazaneSetting.ResumeLayout(false);
        panel14.ResumeLayout(false);
        panel8.ResumeLayout(false);
        pnlSanadSetting.ResumeLayout(false);
        panel16.ResumeLayout(false);
        panel15.ResumeLayout(false);
        pnlDepotSetting.ResumeLayout(false);
        panel21.ResumeLayout(false);
        panel22.ResumeLayout(false);
        panel23.ResumeLayout(false);
        panel18.ResumeLayout(false);
        panel17.ResumeLayout(false);
        pnlSanadStatusAccess.ResumeLayout(false);
        pnlCurrency.ResumeLayout(false);
        pnlOtherSetting.ResumeLayout(false);
        flowLayoutPanel3.ResumeLayout(false);
        panel20.ResumeLayout(false);
        panel2.ResumeLayout(false);
        panel1.ResumeLayout(false);
        ResumeLayout(false);
    }

}
