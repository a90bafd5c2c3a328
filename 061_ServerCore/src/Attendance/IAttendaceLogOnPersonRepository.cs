/*
 * Repository contract for person log-on records of attendance devices. It extends
 * IDalSaveAttLogOnPerson, so implementers must also supply that contract's members. Records are
 * read by hash partition, by device, by Guid, or as the latest Top records for a department or a
 * serial string.
 */
using PacketParser.Attendance.InterFaces;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Attendance;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Server.Core.Attendance
{
    public interface IAttendaceLogOnPersonRepository : IDalSaveAttLogOnPerson
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(WebAttendanceLogOnPerson item);
        Task<List<WebAttendanceLogOnPerson>> GetAllAsync(short DepId, long HashId, short Partition, System.Threading.CancellationToken cancellationToken);
        Task<ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnPerson>>> GetAsync(Guid deviceinfoId, int partitionId, DateTime modified);
        Task<ReturnedSaveFuncInfoWithValue<WebAttendanceLogOnPerson>> GetByGuidAsync(Guid guid);
        /// <summary>
        /// This returns int ids, while GetAllAsync takes a short Partition, so passing one into the
        /// other needs an explicit cast.
        /// </summary>
        Task<List<int>> GetPartitionsAsync(short DepId, long hashId, System.Threading.CancellationToken cancellationToken);
        Task<ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnPerson>>> GetLastTardod(short DepId, int Top, System.Threading.CancellationToken cancellationToken);
        Task<ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnPerson>>> GetLastTardodSerailString(string serailString, int Top, System.Threading.CancellationToken cancellationToken);

    }
}
