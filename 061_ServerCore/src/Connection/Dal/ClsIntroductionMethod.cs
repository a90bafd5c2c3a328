/*
 * Handles introduction-method records for client connections. It filters lists by what a
 * connection may see, saves items that clients send and passes them on to related connections,
 * pushes stored data to clients during sync, and resends items not yet delivered. One shared
 * instance is created lazily through a nested holder class. The save handler records results
 * through InstanceOnSyncManagement.PacketManager and replies only when that returns true.
 * Sync2Client either sends a reset list of Guids or runs partition passes through
 * SyncPartitionsAsync. Each partition is sent by SyncPartitionAsync, which waits for the client's
 * sync-done acknowledgement before it records the partition as synced.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Assistance;
using PacketParser.LogPacket;
using Server.Core.Assistance;
using PacketParser.TransferLayer;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// The private constructor means the only instance is the one built by NestedIntroductionMethod
    /// and returned by IntroductionMethodInstance; apart from that, the only state is the static
    /// dictionary.
    /// </summary>
    public class ClsIntroductionMethod : IEntity<WebIntroductionMethod>
    {
        /// <summary>
        /// Keyed by DepId. SendNotDeliverd sets a department's entry to false when it finds nothing
        /// undelivered. It removes the entry first because TryAdd alone leaves an existing value in
        /// place.
        /// </summary>
        static ConcurrentDictionary<short, bool> _dicIsNewDescExistsFromClient = new ConcurrentDictionary<short, bool>();
        ClsIntroductionMethod()
        { }

        /// <summary>
        /// The static readonly field is set when this nested type is first touched. Because the
        /// explicit static constructor removes beforefieldinit, that happens on the first read of
        /// IntroductionMethodInstance, and CLR type initialization runs it only once, even across
        /// threads.
        /// </summary>
        class NestedIntroductionMethod
        {
            //Explicit static constructor to tell C# compiler  
            // not to mark type as beforefieldinit  
            static NestedIntroductionMethod()
            { }
            internal static readonly ClsIntroductionMethod IntroductionMethodInstance = new ClsIntroductionMethod();
        }
        /// <summary>
        /// Runs synchronously and returns a completed task. Non-accounting connections get null,
        /// which callers treat as nothing to send through their ?.Any() checks. Sma connections get
        /// the whole list, and other sources get only items whose ServerStatus is Result or
        /// InProgress. A null lst gives a null result.
        /// </summary>
        public Task<List<WebIntroductionMethod>> ApplyAccessAsync(IEnumerable<WebIntroductionMethod> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return Task.FromResult<List<WebIntroductionMethod>>(null);

            if (connection.Source != ENSource.Sma)
            {
                var cnt = lst?.Count();
                // Example: three items with statuses Result, InProgress and any other value leave
                // two items for a non-Sma connection and all three for an Sma one.
                lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.Result || p.ServerStatus == ServerStatusForClient.InProgress);
            }
            // ToList runs the deferred Where now, so the returned list no longer depends on the
            // caller's enumerable.
            return Task.FromResult(lst?.ToList());
        }
        /// <summary>
        /// Handles a save request: it persists the items, answers the sender with save responses,
        /// then forwards the data. A non-Sma sender's data goes to the department's accounting
        /// connection. An Sma sender's data goes to eligible client connections.
        /// </summary>
        internal async Task DescInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebIntroductionMethod> e)
        {
            // Null or empty data ends the handler with no response at all.
            if (e?.ConnectionData == null || e?.ConnectionData.Count <= 0)
                return;
            // Starts as an empty list so the general catch can append a failure entry even if Save
            // never ran.
            IEnumerable<SaveResponse> ret = new List<SaveResponse>();

            using (var monitor = new JaegerMonitor(60000))
            {
                try
                {
                    // Runs before every check below, so the packet is marked for KTSAP and this
                    // partition even when the handler later exits early or fails.
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.KTSAP, (short)e.PartitionId);
                    if (!e.ConnectionData?.Any() ?? false)
                        throw new Exception("Connection contains no element");
                    // This lookup supplies DepId, HashId, Source and the token passed to Save,
                    // while the cancellation checks below use e.Connection.
                    var conn = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                    e?.Connection?.cancellationToken.ThrowIfCancellationRequested();
                    // A missing or non-positive DepId is raised as OperationCanceledException. The
                    // first catch swallows it, so the sender gets no response.
                    if ((e?.Connection?.DepId ?? 0) <= 0)
                        throw new OperationCanceledException();
                    // Every early return on cancellation leaves without sending any response or
                    // calling PacketManager.
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return;

                    ret = await Assistance.Initializer.Dal.IntroductionMethod.Save(conn.DepId, conn.HashId, e.ConnectionData, conn.Source, conn.cancellationToken);
                    // A null result becomes an exception so that the general catch sends a failure
                    // response instead of a silent exit.
                    if (ret == null)
                        throw new NullReferenceException("ret");

                    // Each response takes the partition of the incoming request before the
                    // responses are packed.
                    foreach (var item in ret)
                    {
                        if (e.Connection.cancellationToken.IsCancellationRequested)
                            return;

                        item.PartitionId = e.PartitionId;//باید به پارتیشنی که از مراجع آمده تغییر کند
                    }
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return;
                    // The part number, part count and reference id go to PacketManager with
                    // success true. The save response is sent only when it returns true; the catch
                    // makes the same call with false.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                    {
                        if (e.Connection.cancellationToken.IsCancellationRequested)
                            return;
                        // The connection is looked up again right before sending, and the send is
                        // skipped if the lookup returns null.
                        var con = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                        if (con != null)
                            await con.SendPacketAsync(WebIntroductionMethod.GenerateSaveResponse(ret), Priority.High, 0, e.Connection.cancellationToken);
                    }
                    // For non-Sma senders, the original items go as a save request to the
                    // department's accounting connection. The send runs in a fire-and-forget task,
                    // so the handler does not wait for it and does not see its exceptions.
                    if (e.Connection.Source != ENSource.Sma)
                    {
                        if (e.Connection.cancellationToken.IsCancellationRequested)
                            return;
                        var cn = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                        if (cn?.IsDisposed == false)
                        {
                            _ = Task.Run(async () =>
                            {
                                await cn.SendPacketAsync(WebIntroductionMethod.GenerateSaveRequest(e.ConnectionData, 0), Priority.High, 0, e.Connection.cancellationToken);
                            });
                        }
                    }
                    // For Sma senders, the items are pushed as a low-priority read response to the
                    // department's other accounting-family, non-Sma connections. Each target's
                    // list is first narrowed by ApplyAccessAsync.
                    if (e.Connection.Source == ENSource.Sma)
                    {
                        // The Where is deferred, so the sequence is evaluated once by Any and
                        // again by the foreach, and the filter runs against the connection state
                        // at each evaluation.
                        IEnumerable<ClsConnectionData> sendCn = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?.Where(p => p != null && !p.IsDisposed && p.IsAccountingFamily && p.Source != ENSource.Sma && p.ClientVersion > 12);

                        if (sendCn == null || !sendCn.Any())
                            return;

                        foreach (var item in sendCn)
                        {
                            if (item?.IsDisposed == true || item.ClientVersion < 13)
                                continue;
                            var SendLst = await IntroductionMethodInstance.ApplyAccessAsync(e.ConnectionData, item);
                            // Connections whose filtered list is null or empty are skipped, so no
                            // empty read response is sent.
                            if (SendLst?.Any() ?? false)
                                _ = Task.Run(async () =>
                                {
                                    await item.SendPacketAsync(WebIntroductionMethod.GenerateReadResponse(SendLst, 0), Priority.Low, 0, item.cancellationToken);
                                });
                        }
                    }
                }
                catch (OperationCanceledException)
                { }
                catch (Exception ex)
                {
                    // Appends a failed SaveResponse to whatever ret holds, either the empty list
                    // or the save results. It then reports failure to PacketManager and replies
                    // with CancellationToken.None, so the reply is not stopped by the connection's
                    // token; the exception is logged last.
                    ret = ret.Append(new SaveResponse() { SaveResultStatus = false });
                    InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);
                    var con = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                    if (con != null)
                        await con.SendPacketAsync(WebIntroductionMethod.GenerateSaveResponse(ret), Priority.High, 0, CancellationToken.None);

                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }
        /// <summary>
        /// Brings a client up to date with stored introduction methods. Clients at version 12 or
        /// below, disposed connections and Sma sources return at once. A reset request sends the
        /// list of Guids the client may hold. Otherwise the partitions are synced in repeated
        /// passes until no new partition appears.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, short maxParalel = 10)
        {
            using (var monitor = new JaegerMonitor(60000))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (connection.ClientVersion <= 12)
                        return ret;
                    if (connection?.IsDisposed ?? true)
                        return ret.AddError("connection is disposed");
                    if (connection.Source == ENSource.Sma)
                        return ret;

                    var syncInfo = await connection.GetSyncInfoAsync();
                    if (connection == null || connection.IsDisposed)
                        return ret.AddErrorTokenIsCancelled();

                    if (syncInfo == null)
                        throw new NullReferenceException("syncInfo");

                    // Reset path: every item the connection may see is listed by Guid only, and
                    // the list is sent as a sync reset. The server then waits up to 300000 ms for
                    // the client's sync-done packet, and only a true result marks the reset done
                    // through SetSyncDoneAsync.
                    if (syncInfo.IntroductionMethodReset == true)
                    {
                        List<SyncResetItem> resetItems = new List<SyncResetItem>();

                        var IntroductionMethodDescriptions = await Assistance.Initializer.Dal.IntroductionMethod.GetAllAsync(connection, -1);

                        var pagepagedIntroductionMethod = await ApplyAccessAsync(IntroductionMethodDescriptions, connection);

                        // With nothing to list, a reset carrying an empty item list is still sent.
                        if (pagepagedIntroductionMethod?.Any() ?? false)
                        {
                            foreach (var item in pagepagedIntroductionMethod)
                            {
                                resetItems.Add(new SyncResetItem { Guid = item.Guid });
                            }
                        }

                        // The waiter is created before the send is queued, so an acknowledgement
                        // that arrives quickly is already being watched for.
                        using (SyncDoneWaiter waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId
                            , 0, (EntityPart)PacketType.KTSAP, 300000, connection.cancellationToken))
                        {
                            _ = Task.Run
                                (
                                    async () => await connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.IntroductionMethod, resetItems), Priority.High)
                                );

                            if (await waiter.WaitForSyncDonePacket() == true)
                            {
                                await Assistance.Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.IntroductionMethod, connection.cancellationToken);
                            }
                        }
                    }
                    else
                    {
                        // Holds every partition handled in this run; the filter below compares
                        // fresh reads against it.
                        var totalPartitions = new List<short>();

                        var partitions = await Assistance.Initializer.Dal.IntroductionMethod.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                        if (partitions != null && partitions.Any())//اگر پارتیشن خالی داشت باید سینک آغاز شود
                            totalPartitions.AddRange(partitions);

                        while (true)
                        {

                            // Checked at the start of each pass, so a dropped connection ends the
                            // loop with an error result rather than another read.
                            if (connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                            {
                                ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                                return ret;
                            }

                            var retSync = ret;
                            // Each pass syncs only the partitions found since the previous read;
                            // the first pass takes every partition returned at the start, and the
                            // loop ends once a fresh read adds nothing outside the partitions seen so far.
                            var task = await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel);
                            // Each pass's result is merged into ret, so errors from earlier passes
                            // stay in the returned value.
                            retSync.AddReturnedValue(task);

                            partitions = await Assistance.Initializer.Dal.IntroductionMethod.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);

                            // Partitions already seen in this run are filtered out, and new ones
                            // join that set, so a partition that appears later is synced in one
                            // pass only.
                            partitions = partitions?.Where(x => !totalPartitions.Contains(x)).ToList();

                            // Example: the first read gives {1,2}, and both are synced. The next
                            // read gives {1,2,3}, which filters to {3}; it joins the total and is
                            // synced. A read of {1,2,3} after that filters to empty and ends the
                            // loop.
                            if (partitions == null || partitions?.Any() == false)
                                break;

                            totalPartitions.AddRange(partitions);

                        }
                    }
                }
                catch (OperationCanceledException e)
                {
                    ret.AddReturnedValue(e);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);

                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // Runs on every exit from the try, early returns included, and queues the
                    // sync-done response in the background. It falls back to
                    // CancellationToken.None when connection is null.
                    _ = Task.Run(()=> ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? CancellationToken.None, connection));
                }
                return ret;
            }//end of monitor
        }

        /// <summary>
        /// Runs SyncPartitionAsync over the partitions with at most maxParalel running at once.
        /// When the limit is reached, it waits for any task, removes it, records its result, and
        /// only then starts the next one. Example: with 25 partitions and a limit of 10, the tenth
        /// start waits for one task to finish, and the last 10 are gathered by WhenAll. Because the
        /// check is &gt;=, a limit of 1 or less runs partitions one at a time. A null or empty
        /// input returns an empty result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionsAsync(IEnumerable<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var cancellationTokenSource = new CancellationTokenSource();
                if (!(partitions?.Any() ?? false))
                    return ret;

                List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                foreach (var partition in partitions)
                {
                    tasks.Add(SyncPartitionAsync(partition, connection));

                    if (tasks.Count >= maxParalel)
                    {
                        var t = await Task.WhenAny(tasks);
                        tasks.Remove(t);
                        ret.AddReturnedValue(await t);
                    }
                }

                ret.AddReturnedValue(await Task.WhenAll(tasks));
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }

            return ret;
        }
        /// <summary>
        /// Sends one partition's visible items as a read response and waits up to 20000 ms for the
        /// client's sync-done packet. Only after that acknowledgement is the partition recorded as
        /// synced. A timeout returns a fresh error result marked TimeOut and records nothing. A
        /// partition with no visible items returns success without sending or recording.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            using (var monitor = new JaegerMonitor(60000))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    // Taken before the data is read and passed to SaveSyncedAsync, so the recorded
                    // sync time is no later than the data sent.
                    DateTime syncing = DateTime.Now;
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    var descs = await Assistance.Initializer.Dal.IntroductionMethod.GetAllAsync(connection, partition);
                    if (descs == null || descs?.Count() <= 0)
                        return ret;

                    descs = await ApplyAccessAsync(descs, connection);
                    if (descs?.Any() ?? false)
                    {
                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        using (SyncDoneWaiter waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId
                            , partition, (EntityPart)PacketType.KTSAP, 20000, connection.cancellationToken))
                        {
                            // The send is queued after the waiter exists and is not awaited; the
                            // waiter's result decides the outcome.
                            _ = Task.Run
                                (
                                    async () => await connection.SendPacketAsync(WebIntroductionMethod.GenerateReadResponse(descs, partition, true), Priority.Low)
                                );

                            if (await waiter.WaitForSyncDonePacket() != true)
                            {
                                return new ReturnedSaveFuncInfo(ReturnedState.Error, "TimeOut");
                            }
                            else
                            {
                                ret.throwExceptionIfError();
                                await Assistance.Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.IntroductionMethod, syncing, connection);
                            }
                        }
                    }
                }
                catch (OperationCanceledException e)
                {
                    ret.AddReturnedValue(e);
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    ret.AddReturnedValue(e);
                }
                return ret;
            }//end of monitor
        }
        /// <summary>
        /// Resends the department's not-yet-sent items to this connection. It loads them one Guid
        /// at a time and sends each as a single-item save request, awaiting each send in order.
        /// Sends use CancellationToken.None, so a started send is not cut off; cancellation is
        /// checked only between items. Guids whose load returns null are skipped.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliverd(ClsConnectionData connection, string ConnectionUniqueId)
        {
            using (var monitor = new JaegerMonitor(60000))
            {
                ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

                try
                {
                    List<Guid> listofguid = await Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.IntroductionMethod, connection.cancellationToken);
                    if (connection.cancellationToken.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();

                    // With nothing pending, the department's entry in
                    // _dicIsNewDescExistsFromClient is reset to false before returning.
                    if (listofguid == null || listofguid?.Count <= 0)
                    {
                        _dicIsNewDescExistsFromClient.TryRemove(connection.DepId, out bool value);
                        _dicIsNewDescExistsFromClient.TryAdd(connection.DepId, false);
                        return res;
                    }

                    foreach (var item in listofguid)
                    {
                        if (connection.cancellationToken.IsCancellationRequested)
                            return res.AddErrorTokenIsCancelled();

                        var pagedIntroductionMethod = await Assistance.Initializer.Dal.IntroductionMethod.LoadDataAsync(item);
                        if (pagedIntroductionMethod != null)
                        {
                            await connection.SendPacketAsync(WebIntroductionMethod.GenerateSaveRequest(new List<WebIntroductionMethod> { pagedIntroductionMethod }, 0), Priority.Middle, 0, CancellationToken.None);
                        }
                    }
                    return res;
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddErrorTokenIsCancelled();
                }
                return res;
            }
        }

        /// <summary>
        /// The first read triggers creation of the single instance inside NestedIntroductionMethod.
        /// </summary>
        public static ClsIntroductionMethod IntroductionMethodInstance
        {
            get
            {
                return NestedIntroductionMethod.IntroductionMethodInstance;
            }
        }
    }
}
