/*
 * Extends the ISyncRepository contract for CusTitleBusiness with one asynchronous lookup by name
 * that takes a cancellation token and a tranName.
 */
using System.Threading;
using System.Threading.Tasks;

using EntityCache.Business;
using PacketParser.Entities.Interfaces;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository
{
    public interface ICustomerTitleRepository : ISyncRepository<CusTitleBusiness>
    {
        Task<CusTitleBusiness> GetAsync(string name, CancellationToken token, string tranName);
    }
}
