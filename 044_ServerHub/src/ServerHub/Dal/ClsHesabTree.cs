/*
 * Keeps account-tree (WebHesabTree) data moving between the database and a department's connected
 * clients. Incoming save packets go through HesabTreeInstance_OnSaveRequest. It stores them,
 * acknowledges the sender, forwards them to the department's accounting connection, and pushes
 * them to selected sync targets after per-connection filtering by ApplyAccessAsync. Sync2Client
 * drives an outbound sync: an optional full reset, then partition-by-partition sends through
 * SyncPartitionsAsync and syncPartitionAsync. Each partition send waits for the client's sync-done
 * packet before the partition is recorded as synced. Callers reach one shared instance through
 * HesabTreeInstance.
 */
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using Server.Core;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using PacketParser.Assistance;
using Initializer.Dal;
using ServerHub.Connection;
using Server.Core.Connection;

namespace ServerHub.Dal
{
    public class ClsHesabTree : IEntity<WebHesabTree>
    {
        /// <summary>
        /// Per-department timestamps keyed by DepId, shared by every caller because the field is
        /// static.
        /// </summary>
        static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();

        /// <summary>
        /// Removes any existing entry and then adds a new one, because TryAdd alone would leave an
        /// older timestamp in place. After a call, the entry holds the time of this call.
        /// </summary>
        public static void UpdateDictionary(short DepId)
        {
            _ = dic_isModifiedDepartmentData.TryRemove(DepId, out var x);
            _ = dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

        /// <summary>
        /// Private, so the only instance is the one built by NestedHesabTree.
        /// </summary>
        private ClsHesabTree()
        {
        }


        /// <summary>
        /// Filters the list down to what the given connection's user may see. Each filter narrows
        /// the result of the one before it. It returns null instead of an empty list when the
        /// connection is outside the accounting family, the input is null or empty, no user info is
        /// found, or an exception occurs. Callers in this class treat null as nothing to send.
        /// </summary>
        public async Task<IEnumerable<WebHesabTree>> ApplyAccessAsync(IEnumerable<WebHesabTree> lst, IClsConnectionData connection)
        {
            PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor("ApplyAccessAsync");
            try
            {
                try
                {
                    // This check comes before the list check, so a non-accounting connection gets
                    // null even for a non-empty list.
                    if (connection.IsAccountingFamily == false)
                        return null;

                    if (lst == null || lst?.Count() <= 0)
                        return null;

                    var userAccInfo = await connection.GetUserAccInfoAsync();
                    if (userAccInfo == null)
                        return null;
                    if (userAccInfo?.AllBanksAccess == false)
                    {
                        // Null items and non-bank items pass unchanged. A bank item survives only
                        // if its Guid matches one of the four BankGuid values. Example: banks with
                        // guids A and B, where BankGuid1 is A, leave only A.
                        lst = lst.Where(e => e == null || ((e.HType != HesabType.Bank) || (e.Guid == userAccInfo.BankGuid1 || e.Guid == userAccInfo.BankGuid2 || e.Guid == userAccInfo.BankGuid3 || e.Guid == userAccInfo.BankGuid4)))?.ToList();
                        if (lst == null)
                        {
                            return null;
                        }
                    }
                    if (userAccInfo?.AllSandoghsAccess == false)
                    {
                        // Same pattern for Sandogh items, which have a single allowed guid,
                        // SandoghGuid.
                        lst = lst.Where(e => e == null || (e.HType != HesabType.Sandogh || e.Guid == userAccInfo.SandoghGuid))?.ToList();
                    }
                    // When the user lacks this customer permission, every item with Special set to
                    // true is dropped.
                    if (userAccInfo?.UserAccess?.Customers?.Customer_DastrasiBeAshkhaseKhas == false)
                        lst = lst.Where(e => e == null || e.Special == false)?.ToList();

                    if (userAccInfo?.UserAccess?.TafsilGroupList?.Count > 0)
                    {
                        // Applies only when the user has at least one tafsil group. It then keeps
                        // items whose TafsilLevel equals some entry in TafsilGroupList. An empty
                        // or null group list leaves the list untouched.
                        lst = lst?.Where(e => userAccInfo.UserAccess.TafsilGroupList.Any(e2 => e2.Equals(e?.TafsilLevel)))?.ToList();
                    }

                    return lst;
                }
                catch (Exception e)
                {
                    // A failure yields null, the same value as "no access", so callers send
                    // nothing to this connection.
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return null;
                }
            }
            finally
            {
                // Runs on every path, including the early returns, so the monitor is always
                // disposed.
                if (monitor != null) monitor.Dispose();
            }
        }


        public static ClsHesabTree HesabTreeInstance => NestedHesabTree.HesabTreeInstance;
        /// <summary>
        /// The static constructor runs on first access to HesabTreeInstance, and the runtime runs a
        /// type initializer once, so every caller gets the same object.
        /// </summary>
        class NestedHesabTree
        {
            internal static readonly ClsHesabTree HesabTreeInstance;
            static NestedHesabTree()
            {
                HesabTreeInstance = new ClsHesabTree();
            }
        }
        /// <summary>
        /// Handles an incoming batch of account-tree records. The order of work is: validate the
        /// department, save, acknowledge, forward to the accounting connection, then broadcast to
        /// sync targets. Sends are started and not awaited, so their failures are not seen here.
        /// </summary>
        internal async Task HesabTreeInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebHesabTree> e)
        {
            PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor("HesabTreeInstance_OnSaveRequest");
            try
            {
                var totalRet = new ReturnedSaveFuncInfo();
                // The value is updated as the method progresses so the error log shows how far it
                // got. For example, Line:16 means the failure came while forwarding to the
                // accounting connection.
                var line = 0;
                try
                {
                    line = 100;
                    var connectionUniqueId = e.ConnectionUniqueId;
                    var connection = e.Connection;
                    var dep = await Initializer.Dal.Department.LoadDataAsync(e.Connection.DepId);
                    line = 101;
                    if (dep == null)
                        throw new NullReferenceException("dep is null|!");

                    // Departments with SyncsKolMoeinTafsil set must not send a tree. The exception
                    // is caught below and logged, and nothing is saved.
                    if (dep.SyncsKolMoeinTafsil)
                        throw new Exception($"Department({e.Connection.DepId}) نباید ساختار درختی حسابها را ارسال کند.");
                    line = 102;
                    // This is called before the ERP and data checks, so the packet is marked as
                    // processed even when it is then ignored.
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.TreeHesab, 1, true);
                    line = 1;
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    if (e.Connection.Source == ENSource.ERP)
                        return;
                    line = 2;
                    if (e == null || e?.Connection == null || e.ConnectionData == null || e.ConnectionData?.Count <= 0)
                        return;
                    line = 3;
                    var ret = new List<SaveResponse>();
                    line = 4;
                    var con = ConnectionManager.GetConnection(connectionUniqueId);
                    line = 5;
                    if (con == null || e.Connection == null || e.Connection.DepId <= 0)
                        return;
                    line = 6;
                    var ret2 = totalRet;
                    // The save goes through the connection looked up by id, using its token,
                    // HashId and Source. Its result feeds HasError, which decides the
                    // acknowledgement below.
                    ret2.AddReturnedValue(await Initializer.Dal.HesabTree.SaveAsync(e.Connection.DepId, e.ConnectionData, con.cancellationToken, con.HashId, con.Source), ReturnedState.Normal);
                    line = 7;
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    line = 8;
                    // PacketManager gets the part number, the total parts, the reference id and
                    // whether the save succeeded. A SaveResponse for this PartitionId is sent only
                    // when it returns true.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, !totalRet.HasError))
                    {
                        line = 9;
                        ret.Add(new SaveResponse() { SaveResultStatus = true, PartitionId = e.PartitionId });
                        line = 10;
                        connection.cancellationToken.ThrowIfCancellationRequested();
                        line = 11;
                        var connectionSource = ConnectionManager.GetConnection(connectionUniqueId);
                        if (connectionSource != null)
                            _ = connectionSource.SendPacketAsync(WebHesabTree.GenerateSaveResponse(ret, e.PacketReferenceId), Priority.Low);
                        line = 12;
                    }
                    line = 13;
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    line = 14;
                    // Packets from AccServer are not echoed back to the accounting side. All other
                    // sources forward the same records there.
                    if (e.Connection.Source != ENSource.AccServer && e.ConnectionData?.Count > 0)
                    {
                        line = 15;
                        connection.cancellationToken.ThrowIfCancellationRequested();
                        line = 16;
                        var connectionDest = ConnectionManager.GetAccountingConnection(e.Connection.DepId);
                        if (connectionDest != null)
                            _ =  connectionDest.SendPacketAsync(WebHesabTree.GenerateSaveRequest(e.ConnectionData, (short)0), Priority.AfterNormal);
                        line = 17;
                    }
                    line = 18;
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    line = 19;
                    if (e.ConnectionData?.Count > 0)
                    {
                        line = 20;
                        connection.cancellationToken.ThrowIfCancellationRequested();
                        connection.cancellationToken.ThrowIfCancellationRequested();

                        var allConnections = ConnectionManager.GetConnectionsData(e.Connection.DepId)?.ToList();
                        line = 25;
                        // Targets are the department's live connections whose SyncInfo has
                        // HesabTree selected. Connections with null SyncInfo are excluded.
                        var syncTargetConnections = allConnections?.Where(x => (!x.IsDisposed && x.SyncInfo?.IsSelected(EntityPart.HesabTree) == true))?.ToList();
                        line = 300;
                        connection.cancellationToken.ThrowIfCancellationRequested();
                        line = 301;
                        if (syncTargetConnections != null)
                        {
                            foreach (var item in syncTargetConnections)
                            {
                                if (item != null && !item.IsDisposed)
                                {
                                    line = 35;
                                    connection.cancellationToken.ThrowIfCancellationRequested();
                                    // Each target gets its own filtered copy. A null or empty
                                    // result, which includes every non-accounting-family target,
                                    // means nothing is sent to it.
                                    var appliedResult = await ApplyAccessAsync(e.ConnectionData, item);
                                    line = 40;
                                    if (appliedResult != null && appliedResult.Any())
                                    {
                                        var connectionTarget = item;
                                        if (connectionTarget != null)
                                            _ =  connectionTarget.SendPacketAsync(WebHesabTree.GenerateReadResponse(appliedResult, false), Priority.AfterNormal);
                                    }
                                }
                            }
                        }
                        line = 45;
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception exp)
                {
                    // Cancellation is swallowed silently above. Any other error is logged with the
                    // progress marker and the record count, and the count is -1 when the data is
                    // null.
                    WebErrorLog.ErrorLogInstance.StartLog(exp, $"Line:{line}//Count:{e?.ConnectionData?.Count ?? -1}");
                }
            }
            finally
            {
                if (monitor != null) monitor.Dispose();
            }
        }

