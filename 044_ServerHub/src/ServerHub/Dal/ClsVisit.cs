/*
 * Moves visit records between the hub, each department's accounting connection and its other
 * client connections. Incoming save requests are stored through Initializer.Dal.Visit and answered
 * with a save response. Records from other sources are then forwarded to the department's
 * accounting connection. Records from accounting are pushed to the other connections, filtered
 * through ApplyAccessAsync. Sync2Client sends a Guid reset list when the sync info asks for one,
 * then streams visits partition by partition, waiting for a sync-done acknowledgement before
 * recording each partition as synced. SendNotDeliveredAsync resends visits that the delivery
 * status store lists as not sent, and the single shared instance is reached through VisitInstance.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Classes.Entities.Crypto;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Functions.Extensions;
using PacketParser.LogPacket;
using PacketParser.Proxies.Interfaces;
using PacketParser.TransferLayer;
using Prometheus;
using ServerHub.Connection;
using Server.Core;
using Server.Core.Connection;
using Serilog;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using WebSmsStandard;

namespace ServerHub.Dal
{
    /// <summary>
    /// Stateless apart from the two static dictionaries, so the one instance exposed by
    /// VisitInstance can serve every connection at once.
    /// </summary>
    public class ClsVisit : IEntity<WebVisit>
    {

        /// <summary>
        /// Private so the only instance is the one NestedVisit creates.
        /// </summary>
        private ClsVisit()
        {
        }


        /// <summary>
        /// Per department id, the local time of the latest UpdateDictionary call; static, so it is
        /// shared by every caller in the process.
        /// </summary>
        private static readonly ConcurrentDictionary<short, DateTime> _dicIsModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();
        /// <summary>
        /// Per department id, a flag that SendNotDeliveredAsync resets to false once no undelivered
        /// visits remain for that department.
        /// </summary>
        private static readonly ConcurrentDictionary<short, bool> _dicIsNewVisitExistsFromClient = new ConcurrentDictionary<short, bool>();


        /// <summary>
        /// Removes and then adds so the entry ends up holding the current time; TryAdd alone would
        /// keep an older value already stored for the same department.
        /// </summary>
        public static void UpdateDictionary(short depId)
        {
            _dicIsModifiedDepartmentData.TryRemove(depId, out DateTime _);
            _dicIsModifiedDepartmentData.TryAdd(depId, DateTime.Now);
        }

        /// <summary>
        /// Returns the list unchanged for connections whose IsAccountingFamily is true and null for
        /// all others, and callers read null as nothing to send. Nothing is awaited, so it
        /// completes synchronously, and an exception is logged and also yields null.
        /// </summary>
        public async Task<IEnumerable<WebVisit>>
            ApplyAccessAsync(IEnumerable<WebVisit> lst, IClsConnectionData connection
            )
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (connection.IsAccountingFamily == false)
                    return null;
                return lst;
            }

            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        internal async Task VisitInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebVisit> e)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {


                // Counts one visit packet as processed before any checks, so the count includes
                // batches that later fail or are ignored.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Visit, 1);



                // When there is no data, no connection or no positive department id, nothing is
                // saved and no response of any kind is sent.
                if (e?.ConnectionData != null && e.ConnectionData.Count > 0 && e?.Connection != null &&
                    e?.Connection?.DepId > 0)
                {
                    var cn = e.Connection.cancellationToken;
                    var responseObjects = new List<SaveResponse>();
                    // The cancellation token comes from the connection looked up by
                    // ConnectionUniqueId. If that lookup returns null, the call throws, and the
                    // generic catch sends a failure response.
                    responseObjects = await Initializer.Dal.Visit.Save(e.Connection.DepId, e.Connection.HashId,
                        e.ConnectionData, e.Connection.Source,
                        ConnectionManager.GetConnection(e.ConnectionUniqueId).cancellationToken);

                    // Each response carries the partition id of the incoming packet, so the sender
                    // can match the answers to the batch it sent.
                    responseObjects.ForEach(prd => prd.PartitionId = e.PartitionId);

                    // PacketManager receives this part's number, the total part count and the
                    // reference id, and the save response is sent only when it returns true.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        var con = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                        con?.SendPacketAsync(
                            PacketParser.Entities.WebVisit.GenerateSaveResponse(responseObjects),
                            Priority.Guarante);
                    }

                    // The save gives a record without a Guid a new one, so this check finds such a
                    // record only when the save stopped before reaching it. Throwing here skips the
                    // forwarding and sends a failure response through the catch below.
                    var lstNoGuid = e.ConnectionData.Where(prd => prd.Guid == Guid.Empty);

                    if (lstNoGuid?.Count() > 0)
                        throw new Exception("کالای دریافتی حاوی شناسه صفر یا منفی میباشد");

                    // Data saved from a non-accounting source is relayed to the department's
                    // accounting connection with the same partition id. If no accounting
                    // connection is open, the null-conditional call sends nothing.
                    if (e?.Connection?.Source != ENSource.Accounting)
                        if (e?.ConnectionData?.Count > 0)
                            ConnectionManager.GetAccountingConnection(e.Connection.DepId)?.SendPacketAsync(
                                PacketParser.Entities.WebVisit.GenerateSaveRequest(e.ConnectionData, e.PartitionId), Priority.MidleAndForward);


                    // Data from accounting fans out to every connection of the department except
                    // the sender's own HashId and other accounting sources.
                    if (e?.Connection?.Source == ENSource.Accounting && e?.ConnectionData?.Count > 0)
                    {

                        var ClientsConnectionData = ConnectionManager.GetConnectionsData(e.Connection.DepId)
                            ?.Where(p => p?.HashId != e.Connection.HashId)?.ToList();
                        if (ClientsConnectionData != null)
                        {
                            foreach (var con in ClientsConnectionData.Where(p => p.Source != ENSource.Accounting))
                            {
                                var lst = await ApplyAccessAsync(e.ConnectionData, con);
                                if (lst == null)
                                    continue;
                                // Sent as a read response with partition 0 and extraData false,
                                // unlike the partitioned read responses in Sync2Client.
                                con.SendPacketAsync(PacketParser.Entities.WebVisit.GenerateReadResponse(lst,
                                    partitionId: 0, extraData: false), Priority.MidleAndForward);
                            }
                        }

                    }
                    responseObjects = null;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so it is neither logged nor answered with a failure
                // response.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                // A single entry with SaveResultStatus false reports the whole batch as failed.
                var responseObjects = new List<SaveResponse>
                {
                    new SaveResponse
                    {
                        SaveResultStatus = false
                    }
                };
                // Passing false tells PacketManager this reference id ended in failure.
                InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);
                var socket = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                socket?.SendPacketAsync(WebVisit.GenerateSaveResponse(responseObjects), Priority.Guarante);
                responseObjects = null;
            }

        }

        /// <summary>
        /// Collects errors and warnings in ret instead of throwing. The line variable records the
        /// last step reached, and the generic catch writes it to the error log.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                line = 100;
                {
                    // A null connection counts as disposed.
                    if (connection?.IsDisposed ?? true)
                        return ret.AddError("connection is disposed!");

                    var syncInfo = await connection.GetSyncInfoAsync();
                    line = 101;

                    // A missing sync info forces a reset as well. For a connection that
                    // ApplyAccessAsync rejects, visits become null and the reset is sent with an
                    // empty list.
                    if (syncInfo?.VisitReset ?? true)
                    {
                        line = 5;
                        var visits = await Initializer.Dal.Visit.GetAllAsync(connection);
                        visits = await ApplyAccessAsync(visits, connection);

                        List<SyncResetItem> resetItems = new List<SyncResetItem>();
                        line = 10;
                        if (visits?.Count() > 0)
                        {
                            foreach (var item in visits)
                                resetItems.Add(new SyncResetItem { Guid = item.Guid });
                        }

                        line = 20;
                        // The waiter is created before the reset packet is sent, so it exists by
                        // the time the acknowledgement can arrive.
                        var waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.Visit, cancellationToken: connection.cancellationToken);
                        connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.Visit, resetItems), 
                            Priority.Guarante);
                        line = 25;
                        // The reset is recorded as done only when the acknowledgement arrives, and
                        // a failed wait does not stop the partition sync below.
                        if (await waiter.WaitForSyncDonePacket())
                            await Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.Visit, connection.cancellationToken);
                    }

                    line = 30;
                    var partitions = Initializer.Dal.Visit.GetPartitions(connection.DepId, connection.cancellationToken);
                    if (partitions?.Count > 0)
                    {
                        foreach (var partition in partitions)
                        {
                            line = 35;
                            // Ends quietly, with no error in ret, when the connection is gone or
                            // cancelled; the finally block still runs.
                            if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                                return ret;

                            // The time is taken before the partition is read and is saved as its
                            // sync time, so any change made while sending falls after it.
                            var syncing = DateTime.Now;
                            connection.cancellationToken.ThrowIfCancellationRequested();
                            var lst = await Initializer.Dal.Visit.GetAllAsync(connection, partition);
                            line = 40;
                            // An empty partition is skipped without being recorded, while a
                            // partition emptied by ApplyAccessAsync is recorded as synced just
                            // below.
                            if (lst == null || lst?.Count() <= 0)
                            {
                                continue;
                            }

                            lst = await ApplyAccessAsync(lst, connection);
                            if (lst == null || lst.Count() <= 0)
                            {
                                line = 45;
                                await Initializer.Dal.Sync.SaveSyncedAsync((int)partition, EntityPart.Visit, syncing, connection);
                                continue;
                            }

                            line = 50;
                            connection.cancellationToken.ThrowIfCancellationRequested();

                            var waiter = new SyncDoneWaiter(connection.HashId, (int)partition, EntityPart.Visit, cancellationToken: connection.cancellationToken);
                            connection.SendPacketAsync(
                                WebVisit.GenerateReadResponse(lst, (int)partition, true), 
                                Priority.Normal);

                            line = 55;
                            // Stops at the first partition that is not acknowledged and returns a
                            // warning. Later partitions are not sent this time, and earlier ones
                            // stay recorded as synced.
                            if (await waiter.WaitForSyncDonePacket() == false)
                            {
                                line = 56;
                                ret.AddReturnedValue(ReturnedState.Warning, "WaitForSyncDonePacket error");
                                return ret;
                            }
                            line = 60;
                            await Initializer.Dal.Sync.SaveSyncedAsync((int)partition, EntityPart.Visit, syncing, connection);
                        }
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is turned into an error entry here instead of being rethrown,
                // unlike in SendNotDeliveredAsync.
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
            finally
            {
                try
                {
                    // Runs on every exit path, early returns included, and is not awaited. A null
                    // connection makes this line throw, and the inner catch logs it.
                    ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }

            return ret;
        }


        /// <summary>
        /// The ConnectionUniqueId argument is not read; everything goes through connection.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string ConnectionUniqueId)
        {

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                var lst = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId,
                    EntityPart.Visit, connection.cancellationToken);
                connection.cancellationToken.ThrowIfCancellationRequested();
                // A null or empty result sets the department's flag to false and returns an
                // informational message.
                if (!lst?.Any() ?? true)
                {
                    _dicIsNewVisitExistsFromClient.TryRemove(connection.DepId, out bool _);
                    _dicIsNewVisitExistsFromClient.TryAdd(connection.DepId, false);

                    return ret.AddInformation("دلیوری جدیدی برای سینک با سرور موجود نمیباشد");
                }

                foreach (var guid in lst)
                {
                    ret.AddInformation($"در حال ارسال ویزیت به حسابداری Guid({guid})");
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    // A Guid whose visit no longer loads is skipped. Each visit goes out as its
                    // own save request, awaited in turn, so sends stay in list order.
                    var visit = Initializer.Dal.Visit.LoadData(guid);
                    if (visit == null)
                        continue;
                    await connection.SendPacketAsync(
                        PacketParser.Entities.WebVisit.GenerateSaveRequest(new List<WebVisit> { visit }),
                        Priority.MidleAndForward);
                }
            }
            catch (OperationCanceledException ex)
            {

                ret.AddReturnedValue(ex);
                // The exception is added to ret and then rethrown, so the caller sees the
                // cancellation and never gets ret back.
                throw;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return ret;
        }

        #region signletone
        /// <summary>
        /// The explicit static constructor in NestedVisit keeps the instance from being created
        /// until VisitInstance is first read.
        /// </summary>
        public static ClsVisit VisitInstance => NestedVisit.VisitInstance;

        private class NestedVisit
        {
            static NestedVisit() { }

            public NestedVisit() { }

            internal static readonly ClsVisit VisitInstance = new ClsVisit();
        }
        #endregion

    }





}
