/*
 * Handles last-price records for connected clients. A save request from one connection is
 * persisted, acknowledged to its sender and pushed to other eligible connections of the same
 * department. Sync2Client streams all stored records to a syncing client, partition by partition.
 * ApplyAccessAsync is the filter both paths run before sending. Sync work fans out through
 * SyncPartitionsAsync, which keeps a bounded number of SyncPartitionAsync calls running; each one
 * sends one partition, waits for the client's sync-done packet and only then records that
 * partition as synced.
 */
using Microsoft.Extensions.Logging;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.Entities.CompositeKeys;
using Server.Core.Assistance;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    public class ClsLastPrice : IEntity<WebLastPrice>
    {
        /// <summary>
        /// The true argument makes the Lazy thread-safe, so concurrent first reads of Instance
        /// share one object.
        /// </summary>
        private static Lazy<ClsLastPrice> instance = new Lazy<ClsLastPrice>(true);
        public static ClsLastPrice Instance
        {
            get { return instance.Value; }
        }

        /// <summary>
        /// Returns null for connections outside the accounting family, which callers treat as "send
        /// nothing". AccountingDesktop sources get the list unfiltered, and other accounting
        /// sources get only the two listed ServerStatus values. A null list stays null.
        /// </summary>
        public async Task<List<WebLastPrice>> ApplyAccessAsync(IEnumerable<WebLastPrice> lst , IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;

            if (connection.Source != ENSource.AccountingDesktop)
                lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.პირდაპირ | p.ServerStatus == ServerStatusForClient.ატვირთვილი );

            return 
                lst?.ToList();
        }


        /// <summary>
        /// Persists the records of one save packet, replies to the sender, then broadcasts the
        /// saved input to peers. Any exception, including the DepId check below, is caught and
        /// logged rather than propagated.
        /// </summary>
        public async Task LastPriceInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebLastPrice> e)
        {
            using var Monitor = new JaegerMonitor("LastPriceInstance_OnSaveRequest");
          try
          {
            // The packet is marked as processed before the null checks, so it is counted even when
            // nothing is saved.
            ExpiredPacketLogger.MarkPacketAsProcced(PacketType.LastPrice, 1);
            if (e.ConnectionData == null) return;
            if (e?.Connection == null) return;
            if(e.Connection?.DepId<=0)
                throw new Exception($"DepId is not valid{e}");

            // Saves with flush and up to three attempts, using the sender's department and
            // cancellation token. The returned records are what the sender gets back.
            var res = await Initializer.Dal.LastPriceRepository.SaveAllAsync(
                                e.ConnectionData,
                                e?.Connection?.DepId ?? default,
                                e.Connection?.cancellationToken ?? default,
                                        flush: true,
                                        tryCount: 3,
                                        source: e.Connection.Source);

            // Each saved record is stamped with the request's PartitionId before the response is
            // built.
            foreach (var item in res)
                item.PartitionId = e.PartitionId;

            // The reply goes to the connection looked up by ConnectionUniqueId, not to
            // e.Connection. If that lookup finds nothing, no response is sent.
            ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebLastPrice.GenerateSaveResponse(res, e.PacketReferenceId));

            if (e.ConnectionData?.Count > 0)
            {
                // Peers are connections of the same department, excluding the sender's own HashId
                // and every listed back-office-style source.
                var Connections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?.Where(p => p?.HashId != e.Connection.HashId
                                                         && p?.Source != ENSource.BackOffice
                                                         && p?.Source != ENSource.BackOfficeV2
                                                         && p?.Source != ENSource.AccountingDesktop
                                                         && p?.Source != ENSource.Indexforce
                                                         && p?.Source != ENSource.BackOfficeApk
                                                         && p?.Source != ENSource.Taxinvoice
                                                         && p?.Source != ENSource.BackOfficeAPK300
                                                         && p?.Source != ENSource.LiDoApk).ToList();
               

                if (Connections != null)
                {
                    foreach (var Connection in Connections)
                        if (Connection != null && Connection.IsDisposed==false
                            && Connection.ClientVersion > 7)
                        {
                            // Each peer gets its own ApplyAccessAsync pass, and only clients above
                            // version 7 that are not disposed are considered. Sends are fired
                            // without awaiting, so a slow peer does not delay the others.
                            var lst = await this.ApplyAccessAsync(e.ConnectionData, Connection);
                            if (lst != null && lst.Any())
                                Task.Run(() => Connection.SendPacketAsync(WebLastPrice.GenerateReadResponse(lst)));
                        }
                    return;
                }
            }
          }
          catch (Exception ext)
          {
            WebErrorLog.Instance.StartLog(ext);
          }
        }

        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, short maxParalel = 10)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Clients below version 8 and department 908 return an empty result without
                // syncing. The finally block still sends the sync-done response.
                if (connection.ClientVersion < 8)
                    return ret;

                if (connection.DepId == 908)
                    return ret;

                connection?.cancellationToken.ThrowIfCancellationRequested();

                var si = await connection.GetSyncInfoAsync();
                // A null sync info is reported as a cancelled-token error.
                if (si == null)
                    return ret.AddErrorTokenIsCancelled();

                // The first partition set is remembered so the second query below can sync only
                // partitions that appeared meanwhile. Example: first {1,2,3}, later {1,2,3,4}
                // gives a second pass over {4} only.
                var totalPartitions = new List<short>();
                var partitions = await Initializer.Dal.LastPriceRepository.GetPartitionsAsync( connection.DepId, connection.HashId, connection.cancellationToken);
                if (partitions != null && partitions!.Any())
                    totalPartitions.AddRange(partitions);

                if (connection is not { } || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                    return ret;
                }

                // The bool result of SyncPartitionsAsync is ignored. Failures inside individual
                // partitions do not stop the second pass.
                await this.SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel);

                partitions = await Initializer.Dal.LastPriceRepository.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                partitions = partitions?.Where(x => totalPartitions != null && totalPartitions.Contains(x) == false)?.ToList();
                if (partitions != null && partitions!.Any())
                    if (connection is not { } || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "connection is disposed or cancellRequsted");
                        return ret;
                    }
                    else
                        await this.SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel);

            }
            catch (OperationCanceledException ex)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"Line:{ex.StackTrace}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on every exit path, including errors and cancellation, without being
                // awaited.
                Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection));
            }
            return ret;
        }

        /// <summary>
        /// Returns true when all partition tasks finished or there was nothing to do. It returns
        /// false after an exception, and a cancellation is swallowed and also gives false.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(IEnumerable<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            try
            {
                if (partitions is not { } || partitions?.Count() <= 0)
                    return true;

                var tasks = new List<Task>();
                foreach (var partition in partitions)
                {
                    tasks.Add(this.SyncPartitionAsync(partition, connection));
                    // Sliding window: when maxParalel tasks are pending, it waits for one to
                    // finish and drops it. With 10, adding the tenth waits until one completes,
                    // leaving nine before the next is added.
                    if (tasks.Count >= maxParalel)
                    {
                        var x_tasks = tasks;
                        var x_task = await Task.WhenAny(tasks);
                        x_tasks.Remove(x_task);
                    }
                }
                await Task.WhenAll(tasks);
                return true;
            }
            catch (OperationCanceledException ex)
            {

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return false;
        }

        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(
                                                       short partition,
                                                       ClsConnectionData connection)
        {

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (connection is not { } || connection.IsDisposed)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "connection is disposed");
                    return ret;
                }

                // Captured before the records are read. This time, not the completion time, is
                // what SaveSyncedAsync receives.
                var syncing = DateTime.Now;

                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                var lst = await Initializer.Dal.LastPriceRepository.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken);
                // If ApplyAccessAsync returns null, the Any check below is false and no packet is
                // sent or sync saved.
                lst   = await this.ApplyAccessAsync(lst , connection);

                if (connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (lst?.Any() ?? false)
                {
                    // The waiter is created before the packet is sent, so a sync-done reply
                    // arriving quickly can still be matched. Its timeout argument is 5 * 60 * 1000
                    // = 300,000.
                    using var waiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, partition, EntityPart.LastPrice, 5 * 60 * 1000 , connection.cancellationToken);
                    Task.Run(() => connection.SendPacketAsync(
                                    WebLastPrice.GenerateReadResponse(lst, (int)partition, inSync: true), Priority.Low));

                    // A false result means no confirmation arrived in time. The partition is then
                    // left unrecorded and an error is returned.
                    var SyncDone = await waiter.WaitForSyncDonePacket();
                    if (SyncDone == false)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "WaitForSyncDonePacket timeOut");
                        return ret;
                    }

                    ret.throwExceptionIfError();

                    // Reached only after confirmation, so a partition is marked synced only once
                    // the client acknowledged it.
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.LastPrice, syncing, connection));
                }

            }
            catch (OperationCanceledException ex)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Like Sync2Client, this sends a sync-done response on every exit path, here once
                // per partition call.
                Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default , connection));
            }
            return ret;
        }

    }
}
