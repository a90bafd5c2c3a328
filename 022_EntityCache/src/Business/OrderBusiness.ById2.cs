using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;

namespace EntityCache.Business
{
    public partial class OrderBusiness
    {
        /// <summary>guid فاکتوری از نوع factorType با شماره id2 (نبود: Guid.Empty)؛ بارکد فاکتور فروش (033 CLSFactor) آن را می خواند</summary>
        public static Task<Guid> GetById2Async(bool? status, CancellationToken token, string tranName, string contextGuid, int id2,
            Document factorType)
            => ClsCache.GetCache(contextGuid).CacheRepository.IOrder.GetById2Async(status, token, tranName, id2, factorType);
    }
}
