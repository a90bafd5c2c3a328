/*
 * Delivers a department's attendance log records to connected clients, either as a single live
 * push or as a partition-by-partition sync. Sync2ClientAsync asks the repository for partition ids
 * and hands each batch to SyncPartitionsAsync, which runs SyncPartitionAsync calls with a cap on
 * how many are in flight. It then queries again for partitions it has not yet seen, until none are
 * new. Each partition sync loads its records, filters them through ApplyAccessAsync, attaches
 * device info, sends a read response, waits for the client's sync-done packet and then records the
 * partition as synced. Send2ClientOnlineAsync pushes one record to every live attendance
 * connection of the device's department, and CreateMessageToSupporter turns a save result into a
 * text report.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.TransferLayer;
using Server.Core.Assistance;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using System.Runtime.CompilerServices;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// The class keeps no instance fields, so the one shared instance exposed below can serve every
    /// connection at once.
    /// </summary>
    public class ClsAttendaceLogOnPerson:IEntity<WebAttendanceLogOnPerson>
    {
        /// <summary>
        /// Returns null when the connection is not in the attendance family, and otherwise a list
        /// copy of the input (a null input stays null). Nothing is awaited, so it completes
        /// synchronously. SyncPartitionAsync treats a null or empty result as nothing to send.
        /// </summary>
        public async Task<List<WebAttendanceLogOnPerson>>ApplyAccessAsync(IEnumerable<WebAttendanceLogOnPerson>lst,IClsConnectionData connection)
        {
            if (!connection.IsAttendanceFamily)
            {
                return null;
            } 
            return lst?.ToList();
        } 

        /// <summary>
        /// The explicit static constructor stops the runtime from initializing this holder early,
        /// so the shared instance is created once, on the first read of
        /// ClsAttendaceLogOnPersonInstance.
        /// </summary>
        class NestedAttendaceLogOnPerson
        {
            static NestedAttendaceLogOnPerson() { }
            internal static readonly ClsAttendaceLogOnPerson AttendaceLogOnPersonInstance = new ClsAttendaceLogOnPerson();
        }
        public static ClsAttendaceLogOnPerson ClsAttendaceLogOnPersonInstance { get { return NestedAttendaceLogOnPerson.AttendaceLogOnPersonInstance; } }

        /// <summary>
        /// Builds the report in a fixed order: information lines, error lines, department id, a
        /// failure or success marker, then device and record details. Line marks how far the build
        /// got, for the error log; on an exception the partial text plus the exception message is
        /// still returned.
        /// </summary>
        public static string CreateMessageToSupporter(WebAttendanceLogOnPerson attRecord, WebAttendanceDeviceInfo device, ReturnedSaveFuncInfo ret)
        {
            StringBuilder sb = new StringBuilder(100000); int Line = 0;

            try
            {
                Line = 1;
                foreach (string strinfo in ret.InformationList)
                    sb.AppendLine(strinfo);

                Line = 5;
                foreach (string strinfo in ret.ErrorList)
                    sb.AppendLine(strinfo);

                Line = 10;
                // With a null device the null-conditional yields null, so the fallback tag is
                // written instead of an id.
                sb.AppendLine("DepId_" + (device?.DepId.ToString() ?? "#دپارتمان_تعریف_نشده_است"));

                Line = 110;
                // A missing device counts as failure even when ret holds no errors, because a null
                // device gives Guid.Empty. For example, a clean ret with device null still gets
                // the ❌ line.
                if (ret.HasError || (device?.Guid ?? Guid.Empty) == Guid.Empty)
                {
                    Line = 111;
                    sb.AppendLine("❌ " + ret.GetErrorMessage() + " ❌");
                    Line = 112;
                }
                else
                {
                    Line = 113;
                    sb.AppendLine("✅#ثبت_موفق_تردد");
                    Line = 114;
                }
                Line = 20;

                sb.AppendLine("Model :" + (device?.TerminalTypeString ?? "UnKnow"));
                sb.AppendLine("------------------------------------------");

                sb.AppendLine("Device  #Serial is=> " + device?.SerialIdString);
                sb.AppendLine("DepartmantNmae :" + device?.DepName);
                Line = 25;
                // attRecord is not null-checked, so a null record throws here and is caught with
                // Line still at 25.
                sb.AppendLine($"The #UserId => {attRecord.UserId}");
                sb.AppendLine("Action : #Action=>  " + attRecord.AttendanceStatus);
                sb.AppendLine($"Time In/Out is=> {attRecord.LogTime}");
                sb.AppendLine($"Action Code is=> {attRecord.ActionInt}");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"Line:{Line}");
                sb.AppendLine("Exception on CreateMessage for supporter:" + ex.Message);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Chooses connections with the device's DepId that are in the attendance family, builds
        /// the packets once, and sends them to each one that is not disposed. The returned info
        /// lists the connections targeted, not whether delivery succeeded. A null device throws
        /// inside the filter when it is first enumerated, and that exception is recorded in ret.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Send2ClientOnlineAsync(WebAttendanceLogOnPerson attRecord, WebAttendanceDeviceInfo device)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
               var conns = ConnectionManager.Instance.GetAllConnectionsData()
                    ?.Where(p => p.DepId == device.DepId && p.IsAttendanceFamily);

                ret.AddInformation($"لیست کانکشنهایی که داده برایشان ارسال شده است=>");

                if (conns != null && conns.Any())
                {
                    var packets = WebAttendanceLogOnPerson.GenerateReadResponse(new List<WebAttendanceLogOnPerson>() { attRecord}, device,0, false);

                    foreach (ClsConnectionData conn in conns)
                    {
                        // A null connection is skipped the same way as a disposed one.
                        if (conn?.IsDisposed ?? true) continue;

                        ret.AddInformation($"Department Id : {device.DepId}=>sending Data Attendance To connection By UserName :({conn.Username}"
                            + $"//IsOwnedConnection:{conn.IsOwnedConnection}) ...");

                        // The send is not awaited, so a failure while sending never reaches the
                        // catch below.
                        conn.SendPacketAsync(packets);
                    }
                }
                else
                {
                    ret.AddInformation("there is no active connection for this department!");
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Returns a Duplicate state at once for a null or disposed connection. GetSyncInfoAsync is
        /// awaited before any partition query. totalPartitions holds every id already handed out,
        /// so each later query syncs only new ids. For example, a first query of [1,2,3] and then
        /// [2,4] syncs only 4; if the next query returns [4], it filters to empty and the loop
        /// ends. The bool from SyncPartitionsAsync is ignored, so a failed batch does not stop the
        /// loop.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection,string ConnectionUniqueId,short maxParalel = 10)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo(); 

            try
            {
                if (connection?.IsDisposed ?? true)
                {
                    ret.AddReturnedValue(ReturnedState.Duplicate,"connection is disposed");
                    return ret;
                }

                await connection.GetSyncInfoAsync(); 

                List<int> totalPartitions = new List<int>();

                if (connection.cancellationToken.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                List<int> partitions; 
                partitions = await Initializer.Dal.AttendaceLogOnPersonRepository.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);

                if (connection.cancellationToken.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                if (partitions != null && partitions.Any())
                {
                    totalPartitions.AddRange( partitions);

                    while (partitions!= null && partitions.Any() )
                    {
                        // The loop continues only while the connection is live and not cancelled;
                        // otherwise it returns a Duplicate state.
                        if (connection!=null && !connection.IsDisposed && !connection.cancellationToken.IsCancellationRequested) 
                        { }
                        else
                        {
                            ret.AddReturnedValue(ReturnedState.Duplicate,"connection is disposed or cancellRequsted");
                            return ret;
                        }

                        if (connection.cancellationToken.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                        await SyncPartitionsAsync(partitions,connection,ConnectionUniqueId, maxParalel);
                        if (connection.cancellationToken.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                        partitions = await Initializer.Dal.AttendaceLogOnPersonRepository.GetPartitionsAsync(connection.DepId,connection.HashId, connection.cancellationToken);

                        if (connection.cancellationToken.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                        // Removes ids that were already synced in this run. A partition that timed
                        // out is therefore not retried, even if the repository reports it again.
                        partitions = partitions?.Where(x => totalPartitions!=null && !totalPartitions.Contains(x)).ToList();
                        if (partitions != null) totalPartitions.AddRange(partitions);
                        if (connection.cancellationToken.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                    }
                } 
                 
            }
            catch(OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);

            }
            finally
            { 
                // finally also runs on the early returns inside try, so the sync-done response
                // goes out in the background whenever ret ends without an error, including when
                // there were no partitions at all.
                if (!ret.HasError)
                    Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? CancellationToken.None, connection)); 
            }

            return ret;
        }

        /// <summary>
        /// Caps concurrency: once maxParalel tasks are pending, it awaits whichever finishes first
        /// and removes it before starting the next. With maxParalel 10, the 11th partition starts
        /// only after one of the first ten completes. With zero or a negative value, each task is
        /// awaited before the next starts. On cancellation it returns false without awaiting the
        /// tasks already started.
        /// </summary>
        private async Task<bool> SyncPartitionsAsync(List<int> partitions,ClsConnectionData connection,string ConnectionUniqueId,short maxParalel)
        {
            try
            {
                if (partitions == null || partitions?.Count<=0) return true;
                List<Task> tasks = new List<Task>();

                foreach (int cctIdItem in partitions)
                {
                    // The id is cast without a check; the default unchecked context wraps values
                    // outside the short range.
                    short cctId = (short)cctIdItem;

                    if (connection.cancellationToken.IsCancellationRequested) return false;
                    tasks.Add(SyncPartitionAsync(cctId, connection));
                    if (connection.cancellationToken.IsCancellationRequested) return false;

                    if (tasks.Count >= maxParalel)
                    {
                        tasks.Remove(await Task.WhenAny(tasks));
                    }
                }
                if (connection.cancellationToken.IsCancellationRequested) return false;

                await Task.WhenAll(tasks);

                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Flow for one partition: load its records, filter them by access, look up device info,
        /// send the response, wait for the client's acknowledgement, then save the sync time.
        /// CallerMemberName and CallerFilePath carry the caller into the error log.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "")
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            int Line = 0;
            
            try
            {
                // The timestamp is taken before the records are read, and it is the time passed to
                // SaveSyncedAsync.
                DateTime dtJustSyncTime = DateTime.Now;
                Line = 1;
                if (connection.cancellationToken.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                Line = 2;
                if (Initializer.Dal == null) { await ret.AddReturnedValueAsync(ReturnedState.HasNull, $"Server.Core.Assistance.Initializer.Dal is null"); return ret; }
                var lst = await (Initializer.Dal.AttendaceLogOnPersonRepository?.GetAllAsync(
                   connection.DepId,connection.HashId,partition, connection.cancellationToken));

                Line = 3;
                if (lst == null || !lst.Any()) { await ret.AddReturnedValueAsync(ReturnedState.HasNull, $"lst is null or empty"); return ret; }

                Line = 4;
                lst = await ApplyAccessAsync(lst,connection);
                
                Line = 5;
                if (lst == null || !lst.Any()) { await ret.AddReturnedValueAsync(ReturnedState.HasNull, $"lst is null or empty"); return ret; }

                Line = 6;
                if (connection.cancellationToken.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                #region GetDeviceInfo
                // Device info for the response comes from the first record's DeviceGuid only.
                var retDevices =await Initializer.Dal.AttendanceDeviceInfoRepository.GetByGuidAsync(lst.FirstOrDefault().DeviceGuid);
                var device = retDevices.value;
                #endregion

                Line = 7;
                // Waits on this connection's context, hash id and partition for the attendance
                // entity, with a timeout of 5 * 60 * 1000 = 300,000 ms (five minutes) and the
                // connection's token. It is created before the send below, so it is in place when
                // the reply arrives.
                using var transferManager = new SyncDoneWaiter(connection.ContextGuid,connection.HashId,partition,EntityPart.AttendaceLogOnPerson,5 * 60 * 1000,connection.cancellationToken);

                #region GetDevice List
                Line = 8;
                var lstDevices = (await Initializer.Dal.AttendanceDeviceInfoRepository.GetAllAsync(connection.DepId))?.value; 

                if (lstDevices?.Any() == true)
                {
                    foreach (var item in lst)
                    {
                        // SingleOrDefault throws if two devices share a Guid, which falls into the
                        // general catch. A record with no matching device keeps its current
                        // DeviceInfo.
                        var lstItem = lstDevices.SingleOrDefault(q => q.Guid == item.DeviceGuid);
                        if (lstItem != null)
                            item.DeviceInfo = lstItem;
                    }
                }
                #endregion 

                // The send runs on the thread pool and is not awaited; the acknowledgement wait
                // below is what decides the outcome.
                Task.Run(() => connection.SendPacketAsync(WebAttendanceLogOnPerson.GenerateReadResponse(lst,device,partition,true)));
                Line = 9;
                // On timeout the partition is not saved as synced.
                if (!(await transferManager.WaitForSyncDonePacket()))
                {
                    Line = 10;
                    await ret.AddReturnedValueAsync(ReturnedState.HasNull,$"attendance logOnPerson WaitForSyncDonePacket timeOut");
                    Line = 11;
                    return ret;
                }
                else
                {
                    Line = 12;
                    if (lst.Any())
                    {
                        Line = 13;
                        ReturnedSaveFuncInfo retUpdate = ret;
                        // Merges the result of SaveSyncedAsync into ret under the SaveSuccessfully
                        // state.
                        await retUpdate.AddReturnedValueAsync(
                            await Initializer.Dal.Sync.SaveSyncedAsync( partition,EntityPart.AttendaceLogOnPerson,dtJustSyncTime,connection),
                            ReturnedState.SaveSuccessfully, "SyncPartitionAsync");
                        retUpdate = null;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                return ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex,$"#Line_{Line}"+"\r\nmemberName is "+memberName +" and sourceFilePath =" +sourceFilePath); 
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on every exit path of this method, including empty lists, timeouts and
                // errors, so one sync-done response is sent per partition, in addition to the one
                // Sync2ClientAsync sends.
                Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? CancellationToken.None, connection));
            }
             
            return ret;
        }

    }


}
