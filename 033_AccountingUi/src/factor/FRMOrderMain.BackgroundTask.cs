/*
 * Waits until the form's window handle exists, reads the TasviyeYadavari day count from local
 * settings, and then, on the UI thread, collects registered orders whose SaleShareDriver is not
 * Peer and whose date is at least that many days old. If any match, it opens a Main reminder form
 * over them. Disposal or cancellation is checked before and after each wait, and any exception is
 * logged.
 */
using AccountingUi.Reminder;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Frame;
using EntityCache.Business.SaleSetting;
using EntityCache.InformationCache;
using EntityCache.QueryFilters;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Base;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.factor
{
    public partial class FRMOrderMain : AccountingBaseForm
    {
        private async Task ReminderCheckTaskAfterInitAsync(CancellationToken token)
        {
            try
            {
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;
                // Polls every 100 ms because BeginInvoke below needs a created handle; disposal or
                // cancellation ends the wait without opening anything.
                while (this.IsHandleCreated == false)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                }
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                // A missing setting or Factors section gives 0, so every registered non-peer order
                // dated up to now qualifies, for example one dated today.
                int reminderDay = setting?.Factors?.TasviyeYadavari ?? 0;
                BeginInvoke(new Action(() =>
                {
                    // The query runs inside the delegate, so the cache is read on the UI thread
                    // when BeginInvoke executes it rather than when the task reaches this point.
                    var items = FactorInfoCache.GetOrderReportBusinesses(ContextGuid).Where(p => p.Status == EnOrderStatus.Registered && p.SaleShareDriver != (int)EnPeopleLedgerRelationSaleShareDriver.Peer)
                   .Where(q => (DateTime.Now - q.Date).TotalDays >= reminderDay);

                    if (items != null && items.Any())
                    {
                        Main ui = new Main(ContextGuid, items);
                        if (ui == null)
                            throw new NullReferenceException("Can not construct ReminderUi");
                        PacketParser.Utilities.ScreenTools.WindowsFormManager.BringFormFront(ui, 5);
                    }
                }));
            }
            catch (Exception cus)
            {
                Log.Error(cus, "");
            }
        }
    }
}
