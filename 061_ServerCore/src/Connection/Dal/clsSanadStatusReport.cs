/*
 * Handles sanad status report packets on the server in three ways: it filters records by what a
 * connection may see, it saves incoming reports and forwards the saved ones, and it pushes stored
 * reports to clients one partition at a time. A save request is stored through the data layer. The
 * sender gets a reply once PacketManager reports the multi-part packet complete. The saved records
 * then go to the department's accounting connection or, for internet-inquiry senders, to the
 * department's other accounting-family connections after ApplyAccessAsync filtering.
 * SyncToClientAsync keeps asking the store for partitions and syncs each new one in bounded
 * parallel batches, waiting for the client's sync-done packet before recording the partition as
 * synced. SendNotDeliveredAsync resends the reports that the delivery-status store lists as not
 * sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Implements the IEntity contract for WebSanadStatusReport; all callers share the one instance
    /// exposed by Instance.
    /// </summary>
    public class clsSanadStatusReport : IEntity<WebSanadStatusReport>
    {
        // Singleton implementation
        private class NestedSanadStatus
        {
            /// <summary>
            /// The explicit static constructor stops the nested type from being marked
            /// beforefieldinit, so Instance is built on first access to NestedSanadStatus rather
            /// than at an earlier point chosen by the runtime.
            /// </summary>
            static NestedSanadStatus() { }
            internal static readonly clsSanadStatusReport Instance = new clsSanadStatusReport();
        }
        public static clsSanadStatusReport Instance => NestedSanadStatus.Instance;

        /// <summary>
        /// Returns null for a connection that is not in the accounting family. For any source other
        /// than InternetInquery it keeps only records whose ServerStatus is Send or None; inquiry
        /// connections get the whole list. For example, three records with Send, None and another
        /// status yield two records for an accounting source. A null lst gives null. The work is
        /// synchronous and is wrapped in Task.FromResult.
        /// </summary>
        public Task<List<WebSanadStatusReport>> ApplyAccessAsync(IEnumerable<WebSanadStatusReport> lst, IClsConnectionData connection)
        {
            try
            {
                if (connection.IsAccountingFamily == false)
                    return Task.FromResult((List<WebSanadStatusReport>)null);

                if (connection.Source != ENSource.InternetInquery)
                {
                    var x = lst?.Count();
                    lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.Send ||
                                          p.ServerStatus == ServerStatusForClient.None);
                }

                // ToList forces the deferred Where to run inside the try, so a failure while
                // filtering reaches the logging catch.
                return Task.FromResult(lst?.ToList());
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                // The exception is logged and then rethrown, so callers still see it.
                throw;
            }
        }

        /// <summary>
        /// Event handler for an incoming save request. It catches every exception and only logs it,
        /// and it swallows cancellation, so nothing propagates back to the raiser.
        /// </summary>
        internal async Task OnSaveRequestAsync(object sender, ConnectionEventArgs<WebSanadStatusReport> e)
        {
            try
            {
                using var _ = new JaegerMonitor(nameof(OnSaveRequestAsync));
                // The packet is marked as processed before any of the checks or the save.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.SanadStatusReport, 1, true);

                // A null event or an empty data list skips everything, including the reply to the
                // sender.
                if (e?.ConnectionData.Count > 0)
                {
                    List<SaveResponse> savedEntities = new();
                    bool isSuccessFull = true;

                    try
                    {
                        // Save
                        var connectionCancellationToken = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)
                            .cancellationToken;
                        // The save is tied to the sending connection's cancellation token;
                        // cancellation is caught below and ends the handler with no reply and no
                        // forwarding.
                        var res = await Assistance.Initializer.Dal.SanadStatusReport.SaveAsync(e.Connection.DepId,
                            e.Connection.HashId, e.Connection.Source, e.ConnectionData, connectionCancellationToken);

                        savedEntities = res;
                        // Each response is stamped with the request's partition id so the reply
                        // carries it back.
                        savedEntities.ForEach(p => { p.PartitionId = e.PartitionId; });
                    }
                    catch (OperationCanceledException)
                    {
                        return;
                    }
                    catch (Exception ex)
                    {
                        // On failure, savedEntities keeps whatever it already held and gains one
                        // SaveResponse with SaveResultStatus false, so the reply states the
                        // failure. isSuccessFull false is passed to PacketManager.
                        savedEntities = savedEntities.Append(new SaveResponse { SaveResultStatus = false }).ToList();
                        isSuccessFull = false;
                        WebErrorLog.Instance.StartLog(ex);
                    }

                    // Send Response
                    if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId,
                            isSuccessFull))
                    {
                        // The reply goes out only when PacketManager returns true for this part,
                        // total and reference id. The connection is looked up again because it may
                        // have closed during the save.
                        var currentConnection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                        if (currentConnection != null)
                            await currentConnection.SendPacketAsync(
                                WebSanadStatusReport.GenerateSaveResponse(savedEntities), Priority.Normal);
                    }

                    // Send to Account
                    var trueSaved = new HashSet<Guid>(savedEntities?.Where(p => p.SaveResultStatus)
                        .Select(p => p.Guid));

                    // Only Guids the store reported as saved are forwarded. For example, if three
                    // records arrive and two save, only those two go on.
                    if (trueSaved?.Any() == true)
                    {
                        // This query is deferred, so it is evaluated again at each Any call and
                        // when a packet is built from it.
                        var truSavedInRet = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid));
                        if (truSavedInRet?.Any() == true)
                        {
                            // Send to accounting
                            if (e?.Connection.Source != ENSource.InternetInquery)
                            {
                                if (truSavedInRet?.Any() == true)
                                {
                                    // A report from a non-inquiry source goes to the department's
                                    // accounting connection, and only if its ClientVersion is 23
                                    // or higher. Task.Run is not awaited, so this handler does not
                                    // wait for the send and never sees its errors.
                                    var accconnection =
                                        ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);

                                    if (accconnection != null && accconnection?.ClientVersion >= 23)
                                        Task.Run(async () => await accconnection.SendPacketAsync(
                                            WebSanadStatusReport.GenerateSaveRequest(truSavedInRet, e.PartitionId),
                                            Priority.high));
                                }
                            }

                            // Send Edit to Non-Inquiry connection
                            if (e.Connection.Source == ENSource.InternetInquery)
                            {
                                // A report from an inquiry source goes to every live,
                                // accounting-family, non-inquiry connection of the department at
                                // version 23 or higher. It is sent as a read response with the
                                // flag false.
                                var connections = ConnectionManager
                                    .Instance
                                    .GetConnectionsData(e.Connection.DepId)
                                    ?.Where(p => p != null && !p.IsDisposed && p.IsAccountingFamily &&
                                                 p.Source != ENSource.InternetInquery && p.ClientVersion >= 23);

                                if (connections != null && connections.Any())
                                    foreach (var Connection in connections)
                                    {
                                        // Each target gets only what ApplyAccessAsync allows it,
                                        // which for these non-inquiry connections means records
                                        // with status Send or None.
                                        var dataForSend = await ApplyAccessAsync(truSavedInRet, Connection);
                                        if (dataForSend?.Any() == true)
                                        {
                                            Task.Run(async () => await Connection.SendPacketAsync(
                                                WebSanadStatusReport.GenerateReadResponse(dataForSend, false,
                                                    e.PartitionId),
                                                Priority.high));
                                        }
                                    }
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        /// <summary>
        /// Returns an empty result for clients below version 23 and for Accounting sources.
        /// Otherwise it syncs every partition the store reports for this department and hash, with
        /// at most maxParalel partitions running at once, and stops with an error result if the
        /// connection is disposed or cancelled between rounds.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SyncToClientAsync(ClsConnectionData connection, short maxParalel = 5)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            if (connection.ClientVersion < 23 || connection.Source == ENSource.Accounting)
                return ret;

            try
            {
                if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if ((await connection.GetSyncInfoAsync()) == null)
                {
                    await ret.AddReturnedValueAsync(ReturnedState.Error, "connection?.SyncInfo == null");
                    return ret;
                }

                List<short> totalPartitions = new List<short>();
                var partitions =
                    await Assistance.Initializer.Dal.SanadStatusReport.GetPartitionsAsync(connection.DepId, connection.HashId,
                        connection.cancellationToken);

                if (partitions != null && partitions.Any())
                {
                    totalPartitions.AddRange(partitions);

                    // Worked case: the first query returns 1 and 2, and both are synced. The next
                    // query returns 1, 2 and 3, which filters to just 3. A third query returning
                    // the same three filters to empty and ends the loop.
                    while (partitions != null && partitions.Any())
                    {
                        if (connection == null || connection.IsDisposed ||
                            connection.cancellationToken.IsCancellationRequested)
                        {
                            await ret.AddReturnedValueAsync(ReturnedState.Error, "connection is disposed or cancellRequsted");
                            return ret;
                        }

                        // The returned flag is not read here; the loop moves on to the next
                        // partition query either way.
                        await SyncPartitionsAsync(partitions, connection, maxParalel);

                        if (connection == null || connection.IsDisposed ||
                            connection.cancellationToken.IsCancellationRequested)
                        {
                            await ret.AddReturnedValueAsync(ReturnedState.Error, "connection is disposed or cancellRequsted");
                            return ret;
                        }

                        if (connection == null || connection.IsDisposed)
                            return ret;

                        // Partitions already synced in this session are filtered out, so the loop
                        // ends once the store reports no partition outside totalPartitions.
                        // Each round's partitions are added to totalPartitions, so a partition is
                        // synced at most once per session.
                        partitions = (await Assistance.Initializer.Dal.SanadStatusReport.GetPartitionsAsync(connection.DepId,
                            connection.HashId, connection.cancellationToken))?
                            .Where(x => totalPartitions.Contains(x) == false)?
                            .ToList();
                        if (partitions != null)
                            totalPartitions.AddRange(partitions);
                    }
                }
            }
            catch (OperationCanceledException cancel)
            {
                await ret.AddReturnedValueAsync(cancel);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                await ret.AddReturnedValueAsync(e);
            }
            finally
            {
                // Every exit from the try, including early returns and caught errors, queues a
                // sync-done response to the client without awaiting it.
                _ = Task.Run(async () => await ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection));
            }

            return ret;
        }
        /// <summary>
        /// Keeps a sliding window of partition tasks. After each new task, if the window has
        /// reached maxParalel, it waits for any one task to finish and removes it. With maxParalel
        /// 5 and 12 partitions, at most 5 run at once; a maxParalel of 0 or 1 makes the sync
        /// sequential. It returns true once every task ends, and false on cancellation or error.
        /// The per-partition result objects are not inspected.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection,
            short maxParalel)
        {
            try
            {
                if (partitions == null || partitions?.Count <= 0)
                    return true;
                List<Task> tasks = new List<Task>();
                foreach (var p in partitions)
                {
                    tasks.Add(SyncPartitionAsync(p, connection));
                    if (tasks.Count >= maxParalel)
                    {
                        var first = await Task.WhenAny(tasks);
                        tasks.Remove(first);
                    }
                }

                // Waits for the tasks still in the window after the last partition has been
                // started.
                await Task.WhenAll(tasks);

                return true;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }

            return false;
        }

        /// <summary>
        /// Syncs one partition: it loads all of the partition's records and sends them as a read
        /// response flagged true. It then waits for the client's sync-done packet for this context,
        /// hash, partition and entity part, and only then records the partition as synced.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (connection.ClientVersion < 23)
                    throw new Exception("version" + connection.Version + " is less than 23!");

                // This time is captured before the records are read, and it is the time passed to
                // SaveSyncedAsync.
                DateTime syncing = DateTime.Now;

                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                var lst =
                    await Assistance.Initializer.Dal.SanadStatusReport.GetAllAsync(
                        connection.DepId, connection.HashId, partition, connection.cancellationToken);

                // The waiter is created before the packet is sent, so it already exists when the
                // client's sync-done reply arrives.
                using (SyncDoneWaiter waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId,
                           partition, EntityPart.SanadStatusReport, cancellationToken: connection.cancellationToken))
                {
                    // An empty partition sends nothing and is not recorded as synced; ret stays
                    // without errors.
                    if (lst?.Any() == true)
                    {
                        // Send Packet
                        _ = Task.Run(async () => await connection.SendPacketAsync(
                            WebSanadStatusReport.GenerateReadResponse(lst, true, partition)));

                        // Wait For SyncDone Packet
                        if ((await waiter.WaitForSyncDonePacket()) == false)
                        {
                            // On timeout the partition is not recorded as synced, so a later
                            // GetPartitionsAsync call can return it again.
                            await ret.AddReturnedValueAsync(ReturnedState.Error, "waiter time out");
                            return ret;
                        }


                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        
                        // Throws if ret already holds an error; the catch below logs it and adds
                        // it to the result.
                        ret.throwExceptionIfError();
                        await ret.AddReturnedValueAsync(
                            await Assistance.Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.SanadStatusReport,
                                syncing, connection));
                    }
                }
            }
            catch (OperationCanceledException cancel)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                // An exception whose message contains this text is turned into
                // OperationCanceledException, which escapes to SyncPartitionsAsync; the finally
                // block still runs first.
                if (e.Message.Contains("Operation cancelled by user"))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(e);
                await ret.AddReturnedValueAsync(e);
            }

            finally
            {
                // A sync-done response is queued after every partition attempt, whatever the
                // outcome.
                _ = Task.Run(async () => await ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection));
            }


            return ret;
        }

        /// <summary>
        /// Runs only for InternetInquery connections at version 23 or higher. It fetches the Guids
        /// the delivery-status store lists as not sent for the department, loads each record, and
        /// sends it as a one-record save request at high priority. The sends happen one after
        /// another, records that are not found are skipped, and cancellation is checked before each
        /// record.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection,
            string connectionUniqueId)
        {
            using var _ = new JaegerMonitor(nameof(SendNotDeliveredAsync));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (connection.Source != ENSource.InternetInquery || connection.ClientVersion < 23)
                    return ret;

                var sendResult = await Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId,
                    EntityPart.SanadStatusReport, connection.cancellationToken);

                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (sendResult != null && sendResult.Any())
                {
                    foreach (var GuidId in sendResult)
                    {
                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        var sanad = await Assistance.Initializer.Dal.SanadStatusReport.GetAsync(GuidId, connection.DepId);
                        if (sanad != null)
                            await connection.SendPacketAsync(
                                WebSanadStatusReport.GenerateSaveRequest(new List<WebSanadStatusReport> { sanad }),
                                Priority.high);
                    }
                }
            }
            catch (OperationCanceledException e)
            {
                // Cancellation is recorded and then rethrown to the caller; any other exception is
                // logged and returned inside ret.
                await ret.AddReturnedValueAsync(e);
                throw;
            }
            catch (Exception e)
            {
                await ret.AddReturnedValueAsync(e);
                WebErrorLog.Instance.StartLog(e);
            }

            return ret;
        }
    }
}
