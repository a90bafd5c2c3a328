/*
 * Binds category-group items to the base cache repository by Guid. It gives the base the mapper, a
 * timing cache built from the context Guid and caching time, and the status and modified flags. It
 * adds no queries of its own, so every operation comes from the base class.
 */
using System;
using PacketParser.Caching;
using PacketParser.Mapping;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Advertise;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using Serilog;
using PacketParser.BusinessLayer;

namespace EntityCache.Cache.Repository.Advertise
{
    public class CategoryGroupCacheRepository : CacheRepository<CategoryGroupBusiness>, ICategoryGroupRepository
    {
        #region Variables
        private ICategoryGroupRepository dbRepository;
        #endregion

        #region Properties
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public override IItemAsyncMapper<CategoryGroupBusiness, CategoryGroupBusiness> Mapper => CategoryGroupMapper.Instance;
        protected override TimingCache<Guid, CategoryGroupBusiness> TimingCache { get; set; }
        #endregion

        #region Ctor
        /// <summary>
        /// The disposed check right after the base constructor throws before this class assigns any
        /// state.
        /// </summary>
        public CategoryGroupCacheRepository(ICategoryGroupRepository dbRepository, int CachingTime):base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            // Built after the base constructor because ContextGuid is supplied by the base.
            TimingCache = new TimingCache<Guid, CategoryGroupBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #endregion
        #region Methods

        #endregion
    }
}
