using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace FormCustom.ServiceManagement
{
    /// <summary>
    /// Base of the managers of the suite's Windows services (lock, SMS, scale, call centre, attendance
    /// devices). Each one names its service and hub and installs it its own way; start, stop, restart,
    /// removal and the state go through the NSSM manager (Manager). A subclass may hand its own manager
    /// (SetManager); otherwise the service is looked for in the folder named ExeName under the program.
    /// </summary>
    public abstract class ServiceBaseManager : IHasContext
    {
        private NssmServiceManager _manager;

        public string ContextGuid { get; private set; }

        public virtual string ServiceName => _manager?.ServiceName ?? "";

        public virtual string ExeName => ServiceName;

        /// <summary>The SignalR hub the service serves (the end of its url); empty when it has none.</summary>
        public virtual string HubName => "";

        public NssmServiceManager Manager
        {
            get
            {
                if (_manager == null)
                    _manager = new NssmServiceManager(ServiceName, Path.Combine(Application.StartupPath, ExeName));
                return _manager;
            }
        }

        protected ServiceBaseManager(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        protected void SetManager(NssmServiceManager manager) => _manager = manager;

        public abstract Task<ReturnedSaveFuncInfo> InstallServiceAsync(string sqlConnectionString,
            string signalRHubBaseAddress, int signalRHubPortNumber);

        public ServiceStatus CheckService() => Manager.CheckService();

        public Task<ReturnedSaveFuncInfo> UnInstallServiceAsync() => Manager.UnInstallServiceAsync();

        public Task<ReturnedSaveFuncInfo> StartServiceAsync() => Manager.StartServiceAsync();

        public Task<ReturnedSaveFuncInfo> StopServiceAsync() => Manager.StopServiceAsync();

        public Task<ReturnedSaveFuncInfo> RestartServiceAsync() => Manager.RestartServiceAsync();

        /// <summary>The service's executable: Manager.Path\ServiceName.exe, as NSSM installs it.</summary>
        public string GetServicePath() => Path.Combine(Manager.Path ?? "", $"{Manager.ServiceName}.exe");

        /// <summary>
        /// A scheduled task under taskName that starts the service again every hour (as SYSTEM), so a
        /// service that stopped comes back; an existing task of that name is replaced.
        /// </summary>
        protected async Task<ReturnedSaveFuncInfo> CreateScheduledTaskAsync(string taskName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var info = new ProcessStartInfo("schtasks",
                    $"/Create /F /TN \"{taskName}\" /SC HOURLY /RU SYSTEM /TR \"sc start {Manager.ServiceName}\"")
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true
                };
                using (var process = Process.Start(info))
                {
                    var error = await process.StandardError.ReadToEndAsync();
                    await Task.Run(() => process.WaitForExit());
                    if (process.ExitCode != 0)
                        res.AddError($"ساخت وظیفه زمان بندی شده {taskName} انجام نشد. {error}");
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
