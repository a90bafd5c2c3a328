/*
 * Converts product attributes three ways: web entity to business object, business object to web
 * entity, and business object to business object. Each way copies the same scalar fields and then
 * maps the attribute's value list through ProductAttributeValueMapper. Mapped values are added to
 * a business destination through AddDetailListAsync, but they replace a web destination's DetList.
 * The list methods hand whole collections to MapperUtilities.MapListAsync and pass this mapper in.
 * Every single-item method logs any exception and rethrows it.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Mapping.BusinessMappers.Accounting.ProductAttrebutes;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    public class ProductAttributeMapper : IItemAsyncMapper<ProductAttributeBusiness, WebProductAttribute>, IItemAsyncMapper<ProductAttributeBusiness, ProductAttributeBusiness>, IItemAsyncMapper<WebProductAttribute, ProductAttributeBusiness>
    {
        /// <summary>
        /// The class has no instance fields, so this one shared instance can serve every caller,
        /// including other mappers.
        /// </summary>
        public static ProductAttributeMapper Instance { get; private set; } = new ProductAttributeMapper();

        /// <summary>
        /// Web to business: a caller-supplied destination is updated in place and returned, and a
        /// new one is built only when none is given.
        /// </summary>
        public async Task<ProductAttributeBusiness> MapAsync(string contextGuid, WebProductAttribute source, ProductAttributeBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                // A null source yields null even when a destination was passed, so callers must
                // use the return value rather than their own reference.
                if (source == null) { destination = null; return destination; }
                if (destination is null) { destination = new ProductAttributeBusiness(contextGuid); }
                // This is redundant for a freshly built object, but a reused destination may carry
                // another context's guid.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.Ordinal = source.Ordinal;
                destination.Slug = source.Slug;

                // When the source has no details, the destination's existing detail list is left
                // untouched rather than cleared.
                if (source?.DetList?.Any() == true)
                {
                    // Values are mapped into a fresh list first and then added, so a failure
                    // partway through mapping adds nothing.
                    var det = await ProductAttributeValueMapper.Instance.MapListAsync(contextGuid, source.DetList, new List<ProductAttributeValueBusiness>(), tranName, token);
                    await destination.AddDetailListAsync(det, token);
                }
                return destination;
            }
            catch (Exception ex)
            {
                // The empty message leaves the exception as the only logged content, and a bare
                // throw keeps the original stack trace for the caller.
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Business to web: this is the only Business-source overload with an optional destination,
        /// so MapAsync(ctx, business) with no destination resolves here and returns a
        /// WebProductAttribute.
        /// </summary>
        public async Task<WebProductAttribute> MapAsync(string contextGuid, ProductAttributeBusiness source, WebProductAttribute destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null) { destination = null; return destination; }
                if (destination is null) { destination = new WebProductAttribute(); }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.Ordinal = source.Ordinal;
                destination.Slug = source.Slug;

                // Mapping details
                if (source?.DetailList?.Any() == true)
                {
                    // The mapped list replaces DetList as a whole, unlike the business directions,
                    // which add to the existing details.
                    destination.DetList = await ProductAttributeValueMapper.Instance
                        .MapListAsync(contextGuid, source.DetailList,new List<WebProductAttributeValue>(), tranName, token);
                }

                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Business to business copy: the destination has no default, so the caller must name a
        /// ProductAttributeBusiness target, even a typed null, to reach this overload.
        /// </summary>
        public async Task<ProductAttributeBusiness> MapAsync(string contextGuid, ProductAttributeBusiness source, ProductAttributeBusiness destination, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null) { destination = null; return destination; }
                if (destination is null) { destination = new ProductAttributeBusiness(contextGuid); }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.Ordinal = source.Ordinal;
                destination.Slug = source.Slug;

                if (source?.DetailList?.Any() == true)
                {
                    var det = await ProductAttributeValueMapper.Instance.MapListAsync(contextGuid, source.DetailList,new List<ProductAttributeValueBusiness>(), tranName, token);
                    await destination.AddDetailListAsync(det, token);
                }
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Only this list overload has an optional destination, so the Business-source list
        /// overloads are chosen by the declared type of the destination passed in.
        /// </summary>
        public Task<List<ProductAttributeBusiness>> MapListAsync(string contextGuid, IEnumerable<WebProductAttribute> source, List<ProductAttributeBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
        }
        public Task<List<WebProductAttribute>> MapListAsync(string contextGuid, IEnumerable<ProductAttributeBusiness> source, List<WebProductAttribute> destination, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
        }

        public Task<List<ProductAttributeBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductAttributeBusiness> source, List<ProductAttributeBusiness> destination, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
        }
    }
}
