/*
 * Listens for coupon discount records arriving on the context's DiscoupntCoupon channel and saves
 * them into the local cache through CouponDiscountBusiness.SaveRangeAsync. Both handlers skip null
 * or empty batches and do nothing when the cache source is LocalService. The sync path also checks
 * the save result and, once InstanceOnSyncManagement reports every part received, sends a
 * sync-done packet. Dispose removes both handlers before disposing the base, so the repository
 * keeps receiving events until it is disposed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Mapping.BusinessMappers.Accounting.DiscountCoupon;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Entities.Packet.DataBlock;
using PacketParser.EventArgs;
using Serilog;

namespace EntityCache.WebService.Repository.Accounting
{
    public class DiscountCouponWebServiceRepository : WebServiceRepository<CouponDiscountBusiness>,IDisposable
    {
        public DiscountCouponWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.CouponDiscount, cache)
        {
            try
            {
                Cache = cache;
                // Subscribed once here and removed in Dispose; another instance on the same cache
                // would add a second pair of handlers.
                Cache.Context.DiscoupntCoupon.OnReadResponse += Instance_OnReadResponse;
                Cache.Context.DiscoupntCoupon.OnSync += Instance_OnSync;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task Instance_OnSync(object sender, ConnectionEventArgs<WebDiscountCoupon> e)
        {
            using var monitor = new JaegerMonitor();
            var ch = e?.Connection?.cancellationToken ?? new System.Threading.CancellationToken(true);
            try
            {
                if (e.ConnectionData == null ||
                    Cache.Source == ENSource.LocalService)
                    return;
                if (!(e.ConnectionData?.Any() ?? false))
                    return;
                // Materialises the batch once so the mapper receives a list rather than
                // re-enumerating the source.
                var intList = e.ConnectionData.ToList();
                var list =
                    await CouponDiscountMapper.Instance.MapListAsync(e.Connection.Context.Guid,
                        intList);
                var result =
                    await CouponDiscountBusiness.SaveRangeAsync(EnSystem.WebService, false, e.Connection.cancellationToken,
                        list, Priority.Create);
                // A failed save throws here and lands in the general catch, so no sync-done packet
                // is sent for this part.
                result.throwExceptionIfError();

                // Receives the part number, total parts and reference id; only when it returns
                // true is the sync-done packet for this partition sent, at low priority.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts,
                    e.PacketReferenceId))
                {
                    var syncPacket = Sync.GenerateSyncDone(EntityPart.CouponDiscount, e.PartitionId);
                    await Cache.SendData(syncPacket,Priority.Low);
                }
            }
            catch (OperationCanceledException e1)
            {
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
            }
        }

        private async Task Instance_OnReadResponse(object sender,
             ConnectionEventArgs<WebDiscountCoupon> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (e.ConnectionData == null ||
                    Cache.Source == ENSource.LocalService)
                    return;
                if (!(e.ConnectionData?.Any() ?? false))
                    return;
                var intList = e.ConnectionData.ToList();
                var list =
                    await CouponDiscountMapper.Instance.MapListAsync(e.Connection.Context.Guid,
                        intList);
                // Unlike the sync path, the save result is not checked and no sync-done packet
                // follows.
                await CouponDiscountBusiness.SaveRangeAsync(EnSystem.WebService, false,e.Connection.cancellationToken,
                    list);

            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
            }
        }
        public override void Dispose()
        {
            try
            {
                // Stops a second Dispose from unsubscribing and disposing the base again.
                if (IsDisposed)
                    return;
                Cache.Context.DiscoupntCoupon.OnReadResponse -= Instance_OnReadResponse;
                Cache.Context.DiscoupntCoupon.OnSync -= Instance_OnSync;
                // Runs after the unsubscriptions, so no handler can fire against a disposed base.
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
