/*
 * Handles WebSanad traffic between web clients and a department's accounting connection. A save
 * request from a client is processed item by item: each item is fixed up, stamped and saved. Every
 * item gets an outcome in one response sent back to the requester, and only the successfully saved
 * items are forwarded to the department's accounting connection. A read request loads stored
 * sanads and replies to the requester. SendUnSent reloads a department's undelivered sanads,
 * validates them and pushes them through SendSanadAsync, waiting on a DeliveryWaiter for each and
 * keeping the number of pending sends bounded.
 */
using Initializer;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using ServerHub.Connection;
using Server.Core;
using Server.Core.Connection;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace ServerHub.Dal
{
    /// <summary>
    /// One shared instance is normally reached through the static SanadInstance property. The
    /// handlers hold no per-instance state, so they behave the same on any instance.
    /// </summary>
    public class ClsSanad : IEntity<WebSanad>
    {

       

        /// <summary>
        /// The check is per connection, not per item: an accounting-family connection gets the
        /// input list back unchanged, and any other connection gets null.
        /// </summary>
        public async Task<IEnumerable<WebSanad>> ApplyAccessAsync(IEnumerable<WebSanad> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;
            return lst;
        }

        #region General
        /// <summary>
        /// Static, so it is shared by every ClsSanad; it maps a department id to a flag marking
        /// that department's data as modified.
        /// </summary>
        private static ConcurrentDictionary<short, bool> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, bool>();
        /// <summary>
        /// The entry is removed and then re-added so it ends up true whether or not it was present.
        /// For example, a DepId of 3 mapped to false becomes 3 mapped to true.
        /// </summary>
        public void UpdateDictionary(short DepId)
        {
            bool boolean; dic_isModifiedDepartmentData.TryRemove(DepId, out boolean);
            dic_isModifiedDepartmentData.TryAdd(DepId, true);
        }
        /// <summary>
        /// Holding the instance in a nested class with an explicit static constructor keeps the
        /// type from being marked beforefieldinit. The instance is therefore created on the first
        /// access to NestedSanad.SanadInstance.
        /// </summary>
        private class NestedSanad
        {
            static NestedSanad()
            {
            }

            internal static readonly ClsSanad SanadInstance = new ClsSanad();
        }
        #endregion

        #region Handler
        public static ClsSanad SanadInstance
        {
            get { return NestedSanad.SanadInstance; }
        }

        /// <summary>
        /// Saves each received sanad independently, so one failing item does not stop the others.
        /// It then answers the requester with one SaveResponse per item and forwards the saved
        /// items to accounting.
        /// </summary>
        internal async Task SanadInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebSanad> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebRequestSanad, (short)1, true);

                    var lstSaveResponse = new List<SaveResponse>();
                    var accountingLstSanad = new List<WebSanad>();

                    // With no data or a non-positive department id, the handler returns without
                    // sending any response to the requester.
                    if (e.ConnectionData == null || e.Connection.DepId <= 0)
                        return;

                    foreach (var item in e.ConnectionData)
                    {

                        try
                        {
                            await Initializer.Dal.Sanad.FixAsync(e.Connection, item);
                            // Because && binds tighter than ||, stamping runs when the source is
                            // neither of the two Tamin sources, or when it is
                            // WebApplicationGovDepartment.
                            if (e.Connection.Source != ENSource.WebTaminGKFamaliyatIranian
                                && e.Connection.Source != ENSource.WebTaminGkFamilyActivationCode
                                || e.Connection.Source == ENSource.WebApplicationGovDepartment)
                            {
                                item.TafsilGuid = e.Connection.CustomerTafsilGuid;
                                item.Date = DateTime.Now;

                                // A Guid supplied by the client is kept, and only an empty one is
                                // replaced. The response therefore carries the Guid the item was
                                // saved with.
                                if (item.Guid == Guid.Empty) item.Guid = Guid.NewGuid();
                                item.Ip = e.Connection.Ip;
                            }

                            ReturnedSaveFuncInfo saveResult = await Initializer.Dal.Sanad.SaveAsync(e.Connection.DepId, e.Connection.UserId,
                                e.Connection.HashId, e.Connection.Source, item, 10);
                            // A failed save still produces a response entry, with status false and
                            // ReferencedId 0, but the item is not forwarded to accounting.
                            if (saveResult.HasError)
                                lstSaveResponse.Add(new SaveResponse
                                {
                                    Date = DateTime.Now,
                                    ReferencedId = 0,
                                    HostRefrenced = "",
                                    Guid = item.Guid,
                                    Message = saveResult.ErrorMessage,
                                    SaveResultStatus = false,
                                    Shortmessage = saveResult.ErrorMessage
                                });
                            else
                            {
                                // Only items whose save reported no error are collected for the
                                // accounting forward below.
                                accountingLstSanad.Add(item);
                                lstSaveResponse.Add(new SaveResponse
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
                        }
                        catch (Exception ex)
                        {
                            // An exception thrown for one item becomes a failed response entry
                            // carrying the exception message, and the loop continues with the next
                            // item.
                            lstSaveResponse.Add(new SaveResponse
                            {
                                Date = DateTime.Now,
                                ReferencedId = 0,
                                HostRefrenced = "",
                                Guid = item.Guid,
                                Message = ex.Message,
                                SaveResultStatus = false,
                                Shortmessage = ex.Message
                            });
                            WebErrorLog.ErrorLogInstance.StartLog(ex);
                        }

                    }

                    // If the requesting connection is no longer registered, the null-conditional
                    // call skips sending and the response is not delivered.
                    ConnectionManager.GetConnection(e.ConnectionUniqueId)
                        ?.SendPacketAsync(WebSanad.GenerateSaveResponse(lstSaveResponse), Priority.High);

                    // The forward is skipped when nothing saved, and also when the department has
                    // no accounting connection registered.
                    if (accountingLstSanad.Count > 0)
                        ConnectionManager.GetAccountingConnection(e.Connection.DepId)
                        ?.SendPacketAsync(WebSanad.GenerateSaveRequest(accountingLstSanad), Priority.High);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown to the caller instead of being logged like other
                    // errors.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }


        internal async Task ReceptionInstance_OnReadRequest(object sender, ReadOperationEventArgs e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebRequestSanad, (short)5, true);
                    // Top is narrowed to int for GetAllAsync; the department comes from the
                    // connection, not from the request.
                    IEnumerable<WebSanad> ret = await Initializer.Dal.Sanad.GetAllAsync(e.Connection.DepId, e.Status, e.ChangeReadST, (int)e.Top);
                    ConnectionManager.GetConnection(e.ConnectionUniqueId)
                         ?.SendPacketAsync(WebSanad.GenerateReadResponse(ret));
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// The waiter is created before the save request is sent and is keyed on the sanad's Guid
        /// and EntityPart.WebRequestSanad. Errors are caught and added to the result, so the caller
        /// always receives a ReturnedSaveFuncInfo rather than an exception.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendSanadAsync(WebSanad sanad, ClsConnectionData connection)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    var waiter = new DeliveryWaiter(connection.Context, sanad.Guid
                        , EntityPart.WebRequestSanad, connection.cancellationToken, 300000);

                    connection.SendPacketAsync(WebSanad.GenerateSaveRequest(new List<WebSanad>() { sanad }));

                    ret.AddReturnedValue(await waiter.WaitForDelivery());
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
        /// Progress messages, results and errors are all gathered into one ReturnedSaveFuncInfo.
        /// Only cancellation and thread aborts escape to the caller.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendUnSent(ClsConnectionData connection, string ConnectionUniqueId,
            short maxParallelTasks = 5)
        {
            using (JaegerMonitor monitor = new JaegerMonitor(timeout: 300000))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                // The step marker is updated as the method advances and is logged with any
                // unexpected exception, to show how far it got.
                int line = 0;
                try
                {

                    line = 1;

                    // 3 * 60 * 1000 = 180000 ms. The linked source is cancelled when the
                    // connection token is cancelled or when 180 seconds pass.
                    int timeOut = 3 * 60 * 1000;// 180000
                    var tokenTimeOut = CancellationTokenSource.CreateLinkedTokenSource(connection.cancellationToken,
                        new CancellationTokenSource(timeOut).Token);
                    tokenTimeOut.CancelAfter(timeOut);

                    line = 5;
                    // This load uses the connection's token only, so the 180-second limit does not
                    // apply to it.
                    List<Guid> lst_Guids = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.WebRequestSanad, connection.cancellationToken);

                    connection.cancellationToken.ThrowIfCancellationRequested();

                    // A null or empty list returns early with an information message and starts no
                    // sends.
                    if (lst_Guids?.Any() != true)
                        return ret.AddInformation("برگه دریافت ارسال نشده برای حسابداری در هاست موجود نمیباشد.");

                    List<Task<ReturnedSaveFuncInfo>> taskList = new List<Task<ReturnedSaveFuncInfo>>();

                    line = 10;
                    foreach (var guid in lst_Guids)
                    {

                        ret.AddInformation($"در حال ارسال برگه دریافت({guid}) به حسابداری");

                        connection.cancellationToken.ThrowIfCancellationRequested();


                        // The time limit is checked before each item; once it has passed, the
                        // method returns with the results gathered so far.
                        if (tokenTimeOut.IsCancellationRequested)
                            return ret;

                        WebSanad sanad = await Initializer.Dal.Sanad.GetAsync(guid, connection.DepId);
                        if (sanad == null)
                            continue;

                        // A sanad that fails validation is skipped without adding anything to the
                        // result.
                        ReturnedSaveFuncInfo valid = sanad.CheckValidation();
                        if (valid.HasError)
                        {
                            // در صورت وجود خطا، از رفتن به ارسال آن اجتناب کنیم
                            continue;
                        }


                        line = 20;
                        // This step is awaited for each sanad before the sanad itself is queued,
                        // and its result is merged into the overall result.
                        ret.AddReturnedValue(await SendSanadTafsilSendAsync(sanad, connection, maxParallelTasks, tokenTimeOut.Token));


                        if (tokenTimeOut.IsCancellationRequested)
                            return ret;


                        line = 25;
                        // The send is started without awaiting, so several deliveries can be
                        // pending at once.
                        taskList.Add(SendSanadAsync(sanad, connection));

                        // This bounds the pending sends. With maxParallelTasks 5, adding the fifth
                        // task waits for whichever finishes first, removes it and records its
                        // result, so at most 5 stay pending after each pass.
                        if (taskList.Count >= maxParallelTasks)
                        {
                            line = 30;
                            Task<ReturnedSaveFuncInfo> t = await Task.WhenAny(taskList);
                            taskList.Remove(t);
                            ret.AddReturnedValue(await t);
                        }
                        line = 35;

                    }

                    // After the loop, the sends still pending are awaited together and their
                    // results recorded.
                    ret.AddReturnedValue(await Task.WhenAll(taskList));


                }
                catch (OperationCanceledException exp)
                {
                    ret.AddReturnedValue(exp);
                    // The cancellation is recorded and then rethrown, so the caller sees the
                    // cancellation itself.
                    throw;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    // Any other error is recorded in the result and logged with the last step
                    // marker reached.
                    ret.AddReturnedValue(exp);
                    WebErrorLog.ErrorLogInstance.StartLog(exp, $"Line:{line}");
                }

                return ret;
            }
        }



        /// <summary>
        /// Takes the sanad, connection, parallel limit and the time-limit token from SendUnSent.
        /// Any exception is logged and added to the returned result instead of propagating.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendSanadTafsilSendAsync(WebSanad Sanad,
            ClsConnectionData connection, short maxParallelTasks,
            CancellationToken timeOutToken)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        #endregion

    }
}
