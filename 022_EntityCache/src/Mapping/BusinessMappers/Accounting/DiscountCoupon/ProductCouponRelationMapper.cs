/*
 * Maps product-to-coupon relations between business objects and their web transfer form, in both
 * directions, and also copies one business object into another. Each item mapping copies product,
 * coupon detail, quantity and type, and business-side targets also receive the contextGuid
 * argument. Null sources give null results. Otherwise an existing destination is filled in place
 * or a fresh one is made. List mappings forward to the MapListAsync extension with this mapper.
 */
using EntityCache.Business.Accounting.DiscountCoupon;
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
    public class ProductCouponRelationMapper
        : IItemAsyncMapper<ProductCouponRelationBusiness, ProductCouponRelationBusiness>
        , IItemAsyncMapper<ProductCouponRelationBusiness, WebProductCouponRelation>
        , IItemAsyncMapper<WebProductCouponRelation, ProductCouponRelationBusiness>
    {
        /// <summary>
        /// Every access builds a fresh mapper, which behaves the same each time because the class
        /// keeps no fields.
        /// </summary>
        public static ProductCouponRelationMapper Instance => new ProductCouponRelationMapper();

        public Task<ProductCouponRelationBusiness> MapAsync(string contextGuid,
            ProductCouponRelationBusiness source,
            ProductCouponRelationBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // Null in, null out: the method returns at once without allocating a destination
                // or touching a supplied one.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new business object receives contextGuid through its constructor, and the
                // following line sets it again so a reused destination gets it too.
                destination = destination == null ? new ProductCouponRelationBusiness(contextGuid) : destination;

                destination.ContextGuid = contextGuid;
                destination.ProductGuid = source.ProductGuid;
                destination.DiscountCouponDetailGuid = source.DiscountCouponDetailGuid;
                // Quantity is copied as is; for example a source quantity of 3 leaves the
                // destination at 3, with no range check here.
                destination.Quantity = source.Quantity;
                destination.Type = source.Type;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Because the method is not async, an exception here propagates directly to the
                // caller after logging, instead of being stored in a returned task.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<WebProductCouponRelation> MapAsync(string contextGuid,
            ProductCouponRelationBusiness source,
            WebProductCouponRelation destination = null,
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

                // A supplied web destination keeps any members this mapping does not assign; only
                // the four relation values are overwritten.
                destination = destination == null ? new WebProductCouponRelation() : destination;

                destination.ProductGuid = source.ProductGuid;
                destination.DiscountCouponDetailGuid = source.DiscountCouponDetailGuid;
                destination.Quantity = source.Quantity;
                destination.Type = source.Type;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<ProductCouponRelationBusiness> MapAsync(string contextGuid,
            WebProductCouponRelation source,
            ProductCouponRelationBusiness destination = null,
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

                destination = destination == null ? new ProductCouponRelationBusiness(contextGuid) : destination;

                // The business copy's context comes from the contextGuid argument, as this mapping
                // reads no context value from the web relation.
                destination.ContextGuid = contextGuid;
                destination.ProductGuid = source.ProductGuid;
                destination.DiscountCouponDetailGuid = source.DiscountCouponDetailGuid;
                destination.Quantity = source.Quantity;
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
        /// List form of the business-to-business copy; source, this mapper, contextGuid,
        /// destination and tranName go to the MapListAsync extension.
        /// </summary>
        public Task<List<ProductCouponRelationBusiness>> MapListAsync(string contextGuid,
            IEnumerable<ProductCouponRelationBusiness> source,
            List<ProductCouponRelationBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
            => source.MapListAsync(contextGuid, this, destination, tranName);

        /// <summary>
        /// List form of business-to-web mapping, delegated the same way.
        /// </summary>
        public Task<List<WebProductCouponRelation>> MapListAsync(string contextGuid,
            IEnumerable<ProductCouponRelationBusiness> source,
            List<WebProductCouponRelation> destination = null,
            string tranName = "",
            CancellationToken token = default)
            => source.MapListAsync(contextGuid, this, destination, tranName);

        public Task<List<ProductCouponRelationBusiness>> MapListAsync(string contextGuid,
            IEnumerable<WebProductCouponRelation> source,
            List<ProductCouponRelationBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
            => source.MapListAsync(contextGuid, this, destination, tranName);
    }
}
