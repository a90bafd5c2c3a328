/*
 * Finds the licensing server for a package and drives the dialogs around Client.ConnectAsync.
 * ConnectAsync loads the IP and port from a text file in the application folder into the static
 * _IP and _Port and validates them. It then either connects or shows a settings form on the
 * owner's UI thread. After a failed connection, a not-connected form offers retry, cancel or
 * editing the server settings. Every result combines the dialog outcome or the connect result with
 * Client.notvalid.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using Serilog;

namespace JALLEDEX
{
    public class PreClientConnect
    {
        private static string GetIpFileName(Package package)
        {
            var p = package.ToString();
            // BarCode, Tolid and Special share one file. For example, Package.Tolid reads
            // IpServerAccounting.txt while Package.Scale reads IpServerScale.txt.
            if (p == "BarCode" || p == "Tolid" || p == "Special")
            {
                p = "Accounting";
            }

            return Path.Combine(System.Windows.Forms.Application.StartupPath,
                "IpServer" + p + ".txt");
        }

        /// <summary>
        /// Overwritten by LoadData on every ConnectAsync call and read by parsIP and the dialogs.
        /// </summary>
        public static string _IP;
        public static short _Port;

        public static async Task<bool> ConnectAsync(
            string contextGuid,
            ILkUiFactory owner,
            Package package)
        {
            try
            {
                var res = System.Windows.Forms.DialogResult.None;
                LoadData(package);
                // An invalid address or a non-positive port skips the connection attempt and goes
                // straight to settings.
                if (!parsIP() || _Port <= 0)
                {
#pragma warning disable CA1416
                    ((System.Windows.Forms.Form)owner).Invoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        // Invoke runs this on the owner's UI thread and blocks until the dialog
                        // closes, so res is set before the return below. notvalid is reset first,
                        // so the result reflects only what happens while the form is open.
                        var frmLKClient = owner.NewFrmLkClientSetting(contextGuid, package);
                        Client.notvalid = false;
                        res = ((System.Windows.Forms.Form)frmLKClient).ShowDialog((System.Windows.Forms.IWin32Window)owner);
                    }));
#pragma warning restore CA1416
                    // The non-short-circuit & requires both OK and a valid state.
                    return res == System.Windows.Forms.DialogResult.OK & !Client.notvalid;
                }

                if (await Client.ConnectAsync(package, _IP, _Port, PreCon: true))
                {
                    // The connection can succeed while a field check in RemoveSequrityOption set
                    // notvalid.
                    return !Client.notvalid;
                }

                ((System.Windows.Forms.Form)owner).Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    var frmNotConnect = owner.NewFrmNotConnect(contextGuid, _IP, _Port, Client.errorText);
                    res = ((System.Windows.Forms.Form)frmNotConnect).ShowDialog((System.Windows.Forms.Form)owner);
                }));
                if (res == System.Windows.Forms.DialogResult.OK)
                {
                    // The retry reloads the file, so edits made meanwhile are picked up; each
                    // retry adds one recursion level.
                    return await ConnectAsync(contextGuid, owner, package);
                }
                else
                {
                    if (res == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return false;
                    }

                    ((System.Windows.Forms.Form)owner).Invoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        // Any result other than OK or Cancel opens the settings form with a hint
                        // line.
                        var frmLKClient = owner.NewFrmLkClientSetting(contextGuid, package, "  آدرس و درگاه سرور را در قسمت ذیل وارد کنید");
                        res = ((System.Windows.Forms.Form)frmLKClient).ShowDialog((System.Windows.Forms.Form)owner);
                    }));
                    return res == System.Windows.Forms.DialogResult.OK & !Client.notvalid;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        private static bool parsIP()
        {
            try
            {
                var r = new System.Text.RegularExpressions.Regex(@"((([2][5][0-5])|([2][0-4][0-9])|([1][0-9][0-9])|([0-9][0-9])|([0-9]))[.]){3}((([2][5][0-5])|([2][0-4][0-9])|([1][0-9][0-9])|([0-9][0-9])|([0-9])))");
                System.Text.RegularExpressions.Match m = null;
                m = r.Match(_IP);
                if (m.Success && m.Value.ToString().Length == _IP.Length)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        private static void LoadData(Package package)
        {
            try
            {
                var ipAddress = "";
                if (File.Exists(GetIpFileName(package)))
                {
                    ipAddress = File.ReadAllText(GetIpFileName(package));
                    if (!string.IsNullOrEmpty(ipAddress))
                    {
                        _IP = ipAddress.Substring(0, ipAddress.IndexOf("@"));
                        _Port = Utilities.ParseToShort(
                            ipAddress.Substring(ipAddress.IndexOf("@") + 1,
                                ipAddress.IndexOf("$") - ipAddress.IndexOf("@") - 1)
                            , 0);
                        return;
                    }
                }

                _IP = "";
                _Port = 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
