/*
 * Handles product attribute data for a server hub in three flows. Incoming attribute lists are
 * saved, the sender gets a save response, and the successfully saved items are forwarded to the
 * department's accounting connection and to its other eligible connections. Sync2Client brings one
 * client up to date, with an optional full reset followed by a partition-by-partition transfer.
 * Each partition waits for the client's sync-done reply before it is marked synced.
 * SendNotDeliveredAsync resends items the delivery-status store lists as not yet sent to
 * accounting. All flows share one instance and the data layer reached through Initializer.Dal.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using Server.Core;
using Server.Core.Connection;
using EntitySync = PacketParser.Entities.Sync;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// The constructor is private, so the nested holder creates the only instance and callers reach
    /// it through ProductAttributeInstance.
    /// </summary>
    public class ClsProductAttribute : IEntity<WebProductAttribute>
    {
        #region شناساندن یک نمونه محدود از این کلاس

        /// <summary>
        /// The holder's static constructor runs the first time its field is read, so the instance
        /// is created lazily and once, guarded by the runtime's type initialization.
        /// </summary>
        private class NestedProductAttribute
        {
            internal static readonly ClsProductAttribute ProductAttributeInstance;

            static NestedProductAttribute()
            {
                ProductAttributeInstance = new ClsProductAttribute();
            }
        }

        public static ClsProductAttribute ProductAttributeInstance => NestedProductAttribute.ProductAttributeInstance;
        // The data layer's members this class names bare.
        private static IDalProductAttribute ProductAttribute => Initializer.Dal.ProductAttribute;
        /// <summary>
        /// These accessors read Initializer.Dal on every use, so they follow whatever data layer it
        /// holds at call time.
        /// </summary>
        private static IDalSync Sync => Initializer.Dal.Sync;
        private static IDalEntitiesDeliveryStatus DalEntitiesDeliveryStatus => Initializer.Dal.DalEntitiesDeliveryStatus;

        #endregion

        #region فیلدها

        private ClsProductAttribute()
        {
        }

        /// <summary>
        /// Maps a department id to the time its data was last marked modified, and UpdateDictionary
        /// writes it.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData =
            new ConcurrentDictionary<short, DateTime>();

        /// <summary>
        /// Saves the received list and replies to the sender once PacketManager allows it. It then
        /// sends the saved items onward: to accounting as a save request and to other connections
        /// as a read response. Cancellation propagates; any other failure is logged with the last
        /// progress marker.
        /// </summary>
        internal async Task ProductAttributeInstance_OnSaveRequest(object sender,
            ConnectionEventArgs<WebProductAttribute> e)
        {
            // Disposed in finally, so the monitor closes on every exit path, including early
            // returns.
            var monitor = new JaegerMonitor();
            // Progress marker for the error log. A failure after line = 4 but before line = 5 is
            // logged as "Line:4".
            var line = 0;

            try
            {
                #region فلاگ شد که دیگر این پکت به دست ما نخواهد رسید

                // The packet type is marked processed first, so an empty or failing packet still
                // counts as handled.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebProductAttribute, 1);

                #endregion

                line = 1;
                // An empty payload saves nothing and sends no reply.
                if (e?.ConnectionData.Count <= 0)
                    return;

                line = 2;
                var lstSaveResponses = new List<SaveResponse>();

                line = 3;
                var isSucceed = true;

                #region ذخیره اصل داده ها

                try
                {
                    line = 4;
                    // The connection's department, hash id and source go to the data layer with
                    // the list. The cancellation token comes from the registry entry found by the
                    // unique id.
                    lstSaveResponses = await ProductAttribute.SaveAsync(e.Connection.DepId,
                                                                     e.Connection.HashId, e.Connection.Source,
                                                                     e.ConnectionData,
                                                                     ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);

                    line = 5;

                    #region PartitionId را در هر پاسخ قرار می دهیم

                    // Each response carries the request's partition id so the sender can match it
                    // to the partition it sent.
                    foreach (var responce in lstSaveResponses)
                        responce.PartitionId = e.PartitionId;

                    #endregion

                    line = 6;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown rather than turned into a failed save response.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);

                    // One response with status false is added so the sender still receives a
                    // failure reply. isSucceed then reports the failure to PacketManager.
                    lstSaveResponses.Add(new SaveResponse
                    {
                        SaveResultStatus = false
                    });

                    isSucceed = false;
                }

                #endregion

                line = 15;

                #region مدیریت Part ارسال شده

                // PacketManager gets the part number, the total parts, the reference id and the
                // outcome. A reply goes out only when it returns true.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, isSucceed))
                    await ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)
                                           .SendPacketAsync(WebProductAttribute.GenerateSaveResponse(lstSaveResponses),
                                               Priority.Urgent);

                #endregion


                #region ارسال داده به دیگران

                // Only guids saved successfully are forwarded. If three items arrive and one
                // fails, tobeSent holds two; the HashSet keeps the filter lookup constant-time.
                var trueSaved = new HashSet<Guid>(lstSaveResponses?.Where(p => p.SaveResultStatus).Select(p => p.Guid));

                if (trueSaved?.Count <= 0)
                    return;

                var tobeSent = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid)).ToList();

                if (tobeSent == null || tobeSent.Count <= 0)
                    return;

                #region ارسال به حسابداری

                // Items that came from accounting are not echoed back to it. The accounting
                // connection must also report a ClientVersion above 8, and that send is not
                // awaited.
                if (e?.Connection.Source != ENSource.Accounting)
                    if (tobeSent.Count > 0)
                    {
                        var connectionAccounting =
                            ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                        if (connectionAccounting?.ClientVersion > 8)
                            connectionAccounting?.SendPacketAsync(
                                WebProductAttribute.GenerateSaveRequest(tobeSent));
                    }

                #endregion

                #region ارسال به منابع دیگر

                if (tobeSent.Count > 0)
                {
                    // Targets the department's other connections: not the sender (matched by
                    // HashId), not accounting (handled above), and only ClientVersion above 8.
                    var lstConnections =
                        ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)
                                         ?.Where(p => p?.HashId != e.Connection.HashId &&
                                                      p?.Source != ENSource.Accounting &&
                                                      p?.ClientVersion > 8)
                                         .ToList(); // در هنگام ارسال میافته به دستِ من حاضر ولی همون اظحظه خارج سیستم میشه و آماده نیست

                    if (lstConnections != null)
                        foreach (var connection in lstConnections)
                        {
                            // ApplyAccessAsync returns null for a connection outside the
                            // accounting family, so such a connection is skipped.
                            var result = await ApplyAccessAsync(tobeSent, connection);
                            if (result == null)
                                continue;

                            // The false flag here differs from the true used when a partition is
                            // sent during sync; the request's partition id travels with the items.
                            connection.SendPacketAsync(
                                WebProductAttribute.GenerateReadResponse(result, false, e.PartitionId));
                        }
                }

                #endregion

                #endregion
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
            finally
            {
                monitor.Dispose();
            }
        }

        /// <summary>
        /// Returns a new list with the same items for an accounting-family connection and null for
        /// any other; null input also gives null. Errors are logged and give null, and callers
        /// treat null as nothing to send.
        /// </summary>
        public async Task<List<WebProductAttribute>> ApplyAccessAsync(IEnumerable<WebProductAttribute> lst,
            IClsConnectionData connection)
        {
            var monitor = new JaegerMonitor();
            try
            {
                if (!connection.IsAccountingFamily)
                    return null;
                return lst?.ToList();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
            finally
            {
                monitor.Dispose();
            }
        }

        #endregion

        #region متدهای کمکی

        /// <summary>
        /// Removing and then adding leaves the entry holding the current time. Between the two
        /// calls the key is briefly absent for other readers.
        /// </summary>
        public static void UpdateDictionary(short DepId)
        {
            dic_isModifiedDepartmentData.TryRemove(DepId, out _);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

        #endregion

        #region Sync

        /// <summary>
        /// Optionally resets the client, then syncs partitions in rounds until no new partition
        /// appears. A sync-done response is sent in finally whatever the outcome. Errors are logged
        /// and returned in ret rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId,
            short maxParalel = 10)
        {
            var ret = new ReturnedSaveFuncInfo();
            var line = 0;
            try
            {
                // Stops before any work when the connection is gone or cancelled, and reports it
                // as a cancelled-token error.
                if (connection is null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                line = 1;
                var syncInfo = await connection.GetSyncInfoAsync();

                if (syncInfo == null)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "connection?.SyncInfo == null");
                    return ret;
                }

                line = 2;
                // Reset path: a fixed early lower bound loads the department's attributes from
                // that date on, and their guids are sent as a reset list. SyncDone is stored only
                // if the client confirms in time.
                if (syncInfo.ProductAttributeReset)
                {
                    #region برای همگام سازی با ResetSync

                    line = 5;
                    var prdatt = ProductAttribute.GetAll(connection.DepId, new DateTime(1900, 1, 1),
                            connection.cancellationToken);

                    line = 9;
                    var ResetItems = new List<SyncResetItem>();

                    line = 10;
                    if (prdatt?.Count > 0)
                        foreach (var pa in prdatt)
                            if (!(pa is null))
                                ResetItems.Add(new SyncResetItem {Guid = pa.Guid});


                    line = 15;
                    // The waiter is created before the reset packet goes out and listens for
                    // partition 0 of this entity, with a limit of 300000.
                    var waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.ProductAttribute, 300000,
                        connection.cancellationToken);

                    line = 16;
                    connection.SendPacketAsync(EntitySync.GenerateSyncReset(EntityPart.ProductAttribute, ResetItems),
                        Priority.Urgent);

                    line = 17;
                    if (await waiter.WaitForSyncDonePacket())
                        await Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.ProductAttribute,
                                      connection.cancellationToken);

                    line = 20;

                    #endregion
                }

                line = 21;
                #region همگام سازی با SyncDone

                // Holds every partition already handled in this call, so each is synced once even
                // though the list is queried again after each round.
                var totalPartitions = new List<short>();

                var partitions = ProductAttribute.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                if (partitions != null && partitions.Any())
                {
                    totalPartitions.AddRange(partitions);

                    // Example: a first query gives {1,2}, which are synced. The next gives
                    // {1,2,3}, filtered to {3}. A third gives {1,2,3}, filtered to empty, and the
                    // loop ends.
                    while (partitions != null && partitions.Any())
                    {
                        if (connection is null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                            
                            return ret;
                        }

                        await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel);

                        if (connection is null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");

                            return ret;
                        }

                        line = 22;
                        // This exit returns ret without adding an error entry.
                        if (connection is null || connection.IsDisposed)
                            return ret;
                        partitions = ProductAttribute.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                        
                        line = 23;
                        partitions = partitions?.Where(x => !totalPartitions.Contains(x))?.ToList();
                        if (partitions != null)
                            totalPartitions.AddRange(partitions);
                        
                        line = 24;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                try
                {
                    // Runs on every exit and is not awaited. Any exception, including a null
                    // connection here, is swallowed so the result still returns.
                    ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }
                catch
                {
                }
            }

            return ret;
        }

        /// <summary>
        /// Throttles partition syncs. Once maxParalel tasks are pending, it waits for any one to
        /// finish and removes it, so at most maxParalel run together; the rest are awaited at the
        /// end. It returns false after logging a non-cancellation error.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection,
            string ConnectionUniqueId, short maxParalel)
        {
            var cts = new System.Threading.CancellationTokenSource();
            try
            {
                if (partitions == null || partitions.Count <= 0)
                    return true;

                var parallel = new List<Task>();

                foreach (var partition in partitions)
                {
                    parallel.Add(syncPartitionAsync(partition, connection));
                    if (parallel.Count >= maxParalel)
                    {
                        // t refers to the same list as parallel, so removing the finished task
                        // frees a slot for the next partition.
                        var t = parallel;
                        var finishedTask = await Task.WhenAny(parallel);
                        t.Remove(finishedTask);
                    }
                }

                await Task.WhenAll(parallel);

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

        /// <summary>
        /// Sends one partition's items and waits for the client's sync-done reply before recording
        /// the partition as synced. Empty or filtered-out partitions are recorded without sending.
        /// A timeout returns an error and leaves the partition unrecorded.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> syncPartitionAsync(short partition, ClsConnectionData connection)
        {
            var ret = new ReturnedSaveFuncInfo();
            var line = 0;
            try
            {
                line = 25;
                // Taken before the read, so the recorded sync time is the moment the partition's
                // data was read.
                var syncing = DateTime.Now;

                line = 26;
                connection.cancellationToken.ThrowIfCancellationRequested();

                IEnumerable<WebProductAttribute> lst = ProductAttribute.GetAll(connection.DepId, connection.HashId, partition, connection.cancellationToken);
                
                // The waiter is set up for this partition before the data is sent, with the same
                // 300000 limit as the reset path.
                var waiter = new SyncDoneWaiter(connection.HashId, partition, EntityPart.ProductAttribute, 300000,
                    connection.cancellationToken);

                line = 30;
                // A partition with no items counts as synced straight away, and nothing is sent.
                if (lst == null || lst.Count() <= 0)
                {
                    ret.AddReturnedValue(
                        await Sync.SaveSyncedAsync(partition, EntityPart.ProductAttribute, syncing, connection),
                            ReturnedState.Success);

                    return ret;
                }

                connection.cancellationToken.ThrowIfCancellationRequested();
                // For a connection outside the accounting family this yields null, so the
                // partition is recorded as synced with nothing sent.
                lst = await ApplyAccessAsync(lst, connection);

                line = 35;
                if (lst == null || lst.Count() <= 0)
                {
                    ret.AddReturnedValue(
                        await Sync.SaveSyncedAsync(partition, EntityPart.ProductAttribute, syncing, connection),
                        ReturnedState.Success);
                    return ret;
                }

                line = 40;
                // Sent at low priority, and the true flag marks it as sync data for this
                // partition.
                connection.SendPacketAsync(WebProductAttribute.GenerateReadResponse(lst, true, partition),
                    Priority.Low);

                // If no sync-done reply arrives before the limit, the partition is not recorded as
                // synced.
                if (!await waiter.WaitForSyncDonePacket())
                {
                    ret.AddReturnedValue(ReturnedState.Error, "waiter time out");
                    return ret;
                }

                connection.cancellationToken.ThrowIfCancellationRequested();

                line = 45;
                ret.AddReturnedValue(
                    await Sync.SaveSyncedAsync(partition, EntityPart.ProductAttribute, syncing, connection),
                        ReturnedState.Success);
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
                return ret;
            }
            finally
            {
                try
                {
                    // A sync-done response is also sent after each partition, whether it succeeded
                    // or not; failures here are swallowed.
                    ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }
                catch
                {
                }
            }
        }

        #endregion

        #region Not Delivered

        /// <summary>
        /// Only an accounting connection is served. Each guid the delivery-status store lists as
        /// not sent is reloaded and sent as its own one-item save request, and guids whose record
        /// no longer exists are skipped.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection,
            string connectionUniqueId)
        {
            var monitor = new JaegerMonitor();
            try
            {
                var ret = new ReturnedSaveFuncInfo();

                try
                {
                    if (connection.Source != ENSource.Accounting)
                        return ret.AddInformation($"Source({connection.Source})<>Accounting");

                    var lst = await DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId,
                                                                 EntityPart.ProductAttribute,
                                                                 connection.cancellationToken);
                    connection.cancellationToken.ThrowIfCancellationRequested();

                    foreach (var guid in lst)
                    {
                        ret.AddInformation($"Sending productAttribute({guid}) to accounting.");

                        // Checked before each item, so a long backlog stops promptly once the
                        // connection is cancelled.
                        connection.cancellationToken.ThrowIfCancellationRequested();
                        var productAttribute = ProductAttribute.Get(guid, connection.DepId);
                        if (productAttribute == null)
                            continue;
                        await connection.SendPacketAsync(WebProductAttribute.GenerateSaveRequest(
                                                             new List<WebProductAttribute>
                                                                 {productAttribute}));
                    }
                }
                catch (OperationCanceledException ex)
                {
                    // The cancellation is recorded in ret and then rethrown, so callers still see
                    // the cancellation.
                    ret.AddReturnedValue(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
            finally
            {
                monitor.Dispose();
            }
        }

        #endregion
    }
}
