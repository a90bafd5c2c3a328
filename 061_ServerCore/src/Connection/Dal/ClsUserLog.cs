/*
 * Handles cashier log entries between the server and its clients: it filters what a connection may
 * see, saves logs that clients send, and pushes logs not yet delivered out to a connection. An
 * incoming save request is stored through the data layer and answered to the sender. A
 * successfully saved log may then be forwarded to the department's accounting connection through
 * SendLogAsync. SendUnSent walks the undelivered-status records for cashier logs and drives
 * SendLogAsync with bounded parallelism. SendLogAsync sends a save request, waits for the client's
 * answer and then stores the log as SavedAndSent.
 */
using Newtonsoft.Json;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer.Waiters.Accounting;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    public class ClsUserLog : IEntity<WebCashierLog>
    {
        /// <summary>
        /// Returns null for connections outside the accounting family, and also on any exception,
        /// which is logged. Otherwise it returns a list, or null when the input is null.
        /// </summary>
        public async Task<List<WebCashierLog>> ApplyAccessAsync(IEnumerable<WebCashierLog> lst, IClsConnectionData connection)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (!connection.IsAccountingFamily)
                    {
                        return null;
                    }

                    #region Accounting 
                    // Non-SwitchPlus accounting sources only see logs with status Saved or
                    // SavedAndSent; SwitchPlus sees every entry unfiltered.
                    if (connection.Source != ENSource.SwitchPlus)
                    {
                        lst = lst?.Where(p =>
                                  p.ServerStatus == ServerStatusForClient.Saved ||
                                   p.ServerStatus == ServerStatusForClient.SavedAndSent);
                    }

                    #endregion

                    return lst?.ToList();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    return null;
                }
            }
        }

        public static ClsUserLog UserLogInstance => NestedVisit.UserLogInstance;

        /// <summary>
        /// Sends each cashier log that has an undelivered status record for the connection's
        /// department. At most maxParallelTasks sends are in flight at once, and all their results
        /// are merged into one ReturnedSaveFuncInfo.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendUnSent(ClsConnectionData connection, string connectionUniqueId, short maxParallelTasks = 5)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                // line holds the last step reached and is written into the error log when an
                // unexpected exception occurs.
                var line = 0;
                try
                {
                    line = 1;
                    // Three minutes in milliseconds. The linked token fires on this timeout or
                    // when the connection is cancelled, and it is only checked between logs.
                    const int timeOut = 3 * 60 * 1000;
                    var tokenTimeOut = CancellationTokenSource.CreateLinkedTokenSource(connection.cancellationToken,
                        new CancellationTokenSource(timeOut).Token);
                    tokenTimeOut.CancelAfter(timeOut);

                    line = 5;
                    // The pending list is read with the connection token alone, not with the
                    // timeout token.
                    var tst = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.CashierLog, connection.cancellationToken);

                    if (connection.cancellationToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }


                    // Having no pending logs gives an empty result with no error.
                    if (tst == null || !tst.Any())
                    {
                        return ret;
                    }
                    var taskList = new List<Task<ReturnedSaveFuncInfo>>();
                    line = 10;
                    foreach (var p in tst)
                    {

                        if (connection.cancellationToken.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        // On timeout the results gathered so far are returned without an error,
                        // and sends already started are not awaited here.
                        if (tokenTimeOut.IsCancellationRequested)
                        {
                            return ret;
                        }

                        var log = await Initializer.Dal.UserLog.GetAsync(p, connection.DepId);

                        // Records whose log can't be loaded are skipped.
                        if (log == null)
                        {
                            continue;
                        }
                        line = 20;

                        taskList.Add(SendLogAsync(log, connection));

                        // When the in-flight count reaches the limit, the first task to finish is
                        // removed and its result merged. With the default of 5 and 7 logs, adding
                        // the 5th, 6th and 7th log each triggers one wait, which leaves 4 tasks
                        // for WhenAll below.
                        if (taskList.Count >= maxParallelTasks)
                        {
                            line = 30;

                            var fac = await Task.WhenAny(taskList);
                            taskList.Remove(fac);

                            ret.AddReturnedValue(await fac);
                        }
                        line = 35;


                    }

                    ret.AddReturnedValue(await Task.WhenAll(taskList));
                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation is recorded in ret and then rethrown, so the caller gets the
                    // exception rather than ret.
                    ret.AddReturnedValue(ex);
                    throw;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                }

                return ret;
            }
        }

        /// <summary>
        /// Handles a save request carrying cashier logs. It stores them, answers the sender with
        /// save responses when PacketManager allows it, and may forward a successfully saved log to
        /// the department's accounting connection.
        /// </summary>
        public async Task UserLogInstance_OnSaveRequest(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebCashierLog> e)
        {
            using (new JaegerMonitor())
            {
                var line = 0;
                try
                {
                    PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.CashierLog, 1, true);


                    line = 1;
                    // An empty batch ends here, with no save and no reply.
                    if (e?.ConnectionData.Count <= 0)
                    {
                        return;
                    }

                    line = 2;
                    IEnumerable<SaveResponse> ret = new List<SaveResponse>();

                    line = 3;
                    var result = true;
                    try
                    {
                        line = 4;

                        // Saves with the cancellation token of the connection looked up by
                        // ConnectionUniqueId.
                        ret = await Initializer.Dal.UserLog.SaveAsync(e.Connection.DepId,
                            e.Connection.HashId,
                            e.Connection.Source,
                            e.ConnectionData,
                            ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)
                                .cancellationToken);
                        line = 5;
                        // Each response carries the request's PartitionId back to the sender.
                        foreach (var res in ret)
                        {
                            line = 6;
                            res.PartitionId = e.PartitionId;
                            line = 7;
                        }
                        line = 8;
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation during the save ends the handler without sending a reply.
                        return;
                    }
                    catch (Exception ex)
                    {
                        // A failed save adds one failure response, so the sender still gets a
                        // negative answer, and result=false is passed to PacketManager.
                        ret = ret.Append(new SaveResponse { SaveResultStatus = false });
                        result = false;

                        WebErrorLog.Instance.StartLog(ex, $"#Line_{line}");
                    }

                    line = 10;
                    // The reply is sent only when PacketManager returns true for this part number,
                    // part total, reference id and outcome, and only if the sender's connection
                    // still exists.
                    if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, result))
                    {
                        line = 11;
                        var con = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                        line = 12;

                        if (con != null)
                        {
                            line = 13;
                            await con.SendPacketAsync(WebCashierLog.GenerateSaveResponse(ret), Priority.High);
                            line = 14;
                        }
                    }

                    line = 15;
                    // Holds the Guids of logs that were saved successfully; the failure entry
                    // added in the catch has SaveResultStatus false and is left out.
                    var trueSaved = new HashSet<Guid>(ret?.Where(p => p.SaveResultStatus).Select(p => p.Guid));

                    line = 16;
                    if (!(trueSaved?.Any() ?? false))
                    {
                        return;
                    }

                    line = 17;
                    var lst = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid)).ToList();

                    line = 18;
                    if (lst == null || !lst.Any())
                    {
                        return;
                    }

                    line = 19;
                    // ارسال لاگ آپدیت شده به جای قبلی به حسابداری
                    if (e.Connection.Source != ENSource.SwitchPlus && lst.Any())
                    {
                        line = 20;
                        // Forwarding needs an accounting connection for the same department with
                        // ClientVersion above 8; otherwise nothing is forwarded.
                        var val = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                        line = 21;
                        if (val != null && val?.ClientVersion > 8)
                        {
                            line = 22;
                            // Single() needs exactly one log in the request; with more than one it
                            // throws, and the outer catch logs the error. The send is started
                            // without being awaited, so its result is not checked here.
                            SendLogAsync(e.ConnectionData.Single(), val);
                        }
                    }

                }
                catch (OperationCanceledException)
                {
                    return;
                }
                catch (Exception ex)
                {
                    // The log entry includes the department, the source and the last line marker,
                    // each with a fallback when e or its connection is null.
                    WebErrorLog.Instance.StartLog(ex, $"#DepId_{e?.Connection?.DepId ?? -1}\r\n" + $"#Source_{e?.Connection?.Source ?? default(ENSource)}\r\n" + $"#Line_{line}");
                    return;
                }
            }
        }

        /// <summary>
        /// Sends one log to a connection and waits for the save response. Any error is recorded in
        /// the returned info instead of being thrown.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendLogAsync(WebCashierLog log, ClsConnectionData connection)
        {
            var SemaphoreLock = new BaseLocks(60);
             
            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                // This token fires after 30 seconds or when the connection is cancelled, and it
                // limits only the wait on the semaphore fetched by the log's Guid.
                var token = CancellationTokenSource.CreateLinkedTokenSource(connection.cancellationToken, new CancellationTokenSource(30000).Token).Token;
                var semaphore = await SemaphoreLock.GetSemaphoreAsync(log.Guid.ToString());
                 
                try
                {

                    await semaphore.WaitAsync(token);

                    // Only SwitchPlus connections get past this point. Any other source raises
                    // NotSupportedException, which the general catch logs and adds to ret.
                    if (connection.Source != ENSource.SwitchPlus)
                    {
                        #region PosOut
                        throw new NotSupportedException();

                        #endregion
                    }


                    // A log that is already SavedAndSent returns an empty, error-free result
                    // without sending.
                    if (log.ServerStatus == ServerStatusForClient.SavedAndSent)
                    {
                        return ret;
                    }

                    #region Sync

                    // The waiter for this Guid is created before the request is sent, and then the
                    // response it reports is awaited.
                    using (var waiter = new CashierLogWaiter(connection.Context, log.Guid, connection.cancellationToken, 300000))
                    {
                        connection.SendPacketAsync(PacketParser.Entities.WebCashierLog.GenerateSaveRequest(new List<WebCashierLog>() { log }));

                        var waitingRes = await waiter.WaitForSaveResponse("به نظرم این کد جواب نمبگبره\r\n"+ $"#DepId_{connection.DepId}\r\n" + $"DepName:{connection.DepName}\r\n" + $"source:{connection.Source}\r\n" +  $"11112222333_waiting for CashierLog with Guid:{log.Guid}");
                        ret.AddReturnedValue(waitingRes);

                        // If the wait reports an error, the log keeps its status and is not saved
                        // again.
                        if (ret.HasError)
                        {
                            return ret;
                        }


                        // After the status is marked SavedAndSent and saved, a later call with the
                        // stored log takes the early return above.
                        log.ServerStatus = ServerStatusForClient.SavedAndSent;
                        await Initializer.Dal.UserLog.SaveAsync(connection.DepId, connection.HashId, connection.Source, new List<WebCashierLog> { log }, connection.cancellationToken);
                    }

                    #endregion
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
                finally
                {
                    semaphore.Release();
                }
                return ret;
            }
        }

        /// <summary>
        /// Holds the shared instance returned by UserLogInstance; the static constructor runs once,
        /// on first access.
        /// </summary>
        private static class NestedVisit
        {
            internal static readonly ClsUserLog UserLogInstance;

            static NestedVisit()
            {
                UserLogInstance = new ClsUserLog();
            }
        }
    }
}
