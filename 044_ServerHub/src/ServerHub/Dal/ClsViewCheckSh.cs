/*
 * Moves WebViewCheckSh records between the server and connected peers: it saves records a
 * connection sends, replies with save results, forwards the saved records to other connections of
 * the same department, and streams a department's records to one connection partition by
 * partition. A single shared instance is exposed through ViewCheckShInstance. Record lists sent to
 * a peer first pass through the ApplyAccessAsync overloads, which chain from a connection to its
 * user account. Syncing runs Sync2ClientAsync, then SyncPartitionsAsync with bounded parallelism,
 * then SyncPartitionAsync for each partition, waiting for the peer's delete-done or sync-done
 * reply before recording the partition as synced. Cancellation exceptions are rethrown at each
 * level, while other exceptions are logged.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.LogPacket;
using PacketParser.Service;
using PacketParser.Assistance;
using PacketParser.TransferLayer;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Server.Core;
using Server.Core.Connection;
using System.Threading;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Implements IEntity for WebViewCheckSh; with a private constructor, only the nested holder
    /// creates an instance.
    /// </summary>
    public class ClsViewCheckSh : IEntity<WebViewCheckSh>
    {
        #region Members

        #region Event

        #endregion

        #region Instance

        private static class NestedViewCheckSh
        {
            /// <summary>
            /// The one instance, built when the holder's static field is initialized;
            /// ViewCheckShInstance reads it.
            /// </summary>
            internal static readonly ClsViewCheckSh ViewCheckShInstance = new ClsViewCheckSh();
        }
        #endregion


        /// <summary>
        /// Per department id, the time of the latest UpdateDictionary call for that department.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();
        private static ConcurrentDictionary<short, bool> dic_IsNewViewCheckShExistsFromClient = new ConcurrentDictionary<short, bool>();

        #endregion

        #region Method
        private ClsViewCheckSh()
        {
        }
        /// <summary>
        /// Replaces the department's entry with the current local time; TryRemove discards any
        /// earlier value first, because TryAdd leaves an existing key untouched.
        /// </summary>
        public static void UpdateDictionary(short DepId)
        {
            dic_isModifiedDepartmentData.TryRemove(DepId, out var a);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

        /// <summary>
        /// Resolves the connection's user account and hands the list to the IUserAcc overload,
        /// returning a new list; a null list gives null, and any exception is logged and also gives
        /// null.
        /// </summary>
        public async Task<List<WebViewCheckSh>> ApplyAccessAsync(List<WebViewCheckSh> lst, ClsConnectionData connection)
        {
            try
            {
                IEnumerable<WebViewCheckSh> _lstReElements;
                IUserAcc userAcc = await connection.GetUserAccInfoAsync();
                _lstReElements = lst;
                _lstReElements = await ApplyAccessAsync(_lstReElements, userAcc);
                return _lstReElements?.ToList();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }
        /// <summary>
        /// Unlike the ClsConnectionData overload, this one returns null for a connection outside
        /// the accounting family, so callers get no items for it.
        /// </summary>
        public async Task<List<WebViewCheckSh>> ApplyAccessAsync(IEnumerable<WebViewCheckSh> lst, IClsConnectionData connection)
        {
            try
            {
                if (!connection.IsAccountingFamily)
                    return null;
                IUserAcc userAcc = await connection.GetUserAccInfoAsync();
                return await ApplyAccessAsync(lst, userAcc);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }
        /// <summary>
        /// Does no filtering on the user: it returns a copy of the input as a new list, or null
        /// when the input is null. SyncPartitionAsync takes the input minus this result as records
        /// to delete, so when every record is kept that difference is empty.
        /// </summary>
        public async Task<List<WebViewCheckSh>> ApplyAccessAsync(IEnumerable<WebViewCheckSh> lst, IUserAcc user)
        {
            using PacketParser.Entities.JaegerMonitor td_monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                return lst?.ToList();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public static ClsViewCheckSh ViewCheckShInstance => NestedViewCheckSh.ViewCheckShInstance;
        #endregion

        #region Event Handler

        #region Save
        /// <summary>
        /// Handles a save packet: stores the records, replies to the sender when PacketManager
        /// returns true for this part, then forwards the records to other eligible connections of
        /// the same department.
        /// </summary>
        internal async Task ViewCheckShInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebViewCheckSh> e)
        {
            using PacketParser.Entities.JaegerMonitor td_monitor = new PacketParser.Entities.JaegerMonitor();
            // A progress marker set at each step; the catch logs it so a failure can be placed
            // within the method.
            var line = 0;
            try
            {
                // Runs before the payload is checked, so even an empty packet is marked as
                // processed.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.ViewCheckSh, 1);
                line = 1;
                if (e?.ConnectionData.Count > 0)
                {
                    line = 2;
                    List<SaveResponse> ret = new List<SaveResponse>();
                    line = 3;
                    // The save uses the cancellation token of the sender's connection, looked up
                    // by its unique id.
                    ret = await Initializer.Dal.ViewCheckSh.SaveAsync(e.Connection.DepId, e.ConnectionData, e.Connection.Source, ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);
                    line = 4;
                    foreach (var saveResponse in ret)
                    {
                        line = 5;
                        saveResponse.PartitionId = e.PartitionId;
                        line = 6;
                    }
                    line = 10;
                    // PacketManager gets this part's number, the total part count and the
                    // reference id; the save response goes out only when it returns true.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        line = 11;
                        ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebViewCheckSh.GenerateSaveResponse(ret), Priority.High);
                    }
                    line = 15;
                    if (e.ConnectionData?.Count > 0)
                    {
                        line = 20;
                        // Recipients are other connections of the department with a different
                        // HashId, a source other than AccountingApi, and client version at least
                        // 7; a missing version counts as 0. For example, a version 6 client or the
                        // sender's own device gets nothing.
                        var connections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)
                            ?.Where(p=>p?.HashId != e.Connection.HashId && (p?.Source != ENSource.AccountingApi) && (p?.ClientVersion ?? 0) >= 7).ToList();
                        line = 25;
                        if (connections != null)
                            foreach (var Connection in connections)
                            {
                                // The Guid check also skips the sender's own connection, and
                                // disposed connections are skipped both before filtering and
                                // before sending.
                                if (Connection != null && !Connection.IsDisposed && e.ConnectionUniqueId != Connection.Guid)
                                {
                                    // Records are filtered for each recipient separately; a null
                                    // or empty result sends nothing.
                                    var items = await ApplyAccessAsync(e.ConnectionData, Connection);
                                    if (items?.Any() == true && Connection?.IsDisposed != true)
                                        Connection.SendPacketAsync(WebViewCheckSh.GenerateReadResponse(items), Priority.Normal);
                                }
                            }

                        line = 30;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // On any failure other than cancellation, the sender gets one SaveResponse with
                // SaveResultStatus false, and PacketManager is told the part failed.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                var ret = new List<SaveResponse>() { new SaveResponse() { SaveResultStatus = false } };
                InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);
                ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebViewCheckSh.GenerateSaveResponse(ret), Priority.High);
            }
        }

        #endregion
        #region Sync

        /// <summary>
        /// Brings one connection up to date: an optional full reset first, then rounds of partition
        /// syncs. The finally block always requests a sync-done response and appends
        /// CheckShSyncResult with true or false to sb, including on early returns and rethrown
        /// cancellation.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection, string ConnectionUniqueId, StringBuilder sb, short maxParalel = 10)
        {
            using PacketParser.Entities.JaegerMonitor td_monitor = new PacketParser.Entities.JaegerMonitor();
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                connection?.cancellationToken.ThrowIfCancellationRequested();
                PacketParser.Entities.SyncInformation syncInfo = await connection.GetSyncInfoAsync();
                // A null sync info ends the sync with a warning; the finally block still runs.
                if (syncInfo == null)
                {
                    ret.AddReturnedValue(PacketParser.Entities.ReturnedState.Warning,
                            "TaskHas been Canceled!");
                    return ret;
                }
                if (syncInfo.ViewCheckShReset) //دستور ریست برای کلاینت ارسال گردد یعنی کلاینت پس از دریافت این دسته اطلاعات باید ریست گردد.
                {

                    // For a reset, the client gets the Guid of every department record that passes
                    // ApplyAccessAsync, in one reset packet; a null or empty result sends an empty
                    // reset list.
                    var deletedLst = Initializer.Dal.ViewCheckSh.GetAll(connection.DepId, connection.cancellationToken);
                    deletedLst = await ApplyAccessAsync(deletedLst, connection);

                    var lstDeletingGuids = new List<PacketParser.EventArgs.SyncResetItem>();
                    if (deletedLst?.Count() > 0)
                    {
                        foreach (WebViewCheckSh item in deletedLst)
                            lstDeletingGuids.Add(new PacketParser.EventArgs.SyncResetItem { Guid = item.Guid });
                    }

                    // Waits on partition 0 of ViewCheckSh for the client's sync-done reply, up to
                    // the PacketWaiterTimeOut5Minute limit.
                    var waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.ViewCheckSh,
                   PacketParser.Definitions.ConstNumbers.PacketWaiterTimeOut5Minute, connection.cancellationToken);
                    connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.ViewCheckSh, lstDeletingGuids), Priority.High);
                    // A timeout ends the sync with a warning only when ResetTimeFlag is set;
                    // otherwise execution reaches SetSyncDoneAsync as if the reply had arrived.
                    if (!await waiter.WaitForSyncDonePacket())
                        if (Initializer.Dal.ResetTimeFlag)
                        {
                            ret.AddReturnedValue(PacketParser.Entities.ReturnedState.Warning,
                           "WaitForSyncDonePacket timeOut");
                            return ret;
                        }

                    var @bool = await Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.ViewCheckSh, connection.cancellationToken);
                }
                
                // totalPartitions holds every partition handled so far, accumulated round by round.
                var totalPartitions = new List<short>();
                List<short> partitions = Initializer.Dal.ViewCheckSh.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                totalPartitions.AddRange(partitions ?? new List<short>()); // بخاطر اینکه نتیجه دریافت مقدار نال گردد
                if (partitions != null && partitions.Any())
                {
                    do
                    {
                        // Checked before each round, so a dropped or cancelled connection stops
                        // further rounds with a warning rather than an exception.
                        if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        {
                            ret.AddReturnedValue(PacketParser.Entities.ReturnedState.Warning,
                            "connection is disposed or cancellRequsted");
                            return ret;
                        }
                        await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel);
                        // Partitions are queried again after each round because records may have
                        // been saved while syncing. Only partitions absent from every earlier round
                        // are synced next, and the loop ends when none are left.
                        partitions = Initializer.Dal.ViewCheckSh.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                        // For example, if the first query gives 1, 2 and 3 and records land in
                        // partitions 2 and 5 meanwhile, the next query gives 2 and 5, and only 5
                        // is synced; a third query giving 2 and 5 again leaves nothing and ends
                        // the loop, so partition 2 is not resent in this call.
                        partitions = partitions?.Where(x => x != null && !totalPartitions.Contains(x))?.ToList();
                        totalPartitions.AddRange(partitions ?? new List<short>());
                    } while (partitions != null && partitions.Any());
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                try
                {
                    // Errors from the sync-done send are swallowed so the result line is still
                    // appended.
                    ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);

                }
                catch { }
                sb.AppendLine($"CheckShSyncResult:{!ret.HasError}");
            }

            return ret;
        }
        /// <summary>
        /// Starts SyncPartitionAsync for each partition with at most maxParalel running at once:
        /// after each start, if the count reaches the limit, it waits for any one to finish and
        /// drops it. With maxParalel 10 and 25 partitions, the 11th starts only after one of the
        /// first ten ends, and WhenAll awaits the last ones. A limit of 1 or less runs them one at
        /// a time. Returns true when all finish, false after logging an error.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            using PacketParser.Entities.JaegerMonitor td_monitor = new PacketParser.Entities.JaegerMonitor();
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            List<Task> lstTasks = new List<Task>();
            try
            {
                if (partitions == null || partitions.Count <= 0)
                    return true;
                lstTasks = new List<Task>();
                foreach (short partition in partitions)
                {
                    lstTasks.Add(SyncPartitionAsync(partition, connection));
                    if (lstTasks.Count >= maxParalel)
                    {
                        Task oTask = await Task.WhenAny(lstTasks);
                        lstTasks.Remove(oTask);
                    }
                }

                await Task.WhenAll(lstTasks);
                return true;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Syncs one partition: reads its records for this connection's HashId, asks the peer to
        /// delete records that ApplyAccessAsync drops, sends the rest, and records the partition as
        /// synced.
        /// </summary>
        private async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            using PacketParser.Entities.JaegerMonitor td_monitor = new PacketParser.Entities.JaegerMonitor();
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                // Taken before the records are read; every SaveSyncedAsync call in this method
                // records this time for the partition.
                var syncing = DateTime.Now;
                connection.cancellationToken.ThrowIfCancellationRequested();
                var syncInfo = await connection.GetSyncInfoAsync();
                var lst = Initializer.Dal?.ViewCheckSh?.GetAll(connection.DepId, connection.HashId, partition, connection.cancellationToken);
                // An empty partition is recorded as synced right away, with nothing sent.
                if (lst == null || lst?.Count() <= 0)
                {
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync((int)partition, EntityPart.ViewCheckSh, syncing, connection));
                    return ret;
                }
                IEnumerable<WebViewCheckSh> deletedLst = lst;
                lst = await ApplyAccessAsync(lst, connection);
                // Records dropped by ApplyAccessAsync become delete candidates, kept only when
                // their ResetTime is later than the ViewCheckSh time in the sync info.
                deletedLst = deletedLst?.Except(lst)?.ToList();
                if (deletedLst?.Count() > 0)
                {
                    deletedLst = deletedLst.Where(p => p.ResetTime > syncInfo.ViewCheckSh).ToList();
                    if (deletedLst?.Count() > 0)
                    {
                        // Waits on this partition for a delete-done reply, up to the
                        // PacketWaiterTimeOut10Second limit.
                        GetDeleteResponsePacket deletedwaiter = new PacketParser.TransferLayer.GetDeleteResponsePacket(connection.HashId,
                                 (int)partition, PacketParser.Definitions.ConstNumbers.PacketWaiterTimeOut10Second, connection.cancellationToken, EntityPart.ViewCheckSh);

                        // Client connections receive whole records with an int partition; other
                        // sources receive only the Guids with the short partition.
                        if (connection.Source == ENSource.Client)
                            connection.SendPacketAsync(WebViewCheckSh.GenerateDeleteRequest(deletedLst, (int)partition));
                        else connection.SendPacketAsync(WebViewCheckSh.GenerateDeleteRequest(deletedLst.Select(p => p.Guid), partition));
                        connection.cancellationToken.ThrowIfCancellationRequested();
                        // As with the reset, a timeout returns a warning only when ResetTimeFlag
                        // is set; otherwise the sync carries on.
                        if (!await deletedwaiter.WaitForDeleteDonePacket())
                            if (Initializer.Dal.ResetTimeFlag)
                            {
                                ret.AddReturnedValue(PacketParser.Entities.ReturnedState.Warning,
                               "DeleteWaiter TimeOut");
                                return ret;
                            }
                    }
                }
                // If access filtering left nothing to send, the partition is recorded as synced
                // without a read response.
                if (!(lst?.Any()==true))
                {
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync((int)partition, EntityPart.ViewCheckSh, syncing, connection));
                    return ret;
                }
                connection.cancellationToken.ThrowIfCancellationRequested();
                SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId,
                      (int)partition, EntityPart.ViewCheckSh, PacketParser.Definitions.ConstNumbers.PacketWaiterTimeOut5Minute, connection.cancellationToken);
                connection.SendPacketAsync(WebViewCheckSh.GenerateReadResponse(lst, partition, true));
                // On timeout the warning is returned and the partition is not recorded as synced.
                if (!await waiter.WaitForSyncDonePacket())
                {
                    ret.AddReturnedValue(PacketParser.Entities.ReturnedState.Warning,
                    "WaitForSyncDonePacket timeOut");
                    return ret;
                }
                ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync((int)partition, EntityPart.ViewCheckSh, syncing, connection));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                try
                {
                    // A sync-done response is requested after each partition too, whatever the
                    // outcome, with errors swallowed.
                    ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);

                }
                catch { }
            }
            return ret;
        }
        #endregion

        #endregion
    }
}