        /// <summary>
        /// Runs a full outbound account-tree sync for one connection and returns a result whose
        /// errors are collected rather than thrown. The finally block always sends a sync-done
        /// response and appends a success flag to sb.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, StringBuilder sb, short maxParalel = 10)
        {
            var ret = new ReturnedSaveFuncInfo();

            // This return is outside the try block, so for ERP sources neither the sync-done
            // response nor the sb line is produced.
            if (connection.Source == ENSource.ERP)
                return ret;

            int line = 5000;
            try
            {
                if (connection?.IsDisposed ?? true)
                    return ret.AddError("connection is disposed!", "", "Sync2Client");
                line = 5001;
                var dep = await connection.GetDepartmentAsync();

                if (dep == null)
                    throw new NullReferenceException($"Department of connection is null!! depid:{connection?.DepId ?? -1}");

                line = 5002;
                // Departments with SyncsKolMoeinTafsil set return an informational result. The
                // finally block still sends the sync-done response.
                if (dep?.SyncsKolMoeinTafsil ?? true)
                {
                    line = 1002;
                    ret.AddInformation("این دپارتمان درخت حساب را سینک نمیکند", "", "Sync2Client");
                    line = 1003;
                    return ret;
                }

                line = 1004;
                if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                line = 1005;
                if (connection?.Source == ENSource.ERP)
                    return ret;
                line = 1006;
                var info = await connection.GetSyncInfoAsync();
                if (info == null)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "connection?.SyncInfo == null");
                    return ret;
                }
                line = 2;
                // Reset path: the client is sent the complete set of Guid/Id pairs it should hold.
                // A 1900 start date selects every record of the department.
                if (info.HesabTreeReset)
                {
                    line = 5;
                    var values = Initializer.Dal.HesabTree.GetAll(connection.DepId, new DateTime(1900, 1, 1), connection.cancellationToken, false);
                    line = 7;
                    if (values?.Count() > 0)
                    {
                        // Accounting-source connections receive only Bank records, with
                        // GardeshTafsili cleared on the loaded objects before their ids are
                        // listed.
                        if (connection.Source == ENSource.Accounting)
                        {
                            if (values?.Count() > 0)
                            {
                                values = values.Where(p => p.HType == HesabType.Bank)?.ToList();
                            }
                            if (values?.Count() > 0)
                            {
                                foreach (var x in values)
                                {
                                    x.GardeshTafsili = null;
                                }
                            }
                        }
                        else
                        {
                            // Other sources get the per-user filter. A null result leads to an
                            // empty reset list.
                            values = await ApplyAccessAsync(values, connection);
                        }
                    }
                    line = 9;
                    List<SyncResetItem> items = new List<SyncResetItem>();
                    line = 10;
                    if (values?.Count() > 0)
                    {
                        foreach (var x in values)
                        {
                            if (x != null)
                                items.Add(new SyncResetItem { Guid = x.Guid, Id = x.Id });
                        }
                    }
                    line = 15;
                    // The waiter is built before the reset packet is sent and is tied to partition
                    // 0 and the connection's token. SetSyncDoneAsync is recorded only if the wait
                    // returns true.
                    var waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.HesabTree, 300000, cancellationToken: connection.cancellationToken);
                    line = 16;
                    _ =  connection.SendPacketAsync(PacketParser.Entities.Sync.GenerateSyncReset(EntityPart.HesabTree, items), Priority.Low);
                    line = 17;
                    if (await waiter.WaitForSyncDonePacket())
                        _ = await Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.HesabTree, connection.cancellationToken);

