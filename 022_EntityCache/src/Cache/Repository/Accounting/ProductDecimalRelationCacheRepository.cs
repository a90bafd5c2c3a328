/*
 * Caches product decimal relations keyed by a string rather than a Guid. The TimingCache is built
 * from the base's ContextGuid, this class's Mapper and the caching time. Removal of the whole
 * range goes straight to the database repository.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting
{
    /// <summary>
    /// The second type argument of CacheRepositoryNoGuiId is the string key type, which the
    /// TimingCache below must match.
    /// </summary>
    public class ProductDecimalRelationCacheRepository : CacheRepositoryNoGuiId<ProductDecimalRelationBusiness, string>,
       IProductDecimalRelationRepository
    {
        #region ---------------------------------------------------------------------- variable,Property & Constructor

        public override IItemAsyncMapper<ProductDecimalRelationBusiness, ProductDecimalRelationBusiness> Mapper => ProductDecimalRelationMapper.Instance;

        public override bool HasStatus => false;

        public override bool HasModified => false;

        private IProductDecimalRelationRepository _dbRepository;

        protected override TimingCache<string, ProductDecimalRelationBusiness> TimingCache { get; set; }

        public ProductDecimalRelationCacheRepository(IProductDecimalRelationRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime)
        {
            _dbRepository = dbRepository;
            // Keyed by string to match the base's key type, and built from the base's ContextGuid
            // and CachingTime together with this class's Mapper.
            TimingCache =
                new TimingCache<string, ProductDecimalRelationBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #endregion

        #region ---------------------------------------------------------------------- Method

        /// <summary>
        /// Delegates straight to the database repository and does not touch TimingCache.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveRangeAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.RemoveRangeAsync(token, tranName);
        }

        #endregion
    }
}
