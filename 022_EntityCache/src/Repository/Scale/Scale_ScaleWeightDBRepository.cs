/*
 * Database-backed repository for Scale_ScaleWeightBusiness. It implements
 * IScale_ScaleWeightRepository, the contract that Scale_ScaleWeightCacheRepository accepts and
 * wraps.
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
using EntityCache.Mapping.BusinessMappers.Scale;

namespace EntityCache.Repository.Scale
{
    public class Scale_ScaleWeightDBRepository : DatabaseRepository<Scale_ScaleWeightBusiness>, IScale_ScaleWeightRepository
    {
        public override IItemAsyncMapper<Scale_ScaleWeightBusiness, Scale_ScaleWeightBusiness> Mapper => Scale_ScaleWeightMapper.Instance;

        /// <summary>
        /// The empty body defers to DatabaseRepository with cachingTime and cachingEnable, which is
        /// true by default.
        /// </summary>
        public Scale_ScaleWeightDBRepository(int cachingTime,bool cachingEnable = true) : base(cachingTime, cachingEnable)
        {

        }
    }
}
