using System.Threading;
using System.Threading.Tasks;
using EntityCache.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace EntityCache.Business
{
    public partial class OrderBusiness
    {
        /// <summary>
        /// Renumbers the orders of one kind by their dates (the voucher window's sort by date);
        /// the order repository does the work.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> OrderSortAsync(string contextGuid, Document orderType, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IOrder.OrderSortAsync(orderType, token, tranName);
    }
}
