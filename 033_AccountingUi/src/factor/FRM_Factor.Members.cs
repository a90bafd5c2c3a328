using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.factor
{
    /// <summary>
    /// Members the invoice window's pieces call and no piece holds: the treasury side (reception
    /// for sales, payment for purchases), running work on the UI thread, the load that fills the
    /// shared state, and the barcode reader's product lookup.
    /// </summary>
    public partial class FRM_Factor
    {
        /// <summary>
        /// Receivable side: the treasury button edits the order's reception when it already holds
        /// a sum (the update right decides), else it adds one; the totals refresh afterwards.
        /// </summary>
        private async Task EnableReceptionAsync()
        {
            try
            {
                var reception = await _order.GetReceptionAsync(system);
                if (reception is not null && reception.Sum > 0)
                    BTN_AddKhazane.Enabled = await reception.CanUpdateAsync(system);
                _ = RefreshReceptionAsync(new CancellationTokenSource(60000).Token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Payable side: as EnableReceptionAsync, over the order's payment.
        /// </summary>
        private async Task EnablePardakhtAsync()
        {
            try
            {
                var pardakht = await _order.GetPardakhtAsync(system);
                if (pardakht is not null && pardakht.Sum > 0)
                    BTN_AddKhazane.Enabled = await pardakht.CanUpdateAsync(default);
                _ = RefreshPardakhtAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs the action on the UI thread (waiting for the window handle first) and completes
        /// finished when it ends, failed or not.
        /// </summary>
        private async Task InvokeIfNeededAsync(Func<Task> action, TaskCompletionSource<bool> finished)
        {
            try
            {
                while (!IsHandleCreated && !IsDisposed)
                    await Task.Delay(100);
                if (IsDisposed) return;
                if (!InvokeRequired)
                {
                    await action();
                    return;
                }
                var done = new TaskCompletionSource<bool>();
                BeginInvoke(new Action(async () =>
                {
                    try { await action(); }
                    catch (Exception ex) { Log.Error(ex, ""); }
                    finally { done.TrySetResult(true); }
                }));
                await done.Task;
            }
            finally
            {
                finished?.TrySetResult(true);
            }
        }

        private void InvokeIfNeeded(Action action)
        {
            if (IsDisposed) return;
            if (InvokeRequired) BeginInvoke(action);
            else action();
        }

        private Task RunOnUiThreadAsync(Action action, CancellationToken token = default)
        {
            var done = new TaskCompletionSource<bool>();
            InvokeIfNeeded(() =>
            {
                try
                {
                    if (!token.IsCancellationRequested) action();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                finally
                {
                    done.TrySetResult(true);
                }
            });
            return done.Task;
        }

        /// <summary>
        /// Reads what the window's pieces share (settings, cache, user, the order's number, its
        /// treasury sums and voucher state), then, on the UI thread, lays the window out for the
        /// document type (m_FRM_FactorShown), fills the party's labels and the fields from the order.
        /// </summary>
        private async Task LoadInvokeAsync()
        {
            try
            {
                token = new CancellationTokenSource(TimeSpan.FromMinutes(2)).Token;
                cache = EntityCache.ClsCache.GetCache(ContextGuid);
                setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                currentCashier ??= await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                user = currentCashier == null ? null : await currentCashier.GetUserAsync(token);
                cashierName = user?.Name ?? "";
                orderId = id2 = await _order.GetId2Async(system, "", token);
                receptionSum = await _order.ReceptionSumAsync(system, token);
                pardakhtSum = await _order.PardakhtSumAsync(system, token);
                SanadST = _order.SanadSt;
                canUpdateAsync = await _order.CanUpdateAsync(token);
                enableDiscount = enableKeraye = true;
                while (!IsHandleCreated && !IsDisposed)
                    await Task.Delay(100);
                if (IsDisposed) return;
                await (Task)Invoke(new Func<Task>(async () =>
                {
                    await m_FRM_FactorShown(this, EventArgs.Empty);
                    // The party of the invoice (the other version's AssignDataAsync, FRM_Factor.AssignData.cs, set it with its info tab).
                    if (_order.MoeinGuid != Guid.Empty) ucTafsilSelecteor.SetMoeinGuid(_order.MoeinGuid);
                    if (_order.TafsilGuid != Guid.Empty) ucTafsilSelecteor.SetTafsilGuid(_order.TafsilGuid);
                    await LoadDataAsync();
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A scanned code is looked up as a product code and added as a row: the quantity is the
        /// sales default (at least 1), the price that of the order's price level.
        /// </summary>
        private async void _BarCode_BarCodeDetectEvent(string barcode)
        {
            try
            {
                var ct = new CancellationTokenSource(60000).Token;
                var product = await ProductCompactBusiness.GetAsync(ContextGuid, PacketParser.Text.FixString(barcode).Trim(), system, true);
                if (product is null) return;
                var settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                var qt = (decimal)settings.Sells.OrderSellDefaultQT;
                if (qt <= 0) qt = 1;
                var price = (_order?.PriceTypeGuid ?? Guid.Empty) != Guid.Empty
                    ? await product.GetSellAsync(_order.PriceTypeGuid.Value)
                    : 0m;
                var maliat = await clsOrder.MaliatPercentAsync(product, ct);
                await DGrid.AddOrderItemAsync(product.Guid, price, qt, null, product.DiscountPercent, maliat, false);
                IsFormContentsChanged = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Paints the window's header and footer in the colour given (on the UI thread), unless
        /// the token was cancelled by a newer colouring.
        /// </summary>
        private Task SetColorFrmFactorAsync(Color color, CancellationToken token = default)
        {
            return RunOnUiThreadAsync(() =>
            {
                if (color.IsEmpty) return;
                pnlHeader.BackColor = color;
                pnlFooter.BackColor = color;
            }, token);
        }

        /// <summary>
        /// The colour of the document type, from the cashier's order settings; a newer call
        /// cancels an older one. Types without a colour of their own leave the window as it is.
        /// </summary>
        private async Task SetColorFrmFactorAsync(Document factorType)
        {
            try
            {
                _changeUiColorToken?.Cancel();
                _changeUiColorToken = new CancellationTokenSource(60 * 1000);
                var cancellationToken = _changeUiColorToken.Token;
                var cashier = currentCashier ?? await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid, cancellationToken);
                var colors = cashier?.Settings?.Order;
                if (colors == null) return;
                string color;
                switch (factorType)
                {
                    case Document.OrderBuy:
                    case Document.OrderPreBuy:
                    case Document.ORDER_BUY:
                        color = colors.OrderBuyColor;
                        break;
                    case Document.OrderZayeat:
                    case Document.ORDER_SCRAP:
                        color = colors.OrderZayeatColor;
                        break;
                    case Document.OrderSale:
                    case Document.OrderPreSell:
                    case Document.Order:
                        color = _order?.Tolid != null ? colors.RelatedTolidColor : colors.OrderSellColor;
                        break;
                    case Document.OrderBackSell:
                    case Document.ORDER_BACK_SELL:
                        color = colors.OrderBackSellColor;
                        break;
                    case Document.OrderBackBuy:
                    case Document.ORDER_BACK_BUY:
                        color = colors.OrderBackBuyColor;
                        break;
                    case Document.PishFactor:
                    case Document.PRE_FACTOR:
                        color = colors.PishFactorColor;
                        break;
                    case Document.ORDER_AMANI_VOROD:
                        color = colors.OrderAmaniVorodColor;
                        break;
                    case Document.ORDER_AMANI_KHOROJ:
                        color = colors.OrderAmaniKhorojColor;
                        break;
                    default:
                        return;
                }
                if (string.IsNullOrEmpty(color)) return;
                await SetColorFrmFactorAsync(color.RGBConverter(), cancellationToken);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
