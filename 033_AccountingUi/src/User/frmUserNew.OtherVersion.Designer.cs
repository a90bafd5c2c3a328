using FormCustom.UC;

namespace AccountingUi.User
{
    partial class frmUserNew
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUserNew));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel3 = new System.Windows.Forms.Panel();
            this.picSanadStatusReportAccess_ = new System.Windows.Forms.PictureBox();
            this.picSanadSetting_ = new System.Windows.Forms.PictureBox();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.picDepotSetting_ = new System.Windows.Forms.PictureBox();
            this.picKhazaneSetting_ = new System.Windows.Forms.PictureBox();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.picOrderSetting_ = new System.Windows.Forms.PictureBox();
            this.pictureBoxDropDone = new System.Windows.Forms.PictureBox();
            this.picSanadStatusReportAccess = new System.Windows.Forms.PictureBox();
            this.picSanadSetting = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.picDepotSetting = new System.Windows.Forms.PictureBox();
            this.picKhazaneSetting = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.picOrderSetting = new System.Windows.Forms.PictureBox();
            this.lblOrderSetting = new System.Windows.Forms.Label();
            this.lblDepotSetting = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.lblKhazaneSetting = new System.Windows.Forms.Label();
            this.lblSanadStatusReportAccess = new System.Windows.Forms.Label();
            this.lblPublicInfo = new System.Windows.Forms.Label();
            this.lblSanadSetting = new System.Windows.Forms.Label();
            this.lblProductInfo = new System.Windows.Forms.Label();
            this.lblHesabInfo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlPublicInfo = new System.Windows.Forms.Panel();
            this.btnSelectCashier = new FormCustom.UC.UcButtons();
            this.btnAddCashier = new FormCustom.UC.UcButtons();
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
            this.ucGroupBox2 = new FormCustom.UC.UcGroupBox();
            this.panel27 = new System.Windows.Forms.Panel();
            this.rbtnDisableProduct_Error = new System.Windows.Forms.RadioButton();
            this.rbtnDisableProduct_Warning = new System.Windows.Forms.RadioButton();
            this.rbtnDisableProduct_None = new System.Windows.Forms.RadioButton();
            this.label205 = new System.Windows.Forms.Label();
            this.chbDashboard = new System.Windows.Forms.CheckBox();
            this.txt_description = new System.Windows.Forms.TextBox();
            this.Label4 = new System.Windows.Forms.Label();
            this.txt_name = new System.Windows.Forms.TextBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.pnlProductInfo = new System.Windows.Forms.Panel();
            this.ucKardexAccessList1 = new AccountingUi.User.UcKardexAccessList();
            this.UC_Groupping = new AccountingUi.Products.products_group.UcProductGroup();
            this.Label14 = new System.Windows.Forms.Label();
            this.pnlHesabInfo = new System.Windows.Forms.Panel();
            this.Label15 = new System.Windows.Forms.Label();
            this.DGTafsilLevel = new System.Windows.Forms.DataGridView();
            this.DGTafsil_JustList_Checked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DGTafsil_Checked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DGTafsil_Guid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGTafsil_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TafsilLevelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.pnlOrderSetting = new System.Windows.Forms.Panel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.ucSellTaxAccepted = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucSellTaxFailed = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucSellSendToTax = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucSellAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucSellFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucSellFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucGroupBox3 = new FormCustom.UC.UcGroupBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.ucBuyAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucBuyFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucBuyFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucGroupBox5 = new FormCustom.UC.UcGroupBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.ucBackSellAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucBackSellFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucBackSellFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucGroupBox4 = new FormCustom.UC.UcGroupBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.ucBackBuyAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucBackBuyFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucBackBuyFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucGroupBox6 = new FormCustom.UC.UcGroupBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.ucPishFactorAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucPishFactorFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucPishFactorFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucGroupBox8 = new FormCustom.UC.UcGroupBox();
            this.panel10 = new System.Windows.Forms.Panel();
            this.ucPreBuyAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucPreBuyFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucPreBuyFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucGroupBox9 = new FormCustom.UC.UcGroupBox();
            this.panel11 = new System.Windows.Forms.Panel();
            this.ucZayeatAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucZayeatFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucZayeatFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucGroupBox10 = new FormCustom.UC.UcGroupBox();
            this.panel12 = new System.Windows.Forms.Panel();
            this.ucAmaniVorodAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucAmaniVorodFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucAmaniVorodFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucGroupBox11 = new FormCustom.UC.UcGroupBox();
            this.panel13 = new System.Windows.Forms.Panel();
            this.ucAmaniKhorojAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucAmaniKhorojFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucAmaniKhorojFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucGroupBox12 = new FormCustom.UC.UcGroupBox();
            this.pnlKhazaneSetting = new System.Windows.Forms.Panel();
            this.panel14 = new System.Windows.Forms.Panel();
            this.ucPardakhtSmsParser = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucPardakhtAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucPardakhtFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucPardakhtFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucGroupBox13 = new FormCustom.UC.UcGroupBox();
            this.panel8 = new System.Windows.Forms.Panel();
            this.ucReceptionSmsParser = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucReceptionAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucReceptionFromClients = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucReceptionFromAccounting = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucGroupBox7 = new FormCustom.UC.UcGroupBox();
            this.pnlSanadSetting = new System.Windows.Forms.Panel();
            this.panel16 = new System.Windows.Forms.Panel();
            this.ucSanadChequeInsert = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucGroupBox15 = new FormCustom.UC.UcGroupBox();
            this.panel15 = new System.Windows.Forms.Panel();
            this.ucSanadAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucSanadInsert = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucGroupBox14 = new FormCustom.UC.UcGroupBox();
            this.pnlDepotSetting = new System.Windows.Forms.Panel();
            this.panel18 = new System.Windows.Forms.Panel();
            this.ucAnbarGardaniAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucAnbarGardaniInsert = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucGroupBox17 = new FormCustom.UC.UcGroupBox();
            this.panel17 = new System.Windows.Forms.Panel();
            this.ucResidAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucResidInsert = new AccountingUi.SanadStatusReport.UcSanadStatusReportSelect();
            this.ucGroupBox16 = new FormCustom.UC.UcGroupBox();
            this.pnlSanadStatusAccess = new System.Windows.Forms.Panel();
            this.ucSanadStatusAccess1 = new AccountingUi.SanadStatusReport.UserControls.UcSanadStatusAccess();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnSabt = new FormCustom.UC.UcButtons();
            this.btn_cancel = new FormCustom.UC.UcButtons();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chbMainNotinf = new System.Windows.Forms.CheckBox();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSanadStatusReportAccess_)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSanadSetting_)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDepotSetting_)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picKhazaneSetting_)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOrderSetting_)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDropDone)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSanadStatusReportAccess)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSanadSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDepotSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picKhazaneSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOrderSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.pnlPublicInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CashierBindingSource)).BeginInit();
            this.panel27.SuspendLayout();
            this.pnlProductInfo.SuspendLayout();
            this.pnlHesabInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGTafsilLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TafsilLevelBindingSource)).BeginInit();
            this.pnlOrderSetting.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel11.SuspendLayout();
            this.panel12.SuspendLayout();
            this.panel13.SuspendLayout();
            this.pnlKhazaneSetting.SuspendLayout();
            this.panel14.SuspendLayout();
            this.panel8.SuspendLayout();
            this.pnlSanadSetting.SuspendLayout();
            this.panel16.SuspendLayout();
            this.panel15.SuspendLayout();
            this.pnlDepotSetting.SuspendLayout();
            this.panel18.SuspendLayout();
            this.panel17.SuspendLayout();
            this.pnlSanadStatusAccess.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            this.panel3.Controls.Add(this.picSanadStatusReportAccess_);
            this.panel3.Controls.Add(this.picSanadSetting_);
            this.panel3.Controls.Add(this.pictureBox9);
            this.panel3.Controls.Add(this.picDepotSetting_);
            this.panel3.Controls.Add(this.picKhazaneSetting_);
            this.panel3.Controls.Add(this.pictureBox8);
            this.panel3.Controls.Add(this.picOrderSetting_);
            this.panel3.Controls.Add(this.pictureBoxDropDone);
            this.panel3.Controls.Add(this.picSanadStatusReportAccess);
            this.panel3.Controls.Add(this.picSanadSetting);
            this.panel3.Controls.Add(this.pictureBox5);
            this.panel3.Controls.Add(this.picDepotSetting);
            this.panel3.Controls.Add(this.picKhazaneSetting);
            this.panel3.Controls.Add(this.pictureBox4);
            this.panel3.Controls.Add(this.picOrderSetting);
            this.panel3.Controls.Add(this.lblOrderSetting);
            this.panel3.Controls.Add(this.lblDepotSetting);
            this.panel3.Controls.Add(this.pictureBox3);
            this.panel3.Controls.Add(this.lblKhazaneSetting);
            this.panel3.Controls.Add(this.lblSanadStatusReportAccess);
            this.panel3.Controls.Add(this.lblPublicInfo);
            this.panel3.Controls.Add(this.lblSanadSetting);
            this.panel3.Controls.Add(this.lblProductInfo);
            this.panel3.Controls.Add(this.lblHesabInfo);
            this.panel3.Location = new System.Drawing.Point(4, 184);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(227, 365);
            this.panel3.TabIndex = 1;
            // 
            // picSanadStatusReportAccess_
            // 
            this.picSanadStatusReportAccess_.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picSanadStatusReportAccess_.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSanadStatusReportAccess_.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.picSanadStatusReportAccess_.Location = new System.Drawing.Point(7, 313);
            this.picSanadStatusReportAccess_.Margin = new System.Windows.Forms.Padding(15);
            this.picSanadStatusReportAccess_.Name = "picSanadStatusReportAccess_";
            this.picSanadStatusReportAccess_.Size = new System.Drawing.Size(17, 17);
            this.picSanadStatusReportAccess_.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picSanadStatusReportAccess_.TabIndex = 4;
            this.picSanadStatusReportAccess_.TabStop = false;
            this.picSanadStatusReportAccess_.Click += new System.EventHandler(this.lblSanadStatusReportAccess_Click);
            // 
            // picSanadSetting_
            // 
            this.picSanadSetting_.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picSanadSetting_.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSanadSetting_.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.picSanadSetting_.Location = new System.Drawing.Point(7, 233);
            this.picSanadSetting_.Margin = new System.Windows.Forms.Padding(15);
            this.picSanadSetting_.Name = "picSanadSetting_";
            this.picSanadSetting_.Size = new System.Drawing.Size(17, 17);
            this.picSanadSetting_.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picSanadSetting_.TabIndex = 4;
            this.picSanadSetting_.TabStop = false;
            this.picSanadSetting_.Click += new System.EventHandler(this.lblSanadSetting_Click);
            // 
            // pictureBox9
            // 
            this.pictureBox9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox9.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox9.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.pictureBox9.Location = new System.Drawing.Point(7, 113);
            this.pictureBox9.Margin = new System.Windows.Forms.Padding(15);
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.Size = new System.Drawing.Size(17, 17);
            this.pictureBox9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox9.TabIndex = 4;
            this.pictureBox9.TabStop = false;
            this.pictureBox9.Click += new System.EventHandler(this.lblHesabInfo_Click);
            // 
            // picDepotSetting_
            // 
            this.picDepotSetting_.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picDepotSetting_.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picDepotSetting_.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.picDepotSetting_.Location = new System.Drawing.Point(7, 273);
            this.picDepotSetting_.Margin = new System.Windows.Forms.Padding(15);
            this.picDepotSetting_.Name = "picDepotSetting_";
            this.picDepotSetting_.Size = new System.Drawing.Size(17, 17);
            this.picDepotSetting_.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picDepotSetting_.TabIndex = 4;
            this.picDepotSetting_.TabStop = false;
            this.picDepotSetting_.Click += new System.EventHandler(this.lblDepotSetting_Click);
            // 
            // picKhazaneSetting_
            // 
            this.picKhazaneSetting_.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picKhazaneSetting_.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picKhazaneSetting_.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.picKhazaneSetting_.Location = new System.Drawing.Point(7, 193);
            this.picKhazaneSetting_.Margin = new System.Windows.Forms.Padding(15);
            this.picKhazaneSetting_.Name = "picKhazaneSetting_";
            this.picKhazaneSetting_.Size = new System.Drawing.Size(17, 17);
            this.picKhazaneSetting_.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picKhazaneSetting_.TabIndex = 4;
            this.picKhazaneSetting_.TabStop = false;
            this.picKhazaneSetting_.Click += new System.EventHandler(this.lblKhazaneSetting_Click);
            // 
            // pictureBox8
            // 
            this.pictureBox8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox8.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox8.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.pictureBox8.Location = new System.Drawing.Point(7, 73);
            this.pictureBox8.Margin = new System.Windows.Forms.Padding(15);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(17, 17);
            this.pictureBox8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox8.TabIndex = 4;
            this.pictureBox8.TabStop = false;
            this.pictureBox8.Click += new System.EventHandler(this.lblProductInfo_Click);
            // 
            // picOrderSetting_
            // 
            this.picOrderSetting_.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picOrderSetting_.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picOrderSetting_.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.picOrderSetting_.Location = new System.Drawing.Point(7, 152);
            this.picOrderSetting_.Margin = new System.Windows.Forms.Padding(15);
            this.picOrderSetting_.Name = "picOrderSetting_";
            this.picOrderSetting_.Size = new System.Drawing.Size(17, 17);
            this.picOrderSetting_.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picOrderSetting_.TabIndex = 3;
            this.picOrderSetting_.TabStop = false;
            this.picOrderSetting_.Click += new System.EventHandler(this.lblOrderSetting_Click);
            // 
            // pictureBoxDropDone
            // 
            this.pictureBoxDropDone.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBoxDropDone.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxDropDone.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.pictureBoxDropDone.Location = new System.Drawing.Point(7, 32);
            this.pictureBoxDropDone.Margin = new System.Windows.Forms.Padding(15);
            this.pictureBoxDropDone.Name = "pictureBoxDropDone";
            this.pictureBoxDropDone.Size = new System.Drawing.Size(17, 17);
            this.pictureBoxDropDone.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxDropDone.TabIndex = 3;
            this.pictureBoxDropDone.TabStop = false;
            this.pictureBoxDropDone.Click += new System.EventHandler(this.lblPublicInfo_Click);
            // 
            // picSanadStatusReportAccess
            // 
            this.picSanadStatusReportAccess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picSanadStatusReportAccess.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSanadStatusReportAccess.Image = global::AccountingUi.Properties.Resources.StatusAccess;
            this.picSanadStatusReportAccess.Location = new System.Drawing.Point(182, 300);
            this.picSanadStatusReportAccess.Name = "picSanadStatusReportAccess";
            this.picSanadStatusReportAccess.Size = new System.Drawing.Size(31, 40);
            this.picSanadStatusReportAccess.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picSanadStatusReportAccess.TabIndex = 1;
            this.picSanadStatusReportAccess.TabStop = false;
            this.picSanadStatusReportAccess.Click += new System.EventHandler(this.lblSanadStatusReportAccess_Click);
            // 
            // picSanadSetting
            // 
            this.picSanadSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picSanadSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSanadSetting.Image = global::AccountingUi.Properties.Resources.SanadAccess;
            this.picSanadSetting.Location = new System.Drawing.Point(182, 220);
            this.picSanadSetting.Name = "picSanadSetting";
            this.picSanadSetting.Size = new System.Drawing.Size(31, 40);
            this.picSanadSetting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picSanadSetting.TabIndex = 1;
            this.picSanadSetting.TabStop = false;
            this.picSanadSetting.Click += new System.EventHandler(this.lblSanadSetting_Click);
            // 
            // pictureBox5
            // 
            this.pictureBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox5.Image = global::AccountingUi.Properties.Resources.HesabAccess;
            this.pictureBox5.Location = new System.Drawing.Point(182, 100);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(31, 40);
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox5.TabIndex = 1;
            this.pictureBox5.TabStop = false;
            this.pictureBox5.Click += new System.EventHandler(this.lblHesabInfo_Click);
            // 
            // picDepotSetting
            // 
            this.picDepotSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picDepotSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picDepotSetting.Image = global::AccountingUi.Properties.Resources.DepotAccess;
            this.picDepotSetting.Location = new System.Drawing.Point(182, 260);
            this.picDepotSetting.Name = "picDepotSetting";
            this.picDepotSetting.Size = new System.Drawing.Size(31, 40);
            this.picDepotSetting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picDepotSetting.TabIndex = 1;
            this.picDepotSetting.TabStop = false;
            this.picDepotSetting.Click += new System.EventHandler(this.lblDepotSetting_Click);
            // 
            // picKhazaneSetting
            // 
            this.picKhazaneSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picKhazaneSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picKhazaneSetting.Image = global::AccountingUi.Properties.Resources.KhazaneAccess;
            this.picKhazaneSetting.Location = new System.Drawing.Point(182, 180);
            this.picKhazaneSetting.Name = "picKhazaneSetting";
            this.picKhazaneSetting.Size = new System.Drawing.Size(31, 40);
            this.picKhazaneSetting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picKhazaneSetting.TabIndex = 1;
            this.picKhazaneSetting.TabStop = false;
            this.picKhazaneSetting.Click += new System.EventHandler(this.lblKhazaneSetting_Click);
            // 
            // pictureBox4
            // 
            this.pictureBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox4.Image = global::AccountingUi.Properties.Resources.ProductAccess;
            this.pictureBox4.Location = new System.Drawing.Point(182, 60);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(31, 40);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox4.TabIndex = 1;
            this.pictureBox4.TabStop = false;
            this.pictureBox4.Click += new System.EventHandler(this.lblProductInfo_Click);
            // 
            // picOrderSetting
            // 
            this.picOrderSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picOrderSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picOrderSetting.Image = global::AccountingUi.Properties.Resources.OrderAccess;
            this.picOrderSetting.Location = new System.Drawing.Point(182, 140);
            this.picOrderSetting.Name = "picOrderSetting";
            this.picOrderSetting.Size = new System.Drawing.Size(31, 40);
            this.picOrderSetting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picOrderSetting.TabIndex = 1;
            this.picOrderSetting.TabStop = false;
            this.picOrderSetting.Click += new System.EventHandler(this.lblOrderSetting_Click);
            // 
            // lblOrderSetting
            // 
            this.lblOrderSetting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOrderSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblOrderSetting.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            this.lblOrderSetting.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblOrderSetting.Location = new System.Drawing.Point(22, 149);
            this.lblOrderSetting.Name = "lblOrderSetting";
            this.lblOrderSetting.Size = new System.Drawing.Size(154, 26);
            this.lblOrderSetting.TabIndex = 0;
            this.lblOrderSetting.Text = "تنظیمات فاکتورها";
            this.lblOrderSetting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblOrderSetting.Click += new System.EventHandler(this.lblOrderSetting_Click);
            this.lblOrderSetting.MouseEnter += new System.EventHandler(this.lblPublicInfo_MouseEnter);
            this.lblOrderSetting.MouseLeave += new System.EventHandler(this.lblPublicInfo_MouseLeave);
            // 
            // lblDepotSetting
            // 
            this.lblDepotSetting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDepotSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblDepotSetting.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            this.lblDepotSetting.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblDepotSetting.Location = new System.Drawing.Point(22, 270);
            this.lblDepotSetting.Name = "lblDepotSetting";
            this.lblDepotSetting.Size = new System.Drawing.Size(154, 26);
            this.lblDepotSetting.TabIndex = 0;
            this.lblDepotSetting.Text = "تنظیمات سند انبار";
            this.lblDepotSetting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblDepotSetting.Click += new System.EventHandler(this.lblDepotSetting_Click);
            this.lblDepotSetting.MouseEnter += new System.EventHandler(this.lblPublicInfo_MouseEnter);
            this.lblDepotSetting.MouseLeave += new System.EventHandler(this.lblPublicInfo_MouseLeave);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox3.Image = global::AccountingUi.Properties.Resources.PublicInfoAccess;
            this.pictureBox3.Location = new System.Drawing.Point(182, 20);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(31, 40);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox3.TabIndex = 1;
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Click += new System.EventHandler(this.lblPublicInfo_Click);
            // 
            // lblKhazaneSetting
            // 
            this.lblKhazaneSetting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblKhazaneSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblKhazaneSetting.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            this.lblKhazaneSetting.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblKhazaneSetting.Location = new System.Drawing.Point(22, 190);
            this.lblKhazaneSetting.Name = "lblKhazaneSetting";
            this.lblKhazaneSetting.Size = new System.Drawing.Size(154, 26);
            this.lblKhazaneSetting.TabIndex = 0;
            this.lblKhazaneSetting.Text = "تنظیمات خزانه";
            this.lblKhazaneSetting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblKhazaneSetting.Click += new System.EventHandler(this.lblKhazaneSetting_Click);
            this.lblKhazaneSetting.MouseEnter += new System.EventHandler(this.lblPublicInfo_MouseEnter);
            this.lblKhazaneSetting.MouseLeave += new System.EventHandler(this.lblPublicInfo_MouseLeave);
            // 
            // lblSanadStatusReportAccess
            // 
            this.lblSanadStatusReportAccess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSanadStatusReportAccess.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSanadStatusReportAccess.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            this.lblSanadStatusReportAccess.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblSanadStatusReportAccess.Location = new System.Drawing.Point(22, 309);
            this.lblSanadStatusReportAccess.Name = "lblSanadStatusReportAccess";
            this.lblSanadStatusReportAccess.Size = new System.Drawing.Size(154, 26);
            this.lblSanadStatusReportAccess.TabIndex = 0;
            this.lblSanadStatusReportAccess.Text = "دسترسی وضعیت ها";
            this.lblSanadStatusReportAccess.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSanadStatusReportAccess.Click += new System.EventHandler(this.lblSanadStatusReportAccess_Click);
            this.lblSanadStatusReportAccess.MouseEnter += new System.EventHandler(this.lblPublicInfo_MouseEnter);
            this.lblSanadStatusReportAccess.MouseLeave += new System.EventHandler(this.lblPublicInfo_MouseLeave);
            // 
            // lblPublicInfo
            // 
            this.lblPublicInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPublicInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPublicInfo.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            this.lblPublicInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblPublicInfo.Location = new System.Drawing.Point(22, 29);
            this.lblPublicInfo.Name = "lblPublicInfo";
            this.lblPublicInfo.Size = new System.Drawing.Size(154, 26);
            this.lblPublicInfo.TabIndex = 0;
            this.lblPublicInfo.Text = "مشخصـات عمومی";
            this.lblPublicInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPublicInfo.Click += new System.EventHandler(this.lblPublicInfo_Click);
            this.lblPublicInfo.MouseEnter += new System.EventHandler(this.lblPublicInfo_MouseEnter);
            this.lblPublicInfo.MouseLeave += new System.EventHandler(this.lblPublicInfo_MouseLeave);
            // 
            // lblSanadSetting
            // 
            this.lblSanadSetting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSanadSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSanadSetting.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            this.lblSanadSetting.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblSanadSetting.Location = new System.Drawing.Point(22, 229);
            this.lblSanadSetting.Name = "lblSanadSetting";
            this.lblSanadSetting.Size = new System.Drawing.Size(154, 26);
            this.lblSanadSetting.TabIndex = 0;
            this.lblSanadSetting.Text = "تنظیمات سند";
            this.lblSanadSetting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSanadSetting.Click += new System.EventHandler(this.lblSanadSetting_Click);
            this.lblSanadSetting.MouseEnter += new System.EventHandler(this.lblPublicInfo_MouseEnter);
            this.lblSanadSetting.MouseLeave += new System.EventHandler(this.lblPublicInfo_MouseLeave);
            // 
            // lblProductInfo
            // 
            this.lblProductInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProductInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblProductInfo.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            this.lblProductInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblProductInfo.Location = new System.Drawing.Point(22, 70);
            this.lblProductInfo.Name = "lblProductInfo";
            this.lblProductInfo.Size = new System.Drawing.Size(154, 26);
            this.lblProductInfo.TabIndex = 0;
            this.lblProductInfo.Text = "دسترسی به کالا";
            this.lblProductInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblProductInfo.Click += new System.EventHandler(this.lblProductInfo_Click);
            this.lblProductInfo.MouseEnter += new System.EventHandler(this.lblPublicInfo_MouseEnter);
            this.lblProductInfo.MouseLeave += new System.EventHandler(this.lblPublicInfo_MouseLeave);
            // 
            // lblHesabInfo
            // 
            this.lblHesabInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHesabInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblHesabInfo.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            this.lblHesabInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblHesabInfo.Location = new System.Drawing.Point(22, 109);
            this.lblHesabInfo.Name = "lblHesabInfo";
            this.lblHesabInfo.Size = new System.Drawing.Size(154, 26);
            this.lblHesabInfo.TabIndex = 0;
            this.lblHesabInfo.Text = "دسترسی به حساب";
            this.lblHesabInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblHesabInfo.Click += new System.EventHandler(this.lblHesabInfo_Click);
            this.lblHesabInfo.MouseEnter += new System.EventHandler(this.lblPublicInfo_MouseEnter);
            this.lblHesabInfo.MouseLeave += new System.EventHandler(this.lblPublicInfo_MouseLeave);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = global::AccountingUi.Properties.Resources.Logo55;
            this.pictureBox1.Location = new System.Drawing.Point(4, 44);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(226, 88);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Controls.Add(this.pnlPublicInfo);
            this.flowLayoutPanel1.Controls.Add(this.pnlProductInfo);
            this.flowLayoutPanel1.Controls.Add(this.pnlHesabInfo);
            this.flowLayoutPanel1.Controls.Add(this.pnlOrderSetting);
            this.flowLayoutPanel1.Controls.Add(this.pnlKhazaneSetting);
            this.flowLayoutPanel1.Controls.Add(this.pnlSanadSetting);
            this.flowLayoutPanel1.Controls.Add(this.pnlDepotSetting);
            this.flowLayoutPanel1.Controls.Add(this.pnlSanadStatusAccess);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(538, 511);
            this.flowLayoutPanel1.TabIndex = 227;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // pnlPublicInfo
            // 
            this.pnlPublicInfo.Controls.Add(this.chbMainNotinf);
            this.pnlPublicInfo.Controls.Add(this.btnSelectCashier);
            this.pnlPublicInfo.Controls.Add(this.btnAddCashier);
            this.pnlPublicInfo.Controls.Add(this.DGrid);
            this.pnlPublicInfo.Controls.Add(this.ucGroupBox2);
            this.pnlPublicInfo.Controls.Add(this.panel27);
            this.pnlPublicInfo.Controls.Add(this.label205);
            this.pnlPublicInfo.Controls.Add(this.chbDashboard);
            this.pnlPublicInfo.Controls.Add(this.txt_description);
            this.pnlPublicInfo.Controls.Add(this.Label4);
            this.pnlPublicInfo.Controls.Add(this.txt_name);
            this.pnlPublicInfo.Controls.Add(this.Label1);
            this.pnlPublicInfo.Controls.Add(this.ucGroupBox1);
            this.pnlPublicInfo.Location = new System.Drawing.Point(6, 3);
            this.pnlPublicInfo.Name = "pnlPublicInfo";
            this.pnlPublicInfo.Size = new System.Drawing.Size(512, 498);
            this.pnlPublicInfo.TabIndex = 0;
            // 
            // btnSelectCashier
            // 
            this.btnSelectCashier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectCashier.BackColor = System.Drawing.Color.Transparent;
            this.btnSelectCashier.CornerType = FormCustom.UC.EnButtonCornerType.Rectangle;
            this.btnSelectCashier.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSelectCashier.DisplayText = "انتخاب کاربر";
            this.btnSelectCashier.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSelectCashier.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSelectCashier.IsShowMoreDetails = false;
            this.btnSelectCashier.Location = new System.Drawing.Point(12, 357);
            this.btnSelectCashier.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSelectCashier.Name = "btnSelectCashier";
            this.btnSelectCashier.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSelectCashier.Size = new System.Drawing.Size(105, 26);
            this.btnSelectCashier.TabIndex = 1073;
            this.btnSelectCashier.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSelectCashier.Type = FormCustom.UC.EnButtonType.Cancel;
            this.btnSelectCashier.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSelectCashier_OnClick);
            // 
            // btnAddCashier
            // 
            this.btnAddCashier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddCashier.BackColor = System.Drawing.Color.Transparent;
            this.btnAddCashier.CornerType = FormCustom.UC.EnButtonCornerType.Rectangle;
            this.btnAddCashier.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAddCashier.DisplayText = "افزودن کاربر جدید";
            this.btnAddCashier.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnAddCashier.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnAddCashier.IsShowMoreDetails = false;
            this.btnAddCashier.Location = new System.Drawing.Point(12, 329);
            this.btnAddCashier.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnAddCashier.Name = "btnAddCashier";
            this.btnAddCashier.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnAddCashier.Size = new System.Drawing.Size(105, 26);
            this.btnAddCashier.TabIndex = 1073;
            this.btnAddCashier.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnAddCashier.Type = FormCustom.UC.EnButtonType.Cancel;
            this.btnAddCashier.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnAddCashier_OnClick);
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
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(124, 329);
            this.DGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(371, 154);
            this.DGrid.TabIndex = 1072;
            // 
            // NameDataGridViewTextBoxColumn
            // 
            this.NameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.NameDataGridViewTextBoxColumn.HeaderText = "نام";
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
            this.ucGroupBox2.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox2.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox2.HeadHeight = 30;
            this.ucGroupBox2.IsShowHeader = true;
            this.ucGroupBox2.Location = new System.Drawing.Point(4, 290);
            this.ucGroupBox2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox2.Name = "ucGroupBox2";
            this.ucGroupBox2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox2.Size = new System.Drawing.Size(504, 203);
            this.ucGroupBox2.TabIndex = 1071;
            this.ucGroupBox2.Title = "لیست کاربران";
            // 
            // panel27
            // 
            this.panel27.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.panel27.Controls.Add(this.rbtnDisableProduct_Error);
            this.panel27.Controls.Add(this.rbtnDisableProduct_Warning);
            this.panel27.Controls.Add(this.rbtnDisableProduct_None);
            this.panel27.Location = new System.Drawing.Point(87, 248);
            this.panel27.Name = "panel27";
            this.panel27.Size = new System.Drawing.Size(200, 34);
            this.panel27.TabIndex = 1069;
            // 
            // rbtnDisableProduct_Error
            // 
            this.rbtnDisableProduct_Error.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnDisableProduct_Error.AutoSize = true;
            this.rbtnDisableProduct_Error.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnDisableProduct_Error.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnDisableProduct_Error.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.rbtnDisableProduct_Error.Location = new System.Drawing.Point(155, 5);
            this.rbtnDisableProduct_Error.Name = "rbtnDisableProduct_Error";
            this.rbtnDisableProduct_Error.Size = new System.Drawing.Size(43, 24);
            this.rbtnDisableProduct_Error.TabIndex = 1057;
            this.rbtnDisableProduct_Error.Text = "خطا";
            this.rbtnDisableProduct_Error.UseVisualStyleBackColor = true;
            // 
            // rbtnDisableProduct_Warning
            // 
            this.rbtnDisableProduct_Warning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnDisableProduct_Warning.AutoSize = true;
            this.rbtnDisableProduct_Warning.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnDisableProduct_Warning.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnDisableProduct_Warning.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.rbtnDisableProduct_Warning.Location = new System.Drawing.Point(77, 5);
            this.rbtnDisableProduct_Warning.Name = "rbtnDisableProduct_Warning";
            this.rbtnDisableProduct_Warning.Size = new System.Drawing.Size(61, 24);
            this.rbtnDisableProduct_Warning.TabIndex = 1059;
            this.rbtnDisableProduct_Warning.Text = "هشدار";
            this.rbtnDisableProduct_Warning.UseVisualStyleBackColor = true;
            // 
            // rbtnDisableProduct_None
            // 
            this.rbtnDisableProduct_None.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnDisableProduct_None.AutoSize = true;
            this.rbtnDisableProduct_None.Checked = true;
            this.rbtnDisableProduct_None.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnDisableProduct_None.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnDisableProduct_None.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.rbtnDisableProduct_None.Location = new System.Drawing.Point(1, 5);
            this.rbtnDisableProduct_None.Name = "rbtnDisableProduct_None";
            this.rbtnDisableProduct_None.Size = new System.Drawing.Size(64, 24);
            this.rbtnDisableProduct_None.TabIndex = 1061;
            this.rbtnDisableProduct_None.TabStop = true;
            this.rbtnDisableProduct_None.Text = "بی تاثیر";
            this.rbtnDisableProduct_None.UseVisualStyleBackColor = true;
            // 
            // label205
            // 
            this.label205.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label205.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.label205.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label205.Location = new System.Drawing.Point(293, 255);
            this.label205.Name = "label205";
            this.label205.Size = new System.Drawing.Size(205, 21);
            this.label205.TabIndex = 1070;
            this.label205.Text = "ثبت و ویرایش کالای غیرفعال";
            // 
            // chbDashboard
            // 
            this.chbDashboard.AutoSize = true;
            this.chbDashboard.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.chbDashboard.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chbDashboard.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.chbDashboard.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.chbDashboard.Location = new System.Drawing.Point(162, 194);
            this.chbDashboard.Name = "chbDashboard";
            this.chbDashboard.Size = new System.Drawing.Size(221, 24);
            this.chbDashboard.TabIndex = 1068;
            this.chbDashboard.Text = "دسترسی به داشبورد برنامه داشته باشد";
            this.chbDashboard.UseVisualStyleBackColor = false;
            // 
            // txt_description
            // 
            this.txt_description.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_description.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txt_description.Location = new System.Drawing.Point(15, 74);
            this.txt_description.Multiline = true;
            this.txt_description.Name = "txt_description";
            this.txt_description.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_description.Size = new System.Drawing.Size(368, 112);
            this.txt_description.TabIndex = 11;
            // 
            // Label4
            // 
            this.Label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label4.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.Label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label4.Location = new System.Drawing.Point(389, 74);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(109, 21);
            this.Label4.TabIndex = 10;
            this.Label4.Text = "توضیحات :";
            this.Label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txt_name
            // 
            this.txt_name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_name.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txt_name.Location = new System.Drawing.Point(15, 41);
            this.txt_name.Name = "txt_name";
            this.txt_name.Size = new System.Drawing.Size(368, 27);
            this.txt_name.TabIndex = 3;
            this.txt_name.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_name_KeyDown);
            // 
            // Label1
            // 
            this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label1.Location = new System.Drawing.Point(389, 44);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(112, 21);
            this.Label1.TabIndex = 2;
            this.Label1.Text = "عنوان گروه کاربری:";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 30;
            this.ucGroupBox1.IsShowHeader = true;
            this.ucGroupBox1.Location = new System.Drawing.Point(4, 7);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(504, 282);
            this.ucGroupBox1.TabIndex = 0;
            this.ucGroupBox1.Title = "مشخصات عمومی";
            // 
            // pnlProductInfo
            // 
            this.pnlProductInfo.Controls.Add(this.ucKardexAccessList1);
            this.pnlProductInfo.Controls.Add(this.UC_Groupping);
            this.pnlProductInfo.Controls.Add(this.Label14);
            this.pnlProductInfo.Location = new System.Drawing.Point(6, 507);
            this.pnlProductInfo.Name = "pnlProductInfo";
            this.pnlProductInfo.Size = new System.Drawing.Size(512, 498);
            this.pnlProductInfo.TabIndex = 221;
            this.pnlProductInfo.Visible = false;
            // 
            // ucKardexAccessList1
            // 
            this.ucKardexAccessList1.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucKardexAccessList1.Location = new System.Drawing.Point(15, 302);
            this.ucKardexAccessList1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucKardexAccessList1.Name = "ucKardexAccessList1";
            this.ucKardexAccessList1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucKardexAccessList1.Size = new System.Drawing.Size(480, 192);
            this.ucKardexAccessList1.TabIndex = 28;
            // 
            // UC_Groupping
            // 
            this.UC_Groupping.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.UC_Groupping.CurrentGroupGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.UC_Groupping.IsCheckBoxTree = true;
            this.UC_Groupping.Location = new System.Drawing.Point(15, 86);
            this.UC_Groupping.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UC_Groupping.Name = "UC_Groupping";
            this.UC_Groupping.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UC_Groupping.SelectedGroupGuids = ((System.Collections.Generic.List<System.Guid>)(resources.GetObject("UC_Groupping.SelectedGroupGuids")));
            this.UC_Groupping.Size = new System.Drawing.Size(480, 207);
            this.UC_Groupping.TabIndex = 27;
            this.UC_Groupping.SelectedGroupChanged += new System.Action(this.UC_Groupping_SelectedGroupChanged);
            // 
            // Label14
            // 
            this.Label14.BackColor = System.Drawing.Color.Transparent;
            this.Label14.ForeColor = System.Drawing.Color.Red;
            this.Label14.Location = new System.Drawing.Point(4, 10);
            this.Label14.Name = "Label14";
            this.Label14.Size = new System.Drawing.Size(498, 71);
            this.Label14.TabIndex = 26;
            this.Label14.Text = resources.GetString("Label14.Text");
            this.Label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlHesabInfo
            // 
            this.pnlHesabInfo.Controls.Add(this.Label15);
            this.pnlHesabInfo.Controls.Add(this.DGTafsilLevel);
            this.pnlHesabInfo.Location = new System.Drawing.Point(6, 1011);
            this.pnlHesabInfo.Name = "pnlHesabInfo";
            this.pnlHesabInfo.Size = new System.Drawing.Size(512, 498);
            this.pnlHesabInfo.TabIndex = 222;
            this.pnlHesabInfo.Visible = false;
            // 
            // Label15
            // 
            this.Label15.BackColor = System.Drawing.Color.Transparent;
            this.Label15.ForeColor = System.Drawing.Color.Red;
            this.Label15.Location = new System.Drawing.Point(15, 8);
            this.Label15.Name = "Label15";
            this.Label15.Size = new System.Drawing.Size(480, 77);
            this.Label15.TabIndex = 27;
            this.Label15.Text = resources.GetString("Label15.Text");
            this.Label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGTafsilLevel.DefaultCellStyle = dataGridViewCellStyle2;
            this.DGTafsilLevel.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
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
            this.DGTafsil_JustList_Checked.HeaderText = "لیست";
            this.DGTafsil_JustList_Checked.Name = "DGTafsil_JustList_Checked";
            this.DGTafsil_JustList_Checked.ReadOnly = true;
            this.DGTafsil_JustList_Checked.Width = 44;
            // 
            // DGTafsil_Checked
            // 
            this.DGTafsil_Checked.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGTafsil_Checked.DataPropertyName = "IsChecked";
            this.DGTafsil_Checked.HeaderText = "موجودی و گردش";
            this.DGTafsil_Checked.Name = "DGTafsil_Checked";
            this.DGTafsil_Checked.ReadOnly = true;
            this.DGTafsil_Checked.Width = 96;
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
            this.DGTafsil_Name.HeaderText = "نام";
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
            this.pnlOrderSetting.Controls.Add(this.flowLayoutPanel2);
            this.pnlOrderSetting.Location = new System.Drawing.Point(6, 1515);
            this.pnlOrderSetting.Name = "pnlOrderSetting";
            this.pnlOrderSetting.Size = new System.Drawing.Size(512, 498);
            this.pnlOrderSetting.TabIndex = 223;
            this.pnlOrderSetting.Visible = false;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoScroll = true;
            this.flowLayoutPanel2.Controls.Add(this.panel4);
            this.flowLayoutPanel2.Controls.Add(this.panel5);
            this.flowLayoutPanel2.Controls.Add(this.panel6);
            this.flowLayoutPanel2.Controls.Add(this.panel7);
            this.flowLayoutPanel2.Controls.Add(this.panel9);
            this.flowLayoutPanel2.Controls.Add(this.panel10);
            this.flowLayoutPanel2.Controls.Add(this.panel11);
            this.flowLayoutPanel2.Controls.Add(this.panel12);
            this.flowLayoutPanel2.Controls.Add(this.panel13);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(512, 498);
            this.flowLayoutPanel2.TabIndex = 228;
            this.flowLayoutPanel2.WrapContents = false;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.ucSellTaxAccepted);
            this.panel4.Controls.Add(this.ucSellTaxFailed);
            this.panel4.Controls.Add(this.ucSellSendToTax);
            this.panel4.Controls.Add(this.ucSellAfterEdit);
            this.panel4.Controls.Add(this.ucSellFromClients);
            this.panel4.Controls.Add(this.ucSellFromAccounting);
            this.panel4.Controls.Add(this.ucGroupBox3);
            this.panel4.Location = new System.Drawing.Point(4, 3);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(488, 231);
            this.panel4.TabIndex = 1078;
            // 
            // ucSellTaxAccepted
            // 
            this.ucSellTaxAccepted.BackColor = System.Drawing.Color.Transparent;
            this.ucSellTaxAccepted.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSellTaxAccepted.Location = new System.Drawing.Point(4, 195);
            this.ucSellTaxAccepted.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSellTaxAccepted.Name = "ucSellTaxAccepted";
            this.ucSellTaxAccepted.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSellTaxAccepted.Size = new System.Drawing.Size(473, 32);
            this.ucSellTaxAccepted.TabIndex = 1078;
            this.ucSellTaxAccepted.Title = "وضعیت پس از تایید در سامانه مودیان";
            // 
            // ucSellTaxFailed
            // 
            this.ucSellTaxFailed.BackColor = System.Drawing.Color.Transparent;
            this.ucSellTaxFailed.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSellTaxFailed.Location = new System.Drawing.Point(4, 164);
            this.ucSellTaxFailed.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSellTaxFailed.Name = "ucSellTaxFailed";
            this.ucSellTaxFailed.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSellTaxFailed.Size = new System.Drawing.Size(473, 32);
            this.ucSellTaxFailed.TabIndex = 1077;
            this.ucSellTaxFailed.Title = "وضعیت پس از رد در سمانه مودیان";
            // 
            // ucSellSendToTax
            // 
            this.ucSellSendToTax.BackColor = System.Drawing.Color.Transparent;
            this.ucSellSendToTax.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSellSendToTax.Location = new System.Drawing.Point(4, 133);
            this.ucSellSendToTax.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSellSendToTax.Name = "ucSellSendToTax";
            this.ucSellSendToTax.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSellSendToTax.Size = new System.Drawing.Size(473, 32);
            this.ucSellSendToTax.TabIndex = 1076;
            this.ucSellSendToTax.Title = "وضعیت پس از ارسال به سامانه مودیان";
            // 
            // ucSellAfterEdit
            // 
            this.ucSellAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucSellAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSellAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucSellAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSellAfterEdit.Name = "ucSellAfterEdit";
            this.ucSellAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSellAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucSellAfterEdit.TabIndex = 1075;
            this.ucSellAfterEdit.Title = "وضعیت پس از ویرایش";
            // 
            // ucSellFromClients
            // 
            this.ucSellFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucSellFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSellFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucSellFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSellFromClients.Name = "ucSellFromClients";
            this.ucSellFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSellFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucSellFromClients.TabIndex = 1074;
            this.ucSellFromClients.Title = "وضعیت اولیه ثبت از کلاینت ها";
            // 
            // ucSellFromAccounting
            // 
            this.ucSellFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucSellFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSellFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucSellFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSellFromAccounting.Name = "ucSellFromAccounting";
            this.ucSellFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSellFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucSellFromAccounting.TabIndex = 1073;
            this.ucSellFromAccounting.Title = "وضعیت اولیه ثبت از نرم افزار مالی";
            // 
            // ucGroupBox3
            // 
            this.ucGroupBox3.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox3.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox3.HeadHeight = 30;
            this.ucGroupBox3.IsShowHeader = true;
            this.ucGroupBox3.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox3.Name = "ucGroupBox3";
            this.ucGroupBox3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox3.Size = new System.Drawing.Size(488, 231);
            this.ucGroupBox3.TabIndex = 1072;
            this.ucGroupBox3.Title = "تنظیمات فاکتور فروش";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.ucBuyAfterEdit);
            this.panel5.Controls.Add(this.ucBuyFromClients);
            this.panel5.Controls.Add(this.ucBuyFromAccounting);
            this.panel5.Controls.Add(this.ucGroupBox5);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(4, 240);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(488, 146);
            this.panel5.TabIndex = 1079;
            // 
            // ucBuyAfterEdit
            // 
            this.ucBuyAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucBuyAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBuyAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucBuyAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBuyAfterEdit.Name = "ucBuyAfterEdit";
            this.ucBuyAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBuyAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucBuyAfterEdit.TabIndex = 1075;
            this.ucBuyAfterEdit.Title = "وضعیت پس از ویرایش";
            // 
            // ucBuyFromClients
            // 
            this.ucBuyFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucBuyFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBuyFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucBuyFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBuyFromClients.Name = "ucBuyFromClients";
            this.ucBuyFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBuyFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucBuyFromClients.TabIndex = 1074;
            this.ucBuyFromClients.Title = "وضعیت اولیه ثبت از کلاینت ها";
            // 
            // ucBuyFromAccounting
            // 
            this.ucBuyFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucBuyFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBuyFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucBuyFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBuyFromAccounting.Name = "ucBuyFromAccounting";
            this.ucBuyFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBuyFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucBuyFromAccounting.TabIndex = 1073;
            this.ucBuyFromAccounting.Title = "وضعیت اولیه ثبت از نرم افزار مالی";
            // 
            // ucGroupBox5
            // 
            this.ucGroupBox5.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox5.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox5.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox5.HeadHeight = 30;
            this.ucGroupBox5.IsShowHeader = true;
            this.ucGroupBox5.Location = new System.Drawing.Point(1, 5);
            this.ucGroupBox5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox5.Name = "ucGroupBox5";
            this.ucGroupBox5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox5.Size = new System.Drawing.Size(487, 139);
            this.ucGroupBox5.TabIndex = 1072;
            this.ucGroupBox5.Title = "تنظیمات فاکتور خرید";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.ucBackSellAfterEdit);
            this.panel6.Controls.Add(this.ucBackSellFromClients);
            this.panel6.Controls.Add(this.ucBackSellFromAccounting);
            this.panel6.Controls.Add(this.ucGroupBox4);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(4, 392);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(488, 146);
            this.panel6.TabIndex = 1080;
            // 
            // ucBackSellAfterEdit
            // 
            this.ucBackSellAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucBackSellAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBackSellAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucBackSellAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBackSellAfterEdit.Name = "ucBackSellAfterEdit";
            this.ucBackSellAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBackSellAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucBackSellAfterEdit.TabIndex = 1075;
            this.ucBackSellAfterEdit.Title = "وضعیت پس از ویرایش";
            // 
            // ucBackSellFromClients
            // 
            this.ucBackSellFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucBackSellFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBackSellFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucBackSellFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBackSellFromClients.Name = "ucBackSellFromClients";
            this.ucBackSellFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBackSellFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucBackSellFromClients.TabIndex = 1074;
            this.ucBackSellFromClients.Title = "وضعیت اولیه ثبت از کلاینت ها";
            // 
            // ucBackSellFromAccounting
            // 
            this.ucBackSellFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucBackSellFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBackSellFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucBackSellFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBackSellFromAccounting.Name = "ucBackSellFromAccounting";
            this.ucBackSellFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBackSellFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucBackSellFromAccounting.TabIndex = 1073;
            this.ucBackSellFromAccounting.Title = "وضعیت اولیه ثبت از نرم افزار مالی";
            // 
            // ucGroupBox4
            // 
            this.ucGroupBox4.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox4.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox4.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox4.HeadHeight = 30;
            this.ucGroupBox4.IsShowHeader = true;
            this.ucGroupBox4.Location = new System.Drawing.Point(1, 5);
            this.ucGroupBox4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox4.Name = "ucGroupBox4";
            this.ucGroupBox4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox4.Size = new System.Drawing.Size(487, 139);
            this.ucGroupBox4.TabIndex = 1072;
            this.ucGroupBox4.Title = "تنظیمات فاکتور برگشت از فروش";
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.ucBackBuyAfterEdit);
            this.panel7.Controls.Add(this.ucBackBuyFromClients);
            this.panel7.Controls.Add(this.ucBackBuyFromAccounting);
            this.panel7.Controls.Add(this.ucGroupBox6);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(4, 544);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(488, 146);
            this.panel7.TabIndex = 1081;
            // 
            // ucBackBuyAfterEdit
            // 
            this.ucBackBuyAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucBackBuyAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBackBuyAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucBackBuyAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBackBuyAfterEdit.Name = "ucBackBuyAfterEdit";
            this.ucBackBuyAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBackBuyAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucBackBuyAfterEdit.TabIndex = 1075;
            this.ucBackBuyAfterEdit.Title = "وضعیت پس از ویرایش";
            // 
            // ucBackBuyFromClients
            // 
            this.ucBackBuyFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucBackBuyFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBackBuyFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucBackBuyFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBackBuyFromClients.Name = "ucBackBuyFromClients";
            this.ucBackBuyFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBackBuyFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucBackBuyFromClients.TabIndex = 1074;
            this.ucBackBuyFromClients.Title = "وضعیت اولیه ثبت از کلاینت ها";
            // 
            // ucBackBuyFromAccounting
            // 
            this.ucBackBuyFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucBackBuyFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBackBuyFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucBackBuyFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBackBuyFromAccounting.Name = "ucBackBuyFromAccounting";
            this.ucBackBuyFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBackBuyFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucBackBuyFromAccounting.TabIndex = 1073;
            this.ucBackBuyFromAccounting.Title = "وضعیت اولیه ثبت از نرم افزار مالی";
            // 
            // ucGroupBox6
            // 
            this.ucGroupBox6.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox6.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox6.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox6.HeadHeight = 30;
            this.ucGroupBox6.IsShowHeader = true;
            this.ucGroupBox6.Location = new System.Drawing.Point(1, 5);
            this.ucGroupBox6.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox6.Name = "ucGroupBox6";
            this.ucGroupBox6.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox6.Size = new System.Drawing.Size(487, 139);
            this.ucGroupBox6.TabIndex = 1072;
            this.ucGroupBox6.Title = "تنظیمات فاکتور برگشت از خرید";
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.ucPishFactorAfterEdit);
            this.panel9.Controls.Add(this.ucPishFactorFromClients);
            this.panel9.Controls.Add(this.ucPishFactorFromAccounting);
            this.panel9.Controls.Add(this.ucGroupBox8);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(4, 696);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(488, 146);
            this.panel9.TabIndex = 1083;
            // 
            // ucPishFactorAfterEdit
            // 
            this.ucPishFactorAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucPishFactorAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPishFactorAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucPishFactorAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPishFactorAfterEdit.Name = "ucPishFactorAfterEdit";
            this.ucPishFactorAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPishFactorAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucPishFactorAfterEdit.TabIndex = 1075;
            this.ucPishFactorAfterEdit.Title = "وضعیت پس از ویرایش";
            // 
            // ucPishFactorFromClients
            // 
            this.ucPishFactorFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucPishFactorFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPishFactorFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucPishFactorFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPishFactorFromClients.Name = "ucPishFactorFromClients";
            this.ucPishFactorFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPishFactorFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucPishFactorFromClients.TabIndex = 1074;
            this.ucPishFactorFromClients.Title = "وضعیت اولیه ثبت از کلاینت ها";
            // 
            // ucPishFactorFromAccounting
            // 
            this.ucPishFactorFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucPishFactorFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPishFactorFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucPishFactorFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPishFactorFromAccounting.Name = "ucPishFactorFromAccounting";
            this.ucPishFactorFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPishFactorFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucPishFactorFromAccounting.TabIndex = 1073;
            this.ucPishFactorFromAccounting.Title = "وضعیت اولیه ثبت از نرم افزار مالی";
            // 
            // ucGroupBox8
            // 
            this.ucGroupBox8.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox8.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox8.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox8.HeadHeight = 30;
            this.ucGroupBox8.IsShowHeader = true;
            this.ucGroupBox8.Location = new System.Drawing.Point(1, 5);
            this.ucGroupBox8.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox8.Name = "ucGroupBox8";
            this.ucGroupBox8.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox8.Size = new System.Drawing.Size(487, 139);
            this.ucGroupBox8.TabIndex = 1072;
            this.ucGroupBox8.Title = "تنظیمات پیش فاکتور فروش";
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.ucPreBuyAfterEdit);
            this.panel10.Controls.Add(this.ucPreBuyFromClients);
            this.panel10.Controls.Add(this.ucPreBuyFromAccounting);
            this.panel10.Controls.Add(this.ucGroupBox9);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel10.Location = new System.Drawing.Point(4, 848);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(488, 146);
            this.panel10.TabIndex = 1084;
            // 
            // ucPreBuyAfterEdit
            // 
            this.ucPreBuyAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucPreBuyAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPreBuyAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucPreBuyAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPreBuyAfterEdit.Name = "ucPreBuyAfterEdit";
            this.ucPreBuyAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPreBuyAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucPreBuyAfterEdit.TabIndex = 1075;
            this.ucPreBuyAfterEdit.Title = "وضعیت پس از ویرایش";
            // 
            // ucPreBuyFromClients
            // 
            this.ucPreBuyFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucPreBuyFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPreBuyFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucPreBuyFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPreBuyFromClients.Name = "ucPreBuyFromClients";
            this.ucPreBuyFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPreBuyFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucPreBuyFromClients.TabIndex = 1074;
            this.ucPreBuyFromClients.Title = "وضعیت اولیه ثبت از کلاینت ها";
            // 
            // ucPreBuyFromAccounting
            // 
            this.ucPreBuyFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucPreBuyFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPreBuyFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucPreBuyFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPreBuyFromAccounting.Name = "ucPreBuyFromAccounting";
            this.ucPreBuyFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPreBuyFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucPreBuyFromAccounting.TabIndex = 1073;
            this.ucPreBuyFromAccounting.Title = "وضعیت اولیه ثبت از نرم افزار مالی";
            // 
            // ucGroupBox9
            // 
            this.ucGroupBox9.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox9.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox9.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox9.HeadHeight = 30;
            this.ucGroupBox9.IsShowHeader = true;
            this.ucGroupBox9.Location = new System.Drawing.Point(1, 5);
            this.ucGroupBox9.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox9.Name = "ucGroupBox9";
            this.ucGroupBox9.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox9.Size = new System.Drawing.Size(487, 139);
            this.ucGroupBox9.TabIndex = 1072;
            this.ucGroupBox9.Title = "تنظیمات درخواست خرید";
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.ucZayeatAfterEdit);
            this.panel11.Controls.Add(this.ucZayeatFromClients);
            this.panel11.Controls.Add(this.ucZayeatFromAccounting);
            this.panel11.Controls.Add(this.ucGroupBox10);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel11.Location = new System.Drawing.Point(4, 1000);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(488, 146);
            this.panel11.TabIndex = 1085;
            // 
            // ucZayeatAfterEdit
            // 
            this.ucZayeatAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucZayeatAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucZayeatAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucZayeatAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucZayeatAfterEdit.Name = "ucZayeatAfterEdit";
            this.ucZayeatAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucZayeatAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucZayeatAfterEdit.TabIndex = 1075;
            this.ucZayeatAfterEdit.Title = "وضعیت پس از ویرایش";
            // 
            // ucZayeatFromClients
            // 
            this.ucZayeatFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucZayeatFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucZayeatFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucZayeatFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucZayeatFromClients.Name = "ucZayeatFromClients";
            this.ucZayeatFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucZayeatFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucZayeatFromClients.TabIndex = 1074;
            this.ucZayeatFromClients.Title = "وضعیت اولیه ثبت از کلاینت ها";
            // 
            // ucZayeatFromAccounting
            // 
            this.ucZayeatFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucZayeatFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucZayeatFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucZayeatFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucZayeatFromAccounting.Name = "ucZayeatFromAccounting";
            this.ucZayeatFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucZayeatFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucZayeatFromAccounting.TabIndex = 1073;
            this.ucZayeatFromAccounting.Title = "وضعیت اولیه ثبت از نرم افزار مالی";
            // 
            // ucGroupBox10
            // 
            this.ucGroupBox10.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox10.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox10.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox10.HeadHeight = 30;
            this.ucGroupBox10.IsShowHeader = true;
            this.ucGroupBox10.Location = new System.Drawing.Point(1, 5);
            this.ucGroupBox10.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox10.Name = "ucGroupBox10";
            this.ucGroupBox10.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox10.Size = new System.Drawing.Size(487, 139);
            this.ucGroupBox10.TabIndex = 1072;
            this.ucGroupBox10.Title = "تنظیمات فاکتور ضایعات";
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.ucAmaniVorodAfterEdit);
            this.panel12.Controls.Add(this.ucAmaniVorodFromClients);
            this.panel12.Controls.Add(this.ucAmaniVorodFromAccounting);
            this.panel12.Controls.Add(this.ucGroupBox11);
            this.panel12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel12.Location = new System.Drawing.Point(4, 1152);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(488, 146);
            this.panel12.TabIndex = 1086;
            // 
            // ucAmaniVorodAfterEdit
            // 
            this.ucAmaniVorodAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucAmaniVorodAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAmaniVorodAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucAmaniVorodAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAmaniVorodAfterEdit.Name = "ucAmaniVorodAfterEdit";
            this.ucAmaniVorodAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAmaniVorodAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucAmaniVorodAfterEdit.TabIndex = 1075;
            this.ucAmaniVorodAfterEdit.Title = "وضعیت پس از ویرایش";
            // 
            // ucAmaniVorodFromClients
            // 
            this.ucAmaniVorodFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucAmaniVorodFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAmaniVorodFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucAmaniVorodFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAmaniVorodFromClients.Name = "ucAmaniVorodFromClients";
            this.ucAmaniVorodFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAmaniVorodFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucAmaniVorodFromClients.TabIndex = 1074;
            this.ucAmaniVorodFromClients.Title = "وضعیت اولیه ثبت از کلاینت ها";
            // 
            // ucAmaniVorodFromAccounting
            // 
            this.ucAmaniVorodFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucAmaniVorodFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAmaniVorodFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucAmaniVorodFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAmaniVorodFromAccounting.Name = "ucAmaniVorodFromAccounting";
            this.ucAmaniVorodFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAmaniVorodFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucAmaniVorodFromAccounting.TabIndex = 1073;
            this.ucAmaniVorodFromAccounting.Title = "وضعیت اولیه ثبت از نرم افزار مالی";
            // 
            // ucGroupBox11
            // 
            this.ucGroupBox11.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox11.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox11.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox11.HeadHeight = 30;
            this.ucGroupBox11.IsShowHeader = true;
            this.ucGroupBox11.Location = new System.Drawing.Point(1, 5);
            this.ucGroupBox11.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox11.Name = "ucGroupBox11";
            this.ucGroupBox11.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox11.Size = new System.Drawing.Size(487, 139);
            this.ucGroupBox11.TabIndex = 1072;
            this.ucGroupBox11.Title = "تنظیمات فاکتور امانی وارده";
            // 
            // panel13
            // 
            this.panel13.Controls.Add(this.ucAmaniKhorojAfterEdit);
            this.panel13.Controls.Add(this.ucAmaniKhorojFromClients);
            this.panel13.Controls.Add(this.ucAmaniKhorojFromAccounting);
            this.panel13.Controls.Add(this.ucGroupBox12);
            this.panel13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel13.Location = new System.Drawing.Point(4, 1304);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(488, 146);
            this.panel13.TabIndex = 1087;
            // 
            // ucAmaniKhorojAfterEdit
            // 
            this.ucAmaniKhorojAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucAmaniKhorojAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAmaniKhorojAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucAmaniKhorojAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAmaniKhorojAfterEdit.Name = "ucAmaniKhorojAfterEdit";
            this.ucAmaniKhorojAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAmaniKhorojAfterEdit.Size = new System.Drawing.Size(473, 32);
            this.ucAmaniKhorojAfterEdit.TabIndex = 1075;
            this.ucAmaniKhorojAfterEdit.Title = "وضعیت پس از ویرایش";
            // 
            // ucAmaniKhorojFromClients
            // 
            this.ucAmaniKhorojFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucAmaniKhorojFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAmaniKhorojFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucAmaniKhorojFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAmaniKhorojFromClients.Name = "ucAmaniKhorojFromClients";
            this.ucAmaniKhorojFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAmaniKhorojFromClients.Size = new System.Drawing.Size(473, 32);
            this.ucAmaniKhorojFromClients.TabIndex = 1074;
            this.ucAmaniKhorojFromClients.Title = "وضعیت اولیه ثبت از کلاینت ها";
            // 
            // ucAmaniKhorojFromAccounting
            // 
            this.ucAmaniKhorojFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucAmaniKhorojFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAmaniKhorojFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucAmaniKhorojFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAmaniKhorojFromAccounting.Name = "ucAmaniKhorojFromAccounting";
            this.ucAmaniKhorojFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAmaniKhorojFromAccounting.Size = new System.Drawing.Size(473, 32);
            this.ucAmaniKhorojFromAccounting.TabIndex = 1073;
            this.ucAmaniKhorojFromAccounting.Title = "وضعیت اولیه ثبت از نرم افزار مالی";
            // 
            // ucGroupBox12
            // 
            this.ucGroupBox12.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox12.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox12.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox12.HeadHeight = 30;
            this.ucGroupBox12.IsShowHeader = true;
            this.ucGroupBox12.Location = new System.Drawing.Point(1, 5);
            this.ucGroupBox12.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox12.Name = "ucGroupBox12";
            this.ucGroupBox12.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox12.Size = new System.Drawing.Size(487, 139);
            this.ucGroupBox12.TabIndex = 1072;
            this.ucGroupBox12.Title = "تنظیمات فاکتور امانی صادره";
            // 
            // pnlKhazaneSetting
            // 
            this.pnlKhazaneSetting.Controls.Add(this.panel14);
            this.pnlKhazaneSetting.Controls.Add(this.panel8);
            this.pnlKhazaneSetting.Location = new System.Drawing.Point(6, 2019);
            this.pnlKhazaneSetting.Name = "pnlKhazaneSetting";
            this.pnlKhazaneSetting.Size = new System.Drawing.Size(512, 498);
            this.pnlKhazaneSetting.TabIndex = 224;
            this.pnlKhazaneSetting.Visible = false;
            // 
            // panel14
            // 
            this.panel14.Controls.Add(this.ucPardakhtSmsParser);
            this.panel14.Controls.Add(this.ucPardakhtAfterEdit);
            this.panel14.Controls.Add(this.ucPardakhtFromClients);
            this.panel14.Controls.Add(this.ucPardakhtFromAccounting);
            this.panel14.Controls.Add(this.ucGroupBox13);
            this.panel14.Location = new System.Drawing.Point(12, 183);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(498, 176);
            this.panel14.TabIndex = 1080;
            // 
            // ucPardakhtSmsParser
            // 
            this.ucPardakhtSmsParser.BackColor = System.Drawing.Color.Transparent;
            this.ucPardakhtSmsParser.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPardakhtSmsParser.Location = new System.Drawing.Point(4, 133);
            this.ucPardakhtSmsParser.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPardakhtSmsParser.Name = "ucPardakhtSmsParser";
            this.ucPardakhtSmsParser.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPardakhtSmsParser.Size = new System.Drawing.Size(482, 32);
            this.ucPardakhtSmsParser.TabIndex = 1076;
            this.ucPardakhtSmsParser.Title = "وضعیت اولیه ثبت از طریق پردازش پیامکی";
            // 
            // ucPardakhtAfterEdit
            // 
            this.ucPardakhtAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucPardakhtAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPardakhtAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucPardakhtAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPardakhtAfterEdit.Name = "ucPardakhtAfterEdit";
            this.ucPardakhtAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPardakhtAfterEdit.Size = new System.Drawing.Size(482, 32);
            this.ucPardakhtAfterEdit.TabIndex = 1075;
            this.ucPardakhtAfterEdit.Title = "وضعیت پس از ویرایش";
            // 
            // ucPardakhtFromClients
            // 
            this.ucPardakhtFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucPardakhtFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPardakhtFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucPardakhtFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPardakhtFromClients.Name = "ucPardakhtFromClients";
            this.ucPardakhtFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPardakhtFromClients.Size = new System.Drawing.Size(482, 32);
            this.ucPardakhtFromClients.TabIndex = 1074;
            this.ucPardakhtFromClients.Title = "وضعیت اولیه ثبت از کلاینت ها";
            // 
            // ucPardakhtFromAccounting
            // 
            this.ucPardakhtFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucPardakhtFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPardakhtFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucPardakhtFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucPardakhtFromAccounting.Name = "ucPardakhtFromAccounting";
            this.ucPardakhtFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPardakhtFromAccounting.Size = new System.Drawing.Size(482, 32);
            this.ucPardakhtFromAccounting.TabIndex = 1073;
            this.ucPardakhtFromAccounting.Title = "وضعیت اولیه ثبت از نرم افزار مالی";
            // 
            // ucGroupBox13
            // 
            this.ucGroupBox13.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox13.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox13.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox13.HeadHeight = 30;
            this.ucGroupBox13.IsShowHeader = true;
            this.ucGroupBox13.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox13.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox13.Name = "ucGroupBox13";
            this.ucGroupBox13.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox13.Size = new System.Drawing.Size(498, 176);
            this.ucGroupBox13.TabIndex = 1072;
            this.ucGroupBox13.Title = "تنظیمات سند پرداخت";
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.ucReceptionSmsParser);
            this.panel8.Controls.Add(this.ucReceptionAfterEdit);
            this.panel8.Controls.Add(this.ucReceptionFromClients);
            this.panel8.Controls.Add(this.ucReceptionFromAccounting);
            this.panel8.Controls.Add(this.ucGroupBox7);
            this.panel8.Location = new System.Drawing.Point(11, 5);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(498, 175);
            this.panel8.TabIndex = 1079;
            // 
            // ucReceptionSmsParser
            // 
            this.ucReceptionSmsParser.BackColor = System.Drawing.Color.Transparent;
            this.ucReceptionSmsParser.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucReceptionSmsParser.Location = new System.Drawing.Point(4, 133);
            this.ucReceptionSmsParser.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucReceptionSmsParser.Name = "ucReceptionSmsParser";
            this.ucReceptionSmsParser.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucReceptionSmsParser.Size = new System.Drawing.Size(483, 32);
            this.ucReceptionSmsParser.TabIndex = 1076;
            this.ucReceptionSmsParser.Title = "وضعیت اولیه ثبت از طریق پردازش پیامکی";
            // 
            // ucReceptionAfterEdit
            // 
            this.ucReceptionAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucReceptionAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucReceptionAfterEdit.Location = new System.Drawing.Point(4, 102);
            this.ucReceptionAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucReceptionAfterEdit.Name = "ucReceptionAfterEdit";
            this.ucReceptionAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucReceptionAfterEdit.Size = new System.Drawing.Size(483, 32);
            this.ucReceptionAfterEdit.TabIndex = 1075;
            this.ucReceptionAfterEdit.Title = "وضعیت پس از ویرایش";
            // 
            // ucReceptionFromClients
            // 
            this.ucReceptionFromClients.BackColor = System.Drawing.Color.Transparent;
            this.ucReceptionFromClients.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucReceptionFromClients.Location = new System.Drawing.Point(4, 71);
            this.ucReceptionFromClients.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucReceptionFromClients.Name = "ucReceptionFromClients";
            this.ucReceptionFromClients.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucReceptionFromClients.Size = new System.Drawing.Size(483, 32);
            this.ucReceptionFromClients.TabIndex = 1074;
            this.ucReceptionFromClients.Title = "وضعیت اولیه ثبت از کلاینت ها";
            // 
            // ucReceptionFromAccounting
            // 
            this.ucReceptionFromAccounting.BackColor = System.Drawing.Color.Transparent;
            this.ucReceptionFromAccounting.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucReceptionFromAccounting.Location = new System.Drawing.Point(4, 40);
            this.ucReceptionFromAccounting.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucReceptionFromAccounting.Name = "ucReceptionFromAccounting";
            this.ucReceptionFromAccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucReceptionFromAccounting.Size = new System.Drawing.Size(483, 32);
            this.ucReceptionFromAccounting.TabIndex = 1073;
            this.ucReceptionFromAccounting.Title = "وضعیت اولیه ثبت از نرم افزار مالی";
            // 
            // ucGroupBox7
            // 
            this.ucGroupBox7.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox7.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox7.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox7.HeadHeight = 30;
            this.ucGroupBox7.IsShowHeader = true;
            this.ucGroupBox7.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox7.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox7.Name = "ucGroupBox7";
            this.ucGroupBox7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox7.Size = new System.Drawing.Size(498, 175);
            this.ucGroupBox7.TabIndex = 1072;
            this.ucGroupBox7.Title = "تنظیمات سند دریافت";
            // 
            // pnlSanadSetting
            // 
            this.pnlSanadSetting.Controls.Add(this.panel16);
            this.pnlSanadSetting.Controls.Add(this.panel15);
            this.pnlSanadSetting.Location = new System.Drawing.Point(6, 2523);
            this.pnlSanadSetting.Name = "pnlSanadSetting";
            this.pnlSanadSetting.Size = new System.Drawing.Size(512, 498);
            this.pnlSanadSetting.TabIndex = 225;
            this.pnlSanadSetting.Visible = false;
            // 
            // panel16
            // 
            this.panel16.Controls.Add(this.ucSanadChequeInsert);
            this.panel16.Controls.Add(this.ucGroupBox15);
            this.panel16.Location = new System.Drawing.Point(7, 128);
            this.panel16.Name = "panel16";
            this.panel16.Size = new System.Drawing.Size(498, 79);
            this.panel16.TabIndex = 1082;
            // 
            // ucSanadChequeInsert
            // 
            this.ucSanadChequeInsert.BackColor = System.Drawing.Color.Transparent;
            this.ucSanadChequeInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSanadChequeInsert.Location = new System.Drawing.Point(4, 35);
            this.ucSanadChequeInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSanadChequeInsert.Name = "ucSanadChequeInsert";
            this.ucSanadChequeInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSanadChequeInsert.Size = new System.Drawing.Size(482, 32);
            this.ucSanadChequeInsert.TabIndex = 1073;
            this.ucSanadChequeInsert.Title = "وضعیت اولیه ثبت";
            // 
            // ucGroupBox15
            // 
            this.ucGroupBox15.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox15.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox15.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox15.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox15.HeadHeight = 30;
            this.ucGroupBox15.IsShowHeader = true;
            this.ucGroupBox15.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox15.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox15.Name = "ucGroupBox15";
            this.ucGroupBox15.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox15.Size = new System.Drawing.Size(498, 79);
            this.ucGroupBox15.TabIndex = 1072;
            this.ucGroupBox15.Title = "تنظیمات سند چک ها";
            // 
            // panel15
            // 
            this.panel15.Controls.Add(this.ucSanadAfterEdit);
            this.panel15.Controls.Add(this.ucSanadInsert);
            this.panel15.Controls.Add(this.ucGroupBox14);
            this.panel15.Location = new System.Drawing.Point(7, 8);
            this.panel15.Name = "panel15";
            this.panel15.Size = new System.Drawing.Size(498, 118);
            this.panel15.TabIndex = 1081;
            // 
            // ucSanadAfterEdit
            // 
            this.ucSanadAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucSanadAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSanadAfterEdit.Location = new System.Drawing.Point(4, 69);
            this.ucSanadAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSanadAfterEdit.Name = "ucSanadAfterEdit";
            this.ucSanadAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSanadAfterEdit.Size = new System.Drawing.Size(482, 32);
            this.ucSanadAfterEdit.TabIndex = 1075;
            this.ucSanadAfterEdit.Title = "وضعیت پس از ویرایش";
            // 
            // ucSanadInsert
            // 
            this.ucSanadInsert.BackColor = System.Drawing.Color.Transparent;
            this.ucSanadInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSanadInsert.Location = new System.Drawing.Point(4, 36);
            this.ucSanadInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSanadInsert.Name = "ucSanadInsert";
            this.ucSanadInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSanadInsert.Size = new System.Drawing.Size(482, 32);
            this.ucSanadInsert.TabIndex = 1073;
            this.ucSanadInsert.Title = "وضعیت اولیه ثبت";
            // 
            // ucGroupBox14
            // 
            this.ucGroupBox14.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox14.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox14.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox14.HeadHeight = 30;
            this.ucGroupBox14.IsShowHeader = true;
            this.ucGroupBox14.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox14.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox14.Name = "ucGroupBox14";
            this.ucGroupBox14.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox14.Size = new System.Drawing.Size(498, 118);
            this.ucGroupBox14.TabIndex = 1072;
            this.ucGroupBox14.Title = "تنظیمات سند حسابداری";
            // 
            // pnlDepotSetting
            // 
            this.pnlDepotSetting.Controls.Add(this.panel18);
            this.pnlDepotSetting.Controls.Add(this.panel17);
            this.pnlDepotSetting.Location = new System.Drawing.Point(6, 3027);
            this.pnlDepotSetting.Name = "pnlDepotSetting";
            this.pnlDepotSetting.Size = new System.Drawing.Size(512, 498);
            this.pnlDepotSetting.TabIndex = 226;
            this.pnlDepotSetting.Visible = false;
            // 
            // panel18
            // 
            this.panel18.Controls.Add(this.ucAnbarGardaniAfterEdit);
            this.panel18.Controls.Add(this.ucAnbarGardaniInsert);
            this.panel18.Controls.Add(this.ucGroupBox17);
            this.panel18.Location = new System.Drawing.Point(7, 7);
            this.panel18.Name = "panel18";
            this.panel18.Size = new System.Drawing.Size(498, 118);
            this.panel18.TabIndex = 1083;
            // 
            // ucAnbarGardaniAfterEdit
            // 
            this.ucAnbarGardaniAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucAnbarGardaniAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAnbarGardaniAfterEdit.Location = new System.Drawing.Point(4, 69);
            this.ucAnbarGardaniAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAnbarGardaniAfterEdit.Name = "ucAnbarGardaniAfterEdit";
            this.ucAnbarGardaniAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAnbarGardaniAfterEdit.Size = new System.Drawing.Size(482, 32);
            this.ucAnbarGardaniAfterEdit.TabIndex = 1075;
            this.ucAnbarGardaniAfterEdit.Title = "وضعیت پس از ویرایش";
            // 
            // ucAnbarGardaniInsert
            // 
            this.ucAnbarGardaniInsert.BackColor = System.Drawing.Color.Transparent;
            this.ucAnbarGardaniInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAnbarGardaniInsert.Location = new System.Drawing.Point(4, 36);
            this.ucAnbarGardaniInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAnbarGardaniInsert.Name = "ucAnbarGardaniInsert";
            this.ucAnbarGardaniInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAnbarGardaniInsert.Size = new System.Drawing.Size(482, 32);
            this.ucAnbarGardaniInsert.TabIndex = 1073;
            this.ucAnbarGardaniInsert.Title = "وضعیت اولیه ثبت";
            // 
            // ucGroupBox17
            // 
            this.ucGroupBox17.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox17.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox17.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox17.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox17.HeadHeight = 30;
            this.ucGroupBox17.IsShowHeader = true;
            this.ucGroupBox17.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox17.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox17.Name = "ucGroupBox17";
            this.ucGroupBox17.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox17.Size = new System.Drawing.Size(498, 118);
            this.ucGroupBox17.TabIndex = 1072;
            this.ucGroupBox17.Title = "تنظیمات سند انبارگردانی";
            // 
            // panel17
            // 
            this.panel17.Controls.Add(this.ucResidAfterEdit);
            this.panel17.Controls.Add(this.ucResidInsert);
            this.panel17.Controls.Add(this.ucGroupBox16);
            this.panel17.Location = new System.Drawing.Point(7, 131);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(498, 118);
            this.panel17.TabIndex = 1082;
            // 
            // ucResidAfterEdit
            // 
            this.ucResidAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucResidAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucResidAfterEdit.Location = new System.Drawing.Point(4, 69);
            this.ucResidAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucResidAfterEdit.Name = "ucResidAfterEdit";
            this.ucResidAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucResidAfterEdit.Size = new System.Drawing.Size(482, 32);
            this.ucResidAfterEdit.TabIndex = 1075;
            this.ucResidAfterEdit.Title = "وضعیت پس از ویرایش";
            // 
            // ucResidInsert
            // 
            this.ucResidInsert.BackColor = System.Drawing.Color.Transparent;
            this.ucResidInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucResidInsert.Location = new System.Drawing.Point(4, 36);
            this.ucResidInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucResidInsert.Name = "ucResidInsert";
            this.ucResidInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucResidInsert.Size = new System.Drawing.Size(482, 32);
            this.ucResidInsert.TabIndex = 1073;
            this.ucResidInsert.Title = "وضعیت اولیه ثبت";
            // 
            // ucGroupBox16
            // 
            this.ucGroupBox16.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox16.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox16.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox16.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox16.HeadHeight = 30;
            this.ucGroupBox16.IsShowHeader = true;
            this.ucGroupBox16.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox16.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox16.Name = "ucGroupBox16";
            this.ucGroupBox16.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox16.Size = new System.Drawing.Size(498, 118);
            this.ucGroupBox16.TabIndex = 1072;
            this.ucGroupBox16.Title = "تنظیمات سند رسید تحویل کالا";
            // 
            // pnlSanadStatusAccess
            // 
            this.pnlSanadStatusAccess.Controls.Add(this.ucSanadStatusAccess1);
            this.pnlSanadStatusAccess.Location = new System.Drawing.Point(6, 3531);
            this.pnlSanadStatusAccess.Name = "pnlSanadStatusAccess";
            this.pnlSanadStatusAccess.Size = new System.Drawing.Size(512, 498);
            this.pnlSanadStatusAccess.TabIndex = 227;
            this.pnlSanadStatusAccess.Visible = false;
            // 
            // ucSanadStatusAccess1
            // 
            this.ucSanadStatusAccess1.ContextGuid = null;
            this.ucSanadStatusAccess1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucSanadStatusAccess1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSanadStatusAccess1.Location = new System.Drawing.Point(0, 0);
            this.ucSanadStatusAccess1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSanadStatusAccess1.Name = "ucSanadStatusAccess1";
            this.ucSanadStatusAccess1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSanadStatusAccess1.Size = new System.Drawing.Size(512, 498);
            this.ucSanadStatusAccess1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.flowLayoutPanel1);
            this.panel2.Controls.Add(this.btnSabt);
            this.panel2.Controls.Add(this.btn_cancel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(548, 561);
            this.panel2.TabIndex = 164;
            // 
            // btnSabt
            // 
            this.btnSabt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSabt.BackColor = System.Drawing.Color.Transparent;
            this.btnSabt.CornerType = FormCustom.UC.EnButtonCornerType.Rectangle;
            this.btnSabt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSabt.DisplayText = "تایید (F5)";
            this.btnSabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSabt.IsShowMoreDetails = false;
            this.btnSabt.Location = new System.Drawing.Point(185, 523);
            this.btnSabt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSabt.Name = "btnSabt";
            this.btnSabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSabt.Size = new System.Drawing.Size(284, 30);
            this.btnSabt.TabIndex = 2;
            this.btnSabt.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Type = FormCustom.UC.EnButtonType.Save;
            this.btnSabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSabt_OnClick);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_cancel.BackColor = System.Drawing.Color.Transparent;
            this.btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.Rectangle;
            this.btn_cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_cancel.DisplayText = "انصراف (Esc)";
            this.btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new System.Drawing.Point(26, 523);
            this.btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn_cancel.Size = new System.Drawing.Size(156, 30);
            this.btn_cancel.TabIndex = 154;
            this.btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Type = FormCustom.UC.EnButtonType.Cancel;
            this.btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::AccountingUi.Properties.Resources._41;
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(548, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(236, 561);
            this.panel1.TabIndex = 163;
            // 
            // chbMainNotinf
            // 
            this.chbMainNotinf.AutoSize = true;
            this.chbMainNotinf.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.chbMainNotinf.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chbMainNotinf.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.chbMainNotinf.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.chbMainNotinf.Location = new System.Drawing.Point(165, 218);
            this.chbMainNotinf.Name = "chbMainNotinf";
            this.chbMainNotinf.Size = new System.Drawing.Size(218, 24);
            this.chbMainNotinf.TabIndex = 1074;
            this.chbMainNotinf.Text = "یادآوری های صفحه اصلی را دریافت کند";
            this.chbMainNotinf.UseVisualStyleBackColor = false;
            // 
            // frmUserNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUserNew";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "مدیریت گروه کاربری";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmUserNew_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmUserNew_KeyDown);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picSanadStatusReportAccess_)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSanadSetting_)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDepotSetting_)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picKhazaneSetting_)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOrderSetting_)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDropDone)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSanadStatusReportAccess)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSanadSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDepotSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picKhazaneSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOrderSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.pnlPublicInfo.ResumeLayout(false);
            this.pnlPublicInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CashierBindingSource)).EndInit();
            this.panel27.ResumeLayout(false);
            this.panel27.PerformLayout();
            this.pnlProductInfo.ResumeLayout(false);
            this.pnlHesabInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGTafsilLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TafsilLevelBindingSource)).EndInit();
            this.pnlOrderSetting.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.panel13.ResumeLayout(false);
            this.pnlKhazaneSetting.ResumeLayout(false);
            this.panel14.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.pnlSanadSetting.ResumeLayout(false);
            this.panel16.ResumeLayout(false);
            this.panel15.ResumeLayout(false);
            this.pnlDepotSetting.ResumeLayout(false);
            this.panel18.ResumeLayout(false);
            this.panel17.ResumeLayout(false);
            this.pnlSanadStatusAccess.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
