/*
 * Declares two members beyond IRepository for VamBusiness records: the next id2 as an int, and a
 * List for a search string and a nullable status.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;

namespace EntityCache.Core.Repository.Accounting
{
    public interface IVamRepository:IRepository<VamBusiness>
    {
        Task<int> NextId2Async(CancellationToken token,string tranName);
        Task<List<VamBusiness>> GetAllAsync(string search,CancellationToken token,bool? status,string tranName);
    }
}
