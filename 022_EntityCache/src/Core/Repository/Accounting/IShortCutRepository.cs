/*
 * Repository for ShortCutBusiness whose extra GetAsync finds one shortcut by a form name and a
 * name string.
 */
using EntityCache.Business.Accounting;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting
{
    public interface IShortCutRepository : IRepository<ShortCutBusiness>, INoGuidRepository<ShortCutBusiness>
    {
        Task<ShortCutBusiness> GetAsync(string formName, string name, CancellationToken token, string tranName);
    }
}
