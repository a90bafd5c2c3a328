/*
 * Wires product price level events from the cache context to business-layer persistence and
 * replies to the peer. The constructor subscribes three handlers, and Dispose removes them. The
 * sync and read-response handlers map incoming WebProductPriceLevel lists and save them in bulk.
 * The save-request handler saves each mapped item on its own and answers with one WebDelivery per
 * item. Each handler logs its exceptions through WebErrorLog instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.EventArgs;
using Serilog;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using EntityCache.Mapping.BusinessMappers.Accounting.Product;

namespace EntityCache.WebService.Repository.Accounting
{
    public class ProductPriceLevelWebServiceRepository : WebServiceRepository<Business.Products.ProductPriceLevelBusiness>
    {
        /// <summary>
        /// The base class receives the ProductPriceLevel cache repository together with the cache.
        /// If subscribing fails, the error is only logged, so the instance may be built with just
        /// some handlers attached.
        /// </summary>
        public ProductPriceLevelWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.ProductPriceLevel, cache)
        {
            try
            {
                // The handlers read Cache.Source and call Cache.SendData, so Cache is assigned
                // before any event subscription.
                Cache = cache;
                Cache.Context.ProductPriceLevel.OnReadResponse += Instance_OnReadResponse;
                Cache.Context.ProductPriceLevel.OnSync += Instance_OnSync;
                Cache.Context.ProductPriceLevel.OnSaveRequest += Instance_OnSaveRequest;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task Instance_OnSync(object sender, ConnectionEventArgs<WebProductPriceLevel> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // A null or empty sync batch is treated as an error and logged by the catch below,
                // whereas a read response with no data only warns.
                if (!(e?.ConnectionData?.Any() ?? false))
                    throw new InvalidOperationException("Instance_OnSync sync received but data is null!");

                var data = e.ConnectionData.ToList();
                var isSourceServer = Cache.Source == ENSource.AccountingServerPardaz;

                // The connection context Guid is passed to the mapper along with the raw list.
                var mapped = await ProductPriceLevelMapper.Instance.MapListAsync(e.Connection.Context.Guid, data).ConfigureAwait(false);
                var result = await Business.Products.ProductPriceLevelBusiness
                    .SaveRangeAsync(EnSystem.AccountingPardaz, isSourceServer, e.Connection.cancellationToken, mapped, Priority.Low)
                    .ConfigureAwait(false);

                // PacketManager judges from Part, TotalParts and PacketReferenceId whether the
                // multi-part sync is finished. Only when it returns true is one SyncDone sent at
                // high priority, carrying this batch's save result for the partition.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    var rp = Synchronization.Sync.GenerateSyncDone(EntityPart.Part_ProductPriceLevel, e.PartitionId, result);
                    await Cache.SendData(rp, Priority.High).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // Cancellation is dropped silently by the catch above, while any other failure is
                // logged here and no SyncDone is sent.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// received read response from peer
        /// </summary>
        private async Task Instance_OnReadResponse(object sender, ConnectionEventArgs<WebProductPriceLevel> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // An empty response ends quietly with a warning, and nothing is sent back.
                if (!(e.ConnectionData?.Any() ?? false))
                {
                    Log.Warning("Customer Title received but data is empty!");
                    return;
                }
                var data = e.ConnectionData.ToList();
                var mapped = await ProductPriceLevelMapper.Instance.MapListAsync(e.Connection.Context.Guid, data).ConfigureAwait(false);
                var isSourceServer = Cache.Source == ENSource.AccountingServerPardaz;
                // This save runs at High priority, unlike the Low priority used in sync. Its
                // result is discarded and no reply is produced.
                await Business.Products.ProductPriceLevelBusiness.SaveRangeAsync(EnSystem.AccountingPardaz, isSourceServer, e.Connection.cancellationToken, mapped, Priority.High).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task Instance_OnSaveRequest(object sender, ConnectionEventArgs<WebProductPriceLevel> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Save requests are accepted only when this cache is the AccountingServerPardaz
                // source. Otherwise the exception is logged and the peer gets no delivery reply.
                if (Cache.Source != ENSource.AccountingServerPardaz) throw new Exception(PacketParser.Utilities.GetTranslate("فراخوانی سیو رکوئست سطوح قیمت کالا در محصولی بغیر از حسابداری"));

                if (!(e?.ConnectionData?.Any() ?? false))
                {
                    Log.Warning("CusTitleInstance_OnSaveRequest received but data is null or empty!");
                    return;
                }

                var mapped = (await ProductPriceLevelMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList()).ConfigureAwait(false))?.ToList();

                // A non-empty input that maps to nothing is reported as an error rather than
                // answered with an empty reply.
                if (mapped == null || !mapped.Any())
                    throw new Exception("data was exists but mapped data is empty!");
                var l = new List<WebDelivery>();
                foreach (var furPackages in mapped)
                {
                    var isSourceServer = Cache.Source == ENSource.AccountingServerPardaz;
                    if (isSourceServer)
                        furPackages.ServerStatus = ServerStatusForClient.Edited;

                    // Items are saved one at a time, so each item gets its own result for its
                    // delivery record.
                    var res = await furPackages.SaveAsync(EnSystem.AccountingPardaz, isSourceServer, Priority.High, e.Connection.cancellationToken, true, false).ConfigureAwait(false);

                    // The delivery succeeds when the save has no error. Message and ShortMessage
                    // both join the error text and the information text.
                    l.Add(new WebDelivery
                    {
                        Guid = furPackages.Guid,
                        Message = res.GetErrorMessage() + res.GetInformationMessage(),
                        DeliveryStatus = !res.HasError,
                        DeliveryDate = DateTime.Now,
                        ShortMessage = res.GetErrorMessage() + res.GetInformationMessage(),
                        Part = EntityPart.Part_ProductPriceLevel,
                    });
                }

                if (l?.Any() ?? false)
                {
                    // PacketReferenceId lets the peer match this reply to its original request.
                    var data = WebDelivery.GenerateReadResponse(l, e.PacketReferenceId);
                    await Cache.SendData(data, Priority.High).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public override void Dispose()
        {
            try
            {
                // This guard turns repeated Dispose calls into no-ops. Handlers are detached
                // before base.Dispose so that no event reaches a disposed repository.
                if (IsDisposed) return;
                Cache.Context.ProductPriceLevel.OnReadResponse -= Instance_OnReadResponse;
                Cache.Context.ProductPriceLevel.OnSync -= Instance_OnSync;
                Cache.Context.ProductPriceLevel.OnSaveRequest -= Instance_OnSaveRequest;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
