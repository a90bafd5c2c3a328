/*
 * Handles web orders for the server hub. Packet events for reading, temp-saving and saving orders
 * are handled here, and saved orders are forwarded to the department's accounting connection. Read
 * and save handlers reply to the connection identified by the event's ConnectionUniqueId. Saved
 * orders go through SenweldaRasync, which sends a save-request packet and awaits a delivery
 * acknowledgment through a DeliveryWaiter. SendUnsent replays every order the delivery-status
 * store still lists as not sent, running a bounded number of SenweldaRasync calls at once. One
 * shared instance is exposed through OrderInstance, and UpdateDictionary sets a static
 * per-department flag.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Accounting.Hesabdari;
using PacketParser.Entities.Interfaces;
using PacketParser.LogPacket;
using PacketParser.ModuleUpgrade.v3.Dal;
using PacketParser.ModuleUpgrade.v3.Dal.Interface;
using PacketParser.Server;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using PakketParserStandard.Entities.Descriptions;
using Server.Core;
using Server.Core.Connection;
using ServerHub.Connection;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace ServerHub.Dal
{
    /// <summary>
    /// Implements IEntity&lt;WebOrder&gt;. The constructor is private, so callers share the
    /// instance from OrderInstance.
    /// </summary>
    public class ClsOrder : IEntity<WebOrder>
    {
        /// <summary>
        /// Per-department flags keyed by DepId; UpdateDictionary sets a department's entry to true.
        /// </summary>
        static ConcurrentDictionary<short, bool> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, bool>();

        /// <summary>
        /// Removing before adding leaves the entry true whether or not the key already existed,
        /// because TryAdd alone would keep an existing value. Concurrent calls for the same depId
        /// also end with the key present as true.
        /// </summary>
        public static void UpdateDictionary(short depId)
        {
            dic_isModifiedDepartmentData.TryRemove(depId, out bool isModified);
            dic_isModifiedDepartmentData.TryAdd(depId, true);
        }

        /// <summary>
        /// Holds the one ClsOrder instance in a static field of a nested class, so the runtime's
        /// type initialization creates it rather than a check in the getter.
        /// </summary>
        class NestedOrder
        {
            internal static readonly ClsOrder OrderInstance = new ClsOrder();
        }

        private ClsOrder() { }

        /// <summary>
        /// Accounting-family connections get the list unchanged and any other connection gets null
        /// rather than an empty list, so callers must handle null.
        /// </summary>
        public async Task<IEnumerable<WebOrder>> ApplyAccessAsync(IEnumerable<WebOrder> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily) return null;
            return lst;
        }        

        public static ClsOrder OrderInstance
        {
            get => NestedOrder.OrderInstance;
        }

        /// <summary>
        /// Answers a read request with the orders not yet delivered for the requesting connection's
        /// department, filtered by the event's Status, ChangeReadST and Top values.
        /// </summary>
        internal async Task FactorInstance_OnReadRequest(object sender, PacketParser.EventArgs.ReadOperationEventArgs e)
        {
            using (var a = new JaegerMonitor())
            {
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Finance, (short)FinancePacketType.ReadOperation, true);

                    var tokenSource = new CancellationTokenSource();

                    // The token comes from a local source, so the query is not tied to the
                    // connection's own cancellation token.
                    List<WebOrder> ret = await Initializer.Dal.Order.GetNotDeliveredAsync
                            (e.Connection.DepId, e.Status, e.ChangeReadST, e.Top, tokenSource.Token);

                    // The requester is looked up by unique id at send time, and if that connection
                    // is gone the null-conditional skips the reply. SendPacketAsync is not
                    // awaited, so the handler returns without waiting for transmission.
                    ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebOrder.GenerateReadResponse(ret), Priority.High);
                }
                catch (Exception p)
                {
                    // On any failure the exception is logged and the requester gets no reply.
                    WebErrorLog.ErrorLogInstance.StartLog(p);
                }
            }
        }

        /// <summary>
        /// Temp-saves each incoming order for the department and forwards the stored ones in one
        /// packet to the department's accounting connection. It returns one SaveResponse per
        /// non-null order to the requester.
        /// </summary>
        internal async Task FactorInstance_OnSaveTempRequest(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebOrder> e)
        {
            var responses = new List<PacketParser.EventArgs.SaveResponse>();
            var requests = new List<WebOrder>();
            using (var a = new JaegerMonitor())
            {
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Finance, (short)FinancePacketType.Temp, true);
                    // Nothing is processed unless the event carries data and a connection with a
                    // positive DepId. Otherwise both lists stay empty and no packet goes out.
                    if (e?.ConnectionData != null && e?.Connection != null && e.Connection.DepId > 0)
                    {
                        foreach (WebOrder item in e.ConnectionData)
                        {
                            if (item == null) continue;

                            // The connection and its user account are looked up again for every
                            // item.
                            ClsConnectionData connection = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                            IUserAcc userAcc = await connection.GetUserAccInfoAsync();

                            // Overwrites the tafsil and user account the client sent with the
                            // connection's own values; a missing account yields Guid.Empty.
                            item.TafsilGuid = connection.CustomerTafsilGuid;
                            item.UserAccGuid = userAcc?.Guid ?? Guid.Empty;

                            bool saved = false;
                            // A failed SaveTemp is logged and only marks that item's response
                            // false. The loop continues, and the failed item is not forwarded.
                            try
                            {
                                Initializer.Dal.Order.SaveTemp(e.Connection, e.Connection.CustomerTafsilGuid, item);
                                requests.Add(item);
                                saved = true;
                            }
                            catch (Exception p)
                            {
                                WebErrorLog.ErrorLogInstance.StartLog(p);
                            }

                            var response = new PacketParser.EventArgs.SaveResponse()
                            {
                                Date = DateTime.Now,
                                ReferencedId = item.ReferencedId,
                                Guid = item.Guid,
                                Message = item.DeliveryMessage,
                                SaveResultStatus = saved,
                                Shortmessage = item.DeliveryShortMessage
                            };
                            responses.Add(response);
                        }
                    }

                    // Only successfully saved items are forwarded. For example, three orders with
                    // one failure send two to accounting and three responses to the requester.
                    if (requests.Count > 0)
                    {
                        var pack = WebOrder.GenerateSaveTempRequest(requests);
                        // If the department has no accounting connection, the null-conditional
                        // means the saved temp orders are simply not forwarded.
                        ConnectionManager.GetAccountingConnection(e.Connection.DepId)?.SendPacketAsync(pack, Priority.Regular);
                    }
                    if (responses.Count > 0)
                    {
                        var pack = WebOrder.GenerateSaveTempResponse(responses);
                        ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(pack, Priority.Regular);
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation propagates to the caller instead of being logged like other
                    // errors.
                    throw;
                }
                catch (Exception p)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(p);
                }
            }
        }

        /// <summary>
        /// Full save: each order is normalized, stored, forwarded to accounting in the background
        /// and acknowledged to the requester with one SaveResponse per order.
        /// </summary>
        internal async Task FactorInstance_OnSaveRequest(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebOrder> e)
        {
            var responses = new List<PacketParser.EventArgs.SaveResponse>();
            using (var a = new JaegerMonitor())
            {
                int line = 0;
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Finance, (short)FinancePacketType.Save, true);
                    // Requires event data and a connection with HashId > 0 and DepId > 0. If any
                    // check fails, responses stay empty and nothing is sent back.
                    if (e?.ConnectionData != null && e?.Connection != null)
                    {
                        if (e?.Connection.HashId > 0)
                        {
                            if (e.Connection.DepId > 0)
                            {
                                foreach (WebOrder item in e.ConnectionData)
                                {
                                    if (item == null) continue;
                                    try
                                    {
                                        // Takes the owner from the connection only when the client
                                        // left it empty.
                                        if (item.UserAccGuid == Guid.Empty)
                                            item.UserAccGuid = e.Connection.UserAccGuid;
                                        // Both calls run before the source check and before
                                        // SaveAsync. The Delivery removal is keyed by the order's
                                        // Guid with the fixed code 10.
                                        await Initializer.Dal.Order.FixAsync(e.Connection.DepId, item);
                                        await Initializer.Dal.Delivery.RemoveAsync(e.Connection, item.Guid, (short)10);

                                        // True when Source is CustomerApp, CustomerWebProgram or
                                        // CustomerFlutterApp. Orders from these sources become a
                                        // Factor carrying the connection's tafsil, the current
                                        // time and the user account's depot on every line.
                                        if (!(e.Connection.Source != ENSource.CustomerApp && e.Connection.Source != ENSource.CustomerWebProgram) || e.Connection.Source == ENSource.CustomerFlutterApp)
                                        {
                                            item.FactorType = Document.Factor;
                                            item.TafsilGuid = e.Connection.CustomerTafsilGuid;
                                            item.Date = DateTime.Now;

                                            if (item?.ListKala?.Count > 0)
                                            {
                                                foreach (WebOrderDetail facDetail in item.ListKala)
                                                {
                                                    WebOrderDetail d = facDetail;
                                                    // The user account is loaded once per detail line
                                                    // with the same DepId and UserAccId, so every line
                                                    // gets the same DepotGuid. It is Guid.Empty if the
                                                    // account or its depot is missing.
                                                    WebUserAcc f = await Initializer.Dal.UserAcc.LoadDataAsync(e.Connection.DepId, e.Connection.UserAccId);
                                                    d.DepotGuid = f?.DepotGuid.HasValue == true ? f.DepotGuid.Value : Guid.Empty;
                                                }
                                            }
                                        }

                                        // Checked before and after the save, so a cancelled
                                        // connection stops the batch. The exception skips the
                                        // remaining items and, through the outer handler, the
                                        // reply.
                                        e.Connection.cancellationToken.ThrowIfCancellationRequested();

                                        // The last argument is true only when the connection has a
                                        // customer tafsil.
                                        ReturnedSaveFuncInfo res = await Initializer.Dal.Order.SaveAsync(e.Connection.Context, e.Connection, item, e.Connection.CustomerTafsilGuid != Guid.Empty);

                                        if (res.HasError == false)
                                        {
                                            // Forwarding starts only after a save without error,
                                            // and only when an undisposed accounting connection
                                            // exists for the department.
                                            ClsConnectionData accConnection = ConnectionManager.GetAccountingConnection(e.Connection.DepId);

                                            if (accConnection?.IsDisposed == false)
                                            {
                                                int timeOut = 180000;
                                                // The returned task is not awaited, so the response
                                                // below does not wait for accounting to acknowledge
                                                // delivery.
                                                SenweldaRasync(item, accConnection, timeOut, Priority.Regular, "FactorOnSaveRequest");
                                            }
                                        }

                                        e.Connection.cancellationToken.ThrowIfCancellationRequested();

                                        // SaveResultStatus reports item.DeliveryStatus, which
                                        // becomes false when unset, rather than res.HasError.
                                        responses.Add(
                                               new PacketParser.EventArgs.SaveResponse()
                                               {
                                                   Date = DateTime.Now,
                                                   ReferencedId = item.ReferencedId,
                                                   HostRefrenced = item.HostRefrenced,
                                                   Guid = item.Guid,
                                                   Message = item.DeliveryMessage,
                                                   SaveResultStatus = item.DeliveryStatus.GetValueOrDefault(),
                                                   Shortmessage = item.DeliveryShortMessage
                                               }
                                        );
                                    }
                                    catch (OperationCanceledException)
                                    {
                                        // Rethrown so the outer catch ends the handler without
                                        // sending partial responses.
                                        throw;
                                    }
                                    catch (Exception ex)
                                    {
                                        // An exception for one item becomes a failed response
                                        // carrying the exception message, and later items are
                                        // still processed.
                                        responses.Add(new PacketParser.EventArgs.SaveResponse
                                        {
                                            Guid = item.Guid,
                                            Date = DateTime.Now,
                                            HostRefrenced = "",
                                            Message = ex.Message,
                                            PartitionId = 0,
                                            ReferencedId = 0,
                                            RequestPart = 0,
                                            RequestRefrencedId = item.Guid,
                                            SaveResultStatus = false,
                                            Shortmessage = ex.Message
                                        });
                                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                                    }
                                }
                            }
                        }
                    }
                    // The reply goes to the connection re-fetched by unique id. It is sent only if
                    // that connection exists, is not disposed or cancelled, and at least one
                    // response was collected.
                    ClsConnectionData connection = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                    if (responses?.Any() == true && connection != null && connection.IsDisposed == false && connection.cancellationToken.IsCancellationRequested == false)
                        await connection.SendPacketAsync(WebOrder.GenerateSaveResponse(responses), Priority.Regular);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation ends the handler silently: nothing is logged and nothing is
                    // sent.
                    return;
                }
                catch (Exception p)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(p, $"Line:{ line}//e:{e?.ToString() ?? "null"}");
                }
            }

        }

        /// <summary>
        /// Re-sends every order the delivery-status store lists as not sent for the connection's
        /// department, and collects the SenweldaRasync results into one ReturnedSaveFuncInfo.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendUnsent(ClsConnectionData connection, short maxParallelTask = 5)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor jaeger = new JaegerMonitor(millisecondTimeOut: 300000))
            {
                int line = 0;
                try
                {
                    WebUser user = await connection.GetUserAsync();

                    List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                    List<Guid> orderGuid = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.Order, connection.cancellationToken);

                    connection.cancellationToken.ThrowIfCancellationRequested();
                    // With no pending orders it returns an information result without sending
                    // anything.
                    if (orderGuid?.Any() != true) return ret.AddInformation("فاکتوری در سرور برای ارسال به حسابداری وجود ندارد.");

                    int timeOut = 180000;
                    foreach (Guid guid in orderGuid)
                    {
                        // An information entry is added for each pending order before its checks,
                        // so skipped orders appear too.
                        ret.AddInformation($"در حال ارسال فاکتور ({guid}) به حسابداری");

                        // Checked on every iteration: once the connection is disposed or
                        // cancelled, or has no positive DepId, the method returns a cancellation
                        // error. Tasks already started are not awaited in that case.
                        if (connection?.IsDisposed != false || connection.cancellationToken.IsCancellationRequested != false || connection.DepId <= 0)
                            return ret.AddErrorTokenIsCancelled();

                        WebOrder order = await Initializer.Dal.Order.LoadDataAsync(connection.DepId, guid);
                        // An order that is listed as not sent but no longer loads has its
                        // delivery-status row deleted, so it is not picked up again.
                        if (order == null)
                        {
                            await Initializer.Dal.DalEntitiesDeliveryStatus.DeleteAsync(connection.DepId, EntityPart.Order, guid);
                            if (connection?.IsDisposed != false || connection.cancellationToken.IsCancellationRequested != false || connection.DepId <= 0)
                                return ret.AddErrorTokenIsCancelled();
                            continue;
                        }

                        ReturnedSaveFuncInfo validationResult = order.CheckValidation();
                        // Orders that fail their own validation are skipped. Their validation
                        // errors are not added to ret, and their status row stays.
                        if (validationResult.HasError)
                            continue;

                        // Task.Run starts the send on the thread pool. The order variable is
                        // declared inside the loop, so each lambda captures its own order.
                        tasks.Add(Task.Run(() => SenweldaRasync(order, connection, timeOut, PacketParser.Entities.Priority.Regular, "RenedNotSent")));

                        // Throttle trace with maxParallelTask = 5: the sixth task makes Count 6 >
                        // 5, so one finished task is awaited, merged and removed, leaving 5. At
                        // most six sends are outstanding at once.
                        if (tasks.Count > maxParallelTask)
                        {
                            Task<ReturnedSaveFuncInfo> t = await Task.WhenAny(tasks);
                            ret.AddReturnedValue(await t);
                            tasks.Remove(t);
                        }
                    }

                    // Waits for the remaining sends and merges all their results.
                    ret.AddReturnedValue(await Task.WhenAll(tasks));
                }
                catch (OperationCanceledException ex)
                {
                    // The cancellation is recorded in ret but then rethrown, so callers see the
                    // exception rather than ret.
                    ret.AddReturnedValue(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    // Other exceptions are logged and merged, and the partial result is returned.
                    ret.AddReturnedValue(ex);
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                }
                return ret;
            }
        }

        /// <summary>
        /// Pushes the order's tafsil, customer and product records to accounting if they were not
        /// delivered, in that order. It stops early when the connection is cancelled or the time
        /// budget runs out.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> WaitForTafsilAndProductsDelivery(WebOrder order, int timeOutMiliSecond, ClsConnectionData connection)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // The linked token cancels when the connection's token does or when
                // timeOutMiliSecond elapses. CancelAfter sets the same deadline on the linked
                // source itself.
                CancellationTokenSource tokenTimeOut = CancellationTokenSource.CreateLinkedTokenSource(connection.cancellationToken, new CancellationTokenSource(timeOutMiliSecond).Token);
                tokenTimeOut.CancelAfter(timeOutMiliSecond);



                // The main tafsil and the four B1 to B4 tafsil guids; any of them may be null.
                List<Guid?> guids = new List<Guid?>() { order.TafsilGuid, order.B1TafsilGuid, order.B2TafsilGuid, order.B3TafsilGuid, order.B4TafsilGuid };
                // Tafsil records are sent only to clients with ClientVersion 10 or higher; older
                // clients go straight to customers.
                if (connection.ClientVersion >= 10)
                    ret.AddReturnedValue(await ClsTafsil.SendTafsilIfNotDeliveredToAccAsync(connection, 10, guids, tokenTimeOut.Token));

                // On timeout or cancellation the method logs and returns what it has collected
                // instead of throwing.
                if (tokenTimeOut.IsCancellationRequested)
                {
                    WebErrorLog.Instance.StartLog("!!! TimeOut Token is Cancell in Order !!!");
                    return ret;
                }

                ret.AddReturnedValue(await ClsCustomer.SendCustomerIfNotDeliveredToAccAsync(connection, 10, guids, tokenTimeOut.Token));

                if (tokenTimeOut.IsCancellationRequested)
                {
                    WebErrorLog.Instance.StartLog("*** TimeOut Token is Cancell in Order ***");
                    return ret;
                }

                // The product step gets no token, so the deadline does not bound it. A null
                // ListKala passes null as the guid list.
                ret.AddReturnedValue(await ClsProduct.SendProductIfNotDeliveredToAccAsync(connection, 10, order.ListKala?.Select(q => q.ProductGuid).ToList()));

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // Exceptions are logged and merged into ret, so callers get a result rather than
                // an exception.
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Sends one order to the given connection as a save-request packet and awaits a delivery
        /// acknowledgment, merging the waiter's result into ret. sb collects a step-by-step trace,
        /// and line records the last step reached for the error log.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SenweldaRasync(WebOrder order, ClsConnectionData connection, int timeOutMiliSecond, PacketParser.Entities.Priority priority, string callerName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int line = 0;
            var guid = System.Guid.NewGuid();
            StringBuilder sb = new StringBuilder();

            try
            {
                // The caller name goes through Text.FixForTelegram with "_" before it is added to
                // the trace.
                sb.AppendLine("CalleName:" + (callerName == null ? null : Text.FixForTelegram(callerName, "_")));
                sb.AppendLine($"DepId:{connection?.DepId ?? -1}");
                sb.AppendLine($"IsDisposed:{connection?.IsDisposed ?? true}");
                sb.AppendLine($"OrderGuid:{order?.Guid ?? Guid.Empty}");

                line = 1000;
                // A null or disposed connection returns a cancellation error before anything is
                // sent.
                if (connection?.IsDisposed ?? true)
                    return ret.AddErrorTokenIsCancelled();

                line = 1001;


                line = 1002;
                if (connection?.IsDisposed ?? true)
                    return ret.AddErrorTokenIsCancelled();

                line = 1003;
                ret.throwExceptionIfError();
                line = 1004;

                // Sending happens only when ret has no error and the connection is present,
                // undisposed and not cancelled; otherwise the method returns an error result.
                if (!ret.HasError && connection != null && connection.IsDisposed == false && !connection.cancellationToken.IsCancellationRequested)
                {
                    line = 4;
                    sb.AppendLine(Text.FixForTelegram("before init waiter", "_"));
                    //init wait for delivery
                    DeliveryWaiter waiter = new DeliveryWaiter(connection.Context, order.Guid, EntityPart.Order, connection.cancellationToken, 300000);

                    // The waiter for this order's Guid under EntityPart.Order, with the
                    // connection's token and 300000 ms, is created before the packet is sent. It
                    // therefore already exists when an acknowledgment can come back.
                    line = 5;
                    sb.AppendLine(Text.FixForTelegram("before send", "_"));
                    sb.AppendLine("sendPacketPriority:" + Utilities.GetDisplay(priority));
                    sb.AppendLine($"WaitForDelivery:{connection.WaitForDelivery}");
                    List<Packet> pack = WebOrder.GenerateSaveRequest(new List<WebOrder>() { order });
                    // An empty packet list throws here, and the catch below logs it and returns it
                    // as an error.
                    if (!pack.Any()) throw new NullReferenceException("Order.GenerateSaveRequest returnedNull!!!!");
                    // Not awaited; the acknowledgment is awaited through the waiter instead, with
                    // the same token.
                    connection.SendPacketAsync(pack, priority, 0, connection.cancellationToken);
                    line = 6;


                    sb.AppendLine(Text.FixForTelegram("after send", "_"));

                    // The waiter's outcome, whether an error or a delivery, is merged into ret.
                    PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<WebDelivery> waiterResult = await waiter.WaitForDelivery();
                    ret.AddReturnedValue(waiterResult);
                    sb.AppendLine($"waiterResult has error:{waiterResult.HasError}");
                    waiter = null;
                    pack = null;
                    waiterResult = null;
                }
                else
                {
                    sb.AppendLine("❌❌❌❌ has error=True");
                    line = 3;
                    return ret.AddError("timedOut or cancellationToken is canceeled for send order!");
                }
            }

            catch (Exception ex)
            {
                sb.AppendLine("❌❌❌❌ Exception:" + ex.Message);
                // Exceptions are logged and merged into ret unless the connection reports
                // disposed. After disposal the error is dropped, and ret comes back without it.
                if (connection?.IsDisposed != true)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//Version:{connection?.ClientVersion ?? -1}//DepId:{connection?.DepId ?? -1}");
                    ret.AddReturnedValue(ex);
                }
            }
            finally
            {
                // The final status is added to the trace on every path, including the early
                // returns inside the try.
                sb.AppendLine($"FinalHasErro:{ret.HasError}");
            }

            return ret;
        }

    }


}
