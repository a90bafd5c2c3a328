/*
 * Handles tafsil-group records passing between clients and the server, for one department at a
 * time. A save packet from an accounting client is stored, answered, and then pushed to that
 * department's other up-to-date, non-accounting clients. Sync2Client sends a client every record
 * changed since its last sync and waits for the client to confirm before the sync time is stored.
 * SendNotDeliveredAsync sends an accounting client, one at a time, the records still marked as not
 * delivered. The single shared instance is reached through TafsilGroupInstance.
 */
using Initializer.Connection;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Logging;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using Server.Core;
using ServerHub.Connection;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ServerHub.Dal
{
    public class ClsTafsilGroup : IEntity< WebTafsilGroup>
    {
        /// <summary>
        /// The constructor is private, so the only instance is the one the nested holder class
        /// builds.
        /// </summary>
        ClsTafsilGroup() { }
        /// <summary>
        /// Holds, for each department id, the time UpdateDictionary was last called for it.
        /// </summary>
        static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();

        /// <summary>
        /// The explicit static constructor stops the field from being set up early, so the instance
        /// is built on the first read of TafsilGroupInstance.
        /// </summary>
        private class NestedTafsilLevel
        {
            static NestedTafsilLevel() { }
            internal static readonly ClsTafsilGroup TafsilGroupInstance = new ClsTafsilGroup();
        }
        public static void UpdateDictionary(short DepId)
        {
            // Removing before adding makes the stored time the newest call's time, since TryAdd
            // alone leaves an existing key unchanged.
            dic_isModifiedDepartmentData.TryRemove(DepId, out DateTime dt);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);

        }
        /// <summary>
        /// Returns null for a connection outside the accounting family, and the list unchanged
        /// otherwise; callers treat null as "nothing to send".
        /// </summary>
        public async Task<IEnumerable<WebTafsilGroup>> ApplyAccessAsync(IEnumerable<WebTafsilGroup> lst, Server.Core.Connection.IClsConnectionData connection)
        {
            if (connection.IsAccountingFamily == false)
                return null;
            return lst;
        }
        public static ClsTafsilGroup TafsilGroupInstance { get => NestedTafsilLevel.TafsilGroupInstance; }


        internal async Task TafsilLevelInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebTafsilGroup> e)
        {
            using JaegerMonitor monitor = new JaegerMonitor("TafsilLevelInstance_OnSaveRequest");
            try
            {
                // The packet is marked as processed before any work, so this happens even if the
                // save later fails.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.SaveTafsilGroupReq, 1, true);


                IEnumerable<SaveResponse> lst;
                bool mySaveResult = true;
                if (e == null || e.ConnectionData.Count > 0)
                {
                    lst = new List<SaveResponse>();
                    try
                    {
                        // Only accounting clients may save here. Department 3 is dropped silently.
                        // Any other source throws an exception naming the user, and the catch
                        // below turns it into a failed response.
                        if (e.Connection.Source != ENSource.Accounting)
                        { 
                            if (e.Connection.DepId == 3)
                                return;
                            var user = await Initializer.Dal.User.LoadDataAsync(e.Connection.UserId);
                            throw new Exception(string.Format("این بابا({0})/({1}) داره میاد و گروه تفصیلی میفرسته به هاست."
                                , e.Connection.UserId, (user?.Name)?.FixForTelegram() ?? "user is null!!"));
                        }
                        // Saves under the connection's department and hash, with the sender's
                        // cancellation token, so a dropped connection can cancel the save.
                        lst = await Initializer.Dal.DalTafsilGroup.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.Connection.Source,
                                                          e.ConnectionData, ConnectionManager.GetConnection(e.ConnectionUniqueId).cancellationToken);
                        foreach (var item in lst)
                        {
                            // Each response carries the incoming packet's partition id, so the
                            // client can match replies to its partitions.
                            item.PartitionId = e.PartitionId;
                        }
                    }
                    catch(OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        // One failure entry is added to whatever responses already exist, so the
                        // client sees the batch did not fully succeed.
                        lst = lst.Append(new SaveResponse() { SaveResultStatus=false});
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        mySaveResult = false;
                    }

                    // The response is sent only when PacketManager returns true for this part,
                    // reference id and result; for split packets this depends on the other parts.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, mySaveResult))
                        ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebTafsilGroup.GenerateSaveResponse(lst), Priority.Low);

                    // Collects the Guids that saved successfully. If none did, nothing is passed
                    // on to other clients.
                    HashSet<Guid> trueSaved = new HashSet<Guid>(lst?.Where(p => p.SaveResultStatus).Select(p => p.Guid));
                    if (trueSaved == null || trueSaved.Count()<=0)
                        return;

                    // Keeps the original records, not the responses, for those Guids, because the
                    // full data has to go out to other clients.
                    List<WebTafsilGroup> truSavedInRet = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid))?.ToList();

                    if (truSavedInRet != null && truSavedInRet.Count() > 0)
                    {
                        if (e?.Connection.Source != ENSource.Accounting)
                            if (truSavedInRet.Count() > 0)
                            {
                                var accconnection = ConnectionManager.GetAccountingConnection(e.Connection.DepId);
                                // Forwarding to the accounting client needs a client version above
                                // 8. It runs in the background and is not awaited.
                                if (accconnection?.ClientVersion > 8)
                                {
                                    _ = Task.Run(() => accconnection?.SendPacketAsync(WebTafsilGroup.GenerateSaveRequest(truSavedInRet)));
                                }
                            }
                        if (truSavedInRet.Count() > 0)
                        {
                            // The recipients are the department's other connections: a different
                            // hash, not accounting, and a version above 8.
                            var lstConnections = ConnectionManager.GetConnectionsData(e.Connection.DepId)?.Where(p => p?.HashId != e.Connection.HashId && p?.Source != ENSource.Accounting && p?.ClientVersion > 8)?.ToList();
                            if (lstConnections != null)
                                foreach (var connection in lstConnections)
                                {
                                    if (connection == null)
                                        continue;
                                    // The sending connection and any disposed connection are
                                    // skipped.
                                    if (connection.IsDisposed || e.ConnectionUniqueId == connection.Guid)
                                        continue;
                                    // ApplyAccessAsync returns null for clients outside the
                                    // accounting family, so such a client is skipped.
                                    var onlyValid = await ApplyAccessAsync(truSavedInRet, connection);
                                    if (onlyValid == null)
                                        continue;
                                    // The false flag marks an incremental push, unlike the full
                                    // sync in Sync2Client, which passes true. The send is not
                                    // awaited.
                                    connection.SendPacketAsync(WebTafsilGroup.GenerateReadResponse(onlyValid, false));
                                }
                        }
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, StringBuilder sb)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // API connections return an empty result before any sync work, and no sync-done
            // response is sent to them.
            if (connection.Source == ENSource.API)
                return ret;
            using JaegerMonitor monitor = new JaegerMonitor("Sync2Client", 5 * 60 * 1000);
            // line records the last step reached, so a logged exception shows where the sync
            // stopped.
            int line = 0;
            try
            {
                line = 1;
                if (connection?.IsDisposed ?? true)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "connection is disposed");
                    return ret;
                }

                var infSync = await connection.GetSyncInfoAsync();

                line = 2;
                if (connection.cancellationToken == null)
                    throw new NullReferenceException("connection.cancellationToken is null!");

                line = 3;
                // The sync time is taken before the query. A record changed while this sync runs
                // will then be picked up again next time instead of being missed.
                var LastSync4Client = DateTime.Now;
                line = 40;
                if (connection?.IsDisposed ?? true)
                    return ret.AddError("Connection Is Disposed!");


                line = 41;
                // With no earlier sync time, the cutoff falls back to ten years ago, which in
                // practice fetches every record.
                var lst = Initializer.Dal.DalTafsilGroup.GetAll(connection.DepId, infSync?.TafsilLevel ?? DateTime.Now.AddYears(-10), connection.cancellationToken);

                line = 5;
                connection.cancellationToken.ThrowIfCancellationRequested();

                line = 6;
                // An empty result still stores the new sync time, with a count of 0.
                if ((lst?.Count() ?? 0) <= 0)
                    return ret = await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.TafsilLevel, LastSync4Client, connection);

                line = 8;
                lst = await ApplyAccessAsync(lst, connection);

                line = 9;
                // The access filter can also empty the list: a client outside the accounting
                // family gets null, which counts as 0.
                if ((lst?.Count() ?? 0) <= 0)
                    return ret = await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.TafsilLevel, LastSync4Client, connection);

                line = 11;
                // The waiter is made before the packet is sent, and it times out after five
                // minutes, the same limit the monitor uses.
                var waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.TafsilLevel, 5 * 60 * 1000, connection.cancellationToken);

                line = 12;
                // The send is not awaited here. Completion is judged by the sync-done packet the
                // waiter receives.
                Task.Run(() => connection.SendPacketAsync(WebTafsilGroup.GenerateReadResponse(lst, true), Priority.High));
                line = 13;
                if (await waiter.WaitForSyncDonePacket() == false)
                {
                    ret.AddReturnedValue(ReturnedState.Error, nameof(waiter.WaitForSyncDonePacket));
                    return ret;
                }
                line = 14;
                // The sync time is saved only after the client has confirmed it received the data.
                ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.TafsilLevel, LastSync4Client, connection));
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("Line:{0}", line));
                ret.AddReturnedValue(ex);
            }
            finally
            {
                try
                {
                    // The sync-done response is started in every case once the try block is
                    // entered, including errors. An exception thrown while starting it is ignored.
                    _ = ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }
                catch { }
                // The summary line logs true when no error was recorded.
                sb.AppendLine($@"TafsilGroupSyncResult:{ !ret.HasError}");
            }
            return ret;
        }
        
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection,string connectionUniqueId)
        {
            using var monitor=new JaegerMonitor("SendNotDeliveredAsync");
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            int line = 0;
            try
            {
                line = 1;
                // Only accounting clients are sent undelivered records; any other source gets an
                // information note instead.
                if (connection.Source != ENSource.Accounting)
                    return ret.AddInformation(string.Format("Source({0}) is != accouting", connection.Source));

                line = 2;
                List<Guid> lst = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.TafsilLevel, connection.cancellationToken);


                line = 3;
                connection.cancellationToken.ThrowIfCancellationRequested();

                line = 40;
                if (lst?.Any() == true)
                {
                    line = 41;
                    foreach (var guid in lst)
                    {
                        line = 5;
                        ret.AddInformation(string.Format("sending tafsilGroup({0}) to accounting", guid));
                        line = 6;
                        connection.cancellationToken.ThrowIfCancellationRequested();

                        line = 7;
                        // A Guid whose record can no longer be loaded is skipped.
                        var webtafsilLevel =  Initializer.Dal.DalTafsilGroup.Get(connection.DepId, guid);
                        line = 8;
                        if (webtafsilLevel == null)
                            continue;

                        line = 9;
                        // Each record goes in its own save request, and each send is awaited
                        // before the next one, so the sends happen in order.
                        await connection.SendPacketAsync(WebTafsilGroup.GenerateSaveRequest(new List<WebTafsilGroup>() { webtafsilLevel }));
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                // A cancellation is noted in the result and then rethrown, so the caller still
                // sees it.
                ret.AddReturnedValue(ex);
                throw;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("Line:{0}", line));
            }
            return ret;
        }
    }
}
