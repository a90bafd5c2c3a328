/*
 * Recomputes the invoice grid's display state from the current order off the UI thread, then
 * copies the results into the control's fields on the UI thread through BeginInvoke. Each call
 * cancels the previous call's linked token, so an older run that is still awaiting returns at its
 * next check and cannot overwrite newer state. Cancellation and disposal are rechecked after every
 * await and before publishing. Any failure other than cancellation is logged with the last
 * progress marker reached.
 */
using AccountingUi._Dashboard._Decimal;
using AccountingUi.Factor.FactorSell;
using AccountingUi.Services;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Baskool;
using EntityCache.Business.Helper;
using EntityCache.Business.LkService.Interfaces;
using EntityCache.Config;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Controllers.Account.HamkaranSys_BL;
using PacketParser.Controllers.Account.HamkaranSys_BL.Dto;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Hamkaran;
using PacketParser.Entities.Hamkaran.SharedInterface;
using PacketParser.Entities.Interfaces;
using PacketParser.Enums;
using PacketParser.Enums.Accounting;
using PacketParser.Enums.Hamkaran;
using PacketParser.Enums.Json;
using PacketParser.Extensions.DteExtensions;
using PacketParser.Extensions.IntExtensions;
using PacketParser.LkService;
using PacketParser.Models.Messaging;
using PacketParser.Models.Messaging.Responses;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using static PacketParser.Utilities;
using Serilog;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.LocalImplementation;
using static System.Windows.Forms.LinkLabel;

namespace AccountingUi.factor
{
    public partial class ClsFactorGrid : UserControl
    {
       
