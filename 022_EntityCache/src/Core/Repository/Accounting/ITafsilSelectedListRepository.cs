/*
 * Declares one lookup beyond IRepository: a List of TafsilSelectedBusiness records for given title
 * and description strings.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;

namespace EntityCache.Core.Repository.Accounting
{
    public interface ITafsilSelectedListRepository:IRepository<TafsilSelectedBusiness>
    {
        Task<List<TafsilSelectedBusiness>> GetAllAsync(string title,string description,CancellationToken token,string tranName);
    }
}
