/*
 * Event handlers for the main window's menus, dashboard tiles, labels and logo, each opening a
 * feature window for the current context. Most of them build a form from ContextGuid and Access
 * and pass it to Master.DisplayFrm with true. A few instead show a form modally with ShowDialog,
 * await ShowAsync, or open a web page in the default browser. New invoices, receipts and payments
 * are first created through the business layer's GenerateNewWithDefaultsAsync, and the invoice
 * form also receives the current cashier. Several tile handlers return early unless a matching
 * menu item is Enabled, so one menu item gates both entry points, and most handlers catch and log
 * every exception so a failing form does not break the event loop.
 */
using AccountingUi.Advanced;
using AccountingUi.Bank.BankActivity;
using AccountingUi.Bazaryab.Forms;
using AccountingUi.Bank.BankDefenition;
using AccountingUi.Cashier;
using AccountingUi.Check.Check;
using AccountingUi.Crm.CallerId;
using AccountingUi.Customers.Cards;
using AccountingUi.Customers.Customers;
using AccountingUi.Decimal;
using AccountingUi.factor;
using AccountingUi.Hesab.Forms.TafsilGroup;
using AccountingUi.Hesab.Forms.Tree;
using AccountingUi.Khazane;
using AccountingUi.Lottery;
using AccountingUi.Moghayerat;
using AccountingUi.Products.AnbarGardani;
using AccountingUi.Products.Product;
using AccountingUi.Products.Report;
using AccountingUi.Report.Filter_Forms;
using AccountingUi.Report.Recover;
using AccountingUi.Report.TozieeList;
using AccountingUi.Resid;
using AccountingUi.Report.Sorthaye_Mali;
using AccountingUi.Sandogh;
using AccountingUi.SanadStatusReport;
using AccountingUi.SanadUi;
using AccountingUi.Selection.ProductGroup;
using AccountingUi.Setting;
using AccountingUi.Setting.BackupManagement;
using AccountingUi.Setting.DateTime;
using AccountingUi.SiteManagement;
using AccountingUi.Tolid;
using AccountingUi.TransferMali;
using AccountingUi.TransferMali.NewVersion;
using AccountingUi.TTMS;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Connection;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tolid;
using PacketParser.Filters.Crm;
using PacketParser.Settings.Accounting;
using Microsoft.Data.SqlClient;
using Newtonsoft.Json;
using Serilog;
using System.Diagnostics;
using AccountingUi.Check;
using AccountingUi.Products.SpecialGroup;
using AccountingUi.Pardakht;

namespace AccountingUi.FrmMainPartials;

public partial class FRMMain : AccountingBaseForm, IMasterBaseForm
{
    #region Products
    private void CMTTMS_Click(object sender, EventArgs e)
    {
    }

    private void CMTafsilLevel_Click(object sender, EventArgs e)
    {
        try
        {
            var frm = new FRMTafsilGroupMain(ContextGuid, false);
            // DisplayFrm is reached only after construction succeeds, so a constructor failure
            // goes to the catch and nothing is shown.
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            // The message template is empty, so all detail in the log comes from the exception
            // object itself.
            Log.Error(ex, "");
        }
    }

    #endregion

