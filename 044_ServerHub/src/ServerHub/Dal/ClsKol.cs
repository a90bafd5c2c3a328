/*
 * Saves incoming WebKol records and spreads them to the other connections of the same department.
 * It also pushes kol data to clients partition by partition and resends records the accounting
 * connection has not yet received. The save handler answers the sender and then forwards the rows
 * that saved, to the accounting connection or to accounting-family clients, depending on where the
 * rows came from. Sync2Client keeps asking the data layer for partitions and hands any not yet
 * seen to SyncPartitionsAsync. That method runs syncPartitionAsync for each one with a cap on how
 * many run at once. The one shared instance comes from KolInstance, and the static dictionary
 * holds a timestamp per department.
 */
using ServerHub.Initializer;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Assistance;
using PacketParser;
using PacketParser.LogPacket;
using PacketParser.EventArgs;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Server.Core.Connection;
using System.Collections.Concurrent;
using Server.Core;
using ServerHub.Connection;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using System.Text;
using Server.Core.EventArgs;
using PacketParser.LogPacket.DataLayer.DataLogger;
using PacketParser.TransferLayer;

namespace ServerHub.Dal
{
    public class ClsKol: IEntity<WebKol>
    {
        /// <summary>
        /// Maps a department id to the time UpdateDictionary last ran for it. Being static and
        /// concurrent, it is shared by every caller.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();

        public static void UpdateDictionary(short DepId)
        {
            DateTime tst;
            // TryAdd never overwrites an existing key, so the old entry is removed first. That
            // lets the entry end up holding the current time.
            dic_isModifiedDepartmentData.TryRemove(DepId, out tst);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

        /// <summary>
        /// Private, so KolInstance is the only way to get an instance.
        /// </summary>
        private ClsKol() { }

        /// <summary>
        /// Returns null for connections outside the accounting family and null on any exception.
        /// Otherwise it returns the list unchanged. The broadcast loop in the save handler treats
        /// null as nothing to send.
        /// </summary>
        public async Task<IEnumerable<WebKol>> ApplyAccessAsync(IEnumerable<WebKol> lst, IClsConnectionData connection)
        {
            using var monitor = new Entities.JaegerMonitor("ApplyAccessAsync");
            try
            {
                if (!connection.IsAccountingFamily) return null;

                return lst;
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// The nested class's static field is built the first time KolInstance is read, which gives
        /// one lazily created instance.
        /// </summary>
        public static ClsKol KolInstance => NestedKol.KolInstance;
        private class NestedKol
        {
            internal static readonly ClsKol KolInstance = new ClsKol();
        }
        #region events

        /// <summary>
        /// Saves the request's rows, sends a save response once PacketManager allows it, then
        /// forwards the rows that saved. Cancellation ends the handler quietly, and any other error
        /// is logged together with the last step number reached.
        /// </summary>
        internal async Task KolInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebKol> e)
        {
            using var monitor = new Entities.JaegerMonitor("KolInstance_OnSaveRequest");
            // Holds the number of the last step reached, so a logged exception shows where the
            // handler stopped.
            int line = 0;
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.ClientRequest, 1, true);
                line = 1;
                // Stops when the request carries no rows.
                if (e?.ConnectionData.Count <= 0) return;

                #region save to db
                line = 2;

                IEnumerable<SaveResponse> ret = new List<SaveResponse>();
                line = 3;
                bool result = true;
                try
                {
                    line = 4;
                    // The save uses the cancellation token of the connection looked up by its
                    // unique id.
                    ret = (IEnumerable<SaveResponse>)await Initializer.Dal.Kol.SaveAsync(e.Connection.DepId,
                        e.Connection.HashId,
                        e.Connection.Source,
                        e.ConnectionData,
                        ConnectionManager.GetConnection(e.ConnectionUniqueId).cancellationToken);
                    line = 5;

                    //assign saveresponse with sent packet part
                    foreach (var item in ret)
                        item.PartitionId = e.PartitionId;
                    line = 6;
                }
                catch (OperationCanceledException) { throw; }

                catch (Exception ex)
                {
                    Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"#Line_{line}");
                    // After a failed save, an entry with a false status is appended so the client
                    // still gets a result. Setting result to false also tells PacketManager the
                    // part failed.
                    ret = ret.Append<SaveResponse>(new SaveResponse() { SaveResultStatus = false });
                    result = false;
                }
                #endregion

                #region go to response
                line = 150;
                // PacketManager gets the part number, the total number of parts, the reference id
                // and the save result. The response is sent only when it returns true.
                if (Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, result))
                {
                    line = 151;
                    // The connection is looked up again by unique id and skipped if it is gone.
                    ClsConnectionData connection = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                    line = 152;
                    if (connection != null)
                        await connection.SendPacketAsync(WebKol.GenerateSaveResponse(ret), Priority.Immediate);
                    line = 155;
                }
                #endregion

