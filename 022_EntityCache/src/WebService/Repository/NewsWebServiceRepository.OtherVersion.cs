/*
 * Stores news records pushed by the connection's WebNews channel into the entity cache. The
 * constructor subscribes a read-response handler and a sync handler, and Dispose removes both and
 * then hands over to the base. Each handler logs the batch, drops null or empty lists with a
 * warning, maps the items against the connection's context guid and saves them through
 * NewsBusiness, raising on a failed save result. Only the sync handler answers, sending a news
 * sync-done packet when InstanceOnSyncManagement accepts the part. Exceptions are logged, never
 * rethrown.
 */
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;

using System;
using System.CodeDom;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    public class NewsWebServiceRepository : WebServiceRepository<NewsBusiness>,IDisposable
    {

        public NewsWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.INews,cache)
        {
            try
            {
                
                // Cache is not assigned in this constructor, so the subscriptions use the value
                // already available from the base; an exception here is logged and construction
                // still completes.
                Cache.Context.WebNews.OnReadResponse += NewsInstance_OnReadResponse;
                Cache.Context.WebNews.OnSync +=NewsInstance_OnSync;


            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }


        public override void Dispose() 
        {
            try
            {
                // There is no flag of its own here; repeat calls are skipped only through the base
                // IsDisposed.
                if (IsDisposed)
                {
                    return;
                }
                Cache.Context.WebNews.OnReadResponse -= NewsInstance_OnReadResponse;
                Cache.Context.WebNews.OnSync -= NewsInstance_OnSync;
                // The base is disposed only after both handlers are detached, and an exception
                // from either step is logged.
                base.Dispose();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        private async Task NewsInstance_OnSync(object sender, PacketParser.EventArgs.ConnectionEventArgs<PacketParser.Entities.WebNews> e)
        {
            var monitor = new JaegerMonitor();
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"NewsInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.News);

                // A null list and an empty list each end the handler with a warning, so nothing is
                // saved and no sync-done is sent.
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("News sync received but data is null!");
                    return;
                }
                else if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("News sync received but data is empty!");
                    return;
                }
                CancellationToken cancellationToken = e.Connection.cancellationToken;
                // A failed save result becomes an exception that the catch below logs, so the
                // sync-done step is skipped for that batch.
                var mapNews = await NewsMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData, null);
                    (await NewsBusiness.SaveRangeAsync(cancellationToken, mapNews)).throwExceptionIfError();

                // The sync-done reply for this partition is sent only when PacketManager returns
                // true for the part number, total part count and packet reference id.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {

                    Packet sendPacket = Sync.GenerateSyncDone(EntityPart.News, e.PartitionId);
                    await Cache.SendData(sendPacket);
                     // The count logged here is the size of the current batch.
                     LogBusiness.CreateLog(Cache.ContextGuid, $"NewsInstance_OnSync Send SyncDone {e.ConnectionData?.Count}  ", "", LogPartEnum.News);

                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            finally
            {
                monitor?.Dispose();
            }
        }

        private async Task NewsInstance_OnReadResponse(object sender, ConnectionEventArgs<WebNews> e)
        {
            var monitor = new JaegerMonitor();
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"NewsInstance_OnReadResponse with Count {e.ConnectionData?.Count}   ", "", LogPartEnum.News);

                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("News received but data is null!");
                    return;
                }
                else if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("News received but data is empty!");
                    return;
                }
                CancellationToken cancellationToken = e.Connection.cancellationToken;
                // Read responses are mapped and saved with the same error check, but no reply
                // packet is sent.
                var mapNews = await NewsMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData, null);
                (await NewsBusiness.SaveRangeAsync(cancellationToken, mapNews)).throwExceptionIfError();



            }
            catch (Exception ex) { Log.Error(ex, ""); }
            finally
            {
                // Runs on every exit path, including the early returns and the logged exceptions.
                monitor?.Dispose();
            }
        }
    }
}
