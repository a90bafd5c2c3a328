/*
 * Receives IntroductionMethod packets from the web connection, maps them into
 * IntroductionMethodBusiness objects, saves them, and sends replies back through Cache.SendData.
 * The constructor subscribes five handlers: four on Context.WebIntroductionMethod and one on the
 * shared Context.Sync reset event. Dispose removes the same five. Save requests are saved one by
 * one and answered with a single batch of save responses. Sync parts and sync resets are saved as
 * ranges and acknowledged with done packets. Each handler catches and logs its own exceptions, so
 * a failure is never raised back to the event source.
 */
using EntityCache.Business.Global;
using EntityCache.Core;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.References;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Assistance = PacketParser.Assistance;
using Entities = PacketParser.Entities;

namespace EntityCache.WebService.Repository
{
    /// <summary>
    /// Data flows in only through the event handlers below, which are wired to the cache context
    /// for this instance's lifetime.
    /// </summary>
    public class IntroductionMethodWebServiceRepository : WebServiceRepository<IntroductionMethodBusiness>, IDisposable
    {
        #region constructor
        public IntroductionMethodWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IntroductionMethod, cache)
        {
            try
            {
                Cache = cache;
                // Every subscription here must have a matching removal in Dispose; otherwise the
                // context keeps this instance alive and keeps calling its handlers after disposal.
                Cache.Context.WebIntroductionMethod.OnReadResponse += DescInstance_OnReadResponse;
                Cache.Context.WebIntroductionMethod.OnSync += DescInstance_OnSync;
                cache.Context.Sync.OnSyncReset += SyncInstance_OnSyncReset;
                Cache.Context.WebIntroductionMethod.OnSaveResponse += DescInstance_OnSaveResponse;
                Cache.Context.WebIntroductionMethod.OnSaveRequest += WebIntroductionMethod_OnSaveRequest;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public string ContextGuid
        {
            get
            {
                return Cache.ContextGuid;
            }
        }
        #endregion
        //=================================================================
        async Task WebIntroductionMethod_OnSaveRequest(object sender, ConnectionEventArgs<WebIntroductionMethod> e)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var jaeger = new Entities.JaegerMonitor();
            try
            {
                // A null or empty payload returns early, and no save response is sent for that
                // request.
                if (!(e.ConnectionData?.Any() ?? false))
                    return;

                // This handler maps with the cache's ContextGuid, while the sync and read handlers
                // use the connection's context Guid.
                var entityList = await Mapping.Global.IntroductionMethodMapper.Instance.MapListAsync(ContextGuid, e.ConnectionData, new List<IntroductionMethodBusiness>());
                var responses = new List<SaveResponse>();
                foreach (var item in entityList)
                {
                    // Items are saved one at a time so that each one gets its own result and its
                    // own response entry.
                    var retValue = await item.SaveAsync(EnSystem.WebService, false, e.Connection.cancellationToken);
                    // Message and Shortmessage both carry the save messages; SaveResultStatus is
                    // true when the save reported no error.
                    responses.Add(new SaveResponse()
                    {
                        Date = DateTime.Now,
                        Guid = item.Guid,
                        HostRefrenced = item.HostRefrenced,
                        Message = retValue.Messages,
                        PartitionId = e.PartitionId,
                        RequestPart = e.Part,
                        RequestRefrencedId = e.PacketReferenceId,
                        Shortmessage = retValue.Messages,
                        SaveResultStatus = !retValue.HasError,
                    });
                    ret.AddReturnedValue(retValue);
                }
                // A single packet answers all items, and it is sent only after the loop finishes.
                // An exception part way through reaches the catch, so no response is sent for any
                // item.
                await Cache.SendData(Entities.WebIntroductionMethod.GenerateSaveResponse(responses));

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        //=================================================================
        public override void Dispose()
        {
            try
            {
                // This guard stops a second Dispose from removing the handlers again and from
                // calling base.Dispose twice.
                if (IsDisposed)
                    return;


                Cache.Context.WebIntroductionMethod.OnReadResponse -= DescInstance_OnReadResponse;
                Cache.Context.WebIntroductionMethod.OnSync -= DescInstance_OnSync;
                Cache.Context.Sync.OnSyncReset -= SyncInstance_OnSyncReset;
                Cache.Context.WebIntroductionMethod.OnSaveResponse -= DescInstance_OnSaveResponse;
                Cache.Context.WebIntroductionMethod.OnSaveRequest -= WebIntroductionMethod_OnSaveRequest;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        //=================================================================
        private async Task SyncInstance_OnSyncReset(object arg1, SyncResetEventArgs e)
        {
            using var jaeger = new Entities.JaegerMonitor();
            try
            {
                // The reset event comes from the shared Sync context, so this handler ignores
                // resets for any other entity part.
                if (e.EntityPart == EntityPart.IntroductionMethod)
                {
                    // A HashSet keeps each lookup constant time. For example, reset items A and B
                    // against cached A, B and C give localizeGuids A and B, which are saved again.
                    var keepIds = new HashSet<Guid>(e.SyncResetItems.Select(x => x.Guid));
                    var localizeGuids = ((await CacheRepository.GetAllAsync())).Where(x => keepIds.Contains(x.Guid)).ToList();
                    (await IntroductionMethodBusiness.SaveRangeAsync(EnSystem.WebService, e.Connection.cancellationToken, localizeGuids)).throwExceptionIfError();
                    // Cancellation is checked after the save, so a cancelled connection is not
                    // told the reset is done.
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return;
                    await Cache.SendData(Entities.Sync.GenerateSyncResetDone(e.EntityPart));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        //=================================================================
        private async Task DescInstance_OnSync(object sender, ConnectionEventArgs<WebIntroductionMethod> e)
        {
            using var jaeger = new Entities.JaegerMonitor();
            try
            {
                // A null event args object is handled as well as null or empty data.
                if (!(e?.ConnectionData?.Any() ?? false))
                {
                    Entities.WebErrorLog.Instance.Warning("IntroductionMethod sync received but data is null!");
                    return;
                }

                var entityList = await Mapping.Global.IntroductionMethodMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList());

                var retValue = await IntroductionMethodBusiness.SaveRangeAsync(EnSystem.WebService, e.Connection.cancellationToken, entityList);

                // Cancellation is checked before the error check, so a save that was cancelled
                // returns quietly instead of being logged as a failure.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;

                // On error, control jumps to the catch, which skips both the packet bookkeeping
                // and the sync-done reply for this part.
                retValue.throwExceptionIfError();

                // PacketManager is given this part's number, the total part count and the
                // reference id. The sync-done packet is built only when it returns true.
                if (Assistance.InstanceOnSyncManagement.PacketManager
                    (e.Part, e.TotalParts, e.PacketReferenceId, true))
                {
                    var pack = Entities.Sync.GenerateSyncDone(EntityPart.IntroductionMethod, e.PartitionId);
                    if (pack == null)
                        throw new NullReferenceException(nameof(pack));

                    // A null Cache counts as disposed through "?? true". The packet is sent only
                    // while both objects are live and buffering is enabled.
                    if (!IsDisposed && !(Cache?.IsDisposed ?? true) && Cache.BufferEnable)
                        await Cache.SendData(pack);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        //=================================================================
        private async Task DescInstance_OnReadResponse(object sender, ConnectionEventArgs<WebIntroductionMethod> e)
        {
            using var jaeger = new Entities.JaegerMonitor();
            try
            {
                // The warning text says "sync", but this guard belongs to read responses.
                if (!(e?.ConnectionData?.Any() ?? false))
                {
                    Entities.WebErrorLog.Instance.Warning("IntroductionMethod sync received but data is null!");
                    return;
                }

                var Data = e.ConnectionData.ToList();
                var entityList = await Mapping.Global.IntroductionMethodMapper.Instance.MapListAsync(e.Connection.Context.Guid, Data);
                // Read responses are only stored locally; nothing is sent back, and the save
                // result is not inspected.
                await IntroductionMethodBusiness.SaveRangeAsync(EnSystem.WebService, e.Connection.cancellationToken, entityList);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        //=================================================================
        private async Task DescInstance_OnSaveResponse(object arg1, SaveResponseEventArgs e)
        {
            using var jaeger = new Entities.JaegerMonitor();
            try
            {
                // A null or empty response list is skipped, and so is each null entry inside it.
                if (e?.SaveResponses?.Count > 0)
                    foreach (var resopnse in e.SaveResponses)
                        if (resopnse != null)
                        {
                            // Each response is matched by Guid within the cache's context. A
                            // response whose entity is not found is dropped silently.
                            var resultEntity = await IntroductionMethodBusiness.GetAsync(Cache.ContextGuid, resopnse.Guid);
                            if (resultEntity != null)
                                await resultEntity.SetSaveResultAsync(resopnse, e.Connection.cancellationToken);
                        }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
