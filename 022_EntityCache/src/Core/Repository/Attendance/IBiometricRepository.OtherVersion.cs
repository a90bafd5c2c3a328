/*
 * Declares the repository contract for BiometricBusiness records, adding a lookup by person Guid
 * and EnDeviceGroup.
 */
using EntityCache.Business.Attendance;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Attendance
{
    public interface IBiometricRepository:IRepository<BiometricBusiness>,INoGuidRepository<BiometricBusiness>,IDisposable
    {
        /// <summary>
        /// The EnDeviceGroup argument narrows the lookup beyond the person alone.
        /// </summary>
        Task<BiometricBusiness> GetAsync(Guid personGuid, EnDeviceGroup deviceGroup, CancellationToken token, string tranName = null);
    }
}
