using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.LkService;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using Serilog;

namespace FormCustom.ServiceManagement
{
    public partial class NssmServiceManager
    {
        private static bool _processKillerStarted;

        /// <summary>
        /// Ends the program when a licence check asks for it: the activators raise
        /// LkActivatorBaseBusiness.OnKillProcess (no lock found, activation refused) and this
        /// handler shows their message and kills the current process. Started once at startup.
        /// </summary>
        public static Task StartProcessKillerAsync()
        {
            if (_processKillerStarted) return Task.CompletedTask;
            _processKillerStarted = true;
            LkActivatorBaseBusiness.OnKillProcess += KillProcessAsync;
            return Task.CompletedTask;
        }

        private static Task KillProcessAsync(ILkUiFactory owner, ReturnedSaveFuncInfo res)
        {
            try
            {
                var message = res?.ErrorMessage;
                Log.Error("process ended by the licence check: {Message}", message);
                if (!string.IsNullOrWhiteSpace(message)) MessageBox.Show(message);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                Process.GetCurrentProcess().Kill();
            }

            return Task.CompletedTask;
        }
    }
}
