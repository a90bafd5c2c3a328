/*
 * Saves product business objects through an Entity Framework Core context and reads back a
 * product's variation children. SaveAsync first takes the lowest attribute prices for two sell
 * price levels, then maps and upserts the product, saves its price and group lists, and
 * reactivates an inactive master product. For variation products it also rebuilds the attribute
 * relations and saves each attribute child. Each step's result goes into one ReturnedSaveFuncInfo,
 * and the method stops at the first step that reports an error. GetVariationProductAsync throws on
 * failure, while SaveAsync reports failures in its returned result.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using JallaLio.Model;
using JallaLio.Entities;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Products;
using EntityCache.Business;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Products;
using JallaLio.Persistence.Repositories.Accounting;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Business.Products;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;

namespace JallaLio.Persistence.Repositories
{
    public abstract partial class ProductPersistenceRepositoryBase :
       PersistenceDetailRepository<ProductBusiness, Product>,
               IProductRepository,
               IEditableDelivery

    {
        #region Function

        #region IPersistenceRepository

        /// <summary>
        /// Saves the product and everything hanging off it. Exceptions are not rethrown:
        /// cancellation and other failures are both turned into errors inside the returned result,
        /// so callers must check HasError.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ProductBusiness item, CancellationToken token, string tranName)
        {
            // The using declaration keeps the monitor open for the whole save, and it is disposed
            // when the method exits on any path.
            using var _monitor = new JaegerMonitor("SaveAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs", 60000);
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // The context is requested for the transaction named by tranName and is not
                // disposed in this method, unlike in GetVariationProductAsync.
                Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "SaveAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs", 159).ConfigureAwait(false);
                // Price derivation runs only when attributes exist, and a null ProductAttributes
                // counts as empty.
                if (item.ProductAttributes?.Any() ?? false)
                {
                    // SingleOrDefaultAsync throws if more than one Sell level has ordinal 1. That
                    // exception is caught below and reported as an error. For example, if the
                    // attributes hold prices 120, 95 and 110 for this level, the first sell price
                    // becomes 95.
                    var priceType = await dbcontext.ProductPriceLevel
                      .SingleOrDefaultAsync(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == 1).ConfigureAwait(false);
                    if (priceType != null)
                    {
                        // Collects the price entries of every attribute that belong to this level.
                        var sellPrelist = item.ProductAttributes?.SelectMany(q => q.PriceList)
                                     ?.Where(q => q.PriceLevelGuid == priceType.Guid)
                                     ?.ToList();
                        // Min throws on an empty sequence, so it is called only when at least one
                        // matching price was found.
                        if (sellPrelist != null && sellPrelist.Any())
                            await item.UpdateFirstSellAsync(EnSystem.Acc, sellPrelist.Min(q => q.Price), token, tranName).ConfigureAwait(false);
                    }
                    // The same lookup is repeated for the Sell level with ordinal 2.
                    priceType = await dbcontext.ProductPriceLevel
                        .SingleOrDefaultAsync(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == 2).ConfigureAwait(false);
                    if (priceType != null)
                    {
                        var sellPrelist = item.ProductAttributes?.SelectMany(q => q.PriceList)
                                     ?.Where(q => q.PriceLevelGuid == priceType.Guid)
                                     ?.ToList();
                        if (sellPrelist != null && sellPrelist.Any())
                            item.UpdatePrice(priceType.Guid, sellPrelist.Min(q => q.Price), EnPriceLevelType.SystemDefault, token, tranName);
                    }
                }
                // Mapping runs after the price steps, so whatever they changed on item is what
                // gets mapped and stored.
                Product val = await Mapper.MapAsync(ContextGuid, item, new Product(), tranName, token).ConfigureAwait(false);
                // Upserts the product keyed by item.Guid. An error here stops the save before any
                // price, group or child rows are written.
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(val, new object[] { item.Guid }).ConfigureAwait(false), ReturnedState.Trusted, "SaveAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs", 180);
                if (ret.HasError)
                    return ret;
                // The product's price list is stored under its own Guid; a null list is passed
                // through as null.
                ret.AddReturnedValue(await _priceRepo.SaveAsync(item.PriceList?.ToList(), item.Guid, token, tranName).ConfigureAwait(false), ReturnedState.Trusted, "SaveAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs", 183);
                if (ret.HasError)
                    return ret;
                ret.AddReturnedValue(await SaveGroupListAsync(item.GroupList?.ToList(), item.Guid, token, tranName).ConfigureAwait(false), ReturnedState.Trusted, "SaveAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs", 186);
                if (ret.HasError)
                    return ret;
                // When an active product has a master, an inactive master is switched back on,
                // marked Wait and stamped with local time. Update only marks the entity in the
                // context; no save is issued here.
                if (item?.MasterGuid != null && item.MasterGuid != Guid.Empty && item.Status)
                {
                    var en = await dbcontext.Products.FindAsync(new object[] { item.MasterGuid.Value });
                    if (en != null && !en.Status)
                    {
                        en.Status = true;
                        en.ServerStatus = ServerStatusForClient.Wait;
                        en.Modified = DateTime.Now;
                        dbcontext.Update(en);
                    }
                }

                // Only variation products rebuild their attribute children and relations.
                if (item.Kind == EnProductKind.Variation)
                {
                    if ((item.AttributeRelations?.Any() ?? false)
                       || (item.ProductAttributes?.Any() ?? false))
                    {
                        // Existing relations are removed first, so any relation that is not in
                        // item.AttributeRelations is gone after the save.
                        ret.AddReturnedValue(await _relationRepo.RemoveRangeAsync(item.Guid, token, tranName).ConfigureAwait(false), ReturnedState.Trusted, "SaveAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs", 203);
                        if (ret.HasError)
                            return ret;
                        // Each attribute child inherits the parent's unit, master link, Special
                        // and Status values before its own rows are saved. If ProductAttributes is
                        // null, the loop runs zero times and only the relations are replaced.
                        foreach (var attribute in item.ProductAttributes ?? Enumerable.Empty<ProductBusiness>())
                        {
                            // This check at the top of the loop catches an error from the previous
                            // child's final upsert.
                            if (ret.HasError)
                                return ret;
                            await attribute.SetVahedGuidAsync(item.GuidVahed, token, tranName).ConfigureAwait(false);
                            attribute.MasterGuid = item.Guid;
                            attribute.ServerStatus = ServerStatusForClient.Wait;
                            attribute.Special = item.Special;
                            attribute.Status = item.Status;

                            ret.AddReturnedValue(await _priceRepo.SaveAsync(attribute.PriceList?.ToList(), attribute.Guid, token, tranName).ConfigureAwait(false), ReturnedState.Trusted, "SaveAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs", 215);
                            if (ret.HasError)
                                return ret;
                            ret.AddReturnedValue(await SaveGroupListAsync(attribute.GroupList?.ToList(), attribute.Guid, token, tranName).ConfigureAwait(false), ReturnedState.Trusted, "SaveAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs", 218);
                            if (ret.HasError)
                                return ret;

                            // The child is mapped into a new entity, with a null destination, and
                            // upserted under its own Guid.
                            Product val2 = await MapToDatabase.MapAsync(ContextGuid, attribute, null, tranName, token).ConfigureAwait(false);
                            ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(val2, new object[] { val2.Guid }).ConfigureAwait(false), ReturnedState.Trusted, "SaveAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs", 222);
                        }
                        // This catches an error from the last child's upsert, which the loop-top
                        // check never sees.
                        if (ret.HasError)
                            return ret;
                        // Relations are written only after all attribute children have been saved.
                        ret.AddReturnedValue(await _relationRepo.SaveRangeAsync(item.AttributeRelations, token, tranName).ConfigureAwait(false), ReturnedState.Trusted, "SaveAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs", 225);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is recorded as an error in the result instead of propagating.
                ret.AddErrorTokenIsCancelled(string.Empty, string.Empty, "SaveAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs", 228);
            }
            catch (Exception exp)
            {
                // Any other exception is logged and also added to the result.
                WebErrorLog.Instance.StartLog(exp, string.Empty, "SaveAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs", 231);
                ret.AddReturnedValue(exp, string.Empty, "SaveAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs", 232);
            }
            return ret; ;
        }
        /// <summary>
        /// Passes straight through to the base implementation.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse res, CancellationToken token, string tranName)
             => base.SetSaveResultAsync(res, token, tranName);
        #endregion
        #region IDeliveryRepository

        /// <summary>
        /// Returns the same task produced by SetDeliveryAsync.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetDelivery(WebDelivery del, CancellationToken token)
        {
            return SetDeliveryAsync(del, token);
        }
        #endregion
        /// <summary>
        /// Repeated calls return at once. The flag is set before base.Dispose, so a failure in
        /// base.Dispose is logged and not retried.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, string.Empty, "Dispose", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs", 247);
            }
        }
        #region IProductRepository

        /// <summary>
        /// Loads every product whose MasterGuid equals prdGuid and maps it to a business object. It
        /// throws ObjectDisposedException after Dispose.
        /// </summary>
        public async Task<List<ProductBusiness>> GetVariationProductAsync(Guid prdGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using var _monitor = new JaegerMonitor("GetVariationProductAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs", 60000);
            Acc_ModelContext context = null;
            try
            {
                context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "GetVariationProductAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs", 260).ConfigureAwait(false);
                // ToList runs the query synchronously on the context.
                var ls = context.Products.Where(w => w.MasterGuid == prdGuid)?.ToList();
                return await MapFromDatabase.MapListAsync(ContextGuid, ls, new List<ProductBusiness>(), tranName, token).ConfigureAwait(false);

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                // These two driver messages are treated as cancellation: they are rethrown as
                // OperationCanceledException and are not logged.
                if (exp.Message.Contains("Operation cancelled by user.") ||
                    exp.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(exp, string.Empty, "GetVariationProductAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs", 269);
                throw;
            }
            finally
            {
                // Without a transaction name, the context belongs to this call and is disposed
                // here. With a transaction name, it is left open for the other work in that
                // transaction.
                if (string.IsNullOrEmpty(tranName) && context != null)
                    await context.DisposeAsync("GetVariationProductAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\ProductPersistenceRepositoryBase.cs").ConfigureAwait(false);
            }

        }
        #endregion
        #endregion
    }
}
