/*
 * Holds one shared instance that saves incoming contact-us packets and sends contact-us records
 * out to client connections. On a save, the records are stored for the sender's department, and
 * the result goes back to the sender. Records that did not come from accounting are forwarded to
 * the department's accounting connection. Every other live connection in the department then gets
 * only the records its access filter lets through. Sync2Client reads the department's records,
 * filters them the same way, sends them and waits for a sync-done acknowledgement before recording
 * the sync.
 */
using PacketParser.EventArgs;
using Prometheus;
using ServerHub.Connection;
using Initializer.Dal;
using Server.Core;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Printer;
using PacketParser.Entities;
using System.Runtime.Serialization.Formatters;
using System.Linq;
using PacketParser.TransferLayer;
using PacketParser.BusinessLayer;

namespace ServerHub.Dal
{
    /// <summary>
    /// The private constructor means callers reach the object only through ContactsUsInstance.
    /// </summary>
    public class ClsContactsUs : IEntity<WebContactUs>
    {
        private ClsContactsUs()
        {

        }//ClsContactsUs

        public static void UpdateDictionary(short DepId)
        {
         
        }//UpdateDictionary
        
        /// <summary>
        /// Non-accounting connections get null, and a null list also gives null. Accounting
        /// connections keep only items whose ServerStatus is one of the two accounting-request
        /// statuses. For example, items with ChangeStatusByAccountingRequest, another status and
        /// SaveByAccountingRequest leave two. The Where is deferred, so the filter runs each time
        /// the result is enumerated.
        /// </summary>
        public async Task<IEnumerable<WebContactUs>> ApplyAccessAsync(IEnumerable<WebContactUs> lst, Server.Core.Connection.IClsConnectionData connection)
        {
            if(!connection.IsAccountingFamily)
                return null;

            return lst?.Where(p => p.ServerStatus == ServerStatusForClient.ChangeStatusByAccountingRequest
                || p.ServerStatus == ServerStatusForClient.SaveByAccountingRequest);
        }//ApplyAccessAsync
        
        /// <summary>
        /// Returns the single object created by NestedContactsUs.
        /// </summary>
        public static ClsContactsUs ContactsUsInstance =>
             NestedContactsUs.ContactsUsInstance;

        class NestedContactsUs
        {
            /// <summary>
            /// An empty static constructor stops the nested type from being marked beforefieldinit,
            /// so the instance is created on the first read of ContactsUsInstance.
            /// </summary>
            static NestedContactsUs()
            {
            }

            internal static readonly ClsContactsUs ContactsUsInstance = new ClsContactsUs();
        }

        internal async Task ContactUsInstance_OnSaveRequestAsync(object sender, ConnectionEventArgs<WebContactUs> e)
        {
            // Written into the error log as "Line:{n}", so a logged exception shows the stage
            // reached. An exception inside the broadcast loop logs Line:60.
            int internalStep = 0;
            using (PacketParser.Entities.JaegerMonitor jaegerMonitor = new PacketParser.Entities.JaegerMonitor())
            {
                List<SaveResponse> lstSaveResponses = new List<SaveResponse>();
                try
                {
                    // Runs before any validation, so the packet counts as processed even when the
                    // handler returns early or throws.
                    PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.ContactUs, 1, true);

                    if (e.ConnectionData == null || e.Connection == null)
                        return;

                    // A DepId of zero or less throws here, and the catch below logs it with step
                    // 0.
                    if (e.Connection?.DepId <= 0)
                        throw new Exception("DepId is not valid" + e.ToString());

                    internalStep = 1;
                    // Uses the sender's cancellation token, so a cancelled connection ends in the
                    // OperationCanceledException catch, which discards it silently.
                    var saveResponses = await Initializer.Dal.ContactUs.SaveAsync(e.Connection.DepId, e.ConnectionData, ConnectionManager.GetConnection(e.ConnectionUniqueId).cancellationToken, e.Connection.Source);//Save Or Update 

                    internalStep = 2;
                    lstSaveResponses.AddRange(saveResponses);

                    internalStep = 3;
                    // Only the sending connection gets the save response, at low priority.
                    if (lstSaveResponses != null && lstSaveResponses.Count > 0)
                        ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync
                            (WebContactUs.GenerateSaveResponse(lstSaveResponses), Priority.Low);

                    internalStep = 4;
                    // Records that came from accounting are not sent back to it. Records from any
                    // other source go to the department's accounting connection as a save request.
                    if (e == null || e.Connection.Source != ENSource.Accounting)
                    {
                        if (e?.ConnectionData?.Count > 0)
                            ConnectionManager.GetAccountingConnection(e.Connection.DepId)?.SendPacketAsync(WebContactUs.GenerateSaveRequest(e.ConnectionData), Priority.Normal);
                    }

                    internalStep = 50;
                    if(e.ConnectionData?.Count > 0)
                    {
                        internalStep = 51;
                        List<ClsConnectionData> conns = ConnectionManager.GetConnectionsData(e.Connection.DepId);
                        internalStep = 52;
                        // Drops the sender, null entries and disposed connections before the loop.
                        conns = conns?.Where(p => p != null && !p.IsDisposed && e.ConnectionUniqueId != p.Guid).ToList();
                        internalStep = 60;
                        if (conns != null)
                        {
                            foreach (var itm in conns)
                            {
                                // Checked again because a connection can be disposed while earlier
                                // sends in this loop are awaited.
                                if (itm == null || itm.IsDisposed || e.ConnectionUniqueId == itm.Guid)
                                    continue;

                                // Non-accounting connections get null here and are skipped, so
                                // only accounting connections receive the matching records.
                                IEnumerable<WebContactUs> newLst = await ApplyAccessAsync(e.ConnectionData, itm);//apply status
                                if (newLst != null && newLst.Any() && itm != null && !itm.IsDisposed)
                                    await itm.SendPacketAsync(WebContactUs.GenerateReadResponse(newLst, false), Priority.Normal);
                            }
                        }
                        
                        internalStep = 6;
                        conns = null;
                    }

                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    // Exceptions are logged and not rethrown, so whoever raised the event sees
                    // normal completion.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("Line:{0}", internalStep));
                }
            }
        }//ContactUsInstance_OnSaveRequestAsync

