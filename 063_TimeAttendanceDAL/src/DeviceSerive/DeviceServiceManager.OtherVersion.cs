/*
 * Installs the device communication service through the inherited Manager, then applies its
 * failure configuration. When neither step reports an error, it stores the service path under the
 * service name and creates an auto-restart scheduled task. The outcome of every step is collected
 * into one result object.
 */
using System;
using FormCustom.ServiceManagement;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Threading.Tasks;

namespace TimeAttendanceDAL.DeviceSerive
{
    public class DeviceServiceManager : ServiceBaseManager
    {
        public override string ServiceName => "NpCommunicationDeviceService";
        public override string ExeName => "NpCommunicationDeviceService";
        public override string HubName => "BioMetricServerCore";


        public DeviceServiceManager(string contextGuid) : base(contextGuid)
        {
        }
        /// <summary>
        /// Step outcomes add to res, so callers must inspect HasError rather than expect an
        /// exception.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> InstallServiceAsync(string sqlConnectionString, string signalRHubBaseAddress, int signalRHubPortNumber)
        {
            ReturnedSaveFuncInfo res=new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await Manager.InstallServiceAsync(signalRHubBaseAddress, signalRHubPortNumber, sqlConnectionString));
                res.AddReturnedValue(await Manager.SetFailureConfigAsync());

                // Stores the path and creates the task only when installation and failure
                // configuration both succeeded.
                if (!res.HasError)
                {
                    EnvironmentManager<string>.SetValue(Manager.ServiceName, GetServicePath());
                    res.AddReturnedValue(await CreateScheduledTaskAsync("AutoRestartDeviceService"));
                 
                    res.AddInformation("سرویس ارتباط با دستگاه حضور و غیاب با موفقیت نصب شد.");

                }
            }
            catch (Exception e)
            {
                // A thrown exception is logged and added to res, so the method returns normally.
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
     
            return res;
        }
        
        

    }
}
