/*
 * Gets and sets up product data for one cache context, keyed by contextGuid throughout.
 * GetFromWebService waits until the context's product and user-information repositories exist and
 * a sync token is present, then fetches only the products named in the local setting's custom
 * Android product lists. GetVat reads a decimal from one fixed metadata key on a product.
 * GetAttributeValue walks the product's attributes by Ordinal: with one usable level it creates
 * sub-products, otherwise it returns a de-duplicated list of attribute values ordered by Ordinal.
 */
#region Using

using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Business.Core;
using EntityCache.Interfaces;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

#endregion

namespace EntityCache.Business
{
    public partial class ProductBusiness : BaseBusiness<ProductBusiness>, IProduct, IProductCompact, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, ISyncFromClient2Server<ProductBusiness>, IDeliverableEntity, IEditableDelivery, IFileAttachment
    {
        public static async Task<ReturnedSaveFuncInfo> GetFromWebService(bool JustGetTime, string contextGuid, bool autoFixValidationErrors, CancellationToken token, EnSystem system = EnSystem.Client)
        {
            using (var jmnt = new JaegerMonitor("GetFromWebService")) {
                var returnValue = new ReturnedSaveFuncInfo();
                try {
                    UserInformationBusiness userInformation = await UserInformationBusiness.GetAsync(contextGuid);

                    // Polls every 500 ms, reloading user information on each pass, until both
                    // repositories are set and the sync token is non-empty; the loop has no exit
                    // other than this condition.
                    while (ClsCache.GetCache(contextGuid).CacheRepository.IProduct == null || ClsCache.GetCache(contextGuid).CacheRepository.IUserInformation == null || (userInformation?.SyncInfo?.Token ?? Guid.Empty) == Guid.Empty) {
                        userInformation = await UserInformationBusiness.GetAsync(contextGuid);
                        await Task.Delay(500);
                    }

                    await Task.Delay(500);
                    var loaclsetting = await LocalSettingBusiness.GetSettingAsync(contextGuid, token);
                    // Flattens the product GUIDs of every custom Android list, skipping lists
                    // whose ProductsGuids is null.
                    List<Guid>? androidSpecialProductSetting = loaclsetting?.Products?.CustomListPrdForAndroid?.Where(p => p.ProductsGuids != null).SelectMany(p => p.ProductsGuids)?.ToList();
                    // The fetch is skipped only when the settings chain yields null; an empty list
                    // is still passed on.
                    if (androidSpecialProductSetting != null) {
                        returnValue.AddReturnedValue(await GetFromWebService(false, contextGuid, autoFixValidationErrors, androidSpecialProductSetting, token, system));
                    }
                } catch (Exception ex) {
                    // Failures are recorded in the returned info and logged rather than rethrown,
                    // so callers must inspect the result.
                    returnValue.AddReturnedValue(ex);
                    Log.Error(ex, "");
                }
                return returnValue;
            }
        }

