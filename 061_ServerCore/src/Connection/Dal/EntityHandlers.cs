/*
 * Holds the two flows the handler classes share. SaveAndAnswerAsync marks the packet as processed,
 * ignores empty requests and connections that are unknown or disposed, runs the caller's save,
 * tags every response with the request's partition and packet reference, and sends the answer at
 * high priority. SyncPartitionsAsync walks the partitions in turn. It reads each partition, sends
 * it, waits for the client's sync-done packet and then records the partition as synced. A failed
 * wait ends the loop early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// The two jobs the data classes written from the hub's wiring share (ClsDepot, ClsViewCheckM,
    /// ClsViewCheckSh, clsProductPriceLevel, Department.ClsLkInfo, the attendance device service): a
    /// client's save request saved through the data layer and answered with its save responses, and a
    /// partitioned sync to a client as ClsVisit runs it (each partition sent as a sync read response and
    /// marked synced once the client confirms it).
    /// </summary>
    internal static class EntityHandlers
    {
        internal static async Task SaveAndAnswerAsync<T>(ConnectionEventArgs<T> e, PacketType type, short action,
            Func<ClsConnectionData, Task<List<SaveResponse>>> save, Func<List<SaveResponse>, List<Packet>> answer)
        {
            using var monitor = new JaegerMonitor(type.ToString());
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(type, action, true);
                // Nothing is answered for a null or empty request or a missing connection. A
                // disposed connection is skipped below.
                if (!(e?.ConnectionData?.Count > 0) || e.Connection == null)
                    return;
                var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                if (connection == null || connection.IsDisposed)
                    return;
                // A null result from the save is treated as an empty list, which sends no answer.
                var res = await save(connection) ?? new List<SaveResponse>();
                foreach (var response in res)
                {
                    response.PartitionId = e.PartitionId;
                    response.RequestRefrencedId = e.PacketReferenceId;
                }
                // The connection is checked again here because the save may have outlasted it.
                if (res.Count > 0 && !connection.IsDisposed)
                    await connection.SendPacketAsync(answer(res), Priority.High);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, type.ToString());
            }
        }

        internal static async Task<ReturnedSaveFuncInfo> SyncPartitionsAsync<T>(ClsConnectionData connection, EntityPart part,
            Func<Task<IEnumerable<short>>> partitions, Func<short, Task<IEnumerable<T>>> read, Func<IEnumerable<T>, short, List<Packet>> packets)
        {
            using var monitor = new JaegerMonitor(part.ToString());
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (connection == null || connection.IsDisposed)
                    return ret.AddErrorTokenIsCancelled();
                // A null partition list counts as none, and the result then carries no error.
                foreach (var partition in await partitions() ?? Enumerable.Empty<short>())
                {
                    if (connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // Taken before the read, so the synced stamp is never later than the data
                    // sent.
                    var lockTime = DateTime.Now;
                    var lst = (await read(partition))?.ToList();
                    // Empty partitions are neither sent nor recorded as synced.
                    if (lst?.Any() != true)
                        continue;
                    // The waiter is created before the send starts, so it already exists when the
                    // client can answer.
                    using var waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, partition, part, 300000, connection.cancellationToken);
                    _ = Task.Run(() => connection.SendPacketAsync(packets(lst, partition)));
                    // A false wait returns a warning and leaves the remaining partitions unsent.
                    if (await waiter.WaitForSyncDonePacket() == false)
                        return ret.AddReturnedValue(ReturnedState.Warnning, "WaitForSyncDonePacket error");
                    ret.AddReturnedValue(await Server.Core.Assistance.Initializer.Dal.Sync.SaveSyncedAsync(partition, part, lockTime, connection));
                }
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, part.ToString());
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
