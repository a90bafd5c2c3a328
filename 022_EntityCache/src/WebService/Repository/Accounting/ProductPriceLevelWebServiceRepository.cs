/*
 * Moves product price level records that arrive over the connection into the local business layer.
 * The constructor subscribes three async handlers to the context's ProductPriceLevel events, and
 * Dispose removes them. The sync and read-response handlers map the incoming web entities with the
 * mapper, keyed by the connection context's Guid. They then save the result as one batch and
 * forward it to the server only when the cache source is Accounting. The save-request handler is
 * allowed only on an Accounting source: it saves each item on its own and replies with one
 * delivery record per item. Every handler logs its exceptions instead of passing them back to the
 * event raiser.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Products;
using EntityCache.WebService.Repository;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


using MapperCusTitle = EntityCache.Mapping.BusinessMappers.Accounting.Product.ProductPriceLevelMapper;
using WebCusTitle = PacketParser.Entities.WebProductPriceLevel;

namespace EntityCache.WebService.Repository.Accounting
{
    public class ProductPriceLevelWebServiceRepository : WebServiceRepository<ProductPriceLevelBusiness>, IDisposable
    {

        /// <summary>
        /// The base class gets the cache's ProductPriceLevel repository. If subscribing throws, the
        /// error is only logged, and the instance is left with whichever handlers were attached
        /// before the failure.
        /// </summary>
        public ProductPriceLevelWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.ProductPriceLevel, cache)
        {
            try
            {
                Cache = cache;
                Cache.Context.ProductPriceLevel.OnReadResponse += Instance_OnReadResponse; ;
                Cache.Context.ProductPriceLevel.OnSync += Instance_OnSync; ;
                Cache.Context.ProductPriceLevel.OnSaveRequest += Instance_OnSaveRequest; ;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        private async Task Instance_OnSync(object sender, ConnectionEventArgs<WebCusTitle> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {

                    // A null list and an empty list both make the comparison fail, so either one
                    // returns without logging.
                    if (e.ConnectionData?.Any() != true)
                        return;

                    List<WebCusTitle> news = e.ConnectionData.ToList();

                    // Only an Accounting source pushes synced records on to the server; any other
                    // source stores them locally only.
                    bool send2Server = Cache.Source == ENSource.Accounting;

                    var found = await MapperCusTitle.Instance.MapListAsync(e.Connection.Context.Guid, news);
                    (await ProductPriceLevelBusiness.SaveRangeAsync(PacketParser.Entities.EnSystem.Accounting, sendToServer: send2Server, e.Connection.cancellationToken, found, PacketParser.Entities.Priority.High)).throwExceptionIfError();

                    // The sync-done packet for this partition is sent only when PacketManager
                    // returns true for this part, total and packet reference id.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        PacketParser.Packet doneSyncPacket = PacketParser.Entities.Sync.GenerateSyncDone(EntityPart.ProductPriceLevel, e.PartitionId);
                        await Cache.SendData(doneSyncPacket, Priority.Medium);
                    }
                }
                catch (OperationCanceledException)
                {

                    return;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
        }


        private async Task Instance_OnReadResponse(object sender, ConnectionEventArgs<WebCusTitle> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {
                    // Unlike the sync path, an empty read response is logged as a warning.
                    if (e.ConnectionData?.Any() != true)
                    {
                        Serilog.Log.Warning("Customer Title received but data is empty!");
                        return;
                    }

                    List<WebCusTitle> news = e.ConnectionData.ToList();

                    var found = await MapperCusTitle.Instance.MapListAsync(e.Connection.Context.Guid, news);
                    bool send2Server = Cache.Source == ENSource.Accounting;

                    // Unlike the sync path, the save result is not passed to
                    // throwExceptionIfError, and the batch runs at Medium rather than High
                    // priority.
                    await ProductPriceLevelBusiness.SaveRangeAsync(EnSystem.Accounting, send2Server, e.Connection.cancellationToken, found, Priority.Medium);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
        }


        private async Task Instance_OnSaveRequest(object sender, ConnectionEventArgs<WebCusTitle> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {
                    // A non-Accounting source throws here. The catch below logs it, so no delivery
                    // reply goes back for the request.
                    if (Cache.Source != ENSource.Accounting)
                        throw new Exception("فراخوانی سیو رکوئست سطوح قیمت کالا در محصولی بغیر از حسابداری");

                    if (e?.ConnectionData?.Any() != true)
                    {
                        Serilog.Log.Warning("CusTitleInstance_OnSaveRequest received but data is null or empty!");
                        return;
                    }

                    var datas = await MapperCusTitle.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList());

                    // If a non-empty input maps to nothing, it is treated as an error rather than
                    // an empty success.
                    if (datas == null || !datas.Any()) throw new Exception("data was exists but mapped data is empty!");

                    List<WebDelivery> deliveryIdsPlantCode = new List<WebDelivery>();

                    foreach (var data in datas)
                    {
                        bool isClient = Cache.Source != ENSource.Accounting;
                        if (isClient)
                        {
                            data.ServerStatus = ServerStatusForClient.Sync_2_Server;
                        }

                        // Saving item by item gives each record its own result, so one failure
                        // does not hide the outcome of the others.
                        var saveResult = await data.SaveAsync(EnSystem.Accounting, sendToServer: !isClient, Priority.Medium, e.Connection.cancellationToken);

                        // DeliveryStatus is true only when the save has no error. Message and
                        // ShortMessage both hold the error text followed by the information text.
                        WebDelivery deliveryPlantCode = new WebDelivery()
                        {
                            Guid = data.Guid,
                            Message = saveResult.GetErrorMessage() + saveResult.GetInformationMessage(),
                            DeliveryStatus = !saveResult.HasError,
                            DeliveryDate = DateTime.Now,
                            ShortMessage = saveResult.GetErrorMessage() + saveResult.GetInformationMessage(),
                            Part = EntityPart.ProductPriceLevel
                        };

                        deliveryIdsPlantCode.Add(deliveryPlantCode);
                    }

                    if (deliveryIdsPlantCode?.Any() == true)
                    {
                        // The reply packets carry the request's PacketReferenceId, which ties each
                        // delivery list to the save request that caused it.
                        List<PacketParser.Packet> deliveryPacket = WebDelivery.GenerateReadResponse(deliveryIdsPlantCode, e.PacketReferenceId, false);
                        await Cache.SendData(deliveryPacket, Priority.Medium);
                    }

                    datas = null;
                    deliveryIdsPlantCode = null;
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
                // Once IsDisposed is set, repeat calls return early and do not unsubscribe again.
                if (IsDisposed)
                    return;

                // Removing the same handlers stops the context from calling into, or holding on
                // to, this instance after disposal.
                Cache.Context.ProductPriceLevel.OnReadResponse -= Instance_OnReadResponse;
                Cache.Context.ProductPriceLevel.OnSync -= Instance_OnSync;
                Cache.Context.ProductPriceLevel.OnSaveRequest -= Instance_OnSaveRequest;

                base.Dispose();
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }
    }
}
