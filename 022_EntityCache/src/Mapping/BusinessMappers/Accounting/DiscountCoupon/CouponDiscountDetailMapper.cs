/*
 * Moves coupon discount detail data in three directions: business to business, business to
 * WebDiscountCouponDetail, and WebDiscountCouponDetail to business. Each MapAsync overload returns
 * null for a null source and creates its destination when none is given. Each copies the same
 * coupon fields: amount, buy limits, discount cap and type, master and gift links, the customer
 * and product contains values, and the Gardesh values. Each returns an already-completed task.
 * Only the business-side targets receive ContextGuid. The three list methods delegate to
 * MapperUtilities, and the element types pick the overload.
 */
using EntityCache.Business.Accounting.DiscountCoupon;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.DiscountCoupon
{
    public class CouponDiscountDetailMapper :
        IItemAsyncMapper<CouponDiscountDetailBusiness, CouponDiscountDetailBusiness>,
        IItemAsyncMapper<CouponDiscountDetailBusiness, WebDiscountCouponDetail>,
        IItemAsyncMapper<WebDiscountCouponDetail, CouponDiscountDetailBusiness>
    {
        /// <summary>
        /// The shared instance is exposed as Instans, so callers reach this mapper through that
        /// name rather than Instance.
        /// </summary>
        public static CouponDiscountDetailMapper Instans { get; private set; } = new CouponDiscountDetailMapper();

        /// <summary>
        /// The business-to-business copy. A new destination is built without a context argument, so
        /// ContextGuid is set explicitly on the next step.
        /// </summary>
        public Task<CouponDiscountDetailBusiness> MapAsync(string contextGuid, CouponDiscountDetailBusiness source, CouponDiscountDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new CouponDiscountDetailBusiness();
                }

                // ContextGuid takes the caller's value. Every other field is copied from source,
                // overwriting whatever a supplied destination held.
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
                destination.GardeshAffectiveDays = source.GardeshAffectiveDays;
                destination.GardeshStartPrice = source.GardeshStartPrice;
                destination.GardeshEndPrice = source.GardeshEndPrice;


                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// The business-to-web copy. It assigns no ContextGuid, so the web object carries only the
        /// coupon data and its Guid.
        /// </summary>
        public Task<WebDiscountCouponDetail> MapAsync(string contextGuid, CouponDiscountDetailBusiness source, WebDiscountCouponDetail destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new WebDiscountCouponDetail();
                }

                // The field list matches the business-to-business copy minus ContextGuid. A field
                // added to one direction has to be added to the others, or it will be dropped when
                // crossing between types.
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
                destination.GardeshAffectiveDays = source.GardeshAffectiveDays;
                destination.GardeshStartPrice = source.GardeshStartPrice;
                destination.GardeshEndPrice = source.GardeshEndPrice;


                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// The web-to-business copy. A null source returns null, and a missing destination is
        /// created with the parameterless constructor.
        /// </summary>
        public Task<CouponDiscountDetailBusiness> MapAsync(string contextGuid, WebDiscountCouponDetail source, CouponDiscountDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new CouponDiscountDetailBusiness();
                }

                destination.Guid = source.Guid;
                // The business object gets its context from the contextGuid argument, since
                // nothing in the web object is read for it.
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
                destination.GardeshAffectiveDays = source.GardeshAffectiveDays;
                destination.GardeshStartPrice = source.GardeshStartPrice;
                destination.GardeshEndPrice = source.GardeshEndPrice;


                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Business items are mapped to a business list through this instance's same-type overload.
        /// </summary>
        public Task<List<CouponDiscountDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<CouponDiscountDetailBusiness> source, List<CouponDiscountDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Business items become web details through the business-to-web overload, chosen by the
        /// destination list type.
        /// </summary>
        public Task<List<WebDiscountCouponDetail>> MapListAsync(string contextGuid, IEnumerable<CouponDiscountDetailBusiness> source, List<WebDiscountCouponDetail> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Web details become business items through the web-to-business overload. ContextGuid is
        /// set on each from contextGuid.
        /// </summary>
        public Task<List<CouponDiscountDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<WebDiscountCouponDetail> source, List<CouponDiscountDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
