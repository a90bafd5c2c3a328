/*
 * Lets the user edit the payment (Pardakht) or receipt (reception) attached to the current order
 * in a modal frmKhazane dialog, then brings the order in line with what was entered. Both methods
 * follow one path: fetch the document from _order, mark it temporary from chbIsTemp, open the
 * dialog with the parsed total sum, and on OK copy the dialog's tafsil and date onto the order,
 * refresh the UI, store the document on the order and add it to or drop it from the linked
 * documents. Cancellations are rethrown unlogged; other exceptions are logged and rethrown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Khazane;
using EntityCache.Business;
using PacketParser;
using PacketParser.Entities;
using Task = System.Threading.Tasks.Task;

namespace AccountingUi.factor
{
    public partial class Frm_Factor : PayamakUi.MessageSenderCacheBaseForm
    {
        /// <summary>
        /// Payment flow, traced by a JaegerMonitor that the finally block disposes whether the
        /// dialog is confirmed, dismissed or an exception escapes.
        /// </summary>
        private async System.Threading.Tasks.Task AddPardakhtAsync()
        {
            var jaegerMonitor = new JaegerMonitor(nameof(AddPardakhtAsync));
            try
            {
                // ConfigureAwait(true) keeps the continuation on the UI thread, which the
                // following checkbox read and ShowDialog call need.
                var PardakhtBusiness = await _order.GetPardakhtAsync(system, CancellationToken.None, "").ConfigureAwait(true);

                PardakhtBusiness.IsTemp = chbIsTemp.Checked;
                var PardakhtGuid = PardakhtBusiness.Guid;
                // TXTTotalSum is parsed using the configured digits after the point and passed
                // both to the constructor and to FactorSum.
                var khazaneItem = new frmKhazane(ContextGuid, PardakhtBusiness, Access, true,
                    PacketParser.Utilities.ParseToDecimal(TXTTotalSum.Text, 0, (int)Cache.MultiLanguageConfig.DigitAfterPoint), false, false);
                khazaneItem.FactorSum = PacketParser.Utilities.ParseToDecimal(TXTTotalSum.Text, 0, (int)Cache.MultiLanguageConfig.DigitAfterPoint);
                if (khazaneItem.ShowDialog(this) == DialogResult.OK)
                {
                    // This 60-second token, started once the dialog has closed, is used only for
                    // account loading and the customer label refresh; the other awaits here pass
                    // CancellationToken.None and are not bounded by it.
                    CancellationToken token = new CancellationTokenSource(60000).Token;
                    await khazaneItem.KhazaneItem
                        .GetTafsilAsync(system, token, "", true);
                    // Only a non-empty tafsil that differs from the order's current one is
                    // written, so an empty selection never clears the order's tafsil.
                    if (khazaneItem.KhazaneItem.TafsilGuid != Guid.Empty &&
                        khazaneItem.KhazaneItem.TafsilGuid != _order.GetTafsilGuid())

                        await _order.SetTafsilGuid(khazaneItem.KhazaneItem.TafsilGuid, system, false);
                    var originalDate = PardakhtBusiness.Date;
                    var orderDate = _order.GetDate();
                    // Small clock differences are ignored: a document at 10:00:20 against an order
                    // at 10:00:00 gives 20 seconds and leaves the order date alone, while 10:01:00
                    // gives 60 and copies the document date onto the order.
                    var diff = originalDate.Subtract(orderDate).TotalSeconds;
                    if (Math.Abs(diff) > 30)
                    {
                        await _order.SetDateAsync(PardakhtBusiness.Date, system, CancellationToken.None, "");
                    }

                    await EnablePardakhtAsync();
                    await DisplayCustomerLablesAsync(token, true);
                    await RefreshPardakhtAsync();
                    _order.SetPardakht((EntityCache.Business.PardakhtBusiness)khazaneItem.KhazaneItem);
                    await _order.GetLinkedSanadAsync(system, CancellationToken.None, "");
                    // The decision reads the dialog item's Sum, but the amount linked is
                    // PardakhtBusiness.Sum; a zero or negative sum unlinks the payment instead.
                    if (khazaneItem.KhazaneItem.Sum <= 0)
                    {
                        _order.RemoveFromLinkedSanad(PardakhtBusiness.Guid, Document.Pardakht);
                    }
                    else
                    {
                        await _order
                            .AddToLinkedSanadsAsync(PardakhtBusiness.Guid, Document.Pardakht, PardakhtBusiness.Sum,
                                false);
                    }

                    // A document with no detail rows is unlinked even if it was just added above;
                    // the null-conditional chain treats a null document or a null DetailList the
                    // same as an empty list.
                    if (!(PardakhtBusiness?.DetailList?.Any() ?? false))
                    {
                        _order.RemoveFromLinkedSanad(PardakhtGuid, Document.Pardakht);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellations, such as the 60-second token expiring, propagate without being
                // written to the error log.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                jaegerMonitor.Dispose();
            }
        }

        /// <summary>
        /// Reception flow mirroring the payment one, but without a tracing monitor, without loading
        /// the item's tafsil before comparing it, and without loading linked documents before
        /// linking.
        /// </summary>
        private async System.Threading.Tasks.Task AddReceptionAsync()
        {
            try
            {
                var receptionBusiness = await _order.GetReceptionAsync();
                receptionBusiness.IsTemp = chbIsTemp.Checked;
                var receptionGuid = receptionBusiness.Guid;
                var khazaneItem = new frmKhazane(ContextGuid, receptionBusiness, Access, true,
                    PacketParser.Utilities.ParseToDecimal(TXTTotalSum.Text, 0, (int)Cache.MultiLanguageConfig.DigitAfterPoint), false, false);
                khazaneItem.FactorSum = PacketParser.Utilities.ParseToDecimal(TXTTotalSum.Text, 0, (int)Cache.MultiLanguageConfig.DigitAfterPoint);

                if (khazaneItem.ShowDialog(this) == DialogResult.OK)
                {
                    // As in the payment flow, this token only bounds the customer label refresh
                    // and RefreshReceptionAsync; the date update uses CancellationToken.None.
                    var token = new CancellationTokenSource(60000).Token;
                    if (khazaneItem.KhazaneItem.TafsilGuid != Guid.Empty &&
                        khazaneItem.KhazaneItem.TafsilGuid != _order.GetTafsilGuid())
                        await _order
                            .SetTafsilGuid(khazaneItem.KhazaneItem.TafsilGuid, system);


                    var originalDate = receptionBusiness.Date;
                    var orderDate = _order.GetDate();
                    var diff = originalDate.Subtract(orderDate).TotalSeconds;

                    if (Math.Abs(diff) > 30)
                    {
                        await _order.SetDateAsync(receptionBusiness.Date, system, CancellationToken.None, "");
                    }

                    await EnableReceptionAsync();
                    await DisplayCustomerLablesAsync(token, true);
                    await RefreshReceptionAsync(token);
                    _order.SetReception((ReceptionBusiness)khazaneItem.KhazaneItem);
                    if (khazaneItem.KhazaneItem.Sum <= 0)
                    {
                        _order.RemoveFromLinkedSanad(receptionBusiness.Guid, Document.Dryaft);
                    }
                    else
                    {
                        await _order.AddToLinkedSanadsAsync(receptionBusiness.Guid, Document.Dryaft,
                            receptionBusiness.Sum, false);
                    }

                    // Same detail check as for payments: a reception without detail rows is
                    // removed from the linked documents under Document.Dryaft.
                    if (!(receptionBusiness?.DetailList?.Any() ?? false))
                    {
                        _order.RemoveFromLinkedSanad(receptionGuid, Document.Dryaft);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
