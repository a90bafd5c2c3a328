using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache;
using EntityCache.Interfaces.Sync;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Setting
{
    /// <summary>
    /// Opens the cache of an accounting fiscal year (BazsaziDataAccounting.InitCacheAsync): JallaLio's
    /// Cache over the year's SQL Server database, with the persistence the aggregator gives (the
    /// Version 6 accounting one when the caller gives none), then, when asked, the connection to
    /// the server (EntityCacheConfigCommon.ConnectAsync) in the background.
    /// </summary>
    public static class EntityCachConfigAccounting
    {
        /// <summary>The databases the cache of a year reads (EntityCache's AccDatabaseManager and GlobalDatabaseManager).</summary>
        internal static readonly IReadOnlyList<EnCacheConfig> Configs = new[] { EnCacheConfig.Accounting, EnCacheConfig.Global };

        /// <summary>Seconds a cached entity is kept before it is read again.</summary>
        internal const int CachingTimeSeconds = 600;

        public static async Task<ReturnedSaveFuncInfoWithValue<ClsCache>> InitAsync(string contextGuid, string connectionString, string exeVersion,
            bool autoConnectToServer, CacheBaseForm owner, IUserInterfaceAggregator aggregator = null)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<ClsCache>();
            try
            {
                aggregator ??= new UserInterfaceAggregator(contextGuid, ENSource.Accounting, owner);
                ret = await OpenAsync(contextGuid, connectionString, exeVersion, ENSource.Accounting, aggregator);
                if (!ret.HasError && ret.value != null && autoConnectToServer)
                    _ = Task.Run(() => EntityCacheConfigCommon.ConnectAsync(contextGuid));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// The cache of the context through JallaLio's Cache (which keeps one per context); a
        /// version given by the caller is the one the database is checked against.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfoWithValue<ClsCache>> OpenAsync(string contextGuid, string connectionString, string exeVersion,
            ENSource source, IUserInterfaceAggregator aggregator)
        {
            if (!string.IsNullOrEmpty(exeVersion) && string.IsNullOrEmpty(aggregator.ExeVersion))
                aggregator.ExeVersion = exeVersion;
            var appPath = string.IsNullOrEmpty(aggregator.AppPathFolder) ? Application.StartupPath : aggregator.AppPathFolder;
            var imagePath = Path.Combine(appPath, "Images");
            Directory.CreateDirectory(imagePath);
            return await JallaLio.Cache.Instance.GetCache(Configs, contextGuid, connectionString, null, imagePath, CachingTimeSeconds,
                source, aggregator);
        }
    }
}
