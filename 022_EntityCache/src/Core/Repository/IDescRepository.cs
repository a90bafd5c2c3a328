/*
 * Extends the ISyncRepository contract for DescBusiness with two listings scoped to a DescSection.
 * The second also takes search text and puts the token before the nullable status.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using EntityCache.Business;
using PacketParser.Entities;

namespace EntityCache.Core.Repository
{
    public interface IDescRepository : ISyncRepository<DescBusiness>
    {
        Task<IEnumerable<DescBusiness>> GetAllAsync(DescSection section, bool? status, CancellationToken token, string tranName);
        Task<IEnumerable<DescBusiness>> GetAllAsync(string search, DescSection section, CancellationToken token, bool? status, string tranName);
    }
}
