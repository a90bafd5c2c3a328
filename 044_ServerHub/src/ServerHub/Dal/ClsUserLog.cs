/*
 * Moves cashier log records between connections and the accounting section of a department.
 * Incoming save requests are stored, answered to the sender and, on success, forwarded to the
 * department's accounting connection. SendUnSent pushes logs still marked not sent to a connection
 * a few at a time, each through SendLogAsync, which waits for a save response. Callers use one
 * lazily built shared instance, and a static per-department timestamp map is shared by all of them
 * through UpdateDictionary. Most failures are written to the web error log rather than thrown.
 */
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using ServerHub.Connection;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Server.Core.Connection;
using Server.Core;

namespace ServerHub.Dal
{
    public class ClsUserLog : IEntity<WebCashierLog>
    {
        #region Fields
        /// <summary>
        /// Last-modified local time per department id, written only through UpdateDictionary; being
        /// static, it is shared by every instance.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();
        #endregion Fields

        #region Properties
        public static ClsUserLog UserLogInstance => NestedVisit.UserLogInstance;
        #endregion Properties

        #region Methods
        /// <summary>
        /// Stamps the department with DateTime.Now; removing the key first lets TryAdd succeed when
        /// the department already has an entry, so the newer time replaces the old one.
        /// </summary>
        public static void UpdateDictionary(short DepId)
        {
            dic_isModifiedDepartmentData.TryRemove(DepId, out var val);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }
        /// <summary>
        /// Holder for the shared instance: its static constructor runs on first access to
        /// ClsUserLog.UserLogInstance, so the object is built then and only once per application
        /// domain.
        /// </summary>
        private class NestedVisit
        {
            // Instantiated only when needed
            internal static readonly ClsUserLog UserLogInstance;
            static NestedVisit()
            {
                UserLogInstance = new ClsUserLog();
            }
        }

        /// <summary>
        /// Accounting-family connections get the list back as is; any other connection, or an
        /// exception, yields null.
        /// </summary>
        public async Task<IEnumerable<WebCashierLog>> ApplyAccessAsync(IEnumerable<WebCashierLog> lst, IClsConnectionData connection)
        {
            using JaegerMonitor monitor = new("ApplyAccessAsync");
            try
            {
                if (!connection.IsAccountingFamily)
                    return null;
                return lst;

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Pushes logs not yet delivered for this department over the connection, keeping up to
        /// maxParallelTasks sends in flight, and gathers every send result into one
        /// ReturnedSaveFuncInfo.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendUnSent(ClsConnectionData connection, string connectionUniqueId,
            short maxParallelTasks = 5)
        {
            using JaegerMonitor monitor = new("SendUnSent");
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Step marker written into the error log as Line:n, so a logged failure shows how far
            // the method got.
            int line = 0;
            try
            {
                line = 1;
                int timeOut = 180000;
                // Three-minute (180000 ms) budget linked to the connection's token; once it fires,
                // the loop returns what it has, and sends already started are not awaited.
                CancellationTokenSource tokenTimeOut = CancellationTokenSource.CreateLinkedTokenSource(connection.cancellationToken, new CancellationTokenSource(timeOut).Token);
                tokenTimeOut.CancelAfter(timeOut);

                line = 5;
                List<Guid> lst_Guids = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.WebCashierLog,connection.cancellationToken);
                connection.cancellationToken.ThrowIfCancellationRequested();
                // A null or empty list means nothing to send, so the empty result is returned.
                if (lst_Guids?.Any() != true)
                    return ret;

                List<Task<ReturnedSaveFuncInfo>> taskList = new List<Task<ReturnedSaveFuncInfo>>();
                line = 10;
                foreach (Guid guid in lst_Guids)
                {
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    if (tokenTimeOut.IsCancellationRequested)
                        return ret;
                    var log = await Initializer.Dal.UserLog.GetAsync(guid, connection.DepId);
                    // A Guid whose log can no longer be loaded is skipped.
                    if (log == null) continue;

                    line = 20;
                    taskList.Add(SendLogAsync(log, connection));

                    // Throttle: with the default of 5 and 12 logs, each add from the fifth on
                    // awaits the first finished send and removes it, so 4 stay in flight and the
                    // final WhenAll collects them.
                    if (taskList.Count >= maxParallelTasks)
                    {
                        line = 30;
                        Task<ReturnedSaveFuncInfo> t = await Task.WhenAny(taskList);
                        taskList.Remove(t);
                        ret.AddReturnedValue(await t);
                    }
                    line = 35;
                }

                ret.AddReturnedValue(await Task.WhenAll(taskList));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
                // Cancellation is recorded and rethrown to the caller; other exceptions are logged
                // with the step marker and returned inside ret.
                throw;
            }
            catch (ThreadAbortException ex)
            {
                throw;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("Line:{0}", line));
            }
            return ret;
        }

