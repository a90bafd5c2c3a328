/*
 * Serves one packet entity type, WebAghsatMGroup, on the server: it filters lists per connection,
 * handles save requests and pushes full partition syncs to clients. A save request is stored
 * through the Dal, answered to its sender and then fanned out, unfiltered to the department's
 * accounting connection and access-filtered to the department's other connections. A sync asks the
 * Dal for partitions until no new ones appear and runs them a few at a time. Each partition is
 * sent as a read response, then waits for a sync-done packet before its sync time is recorded.
 * ApplyAccessAsync is the shared filter both paths use to decide what a given connection may
 * receive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Exposes a single shared instance and holds no state of its own, so concurrent save and sync
    /// calls share nothing here.
    /// </summary>
    public class clsAghsatMGroup : IEntity<WebAghsatMGroup>
    {

        /// <summary>
        /// The instance is built by the nested class's static constructor, which the runtime runs
        /// once on first access to this property.
        /// </summary>
        public static clsAghsatMGroup Instance { get => NestedAghsatMGroup.Instance; }

        private class NestedAghsatMGroup
        {
            internal static readonly clsAghsatMGroup Instance;

            static NestedAghsatMGroup()
            {
                Instance = new clsAghsatMGroup();
            }
        }
        /// <summary>
        /// Returns null for any connection outside the accounting family, so callers treat null as
        /// "send nothing". StartClient connections get the whole list. Any other source only gets
        /// rows whose ServerStatus is Removed or Branch: for rows with statuses Removed, Branch and
        /// another value, a non-StartClient accounting connection receives the first two. A null
        /// list yields null.
        /// </summary>
        public Task<List<WebAghsatMGroup>> ApplyAccessAsync(IEnumerable<WebAghsatMGroup> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return Task.FromResult<List<WebAghsatMGroup>>(null);
            else if (connection.Source != ENSource.StartClient)
            {
                if (lst != null)
                {
                    var count = lst.Count();
                }
                lst = lst?.Where(p =>
                              p.ServerStatus == ServerStatusForClient.Removed ||
                              p.ServerStatus == ServerStatusForClient.Branch);
            }
            // The filter is deferred until ToList runs here, and a null list stays null.
            return Task.FromResult<List<WebAghsatMGroup>>(lst?.ToList());
        }
        #region SaveRequest
        /// <summary>
        /// Handles an incoming save. It must answer the sender through PacketManager and then relay
        /// the data to other connections of the same department. Errors thrown before the relay are
        /// caught below and turned into a failed save response.
        /// </summary>
        internal async Task<ReturnedSaveFuncInfo> AghsatMGroupInstance_OnSaveRequestAsync(object sender, ConnectionEventArgs<WebAghsatMGroup> e)
        {
            ConnectionEventArgs<WebAghsatMGroup> ee = e;
            using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(AghsatMGroupInstance_OnSaveRequestAsync));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty payload throws on purpose so the outer catch logs it and still
                // sends the sender a failed response.
                if (!(ee.ConnectionData?.Any() ?? false))
                    throw new NullReferenceException("e.connectionData has no data!");

                // The packet is marked processed before the cancellation check, so a cancelled
                // connection still clears it.
                PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.AghsatMGroup, 1, true);

                // A disposed or cancelled connection returns at once: nothing is saved and no
                // response is sent.
                if (ee.Connection == null || ee.Connection.IsDisposed || ee.Connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (ee?.ConnectionData.Count > 0)
                {
                    IEnumerable<SaveResponse> res = new List<SaveResponse>();
                    bool saveStatus = true;
                    try
                    {
                        res = await Assistance.Initializer.Dal.AghsatMGroup.SaveAsync(
                       ee.Connection.DepId,
                       ee.Connection.HashId,
                       ee.ConnectionData,
                       ee.Connection.Source,
                       ConnectionManager.Instance.GetConnection(ee.ConnectionUniqueId).cancellationToken).ConfigureAwait(false);
                        // Each response is stamped with the request's partition so the sender can
                        // match it.
                        foreach (var s in res)
                        {
                            s.PartitionId = ee.PartitionId;
                        }
                    }
                    catch (System.OperationCanceledException)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        // A failed save still produces a response entry with SaveResultStatus
                        // false, and saveStatus carries the failure into PacketManager.
                        res = res.Append(new SaveResponse()
                        {
                            SaveResultStatus = false,
                        });
                        saveStatus = false;
                    }

                    // PacketManager is given this part's number, the total parts and the reference
                    // id, and the save response goes out only when it returns true, for example
                    // once the parts of a split packet have been handled.
                    if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(ee.Part, ee.TotalParts, ee.PacketReferenceId, saveStatus))
                    {
                        var source = ConnectionManager.Instance.GetConnection(ee.ConnectionUniqueId);
                        if (source != null)
                            await source.SendPacketAsync(WebAghsatMGroup.GenerateSaveResponse(res), Priority.Middle).ConfigureAwait(false);
                    }
                    // Saves whose sender source is StartClient are not forwarded to the
                    // department's accounting connection. Others are sent there unfiltered,
                    // without awaiting the send.
                    if (ee.Connection.Source != ENSource.StartClient)
                    {
                        if (ee.ConnectionData?.Count > 0)
                        {
                            var client = ConnectionManager.Instance.GetAccountingConnection(ee.Connection.DepId);
                            if (client != null)
                            {
                                _ = client.SendPacketAsync(WebAghsatMGroup.GenerateSaveRequest(ee.ConnectionData), Priority.High);
                            }
                        }
                    }
                    if (ee.ConnectionData?.Count > 0)
                    {
                        // Receivers are every other connection of the department except those with
                        // the sender's HashId or a StartClient source.
                        var clients = ConnectionManager.Instance.GetConnectionsData(ee.Connection.DepId)
                                                                ?.Where(p => p?.HashId != ee.Connection.HashId && p?.Source != ENSource.StartClient)
                                                                .ToList();
                        if (clients != null)

                            foreach (var m in clients)
                            {
                                if (m == null || m.IsDisposed)
                                    continue;
                                // Each receiver gets its own filtered copy, and a null or empty
                                // result means that receiver is skipped.
                                var data = await ApplyAccessAsync(ee.ConnectionData, m).ConfigureAwait(false);
                                if (data != null && data.Any())
                                {
                                    // Relayed rows go out as a read response with partition 0 and
                                    // the flag false, unlike the partitioned sync sends.
                                    var pack = WebAghsatMGroup.GenerateReadResponse(data, 0, false);
                                    if (m?.IsDisposed ?? true)
                                        return ret;
                                    _ = m.SendPacketAsync(pack, Priority.High);
                                }
                            }

                    }
                    res = null;
                }
                return ret;
            }
            catch (Exception ex)
            {
                // Failure path: the error is recorded and logged, PacketManager is told the part
                // failed, and a single failed response is sent whatever PacketManager returns.
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);
                var res = new List<SaveResponse>() { new SaveResponse() { SaveResultStatus = false } };

                PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(ee.Part, ee.TotalParts, ee.PacketReferenceId, false);
                var source = ConnectionManager.Instance.GetConnection(ee.ConnectionUniqueId);
                if (source != null)
                    _ = source.SendPacketAsync(WebAghsatMGroup.GenerateSaveResponse(res), Priority.Middle);
                return ret;
            }
        }
        #endregion
        #region SyncUserGroup

        /// <summary>
        /// Skips WebSite sources and clients below version 21. Otherwise it loops: fetch
        /// partitions, sync them, fetch again and keep only numbers not seen yet. For example,
        /// fetches of [1,2], then [2,3], then [1,2,3] sync 1 and 2, then 3, then stop.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection, string ConnectionUniqueId, StringBuilder sb, short maxParalel = 10)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(Sync2ClientAsync));
            var rets = new ReturnedSaveFuncInfo();
            try
            {
                var totalPartitions = new List<short>();
                try
                {
                    // A cancelled token throws here and is caught below as
                    // OperationCanceledException, which is recorded in the result without being
                    // logged.
                    if (connection != null)
                        connection.cancellationToken.ThrowIfCancellationRequested();
                    if (connection?.IsDisposed ?? true)
                        return rets.AddError("connection isDisposed or SyncInfo is null!!");
                    if (connection.Source == ENSource.WebSite)
                        return rets;
                    if (connection.ClientVersion < 21)
                        return rets;
                    var partitions = await Assistance.Initializer.Dal.AghsatMGroup.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                    if (partitions != null && partitions.Any())
                        totalPartitions.AddRange(partitions);
                    while (partitions != null && partitions.Any())
                    {
                        rets.AddReturnedValue(await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel));

                        partitions = await Assistance.Initializer.Dal.AghsatMGroup.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                        // Comparing against totalPartitions makes the loop end once a fetch brings
                        // no new partition numbers, even if the Dal keeps returning old ones.
                        partitions = partitions?.Where(x => totalPartitions != null && !totalPartitions.Contains(x)).ToList();
                        if (partitions != null)
                            totalPartitions.AddRange(partitions);
                    }
                }
                catch (System.OperationCanceledException ex)
                {
                    rets.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    rets.AddReturnedValue(ex);
                }
                return rets;
            }
            finally
            {
                // Runs in finally, so a sync-done response is queued in the background even after
                // early returns and errors.
                _ = Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? new System.Threading.CancellationToken(), connection));
            }

        }
        /// <summary>
        /// Runs SyncPartitionAsync with at most maxParalel tasks in flight. With 25 partitions and
        /// maxParalel 10, the eleventh and each later add first waits for one task to finish. The
        /// remaining tasks are awaited together at the end.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (partitions == null || partitions?.Count <= 0)
                    return ret;

                List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();

                foreach (var pNo in partitions)
                {
                    tasks.Add(SyncPartitionAsync(pNo, connection));
                    if (tasks.Count >= maxParalel)
                    {
                        // WhenAny returns the finished task, so awaiting it only reads its result,
                        // and removing it frees a slot.
                        var t = await Task.WhenAny(tasks);
                        ret.AddReturnedValue(await t);
                        tasks.Remove(t);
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
        /// Sends one partition and waits for the client's confirmation before recording it as
        /// synced. The syncing time is taken before the data is read and is the value saved as the
        /// sync time. Partition numbers of 0 or below are treated as 1.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(SyncPartitionAsync));
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                try
                {
                    var syncing = DateTime.Now;
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (partition <= 0)
                        partition = 1;
                    var list = await Assistance.Initializer.Dal.AghsatMGroup.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken);
                    // A null result, as for non-accounting connections, or an empty one sends
                    // nothing, leaves the partition unrecorded and returns an empty result.
                    list = await ApplyAccessAsync(list, connection);
                    if (list?.Any() == true)
                    {
                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // The waiter is created before the send starts, so it already exists when
                        // the client's sync-done packet for this context, hash, partition and
                        // entity can arrive.
                        using var waiter = new PacketParser.TransferLayer.SyncDoneWaiter(
                            connection.ContextGuid,
                            connection.HashId,
                            partition,
                            EntityPart.WebAghsatMGroup,
                            300000,
                            connection.cancellationToken);
                        var t = Task.Run(() => connection.SendPacketAsync(WebAghsatMGroup.GenerateReadResponse(list, partition, true)));

                        // If the wait fails, the result is marked Wrong and SaveSyncedAsync is
                        // skipped. Only a confirmed partition has its sync time stored.
                        if (!(await waiter.WaitForSyncDonePacket()))
                        {
                            ret.AddReturnedValue(ReturnedState.Wrong, "WaitForSyncDonePacket timeOut");
                            return ret;
                        }
                        else

                            ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.WebAghsatMGroup, syncing, connection));
                    }
                }
                catch (OperationCanceledException)
                {
                    ret.AddErrorTokenIsCancelled();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
            }
            finally
            {
                // Like Sync2ClientAsync, each partition also queues its own sync-done response in
                // finally, whatever the outcome.
                _ = Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? new System.Threading.CancellationToken(), connection));
            }
            return ret;
        }

        #endregion
    }
}
