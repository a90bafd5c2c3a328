/*
 * Database-backed repository for Scale_PRDBusiness. It implements the same IScale_PRDRepository
 * that Scale_PRDCacheRepository wraps, so an instance can be passed to that cache's constructor.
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
    public class Scale_PRDDBRepository : DatabaseRepository<Scale_PRDBusiness>, IScale_PRDRepository
    {
        public override IItemAsyncMapper<Scale_PRDBusiness, Scale_PRDBusiness> Mapper => Scale_PRDMapper.Instance;

        /// <summary>
        /// The body is empty: cachingTime and cachingEnable, which defaults to true, go straight to
        /// DatabaseRepository.
        /// </summary>
        public Scale_PRDDBRepository(int cachingTime,bool cachingEnable = true) : base(cachingTime, cachingEnable)
        {

        }
    }
}
