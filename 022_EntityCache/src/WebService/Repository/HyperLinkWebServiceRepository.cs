/*
 * Receives hyperlink data pushed over a connection and stores it in the cache. The constructor
 * subscribes two async handlers to the context's WebHyperLink events, and Dispose removes them
 * once, guarded by a private flag, before disposing the base. Both handlers log the call, drop a
 * null or empty payload with a warning, map the items using the connection's context guid and save
 * them as one range. The sync handler also turns a failed save result into an exception, stops if
 * the connection's token was cancelled, and sends a sync-done packet through Cache when
 * InstanceOnSyncManagement.PacketManager returns true for the part. Exceptions in every member are
 * logged and not rethrown.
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
    public class HyperLinkWebServiceRepository : WebServiceRepository<HyperLinkBusiness>
    {
        /// <summary>
        /// Set only by Dispose(bool) in this class, so a repeated call returns early instead of
        /// unsubscribing and disposing the base a second time.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Hides the base property with new, so it is true once either this class or the base is
        /// disposed; a caller holding a base-typed reference still sees only the base value.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;
        /// <summary>
        /// The cache repository's IHyperLink is handed to the base as this repository's store.
        /// </summary>
        public HyperLinkWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IHyperLink, cache)
        {
            try
            {
                // The handlers below log and send through Cache, so it must be set before they are
                // subscribed.
                Cache = cache;
                Cache.Context.WebHyperLink.OnReadResponse += HyperLinkInstance_OnReadResponse;
                Cache.Context.WebHyperLink.OnSync += HyperLinkInstance_OnSync;
            }
            catch (Exception ex)
            {
                // A failure while subscribing is only logged, so the object can exist with no
                // handlers attached and will then never receive hyperlink data.
                Serilog.Log.Error(ex, "");
            }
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
                    return;

                // The flag is set before unsubscribing, so even if an unsubscription throws and
                // base.Dispose is skipped, later calls still return at the check above.
                _isDisposed = true;
                Cache.Context.WebHyperLink.OnReadResponse -= HyperLinkInstance_OnReadResponse;
                Cache.Context.WebHyperLink.OnSync -= HyperLinkInstance_OnSync;

                base.Dispose(true);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handles one part of a multi-part sync; the confirmation depends on Part, TotalParts and
        /// PacketReferenceId.
        /// </summary>
        private async Task HyperLinkInstance_OnSync(object sender, ConnectionEventArgs<WebHyperLink> e)
        {
            using (new JaegerMonitor("HyperLinkInstance_OnSync"))
            {
                try
                {
                    LogBusiness.CreateLog(Cache.ContextGuid, $"HyperLinkInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.HyperLink);
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("Hyperlink sync received but data is null!");
                        return;
                    }
                    // Reached only with a non-null list, so this catches a Count of 0.
                    if (e.ConnectionData is not { Count: > 0 })
                    {
                        WebErrorLog.Instance.Warning("Hyperlink sync received but data is empty!");
                        return;
                    }

                    // The same token goes to the save and is checked after it, so cancellation can
                    // stop the confirmation even after items were saved.
                    var cancellationToken = e.Connection.cancellationToken;

                    // Mapping 
                    var mapList = await HyperLinkMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);

                    // Saving process
                    (await HyperLinkBusiness.SaveRangeAsync(cancellationToken, mapList))
                        .throwExceptionIfError();

                    if (cancellationToken.IsCancellationRequested)
                        return;

                    // Send confirmation 
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                    {
                        // Built only when PacketManager returns true for this part, tagged with
                        // the hyperlink entity part and the event's partition id.
                        var packet = Sync.GenerateSyncDone(EntityPart.HyperLink, e.PartitionId);
                        await Cache.SendData(packet);
                        LogBusiness.CreateLog(Cache.ContextGuid, $"HyperLinkInstance_OnSync SendSyncDone Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.HyperLink);
                    }
                }
                catch (Exception exp)
                {
                    // Errors from mapping, the checked save or sending end here, so no sync-done
                    // packet is sent for that part.
                    Serilog.Log.Error(exp, "");
                }
            }
        }

        /// <summary>
        /// Unlike the sync handler, the save result is not checked, there is no cancellation check
        /// afterwards and nothing is sent back.
        /// </summary>
        private async Task HyperLinkInstance_OnReadResponse(object sender, ConnectionEventArgs<WebHyperLink> e)
        {
            using (new JaegerMonitor("HyperLinkInstance_OnReadResponse"))
            {
                try
                {
                    LogBusiness.CreateLog(Cache.ContextGuid, $"HyperLinkInstance_OnReadResponse with Count {e.ConnectionData?.Count}", "", LogPartEnum.HyperLink);
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("Hyperlink received but data is null!");
                        return;
                    }
                    if (e.ConnectionData is not { Count: > 0 })
                    {
                        WebErrorLog.Instance.Warning("Hyperlink received but data is empty!");
                        return;
                    }

                    var cancellationToken = e.Connection.cancellationToken;

                    // Mapping 
                    var mapList = await HyperLinkMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);

                    // Saving process
                    await HyperLinkBusiness.SaveRangeAsync(cancellationToken, mapList);
                }
                catch (Exception exp)
                {
                    Serilog.Log.Error(exp, "");
                }
            }
        }
    }
}
