/*
 * Saves one DeviceLogOnPerson asynchronously and returns the save outcome carrying a
 * LogOnPersonSaveReqult value.
 */
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace PacketParser.Attendance.Entities
{
    public interface IDeviceLogOnPersonRepository
    {
        Task<ReturnedSaveFuncInfoWithValue<LogOnPersonSaveReqult>> SaveAsync(DeviceLogOnPerson item);
    }

}
