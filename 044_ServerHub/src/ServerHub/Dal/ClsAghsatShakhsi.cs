/*
 * Handles WebAghsatShakhsi records for the connections of one department. A save from a connection
 * is stored, answered to the sender, forwarded to the department's accounting connection and
 * pushed to its other non-accounting connections. Sync2ClientAsync brings a client up to date in
 * rounds of partitions. Each partition goes through an optional delete phase and then a modify
 * phase, and each phase waits for the client's answer packet. SendNotDeliveredAsync resends stored
 * records that are still marked as not sent. Two static dictionaries keyed by department id are
 * shared by every caller, and the single instance is reached only through AghsatShakhsiInstance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;

using Server.Core;
using Server.Core.Connection;

using ServerHub.Connection;
using ServerHub.Assistance;

namespace ServerHub.Dal
{
    public class ClsAghsatShakhsi : IEntity<WebAghsatShakhsi>
    {
        /// <summary>
        /// Maps a department id to the time UpdateDictionary was last called for it.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();
        /// <summary>
        /// Set to true for a department after a client save that carries data. Set to false when
        /// SendNotDeliveredAsync finds nothing left to send.
        /// </summary>
        private static ConcurrentDictionary<short, bool> dic_IsNewAghsatShakhsiExistsFromClient = new ConcurrentDictionary<short, bool>();

        /// <summary>
        /// The constructor is private, so the nested holder class creates the only instance.
        /// </summary>
        private ClsAghsatShakhsi() { }

        public static void UpdateDictionary(short DepId)
        {
            // The old entry is removed first because TryAdd does not overwrite. Without the
            // removal the first stored time would stay forever.
            dic_isModifiedDepartmentData.TryRemove(DepId, out _);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

        /// <summary>
        /// Connections outside the accounting family get null instead of a filtered list. Callers
        /// treat null as nothing visible to that connection.
        /// </summary>
        public async Task<IEnumerable<WebAghsatShakhsi>> ApplyAccessAsync(IEnumerable<WebAghsatShakhsi> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;

            return lst;
        }

        /// <summary>
        /// Returns the list unchanged for any token.
        /// </summary>
        public async Task<IEnumerable<WebAghsatShakhsi>> ApplyAccessAsync(IEnumerable<WebAghsatShakhsi> lst, Guid token)
        {
            return lst;
        }


        #region Singleton
        /// <summary>
        /// The instance is built on first access through the nested class, not when
        /// ClsAghsatShakhsi itself is first used.
        /// </summary>
        public static ClsAghsatShakhsi AghsatShakhsiInstance
        {
            get
            {
                return NestedAghsatShakhsi.AghsatShakhsiInstance;
            }
        }
        class NestedAghsatShakhsi
        {
            // Explicit static constructor to tell C# compiler
            // not to mark type as before field init
            static NestedAghsatShakhsi() { }

            internal static readonly ClsAghsatShakhsi AghsatShakhsiInstance = new ClsAghsatShakhsi();
        }
        #endregion

        /// <summary>
        /// Steps run in this order: persist and answer the sender, forward to accounting, broadcast
        /// to peers, set the department flag. Any failure except cancellation sends the sender a
        /// single failed SaveResponse instead.
        /// </summary>
        internal async Task AghsatShakhsiInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebAghsatShakhsi> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    List<SaveResponse> results;
                    // The null-conditional chain makes the comparison false when the event or its
                    // data is null, so nothing is saved.
                    if (e?.ConnectionData?.Count > 0)
                    {
                        // The cancellation token comes from the connection looked up by unique id.
                        // If that lookup returns null, the resulting exception goes to the general
                        // catch and the sender gets a failure response.
                        results = await Initializer.Dal.AghsatShakhsi.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.ConnectionData, e.Connection.Source, ConnectionManager.GetConnection(e.ConnectionUniqueId).cancellationToken);
                        // Each result is stamped with the incoming partition id before being sent
                        // back.
                        foreach (SaveResponse result in results) result.PartitionId = e.PartitionId;
                        // The save response is sent only when PacketManager returns true for this
                        // part of the multi-part packet.
                        if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                            ConnectionManager.GetConnection(e?.ConnectionUniqueId)?.SendPacketAsync(WebAghsatShakhsi.GenerateSaveResponse(results), Priority.ManagementPacket);
                    }

                    // A save that came from the accounting source is not sent back to accounting.
                    if (e?.Connection?.Source != ENSource.Accounting)
                        if (e.ConnectionData?.Count > 0)
                            ConnectionManager.GetAccountingConnection(e.Connection.DepId)?.SendPacketAsync(WebAghsatShakhsi.GenerateSaveRequest(e.ConnectionData));

                    if (e.ConnectionData?.Count > 0)
                    {
                        // Peers are other connections of the same department with a different
                        // HashId and a non-accounting source.
                        List<ClsConnectionData> lstcon = ConnectionManager.GetConnectionsData(e.Connection.DepId)?.Where(p => p?.HashId != e.Connection.HashId && p?.Source != ENSource.Accounting).ToList();
                        if (lstcon != null)
                        {
                            foreach (ClsConnectionData connection in lstcon)
                            {
                                // Null or disposed connections are skipped because IsDisposed !=
                                // false is true for both null and true. The connection that sent
                                // the save is also skipped.
                                if (connection?.IsDisposed != false || e.ConnectionUniqueId == connection.Guid)
                                    continue;

                                // For peers outside the accounting family this yields null, and
                                // that null is passed to GenerateReadResponse.
                                IEnumerable<WebAghsatShakhsi> lst = await this.ApplyAccessAsync(e.ConnectionData, connection);

                                connection.SendPacketAsync(WebAghsatShakhsi.GenerateReadResponse(lst));
                            }
                        }
                    }

                    if (e.ConnectionData?.Count > 0)
                    {
                        dic_IsNewAghsatShakhsiExistsFromClient.TryRemove(e.Connection.DepId, out _);
                        dic_IsNewAghsatShakhsiExistsFromClient.TryAdd(e.Connection.DepId, true);
                    }
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Logs the error and passes false to PacketManager for this part, then reports
                    // failure to the sender whatever part count was received.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    List<SaveResponse> results = new List<SaveResponse> { new SaveResponse { SaveResultStatus = false } };
                    InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);
                    ConnectionManager.GetConnection(e?.ConnectionUniqueId)?.SendPacketAsync(WebAghsatShakhsi.GenerateSaveResponse(results), Priority.ManagementPacket);
                }
                finally
                {
                    // Runs on success, failure and cancellation, so the packet is always marked as
                    // processed.
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.A87, e.PacketReferenceId);
                }
            }
        }

        /// <summary>
        /// Returns a cancelled-token error at once for a null, disposed or cancelled connection.
        /// Otherwise it runs the reset step if requested and then syncs modified partitions. The
        /// finally block always sends a sync-done response and writes one result line to sb.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection, string ConnectionUniqueId, StringBuilder sb, short maxParalel = 10)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (connection?.IsDisposed != false || connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (connection?.IsDisposed != false)
                    {
                        ret.AddReturnedValue(ReturnedState.WARNING, "connection is disposed");
                        return ret;
                    }

                    SyncInformation syncInfo = await connection.GetSyncInfoAsync();
                    // Null sync info is thrown and ends up as an error in ret through the catch
                    // below.
                    if (syncInfo == null) throw new Exception("connection.SyncInfo is null");

                    #region Check If Should Reset
                    // On reset the client gets the Guid of every record for the department that
                    // passes the access filter. A connection outside the accounting family gets an
                    // empty reset list, because the filter returns null.
                    if (syncInfo.AghsatShakhsiReset)
                    {
                        IEnumerable<WebAghsatShakhsi> aghsats = Initializer.Dal.AghsatShakhsi.GetAll(connection.DepId, connection.cancellationToken);
                        aghsats = await ApplyAccessAsync(aghsats, connection);

                        List<SyncResetItem> ResetItems = new List<SyncResetItem>();
                        if (aghsats?.Count() > 0)
                            foreach (WebAghsatShakhsi webAghsat in aghsats)
                                ResetItems.Add(new SyncResetItem() { Guid = webAghsat.Guid });

                        SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.AghsatShakhsi, cancellationToken: connection.cancellationToken);
                        connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.AghsatShakhsi, ResetItems),Priority.ManagementPacket);

                        // The reset is recorded as done only if the client's sync-done packet
                        // arrives.
                        if (await waiter.WaitForSyncDonePacket())
                            await Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.AghsatShakhsi, connection.cancellationToken);
                    }
                    #endregion
                    #region Sync Modified

                    // totalPartitions remembers every partition already handled, and each round
                    // syncs only partitions not seen before. Example: first query [1,2]; after
                    // syncing, the query returns [2,3], so the next round is [3] and the total
                    // becomes [1,2,3]. A later query returning [1,3] leaves nothing new, and the
                    // loop ends.
                    List<short> totalPartitions = new List<short>();
                    List<short> partitions = Initializer.Dal.AghsatShakhsi.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                    if (partitions != null && partitions.Any())
                    {
                        totalPartitions.AddRange(partitions);
                        while (partitions != null && partitions.Any())
                        {


                            // Checked before every round, so a connection dropped mid-sync stops
                            // with a warning rather than an error.
                            if (connection?.IsDisposed != false || connection.cancellationToken.IsCancellationRequested)
                            {
                                ret.AddReturnedValue(ReturnedState.WARNING, "connection is disposed or cancellRequsted");
                                return ret;
                            }


                            // The bool result is ignored. Progress depends only on what
                            // GetPartitions returns next.
                            await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel);
                            partitions = Initializer.Dal.AghsatShakhsi.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                            partitions = partitions?.Where(x => totalPartitions != null && !totalPartitions.Contains(x))?.ToList();
                            if (partitions != null) totalPartitions.AddRange(partitions);
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                finally
                {
                    // Sent even when an error occurred, so the client is not left waiting.
                    ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                    sb.AppendLine($"GhestShakhsiSyncResult:{!ret.HasError}");
                }
                return ret;
            }
        }

        /// <summary>
        /// Runs SyncPartitionAsync for each partition with at most maxParalel running at once.
        /// Example with maxParalel 10: adding the tenth task triggers a wait for any one to finish,
        /// and that task is removed, leaving nine before the next is added. Cancellation is
        /// rethrown; any other exception is logged and yields false.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            try
            {
                CancellationTokenSource cts = new CancellationTokenSource();

                if (partitions == null || partitions.Count <= 0)
                    return true;

                List<Task> tasks = new List<Task>();
                foreach (var partition in partitions)
                {
                    tasks.Add(SyncPartitionAsync(partition, connection));
                    if (tasks.Count >= maxParalel)
                    {
                        var t = (List<Task>)tasks;
                        var finishedTask = await Task.WhenAny(tasks);
                        t.Remove(finishedTask);
                        t = null;
                        finishedTask = null;
                    }
                }
                // Waits for the tasks that are still running after the loop.
                await Task.WhenAll(tasks);
                return true;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Syncs one partition. An empty partition is only recorded as synced. Otherwise records
        /// the access filter dropped are sent as deletes, and the visible records are sent as a
        /// read response. After the client confirms, the partition is recorded as synced with the
        /// time captured at the start.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {

                    // Captured before the partition is read, and passed to every SaveSyncedAsync
                    // call in this method.
                    DateTime syncing = DateTime.Now;
                    connection.cancellationToken.ThrowIfCancellationRequested();

                    IEnumerable<WebAghsatShakhsi> lst = Initializer.Dal?.AghsatShakhsi?.GetAll(connection.DepId, connection.HashId, partition, connection.cancellationToken);

                    #region if list Empty
                    if (lst == null || lst?.Count() <= 0)
                    {
                        ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.AghsatShakhsi, syncing, connection));
                        return ret;
                    }
                    #endregion

                    #region #9495
                    SyncInformation syncInfo = await connection.GetSyncInfoAsync();
                    #endregion

                    #region Deleted Document
                    // Deleted candidates are the records the access filter removed. With the
                    // ApplyAccessAsync shown, the filter returns either the same list, which
                    // leaves the set empty, or null, which makes it null.
                    IEnumerable<WebAghsatShakhsi> deletedLst = lst;
                    lst = await ApplyAccessAsync(lst, connection);

                    deletedLst = lst == null ? null : deletedLst?.Except(lst)?.ToList();
                    if (deletedLst?.Count() > 0)
                    {
                        // Only records reset after the client's last AghsatShakhsi sync time and
                        // marked Deleted or WaitingForDelete are sent.
                        deletedLst = deletedLst?.Where(p => p.ResetTime > syncInfo.AghsatShakhsi && (p.ServerStatus == ServerStatusForClient.Deleted || p.ServerStatus == ServerStatusForClient.WaitingForDelete))?.ToList();
                        if (deletedLst?.Count() > 0)
                        {
                            GetDeleteResponsePacket deletedwaiter = new GetDeleteResponsePacket(connection.HashId, (int)partition, cancellationToken: connection.cancellationToken, source: EntityPart.AghsatShakhsi);
                            // Web clients receive the full records; other sources receive only
                            // their Guids.
                            if (connection.Source == ENSource.Web)
                                connection.SendPacketAsync(WebAghsatShakhsi.GenerateDeleteRequest(deletedLst, (int)partition));
                            else
                                connection.SendPacketAsync(WebAghsatShakhsi.GenerateDeleteRequest(deletedLst.Select(p => p.Guid), (int)partition));

                            connection.cancellationToken.ThrowIfCancellationRequested();
                            // A missing delete confirmation aborts the partition only when
                            // ResetTimeFlag is set. Otherwise the modify phase still runs.
                            if (!await deletedwaiter.WaitForDeleteDonePacket())
                                if (Initializer.Dal.ResetTimeFlag)
                                {
                                    ret.AddReturnedValue(ReturnedState.ERROR, "DeleteWaiter TimeOut");
                                    return ret;
                                }
                        }
                    }
                    #endregion

                    #region Send Modify
                    // A null list here means the connection may see nothing, so the partition is
                    // recorded as synced without sending data.
                    if (lst == null || lst?.Count() <= 0)
                    {
                        ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.AghsatShakhsi, syncing, connection));
                        return ret;
                    }
                    connection.cancellationToken.ThrowIfCancellationRequested();

                    SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.AghsatShakhsi, cancellationToken: connection.cancellationToken);

                    connection.SendPacketAsync(WebAghsatShakhsi.GenerateReadResponse(lst, (int)partition, true));
                    // On timeout the partition is not recorded as synced, and an error is
                    // returned.
                    if (!await waiter.WaitForSyncDonePacket())
                    {
                        ret.AddReturnedValue(ReturnedState.ERROR, "WaitForSyncDonePacket timeOut");
                        return ret;
                    }

                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.AghsatShakhsi, syncing, connection));
                    #endregion
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // Each partition also sends a sync-done response, in addition to the one sent
                    // by Sync2ClientAsync.
                    ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }
                return ret;
            }
        }

        /// <summary>
        /// Fetches the Guids still marked as not sent for the department and sends each stored
        /// record as its own save request, one at a time. Guids whose record no longer exists are
        /// skipped.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {

                    List<Guid> notDelivered = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.AghsatShakhsi, connection.cancellationToken);
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    // When nothing is pending, the department flag is cleared to false before
                    // returning the information message.
                    if (notDelivered == null || notDelivered?.Count <= 0)
                    {
                        dic_IsNewAghsatShakhsiExistsFromClient.TryRemove(connection.DepId, out _);
                        dic_IsNewAghsatShakhsiExistsFromClient.TryAdd(connection.DepId, false);
                        return ret.AddInformation("هیچ قسط پرداختنی شخصی ای برای ارسال به حسابداری موجود نیست!");
                    }

                    foreach (Guid guid in notDelivered)
                    {
                        ret.AddInformation($"در حال ارسال قسط پرداختنی شخصی ({guid})");
                        connection.cancellationToken.ThrowIfCancellationRequested();

                        WebAghsatShakhsi aghsat = Initializer.Dal?.AghsatShakhsi?.Get(guid, connection.DepId);
                        if (aghsat == null) continue;

                        await connection.SendPacketAsync(WebAghsatShakhsi.GenerateSaveRequest(new List<WebAghsatShakhsi> { aghsat }));
                    }
                }
                catch (OperationCanceledException ex)
                {
                    // The exception is added to ret but then rethrown, so the caller sees the
                    // cancellation rather than ret.
                    ret.AddReturnedValue(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return ret;
            }
        }
    }
}
