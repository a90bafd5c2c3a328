/*
 * Moves partitioned delivery records between the data layer and client connections. It answers
 * read requests by GUID, and it saves deliveries a client sends and relays them to that
 * department's other connections. During sync it pushes every stored partition to a client. One
 * shared instance is reached through DeliveriInstance. In sync, each partition is loaded, trimmed
 * by ApplyAccessAsync for the client's family and version, sent, and marked synced only after the
 * client's sync-done packet arrives; a sync-done response is queued at the end whatever the
 * outcome.
 */
using Newtonsoft.Json;
using Server.Core.Assistance;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;

namespace Server.Core.Connection.Dal
{
    public class ClsDeliveryPartitioned : IEntity<WebDelivery>
    {
        /// <summary>
        /// Private so that only the nested holder class can create the single instance.
        /// </summary>
        private ClsDeliveryPartitioned() { }



        /// <summary>
        /// Returns null for connections outside the accounting family, which sync treats as nothing
        /// to send. The version filters stack: version 8 passes both checks and loses eleven parts,
        /// version 15 loses only the two listing parts, and version 25 keeps everything. Exceptions
        /// are logged, and the list as filtered so far is still returned.
        /// </summary>
        public async Task<List<WebDelivery>> ApplyAccessAsync(IEnumerable<WebDelivery> lst,
            IClsConnectionData connection)
        {
            try
            {
                if (connection.IsAccountingFamily)
                {
                    if (connection.ClientVersion <= 24)
                        lst = lst?.Where(q => q.Part != EntityPart.offers_property_listing &&
                                              q.Part != EntityPart.latest_preoffers_property_listing);
                    if (connection.ClientVersion < 10)
                        lst = lst?.Where(p => p.Part != EntityPart.order_type &&
                                              p.Part != EntityPart.offers_type &&
                                              p.Part != EntityPart.candidate_type &&
                                              p.Part != EntityPart.rent_type &&
                                              p.Part != EntityPart.kind_of_user_type &&
                                              p.Part != EntityPart.chat_avatar &&
                                              p.Part != EntityPart.chat_avatar_grouping &&
                                              p.Part != EntityPart.chat_message_scope &&
                                              p.Part != EntityPart.chat_message_type);
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            // Materializes the deferred Where filters into a list; a null input stays null.
            return lst?.ToList();
        }


        private class NestedClsDeliveryPartitioned
        {
            // Explicit static constructor to tell C# compiler
            // not to mark type as beforefieldinit
            static NestedClsDeliveryPartitioned() { }

            /// <summary>
            /// Built the first time the holder type is touched, which is the first read of
            /// DeliveriInstance, and shared afterwards.
            /// </summary>
            internal static readonly ClsDeliveryPartitioned DeliveriInstance = new ClsDeliveryPartitioned();
        }

        public static ClsDeliveryPartitioned DeliveriInstance
        {
            get { return NestedClsDeliveryPartitioned.DeliveriInstance; }
        }

        #region OnReadRequest

        /// <summary>
        /// Looks up all requested GUIDs in one call scoped to the requester's department and
        /// replies on the connection found by unique id. If that connection is gone by then, the
        /// result is dropped silently.
        /// </summary>
        internal async Task Delivery_OnReadRequest(object sender, DeliveryReadEventArgs e)
        {
            using (var jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(e.PacketType, 1);

                    var lst = await Initializer.Dal.DalDeliveryPartitioned.GetDeliveryByGuidSAsync(e.Connection.DepId,
                                  e.Requests.Select(del => del.Guid).ToList(), e.Connection.cancellationToken);

                    ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)
                        ?.SendPacketAsync(WebDelivery.GenerateReadResponse(lst, Guid.NewGuid(), false), priority: Priority.High);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }
        #endregion
        
        #region OnReadResponse

        /// <summary>
        /// Persists deliveries pushed by a client, then echoes them as a read response to every
        /// other connection of the same department. The sender is left out by reference comparison.
        /// An empty payload or a connection that has vanished does nothing.
        /// </summary>
        internal async Task ClsDeliveryPartitioned_OnReadResponse(object sender, ConnectionEventArgs<WebDelivery> e)
        {
            using (var jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(e.PacketType, 2);


                    if (e?.ConnectionData?.Count > 0)
                    {
                        var connection = ConnectionManager.Instance.GetConnection(e?.ConnectionUniqueId ?? "");

                        if (connection != null)
                        {
                            // The save runs before the broadcast, so other clients only hear of
                            // records that were stored; a failing save throws past the broadcast
                            // into the catch.
                            await Initializer.Dal.DalDeliveryPartitioned.SaveDeliveryAsync(e, connection.cancellationToken, 10);


                            //SendResponse To Other Connection ////////////////////////
                            var lstConnections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?
                                .Where(p => p != e.Connection).ToList();
                            var lstDelivery = WebDelivery.GenerateReadResponse(e.ConnectionData, Guid.NewGuid(), false);
                            if (lstConnections != null)
                                foreach (var otherConnection in lstConnections)
                                    otherConnection?.SendPacketAsync(lstDelivery, priority: Priority.High);
                        }
                    }


                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }
        #endregion
        
        #region Sync

        #region TaskAsync

        /// <summary>
        /// Pushes each delivery partition for this client's hash, one at a time, and waits for the
        /// client's confirmation before marking that partition synced. Errors and cancellation are
        /// collected in the returned info rather than thrown to the caller.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2ClientAsyncFromEntityDelivery(ClsConnectionData connection, string ConnectionUniqueIdshort, short maxParalel = 10)
        {
            var temp = new ReturnedSaveFuncInfo();

            try
            {
                if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return temp.AddErrorTokenIsCancelled();

                // Captured before any data is read and later stored as the sync time of each
                // partition, so the recorded time does not postdate the data that was read.
                var time1 = DateTime.Now;
                await connection.GetSyncInfoAsync();

                // Checked again because the connection can be disposed or cancelled while the sync
                // info loads.
                if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return temp.AddErrorTokenIsCancelled();

                // A non-positive hash cannot select partitions; the throw lands in the general
                // catch and comes back as an error in temp.
                if (connection.HashId <= 0)
                    throw new ArgumentException($"hashId out of range! hashId:{connection.HashId}");

                var lstPartitioned_Deliveries =
                    await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllPartitionsAsync(
                            connection.DepId, (int)connection.HashId, connection.cancellationToken);
                // With no partitions there is nothing to sync, so temp returns without errors; the
                // finally block still queues the sync-done response.
                if (lstPartitioned_Deliveries == null || !lstPartitioned_Deliveries.Any())
                    return temp;

                foreach (var confCnt in lstPartitioned_Deliveries)
                {
                    List<WebDelivery> lstPartitioned_Delivery =
                            await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllAsync(connection.DepId, connection.HashId,
                                    confCnt, token: connection.cancellationToken);

                    if (connection.cancellationToken.IsCancellationRequested)
                        return temp.AddErrorTokenIsCancelled();

                    // A null result, meaning a non-accounting client, or a list filtered down to
                    // nothing skips this partition: it is neither sent nor marked synced.
                    lstPartitioned_Delivery
                        = await this.ApplyAccessAsync(lstPartitioned_Delivery, connection);

                    if (lstPartitioned_Delivery != null && lstPartitioned_Delivery.Any())
                        using (var waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, 0,
                                   EntityPart.deliveries, 300000, connection.cancellationToken))
                        {
                            // The send is not awaited; the method goes straight on to wait through
                            // the waiter that was set up just above.
                            Task.Run(() => connection.SendPacketAsync(WebDelivery.GenerateReadResponse(lstPartitioned_Delivery, Guid.NewGuid(), true)));
                            if (connection.cancellationToken.IsCancellationRequested)
                                return temp.AddErrorTokenIsCancelled();

                            // Without confirmation the whole sync stops here, leaving this
                            // partition and any later ones unmarked.
                            if (!await waiter.WaitForSyncDonePacket())
                                return temp.AddError("!await waiter.WaitForSyncDonePacket()");

                            // Every partition is recorded with the same start time, time1.
                            temp.AddReturnedValue(
                                await Initializer.Dal.Sync.SaveSyncedAsync(confCnt, EntityPart.deliveries, time1, connection));
                        }
                }
            }
            catch (OperationCanceledException)
            {
                temp.AddErrorTokenIsCancelled();
            }

            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                temp.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on every exit path, including errors and cancellation, and is not awaited;
                // a default token is passed when connection is null.
                Task.Run(() => ClsSync.SendSyncDoneResponseAsync(
                    connection?.cancellationToken ?? default(CancellationToken), connection, null));
            }

            return temp;
        }

        #endregion // TaskAsync
        #endregion // Sync
    }

}
