/*
 * Moves WebDesc records through the hub. It saves the batches a connection sends and answers with
 * save responses, relays each batch to other connections of the same department, and pushes stored
 * records back to a client during sync. DescInstance_OnSaveRequest is the save path. Sync2Client
 * drives the sync path: it resets the client's set when asked, then walks partitions through
 * SyncPartitionsAsync, which runs SyncPartitionAsync with a cap on how many run at once.
 * SendNotDeliverd resends the records that the delivery-status store lists as not sent, and a
 * single shared instance is reached through DescInstance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ServerHub.Connection;
using Initializer;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using PacketParser.Utilities;
using Server.Core.Connection;
using Server.Core.Packets;

namespace ServerHub.Dal
{
    public class ClsDesc : Server.Core.IEntity<WebDesc>
    {

        #region Dictionary

        /// <summary>
        /// Maps a department id to the time UpdateDictionary last ran for it; being static, it is
        /// shared by every caller in the process.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> _dicIsModifiedDepartmentData =
        new ConcurrentDictionary<short, DateTime>();

        /// <summary>
        /// Holds a flag per department id; SendNotDeliverd stores false here when it finds nothing
        /// pending for that department.
        /// </summary>
        private static ConcurrentDictionary<short, bool> _dicIsNewDescExistsFromClient = new ConcurrentDictionary<short, bool>();

        public static void UpdateDictionary(short depId)
        {
            // Removing first lets TryAdd store the current time whether or not the key already
            // existed, since TryAdd alone never overwrites an existing entry.
            _dicIsModifiedDepartmentData.TryRemove(depId, out _);

            _dicIsModifiedDepartmentData.TryAdd(depId, DateTime.Now);
        }
        #endregion Dictionary

        /// <summary>
        /// Private so that the nested holder class is the only place an instance is created.
        /// </summary>
        private ClsDesc()
        {

        }
        /// <summary>
        /// The instance lives in a static field of a nested class, so it is built on first access
        /// to this property and not when ClsDesc itself is first touched.
        /// </summary>
        public static ClsDesc DescInstance => NestedDesc.DescInstance;

        private class NestedDesc
        {
            /// <summary>
            /// An explicit static constructor keeps the runtime from marking NestedDesc
            /// beforefieldinit, which ties creation of the instance to first use.
            /// </summary>
            static NestedDesc()
            {

            }
#pragma warning disable S3218 // Inner class members should not shadow outer class "static" or type members
            internal static readonly ClsDesc DescInstance = new ClsDesc();
#pragma warning restore S3218 // Inner class members should not shadow outer class "static" or type members
        }

        /// <summary>
        /// Returns null for connections outside the accounting family and the same list, unchanged,
        /// for the rest; callers treat null as nothing to send. The body awaits nothing, so it
        /// completes synchronously.
        /// </summary>
        public async Task<IEnumerable<WebDesc>?> ApplyAccessAsync(IEnumerable<WebDesc>? lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;

            return lst;
        }


        #region metode ffetch

        /// <summary>
        /// Handles a save request: stores the batch, answers the sender, and relays the batch
        /// depending on the sender's source. The line variable records the last step reached and is
        /// written to the error log if an exception occurs.
        /// </summary>
        internal async Task DescInstance_OnSaveRequest(object? sender, PacketParser.EventArgs.ConnectionEventArgs<WebDesc> e)
        {

            // A missing event or an empty batch is dropped without any response to the sender.
            if (e?.ConnectionData is null || e.ConnectionData.Count <= 0) return;

            IEnumerable<SaveResponse>? ret = new List<SaveResponse>();

            var _subSystemJaegerMonitor = new JaegerMonitor();

            int line = 1;

            ClsConnectionData? fallbackConnection;

            try
            {
                // Runs before validation, so the packet is marked processed even when the save
                // later fails.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Desc, 1, true);

                List<WebDesc> cd = e.ConnectionData;
                if (!cd.Any())
                    throw new Exception("Connection contains no element");

                // If no connection matches the unique id, the save call below throws
                // NullReferenceException, which the general catch turns into a failed save
                // response.
                fallbackConnection = ConnectionManager.GetConnection(e.ConnectionUniqueId);

                line = 2;

                e?.Connection?.cancellationToken.ThrowIfCancellationRequested();

                line = 3;
                // A missing connection or a department id of zero or less throws
                // OperationCanceledException, which is swallowed below, so the sender gets no
                // response at all.
                if (!(e?.Connection?.DepId > 0))
                    throw new OperationCanceledException();

                line = 4;
                e!.Connection!.cancellationToken.ThrowIfCancellationRequested();
                line = 5;
                // The department, hash, source and token for the save come from the connection
                // looked up by unique id, not from e.Connection.
                ret = await Initializer.Dal.Desc.Save(fallbackConnection.DepId, fallbackConnection.HashId, e.ConnectionData,
                    fallbackConnection.Source, fallbackConnection.cancellationToken);

                // Turning a null result into an exception routes it to the catch, which sends the
                // sender a failed response.
                if (ret is null)
                    throw new NullReferenceException(nameof(ret));

                foreach (SaveResponse item in ret)
                {
                    e.Connection.cancellationToken.ThrowIfCancellationRequested();
                    // Each response carries the partition id of the request it answers.
                    item.PartitionId = e.PartitionId;
                }

                line = 6;
                e.Connection.cancellationToken.ThrowIfCancellationRequested();
                //Sync Managment
                if (true == InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                {

                    e.Connection.cancellationToken.ThrowIfCancellationRequested();
                    //این بسته در آخر نوشته شده که متوجه بشویم چه زمانی باید بسته پس از تکمیل در این بخش بازگردانیده شود یا خیر
                    //Part
                    //TotalParts  
                    line = 7;
                    // The connection is looked up again after the save; if it is gone by then, the
                    // response is skipped and no error is raised.
                    var _fallbackSourceConnection = ConnectionManager.GetConnection(e.ConnectionUniqueId);

                    line = 8;
                    if (_fallbackSourceConnection is not null)
                        await _fallbackSourceConnection.SendPacketAsync(
                        WebDesc.GenerateSaveResponse(ret),
                                     Priority.High, cancellationToken: e.Connection.cancellationToken);

                    line = 9;
                }
                // Batches from any source other than POS are forwarded as a save request to the
                // department's accounting connection; the task is discarded, so failures there are
                // never seen by this method.
                if (e.Connection.Source != ENSource.POS)
                {
                    e.Connection.cancellationToken.ThrowIfCancellationRequested();
                    line = 10;
                    var _accountingconnection = ConnectionManager.GetAccountingConnection(e.Connection.DepId);
                    line = 11;
                    // A null connection counts as disposed through the ?? true, so the forward is
                    // skipped in both cases.
                    if (!(_accountingconnection?.IsDisposed ?? true))
                        _ = _accountingconnection!.SendPacketAsync(WebDesc.GenerateSaveRequest(e.ConnectionData, 0), Priority.High, cancellationToken: e.Connection.cancellationToken);
                    line = 12;
                    _accountingconnection = null;
                }

                line = 15;
                // Batches from POS go as read responses to every live, accounting-family, non-POS
                // connection of the same department.
                if (e.Connection.Source == ENSource.POS)
                {
                    var _fallbackHubConnections = ConnectionManager.GetConnectionsData(e.Connection.DepId)?.Where(p =>
                                 p is not null &&
                                 !p.IsDisposed &&
                                p.IsAccountingFamily &&
                                p.Source != ENSource.POS
                            );

                    if (_fallbackHubConnections?.Any() ?? false)
                        foreach (var _fallbackHubConnection in _fallbackHubConnections!)
                        {
                            // The Where filter is evaluated lazily, so each connection is checked
                            // for disposal again right before use.
                            if (_fallbackHubConnection?.IsDisposed ?? true) continue;
                            line = 17;
                            // The filter above keeps only accounting-family connections, so
                            // ApplyAccessAsync passes the batch through unchanged here.
                            IEnumerable<WebDesc>? descs = await DescInstance.ApplyAccessAsync(e.ConnectionData, _fallbackHubConnection);
                            if (descs is not null && descs.Any())

                                _ = _fallbackHubConnection.SendPacketAsync(
                                WebDesc.GenerateReadResponse(descs, 0, false),
                                Priority.Low, 0, _fallbackHubConnection.cancellationToken);
                            line = 18;
                            descs = null;
                        }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // Adds a false status after any responses already collected. If Save itself threw,
                // ret is still the empty list and the sender gets one false entry; if Save
                // returned three responses and a later step threw, it gets four, the last one
                // false.
                ret = (ret ?? Enumerable.Empty<SaveResponse>()).Append(new SaveResponse() { SaveResultStatus = false });
                // Reports the failure for this part to the sync packet manager, which the success
                // path calls with true.
                InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);

                ClsConnectionData? _fallbackConnection = ConnectionManager.GetConnection(e.ConnectionUniqueId);

                if (_fallbackConnection is not null)
                    await _fallbackConnection.SendPacketAsync(
                        WebDesc.GenerateSaveResponse(ret),
                        Priority.High, 0, default(CancellationToken));

                WebErrorLog.ErrorLogInstance.StartLog(ex, String.Format("Line:{0}", line));
                _fallbackConnection = null;
            }
            finally
            {
                _subSystemJaegerMonitor?.Dispose();
            }
        }

        /// <summary>
        /// Pushes the department's stored records to a client and collects errors in the returned
        /// info instead of throwing. At most maxParalel partitions (10 by default) are synced at
        /// the same time.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string? ConnectionUniqueId, short maxParalel = 10)
        {
            using var monitorLog = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();



            int line = 0;
            try
            {
                line = 1000;
                if (connection?.IsDisposed ?? true)
                    return ret.AddError("connection is disposed");

                line = 1001;

                // Log viewer connections take no part in this sync and get an empty result.
                if (connection.Source == ENSource.AppLogViewer) return ret;

                line = 100200;
                SyncInformation syncInfo = await connection.GetSyncInfoAsync();

                // The connection can be disposed while the sync info is awaited, so it is checked
                // again.
                if (null == connection || connection.IsDisposed)
                    return ret.AddErrorTokenIsCancelled();


                if (syncInfo == null) throw new NullReferenceException(nameof(syncInfo));

                line = 10021;

                // On a reset, the client receives the guid of every record it may see, read with
                // partition -1, and the reset is marked done only if the client confirms within
                // 300000 ms. For a non-accounting connection, ApplyAccessAsync yields null, so an
                // empty reset list is sent.
                if (syncInfo.DescReset)
                {
                    line = 5;
                    IEnumerable<WebDesc>? desc = Initializer.Dal.Desc.GetAll(connection, -1);
                    desc = await ApplyAccessAsync(desc, connection);
                    List<SyncResetItem> resetItems = new List<SyncResetItem>();

                    line = 10;
                    if (desc is not null && desc.Any())
                    {
                        foreach (WebDesc webDesc in desc)
                            resetItems.Add(new SyncResetItem() { Guid = webDesc.Guid });
                    }

                    line = 20;
                    SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.Desc, 300000, connection.cancellationToken);
                    _ = connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.Desc, resetItems), Priority.High);
                    line = 25;
                    if (await waiter.WaitForSyncDonePacket())
                        await Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.Desc, connection.cancellationToken);
                }
                line = 30;
                // Holds the partitions from the first query. After each round the partitions are
                // read again, the ones in this first list are dropped, and the loop goes on while
                // any others remain.
                List<short> totalPartitions = new List<short>();
                IEnumerable<short>? partitions = Initializer.Dal.Desc.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                line = 35;
                if (partitions?.Any().Equals(true) ?? false)
                {
                    line = 36;
                    totalPartitions.AddRange(partitions);
                    do
                    {
                        line = 40;
                        // Checked at the start of every round; once the connection is disposed or
                        // cancelled, the partial result is returned with an error added.
                        if (connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        {
                            line = 41;
                            ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                            return ret;
                        }
                        line = 45;
                        ret.AddReturnedValue(await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel));
                        partitions = Initializer.Dal.Desc.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken)?.Where(x => !totalPartitions.Contains(x));
                    }
                    while (partitions?.Any().Equals(true) ?? false);

                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, String.Format("Line:{0}", line));
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on every exit from the try, including the early returns, so the sync-done
                // response is sent whenever connection is not null, even if it is disposed.
                if (connection is not null)
                    _ = ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection, null);
            }
            return ret;
        }

#pragma warning disable S2325 // Methods and properties that don't access instance data should be static
        /// <summary>
        /// Starts one task per partition. Once maxParalel tasks are in flight it waits for any one,
        /// removes it and records its result before starting the next, then awaits the rest
        /// together. With 25 partitions and maxParalel 10, at most 10 run at once. With maxParalel
        /// of zero or less, each task is awaited right after it starts, so partitions run one at a
        /// time.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionsAsync(IEnumerable<short> partitions, ClsConnectionData connection, string? ConnectionUniqueId, short maxParalel)
#pragma warning restore S2325 // Methods and properties that don't access instance data should be static
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var token = new CancellationTokenSource();
                // A null or empty partition list returns an empty result.
                if (!partitions?.Any() ?? true)
                    return ret;

                List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();

                foreach (short partition in partitions!)
                {
                    tasks.Add(SyncPartitionAsync(partition, connection));
                    if (tasks.Count >= maxParalel)
                    {
                        Task<ReturnedSaveFuncInfo>? t = await Task.WhenAny(tasks);
                        tasks.Remove(t);
                        ret.AddReturnedValue(await t);
                    }
                }

                ret.AddReturnedValue(await Task.WhenAll(tasks));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Syncs one partition: loads its records, filters them through ApplyAccessAsync, sends
        /// them and waits for the client's sync-done reply, then records the partition as synced at
        /// the time taken when the method started.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            using var monitorLog = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();


            int line = 0;
            try
            {
                DateTime syncing = DateTime.Now;

                line = 5;
                connection.cancellationToken.ThrowIfCancellationRequested();
                IEnumerable<WebDesc>? descs = Initializer.Dal?.Desc?.GetAll(connection, partition);

                // A partition with no stored records returns without being recorded as synced.
                if (descs is null || descs.Count() <= 0)
                    return ret;

                descs = await ApplyAccessAsync(descs, connection);

                line = 10;
                if (descs?.Count().Equals(0).Equals(false) ?? false)
                {
                    line = 15;
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    // The client gets 20000 ms to confirm; on timeout the partition is left
                    // unrecorded and an error named TimeOut is returned.
                    SyncDoneWaiter waiter = new PacketParser.TransferLayer.SyncDoneWaiter(connection.HashId, partition, PacketParser.Entities.EntityPart.Desc, 20000, connection.cancellationToken);

                    line = 18;
                    _ = connection.SendPacketAsync(WebDesc.GenerateReadResponse(descs, partition, true),
                        PacketParser.Entities.Priority.Low);

                    if (!await waiter.WaitForSyncDonePacket())
                        return new ReturnedSaveFuncInfo(ReturnedState.Error, "TimeOut");
                }
                else
                {
                    // When the access filter leaves nothing, for example on a non-accounting
                    // connection, the partition is recorded as synced without any packet being
                    // sent.
                    line = 11;
                    await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.Desc,
                           syncing, connection);
                    return ret;
                }

                line = 20;
                await Initializer.Dal.Sync.SaveSyncedAsync(partition, PacketParser.Entities.EntityPart.Desc, syncing, connection);

            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, String.Format("Line:{0}", line));
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// Resends the department's undelivered records one by one as save requests, awaiting each
        /// send in order. It returns false only for errors other than cancellation, which are
        /// logged; cancellation is rethrown to the caller.
        /// </summary>
        public async Task<bool> SendNotDeliverd(ClsConnectionData connection, string? ConnectionUniqueId)
        {
            using var monitorLog = new JaegerMonitor();
            try
            {
                List<Guid>? ret = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.Desc, connection.cancellationToken);

                connection.cancellationToken.ThrowIfCancellationRequested();

                // With nothing pending, the department's flag is reset to false and the call
                // counts as success.
                if (ret is null || ret.Count <= 0)
                {
                    _dicIsNewDescExistsFromClient.TryRemove(connection.DepId, out _);
                    _dicIsNewDescExistsFromClient.TryAdd(connection!.DepId, false);
                    return true;
                }

                foreach (Guid item in ret)
                {
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    WebDesc? descItem = Initializer.Dal.Desc.LoadData(item);
                    // Guids whose record can no longer be loaded are skipped, and the rest are
                    // still sent.
                    if (descItem is null)
                        continue;

                    await connection.SendPacketAsync(WebDesc.GenerateSaveRequest(new List<WebDesc> { descItem }, 0),
                        Priority.Normal);
                }
                return true;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }

        }
    }
}
