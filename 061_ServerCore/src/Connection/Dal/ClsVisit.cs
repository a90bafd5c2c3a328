/*
 * Moves visit records between connections that share a DepId. ApplyAccessAsync decides which
 * connections may receive a list. VisitInstance_OnSaveRequest stores visits a connection sends,
 * answers it with save responses, and passes the data on: a terminal's visits go to the accounting
 * connection, and accounting's visits go to the other connections. Sync2Client optionally sends a
 * reset list, then sends each stored partition and waits for the client to confirm before
 * recording it as synced. SendNotDeliveredAsync sends each undelivered visit again, one at a time,
 * as a save request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.EventArgs;
using PacketParser.BusinessLayer;
using PacketParser.TransferLayer;
using PacketParser.LogPacket;
using PacketParser.Assistance;
using PacketParser.Entities;

namespace Server.Core.Connection.Dal
{
    public class ClsVisit : IEntity<WebVisit>
    {
        private class NestedVisit
        {
            /// <summary>
            /// The single instance lives in a nested class's static field, so the runtime's type
            /// initialization creates it once, and the private constructor prevents any other
            /// instance.
            /// </summary>
            internal static readonly ClsVisit VisitInstance = new ClsVisit();
        }
        private ClsVisit()
        {
        }
        public static ClsVisit VisitInstance
        {
            get
            {
                return NestedVisit.VisitInstance;
            }
        }

        /// <summary>
        /// Completes synchronously. An accounting-family connection gets a new list copied with
        /// ToList, so 3 visits in gives a separate list of 3. Any other connection, or a null
        /// input, gets null, which callers treat as nothing to send.
        /// </summary>
        public Task<List<WebVisit>> ApplyAccessAsync(IEnumerable<WebVisit> lst, IClsConnectionData connection)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                // Only accounting-family connections receive visits; any other connection gets
                // null, and is sent nothing.
                if (!connection.IsAccountingFamily)
                {
                    return Task.FromResult((List<WebVisit>)null);
                }
                else
                {
                    return Task.FromResult(lst != null ? lst.ToList() : null);
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and turned into null, so callers skip the send instead of
                // seeing an exception.
                WebErrorLog.Instance.StartLog(ex);
                return Task.FromResult((List<WebVisit>)null);
            }
        }
        /// <summary>
        /// Handles an incoming save: stores the visits, replies to the sender, then forwards them
        /// according to the sender's Source. The body only runs when the event has data, a
        /// connection and a positive DepId.
        /// </summary>
        internal async Task VisitInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebVisit> e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            {
                try
                {
                    //---260920 1399 عدم ارسال مجدد بسته
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.DataTransferToServer, (short)e.PartitionId, true);

                    //جداکردن رکوردهایی که ایدی صفر یا منفی دارندا
                    if (e != null)
                        if (e?.ConnectionData != null && e.ConnectionData.Count > 0)
                            if (e.Connection != null)
                                if (e?.Connection?.cancellationToken != null)
                                    if (e?.Connection?.DepId > 0)
                                    {
                                        var res = new List<SaveResponse>();

                                        // The cancellation token comes from the connection looked
                                        // up by ConnectionUniqueId, not from e.Connection.
                                        res = await Server.Core.Assistance.Initializer.Dal.Visit.Save(e.Connection.DepId, e.Connection.HashId, e.ConnectionData, e.Connection.Source, ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);

                                        //جهت حل مشکل همگام سازی
                                        foreach (var current in res)
                                        {
                                            // Each response gets the request's PartitionId so the
                                            // sender can match it to the partition it sent.
                                            current.PartitionId = e.PartitionId;
                                        }

                                        // The save response is sent only when PacketManager
                                        // returns true for this Part out of TotalParts under the
                                        // same PacketReferenceId.
                                        if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                                            ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebVisit.GenerateSaveResponse(res));


                                        //---------- 260920
                                        if (e.ConnectionData.Where(prd => prd.Guid == Guid.Empty).Count() > 0)
                                            throw new Exception("کالای دریافتی حاوی شناسه صفر یا منفی میباشد");
                                        //--------

                                        //در صورتی که دریافت کالا از ترمینال باشد و به حسابداری ارسال شود
                                        if (e?.Connection?.Source != ENSource.Accounting)
                                        {
                                            // Visits from a non-accounting source go to the
                                            // accounting connection of the same DepId, keeping the
                                            // original partition id. If no such connection exists,
                                            // nothing is sent.
                                            if (e?.ConnectionData?.Count > 0)
                                                ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId)?.SendPacketAsync(PacketParser.Entities.WebVisit.GenerateSaveRequest(e.ConnectionData, e.PartitionId));
                                        }




                                        if (e?.Connection?.Source == ENSource.Accounting && e?.ConnectionData?.Count > 0)
                                        {
                                            // The fan-out targets every connection of the DepId
                                            // except the sender, matched by HashId, and the loop
                                            // below also skips connections whose Source is
                                            // Accounting.
                                            var lstTemp = ConnectionManager.Instance
                                            .GetConnectionsData(
                                            e.Connection.DepId)?.Where(p => p.HashId != e?.Connection?.HashId)
                                            ?.ToList();

                                            if (lstTemp != null)
                                                foreach (var lstConnection in lstTemp.Where(p => p.Source != ENSource.Accounting))
                                                {
                                                    // ApplyAccessAsync returns null for connections that
                                                    // are not accounting-family, and the continue skips
                                                    // those without sending.
                                                    var visits = await ApplyAccessAsync(e.ConnectionData, lstConnection);
                                                    if (visits == null)
                                                        continue;
                                                    // The fan-out sends partition 0 with the flag false,
                                                    // while Sync2Client passes the real partition with
                                                    // true.
                                                    lstConnection.SendPacketAsync(WebVisit.GenerateReadResponse(
                                                        visits,
                                                        0,
                                                        false));
                                                }
                                        }
                                    }
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    // A cancellation is caught separately above and sends nothing back. Any other
                    // error is logged, PacketManager is told this part failed, and the sender gets
                    // a single SaveResponse with SaveResultStatus false.
                    WebErrorLog.Instance.StartLog(ex);
                    var respons = new List<SaveResponse>() { new SaveResponse() { SaveResultStatus = false } };
                    InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);
                    ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebVisit.GenerateSaveResponse(respons));
                };

            }
        }
        /// <summary>
        /// Returns the outcome in ReturnedSaveFuncInfo rather than throwing. Even early returns
        /// reach the finally block, which sends the sync-done response.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            // Marker written into the log with any exception. It is set to 56 or 60 around the
            // partition wait.
            var retLine = 0;
            try
            {
                // A null or disposed connection returns an error at once. The finally block still
                // runs, using a default token.
                if (connection?.IsDisposed ?? true)
                    return ret.AddError("connection is disposed!");
                var syncResult = await connection.GetSyncInfoAsync();

                // A missing sync record or a VisitReset flag causes a reset before partitions are
                // sent.
                if (syncResult is null || syncResult.VisitReset)
                {
                    List<WebVisit> visits;
                    // Partition -1 is passed here to load the connection's visits for the reset
                    // list.
                    visits = await Server.Core.Assistance.Initializer.Dal.Visit.GetAllAsync(connection, -1).ConfigureAwait(false);
                    visits = await VisitInstance.ApplyAccessAsync(visits, connection).ConfigureAwait(false);

                    // Reset items carry only the Guid of each visit the connection may see. If
                    // nothing passes ApplyAccessAsync, an empty reset list is still sent.
                    var resetItems = new List<SyncResetItem>();
                    if (visits != null && visits.Count() > 0)
                    {
                        foreach (var act in visits)
                        {
                            resetItems.Add(new SyncResetItem
                            {
                                Guid = act.Guid
                            });
                        }
                    }

                    // The waiter is created before the send starts on a background task, and the
                    // reset counts as done only when WaitForSyncDonePacket returns true.
                    using (SyncDoneWaiter sdw = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, 0, EntityPart.Visit))
                    {
                        _ = Task.Run(() => connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.Visit, resetItems)));

                        if (await sdw.WaitForSyncDonePacket())
                            await Server.Core.Assistance.Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.Visit, connection.cancellationToken);
                    }
                }

                var lstVisitPrt = await Server.Core.Assistance.Initializer.Dal.Visit.GetPartitionsAsync(connection.DepId, connection.cancellationToken);

                if (lstVisitPrt?.Count > 0)
                {
                    foreach (var prt in lstVisitPrt)
                    {
                        // Disposal or cancellation ends the loop without an error, keeping results
                        // from partitions already synced.
                        if ((connection == null) || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                            break;

                        // The time is taken before the partition is loaded, and SaveSyncedAsync
                        // stores it as that partition's sync time.
                        var lockTime = DateTime.Now;
                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();


                        var visits = await Server.Core.Assistance.Initializer.Dal.Visit.GetAllAsync(connection, prt);

                        visits = await VisitInstance.ApplyAccessAsync(visits, connection);


                        // A partition with no visible visits is skipped: nothing is sent and
                        // nothing is recorded as synced.
                        if (visits?.Any() == true)
                        {
                            if (connection.cancellationToken.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();

                            using (SyncDoneWaiter sdw = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, prt, EntityPart.Visit))
                            {
                                _ = Task.Run(() => connection.SendPacketAsync(WebVisit.GenerateReadResponse(visits, prt, true)));

                                // If the client does not confirm, a warning is returned and the
                                // remaining partitions are not sent.
                                if (await sdw.WaitForSyncDonePacket() == false)
                                {
                                    retLine = 56;
                                    ret.AddReturnedValue(ReturnedState.Warnning, "WaitForSyncDonePacket error");
                                    return ret;
                                }
                                retLine = 60;
                                ret.throwExceptionIfError();


                                // Records the partition as synced only after the client has
                                // confirmed it.
                                await Server.Core.Assistance.Initializer.Dal.Sync.SaveSyncedAsync(prt, EntityPart.Visit, lockTime, connection);
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation becomes an error entry in the result instead of propagating.
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex, string.Format("Line:{0}", retLine));
            }
            finally
            {
                // Runs on every exit path and is not awaited.
                ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection);
            }

            return ret;
        }
        /// <summary>
        /// Resends visits whose delivery status is still not sent for the connection's DepId. Each
        /// one goes as its own save request with partition 0.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string ConnectionUniqueId)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                var dels = await Server.Core.Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.Visit, connection.cancellationToken);

                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();


                // An empty or null list returns an information result without sending anything.
                if (dels == null || !dels.Any())
                    return ret.AddInformation("دلیوری جدیدی برای سینک با سرور موجود نمیباشد");

                foreach (var guid in dels)
                {
                    ret.AddInformation($"در حال ارسال ویزیت به حسابداری Guid({guid})");

                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // A Guid whose record cannot be loaded is skipped silently. Sends are awaited
                    // one by one, so the order follows dels.
                    var rec = await Server.Core.Assistance.Initializer.Dal.Visit.LoadDataAsync(guid);

                    if (rec != null)
                        await connection.SendPacketAsync(PacketParser.Entities.WebVisit.GenerateSaveRequest(new List<PacketParser.Entities.WebVisit>() { rec }, 0));
                }
            }
            catch (OperationCanceledException ex)
            {
                // Unlike Sync2Client, cancellation here is rethrown after being added to the
                // result, so the caller sees the exception.
                ret.AddReturnedValue(ex);
                throw;
            }
            catch (Exception ex)
            {
                // Other errors are logged and returned in the result.
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);
            };

            return ret;
        }
    }
}
