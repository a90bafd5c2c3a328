/*
 * Saves WebTafsil batches that arrive from client connections, forwards the saved records between
 * a department's accounting desktop connection and its other accounting-family connections, and
 * pushes stored records to clients during sync. Sync2Client drives the sync: it loops over
 * partition lists and hands each list to SyncPartitionsAsync. SyncPartitionsAsync runs
 * syncPartitionAsync for each partition, with a cap on how many run at once. Each partition is
 * sent as a read response, and its sync time is saved once the client acknowledges it.
 * SendNotDeliveredAsync and SendTafsilIfNotDeliveredToAccAsync resend records by Guid to an
 * accounting connection. A single ClsTafsil instance is reached through TafsilInstance.
 */
using PacketParser.ComplexPackets.EntityPack;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Helper.AllPacketCreator.EntityPack;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.FormalPacketSample.Tafsil;
using PacketParser.TransferLayer.Waiters.EntityPack;
using ServerHub.Connection;
using Server.Core.Connection;
using Server.Core.Events;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.ComplexPackets.EntityPack.SyncInformations;
using PacketParser.Assistance;
using Server.Core.Extensions;
using System.Runtime.ExceptionServices;
using PacketParser.BusinessLayer;
using Server.Core;

namespace ServerHub.Dal
{
    /// <summary>
    /// Only the nested holder class can construct this type, so every caller shares the one
    /// TafsilInstance.
    /// </summary>
    public class ClsTafsil : IEntity<WebTafsil>
    {

        /// <summary>
        /// Maps a department id to the time UpdateDictionary last marked that department; shared by
        /// all threads through the static field.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();

        public static void UpdateDictionary(short DepId)
        {
            // The entry is removed before it is added because TryAdd leaves an existing value
            // untouched, so TryAdd alone would keep the older timestamp.
            dic_isModifiedDepartmentData.TryRemove(DepId, out _);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

        /// <summary>
        /// Holder for the single instance; the explicit static constructor makes the runtime create
        /// TafsilInstance on first access to this class rather than at an earlier point.
        /// </summary>
        private class NestedTafsil
        {
            static NestedTafsil() { }
            internal static readonly ClsTafsil TafsilInstance = new ClsTafsil();
        }

        private ClsTafsil()
        {

        }

    

        /// <summary>
        /// Access filter used before forwarding records: an accounting-family connection gets the
        /// list back unchanged, and any other connection gets null. Callers test the result with
        /// ?.Any() == true, so null means nothing is sent.
        /// </summary>
        public async Task<IEnumerable<WebTafsil>> ApplyAccessAsync(IEnumerable<WebTafsil> lst, IClsConnectionData connection)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                if (!connection.IsAccountingFamily) return null;
                return lst;
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into null, which callers treat the same as no
                // access.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }

        }

        public static ClsTafsil TafsilInstance { get => NestedTafsil.TafsilInstance; }

