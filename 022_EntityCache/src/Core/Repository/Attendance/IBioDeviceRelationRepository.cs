/*
 * Declares the repository contract for BioDeviceRelationBusiness links between biometric records,
 * devices and people.
 */
using EntityCache.Business.Attendance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Attendance;
using PacketParser.Filters.Attendance;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Attendance
{
    public interface IBioDeviceRelationRepository:INoGuidRepository<BioDeviceRelationBusiness>,IDisposable
    {
        /// <summary>
        /// Takes bioGuid first and deviceGuid second.
        /// </summary>
        Task<BioDeviceRelationBusiness> GetAsync(Guid bioGuid, Guid deviceGuid, CancellationToken token, string tranName=null);
        /// <summary>
        /// This overload differs from the previous one only by its int hardwareCode, and here
        /// deviceGuid comes first.
        /// </summary>
        Task<BioDeviceRelationBusiness> GetAsync(Guid deviceGuid, int hardwareCode, CancellationToken token, string tranName=null);
        /// <summary>
        /// This needs its own name because it has the same two-Guid signature as the first
        /// GetAsync. Its order is deviceGuid then personGuid, so swapped arguments would still
        /// compile.
        /// </summary>
        Task<BioDeviceRelationBusiness> GetByPersonAsync(Guid deviceGuid, Guid personGuid, CancellationToken token, string tranName = null);
        Task<IEnumerable<BioDeviceRelationBusiness>> GetAllAsync(BioDeviceRelationFilter filter, CancellationToken token, string tranName = null);
        /// <summary>
        /// Keyed by the same bioGuid, deviceGuid order as the first GetAsync.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveAsync(Guid bioGuid, Guid deviceGuid, CancellationToken token, string tranName=null);
        /// <summary>
        /// Unlike the filter overload, this returns BioDeviceRelationModel items.
        /// </summary>
        Task<IEnumerable<BioDeviceRelationModel>> GetAllAsync(Guid deviceGuid, CancellationToken token, string tranName = null);
    }
}
