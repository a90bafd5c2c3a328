/*
 * Handles the invoice form's load, print and treasury refresh steps. LoadDataAsync shows a splash
 * screen and disables printing, reads the cashier and order data, waits for the window handle,
 * sets the cashier on the UI thread, and then refreshes the link labels. Print maps the order's
 * document type to a report type and passes an OrderPrintConfig to clsOrder.PrintAsync.
 * RefreshPardakhtAsync and RefreshReceptionAsync fill the same treasury button, total field and
 * detail labels from the order's payment or reception data, and each then calls RefreshSumAsync.
 * Every method logs its own exceptions instead of passing them to the caller.
 */
using AccountingUi.Properties;
using CircularProgressBar;
using DevComponents.DotNetBar;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Inventory;
using Microsoft.Extensions.DependencyInjection;
using NPJS_Components.Components.Sanad;
using PacketParser.Entities;
using PacketParser.Enums;
using PacketParser.Extensions;
using PacketParser.PacketModels.Logistic.OrderDto;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Inventory;
using PayamakUi;
using PrintV6;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static PacketParser.Utilities;

namespace AccountingUi.factor
{
    public partial class FRM_Factor : MessageSenderCacheBaseForm
    {
        private async Task LoadDataAsync(CancellationToken token, bool changePishFactorToOrder = false)
        {
            // This task is started but not awaited, so the print-button change and the splash
            // screen run on a pool thread alongside the loading below. BeginInvoke hands the
            // Enabled change to the thread that owns the button.
            Task.Run(() =>
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                BTNPrint.BeginInvoke(new Action(() =>
                {
                    BTNPrint.Enabled = false;
                }));
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                NPJS_Components.Components.Forms.Splash.Show();
                if (IsDisposed || token.IsCancellationRequested)
                    return;
            });

            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // All reads here come before the form content is marked unchanged, so later steps
                // work from data fetched for this load.
                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var cache = ClsCache.GetCache(ContextGuid);
                var pardakhtSum = await _order.PardakhtSumAsync(EnSystem.Accounting);
                var receptionSum = await _order.ReceptionSumAsync(EnSystem.Accounting);
                var id2 = await _order.GetId2Async(EnSystem.Accounting);

