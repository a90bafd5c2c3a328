/*
 * Handles persons' leave records on the server. It saves leave records sent by a client, answers
 * with per-record save results and passes the saved rows on to other live connections of the same
 * department. A full sync pushes every stored record to one connection, partition by partition,
 * and waits for the client to acknowledge each record. A background loop sends reminder SMS
 * messages about unchecked leaves once per day. The class keeps no instance state: each method
 * works from its arguments and from the shared Initializer.Dal and ConnectionManager.Instance
 * objects.
 */
using System;
using System.Linq;
using System.Threading;
using Server.Core.Assistance;
using Server.Core.Attendance;
using System.Threading.Tasks;
using System.Collections.Generic;
using PacketParser.Entities.Attendance;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Records.Attendance;
using PacketParser.Assistance;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Shared singleton with no fields. The save handler and the sync and SMS entry points are
    /// reached through Instance.
    /// </summary>
    public class ClsAttPersonLeave
    {
        /// <summary>
        /// Every caller gets the same object, which is held in the nested class's static readonly
        /// field.
        /// </summary>
        public static ClsAttPersonLeave Instance { get { return NestedAttPersonLeave.Instance; } }

        private class NestedAttPersonLeave
        {
            internal static readonly ClsAttPersonLeave Instance = new ClsAttPersonLeave();
        }

        /// <summary>
        /// منطق پیاده سازی سطح دسترسی فعلا برای موبایل پیاده سازی شده است
        /// و در آینده سطوح دیگر هم پیاده سازی میشوند
        /// در صورتی که سطح دسترسی غیر موبایل باشد فقط اگر دسترسی جدید باشد مجاز به مشاهدم ان خواهند بود
        /// </summary>
        public Task<List<WebAttPersonLeave>> ApplyAccessAsync(IEnumerable<WebAttPersonLeave> lst,
            IClsConnectionData connection)
        {
            using (JaegerMonitor monitor  = new JaegerMonitor("ApplyAccessAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs", 60000))
            {

                try
                {
                    // A connection outside the attendance family gets null rather than an empty
                    // list. Callers test the result with ?.Any() == true, so null simply means
                    // nothing is sent.
                    if (connection.IsAttendanceFamily == false)
                        return Task.FromResult<List<WebAttPersonLeave>>(null);
                    // Mobile attendance users see every record. Any other source sees only records
                    // whose ServerStatus is DeliveredToOtherClient or Sent. For example, a list of
                    // three records where one is Sent keeps only that one for a desktop client.
                    if (connection.Source != ENSource.AttendanceMobileUser)
                        lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.DeliveredToOtherClient || p.ServerStatus == ServerStatusForClient.Sent);
                    // The filtering runs synchronously and the result is wrapped in a finished
                    // task. A null input list gives a null result.
                    return Task.FromResult(lst?.ToList());
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "", "ApplyAccessAsync",  "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                    throw;
                }
            }
        }

        /// <summary>
        /// Handles a client's save request for leave records. It saves them, returns per-record
        /// results to the sender once the packet group allows it, and then forwards the rows that
        /// saved correctly to other connections of the department.
        /// </summary>
        internal async Task AttPersonLeaveInstance_OnSaveRequestAsync(object sender,
            ConnectionEventArgs<WebAttPersonLeave> e)
        {
            using (JaegerMonitor monitor  = new JaegerMonitor("AttPersonLeaveInstance_OnSaveRequestAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs", 60000))
            {
                // Starts as an empty list so that the failure path below can append to it even
                // when SaveAsync never returned.
                List<SaveResponse> responseToAll = new List<SaveResponse>();
                HashSet<Guid> trueSaved = null;
                bool saveIsSucces = true;

                try
                {
                    // An empty batch ends the handler at once, and no response packet is sent.
                    if (e?.ConnectionData.Count <= 0) return;

                    try
                    {
                        // The cancellation token comes from the live connection looked up by
                        // ConnectionUniqueId, so closing that connection can cancel the save.
                        responseToAll =
                            await Initializer.Dal.AttPersonLeave.SaveAsync(e.Connection.DepId, e.Connection.HashId,
                                e.ConnectionData,
                                ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken,
                                e.Connection.Source);
                        // Each result is stamped with the request's PartitionId before it goes
                        // back to the client.
                        foreach (var res in responseToAll)
                        {
                            res.PartitionId = e.PartitionId;
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // A cancelled save ends the handler without any response or forwarding.
                        return;
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex, "", "AttPersonLeaveInstance_OnSaveRequestAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                        // After a failed save, the only entry is a single SaveResponse with
                        // SaveResultStatus false. This entry carries no record Guid, so the
                        // forwarding steps below find nothing to send.
                        responseToAll.Add(new SaveResponse
                        {
                            SaveResultStatus = false
                        });
                        saveIsSucces = false;
                    }

                    // The reply goes out only when PacketManager returns true for this part of the
                    // multi-part request, identified by Part, TotalParts and PacketReferenceId.
                    // The save outcome is passed in as well.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId,
                            saveIsSucces))
                    {
                        ClsConnectionData connection =
                            ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                        // The check != false is true both when the connection is gone (null) and
                        // when it is disposed; either case stops the handler here.
                        if (connection?.IsDisposed != false) return;
                        await connection.SendPacketAsync(WebAttPersonLeave.GenerateSaveResponse(responseToAll,
                            e.PacketReferenceId));

                    }

                    // Collects the Guids of the records the data layer reports as saved. On the
                    // failure path this set is empty, so the handler returns at the next line.
                    trueSaved = new HashSet<Guid>(responseToAll?.Where(p => p.SaveResultStatus)
                        .Select(p => p.Guid));
                    if (trueSaved == null || trueSaved.Count() <= 0) return;
                    // Keeps the request's own record objects, not the responses, for the records
                    // that saved, so the full data can be forwarded.
                    var  truSavedInRet = e.ConnectionData.Where(p => trueSaved.Contains(p.Guid)).ToList();

                    if (truSavedInRet?.Any() != true) return;

                    #region ارسال برای بقیه سیستم ها درنسخه های قدیم

                    // Forwarding for non-mobile senders with client version 15 or above. The
                    // department's attendance connection receives the rows only if its own
                    // ClientVersion is above 8.
                    if (e?.Connection.Source != ENSource.AttendanceMobileUser
                        && e.Connection.ClientVersion >= 15)
                    {
                        ClsConnectionData attconnection =
                            ConnectionManager.Instance.GetAttendanceConnection(e.Connection.DepId);
                        if (attconnection != null)
                        {
                            var ver = attconnection?.ClientVersion;
                            int? versionInt = ver == null ? null : (int?) ver;
                            const int maxVersionToSend = 8;
                            if (versionInt > maxVersionToSend)
                            {
                                // Started with Task.Run and not awaited, so the handler does not
                                // wait for this send and does not see its failures.
                                Task.Run(() =>
                                {
                                    return attconnection?.SendPacketAsync(
                                        WebAttPersonLeave.GenerateSaveRequest(truSavedInRet));
                                });
                            }
                        }
                    }

                    #endregion

                    #region اضافه کردن دادهها به رکورد همگام سازی

                    // Rows saved from a mobile user are pushed to the department's live,
                    // non-mobile, accounting-family connections whose client version is 14 or
                    // higher.
                    if (e.Connection.Source == ENSource.AttendanceMobileUser)
                    {
                        var connections =
                            ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId);
                        var validCons = connections?.Where(p => p != null
                                                                && p.IsDisposed == false
                                                                && p.Source != ENSource.AttendanceMobileUser
                                                                && p.IsAccountingFamily
                                                                && p.ClientVersion >= 14);

                        // With no such connection the records keep their incoming status and date,
                        // and the handler ends.
                        if (!(validCons?.Any() == true))
                            return;
                        // The records are marked as DeliveredToOtherClient with the current time.
                        // This happens before ApplyAccessAsync, and that status is one the
                        // non-mobile filter lets through, so the rows survive the filter.
                        foreach (var item in truSavedInRet)
                        {
                            item.DeliveryDate = DateTime.Now;
                            item.ServerStatus = ServerStatusForClient.DeliveredToOtherClient;
                        }

                        foreach (ClsConnectionData connection in validCons)
                        {
                            if (connection?.IsDisposed == true)
                                continue;

                            // Each target connection gets the list filtered for its own access. A
                            // target that is not in the attendance family gets null and is
                            // skipped.
                            var dataForSend = await ApplyAccessAsync(truSavedInRet, connection);///منطق پیاده سازی سقح دسترسی به کدها اضافه شد
                            // Each send is fire-and-forget through Task.Run, and the loop moves on
                            // to the next connection without waiting.
                            if (dataForSend?.Any() == true)
                                Task.Run(() => connection.SendPacketAsync(
                                    WebAttPersonLeave.GenerateReadResponse(dataForSend, false,
                                        e.PartitionId))
                                );
                        }
                    }

                    #endregion
                }
                catch (OperationCanceledException ex)
                {
                }
                catch (Exception ex)
                {
                    // Any other failure is logged and swallowed. The event source never sees an
                    // exception from this handler.
                    WebErrorLog.Instance.StartLog(ex, "", "AttPersonLeaveInstance_OnSaveRequestAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                }
            }
        }
        #region SyncAll

        /// <summary>
        /// Pushes all stored leave records of the connection's department to that client. It
        /// repeats the partition scan until no new partitions show up. At most maxParalel
        /// partitions are synced at the same time.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection,string connectionUniqueId, short maxParalel = 10)
        {
            using (JaegerMonitor monitor  = new JaegerMonitor("Sync2ClientAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs", 60000))
            {

                // A null connection throws before the try block, so no sync-done response is sent
                // in that case.
                if (connection == null) throw new NullReferenceException(nameof(connection));

                var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

                var token = connection.cancellationToken;
                // Attendance-user connections get an empty result without any sync-done response,
                // because this return is outside the try whose finally sends it.
                if (connection.Source == ENSource.AttendanceUser)
                    return ret;
                // Records how far the method got, so the logged exception shows the last step
                // reached.
                int line = 0;
                try
                {
                    {
                        if (token.IsCancellationRequested || connection.IsDisposed)
                        {
                            return ret.AddErrorTokenIsCancelled("", "", "Sync2ClientAsync","Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                        }
                        if (connection.Source == ENSource.AttendanceUser)
                            return ret;
                        // Only a null sync info stops the sync; its contents are not used here.
                        SyncInformation info = await connection.GetSyncInfoAsync();
                        line = 100;
                        if (info == null)
                        {
                            line = 101;
                            ret.AddReturnedValue(ReturnedState.Fail, "connection?.SyncInfo == null" ,"", "Sync2ClientAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                            line = 102;
                            return  ret;
                        }

                        line = 10001;
                        if (connection.IsDisposed || token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled("", "", "Sync2ClientAsync","Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                        // Holds every partition seen so far, so each partition is synced once per
                        // call.
                        List<short> totalPartitions = new List<short>();
                        List<Int16> partitions = await Initializer.Dal.AttPersonLeave.GetPartitionsAsync(connection.DepId,connection.HashId
                            , connection.cancellationToken);
                        if (partitions != null && partitions.Any())
                        {
                            totalPartitions.AddRange(partitions);
                            // The loop ends when a rescan yields no new partitions. For example, a
                            // first scan of [1,2] is synced; a rescan of [1,2,3] leaves [3], which
                            // is synced; the next rescan leaves [] and the loop stops.
                            while (partitions != null && partitions.Any())
                            {
                                if (connection.IsDisposed || token.IsCancellationRequested)
                                {
                                    ret.AddError("connection is disposed or cancellRequsted", "", "Sync2ClientAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                                    return ret;
                                }
                                // The batch result is merged into ret, so errors from individual
                                // partitions appear in the returned info.
                                ret.AddReturnedValue(await SyncPartitionsAsync(partitions,  connection, maxParalel),ReturnedState.Success, "Sync2ClientAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                                if (connection.IsDisposed || token.IsCancellationRequested)
                                {
                                    ret.AddError("connection is disposed or cancellRequsted", "", "Sync2ClientAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                                    return ret;
                                }
                                line = 22;
                                if (connection.IsDisposed || token.IsCancellationRequested)
                                    return ret;
                                partitions = await Initializer.Dal.AttPersonLeave.GetPartitionsAsync(connection.DepId, connection.HashId
                                    , connection.cancellationToken);
                                line = 23;
                                // Removes the partitions already handled, so only ones that
                                // appeared during the last batch are synced next.
                                partitions =partitions?.Where(x => !totalPartitions.Contains(x)).ToList();
                                if (partitions != null) totalPartitions.AddRange(partitions);
                                line = 24;

                            }
                        }
                    }

                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation is recorded in the result but not logged.
                    ret.AddReturnedValue(ex,"", "Sync2ClientAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, $"Line:{line}", "Sync2ClientAsync",  "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                    ret.AddReturnedValue( ex,"", "Sync2ClientAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                }
                finally
                {
                    // Runs after every return inside the try and after caught exceptions. It is
                    // not awaited, so the method returns without waiting for the sync-done packet.
                    ClsSync.SendSyncDoneResponseAsync(token, connection);
                }

                return ret;
            }
        }

        /// <summary>
        /// Runs SyncPartitionAsync for the given partitions with at most maxParalel of them in
        /// flight. For example, with 25 partitions and a limit of 10, adding the 10th task waits
        /// for any one task to finish. After that, each later addition waits for another to finish.
        /// The last tasks are gathered with WhenAll.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionsAsync(List<short> partitions, ClsConnectionData connection, short maxParalel)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (partitions?.Any() != true)
                {
                    return ret;
                }

                List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                foreach (var partition in partitions)
                {
                    tasks.Add(SyncPartitionAsync(partition, connection));
                    // If maxParalel is 0 or less, the check is true after every addition, so the
                    // partitions run one at a time.
                    if (tasks.Count >= maxParalel)
                    {
                        // The result of each finished task is collected before it is removed.
                        var done = await Task.WhenAny(tasks);
                        tasks.Remove(done);
                        // The task has already finished, so awaiting it returns its result at once
                        // or rethrows its exception into the catch blocks below.
                        ret.AddReturnedValue(await done);
                    }
                }

                foreach (var r in await Task.WhenAll(tasks))
                    ret.AddReturnedValue(r);
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex,"", "SyncPartitionsAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "SyncPartitionsAsync",  "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                ret.AddReturnedValue(ex,"", "SyncPartitionsAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
            }
            return ret;

        }

        /// <summary>
        /// Sends every record of one partition to the client, one acknowledged record at a time.
        /// Only after all records are acknowledged does it record the partition as synced.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(short partition, ClsConnectionData connection)
        {
            using (JaegerMonitor monitor  = new JaegerMonitor("SyncPartitionAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs", 60000))
            {

                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                int line = 0;
                try
                {
                    // Taken before the records are read. SaveSyncedAsync receives it as the moment
                    // this partition's sync began.
                    DateTime fromDate = DateTime.Now;
                    line = 26;
                    var token = connection.cancellationToken;
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled("", "", "SyncPartitionAsync","Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                    }
                    List<WebAttPersonLeave> lst = await Initializer.Dal.AttPersonLeave.GetAllAsync(connection.DepId,connection.HashId,(int)partition,connection.cancellationToken
                        , true);
                    line = 30;
                    // An empty or null partition sends nothing and is not recorded as synced.
                    if (lst?.Any() == true)
                    {
                        foreach (var item in lst)
                        {
                            // A waiter keyed on this record's Guid exists before the packet is
                            // sent. It is bound to the connection's context and cancellation token
                            // and disposed after each record.
                            using (PacketParser.TransferLayer.Waiters.Attendance.AttpersonLeave.AttPersonLeaveWaiters attpersonLeaveWaiter =
                                new PacketParser.TransferLayer.Waiters.Attendance.AttpersonLeave.AttPersonLeaveWaiters(PacketParser.Entities.WebContextHolder.GetWebContextHolder(connection.ContextGuid), item.Guid, connection.cancellationToken, 60000))
                            {
                                // Not awaited. The packet is built from the whole partition list
                                // lst, and the wait that follows is for the reply matching
                                // item.Guid.
                                connection.SendPacketAsync(
                                    WebAttPersonLeave.GenerateSaveRequest(lst, (int)partition));
                                ret.AddReturnedValue(await attpersonLeaveWaiter.WaitForSaveResponse(""),ReturnedState.Success, "SyncPartitionAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                                // ret holds every result since the start of this partition, so any
                                // earlier or current error stops the loop. A timeout message is
                                // added to the result.
                                if (ret.HasError)
                                {
                                    ret.AddError("waiter time out", "", "SyncPartitionAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                                    return ret;
                                }

                                if (connection.cancellationToken.IsCancellationRequested)
                                {
                                    return ret.AddErrorTokenIsCancelled("", "", "SyncPartitionAsync","Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");

                                }

                                line = 45;
                                // Throws if ret holds an error. The exception is caught below,
                                // logged with the line marker and added to the result.
                                ret.throwExceptionIfError();
                            }
                        }

                        // Reached only when every record in the list got through the loop without
                        // an error. It stores the partition as synced for EntityPart.Part59 from
                        // fromDate.
                        ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition,
                            EntityPart.Part59, fromDate, connection),ReturnedState.Success, "SyncPartitionAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");

                    }
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddErrorTokenIsCancelled("", "", "SyncPartitionAsync","Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, $"Line:{line}", "SyncPartitionAsync",  "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                    ret.AddReturnedValue(ex,"", "SyncPartitionAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                }
                finally
                {
                    // A sync-done response is also sent for each partition. When the connection is
                    // null, a default token stands in for its token.
                    ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? new CancellationToken(), connection);

                }

                return ret;
            }
        }
        #endregion

        #region SMS
        /// <summary>
        /// Endless background loop for reminder SMS messages. It checks once a minute and does the
        /// day's work at most once per calendar day, recording the date after a fully successful
        /// pass.
        /// </summary>
        public async Task SendRemindingSmsAsync()
        {
            try
            {
                // The token source is not kept anywhere, so nothing cancels this token. The loop
                // ends only when an exception reaches the outer catch.
                CancellationToken token = new CancellationTokenSource().Token;
                while (!token.IsCancellationRequested)
                {
                    await Task.Delay(new TimeSpan(0, 1, 0));

                    ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
                    DateTime dateM = DateTime.Now.Date;
                    // The stored date of the last finished reminder run. If it is today or later,
                    // for example stored today and checked today, the loop sleeps an extra hour
                    // and skips the pass. If it is yesterday, the pass goes ahead.
                    DateTime? dateS = await Initializer.Dal.AttPersonLeave.GetRemindingSmsSettingAsync();
                    if (dateS != null && dateS >= dateM)
                    {
                        await Task.Delay(new TimeSpan(1, 0, 0));
                        continue;
                    }

                    List<AttPersonLeaveRemindingSmsRecord> list = await Initializer.Dal.AttPersonLeave.GetAllForSendRemindingSmsAsync(dateM);
                    // With nothing to remind about today, today is still saved as done, so later
                    // passes skip until the date changes.
                    if (list == null || !list.Any())
                    {
                        var svRes = await Initializer.Dal.AttPersonLeave.SaveRemindingSmsSettingAsync(dateM);
                        await res.AddReturnedValueAsync(svRes,ReturnedState.Success, "SendRemindingSmsAsync",  "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                        await Task.Delay(new TimeSpan(1, 0, 0));
                        continue;
                    }

                    // One SMS batch per department. Each group is handled by the private overload
                    // with its DepId.
                    var grouped =
                        list?.GroupBy(q => q.DepId).ToList();
                    foreach (var item in grouped)
                    {
                        if (item != null)
                        {
                            var sendRes = await SendRemindingSmsAsync(item.Key, item.Select(q => q).ToList());
                            await res.AddReturnedValueAsync(sendRes,ReturnedState.Success, "SendRemindingSmsAsync",  "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                        }
                    }

                    // Today is recorded only when every department returned without error.
                    // Otherwise the next pass, about a minute later, tries all departments again.
                    if (!res.HasError)
                    {
                        var svRes = await Initializer.Dal.AttPersonLeave.SaveRemindingSmsSettingAsync(dateM);
                        await res.AddReturnedValueAsync(svRes,ReturnedState.Success, "SendRemindingSmsAsync",  "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                    }

                    if (res.HasError)
                    {
                        // Errors are logged but do not stop the loop.
                        WebErrorLog.Instance.StartLog(res.ErrorMessage, "", "SendRemindingSmsAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "SendRemindingSmsAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
            }
        }

        /// <summary>
        /// Sends the reminders for one department. A missing department, missing mobile-user
        /// account or empty list returns an empty result with no error. The SMS sends themselves
        /// are not awaited, so their failures never reach the returned result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendRemindingSmsAsync(short depId, List<AttPersonLeaveRemindingSmsRecord> list)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (list?.Any() != true)
                {
                    return res;
                }

                WebDepartment department = await Initializer.Dal.Department.LoadDataAsync(depId);
                if (department == null)
                {
                    return res;
                }

                // The department's mobile attendance user supplies the SMS panel credentials used
                // for every message below.
                WebUser user = await Initializer.Dal.User.GetByUserOfDepartmentAsync(depId, ENSource.AttendanceMobileUser);
                if (user == null)
                {
                    return res;
                }

                var link = await Initializer.Dal.LinkGenerator.GetAsync(depId);
                // A link without a short URL is rebuilt, reusing the existing link's Guid or
                // Guid.Empty, given a generated URL and saved before any message is written.
                if (string.IsNullOrEmpty(link?.ShortUrl ?? ""))
                {
                    link = new WebLinkGenerator(link?.Guid ?? Guid.Empty, depId, ENSource.AttendanceMobileUser);
                    link.GenerateUrl("https://attendance.example/AdminLogin");
                    await Initializer.Dal.LinkGenerator.SaveAsync(link);
                }

                foreach (var item in list)
                {
                    if (item != default(AttPersonLeaveRemindingSmsRecord))
                    {
                        // Leaves still waiting for a check are reported to the department's own
                        // mobile number, with the short link.
                        if (item.Status == EnPersonLeaveStatus.WaitingCheck)
                        {
                            // Every panel field and the department mobile must be non-empty, or
                            // this record is skipped silently.
                            if (!string.IsNullOrEmpty(department?.Mob) &&
                                !string.IsNullOrEmpty(user.PanelUName) &&
                                !string.IsNullOrEmpty(user.PanelPass) &&
                                !string.IsNullOrEmpty(user.PanelDomain) &&
                                !string.IsNullOrEmpty(user.SMSLine))
                            {
                                string message = $"با سلام \r\n تعداد {item.Count} مرخصی بررسی نشده وجود دارد. \r\n لینک جهت بررسی: \r\n {link?.ShortUrl ?? "---"} \r\n پورتال حضور و غیاب شرکت نمونه";
                                // Fire-and-forget, so the loop continues at once and a failed send
                                // is not logged here.
                                Task.Run(() =>
                                {
                                    return Initializer.Dal.Sms.SendSmsAsync(message, department.Mob, user.PanelUName, user.PanelPass, user.PanelDomain, user.SMSLine);
                                });
                            }
                        }
                        else if (item.Status == EnPersonLeaveStatus.OnWayToAdminPanel)
                        {
                            if (item.AdminGuid != null && item.AdminGuid != Guid.Empty)
                            {
                                // A lookup error skips this record without adding anything to res.
                                var personRes = await Initializer.Dal.PersonReport.GetAsync(item.DepId, item.AdminGuid.Value);
                                if (!personRes.HasError)
                                {
                                    // The admin's first mobile number is used when present, and
                                    // the second number otherwise.
                                    string mobil = !string.IsNullOrEmpty(personRes.value.Mob1) ? personRes.value.Mob1 : personRes.value.Mob2;
                                    if (!string.IsNullOrEmpty(mobil) &&
                                        !string.IsNullOrEmpty(user.PanelUName) &&
                                        !string.IsNullOrEmpty(user.PanelPass) &&
                                        !string.IsNullOrEmpty(user.PanelDomain) &&
                                        !string.IsNullOrEmpty(user.SMSLine))
                                    {
                                        string message = $"با سلام \r\n تعداد {item.Count} مرخصی بررسی نشده وجود دارد. \r\n لینک جهت بررسی: \r\n {link?.Url ?? "---"} \r\n پورتال حضور و غیاب شرکت نمونه";
                                        Task.Run(() =>
                                        {
                                            return Initializer.Dal.Sms.SendSmsAsync(message, mobil, user.PanelUName, user.PanelPass, user.PanelDomain, user.SMSLine);
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception aborts the remaining records of this department. It is returned as
                // an error, which stops the caller from recording the day as done.
                WebErrorLog.Instance.StartLog(ex, "", "SendRemindingSmsAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
                res.AddReturnedValue(ex,"", "SendRemindingSmsAsync", "Server.Core\\Connection\\Dal\\AttPersonLeave\\ClsAttPersonLeave.cs");
            }

            return res;
        }
        #endregion
    }
}
