/*
 * Puts PrdGroupSelectedListBusiness items behind the general cache base, with a TimingCache keyed
 * by Guid. The class adds no queries of its own; it supplies only the mapper, the flags and the
 * cache.
 */
using EntityCache.Business.Accounting.Selection.ProductGroup;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers.Accounting.Selection.ProductGroup;
using PacketParser.Caching;
using System;
using System.Collections.Concurrent;
using EntityCache.Core.Repository.Accounting.Selection.ProductGroup;

namespace EntityCache.Cache.Repository.Accounting.Selection
{
    public class PrdGroupSelectedListCacheRepository :
        CacheRepository<PrdGroupSelectedListBusiness>, IPrdGroupSelectedListRepository
    {
        private IPrdGroupSelectedListRepository _dbRepository;
        public override PacketParser.Mapping.IItemAsyncMapper<PrdGroupSelectedListBusiness, 
            PrdGroupSelectedListBusiness> Mapper { get => PrdGroupSelectedMapper.Instance; }

        public override bool HasStatus => true;
        public override bool HasModified => true;

        protected override TimingCache<Guid, PrdGroupSelectedListBusiness> TimingCache { get; set; }

        /// <summary>
        /// The third base argument is a fixed true, so caching cannot be turned off through this
        /// constructor.
        /// </summary>
        public PrdGroupSelectedListCacheRepository(IPrdGroupSelectedListRepository dbRepository, int CachingTime) : 
            base(dbRepository, CachingTime, true)
        {
            _dbRepository = dbRepository;
            // The cache gets the same CachingTime as the base, and the shared mapper instance
            // returned by the Mapper property.
            TimingCache = new TimingCache<Guid, PrdGroupSelectedListBusiness>(ContextGuid, Mapper, CachingTime);
        }
    }
}
