/*
 * Database-backed repository for Scale_ReceiptHeaderBusiness. Its IScale_ReceiptHeaderRepository
 * contract matches the one Scale_ReceiptHeaderCacheRepository receives in its constructor.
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
    public class Scale_ReceiptHeaderDBRepository : DatabaseRepository<Scale_ReceiptHeaderBusiness>, IScale_ReceiptHeaderRepository
    {
        public override IItemAsyncMapper<Scale_ReceiptHeaderBusiness, Scale_ReceiptHeaderBusiness> Mapper => Scale_ReceiptHeaderMapper.Instance;

        /// <summary>
        /// All construction work happens in the base, which receives cachingTime and cachingEnable,
        /// true by default.
        /// </summary>
        public Scale_ReceiptHeaderDBRepository(int cachingTime,bool cachingEnable = true) : base(cachingTime, cachingEnable)
        {

        }
    }
}