        /// <summary>
        /// Callers can fire this repeatedly; the token passed in is combined with a 60000 ms
        /// timeout, so a run never outlives a minute.
        /// </summary>
        private async Task ResetBindingsAsync(CancellationToken tokenOriginal)
        {
            using var monitor = new JaegerMonitor(nameof(ResetBindingsAsync), 60000);
            // Progress marker written into the error log below; for example, a failure in the
            // second tafsil lookup logs #Line_20.
            int line=0;
            try
            {
                // Cancelling the earlier linked source is what makes a previous overlapping run
                // stop before it publishes stale values.
                _resetBindingLinkedToken?.Cancel();
                _resetBindingLinkedToken = CancellationTokenSource.CreateLinkedTokenSource(tokenOriginal,
                    new CancellationTokenSource(60000).Token);
                var token = _resetBindingLinkedToken.Token;

                // The focus token is replaced in the same way, cancelling the one handed out by
                // the previous run.
                _focusGridToken?.Cancel();
                _focusGridToken = new CancellationTokenSource(60000);
                var focusGridToken = _focusGridToken.Token;

                // The random 200–500 ms wait lets a burst of calls collapse, because each newer
                // call cancels the older one while it is still waiting here.
                await Task.Delay(new Random().Next(200, 500));

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Only DepotSetting.FactorVisible from these settings is used below, in the
                // depot-visibility decision.
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Each flag is true only when the matching order total is nonzero.
                var hasTaxRow = _order.Tax != 0;
                var hasAvarezRow = _order.Avarez != 0;
                var hasDiscountRow = _order.RowDiscount != 0;
                var hasB1 = _order.B1 != 0;
                var hasB2 = _order.B2 != 0;
                var hasB3 = _order.B3 != 0;
                var hasB4 = _order.B4 != 0;
                line = 10;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // True when any item has a positive V2Qt that differs from its Quantity; a null
                // order or item list gives false.
                var hasMultivahed = _order?.ListKala?.Any(p => p.V2Qt > 0 && p.V2Qt != p.Quantity) ?? false;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // True when any item carries a VGuid at all.
                var useMultivahed = _order?.ListKala?.Any(q => q.VGuid != null) ?? false;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                line = 15;
                // A missing cost tafsil guid is looked up as Guid.Empty; when the lookup returns
                // null, the translated default label is used instead.
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _order.HazineTafsilGuid1 ?? Guid.Empty);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                var hazine1 = tafsil?.Name ?? GetTranslate("هزینه1");
                line = 20;
                var tafsil2 = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _order.HazineTafsilGuid2 ?? Guid.Empty);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                var hazine2 = tafsil2?.Name ?? GetTranslate("هزینه2");
                line = 25;
                var tafsil3 = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _order.HazineTafsilGuid3 ?? Guid.Empty);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                var hazine3 = tafsil3?.Name ?? GetTranslate("هزینه3");
                line = 30;
                var tafsil4 = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _order.HazineTafsilGuid4 ?? Guid.Empty);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                var hazine4 = tafsil4?.Name ?? GetTranslate("هزینه4");
                line = 35;
                var tafsil5 = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _order.HazineTafsilGuid5 ?? Guid.Empty);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                var hazine5 = tafsil5?.Name ?? GetTranslate("هزینه5");

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Items are grouped by DepotName; the group count is the number of distinct
                // depots. For example, depots A, A, B give [2, 1], a count of 2, so more than one
                // depot exists.
                var depotListCount = _order?.ListKala?.GroupBy(p => p.DepotName)
                    .Select(grouped => grouped.Count()).ToList();
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // FactorVisible forces the flag on, but a store invoice always forces it off
                // regardless.
                var moreThan1DepotExists = ((depotListCount?.Count() ?? 0) > 1) || setting.DepotSetting.FactorVisible;
                if (moreThan1DepotExists && _isStoreInvoice)
                    moreThan1DepotExists=false;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                line = 40;
                // Only non-null, non-empty DecimalGuid values are kept; with a null item list the
                // lifted comparison null > 0 yields false.
                var decimals =
                    _order.ListKala?.Select(q => q.DecimalGuid)
                        .Where(q=>q!= null && q!=Guid.Empty).ToList();            
                var hasDecimal = decimals?.GroupBy(q => q).Count() > 0;

                // Items are sorted by Ordinal before binding, so the grid shows them in entry
                // order.
                var orderItems = _order?.ListKala?.OrderBy(q => q.Ordinal).ToSortableBindingList(token);

                // The focus stays on the current row unless the order is new, and falls back to
                // the last item when there is none.
                var focusedItem = Current;
                if (Status == EntityChangeSt.New)
                    focusedItem = null;

                if (focusedItem == null)
                    focusedItem = orderItems?.LastOrDefault();

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                
                // Polls every 100 ms until the window handle exists, since BeginInvoke needs a
                // handle; disposal or cancellation ends the wait.
                while (true)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    if (!IsHandleCreated)
                        continue;
                    line = 50;

                    // BeginInvoke queues the assignments without waiting, and the check inside
                    // repeats because a newer run may cancel this one between queuing and
                    // execution.
                    BeginInvoke(new Action(() =>
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        _hasTaxRow = hasTaxRow;
                        _hasAvarezRow = hasAvarezRow;
                        _hasDiscountRow = hasDiscountRow;
                        _hasMultivahed = hasMultivahed;
                        _useMultivahed = useMultivahed;
                        _hasB1 = hasB1;
                        _hasB2 = hasB2;
                        _hasB3 = hasB3;
                        _hasB4 = hasB4;
                        _hazine1 = hazine1;
                        _hazine2 = hazine2;
                        _hazine3 = hazine3;
                        _hazine4 = hazine4;
                        _hazine5 = hazine5;
                        _moreThan1DepotExists = moreThan1DepotExists;
                        _hasDecimal = hasDecimal;
                        _orderItems = orderItems;
                        _focusedItem = focusedItem;

                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                    }));
                        // Exits the polling loop once the update has been queued, so it is posted
                        // only once per run.
                        return;
                    }

            }
            catch (OperationCanceledException)
            {
            }
            catch(Exception ex) 
            {
                // The log records the progress marker and whether the caller's own token was
                // cancelled, which separates caller cancellation from other failures.
                Log.Error(ex, $"#Line_{line}\r\n" + $"#TokenCancellRequested:{tokenOriginal.IsCancellationRequested}");
            }
        }


     }
}
