using Serilog;

namespace TimeAttendanceDAL.Logger
{
    /// <summary>
    /// The time-attendance program's two loggers (its start steps, and the errors that stop it), named after their
    /// callers; both write through the process's Serilog logger, marked with their name.
    /// </summary>
    public static class AttLogger
    {
        public static ILogger LoggerUi => Log.ForContext("Logger", "Ui");

        public static ILogger LoggerException => Log.ForContext("Logger", "Exception");
    }
}
