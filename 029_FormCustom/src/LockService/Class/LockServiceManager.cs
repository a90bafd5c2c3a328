/*
 * Manages the Windows service named FenviRel on top of ServiceBaseManager. It reports the
 * service's status adjusted for client machines, and it installs the service after checking the
 * requested hub address and port against the saved lock setting. Installing runs in this order:
 * validate, install through Manager, set the failure configuration, record the service path, and,
 * when an owner form exists, check the component for a package chosen from Source. The status is
 * rechecked afterwards whatever the outcome.
 */
using FormCustom.Properties;
using FormCustom.ServiceManagement;
using JALLEDEX;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.LockService.Class
{
    public class LockServiceManager : ServiceBaseManager
    {
        public override string ServiceName => "FenviRel";
        public override string ExeName => "FenviRel";
        public override string HubName => "CheckActivationHub";
        public ILkUiFactory Owner { get; private set; }
        public ENSource Source { get; private set; }

        public LockServiceManager(string contextGuid, ILkUiFactory owner, ENSource source) : base(
            contextGuid: contextGuid)
        {
            Owner = owner;
            Source = source;
            // Not awaited. The check runs about 100 ms later, and its errors are logged inside
            // CheckServiceAsync.
            CheckServiceAsync();
        }

        /// <summary>
        /// The lock service as this machine uses it: Client when the saved lock setting is a
        /// client's (the service runs on another machine), InstallAndStart when it is installed and
        /// running here, otherwise the Windows service state.
        /// </summary>
        public new ServiceStatus CheckService()
        {
            // The null-conditional covers GetSetting returning null after a read error; in that
            // case the Windows service state is used.
            if (LockClientSetting.GetSetting()?.IsClient == true) return ServiceStatus.Client;
            var state = base.CheckService();
            return state == ServiceStatus.در_حال_اجرا ? ServiceStatus.InstallAndStart : state;
        }

        private async Task CheckServiceAsync()
        {
            try
            {
                await Task.Delay(100);
                // The result is discarded.
                CheckService();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }
        
        public override async Task<ReturnedSaveFuncInfo> InstallServiceAsync(
            string sqlConnectionString,
            string signalRHubBaseAddress,
            int signalRHubPortNumber)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var model = LockClientSetting.GetSetting();
                // A comparison runs only when a value was saved. An empty SetUpIp or a port of 0
                // skips that check. For example, a saved port 5000 with a requested port 5001 adds
                // an error, and a saved port 0 allows any port.
                if (!string.IsNullOrEmpty(model.SetUpIp) && signalRHubBaseAddress != model.SetUpIp)
                {
                    res.AddError("با توجه به اینکه آدرس هاب قفل تغییر کرده لطفا ابتدا تنظیمات را ذخیره نمایید.");
                }

                if (model.Port != 0 && signalRHubPortNumber != model.Port)
                {
                    res.AddError("با توجه به اینکه پورت هاب قفل تغییر کرده لطفا ابتدا تنظیمات را ذخیره نمایید.");
                }

                // Both mismatch errors are collected first, then the method returns without
                // installing. The finally block still refreshes the status.
                if (res.HasError) return res;

                // Manager takes address, port and connection string in that order. Its result, and
                // the failure-config result, are merged into res so that HasError reflects them.
                res.AddReturnedValue(await Manager.InstallServiceAsync(
                    signalRHubBaseAddress,
                    signalRHubPortNumber,
                    sqlConnectionString));
                res.AddReturnedValue(await Manager.SetFailureConfigAsync());
                if (!res.HasError)
                {
                    // The service path is recorded under Manager.ServiceName only when the install
                    // and failure config both succeeded.
                    EnvironmentManager<string>.SetValue(Manager.ServiceName, GetServicePath());
                    if (Owner != null)
                    {
                        // The package defaults to NPAcc. The Voice and A360Printer sources map to
                        // NPVoice, Warehouse maps to NPARM, and any other source keeps NPAcc.
                        var package = Package.NPAcc;
                        var path = Path.Combine(Application.StartupPath, "FenviRel");
                        switch (Source)
                        {
                            case ENSource.LockService_NpVoice:
                            case ENSource.LockService_NpA360Printer:
                            {
                                package = Package.NPVoice;
                                break;
                            }
                            case ENSource.LockService_NpWarehouse:
                            {
                                package = Package.NPARM;
                                break;
                            }
                        }

                        // The component is checked only when an owner form exists, using the
                        // FenviRel folder under the startup path.
                        JALLEDEX.LK.CheckOCX(form: Owner, package: package, directoryPath: path);
                    }

                    res.AddInformation("سرویس قفل با موفقیت نصب شد.");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Exceptions are reported through the returned result instead of being rethrown,
                // so callers check res for failures.
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Runs after success, after failed validation and after exceptions alike.
                CheckService();
            }

            return res;
        }
    }
}
