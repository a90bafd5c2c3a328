using System;
using System.Windows.Forms;
using Serilog;

namespace Modem
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // A fresh identifier is created for each run; nothing in this method uses it or shows
            // a form.
            string contextGuid = System.Guid.NewGuid().ToString();
        }
    }
}
