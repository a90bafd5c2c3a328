/*
 * Starts the application: keeps the command-line arguments in apps for later forms, ends any other
 * process with the same name, and runs FrmCheckAccess as the main form.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace ZendaDor
{
    static class Program
    {
        /// <summary>
        /// FrmCheckAccess reads this to choose its starting window state, and FrmSelfUpdate
        /// forwards it as arguments to the executable it starts.
        /// </summary>
        public static string[] apps { get; set; }
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] apps)
        {
            Program.apps = apps;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                // Any error while listing or killing processes is ignored and startup continues.
                foreach (System.Diagnostics.Process pr in System.Diagnostics.Process.GetProcesses())
                {
                    if (pr.ProcessName == System.Diagnostics.Process.GetCurrentProcess().ProcessName && System.Diagnostics.Process.GetCurrentProcess().Id != pr.Id)
                    {
                        pr.Kill();
                    }
                }
            }
            catch
            {
            }

            Application.Run(new FrmCheckAccess());
        }

        public static void ShowMessage(string message, MessageBoxIcon icon)
        {
            MessageBox.Show(message, @" ", MessageBoxButtons.OK, icon);
        }
    }
}
