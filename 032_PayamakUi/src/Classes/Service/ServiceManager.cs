/*
 * Installs the SMS background service through an NssmServiceManager, which the constructor sets up
 * and the base class exposes as Manager.
 */
using FormCustom;
using FormCustom.ServiceManagement;
using Serilog;
using System;
using System.Threading.Tasks;
using System.IO;
using System.Windows.Forms;
using PacketParser.Settings.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;

namespace PayamakUi.Classes.Service
{
    /// <summary>
    /// Installs the background SMS service under the fixed name "LordaZo" from the
    /// PayamakService folder.
    /// </summary>
    public class ServiceManager : ServiceBaseManager
    {
        public ServiceManager(string contextGuid) : base(contextGuid)
        {
            SetManager(new NssmServiceManager("LordaZo", Path.Combine(Application.StartupPath, "PayamakService")));
        }

        /// <summary>
        /// The parameters arrive as connection string, address and port, but the manager takes
        /// address, port and connection string. Errors reported by the manager and thrown
        /// exceptions both end up in the returned info, so callers check HasError rather than
        /// catching. The success note is added only when nothing reported an error.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> InstallServiceAsync(string sqlConnectionString,  string signalRHubBaseAddress, int signalRHubPortNumber)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await  Manager.InstallServiceAsync(signalRHubBaseAddress, signalRHubPortNumber, sqlConnectionString));

                if (!res.HasError)
                    res.AddInformation("سرویس پیامک با موفقیت نصب شد.");

            }
            catch (Exception ed)
            {
                Log.Error(ed, "");
                res.AddReturnedValue(ed);
            }

            return res;
        }

    }
}
