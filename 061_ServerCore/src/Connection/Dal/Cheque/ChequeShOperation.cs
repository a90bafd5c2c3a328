/*
 * Moves cheque operation records of entity part Part102 between the data layer and live
 * connections, through one lazily created shared instance. SendUnsent reads the guids the
 * delivery-status store lists as not sent for a department, loads each record and hands the batch
 * to SendAsync. SendAsync sends one save request, waits on a DeliveryBatchWaiter and then records
 * a sync marker. WebChequeShOperation_OnSaveRequest saves an incoming batch, answers the sender
 * when the packet manager allows it, and forwards the saved records to the department's accounting
 * connection. All data access goes through Initializer.Dal, so Initializer.Init must have run
 * first.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using Server.Core.Assistance;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal.Cheque
{
    /// <summary>
    /// The class has no instance fields; each call works only from Initializer.Dal and the
    /// connection it is given, so the single instance can serve every connection.
    /// </summary>
    public class ChequeShOperation : IEntity<WebChequeShOperation>
    {
        public static ChequeShOperation ChequeShOperationInstance
        {
            get { return NestedChequeShOperation.ChequeShOperationInstance; }
        }

        private class NestedChequeShOperation
        {
            /// <summary>
            /// The empty static constructor stops the runtime from marking this type
            /// beforefieldinit, so the instance below is built on the first read of
            /// ChequeShOperationInstance.
            /// </summary>
            static NestedChequeShOperation()
            {
            }

            public NestedChequeShOperation()
            {
            }

            internal static readonly ChequeShOperation ChequeShOperationInstance = new ChequeShOperation();

        }


        /// <summary>
        /// Failures do not propagate: cancellations and other exceptions are caught and stored in
        /// the returned ReturnedSaveFuncInfo along with its messages.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendUnsent(ClsConnectionData connection)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            using (JaegerMonitor x = new JaegerMonitor("SendUnsent"))
            {
                try
                {

                    // linkedCts cancels when the connection token cancels or after 180000 ms
                    // (three minutes); the new source and CancelAfter both use that delay. It is
                    // only polled between records and never passed to the Dal calls, so a slow
                    // read is not cut short by it.
                    int delayMs = 180000;
                    var linkedCts = CancellationTokenSource.
                        CreateLinkedTokenSource(connection.cancellationToken,
                        new CancellationTokenSource(delayMs).Token);

                    linkedCts.CancelAfter(delayMs);



                    // The pending list is read with the connection token alone, not the
                    // three-minute limit.
                    var guids = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.Part102, connection.cancellationToken);

                    if (connection.cancellationToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // A null or empty list returns at once with an information message, and
                    // SendAsync is not called.
                    if (guids == null || !guids.Any())
                    {
                        return ret.AddInformation("عملیات چک پرداختنی برای ارسال به حسابداری موجود نیست");
                    }

                    var chequeList = new List<WebChequeShOperation>();

                    foreach (var guid in guids)
                    {
                        ret.AddInformation($"در حال ارسال عملیات چک پرداختنی({guid}) به حسابداری.");

                        if (connection.cancellationToken.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        // On timeout the method returns only the messages gathered so far; no
                        // record loaded up to that point is sent.
                        if (linkedCts.IsCancellationRequested)
                        {
                            WebErrorLog.Instance.StartLog("!!! TimeOut Token is Cancell in ChequeShOperation !!!");
                            return ret;
                        }

                        var che = await Initializer.Dal.ChequeShOperation.GetAsync(guid, connection.DepId);

                        // A guid with no stored record is skipped, so the batch can be smaller
                        // than the pending list, or even empty.
                        if (che != null)
                        {
                            chequeList.Add(che);
                            if (linkedCts.IsCancellationRequested)
                            {
                                WebErrorLog.Instance.StartLog("!!! TimeOut Token is Cancell in ChequeShOperation !!!");
                                return ret;
                            }
                        }

                    }
                    ReturnedSaveFuncInfo returnedSaveFunc = ret;

                    // All loaded records go out as one batch; for example, 40 pending guids with 3
                    // missing records give one request carrying 37 records.
                    returnedSaveFunc.AddReturnedValue(await this.SendAsync(chequeList, connection));

                    returnedSaveFunc = null;
                    linkedCts = null;
                    chequeList = null;
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    // A null connection counts as cancelled, so its exception is only a Serilog
                    // warning; errors on a live connection go to WebErrorLog.
                    if (connection?.cancellationToken.IsCancellationRequested ?? true)
                    {
                        Serilog.Log.Warning(ex, "");
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }

                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }


        private async Task<ReturnedSaveFuncInfo> SendAsync(List<WebChequeShOperation> chequeList, ClsConnectionData connection)
        {
            using (JaegerMonitor monitor = new JaegerMonitor("SendAsync"))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // The waiter is created first because its PacketRefrencedId is written into
                    // the request, tying the reply to this batch of guids.
                    using (var waiter = new DeliveryBatchWaiter(
                        connection.Context,
                        Guid.NewGuid(),
                        chequeList.Select(q => q.Guid)
                        ?.ToList(),
                        EntityPart.Part102,
                        connection.cancellationToken,
                        300000
                    ))
                    {
                        // The send is not awaited; its outcome is observed only through the
                        // waiter.
                        connection.SendPacketAsync(
                            WebChequeShOperation.GenerateSaveRequest(chequeList, waiter.PacketRefrencedId, 0),
                            Priority.High);
                        ret.AddReturnedValue(await waiter.WaitForDelivery());
                        // The Part102 sync marker is saved with the local time once
                        // WaitForDelivery returns, whatever result it carried; only an exception
                        // skips it.
                        ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.Part102, DateTime.Now, connection));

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


        public async Task WebChequeShOperation_OnSaveRequest(object sender, ConnectionEventArgs<WebChequeShOperation> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                // line records how far the handler got; the outer catch writes its last value into
                // the log entry.
                int line = 0;
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketParser.Entities.PacketType.EntityPacket, 1, true);

                    line = 1;
                    // An empty batch returns without saving or replying.
                    if (e?.ConnectionData.Count <= 0)
                        return;

                    line = 2;
                    IEnumerable<SaveResponse> result = new List<SaveResponse>();
                    line = 3;
                    bool isSaved = true;
                    try
                    {
                        line = 4;
                        // The cancellation token comes from a fresh lookup of the connection by
                        // ConnectionUniqueId, not from e.Connection.
                        result = await Initializer.Dal.ChequeShOperation.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.Connection.Source, e.ConnectionData, ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);
                        line = 5;
                        foreach (var item in result)
                            item.PartitionId = e.PartitionId;
                        line = 6;
                    }
                    catch (OperationCanceledException)
                    {
                        // A cancelled save ends the handler silently, with no response to the
                        // sender.
                        return;
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        // A failed save appends one response with SaveResultStatus false, so the
                        // reply reports the failure and nothing is forwarded afterwards.
                        result = result.Append(new SaveResponse() { SaveResultStatus = false });
                        isSaved = false;
                    }

                    line = 150;
                    // The response goes out only when PacketManager returns true for this part,
                    // part count, reference id and save outcome; the connection is looked up again
                    // and skipped if missing or disposed.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, isSaved))
                    {
                        line = 151;
                        var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                        line = 152;
                        if (!(connection?.IsDisposed ?? true))
                            await connection.SendPacketAsync(WebChequeShOperation.GenerateSaveResponse(result), Priority.High);
                    }

                    line = 16;
                    // trueSaved holds the guids whose save succeeded; the failure response added
                    // above has status false and never enters it.
                    var trueSaved = new HashSet<Guid>(result?.Where(p => p.SaveResultStatus)?.Select(p => p.Guid));

                    line = 17;
                    if (!(trueSaved?.Any() ?? false))
                        return;

                    line = 18;
                    // dt is a lazy filter over the incoming records, run again by each Count and
                    // Any below.
                    var dt = (e.ConnectionData.Where(p => trueSaved.Contains(p.Guid)));

                    line = 19;
                    if (dt == null || (dt != null && dt.Count() <= 0))
                        return;

                    line = 20;
                    // Records from a ClinetSender source are not forwarded; others go to the
                    // department's accounting connection only if it exists with ClientVersion 10
                    // or above, in a packet with a fresh reference id, sent without awaiting.
                    if (e?.Connection.Source != ENSource.ClinetSender
                        && dt != null && dt.Any())
                    {
                        line = 21;
                        var x = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                        if (x != null && x?.ClientVersion >= 10)
                        {

                            // Only the records that were saved are forwarded.
                            x?.SendPacketAsync(
                                WebChequeShOperation.GenerateSaveRequest(dt, Guid.NewGuid()),
                                Priority.High);

                        }
                    }

                    line = 23;
                    if (e.Connection.Source == ENSource.ClinetSender)
                    {
                        throw new InvalidOperationException();
                    }

                    trueSaved = null;
                    result = null;
                }
                catch (OperationCanceledException)
                {
                    return;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, $"Line:{line}");

                    return;
                }
            }
        }

        /// <summary>
        /// Returns the input as a new list with no filtering; a null input gives null.
        /// </summary>
        public async Task<List<WebChequeShOperation>> ApplyAccessAsync(IEnumerable<WebChequeShOperation> lst, IClsConnectionData connection)
        {
            return lst?.ToList();
        }
    }
}