        /// <summary>
        /// Returns an error result for a missing, disposed or cancelled connection. Cancellation is
        /// rethrown, and other exceptions are logged and added to the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ServerHub.Connection.ClsConnectionData connection, string ConnectionUniqueId)
        {
            using (PacketParser.Entities.JaegerMonitor jaegerMonitor = new PacketParser.Entities.JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (connection == null || connection.IsDisposed
                        || connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // A null sync info is treated as cancellation and reaches the caller through
                    // the rethrow below.
                    SyncInformation syncInfo = await connection.GetSyncInfoAsync();
                    if (syncInfo == null)
                        throw new OperationCanceledException();

                    // Taken before reading the records and passed to every SaveSyncedAsync call in
                    // this method.
                    DateTime syncing = DateTime.Now;

                    IEnumerable<WebContactUs> lst = await ContactUs.GetAllAsync(connection.DepId, syncInfo.ContactUs, connection.cancellationToken);
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    // With nothing to send, the sync is recorded with a count of 0 and no packet
                    // is sent.
                    if (lst == null || lst.Count() <= 0)
                        return await Sync.SaveSyncedAsync(0, EntityPart.ContactUs, syncing, connection);

                    connection.cancellationToken.ThrowIfCancellationRequested();
                    lst = await ApplyAccessAsync(lst, connection);

                    if (lst == null || lst.Count() <= 0)
                    {
                        if (connection == null || connection.IsDisposed)
                        {
                            ret.AddReturnedValue(ReturnedState.Error
                                 , "connection == null || connection.IsDisposed");
                            return ret;
                        }
                        connection.cancellationToken.ThrowIfCancellationRequested();
                        return await Sync.SaveSyncedAsync(0, EntityPart.ContactUs, syncing, connection);
                    }
                    connection.cancellationToken.ThrowIfCancellationRequested();

                    // Built before the read response goes out, using the connection's HashId, the
                    // ContactUs part, 300000 and the connection's token.
                    SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.ContactUs,
                        300000, connection.cancellationToken);

                    // The read response is sent with its flag set to true and urgent priority. It
                    // is not awaited, so the wait below starts at once.
                    connection.SendPacketAsync(WebContactUs.GenerateReadResponse(lst, true), Priority.Urgent);

                    // A false result returns an error without recording the sync.
                    if (!await waiter.WaitForSyncDonePacket())
                    {
                        ret.AddReturnedValue(ReturnedState.Error,
                             "!await waiter.WaitForSyncDonePacket()//ClsContacUs.Sync2Client");
                        return ret;
                    }

                    if (connection == null || connection.IsDisposed)
                    {
                        ret.AddReturnedValue(ReturnedState.Error
                             , "connection == null || connection.IsDisposed");
                        return ret;
                    }

                    connection.cancellationToken.ThrowIfCancellationRequested();
                    ret.AddReturnedValue(await Sync.SaveSyncedAsync(0, EntityPart.ContactUs, syncing, connection));
                }
                catch (OperationCanceledException)
                {
                    // Cancellation goes to the caller instead of being stored in ret.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                finally
                {//need this to clear Variable so after sevral sync this department not stay in frrze mode
                    // Runs on every exit, including cancellation and errors. The done response is
                    // started without being awaited.
                    if (connection != null)
                        _ = ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }
                return ret;
            }
        }//Sync2Client

    }//end of class ClsContactUs

}//end of namespace
