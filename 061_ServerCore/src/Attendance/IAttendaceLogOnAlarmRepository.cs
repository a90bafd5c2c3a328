/*
 * Repository contract for attendance alarm log-on records, shaped like the admin log-on
 * repository: save, then read by department, by device, partition and DateTime, or by Guid.
 * GetAllAsync accepts null for the department.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities.Attendance;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Server.Core.Attendance
{
    public interface IAttendaceLogOnAlarmRepository
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(WebAttendanceLogOnAlarm item);
        Task<ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnAlarm>>> GetAllAsync(short? DepId);
        Task<ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnAlarm>>> GetAsync(Guid deviceinfoId, int partitionId, DateTime modified);
        Task<ReturnedSaveFuncInfoWithValue<WebAttendanceLogOnAlarm>> GetByGuidAsync(Guid guid);
    }
}
