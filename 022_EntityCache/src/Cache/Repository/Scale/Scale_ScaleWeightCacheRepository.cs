/*
 * Caches Scale_ScaleWeightBusiness entities in front of a database repository that offers the same
 * interface. CacheRepository receives the repository and caching settings first, and the
 * constructor then sets up a Guid-keyed TimingCache from the base's context Guid. HasStatus and
 * HasModified both return true.
 */
using EntityCache.Business.Scale;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using EntityCache.Core;
using EntityCache.Core.Repository.Scale;
using PacketParser.EventArgs;
using System;
using EntityCache.Mapping.BusinessMappers.Scale;

namespace EntityCache.Cache.Repository.Scale
{
    public class Scale_ScaleWeightCacheRepository : CacheRepository<Scale_ScaleWeightBusiness>, IScale_ScaleWeightRepository
    {
        IScale_ScaleWeightRepository _dbRepository = null;
        public override IItemAsyncMapper<Scale_ScaleWeightBusiness, Scale_ScaleWeightBusiness> Mapper => Scale_ScaleWeightMapper.Instance;
        public Scale_ScaleWeightCacheRepository(IScale_ScaleWeightRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {

            _dbRepository = dbRepository;

            // This relies on ContextGuid set during base construction, and it pairs the
            // Scale_ScaleWeightMapper singleton with the CachingTime the base also received.
            TimingCache = new TimingCache<Guid, Scale_ScaleWeightBusiness>(ContextGuid, Mapper, CachingTime);

        }
        public override bool HasStatus => true;
        public override bool HasModified => true;

        protected override TimingCache<Guid, Scale_ScaleWeightBusiness> TimingCache { get; set; }
    }
}
