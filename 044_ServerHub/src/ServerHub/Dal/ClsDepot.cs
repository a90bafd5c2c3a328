/*
 * Keeps depot records consistent between a department's clients: it saves depot changes sent by a
 * client, acknowledges them, forwards them to the department's other accounting clients, and
 * pushes new or reset depot data to a client during sync. ClsDepot is one shared instance. Both
 * the save handler and Sync2Client filter data through ApplyAccessAsync, which decides which
 * depots a connection may see. Sync2Client may first send a full reset list. It then sends records
 * changed since the client's last depot sync time, waits for the client's sync-done packet, and
 * only then stores the new sync time.
 */
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using Server.Core.Connection;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// clsDepot Is Used To Save Depot Data And Sync It Between Clients ...
    /// </summary>
    public class ClsDepot : Server.Core.IEntity<WebDepot>
    {

        #region Definition

        /// <summary>
        /// Maps a department id to the time UpdateDictionary last marked it; a concurrent
        /// dictionary so calls from several threads do not corrupt it.
        /// </summary>
        static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();

        public static void UpdateDictionary(short DepId)
        {
            // TryAdd does not overwrite an existing key, so the old entry is removed first;
            // afterwards the value is the current local time whether or not the id was present.
            dic_isModifiedDepartmentData.TryRemove(DepId, out DateTime _);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

        #endregion

        #region Class Multitone

        /// <summary>
        /// Implement Class As Multitone.
        /// </summary>
        class NestedDepot
        {
            /// <summary>
            /// The explicit static constructor makes the single instance get created when
            /// DepotInstance is first read, not when ClsDepot itself is first touched.
            /// </summary>
            static NestedDepot() { }
            internal static readonly ClsDepot DepotInstance = new ClsDepot();
        }
        /// <summary>
        /// Private, so DepotInstance is the only way to obtain an instance.
        /// </summary>
        private ClsDepot() { }
        public static ClsDepot DepotInstance => NestedDepot.DepotInstance;

        #endregion

        #region Sync Depot

        /// <summary>
        /// Handles a depot save request. It stores the received depots for the sender's department
        /// and answers the sender with one success entry per item. When the sender is a department
        /// program, it forwards the items to the department's other clients. The line variable
        /// records the last step reached and goes into the error log. Cancellation is rethrown,
        /// while every other exception is only logged.
        /// </summary>
        internal async Task DepotInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebDepot> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(DepotInstance_OnSaveRequest), "", 60000))
            {
                int line = 0;
                try
                {
                    PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Depot, (short)DepotActions.SaveRequest);
                    line = 1;
                    // An empty request saves nothing and sends no response.
                    if (e.ConnectionData.Count > 0)
                    {
                        line = 2;
                        List<SaveResponse> saveResponse = new List<SaveResponse>();

                        #region Save Depot Information And Response To Sender
                        line = 3;
                        bool syncManagerIsGenerated = true;
                        line = 4;
                        ClsConnectionData tempConnectionData = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                        await Initializer.Dal.Depot.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.ConnectionData, tempConnectionData.Source, tempConnectionData.cancellationToken);

                        line = 5;
                        // Every item is reported as saved under the Guid it came with, stamped
                        // with the current time; a failing save throws before this point, so no
                        // response is built for it.
                        saveResponse.AddRange(e.ConnectionData.Select(p => new SaveResponse() { SaveResultStatus = true, Guid = p.Guid, Date = DateTime.Now }));

                        line = 6;
                        // The response is sent only when PacketManager returns true for this part
                        // number, total part count and packet reference id.
                        if ((InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, syncManagerIsGenerated)))
                            tempConnectionData?.SendPacketAsync(WebDepot.GenerateSaveResponse(saveResponse), Priority.High);
                        #endregion

                        #region Send To Another Client With In Same DepId
                        line = 10;
                        if (e.Connection?.Source == ENSource.DepartmentProgram && e.ConnectionData?.Count > 0)
                        {
                            #region Send Depot Store
                            line = 15;
                            // Other connections of the same department; a different HashId
                            // excludes the sender itself.
                            IEnumerable<ClsConnectionData> anotherConnections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?.Where(p => p?.HashId != e.Connection.HashId);
                            if (anotherConnections != null)
                            {
                                // Department programs and WordPress sites are never sent forwarded
                                // data.
                                foreach (var con in anotherConnections?.Where(p => p != null && p.Source != ENSource.DepartmentProgram && p.Source != ENSource.WebsiteWordPress))
                                {
                                    // Each receiver gets only the depots it may see;
                                    // ApplyAccessAsync returns null for non-accounting
                                    // connections, which the count check below treats as nothing
                                    // to send.
                                    IEnumerable<WebDepot> data = await ApplyAccessAsync(e?.ConnectionData, con);
                                    if (data?.Count() > 0)
                                    {
                                        con.SendPacketAsync(WebDepot.GenerateReadResponse(data, false), Priority.Normal);
                                    }
                                }
                            }
                            #endregion
                        }
                        #endregion
                    }
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}"); }
            }
        }

        /// <summary>
        /// Returns the subset of depots a connection may see. Non-accounting connections get null,
        /// and a null or empty input comes back as null or an empty list. Accounting desktop or
        /// Android clients at version 10 or later get everything. Other clients are limited to the
        /// depot matching their DepotGuid when AllDepotsAccess is false. If the account info is
        /// null, AllDepotsAccess compares as null rather than false, so the whole list is returned.
        /// Any exception is logged and yields null.
        /// </summary>
        public async Task<List<WebDepot>> ApplyAccessAsync(IEnumerable<WebDepot> lst, Server.Core.Connection.IClsConnectionData connection)
        {
            try
            {
                if (!connection.IsAccountingFamily) return null;
                if (lst == null || lst?.Count() <= 0) return lst?.ToList();
                if ((connection.Source == ENSource.AccountingProgram || connection.Source == ENSource.AccountingProgramAndroid) && connection.ClientVersion >= 10)
                    return lst.ToList();

                var userAccInfo = await connection.GetUserAccInfoAsync();
                if (userAccInfo?.AllDepotsAccess == false) lst = lst?.Where(e => e.Guid == userAccInfo?.DepotGuid)?.ToList();
                return lst?.ToList();
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return null; }
        }

        /// <summary>
        /// Send Depot Information To Client.
        /// </summary>
        /// <param name="connection">Client Connection.</param>
        /// <param name="ConnectionUniqueId">Client Unique Id.</param>
        /// <returns>Sync Result.</returns>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId)
        {
            // Returned with no entries for WordPress sites and on cancellation.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            if (connection.Source == ENSource.WebsiteWordPress) return ret;

            using (JaegerMonitor monitor = new JaegerMonitor(nameof(Sync2Client), "", 300000))
            {
                int line = 0;
                try
                {
                    line = 1;
                    if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    #region Sync Information

                    //Check Sync Info If Exist Or No ...
                    SyncInformation syncInfo = await connection.GetSyncInfoAsync();
                    // A missing sync record is treated as cancellation; the empty catch below
                    // swallows it, so the method returns without an error entry.
                    if (syncInfo == null) throw new OperationCanceledException();
                    #endregion

                    #region Generate Reset ...                    
                    line = 5;
                    if (syncInfo.DepotReset)
                    {
                        line = 6;
                        // The 1900-01-01 lower bound fetches every depot of the department, so the
                        // reset list holds all depots this client may see after access filtering.
                        IEnumerable<WebDepot> Depots = await Initializer.Dal.Depot.GetAllAsync(connection.DepId, new DateTime(1900, 1, 1), connection.cancellationToken);
                        Depots = await ApplyAccessAsync(Depots, connection);
                        List<SyncResetItem> ResetItems = new List<SyncResetItem>();
                        line = 10;
                        if (Depots?.Count() > 0)
                        {
                            foreach (var depot in Depots) ResetItems.Add(new SyncResetItem { Guid = depot.Guid, Id = (int)depot.Id });
                        }

                        line = 20;
                        SyncDoneWaiter resetWaiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.Depot, 300000, connection.cancellationToken);
                        connection.SendPacketAsync(PacketParser.Entities.Sync.GenerateSyncReset(EntityPart.Depot, ResetItems), Priority.High);
                        // Reset completion is stored only if the client replies with sync-done in
                        // time; either way the incremental sync below still runs.
                        if (await resetWaiter.WaitForSyncDonePacket())
                            await Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.Depot, connection.cancellationToken);
                    }
                    #endregion

                    #region Get New Depot Informaion ...
                    line = 30;
                    // Fetches depots changed since the client's stored depot sync time.
                    IEnumerable<WebDepot> lst = await Initializer.Dal.Depot.GetAllAsync(connection.DepId, syncInfo.Depot, connection.cancellationToken);
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    // Taken after the query; this is the time saved by SaveSyncedAsync on each
                    // successful path below.
                    DateTime syncing = DateTime.Now;
                    line = 40;
                    // With nothing new, the sync time is still saved, with a count of 0.
                    if (lst == null || lst?.Count() <= 0)
                        return await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.Depot, syncing, connection);

                    #region Depot Access
                    lst = await ApplyAccessAsync(lst, connection);
                    if (lst == null || lst?.Count() <= 0)
                        return await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.Depot, syncing, connection);
                    #endregion

                    #region Send Packets ...
                    line = 50;
                    connection.SendPacketAsync(WebDepot.GenerateReadResponse(lst, true), Priority.Low);

                    #region Wait ACK If Web Service ...
                    SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.Depot, 300000, connection.cancellationToken);
                    line = 55;
                    // Without the client's confirmation the sync time is not saved and an
                    // Exception state is returned, leaving the stored time at its old value.
                    if (connection.Source != ENSource.WebsiteWordPress && !await waiter.WaitForSyncDonePacket())
                    {
                        line = 56;
                        ret.AddReturnedValue(ReturnedState.Exception, "no sync-done response");
                        return ret;
                    }
                    #endregion

                    line = 60;
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.Depot, syncing, connection));
                    #endregion
                    #endregion
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // Runs on every exit from the try, including cancellation and errors, so the
                    // client receives a sync-done response; only the earlier WordPress return
                    // skips it.
                    ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }
                return ret;
            }
        }
        #endregion

    }
}
