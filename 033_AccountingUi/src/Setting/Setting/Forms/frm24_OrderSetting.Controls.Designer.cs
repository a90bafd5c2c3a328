using AccountingDal;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Setting.Setting.Forms
{
    public partial class frm24_OrderSetting : frmSettingBaseForm
    {
        /// <summary>
        /// Sections stack top to bottom in the order they are added to fPanelContent.
        /// </summary>
        private void InitializeComponent()
        {
            this.PShowKholaseGardeshCustomer = new Panel();
            this.ShowKholaseGardeshCustomerDateAndLastSell = new FormCustom.UC.UcCheckBox();
            this.ShowKholaseGardeshCustomerExceptionMotafareghe = new FormCustom.UC.UcCheckBox();
            this.ShowKholaseGardeshCustomerSumOfSell = new FormCustom.UC.UcCheckBox();
            this.ShowKholaseGardeshCustomerAvgSell3Month = new FormCustom.UC.UcCheckBox();
            this.ShowKholaseGardeshCustomer = new FormCustom.UC.UcCheckBox();
            this.ucGroupBox2 = new FormCustom.UC.UcGroupBox();
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.CHKFactorAddHazine = new FormCustom.UC.UcCheckBox();
            this.CHKFactorKasreRial = new FormCustom.UC.UcCheckBox();
            this.Label163 = new Label();
            this.TXTFactorAddHazine = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Label75 = new Label();
            this.TXTFactorKasreRial = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.ucGroupBox3 = new FormCustom.UC.UcGroupBox();
            this.SegestSellPrice = new FormCustom.UC.UcCheckBox();
            this.SegestSellPriceQT = new FormCustom.UC.UcCheckBox();
            this.PSegestSellPrice = new Panel();
            this.Sell1MaxSegest = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Sell1MinSegest = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Label18 = new Label();
            this.Label19 = new Label();
            this.Sell3MinSegest = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Label21 = new Label();
            this.Label20 = new Label();
            this.Sell3MaxSegest = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Sell5MinSegest = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Label23 = new Label();
            this.Sell7MaxSegest = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Label22 = new Label();
            this.Label32 = new Label();
            this.Sell5MaxSegest = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Label33 = new Label();
            this.Sell2MinSegest = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Sell7MinSegest = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Label25 = new Label();
            this.Sell8MaxSegest = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Label24 = new Label();
            this.Label28 = new Label();
            this.Sell2MaxSegest = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Label29 = new Label();
            this.Sell4MinSegest = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Sell8MinSegest = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Label27 = new Label();
            this.Sell6MaxSegest = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Label26 = new Label();
            this.Label30 = new Label();
            this.Sell4MaxSegest = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Label31 = new Label();
            this.Sell6MinSegest = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.fPanelContent = new FlowLayoutPanel();
            this.panel1 = new Panel();
            this.pnlPriceRound = new Panel();
            this.pnlPriceSuggest = new Panel();
            this.pnlOther = new Panel();
            this.Label164 = new Label();
            this.Label165 = new Label();
            this.TXTTasviyeYad = new NumericUpDown();
            this.PNLTasviye = new Panel();
            this.TXTTasviyeDay = new NumericUpDown();
            this.Label168 = new Label();
            this.Label208 = new Label();
            this.PNL_ReceptionDefault = new Panel();
            this.RB_Reception_Enteghal = new RadioButton();
            this.RB_Reception_Havale = new RadioButton();
            this.RB_Reception_Check = new RadioButton();
            this.RB_Reception_Naghd = new RadioButton();
            this.Label81 = new Label();
            this.Sell_OrderSellDefaultQT = new NumericUpDown();
            this.SelectDefMotefareghe = new FormCustom.UC.UcCheckBox();
            this.CMBBuyHazine = new FormCustom.UC.UcCheckBox();
            this.chb_Order_ShowShortcutKey = new FormCustom.UC.UcCheckBox();
            this.CMBBankNumber = new FormCustom.UC.UcCheckBox();
            this.CMBPRDJozee = new FormCustom.UC.UcCheckBox();
            this.CBTasviye = new FormCustom.UC.UcCheckBox();
            this.chbOrderSell_IntrodutionMethod = new FormCustom.UC.UcCheckBox();
            this.chbOriginalPrice = new FormCustom.UC.UcCheckBox();
            this.chbTolidAfterOrder = new FormCustom.UC.UcCheckBox();
            this.CBBackSell2Sell = new FormCustom.UC.UcCheckBox();
            this.CMBInsertPRDQT = new FormCustom.UC.UcCheckBox();
            this.CBNewSerial = new FormCustom.UC.UcCheckBox();
            this.CMBNewFactorAfterSave = new FormCustom.UC.UcCheckBox();
            this.CMBADDPRD = new FormCustom.UC.UcCheckBox();
            this.CBSellFactorByCode = new FormCustom.UC.UcCheckBox();
            this.chbForceCreditLimit = new FormCustom.UC.UcCheckBox();
            this.CHB_BazaryabZarib = new FormCustom.UC.UcCheckBox();
            this.CHKFactor_ShowBazaryab = new FormCustom.UC.UcCheckBox();
            this.ucGroupBox4 = new FormCustom.UC.UcGroupBox();
            this.pnlWarning = new Panel();
            this.panel29 = new Panel();
            this.rbtnSell_WithoutDesc_Error = new RadioButton();
            this.rbtnSell_WithoutDesc_None = new RadioButton();
            this.rbtnSell_WithoutDesc_Warning = new RadioButton();
            this.panel18 = new Panel();
            this.rbtnBackSell_WithoutDesc_Error = new RadioButton();
            this.rbtnBackSell_WithoutDesc_None = new RadioButton();
            this.rbtnBackSell_WithoutDesc_Warning = new RadioButton();
            this.panel17 = new Panel();
            this.rbtnOutstanding_Order_Warning = new RadioButton();
            this.rbtnOutstanding_Order_None = new RadioButton();
            this.rbtnOutstanding_Order_Error = new RadioButton();
            this.label381 = new Label();
            this.label207 = new Label();
            this.label101 = new Label();
            this.label302 = new Label();
            this.panel16 = new Panel();
            this.rbPrdTekrari_None = new RadioButton();
            this.rbPrdTekrari_Warning = new RadioButton();
            this.rbPrdTekrari_Error = new RadioButton();
            this.panel15 = new Panel();
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_None = new RadioButton();
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning = new RadioButton();
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error = new RadioButton();
            this.panel14 = new Panel();
            this.rbSellWarning_LowerThanBahayeTamamShodeh_none = new RadioButton();
            this.rbSellWarning_LowerThanBahayeTamamShodeh_warning = new RadioButton();
            this.rbSellWarning_LowerThanBahayeTamamShodeh_error = new RadioButton();
            this.label277 = new Label();
            this.label290 = new Label();
            this.ucGroupBox5 = new FormCustom.UC.UcGroupBox();
            this.pnlProduct = new Panel();
            this.chbOrderSell_ShowOtherInfo = new FormCustom.UC.UcCheckBox();
            this.pnlExtraProduct = new Panel();
            this.ucExcessService = new AccountingUi.Report.UC.NewUserControls.UcEntitySelect();
            this.rbtnExcessServiceDynamicPrice = new RadioButton();
            this.label395 = new Label();
            this.rbtnExcessServiceStaticPrice = new RadioButton();
            this.ucGroupBox6 = new FormCustom.UC.UcGroupBox();
            this.pnlColor = new Panel();
            this.panel9 = new Panel();
            this.ucOrderPointColor = new FormCustom.UC.UcColorPicker();
            this.ucPishFactorColor = new FormCustom.UC.UcColorPicker();
            this.ucNegativeColor = new FormCustom.UC.UcColorPicker();
            this.ucAmaniVorodColor = new FormCustom.UC.UcColorPicker();
            this.ucAmaniKhorojColor = new FormCustom.UC.UcColorPicker();
            this.ucTasvieNaghdiColor = new FormCustom.UC.UcColorPicker();
            this.ucBackBuyColor = new FormCustom.UC.UcColorPicker();
            this.ucRelatedTolidColor = new FormCustom.UC.UcColorPicker();
            this.ucZayeatColor = new FormCustom.UC.UcColorPicker();
            this.ucSellColor = new FormCustom.UC.UcColorPicker();
            this.ucBuyColor = new FormCustom.UC.UcColorPicker();
            this.ucBackSellColor = new FormCustom.UC.UcColorPicker();
            this.ucGroupBox7 = new FormCustom.UC.UcGroupBox();
            this.PShowKholaseGardeshCustomer.SuspendLayout();
            this.PSegestSellPrice.SuspendLayout();
            this.fPanelContent.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlPriceRound.SuspendLayout();
            this.pnlPriceSuggest.SuspendLayout();
            this.pnlOther.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TXTTasviyeYad)).BeginInit();
            this.PNLTasviye.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TXTTasviyeDay)).BeginInit();
            this.PNL_ReceptionDefault.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Sell_OrderSellDefaultQT)).BeginInit();
            this.pnlWarning.SuspendLayout();
            this.panel29.SuspendLayout();
            this.panel18.SuspendLayout();
            this.panel17.SuspendLayout();
            this.panel16.SuspendLayout();
            this.panel15.SuspendLayout();
            this.panel14.SuspendLayout();
            this.pnlProduct.SuspendLayout();
            this.pnlExtraProduct.SuspendLayout();
            this.pnlColor.SuspendLayout();
            this.panel9.SuspendLayout();
            this.SuspendLayout();
            // 
            // PShowKholaseGardeshCustomer
            // 
            this.PShowKholaseGardeshCustomer.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.PShowKholaseGardeshCustomer.BackColor = Color.FromArgb(249, 250, 255);
            this.PShowKholaseGardeshCustomer.Controls.Add(this.ShowKholaseGardeshCustomerDateAndLastSell);
            this.PShowKholaseGardeshCustomer.Controls.Add(this.ShowKholaseGardeshCustomerExceptionMotafareghe);
            this.PShowKholaseGardeshCustomer.Controls.Add(this.ShowKholaseGardeshCustomerSumOfSell);
            this.PShowKholaseGardeshCustomer.Controls.Add(this.ShowKholaseGardeshCustomerAvgSell3Month);
            this.PShowKholaseGardeshCustomer.Location = new Point(486, 67);
            this.PShowKholaseGardeshCustomer.Margin = new Padding(4, 1, 4, 1);
            this.PShowKholaseGardeshCustomer.Name = "PShowKholaseGardeshCustomer";
            this.PShowKholaseGardeshCustomer.Size = new Size(440, 106);
            this.PShowKholaseGardeshCustomer.TabIndex = 1111;
            // 
            // ShowKholaseGardeshCustomerDateAndLastSell
            // 
            this.ShowKholaseGardeshCustomerDateAndLastSell.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ShowKholaseGardeshCustomerDateAndLastSell.BackColor = Color.FromArgb(249, 250, 255);
            this.ShowKholaseGardeshCustomerDateAndLastSell.Checked = false;
            this.ShowKholaseGardeshCustomerDateAndLastSell.Color = Color.Transparent;
            this.ShowKholaseGardeshCustomerDateAndLastSell.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ShowKholaseGardeshCustomerDateAndLastSell.Location = new Point(112, 80);
            this.ShowKholaseGardeshCustomerDateAndLastSell.Margin = new Padding(4, 2, 4, 2);
            this.ShowKholaseGardeshCustomerDateAndLastSell.Name = "ShowKholaseGardeshCustomerDateAndLastSell";
            this.ShowKholaseGardeshCustomerDateAndLastSell.RightToLeft = RightToLeft.Yes;
            this.ShowKholaseGardeshCustomerDateAndLastSell.Size = new Size(326, 24);
            this.ShowKholaseGardeshCustomerDateAndLastSell.TabIndex = 1109;
            this.ShowKholaseGardeshCustomerDateAndLastSell.Title = "[نمایش تاریخ و مبلغ آخرین فاکتور فروش به مشتری]";
            this.ShowKholaseGardeshCustomerDateAndLastSell.TitleColor = Color.FromArgb(64, 64, 64);
            this.ShowKholaseGardeshCustomerDateAndLastSell.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // ShowKholaseGardeshCustomerExceptionMotafareghe
            // 
            this.ShowKholaseGardeshCustomerExceptionMotafareghe.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ShowKholaseGardeshCustomerExceptionMotafareghe.BackColor = Color.FromArgb(249, 250, 255);
            this.ShowKholaseGardeshCustomerExceptionMotafareghe.Checked = false;
            this.ShowKholaseGardeshCustomerExceptionMotafareghe.Color = Color.Transparent;
            this.ShowKholaseGardeshCustomerExceptionMotafareghe.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ShowKholaseGardeshCustomerExceptionMotafareghe.Location = new Point(67, 5);
            this.ShowKholaseGardeshCustomerExceptionMotafareghe.Margin = new Padding(4, 2, 4, 2);
            this.ShowKholaseGardeshCustomerExceptionMotafareghe.Name = "ShowKholaseGardeshCustomerExceptionMotafareghe";
            this.ShowKholaseGardeshCustomerExceptionMotafareghe.RightToLeft = RightToLeft.Yes;
            this.ShowKholaseGardeshCustomerExceptionMotafareghe.Size = new Size(371, 24);
            this.ShowKholaseGardeshCustomerExceptionMotafareghe.TabIndex = 1109;
            this.ShowKholaseGardeshCustomerExceptionMotafareghe.Title = "[عدم نمایش صفحه خلاصه گردش عملکرد شخص برای متفرقه]";
            this.ShowKholaseGardeshCustomerExceptionMotafareghe.TitleColor = Color.FromArgb(64, 64, 64);
            this.ShowKholaseGardeshCustomerExceptionMotafareghe.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // ShowKholaseGardeshCustomerSumOfSell
            // 
            this.ShowKholaseGardeshCustomerSumOfSell.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ShowKholaseGardeshCustomerSumOfSell.BackColor = Color.FromArgb(249, 250, 255);
            this.ShowKholaseGardeshCustomerSumOfSell.Checked = false;
            this.ShowKholaseGardeshCustomerSumOfSell.Color = Color.Transparent;
            this.ShowKholaseGardeshCustomerSumOfSell.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ShowKholaseGardeshCustomerSumOfSell.Location = new Point(112, 30);
            this.ShowKholaseGardeshCustomerSumOfSell.Margin = new Padding(4, 2, 4, 2);
            this.ShowKholaseGardeshCustomerSumOfSell.Name = "ShowKholaseGardeshCustomerSumOfSell";
            this.ShowKholaseGardeshCustomerSumOfSell.RightToLeft = RightToLeft.Yes;
            this.ShowKholaseGardeshCustomerSumOfSell.Size = new Size(326, 24);
            this.ShowKholaseGardeshCustomerSumOfSell.TabIndex = 1109;
            this.ShowKholaseGardeshCustomerSumOfSell.Title = "[نمایش جمع فروش به مشتری]";
            this.ShowKholaseGardeshCustomerSumOfSell.TitleColor = Color.FromArgb(64, 64, 64);
            this.ShowKholaseGardeshCustomerSumOfSell.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // ShowKholaseGardeshCustomerAvgSell3Month
            // 
            this.ShowKholaseGardeshCustomerAvgSell3Month.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ShowKholaseGardeshCustomerAvgSell3Month.BackColor = Color.FromArgb(249, 250, 255);
            this.ShowKholaseGardeshCustomerAvgSell3Month.Checked = false;
            this.ShowKholaseGardeshCustomerAvgSell3Month.Color = Color.Transparent;
            this.ShowKholaseGardeshCustomerAvgSell3Month.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ShowKholaseGardeshCustomerAvgSell3Month.Location = new Point(112, 55);
            this.ShowKholaseGardeshCustomerAvgSell3Month.Margin = new Padding(4, 2, 4, 2);
            this.ShowKholaseGardeshCustomerAvgSell3Month.Name = "ShowKholaseGardeshCustomerAvgSell3Month";
            this.ShowKholaseGardeshCustomerAvgSell3Month.RightToLeft = RightToLeft.Yes;
            this.ShowKholaseGardeshCustomerAvgSell3Month.Size = new Size(326, 24);
            this.ShowKholaseGardeshCustomerAvgSell3Month.TabIndex = 1109;
            this.ShowKholaseGardeshCustomerAvgSell3Month.Title = "[نمایش میانگین فروش ماهیانه در سه ماه اخیر]";
            this.ShowKholaseGardeshCustomerAvgSell3Month.TitleColor = Color.FromArgb(64, 64, 64);
            this.ShowKholaseGardeshCustomerAvgSell3Month.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // ShowKholaseGardeshCustomer
            // 
            this.ShowKholaseGardeshCustomer.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ShowKholaseGardeshCustomer.BackColor = Color.FromArgb(249, 250, 255);
            this.ShowKholaseGardeshCustomer.Checked = false;
            this.ShowKholaseGardeshCustomer.Color = Color.Transparent;
            this.ShowKholaseGardeshCustomer.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ShowKholaseGardeshCustomer.Location = new Point(567, 37);
            this.ShowKholaseGardeshCustomer.Margin = new Padding(4, 2, 4, 2);
            this.ShowKholaseGardeshCustomer.Name = "ShowKholaseGardeshCustomer";
            this.ShowKholaseGardeshCustomer.RightToLeft = RightToLeft.Yes;
            this.ShowKholaseGardeshCustomer.Size = new Size(367, 24);
            this.ShowKholaseGardeshCustomer.TabIndex = 1112;
            this.ShowKholaseGardeshCustomer.Title = "[نمایش خلاصه عملکرد مشتری پیش از صدور فاکتور فروش]";
            this.ShowKholaseGardeshCustomer.TitleColor = Color.FromArgb(64, 64, 64);
            this.ShowKholaseGardeshCustomer.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ShowKholaseGardeshCustomer.OnCheckedChanged += new EventHandler(this.ShowKholaseGardeshCustomer_OnCheckedChanged);
            // 
            // ucGroupBox2
            // 
            this.ucGroupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucGroupBox2.BackColor = Color.Transparent;
            this.ucGroupBox2.DisplayFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox2.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox2.HeadHeight = 30;
            this.ucGroupBox2.IsShowHeader = true;
            this.ucGroupBox2.Location = new Point(4, 4);
            this.ucGroupBox2.Margin = new Padding(4, 1, 4, 1);
            this.ucGroupBox2.Name = "ucGroupBox2";
            this.ucGroupBox2.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox2.Size = new Size(939, 179);
            this.ucGroupBox2.TabIndex = 1110;
            this.ucGroupBox2.Title = "[صفحه خلاصه عملکرد مشتری]";
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucGroupBox1.BackColor = Color.Transparent;
            this.ucGroupBox1.DisplayFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 30;
            this.ucGroupBox1.IsShowHeader = true;
            this.ucGroupBox1.Location = new Point(4, 4);
            this.ucGroupBox1.Margin = new Padding(4, 1, 4, 1);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox1.Size = new Size(938, 102);
            this.ucGroupBox1.TabIndex = 1113;
            this.ucGroupBox1.Title = "[رند کردن مبلغ فاکتور فروش]";
            // 
            // CHKFactorAddHazine
            // 
            this.CHKFactorAddHazine.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CHKFactorAddHazine.BackColor = Color.FromArgb(249, 250, 255);
            this.CHKFactorAddHazine.Checked = false;
            this.CHKFactorAddHazine.Color = Color.Transparent;
            this.CHKFactorAddHazine.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CHKFactorAddHazine.Location = new Point(623, 71);
            this.CHKFactorAddHazine.Margin = new Padding(4, 2, 4, 2);
            this.CHKFactorAddHazine.Name = "CHKFactorAddHazine";
            this.CHKFactorAddHazine.RightToLeft = RightToLeft.Yes;
            this.CHKFactorAddHazine.Size = new Size(305, 24);
            this.CHKFactorAddHazine.TabIndex = 1109;
            this.CHKFactorAddHazine.Title = "[ثبت هزینه اتوماتیک پس از ثبت فاکتور فروش]";
            this.CHKFactorAddHazine.TitleColor = Color.FromArgb(64, 64, 64);
            this.CHKFactorAddHazine.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CHKFactorKasreRial
            // 
            this.CHKFactorKasreRial.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CHKFactorKasreRial.BackColor = Color.FromArgb(249, 250, 255);
            this.CHKFactorKasreRial.Checked = false;
            this.CHKFactorKasreRial.Color = Color.Transparent;
            this.CHKFactorKasreRial.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CHKFactorKasreRial.Location = new Point(623, 41);
            this.CHKFactorKasreRial.Margin = new Padding(4, 2, 4, 2);
            this.CHKFactorKasreRial.Name = "CHKFactorKasreRial";
            this.CHKFactorKasreRial.RightToLeft = RightToLeft.Yes;
            this.CHKFactorKasreRial.Size = new Size(305, 24);
            this.CHKFactorKasreRial.TabIndex = 1109;
            this.CHKFactorKasreRial.Title = "[کسر ریال اتوماتیک پس از ثبت فاکتور فروش]";
            this.CHKFactorKasreRial.TitleColor = Color.FromArgb(64, 64, 64);
            this.CHKFactorKasreRial.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // Label163
            // 
            this.Label163.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label163.AutoSize = true;
            this.Label163.BackColor = Color.FromArgb(249, 250, 255);
            this.Label163.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label163.Location = new Point(499, 71);
            this.Label163.Margin = new Padding(4, 0, 4, 0);
            this.Label163.Name = "Label163";
            this.Label163.Size = new Size(114, 20);
            this.Label163.TabIndex = 0;
            this.Label163.Text = "[حداکثر مبلغ هزینه :]";
            // 
            // TXTFactorAddHazine
            // 
            this.TXTFactorAddHazine.AllowEmpty = true;
            this.TXTFactorAddHazine.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.TXTFactorAddHazine.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.TXTFactorAddHazine.BackColorTextBoxWhenLostFocus = Color.White;
            this.TXTFactorAddHazine.BackcolorTooltip = Color.Red;
            this.TXTFactorAddHazine.CurrencyFormat = "";
            this.TXTFactorAddHazine.ForeColorTooltip = Color.Black;
            this.TXTFactorAddHazine.GetColoresFromSettingDLL = false;
            this.TXTFactorAddHazine.HandleKeydown = true;
            this.TXTFactorAddHazine.Location = new Point(430, 67);
            this.TXTFactorAddHazine.Margin = new Padding(4, 3, 4, 3);
            this.TXTFactorAddHazine.MaxLength = 19;
            this.TXTFactorAddHazine.Name = "TXTFactorAddHazine";
            this.TXTFactorAddHazine.SendShiftTabAfterDown = true;
            this.TXTFactorAddHazine.SendShiftTabAfterEnter = true;
            this.TXTFactorAddHazine.SendTabAfterEnter = true;
            this.TXTFactorAddHazine.SendTabAfterUP = true;
            this.TXTFactorAddHazine.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.TXTFactorAddHazine.ShowToolTipText = true;
            this.TXTFactorAddHazine.Size = new Size(63, 27);
            this.TXTFactorAddHazine.TabIndex = 1;
            this.TXTFactorAddHazine.Text = "0";
            this.TXTFactorAddHazine.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.TXTFactorAddHazine.ToolTipPostFix = "";
            this.TXTFactorAddHazine.TootTipDelay = 1000;
            this.TXTFactorAddHazine.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // Label75
            // 
            this.Label75.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label75.AutoSize = true;
            this.Label75.BackColor = Color.FromArgb(249, 250, 255);
            this.Label75.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label75.Location = new Point(499, 41);
            this.Label75.Margin = new Padding(4, 0, 4, 0);
            this.Label75.Name = "Label75";
            this.Label75.Size = new Size(117, 20);
            this.Label75.TabIndex = 0;
            this.Label75.Text = "[حداکثر مبلغ تخفیف :]";
            // 
            // TXTFactorKasreRial
            // 
            this.TXTFactorKasreRial.AllowEmpty = true;
            this.TXTFactorKasreRial.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.TXTFactorKasreRial.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.TXTFactorKasreRial.BackColorTextBoxWhenLostFocus = Color.White;
            this.TXTFactorKasreRial.BackcolorTooltip = Color.Red;
            this.TXTFactorKasreRial.CurrencyFormat = "";
            this.TXTFactorKasreRial.ForeColorTooltip = Color.Black;
            this.TXTFactorKasreRial.GetColoresFromSettingDLL = false;
            this.TXTFactorKasreRial.HandleKeydown = true;
            this.TXTFactorKasreRial.Location = new Point(430, 37);
            this.TXTFactorKasreRial.Margin = new Padding(4, 3, 4, 3);
            this.TXTFactorKasreRial.MaxLength = 19;
            this.TXTFactorKasreRial.Name = "TXTFactorKasreRial";
            this.TXTFactorKasreRial.SendShiftTabAfterDown = true;
            this.TXTFactorKasreRial.SendShiftTabAfterEnter = true;
            this.TXTFactorKasreRial.SendTabAfterEnter = true;
            this.TXTFactorKasreRial.SendTabAfterUP = true;
            this.TXTFactorKasreRial.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.TXTFactorKasreRial.ShowToolTipText = true;
            this.TXTFactorKasreRial.Size = new Size(63, 27);
            this.TXTFactorKasreRial.TabIndex = 1;
            this.TXTFactorKasreRial.Text = "0";
            this.TXTFactorKasreRial.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.TXTFactorKasreRial.ToolTipPostFix = "";
            this.TXTFactorKasreRial.TootTipDelay = 1000;
            this.TXTFactorKasreRial.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // ucGroupBox3
            // 
            this.ucGroupBox3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucGroupBox3.BackColor = Color.Transparent;
            this.ucGroupBox3.DisplayFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox3.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox3.HeadHeight = 30;
            this.ucGroupBox3.IsShowHeader = true;
            this.ucGroupBox3.Location = new Point(4, 1);
            this.ucGroupBox3.Margin = new Padding(4, 1, 4, 1);
            this.ucGroupBox3.Name = "ucGroupBox3";
            this.ucGroupBox3.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox3.Size = new Size(938, 348);
            this.ucGroupBox3.TabIndex = 1113;
            this.ucGroupBox3.Title = "[پیشنهاد فی فروش کالاها]";
            // 
            // SegestSellPrice
            // 
            this.SegestSellPrice.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.SegestSellPrice.BackColor = Color.FromArgb(249, 250, 255);
            this.SegestSellPrice.Checked = false;
            this.SegestSellPrice.Color = Color.Transparent;
            this.SegestSellPrice.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.SegestSellPrice.Location = new Point(535, 66);
            this.SegestSellPrice.Margin = new Padding(4, 2, 4, 2);
            this.SegestSellPrice.Name = "SegestSellPrice";
            this.SegestSellPrice.RightToLeft = RightToLeft.Yes;
            this.SegestSellPrice.Size = new Size(398, 24);
            this.SegestSellPrice.TabIndex = 1109;
            this.SegestSellPrice.Title = "[پیشنهاد قیمت پیش فرض با توجه به میانگین فروش سه ماهه اخیر]";
            this.SegestSellPrice.TitleColor = Color.FromArgb(64, 64, 64);
            this.SegestSellPrice.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.SegestSellPrice.OnCheckedChanged += new EventHandler(this.SegestSellPriceQT_OnCheckedChanged);
            // 
            // SegestSellPriceQT
            // 
            this.SegestSellPriceQT.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.SegestSellPriceQT.BackColor = Color.FromArgb(249, 250, 255);
            this.SegestSellPriceQT.Checked = false;
            this.SegestSellPriceQT.Color = Color.Transparent;
            this.SegestSellPriceQT.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.SegestSellPriceQT.Location = new Point(628, 36);
            this.SegestSellPriceQT.Margin = new Padding(4, 2, 4, 2);
            this.SegestSellPriceQT.Name = "SegestSellPriceQT";
            this.SegestSellPriceQT.RightToLeft = RightToLeft.Yes;
            this.SegestSellPriceQT.Size = new Size(305, 24);
            this.SegestSellPriceQT.TabIndex = 1109;
            this.SegestSellPriceQT.Title = "[پیشنهاد قیمت با توجه به حجم فروش]";
            this.SegestSellPriceQT.TitleColor = Color.FromArgb(64, 64, 64);
            this.SegestSellPriceQT.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // PSegestSellPrice
            // 
            this.PSegestSellPrice.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.PSegestSellPrice.BackColor = Color.FromArgb(249, 250, 255);
            this.PSegestSellPrice.Controls.Add(this.Sell1MaxSegest);
            this.PSegestSellPrice.Controls.Add(this.Sell1MinSegest);
            this.PSegestSellPrice.Controls.Add(this.Label18);
            this.PSegestSellPrice.Controls.Add(this.Label19);
            this.PSegestSellPrice.Controls.Add(this.Sell3MinSegest);
            this.PSegestSellPrice.Controls.Add(this.Label21);
            this.PSegestSellPrice.Controls.Add(this.Label20);
            this.PSegestSellPrice.Controls.Add(this.Sell3MaxSegest);
            this.PSegestSellPrice.Controls.Add(this.Sell5MinSegest);
            this.PSegestSellPrice.Controls.Add(this.Label23);
            this.PSegestSellPrice.Controls.Add(this.Sell7MaxSegest);
            this.PSegestSellPrice.Controls.Add(this.Label22);
            this.PSegestSellPrice.Controls.Add(this.Label32);
            this.PSegestSellPrice.Controls.Add(this.Sell5MaxSegest);
            this.PSegestSellPrice.Controls.Add(this.Label33);
            this.PSegestSellPrice.Controls.Add(this.Sell2MinSegest);
            this.PSegestSellPrice.Controls.Add(this.Sell7MinSegest);
            this.PSegestSellPrice.Controls.Add(this.Label25);
            this.PSegestSellPrice.Controls.Add(this.Sell8MaxSegest);
            this.PSegestSellPrice.Controls.Add(this.Label24);
            this.PSegestSellPrice.Controls.Add(this.Label28);
            this.PSegestSellPrice.Controls.Add(this.Sell2MaxSegest);
            this.PSegestSellPrice.Controls.Add(this.Label29);
            this.PSegestSellPrice.Controls.Add(this.Sell4MinSegest);
            this.PSegestSellPrice.Controls.Add(this.Sell8MinSegest);
            this.PSegestSellPrice.Controls.Add(this.Label27);
            this.PSegestSellPrice.Controls.Add(this.Sell6MaxSegest);
            this.PSegestSellPrice.Controls.Add(this.Label26);
            this.PSegestSellPrice.Controls.Add(this.Label30);
            this.PSegestSellPrice.Controls.Add(this.Sell4MaxSegest);
            this.PSegestSellPrice.Controls.Add(this.Label31);
            this.PSegestSellPrice.Controls.Add(this.Sell6MinSegest);
            this.PSegestSellPrice.Location = new Point(363, 91);
            this.PSegestSellPrice.Margin = new Padding(4, 3, 4, 3);
            this.PSegestSellPrice.Name = "PSegestSellPrice";
            this.PSegestSellPrice.Size = new Size(503, 250);
            this.PSegestSellPrice.TabIndex = 1114;
            // 
            // Sell1MaxSegest
            // 
            this.Sell1MaxSegest.AllowEmpty = true;
            this.Sell1MaxSegest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Sell1MaxSegest.BackColor = Color.White;
            this.Sell1MaxSegest.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.Sell1MaxSegest.BackColorTextBoxWhenLostFocus = Color.White;
            this.Sell1MaxSegest.BackcolorTooltip = Color.Red;
            this.Sell1MaxSegest.CurrencyFormat = "N0";
            this.Sell1MaxSegest.ForeColor = Color.Black;
            this.Sell1MaxSegest.ForeColorTooltip = Color.Black;
            this.Sell1MaxSegest.GetColoresFromSettingDLL = false;
            this.Sell1MaxSegest.HandleKeydown = true;
            this.Sell1MaxSegest.Location = new Point(7, 4);
            this.Sell1MaxSegest.Margin = new Padding(4, 3, 4, 3);
            this.Sell1MaxSegest.MaxLength = 19;
            this.Sell1MaxSegest.Name = "Sell1MaxSegest";
            this.Sell1MaxSegest.SendShiftTabAfterDown = true;
            this.Sell1MaxSegest.SendShiftTabAfterEnter = false;
            this.Sell1MaxSegest.SendTabAfterEnter = false;
            this.Sell1MaxSegest.SendTabAfterUP = true;
            this.Sell1MaxSegest.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.Sell1MaxSegest.ShowToolTipText = true;
            this.Sell1MaxSegest.Size = new Size(164, 27);
            this.Sell1MaxSegest.TabIndex = 14;
            this.Sell1MaxSegest.Text = "0";
            this.Sell1MaxSegest.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Sell1MaxSegest.ToolTipPostFix = "";
            this.Sell1MaxSegest.TootTipDelay = 10000;
            this.Sell1MaxSegest.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // Sell1MinSegest
            // 
            this.Sell1MinSegest.AllowEmpty = true;
            this.Sell1MinSegest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Sell1MinSegest.BackColor = Color.White;
            this.Sell1MinSegest.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.Sell1MinSegest.BackColorTextBoxWhenLostFocus = Color.White;
            this.Sell1MinSegest.BackcolorTooltip = Color.Red;
            this.Sell1MinSegest.CurrencyFormat = "N0";
            this.Sell1MinSegest.ForeColor = Color.Black;
            this.Sell1MinSegest.ForeColorTooltip = Color.Black;
            this.Sell1MinSegest.GetColoresFromSettingDLL = false;
            this.Sell1MinSegest.HandleKeydown = true;
            this.Sell1MinSegest.Location = new Point(215, 3);
            this.Sell1MinSegest.Margin = new Padding(4, 3, 4, 3);
            this.Sell1MinSegest.MaxLength = 19;
            this.Sell1MinSegest.Name = "Sell1MinSegest";
            this.Sell1MinSegest.SendShiftTabAfterDown = true;
            this.Sell1MinSegest.SendShiftTabAfterEnter = false;
            this.Sell1MinSegest.SendTabAfterEnter = false;
            this.Sell1MinSegest.SendTabAfterUP = true;
            this.Sell1MinSegest.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.Sell1MinSegest.ShowToolTipText = true;
            this.Sell1MinSegest.Size = new Size(164, 27);
            this.Sell1MinSegest.TabIndex = 12;
            this.Sell1MinSegest.Text = "0";
            this.Sell1MinSegest.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Sell1MinSegest.ToolTipPostFix = "";
            this.Sell1MinSegest.TootTipDelay = 10000;
            this.Sell1MinSegest.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // Label18
            // 
            this.Label18.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label18.AutoSize = true;
            this.Label18.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label18.Location = new Point(383, 7);
            this.Label18.Margin = new Padding(4, 0, 4, 0);
            this.Label18.Name = "Label18";
            this.Label18.Size = new Size(110, 20);
            this.Label18.TabIndex = 11;
            this.Label18.Text = "[فی فروش اول : از]";
            // 
            // Label19
            // 
            this.Label19.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label19.AutoSize = true;
            this.Label19.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label19.Location = new Point(181, 7);
            this.Label19.Margin = new Padding(4, 0, 4, 0);
            this.Label19.Name = "Label19";
            this.Label19.Size = new Size(26, 20);
            this.Label19.TabIndex = 13;
            this.Label19.Text = "[تا]";
            // 
            // Sell3MinSegest
            // 
            this.Sell3MinSegest.AllowEmpty = true;
            this.Sell3MinSegest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Sell3MinSegest.BackColor = Color.White;
            this.Sell3MinSegest.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.Sell3MinSegest.BackColorTextBoxWhenLostFocus = Color.White;
            this.Sell3MinSegest.BackcolorTooltip = Color.Red;
            this.Sell3MinSegest.CurrencyFormat = "N0";
            this.Sell3MinSegest.ForeColor = Color.Black;
            this.Sell3MinSegest.ForeColorTooltip = Color.Black;
            this.Sell3MinSegest.GetColoresFromSettingDLL = false;
            this.Sell3MinSegest.HandleKeydown = true;
            this.Sell3MinSegest.Location = new Point(215, 63);
            this.Sell3MinSegest.Margin = new Padding(4, 3, 4, 3);
            this.Sell3MinSegest.MaxLength = 19;
            this.Sell3MinSegest.Name = "Sell3MinSegest";
            this.Sell3MinSegest.SendShiftTabAfterDown = true;
            this.Sell3MinSegest.SendShiftTabAfterEnter = false;
            this.Sell3MinSegest.SendTabAfterEnter = false;
            this.Sell3MinSegest.SendTabAfterUP = true;
            this.Sell3MinSegest.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.Sell3MinSegest.ShowToolTipText = true;
            this.Sell3MinSegest.Size = new Size(164, 27);
            this.Sell3MinSegest.TabIndex = 20;
            this.Sell3MinSegest.Text = "0";
            this.Sell3MinSegest.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Sell3MinSegest.ToolTipPostFix = "";
            this.Sell3MinSegest.TootTipDelay = 10000;
            this.Sell3MinSegest.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // Label21
            // 
            this.Label21.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label21.AutoSize = true;
            this.Label21.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label21.Location = new Point(384, 67);
            this.Label21.Margin = new Padding(4, 0, 4, 0);
            this.Label21.Name = "Label21";
            this.Label21.Size = new Size(113, 20);
            this.Label21.TabIndex = 19;
            this.Label21.Text = "[فی فروش سوم : از]";
            // 
            // Label20
            // 
            this.Label20.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label20.AutoSize = true;
            this.Label20.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label20.Location = new Point(180, 67);
            this.Label20.Margin = new Padding(4, 0, 4, 0);
            this.Label20.Name = "Label20";
            this.Label20.Size = new Size(26, 20);
            this.Label20.TabIndex = 21;
            this.Label20.Text = "[تا]";
            // 
            // Sell3MaxSegest
            // 
            this.Sell3MaxSegest.AllowEmpty = true;
            this.Sell3MaxSegest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Sell3MaxSegest.BackColor = Color.White;
            this.Sell3MaxSegest.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.Sell3MaxSegest.BackColorTextBoxWhenLostFocus = Color.White;
            this.Sell3MaxSegest.BackcolorTooltip = Color.Red;
            this.Sell3MaxSegest.CurrencyFormat = "N0";
            this.Sell3MaxSegest.ForeColor = Color.Black;
            this.Sell3MaxSegest.ForeColorTooltip = Color.Black;
            this.Sell3MaxSegest.GetColoresFromSettingDLL = false;
            this.Sell3MaxSegest.HandleKeydown = true;
            this.Sell3MaxSegest.Location = new Point(7, 64);
            this.Sell3MaxSegest.Margin = new Padding(4, 3, 4, 3);
            this.Sell3MaxSegest.MaxLength = 19;
            this.Sell3MaxSegest.Name = "Sell3MaxSegest";
            this.Sell3MaxSegest.SendShiftTabAfterDown = true;
            this.Sell3MaxSegest.SendShiftTabAfterEnter = false;
            this.Sell3MaxSegest.SendTabAfterEnter = false;
            this.Sell3MaxSegest.SendTabAfterUP = true;
            this.Sell3MaxSegest.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.Sell3MaxSegest.ShowToolTipText = true;
            this.Sell3MaxSegest.Size = new Size(164, 27);
            this.Sell3MaxSegest.TabIndex = 22;
            this.Sell3MaxSegest.Text = "0";
            this.Sell3MaxSegest.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Sell3MaxSegest.ToolTipPostFix = "";
            this.Sell3MaxSegest.TootTipDelay = 10000;
            this.Sell3MaxSegest.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // Sell5MinSegest
            // 
            this.Sell5MinSegest.AllowEmpty = true;
            this.Sell5MinSegest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Sell5MinSegest.BackColor = Color.White;
            this.Sell5MinSegest.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.Sell5MinSegest.BackColorTextBoxWhenLostFocus = Color.White;
            this.Sell5MinSegest.BackcolorTooltip = Color.Red;
            this.Sell5MinSegest.CurrencyFormat = "N0";
            this.Sell5MinSegest.ForeColor = Color.Black;
            this.Sell5MinSegest.ForeColorTooltip = Color.Black;
            this.Sell5MinSegest.GetColoresFromSettingDLL = false;
            this.Sell5MinSegest.HandleKeydown = true;
            this.Sell5MinSegest.Location = new Point(215, 123);
            this.Sell5MinSegest.Margin = new Padding(4, 3, 4, 3);
            this.Sell5MinSegest.MaxLength = 19;
            this.Sell5MinSegest.Name = "Sell5MinSegest";
            this.Sell5MinSegest.SendShiftTabAfterDown = true;
            this.Sell5MinSegest.SendShiftTabAfterEnter = false;
            this.Sell5MinSegest.SendTabAfterEnter = false;
            this.Sell5MinSegest.SendTabAfterUP = true;
            this.Sell5MinSegest.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.Sell5MinSegest.ShowToolTipText = true;
            this.Sell5MinSegest.Size = new Size(164, 27);
            this.Sell5MinSegest.TabIndex = 28;
            this.Sell5MinSegest.Text = "0";
            this.Sell5MinSegest.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Sell5MinSegest.ToolTipPostFix = "";
            this.Sell5MinSegest.TootTipDelay = 10000;
            this.Sell5MinSegest.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // Label23
            // 
            this.Label23.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label23.AutoSize = true;
            this.Label23.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label23.Location = new Point(382, 127);
            this.Label23.Margin = new Padding(4, 0, 4, 0);
            this.Label23.Name = "Label23";
            this.Label23.Size = new Size(114, 20);
            this.Label23.TabIndex = 27;
            this.Label23.Text = "[فی فروش پنجم : از]";
            // 
            // Sell7MaxSegest
            // 
            this.Sell7MaxSegest.AllowEmpty = true;
            this.Sell7MaxSegest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Sell7MaxSegest.BackColor = Color.White;
            this.Sell7MaxSegest.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.Sell7MaxSegest.BackColorTextBoxWhenLostFocus = Color.White;
            this.Sell7MaxSegest.BackcolorTooltip = Color.Red;
            this.Sell7MaxSegest.CurrencyFormat = "N0";
            this.Sell7MaxSegest.ForeColor = Color.Black;
            this.Sell7MaxSegest.ForeColorTooltip = Color.Black;
            this.Sell7MaxSegest.GetColoresFromSettingDLL = false;
            this.Sell7MaxSegest.HandleKeydown = true;
            this.Sell7MaxSegest.Location = new Point(7, 184);
            this.Sell7MaxSegest.Margin = new Padding(4, 3, 4, 3);
            this.Sell7MaxSegest.MaxLength = 19;
            this.Sell7MaxSegest.Name = "Sell7MaxSegest";
            this.Sell7MaxSegest.SendShiftTabAfterDown = true;
            this.Sell7MaxSegest.SendShiftTabAfterEnter = false;
            this.Sell7MaxSegest.SendTabAfterEnter = false;
            this.Sell7MaxSegest.SendTabAfterUP = true;
            this.Sell7MaxSegest.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.Sell7MaxSegest.ShowToolTipText = true;
            this.Sell7MaxSegest.Size = new Size(164, 27);
            this.Sell7MaxSegest.TabIndex = 38;
            this.Sell7MaxSegest.Text = "0";
            this.Sell7MaxSegest.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Sell7MaxSegest.ToolTipPostFix = "";
            this.Sell7MaxSegest.TootTipDelay = 10000;
            this.Sell7MaxSegest.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // Label22
            // 
            this.Label22.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label22.AutoSize = true;
            this.Label22.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label22.Location = new Point(179, 127);
            this.Label22.Margin = new Padding(4, 0, 4, 0);
            this.Label22.Name = "Label22";
            this.Label22.Size = new Size(26, 20);
            this.Label22.TabIndex = 29;
            this.Label22.Text = "[تا]";
            // 
            // Label32
            // 
            this.Label32.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label32.AutoSize = true;
            this.Label32.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label32.Location = new Point(179, 187);
            this.Label32.Margin = new Padding(4, 0, 4, 0);
            this.Label32.Name = "Label32";
            this.Label32.Size = new Size(26, 20);
            this.Label32.TabIndex = 37;
            this.Label32.Text = "[تا]";
            // 
            // Sell5MaxSegest
            // 
            this.Sell5MaxSegest.AllowEmpty = true;
            this.Sell5MaxSegest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Sell5MaxSegest.BackColor = Color.White;
            this.Sell5MaxSegest.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.Sell5MaxSegest.BackColorTextBoxWhenLostFocus = Color.White;
            this.Sell5MaxSegest.BackcolorTooltip = Color.Red;
            this.Sell5MaxSegest.CurrencyFormat = "N0";
            this.Sell5MaxSegest.ForeColor = Color.Black;
            this.Sell5MaxSegest.ForeColorTooltip = Color.Black;
            this.Sell5MaxSegest.GetColoresFromSettingDLL = false;
            this.Sell5MaxSegest.HandleKeydown = true;
            this.Sell5MaxSegest.Location = new Point(7, 124);
            this.Sell5MaxSegest.Margin = new Padding(4, 3, 4, 3);
            this.Sell5MaxSegest.MaxLength = 19;
            this.Sell5MaxSegest.Name = "Sell5MaxSegest";
            this.Sell5MaxSegest.SendShiftTabAfterDown = true;
            this.Sell5MaxSegest.SendShiftTabAfterEnter = false;
            this.Sell5MaxSegest.SendTabAfterEnter = false;
            this.Sell5MaxSegest.SendTabAfterUP = true;
            this.Sell5MaxSegest.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.Sell5MaxSegest.ShowToolTipText = true;
            this.Sell5MaxSegest.Size = new Size(164, 27);
            this.Sell5MaxSegest.TabIndex = 30;
            this.Sell5MaxSegest.Text = "0";
            this.Sell5MaxSegest.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Sell5MaxSegest.ToolTipPostFix = "";
            this.Sell5MaxSegest.TootTipDelay = 10000;
            this.Sell5MaxSegest.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // Label33
            // 
            this.Label33.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label33.AutoSize = true;
            this.Label33.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label33.Location = new Point(383, 187);
            this.Label33.Margin = new Padding(4, 0, 4, 0);
            this.Label33.Name = "Label33";
            this.Label33.Size = new Size(116, 20);
            this.Label33.TabIndex = 35;
            this.Label33.Text = "[فی فروش هفتم : از]";
            // 
            // Sell2MinSegest
            // 
            this.Sell2MinSegest.AllowEmpty = true;
            this.Sell2MinSegest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Sell2MinSegest.BackColor = Color.White;
            this.Sell2MinSegest.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.Sell2MinSegest.BackColorTextBoxWhenLostFocus = Color.White;
            this.Sell2MinSegest.BackcolorTooltip = Color.Red;
            this.Sell2MinSegest.CurrencyFormat = "N0";
            this.Sell2MinSegest.ForeColor = Color.Black;
            this.Sell2MinSegest.ForeColorTooltip = Color.Black;
            this.Sell2MinSegest.GetColoresFromSettingDLL = false;
            this.Sell2MinSegest.HandleKeydown = true;
            this.Sell2MinSegest.Location = new Point(215, 33);
            this.Sell2MinSegest.Margin = new Padding(4, 3, 4, 3);
            this.Sell2MinSegest.MaxLength = 19;
            this.Sell2MinSegest.Name = "Sell2MinSegest";
            this.Sell2MinSegest.SendShiftTabAfterDown = true;
            this.Sell2MinSegest.SendShiftTabAfterEnter = false;
            this.Sell2MinSegest.SendTabAfterEnter = false;
            this.Sell2MinSegest.SendTabAfterUP = true;
            this.Sell2MinSegest.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.Sell2MinSegest.ShowToolTipText = true;
            this.Sell2MinSegest.Size = new Size(164, 27);
            this.Sell2MinSegest.TabIndex = 16;
            this.Sell2MinSegest.Text = "0";
            this.Sell2MinSegest.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Sell2MinSegest.ToolTipPostFix = "";
            this.Sell2MinSegest.TootTipDelay = 10000;
            this.Sell2MinSegest.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // Sell7MinSegest
            // 
            this.Sell7MinSegest.AllowEmpty = true;
            this.Sell7MinSegest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Sell7MinSegest.BackColor = Color.White;
            this.Sell7MinSegest.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.Sell7MinSegest.BackColorTextBoxWhenLostFocus = Color.White;
            this.Sell7MinSegest.BackcolorTooltip = Color.Red;
            this.Sell7MinSegest.CurrencyFormat = "N0";
            this.Sell7MinSegest.ForeColor = Color.Black;
            this.Sell7MinSegest.ForeColorTooltip = Color.Black;
            this.Sell7MinSegest.GetColoresFromSettingDLL = false;
            this.Sell7MinSegest.HandleKeydown = true;
            this.Sell7MinSegest.Location = new Point(215, 183);
            this.Sell7MinSegest.Margin = new Padding(4, 3, 4, 3);
            this.Sell7MinSegest.MaxLength = 19;
            this.Sell7MinSegest.Name = "Sell7MinSegest";
            this.Sell7MinSegest.SendShiftTabAfterDown = true;
            this.Sell7MinSegest.SendShiftTabAfterEnter = false;
            this.Sell7MinSegest.SendTabAfterEnter = false;
            this.Sell7MinSegest.SendTabAfterUP = true;
            this.Sell7MinSegest.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.Sell7MinSegest.ShowToolTipText = true;
            this.Sell7MinSegest.Size = new Size(164, 27);
            this.Sell7MinSegest.TabIndex = 36;
            this.Sell7MinSegest.Text = "0";
            this.Sell7MinSegest.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Sell7MinSegest.ToolTipPostFix = "";
            this.Sell7MinSegest.TootTipDelay = 10000;
            this.Sell7MinSegest.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // Label25
            // 
            this.Label25.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label25.AutoSize = true;
            this.Label25.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label25.Location = new Point(387, 37);
            this.Label25.Margin = new Padding(4, 0, 4, 0);
            this.Label25.Name = "Label25";
            this.Label25.Size = new Size(110, 20);
            this.Label25.TabIndex = 15;
            this.Label25.Text = "[فی فروش دوم : از]";
            // 
            // Sell8MaxSegest
            // 
            this.Sell8MaxSegest.AllowEmpty = true;
            this.Sell8MaxSegest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Sell8MaxSegest.BackColor = Color.White;
            this.Sell8MaxSegest.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.Sell8MaxSegest.BackColorTextBoxWhenLostFocus = Color.White;
            this.Sell8MaxSegest.BackcolorTooltip = Color.Red;
            this.Sell8MaxSegest.CurrencyFormat = "N0";
            this.Sell8MaxSegest.ForeColor = Color.Black;
            this.Sell8MaxSegest.ForeColorTooltip = Color.Black;
            this.Sell8MaxSegest.GetColoresFromSettingDLL = false;
            this.Sell8MaxSegest.HandleKeydown = true;
            this.Sell8MaxSegest.Location = new Point(7, 213);
            this.Sell8MaxSegest.Margin = new Padding(4, 3, 4, 3);
            this.Sell8MaxSegest.MaxLength = 19;
            this.Sell8MaxSegest.Name = "Sell8MaxSegest";
            this.Sell8MaxSegest.SendShiftTabAfterDown = true;
            this.Sell8MaxSegest.SendShiftTabAfterEnter = false;
            this.Sell8MaxSegest.SendTabAfterEnter = false;
            this.Sell8MaxSegest.SendTabAfterUP = true;
            this.Sell8MaxSegest.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.Sell8MaxSegest.ShowToolTipText = true;
            this.Sell8MaxSegest.Size = new Size(164, 27);
            this.Sell8MaxSegest.TabIndex = 42;
            this.Sell8MaxSegest.Text = "0";
            this.Sell8MaxSegest.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Sell8MaxSegest.ToolTipPostFix = "";
            this.Sell8MaxSegest.TootTipDelay = 10000;
            this.Sell8MaxSegest.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // Label24
            // 
            this.Label24.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label24.AutoSize = true;
            this.Label24.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label24.Location = new Point(180, 37);
            this.Label24.Margin = new Padding(4, 0, 4, 0);
            this.Label24.Name = "Label24";
            this.Label24.Size = new Size(26, 20);
            this.Label24.TabIndex = 17;
            this.Label24.Text = "[تا]";
            // 
            // Label28
            // 
            this.Label28.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label28.AutoSize = true;
            this.Label28.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label28.Location = new Point(180, 217);
            this.Label28.Margin = new Padding(4, 0, 4, 0);
            this.Label28.Name = "Label28";
            this.Label28.Size = new Size(26, 20);
            this.Label28.TabIndex = 41;
            this.Label28.Text = "[تا]";
            // 
            // Sell2MaxSegest
            // 
            this.Sell2MaxSegest.AllowEmpty = true;
            this.Sell2MaxSegest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Sell2MaxSegest.BackColor = Color.White;
            this.Sell2MaxSegest.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.Sell2MaxSegest.BackColorTextBoxWhenLostFocus = Color.White;
            this.Sell2MaxSegest.BackcolorTooltip = Color.Red;
            this.Sell2MaxSegest.CurrencyFormat = "N0";
            this.Sell2MaxSegest.ForeColor = Color.Black;
            this.Sell2MaxSegest.ForeColorTooltip = Color.Black;
            this.Sell2MaxSegest.GetColoresFromSettingDLL = false;
            this.Sell2MaxSegest.HandleKeydown = true;
            this.Sell2MaxSegest.Location = new Point(7, 34);
            this.Sell2MaxSegest.Margin = new Padding(4, 3, 4, 3);
            this.Sell2MaxSegest.MaxLength = 19;
            this.Sell2MaxSegest.Name = "Sell2MaxSegest";
            this.Sell2MaxSegest.SendShiftTabAfterDown = true;
            this.Sell2MaxSegest.SendShiftTabAfterEnter = false;
            this.Sell2MaxSegest.SendTabAfterEnter = false;
            this.Sell2MaxSegest.SendTabAfterUP = true;
            this.Sell2MaxSegest.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.Sell2MaxSegest.ShowToolTipText = true;
            this.Sell2MaxSegest.Size = new Size(164, 27);
            this.Sell2MaxSegest.TabIndex = 18;
            this.Sell2MaxSegest.Text = "0";
            this.Sell2MaxSegest.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Sell2MaxSegest.ToolTipPostFix = "";
            this.Sell2MaxSegest.TootTipDelay = 10000;
            this.Sell2MaxSegest.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // Label29
            // 
            this.Label29.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label29.AutoSize = true;
            this.Label29.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label29.Location = new Point(381, 217);
            this.Label29.Margin = new Padding(4, 0, 4, 0);
            this.Label29.Name = "Label29";
            this.Label29.Size = new Size(121, 20);
            this.Label29.TabIndex = 39;
            this.Label29.Text = "[فی فروش هشتم : از]";
            // 
            // Sell4MinSegest
            // 
            this.Sell4MinSegest.AllowEmpty = true;
            this.Sell4MinSegest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Sell4MinSegest.BackColor = Color.White;
            this.Sell4MinSegest.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.Sell4MinSegest.BackColorTextBoxWhenLostFocus = Color.White;
            this.Sell4MinSegest.BackcolorTooltip = Color.Red;
            this.Sell4MinSegest.CurrencyFormat = "N0";
            this.Sell4MinSegest.ForeColor = Color.Black;
            this.Sell4MinSegest.ForeColorTooltip = Color.Black;
            this.Sell4MinSegest.GetColoresFromSettingDLL = false;
            this.Sell4MinSegest.HandleKeydown = true;
            this.Sell4MinSegest.Location = new Point(215, 93);
            this.Sell4MinSegest.Margin = new Padding(4, 3, 4, 3);
            this.Sell4MinSegest.MaxLength = 19;
            this.Sell4MinSegest.Name = "Sell4MinSegest";
            this.Sell4MinSegest.SendShiftTabAfterDown = true;
            this.Sell4MinSegest.SendShiftTabAfterEnter = false;
            this.Sell4MinSegest.SendTabAfterEnter = false;
            this.Sell4MinSegest.SendTabAfterUP = true;
            this.Sell4MinSegest.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.Sell4MinSegest.ShowToolTipText = true;
            this.Sell4MinSegest.Size = new Size(164, 27);
            this.Sell4MinSegest.TabIndex = 24;
            this.Sell4MinSegest.Text = "0";
            this.Sell4MinSegest.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Sell4MinSegest.ToolTipPostFix = "";
            this.Sell4MinSegest.TootTipDelay = 10000;
            this.Sell4MinSegest.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // Sell8MinSegest
            // 
            this.Sell8MinSegest.AllowEmpty = true;
            this.Sell8MinSegest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Sell8MinSegest.BackColor = Color.White;
            this.Sell8MinSegest.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.Sell8MinSegest.BackColorTextBoxWhenLostFocus = Color.White;
            this.Sell8MinSegest.BackcolorTooltip = Color.Red;
            this.Sell8MinSegest.CurrencyFormat = "N0";
            this.Sell8MinSegest.ForeColor = Color.Black;
            this.Sell8MinSegest.ForeColorTooltip = Color.Black;
            this.Sell8MinSegest.GetColoresFromSettingDLL = false;
            this.Sell8MinSegest.HandleKeydown = true;
            this.Sell8MinSegest.Location = new Point(215, 213);
            this.Sell8MinSegest.Margin = new Padding(4, 3, 4, 3);
            this.Sell8MinSegest.MaxLength = 19;
            this.Sell8MinSegest.Name = "Sell8MinSegest";
            this.Sell8MinSegest.SendShiftTabAfterDown = true;
            this.Sell8MinSegest.SendShiftTabAfterEnter = false;
            this.Sell8MinSegest.SendTabAfterEnter = false;
            this.Sell8MinSegest.SendTabAfterUP = true;
            this.Sell8MinSegest.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.Sell8MinSegest.ShowToolTipText = true;
            this.Sell8MinSegest.Size = new Size(164, 27);
            this.Sell8MinSegest.TabIndex = 40;
            this.Sell8MinSegest.Text = "0";
            this.Sell8MinSegest.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Sell8MinSegest.ToolTipPostFix = "";
            this.Sell8MinSegest.TootTipDelay = 10000;
            this.Sell8MinSegest.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // Label27
            // 
            this.Label27.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label27.AutoSize = true;
            this.Label27.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label27.Location = new Point(381, 97);
            this.Label27.Margin = new Padding(4, 0, 4, 0);
            this.Label27.Name = "Label27";
            this.Label27.Size = new Size(119, 20);
            this.Label27.TabIndex = 23;
            this.Label27.Text = "[فی فروش چهارم : از]";
            // 
            // Sell6MaxSegest
            // 
            this.Sell6MaxSegest.AllowEmpty = true;
            this.Sell6MaxSegest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Sell6MaxSegest.BackColor = Color.White;
            this.Sell6MaxSegest.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.Sell6MaxSegest.BackColorTextBoxWhenLostFocus = Color.White;
            this.Sell6MaxSegest.BackcolorTooltip = Color.Red;
            this.Sell6MaxSegest.CurrencyFormat = "N0";
            this.Sell6MaxSegest.ForeColor = Color.Black;
            this.Sell6MaxSegest.ForeColorTooltip = Color.Black;
            this.Sell6MaxSegest.GetColoresFromSettingDLL = false;
            this.Sell6MaxSegest.HandleKeydown = true;
            this.Sell6MaxSegest.Location = new Point(7, 154);
            this.Sell6MaxSegest.Margin = new Padding(4, 3, 4, 3);
            this.Sell6MaxSegest.MaxLength = 19;
            this.Sell6MaxSegest.Name = "Sell6MaxSegest";
            this.Sell6MaxSegest.SendShiftTabAfterDown = true;
            this.Sell6MaxSegest.SendShiftTabAfterEnter = false;
            this.Sell6MaxSegest.SendTabAfterEnter = false;
            this.Sell6MaxSegest.SendTabAfterUP = true;
            this.Sell6MaxSegest.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.Sell6MaxSegest.ShowToolTipText = true;
            this.Sell6MaxSegest.Size = new Size(164, 27);
            this.Sell6MaxSegest.TabIndex = 34;
            this.Sell6MaxSegest.Text = "0";
            this.Sell6MaxSegest.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Sell6MaxSegest.ToolTipPostFix = "";
            this.Sell6MaxSegest.TootTipDelay = 10000;
            this.Sell6MaxSegest.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // Label26
            // 
            this.Label26.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label26.AutoSize = true;
            this.Label26.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label26.Location = new Point(180, 97);
            this.Label26.Margin = new Padding(4, 0, 4, 0);
            this.Label26.Name = "Label26";
            this.Label26.Size = new Size(26, 20);
            this.Label26.TabIndex = 25;
            this.Label26.Text = "[تا]";
            // 
            // Label30
            // 
            this.Label30.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label30.AutoSize = true;
            this.Label30.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label30.Location = new Point(180, 157);
            this.Label30.Margin = new Padding(4, 0, 4, 0);
            this.Label30.Name = "Label30";
            this.Label30.Size = new Size(26, 20);
            this.Label30.TabIndex = 33;
            this.Label30.Text = "[تا]";
            // 
            // Sell4MaxSegest
            // 
            this.Sell4MaxSegest.AllowEmpty = true;
            this.Sell4MaxSegest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Sell4MaxSegest.BackColor = Color.White;
            this.Sell4MaxSegest.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.Sell4MaxSegest.BackColorTextBoxWhenLostFocus = Color.White;
            this.Sell4MaxSegest.BackcolorTooltip = Color.Red;
            this.Sell4MaxSegest.CurrencyFormat = "N0";
            this.Sell4MaxSegest.ForeColor = Color.Black;
            this.Sell4MaxSegest.ForeColorTooltip = Color.Black;
            this.Sell4MaxSegest.GetColoresFromSettingDLL = false;
            this.Sell4MaxSegest.HandleKeydown = true;
            this.Sell4MaxSegest.Location = new Point(7, 94);
            this.Sell4MaxSegest.Margin = new Padding(4, 3, 4, 3);
            this.Sell4MaxSegest.MaxLength = 19;
            this.Sell4MaxSegest.Name = "Sell4MaxSegest";
            this.Sell4MaxSegest.SendShiftTabAfterDown = true;
            this.Sell4MaxSegest.SendShiftTabAfterEnter = false;
            this.Sell4MaxSegest.SendTabAfterEnter = false;
            this.Sell4MaxSegest.SendTabAfterUP = true;
            this.Sell4MaxSegest.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.Sell4MaxSegest.ShowToolTipText = true;
            this.Sell4MaxSegest.Size = new Size(164, 27);
            this.Sell4MaxSegest.TabIndex = 26;
            this.Sell4MaxSegest.Text = "0";
            this.Sell4MaxSegest.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Sell4MaxSegest.ToolTipPostFix = "";
            this.Sell4MaxSegest.TootTipDelay = 10000;
            this.Sell4MaxSegest.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // Label31
            // 
            this.Label31.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label31.AutoSize = true;
            this.Label31.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label31.Location = new Point(381, 157);
            this.Label31.Margin = new Padding(4, 0, 4, 0);
            this.Label31.Name = "Label31";
            this.Label31.Size = new Size(118, 20);
            this.Label31.TabIndex = 31;
            this.Label31.Text = "[فی فروش ششم : از]";
            // 
            // Sell6MinSegest
            // 
            this.Sell6MinSegest.AllowEmpty = true;
            this.Sell6MinSegest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Sell6MinSegest.BackColor = Color.White;
            this.Sell6MinSegest.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.Sell6MinSegest.BackColorTextBoxWhenLostFocus = Color.White;
            this.Sell6MinSegest.BackcolorTooltip = Color.Red;
            this.Sell6MinSegest.CurrencyFormat = "N0";
            this.Sell6MinSegest.ForeColor = Color.Black;
            this.Sell6MinSegest.ForeColorTooltip = Color.Black;
            this.Sell6MinSegest.GetColoresFromSettingDLL = false;
            this.Sell6MinSegest.HandleKeydown = true;
            this.Sell6MinSegest.Location = new Point(215, 153);
            this.Sell6MinSegest.Margin = new Padding(4, 3, 4, 3);
            this.Sell6MinSegest.MaxLength = 19;
            this.Sell6MinSegest.Name = "Sell6MinSegest";
            this.Sell6MinSegest.SendShiftTabAfterDown = true;
            this.Sell6MinSegest.SendShiftTabAfterEnter = false;
            this.Sell6MinSegest.SendTabAfterEnter = false;
            this.Sell6MinSegest.SendTabAfterUP = true;
            this.Sell6MinSegest.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.Sell6MinSegest.ShowToolTipText = true;
            this.Sell6MinSegest.Size = new Size(164, 27);
            this.Sell6MinSegest.TabIndex = 32;
            this.Sell6MinSegest.Text = "0";
            this.Sell6MinSegest.ToolTipFont = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Sell6MinSegest.ToolTipPostFix = "";
            this.Sell6MinSegest.TootTipDelay = 10000;
            this.Sell6MinSegest.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // fPanelContent
            // 
            this.fPanelContent.AutoScroll = true;
            this.fPanelContent.Controls.Add(this.panel1);
            this.fPanelContent.Controls.Add(this.pnlPriceRound);
            this.fPanelContent.Controls.Add(this.pnlPriceSuggest);
            this.fPanelContent.Controls.Add(this.pnlOther);
            this.fPanelContent.Controls.Add(this.pnlWarning);
            this.fPanelContent.Controls.Add(this.pnlProduct);
            this.fPanelContent.Controls.Add(this.pnlColor);
            this.fPanelContent.Dock = DockStyle.Fill;
            this.fPanelContent.FlowDirection = FlowDirection.TopDown;
            this.fPanelContent.Location = new Point(0, 0);
            this.fPanelContent.Name = "fPanelContent";
            this.fPanelContent.Size = new Size(971, 423);
            this.fPanelContent.TabIndex = 1115;
            this.fPanelContent.WrapContents = false;
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.panel1.BackColor = Color.Transparent;
            this.panel1.Controls.Add(this.ShowKholaseGardeshCustomer);
            this.panel1.Controls.Add(this.PShowKholaseGardeshCustomer);
            this.panel1.Controls.Add(this.ucGroupBox2);
            this.panel1.Location = new Point(4, 1);
            this.panel1.Margin = new Padding(4, 1, 4, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(946, 188);
            this.panel1.TabIndex = 1111;
            // 
            // pnlPriceRound
            // 
            this.pnlPriceRound.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pnlPriceRound.BackColor = Color.Transparent;
            this.pnlPriceRound.Controls.Add(this.CHKFactorAddHazine);
            this.pnlPriceRound.Controls.Add(this.Label163);
            this.pnlPriceRound.Controls.Add(this.CHKFactorKasreRial);
            this.pnlPriceRound.Controls.Add(this.Label75);
            this.pnlPriceRound.Controls.Add(this.TXTFactorKasreRial);
            this.pnlPriceRound.Controls.Add(this.TXTFactorAddHazine);
            this.pnlPriceRound.Controls.Add(this.ucGroupBox1);
            this.pnlPriceRound.Location = new Point(4, 191);
            this.pnlPriceRound.Margin = new Padding(4, 1, 4, 1);
            this.pnlPriceRound.Name = "pnlPriceRound";
            this.pnlPriceRound.Size = new Size(946, 108);
            this.pnlPriceRound.TabIndex = 1111;
            // 
            // pnlPriceSuggest
            // 
            this.pnlPriceSuggest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pnlPriceSuggest.BackColor = Color.Transparent;
            this.pnlPriceSuggest.Controls.Add(this.PSegestSellPrice);
            this.pnlPriceSuggest.Controls.Add(this.SegestSellPrice);
            this.pnlPriceSuggest.Controls.Add(this.SegestSellPriceQT);
            this.pnlPriceSuggest.Controls.Add(this.ucGroupBox3);
            this.pnlPriceSuggest.Location = new Point(4, 301);
            this.pnlPriceSuggest.Margin = new Padding(4, 1, 4, 1);
            this.pnlPriceSuggest.Name = "pnlPriceSuggest";
            this.pnlPriceSuggest.Size = new Size(946, 353);
            this.pnlPriceSuggest.TabIndex = 1111;
            // 
            // pnlOther
            // 
            this.pnlOther.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pnlOther.BackColor = Color.Transparent;
            this.pnlOther.Controls.Add(this.Label164);
            this.pnlOther.Controls.Add(this.Label165);
            this.pnlOther.Controls.Add(this.TXTTasviyeYad);
            this.pnlOther.Controls.Add(this.PNLTasviye);
            this.pnlOther.Controls.Add(this.Label208);
            this.pnlOther.Controls.Add(this.PNL_ReceptionDefault);
            this.pnlOther.Controls.Add(this.Label81);
            this.pnlOther.Controls.Add(this.Sell_OrderSellDefaultQT);
            this.pnlOther.Controls.Add(this.SelectDefMotefareghe);
            this.pnlOther.Controls.Add(this.CMBBuyHazine);
            this.pnlOther.Controls.Add(this.chb_Order_ShowShortcutKey);
            this.pnlOther.Controls.Add(this.CMBBankNumber);
            this.pnlOther.Controls.Add(this.CMBPRDJozee);
            this.pnlOther.Controls.Add(this.CBTasviye);
            this.pnlOther.Controls.Add(this.chbOrderSell_IntrodutionMethod);
            this.pnlOther.Controls.Add(this.chbOriginalPrice);
            this.pnlOther.Controls.Add(this.chbTolidAfterOrder);
            this.pnlOther.Controls.Add(this.CBBackSell2Sell);
            this.pnlOther.Controls.Add(this.CMBInsertPRDQT);
            this.pnlOther.Controls.Add(this.CBNewSerial);
            this.pnlOther.Controls.Add(this.CMBNewFactorAfterSave);
            this.pnlOther.Controls.Add(this.CMBADDPRD);
            this.pnlOther.Controls.Add(this.CBSellFactorByCode);
            this.pnlOther.Controls.Add(this.chbForceCreditLimit);
            this.pnlOther.Controls.Add(this.CHB_BazaryabZarib);
            this.pnlOther.Controls.Add(this.CHKFactor_ShowBazaryab);
            this.pnlOther.Controls.Add(this.ucGroupBox4);
            this.pnlOther.Location = new Point(4, 656);
            this.pnlOther.Margin = new Padding(4, 1, 4, 1);
            this.pnlOther.Name = "pnlOther";
            this.pnlOther.Size = new Size(946, 669);
            this.pnlOther.TabIndex = 1112;
            // 
            // Label164
            // 
            this.Label164.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label164.AutoSize = true;
            this.Label164.BackColor = Color.FromArgb(249, 250, 255);
            this.Label164.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label164.Location = new Point(607, 563);
            this.Label164.Margin = new Padding(4, 0, 4, 0);
            this.Label164.Name = "Label164";
            this.Label164.Size = new Size(63, 20);
            this.Label164.TabIndex = 1122;
            this.Label164.Text = "[روز دیگر]";
            // 
            // Label165
            // 
            this.Label165.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label165.AutoSize = true;
            this.Label165.BackColor = Color.FromArgb(249, 250, 255);
            this.Label165.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label165.Location = new Point(781, 565);
            this.Label165.Margin = new Padding(4, 0, 4, 0);
            this.Label165.Name = "Label165";
            this.Label165.Size = new Size(147, 20);
            this.Label165.TabIndex = 1121;
            this.Label165.Text = "[یادآوری تسویه فاکتورها تا ]";
            // 
            // TXTTasviyeYad
            // 
            this.TXTTasviyeYad.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.TXTTasviyeYad.ForeColor = Color.FromArgb(64, 64, 64);
            this.TXTTasviyeYad.Location = new Point(681, 562);
            this.TXTTasviyeYad.Margin = new Padding(4, 3, 4, 3);
            this.TXTTasviyeYad.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.TXTTasviyeYad.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.TXTTasviyeYad.Name = "TXTTasviyeYad";
            this.TXTTasviyeYad.Size = new Size(81, 27);
            this.TXTTasviyeYad.TabIndex = 1120;
            this.TXTTasviyeYad.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.TXTTasviyeYad.Enter += new EventHandler(this.txtTimeBetween_Enter);
            this.TXTTasviyeYad.Leave += new EventHandler(this.txtTimeBetween_Leave);
            // 
            // PNLTasviye
            // 
            this.PNLTasviye.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.PNLTasviye.BackColor = Color.FromArgb(249, 250, 255);
            this.PNLTasviye.Controls.Add(this.TXTTasviyeDay);
            this.PNLTasviye.Controls.Add(this.Label168);
            this.PNLTasviye.Location = new Point(464, 514);
            this.PNLTasviye.Margin = new Padding(4, 3, 4, 3);
            this.PNLTasviye.Name = "PNLTasviye";
            this.PNLTasviye.Size = new Size(186, 34);
            this.PNLTasviye.TabIndex = 1119;
            // 
            // TXTTasviyeDay
            // 
            this.TXTTasviyeDay.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.TXTTasviyeDay.ForeColor = Color.FromArgb(64, 64, 64);
            this.TXTTasviyeDay.Location = new Point(18, 3);
            this.TXTTasviyeDay.Margin = new Padding(4, 3, 4, 3);
            this.TXTTasviyeDay.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.TXTTasviyeDay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.TXTTasviyeDay.Name = "TXTTasviyeDay";
            this.TXTTasviyeDay.Size = new Size(52, 27);
            this.TXTTasviyeDay.TabIndex = 11;
            this.TXTTasviyeDay.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.TXTTasviyeDay.Enter += new EventHandler(this.txtTimeBetween_Enter);
            this.TXTTasviyeDay.Leave += new EventHandler(this.txtTimeBetween_Leave);
            // 
            // Label168
            // 
            this.Label168.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label168.AutoSize = true;
            this.Label168.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label168.Location = new Point(78, 7);
            this.Label168.Margin = new Padding(4, 0, 4, 0);
            this.Label168.Name = "Label168";
            this.Label168.Size = new Size(100, 20);
            this.Label168.TabIndex = 7;
            this.Label168.Text = "[روز پیش فرض :]";
            this.Label168.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label208
            // 
            this.Label208.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label208.AutoSize = true;
            this.Label208.BackColor = Color.FromArgb(249, 250, 255);
            this.Label208.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label208.Location = new Point(678, 634);
            this.Label208.Margin = new Padding(4, 0, 4, 0);
            this.Label208.Name = "Label208";
            this.Label208.Size = new Size(250, 20);
            this.Label208.TabIndex = 1117;
            this.Label208.Text = "[سربرگ پیش فرض در حین افزودن سند دریافت]";
            // 
            // PNL_ReceptionDefault
            // 
            this.PNL_ReceptionDefault.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.PNL_ReceptionDefault.BackColor = Color.FromArgb(249, 250, 255);
            this.PNL_ReceptionDefault.Controls.Add(this.RB_Reception_Enteghal);
            this.PNL_ReceptionDefault.Controls.Add(this.RB_Reception_Havale);
            this.PNL_ReceptionDefault.Controls.Add(this.RB_Reception_Check);
            this.PNL_ReceptionDefault.Controls.Add(this.RB_Reception_Naghd);
            this.PNL_ReceptionDefault.Location = new Point(339, 628);
            this.PNL_ReceptionDefault.Margin = new Padding(4, 3, 4, 3);
            this.PNL_ReceptionDefault.Name = "PNL_ReceptionDefault";
            this.PNL_ReceptionDefault.Size = new Size(336, 28);
            this.PNL_ReceptionDefault.TabIndex = 1116;
            // 
            // RB_Reception_Enteghal
            // 
            this.RB_Reception_Enteghal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.RB_Reception_Enteghal.AutoSize = true;
            this.RB_Reception_Enteghal.Cursor = Cursors.Hand;
            this.RB_Reception_Enteghal.ForeColor = Color.FromArgb(64, 64, 64);
            this.RB_Reception_Enteghal.Location = new Point(16, 3);
            this.RB_Reception_Enteghal.Margin = new Padding(4, 3, 4, 3);
            this.RB_Reception_Enteghal.Name = "RB_Reception_Enteghal";
            this.RB_Reception_Enteghal.Size = new Size(97, 24);
            this.RB_Reception_Enteghal.TabIndex = 51;
            this.RB_Reception_Enteghal.Text = "[انتقال به/از]";
            this.RB_Reception_Enteghal.UseVisualStyleBackColor = true;
            // 
            // RB_Reception_Havale
            // 
            this.RB_Reception_Havale.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.RB_Reception_Havale.AutoSize = true;
            this.RB_Reception_Havale.Cursor = Cursors.Hand;
            this.RB_Reception_Havale.ForeColor = Color.FromArgb(64, 64, 64);
            this.RB_Reception_Havale.Location = new Point(118, 3);
            this.RB_Reception_Havale.Margin = new Padding(4, 3, 4, 3);
            this.RB_Reception_Havale.Name = "RB_Reception_Havale";
            this.RB_Reception_Havale.Size = new Size(92, 24);
            this.RB_Reception_Havale.TabIndex = 50;
            this.RB_Reception_Havale.Text = "[حواله بانکی]";
            this.RB_Reception_Havale.UseVisualStyleBackColor = true;
            // 
            // RB_Reception_Check
            // 
            this.RB_Reception_Check.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.RB_Reception_Check.AutoSize = true;
            this.RB_Reception_Check.Checked = true;
            this.RB_Reception_Check.Cursor = Cursors.Hand;
            this.RB_Reception_Check.ForeColor = Color.FromArgb(64, 64, 64);
            this.RB_Reception_Check.Location = new Point(212, 3);
            this.RB_Reception_Check.Margin = new Padding(4, 3, 4, 3);
            this.RB_Reception_Check.Name = "RB_Reception_Check";
            this.RB_Reception_Check.Size = new Size(55, 24);
            this.RB_Reception_Check.TabIndex = 49;
            this.RB_Reception_Check.TabStop = true;
            this.RB_Reception_Check.Text = "[چک]";
            this.RB_Reception_Check.UseVisualStyleBackColor = true;
            // 
            // RB_Reception_Naghd
            // 
            this.RB_Reception_Naghd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.RB_Reception_Naghd.AutoSize = true;
            this.RB_Reception_Naghd.Cursor = Cursors.Hand;
            this.RB_Reception_Naghd.ForeColor = Color.FromArgb(64, 64, 64);
            this.RB_Reception_Naghd.Location = new Point(272, 3);
            this.RB_Reception_Naghd.Margin = new Padding(4, 3, 4, 3);
            this.RB_Reception_Naghd.Name = "RB_Reception_Naghd";
            this.RB_Reception_Naghd.Size = new Size(61, 24);
            this.RB_Reception_Naghd.TabIndex = 48;
            this.RB_Reception_Naghd.Text = "[نقدی]";
            this.RB_Reception_Naghd.UseVisualStyleBackColor = true;
            // 
            // Label81
            // 
            this.Label81.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label81.AutoSize = true;
            this.Label81.BackColor = Color.FromArgb(249, 250, 255);
            this.Label81.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label81.Location = new Point(766, 599);
            this.Label81.Margin = new Padding(4, 0, 4, 0);
            this.Label81.Name = "Label81";
            this.Label81.Size = new Size(162, 20);
            this.Label81.TabIndex = 1115;
            this.Label81.Text = "[مقدار پیش فرض فروش کالا :]";
            // 
            // Sell_OrderSellDefaultQT
            // 
            this.Sell_OrderSellDefaultQT.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Sell_OrderSellDefaultQT.ForeColor = Color.FromArgb(64, 64, 64);
            this.Sell_OrderSellDefaultQT.Location = new Point(681, 597);
            this.Sell_OrderSellDefaultQT.Margin = new Padding(4, 3, 4, 3);
            this.Sell_OrderSellDefaultQT.Name = "Sell_OrderSellDefaultQT";
            this.Sell_OrderSellDefaultQT.Size = new Size(80, 27);
            this.Sell_OrderSellDefaultQT.TabIndex = 1114;
            this.Sell_OrderSellDefaultQT.Enter += new EventHandler(this.txtTimeBetween_Enter);
            this.Sell_OrderSellDefaultQT.Leave += new EventHandler(this.txtTimeBetween_Leave);
            // 
            // SelectDefMotefareghe
            // 
            this.SelectDefMotefareghe.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.SelectDefMotefareghe.BackColor = Color.FromArgb(249, 250, 255);
            this.SelectDefMotefareghe.Checked = false;
            this.SelectDefMotefareghe.Color = Color.Transparent;
            this.SelectDefMotefareghe.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.SelectDefMotefareghe.Location = new Point(528, 42);
            this.SelectDefMotefareghe.Margin = new Padding(4, 2, 4, 2);
            this.SelectDefMotefareghe.Name = "SelectDefMotefareghe";
            this.SelectDefMotefareghe.RightToLeft = RightToLeft.Yes;
            this.SelectDefMotefareghe.Size = new Size(398, 24);
            this.SelectDefMotefareghe.TabIndex = 1109;
            this.SelectDefMotefareghe.Title = "[شخص پیش فرض ، متفرقه باشد]";
            this.SelectDefMotefareghe.TitleColor = Color.FromArgb(64, 64, 64);
            this.SelectDefMotefareghe.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CMBBuyHazine
            // 
            this.CMBBuyHazine.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CMBBuyHazine.BackColor = Color.FromArgb(249, 250, 255);
            this.CMBBuyHazine.Checked = false;
            this.CMBBuyHazine.Color = Color.Transparent;
            this.CMBBuyHazine.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CMBBuyHazine.Location = new Point(518, 464);
            this.CMBBuyHazine.Margin = new Padding(4, 2, 4, 2);
            this.CMBBuyHazine.Name = "CMBBuyHazine";
            this.CMBBuyHazine.RightToLeft = RightToLeft.Yes;
            this.CMBBuyHazine.Size = new Size(409, 24);
            this.CMBBuyHazine.TabIndex = 1109;
            this.CMBBuyHazine.Title = "[نمایش ستون جمع با احتساب هزینه ها در لیست فاکتور های خرید]";
            this.CMBBuyHazine.TitleColor = Color.FromArgb(64, 64, 64);
            this.CMBBuyHazine.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // chb_Order_ShowShortcutKey
            // 
            this.chb_Order_ShowShortcutKey.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chb_Order_ShowShortcutKey.BackColor = Color.FromArgb(249, 250, 255);
            this.chb_Order_ShowShortcutKey.Checked = false;
            this.chb_Order_ShowShortcutKey.Color = Color.Transparent;
            this.chb_Order_ShowShortcutKey.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chb_Order_ShowShortcutKey.Location = new Point(433, 128);
            this.chb_Order_ShowShortcutKey.Margin = new Padding(4, 2, 4, 2);
            this.chb_Order_ShowShortcutKey.Name = "chb_Order_ShowShortcutKey";
            this.chb_Order_ShowShortcutKey.RightToLeft = RightToLeft.Yes;
            this.chb_Order_ShowShortcutKey.Size = new Size(493, 24);
            this.chb_Order_ShowShortcutKey.TabIndex = 1109;
            this.chb_Order_ShowShortcutKey.Title = "[در جدول فاکتورها، دکمه افزایش، کاهش و حذف اقلام نمایش داده شود]";
            this.chb_Order_ShowShortcutKey.TitleColor = Color.FromArgb(64, 64, 64);
            this.chb_Order_ShowShortcutKey.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CMBBankNumber
            // 
            this.CMBBankNumber.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CMBBankNumber.BackColor = Color.FromArgb(249, 250, 255);
            this.CMBBankNumber.Checked = false;
            this.CMBBankNumber.Color = Color.Transparent;
            this.CMBBankNumber.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CMBBankNumber.Location = new Point(434, 492);
            this.CMBBankNumber.Margin = new Padding(4, 2, 4, 2);
            this.CMBBankNumber.Name = "CMBBankNumber";
            this.CMBBankNumber.RightToLeft = RightToLeft.Yes;
            this.CMBBankNumber.Size = new Size(493, 24);
            this.CMBBankNumber.TabIndex = 1109;
            this.CMBBankNumber.Title = "[نمایش فرم دریافت شماره پیگیری پس از ذخیره نقدی فاکتور فروش از طریق کارتخوان]";
            this.CMBBankNumber.TitleColor = Color.FromArgb(64, 64, 64);
            this.CMBBankNumber.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CMBPRDJozee
            // 
            this.CMBPRDJozee.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CMBPRDJozee.BackColor = Color.FromArgb(249, 250, 255);
            this.CMBPRDJozee.Checked = false;
            this.CMBPRDJozee.Color = Color.Transparent;
            this.CMBPRDJozee.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CMBPRDJozee.Location = new Point(501, 408);
            this.CMBPRDJozee.Margin = new Padding(4, 2, 4, 2);
            this.CMBPRDJozee.Name = "CMBPRDJozee";
            this.CMBPRDJozee.RightToLeft = RightToLeft.Yes;
            this.CMBPRDJozee.Size = new Size(426, 24);
            this.CMBPRDJozee.TabIndex = 1109;
            this.CMBPRDJozee.Title = "[پیشنهاد قیمت همواره بر اساس نوع قیمت تعیین شده برای مشتری باشد]";
            this.CMBPRDJozee.TitleColor = Color.FromArgb(64, 64, 64);
            this.CMBPRDJozee.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CBTasviye
            // 
            this.CBTasviye.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CBTasviye.BackColor = Color.FromArgb(249, 250, 255);
            this.CBTasviye.Checked = false;
            this.CBTasviye.Color = Color.Transparent;
            this.CBTasviye.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CBTasviye.Location = new Point(660, 519);
            this.CBTasviye.Margin = new Padding(4, 2, 4, 2);
            this.CBTasviye.Name = "CBTasviye";
            this.CBTasviye.RightToLeft = RightToLeft.Yes;
            this.CBTasviye.Size = new Size(267, 24);
            this.CBTasviye.TabIndex = 1109;
            this.CBTasviye.Title = "[تاریخ تسویه فاکتور فروش فعال باشد]";
            this.CBTasviye.TitleColor = Color.FromArgb(64, 64, 64);
            this.CBTasviye.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CBTasviye.OnCheckedChanged += new EventHandler(this.CBTasviye_OnCheckedChanged);
            // 
            // chbOrderSell_IntrodutionMethod
            // 
            this.chbOrderSell_IntrodutionMethod.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chbOrderSell_IntrodutionMethod.BackColor = Color.FromArgb(249, 250, 255);
            this.chbOrderSell_IntrodutionMethod.Checked = false;
            this.chbOrderSell_IntrodutionMethod.Color = Color.Transparent;
            this.chbOrderSell_IntrodutionMethod.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chbOrderSell_IntrodutionMethod.Location = new Point(567, 296);
            this.chbOrderSell_IntrodutionMethod.Margin = new Padding(4, 2, 4, 2);
            this.chbOrderSell_IntrodutionMethod.Name = "chbOrderSell_IntrodutionMethod";
            this.chbOrderSell_IntrodutionMethod.RightToLeft = RightToLeft.Yes;
            this.chbOrderSell_IntrodutionMethod.Size = new Size(359, 24);
            this.chbOrderSell_IntrodutionMethod.TabIndex = 1109;
            this.chbOrderSell_IntrodutionMethod.Title = "[پیش از ثبت فاکتور، صفحه انتخاب نحوه آشنایی باز شود]";
            this.chbOrderSell_IntrodutionMethod.TitleColor = Color.FromArgb(64, 64, 64);
            this.chbOrderSell_IntrodutionMethod.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // chbOriginalPrice
            // 
            this.chbOriginalPrice.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chbOriginalPrice.BackColor = Color.FromArgb(249, 250, 255);
            this.chbOriginalPrice.Checked = false;
            this.chbOriginalPrice.Color = Color.Transparent;
            this.chbOriginalPrice.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chbOriginalPrice.Location = new Point(457, 268);
            this.chbOriginalPrice.Margin = new Padding(4, 2, 4, 2);
            this.chbOriginalPrice.Name = "chbOriginalPrice";
            this.chbOriginalPrice.RightToLeft = RightToLeft.Yes;
            this.chbOriginalPrice.Size = new Size(469, 24);
            this.chbOriginalPrice.TabIndex = 1109;
            this.chbOriginalPrice.Title = "[درصورت مقدار نداشتن یک سطح قیمت، از سطوح قیمت پایین تر استفاده شود]";
            this.chbOriginalPrice.TitleColor = Color.FromArgb(64, 64, 64);
            this.chbOriginalPrice.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // chbTolidAfterOrder
            // 
            this.chbTolidAfterOrder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chbTolidAfterOrder.BackColor = Color.FromArgb(249, 250, 255);
            this.chbTolidAfterOrder.Checked = false;
            this.chbTolidAfterOrder.Color = Color.Transparent;
            this.chbTolidAfterOrder.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chbTolidAfterOrder.Location = new Point(286, 240);
            this.chbTolidAfterOrder.Margin = new Padding(4, 2, 4, 2);
            this.chbTolidAfterOrder.Name = "chbTolidAfterOrder";
            this.chbTolidAfterOrder.RightToLeft = RightToLeft.Yes;
            this.chbTolidAfterOrder.Size = new Size(640, 24);
            this.chbTolidAfterOrder.TabIndex = 1109;
            this.chbTolidAfterOrder.Title = "[برای اقلامی که پس از ثبت فاکتور، موجودی آنها منفی می شود و آن کالا فرمول تولید دارد، برگه تولید خودکار صادر شود]";
            this.chbTolidAfterOrder.TitleColor = Color.FromArgb(64, 64, 64);
            this.chbTolidAfterOrder.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CBBackSell2Sell
            // 
            this.CBBackSell2Sell.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CBBackSell2Sell.BackColor = Color.FromArgb(249, 250, 255);
            this.CBBackSell2Sell.Checked = false;
            this.CBBackSell2Sell.Color = Color.Transparent;
            this.CBBackSell2Sell.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CBBackSell2Sell.Location = new Point(547, 212);
            this.CBBackSell2Sell.Margin = new Padding(4, 2, 4, 2);
            this.CBBackSell2Sell.Name = "CBBackSell2Sell";
            this.CBBackSell2Sell.RightToLeft = RightToLeft.Yes;
            this.CBBackSell2Sell.Size = new Size(379, 24);
            this.CBBackSell2Sell.TabIndex = 1109;
            this.CBBackSell2Sell.Title = "[هر برگشت از فروش الزاما به یک فروش پیوست شده باشد]";
            this.CBBackSell2Sell.TitleColor = Color.FromArgb(64, 64, 64);
            this.CBBackSell2Sell.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CMBInsertPRDQT
            // 
            this.CMBInsertPRDQT.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CMBInsertPRDQT.BackColor = Color.FromArgb(249, 250, 255);
            this.CMBInsertPRDQT.Checked = false;
            this.CMBInsertPRDQT.Color = Color.Transparent;
            this.CMBInsertPRDQT.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CMBInsertPRDQT.Location = new Point(548, 324);
            this.CMBInsertPRDQT.Margin = new Padding(4, 2, 4, 2);
            this.CMBInsertPRDQT.Name = "CMBInsertPRDQT";
            this.CMBInsertPRDQT.RightToLeft = RightToLeft.Yes;
            this.CMBInsertPRDQT.Size = new Size(379, 24);
            this.CMBInsertPRDQT.TabIndex = 1109;
            this.CMBInsertPRDQT.Title = "[امکان درج مقدار و مبلغ در لیست کالاها در حین صدور فاکتورها]";
            this.CMBInsertPRDQT.TitleColor = Color.FromArgb(64, 64, 64);
            this.CMBInsertPRDQT.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CBNewSerial
            // 
            this.CBNewSerial.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CBNewSerial.BackColor = Color.FromArgb(249, 250, 255);
            this.CBNewSerial.Checked = false;
            this.CBNewSerial.Color = Color.Transparent;
            this.CBNewSerial.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CBNewSerial.Location = new Point(519, 184);
            this.CBNewSerial.Margin = new Padding(4, 2, 4, 2);
            this.CBNewSerial.Name = "CBNewSerial";
            this.CBNewSerial.RightToLeft = RightToLeft.Yes;
            this.CBNewSerial.Size = new Size(407, 24);
            this.CBNewSerial.TabIndex = 1109;
            this.CBNewSerial.Title = "[ثبت سریال جدید در حین صدور فاکتور فروش یا مرجوعی مجاز است]";
            this.CBNewSerial.TitleColor = Color.FromArgb(64, 64, 64);
            this.CBNewSerial.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CMBNewFactorAfterSave
            // 
            this.CMBNewFactorAfterSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CMBNewFactorAfterSave.BackColor = Color.FromArgb(249, 250, 255);
            this.CMBNewFactorAfterSave.Checked = false;
            this.CMBNewFactorAfterSave.Color = Color.Transparent;
            this.CMBNewFactorAfterSave.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CMBNewFactorAfterSave.Location = new Point(599, 436);
            this.CMBNewFactorAfterSave.Margin = new Padding(4, 2, 4, 2);
            this.CMBNewFactorAfterSave.Name = "CMBNewFactorAfterSave";
            this.CMBNewFactorAfterSave.RightToLeft = RightToLeft.Yes;
            this.CMBNewFactorAfterSave.Size = new Size(328, 24);
            this.CMBNewFactorAfterSave.TabIndex = 1109;
            this.CMBNewFactorAfterSave.Title = "[صدور فاکتور جدید پس از ذخیره فاکتور]";
            this.CMBNewFactorAfterSave.TitleColor = Color.FromArgb(64, 64, 64);
            this.CMBNewFactorAfterSave.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CMBADDPRD
            // 
            this.CMBADDPRD.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CMBADDPRD.BackColor = Color.FromArgb(249, 250, 255);
            this.CMBADDPRD.Checked = false;
            this.CMBADDPRD.Color = Color.Transparent;
            this.CMBADDPRD.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CMBADDPRD.Location = new Point(518, 352);
            this.CMBADDPRD.Margin = new Padding(4, 2, 4, 2);
            this.CMBADDPRD.Name = "CMBADDPRD";
            this.CMBADDPRD.RightToLeft = RightToLeft.Yes;
            this.CMBADDPRD.Size = new Size(409, 24);
            this.CMBADDPRD.TabIndex = 1109;
            this.CMBADDPRD.Title = "[امکان تایپ مستقیم در جدول در حین صدور فاکتورها فراهم گردد]";
            this.CMBADDPRD.TitleColor = Color.FromArgb(64, 64, 64);
            this.CMBADDPRD.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CBSellFactorByCode
            // 
            this.CBSellFactorByCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CBSellFactorByCode.BackColor = Color.FromArgb(249, 250, 255);
            this.CBSellFactorByCode.Checked = false;
            this.CBSellFactorByCode.Color = Color.Transparent;
            this.CBSellFactorByCode.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CBSellFactorByCode.Location = new Point(598, 72);
            this.CBSellFactorByCode.Margin = new Padding(4, 2, 4, 2);
            this.CBSellFactorByCode.Name = "CBSellFactorByCode";
            this.CBSellFactorByCode.RightToLeft = RightToLeft.Yes;
            this.CBSellFactorByCode.Size = new Size(328, 24);
            this.CBSellFactorByCode.TabIndex = 1109;
            this.CBSellFactorByCode.Title = "[صدور فاکتور فروش با استفاده از کد طرف حساب]";
            this.CBSellFactorByCode.TitleColor = Color.FromArgb(64, 64, 64);
            this.CBSellFactorByCode.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CBSellFactorByCode.OnCheckedChanged += new EventHandler(this.CBSellFactorByCode_OnCheckedChanged);
            // 
            // chbForceCreditLimit
            // 
            this.chbForceCreditLimit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chbForceCreditLimit.BackColor = Color.FromArgb(249, 250, 255);
            this.chbForceCreditLimit.Checked = false;
            this.chbForceCreditLimit.Color = Color.Transparent;
            this.chbForceCreditLimit.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chbForceCreditLimit.Location = new Point(621, 156);
            this.chbForceCreditLimit.Margin = new Padding(4, 2, 4, 2);
            this.chbForceCreditLimit.Name = "chbForceCreditLimit";
            this.chbForceCreditLimit.RightToLeft = RightToLeft.Yes;
            this.chbForceCreditLimit.Size = new Size(305, 24);
            this.chbForceCreditLimit.TabIndex = 1109;
            this.chbForceCreditLimit.Title = "[عدم ثبت عملیات هنگام تخطی از اعتبار شخص]";
            this.chbForceCreditLimit.TitleColor = Color.FromArgb(64, 64, 64);
            this.chbForceCreditLimit.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CHB_BazaryabZarib
            // 
            this.CHB_BazaryabZarib.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CHB_BazaryabZarib.BackColor = Color.FromArgb(249, 250, 255);
            this.CHB_BazaryabZarib.Checked = false;
            this.CHB_BazaryabZarib.Color = Color.Transparent;
            this.CHB_BazaryabZarib.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CHB_BazaryabZarib.Location = new Point(621, 100);
            this.CHB_BazaryabZarib.Margin = new Padding(4, 2, 4, 2);
            this.CHB_BazaryabZarib.Name = "CHB_BazaryabZarib";
            this.CHB_BazaryabZarib.RightToLeft = RightToLeft.Yes;
            this.CHB_BazaryabZarib.Size = new Size(305, 24);
            this.CHB_BazaryabZarib.TabIndex = 1109;
            this.CHB_BazaryabZarib.Title = "[پیشنهاد قیمت با توجه به حجم فروش]";
            this.CHB_BazaryabZarib.TitleColor = Color.FromArgb(64, 64, 64);
            this.CHB_BazaryabZarib.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CHKFactor_ShowBazaryab
            // 
            this.CHKFactor_ShowBazaryab.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CHKFactor_ShowBazaryab.BackColor = Color.FromArgb(249, 250, 255);
            this.CHKFactor_ShowBazaryab.Checked = false;
            this.CHKFactor_ShowBazaryab.Color = Color.Transparent;
            this.CHKFactor_ShowBazaryab.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CHKFactor_ShowBazaryab.Location = new Point(461, 380);
            this.CHKFactor_ShowBazaryab.Margin = new Padding(4, 2, 4, 2);
            this.CHKFactor_ShowBazaryab.Name = "CHKFactor_ShowBazaryab";
            this.CHKFactor_ShowBazaryab.RightToLeft = RightToLeft.Yes;
            this.CHKFactor_ShowBazaryab.Size = new Size(466, 24);
            this.CHKFactor_ShowBazaryab.TabIndex = 1109;
            this.CHKFactor_ShowBazaryab.Title = "[نمایش صفحه لیست بازاریاب ها در حین صدور فاکتور فروش و برگشت از فروش]";
            this.CHKFactor_ShowBazaryab.TitleColor = Color.FromArgb(64, 64, 64);
            this.CHKFactor_ShowBazaryab.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // ucGroupBox4
            // 
            this.ucGroupBox4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucGroupBox4.BackColor = Color.Transparent;
            this.ucGroupBox4.DisplayFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox4.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox4.HeadHeight = 30;
            this.ucGroupBox4.IsShowHeader = true;
            this.ucGroupBox4.Location = new Point(4, 1);
            this.ucGroupBox4.Margin = new Padding(4, 1, 4, 1);
            this.ucGroupBox4.Name = "ucGroupBox4";
            this.ucGroupBox4.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox4.Size = new Size(938, 664);
            this.ucGroupBox4.TabIndex = 1113;
            this.ucGroupBox4.Title = "[سایر تنظیمات]";
            // 
            // pnlWarning
            // 
            this.pnlWarning.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pnlWarning.BackColor = Color.Transparent;
            this.pnlWarning.Controls.Add(this.panel29);
            this.pnlWarning.Controls.Add(this.panel18);
            this.pnlWarning.Controls.Add(this.panel17);
            this.pnlWarning.Controls.Add(this.label381);
            this.pnlWarning.Controls.Add(this.label207);
            this.pnlWarning.Controls.Add(this.label101);
            this.pnlWarning.Controls.Add(this.label302);
            this.pnlWarning.Controls.Add(this.panel16);
            this.pnlWarning.Controls.Add(this.panel15);
            this.pnlWarning.Controls.Add(this.panel14);
            this.pnlWarning.Controls.Add(this.label277);
            this.pnlWarning.Controls.Add(this.label290);
            this.pnlWarning.Controls.Add(this.ucGroupBox5);
            this.pnlWarning.Location = new Point(4, 1327);
            this.pnlWarning.Margin = new Padding(4, 1, 4, 1);
            this.pnlWarning.Name = "pnlWarning";
            this.pnlWarning.Size = new Size(946, 226);
            this.pnlWarning.TabIndex = 1113;
            // 
            // panel29
            // 
            this.panel29.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.panel29.BackColor = Color.FromArgb(249, 250, 255);
            this.panel29.Controls.Add(this.rbtnSell_WithoutDesc_Error);
            this.panel29.Controls.Add(this.rbtnSell_WithoutDesc_None);
            this.panel29.Controls.Add(this.rbtnSell_WithoutDesc_Warning);
            this.panel29.Location = new Point(322, 184);
            this.panel29.Margin = new Padding(4, 3, 4, 3);
            this.panel29.Name = "panel29";
            this.panel29.Size = new Size(243, 29);
            this.panel29.TabIndex = 1120;
            // 
            // rbtnSell_WithoutDesc_Error
            // 
            this.rbtnSell_WithoutDesc_Error.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbtnSell_WithoutDesc_Error.AutoSize = true;
            this.rbtnSell_WithoutDesc_Error.Cursor = Cursors.Hand;
            this.rbtnSell_WithoutDesc_Error.ForeColor = Color.FromArgb(192, 0, 0);
            this.rbtnSell_WithoutDesc_Error.Location = new Point(178, 2);
            this.rbtnSell_WithoutDesc_Error.Margin = new Padding(4, 3, 4, 3);
            this.rbtnSell_WithoutDesc_Error.Name = "rbtnSell_WithoutDesc_Error";
            this.rbtnSell_WithoutDesc_Error.Size = new Size(53, 24);
            this.rbtnSell_WithoutDesc_Error.TabIndex = 48;
            this.rbtnSell_WithoutDesc_Error.Text = "[خطا]";
            this.rbtnSell_WithoutDesc_Error.UseVisualStyleBackColor = true;
            // 
            // rbtnSell_WithoutDesc_None
            // 
            this.rbtnSell_WithoutDesc_None.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbtnSell_WithoutDesc_None.AutoSize = true;
            this.rbtnSell_WithoutDesc_None.Cursor = Cursors.Hand;
            this.rbtnSell_WithoutDesc_None.ForeColor = Color.FromArgb(64, 64, 64);
            this.rbtnSell_WithoutDesc_None.Location = new Point(11, 4);
            this.rbtnSell_WithoutDesc_None.Margin = new Padding(4, 3, 4, 3);
            this.rbtnSell_WithoutDesc_None.Name = "rbtnSell_WithoutDesc_None";
            this.rbtnSell_WithoutDesc_None.Size = new Size(74, 24);
            this.rbtnSell_WithoutDesc_None.TabIndex = 50;
            this.rbtnSell_WithoutDesc_None.Text = "[بی تاثیر]";
            this.rbtnSell_WithoutDesc_None.UseVisualStyleBackColor = true;
            // 
            // rbtnSell_WithoutDesc_Warning
            // 
            this.rbtnSell_WithoutDesc_Warning.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbtnSell_WithoutDesc_Warning.AutoSize = true;
            this.rbtnSell_WithoutDesc_Warning.Checked = true;
            this.rbtnSell_WithoutDesc_Warning.Cursor = Cursors.Hand;
            this.rbtnSell_WithoutDesc_Warning.ForeColor = Color.FromArgb(192, 64, 0);
            this.rbtnSell_WithoutDesc_Warning.Location = new Point(93, 3);
            this.rbtnSell_WithoutDesc_Warning.Margin = new Padding(4, 3, 4, 3);
            this.rbtnSell_WithoutDesc_Warning.Name = "rbtnSell_WithoutDesc_Warning";
            this.rbtnSell_WithoutDesc_Warning.Size = new Size(71, 24);
            this.rbtnSell_WithoutDesc_Warning.TabIndex = 49;
            this.rbtnSell_WithoutDesc_Warning.TabStop = true;
            this.rbtnSell_WithoutDesc_Warning.Text = "[هشدار]";
            this.rbtnSell_WithoutDesc_Warning.UseVisualStyleBackColor = true;
            // 
            // panel18
            // 
            this.panel18.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.panel18.BackColor = Color.FromArgb(249, 250, 255);
            this.panel18.Controls.Add(this.rbtnBackSell_WithoutDesc_Error);
            this.panel18.Controls.Add(this.rbtnBackSell_WithoutDesc_None);
            this.panel18.Controls.Add(this.rbtnBackSell_WithoutDesc_Warning);
            this.panel18.Location = new Point(322, 154);
            this.panel18.Margin = new Padding(4, 3, 4, 3);
            this.panel18.Name = "panel18";
            this.panel18.Size = new Size(243, 29);
            this.panel18.TabIndex = 1121;
            // 
            // rbtnBackSell_WithoutDesc_Error
            // 
            this.rbtnBackSell_WithoutDesc_Error.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbtnBackSell_WithoutDesc_Error.AutoSize = true;
            this.rbtnBackSell_WithoutDesc_Error.Cursor = Cursors.Hand;
            this.rbtnBackSell_WithoutDesc_Error.ForeColor = Color.FromArgb(192, 0, 0);
            this.rbtnBackSell_WithoutDesc_Error.Location = new Point(177, 3);
            this.rbtnBackSell_WithoutDesc_Error.Margin = new Padding(4, 3, 4, 3);
            this.rbtnBackSell_WithoutDesc_Error.Name = "rbtnBackSell_WithoutDesc_Error";
            this.rbtnBackSell_WithoutDesc_Error.Size = new Size(53, 24);
            this.rbtnBackSell_WithoutDesc_Error.TabIndex = 48;
            this.rbtnBackSell_WithoutDesc_Error.Text = "[خطا]";
            this.rbtnBackSell_WithoutDesc_Error.UseVisualStyleBackColor = true;
            // 
            // rbtnBackSell_WithoutDesc_None
            // 
            this.rbtnBackSell_WithoutDesc_None.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbtnBackSell_WithoutDesc_None.AutoSize = true;
            this.rbtnBackSell_WithoutDesc_None.Cursor = Cursors.Hand;
            this.rbtnBackSell_WithoutDesc_None.ForeColor = Color.FromArgb(64, 64, 64);
            this.rbtnBackSell_WithoutDesc_None.Location = new Point(11, 4);
            this.rbtnBackSell_WithoutDesc_None.Margin = new Padding(4, 3, 4, 3);
            this.rbtnBackSell_WithoutDesc_None.Name = "rbtnBackSell_WithoutDesc_None";
            this.rbtnBackSell_WithoutDesc_None.Size = new Size(74, 24);
            this.rbtnBackSell_WithoutDesc_None.TabIndex = 50;
            this.rbtnBackSell_WithoutDesc_None.Text = "[بی تاثیر]";
            this.rbtnBackSell_WithoutDesc_None.UseVisualStyleBackColor = true;
            // 
            // rbtnBackSell_WithoutDesc_Warning
            // 
            this.rbtnBackSell_WithoutDesc_Warning.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbtnBackSell_WithoutDesc_Warning.AutoSize = true;
            this.rbtnBackSell_WithoutDesc_Warning.Checked = true;
            this.rbtnBackSell_WithoutDesc_Warning.Cursor = Cursors.Hand;
            this.rbtnBackSell_WithoutDesc_Warning.ForeColor = Color.FromArgb(192, 64, 0);
            this.rbtnBackSell_WithoutDesc_Warning.Location = new Point(93, 4);
            this.rbtnBackSell_WithoutDesc_Warning.Margin = new Padding(4, 3, 4, 3);
            this.rbtnBackSell_WithoutDesc_Warning.Name = "rbtnBackSell_WithoutDesc_Warning";
            this.rbtnBackSell_WithoutDesc_Warning.Size = new Size(71, 24);
            this.rbtnBackSell_WithoutDesc_Warning.TabIndex = 49;
            this.rbtnBackSell_WithoutDesc_Warning.TabStop = true;
            this.rbtnBackSell_WithoutDesc_Warning.Text = "[هشدار]";
            this.rbtnBackSell_WithoutDesc_Warning.UseVisualStyleBackColor = true;
            // 
            // panel17
            // 
            this.panel17.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.panel17.BackColor = Color.FromArgb(249, 250, 255);
            this.panel17.Controls.Add(this.rbtnOutstanding_Order_Warning);
            this.panel17.Controls.Add(this.rbtnOutstanding_Order_None);
            this.panel17.Controls.Add(this.rbtnOutstanding_Order_Error);
            this.panel17.Location = new Point(322, 124);
            this.panel17.Margin = new Padding(4, 3, 4, 3);
            this.panel17.Name = "panel17";
            this.panel17.Size = new Size(243, 29);
            this.panel17.TabIndex = 1122;
            // 
            // rbtnOutstanding_Order_Warning
            // 
            this.rbtnOutstanding_Order_Warning.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbtnOutstanding_Order_Warning.AutoSize = true;
            this.rbtnOutstanding_Order_Warning.Checked = true;
            this.rbtnOutstanding_Order_Warning.Cursor = Cursors.Hand;
            this.rbtnOutstanding_Order_Warning.ForeColor = Color.FromArgb(192, 64, 0);
            this.rbtnOutstanding_Order_Warning.Location = new Point(93, 5);
            this.rbtnOutstanding_Order_Warning.Margin = new Padding(4, 3, 4, 3);
            this.rbtnOutstanding_Order_Warning.Name = "rbtnOutstanding_Order_Warning";
            this.rbtnOutstanding_Order_Warning.Size = new Size(71, 24);
            this.rbtnOutstanding_Order_Warning.TabIndex = 49;
            this.rbtnOutstanding_Order_Warning.TabStop = true;
            this.rbtnOutstanding_Order_Warning.Text = "[هشدار]";
            this.rbtnOutstanding_Order_Warning.UseVisualStyleBackColor = true;
            // 
            // rbtnOutstanding_Order_None
            // 
            this.rbtnOutstanding_Order_None.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbtnOutstanding_Order_None.AutoSize = true;
            this.rbtnOutstanding_Order_None.Cursor = Cursors.Hand;
            this.rbtnOutstanding_Order_None.ForeColor = Color.FromArgb(64, 64, 64);
            this.rbtnOutstanding_Order_None.Location = new Point(11, 2);
            this.rbtnOutstanding_Order_None.Margin = new Padding(4, 3, 4, 3);
            this.rbtnOutstanding_Order_None.Name = "rbtnOutstanding_Order_None";
            this.rbtnOutstanding_Order_None.Size = new Size(74, 24);
            this.rbtnOutstanding_Order_None.TabIndex = 50;
            this.rbtnOutstanding_Order_None.Text = "[بی تاثیر]";
            this.rbtnOutstanding_Order_None.UseVisualStyleBackColor = true;
            // 
            // rbtnOutstanding_Order_Error
            // 
            this.rbtnOutstanding_Order_Error.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbtnOutstanding_Order_Error.AutoSize = true;
            this.rbtnOutstanding_Order_Error.Cursor = Cursors.Hand;
            this.rbtnOutstanding_Order_Error.ForeColor = Color.FromArgb(192, 0, 0);
            this.rbtnOutstanding_Order_Error.Location = new Point(177, 3);
            this.rbtnOutstanding_Order_Error.Margin = new Padding(4, 3, 4, 3);
            this.rbtnOutstanding_Order_Error.Name = "rbtnOutstanding_Order_Error";
            this.rbtnOutstanding_Order_Error.Size = new Size(53, 24);
            this.rbtnOutstanding_Order_Error.TabIndex = 48;
            this.rbtnOutstanding_Order_Error.Text = "[خطا]";
            this.rbtnOutstanding_Order_Error.UseVisualStyleBackColor = true;
            // 
            // label381
            // 
            this.label381.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label381.AutoSize = true;
            this.label381.BackColor = Color.FromArgb(249, 250, 255);
            this.label381.ForeColor = Color.FromArgb(64, 64, 64);
            this.label381.Location = new Point(741, 188);
            this.label381.Margin = new Padding(4, 0, 4, 0);
            this.label381.Name = "label381";
            this.label381.Size = new Size(187, 20);
            this.label381.TabIndex = 1123;
            this.label381.Text = "[ثبت فاکتور فروش بدون توضیحات:]";
            // 
            // label207
            // 
            this.label207.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label207.AutoSize = true;
            this.label207.BackColor = Color.FromArgb(249, 250, 255);
            this.label207.ForeColor = Color.FromArgb(64, 64, 64);
            this.label207.Location = new Point(689, 159);
            this.label207.Margin = new Padding(4, 0, 4, 0);
            this.label207.Name = "label207";
            this.label207.Size = new Size(239, 20);
            this.label207.TabIndex = 1124;
            this.label207.Text = "[ثبت فاکتور برگشت از فروش بدون توضیحات:]";
            // 
            // label101
            // 
            this.label101.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label101.AutoSize = true;
            this.label101.BackColor = Color.FromArgb(249, 250, 255);
            this.label101.ForeColor = Color.FromArgb(64, 64, 64);
            this.label101.Location = new Point(699, 128);
            this.label101.Margin = new Padding(4, 0, 4, 0);
            this.label101.Name = "label101";
            this.label101.Size = new Size(229, 20);
            this.label101.TabIndex = 1125;
            this.label101.Text = "[ثبت فاکتور فروش مانده دار و تسویه نشده:]";
            // 
            // label302
            // 
            this.label302.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label302.AutoSize = true;
            this.label302.BackColor = Color.FromArgb(249, 250, 255);
            this.label302.ForeColor = Color.FromArgb(64, 64, 64);
            this.label302.Location = new Point(616, 98);
            this.label302.Margin = new Padding(4, 0, 4, 0);
            this.label302.Name = "label302";
            this.label302.Size = new Size(314, 20);
            this.label302.TabIndex = 1119;
            this.label302.Text = "[هشدار در صورتی که کالای اضافه شده به فاکتور تکراری باشد]";
            // 
            // panel16
            // 
            this.panel16.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.panel16.BackColor = Color.FromArgb(249, 250, 255);
            this.panel16.Controls.Add(this.rbPrdTekrari_None);
            this.panel16.Controls.Add(this.rbPrdTekrari_Warning);
            this.panel16.Controls.Add(this.rbPrdTekrari_Error);
            this.panel16.Location = new Point(322, 94);
            this.panel16.Margin = new Padding(4, 3, 4, 3);
            this.panel16.Name = "panel16";
            this.panel16.Size = new Size(243, 29);
            this.panel16.TabIndex = 1118;
            // 
            // rbPrdTekrari_None
            // 
            this.rbPrdTekrari_None.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbPrdTekrari_None.AutoSize = true;
            this.rbPrdTekrari_None.Cursor = Cursors.Hand;
            this.rbPrdTekrari_None.ForeColor = Color.FromArgb(64, 64, 64);
            this.rbPrdTekrari_None.Location = new Point(11, 2);
            this.rbPrdTekrari_None.Margin = new Padding(4, 3, 4, 3);
            this.rbPrdTekrari_None.Name = "rbPrdTekrari_None";
            this.rbPrdTekrari_None.Size = new Size(74, 24);
            this.rbPrdTekrari_None.TabIndex = 50;
            this.rbPrdTekrari_None.Text = "[بی تاثیر]";
            this.rbPrdTekrari_None.UseVisualStyleBackColor = true;
            // 
            // rbPrdTekrari_Warning
            // 
            this.rbPrdTekrari_Warning.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbPrdTekrari_Warning.AutoSize = true;
            this.rbPrdTekrari_Warning.Checked = true;
            this.rbPrdTekrari_Warning.Cursor = Cursors.Hand;
            this.rbPrdTekrari_Warning.ForeColor = Color.FromArgb(192, 64, 0);
            this.rbPrdTekrari_Warning.Location = new Point(93, 2);
            this.rbPrdTekrari_Warning.Margin = new Padding(4, 3, 4, 3);
            this.rbPrdTekrari_Warning.Name = "rbPrdTekrari_Warning";
            this.rbPrdTekrari_Warning.Size = new Size(71, 24);
            this.rbPrdTekrari_Warning.TabIndex = 49;
            this.rbPrdTekrari_Warning.TabStop = true;
            this.rbPrdTekrari_Warning.Text = "[هشدار]";
            this.rbPrdTekrari_Warning.UseVisualStyleBackColor = true;
            // 
            // rbPrdTekrari_Error
            // 
            this.rbPrdTekrari_Error.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbPrdTekrari_Error.AutoSize = true;
            this.rbPrdTekrari_Error.Cursor = Cursors.Hand;
            this.rbPrdTekrari_Error.ForeColor = Color.FromArgb(192, 0, 0);
            this.rbPrdTekrari_Error.Location = new Point(177, 2);
            this.rbPrdTekrari_Error.Margin = new Padding(4, 3, 4, 3);
            this.rbPrdTekrari_Error.Name = "rbPrdTekrari_Error";
            this.rbPrdTekrari_Error.Size = new Size(53, 24);
            this.rbPrdTekrari_Error.TabIndex = 48;
            this.rbPrdTekrari_Error.Text = "[خطا]";
            this.rbPrdTekrari_Error.UseVisualStyleBackColor = true;
            // 
            // panel15
            // 
            this.panel15.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.panel15.BackColor = Color.FromArgb(249, 250, 255);
            this.panel15.Controls.Add(this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_None);
            this.panel15.Controls.Add(this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning);
            this.panel15.Controls.Add(this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error);
            this.panel15.Location = new Point(322, 65);
            this.panel15.Margin = new Padding(4, 3, 4, 3);
            this.panel15.Name = "panel15";
            this.panel15.Size = new Size(243, 29);
            this.panel15.TabIndex = 1117;
            // 
            // rbSellWarning_LowerThanBahayeTamamShodeh_Med_None
            // 
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_None.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_None.AutoSize = true;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_None.Cursor = Cursors.Hand;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_None.ForeColor = Color.FromArgb(64, 64, 64);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_None.Location = new Point(11, 0);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_None.Margin = new Padding(4, 3, 4, 3);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_None.Name = "rbSellWarning_LowerThanBahayeTamamShodeh_Med_None";
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_None.Size = new Size(74, 24);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_None.TabIndex = 50;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_None.Text = "[بی تاثیر]";
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_None.UseVisualStyleBackColor = true;
            // 
            // rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning
            // 
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.AutoSize = true;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.Checked = true;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.Cursor = Cursors.Hand;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.ForeColor = Color.FromArgb(192, 64, 0);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.Location = new Point(93, 2);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.Margin = new Padding(4, 3, 4, 3);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.Name = "rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning";
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.Size = new Size(71, 24);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.TabIndex = 49;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.TabStop = true;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.Text = "[هشدار]";
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.UseVisualStyleBackColor = true;
            // 
            // rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error
            // 
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error.AutoSize = true;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error.Cursor = Cursors.Hand;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error.ForeColor = Color.FromArgb(192, 0, 0);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error.Location = new Point(177, 2);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error.Margin = new Padding(4, 3, 4, 3);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error.Name = "rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error";
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error.Size = new Size(53, 24);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error.TabIndex = 48;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error.Text = "[خطا]";
            this.rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error.UseVisualStyleBackColor = true;
            // 
            // panel14
            // 
            this.panel14.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.panel14.BackColor = Color.FromArgb(249, 250, 255);
            this.panel14.Controls.Add(this.rbSellWarning_LowerThanBahayeTamamShodeh_none);
            this.panel14.Controls.Add(this.rbSellWarning_LowerThanBahayeTamamShodeh_warning);
            this.panel14.Controls.Add(this.rbSellWarning_LowerThanBahayeTamamShodeh_error);
            this.panel14.Location = new Point(322, 35);
            this.panel14.Margin = new Padding(4, 3, 4, 3);
            this.panel14.Name = "panel14";
            this.panel14.Size = new Size(243, 29);
            this.panel14.TabIndex = 1116;
            // 
            // rbSellWarning_LowerThanBahayeTamamShodeh_none
            // 
            this.rbSellWarning_LowerThanBahayeTamamShodeh_none.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_none.AutoSize = true;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_none.Cursor = Cursors.Hand;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_none.ForeColor = Color.FromArgb(64, 64, 64);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_none.Location = new Point(11, 4);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_none.Margin = new Padding(4, 3, 4, 3);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_none.Name = "rbSellWarning_LowerThanBahayeTamamShodeh_none";
            this.rbSellWarning_LowerThanBahayeTamamShodeh_none.Size = new Size(74, 24);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_none.TabIndex = 50;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_none.Text = "[بی تاثیر]";
            this.rbSellWarning_LowerThanBahayeTamamShodeh_none.UseVisualStyleBackColor = true;
            // 
            // rbSellWarning_LowerThanBahayeTamamShodeh_warning
            // 
            this.rbSellWarning_LowerThanBahayeTamamShodeh_warning.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_warning.AutoSize = true;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_warning.Checked = true;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_warning.Cursor = Cursors.Hand;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_warning.ForeColor = Color.FromArgb(192, 64, 0);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_warning.Location = new Point(93, 4);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_warning.Margin = new Padding(4, 3, 4, 3);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_warning.Name = "rbSellWarning_LowerThanBahayeTamamShodeh_warning";
            this.rbSellWarning_LowerThanBahayeTamamShodeh_warning.Size = new Size(71, 24);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_warning.TabIndex = 49;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_warning.TabStop = true;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_warning.Text = "[هشدار]";
            this.rbSellWarning_LowerThanBahayeTamamShodeh_warning.UseVisualStyleBackColor = true;
            // 
            // rbSellWarning_LowerThanBahayeTamamShodeh_error
            // 
            this.rbSellWarning_LowerThanBahayeTamamShodeh_error.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_error.AutoSize = true;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_error.Cursor = Cursors.Hand;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_error.ForeColor = Color.FromArgb(192, 0, 0);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_error.Location = new Point(177, 4);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_error.Margin = new Padding(4, 3, 4, 3);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_error.Name = "rbSellWarning_LowerThanBahayeTamamShodeh_error";
            this.rbSellWarning_LowerThanBahayeTamamShodeh_error.Size = new Size(53, 24);
            this.rbSellWarning_LowerThanBahayeTamamShodeh_error.TabIndex = 48;
            this.rbSellWarning_LowerThanBahayeTamamShodeh_error.Text = "[خطا]";
            this.rbSellWarning_LowerThanBahayeTamamShodeh_error.UseVisualStyleBackColor = true;
            // 
            // label277
            // 
            this.label277.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label277.AutoSize = true;
            this.label277.BackColor = Color.FromArgb(249, 250, 255);
            this.label277.ForeColor = Color.FromArgb(64, 64, 64);
            this.label277.Location = new Point(571, 41);
            this.label277.Margin = new Padding(4, 0, 4, 0);
            this.label277.Name = "label277";
            this.label277.Size = new Size(357, 20);
            this.label277.TabIndex = 1114;
            this.label277.Text = "[هشدار در صورتی که فی فروش کمتر از آخرین بهای تمام شده کالا باشد]";
            // 
            // label290
            // 
            this.label290.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label290.AutoSize = true;
            this.label290.BackColor = Color.FromArgb(249, 250, 255);
            this.label290.ForeColor = Color.FromArgb(64, 64, 64);
            this.label290.Location = new Point(565, 67);
            this.label290.Margin = new Padding(4, 0, 4, 0);
            this.label290.Name = "label290";
            this.label290.Size = new Size(365, 20);
            this.label290.TabIndex = 1115;
            this.label290.Text = "[هشدار در صورتی که فی فروش کمتر از میانگین بهای تمام شده کالا باشد]";
            // 
            // ucGroupBox5
            // 
            this.ucGroupBox5.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucGroupBox5.BackColor = Color.Transparent;
            this.ucGroupBox5.DisplayFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox5.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox5.HeadHeight = 30;
            this.ucGroupBox5.IsShowHeader = true;
            this.ucGroupBox5.Location = new Point(4, 1);
            this.ucGroupBox5.Margin = new Padding(4, 1, 4, 1);
            this.ucGroupBox5.Name = "ucGroupBox5";
            this.ucGroupBox5.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox5.Size = new Size(938, 222);
            this.ucGroupBox5.TabIndex = 1113;
            this.ucGroupBox5.Title = "[خطاها و هشدارها]";
            // 
            // pnlProduct
            // 
            this.pnlProduct.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pnlProduct.BackColor = Color.Transparent;
            this.pnlProduct.Controls.Add(this.chbOrderSell_ShowOtherInfo);
            this.pnlProduct.Controls.Add(this.pnlExtraProduct);
            this.pnlProduct.Controls.Add(this.ucGroupBox6);
            this.pnlProduct.Location = new Point(4, 1555);
            this.pnlProduct.Margin = new Padding(4, 1, 4, 1);
            this.pnlProduct.Name = "pnlProduct";
            this.pnlProduct.Size = new Size(946, 179);
            this.pnlProduct.TabIndex = 1114;
            // 
            // chbOrderSell_ShowOtherInfo
            // 
            this.chbOrderSell_ShowOtherInfo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chbOrderSell_ShowOtherInfo.BackColor = Color.FromArgb(249, 250, 255);
            this.chbOrderSell_ShowOtherInfo.Checked = false;
            this.chbOrderSell_ShowOtherInfo.Color = Color.Transparent;
            this.chbOrderSell_ShowOtherInfo.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chbOrderSell_ShowOtherInfo.Location = new Point(567, 40);
            this.chbOrderSell_ShowOtherInfo.Margin = new Padding(4, 2, 4, 2);
            this.chbOrderSell_ShowOtherInfo.Name = "chbOrderSell_ShowOtherInfo";
            this.chbOrderSell_ShowOtherInfo.RightToLeft = RightToLeft.Yes;
            this.chbOrderSell_ShowOtherInfo.Size = new Size(357, 24);
            this.chbOrderSell_ShowOtherInfo.TabIndex = 1109;
            this.chbOrderSell_ShowOtherInfo.Title = "[پیش از ثبت فاکتور، صفحه سایر اطلاعات فاکتور باز شود]";
            this.chbOrderSell_ShowOtherInfo.TitleColor = Color.FromArgb(64, 64, 64);
            this.chbOrderSell_ShowOtherInfo.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chbOrderSell_ShowOtherInfo.OnCheckedChanged += new EventHandler(this.chbOrderSell_ShowOtherInfo_OnCheckedChanged);
            // 
            // pnlExtraProduct
            // 
            this.pnlExtraProduct.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlExtraProduct.BackColor = Color.FromArgb(249, 250, 255);
            this.pnlExtraProduct.Controls.Add(this.ucExcessService);
            this.pnlExtraProduct.Controls.Add(this.rbtnExcessServiceDynamicPrice);
            this.pnlExtraProduct.Controls.Add(this.label395);
            this.pnlExtraProduct.Controls.Add(this.rbtnExcessServiceStaticPrice);
            this.pnlExtraProduct.Location = new Point(11, 69);
            this.pnlExtraProduct.Margin = new Padding(4, 3, 4, 3);
            this.pnlExtraProduct.Name = "pnlExtraProduct";
            this.pnlExtraProduct.Size = new Size(922, 101);
            this.pnlExtraProduct.TabIndex = 1117;
            // 
            // ucExcessService
            // 
            this.ucExcessService.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ucExcessService.BackColor = Color.Transparent;
            this.ucExcessService.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucExcessService.Location = new Point(328, 3);
            this.ucExcessService.Margin = new Padding(4, 5, 4, 5);
            this.ucExcessService.Name = "ucExcessService";
            this.ucExcessService.RightToLeft = RightToLeft.Yes;
            this.ucExcessService.Size = new Size(344, 34);
            this.ucExcessService.TabIndex = 1118;
            // 
            // rbtnExcessServiceDynamicPrice
            // 
            this.rbtnExcessServiceDynamicPrice.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbtnExcessServiceDynamicPrice.AutoSize = true;
            this.rbtnExcessServiceDynamicPrice.Cursor = Cursors.Hand;
            this.rbtnExcessServiceDynamicPrice.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.rbtnExcessServiceDynamicPrice.ForeColor = Color.FromArgb(64, 64, 64);
            this.rbtnExcessServiceDynamicPrice.Location = new Point(352, 68);
            this.rbtnExcessServiceDynamicPrice.Margin = new Padding(4, 3, 4, 3);
            this.rbtnExcessServiceDynamicPrice.Name = "rbtnExcessServiceDynamicPrice";
            this.rbtnExcessServiceDynamicPrice.Size = new Size(320, 24);
            this.rbtnExcessServiceDynamicPrice.TabIndex = 1118;
            this.rbtnExcessServiceDynamicPrice.Text = "[افزودن حق سرویس با قیمت متفاوت نسبت به تعداد نفرات]";
            this.rbtnExcessServiceDynamicPrice.UseVisualStyleBackColor = true;
            // 
            // label395
            // 
            this.label395.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label395.AutoSize = true;
            this.label395.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.label395.ForeColor = Color.FromArgb(64, 64, 64);
            this.label395.Location = new Point(670, 10);
            this.label395.Margin = new Padding(4, 0, 4, 0);
            this.label395.Name = "label395";
            this.label395.Size = new Size(182, 20);
            this.label395.TabIndex = 1115;
            this.label395.Text = "[کالا یا خدمات مازاد (حق سرویس):]";
            this.label395.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // rbtnExcessServiceStaticPrice
            // 
            this.rbtnExcessServiceStaticPrice.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rbtnExcessServiceStaticPrice.AutoSize = true;
            this.rbtnExcessServiceStaticPrice.Checked = true;
            this.rbtnExcessServiceStaticPrice.Cursor = Cursors.Hand;
            this.rbtnExcessServiceStaticPrice.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.rbtnExcessServiceStaticPrice.ForeColor = Color.FromArgb(64, 64, 64);
            this.rbtnExcessServiceStaticPrice.Location = new Point(471, 38);
            this.rbtnExcessServiceStaticPrice.Margin = new Padding(4, 3, 4, 3);
            this.rbtnExcessServiceStaticPrice.Name = "rbtnExcessServiceStaticPrice";
            this.rbtnExcessServiceStaticPrice.Size = new Size(201, 24);
            this.rbtnExcessServiceStaticPrice.TabIndex = 1119;
            this.rbtnExcessServiceStaticPrice.TabStop = true;
            this.rbtnExcessServiceStaticPrice.Text = "[افزودن حق سرویس با قیمت ثابت]";
            this.rbtnExcessServiceStaticPrice.UseVisualStyleBackColor = true;
            // 
            // ucGroupBox6
            // 
            this.ucGroupBox6.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucGroupBox6.BackColor = Color.Transparent;
            this.ucGroupBox6.DisplayFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox6.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox6.HeadHeight = 30;
            this.ucGroupBox6.IsShowHeader = true;
            this.ucGroupBox6.Location = new Point(4, 1);
            this.ucGroupBox6.Margin = new Padding(4, 1, 4, 1);
            this.ucGroupBox6.Name = "ucGroupBox6";
            this.ucGroupBox6.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox6.Size = new Size(938, 176);
            this.ucGroupBox6.TabIndex = 1113;
            this.ucGroupBox6.Title = "[تنظیمات رستورانی]";
            // 
            // pnlColor
            // 
            this.pnlColor.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pnlColor.BackColor = Color.Transparent;
            this.pnlColor.Controls.Add(this.panel9);
            this.pnlColor.Controls.Add(this.ucGroupBox7);
            this.pnlColor.Location = new Point(4, 1736);
            this.pnlColor.Margin = new Padding(4, 1, 4, 1);
            this.pnlColor.Name = "pnlColor";
            this.pnlColor.Size = new Size(946, 502);
            this.pnlColor.TabIndex = 1115;
            // 
            // panel9
            // 
            this.panel9.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.panel9.BackColor = Color.FromArgb(249, 250, 255);
            this.panel9.Controls.Add(this.ucOrderPointColor);
            this.panel9.Controls.Add(this.ucPishFactorColor);
            this.panel9.Controls.Add(this.ucNegativeColor);
            this.panel9.Controls.Add(this.ucAmaniVorodColor);
            this.panel9.Controls.Add(this.ucAmaniKhorojColor);
            this.panel9.Controls.Add(this.ucTasvieNaghdiColor);
            this.panel9.Controls.Add(this.ucBackBuyColor);
            this.panel9.Controls.Add(this.ucRelatedTolidColor);
            this.panel9.Controls.Add(this.ucZayeatColor);
            this.panel9.Controls.Add(this.ucSellColor);
            this.panel9.Controls.Add(this.ucBuyColor);
            this.panel9.Controls.Add(this.ucBackSellColor);
            this.panel9.Location = new Point(370, 33);
            this.panel9.Margin = new Padding(4, 3, 4, 3);
            this.panel9.Name = "panel9";
            this.panel9.Size = new Size(568, 458);
            this.panel9.TabIndex = 1117;
            // 
            // ucOrderPointColor
            // 
            this.ucOrderPointColor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucOrderPointColor.BackColor = Color.Transparent;
            this.ucOrderPointColor.HexColor = null;
            this.ucOrderPointColor.Location = new Point(3, 421);
            this.ucOrderPointColor.Margin = new Padding(5);
            this.ucOrderPointColor.Name = "ucOrderPointColor";
            this.ucOrderPointColor.RightToLeft = RightToLeft.Yes;
            this.ucOrderPointColor.Size = new Size(561, 38);
            this.ucOrderPointColor.TabIndex = 8;
            this.ucOrderPointColor.Title = "[اقلام با کالاهای زیر نقطه سفارش:]";
            // 
            // ucPishFactorColor
            // 
            this.ucPishFactorColor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucPishFactorColor.BackColor = Color.Transparent;
            this.ucPishFactorColor.HexColor = null;
            this.ucPishFactorColor.Location = new Point(3, 193);
            this.ucPishFactorColor.Margin = new Padding(5);
            this.ucPishFactorColor.Name = "ucPishFactorColor";
            this.ucPishFactorColor.RightToLeft = RightToLeft.Yes;
            this.ucPishFactorColor.Size = new Size(561, 38);
            this.ucPishFactorColor.TabIndex = 2;
            this.ucPishFactorColor.Title = "[رنگ زمینه پیش فاکتور فروش:]";
            // 
            // ucNegativeColor
            // 
            this.ucNegativeColor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucNegativeColor.BackColor = Color.Transparent;
            this.ucNegativeColor.HexColor = null;
            this.ucNegativeColor.Location = new Point(3, 383);
            this.ucNegativeColor.Margin = new Padding(5);
            this.ucNegativeColor.Name = "ucNegativeColor";
            this.ucNegativeColor.RightToLeft = RightToLeft.Yes;
            this.ucNegativeColor.Size = new Size(561, 38);
            this.ucNegativeColor.TabIndex = 7;
            this.ucNegativeColor.Title = "[اقلامی که موجودی کالا منفی خواهد شد:]";
            // 
            // ucAmaniVorodColor
            // 
            this.ucAmaniVorodColor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucAmaniVorodColor.BackColor = Color.Transparent;
            this.ucAmaniVorodColor.HexColor = null;
            this.ucAmaniVorodColor.Location = new Point(3, 231);
            this.ucAmaniVorodColor.Margin = new Padding(5);
            this.ucAmaniVorodColor.Name = "ucAmaniVorodColor";
            this.ucAmaniVorodColor.RightToLeft = RightToLeft.Yes;
            this.ucAmaniVorodColor.Size = new Size(561, 38);
            this.ucAmaniVorodColor.TabIndex = 4;
            this.ucAmaniVorodColor.Title = "[رنگ زمینه فاکتور امانی وارده:]";
            // 
            // ucAmaniKhorojColor
            // 
            this.ucAmaniKhorojColor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucAmaniKhorojColor.BackColor = Color.Transparent;
            this.ucAmaniKhorojColor.HexColor = null;
            this.ucAmaniKhorojColor.Location = new Point(3, 269);
            this.ucAmaniKhorojColor.Margin = new Padding(5);
            this.ucAmaniKhorojColor.Name = "ucAmaniKhorojColor";
            this.ucAmaniKhorojColor.RightToLeft = RightToLeft.Yes;
            this.ucAmaniKhorojColor.Size = new Size(561, 38);
            this.ucAmaniKhorojColor.TabIndex = 3;
            this.ucAmaniKhorojColor.Title = "[رنگ زمینه فاکتور امانی صادره:]";
            // 
            // ucTasvieNaghdiColor
            // 
            this.ucTasvieNaghdiColor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucTasvieNaghdiColor.BackColor = Color.Transparent;
            this.ucTasvieNaghdiColor.HexColor = null;
            this.ucTasvieNaghdiColor.Location = new Point(3, 345);
            this.ucTasvieNaghdiColor.Margin = new Padding(5);
            this.ucTasvieNaghdiColor.Name = "ucTasvieNaghdiColor";
            this.ucTasvieNaghdiColor.RightToLeft = RightToLeft.Yes;
            this.ucTasvieNaghdiColor.Size = new Size(561, 38);
            this.ucTasvieNaghdiColor.TabIndex = 5;
            this.ucTasvieNaghdiColor.Title = "[رنگ زمینه فاکتور فروش تسویه نقدی:]";
            // 
            // ucBackBuyColor
            // 
            this.ucBackBuyColor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucBackBuyColor.BackColor = Color.Transparent;
            this.ucBackBuyColor.HexColor = null;
            this.ucBackBuyColor.Location = new Point(3, 117);
            this.ucBackBuyColor.Margin = new Padding(5);
            this.ucBackBuyColor.Name = "ucBackBuyColor";
            this.ucBackBuyColor.RightToLeft = RightToLeft.Yes;
            this.ucBackBuyColor.Size = new Size(561, 38);
            this.ucBackBuyColor.TabIndex = 1;
            this.ucBackBuyColor.Title = "[رنگ زمینه فاکتور برگشت از خرید:]";
            // 
            // ucRelatedTolidColor
            // 
            this.ucRelatedTolidColor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucRelatedTolidColor.BackColor = Color.Transparent;
            this.ucRelatedTolidColor.HexColor = null;
            this.ucRelatedTolidColor.Location = new Point(3, 307);
            this.ucRelatedTolidColor.Margin = new Padding(5);
            this.ucRelatedTolidColor.Name = "ucRelatedTolidColor";
            this.ucRelatedTolidColor.RightToLeft = RightToLeft.Yes;
            this.ucRelatedTolidColor.Size = new Size(561, 38);
            this.ucRelatedTolidColor.TabIndex = 6;
            this.ucRelatedTolidColor.Title = "[رنگ زمینه فاکتور فروش با ضمیمه تولید:]";
            // 
            // ucZayeatColor
            // 
            this.ucZayeatColor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucZayeatColor.BackColor = Color.Transparent;
            this.ucZayeatColor.HexColor = null;
            this.ucZayeatColor.Location = new Point(3, 155);
            this.ucZayeatColor.Margin = new Padding(5);
            this.ucZayeatColor.Name = "ucZayeatColor";
            this.ucZayeatColor.RightToLeft = RightToLeft.Yes;
            this.ucZayeatColor.Size = new Size(561, 38);
            this.ucZayeatColor.TabIndex = 5;
            this.ucZayeatColor.Title = "[رنگ زمینه فاکتور ضایعات:]";
            // 
            // ucSellColor
            // 
            this.ucSellColor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucSellColor.BackColor = Color.Transparent;
            this.ucSellColor.HexColor = null;
            this.ucSellColor.Location = new Point(3, 0);
            this.ucSellColor.Margin = new Padding(5);
            this.ucSellColor.Name = "ucSellColor";
            this.ucSellColor.RightToLeft = RightToLeft.Yes;
            this.ucSellColor.Size = new Size(561, 39);
            this.ucSellColor.TabIndex = 6;
            this.ucSellColor.Title = "[رنگ زمینه فاکتور فروش:]";
            // 
            // ucBuyColor
            // 
            this.ucBuyColor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucBuyColor.BackColor = Color.Transparent;
            this.ucBuyColor.HexColor = null;
            this.ucBuyColor.Location = new Point(3, 78);
            this.ucBuyColor.Margin = new Padding(5);
            this.ucBuyColor.Name = "ucBuyColor";
            this.ucBuyColor.RightToLeft = RightToLeft.Yes;
            this.ucBuyColor.Size = new Size(561, 39);
            this.ucBuyColor.TabIndex = 4;
            this.ucBuyColor.Title = "[رنگ زمینه فاکتور خرید:]";
            // 
            // ucBackSellColor
            // 
            this.ucBackSellColor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucBackSellColor.BackColor = Color.Transparent;
            this.ucBackSellColor.HexColor = null;
            this.ucBackSellColor.Location = new Point(3, 39);
            this.ucBackSellColor.Margin = new Padding(5);
            this.ucBackSellColor.Name = "ucBackSellColor";
            this.ucBackSellColor.RightToLeft = RightToLeft.Yes;
            this.ucBackSellColor.Size = new Size(561, 39);
            this.ucBackSellColor.TabIndex = 3;
            this.ucBackSellColor.Title = "[رنگ زمینه فاکتور برگشت از فروش:]";
            // 
            // ucGroupBox7
            // 
            this.ucGroupBox7.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucGroupBox7.BackColor = Color.Transparent;
            this.ucGroupBox7.DisplayFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox7.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox7.HeadHeight = 30;
            this.ucGroupBox7.IsShowHeader = true;
            this.ucGroupBox7.Location = new Point(4, 1);
            this.ucGroupBox7.Margin = new Padding(4, 1, 4, 1);
            this.ucGroupBox7.Name = "ucGroupBox7";
            this.ucGroupBox7.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox7.Size = new Size(938, 497);
            this.ucGroupBox7.TabIndex = 1113;
            this.ucGroupBox7.Title = "[تنظیمات رنگ زمینه]";
            // 
            // frm24_OrderSetting
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(249, 250, 255);
            this.ClientSize = new Size(971, 423);
            this.Controls.Add(this.fPanelContent);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "frm24_OrderSetting";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "frm18_CustomersSetting";
            this.FormClosed += new FormClosedEventHandler(this.frm09_KioskSetting_FormClosed);
            this.PShowKholaseGardeshCustomer.ResumeLayout(false);
            this.PSegestSellPrice.ResumeLayout(false);
            this.PSegestSellPrice.PerformLayout();
            this.fPanelContent.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlPriceRound.ResumeLayout(false);
            this.pnlPriceRound.PerformLayout();
            this.pnlPriceSuggest.ResumeLayout(false);
            this.pnlOther.ResumeLayout(false);
            this.pnlOther.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TXTTasviyeYad)).EndInit();
            this.PNLTasviye.ResumeLayout(false);
            this.PNLTasviye.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TXTTasviyeDay)).EndInit();
            this.PNL_ReceptionDefault.ResumeLayout(false);
            this.PNL_ReceptionDefault.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Sell_OrderSellDefaultQT)).EndInit();
            this.pnlWarning.ResumeLayout(false);
            this.pnlWarning.PerformLayout();
            this.panel29.ResumeLayout(false);
            this.panel29.PerformLayout();
            this.panel18.ResumeLayout(false);
            this.panel18.PerformLayout();
            this.panel17.ResumeLayout(false);
            this.panel17.PerformLayout();
            this.panel16.ResumeLayout(false);
            this.panel16.PerformLayout();
            this.panel15.ResumeLayout(false);
            this.panel15.PerformLayout();
            this.panel14.ResumeLayout(false);
            this.panel14.PerformLayout();
            this.pnlProduct.ResumeLayout(false);
            this.pnlExtraProduct.ResumeLayout(false);
            this.pnlExtraProduct.PerformLayout();
            this.pnlColor.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
