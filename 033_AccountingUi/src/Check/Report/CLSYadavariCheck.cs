/*
 * Shows a reminder window of installments and receivable/payable documents when the current
 * cashier's settings ask for it. The form is built on the owner's UI thread, a report is fetched
 * for today through the configured number of days ahead, and the form is then shown
 * asynchronously. Failures are logged and not rethrown.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using static FormCustom.Utilities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Check.Report
{
    public class CLSYadavariCheck
    {

        public static async Task ShowAsync(string contextGuid, FormCustom.Cache.CacheBaseForm owner)
        {
            try
            {
                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid);

                // With no current cashier, or with the display-on-load setting off, nothing is
                // created.
                if (currentCashier is null)
                    return;

                if (!currentCashier.Settings.Checks.DisplayONLoad)
                    return;

                Form frm = null!;
                // Invoke runs synchronously, so frm is assigned before any later use.
                owner.Invoke(() => frm = new frmBedehiTalabNew(contextGuid, currentCashier.Settings.Checks.DaysCount)
                {
                    Text = "یادآوری اقساط و اسناد دریافتنی/پرداختنی",
                    TopMost = true
                });

                var today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 00, 00, 00);
                var nextDays = DateTime.Now.AddDays(currentCashier.Settings.Checks.DaysCount);
                // With DaysCount 3 and now 10 March 14:20, the window runs from 10 March 00:00:00
                // to 13 March 23:59:59.
                var nextDaysStartOfDay = new DateTime(nextDays.Year, nextDays.Month, nextDays.Day, 23, 59, 59);

                var list = await BedehiTalabReportBusiness.GetAllAsync(
                    contextGuid,
                    new BedehiTalabFilter()
                    {
                        Date1 = today,
                        Date2 = nextDaysStartOfDay
                    });

                // Sorts by DateM, breaking ties by PriorityForUiBinding; a null list stays null.
                list = list?.OrderBy(p => p.DateM).ThenBy(p => p.PriorityForUiBinding).ToList();
                // The owner may have closed during the awaits.
                if (owner.IsDisposed)
                    return;

                owner.BeginInvoke(() =>
                {
                    // The outer catch never sees errors from this queued delegate, so it needs its
                    // own.
                    try
                    {
                        if (currentCashier.Settings.Checks.DontDisplayIfEmpty)
                        {
                            // A null list counts as empty here.
                            if (list?.Any() is true)
                                frm.Show(owner);
                        }
                        else
                        {
                            owner.CheckVisibility();
                            frm.Show(owner);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
    }
}
