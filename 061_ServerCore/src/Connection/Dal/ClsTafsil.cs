/*
 * Handles tafsil records exchanged between the server and its connected clients, through one
 * shared `ClsTafsil` instance. An incoming save request is saved through the data layer and
 * answered. Records that saved successfully are then forwarded: to the department's accounting
 * connection when they came from another client, or to the other accounting-family clients when
 * they came from accounting. `Sync2Client` pushes every partition of a department's tafsil data to
 * one client, with a bounded number of partitions in flight, and waits for each client
 * acknowledgement before recording the partition as synced. The remaining methods resend single
 * records that the accounting client has not received, through waiters that block until the client
 * answers.
 */
using Server.Core.Assistance;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Connection;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Singleton service; the private constructor means the only instance is the one built in
    /// `NestedTafsil`.
    /// </summary>
    public class ClsTafsil : IEntity<WebTafsil>
    {
        private ClsTafsil()
        {
        }

        /// <summary>
        /// Decides which records a connection may receive. It returns null for connections outside
        /// the accounting family, for a null list, or on any exception. An accounting-source
        /// connection gets the whole list. Any other source gets only records whose `ServerStatus`
        /// is `Deleted` or `Deleting`. The method awaits nothing, so it completes synchronously.
        /// </summary>
        public async Task<List<WebTafsil>> ApplyAccessAsync(IEnumerable<WebTafsil> lst, IClsConnectionData connection)
        {
            using var j = new JaegerMonitor(nameof(ApplyAccessAsync));
            try
            {
                if (!connection.IsAccountingFamily)
                    return null;

                if (connection.Source != ENSource.Acounting)
                {
                    _ = lst?.Count();
                    lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.Deleted || p.ServerStatus == ServerStatusForClient.Deleting);
                }

                return lst?.ToList();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                return null;
            }
        }

        /// <summary>
        /// Lazily created shared instance; the nested holder builds it on first access to this
        /// property.
        /// </summary>
        public static ClsTafsil TafsilInstance => NestedTafsil.TafsilInstance;
        /// <summary>
        /// Saves the records carried by a client's save request, answers that client, and then
        /// forwards the successfully saved records to the opposite side of the department. `line`
        /// tracks the last step reached so the error log shows where an exception happened.
        /// </summary>
        internal async Task TafsilInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebTafsil> e)
        {
            {
                using var j = new JaegerMonitor(nameof(TafsilInstance_OnSaveRequest));
                int line = 0;
                try
                {
                    LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Tafsil, 1, true);
                    line = 1;
                    // A null event or an empty payload skips everything, including the response.
                    if (e?.ConnectionData?.Count > 0)
                    {
                        line = 2;
                        IEnumerable<SaveResponse> trueSaved = new List<SaveResponse>();
                        line = 3;
                        bool hasError = true;
                        {
                            try
                            {
                                line = 4;
                                // The cancellation token comes from the live connection found by
                                // its unique id, so a dropped connection aborts the save.
                                trueSaved = await Assistance.Initializer.Dal.Tafsil.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.Connection.Source, e.ConnectionData, ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);
                                line = 5;
                                // Each response is stamped with the request's partition so the
                                // client can match the answer to the part it sent.
                                foreach (var saveRecord in trueSaved)
                                    saveRecord.PartitionId = e.PartitionId;
                                line = 6;
                            }
                            catch (OperationCanceledException) { return; }
                            catch (Exception ex)
                            {
                                WebErrorLog.Instance.StartLog(ex);
                                // On failure a single failed `SaveResponse` is appended, so the
                                // client still gets a reply that reports the error.
                                trueSaved = trueSaved.Append(new SaveResponse { SaveResultStatus = false });
                                hasError = false;
                            }
                        }

                        line = 150;
                        // `hasError` is actually true when the save did not throw and false when
                        // it did. `PacketManager` decides from the part counters whether this
                        // request gets a response now. When it declines, the response is skipped
                        // but forwarding below still runs.
                        if (!InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, hasError))
                            goto labelFinish;

                        line = 151;
                        var connData = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                        line = 152;
                        // `!= false` is true both for a missing connection and a disposed one.
                        if (connData?.IsDisposed != false)
                            goto labelFinish;

                        await connData.SendPacketAsync(WebTafsil.GenerateSaveResponse(trueSaved), Priority.High);

                    labelFinish:;

                        line = 16;
                        // Guids of the responses whose `SaveResultStatus` is true; failed saves
                        // are never forwarded.
                        HashSet<Guid> trueSaved_ = new HashSet<Guid>(trueSaved?.Where(p => p.SaveResultStatus)?.Select(p => p.Guid));

                        line = 17;
                        if (trueSaved_?.Any() != true)
                            goto lableDone;

                        line = 18;
                        // Forwards the client's original records, not the responses, limited to
                        // those whose guid saved successfully.
                        var unSyncedTafsil = e.ConnectionData.Where(p => trueSaved_.Contains(p.Guid));
                        line = 19;
                        if (unSyncedTafsil == null || unSyncedTafsil.Count() <= 0)
                            goto lableDone;

                        line = 20;
                        // A record saved by a non-accounting client goes to the department's
                        // accounting connection as a save request, only if that client's version
                        // is 10 or higher. The send is not awaited.
                        if (e?.Connection.Source != ENSource.Acounting)
                        {
                            if (unSyncedTafsil?.Any() == true)
                            {
                                line = 21;
                                var accConnection = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                                if (accConnection?.ClientVersion >= 10)
                                    accConnection?.SendPacketAsync(WebTafsil.GenerateSaveRequest(unSyncedTafsil.ToList(), 0), Priority.High);
                            }
                        }

                        line = 23;
                        // A record saved by accounting is broadcast as a read response to every
                        // other accounting-family client of version 10 or higher. Each client's
                        // list is first filtered by `ApplyAccessAsync`.
                        if (e.Connection.Source == ENSource.Acounting)
                        {
                            var otherClientsConnections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?.Where(p => p?.ClientVersion >= 10 && p.IsAccountingFamily && p.Source != ENSource.Acounting);
                            line = 25;
                            if (otherClientsConnections?.Any() == true)
                            {
                                foreach (var connection in otherClientsConnections)
                                {
                                    if (connection?.IsDisposed != false)
                                        continue;

                                    var lst = await ApplyAccessAsync(unSyncedTafsil, connection);
                                    if (lst?.Any() is true)
                                        System.Threading.Tasks.Task.Run(() => connection.SendPacketAsync(WebTafsil.GenerateReadResponse(lst, false, e.PartitionId), Priority.Medium));
                                }
                            }
                        }

                    lableDone:;
                    }
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                }
            }
        }

        /// <summary>
        /// Full sync of tafsil data to one client, partition by partition. Partitions are
        /// re-queried after each round, because new ones can appear while syncing. For example, a
        /// first query of [1,2,3] is synced; a second query of [2,3,4] leaves only [4]; a third
        /// query of [1..4] leaves nothing and the loop ends. Whatever the outcome, `finally` starts
        /// a sync-done response and appends the result to `sb`.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, StringBuilder sb, short maxParalel = 10)
        {
            var ret = new ReturnedSaveFuncInfo();

            if (connection.Source == ENSource.WebAdmin)
                return ret;

            int line = 0;
            try
            {
                // WebAdmin connections, non-accounting-family clients and clients below version 10
                // get an empty successful result with no sync.
                if (!connection.IsAccountingFamily || connection.ClientVersion < 10)
                    return ret;

                if (connection?.IsDisposed != false || connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (connection?.Source == ENSource.WebAdmin)
                    return ret;

                var syncInfo = await connection.GetSyncInfoAsync();
                line = 1;
                if (syncInfo == null)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "connection?.SyncInfo == null");
                    return ret;
                }

                var department = await connection.GetDepartmentAsync();
                // Departments with `SyncsKolMoeinTafsil` false stop here with an informational
                // message, not an error.
                if (department.SyncsKolMoeinTafsil == false)
                    return ret.AddInformation("این دپارتمان حساب تفصیل را سینک نمیکند");

                line = 2;
                line = 21;
                // Every partition already handed to `SyncPartitionsAsync`, used to drop repeats
                // from later queries.
                List<short> totalPartitions = new List<short>();

                var lst = await Server.Core.Assistance.Initializer.Dal.Tafsil.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                while (lst?.Any() == true)
                {
                    totalPartitions.AddRange(lst);

                    if (connection?.IsDisposed != false || connection.cancellationToken.IsCancellationRequested)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                        return ret;
                    }
                    await SyncPartitionsAsync(lst, connection, ConnectionUniqueId, maxParalel);

                    if (connection?.IsDisposed != false || connection.cancellationToken.IsCancellationRequested)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                        return ret;
                    }

                    line = 22;
                    if (connection?.IsDisposed != false)
                        return ret;
                    lst = await Server.Core.Assistance.Initializer.Dal.Tafsil.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                    line = 23;
                    lst = lst?.Where(x => !totalPartitions.Contains(x))?.ToList();
                    line = 24;
                }
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                _ = Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? new CancellationToken(), connection, null));
                sb.AppendLine($"TafsilSyncResult:{!ret.HasError}");
            }
            return ret;
        }
        /// <summary>
        /// Runs `syncPartitionAsync` for each partition while keeping at most `maxParalel` tasks
        /// pending. Once the count reaches the limit, one finished task is awaited and removed
        /// before the next is added. With a limit of 0 or less the check is true after every add,
        /// so partitions run one at a time. It returns true when all tasks finished and false on an
        /// exception. `Sync2Client` ignores the result.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            try
            {
                var c = new CancellationTokenSource();
                if (partitions == null || partitions?.Count <= 0)
                    return true;
                var tasks = new List<Task>();
                foreach (var partition in partitions)
                {
                    tasks.Add(syncPartitionAsync(partition, connection));
                    if (tasks.Count >= maxParalel)
                    {
                        tasks.Remove(await Task.WhenAny(tasks));
                    }
                }
                await Task.WhenAll(tasks);
                return true;
            }
            catch (OperationCanceledException)
            { }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return false;
        }

        /// <summary>
        /// Syncs one partition. It reads all of its records, sends them as a read response, waits
        /// for the client's sync-done packet for this partition, and only then records the
        /// partition as synced.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> syncPartitionAsync(
            short partition, ClsConnectionData connection)
        {
            var ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                line = 25;
                // Captured before the data is read. The timestamp stored as synced therefore
                // predates the snapshot sent to the client.
                DateTime syncing = DateTime.Now;
                line = 26;
                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // Passed to `GetAllAsync`; true only for clients of version 14 or lower whose
                // source is `Petty`, `Hesabdari40` or `Delivery`.
                bool isDelSyncMehrohr = connection.ClientVersion <= 14 && (connection.Source == ENSource.Petty || connection.Source == ENSource.Hesabdari40 || connection.Source == ENSource.Delivery);
                List<WebTafsil> lst = await Server.Core.Assistance.Initializer.Dal.Tafsil.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken, isDelSyncMehrohr);
                line = 30;
                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // An empty partition sends nothing and is not recorded as synced.
                if (lst?.Any() == true)
                {
                    // The waiter is built before the send starts, so it is already listening when
                    // the client answers. The timeout argument is 5 * 60_000 = 300,000.
                    using var waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, partition, EntityPart.kol_Moein_Tafsil, 5 * 60_000, connection.cancellationToken);
                    line = 40;
                    _ = Task.Run(() => connection.SendPacketAsync(WebTafsil.GenerateReadResponse(lst, true, partition), Priority.Low));
                    if (!await waiter.WaitForSyncDonePacket())
                    {
                        // On timeout the partition is not recorded as synced, so a later sync
                        // sends it again.
                        ret.AddReturnedValue(ReturnedState.Error, "waiter time out");
                        return ret;
                    }

                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    line = 45;
                    var tt = await Server.Core.Assistance.Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.kol_Moein_Tafsil, syncing, connection);
                    ret.AddReturnedValue(tt);
                }
            }
            catch (OperationCanceledException) { ret.AddErrorTokenIsCancelled(); }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // A sync-done response is started after every partition attempt, whether it
                // succeeded, timed out or failed.
                _ = Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? new CancellationToken(), connection, null));
            }
            return ret;
        }

        /// <summary>
        /// Sends one record to a client as a save request and waits for that client's save response
        /// for the record's guid. The waiter's result becomes the returned info. Clients below
        /// version 10 get only an informational result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendTafsilAsync(WebTafsil tafsil, ClsConnectionData connection)
        {
            using var j = new JaegerMonitor(nameof(SendTafsilAsync));
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (connection.ClientVersion < 10)
                    return ret.AddInformation("clientVerison is less than 10");

                using var waiter = new TafsilWaiter(connection.Context, tafsil.Guid, connection.cancellationToken);
                _ = Task.Run(() => connection.SendPacketAsync(WebTafsil.GenerateSaveRequest(new List<WebTafsil> { tafsil }), Priority.Medium));

                ret.AddReturnedValue(await waiter.WaitForSaveResponse("ClsTafsil.SendTafsilAsync"));
            }
            catch (OperationCanceledException w) { ret.AddReturnedValue(w); }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Resends to an accounting connection every tafsil record that the delivery-status store
        /// lists as not sent for `kol_Moein_Tafsil`. Non-accounting sources and clients below
        /// version 10 are refused with an informational result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId, bool IsGardeshHesab, short maxParalelTasks = 5)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var j = new JaegerMonitor(nameof(SendNotDeliveredAsync));
            int line = 0;
            try
            {
                line = 1;
                if (connection.ClientVersion < 10)
                    return ret.AddInformation("Client version is less than 10 so sync tafsil is diable!");
                line = 2;
                if (connection.Source != ENSource.Acounting)
                    return ret.AddInformation($"Source({connection.Source})!=Accounting");

                line = 3;
                IEnumerable<Guid> lst = await Server.Core.Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.kol_Moein_Tafsil, connection.cancellationToken);

                line = 4;
                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                line = 5;
                List<Task> tasks = new List<Task>();
                line = 6;
                if (lst?.Any() == true)
                    foreach (Guid tafsilGuid in lst)
                    {
                        line = 7;
                        ret.AddInformation($"sending tafsil({tafsilGuid}) to accounting");
                        line = 8;
                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        line = 9;

                        // A guid whose record is not found is skipped silently.
                        WebTafsil tafsil = await Server.Core.Assistance.Initializer.Dal.Tafsil.GetAsync(tafsilGuid, connection.DepId, IsGardeshHesab, connection.cancellationToken);

                        line = 10;
                        if (tafsil != null)
                        {
                            line = 11;
                            // The send gets `CancellationToken.None`, so a queued send is not cut
                            // short by the connection's token. Cancellation is only checked
                            // between records.
                            tasks.Add(connection.SendPacketAsync(WebTafsil.GenerateSaveRequest(new List<WebTafsil>() { tafsil }), Priority.Medium, 0, CancellationToken.None));

                            line = 12;
                            // Uses `>`, so up to `maxParalelTasks + 1` sends are pending before
                            // one is awaited. With the default of 5, the sixth send triggers the
                            // wait.
                            if (tasks.Count > maxParalelTasks)
                            {
                                line = 13;
                                var t = await Task.WhenAny(tasks);

                                line = 14;
                                tasks.Remove(t);
                                line = 15;
                            }
                            line = 16;
                        }
                    }
                line = 17;
                await Task.WhenAll(tasks);
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
                // Cancellation is recorded and then rethrown to the caller, unlike other
                // exceptions, which are logged and returned.
                throw;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
            }
            return ret;
        }

        /// <summary>
        /// For a list of guids, loads each record and sends it to the accounting connection through
        /// `SendTafsilAsync`, at most `maxParalelTasks` at a time. Loading uses the connection's
        /// own token, while `timeOutToken` only decides when to stop. A timeout returns what has
        /// been collected so far, and any sends still pending are not awaited.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SendTafsilIfNotDeliveredToAccAsync(ClsConnectionData accountingConnection,
            short maxParalelTasks, List<Guid?> guids, CancellationToken timeOutToken)
        {
            var ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                line = 1;
                if (!(guids?.Any() == true))
                    return ret;
                line = 2;
                foreach (Guid? tafsilGuid in guids)
                {
                    // Null and empty guids are skipped.
                    if ((tafsilGuid ?? Guid.Empty) == Guid.Empty)
                        continue;

                    line = 30;
                    // A missing or disposed connection ends the loop with a cancelled error.
                    if (accountingConnection?.IsDisposed != false)
                        return ret.AddErrorTokenIsCancelled();

                    line = 31;
                    if (timeOutToken.IsCancellationRequested)
                        return ret;

                    WebTafsil tafsil = await Server.Core.Assistance.Initializer.Dal.Tafsil.GetAsync(tafsilGuid.Value, accountingConnection.DepId, false, accountingConnection.cancellationToken);
                    line = 4;
                    if (timeOutToken.IsCancellationRequested)
                        return ret;

                    if (tafsil != null)
                    {
                        line = 5;
                        // Records marked `Deleting` or `Deleted` are not resent.
                        if (tafsil.ServerStatus == ServerStatusForClient.Deleting || tafsil.ServerStatus == ServerStatusForClient.Deleted)
                            continue;
                        else if (timeOutToken.IsCancellationRequested)
                            return ret;


                        line = 6;
                        tasks.Add(TafsilInstance.SendTafsilAsync(tafsil, accountingConnection));
                        line = 7;
                        if (tasks.Count >= maxParalelTasks)
                        {
                            line = 8;
                            var t = await Task.WhenAny(tasks);

                            if (timeOutToken.IsCancellationRequested)
                                return ret;

                            line = 9;
                            // The finished task's result is merged into `ret` before the task is
                            // dropped from the pending list.
                            ret.AddReturnedValue(await t);
                            line = 10;
                            tasks.Remove(t);
                            line = 11;
                        }
                    }
                }
                line = 15;
                if (timeOutToken.IsCancellationRequested)
                    return ret;
                // Results of the remaining sends are merged with state `Success`.
                ret.AddReturnedValue(await Task.WhenAll(tasks), ReturnedState.Success);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        private class NestedTafsil
        {
            //explicit static constructor to tell C# compiler
            //not to mark type as beforefieldinit
            static NestedTafsil() { }

            internal static readonly ClsTafsil TafsilInstance = new ClsTafsil();
        }
    }
}
