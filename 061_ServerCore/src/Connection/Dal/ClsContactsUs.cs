/*
 * Handles contact-us records on the server in three ways: it filters which records a connection
 * may see, processes save requests from clients, and pushes stored records to a client during
 * synchronization. A save request is written through the Dal and answered to the sender. It is
 * then forwarded to the department's accounting connection and broadcast to other connections in
 * the same department, each after its own access filter. Sync2Client loads rows for the
 * connection's last sync point, filters them the same way, sends them, waits for the client's
 * sync-done packet and then records the sync time. The single shared instance is created lazily
 * through a nested class.
 */
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.LogPacket;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.TransferLayer;
using PacketParser.BusinessLayer;

namespace Server.Core.Connection.Dal
{
    public class ClsContactsUs : IEntity<WebContactUs>
    {
        #region Singleton
        /// <summary>
        /// The private constructor means the only instance is the one held by NestedContactsUs.
        /// </summary>
        private ClsContactsUs() { }
        
        public static ClsContactsUs ContactsUsInstance { get { return NestedContactsUs.ContactsUsInstance; } }

        private class NestedContactsUs
        {
            /// <summary>
            /// The empty static constructor keeps the nested field from being initialized before
            /// ContactsUsInstance is first read.
            /// </summary>
            static NestedContactsUs() { }
            internal static readonly ClsContactsUs ContactsUsInstance = new ClsContactsUs();
        }
        #endregion


        #region IEntity Member
        /// <summary>
        /// Returns null for any connection whose IsAccountingFamily is false, so callers treat null
        /// as nothing to send. Admin-website connections get the whole list, and other sources keep
        /// only records in WaitForEdit or WaitForSendSms. For example, three records with statuses
        /// WaitForEdit, another status and WaitForSendSms, filtered for a non-admin accounting
        /// connection, give two. A null list gives null.
        /// </summary>
        public async Task<List<WebContactUs>> ApplyAccessAsync(IEnumerable<WebContactUs> lst, IClsConnectionData connection)
        {
            if (connection.IsAccountingFamily == false)
                return null;

            if (connection.Source != ENSource.AdminWebSite)
            {
                lst?.Count();
                
                lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.WaitForEdit ||
                p.ServerStatus == ServerStatusForClient.WaitForSendSms);
            }

            return lst?.ToList();
        }
        #endregion