        public static async Task<decimal> GetVat(Guid guid, string contextGuid, CancellationToken token)
        {
            try {
                var metadata = await ClsCache.GetCache(contextGuid).CacheRepository.MetaData.GetAllAsync(new MetaDataFilter { EntityGuid = guid, EntityType = EntityPart.Product, Key = "درصد عوارض کالا" }, token, "");
                // SingleOrDefault throws when more than one entry matches, and that exception is
                // logged and rethrown; no entry or a null Value gives 0.
                return metadata?.SingleOrDefault()?.Value == null ? 0 : PacketParser.Utilities.ParseToDecimal(metadata.SingleOrDefault().Value);
            } catch (Exception ex) {
                Log.Error(ex, "");
                throw;
            }
        }
        public async Task<List<clsProductAttribute>?> GetAttributeValue(List<ProductAttributeBusiness>? attributeList, IEnumerable<ProductAttributeValueReportBusiness> attributeValueList)
        {
            try {
                // Highest-ordinal attribute, or null when the list is null or empty.
                var lastOrdinal = attributeList == null ? null : attributeList.OrderBy(q => q.Ordinal).LastOrDefault();
                // These are the values that belong to the final-level attribute's group.
                IEnumerable<ProductAttributeValueReportBusiness>? smallerOrdinal = attributeValueList.Where(q => q.GroupGuid == lastOrdinal!.Guid);

                ProductAttributeBusiness? smallerOrdinalAttribute = null;
                // The search starts one below the highest ordinal, e.g. ordinals 1, 2, 3 give a
                // first search value of 2.
                short maxOrdinal = lastOrdinal == null ? (short)0 : (short)(lastOrdinal.Ordinal - 1);
                // This counts down from the highest ordinal, starting just below that ordinal, and
                // takes the first attribute whose Ordinal equals the counter. The result stays
                // null when the highest ordinal is 1 or less.
                while (maxOrdinal > 0 && smallerOrdinalAttribute == null) {
                    smallerOrdinalAttribute = attributeList == null ? null : attributeList.FirstOrDefault(q => q.Ordinal == maxOrdinal);
                    maxOrdinal--;
                }

                // No lower-level attribute was found, so each value of the final-level group
                // becomes its own sub-product and nothing is returned.
                if (smallerOrdinalAttribute == null) {

                    // Sub-product codes extend the product code: Code "12" gives 12001, then
                    // 12002, 12003 for the following values.
                    var autocode = $"{Code}001";
                    long AutoCodeValue = autocode.ParseToLong(0);
                    foreach (var item in smallerOrdinal) {
                        await GenerateSubProductAsync(lastOrdinal!.Name + " " + item.Value, new List<clsProductAttributeRelation>() { new clsProductAttributeRelation(item.MasterGuid, item.ValueGuid) }, AutoCodeValue);

                        AutoCodeValue++;
                    }
                    return null;
                }

                var returnList = new List<clsProductAttribute>();

                // Restarting from the highest ordinal means later passes revisit the highest level
                // and the levels below it, so the same values can be added several times.
                maxOrdinal = lastOrdinal == null ? (short)0 : lastOrdinal.Ordinal;
                while (smallerOrdinalAttribute != null) {
                    // The body does not use item, so each group's values are added once per
                    // final-level value; an empty final-level group adds nothing here.
                    foreach (var item in smallerOrdinal) {
                        var result = attributeValueList.Where(q => q.GroupGuid == smallerOrdinalAttribute.Guid);
                        if (result != null && result.Any()) {
                            foreach (var item2 in result) {
                                returnList.Add(new clsProductAttribute(smallerOrdinalAttribute.Name + " " + item2.Value, item2.ValueGuid, smallerOrdinalAttribute.Ordinal));
                            }
                        }
                    }

                    smallerOrdinalAttribute = null;
                    while (maxOrdinal > 0 && smallerOrdinalAttribute == null) {
                        smallerOrdinalAttribute = attributeList == null ? null : attributeList.FirstOrDefault(q => q.Ordinal == maxOrdinal);
                        maxOrdinal--;
                    }
                }

                // The final-level values are appended last, carrying that attribute's ordinal.
                if (smallerOrdinal != null && smallerOrdinal.Any()) {
                    foreach (var item in smallerOrdinal) {
                        returnList.Add(new clsProductAttribute(lastOrdinal!.Name + " " + item.Value, item.ValueGuid, lastOrdinal.Ordinal));
                    }
                }

                // Grouping on name, value GUID and ordinal removes the repeats collected above,
                // then the results are sorted by ordinal; an empty list returns null.
                return returnList == null || !returnList.Any()
                    ? null
                    : (returnList.GroupBy(q => new { q.Name, q.AttributeValueGuid, q.Ordinal })
                        .Select(q => q.Key)
                        .OrderBy(q => q.Ordinal)
                        .Select(q => new clsProductAttribute(q.Name, q.AttributeValueGuid, q.Ordinal)).ToList())!;
            } catch (Exception ex) {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