        /// <summary>
        /// Handles a batch of cashier logs that a connection asked to save: stores them, answers
        /// the sender and forwards the saved ones to accounting.
        /// </summary>
        public async Task UserLogInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebCashierLog> e)
        {
            using JaegerMonitor monitor = new("UserLogInstance_OnSaveRequest");
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.CashierSaveRequest, 1, true);
                // An empty batch stops here.
                if (e?.ConnectionData.Count <= 0)
                    return;

                IEnumerable<SaveResponse> trueSaved = new List<SaveResponse>();
                Exception ex = null;
                bool isSaved = true;
                try
                {
                    trueSaved = await Initializer.Dal.UserLog.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.Connection.Source, e.ConnectionData,
                          connection_outdated: ConnectionManager.GetConnection(e.ConnectionUniqueId).cancellationToken);

                    foreach (var item in trueSaved)
                    {
                        item.PartitionId = e.PartitionId;
                    }

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception cn)
                {
                    ex = cn;
                    // On failure the reply carries one entry with SaveResultStatus false, so the
                    // sender still gets a negative answer.
                    trueSaved = trueSaved.Append(new SaveResponse { SaveResultStatus = false });
                    isSaved = false;
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                // PacketManager, given this part's position, the total parts, the reference id and
                // the save outcome, decides whether a response goes back now; the sender's
                // connection is looked up again and skipped if it is gone.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, isSaved))
                {
                    var cn3 = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                    if (cn3 != null)
                        await cn3.SendPacketAsync(WebCashierLog.GenerateSaveResponse(trueSaved), Priority.High);
                }
                // Only logs whose Guid came back with a successful status are forwarded.
                HashSet<Guid> trueSavedGuids = new HashSet<Guid>(trueSaved?.Where(p => p.SaveResultStatus)?.Select(p => p.Guid));
                if (trueSavedGuids?.Any() != true)
                    return;
                List<WebCashierLog> truSavedInRet = e.ConnectionData.Where(p => trueSavedGuids.Contains(p.Guid)).ToList();
                if (truSavedInRet?.Any() != true)
                    return;
                if (e?.Connection.Source != ENSource.Accounting_Section)
                    if (truSavedInRet.Any())
                    {
                        var accconnection = ConnectionManager.GetAccountingConnection(e.Connection.DepId);

                        // Forwarded only to accounting clients with ClientVersion above 8; the
                        // send runs on Task.Run and is not awaited, so its failures do not reach
                        // this handler.
                        if (accconnection?.ClientVersion > 8)
                            Task.Run(() => accconnection?.SendPacketAsync(WebCashierLog.GenerateSaveRequest(truSavedInRet), Priority.AccountingControl));
                    }
                // Save requests from the accounting section itself end in this exception, which
                // the outer catch writes to the error log.
                if (e.Connection.Source == ENSource.Accounting_Section)
                {
                    throw new NotSupportedException("نباید SaveRequest از حسابداری به ");
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// Sends one log as a save request and returns the waiter's save response; the send is not
        /// awaited, and any exception, cancellation included, is logged and returned in ret rather
        /// than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendLogAsync(WebCashierLog log, ClsConnectionData connection)
        {
            using JaegerMonitor monitor = new("SendLogAsync");
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // The waiter is keyed by the log's Guid, bounded by 300000 ms and the connection's
                // token, and created before the request goes out.
                CashierWaiter waiter = new CashierWaiter(connection.Context, log.Guid, connection.cancellationToken, 300000);
                connection.SendPacketAsync(WebCashierLog.GenerateSaveRequest(new List<WebCashierLog>() { log }), Priority.AccountingControl);
                ret.AddReturnedValue(await waiter.WaitForSaveResponse($"waiting for CashierLog with Guid:{log.Guid}"));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion Methods
    }
}
