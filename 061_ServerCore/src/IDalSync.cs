/*
 * Keeps sync bookkeeping under a hash id. GetHashIdAsync and InsertHashAsync map raw hash bytes to
 * an int id. InsertFisrtSyncAsync opens a record for a hash id with department, user, userAcc,
 * lkSerial, androidIme and dbGuid values. SetSyncDoneAsync, SaveSyncedAsync and
 * UpdateLastSyncAsync record progress per EntityPart or partition, and GetLastSyncTime reads that
 * progress back. ResetSyncsAsync takes a department's UserAccessChanges list, and LoadDataAsync
 * returns the Sync record by long id or by Guid.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Server.Core.Connection;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalSync
    {
        Task<ReturnedSaveFuncInfoWithValue<Sync>> LoadDataAsync(long HashId, CancellationToken token);

        Task<ReturnedSaveFuncInfoWithValue<Sync>> LoadDataAsync(Guid HashGuid, CancellationToken token);

        Task<ReturnedSaveFuncInfo> SaveSyncedAsync(int PartitionId, EntityPart SyncPart, DateTime Modified, IClsConnectionData connection);

        Task<ReturnedSaveFuncInfo> ResetSyncsAsync(short DepId, System.Collections.Generic.List<PacketParser.Access.UserAccessChanges> result, CancellationToken token);


        /// <summary>
        /// The int result widens without loss wherever another method takes a long hashId, e.g. 42
        /// passes as 42L.
        /// </summary>
        Task<int> GetHashIdAsync(byte[] hashData, CancellationToken token);

        Task<int> InsertHashAsync(byte[] hashData, CancellationToken token);

        Task<ReturnedSaveFuncInfo> InsertFisrtSyncAsync(long HashId, short depId, int userId, short userAcc, long lkSerial, long androidIme, Guid dbGuid, CancellationToken token);

        Task<ReturnedSaveFuncInfo> SetSyncDoneAsync(short depId, long hashId, EntityPart part, CancellationToken token);

        /// <summary>
        /// hashId is an int here, unlike the long taken elsewhere, so a long value needs an
        /// explicit cast.
        /// </summary>
        Task UpdateLastSyncAsync(int hashId, DateTime minSync, CancellationToken token);

        Task<DateTime> GetLastSyncTime(long hashId, EntityPart part, int partitionId, CancellationToken token);
    }
}
