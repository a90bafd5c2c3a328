/*
 * Adds two string lookups to IRepository<DecimalBusiness>. The compiler picks between them by the
 * second argument: GetAsync(a, b, token) takes name and country, and GetAsync(a, token) takes
 * slug.
 */
using EntityCache.Business.Accounting;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting
{
    public interface IDecimalRepository : IRepository<DecimalBusiness>
    {
        Task<DecimalBusiness> GetAsync(string name, string country, CancellationToken token, string tranName = "");
        Task<DecimalBusiness> GetAsync(string slug, CancellationToken token, string tranName = "");
    }
}
