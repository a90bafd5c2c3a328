/*
 * Connects the cache context's WebAghsatShakhsi packet channel to the AghsatShBusiness store. The
 * constructor subscribes four async handlers to that channel (read response, sync, delete request
 * and save request), and Dispose unsubscribes them. Incoming lists are mapped into business
 * objects by AghsatShMapper and then saved or deleted. The sync and delete handlers send a
 * completion packet only when PacketManager approves the current part; the save handler instead
 * replies with one SaveResponse per item. Each handler catches and logs its own exceptions, so
 * they are not passed back to the event source.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Constants;
using EntityCache.Mapping;
using EntityCache.Mapping.BusinessMappers.Accounting.Aghsat;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    /// <summary>
    /// The generic argument ties the base repository to AghsatShBusiness, and the base receives the
    /// matching AghsatShRepository from the cache.
    /// </summary>
    public class AghsatShakhsiWebServiceRepository : WebServiceRepository<AghsatShBusiness>, IDisposable
    {

        /// <summary>
        /// If subscribing throws, the error is only logged and the object is still constructed,
        /// possibly with only some handlers attached.
        /// </summary>
        public AghsatShakhsiWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.AghsatShRepository, cache)
        {
            try
            {
                // Assigned before any subscription because every handler reads Cache (ContextGuid,
                // SendData) once an event fires.
                Cache = cache;
                Cache.Context.WebAghsatShakhsi.OnReadResponse += AghsatShakhsiInstance_OnReadResponse;
                Cache.Context.WebAghsatShakhsi.OnSync += AghsatShakhsiInstance_OnSync;
                Cache.Context.WebAghsatShakhsi.OnDeletedRequest += AghsatShakhsiInstance_OnDeletedRequest;
                Cache.Context.WebAghsatShakhsi.OnSaveRequest += WebAghsatShakhsi_OnSaveRequest; ;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance: a subscriber hears completions from all
        /// repositories of this type, and setting it to null in any Dispose clears it for all of
        /// them.
        /// </summary>
        public static event EventHandler ClientSyncDoneResponse;

        /// <summary>
        /// Unlike the sync path, items are saved one at a time so each gets its own result, and all
        /// results go back together in a single response packet.
        /// </summary>
        private async Task WebAghsatShakhsi_OnSaveRequest(object sender, ConnectionEventArgs<WebAghsatShakhsi> e)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    // A null or empty payload returns without sending any response packet.
                    if (e.ConnectionData?.Any() != true) return;

                    // The mapper fills the new list passed in, which is then walked in order; the
                    // response list follows the same order.
                    var ashkhas = await AghsatShMapper.Instance.MapListAsync(ContextGuid, e.ConnectionData, new System.Collections.Generic.List<AghsatShBusiness>());

                    System.Collections.Generic.List<SaveResponse> responses = new System.Collections.Generic.List<SaveResponse>();

                    foreach (var item in ashkhas)
                    {
                        // A failed save comes back as a result with HasError set rather than an
                        // exception, so the loop continues. An exception here would skip the
                        // remaining items and the reply.
                        var res = await item.SaveAsync(PacketParser.Entities.EnSystem.LocalUser, e.Connection.cancellationToken, PacketParser.Entities.Priority.Current);
                        // The part, partition and packet reference fields copied from the event
                        // let the sender match each result to its request. SaveResultStatus is the
                        // inverse of HasError, so an item whose save failed is reported as false.
                        responses.Add(new SaveResponse()
                        {
                            Date = System.DateTime.Now,
                            Guid = item.Guid,
                            HostRefrenced = item.HostRefrenced,
                            Message = res.Messages,
                            PartitionId = e.PartitionId,
                            RequestPart = e.Part,
                            RequestRefrencedId = e.PacketReferenceId,
                            Shortmessage = res.Messages,
                            SaveResultStatus = !res.HasError
                        });
                        ret.AddReturnedValue(res);
                    }
                    // Sent once after the loop at Near priority. If any earlier step throws, no
                    // reply is sent for this request.
                    await Cache.SendData(WebAghsatShakhsi.GenerateSaveResponse(responses), PacketParser.Entities.Priority.Near);
                }
                catch (Exception exp)
                {
                    Log.Error(exp, "");
                }
            }
        }

        public override void Dispose()
        {
            try
            {
                // A second Dispose call returns here without touching the handlers, Cache or the
                // base again.
                if (IsDisposed) return;
                if (Cache.Context.WebAghsatShakhsi != null)
                {
                    Cache.Context.WebAghsatShakhsi.OnReadResponse -= AghsatShakhsiInstance_OnReadResponse;
                    Cache.Context.WebAghsatShakhsi.OnSync -= AghsatShakhsiInstance_OnSync;
                    Cache.Context.WebAghsatShakhsi.OnDeletedRequest -= AghsatShakhsiInstance_OnDeletedRequest;
                    Cache.Context.WebAghsatShakhsi.OnSaveRequest -= WebAghsatShakhsi_OnSaveRequest;
                }
                // The handlers must be detached before Cache is cleared, because detaching reads
                // Cache.Context.
                ClientSyncDoneResponse = null;
                // After this, a handler that is still running and reads Cache throws, and its own
                // catch logs the error.
                Cache = null;
                // Base cleanup runs last, after the subscriptions and the shared event have been
                // cleared.
                base.Dispose();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Receives the Guids of records to delete, removes them in one call, and acknowledges only
        /// when PacketManager accepts the part.
        /// </summary>
        private async Task AghsatShakhsiInstance_OnDeletedRequest(object arg1, PacketParser.EventArgs.ConnectionEventArgs<Guid> e)
        {
            using (PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    // Logs before the null check; the null-conditional Count keeps this line from
                    // throwing on a null payload.
                    LogBusiness.CreateLog(Cache.ContextGuid, $"AghsatShakhsiInstance_OnDeletedRequest with Count {e.ConnectionData?.Count } Part:{e.Part} TotalPart:{e.TotalParts}  ");
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("AghsatShakhsiInstance_OnDeletedRequest received but data is null!");
                        return;
                    }
                    if (!e.ConnectionData.Any())
                    {
                        WebErrorLog.Instance.Warning("AghsatShakhsiInstance_OnDeletedRequest received but data is empty!");
                        return;
                    }

                    // Uses Cache.ContextGuid, whereas the sync and read handlers map with
                    // e.Connection.Context.Guid.
                    var res = await AghsatShBusiness.DeleteRangeAsync(Cache.ContextGuid, e.ConnectionData);
                    // Turns a failed result into an exception, which the catch logs, so no delete
                    // response is sent for that part.
                    res.throwExceptionIfError();
                    // Called with true and the part, total and reference id; the reply is sent
                    // only when it returns true.
                    if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                    {
                        var syncDone = PacketParser.Entities.Sync.GenerateDeleteResponse(EntityPart.WebAghsatShakhsi, e.PartitionId);
                        await Cache.SendData(syncDone, PacketParser.Entities.Priority.Near);
                        LogBusiness.CreateLog(Cache.ContextGuid, $"AghsatShakhsiInstance_OnDeletedRequest Send SyncDone ");
                    }

                }
                catch (Exception exp)
                {
                    Log.Error(exp, "");
                }
            }
        }

        /// <summary>
        /// Saves the whole mapped batch with SaveRangeAsync at Near priority and reports completion
        /// through a SyncDone packet and the static event.
        /// </summary>
        private async Task AghsatShakhsiInstance_OnSync(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebAghsatShakhsi> e)
        {
            using (PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    LogBusiness.CreateLog(Cache.ContextGuid, $"AghsatShakhsiInstance_OnSync with Count {e.ConnectionData?.Count } Part:{e.Part} TotalPart:{e.TotalParts}  ");
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("AghsatShakhsi sync received but data is null!");
                        return;
                    }
                    if (!e.ConnectionData.Any())
                    {
                        WebErrorLog.Instance.Warning("AghsatShakhsi sync received but data is empty!");
                        return;
                    }

                    // Materialized once so the mapper works on a list rather than re-enumerating
                    // the payload.
                    var connData = e.ConnectionData.ToList();
                    // True only when the connection's source is the server; the flag is passed
                    // unchanged to SaveRangeAsync.
                    bool sendToServer = e.Connection.Source == PacketParser.Entities.ENSource.Server;
                    var cancellationToken = e.Connection.cancellationToken;
                    var aghsats = await AghsatShMapper.Instance.MapListAsync(e.Connection.Context.Guid, connData, new System.Collections.Generic.List<AghsatShBusiness>());
                    var ret = await AghsatShBusiness.SaveRangeAsync(
                        PacketParser.Entities.EnSystem.LocalUser, cancellationToken,
                        PacketParser.Entities.Priority.Near,
                        aghsats,
                        sendToServer);

                    ret.throwExceptionIfError();
                    // When cancellation has been requested, the handler returns after saving but
                    // before PacketManager is consulted, so no SyncDone packet is sent and the
                    // event is not raised.
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return;

                    // Called with true and the part, total and reference id, as in the delete
                    // handler; SyncDone is sent only when it returns true.
                    if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                    {
                        var syncDone = PacketParser.Entities.Sync.GenerateSyncDone(EntityPart.WebAghsatShakhsi, e.PartitionId);
                        await Cache.SendData(syncDone, PacketParser.Entities.Priority.Near);
                        LogBusiness.CreateLog(Cache.ContextGuid, $"AghsatShakhsiInstance_OnSync Send SyncDone{e.ConnectionData?.Count} ");
                        // Raised only after the SyncDone packet has been sent, so subscribers run
                        // after the reply has gone out.
                        ClientSyncDoneResponse?.Invoke(this, System.EventArgs.Empty);

                    }
                }
                catch (Exception exp)
                {
                    Log.Error(exp, "");
                }
            }
        }

        /// <summary>
        /// Saves read results in the same way as the sync handler, but at RealTime priority, with
        /// no cancellation check, no PacketManager gating and no reply packet.
        /// </summary>
        private async Task AghsatShakhsiInstance_OnReadResponse(object arg1, PacketParser.EventArgs.ConnectionEventArgs<WebAghsatShakhsi> e)
        {
            using (PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    LogBusiness.CreateLog(Cache.ContextGuid, $"AghsatShakhsiInstance_OnReadResponse with Count {e.ConnectionData?.Count } ");
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("AghsatShakhsi received but data is null!");
                        return;
                    }
                    if (!e.ConnectionData.Any())
                    {
                        WebErrorLog.Instance.Warning("AghsatShakhsi received but data is empty!");
                        return;
                    }

                    var connData = e.ConnectionData.ToList();
                    // As in the sync handler, the flag is true only when the connection's source
                    // is the server.
                    bool sendToServer = e.Connection.Source == PacketParser.Entities.ENSource.Server;
                    var cancellationToken = e.Connection.cancellationToken;
                    var aghsats = await AghsatShMapper.Instance.MapListAsync(e.Connection.Context.Guid, connData, new System.Collections.Generic.List<AghsatShBusiness>());
                    var ret = await AghsatShBusiness.SaveRangeAsync(
                        PacketParser.Entities.EnSystem.LocalUser, cancellationToken,
                        PacketParser.Entities.Priority.RealTime,
                        aghsats,
                        sendToServer);
                    ret.throwExceptionIfError();
                    // Raised for every non-empty read response once SaveRangeAsync returns without
                    // error. Only an exception skips it.
                    ClientSyncDoneResponse?.Invoke(this, System.EventArgs.Empty);


                }
                catch (Exception exp)
                {
                    Log.Error(exp, "");
                }
            }
        }
    }
}
