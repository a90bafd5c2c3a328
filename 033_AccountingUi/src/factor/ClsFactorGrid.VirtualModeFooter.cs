/*
 * Rebuilds the invoice grid's cached state from the current order and marshals it onto the
 * control's UI thread. ResetBindingsAsync reads the order, the local settings and the Tafsil
 * names, then stores the footer flags, item list and focused item in fields. After that it
 * optionally resizes columns, focuses the grid and reloads the footer. OnOrdinalChanged rebinds
 * the sorted item list after a detail's Ordinal changes. Both methods share _focusGridToken, so a
 * newer call cancels any focus request still pending from the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Cheque;
using Accounting_Hesabdari.DataSetPrints;
using AccountingDal.Logic;
using AccUi.Sanad;
using AccUi.UIExtensions;
using DAL;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormControl;
using FormControl.ButtonsInForms;
using FormControl.FormOpenHelper;
using FormCustom;
using FormCustom.ControlHelpers;
using FormCustom.Forms;
using PacketParser.Entities;
using PacketParser.Entities.AccProvider;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs.Sanad;
using PacketParser.JaegerModel.OrderModel;
using PacketParser.Settings.Accounting;
using PacketParser.Utilities;
using SaleBasic.Payment.PrintReports.MainPrints;
using SaleBasic.Payment.Sanad;
using Serilog;
using SettingBasic;

namespace AccountingUi.factor;

public partial class ClsFactorGrid : UserControl, ISupportInitialize, IHasContext, INpDisposable
{
    /// <summary>
    /// Each call cancels the previous call's run, and every step after an await returns early if
    /// the control is disposed or the token is cancelled. All values are gathered into locals first
    /// and only copied into fields inside the BeginInvoke callback. The local line records the last
    /// step reached, so a logged failure shows where it happened.
    /// </summary>
    public async Task ResetBindingsAsync(bool reloadDG, bool reloadFooter, bool focusGrid, bool? rowVisible,
        CancellationToken tokenOriginal)
    {
        using (new JaegerMonitor())
        {
            var line = 0;

            try
            {
                // The new token is linked to the caller's token and to a one-minute timeout, so
                // the run stops on whichever fires first.
                _resetBindingLinkedToken?.Cancel();
                _resetBindingLinkedToken = CancellationTokenSource.CreateLinkedTokenSource(tokenOriginal,
                    new CancellationTokenSource(TimeSpan.FromMinutes(1)).Token);
                var token = _resetBindingLinkedToken.Token;

                // Cancelling here drops a grid focus still queued by an earlier reset or by
                // OnOrdinalChanged, so only the newest request moves the focus.
                _focusGridToken?.Cancel();
                _focusGridToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                var focusGridToken = _focusGridToken.Token;

                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // A footer row is needed only when its order amount is non-zero; for example, Tax
                // = 0 leaves _hasTaxRow false.
                var hasTaxRow = _order.Tax != 0;
                var hasAvarezRow = _order.Avarez != 0;
                var hasDiscountRow = _order.RowDiscount != 0;
                var hasB1 = _order.B1 != 0;
                var hasB2 = _order.B2 != 0;
                var hasB3 = _order.B3 != 0;
                var hasB4 = _order.B4 != 0;

                line = 10;

                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // True when any item has a V2Qt above zero that differs from Quantity; for
                // example, V2Qt 3 with Quantity 5 counts, while V2Qt 5 with Quantity 5 does not.
                var hasMultivahed = _order?.ListKala?.Any(p => p.V2Qt > 0 && p.V2Qt != p.Quantity) == true;

                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // This differs from hasMultivahed: any item carrying a VGuid is enough, whatever
                // its quantities.
                var useMultivahed = _order?.ListKala?.Any(q => q.VGuid != null) == true;

                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                line = 15;

                // GetValueOrDefault passes Guid.Empty when the order has no HazineTafsilGuid1.
                TafsilBusiness sender =
                    await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _order.HazineTafsilGuid1.GetValueOrDefault());
                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // When the lookup result or its Name is null, a translated fallback label is used
                // instead; the same rule applies to hazine2 to hazine5.
                var hazine1 = sender?.Name ?? "هزینه1".GetTranslate();
                line = 20;
                var hazine2 =
                    (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting,
                        _order.HazineTafsilGuid2.GetValueOrDefault()))?.Name ?? "هزینه2".GetTranslate();
                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                line = 25;
                var hazine3 =
                    (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting,
                        _order.HazineTafsilGuid3.GetValueOrDefault()))?.Name ?? "هزینه3".GetTranslate();
                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                line = 30;
                var hazine4 =
                    (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting,
                        _order.HazineTafsilGuid4.GetValueOrDefault()))?.Name ?? "هزینه4".GetTranslate();
                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                line = 35;
                var hazine5 =
                    (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting,
                        _order.HazineTafsilGuid5.GetValueOrDefault()))?.Name ?? "هزینه5".GetTranslate();

                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // The list holds one count per distinct DepotName; for example, items in depots X,
                // X and Y give [2, 1].
                var depots = _order?.ListKala?.GroupBy(p => p.DepotName)
                    .Select(grouped => grouped.Count()).ToList();

                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // With [2, 1] the count is 2, so the depot column is shown; the FactorVisible
                // setting forces it on even for a single depot.
                var moreThan1DepotExists = (depots?.Count()).GetValueOrDefault() > 1 || setting.DepotSetting.FactorVisible;
                // A store invoice never shows the depot column, whatever the depot count or
                // setting.
                if (moreThan1DepotExists && _isStoreInvoice)
                {
                    moreThan1DepotExists = false;
                }

                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                line = 40;

                var items = _order.ListKala?
                    .Select(q => q.DecimalGuid)
                    .Where(q => q != null && q != Guid.Empty)
                    .ToList();
                // True when at least one distinct non-empty DecimalGuid exists; if ListKala is
                // null, items is null and the lifted comparison null > 0 yields false.
                var hasDecimal = items?.GroupBy(q => q).Count() > 0;
                // The grid's binding list is rebuilt in Ordinal order, and that order also decides
                // the fallback focused item below.
                var orderItems = _order?.ListKala?.OrderBy(q => q.Ordinal).ToSortableBindingList(token);

                var focusedItem = this.Current;
                // For a new entity the current row is discarded, so focus falls back to the last
                // item by Ordinal, or stays null if there are no items.
                if (base.Status == EntityChangeSt.New)
                {
                    focusedItem = null;
                }

                focusedItem ??= orderItems?.LastOrDefault();


                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
                // exists, stopping on disposal or cancellation.
                do
                {
                    await Task.Delay(100);

                    if (this.IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                } while (!this.IsHandleCreated);

                line = 50;

                // The fields are only written inside this callback, so the grid and footer never
                // see a mix of old and new values.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // The control may be disposed, or a newer reset may start, between posting
                        // this callback and running it.
                        if (this.IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        _setting = setting;
                        _moreThan1DepotExists = moreThan1DepotExists;
                        _focusedItem = focusedItem;
                    
                        #region Footer

                        _hasTaxRow = hasTaxRow;
                        _hasMultivahed = hasMultivahed;
                        _useMultivahed = useMultivahed;
                        _hasAvarezRow = hasAvarezRow;
                        _hasDiscountRow = hasDiscountRow;

                        _hasB1 = hasB1;
                        _hasB2 = hasB2;
                        _hasB3 = hasB3;
                        _hasB4 = hasB4;

                        _hazine1 = hazine1;
                        _hazine2 = hazine2;
                        _hazine3 = hazine3;
                        _hazine4 = hazine4;
                        _hazine5 = hazine5;

                        _hasDecimal = hasDecimal;

                        #endregion

                        // A null list, for example when ListKala is null, keeps the previous
                        // _orderItems instead of clearing the grid.
                        if (orderItems != null)
                            _orderItems = orderItems;

                        // Focus is only applied together with a grid reload, and it is skipped
                        // when a newer request has already cancelled focusGridToken.
                        if (reloadDG)
                        {
                            AutoResizeColumns();
                            if (focusGrid && !focusGridToken.IsCancellationRequested)
                            {
                                FocusOnGrid(focusGridToken);
                            }
                        }

                        // ReloadFooter runs last, after all the footer fields above are assigned.
                        if (reloadFooter)
                        {
                            ReloadFooter();
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // The log records the last step reached and whether the caller's own token was
                // cancelled, as distinct from the internal timeout.
                Log.Error(ex,
                    $"#Line_{line}\r\n" +
                    $"#TokenCancellRequested:{tokenOriginal.IsCancellationRequested}");
            }
        }
    }

    #region Focus

    /// <summary>
    /// Events raised for a detail other than the sender are ignored. For the matching detail, the
    /// sorted list is rebuilt off the UI thread and then assigned on it.
    /// </summary>
    private async Task OnOrdinalChanged(object sender,
        OrdinalChangedEventArgs e)
    {
        try
        {
            // The focus token is replaced before the sender check, so even an ignored event
            // cancels any focus still pending from ResetBindingsAsync.
            _focusGridToken?.Cancel();
            _focusGridToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
            var focusGridToken = _focusGridToken.Token;

            var currentItem = (OrderDetailBusiness)sender;
            if ((currentItem?.Guid ?? Guid.Empty) != e.DetailGuid) return;

            // _bindingToken is separate from _resetBindingLinkedToken, so this rebind does not
            // cancel a running ResetBindingsAsync, or the other way round.
            _bindingToken?.Cancel();
            _bindingToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
            var token = _bindingToken.Token;

            // This uses the same wait for the window handle as ResetBindingsAsync, since
            // BeginInvoke below requires the handle.
            do
            {
                await Task.Delay(100);

                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
            } while (!this.IsHandleCreated);

            if (this.IsDisposed || token.IsCancellationRequested)
            {
                return;
            }

            // ListKala is read without a null check here, unlike in ResetBindingsAsync.
            var orderItemsForBind = _order.ListKala.OrderBy(q => q.Ordinal)
                .ToSortableBindingList(token);

            if (this.IsDisposed || token.IsCancellationRequested)
            {
                return;
            }

            this.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (this.IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                    var _clsGridViewHelper = new ClsGridViewHelper(dataGrid1);

                    _orderItems = orderItemsForBind;
                    // The moved detail becomes the focused item, or null if no item has that Guid.
                    _focusedItem = _orderItems?.FirstOrDefault(q => q.Guid == e.DetailGuid);

                    // A FocusIndex of 0 only rebinds the list, with no resize or focus change.
                    if (!focusGridToken.IsCancellationRequested && e.FocusIndex != 0)
                    {
                        AutoResizeColumns();
                        FocusOnGrid(focusGridToken);
                        return;
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion
}
