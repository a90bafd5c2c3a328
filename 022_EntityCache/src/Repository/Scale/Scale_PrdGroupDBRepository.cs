/*
 * Database-backed repository for Scale_PrdGroupBusiness. It implements IScale_PrdGroupRepository,
 * the contract Scale_PrdGroupCacheRepository accepts, so it can sit behind that cache.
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
    public class Scale_PrdGroupDBRepository : DatabaseRepository<Scale_PrdGroupBusiness>, IScale_PrdGroupRepository
    {
        public override IItemAsyncMapper<Scale_PrdGroupBusiness, Scale_PrdGroupBusiness> Mapper => Scale_PrdGroupMapper.Instance;

        /// <summary>
        /// Nothing happens here beyond passing cachingTime and the optional cachingEnable flag,
        /// true by default, to the base.
        /// </summary>
        public Scale_PrdGroupDBRepository(int cachingTime,bool cachingEnable = true) : base(cachingTime, cachingEnable)
        {

        }
    }
}
