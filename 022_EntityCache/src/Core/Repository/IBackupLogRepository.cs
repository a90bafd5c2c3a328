/*
 * Extends the INoGuidRepository contract for BackupLogBusiness with a lookup keyed by a file Guid
 * together with a crc value, and a bulk removal that reports through ReturnedSaveFuncInfo.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Core.Repository
{
    public interface IBackupLogRepository : INoGuidRepository<BackupLogBusiness>
    {
        Task<BackupLogBusiness> GetAsync(Guid fileId, long crc, CancellationToken token, string tranName);

        /// <summary>
        /// Here tryCount is an int, not a short.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveAllAsync(int tryCount, CancellationToken token, string tranName);
    }
}
