/*
 * Menu and timer event handlers for the main accounting window. Most handlers build a report
 * filter, list or entry form bound to ContextGuid (and usually Access) and hand it to
 * Master.DisplayFrm. Groups of handlers share one form and differ only in the enum value they
 * pass, such as a report type, document kind, account level or message box. Two timers poll in the
 * background: one starts an external scale executable when the current cashier has scale listening
 * on and no matching process runs, and the other opens an editor for each pending document master.
 * CreateReportGeneratorOnDesigner adds a menu item for each untyped report definition and names it
 * after the report's Guid, and CMSBarcodeManagment_X_Click reads that Guid back from the clicked
 * item's name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Aghsat;
using AccountingUi.BarCode;
using AccountingUi.factor;
using AccountingUi.Hesab.Forms;
using AccountingUi.Hesab.Forms.KOL;
using AccountingUi.Hesab.Forms.Tafsil;
using AccountingUi.Lottery;
using AccountingUi.Report.Customers.Reports;
using AccountingUi.Report.Customers.SUMCust;
using AccountingUi.Report.Filter_Forms;
using AccountingUi.Report.ReportGenarator.Forms;
using AccountingUi.Sell_.Forms;
using AccountingUi.Selection;
using AccountingUi.SanadUi;
using AccountingUi.ShortCutManagement;
using AccountingUi.Visit_Tour;
using AccountingUi.Check;
using AccountingUi.Web;
using EntityCache;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PayamakUi;
using Serilog;
using Serilog.Context;
using TimeAttendanceDAL.Dal.DALNENORSanad;
using OrderBusiness = EntityCache.Business.OrderBusiness;

namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain : AccountingBaseForm, IMasterBaseForm
    {
        #region form controls

        /// <summary>
        /// Each Kardex handler below opens the same FRMFilterRPTProductsGlobal form. The only
        /// argument that changes between them is the RPTProductsReportType member, so adding
        /// another Kardex entry means copying a handler and swapping that enum value.
        /// </summary>
        private void CM_Kardex_Bazaryab_Click(
            object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new AccountingUi.products.FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.KardexBazaryabi_QAddedSubed, Access),
                true);
        }

        private void CM_Kardex_GardeshQT_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new AccountingUi.products.FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.KardexGardeshMoojodi_QAddedSubed, Access),
                true);
        }

        private void CM_Kardex_Dec_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new AccountingUi.products.FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.KardexGardeshMoojodi_Decs, Access),
                true);
        }

        /// <summary>
        /// The Zayeat, Havale and Tolid handlers come in pairs whose report types end in _QT and
        /// _Dec. Within a pair the arguments are identical apart from that suffix, so a change to
        /// one member usually belongs in its partner too.
        /// </summary>
        private void CM_Kardex_ZayeatQT_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new AccountingUi.products.FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.Rpt_Zayeat_QT, Access),
                true);
        }

        private void CM_Kardex_ZayeatDec_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new AccountingUi.products.FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.Rpt_Zayeat_Dec, Access),
                true);
        }

        private void CM_Kardex_HavaleQT_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new AccountingUi.products.FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.Rpt_Havale_QT, Access),
                true);
        }

        private void CM_Kardex_HavaleDec_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new AccountingUi.products.FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.Rpt_Havale_Dec, Access),
                true);
        }

        private void CM_Kardex_Tolid_In_QT_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new AccountingUi.products.FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.Rpt_Tolid_DaryaftazAnbar_Faghat_QT, Access),
                true);
        }

        private void CM_Kardex_Tolid_In_Dec_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new AccountingUi.products.FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.Rpt_Tolid_DaryaftazAnbar_Faghat_Dec, Access),
                true);
        }

        /// <summary>
        /// This pair uses the Rpt_Tolid_ErsalbeMostaghiy_* members. The different line wrapping is
        /// the only thing that sets it apart from the handlers above.
        /// </summary>
        private void CM_Kardex_Tolid_Out_QT_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new AccountingUi.products.FRMFilterRPTProductsGlobal(
                    ContextGuid,
                    RPTProductsReportType.Rpt_Tolid_ErsalbeMostaghiy_Faghat_QT, Access
                ),
                true);
        }

        private void CM_Kardex_Tolid_Out_Dec_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new AccountingUi.products.FRMFilterRPTProductsGlobal(
                    ContextGuid, RPTProductsReportType.Rpt_Tolid_ErsalbeMostaghiy_Faghat_Dec, Access
                ),
                true);
        }

        /// <summary>
        /// Opens the log filter form, which receives Access but no report type.
        /// </summary>
        private void CMSUserLog_Click(
            object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(new FRMFilterLog(ContextGuid, Access), true);
        }

        /// <summary>
        /// Builds a ShortCut helper over menuStrip1, keyed by this form's Name, and calls
        /// DisplaySettings before awaiting ProgressAsync in that order. Because the handler is
        /// async void, the try/catch is what keeps an exception from either call from being raised
        /// on the UI message loop.
        /// </summary>
        private async void CMSShortCutKeys_Click(
            object sender,
            EventArgs? e)
        {
            try
            {
                var cls = new ShortCut(ContextGuid, menuStrip1, this.Name);
                cls.DisplaySettings(this);
                await cls.ProgressAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// The FRMSum_Filter handlers share one form and differ only in the Document kind. This one
        /// passes RFactorSell; the others further down pass BackRFactorSell, Tolid, Zayeat,
        /// BackRFactorBuy, RFactorBuy and PishFactorSell.
        /// </summary>
        private void CMFRMSumSell_Click(object sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                        new AccountingUi.Products.Report.Sum.FRMSum_Filter(ContextGuid, Document.RFactorSell, Access),
                        true);
        }

        /// <summary>
        /// The Payamak forms take only ContextGuid and no Access. FrmPayamakMain is opened here
        /// without an Enuc argument, and the report items below open it with Sent, OutBox or Inbox.
        /// </summary>
        private void CMPayamak_Click(
            object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(new FrmPayamakMain(ContextGuid) { }, true);
        }

        /// <summary>
        /// Opens the phone-book entry form; CMPayamak_PhoneBook_Click opens the list form from the
        /// same namespace.
        /// </summary>
        private void CMPayamak_PhoneBook_Insert_Click(
            object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new PayamakUi.Forms.FRMPhoneBook.FRMPhoneBook(ContextGuid), true);
        }

        private void CMPayamak_PhoneBook_Click(
            object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new PayamakUi.Forms.FRMPhoneBook.FRMPhonebookList(ContextGuid), true);
        }

        /// <summary>
        /// Opens the message send form from the FRMOprate namespace.
        /// </summary>
        private void CMPayamak_SendNewMessage_Click(
            object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new PayamakUi.Forms.FRMOprate.FRMSend(ContextGuid)
                , true);
        }

        /// <summary>
        /// The three report items differ only in the FrmPayamakMain.Enuc member they pass: Sent,
        /// OutBox or Inbox.
        /// </summary>
        private void CMPayamak_RPT_Sent_Click(
            object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new FrmPayamakMain(ContextGuid, FrmPayamakMain.Enuc.Sent)
                , true);
        }

        private void CMPayamak_RPT_OutBox_Click(
            object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new FrmPayamakMain(ContextGuid, FrmPayamakMain.Enuc.OutBox)
                , true);
        }

        private void CMPayamak_RPT_Inbox_Click(
            object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new FrmPayamakMain(ContextGuid, FrmPayamakMain.Enuc.Inbox)
                , true);
        }

        private void CMFRMSumBSell_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                        new AccountingUi.Products.Report.Sum.FRMSum_Filter(ContextGuid, Document.BackRFactorSell, Access),
                        true);
        }

        /// <summary>
        /// Product selection lists receive Access. The customer selection form below receives false
        /// as its second argument instead.
        /// </summary>
        private void CMListSelectedProducts_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new FrmProductSelectionMain(ContextGuid, Access), true);
        }

        private void CMListSelectedCustomers_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(new FrmCustomerSelectionMain(ContextGuid, false), true);
        }

        private void CMFRMSumTolid_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                        new AccountingUi.Products.Report.Sum.FRMSum_Filter(ContextGuid, Document.Tolid, Access),
                        true);
        }

        private void CMFRMSumZayeat_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                        new AccountingUi.Products.Report.Sum.FRMSum_Filter(ContextGuid, Document.Zayeat, Access),
                        true
                    );
        }

        private void CMFRMSumBBuy_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                        new AccountingUi.Products.Report.Sum.FRMSum_Filter(ContextGuid, Document.BackRFactorBuy, Access),
                        true
                    );
        }

        private void CMFRMSumBuy_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                        new AccountingUi.Products.Report.Sum.FRMSum_Filter(ContextGuid, Document.RFactorBuy, Access),
                        true);
        }

        /// <summary>
        /// This handler is gated on another menu item. If CMAghsateSH_Add is disabled, it returns
        /// before any record is generated, so the group entry always follows the enabled state of
        /// the single-add item.
        /// </summary>
        private async void CMAghsateSH_Add_Group_Click(
            object? sender,
            EventArgs? e)
        {
            try
            {
                if (!CMAghsateSH_Add.Enabled)
                    return;
                // The default record is awaited before the form is constructed. If
                // GenerateNewWithDefaultsAsync throws, the exception is caught and logged, and no
                // form appears.
                this.Master.DisplayFrm(
                    new FRMAghsatSHGroup(
                        ContextGuid,
                        await AghsatShBusiness.GenerateNewWithDefaultsAsync(ContextGuid),
                        Access)
                    , true);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Follows the same gating pattern keyed on CMAghsateM_Add, but FRMAghsatMGroup is opened
        /// without a pre-generated record.
        /// </summary>
        private void toolStripMenuItem4_Click(object? sender,
            EventArgs? e)
        {
            try
            {
                if (!CMAghsateM_Add.Enabled)
                    return;
                this.Master.DisplayFrm(new FRMAghsatMGroup(ContextGuid, Access), true);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Generates a new sale order for Document.RFactorSell using the Source held in this
        /// context's ClsCache entry. It then fetches the current cashier and passes both to
        /// FRM_Factor, so the order exists before the cashier lookup runs.
        /// </summary>
        private async void CMSellInsert_Click(
            object? sender,
            EventArgs? e)
        {
            var order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Sale, Document.RFactorSell, ClsCache.GetCache(ContextGuid).Source);
            this.Master.DisplayFrm(
                new FRM_Factor(
                    await CashierBusiness.GetCurrentCashierAsync(ContextGuid),
                    ContextGuid,
                    order,
                    Access),
                true);
        }

        /// <summary>
        /// The sell form is obtained from FRMSell.GetFactoryAsync rather than a constructor, and
        /// the instance it returns is displayed unchanged.
        /// </summary>
        private async void CMSell_Res_Insert_Click(
            object? sender,
            EventArgs? e)
        {
            try
            {
                var cls = await FRMSell.GetFactoryAsync(ContextGuid, Access);
                this.Master.DisplayFrm(cls, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private void CMFRMSumPishfactor_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                        new AccountingUi.Products.Report.Sum.FRMSum_Filter(ContextGuid, Document.PishFactorSell, Access),
                        true);
        }

        /// <summary>
        /// FRMFilter_Hesab is opened at the Kol level here and at the Tafsil level in
        /// CMTafsilRPT_Click. Both calls pass Guid.Empty as the third argument.
        /// </summary>
        private void CMRPTKol_Click(
            object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new FRMFilter_Hesab(ContextGuid, ENHesabLevel.Kol, Guid.Empty, Access), true);
        }

        private void CMTafsilRPT_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new FRMFilter_Hesab(ContextGuid, ENHesabLevel.Tafsil, Guid.Empty, Access), true);
        }

        /// <summary>
        /// The Kol and Tafsil list forms are opened with SelectMode set to false, and FRMKolMoein
        /// receives false as its second constructor argument.
        /// </summary>
        private void CMListHesab_Kol_Click(
            object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(new FRMKolMain(ContextGuid)
                { SelectMode = false }, true);
        }

        private void CMListHesab_Moein_Click(
            object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(new FRMKolMoein(ContextGuid, false), true);
        }

        private void CMListHesab_Tafsil_Click(object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
                new FRMTafsil_Main(
                    ContextGuid, Access
                )
                {
                    SelectMode = false
                }, true);
        }

        #endregion

        /// <summary>
        /// Launches the external scale program when conditions allow. The early returns are ordered
        /// so that a missing executable or a missing cashier ends the tick before the timer is
        /// re-armed. Once a cashier exists, the timer keeps ticking every five seconds, even if
        /// listening is off.
        /// </summary>
        private async void timer_Scale_Tick(object? sender,
            EventArgs? e)
        {
            try
            {
                // The executable is looked up by a fixed name under Application.StartupPath. If
                // the file is absent, Interval and Enabled are left as they were.
                if (!File.Exists(Application.StartupPath + @"\ScaleDal.exe"))
                {
                    return;
                }

                // A cashier whose Guid is Guid.Empty counts as no cashier, and the tick ends here
                // as well.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                if (cashier.Guid == Guid.Empty)
                {
                    return;
                }

                // The tick re-arms the timer at 5000 ms before checking ScaleListenEnable, so the
                // check repeats every five seconds even while listening stays off.
                timer_Scale.Interval = 5000;
                timer_Scale.Enabled = true;

                // The cashier is fetched a second time to read its Sell settings. If listening is
                // disabled, the running processes are never inspected.
                if (!(await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).Settings.Sell.ScaleListenEnable)
                {
                    return;
                }

                // Any process whose lowercased name starts with "scale" counts as the scale
                // program already running. For example, "ScaleDal" becomes "scaledal", matches,
                // and the tick returns without launching. Any other process with that prefix has
                // the same effect.
                var lst = Process.GetProcesses().ToList();
                foreach (var process in lst)
                {
                    var processName = process.ProcessName.ToLower();
                    if (processName.StartsWith("scale"))
                    {
                        return;
                    }
                }

                // This line is reached only when no matching process was found, so each tick makes
                // at most one launch attempt.
                Process.Start(Application.StartupPath + @"\ScaleDal.exe");
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Polls for pending document masters and opens an editor window for each master that has
        /// entries.
        /// </summary>
        private async void Timer_Hoghogh_Sanad_Tick(
            object? sender, EventArgs? e)
        {
            try
            {
                // The early returns cover four cases: LoadData(true) returns null, it returns an
                // empty list, or it returns a single master whose List is null or empty.
                var listMasters = Sanad.LoadData(true);
                if (listMasters == null)
                    return;
                if (listMasters.Count <= 0)
                    return;
                // The null test on the single master's List must stay ahead of the Count test on
                // it. Otherwise listMasters[0].List.Count would dereference null.
                if (listMasters.Count == 1 &&
                    listMasters[0].List == null)
                    return;
                if (listMasters.Count == 1 &&
                    listMasters[0].List.Count <= 0)
                    return;
                // Each master with at least one entry is mapped and opened in its own frmSanadNew.
                // Three non-empty masters therefore produce three forms, while null or empty
                // masters are skipped.
                foreach (var master in listMasters)
                {
                    if (master == null ||
                        master.List == null ||
                        master.List.Count <= 0)
                        continue;
                    // The inner try/catch isolates each master. If mapping or display fails, the
                    // error is logged and the loop continues with the next master instead of
                    // abandoning the rest.
                    try
                    {
                        var business = await CLSEditSanad.MapperAsync(
                            ContextGuid, master);
                        var mf2 = new frmSanadNew(ContextGuid, business, Access);
                        this.Master.DisplayFrm(mf2, true);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// A new ProductSerialFilter is created on every click, so filter state from an earlier
        /// opening is not passed in.
        /// </summary>
        private void سریالکالاهاToolStripMenuItem_Click(object? sender,
            EventArgs? e)
        {
            try
            {
                var frm = new AccountingUi.Products.Serial.FRMSerialMain(ContextGuid,
                        new ProductSerialFilter(), Access)
                    ;
                this.Master.DisplayFrm(frm, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// The FRMFilterSumCust handlers differ only in the RPTCustReportType member: SellQT,
        /// SellDec, BuyQT, BuyDec, BSellQT, BSellDec, BBuyQT, BBuyDec and Sood. Construction
        /// happens inside the try block, so a failing constructor is logged and nothing is
        /// displayed.
        /// </summary>
        private void CM_Cust_SumSellQT_Click(
            object? sender,
            EventArgs? e)
        {
            try
            {
                var frm = new FRMFilterSumCust(ContextGuid, FRMFilterSumCust.RPTCustReportType.SellQT, Access);
                Master.DisplayFrm(frm, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private void CM_Cust_SumSellPrice_Click(
            object? sender,
            EventArgs? e)
        {
            try
            {
                var frm = new FRMFilterSumCust(ContextGuid, FRMFilterSumCust.RPTCustReportType.SellDec, Access);
                Master.DisplayFrm(frm, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private void CM_Cust_SumBuyQT_Click(
            object? sender,
            EventArgs? e)
        {
            try
            {
                var frm = new FRMFilterSumCust(ContextGuid, FRMFilterSumCust.RPTCustReportType.BuyQT, Access);
                Master.DisplayFrm(frm, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private void CM_Cust_SumBuyPrice_Click(
            object? sender,
            EventArgs? e)
        {
            try
            {
                var frm = new FRMFilterSumCust(ContextGuid, FRMFilterSumCust.RPTCustReportType.BuyDec, Access);
                Master.DisplayFrm(frm, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private void CM_Cust_SumBSellQT_Click(
            object? sender,
            EventArgs? e)
        {
            try
            {
                var frm = new FRMFilterSumCust(ContextGuid, FRMFilterSumCust.RPTCustReportType.BSellQT, Access);
                Master.DisplayFrm(frm, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private void CM_Cust_SumBSellPrice_Click(
            object? sender,
            EventArgs? e)
        {
            try
            {
                var frm = new FRMFilterSumCust(ContextGuid, FRMFilterSumCust.RPTCustReportType.BSellDec, Access);
                Master.DisplayFrm(frm, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Passes BBuyQT; its partner CM_Cust_BBuyPrice_Click passes BBuyDec.
        /// </summary>
        private void CM_Cust_SumBBuy_Click(object? sender,
            EventArgs? e)
        {
            try
            {
                var frm = new FRMFilterSumCust(ContextGuid, FRMFilterSumCust.RPTCustReportType.BBuyQT, Access);
                Master.DisplayFrm(frm, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private void CM_Cust_BBuyPrice_Click(
            object? sender,
            EventArgs? e)
        {
            try
            {
                var frm = new FRMFilterSumCust(ContextGuid, FRMFilterSumCust.RPTCustReportType.BBuyDec, Access);
                Master.DisplayFrm(frm, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private void CM_Cust_Sood_Click(
            object? sender,
            EventArgs? e)
        {
            try
            {
                var frm = new FRMFilterSumCust(ContextGuid, FRMFilterSumCust.RPTCustReportType.Sood, Access);
                Master.DisplayFrm(frm, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// FormCustom.Utilities.CheckVisibility is called on this main form after
        /// FRMLastTransaction is constructed and before it is displayed.
        /// </summary>
        private void گزارشآخرینفروشمشتریانToolStripMenuItem_Click(object? sender,
            EventArgs? e)
        {
            try
            {
                var frm = new FRMLastTransaction(ContextGuid, Access);

                FormCustom.Utilities.CheckVisibility(this);

                Master.DisplayFrm(frm, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Opens FRMDesignChMain, which takes only ContextGuid.
        /// </summary>
        private void طراحفرمواگذاریچکToolStripMenuItem_Click(object? sender,
            EventArgs? e)
        {
            try
            {
                var frm = new FRMDesignChMain(ContextGuid);
                Master.DisplayFrm(frm, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Opens FRMFilterBGeneration with Access, wrapped in the same construct-then-display
        /// try/catch as the customer sums.
        /// </summary>
        private void CMBedehiGeneration_Click(object? sender,
            EventArgs? e)
        {
            try
            {
                var frm =
                    new FRMFilterBGeneration(ContextGuid, Access);
                Master.DisplayFrm(frm, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private void CMVamPardakht_Click(object? sender, EventArgs? e)
        {
        }

        /// <summary>
        /// The web handlers delegate to CLSWeb and pass the form's _source and _androidIme fields,
        /// plus _depId for the contact pages. Those fields are read at click time, so their current
        /// values are what get sent.
        /// </summary>
        private async void CMS_Web_Pages_About_Click(
            object? sender,
            EventArgs? e)
        {
            try
            {
                await CLSWeb.Web_Pages_AboutAsync(
                    ContextGuid, _source, _androidIme, this);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Uses the overload that takes a TypeContact, here ContactUS, together with _depId.
        /// CMS_Web_ContactUS_Click below uses the overload that takes neither.
        /// </summary>
        private async void CMS_Web_Pages_ContactUS_Click(
            object? sender, EventArgs? e)
        {
            try
            {
                await CLSWeb.Web_Pages_ContactUSAsync(
                    ContextGuid,
                    TypeContact.ContactUS,
                    _depId,
                    _source,
                    _androidIme,
                    this);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// News, Article and Popup all go through Web_Pages_NewsAsync and differ only in the
        /// NewsType. Only this News handler wraps the call in try/catch.
        /// </summary>
        private async void CMS_Web_News_Click(
            object? sender,
            EventArgs? e)
        {
            try
            {
                await CLSWeb.Web_Pages_NewsAsync(
                    ContextGuid, NewsType.News, this);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private async void CMS_Web_Maghale_Click(
            object? sender,
            EventArgs? e)
        {
            await CLSWeb.Web_Pages_NewsAsync(
                ContextGuid, NewsType.Article, this);
        }

        private async void CMS_Web_PopUP_Click(
            object? sender,
            EventArgs? e)
        {
            await CLSWeb.Web_Pages_NewsAsync(
                ContextGuid, NewsType.Popup, this);
        }

        /// <summary>
        /// Opens the visit area form with false as its second argument.
        /// </summary>
        private void CMSMasir_Click(
            object? sender,
            EventArgs? e)
        {
            try
            {
                this.Master.DisplayFrm(
                    new FrmVisitAreaMain(ContextGuid, false), true);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private void CMS_Web_FileManagement_Click(
            object? sender,
            EventArgs? e)
        {
        }

        private async void CMS_Web_ContactUS_Click(object? sender,
            EventArgs? e)
        {
            await CLSWeb.Web_Pages_ContactUSAsync(
                ContextGuid,
                _source,
                _androidIme,
                this);
        }

        /// <summary>
        /// Opens the lottery scores list with Access.
        /// </summary>
        private void CMLottery_Emtiaz_Click(object? sender, EventArgs? e)
        {
            this.Master.DisplayFrm(new FRMListScores(ContextGuid, Access), true);
        }

        private void CMSBarcodeManagment_Click(object? sender, EventArgs? e)
        {
            this.Master.DisplayFrm(new FRMBarCodeMain(ContextGuid), true);
        }

        /// <summary>
        /// Shared click handler for the dynamic report items. It identifies the report purely from
        /// the clicked item's Name.
        /// </summary>
        private async void CMSBarcodeManagment_X_Click(
            object? sender,
            EventArgs? e)
        {
            try
            {
                // Items built in CreateReportGeneratorOnDesigner are named "CMSBarcodeManagment_"
                // followed by the report Guid. Removing that prefix leaves only the Guid text to
                // parse.
                var name = ((ToolStripMenuItem)sender).Name;
                var idText = name.Replace("CMSBarcodeManagment_", "");
                // The TryParse result is not inspected. A name that does not parse leaves id at
                // Guid.Empty, which the next check treats the same as an unknown item.
                Guid.TryParse(idText, out var id);
                if (id == Guid.Empty)
                    return;
                var cls = await ReportGeneratorBusiness.GetAsync(ContextGuid, id);
                if (cls == null)
                    return;
                // The filter is shown with Show() as its own window rather than through
                // Master.DisplayFrm, and true is passed as the third constructor argument.
                var frm = new FRMRPTGenFilter(ContextGuid, cls, true, Access);
                frm.Show();
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Adds one submenu item per report definition under CMAReportGenerator_. It skips all of
        /// this when CMAReportGenerator is disabled or no definitions come back.
        /// </summary>
        private async Task CreateReportGeneratorOnDesigner()
        {
            try
            {
                if (!CMAReportGenerator.Enabled)
                    return;
                // Only definitions whose Type has no value are kept. They are sorted by Title, so
                // the submenu lists them in title order.
                var li = (await ReportGeneratorBusiness.GetAllAsync(ContextGuid, true))?.
                    Where(q => !q.Type.HasValue)?.
                    OrderBy(q => q.Title)?.
                    ToList();
                if (li == null ||
                    !li.Any())
                    return;
                // BeginInvoke posts the menu work to the thread that owns this form's handle, and
                // the method does not wait for it. The items may therefore not exist yet when this
                // method returns.
                BeginInvoke(() =>
                {
                    try
                    {
                        foreach (var cls in li)
                        {
                            // This name format is what CMSBarcodeManagment_X_Click strips and
                            // parses. Changing the prefix in one place without the other would
                            // make every item click return early.
                            var name1 = "CMSBarcodeManagment_" + cls.Guid.ToString();
                            var cm = new ToolStripMenuItem(cls.Title,
                                Properties.Resources.Report_Gen,
                                CMSBarcodeManagment_X_Click, name1);
                            CMAReportGenerator_.DropDownItems.Add(cm);
                        }

                        // The ShortCut helper is constructed after the loop, so menuStrip1 already
                        // holds the new entries when it is handed over. The Task.Run result is not
                        // awaited, so the surrounding catch does not observe failures inside
                        // ProgressAsync.
                        var frm = new ShortCut(ContextGuid, this.menuStrip1, this.Name);
                        Task.Run(() => frm.ProgressAsync(this));
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }


        /// <summary>
        /// Opens the report generator main form with Access.
        /// </summary>
        private void CMAReportGenerator_Click(object? sender, EventArgs? e)
        {
            this.Master.DisplayFrm(new FRMRPTGENMain(ContextGuid, Access), true);
        }

        /// <summary>
        /// Opens the same FRM_Factor as CMSellInsert_Click, but for Document.OtherOutput. Arguments
        /// are evaluated left to right, so here the cashier is fetched before the order is
        /// generated, the reverse of the order in CMSellInsert_Click.
        /// </summary>
        private async void CMSAmani_Other_Click(
            object? sender,
            EventArgs? e)
        {
            this.Master.DisplayFrm(
               new FRM_Factor(
                   await CashierBusiness.GetCurrentCashierAsync(
                                  ContextGuid),
                   ContextGuid,
                   await OrderBusiness.GenerateNewWithDefaultsAsync(
                       ContextGuid,
                       EnSystem.Sale,
                       Document.OtherOutput,
                       ClsCache.GetCache(ContextGuid).Source),
                   Access),
               true);
        }

        /// <summary>
        /// These contact handlers differ only in the TypeContact member: Namayande here, then
        /// Stekhdam and Complaint below.
        /// </summary>
        private async void CMS_Web_ContactUS_Namayande_Click(
            object? sender,
            EventArgs? e)
        {
            await CLSWeb.Web_Pages_ContactUSAsync(
                ContextGuid,
                TypeContact.Namayande,
                _depId,
                _source,
                _androidIme,
                this);
        }

        private async void CMS_Web_ContactUS_Estekhdam_Click(
            object? sender,
            EventArgs? e)
        {
            await CLSWeb.Web_Pages_ContactUSAsync(
                ContextGuid,
                TypeContact.Stekhdam,
                _depId,
                _source,
                _androidIme,
                this);
        }

        private async void CMS_Web_ContactUS_Shekayat_Click(
            object? sender,
            EventArgs? e)
        {
            await CLSWeb.Web_Pages_ContactUSAsync(
                ContextGuid,
                TypeContact.Complaint,
                _depId,
                _source,
                _androidIme,
                this);
        }

        /// <summary>
        /// Applies the same three guards as timer_Scale_Tick (executable present, cashier set,
        /// listening enabled) but never changes the timer's Interval or Enabled. It then builds a
        /// ReportSales and returns when that report's List is null or empty.
        /// </summary>
        private async void timer_Scale_ReadFactorFromFile_Tick(
            object? sender, EventArgs? e)
        {
            try
            {
                if (!File.Exists(Application.StartupPath + @"\ScaleDal.exe"))
                    return;
                // The current cashier is looked up separately for each of the two checks.
                if ((await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).Guid == Guid.Empty)
                    return;
                if (!(await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).Settings.Sell.ScaleListenEnable)
                    return;
                var report = new ScaleUi_CSharp.Entities.Reports.ReportSales();
                if (report.List == null || report.List.Count == 0)
                    return;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }
    }
}
