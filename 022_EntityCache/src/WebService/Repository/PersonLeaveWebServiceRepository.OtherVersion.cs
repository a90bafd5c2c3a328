/*
 * Connects the AttPersonLeave events of a cache context to business-layer saves and replies. The
 * constructor attaches three handlers to that context. On sync, incoming web records are mapped
 * and saved in batches, and a sync-done packet is sent once PacketManager returns true for the
 * part. On a read response, records are saved as server edits and are forwarded to the cache only
 * when the source is the cache data source. On a save request, each record is saved one by one,
 * OnLeaveAccepted is raised for accepted leaves, and save responses plus delivery records are sent
 * back. Every handler logs and swallows its exceptions.
 */
using EntityCache.Business.Attendance;
using EntityCache.Mapping.BusinessMappers.Attendance;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Query;
using PacketParser.Entities.Query.Attendance;
using PacketParser.EventArgs;
using PacketParser.LibAssistance.Query.Attendance;
using PacketParser.Repository;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace EntityCache.WebService.Repository
{
    public class PersonLeaveWebServiceRepository : WebServiceRepository<Business.Attendance.AttPersonLeaveBusiness>, IDisposable
    {
        /// <summary>
        /// Raised from the save-request path for each item whose save returned no error and whose
        /// LeaveStatus is Accept.
        /// </summary>
        public event Func<object, AttPersonLeaveBusiness, Task> OnLeaveAccepted;

        public override void Dispose()
        {
            try
            {
                // Repeated calls return here, so the handlers are detached at most once.
                if(IsDisposed)
                    return;
           
                Cache.Context.AttPersonLeave.OnReadResponse -= Instance_OnReadResponse;
                Cache.Context.AttPersonLeave.OnSync -= Instance_OnSync;
                Cache.Context.AttPersonLeave.OnSaveRequest -= Instance_OnSaveRequest;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Cache must point at the cache before the handlers are attached, because each handler uses
        /// it.
        /// </summary>
        public PersonLeaveWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IAttPersonLeave, cache)
        {
            try
            {
                Cache = cache;
                Cache.Context.AttPersonLeave.OnReadResponse += Instance_OnReadResponse;
                Cache.Context.AttPersonLeave.OnSync += Instance_OnSync;
                Cache.Context.AttPersonLeave.OnSaveRequest += Instance_OnSaveRequest;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        async Task Instance_OnSync(object sender, ConnectionEventArgs<WebAttPersonLeave> e)
        {
            // Collects the range-save result so that its error state can gate the sync-done packet
            // and can later be rethrown to be logged.
            ReturnedSaveFuncInfo info = new ReturnedSaveFuncInfo();
            using (PacketParser.Entities.JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    var list = EntityCache.Mapping.BusinessMappers.Attendance.AttPersonLeaveMapper.Instance.MapListAsync(e.Connection.Context.Guid, list: e.ConnectionData);
                    // The mapping task started above is awaited here as connectionData; records go
                    // to the other source but not the cache, at most 10 per packet.
                    var saveResult = await AttPersonLeaveBusiness.SaveRangeAsync(connectionData: await list, sendToOtherSource: true, priority: Priority.Normal, sendToCache: false, cancellationToken: e.Connection.cancellationToken, maxPacketPerSend: 10);
                    info.AddReturnedValue(saveResult);
                    // When the connection is cancelled, the handler returns before any done packet
                    // is sent and before errors are rethrown.
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return;

                    // Both conditions must hold for the done packet: the save had no error, and
                    // PacketManager returns true for this Part, TotalParts and PacketReferenceId.
                    if (!info.HasError)
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        PacketParser.Packet doneSync = PacketParser.Entities.Sync.GenerateSyncDone(PacketParser.Entities.EntityPart.AttPersonLeave, e.PartitionId);
                        await Cache.SendData(doneSync);
                    }
                    // A recorded save error is thrown here and caught just below, so it is logged
                    // and never reaches the event source.
                    info.throwExceptionIfError();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        async Task Instance_OnReadResponse(object sender, ConnectionEventArgs<WebAttPersonLeave> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {                  
                    // A null e, null data or empty data all log an error and return without
                    // saving.
                    if (!(e?.ConnectionData?.Any() ?? false))
                    {
                        WebErrorLog.Instance.Error("AttPersonReport sync received but data is null!");
                        return;
                    }
                    List<WebAttPersonLeave> personLeaveList = e.ConnectionData.ToList();
                    // Decides sendToCache below: records are forwarded to the cache only when this
                    // repository's source is CacheDataSource.
                    var isCache = Cache.Source == ENSource.CacheDataSource;
                    List<AttPersonLeaveBusiness> personLeaveBusiness = await Mapping.BusinessMappers.Attendance.AttPersonLeaveMapper.Instance.MapListAsync(e.Connection.Context.Guid, personLeaveList);
                    await AttPersonLeaveBusiness.SaveRangeAsync(EntityCache.Enums.EnSaveProccess.EditServer, personLeaveBusiness, sendToCache: isCache, priority: Priority.Normal, sendToOtherSource: true, cancellationToken: e.Connection.cancellationToken);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        async Task Instance_OnSaveRequest(object sender, ConnectionEventArgs<WebAttPersonLeave> e)
        {
            try
            {
                // Only the cache data source handles save requests; any other source throws, the
                // catch logs it, and no response is sent.
                if (Cache.Source != ENSource.CacheDataSource)
                    throw new NotImplementedException();

                var webAttPersonLeaveList = e.ConnectionData.ToList();

                var list = await Mapping.BusinessMappers.Attendance.AttPersonLeaveMapper.Instance.MapListAsync(e.Connection.Context.Guid, webAttPersonLeaveList, cancellationToken: e.Connection.cancellationToken);

                List<SaveResponse> listResponse = new List<SaveResponse>();

                foreach (var item in list)
                {
                    // Cancellation stops the loop; items already saved stay saved, but the check
                    // after the loop then skips both replies.
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        break;

                    item.ServerStatus = ServerStatusForClient.save;
                    var returnSaveInfo = await item.SaveAsync(sendToCache: false, sendToOtherSource: true, cancellationToken: e.Connection.cancellationToken);

                    // The accepted event fires only after a successful save, so listeners never
                    // see a leave that failed to persist.
                    if (!returnSaveInfo.HasError && item.LeaveStatus == EnPersonLeaveStatus.Accept)
                    {
                        PacketParser.Utilities.RaiseEvent(this.OnLeaveAccepted, this, item, e.Connection.cancellationToken);
                    }

                    // One response per processed item, with success being the inverse of HasError;
                    // the error message fills both message fields and the id is 0.
                    listResponse.Add(new SaveResponse(0, item.Guid, DateTime.Now, !returnSaveInfo.HasError, returnSaveInfo.ErrorMessage, returnSaveInfo.ErrorMessage));
                }

                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;

                // Two replies go out in order: first the save responses, then one WebDelivery per
                // response carrying the same Guid, status and messages, tagged AttPersonLeave.
                await Cache.SendData(PacketParser.Entities.Attendance.WebAttPersonLeave.GenerateSaveResponse(listResponse), Priority.Normal);

                await Cache.SendData(WebDelivery.GenerateReadResponse(listResponse.Select(p => new WebDelivery() { DeliveryDate = DateTime.Now, DeliveryId = 0, DeliveryStatus = p.SaveResultStatus, Guid = p.Guid, Message = p.Message, ShortMessage = p.Shortmessage, Status = true, Modified = DateTime.Now, Part = EntityPart.AttPersonLeave }), Guid.NewGuid(), false), Priority.Normal);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
