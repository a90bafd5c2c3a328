/*
 * Connects a cache's web-connection events for introduction-method records to the local business
 * layer. The constructor stores the cache and subscribes handlers for read responses, sync, sync
 * reset, save responses and save requests. Dispose detaches the read, sync, reset and
 * save-response handlers before the base class disposes. Incoming records are mapped to
 * IntroductionMethodBusiness objects with IntroductionMethodMapper and saved through
 * SaveRangeAsync, and replies are sent with Cache.SendData. Each handler catches exceptions and
 * logs them through Serilog rather than letting them reach the event source.
 */
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Mapping.Global;
using Newtonsoft.Json;
using Ninject;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace EntityCache.WebService.Repository
{
    public class IntroductionMethodWebServiceRepository : WebServiceRepository<IntroductionMethodBusiness>, IDisposable
    {
        /// <summary>
        /// Exposes the cache's context Guid, which the save-request handler passes to the mapper.
        /// </summary>
        public string ContextGuid => Cache.ContextGuid;
        /// <summary>
        /// Each mapped record is saved in its own SaveRangeAsync call, so each gets its own
        /// SaveResponse carrying that call's error message and status. For example, with three
        /// records where the second save reports an error, three responses are sent and only the
        /// second has SaveResultStatus false.
        /// </summary>
        private async Task WebIntroductionMethod_OnSaveRequest(object sender, ConnectionEventArgs<WebIntroductionMethod> e)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // Null or empty data returns without sending any reply.
                if (e.ConnectionData?.Any() != true)
                    return;
                // Maps with the cache's context Guid, whereas the sync and read handlers use the
                // connection context's Guid.
                var x = await IntroductionMethodMapper.Instance.MapListAsync(ContextGuid, e.ConnectionData, new List<IntroductionMethodBusiness>());

                List<SaveResponse> responses = new List<SaveResponse>();
                foreach (var item in x)
                {
                    var o = await IntroductionMethodBusiness.SaveRangeAsync(EnSystem.WebEntityCache, e.Connection.cancellationToken, new[] { item });
                    responses.Add(new SaveResponse()
                    {
                        Date = DateTime.Now,
                        Guid = item.Guid,
                        HostRefrenced = item.HostRefrenced,
                        Message = o.GetErrorMessage(),
                        PartitionId = e.PartitionId,
                        RequestPart = e.Part,
                        RequestRefrencedId = e.PacketReferenceId,
                        Shortmessage = o.GetErrorMessage(),
                        SaveResultStatus = !o.HasError
                    });
                    ret.AddReturnedValue(o);

                }
                // All responses go out together in one packet after the loop, so if anything
                // throws earlier, nothing is sent and the catch only logs.
                await Cache.SendData(WebIntroductionMethod.GenerateSaveResponse(responses));


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// The base class receives the cache repository's IntroductionMethod store along with the
        /// cache.
        /// </summary>
        public IntroductionMethodWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IntroductionMethod, cache)
        {
            try
            {
                // The cache is stored before subscribing because every handler reads Cache.
                Cache = cache;
                //Entity Can Connect
                Cache.Context.WebIntroductionMethod.OnReadResponse += DescInstance_OnReadResponse;
                //Entity Can Sync
                Cache.Context.WebIntroductionMethod.OnSync += DescInstance_OnSync;
                //Entity Can Reset
                cache.Context.Sync.OnSyncReset += SyncInstance_OnSyncReset;

                //Entity Can Save
                Cache.Context.WebIntroductionMethod.OnSaveResponse += DescInstance_OnSaveResponse;
                Cache.Context.WebIntroductionMethod.OnSaveRequest += WebIntroductionMethod_OnSaveRequest;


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
                // A repeated call returns here, so the handlers are not detached a second time.
                if (IsDisposed)
                    return;
                Cache.Context.WebIntroductionMethod.OnReadResponse -= DescInstance_OnReadResponse;
                //Entity Can Sync
                Cache.Context.WebIntroductionMethod.OnSync -= DescInstance_OnSync;
                //Entity Can Reset
                Cache.Context.Sync.OnSyncReset -= SyncInstance_OnSyncReset;

                //Entity Can Save
                Cache.Context.WebIntroductionMethod.OnSaveResponse -= DescInstance_OnSaveResponse;

                // Runs only after the handlers are detached. An exception earlier in the block
                // skips it and is only logged.
                base.Dispose();
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }
        #region Event Handlers
        /// <summary>
        /// Reacts only to resets for IntroductionMethod. It loads all local records, keeps those
        /// whose Guid appears in the reset list, saves them again, then reports the reset as done.
        /// For example, with local A, B and C and a reset list of B, C and D, only B and C are
        /// saved; D is ignored because it is not local.
        /// </summary>
        private async Task SyncInstance_OnSyncReset(object arg1, SyncResetEventArgs e)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (e.EntityPart == EntityPart.IntroductionMethod)
                {
                    var allLocalData = await CacheRepository.GetAllAsync(e.Connection.cancellationToken);
                    // A HashSet makes each Guid lookup in the filter below constant time.
                    var keepIds      = new HashSet<Guid>(e.SyncResetItems.Select(x => x.Guid));

                    allLocalData = allLocalData
                                   .Where(x => keepIds.Contains(x.Guid))
                                   .ToList();

                    _ = Cache.Source;
                    var result = await IntroductionMethodBusiness.SaveRangeAsync(EnSystem.WebEntityCache, e.Connection.cancellationToken, allLocalData);
                    // A failed save throws here and is caught and logged below, so no reset-done
                    // packet is sent.
                    result.throwExceptionIfError();

                    // A cancelled connection gets no reset-done packet.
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

        /// <summary>
        /// Saves one part of a sync. A completion packet is considered only when the save had no
        /// error and the connection was not cancelled.
        /// </summary>
        private async Task DescInstance_OnSync(object sender, ConnectionEventArgs<WebIntroductionMethod> e)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // Null event args or empty data only log a warning and skip the save.
                if (e?.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("IntroductionMethod sync received but data is null!", "");
                    return;
                }

                List<WebIntroductionMethod> te = e.ConnectionData.ToList();
                var item = await IntroductionMethodMapper.Instance.MapListAsync(e.Connection.Context.Guid, te);

                var xc = await IntroductionMethodBusiness.SaveRangeAsync(EnSystem.WebEntityCache, e.Connection.cancellationToken, item);
                if (!e.Connection.cancellationToken.IsCancellationRequested && !xc.HasError)
                {
                    // The done packet is generated only when
                    // InstanceOnSyncManagement.PacketManager returns true for this part, the total
                    // part count and the packet reference id.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        var pak = Sync.GenerateSyncDone(EntityPart.IntroductionMethod, e.PartitionId);
                        if (pak == null) throw new NullReferenceException("pack");
                        // The packet is dropped without notice when this repository or the cache
                        // is disposed, or when the cache's buffer is disabled.
                        if (IsDisposed == false && Cache?.IsDisposed == false && Cache.BufferEnable)
                            await Cache.SendData(pak);
                    }


                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Maps and saves incoming records like the sync handler, but ignores the save result and
        /// sends no packet.
        /// </summary>
        private async Task DescInstance_OnReadResponse(object sender, ConnectionEventArgs<WebIntroductionMethod> e)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (e?.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("IntroductionMethod sync received but data is null!", "");
                    return;
                }

                List<WebIntroductionMethod> te = e.ConnectionData.ToList();
                _ = Cache.Source;
                var item = await IntroductionMethodMapper.Instance.MapListAsync(e.Connection.Context.Guid, te);

                await IntroductionMethodBusiness.SaveRangeAsync(EnSystem.WebEntityCache, e.Connection.cancellationToken, item);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }
        /// <summary>
        /// For each non-null save response, looks up the local entity by the cache's context Guid
        /// and the response Guid and hands it the response. Responses whose Guid has no local
        /// entity are skipped.
        /// </summary>
        private async Task DescInstance_OnSaveResponse(object arg1, SaveResponseEventArgs e)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (e?.SaveResponses?.Count > 0)
                {
                    foreach (var resopnse in e.SaveResponses)
                    {
                        if (resopnse != null)
                        {
                            var te = await IntroductionMethodBusiness.GetAsync(Cache.ContextGuid, resopnse.Guid);
                            if (te != null)
                                await te.SetSaveResultAsync(resopnse, e.Connection.cancellationToken);
                        }
                    }
                }
            }

            catch (OperationCanceledException)
            {
                // Cancellation ends processing quietly without logging, and any remaining
                // responses are not applied.
                return;
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }
        #endregion
    }
}
