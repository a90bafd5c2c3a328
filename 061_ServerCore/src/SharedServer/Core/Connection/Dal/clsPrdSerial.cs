/*
 * Serves product serial records to connections: it filters serials by what the connection may see,
 * saves serials a client sends and replies with save results, and pushes stored serials back to a
 * client one partition at a time. A single shared instance is built the first time Instance is
 * read. Sync2ClientAsync reads the partition list and hands it to SyncPartitionsAsync, which runs
 * SyncPartitionAsync with a cap on how many run at once. Each partition sync loads its rows,
 * filters them through ApplyAccessAsync, sends them, waits for the client's sync-done packet and
 * then records the partition as synced.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.TransferLayer;

namespace SharedServer.Core.Connection.Dal
{
    public class clsPrdSerial
    {
        /// <summary>
        /// Reading Instance triggers NestedSerial's static constructor, which the runtime runs
        /// once, so every caller gets the same object.
        /// </summary>
        public static clsPrdSerial Instance
        {
            get
            {
                return NestedSerial.SerialInstance;
            }
        }
        private class NestedSerial
        {
            internal static readonly clsPrdSerial SerialInstance;

            static NestedSerial()
            {
                SerialInstance = new clsPrdSerial();
            }
        }
        /// <summary>
        /// The work runs synchronously and is wrapped in a completed task. A null list yields a
        /// task holding null.
        /// </summary>
        public Task<List<WebPrdSerial>> ApplyAccessAsync(IEnumerable<WebPrdSerial> lst, Server.Core.Connection.IClsConnectionData connection)
        {
            try
            {
                // Only accounting connections receive serials; for any other connection a task
                // with a null list is returned.
                if (!connection.IsAccountingFamily)//اگر مالی نباشد
                    return Task.FromResult<List<WebPrdSerial>>(null);//برای کارمندان فروش که نمیتواند اطلاعاتی از این قسمت رابخواهند

                if (connection.Source != ENSource.Pos)//اگر منبع پوز باشد کار دیگری انجام نمیدهیم
                {
                    // For example, three serials with statuses NoProblemToWrite, NoAccessForWrite
                    // and any other status leave two for a non-POS connection.
                    lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.NoProblemToWrite
                || p.ServerStatus == ServerStatusForClient.NoAccessForWrite);
                }
                // ToList runs the deferred Where here, so the filter is evaluated before the task
                // is returned.
                return Task.FromResult(lst?.ToList());
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // The error is logged and then rethrown unchanged, so the caller still sees the
                // exception.
                throw;
            }
        }


        /// <summary>
        /// Handles an incoming batch of serials: it saves them, tags each result with the batch
        /// partition, and sends the results only when PacketManager reports that the packet is
        /// complete.
        /// </summary>
        internal async Task Instance_OnSaveRequest(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebPrdSerial> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(Instance_OnSaveRequest)))
            {
                try
                {
                    // The packet is marked as processed before any check, so even an empty batch
                    // is marked.
                    PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Serials, 1, true);
                    // An empty batch returns here without saving or sending a response.
                    if (e?.ConnectionData.Count <= 0)
                        return;
                    IEnumerable<PacketParser.EventArgs.SaveResponse> ret = new List<PacketParser.EventArgs.SaveResponse>();

                    bool result = true;
                    try
                    {
                        // The save uses the cancellation token of the live connection, looked up
                        // by its unique id.
                        ret = await Server.Core.Assistance.Initializer.Dal.Serial.SaveAsync(e.Connection.DepId, e.Connection.HashId,
                            e.Connection.Source, e.ConnectionData, token: Server.Core.Connection.ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);

                        foreach (var item in ret)
                        {
                            // Each result carries the partition id of the incoming batch.
                            item.PartitionId = e.PartitionId;
                        }
                    }
                    catch (OperationCanceledException)
                    { return; }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        // On failure, a failed entry is appended to whatever results ret already
                        // holds, and result becomes false.
                        ret = ret.Append(new PacketParser.EventArgs.SaveResponse() { SaveResultStatus = false });
                        result = false;
                    }
                    // PacketManager gets this part's number, the total part count, the reference
                    // id and the success flag. The response goes out only when it returns true.
                    if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, result))
                    {
                        var connection = Server.Core.Connection.ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                        // A null connection counts as disposed, so no send is attempted.
                        if (!(connection?.IsDisposed ?? true))
                        {
                            await connection.SendPacketAsync(WebPrdSerial.GenerateSaveResponse(ret), Priority.Emergency);
                        }
                    }
                    var sb = ret?.Where(p => p.SaveResultStatus);
                    var trueSaved = new HashSet<Guid>(sb?.Select(p => p.Guid));
                    if (!(trueSaved?.Any() == true))
                        return;
                }

                catch (OperationCanceledException)
                { return; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }
        /// <summary>
        /// Syncs every partition to the client and repeats while new partitions keep appearing. It
        /// always returns a result object and never throws.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> Sync2ClientAsync(Server.Core.Connection.ClsConnectionData connection, string ConnectionUniqueId, short maxParalel = 10)
        {
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(Sync2ClientAsync))) 
            {
                var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
                try
                {
                    if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    { return ret.AddErrorTokenIsCancelled(); }
                    if (connection?.IsDisposed ?? true)
                    { ret.AddReturnedValue(ReturnedState.Return, "connection is disposed"); return ret; }

                    // A missing sync info is turned into an exception, which the general catch
                    // below logs and records in ret.
                    var syncInfo = await connection.GetSyncInfoAsync();
                    if (syncInfo == null)
                        throw new Exception("connection.SyncInfo is null");


                    // Holds every partition already handed out, so each new query passes on only
                    // partitions not yet seen.
                    List<short> totalPartitions = new List<short>();

                    var partitions = await Server.Core.Assistance.Initializer.Dal.Serial.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);

                    // حلقه برای همگام سازی کل صفها
                    if (partitions != null && partitions.Any())
                    {
                        totalPartitions.AddRange(partitions);
                        // Example: the first query gives [1,2], and both are synced. The next
                        // gives [1,2,3] and is filtered to [3]. After that, [1,2,3] filters to an
                        // empty list and the loop ends.
                        while (partitions != null && partitions.Any())
                        {
                            if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                            { ret.AddReturnedValue(ReturnedState.Return, "connection is disposed or cancellRequsted"); return ret; }
                            await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel);

                            partitions = await Server.Core.Assistance.Initializer.Dal.Serial.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                            partitions = partitions?.Where(x => totalPartitions != null && !totalPartitions.Contains(x))?.ToList();
                            if (partitions != null)
                                totalPartitions.AddRange(partitions);
                            continue;
                        }
                    }
                }
                catch (OperationCanceledException ex)
                { ret.AddReturnedValue(ex); }
                catch (Exception ex)
                { ret.AddReturnedValue(ex); WebErrorLog.Instance.StartLog(ex); }
                finally
                {
                    // Runs on every exit path, including early returns and errors, and is not
                    // awaited. A default token is used when connection is null.
                    _ = Task.Run(() => Server.Core.Connection.Dal.ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? new CancellationToken(), connection));
                }
                return ret;
            }
        }

        /// <summary>
        /// Returns true when all partition tasks finish. It returns false on cancellation or on a
        /// logged error.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions, Server.Core.Connection.ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            try
            {
                if ((partitions == null || partitions?.Count <= 0))
                    return true;

                List<Task> tasks = new List<Task>();
                foreach (short item in partitions)
                {//پکیتها بسته میشود
                    tasks.Add(SyncPartitionAsync(item, connection));
                    // Once maxParalel tasks are pending, the loop waits for any one to finish
                    // before adding more. With 25 partitions and a limit of 10, no more than 10
                    // run at a time.
                    if (tasks.Count >= maxParalel)
                    {
                        // Awaiting WhenAny does not rethrow a finished task's exception. It only
                        // hands back the finished task so it can be removed.
                        tasks.Remove(await Task.WhenAny(tasks));
                    }
                }
                // Waits for the tasks still pending after the loop.
                await Task.WhenAll(tasks);
                return true;
            }
            catch (OperationCanceledException)
            { }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return false;
        }
        private async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, Server.Core.Connection.ClsConnectionData connection)
        {
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(SyncPartitionAsync)))
            {
                var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
                try
                {
                    // The time is taken before reading, so the recorded sync time is when the read
                    // began, not when the client confirmed.
                    var syncing = DateTime.Now;
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    //لیست همه ردیفهای یک صف را به مشتری ارسال می کنیم
                    var lst = await Server.Core.Assistance.Initializer.Dal.Serial.GetAllAsync(connection.DepId, connection.HashId, partition, cancellationToken: connection.cancellationToken);

                    await connection.GetSyncInfoAsync();
                    lst = await ApplyAccessAsync(lst, connection);

                    if (lst?.Any() == true)
                    {

                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // The waiter is created before the send starts, so it already exists when
                        // the client replies.
                        using (SyncDoneWaiter waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, partition, EntityPart.Serial, cancellationToken: connection.cancellationToken))
                        {
                            // The send runs on the thread pool without being awaited. Completion
                            // is judged only by the waiter.
                            _ = Task.Run(() => connection.SendPacketAsync(WebPrdSerial.GenerateReadResponse(lst, partition, true), Priority.High));
                            if (!await waiter.WaitForSyncDonePacket())
                            {
                                // On timeout, SaveSyncedAsync is not called, so the partition is
                                // not recorded as synced.
                                ret.AddReturnedValue(ReturnedState.Return, "WaitForSyncDonePacket timeOut");
                                return ret;
                            }
                            ret.AddReturnedValue(await Server.Core.Assistance.Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.Serial, syncing, connection));

                        }
                    }
                }
                catch (OperationCanceledException)
                { ret.AddErrorTokenIsCancelled(); }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // A sync-done response is also sent for each partition, even when it had no
                    // rows to send.
                    _ = Task.Run(() => Server.Core.Connection.Dal.ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? new CancellationToken(), connection));
                }

                return ret;
            }
        }
    }
}
