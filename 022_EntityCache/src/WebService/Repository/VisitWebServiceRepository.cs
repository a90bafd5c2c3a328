/*
 * Keeps local visit data in step with the web service through four handlers attached in the
 * constructor: read responses, sync packets and save responses on the context's WebVisit, and sync
 * resets on Sync. Read and sync packets are mapped to business visits and stored through
 * VisitBusiness.SaveRangeAsync. Sync packets also send a sync-done message when
 * InstanceOnSyncManagement.PacketManager accepts the part. Save responses write each result back
 * onto the matching stored visit, and Dispose detaches all four handlers before the base disposal.
 * Each handler logs its exceptions instead of rethrowing them.
 */
using EntityCache.Business;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    public class VisitWebServiceRepository : WebServiceRepository<VisitBusiness>, IDisposable
    {
        /// <summary>
        /// A failure part way through subscribing is only logged, leaving the object built with
        /// whichever handlers were attached before the exception.
        /// </summary>
        public VisitWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IVisit, cache)
        {
            try
            {
                // The handlers are hooked to Cache.Context, but the sync-reset handler is hooked to
                // cache.Context and removed from Cache.Context in Dispose. Both must refer to the
                // same context, or the reset handler is never unsubscribed.
                Cache.Context.WebVisit.OnReadResponse += VisitInstance_OnReadResponse;
                Cache.Context.WebVisit.OnSync += VisitInstance_OnSync;
                Cache.Context.WebVisit.OnSaveResponse += VisitInstance_OnSaveResponse;
                cache.Context.Sync.OnSyncReset += SyncInstance_OnSyncReset;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public override void Dispose()
        {
            try
            {
                // Returns early once the base reports disposal, so a second call does not detach
                // the handlers again.
                if (IsDisposed)
                    return;
                Cache.Context.WebVisit.OnReadResponse -= VisitInstance_OnReadResponse;
                Cache.Context.WebVisit.OnSync -= VisitInstance_OnSync;
                Cache.Context.WebVisit.OnSaveResponse -= VisitInstance_OnSaveResponse;
                Cache.Context.Sync.OnSyncReset -= SyncInstance_OnSyncReset;
                // Base disposal runs last, after all four handlers are detached, so no event can
                // reach a disposed base.
                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async Task SyncInstance_OnSyncReset(object sender, SyncResetEventArgs e)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new();
            try
            {
                // Resets for any other part are ignored here and get no reset-done message from
                // this handler.
                if (e.EntityPart == EntityPart.Visit)
                {
                    // Loads every stored visit from the base repository and then narrows the list
                    // to the Guids that came with the reset.
                    var dataPart = await CacheRepository.GetAllAsync(e.Connection.cancellationToken);

                    // A set gives constant-time lookups and collapses duplicate Guids. For
                    // example, three reset items matching two stored visits leave two entries.
                    var keepIds = new System.Collections.Generic.HashSet<Guid>(e.SyncResetItems.Select(x => x.Guid));
                    dataPart = dataPart.Where(x => keepIds.Contains(x.Guid)).ToList(); //only save getted data not all query

                    // Saves as EnSystem.Bot with up to ten validation auto-fixes and ten tries;
                    // the data is sent on to the server only when the cache source is
                    // ApplicationEntryValidation.
                    var result = await VisitBusiness.SaveRangeAsync(EnSystem.Bot, dataPart,
                        autoFixValidationCount: 10,
                        sendToServer: Cache.Source == ENSource.ApplicationEntryValidation, Priority.High, tryCount: 10,
                        token: e.Connection.cancellationToken);

                    // A failed save becomes an exception here, which the catch logs, so no
                    // reset-done message is sent.
                    result.throwExceptionIfError();

                    // A cancelled connection ends the reset without an acknowledgement.
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return;
                    await Cache.SendData(Sync.GenerateSyncResetDone(e.EntityPart));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async Task VisitInstance_OnSync(object sender, ConnectionEventArgs<WebVisit> e)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new();
            // The progress marker is written into the error log so a failure can be traced to the
            // step it stopped at.
            int line = 0;
            try
            {
                // Null and empty data are reported with separate warnings, and neither one saves
                // anything or sends a sync-done.
                if (e.ConnectionData == null)
                {
                    line = 1;
                    WebErrorLog.Instance.Warning($"Visit sync received but data is null!");
                    return;
                }

                if (e.ConnectionData?.Any() != true)
                {
                    line = 2;
                    WebErrorLog.Instance.Warning($"Visit sync received but data is empty!");
                    return;
                }

                line = 3;
                var webVisitPart = e.ConnectionData.ToList();
                line = 4;
                var send2Server = Cache.Source == ENSource.ApplicationEntryValidation;

                // Maps the web visits into business visits under the connection's context Guid
                // before they are saved.
                var visitPart = await EntityCache.Mapping.BusinessMappers.VisitMapper.Instance.MapListAsync(e.Connection.Context.Guid, webVisitPart);

                var result = await VisitBusiness.SaveRangeAsync(EnSystem.Bot, visitPart,
                    autoFixValidationCount: 10,
                    sendToServer: send2Server,
                    Priority.High
                    , tryCount: 10,
                    token: e.Connection.cancellationToken);
                line = 5;
                // A failed save throws here, so PacketManager is never told about this part.
                result.throwExceptionIfError();

                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;
                // The sync-done message carries the event's partition id and is sent only when
                // PacketManager returns true for this part, total count and packet reference.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                {
                    var syncDone = Sync.GenerateSyncDone(EntityPart.Visit, partitionId: e.PartitionId);
                    line = 5;
                    await Cache.SendData(syncDone);
                    line = 6;
                }
            }
            catch (Exception ex)
            {
                // The log includes the cache's database manager and the progress marker.
                Serilog.Log.Error(ex, $"ClsCache.GetCache(contextGuid).DatabaseManager :{Cache.DatabaseManager} The Error Line IS {line} ");
            }
        }

        private async Task VisitInstance_OnReadResponse(object sender, ConnectionEventArgs<WebVisit> e)
        {
            using JaegerMonitor monitor = new();
            try
            {
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning($"Visit received but data is null!");
                    return;
                }

                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning($"Visit received but data is empty!");
                    return;
                }

                var webVisitPart = e.ConnectionData.ToList();
                var send2Server = Cache.Source == ENSource.ApplicationEntryValidation;

                var visitPart = await EntityCache.Mapping.BusinessMappers.VisitMapper.Instance.MapListAsync(e.Connection.Context.Guid, webVisitPart);

                // The save result is discarded and nothing is sent back, so a failed save here
                // leaves only its own effects and no log entry.
                _ = await VisitBusiness.SaveRangeAsync(EnSystem.Bot, visitPart,
                    autoFixValidationCount: 10,
                    sendToServer: send2Server,
                    Priority.High
                    ,
                    tryCount: 10,
                    token: e.Connection.cancellationToken
                    );
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async Task VisitInstance_OnSaveResponse(object sender, PacketParser.EventArgs.SaveResponseEventArgs e)
        {
            using JaegerMonitor monitor = new();
            // A cancellation ends the loop silently, while any other exception is logged and stops
            // processing of the remaining responses.
            try
            {
                // Null or empty response lists are skipped.
                if (e?.SaveResponses != null && e?.SaveResponses?.Count > 0)
                {
                    foreach (var resopnse in e.SaveResponses)
                    {
                        if (resopnse != null)
                        {
                            // Each response is matched by Guid in the connection's context;
                            // responses whose visit is not found, and null entries, are skipped.
                            var visit = await VisitBusiness.GetAsync(e.Connection.ContextGuid, resopnse.Guid);
                            if (visit != null)
                                _ = await visit.SetSaveResultAsync(resopnse, e.Connection.cancellationToken,
                                     tryCount: 10
                                    );
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
