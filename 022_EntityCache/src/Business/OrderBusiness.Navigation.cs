using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class OrderBusiness
    {
        /// <summary>نخستین فاکتور نوع factorType از تاریخ date به بعد (دکمه «اولین» پنل فروش)؛ اگر نباشد null</summary>
        public static Task<OrderBusiness> FirstOrderAsync(string contextGuid, Document factorType, DateTime date,
            CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IOrder.GetFirstOrderAsync(factorType, date, null, token, tranName);

        /// <summary>واپسین فاکتور نوع factorType تا تاریخ date (دکمه «آخرین» پنل فروش)؛ اگر نباشد null</summary>
        public static Task<OrderBusiness> GetLastOrderAsync(string contextGuid, Document factorType, DateTime date,
            CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IOrder.GetLastOrderAsync(factorType, date, null, token, tranName);
    }
}
