/*
 * Handles ticket-detail entities on the server hub: it saves details a connection sends, marks
 * details as seen or delivered, and relays the changes to the department's other connections. The
 * save, seen and delivered handlers each check the event, store through
 * Initializer.Dal.TicketDet.Save, and then hand the list to SendToOthers. SendToOthers routes the
 * list by each connection's source and by the target of the detail's parent ticket.
 * SendNotDeliveredAsync sends the details that the delivery-status store reports as not sent. Two
 * static dictionaries keyed by department id are shared by all callers, and the single instance
 * comes from a nested holder class.
 */
#region

#region

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Initializer.DalInterfaces;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Extensions;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using Server.Core.CacheStatics;
using Server.Core.Connection;
using Server.Core.Jeager;
using Server.Core.Logger;
using ServerHub.Connection;

#endregion

#endregion

namespace ServerHub.Dal.Tickets
{
    /// <summary>
    /// Singleton entity handler for WebTicketDet; its event handlers take ConnectionEventArgs and
    /// find the sending connection again through ConnectionManager by ConnectionUniqueId.
    /// </summary>
    public class ClsTicketDet : Server.Core.IEntity<WebTicketDet>
    {
        #region Properties

        /// <summary>
        /// Maps a department id to the time UpdateDictionary last ran for it; it is static, so it
        /// is shared across every caller of the singleton.
        /// </summary>
        private static readonly ConcurrentDictionary<short, DateTime>
            _dicIsModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();

        /// <summary>
        /// Maps a department id to a flag; SendNotDeliveredAsync writes false when the department
        /// has no unsent ticket details.
        /// </summary>
        private static readonly ConcurrentDictionary<short, bool>
            _dicIsNewTicketDetDetExistsFromClient = new ConcurrentDictionary<short, bool>();

        /// <summary>
        /// The private constructor leaves the nested holder as the only place that can create the
        /// instance.
        /// </summary>
        private ClsTicketDet()
        {
        }

        public static ClsTicketDet TicketDetInstance => NestedTicketDet.TicketDetInstance;

        private class NestedTicketDet
        {
            internal static readonly ClsTicketDet TicketDetInstance = new ClsTicketDet();

            /// <summary>
            /// The explicit empty static constructor stops the field from being marked
            /// beforefieldinit, so the instance is built when the holder is first touched.
            /// </summary>
            static NestedTicketDet()
            {
            }
        }

        /// <summary>
        /// Returns the list unchanged for accounting-family connections and null for all others; it
        /// does not filter items one by one. A null connection throws inside the try, is logged,
        /// and also yields null.
        /// </summary>
        public async Task<IEnumerable<WebTicketDet>> ApplyAccessAsync(IEnumerable<WebTicketDet> lst,
            IClsConnectionData connection)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (connection.IsAccountingFamily == false) return null;

                return lst;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
        }

        /// <summary>
        /// TryRemove followed by TryAdd overwrites any stored time. For example, department 5 with
        /// an older entry ends up holding the current DateTime.Now.
        /// </summary>
        public static void UpdateDictionary(short depId)
        {
            _dicIsModifiedDepartmentData.TryRemove(depId, out var _);
            _dicIsModifiedDepartmentData.TryAdd(depId, DateTime.Now);
        }

