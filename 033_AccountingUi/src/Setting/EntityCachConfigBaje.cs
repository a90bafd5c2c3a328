using System;
using System.Threading.Tasks;
using EntityCache;
using EntityCache.Interfaces.Sync;
using FormCustom.Cache;
using FormCustom.SignalRConnection;
using JallaLio.Persistence.Aggregator;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Setting
{
    /// <summary>
    /// Opens the cache of a Baje (reminder) database (BazsaziDataBaje.InitCacheAsync): the same
    /// cache as an accounting year, over the Baje Version 6 persistence when the caller gives no
    /// aggregator, with the sync-status window reporting what is sent to the server.
    /// </summary>
    public static class EntityCachConfigBaje
    {
        /// <summary>Cancels the reconnect attempt the reminder window (FRMNotify) started last.</summary>
        public static System.Threading.CancellationTokenSource ConnecToken { get; set; }

        /// <summary>The cache that InitAsync opened for the context (its WebContextHolder is Context).</summary>
        public static ClsCache GetCacheInstance(string contextGuid) => ClsCache.GetCache(contextGuid);

        public static async Task<ReturnedSaveFuncInfoWithValue<ClsCache>> InitAsync(string contextGuid, string connectionString, string exeVersion,
            ENSource source, frmMasterConnectionSyncStatus frmSync, CacheBaseForm owner, IUserInterfaceAggregator aggregator = null)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<ClsCache>();
            try
            {
                aggregator ??= new UserInterfaceAggregator(contextGuid, source, owner,
                    new PersistenceAggregatorBajeVersion6(connectionString, WebContextHolder.GetWebContextHolder(contextGuid)));
                if (frmSync != null && aggregator.MasterSendData2Server == null)
                    aggregator.MasterSendData2Server = new MasterSendData2ServerAggregator(frmSync);
                ret = await EntityCachConfigAccounting.OpenAsync(contextGuid, connectionString, exeVersion, source, aggregator);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
    }
}
