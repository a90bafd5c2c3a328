/*
 * Serves delivery records to client connections in three ways: it answers read requests by looking
 * deliveries up by guid, it stores deliveries a client sends and relays them to the department's
 * other connections, and it pushes deliveries to a client during sync. Sync2ClientAsync asks the
 * data layer for partition ids and hands each batch to SyncPartitionsAsync. That method runs up to
 * maxParalel SyncPartitionAsync calls at once, and each call fetches, filters (ApplyAccessAsync),
 * sends, waits for the client's sync-done packet and records the partition as synced.
 * Sync2ClientAsyncFromEntityDelivery does one unpartitioned pass that starts from the client's
 * last delivery sync time. The one instance is reached through DeliveriInstance, and the static
 * per-department timestamp dictionary is shared by every caller and thread.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Exceptions;
using PacketParser.LogPacket;
using PacketParser.Serialization;
using PacketParser.TransferLayer;
using ServerHub.Connection;
using ServerHub.Dal.BaseInfo;
using ServerHub.Exceptions;
using Server.Core;
using Server.Core.Connection;
using Server.Core.Redis;
using Server.Core.Serialization.JsonConverters;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace ServerHub.Dal
{
    public class ClsDeliveryPartitioned : Server.Core.IEntity<WebDelivery>
    {
        #region variables

        /// <summary>
        /// Maps a department id to the local time at which UpdateDictionary last touched it; being
        /// static, one map serves all threads.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();
        #endregion

        #region constructors
        /// <summary>
        /// Private, so the only instance is the one created by the nested holder class and exposed
        /// as DeliveriInstance.
        /// </summary>
        private ClsDeliveryPartitioned()
        {
        } 

        #endregion

        #region methods

        public static void UpdateDictionary(short DepId)
        {
            // Remove-then-add replaces any earlier timestamp with the current local time. The two
            // calls are separate steps, so if another thread adds the same id in between, TryAdd
            // returns false and that thread's value stays.
            dic_isModifiedDepartmentData.TryRemove(DepId, out DateTime temp);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }
        /// <summary>
        /// Returns null for connections outside the accounting family, and callers treat null like
        /// an empty list. For older clients it also narrows the list. It never awaits, so it
        /// completes synchronously, and on an exception it logs and returns lst as it stood.
        /// </summary>
        public async Task<IEnumerable<WebDelivery>> ApplyAccessAsync(IEnumerable<WebDelivery> lst, IClsConnectionData connection)
        {
            try
            {
                // Example: a non-accounting connection gets null here regardless of lst, and both
                // sync paths then record the sync as done without sending anything.
                if (!connection.IsAccountingFamily) return null;
                // for updates version
                if (connection.ClientVersion < 10)
                {
                    // The filter is a lazy Where: it is evaluated only when the caller enumerates
                    // the result, for example through Count(). A null lst stays null because of
                    // the ?. operator.
                    lst = lst?.Where(p => p.Part != EntityPart.Proforma_Invoice && p.Part != EntityPart.Invoice &&
                    p.Part != EntityPart.Invoice_Pre && p.Part != EntityPart.Invoice_Direct &&
                p.Part != EntityPart.Invoice_Mini && p.Part != EntityPart.Invoice_Direct_Mini && p.Part != EntityPart.Invoice_Package &&
                    p.Part != EntityPart.Bank_Receipt && p.Part != EntityPart.Cash_Receipt);
                }



            }
            catch (Exception ex)
            {
                // After logging, control falls through to the return below instead of rethrowing.
                WebErrorLog.Instance.StartLog(ex,"", "ApplyAccessAsync");
            }
            return lst;
        }
        #endregion

        #region event methods 
        /// <summary>
        /// Single as
        /// </summary>
        public static ClsDeliveryPartitioned DeliveriInstance { get { return NestedClsDeliveryPartitioned.DeliveriInstance; } }

        /// <summary>
        /// The explicit static constructor stops the runtime from initialising DeliveriInstance
        /// early. The instance is therefore created on first access to the holder, and the runtime
        /// guarantees it is created only once even under concurrent access.
        /// </summary>
        class NestedClsDeliveryPartitioned
        {
            static NestedClsDeliveryPartitioned() { }
            internal static readonly ClsDeliveryPartitioned DeliveriInstance = new ClsDeliveryPartitioned();
        }

        /// <summary>
        /// Collects the guids from e.Requests, loads the matching deliveries for the requester's
        /// department and sends them back. If the connection with that unique id is no longer
        /// registered, the ?. skips the send. The send is not awaited, and failures are only
        /// logged.
        /// </summary>
        internal async Task Delivery_OnReadRequest(object sender, DeliveryReadEventArgs e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // The read-request handler marks DELIVERY packets with 1 and the read-response
                    // handler below uses 2.
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.DELIVERY, (short)1, true);
                    var lst = Initializer.Dal.DalDeliveryPartitioned.GetDeliveryByGuidS(e.Connection.DepId, e.Requests.Select(del => del.Guid).ToList());
                    ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebDelivery.GenerateReadResponse(lst, false));
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex,"", "Delivery_OnReadRequest");
                }
            }
        }

        /// <summary>
        /// Handles deliveries sent up by a client: saves them, then relays the same payload to the
        /// department's other connections.
        /// </summary>
        internal async Task ClsDeliveryPartitioned_OnReadResponse(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebDelivery> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.DELIVERY, (short)2, true);


                    // The lifted comparison is false when e or ConnectionData is null, so null and
                    // empty payloads are ignored.
                    if (e?.ConnectionData?.Count > 0)
                    {

                        // If the sender's connection is gone or cancelled, the method returns
                        // before anything is saved or relayed.
                        ClsConnectionData csocket = ConnectionManager.GetConnection(e?.ConnectionUniqueId ?? "");

                        if (csocket == null || csocket.cancellationToken.IsCancellationRequested)
                            return;

                        // Saving happens before relaying, so the other connections receive the
                        // data only after the save has finished. A cancellation here reaches the
                        // caller through the OperationCanceledException rethrow below.
                        await Initializer.Dal.DalDeliveryPartitioned.SaveDeliveryAsync(e, csocket.cancellationToken);
                        // send to Accounted fammilies  except same user
                        var lstToSend = ConnectionManager.GetConnectionsData(e.Connection.DepId)?.Where(p => p != e.Connection).ToList();
                        // The sender is excluded by the != comparison against e.Connection. Each
                        // relay send is started without being awaited.
                        if (lstToSend != null)
                            foreach (ClsConnectionData con in lstToSend)
                            {
                                //send instantly
                                con?.SendPacketAsync(WebDelivery.GenerateReadResponse(e.ConnectionData, false), Priority.Normal);
                            }

                    }
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex,"", "ClsDeliveryPartitioned_OnReadResponse");
                }
            }

        }
        #endregion

        #region Sync

        /// <summary>
        /// Sync for horizontal partition
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="ConnectionUniqueIdshort"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection, string ConnectionUniqueIdshort, short maxParalel = 10)
        {
            // Tags the trace with the connection's hash, user, source and department, using -1
            // when the connection is null.
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(Sync2ClientAsync), null, 300000))
            {
                monitor.SetTag("Hash", connection?.HashId ?? -1);
                monitor.SetTag("User", connection?.Username);
                monitor.SetTag("Source", connection?.Source.GetDisplay());
                monitor.SetTag("depId", connection?.DepId ?? -1);


                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                // stepNo records how far the method got (3, 22, 23, 24) and is written into the
                // error log when an exception is caught.
                int stepNo = 0;
                try
                {
                    // Returns a cancelled result early. The finally block still sends a sync-done
                    // response whenever connection is not null.
                    if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    var syncInfo = await connection.GetSyncInfoAsync();

                    if (connection?.IsDisposed ?? true)
                        return ret.AddReturnedValue(ReturnedState.HasError, "connection is disposed");

                    stepNo = 3;


                    // Employee-version sources get an empty result with no partition sync, though
                    // the finally block still sends sync-done.
                    if (connection.Source == ENSource.EmployeeVersion)
                        return ret;

                    var totalPartitions = new List<short>();

                    var partitions = Initializer.Dal.DalDeliveryPartitioned.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                    if (partitions != null && partitions.Any())
                    {
                        totalPartitions.AddRange(partitions);
                        // Each round syncs the current batch, fetches the partition list again and
                        // keeps only ids not yet in totalPartitions, so a partition id is synced
                        // at most once per call. Example: first [1,2]; refetch [1,2,3] keeps [3];
                        // a refetch of [1,2,3] then keeps [] and the loop ends.
                        while (partitions != null && partitions.Any())
                        {
                            if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                            {
                                ret.AddReturnedValue(ReturnedState.HasError, "connection is disposed or cancellRequsted","", "Sync2ClientAsync");
                                return ret;
                            }


                            // SyncPartitionsAsync reports failure as false rather than by
                            // throwing, but the loop continues to the refetch regardless of res.
                            var res = await SyncPartitionsAsync(partitions, connection, maxParalel);

                            if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                            {
                                ret.AddReturnedValue(ReturnedState.HasError, "connection is disposed", "", "Sync2ClientAsync");
                                return ret;
                            }

                            stepNo = 22;
                            partitions = Initializer.Dal.DalDeliveryPartitioned.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                            stepNo = 23;
                            partitions = partitions?.Where(x => totalPartitions == null || !totalPartitions.Contains(x)).ToList();
                            if (partitions != null) totalPartitions.AddRange(partitions);
                            stepNo = 24;
                        }

                    }


                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // The log message carries the last stepNo and the department id, or "null"
                    // when there is no connection.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{stepNo}//depId:{connection?.DepId.ToString() ?? "null"}","Sync2ClientAsync");
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // Runs on every exit path, including early returns and errors. The call is not
                    // awaited.
                    if (connection != null)
                        ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }


                return ret;
            }
        }

        /// <summary>
        /// Limits concurrency: each new task is added to the list, and once the list holds
        /// maxParalel tasks it awaits whichever finishes first and removes it. Example: with
        /// maxParalel 10 and 25 partitions, at most 10 syncs run at once. With maxParalel 0 or 1,
        /// every task is awaited right after it starts, so the partitions run one by one.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection, short maxParalel)
        {
            try
            {
                CancellationTokenSource cancellationToken = new CancellationTokenSource();

                if (partitions == null || partitions.Count <= 0)
                    return true;
                List<Task> ParalelTasks = new List<Task>();
                foreach (short item in partitions)
                {
                    ParalelTasks.Add(SyncPartitionAsync(item, connection));

                    if (ParalelTasks.Count >= maxParalel)
                    {
                        // lstTasks is the same list object as ParalelTasks, so the Remove shrinks
                        // ParalelTasks itself.
                        var lstTasks = ParalelTasks;
                        var res = await Task.WhenAny(ParalelTasks);
                        lstTasks.Remove(res);
                    }

                }

                // Waits for the tasks still running. A fault in any of them surfaces here and is
                // logged, and the method returns false. OperationCanceledException is rethrown
                // instead.
                await Task.WhenAll(ParalelTasks);

                return true;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "SyncPartitionsAsync");
                return false;
            }
        }

        /// <summary>
        /// Syncs one partition. It fetches that partition's deliveries and filters them with
        /// ApplyAccessAsync. If anything is left, it sends a high-priority packet tagged with the
        /// partition and waits for the client's sync-done packet. Finally it records the partition
        /// via SaveSyncedAsync.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (connection.Source == ENSource.EmployeeVersion)//Benchmark
                        return ret;
                    // Taken before the data is read; this time is what SaveSyncedAsync receives
                    // for this partition.
                    DateTime syncing = DateTime.Now;


                    connection.cancellationToken.ThrowIfCancellationRequested();


                    var lst = await Initializer.Dal.DalDeliveryPartitioned.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken);
                    // Count() enumerates the list, which also runs any lazy filter. An empty
                    // partition is still recorded as synced.
                    if (lst == null || lst?.Count() <= 0) // nothing to send
                    {
                        ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.Delivery, syncing, connection));
                        return ret;
                    }

                    // A null result here (non-accounting connection) takes the same "nothing to
                    // send" path as an empty list.
                    lst = await ApplyAccessAsync(lst, connection);
                    if (lst == null || lst?.Count() <= 0) // nothing to send
                    {
                        ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.Delivery, syncing, connection));
                        return ret;
                    }

                    connection.cancellationToken.ThrowIfCancellationRequested();
                    // The waiter is built before the packet goes out and shares the connection's
                    // cancellation token.
                    SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.Delivery, 300000, connection.cancellationToken);
                    // The send is not awaited; completion is judged only by the sync-done packet
                    // the waiter listens for.
                    connection.SendPacketAsync(WebDelivery.GenerateReadResponse(lst, partition, true), Priority.High);

                    // On a false result the method returns an error and skips SaveSyncedAsync, so
                    // this partition is not recorded as synced.
                    if (!await waiter.WaitForSyncDonePacket())
                    {
                        ret.AddReturnedValue(ReturnedState.HasError, "WaitForSyncDonePacket timeOut");
                        return ret;
                    }
                    // After the client confirms, the partition is saved under EntityPart.Delivery,
                    // as on the empty-list paths above.
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.Delivery, syncing, connection)); /// Get and save max Dates in remote DB where DepId = ...

                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex,"", "SyncPartitionAsync");
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // Runs for every partition, so one Sync2ClientAsync call sends a sync-done
                    // response per processed partition plus one more from its own finally block.
                    ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }

                return ret;
            }
        }


        #endregion
        #region SyncFromEntityDelivery
        /// <summary>
        /// Sync for horizontal partition
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="ConnectionUniqueIdshort"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> Sync2ClientAsyncFromEntityDelivery(ClsConnectionData connection, string ConnectionUniqueIdshort, short maxParalel = 10)
        {
            // Unpartitioned variant: it reads delivery-status records changed since the client's
            // last delivery sync and sends them in one packet. It records the result under
            // partition 0.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // Captured before the client's sync info is read and before the query runs, then
                // passed to every SaveSyncedAsync call below.
                DateTime syncing = DateTime.Now;
                var syncInfo = await connection.GetSyncInfoAsync();

                if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // A non-positive HashId throws. The general catch logs it and returns it as an
                // error result, and sync-done is still sent.
                if (connection.HashId <= 0)
                    throw new ArgumentException($"hashId out of range! hashId:{connection.HashId}");

                // Falls back to one month before now when there is no sync info or no recorded
                // delivery time.
                var lst = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAll(connection.DepId, connection.HashId, syncInfo?.Delivery ?? DateTime.Now.AddMonths(-1), connection.cancellationToken);
                connection.cancellationToken.ThrowIfCancellationRequested();

                // An empty result still records the sync, so the stored sync state advances even
                // when nothing was sent.
                if (lst == null || lst?.Count() <= 0) // nothing to send
                {
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.Delivery, syncing, connection));  //to get max date from remote server
                    return ret;
                }

                lst = await ApplyAccessAsync(lst, connection);
                if (lst == null || lst?.Count() <= 0) // nothing to send
                {
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.Delivery, syncing, connection));  //to get max date from remote server
                    return ret;
                }

                SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.Delivery, 300000, connection.cancellationToken);
                // Uses the GenerateReadResponse overload without a partition id, unlike
                // SyncPartitionAsync. The send is not awaited.
                connection.SendPacketAsync(WebDelivery.GenerateReadResponse(lst, true), Priority.High);

                connection.cancellationToken.ThrowIfCancellationRequested();
                // On timeout or failure the method returns an error without recording the sync
                // under partition 0.
                if (!await waiter.WaitForSyncDonePacket())
                {
                    ret.AddReturnedValue(ReturnedState.HasError, "!await waiter.WaitForSyncDonePacket()");
                    return ret;
                }
                ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.Delivery, syncing, connection)); /// Get and save max Dates in remote DB where DepId = ...



            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Sync2ClientAsyncFromEntityDelivery");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Sends sync-done on every exit path once a connection exists, including the early
                // cancelled returns.
                if (connection != null)
                    ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
            }

            return ret;
        }

        #endregion
    }
}
