/*
 * Adds to IRepository<SuggestedBankBusiness> a single lookup of one item by its string name.
 */
using EntityCache.Business;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface ISuggestedBankRepository : IRepository<SuggestedBankBusiness>
    {
        Task<SuggestedBankBusiness> GetAsync(string name, CancellationToken token, string tranName = "");
    }
}
