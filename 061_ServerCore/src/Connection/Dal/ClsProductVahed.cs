
/*
 * Moves WebPrdVahed records between the clients of a department and that department's accounting
 * connection, through one shared instance. Incoming save requests are stored through the Dal and
 * answered. Items that saved successfully are then pushed to the accounting connection and to the
 * department's other clients, each copy filtered by ApplyAccessAsync for its receiver. Sync2Client
 * sends a client every record changed since its last sync and stores a new sync date only after
 * the client confirms. SendNotDeliveredAsync resends items that never reached accounting, each
 * through SendVahedAsync, with a cap on how many sends are pending at once.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Assistance;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;

using EnSource = PacketParser.Entities.ENSource;
using PrdVahedWaiter = PacketParser.TransferLayer.Waiters.Accounting.Product.PrdVahedWaiter;

namespace Server.Core.Connection.Dal
{
    public class ClsProductVahed : IEntity<WebPrdVahed>
    {
        /// <summary>
        /// The constructor is private, so ProductVahedInstance is the only way to get an instance.
        /// </summary>
        private ClsProductVahed()
        {
        }

        /// <summary>
        /// Returns null for connections outside the accounting family, and null when lst is null.
        /// Accounting-family connections whose Source is not Accounting only get items that are
        /// Editable or CanDelete. The Accounting source gets everything. For example, items with
        /// Editable, CanDelete and some other status, sent to a non-accounting source, yield two
        /// items. ToList makes the deferred filter run once.
        /// </summary>
        public async Task<List<WebPrdVahed>> ApplyAccessAsync(IEnumerable<WebPrdVahed> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;
            
            if (!connection.IsAccountingFamily)
                return null;
            if (connection.Source != EnSource.Accounting)
            {
                lst?.Count();

                lst = lst?.Where(p =>
                    p.ServerStatus == ServerStatusForClient.Editable ||
                    p.ServerStatus == ServerStatusForClient.CanDelete);
            }

            return lst?.ToList();
        }

        /// <summary>
        /// This overload applies no filtering and hands the input back unchanged.
        /// </summary>
        public async Task<IEnumerable<WebPrdVahed>> ApplyAccessAsync(IEnumerable<WebPrdVahed> lst, Guid token)
        {
            return lst;
        }

        /// <summary>
        /// Sends one item to the connection as a save request and waits for the reply that matches
        /// vahed.Guid. Cancellation is recorded without logging, and other exceptions are logged
        /// and recorded, so callers always get ret back instead of an exception.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendVahedAsync(WebPrdVahed vahed, ClsConnectionData connection)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    // The waiter is created before the request goes out, so it is already
                    // listening when the reply for vahed.Guid arrives.
                    using (var waiter = new PrdVahedWaiter(connection.Context, vahed.Guid,
                        connection.cancellationToken))
                    {
                        // The send runs on the thread pool while this method awaits the waiter's
                        // save response.
                        Task.Run(() => connection.SendPacketAsync(WebPrdVahed.GenerateSaveRequest(new List<WebPrdVahed>
                            {vahed}, 0)));

                        ret.AddReturnedValue(await waiter.WaitForSaveResponse("ClsProductVahed.SendVahedAsync"));
                    }
                }
                catch (OperationCanceledException e)
                {
                    ret.AddReturnedValue(e);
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
        /// The nested class's static constructor creates the instance on first access, and the
        /// runtime runs it only once.
        /// </summary>
        public static ClsProductVahed ProductVahedInstance => NestedProductVahed.ProductVahedInstance;

        private class NestedProductVahed
        {
            internal static readonly ClsProductVahed ProductVahedInstance;

            static NestedProductVahed()
            {
                ProductVahedInstance = new ClsProductVahed();
            }
        }
        /// <summary>
        /// Handles a save request from a client. It stores the data, sends back a save response,
        /// and spreads the saved items to other connections of the same department.
        /// </summary>
        internal async Task PrdVahedInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebPrdVahed> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // The packet is marked as processed before any work begins, including when the
                    // handler returns early because there is no data.
                    ExpiredPacketLogger.MarkPacketAsProcced((PacketType)18, 1, true);
                    if (e?.ConnectionData.Count <= 0)
                        return;

                    List<SaveResponse> res = new List<SaveResponse>();
                    bool sucAccess = true;
                    try
                    {
                        // Saving uses the sender's DepId, HashId and Source, plus the cancellation
                        // token of the connection found by ConnectionUniqueId.
                        res = await Server.Core.Assistance.Initializer.Dal.ProductVahed.SaveAsync(e.Connection.DepId,
                            e.Connection.HashId, e.Connection.Source, e.ConnectionData,
                            ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);

                        
                        foreach (var response in res)
                        {
                            // Each response is stamped with the request's PartitionId before it is
                            // sent back.
                            response.PartitionId = e.PartitionId;
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation leaves without sending any response or broadcast.
                        return;
                    }
                    catch (Exception exception)
                    {
                        // A failed save is reported as a single failing SaveResponse, and
                        // sucAccess is set to false for the packet manager.
                        res.Add(new SaveResponse {SaveResultStatus = false});
                        WebErrorLog.Instance.StartLog(exception);
                        sucAccess = false;
                    }

                    // The save response goes back to the sender only when PacketManager, given
                    // this part, the total parts, the reference id and the success flag, returns
                    // true.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, sucAccess))
                    {
                        ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(
                            WebPrdVahed.GenerateSaveResponse(res), Priority.High);
                    }

                    // Collects the Guids of successful responses. For example, if three items are
                    // sent and two responses succeed, only those two items continue below.
                    var trueSaved = new HashSet<Guid>(res?.Where(p => p.SaveResultStatus).Select(p => p.Guid));

                    if (!trueSaved?.Any() ?? true)
                        return;

                    // This is a lazy query over e.ConnectionData, so it is evaluated again at each
                    // Any call and at each send below.
                    var truSavedInRet = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid));

                    if (!truSavedInRet?.Any() ?? true)
                        return;

                    //send to accounting
                    if (e?.Connection.Source != EnSource.Accounting && (truSavedInRet?.Any() ?? false))
                    {
                        // Saved items are forwarded to the department's accounting connection only
                        // when they came from a non-accounting source and that connection's
                        // ClientVersion is above 8.
                        var accconnection =
                            ConnectionManager.Instance.GetAccountingConnection(e.Connection
                                .DepId);

                        if (accconnection?.ClientVersion > 8)
                            Task.Run(() => (accconnection?.SendPacketAsync(
                                WebPrdVahed.GenerateSaveRequest(truSavedInRet, 0))));
                    }

                    if (truSavedInRet?.Any() ?? false)
                    {
                        // Receivers are the department's other connections: the sender's HashId,
                        // accounting connections and versions of 8 or below are excluded.
                        var lstConnections =
                            ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?
                                .Where(p => p?.HashId != e.Connection.HashId
                                            && p?.Source != EnSource.Accounting
                                            && p?.ClientVersion > 8)
                                ?.ToList();

                        if (lstConnections != null)
                            foreach (var Connection in lstConnections)
                            {
                                if (Connection != null && !Connection.IsDisposed)
                                {
                                    Task.Run(async () =>
                                    {
                                        // Each receiver gets the saved items filtered for its own
                                        // connection and sent as a read response with false as the
                                        // second argument, where Sync2Client passes true.
                                        var truWebPrd = await ApplyAccessAsync(truSavedInRet, Connection);

                                        return Connection.SendPacketAsync(
                                            WebPrdVahed.GenerateReadResponse(truWebPrd, false));
                                    });
                                }
                            }
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                }
            }
        }

        /// <summary>
        /// Returns an empty result at once for source 36. Otherwise `line` records how far the
        /// method got, so the error log shows the step that failed.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (connection.Source == (EnSource)36)
                return ret;
            using (var monitor = new JaegerMonitor(nameof(Sync2Client), SourceFilePath(), 3000000))
            {
                var line = 1;
                try
                {
                    // A null connection is treated the same as a cancelled token.
                    if (connection?.cancellationToken.IsCancellationRequested ?? true)
                        return ret.AddErrorTokenIsCancelled();

                    var syncinfo =await connection.GetSyncInfoAsync();
                    line = 3;
                    // The sync date is taken before the read and is stored only after the client
                    // confirms it received the data.
                    var syncDate = DateTime.Now;
                    line = 4;
                    // With no earlier sync date, the read starts twenty years back, which
                    // effectively fetches everything.
                    var lst = await Server.Core.Assistance.Initializer.Dal.ProductVahed.GetAllAsync(
                        connection.DepId,
                        syncinfo?.ProductVahed ?? DateTime.Now.AddYears(-20), connection.cancellationToken);
                    line = 5;
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    line = 8;
                    lst = await ApplyAccessAsync(lst, connection);
                    line = 11;

                    if (lst?.Any()??false)
                    {
                        // The waiter is set up before the read response is sent. A timeout returns
                        // without calling SaveSyncedAsync, so the next sync starts again from the
                        // old date.
                        using (var waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId,
                            0, PacketParser.Entities.EntityPart.ProductVahed, 300000, connection.cancellationToken))
                        {
                            line = 12;
                            Task.Run(() => connection.SendPacketAsync(PacketParser.Entities.WebPrdVahed
                                .GenerateReadResponse(lst, true), PacketParser
                                .Entities.Priority.High));
                            line = 13;
                            if (!await waiter.WaitForSyncDonePacket())
                            {
                                ret.AddReturnedValue(ReturnedState.Timeout, "waiter.WaitForSyncDonePacket");
                                return ret;
                            }

                            line = 14;
                            ret.throwExceptionIfError();
                            ret.AddReturnedValue(await Server.Core.Assistance.Initializer.Dal.Sync.SaveSyncedAsync(0, 
                                PacketParser.Entities.EntityPart.ProductVahed,
                                syncDate, connection));
                        }
                    }

                    return ret;
                }
                catch (OperationCanceledException)
                {
                    ret.AddErrorTokenIsCancelled();
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e, $"Line:{line}");
                    ret.AddReturnedValue(e);
                }
                finally
                {
                    // This always runs, including for empty lists, timeouts, cancellation and
                    // errors, so the client gets a sync-done response. It does not run for source
                    // 36, which returns before the try.
                    Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? CancellationToken.None, connection));
                }

                return ret;
            }
        }

        /// <summary>
        /// CallerFilePath makes the compiler fill in the path of this source file, which is handed
        /// to the monitor in Sync2Client.
        /// </summary>
        private static string SourceFilePath([CallerFilePath] string path = "")
        {
            return path;
        }

        /// <summary>
        /// Works only for the Accounting source. It loads the ids of ProductVahed items not yet
        /// delivered, fetches each one, and sends it through SendVahedAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection,
            string connectionUniqueId, short maxParallelTasks = 5)
        {
            var ret = new ReturnedSaveFuncInfo();
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    if (connection.Source != EnSource.Accounting)
                        return ret.AddInformation($"source({connection.Source}) is != accounting");

                    var lstNotDelivered =
                        await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId,
                            EntityPart.ProductVahed, connection.cancellationToken);
                    if (lstNotDelivered == null || !lstNotDelivered.Any())
                        return ret;

                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                    foreach (var item in lstNotDelivered)
                    {
                        ret.AddInformation($"Sending prdVahed({item}) to accounting");
                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        var prd = await Server.Core.Assistance.Initializer.Dal.ProductVahed.GetAsync(
                            connection.DepId, item);
                        // Ids whose item can no longer be fetched are skipped.
                        if (prd != null)
                        {
                            tasks.Add(SendVahedAsync(prd, connection));

                            // Keeps the number of pending sends under maxParallelTasks. With the
                            // default of 5, adding the fifth task waits for any one to finish,
                            // records its result and removes it, leaving four pending while the
                            // next item is fetched.
                            if (tasks.Count >= maxParallelTasks)
                            {
                                var exitTask = await Task.WhenAny(tasks);
                                tasks.Remove(exitTask);
                                ret.AddReturnedValue(await exitTask);
                            }
                        }
                    }

                    // The sends still pending are awaited together, and their results are added to
                    // ret.
                    ret.AddReturnedValue(await Task.WhenAll(tasks));
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                    // Cancellation is recorded and then rethrown to the caller, while other
                    // exceptions are logged and returned inside ret.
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
}
