/*
 * Handles calling-log records for a connected client: saving what a client sends, pushing records
 * out in partitioned syncs, and resending records not yet delivered. The save handler stores the
 * incoming batch, answers the sender, forwards the batch to the department's accounting connection
 * and fans it out to the department's other eligible connections. Sync2ClientAsync loops over the
 * partitions stored for the connection and hands each round to SyncPartitionsAsync, which runs
 * SyncPartitionAsync for each partition under a limit on how many run at once. Each partition sync
 * may first send a delete request and wait for its reply, then sends the records and waits for a
 * sync-done packet before recording the sync time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;


namespace Server.Core.Connection.Dal
{

    /// <summary>
    /// Used through the single shared instance exposed by CallingLogInstance, since the constructor
    /// is private.
    /// </summary>
    public class ClsCallingLog : IEntity<WebCallingLog>
    {
        /// <summary>
        /// Per-DepId flag shared by every connection through the static field. In this class it is
        /// only written, and only set to false, by SendNotDeliveredAsync when a department has no
        /// undelivered records.
        /// </summary>
        private static ConcurrentDictionary<short, bool> dic_IsNewCallingLogExistsFromClient = new ConcurrentDictionary<short, bool>();

        #region Implement IEntity Access Methods

        private ClsCallingLog()
        {
        }

        public async Task<List<WebCallingLog>> ApplyAccessAsync(IEnumerable<WebCallingLog> lst, IClsConnectionData connection)
        {
            return null;
        }
        public async Task<IEnumerable<WebCallingLog>> ApplyAccessAsync(List<WebCallingLog> lst, Guid token)
        {
            return null;
        }

        #endregion

        #region Nested singleton Class

        /// <summary>
        /// Holder for the lazily created singleton. The explicit static constructor means the
        /// instance is built on first access to CallingLogInstance rather than at an earlier,
        /// runtime-chosen moment.
        /// </summary>
        private class NestedCallingLog
        {
            static NestedCallingLog()
            { }

            // ReSharper disable once EmptyConstructor
            public NestedCallingLog()
            { }

            internal static readonly ClsCallingLog CallingLogInstance = new ClsCallingLog();
        }

        public static ClsCallingLog CallingLogInstance => NestedCallingLog.CallingLogInstance;

        #endregion

        #region Events

        /// <summary>
        /// Handles a save request from a client, in this order: store, answer the sender, forward
        /// to accounting, then push to peers. The progress marker `line` is logged with any
        /// exception to show how far the handler got. A cancellation ends the handler with no
        /// response and no log entry.
        /// </summary>
        internal async Task CallingLogInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebCallingLog> e)
        {
            using (var jm = new JaegerMonitor("CallingLogInstance_OnSaveRequest"))
            {
                var line = 0;
                try
                {
                    // Marks the packet as processed before anything else, so it is marked even
                    // when the batch is empty or the save later throws.
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.CallingLog, 1, true);
                    if (e?.ConnectionData?.Any() == true)
                    {
                        line = 1;
                        // The records returned by the save, not the incoming ones, go back to the
                        // sender, each stamped with the partition id carried by the event.
                        var lst = await Server.Core.Assistance.Initializer.Dal.CallingLog.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.ConnectionData, e.Connection.Source, ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);
                        foreach (var l in lst)
                            l.PartitionId = e.PartitionId;
                        line = 2;
                        // Started without awaiting, so a failure or delay in SendToTelegramAsync
                        // does not hold up or fail the save response.
                        Task.Run(() => SendToTelegramAsync(e));
                        // The save response goes to the sender only when PacketManager returns
                        // true for this part, total-part count and reference id.
                        if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                        {
                            ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebCallingLog.GenerateSaveResponse(lst), Priority.High, timeOutInMilliseconds: 0);
                        }
                        line = 4;
                        // Batches from XmlConnection sources are not forwarded to the department's
                        // accounting connection.
                        if (e?.Connection.Source != ENSource.XmlConnection)
                            if (e?.ConnectionData?.Count > 0)
                                ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId)?.SendPacketAsync(WebCallingLog.GenerateSaveRequest(e.ConnectionData), Priority.Normal, timeOutInMilliseconds: 0);
                        line = 5;
                        if (e.ConnectionData?.Count > 0)
                        {
                            // Peers are the department's other connections: a different HashId
                            // from the sender, not an XmlConnection, and a ClientVersion of 7 or
                            // more. A version-6 client, for example, gets nothing here.
                            var connections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?.Where(c => c?.HashId != e.Connection.HashId && c?.Source != ENSource.XmlConnection && c?.ClientVersion >= 7)?.ToList();
                            line = 6;
                            if (connections != null)
                                foreach (var connection in connections)
                                    if (connection != null && !connection.IsDisposed)
                                    {
                                        // Each peer gets only the records ApplyAccessAsync returns
                                        // for it, and nothing is sent when that result is null or
                                        // empty.
                                        var sendList = await this.ApplyAccessAsync(e.ConnectionData, connection);
                                        if (sendList?.Any() == true)
                                            Task.Run(() => connection.SendPacketAsync(WebCallingLog.GenerateReadResponse(sendList, 0, false), Priority.Normal, timeOutInMilliseconds: 0));
                                    }
                        }
                        line = 7;
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    // On any failure the sender gets a single SaveResponse with SaveResultStatus
                    // false, and PacketManager is told the packet failed.
                    WebErrorLog.Instance.StartLog(ex, "Line=" + line, "CallingLogInstance_OnSaveRequest");
                    var saveResponse = new List<SaveResponse> { new SaveResponse { SaveResultStatus = false } };
                    InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);
                    ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebCallingLog.GenerateSaveResponse(saveResponse), Priority.High, timeOutInMilliseconds: 0);
                }
            }
        }
        /// <summary>
        /// Builds and sends one message per record in the batch. Errors are logged and returned in
        /// the result rather than thrown.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendToTelegramAsync(ConnectionEventArgs<WebCallingLog> e, CancellationToken token = new CancellationToken())
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                // Only batches whose DepId equals 3 produce messages; any other department returns
                // an empty result at once.
                if (e.Connection.DepId == 3)
                {
                    if (e.ConnectionData != null)
                        foreach (var webCallingLog in e.ConnectionData)
                        {
                            // A record whose message is null or has an empty Message is skipped
                            // and not sent.
                            var msg = await webCallingLog.ToWebTelegramAsync(e.Connection.DepId, token);
                            if (!string.IsNullOrEmpty(msg?.Message))
                                msg.Sent2web();
                        }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        #endregion Events

        #region Synchronization

        #region new synchronization

        /// <summary>
        /// sync all callingLog in one package
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="maxParalel"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection, string connectionUniqueId, short maxParalel = 10)
        {
            // Syncs every calling-log partition of the connection's department and HashId, round
            // by round. A failed partition adds an error but does not stop later rounds.
            using (var jm = new JaegerMonitor("Sync2ClientAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                var line = 0;
                try
                {
                    line = 10;
                    var s = await connection.GetSyncInfoAsync(connection.cancellationToken);
                    line = 101;
                    // When the stored sync info flags a calling-log reset, SyncWasReset runs
                    // before any partition is read.
                    if (s?.CallingLogReset == true)
                    {
                        await this.SyncWasReset(connection);
                    }
                    line = 30;
                    var totalPartitions = new List<short>();
                    // With no partitions stored, the loop is skipped and only the sync-done
                    // response in the finally block is sent.
                    var partitionsBeforeSync = await Server.Core.Assistance.Initializer.Dal.CallingLog.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                    if (partitionsBeforeSync?.Any() == true)
                    {
                        line = 35;
                        // Every partition handed to SyncPartitionsAsync is recorded here, so the
                        // next fetch can exclude it.
                        totalPartitions.AddRange(partitionsBeforeSync);
                        do
                        {
                            line = 40;
                            // Checked at the start of each round, so a disposed or cancelled
                            // connection stops the loop with an error result instead of starting
                            // another round.
                            if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                            {
                                ret.AddReturnedValue(ReturnedState.Exception, "connection is disposed or cancellRequsted");
                                return ret;
                            }
                            line = 45;
                            if (!await this.SyncPartitionsAsync(partitionsBeforeSync, connection, connectionUniqueId, maxParalel))
                                ret.AddReturnedValue(ReturnedState.Exception, "partition sync failed");

                            // Reads the partitions again after each round and keeps only those
                            // not synced in an earlier round. A partition created during the sync
                            // gets its own round. The loop ends when a fetch finds no such
                            // partition.
                            partitionsBeforeSync = (await Server.Core.Assistance.Initializer.Dal.CallingLog.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken))
                                ?.Where(x => totalPartitions != null && !totalPartitions.Contains(x))?.ToList();
                            if (partitionsBeforeSync != null) totalPartitions.AddRange(partitionsBeforeSync);
                        } while (partitionsBeforeSync?.Any() == true);
                    }
                }
                catch (OperationCanceledException)
                {
                    ret.AddErrorTokenIsCancelled();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // Runs on every exit path, including early returns and exceptions.
                    // SyncPartitionAsync schedules the same response per partition as well.
                    var tsk = Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? new CancellationToken(), connection, null));
                }

                return ret;
            }
        }

        private async Task SyncWasReset(ClsConnectionData connection)
        {
            try
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Runs SyncPartitionAsync for each partition with at most maxParalel running at once.
        /// Returns true only if every partition's result exists and holds no error. Returns false
        /// on any exception, including cancellation.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(IEnumerable<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            try
            {
                if (partitions?.Count() > 0)
                {
                    List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                    var allOk = true;

                    foreach (var p in partitions)
                    {
                        tasks.Add(this.SyncPartitionAsync(p, connection));
                        // Once the pending list reaches the limit, one finished task is awaited
                        // and removed before the next is added. With maxParalel 10 and 25
                        // partitions, the first 9 start freely, and each later one waits for a
                        // slot. With maxParalel 0 or less, every task is awaited right after it
                        // starts, so partitions run one at a time.
                        if (tasks.Count >= maxParalel)
                        {
                            var tk = await Task.WhenAny(tasks.ToArray());
                            tasks.Remove(tk);
                            // A null result counts as a failure, like a result with an error.
                            if ((await tk)?.HasError ?? true)
                                allOk = false;
                        }
                    }
                    // A partition whose result holds an error makes the method return false.
                    var results = await Task.WhenAll(tasks);
                    return allOk && results.All(r => !(r?.HasError ?? true));
                }

                // An empty or null partition list counts as success.
                return true;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            return false;
        }

        /// <summary>
        /// Syncs one partition. Records the client may no longer see are deleted first, then the
        /// visible records are sent. The sync time is saved only after the client confirms with a
        /// sync-done packet.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            using (var jm = new JaegerMonitor("SyncPartitionAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                var line = 0;
                try
                {
                    line = 10;
                    var syncInfo = await connection.GetSyncInfoAsync(connection.cancellationToken);
                    // With no stored sync time, the cutoff becomes ten years before now. Only
                    // records reset after that cutoff qualify for deletion.
                    var syncedCalingLog = syncInfo?.CallingLog ?? DateTime.Now.AddYears(-10);

                    line = 3;
                    IEnumerable<WebCallingLog> lst = await Server.Core.Assistance.Initializer.Dal.CallingLog.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken);

                    line = 4;
                    line = 7;
                    // Starts as the full partition. After ApplyAccessAsync, the candidates are the
                    // records it left out, compared with WebCallingLog's own equality. If it
                    // returns null, the whole partition stays a candidate.
                    var deletedLst = lst;

                    line = 8;
                    lst = await this.ApplyAccessAsync(lst, connection);

                    line = 9;
                    if (lst != null)
                        deletedLst = deletedLst?.Except(lst);

                    line = 10;
                    if (deletedLst?.Any() == true)
                    {
                        line = 1000;
                        line = 1001;
                        // A candidate is deleted only if it was reset after the stored sync time
                        // and its server status shows it was already delivered through sync.
                        deletedLst = deletedLst?.Where(p => p != null && p.ResetTime > syncedCalingLog &&
                                                        (p.ServerStatus == ServerStatusForClient.DeliveredSync || p.ServerStatus == ServerStatusForClient.SyncDoneAndDelivered));

                        line = 1200;
                        if (deletedLst?.Any() == true)
                        {
                            line = 13;
                            // The delete waiter is created before any delete request is sent. The
                            // value passed to it is 300000, ten times the 30000 given to the
                            // sync-done waiter below.
                            var Wait = new GetDeleteResponsePacket(connection.HashId, partition, 300 * 1000, connection.cancellationToken, EntityPart.CallingLog, connection.ContextGuid);

                            line = 14;
                            // Only Proxy connections are sent the delete request, listing the
                            // Guids of the chosen records. Other sources still go through the same
                            // wait below.
                            if (connection.Source == ENSource.Proxy)
                                Task.Run(() => connection.SendPacketAsync(WebCallingLog.GenerateDeleteRequest(deletedLst.Select(p => p.Guid), partition), Priority.Low));
                            else
                            {
                                line = 20;
                            }

                            if (connection.cancellationToken.IsCancellationRequested)
                            {
                                return ret.AddErrorTokenIsCancelled();
                            }

                            line = 21;
                            // A missing delete reply stops this partition only when
                            // Server.Core.Assistance.Initializer.Dal.ResetTimeFlag is set. Otherwise the records are still sent.
                            if (!await Wait.WaitForDeleteDonePacket() && Server.Core.Assistance.Initializer.Dal.ResetTimeFlag)
                            {
                                line = 25;
                                ret.AddReturnedValue(ReturnedState.Exception, "DeleteWaiter TimeOut");
                                line = 26;
                                return ret;
                            }
                        }
                    }

                    line = 30;
                    line = 35;
                    if (lst?.Any() == true)
                    {
                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        line = 36;
                        using (var logSyncDoneWaiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, partition, EntityPart.CallingLog, 30 * 1000, connection.cancellationToken))
                        {
                            line = 37;
                            // The send is not awaited. The SyncDoneWaiter, already created, is
                            // what decides whether the partition is confirmed.
                            Task.Run(() => connection.SendPacketAsync(WebCallingLog.GenerateReadResponse(lst, partition, true), Priority.Low));

                            line = 38;
                            // Without a sync-done packet in time, the partition returns an error
                            // and the sync time is not saved, so the same records qualify again on
                            // the next sync.
                            if (!await logSyncDoneWaiter.WaitForSyncDonePacket())
                            {
                                line = 40;
                                ret.AddReturnedValue(ReturnedState.Exception, "WaitForSyncDonePacket timeOut");
                                line = 41;
                                return ret;
                            }

                            // Saves the sync time read at the start of this method, not the
                            // current time. Records changed while the partition was being sent
                            // therefore stay newer than the stored value.
                            ret.AddReturnedValue(await Server.Core.Assistance.Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.CallingLog, syncedCalingLog, connection));
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    ret.AddErrorTokenIsCancelled();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // Schedules a sync-done response for this partition on every exit path,
                    // whatever the result.
                    var tsk = Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? new CancellationToken(), connection, null));
                }

                return ret;
            }
        }
        

        /// <summary>
        /// Resends the department's calling-log records that are marked not sent, one save request
        /// per record, each send awaited before the next.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId)
        {
            using (var jm = new JaegerMonitor("SendNotDeliveredAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var res = await Server.Core.Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.CallingLog, connection.cancellationToken);
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // With nothing pending, the department's flag is set to false. Removing first
                    // and then adding ensures false is stored whatever value was there before.
                    if (res == null || res?.Count <= 0)
                    {
                        dic_IsNewCallingLogExistsFromClient.TryRemove(connection.DepId, out var v);
                        dic_IsNewCallingLogExistsFromClient.TryAdd(connection.DepId, false);

                        return ret;
                    }

                    // Cancellation is checked before each record, so records already sent stay
                    // sent and the rest are left for a later call.
                    foreach (var callId in res)
                    {
                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // An id whose record can no longer be loaded is skipped without adding an
                        // error.
                        var cl = await Server.Core.Assistance.Initializer.Dal.CallingLog.GetAsync(callId, connection.DepId);
                        if (cl != null)
                            await connection.SendPacketAsync(WebCallingLog.GenerateSaveRequest(new List<WebCallingLog> { cl }), Priority.Normal);
                    }

                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation is recorded in the result but not written to the error log,
                    // unlike other exceptions.
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }
        #endregion

        #endregion
    }
}
