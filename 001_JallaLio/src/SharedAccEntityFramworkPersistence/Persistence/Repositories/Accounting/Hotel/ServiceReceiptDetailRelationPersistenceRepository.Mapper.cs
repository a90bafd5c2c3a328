/*
 * Converts rows linking a hotel service to a receipt detail both ways between
 * ServiceReceiptDetailRelationBusiness and the stored entity, inside
 * ServiceReceiptDetailRelationPersistenceRepository, whose base is PersistenceNoGuidRepository. No
 * Guid field is copied. The fields are ServiceGuid and ReceiptDetailGuid plus the price, quantity,
 * discount, Avarez and tax values. Both overloads return null for a null source and otherwise fill
 * the given or a new destination. Exceptions are logged but not rethrown, so the caller gets
 * whatever was filled before the failure.
 */
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Hotel;
using Microsoft.EntityFrameworkCore;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    class ServiceReceiptDetailRelationPersistenceRepository : PersistenceNoGuidRepository<ServiceReceiptDetailRelationBusiness, ServiceReceiptDetailRelation>, IServiceReceiptDetailRelationRepository
    {
        class mapper : IItemAsyncMapper<ServiceReceiptDetailRelationBusiness, ServiceReceiptDetailRelation>, IItemAsyncMapper<ServiceReceiptDetailRelation, ServiceReceiptDetailRelationBusiness>
        {
            public Task<ServiceReceiptDetailRelation> MapAsync(string contextGuid, ServiceReceiptDetailRelationBusiness source, ServiceReceiptDetailRelation destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
						destination = new ServiceReceiptDetailRelation();
					}

					// The two link ids come first; the entity has no Guid of its own to copy, in
					// line with the no-Guid base repository.
					destination.ServiceGuid = source.ServiceGuid;
					destination.ReceiptDetailGuid = source.ReceiptDetailGuid;
					destination.DiscountPrice = source.DiscountPrice;
					destination.DiscountPercent = source.DiscountPercent;
					destination.AvarezPercent = source.AvarezPercent;
					destination.AvarezPrice = source.AvarezPrice;
					destination.TaxPercent = source.TaxPercent;
					destination.TaxPrice = source.TaxPrice;
					destination.Price = source.Price;
					// Price and Quantity are copied as given. The per-line discount, Avarez and
					// tax amounts are not recomputed from the percents here.
					destination.Quantity = source.Quantity;

				}
				catch (Exception e)
				{
                    // Logged only, so the method still returns the destination. That object may
                    // hold some fields set before the error, or only defaults if it was just
                    // created.
                    Serilog.Log.Error(e, "");
                }
                return Task.FromResult(destination);
            }

            public Task<ServiceReceiptDetailRelationBusiness> MapAsync(string contextGuid, ServiceReceiptDetailRelation source, ServiceReceiptDetailRelationBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
						// A new business object is built with contextGuid. A passed-in one is
						// reused and has its context overwritten just below.
						destination = new ServiceReceiptDetailRelationBusiness(contextGuid);
					}

					// Assigned even after construction, so a reused destination also reports the
					// current context.
					destination.ContextGuid = contextGuid;
					destination.ServiceGuid = source.ServiceGuid;
					destination.ReceiptDetailGuid = source.ReceiptDetailGuid;
					destination.DiscountPrice = source.DiscountPrice;
					destination.DiscountPercent = source.DiscountPercent;
					destination.AvarezPercent = source.AvarezPercent;
					destination.AvarezPrice = source.AvarezPrice;
					destination.TaxPercent = source.TaxPercent;
					destination.TaxPrice = source.TaxPrice;
					destination.Price = source.Price;
					destination.Quantity = source.Quantity;

				}
				catch (Exception e)
				{
                    // As in the opposite direction, the error is swallowed after logging and the
                    // partly filled business object is returned.
                    Serilog.Log.Error(e, "");
                }
                return Task.FromResult(destination);
            }
        }
    }
}
