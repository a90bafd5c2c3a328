/*
 * Handles last-price records on the hub in two ways: it saves a client's batch and passes it on to
 * other clients, and it pushes stored last prices to one client partition by partition. On save,
 * the batch is written through the repository for the sender's department. A save response goes
 * back to the sender, and the same items go to other eligible connections in that department after
 * the access filter. Sync2Client reads partition ids, syncs them with bounded concurrency, then
 * re-reads and repeats for ids missing from the first read. Each partition is recorded as synced
 * only after the client confirms it with a sync-done packet.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Events;
using PacketParser.TransferLayer;
using ServerHub.Connection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ServerHub.Dal
{
    public class ClsLastPrice : Server.Core.IEntity<WebLastPrice>
    {
        /// <summary>
        /// Lazy with its default constructor builds the one shared instance the first time Instance
        /// is read.
        /// </summary>
        private static Lazy<ClsLastPrice> instance = new Lazy<ClsLastPrice>();
        public static ClsLastPrice Instance => instance.Value;

        /// <summary>
        /// Access filter used by both the broadcast and the sync paths. A connection outside the
        /// accounting family gets null, which both callers treat as nothing to send. Any other
        /// connection receives the list unchanged.
        /// </summary>
        public async Task<IEnumerable<WebLastPrice>> ApplyAccessAsync(IEnumerable<WebLastPrice> lst,
            Server.Core.Connection.IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily) return null;
            return lst;
        }

        public async Task LastPriceInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebLastPrice> e)
        {
            using (PacketParser.Entities.JaegerMonitor jMonitor = new PacketParser.Entities.JaegerMonitor())
                try
                {
                    // The packet is marked as processed before any validation, so it is marked
                    // even when the save below fails or throws.
                    PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebLastPrice,
                        1, true);
                    if (e.ConnectionData != null && e.Connection != null)
                    {
                        // A DepId of zero or less throws here, and the catch below only logs it,
                        // so nothing is saved and no save response is sent.
                        if ((e.Connection?.DepId ?? 0) <= 0) throw new Exception("DepId is not valid" + e.ToString());
                        PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret =
                            await Initializer.Dal.LastPriceRepository.SaveAllAsync(e.ConnectionData,
                                e.Connection?.DepId ?? 0,
                                e.Connection?.cancellationToken ?? default(CancellationToken));
                        SaveResponse saveResponse = new SaveResponse()
                        {
                            PartitionId = e.PartitionId,
                            SaveResultStatus = ret.HasError,
                            Message = ret.ErrorMessage
                        };
                        // The sender is looked up again by its unique id, so the response is
                        // dropped if that connection is no longer registered.
                        ClsConnectionData c = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                        if (c != null)
                        {
                            List<Packet> p = WebLastPrice.GenerateSaveResponse(new List<SaveResponse>() { saveResponse },
                                e.PacketReferenceId);
                            c.SendPacketAsync(p);
                        }

                        // Broadcasting happens only for a non-empty batch. Targets are connections
                        // of the same department with a different HashId whose source is one of
                        // the listed kinds.
                        if ((e.ConnectionData?.Count ?? 0) > 0)
                        {
                            List<ClsConnectionData> l = ConnectionManager.GetConnectionsData(e.Connection.DepId)
                                ?.Where(p => p?.HashId != e.Connection.HashId && (p?.Source == ENSource.BackOffice ||
                                                                                  p?.Source == ENSource.BOReport ||
                                                                                  p?.Source == ENSource.HrpStart ||
                                                                                  p?.Source == ENSource.HrpEnd ||
                                                                                  p?.Source == ENSource.RWGateway ||
                                                                                  p?.Source == ENSource.Warehouse ||
                                                                                  p?.Source == ENSource.MobileGateway ||
                                                                                  p?.Source == ENSource.BOReportScript))
                                .ToList();
                            if (l != null)
                            {
                                foreach (ClsConnectionData clsConnectionData in l)
                                {
                                    // Also skips null and disposed entries, clients below version
                                    // 8, and the sender matched by Guid, on top of the HashId
                                    // filter above.
                                    if (clsConnectionData == null || clsConnectionData.IsDisposed ||
                                        clsConnectionData.ClientVersion < 8 ||
                                        e.ConnectionUniqueId == clsConnectionData.Guid) continue;
                                    IEnumerable<WebLastPrice> items =
                                        await ApplyAccessAsync(e.ConnectionData, clsConnectionData);
                                    // Uses partition 0 and false here, while the sync path passes
                                    // the real partition and true.
                                    if (items != null && items.Any())
                                        clsConnectionData
                                            .SendPacketAsync(WebLastPrice.GenerateReadResponse(items, 0, false),
                                                Priority.Normal);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Every failure, including the DepId check, ends here: it is logged and the
                    // handler still completes normally.
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
        }

        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> Sync2Client(ServerHub.Connection.ClsConnectionData connection, string ConnectionUniqueId, short maxParalel = 10)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            // _line is a progress marker written into the error log. For example, an exception
            // thrown by GetSyncInfoAsync is logged with "Line:2".
            int _line = 0;
            try
            {
                // Clients below version 8 and department 908 get an empty, error-free result
                // without any syncing. Because the return sits inside try, the finally still sends
                // sync-done.
                if(connection.ClientVersion <8)
                {
                    return ret;
                }
                if (connection.DepId == 908)
                {
                    return ret;
                }
                _line = 1;
                connection?.cancellationToken.ThrowIfCancellationRequested();
                _line = 2;
                var syncInformation = await connection.GetSyncInfoAsync();
                if (syncInformation == null)
                {
                    // Missing sync info is reported as a cancelled-token error, not as an
                    // exception.
                    return ret.AddErrorTokenIsCancelled();
                }
                _line = 21;
                // Only the first partition read is stored here. Later reads are filtered against
                // it, so with a first read of {1,2,3} and a re-read of {1,2,3,4}, the next pass
                // syncs only {4}. The loop stops once a re-read holds nothing beyond the first
                // read.
                var totalPartitions = new List<short>();
                _line = 22;
                var partitions = Initializer.Dal.LastPriceRepository.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                _line = 23;
                if (partitions != null && partitions.Any())
                {
                    _line = 24;
                    totalPartitions.AddRange(partitions);
                    _line = 25;
                    do
                    {
                        // Checked at the top of every pass, so a connection that is disposed or
                        // cancelled mid-sync stops further passes with a Failed entry.
                        if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        {
                            ret.AddReturnedValue(PacketParser.Entities.ReturnedState.Failed, "connection is disposed or cancellRequsted");
                            return ret;
                        }
                        _line = 26;
                        // The bool result is ignored; per-partition failures are only logged
                        // inside the callee.
                        await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel);
                        _line = 27;
                        partitions = Initializer.Dal.LastPriceRepository.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                        _line = 28;
                        partitions = partitions?.Where(x => totalPartitions != null && !totalPartitions.Contains(x))?.ToList();
                        _line = 29;
                    } while (partitions != null && partitions.Any());
                    _line = 30;
                }
                _line = 31;
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "Line:" + _line);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on every exit path, including the early returns, so the client is always
                // sent a sync-done after this call.
                ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
            }
            return ret;
        }

        /// <summary>
        /// Keeps at most maxParalel partition syncs in flight. With maxParalel 10 and 25
        /// partitions, adding the 10th task waits for any one task to finish and removes it before
        /// the loop continues. A value of 1 or less makes the syncs run one at a time. Cancellation
        /// is rethrown to Sync2Client; any other exception is logged and gives false.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(IEnumerable<Int16> partitions, ServerHub.Connection.ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            try
            {
                CancellationTokenSource token = new CancellationTokenSource();
                if (partitions == null || partitions?.Count() <= 0) return true;
                List<Task> tasks = new List<Task>();
                foreach (short partition in partitions)
                {
                    tasks.Add(SyncPartitionAsync(partition, connection));
                    if (tasks.Count >= maxParalel) tasks.Remove(await Task.WhenAny(tasks));
                }
                await Task.WhenAll(tasks);
                return true;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Syncs one partition: read it, filter it for the connection, send it, wait for the
        /// client's confirmation, then record the partition as synced. A partition that is empty,
        /// or empty after filtering, is recorded as synced without sending anything.
        /// </summary>
        private async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ServerHub.Connection.ClsConnectionData connection)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                if (connection?.IsDisposed ?? true)
                {
                    ret.AddReturnedValue(PacketParser.Entities.ReturnedState.Failed, "connection is disposed");
                    return ret;
                }
                // The timestamp is taken before the read and passed to SaveSyncedAsync as the sync
                // time for this partition.
                DateTime syncing = DateTime.Now;
                connection.cancellationToken.ThrowIfCancellationRequested();
                IEnumerable<PacketParser.Entities.WebLastPrice> lst =
                    await Initializer.Dal?.LastPriceRepository?.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken);
                if (lst == null || lst?.Count() <= 0)
                {
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.WebLastPrice, syncing, connection));
                    return ret;
                }
                lst = await ApplyAccessAsync(lst, connection);
                if (lst == null || lst?.Count() <= 0)
                {
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.WebLastPrice, syncing, connection));
                    return ret;
                }

                connection.cancellationToken.ThrowIfCancellationRequested();
                // The waiter is created before the packet is sent. It is keyed by HashId,
                // partition and entity, with 300000 as its limit, and honours the connection's
                // token.
                SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, partition, EntityPart.WebLastPrice, 300000, connection.cancellationToken);
                connection.SendPacketAsync(WebLastPrice.GenerateReadResponse(lst, partition, true),
                          enPriority: Priority.Low);

                // On timeout the partition is not recorded as synced, so it stays unsynced in the
                // stored state.
                if (!await waiter.WaitForSyncDonePacket())
                {
                    ret.AddReturnedValue(PacketParser.Entities.ReturnedState.Failed, "WaitForSyncDonePacket timeOut");
                    return ret;
                }
                // Reached only after the client has confirmed this partition.
                ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync((int)partition, EntityPart.WebLastPrice, syncing, connection));
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Sends a sync-done after each partition as well as at the end of Sync2Client. Any
                // failure in this send is swallowed, so it cannot replace the result or the
                // rethrown cancellation.
                try
                {
                    ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }
                catch { }
            }
            return ret;
        }
    }
}
