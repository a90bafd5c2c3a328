using System;
using System.Windows.Forms;
using AccountingDal.Logger;
using AccountingUi.WizardForms.New_Version;
using PacketParser.Entities;
using Serilog;
using TimeAttendance.MaliYear.MaliYear;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceUI
{
    internal static class Program
    {
        public static string ContextGuid { get; set; } = $"main_{Guid.NewGuid()}";

        /// <summary>
        /// The log is set up as the accounting program's start sets it (LoggerInitializer: Serilog's shared Log, which
        /// the start and the windows write to, goes to the UI log file); FrmStart then runs the start's checks and the
        /// fiscal-year window in its constructor.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            LoggerInitializer.InitAsync(ContextGuid, ENSource.Hozor, VersionManagment.AssemblyVersion, null);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                using (new FrmStart(ContextGuid))
                {
                }
            }
            finally
            {
                Log.CloseAndFlush();
                AccLogger.UiLogger.Dispose();
            }
        }
    }
}
