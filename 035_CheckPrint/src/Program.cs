using System;
using System.Windows.Forms;
using Serilog;

namespace CheckPrint
{
    /// <summary>
    /// The cheque printer's start (the part holds none): Serilog's shared Log, which the windows and the report printing
    /// write their errors to, goes to the program's log file as the accounting program's UI logger does; then the main
    /// window FrmCheckPrintMain opens on a fresh context, as the caller-ID program (004) starts its window.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            string contextGuid = Guid.NewGuid().ToString();
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Verbose()
                .Enrich.FromLogContext()
                .Enrich.WithProperty("ContextGuid", contextGuid)
                .WriteTo.File("logger/log/CheckPrint/log.log",
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                    shared: true, flushToDiskInterval: TimeSpan.FromSeconds(2),
                    rollingInterval: RollingInterval.Hour, retainedFileCountLimit: 30)
                .CreateLogger();
            try
            {
                Log.Information("starting cheque printer....");
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FrmCheckPrintMain(contextGuid));
            }
            catch (Exception ex)
            {
                Log.Fatal(ex, "");
            }
            finally
            {
                Log.CloseAndFlush();
            }
        }
    }
}
