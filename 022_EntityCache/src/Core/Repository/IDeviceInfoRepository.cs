/*
 * Extends the ISyncRepository contract for DeviceInfoBusiness with lookups by serial string or by
 * short device number, and a listing driven by a DeviceInfoFilter. In this interface each method
 * takes tranName before the cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.Interfaces;
using EntityCache.Business.Attendance;
using System.Collections.Generic;
using PacketParser.Filters.Attendance;

namespace EntityCache.Core.Repository
{
    public interface IDeviceInfoRepository: ISyncRepository<DeviceInfoBusiness>
    {
        Task<DeviceInfoBusiness> GetBySerialAsync(string serial, string tranName, CancellationToken token);
        Task<DeviceInfoBusiness> GetByNumberAsync(short number, string tranName, CancellationToken token);
        Task<List<DeviceInfoBusiness>> GetAllAsync(DeviceInfoFilter filter, string tranName, CancellationToken token);
    }
}
