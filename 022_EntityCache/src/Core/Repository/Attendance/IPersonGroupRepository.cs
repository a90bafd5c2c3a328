/*
 * Declares the repository contract for PersonGroupBusiness records, with lookups keyed by short
 * values.
 */
using EntityCache.Business.Attendance;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Attendance
{
    public interface IPersonGroupRepository:IRepository<PersonGroupBusiness>,INoGuidRepository<PersonGroupBusiness>,IDisposable
    {
        /// <summary>
        /// Unlike most members here, tranName comes before token and has no default.
        /// </summary>
        Task<PersonGroupBusiness> GetAsync(short pId, string tranName, CancellationToken token);
        Task<int> CountGroupIDAsync(short ID, string tranName, CancellationToken token);
    }
}
