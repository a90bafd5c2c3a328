/*
 * Handles ViewCheckM records for connected clients, both when a client saves them and when the
 * server pushes them to a client during sync. A save request is stored through the data layer,
 * answered to the sender and forwarded to other eligible connections of the same department. Sync
 * first optionally sends a reset list, then repeatedly fetches unsynced partitions and syncs them
 * concurrently, each partition waiting for the client's acknowledgement before being recorded as
 * synced. All access to the class goes through one lazily created shared instance.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core;
using Server.Core.Connection;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.TransferLayer;
using PacketParser.Assistance;
using PacketParser.LogPacket;

namespace Server.Core.Connection.Dal
{
    public class ClsViewCheckM : IEntity<WebViewCheckM>
    {
        /// <summary>
        /// Maps a department id to the time UpdateDictionary last ran for it; static, so it is
        /// shared across all connections.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();
        private static ConcurrentDictionary<short, Boolean> dic_IsNewViewCheckMExistsFromClient = new ConcurrentDictionary<short, Boolean>();



        /// <summary>
        /// Stamps the department with the current time; the key is removed first because TryAdd
        /// leaves an existing key unchanged and would keep the old time.
        /// </summary>
        public static void UpdateDictionary(short DepId)
        {
            DateTime dt;
            dic_isModifiedDepartmentData.TryRemove(DepId, out dt);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

        /// <summary>
        /// Private so the only instance is the one held by NestedViewCheckM.
        /// </summary>
        private ClsViewCheckM() { }

        public async Task<List<WebViewCheckM>> ApplyAccessAsync(List<WebViewCheckM> lst, ClsConnectionData connection, System.Threading.CancellationToken token)
        {
            return await ApplyAccessAsync(lst, await connection.GetUserAccInfoAsync());
        }

        /// <summary>
        /// Connections outside the accounting family get null, which callers treat as nothing to
        /// send: no forwarding on save, an empty reset list and no partition data in sync.
        /// </summary>
        public async Task<List<WebViewCheckM>> ApplyAccessAsync(IEnumerable<WebViewCheckM> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily) return null;
            return await ApplyAccessAsync(lst, await connection.GetUserAccInfoAsync());
        }

        /// <summary>
        /// Returns a list copy of the input, or null for a null input or when copying throws (the
        /// error is logged).
        /// </summary>
        public async Task<List<WebViewCheckM>> ApplyAccessAsync(IEnumerable<WebViewCheckM> lst, IUserAcc user)
        {
            using var __jaegerPerformance = new JaegerMonitor();

            try
            {
                return lst?.ToList();
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
        }

        #region Methods Related To ON Connection Event

        #region ViewCheckM
        public static ClsViewCheckM ViewCheckMInstance { get => NestedViewCheckM.ViewCheckMInstance; }

        /// <summary>
        /// The explicit static constructor keeps the nested type from being initialized early, so
        /// the instance is created on first use of ViewCheckMInstance.
        /// </summary>
        private class NestedViewCheckM
        {
            static NestedViewCheckM() { }
            internal static readonly ClsViewCheckM ViewCheckMInstance = new ClsViewCheckM();
        }

        internal async Task ViewCheckMInstance_OnSaveRequest(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebViewCheckM> e)
        {
            using var __jaegerPerformance = new JaegerMonitor();
            // Progress marker written into the error log on failure, showing how far the handler
            // got.
            var line = 0;

            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.ViewCheckM, 1, true);
                line = 1;
                // A null event or empty payload ends the handler without any reply to the client.
                if (!(e?.ConnectionData?.Any() ?? false))
                    return;
                line = 2;
                List<SaveResponse> ret = new List<SaveResponse>();

                line = 3;
                ret = await Initializer.Dal.ViewCheckM.SaveAsync(e.Connection.DepId, e.ConnectionData, e.Connection.Source,ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);
                line = 4;
                foreach (var saveResponse in ret)
                {
                    line = 5;
                    // Each save result carries the partition id of the incoming packet so the
                    // client can match the reply.
                    saveResponse.PartitionId = e.PartitionId;
                    line = 6;
                }
                line = 7;
                // The save response is sent only when PacketManager returns true for this part,
                // total and reference id.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    line = 8;
                    var _Connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                    _Connection?.SendPacketAsync(WebViewCheckM.GenerateSaveResponse(ret), Priority.High);
                    line = 9;
                }
                line = 10;
                if (e.ConnectionData?.Count > 0)
                {
                    line = 11;
                    var connections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId);
                    line = 12;
                    // Keeps other connections of the same department, dropping ones with the
                    // sender's HashId, Hub sources and client versions below 7.
                    connections = connections?.Where(p => p?.HashId != e.Connection.HashId && p?.Source != ENSource.Hub && p?.ClientVersion >= 7)?.ToList();
                    line = 130;
                        if (connections != null)
                        {
                            foreach (var Connection in connections)
                            {
                                line = 131;
                                // Also skips the sender by its Guid and any connection already
                                // disposed.
                                if (Connection != null && !Connection.IsDisposed && e.ConnectionUniqueId != Connection.Guid)
                                {
                                    var dataForSend = await ApplyAccessAsync(e.ConnectionData, Connection);
                                    line = 132;
                                    // Disposal is checked again because the connection may have
                                    // closed during the awaited access check.
                                    if (dataForSend?.Any() == true && !(Connection?.IsDisposed ?? true))
                                        Connection.SendPacketAsync(WebViewCheckM.GenerateReadResponse(dataForSend, 0, false), Priority.Normal);
                                }
                            }
                        }
                }
                line = 20;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // The logged line marker pinpoints the failing step, for example 3 means the save
                // call threw.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");

                // On any non-cancellation error the client still receives one failed save result,
                // and PacketManager is told the part failed.
                List<SaveResponse> ret = new List<SaveResponse>() { new SaveResponse() { SaveResultStatus = false } };
                InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);
                var _Connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                _Connection?.SendPacketAsync(WebViewCheckM.GenerateSaveResponse(ret), Priority.High);
            }
        }
        #endregion

        #endregion

        #region Sync Related Methods

        public async Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection, string ConnectionUniqueId, StringBuilder sb, short maxParalel = 10)
        {
            using var __jaegerPerformance = new JaegerMonitor();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A missing, disposed or cancelled connection stops the sync before any work and
                // is reported as cancelled.
                if (connection is null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (connection?.IsDisposed ?? true)
                {
                    ret.AddReturnedValue(ReturnedState.Cancelled, "disposed");
                    return ret;
                }
                var syncInfo = await connection.GetSyncInfoAsync();
                // Sync info drives both the reset decision here and the delete cut-off in
                // SyncPartitionAsync, so sync cannot proceed without it.
                if (syncInfo is null) throw new NullReferenceException("connection.SyncInfo is null|!");
                // On reset, the client gets the Guids of every record it may see, then the server
                // waits up to 300000 ms for its sync-done reply before recording the reset as
                // done.
                if (syncInfo.ViewCheckMReset)
                {
                    var viewCheckMs = Initializer.Dal.ViewCheckM.GetAll(connection.DepId, connection.cancellationToken);
                    viewCheckMs = await ApplyAccessAsync(viewCheckMs, connection);
                    List<SyncResetItem> ResetItems = new List<SyncResetItem>();
                    if (viewCheckMs?.Count() > 0)
                    {
                        foreach (var item in viewCheckMs)
                            ResetItems.Add(new SyncResetItem() { Guid = item.Guid });
                    }
                    SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.ViewCheckM, 300000, connection.cancellationToken);
                    connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.ViewCheckM, ResetItems), Priority.High);
                    if (await waiter.WaitForSyncDonePacket())
                        await Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.ViewCheckM, connection.cancellationToken);
                }

                // Accumulates every partition already handled so later queries only yield new
                // ones; for example [1,2] then [2,3] syncs 3 next, and an empty result ends the
                // loop.
                var totalPartitions = new List<short>();
                var partitions = Initializer.Dal.ViewCheckM.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);

                if (partitions != null && partitions.Any())
                {
                    totalPartitions.AddRange(partitions);

                    while (partitions != null && partitions.Any())
                    {
                        if (connection is null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        {
                            ret.AddReturnedValue(ReturnedState.Cancelled, "connection is disposed or cancellRequsted");
                            return ret;
                        }
                        // Partitions that fail are not retried here because they stay in
                        // totalPartitions.
                        await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel);
                        partitions = Initializer.Dal.ViewCheckM.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                        partitions = partitions?.Where(x => totalPartitions != null && !totalPartitions.Contains(x))?.ToList();
                        if (partitions != null)
                            totalPartitions.AddRange(partitions);
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs even after an error or early return; failures in sending the sync-done
                // reply are ignored.
                try { ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection); }
                catch { }

                // Records in the caller's log whether the whole ViewCheckM sync finished without
                // errors.
                sb.AppendLine($"CheckMSyncResult:{!ret.HasError}");
            }
            return ret;
        }

        /// <summary>
        /// Returns false only when a non-cancellation exception escapes; individual partition
        /// results are not inspected.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions,ClsConnectionData connection,string ConnectionUniqueId, short maxParalel)
        {
            try
            {
                using (CancellationTokenSource cancellationTokenSource = new CancellationTokenSource())
                {
                    if (partitions == null || partitions.Count <= 0)
                        return true;

                    List<Task> ret = new List<Task>();

                    using (var enumerator = partitions.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            var partition = enumerator.Current;

                            // Keeps at most maxParalel partition syncs running: with 10 and 25
                            // partitions, each add beyond the tenth first waits for one running
                            // task to finish.
                            ret.Add(SyncPartitionAsync(partition, connection));
                            if (ret.Count >= maxParalel)
                            {
                                // WhenAny returns the completed task without throwing, so a failed
                                // partition only surfaces later if still in the list for WhenAll.
                                var res_when_any = await Task.WhenAny(ret);
                                ret.Remove(res_when_any);
                            }
                        }
                    }

                    await Task.WhenAll(ret);
                    return true;
                }

            }
            catch (OperationCanceledException) { throw; }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return false;
            }
        }

        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            using var __jaegerPerformance = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Captured before reading data and passed to SaveSyncedAsync as this partition's
                // sync time.
                DateTime syncing = DateTime.Now;
                connection.cancellationToken.ThrowIfCancellationRequested();

                var syncInfo = await connection.GetSyncInfoAsync();

                var lst = Initializer.Dal?.ViewCheckM?.GetAll(connection.DepId, connection.HashId, partition, connection.cancellationToken);
                // A partition with no records is marked synced straight away.
                if (lst is null || lst.Count() <= 0)
                {
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync((int)partition, EntityPart.ViewCheckM, syncing, connection));
                    return ret;
                }

                var deletedLst = lst;
                lst = await ApplyAccessAsync(lst, connection);
                // Items dropped by the access filter become deletion candidates; when the filter
                // returns null nothing is deleted.
                deletedLst = lst is null ? null : deletedLst?.Except(lst)?.ToList();
                if (deletedLst?.Count() > 0)
                {
                    // Only items reset after the client's last ViewCheckM sync time are sent for
                    // deletion.
                    deletedLst = deletedLst.Where(p => p.ResetTime > syncInfo.ViewCheckM).ToList();
                    if (deletedLst?.Count() > 0)
                    {
                        var deletedwaiter = new GetDeleteResponsePacket(connection.HashId, partition, 10000, connection.cancellationToken, EntityPart.ViewCheckM);
                        // CloudHubPlus clients receive the full records in the delete request,
                        // others only their Guids.
                        if (connection.Source == ENSource.CloudHubPlus)
                            connection.SendPacketAsync(WebViewCheckM.GenerateDeleteRequest(deletedLst, partition), Priority.Low);
                        else
                            connection.SendPacketAsync(WebViewCheckM.GenerateDeleteRequest(deletedLst.Select(p => p.Guid).ToList(), partition), Priority.Low);
                        connection.cancellationToken.ThrowIfCancellationRequested();
                        // The delete reply has 10000 ms; a timeout aborts the partition only when
                        // ResetTimeFlag is set, otherwise syncing continues.
                        if (!await deletedwaiter.WaitForDeleteDonePacket())
                            if (Initializer.Dal.ResetTimeFlag)
                            {
                                ret.AddReturnedValue(ReturnedState.Cancelled, "DeleteWaiter TimeOut");
                                return ret;
                            }
                    }
                }
                // If the filter left nothing to send, the partition is marked synced without a
                // read response.
                if (!(lst?.Any() ?? false))
                {
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync((int)partition, EntityPart.ViewCheckM, syncing, connection));
                    return ret;
                }

                connection.cancellationToken.ThrowIfCancellationRequested();

                // The client has 300000 ms to confirm the partition; on timeout the partition is
                // returned as cancelled and SaveSyncedAsync is not called for it.
                SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, partition, EntityPart.ViewCheckM, 300000, connection.cancellationToken);
                connection.SendPacketAsync(WebViewCheckM.GenerateReadResponse(lst, partition, true), Priority.Low);
                if (!await waiter.WaitForSyncDonePacket())
                {
                    ret.AddReturnedValue(ReturnedState.Cancelled, "WaitForSyncDonePacket timeOut");
                    return ret;
                }
                ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync((int)partition, EntityPart.ViewCheckM, syncing, connection));
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Sends a sync-done response after every partition, whatever the outcome, ignoring
                // any failure in sending it.
                try { ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection); }
                catch { }
            }

            return ret;

        }
        #endregion
    }

}
