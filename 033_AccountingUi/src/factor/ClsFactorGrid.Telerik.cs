/*
 * Two async handlers for the order-detail grid control load their data off the UI thread and then
 * apply it through BeginInvoke. InitializeBarcodeEditorAsync works out two flags once: whether
 * barcodes may be printed, and whether barcode access is granted. It then waits for the control's
 * window handle and hooks the barcode cell editor's initialization so every editor created
 * afterwards receives those flags. OnOrdinalChangedAsync reacts when a detail's ordinal changes.
 * It cancels whatever work the previous change left pending, waits for the handle, and then
 * focuses the grid row that matches the new ordinal. Exceptions in both methods are logged rather
 * than rethrown.
 */
using AccountingUi.core;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Attachment;
using EntityCache.Business.LkService;
using EntityCache.Business.LkService.Interfaces;
using EntityCache.Business.Print;
using EntityCache.Model.Enums;
using EntityCache.Utilities;
using FormCustom;
using MediaManagerDAL.Model.Enums;
using Microsoft.Extensions.DependencyInjection;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs.Sanad;
using PacketParser.LkService;
using prmPrint;
using Serilog;
using Stimulsoft.Report.Dictionary;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static PacketParser.Entities.Kala;

namespace AccountingUi.factor;

public partial class ClsFactorGrid : UserControl, ISupportInitialize, IHasContext, INpDisposable, IDisposable
{
    
    
    /// <summary>
    /// Reads the barcode print permission and barcode access, waits until the control handle exists and then hooks the barcode cell editor initialization.
    /// </summary>
    private async Task InitializeBarcodeEditorAsync(ILkClientManager clientManager, CancellationToken token)
    {
        try
        {
            CashierBusiness currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
            // If the cashier's user or any link in the access chain is null, printing is allowed,
            // while barcode access stays false.
            var printable = (await currentCashier.GetUserAsync(token))?.UserAccess?.Product?.Product_PrintBarcode ?? true;
            bool hasAccess = false;
            ENSource source = ClsCache.GetCache(ContextGuid).Source;
            // PelbeVio reads barcode access from its activation package. Other sources read the
            // user's settings. Both default to no access.
            if (source == ENSource.PelbeVio)
            {
                ReturnedSaveFuncInfoWithValue<AccountingPackageClass> returnedSaveFuncInfoWithValue = await AccountingLkActivatorBusiness.CheckActivationAsync(ContextGuid, ENSource.PelbeVio, clientManager, Owner);
                // A failed activation check throws here and goes to the catch block, so the editor
                // hook is never attached.
                returnedSaveFuncInfoWithValue.throwExceptionIfError();
                hasAccess = returnedSaveFuncInfoWithValue.value?.Barcode?.IsActive ?? false;
            }
            else
            {
                UserInformationBusiness userInformationBusiness = await UserInformationBusiness.GetAsync(ContextGuid, "");
                hasAccess = userInformationBusiness?.BajeSettings?.Barcode ?? false;
            }
            if (!IsDisposed && !token.IsCancellationRequested)
            {
                // Polls every 100 ms until the handle exists, because BeginInvoke needs a created
                // handle; disposal or cancellation stops the wait early.
                while (!base.IsHandleCreated && !IsDisposed && !token.IsCancellationRequested)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        break;
                    }
                }
                if (!IsDisposed && !token.IsCancellationRequested)
                {
                    // The subscription runs on the UI thread. The handler captures the printable
                    // and hasAccess values computed above, so changes made after this point do not
                    // reach editors.
                    BeginInvoke((Action)delegate
                    {
                        BarcodeDef_BarcodeColumn_CellEditor_CellEditorInitialized += delegate(object sender, GridCellEditorEventArgs e)
                        {
                            // Only editors of type BarcodeCellEditor get the flags; other editors
                            // raised through this event are left untouched.
                            if (e.Editor is BarcodeCellEditor barcodeCellEditor)
                            {
                                barcodeCellEditor.SetPrintable(printable);
                                barcodeCellEditor.SetBarcodeAccess(hasAccess);
                            }
                        };
                    });
                    return;
                }
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Handles a detail item's ordinal change by re-sorting the items and moving grid focus to that ordinal row.
    /// </summary>
    private async Task OnOrdinalChangedAsync(object sender, OrdinalChangedEventArgs e)
    {
        try
        {
            // The previous focus token is cancelled and replaced before the sender check, so any
            // ordinal event resets it, even one that returns early.
            _focusGridToken?.Cancel();
            _focusGridToken = new CancellationTokenSource(60000);
            CancellationToken focusGridToken = _focusGridToken.Token;
            OrderDetailBusiness currentItem = (OrderDetailBusiness)sender;
            // Continues only when the sender is the detail named in the event args; a null sender
            // compares as Guid.Empty.
            if ((currentItem?.Guid ?? Guid.Empty) != e.DetailGuid)
            {
                return;
            }
            // Cancelling the earlier binding token makes an older, still-waiting change stop at
            // its next check, so only the most recent change goes on to focus a row.
            _bindingToken?.Cancel();
            _bindingToken = new CancellationTokenSource(60000);
            CancellationToken token = _bindingToken.Token;
            // The short pause lets rapid successive ordinal changes cancel one another before any
            // grid work is done.
            await Task.Delay(100);
            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }
            while (!base.IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested)
                {
                    break;
                }
            }
            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }
            var orderItemsForBind = FormCustom.Utilities.ToSortableBindingList(_order.ListKala.OrderBy((OrderDetailBusiness q) => q.Ordinal), token);
            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }
            BeginInvoke((Action)delegate
            {
                try
                {
                    if (IsKalaOrServiceDetail(currentItem))
                    {
                        // The binding source's current item is moved first, and then the grid row
                        // is focused for the same detail.
                        OrderDetailsBindingSource.MoveCurrentTo(currentItem);
                        EnOrderDetailType enOrderDetailType = currentItem?.DetailType ?? EnOrderDetailType.Empty;
                        if (IsKalaOrServiceDetail(currentItem))
                        {
                            GridViewRowInfo rowInfo = GetTemplateRow(GetTemplateForDetailType(enOrderDetailType));
                            // Ordinals are 1-based and the row index is 0-based, so ordinal 3
                            // focuses row index 2 of the template that matches the detail type.
                            ExtentionTools.FocusRow(MasterGridViewTemplate, rowInfo, currentItem.Ordinal - 1);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // The posted delegate runs later on the UI thread, outside the outer try, so
                    // it needs its own exception logging.
                    Log.Error(exception, "");
                }
            });
        }
        catch (Exception exception2)
        {
            Log.Error(exception2, "");
        }
    }
}
