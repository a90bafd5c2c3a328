/*
 * Repository for relations between products and price levels, on the sync cache base with a
 * Guid-keyed timing cache. Filtered lists, filtered model lists and counts are forwarded to the
 * wrapped database repository. Dispose runs once, guarded by IsDisposed, and clears that
 * reference.
 */
using EntityCache.Business.Products;
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Data;
using PacketParser.Filters;
using PacketParser.Mapping;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class ProductPriceRelationCacheRepository
        : SyncCacheRepository<ProductPriceRelationBusiness>, IProductPriceRelationRepository
    {
        private IProductPriceRelationRepository _dbRepository;

        public override IItemAsyncMapper<ProductPriceRelationBusiness, ProductPriceRelationBusiness> Mapper =>
                    EntityCache.Mapping.BusinessMappers.Products.ProductPriceRelationMapper.Instance;

        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// The setter is private, so only this class's Dispose sets the flag.
        /// </summary>
        public bool IsDisposed { get; private set; }
        protected override TimingCache<System.Guid, ProductPriceRelationBusiness> TimingCache { get; set; }

        public ProductPriceRelationCacheRepository(IProductPriceRelationRepository dbRepository, int CachingTime, bool cachingEnable = true)
                : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<System.Guid, ProductPriceRelationBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// Sets IsDisposed before nulling _dbRepository and calling base.Dispose, so repeat calls
        /// return immediately; exceptions are logged through WebErrorLog and swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                _dbRepository = null;
                base.Dispose();
            }
            catch (System.Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Returns business objects for the filter, straight from the database.
        /// </summary>
        public Task<IEnumerable<ProductPriceRelationBusiness>> GetAllAsync(ProductPriceRelationFilter filter, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }

        /// <summary>
        /// Both Guids are nullable and are passed as given; the count is taken in the database, not
        /// from the cache.
        /// </summary>
        public Task<int> DbCountAsync(System.Guid? productGuid, System.Guid? priceLevelGuid, CancellationToken token, string tranName)
        {
            return _dbRepository.DbCountAsync(productGuid, priceLevelGuid, token, tranName);
        }

        /// <summary>
        /// Takes the same filter type as GetAllAsync but yields ProductPriceRelationModel rows
        /// instead of business objects.
        /// </summary>
        public Task<IEnumerable<PacketParser.BusinessLayer.Models.ProductPriceRelationModel>> GetAllModelAsync(ProductPriceRelationFilter filter, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllModelAsync(filter, token, tranName);
        }
    }
}
