/*
 * Reads the current configuration and the signed-in user's menu rights, then switches the main
 * form's menu items on or off to match and adds a suffix to the window title for each active
 * package. The work runs in two stages. First, the data is fetched with awaits. Then every control
 * change is posted to the UI thread with BeginInvoke, and both stages are guarded by the same
 * disposal and cancellation checks. Most items follow one flag of the per-user rights record,
 * while a few follow configuration flags instead. Errors in either stage are logged and swallowed,
 * so items not yet reached keep whatever state they already had.
 */
using AccountingDal.Access;
using AccountingDal.Access.Interfaces;
using FormCustom;
using FormCustom.Menu;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.VisualBasic.ApplicationServices;
using Newtonsoft.Json;
using PacketParser.Entities;
using Softgroup.NetCalculator;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.FrmMainPartials
{
    public partial class FrmMain : AccountingBaseForm, IMasterBaseForm
    {

        /// <summary>
        /// Expects PublicData.Instance.User to be set, because its Id is read before any check
        /// runs. The token is only tested, never passed to the two selects, so a cancel requested
        /// while they run takes effect only at the checks afterwards. The method's task completes
        /// once the UI work is posted, not when that work finishes.
        /// </summary>
        private async Task UpdateUserAccessAsync(CancellationToken token)
        {
            try
            {
                // Configuration is read first and may come back null. Every use of it below goes
                // through ?. with == true, so a null config counts as every configured feature
                // being off.
                var config = await IAccAccess.ConfigAC.SelectConfigAsync();
                // The rights record depends on both the user id and the manager flag. Unlike
                // config, it is dereferenced without a null check, so a null result throws at the
                // first menu assignment inside the posted delegate. That exception is logged by
                // the inner catch and leaves every menu item unchanged.
                var menu = await IAccAccess.MenuAccessAC.SelectMenuAccessAC(PublicData.Instance.User.Id, PublicData.Instance.IsManager);
                // The title is captured here and written back at the start of the delegate, before
                // any suffix is added. The suffixes are therefore appended to this captured value
                // rather than to whatever the title holds when the delegate runs.
                var headerText = this.Text;

                // This check comes before posting because BeginInvoke on a disposed form throws.
                // An early return here skips the whole UI stage silently, with nothing logged.
                if (this.IsDisposed || token.IsCancellationRequested) return;
                // BeginInvoke queues the delegate on the thread that owns the form's handle and
                // returns at once. Exceptions raised inside the delegate therefore never reach the
                // outer catch, which is why the delegate has its own try.
                this.BeginInvoke((Action)(() =>
                  {
                      // Checked again because the form can be closed, or the token cancelled,
                      // between posting the delegate and the delegate actually running.
                      if (this.IsDisposed || token.IsCancellationRequested) return;
                      try
                      {
                          this.Text = headerText;
                          // From here on, each item's Enabled mirrors one boolean of the rights
                          // record, and the assignments run strictly in order. An exception
                          // partway through leaves earlier items updated and later ones as they
                          // were.
                          CMListSelectedProducts.Enabled = menu.PrdListSelected;
                          CMProduct_Serial.Enabled = menu.PrdSerial;
                          CMProducts.Enabled = menu.Product;
                          CMProducts_UnderPointOrder.Enabled = menu.PrdUnderPointOrder;
                          CMProductsCardex.Enabled = menu.PrdCardex;
                          CMProductsCardex_QT.Enabled = menu.PrdCardexQT;
                          CMProductsCardex_Dec.Enabled = menu.PrdCardexDec;
                          CMProductsCardex_DEC_QT.Enabled = menu.PrdCardex_DEC_QT;
                          CMProductsCardex_2re.Enabled = menu.PrdCardex2re;
                          CMProductsCardex_2re_QT.Enabled = menu.PrdCardex2reQT;
                          CMProductsCardex_2re_Rial.Enabled = menu.PrdCardex2reRial;
                          CMProductsCardex_2re_QTRial.Enabled = menu.PrdCardex2reQTRial;
                          CMProductsSood.Enabled = menu.PrdSood;
                          RPTProductCustomer.Enabled = menu.PrdCustomer;
                          CMSPRD_FactorReports.Enabled = menu.PrdFactorReports;
                          CMSPRD_TolidReports.Enabled = menu.PrdTolidReports;
                          CMSPRD_OtherReports.Enabled = menu.PrdOtherReports;
                          CMSPRD_TotalReports.Enabled = menu.PrdTotalReports;
                          CMFRMSumBBuy.Enabled = menu.PrdFRMSumBBuy;
                          CMFRMSumBSell.Enabled = menu.PrdFRMSumBSell;
                          CMFRMSumBuy.Enabled = menu.PrdFRMSumBuy;
                          CMFRMSumSell.Enabled = menu.PrdFRMSumSell;
                          CMFRMSumTolid.Enabled = menu.PrdFRMSumTolid;
                          CMFRMSumZayeat.Enabled = menu.PrdFRMSumZayeat;
                          CMFRSumMDPTEnteghal.Enabled = menu.PrdFRSumMDPTEnteghal;
                          CMFRMSumPishfactor.Enabled = menu.PrdFRMSumPishfactor;
                          CMProductAnbarGardani.Enabled = menu.PrdAnbarGardani;
                          CMProductsAnbarGardani_Report.Enabled = menu.PrdAnbarGardani_Report;
                          // A single flag, Hesab, controls both tree menu items.
                          mnuFullTree.Enabled = menu.Hesab;
                          mnuTafsilTree.Enabled = menu.Hesab;
                          CMListHesab_Kol.Enabled = menu.ListHesabKol;
                          CMListHesab_Moein.Enabled = menu.ListHesabMoein;
                          CMListHesab_Tafsil.Enabled = menu.ListHesabTafsil;
                          CMTafsilLevel.Enabled = menu.TafsilLevel;
                          CMListSelectedCustomers.Enabled = menu.CustListSelected;
                          CMCustomers.Enabled = menu.Customers;
                          CMReportCustomers.Enabled = menu.CustReport;
                          CM_Cust_SumSellQT.Enabled = menu.CustSumSellQT;
                          CM_Cust_SumSellPrice.Enabled = menu.CustSumSellPrice;
                          CM_Cust_SumBuyQT.Enabled = menu.CustSumBuyQT;
                          CM_Cust_SumBuyPrice.Enabled = menu.CustSumBuyPrice;
                          CM_Cust_SumBSellQT.Enabled = menu.CustSumBSellQT;
                          CM_Cust_SumBSellPrice.Enabled = menu.CustSumBSellPrice;
                          CM_Cust_SumBBuy.Enabled = menu.CustSumBBuy;
                          CM_Cust_BBuyPrice.Enabled = menu.CustBBuyPrice;
                          CM_Cust_Sood.Enabled = menu.CustSood;
                          CMSMasir.Enabled = menu.CustMasir;
                          CMSCustomer_Cards.Enabled = menu.CustomerCards;
                          CMDecimal.Enabled = menu.Decimal;
                          CMVisitAdd.Enabled = menu.VisitAdd;
                          CMVisitList.Enabled = menu.VisitList;
                          CMLast_Cust.Enabled = menu.LastCust;
                          CMBedehiGeneration.Enabled = menu.CustBedehiGeneration;
                          CMUser.Enabled = menu.User;
                          CMCashier.Enabled = menu.Cashier;
                          Cm_Services.Enabled = menu.Services;
                          CMDepot.Enabled = menu.Depot;
                          CMProductsEnteghal.Enabled = menu.ProductsEnteghal;
                          CMDPTEnteghal.Enabled = menu.DPTEnteghal;
                          CMAFormulaTolidDef.Enabled = menu.FormulaTolidDef;
                          CMAADDTolid.Enabled = menu.AddTolid;
                          TolidReport.Enabled = menu.TolidReport;
                          // The two title suffixes come from different sources: this one from
                          // configuration, the next one from the user's rights. With both set, the
                          // title becomes the captured text, then this suffix, then the barcode
                          // suffix; with neither set, it stays the captured text.
                          if (config?.HasTolid == true)
                          {
                              this.Text += PacketParser.Utilities.GetTranslate("- بسته تولید فعال ");
                          }
                          Cm_BarcodeManagement.Enabled = menu.BarcodeManagement;
                          // The same BarcodeManagement right both enables the item and adds the
                          // second suffix, so the title can differ between users of one
                          // installation.
                          if (menu.BarcodeManagement)
                          {
                              this.Text += PacketParser.Utilities.GetTranslate("- بسته بارکد فعال ");
                          }
                          CMSUserLog.Enabled = menu.UserLog;
                          CMSandogh.Enabled = menu.Sandogh;
                          CMReportSandogh.Enabled = menu.ReportSandogh;
                          CMBank.Enabled = menu.Bank;
                          CMReportBank.Enabled = menu.ReportBank;
                          CMHazine.Enabled = menu.Hazine;
                          CMBardasht.Enabled = menu.Bardasht;
                          CMDasteCheck.Enabled = menu.DasteCheck;
                          CMACheckA2re.Enabled = menu.CheckA2re;
                          CMCheck.Enabled = menu.Check;
                          CMACheckPrint.Enabled = menu.CheckPrint;
                          CMACheckPrintDesigner.Enabled = menu.CheckPrintDesigner;
                          CMCheck_BedehiTalab.Enabled = menu.Check_BedehiTalab;
                          CMCheck_Monthly.Enabled = menu.Check_Monthly;
                          CMCheckForm_Design.Enabled = menu.CheckForm_Design;
                          CMSPishFactorAdd.Enabled = menu.PishFactorAdd;
                          mnuPreBuy.Enabled = menu.PreBuyAdd;
                          CMSell_Res_Insert.Enabled = menu.Sell_Res_Insert;
                          CMSellInsert.Enabled = menu.SellInsert;
                          CMZayeat.Enabled = menu.Zayeat;
                          CMBuyInsert.Enabled = menu.BuyInsert;
                          CMSellBackInsert.Enabled = menu.SellBackInsert;
                          CMBuyBackInsert.Enabled = menu.BuyBackInsert;
                          CMReceptionInsert.Enabled = menu.ReceptionInsert;
                          CMReportReception.Enabled = menu.ReportReception;
                          CMPardakhtInsert.Enabled = menu.PardakhtInsert;
                          CMReportPardakht.Enabled = menu.ReportPardakht;
                          CMSAmani_Varede.Enabled = menu.Amani_Varede;
                          CMSAmani_Sadere.Enabled = menu.Amani_Sadere;
                          CMAAddResid.Enabled = menu.AddResid;
                          _RPTResid.Enabled = menu.RPTResid;
                          CMASanadSimpleInsert.Enabled = menu.SanadSimpleInsert;
                          mnuSanadInsert.Enabled = menu.SanadInsert;
                          CMRPTKol.Enabled = menu.RPTKol;
                          mnuSumKol.Enabled = menu.SumKol;
                          CMTafsilRPT.Enabled = menu.TafsilRPT;
                          CMTarazAzmayeshi.Enabled = menu.TarazAzmayeshi;
                          CMTarazname.Enabled = menu.Tarazname;
                          CMDaftareRozname.Enabled = menu.DaftareRozname;
                          CMDaftareRozname_Kol.Enabled = menu.DaftareRozname_Kol;
                          CMDaftarMoein.Enabled = menu.DaftarMoein;
                          CMSodozian.Enabled = menu.Sodozian;
                          CMSSoodZianMonthly.Enabled = menu.SoodZianMonthly;
                          CMRPTSanad_All.Enabled = menu.RPTSanad_All;
                          CMTarazeHesab.Enabled = menu.TarazeHesab;
                          CMTajmieTafsili.Enabled = menu.TajmieTafsili;
                          CMTafsil2Moeins.Enabled = menu.Tafsil2Moeins;
                          CMMoein2Tafsils.Enabled = menu.Moein2Tafsils;
                          CMTTMS.Enabled = menu.TTMS;
                          CMSettings.Enabled = menu.Settings;
                          CMBazsazi.Enabled = menu.Bazsazi;
                          CMBackup.Enabled = menu.Backup;
                          بازگردانیاطلاعاتToolStripMenuItem.Enabled = menu.Restore;
                          CMSetDateTime.Enabled = menu.SetDateTime;
                          CMSanadSort.Enabled = menu.SanadSort;
                          CMBazyabi.Enabled = menu.SanadRecovery;
                          طراحگزارشاتToolStripMenuItem.Enabled = menu.ReportGenerator;
                          CMACalc.Enabled = menu.Calc;
                          CMAYaddasht.Enabled = menu.Note;
                          CMAHelpBook.Enabled = menu.HelpBook;
                          CMSoftWareDescription.Enabled = menu.SoftWareDescription;
                          CMAActivation.Enabled = menu.Activation;
                          CMAbout.Enabled = menu.About;
                          CMModiriatPass.Enabled = menu.ModiriatPass;
                          CMMaliYearTransfer.Enabled = menu.MaliYearTransfer;
                          CMARasGiri.Enabled = menu.RasGiri;
                          CMAghsatM_Group.Enabled = menu.AghsatM_Group;
                          CMAghsateSH_Add_Group.Enabled = menu.AghsateSH_Add_Group;
                          CMAghsateSH_Add.Enabled = menu.AghsateSH_Add;
                          CMAghsateM_Add.Enabled = menu.CMAghsateM_Add;
                          CMAghsateSH.Enabled = menu.AghsateSH;
                          CMAghsateM.Enabled = menu.AghsateM;
                          CMVamPardakht.Enabled = menu.VamPardakht;

                          CMPayamak.Enabled = menu.Payamak;
                          CMPayamak_PhoneBook_Insert.Enabled = menu.Payamak_PhoneBook_Insert;
                          CMPayamak_PhoneBook.Enabled = menu.Payamak_PhoneBook;
                          CMPayamak_SendNewMessage.Enabled = menu.Payamak_SendNewMessage;
                          CMPayamak_RPT_Sent.Enabled = menu.Payamak_RPT_Sent;
                          CMPayamak_RPT_OutBox.Enabled = menu.Payamak_RPT_OutBox;
                          CMPayamak_RPT_Inbox.Enabled = menu.Payamak_RPT_Inbox;

                          CMS_Web_Pages_About.Enabled = menu.Web_Pages_About;
                          CMS_Web_Pages_ContactUS.Enabled = menu.Web_Pages_ContactUS;
                          CMS_SpecialProducts.Enabled = menu.SpecialProducts;
                          CMS_Web_News.Enabled = menu.Web_News;
                          CMS_Web_Maghale.Enabled = menu.Web_Maghale;
                          CMS_Web_PopUP.Enabled = menu.Web_PopUP;
                          CMS_Web_FileManagement.Enabled = menu.Web_FileManagement;
                          CMS_Web_Peyvandha.Enabled = menu.Web_Peyvandha;
                          CMS_Web_ContactUS.Enabled = menu.Web_ContactUS;
                          CMS_Web_ContactUS_Namayande.Enabled = menu.Web_ContactUS_Namayande;
                          CMS_Web_ContactUS_Estekhdam.Enabled = menu.Web_ContactUS_Estekhdam;
                          CMS_Web_ContactUS_Shekayat.Enabled = menu.Web_ContactUS_Shekayat;
                          CmtDefaarshgir.Enabled = menu.Sefaarshgir;

                          mnuCollingLine.Enabled = menu.CollingLine;
                          mnuCallingLog.Enabled = menu.CallingLog;
                          mnuTicketMaster.Enabled = menu.TicketMenu;
                          CMFile.Enabled = menu.CMFile;
                          پخشمویرگیToolStripMenuItem.Enabled = menu.PakhshMuyragi;
                          CMPayamak.Enabled = menu.Payamak;
                          CMAReportGenerator_.Enabled = menu.ReportGenerator;
                          CMSTolid.Enabled = menu.Tolid;
                          CMS_Web.Enabled = menu.Web;
                          CMTozieeList.Enabled = menu.TozieeList;
                          mnuVisitPriod.Enabled = menu.VisitPriod;
                          toolStripMenuItem3.Enabled = menu.PrdAdvariReport;
                          CMLottery.Enabled = menu.Lottery;
                          mnuFullTree.Enabled = menu.Hesab;
                          mnuTafsilTree.Enabled = menu.Hesab;
                          CMSMasir.Enabled = menu.CustMasir;
                          CMDecimal.Enabled = menu.Decimal;
                          // The search control is handed a new SearchInMenu built over menuStrip1
                          // on every run of this method. It happens at this point in the sequence,
                          // after most of the items above have already been updated.
                          ucSearchInMenuStrip1.Init(new Assistance.SearchInMenu(this.menuStrip1));
                          // The scale items depend on configuration only, not on the user's
                          // rights. A null config or an IsScaleEnable of false disables both of
                          // them.
                          mnuScale.Enabled = config?.IsScaleEnable == true;
                          toolStripMenuItem5.Enabled = config?.IsScaleEnable == true;
                          mnuSellMoghayerat.Enabled = menu.SellMoghayerat;
                          CMTTMS.Enabled = menu.TTMS;
                          CMDaftarMoein.Enabled = menu.DaftarMoein;
                          CMTafsilRPT.Enabled = menu.TafsilRPT;
                          CMTajmieTafsili.Enabled = menu.TajmieTafsili;
                          CMMoein2Tafsils.Enabled = menu.Moein2Tafsils;
                          CMTafsil2Moeins.Enabled = menu.Tafsil2Moeins;
                          CMDaftareRozname.Enabled = menu.DaftareRozname;
                          CMDaftareRozname_Kol.Enabled = menu.DaftareRozname_Kol;
                          CMTarazAzmayeshi.Enabled = menu.TarazAzmayeshi;
                          CMTarazeHesab.Enabled = menu.TarazeHesab;
                          CMSodozian.Enabled = menu.Sodozian;
                          CMTarazname.Enabled = menu.Tarazname;
                          CMSSoodZianMonthly.Enabled = menu.SoodZianMonthly;
                          mnuDocumentReview.Enabled = menu.DocumentReview;
                          // This item is also gated by configuration alone: a user holding every
                          // right still cannot use it unless HasAdvanceFinance is true.
                          mnuTransferDocument.Enabled = config?.HasAdvanceFinance == true;
                          mnuSpecial.Enabled = menu.SpecialInformation;
                          mnuWage.Enabled = menu.ReportWage;
                          mnuCustomerRoles.Enabled = menu.CustomerRole;
                          mnuProductVariation.Enabled = menu.ProductVariation;
                          mnuProductTax.Enabled = menu.ProductTax;
                          mnuDepotHavaleList.Enabled = menu.DepotHavale;
                          mnuDepotReceiptList.Enabled = menu.DepotReceipt;
                          mnuBankFinanceReport.Enabled = menu.BankFinance;
                          mnuLisSanadNotSend.Enabled = menu.ServerStatusReport;
                          cmCoupon.Enabled = menu.Coupon;
                          mnuDiscount.Enabled = menu.Discount;
                          mnuGift.Enabled = menu.Gift;
                          CMListHesabGroup.Enabled = menu.HesabGroupList;
                          mnuCalendar.Enabled = menu.Calendar;
                          mnuPlacement.Enabled = menu.Placement;
                          mnuBranches.Enabled = menu.Branch;
                          mnuProductPriceLevel.Enabled = menu.ProductPriceLevel;
                          mnuEvaluationReport.Enabled = menu.EvaluationReport;
                          mnuEvaluation.Enabled = menu.EvaluationInsert;
                          mnuFloatingTafsilReport.Enabled = menu.TafsilFloatingReport;
                          mnuProductGroups.Enabled = menu.ProductGroup;
                          // Final assignment. Once the delegate reaches this point without error,
                          // every listed item reflects the rights record and configuration read at
                          // the top of the method.
                          mnuFileInfoArchive.Enabled = menu.FileInfoArchive;
                      }
                      catch (Exception ex)
                      {
                          // Logs and swallows any error from the UI stage. Nothing is reported
                          // back to the caller, whose task does not wait for this stage to run.
                          WebErrorLog.Instance.StartLog(ex);
                      }
                  }));


            }
            catch (Exception ex)
            {
                // Catches failures of the two selects and of BeginInvoke itself, such as a form
                // whose handle is no longer available, and logs them. The returned task still
                // completes normally.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
