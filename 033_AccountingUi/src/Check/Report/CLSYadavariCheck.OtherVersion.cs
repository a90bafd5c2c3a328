/*
 * Shows a reminder window of upcoming instalments and receivable/payable documents when the
 * current cashier's settings ask for it on load. ShowAsync loads the cashier, builds the form on
 * the owner's UI thread, queries the report for the configured range, sorts it, then posts a
 * callback that shows the form. Errors at either stage are logged and not rethrown.
 */
using AccountingDal.Access.Interfaces;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using FormCustom;
using FormCustom.Cache;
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
        public static async Task ShowAsync(string contextGuid, CacheBaseForm owner)
        {
            try
            {
                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid);
                if (currentCashier == null)
                    return;

                if (!currentCashier.Settings.Checks.DisplayONLoad)
                    return;

                Form? frm = null;
                // Invoke waits, so frm is set on the owner's UI thread before the report query
                // starts.
                owner.Invoke(new Func<Form>(() =>
                    frm = new FRMBedehiTalab(contextGuid, currentCashier.Settings.Checks.DaysCount, null)
                    {
                        Text = "یادآوری اقساط و اسناد دریافتنی/پرداختنی",
                        TopMost = true
                    }));

                // Whole days are covered: DaysCount 3 on the 10th gives 10th 00:00:00 through 13th
                // 23:59:59.
                DateTime d1 = new(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                var d2t = DateTime.Now.AddDays(currentCashier.Settings.Checks.DaysCount);
                var d2 = new DateTime(d2t.Year, d2t.Month, d2t.Day, 23, 59, 59);

                var list = await BedehiTalabReportBusiness.GetAllAsync(contextGuid, new BedehiTalabFilter
                {
                    Date1 = d1,
                    Date2 = d2,
                });
                // A null result stays null.
                list = list?.OrderBy(p => p.DateM).ThenBy(p => p.PriorityForUiBinding).ToList();

                // The owner may have closed during the awaits.
                if (owner.IsDisposed)
                    return;

                // BeginInvoke does not wait, so exceptions raised there escape the outer try and
                // need the inner one.
                owner.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (currentCashier.Settings.Checks.DontDisplayIfEmpty)
                        {
                            // A null or empty list leaves the created form unshown.
                            if (list?.Any() == true)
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
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

    }
}
