/*
 * Connects the WebCallingLog channel of the cache's context to the calling-log business layer. The
 * constructor subscribes four handlers to the channel's events, and Dispose removes them, clears
 * the static ClientSyncDoneResponse event and then calls the base Dispose. Delete and sync
 * requests first apply their data through CallingLogBusiness. They then send a delete response or
 * sync-done packet through Cache only when InstanceOnSyncManagement.PacketManager reports the
 * packet as handled. Read responses save their data without that packet check, and save responses
 * copy each returned result onto the matching stored entity. Every handler catches exceptions
 * inside its own body.
 */
using EntityCache.Business;
using EntityCache.Business.Crm;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    public class CallingLogWebServiceRepository : WebServiceRepository<CallingLogBusiness>, IDisposable
    {
        #region Events

        /// <summary>
        /// Static, so one subscriber list is shared by every instance; it is raised after a
        /// sync-done packet is sent and after each non-empty read response.
        /// </summary>
        public static event EventHandler ClientSyncDoneResponse;

        #endregion Events

        #region Ctor

        /// <summary>
        /// The base receives the cache's calling-log repository. If a subscription below throws,
        /// the error is only logged and the instance is built with just the earlier handlers
        /// attached.
        /// </summary>
        public CallingLogWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.ICallingLog, cache)
        {
            try
            {
                // Cache must be set before the subscriptions below, which reach the channel
                // through it.
                Cache = cache;
                Cache.Context.WebCallingLog.OnReadResponse += CallingLogInstance_OnReadResponse;
                Cache.Context.WebCallingLog.OnSync += CallingLogInstance_OnSync;
                Cache.Context.WebCallingLog.OnSaveResponse += CallingLogInstance_OnSaveResponse;
                Cache.Context.WebCallingLog.OnDeletedRequest += CallingLogInstance_OnDeletedRequest;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        #endregion Ctor

        #region Dispose

        /// <summary>
        /// Must detach the same four handlers the constructor attached, or the channel keeps
        /// calling into a disposed instance.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                Cache.Context.WebCallingLog.OnReadResponse -= CallingLogInstance_OnReadResponse;
                Cache.Context.WebCallingLog.OnSync -= CallingLogInstance_OnSync;
                Cache.Context.WebCallingLog.OnSaveResponse -= CallingLogInstance_OnSaveResponse;
                Cache.Context.WebCallingLog.OnDeletedRequest -= CallingLogInstance_OnDeletedRequest;
                // Because the event is static, disposing any one instance drops the subscribers
                // for all instances.
                ClientSyncDoneResponse = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        #endregion Dispose

        #region Crud Event handler

        /// <summary>
        /// Deletes the batch of Guids carried by one part of a possibly multi-part request, using
        /// this cache's context Guid.
        /// </summary>
        private async Task CallingLogInstance_OnDeletedRequest(object arg1, ConnectionEventArgs<Guid> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"CallingLogInstance_OnDeletedRequest with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.CallingLog);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("CallingLogInstance_OnDeletedRequest received but data is null!");
                    return;
                }
                // Catches an empty but non-null collection, which the null check above lets
                // through.
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("CallingLogInstance_OnDeletedRequest received but data is empty!");
                    return;
                }
                var result = await CallingLogBusiness.DeleteRangeAsync(Cache.ContextGuid, e.ConnectionData);
                // Throwing here skips the PacketManager call and the response, so a failed part is
                // only logged.
                result.throwExceptionIfError();

                // PacketManager receives part, total parts and the packet reference id; the delete
                // response goes out only when it returns true.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                {
                    var sendPacket = Sync.GenerateDeleteResponse(EntityPart.CallingLog, e.PartitionId);
                    await Cache.SendData(sendPacket, Priority.Normal);
                    LogBusiness.CreateLog(Cache.ContextGuid, "CallingLogInstance_OnDeletedRequest Send SyncDone ", "", LogPartEnum.CallingLog);
                }
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        /// <summary>
        /// Saves one part of a sync batch, keyed by the connection's context Guid rather than
        /// Cache.ContextGuid.
        /// </summary>
        private async Task CallingLogInstance_OnSync(object arg1, ConnectionEventArgs<WebCallingLog> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"CallingLogInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.CallingLog);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("CallingLog sync received but data is null!");
                    return;
                }
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("CallingLog sync received but data is empty!");
                    return;
                }

                var list = e.ConnectionData;

                // The trailing flag is true here and false in the read-response handler; the two
                // paths otherwise call the same save.
                var result = await CallingLogBusiness.SaveRangeAsync(EnSystem.WebService, e.Connection.Context.Guid, list,true);
                // A failed save throws before PacketManager is consulted, so neither the sync-done
                // packet nor the event is produced.
                result.throwExceptionIfError();

                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                {
                    var sendPacket = Sync.GenerateSyncDone(EntityPart.CallingLog, e.PartitionId);
                    await Cache.SendData(sendPacket, Priority.Normal);
                    LogBusiness.CreateLog(Cache.ContextGuid, $"CallingLogInstance_OnSync Send SyncDone{e.ConnectionData?.Count} ", "", LogPartEnum.CallingLog);
                    // Subscribers hear of the sync only after the sync-done packet has been sent.
                    ClientSyncDoneResponse?.Invoke(this, System.EventArgs.Empty);
                }
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        private async Task CallingLogInstance_OnReadResponse(object sender, ConnectionEventArgs<WebCallingLog> e)
        {
            // Records the last step reached so the catch log shows where a failure happened; for
            // example, a throw inside the save logs "Line:7".
            int line = 0;
            using var monitor = new JaegerMonitor(); 
            try
            {
                line = 1;
                LogBusiness.CreateLog(Cache.ContextGuid, $"CallingLogInstance_OnReadResponse with Count {e.ConnectionData?.Count} ", "", LogPartEnum.CallingLog);
                line = 2;
                if (e.ConnectionData == null)
                {
                    line = 3;
                    WebErrorLog.Instance.Warning("CallingLog received but data is null!");
                    return;
                }
                line = 4;
                if (e.ConnectionData?.Any() != true)
                {
                    line = 5;
                    WebErrorLog.Instance.Warning("CallingLog received but data is empty!");
                    return;
                }
                line = 6;
                var list = e.ConnectionData.ToList();
                line = 7;
                // The save result is not inspected here, so the event below fires whatever the
                // save returns.
                await CallingLogBusiness.SaveRangeAsync(EnSystem.WebService, e.Connection.Context.Guid, list, false);
                line = 8;
                ClientSyncDoneResponse?.Invoke(this, System.EventArgs.Empty);
                line = 10;
            }
            catch (Exception ex) { Serilog.Log.Error(ex, $"Line:{line}"); }
        }

        /// <summary>
        /// For each returned save result, loads the stored calling log by its Guid and applies the
        /// result to it.
        /// </summary>
        private async Task CallingLogInstance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // The token is checked before and after each awaited lookup. A cancellation seen
                // there breaks the loop, and an OperationCanceledException thrown by an awaited
                // call is caught silently below.
                var cancellationToken = e.Connection.cancellationToken;

                LogBusiness.CreateLog(Cache.ContextGuid, $"CallingLogInstance_OnSaveResponse with Count {e.SaveResponses?.Count} ", "", LogPartEnum.CallingLog);
                if (e?.SaveResponses?.Any() == true)
                    foreach (var item in e.SaveResponses)
                    {
                        if (cancellationToken.IsCancellationRequested)
                            break;
                        // A null entry or a Guid with no stored calling log is skipped, and the
                        // loop moves on to the next item.
                        if (item is null) continue;
                        if (cancellationToken.IsCancellationRequested)
                            break;
                        var calling = await CallingLogBusiness.GetAsync(Cache.ContextGuid, item.Guid, e.Connection.cancellationToken);
                        if (cancellationToken.IsCancellationRequested)
                            break;
                        if (calling is null) continue;
                        var result = await calling.SetSaveResultAsync(item, e.Connection.cancellationToken, 10, "");
                    }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        #endregion Crud Event handler
    }
}
