/*
 * Starts and stops the external SMS helper processes. Creating an instance first tests the
 * database connection and asks the user for a new connection string if the test fails. It then
 * launches a background loop that starts PayamakWeb.exe and runs CLSBazsazi.BazsaziAsync. The
 * static stop methods kill PayamakGSM or PayamakWeb processes by name, and each acts only when
 * CLSSMS.GsmEnable is set.
 */
using PacketParser;
using PacketParser.Entities;
using FormCustom.BackUp.Forms;
using PayamakDAL;
using PayamakDAL.Database;
using Serilog;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PayamakSettings;
using EntityCache;
using System.ComponentModel;

namespace PayamakUi.Classes.Web {
    using Process = System.Diagnostics.Process;
    public class WebSMS : IDisposable {
        /// <summary>
        /// The task is not awaited, so the constructor returns once RunPayamakService reaches its
        /// first incomplete await. Any later error reaches only the log.
        /// </summary>
        public WebSMS(string contextGuid, ENSource source, CancellationToken Token) {
            RunPayamakService(contextGuid, source, Token);
        }

        public async Task RunPayamakService(string contextGuid, ENSource source, CancellationToken Token) {
            try {
                if (!await ClsConnection.TestConnecttionStringAsync()) {
                    var FrmSetConnectionString = new FrmSetConnectionString(contextGuid, source, contextGuid.GetSqlConnectionString());
                    if (FrmSetConnectionString.ShowDialog() == DialogResult.OK) {
                        await ClsConnection.SetConnectionStringAsync(contextGuid, FrmSetConnectionString.ConnectionString);
                    }
                }

                // The launcher loop runs in the background while BazsaziAsync proceeds. Its
                // exceptions are handled inside StartSend.
                _ = Task.Run(() => {
                    return StartSend(Token);
                });
                await CLSBazsazi.BazsaziAsync(contextGuid);
            }
            catch (Exception ex) {
                Log.Error(ex,"");
            }
        }

        public static async Task StartSend(CancellationToken token) {
            try {
                while (!token.IsCancellationRequested) {
                    string folder = Path.Combine(Application.StartupPath, "PayamakWeb");
                    if (!Directory.Exists(folder)) { return; }
                    // The loop stops without launching when the folder is missing or when any
                    // running process name contains payamakweb, compared in lower case.
                    if (Process.GetProcesses().Any(p => p.ProcessName.ToLower().Contains("payamakweb"))) { return; }
                    var file = Path.Combine(folder, "PayamakWeb.exe");
                    if (File.Exists(file)) {
                        Process.Start(file);
                        return;
                    }
                    // The loop waits 1,800,000 ms (30 minutes) between checks, and only while the
                    // executable is absent. Cancelling the token ends the wait with
                    // OperationCanceledException, which is swallowed.
                    await Task.Delay(1800000, token);
                }
            }
            catch (OperationCanceledException) {

            }
            catch (Win32Exception) {
            }
            catch (Exception ex) {
                Log.Error(ex,"");
            }

        }

        public static void StopEngine() {
            try {
                if (!CLSSMS.GsmEnable) {
                    return;
                }

                Process[] arrProcess = Process.GetProcessesByName("PayamakGSM");
                foreach (Process prc in arrProcess) {
                    // Each kill is tried on its own, so a failure on one process, such as one that
                    // already exited, does not stop the rest from being killed.
                    try {
                        prc.Kill();
                    }
                    catch (Exception ex) {
                        Log.Error(ex,"");
                    }
                }
            }
            catch (Exception ex) {
                Log.Error(ex,"");
            }
        }

        public static void StopWebEngine() {
            try {
                if (!CLSSMS.GsmEnable) {
                    return;
                }

                Process[] arrProcess = Process.GetProcessesByName("PayamakWeb");
                foreach (Process prc in arrProcess) {
                    try {
                        prc.Kill();
                    }
                    catch (Exception ex) {
                        Log.Error(ex,"");
                    }
                }
            }
            catch (Exception ex) {
                Log.Error(ex, ex.Message);
            }
        }

        public void Dispose() {
        }
    }
}
