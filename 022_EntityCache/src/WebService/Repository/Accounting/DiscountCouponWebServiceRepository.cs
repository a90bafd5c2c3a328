/*
 * Listens to the coupon-discount events of the cache context. Sync packets and read responses are
 * mapped to CouponDiscountBusiness items and saved in bulk, unless the cache source is SQL Server.
 * The constructor subscribes both handlers, and Dispose removes them before base disposal, so an
 * instance keeps receiving events until it is disposed. After a sync save, a sync-done packet for
 * the partition is sent when the packet counters say so.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Mapping.BusinessMappers.Accounting.DiscountCoupon;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;

namespace EntityCache.WebService.Repository.Accounting
{
    public class DiscountCouponWebServiceRepository : WebServiceRepository<CouponDiscountBusiness>, IDisposable
    {
        /// <summary>
        /// Hands the coupon-discount cache repository to the base. An exception while subscribing
        /// is logged and leaves the object built without handlers.
        /// </summary>
        public DiscountCouponWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.CouponDiscount, cache)
        {
            try
            {
                Cache = cache;
                Cache.Context.DiscoupntCoupon.OnReadResponse += Instance_OnReadResponse;
                Cache.Context.DiscoupntCoupon.OnSync += Instance_OnSync;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region OnSync

        private async Task Instance_OnSync(object sender, ConnectionEventArgs<WebDiscountCoupon> e)
        {
            using (var j = new JaegerMonitor())
            {
                try
                {
                    // Null data or a SQL Server source ends the handler, and the next check also
                    // stops on an empty batch.
                    if (e.ConnectionData is null || Cache.Source == ENSource.SqlServer)
                        return;

                    if (e.ConnectionData?.Any() == false)
                        return;

                    var list = e.ConnectionData.ToList();

                    var items = await CouponDiscountMapper.Instance.MapListAsync(e.Connection.Context.Guid, list);

                    var res = await CouponDiscountBusiness.SaveRangeAsync(EnSystem.SalBrand, false, e.Connection.cancellationToken, items);

                    // Any exception from here reaches the catch below and is logged, so the
                    // sync-done packet is not sent.
                    res.throwExceptionIfError();

                    // The done message is generated and sent only when PacketManager returns true
                    // for this part, the total part count and the reference id.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId,
                        true))
                    {
                        var p = Sync.GenerateSyncDone(EntityPart.CouponDiscount, e.PartitionId);
                        await Cache.SendData(p); 
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation ends the handler quietly, without logging.
                    return;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        #endregion

        #region OnReadResponse

        /// <summary>
        /// Uses the same filtering and mapping as sync, but the save result is not inspected and
        /// nothing is sent back.
        /// </summary>
        private async Task Instance_OnReadResponse(object sender, ConnectionEventArgs<WebDiscountCoupon> e)
        {
            using (var j = new JaegerMonitor())
            {
                try
                {
                    if (e.ConnectionData is null || Cache.Source == ENSource.SqlServer)
                        return;

                    if (e.ConnectionData?.Any() == false)
                        return;

                    var list = e.ConnectionData.ToList();

                    var items = await CouponDiscountMapper.Instance.MapListAsync(e.Connection.Context.Guid, list);

                    await CouponDiscountBusiness.SaveRangeAsync(EnSystem.SalBrand, false, e.Connection.cancellationToken, items);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns at once when IsDisposed is already true. The handlers are removed before base
        /// disposal.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;

                Cache.Context.DiscoupntCoupon.OnReadResponse -= Instance_OnReadResponse;
                Cache.Context.DiscoupntCoupon.OnSync -= Instance_OnSync;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
