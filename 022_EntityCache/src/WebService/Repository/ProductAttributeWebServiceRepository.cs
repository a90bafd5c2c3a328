/*
 * Keeps the product attribute cache in step with web traffic by subscribing to four
 * WebProductAttribute events on the cache context. Sync and read-response packets are mapped to
 * business objects and saved in bulk. For sync, a sync-done packet follows once the part manager
 * signals completion. Save requests are saved one by one and answered with a delivery report per
 * item, while save responses update matching cached objects. Dispose detaches the same handlers
 * before base disposal.
 */
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Assistance;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    public class ProductAttributeWebServiceRepository : WebServiceRepository<ProductAttributeBusiness>, IDisposable
    {
        /// <summary>
        /// The base receives the cache's product attribute repository; subscription failures are
        /// only logged, so construction still completes.
        /// </summary>
        public ProductAttributeWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.ProductAttributeRepository, cache)
        {
            try
            {
                Cache = cache;

                // Every handler attached here is detached in Dispose; adding another event means
                // adding its removal there as well.
                Cache.Context.WebProductAttribute.OnReadResponse += ProductAttributeInstance_OnReadResponse;
                Cache.Context.WebProductAttribute.OnSync += ProductAttributeInstance_OnSync;
                Cache.Context.WebProductAttribute.OnSaveResponse += ProductAttributeInstance_OnSaveResponse;
                Cache.Context.WebProductAttribute.OnSaveRequest += ProductAttributeInstance_OnSaveRequest;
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
                // A repeat Dispose returns early when IsDisposed is already set, so handlers are
                // not removed twice and base.Dispose is not called again.
                if (IsDisposed) return;

                Cache.Context.WebProductAttribute.OnReadResponse -= ProductAttributeInstance_OnReadResponse;
                Cache.Context.WebProductAttribute.OnSync -= ProductAttributeInstance_OnSync;
                Cache.Context.WebProductAttribute.OnSaveResponse -= ProductAttributeInstance_OnSaveResponse;
                Cache.Context.WebProductAttribute.OnSaveRequest -= ProductAttributeInstance_OnSaveRequest;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task ProductAttributeInstance_OnSync(object sender, PacketParser.EventArgs.ConnectionEventArgs<PacketParser.Entities.WebProductAttribute> e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                // Null or empty sync data only logs a warning; no save happens and no sync-done
                // packet is sent for this part.
                if (e.ConnectionData is not { } || !e.ConnectionData.Any()) { PacketParser.Entities.WebErrorLog.Instance.Warning("ProductAttributeInstance sync received but data is empty!"); return; }

                var entityList = e.ConnectionData.ToList();

                var list = await EntityCache.Mapping.BusinessMappers.Accounting.ProductAttributeMapper.Instance.MapListAsync(e.Connection.Context.Guid, entityList);

                // Sync saves run at Normal priority; an error result throws, the catch logs it,
                // and the sync-done step below is skipped.
                var res1 = await ProductAttributeBusiness.SaveRangeAsync(Cache.ContextGuid, PacketParser.Entities.EnSystem.Operation, list, PacketParser.Entities.Priority.Normal, token: e.Connection.cancellationToken);
                res1.throwExceptionIfError();

                // A cancelled connection stops here, after the save, so no sync-done packet is
                // sent.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;

                // PacketManager is given this part number, the total part count and the packet
                // reference; only when it returns true is the sync-done packet for this partition
                // sent.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    var pack = PacketParser.Entities.Sync.GenerateSyncDone(PacketParser.Entities.EntityPart.ProductAttribute, e.PartitionId);
                    await Cache.SendData(pack);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task ProductAttributeInstance_OnReadResponse(object sender, PacketParser.EventArgs.ConnectionEventArgs<PacketParser.Entities.WebProductAttribute> e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                if (e.ConnectionData is not { } || !e.ConnectionData.Any()) { PacketParser.Entities.WebErrorLog.Instance.Warning("ProductAttributeInstance received but data is empty!"); return; }

                var entityList = e.ConnectionData.ToList();

                var list = await EntityCache.Mapping.BusinessMappers.Accounting.ProductAttributeMapper.Instance.MapListAsync(e.Connection.Context.Guid, entityList);
                // Read responses are saved at Low priority and the save result is discarded, so a
                // failed save is neither thrown nor logged here.
                _ = await ProductAttributeBusiness.SaveRangeAsync(Cache.ContextGuid, PacketParser.Entities.EnSystem.Operation, list, PacketParser.Entities.Priority.Low, token: e.Connection.cancellationToken);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task ProductAttributeInstance_OnSaveResponse(object _, PacketParser.EventArgs.SaveResponseEventArgs e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                // Null-conditional access skips the loop when the event arguments or the response
                // list are null or empty.
                if (e?.SaveResponses?.Count > 0)
                {
                    foreach (var resopnse in e.SaveResponses)
                        if (resopnse != null)
                            (await ProductAttributeBusiness.GetAsync(Cache.ContextGuid, resopnse.Guid))?.SetSaveResultAsync(resopnse, e.Connection.cancellationToken);
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task ProductAttributeInstance_OnSaveRequest(object sender, PacketParser.EventArgs.ConnectionEventArgs<PacketParser.Entities.WebProductAttribute> e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                if (e.ConnectionData is not { } || !e.ConnectionData.Any()) { PacketParser.Entities.WebErrorLog.Instance.Warning("ProductAttributeInstance_OnSaveRequest received but data is empty!"); return; }

                var entityList = await EntityCache.Mapping.BusinessMappers.Accounting.ProductAttributeMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList());

                if (entityList != null && entityList.Count > 0)
                {
                    var deliveryList = new List<PacketParser.Entities.WebDelivery>();
                    foreach (var webProductAttribute in entityList)
                    {
                        // Each attribute is saved separately so every one gets its own result; the
                        // fourth argument is true only when this cache's source is Client.
                        var ret = await webProductAttribute.SaveAsync(PacketParser.Entities.EnSystem.Operation, e.Connection.cancellationToken, Cache.Source == PacketParser.Entities.ENSource.Client, PacketParser.Entities.Priority.Normal, true);
                        // DeliveryStatus is true when the save has no error, and both message
                        // fields hold the error text followed by the information text.
                        var deliveryItem = new PacketParser.Entities.WebDelivery
                        {
                            Guid = webProductAttribute.Guid,
                            Message = ret.GetErrorMessage() + ret.GetInformationMessage(),
                            DeliveryStatus = !ret.HasError,
                            DeliveryDate = DateTime.Now,
                            ShortMessage = ret.GetErrorMessage() + ret.GetInformationMessage(),
                            Part = PacketParser.Entities.EntityPart.ProductAttribute,
                        };
                        deliveryList.Add(deliveryItem);
                    }
                    // One read-response packet with all delivery items is sent after the loop,
                    // tied to the request by PacketReferenceId; if a save throws, the catch logs
                    // it and nothing is sent.
                    if (deliveryList is { } && deliveryList.Any()) { var packet = PacketParser.Entities.WebDelivery.GenerateReadResponse(deliveryList, e.PacketReferenceId); await Cache.SendData(packet); }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
