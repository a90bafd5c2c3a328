/*
 * Wraps installation of the scale Windows service, which is managed from the "ScaleService" folder
 * under the application's startup path. Installation reads the saved scale settings for this
 * context and compares the connection string, hub address and hub port passed in against them.
 * Each mismatch adds an error asking the user to save the settings first, and any error stops the
 * method before it installs anything. Otherwise it installs with the saved values and adds a
 * success message. Exceptions are logged and stored in the result instead of propagating.
 */
using FormCustom.ServiceManagement;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Setting.Assistance.ServiceManagement
{
    public class ScaleServiceManager : ServiceBaseManager
    {
        public ScaleServiceManager(string contextGuid) : base(contextGuid)
        {
            try
            {
                SetManager(new FormCustom.NssmServiceManager("ScaleService",
                        Path.Combine(Application.StartupPath, "ScaleService")));
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so the instance can exist without a manager.
                Log.Error(ex, "");
            }
        }

        public async override Task<ReturnedSaveFuncInfo> InstallServiceAsync(string sqlConnectionString, string signalRHubBaseAddress, int signalRHubPortNumber)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                ScaleSettings settings = await EntityCache.Business.LocalSettingBusiness.GetScaleSettingsAsync(ContextGuid);

                // All three checks run before the early return, so the caller sees every mismatch
                // at once instead of only the first.
                if (sqlConnectionString != settings.SqlServerConnectionString)
                {
                    res.AddError("با توجه به اینکه رشته اتصال ترازو تغییر کرده لطفا ابتدا تنظیمات را ذخیره نمایید.");
                }

                if (signalRHubBaseAddress != settings.BaseHubAddress)
                {
                    res.AddError("با توجه به اینکه آدرس هاب ترازو تغییر کرده لطفا ابتدا تنظیمات را ذخیره نمایید.");
                }

                if (signalRHubPortNumber != settings.BaseHubPort)
                {
                    res.AddError("با توجه به اینکه پورت هاب ترازو تغییر کرده لطفا ابتدا تنظیمات را ذخیره نمایید.");
                }

                if (res.HasError)
                {
                    return res;
                }

                // The saved values are passed, which the checks above have shown to equal the
                // arguments. The order here is address, port, connection string, not this method's
                // own parameter order.
                res.AddReturnedValue(await Manager.InstallServiceAsync(settings.BaseHubAddress, settings.BaseHubPort, settings.SqlServerConnectionString));

                if (!res.HasError)
                {
                    res.AddInformation("سرویس ترازو با موفقیت نصب شد.");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }
}
