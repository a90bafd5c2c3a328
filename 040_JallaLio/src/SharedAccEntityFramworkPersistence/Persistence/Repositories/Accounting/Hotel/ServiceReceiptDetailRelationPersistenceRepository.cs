/*
 * Stores the service lines of receipt details by giving its base repository a mapper that copies
 * ten fields in each direction between the business object and the database row. These fields are
 * the service and receipt-detail guids, the discount price and percent, the Avarez percent and
 * price, the tax percent and price, the price and the quantity. Values are copied as they stand,
 * and no totals or percentages are worked out here. Saving and loading are inherited; this class
 * adds only the mapper behind MapToDatabase and MapFromDatabase and its disposal.
 */
using AccControllers.Controllers.Accounting.Relations.RelationsExtentions;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Hotel;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    internal class ServiceReceiptDetailRelationPersistenceRepository : PersistenceNoGuidRepository<ServiceReceiptDetailRelationBusiness, ServiceReceiptDetailRelation>, IServiceReceiptDetailRelationRepository
    {
        /// <summary>
        /// Set on the first Dispose call so that a second call returns before touching Mapper or
        /// the base again.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Both mapping properties return the one mapper instance, which serves each direction;
        /// they become null once Dispose has run.
        /// </summary>
        public override IItemAsyncMapper<ServiceReceiptDetailRelation, ServiceReceiptDetailRelationBusiness> MapFromDatabase { get => Mapper; }

        public override IItemAsyncMapper<ServiceReceiptDetailRelationBusiness, ServiceReceiptDetailRelation> MapToDatabase { get => Mapper; }

        private mapper Mapper { get; set; } = new();
        public ServiceReceiptDetailRelationPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        /// <summary>
        /// Marks itself disposed, drops the mapper and disposes the base, in that order; any
        /// exception is logged and not passed on.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// A single class implements both directions, so one instance can back both mapping
        /// properties.
        /// </summary>
        private class mapper : IItemAsyncMapper<ServiceReceiptDetailRelationBusiness, ServiceReceiptDetailRelation>, IItemAsyncMapper<ServiceReceiptDetailRelation, ServiceReceiptDetailRelationBusiness>
        {
            /// <summary>
            /// Business to row: a null source gives null, and a missing destination is created;
            /// otherwise the given row is overwritten field by field. An exception is logged but
            /// not rethrown, so the caller gets the destination in whatever state the copy reached.
            /// </summary>
            public Task<ServiceReceiptDetailRelation> MapAsync(string contextGuid, ServiceReceiptDetailRelationBusiness source, ServiceReceiptDetailRelation destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null)
                        destination = new();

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
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Row to business: the same ten fields are copied in reverse, plus ContextGuid, which
            /// is written even on a supplied destination. A newly created destination also receives
            /// ContextGuid through its constructor. Errors are logged, and the destination is
            /// returned as far as it was filled.
            /// </summary>
            public Task<ServiceReceiptDetailRelationBusiness> MapAsync(string contextGuid, ServiceReceiptDetailRelation source, ServiceReceiptDetailRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null)
                        destination = new(contextGuid);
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
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Each list overload delegates to the MapListAsync extension and passes this mapper
            /// for converting the elements.
            /// </summary>
            public Task<List<ServiceReceiptDetailRelation>> MapListAsync(string contextGuid, IEnumerable<ServiceReceiptDetailRelationBusiness> source, List<ServiceReceiptDetailRelation> destination = null, string tranName = "", CancellationToken token = default)
            {

                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<ServiceReceiptDetailRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<ServiceReceiptDetailRelation> source, List<ServiceReceiptDetailRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {

                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
    }
}
