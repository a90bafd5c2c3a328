/*
 * Converts product-attribute relations, each tying a product to an attribute and one of that
 * attribute's values. It handles three directions: business to web, business to business, and web
 * to business. Only business-to-web does real asynchronous work. After copying the three keys, it
 * loads the attribute through ProductAttributeBusiness.GetAsync to fill in the readable attribute
 * title and value name. The other two directions copy the keys, stamp the context and return
 * completed tasks. Three MapListAsync overloads, chosen by source element type and destination
 * list type, hand lists to MapperUtilities with this mapper.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.ProductAttrebutes;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.ProductAttrebutes
{
    public class ProductAttributeRelationMapper : IItemAsyncMapper<ProductAttributeRelationBusiness, WebProductAttributeRelation>,
         IItemAsyncMapper<ProductAttributeRelationBusiness, ProductAttributeRelationBusiness>,
         IItemAsyncMapper<WebProductAttributeRelation, ProductAttributeRelationBusiness>

    {
        public ProductAttributeRelationMapper()
        { }

        public async Task<WebProductAttributeRelation> MapAsync(string contextGuid,
            ProductAttributeRelationBusiness source, WebProductAttributeRelation destination = default, string tranName = "",
            CancellationToken token = default)
        {
            try
            {

                // A null source returns null even when a destination was supplied.
                if (source is null)
                {
                    destination = null;
                    return destination;
                }

                if (destination is null)
                {
                    // The web shape carries no context, so this direction sets no ContextGuid.
                    destination = new WebProductAttributeRelation();
                }

                destination.ProductGuid=source.ProductGuid;
                destination.AttributeValueGuid=source.AttributeValueGuid;
                destination.AttributeGuid=source.AttributeGuid;

                // The caller's context, token and transaction name are passed on, so the lookup
                // runs in the same context and under the same named transaction.
                var prodAttribute = await ProductAttributeBusiness.GetAsync(contextGuid, source.AttributeGuid, token, tranName);
                // If no attribute is found for AttributeGuid, the title becomes the empty string
                // instead of null.
                destination.AttributeTitle=prodAttribute?.Name??"";
                // The value name is looked up only when the attribute was found. If it was not,
                // this block is skipped and AttributeValue keeps whatever the destination already
                // held, which is its default on a new object.
                if (prodAttribute is not null)
                {
                    // The match is on Guid. With no match the value is null and the name becomes
                    // "". If several entries share the Guid, the first one in DetailList wins.
                    var value=prodAttribute.DetailList.FirstOrDefault(p=>p.Guid==source.AttributeValueGuid);
                    destination.AttributeValue = value?.Name ?? "";
                }

                return destination;
            }
            catch (Exception ex)
            {
                // The exception, including one from the awaited lookup, is logged with an empty
                // message and rethrown.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<ProductAttributeRelationBusiness> MapAsync(string contextGuid,
            ProductAttributeRelationBusiness source, ProductAttributeRelationBusiness destination = default, string tranName = "",
            CancellationToken token = default)
        {
            try
            {

                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    destination = new ProductAttributeRelationBusiness(contextGuid);
                }

                // The context is replaced on every call, so a reused destination follows the
                // caller's context.
                destination.ContextGuid = contextGuid;
                destination.ProductGuid=source.ProductGuid;
                destination.AttributeValueGuid=source.AttributeValueGuid;
                destination.AttributeGuid=source.AttributeGuid;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Only the three keys are read from the web object. AttributeTitle and AttributeValue are
        /// not carried back, because the business side stores keys only.
        /// </summary>
        public Task<ProductAttributeRelationBusiness> MapAsync(string contextGuid,
            WebProductAttributeRelation source, ProductAttributeRelationBusiness destination = default, string tranName = "",
            CancellationToken token = default)
        {
            try
            {

                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    destination = new ProductAttributeRelationBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.ProductGuid=source.ProductGuid;
                destination.AttributeValueGuid=source.AttributeValueGuid;
                destination.AttributeGuid=source.AttributeGuid;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// This single shared mapper is created at type initialization.
        /// </summary>
        public static ProductAttributeRelationMapper Instance { get; private set; } = new ProductAttributeRelationMapper();

        /// <summary>
        /// Business sources paired with a list of WebProductAttributeRelation select the
        /// business-to-web MapAsync, which performs a lookup for each item.
        /// </summary>
        public Task<List<WebProductAttributeRelation>> MapListAsync(string contextGuid, IEnumerable<ProductAttributeRelationBusiness> source,
            List<WebProductAttributeRelation> destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }

        /// <summary>
        /// Business sources paired with a business list select the plain copy.
        /// </summary>
        public Task<List<ProductAttributeRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductAttributeRelationBusiness> source,
            List<ProductAttributeRelationBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }
        /// <summary>
        /// Web sources select the web-to-business overload, which keeps only the keys.
        /// </summary>
        public Task<List<ProductAttributeRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<WebProductAttributeRelation> source,
            List<ProductAttributeRelationBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

    }


}
