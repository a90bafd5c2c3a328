/*
 * Handles product groups on the server hub. When a connection sends groups, they are saved through
 * the data layer and the sender gets a response. Groups that saved successfully are then forwarded
 * to the department's accounting connection and to the department's other clients. Sync2Client
 * brings one client up to date: an optional reset, then deletes for groups the client may not see,
 * then a read response, waiting for sync-done packets between steps. SendNotDeliveredAsync resends
 * undelivered groups to an accounting connection with bounded concurrency. One shared instance
 * comes from a lazily built singleton, and a static per-department dictionary holds modification
 * times.
 */
using PacketParser.EventArgs;
using PacketParser.Temp;
using PacketParser.Entities;
using PacketParser.Enums;
using PacketParser.BusinessLayer;
using Initializer;
using PacketParser.Assistance;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.TransferLayer;
using PacketParser;
using PacketParser.LogPacket;
using ServerHub.Connection;
using Server.Core;
using Server.Core.Connection;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using PacketParser.TransferLayer.Waiters.Accounting.Product;

namespace ServerHub.Dal
{
    /// <summary>
    /// Product-group entity handler; its private constructor means the only instance is the one
    /// exposed through ProductGroupInstance.
    /// </summary>
    public class ClsProductGroup : IEntity<WebPrdGroup>
    {
        ClsProductGroup()
        {
        }

        /// <summary>
        /// Records the current time as the latest modification of the department's data. The old
        /// entry is removed first because TryAdd does nothing when the key already exists.
        /// </summary>
        public static void UpdateDictionary(short DepId)
        {
            dic_isModifiedDepartmentData.TryRemove(DepId, out DateTime lastAccess);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

        /// <summary>
        /// Keyed by department id; each value is the time UpdateDictionary was last called for that
        /// department.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();

        /// <summary>
        /// CallerFilePath fills in this source file's compile-time path; Sync2Client passes it to
        /// its monitor.
        /// </summary>
        private static string SourceFilePath([CallerFilePath] string path = "") => path;

        /// <summary>
        /// Send group to default accounting connection, and wait for its Save response then return it's value.
        /// </summary>
        /// <param name="group"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> SendGroupAsync(WebPrdGroup group, ClsConnectionData connection)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(SendGroupAsync));
            try
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // The waiter is created before the packet is sent, so a response that arrives
                    // quickly is still caught; it matches on the group's Guid and uses 300000 as
                    // its limit.
                    PrdGroupWaiter waiter = new PrdGroupWaiter(connection.Context, group.Guid, connection.cancellationToken, 300000);
                    // The send is not awaited; the save request wraps the single group in a
                    // one-element list.
                    connection.SendPacketAsync(WebPrdGroup.GenerateSaveRequest(new List<WebPrdGroup> { group }, 0));
                    ret.AddReturnedValue(await waiter.WaitForSaveResponse($"clsProductGroup.{nameof(SendGroupAsync)}"));
                }
                catch (Exception ex)
                {
                    // Errors are logged and stored in the result instead of thrown, so a caller
                    // sending many groups can continue with the rest.
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
            finally
            { }
        }

        /// <summary>
        /// Instance of <see cref="ClsProductGroup"/>.
        /// Singleton.
        /// </summary>
        public static ClsProductGroup ProductGroupInstance { get { return NestedProductGroup.ProductGroupInstance; } }

        /// <summary>
        /// Holder for the singleton. The CLR runs its static constructor once, on first access to
        /// ProductGroupInstance, which makes creation lazy and thread-safe.
        /// </summary>
        class NestedProductGroup
        {
            static NestedProductGroup()
            {
                // The readonly field is still null the first time this runs, so the check always
                // passes.
                if (ProductGroupInstance == null)
                    ProductGroupInstance = new ClsProductGroup();
            }

            internal static readonly ClsProductGroup ProductGroupInstance;
        }

