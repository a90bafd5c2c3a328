/*
 * Moves AghsatMGroup data between the cache context's packet events and the local business store.
 * The constructor subscribes three handlers to the context's AghsatMGroup events, and Dispose
 * removes them. Each handler ignores a null or empty payload and maps the WebAghsatMGroup entries
 * to AghsatM_GroupBusiness objects. Save requests are then saved one at a time and answered with
 * one save response. Sync packets are saved as a range and may be followed by a sync-done notice.
 * Read responses are saved as a range with no reply. Exceptions are logged, not rethrown.
 */
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Constants;
using EntityCache.Mapping;
using EntityCache.Mapping.BusinessMappers.Accounting.Aghsat;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;

namespace EntityCache.WebService.Repository
{
    public class AghsatMGroupWebServiceRepository : WebServiceRepository<AghsatM_GroupBusiness>, IDisposable
    {

        /// <summary>
        /// The three subscriptions tie this repository's lifetime to the context's event source
        /// until Dispose removes them. Any exception is only logged, so the object is still built
        /// if a subscription fails.
        /// </summary>
        public AghsatMGroupWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.AghsatMGroupRepository, cache)
        {
            try
            {
                Cache = cache;
                Cache.Context.AghsatMGroup.OnReadResponse += AghsatAshkhasInstance_OnReadResponse;
                Cache.Context.AghsatMGroup.OnSync += AghsatAshkhasInstance_OnSync;
                Cache.Context.AghsatMGroup.OnSaveRequest += AghsatM_GroupBusiness_OnSaveRequest;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private async System.Threading.Tasks.Task AghsatM_GroupBusiness_OnSaveRequest(object sender, PacketParser.EventArgs.ConnectionEventArgs<PacketParser.Entities.WebAghsatMGroup> e)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    // "!= true" returns both when ConnectionData is null and when it is empty.
                    if (e.ConnectionData?.Any() != true) return;

                    // The mapping uses the repository's ContextGuid, while the two other handlers
                    // use the guid of the connection's context.
                    var ashkhas = await AghsatMGroupMapper.Instance.MapListAsync(ContextGuid, e.ConnectionData, new System.Collections.Generic.List<AghsatM_GroupBusiness>());


                    System.Collections.Generic.List<SaveResponse> responses = new System.Collections.Generic.List<SaveResponse>();

                    // Items are saved one after another, each awaited in turn. A failed item does
                    // not stop the loop; its status is carried as SaveResultStatus = false.
                    foreach (var item in ashkhas)
                    {
                        var res = await item.SaveAsync(PacketParser.Entities.EnSystem.LocalUser, e.Connection.cancellationToken, PacketParser.Entities.Priority.Current);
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
                        // Each item's result is also gathered into ret alongside the per-item
                        // response.
                        ret.AddReturnedValue(res);
                    }
                    // One combined response listing every item's outcome is sent after the loop,
                    // even when some saves failed.
                    await Cache.SendData(WebAghsatMGroup.GenerateSaveResponse(responses), PacketParser.Entities.Priority.Near);
                }
                catch (Exception exp)
                {
                    Log.Error(exp, "");
                }
            }
        }

        private async System.Threading.Tasks.Task AghsatAshkhasInstance_OnSync(object arg1, PacketParser.EventArgs.ConnectionEventArgs<PacketParser.Entities.WebAghsatMGroup> e)
        {
            using (PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    if (e.ConnectionData?.Any() != true) return;
                    var connData = e.ConnectionData;
                    // Whether the range save also goes to the server depends on whether this cache
                    // runs as the Server source.
                    bool send2Server = Cache.Source == ENSource.Server;
                    var ashkhas = await AghsatMGroupMapper.Instance.MapListAsync(e.Connection.Context.Guid, connData, new System.Collections.Generic.List<AghsatM_GroupBusiness>());

                    var ret = await AghsatM_GroupBusiness.SaveRangeAsync(
                        PacketParser.Entities.EnSystem.LocalUser, e.Connection.cancellationToken,
                        PacketParser.Entities.Priority.Near,
                        ashkhas,
                        send2Server);
                    // This returns quietly if the connection is null, disposed or cancelled. An
                    // error from the save is then neither thrown nor logged, and no sync-done is
                    // sent.
                    if (e?.Connection?.IsDisposed != false || e.Connection.cancellationToken.IsCancellationRequested)
                        return;

                    // A failed save throws into the catch below, which logs it and skips the
                    // sync-done notice.
                    ret.throwExceptionIfError();
                    // The sync-done notice for this partition is sent only when PacketManager
                    // returns true for this part, total part count and reference id.
                    if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                    {
                        var syncDone = PacketParser.Entities.Sync.GenerateSyncDone(PacketParser.Entities.EntityPart.WebAghsatM_GROUP, e.PartitionId);
                        await Cache.SendData(syncDone, PacketParser.Entities.Priority.Near);
                    }
                }
                catch (Exception exp)
                {
                    Log.Error(exp, "");
                }
            }
        }

        private async System.Threading.Tasks.Task AghsatAshkhasInstance_OnReadResponse(object arg1, PacketParser.EventArgs.ConnectionEventArgs<PacketParser.Entities.WebAghsatMGroup> e)
        {
            using (PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    if (e.ConnectionData?.Any() != true) return;
                    // The payload is turned into a list before mapping. Unlike the sync handler,
                    // this path sends no reply and does not check the save result.
                    var connData = e.ConnectionData.ToList();
                    bool send2Server = Cache.Source == ENSource.Server;
                    var ashkhas = await AghsatMGroupMapper.Instance.MapListAsync(e.Connection.Context.Guid, connData, new System.Collections.Generic.List<AghsatM_GroupBusiness>());

                    var ret = await AghsatM_GroupBusiness.SaveRangeAsync(
                        PacketParser.Entities.EnSystem.LocalUser, e.Connection.cancellationToken,
                        PacketParser.Entities.Priority.Near,
                        ashkhas,
                        send2Server);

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
                // The IsDisposed guard turns a second call into a no-op.
                if (IsDisposed) return;
                // Unsubscribing uses the same handler references the constructor added, so every
                // handler is detached before the base class is disposed.
                if (Cache.Context.AghsatMGroup != null)
                {
                    Cache.Context.AghsatMGroup.OnSaveRequest -= AghsatM_GroupBusiness_OnSaveRequest;
                    Cache.Context.AghsatMGroup.OnReadResponse -= AghsatAshkhasInstance_OnReadResponse;
                    Cache.Context.AghsatMGroup.OnSync -= AghsatAshkhasInstance_OnSync;
                }
                base.Dispose();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }
    }
}
