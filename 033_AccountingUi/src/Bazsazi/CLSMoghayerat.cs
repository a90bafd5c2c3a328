/*
 * Checks for Moghayerat rows for a context and shows them to the user. The check first runs the
 * data layer's fix step on the context's connection string, then loads every Moghayerat row.
 * Values are rounded and zero rows dropped; if any rows remain, it waits for the owner form from
 * the completion source and opens FRMMoghayerat on that form's UI thread. Errors are logged and
 * added to the returned result instead of being thrown.
 */
using AccountingDal.Bazsazi;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace AccountingUi.Bazsazi
{

    public class CLSMoghayerat
    {

        public static async Task<ReturnedSaveFuncInfo> CheckMoghayeratAsync(string contextGuid, TaskCompletionSource<Form> owner)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await CheckHesabAsync(contextGuid, owner), ReturnedState.Info);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            return ret;
        }

        private static async Task<ReturnedSaveFuncInfo> CheckHesabAsync(string contextGuid, TaskCompletionSource<Form> owner)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {

                // The 60-second token limits only the wait for the handle below, not the database
                // calls or the await on owner.Task.
                CancellationToken token = new CancellationTokenSource(60000).Token;
                var connectionString = contextGuid.GetSqlConnectionString();
                ret.AddReturnedValue(await clsMoghayeratDets.FixAsync(connectionString), ReturnedState.Info);
                if (ret.HasError)
                {
                    return ret;
                }
                var moghayerats = await clsMoghayeratDets.GetAllMoghayeratAsync(connectionString);

                foreach (var item in moghayerats)
                {
                    // Rows without a ProductGuid round to whole numbers, and other rows to three
                    // decimals. For example, 0.4 without a product becomes 0 and is dropped, while
                    // 0.0006 with a product becomes 0.001 and is kept.
                    item.Moghayerat = Math.Round(item.Moghayerat, item.ProductGuid is null ? 0 : 3);
                }
                moghayerats = moghayerats.Where(q => q.Moghayerat != 0).ToList();

                if (moghayerats?.Any() == true)
                {
                    // This await waits until something sets the main form on the completion
                    // source, with no timeout.
                    var ownerResult = await owner.Task;
                    while (!ownerResult.IsHandleCreated)
                    {
                        await Task.Delay(100);
                        if (ownerResult.IsDisposed || token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                    }
                    // BeginInvoke does not wait, so the method returns before the form is shown.
                    // Errors while building or showing it are only logged and never reach the
                    // result.
                    ownerResult.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            var frmMoghayerat = new FRMMoghayerat(contextGuid, moghayerats);
                            frmMoghayerat.Show(ownerResult);
                        }
                        catch (Exception exception)
                        {
                            Log.Error(exception, "");
                        }


                    }));
                }






            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            return ret;

        }

    }
}
