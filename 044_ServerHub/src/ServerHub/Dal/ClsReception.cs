/*
 * Handles receipt (WebReception) packets on the hub: it saves receipts that clients send, answers
 * read requests, and pushes receipts not yet delivered to the department's accounting connection.
 * Each receipt in a save request is fixed up, then either attached to the customer's pending
 * prepayment order or stored as a receipt. The sender then gets one batch of save responses, and
 * the stored receipts go to accounting together in a single packet. The resend path loads each
 * undelivered receipt, sends the detail accounts it references, then sends the receipt and waits
 * for a delivery acknowledgement, with a bounded number of these waits running at once. Callers
 * reach everything through the one shared instance exposed by ReceptionInstance.
 */
using Nito.AsyncEx.Synchronous;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DatabaseLayer;
using PacketParser.DataLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using ServerHub.Connection;
using Server.Core;
using Server.Core.Connection;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.LogPacket;

namespace ServerHub.Dal
{
    /// <summary>
    /// The constructor is private, so the only instance is the one held by the nested holder class;
    /// the only state is the static department flag map.
    /// </summary>
    public class ClsReception : IEntity<WebReception>
    {
        private ClsReception() { }
        /// <summary>
        /// Per-department flag map keyed by department id, static so it is shared across the whole
        /// process.
        /// </summary>
        private static ConcurrentDictionary<short, bool> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, bool>();
        public void UpdateDictionary(short DepId)
        {
            // Removing before adding makes the entry true whether or not the key already existed,
            // because TryAdd alone would leave an existing value unchanged.
            dic_isModifiedDepartmentData.TryRemove(DepId, out var _);
            dic_isModifiedDepartmentData.TryAdd(DepId, true);
        }
        public async Task<IEnumerable<WebReception>?> ApplyAccessAsync(IEnumerable<WebReception> lst, IClsConnectionData connection)
        {
            // Non-accounting connections get null rather than an empty sequence, so callers must
            // treat null as no access; accounting connections get the list unchanged.
            if (!connection.IsAccountingFamily)
                return null;
            return lst;

        }

        public static ClsReception ReceptionInstance
        {
            get { return NestedReception.ReceptionInstance; }
        }

        /// <summary>
        /// The holder's static field is created on first access to ReceptionInstance; the explicit
        /// static constructor keeps the type from being marked beforefieldinit, so that creation is
        /// not run earlier.
        /// </summary>
        private class NestedReception
        {
            static NestedReception() { }
            internal static readonly ClsReception ReceptionInstance = new ClsReception();
        }

