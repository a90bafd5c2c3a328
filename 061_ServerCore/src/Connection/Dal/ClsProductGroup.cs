/*
 * Handles product group records for connected clients. Incoming save requests are written through
 * the data layer, answered to the sender, and the saved groups are relayed to the department's
 * accounting connection and its other clients. Sync2Client brings one client up to date in stages:
 * an optional full reset, deletion of groups the client may no longer see, then the changed
 * groups, with waiters pausing each stage for the client's acknowledgement. SendNotDeliveredAsync
 * resends undelivered groups to accounting with a bounded number of sends in flight.
 * ApplyAccessAsync filters groups by the user's access and is used by both the relay and the sync.
 * The class keeps no state of its own and is reached through one shared instance.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.Waiters.Accounting.Product;
using ClientHub;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Holds no fields, so calls on the shared instance share only the connection manager and data
    /// layer state they reach.
    /// </summary>
    public class ClsProductGroup : IEntity<WebPrdGroup>
    {
        /// <summary>
        /// Private so that the only instance is the one built by NestedProductGroup.
        /// </summary>
        private ClsProductGroup()
        {
        }

        /// <summary>
        /// overload method SendGroupAsync
        /// used in SendNotDeliveredAsync method for send not delivered product group record
        /// </summary>
        /// <param name="group">prd group is sample that will be send</param>
        /// <param name="connection">connection</param>
        /// <returns>returned status</returns>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SendGroupAsync(PacketParser.Entities.WebPrdGroup group
            , ClsConnectionData connection)
        {
            // The monitor is disposed when the method exits, so it covers both the send and the
            // wait for the reply.
            using var monitor = new JaegerMonitor();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                // The waiter is built before the request goes out and is keyed on the group's Guid
                // and the connection's token; the using block disposes it once the wait ends.
                using (PrdGroupWaiter waiter = new PrdGroupWaiter(connection.Context, group.Guid,connection.cancellationToken))
                {
                    // send request product group to accounting
                               connection.SendPacketAsync(WebPrdGroup.GenerateSaveRequest(new List<WebPrdGroup>() { group }));

                    // The string passed here names the caller for the waiter; whatever the waiter
                    // returns is merged into ret, which is returned as soon as the wait ends.
                    ret.AddReturnedValue(await waiter.WaitForSaveResponse("clsProductGroup.SendGroupAsync"));

                    return ret;
                }
            }
            catch (OperationCanceledException o)
            {
                // Cancellation is recorded in ret without being logged; any other exception is
                // both logged and recorded.
                ret.AddReturnedValue(o);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }

            // Reached only after one of the catch blocks has run.
            return ret;
        }

        /// <summary>
        /// Singleton ClsProductGroup
        /// </summary>
        public static ClsProductGroup ProductGroupInstance => NestedProductGroup.ProductGroupInstance;

        /// <summary>
        /// prdGroupInstance OnSaveRequest event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        internal async Task PrdGroupInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebPrdGroup> e)
        {
            using var monitor = new JaegerMonitor();

            // Progress marker that is added to the error log text, so a logged failure shows the
            // last step reached; the values are labels and are not in order.
            int line = 0;
            try
            {
                // The packet is marked as processed before any work is done, so this also happens
                // when the batch is empty or the save fails.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.IncomingFromClient, 1, true);
                
                line = 1;
                // An empty batch saves nothing, sends no response and relays nothing.
                if (e.ConnectionData.Count > 0)
                {
                    line = 2;
                    // Starts out empty so the failure path below can add to it.
                    var responses = new List<SaveResponse>();
                    line = 3;
                    // Becomes false only when the save throws; it is then passed to PacketManager.
                    bool allProcess = true;

                    line = 4;
                    // A cancelled save returns at once, so the sender gets no response and nothing
                    // is relayed.
                    try
                    {
                        // insert or update whole product group
                        responses = await Assistance.Initializer.Dal.ProductGroup.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.Connection.Source, e.ConnectionData,
                            ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);
                        // Each response is stamped with the request's PartitionId so the sender
                        // can match the reply to the part it sent.
                        line = 5;
                        foreach (var element in responses)
                            element.PartitionId = e.PartitionId;

                        line = 6;

                    }
                    catch (OperationCanceledException) { return; }
                    catch (Exception ex)
                    {

                        WebErrorLog.Instance.StartLog(ex);
                        // fill responses for error

                        responses.Add(new SaveResponse() { SaveResultStatus = false });
                        // On failure, the single response added above has SaveResultStatus false
                        // and no Guid, so trueSaved ends up empty and no relay happens.
                        allProcess = false;
                    }

                    line = 150;
                    // The save response is sent only when PacketManager returns true for this
                    // part, total count and reference id, with allProcess telling it whether this
                    // part saved.
                    if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, allProcess))
                    {

                        line = 151;
                        // The connection is looked up again by its unique id instead of using
                        // e.Connection, so a connection that has gone since the save gives null
                        // and the send is skipped.
                        ClsConnectionData currentConnection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);

                        line = 152;
                        if (currentConnection != null && responses != null)
                            // send response to source
                            await currentConnection.SendPacketAsync(WebPrdGroup.GenerateSaveResponse(responses), Priority.High);
                    }

                    // get saved prd Groups GUID
                    HashSet<Guid> trueSaved = new HashSet<Guid>(responses.Where(p => p.SaveResultStatus).Select(p => p.Guid));

                    // IF there is any 
                    if (trueSaved?.Any() ?? false)
                    {
                        // filter the saved records in saveResponse packet
                        List<WebPrdGroup> truSavedInRet = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid)).ToList();

                        // Keeps the request's own entities, not the responses, whose Guid was
                        // reported saved. For example, a request with groups A, B and C and
                        // responses A true, B false and C true relays A and C.
                        if (truSavedInRet?.Any() ?? false)
                        {
                            // send records to accountinh
                            if (e.Connection.Source != ENSource.Accounting)
                            {
                                if (truSavedInRet?.Any() ?? false)
                                {
                                    // get accounting connection
                                    var accconnection = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);

                                    // The accounting connection gets the saved groups as a save
                                    // request only when the sender is not accounting and the
                                    // accounting client version is above 8. The send runs on its
                                    // own task and is not awaited.
                                    if (accconnection != null && accconnection?.ClientVersion > 8)
                                        Task.Run(() => accconnection?.SendPacketAsync(WebPrdGroup.GenerateSaveRequest(truSavedInRet)));
                                }
                            }

                            // get other connections in current department except accounting
                            List<ClsConnectionData> connections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)
                                ?.Where(p => p?.HashId != e.Connection.HashId && p?.Source != ENSource.Accounting && p?.ClientVersion > 8).ToList();

                            // if current department exists
                            if (connections != null)
                                // send packet to connections
                                foreach (var Connection in connections)
                                {
                                    // Connections that were disposed after the list was built are
                                    // skipped.
                                    if (Connection == null || Connection.IsDisposed) continue;

                                    // By default every connection receives the full saved list.
                                    var data = truSavedInRet;

                                    // Clients below version 10 that are not Stock get a list
                                    // filtered for their own user's access. Version 10 and later,
                                    // and Stock clients, get the full list.
                                    if (Connection.ClientVersion < 10 && Connection.Source != ENSource.Stock)
                                        // filter returned data according to access level
                                        data = await ApplyAccessAsync(truSavedInRet, Connection);

                                    // Each send runs on its own task, so the loop never waits for
                                    // delivery to one client before moving to the next.
                                    Task.Run(async () =>
                                        await Connection.SendPacketAsync(WebPrdGroup.GenerateReadResponse(data)));
                                }
                        }
                    }
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            { WebErrorLog.Instance.StartLog(ex, $"Line:{line}"); }
        }

        /// <summary>
        /// Sync product group if prdGroup don't exists in client's database
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="ConnectionUniqueId"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId)
        {
            // The monitor is named for this method and covers the whole sync, including every wait
            // for the client.
            using var monitor = new JaegerMonitor(nameof(Sync2Client), "ClsProductGroup.cs", 300000);

            var ret = new ReturnedSaveFuncInfo();
            // Declared outside the try because the deletion filter and the time window read it.
            SyncInformation syncInfo = null;
            int line = 1;

            try
            {
                // Returning here still runs the finally block, so the client still gets a
                // sync-done response.
                if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                syncInfo = await connection.GetSyncInfoAsync();
                line = 2;

                connection?.cancellationToken.ThrowIfCancellationRequested();
                line = 3;

                // No sync information means nothing to compare against, so an empty result is
                // returned; the finally block still runs.
                if (syncInfo == null)
                    return ret;
                line = 4;

                // Full reset only for clients below version 10 or Stock clients, and only when the
                // sync information asks for a product group reset.
                if ((connection.ClientVersion < 10 || connection.Source == ENSource.Stock) && syncInfo.PrdGroupReset)
                {
                    line = 5;
                    // recieve all [product group] records
                    List<WebPrdGroup> all = await Assistance.Initializer.Dal.ProductGroup.GetAllAsync(connection.DepId, new DateTime(1900, 1, 1), connection.cancellationToken);
                    line = 6;
                    all = await ApplyAccessAsync(all, connection);

                    line = 7;
                    List<SyncResetItem> IdForRest = new List<SyncResetItem>();
                    line = 8;

                    // ApplyAccessAsync can return null, so the null-aware Count leaves the reset
                    // list empty in that case.
                    if (all?.Count > 0)
                        all.ForEach(p => IdForRest.Add(new SyncResetItem { Guid = p.Guid, Id = p.Id }));

                    line = 15;
                    // The waiter is created before the reset packet is sent. Stock clients are
                    // sent no reset packet but are still waited for.
                    SyncDoneWaiter resetWaiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, 0, EntityPart.Product_ProductGroup, 300000, connection.cancellationToken);
                    line = 16;
                    if (connection.Source != ENSource.Stock)
                        connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.Product_ProductGroup, IdForRest), Priority.High);
                    line = 17;

                    // The reset is marked done on the server only when the client confirms. On a
                    // timeout the method still continues with the incremental sync.
                    if (await resetWaiter.WaitForSyncDonePacket())
                    {
                        line = 18;
                        await Assistance.Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.Product_ProductGroup, connection.cancellationToken);
                        line = 19;
                    }
                }

                line = 20;
                // Captured before the changed records are read and later saved as the sync time,
                // so groups changed after this point are picked up by the next sync.
                var now = DateTime.Now;
                line = 21;

                // recieve [product group] records that updated in server after last sync time
                IEnumerable<WebPrdGroup> updated = await Assistance.Initializer.Dal.ProductGroup.GetAllAsync(connection?.DepId ?? (short)0,
                    syncInfo?.ProductGroup.AddHours(-10) ?? DateTime.Now.AddYears(-10),
                    connection?.cancellationToken ?? new CancellationToken());
                line = 22;

                connection?.cancellationToken.ThrowIfCancellationRequested();
                line = 25;

                // Holds the full changed set before filtering. For example, changed groups A, B
                // and C with access to A only gives deleted B and C. If filtering leaves nothing,
                // deleted stays the whole changed set.
                IEnumerable<WebPrdGroup> deleted = updated;
                if (connection.ClientVersion < 10 || connection.Source == ENSource.Stock)
                    // Whether user is accounting or not
                    updated = await ApplyAccessAsync(updated, connection);

                line = 2500;
                // records that the user has no access to
                if (updated?.Any() ?? false)
                    deleted = deleted?.Except(updated);

                line = 251;
                // Deletions go only to clients below version 10 or Stock clients, and only for
                // groups reset after the last sync time.
                if ((connection.ClientVersion < 10 || connection.Source == ENSource.Stock) && (deleted?.Any() ?? false))
                {
                    deleted = deleted.Where(p => p.ResetTime > (syncInfo?.ProductGroup ?? DateTime.MinValue));
                    line = 252;

                    if (deleted?.Any() ?? false)
                    {
                        // The delete waiter is created before the delete packets are sent.
                        GetDeleteResponsePacket deleteWaiter = new GetDeleteResponsePacket(connection.HashId, 0, 10000, connection.cancellationToken, EntityPart.Product_ProductGroup, connection.ContextGuid);
                        line = 2530;
                        // Stock clients get a delete request built from the full entities; all
                        // other clients get one built from the Guids only.
                        if (connection.Source == ENSource.Stock)
                        {
                            line = 2531;
                            connection.SendPacketAsync(WebPrdGroup.GenerateDeleteRequest(deleted), Priority.Low);
                            line = 2532;
                        }
                        else
                        {
                            line = 25330;
                            IEnumerable<Guid> guids = deleted?.Select(p => p.Guid);
                            line = 50001;
                            // A connection that is null or disposed is reported as cancelled.
                            if (connection?.IsDisposed ?? true)
                                return ret.AddErrorTokenIsCancelled();
                            line = 50002;
                            if (guids == null || !guids.Any())
                                return ret;
                            line = 500030;
                            List<Packet> packs = WebPrdGroup.GenerateDeleteRequest(guids);
                            line = 500031;
                            // Producing no packets is treated as a failure; it is caught below and
                            // logged with the line marker.
                            if (!(packs?.Any() ?? false))
                                throw new Exception("if (!(packs?.Any() ?? false))");
                            line = 500032;
                            connection.SendPacketAsync(packs, Priority.Low, 0, connection.cancellationToken);
                            line = 2534;
                        }
                        line = 254;
                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // A failed or timed-out delete wait stops the sync only when the data
                        // layer's ResetTimeFlag is set; otherwise the changed records are still
                        // sent.
                        if (!await deleteWaiter.WaitForDeleteDonePacket() && Assistance.Initializer.Dal.ResetTimeFlag)
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "ResetTimeFlag");
                            return ret;
                        }
                    }
                }

                line = 28;
                // With no changed records, no read response is sent and the sync time is left
                // unchanged.
                if (updated?.Any() ?? false)
                {
                    // Stock clients get a wait six times longer than other clients.
                    using (SyncDoneWaiter waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, 0, EntityPart.Product_ProductGroup,
                        connection.Source == ENSource.Stock ? 1800000 : 300000, connection.cancellationToken))
                    {
                        line = 29;
                        // send updated records to client
                        connection.SendPacketAsync(WebPrdGroup.GenerateReadResponse(updated, true), Priority.Low);
                        line = 30;

                        // wait for client to finish receiving [product group] records
                        if (!await waiter.WaitForSyncDonePacket())
                        {
                            // After a timeout the sync time is not saved, so the same window is
                            // read again on the next sync.
                            ret.AddError("waiter timeout WebPrdGroup.GenerateReadResponse");
                            return ret;
                        }
                        line = 31;
                        // Any error already in ret becomes an exception here; it is caught and
                        // logged below, and the sync time is not saved.
                        ret.throwExceptionIfError();

                        // Update the last time that product group has been sync with clients
                        ret.AddReturnedValue(await Assistance.Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.Product_ProductGroup, now, connection));
                    }
                }
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                // The log text includes the last progress marker reached.
                WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs after success, an early return or an exception, so the client always gets a
                // sync-done response; the call is not awaited.
                ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? new CancellationToken(), connection);    
            }

            return ret;
        }

        /// <summary>
        /// check and apply access on a list generally or accounting family
        /// </summary>
        /// <param name="lst"></param>
        /// <param name="UserAccInfo"></param>
        /// <param name="source"></param>
        /// <param name="depid"></param>
        /// <param name="IsAccountingFamily"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<List<WebPrdGroup>> ApplyAccessAsync(IEnumerable<WebPrdGroup> lst
            , IUserAcc UserAccInfo, ENSource source, int depid, bool IsAccountingFamily = true
            , CancellationToken token = new CancellationToken())
        {

            try
            {
                // Returns null, not an empty list, when the connection is not in the accounting
                // family or the input is null or empty. Callers must allow for a null result.
                if (IsAccountingFamily && lst?.Count() > 0)
                {
                    // if source isn't Accounting so we need to remove special record
                    if (IsAccountingFamily && source != ENSource.Accounting)
                        lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.Updated || p.ServerStatus == ServerStatusForClient.Saved);

                    // remove Special product if extProduct priority is denied
                    if (UserAccInfo?.UserAccess?.Product?.Product_DastrasiBeKalahayeKhas == false)
                        lst = lst?.Where(p => p.Special == false);

                    // The list of allowed group Guids takes precedence over the list of allowed
                    // group ids. When both are empty, no per-group filter is applied.
                    if (UserAccInfo?.UserAccess?.PrdGroupListGuid?.Any() ?? false)
                        // check current user's access to recieve records
                        lst = lst?.Where(e => UserAccInfo.UserAccess.PrdGroupListGuid.Any(e2 => e2.Equals(e.Guid)));
                    else if (UserAccInfo?.UserAccess?.PrdGroupList?.Count > 0)
                        // check current user's access to recieve records
                        lst = lst?.Where(e => UserAccInfo.UserAccess.PrdGroupList.Any(e2 => e2.Equals(e.Id)));

                    // The filters above are lazy and run only here, inside the try, so an
                    // exception raised while filtering is logged and null is returned.
                    return lst?.ToList();

                }

                return null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);

                return null;
            }
        }

        public async Task<List<WebPrdGroup>> ApplyAccessAsync(IEnumerable<WebPrdGroup> lst, IClsConnectionData connection)
        {
            // Takes the user's access information, source, department and accounting-family flag
            // from the connection, and leaves the token at its default.
            return await ApplyAccessAsync(lst, await connection.GetUserAccInfoAsync(), connection.Source, connection.DepId, connection.IsAccountingFamily);
        }

        /// <summary>
        /// Send product groups that have not been delivered to accounting
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="connectionUniqueId"></param>
        /// <returns></returns>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId, short maxParallelTasks = 5)
        {
            using var monitor = new JaegerMonitor();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            var line = 0;

            try
            {
                // Only accounting connections receive undelivered groups; for any other source the
                // method records a note and returns.
                if (connection.Source != ENSource.Accounting)
                    return ret.AddInformation($"source({connection.Source})!=Accounting");

                line = 1;
                // get all prdGroups that not sent to accounting 
                List<Guid> records = await Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.Product_ProductGroup, connection.cancellationToken);
                line = 2;
                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                line = 3;
                List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>() { };
                

                line = 4;
                // A null result from the data layer is treated as an empty list.
                foreach (var rec in records ?? new List<Guid>())
                {
                    line = 5;
                    ret.AddInformation($"sending prdGroup({rec}) to accounting connection");
                    line = 6;
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    line = 7;
                    var group = await Assistance.Initializer.Dal.ProductGroup.LoadDataAsync(connection.DepId, rec, connection.cancellationToken);
                                        
                    line = 8;
                    // Groups that can no longer be loaded are skipped without being recorded.
                    if (group != null)
                    {
                        line = 9;
                        tasks.Add(SendGroupAsync(group, connection));
                        line = 10;
                        // With the default of 5, adding the sixth pending send makes the count 6,
                        // so the loop waits for any one send to finish and removes it, leaving 5.
                        // This means at most 6 sends are in flight at once.
                        if(tasks.Count > maxParallelTasks)
                        {
                            line = 11;
                            // wait if count of task is full
                            Task<ReturnedSaveFuncInfo> finishedTask = await Task.WhenAny(tasks);
                            line = 12;
                            tasks.Remove(finishedTask);

                            line = 13;
                            // The task has already finished, so this only reads its result into
                            // ret.
                            ret.AddReturnedValue(await finishedTask);

                        }
                        line = 14;
                    }                  

                }

                // Waits for the sends that are still pending and merges all their results.
                ret.AddReturnedValue(await Task.WhenAll(tasks));                
            }
            catch (OperationCanceledException o)
            {
                ret.AddReturnedValue(o);
                // Cancellation is recorded and then rethrown, so the caller sees the exception
                // instead of ret.
                throw;
            }
            catch(Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex, $"#ServerHubStandard\r\n" +
                    $"#Line_{line}");
            }

            return ret;
        }

        /// <summary>
        /// Nested class
        /// </summary>
        private class NestedProductGroup
        {
            /// <summary>
            /// An explicit static constructor makes the runtime create the instance on first access
            /// to this nested class, that is, on the first read of ProductGroupInstance.
            /// </summary>
            static NestedProductGroup()
            {
            }
            /// <summary>
            /// Type initialization runs once, so every caller gets this same instance.
            /// </summary>
            internal static readonly ClsProductGroup ProductGroupInstance = new ClsProductGroup();
        }
    }
}
