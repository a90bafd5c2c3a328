/*
 * Stores hyperlink records pushed by the connection's WebHyperLink channel into the entity cache.
 * The constructor subscribes two async handlers, and Dispose unsubscribes them once, guarded by a
 * local flag. Both handlers log the batch, drop null or empty lists with a warning, map the items
 * against the connection's context guid and save them through HyperLinkBusiness. The sync handler
 * also stops if cancellation was requested after saving, and answers with a hyperlink sync-done
 * packet when InstanceOnSyncManagement accepts the part. Every exception is logged and swallowed.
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
    public class HyperLinkWebServiceRepository : WebServiceRepository<HyperLinkBusiness>
    {
        private bool _isDisposed;
        /// <summary>
        /// Hides the base property, so this reports disposed when either this class's own flag or
        /// the base state says so.
        /// </summary>
        public new bool IsDisposed { get => _isDisposed || base.IsDisposed; }

        public HyperLinkWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IHyperLink, cache)
        {
            try
            {
                // Cache is assigned before the subscriptions below because they read it; any
                // exception here is logged and construction still completes.
                Cache = cache;
                Cache.Context.WebHyperLink.OnReadResponse += HyperLinkInstance_OnReadResponse;
                Cache.Context.WebHyperLink.OnSync += HyperLinkInstance_OnSync;
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }


        public override void Dispose()
        {
            Dispose(true);
        }

        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }
                // The flag is set before unsubscribing, so a second call returns at once even if
                // the first threw part-way through.
                _isDisposed = true;
                Cache.Context.WebHyperLink.OnReadResponse -= HyperLinkInstance_OnReadResponse;
                Cache.Context.WebHyperLink.OnSync -= HyperLinkInstance_OnSync;
                base.Dispose(true);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        private async Task HyperLinkInstance_OnSync(object sender, ConnectionEventArgs<WebHyperLink> e)
        {
            var monitor = new JaegerMonitor();
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"HyperLinkInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.HyperLink);

                // A null list and an empty list each end the handler with a warning, so nothing is
                // saved and no sync-done is sent.
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("Hyperlink sync received but data is null!");
                    return;
                }
                else  if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("Hyperlink sync received but data is empty!");
                    return;
                }
                CancellationToken cancellationToken = e.Connection.cancellationToken;


                // throwExceptionIfError turns a failed save result into an exception, which the
                // catch below logs, so a failed batch never reaches the sync-done step.
                var mapNews = await HyperLinkMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData, null,"");
                 (await HyperLinkBusiness.SaveRangeAsync(cancellationToken, mapNews)).throwExceptionIfError();

                // The token is read again after the awaits, and a cancellation requested during
                // mapping or saving skips the sync-done reply.
                cancellationToken = e.Connection.cancellationToken;
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }
                // The sync-done packet goes out only when PacketManager returns true for this part
                // number, total part count and packet reference id; otherwise the batch is saved
                // silently.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {


                    Packet sendPacket = Sync.GenerateSyncDone(EntityPart.HyperLink, e.PartitionId);
                    await Cache.SendData(sendPacket);
                    LogBusiness.CreateLog(Cache.ContextGuid, $"HyperLinkInstance_OnSync SendSyncDone Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.HyperLink);

                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            finally
            {
                // Runs on every exit path, including the early returns and the logged exceptions.
                monitor?.Dispose();
            }
        }



        private async Task HyperLinkInstance_OnReadResponse(object sender, ConnectionEventArgs<WebHyperLink> e)
        {
            var monitor = new JaegerMonitor();
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"HyperLinkInstance_OnReadResponse with Count {e.ConnectionData?.Count}","", LogPartEnum.HyperLink);

                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("Hyperlink received but data is null!");
                    return;
                }
                else if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("Hyperlink received but data is empty!");
                    return;
                }
                CancellationToken cancellationToken = e.Connection.cancellationToken;
                // Read responses are only mapped and saved; no packet is sent back.
                var mapNews = await HyperLinkMapper.Instance.MapListAsync(e.Connection.Context.Guid,e.ConnectionData, null);
                await HyperLinkBusiness.SaveRangeAsync(cancellationToken, mapNews);

            }
            catch (Exception ex) { Log.Error(ex, ""); }
            finally
            {
                monitor?.Dispose();
            }
        }

    }
}
