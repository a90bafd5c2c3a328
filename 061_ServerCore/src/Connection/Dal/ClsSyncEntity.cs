/*
 * Synchronises WebEntitySync records between a department's connections and the data layer.
 * Incoming save requests are stored through Initializer.Dal and answered with save responses
 * tagged with the request's partition. They are then forwarded: saves from non-client sources go
 * to the department's accounting connection, and client saves go as read responses to
 * accounting-family non-client connections. Sync2Client can first push a reset, then repeatedly
 * fetches changed partitions and sends each one with bounded parallelism, waiting for a sync-done
 * packet before recording it as synced. SendNotDeliverd resends the records the delivery store
 * lists as not sent, and every filtered outgoing list passes through ApplyAccessAsync.
 */
using Server.Core.Assistance;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    public class ClsSyncEntity : IEntity<WebEntitySync>
    {
        /// <summary>
        /// Per-department flag keyed by DepId; SendNotDeliverd resets it to false by removing and
        /// re-adding the entry when nothing is pending, so any earlier value is replaced.
        /// </summary>
        static ConcurrentDictionary<short, bool> _dicIsNewDescExistsFromClient = new ConcurrentDictionary<short, bool>();
        /// <summary>
        /// The constructor is private, so the shared Instance is the only object of this class.
        /// </summary>
        private ClsSyncEntity()
        {
        }

        /// <summary>
        /// Returns null for connections outside the accounting family. Client connections get the
        /// whole list, and other sources keep only SME or Accounting items; for example, items with
        /// statuses SME, Accounting and anything else yield two items for a non-client connection.
        /// A null list gives null. Nothing is awaited, so the method completes synchronously.
        /// </summary>
        public async Task<List<WebEntitySync>> ApplyAccessAsync(IEnumerable<WebEntitySync> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;
            if (connection.Source != ENSource.Client)
            {
                var count = lst?.Count();
                lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.SME || p.ServerStatus == ServerStatusForClient.Accounting);
            }
            return lst?.ToList();

        }

        /// <summary>
        /// The nested class holds the singleton, so the runtime's static initialisation creates it
        /// once, thread-safely, when Instance is first read.
        /// </summary>
        private static class NestedSyncEntity
        {
            internal static readonly ClsSyncEntity Instance = new ClsSyncEntity();
        }
        public static ClsSyncEntity Instance => NestedSyncEntity.Instance;


        /// <summary>
        /// Handles a save request from one connection: saves the payload, answers the sender, then
        /// forwards the data to the other side of the department.
        /// </summary>
        internal async Task SyncInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebEntitySync> e)
        {
            // An empty or missing payload is ignored without sending any response.
            if ((e?.ConnectionData == null || e?.ConnectionData.Count <= 0))
                return;

            IEnumerable<SaveResponse> ret = new List<SaveResponse>();
            using var jaegerMonitor = new JaegerMonitor("SyncInstance_OnSaveRequest");
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebEntitySync, 1, true);
                if (e.ConnectionData?.Any() != true)
                    throw new Exception("Connection contains no element");

                // The connection is looked up again by its unique id, and its DepId, HashId,
                // Source and token drive the save.
                var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                e?.Connection?.cancellationToken.ThrowIfCancellationRequested();
                // A non-positive department id is raised as a cancellation, so the silent
                // cancellation catch below handles it and no response is sent.
                if (e?.Connection?.DepId <= 0)
                    throw new OperationCanceledException();
                e.Connection.cancellationToken.ThrowIfCancellationRequested();
                ret = await Initializer.Dal.SyncEntity.Save(connection.DepId, connection.HashId, e.ConnectionData, connection.Source, connection.cancellationToken);

                if (ret == null)
                    throw new NullReferenceException("ret");

                foreach (var item in ret)
                {
                    e.Connection.cancellationToken.ThrowIfCancellationRequested();
                    // Every response carries the request's partition id so the sender can match
                    // the answers to what it sent.
                    item.PartitionId = e.PartitionId;
                }
                e.Connection.cancellationToken.ThrowIfCancellationRequested();
                // The save response is sent only when PacketManager, given this part's position
                // among the total parts and a success flag, returns true.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true)) // For be sure that this packet has dirtyentities and this response is good
                {
                    e.Connection.cancellationToken.ThrowIfCancellationRequested();
                    await (ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebEntitySync.GenerateSaveResponse(ret), Priority.High, cancellationToken: e.Connection.cancellationToken) ?? Task.CompletedTask);
                }
                // Saves that did not come from a client are passed on, unawaited, to the
                // department's accounting connection as a save request with partition 0, if that
                // connection is not disposed.
                if (e.Connection.Source != ENSource.Client)
                {
                    e.Connection.cancellationToken.ThrowIfCancellationRequested();
                    var cn = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                    if (cn?.IsDisposed==false)
                    {
                        _ = Task.Run(async () => await cn.SendPacketAsync(WebEntitySync.GenerateSaveRequest(e.ConnectionData, 0, "ServerHub.OnSaveRequest"), Priority.High, cancellationToken: e.Connection.cancellationToken));
                    }
                }
                if (e.Connection.Source == ENSource.Client)
                {
                    // Client saves go to every live accounting-family connection of the department
                    // whose source is not Client.
                    var connections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?.Where(p => p != null && !p.IsDisposed && p.IsAccountingFamily && p.Source != ENSource.Client);
                    if (connections == null || !connections.Any())
                        return;

                    foreach (var item in connections)
                    {
                        // Disposed connections and client versions below 13 are skipped.
                        if (item?.IsDisposed != false || item.ClientVersion < 13)
                            continue;

                        // The list is filtered for each receiving connection. Since these targets
                        // are non-client, only SME and Accounting items are sent, and nothing is
                        // sent if the filter leaves nothing.
                        List<WebEntitySync> SendLst = await Instance.ApplyAccessAsync(e.ConnectionData, item);
                        if (SendLst?.Any() == true)
                        {
                            _ = Task.Run(async () => await item.SendPacketAsync(WebEntitySync.GenerateReadResponse(SendLst, 0, false), Priority.Low, cancellationToken: item.cancellationToken));
                        }
                    }
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // On failure, a failed SaveResponse is appended to whatever was gathered: an empty
                // list if the save was not reached, otherwise the saved results. The packet is
                // marked failed, and the response is sent without the cancellation token.
                ret = ret.Append(new SaveResponse() { SaveResultStatus = false });
                InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);
                await (ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebEntitySync.GenerateSaveResponse(ret), Priority.High) ?? Task.CompletedTask);

                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// maxParalel caps how many partitions are synced at once by SyncPartitionsAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, short maxParalel = 10)
        {
            using var jaegerMonitor = new JaegerMonitor("Sync2Client");

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A missing or disposed connection returns a cancelled-token error; the finally
                // block still runs.
                if (connection == null || connection.IsDisposed)
                    return ret.AddErrorTokenIsCancelled();

                var syncInfo = await Initializer.Dal.SyncEntity.GetSyncInformation(connection.DepId, connection.HashId, connection.cancellationToken);
                if (syncInfo == null)
                    throw new NullReferenceException("syncInfo");

                // When a reset is required, the guids of every record the connection may see
                // (partition -1) are sent as a reset, and sync-done is stored once the client
                // confirms.
                if (syncInfo.IntroductionMethodReset)
                {
                    var lstall = await Initializer.Dal.SyncEntity.GetAllAsync(connection, -1);

                    var lstSME = await Instance.ApplyAccessAsync(lstall, connection);
                    var resetItems = new List<SyncResetItem>();
                    if (lstSME != null && lstSME.Any())
                        foreach (var item in lstSME)
                            resetItems.Add(new SyncResetItem() { Guid = item.Guid });

                    // The waiter is created before the reset is sent so a quick reply is not
                    // missed. It waits up to 300000 ms, that is five minutes.
                    using var syncDoneWaiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId,
                        0, EntityPart.WebEntitySync, 300000, connection.cancellationToken);

                    _ = Task.Run(() => connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.WebEntitySync, resetItems), Priority.High));


                    if (await syncDoneWaiter.WaitForSyncDonePacket())
                    {
                        _ = await Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId,
                            EntityPart.WebEntitySync, connection.cancellationToken);


                    }

                }

                // Holds every partition already handed out, so later queries only add partitions
                // not yet seen.
                List<short> totalPartitions = new List<short>();
                var xparts = await Initializer.Dal.SyncEntity.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                if (xparts != null && xparts.Any())
                {
                    totalPartitions.AddRange(xparts);

                    // Partitions are queried again after each round, because new changes may
                    // arrive while syncing. Partitions returned by earlier queries are excluded.
                    // For example, if the first query gives {1,2} and a later one gives {2,3},
                    // only {3} is synced next.
                    while (xparts?.Any() == true)
                    {
                        if (connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        {
                            _ = ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                            return ret;
                        }
                        // Each round's result is merged into ret, and the loop continues even when
                        // a round reports errors.
                        var syncResponse = await Instance.SyncPartitionsAsync(xparts, connection, ConnectionUniqueId, maxParalel);

                        ret.AddReturnedValue(syncResponse);

                        xparts = await Initializer.Dal.SyncEntity.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                        xparts = xparts?.Where(x => !totalPartitions.Contains(x)).ToList();
                        totalPartitions.AddRange(xparts ?? Enumerable.Empty<short>());
                    }
                }

            }
            catch (OperationCanceledException ex)
            {
                _ = ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                _ = ret.AddReturnedValue(ex);

            }
            finally
            {
                // A sync-done response is always started, without awaiting, after success, error
                // or early return. A null connection uses the default token.
                _ = ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection, null);

            }
            return ret;
        }

        /// <summary>
        /// Runs SyncPartitionAsync over the partitions as a sliding window. With maxParalel 10 and
        /// 25 partitions, 10 start at once; after that, each new start waits for one running task
        /// to finish and records its result. The last tasks still running are gathered by WhenAll.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionsAsync(IEnumerable<short> partitions,
            ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var cancellationTokenSource = new CancellationTokenSource();
                if (!(partitions?.Any() == true))
                    return ret;

                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                foreach (var item in partitions)
                {
                    tasks.Add(SyncPartitionAsync(item, connection));
                    if (tasks.Count >= maxParalel)
                    {
                        var tsk = await Task.WhenAny(tasks);
                        tasks.Remove(tsk);
                        _ = ret.AddReturnedValue(await tsk);
                    }
                }

                // Collects the results of the tasks still running after the loop.
                _ = ret.AddReturnedValue(await Task.WhenAll(tasks));

            }
            catch (OperationCanceledException ex)
            {
                _ = ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                _ = ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Sends one partition's visible records and, once the client confirms, records the
        /// partition as synced.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            using var jaegerMonitor = new JaegerMonitor("SyncPartitionAsync");
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // The timestamp is taken before the records are read, and this time, not the
                // completion time, is what SaveSyncedAsync stores.
                DateTime syncing = DateTime.Now;

                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();


                // Reads the records of this partition only.
                var descs = await Initializer.Dal?.SyncEntity?.GetAllAsync(connection, partition);

                if (descs?.Count() <= 0)
                    return ret;


                // Access filtering may empty or null the list, in which case nothing is sent and
                // nothing is recorded.
                var SendLst = await ApplyAccessAsync(descs, connection);
                descs = SendLst;
                if (descs?.Any() == true)
                {
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();


                    using SyncDoneWaiter waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, partition,
                        EntityPart.WebEntitySync, 20000, connection.cancellationToken);

                    _ = Task.Run(() => connection.SendPacketAsync(WebEntitySync.GenerateReadResponse(descs, partition, true), Priority.Low));

                    // On timeout the partition is not stored as synced, so it can be picked up
                    // again later.
                    if (!await waiter.WaitForSyncDonePacket())
                        return new ReturnedSaveFuncInfo(ReturnedState.Error, "TimeOut");

                    ret.throwExceptionIfError();
                    await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.WebEntitySync, syncing, connection);
                }
            }
            catch (OperationCanceledException ex)
            {
                _ = ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                _ = ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Resends records the delivery store lists as not sent for this department and entity
        /// part, one save request per record, awaited in order.
        /// </summary>
        [SuppressMessage("Performance", "CA1849:Call async methods when in an async method", Justification = "<Pending>")]
        public async Task<ReturnedSaveFuncInfo> SendNotDeliverd(ClsConnectionData connection, string ConnectionUniqueId)
        {

            using var jaegerMonitor = new JaegerMonitor("SendNotDeliverd");

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {

                var IDs = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.WebEntitySync, connection.cancellationToken);
                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // With nothing pending, the department's flag is set to false and the method
                // returns.
                if (IDs == null || IDs?.Count <= 0)
                {
                    _ = _dicIsNewDescExistsFromClient.TryRemove(connection.DepId, out bool b);
                    _ = _dicIsNewDescExistsFromClient.TryAdd(connection.DepId, false);
                    return ret;
                }
                foreach (var item in IDs)
                {
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // Ids whose record no longer loads are skipped.
                    var ent = await Initializer.Dal.SyncEntity.LoadDataAsync(item);
                    if (ent == null)
                        continue;
                    // Each record goes as its own save request with partition 0 and normal
                    // priority. It is awaited before the next, so records arrive in the order of
                    // the id list.
                    await connection.SendPacketAsync(WebEntitySync.GenerateSaveRequest(new List<WebEntitySync> { ent }, 0, "ServerHub.SendNotSent"), Priority.Normal);
                }
            }
            catch (OperationCanceledException)
            {
                _ = ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                _ = ret.AddReturnedValue(ex);
            }

            return ret;
        }


    }
}
