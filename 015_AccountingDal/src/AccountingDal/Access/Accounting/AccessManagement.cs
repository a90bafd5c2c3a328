/*
 * Turns a MenuAccessConfig into a flat set of boolean flags, one per menu entry, which the menu
 * interfaces expose to callers. clsPrimaryAccess reads the active package list once, then copies
 * or combines the per-section permissions from config.UserAccess into its properties. It also
 * fixes some entries to true and sets a long licence block to false. clsProfessionalAccess passes
 * the same config to its base constructor and then reassigns a further group of flags from the
 * same UserAccess sections, so its values replace the base values for those properties. Both
 * constructors catch and log any exception instead of throwing, so construction completes with
 * whatever flags were set before the failure.
 */
using PacketParser.Access;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;

namespace AccountingDal.Access.Accounting
{
    /// <summary>
    /// Holds one settable flag per menu entry and implements each of the menu interfaces listed, so
    /// one instance can be handed out as any single section's view. Every value is decided in the
    /// constructor from the config passed in, but the public setters let a holder change entries
    /// afterwards.
    /// </summary>
    public class clsPrimaryAccess : Interfaces.IMenuAccess, Interfaces.IAghsatMenuAccess,
    Interfaces.IChequeMenuAccess, Interfaces.ICustomerMenuAccess, Interfaces.IDepotMenuAccess, Interfaces.IHesabMenuAccess, Interfaces.IKhazaneMenuAccess,
    Interfaces.IOrderMenuAccess, Interfaces.IPayamakMenuAccess, Interfaces.IProductMenuAccess, Interfaces.ISanadMenuAccess,
    Interfaces.ITolidMenuAccess, Interfaces.IUserMenuAccess, Interfaces.IWebMenuAccess
    {
        /// <summary>
        /// Flags in this group start false through their initializers, so any flag the constructor
        /// never reaches, for example after an exception, stays off.
        /// </summary>
        public bool Settings { get; set; } = false;
        public bool Bazsazi { get; set; } = false;
        public bool Backup { get; set; } = false;
        public bool Restore { get; set; } = false;
        public bool SetDateTime { get; set; } = false;
        public bool Calc { get; set; } = false;
        public bool Note { get; set; } = false;
        public bool HelpBook { get; set; } = false;
        public bool SoftWareDescription { get; set; } = false;
        public bool Activation { get; set; } = false;
        public bool About { get; set; } = false;
        public bool ModiriatPass { get; set; } = false;
        public bool MaliYearTransfer { get; set; } = false;

        public bool CollingLine { get; set; } = false;
        public bool CallingLog { get; set; } = false;
        public bool TicketMenu { get; set; } = false;

        public bool CMFile { get; set; } = false;
        public bool PakhshMuyragi { get; set; } = false;
        public bool Lottery { get; set; } = false;
        public bool Decimal { get; set; } = false;

        public bool Services { get; set; } = false;
        public bool VisitAdd { get; set; } = false;
        public bool VisitList { get; set; } = false;

        #region "cheque"
        public bool DasteCheck { get; set; } = false;
        public bool CheckA2re { get; set; } = false;
        public bool Check { get; set; } = false;
        public bool CheckPrint { get; set; } = false;
        public bool CheckPrintDesigner { get; set; } = false;
        public bool Check_BedehiTalab { get; set; } = false;
        public bool Check_Monthly { get; set; } = false;
        public bool CheckForm_Design { get; set; } = false;
        #endregion
        #region "customers"
        public bool Customers { get; set; } = false;
        public bool CustReport { get; set; } = false;
        public bool CustMasir { get; set; } = false;
        public bool CustomerCards { get; set; } = false;
        #endregion
        #region "depot"
        public bool Depot { get; set; } = false;
        #endregion
        #region "Hesabdari"
        public bool Hesab { get; set; } = false;
        public bool ListHesabKol { get; set; } = false;
        public bool ListHesabMoein { get; set; } = false;
        public bool ListHesabTafsil { get; set; } = false;
        public bool TafsilLevel { get; set; } = false;
        public bool Sandogh { get; set; } = false;
        public bool ReportSandogh { get; set; } = false;
        public bool Bank { get; set; } = false;
        public bool ReportBank { get; set; } = false;
        public bool Hazine { get; set; } = false;
        public bool Bardasht { get; set; } = false;
        public bool TafsilRPT { get; set; } = false;
        public bool TarazAzmayeshi { get; set; } = false;
        public bool Tarazname { get; set; } = false;
        public bool DaftareRozname { get; set; } = false;
        public bool DaftareRozname_Kol { get; set; } = false;
        public bool DaftarMoein { get; set; } = false;
        public bool Sodozian { get; set; } = false;
        #endregion
        #region "khazane"
        public bool ReceptionInsert { get; set; } = false;
        public bool ReportReception { get; set; } = false;
        public bool PardakhtInsert { get; set; } = false;
        public bool ReportPardakht { get; set; } = false;

        #endregion
        #region "orders"
        public bool PishFactorAdd { get; set; } = false;
        public bool PreBuyAdd { get; set; } = false;
        public bool RPTPishFactor { get; set; } = false;
        public bool PreBuyReport { get; set; } = false;
        #endregion
        #region "factors"
        public bool Sell_Res_Insert { get; set; } = false;
        public bool SellInsert { get; set; } = false;
        public bool ReportSell { get; set; } = false;
        public bool BuyInsert { get; set; } = false;
        public bool ReportBuy { get; set; } = false;
        public bool SellBackInsert { get; set; } = false;
        public bool ReportSellBack { get; set; } = false;
        public bool BuyBackInsert { get; set; } = false;
        public bool ReportBuyBack { get; set; } = false;

        public bool Amani_Varede { get; set; } = false;
        public bool Amani_VaredeReport { get; set; } = false;

        public bool Amani_Sadere { get; set; } = false;
        public bool Amani_SadereReport { get; set; } = false;
        #endregion

        #region "payamak"
        public bool TTMS { get; set; } = false;
        public bool TozieeList { get; set; } = false;

        public bool Payamak { get; set; } = false;
        public bool Payamak_PhoneBook_Insert { get; set; } = false;
        public bool Payamak_PhoneBook { get; set; } = false;
        public bool Payamak_SendNewMessage { get; set; } = false;
        public bool Payamak_RPT_Sent { get; set; } = false;
        public bool Payamak_RPT_OutBox { get; set; } = false;
        public bool Payamak_RPT_Inbox { get; set; } = false;
        #endregion
        #region "Product"
        public bool PrdSerialA2re { get; set; } = false;
        public bool PrdSerial { get; set; } = false;
        public bool PrdTotalReports { get; set; } = false;
        public bool Product { get; set; } = false;
        public bool PrdCardex { get; set; } = false;
        public bool PrdCardexQT { get; set; } = false;
        public bool PrdCardexDec { get; set; } = false;
        public bool PrdCardex_DEC_QT { get; set; } = false;
        public bool PrdSood { get; set; } = false;
        public bool PrdFRMSumBBuy { get; set; } = false;
        public bool PrdFRMSumBSell { get; set; } = false;
        public bool PrdFRMSumBuy { get; set; } = false;
        public bool PrdFRMSumSell { get; set; } = false;
        public bool PrdFRMSumTolid { get; set; } = false;
        public bool PrdFRMSumZayeat { get; set; } = false;
        public bool PrdFRSumMDPTEnteghal { get; set; } = false;
        public bool PrdFRMSumPishfactor { get; set; } = false;
        public bool PrdAnbarGardani { get; set; } = false;
        public bool PrdAnbarGardani_Report { get; set; } = false;
        public bool BarcodeManagement { get; set; } = false;
        public bool Scale { get; set; } = false;

        #endregion
        #region "sanad"
        public bool BankBardashteNaghd { get; set; } = false;
        public bool BankKarmozd { get; set; } = false;
        public bool BanknBankEnteghal { get; set; } = false;
        public bool BankVarizeNaghd { get; set; } = false;
        public bool BankVarizeSood { get; set; } = false;
        public bool SanadSort { get; set; } = false;
        public bool SanadRecovery { get; set; } = false;
        public bool SellMoghayerat { get; set; } = false;
        #endregion
        #region "Tolid""

        public bool AddTolid { get; set; } = false;
        public bool TolidReport { get; set; } = false;
        public bool FormulaTolidDef { get; set; } = false;
        public bool Tolid { get; set; } = false;
        #endregion
        #region "users"
        public bool User { get; set; } = false;
        public bool Cashier { get; set; } = false;
        #endregion
        #region "Web"
        public bool Web_Pages_About { get; set; } = false;
        public bool Web_Pages_ContactUS { get; set; } = false;
        public bool SpecialProducts { get; set; } = false;
        public bool Web_News { get; set; } = false;
        public bool Web_Maghale { get; set; } = false;
        public bool Web_PopUP { get; set; } = false;
        public bool Web_FileManagement { get; set; } = false;
        public bool Web_Peyvandha { get; set; } = false;
        public bool Web_ContactUS { get; set; } = false;
        public bool Web_ContactUS_Namayande { get; set; } = false;
        public bool Web_ContactUS_Estekhdam { get; set; } = false;
        public bool Web_ContactUS_Shekayat { get; set; } = false;
        public bool Sefaarshgir { get; set; } = false;
        public bool Web { get; set; } = false;
        #endregion
        #region "License"

        /// <summary>
        /// From here on most flags have no initializer, but a bool still starts false; the
        /// constructor's License block also assigns most of them false explicitly.
        /// </summary>
        public bool ReportGenerator { get; set; }
        #endregion
        #region "MediumLicense"
        /// <summary>
        /// The constructor sets every flag in this group false; a constructor that runs later, in a
        /// class deriving from this one, can turn some of them back on.
        /// </summary>
        public bool RasGiri { get; set; }
        public bool AghsatM_Group { get; set; }
        public bool AghsateSH_Add_Group { get; set; }
        public bool AghsateSH_Add { get; set; }
        public bool CMAghsateM_Add { get; set; }
        public bool AghsateSH { get; set; }
        public bool AghsateM { get; set; }
        public bool VamPardakht { get; set; }
        public bool CustListSelected { get; set; }
        public bool CustSumSellQT { get; set; }
        public bool CustSumSellPrice { get; set; }
        public bool CustSumBuyQT { get; set; }
        public bool CustSumBuyPrice { get; set; }
        public bool CustSumBSellQT { get; set; }
        public bool CustSumBSellPrice { get; set; }
        public bool CustSumBBuy { get; set; }
        public bool CustBBuyPrice { get; set; }
        public bool CustSood { get; set; }
        public bool LastCust { get; set; }
        public bool CustBedehiGeneration { get; set; }
        public bool ProductsEnteghal { get; set; }
        public bool DPTEnteghal { get; set; }
        public bool RPTKol { get; set; }
        public bool SoodZianMonthly { get; set; }
        public bool RPTSanad_All { get; set; }
        public bool TarazeHesab { get; set; }
        public bool TajmieTafsili { get; set; }
        public bool Tafsil2Moeins { get; set; }
        public bool Moein2Tafsils { get; set; }
        public bool Zayeat { get; set; }
        public bool RPTZayeat { get; set; }
        public bool AddResid { get; set; }
        public bool RPTResid { get; set; }
        public bool PrdListSelected { get; set; }
        public bool PrdUnderPointOrder { get; set; }
        public bool PrdCardex2re { get; set; }
        public bool PrdCardex2reQT { get; set; }
        public bool PrdCardex2reRial { get; set; }
        public bool PrdCardex2reQTRial { get; set; }
        public bool PrdCustomer { get; set; }
        public bool PrdFactorReports { get; set; }
        public bool PrdTolidReports { get; set; }
        public bool PrdOtherReports { get; set; }
        public bool SandoghSandoghEnteghal { get; set; }
        public bool SanadSimpleInsert { get; set; }
        public bool SanadInsert { get; set; }
        public bool UserLog { get; set; }
        #endregion
        public bool PrdAdvariReport { get; set; }
        /// <summary>
        /// Set only inside the constructor because of the private setter, from
        /// config.ActivePackages; the production flags are ANDed with this value.
        /// </summary>
        public bool HasTolidPackage { get; private set; }
        /// <summary>
        /// True only when the active package list contains Package.Scale; BarcodeManagement copies
        /// it, while the Scale flag follows a separate config value.
        /// </summary>
        public bool HasBarcodePackage { get; private set; }
        /// <summary>
        /// Mirrors TolidReport; it is assigned right after that flag in the constructor.
        /// </summary>
        public bool TolidSummary { get; set; }
        public bool DocumentReview { get; set; } = false;
        public bool SanadStatusReport { get; set; }
        public bool DocumentTransfer { get; set; } = false;
        public bool SpecialInformation { get; set; } = false;
        public bool ReportWage { get; set; } = false;

        public bool AnbarGardani_DataCallector { get; set; } = false;
        public bool CustomerRole { get; set; } = false;
        public bool ProductVariation { get; set; } = false;
        public bool DepotReceipt { get; set; } = false;
        public bool DepotHavale { get; set; } = false;
        /// <summary>
        /// Fills the flags from config in one pass. Order matters only where a flag is derived from
        /// one assigned earlier: the production flags read HasTolidPackage, and TolidSummary reads
        /// TolidReport.
        /// </summary>
        public clsPrimaryAccess(MenuAccessConfig config)
        {
            // Any exception in the body, such as a null UserAccess section, jumps straight to the
            // catch. Flags assigned before that point keep their new values, and the rest keep
            // their initial false.
            try
            {


                // The null-conditional turns a missing package list into null, and null == true is
                // false. So HasTolidPackage is false when the list is null and when it lacks
                // Package.Tolid; a list containing only Package.Tolid gives true.
                HasTolidPackage = config.ActivePackages?.Any(q => q == Package.Tolid) == true;
                HasBarcodePackage = config.ActivePackages?.Any(q => q == Package.Scale) == true;
                // accessLevel and each section read from it are used without null checks, so a
                // null there throws on first use and lands in the catch.
                var accessLevel = config.UserAccess;

                // Each flag copies one permission, and several entries share a source. For
                // example, Product_Cardex turns all four cardex entries on or off together.
                Product = accessLevel.Product.Product_See;
                PrdCardex = accessLevel.Product.Product_Cardex;
                PrdCardexQT = accessLevel.Product.Product_Cardex;
                PrdCardexDec = accessLevel.Product.Product_Cardex;
                PrdCardex_DEC_QT = accessLevel.Product.Product_Cardex;
                PrdSood = accessLevel.Product.Product_SodoZian;
                // One Product_RPT_SumReports permission drives the total-report entry and each
                // per-document sum form below.
                PrdTotalReports = accessLevel.Product.Product_RPT_SumReports;
                PrdFRMSumBBuy = accessLevel.Product.Product_RPT_SumReports;
                PrdFRMSumBSell = accessLevel.Product.Product_RPT_SumReports;
                PrdFRMSumBuy = accessLevel.Product.Product_RPT_SumReports;
                PrdFRMSumSell = accessLevel.Product.Product_RPT_SumReports;
                PrdFRMSumTolid = accessLevel.Product.Product_RPT_SumReports;
                PrdFRMSumZayeat = accessLevel.Product.Product_RPT_SumReports;
                PrdFRSumMDPTEnteghal = accessLevel.Product.Product_RPT_SumReports;
                PrdFRMSumPishfactor = accessLevel.Product.Product_RPT_SumReports;
                // The two AnbarGardani entries come from their own section rather than Product:
                // the Insert permission drives the entry form, and the See permission drives the
                // report.
                PrdAnbarGardani = accessLevel.AnbarGardani.AnbarGardani_Insert;
                PrdAnbarGardani_Report = accessLevel.AnbarGardani.AnbarGardani_See;

                Hesab = accessLevel.Hesab.Hesab_See;
                ListHesabKol = accessLevel.Hesab.Hesab_Kol;
                ListHesabMoein = accessLevel.Hesab.Hesab_Moein;
                ListHesabTafsil = accessLevel.Hesab.Hesab_Tafsil;
                TafsilLevel = accessLevel.Hesab.Hesab_TafsilLevel;

                // Customer entries map one-to-one onto the Customers section: See, SeeGardesh,
                // Road and Card.
                Customers = accessLevel.Customers.Customer_See;
                CustReport = accessLevel.Customers.Customer_SeeGardesh;
                CustMasir = accessLevel.Customers.Customer_Road;
                CustomerCards = accessLevel.Customers.Customer_Card;

                // Visit entries come from the Visit section; Services and Depot below each take a
                // single See permission.
                VisitAdd = accessLevel.Visit.Visit_Insert;
                VisitList = accessLevel.Visit.Visit_List;

                User = accessLevel.User.User_See;
                // Cashier needs both User_Access and User_See. For example, User_See true with
                // User_Access false shows User but hides Cashier.
                Cashier = accessLevel.User.User_Access && accessLevel.User.User_See;

                Services = accessLevel.Services.Service_See;
                Depot = accessLevel.Depot.Depot_See;

                // Production entries need both the user permission and the Tolid package. Without
                // the package they stay false whatever the permissions say.
                AddTolid = accessLevel.Tolid.Tolid_Insert && HasTolidPackage;
                // Either the full or the self-only report permission is enough, and then the
                // package gate applies. For example, (false || true) && true gives true, and (true
                // || true) && false gives false.
                TolidReport = (accessLevel.Tolid.Tolid_Report || accessLevel.Tolid.Tolid_ReportSelf) && HasTolidPackage;
                // Must follow the TolidReport assignment; reading that flag earlier would copy its
                // initial false.
                TolidSummary = TolidReport;
                FormulaTolidDef = accessLevel.Tolid.Tolid_Formula_Report && HasTolidPackage;

                #region Barcode
                // Driven by the package alone, with no per-user permission involved.
                BarcodeManagement = HasBarcodePackage;
                #endregion

                // Fund and bank entries take their See and SeeGardesh permissions from their own
                // sections.
                Sandogh = accessLevel.Sandogh.Sandogh_See;
                ReportSandogh = accessLevel.Sandogh.Sandogh_SeeGardesh;

                Bank = accessLevel.Bank.Bank_See;
                // The five bank transaction entries all follow the single ManualSanad_Insert
                // permission rather than the Bank section, so granting manual documents grants all
                // five.
                BankBardashteNaghd = accessLevel.ManualSanad.ManualSanad_Insert;
                BankKarmozd = accessLevel.ManualSanad.ManualSanad_Insert;
                BanknBankEnteghal = accessLevel.ManualSanad.ManualSanad_Insert;
                BankVarizeNaghd = accessLevel.ManualSanad.ManualSanad_Insert;
                BankVarizeSood = accessLevel.ManualSanad.ManualSanad_Insert;
                ReportBank = accessLevel.Bank.Bank_SeeGardesh;

                Hazine = accessLevel.Hazine.Hazine_See;

                Bardasht = accessLevel.Bardasht.Bardasht_See;

                DasteCheck = accessLevel.DasteCheck.DasteCheck_See;
                // CheckA2re and Check both come from Check_SeeList and always match.
                CheckA2re = accessLevel.Check.Check_SeeList;
                Check = accessLevel.Check.Check_SeeList;
                CheckPrint = accessLevel.Check.Check_Print;
                CheckPrintDesigner = accessLevel.Check.Check_PrintDesign;
                Check_BedehiTalab = accessLevel.Check.Check_BedehiTalab;
                Check_Monthly = accessLevel.Check.Check_NemodareMahiane;
                CheckForm_Design = accessLevel.Check.Check_Vagozari_Form;


                PishFactorAdd = accessLevel.PishFacotr.PishFactor_Insert;
                PreBuyAdd = accessLevel.PreBuy.PreBuy_Insert;
                // Report flags here and below accept either the general report permission or the
                // self-only one. A user who may only see their own documents still gets the menu
                // entry: false || true gives true.
                RPTPishFactor = accessLevel.PishFacotr.PishFactor_Report || accessLevel.PishFacotr.PishFactor_ReportSelf;
                PreBuyReport = accessLevel.PreBuy.PreBuy_Report || accessLevel.PreBuy.PreBuy_ReportSelf;

                // Sell_Res_Insert comes from Sell_Restorani, a separate permission from the
                // ordinary sell insert.
                Sell_Res_Insert = accessLevel.Sell.Sell_Restorani;
                SellInsert = accessLevel.Sell.Sell_Insert;
                ReportSell = accessLevel.Sell.Sell_Report || accessLevel.Sell.Sell_ReportSelf;
                BuyInsert = accessLevel.Buy.Buy_Insert;
                ReportBuy = accessLevel.Buy.Buy_Report || accessLevel.Buy.Buy_ReportSelf;
                SellBackInsert = accessLevel.BackSell.BackSell_Insert;
                ReportSellBack = accessLevel.BackSell.BackSell_Report || accessLevel.BackSell.BackSell_ReportSelf;
                BuyBackInsert = accessLevel.BackBuy.BackBuy_Insert;
                ReportBuyBack = accessLevel.BackBuy.BackBuy_Report || accessLevel.BackBuy.BackBuy_ReportSelf;

                // Receipt and payment entries follow the same pattern: an Insert permission for
                // entry and a Report or ReportSelf pair for the report.
                ReceptionInsert = accessLevel.Reception.Reception_Insert;
                ReportReception = accessLevel.Reception.Reception_Report || accessLevel.Reception.Reception_ReportSelf;
                PardakhtInsert = accessLevel.Pardakht.Pardakht_Insert;
                ReportPardakht = accessLevel.Pardakht.Pardakht_Report || accessLevel.Pardakht.Pardakht_ReportSelf;

                Amani_Varede = accessLevel.AmaniVarede.AmaniVarede_Insert;
                Amani_VaredeReport = accessLevel.AmaniVarede.AmaniVarede_Report || accessLevel.AmaniVarede.AmaniVarede_ReportSelf;
                Amani_Sadere = accessLevel.AmaniSadere.AmaniSadere_Insert;
                Amani_SadereReport = accessLevel.AmaniSadere.AmaniSadere_Report || accessLevel.AmaniSadere.AmaniSadere_ReportSelf;

                TafsilRPT = accessLevel.Reports.Report_Tafsil;
                TarazAzmayeshi = accessLevel.Reports.Report_TarazAzmayeshi;
                Tarazname = accessLevel.Reports.Report_Tarazname;
                // Both daily-journal entries share Report_Rozname.
                DaftareRozname = accessLevel.Reports.Report_Rozname;
                DaftareRozname_Kol = accessLevel.Reports.Report_Rozname;
                DaftarMoein = accessLevel.Reports.Report_Moein;
                Sodozian = accessLevel.Reports.Report_SodoZian;
                // TTMS is taken from the Reports section although the flag sits in the payamak
                // group.
                TTMS = accessLevel.Reports.Report_TTMS;

                // SanadSort and SanadRecovery come from the Emkanat section alongside the
                // settings, rebuild, backup, restore and date-time entries.
                Settings = accessLevel.Emkanat.Emkanat_Tanzimat;
                Bazsazi = accessLevel.Emkanat.Emkanat_Bazsazi;
                Backup = accessLevel.Emkanat.Emkanat_Backup;
                Restore = accessLevel.Emkanat.Emkanat_Restore;
                SetDateTime = accessLevel.Emkanat.Emkanat_DateTime;
                SanadSort = accessLevel.Emkanat.Emkanat_SanadSort;
                SanadRecovery = accessLevel.Emkanat.Emkanat_Bazyabi;

                Calc = accessLevel.Tools.Tools_Calculator;
                Note = accessLevel.Tools.Tools_Notebook;
                HelpBook = accessLevel.Tools.Tools_Rahnama;
                SoftWareDescription = accessLevel.Tools.Tools_Software;
                Activation = accessLevel.Tools.Tools_Activate;
                About = accessLevel.Tools.Tolls_About;
                ModiriatPass = accessLevel.Tools.Tools_AdminPass;
                MaliYearTransfer = accessLevel.Tools.Tools_MaliYearTransfer;

                // Each SMS entry maps to one permission of the Payamak section.
                Payamak = accessLevel.Payamak.Payamak_Payamak;
                Payamak_PhoneBook_Insert = accessLevel.Payamak.Payamak_Mokhatab;
                Payamak_PhoneBook = accessLevel.Payamak.Payamak_Daftarche;
                Payamak_SendNewMessage = accessLevel.Payamak.Payamak_Send;
                Payamak_RPT_Sent = accessLevel.Payamak.Payamak_Ersali;
                Payamak_RPT_OutBox = accessLevel.Payamak.Payamak_DarErsal;
                Payamak_RPT_Inbox = accessLevel.Payamak.Payamak_Daryafti;

                // Web entries each map to one ForoshgahInterneti permission; the master Web flag
                // is not among them and is fixed to true below.
                Web_Pages_About = accessLevel.ForoshgahInterneti.ForoshgahInterneti_DarbareMa;
                Web_Pages_ContactUS = accessLevel.ForoshgahInterneti.ForoshgahInterneti_TamasBaMA;

                SpecialProducts = accessLevel.ForoshgahInterneti.ForoshgahInterneti_KalahayeVizhe;
                Web_News = accessLevel.ForoshgahInterneti.ForoshgahInterneti_Akhbar;
                Web_Maghale = accessLevel.ForoshgahInterneti.ForoshgahInterneti_Maghalat;
                Web_PopUP = accessLevel.ForoshgahInterneti.ForoshgahInterneti_Etelayie;
                Web_FileManagement = accessLevel.ForoshgahInterneti.ForoshgahInterneti_Tasavir;
                Web_Peyvandha = accessLevel.ForoshgahInterneti.ForoshgahInterneti_PeyvandHa;
                // Web_ContactUS uses the separate TamasBaMA2 permission, distinct from the one
                // behind Web_Pages_ContactUS above.
                Web_ContactUS = accessLevel.ForoshgahInterneti.ForoshgahInterneti_TamasBaMA2;
                Web_ContactUS_Namayande = accessLevel.ForoshgahInterneti.ForoshgahInterneti_Namayandegi;
                Web_ContactUS_Estekhdam = accessLevel.ForoshgahInterneti.ForoshgahInterneti_Estekhdami;
                Web_ContactUS_Shekayat = accessLevel.ForoshgahInterneti.ForoshgahInterneti_Shekayat;
                Sefaarshgir = accessLevel.ForoshgahInterneti.ForoshgahInterneti_Sefareshgir;

                // CRM entries come from the Crm section: line management, call log and support.
                CollingLine = accessLevel.Crm.Crm_LineMangment;
                CallingLog = accessLevel.Crm.Crm_CallLog;
                TicketMenu = accessLevel.Crm.Crm_Support;

                // CustomerRole reads Role_ShowForm from its own section, not from Customers.
                CustomerRole = accessLevel.CustomerRole.Role_ShowForm;


                // These entries ignore the user's permissions and are fixed to true.
                CMFile = true;
                PakhshMuyragi = true;
                Tolid = true;
                Web = true;
                TozieeList = true;
                Lottery = true;
                // Scale follows config.IsScaleEnable, independently of HasBarcodePackage and the
                // active package list.
                Scale = config.IsScaleEnable;
                SellMoghayerat = true;

                // PrdAdvariReport and DocumentReview are also switched on for every user at this
                // level.
                PrdAdvariReport = true;
                DocumentReview = true;
                #region "License"
                // Every flag in this block is forced false, including ones with no permission
                // lookup in this class, such as Decimal, DepotReceipt and ReportWage.
                ReportGenerator = false;
                RasGiri = false;
                AghsatM_Group = false;
                AghsateSH_Add_Group = false;
                AghsateSH_Add = false;
                CMAghsateM_Add = false;
                AghsateSH = false;
                AghsateM = false;
                VamPardakht = false;
                CustListSelected = false;
                CustSumSellQT = false;
                CustSumSellPrice = false;
                CustSumBuyQT = false;
                CustSumBuyPrice = false;
                CustSumBSellQT = false;
                CustSumBSellPrice = false;
                CustSumBBuy = false;
                CustBBuyPrice = false;
                CustSood = false;
                LastCust = false;
                CustBedehiGeneration = false;
                ProductsEnteghal = false;
                DPTEnteghal = false;
                RPTKol = false;
                SoodZianMonthly = false;
                RPTSanad_All = false;
                TarazeHesab = false;
                TajmieTafsili = false;
                Tafsil2Moeins = false;
                Moein2Tafsils = false;
                Zayeat = false;
                RPTZayeat = false;
                AddResid = false;
                RPTResid = false;
                PrdListSelected = false;
                PrdUnderPointOrder = false;
                PrdCardex2re = false;
                PrdCardex2reQT = false;
                PrdCardex2reRial = false;
                PrdCardex2reQTRial = false;
                PrdCustomer = false;
                PrdFactorReports = false;
                PrdTolidReports = false;
                PrdOtherReports = false;
                SandoghSandoghEnteghal = false;
                SanadSimpleInsert = false;
                SanadInsert = false;
                UserLog = false;
                SanadStatusReport = false;
                Decimal = false;
                PrdSerialA2re = false;
                PrdSerial = false;
                DocumentTransfer = false;
                SpecialInformation = false;
                ReportWage = false;
                AnbarGardani_DataCallector = false;
                ProductVariation = false;
                DepotReceipt = false;
                DepotHavale = false;
                #endregion
            }
            catch (Exception excp)
            {
                // The exception is logged with an empty message and swallowed. The caller receives
                // a partly filled object and gets no error.
                Log.Error(excp, "");
            }
        }
    }

