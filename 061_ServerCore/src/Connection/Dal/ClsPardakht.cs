/*
 * Handles payment entities (WebPardakht) for a department through one shared instance. The
 * instance resends payments not yet delivered to accounting, first pushing each payment's related
 * tafsil entities. It limits how many payment sends run at once, and each send waits for a
 * delivery acknowledgement. Read and save request handlers serve client connections: saves are
 * fixed, stored, answered per item, and the successful ones are forwarded to the department's
 * accounting connection. Every outcome is gathered into a ReturnedSaveFuncInfo or logged rather
 * than thrown.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Singleton entity handler; the private constructor and the nested holder class make
    /// PardakhtInstance the only way to get an instance.
    /// </summary>
    public class ClsPardakht : IEntity<WebPardakht>
    {
        private ClsPardakht()
        {}

        /// <summary>
        /// Apply Access Table For General
        /// </summary>
        /// <param name="lst">List That Apply Access</param>
        /// <param name="connection">where response for</param>
        /// <returns>List thet applyed</returns>
        public Task<List<WebPardakht>> ApplyAccessAsync(IEnumerable<WebPardakht> lst, IClsConnectionData connection) => !connection.IsAccountingFamily ? Task.FromResult((List<WebPardakht>)null) : Task.FromResult(lst.ToList());

        /// <summary>
        /// Pardakht Instance For Singleton Implemention
        /// </summary>
        public static ClsPardakht PardakhtInstance => NestedPardakht.PardakhtInstance;

        /// <summary>
        /// Fixing Unsent Entities
        /// </summary>
        /// <returns>
        /// Complate State
        /// </returns>
        public async Task<ReturnedSaveFuncInfo> SendUnsent(ClsConnectionData connection, string connectionUniqueId, short maxParallelTasks = 5)
        {

            using (var monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                // Stage marker written into exception logs as "line:N": 0 before setup, 2 during
                // token setup and the not-sent query, 3 once the query has returned.
                int line = 0;
                try
                {
                    line = 2;
                    // 180000 ms is three minutes; the linked source is cancelled when the
                    // connection token is cancelled or that time elapses, whichever comes first.
                    int timeOutMilliseconds = 180000;
                    CancellationTokenSource timeOut = CancellationTokenSource.CreateLinkedTokenSource(connection.cancellationToken, new CancellationTokenSource(timeOutMilliseconds).Token);
                    timeOut.CancelAfter(timeOutMilliseconds);
                    // Fetches the Guids of this department's payments that are not yet marked as
                    // delivered.
                    List<Guid> lstUndelivred = await (Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.WebPardakht, connection.cancellationToken));
                    line = 3;
                    if (connection.cancellationToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // Nothing to send is reported as information, not as an error.
                    if (lstUndelivred is null || !lstUndelivred.Any())
                    {
                        return ret.AddInformation($"برگه پرداختی برای ارسال به حسابداری موجود نیست");
                    }
                    List<Task<ReturnedSaveFuncInfo>> lstTasks = new List<Task<ReturnedSaveFuncInfo>>();
                    foreach (Guid item in lstUndelivred)
                    {
                        ret.AddInformation($"در حال ارسال برگه پرداخت({item}) به حسابداری.");

                        if (connection.cancellationToken.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        // On timeout the method logs and returns the results gathered so far.
                        if (timeOut.IsCancellationRequested)
                        {
                            WebErrorLog.Instance.StartLog("!!! TimeOut Token is Cancell in Pardakht !!!");
                            return ret;
                        }

                        // Payments that cannot be loaded are skipped without a message.
                        WebPardakht wPardakht = await (Initializer.Dal.Pardakht.GetAsync(item, connection.DepId));

                        if (!(wPardakht is null))
                        {
                            // Payments that fail validation are skipped and not sent.
                            if (!wPardakht.CheckValidation().HasError)
                            {
                                // The related tafsil send is awaited before this payment's own
                                // send is started, and it shares the overall timeout token.
                                ret.AddReturnedValue(await (SendPardakhtTafsilSendAsync(wPardakht, connection, maxParallelTasks, timeOut.Token)));
                                if (timeOut.IsCancellationRequested)
                                {
                                    WebErrorLog.Instance.StartLog("!!! TimeOut Token is Cancell in Pardakht !!!");
                                    return ret;
                                }

                                // The payment send is started without awaiting; its task joins the
                                // pending list.
                                lstTasks.Add(SendPardakhtAsync(wPardakht, connection));

                                // Throttle: with maxParallelTasks 5, adding the fifth task waits
                                // for whichever finishes first, removes it and merges its result,
                                // leaving 4 pending before the next payment.
                                if (lstTasks.Count >= maxParallelTasks)
                                {
                                    Task<ReturnedSaveFuncInfo> first = await Task.WhenAny(lstTasks); lstTasks.Remove(first);
                                    ret.AddReturnedValue(await first);
                                }
                            }

                            wPardakht = null;
                        }
                    }
                    // Awaits every task still pending and merges their results.
                    ret.AddReturnedValue(await (Task.WhenAll(lstTasks)));
                }
                catch (OperationCanceledException e)
                {
                    // Cancellation is recorded in the result without being logged.
                    ret.AddReturnedValue(e);
                }
                catch (Exception ex)
                {
                    // A null or cancelled connection downgrades the failure to a Serilog warning;
                    // otherwise it goes to the error log.
                    if (connection is null || connection.cancellationToken.IsCancellationRequested)
                    {
                        Serilog.Log.Warning(ex, $"line:{line}");
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex, $"line:{line}");
                    }
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }


        /// <summary>
        /// Send Pardakht To Accounting Server
        /// </summary>
        /// <param name="pardakht">Send Pardakht</param>
        /// <param name="connection">Db Parent Connection</param>
        /// <returns>State Of Insert</returns>
        public async Task<ReturnedSaveFuncInfo> SendPardakhtAsync(WebPardakht pardakht, ClsConnectionData connection)
        {
            using (var monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // The waiter is bound to this payment's Guid and entity part and is created
                    // before the save packet goes out.
                    using (DeliveryWaiter wait = new DeliveryWaiter(connection.Context, pardakht.Guid, EntityPart.WebPardakht, connection.cancellationToken, 300000))
                    {
                        // Sends a save request holding just this one payment; the delivery wait
                        // that follows supplies the result.
                        connection.SendPacketAsync(WebPardakht.GenerateSaveRequest(new List<WebPardakht>() { pardakht }));
                        ret.AddReturnedValue(await (wait.WaitForDelivery(60000)));
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    // Failures are logged and merged into the result, so callers receive an error
                    // entry instead of an exception.
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Send Pardakht Related Tafsil if Not Delivery.
        /// </summary>
        /// <param name="pardakht">Pardakht</param>
        /// <param name="connection">Sending Server</param>
        /// <returns></returns>
        private async Task<ReturnedSaveFuncInfo> SendPardakhtTafsilSendAsync(WebPardakht pardakht, ClsConnectionData connection, short maxParallelTasks, CancellationToken timeOutToken)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Gathers the header tafsil plus those of every line: one per Naghd, Bank and
                // Enteghal row and three per CheckSh row. A payment with one Naghd row and two
                // CheckSh rows gives 1 + 1 + 6 = 8 entries. Duplicates and null Guids are passed
                // on as they are.
                List<Guid?> lstGuidTafsil = new List<Guid?>() { pardakht.TafsilGuid };
                if (pardakht?.Naghd?.Count > 0)
                    foreach (WebPardakhtNaghd w in pardakht.Naghd)
                        lstGuidTafsil.Add(w.TafsilGuid);

                if (pardakht?.Bank?.Count > 0)
                    foreach (WebPardakhtBank w in pardakht.Bank)
                        lstGuidTafsil.Add(w.TafsilGuid);

                if (pardakht?.CheckSh?.Count > 0)
                    foreach (WebPardakhtCheckSh w in pardakht.CheckSh)
                    {
                        lstGuidTafsil.Add(w.A2re_TafsilGuid);
                        lstGuidTafsil.Add(w.BankTafsilGuid);
                        lstGuidTafsil.Add(w.DebitTafsilGuid);
                    }

                if (pardakht?.Enteghal?.Count > 0)
                    foreach (WebSanad_Det w in pardakht.Enteghal)
                        lstGuidTafsil.Add(w.TafsilGuid);

                // Sending and delivery checks for these tafsils are left to ClsTafsil, bounded by
                // the same parallel limit and timeout token.
                res.AddReturnedValue(await (ClsTafsil.SendTafsilIfNotDeliveredToAccAsync(connection, maxParallelTasks, lstGuidTafsil, timeOutToken)));

            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                res.AddReturnedValue(exp);
            }
            return res;
        }


        #region - Read/Save/Delete Request -
        internal async Task PardakhtInstance_OnReadRequest(object sender, ReadOperationEventArgs e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // Records the processing of a Pardakht read packet with ExpiredPacketLogger.
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Pardakht, 5, true);

                    // A requested Top above 200 is reduced to 100, for example 500 becomes 100;
                    // 150 stays 150.
                    if (e.Top > 200)
                        e.Top = 100;

                    // Reads payments matching the single requested status, the ChangeReadST flag,
                    // the Top count and the Modified filter.
                    List<WebPardakht> m = await Initializer.Dal.Pardakht.GetAllAsync(e.Connection.DepId, new List<ReadStatus> { e.Status }, e.ChangeReadST, e.Top, e.Modified, e.Connection.cancellationToken);
                    // The reply is addressed by the requester's unique id; if that connection is
                    // no longer found, nothing is sent. Errors are logged and no reply is sent.
                    ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebPardakht.GenerateReadResponse(m));
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }

        internal async Task PardakhtInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebPardakht> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                // One SaveResponse per incoming item, whether or not it saved.
                List<SaveResponse> sr = new List<SaveResponse>();
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Pardakht, 1, true);

                    // Collects only the items whose fix and save both succeeded, for forwarding to
                    // accounting.
                    List<WebPardakht> AccountingLst = new List<WebPardakht>();

                    // A request without data returns with no response; a DepId of zero or below
                    // throws, is logged by the outer handler, and no response is sent.
                    if (e.ConnectionData is null) return;
                    else if (e.Connection?.DepId <= 0) throw new Exception($"DepId is not valid{e}");

                    foreach (var item in e.ConnectionData)
                    {
                        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                        try
                        {
                            // Fix runs before save, and errors from both build up in the same ret,
                            // so a failed fix also keeps the item out of AccountingLst.
                            ret.AddReturnedValue(await Initializer.Dal.Pardakht.FixAsync(e.Connection, item));
                            ret.AddReturnedValue(await Initializer.Dal.Pardakht.SaveAsync(e.Connection.DepId, e.Connection.HashId, item, e.Connection.UserId, e.Connection.Ip, e.Connection.Source, 10));
                            if (!ret.HasError)
                                AccountingLst.Add(item);
                        }
                        catch (OperationCanceledException) { ret.AddErrorTokenIsCancelled(); }
                        catch (Exception exm)
                        {
                            WebErrorLog.Instance.StartLog(exm, item.ToString(false));
                            ret.AddReturnedValue(exm);
                        }

                        // The response echoes the item's reference ids and Guid and ties them to
                        // the request's PacketReferenceId; status is true only when no error was
                        // recorded.
                        sr.Add(new SaveResponse()
                        {
                            Date = DateTime.Now,
                            ReferencedId = item.ReferencedId,
                            HostRefrenced = item.HostRefrenced,
                            Guid = item.Guid,
                            Message = ret.ErrorMessage,
                            SaveResultStatus = !ret.HasError,
                            Shortmessage = ret.ErrorMessage,
                            RequestRefrencedId = e.PacketReferenceId
                        });
                    }

                    List<Packet> m = WebPardakht.GenerateSaveResponse(sr);
                    ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(m);
                    // Successful items are forwarded to the department's accounting connection in
                    // one batch at high priority, after the client has been answered.
                    if (AccountingLst.Count > 0)
                        ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId)?.SendPacketAsync(WebPardakht.GenerateSaveRequest(AccountingLst), Priority.High);
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }
        #endregion

        /// <summary>
        /// Pardakht Instance for Singleton Creator
        /// </summary>
        private class NestedPardakht
        {
            /// <summary>
            /// The explicit static constructor delays creating the field until NestedPardakht is
            /// first used.
            /// </summary>
            static NestedPardakht() { }
            internal static readonly ClsPardakht PardakhtInstance = new ClsPardakht();
        }
    }
}
