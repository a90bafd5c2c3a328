/*
 * Keeps the cache's SanadStatusReport data in step with incoming web packets. The constructor
 * subscribes three handlers to the context's SanadStatusReport channel: sync, read response and
 * save request. Each handler maps the received WebSanadStatusReport list through
 * SanadStatusReportMapper and saves the result through SanadStatusReportBusiness. The sync and
 * save-request handlers also send a packet back through Cache.SendData. Dispose removes the same
 * three subscriptions, so every instance should be disposed once it is no longer used.
 */
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities.Synchronization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Serilog;
using EntityCache.Business.Report;
using PacketParser.Entities;

namespace EntityCache.WebService.Repository.Accounting
{
    public class SanadStatusReportWebServiceRepository : WebServiceRepository<SanadStatusReportBusiness>, IDisposable
    {
        #region ctor
        /// <summary>
        /// Cache is set before the handlers are attached because every handler reads Cache.Source
        /// and Cache.SendData. A failure here is logged rather than thrown, which can leave the
        /// repository with only some handlers attached.
        /// </summary>
        public SanadStatusReportWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.SanadStatusReport, cache)
        {
            try
            {
                Cache = cache;
                Cache.Context.SanadStatusReport.OnReadResponse += Instance_OnReadResponse;
                Cache.Context.SanadStatusReport.OnSync += Instance_OnSync;
                Cache.Context.SanadStatusReport.OnSaveRequest += Instance_OnSaveRequest;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region Instance_OnSync

        /// <summary>
        /// Saves each sync packet as it arrives. The sync-done reply is sent only once the packet
        /// manager reports the transfer complete.
        /// </summary>
        private async Task Instance_OnSync(object sender, ConnectionEventArgs<WebSanadStatusReport> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Empty or null data throws. The catch below logs it, so no sync-done is sent for
                // that packet.
                if (e?.ConnectionData?.Any() != true)
                    throw new InvalidOperationException("Instance_OnSync sync received but data is empty!");

                var ls = e.ConnectionData.ToList();
                // True only when this cache runs as the Store source. The flag is passed on to
                // SaveRangeAsync.
                var isServerSource = Cache.Source == ENSource.Store;

                var dataMapped = await SanadStatusReportMapper.Instance.MapListAsync(e.Connection.Context.Guid,ls)
                    .ConfigureAwait(false);

                // The save result is kept so that the final sync-done packet can carry it.
                var res = await SanadStatusReportBusiness.SaveRangeAsync(EnSystem.Cache, e.Connection.cancellationToken,
                    dataMapped, isServerSource).ConfigureAwait(false);
                

                // The part has already been saved at this point. When PacketManager returns false
                // the handler stops, so only a call that passes this check sends the done packet.
                if (!InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    return;

                //تمام بسته های همگام سازی ارسال شد
                var done = Sync.GenerateSyncDone(EntityPart.SanadStatusReport, e.PartitionId, res);

                await Cache.SendData(done)
                    .ConfigureAwait(false);
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // Cancellation was caught above and dropped without logging. Every other error
                // ends here and no reply is sent.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region Instance_OnReadResponse

        /// <summary>
        /// Handles read responses the same way as a sync part: map, then bulk save. It sends
        /// nothing back, and empty data only logs a warning.
        /// </summary>
        private async Task Instance_OnReadResponse(object sender, ConnectionEventArgs<WebSanadStatusReport> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (e.ConnectionData is null || !e.ConnectionData.Any())
                {
                    Log.Warning("WebSanadStatusReport received but data is empty!");
                    return;
                }

                var ls = e.ConnectionData.ToList();

                var dataMapped = await SanadStatusReportMapper.Instance.MapListAsync(e.Connection.Context.Guid,ls)
                    .ConfigureAwait(false);

                var isServerSource = Cache.Source == ENSource.Store;

                await SanadStatusReportBusiness.SaveRangeAsync(EnSystem.Cache, e.Connection.cancellationToken
                    ,dataMapped,isServerSource).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region Instance_OnSaveRequest
        /// <summary>
        /// Accepts save requests only when Cache.Source is Store. Each mapped item is saved on its
        /// own, and one WebDelivery per item is returned to the sender.
        /// </summary>
        private async Task Instance_OnSaveRequest(object sender, ConnectionEventArgs<WebSanadStatusReport> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // In any other source this throws. The catch logs the error and the sender gets no
                // reply.
                if (Cache.Source != ENSource.Store)
                    throw new Exception(PacketParser.Utilities.GetTranslate("فراخوانی سیو رکوئست وضعیت اسناد در محصولی بغیر از حسابداری"));

                if (e?.ConnectionData?.Any() != true)
                {
                    Log.Warning("WebSanadStatusReport received but data is null or empty!");
                    return;
                }

                var dataMapped = await SanadStatusReportMapper.Instance.MapListAsync(e.Connection.Context.Guid,e!.ConnectionData!.ToList())
                    .ConfigureAwait(false);

                // Non-empty input that maps to nothing is treated as an error instead of being
                // replied to with an empty list.
                if (dataMapped == null || !dataMapped.Any())
                    throw new Exception("data was exists but mapped data is empty!");

                List<WebDelivery>? responses = new List<WebDelivery>();
                foreach (var mappedItem in dataMapped)
                {
                    // Given the Store check above, this is true here, so each item is marked
                    // Unchanged before it is saved.
                    bool isSourceServer = Cache.Source == ENSource.Store;

                    if (isSourceServer)
                        mappedItem.ServerStatus = ServerStatusForClient.Unchanged;
                    // Items are saved one after another. If a save throws, the loop stops and no
                    // deliveries are sent at all.
                    var saveResult = await mappedItem.SaveAsync(EnSystem.Cache, isSourceServer, token: e.Connection.cancellationToken).ConfigureAwait(false);

                    // DeliveryStatus is the inverse of HasError. Message and ShortMessage both
                    // hold the error text followed by the information text.
                    var response = new WebDelivery
                    {
                        Guid = mappedItem.Guid,
                        Message = saveResult.GetErrorMessage() + saveResult.GetInformationMessage(),
                        DeliveryStatus = !saveResult.HasError,
                        DeliveryDate = DateTime.Now,
                        ShortMessage = saveResult.GetErrorMessage() + saveResult.GetInformationMessage(),
                        Part = EntityPart.SanadStatusReport
                    };

                    responses.Add(response);
                }

                if (responses?.Any() == true)
                {
                    // The reply carries the request's PacketReferenceId so it can be tied to the
                    // original packet.
                    var readPacket = WebDelivery.GenerateReadResponse(responses, e.PacketReferenceId);

                    await Cache.SendData(readPacket)
                        .ConfigureAwait(false);
                }

                responses = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// Returns early if already disposed, so calling it twice does not unsubscribe twice. It
        /// detaches the handlers before base.Dispose runs.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                Cache.Context.SanadStatusReport.OnReadResponse -= Instance_OnReadResponse;
                Cache.Context.SanadStatusReport.OnSync -= Instance_OnSync;
                Cache.Context.SanadStatusReport.OnSaveRequest -= Instance_OnSaveRequest;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }

        #endregion
    }
}
