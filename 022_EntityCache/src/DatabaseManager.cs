/*
 * Holds an SQLite async connection and the cache config, and meets the transaction part of
 * IDatabaseManager with methods that finish at once. Begin, commit and rollback each hand back a
 * newly built ReturnedSaveFuncInfo, and ExistsAsync reports true for any name. Local settings come
 * from LocalSettingBusiness, wrapped in a completed task. No call order is required, and Dispose
 * leaves the injected connection open.
 */
using EntityCache.Business;
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using SQLite;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace EntityCache
{
    public class DatabaseManager : IDatabaseManager
    {

        #region variable
        SQLiteAsyncConnection _asyncConnection;
        #endregion

        #region constructors
        /// <summary>
        /// Both arguments are stored as given, with no null checks, so a null config only shows up
        /// later through Config.
        /// </summary>
        public DatabaseManager(EnCacheConfig config, SQLiteAsyncConnection asyncConnection)
        {
            _asyncConnection = asyncConnection;
            Config = config;
        }
        #endregion

        #region interface methods
        /// <summary>
        /// Nothing is rolled back; the name, disposeContext and caller-info arguments do not affect
        /// the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RollBackTransactionAsync(string tranName, bool disposeContext, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0)
        {
            return await Task.FromResult<ReturnedSaveFuncInfo>(new ReturnedSaveFuncInfo());
        }
        public void Dispose()
        {
        }

        public async Task<ReturnedSaveFuncInfo> BeginTransactionAsync(string tranName, int timeout = 60000, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0)
        {
            return await Task.FromResult<ReturnedSaveFuncInfo>(new ReturnedSaveFuncInfo());
        }

        public async Task<ReturnedSaveFuncInfo> CommitTransactionAsync(string tranName, bool disposedContext, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, String debugInfo = "")
        {
            return await Task.FromResult<ReturnedSaveFuncInfo>(new ReturnedSaveFuncInfo());
        }
        /// <summary>
        /// Returns true for any name, null or empty included, without consulting the connection.
        /// </summary>
        public Task<bool> ExistsAsync(string tranName)
        {
            return Task.FromResult(true);
        }
        #endregion
        #region methods
        /// <summary>
        /// GetSetting runs synchronously on the caller's thread, so an exception from it is thrown
        /// directly rather than stored in the task.
        /// </summary>
        public Task<AccGlobalSettings> GetLocalSettingAsync(string contextGuid)
        {
            return Task.FromResult(LocalSettingBusiness.GetSetting(contextGuid));
        }

        #endregion

        #region properties
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public EnCacheConfig Config { get; private set; }
        #endregion

    }
}
