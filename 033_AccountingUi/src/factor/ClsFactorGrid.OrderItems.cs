/*
 * Keeps the grid's order-line binding in step with the order's item list, then moves the grid
 * focus back to a sensible row and column. AddOrderItemAsync builds a line through the order,
 * applies its description, discount and tax, and then either rebinds the whole list or only
 * schedules a focus move. AddOrderItem and RemoveOrderItem change the binding source for a single
 * line. Every path cancels the shared focus token and creates a new one with a 60-second timeout,
 * so an earlier pending focus request is cancelled. ResetBindingsAsync swaps the data source on
 * the UI thread through Invoke.
 */
using EntityCache.Business;
using FormCustom;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using PayamakDAL.Entity;
using Serilog;
using Softgroup.NetCalculator;
using Stimulsoft.Report;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.factor
{
    public partial class ClsFactorGrid : UserControl, ISupportInitialize, IHasContext, INpDisposable
    {
        public async Task AddOrderItemAsync(Guid prdGuid,
            decimal unitPrice,
            decimal quantity,
            string? description,
            decimal discountPercent,
            decimal maliatPercent,
            bool useUnitPriceAsPrice)
        {
            try
            {
                Status = EntityChangeSt.New;
                // Looked up before the new line is built, so a null here means the product had no
                // line in the order yet.
                var e = _order?.ListKala?.FirstOrDefault(p => p.ProductGuid == prdGuid);

                AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                // The order builds the line with the given price and quantity forced. The settings
                // decide whether the product's original unit price is used.
                OrderDetailBusiness? itemAdd = await
                    _order.GetAsync(modDef: EnSystem.Financial
                    , prdGuid: prdGuid
                    , useOriginalUnitPrice: setting.Sells.AddOriginalPriceToOrder
                    , forcePrice: unitPrice
                    , forceQuantity: quantity);

                if (!string.IsNullOrEmpty(description))
                    itemAdd.Description = description;

                // Only a positive percent is applied; zero or a negative value leaves the line's
                // own discount unchanged.
                if (discountPercent > 0)
                    await itemAdd.SetDiscountPercentAsync(EnSystem.Financial, discountPercent);

                // Passes the quantity the line ended up with after GetAsync, not the quantity
                // argument.
                await EditStoreInvoiceAsync(itemAdd, itemAdd.Quantity, unitPrice, maliatPercent, useUnitPriceAsPrice);

                // A null or disposed line skips the check, because the null-coalescing default is
                // true.
                if (!(itemAdd?.IsDisposed ?? true)
                    && itemAdd.Price <= 0)
                    await CheckPriceAsync(setting, itemAdd);


                if (e is null)
                {
                    Status = EntityChangeSt.New;

                }
                // Any non-zero percent forces a full rebind. For example, discount 10 and tax 0
                // rebinds, while 0 and 0 only moves the focus.
                if (discountPercent != 0 || maliatPercent != 0)// for distribute
                {
                    _bindingToken?.Cancel();
                    _bindingToken = new CancellationTokenSource(60000);
                    var token = _bindingToken.Token;
                    await ResetBindingsAsync(token);
                }
                else
                {
                    var focusedItem = Current;
                    if (Status == EntityChangeSt.New)
                    {
                        focusedItem = null;
                    }

                    if (focusedItem == null)
                    {
                        // When no row is kept, the focus goes to the line with the highest
                        // Ordinal.
                        focusedItem = _order?.ListKala?.OrderBy(q => q.Ordinal)?.ToSortableBindingList()?.LastOrDefault();
                    }

                    int currentColIndex = Dgrid.CurrentCell?.ColumnIndex ?? 0;
                    // With no current cell and the product form setting on, the focus lands in the
                    // code column instead of column 0.
                    if (Dgrid.CurrentCell == null && setting.Factors.ViewPRDForm)
                    {
                        currentColIndex = DgCode.Index;
                    }


                    _focusGridToken?.Cancel();
                    _focusGridToken = new CancellationTokenSource(60000);
                    var focusGridToken = _focusGridToken.Token;
                    // Fire-and-forget; the method returns before the focus is set.
                    _ = Task.Run(async () => await SetGridFocusAsync(focusedItem, currentColIndex, focusGridToken));


                }

            }
            catch (Exception ex)
            {

                // Errors are logged and swallowed, so the returned task completes normally.
                Log.Error(ex, "");
            }
        }

        public void AddOrderItem(OrderDetailBusiness e, AccGlobalSettings setting)
        {
            // Captured before the binding changes, so an existing line keeps the focus unless the
            // status switches to New.
            OrderDetailBusiness? focusedItem = Current;
            // Created before the try, so even an early return on a disposed control still cancels
            // the previous focus request.
            _focusGridToken?.Cancel();
            _focusGridToken = new CancellationTokenSource(60000);
            var focusGridToken = _focusGridToken.Token;
            try
            {
                if (IsDisposed) return;
                // The Contains check stops the same line from being bound twice.
                if (!orderDetModelBindingSource.Contains(e))
                {
                    orderDetModelBindingSource.Add(e);

                    // On the first added line, the focus jumps to the last line by Ordinal and the
                    // status becomes New.
                    if (Status != EntityChangeSt.New)
                    {
                        focusedItem = _order?.ListKala?.OrderBy(q => q.Ordinal)?.ToSortableBindingList()?.LastOrDefault();
                        Status = EntityChangeSt.New;
                    }
                }


                int currentColIndex = Dgrid.CurrentCell?.ColumnIndex ?? 0;
                if (Dgrid.CurrentCell == null && setting.Factors.ViewPRDForm)
                {
                    currentColIndex = DgCode.Index;
                }
                _ = Task.Run(async () => await SetGridFocusAsync(focusedItem, currentColIndex, focusGridToken));

                // Coloring shares the focus token, so the next focus request cancels both.
                _ = Task.Run(async () => await SetGridColorAsync(focusGridToken));

            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
        public void RemoveOrderItem(OrderDetailBusiness e, AccGlobalSettings setting)
        {
            OrderDetailBusiness? focusedItem = Current;
            _focusGridToken?.Cancel();
            _focusGridToken = new CancellationTokenSource(60000);
            var focusGridToken = _focusGridToken.Token;
            try
            {
                if (IsDisposed) return;
                if (orderDetModelBindingSource.Contains(e))
                {
                    orderDetModelBindingSource.Remove(e);
                }

                int currentColIndex = Dgrid.CurrentCell?.ColumnIndex ?? 0;
                if (Dgrid.CurrentCell == null && setting.Factors.ViewPRDForm)
                {
                    currentColIndex = DgCode.Index;
                }

                _ = Task.Run(async () => await SetGridFocusAsync(focusedItem, currentColIndex, focusGridToken));

                // Each change notification gets a fresh token and cancels the one passed to the
                // previous handler.
                _currentChangedToken?.Cancel();

                _currentChangedToken = new CancellationTokenSource(60000);
                var currentChangedToken = _currentChangedToken.Token;
                OnChanged?.Invoke(e, currentChangedToken);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }

        public Task ResetBindingsAsync(CancellationToken token)
        {
            try
            {
                // The sorted list and current row are taken on the calling thread, before the
                // background work starts.
                var orderItemsForBind = _order.ListKala.OrderBy(q => q.Ordinal).ToSortableBindingList();
                var currentItem = Current;
                _focusGridToken?.Cancel();
                _focusGridToken = new CancellationTokenSource(60000);
                var focusGridToken = _focusGridToken.Token;

                return Task.Run(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;

                        int currentColIndex = 0;
                        // Invoke blocks until the UI thread has read the column and replaced the
                        // data source, because the grid must only be touched there.
                        Invoke(new Action(() =>
                        {
                            currentColIndex = Dgrid.CurrentCell?.ColumnIndex ?? 0;

                            orderDetModelBindingSource.DataSource = orderItemsForBind;
                        }));


                        // Checked again because the control may be disposed or the request
                        // cancelled while the rebinding ran.
                        if (IsDisposed || token.IsCancellationRequested) return;

                        _ = Task.Run(async () => await SetGridFocusAsync(currentItem, currentColIndex, focusGridToken));
                    }
                    catch (OperationCanceledException)
                    {

                    }
                    catch (Exception ex)
                    {

                        Log.Error(ex, "");
                    }
                }, token);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                // Setup failures return a completed task, so awaiting callers don't see the
                // exception.
                return Task.CompletedTask;
            }
        }
    }
}
