/*
 * Persists product unit (WebPrdVahed) records and keeps connected clients in step with them. A
 * save request is written through ProductVahed.SaveAsync and answered with a save response. The
 * items that saved successfully are then forwarded to the department's accounting connection and
 * rebroadcast to the department's other eligible connections. Sync2Client pushes records changed
 * since the connection's last sync time, waits for the client's sync-done packet, then records the
 * new sync time. SendNotDeliveredAsync resends undelivered records to an accounting connection
 * through SendVahedAsync, with a bounded number in flight at once.
 */
using Initializer.Dal;
using Microsoft.Extensions.Logging;
using Nito.AsyncEx;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.Waiters.Accounting.Product;
using Server.Core;
using ServerHub.Connection;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ServerHub.Dal
{
    public class ClsProductVahed : IEntity<WebPrdVahed>
    {
        /// <summary>
        /// The private constructor leaves ProductVahedInstance as the only way to reach an
        /// instance.
        /// </summary>
        private ClsProductVahed()
        {
        }
        public static ClsProductVahed ProductVahedInstance { get => NestedProductVahed.ProductVahedInstance; }
        /// <summary>
        /// The single instance lives in this nested class's static field, so the runtime's type
        /// initialization creates it once.
        /// </summary>
        private class NestedProductVahed
        {
            internal static readonly ClsProductVahed ProductVahedInstance = new ClsProductVahed();
        }
        #region PrdVahed on request response
        /// <summary>
        /// Maps a department id to the time of its most recent UpdateDictionary call; it is static
        /// and shared by all callers.
        /// </summary>
        static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();
        public static void UpdateDictionary(short DepId)
        {
            // Removing first lets the new timestamp replace an old one, because TryAdd alone
            // leaves an existing entry unchanged.
            dic_isModifiedDepartmentData.TryRemove(DepId, out _);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

        /// <summary>
        /// Returns null for connections outside the accounting family and the list unchanged for
        /// the rest; Sync2Client treats null like an empty result.
        /// </summary>
        public async Task<IEnumerable<WebPrdVahed>> ApplyAccessAsync(IEnumerable<WebPrdVahed> lst, Server.Core.Connection.IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;
            return lst;
        }

        /// <summary>
        /// The token overload applies no filter and returns the list as given.
        /// </summary>
        public async Task<IEnumerable<WebPrdVahed>> ApplyAccessAsync(IEnumerable<WebPrdVahed> lst, Guid token)
        {
            return lst;
        }

        internal async Task PrdVahedInstance_OnSaveRequest(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebPrdVahed> e)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.ProductVahed,
                    (short)1, true);

                // A null event argument makes the comparison false, so nothing is saved or sent.
                if (e?.ConnectionData.Count > 0)
                {
                    var lsavresponse = new List<SaveResponse>();
                    bool saveResultStatus = true;
                    try
                    {
                        try
                        {
                            // The save runs under the cancellation token of the connection looked
                            // up by ConnectionUniqueId.
                            lsavresponse = await Initializer.Dal.ProductVahed.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.Connection.Source, e.ConnectionData, ConnectionManager.GetConnection(e.ConnectionUniqueId).cancellationToken);
                            // Each response carries the PartitionId of the request it answers.
                            foreach (var p in lsavresponse)
                                p.PartitionId = (byte)e.PartitionId;
                        }
                        catch (OperationCanceledException)
                        {
                            // Cancellation is rethrown rather than logged, so it reaches the
                            // caller.
                            throw;
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(ex);
                            // A failed save still produces one response marked as failed, so the
                            // client gets an answer.
                            lsavresponse.Add(new SaveResponse() { SaveResultStatus = false });
                            saveResultStatus = false;
                        }
                        // PacketManager judges this part against TotalParts and PacketReferenceId,
                        // and the response is sent only when it returns true.
                        if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, saveResultStatus))
                            ConnectionManager.GetConnection(e.ConnectionUniqueId)?
                                .SendPacketAsync(WebPrdVahed.GenerateSaveResponse(lsavresponse),
                                        Priority.High);
                        // Collects the Guids of the responses that report success; the cast
                        // assumes each successful response carries a Guid.
                        var dic =
                        new
                        {
                            trueSaved =
                            new HashSet<Guid>(lsavresponse?.Where(p => (p.SaveResultStatus))?.Select(p => (Guid)p.Guid))
                        };

                        if (dic.trueSaved != null && dic.trueSaved.Any())
                        {
                            #region Send to related connection
                            // A deferred query: each Any() call and each later use re-filters
                            // ConnectionData against the saved Guids.
                            var truSavedInRet = e.ConnectionData.Where(p => dic.trueSaved.Contains(p.Guid));
                            if (truSavedInRet != null && truSavedInRet.Any())
                            {
                                // Saves that came from accounting are not echoed back to
                                // accounting.
                                if (e.Connection.Source != ENSource.Accounting)//because it's big amount of items just not do this routine for accounting
                                {
                                    #region Send to accounting
                                    if (truSavedInRet != null && truSavedInRet.Any())
                                    {
                                        var accconnection = ConnectionManager.GetAccountingConnection(e.Connection.DepId);
                                        // Only accounting clients with ClientVersion above 8
                                        // receive the forwarded save request; the send runs on
                                        // Task.Run and is not awaited.
                                        if (accconnection?.ClientVersion > 8)
                                        {
                                            Task.Run(() => accconnection?
                                           .SendPacketAsync(WebPrdVahed.GenerateSaveRequest(truSavedInRet),
                                              Priority.Normal));
                                        }
                                    }
                                    #endregion
                                }
                                #region Send Sync to other pc
                                if (truSavedInRet != null && truSavedInRet.Any())
                                {
                                    // Picks the department's other connections, leaving out those
                                    // with the sender's HashId, accounting connections and clients
                                    // at version 8 or below.
                                    var lst = ConnectionManager.GetConnectionsData(e.Connection.DepId)
                                        ?.Where(p => p?.HashId != e.Connection.HashId
                                        && p?.Source != ENSource.Accounting && p?.ClientVersion > 8)?.ToList();
                                    // Disposed connections and the connection that sent the
                                    // request are also skipped.
                                    if (lst != null)
                                        foreach (var Connection in lst)
                                            if (Connection != null && !Connection.IsDisposed
                                                && e.ConnectionUniqueId != Connection.Guid)
                                                Task.Run(async () =>
                                                {
                                                    // Access rules are applied per target connection
                                                    // before the read response is built; each send is
                                                    // fire-and-forget.
                                                    var accessed = await ApplyAccessAsync(truSavedInRet, Connection);
                                                    return Connection
                                                        .SendPacketAsync(WebPrdVahed.GenerateReadResponse(accessed, false),
                                                                Priority.Normal);
                                                });
                                }
                                #endregion
                            }
                            #endregion 
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion
        #region Sync2Client
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Mobile download connections return an empty result before any query or sync-done
            // message.
            if(connection.Source == ENSource.MobileDownload)
            {
                //mobiledownload dont need data
                return ret;
            }
            using JaegerMonitor monitor = new JaegerMonitor(5000 * 60 * 10);
            // l records the last step reached, so an exception log shows how far the sync got.
            int l = 1;
#pragma warning disable SecurityIntelliSenseCS // MS Security rules violation
            try
            {
                if (connection == null || connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                var lst = connection.GetSyncInfoAsync();
                SyncInformation syncInfo = await lst;
                l = 3;
                // The time is taken before the read and later saved as the sync point, so changes
                // made during the read fall after it.
                var t = System.DateTime.Now;
                l = 4;
                // With no recorded sync time, the cutoff is twenty years back, which in practice
                // selects everything.
                IEnumerable<WebPrdVahed> vahed = Initializer.Dal.ProductVahed.GetAll(connection.DepId, syncInfo?.ProductVahed ?? DateTime.Now.AddYears(-20), connection.cancellationToken);
                l = 5;
                connection.cancellationToken.ThrowIfCancellationRequested();
                l = 6;
                if (vahed == null || !vahed.Any())
                {
                    // Even with nothing to send, the sync time is saved so the next sync starts
                    // from t.
                    return await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.ProductVahed, t, connection);
                }
                else
                {
                    l = 8;
                    vahed = await ApplyAccessAsync(vahed, connection);
                    l = 9;
                    if (vahed == null || !vahed.Any())
                    {
                        return await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.ProductVahed, t, connection);
                    }
                    else
                    {
                        l = 11;
                        // The waiter is created before the packet is sent, so a quick sync-done
                        // reply cannot arrive before anyone listens for it.
                        SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.ProductVahed, 30000 * 10, connection.cancellationToken);
                        l = 12;
                        // The send is not awaited; the wait on the next step paces the exchange
                        // instead.
                        connection.SendPacketAsync(WebPrdVahed.GenerateReadResponse(vahed, true), Priority.Low);
                        l = 13;
                        bool f = await waiter.WaitForSyncDonePacket();
                        // If no sync-done packet arrives, the result is Unknown and the sync time
                        // is not saved, so the next sync resends from the old point.
                        if (!f) { ret.AddReturnedValue(ReturnedState.Unknown, "waiter.WaitForSyncDonePacket"); return ret; }
                        l = 14;
                        var ret2 = await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.ProductVahed, t, connection);
                        ret.AddReturnedValue(ret2);
                        _ = ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                    }
                }
            }
            catch (OperationCanceledException)
            {
#pragma warning restore SecurityIntelliSenseCS // MS Security rules violation
            }
            catch (Exception ex)
            {
                // The step marker l is included in the log text.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{l}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                try
                {
                    // The finally block sends sync-done after every return or exception inside the
                    // try, and errors from starting that send are swallowed.
                    _ = ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }
                catch { }
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection,
            string connectionUniqueId, short maxParallelTasks = 5)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // Only accounting connections receive undelivered records; other sources get an
                // informational result.
                if (connection.Source != ENSource.Accounting)
                    return ret.AddInformation($"source({connection.Source}) is != accounting");

                // Fetches the Guids of product units whose delivery status is still not sent for
                // this department.
                var lst = await DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.ProductVahed, connection.cancellationToken);

                connection.cancellationToken.ThrowIfCancellationRequested();

                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                foreach (Guid guid in lst)
                {
                    ret.AddInformation($"Sending prdVahed({guid}) to accounting");
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    // Records that can no longer be loaded are skipped.
                    WebPrdVahed webprdVahed = ProductVahed.Get(connection.DepId, guid);
                    if (webprdVahed == null) continue;
                    tasks.Add(SendVahedAsync(webprdVahed, connection));
                    // A sliding window caps sends in flight. With maxParallelTasks 5, the fifth
                    // added task triggers a wait for whichever finishes first, and it is removed,
                    // leaving 4 until the next add.
                    if (tasks.Count >= maxParallelTasks)
                    {
                        Task<ReturnedSaveFuncInfo> t = await Task.WhenAny(tasks);
                        tasks.Remove(t);
                        ret.AddReturnedValue(await t);
                    }
                }
                // Waits for the remaining sends and folds in their results.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
            }
            catch (OperationCanceledException ex)
            {
                // The cancellation is recorded in ret, but the rethrow means the caller receives
                // the exception, not ret.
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

        public async Task<ReturnedSaveFuncInfo> SendVahedAsync(WebPrdVahed vahed, ClsConnectionData connection)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // The waiter is registered for the record's Guid before the request goes out, with
                // 300000 as its wait limit.
                PrdVahedWaiter waiter = new PrdVahedWaiter(connection.Context, vahed.Guid, connection.cancellationToken, 300000);
                connection.SendPacketAsync(WebPrdVahed.GenerateSaveRequest(new List<WebPrdVahed>() { vahed }),
                    Priority.Normal
                    );
                // The result reflects the client's save response for this single record.
                ret.AddReturnedValue(await waiter.WaitForSaveResponse("ClsProductVahed.SendVahedAsync"));
            }
            catch (Exception ex)
            {
                // Any exception, cancellation included, is logged and returned in the result
                // instead of being thrown.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion
    }
}
