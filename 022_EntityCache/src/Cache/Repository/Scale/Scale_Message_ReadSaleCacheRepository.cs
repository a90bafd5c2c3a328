/*
 * Puts Scale_Message_ReadSale records behind a Guid-keyed TimingCache and adds no queries of its
 * own. The constructor forwards the repository, caching time and enable flag to the base and keeps
 * the repository in a field. It then builds the cache from ContextGuid, the mapper and the same
 * caching time. HasStatus and HasModified both report true to the base.
 */
using EntityCache.Business.Scale;
using EntityCache.Core.Repository.Scale;
using EntityCache.Mapping.BusinessMappers.Scale;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;

namespace EntityCache.Cache.Repository.Scale
{
    public class Scale_Message_ReadSaleCacheRepository : CacheRepository<Scale_Message_ReadSaleBusiness>, IScale_Message_ReadSaleRepository
    {
        IScale_Message_ReadSaleRepository _dbRepository;

        public override IItemAsyncMapper<Scale_Message_ReadSaleBusiness, Scale_Message_ReadSaleBusiness> Mapper => Scale_Message_ReadSaleMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, Scale_Message_ReadSaleBusiness> TimingCache { get; set; }

        public Scale_Message_ReadSaleCacheRepository(IScale_Message_ReadSaleRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, Scale_Message_ReadSaleBusiness>(this.ContextGuid, this.Mapper, CachingTime);

        }
    }
}
