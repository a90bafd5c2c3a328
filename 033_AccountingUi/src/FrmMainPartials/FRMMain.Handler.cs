/*
 * Sets which main-form menu items a user may open, and builds the window title, from a permission
 * object and an optional package configuration. Each item's Enabled copies one boolean right from
 * the IMenuAccess argument. The production items also need Package.Tolid in config.ActivePackages,
 * and the scale items depend only on config.IsScaleEnable. The title is reset to the header text
 * and may then get translated suffixes. Because the title is reset first, calling the method again
 * replaces the suffixes rather than adding more.
 */
using AccountingDal.Access;
using AccountingDal.Access.Interfaces;
using AccountingUi.Assistance;
using FormCustom.Menu;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Linq;
using System.Windows.Forms;

namespace AccountingUi.FrmMainPartials;
public partial class FRMMain
{
    /// <summary>
    /// All three parameters default to null, so a caller can pass only what it has. The permission
    /// object is read on nearly every line, while a null config simply leaves the package-gated and
    /// scale items disabled. For example, ApplyMenuAccess("Main", rights) enables items by rights
    /// alone, except production and scale items, which stay off.
    /// </summary>
    public void ApplyMenuAccess(string? headerText=null, IMenuAccess? _menu=null, MenuAccessConfig? config = null)
    {
        // The whole pass runs inside one try block. If an exception is thrown partway, items
        // handled before it keep their new Enabled state and the remaining items keep their
        // previous state. The title keeps whatever has been built up to that point.
        try
        {

            // The title is assigned rather than appended. This clears any suffix left by an
            // earlier call before the package suffixes below are added again.
            Text = headerText;
            // From here each line copies one boolean right onto one menu item. Where two items
            // share a right, such as the two tree menus on Hesab, they are enabled and disabled
            // together.
            this.CMListSelectedProducts.Enabled = _menu.PrdListSelected;
            this.CMProduct_Serial.Enabled = _menu.PrdSerial;
            this.CMProducts.Enabled = _menu.Product;
            this.CMProducts_UnderPointOrder.Enabled = _menu.PrdUnderPointOrder;
            this.CMProductsCardex.Enabled = _menu.PrdCardex;
            this.CMProductsCardex_QT.Enabled = _menu.PrdCardexQT;
            this.CMProductsCardex_Dec.Enabled = _menu.PrdCardexDec;
            this.CMProductsCardex_DEC_QT.Enabled = _menu.PrdCardex_DEC_QT;
            this.CMProductsCardex_2re.Enabled = _menu.PrdCardex2re;
            this.CMProductsCardex_2re_QT.Enabled = _menu.PrdCardex2reQT;
            this.CMProductsCardex_2re_Rial.Enabled = _menu.PrdCardex2reRial;
            this.CMProductsCardex_2re_QTRial.Enabled = _menu.PrdCardex2reQTRial;
            this.CMProductsSood.Enabled = _menu.PrdSood;
            this.RPTProductCustomer.Enabled = _menu.PrdCustomer;
            this.CMSPRD_FactorReports.Enabled = _menu.PrdFactorReports;
            this.CMSPRD_TolidReports.Enabled = _menu.PrdTolidReports;
            this.CMSPRD_OtherReports.Enabled = _menu.PrdOtherReports;
            this.CMSPRD_TotalReports.Enabled = _menu.PrdTotalReports;
            this.CMFRMSumBBuy.Enabled = _menu.PrdFRMSumBBuy;
            this.CMFRMSumBSell.Enabled = _menu.PrdFRMSumBSell;
            this.CMFRMSumBuy.Enabled = _menu.PrdFRMSumBuy;
            this.CMFRMSumSell.Enabled = _menu.PrdFRMSumSell;
            this.CMFRMSumTolid.Enabled = _menu.PrdFRMSumTolid;
            this.CMFRMSumZayeat.Enabled = _menu.PrdFRMSumZayeat;
            this.CMFRSumMDPTEnteghal.Enabled = _menu.PrdFRSumMDPTEnteghal;
            this.CMFRMSumPishfactor.Enabled = _menu.PrdFRMSumPishfactor;
            this.CMProductAnbarGardani.Enabled = _menu.PrdAnbarGardani;
            this.CMProductsAnbarGardani_Report.Enabled = _menu.PrdAnbarGardani_Report;
            // Both tree views are governed by the single Hesab right, so a user sees both or
            // neither.
            this.mnuFullTree.Enabled = _menu.Hesab;
            this.mnuTafsilTree.Enabled = _menu.Hesab;
            this.CMListHesab_Kol.Enabled = _menu.ListHesabKol;
            this.CMListHesab_Moein.Enabled = _menu.ListHesabMoein;
            this.CMListHesab_Tafsil.Enabled = _menu.ListHesabTafsil;
            this.CMTafsilLevel.Enabled = _menu.TafsilLevel;
            this.CMListSelectedCustomers.Enabled = _menu.CustListSelected;
            this.CMCustomers.Enabled = _menu.Customers;
            this.CMReportCustomers.Enabled = _menu.CustReport;
            this.CM_Cust_SumSellQT.Enabled = _menu.CustSumSellQT;
            this.CM_Cust_SumSellPrice.Enabled = _menu.CustSumSellPrice;
            this.CM_Cust_SumBuyQT.Enabled = _menu.CustSumBuyQT;
            this.CM_Cust_SumBuyPrice.Enabled = _menu.CustSumBuyPrice;
            this.CM_Cust_SumBSellQT.Enabled = _menu.CustSumBSellQT;
            this.CM_Cust_SumBSellPrice.Enabled = _menu.CustSumBSellPrice;
            this.CM_Cust_SumBBuy.Enabled = _menu.CustSumBBuy;
            this.CM_Cust_BBuyPrice.Enabled = _menu.CustBBuyPrice;
            this.CM_Cust_Sood.Enabled = _menu.CustSood;
            this.CMSMasir.Enabled = _menu.CustMasir;
            this.CMSCustomer_Cards.Enabled = _menu.CustomerCards;
            this.CMDecimal.Enabled = _menu.Decimal;
            this.CMVisitAdd.Enabled = _menu.VisitAdd;
            this.CMVisitList.Enabled = _menu.VisitList;
            this.CMLast_Cust.Enabled = _menu.LastCust;
            this.CMBedehiGeneration.Enabled = _menu.CustBedehiGeneration;
            this.CMUser.Enabled = _menu.User;
            this.CMCashier.Enabled = _menu.Cashier;
            this.Cm_Services.Enabled = _menu.Services;
            this.CMDepot.Enabled = _menu.Depot;
            this.CMProductsEnteghal.Enabled = _menu.ProductsEnteghal;
            this.CMDPTEnteghal.Enabled = _menu.DPTEnteghal;
            // These two values are overwritten below, where the production-package condition is
            // combined with the right. Only the later assignment takes effect, so any change to
            // who can add production records or view production reports belongs in the combined
            // lines.
            this.CMAADDTolid.Enabled = _menu.AddTolid;
            this.TolidReport.Enabled = _menu.TolidReport;
            this.CMAFormulaTolidDef.Enabled = _menu.FormulaTolidDef;
            // These two entries also need the production package. They are disabled when config
            // or its ActivePackages is null, or when Package1 is not in the list. For example, a
            // user with the AddTolid right but without Package1 active sees CMAADDTolid disabled.
            this.CMAADDTolid.Enabled = _menu.AddTolid && (config?.ActivePackages?.Any(q => q == Package.Tolid) ?? false);
            this.TolidReport.Enabled = _menu.TolidReport && (config?.ActivePackages?.Any(q => q == Package.Tolid) ?? false);
            // Comparing with == true turns the nullable result into false when config or
            // ActivePackages is null. The production suffix is therefore added only when the
            // package list actually contains Package.Tolid.
            if (config?.ActivePackages?.Any(q => q == Package.Tolid) == true)
                Text += Utilities.GetTranslate("- بسته تولید فعال ");
            this.Cm_BarcodeManagement.Enabled = _menu.BarcodeManagement;
            // The barcode suffix depends on the user's BarcodeManagement right, not on the package
            // configuration. With the production package active and this right granted, both
            // suffixes are appended in that order.
            if (_menu.BarcodeManagement)
                Text += Utilities.GetTranslate("- بسته بارکد فعال ");
            this.CMSUserLog.Enabled = _menu.UserLog;
            this.CMSandogh.Enabled = _menu.Sandogh;
            this.CMReportSandogh.Enabled = _menu.ReportSandogh;
            this.CMBank.Enabled = _menu.Bank;
            this.CMReportBank.Enabled = _menu.ReportBank;
            this.CMHazine.Enabled = _menu.Hazine;
            this.CMBardasht.Enabled = _menu.Bardasht;
            this.CMDasteCheck.Enabled = _menu.DasteCheck;
            this.CMACheckA2re.Enabled = _menu.CheckA2re;
            this.CMCheck.Enabled = _menu.Check;
            this.CMACheckPrint.Enabled = _menu.CheckPrint;
            this.CMACheckPrintDesigner.Enabled = _menu.CheckPrintDesigner;
            this.CMCheck_BedehiTalab.Enabled = _menu.Check_BedehiTalab;
            this.CMCheck_Monthly.Enabled = _menu.Check_Monthly;
            this.CMCheckForm_Design.Enabled = _menu.CheckForm_Design;
            this.CMSPishFactorAdd.Enabled = _menu.PishFactorAdd;
            this.mnuPreBuy.Enabled = _menu.PreBuyAdd;
            this.CMSell_Res_Insert.Enabled = _menu.Sell_Res_Insert;
            this.CMSellInsert.Enabled = _menu.SellInsert;
            this.CMZayeat.Enabled = _menu.Zayeat;
            this.CMBuyInsert.Enabled = _menu.BuyInsert;
            this.CMSellBackInsert.Enabled = _menu.SellBackInsert;
            this.CMBuyBackInsert.Enabled = _menu.BuyBackInsert;
            this.CMReceptionInsert.Enabled = _menu.ReceptionInsert;
            this.CMReportReception.Enabled = _menu.ReportReception;
            this.CMPardakhtInsert.Enabled = _menu.PardakhtInsert;
            this.CMReportPardakht.Enabled = _menu.ReportPardakht;
            this.CMSAmani_Varede.Enabled = _menu.Amani_Varede;
            this.CMSAmani_Sadere.Enabled = _menu.Amani_Sadere;
            this.CMAAddResid.Enabled = _menu.AddResid;
            this._RPTResid.Enabled = _menu.RPTResid;
            this.CMASanadSimpleInsert.Enabled = _menu.SanadSimpleInsert;
            this.mnuSanadInsert.Enabled = _menu.SanadInsert;
            this.CMRPTKol.Enabled = _menu.RPTKol;
            this.CMTafsilRPT.Enabled = _menu.TafsilRPT;
            this.CMTarazAzmayeshi.Enabled = _menu.TarazAzmayeshi;
            this.CMTarazname.Enabled = _menu.Tarazname;
            this.CMDaftareRozname.Enabled = _menu.DaftareRozname;
            this.CMDaftareRozname_Kol.Enabled = _menu.DaftareRozname_Kol;
            this.CMDaftarMoein.Enabled = _menu.DaftarMoein;
            this.CMSodozian.Enabled = _menu.Sodozian;
            this.CMSSoodZianMonthly.Enabled = _menu.SoodZianMonthly;
            this.CMRPTSanad_All.Enabled = _menu.RPTSanad_All;
            this.CMTarazeHesab.Enabled = _menu.TarazeHesab;
            this.CMTajmieTafsili.Enabled = _menu.TajmieTafsili;
            this.CMTafsil2Moeins.Enabled = _menu.Tafsil2Moeins;
            this.CMMoein2Tafsils.Enabled = _menu.Moein2Tafsils;
            this.CMTTMS.Enabled = _menu.TTMS;
            this.CMSettings.Enabled = _menu.Settings;
            this.CMBazsazi.Enabled = _menu.Bazsazi;
            this.CMBackup.Enabled = _menu.Backup;
            // The item name is used as it stands. Its state follows the Restore right.
            this.بازگردانیاطلاعاتToolStripMenuItem.Enabled = _menu.Restore;
            this.CMSetDateTime.Enabled = _menu.SetDateTime;
            this.CMSanadSort.Enabled = _menu.SanadSort;
            this.CMBazyabi.Enabled = _menu.SanadRecovery;
            // This item and CMAReportGenerator_ further down both follow the ReportGenerator
            // right, so the two always agree.
            this.طراحگزارشاتToolStripMenuItem.Enabled = _menu.ReportGenerator;
            this.CMACalc.Enabled = _menu.Calc;
            this.CMAYaddasht.Enabled = _menu.Note;
            this.CMAHelpBook.Enabled = _menu.HelpBook;
            this.CMSoftWareDescription.Enabled = _menu.SoftWareDescription;
            this.CMAActivation.Enabled = _menu.Activation;
            this.CMAbout.Enabled = _menu.About;
            this.CMModiriatPass.Enabled = _menu.ModiriatPass;
            this.CMMaliYearTransfer.Enabled = _menu.MaliYearTransfer;
            this.CMARasGiri.Enabled = _menu.RasGiri;
            this.CMAghsatM_Group.Enabled = _menu.AghsatM_Group;
            this.CMAghsateSH_Add_Group.Enabled = _menu.AghsateSH_Add_Group;
            this.CMAghsateSH_Add.Enabled = _menu.AghsateSH_Add;
            this.CMAghsateM_Add.Enabled = _menu.CMAghsateM_Add;
            this.CMAghsateSH.Enabled = _menu.AghsateSH;
            this.CMAghsateM.Enabled = _menu.AghsateM;
            this.CMVamPardakht.Enabled = _menu.VamPardakht;
            this.CMPayamak.Enabled = _menu.Payamak;
            this.CMPayamak_PhoneBook_Insert.Enabled = _menu.Payamak_PhoneBook_Insert;
            this.CMPayamak_PhoneBook.Enabled = _menu.Payamak_PhoneBook;
            this.CMPayamak_SendNewMessage.Enabled = _menu.Payamak_SendNewMessage;
            this.CMPayamak_RPT_Sent.Enabled = _menu.Payamak_RPT_Sent;
            this.CMPayamak_RPT_OutBox.Enabled = _menu.Payamak_RPT_OutBox;
            this.CMPayamak_RPT_Inbox.Enabled = _menu.Payamak_RPT_Inbox;
            this.CMS_Web_Pages_About.Enabled = _menu.Web_Pages_About;
            this.CMS_Web_Pages_ContactUS.Enabled = _menu.Web_Pages_ContactUS;
            this.CMS_SpecialProducts.Enabled = _menu.SpecialProducts;
            this.CMS_Web_News.Enabled = _menu.Web_News;
            this.CMS_Web_Maghale.Enabled = _menu.Web_Maghale;
            this.CMS_Web_PopUP.Enabled = _menu.Web_PopUP;
            this.CMS_Web_FileManagement.Enabled = _menu.Web_FileManagement;
            this.CMS_Web_Peyvandha.Enabled = _menu.Web_Peyvandha;
            this.CMS_Web_ContactUS.Enabled = _menu.Web_ContactUS;
            this.CMS_Web_ContactUS_Namayande.Enabled = _menu.Web_ContactUS_Namayande;
            this.CMS_Web_ContactUS_Estekhdam.Enabled = _menu.Web_ContactUS_Estekhdam;
            this.CMS_Web_ContactUS_Shekayat.Enabled = _menu.Web_ContactUS_Shekayat;
            // The item name and the right name are spelled differently but are paired here. The
            // item follows Sefaarshgir.
            this.CmtDefaarshgir.Enabled = _menu.Sefaarshgir;
            this.mnuCollingLine.Enabled = _menu.CollingLine;
            this.mnuCallingLog.Enabled = _menu.CallingLog;
            this.mnuTicketMaster.Enabled = _menu.TicketMenu;
            this.CMFile.Enabled = _menu.CMFile;
            // The item name is used as it stands. It is driven by the PakhshMuyragi right.
            this.پخشمویرگیToolStripMenuItem.Enabled = _menu.PakhshMuyragi;
            // CMPayamak is assigned the same Payamak value as earlier, so its final state is
            // unchanged.
            this.CMPayamak.Enabled = _menu.Payamak;
            this.CMAReportGenerator_.Enabled = _menu.ReportGenerator;
            // CMSTolid follows only the user's Tolid right. Unlike the add and report items above,
            // it is not checked against the active package list.
            this.CMSTolid.Enabled = _menu.Tolid;
            this.CMS_Web.Enabled = _menu.Web;
            this.CMTozieeList.Enabled = _menu.TozieeList;
            this.toolStripMenuItem3.Enabled = _menu.PrdAdvariReport;
            this.CMLottery.Enabled = _menu.Lottery;
            // This assignment and the following ones repeat rights already applied above with the
            // same sources. The resulting Enabled states are identical to the earlier ones.
            this.mnuFullTree.Enabled = _menu.Hesab;
            this.mnuTafsilTree.Enabled = _menu.Hesab;
            this.CMSMasir.Enabled = _menu.CustMasir;
            this.CMDecimal.Enabled = _menu.Decimal;
            // A new SearchInMenu is built over menuStrip1 and handed to the search control on
            // every call. It runs after most of the Enabled flags have already been applied.
            ucSearchInMenuStrip1.Init(new SearchInMenu(menuStrip1));
            // The scale menu and toolStripMenuItem5 depend only on configuration, not on a user
            // right. With config null, or with IsScaleEnable false, both are disabled.
            mnuScale.Enabled = config?.IsScaleEnable ?? false;
            toolStripMenuItem5.Enabled = config?.IsScaleEnable ?? false;
            // SellMoghayerat is applied only here and not in the earlier block of sales items.
            this.mnuSellMoghayerat.Enabled = _menu.SellMoghayerat;
            this.CMTTMS.Enabled = _menu.TTMS;
            this.CMRPTKol.Enabled = _menu.RPTKol;
            this.CMDaftarMoein.Enabled = _menu.DaftarMoein;
            this.CMTafsilRPT.Enabled = _menu.TafsilRPT;
            this.CMTajmieTafsili.Enabled = _menu.TajmieTafsili;
            this.CMMoein2Tafsils.Enabled = _menu.Moein2Tafsils;
            this.CMTafsil2Moeins.Enabled = _menu.Tafsil2Moeins;
            this.CMDaftareRozname.Enabled = _menu.DaftareRozname;
            this.CMDaftareRozname_Kol.Enabled = _menu.DaftareRozname_Kol;
            this.CMTarazAzmayeshi.Enabled = _menu.TarazAzmayeshi;
            this.CMTarazeHesab.Enabled = _menu.TarazeHesab;
            this.CMSodozian.Enabled = _menu.Sodozian;
            this.CMTarazname.Enabled = _menu.Tarazname;
            this.CMSSoodZianMonthly.Enabled = _menu.SoodZianMonthly;

            // These document items are driven by DocumentReview, DocumentTransfer and
            // SpecialInformation. Each right affects one item only.
            this.mnuDocumentReview.Enabled = _menu.DocumentReview;
            this.mnuTransferDocument.Enabled = _menu.DocumentTransfer;
            this.mnuSpecial.Enabled = _menu.SpecialInformation;

            // These items follow the wage, customer role, product variation and depot rights. Each
            // right maps to one menu item.
            this.mnuWage.Enabled = _menu.ReportWage;
            this.mnuCustomerRoles.Enabled = _menu.CustomerRole;
            this.mnuProductVariation.Enabled = _menu.ProductVariation;
            this.mnuDepotHavaleList.Enabled = _menu.DepotHavale;
            this.mnuDepotReceiptList.Enabled = _menu.DepotReceipt;


        }
        catch (Exception e)
        {
            // The exception is logged with an empty message template and is not rethrown. The
            // caller cannot tell that the menu state may be only partly applied, and the log entry
            // is the only record of the failure.
            Serilog.Log.Error(e, "");

        }
    }
}