        /// <summary>
        /// Handles groups received from a connection. It saves them, answers the sender, and
        /// forwards the successfully saved groups to other connections of the same department.
        /// Errors other than cancellation are logged and swallowed.
        /// </summary>
        internal async Task PrdGroupInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebPrdGroup> e)
        {
            using var monitor = new JaegerMonitor(nameof(PrdGroupInstance_OnSaveRequest));

            // Breadcrumb value included in the error log to show how far the handler got.
            int lineNumber = 0;

            try
            {
                lineNumber = 0;
                PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebPrdGroup, 1);

                lineNumber = 1;

                // A null event or an empty data list skips all processing.
                if (e?.ConnectionData?.Count > 0)
                {
                    lineNumber = 2;
                    var result = new List<SaveResponse>();

                    lineNumber = 3;
                    bool flagSuccess = true;
                    try
                    {
                        lineNumber = 4;
                        // The token comes from looking the connection up again by its unique id.
                        // If that lookup returns null, the failure is caught below like any other
                        // save error.
                        result = await Initializer.Dal.ProductGroup.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.Connection.Source, e.ConnectionData, ConnectionManager.GetConnection(e.ConnectionUniqueId).cancellationToken);

                        lineNumber = 5;
                        foreach (var response in result)
                        {
                            // Each response carries the incoming packet's partition id so the
                            // sender can match it to what it sent.
                            response.PartitionId = e.PartitionId;
                        }

                        lineNumber = 6;
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation is rethrown so it is not turned into a failed save
                        // response.
                        throw;
                    }
                    catch (Exception dal)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(dal);
                        // A failure adds one response with SaveResultStatus false and a default
                        // Guid. No group matches that Guid, so nothing is forwarded.
                        result.Add(new SaveResponse { SaveResultStatus = false });
                        flagSuccess = false;
                    }

                    lineNumber = 150;
                    // PacketManager is given this part's position and outcome. The save response
                    // goes back to the sender only when it returns true.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, flagSuccess))
                    {
                        lineNumber = 151;
                        var accconnection = ConnectionManager.GetConnection(e.ConnectionUniqueId);

                        lineNumber = 152;
                        if (accconnection != null && result != null)
                            await accconnection.SendPacketAsync(WebPrdGroup.GenerateSaveResponse(result), Priority.High);
                    }

                    // Guids of the groups the data layer reports as saved successfully.
                    var trueSaved = new HashSet<Guid>(result?.Where(p => p.SaveResultStatus).Select(p => p.Guid));

