using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using Microsoft.AspNetCore.SignalR.Client;
using Serilog;
using TimeAttendanceDAL.DeviceSerive;

namespace TimeAttendanceUI.Forms.Service
{
    /// <summary>
    /// This program's link to the device service (DeviceServiceManager's service, hub BioMetricServerCore), one per
    /// context: InitializeCommunicationDevice connects to the hub at the address the device-service settings keep, when
    /// those settings say this program handles the service, and drops the old link first (the settings window calls it
    /// again after the address changes).
    /// </summary>
    public class DeviceServiceHandler
    {
        private static readonly ConcurrentDictionary<string, DeviceServiceHandler> Instances = new ConcurrentDictionary<string, DeviceServiceHandler>();
        private readonly string _contextGuid;

        private DeviceServiceHandler(string contextGuid) => _contextGuid = contextGuid;

        public HubConnection Connection { get; private set; }

        /// <summary>The context's link; owner is the window that asks.</summary>
        public static DeviceServiceHandler GetInstance(string contextGuid, IWin32Window owner) =>
            Instances.GetOrAdd(contextGuid, c => new DeviceServiceHandler(c));

        public async Task InitializeCommunicationDevice(string version)
        {
            try
            {
                if (Connection != null) await Connection.DisposeAsync();
                Connection = null;
                var settings = await LocalSettingBusiness.GetDeviceServiceSettingsAsync(_contextGuid);
                if (settings?.HandleService != true) return;
                Connection = new HubConnectionBuilder()
                    .WithUrl($"{settings.Url}{new DeviceServiceManager(_contextGuid).HubName}?version={Uri.EscapeDataString(version ?? "")}")
                    .WithAutomaticReconnect().Build();
                await Connection.StartAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "The device service's hub");
            }
        }

        /// <summary>Sends the context's queued device writes (BioWriteDeviceBusiness) to the service through the
        /// cache's server buffer, for the device group this program serves; runs until the loop ends.</summary>
        public async Task SendToServiceAsync(string contextGuid)
        {
            try
            {
                await EntityCache.Business.Attendance.BioWriteDeviceBusiness.StartSendToServiceAsync(contextGuid,
                    EntityCache.ClsCache.GetCache(contextGuid)?.ServerBuffer, PacketParser.Entities.EnDeviceGroup._290);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "DeviceServiceHandler.SendToServiceAsync");
            }
        }
    }
}
