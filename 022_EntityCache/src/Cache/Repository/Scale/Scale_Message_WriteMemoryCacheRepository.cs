/*
 * Puts Scale_Message_WriteMemory records behind a Guid-keyed TimingCache and adds no queries of
 * its own. The constructor forwards the repository, caching time and enable flag to the base and
 * keeps the repository in a field. It then builds the cache from ContextGuid, the mapper and the
 * same caching time. HasStatus and HasModified both report true to the base.
 */
using EntityCache.Business.Scale;
using EntityCache.Core.Repository.Scale;
using EntityCache.Mapping.BusinessMappers.Scale;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;

namespace EntityCache.Cache.Repository.Scale
{
    public class Scale_Message_WriteMemoryCacheRepository : CacheRepository<Scale_Message_WriteMemoryBusiness>, IScale_Message_WriteMemoryRepository
    {
        IScale_Message_WriteMemoryRepository _dbRepository;

        public override IItemAsyncMapper<Scale_Message_WriteMemoryBusiness, Scale_Message_WriteMemoryBusiness> Mapper => Scale_Message_WriteMemoryMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, Scale_Message_WriteMemoryBusiness> TimingCache { get; set; }

        public Scale_Message_WriteMemoryCacheRepository(IScale_Message_WriteMemoryRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, Scale_Message_WriteMemoryBusiness>(this.ContextGuid, this.Mapper, CachingTime);

        }
    }
}
