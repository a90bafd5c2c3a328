/*
 * Holds two cache repositories, one for Scale_Memory records and one for their history records,
 * built the same way. Each puts its records behind a Guid-keyed TimingCache and adds no queries of
 * its own. Each constructor forwards the repository, caching time and enable flag to the base and
 * keeps the repository in a field. It then builds the cache from ContextGuid, its own mapper and
 * the same caching time. Both classes report true for HasStatus and HasModified.
 */
using EntityCache.Business.Scale;
using EntityCache.Core.Repository.Scale;
using EntityCache.Mapping.BusinessMappers.Scale;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;

namespace EntityCache.Cache.Repository.Scale
{
    public class Scale_MemoryCacheRepository : CacheRepository<Scale_MemoryBusiness>, IScale_MemoryRepository
    {
        IScale_MemoryRepository _dbRepository;

        public override IItemAsyncMapper<Scale_MemoryBusiness, Scale_MemoryBusiness> Mapper => Scale_MemoryMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, Scale_MemoryBusiness> TimingCache { get; set; }

        public Scale_MemoryCacheRepository(IScale_MemoryRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, Scale_MemoryBusiness>(this.ContextGuid, this.Mapper, CachingTime);

        }
    }

    /// <summary>
    /// This repository is separate from the one above, with its own repository, mapper and
    /// TimingCache. A history record is therefore cached apart from the Scale_Memory record it
    /// relates to.
    /// </summary>
    public class Scale_MemoryHistoryCacheRepository : CacheRepository<Scale_MemoryHistoryBusiness>, IScale_MemoryHistoryRepository
    {
        IScale_MemoryHistoryRepository _dbRepository;

        public override IItemAsyncMapper<Scale_MemoryHistoryBusiness, Scale_MemoryHistoryBusiness> Mapper => Scale_MemoryHistoryMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, Scale_MemoryHistoryBusiness> TimingCache { get; set; }

        public Scale_MemoryHistoryCacheRepository(IScale_MemoryHistoryRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, Scale_MemoryHistoryBusiness>(this.ContextGuid, this.Mapper, CachingTime);

        }
    }
}
