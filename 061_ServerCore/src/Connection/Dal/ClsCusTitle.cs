/*
 * Moves customer title records between the server store and connected clients. An incoming save
 * request is persisted through the data layer. The sender gets a save response once the packet
 * manager reports its multipart packet is complete. Records that saved successfully are then
 * relayed: from a non-accounting client to the department's accounting connection, or from the
 * accounting connection to the department's other clients, filtered by ApplyAccessAsync.
 * Sync2Client pushes records since a client's last sync and waits for its acknowledgment.
 * SendNotDeliveredAsync resends undelivered titles to an accounting connection through
 * SendTitleAsync, with a bounded number in flight.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// The private constructor and the nested holder class make CusTitleInstance the only instance
    /// of this class.
    /// </summary>
    public class ClsCusTitle : IEntity<WebCusTitle>
    {
        private static ConcurrentDictionary<Int16, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<Int16, DateTime>();
        private class NestedCusTitle
        {
            /// <summary>
            /// An explicit static constructor stops the holder from being marked beforefieldinit,
            /// so the instance is created on first access to CusTitleInstance.
            /// </summary>
            static NestedCusTitle()
            {
            }
            internal static readonly ClsCusTitle CusTitleInstance = new ClsCusTitle();
        }

        private ClsCusTitle() { }

        /// <summary>
        /// Returns null for connections outside the accounting family and the whole list for the
        /// accounting source. Other accounting-family connections get only records whose
        /// ServerStatus is Edited or Deleted. A null list yields null. For example, a
        /// non-accounting client given records marked Edited, Deleted and some other status
        /// receives only the first two.
        /// </summary>
        public async Task<List<WebCusTitle>> ApplyAccessAsync(IEnumerable<WebCusTitle> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;

            if (connection.Source != ENSource.Accounting)
            {
                lst?.Count();
                lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.Edited || p.ServerStatus == ServerStatusForClient.Deleted);
            }
           
            return lst?.ToList();
        }
        public static ClsCusTitle CusTitleInstance => NestedCusTitle.CusTitleInstance;

        /// <summary>
        /// Handles a save request: save, answer the sender, then relay the saved records. Any
        /// unexpected exception is logged and not rethrown.
        /// </summary>
        internal async Task CusTitleInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebCusTitle> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Marks the CusTitle UpdateThenRetrive packet as processed before any other step,
                // so this happens even when the event carries no data.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.UpdateThenRetrive, (short)UpdateThenRetriveType.CusTitle, true);
                if (e?.ConnectionData.Count > 0)
                {
                    IEnumerable<SaveResponse> ret1 = new List<SaveResponse>();
                    var saveSuccessfuly = true;
                    try
                    {
                        // Saves with the sender's department, hash and source. It uses the
                        // cancellation token of the connection looked up by unique id, and tags
                        // each response with the event's partition id.
                        ret1 = await Initializer.Dal.CusTitle.SaveAsync(e.Connection.DepId,
                                                        e.Connection.HashId,
                                                        e.Connection.Source,
                                                        e.ConnectionData,
                                                        ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);
                        foreach (var item in ret1)
                            item.PartitionId = e.PartitionId;
                    }
                    catch (OperationCanceledException canc)
                    {
                        // Cancellation ends the handler without sending a response or relaying
                        // anything.
                        return;
                    }
                    catch (Exception err)
                    {
                        // A failed SaveResponse is appended so the sender still receives a result.
                        // saveSuccessfuly is set to false so the packet manager knows this part
                        // failed.
                        ret1 = ret1.Append(new SaveResponse() { SaveResultStatus = false });
                        saveSuccessfuly = false;
                        WebErrorLog.Instance.StartLog(err);
                    }

                    // The response is sent only when PacketManager returns true for this part. The
                    // sender is looked up again and skipped if no longer found.
                    if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, saveSuccessfuly))
                    {
                        var sendingConnectionData = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                        if (sendingConnectionData != null)
                            await sendingConnectionData.SendPacketAsync(WebCusTitle.GenerateSaveResponse(ret1), Priority.Low);
                    }

                    // Only guids with a true SaveResultStatus are relayed. After a failed save the
                    // appended response is false, so the set is empty and the method returns here.
                    var trueSaved = new HashSet<Guid>(ret1?.Where(p => p.SaveResultStatus)?.Select(p => p.Guid));

                    if (trueSaved?.Any() != true)
                        return;

                    var truSavedInRet = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid));

                    if (truSavedInRet?.Any() != true)
                        return;

                    if (e?.Connection.Source != ENSource.Accounting)
                    {
                        if (truSavedInRet?.Any() == true)
                        {
                            // The record is relayed only to an accounting connection with
                            // ClientVersion above 8. The send runs on the thread pool and is not
                            // awaited, so the handler does not wait for it.
                            var accconnection = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                            if (accconnection != null && accconnection?.ClientVersion > 8)
                                Task.Run(() => accconnection?.SendPacketAsync(WebCusTitle.GenerateSaveRequest(truSavedInRet, 0)));
                        }
                    }

                    if (e.Connection.Source == ENSource.Accounting)
                    {
                        // Eligible receivers are live accounting-family clients of the same
                        // department above version 8, other than the accounting connection itself.
                        var ClientConnections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?.Where(p => p != null && !p.IsDisposed && p.IsAccountingFamily && p.Source != ENSource.Accounting && p.ClientVersion > 8);
                        if (ClientConnections?.Any() != true)
                            return;

                        foreach (var Connection in ClientConnections)
                        {
                            // Each receiver gets the saved records filtered by ApplyAccessAsync,
                            // so only Edited or Deleted ones reach it.
                            var dataForSend = await this.ApplyAccessAsync(truSavedInRet, Connection);

                            if (dataForSend?.Any() == true)
                                Task.Run(() => Connection.SendPacketAsync(WebCusTitle.GenerateReadResponse(dataForSend, false)));
                        }
                    }
                }
            }
            catch (OperationCanceledException canc)
            { }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Sends a client the records read since its last sync point and waits for its sync-done
        /// acknowledgment. Only after that does it store the new sync point. Errors are logged and
        /// returned rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, StringBuilder sb)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (connection.Source == ENSource.DataBaseBackup)
                return ret;
            using var monitor = new JaegerMonitor();
            // line records how far the method got. It is written to the error log as #Line_n so a
            // failure can be located.
            var line = 0;
            try
            {
                try
                {
                    if (connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    line = 1;

                    if (connection.Source == ENSource.DataBaseBackup)
                        return ret;
                    line = 2;

                    if (connection?.IsDisposed != false)//جهت حل ارور نال شدن
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "connection is disposed");
                        return ret;
                    }
                    line = 3;
                    var syncInfo = await connection.GetSyncInfoAsync(default);
                    line = 4;
                    // Taken before the records are read and later passed to SaveSyncedAsync as the
                    // sync time.
                    var start = DateTime.Now;
                    line = 5;
                    var syncData = await Initializer.Dal.CusTitle.GetAll(connection.DepId,
                                                           syncInfo.CustomerTitle,
                                                           connection.cancellationToken);
                    line = 6;

                    if (connection?.IsDisposed != false)//جهت حل ارور نال شدن
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "connection is disposed");
                        return ret;
                    }
                    line = 7;

                    if (connection?.IsDisposed != false)//جهت حل ارور نال شدن
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "connection is disposed");
                        return ret;
                    }
                    line = 8;
                    syncData = await ApplyAccessAsync(syncData, connection);
                    if (connection?.IsDisposed != false)//جهت حل ارور نال شدن
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "connection is disposed");
                        return ret;
                    }
                    line = 10;
                    // With nothing to send, no waiter is created and no sync point is saved, but
                    // the finally block still sends the sync-done response.
                    if ((syncData?.Any() == true))
                    {
                        // The waiter exists before the packet goes out, so a quick acknowledgment
                        // from the client can be caught. It is given the value 300000 and the
                        // connection's token.
                        using var waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, 0, EntityPart.CusTitle, 300000, connection.cancellationToken);
                        _ = connection.SendPacketAsync(WebCusTitle.GenerateReadResponse(syncData));
                        line = 15;

                        if (await waiter.WaitForSyncDonePacket() == false)
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "GenerateReadResponse waiter.WaitForSyncDonePacket");
                            return ret;
                        }
                        line = 20;
                        if (connection?.IsDisposed != false)//جهت حل ارور نال شدن
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "connection is disposed");
                            return ret;
                        }
                        // The sync point is saved only after the acknowledgment arrives and the
                        // connection is still live.
                        ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.CusTitle, start, connection));
                    }
                }
                catch (Exception err)
                {
                    WebErrorLog.Instance.StartLog(err, $"#Line_{line}");

                    ret.AddReturnedValue(err);
                }
            }
            finally
            {
                // Runs on every path, including early returns. It starts the sync-done response
                // without awaiting it and appends the result to sb.
                ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection);
                sb.AppendLine($@"CusTitleSyncResult:{!ret.HasError}");
            }
            return ret;
        }

        /// <summary>
        /// Sends one title as a save request and waits for the save response matching the title's
        /// Guid. Cancellation is recorded in the result, not rethrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendTitleAsync(PacketParser.Entities.WebCusTitle title, ClsConnectionData connection)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using var waiter = new CusTitleWaiter(connection.Context, title.Guid, connection.cancellationToken, 300000);
                _ = connection.SendPacketAsync(PacketParser.Entities.WebCusTitle.GenerateSaveRequest(new List<WebCusTitle>() { title }));
                ret.AddReturnedValue(await waiter.WaitForSaveResponse("ClsCusTitle.SendTitleAsync"));
            }
            catch (OperationCanceledException canc)
            {
                ret.AddReturnedValue(canc);
            }
            catch (Exception err)
            {
                WebErrorLog.Instance.StartLog(err);
                ret.AddReturnedValue(err);
            }
            return ret;
        }

        /// <summary>
        /// Resends to the accounting connection each title marked not sent for its department. At
        /// most maxParalelTasks sends are pending at a time.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId, short maxParalelTasks = 5)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                // Only an accounting connection is served; any other source gets an informational
                // result and nothing is sent.
                if (connection.Source != ENSource.Accounting)
                    return ret.AddInformation($"Source({connection.Source})!=accounting");

                var notSent = await Server.Core.Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.CusTitle, connection.cancellationToken);

                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (notSent?.Any() != true)
                    return ret;

                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                foreach (var item in notSent)
                {
                    ret.AddInformation($"sending CusTitle({item}) to accounting connecion");
                    if (connection.cancellationToken.IsCancellationRequested)
                        return (ret.AddErrorTokenIsCancelled());
                    // Titles that can no longer be found are skipped.
                    var q = await Server.Core.Assistance.Initializer.Dal.CusTitle.GetAsync(connection.DepId, item);
                    if (q != null)
                    {
                        tasks.Add(SendTitleAsync(q, connection));

                        if (tasks.Count >= maxParalelTasks)
                        {
                            // When the limit is reached, the method waits for any send to finish,
                            // then removes and records it. With the default of 5, adding the fifth
                            // send drops the pending count back to four before the next title is
                            // read.
                            var completedTask = await Task.WhenAny(tasks);
                            tasks.Remove(completedTask);
                            ret.AddReturnedValue(await completedTask);
                        }
                    }
                }
                // Sends still pending after the loop are awaited together, and their results are
                // added.
                ret.AddReturnedValue(await Task.WhenAll(tasks));

            }
            catch (OperationCanceledException canc)
            {
                ret.AddReturnedValue(canc);
                // Unlike SendTitleAsync, cancellation is rethrown after being recorded, so ret is
                // not returned to the caller.
                throw;
            }
            catch (Exception err)
            {
                ret.AddReturnedValue(err);
                WebErrorLog.Instance.StartLog(err);
            }
            return ret;
        }
    }
}
