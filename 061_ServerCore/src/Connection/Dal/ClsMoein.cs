/*
 * Handles one entity type, WebMoein, through a lazily created singleton. It saves incoming items,
 * answers the sender and forwards the saved items to other connections of the same department. It
 * also pushes full partition data to a client during sync, waiting for that client's sync-done
 * reply for each partition. It resends items recorded as not yet delivered to an accounting
 * client. Shared lookups go through ConnectionManager.Instance and the data layer under
 * Initializer.Dal.
 */
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.TransferLayer;
using PacketParser.LogPacket;

namespace Server.Core.Connection.Dal
{
    public class ClsMoein : IEntity<WebMoein>
    {
        #region SingleTon
        /// <summary>
        /// The explicit static constructor stops the type from being marked beforefieldinit, so the
        /// instance is built on the first read of MoeinInstance, and the runtime's type
        /// initialization ensures it is built once.
        /// </summary>
        private class NestedMoein
        {
            static NestedMoein() { MoeinInstance = new ClsMoein(); }
            internal static readonly ClsMoein MoeinInstance;  //NESTED METHOD FOR THREAD SAFE SINGLETON
        }
        public static ClsMoein MoeinInstance => NestedMoein.MoeinInstance;
        /// <summary>
        /// Private, so the nested holder is the only place an instance is created.
        /// </summary>
        private ClsMoein()
        { }
        #endregion SingleTon
        /// <summary>
        /// Saves the items in e. It sends a save response when PacketManager returns true for this
        /// part, then forwards the successfully saved items. An accounting connection receives
        /// items saved from any other source. Items saved from accounting fan out to the other
        /// eligible clients of the department.
        /// </summary>
        internal async Task MoeinInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebMoein> e)
        {
            using (var monitor = new PacketParser.Entities.JaegerMonitor("MoeinInstance_OnSaveRequest"))
            {
                ClsConnectionData accconnection;
                int line = 0;
                try
                {
                    // Runs before any check, so even an empty request is marked as processed.
                    PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Moein, (short)AccountActions.SaveRequest, true);
                    // An empty request returns here without sending any save response.
                    if (e?.ConnectionData.Count <= 0)
                        return;
                    // These counters only label where a failure happened in the logged message.
                    line = 1;
                    var LstSavedRetVal = new List<SaveResponse>();
                    line = 2;
                    var saveResult = true;
                    try
                    {
                        // Uses the live connection's token when the connection is still
                        // registered, otherwise a token that never cancels.
                        LstSavedRetVal = await Server.Core.Assistance.Initializer.Dal
                        .Moein.SaveAsync
                        (
                            e.Connection.DepId,
                            e.Connection.HashId,
                            e.Connection.Source,
                            e.ConnectionData,
                            ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.cancellationToken ?? new CancellationToken()
                        )
                        .ConfigureAwait(false);
                        // Each response entry carries the partition id of the request it answers.
                        foreach (var item in LstSavedRetVal)
                        {
                            item.PartitionId = e.PartitionId;
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // A cancelled save ends the handler silently: no response is sent and
                        // nothing is forwarded.
                        return;
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        // One failed entry is added so a response still goes out, and saveResult
                        // false is passed on to PacketManager.
                        LstSavedRetVal.Add(new SaveResponse() { SaveResultStatus = false });
                        saveResult = false;
                    }
                    if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, saveResult))
                    {
                        var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                        // The connection is fetched again because it may have closed during the
                        // save; a missing or disposed one throws, the outer catch swallows it, and
                        // forwarding is skipped.
                        if (connection?.IsDisposed ?? true)
                            throw new OperationCanceledException();
                        await connection
                        .SendPacketAsync
                        (
                            WebMoein.GenerateSaveResponse(LstSavedRetVal),
                            Priority.High
                        )
                        .ConfigureAwait(false);
                    }
                    // Only Guids whose SaveResultStatus is true are kept, so the single failed
                    // entry added in the catch never matches an item.
                    var trueSaved = new HashSet<Guid>
                    (
                        LstSavedRetVal
                        ?.Where(p => p.SaveResultStatus)
                        .Select(p => p.Guid)
                        ??
                        Array.Empty<Guid>()
                    );
                    if ((trueSaved?.Count ?? 0) <= 0)
                        return;
                    // Limits forwarding to the request's own items that were saved successfully.
                    var truSavedInRet = e.ConnectionData
                        .Where(p => trueSaved.Contains(p.Guid))
                        .ToList();
                    if (!truSavedInRet?.Any() ?? true)
                        return;

                    // For a non-accounting sender, the department's accounting connection gets a
                    // save request only if its client version is above 8 (9 forwards, 8 does not).
                    // The send runs in Task.Run and is not awaited, so its failures never reach
                    // this method's catch.
                    if (e?.Connection.Source != ENSource.Accounting)
                    {
                        accconnection = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                        var accVersion = accconnection?.ClientVersion;
                        if (accVersion != null && (accVersion > 8))
                            Task.Run(() =>
                                accconnection
                                ?.SendPacketAsync(WebMoein.GenerateSaveRequest(truSavedInRet), Priority.Low));
                    }

                    // An accounting sender's items go to the department's other live,
                    // accounting-family, non-accounting connections whose client version is at
                    // least 10.
                    if (e.Connection.Source == ENSource.Accounting)
                    {
                        var connections = ConnectionManager
                            .Instance
                            .GetConnectionsData(e.Connection.DepId)
                            ?.Where(p => (p != null) && !p.IsDisposed && (p.Source != ENSource.Accounting) && p.IsAccountingFamily && (p.ClientVersion >= 10));
                        if (connections == null || !connections.Any())
                            return;
                        foreach (var connection in connections)
                        {
                            if (connection?.IsDisposed ?? true)
                                continue;
                            // Filtering is done per target connection, so different targets can
                            // receive different subsets.
                            var dataForSend = await ApplyAccessAsync(truSavedInRet, connection).ConfigureAwait(false);
                            // A null result, from a non-accounting-family target or a failure
                            // inside ApplyAccessAsync, sends nothing; the send itself is not
                            // awaited.
                            if (dataForSend?.Any() ?? false)
                                Task.Run(() => connection.SendPacketAsync(WebMoein.GenerateReadResponse(dataForSend, false, e.PartitionId), Priority.Low));
                        }
                    }
                    LstSavedRetVal = null;

                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                }
            }
        }

        #region Sync
        /// <summary>
        /// Pushes every WebMoein partition of the department to the connection, repeating until a
        /// fresh partition read shows nothing new. Except for the Portal early exit, the finally
        /// block always queues a sync-done response and appends the result to sb.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, StringBuilder sb, short maxParalel = 10)
        {
            var ret = new ReturnedSaveFuncInfo();
            // This return happens before the try, so a Portal connection gets no sync-done packet
            // and no line in sb.
            if (connection?.Source == ENSource.Portal)
                return ret;
            int line = 0;
            try
            {
                try
                {
                    if ((connection == null) || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (connection.Source == ENSource.Portal)
                        return ret;
                    var SyncInfo = await connection.GetSyncInfoAsync().ConfigureAwait(false);
                    line = 1000;
                    if (SyncInfo == null)
                    {
                        line = 1001;
                        ret.AddReturnedValue(ReturnedState.Failed, "connection?.SyncInfo == null");
                        line = 1002;
                        return ret;
                    }
                    line = 1003;
                    var dep = await connection.GetDepartmentAsync().ConfigureAwait(false);
                    // A department without this flag ends with information only, so ret has no
                    // error and sb reports success.
                    if (!(dep?.SyncsKolMoeinTafsil ?? false))
                    {
                        line = 1004;
                        return ret.AddInformation($"({connection.DepName}) دپارتمان({connection.DepId}) حساب معین را سینک نمیکند");
                    }
                    line = 21;
                    var totalPartitions = new List<short>();
                    var totalPartitionsVal = await Server.Core.Assistance.Initializer.Dal.Moein.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken).ConfigureAwait(false);
                    if (totalPartitionsVal?.Any() ?? false)
                    {
                        totalPartitions.AddRange(totalPartitionsVal);
                        while (true)
                        {
                            // Disposal and cancellation are checked both before and after each
                            // pass, and either one ends the sync as failed.
                            if ((connection?.IsDisposed ?? true) || connection.cancellationToken.IsCancellationRequested)
                            {
                                ret.AddReturnedValue(ReturnedState.Failed, "connection is disposed or cancellRequsted");
                                return ret;
                            }
                            // A failed pass is recorded but does not stop the loop; later passes
                            // still run.
                            if (!await SyncPartitionsAsync(totalPartitionsVal, connection, ConnectionUniqueId, maxParalel).ConfigureAwait(false))
                                ret.AddReturnedValue(ReturnedState.Failed, "partition sync failed");
                            if ((connection?.IsDisposed ?? true) || connection.cancellationToken.IsCancellationRequested)
                            {
                                ret.AddReturnedValue(ReturnedState.Failed, "connection is disposed or cancellRequsted");
                                return ret;
                            }
                            line = 22;
                            if (connection == null || connection.IsDisposed)
                                return ret;
                            // After each pass the partitions are read again and only those absent
                            // from the partitions already read are kept. The loop ends once that read yields
                            // nothing new.
                            totalPartitionsVal = (await Server.Core.Assistance.Initializer.Dal.Moein.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken).ConfigureAwait(false))
                                ?.Where(x => !totalPartitions.Contains(x))?.ToList();
                            line = 24;
                            // Example: first read {1,2}; the next read {1,2,3} gives a pass over
                            // {3}; a third read {1,2,3} leaves nothing new and breaks.
                            if (!totalPartitionsVal?.Any() ?? true)
                                break;
                            totalPartitions.AddRange(totalPartitionsVal);
                        }
                    }
                }
                catch (OperationCanceledException ex) { ret.AddReturnedValue(ex); }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
            finally
            {
                // Not awaited; with no connection it runs with CancellationToken.None.
                Task.Run(
                    () => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? CancellationToken.None, connection)
                );
                // Written from HasError, so a run that returned early with only information still
                // reports true.
                sb.AppendLine($"MoeinSyncResult:{!ret.HasError}");
            }
        }

        /// <summary>
        /// Runs syncPartitionAsync over the partitions with at most maxParalel in flight and
        /// returns true only if none reported an error. With 25 partitions and maxParalel 10,
        /// adding the 10th waits for any one to finish before the next is added, and the last ones
        /// are drained by WhenAll. A value of 0 or less makes it run one at a time. An empty list
        /// returns true, and a thrown exception returns false.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            try
            {
                if (partitions == null || partitions?.Count <= 0)
                    return true;
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                var allOk = true;
                foreach (var part in partitions)
                {
                    tasks.Add(syncPartitionAsync(part, connection));
                    if (tasks.Count >= maxParalel)
                    {
                        var done = await Task.WhenAny(tasks);
                        tasks.Remove(done);
                        // A null result counts as a failure.
                        if ((await done)?.HasError ?? true)
                            allOk = false;
                    }
                }

                var results = await Task.WhenAll(tasks);
                return allOk && results.All(r => !(r?.HasError ?? true));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return false;
        }

        /// <summary>
        /// Sends one partition's full data to the client, waits for its sync-done reply and then
        /// records the partition as synced. The finally block always queues a sync-done response,
        /// even after a failure.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> syncPartitionAsync(short partition, ClsConnectionData connection)
        {
            var ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                // A client below version 10 throws here; the catch logs it and returns it as an
                // error.
                if (connection.ClientVersion < 10)
                    throw new Exception("version" + connection.Version + " is less than 10!");
                line = 25;
                // Captured before the read and passed to SaveSyncedAsync as the time of this sync.
                var syncing = DateTime.Now;
                line = 26;
                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                var lst = await Server.Core.Assistance.Initializer
                    .Dal
                    .Moein
                    .GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken, false)
                    .ConfigureAwait(false);
                // The waiter is created before the read response is sent, with a timeout value of
                // 5000 * 60 = 300000.
                using (var waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, partition, EntityPart.WebMoein, 5000 * 60, connection.cancellationToken))
                {
                    line = 30;
                    // An empty partition sends nothing and records no sync, yet returns without
                    // error.
                    if (lst?.Any() ?? false)
                    {
                        // The send is not awaited; success depends only on the waiter receiving
                        // the sync-done packet.
                        Task.Run(() => connection.SendPacketAsync(WebMoein.GenerateReadResponse(lst, true, partition), Priority.Normal));
                        if (!await waiter.WaitForSyncDonePacket().ConfigureAwait(false))
                        {
                            ret.AddReturnedValue(ReturnedState.Failed, "waiter time out");
                            return ret;
                        }
                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        line = 45;
                        ret.throwExceptionIfError();
                        ret.AddReturnedValue
                        (
                            await Server.Core.Assistance.Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.WebMoein, syncing, connection).ConfigureAwait(false)
                        );
                    }
                }
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                // This message is turned into a cancellation thrown out of the method;
                // SyncPartitionsAsync catches it and returns false.
                if (ex.Message.Contains("Operation cancelled by user"))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                Task.Run(
                    () => ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection)
                );
            }
            return ret;
        }
        /// <summary>
        /// Resends items listed as not delivered for this department, one awaited save request
        /// each, and only to an accounting client of version 10 or higher. Ids whose item no longer
        /// loads are skipped. Unlike the other methods here, cancellation is rethrown after being
        /// recorded.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId)
        {
            using (var monitor = new PacketParser.Entities.JaegerMonitor("SendNotDeliveredAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                int line = 0;
                try
                {
                    if (connection.Source != ENSource.Accounting || connection.ClientVersion < 10)
                        return ret.AddInformation($"source({connection.Source}) is not accounting or version({connection.Version}) is less than 10");
                    line = 1;
                    var notSendeds = await Server.Core.Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.WebMoein, connection.cancellationToken).ConfigureAwait(false);
                    line = 2;
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    line = 30;
                    // A null list from the store is treated as empty.
                    foreach (var item in notSendeds ?? new List<Guid>())
                    {
                        line = 4;
                        ret.AddInformation($"در حال ارسال معین({item}) به حسابداری.");
                        line = 5;
                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        line = 6;
                        var wmoein = await Server.Core.Assistance.Initializer.Dal.Moein.GetAsync(item, connection.DepId, false).ConfigureAwait(false);
                        line = 7;
                        if (wmoein != null)
                        {
                            line = 8;
                            await connection.SendPacketAsync(WebMoein.GenerateSaveRequest(new List<WebMoein>() { wmoein }), Priority.Low).ConfigureAwait(false);
                            line = 9;
                        }
                    }
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.Instance.StartLog(ex, $"#Line_{line}");
                }
                return ret;
            }
        }
        #endregion Sync

        /// <summary>
        /// Chooses which items a target connection may receive. It returns null for a
        /// non-accounting-family connection or on failure. An accounting connection gets every
        /// item, and any other connection gets only items whose ServerStatus is PartiallyCostCenter
        /// or Normal. A null lst returns null.
        /// </summary>
        public async Task<List<WebMoein>> ApplyAccessAsync(IEnumerable<WebMoein> lst, IClsConnectionData connection)
        {
            using (var monitor = new PacketParser.Entities.JaegerMonitor("ApplyAccessAsync"))
            {
                try
                {
                    if (!connection.IsAccountingFamily)
                        return null;
                    if (connection.Source != ENSource.Accounting)
                    {
                        lst = lst?.Where(p => (p.ServerStatus == ServerStatusForClient.PartiallyCostCenter) || (p.ServerStatus == ServerStatusForClient.Normal));
                    }
                    // The filter is lazy and runs here inside the try, so any failure while
                    // filtering is logged and turned into null.
                    return lst?.ToList();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    return null;
                }
            }
        }
    }
}