        /// <summary>
        /// Handles a save request: it stores the batch, replies to the sender when the multi-part
        /// packet logic allows it, then forwards the successfully saved records to other
        /// connections of the same department.
        /// </summary>
        internal async Task TafsilInstance_OnSaveRequest(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebTafsil> e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            // Each step updates line so that the catch at the end logs "Line:n" for the last step
            // that was reached.
            int line = 0;
            try
            {
                PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.SaveTafsil, 1);
                line = 1;
                // The save and forwarding work runs only when the incoming batch has entries.
                if (!(e?.ConnectionData.Count <= 0))
                {
                    line = 2;
                    var result = new List<PacketParser.EventArgs.SaveResponse>();
                    line = 3;
                    bool flag = true;
                    try
                    {
                        line = 4;
                        // The cancellation token comes from the live connection that is looked up
                        // by ConnectionUniqueId. Each response is then stamped with the request's
                        // PartitionId so the reply matches the partition that was sent.
                        result = await Initializer.Dal.Tafsil.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.Connection.Source, e.ConnectionData,
                            ServerHub.Connection.ConnectionManager.GetConnection(e.ConnectionUniqueId).cancellationToken);
                        line = 5;
                        foreach (var subResult in result)
                            subResult.PartitionId = e.PartitionId;
                        line = 6;
                    }
                    catch (OperationCanceledException) { throw; } catch (Exception dal)
                    {
                        PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(dal, "");
                        result = result.Append(new PacketParser.EventArgs.SaveResponse { SaveResultStatus = false }).ToList();
                        flag = false;
                    }
                    line = 150;
                    // The save response is sent only when PacketManager returns true for this part
                    // number, TotalParts, PacketReferenceId and the save outcome.
                    if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, flag))
                    {
                        line = 151;
                        // The connection is fetched again and checked for disposal, because it may
                        // have closed while SaveAsync was running.
                        var connection = ServerHub.Connection.ConnectionManager.GetConnection(e.ConnectionUniqueId);
                        line = 152;
                        if (connection != null && !connection.IsDisposed)
                            await connection.SendPacketAsync(WebTafsil.GenerateSaveResponse(result), PacketParser.Entities.Priority._2Normal);
                        connection = null;
                    }
                    line = 16;
                    // Collects the Guids whose save succeeded. For example, if three records are
                    // sent and two are saved, only those two are forwarded below.
                    var trueSaved = new HashSet<Guid>(result.Where(p => p.SaveResultStatus).Select(p => p.Guid));
                    line = 17;
                    if (trueSaved?.Any() == true)
                    {
                        line = 18;
                        // This is a deferred query, so it is evaluated again by each Count, Any
                        // and ToList call that follows.
                        var lstTafsl = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid));
                        line = 19;
                        if (lstTafsl != null && lstTafsl.Count() > 0)
                        {
                            line = 20;
                            // Records that came from any source other than the accounting desktop
                            // are pushed to the department's accounting connection as a save
                            // request. This happens only when that client's version is 10 or
                            // higher, and the send is not awaited.
                            if (e?.Connection.Source != ENSource.AccountingDesktop)
                            {
                                if (lstTafsl?.Any() == true)
                                {
                                    line = 21;
                                    var acc_Ct = ServerHub.Connection.ConnectionManager.GetAccountingConnection(e.Connection.DepId);
                                    if (acc_Ct?.ClientVersion >= 10)
                                        acc_Ct?.SendPacketAsync(WebTafsil.GenerateSaveRequest
                                            (lstTafsl.ToList()), PacketParser.Entities.Priority._2Normal);
                                    acc_Ct = null;
                                }
                            }
                            line = 23;
                            // Records that came from the accounting desktop are sent as read
                            // responses to every other accounting-family connection of the
                            // department with client version 10 or higher.
                            if (e.Connection.Source == ENSource.AccountingDesktop)
                            {
                                var lstConnections = ServerHub.Connection.ConnectionManager.GetConnectionsData(e.Connection.DepId)?.
                                    Where(p => p?.ClientVersion >= 10 && p.IsAccountingFamily && p.Source != ENSource.AccountingDesktop);
                                line = 25;
                                if (lstConnections?.Any() == true)
                                {
                                    foreach (var cn in lstConnections)
                                    {
                                        // Null or disposed connections in the snapshot are
                                        // skipped.
                                        if (cn?.IsDisposed ?? true) continue;

                                        // Each connection passes through ApplyAccessAsync, so the
                                        // list it receives depends on its own access.
                                        var lstRes = await TafsilInstance.ApplyAccessAsync(lstTafsl, cn);
                                        if (lstRes?.Any() == true)
                                            cn.SendPacketAsync(WebTafsil.GenerateReadResponse(lstRes, false, e.PartitionId), PacketParser.Entities.Priority._1AboveNormal);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
        }
        /// <summary>
        /// Starts one syncPartitionAsync per partition. When maxParalel tasks are in flight, it
        /// waits for any one to finish and drops it before starting the next. With maxParalel 10
        /// and 25 partitions, at most 10 run at once, and WhenAll awaits the rest. A value of 0 or
        /// 1 makes each partition wait for the one before it. The result is true unless an
        /// exception escapes; errors recorded inside each partition's ReturnedSaveFuncInfo do not
        /// change it.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            var cancellationSource = new CancellationTokenSource();
            try
            {
                // A null or empty list has nothing to sync and counts as success.
                if (partitions == null || partitions.Count <= 0) return true;
                var tasks = new List<Task>();
                foreach (var part in partitions)
                {
                    tasks.Add(this.syncPartitionAsync(part, connection));
                    if (tasks.Count >= maxParalel)
                    {
                        var t = await Task.WhenAny(tasks);
                        tasks.Remove(t);
                    }
                }
                await Task.WhenAll(tasks);
                return true;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return false;
            }
        }

        /// <summary>
        /// Syncs one partition. An empty partition is marked synced at once. Otherwise the records
        /// are sent as a read response, and the partition is marked synced only after a sync-done
        /// packet arrives within 300000 ms. A timeout returns an error without saving the sync
        /// point.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> syncPartitionAsync(short partition, ClsConnectionData connection)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                line = 25;
                // The time is captured before the read, so the time passed to SaveSyncedAsync is
                // no later than the moment the data was fetched.
                var syncing = DateTime.Now;
                line = 26;
                connection.cancellationToken.ThrowIfCancellationRequested();
                var lst = await Initializer.Dal.Tafsil.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken);
                line = 30;
                if ((lst?.Count() ?? 0) <= 0)
                {
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart._88_WebTafsil, syncing, connection));
                    return ret;
                }
                connection.cancellationToken.ThrowIfCancellationRequested();
                // The waiter is created before the packet is sent, so a quick sync-done reply
                // cannot arrive before waiting has begun.
                var waiter = new SyncDoneWaiter(connection.HashId, partition, EntityPart._88_WebTafsil, 300000, connection.cancellationToken);
                line = 40;
                // The send runs on a separate task and is not awaited; completion is judged only
                // by the waiter.
                Task.Run(() => connection.SendPacketAsync(WebTafsil.GenerateReadResponse(lst, true, partition)));
                if (!await waiter.WaitForSyncDonePacket())
                {
                    ret.AddReturnedValue(ReturnedState.Error, "waiter time out");
                    return ret;
                }
                connection.cancellationToken.ThrowIfCancellationRequested();
                line = 45;
                ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart._88_WebTafsil, syncing, connection));
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
                return ret;
            }
            finally
            {
                try
                {
                    // A sync-done response goes out on every exit path, including errors and
                    // timeouts. It is not awaited, and any exception thrown synchronously is
                    // swallowed.
                    ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Entry point for pushing all WebTafsil data to a client. Admin desktop connections,
        /// non-accounting-family connections, clients below version 10 and departments with
        /// SyncsKolMoeinTafsil off return without syncing. Otherwise partitions are synced in
        /// rounds until no new partition appears.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, StringBuilder sb, short maxParalel = 10)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            if (connection.Source == ENSource.AdminDesktop)
                return ret; //Admin can't ask for syncing

            int line = 0;
            try
            {
                if (!connection.IsAccountingFamily || connection.ClientVersion < 10)
                    return ret;

                if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (connection?.Source == ENSource.AdminDesktop)
                    return ret;

                // Without sync info the whole sync is refused as an error.
                var SyncInfo = await connection.GetSyncInfoAsync();
                line = 1;
                if (SyncInfo == null)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "connection?.SyncInfo == null");
                    return ret;
                }
                var dep = await connection.GetDepartmentAsync();
                // A department with SyncsKolMoeinTafsil off gets an informational result instead
                // of an error.
                if (!dep.SyncsKolMoeinTafsil)
                    return ret.AddInformation("این دپارتمان حساب تفصیل را سینک نمیکند");
                line = 2;
                   
                var totalPartitions = new List<short>();
                line = 21;
                // The first round syncs every partition the DAL reports, and each one is recorded
                // in totalPartitions.
                var partitions = Initializer.Dal.Tafsil.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                if (partitions != null && partitions.Any())
                    totalPartitions.AddRange(partitions);
                // The loop re-checks the connection before and after each round, because a round
                // can run for a long time.
                while (partitions != null && partitions.Any())
                {
                    if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                        return ret;
                    }

                    bool flag = await this.SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel);
                    if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                        return ret;
                    }

                    line = 22;
                    if (connection == null || connection.IsDisposed)
                        return ret;
                    // Partitions are queried again because new ones may have appeared during the
                    // round.
                    partitions = Initializer.Dal.Tafsil.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                    line = 23;
                    // totalPartitions is extended with this round's new partitions.
                    partitions = partitions?.Where(x => !totalPartitions.Contains(x))?.ToList();
                    if (partitions != null)
                        totalPartitions.AddRange(partitions);
                    line = 24;
                }
                return ret;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                return ret;
            }
            finally
            {
                try
                {
                    ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }
                catch
                {

                }
                // Runs for every return after the admin check and appends "TafsilSyncResult:True"
                // or "TafsilSyncResult:False" to sb, based on ret.HasError.
                sb.AppendLine($"TafsilSyncResult:{!ret.HasError}");
            }
        }

        /// <summary>
        /// Sends one record to a connection and waits for that client's save response for the
        /// record's Guid. Clients below version 10 get an informational result and no send. The
        /// waiter is created before the unawaited send so that the reply is caught.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendTafsilAsync(WebTafsil tafsil, ClsConnectionData connection)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (connection.ClientVersion < 10)
                    return ret.AddInformation("clientVerison is less than 10", "");
                var waiter = new PacketParser.TransferLayer.Waiters.Accounting.Hesab.TafsilWaiter(connection.Context, tafsil.Guid, connection.cancellationToken);
                connection.SendPacketAsync(WebTafsil.GenerateSaveRequest(new List<WebTafsil> { tafsil }, 0), PacketParser.Entities.Priority._1AboveNormal);
                ret.AddReturnedValue(await waiter.WaitForSaveResponse("ClsTafsil.SendTafsilAsync"));
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            return ret;
        }


        /// <summary>
        /// Resends every WebTafsil that the delivery-status store lists as not sent for the
        /// department. This happens only for an accounting desktop connection with version 10 or
        /// higher. Sends are throttled but not confirmed by a save response.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId, bool IsGardeshHesab, short maxParalelTasks = 5)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            int line = 0;
            try
            {
                line = 1;
                if (connection.ClientVersion < 10)
                    return ret.AddInformation("Client version is less than 10 so sync tafsil is diable!", "");

                line = 2;
                if (connection.Source != ENSource.AccountingDesktop)
                    return ret.AddInformation($"Source({connection.Source})!=Accounting", "");
                line = 3;
                var lst = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart._88_WebTafsil, connection.cancellationToken);
                line = 4;
                connection.cancellationToken.ThrowIfCancellationRequested();

                line = 5;
                List<Task> tasks = new List<Task>();
                line = 6;
                if (lst?.Any() == true)
                {
                    foreach (var guid in lst)
                    {
                        line = 7;
                        ret.AddInformation($"sending tafsil({guid}) to accounting");
                        line = 8;
                        connection.cancellationToken.ThrowIfCancellationRequested();
                        line = 9;
                        // Guids whose record no longer loads are skipped.
                        var tafsil = await Initializer.Dal.Tafsil.GetAsync(guid, connection.DepId, IsGardeshHesab);
                        line = 10;
                        if (tafsil == null) continue;
                        line = 11;
                        tasks.Add(connection.SendPacketAsync(WebTafsil.GenerateSaveRequest(new List<WebTafsil> { tafsil }, 0), PacketParser.Entities.Priority._1AboveNormal));
                        line = 12;
                        // The wait starts only once the list exceeds maxParalelTasks, so with the
                        // default 5, up to six sends are outstanding.
                        if (tasks.Count > maxParalelTasks)
                        {
                            line = 13;
                            var t = await Task.WhenAny(tasks);
                            line = 14;
                            tasks.Remove(t);
                            line = 15;
                        }
                        line = 16;
                    }
                }
                line = 17;
                await Task.WhenAll(tasks);
            }
            catch (OperationCanceledException ex)
            {
                // The cancellation is recorded in ret and then rethrown, so the caller sees the
                // exception instead of ret.
                ret.AddReturnedValue(ex, "");
                throw;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex, "");
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
            return ret;
        }

        /// <summary>
        /// Sends stored records, by Guid, to an accounting connection through SendTafsilAsync with
        /// a cap on parallel sends, and merges each reply into ret. Null or empty Guids are
        /// skipped. A disposed or null connection returns a cancellation error. When timeOutToken
        /// is cancelled, ret is returned with the results gathered so far, and unfinished sends are
        /// not awaited.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SendTafsilIfNotDeliveredToAccAsync(ClsConnectionData accountingConnection, short maxParalelTasks, List<Guid?> guids, CancellationToken timeOutToken)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                line = 1;
                if (!(guids?.Any() ?? false)) return ret;
                line = 2;
                foreach (var tafsilGuid in guids)
                {
                    if ((tafsilGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        line = 30;
                        if (accountingConnection?.IsDisposed ?? true) return ret.AddErrorTokenIsCancelled();
                        line = 31;
                        if (timeOutToken.IsCancellationRequested) return ret;
                        var tafsil = await Initializer.Dal.Tafsil.GetAsync(tafsilGuid.Value, accountingConnection.DepId, false);
                        line = 4;
                        if (timeOutToken.IsCancellationRequested) return ret;
                        if (tafsil == null) continue;

                        line = 5;
                        // Only records whose ServerStatus is neither NotDelivere nor
                        // SyncedButNotInAccounting are sent.
                        if (tafsil.ServerStatus != ServerStatusForClient.NotDelivere && tafsil.ServerStatus != ServerStatusForClient.SyncedButNotInAccounting)
                        {
                            if (timeOutToken.IsCancellationRequested) return ret;

                            line = 6;
                            tasks.Add(TafsilInstance.SendTafsilAsync(tafsil, accountingConnection));
                            line = 7;
                            // Once maxParalelTasks sends are pending, the first to finish has its
                            // result merged into ret and is removed from the list.
                            if (tasks.Count >= maxParalelTasks)
                            {
                                line = 8;
                                var t = await Task.WhenAny(tasks);
                                if (timeOutToken.IsCancellationRequested) return ret;
                                line = 9;
                                ret.AddReturnedValue(await t);
                                line = 10;
                                tasks.Remove(t);
                                line = 11;
                            }
                        }
                    }
                }
                line = 15;
                if (timeOutToken.IsCancellationRequested) return ret;
                // Merges the results of the sends still outstanding after the loop.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex, "");
            }
            return ret;
        }


    }
}
