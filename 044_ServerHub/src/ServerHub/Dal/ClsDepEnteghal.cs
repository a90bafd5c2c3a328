/*
 * Handles save and read requests for WebDepEnteghal records, and pushes stored records that are
 * still marked as not sent to a department's accounting connection. The save handler fixes and
 * stores each incoming item, replies to the sender with one SaveResponse per item, and forwards
 * the items that saved without error to the department's accounting connection. SendUnSent loads
 * the Guids still marked as not sent, then reloads and validates each record. It hands each record
 * to SendDepEnteghalAsync, keeping only a bounded number of sends pending at once. A single shared
 * instance is reached through DepEnteghalInstance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Server.Core;
using Server.Core.Connection;
using System.Threading;
using System.Threading.Tasks;
using Initializer.Dal;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using ServerHub.Connection;
using PacketParser.TransferLayer.WebserviceMethodResult;
using PacketParser.Extentions;
using System.Linq;

namespace ServerHub.Dal
{
    public class ClsDepEnteghal : Server.Core.IEntity<WebDepEnteghal>
    {
        #region Singleton
        /// <summary>
        /// This class is being implemented as singleton
        /// </summary>
        private class NestedDepEnteghal
        {
            /// <summary>
            /// The empty static constructor keeps the holder from being marked beforefieldinit, so
            /// the instance is created on the first read of DepEnteghalInstance.
            /// </summary>
            static NestedDepEnteghal() { }
            internal static readonly ClsDepEnteghal DepEnteghalInstance = new ClsDepEnteghal();
        }

        public static ClsDepEnteghal DepEnteghalInstance
        {
            get
            {
                return NestedDepEnteghal.DepEnteghalInstance;
            }
        }

        private ClsDepEnteghal()
        {

        }

        #endregion

        #region Performance
        /// <summary>
        /// Sets the department's flag to true by removing any entry and adding a fresh one.
        /// Removing first lets TryAdd succeed when the key already exists. If two threads race
        /// here, one TryAdd can return false, but the entry still ends up true.
        /// </summary>
        public void UpdateDictionary(short DepId)
        {
            bool value;

            dic_isModifiedDepartmentData.TryRemove(DepId, out value);
            dic_isModifiedDepartmentData.TryAdd(DepId, true);
        }
        #endregion

        /// <summary>
        /// Returns the list unchanged for accounting-family connections and null for every other
        /// connection; no per-item filtering happens.
        /// </summary>
        public async Task<IEnumerable<WebDepEnteghal>> ApplyAccessAsync(IEnumerable<WebDepEnteghal> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;

            return lst;
        }

        /// <summary>
        /// A save error or exception on one item becomes a failed SaveResponse for that item and
        /// does not stop the batch, so the sender gets exactly one entry per item, in input order.
        /// </summary>
        internal async Task DepEnteghalInstance_OnSaveRequest(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebDepEnteghal> e)
        {
            using (var jaegerMonitor = new JaegerMonitor(nameof(DepEnteghalInstance_OnSaveRequest), 60000))
            {
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Save, 1);

                    // Requests with no items or no positive department id are dropped, and no
                    // response is sent.
                    if (e.ConnectionData != null && e.Connection.DepId > 0)
                    {
                        List<PacketParser.EventArgs.SaveResponse> lstSaveResult = new List<PacketParser.EventArgs.SaveResponse>();
                        List<WebDepEnteghal> dataToSend = new List<WebDepEnteghal>();
                        foreach (var item in e.ConnectionData)
                        {
                            try
                            {
                                await Initializer.Dal.DepEnteghal.FixAsync(e.Connection, item);

                                // Records from another server, automation or the host get the
                                // current time, a new Guid if theirs is empty, and the
                                // connection's IP before saving. Other sources keep the values
                                // they sent.
                                if (e.Connection.Source == ENSource.OtherServer || e.Connection.Source == ENSource.Automation || e.Connection.Source == ENSource.Host)
                                {
                                    item.DateM = DateTime.Now;
                                    if (item.Guid == Guid.Empty)
                                        item.Guid = Guid.NewGuid();
                                    item.IP = e.Connection.Ip;
                                }

                                var saveResult = await Initializer.Dal.DepEnteghal.SaveAsync(e.Connection.DepId, e.Connection.UserId, e.Connection.HashId, e.Connection.Source, item);

                                if (saveResult.HasError)
                                {
                                    // On a save error a single failure entry is recorded for this
                                    // item, and the success-style entry below is skipped.
                                    lstSaveResult.Add(new PacketParser.EventArgs.SaveResponse()
                                    {
                                        Date = DateTime.Now,
                                        ReferencedId = 0,
                                        HostRefrenced = "",
                                        Guid = item.Guid,
                                        Message = saveResult.ErrorMessage,
                                        SaveResultStatus = false,
                                        Shortmessage = saveResult.ErrorMessage
                                    });
                                    continue;
                                }
                                else
                                    dataToSend.Add(item);

                                // A null DeliveryStatus becomes false through GetValueOrDefault,
                                // so a saved item can still be reported with a false status.
                                lstSaveResult.Add(new PacketParser.EventArgs.SaveResponse()
                                {
                                    Date = DateTime.Now,
                                    HostRefrenced = item.HostRefrenced,
                                    Guid = item.Guid,
                                    Message = item.DeliveryMessage,
                                    SaveResultStatus = item.DeliveryStatus.GetValueOrDefault(),
                                    Shortmessage = item.DeliveryShortMessage,

                                });
                            }
                            catch (Exception ex)
                            {
                                // An exception records a single failure entry for this item with
                                // the exception's message.
                                lstSaveResult.Add(new PacketParser.EventArgs.SaveResponse()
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

                        var con = ConnectionManager.GetConnection(e.ConnectionUniqueId);

                        con?.SendPacketAsync(WebDepEnteghal.GenerateSaveResponse(lstSaveResult), Priority.High);

                        // Only items saved without error are forwarded, in one batch; if every
                        // item failed, nothing is sent.
                        if (dataToSend.Count > 0)
                            ConnectionManager.GetAccountingConnection(e.Connection.DepId)?.SendPacketAsync(WebDepEnteghal.GenerateSaveRequest(dataToSend), Priority.High);
                    }
                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation propagates to the caller, while any other failure is only
                    // logged.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// Loads the department's records filtered by the request's Status and Top and sends them
        /// back to the requester. On error it only logs, and no reply is sent.
        /// </summary>
        internal async Task DepEnteghalInstance_OnReadRequest(object sender, PacketParser.EventArgs.ReadOperationEventArgs e)
        {
            using (var jaegerMonitor = new JaegerMonitor(nameof(DepEnteghalInstance_OnReadRequest)))
            {
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Save, 5);
                    var ret = await DepEnteghal.GetAllAsync(e.Connection.DepId, e.Status, e.Top);
                    ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebDepEnteghal.GenerateReadResponse(ret));
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

            }
        }

        public async Task<ReturnedSaveFuncInfo> SendUnSent(ClsConnectionData connection, string ConnectionUniqueId, short maxParallelTasks = 5)
        {
            using (var jaegerMonitor = new JaegerMonitor(nameof(SendUnSent), 5 * 60000))
            {
                var ret = new ReturnedSaveFuncInfo();
                // Holds the last step reached and is written to the error log with unexpected
                // exceptions to locate the failure.
                int line = 0;
                try
                {
                    line = 1;

                    int timeOut = 180000;
                    // The linked token cancels when either the connection's token fires or 180000
                    // ms (three minutes) pass; CancelAfter arms the same limit on the linked
                    // source.
                    var tokenTimeOut = CancellationTokenSource.CreateLinkedTokenSource(connection.cancellationToken, new CancellationTokenSource(timeOut).Token);

                    tokenTimeOut.CancelAfter(timeOut);
                    line = 5;

                    List<Guid> lst_Guids = await DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.DepEnteghal, connection.cancellationToken);
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    // A null or empty list ends the run with only an informational message.
                    if (lst_Guids == null || !lst_Guids.Any())
                        return ret.AddInformation("برگه دریافت ارسال نشده برای حسابداری در هاست موجود نمیباشد.");

                    List<Task<ReturnedSaveFuncInfo>> taskList = new List<Task<ReturnedSaveFuncInfo>>();
                    line = 10;
                    foreach (var guid in lst_Guids)
                    {
                        ret.AddInformation($"در حال ارسال برگه دریافت({guid}) به حسابداری");
                        connection.cancellationToken.ThrowIfCancellationRequested();
                        // The timeout is only checked between records. When it fires, the method
                        // returns the results gathered so far without awaiting sends already
                        // started.
                        if (tokenTimeOut.IsCancellationRequested)
                            return ret;

                        var DepEnteghal = await Initializer.Dal.DepEnteghal.GetAsync(guid, connection.DepId);
                        // Records that cannot be loaded or that fail CheckValidation are skipped
                        // with nothing added to ret.
                        if (DepEnteghal == null)
                            continue;

                        if (DepEnteghal.CheckValidation().HasError)
                        {
                            continue;
                        }

                        line = 20;
                        if (tokenTimeOut.IsCancellationRequested)
                            return ret;

                        line = 25;

                        taskList.Add(SendDepEnteghalAsync(DepEnteghal, connection));
                        // Once maxParallelTasks sends are pending, the loop waits for whichever
                        // finishes first, removes it and collects its result. With the default 5
                        // and 12 records, each of the 5th through 12th additions waits for one
                        // completion, leaving 4 pending for WhenAll. A value of 1 or less makes
                        // each send finish before the next starts.
                        if (taskList.Count >= maxParallelTasks)
                        {
                            line = 30;

                            Task<ReturnedSaveFuncInfo> t = await Task.WhenAny(taskList);
                            taskList.Remove(t);

                            ret.AddReturnedValue(await t);
                        }

                        line = 35;
                    }

                    ret.AddReturnedValue(await Task.WhenAll(taskList));

                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation is recorded in ret and rethrown, so the caller gets the
                    // exception instead of ret. Other exceptions are logged with the line marker,
                    // and ret is returned.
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
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                }

                return ret;
            }
        }

        /// <summary>
        /// Sends one record as a single-item save request and awaits a DeliveryWaiter created
        /// beforehand for its Guid under EntityPart.DepEnteghal. Exceptions are logged and added to
        /// the result instead of propagating.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendDepEnteghalAsync(WebDepEnteghal DepEnteghal, ClsConnectionData connection)
        {
            using (var jaegerMonitor = new JaegerMonitor(nameof(SendDepEnteghalAsync)))
            {

                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    DeliveryWaiter waiter = new DeliveryWaiter(connection.Context, DepEnteghal.Guid, EntityPart.DepEnteghal, connection.cancellationToken);

                    // The send is not awaited; the result comes only from the waiter.
                    connection.SendPacketAsync(WebDepEnteghal.GenerateSaveRequest(new List<WebDepEnteghal>() { DepEnteghal }));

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

        #region static fields
        /// <summary>
        /// Static, so it is shared by every caller; it maps a department id to true once
        /// UpdateDictionary has run for it.
        /// </summary>
        static ConcurrentDictionary<short, bool> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, bool>();

        #endregion
    }
}
