/*
 * Copies customer-to-coupon relation data between the business type and its web transfer type, and
 * between two business instances. Each item mapping returns null for a null source. Otherwise it
 * fills the given destination or a new one, and completes synchronously through Task.FromResult.
 * The three list mappings hand the whole sequence to the shared MapListAsync extension together
 * with this mapper.
 */
using EntityCache.Business.Accounting.DiscountCoupon.Reports;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.DiscountCoupon
{
    public class CustomerCouponRelationMapper
        : IItemAsyncMapper<CustomerCouponRelationBusiness, CustomerCouponRelationBusiness>
        , IItemAsyncMapper<CustomerCouponRelationBusiness, WebCustomerCouponRelation>
        , IItemAsyncMapper<WebCustomerCouponRelation, CustomerCouponRelationBusiness>
    {
        /// <summary>
        /// A new mapper is created on every read of Instance; the class holds no state, so separate
        /// instances behave the same.
        /// </summary>
        public static CustomerCouponRelationMapper Instance => new CustomerCouponRelationMapper();

        public Task<CustomerCouponRelationBusiness> MapAsync(string contextGuid,
            CustomerCouponRelationBusiness source,
            CustomerCouponRelationBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // A null source yields a completed task holding null; a destination passed in is
                // left untouched, since only the local reference is cleared.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Reusing the caller's destination updates that object in place, so the returned
                // value and the argument are the same reference.
                destination = destination == null ? new CustomerCouponRelationBusiness(contextGuid) : destination;

                // ContextGuid is written even for a reused destination, so a business object
                // mapped into another context takes on the new identifier.
                destination.ContextGuid = contextGuid;
                destination.CustomerGuid = source.CustomerGuid;
                destination.DiscountCouponDetailGuid = source.DiscountCouponDetailGuid;
                destination.Type = source.Type;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Any exception raised while copying is logged with an empty message and rethrown
                // with its original stack, so the caller still sees the failure.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<WebCustomerCouponRelation> MapAsync(string contextGuid,
            CustomerCouponRelationBusiness source,
            WebCustomerCouponRelation destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // The web type is built without a context identifier, and only the customer,
                // coupon detail and type values cross to it.
                destination = destination == null ? new WebCustomerCouponRelation() : destination;

                destination.CustomerGuid = source.CustomerGuid;
                destination.DiscountCouponDetailGuid = source.DiscountCouponDetailGuid;
                destination.Type = source.Type;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<CustomerCouponRelationBusiness> MapAsync(string contextGuid,
            WebCustomerCouponRelation source,
            CustomerCouponRelationBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination = destination == null ? new CustomerCouponRelationBusiness(contextGuid) : destination;

                // Coming from the web side, the context comes solely from the contextGuid
                // argument, since this mapping reads no context from the web object.
                destination.ContextGuid = contextGuid;
                destination.CustomerGuid = source.CustomerGuid;
                destination.DiscountCouponDetailGuid = source.DiscountCouponDetailGuid;
                destination.Type = source.Type;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Business-to-business list form; it passes this mapper, contextGuid, destination and
        /// tranName to the MapListAsync extension over source.
        /// </summary>
        public Task<List<CustomerCouponRelationBusiness>> MapListAsync(string contextGuid,
            IEnumerable<CustomerCouponRelationBusiness> source,
            List<CustomerCouponRelationBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
            => source.MapListAsync(contextGuid, this, destination, tranName);

        public Task<List<WebCustomerCouponRelation>> MapListAsync(string contextGuid,
            IEnumerable<CustomerCouponRelationBusiness> source,
            List<WebCustomerCouponRelation> destination = null,
            string tranName = "",
            CancellationToken token = default)
            => source.MapListAsync(contextGuid, this, destination, tranName);

        public Task<List<CustomerCouponRelationBusiness>> MapListAsync(string contextGuid,
            IEnumerable<WebCustomerCouponRelation> source,
            List<CustomerCouponRelationBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
            => source.MapListAsync(contextGuid, this, destination, tranName);
    }
}
