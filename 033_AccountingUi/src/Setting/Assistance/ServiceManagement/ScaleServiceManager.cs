/*
 * Installs the scale service only when the caller's connection string, hub address and hub port
 * all match the saved scale settings. Each mismatch adds its own error, and any error stops the
 * install. Otherwise it installs the service, applies the failure configuration and merges both
 * results. The service state is rechecked in a finally block, so this also happens after an early
 * return or an exception.
 */
using System;
using System.Threading.Tasks;
using AccountingDal;
using EntityCache.Business;
using FormCustom.ServiceManagement;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using Serilog;

namespace AccountingUi.Setting.Assistance.ServiceManagement;

public class ScaleServiceManager(string contextGuid) : ServiceBaseManager(contextGuid)
{
    #region Properties

    public override string ServiceName => "ScaleService";

    public override string ExeName => "ScaleService";

    public override string HubName => "ScaleHub";

    #endregion

    #region Methods

    public override async Task<ReturnedSaveFuncInfo> InstallServiceAsync(string sqlConnectionString,
        string signalRHubBaseAddress, int signalRHubPortNumber)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            var setting =
                await LocalSettingBusiness.GetScaleSettingsAsync(ContextGuid);
            // The comparisons are exact string and integer equality, so an unsaved edit to any one
            // field, even a spacing change in the connection string, blocks installation.
            if (sqlConnectionString != setting.SqlServerConnectionString)
            {
                res.AddError(
                    "با توجه به اینکه رشته اتصال ترازو تغییر کرده لطفا ابتدا تنظیمات را ذخیره نمایید.");
            }

            if (signalRHubBaseAddress != setting.BaseHubAddress)
            {
                res.AddError("با توجه به اینکه آدرس هاب ترازو تغییر کرده لطفا ابتدا تنظیمات را ذخیره نمایید.");
            }

            if (signalRHubPortNumber != setting.BaseHubPort)
            {
                res.AddError("با توجه به اینکه پورت هاب ترازو تغییر کرده لطفا ابتدا تنظیمات را ذخیره نمایید.");
            }

            // Returning here still runs the finally block, so CheckService happens even when
            // nothing was installed.
            if (res.HasError)
            {
                return res;
            }

            // Unlike the other service manager, this one passes the real connection string.
            res.AddReturnedValue(await Manager.InstallServiceAsync(signalRHubBaseAddress,
                signalRHubPortNumber, sqlConnectionString));
            // Runs even if the install result carried an error, because both results are merged
            // before HasError is checked.
            res.AddReturnedValue(await Manager.SetFailureConfigAsync());

            if (!res.HasError)
            {
                res.AddInformation("سرویس ترازو با موفقیت نصب شد.");
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            // The caught exception is folded into the result, so the caller gets it as a returned
            // error instead of a throw.
            res.AddReturnedValue(exception);
        }
        finally
        {
            CheckService();
        }

        return res;
    }

    #endregion
}
