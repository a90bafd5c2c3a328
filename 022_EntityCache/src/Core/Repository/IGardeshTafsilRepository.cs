/*
 * Extends the IRepository contract for GardeshTafsilBusiness with filtered listings per EnSystem,
 * a decimal balance between optional dates, the last record per tafsil Guid, and a ranged delete.
 * The delete takes kol, moein and nullable tafsil Guid sequences.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;
using EntityCache.Core.Repository;
using PacketParser.Entities.Filters;

namespace EntityCache.Core.Repository
{
    public interface IGardeshTafsilRepository : IRepository<GardeshTafsilBusiness>
    {
        Task<IEnumerable<GardeshTafsilBusiness>> GetAllAsync(GardeshTafsiliFilter filter, EnSystem system, string tranName, CancellationToken token);
        /// <summary>
        /// Only the tafsil list, system, top and both nullable dates are required. The moein list,
        /// kol Guid and status default to null, tranName to an empty string, and the token to a new
        /// CancellationToken.
        /// </summary>
        Task<IEnumerable<GardeshTafsilBusiness>> GetAllFromVSanadDetAsync(List<Guid> listTafsilGuid , EnSystem system, int top, DateTime? date1, DateTime? date2, List<Guid> listMoeinGuid = null, Guid? kolGuid = null, bool? status = null, string tranName="", CancellationToken token = new CancellationToken());
        Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> kolGuid, IEnumerable<Guid> moeinGuid, IEnumerable<Guid?> tafsilGuid, short tryCount, string tranName, CancellationToken token);
        Task<decimal> GardeshBallanceAsync(Guid? tafsilGuid, Guid? moeinGuid, DateTime? date1, DateTime? date2, string tranName, CancellationToken token);
        Task<GardeshTafsilBusiness> GetLastTransactionAsync(Guid tafsilGuid, EnSystem system, string tranName, CancellationToken token);
    }
}
