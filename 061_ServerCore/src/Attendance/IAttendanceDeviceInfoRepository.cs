/*
 * Repository contract for attendance device records: lookups by serial string, by Guid or by
 * optional department; saving and updating, both of which return a Guid; and setters for a
 * device's department and last ping.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities.Attendance;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Server.Core.Attendance
{
    public interface IAttendanceDeviceInfoRepository
    {
        Task<ReturnedSaveFuncInfoWithValue<Guid>> SaveAsync(WebAttendanceDeviceInfo item);
        Task<ReturnedSaveFuncInfoWithValue<List<WebAttendanceDeviceInfo>>> GetAllAsync(short? depId);
        Task<ReturnedSaveFuncInfoWithValue<WebAttendanceDeviceInfo>> GetAsync(string serialid);
        Task<ReturnedSaveFuncInfoWithValue<WebAttendanceDeviceInfo>> GetByGuidAsync(Guid guid);
        Task<ReturnedSaveFuncInfoWithValue<WebAttendanceDeviceInfo>> GetOrSave(string enTerminalType, string serialNumber, int terminalId, string portnumber);
        Task<ReturnedSaveFuncInfoWithValue<Guid>> UpdateDeviceInfo(WebAttendanceDeviceInfo item);
        /// <summary>
        /// The department id is nullable, and the department name is passed alongside it.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SetDepartmentIdAsync(Guid deviceGuid, short? depId, string depName);
        Task<ReturnedSaveFuncInfo> UpdateLastPing(string serial);
    }
}