                    if (trueSaved?.Any() ?? false)
                    {
                        // The incoming group objects whose save succeeded; only these are
                        // forwarded.
                        var truSavedInRet = e.ConnectionData.Where((p) => trueSaved.Contains(p.Guid)).ToList();

                        if (truSavedInRet?.Any() ?? false)
                        {
                            // Groups that came from an accounting connection are not sent back to
                            // accounting. Other sources forward them to the department's
                            // accounting connection, but only when its ClientVersion is above 8.
                            if (e.Connection.Source != ENSource.Accounting)
                            {
                                var accconnection = ConnectionManager.GetAccountingConnection(e.Connection.DepId);
                                if (accconnection?.ClientVersion > 8)
                                    Task.Run
                                    (
                                        () => accconnection?.SendPacketAsync
                                        (
                                            WebPrdGroup.GenerateSaveRequest(truSavedInRet, 0)
                                        )
                                    );
                            }
                        }

                        if (truSavedInRet?.Any() ?? false)
                        {
                            // Recipients are the other clients of the department. Connections with
                            // the sender's HashId, accounting connections and clients at version 8
                            // or lower are excluded.
                            var connections = ConnectionManager.GetConnectionsData(e.Connection.DepId)?.Where(p => p?.HashId != e.Connection.HashId && p?.Source != ENSource.Accounting && p?.ClientVersion > 8)?.ToList();
                            if (connections != null)
                            {
                                foreach (var connection in connections)
                                {
                                    // Disposed connections and the sending connection itself
                                    // (matched by Guid) are skipped.
                                    if (connection != null && !connection.IsDisposed && e.ConnectionUniqueId != connection.Guid)
                                    {
                                        IEnumerable<WebPrdGroup> data = truSavedInRet;
                                        // Clients below version 10 that are not WebAPI receive
                                        // only the groups their user's access allows.
                                        if (connection.ClientVersion < 10 && connection.Source != ENSource.WebAPI)
                                            data = await ApplyAccessAsync(truSavedInRet, connection);

                                        // Sent in the background as a read response with false as
                                        // the second argument; Sync2Client passes true.
                                        Task.Run(async () => connection.SendPacketAsync(WebPrdGroup.GenerateReadResponse(data, false)));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Logged with the breadcrumb and not rethrown, so one bad packet does not stop the
                // connection.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{lineNumber}");
            }
        }

        /// <summary>
        /// Brings one client's product groups up to date. It loads groups changed since the last
        /// sync, sends deletes for those the client may not see, and sends the rest. Only after the
        /// client confirms is the new sync time saved through SaveSyncedAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId)
        {
            using var monitor = new JaegerMonitor(nameof(Sync2Client), SourceFilePath(), 300000);
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int lineNumber = 1;
            try
            {
                // A null, disposed or cancelled connection ends the sync at once with a
                // cancellation error.
                if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                SyncInformation syncInfo = null;
                syncInfo = await connection.GetSyncInfoAsync();

                lineNumber = 2;
                connection?.cancellationToken.ThrowIfCancellationRequested();

                lineNumber = 3;
                // Without sync information there is nothing to compare against, so an empty result
                // is returned.
                if (syncInfo == null)
                {
                    return ret;
                }

                lineNumber = 4;
                // Reset path for clients below version 10 that are not WebAPI, used when the sync
                // info flags a product-group reset. The whole accessible set is listed as Guid/Id
                // pairs and sent as a reset.
                if (connection.ClientVersion < 10
                    && syncInfo.PrdGroupReset
                    && connection.Source != ENSource.WebAPI)
                {
                    List<WebPrdGroup> data1 = null;

                    lineNumber = 5;
                    // A 1900 start date loads every group of the department, not just recent
                    // changes.
                    var data = (await Initializer.Dal.ProductGroup.GetAllAsync(connection.DepId, new DateTime(1900, 1, 1), connection.cancellationToken));

                    lineNumber = 6;
                    if (connection.Source != ENSource.WebAPI)
                        data1 = (await ApplyAccessAsync(data, connection))?.ToList();
                    else
                        data1 = data?.ToList();

                    lineNumber = 7;

                    var items = new List<SyncResetItem>();

                    lineNumber = 8;
                    // If the access filter returns null, the reset is sent with an empty item
                    // list.
                    if (data1?.Count() > 0)
                    {
                        foreach (var dataItem in data1)
                        {
                            items.Add
                            (
                                new SyncResetItem
                                {
                                    Guid = dataItem.Guid,
                                    Id = (int)dataItem.Id
                                }
                            );
                        }
                    }

                    lineNumber = 15;
                    // Created before the reset is sent so an early sync-done packet is not missed.
                    SyncDoneWaiter syncDoneWaiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.Definitions, 1 * 300000, connection.cancellationToken);

                    lineNumber = 16;
                    if (connection.Source != ENSource.WebAPI)
                        connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.Definitions, items), Priority.High);

                    lineNumber = 17;
                    // The reset is recorded as done only when the client confirms. Either way the
                    // normal incremental sync below still runs.
                    if (await syncDoneWaiter.WaitForSyncDonePacket())
                    {
                        lineNumber = 18;
                        await Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.Definitions, connection.cancellationToken);
                        lineNumber = 19;
                    }
                }

                lineNumber = 20;
                // Captured before the data is read; this is the time later passed to
                // SaveSyncedAsync.
                var lastSyncDateTime = DateTime.Now;

                lineNumber = 21;
                // Loads groups changed since the stored product-group sync time, or from ten years
                // back when no time is stored.
                var allSend2ClientData = await Initializer.Dal.ProductGroup.GetAllAsync(connection?.DepId ?? 0, syncInfo?.ProductGroup ?? DateTime.Now.AddYears(-10), connection?.cancellationToken ?? default(CancellationToken));

                lineNumber = 22;
                connection?.cancellationToken.ThrowIfCancellationRequested();

                lineNumber = 23;
                // No changes: the sync time is recorded and the method returns without sending
                // anything.
                if ((allSend2ClientData?.Count() ?? 0) <= 0)
                {
                    lineNumber = 24;
                    ret = await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.Definitions, lastSyncDateTime, connection);
                    return ret;
                }

                lineNumber = 25;
                // The two sequences are split below. Example: if {A,B,C} changed and access keeps
                // {A,C}, the delete set becomes {B} and the send set stays {A,C}.
                IEnumerable<WebPrdGroup> allSend2ClientPrdGroup = allSend2ClientData;
                IEnumerable<WebPrdGroup> allSend2ClientAccessData = allSend2ClientData;

                if (connection.ClientVersion < 10 && connection.Source != ENSource.WebAPI)
                {
                    allSend2ClientAccessData = await ApplyAccessAsync(allSend2ClientData, connection);
                }