        /// <summary>
        /// Runs the save flow for one incoming request. A cancellation ends it silently, and any
        /// other exception is logged with the last step reached.
        /// </summary>
        internal async Task ContactUsInstance_OnSaveRequestAsync(object sender, ConnectionEventArgs<WebContactUs> e)
        {
            using (var monitor = new PacketParser.Entities.JaegerMonitor(60000))
            {
                // CurrentLine is a step marker, not a source line; it is updated before each stage
                // so the error log shows where a failure happened.
                int CurrentLine = 0;
                try
                {
                    List<SaveResponse> lstResult = new List<SaveResponse>();


                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebContactUs, (short)WebContactUs.Command.SaveRequest, true);

                    if (e.ConnectionData != null && e.Connection != null)
                    {
                        // A department id of zero or below aborts the save; the exception is
                        // caught and logged below.
                        if (e.Connection?.DepId <= 0)
                            throw new Exception("DepId is not valid" + e);

                        CurrentLine = 1;
                        // The save uses the cancellation token of the sender's connection, looked
                        // up again by its unique id.
                        var resultDal = await Assistance.Initializer.Dal.ContactUs.SaveAsync(e.Connection.DepId,
                            e.ConnectionData, ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken, e.Connection.Source);

                        CurrentLine = 2;
                        lstResult.AddRange(resultDal);

                        CurrentLine = 3;
                        // send response to each connection client
                        if (lstResult != null && lstResult.Count > 0)
                            ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(
                                WebContactUs.GenerateSaveResponse(lstResult), Priority.Low);

                        CurrentLine = 4;
                        // send records to all admin
                        if (e?.Connection.Source != ENSource.AdminWebSite && e?.ConnectionData?.Count > 0)
                            ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId)?.SendPacketAsync(
                                WebContactUs.GenerateSaveRequest(e.ConnectionData));

                        CurrentLine = 50;
                        #region TransferRead
                        if (e.ConnectionData?.Count > 0)
                        {
                            CurrentLine = 51;
                            // Starts from every connection in the sender's department, then drops
                            // the sender itself by HashId and keeps only the listed app, website
                            // and web-service sources.
                            var lstPrivateConnection = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId);
                            CurrentLine = 52;
                            lstPrivateConnection = lstPrivateConnection?.Where(p =>
                            p?.HashId != e.Connection.HashId && (p?.Source == ENSource.AppAccountingLocal
                            || p?.Source == ENSource.AppLocal || p?.Source == ENSource.ClientWebSite
                            || p?.Source == ENSource.AppLocalUltimateTaxi || p?.Source == ENSource.WebServiceWeb
                            || p?.Source == ENSource.AtlantisApp || p?.Source == ENSource.AppAccounting)).ToList();

                            CurrentLine = 60;
                            if (lstPrivateConnection != null)
                            {
                                foreach (var item in lstPrivateConnection)
                                {
                                    if (item == null || item.IsDisposed)
                                        continue;

                                    // Each recipient receives only what ApplyAccessAsync allows
                                    // for that connection. The disposed check is repeated after
                                    // the await because the connection may close in between.
                                    var resQueryResult = await ApplyAccessAsync(
                                        e.ConnectionData,
                                        item);

                                    if (resQueryResult == null || resQueryResult.Any() == false || item == null || item.IsDisposed)
                                        continue;

                                    // The read response is built with false here, while
                                    // Sync2Client builds it with true.
                                    await item.SendPacketAsync(WebContactUs.GenerateReadResponse(resQueryResult, false),
                                        Priority.Normal);
                                }
                            }

                            CurrentLine = 6;
                        }
                        #endregion
                    }
                }
                catch (OperationCanceledException) { }
                catch (Exception exc)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(exc, "Line:" + CurrentLine, "ContactUsInstance_OnSaveRequestAsync");
                }
            }
        }

        /// <summary>
        /// Returns a ReturnedSaveFuncInfo describing the outcome. Whatever happens, a sync-done
        /// response is sent in the finally block.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId)
        {
            using (var monitor = new PacketParser.Entities.JaegerMonitor(60000))
            {
                var sfi = new ReturnedSaveFuncInfo();

                try
                {
                    #region CheckValidation
                    // A missing, disposed or cancelled connection ends the sync before any
                    // database work.
                    if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested == true)
                        return sfi.AddErrorTokenIsCancelled();
                    #endregion

                    PacketParser.Entities.SyncInformation syncInfo = await
                           connection.GetSyncInfoAsync(); 


                    // Missing sync information is treated as a cancellation and caught below.
                    if (syncInfo == null)
                       throw new OperationCanceledException();

                    // The timestamp is taken before the rows are read. It is saved as the sync
                    // point only after the client confirms receipt.
                    var syncDate = System.DateTime.Now;

                    #region GetAllFromDataBase

                    // syncInfo.ContactUs is the stored sync point for this entity, passed to the
                    // Dal with the department id.
                    var allOfTheRows = await Assistance.Initializer.Dal.ContactUs.GetAllAsync(connection.DepId,
                        syncInfo.ContactUs, connection.cancellationToken);

                    if (connection.cancellationToken.IsCancellationRequested == true)
                        return sfi.AddErrorTokenIsCancelled();
                    #endregion


                    // A null result from the access filter means nothing is sent, but the finally
                    // block still sends sync-done.
                    allOfTheRows = await ApplyAccessAsync(allOfTheRows, connection);

                    if (connection.cancellationToken.IsCancellationRequested == true)
                        return sfi.AddErrorTokenIsCancelled();

                    #region send to client
                    if (connection == null || connection.IsDisposed)
                        return sfi.AddReturnedValue(ReturnedState.Error, "connection == null || connection.IsDisposed");

                    if (connection.cancellationToken.IsCancellationRequested == true)
                        return sfi.AddErrorTokenIsCancelled();


                    if (allOfTheRows != null && allOfTheRows.Any() == true)
                    {

                        // The waiter is set up before the packet goes out. The sync point is saved
                        // only when WaitForSyncDonePacket returns true; otherwise an error is
                        // returned and no time is stored.
                        using (var waiter = new SyncDoneWaiter(connection.ContextGuid,
                            connection.HashId, 0, PacketParser.Entities.EntityPart.ContactUs, 300000,
                            connection.cancellationToken))
                        {

                            connection.SendPacketAsync(PacketParser.Entities.WebContactUs.GenerateReadResponse(allOfTheRows, true),
                                PacketParser.Entities.Priority.High,
                                0, default(CancellationToken));

                            //wait to client respone
                            if (await waiter.WaitForSyncDonePacket() == false)
                                return sfi.AddReturnedValue(ReturnedState.Error, "!await waiter.WaitForSyncDonePacket()//ClsContacUs.Sync2Client");


                            // Records syncDate as the new ContactUs sync point for this
                            // connection.
                            sfi.AddReturnedValue(await Assistance.Initializer.Dal.Sync.SaveSyncedAsync(0, PacketParser.Entities.EntityPart.ContactUs,
                                syncDate, connection), ReturnedState.Success);

                        }
                    }
                    #endregion
                }
                catch (OperationCanceledException)
                {
                    sfi.AddErrorTokenIsCancelled();
                }
                catch (System.Exception exc)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(exc);
                    sfi.AddReturnedValue(exc);
                }
                finally
                {
                    // This runs on every path, including the early returns. When the connection is
                    // null, a default token is passed.
                    ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default(CancellationToken), connection);
                }

                return sfi;
            }
        }
    }
}
