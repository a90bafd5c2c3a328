/*
 * Wraps the product price relation database repository in a Guid-keyed timing cache, on the same
 * SyncCacheRepository pattern as the price level repository. The constructor passes the database
 * repository and caching time to the base class and keeps its own reference. It then builds the
 * TimingCache from ContextGuid, the singleton mapper and the caching time. Every query here (model
 * list by filter, relations by product or filter, and the count) is forwarded to the database
 * repository without reading the cache. Dispose clears that reference once, guarded by IsDisposed.
 */
namespace EntityCache.Cache.Repository
{
    using EntityCache.Business.Products;
    using EntityCache.Core.Repository;
    using EntityCache.Mapping.BusinessMappers.Accounting.Product;
    using PacketParser.BusinessLayer.Models;
    using PacketParser.Caching;
    using PacketParser.Filters;
    using PacketParser.Mapping;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    public class ProductPriceRelationCacheRepository : SyncCacheRepository<ProductPriceRelationBusiness>, IProductPriceRelationRepository
    {
        #region Propertice

        private IProductPriceRelationRepository _dbRepository;

        /// <inheritdoc cref="IItemMapper.HasStatus"/>
        public override bool HasStatus { get; } = true;

        /// <inheritdoc cref="IItemMapper.HasModified"/>
        public override bool HasModified { get; } = true;

        #endregion Propertice

        #region IMapper Property

        /// <inheritdoc cref="IRepository{T}.Mapper" />
        public override IItemAsyncMapper<ProductPriceRelationBusiness, ProductPriceRelationBusiness> Mapper =>
            ProductPriceRelationMapper.Instance;

        #endregion IMapper Property

        #region CachingChannine

        /// <inheritdoc cref="TimingCache" />
        protected override TimingCache<Guid, ProductPriceRelationBusiness> TimingCache { get; set; }

        #endregion CachingChannine

        #region Constructor

        public ProductPriceRelationCacheRepository(IProductPriceRelationRepository dbRepository, int CachingTime) :
            base(dbRepository, CachingTime, true)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, ProductPriceRelationBusiness>(ContextGuid,
                Mapper, CachingTime);
        }

        #endregion Constructor

        #region IDisposable

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public override void Dispose()
        {
            try
            {
                // A repeated Dispose returns at once; exceptions from the base teardown are logged
                // and not rethrown.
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

        public Task<IEnumerable<ProductPriceRelationModel>> GetAllModelAsync(ProductPriceRelationFilter filter, CancellationToken token = default, string tranName = null)
        {
            return _dbRepository.GetAllModelAsync(filter, token, tranName);
        }

        public Task<IEnumerable<ProductPriceRelationBusiness>> GetAllAsync(Guid productGuid,
            CancellationToken token = default, string tranName = null)
        {
            // Convenience overload that builds a filter with only ProductGuid set and sends it to
            // the database repository, so it returns the same as the filter overload given that
            // filter.
            return _dbRepository.GetAllAsync(new PacketParser.Filters.ProductPriceRelationFilter { ProductGuid = productGuid }, token, tranName);
        }

        /// <summary>
        /// Relations that match the filter, read from the database on each call.
        /// </summary>
        public Task<IEnumerable<ProductPriceRelationBusiness>> GetAllAsync(PacketParser.Filters.ProductPriceRelationFilter filter, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }

        #endregion Functions Same with IRepository

        #region Functions Same with IContextRepository

        public Task<int> DbCountAsync(Guid? productGuid, Guid? priceLevelGuid, CancellationToken token = default,
            string tranName = null)
        {
            // Either Guid may be null and is passed on unchanged; the count comes from the
            // database, not from the entries held in TimingCache.
            return _dbRepository.DbCountAsync(productGuid, priceLevelGuid, token, tranName);
        }

        #endregion Functions Same with IContextRepository
    }
}
