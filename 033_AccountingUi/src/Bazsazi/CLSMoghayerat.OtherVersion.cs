/*
 * Checks the accounting data for mismatches and shows any that remain in a window owned by the
 * main form. CheckMoghayeratAsync wraps CheckHesabAsync, which runs the data-layer fix step and
 * then loads the remaining mismatch rows. Those rows are rounded and the zero values are dropped.
 * The owner arrives as a TaskCompletionSource, so the check can start before the main form exists
 * and waits until the form is supplied. Errors are logged and folded into the returned result.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Bazsazi;
using PacketParser;
using PacketParser.BusinessLayer;
using Serilog;

namespace AccountingUi.Bazsazi
{
    public class CLSMoghayerat
    {


        public static async Task<ReturnedSaveFuncInfo> CheckMoghayeratAsync(string contextGuid, TaskCompletionSource<Form> owner)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {

                ret.AddReturnedValue(await CheckHesabAsync(contextGuid, owner));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        #region CheckHesabAsync

        private static async Task<ReturnedSaveFuncInfo> CheckHesabAsync(string contextGuid, TaskCompletionSource<Form> owner)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {

                // The token cancels after 60 seconds. It only limits the wait for the window
                // handle below, not the fix step or the query.
                var token = new CancellationTokenSource(60000).Token;

                var connectionString = contextGuid.GetSqlConnectionString();
                ret.AddReturnedValue(await clsMoghayeratDets.FixAsync(connectionString));
                if (ret.HasError)
                {
                    return ret;
                }

                var list = await clsMoghayeratDets.GetAllMoghayeratAsync(connectionString);

                foreach (var item in list)
                {
                    // Rows without a ProductGuid are rounded to whole numbers and rows with one to
                    // 3 decimals. For example, 0.0004 on a product row rounds to 0 and is removed
                    // by the filter below.
                    item.Moghayerat = Math.Round(item.Moghayerat, item.ProductGuid == null ? 0 : 3);
                }

                list = list.Where(q=>q.Moghayerat != 0).ToList();

                if (list?.Any() == true)
                {
                    // Has no timeout: the method waits here until someone completes the owner
                    // source.
                    var ownerResult = await owner.Task;

                    while (!ownerResult.IsHandleCreated)
                    {
                        await Task.Delay(100);

                        if (ownerResult.IsDisposed || token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                    }


                    // BeginInvoke queues the window on the UI thread and returns at once, so
                    // errors while creating or showing it are only logged and never reach ret.
                    ownerResult.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            var t = new FRMMoghayerat(contextGuid, list);
                            t.Show(ownerResult);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }));
                }


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        #endregion

    }

}
