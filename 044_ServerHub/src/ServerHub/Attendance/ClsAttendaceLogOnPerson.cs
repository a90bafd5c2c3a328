/*
 * Delivers attendance log records from the hub to attendance clients. It either pushes one new
 * record live, or runs a full sync for one connection, partition by partition.
 * Send2ClientOnlineAsync forwards a record to an external API in the background. It then sends the
 * same packet to every live attendance connection of the device's department. Sync2ClientAsync
 * keeps asking the repository for partitions and hands each new batch to SyncPartitionsAsync,
 * which runs SyncPartitionAsync calls under a concurrency cap. Each partition is read, passed
 * through ApplyAccessAsync, sent, acknowledged by the client and then saved as synced.
 * CreateMessageToSupporter turns a save result, the record and the device into a text report.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Enums;
using PacketParser.Extensions;
using PacketParser.Interfaces;
using PacketParser.TransferLayer;
using PacketParser.ValueObject;
using ServerHub.Connection;
using ServerHub.Dal;
using ServerHub.SMS;
using Server.Core;
using Server.Core.Connection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ServerHub.Attendance
{
    public class ClsAttendaceLogOnPerson : IEntity<WebAttendanceLogOnPerson>
    {
        /// <summary>
        /// Returns the list unchanged for attendance-family connections and null for any other.
        /// SyncPartitionAsync treats null like an empty list: it saves the partition as synced
        /// without sending anything.
        /// </summary>
        public async Task<IEnumerable<WebAttendanceLogOnPerson>> ApplyAccessAsync(IEnumerable<WebAttendanceLogOnPerson> lst, IClsConnectionData connection)
        {
            if (!connection.IsAttendanceFamily)
                return null;

            return lst;
        }

        #region Instance

        /// <summary>
        /// معرفی نمونه کلاس
        /// </summary>
        public static ClsAttendaceLogOnPerson ClsAttendaceLogOnPersonInstance => NestedAttendaceLogOnPerson.AttendaceLogOnPersonInstance;
        #endregion

        /// <summary>
        /// Builds a multi-line report in this order: information lines, error lines, the
        /// department, a success or failure marker, then device and record details. Any exception
        /// is logged with the last progress marker and appended to the text, so a partial report is
        /// still returned.
        /// </summary>
        public static string CreateMessageToSupporter(WebAttendanceLogOnPerson attRecord, WebAttendanceDeviceInfo device, ReturnedSaveFuncInfo ret)
        {
            StringBuilder sb = new StringBuilder();
            // Progress marker only. Its value goes to the error log to show which step threw.
            int line = 0;
            try
            {
                line = 1;

                foreach (string item in ret.InformationList)
                    sb.AppendLine(item);

                line = 5;

                foreach (string item in ret.ErrorList)
                    sb.AppendLine(item);

                line = 10;

                // With no device, a placeholder tag is printed in place of the department id.
                sb.AppendLine("DepId_" + (device?.DepId.ToString() ?? "#دپارتمان_تعریف_نشده_است"));

                line = 110;

                // A missing device, or one whose Guid is empty, counts as failure even when ret
                // reports no error.
                if (ret.HasError || (device?.Guid ?? Guid.Empty) == Guid.Empty)
                {
                    line = 111;
                    sb.AppendLine("❌ " + ret.ErrorMessage + " ❌");
                    line = 112;
                }
                else
                {
                    line = 113;
                    sb.AppendLine("✅#ثبت_موفق_تردد");
                    line = 114;
                }

                line = 20;

                sb.AppendLine("Model :" + (device?.TerminalTypeString ?? "UnKnow"));
                sb.AppendLine("------------------------------------------");
                sb.AppendLine("Device  #Serial is=> " + device?.SerialIdString);
                sb.AppendLine("DepartmantNmae :" + device?.DepName);
                line = 25;
                sb.AppendLine(string.Format("The #UserId => {0}", attRecord.UserId));
                sb.AppendLine("Action : #Action=>  " + attRecord.AttendanceStatus);
                sb.AppendLine(string.Format("Time In/Out is=> {0}", attRecord.LogTime));
                sb.AppendLine(string.Format("Action Code is=> {0}", attRecord.ActionInt));
            }
            catch (Exception ex)
            {
                _ = PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, string.Format("Line:{0}", line));
                sb.AppendLine("Exception on CreateMessage for supporter:" + ex.Message);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Pushes one saved record to every open attendance connection of the device's department.
        /// Returns a log of the connections targeted. Sends are not awaited, so a result without
        /// errors only means the sends were started.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Send2ClientOnlineAsync(WebAttendanceLogOnPerson attRecord, WebAttendanceDeviceInfo device)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // The third-party forwarding runs detached, and its outcome never reaches ret.
                _ = Task.Run(() => Sybenix.AttendanceThirdPartyClient.SendAttendanceLogAsync(attRecord, device));


                // Only connections flagged as attendance-family and belonging to the device's
                // department receive the record.
                IEnumerable<ClsConnectionData> connections = ConnectionManager.GetAllConnectionsData()?.Where(p => p.DepId == device.DepId && p.IsAttendanceFamily);
                ret.AddInformation("لیست کانکشنهایی که داده برایشان ارسال شده است=>");

                if (connections != null && connections.Any())
                {
                    // Built once and shared by all recipients. This passes partition 0 and false,
                    // whereas the sync path passes the real partition and true.
                    List<PacketParser.Packet> pack = WebAttendanceLogOnPerson.GenerateReadResponse(new List<WebAttendanceLogOnPerson>() { attRecord }, device, 0, false);
                    foreach (ClsConnectionData connection in connections)
                    {
                        // Null or disposed connections in the snapshot are skipped without any log
                        // line.
                        if (connection?.IsDisposed == false)
                        {
                            ret.AddInformation(string.Format("Department Id : {0}=>sending Data Attendance To connection By UserName :({1}", device.DepId, connection.Username) + string.Format("//IsOwnedConnection:{0}) ...", connection.IsOwnedConnection));
                            _ = connection.SendPacketAsync(pack, Priority.High);
                        }
                    }
                }
                else
                    ret.AddInformation("there is no active connection for this department!");

            }
            catch (Exception ex)
            {
                _ = PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Fetches partitions, syncs them, then fetches again, processing only partitions not yet
        /// seen in this call until a fetch adds nothing new. Example: the first fetch returns
        /// {1,2}; after syncing, a fetch returning {1,2,3} runs only {3}; the next fetch of {1,2,3}
        /// adds nothing, so the loop ends. The finally block sends a sync-done response after both
        /// success and failure.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection, string ConnectionUniqueId, short maxParalel = 10)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor("Sync2ClientAsync");

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (connection?.IsDisposed ?? true)
                {
                    ret.AddReturnedValue(ReturnedState.Failed, "connection is disposed");
                    return ret;
                }

                SyncInformation syncInfo = await connection.GetSyncInfoAsync();

                List<short> totalPartitions = new List<short>();
                List<short> partitions = Initializer.Dal.AttendaceLogOnPersonRepository.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                if (partitions != null && partitions.Any())
                {
                    totalPartitions.AddRange(partitions);
                    while (partitions != null && partitions.Any())
                    {
                        // Checked between rounds, so a dropped or cancelled connection stops later
                        // batches. A batch already running relies on its own cancellation checks.
                        if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                        {
                            ret.AddReturnedValue(ReturnedState.Failed, "connection is disposed or cancellRequsted");
                            return ret;
                        }

                        // The bool result is discarded, so a failed batch does not stop later
                        // rounds.
                        _ = await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel);

                        partitions = Initializer.Dal.AttendaceLogOnPersonRepository.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                        // Drops partitions already handled, so a partition the repository still
                        // lists is not synced twice in one call.
                        partitions = partitions?.Where(x => totalPartitions != null && !totalPartitions.Contains(x)).ToList();
                        totalPartitions.AddRange(partitions ?? new List<short>());
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                _ = PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            finally
            {
                _ = ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
            }

            return ret;
        }

        /// <summary>
        /// Starts one SyncPartitionAsync per partition but keeps at most maxParalel running. Once
        /// the list reaches the cap, it waits for any one task to finish and removes it before
        /// starting the next. With maxParalel of 1 or less, each partition finishes before the next
        /// starts. Cancellation is rethrown; other errors are logged and reported as false.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
        {
            CancellationTokenSource monitor = new CancellationTokenSource();

            try
            {
                if (partitions != null && partitions.Count > 0)
                {
                    var Tasks = new List<Task>();

                    foreach (short partition in partitions)
                    {
                        Tasks.Add(SyncPartitionAsync(partition, connection));
                        if (Tasks.Count >= maxParalel)
                        {
                            // Awaiting WhenAny returns the finished task without rethrowing its
                            // exception. Tasks still in the list rethrow through WhenAll below.
                            var finishedTaskResult = Task.WhenAny(Tasks);

                            _ = Tasks.Remove(await finishedTaskResult);
                        }
                    }

                    await Task.WhenAll(Tasks);
                }

                return true;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _ = PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Syncs one partition: it reads the records, filters them, sends them as one packet and
        /// waits for the client's sync-done reply before saving the partition as synced. A
        /// partition that is empty, or empty after filtering, is still saved as synced. A timeout
        /// leaves the partition unsaved.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor("SyncPartitionAsync");

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Captured before the read, so the saved sync time marks when this read began.
                DateTime syncing = DateTime.Now;

                connection.cancellationToken.ThrowIfCancellationRequested();
                IEnumerable<WebAttendanceLogOnPerson> lst = Initializer.Dal?.AttendaceLogOnPersonRepository?.GetAll(connection.DepId, connection.HashId, partition, connection.cancellationToken);
                if (lst == null || lst?.Count() <= 0)
                {
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.AttendaceLogOnPerson, syncing, connection));
                    return ret;
                }

                IEnumerable<WebAttendanceLogOnPerson> deletedLst = lst;

                lst = await ApplyAccessAsync(lst, connection);
                if (lst == null || lst?.Count() <= 0)
                {
                    ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.AttendaceLogOnPerson, syncing, connection));
                    return ret;
                }

                connection.cancellationToken.ThrowIfCancellationRequested();

                // The device of the first record is used for the whole batch.
                WebAttendanceDeviceInfo device = (await Initializer.Dal?.AttendanceDeviceInfoRepository.GetByGuidAsync(lst.FirstOrDefault().DeviceGuid)).value;

                // Created before the packet is sent. The limit 5 * 60 * 1000 equals 300000.
                SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.AttendaceLogOnPerson, 5 * 60 * 1000, connection.cancellationToken);

                var sb = WebAttendanceLogOnPerson.GenerateReadResponse(lst, device, partition, true);

                _ = connection.SendPacketAsync(sb);

                bool isSyncWaiterCompleted = await waiter.WaitForSyncDonePacket();
                // On timeout, the partition is returned as failed without being saved as synced.
                if (!isSyncWaiterCompleted)
                {
                    ret.AddReturnedValue(ReturnedState.Failed, "attendance logOnPerson WaitForSyncDonePacket timeOut");
                    return ret;
                }

                ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.AttendaceLogOnPerson, syncing, connection));

            }
            catch (OperationCanceledException)
            {
                // Cancellation passes up through SyncPartitionsAsync to Sync2ClientAsync, which
                // records it as an exception result.
                throw;
            }
            catch (Exception ex)
            {
                _ = PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // A sync-done response goes out after every partition attempt, in addition to the
                // one Sync2ClientAsync sends at the end.
                _ = ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
            }

            return ret;
        }

        private class NestedAttendaceLogOnPerson
        {
            // Explicit static constructor to tell C# compiler
            // not to mark type as beforeFieldInit
            static NestedAttendaceLogOnPerson()
            {
            }

            /// <summary>
            /// Built on the first read of ClsAttendaceLogOnPersonInstance and shared by every
            /// caller after that.
            /// </summary>
            internal static readonly ClsAttendaceLogOnPerson AttendaceLogOnPersonInstance = new ClsAttendaceLogOnPerson();
        }
    }
}
