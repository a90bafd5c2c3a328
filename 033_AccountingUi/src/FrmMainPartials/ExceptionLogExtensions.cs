using System;

namespace AccountingUi.FrmMainPartials
{
    /// <summary>
    /// ex.Log(): writes the exception to the program's log, as the main window's handlers call it.
    /// </summary>
    public static class ExceptionLogExtensions
    {
        public static void Log(this Exception ex) => Serilog.Log.Error(ex, "");
    }
}
