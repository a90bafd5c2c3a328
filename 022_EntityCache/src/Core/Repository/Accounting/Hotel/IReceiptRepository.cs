/*
 * Declares two members beyond IRepository for ReceiptBusiness records: GetNextNumberRecipt, which
 * yields an int, and a ReceiptFilter-based list of ReceiptReportBusiness items.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Business.Accounting.Hotel.ReportsT;
using PacketParser.Filters.Hotel;

namespace EntityCache.Core.Repository.Accounting.Hotel
{
    public interface IReceiptRepository : IRepository<ReceiptBusiness>
    {
        Task<int> GetNextNumberRecipt(CancellationToken token,string tranName);
        Task<IEnumerable<ReceiptReportBusiness>> GetAllAsync(ReceiptFilter filter, CancellationToken token,
            string tranName);
    }
}
