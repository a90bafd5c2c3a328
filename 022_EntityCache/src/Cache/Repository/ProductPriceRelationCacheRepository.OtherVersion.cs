/*
 * Caches product-to-price-level relations by Guid on SyncCacheRepository. The model listing, the
 * filtered listing and the count query are all forwarded to the database repository without
 * reading or filling TimingCache. The constructor stores the repository and builds the TimingCache
 * from ContextGuid, Mapper and CachingTime. Dispose releases the repository reference before the
 * base dispose and logs any exception instead of throwing it.
 */
using EntityCache.Business.Products;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Accounting.Product;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class ProductPriceRelationCacheRepository : SyncCacheRepository<ProductPriceRelationBusiness>, IProductPriceRelationRepository
    {
        private IProductPriceRelationRepository _dbRepository;       

        public override bool HasStatus => true;
        public override bool HasModified => true;
        public override PacketParser.Mapping.IItemAsyncMapper<ProductPriceRelationBusiness, ProductPriceRelationBusiness> Mapper => ProductPriceRelationMapper.Instance;
        protected override PacketParser.Caching.TimingCache<Guid, ProductPriceRelationBusiness> TimingCache { get; set; }
        
        public ProductPriceRelationCacheRepository(IProductPriceRelationRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            _dbRepository = dbRepository;           
            TimingCache = new PacketParser.Caching.TimingCache<Guid, ProductPriceRelationBusiness>(ContextGuid, Mapper, CachingTime);
        }
        #region Dispose
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                _dbRepository = default;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion
        /// <summary>
        /// Returns ProductPriceRelationModel items, a different type from the cached
        /// ProductPriceRelationBusiness objects, so these results never become cache entries.
        /// </summary>
        public Task<IEnumerable<ProductPriceRelationModel>> GetAllModelAsync(ProductPriceRelationFilter filter, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllModelAsync(filter, token, tranName);
        }
        public Task<IEnumerable<ProductPriceRelationBusiness>> GetAllAsync(ProductPriceRelationFilter filter, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }
        /// <summary>
        /// Either Guid may be null. The count is taken from the database on each call, not from the
        /// number of cached entries.
        /// </summary>
        public Task<int> DbCountAsync(Guid? productGuid, Guid? priceLevelGuid, CancellationToken token, string tranName)
        {
            return _dbRepository.DbCountAsync(productGuid, priceLevelGuid, token, tranName);
        }

    }
}
