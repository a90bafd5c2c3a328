/*
 * Converts coupon discount detail rows both ways between CouponDiscountDetailBusiness and the
 * stored CouponDiscountDetail entity, inside CouponDiscountDetailPersistenceRepository. Both
 * directions copy the same nine fields, covering the coupon amount, the buy and discount price
 * bounds, the discount type, Modified and Status. Writing to the entity creates a destination when
 * none is given. Reading back requires the caller to pass a business object it has already
 * constructed. Any exception during copying is logged and rethrown.
 */
using JallaLio.Persistence;
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Core.Repository.Accounting.DiscountCoupon;
using Microsoft.EntityFrameworkCore;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.DiscountCoupon
{
	class CouponDiscountDetailPersistenceRepository : PersistenceMasterRepository<CouponDiscountDetailBusiness, CouponDiscountDetail>, ICouponDiscountDetailRepository
	{
		class mapper : IItemAsyncMapper<CouponDiscountDetailBusiness, CouponDiscountDetail>, IItemAsyncMapper<CouponDiscountDetail, CouponDiscountDetailBusiness>
		{
			public Task<CouponDiscountDetail> MapAsync(string contextGuid, CouponDiscountDetailBusiness source, CouponDiscountDetail destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}

					if (destination == null)
					{
						// A destination passed in is updated in place and returned. A new entity
						// is created only when none is given.
						destination = new CouponDiscountDetail();
					}

					destination.Guid = source.Guid;
					destination.AmountCoupon = source.AmountCoupon;
					destination.MinBuy = source.MinBuy;
					destination.MaxBuy = source.MaxBuy;
					destination.MinDiscountPrice = source.MinDiscountPrice;
					destination.MaxDiscountPrice = source.MaxDiscountPrice;
					destination.EnDiscountType = source.EnDiscountType;
					destination.Modified = source.Modified;
					destination.Status = source.Status;

				}
				catch (Exception e)
				{
					Serilog.Log.Error(e, "");
					throw;

				}
				return Task.FromResult(destination);
			}

			public Task<CouponDiscountDetailBusiness> MapAsync(string contextGuid, CouponDiscountDetail source, CouponDiscountDetailBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				// This check runs before the null-source test, so a null destination throws even
				// when source is null. Callers must always construct the business object first.
				if(destination == null)
				{
					throw new NullReferenceException("Please New kon destination re");
				}
				try
				{
					if (source == null)
					{
						// With a non-null destination and a null source, the result is null, not
						// the object the caller passed in.
						destination = null;
						return Task.FromResult(destination);
					}

					// The caller's object is not created here, so it is given the current
					// contextGuid explicitly.
					destination.ContextGuid = contextGuid;
					destination.Guid = source.Guid;
					destination.AmountCoupon = source.AmountCoupon;
					destination.MinBuy = source.MinBuy;
					destination.MaxBuy = source.MaxBuy;
					destination.MinDiscountPrice = source.MinDiscountPrice;
					destination.MaxDiscountPrice = source.MaxDiscountPrice;
					destination.EnDiscountType = source.EnDiscountType;
					destination.Modified = source.Modified;
					destination.Status = source.Status;

				}
				catch (Exception e)
				{
					Serilog.Log.Error(e, "");
					throw;

				}
				return Task.FromResult(destination);
			}
		}
	}
}
