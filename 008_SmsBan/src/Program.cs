using System;
using System.Windows.Forms;

namespace Sms_Ban
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any control is created.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmGetMessageList());
        }
    }
}
