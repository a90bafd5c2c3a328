using EntityCache.Business.Accounting;
using PacketParser.Filters;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class ReceptionBusiness
    {
        /// <summary>The sources (ENSource) the documents were made from, for the source filter box (033 UcSourceNew); null when none.</summary>
        public static async Task<System.Collections.Generic.List<PacketParser.BusinessLayer.Models.SourceForDisplay>> GetAllExistingSourceAsync(string contextGuid, CancellationToken token, string tranName = "")
        {
            var sources = await ClsCache.GetCache(contextGuid).CacheRepository.IReception.GetAllExistingSourceAsync(token, tranName);
            return sources?.Any() == true ? sources.Select(q => new PacketParser.BusinessLayer.Models.SourceForDisplay(q)).ToList() : null;
        }

        /// <summary>The receipts the treasury filter finds, read through the receipt repository.</summary>
        public static Task<List<ReceptionReportBusiness>> GetAllAsync(string contextGuid, KhazaneFilter filter, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IReception.GetAllAsync(filter, token, tranName);
    }
}
