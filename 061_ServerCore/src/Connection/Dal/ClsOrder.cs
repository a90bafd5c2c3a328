/*
 * Routes order (WebOrder) traffic between web client connections, the accounting connection of the
 * same department, and a tax service. Event callbacks read undelivered orders, save temporary or
 * final orders through Assistance.Initializer.Dal.Order, and answer the sender with one
 * SaveResponse per item, forwarding saved orders to the department's accounting connection.
 * SendUnsent replays orders that the delivery-status table lists as not sent, and every forward
 * goes through SenweldaRasync, which first runs WaitForTafsilAndProductsDelivery and then waits on
 * a DeliveryWaiter for the acknowledgement. The tax handlers resolve a user by tax client id, get
 * a connection from the injected TaxConnectionManager, and record and update TaxOrder rows.
 * Handler exceptions are logged through WebErrorLog and do not reach the caller.
 */
using Microsoft.Extensions.Logging;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.EventArgs.TaxService;
using PacketParser.LogPacket;
using PacketParser.Records;
using PacketParser.Records.TaxService;
using PacketParser.TaxService;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Holds no per-request state; the only member set outside a method is the tax connection
    /// manager, so one instance can serve the callbacks of many connections.
    /// </summary>
    public class ClsOrder : IEntity<WebOrder>
    {
        #region =====>  Ctor

        /// <summary>
        /// Set only by the constructor, and used only by the three tax-service handlers to get a
        /// per-user tax connection.
        /// </summary>
        public ITaxConnectionManager TaxConnectionManager { get; private set; }


        /// <summary>
        /// The manager is stored as given, with no null check; the tax handlers fail inside their
        /// own try blocks if it is null.
        /// </summary>
        public ClsOrder(ITaxConnectionManager taxManager)
        {
            this.TaxConnectionManager = taxManager;
        }


        #endregion


        #region ==========> interface implementors

        /// <summary>
        /// Grants access only to accounting-family connections: any other connection gets a null
        /// list, while an accounting one gets a materialized copy of lst, or null when lst itself
        /// is null. Both paths complete synchronously through Task.FromResult.
        /// </summary>
        public Task<List<WebOrder>> ApplyAccessAsync(IEnumerable<WebOrder> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return Task.FromResult<List<WebOrder>>(null);
            return Task.FromResult<List<WebOrder>>(lst?.ToList());
        }

        

        #endregion


        #region ==========> Factor Events Callback

        
        /// <summary>
        /// Answers a read request by loading the orders not yet delivered for the connection's
        /// department, filtered by the event's Status, ChangeReadST and Top values, and sending a
        /// read response back to the connection found by ConnectionUniqueId.
        /// </summary>
        internal async Task FactorInstance_OnReadRequest(object sender, ReadOperationEventArgs e)
        {
            using (var jaegerMonitor1 = new PacketParser.Entities.JaegerMonitor("FactorInstance_OnReadRequest", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\ClsOrder.cs", 60000))
            {
                try
                {
                    // Each order handler passes its own second argument here: 5 for read, 3 for
                    // save-temp and 1 for save.
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.InputWebOrderRequest, 5, true);
                    // The token comes from a new source that nothing else holds, so it is never
                    // cancelled and this query runs until it completes.
                    var lst = await Assistance.Initializer.Dal.Order.GetNotDeliveredAsync(e.Connection.DepId, e.Status, e.ChangeReadST, e.Top, new CancellationTokenSource().Token);
                    // If the requesting connection is no longer registered, the null-conditional
                    // call skips the reply. The send is not awaited, so the catch below never sees
                    // a failure that happens during sending.
                    ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebOrder.GenerateReadResponse(lst), PacketParser.Entities.Priority.Normal);
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                }
            }
        }

        

        /// <summary>
        /// Saves each received order as a temporary order. Every non-null item produces a
        /// SaveResponse for the sender, while only the items that saved successfully are forwarded
        /// to accounting. For example, with three items of which two save, accounting receives a
        /// request holding two orders and the client receives three responses: two marked true and
        /// one marked false.
        /// </summary>
        internal async Task FactorInstance_OnSaveTempRequest(object sender, ConnectionEventArgs<WebOrder> e)
        {
            using (var jaegerMonitor1 = new PacketParser.Entities.JaegerMonitor("FactorInstance_OnSaveTempRequest", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\ClsOrder.cs", 60000))
            {
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.InputWebOrderRequest, 3, true);
                    List<WebOrder> saveList = new List<WebOrder>();
                    List<SaveResponse> errorList = new List<SaveResponse>();
                    // Nothing is processed without data, a connection and a positive DepId; in
                    // that case both lists stay empty and no packet is sent at all.
                    if (e?.ConnectionData != null && e?.Connection != null && e.Connection.DepId > 0)
                    {
                        foreach (var item in e.ConnectionData)
                        {
                            if (item == null) continue;
                            // The cashier is looked up again on each pass of the loop, and the
                            // registered connection is used without a null check, so a missing
                            // connection throws and is caught by the outer catch.
                            var cashier = await ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).GetCashierInfoAsync();
                            if (cashier != null)
                                item.UserAccGuid = cashier.Guid; // هدف از مشخص کردن حتمی نام کاربر مشخص کردن سطح دسترسی صورت حساب پیش فاکتور بر اساس نام کاربری است
                                                                //تمامی صورت حساب های پیش فاکتور توسط همین نام کاربری برای همه فروشگاه ها به حسابداری می رسد//
                            var saved = false;
                            try
                            {
                                // A save counts as successful only when the returned info has no
                                // error. When SaveTempAsync throws, saved stays false and the item
                                // is still reported to the client below.
                                saved = !(await Assistance.Initializer.Dal.Order.SaveTempAsync(e.Connection, e.Connection.CustomerTafsilGuid, item)).HasError;
                                if (saved)
                                    saveList.Add(item);
                            }
                            catch (Exception ex)
                            {
                                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                            }

                            // A response is built for every processed item, whatever the outcome,
                            // so despite its name errorList also holds the successful entries.
                            var errItem = new SaveResponse
                            {
                                Date = DateTime.Now,
                                ReferencedId = item.ReferencedId,
                                Guid = item.Guid,
                                Message = item.DeliveryMessage,
                                SaveResultStatus = saved,
                                Shortmessage = item.DeliveryShortMessage
                            };
                            errorList.Add(errItem);
                        }
                    }
                    // Only items that saved successfully go to the department's accounting
                    // connection, at high priority. If no accounting connection is registered, the
                    // forward is skipped.
                    if (saveList.Count > 0)
                    {
                        List<Packet> spack = PacketParser.Entities.WebOrder.GenerateSaveTempRequest(saveList);
                        // Send to accounting
                        ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId)?.SendPacketAsync(spack, PacketParser.Entities.Priority.Hight);
                    }
                    // The reply goes to the connection found by ConnectionUniqueId rather than to
                    // e.Connection.
                    if (errorList.Count > 0)
                    {
                        List<Packet> pack = PacketParser.Entities.WebOrder.GenerateSaveTempResponse(errorList);
                        ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(pack, PacketParser.Entities.Priority.Hight);
                    }
                }
                catch (OperationCanceledException)
                { }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                }
            }
        }


        /// <summary>
        /// Saves final orders in several steps. For each item it defaults the owner, runs FixAsync,
        /// removes the delivery record and calls SaveAsync; on success it forwards the order to
        /// accounting in the background. It then sends all per-item responses in one reply. A
        /// failure in one item becomes a failed response and does not stop the remaining items.
        /// </summary>
        internal async Task FactorInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebOrder> e)
        {
            using (var jaegerMonitor1 = new PacketParser.Entities.JaegerMonitor("FactorInstance_OnSaveRequest", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\ClsOrder.cs", 60000))
            {
                // This value only appears in the outer catch's log text as Line:{line}.
                var line = 0;
                try
                {
                    List<SaveResponse> errorList = new List<SaveResponse>();
                    // The user is loaded before the guard below because the WordPressPishkhan
                    // logging at three points in this method is built from this user's
                    // WordPressTransferDataLogger value.
                    var sendingUser = await Assistance.Initializer.Dal.User.LoadDataAsync(e.Connection.UserId);
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.InputWebOrderRequest, 1, true);
                    // Unlike save-temp, this path also requires a positive HashId.
                    if (e?.ConnectionData != null && e?.Connection != null && e?.Connection.HashId > 0 && e.Connection.DepId > 0)
                    {
                        #region LogTest
                        // For WordPressPishkhan sources, progress is reported through
                        // WebTelegramMessage. The request message summarises only the first item.
                        if (e.Connection.Source == ENSource.WordPressPishkhan)
                        {
                            var WordPressTransferDataLogger = new WebTelegramMessage(sendingUser.WordPressTransferDataLogger);
                            WordPressTransferDataLogger.Sent2web(
                                 "در خواست ذخیره فاکتور وردپرس\r\n" +
                                 $"Guid:{e?.ConnectionData?.FirstOrDefault()?.Guid}\r\n" +
                                 $"Id:{e?.ConnectionData?.FirstOrDefault()?.Id}\r\n" +
                                 $"Date:{e?.ConnectionData?.FirstOrDefault()?.Date}\r\n" +
                                 $"Sum:{e?.ConnectionData?.FirstOrDefault()?.Sum}\r\n" +
                                 $"DepId:{e.Connection.DepId}\r\n" +
                                 $"IsConnectionDisposed:{e.Connection.IsDisposed}\r\n" +
                                 $"ConnectionTokeIsCanceled:{e.Connection.cancellationToken.IsCancellationRequested}");
                        }
                        #endregion
                        foreach (var item in e.ConnectionData)
                        {
                            try
                            {
                                if (item == null) continue;
                                // An item that arrives without an owner inherits the UserAccGuid
                                // of the sending connection.
                                if (item.UserAccGuid == Guid.Empty)
                                    item.UserAccGuid = e.Connection.UserAccGuid;
                                await Assistance.Initializer.Dal.Order.FixAsync(e.Connection.DepId, item);
                                // The delivery record for this order guid is removed before the
                                // save is attempted, so it is gone even if the save later fails.
                                var removeResult = await Assistance.Initializer.Dal.Delivery.RemoveAsync(e.Connection, item.Guid, 10);
                                // Accounting sources may not use this path. The
                                // NotSupportedException is caught by the per-item catch and
                                // becomes a failed response that carries the exception message.
                                if (e.Connection.Source == ENSource.xPexAccounting_2 || e.Connection.Source == ENSource.xPexAccounting) throw new NotSupportedException();
                                ReturnedSaveFuncInfo ret = null;
                                // A cancelled connection ends the whole handler at once, and no
                                // response is sent for items already processed.
                                if (e.Connection.cancellationToken.IsCancellationRequested) return;
                                // The last argument is true only when the connection has a
                                // non-empty CustomerTafsilGuid.
                                ret = await Assistance.Initializer.Dal.Order.SaveAsync(e.Connection.Context, e.Connection, item, e.Connection.CustomerTafsilGuid != Guid.Empty);
                                if (!ret.HasError)
                                {
                                    var accConnection = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                                    // The null-conditional plus ?? gives false both for a missing
                                    // accounting connection (null) and for a disposed one; only a
                                    // live connection gets the forward.
                                    if (!accConnection?.IsDisposed ?? false)
                                    {
                                        // 180000 ms is the delivery wait passed to SenweldaRasync.
                                        var timeOut = 180000; // 3 Min
                                        // The task is not awaited, so the client's reply does not
                                        // wait for accounting delivery and the forward's result is
                                        // discarded.
                                        Task.Run(() => this.SenweldaRasync(item, accConnection, timeOut, PacketParser.Entities.Priority.Hight, "FactorOnSaveRequest"));
                                    }
                                }
                                //********************* Return
                                if (e.Connection.cancellationToken.IsCancellationRequested) return;
                                if (e.Connection.Source == ENSource.WordPressPishkhan)
                                {
                                    WebTelegramMessage WordPressTransferDataLogger = new WebTelegramMessage(sendingUser.WordPressTransferDataLogger);
                                    WordPressTransferDataLogger.Sent2web(
                                    "Order saved.\r\n" +
                                    $"save has error:{ret.HasError}.\r\n" +
                                    $"error message:{ret.GetErrorMessage()}\r\n" +
                                    $"Guid:{item.Guid}\r\n" +
                                    $"Id:{item.Id}\r\n" +
                                    $"Date:{item.Date}\r\n" +
                                    $"Sum:{item.Sum}\r\n" +
                                    $"DepId:{e.Connection.DepId}\r\n" +
                                    $"IsConnectionDisposed:{e.Connection.IsDisposed}\r\n" +
                                    $"ConnectionTokeIsCanceled:{e.Connection.cancellationToken.IsCancellationRequested}");
                                }
                                // A null DeliveryStatus on the item reports as false through
                                // GetValueOrDefault.
                                errorList.Add(new SaveResponse
                                {
                                    Date = DateTime.Now,
                                    ReferencedId = item.ReferencedId,
                                    HostRefrenced = item.HostRefrenced,
                                    Guid = item.Guid,
                                    Message = item.DeliveryMessage,
                                    SaveResultStatus = item.DeliveryStatus.GetValueOrDefault(),
                                    Shortmessage = item.DeliveryShortMessage
                                });
                            }
                            catch (OperationCanceledException) { return; }
                            catch (Exception ex)
                            {
                                // In the failure entry, RequestRefrencedId repeats the item guid
                                // and both message fields carry the exception message.
                                errorList.Add(new SaveResponse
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
                                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                                if (e.Connection.Source == ENSource.WordPressPishkhan)
                                {
                                    new WebTelegramMessage(sendingUser.WordPressTransferDataLogger).Sent2web("Order save error." + ex.Message);
                                }
                            }
                        }
                    }
                    // The connection is fetched again by unique id so that one disposed or
                    // cancelled during the loop is detected; a missing connection counts as
                    // disposed through ?? true.
                    var conn = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                    if (errorList?.Any() == true && !(conn?.IsDisposed ?? true) && !conn.cancellationToken.IsCancellationRequested)
                    {
                        // This is the one reply in the file that is awaited, so a send failure
                        // reaches the outer catch.
                        await conn.SendPacketAsync(PacketParser.Entities.WebOrder.GenerateSaveResponse(errorList), PacketParser.Entities.Priority.Hight);
                        if (e.Connection.Source == ENSource.WordPressPishkhan)
                        {
                            WebTelegramMessage WordPressTransferDataLogger = new WebTelegramMessage(sendingUser.WordPressTransferDataLogger);
                            WordPressTransferDataLogger.Sent2web(
                             "Order save response sent to client\r\n" +
                             $"Guid:{e?.ConnectionData?.FirstOrDefault()?.Guid}\r\n" +
                             $"Id:{e?.ConnectionData?.FirstOrDefault()?.Id}\r\n" +
                             $"Date:{e?.ConnectionData?.FirstOrDefault()?.Date}\r\n" +
                             $"Sum:{e?.ConnectionData?.FirstOrDefault()?.Sum}\r\n" +
                             $"DepId:{e.Connection.DepId}\r\n" +
                             $"IsConnectionDisposed:{e.Connection.IsDisposed}\r\n" +
                             $"ConnectionTokeIsCanceled:{e.Connection.cancellationToken.IsCancellationRequested}");
                        }
                    }
                }
                catch (OperationCanceledException)
                { }
                catch (Exception ex)
                {
                    // The log text includes the event's ToString, or "null" when e is null.
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, $"Line:{line}//e:{e?.ToString() ?? "null"}");
                }
            }
        }

        #endregion
    


        #region ==========> Send Unsent
        
        #region  ==> SendUnsent & RetrySendAccountingOrdersOnSuccessMcc
        /// <summary>
        /// Resends to accounting every order that the delivery-status table lists as not sent for
        /// the connection's department. For each order it starts SenweldaRasync, keeping at most
        /// about maxParallelTask of these running at once, and merges all their results into the
        /// returned info. Only an OperationCanceledException leaves the method; any other failure
        /// is recorded in the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendUnsent(ClsConnectionData connection, short maxParallelTask = 10)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (new PacketParser.Entities.JaegerMonitor(nameof(SendUnsent), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\ClsOrder.cs", 300000))
            {
                var line = 0;
                try
                {
                    // A disposed connection returns a cancellation error at once, before any data
                    // is loaded.
                    if (connection.IsDisposed)
                        return ret.AddErrorTokenIsCancelled();
                    // This InvalidOperationException is caught by the general catch below, so a
                    // non-accounting caller gets it back inside ret instead of as a thrown
                    // exception.
                    if (connection.Source != PacketParser.Entities.ENSource.Accounting)
                        throw new InvalidOperationException("این کد  فقط برای حسابداری باید اجرا شود");
                    var sendingUser = await connection.GetUserAsync();
                    List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                    var lst = await Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, PacketParser.Entities.EntityPart.Order, connection.cancellationToken);
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // An empty or null list returns information only, not an error.
                    if (lst == null || !lst.Any())
                        return ret.AddInformation("فاکتوری در سرور برای ارسال به حسابداری وجود ندارد.");
                    // Each resent order waits up to 30000 ms for delivery, compared with 180000 ms
                    // on the live save path.
                    var timeOut = 30000;
                    foreach (var i in lst)
                    {
                        ret.AddInformation(string.Format("در حال ارسال فاکتور ({0}) به حسابداری", i));
                        // The connection is checked again on every pass because the loop spends at
                        // least one second per order.
                        if ((connection?.IsDisposed ?? true) || connection.cancellationToken.IsCancellationRequested || connection.DepId <= 0)
                            return ret.AddErrorTokenIsCancelled();
                        var order = await Assistance.Initializer.Dal.Order.LoadDataAsync(connection.DepId, i);
                        if (order == null)
                        {
                            // Deleting the status row removes a missing order from the queue, so
                            // later calls do not try it again.
                            await Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.DeleteAsync(connection.DepId, PacketParser.Entities.EntityPart.Order, i);
                            if ((connection?.IsDisposed ?? true) || connection.cancellationToken.IsCancellationRequested || connection.DepId <= 0)
                                return ret.AddErrorTokenIsCancelled();
                            WebTelegramMessage.GetNp_ErrorHanlerUnhandled_bot().Sent2web("فاکتوری با این Guid در دیتابیس پیدا نکردم به همین دلیل از جدول دلیوری ها این شناسه رو هم حذف میکنم\r\n" +
                                $"#depId{connection?.DepId ?? -1}\r\n" +
                                "SendFactor to Accounting returned because order not found!\r\n" +
                                   $"Guid:{i}");
                            continue;
                        }
                        // Orders that fail validation are reported and skipped but keep their
                        // status row, so every later SendUnsent run meets them again.
                        var valValid = order.CheckValidation();
                        if (valValid.HasError)
                        {
                            WebTelegramMessage.GetNp_ErrorHanlerUnhandled_bot().Sent2web(
                              "این یک خطای مدیریت نشده نیست\r\n" +
                              "یک فاکتور با نقض در اطلاعات ولیدیشین در هاست ذخیره شده که حالا میخواد برای حسابداری اش ارسال بشه.\r\n" +
                              $"#depId{connection?.DepId ?? -1}\r\n" +
                              $"Source:{connection?.Source.GetDisplay()?.FixForTelegram("_") ?? "#SourceIsNull"}" +
                              "\r\n" + $"User:{sendingUser?.Name?.FixForTelegram("_")}" +
                              "\r\n" + $"Username:{connection?.Username?.FixForTelegram("_")}" +
                              "\r\n" + $"orderGuid:{order?.Guid}\r\n" +
                              valValid.GetErrorMessage());
                            continue;
                        }
                        // Each resend runs on the thread pool with high priority and the caller
                        // name "RenedNotSent".
                        tasks.Add(Task.Run(() => SenweldaRasync(order, connection, timeOut, PacketParser.Entities.Priority.Hight, "RenedNotSent")));
                        // The one-second pause spaces out the sends, so 100 queued orders take at
                        // least 100 seconds to start.
                        await Task.Delay(1000);
                        // The test uses >, so throttling starts only at maxParallelTask + 1
                        // pending tasks. With the default of 10, the eleventh start makes the loop
                        // await whichever task finishes first, remove it, and continue with 10
                        // pending.
                        if (tasks.Count > maxParallelTask)
                        {
                            var task = await Task.WhenAny(tasks);
                            tasks.Remove(task);
                            ret.AddReturnedValue(await task);
                        }
                    }
                    // Tasks still pending after the loop are awaited together, and their results
                    // are merged into ret.
                    ret.AddReturnedValue(await Task.WhenAll(tasks)); // Wait For remainded tasks
                }
                catch (OperationCanceledException ex) { ret.AddReturnedValue(ex); throw; }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                }
            }
            return ret;
        }

        #endregion
        /// <summary>
        /// Pushes the records an order refers to before the order itself: tafsil records for the
        /// order's main tafsil and B1–B4 tafsils (only when ClientVersion is at least 10), then
        /// customers for the same guids, then products from ListKala. It stops early once the
        /// combined token is cancelled and returns the merged results of the steps that ran.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> WaitForTafsilAndProductsDelivery(WebOrder order, int timeOutMiliSecond, ClsConnectionData connection)
        {
            var ret = new ReturnedSaveFuncInfo();
            var sw = Stopwatch.StartNew();
            var logInfo = "";
            try
            {
                // logInfo stays empty if building it throws, for example when order is null, so
                // the catch then logs without order details.
                logInfo = $"#DepId_{connection.DepId}\r\n" + $"#OrderGuid : {order.Guid}\r\n" + "Order: " + PacketParser.Json.ToStringJson(order, true);
                var cancelSourceTimeOut = new CancellationTokenSource(timeOutMiliSecond);
                // The linked token cancels when the connection's token cancels or when
                // timeOutMiliSecond passes; CancelAfter sets the same deadline on the linked
                // source itself.
                var tokenTimeOut = CancellationTokenSource.CreateLinkedTokenSource(connection.cancellationToken, cancelSourceTimeOut.Token);
                tokenTimeOut.CancelAfter(timeOutMiliSecond);
                // The same five nullable guids are used for both the tafsil step and the customer
                // step.
                var guids = new List<Guid?> { order.TafsilGuid, order.B1TafsilGuid, order.B2TafsilGuid, order.B3TafsilGuid, order.B4TafsilGuid };
                if (connection.ClientVersion >= 10)
                    ret.AddReturnedValue(await ClsTafsil.SendTafsilIfNotDeliveredToAccAsync(connection, 10, guids, tokenTimeOut.Token));
                if (tokenTimeOut.IsCancellationRequested)
                {
                    WebErrorLog.Instance.StartLog("!!! TimeOut Token is Cancell in Order !!!\r\n" + logInfo);
                    return ret;
                }
                ret.AddReturnedValue(await ClsCustomer.SendCustomerIfNotDeliveredToAccAsync(connection, 10, guids, tokenTimeOut.Token));
                if (tokenTimeOut.IsCancellationRequested)
                {
                    WebErrorLog.Instance.StartLog("*** TimeOut Token is Cancell in Order ***\r\n" + logInfo);
                    return ret;
                }
                // The product step receives no token, so it runs even close to the deadline. A
                // null ListKala passes a null guid list.
                ret.AddReturnedValue(await ClsProduct.SendProductIfNotDeliveredToAccAsync(connection, waitForResponseMiliSecond: 10, guidList: order.ListKala?.Select(q => q.ProductGuid).ToList()));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, description: "desc:\r\n" + logInfo);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Anything slower than 60000 ms is logged, whether the steps succeeded or not.
                if (sw.ElapsedMilliseconds > 1 * 60 * 1000)
                {
                    WebErrorLog.Instance.StartLog($"Wait for order delivery is more than one minutes: {sw.ElapsedMilliseconds}(ms)\r\n{logInfo}");
                }
            }
            return ret;
        }
        /// <summary>
        /// This Method used to send a FACTOR to Accounting and wait for its delivery
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SenweldaRasync(WebOrder order, ClsConnectionData connection, int timeOutMiliSecond, PacketParser.Entities.Priority priority, string callerName)
        {
            // ln marks the last step reached and is written into the exception log. sbError
            // collects a step-by-step trace while the method runs.
            var ret = new ReturnedSaveFuncInfo();
            var ln = 0;
            var sbError = new StringBuilder(100000);
            var operationGuid = Guid.NewGuid();
            try
            {
                sbError.AppendLine("CalleName:" + callerName?.FixForTelegram("_"));
                sbError.AppendLine($"DepId:{connection?.DepId ?? -1}");
                sbError.AppendLine($"IsDisposed:{connection?.IsDisposed ?? true}");
                sbError.AppendLine($"OrderGuid:{order?.Guid ?? Guid.Empty}");
                ln = 1000;
                if (connection?.IsDisposed ?? true)
                    return ret.AddErrorTokenIsCancelled();
                ln = 1001;
                ln = 1002;
                if (connection?.IsDisposed ?? true)
                    return ret.AddErrorTokenIsCancelled();
                ln = 1003;
                ret.throwExceptionIfError();
                ln = 1004;
                // ret holds no entries yet at this point, so in practice this guard tests the
                // connection's state and its cancellation token.
                if (ret.HasError || connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                {
                    sbError.AppendLine("❌❌❌❌ has error=True");
                    ln = 3;
                    return ret.AddError("timedOut or cancellationToken is canceeled for send order!");
                }
                ln = 4;
                sbError.AppendLine("before init waiter".FixForTelegram("_"));
                // The waiter, keyed by order guid and EntityPart.Order, is created before the
                // packet is sent and is disposed when the block ends. The actual wait starts at
                // WaitForDelivery below, using timeOutMiliSecond.
                using (var waiter = new DeliveryWaiter(connection.Context, order.Guid, PacketParser.Entities.EntityPart.Order, connection.cancellationToken, 300000))
                {
                    ln = 5;
                    sbError.AppendLine("before send".FixForTelegram("_"));
                    sbError.AppendLine("sendPacketPriority:" + priority.GetDisplay());
                    sbError.AppendLine("WaitForDelivery:" + connection.WaitForDelivery);
                    var pack = WebOrder.GenerateSaveRequest(new List<WebOrder> { order });
                    // An empty packet list throws here; the catch below logs the exception and
                    // records it in ret.
                    if (!pack.Any())
                        throw new NullReferenceException("Order.GenerateSaveRequest returnedNull!!!!");
                    // Referenced records are pushed first, with up to 300000 ms allowed. The
                    // result of that step is not checked, so the order is sent even if the step
                    // failed or timed out.
                    await WaitForTafsilAndProductsDelivery(order, 300000, connection);
                    // The send runs without being awaited. The outcome of this method comes only
                    // from the waiter result below.
                    Task.Run(() => connection.SendPacketAsync(pack, priority, 0, connection.cancellationToken));
                    ln = 6;
                    sbError.AppendLine("after send".FixForTelegram("_"));
                    // This is 180000 ms when called from the save handler and 30000 ms when called
                    // from SendUnsent.
                    var waiterResult = await waiter.WaitForDelivery(timeOutMiliSecond);
                    ret.AddReturnedValue(waiterResult);
                    sbError.AppendLine($"waiterResult has error:{waiterResult.HasError}");
                }
            }
            catch (Exception ex)
            {
                sbError.AppendLine("❌❌❌❌ Exception:" + ex.Message);
                // Exceptions raised on a disposed connection are neither logged nor added to ret,
                // so in that case ret can come back without an error.
                if (connection?.IsDisposed != true)
                {
                    WebErrorLog.Instance.StartLog(ex, $"Line:{ln}//Version:{connection?.ClientVersion ?? -1}//DepId:{connection?.DepId ?? -1}");
                    ret.AddReturnedValue(ex);
                }
            }
            finally { sbError.AppendLine($"FinalHasErro:{ret.HasError}"); }

            return ret;
        }

        #endregion
        

        #region ==========> Order Instance to send and Receive Tax Service
        /// <summary>
        /// Sends one order to the tax service. Item1 of the first tuple is the tax client id and
        /// Item2 is the order. A TaxOrder row is inserted first to get an id, the order is sent
        /// with that id, and on a non-null result the row is rewritten as Sent with the reference
        /// number, Uid and internal serial. The reply then goes to the requesting connection.
        /// </summary>
        internal async Task OrderInstance_OnSendToTaxServiceRequestAsync(object sender, ConnectionEventArgs<Tuple<string, WebOrder>> orderTupple)
        {
            using (new PacketParser.Entities.JaegerMonitor("OrderInstance_OnSendToTaxServiceRequestAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\ClsOrder.cs", 60000))
            {
                try
                {
                    // A missing tuple gives an empty client id, which is still used to look up the
                    // user.
                    var clientId = orderTupple?.ConnectionData?.FirstOrDefault()?.Item1 ?? "";
                    var user = await Assistance.Initializer.Dal.User.LoadDataByTaxClientIdAsync(clientId);
                    WebOrder order = orderTupple?.ConnectionData?.FirstOrDefault()?.Item2;
                    if (orderTupple.Connection.IsDisposed || orderTupple.Connection.cancellationToken.IsCancellationRequested)
                        return;
                    // The tax connection is keyed by the context guid, the user and the requesting
                    // connection's unique id.
                    var conn = await TaxConnectionManager.GetOrHandleConnectionAsync(orderTupple.Connection.ContextGuid, user, orderTupple.ConnectionUniqueId, true, orderTupple.Connection.cancellationToken);
                    if (orderTupple.Connection.IsDisposed || orderTupple.Connection.cancellationToken.IsCancellationRequested)
                        return;
                    var dbTaxOrder = new PacketParser.Entities.Accounting.TaxService.TaxOrder { ClientId = clientId, OrderGuid = order.Guid };
                    if (orderTupple.Connection.IsDisposed || orderTupple.Connection.cancellationToken.IsCancellationRequested)
                        return;
                    // Save first
                    var id = await Assistance.Initializer.Dal.TaxSrvice.InsertAsync(orderTupple.Connection.DepId, orderTupple.Connection.UserId, dbTaxOrder, orderTupple.Connection.cancellationToken);
                    if (orderTupple.Connection.IsDisposed || orderTupple.Connection.cancellationToken.IsCancellationRequested)
                        return;
                    //then SendAsync
                    if (id.HasError || id.value <= 0 || conn.HasError)
                        return;
                    var res = await conn.value.SendAsync(order, id.value);
                    if (res?.value != null)
                    {
                        dbTaxOrder = new PacketParser.Entities.Accounting.TaxService.TaxOrder { ClientId = clientId, RefrencedId = res.value.TaxRefrenceNumber, UId = res.value.Uid, OrderGuid = order.Guid, Status = EnTaxResult.Sent, InternaleSerial = res.value.InternaleSerial };
                        await Assistance.Initializer.Dal.TaxSrvice.UpdateAsync(orderTupple.Connection.DepId, orderTupple.Connection.UserId, dbTaxOrder, orderTupple.Connection.cancellationToken);
                    }
                    await ConnectionManager.Instance.GetConnection(orderTupple.ConnectionUniqueId).SendPacketAsync(WebOrder.GenerateSendToTaxServiceResponse(res.value), PacketParser.Entities.Priority.Hight);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }


        /// <summary>
        /// Subscribes OnTaxServiceTracykingRequestAsync
        /// این متد توسط آکانتینگ یک کلایت صدا زده می شود
        /// و دستور پیگیری پکت های ارسال شده به مالیات در سرور برای پکت مربوطه را صادر می کند
        /// </summary>
        internal async Task OrderInstance_OnTaxServiceTracykingRequestAsync(object sender, ConnectionEventArgs<Tuple<string, List<InvoiceTrackingEventArgs>>> orderTupple)
        {
            // Tracks, one by one, invoices that were already sent to the tax service. Each
            // successful tracking result updates its TaxOrder row to Failed or Success, and the
            // whole result list is sent back to the requesting connection.
            using (new PacketParser.Entities.JaegerMonitor("OrderInstance_OnTaxServiceTracykingRequestAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\ClsOrder.cs", 60000))
            {
                try
                {
                    var clientId = orderTupple?.ConnectionData?.FirstOrDefault()?.Item1 ?? "";
                    var user = await Assistance.Initializer.Dal.User.LoadDataByTaxClientIdAsync(clientId);
                    var logList = orderTupple?.ConnectionData?.FirstOrDefault()?.Item2;
                    // Here the tax connection is keyed by Connection.Guid, whereas the send and
                    // economic-code handlers use ConnectionUniqueId.
                    var conn = await TaxConnectionManager.GetOrHandleConnectionAsync(orderTupple.Connection.ContextGuid, user, orderTupple.Connection.Guid, true, orderTupple.Connection.cancellationToken);
                    // A failed tax connection throws into the outer catch, which logs it, so no
                    // reply is sent.
                    conn.throwExceptionIfError();

                    var trackingResultList = new List<TaxInvoiceTrackingEventArgs>();
                    // Each entry is tracked on its own: a failing entry is logged and skipped, and
                    // only results without an error reach the list.
                    foreach (var log in logList)
                    {
                        try
                        {
                            var logResult = await conn.value.TrackingOrderAsync(log, orderTupple.Connection);
                            if (!logResult.HasError)
                                trackingResultList.Add(logResult.value);
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.Instance.StartLog(ex);
                        }
                    }

                    var retFuncInfo = new ReturnedSaveFuncInfo();
                    if (trackingResultList?.Any() == true)
                    {
                        foreach (var tracking in trackingResultList)
                        {
                            // Any error in the tracking data marks the row Failed, with the
                            // messages joined by CRLF; for example, errors "A" and "B" give the
                            // Message "A\r\nB". No errors marks it Success.
                            var dbTaxOrder = new PacketParser.Entities.Accounting.TaxService.TaxOrder { ClientId = clientId, RefrencedId = tracking.ReferenceNumber, UId = tracking.Uid, OrderGuid = tracking.OrderGuid };
                            if (tracking?.Data?.Error?.Any() == true)
                            {
                                dbTaxOrder.Status = EnTaxResult.Failed;
                                dbTaxOrder.Message = string.Join("\r\n", tracking.Data.Error.Select(q => q.Message).ToList());
                            }
                            else dbTaxOrder.Status = EnTaxResult.Success;

                            // The update results are collected in retFuncInfo, which is not sent
                            // or returned.
                            await retFuncInfo.AddReturnedValueAsync(await Assistance.Initializer.Dal.TaxSrvice.UpdateAsync(orderTupple.Connection.DepId, orderTupple.Connection.UserId, dbTaxOrder, orderTupple.Connection.cancellationToken), memberName: "OrderInstance_OnTaxServiceTracykingRequestAsync");
                        }
                    }
                    // The reply goes out even when the list is empty, so the client always
                    // receives a tracking response unless an exception was thrown earlier.
                    await ConnectionManager.Instance.GetConnection(orderTupple.ConnectionUniqueId).SendPacketAsync(WebOrder.GenerateTaxTrackingResponse(trackingResultList.ToList()), PacketParser.Entities.Priority.Hight);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }


        /// <summary>
        /// Performs the same tracking and row updates as the event handler above, but returns the
        /// tracking list instead of sending a packet. An entry is kept when its value is non-null,
        /// rather than when it has no error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<TaxInvoiceTrackingEventArgs>>> OrderInstance_OnTaxServiceTracykingRequestAsync(ConnectionEventArgs<Tuple<string, List<InvoiceTrackingEventArgs>>> orderTupple)
        {
            using (new PacketParser.Entities.JaegerMonitor("OrderInstance_OnTaxServiceTracykingRequestAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\ClsOrder.cs", 60000))
            {
                // If an exception happens before the list is assigned, the caller gets this info
                // with its value unset; the exception is only logged.
                var retFuncInfo = new ReturnedSaveFuncInfoWithValue<List<TaxInvoiceTrackingEventArgs>>();
                try
                {
                    var clientId = orderTupple?.ConnectionData?.FirstOrDefault()?.Item1 ?? "";
                    var user = await Assistance.Initializer.Dal.User.LoadDataByTaxClientIdAsync(clientId);
                    var logList = orderTupple?.ConnectionData?.FirstOrDefault()?.Item2;
                    var taxConn = await TaxConnectionManager.GetOrHandleConnectionAsync(orderTupple.Connection.ContextGuid, user, orderTupple.Connection.Guid, true, orderTupple.Connection.cancellationToken);
                    taxConn.throwExceptionIfError();
                    var trackingResultList = new List<TaxInvoiceTrackingEventArgs>();
                    foreach (var log in logList)
                    {
                        try
                        {
                            var logResult = await taxConn.value.TrackingOrderAsync(log, orderTupple.Connection);
                            if (logResult?.value != null)
                                trackingResultList.Add(logResult.value);
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.Instance.StartLog(ex);
                        }
                    }
                    retFuncInfo.value = trackingResultList;

                    // The update results are gathered here but are not part of the returned value.
                    var updateInfo = new ReturnedSaveFuncInfo();
                    if (trackingResultList?.Any() == true)
                    {
                        foreach (var tracking in trackingResultList)
                        {
                            var dbTaxOrder = new PacketParser.Entities.Accounting.TaxService.TaxOrder { ClientId = clientId, RefrencedId = tracking.ReferenceNumber, UId = tracking.Uid, OrderGuid = tracking.OrderGuid };
                            if (tracking?.Data?.Error?.Any() == true)
                            {
                                dbTaxOrder.Status = EnTaxResult.Failed;
                                dbTaxOrder.Message = string.Join("\r\n", tracking.Data.Error.Select(q => q.Message).ToList());
                            }
                            else dbTaxOrder.Status = EnTaxResult.Success;
                            var upd = await Assistance.Initializer.Dal.TaxSrvice.UpdateAsync(orderTupple.Connection.DepId, orderTupple.Connection.UserId, dbTaxOrder, orderTupple.Connection.cancellationToken);
                            await updateInfo.AddReturnedValueAsync(upd, memberName: "OrderInstance_OnTaxServiceTracykingRequestAsync");
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
                return retFuncInfo;
            }
        }


        /// <summary>
        /// Queries the tax service for the economic-code information of a client and sends the
        /// answer back to the requesting connection.
        /// </summary>
        internal async Task OrderInstance_OnTaxEconomicCodeStateRequestAsync(object sender, ConnectionEventArgs<TaxEconomicCodeRecord> data)
        {
            using (new PacketParser.Entities.JaegerMonitor("OrderInstance_OnTaxEconomicCodeStateRequestAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\ClsOrder.cs", 60000))
            {
                try
                {
                    // SingleOrDefault throws when more than one record is present; the catch only
                    // logs it, so no reply is sent.
                    var clientId = data?.ConnectionData?.SingleOrDefault()?.TaxClientId ?? "";
                    var user = await Assistance.Initializer.Dal.User.LoadDataByTaxClientIdAsync(clientId);
                    var conn = await TaxConnectionManager.GetOrHandleConnectionAsync(data.Connection.ContextGuid, user, data.ConnectionUniqueId, true, data.Connection.cancellationToken);
                    // The tax connection's value is used directly, without checking its error
                    // state first.
                    var res = await conn.value.GetEconomicCodeInformationAsync(clientId);
                    await ConnectionManager.Instance.GetConnection(data.ConnectionUniqueId).SendPacketAsync(WebOrder.GenerateTaxEconomicCodeStateResponse(res), PacketParser.Entities.Priority.Hight);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }
        #endregion
    }
}
