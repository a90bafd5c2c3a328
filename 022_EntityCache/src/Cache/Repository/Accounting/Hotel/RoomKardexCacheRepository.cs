/*
 * Puts room kardex records behind a Guid-keyed TimingCache and adds no queries of its own. The
 * constructor forwards the repository, caching time and enable flag to the base and keeps the
 * repository in a field. It then builds the cache from ContextGuid, the mapper and the caching
 * time. HasStatus and HasModified both report true.
 */
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Hotel;
using EntityCache.Mapping.BusinessMappers.Accounting.Hotel;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;

namespace EntityCache.Cache.Repository.Accounting.Hotel
{
    public class RoomKardexCacheRepository : CacheRepository<RoomKardexBusiness>, IRoomKardexRepository
    {
        IRoomKardexRepository _dbRepository;

        public override IItemAsyncMapper<RoomKardexBusiness, RoomKardexBusiness> Mapper => RoomKardexMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, RoomKardexBusiness> TimingCache { get; set; }

        public RoomKardexCacheRepository(IRoomKardexRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, RoomKardexBusiness>(this.ContextGuid, this.Mapper, CachingTime);
        }
    }
}
