using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using Serilog;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using SharedWpApi;
using System.Threading;
using WooCommerceNET.WooCommerce.v2;
using WooCommerceNET;
using static SharedWpApi.WooPendingRequests;
using PacketParser.Compression;
using Server.Core.Connection.Dal;

namespace Server.Core.Connection
{
    using Log = Serilog.Log;

    /// <summary>The shop (WordPress) sync of the hub: its start and stop, the sites scanned and their pending requests.</summary>
    public partial class HubConnection
    {
        private static string instanceUniqueId;

        private static SemaphoreSlim _SyncLock = new SemaphoreSlim(1, 1);
        private static CancellationTokenSource WordPressSyncToken { get; set; }

        public static string InstanceUniqueId
        {
            get
            {
                try
                {
                    // The id is built once per process from a new guid plus the local time, with
                    // -, /, : and spaces replaced by underscores. For example, "ab-cd 1/2/2024
                    // 3:04:05" becomes "ab_cd_1_2_2024_3_04_05". The null check is not
                    // synchronized, so two threads reading at the same moment can each generate an
                    // id.
                    if (string.IsNullOrEmpty(instanceUniqueId))
                        instanceUniqueId = string.Format("{0}_{1}", Guid.NewGuid(), DateTime.Now).Replace("-", "_").Replace("/", "_").Replace(":", "_").Replace(" ", "_");
                    return instanceUniqueId;
                }
                catch (Exception exx)
                {
                    Log.Error(exx, "");
                    // If generation fails, an empty string is returned and nothing is cached, so
                    // the next read tries again.
                    return "";
                }
            }
        }

