using System;
using System.Windows.Forms;
using TimeAttendance.MaliYear.MaliYear;

namespace TimeAttendanceUI
{
    internal static class Program
    {
        public static string ContextGuid { get; set; } = $"main_{Guid.NewGuid()}";

        /// <summary>
        /// FrmStart runs the start's checks and the fiscal-year window in its constructor.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            using (new FrmStart(ContextGuid))
            {
            }
        }
    }
}
