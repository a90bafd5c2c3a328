/*
 * Declares the TozieList repository contract. It adds a report listing of TozieListRepostBusiness
 * rows and the next number as an int, both taking a cancellation token and a transaction name.
 */
using EntityCache.Business.Accounting.TozieList;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Accounting.TozieList
{
    public interface ITozieListRepository : IRepository<TozieListBusiness>
    {
        Task<IEnumerable<TozieListRepostBusiness>> GetAllReportAsync(CancellationToken token, string tranName);
        Task<int> GetNextNumberAsync(CancellationToken token, string tranName);
    }
}
