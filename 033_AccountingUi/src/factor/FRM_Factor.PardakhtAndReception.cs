/*
 * Opens the treasury dialog for the order's payment or receipt and, once the user confirms, copies
 * the party and date chosen there back onto the order. It then refreshes the linked controls and
 * unlinks the accounting document if it ended up with no detail rows. Both methods run the same
 * steps in order: fetch the document from _order, show frmKhazane modally with the current total,
 * sync party and date, enable, relabel, refresh. Errors are logged and swallowed.
 */
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using PayamakUi;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Security.AccessControl;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Khazane;
using System.Security.Cryptography;

namespace AccountingUi.factor
{
    public partial class FRM_Factor : MessageSenderCacheBaseForm
    {
        private async Task AddPardakhtAsync()
        {
            // The using declaration keeps the monitor alive until the method returns, so it spans
            // the modal dialog too.
            using var monitor = new JaegerMonitor();
            try
            {
                var pardakhtBusiness = await _order.GetPardakhtAsync(system);
                // The Guid is read before the dialog so the unlink step at the end can use it
                // after the user's edits.
                var guid = pardakhtBusiness.Guid;

                var frm = new Khazane.frmKhazane(ContextGuid, pardakhtBusiness, Access, true, TXTTotalSum.Text.ParseToDecimal())
                {
                    FactorSum = TXTTotalSum.Text.ParseToDecimal()
                };
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // One 60-second token covers the party lookup and the label refresh below.
                    var token = new CancellationTokenSource(TimeSpan.FromSeconds(60)).Token;
                    // This resolves the party on the treasury item before TafsilGuid is read on
                    // the next line.
                    await frm.KhazaneItem.GetTafsilAsync(system, token);
                    // The order's party is replaced only when the dialog picked a non-empty one
                    // that differs from the current one.
                    if (frm.KhazaneItem.TafsilGuid != Guid.Empty && frm.KhazaneItem.TafsilGuid != _order.GetTafsilGuid()) await _order.SetTafsilGuid(frm.KhazaneItem.TafsilGuid, system, false);
                    // The gap is taken as an absolute value, so either direction counts: 29
                    // seconds apart leaves the order date alone, 31 seconds copies the document's
                    // date.
                    if (Math.Abs(pardakhtBusiness.Date.Subtract(_order.GetDate()).TotalSeconds) > 30 *1)
                        await _order.SetDateAsync(pardakhtBusiness.Date, system);

                    await EnablePardakhtAsync();
                    await DisplayCustomerLablesAsync(token);
                    await RefreshPardakhtAsync();

                    // Comparing with != true treats a null list and an empty list the same way,
                    // and both unlink the document.
                    if (pardakhtBusiness?.DetailList?.Any() != true)
                        _order.RemoveFromLinkedSanad(guid, Document.AccDocPardakht2);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
            finally
            {
                // This runs in every case, so the form counts as changed even after Cancel or an
                // exception.
                IsFormContentsChanged = true;
            }
        }

        private async Task AddReceptionAsync()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var receptionBusiness = await _order.GetReceptionAsync(EnSystem.Khazane, "", false);
                var guid = receptionBusiness.Guid;

                var frm = new Khazane.frmKhazane(ContextGuid, receptionBusiness, Access, true, TXTTotalSum.Text.ParseToDecimal())
                {
                    FactorSum = TXTTotalSum.Text.ParseToDecimal()
                };
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    var token = new CancellationTokenSource(TimeSpan.FromSeconds(60)).Token;
                    if (frm.KhazaneItem.TafsilGuid != Guid.Empty && frm.KhazaneItem.TafsilGuid != _order.GetTafsilGuid()) await _order.SetTafsilGuid(frm.KhazaneItem.TafsilGuid, system, false);
                    if (Math.Abs(receptionBusiness.Date.Subtract(_order.GetDate()).TotalSeconds) > 30 *1)
                        await _order.SetDateAsync(receptionBusiness.Date, system);

                    await EnableReceptionAsync();
                    await DisplayCustomerLablesAsync(token);
                    // Unlike the payment path, the receipt refresh also takes the 60-second token.
                    await RefreshReceptionAsync(token);

                    if (receptionBusiness?.DetailList?.Any() != true)
                        _order.RemoveFromLinkedSanad(guid, Document.AccDocCashReceipt);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
            finally
            {
                IsFormContentsChanged = true;
            }
        }
    }
}
