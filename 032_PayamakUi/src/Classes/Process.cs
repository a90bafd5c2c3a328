/*
 * Starts and stops helper executables kept next to the application, finding running copies by
 * process name. The GSM engine calls are guarded by CLSSMS.GsmEnable. StartGSMEngine kills every
 * running PayamakGSM process before launching a new one with the "START" argument. StartWebEngine
 * does not check that flag: it launches PayamakWeb.exe from its folder only when no matching
 * process is running. Failures are logged, never thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Serilog;
using PayamakSettings;

namespace PayamakUi.Classes
{
    public class Process
    {
        /// <summary>
        /// Purpose: Engine
        /// </summary>
        public static void StartGSMEngine()
        {
            try
            {
                if (CLSSMS.GsmEnable == false)
                    return;
                // The executable is expected directly in the application's startup folder.
                var EnginePath = Application.StartupPath + "\\" + "\\" + @"PayamakGSM.exe";
                StopEngine();
                System.Diagnostics.Process.Start(EnginePath, "START");
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        /// <summary>
        /// Purpose: Stop Engine
        /// </summary>
        public static void StopEngine()
        {
            try
            {
                if (CLSSMS.GsmEnable == false)
                    return;
                // GetProcessesByName takes the name without ".exe" and returns every process with
                // exactly that name, including copies started outside this class.
                System.Diagnostics.Process[] theprocessesforpayamakpayamakgsm = System.Diagnostics.Process.GetProcessesByName("PayamakGSM");
                foreach (var processk in theprocessesforpayamakpayamakgsm)
                {
                    // Each kill has its own try, so a process that cannot be ended does not stop
                    // the others from being killed.
                    try
                    {
                        processk.Kill();
                    }
                    catch (Exception ex) { Log.Error(ex, ""); }
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        /// <summary>
        /// Purpose: Engine
        /// </summary>
        public static void StartWebEngine()
        {
            try
            {
                // Without a PayamakWeb folder the method returns without starting anything.
                var dirPath = Path.Combine(Application.StartupPath, "PayamakWeb");
                if (!Directory.Exists(dirPath))
                    return;
                string EnginePath = System.IO.Path.Combine(dirPath, "PayamakWeb.exe");

                var processes = System.Diagnostics.Process.GetProcesses();
                // A substring match on the lowercased name skips starting whenever any process
                // name contains "payamakweb", not only this executable. A process that exits while
                // the list is read has no name left to read (ProcessName throws): it is not the engine.
                if (processes.Any(p =>
                {
                    try { return p.ProcessName.ToLower().Contains("payamakweb"); }
                    catch (InvalidOperationException) { return false; }
                }))
                    return;

                // Start is reached only when no matching process was found and the executable
                // exists.
                if (System.IO.File.Exists(EnginePath))
                    System.Diagnostics.Process.Start(EnginePath);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        /// <summary>
        /// Purpose: Stop Payamak
        /// </summary>
        public static void ExitPayamak()
        {
            try
            {
                if (CLSSMS.GsmEnable == false)
                    return;
                // Ends both the "Payamak" processes and the "Payamak.vshost" processes, each
                // looked up by exact name.
                System.Diagnostics.Process[] theprocessesforpayamakpayamakgsm = System.Diagnostics.Process.GetProcessesByName("Payamak");
                foreach (var processk in theprocessesforpayamakpayamakgsm)
                {
                    try
                    {
                        processk.Kill();
                    }
                    catch (Exception ex) { Log.Error(ex, ""); }
                }
                System.Diagnostics.Process[] theprocessesforpayamakpayamakgsmii = System.Diagnostics.Process.GetProcessesByName("Payamak.vshost");
                foreach (var processk in theprocessesforpayamakpayamakgsmii)
                {
                    try
                    {
                        processk.Kill();
                    }
                    catch (Exception ex) { Log.Error(ex, ""); }
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
    }
}
