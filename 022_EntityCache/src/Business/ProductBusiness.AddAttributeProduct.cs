/*
 * Expands this product into attribute-based variant products and works out which values of the
 * highest-ordinal attribute to return. SaveAttributesAsync pairs each non-null attribute with its
 * values, builds one variant per pair from this product's settings, and hands each to
 * AddAttributeProductAsync. That method copies this product's group relations, prices and
 * GuidVahed onto the variant and appends it to the shared _attributes list. Both methods create
 * _attributes on demand, so neither depends on the other having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using EntityCache.Business.Core;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Business.Products;
using EntityCache.Mapping.BusinessMappers.Accounting.Product;
using PacketParser.Entities;

namespace EntityCache.Business
{
    public partial class ProductBusiness : BaseBusiness<ProductBusiness>, IProduct 
    {
        /// <summary>
        /// Adds the variants first and only then computes the returned attribute list. The first
        /// tuple item holds the top-ordinal attribute's values, deduplicated and, when an attribute
        /// sits one ordinal lower, restricted to values whose AttributeValueGuid also appears under
        /// it.
        /// </summary>
        private async Task<
                     Tuple<
                     List<clsProductAttribute>,
                     List<ProductBusiness>
                     >
                     >
                     SaveAttributesAsync(
            List<ProductAttributeBusiness> attributeList,
            IEnumerable<ProductAttributeValueReportBusiness> attributeValueList)

        {
            if (_attributes == null)
                _attributes = new List<ProductBusiness>();

            var newProductList = new List<ProductBusiness>();
            long addedCount = 0;

            // The query yields one variant for every attribute value whose MasterGuid equals the
            // attribute's Guid. The value itself is not read, so an attribute with three values
            // yields three variants with the same Ordinal and Barcode. NotChangedName keeps Name
            // only when AttributeBaseGuid is null.
            foreach (var det in
            from attribute in attributeList
            where attribute != null
            from attributeValue in attributeValueList.Where(q => q.MasterGuid == attribute.Guid)
            select new ProductBusiness
            {
                //for add Products
                GuidProductKind = GuidProductKind,
                NotChangedName = null == AttributeBaseGuid ? Name : "",
                GuidGroup = GuidGroup,
                GuidGroupSsystem = GuidGroupSsystem,
                Prefix = Prefix,
                Suffix = Suffix,
                Join = Join,
                StartAmount = 0,
                GuidProductKindReport = GuidProductKindReport,

                //for select Product
                AttributeBaseGuid = AttributeBaseGuid,
                Ordinal = Ordinal,
                AttributeOrdinal = attribute.Ordinal,
                Barcode = attribute.Measure,
            }
            )
            {
                // Variants are awaited one at a time and cannot be cancelled. A failure inside one
                // is logged there, and the loop goes on.
                await AddAttributeProductAsync(det, CancellationToken.None);
            }

            var attributeOrginalList = new List<clsProductAttribute>();

            // Max throws InvalidOperationException on an empty sequence, so attributeList must
            // hold at least one attribute.
            int maxOrdinal =
                        attributeList
                        .Max(q => q.Ordinal);

            var lastOrdinal =
                        attributeList
                        .FirstOrDefault(
                        q =>
                            q.Ordinal == maxOrdinal);

            if (null != lastOrdinal)
            {
                var lastProductAttributeValueList =
                            attributeValueList
                            .Where(q => q.MasterGuid == lastOrdinal.Guid);

                // With ordinals 1, 2 and 3, maxOrdinal is 3 and this picks the attribute with
                // ordinal 2. If there is a gap, as with 1 and 3, nothing matches and the
                // unfiltered branch is used.
                var smallerOrdinal =
                            attributeList
                            .FirstOrDefault(q => q.Ordinal == maxOrdinal - 1);

                // The join emits one row per matching pair. If the last attribute has values A and
                // B and the lower one has A twice, the join gives A, A. GroupBy collapses that to
                // a single A, and B is dropped.
                attributeOrginalList =
                    null == smallerOrdinal
                        ? lastProductAttributeValueList

                            .GroupBy(q => new { q.Name, q.AttributeValueGuid, q.Ordinal })
                            .Select(q => q.Key)
                            .Select(q => new clsProductAttribute(q.Name, q.AttributeValueGuid, q.Ordinal))
                            .ToList()
                        : lastProductAttributeValueList
                            .Join(
                                attributeValueList
                                .Where(q => q.MasterGuid == smallerOrdinal.Guid),
                            q => new { q.AttributeValueGuid },
                            w => new { w.AttributeValueGuid },
                            (q, w) =>
                                new
                                {
                                    q.Name,
                                    q.AttributeValueGuid,
                                    q.Ordinal
                                })
                            .GroupBy(q => new { q.Name, q.AttributeValueGuid, q.Ordinal })
                            .Select(q => q.Key)
                            .Select(q => new clsProductAttribute(q.Name, q.AttributeValueGuid, q.Ordinal))
                            .ToList();
            }

            return
                    Tuple.Create(attributeOrginalList, newProductList);
        }

        /// <summary>
        /// Errors are caught and logged rather than thrown. A det whose setup fails before the
        /// final Add is left out of _attributes.
        /// </summary>
        private async Task AddAttributeProductAsync(ProductBusiness det, CancellationToken token)
        {
            try
            {
                if (null == det)
                    return;

                if (_attributes == null)
                    _attributes = new List<ProductBusiness>();

                // Each group relation of this product is repeated on the variant by its GroupGuid.
                if (null != GroupList &&
                    GroupList.Any())
                    foreach (ProductGroupRelationBusiness item in GroupList)
                        det.AddToGroupRelationList(item.GroupGuid);

                // Prices are copied only when this product has some and the variant has none yet.
                // This keeps an existing price list on det from being extended a second time.
                if (null != PriceList &&
                    PriceList.Any() &&
                    !(det?.PriceList?.Any() ?? false))
                {
                    var priceList =
                        await ProductPriceRelationMapper.Instance.MapListAsync(
                            ContextGuid,
                            PriceList,
                            new List<ProductPriceRelationBusiness>(),
                            "",
                            token);

                    // The mapped prices are re-pointed at the variant's Guid before being
                    // attached, so they belong to det rather than to this product.
                    foreach (var price in priceList)
                        price.ProductGuid = det.Guid;

                    await det.AddRangeToPriceListAsync(priceList, token);
                }

                if (det.GuidVahed != GuidVahed)
                {
                    det.GuidVahed = GuidVahed;
                }

                // Appended only after groups, prices and unit are in place.
                _attributes.Add(det);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "اشتباه در سمت کلاینت");
            }
        }
    }
}
