using System.Collections.Generic;
using System.Windows.Forms;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Setting
{
	public partial class FrmSettings : FormCustom.AccountingBaseForm
	{
		private TextBox _lastSmsTemplateFocusedTextControl;
		private int AutoDescriptionTextType;
		private byte[] imgLogo;
		private List<string> UrlList;
		private AccountingUi.Setting.Assistance.ServiceManagement.ScaleServiceManager _scaleManager;
		private ClientHub.AccountingHubs.PayamakClientHubInstances _payamakInstance;
		private string _taxPublicKey;
		private string _taxPrivateKey;
		private EntityCache.Business.Accounting.CashierBusiness _currentCashier;

		private System.ComponentModel.IContainer components;

		internal System.Windows.Forms.FontDialog FontDialog1;

		internal System.Windows.Forms.TabControl TCSettings;

		internal System.Windows.Forms.TabPage TPFont;

		internal System.Windows.Forms.GroupBox GroupBox1;

		internal System.Windows.Forms.GroupBox GroupBox2;

		internal System.Windows.Forms.Label LBLFontItalic;

		internal System.Windows.Forms.Label Label8;

		internal System.Windows.Forms.Label LBLFontBold;

		internal System.Windows.Forms.Label Label6;

		internal System.Windows.Forms.Label LBLFontSize;

		internal System.Windows.Forms.Label Label4;

		internal System.Windows.Forms.Label LBLFontName;

		internal System.Windows.Forms.Label Label1;

		internal System.Windows.Forms.Label LBLPreviwe;

		internal System.Windows.Forms.TabPage TPProducts;

		internal System.Windows.Forms.GroupBox GroupBox3;

		internal System.Windows.Forms.GroupBox GroupBox5;

		internal System.Windows.Forms.CheckBox CBProductBuy3;

		internal System.Windows.Forms.CheckBox CBProductBuy2;

		internal System.Windows.Forms.CheckBox CBProductBuy1;

		internal System.Windows.Forms.TextBox TXTBuy3;

		internal System.Windows.Forms.Label Label13;

		internal System.Windows.Forms.TextBox TXTBuy2;

		internal System.Windows.Forms.Label Label14;

		internal System.Windows.Forms.TextBox TXTBuy1;

		internal System.Windows.Forms.Label Label15;

		internal System.Windows.Forms.GroupBox GroupBox4;

		internal System.Windows.Forms.CheckBox CBProduct8;

		internal System.Windows.Forms.CheckBox CBProduct7;

		internal System.Windows.Forms.CheckBox CBProduct6;

		internal System.Windows.Forms.CheckBox CBProduct5;

		internal System.Windows.Forms.CheckBox CBProduct4;

		internal System.Windows.Forms.CheckBox CBProduct3;

		internal System.Windows.Forms.CheckBox CBProduct2;

		internal System.Windows.Forms.CheckBox CBProduct1;

		internal System.Windows.Forms.TextBox TXTSell8;

		internal System.Windows.Forms.Label Label12;

		internal System.Windows.Forms.TextBox TXTSell7;

		internal System.Windows.Forms.Label Label11;

		internal System.Windows.Forms.TextBox TXTSell6;

		internal System.Windows.Forms.Label Label10;

		internal System.Windows.Forms.TextBox TXTSell5;

		internal System.Windows.Forms.Label Label9;

		internal System.Windows.Forms.TextBox TXTSell4;

		internal System.Windows.Forms.Label Label7;

		internal System.Windows.Forms.TextBox TXTSell3;

		internal System.Windows.Forms.Label Label3;

		internal System.Windows.Forms.TextBox TXTSell2;

		internal System.Windows.Forms.Label Label5;

		internal System.Windows.Forms.TextBox TXTSell1;

		internal System.Windows.Forms.Label Label2;

		internal System.Windows.Forms.TabPage TPSell1;

		internal System.Windows.Forms.CheckBox ShowKholaseGardeshCustomerAvgSell3Month;

		internal System.Windows.Forms.CheckBox ShowKholaseGardeshCustomerSumOfSell;

		internal System.Windows.Forms.CheckBox ShowKholaseGardeshCustomer;

		internal TextBoxFa Sell7MaxSegest;

		internal System.Windows.Forms.Label Label32;

		internal System.Windows.Forms.Label Label33;

		internal TextBoxFa Sell7MinSegest;

		internal TextBoxFa Sell8MaxSegest;

		internal System.Windows.Forms.Label Label28;

		internal System.Windows.Forms.Label Label29;

		internal TextBoxFa Sell8MinSegest;

		internal TextBoxFa Sell6MaxSegest;

		internal System.Windows.Forms.Label Label30;

		internal System.Windows.Forms.Label Label31;

		internal TextBoxFa Sell6MinSegest;

		internal TextBoxFa Sell4MaxSegest;

		internal System.Windows.Forms.Label Label26;

		internal System.Windows.Forms.Label Label27;

		internal TextBoxFa Sell4MinSegest;

		internal TextBoxFa Sell2MaxSegest;

		internal System.Windows.Forms.Label Label24;

		internal System.Windows.Forms.Label Label25;

		internal TextBoxFa Sell2MinSegest;

		internal TextBoxFa Sell5MaxSegest;

		internal System.Windows.Forms.Label Label22;

		internal System.Windows.Forms.Label Label23;

		internal TextBoxFa Sell5MinSegest;

		internal TextBoxFa Sell3MaxSegest;

		internal System.Windows.Forms.Label Label20;

		internal System.Windows.Forms.Label Label21;

		internal TextBoxFa Sell3MinSegest;

		internal TextBoxFa Sell1MaxSegest;

		internal System.Windows.Forms.Label Label19;

		internal System.Windows.Forms.Label Label18;

		internal TextBoxFa Sell1MinSegest;

		internal System.Windows.Forms.CheckBox SegestSellPrice;

		internal System.Windows.Forms.CheckBox ShowKholaseGardeshCustomerDateAndLastSell;

		internal System.Windows.Forms.TabPage TPMalyYear;

		internal System.Windows.Forms.GroupBox GroupBox6;

		internal System.Windows.Forms.TextBox CompanyInfo;

		internal System.Windows.Forms.Label Label41;

		internal System.Windows.Forms.TextBox CompanyAddress;

		internal System.Windows.Forms.Label Label40;

		internal System.Windows.Forms.TextBox CompanyFax;

		internal System.Windows.Forms.Label Label39;

		internal System.Windows.Forms.TextBox CompanyTel;

		internal System.Windows.Forms.Label Text2;

		internal System.Windows.Forms.TextBox CompanyTitle;

		internal System.Windows.Forms.Label Label37;

		internal System.Windows.Forms.Label Label42;

		internal System.Windows.Forms.Button BTNFactorSave;

		internal System.Windows.Forms.GroupBox GroupBox7;

		internal System.Windows.Forms.Panel PSegestSellPrice;

		internal System.Windows.Forms.ToolTip ToolTip1;

		internal System.Windows.Forms.GroupBox GroupBox8;

		internal System.Windows.Forms.Panel PShowKholaseGardeshCustomer;

		internal System.Windows.Forms.Label Label38;

		internal System.Windows.Forms.TabPage TPCustomers;

		internal System.Windows.Forms.GroupBox GroupBox9;

		internal System.Windows.Forms.Label Label46;

		internal System.Windows.Forms.Label Label47;
		internal System.Windows.Forms.DataGridView DGCustomerMotafareghe;

		internal System.Windows.Forms.Button BTNAddMotafaregheCustomer;

		internal System.Windows.Forms.Button BTNRemoveMotafaregheCustomer;

		internal System.Windows.Forms.TabPage TPPrint;

		internal System.Windows.Forms.Label Label49;

		internal System.Windows.Forms.RadioButton TPPrintRB8cm;

		internal System.Windows.Forms.RadioButton TPPrintRBA4;

		internal System.Windows.Forms.CheckBox TPPrintAskWouldYouLikeToPrint;

		internal System.Windows.Forms.CheckBox TPPrintDesign;

		internal System.Windows.Forms.NumericUpDown TPPrintReceptionCountPrint;

		internal System.Windows.Forms.NumericUpDown TPPrintOrderSellCountPrint;

		internal System.Windows.Forms.Label Label51;

		internal System.Windows.Forms.Label Label50;
		internal System.Windows.Forms.Label Label55;
		internal System.Windows.Forms.Label Label56;
		internal System.Windows.Forms.Label Label53;
		internal System.Windows.Forms.Label Label54;
		internal System.Windows.Forms.Label Label52;
		internal System.Windows.Forms.CheckBox TPPrintShowPreview;

		internal System.Windows.Forms.RadioButton TPPrintRBFRMPrintForMotefareghe;

		internal System.Windows.Forms.RadioButton TPPrintRBFRMPrintForAll;

		internal System.Windows.Forms.Panel Panel1;

		internal System.Windows.Forms.RadioButton TPPrintRBA5;

		internal System.Windows.Forms.TabPage TPBackup;

		internal System.Windows.Forms.Panel PNLAutoBackup;

		internal System.Windows.Forms.Label Label58;
		internal System.Windows.Forms.Label Label59;

		internal System.Windows.Forms.CheckBox CHEnableAutoBackup;
		internal System.Windows.Forms.Label Label57;
		internal System.Windows.Forms.Label Label48;

		internal System.Windows.Forms.NumericUpDown TPBackup_BackupTimeBetween;

		internal System.Windows.Forms.Button BackupBTNFindPath;

		internal System.Windows.Forms.LinkLabel TPBackup_DefaultPath;
		internal System.Windows.Forms.Label Label60;

		internal System.Windows.Forms.TabPage TPBarcode;

		internal System.Windows.Forms.Button Button4;

		internal System.Windows.Forms.Label Label61;

		internal System.Windows.Forms.TabPage TPProductsTech;

		internal System.Windows.Forms.TextBox ProductsTech8;

		internal System.Windows.Forms.Label Label66;

		internal System.Windows.Forms.TextBox ProductsTech7;

		internal System.Windows.Forms.Label Label67;

		internal System.Windows.Forms.TextBox ProductsTech6;

		internal System.Windows.Forms.Label Label68;

		internal System.Windows.Forms.TextBox ProductsTech5;

		internal System.Windows.Forms.Label Label69;

		internal System.Windows.Forms.TextBox ProductsTech4;

		internal System.Windows.Forms.Label Label65;

		internal System.Windows.Forms.TextBox ProductsTech3;

		internal System.Windows.Forms.Label Label64;

		internal System.Windows.Forms.TextBox ProductsTech2;

		internal System.Windows.Forms.Label Label63;

		internal System.Windows.Forms.TextBox ProductsTech1;

		internal System.Windows.Forms.Label Label62;
		internal System.Windows.Forms.Label Label71;

		internal System.Windows.Forms.Button BTNProductsTech;
		private System.Windows.Forms.Label Label729;

		internal System.Windows.Forms.Label Label43;

		internal System.Windows.Forms.TabPage TPCheckPrint;

		internal System.Windows.Forms.Label Label70;
		internal System.Windows.Forms.Label Label72;

		internal System.Windows.Forms.Panel Panel2;

		internal System.Windows.Forms.RadioButton RBCheckPrintDynamicDarVajh;

		internal System.Windows.Forms.RadioButton RBCheckPrintStaticDarvajh;

		internal System.Windows.Forms.TextBox TXTCheckPrintDarVajh;

		internal System.Windows.Forms.CheckBox CHEnableAutoBackupAllPartions;
		internal System.Windows.Forms.Label Label74;
		internal System.Windows.Forms.Label Label73;

		internal System.Windows.Forms.TabPage TCCheckBediheTalab;

		internal System.Windows.Forms.Panel PNLCheckBediheTalab;
		internal System.Windows.Forms.Label Label76;
		internal System.Windows.Forms.Label Label77;

		internal System.Windows.Forms.NumericUpDown CheckBedehiTalabCount;

		internal System.Windows.Forms.CheckBox CheckBediheTalabShow;
		internal System.Windows.Forms.CheckBox PicEnable;
		internal System.Windows.Forms.CheckBox ShowKholaseGardeshCustomerExceptionMotafareghe;

		internal System.Windows.Forms.CheckBox CBCheckBedehiTalabStartEnable;

		internal System.Windows.Forms.Panel PNL_BarcodeEnableNew;

		internal System.Windows.Forms.TabPage TPSell2;

		internal System.Windows.Forms.Button BTNSaveSell2;

		internal System.Windows.Forms.CheckBox CBCheckBedehiTalabDontDisplayIfEmpty;

		internal System.Windows.Forms.CheckBox ProductsFullScreen;

		internal System.Windows.Forms.Label طو;

		internal System.Windows.Forms.NumericUpDown ProductsMainW;

		internal System.Windows.Forms.NumericUpDown ProductsMainH;
		internal System.Windows.Forms.Label Label78;
		internal System.Windows.Forms.Panel PNLProductsFullScreen;

		internal System.Windows.Forms.CheckBox CustomersFullScreen;

		internal System.Windows.Forms.Panel PNLCustomersFullScreen;

		internal System.Windows.Forms.NumericUpDown CustomersMainH;

		internal System.Windows.Forms.Label Label79;

		internal System.Windows.Forms.Label Label80;

		internal System.Windows.Forms.NumericUpDown CustomersMainW;
		internal System.Windows.Forms.DataGridViewTextBoxColumn DGMotafaregheName;
		internal System.Windows.Forms.DataGridViewTextBoxColumn DGMotafaregheID;

		internal System.Windows.Forms.Label Label81;

		internal System.Windows.Forms.NumericUpDown Sell_OrderSellDefaultQT;

		internal System.Windows.Forms.TabPage TPKardex;

		internal System.Windows.Forms.CheckBox CMBNewFactorAfterSave;

		internal System.Windows.Forms.TabPage TPDigitalScal;

		internal System.Windows.Forms.CheckBox CB_Scal_Enable;

		internal System.Windows.Forms.TabPage TPPayamak;

		internal System.Windows.Forms.Button BTNSave_Payamak;
		internal System.Windows.Forms.TabPage TPSanad;
		internal System.Windows.Forms.Label Label90;
		internal System.Windows.Forms.TabPage TPResid;
		internal System.Windows.Forms.TextBox TXTResid_5;
		internal System.Windows.Forms.Label Label91;
		internal System.Windows.Forms.TextBox TXTResid_4;
		internal System.Windows.Forms.Label Label92;
		internal System.Windows.Forms.TextBox TXTResid_3;
		internal System.Windows.Forms.Label Label93;
		internal System.Windows.Forms.TextBox TXTResid_2;
		internal System.Windows.Forms.Label Label94;
		internal System.Windows.Forms.TextBox TXTResid_1;
		internal System.Windows.Forms.Label Label95;

		internal System.Windows.Forms.CheckBox SelectDefMotefareghe;

		internal System.Windows.Forms.CheckBox CBSellFactorByCode;

		internal System.Windows.Forms.Panel PNLPayamak_Sell;
		internal System.Windows.Forms.TabPage TPPayamakSarresid;

		internal System.Windows.Forms.GroupBox GroupBox10;
		internal System.Windows.Forms.TextBox TXTGhestSH_Payamak;

		internal System.Windows.Forms.TextBox TXTGhestM_Payamak;

		internal System.Windows.Forms.TextBox TXTCheckSH_Payamak;

		internal System.Windows.Forms.CheckBox CBGhestSH_Payamak;

		internal System.Windows.Forms.CheckBox CBCheckSH_Payamak;

		internal System.Windows.Forms.CheckBox CBGhestM_Payamak;

		internal System.Windows.Forms.Button BTNCheckSH_Bank;

		internal System.Windows.Forms.Button BTNCheckSH_NU;

		internal System.Windows.Forms.Button BTNCheckSH_Date;

		internal System.Windows.Forms.Button BTNCheckSH_Price;

		internal System.Windows.Forms.Button BTN_CheckSH_Girande;
		internal System.Windows.Forms.Button BTNNO_CheckM;
		internal System.Windows.Forms.Button BTNDate_CheckM;
		internal System.Windows.Forms.Button BTNPrice_CheckM;
		internal System.Windows.Forms.Button BTNCust_CheckM;
		internal System.Windows.Forms.CheckBox CBCheckM_Payamak;
		internal System.Windows.Forms.TextBox TXTCheckM_Payamak;
		internal System.Windows.Forms.Panel Panel4;
		internal System.Windows.Forms.Panel Panel5;
		internal System.Windows.Forms.Panel Panel6;
		internal System.Windows.Forms.Panel Panel7;
		internal System.Windows.Forms.Button BTNNO_GhestM;
		internal System.Windows.Forms.Button BTNDate_GhestM;
		internal System.Windows.Forms.Button BTNPrice_GhestM;
		internal System.Windows.Forms.Button BTNPardazande_GhestM;
		internal System.Windows.Forms.Button BTNNO_GhestSH;
		internal System.Windows.Forms.Button BTNDate_GhestSH;
		internal System.Windows.Forms.Button BTNPrice_GhestSH;
		internal System.Windows.Forms.Button BTNGirande_GhestSH;
		internal System.Windows.Forms.TabPage TPCustomers2;
		internal System.Windows.Forms.TextBox TXT_Customers_T9;
		internal System.Windows.Forms.Label Label108;
		internal System.Windows.Forms.TextBox TXT_Customers_T8;
		internal System.Windows.Forms.Label Label16;
		internal System.Windows.Forms.TextBox TXT_Customers_T7;
		internal System.Windows.Forms.Label Label17;
		internal System.Windows.Forms.TextBox TXT_Customers_T6;
		internal System.Windows.Forms.Label Label44;
		internal System.Windows.Forms.TextBox TXT_Customers_T5;
		internal System.Windows.Forms.Label Label103;
		internal System.Windows.Forms.TextBox TXT_Customers_T4;
		internal System.Windows.Forms.Label Label104;
		internal System.Windows.Forms.TextBox TXT_Customers_T3;
		internal System.Windows.Forms.Label Label105;
		internal System.Windows.Forms.TextBox TXT_Customers_T2;
		internal System.Windows.Forms.Label Label106;
		internal System.Windows.Forms.TextBox TXT_Customers_T1;
		internal System.Windows.Forms.Label Label107;
		internal System.Windows.Forms.Panel PNLPrintAskWouldYouLikeToPrint;

		internal System.Windows.Forms.CheckBox CHBPRD_Code;

		internal System.Windows.Forms.CheckBox CHB_Customers_T9;

		internal System.Windows.Forms.CheckBox CHB_Customers_T8;

		internal System.Windows.Forms.CheckBox CHB_Customers_T7;

		internal System.Windows.Forms.CheckBox CHB_Customers_T6;

		internal System.Windows.Forms.CheckBox CHB_Customers_T5;

		internal System.Windows.Forms.CheckBox CHB_Customers_T4;

		internal System.Windows.Forms.CheckBox CHB_Customers_T3;

		internal System.Windows.Forms.CheckBox CHB_Customers_T2;

		internal System.Windows.Forms.CheckBox CHB_Customers_T1;

		internal System.Windows.Forms.CheckBox CHKFactor_ShowBazaryab;

		internal System.Windows.Forms.CheckBox CMBBankNumber;

		internal System.Windows.Forms.TextBox TXTDiscount5;

		internal System.Windows.Forms.Label Label120;

		internal System.Windows.Forms.TextBox TXTDiscount4;

		internal System.Windows.Forms.Label Label113;

		internal System.Windows.Forms.TextBox TXTDiscount3;

		internal System.Windows.Forms.Label Label89;

		internal System.Windows.Forms.TextBox TXTDiscount2;

		internal System.Windows.Forms.Label Label86;

		internal System.Windows.Forms.Label Label85;

		internal System.Windows.Forms.TextBox TXTDiscount8;

		internal System.Windows.Forms.Label Label123;

		internal System.Windows.Forms.Label Label122;

		internal System.Windows.Forms.TextBox TXTDiscount6;

		internal System.Windows.Forms.Label Label121;

		internal System.Windows.Forms.CheckBox CMBBuyHazine;
		internal System.Windows.Forms.TabPage TPNPACC_Save;
		internal System.Windows.Forms.Label Label125;
		internal System.Windows.Forms.Panel PNLCBNPACCSen2Server;
		internal System.Windows.Forms.CheckBox CBNPACCEnable;
		internal System.Windows.Forms.Panel PNLNPACCEnable;
		internal System.Windows.Forms.Label Label131;
		internal System.Windows.Forms.TextBox TXTNPACCPassword;
		internal System.Windows.Forms.Label Label130;
		internal System.Windows.Forms.TextBox TXTNPACCUserName;

		internal System.Windows.Forms.Panel Panel3;

		internal System.Windows.Forms.Button BTNGN_Serial;

		internal System.Windows.Forms.Button BTNGN_Code;

		internal System.Windows.Forms.Button BTNGN_Date;

		internal System.Windows.Forms.Button BTNGN_Cust;

		internal System.Windows.Forms.TextBox TXTGN_Payamak;

		internal System.Windows.Forms.CheckBox CHBGN;

		internal System.Windows.Forms.Panel PNLVazni;
		internal System.Windows.Forms.Label Label45;
		internal System.Windows.Forms.Label Label132;
		internal System.Windows.Forms.Label Label138;
		internal System.Windows.Forms.Label Label137;
		internal System.Windows.Forms.Label Label136;
		internal System.Windows.Forms.Label Label135;
		internal System.Windows.Forms.Label Label134;
		internal System.Windows.Forms.Label Label133;
		internal System.Windows.Forms.Label Label139;
		internal System.Windows.Forms.GroupBox GroupBox14;
		internal System.Windows.Forms.Panel PNLBarcode1;
		internal System.Windows.Forms.Label Label143;
		internal System.Windows.Forms.Label Label142;
		internal System.Windows.Forms.Label Label141;
		internal System.Windows.Forms.Label Label140;
		internal System.Windows.Forms.CheckBox CHBarcode1;

		internal System.Windows.Forms.TextBox TXTContorl1;

		internal System.Windows.Forms.TextBox TXTVazn1;

		internal System.Windows.Forms.TextBox TXTFormat1;
		internal System.Windows.Forms.NumericUpDown TXTVahed1;
		internal System.Windows.Forms.Panel PNLBarcode2;
		internal System.Windows.Forms.NumericUpDown TXTVahed2;

		internal System.Windows.Forms.TextBox TXTContorol2;

		internal System.Windows.Forms.TextBox TXTVazn2;

		internal System.Windows.Forms.TextBox TXTFormat2;
		internal System.Windows.Forms.Label Label144;
		internal System.Windows.Forms.Label Label145;
		internal System.Windows.Forms.Label Label146;
		internal System.Windows.Forms.Label Label147;
		internal System.Windows.Forms.CheckBox CHBarcode2;
		internal System.Windows.Forms.Panel PNLBarcode3;
		internal System.Windows.Forms.NumericUpDown TXTVahed3;

		internal System.Windows.Forms.TextBox TXTContorl3;

		internal System.Windows.Forms.TextBox TXTVazn3;

		internal System.Windows.Forms.TextBox TXTFormat3;
		internal System.Windows.Forms.Label Label148;
		internal System.Windows.Forms.Label Label149;
		internal System.Windows.Forms.Label Label150;
		internal System.Windows.Forms.Label Label151;
		internal System.Windows.Forms.CheckBox CHBarcode3;
		internal System.Windows.Forms.Panel PNLBarcodeT1;

		internal System.Windows.Forms.TextBox TXTFormatT1;
		internal System.Windows.Forms.Label Label155;
		internal System.Windows.Forms.CheckBox CHBarcodeT1;
		internal System.Windows.Forms.TextBox TXTContorolT1;
		internal System.Windows.Forms.Label Label152;
		internal System.Windows.Forms.NumericUpDown TXTMablaghT1;
		internal System.Windows.Forms.Label Label153;
		internal System.Windows.Forms.CheckBox SegestSellPriceQT;
		internal System.Windows.Forms.CheckBox CHVagozar;
		internal System.Windows.Forms.CheckBox CheckBox1;
		internal System.Windows.Forms.CheckBox CheckBox2;
		internal System.Windows.Forms.CheckBox CheckBox3;
		internal System.Windows.Forms.CheckBox CheckBox4;
		internal System.Windows.Forms.CheckBox CheckBox5;
		internal System.Windows.Forms.CheckBox CheckBox6;
		internal System.Windows.Forms.CheckBox CheckBox7;
		internal System.Windows.Forms.CheckBox CheckBox8;
		internal System.Windows.Forms.CheckBox CheckBox9;
		internal System.Windows.Forms.Panel Panel8;
		internal System.Windows.Forms.Button Button8;
		internal System.Windows.Forms.Label Label156;
		internal System.Windows.Forms.Label Label157;
		internal System.Windows.Forms.Label Label158;
		internal System.Windows.Forms.Label Label159;
		internal System.Windows.Forms.TextBox TextBox1;
		internal System.Windows.Forms.Label Label160;
		internal System.Windows.Forms.CheckBox CheckBox10;
		internal System.Windows.Forms.CheckBox CheckBox11;
		internal System.Windows.Forms.Label Label161;
		internal System.Windows.Forms.NumericUpDown NumericUpDown1;
		internal System.Windows.Forms.CheckBox CheckBox12;
		internal System.Windows.Forms.Button Button9;
		internal System.Windows.Forms.CheckBox CheckBox13;
		internal System.Windows.Forms.Panel Panel9;
		internal System.Windows.Forms.Label Label162;
		internal TextBoxFa CurrencyTextBox1;
		internal System.Windows.Forms.CheckBox CHPrint_CheckAghsat;
		internal System.Windows.Forms.CheckBox CBTasviye;
		internal System.Windows.Forms.Panel PNLTasviye;
		internal System.Windows.Forms.Label Label168;
		internal System.Windows.Forms.NumericUpDown TXTTasviyeDay;
		internal System.Windows.Forms.Label Label164;
		internal System.Windows.Forms.Label Label165;
		internal System.Windows.Forms.NumericUpDown TXTTasviyeYad;

		internal System.Windows.Forms.GroupBox GroupBox15;

		internal System.Windows.Forms.GroupBox GroupBox16;
		internal System.Windows.Forms.TextBox TXTErtebati_T1;
		internal System.Windows.Forms.Label Label166;
		internal System.Windows.Forms.Label Label167;
		internal System.Windows.Forms.TextBox TXTErtebati_T2;
		internal System.Windows.Forms.Label Label169;
		internal System.Windows.Forms.TextBox TXTErtebati_T3;
		internal System.Windows.Forms.Label Label170;
		internal System.Windows.Forms.TextBox TXTErtebati_T4;
		internal System.Windows.Forms.Label Label171;
		internal System.Windows.Forms.TextBox TXTErtebati_T5;
		internal System.Windows.Forms.Label Label172;
		internal System.Windows.Forms.TextBox TXTErtebati_T6;
		internal System.Windows.Forms.TextBox TXTErtebati_T9;
		internal System.Windows.Forms.Label Label173;
		internal System.Windows.Forms.Label Label174;
		internal System.Windows.Forms.TextBox TXTErtebati_T7;
		internal System.Windows.Forms.TextBox TXTErtebati_T8;
		internal System.Windows.Forms.Label Label175;
		internal System.Windows.Forms.TextBox TXTErtebati_T10;
		internal System.Windows.Forms.Label Label176;
		internal System.Windows.Forms.CheckBox CBShowPic;

		internal System.Windows.Forms.GroupBox GroupBox17;
		internal System.Windows.Forms.CheckBox CHKFactorAddHazine;
		internal System.Windows.Forms.Panel PNLFactorAddHazine;
		internal System.Windows.Forms.Label Label163;
		internal TextBoxFa TXTFactorAddHazine;
		internal System.Windows.Forms.CheckBox CHKFactorKasreRial;
		internal System.Windows.Forms.Panel PNLFactorKasreRial;
		internal System.Windows.Forms.Label Label75;
		internal TextBoxFa TXTFactorKasreRial;
		internal System.Windows.Forms.Label Label179;
		internal System.Windows.Forms.Label Label178;
		internal System.Windows.Forms.Panel PNLBarcodeT3;
		internal System.Windows.Forms.NumericUpDown TXTMablaghT3;
		internal System.Windows.Forms.Label Label183;
		internal System.Windows.Forms.TextBox TXTContorolT3;
		internal System.Windows.Forms.Label Label184;
		internal System.Windows.Forms.TextBox TXTFormatT3;
		internal System.Windows.Forms.Label Label185;
		internal System.Windows.Forms.Panel PNLBarcodeT2;
		internal System.Windows.Forms.NumericUpDown TXTMablaghT2;
		internal System.Windows.Forms.Label Label180;
		internal System.Windows.Forms.TextBox TXTContorolT2;
		internal System.Windows.Forms.Label Label181;
		internal System.Windows.Forms.TextBox TXTFormatT2;
		internal System.Windows.Forms.Label Label182;
		internal System.Windows.Forms.CheckBox CHBarcodeT3;
		internal System.Windows.Forms.CheckBox CHBarcodeT2;
		internal System.Windows.Forms.CheckBox CHBAutoSell;
		internal System.Windows.Forms.TextBox CompanyZIP;
		internal System.Windows.Forms.Label Label186;
		internal System.Windows.Forms.TextBox CompanyMob;
		internal System.Windows.Forms.Label Label187;
		internal System.Windows.Forms.TextBox CompanyMeli;
		internal System.Windows.Forms.Label Label191;
		internal System.Windows.Forms.TextBox CompanySite;
		internal System.Windows.Forms.Label Label188;
		internal System.Windows.Forms.TextBox CompanyEmail;
		internal System.Windows.Forms.Label Label189;
		internal System.Windows.Forms.CheckBox CHChandVahedi;
		internal System.Windows.Forms.NumericUpDown NUD_NPACC_Gardesh;
		internal System.Windows.Forms.Label Label192;
		internal System.Windows.Forms.CheckBox CMBPRDJozee;
		internal System.Windows.Forms.TextBox TXTLatitude;
		internal System.Windows.Forms.Label Label194;
		internal System.Windows.Forms.TextBox TXTLongitude;
		internal System.Windows.Forms.Label Label190;
		internal System.Windows.Forms.GroupBox GroupBox18;
		internal System.Windows.Forms.Label Label200;
		internal System.Windows.Forms.Label Label199;
		internal System.Windows.Forms.Label Label198;
		internal System.Windows.Forms.Label Label197;
		internal System.Windows.Forms.NumericUpDown NDGroupHesab;
		internal System.Windows.Forms.NumericUpDown NDTafsil;
		internal System.Windows.Forms.NumericUpDown NDMoein;
		internal System.Windows.Forms.NumericUpDown NDKol;
		internal System.Windows.Forms.TabPage TPSell_;
		internal System.Windows.Forms.CheckBox CHB_ShowMaliat_Sell_;

		internal System.Windows.Forms.ComboBox CMBSellType;
		internal System.Windows.Forms.Label Label177;

		internal System.Windows.Forms.CheckBox CMSell_Resturan_ReceptionNaghdForm;

		internal System.Windows.Forms.CheckBox CMDefSell_Resturan;
		internal System.Windows.Forms.Button BTNSell_;
		internal System.Windows.Forms.CheckBox Restaurant_Enable;
		internal System.Windows.Forms.Panel Restaurant_GroupBox;
		internal System.Windows.Forms.TextBox Restaurant_Title3;
		internal System.Windows.Forms.Label Label201;
		internal System.Windows.Forms.TextBox Restaurant_Title2;
		internal System.Windows.Forms.TextBox Restaurant_Title1;
		internal System.Windows.Forms.Label Label202;
		internal System.Windows.Forms.Label Label203;

		internal System.Windows.Forms.CheckBox CMSell_Resturant_Tajmi;
		internal System.Windows.Forms.CheckBox CHAghsat_Round;
		internal System.Windows.Forms.TabPage TPLottery;
		internal System.Windows.Forms.Panel PNLLottery;
		internal System.Windows.Forms.Label Label210;
		internal System.Windows.Forms.Label Label211;
		internal System.Windows.Forms.Label Label212;
		internal System.Windows.Forms.Label Label213;
		internal System.Windows.Forms.CheckBox CHLoterry_Round;
		internal System.Windows.Forms.CheckBox CHLottery;
		internal TextBoxFa TXTLottery2;
		internal TextBoxFa TXTLottery1;
		internal System.Windows.Forms.Button BTNPayamakList;
		internal System.Windows.Forms.Button BTNPayamakDelete;
		internal System.Windows.Forms.TextBox TXTPayamak_Address;
		internal System.Windows.Forms.Label Label206;
		internal System.Windows.Forms.CheckBox CHAghsat_Sanad;
		internal System.Windows.Forms.CheckBox CHAghsat_Reception;
		internal System.Windows.Forms.CheckBox CBMoeinNotGroupTafsil;
		internal System.Windows.Forms.CheckBox CBFactorFotroshgahiShowKala;
		internal System.Windows.Forms.CheckBox T1Enable;
		internal System.Windows.Forms.CheckBox T4Enable;
		internal System.Windows.Forms.CheckBox T3Enable;
		internal System.Windows.Forms.CheckBox T2Enable;
		internal System.Windows.Forms.CheckBox T5Enable;
		internal System.Windows.Forms.CheckBox T8Enable;
		internal System.Windows.Forms.CheckBox T7Enable;
		internal System.Windows.Forms.CheckBox T6Enable;
		internal System.Windows.Forms.CheckBox TSShow;
		internal System.Windows.Forms.TextBox Serial_Caption;
		internal System.Windows.Forms.Label Label98;
		internal System.Windows.Forms.Panel PNL_ReceptionDefault;
		internal System.Windows.Forms.RadioButton RB_Reception_Havale;
		internal System.Windows.Forms.RadioButton RB_Reception_Check;
		internal System.Windows.Forms.RadioButton RB_Reception_Naghd;
		internal System.Windows.Forms.RadioButton RB_Reception_Enteghal;
		internal System.Windows.Forms.Label Label208;
		internal System.Windows.Forms.CheckBox CBProduct_Factor1;

		internal System.Windows.Forms.CheckBox CBProduct_Factor2;
		internal System.Windows.Forms.Label Label209;

		internal System.Windows.Forms.TextBox TXTPayamak_Lottery;
		internal System.Windows.Forms.Label Label88;
		internal System.Windows.Forms.TextBox TXTPayamak_Reception;

		internal System.Windows.Forms.CheckBox CBPayamak_ReceptionADD;

		internal System.Windows.Forms.CheckBox CBPayamak_ReceptionEdit;

		internal System.Windows.Forms.CheckBox CBPayamak_SendAfterSell_Insert;

		internal System.Windows.Forms.CheckBox CBPayamak_SendAfterSell_Update;

		internal System.Windows.Forms.TextBox TXTPayamak_SellMessage_M;

		internal System.Windows.Forms.GroupBox GroupBox13;

		internal System.Windows.Forms.TextBox TXTManage_Number;

		internal System.Windows.Forms.CheckBox CHPayamakManage;
		internal System.Windows.Forms.RadioButton RBSaat;
		internal System.Windows.Forms.NumericUpDown NUHDore;
		internal System.Windows.Forms.RadioButton RBDore;
		internal System.Windows.Forms.Label Label116;
		internal System.Windows.Forms.TextBox TXTMessage_Manage;
		internal System.Windows.Forms.NumericUpDown NUMSaat;
		internal System.Windows.Forms.Label Label115;
		internal System.Windows.Forms.NumericUpDown NUHSaat;
		internal System.Windows.Forms.Label Label118;
		internal System.Windows.Forms.Label Label117;
		internal System.Windows.Forms.CheckBox CBNewSerial;
		internal System.Windows.Forms.CheckBox CBFactorForoshgahiSearchCust;
		internal System.Windows.Forms.CheckBox CBCust_NextCode;
		internal System.Windows.Forms.Panel Panel10;
		internal System.Windows.Forms.Button BTNKeraye_Foroshgahi;
		internal System.Windows.Forms.Label LBLNameKeraye_Foroshgahi;
		internal System.Windows.Forms.Label Label100;
		internal System.Windows.Forms.Label LBLCodeKeraye_Foroshgahi;
		internal System.Windows.Forms.Label Label109;
		internal System.Windows.Forms.Label Label110;
		internal System.Windows.Forms.OpenFileDialog OFD1;
		internal System.Windows.Forms.Label Label82;
		internal System.Windows.Forms.Button BarcodeVoicePlay;
		internal System.Windows.Forms.TextBox BarcodeVoice_Text;
		internal System.Windows.Forms.Button BarcodeVoice_File;
		internal System.Windows.Forms.CheckBox BarcodeVoice;
		internal System.Windows.Forms.CheckBox BarcodeAlarmIfWithOutPrice;
		internal System.Windows.Forms.CheckBox BarcodeAlarmIfNotDefined;
		internal System.Windows.Forms.Panel Panel11;
		internal System.Windows.Forms.NumericUpDown TXTMablaghT_Sell;
		internal System.Windows.Forms.Label Label102;
		internal System.Windows.Forms.TextBox TXTContorolT_Sell;
		internal System.Windows.Forms.Label Label111;
		internal System.Windows.Forms.TextBox TXTFormatT_Sell;
		internal System.Windows.Forms.Label Label112;
		internal System.Windows.Forms.CheckBox CHBarcodeT_Sell;
		internal System.Windows.Forms.GroupBox GroupBox11;
		internal System.Windows.Forms.Label LabelX12;
		internal System.Windows.Forms.Label LBLDebitKosoratTafsil;
		internal System.Windows.Forms.Label LabelX2;
		internal System.Windows.Forms.Label LBLCreditKosoratTafsil;
		internal System.Windows.Forms.Label LabelX4;
		internal System.Windows.Forms.Label LBLDebitEzafatTafsil;
		internal System.Windows.Forms.Label LabelX6;
		internal System.Windows.Forms.Label LBLCreditEzafatTafsil;
		internal System.Windows.Forms.Button BTNCreditEzafatTafsil;
		internal System.Windows.Forms.Button BTNDebitEzafatTafsil;
		internal System.Windows.Forms.Button BTNCreditKosoratTafsil;
		internal System.Windows.Forms.Button BTNDebitKosoratTafsil;
		internal System.Windows.Forms.Label LBLCreditEzafat_CodeTafsil;
		internal System.Windows.Forms.Label LBLCreditKosorat_CodeTafsil;
		internal System.Windows.Forms.Label LBLDebitEzafat_CodeTafsil;
		internal System.Windows.Forms.Label LBLDebitKosorat_CodeTafsil;
		internal System.Windows.Forms.Label Label214;
		internal System.Windows.Forms.Label Label124;
		internal System.Windows.Forms.CheckBox CHEnableZipBackup;
		internal System.Windows.Forms.CheckBox CHB_BazaryabZarib;
		internal System.Windows.Forms.NumericUpDown TXTPayamak_Check_Count;
		internal System.Windows.Forms.Label Label99;
		internal System.Windows.Forms.CheckBox CBPayamakCheck_Auto;
		internal System.Windows.Forms.TextBox TXTGhestM_PayamakMoavagh;
		internal System.Windows.Forms.CheckBox CBSendGhestM_Moavagh;
		internal System.Windows.Forms.Button BTNCount_GhestM;
		internal System.Windows.Forms.Label Label217;
		internal System.Windows.Forms.Button BTNPayamak_SelectionCust;
		internal System.Windows.Forms.TextBox TXTPayamak_SelectionCust;
		internal System.Windows.Forms.Button BTNPayamak_DeleteSelection;
		internal System.Windows.Forms.CheckBox CBBackSell2Sell;
		internal System.Windows.Forms.Button BTN_SQLCN_OLD;
		internal System.Windows.Forms.TextBox TXT_SQLCN_OLD;
		internal System.Windows.Forms.Label Label220;
		internal System.Windows.Forms.Button BTN_SQLCNOLD_Delete;
		internal System.Windows.Forms.LinkLabel LinkLabel1;
		internal DateBoxFa TXTEftetahie;
		internal DateBoxFa TXTEndDore;
		internal DateBoxFa TXTStartDore;
		internal System.Windows.Forms.TabPage TPAutoSanad;
		internal System.Windows.Forms.GroupBox GroupBox12;
		internal System.Windows.Forms.Button BTNBuyHamlMoein;
		internal System.Windows.Forms.Label LBLBuyHamlTafsil;
		internal System.Windows.Forms.Label Label261;
		internal System.Windows.Forms.Button BTNBuyHamlTafsil;
		internal System.Windows.Forms.Label LBLBuyHamlMoein;
		internal System.Windows.Forms.Button BTNBuyAvarezMoein;
		internal System.Windows.Forms.Label LBLBuyAvarezTafsil;
		internal System.Windows.Forms.Label Label236;
		internal System.Windows.Forms.Button BTNBuyAvarezTafsil;
		internal System.Windows.Forms.Label LBLBuyAvarezMoein;
		internal System.Windows.Forms.Button BTNBuyTaxMoein;
		internal System.Windows.Forms.Label LBLBuyTaxTafsil;
		internal System.Windows.Forms.Label Label242;
		internal System.Windows.Forms.Button BTNBuyTaxTafsil;
		internal System.Windows.Forms.Label LBLBuyTaxMoein;
		internal System.Windows.Forms.Button BTNBuyDiscountMoein;
		internal System.Windows.Forms.Label LBLBuyDiscountTafsil;
		internal System.Windows.Forms.Label Label249;
		internal System.Windows.Forms.Button BTNBuyDiscountTafsil;
		internal System.Windows.Forms.Label LBLBuyDiscountMoein;

		internal System.Windows.Forms.Button BTNBuyProductMoein;

		internal System.Windows.Forms.Label LBLBuyProductTafsil;

		internal System.Windows.Forms.Label Label256;

		internal System.Windows.Forms.Button BTNBuyProductTafsil;

		internal System.Windows.Forms.Label LBLBuyProductMoein;
		internal System.Windows.Forms.GroupBox GroupBox24;
		internal System.Windows.Forms.Button BTNSellAvarezMoein;
		internal System.Windows.Forms.Label LBLSellAvarezTafsil;
		internal System.Windows.Forms.Label Label229;
		internal System.Windows.Forms.Button BTNSellAvarezTafsil;
		internal System.Windows.Forms.Label LBLSellAvarezMoein;
		internal System.Windows.Forms.Button BTNSellTaxMoein;
		internal System.Windows.Forms.Label LBLSellTaxTafsil;
		internal System.Windows.Forms.Label Label222;
		internal System.Windows.Forms.Button BTNSellTaxTafsil;
		internal System.Windows.Forms.Label LBLSellTaxMoein;
		internal System.Windows.Forms.Button BTNSellDiscountMoein;
		internal System.Windows.Forms.Label LBLSellDiscountTafsil;
		internal System.Windows.Forms.Label Label84;
		internal System.Windows.Forms.Button BTNSellDiscountTafsil;
		internal System.Windows.Forms.Label LBLSellDiscountMoein;
		internal System.Windows.Forms.Button BTNSellProductMoein;
		internal System.Windows.Forms.Label Label238;
		internal System.Windows.Forms.Button BTNSellProductTafsil;
		internal System.Windows.Forms.Label LBLSellProductMoein;
		internal System.Windows.Forms.Button BTNTafsilMoeinSave;
		internal System.Windows.Forms.GroupBox GroupBox19;
		internal System.Windows.Forms.Button BTNBackSellAvarezMoein;
		internal System.Windows.Forms.Label LBLBackSellAvarezTafsil;
		internal System.Windows.Forms.Label Label266;
		internal System.Windows.Forms.Button BTNBackSellAvarezTafsil;
		internal System.Windows.Forms.Label LBLBackSellAvarezMoein;
		internal System.Windows.Forms.Button BTNBackSellTaxMoein;
		internal System.Windows.Forms.Label LBLBackSellTaxTafsil;
		internal System.Windows.Forms.Label Label271;
		internal System.Windows.Forms.Button BTNBackSellTaxTafsil;
		internal System.Windows.Forms.Label LBLBackSellTaxMoein;
		internal System.Windows.Forms.Button BTNBackSellDiscountMoein;
		internal System.Windows.Forms.Label LBLBackSellDiscountTafsil;
		internal System.Windows.Forms.Label Label276;
		internal System.Windows.Forms.Button BTNBackSellDiscountTafsil;
		internal System.Windows.Forms.Label LBLBackSellDiscountMoein;
		internal System.Windows.Forms.Button BTNBackSellProductMoein;
		internal System.Windows.Forms.Label LBLBackSellProductTafsil;
		internal System.Windows.Forms.Label Label281;
		internal System.Windows.Forms.Button BTNBackSellProductTafsil;
		internal System.Windows.Forms.Label LBLBackSellProductMoein;

		internal System.Windows.Forms.Panel Panel12;
		internal System.Windows.Forms.GroupBox GroupBox20;
		internal System.Windows.Forms.Button BTNBackBuyHamlMoein;
		internal System.Windows.Forms.Label LBLBackBuyHamlTafsil;
		internal System.Windows.Forms.Label Label286;
		internal System.Windows.Forms.Button BTNBackBuyHamlTafsil;
		internal System.Windows.Forms.Label LBLBackBuyHamlMoein;
		internal System.Windows.Forms.Button BTNBackBuyAvarezMoein;
		internal System.Windows.Forms.Label LBLBackBuyAvarezTafsil;
		internal System.Windows.Forms.Label Label291;
		internal System.Windows.Forms.Button BTNBackBuyAvarezTafsil;
		internal System.Windows.Forms.Label LBLBackBuyAvarezMoein;
		internal System.Windows.Forms.Button BTNBackBuyTaxMoein;
		internal System.Windows.Forms.Label LBLBackBuyTaxTafsil;
		internal System.Windows.Forms.Label Label296;
		internal System.Windows.Forms.Button BTNBackBuyTaxTafsil;
		internal System.Windows.Forms.Label LBLBackBuyTaxMoein;
		internal System.Windows.Forms.Button BTNBackBuyDiscountMoein;
		internal System.Windows.Forms.Label LBLBackBuyDiscountTafsil;
		internal System.Windows.Forms.Label Label301;
		internal System.Windows.Forms.Button BTNBackBuyDiscountTafsil;
		internal System.Windows.Forms.Label LBLBackBuyDiscountMoein;
		internal System.Windows.Forms.Button BTNBackBuyProductMoein;
		internal System.Windows.Forms.Label LBLBackBuyProductTafsil;
		internal System.Windows.Forms.Label Label306;
		internal System.Windows.Forms.Button BTNBackBuyProductTafsil;
		internal System.Windows.Forms.Label LBLBackBuyProductMoein;
		internal System.Windows.Forms.Label LBLSellProductTafsil;
		internal System.Windows.Forms.TabPage TPAutoDescription;
		internal System.Windows.Forms.Label Label227;
		internal System.Windows.Forms.TextBox TXTBackBuyDescription;
		internal System.Windows.Forms.TextBox TXTBackBuyDetailDescription;
		internal System.Windows.Forms.Label Label228;
		internal System.Windows.Forms.Label Label196;
		internal System.Windows.Forms.TextBox TXTBackSellDescription;
		internal System.Windows.Forms.TextBox TXTBackSellDetailDescription;
		internal System.Windows.Forms.Label Label221;
		internal System.Windows.Forms.Label Label83;
		internal System.Windows.Forms.TextBox TXTBuyDescription;
		internal System.Windows.Forms.TextBox TXTBuyDetailDescription;
		internal System.Windows.Forms.Label Label87;
		internal System.Windows.Forms.Label Label223;
		internal System.Windows.Forms.TextBox TXTSellDescription;
		internal System.Windows.Forms.TextBox TXTSellDetailProductDescription;
		internal System.Windows.Forms.Label Label224;
		internal System.Windows.Forms.Button BTNFactorServiceName;
		internal System.Windows.Forms.Button BTNFactorDescription;
		internal System.Windows.Forms.Button BTNFactorServiceCode;
		internal System.Windows.Forms.Button BTNFactorPRDName;
		internal System.Windows.Forms.Button BTNFactorDate;
		internal System.Windows.Forms.Button BTNFactorPRDCode;
		internal System.Windows.Forms.Button BTNFactorRowDescription;
		internal System.Windows.Forms.Button BTNFactorNO;
		internal System.Windows.Forms.GroupBox GroupBox21;
		internal System.Windows.Forms.Panel Panel13;
		internal System.Windows.Forms.GroupBox GroupBox22;
		internal System.Windows.Forms.Label Label246;
		internal System.Windows.Forms.TextBox TXTPardakhtCheckSHDescription;
		internal System.Windows.Forms.TextBox TXTPardakhtCheckMDescription;
		internal System.Windows.Forms.Label Label248;
		internal System.Windows.Forms.Label Label250;
		internal System.Windows.Forms.TextBox TXTPardakhtNaghdDescription;
		internal System.Windows.Forms.TextBox TXTPardakhtHavaleDescription;
		internal System.Windows.Forms.Label Label255;
		internal System.Windows.Forms.Label Label230;
		internal System.Windows.Forms.TextBox TXTReceptionNaghdDescription;
		internal System.Windows.Forms.TextBox TXTReceptionEnteghalDescription;
		internal System.Windows.Forms.TextBox TXTPardakhtDescription;
		internal System.Windows.Forms.Label Label231;
		internal System.Windows.Forms.Label Label235;
		internal System.Windows.Forms.TextBox TXTReceptionHavaleDescription;
		internal System.Windows.Forms.TextBox TXTReceptionCheckDescription;
		internal System.Windows.Forms.Label Label237;
		internal System.Windows.Forms.Label Label241;
		internal System.Windows.Forms.TextBox TXTReceptionDescription;


		internal System.Windows.Forms.Label Label244;
		internal System.Windows.Forms.Button BTNReceptionPardakhtNumber;
		internal System.Windows.Forms.Button BTNReceptionPardakhtNaghdiNumber;
		internal System.Windows.Forms.Button BTNReceptionPardakhtRowDescription;
		internal System.Windows.Forms.Button BTNReceptionPardakhtHavaleNumber;
		internal System.Windows.Forms.Button BTNReceptionPardakhtCheckNumber;
		internal System.Windows.Forms.Button BTNReceptionPardakhtDescription;
		internal System.Windows.Forms.TextBox TXTPardakhtEnteghalDescription;
		internal System.Windows.Forms.Label Label257;
		internal System.Windows.Forms.Button BTNReceptionPardakhtCheckDate;
		internal System.Windows.Forms.GroupBox GroupBox23;
		internal System.Windows.Forms.Button BTNSanadDescription;
		internal System.Windows.Forms.Button BTNSanadRowDescription;
		internal System.Windows.Forms.Button BTNSanadNO;
		internal System.Windows.Forms.TextBox TXTSanadDetailDescription;
		internal System.Windows.Forms.Label Label260;
		internal System.Windows.Forms.TextBox TXTSanadDescription;
		internal System.Windows.Forms.Label Label262;
		internal System.Windows.Forms.Label Label265;
		internal System.Windows.Forms.TextBox TXTSellDetailSeviceDescription;
		internal System.Windows.Forms.GroupBox GroupBox25;
		internal System.Windows.Forms.Label Label267;
		internal System.Windows.Forms.Button Button11;
		internal System.Windows.Forms.Label Label280;
		internal System.Windows.Forms.Button Button13;
		internal System.Windows.Forms.Label Label292;
		internal System.Windows.Forms.Button Button15;
		internal System.Windows.Forms.Label Label305;
		internal System.Windows.Forms.Button Button17;
		internal System.Windows.Forms.Label LBLCheckReceptionTafsil;
		internal System.Windows.Forms.Button BTNCheckMReceptionTafsil;
		internal System.Windows.Forms.GroupBox groupBox26;
		internal System.Windows.Forms.Label LBLCreditEzafat_CodeMoein;
		internal System.Windows.Forms.Label LBLCreditKosorat_CodeMoein;
		internal System.Windows.Forms.Label LBLDebitEzafat_CodeMoein;
		internal System.Windows.Forms.Label LBLDebitKosorat_CodeMoein;
		internal System.Windows.Forms.Button BTNCreditEzafatMoein;
		internal System.Windows.Forms.Button BTNCreditKosoratMoein;
		internal System.Windows.Forms.Button BTNDebitEzafatMoein;
		internal System.Windows.Forms.Label LBLCreditEzafatMoein;
		internal System.Windows.Forms.Label labelX3;
		internal System.Windows.Forms.Label LBLDebitEzafatMoein;
		internal System.Windows.Forms.Label labelX7;
		internal System.Windows.Forms.Button BTNDebitKosoratMoein;
		internal System.Windows.Forms.Label labelX8;
		internal System.Windows.Forms.Label LBLDebitKosoratMoein;
		internal System.Windows.Forms.Label labelX10;
		internal System.Windows.Forms.Label LBLCreditKosoratMoein;
		internal System.Windows.Forms.Label label290;
		internal System.Windows.Forms.Label label277;
		internal System.Windows.Forms.Panel panel14;
		internal System.Windows.Forms.RadioButton rbSellWarning_LowerThanBahayeTamamShodeh_none;
		internal System.Windows.Forms.RadioButton rbSellWarning_LowerThanBahayeTamamShodeh_warning;
		internal System.Windows.Forms.RadioButton rbSellWarning_LowerThanBahayeTamamShodeh_error;
		internal System.Windows.Forms.Panel panel15;
		internal System.Windows.Forms.RadioButton rbSellWarning_LowerThanBahayeTamamShodeh_Med_None;
		internal System.Windows.Forms.RadioButton rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning;
		internal System.Windows.Forms.RadioButton rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error;
		internal System.Windows.Forms.Label label302;
		internal System.Windows.Forms.Panel panel16;
		internal System.Windows.Forms.RadioButton rbPrdTekrari_None;
		internal System.Windows.Forms.RadioButton rbPrdTekrari_Warning;
		internal System.Windows.Forms.RadioButton rbPrdTekrari_Error;
		private System.Windows.Forms.GroupBox groupBox27;
		internal System.Windows.Forms.CheckBox Chbox_CusSearchByDesc;
		internal System.Windows.Forms.CheckBox Chbox_CusSearchByZip;
		internal System.Windows.Forms.CheckBox Chbox_CusSearchByAdd2;
		internal System.Windows.Forms.CheckBox Chbox_CusSearchByAdd1;
		internal System.Windows.Forms.CheckBox Chbox_CusSearchByfamily;
		internal System.Windows.Forms.CheckBox Chbox_CusSearchByCode;
		internal System.Windows.Forms.CheckBox Chbox_CusSearchByTelMob;
		internal System.Windows.Forms.CheckBox Chbox_CusSearchByname;

		private System.Windows.Forms.TabPage TP_CRM;
		internal System.Windows.Forms.TextBox txtDisposeNotification;
		internal System.Windows.Forms.Label label312;
		internal System.Windows.Forms.Label label313;
		internal System.Windows.Forms.CheckBox chbIsStart;
		internal System.Windows.Forms.CheckBox chbForceCreditLimit;

		private System.Windows.Forms.Button btnSaveSetting;
		internal System.Windows.Forms.Label Label232;
		internal System.Windows.Forms.Label Label234;
		internal System.Windows.Forms.Label Label225;
		internal System.Windows.Forms.Label Label226;
		internal System.Windows.Forms.Label Label193;
		internal System.Windows.Forms.Label Label195;
		internal System.Windows.Forms.Label Label253;
		internal System.Windows.Forms.Label Label233;
		internal System.Windows.Forms.Label Label263;
		internal System.Windows.Forms.Label Label264;
		internal System.Windows.Forms.Label Label239;
		internal System.Windows.Forms.Label Label240;
		internal System.Windows.Forms.Label Label245;
		internal System.Windows.Forms.Label Label247;
		internal System.Windows.Forms.Label Label252;
		internal System.Windows.Forms.Label Label254;
		internal System.Windows.Forms.Label Label258;
		internal System.Windows.Forms.Label Label259;
		internal System.Windows.Forms.Label Label288;
		internal System.Windows.Forms.Label Label289;
		internal System.Windows.Forms.Label Label293;
		internal System.Windows.Forms.Label Label294;
		internal System.Windows.Forms.Label Label298;
		internal System.Windows.Forms.Label Label299;
		internal System.Windows.Forms.Label Label303;
		internal System.Windows.Forms.Label Label304;
		internal System.Windows.Forms.Label Label308;
		internal System.Windows.Forms.Label Label309;
		internal System.Windows.Forms.Label Label268;
		internal System.Windows.Forms.Label Label269;
		internal System.Windows.Forms.Label Label273;
		internal System.Windows.Forms.Label Label274;
		internal System.Windows.Forms.Label Label278;
		internal System.Windows.Forms.Label Label279;
		internal System.Windows.Forms.Label Label283;
		internal System.Windows.Forms.Label Label284;
		internal System.Windows.Forms.Button Button10;
		internal System.Windows.Forms.Label Label270;
		internal System.Windows.Forms.Label Label272;
		internal System.Windows.Forms.Label Label275;
		internal System.Windows.Forms.Button Button12;
		internal System.Windows.Forms.Label Label282;
		internal System.Windows.Forms.Label Label285;
		internal System.Windows.Forms.Label Label287;
		internal System.Windows.Forms.Button Button14;
		internal System.Windows.Forms.Label Label295;
		internal System.Windows.Forms.Label Label297;
		internal System.Windows.Forms.Label Label300;
		internal System.Windows.Forms.Button Button16;
		internal System.Windows.Forms.Label Label307;
		internal System.Windows.Forms.Label Label310;
		internal System.Windows.Forms.Label Label311;
		internal System.Windows.Forms.Button BTNCheckMReceptionMoein;
		internal System.Windows.Forms.Label Label314;
		internal System.Windows.Forms.Label LBLCheckReceptionMoein;
		internal System.Windows.Forms.Label Label316;
		internal System.Windows.Forms.Label Label317;
		internal System.Windows.Forms.Label label327;
		internal System.Windows.Forms.Label label318;
		internal System.Windows.Forms.Label label326;
		internal System.Windows.Forms.Button btnAvarezMoeinSearch;
		internal System.Windows.Forms.Label label319;
		internal System.Windows.Forms.Label lblAvarezTafsilName;
		internal System.Windows.Forms.Button btnTaxMoeinSearch;
		internal System.Windows.Forms.Label label324;
		internal System.Windows.Forms.Button btnAvarezTafsilSearch;
		internal System.Windows.Forms.Label label321;
		internal System.Windows.Forms.Label lblAvarezMoeinName;
		internal System.Windows.Forms.Button btnTaxTafsilSearch;
		internal System.Windows.Forms.Label lblTaxMoeinName;
		internal System.Windows.Forms.Label lblTaxTafsilName;
		internal System.Windows.Forms.ComboBox cmbScaleDefPrice;
		internal System.Windows.Forms.Button BTNFontSelect;
		internal System.Windows.Forms.CheckBox CMBADDPRD;
		internal System.Windows.Forms.CheckBox CMBInsertPRDQT;
		internal System.Windows.Forms.GroupBox groupBox29;
		internal System.Windows.Forms.TextBox TXTProductBuy3;
		internal System.Windows.Forms.Label label348;
		internal System.Windows.Forms.Label label350;
		internal System.Windows.Forms.TextBox TXTProductBuy2;
		internal System.Windows.Forms.TextBox TXTProductBuy1;
		internal System.Windows.Forms.Label label352;
		internal System.Windows.Forms.GroupBox groupBox28;
		internal System.Windows.Forms.TextBox TXTProductDiscount8;
		internal System.Windows.Forms.TextBox TXTProductDiscount4;
		internal System.Windows.Forms.TextBox TXTProductDiscount7;
		internal System.Windows.Forms.TextBox TXTProductDiscount3;
		internal System.Windows.Forms.TextBox TXTProductDiscount6;
		internal System.Windows.Forms.TextBox TXTProductDiscount2;
		internal System.Windows.Forms.TextBox TXTProductDiscount5;
		internal System.Windows.Forms.TextBox TXTProductDiscount1;
		internal System.Windows.Forms.Label label335;
		internal System.Windows.Forms.Label label334;
		internal System.Windows.Forms.Label label333;
		internal System.Windows.Forms.Label label332;
		internal System.Windows.Forms.Label label331;
		internal System.Windows.Forms.Label label330;
		internal System.Windows.Forms.Label label329;
		internal System.Windows.Forms.Label label336;
		internal System.Windows.Forms.CheckBox CHProductSell2;
		internal System.Windows.Forms.CheckBox CHProductKhati2;
		internal System.Windows.Forms.CheckBox CHProductKhati1;
		internal System.Windows.Forms.CheckBox CHProductSell1;
		internal System.Windows.Forms.TextBox TXTProductSell8;
		internal System.Windows.Forms.TextBox TXTProductSell4;
		internal System.Windows.Forms.Label label328;
		internal System.Windows.Forms.Label label127;
		internal System.Windows.Forms.TextBox TXTProductSell7;
		internal System.Windows.Forms.TextBox TXTProductSell3;
		internal System.Windows.Forms.Label label325;
		internal System.Windows.Forms.Label label128;
		internal System.Windows.Forms.Label label323;
		internal System.Windows.Forms.Label label129;
		internal System.Windows.Forms.TextBox TXTProductSell6;
		internal System.Windows.Forms.TextBox TXTProductSell2;
		internal System.Windows.Forms.TextBox TXTProductSell5;
		internal System.Windows.Forms.Label label322;
		internal System.Windows.Forms.TextBox TXTProductSell1;
		internal System.Windows.Forms.Label label320;
		internal System.Windows.Forms.TextBox TXTNPACCUrl;
		internal System.Windows.Forms.Label label34;
		internal System.Windows.Forms.TextBox txtDefaultProduct;
		internal System.Windows.Forms.Button btnDefaultProduct;
		internal System.Windows.Forms.Label label35;
		internal System.Windows.Forms.GroupBox groupBox30;
		internal System.Windows.Forms.Label label344;
		internal System.Windows.Forms.Label label345;
		internal System.Windows.Forms.Button btnVarizSoodMoein;
		internal System.Windows.Forms.Label lblVarizSoodTafsil;
		internal System.Windows.Forms.Label label362;
		internal System.Windows.Forms.Button btnVarizSoodTafsil;
		internal System.Windows.Forms.Label lblVarizSoodMoein;
		internal System.Windows.Forms.Label label340;
		internal System.Windows.Forms.Label label339;
		internal System.Windows.Forms.Button btnKasrKarmozdMoein;
		internal System.Windows.Forms.Label lblKasrKarmozdTafsil;
		internal System.Windows.Forms.Label label337;
		internal System.Windows.Forms.Button btnKasrKarmozdTafsil;
		internal System.Windows.Forms.Label lblKasrKarmozdMoein;
		internal System.Windows.Forms.Button btnDeleteEzafatTafsilCredit;
		internal System.Windows.Forms.Button btnDeleteEzafatTafsilDebit;
		internal System.Windows.Forms.Button btnDeleteKosoratTafsilDebit;
		internal System.Windows.Forms.Button btnDeleteKosoratTafsilCredit;
		internal System.Windows.Forms.GroupBox groupBox31;
		internal System.Windows.Forms.Label label36;
		internal System.Windows.Forms.Label label338;
		internal System.Windows.Forms.Label label341;
		internal System.Windows.Forms.Button btnTolidMavadMoein;
		internal System.Windows.Forms.Label label342;
		internal System.Windows.Forms.Label lblTolidMavadTafsil;
		internal System.Windows.Forms.Button btnTolidExportMoein;
		internal System.Windows.Forms.Label label346;
		internal System.Windows.Forms.Label lblTolidExportTafsil;
		internal System.Windows.Forms.Button btnTolidMavadTafsil;
		internal System.Windows.Forms.Label label349;
		internal System.Windows.Forms.Label lblTolidMavadMoein;
		internal System.Windows.Forms.Button btnTolidExportTafsil;
		internal System.Windows.Forms.Label lblTolidExportMoein;
		internal System.Windows.Forms.TextBox txtSellV4Discription;
		internal System.Windows.Forms.TextBox txtSellAvarezDiscription;
		internal System.Windows.Forms.TextBox txtSellV2Discription;
		internal System.Windows.Forms.TextBox txtSellFareDiscription;
		internal System.Windows.Forms.Label label357;
		internal System.Windows.Forms.Label label353;
		internal System.Windows.Forms.Label label356;
		internal System.Windows.Forms.Label label347;
		internal System.Windows.Forms.TextBox txtSellV3Discription;
		internal System.Windows.Forms.TextBox txtSellTaxDiscription;
		internal System.Windows.Forms.Label label355;
		internal System.Windows.Forms.Label label351;
		internal System.Windows.Forms.TextBox txtSellV1Discription;
		internal System.Windows.Forms.Label label354;
		internal System.Windows.Forms.TextBox txtSellDiscountDiscription;
		internal System.Windows.Forms.Label label343;
		internal System.Windows.Forms.TextBox txtBuyHazine4Description;
		internal System.Windows.Forms.TextBox txtBuyAvarezDescription;
		internal System.Windows.Forms.TextBox txtBuyHazine2Description;
		internal System.Windows.Forms.TextBox txtBuyFareDescription;
		internal System.Windows.Forms.Label label366;
		internal System.Windows.Forms.Label label365;
		internal System.Windows.Forms.Label label364;
		internal System.Windows.Forms.Label label363;
		internal System.Windows.Forms.TextBox txtBuyHazine3Description;
		internal System.Windows.Forms.TextBox txtBuyTaxDescription;
		internal System.Windows.Forms.Label label361;
		internal System.Windows.Forms.Label label360;
		internal System.Windows.Forms.Label label359;
		internal System.Windows.Forms.TextBox txtBuyDiscountDescription;
		internal System.Windows.Forms.Label label358;
		internal System.Windows.Forms.TextBox txtBuyHazine5Description;
		internal System.Windows.Forms.Label label367;
		internal System.Windows.Forms.TextBox txtBackSellV4Description;
		internal System.Windows.Forms.TextBox txtBackSellAvarezDescription;
		internal System.Windows.Forms.TextBox txtBackSellV2Description;
		internal System.Windows.Forms.TextBox txtBackSellFareDescription;
		internal System.Windows.Forms.Label label368;
		internal System.Windows.Forms.Label label369;
		internal System.Windows.Forms.Label label370;
		internal System.Windows.Forms.Label label371;
		internal System.Windows.Forms.TextBox txtBackSellTaxDescription;
		internal System.Windows.Forms.Label label372;
		internal System.Windows.Forms.Label label373;
		internal System.Windows.Forms.TextBox txtBackSellV1Description;
		internal System.Windows.Forms.Label label374;
		internal System.Windows.Forms.TextBox txtBackSellDiscountDescription;
		internal System.Windows.Forms.Label label375;
		internal System.Windows.Forms.TextBox txtBackBuyAvarezDescription;
		internal System.Windows.Forms.TextBox txtBackBuyFareDescription;
		internal System.Windows.Forms.Label label379;
		internal System.Windows.Forms.Label label378;
		internal System.Windows.Forms.TextBox txtBackBuyTaxDescription;
		internal System.Windows.Forms.Label label377;
		internal System.Windows.Forms.TextBox txtBackBuyDiscountDescription;
		internal System.Windows.Forms.Label label376;
		internal System.Windows.Forms.TextBox txtBuyHazine1Description;
		internal System.Windows.Forms.TextBox txtBackSellV3Description;
		private BindingSource priceTypeBindingSource;
		private Button BtnUrlBuilder;
		internal CheckBox chbSendProductToScaleImmediately;
		private Panel pnlScaleEnable;
		internal Label label126;
		internal CheckBox chbTolidAfterOrder;
		private Label lblScaleServiceStatus;
		private Label label383;
		internal CheckBox ChkRunService;
		internal CheckBox ChkAlbaghi;
		internal CheckBox chbShowScaleNotif;
		internal CheckBox chbShowServerNotif;
		private ComboBox cmbPayamakForosh;
		private Label label384;
		private ComboBox cmbPayamakDaryaft;
		internal TextBox TXTPayamak_SellMessage;
		private ComboBox cmbGhore;
		internal CheckBox chbOriginalPrice;
		private TabPage TPSell3;
		internal GroupBox groupBox32;
		private FormCustom.UC.UcColorPicker ucAmaniKhorojColor;
		private FormCustom.UC.UcColorPicker ucBackBuyColor;
		private FormCustom.UC.UcColorPicker ucPishFactorColor;
		private FormCustom.UC.UcColorPicker ucBackSellColor;
		private FormCustom.UC.UcColorPicker ucAmaniVorodColor;
		private FormCustom.UC.UcColorPicker ucBuyColor;
		private FormCustom.UC.UcColorPicker ucZayeatColor;
		private FormCustom.UC.UcColorPicker ucSellColor;
		private FormCustom.UC.UcColorPicker ucTasvieNaghdiColor;
		private FormCustom.UC.UcColorPicker ucRelatedTolidColor;
		internal GroupBox groupBox33;
		internal RadioButton rbtnOutstanding_Order_None;
		internal RadioButton rbtnOutstanding_Order_Warning;
		internal RadioButton rbtnOutstanding_Order_Error;
		internal Label label101;
		internal RadioButton rbtnBackSell_WithoutDesc_None;
		internal Label label207;
		internal RadioButton rbtnBackSell_WithoutDesc_Warning;
		internal RadioButton rbtnBackSell_WithoutDesc_Error;
		internal GroupBox groupBox34;
		internal RadioButton rbtnCustomer_WithoutName_None;
		internal RadioButton rbtnCustomer_WithoutNumber_None;
		internal Label label218;
		internal RadioButton rbtnCustomer_WithoutName_Warning;
		internal Label label219;
		internal RadioButton rbtnCustomer_WithoutName_Error;
		internal RadioButton rbtnCustomer_WithoutNumber_Warning;
		internal RadioButton rbtnCustomer_WithoutNumber_Error;
		internal RadioButton rbtnCustomer_WithoutMethodOfIntroduction_None;
		internal Label label387;
		internal RadioButton rbtnCustomer_WithoutMethodOfIntroduction_Warning;
		internal Label label388;
		internal RadioButton rbtnCustomer_WithoutMethodOfIntroduction_Error;
		internal RadioButton rbtnCustomer_WithoutUserName_None;
		internal RadioButton rbtnCustomer_WithoutEmail_None;
		internal Label label389;
		internal RadioButton rbtnCustomer_WithoutUserName_Warning;
		internal Label label390;
		internal RadioButton rbtnCustomer_WithoutUserName_Error;
		internal RadioButton rbtnCustomer_WithoutEmail_Warning;
		internal RadioButton rbtnCustomer_WithoutEmail_Error;
		internal Panel panel18;
		internal Panel panel17;
		internal Panel panel24;
		internal Panel panel23;
		internal Panel panel22;
		internal Panel panel21;
		internal RadioButton rbtnCustomer_WithoutAddress_Error;
		internal RadioButton rbtnCustomer_WithoutAddress_Warning;
		internal RadioButton rbtnCustomer_WithoutAddress_None;
		internal Panel panel20;
		internal Panel panel19;
		internal GroupBox groupBox35;
		private FormCustom.UC.UcColorPicker ucOrderPointColor;
		private FormCustom.UC.UcColorPicker ucNegativeColor;
		internal LinkLabel LLAddPic;
		internal PictureBox PIC;
		internal LinkLabel LLDelPic;
		private TabPage tabPage1;
		internal RadioButton rbtnKiosk_DarkTheme;
		internal Label label392;
		internal RadioButton rbtnKiosk_LightTheme;
		internal TextBox txtKiosk_MenuTitle;
		internal CheckBox chbKiosk_ShowPopularProduct;
		internal Label label251;
		internal Button btnKiosk_ProductGroupSelect;
		internal Label lblKiosk_ProductGroupName;
		internal Label label391;
		internal CheckBox chbKiosk_ShowServeType;
		internal Label label393;
		internal CheckBox chbKiosk_AuthorizeByCard;
		internal CheckBox chbKiosk_AuthorizeByUserName;
		internal CheckBox chbKiosk_AuthorizeByMobile;
		internal CheckBox chbKiosk_AuthorizeByCode;
		internal ComboBox cmbKiosk_Currency;
		private BindingSource currencyBindingSource;
		internal Button btnPayamakSarresid_CompanyTel;
		internal Button btnPayamakSarresid_CompanyName;
		internal Button button1BTNCheckSH_Bank;
		internal CheckBox chbInvoideOrder_IntroductionMethod;
		internal CheckBox chbOrderSell_IntrodutionMethod;
		internal Panel panel25;
		internal RadioButton rbtnCustomer_WithoutState_Error;
		internal RadioButton rbtnCustomer_WithoutState_Warning;
		internal RadioButton rbtnCustomer_WithoutState_None;
		internal Label label243;
		internal Button btnRemoveTime;
		internal Button btnInsertTime;
		private ListBox lstResetTimeList;
		internal Label label394;
		internal NumericUpDown txtStartIndex;
		internal CheckBox chbOrderSell_ShowOtherInfo;
		internal GroupBox groupBox36;
		internal TextBox txtExcessService;
		internal Label label395;
		internal Button btnExcessService;
		internal RadioButton rbtnExcessServiceDynamicPrice;
		internal RadioButton rbtnExcessServiceStaticPrice;
		internal Button button1;
		private GroupBox groupBox37;
		private GroupBox groupBox38;
		private Label label396;
		internal Label label397;
		internal Button button2;
		private GroupBox groupBox39;
		internal Button button3;
		private Label label96;
		internal Label label385;
		private GroupBox groupBox40;
		internal Button button5;
		private Label label386;
		internal Label label398;
		private ComboBox cmbForosh;
		private GroupBox groupBox41;
		internal Button button6;
		internal TextBox TXTPayamak_Payment;
		internal CheckBox CBTXTPayamak_PaymentADD;
		internal CheckBox CBPayamak_PaymentEdit;
		internal CheckBox CB_Message_Manage_ADD;
		internal CheckBox CBMessage_Manage_Edit;
		internal Button butManage;
		private ComboBox cmbPayamakPardakht;
		private Label label97;
		internal GroupBox groupBox42;
		internal CheckBox chb_Order_ShowShortcutKey;
		internal Label label399;
		internal ComboBox cmbOrderBarcodeDetect;
		private BindingSource OrderBarcodeBindingSource;
		private DataGridViewCheckBoxColumn dgDefult;
		private DataGridViewTextBoxColumn numberDataGridViewTextBoxColumn;
		internal Panel panel26;
		internal RadioButton rbtnCustomer_WithoutNatCode_Error;
		internal RadioButton rbtnCustomer_WithoutNatCode_Warning;
		internal RadioButton rbtnCustomer_WithoutNatCode_None;
		internal Label label204;
		private TabPage tabPage3;
		private GroupBox grpTax1;
		private GroupBox grpTax2;
		private Label lblPublicKeyStatus;
		private RadioButton rbtnHardwareToken;
		private TextBox txtTaxServerUrl;
		private Label label404;
		private TextBox txtTaxClientId;
		private Label label405;
		private GroupBox grpTax13;
		internal ComboBox cmbBillType;
		private Label label401;
		private BindingSource TaxBillTypeBindingSource;
		private Label lblTaxBillTypeDesc;
		private Label lblPrivateKeyStatus;
		private RadioButton rbtnSoftwareToken;
		internal CheckBox chbTaxServiceEnable;
		internal Panel panelScaleService;
		private Button btnManageSereverDaraee;
		private Button btnDeletePrivate;
		private Button btnAddPrivate;
		private Button btnLookPrivate;
		private Button btnDeletePublic;
		private Button btnAddPublic;
		private Button btnLookPublic;
		internal Panel panel27;
		internal RadioButton rbtnCustomer_WithoutZip_Error;
		internal RadioButton rbtnCustomer_WithoutZip_Warning;
		internal RadioButton rbtnCustomer_WithoutZip_None;
		internal Label label205;
		internal Button btnSearchProductUnitDefault;
		internal Button btnSearchProductGroupDefault;
		internal Label lblProductUnitDefault;
		internal Label lblProductGroupDefault;
		internal Label label407;
		internal Label label408;
		internal Button btnSearchCustomerTitleDefault;
		internal Button btnSearchCustomerGroupDefault;
		internal Label lblCustomerTitleDefault;
		internal Label lblCustomerGroupDefault;
		internal Label label315;
		internal Label label216;
		private RadioButton rbPrdSuggestGapCode;
		private RadioButton rbPrdSuggestMaxCode;
		private RadioButton rbSuggestGapCode;
		private RadioButton rbSuggestMaxCode;
		private TabPage tabPage2;
		private RadioButton rbtnPcPoss_Rial;
		private RadioButton rbtnPcPoss_Toman;
		internal TextBox txtCompanyCity;
		internal Label label119;
		internal TextBox txtCompanyState;
		internal Label label114;
		private TabPage tabPage4;
		internal CheckBox CHDepotFactorVisible;
		internal Panel panel28;
		internal RadioButton rbtnSerail_Error;
		internal RadioButton rbtnSerail_None;
		internal RadioButton rbtnSerail_Warning;
		internal Label label154;

		internal LinkLabel lblCompanyDescriptions;
		internal LinkLabel lblPayamakService;
		private FormCustom.ServiceManagement.UcServiceManager ucServiceManager1;

		internal CheckBox chbCustomerTax;
	}
}
