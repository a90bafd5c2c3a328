/*
 * Copies one OrderDetailCouponCalculationBusiness onto another, singly or over a sequence. A null
 * source returns null. Otherwise the given destination is overwritten, or a new one is built for
 * contextGuid, and ContextGuid is reset to the argument. The result is returned in an already
 * completed task, and any exception during copying is logged through Serilog and rethrown.
 */
using EntityCache.Business.OrderDepot;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.OrderDepot
{
    public class OrderDetailCouponCalculationMapper : IItemAsyncMapper<OrderDetailCouponCalculationBusiness, OrderDetailCouponCalculationBusiness>
    {
        /// <summary>
        /// The class has no fields, so the shared instance carries nothing between calls.
        /// </summary>
        public static OrderDetailCouponCalculationMapper Instance { get; private set; } = new OrderDetailCouponCalculationMapper();
        public Task<OrderDetailCouponCalculationBusiness> MapAsync(string contextGuid, OrderDetailCouponCalculationBusiness source, OrderDetailCouponCalculationBusiness destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new OrderDetailCouponCalculationBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.ProductGuid = source.ProductGuid;
                destination.Quantity = source.Quantity;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.Modified = source.Modified;
                destination.DicountCouponDetailGuid = source.DicountCouponDetailGuid;
                // RowSum is copied as stored, not recomputed from Quantity, Price and Discount, so
                // the destination keeps whatever total the source had.
                destination.RowSum = source.RowSum;
                destination.RefrencedId = source.RefrencedId;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<OrderDetailCouponCalculationBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderDetailCouponCalculationBusiness> source, List<OrderDetailCouponCalculationBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
	        // Hands the sequence to MapperUtilities, with this instance as the item mapper for the
	        // one pairing it implements.
	        return MapperUtilities.MapListAsync<OrderDetailCouponCalculationBusiness, OrderDetailCouponCalculationBusiness>(source, contextGuid, this, destination, tranName);
        }
    }
}
