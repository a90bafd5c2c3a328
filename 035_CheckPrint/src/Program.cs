using System;
using System.Windows.Forms;

namespace CheckPrint
{
    /// <summary>
    /// The cheque printer's start (the part holds none): its main window FrmCheckPrintMain on a fresh context, as the
    /// caller-ID program (004) starts its window.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            string contextGuid = Guid.NewGuid().ToString();
            Application.Run(new FrmCheckPrintMain(contextGuid));
        }
    }
}
