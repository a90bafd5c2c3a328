/*
 * Database-backed repository for Scale_ProductBusiness. It implements the IScale_ProductRepository
 * contract that Scale_ProductCacheRepository takes and wraps.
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
    public class Scale_ProductDBRepository : DatabaseRepository<Scale_ProductBusiness>, IScale_ProductRepository
    {
        /// <summary>
        /// Supplies the Scale_ProductMapper singleton, the same mapper the cache-side repository
        /// exposes.
        /// </summary>
        public override IItemAsyncMapper<Scale_ProductBusiness, Scale_ProductBusiness> Mapper => Scale_ProductMapper.Instance;

        public Scale_ProductDBRepository(int cachingTime,bool cachingEnable = true) : base(cachingTime, cachingEnable)
        {

        }
    }
}
