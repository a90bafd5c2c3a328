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
            // A fresh identifier is created for each run; the caller-ID window runs on its context.
            string contextGuid = System.Guid.NewGuid().ToString();
            Application.Run(new FrmTest(contextGuid, PacketParser.Entities.WebContextHolder.GetWebContextHolder(contextGuid)));
        }
    }
}
