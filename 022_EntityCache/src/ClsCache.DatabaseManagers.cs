/*
 * Keeps one ClsCache per context guid in a static registry and routes sends, connection events and
 * transaction outcomes through it. GetCacheAsync builds an instance, registers it in place of any
 * older one, then wires its context, repositories, current cashier and sync handler, and finally
 * its business aggregator. ConnectAsync creates the ClientHub.Buffer on first use; the Buffer
 * setter subscribes to its events and builds the uploader and web service handlers.
 * ObserveTransactionDistinity hands out a completion source keyed by transaction name, which
 * TransactionDestiny completes after committing or rolling back. Dispose tears the instance down
 * and unregisters it.
 */
using ClientHub;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Cache.Aggregator;
using EntityCache.Cache.Repository;
using EntityCache.Config;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using EntityCache.Interfaces.Notification;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Uploader;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Connection;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using PacketParser.Mapping.PacketMapper;
using PacketParser.Server;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache
{public class ClsCache : Obsevable, INpDisposable, IDisposable
    {
        /// <summary>
        /// Maps a transaction name to the completion source that TransactionDestiny completes. It
        /// is created in InitContext with a 60 * 1000 argument, so it stays null until InitContext
        /// has run.
        /// </summary>
        private TimingCache<string, TaskCompletionSource<ReturnedSaveFuncInfo>> _transactionDistinityResultCache;
        /// <summary>
        /// Static registry shared by all instances and keyed by context guid. GetCacheAsync
        /// replaces an entry, GetCache reads it, and DiscardFailedCache and Dispose remove it.
        /// </summary>
        protected static ConcurrentDictionary<string, ClsCache> _cacheDictionary = new ConcurrentDictionary<string, ClsCache>();
        /// <summary>
        /// These four events are raised again from the buffer handlers below with this instance as
        /// sender, and Dispose clears their subscribers.
        /// </summary>
        public event Func<object, LoginResponseEventArgs, Task> BufferLoggedIn;
        public event Func<object, BaseEventArgs, Task> BufferConnected;
        public event Func<object, EventArgs, Task> BufferConnecting;
        public event Func<object, BaseEventArgs, Task> BufferDisconnected;
        public SendData2ServerAggregator SendData2ServerInstance { get; protected set; }
        public MasterSendData2ServerAggregator MasterSendData2ServerAggregator { get; protected set; }
        public NotificationAggregator NotificationAggregator { get; protected set; }
        public WebContextHolder Context { get; protected set; }
        /// <summary>
        /// Reads through Context, so it throws NullReferenceException until InitContext has set
        /// Context.
        /// </summary>
        public string ContextGuid { get { return Context.Guid; } }
        private ClientHub.Buffer _buffer;
        ILocalSettingRepository _sLocalSetting;
        public WebServiceHandlers WebService { get; protected set; }
        public CustomerAddressCacheRepository CusAddress { get; protected set; }

        /// <summary>
        /// False both when no buffer has been created and when the current buffer reports itself
        /// disposed.
        /// </summary>
        public bool BufferEnable { get { return Buffer == null ? false : !Buffer.IsDispsed; } }
        /// <summary>
        /// With no buffer, returns an already cancelled token so that anything waiting on it stops
        /// at once.
        /// </summary>
        public CancellationToken BufferCancellationToken { get { return (Buffer == null ? new CancellationToken(true) : Buffer.CancellationToken); } }
        /// <summary>
        /// Opens a separate buffer logged in with the given customer credentials, sends the packets
        /// on it and disposes it. Failures, including a missing Buffer or cancellation, are caught
        /// and returned inside ret instead of being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendOnCustomerBuffer(string customerUserName, string customerPassword, List<Packet> packets, CancellationToken token, Priority PriorityLevel = Priority.High, int timeout = 60 * 1000)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var buffer = await Buffer.GetCustomerBufferAsync(customerUserName, customerPassword, token, timeout);
                ret.AddReturnedValue(buffer);
                // An error from obtaining the customer buffer ends the call here, before
                // buffer.value is used.
                if (ret.HasError)
                    return ret;
                // The using declaration disposes the customer buffer when the try block ends,
                // whether the send completes or throws.
                using var customerBuffer = buffer.value;
                // A cancellation here throws into the catch, which records it in ret.
                token.ThrowIfCancellationRequested();
                ret.AddReturnedValue(await customerBuffer.SendData(packets, PriorityLevel));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;

        }

        /// <summary>
        /// Unlike SendOnCustomerBuffer, these forwarding overloads throw when no buffer exists. The
        /// buffer is created in ConnectAsync, so they need a prior connect.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SendData(List<Packet> lstPacket, Priority PriorityLevel)
        {
            if (Buffer != null)
                return Buffer.SendData(lstPacket, PriorityLevel);
            else
                throw new NullReferenceException("buffer is null!");
        }

        /// <summary>
        /// The defaults are a 20 second timeout, 2 retries 10 seconds apart, and batches of 10.
        /// They are passed to the buffer unchanged.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SendAndWaitForResponse(List<Packet> packets, CancellationToken token, int TimeOutSeconds = 20, short RetryCount = 2, short NextRetrySeconds = 10 * 1, short BatchCount = 10)
        {
            if (Buffer != null)
                return Buffer.SendAndWaitForResponse(packets, token, TimeOutSeconds, RetryCount, NextRetrySeconds, BatchCount);
            else
                throw new NullReferenceException("buffer is null!");
        }
        public Task SendData(Packet Data, string guid)
        {

            if (Buffer != null)
                return Buffer.SendData(Data, guid);
            else
                throw new NullReferenceException("buffer is null!");


        }

        public Task SendData(Packet packetData, Priority PriorityLevel)
        {
            if (Buffer != null)
                return Buffer.SendData(packetData, PriorityLevel);
            else
                throw new NullReferenceException("buffer is null!");

        }

        /// <summary>
        /// The setter ignores null, so the current buffer stays in place. A non-null buffer gets
        /// the four event handlers, a new Upload bound to Context, and a new WebServiceHandlers.
        /// CacheRepository and ImagePath must already be set. If the Upload setup throws, the
        /// exception is logged, the buffer and its handlers stay assigned, and WebService is not
        /// replaced.
        /// </summary>
        ClientHub.Buffer Buffer
        {
            get { return _buffer; }
            set
            {
                try
                {
                    if (value == null)
                        return;
                    _buffer = value;
                    _buffer.Connected += Buffer_Connected;
                    _buffer.Disconnected += Buffer_Disconnected;
                    _buffer.Connecting += Buffer_Connecting;
                    _buffer.LoggedIn += Buffer_LoggedIn;
                    // Needs a non-null CacheRepository. Chunk sizes are given in KB, from 256 to
                    // 512, and ImagePath serves as the temp path.
                    CacheRepository.Upload = new Upload(Context);
                    CacheRepository.Upload.Init(new UploadConfig()
                    {
                        BufferClient = _buffer,
                        MaxChunkKb = 512,
                        MinChunkKb = 256,
                        RetryOnFault = true,
                        TempPath = ImagePath
                    });
                    this.WebService = new WebServiceHandlers(this, ImagePath);

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        /// <summary>
        /// Set by GetCacheAsync, which rejects null. Used as the upload temp path and handed to
        /// WebServiceHandlers.
        /// </summary>
        public string ImagePath { get; protected set; }
        /// <summary>
        /// Null when there is no repository yet, or after Dispose.
        /// </summary>
        public IEnumerable<IDatabaseManager> DatabaseManager { get { return CacheRepository?.DatabaseManager; } }
        /// <summary>
        /// Has no null guard, unlike the properties below. Without a repository, Select throws
        /// ArgumentNullException.
        /// </summary>
        public IEnumerable<EnCacheConfig> Configs { get { return DatabaseManager.Select(p => p.Config); } }
        /// <summary>
        /// Throws NullReferenceException when no buffer exists.
        /// </summary>
        public IEnumerable<ClientConfig> BufferConfigs { get { return Buffer.Configs; } }
        /// <summary>
        /// SingleOrDefault returns null when no manager has this config and throws when two
        /// managers share it. The same holds for the four properties below.
        /// </summary>
        public IDatabaseManager AccDatabaseManager { get { return DatabaseManager?.SingleOrDefault(x => x.Config == EnCacheConfig.Acc); } }
        public IDatabaseManager AdvDatabaseManager { get { return DatabaseManager?.SingleOrDefault(x => x.Config == EnCacheConfig.Adv); } }
        public IDatabaseManager GlobalDatabaseManager { get { return DatabaseManager?.SingleOrDefault(x => x.Config == EnCacheConfig.Global); } }
        public IDatabaseManager AttDatabaseManager { get { return DatabaseManager?.SingleOrDefault(x => x.Config == EnCacheConfig.Att); } }
        public IDatabaseManager DptDatabaseManager { get { return DatabaseManager?.SingleOrDefault(x => x.Config == EnCacheConfig.Dpt); } }
        public AggregateSqlRepository CacheRepository { get; protected set; }
        /// <summary>
        /// False while the repository is missing, including while GetCacheAsync is still running
        /// after registration.
        /// </summary>
        public bool Initialized { get { return CacheRepository?.Initialized == true; } }
        public BusinessAggregator BusinessAggregator { get; protected set; }
        /// <summary>
        /// Builds and registers the cache for aggregateSqlRepository's context guid and appends
        /// each step's duration to sb. If a step fails or is cancelled, the half-built instance is
        /// discarded and the exception rethrown. The finally block builds BusinessAggregator only
        /// for an instance still alive, so a successful call returns a fully wired cache.
        /// </summary>
        public static async Task<ClsCache> GetCacheAsync(
            StringBuilder sb,
        string imagePath,
        int cachingTimeSeconds,
        ENSource source,
        IImageResizer resizer,
        AggregateSqlRepository aggregateSqlRepository,
        IEnumerable<IDatabaseManager> databasemanager,
        ClientHub.NinjectLoggerKernel kernel,
        SendData2ServerAggregator sendData2ServerInstance,
        MasterSendData2ServerAggregator masterSendData2ServerAggregator = null,
        NotificationAggregator notifAggregator = null
        )
        {
            // swTotal times the whole call. sw is restarted after each step, so each logged figure
            // is that step alone.
            Stopwatch swTotal = Stopwatch.StartNew();
            Stopwatch sw = Stopwatch.StartNew();

            using (var jaegerSpan = new PacketParser.Entities.JaegerMonitor())
            {
                ClsCache ret = null;
                try
                {
                    sb.AppendLine($"Getting... CacheAsync {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();

                    // The aggregators are passed through the initializer because their setters are
                    // protected.
                    ret = new ClsCache() { SendData2ServerInstance = sendData2ServerInstance, MasterSendData2ServerAggregator = masterSendData2ServerAggregator, NotificationAggregator = notifAggregator, };
                    sb.AppendLine($"ret = new ClsCache has been finished. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();
                    // Any earlier cache for the same guid is removed and disposed before the new
                    // one is added, so the registry holds one instance per guid.
                    if (_cacheDictionary.TryRemove(aggregateSqlRepository.Context.Guid, out ClsCache tempCache))
                        tempCache?.Dispose();
                    sb.AppendLine($"old temp cache has been disposed. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();
                    // Registered before initialization finishes. GetCache can therefore return
                    // this instance while its repository is still being built, and Initialized
                    // reports when it is ready.
                    _cacheDictionary.TryAdd(aggregateSqlRepository.Context.Guid, ret);
                    ret.Source = source;
                    ret.Resizer = resizer;
                    // A null path throws after registration, so the catch below discards the
                    // registered instance.
                    ret.ImagePath = imagePath ?? throw new ArgumentException("Argument is needed", nameof(imagePath));

                    // An empty string passes both checks, so no directory is made and nothing is
                    // thrown. The second check throws only when creating the directory did not
                    // leave one in place.
                    if (!Directory.Exists(imagePath) && !string.IsNullOrEmpty(imagePath))
                        Directory.CreateDirectory(imagePath);

                    if (!Directory.Exists(imagePath) && !string.IsNullOrEmpty(imagePath))
                        throw new ArgumentException("Image path does not exists");
                    sb.AppendLine($"initializing context. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();
                    // Must run before any step that reads ContextGuid, which depends on Context.
                    ret.InitContext(aggregateSqlRepository.Context.Guid);
                    sb.AppendLine($"context has been initialized. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();
                    ret.CacheRepository =
                   AggregatorManager.Initialize(
                       aggregateSqlRepository,
                       databasemanager,
                       cachingTimeSeconds,
                       ret.Context);
                    sb.AppendLine($"repositiries has been created. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();

                    // Report and Professional sources skip this step. Other sources restore the
                    // current cashier from the user's stored accounting guid when a matching
                    // cashier exists.
                    if (source != ENSource.Report && source != ENSource.Professional)
                    {
                        sb.AppendLine($"getting userInfoBusiness. {sw.ElapsedMilliseconds:N0}(ms)");
                        sw = Stopwatch.StartNew();
                        //cashier info
                        var userInfoBusiness = await UserInformationBusiness.GetAsync(ret.ContextGuid);
                        // Guid.Empty means the stored user has no accounting user, so no cashier
                        // is looked up.
                        if (userInfoBusiness != null && userInfoBusiness.UserAccGuid != Guid.Empty)
                        {
                            var cashier = await CashierBusiness.GetAsync(ret.ContextGuid, userInfoBusiness.UserAccGuid, default);
                            if (cashier != null)
                                await CashierBusiness.SetCurrentCashierAsync(ret.ContextGuid, cashier.Guid, default);
                        }
                    }
                    sb.AppendLine($"handling events... {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();
                    // Removing before adding keeps this instance's handler from being attached
                    // twice to the context's sync.
                    WebContextHolder.GetWebContextHolder(ret.ContextGuid).Sync.OnSyncDoneResponse -= ret.SyncInstance_OnSyncDoneResponse;
                    WebContextHolder.GetWebContextHolder(ret.ContextGuid).Sync.OnSyncDoneResponse += ret.SyncInstance_OnSyncDoneResponse;
                    sb.AppendLine($"setting kernel. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();
                    // DI.Kernel is static, so each call replaces the kernel for every cache.
                    DI.Kernel = kernel;

                }
                catch (ThreadAbortException)
                {
                    // Rethrown without discarding the registered instance.
                    throw;
                }
                catch (OperationCanceledException)
                {
                    // Discards only this instance. DiscardFailedCache leaves the registry alone if
                    // another instance now owns the guid.
                    ret?.DiscardFailedCache(aggregateSqlRepository?.Context?.Guid);
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "22222");
                    ret?.DiscardFailedCache(aggregateSqlRepository?.Context?.Guid);
                    throw;
                }
                finally
                {
                    sb.AppendLine($"finally, creating businessAggregators. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();
                    // The business aggregator is built only for a cache that was not discarded
                    // after a failed or cancelled step.
                    if (ret != null && !ret.IsDisposed)
                        ret.BusinessAggregator = await BusinessAggregator.GetFactoryAsync(ret.ContextGuid, databasemanager?.Select(p => p.Config));
                    sb.AppendLine($"finished creating businessAggregators. {sw.ElapsedMilliseconds:N0}(ms)");
                    sb.AppendLine($"totalTime. {swTotal.ElapsedMilliseconds:N0}(ms)");
                }
                // Reached only on success. Every failure path rethrows, after the finally block
                // has run.
                return ret;
            }
        }


        /// <summary>
        /// Removes the registry entry only while it still points to this instance, so a failing
        /// older build cannot unregister a newer cache for the same guid. The instance is disposed
        /// in either case.
        /// </summary>
        private void DiscardFailedCache(string contextGuid)
        {
            if (contextGuid != null && _cacheDictionary.TryGetValue(contextGuid, out ClsCache registered) && registered == this)
                _cacheDictionary.TryRemove(contextGuid, out _);
            Dispose();
        }

        /// <summary>
        /// Returns null for a null or empty guid or for an unregistered guid. Lookup exceptions are
        /// logged and rethrown.
        /// </summary>
        static public ClsCache GetCache(string contextGuid)
        {
            try
            {
                if (string.IsNullOrEmpty(contextGuid))
                    return null;
                if (_cacheDictionary.TryGetValue(contextGuid, out ClsCache cache))
                    return cache;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"contextGuid:{contextGuid}//_cacheDictionary is null:{_cacheDictionary == null}");
                throw;
            }
            return null;
        }

        /// <summary>
        /// Keeps an existing Context and builds a new transaction cache on every call. Exceptions
        /// are only logged, so Context can stay null and later reads of ContextGuid then throw.
        /// </summary>
        protected void InitContext(string contextGuid = null)
        {
            try
            {
                if (Context == null)
                    Context = WebContextHolder.GetWebContextHolder(contextGuid);
                _transactionDistinityResultCache = new TimingCache<string, TaskCompletionSource<ReturnedSaveFuncInfo>>(contextGuid, TransactionDistinityMapper.Instance, 60 * 1000);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public ENSource Source { get; protected set; }
        public IImageResizer Resizer { get; set; }
        public bool IsDisposed { get; protected set; }
        /// <summary>
        /// Set to the time of construction. GetCacheHistory prints it for each registered cache.
        /// </summary>
        public object CtorTime { get; protected set; } = DateTime.Now;
        /// <summary>
        /// Builds a text report on the requested cache and every registered key, for logging.
        /// Exceptions are added to the report rather than thrown.
        /// </summary>
        public static string GetCacheHistory(string contextGuid)
        {
            StringBuilder ret = new StringBuilder();
            try
            {
                var current = GetCache(contextGuid);
                ret.AppendLine($"contextGuid({contextGuid}) cache is null:{current == null}");
                ret.AppendLine($"CurrentDate:{DateTime.Now}-CacheCreation:{current?.CtorTime}");
                ret.AppendLine($"CurrentCacheIsDisposed:{current?.IsDisposed ?? true}");
                // ConcurrentDictionary.Keys returns a snapshot, so the loop is not affected by
                // caches registered or removed meanwhile.
                var cacheKeys = _cacheDictionary?.Keys ?? new List<string>();
                foreach (var item in cacheKeys)
                {
                    if (string.IsNullOrEmpty(item))
                    {
                        ret.AppendLine("key is null!!");
                        continue;
                    }
                    var other = GetCache(item);
                    ret.AppendLine($"Other_caches) ContextGuid({item}) -CtorTime:{other?.CtorTime ?? ""} -CacheIsNull:{other == null} -cacheIsDisposed:{other?.IsDisposed ?? true}");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AppendLine("❌ExceptionOnGetCacheHistory:" + ex.Message);
            }
            return ret.ToString();
        }
        /// <summary>
        /// Runs on each sync-done event. It waits 10 seconds, then checks once a second until the
        /// connection is cancelled, this instance is disposed, the source is Global, or the
        /// repository is initialized. It then stores e.SyncInfo on the user information unless the
        /// stored generation time is later. Exceptions are only logged.
        /// </summary>
        protected async Task SyncInstance_OnSyncDoneResponse(object sender, SyncDoneResponseEventArgs e)
        {
            try
            {
                await Task.Delay(10 * 1000);
                while (true)
                {
                    if (e.Connection.cancellationToken.IsCancellationRequested || IsDisposed)
                        break;
                    // A Global source stops waiting at once, without checking Initialized.
                    if (Source == ENSource.Global)
                        break;
                    if (Initialized)
                        break;
                    await Task.Delay(1000);
                }
                using (new PacketParser.Entities.JaegerMonitor())
                {
                    // Cancellation and disposal are checked again because the wait loop can also
                    // end on those conditions.
                    if (e.Connection.cancellationToken.IsCancellationRequested || IsDisposed)
                        return;
                    var userInfo = await UserInformationBusiness.GetAsync(ContextGuid);
                    if (e.Connection.cancellationToken.IsCancellationRequested || IsDisposed)
                        return;
                    if (userInfo == null)
                        return;
                    // For example, a stored time of 100 keeps the record against an incoming 90
                    // but is overwritten by an incoming 100, since the test is strict. With no
                    // stored value, the lifted comparison is false and the record is saved.
                    if (userInfo != null && userInfo.SyncInfo?.SyncInfo?.ServerGenerationTime > e.SyncInfo.ServerGenerationTime)
                        return;
                    // Creates the Sync holder when the user information has none yet.
                    userInfo.SyncInfo = userInfo.SyncInfo ?? new Sync();
                    userInfo.SyncInfo.SyncInfo = e.SyncInfo;
                    await userInfo.SaveAsync(e.Connection.cancellationToken);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        /// <summary>
        /// Connects the buffer using only the first config, stamped with the current cashier, the
        /// context guid and, for Report, a department summary. Errors are returned, not thrown.
        /// Cancellation maps to the Duplicated status, other failures to NotSubscriber, and the
        /// finally block never leaves value null.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>> ConnectAsync(IEnumerable<ClientConfig> configs = null, CancellationToken token = default, bool ignoreCashierGuidEmpty = false)
        {
            using (new PacketParser.Entities.JaegerMonitor())
            {

                // Progress marker included in the error log to show how far the method got.
                int line = 0;
                var ret = new ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>();
                try
                {

                    // Only the first config is kept. The rest are dropped before any are stamped
                    // or validated.
                    if (configs?.Any() == true)
                    {
                        configs = new List<ClientConfig> { configs.First() };
                    }

                    // The counter rises once per one-second delay and the loop breaks when it
                    // passes 100, after about 101 seconds. The break is logged and the connect
                    // continues, so CashierGuid can still be Guid.Empty.
                    var waiteForCashierLogin = 0;
                    if (Source != ENSource.Global)
                    {
                        while (CashierBusiness.GetCurrentCashierGuid(ContextGuid) == Guid.Empty && !ignoreCashierGuidEmpty)
                        {
                            waiteForCashierLogin++;
                            await Task.Delay(1000);
                            if (waiteForCashierLogin > 100)
                            {
                                Log.Error($"cashier did not loggedIn after {waiteForCashierLogin}");
                                break;
                            }
                        }
                    }
                    // Only the Report source loads the department summary. Other sources assign
                    // null.
                    var ds = Source == ENSource.Report ? await EntityCache.Business.Report.GlobalReportBusiness.GetDepartmentEntitySummeryAsync(this.ContextGuid, default) : null;
                    if (configs?.Any() == true)
                    {
                        foreach (var c in configs)
                        {
                            c.DepartmentEntitySummery = ds;
                            c.CashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                            c.ClientContextGuid = ContextGuid;
                        }
                    }

                    line = 1;
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    line = 2;
                    // Polls every 100 ms until the repository exposes a local setting. Disposal
                    // returns early, and the finally block then fills in a NotSubscriber value. A
                    // cancelled token makes Task.Delay throw OperationCanceledException.
                    while (CacheRepository?.ILocalSetting == null)
                    {
                        if (IsDisposed)
                            return ret;
                        line = 3;
                        await Task.Delay(100, token);
                    }
                    line = 4000;
                    WebErrorLog.ClientUsername = configs?.FirstOrDefault()?.UserName;
                    // Credentials are checked only when configs were passed. These
                    // ArgumentExceptions reach the general catch and give NotSubscriber.
                    if (configs != null)
                    {
                        if (string.IsNullOrEmpty(configs?.FirstOrDefault()?.UserName))
                            throw new ArgumentException("userName OnConfig is null or empty!");
                        if (string.IsNullOrEmpty(configs?.FirstOrDefault()?.Password))
                            throw new ArgumentException("Password OnConfig is null or empty!");
                    }
                    // Created only on the first connect. This assignment runs the Buffer setter's
                    // wiring.
                    Buffer ??= new ClientHub.Buffer(Source, DI.Kernel, Context);
                    line = 40;
                    if (token.IsCancellationRequested)
                        ret.AddErrorTokenIsCancelled();
                    var connected = await Buffer.ConnectAsync(configs, token, await LocalSettingBusiness.GetDbGuidAsync(ContextGuid));
                    ret.AddReturnedValue(connected);
                    ret.value = connected.value;
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                    ret.value = new LoginResponseEventArgs() { Status = PacketParser.Entities.EnLoginResult.Duplicated };
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"Line:{line}//Buffer is null:{Buffer == null}//isDisposed:{IsDisposed}//Configs:{configs?.Select(p => p.UserName).ToStringJson(false)}");
                    ret.AddReturnedValue(ex);
                    ret.value = new LoginResponseEventArgs() { Status = PacketParser.Entities.EnLoginResult.NotSubscriber };
                }
                finally
                {
                    // Ensures callers always receive a login result, even after an early return.
                    if (ret.value == null)
                        ret.value = new LoginResponseEventArgs() { Status = PacketParser.Entities.EnLoginResult.NotSubscriber, LoginResultMessage = "Value is null!!" };
                }
                return ret;

            }
        }

        /// <summary>
        /// Returns the completion source already stored for tranName, or creates one and stores it
        /// through UpdateTimeAsync. A caller awaits its Task for the outcome that
        /// TransactionDestiny sets. An unregistered guid makes GetCache return null, and the
        /// resulting exception is logged and rethrown.
        /// </summary>
        internal static async Task<TaskCompletionSource<ReturnedSaveFuncInfo>> ObserveTransactionDistinity(string contextGuid, string tranName)
        {
            try
            {
                var cache = GetCache(contextGuid);
                if (cache._transactionDistinityResultCache.TryGetValue(tranName, out TaskCompletionSource<ReturnedSaveFuncInfo> ret))
                    if (ret != null)
                        return ret;
                ret = new TaskCompletionSource<ReturnedSaveFuncInfo>();
                await cache._transactionDistinityResultCache.UpdateTimeAsync(tranName, ret);
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Commits or rolls back tranName on the first database manager that reports it exists. If
        /// no manager has it, ret comes back without an error. The caller attributes are passed on
        /// to the manager and logged on failure. The finally block completes any waiting source.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> TransactionDestiny(
        string contextGuid,
        string tranName,
            bool isRollBack,
        bool disposeContext = true,
        [CallerMemberName] string memberName = "",
[CallerFilePath] string sourceFilePath = "",
[CallerLineNumber] int sourceLineNumber = 0,
        string debugInfo = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (GetCache(contextGuid)?.DatabaseManager == null)
                    return ret.AddError(0, "Static cache or DataBaseManager is null");
                var dbManagers = GetCache(contextGuid)?.DatabaseManager;
                if (dbManagers == null || !dbManagers.Any())
                    return ret.AddError(0, "dbmanager is null or empty!", nameof(dbManagers));
                // Stops at the first manager holding the transaction, so later managers are not
                // checked.
                foreach (var dbManager in dbManagers)
                {
                    if (dbManager != null && await dbManager.ExistsAsync(tranName))
                        return isRollBack
                            ? ret.AddReturnedValue(await dbManager.RollBackTransactionAsync(tranName, disposeContext, memberName, sourceFilePath, sourceLineNumber))
                            : ret.AddReturnedValue(await dbManager.CommitTransactionAsync(tranName, disposeContext, memberName, sourceFilePath, sourceLineNumber, debugInfo));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"memberName:{memberName}//sourceFilePath:{sourceFilePath}//sourceLineNumber:{sourceLineNumber}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                try
                {
                    if (GetCache(contextGuid)._transactionDistinityResultCache.TryGetValue(tranName, out TaskCompletionSource<ReturnedSaveFuncInfo> f))
                    {
                        if (f != null)
                        {
                            // On rollback, observers get a fixed error result whatever the
                            // rollback returned. On commit, they get ret. TrySetResult does
                            // nothing on a source already completed.
                            if (isRollBack)
                            {
                                f.TrySetResult(new ReturnedSaveFuncInfo().AddError("transaction has been roll backed"));
                            }
                            else
                                f.TrySetResult(ret);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"memberName:{memberName}//sourceFilePath:{sourceFilePath}//sourceLineNumber:{sourceLineNumber}");
                    ret.AddReturnedValue(ex);
                }
            }
            return ret;
        }

        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Idempotent. IsDisposed is set first, so a second call, including the one from
        /// DiscardFailedCache, returns at once. The observers are disposed on a background task
        /// that is not awaited. An exception in any step is logged and the remaining steps are
        /// skipped.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            using (new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    if (IsDisposed)
                        return;
                    IsDisposed = true;

                    _ = Task.Run(DisposeObservers);
                    _cacheDictionary.TryRemove(ContextGuid, out _);
                    if (Buffer != null)
                    {
                        // Handlers are detached before the buffer is disposed, so buffer events
                        // stop reaching this instance.
                        Buffer.Connected -= Buffer_Connected;
                        Buffer.Disconnected -= Buffer_Disconnected;
                        Buffer.Connecting -= Buffer_Connecting;
                        Buffer.LoggedIn -= Buffer_LoggedIn;
                    }
                    Buffer?.Dispose();
                    Buffer = null;
                    CacheRepository?.Dispose();
                    CacheRepository = null;
                    WebService?.Dispose();
                    WebService = null;
                    CusAddress?.Dispose();
                    CusAddress = null;
                    _sLocalSetting?.Dispose();
                    _sLocalSetting = null;
                    // Reads ContextGuid, so it relies on Context having been set.
                    WebContextHolder.GetWebContextHolder(ContextGuid).Sync.OnSyncDoneResponse -= SyncInstance_OnSyncDoneResponse;
                    CacheRepository?.Upload?.Dispose();
                    // Setting the events to null drops every outside subscriber.
                    BufferLoggedIn = null;
                    BufferConnected = null;
                    BufferConnecting = null;
                    BufferDisconnected = null;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        /// <summary>
        /// Each buffer handler raises the matching public event with this instance as sender.
        /// </summary>
        private Task Buffer_LoggedIn(object sender, LoginResponseEventArgs e)
        {
            return PacketParser.Utilities.RaiseEvent(BufferLoggedIn, this, e);

        }

        Task Buffer_Connecting(object sender, EventArgs e)
        {
            return PacketParser.Utilities.RaiseEvent(BufferConnecting, this, e);

        }

        /// <summary>
        /// Fetches the same kind of customer buffer as SendOnCustomerBuffer, but returns it without
        /// disposing it. Throws NullReferenceException when no buffer exists.
        /// </summary>
        internal Task<ReturnedSaveFuncInfoWithValue<ClientHub.Buffer>> GetCustomerBuffer(string username, string password, CancellationToken token, int timeOut)
        {
            return Buffer.GetCustomerBufferAsync(username, password, token, timeOut);
        }

        /// <summary>
        /// Clears the buffer before raising Disconnected. Only exceptions thrown while starting the
        /// raise are caught. A fault in the returned task reaches the caller.
        /// </summary>
        Task Buffer_Disconnected(object sender, BaseEventArgs e)
        {
            try
            {
                Buffer?.Clear();
                return PacketParser.Utilities.RaiseEvent(BufferDisconnected, this, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        private Task Buffer_Connected(object sender, BaseEventArgs e)
        {
            try
            {
                return PacketParser.Utilities.RaiseEvent(BufferConnected, this, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Stamps the new cashier guid and this context on every buffer config, then starts a
        /// reconnect without awaiting it. The UserInformation source skips the reconnect. Errors
        /// from the reconnect task are not observed here, and a missing registry entry throws into
        /// the catch.
        /// </summary>
        internal void SetCashierGuid(Guid cashierGuid)
        {
            try
            {
                if (Buffer == null)
                    return;

                var cs = Buffer.Configs;
                if (cs != null && cs.Any())
                {
                    foreach (var c in cs)
                    {
                        c.CashierGuid = cashierGuid;
                        c.ClientContextGuid = ContextGuid;
                    }
                }
                // Reads Source through the registry rather than this instance, so it throws if the
                // guid is not registered.
                if (GetCache(ContextGuid).Source != ENSource.UserInformation)
                    _ = Buffer.ConnectAsync(cs);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }

}