                lineNumber = 2500;
                if (allSend2ClientAccessData != null)
                {
                    // Except removes the accessible groups, leaving those the client may not see.
                    // If the filter returned null, nothing is removed, and the send set is null.
                    allSend2ClientPrdGroup = allSend2ClientPrdGroup?.Except(allSend2ClientAccessData);
                }

                lineNumber = 251;
                // Deletes go only to clients below version 10. They are limited to groups whose
                // ResetTime is later than the last sync, with DateTime.MinValue used when no sync
                // time exists.
                if (connection.ClientVersion < 10 && allSend2ClientPrdGroup?.Count() > 0)
                {
                    allSend2ClientPrdGroup = allSend2ClientPrdGroup.Where(p => p.ResetTime > (syncInfo?.ProductGroup ?? DateTime.MinValue));

                    lineNumber = 252;
                    if (allSend2ClientPrdGroup?.Any() ?? false)
                    {
                        // Waits for the delete acknowledgement with 10000 as its limit; it is
                        // created before the request is sent.
                        var waiter = new GetDeleteResponsePacket(connection.HashId, 0, 10000, connection.cancellationToken, EntityPart.Definitions);
                        lineNumber = 2530;
                        // WebAPI clients get a delete request built from the group objects; other
                        // clients get one built from Guids only.
                        if (connection.Source == ENSource.WebAPI)
                        {
                            lineNumber = 2531;
                            connection.SendPacketAsync(WebPrdGroup.GenerateDeleteRequest(allSend2ClientPrdGroup), Priority.Low);
                            lineNumber = 2532;
                        }
                        else
                        {
                            lineNumber = 25330;
                            var bagIds = allSend2ClientPrdGroup?.Select(p => p.Guid);

                            lineNumber = 50001;
                            if (connection?.IsDisposed ?? true)
                            {
                                return ret.AddErrorTokenIsCancelled();
                            }

                            lineNumber = 50002;
                            if (!(bagIds?.Any() ?? false))
                            {
                                return ret;
                            }

                            lineNumber = 500030;
                            var packs = WebPrdGroup.GenerateDeleteRequest(bagIds);

                            lineNumber = 500031;
                            // An empty packet list is treated as an error; it is logged with this
                            // breadcrumb by the outer catch.
                            if (!(packs?.Any() ?? false))
                                throw new Exception($"if (!(packs?.Any() ?? false))");

                            lineNumber = 500032;
                            connection.SendPacketAsync(packs, Priority.Low, 0, connection.cancellationToken);

                            lineNumber = 2534;
                        }

                        lineNumber = 254;
                        connection.cancellationToken.ThrowIfCancellationRequested();

                        // An unconfirmed delete ends the sync only when ResetTimeFlag is set;
                        // otherwise the sync carries on to send the accessible groups.
                        if (!await waiter.WaitForDeleteDonePacket())
                        {
                            if (Initializer.Dal.ResetTimeFlag)
                            {
                                ret.AddReturnedValue(ReturnedState.SyncWaitTimeNotOk, $"{nameof(Initializer.Dal.ResetTimeFlag)}");
                                return ret;
                            }
                        }
                    }
                }

