/*
 * Loads the user-edit form's lists and settings in parallel, then fills the controls from the user
 * being edited. InitialAsync starts four loads at once: cashiers, tafsil levels, currency access
 * and document-status access. It waits for all of them before copying `_user` values into the
 * controls. InitSanadStatusReportAsync fills the shared `list` and `sanadStatusAccessList` fields,
 * which InitialAsync later passes to the currency dashboard control. That method also splits the
 * statuses into order groups and hands each group to its status controls without waiting.
 * LoadTafsilLevelAsync binds the tafsil levels to a grid and ticks the rows the user already has
 * access to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Forms.API;
using AccountingUi.Utilities;
using AccountingUi.ViewModels.Order;
using DevComponents.DotNetBar;
using EntityCache.Business.Report;
using FormCustom;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.Access;
using PacketParser.Entities;
using Serilog;
using EntityCache.Business.Accounting;
using EntityCache.Business.PayGear;
using EntityCache.Models.Accounting.Prd;
using FormCustom.DpiAndRtl.Helpers;
using AccountingUi.Utilities.ExtentionMethods;
using ArabicTextTools=STD.Tools.ArabicTools;
using SanadStatusAccess = PacketParser.Access.SanadStatusAccess;

namespace AccountingUi.User;

public partial class frmUserNew : AccountingBaseForm
{
    /// <summary>
    /// Disposal and cancellation are checked both before and after the wait, because the form can
    /// close while the loads are running. Any exception is logged and swallowed, so a failure
    /// leaves the form open with only some controls filled.
    /// </summary>
    private async Task InitialAsync(CancellationToken token)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested) return;

            // The cashier, tafsil and status loads run through Task.Run. The currency control's
            // InitAsync is started directly on the calling thread.
            var cashierTask = Task.Run(() => LoadCashiersAsync(token));
            var tafsilTask = Task.Run(() => LoadTafsilLevelAsync(token));
            var currencyTask = ucCurrencyAccess1.InitAsync(ContextGuid, token);
            var sanadStatusTask = Task.Run(() => InitSanadStatusReportAsync(token));

            // If any of the four tasks faults, WhenAll throws once all have finished, and the
            // catch below skips the rest of the setup. Because of this wait, `list` has already
            // been set by InitSanadStatusReportAsync when it is used at the end of this method.
            await Task.WhenAll(tafsilTask, currencyTask, cashierTask, sanadStatusTask);

            if (IsDisposed || token.IsCancellationRequested) return;

            // ✅ بارگذاری اطلاعات اصلی کاربر پس از آماده‌سازی لیست‌ها
            txt_name.Text = _user.Name;
            txt_description.Text = _user.Description;
            rbDashboard.Checked = _user.UserAccess.DashboardAccess;
            rbCurrencyDashboard.Checked = _user.UserAccess.CurrencyDashboardAccess;
            chbMainNotinf.Checked = _user.UserAccess.MainNotificationAccess;
            chbCurrency.Checked = _user.UserAccess.GoldAndCurrencyAccess;

            // If neither dashboard flag is set, or both are set, the simple option is checked.
            // With exactly one flag set, such as DashboardAccess true and the currency flag false,
            // only the matching radio set above is checked.
            if (!_user.UserAccess.DashboardAccess && !_user.UserAccess.CurrencyDashboardAccess)
                rbSimple.Checked = true;

            if (_user.UserAccess.DashboardAccess && _user.UserAccess.CurrencyDashboardAccess)
                rbSimple.Checked = true;

            // Any DisableProductInOrderSell value other than Error or Warning selects the None
            // option.
            switch (_user.UserAccess.DisableProductInOrderSell)
            {
                case ReturnedState.Error:
                    rbtnDisableProduct_Error.Checked = true;
                    break;
                case ReturnedState.Warning:
                    rbtnDisableProduct_Warning.Checked = true;
                    break;
                default:
                    rbtnDisableProduct_None.Checked = true;
                    break;
            }

            // بررسی محدودیت گروه کالا
            if (prdGroupList is not null && prdGroupList.AllDbCount != (prdGroupList?.List?.Count() ?? 0))
            {
                // This runs when the database count of product groups differs from the number
                // loaded. For example, AllDbCount is 12 but List holds 8; a null List counts as 0.
                // The form then reports the error, sets Cancel and closes without applying the
                // user's settings.
                await this.ShowErrorAsync(
                    "کاربر گرامی، باتوجه به اینکه دسترسی شما به گروه کالاها محدود می باشد، لذا جهت جلوگیری از ازدست رفتن اطلاعات، مجوز ویرایش گروه کاربری را ندارید،",
                    "خطا");
                
                this.DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            if (_user.UserAccess.PrdGroupList?.Any() == true)
            {
                // A restriction stored in PrdGroupList is cleared after the warning, so the
                // operator has to apply it again. Only PrdGroupListGuid is handed to the grouping
                // control below.
                await this.ShowWarningAsync(
                    "قبلا برای این کاربر دسترسی به گروه های کالایی محدود شده بوده\\r\\nلطفا یکبار دیگر بصورت دستی این اعمال محدودیت را لحاظ فرمایید باتشکر.",
                    "هشدار");
                _user.UserAccess.PrdGroupList = null;
            }

            UC_Groupping.SelectedGroupGuids = _user.UserAccess.PrdGroupListGuid;

            // ✅ بارگذاری دسترسی‌های کاردکس
            if (_kardexAccess?.Any() == true)
            {
                // Entries are added in the order of `_kardexAccess`; a null or empty collection
                // adds nothing.
                foreach (var item in _kardexAccess)
                    ucKardexAccessList1.AddData(item);
            }

            // This is fire-and-forget, so exceptions from this InitAsync are not caught by the
            // surrounding catch.
            _ = Task.Run(() => ucSelectCurrencyDoshbord1.InitAsync(ContextGuid, list, token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    
    /// <summary>
    /// Requests the full status list and the user's status access one after the other. The results
    /// are stored in the shared fields, and the status controls are started, with no waiting for
    /// them to finish.
    /// </summary>
    private async Task InitSanadStatusReportAsync(CancellationToken token)
    {
        if (IsDisposed || token.IsCancellationRequested) return;

        try
        {
            // 1️⃣ شروع بارگذاری تمام وضعیت‌های اسناد (یکبار)
            var statusListTask = GetSanadStatusListAsync(token);
            // This is awaited before the access request is created, so the two calls never
            // overlap.
            await statusListTask;

            // 2️⃣ بارگذاری دسترسی‌ها
            var statusAccessTask = AppCore.AppCore.ServiceProvider
                .GetRequiredService<ISanadStatusAccessApiClient>()
                .GetUserSanadStatusAccessListAsync(_user.UserAccess.ConnectionId, token);
            await statusAccessTask;

            // 3️⃣ استخراج نتایج
            if (statusListTask.Result.Success && statusListTask.Result.Data is not null)
                list = statusListTask.Result.Data;

            // On a failed call or null data, `list` or `sanadStatusAccessList` keeps whatever
            // value it already held.
            if (statusAccessTask.Result.Success && statusAccessTask.Result.Data is not null)
                sanadStatusAccessList = statusAccessTask.Result.Data;

            // 4️⃣ فیلتر کردن انواع سند برای هر کنترل
            var sellAccess = sanadStatusAccessList.OrderSellDefaultAccess;
            // The sell group is built by concatenating per-type filters. The result therefore runs
            // type by type in the order written: all Order_Sell entries first, then
            // Order_Return_Buy, and so on. Type 206 is matched by its numeric value.
            var sellStatus = list.Where(q => q.AsType == Document.Order_Sell)
                .Concat(list.Where(q => q.AsType == Document.Order_Return_Buy))
                .Concat(list.Where(q => q.AsType == Document.Order_Payment_Request))
                .Concat(list.Where(q => q.AsType == Document.Order_Payment_Request_Return))
                .Concat(list.Where(q => q.AsType == Document.Order_Stockroom_To_Store))
                .Concat(list.Where(q => (int)q.AsType == 206))
                .Concat(list.Where(q => q.AsType == Document.TaxPayer))
                .Concat(list.Where(q => q.AsType == Document.Order_Free_Product))
                .Concat(list.Where(q => q.AsType == Document.Order_Free_Product_Return))
                .ToList();

            var buyAccess = sanadStatusAccessList.OrderBuyDefaultAccess;
            // The buy group is built the same way from four document types.
            var buyStatus = list.Where(q => q.AsType == Document.Order_Buy)
                .Concat(list.Where(q => q.AsType == Document.Order_Return_Sell))
                .Concat(list.Where(q => q.AsType == Document.Order_Request))
                .Concat(list.Where(q => q.AsType == Document.Order_Transfer_To_View))
                .ToList();

            var backSellAccess = sanadStatusAccessList.OrderBackSellDefaultAccess;
            // The return-sell and return-buy controls receive the same list instances as the sell
            // and buy controls, not copies.
            var backSellStatus = sellStatus;

            var backBuyAccess = sanadStatusAccessList.OrderBackBuyDefaultAccess;
            var backBuyStatus = buyStatus;

            var preSellAccess = sanadStatusAccessList.PreSellDefaultAccess;
            var pishFactorStatus = list.Where(q => q.AsType == Document.Order_Pre_Sell).ToList();

            var preBuyAccess = sanadStatusAccessList.PreBuyDefaultAccess;
            var preBuyStatus = list.Where(q => (int)q.AsType == 203 /*Document.Order_Pre_Buy*/)
                .Concat(list.Where(q => (int)q.AsType == 213))
                .ToList();

            // 5️⃣ بروزرسانی کنترل‌ها
            if (token.IsCancellationRequested || IsDisposed) return;

            // Each outer task only starts the per-control InitAsync calls as separate unawaited
            // tasks. Its try block catches exceptions raised while starting them, not faults from
            // inside those InitAsync calls.
            _ = Task.Run(() => {
                if (IsDisposed || token.IsCancellationRequested) return;
                try {
                    // Each control gets its own access field from the group. When the group is
                    // null the value falls back to 0, for example
                    // `sellAccess?.InsertFromAccounting ?? 0` with sellAccess null gives 0.
                    _ = Task.Run(() => ucSellFromAccounting.InitAsync(ContextGuid, sellAccess?.InsertFromAccounting ?? 0, sellStatus));
                    _ = Task.Run(() => ucSellFromClients.InitAsync(ContextGuid, sellAccess?.InsertFromClients ?? 0, sellStatus));
                    _ = Task.Run(() => ucSellAfterEdit.InitAsync(ContextGuid, sellAccess?.StatusAfterEdit ?? 0, sellStatus));
                    _ = Task.Run(() => ucSellSendToTax.InitAsync(ContextGuid, sellAccess?.TaxStatusAfterSend ?? 0, sellStatus));
                    _ = Task.Run(() => ucSellTaxFailed.InitAsync(ContextGuid, sellAccess?.TaxStatusAfterFailed ?? 0, sellStatus));
                    _ = Task.Run(() => ucSellTaxAccepted.InitAsync(ContextGuid, sellAccess?.TaxStatusAfterSuccess ?? 0, sellStatus));
                } catch (Exception ex) {
                    Log.Error(ex, "");
                }
            });

            // The buy controls get buyAccess values and the buy status group, with the same
            // null-to-0 fallback.
            _ = Task.Run(() => {
                if (IsDisposed || token.IsCancellationRequested) return;
                try {
                    _ = Task.Run(() => ucBuyFromAccounting.InitAsync(ContextGuid, buyAccess?.InsertFromAccounting ?? 0, buyStatus));
                    _ = Task.Run(() => ucBuyFromClients.InitAsync(ContextGuid, buyAccess?.InsertFromClients ?? 0, buyStatus));
                    _ = Task.Run(() => ucBuyAfterEdit.InitAsync(ContextGuid, buyAccess?.StatusAfterEdit ?? 0, buyStatus));
                } catch (Exception ex) {
                    Log.Error(ex, "");
                }
            });

            // The return-sell controls use backSellAccess and share the sell status list.
            _ = Task.Run(() => {
                if (IsDisposed || token.IsCancellationRequested) return;
                try {
                    _ = Task.Run(() => ucBackSellFromAccounting.InitAsync(ContextGuid, backSellAccess?.InsertFromAccounting ?? 0, backSellStatus));
                    _ = Task.Run(() => ucBackSellFromClients.InitAsync(ContextGuid, backSellAccess?.InsertFromClients ?? 0, backSellStatus));
                    _ = Task.Run(() => ucBackSellAfterEdit.InitAsync(ContextGuid, backSellAccess?.StatusAfterEdit ?? 0, backSellStatus));
                } catch (Exception ex) {
                    Log.Error(ex, "");
                }
            });

            // The return-buy controls use backBuyAccess and share the buy status list.
            _ = Task.Run(() => {
                if (IsDisposed || token.IsCancellationRequested) return;
                try {
                    _ = Task.Run(() => ucBackBuyFromAccounting.InitAsync(ContextGuid, backBuyAccess?.InsertFromAccounting ?? 0, backBuyStatus));
                    _ = Task.Run(() => ucBackBuyFromClients.InitAsync(ContextGuid, backBuyAccess?.InsertFromClients ?? 0, backBuyStatus));
                    _ = Task.Run(() => ucBackBuyAfterEdit.InitAsync(ContextGuid, backBuyAccess?.StatusAfterEdit ?? 0, backBuyStatus));
                } catch (Exception ex) {
                    Log.Error(ex, "");
                }
            });

            // The pre-sell controls receive only the Order_Pre_Sell statuses.
            _ = Task.Run(() => {
                if (IsDisposed || token.IsCancellationRequested) return;
                try {
                    _ = Task.Run(() => ucPishFactorFromAccounting.InitAsync(ContextGuid, preSellAccess?.InsertFromAccounting ?? 0, pishFactorStatus));
                    _ = Task.Run(() => ucPishFactorFromClients.InitAsync(ContextGuid, preSellAccess?.InsertFromClients ?? 0, pishFactorStatus));
                    _ = Task.Run(() => ucPishFactorAfterEdit.InitAsync(ContextGuid, preSellAccess?.StatusAfterEdit ?? 0, pishFactorStatus));
                } catch (Exception ex) {
                    Log.Error(ex, "");
                }
            });
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Called from InitialAsync through Task.Run, so it normally runs off the UI thread. All grid
    /// work is then routed through Invoke, which blocks until the UI thread has run it. Exceptions
    /// from GetTafsilLevelAll are logged by the outer catch.
    /// </summary>
    private async Task LoadTafsilLevelAsync(CancellationToken token)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested) return;
            // ✅ بارگذاری گروه های تفصیل
            var lstTafsilLevel = await GetTafsilLevelAll();

            if (InvokeRequired)
            {
                Invoke((Action)(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;

                        // The binding source is set first, so the grid rows exist before the
                        // checkbox loops search them.
                        TafsilLevelBindingSource.DataSource = lstTafsilLevel?.ToSortableBindingList(token);

                        // دسترسی به گروه های تفصیل در حالت حضور و غیاب
                        if (_user?.UserAccess?.TafsilGroupJustListGuid?.Any() == true)
                        {
                            // Every row is scanned for each GUID in TafsilGroupJustListGuid, and
                            // each matching row's JustList column is set true. A GUID with no
                            // matching row changes nothing.
                            foreach (var item in _user?.UserAccess?.TafsilGroupJustListGuid ?? [])
                            {
                                for (var i = 0; i <= DGTafsilLevel.RowCount - 1; i++)
                                    if (item == (Guid)DGTafsilLevel[DGTafsil_Guid.Index, i].Value)
                                        DGTafsilLevel[DGTafsil_JustList_Checked.Index, i].Value = true;
                            }
                        }

                        if (IsDisposed || token.IsCancellationRequested) return;

                        // دسترسی به گروه های تفصیل
                        if (_user?.UserAccess?.TafsilGroupGuid?.Any() == true)
                        {
                            // This is the same row scan as above, but it marks the main access
                            // column from TafsilGroupGuid.
                            foreach (var item in _user?.UserAccess?.TafsilGroupGuid ?? [])
                            {
                                for (var i = 0; i <= DGTafsilLevel.RowCount - 1; i++)
                                    if (item == (Guid)DGTafsilLevel[DGTafsil_Guid.Index, i].Value)
                                        DGTafsilLevel[DGTafsil_Checked.Index, i].Value = true;
                            }
                        }

                        // Highlighting runs after both checkbox passes, so it works from the final
                        // checked state.
                        HighLightGrid_TafsilLevel();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            else
            {
                // When already on the UI thread, the same binding, two checkbox passes and
                // highlighting run directly.
                TafsilLevelBindingSource.DataSource = lstTafsilLevel?.ToSortableBindingList(token);

                if (IsDisposed || token.IsCancellationRequested) return;

                // دسترسی به گروه های تفصیل در حالت حضور و غیاب
                if (_user?.UserAccess?.TafsilGroupJustListGuid?.Any() == true)
                {
                    foreach (var item in _user?.UserAccess?.TafsilGroupJustListGuid ?? [])
                    {
                        for (var i = 0; i <= DGTafsilLevel.RowCount - 1; i++)
                            if (item == (Guid)DGTafsilLevel[DGTafsil_Guid.Index, i].Value)
                                DGTafsilLevel[DGTafsil_JustList_Checked.Index, i].Value = true;
                    }
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // دسترسی به گروه های تفصیل
                if (_user?.UserAccess?.TafsilGroupGuid?.Any() == true)
                {
                    foreach (var item in _user?.UserAccess?.TafsilGroupGuid ?? [])
                    {
                        for (var i = 0; i <= DGTafsilLevel.RowCount - 1; i++)
                            if (item == (Guid)DGTafsilLevel[DGTafsil_Guid.Index, i].Value)
                                DGTafsilLevel[DGTafsil_Checked.Index, i].Value = true;
                    }
                }

                HighLightGrid_TafsilLevel();
            }
        }
        catch (Exception ex)
        {
            // Exceptions are logged, including those thrown by Invoke when the marshalled work
            // fails outside its own inner catch.
            Log.Error(ex, "");
        }
    }
}
