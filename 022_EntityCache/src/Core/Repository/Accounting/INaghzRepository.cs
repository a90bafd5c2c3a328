/*
 * Repository for NaghzBusiness whose extra GetAsync takes no key, only a cancellation token and a
 * transaction name.
 */
using EntityCache.Business.Accounting;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting
{
	public interface INaghzRepository : IRepository<NaghzBusiness>, INoGuidRepository<NaghzBusiness>
	{
		Task<NaghzBusiness> GetAsync(CancellationToken token, string tranName);
	}
}
