/*
 * Repository for PrdSelectedBusiness with one extra async list query that takes a title and a
 * description string.
 */
using EntityCache.Business.Accounting;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting
{
    public interface IPrdSelectedListRepository : IRepository<PrdSelectedBusiness>, INoGuidRepository<PrdSelectedBusiness>
    {
        Task<IEnumerable<PrdSelectedBusiness>> GetAllAsync(string title, string description, CancellationToken token, string tranName);
    }
}
