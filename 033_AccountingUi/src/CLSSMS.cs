/*
 * Waits one minute and then, if the cache holds an entry for the given context, creates a WebSMS
 * from that entry's Source with a token that is cancelled after 60 seconds. Any exception is
 * logged and then shown in an error dialog. BazsaziAsync passes the context to
 * CLSBazsazi.BazsaziAsync and wraps its result, or any exception, in a ReturnedSaveFuncInfo for
 * the caller.
 */
using EntityCache;
using FormCustom;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PayamakDAL.Database;
using PayamakUi.Classes.GSM;
using PayamakUi.Classes.Web;
using Serilog;
using System;
using System.Threading.Tasks;

namespace AccountingUi
{
    public class CLSSMS
    {
        public static async Task StartAsync(string contextGuid)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // The cache is checked only after this minute, so an entry added during the wait
                // is still found.
                await Task.Delay(60000);

                if (ClsCache.GetCache(contextGuid) != null)
                {
                    var enSource = ClsCache.GetCache(contextGuid).Source;
                    // Cancellation of this token is requested 60 seconds after its source is
                    // created.
                    var cancellationToken = new System.Threading.CancellationTokenSource(60000).Token;
                    var webSms = new WebSMS(contextGuid, enSource, cancellationToken);
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp); 
            }
            finally
            {
                // The dialog is raised in finally, after catch has recorded the exception; when
                // nothing failed, no form is created.
                if (ret.HasError == true)
                {
                    using (var frm = new FrmShowErrorMessage(contextGuid, ret))
                    {
                        frm.ShowDialog();
                    }
                }
            }
        }
        public static async Task<ReturnedSaveFuncInfo> BazsaziAsync(string contextGuid)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {

                // The result from CLSBazsazi is merged into ret, so the caller receives one object
                // holding either that result or the caught exception.
                ret.AddReturnedValue(await CLSBazsazi.BazsaziAsync(contextGuid));


            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }

            return ret;
        }
    }
}
