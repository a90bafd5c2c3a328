/*
 * Pushes installment data from the server to one client connection. If the client's sync info asks
 * for a reset, the full list of guids is sent and a confirmation is awaited. After that, pending
 * partitions are synced with a bounded number running in parallel. For each partition, deleted or
 * cancelled records are sent first, then the remaining records. The time is saved as synced only
 * after the client confirms. All results are merged into ReturnedSaveFuncInfo objects, and the
 * overall outcome is written as one line to the caller's StringBuilder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using ServerHub.Connection;
using PacketParser.TransferLayer;
using ServerHub.Dal;
using System.Collections;

namespace ServerHub.Dal
{
    public partial class ClsAghsatAshkhas
    {
        #region Sync2Client

        /// <summary>
        /// شروع سینک داده ها به سمت کاربر
        /// اول خنوانی از بانک اطلاعاتی انجام می شود
        /// سپس لیست آن برای مقایسه به کاربر ارسال می شود
        /// کاربر با ارسال یک لیست جواب می دهد
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection, string ConnectionUniqueId, System.Text.StringBuilder sb, short maxParalel = 10)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor($"{nameof(Sync2ClientAsync)}");

            // Every outcome, including errors and cancellation, is collected in ret; the finally
            // block sends the sync-done response when there is a connection and logs the result to sb.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

           
            {
                try
                {

                    // Runs before the null check; a null connection passes here, then gets the
                    // error return, and the finally block skips the sync-done response.
                    connection?.cancellationToken.ThrowIfCancellationRequested();

                    if (connection == null || connection.IsDisposed)
                        return ret.AddError("connection isDisposed or SyncInfo is null!!");
                    // Virtual clients skip the sync entirely, but the finally block still sends
                    // them the sync-done response.
                    if (connection.Source == ENSource.VirtualClient) return ret;
                    PacketParser.Entities.SyncInformation syncInfo = await connection.GetSyncInfoAsync();
                    // This exception is caught below, logged and recorded as an error.
                    if (syncInfo == null) throw new NullReferenceException("connection.SyncInfo is null!!");
                    if (syncInfo.AghsatAshkhasReset)
                    {
                        // For a non-accounting connection ApplyAccessAsync returns null, so the
                        // reset is sent with an empty item list.
                        var lst = Initializer.Dal.AghsatAshkhas.GetAll(connection.DepId, connection.cancellationToken);

                        lst = await ApplyAccessAsync(lst, connection);
                        {
                            var lstResetItem = new List<PacketParser.EventArgs.SyncResetItem>(); ;
                            if (lst?.Count() > 0)
                                foreach (PacketParser.Entities.WebAghsatAshkhas item in lst)
                                    lstResetItem.Add(new PacketParser.EventArgs.SyncResetItem() { Guid = item.Guid });

                            // The waiter is created before the reset packet is sent, with a
                            // timeout value of 1000 * 60.
                            var resetwaiter = new SyncDoneWaiter(connection.HashId, partitionID: 0, EntityPart.AghsatAshkhas, 1000 * 60, connection.cancellationToken);
                            connection.SendPacketAsync(PacketParser.Entities.Sync.GenerateSyncReset(EntityPart.AghsatAshkhas, lstResetItem), Priority.High);
                            // The reset is marked done in the database only after the client
                            // confirms. A timeout adds an error, but partition sync still runs.
                            if (await resetwaiter.WaitForSyncDonePacket())
                            {
                                var retsave = await Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId,EntityPart.AghsatAshkhas, connection.cancellationToken);
                                ret.AddReturnedValue(retsave, ReturnedState.None);
                            }
                            else ret.AddError("timedOut on AghsatAshKhas sync");
                        }
                    }
                    // This list collects every partition handed to SyncPartitionsAsync, so later
                    // queries can drop the ones already handled.
                    var totalPartitions = new List<short>();

                    List<short> partitions = Initializer.Dal.AghsatAshkhas.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);

                    if (partitions != null && partitions.Any())
                    {
                        totalPartitions.AddRange(partitions);

                        // Partitions are queried again after each batch, and the repeat loop stops
                        // once a query brings back nothing new. Example: the first query gives
                        // [1,2]; the next gives [2,3], which filters to [3]; then [1,2,3] filters
                        // to empty and the loop ends.
                        while (partitions != null && partitions.Any())
                        {
                            totalPartitions.AddRange(partitions);
                            ret.AddReturnedValue(await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel), ReturnedState.None);
                            partitions = Initializer.Dal.AghsatAshkhas.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                            partitions = partitions?.Where(x => !totalPartitions.Contains(x))?.ToList(); //partition هایی که قبلا سینک شده اند را نباید دوباره سینک شوند
                        }
                    }
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // The sync-done response is sent without being awaited.
                    if (connection != null)
                        ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                    sb.AppendLine($"ShestAshkhasSyncResult:{!ret.HasError}");
                }
                return ret;
            }
        }

        /// <summary>
        /// Keeps at most maxParalel partition tasks in flight. Example with maxParalel 10 and 25
        /// partitions: adding the 10th through the 25th each waits for one task to finish, and
        /// WhenAll collects the 9 left at the end. A value of 1 or less runs the partitions one at
        /// a time.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection,string ConnectionUniqueId, short maxParalel)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

           
            {
                try
                {
                    List<Task<ReturnedSaveFuncInfo>> lst = new List<Task<ReturnedSaveFuncInfo>>();
                    if (partitions == null || partitions.Count <= 0) return ret;
                    foreach (short item in partitions)
                    {
                        lst.Add(SyncPartitionAsync(item, connection));

                        if (lst.Count >= maxParalel)
                        {
                            // Awaiting the finished task gives its result or rethrows its
                            // exception. A cancellation rethrown by SyncPartitionAsync ends up in
                            // the catch below.
                            Task<ReturnedSaveFuncInfo> tsk = await Task.WhenAny(lst);
                            ReturnedSaveFuncInfo retlst =await tsk;
                            ret.AddReturnedValue(retlst, ReturnedState.None);

                            lst.Remove(tsk);
                        }
                    }

                    var retlst1 = await Task.WhenAll(lst);
                    ret.AddReturnedValue(retlst1, ReturnedState.None);

                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);

                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// For one partition the sequence is: send deletions and wait for the delete reply, then
        /// send the records and wait for sync-done, then save the start time as the partition's
        /// synced time.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {

            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor($"{nameof(SyncPartitionAsync)}");

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
              
                    // This start time is what every success path saves as the synced time.
                    DateTime syncing = DateTime.Now;
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    PacketParser.Entities.SyncInformation syncInfo = await connection.GetSyncInfoAsync();
                    IEnumerable<WebAghsatAshkhas> lst = Initializer.Dal?.AghsatAshkhas?.GetAll(connection.DepId, connection.HashId, partition, connection.cancellationToken);
                    // An empty partition is saved as synced straight away.
                    if (lst == null || lst.Count() <= 0)
                    {
                        ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync((int)partition, EntityPart.AghsatAshkhas, syncing, connection), ReturnedState.None);
                        return ret;
                    }
                    /// ارسال فقط رکورد هایی که حذف شده اند
                    {
                        // Records found before access filtering but missing after it count as
                        // deletion candidates. A null filter result means there are no deletions.
                        IEnumerable<WebAghsatAshkhas> deletedLst = lst;
                        lst = await ApplyAccessAsync(lst, connection);
                        deletedLst = lst == null ? null : deletedLst?.Except(lst)?.ToList();
                        if (deletedLst?.Count() > 0)
                        {
                            // Only records reset after the client's last AghsatAshkhas sync time
                            // and marked Delete or Cancel are sent as deletions.
                            var dal = deletedLst?.Where(p => p.ResetTime > syncInfo.AghsatAshkhas && (p.ServerStatus == ServerStatusForClient.Delete || p.ServerStatus == ServerStatusForClient.Cancel))?.ToList();
                            deletedLst = dal;
                            if (deletedLst?.Count() > 0)
                            {
                                // The delete waiter uses a timeout value of 1000 * 10. Virtual
                                // clients get the full records; other clients get only the guids.
                                var deletedwaiter = new GetDeleteResponsePacket(connection.HashId, (int)partition, 1000 * 10, connection.cancellationToken, EntityPart.AghsatAshkhas);
                                //مرحله 3  ارسال پکت حذف به کاربر
                                if (connection.Source == ENSource.VirtualClient) connection.SendPacketAsync(PacketParser.Entities.WebAghsatAshkhas.GenerateDeleteRequest(deletedLst, (int)partition));
                                else connection.SendPacketAsync(PacketParser.Entities.WebAghsatAshkhas.GenerateDeleteRequest(deletedLst.Select(p => p.Guid),(int)partition));

                                connection.cancellationToken.ThrowIfCancellationRequested();
                                var delsaveret = await deletedwaiter.WaitForDeleteDonePacket();
                                // A delete timeout ends the partition with TimeOut only when
                                // ResetTimeFlag is set. Otherwise the records are still sent.
                                if (!delsaveret)
                                    if (Initializer.Dal.ResetTimeFlag)
                                    {
                                        ret.AddReturnedValue(ReturnedState.TimeOut, "DeleteWaiter TimeOut");
                                        return ret;

                                    }
                            }
                        }
                    }
                    // If access filtering left nothing to send, the partition is saved as synced.
                    if (lst == null || lst.Count() <= 0)
                    {
                        ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync((int)partition, EntityPart.AghsatAshkhas, syncing, connection), ReturnedState.None);
                        return ret;
                    }
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    // The waiter is created before the records are sent, with a timeout value of
                    // 1000 * 60 * 5.
                    SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, (int)partition, EntityPart.AghsatAshkhas, 1000 * 60 * 5, connection.cancellationToken);
                    connection.SendPacketAsync(PacketParser.Entities.WebAghsatAshkhas.GenerateReadResponse(lst, (int)partition, true));
                    // On timeout the synced time is not saved, so the partition stays pending and
                    // a later query can return it again.
                    if (!await waiter.WaitForSyncDonePacket())
                    {
                        ret.AddReturnedValue(ReturnedState.TimeOut, "WaitForSyncDonePacket timeOut");
                        return ret;
                    }
                    /// بروز رسانی زمان موفقیت آمیز سینک شدن قسمت آفس کاربر
                    /// در صورتی که این عمل انجام نشود استارت این قسمت مجددا درخواست تمام داده ها را از سرور می دهد
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync((int)partition, EntityPart.AghsatAshkhas, syncing, connection), ReturnedState.None);
                
            }
            catch (OperationCanceledException)
            {
              // The finally block runs before the cancellation reaches SyncPartitionsAsync.
              throw;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);

            }
            finally
            {
                // The sync-done response goes out on every exit from this method, including early
                // returns and cancellation, and Sync2ClientAsync sends one more at the end.
                ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
            }
            return ret;
        }

        #endregion
    }
}
