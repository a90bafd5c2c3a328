/*
 * Stores AghsatShakhsi records and deletions received over a connection, through four handlers
 * that the constructor attaches to Cache.Context.WebAghsatShakhsi and Dispose detaches. Save
 * requests are saved one at a time and answered with a packet of per-item SaveResponse entries.
 * Sync packets are saved as a range and, when InstanceOnSyncManagement.PacketManager returns true,
 * answered with a sync-done packet. Delete requests remove records by Guid and are answered with a
 * delete response on the same terms, while read responses are saved with no reply. A completed
 * sync and every read response raise the static ClientSyncDoneResponse event, and each handler
 * logs its exceptions through Serilog.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Mapping.BusinessMappers.Accounting.Aghsat;
using PacketParser.Assistance;
using PacketParser.EventArgs;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace EntityCache.WebService.Repository
{
    public class AghsatShakhsiWebServiceRepository : WebServiceRepository<AghsatShBusiness>, IDisposable
    {
        /// <summary>
        /// The event is static, so its handlers hear from every instance, and one instance's
        /// Dispose clears them for all instances.
        /// </summary>
        public static event EventHandler ClientSyncDoneResponse;

        public AghsatShakhsiWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.AghsatShRepository, cache)
        {
            try
            {
                this.Cache = cache;
                // Cache is assigned before the subscriptions because every handler reads it; any
                // failure here is logged with an empty message.
                this.Cache.Context.WebAghsatShakhsi.OnReadResponse += AghsatShakhsiInstance_OnReadResponse;
                this.Cache.Context.WebAghsatShakhsi.OnSync += AghsatShakhsiInstance_OnSync;
                this.Cache.Context.WebAghsatShakhsi.OnDeletedRequest += AghsatShakhsiInstance_OnDeletedRequest;
                this.Cache.Context.WebAghsatShakhsi.OnSaveRequest += WebAghsatShakhsi_OnSaveRequest;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task WebAghsatShakhsi_OnSaveRequest(object sender, ConnectionEventArgs<WebAghsatShakhsi> e)
        {
            var ret = new ReturnedSaveFuncInfo();

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // Comparing with `!= true` treats a null payload and an empty one alike.
                    if (e.ConnectionData?.Any() != true)
                        return;
                    // Mapping uses this repository's ContextGuid, while the sync and read handlers
                    // use the connection's context Guid.
                    List<AghsatShBusiness> list = await AghsatShMapper.Instance.MapListAsync(ContextGuid, e.ConnectionData);
                    var responses = new List<SaveResponse>();
                    foreach (var item in list)
                    {
                        // Each item is saved under EnSystem.WebService with the call's default
                        // options. A failed save is reported in its SaveResponse and the loop goes
                        // on.
                        ReturnedSaveFuncInfo retInserted = await item.SaveAsync(EnSystem.WebService, e.Connection.cancellationToken);
                        responses.Add(new SaveResponse()
                        {
                            Date = DateTime.Now,
                            Guid = item.Guid,
                            HostRefrenced = item.HostRefrenced,
                            Message = retInserted.GetErrorMessage(),
                            PartitionId = e.PartitionId,
                            RequestPart = e.Part,
                            RequestRefrencedId = e.PacketReferenceId,
                            Shortmessage = retInserted.GetErrorMessage(),
                            SaveResultStatus = !retInserted.HasError
                        });
                        ret.AddReturnedValue(retInserted);
                    }

                    // One packet carries every item's response and is sent at SendData's default
                    // priority.
                    await Cache.SendData(WebAghsatShakhsi.GenerateSaveResponse(responses));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        public override void Dispose()
        {
            try
            {

                // Makes a second Dispose a no-op, which matters because Cache is set to null
                // further down.
                if (IsDisposed) return;

                if (Cache.Context.WebAghsatShakhsi != null)
                {
                    Cache.Context.WebAghsatShakhsi.OnReadResponse -= AghsatShakhsiInstance_OnReadResponse;
                    Cache.Context.WebAghsatShakhsi.OnSync -= AghsatShakhsiInstance_OnSync;
                    Cache.Context.WebAghsatShakhsi.OnDeletedRequest -= AghsatShakhsiInstance_OnDeletedRequest;
                    Cache.Context.WebAghsatShakhsi.OnSaveRequest -= WebAghsatShakhsi_OnSaveRequest;
                }

                // Clearing the static event also removes subscribers that were added for any other
                // instance.
                ClientSyncDoneResponse = null;
                Cache = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task AghsatShakhsiInstance_OnDeletedRequest(object arg1, ConnectionEventArgs<Guid> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // This log entry is written before the null check, so the Count in its text is
                    // empty when no data arrived.
                    LogBusiness.CreateLog(Cache.ContextGuid, $"AghsatShakhsiInstance_OnDeletedRequest with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.AghsatShakhsi);
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("AghsatShakhsiInstance_OnDeletedRequest received but data is null!");
                        return;
                    }
                    // ConnectionData is known to be non-null at this point, so this is true only
                    // for an empty collection.
                    if (!e.ConnectionData?.Any() == true)
                    {
                        WebErrorLog.Instance.Warning("AghsatShakhsiInstance_OnDeletedRequest received but data is empty!");
                        return;
                    }
                    (await AghsatShBusiness.DeleteRangeAsync(Cache.ContextGuid, e.ConnectionData)).throwExceptionIfError();
                    // throwExceptionIfError on the line above turns a failed delete into an
                    // exception. The catch logs it, and no delete response is sent.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        // The delete response carries only the entity part and the partition, with
                        // no result object.
                        var packet = Sync.GenerateDeleteResponse(EntityPart.AghsatShakhsi, e.PartitionId);
                        await Cache.SendData(packet);
                        LogBusiness.CreateLog(Cache.ContextGuid, $"AghsatShakhsiInstance_OnDeletedRequest Send SyncDone ", "", LogPartEnum.AghsatShakhsi);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Aghsat Sh sync event
        /// </summary>
        private async Task AghsatShakhsiInstance_OnSync(object sender, ConnectionEventArgs<WebAghsatShakhsi> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    LogBusiness.CreateLog(Cache.ContextGuid, $"AghsatShakhsiInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.AghsatShakhsi);
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("AghsatShakhsi sync received but data is null!");
                        return;
                    }
                    if (!e.ConnectionData?.Any() == true)
                    {
                        WebErrorLog.Instance.Warning("AghsatShakhsi sync received but data is empty!");
                        return;
                    }

                    // The payload is materialised once before mapping.
                    List<WebAghsatShakhsi> connectionDtata = e.ConnectionData.ToList();
                    // The range is forwarded to the server only when the connection's Source is
                    // ENSource.Client. The MGroup repository decides this from Cache.Source
                    // instead.
                    bool sendToServer = e.Connection.Source == ENSource.Client ? true : false;
                    // throwExceptionIfError on the save below turns a failed range save into an
                    // exception, so the catch logs it and no sync-done is sent.
                    CancellationToken cancellationToken = e.Connection.cancellationToken;

                    (await AghsatShBusiness.SaveRangeAsync(
                        EnSystem.WebService,
                        cancellationToken,
                        Priority.Normal,
                        await AghsatShMapper.Instance.MapListAsync(e.Connection.Context.Guid, connectionDtata),
                        sendToServer)
                        ).throwExceptionIfError();

                    // A sync that is cancelled after its save sends no sync-done and raises no
                    // event.
                    if (cancellationToken.IsCancellationRequested)
                        return;
                    // Sync-done is sent only when PacketManager returns true for this part, total
                    // part count and packet reference; otherwise the handler ends quietly.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        // Sends EntityPart.AghsatShakhsi, the same part used by the delete
                        // response.
                        var packet = Sync.GenerateSyncDone(EntityPart.AghsatShakhsi, e.PartitionId);
                        await Cache.SendData(packet);
                        LogBusiness.CreateLog(Cache.ContextGuid, $"AghsatShakhsiInstance_OnSync Send SyncDone{e.ConnectionData?.Count} ", "", LogPartEnum.AghsatShakhsi);
                        // The event is raised only after the sync-done packet has been sent and
                        // logged.
                        ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Aghsat web serivce read response event 
        /// Response server to this part
        /// </summary>
        private async Task AghsatShakhsiInstance_OnReadResponse(object arg1, ConnectionEventArgs<WebAghsatShakhsi> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // As in the other handlers, logging happens before validation, so null and
                    // empty payloads are still recorded.
                    LogBusiness.CreateLog(Cache.ContextGuid, $"AghsatShakhsiInstance_OnReadResponse with Count {e.ConnectionData?.Count} ", "", LogPartEnum.AghsatShakhsi);
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("AghsatShakhsi received but data is null!");
                        return;
                    }
                    if (!e.ConnectionData?.Any() == true)
                    {
                        WebErrorLog.Instance.Warning("AghsatShakhsi received but data is empty!");
                        return;
                    }

                    List<WebAghsatShakhsi> connectionDtata = e.ConnectionData.ToList();
                    // Same rule as the sync handler: the range is forwarded to the server only for
                    // a client connection.
                    bool sendToServer = e.Connection.Source == ENSource.Client ? true : false;
                    CancellationToken cancellationToken = e.Connection.cancellationToken;

                    // Unlike sync, the save result is not checked, so ClientSyncDoneResponse is
                    // raised even when the save fails; Priority.Normal is used here instead of
                    // SyncQueue.
                    await AghsatShBusiness.SaveRangeAsync(
                        EnSystem.WebService,
                        cancellationToken,
                        Priority.Normal,
                        await AghsatShMapper.Instance.MapListAsync(e.Connection.Context.Guid, connectionDtata),
                        sendToServer);

                    // Unlike the sync handler, this raises the event without first checking the
                    // cancellation token.
                    ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
    }
}
