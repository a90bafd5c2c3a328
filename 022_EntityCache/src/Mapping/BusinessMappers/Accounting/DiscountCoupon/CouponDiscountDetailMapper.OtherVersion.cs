/*
 * Converts coupon discount detail records between the business type and the web type in three
 * directions: business to business, business to web, and web to business. Every item overload does
 * only plain property copies with no awaited work, and returns its result through Task.FromResult.
 * A null source gives a null result, and a missing destination is created fresh rather than
 * rejected. The same twelve fields are copied in every direction: identifier, coupon amount, buy
 * limits, maximum discount, discount type, modified, status, master, gift, and the customer and
 * product inclusion values. ContextGuid is written only when the destination is a business object.
 * The list overloads pass this instance to MapperUtilities.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Business.Accounting.FormDefiniteDiscount;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting.DiscountCoupon
{
    public class CouponDiscountDetailMapper : IItemAsyncMapper<CouponDiscountDetailBusiness, CouponDiscountDetailBusiness>
        , IItemAsyncMapper<CouponDiscountDetailBusiness, WebDiscountCouponDetail>
        , IItemAsyncMapper<WebDiscountCouponDetail, CouponDiscountDetailBusiness>
    {
        /// <summary>
        /// A shared instance built once when the type is initialised. The class holds no other
        /// state.
        /// </summary>
        public static CouponDiscountDetailMapper Instans { get; private set; } = new CouponDiscountDetailMapper();

        public Task<CouponDiscountDetailBusiness> MapAsync(string contextGuid, CouponDiscountDetailBusiness source, CouponDiscountDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // This method is not async, so an exception thrown here is logged and rethrown
            // straight to the caller instead of being stored in a returned task.
            try
            {
                // This is checked first, so a null source returns null even when a destination was
                // passed, and that destination stays untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Unlike the depot receipt mapper, a missing destination is not an error. A new
                // business object is created and returned, so callers may pass nothing and use the
                // result.
                if (destination is null)
                {
                    destination = new CouponDiscountDetailBusiness();
                }

                // ContextGuid is taken from the parameter, not from the source, so the copy
                // belongs to the caller's context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.AmountCoupon = source.AmountCoupon;
                destination.MinBuy = source.MinBuy;
                destination.MaxBuy = source.MaxBuy;
                destination.MaxDiscountPrice = source.MaxDiscountPrice;
                destination.EnDiscountType = source.EnDiscountType;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.MasterGuid = source.MasterGuid;
                destination.GiftGuid = source.GiftGuid;
                destination.CustomerContains = source.CustomerContains;
                destination.ProductContains = source.ProductContains;

                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public Task<WebDiscountCouponDetail> MapAsync(string contextGuid, CouponDiscountDetailBusiness source, WebDiscountCouponDetail destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    destination = new WebDiscountCouponDetail();
                }

                // No context value is written to the web object; only the twelve coupon fields
                // carry across.
                destination.Guid = source.Guid;
                destination.AmountCoupon = source.AmountCoupon;
                destination.MinBuy = source.MinBuy;
                destination.MaxBuy = source.MaxBuy;
                destination.MaxDiscountPrice = source.MaxDiscountPrice;
                destination.EnDiscountType = source.EnDiscountType;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.MasterGuid = source.MasterGuid;
                destination.GiftGuid = source.GiftGuid;
                destination.CustomerContains = source.CustomerContains;
                destination.ProductContains = source.ProductContains;

                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public Task<CouponDiscountDetailBusiness> MapAsync(string contextGuid, WebDiscountCouponDetail source, CouponDiscountDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    destination = new CouponDiscountDetailBusiness();
                }

                // ContextGuid comes from the parameter, so a record arriving as the web type is
                // stamped with the caller's context.
                destination.Guid = source.Guid;
                destination.ContextGuid = contextGuid;
                destination.AmountCoupon = source.AmountCoupon;
                destination.MinBuy = source.MinBuy;
                destination.MaxBuy = source.MaxBuy;
                destination.MaxDiscountPrice = source.MaxDiscountPrice;
                destination.EnDiscountType = source.EnDiscountType;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.MasterGuid = source.MasterGuid;
                destination.GiftGuid = source.GiftGuid;
                destination.CustomerContains = source.CustomerContains;
                destination.ProductContains = source.ProductContains;

                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// The element types of source and destination are the only thing that tells these three
        /// calls apart, since this one instance serves all three directions.
        /// </summary>
        public Task<List<CouponDiscountDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<CouponDiscountDetailBusiness> source, List<CouponDiscountDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<WebDiscountCouponDetail>> MapListAsync(string contextGuid, IEnumerable<CouponDiscountDetailBusiness> source, List<WebDiscountCouponDetail> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<CouponDiscountDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<WebDiscountCouponDetail> source, List<CouponDiscountDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
