/*
 * Rebuilds the hub clients that the SMS classes use for one application context.
 * InitializeServiceAsync reads the context's local settings and disposes any instance already
 * registered. It then creates account, outbox and sent-message hub clients against the configured
 * host and port, registers them under the context and hides that context's notify window. The
 * overload that takes an owner window ignores that window.
 */
using ClientHub;
using ClientHub.AccountingHubs;
using EntityCache.Business;
using PayamakUi.Forms.FRMOthers;
using Serilog;
using System;
using System.Threading.Tasks;

namespace PayamakUi.Classes
{
    public class PayamakServiceContainter
    {

        /// <summary>The time-attendance main window's SMS status box starts the service with the window it sits on.</summary>
        public static Task InitializeServiceAsync(string contextGuid, System.Windows.Forms.IWin32Window owner) =>
            InitializeServiceAsync(contextGuid);

        /// <summary>
        /// A null or empty context is rejected before the try, so this ArgumentException reaches
        /// the caller, while every later failure is only logged.
        /// </summary>
        public static async Task InitializeServiceAsync(string contextGuid)
        {
            if (string.IsNullOrEmpty(contextGuid)) throw new ArgumentException("contextGuid");

            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                var oldInstance = PayamakClientHubInstances.GetInstance(contextGuid);
                if(oldInstance != null)
                {
                    // The old instance is disposed before the new one is built; if a later step
                    // throws, SetInstance is never reached.
                    await oldInstance.DisposeAsync();
                }
                
                // All three clients share BaseHubIp and BaseHubPort and differ only in the hub
                // path; a null Payamak section ends in the logged catch.
                var newInstance = new PayamakClientHubInstances()
                {
                    SmsNetAccount = new SmsNetAccountClientHub(contextGuid, $"http://{setting.Payamak.BaseHubIp}:{setting.Payamak.BaseHubPort}/SmsNetAccountHub", Log.Logger),
                    SmsOutBox = new SmsOutBoxClientHub(contextGuid, $"http://{setting.Payamak.BaseHubIp}:{setting.Payamak.BaseHubPort}/SmsOutBoxHub", Log.Logger),
                    SmsSent = new SmsSentClientHub(contextGuid, $"http://{setting.Payamak.BaseHubIp}:{setting.Payamak.BaseHubPort}/SmsSentHub", Log.Logger),
                };

                PayamakClientHubInstances.SetInstance(contextGuid, newInstance);
                frmPayamakNotify.GetInstance(contextGuid).Hide();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
