/*
 * Saves accounting documents (WebSanad) that arrive in save packets, replies to the sender and
 * forwards the saved ones to the department's accounting connection. It also answers read requests
 * and resends documents recorded as not delivered to accounting, recording a sync through
 * SaveSyncedAsync once delivery succeeds. One shared instance is exposed through SanadInstance.
 * The event handlers log failures instead of throwing, while the resend path returns its outcome
 * in a ReturnedSaveFuncInfo.
 */
#region ℤℳℬ

using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using System.Data.Common;

#endregion

namespace Server.Core.Connection.Dal
{
    public class ClsSanad : IEntity<WebSanad>
    {
        /// <summary>
        /// Returns the documents as a new list only for accounting-family connections; any other
        /// connection gets null, and a null input also yields null.
        /// </summary>
        public Task<List<WebSanad>> ApplyAccessAsync(IEnumerable<WebSanad> lst, IClsConnectionData connection)
        {
            return connection.IsAccountingFamily
                ? Task.FromResult(lst?.ToList())
                : Task.FromResult<List<WebSanad>>(default);
        }

        #region [- Singleton -]

        /// <summary>
        /// Holder for the lazy singleton: the explicit static constructor stops the runtime from
        /// initialising SanadInstance early, so the instance is created on the first read of
        /// ClsSanad.SanadInstance, and type initialisation runs that creation once.
        /// </summary>
        private class NestedSanad
        {
            static NestedSanad()
            {
            }

            public NestedSanad()
            {
            }

            internal static readonly ClsSanad SanadInstance = new ClsSanad();
        }

        public static ClsSanad SanadInstance => NestedSanad.SanadInstance;

        #endregion

        #region [- Proceed Events -]

        /// <summary>
        /// Handles one part of a save packet: saves the documents, replies to the sender once the
        /// packet manager accepts the part, then forwards the saved documents to the accounting
        /// software.
        /// </summary>
        internal async Task SanadInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebSanad> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Sanad, 1, true);

