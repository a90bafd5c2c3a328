/*
 * Subscribes to the customer-title web channel of the cache context and turns incoming web
 * customer titles into business objects saved through CusTitleBusiness. The sync and read-response
 * handlers map the whole list and save it in one range call; the sync handler also sends a
 * sync-done packet when PacketManager accepts the part. The save-request handler saves each item
 * on its own and replies with one delivery record per item. All handlers read the shared Cache,
 * which the constructor sets before subscribing and Dispose clears after unsubscribing. Failures
 * are logged and not rethrown.
 */
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    /// <summary>
    /// The base repository receives the cache repository's ICustomerTitle and the cache.
    /// </summary>
    public class CustomerTitleWebServiceRepository : WebServiceRepository<CusTitleBusiness>
    {
        /// <summary>
        /// The IsDisposed check makes repeated calls return early. An exception anywhere in the try
        /// block is only logged, and the steps after it do not run.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // If the channel is null there is nothing to unsubscribe, and disposal continues.
                if (Cache.Context.WebCusTitle != null)
                {
                    Cache.Context.WebCusTitle.OnReadResponse -= CusTitleInstance_OnReadResponse;
                    Cache.Context.WebCusTitle.OnSync -= CusTitleInstance_OnSync;
                    Cache.Context.WebCusTitle.OnSaveRequest -= CusTitleInstance_OnSaveRequest;
                }
                // Cache is cleared only after unsubscribing, because unsubscribing needs it.
                Cache = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The three handlers subscribed here are the same three that Dispose removes. If Context
        /// or WebCusTitle is null, the exception is logged and the object is left with Cache set
        /// but no subscriptions.
        /// </summary>
        public CustomerTitleWebServiceRepository(ClsCache cache) : base(
                                                                      cache.CacheRepository.ICustomerTitle, cache)
        {
            try
            {
                // Cache is assigned before subscribing because every handler reads it.
                Cache = cache;
                Cache.Context.WebCusTitle.OnReadResponse += CusTitleInstance_OnReadResponse;
                Cache.Context.WebCusTitle.OnSync += CusTitleInstance_OnSync;
                Cache.Context.WebCusTitle.OnSaveRequest += CusTitleInstance_OnSaveRequest;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task CusTitleInstance_OnSync(object sender, ConnectionEventArgs<WebCusTitle> e)
        {
            using JaegerMonitor monitor = new("CusTitleInstance_OnSync");
            // Holds the last step reached, so the error logged in the catch shows where the sync
            // stopped.
            int line = 0;
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"CusTitleInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.CustomerTitle);
                line = 1;

                // Null and empty data return with different warnings. In both cases nothing is
                // saved and no sync-done packet is sent for this part.
                if (e.ConnectionData == null)
                {
                    line = 2;
                    WebErrorLog.Instance.Warning("Customer Title sync received but data is null!");
                    line = 3;
                    return;
                }
                if (e.ConnectionData?.Any() != true)
                {
                    line = 4;
                    WebErrorLog.Instance.Warning("Customer Title sync received but data is empty!");
                    return;
                }
                line = 5;
                var webcusTitles = e.ConnectionData.ToList();
                line = 6;
                // Only a connection whose source is Accounting passes send2Server as true, and the
                // save forwards the items on that basis.
                var send2Server = e.Connection.Source == ENSource.Accounting;
                line = 7;

                var busCusTitleDay = await CusTitleMapper.Instance.MapListAsync(e.Connection.Context.Guid, webcusTitles);
                line = 8;
                // The whole mapped list is saved in one call and uses the connection's
                // cancellation token.
                var saveRes = await CusTitleBusiness.SaveRangeAsync(system: EnSystem.Accounting, lst: busCusTitleDay, autoFixValidationCount: 10, send2Server: send2Server, token: e.Connection.cancellationToken);
                line = 9;
                // Cancellation is checked before the error check and again after it, so a
                // cancelled sync neither throws nor sends sync-done.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;
                saveRes.throwExceptionIfError();
                line = 10;
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;


                line = 111;
                // The sync-done packet for this partition is built and sent only when
                // PacketManager returns true for this part, the total part count and the packet
                // reference.
                if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {


                    line = 12;
                    var pacSyncDone = Sync.GenerateSyncDone(EntityPart.CustomerTitle, e.PartitionId);
                    line = 13;
                    await Cache.SendData(pacSyncDone);
                    line = 14;
                    LogBusiness.CreateLog(Cache.ContextGuid, $"CusTitleInstance_OnSync Send SyncDone", "", LogPartEnum.CustomerTitle);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation ends the sync silently, with no error log.
                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line{line}");
            }
        }

        /// <summary>
        /// Maps and saves like the sync handler, but it never inspects the save result, has no
        /// cancellation checks and sends no reply.
        /// </summary>
        private async Task CusTitleInstance_OnReadResponse(object sender, ConnectionEventArgs<WebCusTitle> e)
        {
            using JaegerMonitor monitor = new(methodName: "CusTitleInstance_OnReadResponse");
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"CusTitleInstance_OnReadResponse with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.CustomerTitle);

                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("Customer Title received but data is null!");
                    return;
                }
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("Customer Title received but data is empty!");
                    return;
                }
                var webcusTitles = e.ConnectionData.ToList();
                var busCusTitleDay = await CusTitleMapper.Instance.MapListAsync(e.Connection.Context.Guid, webcusTitles);
                var send2Server = e.Connection.Source == ENSource.Accounting;
                // The returned result is discarded, so a failed save shows only if it throws.
                await CusTitleBusiness.SaveRangeAsync(
                    system: EnSystem.Accounting, autoFixValidationCount: 10,
                    lst: busCusTitleDay,
                    send2Server: send2Server,
                    token: e.Connection.cancellationToken);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task CusTitleInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebCusTitle> e)
        {
            using JaegerMonitor monitor = new("CusTitleInstance_OnSaveRequest");
            try
            {
                // Caches whose source is not Accounting throw here. The exception is logged below,
                // and no delivery reply is sent.
                if (Cache.Source != ENSource.Accounting)
                {
                    throw new Exception("فراخوانی سیو رکوئست عنوان اشخاص در محصولی بغیر از حسابداری");
                }

                LogBusiness.CreateLog(Cache.ContextGuid, $"CusTitleInstance_OnSaveRequest with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.CustomerTitle);

                // The e?. also covers a null event argument.
                if (e?.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("CusTitleInstance_OnSaveRequest received but data is null or empty!");
                    return;
                }
                WebErrorLog.Instance.Debug("CusTitleInstance_OnSaveRequest received ....");

                var cusTitles = e.ConnectionData.ToList();
                var mapped = await CusTitleMapper.Instance.MapListAsync(e.Connection.Context.Guid, cusTitles);

                // Non-empty input that maps to nothing is treated as an error, so no reply is
                // sent.
                if (mapped == null || !mapped.Any())
                {
                    throw new Exception("data was exists but mapped data is empty!");
                }

                var delivers = new List<WebDelivery>();

                // Each item is saved separately, so a failing result is recorded in that item's
                // delivery and the loop continues. An exception, however, aborts the whole loop
                // and the reply.
                foreach (var item in mapped)
                {
                    var send2Server = e.Connection.Source == ENSource.Accounting;
                    // When forwarding to the server, the item is marked WaitForSave before it is
                    // saved.
                    if (send2Server)
                        item.ServerStatus = ServerStatusForClient.WaitForSave;
                    var res = await item.SaveAsync(
                        system: EnSystem.Accounting, autoFixValidationCount: 10,
                        sendToServer: send2Server,
                        token: e.Connection.cancellationToken
                    );

                    // DeliveryStatus is the negation of HasError. Message and ShortMessage both
                    // hold the error text followed by the information text; for example, no error
                    // and information "X" give "X".
                    var deliver = new WebDelivery
                    {
                        Guid = item.Guid,
                        Message = res.GetErrorMessage() + res.GetInformationMessage(),
                        DeliveryStatus = !res.HasError,
                        DeliveryDate = DateTime.Now,
                        ShortMessage = res.GetErrorMessage() + res.GetInformationMessage(),
                        Part = EntityPart.CustomerTitle

                    };
                    delivers.Add(deliver);

                }
                if (delivers?.Any() == true)
                {
                    // The reply carries every delivery and the request's PacketReferenceId, which
                    // ties it to that request.
                    var pac = WebDelivery.GenerateReadResponse(delivers, e.PacketReferenceId);
                    await Cache.SendData(pac);
                }


            }
            catch (Exception ex)
            {
                Log.Error(ex, $"");
            }
        }

    }
}
