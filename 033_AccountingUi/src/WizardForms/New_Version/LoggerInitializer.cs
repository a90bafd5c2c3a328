using System.Threading.Tasks;
using AccountingDal.Logger;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.WizardForms.New_Version
{
    /// <summary>
    /// Sets up logging once a fiscal year is opened (the year choice, FiscalYearHolder and
    /// MaliYearManager call it before the reports and the year's initializer): the UI logger gets
    /// the year's source and the exe version, and Serilog's shared Log, which the forms write to,
    /// sends its events, tagged with the context, to that logger.
    /// </summary>
    public static class LoggerInitializer
    {
        public static Task InitAsync(string contextGuid, ENSource source, string exeVersion, CacheBaseForm owner)
        {
            AccLogger.init(exeVersion, source);
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Verbose()
                .Enrich.FromLogContext()
                .Enrich.WithProperty("Source", source)
                .Enrich.WithProperty("Version", exeVersion)
                .Enrich.WithProperty("ContextGuid", contextGuid)
                .WriteTo.Logger(AccLogger.UiLogger)
                .CreateLogger();
            return Task.CompletedTask;
        }
    }
}
