/*
 * Connects customer-title packets from the web service connection to the local business layer. The
 * constructor attaches three async handlers to the customer-title events on
 * Cache.Context.WebCusTitle, and Dispose detaches them. The sync and read-response handlers both
 * map the incoming WebCusTitle list through CusTitleMapper and bulk-save it with
 * CusTitleBusiness.SaveRangeAsync. Each saves toward the server only when the cache source is
 * Accounting. The sync handler also sends a sync-done packet when the part tracker allows it. The
 * save-request handler saves items one at a time and replies with a per-item delivery list; every
 * handler logs exceptions instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;
using Serilog;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;


namespace EntityCache.WebService.Repository
{
    public class CustomerTitleWebServiceRepository : WebServiceRepository<CusTitleBusiness>
    {
        /// <summary>
        /// The base class receives the customer-title repository and the cache. A failure while
        /// subscribing is only logged, so construction still completes and any handler attached
        /// before the failure stays attached.
        /// </summary>
        public CustomerTitleWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.ICustomerTitle, cache)
        {
            try
            {
                // Set before subscribing, because every handler reads Cache.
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
            using var jm = new JaegerMonitor();

            try
            {

                LogBusiness.CreateLog(Cache.ContextGuid, $"CusTitleInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.BearingCapacity);
                // A null or empty payload stops the handler after a warning, so no sync-done
                // packet is sent for that part.
                if (!(e.ConnectionData?.Any() ?? false))
                {
                    WebErrorLog.Instance.Warning("Customer Title sync received but data is empty!");
                    return;
                }

                var dataList = e.ConnectionData.ToList();
                // Only the Accounting source forwards the saved rows to the server; any other
                // source saves them locally only.
                var send2Server = Cache.Source == ENSource.Accounting;

                var OnSyncList = await CusTitleMapper.Instance.MapListAsync(e.Connection.Context.Guid, dataList);

                var aftersave = await CusTitleBusiness.SaveRangeAsync(EnSystem.WebService, OnSyncList, 10, send2Server, Priority.High, ct: e.Connection.cancellationToken);

                // This check comes before the error check so a save that stopped because of
                // cancellation is neither logged as an error nor answered with sync-done.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;

                // A failed save becomes an exception here and reaches the general catch, so the
                // sync-done step below is skipped.
                aftersave.throwExceptionIfError();

                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;

                // PacketManager is given the part number, total parts and packet reference id; the
                // sync-done packet for the partition goes out only when it returns true.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    var syncDoneSig = Sync.GenerateSyncDone(EntityPart.BearingCapacity, e.PartitionId);
                    await Cache.SendData(syncDoneSig);
                    LogBusiness.CreateLog(Cache.ContextGuid, "CusTitleInstance_OnSync Send SyncDone", "", LogPartEnum.BearingCapacity);
                }
            }
            catch (OperationCanceledException)
            {
                //Some operations(e.g.param modification) are canceled,
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Maps and saves like the sync handler, but the save result is ignored and no completion
        /// packet is sent. Cancellation is not caught separately here, so it is logged as an error.
        /// </summary>
        private async Task CusTitleInstance_OnReadResponse(object sender, ConnectionEventArgs<WebCusTitle> e)
        {
            using var jm = new JaegerMonitor();

            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"CusTitleInstance_OnReadResponse with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.BearingCapacity);

                if (!(e.ConnectionData?.Any() ?? false))
                {
                    WebErrorLog.Instance.Warning("Customer Title received but data is empty!");
                    return;
                }

                var dataList = e.ConnectionData.ToList();
                var mapped = await CusTitleMapper.Instance.MapListAsync(e.Connection.Context.Guid, dataList);

                var send2Server = Cache.Source == ENSource.Accounting;
                await CusTitleBusiness.SaveRangeAsync(EnSystem.WebService, mapped, 10, send2Server, Priority.High, ct: e.Connection.cancellationToken);
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task CusTitleInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebCusTitle> e)
        {
            using var jm = new JaegerMonitor();

            try
            {
                // Save requests are accepted only from the Accounting source; anything else
                // throws, the exception is logged below, and no reply is sent.
                if (Cache.Source != ENSource.Accounting)
                    throw new Exception("فراخوانی سیو رکوئست عنوان اشخاص در محصولی بغیر از حسابداری");

                LogBusiness.CreateLog(Cache.ContextGuid, $"CusTitleInstance_OnSaveRequest with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.BearingCapacity);

                if (!(e?.ConnectionData?.Any() ?? false))
                {
                    WebErrorLog.Instance.Warning("CusTitleInstance_OnSaveRequest received but data is null or empty!");
                    return;
                }

                WebErrorLog.Instance.Debug("CusTitleInstance_OnSaveRequest received ....");
                var dataList = e.ConnectionData.ToList();
                var mapped = await CusTitleMapper.Instance.MapListAsync(e.Connection.Context.Guid, dataList);
                // If the input had rows but mapping produced none, the request is treated as an
                // error and gets no reply.
                if (mapped == null || !mapped.Any())
                    throw  new Exception("data was exists but mapped data is empty!");

                var deliveryList = new List<WebDelivery>();

                foreach (var item in mapped)
                {
                    // The guard at the top already limits this handler to Accounting, so this is
                    // true here and every item is marked Send2Server before its save.
                    bool send2Server = Cache.Source == ENSource.Accounting;

                    if (send2Server)
                        item.ServerStatus = ServerStatusForClient.Send2Server;

                    // A save error reported in saveInfo is recorded in that item's delivery entry
                    // and does not stop the loop. An exception thrown by the save ends the loop
                    // and no reply is sent.
                    var saveInfo = await item.SaveAsync(EnSystem.WebService, 10, send2Server, Priority.High, ct: e.Connection.cancellationToken);

                    // Message and ShortMessage both hold the error text followed by the
                    // information text, and DeliveryStatus is true only when the save reported no
                    // error.
                    var deliveryItem = new WebDelivery
                    {
                        Guid = item.Guid,
                        Message = saveInfo.GetErrorMessage() + saveInfo.GetInformationMessage(),
                        DeliveryStatus = !saveInfo.HasError,
                        DeliveryDate = DateTime.Now,
                        ShortMessage = saveInfo.GetErrorMessage() + saveInfo.GetInformationMessage(),
                        Part = EntityPart.BearingCapacity,
                    };

                    deliveryList.Add(deliveryItem);
                }

                if (deliveryList?.Any() ?? false)
                {
                    // The reply is generated with the request's PacketReferenceId, which ties the
                    // delivery results to the incoming packet.
                    var generatedPackets = WebDelivery.GenerateReadResponse(deliveryList, e.PacketReferenceId);
                    await Cache.SendData(generatedPackets);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns at once when IsDisposed is already set. Unsubscribing is skipped when the
        /// context holds no customer-title instance.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                if (Cache.Context.WebCusTitle != null)
                {
                    Cache.Context.WebCusTitle.OnReadResponse -= CusTitleInstance_OnReadResponse;
                    Cache.Context.WebCusTitle.OnSync -= CusTitleInstance_OnSync;
                    Cache.Context.WebCusTitle.OnSaveRequest -= CusTitleInstance_OnSaveRequest;
                }

                // Cleared only after the handlers are removed, because the unsubscribe above still
                // reads Cache.
                Cache = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
