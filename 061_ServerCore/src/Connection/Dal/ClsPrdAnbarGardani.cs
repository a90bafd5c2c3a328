/*
 * Moves stock-count records (WebPrdAnbarGardani) between client connections and a department's
 * accounting connection. A save request is stored through the data layer. The client gets a
 * response once the packet manager accepts the part, and the rows that saved are forwarded to the
 * department's accounting connection. Sync2Client sends a reset listing the current record guids
 * when the sync info asks for one, then waits for the client's sync-done packet before marking the
 * sync as done. SendUnsent loads the records not yet delivered for a department, sends them as one
 * batch and waits for delivery. A single shared instance is exposed through a lazily created
 * nested holder.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    public class ClsPrdAnbarGardani : IEntity<WebPrdAnbarGardani>
    {
        #region A)Fields
        /// <summary>
        /// Static, so one map of department id to last modification time is shared by every caller;
        /// UpdateDictionary is what writes it.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> _dicIsModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();
        private static ConcurrentDictionary<short, bool> _dicIsNewPrdAnbarGardaniExistsFromClient = new ConcurrentDictionary<short, bool>();
        #endregion
        #region B)Methods
        public static void UpdateDictionary(short depId)
        {
            DateTime s;
            // TryAdd does not overwrite an existing key, so the old entry is removed first;
            // afterwards depId maps to the current time.
            _dicIsModifiedDepartmentData.TryRemove(depId, out s);
            _dicIsModifiedDepartmentData.TryAdd(depId, DateTime.Now);
        }
        /// <summary>
        /// Obtains the access of this specific entities for current connection
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public Task<List<WebPrdAnbarGardani>> ApplyAccessAsync(IEnumerable<WebPrdAnbarGardani> lst, IClsConnectionData connection)
        {
            // Connections outside the accounting family get null rather than an empty list;
            // Sync2Client treats null like empty and sends a reset with no guids.
            if (!connection.IsAccountingFamily)
                return Task.FromResult((List<WebPrdAnbarGardani>)null);

            // A null input list yields a null result through the null-conditional call.
            return Task.FromResult(lst?.ToList());
        }
        #endregion
        #region C)Event Handlers
        internal async Task PrdAnbarGardaniInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebPrdAnbarGardani> e)
        {
            using (var logInstance = new JaegerMonitor())
            {
                try
                {
                    // The packet is counted as processed before any work is done, so it is counted
                    // even when the save later fails or is cancelled.
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Req_Save_PrdAnbarGardani, 1, true);

                    // An empty ConnectionData list skips the whole save, response and forwarding
                    // path.
                    if (!(e?.ConnectionData.Count <= 0))
                    {
                        // Starts as an empty list so that the failure path below can append a
                        // single failed response to it.
                        IEnumerable<SaveResponse> s = new List<SaveResponse>();
                        var result = true;
                        try
                        {
                            // The save uses the cancellation token of the live connection looked
                            // up by unique id, so a disconnect cancels the save.
                            s = await Server.Core.Assistance.Initializer.Dal.PrdAnbarGardani.SaveAsync(
                                e.Connection.DepId,
                                e.Connection.HashId,
                                e.ConnectionData,
                                e.Connection.Source,
                                ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);

                            // Each response carries the request's partition id back to the client.
                            foreach (var item in s)
                                item.PartitionId = e.PartitionId;
                        }
                        catch (OperationCanceledException)
                        { return; }//در مواقع قطع باید عملیات در تمام مراحل متوقف گردد به همین دلیل خطای گرفته شده نیاز به لاگ ندارد
                        catch (Exception ex)
                        {
                            ex.StartLog("");
                            // The appended response has SaveResultStatus false, so the forwarding
                            // filter below drops it.
                            s = s.Append(new SaveResponse { SaveResultStatus = false });
                            result = false;
                        }

                        // The save response is sent only when PacketManager returns true for this
                        // part, its total and its reference id, given this part's result.
                        if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, result))
                        {
                            var c = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                            // A null connection makes the comparison false, so nothing is sent
                            // when the connection has already gone.
                            if (c?.IsDisposed == false)
                                await c.SendPacketAsync(WebPrdAnbarGardani.GenerateSaveResponse(s));
                        }

                        // A set of the guids that saved successfully, so the filter below can test
                        // membership cheaply.
                        var trueSaved = new HashSet<Guid>(s?.Where(p => p.SaveResultStatus).Select(p => p.Guid));

                        if (trueSaved?.Any() == true)
                        {
                            // Lazy query over ConnectionData; it is re-evaluated by Count, by Any
                            // and again inside GenerateSaveRequest.
                            var ss = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid));
                            if (ss != null && ss.Count() > 0)
                            {
                                // Rows that came from the accounting API are not sent back to
                                // accounting.
                                if (e?.Connection.Source != ENSource.Accounting_API && ss != null && ss.Any())
                                {
                                    var connAccoun = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);

                                    // Forwarding needs an accounting connection for the department
                                    // that reports ClientVersion 10 or higher; the send is not
                                    // awaited and uses a fresh reference id.
                                    if (connAccoun != null)
                                        if (connAccoun?.ClientVersion >= 10)
                                            _ = connAccoun?.SendPacketAsync(WebPrdAnbarGardani.GenerateSaveRequest(ss, packetRefrenceId: Guid.NewGuid()));//درخواست ارسال به حسابداری
                                }
                            }


                        }

                        // For the accounting API source the handler ends by throwing, and the
                        // outer catch logs that exception after the response and forwarding steps
                        // are done.
                        if (e.Connection.Source == ENSource.Accounting_API)
                            throw new InvalidOperationException();
                    }
                }
                catch (OperationCanceledException)
                { }//در مواقع قطع باید عملیات در تمام مراحل متوقف گردد به همین دلیل خطای گرفته شده نیاز به لاگ ندارد
                catch (Exception ex)
                { ex.StartLog(""); }
            }
        }
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, short maxParalel = 10)
        {
            using (var logInstance = new JaegerMonitor())
            {
                //درخواست همگام سازی
                var retVal = new ReturnedSaveFuncInfo();
                // A progress marker updated before each step; on failure it is written into the
                // log, so an error while waiting for sync-done logs "Line:25".
                var Line = 1000;
                try
                {
                    // True for a null or disposed connection; the finally block still runs and
                    // sends a sync-done response.
                    if (connection?.IsDisposed != false)
                    {
                        return retVal.AddError($"connection is disposed");
                    }

                    Line = 1001;
                    // Test app connections get an empty result with no reset, though the finally
                    // block still fires.
                    if (connection.Source == ENSource.TestApp)
                    {
                        return retVal;
                    }

                    Line = 1002;
                    var syncInf = await connection.GetSyncInfoAsync();
                    // A reset is only sent when the sync info flag is true; otherwise the method
                    // only reaches the finally block.
                    if (syncInf.PrdAnbarGardaniReset == true)
                    {
                        Line = 5;
                        var data = await Server.Core.Assistance.Initializer.Dal.PrdAnbarGardani.GetAll(connection.DepId, DateTime.Now, connection.cancellationToken);

                        var data2 = await ApplyAccessAsync(data, connection);

                        var resetCommand = new List<SyncResetItem>();
                        Line = 10;
                        // The reset command lists only guids; a null or empty access result
                        // produces an empty reset list.
                        if (data2 != null && data2.Any())
                            foreach (var item in data2)
                                resetCommand.Add(new SyncResetItem { Guid = item.Guid });

                        Line = 20;
                        // The waiter is created before the reset is sent and waits up to 300000 ms
                        // (five minutes) or until the connection is cancelled.
                        using (var lockObj = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, 0, EntityPart.PrdAnbarGardani, 300000, connection.cancellationToken))
                        {
                            // Not awaited; completion is observed through the waiter instead.
                            connection.SendPacketAsync(PacketParser.Entities.Sync.GenerateSyncReset(EntityPart.PrdAnbarGardani, resetCommand));//Send Reset Command
                            Line = 25;
                            // The sync is marked done for this department and hash only when the
                            // wait returns true.
                            if (await lockObj.WaitForSyncDonePacket())
                            { //کاربر مربوطه از عملیات همگام سازی اطلاع دارد
                                await Server.Core.Assistance.Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.PrdAnbarGardani, connection.cancellationToken);
                            }
                        }
                    }
                }
                catch (OperationCanceledException oex)
                {
                    // Cancellation is recorded in the result but not logged.
                    retVal.AddReturnedValue(oex);
                }
                catch (Exception ex)
                {
                    ex.StartLog($"Line:{Line}");
                    retVal.AddReturnedValue(ex);
                }
                finally
                {
                    // Runs on every path, including a null connection, in which case the default
                    // token is passed.
                    ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default(CancellationToken), connection, null);
                }
                return retVal;
            }
        }
        /// <summary>
        /// The returned info collects progress messages, a cancellation or timeout result, and the
        /// outcome of the batch send.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendUnsent(ClsConnectionData connection)
        {
            using (var logInstance = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
                try
                {
                    CancellationTokenSource tokenSource2 = null;
                    // The linked token cancels when the connection cancels or after 180000 ms
                    // (three minutes); CancelAfter below sets the same limit again.
                    tokenSource2 = CancellationTokenSource.CreateLinkedTokenSource(
                        connection.cancellationToken, new CancellationTokenSource(180000).Token);

                    tokenSource2.CancelAfter(180000);
                    // The query uses the connection token alone, not the timeout token.
                    var notSent = await Server.Core.Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.PrdAnbarGardani, connection.cancellationToken);
                    if (connection.cancellationToken.IsCancellationRequested)
                    {
                        var qw1 = retVal.AddErrorTokenIsCancelled();
                        return qw1;
                    }
                    // A null or empty result returns an informational message and sends nothing.
                    if (!(notSent?.Any() == true))
                    {
                        var qw1 = retVal.AddInformation($"انبارگردانی برای ارسال به حسابداری موجود نیست");
                        return qw1;
                    }
                    var dataForSend = new List<WebPrdAnbarGardani>();
                    // Records are loaded one by one. Both tokens are checked before each load, and
                    // the timeout token is checked again after each added record.
                    foreach (var item in notSent)
                    {
                        retVal.AddInformation($"در حال ارسال انبارگردانی({item}) به حسابداری.");

                        if (connection.cancellationToken.IsCancellationRequested)
                        {
                            var qw1 = retVal.AddErrorTokenIsCancelled();
                            return qw1;
                        }

                        // On timeout the method returns what it has collected without sending the
                        // records gathered so far.
                        if (tokenSource2.IsCancellationRequested)
                        {
                            $"!!! TimeOut Token is Cancell in PrdAnbarGardani !!!".StartLog();
                            return retVal;
                        }

                        var fkrd = await Server.Core.Assistance.Initializer.Dal.PrdAnbarGardani.LoadDataAsync(connection.DepId, item);
                        // Records that load as null are skipped and left out of the batch.
                        if (fkrd != null)
                        {
                            dataForSend.Add(fkrd);

                            if (tokenSource2.IsCancellationRequested)
                            {
                                $"!!! TimeOut Token is Cancell in PrdAnbarGardani !!!".StartLog();
                                return retVal;
                            }
                        }
                    }

                    // All loaded records go out in a single batch, even when the list is empty.
                    var resultSend = await SendAsync(dataForSend, connection);

                    retVal.AddReturnedValue(resultSend);
                }
                catch (OperationCanceledException ex)
                { retVal.AddReturnedValue(ex); }
                catch (Exception ex)
                {
                    // When the connection is null or cancelled, the exception is only written as a
                    // warning; otherwise it goes through the full error log.
                    if (connection?.cancellationToken.IsCancellationRequested != false)
                        Serilog.Log.Warning(ex, "");
                    else
                        ex.StartLog("");
                    retVal.AddReturnedValue(ex);
                }

                return retVal;
            }
        }
        private async Task<ReturnedSaveFuncInfo> SendAsync(List<WebPrdAnbarGardani> list, ClsConnectionData connection)
        {
            using (var logInstance = new JaegerMonitor())
            {
                var retVal = new ReturnedSaveFuncInfo();
                try
                {
                    var c = connection.Context;
                    var packetRefrencedId = Guid.NewGuid();
                    // The waiter tracks delivery of the listed guids under a new reference id,
                    // with a limit of 300000 ms.
                    using (var waiter = new DeliveryBatchWaiter(c, packetRefrencedId, list?.Select(q => q.Guid)?.ToList(), EntityPart.PrdAnbarGardani, connection.cancellationToken, 300000))
                    {
                        // The request carries the waiter's reference id so delivery reports can be
                        // matched to this batch; it is sent at highest priority and not awaited.
                        connection.SendPacketAsync(WebPrdAnbarGardani.GenerateSaveRequest(list, packetRefrenceId: waiter.PacketRefrencedId), Priority.Highest);
                        retVal.AddReturnedValue(await waiter.WaitForDelivery());
                        // The sync time is saved after the wait, whatever the delivery result was.
                        retVal.AddReturnedValue(await Server.Core.Assistance.Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.PrdAnbarGardani, DateTime.Now, connection));
                    }
                }
                catch (Exception ex)
                {
                    ex.StartLog("");
                    retVal.AddReturnedValue(ex);
                }
                return retVal;
            }
        }

        #endregion
        #region D)Properties
        /// <summary>
        /// Shared singleton, created the first time the nested holder class is accessed.
        /// </summary>
        public static ClsPrdAnbarGardani PrdAnbarGardaniInstance => NestedPrdAnbarGardani.PrdAnbarGardaniInstance;
        #endregion
        #region E)Nested Classes
        class NestedPrdAnbarGardani
        {
            /// <summary>
            /// The explicit static constructor makes the holder initialise lazily, on first access
            /// to it.
            /// </summary>
            static NestedPrdAnbarGardani() { }

            internal static readonly ClsPrdAnbarGardani PrdAnbarGardaniInstance = new ClsPrdAnbarGardani();
        }
        #endregion
    }
}
