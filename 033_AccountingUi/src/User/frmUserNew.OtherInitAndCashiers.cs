/*
 * Fills the user-editing form from the loaded `_user` and its `UserAccess` settings. `InitAsync`
 * starts three loaders on the thread pool without awaiting them: the cashier list, the
 * tafsil-level grid and the per-document status controls. It then fills the name, description,
 * checkboxes and radio buttons on the UI thread. Each loader fetches its data off the UI thread,
 * touches controls only through `InvokeIfRequired`, and re-checks `IsDisposed` and the token
 * around each await so a closed or cancelled form is not written to. Exceptions are caught and
 * logged with Serilog, so one failed section leaves only its own controls unfilled.
 */
using AccountingHub.Business;
using AccountingUi.Business.Accounting.Sanad;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using FormCustom;
using FormCustom.Cache;
using PacketParser.Access;
using PacketParser.Access.SanadStatusAccess.DefautAccess;
using PacketParser.Entities;
using Serilog;
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.User
{
    public partial class frmUserNew : CacheBaseForm
    {
        /// <summary>
        /// Shows every cashier as a checkable item and checks those the user already has. Each item
        /// starts from the `Check` flag returned by `GetCashiersAsync` and is then also checked for
        /// each uid in `ListPosDeviceUid`.
        /// </summary>
        private async Task LoadCashiersAsync(CancellationToken token)
        {
            try
            {
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                // Fetched before switching threads, so the UI thread does no loading work.
                var items = await GetCashiersAsync(token);

                // The list is cleared and filled on the UI thread. This method is started through
                // Task.Run in InitAsync, so the awaited continuation may not be on the UI thread.
                this.InvokeIfRequired(() =>
                {
                    // Cleared first so that a second load does not append duplicate items.
                    this.lstCashiers.Items.Clear();

                    foreach (var pos in items)
                    {
                        var itm = lstCashiers.Items.Add(pos.Name);
                        // The Guid kept in `Tag` is what the cast further down compares against,
                        // so every item must get one here.
                        itm.Tag = pos.Guid;
                        // The initial state comes from the fetched item. The user's device list
                        // below can only add checks, never remove them. For example, cashier A
                        // with `Check` false and cashier B with `Check` true, where the user's
                        // list holds A, end up both checked.
                        itm.Checked = pos.Check;
                        itm.BackColor = Color.White;
                    }

                    // Checked again because the fetch and the list fill take time, during which
                    // the form may close or the load be cancelled.
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;

                    if (_user.UserAccess.ListPosDeviceUid.Any())
                        foreach (var posId in _user.UserAccess.ListPosDeviceUid)
                        {

                            foreach (ListViewItem itemPos in lstCashiers.Items)
                            {

                                // Compares each item's Guid with the stored device uid. With n
                                // uids and m items this runs n × m comparisons.
                                if ((Guid)itemPos.Tag != posId) continue;

                                itemPos.Checked = true;
                            }
                        }
                });
            }
            catch (Exception ex)
            {
                // Logs failures of the fetch or the list fill; the method returns normally, so the
                // caller's other loads carry on.
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Binds the tafsil-level grid and ticks two separate checkbox columns from two lists in
        /// `UserAccess`. `TafsilGroupJustListGuid` drives the "just list" column and
        /// `TafsilGroupGuid` drives the plain checked column. A row may end up ticked in both,
        /// either or neither.
        /// </summary>
        private async Task LoadTafsilLevelAsync(CancellationToken token)
        {
            try
            {
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                // Loaded off the UI thread; only the binding and the cell writes below run on it.
                var lstTafsilLevel = await GetTafsilLevelAsync(token);

                this.InvokeIfRequired(() =>
                {
                    try
                    {
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                        // A null result gives a null data source, which leaves the grid with zero
                        // rows, so both loops below do nothing.
                        TafsilLevelBindingSource.DataSource = lstTafsilLevel?.ToSortableBindingList(token);

                        // The `Count > 0` pattern is false when the list or anything before it is
                        // null, so no loop runs then.
                        if (_user?.UserAccess?.TafsilGroupJustListGuid is { Count: > 0 })
                            foreach (var grup in _user?.UserAccess?.TafsilGroupJustListGuid ?? [])
                            {
                                // Scans every row for each group Guid and sets the cell to true
                                // where the hidden Guid column matches. A Guid that no row carries
                                // changes nothing.
                                for (var i = 0; this.DGTafsilLevel.RowCount > i; i++)
                                    if (grup == (Guid)DGTafsilLevel[DGTafsil_Guid.Index, i].Value)
                                        DGTafsilLevel[DGTafsil_JustList_Checked.Index, i].Value = true;
                            }

                        // Checked between the two passes so a form closed during the first pass
                        // stops before writing more cells.
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                        if (_user?.UserAccess?.TafsilGroupGuid is { Count: > 0 })
                            foreach (var grup in _user?.UserAccess?.TafsilGroupGuid ?? [])
                            {
                                // Same scan as above, but it sets the `DGTafsil_Checked` column
                                // from `TafsilGroupGuid`.
                                for (var i = 0; this.DGTafsilLevel.RowCount > i; i++)
                                    if (grup == (Guid)DGTafsilLevel[DGTafsil_Guid.Index, i].Value)
                                        DGTafsilLevel[DGTafsil_Checked.Index, i].Value = true;
                            }

                        // Called last, once both checkbox columns hold the user's groups.
                        HighLightGrid_TafsilLevel();
                    }
                    catch (Exception ex)
                    {
                        // Catches errors from the binding and the cell writes, which run inside
                        // the UI callback and are not reached by the outer catch.
                        Log.Error(ex, "");
                    }
                });

            }
            catch (Exception ex)
            {
                // Catches failures of the fetch itself.
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Loads the status report rows once and splits them by document type into eight lists.
        /// Each status user control then gets `ContextGuid`, one value from the user's default
        /// access for that type, and that type's rows. A null access object passes 0 for each of
        /// its fields.
        /// </summary>
        private async Task InitSanadStatusReportAsync(CancellationToken token)
        {
            if (this.IsDisposed || token.IsCancellationRequested)
                return;

            try
            {

                await Task.Run(async () =>
                {
                    // Receives `default` instead of `token`, so this load itself is not cancelled;
                    // cancellation is seen by the checks inside the UI callbacks below.
                    var list = await LoadSanadStatusReportAsync(default, true);

                    // سفارش فروش

                    var sellStatus = list.FindAll(q => q.AsType == Document.OrderSell);

                    // سفارش خرید
                    var buyStatus = list.FindAll(q => q.AsType == Document.OrderBuy);

                    // Each `FindAll` builds a new list for one document type. Rows whose `AsType`
                    // matches none of the eight types are not passed to any control.
                    var backSellStatus = list.FindAll(q => q.AsType == Document.OrderBackSell);

                    var backBuyStatus = list.FindAll(q => q.AsType == Document.OrderBackBuy);

                    var pishFactorStatus = list.FindAll(q => q.AsType == Document.OrderPreSell);

                    var preBuyStatus = list.FindAll(q => q.AsType == Document.OrderPreBuy);

                    var zayeatStatus = list.FindAll(q => q.AsType == Document.OrderZayeat);

                    var amaniVorodStatus = list.FindAll(q => q.AsType == Document.OrderAmaniVorod);

                    // Read here, on the worker thread, and captured by the lambdas below. Any of
                    // these may be null, which the `?.` and `?? 0` in each call turn into 0.
                    var sellAccess = _user.UserAccess.DefaultOrderSellAccess;

                    var buyAccess = _user.UserAccess.DefaultOrderBuyAccess;

                    var backSellAccess = _user.UserAccess.DefaultOrderBackSellAccess;

                    var backBuyAccess = _user.UserAccess.DefaultOrderBackBuyAccess;

                    var preSellAccess = _user.UserAccess.DefaultOrderPreSellAccess;

                    var preBuyAccess = _user.UserAccess.DefaultOrderPreBuyAccess;

                    var zayeatAccess = _user.UserAccess.DefaultOrderZayeatAccess;

                    var amaniVorodAccess = _user.UserAccess.DefaultOrderAmaniVorodAccess;

                    // انجام عملیات

                    this.InvokeIfRequired(() =>
                    {
                        // Each of the eight blocks repeats this check, because the report load
                        // above may finish after the form has closed.
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                        try
                        {
                            // Each control's `InitAsync` is started on the thread pool and not
                            // awaited. The surrounding try therefore only sees errors raised while
                            // starting the task, not errors inside `InitAsync`. Sell alone has six
                            // controls: the three insert/edit fields plus three tax-status fields.
                            Task.Run(() => ucSellFromAccounting.InitAsync(ContextGuid, sellAccess?.InsertFromAccounting ?? 0, sellStatus));
                            Task.Run(() => ucSellFromClients.InitAsync(ContextGuid, sellAccess?.InsertFromClients ?? 0, sellStatus));
                            Task.Run(() => ucSellAfterEdit.InitAsync(ContextGuid, sellAccess?.StatusAfterEdit ?? 0, sellStatus));
                            Task.Run(() => ucSellSendToTax.InitAsync(ContextGuid, sellAccess?.TaxStatusAfterSend ?? 0, sellStatus));
                            Task.Run(() => ucSellTaxFailed.InitAsync(ContextGuid, sellAccess?.TaxStatusAfterFailed ?? 0, sellStatus));
                            Task.Run(() => ucSellTaxAccepted.InitAsync(ContextGuid, sellAccess?.TaxStatusAfterSuccess ?? 0, sellStatus));
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    });

                    // انجام عملیات

                    this.InvokeIfRequired(() =>
                    {
                        // Buy and every later type use only `InsertFromAccounting`,
                        // `InsertFromClients` and `StatusAfterEdit`.
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                        try
                        {
                            // With `buyAccess` null, all three buy controls get 0 and the buy
                            // rows.
                            Task.Run(() => ucBuyFromAccounting.InitAsync(ContextGuid, buyAccess?.InsertFromAccounting ?? 0, buyStatus));
                            Task.Run(() => ucBuyFromClients.InitAsync(ContextGuid, buyAccess?.InsertFromClients ?? 0, buyStatus));
                            Task.Run(() => ucBuyAfterEdit.InitAsync(ContextGuid, buyAccess?.StatusAfterEdit ?? 0, buyStatus));
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    });

                    // انجام عملیات

                    this.InvokeIfRequired(() =>
                    {
                        // The back-sell controls share the `backSellStatus` list.
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                        try
                        {
                            Task.Run(() => ucBackSellFromAccounting.InitAsync(ContextGuid, backSellAccess?.InsertFromAccounting ?? 0, backSellStatus));
                            Task.Run(() => ucBackSellFromClients.InitAsync(ContextGuid, backSellAccess?.InsertFromClients ?? 0, backSellStatus));
                            Task.Run(() => ucBackSellAfterEdit.InitAsync(ContextGuid, backSellAccess?.StatusAfterEdit ?? 0, backSellStatus));
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    });

                    // انجام عملیات

                    this.InvokeIfRequired(() =>
                    {
                        // The back-buy controls take `backBuyAccess` fields with the
                        // `backBuyStatus` rows.
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                        try
                        {
                            Task.Run(() => ucBackBuyFromAccounting.InitAsync(ContextGuid, backBuyAccess?.InsertFromAccounting ?? 0, backBuyStatus));
                            Task.Run(() => ucBackBuyFromClients.InitAsync(ContextGuid, backBuyAccess?.InsertFromClients ?? 0, backBuyStatus));
                            Task.Run(() => ucBackBuyAfterEdit.InitAsync(ContextGuid, backBuyAccess?.StatusAfterEdit ?? 0, backBuyStatus));
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    });

                    // انجام عملیات

                    this.InvokeIfRequired(() =>
                    {
                        // The `ucPishFactor` controls are paired with `preSellAccess` and the rows
                        // of `Document.OrderPreSell`.
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                        try
                        {
                            Task.Run(() => ucPishFactorFromAccounting.InitAsync(ContextGuid, preSellAccess?.InsertFromAccounting ?? 0, pishFactorStatus));
                            Task.Run(() => ucPishFactorFromClients.InitAsync(ContextGuid, preSellAccess?.InsertFromClients ?? 0, pishFactorStatus));
                            Task.Run(() => ucPishFactorAfterEdit.InitAsync(ContextGuid, preSellAccess?.StatusAfterEdit ?? 0, pishFactorStatus));
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    });

                    // انجام عملیات

                    this.InvokeIfRequired(() =>
                    {
                        // The pre-buy controls take `preBuyAccess` fields with the `preBuyStatus`
                        // rows.
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                        try
                        {
                            Task.Run(() => ucPreBuyFromAccounting.InitAsync(ContextGuid, preBuyAccess?.InsertFromAccounting ?? 0, preBuyStatus));
                            Task.Run(() => ucPreBuyFromClients.InitAsync(ContextGuid, preBuyAccess?.InsertFromClients ?? 0, preBuyStatus));
                            Task.Run(() => ucPreBuyAfterEdit.InitAsync(ContextGuid, preBuyAccess?.StatusAfterEdit ?? 0, preBuyStatus));
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    });

                    // انجام عملیات

                    this.InvokeIfRequired(() =>
                    {
                        // The zayeat controls take `zayeatAccess` fields with the rows of
                        // `Document.OrderZayeat`.
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                        try
                        {
                            Task.Run(() => ucZayeatFromAccounting.InitAsync(ContextGuid, zayeatAccess?.InsertFromAccounting ?? 0, zayeatStatus));
                            Task.Run(() => ucZayeatFromClients.InitAsync(ContextGuid, zayeatAccess?.InsertFromClients ?? 0, zayeatStatus));
                            Task.Run(() => ucZayeatAfterEdit.InitAsync(ContextGuid, zayeatAccess?.StatusAfterEdit ?? 0, zayeatStatus));
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    });

                    // انجام عملیات

                    this.InvokeIfRequired(() =>
                    {
                        // The last block pairs the amani-vorod controls with their access fields
                        // and rows.
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                        try
                        {
                            Task.Run(() => ucAmaniVorodFromAccounting.InitAsync(ContextGuid, amaniVorodAccess?.InsertFromAccounting ?? 0, amaniVorodStatus));
                            Task.Run(() => ucAmaniVorodFromClients.InitAsync(ContextGuid, amaniVorodAccess?.InsertFromClients ?? 0, amaniVorodStatus));
                            Task.Run(() => ucAmaniVorodAfterEdit.InitAsync(ContextGuid, amaniVorodAccess?.StatusAfterEdit ?? 0, amaniVorodStatus));
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    });
                }, token);
            }
            catch (Exception e)
            {
                // Catches errors from the awaited worker body, such as a failed report load. It
                // also catches the cancellation raised when `token` is already cancelled before
                // `Task.Run` starts.
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Entry point for filling the form. The three loaders run in the background and may finish
        /// in any order relative to the field filling below. Their exceptions are logged inside
        /// each loader, not here.
        /// </summary>
        private async Task InitAsync(CancellationToken token)
        {
            try
            {
                // اطلاعات سایر صندوق ها

                Task.Run(() => LoadCashiersAsync(token), token);

                // اطلاعات تفصیل های گروهی

                Task.Run(() => LoadTafsilLevelAsync(token), token);

                // تنظیمات وضعیت سند های گزارشی

                Task.Run(() => InitSanadStatusReportAsync(token), token);

                // Checked before blocking on the UI thread, so a cancelled load does not queue any
                // work there.
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                // `Invoke` runs the async lambda on the UI thread until its first await and
                // returns that lambda's Task. Awaiting the cast result makes `InitAsync` finish
                // only after the warning dialog, if shown, has closed.
                await (Task)this.Invoke(new Func<Task>(async () =>
                {
                    try
                    {
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                        // `_user` and `UserAccess` are dereferenced without null checks here, so a
                        // null user ends in the catch below with the fields unfilled.
                        txt_name.Text = _user.Name;
                        txt_description.Text = _user.Description;
                        chbDashboard.Checked = _user.UserAccess.DashboardAccess;
                        chbMainNotinf.Checked = _user.UserAccess.MainNotificationAccess;

                        // دسترسی به کالا های ناموجود فاکتور فروش

                        switch (_user.UserAccess.DisableProductInOrderSell)
                        {
                            // Only `Error` and `Warning` have their own radio buttons; every other
                            // value selects the None button.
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

                        // The `is true` test is false when the user, the access object or the list
                        // is null, as well as when the list is empty.
                        if (_user?.UserAccess?.PrdGroupList?.Any() is true)
                        {
                            // Tells the user that a product-group restriction was set before and
                            // must be applied again by hand.
                            await this.ShowWarningAsync("قبلا برای این کاربر دسترسی به گروه های کالایی محدود شده بوده\\r\\nلطفا یکبار دیگر بصورت دستی این اعمال محدودیت را لحاظ فرمایید باتشکر.", "هشدار");

                            // Cleared only after the dialog is closed, and only on the in-memory
                            // user. The old restriction is gone from this object unless it is set
                            // again on the form.
                            this._user.UserAccess.PrdGroupList = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                // Catches errors from the `Invoke` call itself or from the awaited UI task.
                Log.Error(ex, "");
            }

        }
    }
}
