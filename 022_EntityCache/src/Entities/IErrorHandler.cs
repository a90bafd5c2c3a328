using System;
using System.Runtime.CompilerServices;

namespace EntityCache.Entities
{
    /// <summary>
    /// A record that can report an exception to the error log; the caller attributes fill in where
    /// the call was made.
    /// </summary>
    public interface IErrorHandler
    {
        void StartLog(Exception ex, string description = "", [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0);
    }
}
