/*
 * Copies an order detail coupon calculation record onto another business instance of the same
 * type, and maps whole sequences by delegating to MapperUtilities.MapListAsync with this mapper. A
 * null source gives a completed task holding null. Otherwise the supplied or newly built
 * destination is filled and returned as the same instance.
 */
namespace EntityCache.Mapping.BusinessMappers.OrderDepot
{
	using EntityCache.Business.OrderDepot;
	using PacketParser.Mapping;
	using System.Threading.Tasks;
	using System.Collections.Generic;
	using System.Threading;
	using System;
	public class OrderDetailCouponCalculationMapper : IItemAsyncMapper<OrderDetailCouponCalculationBusiness, OrderDetailCouponCalculationBusiness>
	{
				public Task<OrderDetailCouponCalculationBusiness> MapAsync(string contextGuid,OrderDetailCouponCalculationBusiness source, OrderDetailCouponCalculationBusiness destination = null, string tranName = "", CancellationToken token = default) {
					try {
						if (source == null) {
							destination = null;
							return Task.FromResult(destination);
						}
						if (destination == null) {
							// A fresh record is created with the caller's contextGuid.
							destination = new OrderDetailCouponCalculationBusiness(contextGuid);
						}
					// ContextGuid is taken from the argument, not from the source, so the copy
					// belongs to the caller's context even when a destination from another context
					// is reused.
					destination.ContextGuid = contextGuid;
						destination.Guid = source.Guid;
						destination.ProductGuid = source.ProductGuid;
						destination.Quantity = source.Quantity;
						destination.Price = source.Price;
						destination.Discount = source.Discount;
						destination.Modified = source.Modified;
						destination.DicountCouponDetailGuid = source.DicountCouponDetailGuid;
						destination.RowSum = source.RowSum;
						destination.RefrencedId = source.RefrencedId;
					} catch (Exception ex) {
						// Logged with an empty message and rethrown. Because the method is not
						// async, the exception leaves the call directly instead of faulting the
						// returned task.
						Serilog.Log.Error(ex, "");
						throw;
					}
					return Task.FromResult(destination);
				}
			
				public Task<List<OrderDetailCouponCalculationBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderDetailCouponCalculationBusiness> source, List<OrderDetailCouponCalculationBusiness> destination = null, string tranName = "", CancellationToken token = default) {
					return MapperUtilities.MapListAsync<OrderDetailCouponCalculationBusiness, OrderDetailCouponCalculationBusiness>(source, contextGuid, this, destination, tranName, 20);
				}

		/// <summary>
		/// Single shared instance; the mapper keeps no fields of its own.
		/// </summary>
		public static OrderDetailCouponCalculationMapper Instance { get; private set; } = new OrderDetailCouponCalculationMapper();
	}
}
