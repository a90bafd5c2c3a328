/*
 * Keeps customer groups in step between the server store and connected clients. Sync2Client pushes
 * changes to one client in three stages: an optional full reset list for clients below version 10,
 * then delete requests for groups the client may no longer see, then a read response with the
 * changed groups, and it waits for the client's sync-done reply. ApplyAccessAsync narrows any
 * group list to what a connection's user may see. SendNotDeliveredAsync re-sends undelivered
 * groups to an accounting middleware connection with bounded concurrency through SendGroupAsync.
 * The save handler stores incoming groups, answers the sender and forwards the saved groups to
 * other connections.
 */
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.Entities;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using PacketParser.Assistance;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Single shared instance reached through CusGroupInstance; the private constructor stops other
    /// code from creating more.
    /// </summary>
    public class ClsCusGroup : IEntity<WebCusGroup>
    {
        //Constructors
        
        private ClsCusGroup()
        {
        }

        #region Functions

        public async Task<List<WebCusGroup>> ApplyAccessAsync(IEnumerable<WebCusGroup> lst, IClsConnectionData connection)
        {
            try
            {
                if (!connection.IsAccountingFamily)
                    return null;
                // Connections other than the accounting middleware only see groups whose
                // ServerStatus is ReadyToDelete or ReadyToProccess. The middleware gets every
                // status.
                if (connection.Source != ENSource.AccountingMiddleWare)
                {
                    Serilog.Log.Debug($"apply access=> lst:{lst?.Count()}");
                    // The Where is lazy, so the status filter only runs when the list is
                    // enumerated below.
                    lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.ReadyToDelete || p.ServerStatus == ServerStatusForClient.ReadyToProccess);
                }

                WebDepartment accDepartmentConfig = await connection.GetDepartmentAsync();

                if (!connection.IsAccountingFamily)
                    return null;
                // A null input comes back as null and an empty one as an empty list, so callers
                // can tell the two apart.
                if (lst == null || lst.Count() <= 0)
                    return lst?.ToList();
                var userInfo = await connection.GetUserAccInfoAsync();
                // The check is against false, so special groups are removed only when the flag is
                // explicitly false. A missing user, access record or customer section keeps them.
                if (userInfo?.UserAccess?.Customers?.Customer_DastrasiBeAshkhaseKhas == false)
                    lst = lst.Where(e => !e.Special).ToList();
                // The TafsilLevelId restriction applies only to departments that are not version
                // 6. An empty or missing TafsilGroupList leaves the list unrestricted.
                if (!accDepartmentConfig.IsAccountingVerion6)
                {
                    if (userInfo?.UserAccess?.TafsilGroupList?.Count > 0)
                        lst = lst?.Where(e => userInfo.UserAccess.TafsilGroupList.Any(e2 => e2.Equals(e.TafsilLevelId)))?.ToList();
                }

                return lst?.ToList();
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported as null, the same as a connection without
                // access.
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns an empty result at once for TafsiliEbtedaReport connections. Otherwise it runs
        /// the reset, delete and read stages in order. Every exit from the try block, including the
        /// early returns, goes through the finally, which starts the sync-done response and writes
        /// the outcome to sb.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, String ConnectionUniqueId,
            StringBuilder sb)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            if (connection.Source == ENSource.TafsiliEbtedaReport)
                return ret;
            // Progress marker written into the error log entry, so a failure can be placed within
            // the method.
            int line = 0;
            using (JaegerMonitor monitor = new JaegerMonitor(timeout: 300000))
            {
                try
                {
                    line = 1;
                    // A missing, disposed or cancelled connection ends the sync with a
                    // cancellation error before anything is sent.
                    if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (connection.Source == ENSource.TafsiliEbtedaReport)
                        return ret;
                    SyncInformation syncInfo = await connection.GetSyncInfoAsync();
                    line = 2;
                    if (syncInfo == null)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "connection?.SyncInfo == null");
                        line = 3;
                        return ret;
                    }
                    line = 4;
                    // Only clients below version 10 whose sync info has CusGroupReset set get the
                    // reset stage. It sends the Guid and Id of every group the user may see.
                    if (connection.ClientVersion < 10)
                    {
                        if (syncInfo.CusGroupReset)
                        {
                            line = 5;
                            // The fixed early lower bound makes GetAllAsync return every group of
                            // the department, not only recent changes.
                            IEnumerable<WebCusGroup> resetItems = await Initializer.Dal.CusGroup.GetAllAsync(connection.DepId, new DateTime(2000, 1, 1), connection.cancellationToken);
                            resetItems = await ApplyAccessAsync(resetItems, connection);
                            List<SyncResetItem> list = new List<SyncResetItem>();
                            line = 6;
                            if (resetItems != null && resetItems.Count() > 0)
                            {
                                // Each Id is cast to Int32 for the reset item. An Id that does not
                                // fit in Int32 cannot be represented as it is.
                                foreach (var item in resetItems)
                                    list.Add(new SyncResetItem()
                                    {
                                        Guid = item.Guid,
                                        Id = (Int32)item.Id
                                    });
                            }

                            line = 7;
                            // The waiter is created before the reset packet is sent, so a fast
                            // sync-done reply is not missed.
                            SyncDoneWaiter waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId,
                                0, EntityPart.CustomerGroup, 300000, connection.cancellationToken);
                            line = 8;
                            // The send is not awaited; completion is judged only by the waiter
                            // below.
                            connection.SendPacketAsync(PacketParser.Entities.Sync.GenerateSyncReset(EntityPart.CustomerGroup, list), Priority.High);
                            line = 9;
                            // The reset is marked done in the store only when the client confirms
                            // it. Without confirmation the method still goes on to the incremental
                            // stages.
                            if (await waiter.WaitForSyncDonePacket())
                            {
                                await Server.Core.Assistance.Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.CustomerGroup, connection.cancellationToken);
                            }

                            line = 10;
                        }
                    }

                    // Timestamp of this run, taken before the changed groups are read, and passed
                    // to SaveSyncedAsync when the client confirms the read response.
                    DateTime syncing = DateTime.Now;
                    line = 110;
                    if (connection == null || connection.IsDisposed)
                        return ret.AddError("connection is null or disposed!");
                    line = 111;
                    if (syncInfo == null)
                        throw new NullReferenceException("syncInfo is null");
                    // Reads only the groups changed after the client's last customer-group sync
                    // mark.
                    List<WebCusGroup> lst = await Initializer.Dal.CusGroup.GetAllAsync(connection.DepId, syncInfo.CustomerGroup, connection.cancellationToken);
                    line = 12;
                    if (connection == null || connection.IsDisposed)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "connection == null || connection.IsDisposed");
                        return ret;
                    }

                    line = 13;
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    line = 14;
                    // Keeps the unfiltered list, so the groups removed by the access filter can be
                    // found by difference.
                    IEnumerable<WebCusGroup> deletedLst = lst;
                    // Only clients below version 10 are filtered here. Version 10 and above
                    // receive the changed groups unfiltered and take no delete stage.
                    if (connection.ClientVersion < 10 &&
                        connection.Source != ENSource.TafsiliEbtedaReport)
                    {
                        lst = await this.ApplyAccessAsync(lst, connection);
                    }

                    line = 150;
                    if (lst != null)
                    {
                        line = 151;
                        // Groups the client had before filtering but may no longer see are the
                        // ones to delete; if access filtering returned null, nothing is deleted.
                        deletedLst = deletedLst.Except(lst);
                        line = 152;
                    }
                    else
                        deletedLst = null;

                    line = 153;
                    // Example: the changed groups are A, B and C and access keeps A and C. Then B
                    // is the delete candidate, and it is sent only if its ResetTime is later than
                    // the client's sync mark.
                    if (connection.ClientVersion < 10)
                    {
                        if (deletedLst?.Any() == true)
                        {
                            if (syncInfo == null)
                                throw new NullReferenceException("connection?.SyncInfo is null!!");
                            line = 154;
                            deletedLst = deletedLst.Where(p => p != null && p.ResetTime > syncInfo.CustomerGroup);
                            line = 15500;
                            bool hasDeleted = deletedLst?.Any() == true;
                            line = 1551;
                            if (hasDeleted)
                            {
                                line = 156;
                                if (connection == null || connection.IsDisposed)
                                    return ret.AddErrorTokenIsCancelled();
                                // The response waiter is created before the delete request goes
                                // out, so the reply cannot arrive unobserved.
                                GetDeleteResponsePacket getDeleteResponsePacket = new GetDeleteResponsePacket(
                                    connection.HashId, 0, 10000, connection.cancellationToken, EntityPart.CustomerGroup,
                                    connection.ContextGuid);

                                line = 170;
                                // Only the Guids of the groups to delete are put into the delete
                                // request.
                                var items = deletedLst?.Select(p => p.Guid);

                                line = 171;
                                if (items?.Any() == true)
                                {
                                    line = 172;
                                    if (connection != null && !connection.IsDisposed)
                                    {
                                        line = 173;
                                        // The delete request is sent on the thread pool and not
                                        // awaited. The waiter below decides the outcome.
                                        Task.Run(() =>
                                            connection.SendPacketAsync(
                                                WebCusGroup.GenerateDeleteRequest(items)));
                                    }
                                }

                                line = 175;
                                if (connection.cancellationToken.IsCancellationRequested)
                                    return ret.AddErrorTokenIsCancelled();
                                line = 18;
                                // A missing delete confirmation stops the sync with an error only
                                // when ResetTimeFlag is set. Otherwise the method goes on to send
                                // the read response.
                                if (!await getDeleteResponsePacket.WaitForDeleteDonePacket() &&
                                    Initializer.Dal.ResetTimeFlag)
                                {
                                    ret.AddReturnedValue(ReturnedState.Error,
                                        "Server.Core.Assistance.Initializer.Dal.ResetTimeFlag");
                                    return ret;
                                }

                                line = 19;
                            }

                            line = 5000;
                        }
                    }

                    line = 5001;
                    line = 24;


                    // An empty or null list skips the read stage, so no new sync mark is saved for
                    // this run.
                    if (lst?.Any() == true)
                    {

                        // The waiter is registered before the read response is sent and disposed
                        // once the wait is over.
                        using (SyncDoneWaiter waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, 0,
                            EntityPart.CustomerGroup, 300000, connection.cancellationToken))
                        {
                            line = 23;
                            Task.Run(() =>
                                connection.SendPacketAsync(WebCusGroup.GenerateReadResponse(lst, true)));
                            // Without a sync-done reply the sync mark stays where it was, so the
                            // same groups are offered again on the next sync.
                            if (!await waiter.WaitForSyncDonePacket())
                            {
                                ret.AddReturnedValue(ReturnedState.Error,
                                    "!await waiter.WaitForSyncDonePacket()//ClsCusGroup.Sync2Client");
                                return ret;
                            }

                            ret.throwExceptionIfError(); 
                            // Records the timestamp taken at the start of the incremental stage as
                            // the client's new customer-group sync point.
                            ret.AddReturnedValue(
                                await Server.Core.Assistance.Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.CustomerGroup, syncing,
                                    connection),
                                ReturnedState.Ok);
                        }

                    }
                }
                catch (Exception ex)
                {
                    // The stored progress marker is logged with the exception, and the exception
                    // is also returned in ret.
                    WebErrorLog.Instance.StartLog(ex, string.Format("Line:{0}", line));
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // Started on every exit from the try block, success or failure, with a default
                    // token when the connection is null.
                    Task.Run(() =>
                        ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection));
                    // Appends "CusGroupSyncResult:True" or "False" depending on whether ret holds
                    // an error.
                    sb.AppendLine(string.Format("CusGroupSyncResult:{0}", !ret.HasError));
                }

                return ret;
            }
        }

        private static ConcurrentDictionary<Int16, DateTime> dic_isModifiedDepartmentData =
            new ConcurrentDictionary<short, DateTime>();

        /// <summary>
        /// Sends one group as a save request and waits for the matching save response, matched
        /// through a waiter keyed by the group's Guid. Cancellation is returned without logging;
        /// other exceptions are logged and also returned in ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendGroupAsync(WebCusGroup group, ClsConnectionData connection)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // The waiter is created before the request is sent, so its response is not
                    // lost.
                    using (CusGroupWaiter waiter =
                        new CusGroupWaiter(connection.Context, group.Guid, connection.cancellationToken, 300000))
                    {
                        Task.Run(() => connection.SendPacketAsync(WebCusGroup.GenerateSaveRequest(new List<WebCusGroup> {group}), Priority.Normal));
                        ret.AddReturnedValue(await waiter.WaitForSaveResponse("clsCusGroup.SendGroupAsync"));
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

                return ret;
            }
        }

        /// <summary>
        /// Re-sends customer groups recorded as not sent, only over an accounting middleware
        /// connection. At most maxParalelTasks SendGroupAsync calls are pending at once. A
        /// cancellation is recorded and rethrown; other exceptions are logged with the progress
        /// marker and returned in ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection,
            String connectionUniqueId, Int16 maxParalelTasks = 5)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                Int32 line = 0;
                try
                {
                    if (connection.Source != ENSource.AccountingMiddleWare)
                    {
                        // Other sources get an information entry, not an error, so the call counts
                        // as successful.
                        return ret.AddInformation($@"Connection({connection.Source}) != Accounting");
                    }

                    line = 1;
                    List<Guid> items =
                        await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId,
                            EntityPart.CustomerGroup,
                            connection.cancellationToken);
                    line = 2;
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    line = 3;
                    List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                    line = 4;
                    if (items != null && items.Any())
                        foreach (Guid item in items)
                        {
                            line = 5;
                            ret.AddInformation($@"Sending CustomerGroup({item}) to accounting");
                            line = 6;
                            if (connection.cancellationToken.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();
                            line = 7;
                            WebCusGroup cusGrp = (WebCusGroup) await Initializer.Dal.CusGroup.GetAsync(connection.DepId, item);
                            line = 8;
                            // Guids whose group no longer loads are skipped without any entry in
                            // the result.
                            if (cusGrp != null)
                            {
                                line = 9;
                                tasks.Add(SendGroupAsync(cusGrp, connection));
                                // Example with the default of 5: adding the fifth task fills the
                                // window. The first task to finish is awaited, removed and
                                // recorded, leaving four, so the next group can start.
                                if (tasks.Count >= maxParalelTasks)
                                {
                                    line = 10;
                                    Task<ReturnedSaveFuncInfo> fetchTask = await Task.WhenAny(tasks);
                                    line = 11;
                                    tasks.Remove(fetchTask);
                                    line = 12;
                                    ret.AddReturnedValue(await fetchTask);
                                }

                                line = 13;
                            }
                        }

                    // Collects the tasks still pending. If none remain, WhenAll completes at once.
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
                    WebErrorLog.Instance.StartLog(ex, "#ServerHub\r\n" + string.Format("#Line_{0}", line));
                }

                return ret;
            }
        }

        #endregion

        /// <summary>
        /// Lazy singleton: the instance is built the first time NestedClsCusGroup is touched, which
        /// happens on the first read of this property.
        /// </summary>
        public static ClsCusGroup CusGroupInstance => NestedClsCusGroup.CusGroupInstance;

        private class NestedClsCusGroup
        {
            /// <summary>
            /// An explicit static constructor stops the runtime from initialising the nested field
            /// early, which keeps the creation lazy.
            /// </summary>
            static NestedClsCusGroup()
            {
            }

            internal static readonly ClsCusGroup CusGroupInstance = new ClsCusGroup();
        }

        #region event handlers

        /// <summary>
        /// Handles a save request from a client. It stores the groups, sends the save response to
        /// the sender when PacketManager allows, and forwards the successfully saved groups. Groups
        /// from an ordinary client go to the department's accounting connection. Groups from the
        /// middleware go to the other accounting-family clients.
        /// </summary>
        internal async Task CusGroupInstance_OnSaveRequest(object sender,
            ConnectionEventArgs<WebCusGroup> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.CusGroup, 1, true);
                    // A null argument or an empty data list skips everything after the packet is
                    // marked processed.
                    if (e?.ConnectionData.Count > 0)
                    {
                        #region معین کردن اقدامات لازم در صورت عدم در دسترس بودن دادها

                        IEnumerable<SaveResponse> saveResponse = new List<SaveResponse>();
                        bool lString = true;
                        try
                        {
                            // The cancellation token comes from the connection looked up by its
                            // unique id, not from e.Connection.
                            saveResponse =
                                await Server.Core.Assistance.Initializer.Dal.CusGroup.SaveAsync(e.Connection.DepId,
                                    e.Connection.HashId, e.Connection.Source, e.ConnectionData,
                                    ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);

                            // Each response is tagged with the request's partition, so the client
                            // can match replies to its packet parts.
                            foreach (var item in saveResponse)
                                item.PartitionId = e.PartitionId;
                        }
                        catch (OperationCanceledException ex)
                        {
                            // On cancellation the handler returns at once and no response is sent.
                            return;
                        }
                        catch (Exception ex)
                        {
                            // Append gives back a new sequence holding one failed entry with no
                            // Guid. lString false then tells PacketManager that this part failed.
                            saveResponse = saveResponse.Append(new SaveResponse {SaveResultStatus = false});
                            lString = false;
                            WebErrorLog.Instance.StartLog(ex);
                        }

                        #endregion

                        // PacketManager gets this part's number, the total part count and the
                        // reference id, and decides whether the response is sent now.
                        if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, lString))
                        {
                            ClsConnectionData connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                            if (connection != null)
                                await connection.SendPacketAsync(WebCusGroup.GenerateSaveResponse(saveResponse), Priority.High);
                        }

                        // Only the Guids whose save succeeded are forwarded; failed items stay
                        // with the sender.
                        var trueSaved = new HashSet<Guid>(saveResponse.Where(p => p.SaveResultStatus).Select(p => p.Guid));
                        if (trueSaved?.Any() == true)
                        {
                            List<WebCusGroup> truSavedInRet = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid)).ToList();
                            if (truSavedInRet?.Any() == true)
                            {
                                // Groups saved from any source other than the middleware are
                                // passed on to the accounting connection, only when its client
                                // version is above 8.
                                if (e?.Connection.Source != ENSource.AccountingMiddleWare && truSavedInRet.Count() > 0)
                                {
                                    var accconnection = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                                    if (accconnection != null && accconnection?.ClientVersion > 8)
                                        Task.Run(() => accconnection?.SendPacketAsync(PacketParser.Entities.WebCusGroup.GenerateSaveRequest(truSavedInRet), Priority.Normal));
                                }

                                if (e.Connection.Source == ENSource.AccountingMiddleWare)
                                {
                                    // Forward targets are live accounting-family connections other
                                    // than the middleware itself, with client version 10 or above.
                                    IEnumerable<ClsConnectionData> connections = ConnectionManager.Instance
                                        .GetConnectionsData(e.Connection.DepId)
                                        ?.Where(p => p != null && !p.IsDisposed && p.IsAccountingFamily &&
                                                     p.Source != ENSource.AccountingMiddleWare && p.ClientVersion >= 10);

                                    if (connections != null && connections.Any())
                                        foreach (var Connection in connections)
                                        {
                                            IEnumerable<WebCusGroup> dataForSend = truSavedInRet;
                                            if (Connection.ClientVersion < 10 &&
                                                Connection.Source != ENSource.TafsiliEbtedaReport)
                                                dataForSend = await this.ApplyAccessAsync(dataForSend, Connection);
                                            if (dataForSend?.Any() == true)
                                            {
                                                // Each target gets its own read response on the
                                                // thread pool. A slow client therefore does not hold
                                                // up the loop or the handler.
                                                Task.Run(() => Connection.SendPacketAsync(
                                                    PacketParser.Entities.WebCusGroup.GenerateReadResponse(
                                                        dataForSend), Priority.Normal));
                                            }
                                        }
                                }
                            }
                        }
                    }
                }
                catch (OperationCanceledException ex)
                {
                }
                catch (Exception ex)
                {
                    // Errors are logged and absorbed, so a failed save never propagates to the
                    // event raiser.
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }

        #endregion
    }
}
