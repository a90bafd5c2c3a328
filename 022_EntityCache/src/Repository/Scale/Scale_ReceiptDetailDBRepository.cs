/*
 * Database-backed repository for Scale_ReceiptDetailBusiness. It implements
 * IScale_ReceiptDetailRepository, so Scale_ReceiptDetailCacheRepository can wrap an instance of
 * it.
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
    public class Scale_ReceiptDetailDBRepository : DatabaseRepository<Scale_ReceiptDetailBusiness>, IScale_ReceiptDetailRepository
    {
        public override IItemAsyncMapper<Scale_ReceiptDetailBusiness, Scale_ReceiptDetailBusiness> Mapper => Scale_ReceiptDetailMapper.Instance;

        /// <summary>
        /// Only forwards cachingTime and the cachingEnable flag, true when omitted, to
        /// DatabaseRepository; the body adds nothing.
        /// </summary>
        public Scale_ReceiptDetailDBRepository(int cachingTime,bool cachingEnable = true) : base(cachingTime, cachingEnable)
        {

        }
    }
}
