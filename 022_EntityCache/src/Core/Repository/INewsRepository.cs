/*
 * Extends the IRepository contract for NewsBusiness with three listings: by category string, by
 * NewsType, or by both. Each takes a nullable status flag, a cancellation token and a tranName, in
 * that order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository
{
    public interface INewsRepository : IRepository<NewsBusiness>
    {
        Task<IEnumerable<NewsBusiness>> GetByCategoryAsync(string category, bool? status, CancellationToken token,string tranName);
        Task<IEnumerable<NewsBusiness>> GetAllByTypeCategoryAsync(NewsType type, string category, bool? status, CancellationToken token,string tranName);
        Task<IEnumerable<NewsBusiness>> GetAllByTypeAsync(NewsType type, bool? status, CancellationToken token,string tranName);
    }
}
