/*
 * Handles Kol records (WebKol) on the server side in three flows: saving records a client sends,
 * syncing stored records to a client partition by partition, and resending records that have not
 * yet reached an accounting connection. Incoming records are saved through Initializer.Dal.Kol.
 * The sender gets a reply, and the records that saved successfully are relayed to other
 * connections of the same department, filtered per connection by ApplyAccessAsync. Sync2Client
 * gathers partitions and hands them to SyncPartitionsAsync, which runs SyncPartitionAsync with
 * bounded concurrency. Each partition is sent, its sync-done packet is awaited, and only then is
 * the sync time stored.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Holds no instance fields, so the one shared instance exposed by KolInstance can serve
    /// concurrent events and sync calls.
    /// </summary>
    public class ClsKol : IEntity<WebKol>
    {
        #region Constructure

        /// <summary>
        /// The constructor is private, so KolInstance is the only way to obtain an instance.
        /// </summary>
        private ClsKol()
        {
        }

        #region ApplyAccessAsync

        /// <summary>
        /// Filters the records a given connection may receive. A connection outside the accounting
        /// family gets null. The Accounting source gets every record. Any other source gets only
        /// records whose ServerStatus is Activated or SentFromOsterController. For example, three
        /// records with Activated, some other status and SentFromOsterController, sent to a
        /// non-accounting family member, leave two. The method awaits nothing, so it finishes
        /// synchronously.
        /// </summary>
        public async Task<List<WebKol>> ApplyAccessAsync(IEnumerable<WebKol> lst, IClsConnectionData connection)
        {
            using var jm = new JaegerMonitor();

            try
            {
                var ret = lst;

                // Returns null rather than an empty list. The caller's `?.Any() == true` check
                // treats both the same and sends nothing.
                if (!connection.IsAccountingFamily)
                    return null;

                if (connection.Source != ENSource.Accounting)
                {
                    lst?.Count();

                    ret = lst
                        ?.Where(p => p.ServerStatus == ServerStatusForClient.Activated ||
                                     p.ServerStatus == ServerStatusForClient.SentFromOsterController);
                }
                // A null input list passes through as null. Otherwise the lazy filter is
                // materialized here, so that an exception from the predicates is caught below.
                return ret?.ToList();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                // On failure the caller gets an empty list, so nothing is forwarded to that
                // connection.
                return new List<WebKol>();
            }
        }
        #endregion ApplyAccessAsync




        #endregion End Constructure

        #region OnSaveRequest

        /// <summary>
        /// Reading this property is what first touches NestedKol, which causes the instance to be
        /// created.
        /// </summary>
        public static ClsKol KolInstance => NestedKol.Instance;

        private class NestedKol
        {
            /// <summary>
            /// An explicit static constructor, even an empty one, makes C# run the type initializer
            /// only on first access to NestedKol, not at an earlier point the runtime chooses.
            /// </summary>
            static NestedKol()
            {

            }
            internal static ClsKol Instance { get; } = new ClsKol();

        }

        /// <summary>
        /// Handles a client's save request. It saves the records, replies to the sender once
        /// PacketManager allows it, and then relays the successfully saved originals. Relayed
        /// records go to the department's accounting connection when the sender is not accounting,
        /// or to qualifying non-accounting connections when the sender is accounting.
        /// </summary>
        internal async Task KolInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebKol> e)
        {
            using var monitor = new JaegerMonitor();
            // Tracks the last step reached. The catch blocks write it into the error log tag to
            // show where a failure happened.
            int line = 0;
            try
            {
                if (null == e)
                    throw new NullReferenceException(nameof(e));
                // The packet is marked as processed before any validation, so even an empty
                // request counts as handled.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Kol, (short)AccountActions.SaveRequest, true);

                line = 1;
                // An empty request returns without sending any reply to the client.
                if (e.ConnectionData.Count <= 0)
                    return;
                line = 2;
                var ret = new List<SaveResponse>();
                line = 3;
                var result = true;
                try
                {
                    line = 4;
                    // The save is cancelled through the token of the connection found by the
                    // unique id, which may differ from e.Connection.
                    ret = await Initializer.Dal.Kol.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.Connection.Source, e.ConnectionData, ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);
                    line = 5;
                    // Each save response is stamped with the request's partition before the reply
                    // is built.
                    foreach (var v in ret)
                        v.PartitionId = e.PartitionId;
                    line = 6;
                }
                catch (OperationCanceledException)
                {
                    // On cancellation the handler leaves before PacketManager runs, so no reply is
                    // sent and nothing is relayed.
                    return;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, $"#Line_{line}");
                    // The failure marker carries no record Guid and a false status. It therefore
                    // fails the filter that builds trueSaved, and after a failed save nothing is
                    // relayed.
                    ret.Add(new SaveResponse { SaveResultStatus = false });
                    result = false;
                }

                line = 150;
                // The reply depends on PacketManager, which is given this part's number, the total
                // part count, the packet reference id and this part's result. When it returns
                // false the reply is skipped, but relaying below still runs.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, result))
                {
                    line = 151;
                    // The connection is looked up again because it may have closed during the
                    // save. When it is null, the reply is skipped.
                    var con = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                    line = 152;
                    if (con != null)
                        await con.SendPacketAsync(WebKol.GenerateSaveResponse(ret), Priority.AboveNormal);
                    line = 155;
                }

                line = 156;
                // A HashSet is built so that the membership test in the next filter is a
                // constant-time lookup for each incoming record.
                var trueSaved = new HashSet<Guid>(ret.Where(p => p.SaveResultStatus).Select(p => p.Guid));
                line = 160;
                if (!trueSaved.Any())
                    return;
                line = 170;
                // Relays the client's own submitted records, not the save responses, limited to
                // those whose Guid saved successfully.
                var truSavedInRet = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid)).ToList();
                line = 180;
                if (!truSavedInRet.Any())
                    return;
                line = 190;
                if (e.Connection.Source != ENSource.Accounting)
                {
                    line = 200;
                    var accConnection = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                    // The accounting connection receives a save request only when its client
                    // version is above 8. The send is not awaited, so the handler does not wait on
                    // it.
                    if (accConnection != null && accConnection.ClientVersion > 8)
                    {
                        Task.Run(() => accConnection.SendPacketAsync(WebKol.GenerateSaveRequest(truSavedInRet)));
                    }
                }

                line = 300;
                if (e.Connection.Source == ENSource.Accounting)
                {
                    // Targets are other connections of the same department that are not null, not
                    // disposed, in the accounting family, not of the Accounting source, and on
                    // client version 10 or higher. A disposed connection or one on version 9, for
                    // example, is left out.
                    var con = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?
                            .Where(p => p != null && !p.IsDisposed && p.IsAccountingFamily && p.Source != ENSource.Accounting && p.ClientVersion >= 10)?
                            .ToList() ?? new List<ClsConnectionData>();
                    if (con.Any() == false)
                        return;

                    foreach (var connection in con)
                    {
                        // Each target gets its own filtered copy. Since none of these targets has
                        // the Accounting source, only Activated or SentFromOsterController records
                        // pass.
                        var dataForSend = await ApplyAccessAsync(truSavedInRet, connection);
                        if (dataForSend?.Any() == true)
                            Task.Run(() => connection.SendPacketAsync(WebKol.GenerateReadResponse(dataForSend, partition: e.PartitionId)));
                    }

                }

            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"#Line_{line}");
            }
        }

        #endregion OnSaveRequest
        #region Sync

        #region Sync2Client

        /// <summary>
        /// Pushes every Kol partition of the connection's department to the client and collects the
        /// outcome into one ReturnedSaveFuncInfo. A line reporting the result is appended to sb.
        /// Trader connections return at once with an empty result, and they skip both the finally
        /// block and its sync-done response.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string connectionUniqueId, StringBuilder sb, short maxParalel = 10)
        {
            using var monitor = new JaegerMonitor();
            if (connection == null)
                throw new NullReferenceException(nameof(connection));

            var ret = new ReturnedSaveFuncInfo();

            // The token is captured once so that the finally block can still use it to send the
            // final sync-done response.
            var token = connection.cancellationToken;

            if (connection.Source == ENSource.Trader)
                return ret;//مودیان  کل نمی گیرند

            int line = 0;
            try
            {

                if (token.IsCancellationRequested || connection.IsDisposed)
                    return ret.AddErrorTokenIsCancelled();

                if (connection.Source == ENSource.Trader)
                    return ret;

                //Check if Dep Has Sync Info
                var connSync = await connection.GetSyncInfoAsync();
                line = 100;

                // A missing sync info record is reported as an error and ends the sync. The
                // finally block still runs.
                if (connSync == null)
                {
                    line = 101;
                    ret.AddReturnedValue(ReturnedState.HasEror, message: "connection?.SyncInfo == null");
                    line = 102;
                    return ret;
                }
                line = 10001;
                if (connection.IsDisposed || token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // When the department does not sync Kol records, the result is only informational
                // and carries no error, so HasError stays false in the sb line.
                if ((await connection.GetDepartmentAsync()).SyncsKolMoeinTafsil == false)
                {
                    line = 104;
                    return ret.AddInformation($"دپارتمان({connection.DepName})({connection.DepId}) حساب کل را سینک نمیکند");
                }



                line = 20;
                var totalPartitions = new List<short>();

                // When there are no partitions, the loop is skipped and the result stays free of
                // errors.
                var partitions = await Initializer.Dal.Kol.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                if (partitions?.Any() == true)
                {
                    totalPartitions.AddRange(partitions);

                    while (partitions != null && partitions.Any())
                    {
                        if (connection.IsDisposed || token.IsCancellationRequested)
                        {
                            ret.AddReturnedValue(ReturnedState.HasEror, message: "connection is disposed or cancellRequsted");
                            return ret;
                        }
                        // All results from a round are merged into ret, so an error from any
                        // partition makes the whole call report HasError.
                        ret.AddReturnedValue(await SyncPartitionsAsync(partitions, connection, maxParalel));

                        if (connection.IsDisposed || token.IsCancellationRequested)
                        {
                            ret.AddReturnedValue(ReturnedState.HasEror, message: "connection is disposed or cancellRequsted");
                            return ret;
                        }

                        line = 22;
                        if (connection.IsDisposed || token.IsCancellationRequested)
                            return ret;
                        partitions = await Initializer.Dal.Kol.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);

                        line = 23;
                        // New partitions can appear while earlier ones sync, so the list is
                        // fetched again after each round. Any partition already in totalPartitions
                        // is dropped, which means each one is synced at most once per call. The
                        // loop ends when a refetch yields nothing new. New partitions are added
                        // to totalPartitions once they are picked for the next round.
                        partitions = partitions?.Where(x => !totalPartitions.Contains(x)).ToList();
                        if (partitions != null)
                            totalPartitions.AddRange(partitions);
                        line = 24;
                    }
                }


            }

            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, $"Line:{line}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Runs for every exit after the Trader check, including errors and cancellation.
                // The client therefore always gets a final sync-done response in addition to the
                // ones sent for each partition.
                Task.Run(() => ClsSync.SendSyncDoneResponseAsync(token, connection, null));

                // The appended line reads KolSyncResult:True only when no step added an error.
                sb.AppendLine($"KolSyncResult:{!ret.HasError}");
            }

            return ret;
        }

        #region SyncPartitionAsync

        /// <summary>
        /// Runs SyncPartitionAsync for every partition with at most maxParalel running at once, and
        /// merges all results. For example, with maxParalel 2 and partitions 1 to 5, partition 3
        /// starts only after 1 or 2 finishes. With a maxParalel of 0 or less, every task is awaited
        /// right after it starts, so partitions run one by one.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection, short maxParalel)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (partitions?.Any() != true)
                    return ret;
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                foreach (var v in partitions)
                {
                    tasks.Add(SyncPartitionAsync(v, connection));
                    if (tasks.Count >= maxParalel)
                    {
                        // This bounds concurrency to maxParalel. Once the list is full, the next
                        // partition does not start until one running task finishes and is removed.
                        // The result of each finished task is collected before it is removed.
                        var done = await Task.WhenAny(tasks);
                        tasks.Remove(done);
                        ret.AddReturnedValue(await done);
                    }

                }
                // Collects the results of the tasks still running after the last partition has
                // been started.
                foreach (var r in await Task.WhenAll(tasks))
                    ret.AddReturnedValue(r);
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// Syncs one partition. It reads all of the partition's records, sends them to the client
        /// at low priority, waits for the client's sync-done packet, and only then saves the sync
        /// time. A timeout or cancellation returns before the time is saved.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();

            var line = 0;
            var last = DateTime.Now;
            try
            {
                // Clients below version 10 cannot take a partition sync. The exception is caught
                // below, logged and returned as an error.
                if (connection.ClientVersion < 10)
                {
                    throw new Exception($"sync kol with client lower than 10 / version:{connection.ClientVersion}");
                }

                line = 25;
                // The timestamp is taken before the records are read, so the stored sync time is
                // never later than the data that was sent.
                last = DateTime.Now;
                line = 26;

                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                var lst = await Initializer.Dal.Kol.GetAllAsync(connection.DepId, connection.HashId, partitionId: partition,
                    cancellationToken: connection.cancellationToken, loadGardeshHesab: false);

                //نمونه سازی  یک شی که مشخص خواهد کرد که که کل چندمین  پارتیشن  تا چه  زمانی به مشتری داده شده 
                using (var waiterSyncDone = new SyncDoneWaiter(connection.ContextGuid,
                    connection.HashId, partition, EntityPart.Kol, 300000, connection.cancellationToken))
                {
                    line = 30;
                    // An empty partition sends nothing and stores no sync time, and it returns a
                    // result with no error.
                    if (lst?.Any() == true)
                    {
                        // The waiter above exists before this send starts, so it is already in
                        // place when the client answers. The send itself is not awaited.
                        Task.Run(() => connection.SendPacketAsync(WebKol.GenerateReadResponse(lst, true
                            , partition: partition), Priority.Low));

                        if (!await waiterSyncDone.WaitForSyncDonePacket())
                        {
                            ret.AddReturnedValue(ReturnedState.HasEror, message: "waiter time out");
                            return ret;
                        }


                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        line = 45;
                        // Throws if ret already holds an error. The catch below logs it, and no
                        // sync time is saved.
                        ret.throwExceptionIfError();
                        ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.Kol, last, connection));
                    }
                }

            }

            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, $"Line:{line}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // A sync-done response is sent after every partition, whatever the outcome. When
                // the connection is null, a default token is used instead.
                ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken
                    ?? new CancellationToken(), connection, null);
            }

            return ret;
        }

        #endregion SyncPartitionAsync

        #endregion Sync2Client

        #region SendNotDelivered

        /// <summary>
        /// Resends the Kol records not yet delivered to an accounting connection, one at a time.
        /// Each record is waited on for its save response before the next is sent. Connections with
        /// any other source get only an informational result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId)
        {
            if (connection == null)
                throw new NullReferenceException(nameof(connection));
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            var line = 0;
            var depId = connection.DepId;
            try
            {
                if (connection.Source != ENSource.Accounting)
                    return ret.AddInformation(
                        $"Connection({connection.Source})<>Source.Accounting");

                line = 1;
                //تمام کل هایی که به حسابداری ارسال نشده اند را بازیابی میکند
                var guids = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.Kol, connection.cancellationToken);
                line = 2;
                //اگر صفر بشود که برابر خواهد بود با رسیدن درخوانست قطع عجرا
                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                line = 30;
                // A null list from the store is treated as empty, so the loop simply does nothing.
                foreach (var guid in guids ?? new List<Guid>())
                {
                    line = 4;
                    ret.AddInformation($@"sending kol({guid}) to accounting connection");


                    line = 5;
                    //اگر صفر نشده باشد کل مورد نظر را دریافت کنید
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();


                    // کل را دریافت میکند
                    line = 6;
                    var webKol = await Initializer.Dal.Kol.GetAsync(guid, connection.DepId, false);

                    line = 7;
                    //کل ارسال کنید
                    if (webKol != null)
                    {
                        line = 8;
                        Task.Run(() => connection.SendPacketAsync(WebKol.GenerateSaveRequest(new List<WebKol> { webKol }, 0), Priority.Normal));
                        line = 9;


                        // A separate waiter is created for each Guid, so the method waits for that
                        // record's save response before moving to the next one.
                        using (var waiter = new KolWaiter(connection.Context, guid, connection.cancellationToken, 60000))
                        {
                            line = 10;
                            ret.AddReturnedValue(await waiter.WaitForSaveResponse("ClsKol.SendNotDeliveredAsync"));
                            line = 110;

                            if (connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();
                            line = 111;
                            // The first record whose save response carries an error throws here.
                            // The catch below logs it along with the department id, and the
                            // remaining records are not sent in this call.
                            ret.throwExceptionIfError();
                        }

                    }

                }
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                ret.AddReturnedValue(e);
                WebErrorLog.Instance.StartLog(e, $"#Line_{line}\r\n" + $"#depId:{depId}");
            }

            return ret;
        }

        #endregion SendNotDelivered

        #endregion Sync
    }
}
