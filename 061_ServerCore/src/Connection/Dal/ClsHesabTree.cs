/*
 * Sends the account-tree records (WebHesabTree) between the server and its connected clients, and
 * trims each list to what the receiving connection may see. A single shared instance is reached
 * through HesabTreeInstance. ApplyAccessAsync is the common filter.
 * HesabTreeInstance_OnSaveRequest stores records a client uploads, acknowledges them, forwards
 * them to the department's accounting connection and pushes a filtered copy to the department's
 * other connections. Sync2Client first runs an optional reset round that waits for the client's
 * done packet. It then sends the tree partition by partition through SyncPartitionsAsync and
 * syncPartitionAsync, re-querying until no new partitions appear.
 */
using Server.Core.Assistance;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    ///     (فقط به اکانتینگ ارسال می شود)
    /// </summary>
    public class ClsHesabTree : IEntity<WebHesabTree>
    {
        /// <summary>
        /// Builds the list one connection may receive by applying each access rule in turn to the
        /// result of the last. A null return means there is nothing to send, and callers check for
        /// that. Any exception is logged and also gives null.
        /// </summary>
        public async Task<List<WebHesabTree>> ApplyAccessAsync(IEnumerable<WebHesabTree> lst, IClsConnectionData connection)
        {
            using var monitor = new JaegerMonitor(nameof(ApplyAccessAsync));
            try
            {
                // Connections outside the accounting family get null at once, so they never
                // receive account records.
                if (connection.IsAccountingFamily == false) return default; //برای محاسباتی نباید حسابها رد و بدل شوند
                if (connection.Source != ENSource.CAST)
                    lst?.Count();
                // For every source except CAST, only records whose ServerStatus is AddedFromClient
                // or AddedFromServerAdmin go on to the later filters.
                if (connection.Source != ENSource.CAST)
                    lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.AddedFromClient ||
                                          p.ServerStatus == ServerStatusForClient.AddedFromServerAdmin); //متاسفانه در کامپوننت گزارش ها پس از درج در کلاینت سرور اس تتاس اضافه شدن دار باید ارسال شود. 
                // A null input, or a list left empty by the status filter, gives null rather than
                // an empty list.
                if (lst == null || lst?.Count() <= 0) return default;
                var userAccInfo = await connection.GetUserAccInfoAsync();
                // With no user access info, the list is returned after only the status filter,
                // with none of the per-user rules applied.
                if (userAccInfo == null) return lst?.ToList();
                // Non-bank records always pass. A Bank record passes only if its Guid equals one
                // of BankGuid1 to BankGuid4. For example, a bank whose Guid matches BankGuid2 is
                // kept, and a bank matching none of the four is dropped.
                if (userAccInfo?.AllBanksAccess == false)
                    lst = lst?.Where(e => e != null && e.HType != HesabType.Bank ||
                                          e.HType == HesabType.Bank &&
                                          (e.Guid == userAccInfo.BankGuid1 ||
                                           e.Guid == userAccInfo.BankGuid2 ||
                                           e.Guid == userAccInfo.BankGuid3 ||
                                           e.Guid == userAccInfo.BankGuid4)
                    ).ToList();
                if (lst == null) return default;
                // Same pattern for Sandogh records: the rest pass, and a Sandogh record stays only
                // if its Guid equals the single SandoghGuid.
                if (userAccInfo?.AllSandoghsAccess == false)
                    lst = lst?.Where(e => e != null && e.HType != HesabType.Sandogh ||
                                          e.HType == HesabType.Sandogh &&
                                          e.Guid == userAccInfo.SandoghGuid
                    ).ToList();
                // When this customer-access flag is false, every record marked Special is removed.
                if (userAccInfo?.UserAccess?.Customers?.Customer_DastrasiBeAshkhaseKhas == false)
                    lst = lst?.Where(p => p.Special == false).ToList(); //بی نام را ارسال نمیکند
                // A non-empty TafsilGroupList acts as an allow-list: a record stays only if its
                // TafsilLevel equals some entry. An empty or null list leaves the records as they
                // are.
                if (userAccInfo?.UserAccess?.TafsilGroupList?.Count > 0)
                    lst = lst?.Where(e => userAccInfo.UserAccess.TafsilGroupList.Any(e2 =>
                                              e2.Equals(e?.TafsilLevel))).ToList(); //فقط سطوح تفصیلی ایی که دسترسی داده است
                return lst?.ToList();
            }
            catch (Exception ex)
            {
                // The error is logged and null is returned, so a failure looks to callers like
                // "nothing to send".
                WebErrorLog.Instance.StartLog(ex);
                return default;
            }
        }

        /// <summary>
        /// Shared instance used by every caller. It is created once, inside the nested holder
        /// class, the first time this property is read.
        /// </summary>
        public static ClsHesabTree HesabTreeInstance => NestedHesabTree.HesabTreeInstance;
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();

        /// <summary>
        /// Private so that HesabTreeInstance is the only instance.
        /// </summary>
        private ClsHesabTree()
        {
        }

        private class NestedHesabTree
        {
            /// <summary>
            /// An explicit static constructor, even an empty one, makes the runtime run the field
            /// initializer below only when the holder class is first used. That gives lazy,
            /// thread-safe creation of the instance.
            /// </summary>
            static NestedHesabTree()
            {
            }

            internal static readonly ClsHesabTree HesabTreeInstance = new ClsHesabTree();
        }

        /// <summary>
        /// Handles an account-tree save packet from a client. The steps run in a fixed order: check
        /// the department, store the records, maybe acknowledge, forward them to the accounting
        /// connection, then push them to the other connections. Cancellation is checked between the
        /// steps and ends the handler quietly.
        /// </summary>
        internal async Task HesabTreeInstance_OnSaveRequest(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebHesabTree> e)
        {
            using var monitor = new JaegerMonitor(nameof(HesabTreeInstance_OnSaveRequest));

            var ret = new ReturnedSaveFuncInfo();
            // Progress marker, set before each step and written to the error log, so a failure can
            // be traced to the step that was running.
            int line = 0;
            try
            {
                line = 100;
                var dep = await Assistance.Initializer.Dal.Department.LoadDataAsync(e.Connection.DepId);
                line = 101;
                if (dep == null) throw new NullReferenceException("dep is null|!");
                // A department with SyncsKolMoeinTafsil set may not upload the tree. Throwing here
                // means the failure is logged and nothing is saved or forwarded.
                if (dep.SyncsKolMoeinTafsil)
                    throw new Exception(
                        $"Department({e.Connection.DepId}) نباید ساختار درختی حسابها را ارسال کند.");
                line = 102;
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Sync, (short)Sync.PartTypeNum.BeginOfPart);
                line = 1;
                if (e.Connection.cancellationToken.IsCancellationRequested) return;
                if (e.Connection.Source == ENSource.CAST) return;
                line = 2;
                if (e == null || e.Connection == null || e.ConnectionData == null ||
                    e.ConnectionData?.Count <= 0) return;
                line = 3;
                var saveResponses = new List<SaveResponse>();
                line = 4;
                var clientConnection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                line = 5;
                // No live connection for this unique id, or a department id of zero or less, ends
                // the handler before anything is stored.
                if (clientConnection == null || e.Connection == null ||
                    e.Connection.DepId <= 0)
                {
                    return;
                }
                line = 6;
                // Stores the records using the cancellation token, HashId and Source of the
                // connection looked up by unique id. The result is merged into ret, whose HasError
                // then feeds the acknowledgement decision.
                var itemRetFunc = await Assistance.Initializer.Dal.HesabTree.SaveAsync(
                            e.Connection.DepId,
                            e.ConnectionData,
                            clientConnection.cancellationToken,
                            clientConnection.HashId,
                            clientConnection.Source);
                ret.AddReturnedValue(
                    itemRetFunc);
                line = 7;
                if (e.Connection.cancellationToken.IsCancellationRequested) return;
                line = 8;
                // PacketManager receives the part number, total part count, reference id and
                // whether the save succeeded. A save response with status true is sent only when
                // it returns true.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, !ret.HasError))
                {
                    line = 9;
                    saveResponses.Add(new SaveResponse
                    {
                        SaveResultStatus = true,
                        PartitionId = e.PartitionId
                    });
                    line = 10;
                    if (e.Connection.cancellationToken.IsCancellationRequested) return;
                    line = 11;
                    var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                    // The send is started but not awaited, so the handler goes on without waiting
                    // for the packet to go out.
                    connection?.SendPacketAsync(WebHesabTree.GenerateSaveResponse(saveResponses, e.PacketReferenceId),
                        Priority.Urgent);
                    line = 12;
                }

                line = 13;
                if (e.Connection.cancellationToken.IsCancellationRequested) return;
                line = 14;
                // Sources other than CAST have the uploaded records forwarded, unfiltered and with
                // partition 0, to the department's accounting connection, if it has one.
                if (e.Connection.Source != ENSource.CAST)
                    if (e.ConnectionData?.Count > 0)
                    {
                        line = 15;
                        if (e.Connection.cancellationToken.IsCancellationRequested) return;
                        line = 16;
                        var acc = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                        acc?.SendPacketAsync(
                            WebHesabTree.GenerateSaveRequest(e.ConnectionData, 0));
                        line = 17;
                    }

                line = 18;
                if (e.Connection.cancellationToken.IsCancellationRequested) return;
                line = 19;
                if (e.ConnectionData?.Count > 0)
                {
                    line = 20;
                    if (e.Connection.cancellationToken.IsCancellationRequested) return;
                    if (e.Connection.cancellationToken.IsCancellationRequested) return;
                    var cs = ConnectionManager.Instance.GetConnectionsData(
                        e.Connection.DepId)?.ToList();
                    line = 25;
                    // Recipients are the department's other connections. The sender (matched by
                    // HashId) is excluded, as is any connection whose Source is AccControl,
                    // CellTable, Copy_Paste, CAST or Daschboard.
                    cs = cs?.Where(p => p.HashId != e.Connection.HashId &&
                                        p.Source != ENSource.AccControl &&
                                        p.Source != ENSource.CellTable &&
                                        p.Source != ENSource.Copy_Paste
                                        && p.Source != ENSource.CAST
                                        //for some reason cast not get list of hesabtree(i think cast not accepted from server)
                                        && p.Source != ENSource.Daschboard //daschboard not receive any accounting table 0'0
                    ).ToList();
                    line = 300;
                    if (e.Connection.cancellationToken.IsCancellationRequested) return;
                    line = 301;
                    if (cs != null)
                        foreach (var c in cs)
                        {
                            if (c == null || c.IsDisposed) continue;
                            line = 35;
                            if (e.Connection.cancellationToken.IsCancellationRequested) return;
                            // Each recipient gets the records filtered by its own access rules. A
                            // recipient whose filtered list is null or empty is skipped.
                            var lstResult = await ApplyAccessAsync(e.ConnectionData, c);
                            line = 40;
                            if (lstResult != null && lstResult.Any())
                            {
                                var conn = c;
                                conn?.SendPacketAsync(
                                    WebHesabTree.GenerateReadResponse(lstResult, false, 0));
                            }
                        }

                    line = 45;
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // Cancellation is swallowed above. Other errors are logged with the step marker
                // and the record count, which is -1 when the count is unknown.
                WebErrorLog.Instance.StartLog(ex, $"Line:{line}//Count:{e?.ConnectionData?.Count ?? -1}");
            }
        }

        /// <summary>
        /// Brings one client's account tree up to date and returns the combined outcome. Progress
        /// is appended to sb. maxParalel caps how many partition syncs run at once.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, StringBuilder sb, short maxParalel = 10)
        {
            var ret = new ReturnedSaveFuncInfo();
            // This return comes before the try block, so CAST connections get no sync-done
            // response and no entry in sb. Returns inside the try still run the finally block.
            if (connection.Source == ENSource.CAST) return ret;
            var line = 0;
            try
            {
                line = 5000;
                if (connection?.IsDisposed ?? true) return ret.AddError("connection is disposed!");
                line = 5001;
                var dep = await connection.GetDepartmentAsync();
                if (dep == null)
                {
                    throw new NullReferenceException("Department of connection is null!! depid:" + (connection?.DepId ?? -1));
                }
                line = 5002;
                // For departments that sync this structure themselves, the result is information
                // only, not an error, and no reset or partitions are sent.
                if (dep?.SyncsKolMoeinTafsil == true)
                {
                    line = 1002;
                    ret.AddInformation("این دپارتمان درخت حساب را سینک نمیکند");
                    line = 1003;
                    return ret;
                }
                line = 1004;
                if (connection?.IsDisposed != false || connection.cancellationToken.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                line = 1005;
                if (connection?.Source == ENSource.CAST) return ret;
                line = 1006;
                var syncInformation = await connection.GetSyncInfoAsync();

                if (syncInformation == null)
                {
                    ret.AddReturnedValue(ReturnedState.Fail, "connection?.SyncInfo == null");
                    return ret;
                }

                line = 2;
                // Reset round: every record of the department is loaded, and only its Guid and Id
                // pairs are sent, so the client can rebuild its list before the partitions arrive.
                if (syncInformation.HesabTreeReset)
                {
                    line = 5;
                    var lst = await Assistance.Initializer.Dal.HesabTree.GetAllAsync(connection.DepId, new DateTime(1900, 1, 1), connection.cancellationToken, false);
                    line = 7;
                    if (lst != null && lst.Count() > 0)
                    {
                        // An AccApp client gets only Bank records, and GardeshTafsili is set to
                        // null on each of the loaded objects. Every other source goes through
                        // ApplyAccessAsync instead.
                        if (connection.Source == ENSource.AccApp)
                        {
                            if (lst != null && lst.Count() > 0)
                                lst = lst.Where(p => p.HType == HesabType.Bank).ToList();
                            if (lst != null && lst.Count() > 0)
                                foreach (var d in lst)
                                    d.GardeshTafsili = null;
                        }
                        else
                        {
                            lst = await ApplyAccessAsync(lst, connection);
                        }
                    }

                    line = 9;
                    // If filtering leaves nothing, the reset packet still goes out, with an empty
                    // item list.
                    List<SyncResetItem> ResetItems = new List<SyncResetItem>();
                    line = 10;
                    if (lst != null && lst.Count() > 0)
                    {
                        foreach (var l in lst)
                        {
                            if (l != null)
                                ResetItems.Add(new SyncResetItem()
                                {
                                    Guid = l.Guid,
                                    Id = l.Id
                                });
                        }
                    }
                    line = 15;
                    // The waiter is created before the reset packet is sent and is disposed in the
                    // finally block whatever the outcome.
                    var waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, 0, EntityPart.HesabTree, 300000, connection.cancellationToken);
                    try
                    {
                        line = 16;
                        Task.Run(() => connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.HesabTree, ResetItems), Priority.Urgent));
                        line = 17;
                        // If no done packet comes back, the method returns without marking the
                        // reset as done and without adding an error. The finally block still sends
                        // the sync-done response.
                        if (!await waiter.WaitForSyncDonePacket())
                        {
                            return ret;
                        }
                        await Assistance.Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.HesabTree, connection.cancellationToken);
                        line = 20;
                    }
                    finally
                    {
                        waiter?.Dispose();
                    }
                }

                line = 21;
                // Holds the partition numbers still to send in the current round. sentPartitions
                // starts as a copy of the first set and remembers every partition handed out so
                // far.
                var totalPartitions = new List<short>();
                var p4 = await Assistance.Initializer.Dal.HesabTree.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                if (p4 != null && p4.Any()) totalPartitions.AddRange(p4);
                var sentPartitions = new HashSet<short>(totalPartitions);
                while (true)
                {
                    if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    {
                        ret.AddReturnedValue(ReturnedState.Fail, "connection is disposed or cancellRequsted");
                        return ret;
                    }
                    // A failed round is recorded in ret, but the loop still re-queries and goes on
                    // to any new partitions.
                    if (!await SyncPartitionsAsync(totalPartitions, connection, ConnectionUniqueId, maxParalel))
                        ret.AddReturnedValue(ReturnedState.Fail, "partition sync failed");
                    if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    {
                        ret.AddReturnedValue(ReturnedState.Fail, "connection is disposed or cancellRequsted");
                        return ret;
                    }
                    line = 22;
                    if (connection == null || connection.IsDisposed)
                        return ret;
                    p4 = await Assistance.Initializer.Dal.HesabTree.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                    line = 23;

                    // Keeps only partitions reported now that were not in any earlier round, so
                    // each pass sends just the new ones. Example: first pass {1,2,3}, later query
                    // returns {1,2,3,4}, next pass sends {4}. A null result from the query ends
                    // the loop.
                    totalPartitions = p4?.Where(x => !sentPartitions.Contains(x))?.ToList();
                    if (totalPartitions != null) sentPartitions.UnionWith(totalPartitions);
                    line = 24;
                    if (totalPartitions != null && totalPartitions.Any())
                        continue;
                    break;
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, $"Line:{line}");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                // Runs for every exit inside the try block: the sync-done response is started
                // without being awaited, and whether ret has an error is written to sb.
                Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? CancellationToken.None, connection));
                sb.AppendLine($"HesabtreeeeeeeeeeeeSyncResult:{!ret.HasError}");
            }
            return ret;
        }
        /// <summary>
        /// Syncs the given partitions with at most maxParalel running at once and returns true only
        /// if all of them finish without error. For example, with maxParalel 3 and partitions 1 to
        /// 5: tasks 1, 2 and 3 start, one finishes and is removed, task 4 starts, another finishes
        /// and is removed, task 5 starts, another finishes and is removed, and the last two are
        /// awaited together. A null or empty input gives true. Cancellation or any exception gives
        /// false.
        /// </summary>
        async Task<bool> SyncPartitionsAsync(IEnumerable<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            try
            {
                if (partitions == null || partitions?.Count() <= 0) return true;
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                var allOk = true;
                foreach (var part in partitions)
                {
                    tasks.Add(syncPartitionAsync(part, connection));
                    // With maxParalel at zero or below this is always true, so each partition is
                    // awaited right after it starts and the partitions run one at a time. A null
                    // result counts as a failure.
                    if (tasks.Count >= maxParalel)
                    {
                        var n = await Task.WhenAny(tasks);
                        tasks.Remove(n);
                        if ((await n)?.HasError ?? true)
                            allOk = false;
                    }
                }
                // The result also reflects failures already seen among tasks removed early,
                // through allOk.
                var results = await Task.WhenAll(tasks);
                return allOk && results.All(r => !(r?.HasError ?? true));
            }
            catch (OperationCanceledException ex)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return false;
        }
        /// <summary>
        /// Sends one partition and records it as synced only after the client confirms it. A CAST
        /// connection, or a list that filtering leaves empty, returns without any error and without
        /// recording anything.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> syncPartitionAsync(short partition, ClsConnectionData connection)
        {
            var ret = new ReturnedSaveFuncInfo();
            var line = 0;
            try
            {
                if (connection.Source == ENSource.CAST) return ret;
                line = 25;
                // The time is taken before the records are loaded. That value, not the time of
                // completion, is what SaveSyncedAsync stores for this partition.
                var syncing = DateTime.Now;
                line = 26;
                if (connection.cancellationToken.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                var lst = await Assistance.Initializer.Dal.HesabTree.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken, false);
                using (var waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, partition, EntityPart.HesabTree, 300000, connection.cancellationToken))
                {
                    line = 30;
                    if (connection.cancellationToken.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    lst = await ApplyAccessAsync(lst, connection);
                    line = 35;
                    // When filtering leaves nothing, no packet is sent and no sync time is saved,
                    // but the finally block still sends a sync-done response.
                    if (lst != null && lst.Any())
                    {
                        line = 40;
                        Task.Run(() => connection.SendPacketAsync(WebHesabTree.GenerateReadResponse(lst, true, partition), Priority.Normal));
                        if (!await waiter.WaitForSyncDonePacket())
                        {
                            ret.AddReturnedValue(ReturnedState.Fail, "waiter time out");
                            return ret;
                        }
                        if (connection.cancellationToken.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                        line = 45;
                        ret.throwExceptionIfError();
                        ret.AddReturnedValue(await Assistance.Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.HesabTree, syncing, connection));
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
                // Runs for every partition attempt, whether it succeeded, failed or had nothing to
                // send. Each partition therefore starts its own sync-done response without
                // awaiting it.
                Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? CancellationToken.None, connection));
            }
            return ret;
        }

    }

}
