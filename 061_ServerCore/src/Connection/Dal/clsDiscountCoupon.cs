/*
 * Handles discount coupon traffic between the server and a department's client connections. It
 * saves coupons that clients send and forwards the saved ones to other connections. It also syncs
 * stored partitions down to POS and website clients and resends coupons still listed as not
 * delivered. Instance_OnSaveRequest saves through the data layer and answers once PacketManager
 * approves. It then fans the saved items out, using ApplyAccessAsync to filter per connection.
 * Sync2ClientAsync repeatedly fetches partitions and runs SyncPartitionsAsync, which bounds
 * parallel SyncPartitionAsync calls; each of those waits for a sync-done packet before recording
 * the sync. SendUnsent, through SendAsync, waits for delivery per coupon, while
 * SendNotDeliveredAsync only sends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.TransferLayer;
using Server.Core.Assistance;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using System.Threading;
using System.Runtime.InteropServices;
using PacketParser.LogPacket;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// The class keeps no instance fields; all state lives in the connections and the data layer,
    /// so the one shared instance can serve many connections at the same time.
    /// </summary>
    public class clsDiscountCoupon : IEntity<WebDiscountCoupon>
    {
        /// <summary>
        /// Returns the object built by NestedCoupon's static constructor, which the runtime runs
        /// once, on the first access to NestedCoupon.
        /// </summary>
        public static clsDiscountCoupon Instance { get { return NestedCoupon.Instance; } }
        
        /// <summary>
        /// Filters coupons for one target connection. For connections outside the accounting
        /// family, and when an exception is caught, it returns null instead of a task; otherwise it
        /// returns an already completed task.
        /// </summary>
        public Task<List<WebDiscountCoupon>> ApplyAccessAsync(IEnumerable<WebDiscountCoupon> lst, IClsConnectionData connection)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    if (!connection.IsAccountingFamily)
                        return null;

                    // Non-accounting connections receive only items marked Add or Delete, while
                    // accounting connections get the list unchanged. For example, three coupons
                    // with statuses Add, Delete and any other status leave two.
                    if (connection.Source != ENSource.Accounting)
                    {
                        lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.Add || p.ServerStatus == ServerStatusForClient.Delete);
                    }
                    // A null list gives a completed task whose result is null.
                    return Task.FromResult(lst?.ToList());
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
                return null;
            }
        }
        internal async Task Instance_OnSaveRequest(object sender, ConnectionEventArgs<WebDiscountCoupon> e)
        {
            try
            {
                using (var monitor = new JaegerMonitor())
                {
                    // The packet is marked as processed before the event data is checked, so empty
                    // requests are marked too.
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.DiscountCoupon, 1, true);
                    if (e?.ConnectionData?.Any() ?? false)
                    {
                        // The empty list and the true flag are what remain if the save is
                        // cancelled: the reply then carries no items, and PacketManager still sees
                        // success.
                        var beforeReadPermission = new List<SaveResponse>();
                        var readPermission = true;
                        try
                        {
                            // The save runs under the cancellation token of the connection found
                            // by its unique id, so closing that connection can end the save early.
                            beforeReadPermission = await Server.Core.Assistance.Initializer.Dal.DiscountCoupon.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.Connection.Source, e.ConnectionData, ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);
                            // Every response gets the request's partition id so the reply matches
                            // the partition that was sent.
                            beforeReadPermission.ForEach(p => p.PartitionId = e.PartitionId);
                        }
                        catch (OperationCanceledException) { }
                        catch (Exception ex)
                        {
                            WebErrorLog.Instance.StartLog(ex);
                            // On failure, a single response with a false status is reported, and
                            // readPermission becomes false for PacketManager.
                            beforeReadPermission.Add(new SaveResponse()
                            {
                                SaveResultStatus = false
                            });
                            readPermission = false;
                        }
                        
                        // The save response is sent only when PacketManager returns true for this
                        // part, part count and reference id; readPermission tells it whether this
                        // part was saved.
                        if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, readPermission))
                        {
                            var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                            // The connection is looked up again because it may have closed during
                            // the save. A null or disposed connection ends the handler, which also
                            // skips the forwarding below.
                            if (connection?.IsDisposed ?? true)
                                return;
                            await connection.SendPacketAsync(WebDiscountCoupon.GenerateSaveResponse(beforeReadPermission), Priority.Low);
                        }

                        // Guids of the successfully saved responses are collected; the set gives
                        // fast lookups in the filter below. When none succeeded, nothing is
                        // forwarded.
                        var trueSaved = new HashSet<Guid>(beforeReadPermission?.Where(p => p.SaveResultStatus)?.Select(p => p.Guid));
                        if (!trueSaved?.Any() ?? true)
                            return;

                        // Only incoming coupons whose guid got a successful response are
                        // forwarded. For example, if five are sent and three are saved, three go
                        // on.
                        var truSavedInRet = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid)).ToList();
                        if (!truSavedInRet?.Any() ?? true)
                            return;

                        // Coupons saved from a non-accounting client of version 17 or higher go to
                        // the department's accounting connection as a save request, but only if
                        // its version is above 16. The send runs on a background task that is not
                        // awaited, so its errors do not reach this handler's catch.
                        if (e?.Connection?.Source != ENSource.Accounting && e.Connection.ClientVersion >= 17)
                        {
                            var accconnection = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                            if (accconnection != null)
                            {
                                if (accconnection?.ClientVersion > 16)
                                {
                                    _ = Task.Run(() => { return accconnection?.SendPacketAsync(WebDiscountCoupon.GenerateSaveRequest(truSavedInRet)); });
                                }
                            }
                        }

                        // Coupons saved from the accounting side are pushed as a read response to
                        // each live, non-accounting, accounting-family connection of version 17 or
                        // higher in the department.
                        if (e.Connection.Source == ENSource.Accounting)
                        {

                            var connections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?.Where(p => p != null &&
                                                                                                             !p.IsDisposed &&
                                                                                                             p.Source != ENSource.Accounting &&
                                                                                                             p.IsAccountingFamily &&
                                                                                                             p.ClientVersion >= 17);
                            if (!connections?.Any() ?? true)
                                return;

                            // Setting ServerStatus to Add lets the items pass the ApplyAccessAsync
                            // filter for non-accounting connections. These are the same objects
                            // the request carried, so the change is visible through
                            // e.ConnectionData as well.
                            foreach (var item in truSavedInRet)
                            {
                                item.DeliveryDate = DateTime.Now;
                                item.ServerStatus = ServerStatusForClient.Add;
                            }
                            foreach (var connection in connections)
                            {
                                if (connection?.IsDisposed ?? true)
                                    continue;

                                // Each connection gets its own filtered copy of the list before
                                // the send starts on a background task.
                                var dataForSend = await ApplyAccessAsync(truSavedInRet, connection);
                                if (dataForSend?.Any() ?? false)
                                    _ = Task.Run(() => { return connection.SendPacketAsync(WebDiscountCoupon.GenerateReadResponse(dataForSend, false, e.PartitionId)); });
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Syncs a department's coupons to POS, WebSite and PosMobile clients of version 17 or
        /// higher; all other connections get an empty result straight away.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection, string ConnectionUniqueId, short maxParalel = 5)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (connection.ClientVersion <= 16 || (connection.Source != ENSource.Pos && connection.Source != ENSource.WebSite && connection.Source != ENSource.PosMobile))
                return ret;
            
            try
            {
                if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // Without sync info the sync stops with an error. The finally block still sends
                // the sync-done response.
                if (await connection.GetSyncInfoAsync() == null)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "connection?.SyncInfo == null");
                    return ret;
                }

                // totalPartitions records every partition already handed to SyncPartitionsAsync,
                // so no partition is synced twice.
                var totalPartitions = new List<short>();
                var partitions = await Server.Core.Assistance.Initializer.Dal.DiscountCoupon.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                if (partitions != null && partitions.Any())
                {
                    totalPartitions.AddRange(partitions);

                    // Partitions are fetched again after each round, and any not already synced
                    // are synced too. This picks up partitions added while syncing was under way.
                    while (partitions != null && partitions.Any())
                    {
                        if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                            return ret;
                        }

                        // The boolean result is ignored; each partition logs its own failures.
                        _ = await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel);
                        if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                            return ret;
                        }

                        partitions = await Server.Core.Assistance.Initializer.Dal.DiscountCoupon.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                        // Partitions seen before are dropped. For example, a first fetch of 1 and
                        // 2 followed by a later fetch of 1, 2 and 3 leaves 3 for the next round. A
                        // later fetch that returns only seen partitions leaves an empty list and
                        // ends the loop.
                        partitions = partitions?.Where(x => !totalPartitions.Contains(x))?.ToList();
                        if (partitions != null)
                            totalPartitions.AddRange(partitions);
                    }
                }
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The sync-done response is sent on a background task whatever the outcome,
                // including early returns. It uses CancellationToken.None when the connection is
                // null.
                _ = Task.Run(() => { return ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? CancellationToken.None, connection); });
            }
            return ret;
        }
        /// <summary>
        /// Keeps at most maxParalel partition syncs in flight. Each call starts at once, and when
        /// the count reaches the limit, the first one to finish is removed. With a limit of 5 and 8
        /// partitions, adding the fifth makes it wait for one to finish, and WhenAll then awaits
        /// the rest. It returns true when done and false on cancellation or error.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            try
            {
                // A null or empty list counts as success.
                if (partitions == null || partitions?.Count <= 0)
                    return true;
                
                var tasks = new List<Task>();
                foreach (var item in partitions)
                {
                    tasks.Add(SyncPartitionAsync(item, connection));
                    if (tasks.Count >= maxParalel)
                        tasks.Remove(await Task.WhenAny(tasks));
                }
                await Task.WhenAll(tasks);
                return true;
            }
            catch (OperationCanceledException e) { }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return false;
        }

        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                
                // Versions below 17 throw here, which the general catch logs and records in the
                // result.
                if (connection.ClientVersion < 17)
                    throw new Exception("version" + connection.Version + " is less than 17!");

                // The time is captured before the partition is read and is later passed to
                // SaveSyncedAsync as the sync time.
                var syncing = DateTime.Now;
                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                var lst = await Server.Core.Assistance.Initializer.Dal.DiscountCoupon.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken);
                // The waiter is created before the read response is sent. It is keyed by context
                // guid, hash id, partition and entity part, so it is already waiting when the
                // client answers.
                using (var waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, partition, EntityPart.DiscountCoupon, 300000, connection.cancellationToken))
                {
                    
                    // An empty partition sends nothing and records no sync, but the finally block
                    // still sends a sync-done response.
                    if (lst?.Any() ?? false)
                    {
                        _ = Task.Run(() => { return connection.SendPacketAsync(WebDiscountCoupon.GenerateReadResponse(lst, true, partition), Priority.High); });
                        // A false result from the waiter is reported as a timeout, and the sync is
                        // not recorded.
                        if (!await waiter.WaitForSyncDonePacket())
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "waiter time out");
                            return ret;
                        }
                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        ret.throwExceptionIfError();
                        // The sync is recorded only after the client confirmed the partition and
                        // the token was not cancelled.
                        ret.AddReturnedValue(await Server.Core.Assistance.Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.DiscountCoupon, syncing, connection));
                    }
                }
            }
            catch(OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                // An exception with this message is rethrown as OperationCanceledException. It
                // leaves the method after the finally block runs and reaches SyncPartitionsAsync's
                // catch.
                if (ex.Message.Contains("Operation cancelled by user"))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Every partition sends its own sync-done response, in addition to the one
                // Sync2ClientAsync sends at the end.
                _ = Task.Run(() => { return ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection); });
            }
            return ret;
        }
        /// <summary>
        /// For accounting connections of version 24 or higher, sends each coupon listed as not
        /// sent, one by one, as a save request. Each send is awaited, but there is no wait for
        /// delivery confirmation. Guids whose coupon is no longer found are skipped.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (connection.Source != ENSource.Accounting || connection.ClientVersion <= 23)
                        return ret.AddInformation($"source({connection.Source}) is not accounting or version({connection.Version}) is less than 24");

                    var lst = await Server.Core.Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.DiscountCoupon, connection.cancellationToken);
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    foreach (var item in (lst ?? new List<Guid>()))
                    {
                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        var obj = await Server.Core.Assistance.Initializer.Dal.DiscountCoupon.GetAsync(item, connection.DepId);
                        if (obj != null)
                            await connection.SendPacketAsync(WebDiscountCoupon.GenerateSaveRequest(new List<WebDiscountCoupon>() { obj }));
                    }
                }
                catch (OperationCanceledException e)
                {
                    // Cancellation is recorded in the result and then rethrown, so callers see it
                    // as an exception.
                    ret.AddReturnedValue(e);
                    throw;
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.Instance.StartLog(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Resends not-delivered coupons for any connection of version 17 or higher. Each coupon
        /// runs SendAsync, which waits for delivery, and the results of all sends are merged into
        /// one result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendUnsent(ClsConnectionData connection, short maxParallelTask = 5)
        {
            var ret = new ReturnedSaveFuncInfo();
            using (var monitor = new JaegerMonitor(300000))
            {
                try
                {
                    if (connection.ClientVersion <= 16)
                        return ret;

                    var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                    var notDeliveryFiles = await Server.Core.Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.DiscountCoupon, connection.cancellationToken);
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (notDeliveryFiles == null || !notDeliveryFiles.Any())
                        return ret;

                    int timeOut = 180000;
                    foreach (var item in notDeliveryFiles)
                    {
                        if (connection is null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested || connection.DepId <= 0)
                            return ret.AddErrorTokenIsCancelled();

                        var tmp = await Server.Core.Assistance.Initializer.Dal.DiscountCoupon.GetAsync(item, connection.DepId);
                        var coupon = tmp;
                        // A coupon that no longer exists has its delivery-status row deleted so it
                        // is not retried. The loop continues if the connection is still usable and
                        // otherwise reports cancellation.
                        if (coupon == null)
                        {
                            await Server.Core.Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.DeleteAsync(connection.DepId, EntityPart.DiscountCoupon, item);
                            if (!(connection is null || connection.IsDisposed) && !connection.cancellationToken.IsCancellationRequested && connection.DepId > 0)
                                continue;

                            return ret.AddErrorTokenIsCancelled();
                        }

                        tasks.Add(Task.Run(() => { return SendAsync(coupon, connection, timeOut, Priority.Low); }));
                        // The check is "greater than", so up to maxParallelTask + 1 sends are in
                        // flight. With 5, adding the sixth makes it await one, record its result
                        // and remove it, which leaves five.
                        if (tasks.Count > maxParallelTask)
                        {
                            var t = await Task.WhenAny(tasks);
                            ret.AddReturnedValue(await t);
                            tasks.Remove(t);
                        }
                    }
                    // Results of the sends still running are added once all of them finish.
                    ret.AddReturnedValue(await Task.WhenAll(tasks));
                }
                catch (OperationCanceledException e)
                {
                    ret.AddReturnedValue(e);
                    throw;
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.Instance.StartLog(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Sends one coupon as a save request and waits for the client's delivery confirmation. The
        /// waiter's outcome, or any exception, goes into the result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendAsync(WebDiscountCoupon coupon, ClsConnectionData connection, int timeOutMiliSecond, Priority priority)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (connection is null || connection.IsDisposed)
                    return ret.AddErrorTokenIsCancelled();

                // A cancelled token returns an empty result rather than an error.
                if (ret.HasError || connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return ret;

                // The delivery waiter is registered before the packet is sent and is keyed by
                // context, coupon guid and entity part. The send itself runs on a background task
                // under the connection's token.
                using (var waiter = new DeliveryWaiter(connection.Context, coupon.Guid, EntityPart.DiscountCoupon, connection.cancellationToken))
                {
                    var pack = WebDiscountCoupon.GenerateSaveRequest(new List<WebDiscountCoupon>() { coupon });
                    _ = Task.Run(() => { return connection.SendPacketAsync(pack, priority, 0, connection.cancellationToken); });
                    var reWaiting = await waiter.WaitForDelivery(60000);
                    ret.AddReturnedValue(reWaiting);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Holds the single instance. The static constructor builds it on the first access to
        /// NestedCoupon, which happens through clsDiscountCoupon.Instance.
        /// </summary>
        private class NestedCoupon
        {
            internal static readonly clsDiscountCoupon Instance;

            static NestedCoupon()
            {
                Instance = new clsDiscountCoupon();
            }
        }
    }
}
