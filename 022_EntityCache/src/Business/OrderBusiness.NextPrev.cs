using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class OrderBusiness
    {
        /// <summary>The order of type factorType before the one with guid (the sale panel's «قبلی» button); null when none.</summary>
        public static Task<OrderBusiness> GetPreviewsAsync(string contextGuid, EnSystem system, Guid guid, Document factorType,
            CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IOrder.GetPreviewsOrderAsync(factorType, guid, null, token, tranName);

        /// <summary>The order of type factorType after the one with guid (the sale panel's «بعدی» button); null when none.</summary>
        public static Task<OrderBusiness> GetNextAsync(string contextGuid, EnSystem system, Guid guid, Document factorType,
            CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IOrder.GetNextOrderAsync(factorType, guid, null, token, tranName);
    }
}
