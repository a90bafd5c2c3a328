/*
 * Stores WebTax records sent by clients and passes them on to other connections of the same
 * department. A save request is written through Initializer.Dal.TaxClass. The sender is answered
 * once the packet manager allows it. Successfully saved items then go either to the department's
 * accounting connection or, when the accounting client sent them, to other accounting-family
 * connections, after filtering through ApplyAccessAsync. Sync2ClientAsync pushes stored partitions
 * to provider, agent and webservice clients a few at a time, waiting for each client's sync-done
 * packet before recording the sync. SendNotDeliveredAsync and SendUnsent resend records listed as
 * not sent for the department, and SendUnsent waits for a delivery acknowledgement per record.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Holds no instance fields, so the one shared instance can serve every connection; all state
    /// comes from the connection and event arguments passed into each method.
    /// </summary>
    public class clsTaxClass : IEntity<WebTax>
    {
        /// <summary>
        /// The static field lives in a nested class, so the instance is built the first time
        /// Instance is read, under the runtime's thread-safe type initialization.
        /// </summary>
        private class NestedTax
        {
            internal static readonly clsTaxClass Instance = new clsTaxClass();
        }
        public static clsTaxClass Instance
        {
            get
            {
                return NestedTax.Instance;
            }
        }

        /// <summary>
        /// Returns null instead of a task for connections outside the accounting family; the save
        /// handler only calls it with accounting-family connections. A non-accounting-source
        /// connection receives only items whose ServerStatus is SavedAndCashedOnServer or
        /// SyncedValue, while the accounting client receives the list unchanged. For example, items
        /// with statuses SyncedValue, another value and SavedAndCashedOnServer give two items to a
        /// non-accounting client and all three to the accounting client.
        /// </summary>
        public Task<List<WebTax>> ApplyAccessAsync(IEnumerable<WebTax> lst, IClsConnectionData connection)
        {
            using (new JaegerMonitor())
                try
                {

                    if (!connection.IsAccountingFamily)
                        return null;
                    if (connection.Source != ENSource.ClientexAccounting)
                    {
                        var x = lst?.Count() ?? 0;
                        lst = lst?.Where(p =>
                           p.ServerStatus == ServerStatusForClient.SavedAndCashedOnServer ||
                           p.ServerStatus == ServerStatusForClient.SyncedValue
                            );
                    }

                    // ToList runs the deferred filter inside the try, so a failure while filtering
                    // is logged here; a null lst yields a completed task whose result is null.
                    return Task.FromResult(lst?.ToList());
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    return null;
                }
        }




        /// <summary>
        /// Saves incoming tax records, answers the sender, and forwards the successfully saved
        /// records to the department's other connections depending on which side sent them.
        /// </summary>
        internal async Task Instance_OnSaveRequest(object sender, ConnectionEventArgs<WebTax> e)
        {


            using (new JaegerMonitor())
            {
                try
                {
                    // Runs before the data check, so even an event with no data is marked as
                    // processed.
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.TaxClass, 1, true);

                    // With null or empty data nothing is saved and no response is sent.
                    if (e?.ConnectionData?.Any() == true)
                    {
                        // If SaveAsync is cancelled, list stays empty and isSaved stays true, so
                        // the flow below goes on with no responses and nothing is forwarded.
                        var list = new List<SaveResponse>();
                        var isSaved = true;

                        //حالت عادی ارسال میگردد
                        try
                        {
                            // The cancellation token comes from the connection registered under
                            // ConnectionUniqueId; if GetConnection returns null, reading the token
                            // throws and the catch below handles it as a failed save.
                            list = await Initializer.Dal.TaxClass.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.Connection.Source, e.ConnectionData,
                                ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);

                            // Each response carries the PartitionId of the incoming event.
                            foreach (var item in list)
                                item.PartitionId = e.PartitionId;
                        }
                        catch (OperationCanceledException) { }
                        catch (Exception ex)
                        {
                            WebErrorLog.Instance.StartLog(ex);
                            // When SaveAsync throws, list is still the empty initial list, so the
                            // client gets a single failed response with no Guid and nothing is
                            // forwarded below.
                            list.Add(new SaveResponse()
                            {
                                SaveResultStatus = false
                            });
                            isSaved = false;
                        }

                        // A response goes out only when PacketManager returns true for this Part,
                        // TotalParts, PacketReferenceId and save outcome; otherwise the handler
                        // moves straight on to forwarding.
                        if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, isSaved)
                         )
                        {
                            // The connection is looked up again because it may have closed during
                            // the save; returning here also skips all forwarding below.
                            var connectionForSend = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                            if (connectionForSend == null || connectionForSend.IsDisposed)
                                return;

                            await connectionForSend.SendPacketAsync(WebTax.GenerateSaveResponse(list), Priority.Critial);
                        }

                        // Collects the Guids of responses marked as saved. For example, responses
                        // A true and B false forward only the incoming item whose Guid is A.
                        var trueSaved = new HashSet<Guid>(
                                list?.Where(p => p.SaveResultStatus)?.Select(p => p.Guid)
                               );
                        if (trueSaved.Any())
                        {
                            var truSavedInRet = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid)).ToList();

                            if (truSavedInRet.Any())
                            {
                                // A non-accounting sender at version 17 or later has its saved
                                // items pushed to the department's accounting connection, provided
                                // that connection's ClientVersion is above 16.
                                if (e.Connection.Source != ENSource.ClientexAccounting && e.Connection.ClientVersion >= 17)
                                {


                                    var accconnection = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                                    if (accconnection != null && accconnection?.ClientVersion > 16)
                                        Task.Run(() => accconnection?.SendPacketAsync(WebTax.GenerateSaveRequest(truSavedInRet, 0), Priority.Normal));

                                }

                                // When the accounting client is the sender, the saved items go to
                                // every live accounting-family connection of the department that
                                // is not itself the accounting source and runs version 17 or
                                // later.
                                if (e.Connection.Source == ENSource.ClientexAccounting)
                                {
                                    // This is a deferred query: Any and the foreach below each
                                    // enumerate GetConnectionsData's result again, which is why
                                    // each connection is checked for disposal again inside the
                                    // loop.
                                    var connecttions = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?
                                        .Where(p => p != null && !p.IsDisposed &&
                                        p.Source != ENSource.ClientexAccounting &&
                                        p.IsAccountingFamily && p.ClientVersion >= 17
                                    );

                                    //در صورتی که دریافت کنندگان همگی کلاینت حسابداری باشند
                                    //تحویل رسید داده میشود
                                    if (connecttions?.Any() == true)
                                    {

                                        // These are the same objects held in e.ConnectionData,
                                        // changed in place and only when at least one recipient
                                        // exists. Setting SavedAndCashedOnServer also makes every
                                        // item pass ApplyAccessAsync's filter for these
                                        // non-accounting connections.
                                        foreach (var item in truSavedInRet)
                                        {
                                            item.DeliveryDate = DateTime.Now;
                                            item.ServerStatus = ServerStatusForClient.SavedAndCashedOnServer;
                                        }

                                        foreach (var connection in connecttions)
                                        {
                                            // Skips null connections as well as disposed ones,
                                            // since a null IsDisposed also differs from false.
                                            if (connection?.IsDisposed != false)
                                                continue;


                                            var dataForSend = await ApplyAccessAsync(truSavedInRet, connection);
                                            // Each foreach iteration has its own connection
                                            // variable, so each queued send targets its own
                                            // connection.
                                            if (dataForSend?.Any() == true)
                                                Task.Run(() =>
                                                    connection.SendPacketAsync(WebTax.GenerateReadResponse(dataForSend, false, partitionId: e.PartitionId), Priority.Normal)
                                                );
                                        }

                                    }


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

        }


        /// <summary>
        /// Only Provider, Agent and Webservice clients above version 16 are synced; other clients
        /// get an empty result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection, string ConnectionUniqueId
                    , short maxParalel = 5)
        {
            var ret = new ReturnedSaveFuncInfo();
            // These early returns come before the try, so such clients receive no sync-done
            // response, unlike every return inside the try.
            if (
                 connection.ClientVersion <= 16 ||
                (connection.Source != ENSource.Provider &&
                    connection.Source != ENSource.Agent &&
                    connection.Source != ENSource.Webservice)
            )
            {
                return ret;
            }

            if (connection.Source == ENSource.ObserverSpecial)
                return ret;

            try
            {
                if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();

                }

                if (await connection.GetSyncInfoAsync() == null)
                {
                    ret.AddReturnedValue(ReturnedState.ERROR, "connection?.SyncInfo == null");
                    return ret;
                }

                List<short> totalPartitions = new List<short>();
                // Every partition fetched is remembered in totalPartitions. Later passes keep
                // only partitions missing from that list, and the loop ends once a pass
                // finds none.
                var partitions = await Initializer.Dal.TaxClass.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                // Returning here still runs the finally block, so the client receives the
                // sync-done response even when there is nothing to sync.
                if (partitions == null || !partitions.Any())
                    return ret;

                totalPartitions.AddRange(partitions);

                while (partitions != null && partitions.Any())
                {
                    if (connection == null
                    || connection.IsDisposed
                           || connection.cancellationToken.IsCancellationRequested)
                    {
                        ret.AddReturnedValue(ReturnedState.ERROR, "connection is disposed or cancellRequsted");
                        return ret;
                    }

                    await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel);

                    if (connection == null
                        || connection.IsDisposed
                               || connection.cancellationToken.IsCancellationRequested)
                    {
                        ret.AddReturnedValue(ReturnedState.ERROR, "connection is disposed or cancellRequsted");
                        return ret;
                    }


                    if (connection == null || connection.IsDisposed) return ret;
                    partitions = await Initializer.Dal.TaxClass.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);

                    // For example, the first pass handles [1, 2]; a later fetch of [1, 2, 3]
                    // leaves [3]; the next fetch of [1, 2, 3] leaves an empty list and the loop
                    // ends.
                    partitions = partitions?.Where(x => !totalPartitions.Contains(x))?.ToList();
                    if (partitions != null)
                        totalPartitions.AddRange(partitions);
                }


            }
            catch (OperationCanceledException osex)
            {
                ret.AddReturnedValue(osex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                //ارسال اتمام همگامسازی به کلاینت
                _ = Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection));

            }
            return ret;

        }

        /// <summary>
        /// Runs SyncPartitionAsync over the partitions with at most maxParalel running at once.
        /// With maxParalel 5 and 7 partitions, adding the fifth, sixth and seventh each waits for
        /// one to finish, and WhenAll then waits for the last four; a maxParalel of 1 or less makes
        /// the run sequential.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions
             , ClsConnectionData connection, string ConnectionUniqueId
             , short maxParalel)
        {


            try
            {
                CancellationTokenSource tokenSource = new CancellationTokenSource();

                if (partitions == null || partitions?.Count <= 0)
                    return true;


                List<Task> tasks = new List<Task>();

                foreach (var partition in partitions)
                {
                    tasks.Add(SyncPartitionAsync(partition, connection));

                    if (tasks.Count >= maxParalel)
                    {
                        // WhenAny returns the finished task without rethrowing its exception; an
                        // OperationCanceledException from SyncPartitionAsync surfaces at WhenAll
                        // and is turned into false below.
                        var end = await Task.WhenAny(tasks);
                        tasks.Remove(end);
                    }
                }


                await Task.WhenAll(tasks);


                return true;


            }

            catch (OperationCanceledException)
            {
                return false;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return false;
            }


        }


        /// <summary>
        /// Sends one partition's records and waits for the client to confirm them before recording
        /// the partition as synced.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(
                            short partition
                            , ClsConnectionData connection)
        {

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (connection.ClientVersion < 17)
                    throw new System.Exception($"version{connection.Version} is less than 17!");

                // Captured before the records are read and later passed to SaveSyncedAsync as the
                // sync time.
                DateTime syncing = DateTime.Now;

                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                var lst = await Initializer.Dal.TaxClass.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken);
                // The waiter is created before the packet is sent, so it already exists when the
                // client's sync-done reply can arrive; 5 * 60000 is 300000 ms.
                using (var waiter = new PacketParser.TransferLayer.SyncDoneWaiter(connection.ContextGuid, connection.HashId, partition,
                            EntityPart.Tax
                              , 5 * 60000, //5 minute
                            connection.cancellationToken
                )
                )
                {
                    // An empty partition sends nothing, waits for nothing and is not recorded by
                    // SaveSyncedAsync; ret stays empty.
                    if (lst?.Any() == true)
                    {
                        // The send is not awaited; the outcome of this partition depends only on
                        // the waiter.
                        var _ = Task.Run(() => connection.SendPacketAsync(WebTax.GenerateReadResponse(lst, true, partition)));
                        if (!await waiter.WaitForSyncDonePacket())
                        {
                            ret.AddReturnedValue(ReturnedState.ERROR, "waiter time out");
                            return ret;
                        }
                        else//deliverVerify received from client
                        {

                            if (connection.cancellationToken.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();

                            ret.throwExceptionIfError();

                            ret.AddReturnedValue(
                                await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.Tax, syncing, connection),
                                ReturnedState.OK);


                        }
                    }
                }

            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                // Errors whose message contains this text are rethrown as
                // OperationCanceledException, leaving the method after the finally has run;
                // SyncPartitionsAsync then returns false.
                if (ex.Message.Contains("Operation cancelled by user"))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                //ارسال اتمام همگامسازی به کلاینت
                _ = Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection));

            }

            return ret;

        }

        /// <summary>
        /// Resends, one at a time and without waiting for acknowledgements, every tax record the
        /// delivery-status store lists as not sent for the department. Only the accounting client
        /// at version 17 or later is served. Ids whose record no longer exists are skipped.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (connection.Source != ENSource.ClientexAccounting || connection.ClientVersion <= 16)
                    {


                        return ret.AddInformation($"source({connection.Source}) is not accounting or version({connection.Version}) is less than 17");
                    }

                    var sends = await Initializer.Dal.DalEntitiesDeliveryStatus
                                .GetAllNotSentAsync(connection.DepId, EntityPart.Tax, connection.cancellationToken);


                    if (connection.cancellationToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    foreach (var item in sends ?? new List<Guid>())
                    {
                        if (connection.cancellationToken.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        var data = await Initializer.Dal.TaxClass.GetAsync(item, connection.DepId);
                        if (data != null)
                            await connection.SendPacketAsync(
                                    WebTax.GenerateSaveRequest(new List<WebTax>() { data }, 0),
                                Priority.Normal);

                    }

                }
                catch (OperationCanceledException osex)
                {
                    // Cancellation is recorded and then rethrown, so the caller sees the exception
                    // rather than this result.
                    ret.AddReturnedValue(osex);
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
        /// Resends not-sent records to a client of any source above version 16 and waits for each
        /// record's delivery acknowledgement through SendAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendUnsent(ClsConnectionData connection, short maxParallelTask = 5)
        {
            var ret = new ReturnedSaveFuncInfo();
            using (var monitor = new JaegerMonitor(timeout: 5 * 1000 * 60))
            {
                try
                {
                    if (connection.ClientVersion <= 16)
                    {
                        return ret;
                    }

                    List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();

                    var sends = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.Tax, connection.cancellationToken);
                    if (connection.cancellationToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    if (sends == null || !sends.Any())
                    {
                        return ret;
                    }

                    // 3 * 1000 * 60 is 180000 ms, passed to SendAsync as timeOutMiliSecond.
                    var timeOut = 3 * 1000 * 60;

                    foreach (var item in sends)
                    {
                        // A disposed or null connection, a cancelled token or a DepId of zero or
                        // below stops the loop, and all of them are reported as a cancelled token.
                        if (connection?.IsDisposed != false
                            || connection.cancellationToken.IsCancellationRequested
                                || connection.DepId <= 0)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }



                        var coupon = await Initializer.Dal.TaxClass.GetAsync(item, connection.DepId);

                        // A listed id with no stored record has its delivery-status entry deleted,
                        // so later runs do not list it again; the loop goes on only while the
                        // connection is still usable.
                        if (coupon == null)
                        {
                            await Initializer.Dal.DalEntitiesDeliveryStatus
                                .DeleteAsync(connection.DepId, EntityPart.Tax, item);

                            if (connection?.IsDisposed == false
                                && !connection.cancellationToken.IsCancellationRequested
                                && connection.DepId > 0
                                )
                                continue;

                            return ret.AddErrorTokenIsCancelled();
                        }

                        tasks.Add(Task.Run(() => SendAsync(coupon, connection, timeOut, Priority.Critial)));

                        // The check is greater-than, so up to maxParallelTask + 1 sends are in
                        // flight: with 5, adding the sixth waits for one to finish. Each finished
                        // result is merged into ret.
                        if (tasks.Count > maxParallelTask)
                        {
                            var end = await Task.WhenAny(tasks);
                            ret.AddReturnedValue(await end);
                            tasks.Remove(end);
                        }

                    }
                    // Merges the results of the sends still running after the loop.
                    ret.AddReturnedValue(await Task.WhenAll(tasks));
                }
                catch (OperationCanceledException osex)
                {
                    ret.AddReturnedValue(osex);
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
        /// Sends one record as a single-item save request and waits for the client's delivery
        /// acknowledgement for its Guid.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendAsync(WebTax coupon
                , ClsConnectionData connection, int timeOutMiliSecond, Priority priority)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {


                if (connection?.IsDisposed != false)
                    return ret.AddErrorTokenIsCancelled();


                if (ret.HasError
                ||
                    connection == null ||
                    connection.IsDisposed
                  ||
                  connection.cancellationToken.IsCancellationRequested
                )
                {
                    return ret;
                }

                // The DeliveryWaiter is keyed by the record's Guid and EntityPart.Tax and exists
                // before the packet goes out, so an acknowledgement cannot arrive before it.
                using (var waiter = new DeliveryWaiter(connection.Context, coupon.Guid, EntityPart.Tax, connection.cancellationToken
                , 5 * 60000

                ))
                {
                    var pack = WebTax.GenerateSaveRequest(new List<WebTax>() { coupon }, 0);

                    // The send runs on the thread pool without being awaited, so this method's
                    // result comes only from the waiter.
                    var _ = Task.Run(() => connection.SendPacketAsync(pack, priority, 0, connection.cancellationToken));

                    // Waits with an argument of 60000 ms; the acknowledgement result, success or
                    // error, is merged into ret.
                    ReturnedSaveFuncInfo ack_pack = await waiter.WaitForDelivery(60000);
                    ret.AddReturnedValue(ack_pack);

                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
    }
}
