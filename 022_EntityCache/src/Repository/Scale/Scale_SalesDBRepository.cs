/*
 * Database-backed repository for Scale_SalesBusiness. It implements IScale_SalesRepository, so it
 * can be handed to Scale_SalesCacheRepository.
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
    public class Scale_SalesDBRepository : DatabaseRepository<Scale_SalesBusiness>, IScale_SalesRepository
    {
        /// <summary>
        /// Returns the Scale_SalesMapper singleton, the same mapper the cache-side repository uses.
        /// </summary>
        public override IItemAsyncMapper<Scale_SalesBusiness, Scale_SalesBusiness> Mapper => Scale_SalesMapper.Instance;

        public Scale_SalesDBRepository(int cachingTime,bool cachingEnable = true) : base(cachingTime, cachingEnable)
        {

        }
    }
}
