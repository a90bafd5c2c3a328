/*
 * Persists the sanad status reports and visitor areas that arrive over the entity-sync events of a
 * cache's connection context, and reports save results back. Each incoming item is
 * GZip-decompressed, parsed from JSON, mapped to a business object for the connection's context
 * and saved under the accounting system. A save request gets one high-priority save response per
 * item. A sync batch sends a sync-done packet once the part manager accepts its final part.
 * Incoming save responses are routed back to the stored entity with the same Guid. Handlers are
 * attached in the constructor and detached in Dispose, and they log exceptions instead of letting
 * them reach the event source.
 */
using EntityCache.Business;
using EntityCache.Business.Report;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Compression;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    /// <summary>
    /// Holds event subscriptions on the given cache's context, so it must be disposed to stop
    /// reacting to that context's traffic.
    /// </summary>
    public class SyncEntityWebServiceRepository : IDisposable
    {
        /// <summary>
        /// Supplies the context whose events are handled, and is used for sending sync-done packets
        /// and looking up entities for save responses; set to null by Dispose.
        /// </summary>
        public ClsCache Cache { get; private set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Subscribes five handlers in order; if one subscription throws, the later ones are not
        /// attached and the error is only logged.
        /// </summary>
        public SyncEntityWebServiceRepository(ClsCache cache)
        {
            try
            {
                Cache = cache;
                this.Cache.Context.WebEntitySync.OnReadResponse += DescInstance_OnReadResponse;
                this.Cache.Context.WebEntitySync.OnSaveRequest += WebEntitySync_OnSaveRequest;
                this.Cache.Context.WebEntitySync.OnSync += Instance_OnSync;
                cache.Context.Sync.OnSyncReset += SyncInstance_OnSyncReset;
                this.Cache.Context.WebEntitySync.OnSaveResponse += DescInstance_OnSaveResponse;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Saves the batch with SaveAsync, then answers every incoming item with a SaveResponse
        /// that carries the batch's overall outcome. For example, three items where one save fails
        /// yield three responses, each with SaveResultStatus false and the same error message.
        /// </summary>
        private async Task WebEntitySync_OnSaveRequest(object sender, ConnectionEventArgs<WebEntitySync> e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var saveResult = await SaveAsync(e);

                    // Cancellation after the save means no response is sent, although the items
                    // may already be stored.
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return;

                    var packs = WebEntitySync.GenerateSaveResponse
                    (
                        e.ConnectionData.Select(p => new SaveResponse
                        {
                            Date = DateTime.Now,
                            Guid = p.Guid,
                            SaveResultStatus = !saveResult.HasError,
                            Shortmessage = saveResult.ErrorMessage,
                            Message = saveResult.ErrorMessage,
                            EntityPart = p.Part
                        })
                    );

                    // Sends through the cache found by the connection's ContextGuid rather than
                    // through this repository's Cache.
                    ClsCache.GetCache(e.Connection.ContextGuid).SendData(packs, Priority.High);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Must remove exactly the handlers the constructor added, so any new subscription there
        /// needs a matching removal here.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                this.Cache.Context.WebEntitySync.OnReadResponse -= DescInstance_OnReadResponse;
                this.Cache.Context.WebEntitySync.OnSaveRequest -= WebEntitySync_OnSaveRequest;
                this.Cache.Context.WebEntitySync.OnSync -= Instance_OnSync;
                this.Cache.Context.Sync.OnSyncReset -= SyncInstance_OnSyncReset;
                this.Cache.Context.WebEntitySync.OnSaveResponse -= DescInstance_OnSaveResponse;
                // Cleared after unsubscribing; later handler code guards against a null Cache
                // before sending.
                this.Cache = null;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Attached to the sync reset event but takes no action.
        /// </summary>
        private async Task SyncInstance_OnSyncReset(object arg1, SyncResetEventArgs e)
        {

        }

        /// <summary>
        /// Stricter than SaveAsync: each item must carry the delivered server status and a known
        /// type, otherwise an exception aborts the rest of the batch and no sync-done packet is
        /// sent. The error is logged at the end of the method.
        /// </summary>
        private async Task Instance_OnSync(object sender, ConnectionEventArgs<WebEntitySync> e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Null or empty data only logs a warning; no sync-done packet is produced for
                    // it.
                    if (e?.ConnectionData?.Any() != true)
                    {
                        WebErrorLog.Instance.Warning("WebEntitySync received but data is null!");
                        return;
                    }

                    var itemsList = e.ConnectionData.ToList();
                    var saveResult = new ReturnedSaveFuncInfo();

                    foreach (var item in itemsList)
                    {

                        // Stops processing further items, and the check after the loop then
                        // returns before any sync-done packet is sent.
                        if (e.Connection.cancellationToken.IsCancellationRequested)
                            break;

                        // Payloads travel compressed; they are decompressed before the type
                        // decides which JSON model to parse.
                        var serializedData = await GZip.Decompress(item.SerializedData);

                        switch (item.Type)
                        {
                            case PacketType.SanadStatusReport:

                                var webSanadStatusReport = PacketParser.Json.FromJson<WebSanadStatusReport>(serializedData);
                                var acc = await SanadStatusReportMapper.Instance.MapAsync
                                (
                                    e.Connection.ContextGuid,
                                    webSanadStatusReport,
                                    new SanadStatusReportBusiness(e.Connection.ContextGuid)
                                );

                                // The entity takes the status reported with the packet before the
                                // check and save, so the saved object records the server's status.
                                acc.ServerStatus = item.ServerStatus;

                                if (acc.ServerStatus != ServerStatusForClient.delivered)
                                    throw new InvalidOperationException($"case PacketType.SanadStatusReport=>{item.Type} received from server with not delivered ststus({acc.ServerStatus}/{item.ServerStatus})!");

                                saveResult.AddReturnedValue
                                (
                                    await acc.SaveAsync(EnSystem.Accounting, false, token: new CancellationToken())
                                );
                                break;

                            case PacketType.VisitorArea:

                                var webVisitorArea = PacketParser.Json.FromJson<WebVisitorArea>(serializedData);
                                var descVis = await VisitorAreaMapper.Instance.MapAsync
                                (
                                    e.Connection.ContextGuid,
                                   webVisitorArea,
                                    new VisitorAreaBusiness(e.Connection.ContextGuid)
                                );

                                descVis.ServerStatus = item.ServerStatus;

                                if (descVis.ServerStatus != ServerStatusForClient.delivered)
                                    throw new InvalidOperationException($"PacketType.VisitorArea=>{item.Type} received from server with not delivered ststus({descVis.ServerStatus}/{item.ServerStatus})!\"");

                                saveResult.AddReturnedValue
                                (
                                    await descVis.SaveAsync(EnSystem.Accounting, new CancellationToken())
                                );
                                
                                break;

                            default:
                                throw new NotImplementedException($"type({item.Type}) not defined!");
                        }
                    }

                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return;

                    // Save errors gathered across all items are raised here, which skips the
                    // sync-done step for a batch that did not fully save.
                    saveResult.throwExceptionIfError();

                    // The part number, total part count and packet reference id go to the part
                    // manager, and only when it returns true is the sync-done packet for the
                    // partition built and sent.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        var pack = Sync.GenerateSyncDone(EntityPart.EntitySync, e.PartitionId);
                        if (pack == null)
                            throw new NullReferenceException("pack");

                        // The null-conditional comparison is true when Cache is null as well as
                        // when it is disposed, so a repository whose Cache was cleared returns
                        // without sending.
                        if (this.IsDisposed || this.Cache?.IsDisposed != false || !Cache.BufferEnable)
                            return;
                        await Cache.SendData(pack, Priority.High);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Read responses are saved the same way as save requests, but the result is discarded;
        /// exceptions inside SaveAsync are already logged and folded into that result.
        /// </summary>
        private async Task DescInstance_OnReadResponse(object sender, ConnectionEventArgs<WebEntitySync> e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    await SaveAsync(e);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        #region Helper Methods

        /// <summary>
        /// Collects the outcome of every item save into one ReturnedSaveFuncInfo instead of
        /// throwing. Empty input returns an empty result. Unknown packet types are skipped, and the
        /// server status is neither copied nor checked. An exception is logged and added to the
        /// result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveAsync(ConnectionEventArgs<WebEntitySync> e)
        {
            var result = new ReturnedSaveFuncInfo();

            try
            {
                if (e?.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("WebEntitySync received but data is null!");
                    return result;
                }

                var itemsList = e.ConnectionData.ToList();
                var source = Cache.Source;

                foreach (var item in itemsList)
                {

                    // Items saved before cancellation stay saved; the returned result only gains a
                    // cancellation error.
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return result.AddErrorTokenIsCancelled();

                    var serializedData = await GZip.Decompress(item.SerializedData);

                    switch (item.Type)
                    {
                        case PacketType.SanadStatusReport:

                            var webSanadStatusReport = PacketParser.Json.FromJson<WebSanadStatusReport>(serializedData);
                            var acc = await SanadStatusReportMapper.Instance.MapAsync(e.Connection.ContextGuid,
                                                                                      webSanadStatusReport,
                                                                                      new SanadStatusReportBusiness(e.Connection.ContextGuid));

                            result.AddReturnedValue
                            (
                                await acc.SaveAsync(EnSystem.Accounting, false, token: new CancellationToken()));
                            break;

                        case PacketType.VisitorArea:

                            var webVisitorArea = PacketParser.Json.FromJson<WebVisitorArea>(serializedData);
                            var descVis = await VisitorAreaMapper.Instance.MapAsync(e.Connection.ContextGuid,
                                                                                    webVisitorArea,
                                                                                    new VisitorAreaBusiness(e.Connection.ContextGuid));

                            result.AddReturnedValue
                            (
                                await descVis.SaveAsync(EnSystem.Accounting, new CancellationToken())
                            );
                            break;

                        default:
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }

            return result;
        }

        #endregion Helper Methods

        /// <summary>
        /// Applies the responses one at a time in list order with the connection's token. A
        /// cancellation ends the remaining responses without logging.
        /// </summary>
        private async Task DescInstance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (e?.SaveResponses?.Count > 0)
                    {
                        foreach (var response in e.SaveResponses)
                        {
                            await SetSaveResponseAsync(response, e.Connection.cancellationToken);
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (System.Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Finds the stored entity by the response Guid within this cache's context and hands it
        /// the response. Failures are logged here, so the caller's loop moves on to the next
        /// response.
        /// </summary>
        private async Task SetSaveResponseAsync(SaveResponse resopnse, System.Threading.CancellationToken token)
        {
            try
            {
                if (resopnse == null)
                    return;

                switch (resopnse.EntityPart)
                {
                    case EntityPart.SanadStatusReport:
                        var devRep = await EntityCache.Business.Report.SanadStatusReportBusiness.GetAsync(Cache.ContextGuid, resopnse.Guid);
                        await devRep.SetSaveResultAsync(resopnse, token);
                        break;

                    case EntityPart.VisitorArea:
                        var visArea = await EntityCache.Business.VisitorAreaBusiness.GetAsync(Cache.ContextGuid, resopnse.Guid);
                        await visArea.SetSaveResultAsync(resopnse, token);
                        break;

                    // A response whose EntityPart is the enum's default value is matched by Guid,
                    // first against sanad status reports and then against visitor areas. If
                    // neither holds that Guid, the response is dropped.
                    case default(EntityPart):
                        var descInst = await EntityCache.Business.Report.SanadStatusReportBusiness.GetAsync(Cache.ContextGuid, resopnse.Guid);
                        if (descInst != null)
                        {
                            await descInst.SetSaveResultAsync(resopnse, token);
                            break;
                        }

                        var visArea2 = await EntityCache.Business.VisitorAreaBusiness.GetAsync(Cache.ContextGuid, resopnse.Guid);
                        if (visArea2 != null)
                        {
                            await visArea2.SetSaveResultAsync(resopnse, token);
                            break;
                        }
                        break;

                    // Any other entity part throws, and the catch below logs it.
                    default:
                        throw new NotImplementedException($"EntityPart({resopnse.EntityPart}) is not valid!");

                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
