/*
 * Converts coupon-detail relation records in three directions: business to web, business to
 * business, and web to business. Each direction copies the same three fields: the entity guid, the
 * coupon detail guid and the entity type. The two directions that produce a business object also
 * stamp it with the caller's context guid. No method does asynchronous work; each builds its
 * result at once and wraps it with Task.FromResult. Each list method passes the sequence, this
 * mapper and the context to the shared list helper, with type arguments matching one of the three
 * item interfaces.
 */
using EntityCache.Business.Accounting.DiscountCoupon;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.DiscountCoupon
{
    public class CouponDiscountDetailRelationMapper : IItemAsyncMapper<CouponDiscountEntityRelationBusiness, WebDiscountCouponDetailRelation>,
        IItemAsyncMapper<CouponDiscountEntityRelationBusiness, CouponDiscountEntityRelationBusiness>, IItemAsyncMapper<WebDiscountCouponDetailRelation, CouponDiscountEntityRelationBusiness>
    {
        /// <summary>
        /// The class has no fields, so this single shared instance can serve every caller without
        /// carrying state between calls.
        /// </summary>
        public static CouponDiscountDetailRelationMapper Instans { get; private set; } = new CouponDiscountDetailRelationMapper();

        public Task<WebDiscountCouponDetailRelation> MapAsync(string contextGuid, CouponDiscountEntityRelationBusiness source, WebDiscountCouponDetailRelation destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task whose result is null; a destination passed
                // in is neither changed nor returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // The web form carries no context guid, so only the three relation fields are
                // written, onto either a new object or the one supplied.
                if (destination == null)
                    destination = new WebDiscountCouponDetailRelation();
                destination.EntityGuid = source.EntityGuid;
                destination.CouponDetailGuid = source.CouponDetailGuid;
                destination.EntityType = source.EntityType;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Because the method is not async, an exception here is logged and then thrown
                // straight to the caller rather than stored in the returned task.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public Task<CouponDiscountEntityRelationBusiness> MapAsync(string contextGuid, CouponDiscountEntityRelationBusiness source, CouponDiscountEntityRelationBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // The context guid is set again after construction so that a destination supplied
                // by the caller also takes the current context, replacing any value it carried.
                if (destination == null)
                    destination = new CouponDiscountEntityRelationBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.EntityGuid = source.EntityGuid;
                destination.CouponDetailGuid = source.CouponDetailGuid;
                destination.EntityType = source.EntityType;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public Task<CouponDiscountEntityRelationBusiness> MapAsync(string contextGuid, WebDiscountCouponDetailRelation source, CouponDiscountEntityRelationBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Same construction rule as the business-to-business direction: a new object gets
                // the context through its constructor, and the assignment below covers a supplied
                // one.
                if (destination == null)
                    destination = new CouponDiscountEntityRelationBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.EntityGuid = source.EntityGuid;
                destination.CouponDetailGuid = source.CouponDetailGuid;
                destination.EntityType = source.EntityType;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// The three list overloads differ only in the element types handed to the helper, each
        /// matching one of the item mappings above.
        /// </summary>
        public Task<List<WebDiscountCouponDetailRelation>> MapListAsync(string contextGuid, IEnumerable<CouponDiscountEntityRelationBusiness> source,
            List<WebDiscountCouponDetailRelation> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync<CouponDiscountEntityRelationBusiness, WebDiscountCouponDetailRelation>(source, contextGuid, this, destination, tranName, 20);

        public Task<List<CouponDiscountEntityRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<CouponDiscountEntityRelationBusiness> source, List<CouponDiscountEntityRelationBusiness> destination = null,
            string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync<CouponDiscountEntityRelationBusiness, CouponDiscountEntityRelationBusiness>(source, contextGuid, this, destination, tranName, 20);

        public Task<List<CouponDiscountEntityRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<WebDiscountCouponDetailRelation> source,
            List<CouponDiscountEntityRelationBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync<WebDiscountCouponDetailRelation, CouponDiscountEntityRelationBusiness>(source, contextGuid, this, destination, tranName, 20);
    }
}
