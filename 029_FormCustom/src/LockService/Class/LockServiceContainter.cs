using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClientHub;
using ClientHub.ObdaDex;
using ClientHub.ObdaDex.LockHub;
using EntityCache.Services;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace FormCustom.LockService.Class
{
    /// <summary>
    /// Joins the program to the lock service (FenviRel): opens its six licence hubs at the saved lock
    /// hub address (LockClientSetting) and registers them as ObdaDexInstances.Instance, which the
    /// licence checks and frmActivationNew call. With no address saved the lock settings window
    /// (frmLockSetting, which also installs the service) asks for one first.
    /// </summary>
    public class LockServiceContainter : IHasContext
    {
        public string ContextGuid { get; private set; }

        public LockServiceContainter(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// An error (no address, or the service does not answer) leaves ObdaDexInstances.Instance as
        /// it was; the caller decides what follows.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> InitializeServiceAsync(IWin32Window owner, ENSource source)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var setting = LockClientSetting.GetSetting() ?? new LockClientSetting();
                if (string.IsNullOrEmpty(setting.Ip) || setting.Port <= 0)
                {
                    using (var frm = new Forms.frmLockSetting(ContextGuid, source))
                        if (frm.ShowDialog(owner) != DialogResult.OK)
                            return res.AddError("آدرس هاب سرویس قفل تنظیم نشده است.");
                    setting = LockClientSetting.GetSetting() ?? setting;
                }

                var baseUrl = $"http://{setting.Ip}:{setting.Port}/";
                var instance = new ObdaDexInstances
                {
                    CheckActivation = new CheckActivationHub(ContextGuid, baseUrl + "CheckActivationHub", Log.Logger),
                    Environment = new LkEnvironmentHub(ContextGuid, baseUrl + "LkEnvironmentHub", Log.Logger),
                    Demo = new DemoClientHub(ContextGuid, baseUrl + "DemoHub", Log.Logger),
                    ActivationCode = new LkActivationCodeHub(ContextGuid, baseUrl + "ActivationCodeHub", Log.Logger),
                    SoftwareSerialManager = new SoftwareSerialManagerHub(ContextGuid, baseUrl + "SoftWareSerialManagerHub", Log.Logger),
                    Server = new LkServerHub(ContextGuid, baseUrl + "LkServerHub", Log.Logger)
                };
                res.AddReturnedValue(await ((RetriableHubConnection)instance.CheckActivation).CheckConnectionAsync());
                if (res.HasError)
                {
                    await instance.DisposeAsync();
                    return res;
                }

                ObdaDexInstances.SetInstance(ContextGuid, instance);
                // The licence business's REST calls (LockApiCollectionWithHealth) go to the same service.
                LockApiCollectionWithHealth.GetInstanceOrInitialize(baseUrl);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>Opens the extension page of the site for the code the activation window shows.</summary>
        public static void RunProcess(string lkSerial) => JALLEDEX.CheckActivation.RunProcess(lkSerial);
    }
}
