using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// "ex.StartLog()": reports an exception through WebErrorLog.Instance at the caller's place.
    /// </summary>
    public static class WebErrorLogExtensions
    {
        public static Task StartLog(this Exception ex, string description = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            return WebErrorLog.Instance.StartLog(ex, description, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>"message.StartLog()": reports an error that has no exception, at the caller's place.</summary>
        public static Task StartLog(this string message, string description = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            return WebErrorLog.Instance.StartLog(message, description, memberName, sourceFilePath, sourceLineNumber);
        }
    }
}
