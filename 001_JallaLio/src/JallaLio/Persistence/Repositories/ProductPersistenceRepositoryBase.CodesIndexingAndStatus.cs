/*
 * Reads products for indexing or in full detail, and changes a product's indexing type, discount
 * percent or status. Each method gets its context from the base repository's dbContext by
 * transaction name. When tranName is empty, the method owns that context and disposes it in
 * finally; with a name, the context is shared and stays open. The read methods rethrow failures,
 * turning two connection-related messages into OperationCanceledException. The update methods log
 * errors and return them inside a ReturnedSaveFuncInfo instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Global;
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;

namespace JallaLio.Persistence.Repositories
{
    public abstract partial class ProductPersistenceRepositoryBase : PersistenceDetailRepository<ProductBusiness, Entities.Product>, IProductRepository, IEditableDelivery
    {
        // Written by the repository that derives from this base.
        public abstract System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> ReNewAllCodesAsync(System.Threading.CancellationToken token = default, string tranName = "");
        public abstract System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> ReNewEmptyCodesAsync(System.Threading.CancellationToken token = default, string tranName = "");
        #region Selection

        /// <summary>
        /// Loads the products whose Guid is in guids, with their Technicals, and maps them to
        /// indexing models. When nothing matches, including an empty set, it returns null rather
        /// than an empty list, so callers must check for null.
        /// </summary>
        public async Task<IEnumerable<ProductForIndexingModel>> GetAllForIndexingAsync(HashSet<Guid> guids, CancellationToken token, string tranName)
        {
            var dbContext = (Acc_ModelContext)await base.dbContext.GetContextAsync(tranName);

            try
            {
                var acc = await dbContext.Products.Include(q => q.Technicals).Where(q => guids.Contains(q.Guid)).ToListAsync(token);
                
                if (acc == null || !acc.Any()) return null;

                return (await Mapper.MapListAsync(ContextGuid, acc, new List<ProductForIndexingModel>(), tranName, token));
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
				// Matching on message text makes a user cancellation or a closed connection
				// surface as OperationCanceledException, the same exception a cancelled token
				// gives. Any other error is logged and rethrown unchanged.
				if(ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
				{
					throw new OperationCanceledException();
				}
				else
				{
					WebErrorLog.Instance.StartLog(ex);
					throw;
				}
            }
            finally
            {
                // Only a context opened without a transaction name belongs to this call; a named
                // one must stay open for the rest of the transaction.
                if (string.IsNullOrEmpty(tranName)) await dbContext.DisposeAsync();
            }
        }

        /// <summary>
        /// Sets IndexingType for many products with one SQL statement. The guids are first stored
        /// through StimulQueryBusiness, and the id that save returns (result.value) selects them in
        /// the update's subquery.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateIndexTypeAsync(HashSet<Guid> guids, EnProductIndex mode, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            Acc_ModelContext dbContext = null;

            try
            {
                dbContext = (Acc_ModelContext)await base.dbContext.GetContextAsync(tranName);
                
                var result = await StimulQueryBusiness.SaveAsync(ContextGuid, guids, token, tranName);
                res.AddReturnedValue(result);
                res.throwExceptionIfError();

                // Pending tracked changes on this context are saved before the raw SQL update
                // runs.
                await dbContext.SaveChangesAsync(token);

                // The mode is cast to short and written into the SQL text. For example, a mode
                // with value 2 and a returned id of 15 gives IndexingType=2 for every StimulQuery
                // row whose RefrencedId=15.
                var query = $@"Update Acc_Product set IndexingType={(short)mode} Where Guid in (Select Guid From StimulQuery where RefrencedId={result.value})";
                res.AddReturnedValue(await dbContext.ExecuteNoneQueryAsync(query, null, tranName: tranName, token: token, commandType: System.Data.CommandType.Text));

            }
            catch (OperationCanceledException) { res.AddErrorTokenIsCancelled(); }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName) && dbContext != null) await dbContext.DisposeAsync();
            }

            return res;
        }

        /// <summary>
        /// Applies per-product discount percents given as (product guid, new percent) pairs. Null
        /// or empty changes return an empty result without opening a context.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateDiscountPercentAsync(List<Tuple<Guid, decimal>> changes, CancellationToken token, string tranName)
        {
            using var m = new JaegerMonitor();

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            if (changes?.Any() != true) return res;

            Acc_ModelContext dbContext = null;
            try
            {
                dbContext = (Acc_ModelContext)await base.dbContext.GetContextAsync(tranName);

                foreach (var item in changes)
                {
                    // Checked before each item. Returning here skips the SaveChangesAsync below,
                    // so with no transaction name the items already changed are discarded when the
                    // context is disposed.
                    if (IsDisposed || token.IsCancellationRequested) return res.AddErrorTokenIsCancelled();

                    // Null tuples and empty guids are skipped, not reported.
                    if ((item?.Item1 ?? Guid.Empty) == Guid.Empty) continue;

                    var acc = await dbContext.Products.FindAsync(item.Item1);

                    // An unchanged percent is skipped so ServerStatus and Modified are not
                    // touched. For example, a stored 10 with a requested 10 continues, while a
                    // requested 12 falls through to the update.
                    if ((acc?.DiscountPercent ?? 0) == item.Item2) continue;

                    acc.DiscountPercent = item.Item2;
                    // Marks the row ServerReceived and stamps Modified with local time, the same
                    // stamping UpdateStatusAsync does.
                    acc.ServerStatus = ServerStatusForClient.ServerReceived;
                    acc.Modified = DateTime.Now;
                    // Without a transaction name the changes are saved here; otherwise saving
                    // them is left to whoever saves this context.
                    dbContext.Products.Update(acc);
                }
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.SaveChangesAsync(token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { res.AddErrorTokenIsCancelled(); }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName) && dbContext != null) await dbContext.DisposeAsync();
            }

            return res;
        }
        
        /// <summary>
        /// Builds a full ProductBusiness. It maps the row, then adds its group relations and prices
        /// from the injected repositories. For a Variation product it also adds attribute relations
        /// and every child whose MasterGuid equals guid. It returns null when the guid is not
        /// found.
        /// </summary>
        public override async Task<ProductBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using var m = new JaegerMonitor();

            Acc_ModelContext dbContext = null;
            try
            {
                dbContext = (Acc_ModelContext)await base.dbContext.GetContextAsync(tranName);

                var acc = await dbContext.Products.FindAsync(guid);
                if (acc == null) return null;
                ProductBusiness mappedData = await MapFromDatabase.MapAsync(ContextGuid, acc, null, tranName, token);


                //--------------Group--------------
                var dbGrpList = await _groupRepo.GetAllAsync(guid, null, token, tranName);
                if (dbGrpList?.Any() == true) mappedData.AddRangeToGroupRelationList(dbGrpList, true);


                //--------------Price--------------
                var dbPriceList = await _priceRepo.GetAllAsync(new ProductPriceRelationFilter() { ProductGuid = guid }, token, tranName);
                if (dbPriceList?.Any() == true) await mappedData.AddRangeToPriceListAsync(dbPriceList?.ToList(), token);

                //--------------Attribute--------------
                if (mappedData.Kind == EnProductKind.Variation)
                {

                    //--------------Variation--------------                                       
                    var priceType = await dbContext.ProductPriceLevel.FirstOrDefaultAsync(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == 1);
                    // The first and second sell price levels by Ordinal feed VariationPrice and
                    // VariationPrice2. If a level does not exist, the matching price is left unset
                    // for every child.
                    var priceType2 = await dbContext.ProductPriceLevel.FirstOrDefaultAsync(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == 2);
                    var dbAttList = await _relationRepo.GetAllWithMasterProductGuidAsync(mappedData.Guid, token, tranName);
                    if (dbAttList?.Any() == true) await mappedData.AddAttributeRelationListAsync(dbAttList, token);

                    // Children are loaded with their stock and price relations, so amounts and
                    // prices below are read from memory without further queries.
                    var dbElements = await dbContext.Products
                       .Include(q => q.PrdAnbarRelations)
                       .Include(q => q.ProductPriceRelation)
                       .Where(q => q.MasterGuid == guid)
                       .ToListAsync(token);
                    if (dbElements?.Any() == true)
                    {
                        foreach (var item in dbElements)
                        {
                            ProductBusiness mappedVariation = await MapFromDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                            // Amount is the total across all stock relations. For example, 3 and 5
                            // give 8, and no relations give 0.
                            mappedVariation.Amount = item.PrdAnbarRelations.Sum(x => x.Amount);

                            // SingleOrDefault allows at most one price per level and throws on
                            // more. No price for the level gives 0.
                            if (priceType != null) mappedVariation.VariationPrice = item.ProductPriceRelation.SingleOrDefault(q => q.PriceLevelGuid == priceType.Guid)?.Price ?? 0;
                            if (priceType2 != null) mappedVariation.VariationPrice2 = item.ProductPriceRelation.SingleOrDefault(q => q.PriceLevelGuid == priceType2.Guid)?.Price ?? 0;

                            //--------------Group--------------
                            dbGrpList = await _groupRepo.GetAllAsync(item.Guid, null, token, tranName);
                            if (dbGrpList?.Any() == true) mappedVariation.AddRangeToGroupRelationList(dbGrpList, true);
                                                        
                            //--------------Price--------------
                            dbPriceList = await _priceRepo.GetAllAsync(new ProductPriceRelationFilter() { ProductGuid = item.Guid }, token, tranName);
                            if (dbPriceList?.Any() == true) await mappedVariation.AddRangeToPriceListAsync(dbPriceList?.ToList(), token);

                            // Each child, once mapped with its own groups and prices, is attached
                            // to the master product.
                            await mappedData.AddAttributeAsync(mappedVariation, token);
                        }
                    }

                }

                return mappedData;
            }
            catch (ThreadAbortException) { throw; }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
				// Same message-based mapping to OperationCanceledException as in
				// GetAllForIndexingAsync.
				if(ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
				{
					throw new OperationCanceledException();
				}
				else
				{
					WebErrorLog.Instance.StartLog(ex);
					throw;
				}
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await dbContext.DisposeAsync();
            }
        }

        /// <summary>
        /// Sets Status on one product and stamps ServerStatus and Modified. A missing guid returns
        /// an empty result with no error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateStatusAsync(Guid guid, bool newStatus, CancellationToken token, string tranName)
        {
            using var m = new JaegerMonitor();
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            Acc_ModelContext dbContext = null;
            try
            {
                dbContext = (Acc_ModelContext)await base.dbContext.GetContextAsync(tranName);

                var acc = await dbContext.Products.FindAsync(guid);

                if (acc == null) return res;

                acc.Status = newStatus;
                acc.ServerStatus = ServerStatusForClient.ServerReceived;
                acc.Modified = DateTime.Now;
                // As with the discount update, the change is saved here only without a
                // transaction name.
                dbContext.Products.Update(acc);
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.SaveChangesAsync(token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { res.AddErrorTokenIsCancelled(); }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName) && dbContext != null) await dbContext.DisposeAsync();
            }

            return res;

        }

        /// <summary>
        /// This base version does nothing and returns an empty result; being virtual, it can be
        /// overridden by a derived repository.
        /// </summary>
        public virtual Task<ReturnedSaveFuncInfo> UpdateMasterProductAmountAsync(Guid? guid, CancellationToken token, string tranName) => Task.FromResult(new ReturnedSaveFuncInfo());

        #endregion

    }
}
