/*
 * Handles desc records (WebDesc) for server connections. It saves what a peer sends, copies those
 * saves to related connections, pushes stored descs to a client during sync, and resends records
 * not yet delivered. Save requests come in through DescInstance_OnSaveRequest, which stores them
 * through Initializer.Dal.Desc, answers the sender and then passes the data on according to the
 * sender's source. Sync2Client can reset the client's list first, then walks partitions through
 * SyncPartitionsAsync and SyncPartitionAsync, which wait for a sync-done packet before recording
 * progress. ApplyAccessAsync is the shared filter that decides, per connection, which descs may be
 * sent at all.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.TransferLayer;
using Newtonsoft.Json;
using Server.Core.Assistance;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Process-wide singleton that implements IEntity&lt;WebDesc&gt;; it keeps no per-connection
    /// fields, and its only shared state is the static per-DepId flag dictionary.
    /// </summary>
    public class ClsDesc : IEntity<WebDesc>
    {
        /// <summary>
        /// Reading this property is what first touches NestedDesc, so the single instance is built
        /// on first use rather than when ClsDesc is loaded.
        /// </summary>
        public static Dal.ClsDesc DescInstance => NestedDesc.DescInstance;
        /// <summary>
        /// The private constructor leaves DescInstance as the only way to get an instance.
        /// </summary>
        private ClsDesc() { }
        /// <summary>
        /// The explicit static constructor keeps the runtime from initializing the field early,
        /// which keeps the creation lazy and done once.
        /// </summary>
        private class NestedDesc { static NestedDesc() { } internal static readonly Dal.ClsDesc DescInstance = new Dal.ClsDesc(); }
        /// <summary>
        /// Keyed by DepId; SendNotDeliverd stores false here when that department has no
        /// undelivered descs left.
        /// </summary>
        private static ConcurrentDictionary<short, bool> _dicIsNewDescExistsFromClient = new ConcurrentDictionary<short, bool>();
        /// <summary>
        /// Returns null for any connection outside the accounting family, so callers treat null as
        /// "send nothing". Server-source connections get the list unchanged, while other sources
        /// only see Active or Inactive items. For example, three descs with statuses Active,
        /// Inactive and a third status give a client two items and a server all three.
        /// </summary>
        public Task<List<WebDesc>> ApplyAccessAsync(IEnumerable<WebDesc> lst,IClsConnectionData connection)
        {
            try
            {
                if (!connection.IsAccountingFamily)
                    return Task.FromResult<List<WebDesc>>(null);
                if (connection.Source != ENSource.Server)
                {
                    var a = lst?.Count();
                    // The filter is lazy, so it is evaluated by the ToList call in the return
                    // statement.
                    lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.Active || p.ServerStatus == ServerStatusForClient.Inactive);
                    
                }
            }
            catch (Exception e)
            {
                // An exception here is logged, and the method still returns whatever the list held
                // at that point.
                WebErrorLog.Instance.StartLog(e);
            }
            // A null input list gives a null result rather than an empty list.
            return Task.FromResult(lst?.ToList());
        }
        /// <summary>
        /// Saves a batch from one connection and replies to it. If the sender is a client, the
        /// batch is forwarded to the department's accounting connection. If the sender is the
        /// server, each matching client connection of the same DepId gets a filtered read response.
        /// The line variable only marks the last step reached and goes into the error log.
        /// </summary>
        internal async Task DescInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebDesc> e)
        {
            IEnumerable<SaveResponse> ret;
            // A null event or an empty batch returns without a reply.
            if (e?.ConnectionData != null && e?.ConnectionData.Count > 0)
            {
                ret = new List<SaveResponse>();
                int line = 0;
                line = 1;
                using (var monitor = new JaegerMonitor("DescInstance_OnSaveRequest"))
                {
                    try
                    {
                        // The packet is marked as processed before any of the checks below, so it
                        // is marked even when the save later fails.
                        PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Dsc, 1, true);
                        if (!e.ConnectionData.Any())
                        {
                            throw new Exception("Connection contains no element");
                        }

                        // The save below takes DepId, HashId, Source and the token from this
                        // registry lookup, while the checks use e.Connection.
                        var cn = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                        line = 2;
                        e?.Connection?.cancellationToken.ThrowIfCancellationRequested();
                        line = 3;
                        // A missing or non-positive DepId raises OperationCanceledException, which
                        // the first catch swallows, so no error reply is sent.
                        if ((e?.Connection?.DepId ?? 0) <= 0)
                        {
                            throw new System.OperationCanceledException();
                        }
                        if (e.Connection.cancellationToken.IsCancellationRequested)
                        {
                            return;
                        }
                        line = 5;
                        // Returns one SaveResponse per saved item; a null result is turned into an
                        // error so the failure path below replies.
                        ret = await Initializer.Dal.Desc.SaveAsync(cn.DepId, cn.HashId, e.ConnectionData, cn.Source, cn.cancellationToken);
                        if (ret == null)
                        {
                            throw new NullReferenceException("ret");
                        }
                        foreach (var item in ret)
                        {
                            if (e.Connection.cancellationToken.IsCancellationRequested)
                            {
                                return;
                            }
                            // Each response carries the partition of the incoming packet, so the
                            // sender can match replies to what it sent.
                            item.PartitionId = e.PartitionId;
                        }
                        line = 6;
                        if (e.Connection.cancellationToken.IsCancellationRequested)
                        {
                            return;
                        }
                        // The save response is sent only when the packet manager accepts this
                        // part, identified by e.Part, e.TotalParts and e.PacketReferenceId, as a
                        // success.
                        if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                        {
                            line = 7;
                            if (e.Connection.cancellationToken.IsCancellationRequested)
                            {
                                return;
                            }
                            // The connection is looked up again because it may have been removed
                            // from the registry during the save.
                            var cnn = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                            line = 8;
                            if (cnn != null)
                            {
                                await cnn.SendPacketAsync(WebDesc.GenerateSaveResponse(ret), Priority.Highest,0, e.Connection.cancellationToken);
                            }
                            line = 9;
                        }
                        if (e.Connection.Source != ENSource.Server)
                        {
                            if (e.Connection.cancellationToken.IsCancellationRequested)
                            {
                                return;
                            }
                            line = 10;
                            var cn2 = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                            line = 11;
                            // Forwards only when an accounting connection exists and is not
                            // disposed; a null cn2 makes the condition false.
                            if (!cn2?.IsDisposed ?? false)
                            {
                                // The forward is not awaited, so the sender's reply does not wait
                                // on the accounting side.
                                Task.Run(() => cn2.SendPacketAsync(WebDesc.GenerateSaveRequest(e.ConnectionData), Priority.Highest, 0, e.Connection.cancellationToken));
                            }
                            line = 12;
                        }
                        line = 15;
                        if (e.Connection.Source == ENSource.Server)
                        {
                            // Targets connections of the same department that are not disposed,
                            // are in the accounting family and are not server-source.
                            var connLst = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?.Where(p => p != null && !p.IsDisposed && p.IsAccountingFamily && !(p.Source == ENSource.Server));
                            if (connLst == null || !connLst.Any())
                            {
                                return;
                            }
                            foreach (var cn1 in connLst)
                            {
                                if (cn1?.IsDisposed ?? false)
                                { continue; }
                                line = 17;
                                // Each target gets its own filtered copy, so a client is sent only
                                // Active or Inactive descs.
                                List<WebDesc> SendLst = await Dal.ClsDesc.DescInstance.ApplyAccessAsync(e.ConnectionData, cn1);
                                if (SendLst?.Any() ?? false)
                                {
                                    // Sent at low priority and not awaited, using the target's own
                                    // cancellation token.
                                    _ = Task.Run(() => cn1.SendPacketAsync(WebDesc.GenerateReadResponse(SendLst,0, false), Priority.Low, 0, cn1.cancellationToken));
                                }
                                line = 18;
                            }
                        }
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception e1)
                    {
                        Exception ex = e1;
                        // A failed SaveResponse is added to whatever responses already exist, so
                        // the sender receives the partial results plus a failure marker.
                        ret = (ret ?? Enumerable.Empty<SaveResponse>()).Append(new SaveResponse() { SaveResultStatus=false});
                        // Reports the failure for this part to the packet manager with false.
                        PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);
                        var cnn = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                        if (cnn != null)
                        {
                            await cnn.SendPacketAsync(WebDesc.GenerateSaveResponse(ret), Priority.Highest);
                        }
                        WebErrorLog.Instance.StartLog(ex, string.Format("Line:{0}",line));
                    }
                }
            }
        }
        #region Sync
        /// <summary>
        /// Sends this desc set to a client in two phases: an optional full reset, then repeated
        /// partition rounds until no new partition appears. Web-source connections return an empty
        /// result. The sync-done response in the finally block is sent on every exit path,
        /// including early returns and errors.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, short maxParalel = 10)
        {
            using (var monitor = new JaegerMonitor("Sync2Client"))
            {
                var ret = new ReturnedSaveFuncInfo();
                int line = 0;
                try
                {
                    line = 1000;
                    if (connection?.IsDisposed ?? true)
                    {
                        return ret.AddError("connection is disposed");
                    }
                    line = 1001;
                    if (connection.Source == ENSource.Web)
                    {
                        return ret;
                    }
                    line = 100200;
                    var syncInfo = await connection.GetSyncInfoAsync();
                    // Checked again because the connection may be disposed while sync info is
                    // awaited.
                    if (connection == null || connection.IsDisposed)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (syncInfo == null)
                    {
                        throw new NullReferenceException("syncInfo");
                    }
                    line = 10021;
                    if (syncInfo.DescReset)
                    {
                        line = 5;
                        // A reset sends the client the Guid of every desc that this connection's
                        // access filter allows.
                        IEnumerable<WebDesc> resetLst = await Initializer.Dal.Desc.GetAllAsync(connection);
                        resetLst = await ApplyAccessAsync(resetLst, connection);
                        List<SyncResetItem> resetItems = new List<SyncResetItem>();
                        line = 10;
                        if (resetLst != null && resetLst.Any())
                        {
                            foreach (var item in resetLst)
                            {
                                resetItems.Add(new SyncResetItem() { Guid = item.Guid });
                            }
                        }
                        line = 20;
                        // Waits up to 300 seconds (300 * 1000 ms) for the client's sync-done
                        // packet for partition 0; the reset is recorded as done only if that
                        // packet arrives.
                        using (var waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, 0, EntityPart.Dsc, 300 * 1000, connection.cancellationToken))
                        {
                            _ = Task.Run(() => connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.Dsc, resetItems), Priority.Highest, 0));
                            line = 25;
                            if (await waiter.WaitForSyncDonePacket())
                            {
                                await Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.Dsc, connection.cancellationToken);
                            }
                        }
                    }
                    line = 30;
                    List<short> totalPartitions = new List<short>();
                    // If a round finds partitions [1,2] and the next fetch returns [1,2,3], only 3
                    // is synced next; a fetch of [1,2,3] after that leaves nothing, and the loop
                    // ends.
                    var partitions = await Initializer.Dal.Desc.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                    line = 35;
                    if (partitions != null && partitions.Any())
                    {
                        line = 36;
                        totalPartitions.AddRange(partitions);
                        while (partitions != null && partitions.Any())
                        {
                            line = 40;
                            if (connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                            {
                                line = 41;
                                ret.AddReturnedValue(ReturnedState.Cancelled, "connection is disposed or cancellRequsted");
                                return ret;
                            }
                            line = 45;
                            // Each round adds its results to ret, so the caller sees the results
                            // of every round.
                            ret.AddReturnedValue(await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel), ReturnedState.Successfull);
                            partitions = await Initializer.Dal.Desc.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                            // totalPartitions is extended with each round, so a partition first
                            // seen in round two is not synced again in round three.
                            partitions = partitions?.Where(x => !totalPartitions.Contains(x)).ToList();
                            if (partitions != null)
                            {
                                totalPartitions.AddRange(partitions);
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

                    WebErrorLog.Instance.StartLog(e, string.Format("Line:{0}", line));
                    ret.AddReturnedValue(e);
                }
                finally
                {
                    // Not awaited; it falls back to a default token when the connection is null.
                    Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? new CancellationToken(), connection));
                }
                return ret;
            }

        }
        /// <summary>
        /// run in parallel
        /// </summary>
        async Task<ReturnedSaveFuncInfo> SyncPartitionsAsync(IEnumerable<short> partitions, ClsConnectionData connection, string ConnectionUniqueId,short maxParalel)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                    CancellationTokenSource cancel = new CancellationTokenSource();
                    if (!(partitions?.Any() ?? false))
                    {
                        return ret;
                    }
                    var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                    foreach (var partition in partitions)
                    {
                        tasks.Add(SyncPartitionAsync(partition, connection));
                        if (tasks.Count >= maxParalel)
                        {
                            var task = await Task.WhenAny(tasks);
                            // The finished task is removed, so WhenAll only collects results that
                            // have not been added yet.
                            tasks.Remove(task);
                            ret.AddReturnedValue(await task, ReturnedState.Successfull);
                        }
                    }
                    ret.AddReturnedValue(await Task.WhenAll(tasks), ReturnedState.Successfull);
                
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
        /// Sends one partition's filtered descs and waits for the client to confirm before
        /// recording the partition as synced. An empty partition, or one that the filter empties,
        /// returns success without saving any sync state.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            using (var monitor = new JaegerMonitor("SyncPartitionAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                int line = 0;
                try
                {
                    IEnumerable<WebDesc> descs;
                    // Taken before the data is read, so the recorded sync time is not later than
                    // the read.
                    DateTime syncing = DateTime.Now;
                    line = 5;
                    if (connection.cancellationToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    descs = await Initializer.Dal.Desc.GetAllAsync(connection, partition);
                    if (descs == null || descs.Count() <= 0)
                    {
                        return ret;
                    }

                    descs = await ApplyAccessAsync(descs, connection);

                    line = 10;
                    if (descs != null && descs.Any())
                    {
                        line = 15;
                        if (connection.cancellationToken.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        // The waiter exists before the send starts and gives the client 20 seconds
                        // to confirm.
                        using (var waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, partition, EntityPart.Dsc, 20000, connection.cancellationToken))
                        {
                            line = 18;
                            _ = Task.Run(() => connection.SendPacketAsync(WebDesc.GenerateReadResponse(descs, partition, true), Priority.Low));
                            if (!await waiter.WaitForSyncDonePacket())
                            {
                                // On timeout SaveSyncedAsync is skipped, so this partition is not
                                // recorded as synced.
                                return new ReturnedSaveFuncInfo(ReturnedState.Cancelled, "TimeOut");
                            }
                            line = 20;
                            ret.throwExceptionIfError();
                            await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.Dsc, syncing, connection);
                        }
                    }
                }
                catch (OperationCanceledException e)
                {
                    ret.AddReturnedValue(e);
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e, string.Format("Line:{0}", line));
                    ret.AddReturnedValue(e);
                }
                return ret;
            }
        }
        #endregion Sync
        #region Send Not Deliverd
        /// <summary>
        /// Resends, one awaited request at a time at medium priority, each desc that the delivery
        /// status store lists as not sent for this department. When none remain, the department's
        /// flag is set to false. Guids whose desc no longer loads are skipped.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliverd(ClsConnectionData connection, string ConnectionUniqueId)
        {
            using (var monitor = new JaegerMonitor("SendNotDeliverd"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var notDescs = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.Dsc, connection.cancellationToken);
                    if (connection.cancellationToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (notDescs == null || notDescs?.Count<=0)
                    {
                        // Remove then add makes sure the stored value ends up false even if a true
                        // value was there before.
                        _dicIsNewDescExistsFromClient.TryRemove(connection.DepId,out bool val);
                        _dicIsNewDescExistsFromClient.TryAdd(connection.DepId, false);
                    }
                    else
                    {
                        foreach (var guid in notDescs)
                        {
                            if (connection.cancellationToken.IsCancellationRequested)
                            {
                                return ret.AddErrorTokenIsCancelled();
                            }
                            // Each desc is loaded and sent before the next one, so a cancellation
                            // stops the resend between items.
                            var desc = await Initializer.Dal.Desc.LoadDataAsync(guid);
                            if (desc != null)
                            {
                                await connection.SendPacketAsync(WebDesc.GenerateSaveRequest(new List<WebDesc>() { desc }), Priority.Medium);
                            }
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
                return ret;
            }
        }
        #endregion Send Not Deliverd 
    }
}
