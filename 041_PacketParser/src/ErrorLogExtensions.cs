using PacketParser.Entities;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace PacketParser
{
    /// <summary>
    /// "ex.Error()": reports an exception at error level through WebErrorLog.Instance at the caller's place.
    /// </summary>
    public static class ErrorLogExtensions
    {
        public static Task Error(this Exception ex, string description = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            return WebErrorLog.Instance.Error(ex, description, memberName, sourceFilePath, sourceLineNumber);
        }
    }
}
