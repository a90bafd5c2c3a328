/*
 * Database-backed repository for Scale_SaleDetailBusiness. It implements
 * IScale_SaleDetailRepository, the contract Scale_SaleDetailCacheRepository wraps.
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
    public class Scale_SaleDetailDBRepository : DatabaseRepository<Scale_SaleDetailBusiness>, IScale_SaleDetailRepository
    {
        public override IItemAsyncMapper<Scale_SaleDetailBusiness, Scale_SaleDetailBusiness> Mapper => Scale_SaleDetailMapper.Instance;

        /// <summary>
        /// The base gets cachingTime and cachingEnable, which is true when omitted; this
        /// constructor adds no setup of its own.
        /// </summary>
        public Scale_SaleDetailDBRepository(int cachingTime,bool cachingEnable = true) : base(cachingTime, cachingEnable)
        {

        }
    }
}
