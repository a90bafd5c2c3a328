/*
 * Extends the IRepository contract for HyperLinkBusiness with a listing by category string that
 * takes an int top and a nullable status flag.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using EntityCache.Business;
using PacketParser.Entities.Interfaces;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository
{
    public interface IHyperLinkRepository : IRepository<HyperLinkBusiness>
    {
        Task<IEnumerable<HyperLinkBusiness>> GetByCategoryAsync(string category, int top, bool? status, CancellationToken token, string tranName);
    }
}