        internal async Task ReceptionInstance_OnSaveRequest(object sender,
            ConnectionEventArgs<WebReception> e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            List<SaveResponse> lstSaveResponse = new();
            List<WebReception> lstSenToAccounting = new();
            try
            {

                // The save packet is marked as processed before any checks, so this happens even
                // when the request is rejected just below.
                PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced
                                         (PacketParser.Entities.PacketType.WEB_RECEPTION, (short)PacketParser.Entities.PacketAction.Save, true);

                // Returning here sends no response at all to the requester.
                if (e.ConnectionData == null || e.Connection.DepId <= 0)
                    return;
                foreach (WebReception item in e.ConnectionData)
                {
                    try
                    {
                        // Fix runs before the source-specific overrides, so for Android, web and
                        // plugin connections the tafsil, date, Guid and IP set next replace
                        // whatever Fix left.
                        await Initializer.Dal.Reception.FixAsync(e.Connection, item);
                        if (e.Connection.Source == ENSource.Android_Application
                        || e.Connection.Source == ENSource.Web_Application ||
                e.Connection.Source == ENSource.PluginHesabdarYar)
                        {
                            // For these client sources the receipt is bound to the connection's
                            // customer and stamped with server time and the caller's IP, and it
                            // gets a new Guid only when none was sent.
                            item.TafsilGuid = e.Connection.CustomerTafsilGuid;
                            item.Date = DateTime.Now;
                            if (item.Guid == Guid.Empty)
                                item.Guid = Guid.NewGuid();
                            item.Ip = e.Connection.Ip;
                        }

                        // The customer's temporary order for this department is looked up with the
                        // TafsilGuid that may have just been overwritten.
                        WebOrder order = Initializer.Dal.Order.GetTemp(e.Connection.DepId, item.TafsilGuid);

                        // A prepayment receipt that has a pending order is saved as part of that
                        // order instead of on its own, so it never reaches the receipt save or the
                        // accounting batch below.
                        if (order != null && item.PaymentMethod == PaymentMethod.Prepayment)
                        {
                            order.Reception = item;
                            order.ReceptionGuid = item.Guid;
                            order.FactorType = Document.Reception;
                            ReturnedSaveFuncInfo saveResult = await Initializer.Dal.Order.SaveAsync(
                                e.Connection.Context,
                                e.Connection, order, true);
                            if (saveResult.HasError)
                            {
                                lstSaveResponse.Add(new SaveResponse()
                                {
                                    Date = DateTime.Now,
                                    ReferencedId = 0,
                                    HostRefrenced = "0",
                                    Guid = item.Guid,
                                    Message = @"خطا در ثبت فاکتور فروش",
                                    SaveResultStatus = false,
                                    Shortmessage = saveResult.ErrorMessage
                                });
                            }
                            else
                            {

                                // Once the order saves, the receipt's reference fields are set to
                                // 100. The order packets then go to the department's accounting
                                // connection and to every connection with the same department and
                                // customer, which can include the requesting connection.
                                item.ReferencedId = 100;
                                item.HostRefrenced = "100";
                                item.Guid = item.Guid;
                                item.DeliveryId = 100;
                                List<Packet> packetsOrder = WebOrder.GenerateSaveRequest(
                                    new List<WebOrder>() { order });
                                // SendByteData To Accounting...

                                ConnectionManager.GetAccountingConnection(
                                 e.Connection.DepId)?.SendPacketAsync(packetsOrder
                                , Priority.Normal, 0);
                                List<ClsConnectionData> lstCon = ConnectionManager.GetAllConnectionsData()?.Where(con => con.DepId == e.Connection.DepId && con.CustomerTafsilGuid == order.TafsilGuid)?.ToList();

                                if (lstCon?.Count > 0)
                                    foreach (var con in lstCon)
                                        con?.SendPacketAsync(packetsOrder,
                                        Priority.Normal, 0);
                            }
                            // Skipping the rest of the loop means a successful prepayment adds no
                            // entry to lstSaveResponse, and a failed one adds only its failure
                            // entry.
                            continue;
                        }
                        // Receipts that are not prepayments, or have no pending order, are stored
                        // directly with the connection's department, user, hash and source.
                        ReturnedSaveFuncInfo saveResult2 = 
                            await Initializer.Dal.Reception.SaveAsync(e.Connection.DepId, 
                            e.Connection.UserId, e.Connection.HashId, e.Connection.Source, item);
                        if (saveResult2.HasError)
                        {

                            // On a save error one failure entry carrying this item's Guid is
                            // added, and the success-shaped entry below is still
                            // appended.
                            lstSaveResponse.Add(new SaveResponse()
                            {
                                Date = DateTime.Now,
                                ReferencedId = 0,
                                HostRefrenced = "",
                                Guid = item.Guid,
                                Message = saveResult2.ErrorMessage,
                                SaveResultStatus = false,
                                Shortmessage = saveResult2.ErrorMessage
                            });
                        }
                        else
                            lstSenToAccounting.Add(item);


                        // مقادیر اصلاحی را در لیست درخواست کننده از طریق شناسه منحصر به فرد ارتباط در سمت گیرنده ست میکنیم
                        lstSaveResponse.Add(new SaveResponse()
                        {
                            Date = DateTime.Now,
                            ReferencedId = item.ReferencedId,
                            HostRefrenced = item.HostRefrenced,
                            Guid = item.Guid,
                            Message = item.DeliveryMessage,
                            SaveResultStatus = item.DeliveryStatus ?? false,
                            Shortmessage = item.DeliveryShortMessage

                        });

                    }
                    catch (Exception ex)
                    {
                        // An exception adds one failure entry for this receipt.
                        lstSaveResponse.Add(new SaveResponse()
                        {
                            Date = DateTime.Now,
                            ReferencedId = 0,
                            HostRefrenced = "",
                            Guid = item.Guid,
                            Message = ex.Message,
                            SaveResultStatus = false,
                            Shortmessage = ex.Message
                        });

                        // The exception is logged and the loop moves on to the next receipt, so
                        // one bad receipt does not drop the responses for the others.
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                    }
                }
                // پاسخ به درخواست کننده ارسال میگردد به همراه وضعیت ذخیره سازی      

                ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebReception.GenerateSaveResponse(lstSaveResponse), Priority.Normal, 0);

                // Only receipts that saved without error are forwarded, all together in one save
                // request; with no accounting connection the null-conditional call skips the send.
                if (lstSenToAccounting.Count > 0)
                    ConnectionManager.GetAccountingConnection(e.Connection.DepId)?.SendPacketAsync(WebReception.GenerateSaveRequest(lstSenToAccounting), Priority.Normal, 0);

            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                // Errors outside the per-item handling are logged and swallowed, while
                // cancellation is rethrown by the catch above.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }


        internal async Task ReceptionInstance_OnReadRequest(object sender,
            ReadOperationEventArgs e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {

                PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced
                                        (PacketParser.Entities.PacketType.WEB_RECEPTION, (short)PacketParser.Entities.PacketAction.Read, true);


                // Top is cast to int for the query, and Status and ChangeReadST are passed through
                // as the request gives them.
                IEnumerable<WebReception> ret = await Initializer.Dal.Reception.GetAllAsync(e.Connection.DepId, e.Status, e.ChangeReadST, (int)e.Top);

                ConnectionManager.GetConnection(e.ConnectionUniqueId)?
                    .SendPacketAsync(WebReception.GenerateReadResponse(ret), Priority.Normal, 0);



            }
            catch (Exception ex)
            {
                // On failure the error is only logged, and the requester gets no read response.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }


        }

        /// <summary>
        /// Resends the receipts recorded as not delivered for the connection's department and
        /// returns an accumulated result of progress messages, per-receipt results and any
        /// exception. maxParallelTasks limits how many receipt deliveries are awaited at once, and
        /// the same value is passed on for sending detail accounts.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendUnSent(ClsConnectionData connection,
    string ConnectionUniqueId,
    short maxParallelTasks = 5
    )
        {
            using var monitor = new JaegerMonitor(nameof(SendUnSent), "ServerHubStandard\\Dal\\ClsReception.cs", 300000);
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // line records the last step reached and is written into the error log, so a failure
            // can be placed within the loop.
            int line = 0;
            try
            {
                line = 1;


                // 60000 * 3 = 180000 ms, which is three minutes.
                int timeOut = 60000 * 3;//3 mins

                // The linked token fires when either the connection is cancelled or the three
                // minutes pass; CancelAfter also sets the same timeout on the linked source
                // itself.
                CancellationTokenSource tokenTimeOut =
     CancellationTokenSource.CreateLinkedTokenSource(connection.cancellationToken, new CancellationTokenSource(timeOut).Token);
                tokenTimeOut.CancelAfter(timeOut);


                line = 5;
                // This query gets only the connection token, so the three-minute limit does not
                // apply to it.
                List<Guid> lst_Guids = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.WebReception, connection.cancellationToken);


                connection.cancellationToken.ThrowIfCancellationRequested();


                // A null or empty list both end here with an information message and nothing sent.
                if (lst_Guids?.Any() != true)
                    return ret.AddInformation(@"برگه دریافت ارسال نشده برای حسابداری در هاست موجود نمیباشد.");
                List<Task<ReturnedSaveFuncInfo>> taskList = new List<Task<ReturnedSaveFuncInfo>>(); ;
                line = 10;
                foreach (Guid guid in lst_Guids)
                {
                    ret.AddInformation($"در حال ارسال برگه دریافت({guid}) به حسابداری");
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    // On timeout the method returns the results gathered so far.
                    if (tokenTimeOut.IsCancellationRequested)
                        return ret;

                    WebReception reception = await Initializer.Dal.Reception.GetAsync(guid, connection.DepId);
                    // Missing or invalid receipts are skipped, leaving only the earlier progress
                    // message for them.
                    if (reception == null)
                        continue;
                    if (reception.CheckValidation().HasError)
                        continue;

                    line = 20;
                    // The detail accounts a receipt refers to are sent and awaited first, so they
                    // go out before the receipt itself.
                    ret.AddReturnedValue(await SendReceptionTafsilSendAsync(reception, connection, maxParallelTasks, tokenTimeOut.Token));
                    if (tokenTimeOut.IsCancellationRequested)
                        return ret;
                    line = 25;
                    taskList.Add(SendReceptionAsync(reception, connection));
                    // For example, with maxParallelTasks 5 the fifth started send brings the count
                    // to 5. The loop then waits for whichever send finishes first and removes it,
                    // leaving 4 in flight before the next receipt.
                    if (taskList.Count >= maxParallelTasks)
                    {
                        line = 30;
                        Task<ReturnedSaveFuncInfo> t = await Task.WhenAny<ReturnedSaveFuncInfo>(taskList);
                        _ = taskList.Remove(t);
                        ret.AddReturnedValue(await t);
                    }

                    line = 35;
                }

                // The remaining sends are awaited together and their results added.
                ret.AddReturnedValue(await Task.WhenAll(taskList));
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in ret but still rethrown, so the caller sees the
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
                // Other failures are logged with the step marker and returned in ret instead of
                // thrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
            return ret;
        }

        /// <summary>
        /// Sends one receipt to the given connection and waits for its delivery acknowledgement,
        /// giving the waiter a 300000 ms (five-minute) limit; failures are logged and returned in
        /// the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendReceptionAsync(WebReception reception, ClsConnectionData connection)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // The waiter, keyed by the receipt Guid and entity part, is created before the
                // packet goes out.
                DeliveryWaiter waiter = new DeliveryWaiter(
                    connection.Context,
                    reception.Guid, EntityPart.WebReception, connection.cancellationToken, 300000);
                connection.SendPacketAsync(WebReception.GenerateSaveRequest(new List<WebReception>() { reception }));
                ret.AddReturnedValue(await waiter.WaitForDelivery());
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;

        }

