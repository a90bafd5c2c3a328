/*
 * Keeps locally cached desc records in step with a web service connection by handling four events:
 * read replies, sync batches, sync resets and save replies. The constructor subscribes the
 * handlers on the cache's context and Dispose detaches them before calling base.Dispose. Read and
 * sync batches are mapped from WebDesc to DescBusiness through DescMapper and stored with
 * DescBusiness.SaveRangeAsync. A sync batch that completes its packet set is answered with a
 * sync-done packet, and a Desc reset saves the kept records and answers with reset-done. Each save
 * reply is handed to the matching cached record, and every handler logs exceptions instead of
 * rethrowing them.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Assistance;
using PacketParser.EventArgs;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    public class DescWebServiceRepository : WebServiceRepository<DescBusiness>, IDisposable
    {
        /// <summary>
        /// The base class gets the desc cache repository; if one subscription throws, the error is
        /// only logged and the handlers attached before it stay attached.
        /// </summary>
        public DescWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IDesc, cache)
        {
            try
            {
                Cache = cache;
                Cache.Context.WebDesc.OnReadResponse += DescInstance_OnReadResponse;
                Cache.Context.WebDesc.OnSync += DescInstance_OnSync;
                cache.Context.Sync.OnSyncReset += SyncInstance_OnSyncReset;
                Cache.Context.WebDesc.OnSaveResponse += DescInstance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public override void Dispose()
        {
            try
            {

                if (IsDisposed)
                    return;
                // Each handler attached in the constructor is detached here before base.Dispose,
                // so later events do not reach a disposed repository.
                Cache.Context.WebDesc.OnReadResponse -= DescInstance_OnReadResponse;
                Cache.Context.WebDesc.OnSync -= DescInstance_OnSync;
                Cache.Context.Sync.OnSyncReset -= SyncInstance_OnSyncReset;
                Cache.Context.WebDesc.OnSaveResponse -= DescInstance_OnSaveResponse;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SyncInstance_OnSyncReset(object arg1, PacketParser.EventArgs.SyncResetEventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // The reset event is raised on the shared Sync object for any entity part, so only
                // Desc resets are handled here.
                if (e.EntityPart == EntityPart.Desc)
                {
                    var cc = await CacheRepository.GetAllAsync();
                    // The reset list decides which cached records are saved; for example, with A,
                    // B and C cached and a reset listing A and C, only A and C go to
                    // SaveRangeAsync.
                    var keepIds = new HashSet<Guid>(e.SyncResetItems.Select(x => x.Guid));
                    cc = cc.Where(x => keepIds.Contains(x.Guid)).ToList();
                    // Records are passed on to the server only when the cache's source is the web
                    // service.
                    var sendTo2Server = Cache.Source == ENSource.WebService;
                    var saveResult = await DescBusiness.SaveRangeAsync(EnSystem.WebService, cc, sendTo2Server, Priority.Medium, true, 10, "", e.Connection.cancellationToken);
                    // A failed save throws here and is logged by the catch below, so no reset-done
                    // packet is sent.
                    saveResult.throwExceptionIfError();
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return;
                    await Cache.SendData(Sync.GenerateSyncResetDone(e.EntityPart), Priority._2);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        private async Task DescInstance_OnSync(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebDesc> e)
        {
            using var monitor = new JaegerMonitor();
            // The line value is a step marker written into the error log, so a logged exception
            // shows the last step reached; its values are labels, not an ordering.
            var line = 0;
            try
            {
                line = 1;
                LogBusiness.CreateLog(Cache.ContextGuid, $"DescInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "",LogPartEnum.Desc);
                line = 2;
                // Null and empty batches get different warnings, and in both cases no sync-done
                // packet is sent for that part.
                if (e.ConnectionData == null)
                {
                    line = 3;
                    WebErrorLog.Instance.Warning("desc sync received but data is null!");
                    return;
                }
                line = 4;
                if (e.ConnectionData == null || !e.ConnectionData.Any())
                {
                    WebErrorLog.Instance.Warning("desc sync received but data is empty!");
                    return;
                }
                line = 5;
                line = 6;
                var dataCollection = e.ConnectionData.ToList();
                line = 7;
                var orders = await DescMapper.Instance.MapListAsync(e.Connection.Context.Guid, dataCollection, null,"");
                // Sync batches are saved with sendToServer false, unlike read replies, which take
                // it from Cache.Source.
                var saveResult = await DescBusiness.SaveRangeAsync(EnSystem.WebService, orders, false, Priority.Medium, true, 10, "", e.Connection.cancellationToken);
                line = 80;
                // Cancellation is checked before the save result, so a cancelled connection
                // returns quietly instead of logging a save error.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;
                line = 81;
                saveResult.throwExceptionIfError();
                line = 10;
                // PacketManager uses the part number, total part count and packet reference id to
                // report whether this batch finishes its set; sync-done is sent only when it
                // returns true.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    line = 11;
                    var pack = Sync.GenerateSyncDone(EntityPart.Desc, e.PartitionId);
                    line = 120;
                    // A null packet is turned into an exception so the log records marker 120
                    // rather than failing inside SendData.
                    if (pack == null)
                        throw new NullReferenceException("pack");
                    line = 121;
                    // The reply is dropped when this repository or Cache is disposed, when buffering
                    // is off, or when Cache is null, because the comparison is then true.
                    if (IsDisposed || Cache?.IsDisposed != false || !Cache.BufferEnable)
                        return;
                    line = 122;
                    await Cache.SendData(pack, Priority._2);
                    line = 13;
                    LogBusiness.CreateLog(Cache.ContextGuid, $"DescInstance_OnSync Send SyncDone Part:{e.Part} TotalPart:{e.TotalParts}  ", "",LogPartEnum.Desc);
                }
                line = 15;
            }
            catch (Exception ex)
            {

                // The log includes the step marker and the disposal state, which tells failures
                // during shutdown apart from those while running.
                Log.Error(ex, $"#Line_{line}\r\n" +
                                             $"#IsDisposed_{IsDisposed}");
            }
        }

        private async Task DescInstance_OnReadResponse(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebDesc> e)
        {
             using var monitor = new JaegerMonitor();
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"DescInstance_OnReadResponse with Count {e.ConnectionData?.Count} ", "", LogPartEnum.Desc);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("Customer Title received but data is null!");
                    return;
                }
                if (e.ConnectionData == null || !e.ConnectionData.Any())
                {
                    WebErrorLog.Instance.Warning("Customer Title received but data is empty!");
                    return;
                }
                var dataCollection = e.ConnectionData.ToList();
                // As in the reset handler, records go on to the server only when the cache's
                // source is the web service.
                var send2Server = Cache.Source == ENSource.WebService;
                var users = await DescMapper.Instance.MapListAsync(e.Connection.Context.Guid, dataCollection, null,"");
                await DescBusiness.SaveRangeAsync(EnSystem.WebService, users, send2Server, Priority.Medium, true, 10, "", e.Connection.cancellationToken);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }


        private async Task DescInstance_OnSaveResponse(object arg1, SaveResponseEventArgs e)
        {
            using var monitor = new JaegerMonitor();
             var line = 0;
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"DescInstance_OnSaveResponse with Count {e.SaveResponses?.Count} ", "",LogPartEnum.Desc);
                line = 1;
                // A null argument or a null response list counts as zero, so the loop runs only
                // when there are responses.
                if ((e?.SaveResponses?.Count ?? 0) > 0)
                {
                    foreach (var resopnse in e.SaveResponses)
                    {
                        line = 2;
                        if (resopnse != null)
                        {
                            line = 3;
                            // The lookup gets a new default CancellationToken, which is never
                            // cancelled, so this read does not stop with the connection.
                            var save = await (DescBusiness.GetAsync(Cache.ContextGuid,
                                resopnse.Guid, new CancellationToken(), ""));
                            line = 4;
                            // Responses whose record is no longer in the cache are skipped.
                            if (save != null)
                            {
                                line = 5;
                                // A cancelled connection token can end this call with
                                // OperationCanceledException, which the first catch ignores
                                // without logging.
                                await save.SetSaveResultAsync(resopnse, e.Connection.cancellationToken, 10);
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                
            }
            catch (Exception exception)
            {
                Log.Error(exception, $"Line:{line}");
            }
        }
    }
}
