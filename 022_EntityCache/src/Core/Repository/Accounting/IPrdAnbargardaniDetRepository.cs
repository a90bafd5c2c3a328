/*
 * Detail repository for PrdAnbarGardaniDetBusiness whose only extra call takes a master
 * PrdAnbarGardaniBusiness and returns a Task with no value.
 */
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;

namespace EntityCache.Core.Repository.Accounting
{
	public interface IPrdAnbargardaniDetRepository : IPersistenceMasterRepository<PrdAnbarGardaniDetBusiness>
	{
		Task GetAllAsync(PrdAnbarGardaniBusiness master, CancellationToken token, string tranName);
	}
}