                // With a null event or no documents nothing happens, not even a reply, because the
                // null-propagated comparison is false.
                if (e?.ConnectionData.Count() > 0)
                {
                    IEnumerable<SaveResponse> lst = new List<SaveResponse>();
                    var packetSaveState = true;

                    try
                    {
                        lst = (await Initializer.Dal.Sanad.SaveAsync(
                            e.Connection.DepId,
                            e.Connection.HashId,
                            e.Connection.Source,
                            e.ConnectionData, ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken));

                        // Each response is tagged with the event's partition so the reply can be
                        // matched to it.
                        foreach (var item in lst)
                            item.PartitionId = e.PartitionId;
                    }
                    catch (OperationCanceledException)
                    {
                        // A cancelled save sends no reply and forwards nothing.
                        return;
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        // When SaveAsync throws, lst is still the empty list from above, so the
                        // reply carries a single failed entry.
                        lst = lst.Append(new SaveResponse { SaveResultStatus = false });
                        packetSaveState = false;
                    }

                    #region[- Manage Packet Status -]

                    // The part number, total and reference id go to the packet manager with this
                    // part's save state; when it returns false the handler stops before replying.
                    if (!PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(
                        e.Part, e.TotalParts, e.PacketReferenceId, packetSaveState))
                        return;

                    // The connection is looked up again because it may have closed during the
                    // save.
                    var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                    if (connection is null || connection.IsDisposed)
                        return;

                    await connection.SendPacketAsync(WebSanad.GenerateSaveResponse(lst), Priority.High);

                    #endregion

                    #region [- Send Requeset for Hesab -]

                    // Only Guids whose save succeeded are forwarded; for example, three documents
                    // with two successful saves forward those two.
                    var trueSaved = new HashSet<Guid>(
                        lst?.Where(p => p.SaveResultStatus).Select(p => p.Guid));

                    if (!trueSaved?.Any() == true)
                        return;

                    var sanad = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid));
                    if (sanad == null || sanad?.Count() <= 0)
                        return;

                    // Documents from any source other than the accounting software are pushed to
                    // the department's accounting connection without awaiting the send. Documents
                    // from the accounting software raise an InvalidOperationException, which the
                    // outer catch logs.
                    if (e?.Connection.Source != ENSource.AccountingSoftware && sanad?.Any() == true)
                    {
                        var accountingConnection = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                        // A missing connection or null version makes this comparison false, so
                        // clients below version 10 receive nothing.
                        if (accountingConnection?.ClientVersion >= 10)
                            accountingConnection?.SendPacketAsync(
                                WebSanad.GenerateSaveRequest(sanad, Guid.NewGuid()), Priority.High);
                    }
                    else if (e.Connection.Source == ENSource.AccountingSoftware)
                        throw new InvalidOperationException();

                    #endregion
                }
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Loads documents for the department using the request's Status, ChangeReadST and Top
        /// values and returns them in a read response. The send is not awaited, a closed connection
        /// is skipped, and any error, including cancellation, is only logged.
        /// </summary>
        internal async Task ReceptionInstance_OnReadRequest(Object sender, ReadOperationEventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Read, 5, true);
                var lstSanad = await Initializer.Dal.Sanad.GetAllAsync(e.Connection.DepId, e.Status, e.ChangeReadST, e.Top, e.Connection.cancellationToken);

                ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)
                    ?.SendPacketAsync(WebSanad.GenerateReadResponse(lstSanad, false));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        /// <summary>
        /// Loads every document recorded as not delivered to accounting for the connection's
        /// department and sends them as one batch through SendAsync; errors and cancellation are
        /// recorded in the returned info rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendUnsent(ClsConnectionData connection)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                if (connection.IsDisposed)
                    return ret.AddErrorTokenIsCancelled();

                CancellationTokenSource timeOutToken;
                // 180000 ms is three minutes; the linked source cancels on whichever comes first,
                // the connection's token or this deadline.
                var expireTimeInMilliSecond = 180000;
                (timeOutToken = CancellationTokenSource.CreateLinkedTokenSource(
                        connection.cancellationToken,
                        new CancellationTokenSource(expireTimeInMilliSecond).Token))
                    .CancelAfter(expireTimeInMilliSecond);

                var notSent = (await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(
                    connection.DepId, EntityPart.Sanad,
                    connection.cancellationToken));
                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (notSent == null || !notSent.Any())
                    return ret.AddInformation("سند برای ارسال به حسابداری موجود نیست");

                var sanadList = new List<WebSanad>();
                foreach (var GuidItems in notSent)
                {
                    ret.AddInformation($"در حال ارسال سند {GuidItems}) به حسابداری.");
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // The deadline is checked only between document loads, and on expiry nothing
                    // collected so far is sent.
                    if (timeOutToken.IsCancellationRequested)
                    {
                        WebErrorLog.Instance.StartLog("!!! TimeOut Token is Cancell in Sanad !!!");
                        return ret;
                    }

                    var sanad = await Initializer.Dal.Sanad.LoadDataAsync(connection.DepId, GuidItems);
                    // Guids whose document no longer loads are skipped.
                    if (sanad != null)
                        sanadList.Add(sanad);
                }

                ret.AddReturnedValue(
                    await SendAsync(sanadList, connection));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                // Errors after the connection was cancelled, or with no connection, are logged
                // only as warnings.
                if (connection?.cancellationToken.IsCancellationRequested ?? true)
                    Serilog.Log.Warning(ex, "");
                else
                    WebErrorLog.Instance.StartLog(ex);

                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// The waiter is created before sending so its PacketRefrencedId tags the request and the
        /// delivery reply can be matched to this batch of Guids.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendAsync(List<WebSanad> sanadList, ClsConnectionData connection)
        {
            JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret;
            try
            {
                ret = new ReturnedSaveFuncInfo();
                try
                {
                    using (var waiter = new DeliveryBatchWaiter(
                        connection.Context, Guid.NewGuid(),
                        sanadList.Select(q => q.Guid).ToList(),
                        EntityPart.Sanad, connection.cancellationToken))
                    {
                        // The send is not awaited; WaitForDelivery is what waits for the outcome.
                        connection
                                .SendPacketAsync(WebSanad
                                    .GenerateSaveRequest(sanadList, waiter.PacketRefrencedId), Priority.High, 0);

                        ret.AddReturnedValue(
                            await waiter.WaitForDelivery());

                        // The sync is recorded only when delivery reported no error, so a failed
                        // batch stays pending for a later resend.
                        if (ret.HasError)
                            return ret;

                        ret.AddReturnedValue(
                            await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.Sanad, DateTime.Now, connection));
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
            finally
            {
                // The monitor is disposed here by hand because it is not declared with using.
                monitor.Dispose();
            }
        }

        private async Task<ReturnedSaveFuncInfo> SendSanadTafsilSendAsync(
            WebSanad Sanad, ClsConnectionData connection,
            short maxParallelTasks, CancellationToken timeOutToken)
        {

            return (new ReturnedSaveFuncInfo());
        }
    }
}
