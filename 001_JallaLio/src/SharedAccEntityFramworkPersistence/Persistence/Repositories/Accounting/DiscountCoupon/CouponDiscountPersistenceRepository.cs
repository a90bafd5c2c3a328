/*
 * Converts coupon discount headers both ways between CouponDiscountBusiness and the stored
 * CouponDiscount entity, inside CouponDiscountPersistenceRepository. Both overloads return null
 * for a null source and otherwise reuse the given destination or create one. Each copies the same
 * fifteen fields: the validity dates, the single-use flag and usage counts, the coupon code, the
 * delivery tracking fields and the cashier id. No value is normalized, so null strings pass
 * through unchanged in both directions. Exceptions are logged and rethrown.
 */
using JallaLio.Persistence;
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Core;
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
	class CouponDiscountPersistenceRepository : PersistenceSyncRepository<CouponDiscountBusiness, Entities.Accounting.DiscountCoupon.CouponDiscount>, ICouponDiscountRepository
	{
		/// <summary>
		/// The entity-to-business direction is declared first; the two MapAsync overloads are told
		/// apart only by the type of their source parameter.
		/// </summary>
		class mapper : IItemAsyncMapper<Entities.Accounting.DiscountCoupon.CouponDiscount, CouponDiscountBusiness>, IItemAsyncMapper<CouponDiscountBusiness, Entities.Accounting.DiscountCoupon.CouponDiscount>
		{
			public Task<CouponDiscountBusiness> MapAsync(string contextGuid, Entities.Accounting.DiscountCoupon.CouponDiscount source, CouponDiscountBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source == null)
					{
						// A null source returns null, discarding any destination the caller
						// supplied.
						destination = null;
						return Task.FromResult(destination);
					}

					if (destination == null)
					{
						destination = new CouponDiscountBusiness(contextGuid);
					}

					// Set even on a freshly built object, so a destination passed in by the caller
					// is also moved to the current context.
					destination.ContextGuid = contextGuid;
					destination.Guid = source.Guid;
					destination.DateFrom = source.DateFrom;
					destination.DateTo = source.DateTo;
					destination.SingleUse = source.SingleUse;
					destination.Status = source.Status;
					destination.CountCouponUse = source.CountCouponUse;
					destination.CountCouponUseForUser = source.CountCouponUseForUser;
					destination.Modified = source.Modified;
					destination.CouponCode = source.CouponCode;
					destination.DeliveryId = source.DeliveryId;
					// Unlike the account mapper, delivery strings here are copied without turning
					// null into "", so nulls reach the business object as they are.
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced;
					destination.DeliveryDate = source.DeliveryDate;
					destination.CashierGuid = source.CashierGuid;

				}
				catch (Exception e)
				{
					Serilog.Log.Error(e, "");
					throw;

				}
				return Task.FromResult(destination);
			}

			public Task<Entities.Accounting.DiscountCoupon.CouponDiscount> MapAsync(string contextGuid, CouponDiscountBusiness source, Entities.Accounting.DiscountCoupon.CouponDiscount destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
						// The entity side has no context, so a new entity is built with its
						// parameterless constructor and ContextGuid is not copied.
						destination = new Entities.Accounting.DiscountCoupon.CouponDiscount();
					}

					destination.Guid = source.Guid;
					destination.DateFrom = source.DateFrom;
					destination.DateTo = source.DateTo;
					destination.SingleUse = source.SingleUse;
					destination.Status = source.Status;
					destination.CountCouponUse = source.CountCouponUse;
					destination.CountCouponUseForUser = source.CountCouponUseForUser;
					destination.Modified = source.Modified;
					destination.CouponCode = source.CouponCode;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced;
					// The same delivery and cashier fields go back unchanged, keeping the two
					// directions symmetric field for field.
					destination.DeliveryDate = source.DeliveryDate;
					destination.CashierGuid = source.CashierGuid;
				}
				catch (Exception e)
				{
					Serilog.Log.Error(e, "");
					// Rethrowing after logging means a caller never receives a partly copied
					// entity from this overload.
					throw;
				}
				return Task.FromResult(destination);
			}
		}
	}
}
