using System;
using PacketParser.Entities;
using System.Runtime.CompilerServices;

namespace PacketParser.Performance
{
    /// <summary>
    /// The logger the error handler writes to (FenviRel and ScaleService hand it to ErrorHandler.AddHandler): the process's Serilog logger (Log.Logger, read at
    /// each write, so it follows the logger the start configures).
    /// </summary>
    public static class ErroHandler
    {
        public class Logger : PacketParser.ILogger
        {
            public static Logger LoggerInstance { get; } = new Logger();

            public void SaveLog(string message, EnGroup group = EnGroup.None, DateTime? date = null, short trycount = 10,
                [CallerMemberName] string memberName = "",
                [CallerFilePath] string sourceFilePath = "",
                [CallerLineNumber] int sourceLineNumber = 0)
            {
                Serilog.Log.Error("{Group} {Date} {MemberName} ({SourceFilePath}:{SourceLineNumber}): {Message}",
                    group, date ?? DateTime.Now, memberName, sourceFilePath, sourceLineNumber, message);
            }
        }
    }
}
