/*
 * Converts OrderDetailCouponCalculation records between the persistence entity and its business
 * object, in both directions. Each direction copies the same nine fields one by one. When no
 * target is passed in, it creates one. A null source gives a null result. The work is synchronous,
 * and the Task is only a completed wrapper so the type fits the async mapping interface.
 * Unexpected failures are logged and rethrown, and cancellations come out as
 * OperationCanceledException.
 */
using System;
using System.Threading.Tasks;
using EntityCache.Core;

using SharedAccEntityFramworkPersistence.Entities.Accounting.OrderClass;
using EntityCache.Core.Repository.Accounting.Order;

using JallaLio.Persistence;

using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;

using System.Linq;
using System.Threading;
using Microsoft.EntityFrameworkCore;
using EntityCache.Business.OrderDepot;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Order
{
	/// <summary>
	/// Base repository definations and process for table OrderDetailCouponCalculation
	///</summary>		
	internal class OrderDetailCouponCalculationPersistenceRepository : PersistenceRepository<OrderDetailCouponCalculationBusiness, OrderDetailCouponCalculation>, IOrderDetailCouponCalculationRepository
	{
		/// <summary>
		/// One nested type serves both directions, and the source parameter type decides which
		/// MapAsync overload runs.
		/// </summary>
		class mapper : IItemAsyncMapper<OrderDetailCouponCalculationBusiness, OrderDetailCouponCalculation>, IItemAsyncMapper<OrderDetailCouponCalculation, OrderDetailCouponCalculationBusiness>
		{
			/// <summary>
			/// Business to entity. The contextGuid, tranName and token parameters are not read
			/// here, so cancellation is never checked during the copy.
			/// </summary>
			public Task<OrderDetailCouponCalculation> MapAsync(string contextGuid, OrderDetailCouponCalculationBusiness source, OrderDetailCouponCalculation destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					// A null source short-circuits to a completed task holding null, not an
					// exception.
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					// A caller-supplied destination is overwritten in place, and that same
					// instance is returned.
					if (destination == null)
						destination = new OrderDetailCouponCalculation();

					destination.Guid = source.Guid	;
					destination.ProductGuid = source.ProductGuid	;
					destination.Quantity = source.Quantity	;
					destination.Price = source.Price	;
					destination.Discount = source.Discount	;
					destination.Modified = source.Modified	;
					destination.DicountCouponDetailGuid = source.DicountCouponDetailGuid	;
					destination.RowSum = source.RowSum	;
					destination.RefrencedId = source.RefrencedId	;
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					// A non-cancellation exception whose message carries this text is turned into
					// an OperationCanceledException. Callers then see a single cancellation type,
					// and nothing is logged for it.
					if (ex.Message.Contains("Operation cancelled by user."))
					{
						throw new OperationCanceledException();
					}
					else
					{
						// The error is logged before the bare throw. The bare throw keeps the
						// original stack trace.
						PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
						throw ;
					}
				}
				return Task.FromResult(destination);
			}

			/// <summary>
			/// Entity to business. Unlike the reverse direction, the context guid is used both to
			/// construct the business object and to stamp it.
			/// </summary>
			public Task<OrderDetailCouponCalculationBusiness> MapAsync(string contextGuid, OrderDetailCouponCalculation source, OrderDetailCouponCalculationBusiness destination = null , string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					if (destination == null)
						destination = new OrderDetailCouponCalculationBusiness(contextGuid);

					
					// This is assigned even when the caller supplied the destination, so a reused
					// business object takes on the current context.
					destination.ContextGuid = contextGuid;
					destination.Guid = source.Guid	;
					destination.ProductGuid = source.ProductGuid	;
					destination.Quantity = source.Quantity	;
					destination.Price = source.Price	;
					destination.Discount = source.Discount	;
					destination.Modified = source.Modified	;
					destination.DicountCouponDetailGuid = source.DicountCouponDetailGuid	;
					destination.RowSum = source.RowSum	;
					destination.RefrencedId = source.RefrencedId	;
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					if (ex.Message.Contains("Operation cancelled by user."))
					{
						throw new OperationCanceledException();
					}
					else
					{
						PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
						throw ;
					}
				}

				return Task.FromResult(destination);
			}

			
		}
	}
}
