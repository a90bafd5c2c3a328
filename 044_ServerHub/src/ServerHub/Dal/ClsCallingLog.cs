/*
 * Receives calling-log records from client connections, stores them, and passes them on to other
 * connections. It also brings a connecting client up to date with the stored records, one
 * partition at a time. On the save path, OnSaveRequest persists the records, replies to the
 * sender, and forwards the records to the department's accounting connection and to its peer
 * connections. On the sync path, Sync2ClientAsync runs a reset if one is requested and then drives
 * SyncPartitionAsync for every partition, with bounded parallelism. A single instance is reached
 * through CallingLogInstance, and two static dictionaries keyed by department id hold state shared
 * across connections.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Server.Core;
using Server.Core.Connection;

namespace ServerHub.Dal
{
    using PacketParser;
    using PacketParser.BusinessLayer;
    using Connection;
    using PacketParser.EventArgs;
    using PacketParser.LogPacket;
    using PacketParser.Entities;
    using PacketParser.TransferLayer;
    using static PacketParser.Entities.WebErrorLog;
    /// <summary>
    /// The constructor is private, so the only instance is the one exposed by CallingLogInstance.
    /// </summary>
    public class ClsCallingLog : IEntity<WebCallingLog>
    {
        private ClsCallingLog()
        {

        }
        /// <summary>
        /// Maps a department id to the time it was last marked modified; UpdateDictionary is the
        /// only writer.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();
        public static void UpdateDictionary(short DepId)
        {
            try
            {
                // Removing the key first means TryAdd always stores the new time; TryAdd alone
                // would keep the old value when the key already exists.
                dic_isModifiedDepartmentData.TryRemove(DepId, out _);
                dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Returns every record for accounting-family connections and an empty list for all others.
        /// Nothing is awaited, so the task completes synchronously.
        /// </summary>
        public async Task<IEnumerable<WebCallingLog>> ApplyAccessAsync(IEnumerable<WebCallingLog> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return new List<WebCallingLog>();
            else
                return lst;
        }
        /// <summary>
        /// The token is not used. Only records whose status is Canceled or Deleted are kept, and a
        /// null list yields null.
        /// </summary>
        public async Task<IEnumerable<WebCallingLog>> ApplyAccessAsync(List<WebCallingLog> lst, Guid token)
        {
            return lst?.Where(p => p.ServerStatus == ServerStatusForClient.Canceled || p.ServerStatus == ServerStatusForClient.Deleted);
        }
        /// <summary>
        /// Maps a department id to a flag; SendNotDeliveredAsync sets it to false once the
        /// department has nothing left undelivered.
        /// </summary>
        private static ConcurrentDictionary<short, bool> dic_IsNewCallingLogExistsFromClient = new ConcurrentDictionary<short, bool>();
        public static ClsCallingLog CallingLogInstance => NestedCallingLog.CallingLogInstance;
        /// <summary>
        /// The explicit static constructor is the standard C# nested-singleton idiom: the instance
        /// is created on first access to CallingLogInstance rather than eagerly.
        /// </summary>
        class NestedCallingLog
        {
            static NestedCallingLog()
            {
            }
            internal static readonly ClsCallingLog CallingLogInstance = new ClsCallingLog();
        }
        /// <summary>
        /// Handles a client's save request: persist, reply, forward to accounting, fan out to
        /// peers. Any failure other than cancellation sends a single failed SaveResponse back to
        /// the sender.
        /// </summary>
        internal async Task CallingLogInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebCallingLog> e)
        {
            using var monotor = new PacketParser.Entities.JaegerMonitor();
            // i records how far the handler got, so the error log shows the failing step.
            var i = 0;
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.SaveResquest, 1);
                if (e?.ConnectionData?.Any() == true)
                {
                    i = 1;
                    var SaveResult = await Initializer.Dal.CallingLog.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.ConnectionData, e.Connection.Source, ConnectionManager.GetConnection(e.ConnectionUniqueId).cancellationToken);
                    // Each save result is stamped with the partition id carried by the incoming
                    // packet before the response is built.
                    foreach (var item in SaveResult)
                        item.PartitionId = e.PartitionId;

                    i = 2;
                    // Runs without being awaited; SendToTelegramAsync catches its own exceptions,
                    // so a failure there does not affect the save reply.
                    _ = Task.Run(() => SendToTelegramAsync(e));
                    // The save response goes out only when PacketManager returns true for this
                    // part, total and reference id.
                    if (Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebCallingLog.GenerateSaveResponse(SaveResult), Priority.High);
                    }

                    i = 4;
                    // Records whose source is not Org are forwarded to the department's accounting
                    // connection as a save request.
                    if (e?.Connection?.Source != ENSource.Org)
                        if (e?.ConnectionData?.Count > 0)
                            ConnectionManager.GetAccountingConnection(e.Connection.DepId)?.SendPacketAsync(WebCallingLog.GenerateSaveRequest(e.ConnectionData), Priority.Normal);
                    i = 5;
                    if (e.ConnectionData?.Count > 0)
                    {
                        // Peers are connections in the same department with a different HashId, a
                        // source other than Org, and client version 7 or higher. ToList takes a
                        // snapshot before sending.
                        var lstConnection = ConnectionManager.GetConnectionsData(e.Connection.DepId)?.Where(p => p?.HashId != e.Connection.HashId && p?.Source != ENSource.Org && p?.ClientVersion >= 7).ToList();
                        i = 6;
                        if (lstConnection is not null)
                            foreach (var item in lstConnection)
                                if (item != null && !item.IsDisposed && e.ConnectionUniqueId != item.Guid)
                                {
                                    // The connection overload is used here, so only
                                    // accounting-family peers receive the records, as a read
                                    // response for partition 0.
                                    var lst = await ApplyAccessAsync(e.ConnectionData, item);
                                    if (lst?.Any() == true)
                                        item.SendPacketAsync(WebCallingLog.GenerateReadResponse(lst, 0, false), Priority.Normal);

                                }
                    }
                    i = 7;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so it is not reported to the client as a failed save.
                throw;
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex, $"Line={i}");
                var lstSaveResult = new List<SaveResponse>() { new SaveResponse() { SaveResultStatus = false } };
                // PacketManager is told the packet failed, and a single SaveResponse with
                // SaveResultStatus false is sent to the sender.
                Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);
                ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebCallingLog.GenerateSaveResponse(lstSaveResult), Priority.High);
            }
        }

        /// <summary>
        /// Does work only for department id 3. Each record is converted in turn, and errors are
        /// logged and placed in the returned info instead of being thrown.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendToTelegramAsync(ConnectionEventArgs<WebCallingLog> e, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (e.Connection.DepId == 3 && e.ConnectionData != null)
                {
                    foreach (var item in e.ConnectionData)
                    {
                        var msg = await item.ToWebTelegramAsync(e.Connection.DepId, token);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Sends every stored partition to a client. At most maxParalel partitions are synced at
        /// the same time.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection, string connectionUniqueId, short maxParalel = 10)
        {
            using var monotor = new PacketParser.Entities.JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            var i = 0;
            try
            {
                var syncInfo = await connection.GetSyncInfoAsync();
                i = 101;
                // When the stored sync info asks for a reset, the reset runs before any partition
                // is sent.
                if (syncInfo.CallingLogReset)
                    await SyncWasReset(connection);

                i = 30;
                var totalPartitions = new List<short>();
                var partitions = Initializer.Dal.CallingLog.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                if (partitions != null && partitions.Any())
                {
                    i = 35;
                    totalPartitions.AddRange(partitions);
                }
                // After each batch, the partitions are queried again and only ids not seen before
                // are kept, so partitions that appear during the sync also get sent. Example: the
                // first query gives {1,2}, the second {1,2,3} leaves {3}, and the third {1,2,3}
                // leaves nothing, which ends the loop.
                while (partitions != null && partitions.Any())
                {
                    i = 40;
                    // Stops with a warning rather than an exception once the connection is
                    // disposed or cancelled.
                    if (connection is null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    {
                        ret.AddReturnedValue(ReturnedState.Warning, "connection is disposed or cancellRequsted");
                        break;
                    }
                    i = 45;
                    await SyncPartitionsAsync(partitions, connection, connectionUniqueId, maxParalel);
                    partitions = Initializer.Dal.CallingLog.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken)?.Where(x => !totalPartitions.Contains(x)).ToList();
                    if (partitions != null)
                        totalPartitions.AddRange(partitions);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex, $"Line:{i}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on success, error and cancellation alike, so the client always receives a
                // sync-done response.
                ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection);
            }

            return ret;
        }

        /// <summary>
        /// Sends the client the Guids of every department record this connection may see; a
        /// non-accounting connection gets an empty list. It then waits up to 300000 ms for the done
        /// packet on partition 0 and only then marks the CallingLog sync as done. Every exception,
        /// cancellation included, is logged and swallowed.
        /// </summary>
        private async Task SyncWasReset(ClsConnectionData connection)
        {
            try
            {
                using var monitor = new PacketParser.Entities.JaegerMonitor();

                IEnumerable<WebCallingLog> callings = Initializer.Dal.CallingLog.GetAll(connection.DepId, connection.cancellationToken);
                callings = await ApplyAccessAsync(callings, connection);
                monitor.SetTag("Count", callings?.Count() ?? 0);
                var ResetItems = new List<SyncResetItem>();

                if (callings?.Count() > 0)
                {
                    foreach (var webcalling in callings)
                        ResetItems.Add(new SyncResetItem() { Guid = webcalling.Guid });
                }

                var waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.CallingLog, 300000, connection.cancellationToken);
                connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.CallingLog, ResetItems), Priority.High);

                if (await waiter.WaitForSyncDonePacket())
                    await Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.CallingLog, connection.cancellationToken);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Keeps a sliding window of running partition tasks. With maxParalel 10, adding the 10th
        /// task brings the count to 10, so one finished task is awaited and removed before the 11th
        /// is added. A null or empty input returns true at once.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(IEnumerable<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            try
            {
                if ((partitions?.Count() ?? 0) == 0)
                    return true;
                var tasks = new List<Task>();
                foreach (var partition in partitions)
                {
                    tasks.Add(SyncPartitionAsync(partition, connection));
                    if (tasks.Count >= maxParalel)
                        tasks.Remove(await Task.WhenAny(tasks));
                }
                await Task.WhenAll(tasks);
                return true;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Syncs one partition: delete requests first, then the remaining records, then the synced
        /// time is saved. It sends its own sync-done response in finally, in addition to the one
        /// sent by Sync2ClientAsync.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            var i = 0;
            try
            {
                i = 1;
                // The time is captured before the records are read, so the saved sync time does
                // not move past changes made while this partition is being sent.
                var lastSyncedTime =  DateTime.Now;
                i = 2;
                connection.cancellationToken.ThrowIfCancellationRequested();
                var SyncInformation = await connection.GetSyncInfoAsync();
                i = 3;

                var list = Initializer.Dal?.CallingLog?.GetAll(connection.DepId, connection.HashId, partition, connection.cancellationToken);
                i = 4;
                // An empty partition is recorded as synced without sending anything.
                if ((list?.Count() ?? 0) == 0)
                {
                    i = 5;
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync((int)partition, EntityPart.CallingLog, lastSyncedTime, connection));
                    i = 6;
                    return ret;
                }
                i = 7;
                // After the access filter, list4Delete holds the records the connection may not
                // see. That is none for accounting-family connections and all of them otherwise.
                var list4Delete = list;
                i = 8;
                list =await ApplyAccessAsync(list, connection);
                i = 9;
                if (list != null)
                    list4Delete = list4Delete.Except(list);
                i = 10;
                if (list4Delete.Any())
                {
                    i = 1000;
                    // With no stored CallingLog sync time, the cutoff falls back to ten years ago,
                    // so almost every reset record qualifies.
                    var syncedCalingLog = SyncInformation?.CallingLog ?? DateTime.Now.AddYears(-10);
                    i = 1001;
                    // Only Deleted or Canceled records reset after the last CallingLog sync are
                    // asked to be deleted.
                    list4Delete = list4Delete.Where(p => p != null && p.ResetTime > syncedCalingLog && (p.ServerStatus == ServerStatusForClient.Deleted || p.ServerStatus == ServerStatusForClient.Canceled));
                    i = 1200;
                    if (list4Delete.Any())
                    {
                        i = 13;
                        // Waits up to 300000 ms for the client to confirm the deletion.
                        var DeleteWaiter = new GetDeleteResponsePacket(connection.HashId, partition, 300000, connection.cancellationToken, EntityPart.CallingLog);
                        i = 14;
                        // One source type receives the full records in the delete request; every
                        // other source receives only their Guids.
                        if (connection.Source == ENSource.TaxiShahr)
                            connection.SendPacketAsync(WebCallingLog.GenerateDeleteRequest(list4Delete, partition), Priority.Low);
                        else
                            connection.SendPacketAsync(WebCallingLog.GenerateDeleteRequest(list4Delete.Select(p => p.Guid), partition), Priority.Low);
                        i = 20;
                        connection.cancellationToken.ThrowIfCancellationRequested();
                        i = 21;
                        // A delete timeout ends the partition with a warning only when
                        // ResetTimeFlag is set; otherwise the sync continues with the visible
                        // records.
                        if (!await DeleteWaiter.WaitForDeleteDonePacket())
                            if (Initializer.Dal.ResetTimeFlag)
                            {
                                i = 25;
                                ret.AddReturnedValue(ReturnedState.Warning, "DeleteWaiter TimeOut");
                                i = 26;
                                return ret;
                            }
                    }
                }


                i = 30;
                //*بقیه* رکورد هایی که همسان سازی نشده اند، فعلا ما نداریم. بنابراین همینجا همسان سازی را تمام می کنیم
                if (list?.Any() != true)
                {
                    i = 31;
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync((int)partition, EntityPart.CallingLog, lastSyncedTime, connection));
                    i = 32;
                    return ret;
                }


                i = 35;
                connection.cancellationToken.ThrowIfCancellationRequested();
                i = 36;
                // The wait for the read confirmation is 30000 ms, much shorter than the delete
                // wait.
                var waiter = new SyncDoneWaiter(connection.HashId, partition, EntityPart.CallingLog, 30000, connection.cancellationToken);
                i = 37;
                connection.SendPacketAsync(WebCallingLog.GenerateReadResponse(list, partition, true), Priority.Low);
                i = 38;
                if (!await waiter.WaitForSyncDonePacket())
                {
                    i = 40;
                    ret.AddReturnedValue(ReturnedState.Warning, "WaitForSyncDonePacket timeOut");
                    i = 41;
                    return ret;
                }
                i = 43;
                // The synced time is saved only after the client confirms it received the records.
                ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync((int)partition, EntityPart.CallingLog, lastSyncedTime, connection));

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex, $"Line:{i}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection);
            }
            return ret;
        }

        /// <summary>
        /// Resends records the department has not yet received, one save request per record,
        /// awaiting each send in turn.
        /// </summary>
        public async Task<bool> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            var ret = false;
            try
            {
                var Guids = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.CallingLog, connection.cancellationToken);
                connection.cancellationToken.ThrowIfCancellationRequested();

                // With nothing pending, the department's flag is replaced with false and the call
                // reports success.
                if (Guids == null || Guids.Count <= 0)
                {
                    dic_IsNewCallingLogExistsFromClient.TryRemove(connection.DepId, out _);
                    dic_IsNewCallingLogExistsFromClient.TryAdd(connection.DepId, false);
                    return true;
                }

                foreach (var Guid in Guids)
                {
                    connection.cancellationToken.ThrowIfCancellationRequested();

                    // Guids whose record can no longer be found are skipped.
                    var callingLog = Initializer.Dal.CallingLog.Get(Guid, connection.DepId);

                    if (callingLog == null)
                        continue;

                    await connection.SendPacketAsync(WebCallingLog.GenerateSaveRequest(new List<WebCallingLog>() { callingLog }), Priority.Normal);
                }

                ret = true;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }

            // ret stays false when an exception other than cancellation occurs.
            return ret;
        }
    }
}
