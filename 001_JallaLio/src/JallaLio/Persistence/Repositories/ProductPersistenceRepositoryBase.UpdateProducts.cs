/*
 * Applies partial field updates to a batch of products inside a named transaction context. Each
 * input item names a product and carries key/value details; the product is loaded, marked as not
 * yet synced, and each detail is dispatched by key to a scalar field, a replacement of group
 * relations or an upsert of one technical-info row. This method itself never calls SaveChanges, so
 * changes are only tracked in the context obtained for the transaction name. Cancellation and
 * other failures are not rethrown but recorded in the returned result.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Selection;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Models;
using SignalRCoreConnectionCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    public abstract partial class ProductPersistenceRepositoryBase :
        PersistenceDetailRepository<ProductBusiness, Product>, IProductRepository
    {
        /// <summary>
        /// Returns an empty result for null or empty input; otherwise the result collects
        /// technical-info upsert results, a cancellation marker or the caught exception.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateProductsAsync(List<ProductUpdateBaseModel> originalList, string tranName, CancellationToken token)
        {
            // Disposed at method exit, so the monitor spans the whole batch, including both catch
            // paths.
            using var _mtbl = new JaegerMonitor();

            ReturnedSaveFuncInfo returnedSave = new ReturnedSaveFuncInfo();
            if (originalList == null || !originalList.Any())
                return returnedSave;

            try
            {
                // The context is fetched by transaction name, so the products, relation and
                // technical rows changed below all share the caller's transaction.
                var dbContextBase = await
                         this.dbContext.GetContextAsync(tranName, 300000).ConfigureAwait(false);

                Acc_ModelContext dbContext = (Acc_ModelContext)dbContextBase;

                foreach (var item in originalList)
                {
                    // Null items and items without details are skipped without touching their
                    // product.
                    if (item?.DetailList?.Any() ?? false)
                    {
                        var prd = await dbContext.Products.FindAsync(item.ProductGuid).ConfigureAwait(false);
                        // An unknown product guid is skipped silently; nothing is added to the
                        // result for it.
                        if (prd == null) continue;

                        // Set before any detail is applied, so a product is flagged NoSync and
                        // stamped even when every detail is null or ignored.
                        prd.ServerStatus = ServerStatusForClient.NoSync;
                        prd.Modified = DateTime.Now;

                        foreach (ProductUpdateDetailModel? t in item.DetailList)
                        {
                            if (t == null) continue;

                            // Each cast assumes the value matches the key's type; a mismatch
                            // throws, lands in the general catch and stops the rest of the batch.
                            // Keys not listed here are ignored.
                            switch (t.Key)
                            {
                                case EnProductUpdateKeys.Visitor1Percent:
                                    prd.BPercent1 = (decimal)t.Value;
                                    break;
                                case EnProductUpdateKeys.Visitor2Percent:
                                    prd.BPercent2 = (decimal)t.Value;
                                    break;
                                case EnProductUpdateKeys.Visitor3Percent:
                                    prd.BPercent3 = (decimal)t.Value;
                                    break;
                                case EnProductUpdateKeys.Visitor4Percent:
                                    prd.BPercent4 = (decimal)t.Value;
                                    break;
                                case EnProductUpdateKeys.DiscountPercent:
                                    prd.DiscountPercent = (decimal)t.Value;
                                    break;
                                case EnProductUpdateKeys.DiscountStartDate:
                                    prd.DiscountStartDate = (DateTime?)t.Value;
                                    break;
                                case EnProductUpdateKeys.DiscountEndDate:
                                    prd.DiscountEndDate = (DateTime?)t.Value;
                                    break;
                                case EnProductUpdateKeys.Special:
                                    prd.Special = (bool)t.Value;
                                    break;
                                case EnProductUpdateKeys.TaxClassGuid:
                                    // A null value clears the tax guid and sets IsTax to false;
                                    // any guid sets both, so the two fields stay consistent.
                                    prd.TaxGuid = t.Value == null ? null : (Guid?)t.Value;
                                    prd.IsTax = t.Value != null;
                                    break;
                                case EnProductUpdateKeys.GroupGuid:
                                    var groupList = (List<ProductGroupRelationBusiness>)t.Value;

                                    // This continue applies to the detail loop: a null or empty
                                    // group list keeps the product's existing relations rather
                                    // than clearing them.
                                    if (!(groupList?.Any() ?? false)) continue;

                                    // All current relations of the product are removed and then
                                    // replaced, so the list given acts as the complete new set
                                    // rather than an addition.
                                    var oldList = await dbContext.PrdGroupRelation
                                        .Where(q => q.ProductGuid == item.ProductGuid)
                                        .ToListAsync(token)
                                        .ConfigureAwait(false);

                                    if (oldList?.Any() ?? false)
                                        dbContext.RemoveRange(oldList);

                                    var newList = await _groupRepo.MapToDatabase.MapListAsync(ContextGuid, groupList, null, tranName, token)
                                        .ConfigureAwait(false);

                                    // Relations are forced onto this product whatever product guid
                                    // the mapped items carried.
                                    foreach (var rel in newList)
                                        rel.ProductGuid = item.ProductGuid;

                                    await dbContext.AddRangeAsync(newList, token).ConfigureAwait(false);
                                    break;
                                case EnProductUpdateKeys.TechnicalInfo:
                                    // Null values and values whose text is empty are skipped
                                    // without any lookup.
                                    if (t.Value == null || string.IsNullOrEmpty(t.Value.ToString())) continue;

                                    var value = (ProductTechnicalInfoUpdateModel)t.Value;

                                    // At most one row per product and technical type is expected;
                                    // SingleOrDefault throws if two exist, which ends the batch in
                                    // the general catch.
                                    var exist = await dbContext.PrdTechnicals
                                        .Where(q => q.ProductGuid == prd.Guid && q.TechnicalType == value.Ordinal)
                                        .SingleOrDefaultAsync(token)
                                        .ConfigureAwait(false);

                                    // When no row exists, a new active row is built with a fresh
                                    // guid, so the same call both inserts and updates.
                                    if (exist == null)
                                        exist = new PrdTechnical
                                        {
                                            TechnicalType = value.Ordinal,
                                            Code = "",
                                            Guid = Guid.NewGuid(),
                                            Modified = DateTime.Now,
                                            ProductGuid = prd.Guid,
                                            Status = true
                                        };

                                    exist.Name = value.TechnicalInfoTitle;

                                    // The row is matched on product guid and technical type, and
                                    // each upsert result is appended to the returned result, one
                                    // per technical detail.
                                    returnedSave.AddReturnedValue(
                                            await dbContext.AddOrUpdateAsync(exist, exist.ProductGuid, exist.TechnicalType)
                                                           .ConfigureAwait(false)
                                    );

                                    break;
                            }
                        }
                        // Marks the whole product entity as modified, covering the NoSync flag and
                        // time stamp even when no scalar field changed.
                        dbContext.Products.Update(prd);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported through the result instead of propagating to the
                // caller.
                returnedSave.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                // Any other failure is logged and stored in the result; products already handled
                // earlier in the loop are not undone here.
                WebErrorLog.Instance.StartLog(ex);
                returnedSave.AddReturnedValue(ex);
            }

            return returnedSave;
        }
    }
}
