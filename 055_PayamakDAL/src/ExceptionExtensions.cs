using System;
using System.Runtime.CompilerServices;

namespace PayamakDAL
{
    /// <summary>
    /// ex.WebErrorLog(description): the DAL classes' short form of WebErrorLog.ErrorLogInstance.StartLog,
    /// logged under the calling member.
    /// </summary>
    public static class ExceptionExtensions
    {
        public static void WebErrorLog(this Exception ex, string description,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            _ = PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, description, memberName, sourceFilePath, sourceLineNumber);
        }
    }
}
