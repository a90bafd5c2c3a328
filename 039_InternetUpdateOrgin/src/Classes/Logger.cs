using System.Threading.Tasks;

namespace Internet_UpdateOrgin.Classes
{
    /// <summary>The updater's trace of what it compared and did, written to the process's Serilog logger.</summary>
    public class Logger
    {
        public static Logger LoggerInstance { get; } = new Logger();

        public Task SaveLog(string message)
        {
            Serilog.Log.Information(message);
            return Task.CompletedTask;
        }
    }
}
