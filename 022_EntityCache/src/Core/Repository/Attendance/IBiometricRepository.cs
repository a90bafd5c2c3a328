/*
 * Biometric repository contract joining the Guid and no-Guid repository interfaces and
 * IDisposable, with a lookup by person Guid and EnDeviceGroup.
 */
using PacketParser.Caching;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Attendance
{
    public interface IBiometricRepository : IRepository<Business.Attendance.BiometricBusiness>, INoGuidRepository<Business.Attendance.BiometricBusiness>, IDisposable
    {
        Task<Business.Attendance.BiometricBusiness> GetAsync(Guid personGuid, EnDeviceGroup deviceGroup, CancellationToken token, string tranName);
    }
}
