/*
 * Handles WebAghsatShakhsi records for client connections through one shared instance. Saved
 * records are relayed to the department's accounting connection and to the department's other
 * connections. Clients are synced by an optional full reset followed by partition-by-partition
 * sends, and each send waits for the client's sync-done reply. Records not yet delivered are
 * resent to accounting. ApplyAccessAsync is the one filter that decides what each receiving
 * connection sees, and the static dictionary keyed by DepId is the only state shared across calls.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;

using System.Threading;

using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.TransferLayer;
using Server.Core.Assistance;

namespace Server.Core.Connection.Dal
{

    /// <summary>
    /// Implements IEntity for WebAghsatShakhsi. It can only be reached through
    /// AghsatShakhsiInstance, so every caller uses the same object and the same static dictionary.
    /// </summary>
    public class ClsAghsatShakhsi : IEntity<WebAghsatShakhsi>
    {
        /// <summary>
        /// One flag per DepId. Within this class it is only written, in SendNotDeliveredAsync,
        /// where the entry is replaced with false when that department has nothing left to deliver.
        /// </summary>
        private static ConcurrentDictionary<short, bool> dic_IsNewAghsatShakhsiExistsFromClient = new ConcurrentDictionary<short, bool>();
        private ClsAghsatShakhsi() { }

        /// <summary>
        /// Returns null for connections outside the accounting family. FromHavale connections get
        /// every record, and all other sources keep only WaitingAccepted and Accepted records. For
        /// example, a list with Accepted, WaitingAccepted and one other status gives a non-Havale
        /// client two items. A null list gives null. The method contains no await, so it finishes
        /// synchronously.
        /// </summary>
        public async Task<List<WebAghsatShakhsi>> ApplyAccessAsync(
            IEnumerable<WebAghsatShakhsi> lst, IClsConnectionData connection)
        {
            // Callers treat null as "nothing visible": the broadcast sends it on as is, and
            // SyncPartitionAsync then computes no deletions and sends no records.
            if (!connection.IsAccountingFamily) return null;

            if (connection.Source != ENSource.FromHavale)
            {
                lst
                    ?.Count();

                lst = lst
                   ?.Where(p =>
                    p.ServerStatus == ServerStatusForClient.WaitingAccepted
                    || p.ServerStatus == ServerStatusForClient.Accepted);
            }


            // ToList runs the deferred Where once, so callers hold a concrete list.
            // SyncPartitionAsync compares this list against the unfiltered one.
            return lst
                ?.ToList();
        }

        /// <summary>
        /// The instance lives in the nested class below, so it is built on first access to this
        /// property.
        /// </summary>
        public static ClsAghsatShakhsi AghsatShakhsiInstance { get { return NestedAghsatShakhsi.AghsatShakhsiInstance; } }

        /// <summary>
        /// Flow: mark the packet as processed, save the data, stamp the partition onto each result,
        /// and reply to the sender. Then forward to accounting unless the sender is FromHavale, and
        /// broadcast to the other enabled connections of the department. Any exception sends a
        /// single failed SaveResponse back to the sender.
        /// </summary>
        internal async Task AghsatShakhsiInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebAghsatShakhsi> e)
        {
            using (var monitor = new JaegerMonitor("AghsatShakhsiInstance_OnSaveRequest"))
            {
                // A breadcrumb that is updated as each step is reached. The catch writes it as
                // "#Line_n", so the log shows how far the handler got.
                int line = 0;
                try
                {
                    PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.FromAghsatShakhsi, 1, true);
                    line = 1;
                    // The null-conditional makes a null e compare as false. Empty data skips the
                    // save, the reply and the accounting forward.
                    if (e?.ConnectionData.Count > 0)
                    {
                        line = 2;
                        var saveResult = new List<SaveResponse>();
                        line = 3;
                        saveResult = await Server.Core.Assistance.
                           Initializer.Dal.
                           AghsatShakhsi.
                           SaveAsync(e.Connection.DepId, e.Connection.HashId, e.ConnectionData, e.Connection.Source,
                           ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken)
                            ;
                        line = 4;
                        foreach (var item in saveResult)
                        {
                            // Each SaveResponse carries the request's partition, so the reply can
                            // be matched to the partition it answers.
                            item.PartitionId = (short)e.PartitionId;
                        }
                        line = 10;
                        // The save response is sent only when PacketManager returns true for this
                        // part number, part count and reference id.
                        if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                        {
                            line = 11;
                            ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)
                                ?.SendPacketAsync(WebAghsatShakhsi.GenerateSaveResponse(saveResult), Priority.Hight, 0);
                        }

                        line = 12;
                        // Data that came from a FromHavale source is not sent back to the
                        // accounting connection. Other sources are forwarded there as a save
                        // request with partition 0.
                        if (e.Connection.Source != ENSource.FromHavale)
                        {
                            if (e?.ConnectionData?.Count > 0)
                            {
                                ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId)
                                    ?.SendPacketAsync(WebAghsatShakhsi.GenerateSaveRequest(e.ConnectionData, 0), Priority.Hight, 0);
                            }
                        }
                    }
                    line = 20;
                    //response to all clients except sender(and also except accounting software for ENSource.FromHavale)
                    if (e.ConnectionData?.Count > 0)
                    {
                        line = 21;
                        var lstConnections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId);
                        line = 22;
                        // Keeps connections whose HashId differs from the sender's, that are not
                        // FromHavale, and whose IsEnabled is true. A null entry fails the
                        // IsEnabled check and is dropped.
                        lstConnections = lstConnections
                            ?.Where(p => p?.HashId != e.Connection.HashId && p?.Source != ENSource.FromHavale && p?.IsEnabled == true)
                            .ToList();
                        line = 23;
                        // Because of the null-conditional Where, a null connection list stays
                        // null, and the handler ends here without broadcasting.
                        if (lstConnections == null) return;
                        foreach (var connection in lstConnections)
                        {
                            // The ?? true makes a null entry count as disposed, so it is skipped.
                            if (connection?.IsDisposed ?? true) continue;
                            line = 300;
                            // Access is applied per receiver, so each connection gets its own
                            // filtered list, which can be null for non-accounting receivers.
                            var lstAccess = await ApplyAccessAsync(e.ConnectionData, connection);
                            line = 301;
                            var packet = WebAghsatShakhsi.GenerateReadResponse(lstAccess, 0);
                            line = 302;
                            // The send is not awaited, so the loop moves on without waiting for
                            // slow receivers. Errors inside the send do not reach the catch below.
                            Task.Run(() => //ارسال برای همه اپ ها
                            {
                                connection.SendPacketAsync(packet, Priority.Hight, 0);
                            });
                        }
                    }

                }
                catch (OperationCanceledException) { }
                catch (Exception er)
                {
                    WebErrorLog.Instance.StartLog(er, $"#Line_{line}");
                    // A single failed SaveResponse tells the sender that its save did not
                    // complete.
                    var saveResult = new List<SaveResponse>()
                                {
                                    new SaveResponse(){
                                         SaveResultStatus = false
                                    }
                                };
                    // Here PacketManager gets false and its result is ignored: the failure
                    // response is sent whatever it returns.
                    PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);
                    ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)
                         ?.SendPacketAsync(WebAghsatShakhsi.GenerateSaveResponse(saveResult), Priority.Hight, 0);
                }
            }
        }


        /// <summary>
        /// Phases: validate the connection, read the client's sync info, then optionally do a full
        /// reset. The full reset sends the Guids of every visible record and waits for sync-done.
        /// After that, pending partitions are synced in rounds until a round adds nothing new.
        /// Partition failures are recorded in ret but do not stop the rounds. The finally block
        /// always fires a sync-done response and writes the result into sb.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection
            , string ConnectionUniqueId
            , StringBuilder sb
            , short maxParalel = 10)
        {
            using (var monitor = new JaegerMonitor("Sync2ClientAsync"))
            {
                var ret = new ReturnedSaveFuncInfo()
                ;
                try
                {
                    // These early returns still pass through finally, so the sync-done response
                    // and the sb line are produced even for a dead connection.
                    if (connection == null
                    || connection.IsDisposed
                    || connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (connection?.IsDisposed ?? true)
                    {
                        ret.AddReturnedValue(ReturnedState.Fail, "connection is disposed");
                        return ret;
                    }


                    #region sync datat
                    var tmpConnection = connection;

                    //step 1ـ get sync info from client
                    var syncInfo = await tmpConnection.GetSyncInfoAsync()
                        .ConfigureAwait(false);
                    // Thrown deliberately so the general catch logs it and records it in ret.
                    if (syncInfo == null)
                        throw new Exception("connection.SyncInfo is null");

                    //step 2. if this client get data for first time or its data 
                    //is not updated completely then these data must be completely sent(with resetheader=true)
                    if (syncInfo.AghsatShakhsiReset)
                    {
                        // The reset loads every record of the department, not one partition. The
                        // reset packet then lists only the Guids that pass ApplyAccessAsync.
                        var allList = await Server.Core.Assistance.Initializer.Dal.AghsatShakhsi.GetAllAsync(connection.DepId, connection.cancellationToken)
                            .ConfigureAwait(false);

                        var lst = await ApplyAccessAsync(allList, connection);
                        var ResetItems = new List<SyncResetItem>();

                        // When nothing is visible, ResetItems stays empty, and an empty reset
                        // packet is still sent.
                        if (lst != null && lst.Count() > 0)
                        {
                            foreach (var item in lst)
                            {
                                ResetItems.Add(new SyncResetItem()
                                {
                                    Guid = item.Guid

                                }
                                    );
                            }
                        }
                        #region edit performance 
                        // Partition 0 marks the reset. The timeout is 1000 * 60 * 5 = 300000 ms,
                        // which is five minutes.
                        using (var waiter = new SyncDoneWaiter
                              (connection.ContextGuid, connection.HashId, 0, EntityPart.AghsatShakhsi,
                              timeOut: 1000 * 60 * 5
                              , cancellationToken: connection.cancellationToken))
                        {
                            //step 9ـ send reset packets
                            _ = Task.Run(() => connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.AghsatShakhsi,
                                                   ResetItems), Priority.MustBeSent));

                            //step 10ـ wait for syncdone
                            if (await waiter.WaitForSyncDonePacket())
                            {
                                // Reset completion is stored only when sync-done arrives in time.
                                // On a timeout, nothing is stored, no error is added to ret, and
                                // the partition phase still runs.
                                await Server.Core.Assistance.Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.AghsatShakhsi, connection.cancellationToken)
                                    .ConfigureAwait(false);

                            }
                        }
                        #endregion
                    }

                    //step 3. send rest of  new data(data which must be updated) for this client
                    List<short> totalPartitions = new List<short>();
                    // Fetches the partitions that still need sending for this department and
                    // HashId.
                    var lastPartitions = await Server.Core.Assistance.Initializer.Dal.AghsatShakhsi.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken)
                       .ConfigureAwait(false);
                    if (lastPartitions != null && lastPartitions.Any())
                    {
                        totalPartitions.AddRange(lastPartitions);
                        // Example: round one gets {1,2} and syncs both. If the next fetch returns
                        // {2,3}, only 3 is synced. If the fetch after that returns {2,3} again,
                        // the filtered list is empty and the loop ends. The loop therefore ends
                        // even when the database keeps reporting partitions that were already
                        // sent.
                        while (lastPartitions != null && lastPartitions.Any())
                        {
                            if (connection == null
                                || connection.IsDisposed
                                || connection.cancellationToken.IsCancellationRequested)
                            {
                                ret.AddReturnedValue(ReturnedState.Fail, "connection is disposed or cancellRequsted");
                                return ret;
                            }
                            // A failed round adds an error, but the loop keeps fetching and
                            // syncing.
                            if (!await SyncPartitionsAsync(lastPartitions, connection, ConnectionUniqueId, maxParalel)
                            .ConfigureAwait(false))
                                ret.AddReturnedValue(ReturnedState.Fail, "partition sync failed");
                            lastPartitions = await Server.Core.Assistance.Initializer.Dal.AghsatShakhsi.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken)
                                .ConfigureAwait(false);
                            if (lastPartitions != null)
                            {
                                // Each round's new partitions join totalPartitions, so a partition
                                // that first shows up in a later round is sent only once.
                                lastPartitions = lastPartitions.Where(x => totalPartitions != null && !totalPartitions.Contains(x)).ToList();
                                totalPartitions.AddRange(lastPartitions);
                            }
                        }
                    }
                    #endregion


                }
                catch (OperationCanceledException cn) { ret.AddReturnedValue(cn); }
                catch (Exception er) { ret.AddReturnedValue(er); WebErrorLog.Instance.StartLog(er); }
                finally
                {
                    // Runs on success, error and cancellation. A default token is used when
                    // connection is null.
                    _ = Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? new CancellationToken(), connection));
                    // Writes True only when ret collected no error.
                    sb.AppendLine($"GhestShakhsiSyncResult:{!ret.HasError}");
                }
                return ret;
            }
        }
        /// <summary>
        /// return true if ends normaly
        /// </summary>
        /// <param name="partitions"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions
            , ClsConnectionData connection
            , string ConnectionUniqueId
            , short maxParalel)
        {
            // At most maxParalel partition syncs run at once. When that many have started, the
            // method waits for any one, removes it and checks its result before starting the next.
            // With maxParalel 0 or less, the count check is true after every add, so partitions
            // run one at a time.
            try
            {
                var cancel = new CancellationTokenSource();
                // Nothing to sync counts as success.
                if (partitions == null || partitions?.Count <= 0)
                    return true;
                List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                var allOk = true;
                foreach (var partition in partitions)
                {
                    // SyncPartitionAsync catches its own errors and returns them in
                    // ReturnedSaveFuncInfo, which is read here, so a failed partition makes this
                    // method return false.
                    tasks.Add(SyncPartitionAsync(partition, connection));
                    if (tasks.Count >= maxParalel)
                    {
                        var complatedTask = await Task.WhenAny(tasks)
                            .ConfigureAwait(false);
                        tasks.Remove(complatedTask);
                        // A null result counts as a failure, like HasError. The loop still starts
                        // the remaining partitions.
                        if ((await complatedTask)?.HasError ?? true)
                            allOk = false;
                    }
                }

                // Waits for the tasks still running. Tasks removed earlier are already reflected
                // in allOk.
                var results = await Task.WhenAll(tasks)
                    .ConfigureAwait(false);

                return allOk && results.All(r => !(r?.HasError ?? true));
            }
            catch (OperationCanceledException) { return false; }
            catch (Exception er)
            {
                // Unexpected errors are logged and reported as a plain false, with no details
                // passed up.
                WebErrorLog.Instance.StartLog(er);
                return false;
            }
        }
        /// <summary>
        /// همگام سازی پارتیشن ها
        /// </summary>
        /// <param name="partition"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition
            , ClsConnectionData connection)
        {
            // Per partition: load the partition's records and apply access. Records dropped by the
            // filter that are newer than the client's sync mark and still Accepted or
            // WaitingAccepted are sent in a delete request. Then the visible records are sent, the
            // method waits for sync-done, and the synced state is saved. Failures are returned in
            // ret rather than thrown.
            using (var monitor = new JaegerMonitor("SyncPartitionAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (connection.cancellationToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    // Taken before the records are read, and passed to SaveSyncedAsync at the end
                    // as the sync time.
                    var syncing = DateTime.Now;
                    //step 4.1.0 get data from db(by the way set sync to false)
                    var lst = await Server.Core.Assistance.Initializer.Dal.AghsatShakhsi.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken)
                        .ConfigureAwait(false);

                    var lstDefaultValue = lst;
                    var syncInfo = await connection.GetSyncInfoAsync()
                        .ConfigureAwait(false);

                    //step 4.3.1. delete final deleted item! which is previously set to not sync!
                    var deletedLst = lstDefaultValue;
                    lst = await ApplyAccessAsync(lst, connection);
                    //یافتن رکوردهای حذف شده
                    deletedLst = lst == null ? null : deletedLst?.Except(lst).ToList();
                    if (deletedLst?.Count() > 0)
                    {
                        // Uses the client's AghsatShakhsi sync mark read above: only records with
                        // a ResetTime after it are deleted.
                        deletedLst = deletedLst?.Where(p => p.ResetTime > syncInfo.AghsatShakhsi
                            && (p.ServerStatus == ServerStatusForClient.Accepted || p.ServerStatus == ServerStatusForClient.WaitingAccepted)).ToList();
                    }
                    if (deletedLst?.Count() > 0)
                    {
                        // Created before the delete request is sent. It waits up to 10000 ms,
                        // which is ten seconds.
                        var waitDelete = new GetDeleteResponsePacket(connection.HashId,
                            (int)partition, timeOut: 10000
                            , token: connection.cancellationToken, entityPart: EntityPart.AghsatShakhsi
                            , contextGuid: connection.ContextGuid
                            );
                        // WebApp clients receive the full deleted records. Every other source
                        // receives only their Guids.
                        if (connection.Source == ENSource.FromWebApp)
                        {
                            connection.SendPacketAsync(WebAghsatShakhsi.GenerateDeleteRequest(deletedLst, (int)partition)
                           , Priority.Normal, 0);
                        }
                        else
                        {
                            connection.SendPacketAsync(WebAghsatShakhsi.GenerateDeleteRequest(deletedLst.Select(p => p.Guid), (int)partition)
                           , Priority.Normal, 0);
                        }
                        if (connection.cancellationToken.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        //wait
                        if (!await waitDelete.WaitForDeleteDonePacket()
                            && Initializer.Dal.ResetTimeFlag)
                        {
                            ret.AddReturnedValue(ReturnedState.Fail, "DeleteWaiter TimeOut");
                            return ret;
                        }
                    }

                    // With no visible records, no read response is sent, SaveSyncedAsync is not
                    // called, and ret comes back without an error.
                    if (lst?.Any() == true)
                    {
                        if (connection.cancellationToken.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        // The same five-minute wait as the reset, but keyed to this partition
                        // number.
                        using (var waiter = new SyncDoneWaiter
                          (connection.ContextGuid, connection.HashId, (int)partition, EntityPart.AghsatShakhsi,
                          timeOut: 1000 * 60 * 5
                          , cancellationToken: connection.cancellationToken))
                        {
                            _ = Task.Run(() => connection.SendPacketAsync(
                                WebAghsatShakhsi.GenerateReadResponse(lst, (int)partition, true),
                                        Priority.Normal));
                            //step 4.5.wait for syncdone
                            if (!await waiter.WaitForSyncDonePacket())
                            {
                                // On a timeout, the synced state is not saved, so later fetches
                                // can return this partition again.
                                ret.AddReturnedValue(ReturnedState.Fail, "WaitForSyncDonePacket timeOut");
                                return ret;
                            }

                            // The save result is merged into ret, so a failed save marks the
                            // partition as failed.
                            ret.AddReturnedValue(
                                await Server.Core.Assistance.Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.AghsatShakhsi, syncing, connection)
                                .ConfigureAwait(false));
                        }
                    }
                }
                catch (OperationCanceledException) { ret.AddErrorTokenIsCancelled(); }
                catch (Exception er)
                {
                    WebErrorLog.Instance.StartLog(er);
                    ret.AddReturnedValue(er);
                }
                finally
                {
                    // Each partition fires its own sync-done response, in addition to the one
                    // Sync2ClientAsync sends when it finishes.
                    _ = Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? new CancellationToken(), connection));
                }
                return ret;
            }
        }

        /// <summary>
        /// ارسال اقساط پرداختنی که ارسال نشده اند به حسابداری
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId)
        {
            // Loads the keys of AghsatShakhsi entries not yet sent for the department, then sends
            // each loaded record as a single-item save request on the given connection, awaiting
            // each send in turn. Cancellation is recorded and rethrown. Other errors are logged
            // and returned in ret.
            using (var monitor = new JaegerMonitor("SendNotDeliveredAsync"))
            {
                var ret = new ReturnedSaveFuncInfo()
                ;
                try
                {
                    var notDeliveredlst = await Server.Core.Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.AghsatShakhsi, connection.cancellationToken)
                        .ConfigureAwait(false);
                    if (connection.cancellationToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    // With nothing pending, the department's flag is replaced with false (remove,
                    // then add), and an informational message is returned.
                    if (notDeliveredlst == null || notDeliveredlst?.Count <= 0)
                    {
                        dic_IsNewAghsatShakhsiExistsFromClient.TryRemove(connection.DepId, out bool value);
                        dic_IsNewAghsatShakhsiExistsFromClient.TryAdd(connection.DepId, false);
                        return ret.AddInformation("هیچ قسط پرداختنی شخصی ای برای ارسال به حسابداری موجود نیست!");
                    }


                    foreach (var item in notDeliveredlst)
                    {
                        ret.AddInformation($"در حال ارسال قسط پرداختنی شخصی ({item})");
                        if (connection.cancellationToken.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        // Records that GetAsync cannot find (null) are skipped without an error.
                        var user = await Server.Core.Assistance.Initializer.Dal.AghsatShakhsi.GetAsync(item, connection.DepId)
                           .ConfigureAwait(false);
                        if (user != null)
                        {

                            await
                                connection.SendPacketAsync(WebAghsatShakhsi.GenerateSaveRequest(new List<WebAghsatShakhsi>() { user }, 0), Priority.Hight)
                                .ConfigureAwait(false);
                        }
                    }
                }
                catch (OperationCanceledException cn) { ret.AddReturnedValue(cn); throw; }
                catch (Exception er) { ret.AddReturnedValue(er); WebErrorLog.Instance.StartLog(er); }
                return ret;
            }
        }

        /// <summary>
        /// A nested holder class for the lazy singleton. Its empty static constructor makes the
        /// field initialise on first use of the holder, not earlier.
        /// </summary>
        private class NestedAghsatShakhsi
        {
            static NestedAghsatShakhsi() { }
            internal static readonly ClsAghsatShakhsi AghsatShakhsiInstance = new ClsAghsatShakhsi();
        }
    }
}
