/*
 * Puts a Guid-keyed timing cache over the product price level database repository, built on
 * SyncCacheRepository. Most queries (by name and type, by filter, and the maximum ordinal) pass
 * straight to the database repository. ChangeOrdinalAsync is the one method that touches the
 * cache. It writes new ordinals to the database first, then refreshes any affected items already
 * held in TimingCache by mapping the reloaded database copy onto the cached instance. Dispose
 * clears the database reference after an IsDisposed check and logs rather than rethrows failures.
 */
namespace EntityCache.Cache.Repository
{
    using EntityCache.Business.Products;
    using EntityCache.Core.Repository;
    using EntityCache.Mapping.BusinessMappers.Accounting.Product;
    using PacketParser.BusinessLayer;
    using PacketParser.Caching;
    using PacketParser.Entities;
    using PacketParser.Filters;
    using PacketParser.Mapping;
    using PacketParser.Records.Products;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    public class ProductPriceLevelCacheRepository : SyncCacheRepository<ProductPriceLevelBusiness>, IProductPriceLevelRepository
    {
        #region Propertice

        private IProductPriceLevelRepository _dbRepository;

        /// <inheritdoc cref="IItemMapper.HasStatus"/>
        public override bool HasStatus { get; } = true;

        /// <inheritdoc cref="IItemMapper.HasModified"/>
        public override bool HasModified { get; } = true;

        #endregion Propertice

        #region IMapper Property

        /// <inheritdoc cref="IRepository{T}.Mapper" />
        public override IItemAsyncMapper<ProductPriceLevelBusiness, ProductPriceLevelBusiness> Mapper =>
            ProductPriceLevelMapper.Instance;

        #endregion IMapper Property

        #region CachingChannine

        /// <inheritdoc cref="TimingCache" />
        protected override TimingCache<Guid, ProductPriceLevelBusiness> TimingCache { get; set; }

        #endregion CachingChannine

        #region Constructor

        public ProductPriceLevelCacheRepository(IProductPriceLevelRepository dbRepository, int CachingTime) :
            base(dbRepository, CachingTime, true)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, ProductPriceLevelBusiness>(ContextGuid,
                 Mapper, CachingTime);
        }

        #endregion Constructor

        #region IDisposable

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion IDisposable

        #region Functions Same with IRepository

        public Task<ProductPriceLevelBusiness> GetAsync(string name, EnPriceLevelType type,
            CancellationToken token = default, string tranName = null)
        {
            // Lookup by name and price level type, read from the database each time without
            // consulting TimingCache.
            return _dbRepository.GetAsync(name, type, token, tranName);
        }

        #endregion Functions Same with IRepository

        #region Functions Same with IContextRepository

        public Task<short> GetMaxOrdinalAsync(CancellationToken token = default, string tranName = null)
        {
            return _dbRepository.GetMaxOrdinalAsync(token, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> ChangeOrdinalAsync(List<ChangeOrdinalRecord> list,
            CancellationToken token = default, string tranName = null)
        {
            // One result object gathers the database outcome and any caught exception, so callers
            // read failure from it instead of catching.
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                // A null or empty list is a no-op: the fresh result is returned with no database
                // call and no cache refresh.
                if (list == null || !list.Any())
                {
                    return res;
                }
                // The database write comes before the refresh loop so that the reloads below
                // already see the new ordinals.
                res.AddReturnedValue(await _dbRepository.ChangeOrdinalAsync(list, token, tranName));
                foreach (var item in list)
                {
                    // Only items already cached are refreshed; for a list of three records of
                    // which one is cached, exactly one extra GetAsync runs.
                    TimingCache.TryGetValue(item.Guid, out ProductPriceLevelBusiness cache);
                    if (cache != default)
                    {
                        var dbBusiness = await _dbRepository.GetAsync(item.Guid, token, tranName);
                        // When the reloaded object differs from the cached one, the mapper copies
                        // its values into the cached instance, so holders of that instance see the
                        // new ordinal without a new lookup.
                        if (dbBusiness != cache)
                        {
                            await Mapper.MapAsync(Context.Guid, dbBusiness, cache);
                        }
                    }
                    cache = default;
                }
            }
            catch (Exception ex)
            {
                // Errors, including the ObjectDisposedException from the check above, are logged
                // and added to the result rather than thrown.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        #endregion Functions Same with IContextRepository

        public Task<IEnumerable<ProductPriceLevelBusiness>> GetAllAsync(ProductPriceLevelFilter filter, CancellationToken token = default, string tranName = null)
        {
            // Filtered reads bypass the cache and go to the database on every call.
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }
    }
}
