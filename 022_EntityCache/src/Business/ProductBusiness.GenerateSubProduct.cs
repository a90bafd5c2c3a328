/*
 * Builds sub-products of this product from a chosen set of attribute value guids.
 * GenerateSubProductAsync loads the context's attribute values, keeps the chosen ones, resolves
 * their master attributes and passes them to GenerateAttributeListByOrdinalAsync. When no
 * attribute sits below the highest ordinal, that method creates the sub-products itself, one per
 * value. Otherwise it returns a deduplicated, ordinal-sorted list of named values, which
 * GenerateAttributeNameAsync turns into name entries, each becoming one sub-product with its
 * attribute relations. Codes for new sub-products count upward from this product's Code followed
 * by "001".
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.ProductAttrebutes;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using PacketParser.Exceptions;
using PacketParser.Utility;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Core;
using EntityCache.Interfaces;

namespace EntityCache.Business
{
    public partial class ProductBusiness : BaseBusiness<ProductBusiness>, IProduct, IProductCompact, IHasJustGuid, IDeliverableEntity, IEditableDelivery, IFileAttachment, IProductMicro
    {
        public async Task<Tuple<List<clsProductAttribute>, List<ProductBusiness>>> GenerateAttributeListByOrdinalAsync(List<ProductAttributeBusiness> attributeList, IEnumerable<ProductAttributeValueReportBusiness> attributeValueList, CancellationToken token = new(), string tranName = "")
        {
            try
            {
                // The attribute with the highest Ordinal drives the rest, and its values decide
                // which lower values get collected.
                ProductAttributeBusiness lastOrdinal = attributeList?.OrderBy(q => q.Ordinal).LastOrDefault();

                var currentAttributeValueList = attributeValueList.Where(q => q.MasterGuid == lastOrdinal.Guid);
                ProductAttributeBusiness smallerOrdinal = null;

                short maxOrdinal = lastOrdinal?.Ordinal ?? 0;

                // Steps down one ordinal at a time, skipping gaps, until an attribute is found or
                // ordinal 0 has been checked; e.g. top ordinal 3 with attributes at 3 and 1 checks
                // 2, then 1, leaving maxOrdinal at 1.
                while (maxOrdinal > 0 && smallerOrdinal == null)
                {
                    smallerOrdinal = attributeList.FirstOrDefault(q => q.Ordinal == maxOrdinal - 1);
                    maxOrdinal--;
                }

                // No attribute below the top one, so sub-products are created directly, one per
                // value of the top attribute, each linked by a single relation.
                if (smallerOrdinal == null)
                {
                    List<ProductBusiness> masterProductBusinessList = new();

                    // e.g. Code "12" gives 12001 as the first sub-product code.
                    var masterProductCode = $"{Code}001";

                    long masterProductCodeLong = masterProductCode.ParseToLong();

                    foreach (var po in currentAttributeValueList)
                    {
                        ProductBusiness masterProductBusiness = await GenerateSubProductAsync($"{lastOrdinal.Name} {po.Value}", new List<clsProductAttributeRelation>() { new clsProductAttributeRelation(po.MasterGuid, po.ValueGuid) }, masterProductCodeLong);

                        masterProductBusinessList.Add(masterProductBusiness);

                        // The next code follows the code of the product just created, so a
                        // returned product with a different code shifts the numbering; a null
                        // result just advances by one.
                        masterProductCodeLong = (masterProductBusiness?.Code ?? masterProductCodeLong) + 1;
                    }

                    // Item1 is null in this branch, which the caller reads as having no attribute
                    // list to combine.
                    return new Tuple<List<clsProductAttribute>, List<ProductBusiness>>(null, masterProductBusinessList);
                }

                List<clsProductAttribute> nullValueList = new();

                // Resetting restarts the downward walk just below the top ordinal, so the first
                // lower attribute is visited twice; e.g. top 3 with attributes 2 and 1 visits 2,
                // 2, then 1.
                maxOrdinal = lastOrdinal?.Ordinal ?? 0;

                while (smallerOrdinal != null)
                {
                    // po is not used here; the loop only makes lower values depend on the top
                    // attribute having at least one value, and adds the same entries once per top
                    // value.
                    foreach (var po in currentAttributeValueList)
                    {
                        var smallerAttributeValueList = attributeValueList.Where(q => q.MasterGuid == smallerOrdinal.Guid);

                        if (smallerAttributeValueList != null && smallerAttributeValueList.Any())
                        {
                            foreach (var spo in smallerAttributeValueList)
                            {
                                // Each entry's Name is the attribute name, a space, then the value
                                // text.
                                nullValueList.Add(new clsProductAttribute($"{smallerOrdinal.Name} {spo.Value}", spo.ValueGuid, smallerOrdinal.Ordinal));
                            }
                        }
                    }

                    smallerOrdinal = null;

                    while (maxOrdinal > 0 && smallerOrdinal == null)
                    {
                        smallerOrdinal = attributeList.FirstOrDefault(q => q.Ordinal == maxOrdinal - 1);
                        maxOrdinal--;
                    }
                }

                if (currentAttributeValueList != null && currentAttributeValueList.Any())
                {
                    foreach (var po in currentAttributeValueList)
                    {
                        nullValueList.Add(new clsProductAttribute($"{lastOrdinal.Name} {po.Value}", po.ValueGuid, lastOrdinal.Ordinal));
                    }
                }

                if (nullValueList == null || !nullValueList.Any()) return null;

                // Grouping on name, value guid and ordinal collapses the repeats from the walk and
                // the outer loop, then sorts ascending by ordinal so the lowest attribute comes
                // first.
                var rsList = nullValueList.GroupBy(q => new { q.Name, q.AttributeValueGuid, q.Ordinal }).Select(q => q.Key).OrderBy(q => q.Ordinal).Select(q => new clsProductAttribute(q.Name, q.AttributeValueGuid, q.Ordinal)).ToList();

                return new Tuple<List<clsProductAttribute>, List<ProductBusiness>>(rsList, null);
            }
            catch (Exception ex)
            {
                // Logs and rethrows with the original stack, so callers still receive the
                // exception.
                Log.Error(ex, "");
                throw;
            }
        }

        public async Task<List<ProductBusiness>> GenerateSubProductAsync(List<Guid> valueList, CancellationToken token = new(), string tranName = "")
        {
            try
            {
                // Returns null for empty input, and likewise below when no values are stored or
                // none match.
                if (valueList == null || !valueList.Any()) return null;

                IEnumerable<ProductAttributeValueReportBusiness> productAttributeValueList = await ProductAttributeValueBusiness.GetAllAsync(ContextGuid);

                if (productAttributeValueList == null || !productAttributeValueList.Any()) return null;

                var currentProductAttributeValueList = productAttributeValueList.Where(q => valueList.Contains(q.ValueGuid));

                if (currentProductAttributeValueList == null || !currentProductAttributeValueList.Any()) return null;

                // Masters are fetched concurrently, one task per matched value, and awaited
                // together.
                List<Task<ProductAttributeBusiness>> taskList = currentProductAttributeValueList?.Select(q => q.GetMasterAsync())?.ToList();

                ProductAttributeBusiness[] productAttributeBusinesses = await Task.WhenAll(taskList);

                // Distinct drops repeated masters under the type's equality, and the ordinal sort
                // fixes the order used downstream.
                productAttributeBusinesses = productAttributeBusinesses?.Distinct()?.OrderBy(q => q.Ordinal)?.ToArray();

                List<ProductBusiness> rsList = new();

                var masterEntities = productAttributeBusinesses?.ToList();

                var masterResult = await GenerateAttributeListByOrdinalAsync(masterEntities, currentProductAttributeValueList, token, tranName);
                var masterAttributeList = masterResult?.Item1;
                var tempMasterProductBusinessList = masterResult?.Item2;

                // Products already created by the single-attribute path are collected here.
                if (tempMasterProductBusinessList?.Any() ?? false)
                {
                    rsList.AddRange(tempMasterProductBusinessList);
                }

                // Without an attribute list there is nothing to combine, so the products gathered
                // so far, possibly none, are returned.
                if (!(masterAttributeList?.Any() ?? false)) return rsList;

                var minOrdinalMasterAttributeList = masterAttributeList.Min(q => q.Ordinal);

                List<clsProductAttributeName> attributeList = await GenerateAttributeNameAsync(masterAttributeList, minOrdinalMasterAttributeList);

                // This returns null rather than the empty rsList.
                if (attributeList == null || !attributeList.Any()) return null;

                // Numbering restarts at Code followed by "001", as in the single-attribute path.
                var masterProductCode = $"{Code}001";

                long masterProductCodeLong = masterProductCode.ParseToLong();

                foreach (var ai in attributeList)
                {
                    List<clsProductAttributeRelation> relationList = new();

                    foreach (var attributeValueGuid in ai.AttributeValueGuidList)
                    {
                        // Each value guid is looked up in the masters' DetailList to recover the
                        // attribute it belongs to; guids not found there are left out of the
                        // relations.
                        var attributeValue = productAttributeBusinesses?.SelectMany(q => q.DetailList)?.FirstOrDefault(q => q.Guid == attributeValueGuid);

                        if (attributeValue != null)
                        {
                            relationList.Add(new clsProductAttributeRelation(attributeValue.MasterGuid, attributeValueGuid));
                        }
                    }

                    ProductBusiness subProductBusiness = await GenerateSubProductAsync(ai.Name, relationList, masterProductCodeLong);
                    rsList.Add(subProductBusiness);

                    // Here codes advance by exactly one per entry, whatever code the created
                    // product ends up with.
                    masterProductCodeLong++;
                }

                return rsList;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
