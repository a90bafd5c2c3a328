/*
 * Converts coupon usage records between the business and web forms, and between two business
 * objects, copying the tafsil guid and the coupon guid. When the result is a business object, the
 * caller's context guid is also written onto it. Every item method runs synchronously and returns
 * its result through Task.FromResult. The list methods hand each sequence to the shared helper
 * with this mapper, so the per-item rules below apply to every element.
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
    public class CouponDiscountUsagesMapper : IItemAsyncMapper<CouponDiscountUsagesBusiness, WebCouponDiscountUsages>,
        IItemAsyncMapper<CouponDiscountUsagesBusiness, CouponDiscountUsagesBusiness>, IItemAsyncMapper<WebCouponDiscountUsages, CouponDiscountUsagesBusiness>
    {
        /// <summary>
        /// Holds no state, so this one instance is shared by all callers and by the list helper.
        /// </summary>
        public static CouponDiscountUsagesMapper Instans { get; private set; } = new CouponDiscountUsagesMapper();

        public Task<WebCouponDiscountUsages> MapAsync(string contextGuid, CouponDiscountUsagesBusiness source, WebCouponDiscountUsages destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Null in gives null out; a supplied destination is not touched and is not
                // returned in this case.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Only the two guids exist on the web form; a destination passed in keeps all its
                // other values.
                if (destination == null)
                    destination = new WebCouponDiscountUsages();
                destination.TafsilGuid = source.TafsilGuid;
                destination.CouponGuid = source.CouponGuid;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public Task<CouponDiscountUsagesBusiness> MapAsync(string contextGuid, CouponDiscountUsagesBusiness source, CouponDiscountUsagesBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new business object gets the context through its constructor; the next
                // assignment makes a supplied destination carry the current context too.
                if (destination == null)
                    destination = new CouponDiscountUsagesBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.CouponGuid = source.CouponGuid;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public Task<CouponDiscountUsagesBusiness> MapAsync(string contextGuid, WebCouponDiscountUsages source, CouponDiscountUsagesBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // The web-to-business direction follows the same null rule: a completed task with
                // a null result.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new CouponDiscountUsagesBusiness(contextGuid);
                // Overwriting the context guid means a business object reused across contexts
                // always ends up tied to the one passed in this call.
                destination.ContextGuid = contextGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.CouponGuid = source.CouponGuid;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // The method is not async, so a failure is logged and rethrown directly to the
                // caller instead of faulting the returned task.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Each list overload fixes the source and destination element types for the helper; the
        /// context, destination list and tranName are passed through unchanged.
        /// </summary>
        public Task<List<WebCouponDiscountUsages>> MapListAsync(string contextGuid, IEnumerable<CouponDiscountUsagesBusiness> source, List<WebCouponDiscountUsages> destination = null,
            string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync<CouponDiscountUsagesBusiness, WebCouponDiscountUsages>(source, contextGuid, this, destination, tranName, 20);

        public Task<List<CouponDiscountUsagesBusiness>> MapListAsync(string contextGuid, IEnumerable<CouponDiscountUsagesBusiness> source, List<CouponDiscountUsagesBusiness> destination = null,
            string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync<CouponDiscountUsagesBusiness, CouponDiscountUsagesBusiness>(source, contextGuid, this, destination, tranName, 20);

        public Task<List<CouponDiscountUsagesBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCouponDiscountUsages> source,
            List<CouponDiscountUsagesBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync<WebCouponDiscountUsages, CouponDiscountUsagesBusiness>(source, contextGuid, this, destination, tranName, 20);
    }
}
