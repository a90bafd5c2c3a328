/*
 * Shows the lock-related modal dialogs and supplies the lock service address. Each dialog is built
 * by the Owner factory with ContextGuid and shown with Owner as its parent window, and it returns
 * true only on DialogResult.OK. The casts mean both the built form and Owner must be Form
 * instances. Failures are handled in different ways: the demo dialog logs them and returns false,
 * the activation dialogs log them and rethrow, and the settings and not-connected dialogs log them
 * and return false.
 */
using EntityCache.Business.LkService.Interfaces;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.LkService;
using Serilog;
using System;
using System.Windows.Forms;

namespace FormCustom.LockService.Class
{
    public class LkClientManager : ILkClientManager
    {
        public string ContextGuid { get; private set; }
        public ILkUiFactory Owner { get; private set; }
        /// <summary>
        /// LkClient is first read in the constructor and may be replaced by LoadIpPort. It is null
        /// if the first read failed.
        /// </summary>
        public ILkClient LkClient { get; set; }

        public LkClientManager(string contextGuid, ILkUiFactory owner)
        {
            ContextGuid = contextGuid;
            Owner = owner;
            LkClient = LockClientSetting.GetSetting();
        }

        public bool ShowDemoForm(Package package)
        {
            try
            {
                // Starts as None, so an error while building or showing the demo form makes the
                // method return false instead of throwing.
                var dialog = DialogResult.None;
                try
                {
                    var form = Owner.NewFrmDemo(contextGuid: ContextGuid, package: package);
                    dialog = ((Form)form).ShowDialog((Form)Owner);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                return dialog == DialogResult.OK;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public bool ShowActivationForm(AccountingPackageClass cls, Package package, bool isDemo)
        {
            try
            {
                // Unlike the settings dialogs, activation errors are passed on to the caller after
                // logging.
                var form = Owner.NewFrmActivation(contextGuid: ContextGuid, cls: cls, currentPackage: package, isDemo: isDemo);
                return ((Form)form).ShowDialog((Form)Owner) == DialogResult.OK;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Tuple<string, short> LoadIpPort(Package package)
        {
            // Read again, so settings saved by GetLkClientSetting are used by the next connect.
            LkClient = LockClientSetting.GetSetting() ?? LkClient;
            return Tuple.Create(LkClient?.Ip, (short)(LkClient?.Port ?? 0));
        }

        public bool GetLkClientSetting(Package package, string message)
        {
            try
            {
                // Any failure counts as "not saved", so the caller gets false and no exception.
                var form = Owner.NewFrmLkClientSetting(ContextGuid, package, message);
                return ((Form)form).ShowDialog((Form)Owner) == DialogResult.OK;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        public bool GetNotConnect(string ip, short port)
        {
            try
            {
                // Returns false on error, the same as when the user closes the dialog without OK.
                var form = Owner.NewFrmNotConnect(ContextGuid, ip, port, "");
                return ((Form)form).ShowDialog((Form)Owner) == DialogResult.OK;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        public bool ShowActivationForm(AttendancePackageClass cls, Package package, bool isDemo = false)
        {
            try
            {
                var form = Owner.NewFrmActivation(contextGuid: ContextGuid, cls: cls, currentPackage: package);
                return ((Form)form).ShowDialog((Form)Owner) == DialogResult.OK;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