    #region Lottery
    private void CMLottery_Barandegan_Click(object sender, EventArgs e)
    {
        try
        {
            FRMListLottery frm = new(ContextGuid, Access);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion
    #region ProductsReport
    private void CMProductsCardex_2re_QT_Click(object sender, EventArgs e)
    {
        try
        {
            // The three cardex menu items share one filter form and differ only in the
            // ENFilterType passed to it.
            var frm = new FRMFilterForms(ContextGuid, ENFilterType.ProductsCardexBazaryaft);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    private void CMProductsCardex_2re_Rial_Click(object sender, EventArgs e)
    {
        try
        {
            var frm = new FRMFilterForms(ContextGuid, ENFilterType.ProductsCardexMasraf);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    private void CMProductsCardex_2re_QTRial_Click(object sender, EventArgs e)
    {
        try
        {
            var frm = new FRMFilterForms(ContextGuid, ENFilterType.ProductsCardexTrans);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    #endregion
    #region Sortehay Mali
    private void CMMoein2Tafsils_Click(object sender, EventArgs e)
    {
        try
        {
            var frm = new FRMRPT_Moein2Tafsils(ContextGuid, Access);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void CMTafsil2Moeins_Click(object sender, EventArgs e)
    {
        try
        {
            var frm = new FRMRPT_Tafsil2Moeins(ContextGuid, Access);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void CMTajmieTafsili_Click(object sender, EventArgs e)
    {
        try
        {
            FRMRPT_TajmieTafsili frm = new FRMRPT_TajmieTafsili(ContextGuid, Access);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }



    private void CMDaftareRozname_Kol_Click(object sender, EventArgs e)
    {
        try
        {
            // RoznameKol goes through the same shared filter form, which is told its report kind
            // by the filter type alone.
            FRMFilterForms frm = new(ContextGuid, ENFilterType.RoznameKol);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    #endregion

    #region Recovery
    private void CMBazyabi_Click(object sender, EventArgs e)
    {
        try
        {
            FRMFilterRecovery frm = new(ContextGuid, Access);
            // Unlike most handlers here, the recovery filter is shown as an owned modeless window
            // of the main form through Show(this) rather than through Master.DisplayFrm.
            frm.Show(this);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion

    #region AnbarGardani
    private void CMProductAnbarGardani_Click(object sender, EventArgs e)
    {
        try
        {
            // A new PrdAnbarGardaniBusiness is created on each click, so every opened count form
            // works with its own business instance.
            Products.AnbarGardani.NewForms.frmAnbarGardaniDetailNew frm = new(ContextGuid, new PrdAnbarGardaniBusiness(ContextGuid), Access, true);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void CMProductsAnbarGardani_Report_Click(object sender, EventArgs e)
    {
        try
        {
            // The stock-count report uses the shared filter form with ENFilterType.AnbarGardani,
            // while the handler above opens the count entry form itself.
            FRMFilterForms frm = new FRMFilterForms(ContextGuid, ENFilterType.AnbarGardani);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    #endregion
    #region Customers

    private void CMSCustomer_Cards_Click(object sender, EventArgs e)
    {
        try
        {

            frmCustomerCardMainNew frm = new(ContextGuid, Access, Guid.Empty);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion

    #region TozieeList

    private void CMTozieeList_Click(object sender, EventArgs e)
    {
        try
        {

            FRMTozieeList_Main frm = new(ContextGuid, Access);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    #endregion

    #region Decimal
    private void CMDecimal_Click(object sender, EventArgs e)
    {
        try
        {

            var frm = new FRMDecimalMain(ContextGuid);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    #endregion

    #region AmaniSadere
    private async void CMSAmani_Sadere_Click(object sender, EventArgs e)
    {
        // A failure while fetching the cashier or building the new order is logged.
        try
        {
            // Arguments are evaluated left to right, so the current cashier is awaited before the
            // Fact_Amani order is generated with the source taken from this context's cache.
            Master.DisplayFrm(new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.NPAcc, Document.Fact_Amani, ClsCache.GetCache(ContextGuid).Source), Access), true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion

    #region SpecialGroup
    private void CMS_SpecialProducts_Click(object sender, EventArgs e)
    {
        try
        {
            FrmSpecialProductsList frm = new(ContextGuid, Access);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    #endregion

    #region Rpt_Cust_Arzi

    private void CMRPTCust_Arzi_Click(object sender, EventArgs e)
    {
        try
        {
            // Checking Enabled makes the handler a no-op whenever the menu item is disabled,
            // whichever path raised it.
            if (!CMRPTCust_Arzi.Enabled) return;

            FRMFilterForms frm = new(ContextGuid, ENFilterType.Gardesh_Arze);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    #endregion
    #region Bazaryab
    private void CMVisitList_Click(object sender, EventArgs e)
    {
        try
        {
            if (!CMVisitList.Enabled) return;

            var frm = new FrmVisitList(ContextGuid, Access);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void CMVisitAdd_Click(object sender, EventArgs e)
    {
        try
        {
            if (!CMVisitAdd.Enabled) return;

            var frm = new FrmVisit(ContextGuid, Access);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    #endregion

    #region بارگیری پایگاه داده از طریق وب سرویس
    private async void CMExecuteSQLScriptsFromWebService_Click(object sender, EventArgs e)
    {
        try
        {
            // The web service settings are read before the Enabled check, so this read runs, and a
            // failure in it is logged, even when the item is disabled.
            var webSettings = await LocalSettingBusiness.GetWebServiceSettingsAsync(ContextGuid);
            if (!CMExecuteSQLScriptsFromWebService.Enabled) return;
            // The stored NPACC user name and password, together with this form's _source and
            // _androidIme fields, are passed to the script form.
            FrmScripts frm = new(ContextGuid, webSettings.NPACCUserName, webSettings.NPACCPassword, _source, _androidIme);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion

    #region پشتیبان گیری مختصر

    /// <summary>
    /// پشتیبان گیری مختصر
    /// </summary>
    private async void CMAdvanced_Click(object sender, EventArgs e)
    {
        try
        {
            var frm = new FRMAdvanced(ContextGuid, Access);
            // The constructor can leave the form disposed; it is shown only if still alive, and
            // awaiting ShowAsync keeps any error it raises inside this try.
            if (!frm.IsDisposed)
                await frm.ShowAsync(this);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion


    #region محاسبات دقیق
    private void CMS_Guid_Click(object sender, EventArgs e)
    {
        // On .NET Core and later UseShellExecute defaults to false, and setting it to true lets
        // the shell open the address in the default browser.
        Process.Start(new ProcessStartInfo("https://help.accounting.example/category/accounting/") { UseShellExecute = true });
    }
    #endregion

    #region مقالات
    private void CMS_Maghalat_Click(object sender, EventArgs e)
    {
        // Opens the same category page as the guide item.
        Process.Start(new ProcessStartInfo("https://help.accounting.example/category/accounting/") { UseShellExecute = true });
    }
    #endregion

    #region مشاوره
    private void CMS_Moshavere_Click(object sender, EventArgs e)
    {
        // None of the help-link handlers is wrapped in try, so a failure to start a browser
        // propagates out of the click handler.
        Process.Start(new ProcessStartInfo("https://help.accounting.example/contact/") { UseShellExecute = true });
    }
    #endregion

    #region مرکز دانلود
    private void CMS_Center_Click(object sender, EventArgs e)
    {
        Process.Start(new ProcessStartInfo("https://help.accounting.example/download-application-software/") { UseShellExecute = true });
    }
    #endregion

    #region مرکز آپدیت
    private void CMS_UpdateCenter_Click(object sender, EventArgs e)
    {
        Process.Start(new ProcessStartInfo("https://help.accounting.example/download-software/") { UseShellExecute = true });
    }
    #endregion

    #region پرسش و پاسخ
    private void CMS_Questions_Click(object sender, EventArgs e)
    {
        Process.Start(new ProcessStartInfo("https://help.accounting.example/docs/") { UseShellExecute = true });
    }
    #endregion
    private async void CMCashier_Click(object sender, EventArgs e)
    {
        try
        {
            
            var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            var user = await cashier.GetUserAsync();
            // All four user permissions (Update, Access, See, Insert) must be true; for example
            // See, Access and Insert true but Update false makes the condition true and throws.
            if (!user.UserAccess.User.User_Update || (!user.UserAccess.User.User_Access || !user.UserAccess.User.User_See ||
                                                      !user.UserAccess.User.User_Insert))
                throw new AccessViolationException(PacketParser.Utilities.GetTranslate("عدم دسترسی کاربر به این بخش"));
            Master.DisplayFrm(new FRMCashierMain(ContextGuid, false, _version, _current, Access), true);
        }
        catch (Exception ex)
        {
            // The access exception also ends up here, so a denied user gets only a log entry and
            // no window opens.
            Log.Error(ex, "");
        }
    }
    #region OLD Code
    
    private void Btn_Reconnect_Click(object sender, EventArgs e)
    {
        try
        {
            // Cancelling the shared static token first stops any connect attempt still running on
            // the previous one; the new source then lets the next reconnect cancel this attempt.
            EntityCachConfigBaje.ConnecToken?.Cancel();
            EntityCachConfigBaje.ConnecToken = new CancellationTokenSource();
            var token = EntityCachConfigBaje.ConnecToken.Token;
            // The returned task is not awaited, so the handler returns at once and the try covers
            // only the synchronous start of the connection.
            ClsCache.GetCache(ContextGuid).ConnectAsync(PacketParser.Entities.EnConnectionType.User, null, token);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void mnuCollingLine_Click(object sender, EventArgs e)
    {
        // There is no try here, so an exception while building the form propagates out of the
        // click handler.
        Master.DisplayFrm(new frmCallingLineMain(ContextGuid, _version, _current, Access), true);
    }

    private void mnuCallingLog_Click(object sender, EventArgs e)
    {
        Master.DisplayFrm(new frmCallingLogMain(ContextGuid, new CallingLogFilter()), true);
    }

    private void mnuScale_Click(object sender, EventArgs e)
    {
        try
        {

            ScaleUi.Forms.Scale.FrmScaleMain frm = new(ContextGuid);
            // CheckVisibility is called on the main form before the scale form is displayed, as in
            // the modal handlers further down.
            FormCustom.Utilities.CheckVisibility(this);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    #endregion

    #region TTMS
    private void CMTTMS_Click_1(object sender, EventArgs e)
    {
        Master.DisplayFrm(new FrmTTMSMain(ContextGuid, Access), true);
    }
    #endregion

    private async void CmtDefaarshgir_Click(object sender, EventArgs e)
    {
        try
        {
            // BeginInvoke queues the lambda on the UI thread's message loop and returns at once,
            // so form creation runs later; the inner try catches its errors because the outer one
            // has already been left by then.
            this.BeginInvoke(async () =>
            {
            try
            {
                var frmWriteCheque = new FRMWriteCheque(ContextGuid,ENPaymentMode.PaymentMode_Deposit_Center);
                // Unlike most calls here, DisplayFrm gets no second argument for the cheque form.
                Master.DisplayFrm(frmWriteCheque);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            });
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }

    }

    #region UserControl Codes

    private void UcBank_OnClick(object sender, EventArgs e)
    {
        // The bank, cash box and cheque tiles build their forms with no try, so a constructor
        // failure propagates out of the handler.
        Master.DisplayFrm(new FrmBankHesabMain(ContextGuid, Access), true);
    }

    private void UcSandouq_OnClick(object sender, EventArgs e)
    {
        Master.DisplayFrm(new FRMSandoghMain(ContextGuid, false, Access), true);
    }

    private void UcCheck_OnClick(object sender, EventArgs e)
    {
        Master.DisplayFrm(new FRMCheck(ContextGuid, Access), true);
    }

    private async void UcSell_OnClick(object sender, EventArgs e)
    {
        try
        {
            // Factor settings are read from local settings on every click; DefSell_Resturan routes
            // the tile to the restaurant sell menu item, otherwise to the normal sell item.
            var factorSetting = (await LocalSettingBusiness.GetSettingAsync(ContextGuid)).Factors;
            if (factorSetting.DefSell_Resturan)
            {
                // PerformClick raises that menu item's own Click handler, so the tile reuses the
                // menu's logic; the return keeps the normal sell path from also running.
                CMSell_Res_Insert.PerformClick();
                return;
            }

            CMSellInsert.PerformClick();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void UcBackSell_OnClick(object sender, EventArgs e)
    {
        try
        {
            // Here the Fact_Sell_Back order is generated before the cashier is fetched, the
            // reverse of the deposit invoice handler above; the same FRM_Factor form serves every
            // document type.
            var order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.NPAcc, Document.Fact_Sell_Back, ClsCache.GetCache(ContextGuid).Source);
            Master.DisplayFrm(new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, order, Access), true);

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void UcBuy_OnClick(object sender, EventArgs e)
    {
        try
        {
            // The buy tile is gated by the buy-insert menu item, checked before any order is
            // generated, so a disabled item creates nothing.
            if (!CMBuyInsert.Enabled) return;
            var order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.NPAcc, Document.Fact_Buy, ClsCache.GetCache(ContextGuid).Source);
            Master.DisplayFrm(new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, order, Access), true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void UcBackBuy_OnClick(object sender, EventArgs e)
    {
        try
        {
            var order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.NPAcc, Document.Fact_Buy_Back, ClsCache.GetCache(ContextGuid).Source);
            Master.DisplayFrm(new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, order, Access), true);

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void UcProduct_OnClick(object sender, EventArgs e)
    {
        try
        {
            if (!CMProducts.Enabled) return;
            var frm = new FrmProductMain(ContextGuid, EnProductType.None, Access, null, Guid.Empty);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void UcCustomer_OnClick(object sender, EventArgs e)
    {
        try
        {
            if (!CMCustomers.Enabled) return;
            var frm = new FrmCustomerMainNew(ContextGuid, Access);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void UcReception_OnClick(object sender, EventArgs e)
    {
        try
        {
            if (!CMReceptionInsert.Enabled) return;
            // A new reception with defaults is created first and opened in frmKhazane, the same
            // form the payment tile uses with a payment object.
            var reception = await ReceptionBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.NPAcc);
            Master.DisplayFrm(new frmKhazane(ContextGuid, reception, Access), true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void UcPardakht_OnClick(object sender, EventArgs e)
    {
        try
        {
            var pardakht = await PardakhtBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.NPAcc);
            Master.DisplayFrm(new frmKhazane(ContextGuid, pardakht, Access), true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void UcSanad_OnClick(object sender, EventArgs e)
    {
        try
        {
            // The chain awaits the current cashier, then its user, and reads the ManualSanad
            // simple-insert flag; a user without that flag gets an error dialog and nothing opens.
            if (!(await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).GetUserAsync()).UserAccess.ManualSanad.ManualSanad_Insert_Simple)
            {
                await this.ShowErrorAsync(PacketParser.Utilities.GetTranslate("کاربر گرامی شما دسترسی به صدور سند حسابداری یک سطری ندارید"), "خطا");
                return;
            }


            // Display is posted through BeginInvoke so it runs after this handler unwinds; the
            // inner try catches failures of that later call.
            BeginInvoke(() =>
            {
                try
                {
                    Master.DisplayFrm(new frmSanadSimple(ContextGuid, Access), true);

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            });
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void UcGardeshSandouq_OnClick(object sender, EventArgs e)
    {
        try
        {
            // The token source cancels itself after 60000 ms, which caps the wait below at one
            // minute, about 600 polls of 100 ms each.
            CancellationToken cts = new CancellationTokenSource(60000).Token;
            // BeginInvoke needs a window handle and throws InvalidOperationException without one,
            // so the loop waits for it and gives up if the form is disposed or the minute runs
            // out.
            while (!IsHandleCreated) //چند لحظه قبل از نمایش فرم
            {
                await Task.Delay(100);
                if (IsDisposed || cts.IsCancellationRequested)
                    return;
            }

            BeginInvoke(() =>
            {
                try
                {
                    // Enabled is read inside the posted delegate, so it reflects the menu state
                    // when the delegate runs, not when the tile was clicked.
                    if (!CMReportSandogh.Enabled) return;
                    FRMFilterForms frm = new(ContextGuid, ENFilterType.Sandogh);
                    Master.DisplayFrm(frm, true);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            });
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void UcGardeshBank_OnClick(object sender, EventArgs e)
    {
        try
        {
            if (!CMReportBank.Enabled) return;
            FRMFilterForms frm = new(ContextGuid, ENFilterType.Bank);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void UcGardeshTafsil_OnClick(object sender, EventArgs e)
    {
        try
        {
            if (!CMReportCustomers.Enabled) return;
            // The customer tile goes through GardeshReportFilter with HesabType.Customer and is
            // awaited. The CMReportCustomers menu handler below opens FRMFilterForms with
            // Gardesh_Shakhs directly and has no Enabled check.
            await GardeshReportFilter.ShowFilterAsync(ContextGuid, this, HesabType.Customer, Access);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void UcResid_OnClick(object sender, EventArgs e)
    {
        try
        {
            if (!CMAAddResid.Enabled) return;
            // The resid factory is awaited before the form is built and is passed in with the
            // context and access.
            var frm = new frmResidNew(ContextGuid, await ResidBusiness.GetFactoryAsync(ContextGuid), Access);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    private void CMAADDTolid_Click(object sender, EventArgs e)
    {
        // The menu item reuses the tile handler, which in turn checks CMAADDTolid.Enabled.
        UcTolid_OnClick(sender, e);
    }
    private void CMAAddResid_Click(object sender, EventArgs e)
    {
        // UcResid_OnClick is async void, so this call returns at its first await, and its errors
        // stay inside that handler's own try.
        UcResid_OnClick(sender, e);
    }
    private void CMReportCustomers_Click(object sender, EventArgs e)
    {
        Master.DisplayFrm(new FRMFilterForms(ContextGuid, ENFilterType.Gardesh_Shakhs), true);
    }

    private void picShowDatabases_Click(object sender, EventArgs e)
    {
        try
        {
            // Show(x, y) takes screen coordinates, which Cursor.Position supplies, so the menu
            // opens at the pointer; skipping when it is already visible avoids reopening it at a
            // new spot.
            if (!cmOtherDatabases.Visible)
                cmOtherDatabases.Show(Cursor.Position.X, Cursor.Position.Y);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void ucSearchInMenuStrip1_OnReleaseFocus()
    {
        try
        {
            // Focus moves to the flow panel before the search control is sent to the back of its
            // siblings' z-order, so the control no longer sits in front of them once it has
            // released focus.
            flowLayoutPanel2.Focus();
            ucSearchInMenuStrip1.SendToBack();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void mnuSellMoghayerat_Click(object sender, EventArgs e)
    {
        try
        {
            frmOrderMoghayerat frm = new(ContextGuid, Access);
            FormCustom.Utilities.CheckVisibility(this);
            // ShowDialog blocks until this form closes, unlike the DisplayFrm calls elsewhere.
            frm.ShowDialog(this);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void mnuTransferMaliYear_Click(object sender, EventArgs e)
    {
        try
        {
            frmTransferNew frm = new frmTransferNew(ContextGuid, Access);
            // ShowAsync is awaited inside the try, so an error raised while the transfer form runs
            // is logged here.
            await frm.ShowAsync(this);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void mnuTransferDocument_Click(object sender, EventArgs e)
    {
        frmTransferDocuments frm = new(ContextGuid);
        Master.DisplayFrm(frm, true);
    }

    private void PICLogo_Click(object sender, EventArgs e)
    {
        // A logo click runs the same code as double-clicking the title.
        LBLTitle_DoubleClick(sender, e);
    }

    private void FRMMain_Resize(object sender, EventArgs e)
    {
        try
        {
            // At 1200 or narrower the side panel is hidden and the menu strip takes the full width
            // less 14, so a width of 1100 gives a 1086 menu. When wider, the menu shares the row
            // with panel1, so a width of 1500 with a 300 panel gives 1186.
            if (Width <= 1200)
            {
                panel1.Visible = false;
                menuStrip1.Width = Width - 14;
            }
            else
            {
                panel1.Visible = true;
                menuStrip1.Width = Width - panel1.Width - 14;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    #endregion

    private void mnuTolidSummary_Click(object sender, EventArgs e)
    {
        try
        {
            // Production summary also goes through the shared filter form, with
            // ENFilterType.TolidSummary.
            FRMFilterForms frm = new(ContextGuid, ENFilterType.TolidSummary);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void mnuDocumentReview_Click(object sender, EventArgs e)
    {
        try
        {
            frmDocumentReview frm = new(ContextGuid, Access);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #region انتخاب ها
    private void mnuPrdGroupSelectedList_Click(object sender, EventArgs e)
    {
        Master.DisplayFrm(new FrmProductGroupSelectionMain(ContextGuid), true);
    }
    #endregion


    /// <summary>
    /// مربوط به تنظیم تاریخ جدید
    /// </summary>
    private void lblNewDate_DoubleClick(object sender, EventArgs e)
    {
        try
        {
            FRMSetDatetime frm = new(ContextGuid);
            FormCustom.Utilities.CheckVisibility(this);
            // Showing the date form with the main window as owner keeps it modal to that window
            // until it closes.
            frm.ShowDialog(this);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #region Tolid

    private void UcTolid_OnClick(object sender, EventArgs e)
    {
        try
        {
            if (!CMAADDTolid.Enabled) return;
            // A new TolidBusiness is created on each click, just as the stock-count entry handler
            // does with its business object.
            FRMTolid frm = new(ContextGuid, new TolidBusiness(ContextGuid), Access, true);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion

    #region Other Menu Strips

    private void mnuFullTree_Click(object sender, EventArgs e)
    {
        try
        {
            // The two tree menu items open the same frmHesabTree and differ only in tree type:
            // KolMoeinTafsil here, KolMoeinTafsilGroupTafsil in the next handler.
            var frm = new frmHesabTree(ContextGuid, EnAccountTreeType.KolMoeinTafsil, Access);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void mnuTafsilTree_Click(object sender, EventArgs e)
    {
        try
        {
            var frm = new frmHesabTree(ContextGuid, EnAccountTreeType.KolMoeinTafsilGroupTafsil, Access);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void mnuSanadStatusReport_Click(object sender, EventArgs e)
    {
        try
        {
            frmSanadStatusReportMain frm = new(ContextGuid, false);
            Master.DisplayFrm(frm, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void mnuOrderReport_Click(object sender, EventArgs e)
    {
        var frm = new FRMFilterFactor(ContextGuid, Access);
        Master.DisplayFrm(frm, true);
    }

    private void mnuBankActivity_Click(object sender, EventArgs e)
    {
        Master.DisplayFrm(new frmBankActivityDialog(ContextGuid, Access), true);
    }

    private void mnuBackUp_Click(object sender, EventArgs e)
    {
        // The backup entry delegates to CMBackup's click handler, so both menu items run the same
        // code.
        CMBackup.PerformClick();
    }

    #endregion
}
