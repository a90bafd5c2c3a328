/*
 * Keeps person leave records in step with the remote connection's leave packets. The constructor
 * attaches three handlers to Cache.Context.AttPersonLeave, and Dispose detaches them before base
 * cleanup. Sync and read-response packets are mapped to AttPersonLeaveBusiness entities and saved
 * in bulk. Save requests are accepted only when the cache source is Accounting: each leave is
 * compared with its stored copy and saved only if new or its LeaveStatus changed. A save that
 * yields Accepted raises OnLeaveAccepted, and results go back as a save response plus a delivery
 * read-response.
 */
using EntityCache.Business.Attendance;
using EntityCache.Mapping.BusinessMappers.Attendance;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.EventArgs;
using PacketParser;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    public class PersonLeaveWebServiceRepository : WebServiceRepository<AttPersonLeaveBusiness>, IDisposable
    {
        /// <summary>
        /// The IsDisposed guard keeps a repeated call from unsubscribing twice and re-running base
        /// cleanup.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                Cache.Context.AttPersonLeave.OnReadResponse -= Instance_OnReadResponse;
                Cache.Context.AttPersonLeave.OnSync -= Instance_OnSync;
                Cache.Context.AttPersonLeave.OnSaveRequest -= Instance_OnSaveRequest;
                // Base cleanup runs last, after the handlers that use Cache are detached.
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Raised once per leave that was actually saved without error with status Accepted;
        /// unchanged leaves never raise it.
        /// </summary>
        public event Func<object, AttPersonLeaveBusiness, Task> OnLeaveAccepted;

        public PersonLeaveWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IAttPersonLeave, cache)
        {
            try
            {
                // Cache is set here as well as being passed to the base, so the subscriptions
                // below can read Context right away.
                this.Cache = cache;

                this.Cache.Context.AttPersonLeave.OnReadResponse += Instance_OnReadResponse;
                this.Cache.Context.AttPersonLeave.OnSync += Instance_OnSync;
                this.Cache.Context.AttPersonLeave.OnSaveRequest += Instance_OnSaveRequest;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Handles one part of a multi-part sync: each part is saved on its own, and completion is
        /// reported only once.
        /// </summary>
        private async Task Instance_OnSync(object sender, ConnectionEventArgs<WebAttPersonLeave> e)
        {
            using var cancellationTokenMonitor = new JaegerMonitor();

            try
            {
                var currentResult = new ReturnedSaveFuncInfo();

                var entities =
                    await AttPersonLeaveMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData,
                        new List<AttPersonLeaveBusiness>(), "",
                        e.Connection.cancellationToken);

                // Priority.High and the trailing true differ from the read-response path, which
                // passes only the master flag.
                ReturnedSaveFuncInfo res = await AttPersonLeaveBusiness
                    .SaveRangeAsync(EnSystem.WebService, entities, false, Priority.High, true,
                        e.Connection.cancellationToken);

                currentResult.AddReturnedValue(res);

                // A cancelled connection stops before any sync-done packet is sent, even if the
                // save succeeded.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;

                // Short-circuit order matters: PacketManager is asked only when the save had no
                // error, so a failed part is never counted toward completion.
                if (!currentResult.HasError &&
                    InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                {
                    // The sync-done packet is tagged with this entity part and the packet's
                    // PartitionId.
                    var syncPacket = PacketParser.Entities.Sync.GenerateSyncDone(PacketParser.Entities.EntityPart.AttPersonLeave, e.PartitionId);

                    await Cache.SendData(syncPacket, Priority.High);
                }

                // Any save error is raised here and lands in the catch below, so it is logged but
                // never propagated to the sender.
                currentResult.throwExceptionIfError();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Saves leave records that arrive as a read response, with no reply sent back.
        /// </summary>
        private async Task Instance_OnReadResponse(object sender, ConnectionEventArgs<WebAttPersonLeave> e)
        {
            using var cancellationTokenMonitor = new JaegerMonitor();

            try
            {
                // Covers a null event, null data and an empty list alike; all three are logged and
                // ignored.
                if (e?.ConnectionData?.Any() != true)
                {
                    PacketParser.Entities.WebErrorLog.Instance.Error("AttPersonReport sync received but data is null!");
                    return;
                }

                var wtt = e.ConnectionData.ToList();
                // The Accounting side saves as master; every other source passes false.
                var isMaster = Cache.Source == ENSource.Accounting;

                // No cancellation token is passed here, unlike the other two handlers.
                List<AttPersonLeaveBusiness> loadedLeaves = await AttPersonLeaveMapper.Instance.MapListAsync(e.Connection.Context.Guid, wtt, new List<AttPersonLeaveBusiness>(), "", default);
                ReturnedSaveFuncInfo result = await AttPersonLeaveBusiness
                         .SaveRangeAsync(EnSystem.WebService, loadedLeaves, isMaster);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Processes leave changes requested by a client and replies with per-leave results.
        /// </summary>
        private async Task Instance_OnSaveRequest(object sender, ConnectionEventArgs<WebAttPersonLeave> e)
        {
            try
            {
                // The exception is caught by the handler's own catch, so a non-Accounting cache
                // logs it and sends no reply at all.
                if (Cache.Source != ENSource.Accounting)
                {                    
                    throw new NotSupportedException();
                }

                var requested = e.ConnectionData.ToList();
                var persist = await AttPersonLeaveMapper.Instance.MapListAsync(
                    e.Connection.Context.Guid, 
                    requested,
                    new List<AttPersonLeaveBusiness>(),
                    "",
                    e.Connection.cancellationToken);

                var listResponse = new List<SaveResponse>();
                foreach (var person in persist)
                {
                    // A cancellation or a null mapped entity ends the whole handler, so no
                    // response is sent for leaves already processed.
                    if (e.Connection.cancellationToken.IsCancellationRequested || person == null)
                        return;

                    var res = new ReturnedSaveFuncInfo();
                    var persist_in_db = await AttPersonLeaveBusiness.GetFromDatabaseAsync(ContextGuid, person.Guid,
                        e.Connection.cancellationToken);
                    // Example: stored Pending and requested Accepted differ, so it saves and may
                    // raise OnLeaveAccepted; stored Accepted and requested Accepted match, so
                    // nothing is saved.
                    if (persist_in_db == null || persist_in_db.LeaveStatus != person.LeaveStatus)
                    {
                        person.ServerStatus = PacketParser.Entities.ServerStatusForClient.حاوی_تغییرات;
                        res = await person.SaveAsync(EnSystem.WebService, false, Priority.Low, e.Connection.cancellationToken);
                        // The event is fired only after a save that returned no error.
                        if (!res.HasError && person.LeaveStatus == EnPersonLeaveStatus.Accepted)
                            PacketParser.Utilities.RaiseEvent(OnLeaveAccepted, this, person, e.Connection.cancellationToken);
                    }
                    // Unchanged leaves are reported from the empty result created above, so they
                    // get a response too; the error message fills both message fields.
                    listResponse.Add(new SaveResponse(0, person.Guid, DateTime.Now, !res.HasError, res.ErrorMessage, res.ErrorMessage) { RequestRefrencedId = e.PacketReferenceId });
                }

                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;

                // Two packets go out: the entity save response, then a delivery read-response
                // built from the same list, both tied to the request's PacketReferenceId.
                await Cache.SendData(WebAttPersonLeave.GenerateSaveResponse(listResponse), Priority.High);

                // Each delivery mirrors one SaveResponse, copying its Guid, result status and
                // messages, and tags it with the AttPersonLeave part.
                await Cache.SendData(
                    WebDelivery.GenerateReadResponse(
                        listResponse.Select(p => new WebDelivery()
                        {
                            DeliveryDate = DateTime.Now,
                            DeliveryId = 0,
                            DeliveryStatus = p.SaveResultStatus,
                            Guid = p.Guid,
                            Message = p.Message,
                            ShortMessage = p.Shortmessage,
                            Status = true,
                            Modified = DateTime.Now,
                            Part = EntityPart.AttPersonLeave
                        }),
                        e.PacketReferenceId,
                        false
                        ), Priority.High);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