                lineNumber = 26;
                // Nothing accessible to send, including when the access filter returned null: the
                // sync time is recorded and the method returns.
                if ((allSend2ClientAccessData?.Count() ?? 0) <= 0)
                {
                    lineNumber = 27;
                    ret = await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.Definitions, lastSyncDateTime, connection);
                    return ret;
                }

                lineNumber = 28;
                // WebAPI clients are given six times the wait limit used for other clients.
                SyncDoneWaiter waiter2 = new SyncDoneWaiter(connection.HashId, 0, EntityPart.Definitions, connection.Source == ENSource.WebAPI ? 6 * 300000 : 300000, connection.cancellationToken);

                lineNumber = 29;
                connection.SendPacketAsync(WebPrdGroup.GenerateReadResponse(allSend2ClientAccessData, true), Priority.Low);

                lineNumber = 30;
                // On timeout the sync time is not saved, so the next sync reads the same change
                // range again.
                if (!await waiter2.WaitForSyncDonePacket())
                {
                    ret.AddError($@"waiter timeout {nameof(WebPrdGroup)}.{nameof(WebPrdGroup.GenerateReadResponse)}");
                    return ret;
                }

                lineNumber = 31;
                // tempRet refers to the same object as ret, so values added here appear in the
                // returned result.
                var tempRet = ret;
                var getSaveAsyncRes = await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.Definitions, lastSyncDateTime, connection);
                tempRet.AddReturnedValue(getSaveAsyncRes);

                // The sync-done response is sent here and again in the finally block.
                ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection, null);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{lineNumber}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                try
                {
                    // Runs on every exit path, including early returns; any exception from it is
                    // ignored.
                    ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection, null);
                }
                catch
                {

                }
            }

            return ret;
        }

        /// <summary>
        /// Filters groups by a user's access. It returns null, not an empty sequence, when
        /// IsAccountingFamily is false or the list is empty. Groups marked Special are removed when
        /// Product_DastrasiBeKalahayeKhas is false. A non-empty PrdGroupList keeps only groups
        /// whose Id it contains, while an empty or missing list applies no restriction. The Where
        /// filters are deferred, so errors inside them surface when the caller enumerates, outside
        /// this try block.
        /// </summary>
        public async Task<IEnumerable<WebPrdGroup>> ApplyAccessAsync(IEnumerable<WebPrdGroup> lst, IUserAcc UserAccInfo, int depid, bool IsAccountingFamily = true)
        {
            try
            {
                if (!IsAccountingFamily || (lst?.Count() ?? 0) <= 0)
                    return null;

                if (UserAccInfo?.UserAccess?.Product?.Product_DastrasiBeKalahayeKhas == false)
                    lst = lst.Where(e => !e.Special);

                if (UserAccInfo?.UserAccess?.PrdGroupList?.Count > 0)
                {
                    lst = lst?.Where(e => UserAccInfo.UserAccess.PrdGroupList.Any(e2 => e2.Equals(e.Id)));
                }

                return lst;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Reads the access info and the accounting-family flag from the connection. A null
        /// connection gives false for the flag, so the result is null.
        /// </summary>
        public async Task<IEnumerable<WebPrdGroup>> ApplyAccessAsync(IEnumerable<WebPrdGroup> lst, IClsConnectionData connection)
        {
            return await ApplyAccessAsync(lst, await (connection?.GetUserAccInfoAsync()),
                      (int)(connection?.DepId ?? 0), (connection?.IsAccountingFamily ?? false));
        }

        /// <summary>
        /// Resends to an accounting connection every product group the delivery-status store lists
        /// as not sent. Each group is loaded and passed to SendGroupAsync while the number of sends
        /// in flight stays bounded.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId, short maxParallelTasks = 5)
        {
            using var monitor = new JaegerMonitor(nameof(SendNotDeliveredAsync));

            try
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {
                    // Only accounting connections receive undelivered groups; any other source
                    // returns an information message.
                    if(connection.Source!= ENSource.Accounting)
                        return ret.AddInformation($"source({connection.Source})!=Accounting");

                    var notSentIds = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.Definitions, connection.cancellationToken);
                    connection.cancellationToken.ThrowIfCancellationRequested();

                    var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                    foreach (var groupGuid in notSentIds)
                    {
                        ret.AddInformation($"sending prdGroup({groupGuid}) to accounting connection");
                        connection.cancellationToken.ThrowIfCancellationRequested();

                        var group = await Initializer.Dal.ProductGroup.LoadDataAsync(connection.DepId, groupGuid, connection.cancellationToken);
                        // Groups that no longer load are skipped.
                        if (group == null)
                            continue;

                        tasks.Add(SendGroupAsync(group, connection));

                        // Once more than maxParallelTasks sends are pending, the first to finish
                        // is removed and its result collected. With the default of 5, at most six
                        // run at once.
                        if (tasks.Count > maxParallelTasks)
                        {
                            Task<ReturnedSaveFuncInfo> t = await Task.WhenAny(tasks);
                            tasks.Remove(t);
                            ret.AddReturnedValue(await t);
                        }
                    }

                    // Waits for the remaining sends and adds their results.
                    ret.AddReturnedValue(await Task.WhenAll(tasks));
                }
                catch(OperationCanceledException ex)
                {
                    // The cancellation is recorded in ret and then rethrown, so the caller
                    // receives the exception rather than ret.
                    ret.AddReturnedValue(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    // Other errors are logged and the partial result is returned.
                    ret.AddReturnedValue(ex);
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return ret;
            }
            finally
            { }
        }
    }
}
