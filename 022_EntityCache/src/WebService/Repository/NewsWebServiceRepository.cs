/*
 * Receives news data pushed over a connection and stores it in the cache, following the same
 * pattern as the hyperlink repository. The constructor subscribes two async handlers to the
 * context's WebNews events, and Dispose removes them before disposing the base. Both handlers log
 * the call, skip null or empty payloads with a warning, map the items with the connection's
 * context guid and save them as a range, turning a failed save result into an exception. The sync
 * handler then sends a sync-done packet for news when InstanceOnSyncManagement.PacketManager
 * returns true for the part. All exceptions are logged and swallowed.
 */
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    public class NewsWebServiceRepository : WebServiceRepository<NewsBusiness>, IDisposable
    {
        /// <summary>
        /// The cache repository's INews is given to the base as the store for saved news.
        /// </summary>
        public NewsWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.INews, cache)
        {
            try
            {
                // Cache is used here without being assigned in this class, so the base constructor
                // has to provide it before these subscriptions.
                Cache.Context.WebNews.OnReadResponse += NewsInstance_OnReadResponse;
                Cache.Context.WebNews.OnSync += NewsInstance_OnSync;
            }
            catch (Exception ex)
            {
                // Logged and swallowed, so construction succeeds even when no handler got
                // attached.
                Serilog.Log.Error(ex, "");
            }
        }

        public override void Dispose()
        {
            try
            {
                // This class keeps no flag of its own, so a repeated call is stopped only by what
                // the base reports in IsDisposed.
                if (IsDisposed)
                    return;

                Cache.Context.WebNews.OnReadResponse -= NewsInstance_OnReadResponse;
                Cache.Context.WebNews.OnSync -= NewsInstance_OnSync;
                
                // Runs after both handlers are removed; if an unsubscription throws, the base is
                // not disposed and the error is only logged.
                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handles one part of a news sync; the confirmation depends on Part, TotalParts and
        /// PacketReferenceId.
        /// </summary>
        private async Task NewsInstance_OnSync(object sender, ConnectionEventArgs<WebNews> e)
        {
            using (new JaegerMonitor("NewsInstance_OnSync"))
            {
                try
                {
                    LogBusiness.CreateLog(Cache.ContextGuid, $"NewsInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.News);
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("News sync received but data is null!");
                        return;
                    }
                    if (e.ConnectionData is not { Count: > 0 })
                    {
                        WebErrorLog.Instance.Warning("News sync received but data is empty!");
                        return;
                    }

                    // Used only for the save; there is no cancellation check before the
                    // confirmation, unlike the hyperlink sync handler.
                    var cancellationToken = e.Connection.cancellationToken;

                    // Mapping 
                    var mapList = await NewsMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);

                    // Saving process
                    (await NewsBusiness.SaveRangeAsync(cancellationToken, mapList))
                        .throwExceptionIfError();

                    // Send confirmation 
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                    {
                        // Built only when PacketManager returns true for this part, tagged with
                        // the news entity part and the event's partition id.
                        var packet = Sync.GenerateSyncDone(EntityPart.News, e.PartitionId);
                        await Cache.SendData(packet);
                        LogBusiness.CreateLog(Cache.ContextGuid, $"NewsInstance_OnSync Send SyncDone {e.ConnectionData?.Count}  ", "", LogPartEnum.News);
                    }
                }
                catch (Exception exp)
                {
                    // A failed save, mapping error or send error ends here, so no sync-done packet
                    // is sent for that part.
                    Serilog.Log.Error(exp, "");
                }
            }
        }

        /// <summary>
        /// Stores a read response the same way as a sync part, with a checked save, but never sends
        /// a confirmation.
        /// </summary>
        private async Task NewsInstance_OnReadResponse(object sender, ConnectionEventArgs<WebNews> e)
        {
            using (new JaegerMonitor("NewsInstance_OnReadResponse"))
            {
                try
                {
                    LogBusiness.CreateLog(Cache.ContextGuid, $"NewsInstance_OnReadResponse with Count {e.ConnectionData?.Count}   ", "", LogPartEnum.News);
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("News received but data is null!");
                        return;
                    }
                    if (e.ConnectionData is not { Count: > 0 })
                    {
                        WebErrorLog.Instance.Warning("News received but data is empty!");
                        return;
                    }

                    var cancellationToken = e.Connection.cancellationToken;

                    // Mapping 
                    var mapList = await NewsMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);

                    // Saving process
                    (await NewsBusiness.SaveRangeAsync(cancellationToken, mapList)).throwExceptionIfError();
                }
                catch (Exception exp)
                {
                    Serilog.Log.Error(exp, "");
                }
            }
        }
    }
}
