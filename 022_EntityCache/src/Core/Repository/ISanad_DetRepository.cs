/*
 * Extends IRepository<Sanad_DetBusiness> with a read filtered by sanad Guid, Document type and the
 * nullable MoeinGuid and TafsilGuid, plus bulk save and delete calls.
 */
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface ISanad_DetRepository : IRepository<Sanad_DetBusiness>
    {
        Task<List<Sanad_DetBusiness>> GetAllAsync(System.Guid SanadGuid, Document SanadType, Guid? MoeinGuid, Guid? TafsilGuid, CancellationToken token, string tranName = "");
        /// <summary>
        /// Here the parameter named SanadGuid is an int, while GetAllAsync takes SanadGuid as a
        /// Guid. SaveRangeAsync instead takes the master SanadBusiness and a required tranName.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveListToSanadDetAsync(int SanadGuid, Document SanadType, List<Sanad_DetBusiness> lst, Guid SanadMoeinGuid, Guid SanadTafsilGuid, short tryCount, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> DeleteBySanadNoAsync(int SanadNo, Guid SanadGuid, short tryCount, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<Sanad_DetBusiness> items, SanadBusiness master, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid asGuid, Document asType, CancellationToken token, string tranName = "");
    }
}
