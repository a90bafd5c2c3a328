/*
 * Turns incoming entity sync packets into saved business records and routes save results back to
 * stored entities. Each packet item is GZip-decompressed, read from JSON, mapped to a business
 * object and saved; only SanadStatusReport and VisitorArea items are handled. Save requests are
 * answered with per-item SaveResponse packets, and sync packets are acknowledged with a SyncDone
 * once PacketManager accepts the part. The constructor subscribes the handlers to the cache
 * context's events and Dispose removes them, so an instance keeps reacting to events until
 * disposed. SaveAsync is shared by the read-response and save-request paths.
 */
using EntityCache.Business;
using EntityCache.Business.Report;
using EntityCache.Dto;
using EntityCache.Dto.Report;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.ClientEventArgs;
using PacketParser.Compression;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Exceptions;
using PacketParser.Network;
using PacketParser.Servers;
using PacketParser.Services;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace EntityCache.WebService.Repository
{
    public class SyncEntityWebServiceRepository : IDisposable
    {
        /// <summary>
        /// Set by the constructor and cleared to null by Dispose; DescInstance_OnSync checks it for
        /// null or disposal before sending.
        /// </summary>
        public ClsCache Cache { get; private set; } = null;
        public bool IsDisposed { get; private set; } = false;
        #region ( Constructors )
        /// <summary>
        /// Subscribes five handlers on the given cache's context. Any exception is logged rather
        /// than thrown, so construction always returns an instance.
        /// </summary>
        public SyncEntityWebServiceRepository(ClsCache cache)
        {
            try
            {
                this.Cache = cache;
                this.Cache.Context.WebEntitySync.OnReadResponse += DescInstance_OnReadResponse;
                this.Cache.Context.WebEntitySync.OnSaveRequest += WebEntitySync_OnSaveRequest;
                this.Cache.Context.WebEntitySync.OnSync += DescInstance_OnSync;
                cache.Context.Sync.OnSyncReset += SyncInstance_OnSyncReset;
                this.Cache.Context.WebEntitySync.OnSaveResponse += DescInstance_OnSaveResponse;
            }
            catch (Exception ex)
            { Log.Error(ex, ""); }
        }
        #endregion
        #region ( Send to client )
        /// <summary>
        /// Saves every item through SaveAsync, then replies with one SaveResponse per incoming
        /// item. SaveAsync returns one combined result, so every response carries the same status
        /// and message. For example, with three items of which one fails, all three responses
        /// report failure with that item's error message.
        /// </summary>
        private async Task WebEntitySync_OnSaveRequest(object sender, ConnectionEventArgs<WebEntitySync> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var saveResult = await SaveAsync(e);
                    // A cancelled connection gets no reply, even though the items may already be
                    // saved.
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return;

                    var responses = WebEntitySync.GenerateSaveResponse(e.ConnectionData.Select(p =>
                         new SaveResponse()
                         {
                             Date = DateTime.Now,
                             Guid = p.Guid,
                             SaveResultStatus = !saveResult.HasError,
                             Shortmessage = saveResult.ErrorMessage,
                             Message = saveResult.ErrorMessage,
                             EntityPart = p.Part
                         })
                        );

                    // The reply goes through the cache looked up by the connection's ContextGuid,
                    // not through this.Cache.
                    var cache = ClsCache.GetCache(e.Connection.ContextGuid);
                    cache.SendData(responses, Priority.High);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        #endregion

        /// <summary>
        /// Calling it again is harmless because IsDisposed short-circuits it. It removes the same
        /// five handlers the constructor added, then drops the cache reference.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                this.Cache.Context.WebEntitySync.OnReadResponse -= DescInstance_OnReadResponse;
                this.Cache.Context.WebEntitySync.OnSaveRequest -= WebEntitySync_OnSaveRequest;
                this.Cache.Context.WebEntitySync.OnSync -= DescInstance_OnSync;
                this.Cache.Context.Sync.OnSyncReset -= SyncInstance_OnSyncReset;
                this.Cache.Context.WebEntitySync.OnSaveResponse -= DescInstance_OnSaveResponse;
                this.Cache = null;
                IsDisposed = true;
            }
            catch (Exception ex)
            { Log.Error(ex, ""); }
        }
        #region ( Sync )
        private async Task SyncInstance_OnSyncReset(object arg1, SyncResetEventArgs e)
        {

        }
        /// <summary>
        /// Unlike SaveAsync, every item must map to ServerStatus DataReceivedFromClient and every
        /// save must succeed. Only then, and only if PacketManager accepts this part, is a SyncDone
        /// sent back. Any failure is logged and no SyncDone is sent.
        /// </summary>
        private async Task DescInstance_OnSync(object sender, ConnectionEventArgs<WebEntitySync> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // The != true test covers a null event, null data and an empty sequence alike.
                    if (e?.ConnectionData?.Any() != true)
                    {
                        WebErrorLog.Instance.Warning("WebEntitySync received but data is null!");
                        return;
                    }
                    var data = e.ConnectionData.ToList();
                    ReturnedSaveFuncInfo returnInfo = new ReturnedSaveFuncInfo();

                    foreach (var sync in data)
                    {
                        if (e.Connection.cancellationToken.IsCancellationRequested)
                            return;

                        // SerializedData is GZip-compressed JSON; the packet type then selects the
                        // DTO to deserialize into.
                        var allBinary = await PacketParser.Compression.GZip.Decompress(sync.SerializedData);
                        switch (sync.Type)
                        {
                            case PacketType.SanadStatusReport:
                                {
                                    var jbSanadStatusReport = PacketParser.Json.FromJson<WebSanadStatusReport>(allBinary);
                                    var busReport = await SanadStatusReportMapper.Instance.MapAsync(e.Connection.ContextGuid, jbSanadStatusReport, new SanadStatusReportBusiness(e.Connection.ContextGuid));
                                    // A mismatched status aborts the loop, so later items in the
                                    // packet are not saved. The exception is caught and logged
                                    // below.
                                    if (busReport.ServerStatus != ServerStatusForClient.DataReceivedFromClient)
                                        throw new InvalidOperationException($"case PacketType.SanadStatusReport=>{sync.Type} received from server with not delivered ststus({busReport.ServerStatus}/{sync.ServerStatus})!");

                                    // Results are collected so that throwExceptionIfError can
                                    // check them once the loop has finished.
                                    returnInfo.AddReturnedValue(await busReport.SaveAsync(EnSystem.SharedEntityCache), ReturnedState.OK);
                                }
                                break;
                            case PacketType.VisitorArea:
                                {
                                    var jVisitorArea = PacketParser.Json.FromJson<WebVisitorArea>(allBinary);
                                    var busVisitorArea = await VisitorAreaMapper.Instance.MapAsync(e.Connection.ContextGuid, jVisitorArea, new VisitorAreaBusiness(e.Connection.ContextGuid));
                                    if (busVisitorArea.ServerStatus != ServerStatusForClient.DataReceivedFromClient)
                                        throw new InvalidOperationException($"PacketType.VisitorArea=>{sync.Type} received from server with not delivered ststus({busVisitorArea.ServerStatus}/{sync.ServerStatus})!\"");

                                    returnInfo.AddReturnedValue(await busVisitorArea.SaveAsync(EnSystem.SharedEntityCache), ReturnedState.OK);
                                }
                                break;

                            // Other packet types are skipped without saving or failing.
                            default:
                                break;
                        }
                    }

                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return;

                    // Any recorded save error throws here and is caught below, so the part is
                    // neither passed to PacketManager nor acknowledged.
                    returnInfo.throwExceptionIfError();

                    // The part number, total parts and reference id decide whether to acknowledge.
                    // When PacketManager returns false, this part sends nothing.
                    if (!Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                        return;
                    // The acknowledgement always names EntityPart.Customer, whatever types the
                    // items had, and uses the event's PartitionId.
                    var pack = Sync.GenerateSyncDone(EntityPart.Customer, e.PartitionId);

                    // Thrown to reach the catch below, so a missing packet is logged instead of
                    // being sent.
                    if (pack == null)
                        throw new NullReferenceException(nameof(pack));

                    // `Cache?.IsDisposed != false` is true both when Cache is null and when it is
                    // disposed. Sending is also skipped while BufferEnable is false.
                    if (this.IsDisposed ||
                        this.Cache?.IsDisposed != false ||
                        !this.Cache.BufferEnable)
                        return;

                    await this.Cache.SendData(pack, Priority.High);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        #endregion

        #region ( Read response )

        /// <summary>
        /// Stores the items without replying; the combined save result is discarded.
        /// </summary>
        private async Task DescInstance_OnReadResponse(object sender, ConnectionEventArgs<WebEntitySync> e)
        {
            using (var monitor = new JaegerMonitor())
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

        /// <summary>
        /// Adds each item's save result to one ReturnedSaveFuncInfo. Exceptions are logged and
        /// recorded in that result rather than thrown, so callers check HasError. No server-status
        /// check is made here, unlike in the sync path.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveAsync(ConnectionEventArgs<WebEntitySync> e)
        {
            var returnInfo = new ReturnedSaveFuncInfo();
            try
            {
                // Null or empty data returns an empty result after a warning.
                if (e?.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("WebEntitySync received but data is null!");
                    return returnInfo;
                }
                var data = e.ConnectionData.ToList();
                string sqlConnectionString = e.Connection.Source;
                foreach (var sync in data)
                {
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return returnInfo.AddErrorTokenIsCancelled();

                    var allBinary = await PacketParser.Compression.GZip.Decompress(sync.SerializedData);
                    switch (sync.Type)
                    {
                        case PacketType.SanadStatusReport:
                            {
                                var jbSanadStatusReport = PacketParser.Json.FromJson<WebSanadStatusReport>(allBinary);
                                var busSanadStatusReport = await SanadStatusReportMapper.Instance.MapAsync(e.Connection.ContextGuid, jbSanadStatusReport, new SanadStatusReportBusiness(e.Connection.ContextGuid));
                                returnInfo.AddReturnedValue(await busSanadStatusReport.SaveAsync(EnSystem.SharedEntityCache));
                            }
                            break;
                        case PacketType.VisitorArea:
                            {
                                var jVisitorArea = PacketParser.Json.FromJson<WebVisitorArea>(allBinary);
                                var busVisitorArea = await VisitorAreaMapper.Instance.MapAsync(e.Connection.ContextGuid, jVisitorArea, new VisitorAreaBusiness(e.Connection.ContextGuid));
                                returnInfo.AddReturnedValue(await busVisitorArea.SaveAsync(EnSystem.SharedEntityCache));
                            }
                            break;

                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // An exception ends the loop, so the result holds the saves that completed plus
                // this error.
                returnInfo.AddReturnedValue(ex);
            }
            return returnInfo;
        }

        #endregion
        #region ( Report response )
        /// <summary>
        /// Applies each received SaveResponse in turn, passing the connection's cancellation token.
        /// A cancellation that reaches this handler is swallowed without logging; other exceptions
        /// are logged.
        /// </summary>
        private async Task DescInstance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // False for a null event, a null list or an empty list, so nothing is
                    // processed in those cases.
                    if (e?.SaveResponses?.Count > 0)
                    {
                        foreach (var response in e.SaveResponses)
                        {
                            // SetSaveResponseAsync logs its own exceptions, so one bad response
                            // does not stop the rest.
                            await SetSaveResponseAsync(response, e.Connection.cancellationToken);
                        }
                    }
                }
                catch (OperationCanceledException)
                {

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Chooses the entity type by EntityPart, loads the entity by the response Guid within
        /// this.Cache.ContextGuid and applies the save result to it. Any exception, including the
        /// one for an unknown part, is logged and not rethrown.
        /// </summary>
        private async Task SetSaveResponseAsync(SaveResponse resopnse, CancellationToken token)
        {
            try
            {
                if (resopnse == null)
                    return;

                switch (resopnse.EntityPart)
                {

                    case EntityPart.SanadStatusReport_Data:
                        var sanadStatusReportBusiness = await SanadStatusReportBusiness.GetAsync(this.Cache.ContextGuid, resopnse.Guid);
                        await sanadStatusReportBusiness.SetSaveResultAsync(resopnse, token);
                        break;
                    case EntityPart.VisitorArea_Data:
                        var visitorAreaBusiness = await VisitorAreaBusiness.GetAsync(this.Cache.ContextGuid, resopnse.Guid);
                        await visitorAreaBusiness.SetSaveResultAsync(resopnse, token);
                        break;

                    // With EntityPart.All the Guid is first looked up as a SanadStatusReport and
                    // then as a VisitorArea. The result is applied only to the first match. If
                    // neither exists, the response is dropped without an error.
                    case EntityPart.All:
                        var sanadStatusReport = await SanadStatusReportBusiness.GetAsync(this.Cache.ContextGuid, resopnse.Guid);
                        if (sanadStatusReport != null)
                        {
                            await sanadStatusReport.SetSaveResultAsync(resopnse, token);
                            break;
                        }

                        var visitorArea = await VisitorAreaBusiness.GetAsync(this.Cache.ContextGuid, resopnse.Guid);
                        if (visitorArea != null)
                        {
                            await visitorArea.SetSaveResultAsync(resopnse, token);
                            break;
                        }

                        break;
                    default:
                        // This is caught just below and logged, so the calling loop goes on to the
                        // next response.
                        throw new NotImplementedException($"EntityPart({resopnse.EntityPart}) is not valid!");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return;
        }
        #endregion
    }
}
