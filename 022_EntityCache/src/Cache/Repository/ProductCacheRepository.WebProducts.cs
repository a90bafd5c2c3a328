/*
 * Puts an in-memory cache in front of a database-backed product repository. Lookups by IdProduct
 * check the cached entities (Entities, from the base class) first, then load from the database and
 * store the result in the cache. Stock changes adjust the compact cached product under a lock,
 * update the stock-relation repository, and then evict the full product, so the next read reloads
 * it. Saving web products clears both the full and the compact cache after the database write.
 * Most other members pass straight to DbRepository or PrdAnbarRelationRepository without touching
 * the cache.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer.Models;

namespace EntityCache.Cache.Repository
{
    /// <summary>
    /// Caches full ProductBusiness items and compact ProductCompactBusiness items through
    /// DetailCacheRepository; cache lifetime and loading come from the base constructor arguments.
    /// </summary>
    public class ProductCacheRepository : DetailCacheRepository<ProductBusiness, ProductCompactBusiness>, IProductRepository
    {
        /// <summary>
        /// The database repository, also handed to the base class, where it serves as the load
        /// source.
        /// </summary>
        IProductRepository DbRepository;
        /// <summary>
        /// The same compact cache instance given to the base constructor, kept here to reach the
        /// compact product's Amount and ResetCache.
        /// </summary>
        IProductCompactRepository CompactCacheRepository;
        IPrdAnbarRelationRepository PrdAnbarRelationRepository;

        /// <summary>
        /// CachingTimeSeconds is passed only to the base class; this constructor stores the three
        /// collaborators used by the members below.
        /// </summary>
        public ProductCacheRepository(ProductCompactCacheRepository compactRep, IProductRepository dbRepository, IPrdAnbarRelationRepository prdAnbarRelationRepository, int CachingTimeSeconds) : base(compactRep, dbRepository, CachingTimeSeconds)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            DbRepository = dbRepository;
            CompactCacheRepository = compactRep;
            PrdAnbarRelationRepository = prdAnbarRelationRepository;

        }

        public Task<List<PacketParser.BusinessLayer.Models.Product.ProductGroupConflictModel>> GetAllProductGroupConflictAsync(CancellationToken token, string tranName)
        {
            return DbRepository.GetAllProductGroupConflictAsync(token, tranName);
        }

        public Task<List<ProductBusiness>> GetVariationProductAsync(Guid prdGuid, CancellationToken token, string tranName)
        {
            return DbRepository.GetVariationProductAsync(prdGuid, token, tranName);
        }

        /// <summary>
        /// Reads straight from the database even when the product is already cached, and does not
        /// store the result in the cache.
        /// </summary>
        public Task<ProductBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return DbRepository.GetFromDatabaseAsync(guid, token, tranName);
        }

        public async Task<ProductBusiness> GetByIdProductAsync(string IdProduct, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (JaegerMonitor jg = new JaegerMonitor("GetByIdProductAsync"))
            {
                try
                {
                    // Scans every cached entity in a linear pass. If two cached products share an
                    // IdProduct, SingleOrDefault throws, and the catch below turns that into a
                    // null result.
                    var fromCache = Entities.GetAll().SingleOrDefault(x => x.IdProduct == IdProduct);

                    if (fromCache != null)
                    {
                        return fromCache;
                    }

                    var res = await DbRepository.GetByIdProductAsync(IdProduct, token, tranName);

                    if (res != null)
                    {
                        // Stores the loaded product under its Guid, so the next lookup by this
                        // IdProduct is served by the scan above.
                        await Entities.UpdateTimeAsync(res.Guid, res, tranName);
                    }

                    return res;

                }
                catch (Exception ex)
                {
                    // Any failure, whether from the cache or the database, is logged and reported
                    // as null, the same result as a product that does not exist.
                    Log.Error(ex, "");

                    return null;
                }

            }
        }


        public async Task<long> GetNextCodeAsync(Guid defGroupGuid, EnSuggestionType suggestionMode, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (JaegerMonitor jg =new JaegerMonitor("GetNextCodeAsync"))
            {
                try
                {
                    return await DbRepository.GetNextCodeAsync(defGroupGuid, suggestionMode, token, tranName);
                }
               catch(Exception ex)
                {
                    Log.Error(ex, "");
                    // On any database failure the fixed value 1000 is returned instead of an
                    // exception, so callers always receive a number.
                    return 1000;
                }

            }


        }

        public async Task<ReturnedSaveFuncInfo> UpdateAmountAsync(EnSystem system,ProductsChanges prd, bool rollback, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // Progress marker written into the error log, so a logged exception shows which step
            // had been reached.
            int line = 0;

            var ret = new ReturnedSaveFuncInfo();

            using (JaegerMonitor jg = new JaegerMonitor("UpdateAmountAsync"))
            {

                try
                {

                    // Unlike the guard above, this check is inside the try and reports disposal
                    // through the returned result rather than by throwing.
                    if (IsDisposed)
                    {
                        return ret.AddError(system, "disposed!");
                    }

                    line = 1;
                    // Fetches the compact cached product. The Amount change below is made on this
                    // shared instance, so other readers of the compact cache see it at once.
                    var product = await CompactCacheRepository.GetAsync(prd.PrdGuid, token, tranName);
                    line = 2;

                    // Two orders may change the same cached product at once; the lock keeps both changes.
                    lock (product)
                    {
                        // Rollback reverses an earlier change: with Amount 10 and qt 3, a normal
                        // call gives 13 and a rollback of that call gives 10 again.
                        if (rollback)
                        {
                            product.Amount -= prd.qt;
                        }
                        else
                        {
                            product.Amount += prd.qt;
                        }
                    }

                    line = 5;

                    // The relation repository's own result is merged into ret, so its errors reach
                    // the caller even though no exception is thrown here.
                    ret.AddReturnedValue(await PrdAnbarRelationRepository.UpdateAccountAsync(prd, rollback, tryCount, token, tranName));


                    line = 7;
                    ProductBusiness productToDelete;
                    // Evicts the full product only after both updates, so the next full read
                    // reloads it. If an earlier step throws, this eviction is skipped.
                    Entities.TryRemove(prd.PrdGuid, out productToDelete);
                    line = 8;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"Line:{line}");


                    ret.AddReturnedValue(ex);


                }
                return ret;
            }
        }

        /// <summary>
        /// The same ProductMapper singleton serves as both the full-to-full and the full-to-compact
        /// mapper.
        /// </summary>
        public override IItemAsyncMapper<ProductBusiness, ProductBusiness> MapperTtoT => ProductMapper.Instance;

        public override IItemAsyncMapper<ProductBusiness, ProductCompactBusiness> MapperTtoTCompact => ProductMapper.Instance;

        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ProductBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (JaegerMonitor jg = new JaegerMonitor("SaveRangeAsync"))
            {
                int line = 0;
                var fr = new ReturnedSaveFuncInfo();
                try
                {
                    line = 1;

                    // A null or empty sequence skips saving and returns an empty result. The
                    // sequence is enumerated again by the loop, by the base save and, on failure,
                    // by the log's Count, so a lazily built sequence is evaluated each time.
                    if (items?.Any() == true)
                    {
                        line = 2;

                        foreach (var prd in items)
                        {
                            line = 3;
                            // Makes one database lookup per item. A product waiting to be sent
                            // that does not yet exist in the database is relabelled Created before
                            // the base save. For example, a new WaitToSend item becomes Created,
                            // while an already stored WaitToSend item keeps its status.
                            if (prd != null && (await DbRepository.GetAsync(prd.Guid, token, tranName)) == null && prd.ServerStatus == ServerStatusForClient.WaitToSend)
                            {
                                prd.ServerStatus = ServerStatusForClient.Created;
                            }
                        }

                        line = 50;
                        fr.AddReturnedValue(await base.SaveRangeAsync(items, tryCount, token, tranName));

                    }
                }
                catch (Exception ex)
                {
                    // The item count is logged as -1 when items is null.
                    Log.Error(ex, $"Line:{line}//IsDisposed:{IsDisposed}//Items:{(items == null ? -1 : items.Count())}");

                    fr.AddReturnedValue(ex);
                }

                return fr;
            }
        }
        public void ResetCache(CancellationToken token, string tranName)
        {
            // Clears only the full-entity cache. The compact cache is left as it is; the
            // web-product save clears it separately.
            Entities?.ClearAll();
        }

        #region Products Anbar Relation        


        /// <summary>
        /// The stock-relation members in this region only check disposal and forward to
        /// PrdAnbarRelationRepository; no cached product is updated or evicted by them.
        /// </summary>
        public Task<List<PrdAnbarRelationBusiness>> GetAnbarRelationsAsync(Guid? prdGuid, Guid? dptGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return PrdAnbarRelationRepository.GetAnbarRelationsAsync(prdGuid, dptGuid, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> SaveAnbarRelationsAsync(IEnumerable<PrdAnbarRelationBusiness> lst, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }


            return PrdAnbarRelationRepository.SaveRangeAsync(lst, tryCount, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> RemoveAnbarRelationsAsync(IEnumerable<Guid> prdGuids, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return PrdAnbarRelationRepository.RemoveAnbarRelationsAsync(prdGuids, tryCount, token, tranName);
        }
        #endregion

        public Task<List<ProductBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            // Loading every product through this repository is refused on every call, so callers
            // must use the filtered or indexing queries instead.
            throw new Exception("products.Get all is not valid");
        }

        /// <summary>
        /// This and the following members forward to the database repository without reading or
        /// evicting cache entries, so a product already cached keeps its cached values after these
        /// writes.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateServerStatusAsync(guid, status, token, tranName);
        }

        public Task<ProductBusiness> GetBySkuAsync(string sku, CancellationToken token, string tranName)
        {
            return DbRepository.GetBySkuAsync(sku, token, tranName);
        }

        public Task<ProductBusiness> GetBySlugAsync(string slug, CancellationToken token, string tranName)
        {
            return DbRepository.GetBySlugAsync(slug, token, tranName);
        }

        public Task<ProductBusiness> GetByMappedIdAsync(string mappedId, CancellationToken token, string tranName)
        {
            return DbRepository.GetByMappedIdAsync(mappedId, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> ChangeTaxPercentAsync(IEnumerable<Guid> productGuidList, decimal taxPercent, decimal avarezPercent, CancellationToken token, string tranName)
        {
            return DbRepository.ChangeTaxPercentAsync(productGuidList, taxPercent, avarezPercent, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateSendToServerDateAsync(Guid guid, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateSendToServerDateAsync(guid, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> ReNewAllCodesAsync(CancellationToken token, string tranName)
        {
            return DbRepository.ReNewAllCodesAsync(token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> ReNewEmptyCodesAsync(CancellationToken token, string tranName)
        {
            return DbRepository.ReNewEmptyCodesAsync(token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateRegularPriceAsync(EnPriceType priceType, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateRegularPriceAsync(priceType, token, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebProduct> items, CancellationToken token, string tranName)
        {
            // The caches are cleared after the save whatever the returned result holds. If the
            // save itself throws, the exception propagates and neither cache is cleared.
            var ret = await DbRepository.SaveRangeAsync(items, token, tranName);

            ResetCache(token, tranName);
            CompactCacheRepository.ResetCache(tranName);

            return ret;
        }

        /// <summary>
        /// Returns only the Guids chosen for the given index mode and count; the overload below
        /// turns such a Guid set into indexing models.
        /// </summary>
        public Task<HashSet<Guid>> GetAllForIndexingAsync(EnProductIndex mode, int count, CancellationToken token, string tranName)
        {
           return DbRepository.GetAllForIndexingAsync(mode,count,token,tranName);
        }

        public Task<IEnumerable<ProductForIndexingModel>> GetAllForIndexingAsync(HashSet<Guid> guids, CancellationToken token, string tranName)
        {
            return DbRepository.GetAllForIndexingAsync(guids,token,tranName);
        }

        public Task<IEnumerable<ProductReportBusiness>> GetAllWebProductsAsync(ProductBusiness filter, CancellationToken token, string tranName)
        {
            return DbRepository.GetAllWebProductsAsync(filter, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateIndexTypeAsync(HashSet<Guid> guids, EnProductIndex mode, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateIndexTypeAsync(guids,mode,token,tranName);
        }

        public Task<IEnumerable<ProductDiscountModel>> GetAllDiscountModelAsync(bool KardexStandard, CancellationToken token, string tranName)
        {
            return DbRepository.GetAllDiscountModelAsync(KardexStandard, token, tranName);
        }

        /// <summary>
        /// Each tuple pairs a product Guid with its new discount percent.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateDiscountPercentAsync(List<Tuple<Guid, decimal>> changes, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateDiscountPercentAsync(changes, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateStatusAsync(Guid guid, bool newStatus, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateStatusAsync(guid, newStatus, token, tranName);
        }
    }
}
