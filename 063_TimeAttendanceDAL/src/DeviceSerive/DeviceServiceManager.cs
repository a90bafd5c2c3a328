/*
 * Installs the device communication service through the inherited Manager, passing the SignalR hub
 * address, port and SQL connection string, and then applies the service's failure configuration.
 * Every outcome, including a caught exception, goes into one ReturnedSaveFuncInfo. So callers
 * always get a result object and never a thrown error.
 */
using System;
using System.Threading.Tasks;
using FormCustom.ServiceManagement;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace TimeAttendanceDAL.DeviceSerive
{
    public class DeviceServiceManager : ServiceBaseManager
    {
        public DeviceServiceManager(string contextGuid) : base(contextGuid)
        {
        }

        public override string ServiceName { get; } = "NpCommunicationDeviceService";

        public override string ExeName { get; } = "NpCommunicationDeviceService";

        public override string HubName { get; } = "BioMetricServerCore";

        public override async Task<ReturnedSaveFuncInfo> InstallServiceAsync(string sqlConnectionString, string signalRHubBaseAddress, int signalRHubPortNumber)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await Manager.InstallServiceAsync(signalRHubBaseAddress, signalRHubPortNumber, sqlConnectionString));
                res.AddReturnedValue(await Manager.SetFailureConfigAsync());
                // This check covers both the install result and the failure-config result. If
                // either one reported an error, the service path is not stored, no restart task is
                // created and no information message is added.
                if (!res.HasError)
                {
                    // Stores the service path in an environment value keyed by the Manager's
                    // service name.
                    EnvironmentManager<string>.SetValue(Manager.ServiceName, GetServicePath());
                    res.AddReturnedValue(await CreateScheduledTaskAsync("AutoRestartDeviceService"));
                    res.AddInformation("سرویس ارتباط با دستگاه حضور و غیاب با موفقیت نصب شد.");
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                res.AddReturnedValue(exception);
            }

            return res;
        }
    }
}
