/*
 * Handles user-account data exchanged between the server and the client connections of a
 * department. A save request is stored through the data layer, and then the path depends on the
 * sender. If it came from the accounting software, sync markers are reset and same-department
 * clients older than version 10 are disconnected. Otherwise the data is forwarded to the
 * department's accounting connection. Each successful save is broadcast as a read response to the
 * department's other accounting-family connections, and a save response goes back once the packet
 * manager reports the packet complete. Separate methods push unsent client-side accounts to a
 * connection, and push server changes to clients at version 10 or later, recording the sync time
 * only after a sync-done acknowledgement.
 */
using Server.Core.Assistance;
using PacketParser.Access;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using PacketParser.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Works as a singleton: the constructor is private, so callers obtain the instance through
    /// UserAccInstance.
    /// </summary>
    public class ClsUserAcc : IEntity<WebUserAcc>
    {
        private ClsUserAcc()
        {
        }

        /// <summary>
        /// Returns null for connections outside the accounting family. The accounting software gets
        /// the whole list. Other accounting-family connections get only accounts whose ServerStatus
        /// is Online or Offline. A null list yields null, and nothing is awaited, so the task
        /// completes synchronously.
        /// </summary>
        public async Task<List<WebUserAcc>> ApplyAccessAsync(IEnumerable<WebUserAcc> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;
            if (connection.Source != ENSource.AccountingSoftware)
            {
                lst?.Count();
                lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.Online
                || p.ServerStatus == ServerStatusForClient.Offline);
            }

            return lst?.ToList();

        }

        public static ClsUserAcc UserAccInstance { get { return NestedUserAcc.UserAccInstance; } }
        /// <summary>
        /// Holder for the single instance, which is created the first time UserAccInstance is read;
        /// the empty static constructor keeps that initialization from running earlier.
        /// </summary>
        private class NestedUserAcc
        {
            static NestedUserAcc()
            {
            }

            internal static readonly ClsUserAcc UserAccInstance = new ClsUserAcc();
        }

        /// <summary>
        /// Event handler for an incoming user-account save packet. It sends nothing when the event,
        /// or its data, is null or empty.
        /// </summary>
        internal async Task UserAccInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebUserAcc> e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Logging failures here are caught separately so the save still proceeds.
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.UserAccountAddOrUpdateOrDeleteRequest, 1);
                }
                catch (System.Exception exc)
                {
                    WebErrorLog.Instance.StartLog(exc);
                }

                List<SaveResponse> lstResult = null;
                try
                {

                    if (e != null)
                    {
                        if ((e?.ConnectionData.Count ?? 0) > 0)
                        {
                            lstResult = new List<SaveResponse>();
                            var actionStatus = true;
                            try
                            {
                                var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                                // If the sender is no longer registered, the handler leaves
                                // without a response and without informing the packet manager.
                                if (connection == null)
                                    return;

                                // Uses the sender's cancellation token; a cancellation jumps to
                                // the catch below, which also returns without any response.
                                var savedUserAccounts = await Initializer.Dal.UserAcc.SaveAsync(e.Connection.DepId,
                                e.Connection.HashId, e.Connection.Source, e.ConnectionData, connection.cancellationToken);

                                if (e.Connection.Source == ENSource.AccountingSoftware)
                                {
                                    await Initializer.Dal.Sync.ResetSyncsAsync(e.Connection.DepId, savedUserAccounts, connection.cancellationToken);


                                    var changedUserAccIds = e.ConnectionData.Select(x => x.Id);

                                    // Candidates are the department's connections whose HashId
                                    // differs from the sender's.
                                    var notForcedConnections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)
                                        ?.Where(c =>
                                        !(c.HashId == e.Connection.HashId))
                                        ;
                                    if (notForcedConnections?.Any() == true)
                                    {
                                        foreach (var item in notForcedConnections)
                                        {
                                            // Only clients below version 10 are disconnected;
                                            // version 10 and later clients stay connected,
                                            // matching Sync2ClientAsync, which serves only those
                                            // versions.
                                            if (item.ClientVersion < 10)
                                                item?.Dispose("User Access Changed!");
                                        }
                                    }
                                }
                                else
                                if (e.ConnectionData?.Count > 0)
                                {
                                    // Data saved from a non-accounting source is relayed to the
                                    // department's accounting connection; when there is none,
                                    // nothing is relayed.
                                    var accConnection = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                                    accConnection?.SendPacketAsync(
                                        WebUserAcc.GenerateSaveRequest(e.ConnectionData), Priority.Intermediate);
                                }

                                // Each received item gets a success response stamped with the
                                // current time, keyed by its Guid.
                                var responseOfNotForceds = e.ConnectionData.Select(p => new SaveResponse()
                                {
                                    Guid = p.Guid,
                                    SaveResultStatus = true,
                                    Date = DateTime.Now
                                });
                                lstResult.AddRange(responseOfNotForceds);

                                if (lstResult?.All(p => p.SaveResultStatus) == true)
                                {
                                    var lstDatas = WebUserAcc.GenerateReadResponse(e.ConnectionData);

                                    // Recipients are live connections other than the sender
                                    // (matched by Guid against ConnectionUniqueId) that are
                                    // accounting-family and not the accounting software. A null
                                    // connection list becomes an empty sequence.
                                    var responseOfNotRequesteds =
                                        ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)
                                        ?.Where(c =>
                                        c?.IsDisposed == false
                                        && c.Guid != e.ConnectionUniqueId
                                        && c.IsAccountingFamily
                                        && c.Source != ENSource.AccountingSoftware)
                                        ?? (new List<ClsConnectionData>() as IEnumerable<ClsConnectionData>)
                                        ;

                                    foreach (var cc in responseOfNotRequesteds)
                                    {
                                        // Sends are started without awaiting, so one slow
                                        // recipient does not hold up the loop.
                                        cc.SendPacketAsync(lstDatas, Priority.High);
                                    }
                                }

                            }
                            catch (OperationCanceledException)
                            {
                                return;
                            }
                            catch (Exception exc)
                            {
                                // On failure every item is answered with a failure carrying the
                                // exception message, and actionStatus becomes false for the packet
                                // manager.
                                var lst = e.ConnectionData?.Select(p => new SaveResponse()
                                {
                                    Guid = p.Guid,
                                    SaveResultStatus = false,
                                    Message = exc.Message,
                                    Shortmessage = exc.Message,
                                    Date = DateTime.Now
                                });
                                lstResult.AddRange(lst);

                                WebErrorLog.Instance.StartLog(exc);
                                actionStatus = false;
                            }

                            // The packet manager receives the part number, total parts, reference
                            // id and outcome; the response is sent only when it returns true. The
                            // connection is looked up again, so a sender that dropped meanwhile
                            // gets nothing.
                            if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, actionStatus))
                            {
                                ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)
                                    ?.SendPacketAsync(WebUserAcc.GenerateSaveResponse(lstResult), Priority.High);
                            }
                        }

                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception exc)
                {
                    WebErrorLog.Instance.StartLog(exc);
                }
            }
        }

        /// <summary>
        /// Reads the department's client-originated accounts and, if any exist, schedules a save
        /// request to this connection on the thread pool. The returned result therefore reflects
        /// only the read, not the delivery. Cancellation is recorded and rethrown; other errors are
        /// logged and recorded.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDelivered(ClsConnectionData connection, string ConnectionUniqueId)
        {
            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var lst = await Initializer.Dal.UserAcc.GetallFromClients_ListForServerAsync(connection.DepId, connection.cancellationToken);

                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // An empty or null list returns an informational result instead of sending an
                    // empty packet.
                    if (lst?.Any() != true)
                        return ret.AddInformation("کاربری برای سینک با سرور وجود ندارد.");

                    Task.Run(() => connection.SendPacketAsync(
                    WebUserAcc.GenerateSaveRequest(lst),
                    Priority.Intermediate));
                }
                catch (OperationCanceledException exc)
                {
                    ret.AddReturnedValue(exc);
                    throw;
                }
                catch (Exception exc)
                {
                    ret.AddReturnedValue(exc);
                    WebErrorLog.Instance.StartLog(exc);
                }
                return ret;

            }
        }

        /// <summary>
        /// Pushes server-side account changes to one client and records the sync once the client
        /// confirms. The variable i marks the last step reached and is appended to any unexpected
        /// error as "#Line_i".
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection, short maxParalelTasks = 1, int waiterDelayTimeSeconds = 60000)
        {
            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                var i = 0;
                try
                {
                    // Clients below version 10 get an empty result and no push.
                    if (connection.ClientVersion < 10)
                        return ret;

                    i = 1;
                    // Disposal and cancellation are checked both before and after awaiting the
                    // sync info, since the connection can close during the await.
                    if (connection?.IsDisposed == true
                        || connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    i = 2;
                    var syncInfo = await connection.GetSyncInfoAsync();
                    if (connection?.IsDisposed == true
                        || connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // A missing sync info falls into the general catch, so it is logged and
                    // reported with step 2.
                    if (syncInfo == null)
                        throw new NullReferenceException($"{nameof(syncInfo)} is null!! چرا باید سینک اینفو نال باشه !؟");


                    i = 3;
                    // The time is captured before reading changes and is the value later handed to
                    // SaveSyncedAsync.
                    syncInfo.User_Syncing = DateTime.Now;


                    i = 4;
                    // Reads changes since syncInfo.User, or from ten years before now when that is
                    // null.
                    var lstFromServer = await Initializer.Dal.UserAcc.GetAllAsync(connection.DepId
        , syncInfo?.User ?? DateTime.Now.AddYears(-10), connection.cancellationToken);

                    i = 5;

                    {
                        i = 8;
                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        i = 9;
                        // With no changes nothing is sent and no sync time is saved.
                        if (lstFromServer?.Any() == true)
                        {
                            PacketParser.TransferLayer.SyncDoneWaiter syncDone = null;
                            try
                            {
                                // The waiter is created before the packet is sent, keyed by
                                // context, HashId and the UserAccount part, with a timeout
                                // argument of 300000.
                                syncDone = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, 0, EntityPart.UserAccount, 300000, connection.cancellationToken);


                                i = 10;
                                connection.SendPacketAsync(WebUserAcc.GenerateReadResponse(lstFromServer, 0, true));

                                i = 11;
                                // A false result means no acknowledgement arrived, so a Timeout is
                                // returned and the sync is not saved.
                                if (!await syncDone.WaitForSyncDonePacket())
                                {
                                    i = 12;
                                    ret.AddReturnedValue(ReturnedState.Timeout, "WaitForSyncDonePacket(clsuserAcc) timeOut");
                                    return ret;
                                }

                                i = 13;
                                // A connection that is null or disposed after the wait returns
                                // without saving the sync.
                                if (connection?.IsDisposed != false)
                                    return ret;

                                i = 14;
                                ret.throwExceptionIfError();
                                ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.UserAccount, syncInfo.User_Syncing, connection));
                            }
                            finally
                            {
                                // Runs on every path, including timeout and exceptions, so the
                                // waiter is always released.
                                syncDone?.Dispose();
                                syncDone = null;
                            }
                        }
                        syncInfo = null;
                    }
                }
                catch (OperationCanceledException exc)
                {
                    // Unlike SendNotDelivered, cancellation here is recorded in the result and not
                    // rethrown.
                    ret.AddReturnedValue(exc);
                }
                catch (Exception exc)
                {
                    WebErrorLog.Instance.StartLog(exc);
                    ret.AddReturnedValue(exc, $"#Line_{i}");
                }
                return ret;
            }
        }
    }
}
