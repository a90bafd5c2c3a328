using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.DepotReceipt
{
    public partial class DepotReceiptBusiness
    {
        /// <summary>
        /// Guids of the receipts (and dispatch notes) already made from the order with this Guid.
        /// </summary>
        public static Task<IEnumerable<Guid>> GetAllByOrderGuidAsync(string contextGuid, Guid orderGuid,
            CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.DepotReceipt.GetAllByOrderGuidAsync(orderGuid, token, tranName);
    }
}
