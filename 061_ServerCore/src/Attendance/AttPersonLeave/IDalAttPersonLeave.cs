/*
 * Data-access contract for attendance person-leave records: saving leave lists for a department
 * and hash, reading them by optional filters or one partition at a time, and keeping the date
 * setting used for reminding SMS.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities.Attendance;
using PacketParser.EventArgs;
using PacketParser.Records.Attendance;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Server.Core.Attendance.AttPersonLeave
{
    public interface IDalAttPersonLeave
    {
        Task<List<WebAttPersonLeave>> GetAllAsync(short depId, Guid? personGuid, PacketParser.Entities.EnPersonLeaveStatus? status, Guid? adminGuid);
        Task<List<SaveResponse>> SaveAsync(short DepId, long hashId, List<WebAttPersonLeave> lst, System.Threading.CancellationToken token, PacketParser.Entities.ENSource source);
        Task<List<short>> GetPartitionsAsync(short depId, long hashId, System.Threading.CancellationToken cancellationToken);
        /// <summary>
        /// Partition ids come from GetPartitionsAsync as short values, and they widen to this int
        /// partitionId without a cast.
        /// </summary>
        Task<List<WebAttPersonLeave>> GetAllAsync(short depId, long hashId, int partitionId, System.Threading.CancellationToken cancellationToken, bool loadGardeshHesab);
        Task<WebAttPersonLeave> GetAsync(short depId, Guid guid);
        Task<List<AttPersonLeaveRemindingSmsRecord>> GetAllForSendRemindingSmsAsync(DateTime dateM);
        Task<ReturnedSaveFuncInfo> SaveRemindingSmsSettingAsync(DateTime dateM);
        /// <summary>
        /// The result is a nullable DateTime, so callers must handle the case where no setting
        /// comes back.
        /// </summary>
        Task<DateTime?> GetRemindingSmsSettingAsync();
    }
}
