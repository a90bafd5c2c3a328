/*
 * Turns AghsatMGroup packets arriving over a connection into AghsatM_GroupBusiness objects and
 * stores them, through three handlers that the constructor attaches to Cache.Context.AghsatMGroup
 * and Dispose detaches. Save requests are saved one item at a time and answered with one packet of
 * per-item SaveResponse entries. Sync packets are saved as a range under a static one-slot
 * semaphore and, when InstanceOnSyncManagement.PacketManager returns true, answered with a
 * sync-done packet that carries the save result. Read responses are saved as a range and get no
 * reply. Each handler logs its exceptions to WebErrorLog instead of letting them escape.
 */
namespace EntityCache.WebService.Repository
{
    using EntityCache.Business.Accounting.Aghsat;
    using EntityCache.Entities.Accounting.Aghsat;
    using EntityCache.Mapping.BusinessMappers.Accounting.Aghsat;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.EventArgs;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ParserSynchronization = PacketParser.Entities.Synchronization;
    using System.Threading;
    using System.Threading.Tasks;
    using EntityCache.Business;
    using PacketParser.Assistance;

    public class AghsatMGroupWebServiceRepository : WebServiceRepository<AghsatM_GroupBusiness>
    {
        /// <summary>
        /// The semaphore is static, so one slot is shared by every instance of this repository: at
        /// most one OnSync body runs at a time in the process, and later sync packets wait in
        /// WaitAsync.
        /// </summary>
        private static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);