                var str = ContextGuid;
                var enSystem = system;
                var sanadNumberAsync = await _order.GetSanadNumberAsync();
                var sanadSt = await SanadBusiness.GetSanadStBySanadNoAsync(str, enSystem, sanadNumberAsync);
                string cashierName;
                // For a deleted order the name comes from the cashier stored on the order
                // (UserAccGuid). Otherwise the current cashier's name is used, and only in that
                // branch is it also written to LBLUserFactor.
                if (_order.ChangeStatus == EntityChangeSt.Deleted)
                    cashierName = (await CashierBusiness.GetAsync(ContextGuid, _order.UserAccGuid))?.Name ?? "";
                else
                    cashierName = LBLUserFactor.Text = (await CashierBusiness.GetCurrentCashierAsync(ContextGuid))?.Name ?? "";
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                IsFormContentsChanged = false;
                // A new completion source is made on each load, so this await only waits for the
                // cashier assignment posted below by the same call.
                loadInvokeFinished = new TaskCompletionSource<bool>();
                // BeginInvoke needs a created window handle, so this polls every 100 ms until the
                // handle exists. It stops early if the form is disposed or the token is cancelled.
                while (!IsHandleCreated)
                {
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                    await Task.Delay(100);
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                this.BeginInvoke(new Func<Task>(async () =>
                {
                    if (currentCashier != null)
                    {
                        _order.Cashier = currentCashier;
                    }

                    loadInvokeFinished.TrySetResult(true);
                }));
                await loadInvokeFinished.Task;
                await RefreshLinkLableAsync(token);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // A waiting order whose sum is zero or negative opens the add-treasury handler by
                // itself, posted to the UI thread. Its task is discarded, so its result is not
                // awaited here.
                if (_order.ChangeStatus == EntityChangeSt.Waiting && _order.Sum <= 0)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        _ = BTN_AddKhazane_Click();
                    }));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async Task Print(Nullable<Stimulsoft.Report.StiExportFormat> format = null, bool isDesignMode = false)
        {
            try
            {
                // Each supported document type maps to one report type. SaleReq is compared by its
                // integer value instead of by pattern. Any other type leaves type null, and the
                // next check throws.
                StiType? type = null;
                if (_order.FactorType is Document.Factor)
                    type = StiType.FiscalInvoice58;
                else if (_order.FactorType is Document.Anbar)
                    type = StiType.WarehouseBill;
                else if (_order.FactorType is Document.OrderBuy)
                    type = StiType.OrderBilll;
                else if (_order.FactorType is Document.Pish)
                    type = StiType.InvoicePro;
                else if (_order.FactorType is Document.Bazargashti)
                    type = StiType.InvoiceReturn;
                else if (_order.FactorType is Document.OmoomiFrosh)
                    type = StiType.PublicInvoice;
                else if (_order.FactorType is Document.OrderPattern)
                    type = StiType.OrderPattern;
                else if (_order.FactorType is Document.OrderSale)
                    type = StiType.OrderSale;
                else if ((int)_order.FactorType == (int)Document.SaleReq)
                    type = StiType.SaleReq;

                // The exception carries a translated message naming the document type. The catch
                // below logs it, so the caller never sees it.
                if (!type.HasValue)
                    throw new ArgumentException($"{GetTranslate($"برای چاپ فاکتور {_order.FactorType.GetDescription()} تصمیم گیری نشده است")}");

                if (_order.FactorType is not Document.Factor
                        && _order.FactorType is not Document.Anbar
                        && _order.FactorType is not Document.OmoomiFrosh
                        && _order.FactorType is not Document.Pish
                        && _order.FactorType is not Document.Bazargashti
                        && _order.FactorType is not Document.OrderBuy
                        && _order.FactorType is not Document.OrderSale
                        && (int)_order.FactorType is not (int)Document.SaleReq
                    && _order.FactorType is not Document.OrderPattern)
                    throw new ArgumentException($"{GetTranslate($"برای چاپ فاکتور {_order.FactorType.GetDescription()} تصمیم گیری نشده است")}");


                // The flag is true only when the selector's CustomerMotefareghe is false and a
                // name has been typed. For example, false with "X" gives true, while true with "X"
                // or false with an empty name gives false.
                bool isCustomerMotefareghe = !ucTafsilSelecteor.CustomerMotefareghe && !string.IsNullOrEmpty(ucTafsilSelecteor.TafsilMotefaregheName);
                var config = new OrderPrintConfig
                {
                    ContextGuid = ContextGuid,
                    Format = format,
                    IsCustomerMotefareghe = isCustomerMotefareghe,
                    IsDesignMode = isDesignMode,
                    Name = ucTafsilSelecteor.TafsilMotefaregheName,
                    Order = this._order,
                    Owner = this,
                    Print = this._Print,
                    Type = type.Value
                };

                // If the form was disposed while the config was being built, the print call is
                // skipped.
                if (IsDisposed)
                    return;


                await clsOrder.PrintAsync(config);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task RefreshPardakhtAsync()
        {
            try
            {
                if (_order == null)
                    return;

                var msg = await _order.GetPardakhtAsync(EnSystem.Accounting);
                // A null payment message counts as a sum of 0. The button then offers to issue a
                // payment, and a positive sum switches it to edit.
                if ((msg?.Sum ?? 0) <= 0)
                {
                    this.BTN_AddKhazane.Text = GetTranslate("صدور پرداخت(F8)");
                }
                else
                {
                    this.BTN_AddKhazane.Text = GetTranslate("ویرایش پرداخت(F8)");
                }
                TXTPard_RecSum.Value = msg?.Sum ?? 0;
                // This refresh gets its own token that cancels itself after 60,000 ms, since this
                // method takes no token.
                var cts = new CancellationTokenSource(60 * 1000);
                await RefreshSumAsync(cts.Token);

                // Each label shows "  -" when its count is zero or the message is null. Otherwise
                // it shows the description for that payment kind.
                LblChekM.Text = (msg?.CheckMCount ?? 0) == 0 ? "  -" : msg.CheckMDesc();
                LBLCheckSH.Text = (msg?.CheckShCount ?? 0) == 0 ? "  -" : msg.CheckShDesc();
                LBLNaghd.Text = (msg?.NaghdCount ?? 0) == 0 ? "  -" : msg.NaghdDesc();
                LBLHavale.Text = (msg?.BankCount ?? 0) == 0 ? "  -" : msg.BankDesc();
                // The total is read again from PardakhtSumAsync, not from msg, then passed through
                // AdadToHoroof with the rial unit appended.
                LBLKhazaneSum.Text = AdadToHoroof(await _order.PardakhtSumAsync(EnSystem.Accounting)) + " ریال";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task RefreshReceptionAsync(CancellationToken token)
        {
            try
            {
                if (_order == null)
                    return;

                var msg = await _order.GetReceptionAsync(EnSystem.Accounting);
                // The method checks disposal and cancellation after awaits, so no UI control is
                // touched after the form closes or the caller cancels.
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                // The button text depends on ReceptionSumAsync, while the total field below uses
                // msg.Sum, with a null message giving 0.
                var sum = await _order.ReceptionSumAsync(EnSystem.Accounting);
                if (sum <= 0)
                {
                    this.BTN_AddKhazane.Text = GetTranslate("صدور دریافت(F8)");
                }
                else
                {
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                    this.BTN_AddKhazane.Text = GetTranslate("ویرایش دریافت(F8)");
                }
                TXTPard_RecSum.Value = msg?.Sum ?? 0;

                // The sum refresh is awaited on the calling thread with the caller token.
                await RefreshSumAsync(token);

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                // Reception messages have no separate cheque kinds, so LblChekM is left unchanged
                // here. The other labels show "  -" for a zero or missing count.
                LBLCheckSH.Text = (msg?.CountCheck ?? 0) == 0 ? "  -" : msg?.CheckDesc;
                LBLNaghd.Text = (msg?.CountNaghd ?? 0) == 0 ? "  -" : msg?.NaghdDesc;
                LBLHavale.Text = (msg?.CountBank ?? 0) == 0 ? "  -" : msg?.BankHavaleDesc;
                // Unlike the payment version, the rial suffix is passed through GetTranslate.
                LBLKhazaneSum.Text = AdadToHoroof(await _order.ReceptionSumAsync(EnSystem.Accounting)) + GetTranslate(" ریال");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