                    line = 20;
                }
                line = 21;
                var totalPartitions = new List<short>();
                // Partitions are processed in rounds. After each round the list is fetched again,
                // and partitions already handled in this call are dropped.
                var partitions = Initializer.Dal.HesabTree.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                if (partitions != null && partitions.Any())
                    totalPartitions.AddRange(partitions);
                while (partitions != null && partitions.Any())
                {
                    if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                        return ret;
                    }
                    var loopRet = await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel);
                    if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                        return ret;
                    }

                    line = 22;
                    if (connection == null || connection.IsDisposed)
                        return ret;
                    partitions = Initializer.Dal.HesabTree.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                    line = 23;
                    // Example: the first round gets [1,2,3], and the re-query gives [3,4], so only
                    // 4 runs next. A later query of [4] leaves nothing new and ends the loop. A
                    // failed partition is therefore not retried within the same call.
                    partitions = partitions?.Where(x => !totalPartitions.Contains(x))?.ToList();
                    if (partitions != null && partitions.Any())
                        totalPartitions.AddRange(partitions);
                    line = 24;
                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, $"Line:{line}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                try
                {
                    // Any exception from starting the send is ignored so that the sb line below is
                    // still written.
                    _ =  ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }
                catch
                {
                }
                sb.AppendLine($"HesabtreeeeeeeeeeeeSyncResult:{!ret.HasError}");
            }
            return ret;
        }

        /// <summary>
        /// Runs syncPartitionAsync for each partition with at most maxParalel in flight. It returns
        /// true once all have finished, without inspecting their individual results. Cancellation
        /// propagates to the caller, and other exceptions are logged and give false.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(IEnumerable<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            try
            {
                if (partitions == null || partitions?.Count() <= 0)
                    return true;

                List<Task> tasks = new List<Task>();
                foreach (var partition in partitions)
                {
                    tasks.Add(syncPartitionAsync(partition, connection));
                    // After adding a task, the loop waits for one task to finish once the count
                    // reaches the limit. With maxParalel 10, the tenth add waits, one finishes,
                    // and the count drops to 9 before the next add. With maxParalel 0 or less,
                    // every add waits, so partitions run one at a time.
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
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return false;
            }
        }

        /// <summary>
        /// Sends one partition's records to the client, waits for its sync-done packet, then
        /// records the partition as synced with the time taken before the read.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> syncPartitionAsync(short partition, ClsConnectionData connection)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                if (connection.Source == ENSource.ERP)
                    return ret;

                line = 25;
                // This time is captured before GetAll, so the synced stamp passed to
                // SaveSyncedAsync is never later than the data that was read.
                DateTime syncing = DateTime.Now;
                line = 26;
                connection.cancellationToken.ThrowIfCancellationRequested();
                var lst = Initializer.Dal.HesabTree.GetAll(connection.DepId, connection.HashId, partition, connection.cancellationToken, false);
                SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, partition, EntityPart.HesabTree, 300000, connection.cancellationToken);
                line = 30;
                // An empty partition is recorded as synced without sending anything or waiting.
                if (lst == null || lst?.Count() <= 0)
                {
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.HesabTree, syncing, connection), ReturnedState.Normal);
                    return ret;
                }
                connection.cancellationToken.ThrowIfCancellationRequested();
                // After filtering, an empty or null result is also recorded as synced unsent.
                // Non-accounting-family connections always end up on this path.
                lst = await ApplyAccessAsync(lst, connection);
                line = 35;
                if (lst == null || lst?.Count() <= 0)
                {
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.HesabTree, syncing, connection), ReturnedState.Normal);
                    return ret;
                }
                line = 40;
                _ = connection.SendPacketAsync(WebHesabTree.GenerateReadResponse(lst, true, partition), Priority.Normal);
                // On timeout the partition is not recorded as synced and an error is returned
                // instead.
                if (!await waiter.WaitForSyncDonePacket())
                {
                    ret.AddReturnedValue(ReturnedState.Error, "waiter time out");
                    return ret;
                }
                connection.cancellationToken.ThrowIfCancellationRequested();
                line = 45;
                ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.HesabTree, syncing, connection), ReturnedState.Normal);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, $"Line:{line}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                try
                {
                    // Runs for every partition outcome, including errors, so the client gets a
                    // sync-done response per partition as well as the one sent by Sync2Client.
                    _ = ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }
                catch
                {
                }
            }
            return ret;
        }

    }
}