                #region sen read packet to the rest of client of department

                line = 156;
                // Collects the Guids of responses whose status is true. The failure entry added
                // above has a false status, so it never lands here.
                HashSet<Guid> trueSaved = new HashSet<Guid>(ret?.Where(p => p.SaveResultStatus).Select(p => p.Guid));

                line = 160;
                if (trueSaved?.Any() != true) return;

                line = 170;
                // Keeps only the request rows whose save succeeded. The query is lazy and runs
                // again each time it is enumerated.
                IEnumerable<WebKol> truSavedInRet = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid));

                line = 180;
                if (truSavedInRet?.Any() != true) return;

                line = 190;
                // Rows saved by a non-accounting client go to the department's accounting
                // connection, but only when its ClientVersion is above 8. A missing connection or
                // version 8 sends nothing. The send is started with Task.Run and not awaited.
                if (e.Connection.Source != ENSource.Accounting)
                {
                    line = 200;
                    if (truSavedInRet.Count() > 0)
                    {
                        var accconnection = ConnectionManager.GetAccountingConnection(e.Connection.DepId);
                        if (accconnection?.ClientVersion > 8)
                        {
                            Task.Run(() => accconnection?.SendPacketAsync(
                                WebKol.GenerateSaveRequest(truSavedInRet, 0), Priority.High));
                        }
                    }
                }
                #endregion

                #region send read response to opened accounting with update header
                line = 300;
                // Rows saved by the accounting connection are sent as read responses to the
                // department's other live accounting-family connections with ClientVersion 10 or
                // higher. Each connection's list passes through ApplyAccessAsync first.
                if (e.Connection.Source == ENSource.Accounting)
                {
                    var connections = ConnectionManager.GetConnectionsData(e.Connection.DepId)?
                        .Where(p => p != null
                            && !p.IsDisposed
                            && p.IsAccountingFamily
                            && p.Source != ENSource.Accounting
                            && p.ClientVersion >= 10);
                    if (connections?.Any() != true) return;
                    foreach (ClsConnectionData connection in connections)
                    {
                        IEnumerable<WebKol> dataForSend = await ApplyAccessAsync(truSavedInRet, connection);
                        if (dataForSend?.Any() != true) continue;
                        Task.Run(() => connection.SendPacketAsync(
                            WebKol.GenerateReadResponse(dataForSend, false, e.PartitionId), Priority.High));
                    }
                }
                #endregion
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"#Line_{line}");
            }
        }

        /// <summary>
        /// Send kols to the client partition by partition
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection,
            string ConnectionUniqueId,
            StringBuilder sb,
            short maxParalel = 10)
        {
            // Accounting connections get an empty result right away. That return comes before the
            // try, so the finally block does not run and nothing is appended to sb.
            var ret = new ReturnedSaveFuncInfo();
            if (connection.Source == ENSource.Accounting) return ret;

            int line = 0;
            try
            {
                // The null-conditional check is true when the connection is null or disposed, and
                // either case returns a cancellation error.
                if (connection?.IsDisposed != false || connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (connection?.Source == ENSource.Accounting) return ret;

                SyncInformation syncInformation = await connection.GetSyncInfoAsync();
                line = 100;
                if (syncInformation == null)
                {
                    line = 101;
                    ret.AddReturnedValue(ReturnedState.Error, "connection?.SyncInfo == null");
                    line = 102;
                    return ret;
                }

                line = 10001;
                if (connection?.IsDisposed != false)
                    return ret.AddErrorTokenIsCancelled();

                WebDepartment dep = await connection.GetDepartmentAsync();
                // A department that does not sync kol data returns an information message instead
                // of an error.
                if (!dep.SyncsKolMoeinTafsil)
                {
                    line = 104;
                    return ret.AddInformation($"دپارتمان({connection.DepName})({connection.DepId}) حساب کل را سینک نمیکند");
                }

                line = 20;
                line = 21;
                // totalPartitions records every partition already handed out, so each pass only
                // syncs partitions that are new. For example, if the first call returns {1,2} and
                // the next returns {1,2,3}, the second pass syncs only 3. When no new partitions
                // come back, the loop ends.
                List<short> totalPartitions = new List<short>();
                List<short> partitions = Initializer.Dal.Kol.GetPartitions(connection.DepId,
                    connection.HashId,
                    connection.cancellationToken);
                if (partitions?.Any() == true)
                {
                    totalPartitions.AddRange(partitions);
                    while (partitions?.Any() == true)
                    {
                        if (connection?.IsDisposed != false || connection.cancellationToken.IsCancellationRequested)
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                            return ret;
                        }
                        // A failed batch is recorded as an error but does not stop the loop. Only
                        // a disposed or cancelled connection ends it early.
                        if (!await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel))
                            ret.AddReturnedValue(ReturnedState.Error, "partition sync failed");
                        if (connection?.IsDisposed != false || connection.cancellationToken.IsCancellationRequested)
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                            return ret;
                        }
                        line = 22;
                        if (connection?.IsDisposed != false) return ret;
                        partitions = Initializer.Dal.Kol.GetPartitions(connection.DepId,
                            connection.HashId,
                            connection.cancellationToken);
                        line = 23;
                        partitions = partitions?.Where(x => !totalPartitions.Contains(x))?.ToList();
                        totalPartitions.AddRange(partitions ?? new List<short>());
                        line = 24;
                    }
                }
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on every path that enters the try, including the early returns. The
                // sync-done response is started without being awaited, and the result line is
                // always written to sb.
                try
                {
                    ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }
                catch { }
                sb.AppendLine($"KolSyncResult:{!ret.HasError}");
            }
            return ret;
        }

        /// <summary>
        /// Returns true only when every partition task finishes without error. An empty or null
        /// list also counts as success. Cancellation propagates to the caller.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            var cts = new CancellationTokenSource();
            try
            {
                if ((partitions?.Count ?? 0) <= 0) return true;
                List<Task<ReturnedSaveFuncInfo>> tasklist = new List<Task<ReturnedSaveFuncInfo>>();
                bool ok = true;
                foreach (short partition in partitions)
                {
                    tasklist.Add(syncPartitionAsync(partition, connection));
                    // Caps the number of running tasks at maxParalel. With 10 and 25 partitions,
                    // adding the tenth task waits for any one to finish, records its error state
                    // and removes it, so at most 10 run at once. The remaining tasks are awaited
                    // together below.
                    if (tasklist.Count >= maxParalel)
                    {
                        var fl = tasklist;
                        var t = await Task.WhenAny(tasklist);
                        // A null result counts as an error as well.
                        if ((await t)?.HasError != false) ok = false;
                        fl.Remove(t);
                    }
                }
                var results = await Task.WhenAll(tasklist);
                return ok && results.All(r => r?.HasError == false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }


        /// <summary>
        /// Sends one partition's rows as a read response and waits for the client to acknowledge
        /// them. Then it records the partition as synced with the time taken before the data was
        /// read.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> syncPartitionAsync(short partition, ClsConnectionData connection)
        {
            var ret = new ReturnedSaveFuncInfo();
            int line = 0;

            try
            {
                // Clients below version 10 are refused. The exception is caught below and returned
                // as an error result rather than thrown.
                if (connection.ClientVersion < 10)
                    throw new Exception($"sync kol with client lower than 10 / version:{connection.ClientVersion}");

                line = 25;
                DateTime syncing = DateTime.Now;
                line = 26;
                connection.cancellationToken.ThrowIfCancellationRequested();
                IEnumerable<WebKol> lst = await Initializer.Dal.Kol.GetAllAsync(
                    connection.DepId, connection.HashId, partition, connection.cancellationToken, true);
                // The waiter is created before the packet is sent. Its timeout argument is
                // 5*60*1000 = 300000.
                SyncDoneWaiter waiter = new SyncDoneWaiter(
                    connection.HashId,
                    partition,
                    EntityPart.kol,
                    5*60*1000,
                    connection.cancellationToken);

                line = 30;
                // An empty partition is marked as synced without sending anything to the client.
                if (lst == null || lst?.Count() <= 0)
                {
                    var sret = await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.kol, syncing, connection);
                    ret.AddReturnedValue(sret);
                    return ret;
                }
                // Sending runs in the background, and the method awaits only the waiter's
                // acknowledgment.
                Task.Run(() => connection.SendPacketAsync(
                        WebKol.GenerateReadResponse(lst, true, partition),
                        Priority.Normal));

                // If no sync-done packet arrives in time, the partition is reported as timed out
                // and is not marked as synced.
                if (!await waiter.WaitForSyncDonePacket())
                {
                    ret.AddReturnedValue(ReturnedState.Error, $"waiter time out");
                    return ret;
                }
                connection.cancellationToken.ThrowIfCancellationRequested();

                line = 45;
                ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.kol, syncing, connection));
                return ret;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
                return ret;
            }
            finally
            {
                // A sync-done response is started after every partition, whatever the outcome, and
                // any exception it throws is ignored.
                try
                {
                    ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }
                catch { }
            }
        }

        /// <summary>
        /// send kols to client
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection,
            string connectionUniqueId)
        {
            // Works only on the accounting connection. It sends each undelivered kol one at a time
            // and waits for its save response before moving on.
            using var monitor = new Entities.JaegerMonitor("SendNotDeliveredAsync");
            var ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                if (connection.Source != ENSource.Accounting)
                    return ret.AddInformation($"Connection({connection.Source})<>Source.Accounting");
                line = 1;
                List<Guid> lst =
                    await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId,
                    EntityPart.kol,
                    connection.cancellationToken);
                line = 2;
                connection.cancellationToken.ThrowIfCancellationRequested();

                line = 30;
                // A null list from the data layer is treated as empty.
                foreach (Guid guid in lst ?? new List<Guid>())
                {
                    line = 4;
                    ret.AddInformation($"sending kol({guid}) to accounting connection");
                    line = 5;
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    line = 6;
                    WebKol webKol = await Initializer.Dal.Kol.GetAsync(guid, connection.DepId, false);
                    line = 7;
                    // Guids whose record can't be loaded are skipped without adding any entry to
                    // the result.
                    if (webKol == null)
                    {
                        continue;
                    }
                    line = 8;
                    Task.Run(() => connection.SendPacketAsync(
                        WebKol.GenerateSaveRequest(new List<WebKol>() { webKol }, 0), Priority.High));
                    line = 9;
                    // The waiter is keyed on the connection context and the record's Guid, and its
                    // timeout argument is 60000.
                    var waiter = new KolWaiter(connection.Context, guid, connection.cancellationToken, 60000);
                    line = 10;
                    ret.AddReturnedValue(await waiter.WaitForSaveResponse("ClsKol.SendNotDeliveredAsync"));
                    line = 11;
                    // While the connection is still alive, any accumulated error is thrown and
                    // caught below, which stops the loop at the first failure. If the connection
                    // is disposed, the loop keeps going.
                    if (!(connection?.IsDisposed ?? true))
                    {
                        line = 12;
                        ret.throwExceptionIfError();
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                // The cancellation is recorded in the result before being rethrown, but the caller
                // receives the exception rather than this result.
                ret.AddReturnedValue(ex);
                throw;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"#Line_{line}");
            }
            return ret;
        }
        #endregion
    }
}
