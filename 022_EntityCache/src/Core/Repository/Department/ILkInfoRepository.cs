/*
 * Declares the LkInfo repository on INoGuidRepository. It adds a lookup by long serial, a filtered
 * listing, two int counts, and the serials not yet sent.
 */
using EntityCache.Business.Department;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities.Interfaces.Department;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Department
{
    public interface ILkInfoRepository : INoGuidRepository<LkInfoBusiness>
    {
        /// <summary>
        /// The transaction string is named transaction here rather than tranName.
        /// </summary>
        Task<LkInfoBusiness> GetAsync(long lkSerial, string transaction);

        /// <summary>
        /// Filters come from an LkModel.
        /// </summary>
        Task<List<LkInfoBusiness>> GetAllAsync(LkModel filters, CancellationToken token, string tranName);

        /// <summary>
        /// Neither this nor the next member takes a transaction name or a token. Each returns an
        /// int.
        /// </summary>
        Task<int> GetAllGuidsDontLock();

        Task<int> GetAllGuidsHasLock();

        /// <summary>
        /// Returns serial numbers as a List of long rather than entities.
        /// </summary>
        Task<List<long>> GetAllNotSentAsync(string tranName);
    }
}
