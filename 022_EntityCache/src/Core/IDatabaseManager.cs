/*
 * Disposable manager for named database transactions: callers begin, commit or roll back a
 * transaction by name, check whether one exists, and read local accounting settings for a context
 * Guid string.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace EntityCache.Core
{
    public interface IDatabaseManager : IDisposable
    {
        EnCacheConfig Config { get; }
        /// <summary>
        /// The Caller attributes make the compiler fill in the calling member, source file and
        /// position, so callers pass only the transaction name and the dispose flag.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RollBackTransactionAsync(string tranName, bool disposeContext, [CallerMemberName] string memberName = "",
    [CallerFilePath] string sourceFilePath = "",
    [CallerLineNumber] int sourceLineNumber = 0);
        /// <summary>
        /// timeout defaults to 60000 when the caller omits it.
        /// </summary>
        Task<ReturnedSaveFuncInfo> BeginTransactionAsync(String tranName, int timeout = 60000, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0);
        /// <summary>
        /// Unlike begin and rollback, commit also takes an optional debugInfo string after the
        /// caller-information parameters.
        /// </summary>
        Task<ReturnedSaveFuncInfo> CommitTransactionAsync(String tranName, bool disposedContext, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0, String debugInfo = "");
        Task<bool> ExistsAsync(string tranName);
        Task<AccGlobalSettings> GetLocalSettingAsync(string contextGuid);
    }
   
}
