/*
 * Declares asynchronous repository contracts for biometric records and for their links to devices.
 * Every method declared here takes a CancellationToken and a tranName string, and both interfaces
 * extend IDisposable, so implementations need disposing after use.
 */
using EntityCache.Business.Attendance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Attendance
{
    /// <summary>
    /// Adds person and enrol-type lookups on top of the inherited IRepository and INoGuidRepository
    /// members.
    /// </summary>
    public interface IBioDataRepository : IRepository<BioDataBusiness>, INoGuidRepository<BioDataBusiness>, IDisposable
    {
        Task<IEnumerable<BioDataBusiness>> GetAllAsync(CancellationToken token, string tranName);
        Task<BioDataBusiness> GetAsync(Guid guid, CancellationToken token, string tranName);
        Task<BioDataBusiness> GetByPersonAsync(Guid personGuid, CancellationToken token, string tranName);
        Task<IEnumerable<BioDataBusiness>> GetByEnrolTypeAsync(EnrolType enrolType, CancellationToken token, string tranName);
        /// <summary>
        /// Returns a sequence, whereas GetByPersonAsync returns a single record for the same
        /// person.
        /// </summary>
        Task<IEnumerable<BioDataBusiness>> GetByPersonAndEnrolTypeAsync(Guid personGuid, EnrolType enrolType, CancellationToken token, string tranName);
    }

    /// <summary>
    /// Extends only INoGuidRepository, not IRepository, unlike IBioDataRepository.
    /// </summary>
    public interface IBioDeviceRelRepository : INoGuidRepository<BioDeviceRelBusiness>, IDisposable
    {
        Task<IEnumerable<BioDeviceRelBusiness>> GetByBioGuidAsync(Guid bioGuid, CancellationToken token, string tranName);
        Task<IEnumerable<BioDeviceRelBusiness>> GetByDeviceGuidAsync(Guid deviceGuid, CancellationToken token, string tranName);
        Task<IEnumerable<BioDeviceRelBusiness>> GetByHardwareCodeAsync(int hardwareCode, CancellationToken token, string tranName);
        Task<IEnumerable<BioDeviceRelBusiness>> GetActiveAsync(CancellationToken token, string tranName);
        /// <summary>
        /// Identifies the relation to remove by the pair of biometric and device GUIDs plus a
        /// level, and reports the outcome as a ReturnedSaveFuncInfo.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveAsync(Guid bioGuid, Guid deviceGuid, int level, CancellationToken token, string tranName);
    }
}
