/*
 * Installs the service named by this manager after comparing the caller's hub address and port
 * with the saved settings. An address mismatch only adds a warning, and a port mismatch adds an
 * error, but installation and failure configuration run either way. Their results are merged into
 * one ReturnedSaveFuncInfo, and the service state is rechecked at the end on every path.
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

public class IsabelServiceManager(string contextGuid) : ServiceBaseManager(contextGuid)
{
    #region Properties

    public override string ServiceName => "NPIssabel";

    public override string ExeName => "IssabelService";

    public override string HubName => "IssableHub";

    #endregion

    #region Methods

    public override async Task<ReturnedSaveFuncInfo> InstallServiceAsync(string sqlConnectionString,
        string signalRHubBaseAddress, int signalRHubPortNumber)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            var setting =
                await LocalSettingBusiness.GetSettingAsync(ContextGuid);
            if ("http://" + signalRHubBaseAddress + ":" + signalRHubPortNumber + "/IssableHub" !=
                setting.Solverene.SignalRServiceUrl)
            {
                res.AddWarning(
                    "با توجه به اینکه آدرس هاب ایزابل تغییر کرده لطفا ابتدا تنظیمات را ذخیره نمایید.");
            }

            if (signalRHubPortNumber != setting.Solverene.Port)
            {
                res.AddError("با توجه به اینکه پورت ایزابل تغییر کرده لطفا ابتدا تنظیمات را ذخیره نمایید.");
            }

            // An empty string is passed as the third argument.
            res.AddReturnedValue(await Manager.InstallServiceAsync(signalRHubBaseAddress,
                signalRHubPortNumber, ""));
            res.AddReturnedValue(await Manager.SetFailureConfigAsync());

            // The success note appears only if neither the port check, the install nor the failure
            // configuration recorded an error.
            if (!res.HasError)
            {
                res.AddInformation("سرویس ایزابل با موفقیت نصب شد.");
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }
        finally
        {
            // Runs after success, after an exception and after any return.
            CheckService();
        }

        return res;
    }

    #endregion
}
