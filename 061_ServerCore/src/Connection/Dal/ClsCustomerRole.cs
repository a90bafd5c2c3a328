/*
 * Moves customer roles between connections. It filters role lists by connection kind, answers save
 * requests and passes saved roles on to the other connections of the same department, and syncs
 * stored roles to a client partition by partition with a bounded number of partitions in flight.
 * It also resends roles not yet delivered to an accounting connection. One shared instance serves
 * every caller through CustomerRoleInstance. Sends usually go through waiters that wait for the
 * client's reply before a result is recorded.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.WordPress;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Server.Core;
using Server.Core.Assistance;
using System.Data;
using System.Data.SqlClient;

namespace Server.Core.Connection.Dal
{
    public class ClsCustomerRole : IEntity<PacketParser.Entities.WordPress.WebCustomerRole>
    {
        /// <summary>
        /// Holds the single shared instance. The empty static constructor stops the runtime from
        /// running the field initializer early, so the instance is built the first time
        /// CustomerRoleInstance is read.
        /// </summary>
        private class NestedCustomerRole
        {
            static NestedCustomerRole()
            {

            }
            internal static readonly ClsCustomerRole CustomerRoleInstance = new ClsCustomerRole();
        }
        public static ClsCustomerRole CustomerRoleInstance => NestedCustomerRole.CustomerRoleInstance;
        /// <summary>
        /// Returns null when the connection is not in the accounting family, and also when lst is
        /// null. An Accounting-source connection gets the whole list, and any other
        /// accounting-family connection gets only Active or IsInvisibleForClient roles. The method
        /// never awaits, so the list is complete when the task is returned.
        /// </summary>
        public async Task<List<WebCustomerRole>> ApplyAccessAsync(IEnumerable<WebCustomerRole> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;

            if (connection.Source != ENSource.Accounting)
                lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.Active || p.ServerStatus == ServerStatusForClient.IsInvisibleForClient);
            return lst?.ToList();
        }
        /// <summary>
        /// Saves the roles a connection sent, replies to that connection and then spreads the saved
        /// roles. Roles from a non-accounting client go to the department's accounting connection
        /// as a save request. Roles from the accounting connection go to each other eligible client
        /// as a read response. Only roles whose save succeeded are spread.
        /// </summary>
        internal async Task CustomerRoleInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebCustomerRole> e)
        {
            using var jaegerMonitor = new JaegerMonitor($"{nameof(CustomerRoleInstance_OnSaveRequest)}");
            try
            {
                // The packet is marked as processed before any work, so a later failure does not
                // change that mark.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.CustomerRole, 1);
                if (e?.ConnectionData.Count > 0)
                {
                    IEnumerable<SaveResponse> ret = new List<SaveResponse>();
                    bool SavedSuccessfully = true;
                    try
                    {
                        // Every response is tagged with the request's partition so the reply can
                        // be matched to the packet it answers.
                        ret = await Server.Core.Assistance.Initializer.Dal.CustomerRole.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.Connection.Source, e.ConnectionData, e.Connection.cancellationToken);
                        foreach (var item in ret)
                            item.PartitionId = e.PartitionId;
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex)
                    {
                        // If SaveAsync threw, ret is still the empty list, so the reply holds a
                        // single failed entry with a default Guid. Append builds a new sequence
                        // and leaves the old one unchanged, which is why the result is assigned
                        // back to ret.
                        ret = ret.Append(new SaveResponse() { SaveResultStatus = false });
                        SavedSuccessfully = false;
                        WebErrorLog.Instance.StartLog(ex);
                    }
                    // After a swallowed cancellation, ret stays empty and SavedSuccessfully stays
                    // true. When PacketManager returns false, the handler returns here and sends
                    // neither the reply nor the onward copies.
                    if (!InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, SavedSuccessfully))
                        return;

                    // The reply goes to the connection found by the unique id carried in the
                    // event, which may be gone by now; in that case no reply is sent.
                    var accconnection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                    if (accconnection != null)
                        await accconnection.SendPacketAsync(WebCustomerRole.GenerateSaveResponse(ret), Priority.Hi);

                    // Example: if the responses are A saved and B failed, trueSaved is {A}, and
                    // only request items whose Guid is A go any further.
                    var trueSaved = new HashSet<Guid>(ret.Where(p => p.SaveResultStatus).Select(p => p.Guid));

                    if (trueSaved?.Any() ?? false)
                    {
                        // This is a deferred query, so it runs again at each Any and at each
                        // packet built from it.
                        var truSavedInRet = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid));
                        if (truSavedInRet?.Any() ?? false)
                        {
                            if (e?.Connection.Source != ENSource.Accounting)
                            {
                                if (truSavedInRet?.Any() ?? false)
                                {
                                    // The department's accounting connection gets the save request
                                    // only when its client version is at least 16.
                                    var accconnection2 = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                                    if (accconnection2 != null)
                                        if (accconnection2?.ClientVersion >= 16)
                                            _ = Task.Run(() => accconnection2?.SendPacketAsync(WebCustomerRole.GenerateSaveRequest(truSavedInRet, (short)0), Priority.Hi));
                                }

                            }

                            if (e.Connection.Source == ENSource.Accounting)
                            {
                                // This selects live accounting-family connections of the
                                // department that are not the accounting source itself and have
                                // client version 16 or higher.
                                var connections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?.Where(p => p != null && !p.IsDisposed && p.IsAccountingFamily && p.Source != ENSource.Accounting && p.ClientVersion >= 16);
                                if (connections != null && connections.Any())
                                {
                                    foreach (var item in connections)
                                    {
                                        // Each of these connections is accounting-family with a
                                        // non-accounting source, so ApplyAccessAsync keeps only
                                        // Active and IsInvisibleForClient roles for it.
                                        var dataForSend = await ApplyAccessAsync(truSavedInRet, item);
                                        if (dataForSend?.Any() ?? false)
                                        {
                                            _ = Task.Run(() => item.SendPacketAsync(WebCustomerRole.GenerateReadResponse(dataForSend, false, (short)0), Priority.Hi));
                                        }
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
        /// <summary>
        /// Sends all stored roles to a client. It reads the partition list, syncs those partitions,
        /// then reads the list again and repeats with partitions not seen before, until no new ones
        /// appear. Example: if the first read gives {1,2} and the second gives {1,2,3}, the next
        /// round syncs {3}, and a third read of {1,2,3} ends the loop. The two early returns come
        /// before the try, so they skip the finally and send no sync-done response.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, StringBuilder sb, Int16 maxParalel = 5)
        {
            var ret = new ReturnedSaveFuncInfo();

            if (connection.Source == ENSource.IxrivanClient)
                return ret;

            if (connection.ClientVersion < 16)
                return ret;

            using var jaegerMonitor = new JaegerMonitor($"{nameof(Sync2Client)}");
            try
            {
                if (connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (connection.Source == ENSource.IxrivanClient)
                    return ret;

                if (connection?.IsDisposed ?? true)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "connection is disposed");
                    return ret;
                }

                // Disposal is checked again after this await because the connection can be
                // disposed while it waits.
                await connection.GetSyncInfoAsync();

                if (connection?.IsDisposed ?? true)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "connection is disposed");
                    return ret;
                }

                List<Int16> partitions = await Server.Core.Assistance.Initializer.Dal.CustomerRole.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);

                var totalPartitions = new List<Int16>();
                if (partitions != null && partitions.Any())
                {
                    totalPartitions.AddRange(partitions);
                    while (partitions != null && partitions.Any())
                    {
                        if (connection is null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                            return ret;
                        }

                        // A failed round is recorded as Failed but does not stop the loop, so
                        // later partitions are still tried.
                        if (!await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel))
                            ret.AddReturnedValue(ReturnedState.Failed, "partition sync failed");

                        if (connection is null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                            return ret;
                        }

                        if (connection is null || connection.IsDisposed)
                            return ret;

                        partitions = await Server.Core.Assistance.Initializer.Dal.CustomerRole.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                        if (partitions != null)
                            partitions = partitions.Where(x => !totalPartitions.Contains(x))?.ToList();
                        if (partitions != null)
                            totalPartitions.AddRange(partitions);
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // This runs on every path inside the try, including errors and cancellation, and
                // uses a default token when the connection is null.
                _ = Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection));
                _ = sb.AppendLine($"CusRoleSyncResult:{!ret.HasError}");
            }
            return ret;
        }
        /// <summary>
        /// Keeps at most maxParalel partition syncs running at once. When the list of tasks reaches
        /// the limit, it waits for whichever finishes first, removes it and checks its result.
        /// Example with a limit of 5 and 7 partitions: three results are checked inside the loop
        /// and the last four by WhenAll. A limit of zero or less makes each task wait right after
        /// it starts, so partitions run one at a time. Null or empty input returns true.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<Int16> partitions, ClsConnectionData connection, string ConnectionUniqueId, Int16 maxParalel)
        {
            try
            {
                var cancellRequest = new CancellationTokenSource();
                if (partitions == null || partitions?.Count <= 0)
                    return true;

                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                var allOk = true;

                foreach (var p in partitions)
                {
                    tasks.Add(syncPartitionAsync(p, connection));
                    if (tasks.Count >= maxParalel)
                    {
                        var taskToRemove = await Task.WhenAny(tasks);
                        _ = tasks.Remove(taskToRemove);
                        // A null result counts as a failure, just like an error.
                        if ((await taskToRemove)?.HasError ?? true)
                            allOk = false;
                    }
                }
                // The remaining tasks are awaited together; an exception from any of them ends up
                // in the catch blocks below and the method returns false, as does a partition
                // whose result holds an error.
                var results = await Task.WhenAll(tasks);

                // All results are checked, as well as allOk, so a failure in either the loop or
                // the final batch returns false.
                return allOk && results.All(r => !(r?.HasError ?? true));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            return false;
        }
        /// <summary>
        /// Sends one partition's roles and waits for the client to confirm. Only then is the
        /// partition recorded as synced, with the time taken before the roles were read. An empty
        /// partition sends nothing and records nothing, yet it still triggers the sync-done
        /// response in finally.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> syncPartitionAsync(Int16 partition, ClsConnectionData connection)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {

                // Versions below 10 throw here; the general catch below logs the exception and
                // records it in the result.
                if (connection.ClientVersion < 10)
                    throw new Exception("version" + connection.Version + " is less than 10!");


                DateTime syncing = DateTime.Now;
                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();


                var x = await Server.Core.Assistance.Initializer.Dal.CustomerRole.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken);

                // The waiter exists before the packet goes out, so it is already in place when the
                // client's done packet arrives.
                using (var waiter = new PacketParser.TransferLayer.SyncDoneWaiter(connection.ContextGuid, connection.HashId, (int)(partition), EntityPart.CustomerRole, 300000, connection.cancellationToken))
                {
                    if (x != null && x.Any())
                    {
                        _ = connection.SendPacketAsync(WebCustomerRole.GenerateReadResponse(x, true, partition), Priority.Hi, partition);

                        // If the wait fails, the method returns an error without recording the
                        // partition as synced.
                        if (!await waiter.WaitForSyncDonePacket())
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "GenerateReadResponse waiter.WaitForSyncDonePacket");
                            return ret;
                        }

                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        ret.throwExceptionIfError();
                        ret.AddReturnedValue(await Server.Core.Assistance.Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.CustomerRole, syncing, connection));
                    }
                }
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                // An exception with this message is raised again as a cancellation, which leaves
                // the method after finally runs. SyncPartitionsAsync then catches it and returns
                // false.
                if (ex.Message.Contains("Operation cancelled by user"))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // This runs for every partition attempt, on top of the one Sync2Client sends when
                // the whole sync ends.
                _ = Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection));
            }
            return ret;
        }
        /// <summary>
        /// Sends one role as a save request and waits for the client's save response, matched by
        /// the role's Guid. The version check throws outside the try. Because the method is async,
        /// that exception surfaces where the returned task is awaited.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendAsync(WebCustomerRole role, ClsConnectionData connection)
        {
            using var jaegerMonitor = new JaegerMonitor($"{nameof(SendAsync)}");
            var ret = new ReturnedSaveFuncInfo();
            if (connection.ClientVersion < 16)
                throw new Exception("version" + connection.Version + " is less than 16!");
            try
            {
                using (var waiter = new CustomerRoleWaiter(connection.Context, role.Guid, connection.cancellationToken))
                {
                    // The send runs on its own task so the waiter can start waiting at once; the
                    // waiter was created first so the response cannot arrive before it exists.
                    _ = Task.Run(() => connection.SendPacketAsync(WebCustomerRole.GenerateSaveRequest(new List<WebCustomerRole>() { role }, (short)0), Priority.Hi, (short)0, default));
                    ret.AddReturnedValue(await waiter.WaitForSaveResponse($"{nameof(Connection.Dal.ClsCustomerRole)}.SendRoleAsync"));
                }
            }
            catch (OperationCanceledException oce)
            {
                ret.AddReturnedValue(oce);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Resends roles marked as not delivered, but only on an Accounting-source connection. It
        /// uses the same sliding window as SyncPartitionsAsync, with maxParalelTasks calls to
        /// SendAsync in flight, and merges every result into ret. A cancellation is recorded and
        /// then rethrown. Other errors, including a version error from SendAsync that surfaces on
        /// an await here, are logged and returned.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId, Int16 maxParalelTasks = 5)
        {
            var ret = new ReturnedSaveFuncInfo();

            using var jaegerMonitor = new JaegerMonitor($"{nameof(SendNotDeliveredAsync)}");
            try
            {

                if (connection.Source != ENSource.Accounting)
                    return ret.AddInformation($"Source({connection.Source})!=accounting");

                var allNotSent = await Server.Core.Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.CustomerRole, connection.cancellationToken);

                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (allNotSent == null || !allNotSent.Any())
                    return ret;

                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                foreach (var item in allNotSent)
                {
                    // The note is added before the role is loaded, so ids with no stored role
                    // still show in the result but are not sent.
                    _ = ret.AddInformation($"sending CusRole({item}) to accounting connecion");

                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    var p = await Server.Core.Assistance.Initializer.Dal.CustomerRole.GetAsync(connection.DepId, item);
                    if (p != null)
                    {
                        tasks.Add(SendAsync(p, connection));
                        if (tasks.Count >= maxParalelTasks)
                        {
                            var taskToRemove = await Task.WhenAny(tasks);
                            _ = tasks.Remove(taskToRemove);
                            ret.AddReturnedValue(await taskToRemove);
                        }
                    }
                }
                // The tasks still running are awaited together, so a throwing task sends control
                // to the catch blocks.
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
                WebErrorLog.Instance.StartLog(ex);
            }
            return ret;
        }
    }
}