        /// <summary>
        /// 🛑 Gracefully disconnect all WordPress (Source=36) connections.
        /// </summary>
        public static Task StopWordPressSyncAsync()
        {
            try
            {
                // The token is cancelled before the connections are disposed, so the scan loop
                // cannot schedule new sites while the existing ones are being torn down.
                WordPressSyncToken?.Cancel();
                var wordPressConnections = ConnectionManager.Instance
                    .GetAllConnectionsData()
                    ?.Where(c => c.Source == ENSource.WordPress)
                    .ToList();

                if (wordPressConnections != null && wordPressConnections.Any())
                {
                    foreach (var conn in wordPressConnections)
                        conn?.Dispose("StopWordPressSyncAsync");
                }
            }
            catch (OperationCanceledException)
            {
                // Expected when tokens are canceled – safe to ignore
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            // The stop message is logged at error level on every call, including when there was
            // nothing to stop.
            Log.Error($"WordPress sync Stoped ! {DateTime.Now}");
            return Task.CompletedTask;
        }

        #region read from DB

        public static async Task StatWordPressSyncAsync(WebContextHolder context, WooPendingRequests wooPendingRequests, short countOfReceiveDataFromWp)
        {
            try
            {
                // Cancel any existing token and create a new one
                WordPressSyncToken?.Cancel();
                WordPressSyncToken = new CancellationTokenSource();

                // Pass the token to the service method
                await SyncWordPressWebsites(context, WordPressSyncToken.Token, wooPendingRequests, countOfReceiveDataFromWp);
            }
            catch (OperationCanceledException)
            {
                // Suppress – expected during app shutdown
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Rescans registered WordPress sites until the token is cancelled, scheduling a sync for
        /// each eligible site that has no connection.
        /// </summary>
        private static async Task SyncWordPressWebsites(WebContextHolder context, CancellationToken totalSitesSyncToken, WooPendingRequests wooPendingRequests, short count)
        {
            // line records the last step reached and is written into the error log. The numbers
            // are markers only: they are not contiguous and some are assigned twice in a row.
            int line = 0;
            try
            {
                line = 1;
                // Each pass waits 10 seconds, scans all sites, and then waits 5 minutes, so one
                // pass takes at least 5 minutes 10 seconds. Both delays observe the token, so
                // cancellation ends the loop with an OperationCanceledException that is swallowed
                // below.
                while (!totalSitesSyncToken.IsCancellationRequested)
                {
                    // Delay before each iteration
                    await Task.Delay(TimeSpan.FromSeconds(10), totalSitesSyncToken);

                    line = 2;
                    // The same fixed database guid is passed to every site on every pass. It feeds
                    // the hash computation and the first-sync record in SyncWordPressSitesAsync.
                    Guid dbGuid = Guid.Parse("f19048e8-7268-4d22-b6f9-59fe83deb64b");
                    line = 3;
                    var sites = await Initializer.Dal.User.GetAllAsync(ENSource.WordPress);

                    line = 4;
                    if (sites?.Any() == true)
                    {
                        // Process each website one by one
                        foreach (var site in sites)
                        {
                            if (site == null)
                                continue;
                            line = 5;
                            // Stop processing if cancellation is requested
                            totalSitesSyncToken.ThrowIfCancellationRequested();

                            line = 6;
                            var dep = await Initializer.Dal.Department.LoadDataAsync(site.DepId);
                            line = 7;
                            // A missing department throws out of the whole scan, not just this
                            // site. The outer catch logs it and the while loop ends, so scanning
                            // stops until sync is started again.
                            if (dep == null)
                                throw new Exception("دوست عزیز دپارتمان لود نشده" + $"#depid_{site.DepId}");

                            ClsConnectionData connection = ConnectionManager.Instance.GetConnectionsData(site.DepId, ENSource.WordPress);

                            // A site is synced only while the user and the department are both
                            // unexpired, the department status is Aml, and WordPress basic
                            // settings exist. Otherwise any live connection for that department is
                            // disposed and nothing new is scheduled.
                            if (site.ExpireDate < DateTime.Now || dep.DateExpire < DateTime.Now || dep.StTaeed != PacketParser.Entities.EnDepartmentStatus.Verified || site.WordPressBasicSettings == null)
                            {
                                line = 8;
                                if (connection != null)
                                    connection.Dispose($"کار بر یا دپارتمان منقضی شده یا تنظیمات وردپرس انجام نشده است");
                            }
                            else
                            {
                                line = 13;
                                if (connection == null)
                                {
                                    var unseenErrorsTLG = WebTelegramMessage.Get_UnseenErrors_bot();
                                    unseenErrorsTLG.Sent2web(
                                        message: $"#depIdInstance_{site.DepId}\r\n" +
                                        $"#DepId_{site.DepId}\r\n" +
                                        $"#Caller:SyncWordPressWebsites\r\n#PacketAction:WpConnection.scheduleStart\r\n" +
                                        $"UserId:{site.Id}\r\n" +
                                        $"UserName:{site.Name}\r\n" +
                                        $"HostUrl:{site.WordPressBasicSettings?.HostUrl}\r\n" +
                                        $"🔍sb:connection was null → scheduling SyncWordPressSitesAsync"
                                    );
                                    // The per-site sync is started fire-and-forget so this scan
                                    // loop can move on to the next site. It is scheduled only when
                                    // no WordPress connection exists for the department, which
                                    // keeps a running site from being restarted on every scan.
                                    _ = Task.Run(() => SyncWordPressSitesAsync(context, site, dbGuid, totalSitesSyncToken, wooPendingRequests, count));
                                }



                                line = 15;
                                line = 20;
                            }
                        }
                    }

                    line = 25;
                    // Wait 5 minutes before checking again for new websites
                    await Task.Delay(TimeSpan.FromMinutes(5), totalSitesSyncToken);
                    line = 26;
                }
            }
            catch (OperationCanceledException)
            {
                // Expected when canceled
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Line:{line}");
            }
        }

        /// <summary>
        /// Builds and registers one WordPress connection for a site under the global lock. After
        /// the lock is released, it launches the long-running sync loop for that connection.
        /// </summary>
        private static async Task SyncWordPressSitesAsync(WebContextHolder context, WebUser user, Guid guid, CancellationToken totalSitesSyncToken, WooPendingRequests wooPendingRequests, short count)
        {
            using (new JaegerMonitor())
            {
                ClsConnectionData Conections = null;
                SharedWpApi.WooInstance instanceToStart = null;
                short countToStart = count;
                int line = 0;
                // _SyncLock is a static semaphore with a count of one, so connection setup for
                // every site runs one at a time across the whole process; it is released in the
                // finally block on every path, including exceptions and cancellation.
                await _SyncLock.WaitAsync();
                try
                {
                    line = 1;
                    totalSitesSyncToken.ThrowIfCancellationRequested();
                    line = 2;
                    var currentConnection = ConnectionManager.Instance.GetAllConnectionsData();
                    
                    // Any existing WordPress connection for the same department is disposed before
                    // a new one is built. Because setup is serialized by the lock, at most one
                    // sync connection per department is created at a time by this method.
                    var existingConnections = currentConnection?.Where(p => p.DepId == user.DepId && p.Source == ENSource.WordPress);
                    line = 3;
                    if (existingConnections != null && existingConnections.Any())
                    {
                        foreach (var existing in existingConnections)
                        {
                            existing?.Dispose($"another sync is started! SyncWordPressSitesAsync");
                        }
                    }

                    line = 10;
                    totalSitesSyncToken.ThrowIfCancellationRequested();
                    var unseenErrorsTLG = new StringBuilder();
                    line = 11;
                    unseenErrorsTLG.AppendLine($"✅✅✅✅✅✅✅✅✅✅✅✅✅✅✅");
                    unseenErrorsTLG.AppendLine($"Instance:#{InstanceUniqueId}");
                    unseenErrorsTLG.AppendLine($"سینک سایت ورد پرس شروع شد");

                    line = 20;
                    // The hash is looked up first, and a new hash and first-sync record are
                    // inserted only when no id greater than zero exists. This keeps one sync hash
                    // per user and database guid across restarts.
                    var hashData = await ClsConnectionData.CalcHashDataAsync(user.Id, guid, 0, 0, 0, "", totalSitesSyncToken);
                    line = 21;
                    var hash = await Initializer.Dal.Sync.GetHashIdAsync(hashData, totalSitesSyncToken);
                    int hashId = hash;
                    line = 22;
                    if (hashId <= 0)
                    {
                        line = 23;
                        var ret2 = await Initializer.Dal.Sync.InsertHashAsync(hashData, totalSitesSyncToken);
                        hashId = ret2;
                        line = 24;
                        var ret3 = await Initializer.Dal.Sync.InsertFisrtSyncAsync(hashId, user.DepId, user.Id, user.UserAccId, 0, 0, guid, default);
                        line = 25;
                    }

                    line = 26;
                    totalSitesSyncToken.ThrowIfCancellationRequested();
                    string uniqueId = System.Guid.NewGuid().ToString();

                    line = 27;
                    line = 28;
                    var UserInfo = new WebUserInformation() { Source = ENSource.WordPress, DepId = user.DepId, UserId = user.Id, UserAccId = user.UserAccId, UserAccGuid = user.UserAccGuid };
                    line = 30;
                    var loginExt = new LoginExtention() { Source = ENSource.WordPress, DbGuid = guid };
                    line = 31;
                    // The connection is created with ClientVersion 11, while the separate loginExt
                    // carrying DbGuid is what gets passed to HandleConnection.
                    Conections = await ClsConnectionData.FactoryAsync(context, uniqueId, new LoginExtention() { Source = ENSource.WordPress, ClientVersion = 11 }, UserInfo, hashId, "127.0.0.1");
                    // This check runs after FactoryAsync has already created the connection. The
                    // throw reaches the catch block, which disposes that connection.
                    if (UserInfo.UserAccGuid == Guid.Empty)
                        throw new Exception($"WP UserAccGuid is Empty User:{UserInfo.UserId}\r\n" +
                            $"#depId_{UserInfo.DepId}");

                    Conections.UserAccGuid = UserInfo.UserAccGuid;

                    line = 32;
                    // The connection is registered under the loopback address because it
                    // originates inside the server rather than from a remote client.
                    await ConnectionManager.Instance.HandleConnection(Conections.Context, Conections.Guid, Conections.DepId, loginExt, UserInfo, "127.0.0.1", TaxConnectionManager);
                    line = 33;

                    var wooInstance = new SharedWpApi.WooInstance(Conections, Initializer.Dal);
                    // tempInoreExceptions refers to the same builder as unseenErrorsTLG, so the
                    // header lines appended earlier are included in the message sent below.
                    var tempInoreExceptions = unseenErrorsTLG;
                    tempInoreExceptions.AppendLine($"{PacketParser.Text.FixForTelegram(user.Name, "_")}\r\n#depId_{Conections?.DepId}");
                    tempInoreExceptions.AppendLine($"{user.WordPressBasicSettings.HostUrl ?? ""}");
                    tempInoreExceptions.AppendLine($"server:{Conections.ContextGuid}");
                    tempInoreExceptions.AppendLine($"ConnectionGuid:{Conections.Guid}");
                    tempInoreExceptions.AppendLine($"HashId:{hashId}");
                    tempInoreExceptions.AppendLine($"UserId:{user.Id}");
                    tempInoreExceptions.AppendLine($"UserAccGuid:{user.UserAccGuid}");
                    tempInoreExceptions.AppendLine($"IsOwnedConnection:{Conections.IsOwnedConnection}");

                    WebTelegramMessage.Get_UnseenErrors_bot().Sent2web(
                        $"#depIdInstance_{Conections?.DepId}\r\n" +
                        $"#DepId_{Conections?.DepId}\r\n" +
                        $"#Caller:SyncWordPressSitesAsync\r\n#PacketAction:WpConnection.started\r\n" +
                        $"ConnectionGuid:{Conections?.Guid}\r\n" +
                        $"UserName:{user?.Name}\r\n" +
                        $"HostUrl:{user?.WordPressBasicSettings?.HostUrl}\r\n" +
                        $"HashId:{hashId}\r\n" +
                        $"🔍sb:{tempInoreExceptions}"
                    );

                    // instanceToStart is set only as the last step of a successful try block. If
                    // any earlier step throws, it stays null and no sync loop is launched for this
                    // site.
                    instanceToStart = wooInstance;
                    countToStart = count;
                    line = 34;

                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"line:{line}");
                    WebTelegramMessage.Get_UnseenErrors_bot().Sent2web(
                        $"#depIdInstance_{user?.DepId ?? -1}\r\n" +
                                    $"#DepId_{user?.DepId ?? -1}\r\n" +
                                    $"#Caller:SyncWordPressSitesAsync\r\n#PacketAction:WpConnection.startFailed\r\n" +
                                    $"UserName:{user?.Name}\r\n" +
                                    $"HostUrl:{user?.WordPressBasicSettings?.HostUrl}\r\n" +
                        $"Line:{line}\r\n" +
                        $"🔍sb:❌{ex.Message}"
                    );
                    // On a setup failure, a connection that was already created is disposed so
                    // that it does not stay registered with ConnectionManager. Conections is still
                    // null if FactoryAsync itself threw.
                    Conections?.Dispose($"exception on hubConnection//line{line}//exception:{ex.Message}");
                }
                finally
                {
                    _SyncLock.Release();
                }

                // The sync loop is launched only after the finally block has released _SyncLock,
                // so a long-running site loop never holds the lock that other sites need in order
                // to start their own connections.
                if (instanceToStart != null)
                {
                    var depId = instanceToStart.connection?.DepId ?? -1;
                    WebTelegramMessage.Get_UnseenErrors_bot().Sent2web(
                        $"#depIdInstance_{depId}\r\n" +
                        $"#DepId_{depId}\r\n" +
                        $"#Caller:SyncWordPressSitesAsync\r\n#PacketAction:WpConnection.launchingSyncLoop\r\n" +
                        $"ConnectionGuid:{instanceToStart.connection?.Guid}\r\n" +
                        $"🔍sb:lock released → starting StartSyncAsync with observed exceptions"
                    );
                    _ = Task.Run(async () =>
                    {
                        try
                        {
                            WebTelegramMessage.Get_UnseenErrors_bot().Sent2web(
                                $"#depIdInstance_{depId}\r\n" +
                                $"#DepId_{depId}\r\n" +
                                $"#Caller:SyncWordPressSitesAsync\r\n#PacketAction:WpConnection.syncTaskEntered\r\n" +
                                $"ConnectionGuid:{instanceToStart.connection?.Guid}\r\n" +
                                $"IsDisposed:{instanceToStart.connection?.IsDisposed}\r\n" +
                                $"🔍sb:Task.Run body entered → await StartSyncAsync"
                            );
                            await StartSyncAsync(instanceToStart, countToStart);
                            WebTelegramMessage.Get_UnseenErrors_bot().Sent2web(
                                $"#depIdInstance_{depId}\r\n" +
                                $"#DepId_{depId}\r\n" +
                                $"#Caller:SyncWordPressSitesAsync\r\n#PacketAction:WpConnection.syncTaskFinished\r\n" +
                                $"🔍sb:StartSyncAsync returned (loop ended)"
                            );
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "StartSyncAsync Task.Run failed");
                            WebTelegramMessage.Get_UnseenErrors_bot().Sent2web(
                                $"#depIdInstance_{depId}\r\n" +
                                $"#DepId_{depId}\r\n" +
                                $"#Caller:SyncWordPressSitesAsync\r\n#PacketAction:WpConnection.syncTaskFaulted\r\n" +
                                $"🔍sb:❌{ex}"
                            );
                            // Dispose is wrapped in its own try/catch because a failure here would
                            // otherwise escape a fire-and-forget task, where nothing would observe
                            // it.
                            try { instanceToStart.connection?.Dispose($"StartSyncAsync Task.Run fault:{ex.Message}"); } catch { }
                        }
                    });
                }
            }
        }

        private static async Task StartSyncAsync(SharedWpApi.WooInstance instance, short count)
        {
            int line = 0;
            var unseenErrorsTLG = new StringBuilder();
            try
            {
                line = 1;
                // Product linking runs once, before the loop starts. If it throws, no rounds run,
                // and the catch blocks dispose the connection.
                await WooProduct.LinkWpProductToAccountingAsync(instance);
                // The loop runs until the connection is disposed. A null instance or connection
                // evaluates to false and ends it. Each round processes pending requests, syncs
                // products, syncs accounts, then waits 5 minutes on the connection's token.
                while (!instance?.connection?.IsDisposed ?? false)
                {
                    await ProcessPendingRequestsAsync("StartSyncAsync", instance, count);
                    // The builder is replaced every round, so a report sent from a catch block
                    // contains only the current round's text.
                    unseenErrorsTLG = new StringBuilder();

                    line = 1;
                    instance?.connection?.cancellationToken.ThrowIfCancellationRequested();
                    line = 4;
                    await Sync2Client.SyncProducts(instance.connection, instance.connection.Guid, 1);
                    line = 7;
                    instance?.connection?.cancellationToken.ThrowIfCancellationRequested();
                    line = 9;
                    await Sync2Client.SyncHesab(instance.connection, instance.connection.Guid, unseenErrorsTLG);
                    line = 10;
                    // The delay uses the connection's own token, so disposing or cancelling the
                    // connection wakes this wait straight into the cancellation path.
                    await Task.Delay((int)TimeSpan.FromMinutes(5).TotalMilliseconds, instance.connection.cancellationToken);
                    line = 11;
                }
            }
            catch (OperationCanceledException)
            {
                // Every exit through an exception disposes the connection first, which also stops
                // any other loop that checks IsDisposed.
                instance?.connection?.Dispose($"hubconnection.startSyncAsync=>throw OperationCanceledException");
                unseenErrorsTLG.AppendLine($"❌❌❌❌❌❌❌❌❌❌❌❌❌❌");
                unseenErrorsTLG.AppendLine($"Instance:#{InstanceUniqueId}");
                unseenErrorsTLG.AppendLine($"سینک سایت ورد پرس به علت کنسل شدن تسک ها متوقف شد");
                unseenErrorsTLG.AppendLine($"#{instance?.connection?.Username?.Replace(" ", "_")}");
                unseenErrorsTLG.AppendLine(instance?.FullUrl ?? "");
                WebTelegramMessage.Get_UnseenErrors_bot().Sent2web(
                    $"#depIdInstance_{instance?.connection?.DepId ?? -1}\r\n" +
                                $"#DepId_{instance?.connection?.DepId ?? -1}\r\n" +
                    $"#Caller:HubConnection.StartSyncAsync\r\n#PacketAction:WpSend.syncLoopCancelled\r\n" +
                    $"Line:{line}\r\n" +
                    $"🔍sb:{unseenErrorsTLG}"
                );
            }
            catch (Exception ex)
            {
                instance?.connection?.Dispose($"hubconnection.startSyncAsync=>throw exception//line:{line}//message:{ex.Message}");
                unseenErrorsTLG.AppendLine($"❌❌❌❌❌❌❌❌❌❌❌❌❌❌");
                unseenErrorsTLG.AppendLine($"Instance:#{InstanceUniqueId}");
                unseenErrorsTLG.AppendLine($"سینک سایت ورد پرس به علت خطای داخلی سرور متوقف شد");
                unseenErrorsTLG.AppendLine($"{ex.Message ?? ""}");
                unseenErrorsTLG.AppendLine($"#{instance?.connection?.Username?.Replace(" ", "_")}");
                unseenErrorsTLG.AppendLine($"{instance?.FullUrl ?? ""}");
                WebTelegramMessage.Get_UnseenErrors_bot().Sent2web(
                    $"#depIdInstance_{instance?.connection?.DepId ?? (short)-1}\r\n" +
                                $"#DepId_{instance?.connection?.DepId ?? (short)-1}\r\n" +
                    $"#Caller:HubConnection.StartSyncAsync\r\n#PacketAction:WpSend.syncLoopException\r\n" +
                    $"Line:{line}\r\n" +
                    $"🔍sb:{unseenErrorsTLG}"
                );
                Log.Error(ex, $"Line:{line}");
            }
        }

        private static async Task<ReturnedSaveFuncInfo> ProcessPendingRequestsAsync(string caller, SharedWpApi.WooInstance instance, short count)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // A disposed or missing connection throws instead of returning an error. The caller's
            // catch blocks rely on this to end the loop.
            if (instance?.connection?.IsDisposed ?? true)
                throw new ObjectDisposedException("11connection is isDisposed or connectin is null!!");
            if (instance.connection.cancellationToken.IsCancellationRequested)
                throw new OperationCanceledException("11token is canceled!");
            try
            {
                var token = instance.connection.cancellationToken;
                token.ThrowIfCancellationRequested();
                var requests = await Initializer.Dal.WooPendingRequest.GetAllAsync(instance.DepId) ?? new List<WebWooPendingRequest>();
                token.ThrowIfCancellationRequested();
                token.ThrowIfCancellationRequested();
                // State is checked again after the pending requests are read, because the
                // connection may be disposed while the read was running.
                if (instance?.connection?.IsDisposed ?? true)
                    throw new ObjectDisposedException($"‼️on start of function connectio was alive but now is disposed!\r\nin body!\r\nconnection is isDisposed or connectin is null!!");
                if (instance.connection.cancellationToken.IsCancellationRequested)
                    throw new OperationCanceledException("11token is canceled!");
                await WooPendingRequests.AddPendingGetOrdersAsync(instance, requests, count, token);
                token.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException)
            {
                // Cancellation is converted into an error result instead of being rethrown, so the
                // loop only sees it when it reaches its own token checks.
                return ret.AddErrorTokenIsCancelled();
            }
            catch (Exception exx)
            {
                WebErrorLog.Instance.StartLog(exx, "");
                ret.AddReturnedValue(exx);
            }
            return ret;
        }

