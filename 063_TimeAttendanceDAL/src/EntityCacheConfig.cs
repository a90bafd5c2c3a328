using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace TimeAttendanceDAL
{
    /// <summary>
    /// The cache of the open time-attendance year: InitAsync opens it through JallaLio's Cache over the year's SQL
    /// Server database (its default databases, attendance, accounting and global) with this program's
    /// UserInterfaceAggregator; CacheInstance is the last one opened, whose context the data classes read and write in.
    /// </summary>
    public static class EntityCacheConfig
    {
        /// <summary>Seconds a cached entity is kept before it is read again.</summary>
        private const int CachingTimeSeconds = 600;

        public static ClsCache CacheInstance { get; private set; }

        public static async Task<ReturnedSaveFuncInfoWithValue<ClsCache>> InitAsync(string contextGuid, string connectionString,
            string systemInfo, string exeVersion)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<ClsCache>();
            try
            {
                Log.Information("Opening the time-attendance cache, version {Version} on {SystemInfo}", exeVersion, systemInfo);
                var aggregator = new UserInterfaceAggregator();
                var imagePath = Path.Combine(Application.StartupPath, "Images");
                Directory.CreateDirectory(imagePath);
                ret = await JallaLio.Cache.Instance.GetCache(null, contextGuid, connectionString, null, imagePath, CachingTimeSeconds,
                    ENSource.TimeAttendance, aggregator);
                if (ret.value != null) CacheInstance = ret.value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Opens the year's cache as above; with reload, a cache already open under the context is disposed first, so
        /// the year is read again from the database as it stands (the fiscal-year window after an upgrade).
        /// </summary>
        public static Task<ReturnedSaveFuncInfoWithValue<ClsCache>> InitAsync(string contextGuid, string connectionString,
            string systemInfo, string exeVersion, bool reload)
        {
            if (reload)
                ClsCache.GetCache(contextGuid)?.Dispose();
            return InitAsync(contextGuid, connectionString, systemInfo, exeVersion);
        }

        /// <summary>
        /// Opens the year's cache as above, then connects it to the server under the given connection (the main
        /// window's first connection, InitWebService, and its retry after a failed login, Remote).
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<ClsCache>> InitAsync(string contextGuid, string connectionString,
            string systemInfo, string exeVersion, EnConnectionType connectionType, bool ignoreCashierGuidEmpty = false)
        {
            var ret = await InitAsync(contextGuid, connectionString, systemInfo, exeVersion);
            if (ret.value != null)
                ret.AddReturnedValue(await ret.value.ConnectAsync(connectionType, null, default, ignoreCashierGuidEmpty));
            return ret;
        }
    }
}
