/*
 * Handles WebTafsilGroup entities passing between the server and its client connections, through
 * one shared instance reached by TafsilGroupInstance. The save handler stores groups a client
 * sends, answers that client, and pushes the groups that saved successfully to the department's
 * other connections. Sync2Client sends groups from GetAllAsync for the connection's last sync time
 * and stores a new sync point once the client reports it is done. SendNotDeliveredAsync resends
 * groups recorded as not sent, but only to an accounting connection. ApplyAccessAsync is the
 * shared filter that decides which groups a given connection may receive.
 */
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    public class ClsTafsilGroup : IEntity<WebTafsilGroup>
    {
        /// <summary>
        /// Returns the list a connection may see. Accounting connections get every group, and other
        /// accounting-family connections get only Approved or Confirmed ones. Example: with three
        /// groups, one Approved, one Confirmed and one in any other status, an accounting client
        /// gets three and any other family member gets two. A null list yields null.
        /// </summary>
        public async Task<List<WebTafsilGroup>> ApplyAccessAsync(IEnumerable<WebTafsilGroup> lst,
            IClsConnectionData connection)
        {
            // Connections outside the accounting family get null rather than an empty list.
            // Callers send them nothing.
            if (!connection.IsAccountingFamily)
                return null;

            if (connection.Source != ENSource.Accounting)
                lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.Approved || p.ServerStatus == ServerStatusForClient.Confirmed);

            return lst?.ToList();
        }

        #region Singleton

        /// <summary>
        /// The private constructor means only the nested holder below creates the instance.
        /// </summary>
        private ClsTafsilGroup() { }

        private class NestedTafsilLevel
        {
            /// <summary>
            /// The explicit static constructor keeps the holder's initialization from running
            /// early, so the instance is built on first access to TafsilGroupInstance.
            /// </summary>
            static NestedTafsilLevel() { }
            internal static readonly ClsTafsilGroup TafsilGroupInstance = new ClsTafsilGroup();
        }

        public static ClsTafsilGroup TafsilGroupInstance => NestedTafsilLevel.TafsilGroupInstance;


        #endregion


        /// <summary>
        /// Handles a save packet from a client. Every failure is logged here and none reaches the
        /// event raiser.
        /// </summary>
        internal async Task TafsilLevelInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebTafsilGroup> e)
        {
            try
            {
                using var monitor = new JaegerMonitor();

                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Save, 1, true);


                IEnumerable<SaveResponse> respondStack;


                // A null event or an empty batch does nothing at all, and no response is sent.
                if (e?.ConnectionData.Count > 0)
                {
                    respondStack = new List<SaveResponse>();
                    var resultIsSuccessful = true;

                    try
                    {
                        // A non-accounting sender is never saved. Department 3 is dropped silently
                        // with no reply. Any other department throws here with the user id and
                        // name, so the catch below logs it and records a failed response.
                        if (e.Connection.Source != ENSource.Accounting)
                        {
                            if (e.Connection.DepId == 3)
                                return;

                            throw new Exception($"این بابا({e.Connection.UserId})/({(await Initializer.Dal.User.LoadDataAsync(e.Connection.UserId))?.Name?.FixForTelegram("_") ?? "user is null!!"}) داره میاد و گروه تفصیلی میفرسته به هاست.");
                        }

                        // The save uses the cancellation token of the live connection found by
                        // ConnectionUniqueId. Each response is then stamped with this packet's
                        // PartitionId.
                        respondStack = await Initializer.Dal.DalTafsilGroup.SaveAsync(e.Connection.DepId, e.Connection.HashId,
                            e.Connection.Source, e.ConnectionData,
                            ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);
                        foreach (var x in respondStack)
                            x.PartitionId = e.PartitionId;
                    }
                    catch (OperationCanceledException)
                    {
                        // On cancellation the handler leaves without replying or broadcasting.
                        return;
                    }
                    catch (Exception ex)
                    {
                        // If SaveAsync threw, respondStack is still the empty list from above, so
                        // the reply carries a single failed SaveResponse.
                        respondStack =
                            respondStack.Append(new SaveResponse { SaveResultStatus = false });
                        WebErrorLog.Instance.StartLog(ex);
                        resultIsSuccessful = false;
                    }


                    // The reply goes back only when PacketManager returns true for this part's
                    // number, the total parts, the reference id and this part's outcome.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts,
                            e.PacketReferenceId, resultIsSuccessful))
                    {
                        var connection =
                            ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);

                        _ = connection?.SendPacketAsync(WebTafsilGroup.GenerateSaveResponse(respondStack), Priority.High);
                    }

                    // Collects the Guids of responses that reported success.
                    var trueSaved = new HashSet<Guid>(respondStack?.Where(p => p.SaveResultStatus)?.Select(p => p.Guid));

                    if (trueSaved != null && trueSaved.Count > 0)
                    {
                        // Picks the sent entities whose Guid saved successfully. Example: if A, B
                        // and C are sent and only A and C succeed, this holds [A, C].
                        var truSavedInRet = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid)).ToList();

                        if (truSavedInRet != null && truSavedInRet.Count() > 0)
                        {
                            #region SendPacketToAccounting

                            if (e?.Connection.Source != ENSource.Accounting && truSavedInRet?.Count() > 0)
                            {
                                // Saved groups are forwarded to the department's accounting
                                // connection only when its ClientVersion is above 8. The send is
                                // fire-and-forget at low priority.
                                var accconnection =
                                    ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);

                                if (accconnection != null && accconnection?.ClientVersion > 8)
                                {
                                    _ = Task.Run(() =>
                                      accconnection?.SendPacketAsync(
                                          WebTafsilGroup.GenerateSaveRequest(truSavedInRet), Priority.Low));
                                }
                            }

                            #endregion


                            if (truSavedInRet?.Count() > 0)
                            {
                                // Targets the department's other connections, skipping the
                                // sender's HashId, accounting connections and clients at version 8
                                // or below.
                                var connections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?
                                    .Where(p => p?.HashId != e.Connection.HashId && p?.Source != ENSource.Accounting && p?.ClientVersion > 8)?.ToList();

                                if (connections != null)
                                    foreach (var item in connections)
                                    {
                                        if (item == null || item.IsDisposed || item == null)
                                            continue;

                                        // The access filter runs per connection. A null result
                                        // means that connection is outside the accounting family
                                        // and gets nothing.
                                        var tafsilGroups = await ApplyAccessAsync(truSavedInRet, item);
                                        if (tafsilGroups == null)
                                            continue;

                                        _ = item.SendPacketAsync(WebTafsilGroup.GenerateReadResponse(tafsilGroups, false), Priority.Low);
                                    }
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception err)
            {
                WebErrorLog.Instance.StartLog(err);
            }
        }

        /// <summary>
        /// Web clients return an empty result before the try, so no sync-done response is sent and
        /// nothing is appended to sb. On other paths, finally always sends sync-done and records
        /// the outcome.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, StringBuilder sb)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            if (connection.Source == ENSource.WebClient)
                return ret;

            using JaegerMonitor monitor = new JaegerMonitor();
            // The line variable tracks progress through the steps and is written into the error
            // log when an exception occurs.
            int line = 1;

            try
            {
                if (connection?.IsDisposed ?? true)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "connection is disposed");
                    return ret;
                }

                var lastSync = await Initializer.Dal.Sync.GetLastSyncTime(connection.HashId, EntityPart.TafsilGroup_NN, 0, connection.cancellationToken);

                line = 3;
                // The sync point is taken before the groups are read, so the value stored later is
                // no later than the read itself.
                var syncing = DateTime.Now;

                line = 40;
                if (connection?.IsDisposed ?? true)
                    return ret.AddError("Connection Is Disposed!");

                line = 41;
                var lst = await Initializer.Dal.DalTafsilGroup.GetAllAsync(connection.DepId, lastSync, connection.cancellationToken);

                line = 5;
                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                line = 6;

                line = 8;
                // Access filtering also applies during sync, so non-accounting clients receive
                // only Approved or Confirmed groups.
                lst = await this.ApplyAccessAsync(lst, connection);

                line = 9;

                line = 11;
                if (lst?.Any() ?? false)
                {
                    // The waiter is built before the packet goes out. It waits for this
                    // connection's sync-done packet for TafsilGroup_NN.
                    using (var waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, 0, EntityPart.TafsilGroup_NN, 300000, connection.cancellationToken))
                    {
                        line = 12;
                        _ = Task.Run(() => connection.SendPacketAsync(WebTafsilGroup.GenerateReadResponse(lst, true), Priority.Normal));

                        line = 13;
                        // On timeout the sync point is not saved, so the next sync starts again
                        // from the old lastSync.
                        if (!await waiter.WaitForSyncDonePacket())
                            return ret.AddError("waiter.WaitForSyncDonePacket timeOut!");

                        line = 14;
                        // The new sync point is saved only after the client confirms. An empty
                        // list skips this step, leaving the stored time unchanged.
                        ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.TafsilGroup_NN, syncing, connection));
                    }
                }
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Sync-done is sent in the background even after errors or cancellation. A null
                // connection falls back to a default token.
                _ = Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection));
                sb.AppendLine($"TafsilGroupSyncResult:{!ret.HasError}");

            }

            return ret;
        }

        /// <summary>
        /// Only accounting connections are served. Other sources get an informational result and
        /// nothing is sent.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            int line = 0;

            try
            {
                line = 1;
                if (connection.Source != ENSource.Accounting)
                    return ret.AddInformation($"Source({connection.Source}) is != accouting");

                line = 2;
                List<Guid> ids = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.TafsilGroup_NN, connection.cancellationToken);

                line = 3;

                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                line = 40;
                if (ids?.Any() ?? false)
                {
                    line = 41;
                    // Each pending group is loaded and sent alone, awaiting each send in turn.
                    // Cancellation is checked before every item.
                    foreach (var entityDeliveryGuid in ids)
                    {
                        line = 5;
                        ret.AddInformation($"sending tafsilGroup({entityDeliveryGuid}) to accounting");

                        line = 6;
                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        line = 7;
                        var tafsil = await Initializer.Dal.DalTafsilGroup.GetAsync(connection.DepId, entityDeliveryGuid);
                        line = 8;
                        // A Guid with no stored group is skipped silently.
                        if (tafsil != null)
                        {

                            line = 9;
                            await connection.SendPacketAsync(WebTafsilGroup.GenerateSaveRequest(new List<WebTafsilGroup>() { tafsil }), Priority.Low);
                        }
                    }
                }
            }
            catch (OperationCanceledException aEx)
            {
                // Cancellation is recorded and then rethrown, so the caller sees it. Other
                // exceptions are only logged and returned in the result.
                ret.AddReturnedValue(aEx);
                throw;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
            }

            return ret;
        }
    }
}
