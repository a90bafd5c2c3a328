/*
 * Handles WebSanadPrint records for connected clients, through one shared instance. Incoming
 * batches are saved and answered to the sender, and successfully saved records are relayed between
 * the DepId's accounting connection and its other accounting-family connections. During sync,
 * Sync2ClientAsync pulls partition numbers from the data layer and hands them to
 * SyncPartitionsAsync, which runs SyncPartitionAsync in bounded parallel. Each partition send
 * waits for a sync-done packet before the partition is recorded as synced. SendNotDeliveredAsync
 * and SendUnsent resend records still listed as not sent, and SendUnsent waits for a delivery
 * confirmation per record through SendAsync.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using Server.Core.Connection.Dal;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Implements IEntity for WebSanadPrint; callers use the shared Instance rather than
    /// constructing it.
    /// </summary>
    public class clsSanadPrint : IEntity<WebSanadPrint>
    {

        /// <summary>
        /// Returns the instance held in a static readonly field of the nested class, so every
        /// caller shares one object.
        /// </summary>
        public static clsSanadPrint Instance => NestedSanadPrint.Instance;

        /// <summary>
        /// Filters records for one connection and wraps the result in a completed task.
        /// Non-accounting-family connections get null. An Accounting source gets every record. Any
        /// other source gets only records whose ServerStatus is kpack or Delivery. A null list
        /// yields null, and an exception is logged and also yields null.
        /// </summary>
        public Task<List<WebSanadPrint>> ApplyAccessAsync(IEnumerable<WebSanadPrint> lst, IClsConnectionData connection)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (connection.IsAccountingFamily == false) return Task.FromResult<List<WebSanadPrint>>(null);

                    if (connection.Source != ENSource.Accounting)
                    {
                        var xx = lst?.Count();
                        // Where is deferred, so the filter runs at ToList below, still inside the
                        // try.
                        lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.kpack || p.ServerStatus == ServerStatusForClient.Delivery);
                    }
                    var x = lst?.ToList();


                    return Task.FromResult(x);
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return Task.FromResult<List<WebSanadPrint>>(null);
                }
            }
        }

        /// <summary>
        /// Handles a save request. It saves the batch, answers the sender when PacketManager
        /// allows, then relays the successfully saved records to the other side of the same DepId.
        /// </summary>
        internal async Task Instance_OnSaveRequest(object sender, ConnectionEventArgs<WebSanadPrint> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // The packet is marked processed before the data is checked, so an empty
                    // request is also counted.
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebSanadPrint, 1, true);

                    // A null or empty batch does nothing further, and no response is sent.
                    if (e?.ConnectionData?.Any() is true)
                    {
                        List<SaveResponse> ret = new List<SaveResponse>();
                        bool dataIsValid = true;
                        try
                        {
                            // The cancellation token comes from the connection found by
                            // ConnectionUniqueId, so an ended connection can cancel the save.
                            ret = await Assistance.Initializer.Dal.SanadPrint.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.Connection.Source, e.ConnectionData, ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);

                            // Every response is stamped with the request's partition, so the
                            // client can tell which partition the results belong to.
                            foreach (var zz in ret)
                            {
                                zz.PartitionId = e.PartitionId;
                            }
                        }
                        catch (OperationCanceledException ex) { }
                        catch (Exception ex)
                        {
                            ex.StartLog();
                            // A failure yields one response with SaveResultStatus false and no
                            // record Guid, so nothing is relayed later.
                            ret.Add(new SaveResponse() { SaveResultStatus = false });
                            dataIsValid = false;
                        }

                        // The save response goes out only when PacketManager returns true for this
                        // part, its total, its reference id and the validity flag.
                        if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, dataIsValid))
                        {
                            var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                            // True when the connection is null or disposed, in which case the
                            // handler ends without replying or relaying.
                            if (connection?.IsDisposed != false)
                            {
                                return;
                            }

                            await connection.SendPacketAsync(WebSanadPrint.GenerateSaveResponse(ret), Priority.Sync, 0, CancellationToken.None);
                        }

                        // Collects the Guids of the records that saved successfully; these select
                        // which incoming records are forwarded.
                        var trueSaved = new HashSet<Guid>(ret?.Where(p => p.SaveResultStatus == true).Select(p => p.Guid));

                        //ارسال برای واحد حسابداری
                        var truSavedInRet = trueSaved?.Any() == true ?
                            e.ConnectionData.Where(p => trueSaved.Contains(p.Guid)).ToList() : null;

                        // Nothing was saved successfully, so there is nothing to relay.
                        if (truSavedInRet?.Any() is not true)
                        {
                            return;
                        }

                        // A non-accounting sender at client version 24 or higher forwards its
                        // saved records, as a save request, to the DepId's accounting connection.
                        if (e?.Connection.Source != ENSource.Accounting && e.Connection.ClientVersion >= 24)
                        {
                            var accconnection = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                            if (accconnection != null)
                            {
                                var x = accconnection?.ClientVersion;
                                var clientVersion = x == null ? null : (int?)x.Value;
                                var z = (int)23;
                                // The comparison with 23 admits accounting clients at version 24
                                // and up; a null version compares false, so nothing is sent.
                                if (clientVersion > z)
                                {
                                    // Fire-and-forget: the handler does not wait for the
                                    // accounting client.
                                    Task.Run(() => accconnection?.SendPacketAsync(WebSanadPrint.GenerateSaveRequest(truSavedInRet, 0), Priority.High, 0, CancellationToken.None));
                                }
                            }
                        }

                        // When the accounting client saved the records, they are pushed as read
                        // responses to the DepId's other live accounting-family connections at
                        // version 24 and up.
                        if (e.Connection.Source == ENSource.Accounting)
                        {
                            var connections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?
                                       .Where(p =>
                                       p != null &&
                                       p.IsDisposed == false &&
                                       p.Source != ENSource.Accounting &&
                                       p.IsAccountingFamily == true &&
                                       p.ClientVersion >= 24);
                            if (connections?.Any() is not true)
                            {
                                return;
                            }

                            // These are the same objects as in e.ConnectionData. They are stamped
                            // after SaveAsync has run, so the delivery date and status travel in
                            // the outgoing packets.
                            truSavedInRet.ForEach(p =>
                            {
                                p.DeliveryDate = DateTime.Now;
                                p.ServerStatus = ServerStatusForClient.Delivery;
                            });
                            foreach (var connection in connections)
                            {
                                if (connection?.IsDisposed != false)
                                {
                                    continue;
                                }
                                // Because the status was just set to Delivery, ApplyAccessAsync
                                // passes every record for these non-accounting connections. For
                                // example, 3 saved records give a 3-record read response.
                                var dataForSend = await ApplyAccessAsync(truSavedInRet, connection);
                                if (dataForSend?.Any() is true)
                                {
                                    Task.Run(() => connection.SendPacketAsync(WebSanadPrint.GenerateReadResponse(dataForSend, false, e.PartitionId), Priority.High, 0, CancellationToken.None));
                                }
                            }
                        }
                    }
                }
                catch (OperationCanceledException ex) { }
                catch (Exception ex)
                {
                    ex.StartLog();
                }
            }

        }

        /// <summary>
        /// Syncs stored partitions to a client. The client must be at version 24 or higher and its
        /// source must be ServiceHost, AccountingClosing or BourseVisitor. Otherwise an empty
        /// result is returned before the try, so no sync-done response is sent.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection, string connectionUniqueId, short maxParalel = 5)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            if (connection.ClientVersion <= 23 || (connection.Source != ENSource.ServiceHost && connection.Source != ENSource.AccountingClosing && connection.Source != ENSource.BourseVisitor)) return ret;
            if (connection.Source == ENSource.SamatSrv) return ret;
            try
            {
                if (connection == null || connection.IsDisposed != false || connection.cancellationToken.IsCancellationRequested == true)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                // Without sync info the method reports an error. Since this is inside the try, the
                // finally still sends sync-done.
                if (await connection.GetSyncInfoAsync() == null)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "connection?.SyncInfo == null");
                    return ret;
                }

                // Keeps every partition already handed out, so each later fetch syncs only new
                // ones. For example, fetches of {1,2}, then {1,2,3}, then {1,2,3} sync 1 and 2,
                // then 3, then stop on the empty list.
                List<short> totalPartitions = new List<short>();
                var partitions = await Assistance.Initializer.Dal.SanadPrint.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);

                if (partitions?.Any() == true)
                {
                    totalPartitions.AddRange(partitions);

                    // Loops while the latest fetch produced new partitions, because partitions can
                    // appear while earlier ones are being sent.
                    while (partitions != null && partitions.Any() == true)
                    {
                        if (connection == null || connection.IsDisposed != false || connection.cancellationToken.IsCancellationRequested == true)
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                            return ret;
                        }

                        await SyncPartitionsAsync(partitions, connection, connectionUniqueId, maxParalel);

                        if (connection == null || connection.IsDisposed != false || connection.cancellationToken.IsCancellationRequested == true)
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                            return ret;
                        }

                        if (connection == null || connection.IsDisposed != false)
                        {
                            return ret;
                        }


                        // Re-reads the partitions after each round and keeps only unseen numbers;
                        // a null fetch ends the loop.
                        partitions = (await Assistance.Initializer.Dal.SanadPrint.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken))?.Where(x => totalPartitions.Contains(x) == false).ToList();
                        if (partitions != null)
                            totalPartitions.AddRange(partitions);
                    }
                }

            }
            catch (OperationCanceledException ex) { ret.AddReturnedValue(ex); }
            catch (Exception ex) { ex.StartLog(); ret.AddReturnedValue(ex); }
            finally
            {
                // Runs in the background after success, error or cancellation alike, and falls
                // back to a default token when connection is null.
                Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection));
            }
            return ret;
        }

        /// <summary>
        /// Runs SyncPartitionAsync for each partition with at most maxParalel in flight. Once the
        /// list reaches that size, one finished task is awaited and removed before the next starts.
        /// With 5 and 8 partitions, the sixth starts only after one of the first five ends. Returns
        /// false on cancellation or error, and true otherwise, including for a null or empty list.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection, string connectionUniqueId, short maxParalel)
        {
            try
            {
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                if (partitions == null || partitions?.Count <= 0) return true;

                List<Task> tasks = new List<Task>();
                foreach (var p in partitions)
                {
                    tasks.Add(SyncPartitionAsync(p, connection));
                    if (tasks.Count >= maxParalel)
                    {
                        tasks.Remove(await Task.WhenAny(tasks));
                    }
                }
                // Waits for the tasks still in the list; the per-partition ReturnedSaveFuncInfo
                // results are not inspected.
                await Task.WhenAll(tasks);
                return true;
            }
            catch (OperationCanceledException ex) { return false; }
            catch (Exception ex)
            {
                ex.StartLog();
                return false;
            }
        }

        /// <summary>
        /// Sends one partition's records and waits for the client's sync-done packet, then records
        /// the partition as synced.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Versions below 24 are rejected with an exception, which the catch below logs
                // into the result.
                if (connection.ClientVersion < 24)
                {
                    throw new Exception("version" + connection.Version + " is less than 17!");
                }
                // Taken before the records are read, and passed to SaveSyncedAsync as the sync
                // time.
                DateTime syncing = DateTime.Now;
                if (connection.cancellationToken.IsCancellationRequested == true)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                var lst = await Assistance.Initializer.Dal.SanadPrint.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken);

                // Waits up to 300000 ms (five minutes) for the sync-done packet that matches this
                // context, hash, partition and entity.
                using (SyncDoneWaiter waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, partition, EntityPart.WebSanadPrint,
                    timeOut: 300000,
                    connection.cancellationToken))
                {
                    // An empty partition sends nothing and is not recorded as synced, though the
                    // finally still sends sync-done.
                    if (lst?.Any() == true)
                    {
                        // Sent in the background with no token, so only the waiter below bounds
                        // how long this method waits.
                        Task.Run(() => connection.SendPacketAsync(
                            WebSanadPrint.GenerateReadResponse(lst, true, partition),
                            Priority.RealTimeData, 0, CancellationToken.None));

                        // A false result means no sync-done arrived in time; the partition is then
                        // not recorded as synced.
                        if (await waiter.WaitForSyncDonePacket() == false)
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "waiter time out");
                            return ret;
                        }

                        if (connection.cancellationToken.IsCancellationRequested == true)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        ret.throwExceptionIfError();
                        ret.AddReturnedValue(await Assistance.Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.WebSanadPrint, syncing, connection));
                    }
                }
            }
            catch (OperationCanceledException ex) { ret.AddErrorTokenIsCancelled(); }
            catch (Exception ex)
            {
                // An exception with this message is turned into OperationCanceledException and
                // thrown out of the method after the finally runs.
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                ex.StartLog();
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // A sync-done response goes out for every partition attempt, including failed or
                // empty ones.
                Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection));
            }
            return ret;
        }

        /// <summary>
        /// For an accounting connection at version 24 or higher, sends each record listed as not
        /// sent for the DepId. Records are sent one at a time and each send is awaited, with no
        /// wait for delivery confirmation. Guids with no stored record are skipped.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (connection.Source != ENSource.Accounting || connection.ClientVersion <= 23)
                    {
                        return ret.AddInformation($"source({connection.Source}) is not accounting or version({connection.Version}) is less than 17");
                    }

                    var lst = await Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.WebSanadPrint, connection.cancellationToken);

                    if (connection.cancellationToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    // A null list is treated as empty.
                    foreach (var guid in lst ?? new List<Guid>())
                    {
                        if (connection.cancellationToken.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        var coupon = await Assistance.Initializer.Dal.SanadPrint.GetAsync(guid, connection.DepId);
                        if (coupon != null) await connection.SendPacketAsync(WebSanadPrint.GenerateSaveRequest(new List<WebSanadPrint>() { coupon }, 0), Priority.High, 0);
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
                    ex.StartLog();
                }
                return ret;
            }

        }

        /// <summary>
        /// Resends not-sent records to a client above version 16, whatever its source, and waits
        /// for a delivery confirmation per record through SendAsync. The merged results of the
        /// sends are returned.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendUnsent(ClsConnectionData connection, short maxParallelTask = 5)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            using (var monitor = new JaegerMonitor(timeout: 300000))
            {
                try
                {
                    if (connection.ClientVersion <= 16)
                    {
                        return ret;
                    }

                    List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                    var lst = await Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.WebSanadPrint, connection.cancellationToken);
                    if (connection.cancellationToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    if (lst?.Any() is not true)
                    {
                        return ret;
                    }
                    // 1000 * 60 * 3 = 180000 ms, that is three minutes.
                    var timeOut = 1000 * 60 * 3;
                    foreach (var guid in lst)
                    {
                        // Checked before every record, so a disposed or cancelled connection, or a
                        // DepId of zero or less, stops the loop with a cancellation error.
                        if ((connection?.IsDisposed != false) || connection.cancellationToken.IsCancellationRequested || connection.DepId <= 0)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        var coupon = await Assistance.Initializer.Dal.SanadPrint.GetAsync(guid, connection.DepId);
                        // A Guid whose record no longer exists has its delivery-status entry
                        // deleted, so it is not retried later.
                        if (coupon == null)
                        {
                            await Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.DeleteAsync(connection.DepId, EntityPart.WebSanadPrint, guid);
                            if (connection?.IsDisposed != false ||
                                connection.cancellationToken.IsCancellationRequested ||
                                connection.DepId <= 0)
                            {
                                return ret.AddErrorTokenIsCancelled();
                            }
                            continue;
                        }

                        tasks.Add(Task.Run(() => SendAsync(coupon, connection, timeOut, Priority.Sync)));

                        // The check is greater-than, so up to maxParallelTask + 1 sends are in
                        // flight; with 5, the seventh send starts only after one of the first six
                        // has finished. A finished task's result is merged into ret before it is
                        // removed.
                        if (tasks.Count > maxParallelTask)
                        {
                            var t = await Task.WhenAny(tasks);
                            ret.AddReturnedValue(await t);
                            tasks.Remove(t);
                        }
                    }
                    // Merges the results of the remaining sends.
                    ret.AddReturnedValue(await Task.WhenAll(tasks));
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    ex.StartLog();
                }
                return ret;
            }

        }

        /// <summary>
        /// Sends one record as a save request and waits for its delivery confirmation. A null or
        /// disposed connection yields a cancelled-token error. Cancellation yields an empty result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendAsync(WebSanadPrint coupon, ClsConnectionData connection, int timeOutMiliSecond, Priority priority)
        {

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (connection?.IsDisposed != false)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                if (ret.HasError == true || connection == null || connection.IsDisposed != false || connection.cancellationToken.IsCancellationRequested == true)
                {
                    return ret;
                }

                // The DeliveryWaiter is keyed by the connection context and the record's Guid. It
                // is created before the packet is queued.
                using (var waiter = new PacketParser.TransferLayer.Waiters.Accounting.Hesab.DeliveryWaiter(connection.Context, coupon.Guid, EntityPart.WebSanadPrint, connection.cancellationToken, 300000))
                {
                    var pack = WebSanadPrint.GenerateSaveRequest(new List<WebSanadPrint>() { coupon }, 0);
                    // Queued in the background with the connection's token; the outcome comes from
                    // the waiter, not from this send.
                    Task.Run(() => connection.SendPacketAsync(pack, priority, 0, connection.cancellationToken));
                    // Waits up to 60000 ms for delivery and merges the waiter's result into ret.
                    var sendResult = await waiter.WaitForDelivery(1000 * 60);
                    ret.AddReturnedValue(sendResult);
                }
            }
            catch (Exception ex) { ex.StartLog(); ret.AddReturnedValue(ex); }
            return ret;
        }
        /// <summary>
        /// Holds the single shared instance returned by Instance.
        /// </summary>
        private class NestedSanadPrint
        {
            internal static readonly clsSanadPrint Instance = new clsSanadPrint();
        }

    }
}
