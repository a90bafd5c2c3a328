/*
 * Price level repository on the sync cache base with a Guid-keyed timing cache. Filtered lists,
 * the lookup by name and type, ordinal reordering and the max ordinal are each forwarded to the
 * wrapped database repository. Dispose clears that reference, so these calls only work before
 * disposal.
 */
using EntityCache.Business.Products;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Data;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;
using System.Collections.Generic;
using PacketParser.Mapping;
using PacketParser.Records.Products;
using PacketParser.Filters;

namespace EntityCache.Cache.Repository
{
    public class ProductPriceLevelCacheRepository
        : SyncCacheRepository<ProductPriceLevelBusiness>, IProductPriceLevelRepository
    {
        private IProductPriceLevelRepository _dbRepository;

        public override IItemAsyncMapper<ProductPriceLevelBusiness, ProductPriceLevelBusiness> Mapper =>
        EntityCache.Mapping.BusinessMappers.Products.ProductPriceLevelMapper.Instance;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Only Dispose in this class sets this flag, so disposal runs once.
        /// </summary>
        public bool IsDisposed { get; private set; }
        protected override TimingCache<System.Guid, ProductPriceLevelBusiness> TimingCache { get; set; }

        public ProductPriceLevelCacheRepository(IProductPriceLevelRepository dbRepository, int CachingTime, bool cachingEnable = true)
                : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<System.Guid, ProductPriceLevelBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// Flags itself disposed before releasing the database reference and calling base.Dispose;
        /// a failure is logged to WebErrorLog rather than thrown.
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
        public Task<IEnumerable<ProductPriceLevelBusiness>> GetAllAsync(ProductPriceLevelFilter filter, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }

        /// <summary>
        /// A name is looked up together with its EnPriceLevelType, so the same name under another
        /// type is a separate query.
        /// </summary>
        public Task<ProductPriceLevelBusiness> GetAsync(string name, EnPriceLevelType type, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAsync(name, type, token, tranName);
        }

        /// <summary>
        /// Sends the whole list of ChangeOrdinalRecord entries in one call and returns the database
        /// repository's ReturnedSaveFuncInfo; this method does not update the cached items.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ChangeOrdinalAsync(List<ChangeOrdinalRecord> list, CancellationToken token, string tranName)
        {
            return _dbRepository.ChangeOrdinalAsync(list, token, tranName);
        }

        /// <summary>
        /// Returns the highest ordinal as a short, taken from the database.
        /// </summary>
        public Task<short> GetMaxOrdinalAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.GetMaxOrdinalAsync(token, tranName);
        }
    }
}
