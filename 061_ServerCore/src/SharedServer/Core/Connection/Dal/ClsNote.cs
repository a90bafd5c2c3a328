/*
 * Handles note packets for connected clients: it saves incoming notes, answers the sender and
 * passes saved notes on to related connections of the same DepId, and it re-sends notes the server
 * has recorded as not yet delivered. NoteInstance_OnSaveRequest saves a batch, sends the save
 * response once PacketManager approves, then forwards the successfully saved notes. Which notes a
 * receiving connection may see is decided by ApplyAccessAsync. SendUnSent loads each undelivered
 * note by Guid and sends it through SendNoteAsync, which waits for the client's delivery
 * acknowledgement. A single shared instance is reached through Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core.Connection;

namespace SharedServer.Core.Connection.Dal
{

    public class ClsNote
    {

        public static ClsNote Instance => NestedNote.Instance;



        /// <summary>
        /// Filters notes for one receiving connection and completes synchronously through
        /// Task.FromResult. Connections outside the accounting family get null rather than a list.
        /// A HesabdariLocal connection receives every note unchanged. Any other source only
        /// receives notes whose ServerStatus is RegistredInServer or DidNotReachedToClient. A null
        /// lst yields a task holding null. Errors are logged and also return null.
        /// </summary>
        public Task<List<WebNote>> ApplyAccessAsync(IEnumerable<WebNote> lst, IClsConnectionData connection)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (!connection.IsAccountingFamily)
                        return null;
                    if (connection.Source != ENSource.HesabdariLocal)
                        lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.RegistredInServer ||
                        p.ServerStatus == ServerStatusForClient.DidNotReachedToClient);
                    return Task.FromResult(lst?.ToList());
                }
                catch (Exception exc)
                {
                    exc.StartLog();
                    return null;
                }
            }
        }

        /// <summary>
        /// Handles a save request for one part of a possibly multi-part packet. The line variable
        /// records the last step reached so the log entry can point to where a failure happened.
        /// </summary>
        internal async Task NoteInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebNote> e)
        {
            using (new JaegerMonitor())
            {
                int line = 0;
                try
                {
                    PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Note, (short)NoteActions.SaveRequest, true);
                    line = 1;
                    // A null event or an empty ConnectionData skips all work, because the
                    // null-conditional comparison is then false.
                    if (e?.ConnectionData.Count > 0)
                    {
                        line = 2;
                        List<SaveResponse> lstSaveResponse = new List<SaveResponse>();
                        line = 3;
                        bool totalStatus = true;
                        try
                        {
                            line = 4;
                            // The save is cancelled with the sender's own connection token. Each
                            // response is stamped with the request's PartitionId so the client can
                            // match it to its partition.
                            lstSaveResponse = await Server.Core.Assistance.Initializer.Dal.Note
                                .SaveAsync(e.Connection.DepId,
                                       e.Connection.HashId, e.Connection.Source,
                                       e.ConnectionData, ConnectionManager.Instance
                                       .GetConnection(e.ConnectionUniqueId).cancellationToken);
                            line = 5;
                            foreach (var saveResponse in lstSaveResponse)
                                saveResponse.PartitionId = e.PartitionId;
                            line = 6;
                        }
                        catch (OperationCanceledException)
                        {
                            // A cancelled save sends no response and forwards nothing.
                            return;
                        }
                        catch (Exception exc)
                        {
                            exc.StartLog();
                            // On any other failure, a single failed SaveResponse stands in for the
                            // whole batch, and totalStatus tells PacketManager that this part
                            // failed.
                            lstSaveResponse.Add(new SaveResponse() { SaveResultStatus = false });
                            totalStatus = false;
                        }

                        line = 15;
                        // The save response is sent only when PacketManager returns true for this
                        // part, its total part count and its reference id. The connection is
                        // looked up again because the sender may have disconnected during the
                        // save.
                        if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(
                            e.Part, e.TotalParts, e.PacketReferenceId,
                            totalStatus))
                        {
                            var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                            if (connection?.IsDisposed ?? true)
                                return;
                            await connection.SendPacketAsync(WebNote.GenerateSaveResponse(lstSaveResponse),
                                          priority: Priority.Normal);
                        }

                        // Only Guids whose save succeeded are passed on. The notes themselves are
                        // taken from the incoming ConnectionData, not from the responses.
                        HashSet<Guid> trueSaved = new HashSet<Guid>(lstSaveResponse?.Where(p => p.SaveResultStatus)?.Select(p => p.Guid));
                        if (trueSaved != null && trueSaved.Count() > 0)
                        {

                            var truSavedInRet = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid)).ToList();
                            if (truSavedInRet?.Any() ?? false)
                            {
                                // A note coming from a non-local client of version 15 or later is
                                // forwarded as a save request to the DepId's accounting
                                // connection, but only if that connection's version is above 8.
                                // The send is started without awaiting it.
                                if (!(e?.Connection.Source == ENSource.HesabdariLocal) && e?.Connection.ClientVersion >= 15)
                                {
                                    var accconnection = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                                    var clv = accconnection?.ClientVersion;

                                    if (accconnection != null && clv > 8)
                                        Task.Run(() => accconnection?.SendPacketAsync(WebNote.GenerateSaveRequest(truSavedInRet)));
                                }

                                if (e.Connection.Source == ENSource.HesabdariLocal)
                                {
                                    // A note coming from HesabdariLocal is pushed to every other
                                    // live, non-local accounting-family connection of the same
                                    // DepId whose version is 14 or higher.
                                    var accountingConnections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)
                                                ?.Where(p => p != null && !p.IsDisposed &&
                                                             p.Source != ENSource.HesabdariLocal &&
                                                             p.IsAccountingFamily &&
                                                             !(p.ClientVersion < 14));  // System changed in version 14

                                    if (accountingConnections?.Any() ?? false)
                                    {
                                        foreach (var wNote in truSavedInRet)
                                        {
                                            // The incoming note objects themselves are stamped
                                            // with the current time and RegistredInServer. Because
                                            // of this, ApplyAccessAsync lets them through for the
                                            // non-local receivers.
                                            wNote.DeliveryDate = DateTime.Now;
                                            wNote.ServerStatus = ServerStatusForClient.RegistredInServer;
                                        }

                                        foreach (var connection in accountingConnections)
                                        {
                                            if (!(connection?.IsDisposed ?? true))
                                            {
                                                // Each receiver gets its own filtered copy as a read
                                                // response (IsReadRequest false) at high priority.
                                                // The send is fire-and-forget, so one slow receiver
                                                // does not hold up the loop.
                                                var dataForSend = await this.ApplyAccessAsync(truSavedInRet, connection);
                                                if (dataForSend?.Any() ?? false)
                                                    Task.Run(() => connection.SendPacketAsync(
                                                        WebNote.GenerateReadResponse(dataForSend,
                                                        /*IsReadRequest:*/ false,
                                                        e.PartitionId),
                                                        priority: Priority.High)
                                                        );
                                            }
                                        }
                                    }

                                }
                            }
                        }

                        lstSaveResponse = null;
                    }

                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception exc)
                {
                    // Cancellation anywhere in the handler is swallowed silently. Other errors are
                    // logged together with the last step number reached.
                    exc.StartLog($"Line:{line}");
                }
            }
        }

        /// <summary>
        /// Re-sends every note recorded for the connection's DepId as not delivered and collects
        /// one result per note. When no such note exists, only an informational message is
        /// returned.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SendUnSent(ClsConnectionData connection,
                                                                                       short maxParallelTax = 5)
        {
            int timeout;
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            // The monitor is opened with this method's name, its source file path from
            // GetSourceFilePath and the value 300000.
            using (new JaegerMonitor(nameof(SendUnSent), GetSourceFilePath(), 300000))
            {
                try
                {
                    List<Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>> tasks = new List<Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>>();
                    List<Guid> lstGuid = await Server.Core.Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.WEB_HesabNote, connection.cancellationToken);
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    if (lstGuid == null || !lstGuid.Any())
                        return ret.AddInformation("یادداشتی در سرور برای ارسال وجود ندارد.");
                    timeout = 180 * 1000;
                    foreach (var guid in lstGuid)
                    {
                        // The loop stops with a cancelled-token error as soon as the connection is
                        // gone, cancelled or has a DepId of zero or less. Tasks already started
                        // keep running, but they are not awaited.
                        if ((connection?.IsDisposed ?? true) ||
                            connection.cancellationToken.IsCancellationRequested ||
                            connection.DepId <= 0)
                            return ret.AddErrorTokenIsCancelled();

                        var q = await Server.Core.Assistance.Initializer.Dal.Note.GetAsync(connection.DepId, guid);
                        if (q == null)
                        {
                            // A Guid whose note no longer exists has its delivery-status record
                            // deleted, so it is not picked up again on the next run.
                            await Server.Core.Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.DeleteAsync(connection.DepId, EntityPart.WEB_HesabNote, guid);
                            if ((connection?.IsDisposed ?? true) ||
                                connection.cancellationToken.IsCancellationRequested ||
                                connection.DepId <= 0)
                                return ret.AddErrorTokenIsCancelled();
                            continue;
                        }
                        // Each note is sent on its own thread-pool task. All of them are awaited
                        // together and their results merged into ret.
                        tasks.Add(Task.Run(() => this.SendNoteAsync(q, connection, timeout, Priority.Normal)));
                    }
                    var data = await Task.WhenAll(tasks);
                    ret.AddReturnedValue(data);
                }
                catch (OperationCanceledException e)
                {
                    // Cancellation is recorded in ret and then rethrown to the caller. Other
                    // exceptions are recorded and logged, and ret is returned.
                    ret.AddReturnedValue(e);
                    throw;
                }
                catch (Exception exception)
                {
                    ret.AddReturnedValue(exception);
                    exception.StartLog();
                }
                return ret;
            }
        }

        /// <summary>
        /// Sends one note as a single-item save request and waits for the client's delivery
        /// acknowledgement. The result or exception is returned inside a ReturnedSaveFuncInfo
        /// instead of being thrown.
        /// </summary>
        private async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SendNoteAsync(WebNote note, ClsConnectionData connection, int timeOutMiliSecond, Priority priority)
        {

            PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                if (connection?.IsDisposed ?? true)  // client has been disconnected
                    return ret.AddErrorTokenIsCancelled();
                if (ret.HasError || connection == null || connection.IsDisposed ||
                     connection.cancellationToken.IsCancellationRequested)
                    return ret;
                // The waiter is built for this note's Guid and the WEB_HesabNote part before the
                // packet goes out. It is then awaited with a 60000 ms wait.
                PacketParser.TransferLayer.Waiters.Accounting.Hesab.DeliveryWaiter waiter = new PacketParser.TransferLayer.Waiters.Accounting.Hesab.DeliveryWaiter(connection.Context, note.Guid, EntityPart.WEB_HesabNote, connection.cancellationToken, 300000);
                var packet = WebNote.GenerateSaveRequest(new List<WebNote>() { note });

                // The send is started without being awaited. Completion is judged only by the
                // delivery waiter.
                connection.SendPacketAsync(packet, priority, 0, connection.cancellationToken);

                var data = await waiter.WaitForDelivery(60000);
                ret.AddReturnedValue(data);
            }
            catch (Exception exception)
            {
                exception.StartLog();
                ret.AddReturnedValue(exception);
            }
            return ret;
        }

        /// <summary>
        /// CallerFilePath makes the compiler fill in the path of this source file, so calling it
        /// with no argument returns that path.
        /// </summary>
        private static string GetSourceFilePath([CallerFilePath] string sourceFilePath = "") => sourceFilePath;

        /// <summary>
        /// Holds the single ClsNote. The explicit static constructor means the instance is created
        /// when NestedNote is first used, which happens on the first read of ClsNote.Instance.
        /// </summary>
        private class NestedNote
        {
            static NestedNote() { }
            internal static readonly ClsNote Instance = new ClsNote();
        }
    }
}