        public AghsatMGroupWebServiceRepository(ClsCache cache)
            :base(cache.CacheRepository.AghsatMGroupRepository,cache)
        {
            try
            {
                Cache = cache;

                // These subscriptions keep this instance in each event's handler list until
                // Dispose removes them; if a line here throws, the exception is logged and only
                // the handlers attached so far stay attached.
                Cache.Context.AghsatMGroup.OnReadResponse += AghsatAshkhasInstance_OnReadResponse;
                Cache.Context.AghsatMGroup.OnSync += AghsatAshkhasInstance_OnSync;
                Cache.Context.AghsatMGroup.OnSaveRequest += AghsatM_GroupBusiness_OnSaveRequest;
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

        private async Task AghsatM_GroupBusiness_OnSaveRequest(object sender, ConnectionEventArgs<WebAghsatMGroup> e)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor(nameof(AghsatM_GroupBusiness_OnSaveRequest));
            try
            {
                // A null payload and an empty one both end the handler without sending any
                // response packet.
                if (!(e.ConnectionData?.Any() ?? false))
                    return;

                // Mapping uses this repository's ContextGuid, while the other two handlers use the
                // connection's context Guid.
                var savedItems = await AghsatMGroupMapper.Instance.MapListAsync(ContextGuid, e.ConnectionData, new List<AghsatM_GroupBusiness>()).ConfigureAwait(false);
                var responses =  new List<SaveResponse>();

                foreach (var item in savedItems)
                {
                    // Each item is saved on its own with awaitOnSemaphore: false. A failed save is
                    // recorded in that item's SaveResponse and the loop goes on; only an exception
                    // leaves the loop, and then no response is sent.
                    var saveResult = await item.SaveAsync(EnSystem.NewService,
                                                          e.Connection.cancellationToken,
                                                          awaitOnSemaphore: false).ConfigureAwait(false);

                    // Message and Shortmessage carry the same error text; SaveResultStatus is true
                    // exactly when HasError is false.
                    responses.Add(new SaveResponse()
                    {
                        Date = DateTime.Now,
                        Guid = item.Guid,
                        HostRefrenced = item.HostRefrenced,
                        Message = saveResult.GetErrorMessage(),
                        PartitionId = e.PartitionId,
                        RequestPart = e.Part,
                        RequestRefrencedId = e.PacketReferenceId,
                        Shortmessage = saveResult.GetErrorMessage(),
                        SaveResultStatus = saveResult.HasError == false,
                    });

                    ret.AddReturnedValue(saveResult);
                }

                // All per-item responses go back together in one packet at Priority.Worker; for
                // example, three mapped items give one packet with three entries.
                await Cache.SendData(WebAghsatMGroup.GenerateSaveResponse(responses), Priority.Worker).ConfigureAwait(false);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }


        private async Task AghsatAshkhasInstance_OnSync(object arg1, ConnectionEventArgs<WebAghsatMGroup> e)
        {
            using var monitor = new JaegerMonitor(nameof(AghsatAshkhasInstance_OnSync));
            var semaphoreAcquired = false;
            try
            {
                // The flag is set only after WaitAsync returns, so if the wait is cancelled the
                // finally block does not release a slot this call never took.
                await semaphoreSlim.WaitAsync(e.Connection.cancellationToken).ConfigureAwait(false);
                semaphoreAcquired = true;
                // Unlike the other handlers, an empty sync throws; the general catch logs it and
                // the finally block still frees the semaphore.
                if (!(e.ConnectionData?.Any() ?? false))
                    throw new InvalidOperationException($"{nameof(AghsatAshkhasInstance_OnSync)} sync received but data is null!");

                // The saved range is forwarded to the server when this cache's Source is
                // ENSource.Server.
                var send2Server = Cache.Source == ENSource.Server;
                var datas = await AghsatMGroupMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData).ConfigureAwait(false);

                // The semaphore is held across this await, so ranges from different sync packets
                // are saved one after another.
                var saveResult = await AghsatM_GroupBusiness.SaveRangeAsync(EnSystem.NewService,
                                                                             e.Connection.cancellationToken,
                                                                             Priority.Worker,
                                                                             datas,
                                                                             sendToServer: send2Server,
                                                                             doNotWait: false).ConfigureAwait(false);

                // IsDisposed != false is true both when the connection reports itself disposed and
                // when Connection is null. Either case, or a cancelled token, marks the result as
                // cancelled before it is reported.
                if (e?.Connection?.IsDisposed != false || e.Connection.cancellationToken.IsCancellationRequested)
                    saveResult.AddErrorTokenIsCancelled();


                // A sync-done packet with the save result is sent only when PacketManager returns
                // true for this part, total part count and packet reference.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                {
                    var r = PacketParser.Entities.Sync.GenerateSyncDone(EntityPart.AghsatMGroup, e.PartitionId, saveResult);
                    await Cache.SendData(r, Priority.Worker).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException ocex)
            {
                // Cancellation, including a cancelled semaphore wait, is dropped without logging;
                // the finally block still runs.
                return; //nothing
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
            finally
            {
                if (semaphoreAcquired)
                    semaphoreSlim.Release();
            }
        }

        private async Task AghsatAshkhasInstance_OnReadResponse(object arg1, ConnectionEventArgs<WebAghsatMGroup> e)
        {
            using var monitor = new JaegerMonitor(nameof(AghsatAshkhasInstance_OnReadResponse));
            try
            {
                if (!(e.ConnectionData?.Any() ?? false))
                    return;

                var datas = e.ConnectionData.ToList();
                var send2Server = Cache.Source == ENSource.Server;


                // The save result is discarded and nothing is sent back. This handler does not
                // take the semaphore, so it can run alongside a sync.
                var mappedValues = await AghsatMGroupMapper.Instance.MapListAsync(e.Connection.Context.Guid, datas).ConfigureAwait(false);
                await AghsatM_GroupBusiness.SaveRangeAsync(EnSystem.NewService,
                                                            e.Connection.cancellationToken,
                                                            Priority.Worker,
                                                            mappedValues,
                                                            sendToServer: send2Server,
                                                            doNotWait: false).ConfigureAwait(false);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

        public override void Dispose()
        {
            try
            {
                // A second call returns early once IsDisposed is true.
                if (IsDisposed) return;
                // Handlers are detached only while the event source still exists; base.Dispose
                // runs either way.
                if (Cache.Context.AghsatMGroup != null)
                {
                    Cache.Context.AghsatMGroup.OnSaveRequest -= AghsatM_GroupBusiness_OnSaveRequest;
                    Cache.Context.AghsatMGroup.OnReadResponse -= AghsatAshkhasInstance_OnReadResponse;
                    Cache.Context.AghsatMGroup.OnSync -= AghsatAshkhasInstance_OnSync;
                }
                base.Dispose();
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }
    }
}
