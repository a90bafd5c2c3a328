/*
 * Moves AghsatAshkhas records between client connections, the database layer and each department's
 * accounting connection. An incoming save packet is stored and answered to its sender, forwarded
 * to accounting, and pushed to the department's other clients after ApplyAccessAsync filters it
 * for each one. Sync2ClientAsync brings one client up to date: an optional full reset, then
 * partitions synced with bounded parallelism, where each partition waits for the client's done
 * packet before it is marked synced. SendNotDeliveredAsync resends records that the
 * delivery-status store lists as not sent. One shared instance comes from AghsatAshkhasInstance,
 * and a static per-department flag dictionary is shared across all calls.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WebSmsStandard;


namespace Server.Core.Connection.Dal
{
    public class ClsAghsatAshkhas : IEntity<WebAghsatAshkhas>
    {
        /// <summary>
        /// Private, so the only instance is the one the nested holder class creates.
        /// </summary>
        private ClsAghsatAshkhas()
        {
        }

        /// <summary>
        /// Keyed by DepId and static, so it is shared by every connection; the shown code only ever
        /// writes false to it, when a department has no undelivered records.
        /// </summary>
        private static ConcurrentDictionary<short, bool> dic_IsNewAghsatAshkhasExistsFromClient = new ConcurrentDictionary<short, bool>();

        /// <summary>
        /// Returns null rather than an empty list for connections outside the accounting family,
        /// and callers treat null as nothing to send. Accounting sources get the whole list, while
        /// other sources get only Synced or Edited records; for example, three records with
        /// statuses Synced, Edited and another status yield two for a non-accounting client.
        /// </summary>
        public async Task<List<WebAghsatAshkhas>> ApplyAccessAsync(IEnumerable<WebAghsatAshkhas> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;

            if (connection.Source != ENSource.Accounting)
            {
                lst?.Count();
                lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.Synced || p.ServerStatus == ServerStatusForClient.Edited);
            }
            return lst?.ToList();
        }



        /// <summary>
        /// This overload applies no filter and returns the same sequence it was given.
        /// </summary>
        public async Task<IEnumerable<WebAghsatAshkhas>> ApplyAccessAsync(IEnumerable<WebAghsatAshkhas> lst, Guid token)
        {
            return lst;
        }



        /// <summary>
        /// The explicit static constructor stops the holder from being marked beforefieldinit, so
        /// the instance is built on first access to AghsatAshkhasInstance, once, under the
        /// runtime's thread-safe type-initialization rules.
        /// </summary>
        private class NestedAghsatAshkhas
        {
            static NestedAghsatAshkhas() { }

            internal static readonly ClsAghsatAshkhas AghsatAshkhasInstance = new ClsAghsatAshkhas();
        }

        public static ClsAghsatAshkhas AghsatAshkhasInstance
        {
            get
            {
                return NestedAghsatAshkhas.AghsatAshkhasInstance;
            }
        }

        /// <summary>
        /// Handles one save packet in this order: store it, answer the sender when PacketManager
        /// reports the packet complete, forward it to accounting, then broadcast it to the other
        /// clients. Errors do not propagate; they reach the client as a SaveResponse with a false
        /// status.
        /// </summary>
        internal async Task<ReturnedSaveFuncInfo> AghsatAshkhasInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebAghsatAshkhas> e)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            // A breadcrumb written into the error log as "#Line_n" to show which step failed; its
            // values are step labels and carry no other meaning.
            var line = 0;
            try
            {
                // A null or empty payload throws inside the try, so the outer catch logs it and
                // still sends the client a failed save response.
                if (e.ConnectionData?.Count() > 0 != true)
                    throw new NullReferenceException("e.connectionData has no data!");

                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.AghsatAshkhas, 1, true);
                line = 1;
                // A disposed or cancelled sender gets nothing saved and receives the cancelled
                // result instead.
                if (e?.Connection?.IsDisposed == false && !e.Connection.cancellationToken.IsCancellationRequested)
                {
                    line = 2;
                    if (e?.ConnectionData.Count > 0)
                    {
                        line = 3;
                        var result = new List<SaveResponse>();
                        var opRes = true;
                        line = 4;
                        try
                        {
                            line = 5;
                            // The cancellation token comes from a fresh lookup by unique id; if
                            // that lookup returns null, the member access throws and the catch
                            // below records a failed save.
                            result = await Assistance.Initializer.Dal.AghsatAshkhas.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.ConnectionData, e.Connection.Source, ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);
                            line = 6;
                            // Each response carries the PartitionId of the request it answers.
                            result.ForEach(s => s.PartitionId = e.PartitionId);
                        }
                        catch (OperationCanceledException)
                        {
                            // Cancellation returns at once, without calling PacketManager or
                            // sending any response.
                            return ret.AddErrorTokenIsCancelled();
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.Instance.StartLog(ex, String.Format("#Line_{0}", line));
                            line = 7;
                            // The failed entry is appended to what result already holds, which is
                            // the empty list from its initialisation, so the sender still gets one
                            // answer.
                            result = result.Append(new SaveResponse { SaveResultStatus = false }).ToList();
                            line = 8;
                            opRes = false;
                        }

                        line = 10;
                        // PacketManager receives this part's index, the total part count, the
                        // reference id and this part's success flag. The save response goes out
                        // only when it returns true; when it returns false, nothing is sent for
                        // this part.
                        if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, opRes))
                        {
                            line = 13;
                            var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                            line = 14;
                            if (connection != null)
                                await connection.SendPacketAsync(WebAghsatAshkhas.GenerateSaveResponse(result), Priority.Top);
                        }

                        line = 15;
                        //انتقال به حسابداری
                        if (e?.Connection?.Source != ENSource.Accounting)
                            if (e?.ConnectionData?.Count > 0)
                            {
                                ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId)?.SendPacketAsync(WebAghsatAshkhas.GenerateSaveRequest(e.ConnectionData,
                                    0, $"ارسال بسته دریافتی از سورس {e?.Connection?.Source} (HashId:{e?.Connection?.HashId}) به حسابداری"), Priority.Low);
                            }

                        line = 20;
                        if (e.ConnectionData?.Count > 0)
                        {
                            line = 21;
                            var conns = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId);
                            line = 22;
                            // Broadcast targets are the department's connections, excluding every
                            // connection that shares the sender's HashId and every accounting
                            // connection, which the step above has already served.
                            conns = conns?.Where(p => p?.HashId != e.Connection.HashId && p?.Source != ENSource.Accounting)?.ToList();
                            line = 230;
                            if (conns != null)
                            {
                                line = 231;
                                foreach (var ccn in conns)
                                {
                                    line = 232;
                                    if (ccn == null || ccn.IsDisposed)
                                        continue;

                                    line = 2330;
                                    // Each target gets the payload through ApplyAccessAsync, so
                                    // connections outside the accounting family receive nothing
                                    // and non-accounting sources see only Synced or Edited
                                    // records.
                                    var conData = await ApplyAccessAsync(e.ConnectionData, ccn);
                                    line = 23310;
                                    if (conData != null && conData.Any())
                                    {
                                        line = 23311;
                                        var resp = WebAghsatAshkhas.GenerateReadResponse(conData, 0, false);
                                        line = 2332;
                                        // A target that was disposed after the earlier check makes
                                        // the whole method return here, so any remaining targets
                                        // are skipped.
                                        if (ccn?.IsDisposed != false)
                                            return ret;
                                        line = 2333;
                                        // Not awaited; the send is queued at low priority and the
                                        // loop moves on.
                                        ccn.SendPacketAsync(resp, Priority.Low);
                                    }
                                }
                            }
                        }

                        result = null;
                    }
                }
                else
                    return ret.AddErrorTokenIsCancelled();

            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex, String.Format("#Line_{0}", line));

                var res = new List<SaveResponse>() { new SaveResponse() { SaveResultStatus = false } };
                // PacketManager is told that this part failed, but its result is ignored here, and
                // the failed response goes to the sender if it is still connected.
                PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);
                var op = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                if (op == null)
                    return ret;

                op.SendPacketAsync(WebAghsatAshkhas.GenerateSaveResponse(res), Priority.Top);
            }

            return ret;
        }



        /// <summary>
        /// Runs one client's full sync. The steps are an optional reset of every visible record,
        /// then repeated partition passes until no new partitions appear, then a final done
        /// response.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection, string ConnectionUniqueId, StringBuilder sb, short maxParalel = 10)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null connection passes this line and is rejected by the disposed check below.
                connection?.cancellationToken.ThrowIfCancellationRequested();
                if (connection?.IsDisposed != false)
                    return ret.AddError("connection isDisposed or SyncInfo is null!!");

                // Accounting_PreDelete connections get no data from this method, only the done
                // response queued in finally.
                if (connection.Source == ENSource.Accounting_PreDelete)
                    return ret;

                var syncInfo = await connection.GetSyncInfoAsync(default);
                if (syncInfo == null)
                    throw new NullReferenceException("connection.SyncInfo is null!!");

                // A reset collects the Guid of every department record this client may see and
                // sends them as a reset list. A null result from ApplyAccessAsync gives an empty
                // list.
                if (syncInfo.AghsatAshkhasReset) //پاک کردن قسط اشخاص کلِ شعبه در صورتی که درخواست ریست داده شده باشد
                {
                    var deletedLst = await Assistance.Initializer.Dal.AghsatAshkhas.GetAllAsync(connection.DepId, connection.cancellationToken);
                    deletedLst = await ApplyAccessAsync(deletedLst, connection);
                    var ResetItems = new List<SyncResetItem>();
                    if (deletedLst != null && deletedLst.Count() > 0)
                        foreach (var acItem in deletedLst)
                            ResetItems.Add(new SyncResetItem { Guid = acItem.Guid });

                    // The waiter is created before the reset packet is queued and is given
                    // partition 0 and a 60000 timeout. SetSyncDoneAsync runs only if the done
                    // packet arrives; a timeout adds an error, but partition syncing still goes
                    // ahead.
                    using var waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, 0, EntityPart.AghsatAshkhas, 60000, connection.cancellationToken);
                    Task.Run(() => connection.SendPacketAsync(PacketParser.Entities.Sync.GenerateSyncReset(EntityPart.AghsatAshkhas, ResetItems), Priority.Top));
                    if (await waiter.WaitForSyncDonePacket())
                    {
                        var ret2 = await Assistance.Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.AghsatAshkhas, connection.cancellationToken);
                        ret.AddReturnedValue(ret2);
                    }
                    else
                        ret.AddError("timedOut on AghsatAshKhas sync");
                }

                // Holds every partition already synced in this call, so later passes sync only
                // partitions that are new.
                var totalPartitions = new List<short>();
                var partitions = await Assistance.Initializer.Dal.AghsatAshkhas.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                if (partitions != null && partitions.Any())
                {
                    totalPartitions.AddRange(partitions);
                    ret.AddReturnedValue(await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel));

                    // The partition list is queried again to catch partitions that appeared during
                    // the sync. For example, a first query of {1,2} syncs both; a second query of
                    // {1,2,3} leaves {3}, which is synced; a third query of {1,2,3} leaves
                    // nothing, and the loop stops.
                    partitions = (await Assistance.Initializer.Dal.AghsatAshkhas.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken))?.Where(x => totalPartitions != null && !totalPartitions.Contains(x)).ToList();
                    while (partitions != null && partitions.Any())
                    {
                        totalPartitions.AddRange(partitions);
                        ret.AddReturnedValue(await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel));
                        partitions = (await Assistance.Initializer.Dal.AghsatAshkhas.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken))?.Where(x => totalPartitions != null && !totalPartitions.Contains(x)).ToList();
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                //پاسخ دوم نهایی سینک
                Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? new CancellationToken(), connection));
                // The done response is queued on every path, including errors and early returns.
                // sb gets "ShestAshkhasSyncResult:" followed by true when ret has no error.
                sb.AppendLine(string.Format("ShestAshkhasSyncResult:{0}", !ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Runs SyncPartitionAsync for each partition with at most maxParalel in flight, and merges
        /// every result into one ReturnedSaveFuncInfo.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (partitions == null || partitions?.Count <= 0)
                    return ret;

                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                foreach (var part in partitions)
                {
                    tasks.Add(SyncPartitionAsync(part, connection));
                    // With 25 partitions and maxParalel 10, starting the tenth waits for any one
                    // task to finish and removes it, so no more than 10 run at once and at most 9
                    // are left for WhenAll. A maxParalel of zero or less makes this always true,
                    // so each partition is awaited right after it starts.
                    if (tasks.Count >= maxParalel)
                    {
                        var t = await Task.WhenAny(tasks);
                        ret.AddReturnedValue(await t);
                        tasks.Remove(t);
                    }
                }

                // WhenAll over an empty list completes at once.
                var waiter = Task.WhenAll(tasks);
                ret.AddReturnedValue(await waiter);

            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Syncs one partition. Records this client may no longer see get a delete request, and the
        /// visible records go out as a read response. The partition is recorded as synced only
        /// after the client confirms.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Taken before the records are read; SaveSyncedAsync receives it as this
                // partition's sync time.
                var syncing = DateTime.Now;
                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                var syncInfo = await connection.GetSyncInfoAsync(default);
                var lst = (await Assistance.Initializer.Dal.AghsatAshkhas.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken))?.ToList();
                // Starts as the full stored list, before the access filter removes anything.
                var deletedLst = lst;
                lst = (await ApplyAccessAsync(lst, connection))?.ToList();
                // After this line, deletedLst holds the stored records the access filter took out
                // for this client; a null filter result (nothing sent) leaves nothing. Except compares
                // items by their own equality, so it depends on ApplyAccessAsync returning the same
                // instances.
                deletedLst = lst == null ? null : deletedLst?.Except(lst)?.ToList();
                if (deletedLst?.Count() > 0)
                {
                    // Keeps records whose ResetTime is later than the client's AghsatAshkhas value
                    // in its sync info and whose status is Synced or Edited. A null syncInfo
                    // throws here and is logged as a general error.
                    deletedLst = deletedLst.Where(p => p.ResetTime > syncInfo.AghsatAshkhas && (p.ServerStatus == ServerStatusForClient.Synced || p.ServerStatus == ServerStatusForClient.Edited)).ToList();
                    if (deletedLst?.Count() > 0)
                    {
                        var waiter = new GetDeleteResponsePacket(connection.HashId, partition, 10000, connection.cancellationToken, EntityPart.AghsatAshkhas, connection.ContextGuid);
                        // Accounting_PreDelete connections are sent the full records; every other
                        // source is sent only their Guids.
                        if (connection.Source == ENSource.Accounting_PreDelete)
                            Task.Run(() => connection.SendPacketAsync(WebAghsatAshkhas.GenerateDeleteRequest(deletedLst, partition), Priority.High));
                        else
                            Task.Run(() => connection.SendPacketAsync(WebAghsatAshkhas.GenerateDeleteRequest(deletedLst.Select(p => p.Guid), partition), Priority.High));

                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // A missing delete confirmation stops the partition only when
                        // ResetTimeFlag is set; otherwise the read response is still sent.
                        if (!await waiter.WaitForDeleteDonePacket() && Assistance.Initializer.Dal.ResetTimeFlag)
                        {
                            ret.AddReturnedValue(ReturnedState.ReturnWithWornings, "DeleteWaiter TimeOut");
                            return ret;
                        }
                    }
                }
                if (lst?.Any() == true)
                {
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // The waiter exists before the read response is queued and has a 300000
                    // timeout. On a timeout the method returns a warning and skips
                    // SaveSyncedAsync, so the partition is not recorded as synced.
                    using var waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, partition, EntityPart.AghsatAshkhas, 300000, connection.cancellationToken);

                    _ = Task.Run(() => connection.SendPacketAsync(WebAghsatAshkhas.GenerateReadResponse(lst, partition, true), Priority.High));

                    if (!await waiter.WaitForSyncDonePacket())
                    {
                        ret.AddReturnedValue(ReturnedState.ReturnWithWornings, "WaitForSyncDonePacket timeOut");
                        return ret;
                    }

                    ret.AddReturnedValue(await Assistance.Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.AghsatAshkhas, syncing, connection));
                }
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // A done response is also queued after each partition, on every path, in addition
                // to the final one from Sync2ClientAsync.
                _ = Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? new CancellationToken(), connection));
            }

            return ret;
        }

        #region ارسال اطلاعات ارسال نشده از اقساط دریافتنی از اشخاص به حسابداری

        //کنترلر که اطلاعات ارسال نشده شخاص به حسابداری در آن بارگذاری خواهند شد
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId)
        {
            // Resends to this connection every AghsatAshkhas id that the delivery-status store
            // lists as not sent for the department.
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                var ids = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.AghsatAshkhas, connection.cancellationToken);
                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (ids == null || !ids.Any())
                {
                    // Together these two calls set the department's entry to false whether or not
                    // an entry existed before.
                    dic_IsNewAghsatAshkhasExistsFromClient.TryRemove(connection.DepId, out _);
                    dic_IsNewAghsatAshkhasExistsFromClient.TryAdd(connection.DepId, false);
                    return ret.AddInformation("اقساط دریافتنی از شخاص برای ارسال به حسابداری موجود نیست.");
                }

                foreach (var id in ids)
                {
                    ret.AddInformation(string.Format("در حال ارسال قسط دریافتنی از اشخاص({0})", id));
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // Each id is reloaded and ids with no stored record are skipped. Sends are
                    // awaited one at a time, each as its own save request with partition 0.
                    var item = await Assistance.Initializer.Dal.AghsatAshkhas.GetAsync(id, connection.DepId);
                    if (item != null)
                        await connection.SendPacketAsync(WebAghsatAshkhas.GenerateSaveRequest(new List<WebAghsatAshkhas>() { item }, 0, "سینک با حسابداری"), Priority.Low);
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
                // Unlike the other methods here, cancellation is rethrown after it is recorded, so
                // the caller sees the exception instead of ret.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        #endregion

    }
}