    /// <summary>
    /// Builds on clsMediumAccess and, once that constructor has run with the same config,
    /// overwrites a further set of selection-list, report, log and depot flags from the user's
    /// permissions.
    /// </summary>
    public class clsProfessionalAccess : clsMediumAccess, Interfaces.IMenuAccess, Interfaces.IAghsatMenuAccess,
    Interfaces.IChequeMenuAccess, Interfaces.ICustomerMenuAccess, Interfaces.IDepotMenuAccess, Interfaces.IHesabMenuAccess, Interfaces.IKhazaneMenuAccess,
    Interfaces.IOrderMenuAccess, Interfaces.IPayamakMenuAccess, Interfaces.IProductMenuAccess, Interfaces.ISanadMenuAccess,
    Interfaces.ITolidMenuAccess, Interfaces.IUserMenuAccess, Interfaces.IWebMenuAccess
    {
        /// <summary>
        /// base(config) runs first, so each assignment here replaces whatever value the base
        /// constructor left for that property.
        /// </summary>
        public clsProfessionalAccess(MenuAccessConfig config) : base(config)
        {
            try
            {
                // Reads config.UserAccess again; a null section makes the try jump to the catch,
                // so this block's remaining flags keep their base values.
                var accessLevel = config.UserAccess;

                // The selection-list entries for products and customers each read their own
                // SelectionList permission.
                PrdListSelected = accessLevel.Product.Product_SelectionList;
                // All four 2re cardex variants follow the same Product_Cardex permission, like the
                // cardex flags assigned in clsPrimaryAccess.
                PrdCardex2re = accessLevel.Product.Product_Cardex;
                PrdCardex2reQT = accessLevel.Product.Product_Cardex;
                PrdCardex2reRial = accessLevel.Product.Product_Cardex;
                PrdCardex2reQTRial = accessLevel.Product.Product_Cardex;
                // Factor, production and other product reports each have their own permission,
                // unlike the shared sum-report permission in clsPrimaryAccess.
                PrdFactorReports = accessLevel.Product.Product_RPT_Factors;
                PrdTolidReports = accessLevel.Product.Product_RPT_Tolid;
                PrdOtherReports = accessLevel.Product.Product_RPT_OtherReports;

                CustListSelected = accessLevel.Customers.Customer_SelectionList;
                // The Buy, BSell and BBuy reports each drive a quantity/price pair from one
                // permission; for Sell only the quantity flag is assigned here, and
                // CustSumSellPrice keeps the value it had after the base constructor.
                CustSumSellQT = accessLevel.Customers.Customer_Sell_Report;
                CustSumBuyQT = accessLevel.Customers.Customer_Buy_Report;
                CustSumBuyPrice = accessLevel.Customers.Customer_Buy_Report;
                CustSumBSellQT = accessLevel.Customers.Customer_BSell_Report;
                CustSumBSellPrice = accessLevel.Customers.Customer_BSell_Report;
                CustSumBBuy = accessLevel.Customers.Customer_BBuy_Report;
                CustBBuyPrice = accessLevel.Customers.Customer_BBuy_Report;
                CustSood = accessLevel.Customers.Customer_Sood_Report;
                LastCust = accessLevel.Customers.Customer_Last_Report;
                CustBedehiGeneration = accessLevel.Customers.Customer_Bedehi_Generation;

                // UserLog comes from the Tools section's Tools_Log permission.
                UserLog = accessLevel.Tools.Tools_Log;

                // SoodZianMonthly shares Report_SodoZian with the Sodozian flag set in
                // clsPrimaryAccess, so both always match when that class is the ancestor.
                SoodZianMonthly = accessLevel.Reports.Report_SodoZian;
                TarazeHesab = accessLevel.Reports.Report_TarazeHesabha;
                TajmieTafsili = accessLevel.Reports.Report_TajmieTafsili;
                Tafsil2Moeins = accessLevel.Reports.Report_Tafsil2Moeins;
                Moein2Tafsils = accessLevel.Reports.Report_Moein2Tafsils;
                // ReportGenerator comes from Tools_ReportDesign, not from the Reports section.
                ReportGenerator = accessLevel.Tools.Tools_ReportDesign;
                // SanadStatusReport reads ShowForm from the SanadStatus section.
                SanadStatusReport = accessLevel.SanadStatus.SanadStatus_ShowForm;

                // The depot receipt and havale entries each read ShowForm from their own section.
                DepotReceipt = accessLevel.DepotReceipt.ShowForm;
                DepotHavale = accessLevel.DepotHavale.ShowForm;
            }
            catch (Exception ex)
            {
                // Logged with an empty message and swallowed, as in clsPrimaryAccess, so a failure
                // leaves the later flags at their base values.
                Log.Error(ex, "");
            }
        }
    }
}
