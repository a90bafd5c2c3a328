/*
 * Handles account data moving between the server store and client connections. It saves incoming
 * accounts and replies with save results. Saved accounts are then pushed to the department's
 * accounting connection or to its other accounting-family connections. Sync2Client pushes every
 * account partition to a client, with bounded parallelism. Each partition waits for the client's
 * sync-done packet before its sync time is recorded. SendUnsent and SendNotDeliveredAsync resend
 * accounts whose delivery status is still "not sent". One shared instance is exposed through a
 * nested holder class.
 */
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Holds no instance fields, so the shared Instance and any separately constructed object
    /// behave the same.
    /// </summary>
    public class clsAccount : IEntity<WebAccount>
    {
        /// <summary>
        /// NestedAccount's static constructor runs on first access to its Instance field, so the
        /// object is created on first use, and the CLR runs type initialization once even under
        /// concurrent access.
        /// </summary>
        public static clsAccount Instance { get { return NestedAccount.Instance; } }
        public clsAccount() { }

        /// <summary>
        /// The compiler fills filePath with this source file's path at each call site; the path is
        /// passed to JaegerMonitor as the source location.
        /// </summary>
        private static string SourceFilePath([CallerFilePath] string filePath = "") => filePath;

        /// <summary>
        /// Filters the accounts a connection may receive. When the connection is not in the
        /// accounting family, it returns null instead of a task; the caller in this file filters on
        /// IsAccountingFamily first. A null list yields a completed task whose result is null, and
        /// an exception is logged and also returns null.
        /// </summary>
        public Task<List<WebAccount>> ApplyAccessAsync(IEnumerable<WebAccount> lst, IClsConnectionData connection)
        {
            using (new JaegerMonitor(nameof(ApplyAccessAsync), SourceFilePath(), 60000))
            {
                try
                {
                    if (!connection.IsAccountingFamily)
                        return null;
                    // Hesab connections get the whole list; every other source only sees accounts
                    // whose ServerStatus is Set or ClientAndServer.
                    if (connection.Source != ENSource.Hesab)
                        lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.Set || p.ServerStatus == ServerStatusForClient.ClientAndServer);
                    return Task.FromResult(lst?.ToList());
                }
                catch (Exception ex)
                { WebErrorLog.Instance.StartLog(ex, ""); return null;
                }
            }
        }

        internal async Task AccountInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebAccount> e)
        {
            using (new JaegerMonitor(nameof(AccountInstance_OnSaveRequest), SourceFilePath(), 60000))
            {
                // Progress marker; the outer catch writes it into the error log to show how far
                // the handler got.
                int line = 0;
                try
                {
                    // The packet is marked as processed before any check, so even an empty request
                    // is recorded.
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Account, 1, true);
                    line = 1;
                    // An empty account list ends the handler without sending any save response.
                    if (e?.ConnectionData.Count <= 0)
                        return;
                    line = 2;
                    List<SaveResponse> ret = new List<SaveResponse>();
                    line = 3;
                    bool successfull = true;
                    try
                    {
                        line = 4;
                        // The cancellation token comes from the connection looked up by its unique
                        // id. The request's PartitionId is then copied onto every response so the
                        // client can match results to the partition it sent.
                        ret = await Initializer.Dal.Account.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.Connection.Source, e.ConnectionData, ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);
                        line = 5;
                        foreach (var item in ret)
                            item.PartitionId = e.PartitionId;
                        line = 6;
                    }
                    catch (OperationCanceledException) { return; }
                    catch (Exception er)
                    {
                        // A save failure is logged and one failed SaveResponse with no Guid is
                        // added. The reply still goes out, and trueSaved ends up empty, so nothing
                        // is forwarded.
                        WebErrorLog.Instance.StartLog(er, "");
                        ret.Add(new SaveResponse { SaveResultStatus = false });
                        successfull = false;
                    }
                    line = 15;
                    // The save response is sent only when PacketManager returns true. It decides
                    // from the part number, the total parts, the reference id and the success
                    // flag.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, successfull))
                    {
                        var acconnection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                        // This is true for a missing or disposed connection; returning here also
                        // skips all forwarding below.
                        if (acconnection?.IsDisposed != false)
                            return;
                        await acconnection.SendPacketAsync(WebAccount.GenerateSaveResponse(ret), Priority.Low);
                    }
                    // Example: responses A(true) and B(false) give {A}, so only the request's
                    // WebAccount A is forwarded. The HashSet makes the Contains check in the next
                    // filter constant-time.
                    var trueSaved = new HashSet<Guid>(ret?.Where(p => p.SaveResultStatus == true).Select(p => p.Guid));
                    if (trueSaved == null || trueSaved?.Count() <= 0)
                        return;
                    List<WebAccount> truSavedInRet = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid)).ToList();
                    if (truSavedInRet?.Any() != true)
                        return;

                    // For saves from non-Hesab clients of version 15 or later, the saved accounts
                    // go as a save request to the department's accounting connection, if its
                    // version is above 8. The send runs in the background so this handler does not
                    // wait for it.
                    if ((e == null || e.Connection.Source != ENSource.Hesab) && e.Connection.ClientVersion >= 15)
                    {
                        var accconnection = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                        if (accconnection != null && accconnection?.ClientVersion > 8)
                            _ = Task.Run(() => accconnection?.SendPacketAsync(WebAccount.GenerateSaveRequest(truSavedInRet, 0), Priority.Middle));
                    }

                    // Everything below runs only for accounts saved by the Hesab source and
                    // broadcasts them to the other accounting-family clients.
                    if (e.Connection.Source != ENSource.Hesab)
                        return;

                    // Keeps live, non-Hesab, accounting-family connections of the same department
                    // with version 14 or later.
                    var connections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?.Where(p => p != null && !p.IsDisposed && p.Source != ENSource.Hesab && p.IsAccountingFamily && p.ClientVersion >= 14);
                    if (connections == null || !connections.Any())
                        return;

                    // Mutates the request's own WebAccount objects. Setting ServerStatus to
                    // ClientAndServer makes them pass ApplyAccessAsync's filter for non-Hesab
                    // connections.
                    foreach (var item in truSavedInRet)
                    {
                        item.DeliveryDate = DateTime.Now;
                        item.ServerStatus = ServerStatusForClient.ClientAndServer;
                    }

                    foreach (var connection in connections)
                    {
                        // connections is a deferred LINQ query that the foreach evaluates again,
                        // so each connection's state is checked once more here.
                        if (connection?.IsDisposed != false)
                            continue;
                        // Each connection gets its own filtered list, sent in the background as a
                        // read response carrying the request's partition id.
                        var dataForSend = await ApplyAccessAsync(truSavedInRet, connection);
                        if (dataForSend?.Any() == true)
                            _ = Task.Run(() => connection.SendPacketAsync(WebAccount.GenerateReadResponse(dataForSend, false, e.PartitionId)));
                    }
                }
                catch (OperationCanceledException)
                {
                    return;
                }
                catch (Exception er)
                {
                    // Logs the last progress marker reached.
                    WebErrorLog.Instance.StartLog(er, $"Line:{line}");
                }
            }
        }

        /// <summary>
        /// Streams all account partitions to a client connection, then sends a sync-done response.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, short maxParalel = 5)
        {
            var ret = new ReturnedSaveFuncInfo();
            // && binds tighter than ||, so this returns when the version is 14 or lower, or when
            // the source is none of Client, Custom or WorkFlow. These returns come before the try,
            // so no sync-done response is sent for them.
            if (connection.ClientVersion <= 14 || connection.Source != ENSource.Client && connection.Source != ENSource.Custom && connection.Source != ENSource.WorkFlow)
                return ret;
            if (connection.Source == ENSource.Release)
                return ret;

            int line = 0;
            try
            {
                if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (connection.Source == ENSource.Release)
                    return ret;// for relase office do not send sync request!

                // Sync info must exist before any partition is sent; without it the result is
                // marked Failed.
                var syncinfo = await connection.GetSyncInfoAsync();
                line = 1000;
                if (syncinfo == null)
                {
                    line = 1001;
                    ret.AddReturnedValue(ReturnedState.Failed, "connection?.SyncInfo == null");
                    line = 1002;
                    return ret;
                }

                var totalPartitions = new List<short>();
                // Partitions are fetched again after each round, and only ones not seen before are
                // kept, so partitions that appear during a sync are handled in a later round.
                // Example: first [1,2]; the next fetch gives [1,2,3], so the round is [3]; the
                // next fetch adds nothing, so the loop ends.
                List<short> partitions = await Initializer.Dal.Account.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                if (partitions != null && partitions.Any())
                {
                    totalPartitions.AddRange(partitions);
                    while (partitions != null && partitions.Any())
                    {
                        if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        {
                            ret.AddReturnedValue(ReturnedState.Failed, "connection is disposed or cancellRequsted");
                            return ret;
                        }

                        // The bool result is not inspected, so a failing round still goes on to
                        // the next fetch.
                        await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel);

                        if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        {
                            ret.AddReturnedValue(ReturnedState.Failed, "connection is disposed or cancellRequsted");
                            return ret;
                        }
                        line = 22;
                        if (connection == null || connection.IsDisposed)
                            return ret;

                        partitions = await Initializer.Dal.Account.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                        line = 23;
                        partitions = partitions?.Where(x => !totalPartitions.Contains(x)).ToList();
                        if (partitions != null) totalPartitions.AddRange(partitions);
                        line = 24;
                    }
                }
            }
            catch (OperationCanceledException er)
            {
                ret.AddReturnedValue(er);
            }
            catch (Exception er)
            {
                WebErrorLog.Instance.StartLog(er, $"Line:{line}");
                ret.AddReturnedValue(er);
            }
            finally
            {
                // Runs on every path inside the try, including errors and cancellation, and sends
                // the sync-done response in the background.
                _ = Task.Run(() => ClsSync.SendSyncDoneResponseAsync(token: connection?.cancellationToken ?? default, connection: connection));
            }
            return ret;


        }

        /// <summary>
        /// Keeps at most maxParalel partition syncs in flight. When the list reaches the limit, it
        /// waits for any one to finish and drops it. With a limit of 0 or below, it waits after
        /// every add, so work runs one at a time. WhenAny does not rethrow a fault of the finished
        /// task, so only faults in tasks still listed reach WhenAll.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            try
            {
                if (partitions == null || partitions?.Count <= 0)
                    return true;

                List<Task> tasks = new List<Task>();
                foreach (var item in partitions)
                {
                    tasks.Add(syncPartitionAsync(item, connection));
                    if (tasks.Count >= maxParalel)
                        tasks.Remove(await Task.WhenAny(tasks));
                }
                await Task.WhenAll(tasks);
                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                return false;
            }
        }

        /// <summary>
        /// Sends one partition's accounts and records the sync only after the client confirms it.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> syncPartitionAsync(short partition, ClsConnectionData connection)
        {
            var ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                // Versions below 10 throw; the exception is logged and returned as an error.
                if (connection.ClientVersion < 10)
                    throw new Exception($"version{connection.Version} is less than 10!");

                line = 25;

                // The timestamp is taken before the data read, and it is this value that
                // SaveSyncedAsync records.
                var syncing = DateTime.Now;

                line = 26;

                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                var data = await Initializer.Dal.Account.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken);

                var dataForSend = data;
                // The waiter is created before the read response is sent, so it is in place before
                // the client can answer. It gives up after 300000 ms or when the connection's
                // token is cancelled.
                using (var waiter = new SyncDoneWaiter
                  (
                    contextGuid: connection.ContextGuid,
                    hashId: connection.HashId,
                    partitionId: (int)partition,
                    entityPart: EntityPart.Accounting,
                    timeOut: 300000,
                    cancellationToken: connection.cancellationToken
                  ))
                {
                    line = 30;
                    // An empty partition sends nothing and records no sync time.
                    if (dataForSend?.Any() == true)
                    {
                        _ = Task.Run(() => connection.SendPacketAsync(WebAccount.GenerateReadResponse(dataForSend, true, (int)partition), Priority.High));

                        // On timeout the result fails and SaveSyncedAsync is skipped, so the
                        // partition stays unrecorded.
                        if (!await waiter.WaitForSyncDonePacket())
                        {
                            ret.AddReturnedValue(ReturnedState.Failed, "waiter time out");
                            return ret;
                        }
                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        line = 45;
                        ret.throwExceptionIfError();
                        ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.Accounting, syncing, connection));
                    }
                }

            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception er)
            {
                // An error whose message contains this text is rethrown as
                // OperationCanceledException, which escapes to SyncPartitionsAsync; the finally
                // block still runs.
                if (er.Message.Contains("Operation cancelled by user"))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(er, $"Line:{line.ToString()}");

                ret.AddReturnedValue(er);
            }
            finally
            {
                // A sync-done response is sent after every partition, in addition to the one
                // Sync2Client sends at the end.
                _ = Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection: connection));
            }
            return ret;
        }

        /// <summary>
        /// For Hesab connections above version 14, sends each not-sent account in turn as a
        /// single-account save request without waiting for delivery. GUIDs whose account no longer
        /// exists are skipped and left in the delivery status store.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId)
        {
            using var monitor = new JaegerMonitor(nameof(SendNotDeliveredAsync), SourceFilePath(), 60000);
            var ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                if (connection.Source != ENSource.Hesab || connection.ClientVersion <= 14)
                    return ret.AddInformation(string.Format("source({0}) is not accounting or version({1}) is less than 10", connection.Source, connection.Version));

                line = 1;
                var Guids = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.Accounting, cancellationToken: connection.cancellationToken);
                line = 2;
                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                line = 30;

                foreach (var item in Guids ?? new List<Guid>())
                {
                    line = 5;
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    line = 6;
                    var order = await Initializer.Dal.Account.GetAsync(item, connection.DepId);
                    line = 7;
                    if (order != null)
                    {
                        line = 8;
                        await connection.SendPacketAsync(WebAccount.GenerateSaveRequest(new List<WebAccount> { order }, 0));
                        line = 9;
                    }
                }




            }
            catch (OperationCanceledException er)
            {
                ret.AddReturnedValue(er);
                // Cancellation is recorded in ret but still rethrown to the caller.
                throw;
            }
            catch (Exception er)
            {
                ret.AddReturnedValue(er);
                WebErrorLog.Instance.StartLog(er, $"#Line_{line}");
            }
            return ret;
        }

        /// <summary>
        /// Resends undelivered accounts for any source above version 14, each through
        /// SendAccountAsync, which waits for a delivery acknowledgement.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendUnsent(ClsConnectionData connection, short maxParallelTask = 5)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor(nameof(SendUnsent), SourceFilePath(), 300000);
            try
            {
                if (connection.ClientVersion <= 14)
                    return ret;
                List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();

                var Guids = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.Accounting, cancellationToken: connection.cancellationToken);

                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (Guids?.Any() != true)
                    return ret;
                int timeOut = 180000;
                foreach (var item in Guids)
                {
                    // The connection is checked before each account. Disposal, cancellation or a
                    // non-positive DepId ends the method with a cancellation error, and tasks
                    // already started are not awaited.
                    if (connection?.IsDisposed != false || connection.cancellationToken.IsCancellationRequested || connection.DepId <= 0)
                        return ret.AddErrorTokenIsCancelled();
                    var accountTemp = await Initializer.Dal.Account.GetAsync(item, connection.DepId);
                    var account = accountTemp;
                    if (account == null)
                    {
                        // The account is gone, so its delivery status entry is deleted rather than
                        // retried on later runs.
                        await Initializer.Dal.DalEntitiesDeliveryStatus.DeleteAsync(connection.DepId, EntityPart.Accounting, item);
                        if (connection?.IsDisposed == false && !connection.cancellationToken.IsCancellationRequested && connection.DepId > 0)
                            continue;
                        return ret.AddErrorTokenIsCancelled();
                    }

                    tasks.Add(Task.Run(() => SendAccountAsync(account, connection, timeOut, Priority.Low)));

                    // The check is Count > max, so up to maxParallelTask + 1 sends are in flight.
                    // With 5, the sixth task makes the count 6 and one finished result is
                    // collected and removed.
                    if (tasks.Count > maxParallelTask)
                    {
                        var t = await Task.WhenAny(tasks);
                        ret.AddReturnedValue(await t);
                        tasks.Remove(t);
                    }
                }
                // Collects the results of the sends still pending after the loop.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
            }
            catch (OperationCanceledException er)
            {
                ret.AddReturnedValue(er);
                throw;
            }
            catch (Exception er)
            {
                ret.AddReturnedValue(er);
                WebErrorLog.Instance.StartLog(er, "");
            }
            return ret;
        }

        /// <summary>
        /// Sends one account and waits up to 60000 ms for the client's delivery acknowledgement.
        /// The waiter exists before the send starts, and the wait's outcome is added to the result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendAccountAsync(WebAccount order, ClsConnectionData connection, int timeOutMiliSecond, Priority priority)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (connection?.IsDisposed != false)
                    return ret.AddErrorTokenIsCancelled();
                if (ret.HasError || connection is null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return ret;
                using (var waiter = new DeliveryWaiter(context: connection.Context, guid: order.Guid, part: EntityPart.Accounting, token: connection.cancellationToken))
                {
                    var pack = WebAccount.GenerateSaveRequest(new List<WebAccount> { order }, 0);
                    _ = Task.Run(() => connection.SendPacketAsync(pack, priority, 0, connection.cancellationToken));
                    var s = await waiter.WaitForDelivery(60000);
                    ret.AddReturnedValue(s);
                }
            }
            catch (Exception er)
            {
                WebErrorLog.Instance.StartLog(er, "");
                ret.AddReturnedValue(er);
            }
            return ret;
        }

        /// <summary>
        /// Holder for the shared instance. An explicit static constructor makes the CLR run
        /// initialization only on first access to this class's members.
        /// </summary>
        private class NestedAccount
        {
            internal static readonly clsAccount Instance;

            static NestedAccount()
            {
                Instance = new clsAccount();
            }
        }
    }

}
