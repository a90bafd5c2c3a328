/*
 * Wraps a database product repository with an in-memory cache of full products (the base class's
 * Entities) and works alongside a compact product cache and a PrdAnbarRelation repository. Most
 * queries and updates go straight to the database repository. Only lookup by IdProduct checks the
 * cache first and stores what it finds in the database. Stock changes and bulk web-product saves
 * keep the caches in step by editing the compact product's Amount in place and removing or
 * clearing cached full products. Methods with a catch block log the error and report it through
 * ReturnedSaveFuncInfo, a null or a default value instead of throwing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser.Entities;
using EntityCache.Core.Repository;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using EntityCache.Business;
using PacketParser.BusinessLayer.Models;

namespace EntityCache.Cache.Repository
{
    public class ProductCacheRepository : DetailCacheRepository<ProductBusiness, ProductCompactBusiness>, IProductRepository
    {
        /// <summary>
        /// These are the same objects handed to the base constructor, kept here with their
        /// product-specific interface types so members the base does not expose can be called.
        /// </summary>
        private IProductRepository DbRepository;
        private IProductCompactRepository CompactCacheRepository;
        private IPrdAnbarRelationRepository PrdAnbarRelationRepository;

        /// <summary>
        /// The compact cache and database repository are also passed to the base with the caching
        /// time. The IsDisposed check runs only after the base constructor has finished.
        /// </summary>
        public ProductCacheRepository(
            ProductCompactCacheRepository compactRep, 
            IProductRepository dbRepository, 
            IPrdAnbarRelationRepository prdAnbarRelationRepository,
            int CachingTimeSeconds)
            : base(compactRep, dbRepository, CachingTimeSeconds)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            this.DbRepository = dbRepository;
            this.CompactCacheRepository = compactRep;
            this.PrdAnbarRelationRepository = prdAnbarRelationRepository;
        }

        /// <summary>
        /// Always reads from the database repository; cached products are not consulted and no
        /// IsDisposed check is made.
        /// </summary>
        public Task<List<ProductBusiness>> GetVariationProductAsync(Guid prdGuid, CancellationToken token, string tranName)
        {
            return this.DbRepository.GetVariationProductAsync(prdGuid, token, tranName);
        }

        public Task<ProductBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return DbRepository.GetFromDatabaseAsync(guid, token, tranName);
        }

        /// <summary>
        /// Checks the cache first and falls back to the database. A product found in the database
        /// is added to the cache so the next lookup by the same IdProduct can be answered from
        /// memory.
        /// </summary>
        public async Task<ProductBusiness> GetByIdProductAsync(string IdProduct, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // SingleOrDefault throws if two cached products share an IdProduct. The catch
                // below then logs it and returns null, the same result as a product that does not
                // exist.
                var prd = Entities.GetAll().SingleOrDefault(x => x.IdProduct == IdProduct);

                if (prd != null)
                    return prd;

                var res = await DbRepository.GetByIdProductAsync(IdProduct, token, tranName);

                // Only non-null results are cached, so an unknown IdProduct goes to the database
                // again on every call.
                if (res != null)
                    await Entities.UpdateTimeAsync(res.Guid, res, tranName);

                return res;
            }
            catch (Exception ex)
            {
                // Callers cannot tell a failure from a missing product, since both give null.
                Log.Error(ex, "");
                return null;
            }
        }

        public async Task<long> GetNextCodeAsync(
            Guid defGroupGuid, EnSuggestionType suggestionMode,
            CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                return await DbRepository.GetNextCodeAsync(defGroupGuid, suggestionMode, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // When the database call throws, the caller still gets a code of 1000 rather than
                // an exception.
                return 1000;
            }
        }

        /// <summary>
        /// Applies a quantity change to the cached compact product, forwards the same change to the
        /// PrdAnbarRelation repository, then drops the cached full product. The rollback flag
        /// reverses the sign: with Amount 10 and qt 3, a normal call leaves 13 and a rollback
        /// leaves 7.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateAmountAsync(
            EnSystem system, 
            ProductsChanges prd, bool rollback, short tryCount, 
            CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Records the last step reached, so the error log shows which step threw.
            int line = 0;
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (IsDisposed)
                    return ret.AddError(system, "disposed!");

                line = 1;
                // Changes made to this object's Amount below are made on the instance the compact
                // cache returns.
                ProductCompactBusiness product = await CompactCacheRepository.GetAsync(prd.PrdGuid, token, tranName);

                line = 2;
                // Locking on the product instance keeps concurrent updates to the same product
                // from losing an increment. Updates to different products do not block each other.
                lock (product)
                {
                    if (rollback)
                        product.Amount -= prd.qt;
                    else
                        product.Amount += prd.qt;
                }

                line = 5;
                // The relation repository receives the same change, rollback flag and try count,
                // and its result is merged into ret. The cached Amount has already changed at this
                // point even if this call reports errors.
                ret.AddReturnedValue(
                    await PrdAnbarRelationRepository.UpdateAccountAsync(
                        prd: prd,
                        rollback: rollback,
                        tryCount: tryCount,
                        token: token,
                        tranName: tranName));


                line = 7;
                // Removes the full product from Entities so a copy holding the old amount is not
                // served from the cache.
                Entities.TryRemove(prd.PrdGuid, out ProductBusiness _);

                line = 8;
            }
            catch (Exception ex)
            {
                // Any exception, including a null product reaching the lock, ends up here and is
                // added to ret instead of being rethrown.
                Log.Error(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// The same ProductMapper instance serves both the full-to-full and the full-to-compact
        /// mappings.
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<ProductBusiness, ProductBusiness> MapperTtoT
            => EntityCache.Mapping.BusinessMappers.ProductMapper.Instance;
        public override PacketParser.Mapping.IItemAsyncMapper<ProductBusiness, ProductCompactBusiness> MapperTtoTCompact
            => EntityCache.Mapping.BusinessMappers.ProductMapper.Instance;

        /// <summary>
        /// Before delegating to the base save, marks products that do not yet exist in the database
        /// as new.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(
            IEnumerable<ProductBusiness> items, 
            short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new JaegerMonitor();
            int line = 0;
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                line = 1;
                // A null or empty sequence skips everything and returns an empty result.
                if (items?.Any() == true)
                {
                    line = 2;
                    foreach (ProductBusiness prd in items)
                    {
                        line = 3;
                        // Each non-null item costs one database lookup. Only products missing from
                        // the database and still at ServerStatus none become create; existing
                        // products and ones with any other status keep their status.
                        if (
                            (prd != null) &&
                            (await this.DbRepository.GetAsync(prd.Guid, token, tranName) == null) &&
                            (prd.ServerStatus == ServerStatusForClient.none))
                        {
                            prd.ServerStatus = ServerStatusForClient.create;
                        }
                    }

                    // The base save receives the same items sequence, which is enumerated here for
                    // the third time.
                    line = 50;
                    ret.AddReturnedValue(
                        await base.SaveRangeAsync(
                            items: items,
                            tryCount: tryCount,
                            token: token,
                            tranName: tranName));
                }
            }
            catch (Exception ex)
            {
                // The log includes the step reached, the disposed state and the item count, using
                // -1 when items is null.
                Log.Error(ex, $"Line:{line}" +
                    $"//IsDisposed:{IsDisposed}" +
                    $"//Items:{items?.Count() ?? -1}");

                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Clears only the full-product cache; the compact cache is left as it is, and the token
        /// and tranName are not used.
        /// </summary>
        public void ResetCache(CancellationToken token, string tranName)
        {
            Entities?.ClearAll();
        }

        /// <summary>
        /// This method and the next two forward to the PrdAnbarRelation repository after a disposal
        /// check, without touching either cache.
        /// </summary>
        public Task<List<PrdAnbarRelationBusiness>> GetAnbarRelationsAsync(Guid? prdGuid, Guid? dptGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return PrdAnbarRelationRepository.GetAnbarRelationsAsync(prdGuid, dptGuid, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> SaveAnbarRelationsAsync(IEnumerable<PrdAnbarRelationBusiness> lst, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return PrdAnbarRelationRepository.SaveRangeAsync(lst, tryCount, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> RemoveAnbarRelationsAsync(IEnumerable<Guid> prdGuids, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return PrdAnbarRelationRepository.RemoveAnbarRelationsAsync(prdGuids, tryCount, token, tranName);
        }

        /// <summary>
        /// Throws on every call, so the full product list has to be read through other queries.
        /// </summary>
        public Task<List<ProductBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            throw new Exception("products.Get all is not valid");
        }

        /// <summary>
        /// From here to the end, each method forwards its arguments unchanged to the database
        /// repository. None of them checks IsDisposed or updates the caches.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(
            List<Guid> productGuids, 
            ServerStatusForClient status, 
            CancellationToken token, string tranName)
        {
            return this.DbRepository.UpdateServerStatusAsync(productGuids: productGuids, status: status, token: token, tranName: tranName);
        }

        public Task<ProductBusiness> GetBySkuAsync(string sku, CancellationToken token, string tranName)
        {
            return DbRepository.GetBySkuAsync(sku, token, tranName);
        }

        public Task<ProductBusiness> GetBySlugAsync(string slug, CancellationToken token, string tranName)
        {
            return DbRepository.GetBySlugAsync(slug, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> ChangeTaxPercentAsync(
            IEnumerable<Guid> productGuidList, 
            Guid? taxGuid, 
            CancellationToken token, string tranName)
        {
            return DbRepository.ChangeTaxPercentAsync(productGuidList, taxGuid, token, tranName);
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

        public Task<ReturnedSaveFuncInfo> UpdateRegularPriceAsync(Guid priceLevelGuid, Guid regularPriceGuid, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateRegularPriceAsync(priceLevelGuid, regularPriceGuid, token, tranName);
        }

        /// <summary>
        /// After the database save, both caches are cleared, because any cached product may differ
        /// from what was just written. If the database call throws, the exception propagates and
        /// the caches keep their old contents. A result reporting errors still triggers the reset.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebProduct> items, CancellationToken token, string tranName)
        {
            var r = await DbRepository.SaveRangeAsync(items, token, tranName);

            ResetCache(token, tranName);
            CompactCacheRepository.ResetCache(tranName);

            return r;
        }

        /// <summary>
        /// Returns the Guids of up to count products for the given index mode. These can then be
        /// passed to the overload below to load their indexing models.
        /// </summary>
        public Task<HashSet<Guid>> GetAllForIndexingAsync(EnProductIndex mode, int count, CancellationToken token, string tranName)
        {
            return DbRepository.GetAllForIndexingAsync(mode, count, token, tranName);
        }

        public Task<IEnumerable<ProductForIndexingModel>> GetAllForIndexingAsync(HashSet<Guid> guids, CancellationToken token, string tranName)
        {
            return DbRepository.GetAllForIndexingAsync(guids, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateIndexTypeAsync(HashSet<Guid> guids, EnProductIndex mode, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateIndexTypeAsync(guids, mode, token, tranName);
        }

        public Task<IEnumerable<ProductDiscountModel>> GetAllDiscountModelAsync(CancellationToken token, string tranName)
        {
            return DbRepository.GetAllDiscountModelAsync(token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateDiscountPercentAsync(List<Tuple<Guid, decimal>> changes, CancellationToken token, string tranName)
        {
            return this.DbRepository.UpdateDiscountPercentAsync(changes: changes, token: token, tranName: tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateStatusAsync(Guid guid, bool newStatus, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateStatusAsync(guid, newStatus, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateMasterProductAmountAsync(Guid? guid, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateMasterProductAmountAsync(guid, token, tranName);
        }

        public Task<List<ProductTolidReportModel>> GetAllTolidReportAsync(Guid productGuid, CancellationToken token, string tranName)
        {
            return DbRepository.GetAllTolidReportAsync(productGuid, token, tranName);
        }
        /// <summary>
        /// The depot-specific read always goes to the database repository, passing depotGuid
        /// through.
        /// </summary>
        public Task<ProductBusiness> GetAsync(Guid guid, Guid? depotGuid, CancellationToken token, string tranName)
        {
            return this.DbRepository.GetAsync(guid: guid, depotGuid: depotGuid, token: token, tranName: tranName);
        }
        public Task<ProductBusiness> GetByMappedIdAsync(string mappedId, CancellationToken token, string tranName)
        {
            return this.DbRepository.GetByMappedIdAsync(mappedId: mappedId, token: token, tranName: tranName);
        }
    }
}
