/*
 * Contract for TafsilNumberBusiness rows tied to tafsil Guids. It offers lists per tafsil, lookups
 * by long number or calculated number, title strings, and three forms of removal.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Accounting
{
    public interface ITafsilNumberRepository : INoGuidRepository<TafsilNumberBusiness>
    {
        Task<List<TafsilNumberBusiness>> GetAllAsync(System.Guid tafsilGuid, CancellationToken token, string tranName);
        /// <summary>
        /// status is nullable, and a number lookup returns a list rather than one row.
        /// </summary>
        Task<List<TafsilNumberBusiness>> GetInfoAsync(long number, bool? status, CancellationToken token, string tranName);
        Task<List<string>> GetTitleListAsync(CancellationToken token, string tranName);
        Task<List<TafsilNumberBusiness>> GetInfoByCalcNumberAsync(long number, CancellationToken token, string tranName);
        
        /// <summary>
        /// Removal comes in three overloads: a list of tafsil Guids, one Guid, or one Guid with a
        /// specific Number. Each takes a tryCount.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveAsync(List<System.Guid> tafsilGuids, short tryCount,
            CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> RemoveAsync(System.Guid tafsilGuid, short tryCount,
            CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> RemoveAsync(System.Guid tafsilGuid, long Number, short tryCount,
            CancellationToken token, string tranName);
    }
}
