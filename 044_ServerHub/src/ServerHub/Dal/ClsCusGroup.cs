/*
 * Keeps customer groups (WebCusGroup) in step between the database and the connected clients of
 * each department. ApplyAccessAsync filters a group list by the user's access rights and is used
 * by both the broadcast path and the full sync path. CusGroupInstance_OnSaveRequest saves incoming
 * groups, answers once every part of a multi-part packet has arrived, and forwards what was saved
 * either to the accounting connection or to the department's other clients. Sync2Client runs an
 * optional reset, sends deletes for groups the client may no longer see, then sends changed groups
 * and stores the sync time. SendNotDeliveredAsync re-sends undelivered groups to accounting with a
 * cap on parallel sends.
 */
namespace ServerHub.Dal
{
    using Connection;
    using Initializer;
    using PacketParser;
    using PacketParser.BusinessLayer;
    using PacketParser.EventArgs;
    using PacketParser.Entities;
    using PacketParser.LogPacket;
    using PacketParser.TransferLayer;
    using PacketParser.TransferLayer.Responses;
    using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
    using Server.Core;
    using Server.Core.Cach;
    using Server.Core.Connection;
    using Serilog;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;

    /// <summary>
    /// Lazily created singleton that acts as the customer-group entity handler. All state it uses
    /// is static or comes from the connection objects passed in.
    /// </summary>
    public class ClsCusGroup : IEntity<WebCusGroup>
    {
        #region Constructor
        /// <summary>
        /// Private so the only instance is the one exposed through CusGroupInstance.
        /// </summary>
        private ClsCusGroup() { }
        #endregion

        #region SingleTone
        /// <summary>
        /// Holder class whose static readonly field creates the single instance when the runtime
        /// initializes this nested type.
        /// </summary>
        private class NestedClsCusGroup
        {
            internal static readonly ClsCusGroup CusGroupInstance = new ClsCusGroup();
        }

        // ReSharper disable once MemberHidesStaticFromOuterClass
        public static ClsCusGroup CusGroupInstance => NestedClsCusGroup.CusGroupInstance;
        #endregion

        #region IEntity
        /// <summary>
        /// Per-department time of the last change, keyed by department id; shared by all callers
        /// because it is static.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();

