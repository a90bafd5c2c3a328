/*
 * Repository contract for admin log-on records of attendance devices: saving, and reading by
 * device, partition and DateTime, by optional department, or by Guid. Every read returns its value
 * inside ReturnedSaveFuncInfoWithValue.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Entities.Attendance;
using PacketParser.BusinessLayer;

namespace Server.Core.Attendance
{
    public interface IAttendaceLogOnAdminRepository
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(WebAttendanceLogOnAdmin item);
        Task<ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnAdmin>>> GetAsync(Guid deviceinfoId, int partitionId, DateTime modified);
        Task<ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnAdmin>>> GetAllAsync(short? DepID);
        Task<ReturnedSaveFuncInfoWithValue<WebAttendanceLogOnAdmin>> GetByGuidAsync(Guid guid);
    }
}
