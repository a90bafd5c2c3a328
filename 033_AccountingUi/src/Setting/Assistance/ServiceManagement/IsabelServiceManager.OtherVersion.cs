/*
 * Installs the Issabel hub as a service through the NssmServiceManager set in the constructor.
 * Before installing, it checks the requested hub address and port against the saved local
 * settings.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Helper;
using EntityCache.Business;
using FormCustom.ServiceManagement;
using Serilog;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Setting.Assistance.ServiceManagement
{
    public class IsabelServiceManager : ServiceBaseManager
    {
        public IsabelServiceManager(string contextGuid) : base(contextGuid)
        {

            SetManager(new FormCustom.NssmServiceManager(
            "IssabelCore",
            Path.Combine(Application.StartupPath, "IssabelService")
            ));

        }

        public override async Task<ReturnedSaveFuncInfo> InstallServiceAsync(
            string sqlConnectionString,
            string signalRHubBaseAddress,
            int signalRHubPortNumber)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, default);
                if (("http://" + signalRHubBaseAddress + ":" + signalRHubPortNumber + "/issablehub") != setting.Solverene.SignalRServiceUrl)
                {
                    res.AddWarning("با توجه به اینکه آدرس هاب ایزابل تغییر کرده لطفا ابتدا تنظیمات را ذخیره نمایید.");
                }
                // A port mismatch is an error, yet the installation below still runs. The error
                // only suppresses the success message.
                if (signalRHubPortNumber != setting.Solverene.Port)
                {
                    res.AddError("با توجه به اینکه پورت ایزابل تغییر کرده لطفا ابتدا تنظیمات را ذخیره نمایید.");
                }
                res.AddReturnedValue(await Manager.InstallServiceAsync("0.0.0.0", signalRHubPortNumber));
                if (!res.HasError)
                {
                    res.AddInformation("سرویس ایزابل با موفقیت نصب شد.");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Exceptions are logged and added to the result instead of being thrown to the
                // caller.
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }

}
