/*
 * Computes the level-one menu-permission flags from a MenuAccessConfig. The constructor copies the
 * user's rights in config.UserAccess onto boolean properties and merges each menu's report rights.
 * It gates the production menus and barcode management on the active packages and forces a long
 * list of other menus off. The setters are public, so subclasses such as clsBajeLevel3 can let
 * this constructor finish and then turn selected flags back on.
 */
using AccountingDal.Access.Accounting;
using AccountingDal.Access.Interfaces;
using PacketParser.Access;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;

namespace AccountingDal.Access.Baje
{
    public class clsBajeLevel1 :
        IMenuAccess,
        IAghsatMenuAccess,
        IChequeMenuAccess,
        ICustomerMenuAccess,
        IDepotMenuAccess,
        IHesabMenuAccess,
        IKhazaneMenuAccess,
        IOrderMenuAccess,
        IPayamakMenuAccess,
        IProductMenuAccess,
        ISanadMenuAccess,
        ITolidMenuAccess,
        IUserMenuAccess,
        IWebMenuAccess
    {
        /// <summary>
        /// Settings through SetDateTime are copied one-to-one from the user's Emkanat rights. Like
        /// every flag in this class, they are auto-properties that start false.
        /// </summary>
        public bool Settings { get; set; }
        public bool Bazsazi { get; set; }
        public bool Backup { get; set; }
        public bool Restore { get; set; }
        public bool SetDateTime { get; set; }

        /// <summary>
        /// Calc, Note, HelpBook, SoftWareDescription, Activation, About and ModiriatPass follow the
        /// Tools rights. MaliYearTransfer, CMFile, PakhshMuyragi, Lottery and Decimal are forced
        /// false whatever the user holds. Services, VisitAdd and VisitList come from their own
        /// access groups.
        /// </summary>
        public bool Calc { get; set; }
        public bool Note { get; set; }
        public bool HelpBook { get; set; }
        public bool SoftWareDescription { get; set; }
        public bool Activation { get; set; }
        public bool About { get; set; }
        public bool ModiriatPass { get; set; }
        public bool MaliYearTransfer { get; set; }
        public bool CollingLine { get; set; }
        public bool CallingLog { get; set; }
        public bool TicketMenu { get; set; }
        public bool CMFile { get; set; }
        public bool PakhshMuyragi { get; set; }
        public bool Lottery { get; set; }
        public bool Decimal { get; set; }
        public bool Services { get; set; }
        public bool VisitAdd { get; set; }
        public bool VisitList { get; set; }

        /// <summary>
        /// DasteCheck and CheckA2re are fixed false at this level, while the other check flags
        /// below follow acc.Check.
        /// </summary>
        public bool DasteCheck { get; set; }

        public bool CheckA2re { get; set; }
        public bool Check { get; set; }
        public bool CheckPrint { get; set; }
        public bool CheckPrintDesigner { get; set; }
        public bool Check_BedehiTalab { get; set; }
        public bool Check_Monthly { get; set; }
        public bool CheckForm_Design { get; set; }

        /// <summary>
        /// All four customer flags come straight from acc.Customers, whereas the many Cust* report
        /// flags further down are forced off.
        /// </summary>
        public bool Customers { get; set; }
        public bool CustReport { get; set; }
        public bool CustMasir { get; set; }
        public bool CustomerCards { get; set; }

        public bool Depot { get; set; }

        /// <summary>
        /// Hesab, the three list flags and TafsilLevel follow acc.Hesab one-to-one.
        /// </summary>
        public bool Hesab { get; set; }
        public bool ListHesabKol { get; set; }
        public bool ListHesabMoein { get; set; }
        public bool ListHesabTafsil { get; set; }
        public bool TafsilLevel { get; set; }

        public bool Sandogh { get; set; }
        public bool ReportSandogh { get; set; }

        /// <summary>
        /// Bank and ReportBank follow acc.Bank. The five Bank* operation flags declared further
        /// down all follow ManualSanad_Insert instead.
        /// </summary>
        public bool Bank { get; set; }
        public bool ReportBank { get; set; }

        /// <summary>
        /// Only Hazine and Bardasht take user rights. TafsilRPT through Sodozian are forced off at
        /// this level.
        /// </summary>
        public bool Hazine { get; set; }
        public bool Bardasht { get; set; }
        public bool TafsilRPT { get; set; }
        public bool TarazAzmayeshi { get; set; }
        public bool Tarazname { get; set; }
        public bool DaftareRozname { get; set; }
        public bool DaftareRozname_Kol { get; set; }
        public bool DaftarMoein { get; set; }
        public bool Sodozian { get; set; }


        /// <summary>
        /// Each operation pairs an Insert flag, copied from the group's Insert right, with a Report
        /// flag. The Report flag is on when either Report or ReportSelf is held.
        /// </summary>
        public bool ReceptionInsert { get; set; }
        public bool ReportReception { get; set; }

        public bool PardakhtInsert { get; set; }
        public bool ReportPardakht { get; set; }

        public bool PishFactorAdd { get; set; }
        public bool PreBuyAdd { get; set; }

        public bool RPTPishFactor { get; set; }
        public bool PreBuyReport { get; set; }

        /// <summary>
        /// Sell_Res_Insert follows Sell_Restorani, which is a separate right from Sell_Insert.
        /// </summary>
        public bool Sell_Res_Insert { get; set; }

        public bool SellInsert { get; set; }
        public bool ReportSell { get; set; }

        public bool BuyInsert { get; set; }
        public bool ReportBuy { get; set; }

        public bool SellBackInsert { get; set; }
        public bool ReportSellBack { get; set; }

        public bool BuyBackInsert { get; set; }
        public bool ReportBuyBack { get; set; }

        public bool Amani_Varede { get; set; }
        public bool Amani_VaredeReport { get; set; }
        public bool Amani_Sadere { get; set; }
        public bool Amani_SadereReport { get; set; }


        public bool TTMS { get; set; }
        public bool TozieeList { get; set; }

        /// <summary>
        /// Payamak itself is forced false, yet the six Payamak_* sub-flags below still follow
        /// acc.Payamak. They can therefore be true while this flag is false.
        /// </summary>
        public bool Payamak { get; set; }

        public bool Payamak_PhoneBook_Insert { get; set; }

        public bool Payamak_PhoneBook { get; set; }
        public bool Payamak_SendNewMessage { get; set; }

        //گزارشات
        public bool Payamak_RPT_Sent { get; set; }
        public bool Payamak_RPT_OutBox { get; set; }
        public bool Payamak_RPT_Inbox { get; set; }

        /// <summary>
        /// Of the product flags, only Product and PrdUnderPointOrder take user rights. Every other
        /// Prd* flag is forced false here, and clsBajeLevel3 later re-enables PrdAnbarGardani and
        /// PrdAnbarGardani_Report.
        /// </summary>
        public bool PrdSerialA2re { get; set; }
        public bool PrdSerial { get; set; }
        public bool Product { get; set; }
        public bool PrdCardex { get; set; }
        public bool PrdCardexQT { get; set; }
        public bool PrdCardexDec { get; set; }
        public bool PrdCardex_DEC_QT { get; set; }
        public bool PrdSood { get; set; }
        public bool PrdTotalReports { get; set; }

        public bool PrdFRMSumBBuy { get; set; }
        public bool PrdFRMSumBSell { get; set; }
        public bool PrdFRMSumBuy { get; set; }
        public bool PrdFRMSumSell { get; set; }
        public bool PrdFRMSumTolid { get; set; }
        public bool PrdFRMSumZayeat { get; set; }
        public bool PrdFRSumMDPTEnteghal { get; set; }
        public bool PrdFRMSumPishfactor { get; set; }

        public bool PrdAnbarGardani { get; set; }

        public bool PrdAnbarGardani_Report { get; set; }

        /// <summary>
        /// BarcodeManagement depends only on the active packages, and Scale only on
        /// config.IsScaleEnable. Neither reads the user's rights.
        /// </summary>
        public bool BarcodeManagement { get; set; }
        public bool Scale { get; set; }

        public bool BankBardashteNaghd { get; set; }
        public bool BankKarmozd { get; set; }
        public bool BanknBankEnteghal { get; set; }
        public bool BankVarizeNaghd { get; set; }
        public bool BankVarizeSood { get; set; }
        public bool SanadSort { get; set; }
        public bool SanadRecovery { get; set; }

        /// <summary>
        /// AddTolid, TolidReport and FormulaTolidDef need both the user's right and the
        /// Package.نسخه_فرهنگی package. SellMoghayerat, Tolid and TolidSummary are forced false.
        /// </summary>
        public bool SellMoghayerat { get; set; }
        public bool AddTolid { get; set; }
        public bool TolidReport { get; set; }
        public bool FormulaTolidDef { get; set; }
        public bool Tolid { get; set; }

        /// <summary>
        /// Cashier is on only when the user has both User_Access and User_See.
        /// </summary>
        public bool User { get; set; }
        public bool Cashier { get; set; }

        /// <summary>
        /// Each web flag follows one field of acc.ForoshgahInterneti, while the umbrella Web flag
        /// is forced false.
        /// </summary>
        public bool Web_Pages_About { get; set; }
        public bool Web_Pages_ContactUS { get; set; }
        public bool SpecialProducts { get; set; }
        public bool Web_News { get; set; }
        public bool Web_PopUP { get; set; }
        public bool Web_FileManagement { get; set; }

        public bool Web_Peyvandha { get; set; }

        public bool Web_Maghale { get; set; }

        public bool Web_ContactUS { get; set; }
        public bool Web_ContactUS_Namayande { get; set; }
        public bool Web_ContactUS_Estekhdam { get; set; }
        public bool Web_ContactUS_Shekayat { get; set; }

        public bool Sefaarshgir { get; set; }

        public bool Web { get; set; }

        public bool ReportGenerator { get; set; }
        public bool RasGiri { get; set; }

        /// <summary>
        /// All Aghsat flags and VamPardakht are forced false at this level.
        /// </summary>
        public bool AghsatM_Group { get; set; }
        public bool AghsateSH_Add_Group { get; set; }
        public bool AghsateSH_Add { get; set; }
        public bool CMAghsateM_Add { get; set; }
        public bool AghsateSH { get; set; }
        public bool AghsateM { get; set; }
        public bool VamPardakht { get; set; }


        /// <summary>
        /// Every flag from CustListSelected to RPTResid is forced false in the constructor.
        /// clsBajeLevel3 re-enables only RPTSanad_All, from Report_Asnad.
        /// </summary>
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

        /// <summary>
        /// Apart from PrdUnderPointOrder, which is set from Product_SeePointOrder, every flag from
        /// PrdListSelected through SpecialInformation is forced false.
        /// </summary>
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

        public bool PrdAdvariReport { get; set; }

        public bool TolidSummary { get; set; }

        public bool DocumentReview { get; set; }

        public bool SanadStatusReport { get; set; }

        public bool DocumentTransfer { get; set; }

        public bool SpecialInformation { get; set; }

        public bool ReportWage { get; set; }

        /// <summary>
        /// AnbarGardani_DataCallector is not assigned by this constructor, so it stays false unless
        /// a subclass or caller sets it.
        /// </summary>
        public bool AnbarGardani_DataCallector { get; set; }

        /// <summary>
        /// CustomerRole follows Role_ShowForm. ProductVariation, DepotReceipt and DepotHavale are
        /// forced false, and clsBajeLevel3 re-enables ProductVariation.
        /// </summary>
        public bool CustomerRole { get; set; }

        public bool ProductVariation { get; set; }
        public bool DepotReceipt { get; set; }
        public bool DepotHavale { get; set; }

        /// <summary>
        /// Fills every flag from the config in one pass. There is no base class, so subclasses see
        /// the finished flags when their own constructor bodies start.
        /// </summary>
        public clsBajeLevel1(MenuAccessConfig config)
        {
            // An exception here, for example a null config.UserAccess or a null access group, is
            // logged and not rethrown, and the object is still created. Flags assigned before the
            // failing line keep their values, and all later flags stay false. If acc.Hesab were
            // null, Product and the flags before it would hold, and Hesab onward would be false.
            try
            {
                // a is true only when ActivePackages is non-null and contains Package.نسخه_فرهنگی.
                // A null list makes ?. yield null, and null == true is false, so missing package
                // data turns the package-gated flags off rather than throwing.
                var a = config.ActivePackages?.Any(p => p == Package.نسخه_فرهنگی) == true;
                // b is computed the same way for Package.نسخه_حرفه_ای and drives only
                // BarcodeManagement.
                var b = config.ActivePackages?.Any(p => p == Package.نسخه_حرفه_ای) == true;
                // Access groups are read through acc without null checks, so a null group throws
                // into the catch below.
                var acc = config.UserAccess;

                // A literal false matches the default of an unassigned bool, so the flag stays off
                // whatever rights the user holds. The same applies to every literal false below.
                PrdSerialA2re = false;
                PrdSerial = false;

                DocumentReview = false;
                Product = acc.Product.Product_See;
                PrdCardex = false;
                PrdCardexQT = false;
                PrdCardexDec = false;
                PrdCardex_DEC_QT = false;
                PrdSood = false;
                PrdTotalReports = false;

                PrdFRMSumBBuy = false;
                PrdFRMSumBSell = false;
                PrdFRMSumBuy = false;
                PrdFRMSumSell = false;
                PrdFRMSumTolid = false;
                PrdFRMSumZayeat = false;
                PrdFRSumMDPTEnteghal = false;
                PrdFRMSumPishfactor = false;

                // clsBajeLevel3 later sets both of these from the AnbarGardani rights.
                PrdAnbarGardani = false;
                PrdAnbarGardani_Report = false;
                Hesab = acc.Hesab.Hesab_See;
                ListHesabKol = acc.Hesab.Hesab_Kol;
                ListHesabMoein = acc.Hesab.Hesab_Moein;
                ListHesabTafsil = acc.Hesab.Hesab_Tafsil;
                TafsilLevel = acc.Hesab.Hesab_TafsilLevel;
                Customers = acc.Customers.Customer_See;
                CustReport = acc.Customers.Customer_SeeGardesh;
                CustMasir = acc.Customers.Customer_Road;
                CustomerCards = acc.Customers.Customer_Card;
                Decimal = false;

                VisitAdd = acc.Visit.Visit_Insert;
                VisitList = acc.Visit.Visit_List;

                User = acc.User.User_See;
                // Both rights are required: User_Access true with User_See false gives false.
                Cashier = (acc.User.User_Access && acc.User.User_See) ;
                Services = acc.Services.Service_See;
                Depot = acc.Depot.Depot_See;
                // This is a package gate: Tolid_Insert true with Package.نسخه_فرهنگی inactive
                // gives false, and so does a null ActivePackages.
                AddTolid = acc.Tolid.Tolid_Insert && a;
                // The report rights are OR-ed first and then AND-ed with the package. For example,
                // ReportSelf true, Report false and the package active gives true.
                TolidReport = (acc.Tolid.Tolid_Report || acc.Tolid.Tolid_ReportSelf) && a;
                FormulaTolidDef = acc.Tolid.Tolid_Formula_Report && a;
                // No user right is checked here, so every user gets barcode management whenever
                // Package.نسخه_حرفه_ای is active.
                BarcodeManagement = b;
                Sandogh = acc.Sandogh.Sandogh_See;
                ReportSandogh = acc.Sandogh.Sandogh_SeeGardesh;
                Bank = acc.Bank.Bank_See;
                // All five bank operations share the ManualSanad_Insert right, so granting or
                // revoking it changes all five together.
                BankBardashteNaghd = acc.ManualSanad.ManualSanad_Insert;
                BankKarmozd = acc.ManualSanad.ManualSanad_Insert;
                BanknBankEnteghal = acc.ManualSanad.ManualSanad_Insert;
                BankVarizeNaghd = acc.ManualSanad.ManualSanad_Insert;
                BankVarizeSood = acc.ManualSanad.ManualSanad_Insert;
                ReportBank = acc.Bank.Bank_SeeGardesh;
                Hazine = acc.Hazine.Hazine_See;
                Bardasht = acc.Bardasht.Bardasht_See;
                DasteCheck = false;
                CheckA2re = false;

                Check = acc.Check.Check_SeeList;
                CheckPrint = acc.Check.Check_Print;
                CheckPrintDesigner = acc.Check.Check_PrintDesign;
                Check_BedehiTalab = acc.Check.Check_BedehiTalab;
                Check_Monthly = acc.Check.Check_NemodareMahiane;
                CheckForm_Design = acc.Check.Check_Vagozari_Form;
                PishFactorAdd = acc.PishFacotr.PishFactor_Insert;
                PreBuyAdd = acc.PreBuy.PreBuy_Insert;
                // Either the full or the self-only report right alone is enough to turn each
                // report flag on.
                RPTPishFactor = acc.PishFacotr.PishFactor_Report || acc.PishFacotr.PishFactor_ReportSelf;
                PreBuyReport = acc.PreBuy.PreBuy_Report || acc.PreBuy.PreBuy_ReportSelf;
                Sell_Res_Insert = acc.Sell.Sell_Restorani;
                SellInsert = acc.Sell.Sell_Insert;
                ReportSell = (acc.Sell.Sell_Report || acc.Sell.Sell_ReportSelf);
                BuyInsert = acc.Buy.Buy_Insert;
                ReportBuy = (acc.Buy.Buy_Report || acc.Buy.Buy_ReportSelf);
                SellBackInsert = acc.BackSell.BackSell_Insert;
                ReportSellBack = (acc.BackSell.BackSell_Report || acc.BackSell.BackSell_ReportSelf);
                BuyBackInsert = acc.BackBuy.BackBuy_Insert;
                ReportBuyBack = (acc.BackBuy.BackBuy_Report || acc.BackBuy.BackBuy_ReportSelf);
                ReceptionInsert = acc.Reception.Reception_Insert;
                ReportReception = (acc.Reception.Reception_Report || acc.Reception.Reception_ReportSelf);
                PardakhtInsert = acc.Pardakht.Pardakht_Insert;
                ReportPardakht = (acc.Pardakht.Pardakht_Report || acc.Pardakht.Pardakht_ReportSelf);
                Amani_Varede = acc.AmaniVarede.AmaniVarede_Insert;
                Amani_VaredeReport = (acc.AmaniVarede.AmaniVarede_Report || acc.AmaniVarede.AmaniVarede_ReportSelf);
                Amani_Sadere = acc.AmaniSadere.AmaniSadere_Insert;
                Amani_SadereReport = (acc.AmaniSadere.AmaniSadere_Report || acc.AmaniSadere.AmaniSadere_ReportSelf);
                // These flags ignore the user's rights and stay off at this level.
                TafsilRPT = false;
                TarazAzmayeshi = false;
                Tarazname = false;
                DaftareRozname = false;
                DaftareRozname_Kol = false;
                DaftarMoein = false;
                Sodozian = false;
                TTMS = false;

                Settings = acc.Emkanat.Emkanat_Tanzimat;
                Bazsazi = acc.Emkanat.Emkanat_Bazsazi;
                Backup = acc.Emkanat.Emkanat_Backup;
                Restore = acc.Emkanat.Emkanat_Restore;
                SetDateTime = acc.Emkanat.Emkanat_DateTime;
                // SanadSort is fixed false, while SanadRecovery follows the Emkanat_Bazyabi right.
                SanadSort = false;
                SanadRecovery = acc.Emkanat.Emkanat_Bazyabi;
                Calc = acc.Tools.Tools_Calculator;
                Note = acc.Tools.Tools_Notebook;
                HelpBook = acc.Tools.Tools_Rahnama;
                SoftWareDescription = acc.Tools.Tools_Software;
                Activation = acc.Tools.Tools_Activate;
                About = acc.Tools.Tolls_About;
                ModiriatPass = acc.Tools.Tools_AdminPass;
                MaliYearTransfer = false;
                // Payamak stays false here even though the sub-flags set next may be true.
                Payamak = false;

                Payamak_PhoneBook_Insert = acc.Payamak.Payamak_Mokhatab;
                Payamak_PhoneBook = acc.Payamak.Payamak_Daftarche;
                Payamak_SendNewMessage = acc.Payamak.Payamak_Send;
                Payamak_RPT_Sent = acc.Payamak.Payamak_Ersali;
                Payamak_RPT_OutBox = acc.Payamak.Payamak_DarErsal;
                Payamak_RPT_Inbox = acc.Payamak.Payamak_Daryafti;

                Web_Pages_About = acc.ForoshgahInterneti.ForoshgahInterneti_DarbareMa;
                Web_Pages_ContactUS = acc.ForoshgahInterneti.ForoshgahInterneti_TamasBaMA;
                SpecialProducts = acc.ForoshgahInterneti.ForoshgahInterneti_KalahayeVizhe;
                Web_News = acc.ForoshgahInterneti.ForoshgahInterneti_Akhbar;
                Web_Maghale = acc.ForoshgahInterneti.ForoshgahInterneti_Maghalat;
                Web_PopUP = acc.ForoshgahInterneti.ForoshgahInterneti_Etelayie;
                Web_FileManagement = acc.ForoshgahInterneti.ForoshgahInterneti_Tasavir;
                Web_Peyvandha = acc.ForoshgahInterneti.ForoshgahInterneti_PeyvandHa;
                // Web_ContactUS and Web_Pages_ContactUS read different rights,
                // ForoshgahInterneti_TamasBaMA2 and ForoshgahInterneti_TamasBaMA.
                Web_ContactUS = acc.ForoshgahInterneti.ForoshgahInterneti_TamasBaMA2;
                Web_ContactUS_Namayande = acc.ForoshgahInterneti.ForoshgahInterneti_Namayandegi;
                Web_ContactUS_Estekhdam = acc.ForoshgahInterneti.ForoshgahInterneti_Estekhdami;
                Web_ContactUS_Shekayat = acc.ForoshgahInterneti.ForoshgahInterneti_Shekayat;
                Sefaarshgir = acc.ForoshgahInterneti.ForoshgahInterneti_Sefareshgir;

                CollingLine = acc.Crm.Crm_LineMangment;
                CallingLog = acc.Crm.Crm_CallLog;
                TicketMenu = acc.Crm.Crm_Support;

                // Besides Product, this is the only product flag that reads a user right at this
                // level.
                PrdUnderPointOrder = acc.Product.Product_SeePointOrder;

                CustomerRole = acc.CustomerRole.Role_ShowForm;

                CMFile = false;
                PakhshMuyragi = false;
                Tolid = false;
                TolidSummary = false;

                Web = false;
                TozieeList = false;
                Lottery = false;
                // Scale comes from the config switch IsScaleEnable, not from the user's rights.
                Scale = config.IsScaleEnable;
                SellMoghayerat = false;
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
                // clsBajeLevel3 overwrites this with Report_Asnad after this constructor returns.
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
                PrdAdvariReport = false;
                SanadStatusReport = false;
                DocumentTransfer = false;
                SpecialInformation = false;

                ReportWage = false;

                // clsBajeLevel3 also re-enables this one, from ProductVariation_ShowForm.
                ProductVariation = false;
                DepotReceipt = false;
                DepotHavale = false;

            }
            catch (Exception x)
            {

                // The exception is logged with an empty message template and not rethrown. The
                // caller therefore gets a partly filled object with no signal of the failure.
                Log.Error(x, "");
            }
        }
    }
}
