/*
 * Handles save, read and resend traffic for WebDepEnteghal records. A save request fixes and saves
 * each incoming record. It then replies to the sender with one SaveResponse per record and
 * forwards the records that saved cleanly to the department's accounting connection. A read
 * request loads records for one status and replies with them. SendUnSent looks up the Guids
 * recorded as not delivered and resends each valid record through SendDepEnteghalAsync, which
 * waits on a DeliveryWaiter, with a bounded number of sends pending at once. One shared instance
 * is reached through DepEnteghalInstance.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer.Waiters;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Has no instance fields, so the shared instance holds no per-connection state; every handler
    /// takes its connection from its arguments.
    /// </summary>
    public class ClsDepEnteghal : IEntity<WebDepEnteghal>
    {

        #region Ctor

        /// <summary>
        /// Singleton Pattern
        /// </summary>
        private ClsDepEnteghal()
        {
        }

        #endregion

        #region Members

        /// <summary>
        /// فیلتر کردن دسترسی کاربران مختلف ، در ست های مختلف برای رکورد ها
        /// </summary>
        /// <param name="lst"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        public async Task<List<WebDepEnteghal>> ApplyAccessAsync(IEnumerable<WebDepEnteghal> lst, IClsConnectionData connection)
        {
            // Connections outside the accounting family get null rather than an empty list, so
            // callers must handle null.
            if (!connection.IsAccountingFamily)
                return null;
            // Only non-Hesabdari sources are filtered, down to records whose ServerStatus is
            // Constant or Approved; a Hesabdari connection gets every record.
            if (connection.Source != ENSource.Hesabdari)
            {
                lst?.Count();
                lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.Constant || p.ServerStatus == ServerStatusForClient.Approved);
            }

            // A null input stays null; otherwise the lazy filter runs here and the result is
            // materialised into a new list.
            return lst?.ToList();
        }

        #endregion

        #region Static Instances

        /// <summary>
        /// مدیریت اینستنس ها در سطح برنامه ،با استفاده از پترن سینگلتون
        /// </summary>
        public static ClsDepEnteghal DepEnteghalInstance
        {
            // The first read runs NestedDepEnteghal's static constructor, so the instance is
            // created on first use and only once.
            get { return NestedDepEnteghal.DepEnteghalInstance; }
        }

        internal async Task DepEnteghalInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebDepEnteghal> e)
        {
            using (JaegerMonitor monitor =
                new JaegerMonitor($"DepEnteghalInstance_OnSaveRequest"))
            {
                try
                {
                    List<SaveResponse> responseList = new List<SaveResponse>();
                    List<WebDepEnteghal> lstRequestForAccounting = new List<WebDepEnteghal>();
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.DepartmentEngheal, 1);
                    // With null data or a DepId of zero or less nothing is saved, but an empty
                    // response list is still sent back below.
                    if (e.ConnectionData != null && e.Connection.DepId > 0)
                    {
                        foreach (WebDepEnteghal item in e.ConnectionData)
                        {
                            try
                            {
                                // FixAsync runs before the Commerce stamping and SaveAsync, so
                                // whatever it changes on the item is what gets saved.
                                await Initializer.Dal.DepEnteghal.FixAsync(e.Connection, item);
                                // Commerce and AndroidCommerce records get a server-side
                                // modification time and the client IP, plus a new Guid when none
                                // was sent, so their response entry carries a non-empty Guid.
                                if (e.Connection.Source == ENSource.Commerce || e.Connection.Source == ENSource.AndroidCommerce)
                                {
                                    item.DateM = DateTime.Now;
                                    if (item.Guid == Guid.Empty)
                                        item.Guid = Guid.NewGuid();
                                    item.IP = e.Connection.Ip;
                                }
                                var saveResult = await Initializer.Dal.DepEnteghal.SaveAsync(e.Connection.DepId, e.Connection.UserId, e.Connection.HashId, e.Connection.Source, item);

                                if (saveResult.HasError)
                                {
                                    // On a save error one failure entry is added for this record,
                                    // carrying its Guid and message.
                                    responseList.Add(new SaveResponse()
                                    {
                                        Date = DateTime.Now,
                                        ReferencedId = 0,
                                        HostRefrenced = "",
                                        Guid = item.Guid,
                                        Message = saveResult.GetErrorMessage(),
                                        SaveResultStatus = false,
                                        Shortmessage = saveResult.GetErrorMessage()
                                    });
                                    // Skips the accounting list, so a record that failed to save
                                    // is never forwarded.
                                    continue;
                                }
                                // Only records that saved without error or exception reach this
                                // point.
                                lstRequestForAccounting.Add(item);
                                // This entry is added on success, built from the
                                // item's delivery fields; a null DeliveryStatus counts as failure.
                                responseList.Add(new SaveResponse()
                                {
                                    Date = DateTime.Now,
                                    HostRefrenced = item.HostRefrenced,
                                    Guid = item.Guid,
                                    Message = item.DeliveryMessage,
                                    SaveResultStatus = item.DeliveryStatus ?? false,
                                    Shortmessage = item.DeliveryShortMessage
                                });
                            }
                            catch (Exception ex)
                            {
                                // An exception likewise adds one failure entry for this record, and
                                // the loop carries on with the next record.
                                responseList.Add(new SaveResponse()
                                {
                                    Date = DateTime.Now,
                                    ReferencedId = 0,
                                    HostRefrenced = "",
                                    Guid = item.Guid,
                                    Message = ex.Message,
                                    SaveResultStatus = false,
                                    Shortmessage = ex.Message
                                });
                                WebErrorLog.Instance.StartLog(ex, "", "DepEnteghalInstance_OnSaveRequest");
                            }
                        }
                    }
                    // The reply goes to the connection found by ConnectionUniqueId; if it is no
                    // longer registered, the null-conditional drops the reply. Example: three
                    // records with one save error give three entries, one of them failed, and two
                    // records forwarded below.
                    ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebDepEnteghal.GenerateSaveResponse(responseList), Priority.High);
                    // Forwarding happens only when at least one record saved; with no accounting
                    // connection for the department, the null-conditional skips it.
                    if (lstRequestForAccounting.Count > 0)
                        ConnectionManager
                            .Instance
                            .GetAccountingConnection(e.Connection.DepId)
                            ?.SendPacketAsync(WebDepEnteghal.GenerateSaveRequest(lstRequestForAccounting), Priority.High);

                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception exx)
                {
                    // Cancellation is swallowed without logging, while other failures outside the
                    // per-record try are logged; if either happens before the reply step, the
                    // client gets no response.
                    WebErrorLog.Instance.StartLog(exx, "", "DepEnteghalInstance_OnSaveRequest");
                }

            }
        }

        internal async Task DepEnteghalInstance_OnReadRequest(object sender, ReadOperationEventArgs e)
        {
            using (JaegerMonitor monitor =
                new JaegerMonitor($"DepEnteghalInstance_OnReadRequest"))
            {
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.DepartmentEngheal, 5);
                    // Reads with a single status wrapped in a list, limited by e.Top, and passes
                    // the connection's cancellation token.
                    var depHeaderInfo = await Initializer.Dal.DepEnteghal.GetAllAsync(e.Connection.DepId, new List<ReadStatus> { e.Status }, e.Top, e.Connection.cancellationToken);
                    ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)
                        ?.SendPacketAsync(WebDepEnteghal.GenerateReadResponse(depHeaderInfo));

                }
                catch (Exception ex)
                {
                    // On failure the error is only logged and no read response is sent.
                    WebErrorLog.Instance.StartLog(ex, "", "DepEnteghalInstance_OnReadRequest");
                }
            }
        }


        #region UnSendDepEnteghal

        /// <summary>
        /// Builds one ReturnedSaveFuncInfo from information messages, each delivery's result and
        /// any exception; maxParallelTasks caps how many sends are pending at once.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendUnSent(ClsConnectionData connection, string ConnectionUniqueId, short maxParallelTasks = 5)
        {
            using (var monitor = new JaegerMonitor($"SendUnSent", timeout: 300000))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                // Checkpoint values that the general catch writes to the log, showing how far the
                // method got.
                int line = 0;
                try
                {
                    line = 1;
                    // tokenTimeOut fires on connection cancellation or after 180000 ms; the loop
                    // checks it and then returns what it has collected so far.
                    var tokenTimeOut = CancellationTokenSource.CreateLinkedTokenSource(connection.cancellationToken,
                                          new CancellationTokenSource(180000).Token);
                    tokenTimeOut.CancelAfter(180000);
                    line = 5;
                    var allNotSent = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.DepEnteghal, connection.cancellationToken);
                    if (connection.cancellationToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // Nothing to resend is reported as information, not as an error.
                    if (allNotSent == null || !allNotSent.Any())
                    {
                        return ret.AddInformation("برگه دریافت ارسال نشده برای حسابداری در هاست موجود نمیباشد.");
                    }
                    List<Task<ReturnedSaveFuncInfo>> taskList = new List<Task<ReturnedSaveFuncInfo>>();
                    line = 10;
                    foreach (Guid guid in allNotSent)
                    {
                        // The information line is added before the checks, so an early return
                        // still shows which Guid was being handled.
                        ret.AddInformation($"در حال ارسال برگه دریافت({guid}) به حسابداری");
                        if (connection.cancellationToken.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        if (tokenTimeOut.IsCancellationRequested)
                        {
                            return ret;
                        }

                        var depEnteghalTmp = await Assistance.Initializer.Dal.DepEnteghal.GetAsync(guid, connection.DepId);

                        // A missing record, or one that fails CheckValidation, is skipped with no
                        // entry beyond the information line.
                        if (depEnteghalTmp != null && !depEnteghalTmp.CheckValidation().HasError)
                        {
                            line = 20;
                            if (tokenTimeOut.IsCancellationRequested)
                            {
                                return ret;
                            }
                            line = 25;
                            taskList.Add(SendDepEnteghalAsync(depEnteghalTmp, connection));
                            // Adding a task and then waiting when the count reaches the cap keeps
                            // at most maxParallelTasks pending. Example with the default 5: adding
                            // the fifth task makes the count 5, so one finished task is awaited
                            // and removed, leaving 4 before the next Guid. With a cap of 1 or 0,
                            // each send is awaited at once, one after another.
                            if (taskList.Count >= maxParallelTasks)
                            {
                                line = 30;
                                var finishedTask = await Task.WhenAny(taskList);
                                taskList.Remove(finishedTask);
                                ret.AddReturnedValue(await finishedTask);
                            }
                            line = 35;
                        }
                    }
                    // Awaits every send still pending and adds all their results.
                    ret.AddReturnedValue(await Task.WhenAll(taskList));
                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation is recorded in ret and then rethrown, so the caller sees the
                    // exception instead of ret.
                    ret.AddReturnedValue(ex);
                    throw;
                }
                catch (ThreadAbortException)
                {
                    // Rethrown as is, without being recorded or logged.
                    throw;
                }
                catch (Exception ex)
                {
                    // Other exceptions are recorded and logged with the checkpoint, and ret is
                    // then returned normally.
                    ret.AddReturnedValue(ex);
                    WebErrorLog.Instance.StartLog(ex, $"Line:{line}", "SendUnSent");
                }
                return ret;
            }
        }

        /// <summary>
        /// Sends one record as a single-item save request and returns the result of waiting for its
        /// delivery.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendDepEnteghalAsync(WebDepEnteghal DepEnteghal, ClsConnectionData connection)
        {
            using (var monitor = new JaegerMonitor($"SendDepEnteghalAsync"))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // The waiter is created before the send and keyed by the record's Guid and
                    // EntityPart.DepEnteghal, so it already exists when that record's delivery
                    // reply arrives.
                    using (var waiter = new DeliveryWaiter(connection.Context, DepEnteghal.Guid, EntityPart.DepEnteghal, connection.cancellationToken, 300000))
                    {
                        connection.SendPacketAsync(WebDepEnteghal.GenerateSaveRequest(new List<WebDepEnteghal>() { DepEnteghal }));
                        ret.AddReturnedValue(await waiter.WaitForDelivery(60000));
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "", "SendDepEnteghalAsync");
                    // Exceptions are logged and added to ret instead of propagating, so SendUnSent
                    // receives them as results.
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        #endregion
        #region NestedType

        /// <summary>
        /// مدیریت اینستنس ها ، در سطح برنامه
        /// </summary>
        private class NestedDepEnteghal
        {
            internal static readonly ClsDepEnteghal DepEnteghalInstance;
            static NestedDepEnteghal()
            {
                // The runtime runs this static constructor once, before the first access to
                // DepEnteghalInstance.
                DepEnteghalInstance = new ClsDepEnteghal();
            }
        }
        #endregion
        #endregion
    }
}