        /// <summary>
        ///     ارسال درخواست گیرنده جزئیات
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="ConnectionUniqueId"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection,string ConnectionUniqueId)
        {
            // The result is returned with nothing added on the normal path. Cancellation is
            // recorded in the result instead of being rethrown, and the finally block still sends
            // the sync-done response.
            using var monitor = new JaegerMonitor();
            var result = new ReturnedSaveFuncInfo();
            try
            {
                if (DateTime.Now.Year > 2021 && DateTime.Now.Month > 2) Serilog.Log.Error("یادت باشه پیاده کنی.");

                return result;
            }
            catch (OperationCanceledException ex)
            {
                result.AddReturnedValue(ex);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                result
                    .AddReturnedValue(e);
            }
            finally
            {
                try
                {
                    // The call is not awaited, so the empty catch only absorbs exceptions thrown
                    // before the first await inside it.
                    ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken,connection);
                }
                catch 
                {
                    
                }
            }

            return result;
        }
           /// <summary>
        ///     ذخیره  کردن جزئیات تیکت توسط سرور و ارسال به بقیه اتصالات
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        internal async Task TicketDetInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebTicketDet> e)
        {
            using var monitor = new JaegerMonitor();
            var sb = new StringBuilder();
            try
            {
                // The packet is marked as processed before validation, so a request dropped by the
                // check below is still recorded.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Entity, (short) 11, true);
                // A request with no details, or with a missing or non-positive department id, is
                // dropped without any response to the sender.
                if (e?.ConnectionData == null || e.ConnectionData.Count <= 0 ||
                    e?.Connection?.DepId == null || (e?.Connection?.DepId ?? 0) <= 0)
                    return;

                var connection = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                // The user account info is fetched once before the loop and used for every detail
                // in the batch.
                var userInfo = await connection.GetUserAccInfoAsync();
                foreach (var prd in e.ConnectionData)
                {
                    sb.AppendLine("جزئیات تیکت برای ذخیره وارد سرور شد.");
                    sb.AppendLine(prd.Desc??"");
                    // SourceName defaults to a single space and is replaced only when the
                    // connection belongs to a customer.
                    prd.SourceName = " ";
                    // A non-empty customer guid makes the customer the source. Otherwise, any
                    // source except the three server and billing kinds becomes the accounting
                    // user. Details from those three kinds keep the Source and SourceType the
                    // client sent.
                    if (e?.Connection.CustomerTafsilGuid != null &&
                        e.Connection.CustomerTafsilGuid != Guid.Empty) // تیکت وارد شده مربوط به مشتری است
                    {
                        var cus = Initializer.Dal.Cus.LoadData(e.Connection.DepId, e.Connection.CustomerTafsilGuid);
                        prd.SourceName = $"{cus.Name} {cus.Family}";
                        sb.AppendLine("جزئیات دریافتی مربوط به مشتری یک دپارتمان است");
                        prd.SourceType = TicketTargetEnum.CUSTOMER_ID;
                        prd.Source = e?.Connection.CustomerTafsilGuid.ToString();

                    }
                    else if (e.Connection.Source != ENSource.Billing_External &&
                             e.Connection.Source != ENSource.Management_Server && e.Connection.Source != ENSource.Billing_Local )
                    {
                        if (connection.UserAccGuid != Guid.Empty)
                            prd.Source = userInfo.Guid.ToString();

                        sb.AppendLine("جزئیات دریافتی مربوط به کاربر حسابداری است");
                        sb.AppendLine(userInfo.Name??"");
                        prd.SourceType = TicketTargetEnum.USERS;
                        // When userInfo is null, the source falls back to the string form of an
                        // empty Guid.
                        prd.Source = userInfo?.Guid.ToString() ?? Guid.Empty.ToString();
                    }
                }

                // One detail with an empty Guid rejects the whole batch before anything is saved;
                // the throw reaches the catch, which sends a failure response.
                if (e.ConnectionData.Where(prd => prd.Guid == Guid.Empty).Count() > 0)
                    throw new Exception("تیکت پارت دریافتی حاوی شناسه صفر یا منفی میباشد");

                var result = await Initializer.Dal.TicketDet.Save(e.Connection.DepId, e.Connection.HashId, e.ConnectionData,
                    e.Connection.Source,
                    ConnectionManager.GetConnection(e.ConnectionUniqueId).cancellationToken);

                

                // The save result rows carry the request's PartitionId, so the sender can match
                // the response to its partition.
                foreach (var itm in result)
                    itm.PartitionId = e.PartitionId;
                // The save response goes back only when PacketManager returns true for this part,
                // total and reference id.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    ConnectionManager.GetConnection(e.ConnectionUniqueId)
                        ?.SendPacketAsync(WebTicketDet.GenerateSaveResponse(result), Priority.ONE);
                    sb.AppendLine("نتیجه ذخیره سازی به درخواست کننده اعلام شد");
                }

                // اگر لیست اتصالاتی که باید بروز شوند خالی نباشد
                if (e.ConnectionData?.Count > 0)
                    SendToOthers(e.ConnectionData, e.Connection.DepId, e.Connection.HashId,sb);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown, so the sender gets no failure response and nothing is
                // relayed.
                throw;
            }
            catch (Exception err)
            {
                WebErrorLog.ErrorLogInstance.StartLog(err);
                // The failure reply is a single SaveResponse with status false; PacketManager is
                // also told that this part failed.
                var ret = new List<SaveResponse>
                {
                    new SaveResponse
                    {
                        SaveResultStatus = false
                    }
                };
                sb.AppendLine("خطا در ذخیره سازی جزئیات تیکت");
                sb.AppendLine(err.Message??"");
                InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);
                ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(
                    WebTicketDet.GenerateSaveResponse(ret), Priority.ONE);
            }
        }

        /// <summary>
        ///     ارسال جزئیات تیکت به سایر اتصالاتی که باید بروز شوند
        /// </summary>
        /// <param name="ticketDets"></param>
        /// <param name="depId"></param>
        /// <param name="hashId"></param>
        /// <returns></returns>
        private async void SendToOthers(List<WebTicketDet> ticketDets, short depId, long hashId,StringBuilder sb=null)
        {
            try
            {
            // Picks the department's live, non-null connections except the sender, which is
            // matched by HashId.
            var connectionsToSendToThem = ConnectionManager.GetConnectionsData(depId)?.Where(p => null != p && !p.IsDisposed && p.HashId != hashId).ToList();
            if (connectionsToSendToThem != null)
                foreach (var prd in connectionsToSendToThem)
                {
                    if (prd == null||prd.IsDisposed) continue;
                    // The list is routed by connection source. Management server, external billing
                    // and PC connections get the whole list at once. Customer and mobile
                    // connections get one packet per matching detail. Sources with no case here
                    // receive nothing.
                    switch (prd.Source)
                    {
                        case ENSource.Management_Server:
                        case ENSource.Billing_External:
                        case ENSource.PC: // برای سرور مدیریت و حسابدار و باجه
                        {
                            // The send is not awaited. ApplyAccessAsync may return null here for
                            // connections outside the accounting family.
                            prd.SendPacketAsync(
                                WebTicketDet.GenerateReadResponse(await ApplyAccessAsync(ticketDets, prd), 0,
                                    false), Priority.LOWEST);
                            sb?.AppendLine("به حسابیار و باجه و حسابداری ارسال شد");
                            break;
                        }
                        case ENSource.Customer:
                        {
                            foreach (var prdd in ticketDets)
                            {
                                // The parent ticket is loaded by each detail's MasterGuid. The
                                // detail is sent when that ticket's source type or destination
                                // type is CUSTOMER_ID.
                                var ticket = Initializer.Dal.Ticket.LoadData(prdd.MasterGuid);
                                if (ticket?.SourceType == TicketTargetEnum.CUSTOMER_ID ||
                                    ticket?.DestinationType == TicketTargetEnum.CUSTOMER_ID)
                                    prd.SendPacketAsync(
                                        WebTicketDet.GenerateReadResponse(
                                            await ApplyAccessAsync(new List<WebTicketDet> {prdd}, prd), 0,
                                            false), Priority.LOWEST);
                            }

                            break;
                        }
                        case ENSource.Mobile_Application: //  برای سفارش گیر
                        {
                            foreach (var prdd in ticketDets)
                            {
                                var ticket = Initializer.Dal.Ticket.LoadData(prdd.MasterGuid);
                                // kar marks whether this mobile connection should receive the
                                // detail. A customer-typed ticket matches when its Source or
                                // Destination string equals the connection's customer guid string.
                                bool kar = false;
                                if (ticket != null)
                                {
                                    if (ticket.SourceType == TicketTargetEnum.CUSTOMER_ID && ticket.Source==prd.CustomerTafsilGuid.ToString())
                                    {
                                        kar = true;
                                    }
                                    else if (ticket.DestinationType == TicketTargetEnum.CUSTOMER_ID && ticket.Destination==prd.CustomerTafsilGuid.ToString())
                                    {
                                        kar = true;
                                    }
                                    else if (ticket.SourceType == TicketTargetEnum.PERSONAL &&
                                             prd.Source==ENSource.Management_Server) kar = true;
                                    else if(ticket.DestinationType==TicketTargetEnum.PERSONAL && prd.Source==ENSource.Management_Server)
                                    {
                                        kar = true;
                                    }
                                }
                                if (kar)
                                    prd.SendPacketAsync(
                                        WebTicketDet.GenerateReadResponse(
                                            await ApplyAccessAsync(new List<WebTicketDet> {prdd}, prd), 0,
                                            false), Priority.LOWEST);
                            }
                            sb?.AppendLine("به سفارشگیر ها ارسال شد");
                            break;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        ///     تیکت های  ثبت شده ای که به سمت مقابل ارسال نشده اند را ارسال می کنیم
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="ConnectionUniqueId"></param>
        /// <returns></returns>
        public async Task SendNotDeliveredAsync(ClsConnectionData connection,string ConnectionUniqueId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Gets the ids of ticket-detail entries for the department that are still marked
                // as not sent.
                var details = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId,
                        EntityPart.Ticket_Detail, connection.cancellationToken);
                connection.cancellationToken.ThrowIfCancellationRequested();
                // With nothing pending, the department's flag is replaced with false, and the
                // method returns without sending anything.
                if (details == null || details.Count <= 0)
                {
                    // معادل فالس
                    _dicIsNewTicketDetDetExistsFromClient.TryRemove(connection.DepId, out var _);
                    _dicIsNewTicketDetDetExistsFromClient.TryAdd(connection.DepId, false);
                    return;
                }

                foreach (var prd in details)
                {
                    // Cancellation is checked before each detail. Each loaded detail is sent as
                    // its own save request, awaited in order, and ids with no stored detail are
                    // skipped.
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    var det = Initializer.Dal.TicketDet.LoadData(prd);
                    if (det == null) continue;
                    await connection.SendPacketAsync(WebTicketDet.GenerateSaveRequest(new List<WebTicketDet> {det}),
                        Priority.LOWEST);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown to the caller; other errors are only logged.
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        ///     ارسال  پیام خوانده شده به سایر پنجره ها
        /// </summary>
        /// <param name="e"></param>
        internal async Task TicketDetInstance_OnSeenRequest(object sender,
            ConnectionEventArgs<WebTicketDet> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // The packet is marked as processed first, as in the save handler.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Entity, (short) 18, true);
                if (e?.ConnectionData == null || e.ConnectionData.Count <= 0 || e?.Connection?.DepId == null ||
                    (e?.Connection?.DepId ?? 0) <= 0)
                    return;
                var connection = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                var userInfo = await connection.GetUserAccInfoAsync();
                // Details that originated with the reader are dropped according to the sender's
                // source. For example, a PC user with guid G sending details whose Source is G and
                // H keeps only H. Accounting, management and external billing senders drop
                // PERSONAL details. Any other source throws, which leads to a failure response.
                if (e.Connection.Source == ENSource.Mobile_Application || e.Connection.Source == ENSource.Customer)
                {
                    // یعنی سفارش گیر یا خود مشتری موبایل بوده
                    if (e.Connection.CustomerTafsilGuid == Guid.Empty) return;
                    e.ConnectionData = e.ConnectionData.Where(w =>
                        w.Source != e.Connection.CustomerTafsilGuid.ToString()).ToList();
                }

                else if (e.Connection.Source == ENSource.PC)
                {
                    e.ConnectionData = e.ConnectionData.Where(w =>
                        w.Source != (userInfo?.Guid ?? Guid.Empty).ToString()).ToList();
                }
                else if (e.Connection.Source == ENSource.Accounting_Server || // اگر کلاینت حسابدار یا حسابیار باشد
                         e.Connection.Source == ENSource.Management_Server ||
                         e.Connection.Source ==
                         ENSource.Billing_External) // یعنی باید بین سورس های حسابدار و Pc و توزیع کننده و مدیریت به اشتراک گذاشته شود یعنی خوانده شده باشد
                {
                    e.ConnectionData = e.ConnectionData?.Where(w => w.SourceType != TicketTargetEnum.PERSONAL).ToList();
                }
                else
                {
                    throw new Exception($"برای این سورس تصمیم گیری نشده است:{e.Connection.Source}");
                }

                // توسط سرور
                foreach (var itm in e.ConnectionData)
                {
                    // The server sets SEEN, Seen and Modified itself on every remaining detail
                    // before saving, instead of trusting the client's values.
                    itm.ServerStatus = ServerStatusForClient.SEEN;
                    itm.Seen = true;
                    itm.Modified = DateTime.Now;
                }


                // Unlike the save handler, the seen response is sent without asking PacketManager
                // and carries the request's PartitionId.
                var result = await Initializer.Dal.TicketDet.Save(e.Connection.DepId, e.Connection.HashId, e.ConnectionData,
                    e.Connection.Source, ConnectionManager.GetConnection(e.ConnectionUniqueId).cancellationToken);
                ConnectionManager.GetConnection(e.ConnectionUniqueId)
                    ?.SendPacketAsync(WebTicketDet.GenererateSeenResponse(result, e.PartitionId), Priority.ONE);

                var connections = ConnectionManager.GetConnectionsData(e.Connection.DepId);

                // The filtered input list is relayed rather than the save result, and no progress
                // log is passed.
                SendToOthers(e.ConnectionData, e.Connection.DepId, e.Connection.HashId);
            }
            catch (Exception err)
            {
                WebErrorLog.ErrorLogInstance.StartLog(err);
                // There is no separate cancellation catch here, so a canceled seen request also
                // gets a failure response that includes the exception message.
                var ret = new List<SaveResponse>
                {
                    new SaveResponse
                    {
                        Message = err.Message,
                        Shortmessage = "خطا در سررو",
                        SaveResultStatus = false
                    }
                };
                InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);

                ConnectionManager.GetConnection(e.ConnectionUniqueId)
                    ?.SendPacketAsync(WebTicketDet.GenerateSaveResponse(ret), Priority.ONE);
            }
        }

        #endregion

        #region New

        internal async Task TicketDetInstance_OnDeliverdRequest(object arg1, ConnectionEventArgs<Guid> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // The handler receives only detail Guids; an empty set returns at once.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Entity, (short) 20, true);
                if (e.ConnectionData == null || !e.ConnectionData.Any())
                    return;
                List<WebTicketDet> ticketDets = new List<WebTicketDet>();
                // Details already SEEN or OK are skipped so a delivery notice never lowers a seen
                // detail back to OK. For example, from three Guids (one SEEN, one missing, one
                // pending), only the pending one is saved as OK.
                foreach (var guid in e.ConnectionData)
                {
                    var det = Initializer.Dal.TicketDet.LoadData(guid);
                    if (det == null) continue;
                    if (det.ServerStatus == ServerStatusForClient.SEEN ||
                        det.ServerStatus == ServerStatusForClient.OK)
                        continue;
                    det.Modified = DateTime.Now;
                    det.ServerStatus = ServerStatusForClient.OK;
                    ticketDets.Add(det);
                }

                // When every id is skipped, nothing is saved or relayed. In both cases the sender
                // gets no reply.
                if (ticketDets.Any())
                {
                    await Initializer.Dal.TicketDet.Save(e.Connection.DepId, e.Connection.HashId, ticketDets,
                        e.Connection.Source, e.Connection.cancellationToken);
                    SendToOthers(ticketDets, e.Connection.DepId, e.Connection.HashId);
                }
            }
            catch (Exception ex)
            {
                // Errors, cancellation included, are only logged; no failure response goes back to
                // the sender.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion
    }
}
