/*
 * Stores WebMoein records that clients save, relays them between a department's accounting client
 * and its other clients, and pushes stored records down to a client partition by partition. A save
 * request goes through MoeinInstance_OnSaveRequest, which writes the batch through
 * Initializer.Dal.Moein, answers the sender and forwards only the records whose save succeeded.
 * Sync2Client asks the data layer for syncable partitions again and again and hands each batch of
 * new ones to SyncPartitionsAsync, which runs syncPartitionAsync for several partitions at once up
 * to a cap. Each partition sync sends its records, waits for the client's sync-done packet and
 * then records the partition as synced. SendNotDeliveredAsync resends to the accounting client the
 * records that DalEntitiesDeliveryStatus lists as not sent.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.TransferLayer;
using ServerHub.Connection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ServerHub.Core;
using PacketParser.LogPacket;
using static PacketParser.Assistance.InstanceOnSyncManagement;
using System.Collections.Concurrent;
using System.Text;
using PacketParser.ConnectionCoreLoader;
using PacketParser.Assistance;
using Server.Core;
using Server.Core.Connection;

namespace ServerHub.Dal
{
    /// <summary>
    /// Single shared instance, reached through MoeinInstance; the private constructor stops other
    /// code from creating more.
    /// </summary>
    public class ClsMoein : Server.Core.IEntity<PacketParser.Entities.WebMoein>
    {
        /// <summary>
        /// Maps a department id to the time its data was last marked as changed; being static, it
        /// is shared by every caller in the process.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();

        public static void UpdateDictionary(short DepId)
        {
            // Removing and then adding replaces any earlier entry, so the department always ends
            // up holding the current time, whether or not it had an entry before.
            dic_isModifiedDepartmentData.TryRemove(DepId, out _);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

        private ClsMoein()
        {

        }
        /// <summary>
        /// Access filter applied to each client before records are broadcast to it: a connection
        /// outside the accounting family gets null, so nothing is sent to it, and any other
        /// connection gets the list unchanged. An exception is logged and also yields null.
        /// </summary>
        public async Task<IEnumerable<WebMoein>> ApplyAccessAsync(IEnumerable<WebMoein> lst, IClsConnectionData connection)
        {

            using JaegerMonitor jaegerMonitor = new("ApplyAccessAsync");

            try
            {
                if (!connection.IsAccountingFamily)
                    return null;
                return lst;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        /// <summary>
        /// Holder for the lazily created singleton. Its explicit static constructor means the
        /// instance is built on the first read of MoeinInstance rather than at an earlier point the
        /// runtime might choose.
        /// </summary>
        private class NestedMoein
        {
            static NestedMoein()
            {

            }
            internal static readonly ClsMoein MoeinInstance = new ClsMoein();
        }
        public static ClsMoein MoeinInstance
        {
            get
            {
                return NestedMoein.MoeinInstance;
            }
        }
        /// <summary>
        /// Handles an incoming save batch: saves it, replies to the sender once PacketManager
        /// allows it, and then spreads the successfully saved records. If the sender came from
        /// another source they go to the department's accounting client; if it came from accounting
        /// they go to the department's other accounting-family clients.
        /// </summary>
        internal async Task MoeinInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebMoein> e)
        {
            using JaegerMonitor jaegerMonitor = new("MoeinInstance_OnSaveRequest");
            // Progress marker; each step sets it so the catch block can log roughly where the
            // failure happened.
            int line = 0;
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced((PacketType)(byte)DataforSyncN.WebMoein, 1, true);
                line = 1;
                if (e?.ConnectionData.Count <= 0)
                    return;
                line = 2;
                var trueSaved = new List<SaveResponse>();
                line = 3;
                bool isSaved = true;
                try
                {
                    line = 4;
                    // The save uses the sender's own connection token, so closing that connection
                    // can cancel the write. Cancellation is rethrown below instead of being turned
                    // into a failed response.
                    trueSaved = await Initializer.Dal.Moein.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.Connection.Source, e.ConnectionData!,
                        ConnectionManager.GetConnection(e.ConnectionUniqueId)!.cancellationToken);
                    line = 5;
                    // Each save response is stamped with the request's partition so the sender can
                    // match the reply to the part it sent.
                    foreach (var item in trueSaved!)
                        item.PartitionId = e!.PartitionId;
                    line = 6;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    // A failed save is reported as one response with SaveResultStatus false. That
                    // response yields no Guid, so the forwarding steps below end early.
                    trueSaved.Add(new SaveResponse() { SaveResultStatus = false });
                    isSaved = false;
                }
                line = 15;
                // PacketManager receives the part number, the total number of parts, the reference
                // id and the save result. The save response goes back only when it returns true.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, isSaved))
                {
                    var sendConnection = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                    // If the sender has gone or been disposed, the method stops here, so the
                    // records are not forwarded either.
                    if (sendConnection?.IsDisposed ?? true)
                        return;
                    await sendConnection.SendPacketAsync(WebMoein.GenerateSaveResponse(trueSaved), Priority.Low);
                }

                // Only Guids whose save succeeded are kept. For example, if three records arrive
                // and two save, only those two are forwarded below.
                var trueSavedInRet = trueSaved?.Where(p => p.SaveResultStatus)?.Select(p => p.Guid);
                HashSet<Guid> trueSaved_collection = new(trueSavedInRet);
                if (trueSaved_collection == null || trueSaved_collection.Count <= 0)
                    return;
                // The forwarded objects come from the incoming packet itself, filtered by the
                // successful Guids, not from a fresh read.
                var truSavedInRet = e.ConnectionData.Where(p => trueSaved_collection.Contains(p.Guid)).ToList();
                if (truSavedInRet == null || truSavedInRet.Count() <= 0)
                    return;
                // A save from a non-accounting client is passed on as a save request to the
                // department's accounting connection. That happens only when the accounting
                // client's ClientVersion is above 8, and the send is not awaited.
                if (e!.Connection.Source != ENSource.Accounting)
                {
                    var accconnection = ConnectionManager.GetAccountingConnection(e.Connection.DepId);
                    if (accconnection?.ClientVersion > 8)
                        Task.Run(() => accconnection?.SendPacketAsync(WebMoein.GenerateSaveRequest(truSavedInRet), Priority.Normal));
                }

                if (e.Connection.Source == ENSource.Accounting)
                {
                    // A save from accounting is broadcast to the department's live,
                    // non-accounting, accounting-family clients whose ClientVersion is at least
                    // 10.
                    var connections = ConnectionManager.GetConnectionsData(e.Connection.DepId)?.Where(p => p != null && !p.IsDisposed && p.Source != ENSource.Accounting && p.IsAccountingFamily &&
                    p.ClientVersion >= 10);
                    if (connections == null || connections.Count() <= 0)
                        return;
                    foreach (ClsConnectionData? connection in connections)
                    {
                        if (connection?.IsDisposed ?? true)
                            continue;
                        // ApplyAccessAsync is run per client, and a client whose result is empty
                        // or null gets nothing. Each send runs on its own task and is not awaited,
                        // so one slow client does not hold up the others.
                        var dataForSend = await ApplyAccessAsync(truSavedInRet, connection);
                        if (dataForSend?.Count() > 0)
                            Task.Run(() => connection!.SendPacketAsync(WebMoein.GenerateReadResponse(dataForSend, false, e.PartitionId), Priority.Normal));
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
        }

        /// <summary>
        /// Pushes every syncable partition to the client, then queries again. Partitions from any
        /// earlier query are dropped, so only those that appeared later are synced again.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, StringBuilder sb, short maxParalel = 10)
        {
            // The result is created before any checks, so every early return still hands back a
            // usable ReturnedSaveFuncInfo.
            var saveInfoResult = new ReturnedSaveFuncInfo();
            if (connection.Source == ENSource.SmsService)
                return saveInfoResult;
            int line = 0;
            try
            {
                if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return saveInfoResult.AddErrorTokenIsCancelled();
                if (connection?.Source == ENSource.SmsService)
                    return saveInfoResult;
                // A missing sync info counts as a cancellation, not as an error.
                var connectionSyncs = await connection.GetSyncInfoAsync();
                line = 1000;
                if (connectionSyncs == null)
                {
                    line = 1001;
                    saveInfoResult.AddReturnedValue(ReturnedState.Canceled, "connection?.SyncInfo == null");
                    line = 1002;
                    return saveInfoResult;
                }
                line = 1003;
                var department = await connection.GetDepartmentAsync();
                // Departments that do not sync this data get an informational result and no
                // partitions are sent.
                if (!department.SyncsKolMoeinTafsil)
                {
                    line = 1004;
                    return saveInfoResult.AddInformation($"({connection.DepName}) دپارتمان({connection.DepId}) حساب معین را سینک نمیکند");
                }
                line = 2;
                #region get totalPartition
                line = 21;
                // Collects every partition handed out during this call; later rounds subtract it
                // so that no partition is synced twice in one run.
                List<short> totalPartitions = new();
                List<short>? lstSyncable = Initializer.Dal.Moein.GetPartitions(connection.DepId, connection!.HashId, connection.cancellationToken);
                if (lstSyncable?.Any() ?? false)
                {
                    totalPartitions.AddRange(lstSyncable);
                }

                #endregion get totalPartition
                // Each round syncs one batch, then queries again. For example, if the first query
                // gives {1,2,3} and the second gives {2,4}, only 4 is synced next; if the third
                // gives {4}, the list is empty and the loop ends.
                while (lstSyncable != null && lstSyncable.Any())
                {
                    if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    {
                        saveInfoResult.AddReturnedValue(ReturnedState.Canceled, $"connection is disposed or cancellRequsted");
                        return saveInfoResult;
                    }
                    await SyncPartitionsAsync(lstSyncable, connection, ConnectionUniqueId, maxParalel);
                    if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    {
                        saveInfoResult.AddReturnedValue(ReturnedState.Canceled, $"connection is disposed or cancellRequsted");
                        return saveInfoResult;
                    }
                    line = 22;
                    if (connection == null || connection.IsDisposed)
                        return saveInfoResult;
                    // Re-querying picks up partitions that became syncable while the previous
                    // batch was running.
                    lstSyncable = Initializer.Dal.Moein.GetPartitions(connection.DepId, connection!.HashId, connection.cancellationToken);
                    line = 23;
                    lstSyncable = lstSyncable?.Where(x => !totalPartitions.Contains(x)).ToList();
                    if (lstSyncable?.Any() ?? false)
                        totalPartitions.AddRange(lstSyncable);
                    line = 24;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                saveInfoResult.AddReturnedValue(ex);
            }
            finally
            {
                try
                {
                    // A sync-done response is sent on every exit path, including errors and
                    // cancellations. It is not awaited, and any exception it throws at once is
                    // swallowed so the result line below is still written.
                    _ = ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection, null);
                }
                catch
                {
                }
                // Writes the outcome to the caller's log builder as True when no error was
                // recorded.
                sb.AppendLine($"MoeinSyncResult:{!saveInfoResult.HasError}");
            }
            return saveInfoResult;
        }
        /// <summary>
        /// Runs syncPartitionAsync for each partition with at most maxParalel running at once. It
        /// returns true when all have finished, and false if a non-cancellation exception escapes.
        /// Cancellation is rethrown.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            try
            {
                CancellationTokenSource cancellationTokenSource = new();
                List<Task> tasks;
                if (partitions == null || partitions.Count <= 0)
                    return true;
                tasks = new();
                foreach (short item in partitions)
                {

                    // Starting a partition sync adds its task to the in-flight list straight away;
                    // the limit is enforced only after the add.
                    tasks.Add(syncPartitionAsync(item, connection));
                    // When the list reaches the cap, the method waits for any one task and removes
                    // it before starting the next. With maxParalel 10 and 25 partitions, no more
                    // than 10 run at once; with 0 or less, each task is awaited right after it
                    // starts, so partitions run one by one.
                    if (tasks.Count >= maxParalel)
                    {
                        var curTask = tasks;
                        var tsk = await Task.WhenAny(tasks);
                        curTask.Remove(tsk);
                    }
                }
                // Waits for the tasks still in flight after the last partition has been started.
                await Task.WhenAll(tasks);
                return true;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Sends one partition's records to the client and records it as synced only after the
        /// client confirms. Failures other than cancellation are logged and returned in the result
        /// instead of thrown.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> syncPartitionAsync(short partition, ClsConnectionData connection)
        {
            var saveInfoResult = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                // Clients below version 10 are refused; the exception is caught below and turns
                // into an error result.
                if (connection.ClientVersion < 10)
                    throw new Exception("version" + connection.Version + " is less than 10!");
                line = 25;
                // The timestamp is taken before the data is read, and this time, not the end time,
                // is what gets saved as the partition's sync time.
                var syncing = DateTime.Now;
                line = 26;
                connection.cancellationToken!.ThrowIfCancellationRequested();
                var lst = await Initializer.Dal.Moein.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken, true);
                // The waiter is built before the read response goes out, so it already exists when
                // the client's sync-done packet for this hash, partition and part can arrive.
                SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, partition, EntityPart.MoeinPerline, 300000, connection.cancellationToken);
                line = 30;
                // An empty partition needs no round trip and is marked as synced at once.
                if (lst == null || !lst.Any())
                {
                    saveInfoResult.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.MoeinPerline, syncing, connection));
                    return saveInfoResult;
                }
                // The send is not awaited; completion is judged only by the sync-done packet the
                // waiter watches for.
                _ = connection.SendPacketAsync(WebMoein.GenerateReadResponse(lst, true, partition));
                // If the waiter reports no sync-done packet, the result is Canceled and the
                // partition is not recorded as synced.
                if (!await waiter.WaitForSyncDonePacket())
                {
                    saveInfoResult.AddReturnedValue(ReturnedState.Canceled, "waiter time out");
                    return saveInfoResult;
                }
                connection.cancellationToken.ThrowIfCancellationRequested();
                line = 45;
                saveInfoResult.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.MoeinPerline, syncing, connection));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                saveInfoResult.AddReturnedValue(ex);
            }
            finally
            {
                try
                {
                    // Like Sync2Client, every exit sends a sync-done response, not awaited, with
                    // exceptions swallowed.
                    _ = ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection, null);
                }
                catch
                {
                }
            }
            return saveInfoResult;
        }



        /// <summary>
        /// Resends to an accounting client, one at a time, each record that the delivery-status
        /// data still lists as not sent for this department.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId)
        {

            using JaegerMonitor jaegerMonitor = new("SendNotDeliveredAsync");


            var saveInfoResult = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                // Only accounting clients of version 10 or later take part; for any other client
                // this is just an informational result.
                if (connection.Source != ENSource.Accounting || connection.ClientVersion < 10)
                    return saveInfoResult.AddInformation($"source({connection.Source}) is not accounting or version({connection.Version}) is less than 10");
                line = 1;
                var lst = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.MoeinPerline, connection.cancellationToken);
                line = 2;
                connection.cancellationToken!.ThrowIfCancellationRequested();
                line = 30;
                // A null list is treated as empty, so nothing is sent.
                foreach (var guid in lst ?? new())
                {
                    line = 4;
                    saveInfoResult!.AddInformation($"در حال ارسال معین({guid}) به حسابداری.");
                    line = 5;
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    line = 6;
                    var webMoein = await Initializer.Dal.Moein.GetAsync(guid, connection.DepId);
                    line = 7;
                    // A Guid whose record can no longer be loaded is skipped without any note.
                    if (webMoein == null)
                        continue;
                    line = 8;
                    // Each record goes in its own save request and the send is awaited, so records
                    // leave in list order.
                    await connection.SendPacketAsync(WebMoein.GenerateSaveRequest(new List<WebMoein>() { webMoein }), priority: Priority.Normal);
                    line = 9;

                }

            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in the result but still rethrown, so the caller never
                // receives that result object.
                saveInfoResult.AddReturnedValue(ex);
                throw;
            }
            catch (Exception ex)
            {
                saveInfoResult.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"#Line_{line}");
            }
            return saveInfoResult;

        }
    }
}
