using EntityCache.Business.Accounting;
using PacketParser.Filters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class ReceptionBusiness
    {
        /// <summary>The receipts the treasury filter finds, read through the receipt repository.</summary>
        public static Task<List<ReceptionReportBusiness>> GetAllAsync(string contextGuid, KhazaneFilter filter, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IReception.GetAllAsync(filter, token, tranName);
    }
}
