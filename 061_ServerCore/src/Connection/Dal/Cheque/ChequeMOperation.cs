/*
 * Saves cheque operations that arrive from a connection, replies to the sender, and forwards the
 * saved records to the department's accounting connection when the sender is not accounting. It
 * also sends records still marked as not delivered to accounting. The save handler calls the data
 * layer's SaveAsync, then uses the returned statuses to choose which records to forward.
 * SendUnsent collects the undelivered records and hands them to SendAsync. SendAsync waits for
 * accounting to confirm delivery before it records the sync. Both public entry points go through
 * the single shared instance.
 */
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace Server.Core.Connection.Dal.Cheque
{
    public class ChequeMOperation : IEntity<WebChequeMOperation>
    {
        /// <summary>
        /// Single shared instance. It is created by the nested class's static constructor the first
        /// time this property is read.
        /// </summary>
        public static ChequeMOperation ChequeMOperationInstance => NestedChequeMOperation.ChequeMOperationInstance;

        class NestedChequeMOperation
        {
            internal static readonly ChequeMOperation ChequeMOperationInstance;
            static NestedChequeMOperation()
            {
                ChequeMOperationInstance = new ChequeMOperation();
            }
        }
        /// <summary>
        /// Handles one incoming save packet, which may be one part of a multi-part transfer. It
        /// saves the records, stamps each response with the packet's partition, and answers the
        /// sender. It then forwards only the records whose save succeeded.
        /// </summary>
        public async Task WebChequeMOperation_OnSaveRequest(object sender, ConnectionEventArgs<WebChequeMOperation> e)
        {
            using var monitor = new JaegerMonitor();
            // Progress marker that the outer catch writes into its log as "Line:n", showing which
            // step failed.
            var line = 0;
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.ChequeMOperation, 1, true);
                line = 1;
                // An empty record list ends the handler before anything is saved or answered.
                if (e?.ConnectionData.Count <= 0)
                    return;
                line = 2;
                IEnumerable<SaveResponse> res = new List<SaveResponse>();
                line = 3;
                var success = true;
                try
                {
                    line = 4;
                    // Save and cancellation both use the cancellation token of the connection
                    // found by the event's unique id.
                    res = await Server.Core.Assistance.Initializer.Dal.ChequeMOperation.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.Connection.Source, e.ConnectionData, ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);
                    line = 5;
                    foreach (var item in res)
                        item.PartitionId = e.PartitionId;
                    line = 6;
                }
                catch (OperationCanceledException)
                {
                    // A cancelled save ends the handler without replying to the sender.
                    return;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "", "WebChequeMOperation_OnSaveRequest", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Cheque\\ChequeMOperation.cs", 51);
                    // Adds a failed response, so the reply still carries a failure status when the
                    // save itself threw.
                    res = res.Append(new SaveResponse { SaveResultStatus = false });
                    success = false;
                }

                line = 150;
                // The reply is sent only when PacketManager returns true for this part number,
                // total part count, packet reference id and success flag.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, success))
                {
                    line = 151;
                    var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                    line = 152;
                    // A missing connection counts as disposed, so nothing is sent when the sender
                    // has already gone.
                    if (!(connection?.IsDisposed ?? true))
                        await connection.SendPacketAsync(WebChequeMOperation.GenerateSaveResponse(res), Priority.Urgent);
                }

                line = 16;
                // Collects the Guids of successfully saved records. For example, responses A=true
                // and B=false give a set holding only A.
                var trueSaved = new HashSet<Guid>(res?.Where(p => p.SaveResultStatus)?.Select(p => p.Guid));
                line = 17;
                if (trueSaved?.Any() != true)
                    return;
                line = 18;
                // Keeps the incoming records whose Guid is in the saved set, in their original
                // order.
                var ls = ((IEnumerable<WebChequeMOperation>)e.ConnectionData).Where(p => trueSaved.Contains(p.Guid));
                line = 19;
                if (ls == null || ls.Count() <= 0)
                    return;
                line = 20;
                // Records that came from accounting are not echoed back to it.
                if (e?.Connection.Source != ENSource.Accounting && ls?.Any() == true)
                {
                    line = 21;
                    var accountingConnection = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                    // Forwarding needs an accounting connection for the same department with
                    // client version 10 or higher. Otherwise the saved records are not forwarded
                    // here.
                    if (accountingConnection != null && accountingConnection?.ClientVersion >= 10)
                        accountingConnection?.SendPacketAsync(WebChequeMOperation.GenerateSaveRequest(ls, Guid.NewGuid()), Priority.Urgent);
                }
                line = 23;
                // A save whose source is Accounting reaches this throw. The outer catch then logs
                // it with Line:23.
                if (e.Connection.Source == ENSource.Accounting)
                    throw new InvalidOperationException();
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"Line:{line}", "WebChequeMOperation_OnSaveRequest", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Cheque\\ChequeMOperation.cs", 116);
            }
        }
        #region IEntity
        /// <summary>
        /// Loads every cheque operation still marked as not sent for this connection's department,
        /// then passes them to SendAsync as one batch. It returns the gathered information, warning
        /// and error entries instead of throwing.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendUnsent(ClsConnectionData connection)
        {
            using var monitor = new JaegerMonitor();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Links the connection's token with a 180000 ms (three-minute) timeout. Only the
                // per-item check below reads this combined token.
                CancellationTokenSource tokenSource = CancellationTokenSource.CreateLinkedTokenSource(connection.cancellationToken
                    , new CancellationTokenSource(180000).Token);
                tokenSource.CancelAfter(TimeSpan.FromMilliseconds(180000));
                var g = await Server.Core.Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.ChequeMOperation, connection.cancellationToken);

                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled("", "", "SendUnsent", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Cheque\\ChequeMOperation.cs", 128);

                // An empty or null undelivered list returns only an informational message. In that
                // case SendAsync is never called.
                if (g == null || !g.Any())
                    return ret.AddInformation("عملیات چک دریافتنی برای ارسال به حسابداری موجود نیست", "", "SendUnsent", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Cheque\\ChequeMOperation.cs", 129);

                var chequeList = new List<WebChequeMOperation>();
                foreach (var item in g)
                {
                    ret.AddInformation($"در حال ارسال عملیات چک دریافتنی({item}) به حسابداری.", "", "SendUnsent", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Cheque\\ChequeMOperation.cs", 133);
                    // Cancellation is checked before every record fetch, so a closed connection
                    // stops the loop early. The entries collected so far are still returned.
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled("", "", "SendUnsent", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Cheque\\ChequeMOperation.cs", 134);

                    // When the three-minute limit has passed, the timeout is logged and the
                    // entries gathered so far are returned. Nothing is sent.
                    if (tokenSource.IsCancellationRequested)
                    {
                        WebErrorLog.Instance.StartLog("!!! TimeOut Token is Cancell in ChequeMOperation !!!", "", "SendUnsent", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Cheque\\ChequeMOperation.cs", 137);
                        return ret;
                    }
                    var x = await Server.Core.Assistance.Initializer.Dal.ChequeMOperation.GetAsync(item, connection.DepId);
                    // Ids that no longer resolve to a record are skipped rather than sent as null.
                    if (x != null)
                        chequeList.Add(x);

                }
                // The batch result is merged with ReturnedState.Error, so failures from SendAsync
                // show up in this method's result.
                ret.AddReturnedValue(await SendAsync(chequeList, connection), ReturnedState.Error, "SendUnsent", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Cheque\\ChequeMOperation.cs", 144);
                tokenSource = null;
                chequeList = null;
            }
            catch (OperationCanceledException p)
            {
                ret.AddReturnedValue(p, "", "SendUnsent", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Cheque\\ChequeMOperation.cs", 146);
            }
            catch (Exception q)
            {
                // A failure during a cancelled or missing connection is only written as a Serilog
                // warning. A failure on a live connection goes to the error log.
                if (connection?.cancellationToken.IsCancellationRequested != false)
                    Serilog.Log.Warning(q, "");
                else
                    WebErrorLog.Instance.StartLog(q, "", "SendUnsent", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Cheque\\ChequeMOperation.cs", 152);
                ret.AddReturnedValue(q, "", "SendUnsent", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Cheque\\ChequeMOperation.cs", 153);
            }
            return ret;
        }

        /// <summary>
        /// Sends the batch to the connection with a reference id taken from a DeliveryBatchWaiter.
        /// The waiter is created with the batch's Guids and is disposed once this method finishes.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> SendAsync(List<WebChequeMOperation> chequeList, ClsConnectionData connection)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                using (var waiter = new DeliveryBatchWaiter(connection.Context, Guid.NewGuid(), chequeList.Select(p => p.Guid).ToList(), EntityPart.ChequeMOperation, connection.cancellationToken))
                {
                    connection.SendPacketAsync(WebChequeMOperation.GenerateSaveRequest(chequeList, waiter.PacketRefrencedId), Priority.Urgent);
                    // Waits until the waiter reports delivery for the batch. Its result decides
                    // whether the sync is recorded.
                    var q = await waiter.WaitForDelivery();
                    ret.AddReturnedValue(q, ReturnedState.Error, "SendAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Cheque\\ChequeMOperation.cs", 166);
                    // A delivery error returns before SaveSyncedAsync, so the sync time is not
                    // updated for a batch that failed.
                    if (ret.HasError)
                        return ret;

                    // Records the current local time as the ChequeMOperation sync point for this
                    // connection, passing 0 as the first argument.
                    ret.AddReturnedValue(await Server.Core.Assistance.Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.ChequeMOperation, DateTime.Now, connection), ReturnedState.Error, "SendAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Cheque\\ChequeMOperation.cs", 168);
                }
            }
            catch (Exception p)
            {
                WebErrorLog.Instance.StartLog(p, "", "SendAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Cheque\\ChequeMOperation.cs", 172);
                ret.AddReturnedValue(p, "", "SendAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Cheque\\ChequeMOperation.cs", 173);
            }
            return ret;
        }

        /// <summary>
        /// Applies no filtering. It returns a new list with the same items, or null when the input
        /// is null.
        /// </summary>
        public Task<List<WebChequeMOperation>> ApplyAccessAsync(IEnumerable<WebChequeMOperation> lst, IClsConnectionData connection)
        {
            return Task.FromResult(lst?.ToList());
        }

        #endregion
    }
}
