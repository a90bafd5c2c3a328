/*
 * Fills a factor form with its order's data after it opens, and prints the order through a report
 * type chosen from its FactorType. LoadDataAsync starts a background task that refreshes the
 * services, comment and creator controls. Meanwhile it gathers totals, sanad status, the cashier
 * name and local settings off the UI thread, then posts one async delegate with BeginInvoke to
 * fill the grid and labels, and, for new orders, to copy state from a matching bill. The
 * loadInvokeFinished completion source lets the outer method wait for that delegate before it
 * decides whether to pay all ghabz automatically. RefreshPardakhtAsync repaints the payment
 * summary and can run after loading when a setting asks for it.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.VisualBasic;
using EntityCache;
using EntityCache.Business;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Account;
using PacketParser.Helper;
using PacketParser.PacketStructure.Web;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Persons;
using PacketParser.Settings.Store;
using PayamakUi;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Accounting = EntityCache.Business.Accounting;

namespace AccountingUi.factor;

public partial class Frm_Factor : MessageSenderCacheBaseForm
{
    /// <summary>
    /// Runs once per load with a token that can stop it at any checkpoint; changePishFactorToOrder
    /// only matters in the automatic payment branch near the end, where it allows the order to be
    /// converted from a containing pishfactor. Errors are logged and swallowed, so callers never
    /// see an exception from this method.
    /// </summary>
    private async Task LoadDataAsync(CancellationToken token, bool changePishFactorToOrder = false)
    {
        // The using declaration disposes the monitor on every exit path, including the early
        // returns below.
        using var snapshot = new JaegerMonitor(nameof(LoadDataAsync));
        // Holds the background control refresh so the finally block can await it before it marks
        // the form ready to capture changes.
        var tasks = new List<Task>();
        // Progress marker updated at checkpoints (1, 10, 20, 25, 90) as loading advances.
        var line = 0;
        try
        {
            if (!IsDisposed && !token.IsCancellationRequested)
            {
                // Runs the control refresh on a pool thread, in parallel with the data fetches
                // below; every step rechecks disposal and cancellation because the form can close
                // while this runs.
                tasks.Add(Task.Run(async () =>
                {
                    if (!ucFactorServices.IsDisposed && !token.IsCancellationRequested)
                        await Task.Delay(TimeSpan.FromMilliseconds(10));

                    if (!IsDisposed && !token.IsCancellationRequested)
                        await ucFactorServices.CalculateSumForOnlyPrintOrderEmptyAsync(token);

                    if (!IsDisposed && !token.IsCancellationRequested)
                    {
                        await ucFactorComment.LoadDataAsync(token);
                        ucFactorCreator.LoadData();
                        ucFactorCreator.LoadSabegheKharid();
                        ucFactorCreatorOut.LoadData();
                    }

                    if (!IsDisposed && !token.IsCancellationRequested)
                        await Task.Delay(TimeSpan.FromMilliseconds(10));
                }));
                line = 1;
                // ConfigureAwait(false) lets these fetches continue off the UI thread, so no
                // control is touched until the BeginInvoke further down.
                var currentCashier = await Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid).ConfigureAwait(false);
                var cache = ClsCache.GetCache(ContextGuid);
                var pardakhtSum = await _order.PardakhtSumAsync(EnSystem.Accounting).ConfigureAwait(false);
                line = 10;
                var receptionSum = await _order.ReceptionSumAsync(EnSystem.Accounting).ConfigureAwait(false);
                var id2 = await _order.GetId2Async(EnSystem.Accounting).ConfigureAwait(false);
                var sanadNumber = await _order.GetSanadNumberAsync().ConfigureAwait(false);
                var SanadSt = await SanadBusiness.GetSanadStBySanadNoAsync(ContextGuid, system, sanadNumber).ConfigureAwait(false);
                string cashierName;
                // Orders that are not Edited show the current cashier, while an edited order shows
                // the cashier stored in UserAccGuid; a missing cashier gives an empty name.
                if (_order.ChangeStatus != EntityChangeSt.Edited)
                    cashierName = (await Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid).ConfigureAwait(false))?.Name ?? "";
                else cashierName = (await Accounting.CashierBusiness.GetAsync(ContextGuid, _order.UserAccGuid)
                            .ConfigureAwait(false))?.Name ?? "";
                line = 20;
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token).ConfigureAwait(false);
                // A fresh completion source on each load; both the UI delegate and the outer
                // finally complete it, and TrySetResult makes the second completion a no-op.
                loadInvokeFinished = new TaskCompletionSource<bool>();

                if (!IsDisposed && !token.IsCancellationRequested)
                {
                    line = 25;
                    // BeginInvoke throws while the window handle does not exist yet, so this polls
                    // every 100 ms and abandons the load if the form is disposed or the token is
                    // cancelled while waiting.
                    while (!IsHandleCreated)
                    {
                        await Task.Delay(100).ConfigureAwait(false);
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                    }

                    // BeginInvoke does not await the Task that this async delegate returns, so the
                    // delegate signals its own end through loadInvokeFinished instead.
                    BeginInvoke(new Func<Task>(async () =>
                    {
                        using var snapshot = new JaegerMonitor(nameof(LoadDataAsync), 10000);
                        try
                        {
                            if (_order.ChangeStatus != EntityChangeSt.Edited)
                                LBLUserFactor.Text = cashierName;
                            // ConfigureAwait(true) keeps the continuation on the UI thread, which
                            // the direct control assignments that follow rely on.
                            var mainGridDataSource = await _factorServices
                                .GetChildsWithFinalySumAsync(ContextGuid, system, id2, token)
                                .ConfigureAwait(true);
                            dgv.DataSource = mainGridDataSource;
                            // Control.BeginInvoke queues these label updates in posting order;
                            // they run after the current UI work yields.
                            LBLSumAfterTakhfifAndManifest.BeginInvoke(() =>
                                LBLSumAfterTakhfifAndManifest.Text = _order.Sum.ToString().Seperator());
                            TxtCustomerName.Text = cashierName;
                            // New orders show the current time through ExportToDateString; all
                            // other orders show their stored DateTime as "yyyy/MM/dd HH:mm".
                            TxtDateTime.Text = _order.ChangeStatus != EntityChangeSt.New
                                ? _order.DateTime.ToString("yyyy/MM/dd HH:mm")
                                : ExportToDateString(DateTime.Now).ToString(CultureInfo.InvariantCulture);
                            if (_order.ChangeStatus == EntityChangeSt.New)
                                LblStatistic.BeginInvoke(() =>
                                LblStatistic.Text = cache.MultiLanguageConfig.AdadToMaktoob(0));
                            if (_order.ChangeStatus == EntityChangeSt.New)
                            {
                                // Only a new order whose bill number box holds an integer looks up
                                // an earlier record; text such as "abc" fails TryParse and skips
                                // the whole block.
                                if (!TxtBillNumber.Text.IsEmpty() &&
                                    int.TryParse(TxtBillNumber.Text, out var BillNoSearch))
                                {
                                    // Searches this system's orders that are not Hazfi and have
                                    // the same BillNo, sorted by Id, taking page 1 of size 1, so
                                    // at most one record comes back.
                                    var last = _order
                                        .Search(Trim(b =>
                                                b.FactorType == system &&
                                                !b.Hazfi &&
                                                b.BillNo == BillNoSearch),
                                            order => order.Id,
                                            PagingParam.Paging(1, 1)).FirstOrDefault();
                                    if (last != null)
                                    {
                                        // Carries the found record's cache mode, tracking code,
                                        // status, payment method and reference into this form's
                                        // fields.
                                        thirdPartyCacheMode = last.ThirdPartyCacheMode;
                                        recentChabakTrackingCode = last.ChabaktrackingNumber ?? "";
                                        LBLChabakStatus.BeginInvoke(() =>
                                            LBLChabakStatus.Text = last.ChabakStatus);
                                        // CloudPaymentMethod is stored as text; a value that does
                                        // not parse leaves recentChabakPaymentMethod unchanged.
                                        if (Enum.TryParse<EnPaymentMethodType>(last.CloudPaymentMethod,
                                                out var paymentMethod))
                                            recentChabakPaymentMethod = paymentMethod;
                                        recentChabakReff = last.CloudRef ?? "";
                                        // Each of the three payment buttons presets the terminal
                                        // from the found record on its own UI invoke, and each
                                        // invoke is awaited before the next one starts.
                                        await BTN_InputNaghd.BeginInvokeAsync(() =>
                                        {
                                            frmOrderPService.PresetPaymentTerminal(last);
                                        });
                                        await BTN_HavaleBank.BeginInvokeAsync(() =>
                                        {
                                            frmOrderPService
                                                .PresetPaymentTerminal(last);
                                        });
                                        await btnPaymentTerminal.BeginInvokeAsync(() =>
                                        {
                                            frmOrderPService
                                                .PresetPaymentTerminal(last);
                                        });

                                        // The info panel is visible only for POSROBIN mode, but it
                                        // is loaded with the tracking number in every case.
                                        ucChabakInfo.Visible = last.ThirdPartyCacheMode == ThirdPartyCacheMode.POSROBIN
                                            ? true
                                            : false;
                                        ucChabakInfo.LoadData(last.ChabaktrackingNumber);


                                        // Shows the searched number with separators only when the
                                        // found record carries a BillNo.
                                        if (!last.BillNo.IsEmpty())
                                            LbllHavaleshomare.BeginInvoke(() =>
                                           LbllHavaleshomare.Text = BillNoSearch.Seperator());
                                        // CancellationToken.None keeps this lookup from being cut
                                        // short by the load token. If any pishfactor contains this
                                        // factor, the form becomes read-only and its tools are
                                        // disabled; otherwise the warning label is cleared and
                                        // hidden.
                                        var pishFactor = await _order.GetContainPishfactorFromThisFactorAsync()
                                            .OfType<OrderVM>()
                                            .FirstOrDefaultAsync(token: CancellationToken.None);
                                        if (pishFactor != null)
                                        {
                                            LblPishFactorHasValue.BeginInvoke(() =>
                                            {
                                                LblPishFactorHasValue.Text =
                                               "پیش فاکتوری با این شماره موجود است" + "\r\n" + "قابل ویرایش نیست";
                                                LblPishFactorHasValue.Visible = true;
                                            });
                                            
                                            IsReadOnly = readOnly = true;
                                            DisableTools();
                                        }
                                        else
                                        {
                                            LblPishFactorHasValue.BeginInvoke(() =>
                                            {
                                                LblPishFactorHasValue.Text = "";
                                                LblPishFactorHasValue.Visible = false;
                                            });
                                        }


                                        // Parses the displayed date back and writes the same value
                                        // into all three date properties of HSh.
                                        if (!TxtDateTime.Text.IsEmpty())
                                        {
                                            var dt = ImportFromDateToToString(TxtDateTime.Text);
                                            HSh.Properties.Date = dt;
                                            HSh.Properties.DateTimeValue1 = dt;
                                            HSh.Properties.DateTimeValue2 = dt;
                                        }
                                    }
                                }
                            }

                            // Runs only when a sanad status exists. The first queued update shows
                            // the sanad amount with the currency unit; the second is queued after
                            // it, so it runs later and can override the text and the visibility.
                            if (!SanadSt.IsEmpty())
                            {
                                btnErsalNaghsh.BeginInvoke(() => btnErsalNaghsh.Visible = true);
                                btnErsalNaghsh.Visible = !setting.TemporarySanadNaghsh;
                                LBLSanadStBedehyBestankari.BeginInvoke(() =>
                                {
                                    LBLSanadStBedehyBestankari.Visible = true;
                                    LBLSanadStBedehyVisual.TextAlign = ContentAlignment.MiddleLeft;
                                    LBLSanadStBedehyBestankari.Visible = true;
                                    LBLSanadStBedehyVisual.Visible = false;
                                    btnShowBLBestankariAuto.Visible = !SanadSt.IsEmpty();
                                    LBLSanadStBedehyBestankari.Text =
                                        SanadSt.MablagheSanad.ToString().Seperator() +
                                        $" {cache.MultiLanguageConfig.CurrencyUnit}";
                                });
                                LBLSanadStBedehyBestankari.BeginInvoke(() =>
                                {
                                    // Chooses which account name to display. Bestankar wins when
                                    // both names are set and uses a white background, Bedehy uses
                                    // light green, and two null names show "-".
                                    if (SanadSt.IsEmpty() ||
                                        (SanadSt.BestankarHesabFullName == null &&
                                         SanadSt.BedehyHesabFullName == null))
                                    {
                                        LBLSanadStBedehyBestankari.Text = "-";
                                        LBLSanadStBedehyVisual.Visible = false;
                                    }
                                    else if (!SanadSt.BestankarHesabFullName.IsEmpty())
                                    {
                                        LBLSanadStBedehyBestankari.BackColor = Color.White;
                                        LBLSanadStBedehyVisual.BackColor = Color.White;
                                        LBLSanadStBedehyVisual.Visible = true;
                                        LBLSanadStBedehyVisual.Text = SanadSt.BestankarHesabFullName;
                                        LBLSanadStBedehyVisual.TextAlign = ContentAlignment.MiddleCenter;
                                        LBLSanadStBedehyBestankari.Visible = false;
                                    }
                                    else if (!SanadSt.BedehyHesabFullName.IsEmpty())
                                    {
                                        LBLSanadStBedehyBestankari.BackColor = Color.LightGreen;
                                        LBLSanadStBedehyVisual.BackColor = Color.LightGreen;
                                        LBLSanadStBedehyVisual.Visible = true;
                                        LBLSanadStBedehyVisual.Text = SanadSt.BedehyHesabFullName;
                                        LBLSanadStBedehyVisual.TextAlign = ContentAlignment.MiddleCenter;
                                        LBLSanadStBedehyBestankari.Visible = false;
                                    }
                                });
                            }

                            // Recomputes the totals after the grid and labels are filled.
                            if (!IsDisposed && !token.IsCancellationRequested)
                                await RefreshSumAsync(token).ConfigureAwait(true);
                        }
                        catch (Exception exp)
                        {
                            WebErrorLog.Instance.StartLog(exp);
                        }
                        finally
                        {
                            // Completing here, even after an exception, keeps the outer await on
                            // loadInvokeFinished from hanging.
                            loadInvokeFinished?.TrySetResult(true);
                            if (!IsDisposed && !token.IsCancellationRequested)
                            {
                                // When SanadPardakhtSendNaghshWhenChangeStatus is on, the payment
                                // summary is refreshed and its task is then handed to
                                // SendNaghshBackGround. The chained task is kept in
                                // sendNaghshOfAutoSanadForPardakhtsTask, and the continuation is
                                // skipped if the token is cancelled first.
                                if (setting.SanadPardakhtSendNaghshWhenChangeStatus)
                                {
                                    await Task.Delay(TimeSpan.FromMilliseconds(10), token);
                                    if (IsDisposed || token.IsCancellationRequested)
                                    {
                                        return;
                                    }

                                    sendNaghshOfAutoSanadForPardakhtsTask = RefreshPardakhtAsync()
                                        .ContinueWith(p => { SendNaghshBackGround(p); }, token);
                                }
                            }
                        }
                    }));

                    // Waits until the UI delegate has finished filling the form before the
                    // automatic payment decision below.
                    await loadInvokeFinished.Task.ConfigureAwait(false);

                    if (!IsDisposed && !token.IsCancellationRequested)
                    {
                        // Automatic payment is considered only for a new order whose Sum is zero
                        // or negative; for example, Sum 0 qualifies and Sum 1 does not.
                        if (_order.ChangeStatus == EntityChangeSt.New && _order.Sum <= 0)
                            BeginInvoke(new Action(async () =>
                            {
                                // Settings here are read fresh from ClsLocalSetting, not taken
                                // from the setting fetched earlier. Payment runs only when
                                // PayGHabzAvtomatikAfterChangeStatus is on and
                                // NahveyeReportGiriIzMohasebat equals 0.
                                if (LocalSetting.ClsLocalSetting.GetSetting().PayGHabzAvtomatikAfterChangeStatus)
                                {
                                    if (!IsDisposed && !token.IsCancellationRequested)
                                    {
                                        if (LocalSetting.ClsLocalSetting.GetSetting().NahveyeReportGiriIzMohasebat == 0)
                                        {
                                            line = 90;
                                            try
                                            {
                                                var selectedPishfactor =
                                                    await _order.GetContainPishfactorFromThisFactorAsync(CancellationToken.None);
                                                // The order is converted only when a containing
                                                // pishfactor exists and the caller asked for
                                                // conversion. A SabtNashode result from
                                                // GetOrderTypeByPishfactor leaves the type
                                                // untouched.
                                                if (selectedPishfactor != null && changePishFactorToOrder)
                                                {
                                                    var newFactorType = GetOrderTypeByPishfactor(_order.FactorType);
                                                    if (newFactorType != Document.SabtNashode)
                                                    {
                                                        // Updates the order in memory first, then applies
                                                        // the type change to the form using the ContextGuid
                                                        // of the ThisRequestServices service.
                                                        _order.IsFromPishfactor = false;
                                                        _order.FactorType = newFactorType;
                                                        var orderSerivce = Services.GetService<ThisRequestServices>();
                                                        await FormOperation.FactorServices.ApplyChangeFactorTypeAsync(this,
                                                            newFactorType, orderSerivce.ContextGuid, true, true);
                                                    }
                                                }

                                                // Skips PayAllGhabzAsync for a PishFakture order, or
                                                // when PardakhtNaghd is off while a pishfactor was
                                                // found and conversion was requested. For example,
                                                // with PardakhtNaghd off, a pishfactor found and the
                                                // flag true, nothing is paid.
                                                if (!(!setting.PardakhtNaghd &&
                                                      (selectedPishfactor != null && changePishFactorToOrder)) &&
                                                    _order.FactorType != Document.PishFakture)
                                                    await AccountingDesignHelper.PayAllGhabzAsync(Services, this, token)
                                                        .ConfigureAwait(false);
                                            }
                                            catch (Exception exp1)
                                            {
                                                // Payment failures are logged and shown to the user
                                                // through ShowErrorInvoke, so the rest of the form
                                                // keeps working.
                                                WebErrorLog.Instance.StartLog(exp1);
                                                this.ShowErrorInvoke($"خطا در پرداخت قبوض{exp1.Message}");
                                            }
                                        }
                                    }
                                }
                            }));
                    }
                }
            }
        }
        catch (Exception exp)
        {
            WebErrorLog.Instance.StartLog(exp);
        }
        finally
        {
            // Skipped entirely when the form is disposed or the token is cancelled. Otherwise it
            // waits for the background refresh, then enables change capture and releases any
            // waiter on loadInvokeFinished.
            if (!IsDisposed && !token.IsCancellationRequested)
            {
                if (tasks?.Any() == true)
                    await Task.WhenAll(tasks).ConfigureAwait(false);

                StartCaptureChanges = true;
                loadInvokeFinished?.TrySetResult(true);
            }
        }
    }

    /// <summary>
    /// Picks the report type from the order's FactorType and hands a print config to
    /// clsOrder.PrintAsync. Any exception, including an unsupported type, is logged and not
    /// rethrown.
    /// </summary>
    private async Task PrintAsync(Document? fo, CancellationToken cancellationToken, StiExportFormat? format = null, bool isDesignMode = false)
    {
        try
        {
            StiType? type = null;
            // Each supported FactorType maps to one StiType; an unmatched type leaves type null.
            switch (_order.FactorType)
            {
                case Document.SabtNashode:
                    type = StiType.PishFactor;
                    break;
                case Document.FactorForoshEng:
                    type = StiType.FactorForoshEngDesigned;
                    break;
                case Document.FactorForoshFarsi:
                    type = StiType.FactorForoshFarsiDesigned;
                    break;
                case Document.PishFakture:
                    type = StiType.PishFferoushEngDesigned;
                    break;
                case Document.FactorForoush:
                    type = StiType.FactorForoushEngDesigned;
                    break;
                case Document.Tankhah:
                    type = StiType.FactorTankhah;
                    break;
                case Document.KhordehForoshBeKhaterGharz:
                    type = StiType.InvoiceSoldToAnElection;
                    break;
                case Document.KhodroFactorForoush:
                    type = StiType.CarSalesInvoice;
                    break;
                case Document.PishFactorTeeliVorood:
                    type = StiType.PishFactorTaeliFarsi;
                    break;
            }

            // The message combines translated text with the description of the FactorType; the
            // catch below logs it, so an unsupported type prints nothing.
            if (type == null)
                throw new ArgumentException($"{Utilities.GetTranslate("برای چاپ فاکتور")} " +
                                            $"{Utilities.GetDescription(_order.FactorType)} " +
                                            $"{Utilities.GetTranslate("تصمیم گیری نشده است")}");

            // Accepts the same nine types that the switch handles; any other type throws with the
            // same message.
            if (
                _order.FactorType != Document.SabtNashode &&
                _order.FactorType != Document.PishFactorTeeliVorood &&
                _order.FactorType != Document.FactorForoshEng &&
                _order.FactorType != Document.FactorForoshFarsi &&
                _order.FactorType != Document.PishFakture &&
                _order.FactorType != Document.FactorForoush &&
                _order.FactorType != Document.KhordehForoshBeKhaterGharz &&
                _order.FactorType != Document.KhodroFactorForoush &&
                _order.FactorType != Document.Tankhah
                )
                throw new ArgumentException($"{Utilities.GetTranslate("برای چاپ فاکتور")} {Utilities.GetDescription(_order.FactorType)} {Utilities.GetTranslate("تصمیم گیری نشده است")}");

            // The customer name is printed only when the customer is Motefareghe and
            // TafsilMotefaregheName is non-empty, although Name is passed in both cases.
            var canPrintWithName = ucTafsilSelecteor.CustomerMotefareghe &&
                                   !string.IsNullOrEmpty(ucTafsilSelecteor.TafsilMotefaregheName);
            
            // A form closed in the meantime returns without printing.
            if (IsDisposed)
                return;
            
            // Format defaults to null and isDesignMode to false unless the caller supplies them;
            // _Print and the resolved type complete the config.
            await clsOrder.PrintAsync(
                new OrderPrintConfig
                {
                    ContextGuid = ContextGuid,
                    Format = format,
                    IsCustomerMotefareghe = canPrintWithName,
                    IsDesignMode = isDesignMode,
                    Name = ucTafsilSelecteor.TafsilMotefaregheName,
                    Order = _order,
                    Owner = this,
                    Print = _Print,
                    Type = type.Value
                });
        }
        catch (Exception exp)
        {
            WebErrorLog.Instance.StartLog(exp);
        }
    }

    /// <summary>
    /// Reloads the order's payment for this system and repaints the payment button text, the amount
    /// box, the per-method labels and the spelled-out total. A null payment counts as a sum and
    /// counts of zero.
    /// </summary>
    private async Task RefreshPardakhtAsync()
    {
        using var snapshot = new JaegerMonitor(nameof(RefreshPardakhtAsync));
        try
        {
            if (_order is not null)
            {
                var pardakht = await _order.GetPardakhtAsync(system);
                // A sum of zero, or no payment at all, shows the first button caption, while any
                // positive sum, for example 150, shows the second one.
                if ((pardakht?.Sum ?? 0) <= 0)
                    BTN_AddKhazane.Text = Utilities.GetTranslate("[صدور پرداخت](F8)");
                else
                    BTN_AddKhazane.Text = Utilities.GetTranslate("[ویرایش پرداخت](F8)");
                TXTPard_RecSum.Value = pardakht?.Sum ?? 0;
                // Uses its own 60000 ms (60 second) token, independent of any load token, for the
                // totals refresh.
                var canclToken = new CancellationTokenSource(60000).Token;
                await RefreshSumAsync(canclToken);
                // Each label shows "  -" when its count is zero or the payment is null; the null
                // case short-circuits before the Desc method is called.
                LblChekM.Text = (pardakht?.CheckMCount ?? 0) == 0 ? "  -" : pardakht.CheckMDesc();
                LBLCheckSH.Text = (pardakht?.CheckShCount ?? 0) == 0 ? "  -" : pardakht.CheckShDesc();
                LBLNaghd.Text = (pardakht?.NaghdCount ?? 0) == 0 ? "  -" : pardakht.NaghdDesc();
                LBLHavale.Text = (pardakht?.BankCount ?? 0) == 0 ? "  -" : pardakht.BankDesc();
                // The total is fetched again with PardakhtSumAsync, spelled out by AdadToHoroof
                // and followed by the currency unit.
                LBLKhazaneSum.Text = Utilities.AdadToHoroof(await _order.PardakhtSumAsync(system)) + " " +
                                     ClsCache.GetCache(ContextGuid).MultiLanguageConfig.CurrencyUnit;
            }
        }
        catch (Exception exp)
        {
            // Logged and swallowed, so the chained SendNaghshBackGround continuation still
            // receives a completed task.
            WebErrorLog.Instance.StartLog(exp);
        }
    }
}
