/*
 * Handles payment slip (WebPardakht) packets for the hub. It saves incoming slips, answers read
 * requests and pushes undelivered slips to a department's accounting connection. The single
 * instance comes from the nested holder class through PardakhtInstance. The save handler fixes and
 * stores each item, replies to the sender with one response per item, then forwards the stored
 * items to accounting. SendUnsent loads undelivered slip guids and, for each slip, first sends its
 * referenced tafsil records and then the slip, keeping at most maxParallelTasks slip sends in
 * flight.
 */
using Microsoft.EntityFrameworkCore.Internal;
using PacketParser.BusinessLayer;
using PacketParser.DataBase;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Server.Core;
using Server.Core.Connection;
using ServerHub.Connection;
using ServerHub.Dal;
using ServerHub.PrometheusMetrics;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ServerHub.Dal
{
    /// <summary>
    /// The private constructor means the only instance is the one created by NestedPardakht.
    /// </summary>
    public class ClsPardakht:IEntity<WebPardakht>
    {
        private ClsPardakht()
        {
        }

        /// <summary>
        /// Removing then re-adding leaves the department's flag set to true whether or not an entry
        /// existed; between the two calls the key is briefly absent from the shared dictionary.
        /// </summary>
        public static void UpdateDictionary(short depId)
        {
            dic_isModifiedDepartmentData.TryRemove(depId, out bool b);
            dic_isModifiedDepartmentData.TryAdd(depId, true);
        }

        /// <summary>
        /// Returns null, not an empty sequence, for connections outside the accounting family, so
        /// callers must handle null; the method never awaits and completes synchronously.
        /// </summary>
        public async Task<IEnumerable<WebPardakht>> ApplyAccessAsync(IEnumerable<WebPardakht> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily) return null;
            return lst;
        }
        public static ClsPardakht PardakhtInstance => NestedPardakht.PardakhtInstance;
        /// <summary>
        /// Each item is fixed and then saved, and only items where both steps succeed are later
        /// forwarded to accounting. A failure on one item is logged and the loop continues, but
        /// cancellation propagates and ends the whole batch.
        /// </summary>
        internal async Task PardakhtInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebPardakht> e)
        {
            using (var _jaegerMonitor = new JaegerMonitor())
            {
                List<SaveResponse> responses = new List<SaveResponse>();
                List<WebPardakht> requests = new List<WebPardakht>();
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Money, (short)PardakhtPart.Save);
                    if (e.ConnectionData != null)
                    {
                        // A department id of zero or below aborts the batch before any item is
                        // saved; the exception is logged by the outer catch.
                        if (e.Connection?.DepId <= 0) throw new Exception("DepId is not valid" + e.ToString());
                        foreach (var item in e.ConnectionData)
                        {
                            try
                            {
                                await Initializer.Dal.Pardakht.FixAsync(e.Connection, item);

                                await Initializer.Dal.Pardakht.SaveAsync(e.Connection.DepId, e.Connection.HashId, item, e.Connection.UserId
                                                 , e.Connection.Ip, e.Connection.Source, (short)EntitySource.Gozaresh);
                                requests.Add(item);

                            }
                            catch (OperationCanceledException) { throw; }
                            catch (Exception ex)
                            {
                                // The item is logged in its ToString(false) form so the failed
                                // record can be identified.
                                WebErrorLog.ErrorLogInstance.StartLog(ex, item.ToString(false));
                            }
                            // A response is built for every item, failed or not, from the item's
                            // delivery fields; a null DeliveryStatus is reported as 0.
                            responses.Add(new SaveResponse()
                            {
                                Date = DateTime.Now,
                                ReferencedId = item.ReferencedId,
                                HostRefrenced = item.HostRefrenced,
                                Guid = item.Guid,
                                Message = item.DeliveryMessage,
                                SaveResultStatus = item.DeliveryStatus ?? 0,
                                Shortmessage = item.DeliveryShortMessage

                            });
                        }
                        var pack2 = WebPardakht.GenerateSaveResponse(responses);
                        // The response goes back to the originating connection by its unique id
                        // and is sent without awaiting.
                        ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(pack2
                                                                    , PacketParser.Entities.Priority.High);

                        // The forward is skipped when nothing was saved or when the department has
                        // no accounting connection.
                        if (requests.Count > 0)
                            ConnectionManager.GetAccountingConnection(e.Connection.DepId)?.SendPacketAsync(
                                WebPardakht.GenerateSaveRequest(requests), PacketParser.Entities.Priority.High);
                    }
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                }
            }
        }


        internal async Task PardakhtInstance_OnReadRequest(object sender, ReadOperationEventArgs e)
        {
            using (var _jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Money, (short)PardakhtPart.Read);
                    // Requests above 200 are lowered to 100, not to 200. For example, Top 500
                    // becomes 100, while 150 stays 150.
                    if (e.Top > 200) e.Top = 100;
                    var ret =await Initializer.Dal.Pardakht.GetAllAsync(e.Connection.DepId, changeReadStatus: e.ChangeReadST
                        ,status: e.Status, top: e.Top) ;
                    ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebPardakht.GenerateReadResponse(ret),
                                                                PacketParser.Entities.Priority.High);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                }
            }
        }


        /// <summary>
        /// Returns accumulated information, results and exceptions instead of throwing, except on
        /// cancellation, which is recorded and rethrown.
        /// </summary>
        public  async Task<ReturnedSaveFuncInfo> SendUnsent(ClsConnectionData connection,string connectionUniqueId, short maxParallelTasks = 5)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (var _jaegerMonitor = new JaegerMonitor())
            {
                // Progress marker written into the error log so a failure can be located within
                // the method.
                int line = 0;
                try
                {
                    line = 2;
                    // The linked token cancels when the connection is cancelled or after 180000 ms
                    // (three minutes). It is used for tafsil sends and for the timeout checks in
                    // the loop.
                    int timeOut = 180000; var tokenTimeOut = CancellationTokenSource.CreateLinkedTokenSource(connection.cancellationToken, new CancellationTokenSource(timeOut).Token); tokenTimeOut.CancelAfter(timeOut);

                    // The undelivered query uses only the connection token, not the timeout, and
                    // looks up entries under GeneralLedgerHeaderTbl.
                    var lst_Guids = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId
                                        , EntityPart.GeneralLedgerHeaderTbl, connection.cancellationToken);
                    line = 3; connection.cancellationToken.ThrowIfCancellationRequested();
                    // A null or empty result returns early with an informational message.
                    if (!lst_Guids?.Any() ?? true) return ret.AddInformation("برگه پرداختی برای ارسال به حسابداری موجود نیست", "");

                    List<Task<ReturnedSaveFuncInfo>> taskList = new List<Task<ReturnedSaveFuncInfo>>();
                    foreach (var guid in lst_Guids)
                    {
                        ret.AddInformation($"در حال ارسال برگه پرداخت({guid}) به حسابداری.", "");
                        connection.cancellationToken.ThrowIfCancellationRequested();
                        // On timeout the method returns what it has so far; slip sends already
                        // started in taskList are not awaited.
                        if (tokenTimeOut.IsCancellationRequested)
                        {
                            WebErrorLog.Instance.StartLog("!!! TimeOut Token is Cancell in Pardakht !!!", "");
                            return ret;
                        }
                        var pardakht = await Initializer.Dal.Pardakht.GetAsync(guid, connection.DepId);
                        if (pardakht == null) continue;
                        // Slips that are missing or fail validation are skipped without any entry
                        // in the result.
                        if (pardakht.CheckValidation().HasError) continue;

                        // Referenced tafsil records are sent before the slip itself.
                        ret.AddReturnedValue(await SendPardakhtTafsilSendAsync(pardakht, connection, maxParallelTasks, tokenTimeOut.Token));
                        if (tokenTimeOut.IsCancellationRequested)
                        {
                            WebErrorLog.Instance.StartLog("!!! TimeOut Token is Cancell in Pardakht !!!", "");
                            return ret;
                        }

                        taskList.Add(SendPardakhtAsync(pardakht, connection));

                        // Throttling step. With maxParallelTasks = 5, adding the fifth task
                        // triggers WhenAny, and the first task to finish is removed and its result
                        // recorded, leaving four running.
                        if (taskList.Count < maxParallelTasks) continue;
                        var t = await Task.WhenAny(taskList);
                        taskList.Remove(t);
                        ret.AddReturnedValue(await t);
                    }
                    // Awaits every send still in flight after the loop ends.
                    ret.AddReturnedValue(await Task.WhenAll(taskList));

                }
                catch (OperationCanceledException ex) { ret.AddReturnedValue(ex); throw; }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"line:{line}");
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        public async Task<ReturnedSaveFuncInfo> SendPardakhtAsync(WebPardakht pardakht, ClsConnectionData connection)
        {
            using (var jaegerMonitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // The waiter is created before the packet is sent and tracks delivery of this
                    // slip's Guid under GeneralLedgerHeaderTbl on the connection's token.
                    DeliveryWaiter waiter = new DeliveryWaiter(connection.Context, pardakht.Guid, EntityPart.GeneralLedgerHeaderTbl
                                , connection.cancellationToken);
                    connection.SendPacketAsync(WebPardakht.GenerateSaveRequest(new List<WebPardakht>() { pardakht }));

                    // The result reflects the delivery outcome reported through the waiter, not
                    // just the send.
                    ret.AddReturnedValue( await waiter.WaitForDelivery());


                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "");
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Collects every tafsil guid a slip references and sends any not yet delivered. Null guids
        /// and duplicates are passed along as collected. For example, a slip with one bank line and
        /// one check yields 1 + 1 + 3 = 5 entries.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendPardakhtTafsilSendAsync(WebPardakht pardakht, ClsConnectionData connection, short maxParallelTasks, CancellationToken timeOutToken)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // The header's own tafsil guid is always the first entry, even when it is null.
                List<Guid?> listGuid = new List<Guid?>() { pardakht.TafsilGuid };

                if (pardakht?.Naghd?.Count > 0)
                {
                    foreach (var item in pardakht.Naghd)
                        listGuid.Add(item.TafsilGuid);
                }
                if (pardakht?.Bank?.Count > 0)
                {
                    foreach (var item in pardakht.Bank)
                        listGuid.Add(item.TafsilGuid);
                }
                if (pardakht?.CheckSh?.Count > 0)
                {
                    foreach (var item in pardakht.CheckSh)
                    {
                        // Each check contributes three guids, and each transfer below contributes
                        // three as well.
                        listGuid.Add(item.A2re_TafsilGuid);
                        listGuid.Add(item.BankTafsilGuid);
                        listGuid.Add(item.DebitTafsilGuid);
                    }
                }
                if (pardakht?.Enteghal?.Count > 0)
                {
                    foreach (var item in pardakht.Enteghal)
                    {
                        listGuid.Add(item.TafsilGuid);
                        listGuid.Add(item.DebitTafsilGuid);
                        listGuid.Add(item.CreditTafsilGuid);
                    }
                }

                res.AddReturnedValue(await ClsTafsil.SendTafsilIfNotDeliveredToAccAsync(connection, maxParallelTasks, listGuid, timeOutToken));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }



        /// <summary>
        /// Static, so department flags are shared by every caller and keyed by department id.
        /// </summary>
        static ConcurrentDictionary<short, bool> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, bool>();

        /// <summary>
        /// Holder class for the singleton. The explicit static constructor makes the instance get
        /// created on first access to PardakhtInstance rather than at an earlier, unspecified time.
        /// </summary>
        private class NestedPardakht
        {
            static NestedPardakht() { }
            internal static readonly ClsPardakht PardakhtInstance = new ClsPardakht();
        }
    }
}