        /// <summary>
        /// Handles one pending request by type. The row is deleted on success or on known permanent
        /// failures; other errors leave it to be retried.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> ProcessSinglePendingRequestsAsync(string caller, SharedWpApi.WooInstance instance, WebWooPendingRequest request, CancellationToken token)
        {
            StringBuilder syncLog = new StringBuilder();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var lineLevel = 0;
            try
            {
                // Requests that are null or have an id of zero or less are deleted and reported as
                // errors. The request is passed to Delete even when it is null.
                if (request == null || request.Id <= 0)
                {
                    await Initializer.Dal.WooPendingRequest.DeleteAsync(request);
                    return ret.AddError("request is null or request.id <=0");
                }

                token.ThrowIfCancellationRequested();
                if (request.RequestType == WooRequestType.فعال_سازی_شخص)
                {
                    syncLog.AppendLine($"#SendCustomerFromWooPending_User:{request.UserName}");
                    syncLog.AppendLine($"ارسال شخص برای ذخیره در حسابداری.{DateTime.Now}");
                    var ret2 = await SharedWpApi.WooPendingRequests.ImportCustomerFromWordPress("processSinglePending", instance, request.Id, syncLog, token);
                    ret.AddReturnedValue(ret2);
                    // Only the customer-activation branch throws immediately on an error. The
                    // factor and delete branches record errors in ret and fall through to the
                    // message checks.
                    ret.throwExceptionIfError();
                    syncLog.AppendLine($"پایان فرایند ارسال شخص برای حسابداری.{DateTime.Now}");
                }
                else if (request.RequestType == WooRequestType.ذخیره_فاکتور)
                {
                    token.ThrowIfCancellationRequested();
                    syncLog.AppendLine("#SendFactorFromWooPending");
                    syncLog.AppendLine($"#DepId_{instance.connection.DepId}_DepName_{instance.connection.DepName}_WpId{request.Id}");
                    syncLog.AppendLine($"ارسال فاکتور برای ذخیره در حسابداری.{DateTime.Now}");
                    var ret2 = ret;
                    var ret3 = await WooPendingRequests.SaveFactorAsync(instance.connection, $"{caller}=>AddPendingGetOrdersAsync", syncLog, instance, request.Id, false, null, token);
                    ret2.AddReturnedValue(ret3);
                    syncLog.AppendLine($"پایان فرایند ارسال فاکتور برای حسابداری.{DateTime.Now},{ret}");
                }
                else if (request.RequestType == WooRequestType.حذف_شخص)
                {
                    token.ThrowIfCancellationRequested();
                    syncLog.AppendLine($"#SendDeleteCustomerFromWooPending_User:{request.UserName}");
                    syncLog.AppendLine($"ارسال شخص برای حذف از حسابداری.{DateTime.Now}");
                    var ret2 = ret;
                    var ret3 = await WooPendingRequests.DeleteCustomerAsync(instance.connection, request.Id, token, syncLog);
                    ret2.AddReturnedValue(ret3);
                    syncLog.AppendLine($"پایان فرایند حذف شخص .{DateTime.Now}");
                }
                token.ThrowIfCancellationRequested();
                lineLevel = 40;
                // These messages mark requests that can never succeed, so the pending row is
                // deleted and the request is not retried. The checks match exact message text
                // produced elsewhere, so changing that wording breaks them.
                if (ret.ErrorMessage.Contains("فاکتور در هاست موجود نبود"))
                {
                    token.ThrowIfCancellationRequested();
                    lineLevel = 41;
                    ret.AddReturnedValue(await Initializer.Dal.WooPendingRequest.DeleteAsync(request));
                    lineLevel = 42;
                    return ret;
                }
                else if (ret.WarningMessage.Contains("فاکتور در وضعیت لغو شده است"))
                {
                    token.ThrowIfCancellationRequested();
                    lineLevel = 43;
                    ret.AddReturnedValue(await Initializer.Dal.WooPendingRequest.DeleteAsync(request));
                    lineLevel = 44;
                    return ret;
                }
                else if (ret.ErrorMessage.Contains("not found on wordPress"))
                {
                    token.ThrowIfCancellationRequested();
                    lineLevel = 43;
                    ret.AddReturnedValue(await Initializer.Dal.WooPendingRequest.DeleteAsync(request));
                    lineLevel = 44;
                    return ret;
                }
                lineLevel = 450;
                token.ThrowIfCancellationRequested();
                lineLevel = 4510;
                // Any remaining error throws here, so the pending row is kept and picked up again
                // on a later round. Because the throw comes first, the HasError check below always
                // sees no error.
                ret.throwExceptionIfError();
                lineLevel = 46;
                if (!ret.HasError)
                {
                    token.ThrowIfCancellationRequested();
                    lineLevel = 47;
                    ret.AddReturnedValue(await Initializer.Dal.WooPendingRequest.DeleteAsync(request));
                    lineLevel = 5;
                    ret.throwExceptionIfError();
                    lineLevel = 6;
                }
            }
            catch (Exception exx)
            {
                // Failures are logged only while the connection is live. When the token is
                // cancelled, or the connection is missing, errors are still recorded in ret but
                // not logged.
                if (!(instance?.connection?.cancellationToken.IsCancellationRequested ?? true))
                    WebErrorLog.Instance.StartLog(exx, $"Line:{lineLevel}");
                ret.AddReturnedValue(exx);
            }
            return ret;
        }

        #endregion

    }
}
