using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FormCustom;
using FormCustom.UC;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Setting;

public partial class FrmSettings : FormCustom.Cache.CacheBaseForm
{
    [DebuggerStepThrough()]
    private void InitializeComponentPart2()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSettings));
        LBLBackBuyDiscountTafsil = new Label();
        Label301 = new Label();
        BTNBackBuyDiscountTafsil = new Button();
        LBLBackBuyDiscountMoein = new Label();
        BTNBackBuyProductMoein = new Button();
        LBLBackBuyProductTafsil = new Label();
        Label306 = new Label();
        BTNBackBuyProductTafsil = new Button();
        LBLBackBuyProductMoein = new Label();
        BTNTafsilMoeinSave = new Button();
        GroupBox24 = new GroupBox();
        Label232 = new Label();
        Label234 = new Label();
        Label225 = new Label();
        Label226 = new Label();
        Label193 = new Label();
        Label195 = new Label();
        Label253 = new Label();
        Label233 = new Label();
        BTNSellAvarezMoein = new Button();
        LBLSellAvarezTafsil = new Label();
        Label229 = new Label();
        BTNSellAvarezTafsil = new Button();
        LBLSellAvarezMoein = new Label();
        BTNSellTaxMoein = new Button();
        LBLSellTaxTafsil = new Label();
        Label222 = new Label();
        BTNSellTaxTafsil = new Button();
        LBLSellTaxMoein = new Label();
        BTNSellDiscountMoein = new Button();
        LBLSellDiscountTafsil = new Label();
        Label84 = new Label();
        BTNSellDiscountTafsil = new Button();
        LBLSellDiscountMoein = new Label();
        BTNSellProductMoein = new Button();
        LBLSellProductTafsil = new Label();
        Label238 = new Label();
        BTNSellProductTafsil = new Button();
        LBLSellProductMoein = new Label();
        GroupBox12 = new GroupBox();
        Label263 = new Label();
        Label264 = new Label();
        Label239 = new Label();
        Label240 = new Label();
        Label245 = new Label();
        Label247 = new Label();
        Label252 = new Label();
        Label254 = new Label();
        Label258 = new Label();
        Label259 = new Label();
        BTNBuyHamlMoein = new Button();
        LBLBuyHamlTafsil = new Label();
        Label261 = new Label();
        BTNBuyHamlTafsil = new Button();
        LBLBuyHamlMoein = new Label();
        BTNBuyAvarezMoein = new Button();
        LBLBuyAvarezTafsil = new Label();
        Label236 = new Label();
        BTNBuyAvarezTafsil = new Button();
        LBLBuyAvarezMoein = new Label();
        BTNBuyTaxMoein = new Button();
        LBLBuyTaxTafsil = new Label();
        Label242 = new Label();
        BTNBuyTaxTafsil = new Button();
        LBLBuyTaxMoein = new Label();
        BTNBuyDiscountMoein = new Button();
        LBLBuyDiscountTafsil = new Label();
        Label249 = new Label();
        BTNBuyDiscountTafsil = new Button();
        LBLBuyDiscountMoein = new Label();
        BTNBuyProductMoein = new Button();
        LBLBuyProductTafsil = new Label();
        Label256 = new Label();
        BTNBuyProductTafsil = new Button();
        LBLBuyProductMoein = new Label();
        GroupBox19 = new GroupBox();
        Label268 = new Label();
        Label269 = new Label();
        Label273 = new Label();
        Label274 = new Label();
        Label278 = new Label();
        Label279 = new Label();
        Label283 = new Label();
        Label284 = new Label();
        BTNBackSellAvarezMoein = new Button();
        LBLBackSellAvarezTafsil = new Label();
        Label266 = new Label();
        BTNBackSellAvarezTafsil = new Button();
        LBLBackSellAvarezMoein = new Label();
        BTNBackSellTaxMoein = new Button();
        LBLBackSellTaxTafsil = new Label();
        Label271 = new Label();
        BTNBackSellTaxTafsil = new Button();
        LBLBackSellTaxMoein = new Label();
        BTNBackSellDiscountMoein = new Button();
        LBLBackSellDiscountTafsil = new Label();
        Label276 = new Label();
        BTNBackSellDiscountTafsil = new Button();
        LBLBackSellDiscountMoein = new Label();
        BTNBackSellProductMoein = new Button();
        LBLBackSellProductTafsil = new Label();
        Label281 = new Label();
        BTNBackSellProductTafsil = new Button();
        LBLBackSellProductMoein = new Label();
        groupBox30 = new GroupBox();
        label340 = new Label();
        label344 = new Label();
        label339 = new Label();
        btnKasrKarmozdMoein = new Button();
        label345 = new Label();
        lblKasrKarmozdTafsil = new Label();
        btnVarizSoodMoein = new Button();
        label337 = new Label();
        lblVarizSoodTafsil = new Label();
        btnKasrKarmozdTafsil = new Button();
        label362 = new Label();
        lblKasrKarmozdMoein = new Label();
        btnVarizSoodTafsil = new Button();
        lblVarizSoodMoein = new Label();
        TPAutoDescription = new TabPage();
        Panel13 = new Panel();
        GroupBox23 = new GroupBox();
        BTNSanadDescription = new Button();
        BTNSanadRowDescription = new Button();
        BTNSanadNO = new Button();
        TXTSanadDetailDescription = new TextBox();
        Label260 = new Label();
        TXTSanadDescription = new TextBox();
        Label262 = new Label();
        GroupBox22 = new GroupBox();
        BTNReceptionPardakhtCheckDate = new Button();
        TXTPardakhtEnteghalDescription = new TextBox();
        Label257 = new Label();
        BTNReceptionPardakhtNumber = new Button();
        BTNReceptionPardakhtNaghdiNumber = new Button();
        BTNReceptionPardakhtRowDescription = new Button();
        BTNReceptionPardakhtHavaleNumber = new Button();
        BTNReceptionPardakhtCheckNumber = new Button();
        BTNReceptionPardakhtDescription = new Button();
        Label246 = new Label();
        TXTPardakhtCheckSHDescription = new TextBox();
        TXTPardakhtCheckMDescription = new TextBox();
        Label248 = new Label();
        Label250 = new Label();
        TXTPardakhtNaghdDescription = new TextBox();
        TXTPardakhtHavaleDescription = new TextBox();
        Label255 = new Label();
        Label230 = new Label();
        TXTReceptionNaghdDescription = new TextBox();
        TXTReceptionEnteghalDescription = new TextBox();
        TXTPardakhtDescription = new TextBox();
        Label231 = new Label();
        Label235 = new Label();
        TXTReceptionHavaleDescription = new TextBox();
        TXTReceptionCheckDescription = new TextBox();
        Label237 = new Label();
        Label241 = new Label();
        TXTReceptionDescription = new TextBox();
        Label244 = new Label();
        GroupBox21 = new GroupBox();
        txtBackSellV4Description = new TextBox();
        txtBackBuyAvarezDescription = new TextBox();
        txtBackSellAvarezDescription = new TextBox();
        txtBackBuyFareDescription = new TextBox();
        txtBackSellV2Description = new TextBox();
        txtBackSellFareDescription = new TextBox();
        label379 = new Label();
        label368 = new Label();
        label369 = new Label();
        label378 = new Label();
        label370 = new Label();
        label371 = new Label();
        txtBackBuyTaxDescription = new TextBox();
        txtBackSellV3Description = new TextBox();
        txtBackSellTaxDescription = new TextBox();
        label377 = new Label();
        label372 = new Label();
        label373 = new Label();
        txtBackSellV1Description = new TextBox();
        txtBackBuyDiscountDescription = new TextBox();
        label374 = new Label();
        label376 = new Label();
        txtBackSellDiscountDescription = new TextBox();
        label375 = new Label();
        Label265 = new Label();
        TXTSellDetailSeviceDescription = new TextBox();
        Label227 = new Label();
        TXTBuyDetailDescription = new TextBox();
        TXTBackBuyDescription = new TextBox();
        Label224 = new Label();
        TXTBackBuyDetailDescription = new TextBox();
        Label228 = new Label();
        TXTSellDetailProductDescription = new TextBox();
        TXTSellDescription = new TextBox();
        Label196 = new Label();
        Label223 = new Label();
        TXTBackSellDescription = new TextBox();
        TXTBackSellDetailDescription = new TextBox();
        Label87 = new Label();
        Label221 = new Label();
        txtBuyHazine5Description = new TextBox();
        txtBuyHazine4Description = new TextBox();
        txtBuyAvarezDescription = new TextBox();
        txtSellV4Discription = new TextBox();
        txtBuyHazine2Description = new TextBox();
        txtSellAvarezDiscription = new TextBox();
        txtBuyFareDescription = new TextBox();
        label367 = new Label();
        txtSellV2Discription = new TextBox();
        label366 = new Label();
        txtSellFareDiscription = new TextBox();
        label365 = new Label();
        label357 = new Label();
        label364 = new Label();
        label353 = new Label();
        label363 = new Label();
        label356 = new Label();
        txtBuyHazine3Description = new TextBox();
        label347 = new Label();
        txtBuyTaxDescription = new TextBox();
        txtSellV3Discription = new TextBox();
        label361 = new Label();
        txtSellTaxDiscription = new TextBox();
        label360 = new Label();
        label355 = new Label();
        txtBuyHazine1Description = new TextBox();
        label351 = new Label();
        label359 = new Label();
        txtSellV1Discription = new TextBox();
        txtBuyDiscountDescription = new TextBox();
        label354 = new Label();
        label358 = new Label();
        txtSellDiscountDiscription = new TextBox();
        label343 = new Label();
        TXTBuyDescription = new TextBox();
        Label83 = new Label();
        BTNFactorServiceName = new Button();
        BTNFactorNO = new Button();
        BTNFactorDescription = new Button();
        BTNFactorRowDescription = new Button();
        BTNFactorServiceCode = new Button();
        BTNFactorPRDCode = new Button();
        BTNFactorPRDName = new Button();
        BTNFactorDate = new Button();
        TPSell3 = new TabPage();
        groupBox42 = new GroupBox();
        chb_Order_ShowShortcutKey = new CheckBox();
        groupBox36 = new GroupBox();
        rbtnExcessServiceDynamicPrice = new RadioButton();
        rbtnExcessServiceStaticPrice = new RadioButton();
        btnExcessService = new Button();
        txtExcessService = new TextBox();
        label395 = new Label();
        chbOrderSell_ShowOtherInfo = new CheckBox();
        chbOrderSell_IntrodutionMethod = new CheckBox();
        groupBox35 = new GroupBox();
        ucOrderPointColor = new UcColorPicker();
        ucNegativeColor = new UcColorPicker();
        groupBox33 = new GroupBox();
        panel18 = new Panel();
        rbtnBackSell_WithoutDesc_Error = new RadioButton();
        rbtnBackSell_WithoutDesc_None = new RadioButton();
        rbtnBackSell_WithoutDesc_Warning = new RadioButton();
        panel17 = new Panel();
        rbtnOutstanding_Order_Warning = new RadioButton();
        rbtnOutstanding_Order_None = new RadioButton();
        rbtnOutstanding_Order_Error = new RadioButton();
        label207 = new Label();
        label101 = new Label();
        groupBox32 = new GroupBox();
        ucTasvieNaghdiColor = new UcColorPicker();
        ucRelatedTolidColor = new UcColorPicker();
        ucAmaniKhorojColor = new UcColorPicker();
        ucBackBuyColor = new UcColorPicker();
        ucPishFactorColor = new UcColorPicker();
        ucBackSellColor = new UcColorPicker();
        ucAmaniVorodColor = new UcColorPicker();
        ucBuyColor = new UcColorPicker();
        ucZayeatColor = new UcColorPicker();
        ucSellColor = new UcColorPicker();
        TP_CRM = new TabPage();
        chbIsStart = new CheckBox();
        txtDisposeNotification = new TextBox();
        label313 = new Label();
        label312 = new Label();
        tabPage1 = new TabPage();
        cmbKiosk_Currency = new ComboBox();
        currencyBindingSource = new BindingSource(components);
        chbKiosk_AuthorizeByCard = new CheckBox();
        chbKiosk_AuthorizeByUserName = new CheckBox();
        chbKiosk_AuthorizeByMobile = new CheckBox();
        chbKiosk_AuthorizeByCode = new CheckBox();
        label393 = new Label();
        btnKiosk_ProductGroupSelect = new Button();
        lblKiosk_ProductGroupName = new Label();
        label391 = new Label();
        rbtnKiosk_DarkTheme = new RadioButton();
        label392 = new Label();
        rbtnKiosk_LightTheme = new RadioButton();
        txtKiosk_MenuTitle = new TextBox();
        chbKiosk_ShowServeType = new CheckBox();
        chbKiosk_ShowPopularProduct = new CheckBox();
        label251 = new Label();
        tabPage3 = new TabPage();
        chbTaxServiceEnable = new CheckBox();
        grpTax13 = new GroupBox();
        cmbBillType = new ComboBox();
        TaxBillTypeBindingSource = new BindingSource(components);
        lblTaxBillTypeDesc = new Label();
        label401 = new Label();
        grpTax1 = new GroupBox();
        btnManageSereverDaraee = new Button();
        txtTaxServerUrl = new TextBox();
        label405 = new Label();
        txtTaxClientId = new TextBox();
        label404 = new Label();
        grpTax2 = new GroupBox();
        btnDeletePrivate = new Button();
        btnAddPrivate = new Button();
        btnLookPrivate = new Button();
        btnDeletePublic = new Button();
        btnAddPublic = new Button();
        btnLookPublic = new Button();
        lblPrivateKeyStatus = new Label();
        lblPublicKeyStatus = new Label();
        rbtnSoftwareToken = new RadioButton();
        rbtnHardwareToken = new RadioButton();
        tabPage2 = new TabPage();
        rbtnPcPoss_Rial = new RadioButton();
        rbtnPcPoss_Toman = new RadioButton();
        tabPage4 = new TabPage();
        panel28 = new Panel();
        rbtnSerail_Error = new RadioButton();
        rbtnSerail_None = new RadioButton();
        rbtnSerail_Warning = new RadioButton();
        label154 = new Label();
        CHDepotFactorVisible = new CheckBox();
        btnSaveSetting = new Button();
        chbCustomerTax = new CheckBox();
        ((ISupportInitialize)DGCustomerMotafareghe).BeginInit();
        Panel8.SuspendLayout();
        ((ISupportInitialize)NumericUpDown1).BeginInit();
        Panel9.SuspendLayout();
        TPSell_.SuspendLayout();
        ((ISupportInitialize)OrderBarcodeBindingSource).BeginInit();
        ((ISupportInitialize)txtStartIndex).BeginInit();
        Panel10.SuspendLayout();
        Restaurant_GroupBox.SuspendLayout();
        TPSell2.SuspendLayout();
        panel16.SuspendLayout();
        panel15.SuspendLayout();
        PNL_ReceptionDefault.SuspendLayout();
        ((ISupportInitialize)TXTTasviyeYad).BeginInit();
        PNLTasviye.SuspendLayout();
        ((ISupportInitialize)TXTTasviyeDay).BeginInit();
        ((ISupportInitialize)Sell_OrderSellDefaultQT).BeginInit();
        panel14.SuspendLayout();
        TPSell1.SuspendLayout();
        GroupBox17.SuspendLayout();
        PNLFactorAddHazine.SuspendLayout();
        PNLFactorKasreRial.SuspendLayout();
        GroupBox8.SuspendLayout();
        PShowKholaseGardeshCustomer.SuspendLayout();
        GroupBox7.SuspendLayout();
        PSegestSellPrice.SuspendLayout();
        TPDigitalScal.SuspendLayout();
        pnlScaleEnable.SuspendLayout();
        panelScaleService.SuspendLayout();
        ((ISupportInitialize)priceTypeBindingSource).BeginInit();
        TPBarcode.SuspendLayout();
        PNLVazni.SuspendLayout();
        Panel11.SuspendLayout();
        ((ISupportInitialize)TXTMablaghT_Sell).BeginInit();
        PNLBarcodeT3.SuspendLayout();
        ((ISupportInitialize)TXTMablaghT3).BeginInit();
        PNLBarcodeT2.SuspendLayout();
        ((ISupportInitialize)TXTMablaghT2).BeginInit();
        PNLBarcodeT1.SuspendLayout();
        ((ISupportInitialize)TXTMablaghT1).BeginInit();
        PNLBarcode3.SuspendLayout();
        ((ISupportInitialize)TXTVahed3).BeginInit();
        PNLBarcode2.SuspendLayout();
        ((ISupportInitialize)TXTVahed2).BeginInit();
        PNLBarcode1.SuspendLayout();
        ((ISupportInitialize)TXTVahed1).BeginInit();
        GroupBox14.SuspendLayout();
        PNL_BarcodeEnableNew.SuspendLayout();
        TPProducts.SuspendLayout();
        groupBox28.SuspendLayout();
        groupBox29.SuspendLayout();
        GroupBox3.SuspendLayout();
        GroupBox5.SuspendLayout();
        GroupBox4.SuspendLayout();
        TPProductsTech.SuspendLayout();
        PNLProductsFullScreen.SuspendLayout();
        ((ISupportInitialize)ProductsMainH).BeginInit();
        ((ISupportInitialize)ProductsMainW).BeginInit();
        TPPayamakSarresid.SuspendLayout();
        GroupBox10.SuspendLayout();
        Panel3.SuspendLayout();
        ((ISupportInitialize)TXTPayamak_Check_Count).BeginInit();
        Panel4.SuspendLayout();
        Panel5.SuspendLayout();
        Panel6.SuspendLayout();
        Panel7.SuspendLayout();
        TPPayamak.SuspendLayout();
        PNLPayamak_Sell.SuspendLayout();
        groupBox41.SuspendLayout();
        groupBox40.SuspendLayout();
        groupBox39.SuspendLayout();
        GroupBox13.SuspendLayout();
        ((ISupportInitialize)NUHDore).BeginInit();
        ((ISupportInitialize)NUMSaat).BeginInit();
        ((ISupportInitialize)NUHSaat).BeginInit();
        groupBox37.SuspendLayout();
        groupBox38.SuspendLayout();
        TPLottery.SuspendLayout();
        PNLLottery.SuspendLayout();
        TPNPACC_Save.SuspendLayout();
        PNLNPACCEnable.SuspendLayout();
        PNLCBNPACCSen2Server.SuspendLayout();
        ((ISupportInitialize)NUD_NPACC_Gardesh).BeginInit();
        TPResid.SuspendLayout();
        TPSanad.SuspendLayout();
        GroupBox18.SuspendLayout();
        ((ISupportInitialize)NDTafsil).BeginInit();
        ((ISupportInitialize)NDMoein).BeginInit();
        ((ISupportInitialize)NDKol).BeginInit();
        ((ISupportInitialize)NDGroupHesab).BeginInit();
        TPKardex.SuspendLayout();
        groupBox26.SuspendLayout();
        GroupBox11.SuspendLayout();
        TCCheckBediheTalab.SuspendLayout();
        PNLCheckBediheTalab.SuspendLayout();
        ((ISupportInitialize)CheckBedehiTalabCount).BeginInit();
        TPCheckPrint.SuspendLayout();
        Panel2.SuspendLayout();
        TPBackup.SuspendLayout();
        PNLAutoBackup.SuspendLayout();
        ((ISupportInitialize)TPBackup_BackupTimeBetween).BeginInit();
        TPPrint.SuspendLayout();
        ((ISupportInitialize)TPPrintReceptionCountPrint).BeginInit();
        ((ISupportInitialize)TPPrintOrderSellCountPrint).BeginInit();
        Panel1.SuspendLayout();
        PNLPrintAskWouldYouLikeToPrint.SuspendLayout();
        TPCustomers2.SuspendLayout();
        panel27.SuspendLayout();
        panel26.SuspendLayout();
        panel25.SuspendLayout();
        groupBox34.SuspendLayout();
        panel24.SuspendLayout();
        panel23.SuspendLayout();
        panel22.SuspendLayout();
        panel21.SuspendLayout();
        panel20.SuspendLayout();
        panel19.SuspendLayout();
        GroupBox16.SuspendLayout();
        GroupBox15.SuspendLayout();
        TPCustomers.SuspendLayout();
        GroupBox9.SuspendLayout();
        groupBox27.SuspendLayout();
        PNLCustomersFullScreen.SuspendLayout();
        ((ISupportInitialize)CustomersMainH).BeginInit();
        ((ISupportInitialize)CustomersMainW).BeginInit();
        TPMalyYear.SuspendLayout();
        GroupBox6.SuspendLayout();
        ((ISupportInitialize)PIC).BeginInit();
        TPFont.SuspendLayout();
        GroupBox1.SuspendLayout();
        GroupBox2.SuspendLayout();
        TCSettings.SuspendLayout();
        TPAutoSanad.SuspendLayout();
        Panel12.SuspendLayout();
        groupBox31.SuspendLayout();
        GroupBox25.SuspendLayout();
        GroupBox20.SuspendLayout();
        GroupBox24.SuspendLayout();
        GroupBox12.SuspendLayout();
        GroupBox19.SuspendLayout();
        groupBox30.SuspendLayout();
        TPAutoDescription.SuspendLayout();
        Panel13.SuspendLayout();
        GroupBox23.SuspendLayout();
        GroupBox22.SuspendLayout();
        GroupBox21.SuspendLayout();
        TPSell3.SuspendLayout();
        groupBox42.SuspendLayout();
        groupBox36.SuspendLayout();
        groupBox35.SuspendLayout();
        groupBox33.SuspendLayout();
        panel18.SuspendLayout();
        panel17.SuspendLayout();
        groupBox32.SuspendLayout();
        TP_CRM.SuspendLayout();
        tabPage1.SuspendLayout();
        ((ISupportInitialize)currencyBindingSource).BeginInit();
        tabPage3.SuspendLayout();
        grpTax13.SuspendLayout();
        ((ISupportInitialize)TaxBillTypeBindingSource).BeginInit();
        grpTax1.SuspendLayout();
        grpTax2.SuspendLayout();
        tabPage2.SuspendLayout();
        tabPage4.SuspendLayout();
        panel28.SuspendLayout();
        SuspendLayout();
        //
        // ToolTip1
        // 
        this.ToolTip1.AutoPopDelay = 20000;
        this.ToolTip1.BackColor = System.Drawing.Color.FromArgb(255, 255, 128);
        this.ToolTip1.ForeColor = System.Drawing.Color.DarkBlue;
        this.ToolTip1.InitialDelay = 10000;
        this.ToolTip1.IsBalloon = true;
        this.ToolTip1.ReshowDelay = 100;
        // 
        // BTNRemoveMotafaregheCustomer
        // 
        this.BTNRemoveMotafaregheCustomer.BackgroundImageLayout = ImageLayout.Zoom;
        this.BTNRemoveMotafaregheCustomer.Image = (System.Drawing.Image)AccountingUi.Properties.Resources.Delete_;
        this.BTNRemoveMotafaregheCustomer.Location = new System.Drawing.Point(781, 416);
        this.BTNRemoveMotafaregheCustomer.Name = "BTNRemoveMotafaregheCustomer";
        this.BTNRemoveMotafaregheCustomer.Size = new System.Drawing.Size(47, 49);
        this.BTNRemoveMotafaregheCustomer.TabIndex = 47;
        this.ToolTip1.SetToolTip(this.BTNRemoveMotafaregheCustomer, "حذف یک مورد از لیست استثنا ها");
        this.BTNRemoveMotafaregheCustomer.UseVisualStyleBackColor = true;
        this.BTNRemoveMotafaregheCustomer.Click += new EventHandler(this.BTNRemoveMotafaregheCustomer_Click);
        // 
        // BTNAddMotafaregheCustomer
        // 
        this.BTNAddMotafaregheCustomer.BackgroundImageLayout = ImageLayout.Zoom;
        this.BTNAddMotafaregheCustomer.Image = (System.Drawing.Image)AccountingUi.Properties.Resources.Add_;
        this.BTNAddMotafaregheCustomer.Location = new System.Drawing.Point(782, 361);
        this.BTNAddMotafaregheCustomer.Name = "BTNAddMotafaregheCustomer";
        this.BTNAddMotafaregheCustomer.Size = new System.Drawing.Size(47, 49);
        this.BTNAddMotafaregheCustomer.TabIndex = 48;
        this.ToolTip1.SetToolTip(this.BTNAddMotafaregheCustomer, "افزودن مورد جدید به لیست استثنا ها");
        this.BTNAddMotafaregheCustomer.UseVisualStyleBackColor = true;
        this.BTNAddMotafaregheCustomer.Click += new EventHandler(this.BTNAddMotafaregheCustomer_Click);
        // 
        // DGCustomerMotafareghe
        // 
        this.DGCustomerMotafareghe.AllowUserToAddRows = false;
        this.DGCustomerMotafareghe.AllowUserToDeleteRows = false;
        this.DGCustomerMotafareghe.AllowUserToResizeColumns = false;
        this.DGCustomerMotafareghe.AllowUserToResizeRows = false;
        this.DGCustomerMotafareghe.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.DGCustomerMotafareghe.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.DGCustomerMotafareghe.Columns.AddRange(new DataGridViewColumn[] { this.DGMotafaregheName, this.DGMotafaregheID });
        this.DGCustomerMotafareghe.Location = new System.Drawing.Point(26, 354);
        this.DGCustomerMotafareghe.Name = "DGCustomerMotafareghe";
        this.DGCustomerMotafareghe.ReadOnly = true;
        this.DGCustomerMotafareghe.RowHeadersVisible = false;
        this.DGCustomerMotafareghe.Size = new System.Drawing.Size(754, 114);
        this.DGCustomerMotafareghe.TabIndex = 46;
        this.ToolTip1.SetToolTip(this.DGCustomerMotafareghe, resources.GetString("DGCustomerMotafareghe.ToolTip"));
        // 
        // DGMotafaregheName
        // 
        this.DGMotafaregheName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        this.DGMotafaregheName.HeaderText = "نام کامل شخص";
        this.DGMotafaregheName.Name = "DGMotafaregheName";
        this.DGMotafaregheName.ReadOnly = true;
        // 
        // DGMotafaregheID
        // 
        this.DGMotafaregheID.HeaderText = "Column1";
        this.DGMotafaregheID.Name = "DGMotafaregheID";
        this.DGMotafaregheID.ReadOnly = true;
        this.DGMotafaregheID.Visible = false;
        // 
        // SegestSellPrice
        // 
        this.SegestSellPrice.AutoSize = true;
        this.SegestSellPrice.Location = new System.Drawing.Point(508, 49);
        this.SegestSellPrice.Name = "SegestSellPrice";
        this.SegestSellPrice.Size = new System.Drawing.Size(323, 17);
        this.SegestSellPrice.TabIndex = 10;
        this.SegestSellPrice.Text = "پیشنهاد قیمت پیش فرض با توجه به میانگین فروش سه ماهه اخیر";
        this.SegestSellPrice.UseVisualStyleBackColor = true;
        this.SegestSellPrice.CheckedChanged += new EventHandler(this.SegestSellPrice_CheckedChanged);
        // 
        // CheckBox1
        // 
        this.CheckBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CheckBox1.Location = new System.Drawing.Point(610, 19);
        this.CheckBox1.Name = "CheckBox1";
        this.CheckBox1.Size = new System.Drawing.Size(219, 21);
        this.CheckBox1.TabIndex = 0;
        this.CheckBox1.Text = "کسر ریال اتوماتیک پس از ثبت فاکتور فروش";
        this.CheckBox1.UseVisualStyleBackColor = true;
        // 
        // CheckBox2
        // 
        this.CheckBox2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CheckBox2.Location = new System.Drawing.Point(306, 316);
        this.CheckBox2.Name = "CheckBox2";
        this.CheckBox2.Size = new System.Drawing.Size(523, 21);
        this.CheckBox2.TabIndex = 1018;
        this.CheckBox2.Text = "نمایش ستون جمع با احتساب هزینه ها در لیست فاکتور های خرید";
        this.CheckBox2.UseVisualStyleBackColor = true;
        // 
        // CheckBox3
        // 
        this.CheckBox3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CheckBox3.Location = new System.Drawing.Point(469, 262);
        this.CheckBox3.Name = "CheckBox3";
        this.CheckBox3.Size = new System.Drawing.Size(360, 21);
        this.CheckBox3.TabIndex = 1016;
        this.CheckBox3.Text = "کلید ذخیره نقدی در فاکتور فروش فروشگاهی فرم تسویه را باز کند";
        this.CheckBox3.UseVisualStyleBackColor = true;
        // 
        // CheckBox4
        // 
        this.CheckBox4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CheckBox4.Location = new System.Drawing.Point(306, 344);
        this.CheckBox4.Name = "CheckBox4";
        this.CheckBox4.Size = new System.Drawing.Size(523, 21);
        this.CheckBox4.TabIndex = 1015;
        this.CheckBox4.Text = "نمایش فرم دریافت شماره پیگیری پس از ذخیره نقدی فاکتور فروش از طریق کارتخوان";
        this.CheckBox4.UseVisualStyleBackColor = true;
        // 
        // CheckBox5
        // 
        this.CheckBox5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CheckBox5.Location = new System.Drawing.Point(306, 77);
        this.CheckBox5.Name = "CheckBox5";
        this.CheckBox5.Size = new System.Drawing.Size(523, 21);
        this.CheckBox5.TabIndex = 1014;
        this.CheckBox5.Text = "نمایش صفحه لیست بازاریاب ها در حین صدور فاکتور فروش و برگشت از فروش";
        this.CheckBox5.UseVisualStyleBackColor = true;
        // 
        // CheckBox6
        // 
        this.CheckBox6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CheckBox6.Location = new System.Drawing.Point(517, 289);
        this.CheckBox6.Name = "CheckBox6";
        this.CheckBox6.Size = new System.Drawing.Size(312, 21);
        this.CheckBox6.TabIndex = 1013;
        this.CheckBox6.Text = "امکان تایپ مستقیم در جدول در حین صدور فاکتورها فراهم گردد\r\n";
        this.CheckBox6.UseVisualStyleBackColor = true;
        // 
        // CheckBox7
        // 
        this.CheckBox7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CheckBox7.Location = new System.Drawing.Point(541, 235);
        this.CheckBox7.Name = "CheckBox7";
        this.CheckBox7.Size = new System.Drawing.Size(288, 21);
        this.CheckBox7.TabIndex = 1012;
        this.CheckBox7.Text = "فاکتور فروش پیش فرض بصورت فروشگاهی باز شود";
        this.CheckBox7.UseVisualStyleBackColor = true;
        // 
        // CheckBox8
        // 
        this.CheckBox8.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CheckBox8.Location = new System.Drawing.Point(654, 155);
        this.CheckBox8.Name = "CheckBox8";
        this.CheckBox8.Size = new System.Drawing.Size(175, 21);
        this.CheckBox8.TabIndex = 1011;
        this.CheckBox8.Text = "شخص پیش فرض ، متفرقه باشد";
        this.CheckBox8.UseVisualStyleBackColor = true;
        // 
        // CheckBox9
        // 
        this.CheckBox9.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CheckBox9.Location = new System.Drawing.Point(587, 129);
        this.CheckBox9.Name = "CheckBox9";
        this.CheckBox9.Size = new System.Drawing.Size(242, 21);
        this.CheckBox9.TabIndex = 1010;
        this.CheckBox9.Text = "صدور فاکتور فروش با استفاده از کد طرف حساب";
        this.CheckBox9.UseVisualStyleBackColor = true;
        // 
        // Panel8
        // 
        this.Panel8.Controls.Add(this.Button8);
        this.Panel8.Controls.Add(this.Label156);
        this.Panel8.Controls.Add(this.Label157);
        this.Panel8.Controls.Add(this.Label158);
        this.Panel8.Controls.Add(this.Label159);
        this.Panel8.Controls.Add(this.TextBox1);
        this.Panel8.Controls.Add(this.Label160);
        this.Panel8.Location = new System.Drawing.Point(9, 390);
        this.Panel8.Name = "Panel8";
        this.Panel8.Size = new System.Drawing.Size(834, 35);
        this.Panel8.TabIndex = 2;
        // 
        // Button8
        // 
        this.Button8.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Button8.Location = new System.Drawing.Point(391, 8);
        this.Button8.Name = "Button8";
        this.Button8.Size = new System.Drawing.Size(31, 23);
        this.Button8.TabIndex = 6;
        this.Button8.Text = "...";
        this.Button8.UseVisualStyleBackColor = true;
        // 
        // Label156
        // 
        this.Label156.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label156.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((byte)178));
        this.Label156.ForeColor = System.Drawing.Color.Blue;
        this.Label156.Location = new System.Drawing.Point(55, 11);
        this.Label156.Name = "Label156";
        this.Label156.Size = new System.Drawing.Size(256, 20);
        this.Label156.TabIndex = 5;
        this.Label156.Text = "--";
        this.Label156.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // Label157
        // 
        this.Label157.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label157.Location = new System.Drawing.Point(317, 11);
        this.Label157.Name = "Label157";
        this.Label157.Size = new System.Drawing.Size(68, 20);
        this.Label157.TabIndex = 4;
        this.Label157.Text = "نام حساب :";
        this.Label157.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // Label158
        // 
        this.Label158.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label158.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((byte)178));
        this.Label158.ForeColor = System.Drawing.Color.Blue;
        this.Label158.Location = new System.Drawing.Point(428, 9);
        this.Label158.Name = "Label158";
        this.Label158.Size = new System.Drawing.Size(164, 20);
        this.Label158.TabIndex = 3;
        this.Label158.Text = "--";
        this.Label158.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // Label159
        // 
        this.Label159.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label159.Location = new System.Drawing.Point(598, 9);
        this.Label159.Name = "Label159";
        this.Label159.Size = new System.Drawing.Size(68, 20);
        this.Label159.TabIndex = 2;
        this.Label159.Text = "کد حساب :";
        this.Label159.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // TextBox1
        // 
        this.TextBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.TextBox1.Location = new System.Drawing.Point(672, 8);
        this.TextBox1.Name = "TextBox1";
        this.TextBox1.Size = new System.Drawing.Size(64, 20);
        this.TextBox1.TabIndex = 1;
        // 
        // Label160
        // 
        this.Label160.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label160.Location = new System.Drawing.Point(736, 8);
        this.Label160.Name = "Label160";
        this.Label160.Size = new System.Drawing.Size(92, 20);
        this.Label160.TabIndex = 0;
        this.Label160.Text = "درصد مالیات :";
        this.Label160.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // CheckBox10
        // 
        this.CheckBox10.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CheckBox10.Location = new System.Drawing.Point(656, 371);
        this.CheckBox10.Name = "CheckBox10";
        this.CheckBox10.Size = new System.Drawing.Size(173, 21);
        this.CheckBox10.TabIndex = 1009;
        this.CheckBox10.Text = "مالیات بر ارزش افزوده فعال باشد";
        this.CheckBox10.UseVisualStyleBackColor = true;
        // 
        // CheckBox11
        // 
        this.CheckBox11.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CheckBox11.Location = new System.Drawing.Point(637, 208);
        this.CheckBox11.Name = "CheckBox11";
        this.CheckBox11.Size = new System.Drawing.Size(192, 21);
        this.CheckBox11.TabIndex = 1008;
        this.CheckBox11.Text = "صدور فاکتور جدید پس از ذخیره فاکتور";
        this.CheckBox11.UseVisualStyleBackColor = true;
        // 
        // Label161
        // 
        this.Label161.Location = new System.Drawing.Point(506, 156);
        this.Label161.Name = "Label161";
        this.Label161.Size = new System.Drawing.Size(138, 21);
        this.Label161.TabIndex = 1007;
        this.Label161.Text = "مقدار پیش فرض فروش کالا :";
        // 
        // NumericUpDown1
        // 
        this.NumericUpDown1.Location = new System.Drawing.Point(436, 154);
        this.NumericUpDown1.Name = "NumericUpDown1";
        this.NumericUpDown1.Size = new System.Drawing.Size(64, 20);
        this.NumericUpDown1.TabIndex = 1006;
        // 
        // CheckBox12
        // 
        this.CheckBox12.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CheckBox12.Location = new System.Drawing.Point(298, 181);
        this.CheckBox12.Name = "CheckBox12";
        this.CheckBox12.Size = new System.Drawing.Size(531, 21);
        this.CheckBox12.TabIndex = 3;
        this.CheckBox12.Text = "هشدار در صورتی که فی فروش زیر میانگین بهای تمام شده کالا باشد (خرید به احتساب تخفیفات و کرایه یا تولید)";
        this.CheckBox12.UseVisualStyleBackColor = true;
        // 
        // Button9
        // 
        this.Button9.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.Button9.Location = new System.Drawing.Point(6, 454);
        this.Button9.Name = "Button9";
        this.Button9.Size = new System.Drawing.Size(837, 29);
        this.Button9.TabIndex = 4;
        this.Button9.Text = "ذخیره";
        this.Button9.UseVisualStyleBackColor = true;
        // 
        // CheckBox13
        // 
        this.CheckBox13.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CheckBox13.Location = new System.Drawing.Point(306, 103);
        this.CheckBox13.Name = "CheckBox13";
        this.CheckBox13.Size = new System.Drawing.Size(523, 21);
        this.CheckBox13.TabIndex = 2;
        this.CheckBox13.Text = "هشدار در صورتی که فی فروش زیر آخرین بهای تمام شده کالا باشد (خرید به احتساب تخفیفات و کرایه یا تولید)";
        this.CheckBox13.UseVisualStyleBackColor = true;
        // 
        // Panel9
        // 
        this.Panel9.Controls.Add(this.Label162);
        this.Panel9.Controls.Add(this.CurrencyTextBox1);
        this.Panel9.Location = new System.Drawing.Point(393, 19);
        this.Panel9.Name = "Panel9";
        this.Panel9.Size = new System.Drawing.Size(200, 21);
        this.Panel9.TabIndex = 1;
        // 
        // Label162
        // 
        this.Label162.AutoSize = true;
        this.Label162.Location = new System.Drawing.Point(105, 4);
        this.Label162.Name = "Label162";
        this.Label162.Size = new System.Drawing.Size(98, 13);
        this.Label162.TabIndex = 0;
        this.Label162.Text = "حداکثر مبلغ تخفیف :";
        // 
        // CurrencyTextBox1
        // 
        this.CurrencyTextBox1.AllowEmpty = true;
        this.CurrencyTextBox1.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
        this.CurrencyTextBox1.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
        this.CurrencyTextBox1.BackcolorTooltip = System.Drawing.Color.Red;
        this.CurrencyTextBox1.CurrencyFormat = "";
        this.CurrencyTextBox1.ForeColorTooltip = System.Drawing.Color.Black;
        this.CurrencyTextBox1.GetColoresFromSettingDLL = true;
        this.CurrencyTextBox1.HandleKeydown = true;
        this.CurrencyTextBox1.Location = new System.Drawing.Point(0, 0);
        this.CurrencyTextBox1.MaxLength = 19;
        this.CurrencyTextBox1.Name = "CurrencyTextBox1";
        this.CurrencyTextBox1.SendShiftTabAfterDown = true;
        this.CurrencyTextBox1.SendShiftTabAfterEnter = true;
        this.CurrencyTextBox1.SendTabAfterEnter = true;
        this.CurrencyTextBox1.SendTabAfterUP = true;
        this.CurrencyTextBox1.ShowHorofi = CurrencyTextBox.TextBoxFa.ENShowHorofi.NOshowHoroof;
        this.CurrencyTextBox1.ShowToolTipText = true;
        this.CurrencyTextBox1.Size = new System.Drawing.Size(100, 20);
        this.CurrencyTextBox1.TabIndex = 1;
        this.CurrencyTextBox1.Text = "0";
        this.CurrencyTextBox1.ToolTipFont = new System.Drawing.Font("Microsoft Sans Serif", 15f, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((byte)178));
        this.CurrencyTextBox1.ToolTipPostFix = "";
        this.CurrencyTextBox1.TootTipDelay = 1000;
        this.CurrencyTextBox1.Value = 0m;
        // 
        // OFD1
        // 
        this.OFD1.FileName = "OpenFileDialog1";
        // 
        // TPSell_
        // 
        this.TPSell_.Controls.Add(this.cmbOrderBarcodeDetect);
        this.TPSell_.Controls.Add(this.label399);
        this.TPSell_.Controls.Add(this.label394);
        this.TPSell_.Controls.Add(this.txtStartIndex);
        this.TPSell_.Controls.Add(this.btnRemoveTime);
        this.TPSell_.Controls.Add(this.btnInsertTime);
        this.TPSell_.Controls.Add(this.lstResetTimeList);
        this.TPSell_.Controls.Add(this.chbInvoideOrder_IntroductionMethod);
        this.TPSell_.Controls.Add(this.ChkAlbaghi);
        this.TPSell_.Controls.Add(this.CMSell_Resturan_ReceptionNaghdForm);
        this.TPSell_.Controls.Add(this.Panel10);
        this.TPSell_.Controls.Add(this.CBFactorForoshgahiSearchCust);
        this.TPSell_.Controls.Add(this.CBFactorFotroshgahiShowKala);
        this.TPSell_.Controls.Add(this.CMSell_Resturant_Tajmi);
        this.TPSell_.Controls.Add(this.Restaurant_Enable);
        this.TPSell_.Controls.Add(this.Restaurant_GroupBox);
        this.TPSell_.Controls.Add(this.BTNSell_);
        this.TPSell_.Controls.Add(this.CHB_ShowMaliat_Sell_);
        this.TPSell_.Controls.Add(this.CMBSellType);
        this.TPSell_.Controls.Add(this.Label177);
        this.TPSell_.Controls.Add(this.CMDefSell_Resturan);
        this.TPSell_.Location = new System.Drawing.Point(4, 58);
        this.TPSell_.Name = "TPSell_";
        this.TPSell_.Padding = new Padding(3);
        this.TPSell_.Size = new System.Drawing.Size(849, 489);
        this.TPSell_.TabIndex = 24;
        this.TPSell_.Text = "فاکتور فروش فروشگاهی";
        this.TPSell_.UseVisualStyleBackColor = true;
        // 
        // cmbOrderBarcodeDetect
        // 
        this.cmbOrderBarcodeDetect.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.cmbOrderBarcodeDetect.DataSource = this.OrderBarcodeBindingSource;
        this.cmbOrderBarcodeDetect.DisplayMember = "TypeForDisplay";
        this.cmbOrderBarcodeDetect.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cmbOrderBarcodeDetect.FormattingEnabled = true;
        this.cmbOrderBarcodeDetect.Location = new System.Drawing.Point(283, 390);
        this.cmbOrderBarcodeDetect.Name = "cmbOrderBarcodeDetect";
        this.cmbOrderBarcodeDetect.Size = new System.Drawing.Size(228, 21);
        this.cmbOrderBarcodeDetect.TabIndex = 1058;
        this.cmbOrderBarcodeDetect.ValueMember = "Type";
        // 
        // label399
        // 
        this.label399.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)178));
        this.label399.Location = new System.Drawing.Point(526, 390);
        this.label399.Name = "label399";
        this.label399.Size = new System.Drawing.Size(294, 19);
        this.label399.TabIndex = 1053;
        this.label399.Text = "عملیات مورد نظر درصورت خواندن بارکد فاکتور فروش:";
        this.label399.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // label394
        // 
        this.label394.Location = new System.Drawing.Point(165, 210);
        this.label394.Name = "label394";
        this.label394.Size = new System.Drawing.Size(95, 21);
        this.label394.TabIndex = 1052;
        this.label394.Text = "شماره فیش آغاز:";
        // 
        // txtStartIndex
        // 
        this.txtStartIndex.Location = new System.Drawing.Point(87, 208);
        this.txtStartIndex.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
        this.txtStartIndex.Name = "txtStartIndex";
        this.txtStartIndex.Size = new System.Drawing.Size(64, 21);
        this.txtStartIndex.TabIndex = 1051;
        // 
        // btnRemoveTime
        // 
        this.btnRemoveTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.btnRemoveTime.Location = new System.Drawing.Point(188, 181);
        this.btnRemoveTime.Name = "btnRemoveTime";
        this.btnRemoveTime.Size = new System.Drawing.Size(69, 26);
        this.btnRemoveTime.TabIndex = 6;
        this.btnRemoveTime.Text = "حذف";
        this.btnRemoveTime.UseVisualStyleBackColor = true;
        this.btnRemoveTime.Click += new EventHandler(this.btnRemoveTime_Click);
        // 
        // btnInsertTime
        // 
        this.btnInsertTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.btnInsertTime.Location = new System.Drawing.Point(188, 149);
        this.btnInsertTime.Name = "btnInsertTime";
        this.btnInsertTime.Size = new System.Drawing.Size(69, 26);
        this.btnInsertTime.TabIndex = 6;
        this.btnInsertTime.Text = "افزودن";
        this.btnInsertTime.UseVisualStyleBackColor = true;
        this.btnInsertTime.Click += new EventHandler(this.btnInsertTime_Click);
        // 
        // lstResetTimeList
        // 
        this.lstResetTimeList.FormattingEnabled = true;
        this.lstResetTimeList.Location = new System.Drawing.Point(266, 149);
        this.lstResetTimeList.Name = "lstResetTimeList";
        this.lstResetTimeList.Size = new System.Drawing.Size(120, 108);
        this.lstResetTimeList.TabIndex = 1050;
        // 
        // chbInvoideOrder_IntroductionMethod
        // 
        this.chbInvoideOrder_IntroductionMethod.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.chbInvoideOrder_IntroductionMethod.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)178));
        this.chbInvoideOrder_IntroductionMethod.Location = new System.Drawing.Point(456, 363);
        this.chbInvoideOrder_IntroductionMethod.Name = "chbInvoideOrder_IntroductionMethod";
        this.chbInvoideOrder_IntroductionMethod.Size = new System.Drawing.Size(381, 21);
        this.chbInvoideOrder_IntroductionMethod.TabIndex = 1049;
        this.chbInvoideOrder_IntroductionMethod.Text = "پیش از ثبت فاکتور، صفحه انتخاب نحوه آشنایی باز شود";
        this.chbInvoideOrder_IntroductionMethod.UseVisualStyleBackColor = true;
        // 
        // ChkAlbaghi
        // 
        this.ChkAlbaghi.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.ChkAlbaghi.Location = new System.Drawing.Point(529, 100);
        this.ChkAlbaghi.Name = "ChkAlbaghi";
        this.ChkAlbaghi.Size = new System.Drawing.Size(287, 21);
        this.ChkAlbaghi.TabIndex = 1048;
        this.ChkAlbaghi.Text = "الباقی وجه در فرم تسویه فاکتور فروشگاهی فعال باشد";
        this.ChkAlbaghi.UseVisualStyleBackColor = true;
        // 
        // CMSell_Resturan_ReceptionNaghdForm
        // 
        this.CMSell_Resturan_ReceptionNaghdForm.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CMSell_Resturan_ReceptionNaghdForm.Location = new System.Drawing.Point(478, 73);
        this.CMSell_Resturan_ReceptionNaghdForm.Name = "CMSell_Resturan_ReceptionNaghdForm";
        this.CMSell_Resturan_ReceptionNaghdForm.Size = new System.Drawing.Size(360, 21);
        this.CMSell_Resturan_ReceptionNaghdForm.TabIndex = 1035;
        this.CMSell_Resturan_ReceptionNaghdForm.Text = "کلید ذخیره نقدی در فاکتور فروش فروشگاهی فرم تسویه را باز کند";
        this.CMSell_Resturan_ReceptionNaghdForm.UseVisualStyleBackColor = true;
        this.CMSell_Resturan_ReceptionNaghdForm.CheckedChanged += new EventHandler(this.CMSell_Resturan_ReceptionNaghdForm_CheckedChanged);
        // 
        // Panel10
        // 
        this.Panel10.Controls.Add(this.BTNKeraye_Foroshgahi);
        this.Panel10.Controls.Add(this.LBLNameKeraye_Foroshgahi);
        this.Panel10.Controls.Add(this.Label100);
        this.Panel10.Controls.Add(this.LBLCodeKeraye_Foroshgahi);
        this.Panel10.Controls.Add(this.Label109);
        this.Panel10.Controls.Add(this.Label110);
        this.Panel10.Location = new System.Drawing.Point(87, 317);
        this.Panel10.Name = "Panel10";
        this.Panel10.Size = new System.Drawing.Size(759, 36);
        this.Panel10.TabIndex = 1045;
        // 
        // BTNKeraye_Foroshgahi
        // 
        this.BTNKeraye_Foroshgahi.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.BTNKeraye_Foroshgahi.Location = new System.Drawing.Point(279, 8);
        this.BTNKeraye_Foroshgahi.Name = "BTNKeraye_Foroshgahi";
        this.BTNKeraye_Foroshgahi.Size = new System.Drawing.Size(31, 23);
        this.BTNKeraye_Foroshgahi.TabIndex = 6;
        this.BTNKeraye_Foroshgahi.Text = "...";
        this.BTNKeraye_Foroshgahi.UseVisualStyleBackColor = true;
        this.BTNKeraye_Foroshgahi.Click += new EventHandler(this.BTNKeraye_Foroshgahi_Click);
        // 
        // LBLNameKeraye_Foroshgahi
        // 
        this.LBLNameKeraye_Foroshgahi.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.LBLNameKeraye_Foroshgahi.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((byte)178));
        this.LBLNameKeraye_Foroshgahi.ForeColor = System.Drawing.Color.Blue;
        this.LBLNameKeraye_Foroshgahi.Location = new System.Drawing.Point(18, 8);
        this.LBLNameKeraye_Foroshgahi.Name = "LBLNameKeraye_Foroshgahi";
        this.LBLNameKeraye_Foroshgahi.Size = new System.Drawing.Size(181, 20);
        this.LBLNameKeraye_Foroshgahi.TabIndex = 5;
        this.LBLNameKeraye_Foroshgahi.Text = "--";
        this.LBLNameKeraye_Foroshgahi.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // Label100
        // 
        this.Label100.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label100.Location = new System.Drawing.Point(205, 8);
        this.Label100.Name = "Label100";
        this.Label100.Size = new System.Drawing.Size(68, 20);
        this.Label100.TabIndex = 4;
        this.Label100.Text = "نام حساب :";
        this.Label100.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // LBLCodeKeraye_Foroshgahi
        // 
        this.LBLCodeKeraye_Foroshgahi.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.LBLCodeKeraye_Foroshgahi.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((byte)178));
        this.LBLCodeKeraye_Foroshgahi.ForeColor = System.Drawing.Color.Blue;
        this.LBLCodeKeraye_Foroshgahi.Location = new System.Drawing.Point(316, 8);
        this.LBLCodeKeraye_Foroshgahi.Name = "LBLCodeKeraye_Foroshgahi";
        this.LBLCodeKeraye_Foroshgahi.Size = new System.Drawing.Size(83, 20);
        this.LBLCodeKeraye_Foroshgahi.TabIndex = 3;
        this.LBLCodeKeraye_Foroshgahi.Text = "--";
        this.LBLCodeKeraye_Foroshgahi.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // Label109
        // 
        this.Label109.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label109.Location = new System.Drawing.Point(405, 8);
        this.Label109.Name = "Label109";
        this.Label109.Size = new System.Drawing.Size(68, 20);
        this.Label109.TabIndex = 2;
        this.Label109.Text = "کد حساب :";
        this.Label109.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // Label110
        // 
        this.Label110.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label110.Location = new System.Drawing.Point(479, 8);
        this.Label110.Name = "Label110";
        this.Label110.Size = new System.Drawing.Size(274, 20);
        this.Label110.TabIndex = 0;
        this.Label110.Text = "طرف حساب بستانکار کرایه یا هزینه در فاکتور فروشگاهی :";
        this.Label110.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // CBFactorForoshgahiSearchCust
        // 
        this.CBFactorForoshgahiSearchCust.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CBFactorForoshgahiSearchCust.Location = new System.Drawing.Point(27, 290);
        this.CBFactorForoshgahiSearchCust.Name = "CBFactorForoshgahiSearchCust";
        this.CBFactorForoshgahiSearchCust.Size = new System.Drawing.Size(811, 21);
        this.CBFactorForoshgahiSearchCust.TabIndex = 1044;
        this.CBFactorForoshgahiSearchCust.Text = "در فاکتور فروش فروشگاهی ، درصورتیکه که کد جستجو شده متناظر با کد شخص بود طرف حساب فاکتور به نام شخص جدید تغییر کند";
        this.CBFactorForoshgahiSearchCust.UseVisualStyleBackColor = true;
        // 
        // CBFactorFotroshgahiShowKala
        // 
        this.CBFactorFotroshgahiShowKala.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.CBFactorFotroshgahiShowKala.Location = new System.Drawing.Point(27, 263);
        this.CBFactorFotroshgahiShowKala.Name = "CBFactorFotroshgahiShowKala";
        this.CBFactorFotroshgahiShowKala.Size = new System.Drawing.Size(811, 21);
        this.CBFactorFotroshgahiShowKala.TabIndex = 1043;
    }
}