        /// <summary>
        /// Removes and then re-adds the entry, so the stored value is replaced with the current
        /// time whether or not the department was already present.
        /// </summary>
        public static void UpdateDictionary(short DepId)
        {
            dic_isModifiedDepartmentData.TryRemove(DepId, out DateTime val);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

        /// <summary>
        /// Returns null when the connection is not of the accounting family or when an error
        /// occurs, and returns the input as is when it is null or empty. Otherwise special groups
        /// are dropped if the user lacks access to special persons. Unless the department runs
        /// accounting version 6, the result is then narrowed to the user's TafsilGroupList.
        /// Example: a list {3, 5} with groups at TafsilLevelId 3, 4 and 5 keeps the groups at 3 and
        /// 5.
        /// </summary>
        public async Task<IEnumerable<WebCusGroup>> ApplyAccessAsync(IEnumerable<WebCusGroup> lst, IClsConnectionData connection)
        {
            try
            {
                // The department is fetched before the family check, so this call runs even when
                // the method then returns null.
                var department = await connection.GetDepartmentAsync();

                if (!connection.IsAccountingFamily)
                    return null;

                // Empty input comes back unchanged rather than null, so callers can tell "nothing
                // to filter" apart from "no access".
                if (lst == null || lst.Count() <= 0)
                    return lst;

                var userInfo = await connection.GetUserAccInfoAsync();

                //?So User DontHave Access to Show all customer?
                if (userInfo?.UserAccess?.Customers?.Customer_DastrasiBeAshkhaseKhas == false)
                    lst = lst.Where(e => e.Special == false).ToList();


                //بر طبق تایید، تعداد کاربرانی که از اکانتینگ نسخه 6 استفاده می کنند زیاد نیست
                //و سیستم با افزایش حجم دیتا مواجه نخواهد شد.
                if (department.IsAccountingVerion6) { }
                //TafsilGroupList HasValue & != empty
                else if (userInfo?.UserAccess?.TafsilGroupList?.Count > 0)
                    lst = lst.Where(e => userInfo.UserAccess.TafsilGroupList.Any(e2 => e2.Equals(e.TafsilLevelId))).ToList();

                return lst;
            }
            catch (Exception ex)
            {
                // Errors are logged and become a null result; callers test for null or use ?.Any()
                // before sending anything.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }

        }

        /// <summary>
        /// Handles a save packet from a client. Each call covers one part of a possibly multi-part
        /// packet (Part, TotalParts, PacketReferenceId). Cancellation ends the handler quietly, and
        /// other errors are logged.
        /// </summary>
        internal async Task CusGroupInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebCusGroup> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Marks the CusGroup packet as processed for the expired-packet logger before any
                // save work starts.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.CusGroup, 1, true);

                // The save work runs unless ConnectionData is known to hold zero items.
                if (!(e?.ConnectionData.Count <= 0))
                {
                    // Starts as an empty list so a failed save can still append a failure entry
                    // below.
                    IEnumerable<SaveResponse> ret = new List<SaveResponse>();
                    bool saveRetValue = true;

                    try
                    {
                        // Saves with the cancellation token of the live connection found by its
                        // unique id. Every response is then stamped with this part's PartitionId
                        // so the merged reply can be matched to its part.
                        ret = (await Initializer.Dal.CusGroup.SaveAsync(e.Connection.DepId,
                                                       e.Connection.HashId,
                                                       e.Connection.Source,
                                                       e.ConnectionData,
                                                       ConnectionManager.GetConnection(e.ConnectionUniqueId).cancellationToken).ConfigureAwait(false));
                        //Sets PartId
                        foreach (var item in ret)
                            item.PartitionId = e.PartitionId;
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation is rethrown and ends up in the outer empty catch, so no
                        // response is sent for a cancelled save.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // A failing save adds one failed entry and reports false to the packet
                        // manager, so the merged reply carries the failure.
                        ret = ret.Append(new SaveResponse() { SaveResultStatus = false });
                        saveRetValue = false;
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                    }

                    // PacketManager collects the outcomes per PacketReferenceId; a reply is sent
                    // only when it reports that the parts are ready to merge.
                    var IsMergeNeeded = Assistance.InstanceOnSyncManagement.PacketManager(e.Part,
                                                                                          e.TotalParts,
                                                                                          e.PacketReferenceId,
                                                                                          saveRetValue);

                    if (IsMergeNeeded)
                    {
                        // The connection is looked up again because it may have closed while the
                        // save ran.
                        var connection = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                        if (connection != null)
                            await connection.SendPacketAsync(WebCusGroup.GenerateSaveResponse(ret)).ConfigureAwait(false);
                    }

                    //send accounting
                    HashSet<Guid> trueSaved = new HashSet<Guid>
                        (ret.Where(p => p.SaveResultStatus).Select(p => p.Guid));

                    if (trueSaved.Any())
                    {
                        // Takes the original group objects for the saved guids, since the save
                        // responses carry only status and Guid.
                        var truSavedInRet = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid)).ToList();

                        if (truSavedInRet.Any()
                            //if Isnt From Accounting
                            && e?.Connection.Source != ENSource.Accounting)
                            if (truSavedInRet.Count() > 0)
                            {
                                // A save from a non-accounting source is forwarded to the
                                // department's accounting connection, and only when that client
                                // reports a version above 8. The send is started without being
                                // awaited.
                                var accconnection = ConnectionManager.GetAccountingConnection(e.Connection.DepId);
                                if (accconnection?.ClientVersion > 8)
                                {
                                    Task.Run(() => accconnection?.SendPacketAsync(WebCusGroup.GenerateSaveRequest(truSavedInRet)));
                                }
                            }

                        // A save coming from accounting is broadcast as a read response to the
                        // department's other accounting-family clients.
                        if (e.Connection.Source == ENSource.Accounting)
                        {
                            // Keeps live, non-disposed, accounting-family connections that are not
                            // themselves the accounting source and have version 10 or higher.
                            var connectionForSend = ConnectionManager.GetConnectionsData(e.Connection.DepId)
                                                                     ?.Where(p => p != null &&
                                                                                  !p.IsDisposed &&
                                                                                  //only accounting family and accountingTeam
                                                                                  p.IsAccountingFamily &&
                                                                                  //except accounting team
                                                                                  p.Source != ENSource.Accounting &&
                                                                                  //old version
                                                                                  p.ClientVersion >= 10);
                            if (connectionForSend?.Any() == true)
                                foreach (var Connection in connectionForSend)
                                {
                                    // Each target starts from the same saved list; the access
                                    // filter below only applies to clients under version 10 that
                                    // are not BackOffice.
                                    IEnumerable<WebCusGroup> dataForSend = truSavedInRet;

                                    if (Connection.ClientVersion < 10 && Connection.Source != ENSource.BackOffice)
                                        dataForSend = await ApplyAccessAsync(dataForSend, Connection).ConfigureAwait(false);

                                    // Nothing is sent when filtering leaves no groups or returns
                                    // null.
                                    if (dataForSend?.Any() == true)
                                        Task.Run(async () =>
                                               Connection.SendPacketAsync(WebCusGroup.GenerateReadResponse(dataForSend, false)));
                                }
                        }
                    }//if trueSaved
                }
            }
            catch (OperationCanceledException)
            { }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Brings one client's customer groups up to date and returns a ReturnedSaveFuncInfo. The
        /// line variable records progress so a caught exception can be logged with the step it
        /// failed at. The outcome is appended to sb as CusGroupSyncResult.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, StringBuilder sb)
        {
            #region Variables
            var ret = new ReturnedSaveFuncInfo();
            // This return happens before the try block, so BackOffice connections get neither a
            // sync-done response nor a line in sb.
            if (connection.Source == ENSource.BackOffice) //نسخه ۱۰ به بعد
                return ret;
            var line = 0;
            using var monitor = new JaegerMonitor();
            #endregion
            try
            {
                #region IsNull
                line = 1;
                // A closed or cancelled connection yields a cancelled-token error without reading
                // any sync info.
                if (connection is null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (connection.Source == ENSource.BackOffice)
                    return ret;

                // The sync info holds the last synced time (CustomerGroup) and the CusGroupReset
                // flag used below.
                var syncInfo = await connection.GetSyncInfoAsync().ConfigureAwait(false);

                line = 2;
                if (syncInfo == null)
                {
                    ret.AddReturnedValue(ReturnedState.Failed, "connection?.SyncInfo == null");
                    line = 3;
                    return ret;
                }

                #endregion

                #region Reset
                line = 4;
                //تایچید: جدول گروه تفصیلی ریست نشود. تغیییر حسابداری 
                if (connection.ClientVersion < 10 && syncInfo.CusGroupReset)
                {
                    line = 5;
                    // Reads every group from a fixed early start date so the reset list covers the
                    // whole table before access filtering.
                    var CusGroups = Initializer.Dal.CusGroup.GetAll(connection.DepId,
                                                    new DateTime(2000, 1, 1),
                                                    connection.cancellationToken);

                    CusGroups = await ApplyAccessAsync(CusGroups, connection);

                    var ResetItems = new List<SyncResetItem>();

                    line = 6;
                    if (CusGroups?.Count() > 0)
                    {
                        foreach (var cusGroup in CusGroups)
                            ResetItems.Add(new SyncResetItem() { Guid = cusGroup.Guid, Id = cusGroup.Id });
                    }

                    line = 7;
                    // The sync-done waiter is created before the reset packet is sent, so it is in
                    // place when the client's reply can arrive.
                    var resetWaiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.CusGroup, 300000, connection.cancellationToken);
                    line = 8;
                    // Fire-and-forget send; completion is judged only by the waiter result below.
                    _ = connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.CusGroup, ResetItems));
                    line = 9;
                    // The reset is recorded as done in the database only when the client confirms
                    // it; otherwise the sync continues without recording it.
                    if (await resetWaiter.WaitForSyncDonePacket().ConfigureAwait(false))
                        await Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.CusGroup, connection.cancellationToken)
                                  .ConfigureAwait(false);
                    line = 10;
                }

                #endregion

                // Captured before the changed groups are read; this value is what gets stored as
                // the new sync time.
                var syncing = DateTime.Now;

                //problem : syncInfo.CustomerGroup = {2103/03/03 00:00:00}
                line = 110;
                if (connection?.IsDisposed ?? true) 
                    return ret.AddError("connection is null or disposed!");
                
                line = 111;
                if (syncInfo == null) 
                    throw new NullReferenceException("syncInfo is null");
                
                // Reads only the groups changed since the last synced time held in
                // syncInfo.CustomerGroup.
                var lst = Initializer.Dal.CusGroup.GetAll(connection.DepId,
                                          syncInfo.CustomerGroup,
                                          connection.cancellationToken);

                #region Apply Access
                line = 12;
                if (connection?.IsDisposed ?? true)
                {
                    ret.AddReturnedValue(ReturnedState.Failed, "connection == null || connection.IsDisposed");
                    return ret;
                }
                line = 13;
                connection.cancellationToken.ThrowIfCancellationRequested();
                //we pass timestamp to read customes which are recently modified
                if (lst == null || lst.Count() <= 0)
                    return await Initializer.Dal.Sync.SaveSyncedAsync(0,
                                                              EntityPart.CusGroup,
                                                              syncing,
                                                              connection).ConfigureAwait(false);

                line = 14;
                // Keeps the unfiltered list so the groups removed by the access filter can be
                // found. Example: changes A, B and C with access keeping A and C leave B to be
                // deleted on the client.
                var deletedLst = lst;
                if (connection.ClientVersion < 10 && connection.Source != ENSource.BackOffice)
                    lst = await ApplyAccessAsync(lst, connection).ConfigureAwait(false);

                line = 150;
                // A null filter result means access could not be applied, so no deletes are sent.
                if (lst != null)
                {
                    line = 151;
                    deletedLst = deletedLst.Except(lst);
                    line = 152;
                }
                else
                    deletedLst = null;
                #endregion

                line = 153;
                #region Delete
                // Deletes are sent only to clients under version 10.
                if (connection.ClientVersion < 10 && deletedLst?.Any() == true)
                {
                    if (syncInfo == null)
                        throw new NullReferenceException("connection?.SyncInfo is null!!");

                    //تایچید: فقط زمانهای ریست شده پردازش شوند.چون قبل از یک ماه گذشته چک شده و معلوم شده که همه گروه های تفصیلی  منطبق با یک سال گذشته است.
                    line = 154;
                    // Only groups whose ResetTime is later than the last synced time are deleted.
                    deletedLst = deletedLst.Where(p => p != null && p.ResetTime > syncInfo.CustomerGroup);
                    line = 15500;
                    var hasDeleteItems = deletedLst?.Any();

                    line = 1551;
                    if (hasDeleteItems == true)
                    {
                        line = 156;
                        if (connection?.IsDisposed ?? true) 
                            return ret.AddErrorTokenIsCancelled();
                        
                        // The delete waiter is registered before the delete request is sent, so it
                        // is in place for the reply.
                        var deletedwaiter = new GetDeleteResponsePacket(connection.HashId,
                                                                        0,
                                                                        cancellationToken: connection.cancellationToken,
                                                                        part: EntityPart.CusGroup);

                        line = 170;
                        var items = deletedLst?.Select(p => p.Guid);
                        line = 171;
                        if (items?.Any() == true)
                        {
                            line = 172;
                            if (connection?.IsDisposed == false)
                            {
                                line = 173;
                                // Only the guids are sent; the client identifies groups to delete
                                // by Guid.
                                _ = connection.SendPacketAsync(WebCusGroup.GenerateDeleteRequest(items));
                            }
                        }

                        line = 175;
                        connection.cancellationToken.ThrowIfCancellationRequested();
                        line = 18;
                        // A missing delete confirmation fails the sync only when
                        // Initializer.Dal.ResetTimeFlag is set; otherwise the sync goes on to send
                        // data.
                        if (await deletedwaiter.WaitForDeleteDonePacket().ConfigureAwait(false) is false)
                        {
                            if (Initializer.Dal.ResetTimeFlag)
                            {
                                ret.AddReturnedValue(ReturnedState.Failed, "Initializer.Dal.ResetTimeFlag");
                                return ret;
                            }
                        }
                        line = 19;
                    }
                    line = 5000;
                }
                #endregion

                line = 5001;
                // If access filtering left nothing, or returned null, the sync time is saved
                // without sending data.
                if (lst?.Any() != true)
                {
                    line = 20;
                    if (connection is null || connection.IsDisposed)
                    {
                        ret.AddReturnedValue(ReturnedState.Failed, "connection == null || connection.IsDisposed");
                        return ret;
                    }

                    line = 21;
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    return await Initializer.Dal.Sync.SaveSyncedAsync((short)0,
                                                              EntityPart.CusGroup,
                                                              syncing,
                                                              connection).ConfigureAwait(false);
                }

                #region SendData2Client
                // Waits for the client's sync-done packet for CusGroup after the data packet is
                // sent.
                var waiter = new SyncDoneWaiter(connection.HashId,
                                                            0,
                                                            EntityPart.CusGroup,
                                                            300000,
                                                            connection.cancellationToken);
                line = 23;
                // Sends the filtered groups as a read response with the flag set to true, unlike
                // the broadcast in the save handler.
                _ = connection.SendPacketAsync(WebCusGroup.GenerateReadResponse(lst, true));
                // Without the client's confirmation the sync time is not saved, so the same
                // changes are read and sent again on the next sync.
                if (await waiter.WaitForSyncDonePacket().ConfigureAwait(false) is false)
                {
                    ret.AddReturnedValue(ReturnedState.Failed, $"!await waiter.WaitForSyncDonePacket()//ClsCusGroup.Sync2Client");
                    return ret;
                }

                line = 24;
                // The sync time captured before the read is stored only after the client confirms
                // receipt.
                return await Initializer.Dal.Sync.SaveSyncedAsync((short)0,
                                                  EntityPart.CusGroup,
                                                  syncing,
                                                  connection).ConfigureAwait(false);
                #endregion

            }
            catch (Exception ex)
            {
                // The logged line value tells at which step the exception was thrown.
                Log.Error(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The sync-done response and the result line in sb are produced after every exit
                // from the try block, whether it succeeded, returned early or failed.
                _ = ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                sb.AppendLine($"CusGroupSyncResult:{!ret.HasError}");
            }
            return ret;
        }

        /// <summary>
        /// Sends a single group as a save request and waits for the client's save response for that
        /// Guid. Errors are logged and returned in the result instead of being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendGroupAsync(WebCusGroup group, ClsConnectionData connection)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // The waiter is keyed by the connection context and the group's Guid and is
                // created before the send.
                var waiter = new CusGroupWaiter(connection.Context,
                                                group.Guid,
                                                connection.cancellationToken);
                _ = connection.SendPacketAsync(WebCusGroup.GenerateSaveRequest(new List<WebCusGroup>() { group }));
                ret.AddReturnedValue(await waiter.WaitForSaveResponse("clsCusGroup.SendGroupAsync").ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Re-sends to accounting the groups the delivery-status table marks as not sent, with at
        /// most maxParalelTasks sends pending at once. Other sources return only an information
        /// message.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId, short maxParalelTasks = 5)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                if (connection.Source != ENSource.Accounting)
                    return ret.AddInformation($"Connection({connection.Source}) != Accounting");

                // Returns the guids of groups not yet delivered for this department.
                var lst = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId,
                                                                            EntityPart.CusGroup,
                                                                            connection.cancellationToken).ConfigureAwait(false);

                connection.cancellationToken.ThrowIfCancellationRequested();

                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                foreach (var guid in lst)
                {
                    ret.AddInformation($"Sending CustomerGroup({guid}) to accounting");

                    connection.cancellationToken.ThrowIfCancellationRequested();

                    var webCusGroup = Initializer.Dal.CusGroup.Get(connection.DepId, guid);
                    // Groups that no longer exist are skipped.
                    if (webCusGroup == null)
                        continue;

                    tasks.Add(SendGroupAsync(webCusGroup, connection));

                    // Keeps no more than maxParalelTasks sends pending: with the default of 5, the
                    // fifth pending send causes a wait for whichever finishes first, and that
                    // result is recorded before the next group is read.
                    if (tasks.Count >= maxParalelTasks)
                    {
                        var t = await Task.WhenAny(tasks).ConfigureAwait(false);
                        tasks.Remove(t);
                        ret.AddReturnedValue(await t.ConfigureAwait(false));
                    }
                }

                // Collects the results of the sends still pending after the loop.
                ret.AddReturnedValue(await Task.WhenAll(tasks).ConfigureAwait(false));
            }
            catch (OperationCanceledException ex)
            {
                // The cancellation is recorded in ret and then rethrown, so the caller sees the
                // exception and never receives ret.
                ret.AddReturnedValue(ex);
                throw;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }
        #endregion
    }
}