        /// <summary>
        /// Collects the detail account Guid of each row the receipt refers to and hands them to
        /// ClsTafsil, which sends those not yet delivered to accounting; exceptions are logged and
        /// returned in the result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendReceptionTafsilSendAsync(WebReception reception,
     ClsConnectionData connection,
             short maxParallelTasks,
         CancellationToken timeOutToken)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // The receipt's own tafsil always comes first. Entries are nullable and not
                // deduplicated, so a receipt with one cash row and one transfer row gives 1 + 1 +
                // 3 = 5 entries.
                List<Guid?> listGuid = new List<Guid?>() { reception.TafsilGuid };
                if (reception?.ListNaghd?.Count > 0)
                    foreach (var item in reception.ListNaghd)
                        listGuid.Add(item.TafsilGuid);


                if (reception?.ListBank?.Count > 0)
                    foreach (var item in reception.ListBank)
                        listGuid.Add(item.TafsilGuid);


                // For cheques, the payer's tafsil is the one taken.
                if (reception?.ListCheck?.Count > 0)
                    foreach (var item in reception.ListCheck)
                        listGuid.Add(item.A2re_PardazandeTafsilGuid);


                if(reception?.ListEnteghal?.Count > 0)
                    foreach (var item in reception.ListEnteghal)
                    {
                        listGuid.Add(item.TafsilGuid);
                        // Each transfer adds three Guids: the row's own, the debit side and the
                        // credit side.
                        listGuid.Add(item.DebitTafsilGuid);
                        listGuid.Add(item.CreditTafsilGuid);
                    }

                // The three-minute token from SendUnSent is passed on here, together with the
                // parallel limit.
                res.AddReturnedValue(
                    await ClsTafsil.SendTafsilIfNotDeliveredToAccAsync(connection, maxParallelTasks, listGuid,timeOutToken));

            }
            catch(Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

    }
}
