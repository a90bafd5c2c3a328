/*
 * Holds the instance state of the main form, which derives from AccountingBaseForm and implements
 * IMasterBaseForm. That state covers cancellation sources for background runs, a dashboard
 * manager, the current SqlMaliYears record, a barcode Input, a hub instance, a few scalar flags
 * and identifiers, and the controls that make up the menus, shortcut buttons and status area. No
 * methods are declared here. Because FRMMain is partial, these private fields are shared by all of
 * its parts, so any part can read or assign them. The only readonly field is _isMasterApp; every
 * other field can be replaced at any time after construction.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.BarCode;
using AccountingUi.UC;
using AccountingDal.SqlServerMaliYearClass;
using FormCustom;
using FormCustom.Menu;
using FormCustom.UC;

namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain : AccountingBaseForm, IMasterBaseForm
    {
        #region Module property c_Cancel
        /// <summary>
        /// Tokens taken from this source report IsCancellationRequested once Cancel is called on
        /// it, which lets one holder ask work started with those tokens to stop. The field starts
        /// as null, so any reader must allow for no source having been created yet.
        /// </summary>
        private CancellationTokenSource _visitPriodToken;
        #endregion
        #region Package enm
        /// <summary>
        /// Starts at 0, the default for a field. Being a short, it can only hold values from -32768
        /// to 32767.
        /// </summary>
        private short index;
        #endregion
        #region Misc class CancellationToken

        /// <summary>
        /// A separate source from the other cancellation fields. Cancelling it has no effect on
        /// tokens issued by _visitPriodToken, _bazsaziDataToken or _refreshModemToken, unless those
        /// tokens are linked to it elsewhere.
        /// </summary>
        private CancellationTokenSource _dashboardToken;


        #endregion

        #region Var Dashboard
        /// <summary>
        /// The explicit null here has the same effect as leaving the field uninitialised. The
        /// dashboard manager stays null until some part of the class assigns one, so members that
        /// use it must be ready for null.
        /// </summary>
        private  Dashboard.DashboardManager _dashboard
            = null;
        #endregion
        #region Var SqlMaliYear
        /// <summary>
        /// The current SqlMaliYears record, null until assigned. The explicit initialiser matches
        /// the default for a reference field.
        /// </summary>
        private SqlMaliYears _current = null;
        #endregion

        #region var thread
        /// <summary>
        /// An independent cancellation source, null by default. Cancelling it touches only tokens
        /// issued by this source.
        /// </summary>
        private CancellationTokenSource _bazsaziDataToken;
        /// <summary>
        /// Another independent cancellation source, also null until created. Its cancellation state
        /// is unrelated to _bazsaziDataToken and the other sources declared above.
        /// </summary>
        private CancellationTokenSource _refreshModemToken;
        /// <summary>
        /// False by default. Nothing in this declaration sets it; it changes only when some part of
        /// the class assigns it.
        /// </summary>
        private bool _isDisposed;
        #endregion
        #region Var App Profile

        /// <summary>
        /// The Input instance is null until assigned. Input is written unqualified, so it must
        /// resolve through one of the using directives at the top of the file.
        /// </summary>
        private Input _BarCode;
        #endregion

        #region Var String
        /// <summary>
        /// Starts as null, not as an empty string. Code that formats or compares it before
        /// assignment has to handle null.
        /// </summary>
        private string _version;
        /// <summary>
        /// False by default.
        /// </summary>
        private bool isFinalTry;
        /// <summary>
        /// A 64-bit signed value that starts at 0.
        /// </summary>
        private long _androidIme;
        /// <summary>
        /// Starts at 0 and, as a short, is limited to -32768..32767.
        /// </summary>
        private short _depId;
        /// <summary>
        /// Being readonly, this can only be set in a field initializer or in a constructor of
        /// FRMMain, and it cannot change after construction. There is no initializer, so it is
        /// false unless a constructor assigns it.
        /// </summary>
        private readonly bool _isMasterApp;
        #endregion
        #region Var Bool
        #endregion
        #region SnaklBar
        #endregion

        #region Programs

        #endregion

        #region Module property c_LKHasError
        #endregion
        /// <summary>
        /// Fully qualified because this file has no using directive for ClientHub.AccountingHubs.
        /// The field is null until assigned.
        /// </summary>
        private ClientHub.AccountingHubs.PayamakClientHubInstances _instance;

        /// <summary>
        /// Container for non-visual components. Disposing an IContainer disposes the components
        /// that were added to it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// These earlier control fields spell out System.Windows.Forms in full, while later ones
        /// use short names through the using directive. Both forms refer to the same types.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem CMInformation;
        private System.Windows.Forms.ToolStripMenuItem CMProductsMaster;
        /// <summary>
        /// C# identifiers may contain any Unicode letters, so these non-Latin field names are
        /// ordinary identifiers. They must be matched exactly wherever they are referenced.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem عملیاتToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem امکاناتToolStripMenuItem;
        /// <summary>
        /// A ToolStripSeparator is a ToolStripItem that draws a dividing line between neighbouring
        /// items in a menu. It carries no command of its own.
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem CMSandogh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem CMCheck;
        private System.Windows.Forms.ToolStripMenuItem CMSettings;
        /// <summary>
        /// A Windows Forms Timer raises Tick on the UI thread, and only while it is enabled. Its
        /// handlers can therefore touch controls directly, but a long handler blocks the form while
        /// it runs.
        /// </summary>
        private System.Windows.Forms.Timer timer_SetFormParameters;
        private System.Windows.Forms.ToolStripMenuItem CMBank;
        private System.Windows.Forms.ToolStripMenuItem CMBackup;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        /// <summary>
        /// The MenuStrip hosts the top-level ToolStripMenuItem entries. Each of those can own a
        /// DropDownItems collection of further items and separators.
        /// </summary>
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem aToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CMBardasht;
        private System.Windows.Forms.ToolStripMenuItem CMHazine;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        /// <summary>
        /// A ToolTip is a component that shows text for whichever controls have been registered
        /// with it through SetToolTip.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label LBLTitle;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripMenuItem CMACheckA2re;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator19;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
        private System.Windows.Forms.ToolStripMenuItem راهنماToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmCRM;
        private System.Windows.Forms.ToolStripMenuItem CMAbout;
        private System.Windows.Forms.ToolStripMenuItem CMSoftWareDescription;
        private System.Windows.Forms.ToolStripMenuItem بازگردانیاطلاعاتToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CMSetDateTime;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripMenuItem CMBazsazi;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator20;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator24;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator25;
        private System.Windows.Forms.ToolStripMenuItem ابزارهاToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem طراحگزارشاتToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator26;
        private System.Windows.Forms.ToolStripMenuItem CMACalc;
        private System.Windows.Forms.ToolStripMenuItem CMAYaddasht;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator27;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator30;
        private System.Windows.Forms.ToolStripMenuItem Cm_Services;
        private System.Windows.Forms.ToolStripMenuItem CMACheckPrint;
        private System.Windows.Forms.ToolStripMenuItem CMACheckPrintDesigner;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator31;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator33;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator34;
        private System.Windows.Forms.ToolStripMenuItem CMModiriatPass;

        /// <summary>
        /// A ContextMenuStrip is a drop-down menu of its own. It appears when a control that owns
        /// it is right-clicked, or when Show is called on it.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip CMSShow;
        private System.Windows.Forms.ToolStripMenuItem CMShowUser;
        private System.Windows.Forms.ToolStripMenuItem CMFastAccessKeys;
        private System.Windows.Forms.ToolStripMenuItem CMMAliYearTitle;
        private System.Windows.Forms.ToolStripMenuItem CMShowStatuseBar;
        private System.Windows.Forms.ToolStripMenuItem تصویرزمینهToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CMBackGroundDefault1;
        private System.Windows.Forms.ToolStripMenuItem CMBackGroungDefault2;
        private System.Windows.Forms.ToolStripMenuItem CMBackGroungUser;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator29;
        private System.Windows.Forms.ToolStripMenuItem CMAHelpBook;
        /// <summary>
        /// These numbered labels and split containers carry no distinct names. Which panel hosts
        /// which label is set wherever the controls are built, not by these declarations.
        /// </summary>
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label25;
        /// <summary>
        /// A SplitContainer holds two panels, Panel1 and Panel2, divided by a splitter that can be
        /// moved unless it is fixed.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer9;
        private System.Windows.Forms.SplitContainer splitContainer10;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.SplitContainer splitContainer11;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.SplitContainer splitContainer12;
        private System.Windows.Forms.SplitContainer splitContainer13;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.SplitContainer splitContainer14;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.SplitContainer splitContainer25;
        private System.Windows.Forms.Label label62;
        private System.Windows.Forms.Label label63;
        private System.Windows.Forms.Label label64;
        private System.Windows.Forms.Label label65;
        private System.Windows.Forms.SplitContainer splitContainer26;
        private System.Windows.Forms.Label label74;
        private System.Windows.Forms.Label label75;
        private System.Windows.Forms.Label label76;
        private System.Windows.Forms.Label label77;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        /// <summary>
        /// Field names in this part mix Latin and non-Latin letters. The trailing 1 in some of them
        /// makes them separate identifiers from any similarly spelled field without it.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem CMAWindows;
        private System.Windows.Forms.ToolStripMenuItem بازسازیاطلاعاتToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem CMABackImageRemove;
        private System.Windows.Forms.ToolStripMenuItem CMAActivation;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator40;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator41;
        private System.Windows.Forms.ToolStripMenuItem CMDasteCheck;
        private System.Windows.Forms.ToolStripMenuItem CMARasGiri;
        private System.Windows.Forms.ToolStripMenuItem CMBackGroungDefault3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator42;
        private System.Windows.Forms.ToolStripMenuItem CMSPhoneBook;
        private System.Windows.Forms.ToolStripMenuItem CMMaliYearTransfer;
        private System.Windows.Forms.ToolStripMenuItem CMPAghsatMain;
        private System.Windows.Forms.ToolStripMenuItem CMAghsateM_Add;
        private System.Windows.Forms.ToolStripMenuItem CMAghsateSH_Add;
        private System.Windows.Forms.ToolStripMenuItem CMSanadSort;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator55;
        private System.Windows.Forms.ToolStripMenuItem CMSUserLog;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator56;
        /// <summary>
        /// CMSShortCutKeys and CMSShortCutKeys_ differ only by the trailing underscore. They are
        /// two separate menu item fields.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem CMSShortCutKeys;
        private System.Windows.Forms.ToolStripMenuItem CMSShortCutKeys_;
        /// <summary>
        /// Uses a control type from FormCustom.Marquee, written fully qualified.
        /// </summary>
        private FormCustom.Marquee.Marquee marqueeee1;

        private System.Windows.Forms.ToolStripMenuItem CMAghsatM_Group;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator63;
        private System.Windows.Forms.ToolStripMenuItem CMAghsateSH_Add_Group;
        /// <summary>
        /// Another UI-thread timer. It is independent of timer_SetFormParameters, so each one has
        /// its own Interval and Enabled state.
        /// </summary>
        private System.Windows.Forms.Timer timer_Scale;
        /// <summary>
        /// A third independent Windows Forms timer. Its Tick is raised on the UI thread, like the
        /// others.
        /// </summary>
        private System.Windows.Forms.Timer Timer_Hoghogh_Sanad;
        private System.Windows.Forms.ToolStripMenuItem CMCheckForm_Design;
        private System.Windows.Forms.ToolStripMenuItem CMVamPardakht;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator67;
        private System.Windows.Forms.ToolStripMenuItem CMBackGroundDefault_poya;
        /// <summary>
        /// A fourth UI-thread timer. Its enabled state and interval are separate from those of
        /// timer_Scale.
        /// </summary>
        private System.Windows.Forms.Timer timer_Scale_ReadFactorFromFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator73;
        private System.Windows.Forms.ToolStripMenuItem CMBazyabi;

        private System.Windows.Forms.ToolStripMenuItem CMDecimal;
        private System.Windows.Forms.ToolStripMenuItem CMAdvanced;
        private System.Windows.Forms.ToolStripMenuItem CMS_SupportOnline;
        private System.Windows.Forms.ToolStripMenuItem CMS_Guid;
        private System.Windows.Forms.ToolStripMenuItem CMS_Maghalat;
        private System.Windows.Forms.ToolStripMenuItem CMS_Moshavere;
        private System.Windows.Forms.ToolStripMenuItem CMS_Questions;
        private System.Windows.Forms.ToolStripMenuItem CMS_DownloadCenter;
        private System.Windows.Forms.ToolStripMenuItem CMS_UpdateLastVer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator76;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator79;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator80;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator81;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator82;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator23;
        /// <summary>
        /// The field name and its type name UcCacheStatus differ. Go by the type, which comes from
        /// FormCustom.SignalRConnection.Uc.
        /// </summary>
        private FormCustom.SignalRConnection.Uc.UcCacheStatus ucCatchTest;
        private System.Windows.Forms.ToolStripMenuItem mnuScale;
        /// <summary>
        /// Although named like a menu item, this field is a ToolStripSeparator.
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem CMBackGroungDefault4;

        #region appearance
        /// <summary>
        /// A FlowLayoutPanel places its child controls one after another in its flow direction. It
        /// wraps them onto a new row or column when WrapContents is true.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        /// <summary>
        /// Seventeen UcShortCutButton fields follow, from UcBank to UcTolid, all of the same user
        /// control type from AccountingUi.UC.
        /// </summary>
        private AccountingUi.UC.UcShortCutButton UcBank;
        private AccountingUi.UC.UcShortCutButton UcSandouq;
        private AccountingUi.UC.UcShortCutButton UcCheck;
        private AccountingUi.UC.UcShortCutButton UcSell;
        private AccountingUi.UC.UcShortCutButton UcBackSell;
        private AccountingUi.UC.UcShortCutButton UcBuy;
        private AccountingUi.UC.UcShortCutButton UcBackBuy;
        private AccountingUi.UC.UcShortCutButton UcCustomer;
        private AccountingUi.UC.UcShortCutButton UcProduct;
        private AccountingUi.UC.UcShortCutButton UcReception;
        private AccountingUi.UC.UcShortCutButton UcPardakht;
        private AccountingUi.UC.UcShortCutButton UcSanad;
        private AccountingUi.UC.UcShortCutButton UcGardeshSandouq;
        private AccountingUi.UC.UcShortCutButton UcGardeshBank;
        private AccountingUi.UC.UcShortCutButton UcGardeshTafsil;
        private AccountingUi.UC.UcShortCutButton UcResid;
        private AccountingUi.UC.UcShortCutButton UcTolid;
        /// <summary>
        /// Plain container and picture controls. Their contents are set wherever the form's
        /// controls are built.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// A Panel groups the status controls declared after it. The flowLayoutPanel3 that follows
        /// is another FlowLayoutPanel, with the same ordering and wrapping rules as
        /// flowLayoutPanel2.
        /// </summary>
        private System.Windows.Forms.Panel statusPanel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        /// <summary>
        /// The status area alternates named labels such as lblUser and lblVersion with numbered
        /// labels such as label1 and label4. Only the named ones can be told apart by their field
        /// names.
        /// </summary>
        private System.Windows.Forms.Label lblNewDate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblDbName;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label lblLkSerial;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lblCallerId;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label lblLastStatus;
        /// <summary>
        /// A PictureBox paired by name with the cmOtherDatabases ContextMenuStrip below. How the
        /// two are connected is not set by these declarations.
        /// </summary>
        private System.Windows.Forms.PictureBox picShowDatabases;
        private System.Windows.Forms.ContextMenuStrip cmOtherDatabases;
        /// <summary>
        /// UcSearchInMenuStrip is written unqualified, so it must resolve through one of the using
        /// directives, such as FormCustom.UC or AccountingUi.UC.
        /// </summary>
        private UcSearchInMenuStrip ucSearchInMenuStrip1;
        #endregion
        /// <summary>
        /// Declared with the short type name Panel, made available by using System.Windows.Forms.
        /// It is the same type as the fully qualified panels above.
        /// </summary>
        private Panel pnlMaster;

        #region Module Menu

        /// <summary>
        /// From here on, menu fields use short type names. ToolStripMenuItem and ToolStripSeparator
        /// are the same types as the fully qualified declarations earlier in the class.
        /// </summary>
        private ToolStripMenuItem mnuTransferMaliYear;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem mnuTransferDocument;

        /// <summary>
        /// Unlike the private fields around it, this one is internal. Any code in the same assembly
        /// can reach it through an FRMMain reference, not just the parts of this class.
        /// </summary>
        internal PictureBox PICLogo;

        #endregion

        /// <summary>
        /// Named like a menu item but typed as a ToolStripSeparator, like the other
        /// toolStripMenuItemN separators in this list.
        /// </summary>
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem mnuDocumentReview;
        private ToolStripMenuItem کدینگحسابهاToolStripMenuItem;
        private ToolStripMenuItem درختوارهحسابهاToolStripMenuItem;
        private ToolStripMenuItem mnuFullTree;
        private ToolStripMenuItem mnuTafsilTree;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem CMListHesab_Moein;
        private ToolStripMenuItem CMListHesab_Tafsil;
        private ToolStripMenuItem CMTafsilLevel;
        private ToolStripMenuItem CMFile;
        private ToolStripMenuItem CMUser;
        private ToolStripMenuItem CMCashier;
        private ToolStripSeparator toolStripMenuItem10;
        private ToolStripMenuItem CMChangeUser;
        private ToolStripMenuItem CMChangeMali;
        private ToolStripSeparator toolStripMenuItem11;
        private ToolStripMenuItem CMEnd;
        private ToolStripSeparator toolStripMenuItem9;
        private ToolStripMenuItem CMProducts;
        private ToolStripMenuItem Cm_BarcodeManagement;
        private ToolStripMenuItem CMListSelectedProducts;
        private ToolStripMenuItem CMDepot;
        private ToolStripMenuItem mnuPrdGroupSelectedList;
        private ToolStripMenuItem CMProductsVahed;
        /// <summary>
        /// Another non-Latin identifier. It is a normal ToolStripMenuItem and can own drop-down
        /// items like any other.
        /// </summary>
        private ToolStripMenuItem اشخاصToolStripMenuItem;
        private ToolStripMenuItem CMCustomers;
        private ToolStripMenuItem CMListSelectedCustomers;
        private ToolStripMenuItem CMSMasir;
        private ToolStripMenuItem CMSCustomer_Cards;
        private ToolStripMenuItem CMListHesabGroup;
        private ToolStripMenuItem CMListHesab_Kol;
        private ToolStripMenuItem صــــدورفــــــاکتـــورToolStripMenuItem;
        private ToolStripMenuItem CMSPishFactorAdd;
        private ToolStripMenuItem CMSellInsert;
        private ToolStripMenuItem CMSell_Res_Insert;
        private ToolStripMenuItem CMBuyInsert;
        private ToolStripSeparator toolStripMenuItem12;
        private ToolStripMenuItem CMSellBackInsert;
        private ToolStripMenuItem CMBuyBackInsert;
        private ToolStripSeparator toolStripMenuItem13;
        private ToolStripMenuItem CMSAmani_Varede;
        private ToolStripMenuItem CMSAmani_Sadere;
        private ToolStripMenuItem CMZayeat;
        private ToolStripMenuItem پخشمویرگیToolStripMenuItem;
        private ToolStripMenuItem CMVisitAdd;
        private ToolStripMenuItem CMVisitList;
        private ToolStripMenuItem عملیاتخزانهToolStripMenuItem;
        private ToolStripMenuItem CMReceptionInsert;
        private ToolStripMenuItem CMPardakhtInsert;
        private ToolStripMenuItem سندحسابداریToolStripMenuItem;
        private ToolStripMenuItem CMASanadSimpleInsert;
        private ToolStripMenuItem mnuSanadInsert;
        private ToolStripMenuItem mnuBankActivity;
        private ToolStripMenuItem CMSTolid;
        private ToolStripMenuItem CMAADDTolid;
        private ToolStripMenuItem TolidReport;
        private ToolStripMenuItem mnuTolidSummary;
        private ToolStripSeparator toolStripMenuItem14;
        private ToolStripMenuItem CMAFormulaTolidDef;
        private ToolStripMenuItem گزارشاتToolStripMenuItem;
        private ToolStripMenuItem CMReportOmomi;
        private ToolStripMenuItem CMTozieeList;
        private ToolStripMenuItem CMDPTEnteghal;
        private ToolStripMenuItem CMProductsAnbarGardani_Report;
        /// <summary>
        /// The leading underscore is part of the identifier. This is still an ordinary
        /// ToolStripMenuItem field, not a backing field for a property.
        /// </summary>
        private ToolStripMenuItem _RPTResid;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem دفتراقساطToolStripMenuItem;
        private ToolStripMenuItem CMAghsateM;
        private ToolStripMenuItem CMAghsateSH;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem CMReportSandogh;
        private ToolStripMenuItem CMReportBank;
        private ToolStripMenuItem گردشاشخاصToolStripMenuItem;
        private ToolStripMenuItem CMReportCustomers;
        private ToolStripMenuItem CMRPTCustomerTafsil;
        private ToolStripMenuItem CMRPTCust_Arzi;
        private ToolStripMenuItem گزارشاتتجمیعیToolStripMenuItem;
        private ToolStripMenuItem CM_Cust_SumSellQT;
        private ToolStripMenuItem CM_Cust_SumSellPrice;
        private ToolStripSeparator toolStripMenuItem15;
        private ToolStripMenuItem CM_Cust_SumBuyQT;
        private ToolStripMenuItem CM_Cust_SumBuyPrice;
        private ToolStripSeparator toolStripMenuItem16;
        private ToolStripMenuItem CM_Cust_SumBSellQT;
        private ToolStripMenuItem CM_Cust_SumBSellPrice;
        private ToolStripSeparator toolStripMenuItem17;
        private ToolStripMenuItem CM_Cust_SumBBuy;
        private ToolStripMenuItem CM_Cust_BBuyPrice;
        private ToolStripSeparator toolStripMenuItem18;
        private ToolStripMenuItem CM_Cust_Sood;
        private ToolStripMenuItem CMLast_Cust;
        private ToolStripMenuItem CMBedehiGeneration;
        private ToolStripMenuItem CMReportProducts;
        private ToolStripMenuItem CMProductsSood;
        private ToolStripMenuItem RPTProductCustomer;
        private ToolStripMenuItem CMProducts_UnderPointOrder;
        private ToolStripMenuItem CMProduct_Serial;
        private ToolStripMenuItem mnuSellMoghayerat;
        private ToolStripMenuItem CMSPRD_TotalReports;
        private ToolStripMenuItem CMFRMSumPishfactor;
        private ToolStripMenuItem CMFRMSumSell;
        private ToolStripMenuItem CMFRMSumBSell;
        private ToolStripMenuItem CMFRMSumBuy;
        private ToolStripMenuItem CMFRMSumBBuy;
        private ToolStripMenuItem CMFRSumMDPTEnteghal;
        private ToolStripMenuItem CMFRMSumZayeat;
        private ToolStripMenuItem CMFRMSumTolid;
        private ToolStripMenuItem گزارشاتادواریکالاهاToolStripMenuItem;
        private ToolStripMenuItem CMSPRD_FactorReports;
        /// <summary>
        /// The CM_Kardex_ fields come in pairs whose names end in QT and Dec (or dec). Each pair is
        /// two separate menu items, split up by separators such as toolStripMenuItem22.
        /// </summary>
        private ToolStripMenuItem CM_Kardex_Sell_QT;
        private ToolStripMenuItem CM_Kardex_Sell_Dec;
        private ToolStripSeparator toolStripMenuItem22;
        private ToolStripMenuItem CM_Kardex_Buy_QT;
        private ToolStripMenuItem CM_Kardex_Buy_dec;
        private ToolStripSeparator toolStripMenuItem23;
        private ToolStripMenuItem CM_Kardex_BSell_QT;
        private ToolStripMenuItem CM_Kardex_BSell_Dec;
        private ToolStripSeparator toolStripMenuItem24;
        private ToolStripMenuItem CM_Kardex_BBuy_QT;
        private ToolStripMenuItem CM_Kardex_BBuy_Dec;
        private ToolStripMenuItem CMSPRD_TolidReports;
        private ToolStripMenuItem CM_Kardex_Tolid_In_QT;
        private ToolStripMenuItem CM_Kardex_Tolid_In_Dec;
        private ToolStripSeparator toolStripMenuItem25;
        private ToolStripMenuItem CM_Kardex_Tolid_Out_QT;
        private ToolStripMenuItem CM_Kardex_Tolid_Out_Dec;
        private ToolStripMenuItem CMSPRD_OtherReports;
        private ToolStripMenuItem CM_Kardex_Sood;
        private ToolStripMenuItem CM_Kardex_Discount;
        private ToolStripMenuItem CM_Kardex_Bazaryab;
        private ToolStripSeparator toolStripMenuItem26;
        private ToolStripMenuItem CM_Kardex_GardeshQT;
        private ToolStripMenuItem CM_Kardex_Dec;
        private ToolStripSeparator toolStripMenuItem27;
        private ToolStripMenuItem CM_Kardex_ZayeatQT;
        private ToolStripMenuItem CM_Kardex_ZayeatDec;
        private ToolStripSeparator toolStripMenuItem28;
        private ToolStripMenuItem CM_Kardex_HavaleQT;
        private ToolStripMenuItem CM_Kardex_HavaleDec;
        private ToolStripMenuItem CMProductsCardex_2re;
        private ToolStripMenuItem CMProductsCardex_2re_QT;
        private ToolStripMenuItem CMProductsCardex_2re_Rial;
        private ToolStripSeparator toolStripMenuItem29;
        private ToolStripMenuItem CMProductsCardex_2re_QTRial;
        private ToolStripMenuItem CMProductsCardex;
        private ToolStripMenuItem CMProductsCardex_QT;
        private ToolStripMenuItem CMProductsCardex_Dec;
        private ToolStripSeparator toolStripMenuItem30;
        private ToolStripMenuItem CMProductsCardex_DEC_QT;
        private ToolStripMenuItem چکToolStripMenuItem;
        private ToolStripMenuItem CMCheck_BedehiTalab;
        private ToolStripMenuItem CMCheck_Monthly;
        private ToolStripMenuItem CMLottery;
        private ToolStripMenuItem CMLottery_Emtiaz;
        private ToolStripMenuItem CMLottery_Barandegan;
        private ToolStripMenuItem CMTTMS;
        private ToolStripSeparator toolStripMenuItem32;
        private ToolStripMenuItem CMRPTKol;
        private ToolStripMenuItem CMDaftarMoein;
        private ToolStripSeparator toolStripMenuItem33;
        private ToolStripMenuItem CMTafsilRPT;
        private ToolStripMenuItem CMTajmieTafsili;
        private ToolStripMenuItem CMMoein2Tafsils;
        private ToolStripMenuItem CMTafsil2Moeins;
        private ToolStripSeparator toolStripMenuItem34;
        private ToolStripMenuItem CMDaftareRozname;
        private ToolStripMenuItem CMDaftareRozname_Kol;
        private ToolStripSeparator toolStripMenuItem35;
        private ToolStripMenuItem CMTarazAzmayeshi;
        private ToolStripMenuItem CMTarazeHesab;
        private ToolStripMenuItem CMSodozian;
        private ToolStripMenuItem CMTarazname;
        private ToolStripMenuItem CMSSoodZianMonthly;
        /// <summary>
        /// CMAReportGenerator_ and CMAReportGenerator differ only by the trailing underscore. They
        /// are two separate menu item fields.
        /// </summary>
        private ToolStripMenuItem CMAReportGenerator_;
        private ToolStripMenuItem CMAReportGenerator;
        private ToolStripSeparator toolStripMenuItem36;
        /// <summary>
        /// CMPayamak_Top and CMPayamak are two separate ToolStripMenuItem fields. Their names alone
        /// do not fix which one contains the other.
        /// </summary>
        private ToolStripMenuItem CMPayamak_Top;
        private ToolStripMenuItem CMPayamak;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem CMPayamak_PhoneBook_Insert;
        private ToolStripMenuItem CMPayamak_PhoneBook;
        private ToolStripSeparator toolStripMenuItem19;
        private ToolStripMenuItem CMPayamak_SendNewMessage;
        private ToolStripMenuItem CMPayamak_RPT_Sent;
        private ToolStripMenuItem CMPayamak_RPT_OutBox;
        private ToolStripMenuItem CMPayamak_RPT_Inbox;
        /// <summary>
        /// The CMS_Web fields are separate ToolStripMenuItem instances. Their parent and child
        /// arrangement is set where the menus are built, not here.
        /// </summary>
        private ToolStripMenuItem CMS_Web;
        private ToolStripMenuItem CMS_Web_Pages;
        private ToolStripMenuItem CMS_Web_Pages_About;
        private ToolStripMenuItem CMS_Web_Pages_ContactUS;
        private ToolStripSeparator toolStripMenuItem20;
        private ToolStripMenuItem CMS_SpecialProducts;
        private ToolStripMenuItem CMS_Web_News;
        private ToolStripMenuItem CMS_Web_Maghale;
        private ToolStripMenuItem CMS_Web_PopUP;
        private ToolStripSeparator toolStripMenuItem21;
        private ToolStripMenuItem CMS_Web_FileManagement;
        private ToolStripMenuItem CMS_Web_Peyvandha;
        private ToolStripSeparator toolStripMenuItem37;
        private ToolStripMenuItem CMS_Web_ContactUS;
        private ToolStripMenuItem CMS_Web_ContactUS_Namayande;
        private ToolStripMenuItem CMS_Web_ContactUS_Estekhdam;
        private ToolStripMenuItem CMS_Web_ContactUS_Shekayat;
        private ToolStripSeparator toolStripMenuItem38;
        /// <summary>
        /// A ToolStripMenuItem like the others. What happens when it is clicked depends on its
        /// Click handler, which is not part of this declaration.
        /// </summary>
        private ToolStripMenuItem CMExecuteSQLScriptsFromWebService;
        private ToolStripMenuItem CmtDefaarshgir;
        private ToolStripMenuItem تجدیدارتباطToolStripMenuItem;
        private ToolStripMenuItem مدیریتارتباطبامشتریCRMToolStripMenuItem;

        /// <summary>
        /// The ticket menu fields are separate ToolStripMenuItem instances, and each stays null
        /// until assigned.
        /// </summary>
        private ToolStripMenuItem mnuTicketMaster;
        private ToolStripMenuItem mnuTicketPart;
        private ToolStripMenuItem mnuTicketTarget;
        private ToolStripMenuItem mnuTicket;
        private ToolStripMenuItem mnuCollingLine;
        private ToolStripMenuItem mnuCallingLog;
        private ToolStripMenuItem عملیاتانبارToolStripMenuItem;
        private ToolStripMenuItem CMProductsEnteghal;
        private ToolStripMenuItem CMProductAnbarGardani;
        private ToolStripMenuItem CMAAddResid;
        private ToolStripSeparator toolStripMenuItem39;
        private ToolStripSeparator toolStripMenuItem40;
        /// <summary>
        /// mnuSanadStatusReport and mnuSanadStatusReportNotif, declared further down, are two
        /// distinct menu items.
        /// </summary>
        private ToolStripMenuItem mnuSanadStatusReport;
        private ToolStripMenuItem mnuOrderReport;
        private ToolStripMenuItem CMReportReception;
        private ToolStripMenuItem CMReportPardakht;
        private ToolStripSeparator toolStripMenuItem41;
        private ToolStripSeparator toolStripMenuItem42;
        private ToolStripMenuItem CMRPTSanad_All;
        private ToolStripMenuItem mnuHesabReport;
        private ToolStripMenuItem mnuDafaterMali;
        private ToolStripSeparator toolStripMenuItem31;
        private ToolStripSeparator toolStripMenuItem43;
        private ToolStripMenuItem mnuBackUp;
        /// <summary>
        /// A PictureBox named alongside the mnuNotification ContextMenuStrip declared below. These
        /// declarations do not link the two.
        /// </summary>
        private PictureBox picNotification;
        private ToolStripMenuItem mnuSpecial;
        private ToolStripMenuItem mnuWage;
        private ToolStripMenuItem mnuPreBuy;
        private ToolStripMenuItem mnuAutoUpdate;
        private ToolStripMenuItem mnuCustomerRoles;
        private ToolStripMenuItem mnuVisitReport;
        private ToolStripMenuItem mnuCustomerVisitPriod;
        private ToolStripMenuItem cmManagmentIsabbel;
        private ToolStripMenuItem cmCoupon;
        private ToolStripMenuItem mnuSumKol;
        private ToolStripMenuItem mnuProductVariation;
        /// <summary>
        /// A second ContextMenuStrip, separate from CMSShow and cmOtherDatabases, with its own
        /// items.
        /// </summary>
        private ContextMenuStrip mnuNotification;
        private ToolStripMenuItem mnuVisitPriod;
        private ToolStripMenuItem mnuSanadStatusReportNotif;
        /// <summary>
        /// The depot entries are four separate menu items, two for inserting and two for listing.
        /// </summary>
        private ToolStripMenuItem mnuInsertDepotReceipt;
        private ToolStripMenuItem mnuInsertDepotHavale;
        private ToolStripMenuItem mnuDepotHavaleList;
        private ToolStripMenuItem mnuDepotReceiptList;

        /// <summary>
        /// Another ToolStripMenuItem, separate from mnuTicket and the other ticket entries above.
        /// </summary>
        private ToolStripMenuItem mnuTicketList;
        /// <summary>
        /// Typed as UcLkExpireDisplay from FormCustom.Forms. The field stays null until assigned,
        /// like every other control field here.
        /// </summary>
        private FormCustom.Forms.UcLkExpireDisplay ucLkExpireProgress1;
    }

}
