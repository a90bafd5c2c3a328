/*
 * Handles reception packets arriving on server connections. Read requests are answered from the
 * data layer. Save requests are fixed and saved item by item; for some sources a linked order is
 * also saved and pushed out. One save response then goes back to the requester, and successfully
 * saved items are forwarded to the department's accounting connection. SendUnSent resends
 * receptions whose delivery is still pending: it pushes their tafsil records first, then sends
 * each reception and waits for delivery with bounded parallelism. Errors are logged and gathered
 * into ReturnedSaveFuncInfo results instead of thrown, except cancellation in SendUnSent.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Server.Core.Assistance;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    public class ClsReception : IEntity<WebReception>
    {
        /// <summary>
        /// The constructor is private, so the only instance is the one created by NestedReception
        /// and exposed through ReceptionInstance.
        /// </summary>
        private ClsReception() { }

        /// <summary>
        /// Yields null for connections outside the accounting family. Otherwise it yields a list of
        /// every given item with no per-item filtering, or null when lst is null.
        /// </summary>
        public Task<List<WebReception>> ApplyAccessAsync(IEnumerable<WebReception> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
            {
                return Task.FromResult((List<WebReception>)null);
            }

            return Task.FromResult(lst?.ToList());
        }

        internal async Task ReceptionInstance_OnReadRequest(object sender, ReadOperationEventArgs e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // The packet is marked as processed before the query runs, so it counts as
                    // handled even when the read below throws.
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Reception, (short)ReceptionActions.ReadRequest);
                    // The query is scoped to the connection's department with a single read
                    // status. It passes the request's ChangeReadST, Modified and Top values and
                    // uses the connection's cancellation token.
                    var lst = await Initializer.Dal.Reception.GetAllAsync(e.Connection.DepId, new List<ReadStatus> { e.Status }, e.ChangeReadST, e.Modified, e.Connection.cancellationToken, e.Top);
                    // The target connection is looked up again by unique id when sending; if it is
                    // gone, the null-conditional call drops the response. The send is not awaited.
                    ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebReception.GenerateReadResponse(lst));
                }
                catch (Exception ex)
                {
                    // On failure the error is only logged and the requester gets no read response.
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }

        internal async Task ReceptionInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebReception> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                // ss gets exactly one response per incoming item, success or failure.
                // successfullySavedList keeps only the items whose combined results had no error.
                var ss = new List<SaveResponse>();
                var successfullySavedList = new List<WebReception>();
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Reception, (short)ReceptionActions.SaveRequest);
                    // A disposed or cancelled connection ends the handler silently, with no
                    // response sent.
                    if (e.Connection.IsDisposed || e.Connection.cancellationToken.IsCancellationRequested)
                        return;

                    // This throw lands in the outer catch, so it is logged and no save response is
                    // sent at all.
                    if (e.ConnectionData == null || e.Connection.DepId <= 0)
                        throw new InvalidOperationException("e.ConnectionData == null || e.Connection.DepId <= 0");

                    foreach (var item in e.ConnectionData)
                    {
                        try
                        {
                            // res gathers both the order save and the reception save for this
                            // item, so a failed order save also marks the item as failed.
                            var res = new ReturnedSaveFuncInfo();
                            // Each item is fixed before any order lookup or save, so the later
                            // steps see the fixed values.
                            await Initializer.Dal.Reception.FixAsync(e.Connection, item);
                            if (e.Connection.Source == ENSource.General || e.Connection.Source == ENSource.DepartemanCoding) // ثبت خودکار سند معادل در هسته مرکزی
                            {
                                // A null OrderGuid is looked up as Guid.Empty.
                                var order = await Initializer.Dal.Order.GetAsync(e.Connection.DepId, item.OrderGuid.GetValueOrDefault());
                                // Only cash-or-check receptions with an existing order go through
                                // order creation; all other items skip straight to the reception
                                // save.
                                if (order != null && item.PaymentMethod == PaymentMethod.CheckOrNakd)
                                {
                                    #region create order for transfer
                                    order.Reception = item;
                                    order.ReceptionGuid = item.Guid;
                                    order.FactorType = Document.SimpleForm;
                                    // The order is saved with the connection's context after being
                                    // linked to this reception and set to the simple document
                                    // form.
                                    res.AddReturnedValue(await Initializer.Dal.Order.SaveAsync(e.Connection.Context, e.Connection, order, true));
                                    #endregion

                                    #region send order
                                    if (!res.HasError)
                                    {
                                        // After a successful order save, the item's reference and
                                        // delivery fields are overwritten with fixed values before
                                        // its own save. The save response built below therefore
                                        // carries these values.
                                        item.ReferencedId = 100;
                                        item.HostRefrenced = "100";
                                        item.Guid = item.Guid;
                                        item.DeliveryId = 100;
                                        // One packet is built and sent, without awaiting, to the
                                        // department's accounting connection. It also goes to
                                        // every connection in the same department whose
                                        // CustomerTafsilGuid equals the order's TafsilGuid.
                                        var orderPackets = WebOrder.GenerateSaveRequest(new List<WebOrder>() { order });
                                        ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId)?.SendPacketAsync(orderPackets, Priority.High);
                                        var customerConnections = ConnectionManager.Instance.GetAllConnectionsData()?.Where(con => con.DepId == e.Connection.DepId && con.CustomerTafsilGuid == order.TafsilGuid)?.ToList();
                                        if (customerConnections?.Count > 0)
                                        {
                                            foreach (var customerConnection in customerConnections)
                                                customerConnection?.SendPacketAsync(orderPackets, Priority.High);
                                        }
                                    }
                                    #endregion
                                }
                            }
                            // The reception is saved whatever the order step returned.
                            res.AddReturnedValue(await Initializer.Dal.Reception.SaveAsync(e.Connection.DepId, e.Connection.UserId, e.Connection.HashId, e.Connection.Source, item));
                            if (!res.HasError)
                                successfullySavedList.Add(item);

                            // The response is built from the item after its save, with
                            // SaveResultStatus true only when neither save reported an error.
                            ss.Add(new SaveResponse()
                            {
                                Date = DateTime.Now,
                                ReferencedId = item.ReferencedId,
                                HostRefrenced = item.HostRefrenced,
                                Guid = item.Guid,
                                Message = item.DeliveryMessage,
                                SaveResultStatus = !res.HasError,
                                Shortmessage = item.DeliveryShortMessage
                            });
                        }
                        catch (Exception ex)
                        {
                            // A failure on one item adds a failed response for that item only,
                            // carrying its Guid and this exception's message; results of other
                            // items are kept.
                            ss.Add(new SaveResponse()
                            {
                                Date = DateTime.Now,
                                ReferencedId = 0,
                                HostRefrenced = "",
                                Guid = item.Guid,
                                Message = ex.Message,
                                SaveResultStatus = false,
                                Shortmessage = ex.Message
                            });
                            WebErrorLog.Instance.StartLog(ex);
                        }
                    }

                    // All per-item responses go back in one high-priority packet after the loop,
                    // so the requester waits for the whole batch.
                    ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebReception.GenerateSaveResponse(ss), Priority.High);

                    // Only items whose saves all succeeded are forwarded to accounting, in one
                    // batch.
                    if (successfullySavedList.Count > 0)
                    {
                        ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId)?.SendPacketAsync(WebReception.GenerateSaveRequest(successfullySavedList), Priority.High);
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// NestedReception's static constructor runs on its first use, creating the single instance
        /// the first time this property is read.
        /// </summary>
        public static ClsReception ReceptionInstance { get { return NestedReception.ReceptionInstance; } }

        public async Task<ReturnedSaveFuncInfo> SendUnSent(ClsConnectionData connection, string ConnectionUniqueId, short maxParallelTasks = 5)
        {
            // The monitor gets five minutes, longer than the three-minute send budget used below.
            using (var monitor = new JaegerMonitor(5 * 60 * 1000))
            {
                var ret = new ReturnedSaveFuncInfo();
                // line records the last stage reached; it is attached to the log when an
                // unexpected exception is caught.
                var line = 0;
                try
                {
                    line = 1;
                    var timeout = 3 * 60 * 1000;
                    // The linked token is cancelled when either the connection's token or the
                    // timeout source fires. With timeout = 3 * 60 * 1000 that is 180000 ms.
                    var tokenTimeOut = CancellationTokenSource.CreateLinkedTokenSource(connection.cancellationToken, new CancellationTokenSource(timeout).Token);
                    tokenTimeOut.CancelAfter(timeout);

                    line = 5;
                    // This query uses only the connection's token, not the three-minute timeout.
                    var guidList = await Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.A03_1_Reception, connection.cancellationToken);

                    if (connection.cancellationToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (guidList == null || !guidList.Any())
                    {
                        // An empty or null list is not an error; an information entry is returned
                        // instead.
                        return ret.AddInformation($"برگه دریافت ارسال نشده برای حسابداری در هاست موجود نمیباشد.", "", "");
                    }

                    var tasksToProceed = new List<Task<ReturnedSaveFuncInfo>>();

                    line = 10;
                    foreach (var guid in guidList)
                    {
                        // The information entry is added before the checks, so it also appears for
                        // items that are then skipped.
                        ret.AddInformation($"در حال ارسال برگه دریافت({guid}) به حسابداری", "", "");
                        if (connection.cancellationToken.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        if (tokenTimeOut.IsCancellationRequested)
                        {
                            // On timeout, whatever has been gathered so far is returned without an
                            // error. Results of sends still held in tasksToProceed are not
                            // included.
                            return ret; // to continue caller
                        }
                        var resItem = await Assistance.Initializer.Dal.Reception.GetAsync(guid, connection.DepId);
                        // Items that are missing or fail CheckValidation are skipped with no error
                        // added.
                        if (resItem != null && !resItem.CheckValidation().HasError)
                        {
                            #region sendTafsilTo hesabdari
                            line = 20;
                            // The tafsil records the reception refers to are pushed before the
                            // reception itself, under the timeout token.
                            ret.AddReturnedValue(await SendReceptionTafsilSendAsync(resItem, connection, maxParallelTasks, tokenTimeOut.Token));
                            #endregion

                            if (tokenTimeOut.IsCancellationRequested)
                            {
                                return ret; // to continue caller
                            }

                            #region send to hesabdari
                            line = 25;
                            // This keeps at most maxParallelTasks sends in flight. With 5, adding
                            // the fifth makes the count reach 5, so the first to finish is awaited
                            // and removed, leaving 4 before the next add.
                            tasksToProceed.Add(SendReceptionAsync(resItem, connection));
                            if (tasksToProceed.Count >= maxParallelTasks)
                            {
                                line = 30;
                                var fc = await Task.WhenAny(tasksToProceed);
                                tasksToProceed.Remove(fc);
                                ret.AddReturnedValue(await fc);
                            }
                            #endregion
                            line = 35;
                        } // item not null
                    }

                    // Sends still pending after the loop are awaited together and their results
                    // added.
                    ret.AddReturnedValue(await Task.WhenAll(tasksToProceed));
                }
                catch (OperationCanceledException ex)
                {
                    // The cancellation is recorded in ret and then rethrown, so the caller gets
                    // the exception rather than ret.
                    ret.AddReturnedValue(ex);
                    throw;
                }
                catch (ThreadAbortException ex)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Any other exception is logged with its stage and returned inside ret.
                    ret.AddReturnedValue(ex);
                    WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                }

                return ret;
            }
        }
        /// <summary>
        /// Sends one reception to the given connection and waits for its delivery confirmation. The
        /// DeliveryWaiter for the reception's Guid is created before the send starts. The send runs
        /// on Task.Run without being awaited, so errors from it are not seen here. The returned
        /// value is whatever WaitForDelivery yields within 60000 ms.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendReceptionAsync(WebReception reception, ClsConnectionData connection)
        {
            using (var monitor = new JaegerMonitor(60 * 1000))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    using (var waiter = new DeliveryWaiter(connection.Context, reception.Guid, EntityPart.A03_1_Reception, connection.cancellationToken, 5 * 60 * 1000))
                    {
                        _ = Task.Run(() => connection.SendPacketAsync(WebReception.GenerateSaveRequest(new List<WebReception>() { reception })));
                        ret.AddReturnedValue(await waiter.WaitForDelivery(60 * 1000));
                        return ret;
                    }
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
        /// Collects the reception's own TafsilGuid plus the one on each cash, bank, check (payer)
        /// and transfer line, and hands them to ClsTafsil to send any not yet delivered. For
        /// example, a reception with two cash lines and one check gives three entries. Nulls and
        /// duplicates are passed on as they are.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendReceptionTafsilSendAsync(WebReception reception, ClsConnectionData connection, short maxParallelTasks, CancellationToken timeOutToken)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var lstGuids = new List<Guid?>() { reception.TafsilGuid };
                if (reception?.ListNaghd?.Count > 0)
                {
                    foreach (var naghd in reception.ListNaghd)
                        lstGuids.Add(naghd.TafsilGuid);
                }
                if (reception?.ListBank?.Count > 0)
                {
                    foreach (var bank in reception.ListBank)
                        lstGuids.Add(bank.TafsilGuid);
                }
                if (reception?.ListCheck?.Count > 0)
                {
                    foreach (var check in reception.ListCheck)
                        lstGuids.Add(check.A2re_PardazandeTafsilGuid);
                }
                if (reception?.ListEnteghal?.Count > 0)
                {
                    foreach (var ent in reception.ListEnteghal)
                        lstGuids.Add(ent.TafsilGuid);
                }
                res.AddReturnedValue(await ClsTafsil.SendTafsilIfNotDeliveredToAccAsync(connection, maxParallelTasks, lstGuids, timeOutToken));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Holds the single ClsReception instance; its static constructor sets it on the first use
        /// of the class.
        /// </summary>
        class NestedReception
        {
            static NestedReception()
            {
                ReceptionInstance = new ClsReception();
            }
            internal static readonly ClsReception ReceptionInstance;
        }
    }
}
