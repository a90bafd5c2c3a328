using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Settings;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// The key/value settings of a database (Acc_LocalSetting, in the Global context). The static
    /// members read and write one key of the database a connection string names, before or without a
    /// cache (Cache, BackupSettingsRepo, CLSRefresh, the fiscal-year and restore forms); a save runs in a
    /// transaction of its own. The versions are the keys Cache writes (AccCacheVersion, AccExeVersion)
    /// and CLSRefresh writes (DBRefVer); a key with no row gives null.
    /// </summary>
    public class LocalSettingPersistenceRepository : LocalSettingPersistenceRepositoryBase
    {
        public LocalSettingPersistenceRepository(ContextHolder contextHolder) : base(contextHolder)
        {
        }

        public override Task<VersionModel> GetCacheVersionAsync(string sqlConnection, CancellationToken token)
            => GetVersionAsync("AccCacheVersion", token);

        public override Task<VersionModel> GetExeVersionAsync(string sqlConnection, CancellationToken token)
            => GetVersionAsync("AccExeVersion", token);

        public Task<VersionModel> GetDbRefreshVerAsync(string sqlConnection, CancellationToken token = default)
            => GetVersionAsync("DBRefVer", token);

        private async Task<VersionModel> GetVersionAsync(string key, CancellationToken token)
        {
            var value = await GetAsync(key, token, "").ConfigureAwait(false);
            return value == null ? null : new VersionModel { Version = value };
        }

        private static LocalSettingPersistenceRepository Create(string contextGuid, string connectionString)
            => new LocalSettingPersistenceRepository(new ContextHolder(EnCacheConfig.Global, connectionString,
                WebContextHolder.GetWebContextHolder(contextGuid)));

        public static async Task<string> GetValueAsync(string contextGuid, string connectionString, string key,
            CancellationToken token = default)
        {
            using (var repo = Create(contextGuid, connectionString))
                return await repo.GetAsync(key, token, "").ConfigureAwait(false);
        }

        /// <summary>
        /// Saves one key in a transaction of its own: committed when the save succeeds, rolled back
        /// otherwise. errorDescription goes with a failure to the error log.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(string contextGuid, string connectionString, string key,
            string value, string errorDescription = "", string workstationCode = "", CancellationToken token = default,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            var ret = new ReturnedSaveFuncInfo();
            var tranName = Guid.NewGuid().ToString();
            using (var holder = new ContextHolder(EnCacheConfig.Global, connectionString, WebContextHolder.GetWebContextHolder(contextGuid)))
            {
                try
                {
                    ret.AddReturnedValue(await holder.BeginTransactionAsync(tranName, 60000, memberName, sourceFilePath, sourceLineNumber).ConfigureAwait(false));
                    if (!ret.HasError)
                        ret.AddReturnedValue(await new LocalSettingPersistenceRepository(holder).SaveAsync(key, value, token, tranName).ConfigureAwait(false));
                    ret.AddReturnedValue(ret.HasError
                        ? await holder.RollBackTransactionAsync(tranName, true, memberName, sourceFilePath, sourceLineNumber).ConfigureAwait(false)
                        : await holder.CommitTransactionAsync(tranName, true, memberName, sourceFilePath, sourceLineNumber).ConfigureAwait(false));
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, $"{key} {errorDescription} {workstationCode}");
                    ret.AddReturnedValue(ex);
                }
            }
            return ret;
        }
    }
}
