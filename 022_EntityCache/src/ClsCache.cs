/*
 * Keeps one cache object per context guid in a static dictionary and ties together that context's
 * repositories, business aggregator, server buffer and transaction results. GetCacheAsync builds
 * an instance, disposes and replaces any earlier one for the same guid, and sets up the context,
 * repositories, current cashier and sync handler. ConnectAsync then creates or reuses the buffer
 * and logs in, and the send methods forward packets through it. Transaction results meet through a
 * shared timing cache: ObserveTransactionDistinity hands out a completion source per transaction
 * name, and TransactionDestiny commits or rolls back and completes it. Dispose removes the
 * instance from the dictionary and tears everything down once.
 */
using ClientHub;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.OrderDepot.OrderSanad;
using EntityCache.Business.Report;
using EntityCache.Cache.Repository;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Uploader;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Connection;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.DepartmentEntitySummery;
using static PacketParser.Utilities;
using Buffer = ClientHub.Buffer;

namespace EntityCache
{
    /// <summary>
    /// Implements both disposal interfaces through the same Dispose, which runs its teardown only
    /// once because of the IsDisposed guard.
    /// </summary>
    public class ClsCache : Obsevable, PacketParser.Entities.Interfaces.INpDisposable, IDisposable
    {
        #region Static
        /// <summary>
        /// Shared by every instance and keyed by context guid. GetCacheAsync replaces entries,
        /// GetCache reads them and Dispose removes them, so lookups and writes can come from
        /// different threads.
        /// </summary>
        protected static ConcurrentDictionary<string, ClsCache> _cacheDictionary = new ConcurrentDictionary<string, ClsCache>();
        #endregion

        #region FieldVariable
        /// <summary>
        /// Holds a completion source per transaction name. InitContext creates it,
        /// ObserveTransactionDistinity adds to it and TransactionDestiny completes what it finds.
        /// </summary>
        private TimingCache<string, TaskCompletionSource<ReturnedSaveFuncInfo>> _transactionDistinityResultCache;
        /// <summary>
        /// Backing field of the Buffer property. Set it through the property so the event handlers
        /// and uploader get wired; only DisposeBuffer writes null here directly.
        /// </summary>
        private Buffer _buffer;
        private ILocalSettingRepository _sLocalSetting;
        /// <summary>
        /// Each ConnectAsync cancels the source of the previous call before making its own, so a
        /// newer connect makes an older one give up.
        /// </summary>
        private CancellationTokenSource _connectTokenSource;
        /// <summary>
        /// One slot, so at most one ConnectAsync body runs at a time.
        /// </summary>
        private SemaphoreSlim _connectSemaphore = new SemaphoreSlim(1, 1);
        #endregion

        #region EventDefination
        /// <summary>
        /// Raised with this cache as sender whenever the current buffer raises the matching event;
        /// Dispose clears all four.
        /// </summary>
        public event Func<Object, LoginResponseEventArgs, Task> BufferLoggedIn;
        public event Func<Object, BaseEventArgs, Task> BufferConnected;
        public event Func<Object, EventArgs, Task> BufferConnecting;
        public event Func<Object, BaseEventArgs, Task> BufferDisconnected;
        #endregion

        #region Properties
        public Interfaces.Sync.SendData2ServerAggregator SendData2ServerInstance { get; protected set; }
        public Interfaces.Sync.MasterSendData2ServerAggregator MasterSendData2ServerAggregator { get; protected set; }
        public Interfaces.Notification.NotificationAggregator NotificationAggregator { get; protected set; }
        public WebContextHolder Context { get; protected set; }
        public string ContextGuid { get { return Context.Guid; } }
        public WebServiceHandlers WebService { get; protected set; }
        public CustomerAddressCacheRepository CusAddress { get; protected set; }
        /// <summary>
        /// False both when there is no buffer (the null falls to true, then is negated) and when
        /// the buffer is disposed.
        /// </summary>
        public bool BufferEnable
        {
            get
            {
                return !(_buffer?.IsDispsed ?? true);
            }
        }
        /// <summary>
        /// Gives None when no buffer has been created yet.
        /// </summary>
        public EnConnectionType BufferConnectionType
        {
            get
            {
                return (Buffer?.ConnectionType ?? EnConnectionType.None);
            }
        }
        /// <summary>
        /// With no buffer this returns an already-cancelled token, so callers stop at once instead
        /// of waiting.
        /// </summary>
        /// <summary>
        /// The buffer's last login answer; Unknown when there is no buffer.
        /// </summary>
        public LoginResponseEventArgs BufferLoginState { get { return _buffer?.LastLoginState ?? new LoginResponseEventArgs { Status = EnLoginResult.Unknown }; } }
        /// <summary>The server buffer (null when none), for the loops that send through it.</summary>
        public Buffer ServerBuffer => _buffer;
        public CancellationToken BufferCancellationToken { get { return _buffer?.CancellationToken ?? new CancellationToken(true); } }
        /// <summary>
        /// Swapping buffers moves the handlers to the new buffer and rebuilds the uploader and web
        /// service handlers around it.
        /// </summary>
        private Buffer Buffer {
            get {
                return _buffer;
            }
            set {
                try
                {
                    // A null assignment is ignored, so the property cannot clear the buffer;
                    // DisposeBuffer sets the field to null instead.
                    if (value == null)
                        return;
                    // Unsubscribes from the old buffer first so it no longer raises this cache's
                    // events after the swap.
                    if (_buffer != null)
                    {
                        _buffer.Connected -= Buffer_Connected;
                        _buffer.Disconnected -= Buffer_Disconnected;
                        _buffer.Connecting -= Buffer_Connecting;
                        _buffer.LoggedIn -= Buffer_LoggedIn;
                    }
                    _buffer = value;
                    _buffer.Connected += Buffer_Connected;
                    _buffer.Disconnected += Buffer_Disconnected;
                    _buffer.Connecting += Buffer_Connecting;
                    _buffer.LoggedIn += Buffer_LoggedIn;

                    // The uploader's config holds the buffer client, so a new Upload is made for
                    // each buffer, with chunks between 256 and 512 KB and the image path as temp
                    // folder.
                    CacheRepository.Upload = new Upload(Context);
                    CacheRepository.Upload.Init(new UploadConfig()
                    {
                        BufferClient = _buffer,
                        MaxChunkKb = 512,
                        MinChunkKb = 256,
                        RetryOnFault = true,
                        TempPath = ImagePath
                    });

                    WebService = new WebServiceHandlers(this, ImagePath);
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed; if one comes after the field is assigned,
                    // the new buffer stays in place even though the uploader or web service may
                    // not have been rebuilt.
                    Log.Error(ex, "");
                }
            }
        }
        public String ImagePath { get; protected set; }
        /// <summary>
        /// Null until CacheRepository is set.
        /// </summary>
        public IEnumerable<IDatabaseManager> DatabaseManager { get { return CacheRepository?.DatabaseManager; } }
        public IEnumerable<PacketParser.Entities.EnCacheConfig> Configs { get { return DatabaseManager.Select(p => p.Config); } }
        public IEnumerable<ClientConfig> BufferConfigs { get { return Buffer.Configs; } }
        /// <summary>
        /// SingleOrDefault gives null when no manager has the Accounting config or there is no
        /// repository, and throws if two managers share it; the four properties below follow the
        /// same rule for their configs.
        /// </summary>
        public IDatabaseManager AccDatabaseManager
        {
            get
            {
                var x = DatabaseManager;
                return x?.SingleOrDefault(x => x.Config == EnCacheConfig.Accounting);
            }
        }
        public IDatabaseManager AdvDatabaseManager
        {
            get
            {
                var x = DatabaseManager;
                return x?.SingleOrDefault(x => x.Config == EnCacheConfig.Advertise);
            }
        }
        public IDatabaseManager GlobalDatabaseManager
        {
            get
            {
                var x = DatabaseManager;
                return x?.SingleOrDefault(x => x.Config == EnCacheConfig.Global);
            }
        }
        public IDatabaseManager AttDatabaseManager
        {
            get
            {
                var x = DatabaseManager;
                return x?.SingleOrDefault(x => x.Config == EnCacheConfig.Attendance);
            }
        }
        public IDatabaseManager DptDatabaseManager
        {
            get
            {
                var x = DatabaseManager;
                return x?.SingleOrDefault(x => x.Config == EnCacheConfig.Department);
            }
        }

        public AggregateSqlRepository CacheRepository { get; protected set; }
        /// <summary>
        /// False until GetCacheAsync has assigned CacheRepository.
        /// </summary>
        public Boolean Initialized { get { return CacheRepository?.Initialized ?? false; } }
        public BusinessAggregator BusinessAggregator { get; protected set; }
        /// <summary>
        /// Stamped when the object is built; GetCacheHistory prints it for each cached context.
        /// </summary>
        public object CtorTime { get; protected set; } = DateTime.Now;
        public ENSource Source { get; protected set; }
        public IImageResizer Resizer { get; set; }
        public bool IsDisposed { get; protected set; }
        /// <summary>Whether the database server has full-text search; set by JallaLio's BaseDataBaseAction.GetFullSearchTextStateAsync.</summary>
        public bool? FullTextSearchState { get; set; }

        public IOrderSanadGenerator OrderSanadGenerator { get; set; }
        /// <summary>
        /// The running program's version, set by the host; records made here note it.
        /// </summary>
        public string ApplicationVersion { get; set; }
        /// <summary>
        /// Number formatting of the company (rounding digits, currency unit); the defaults until
        /// the host sets it.
        /// </summary>
        public PacketParser.Settings.Accounting.MultiLanguageSettings MultiLanguageConfig { get; set; } = new PacketParser.Settings.Accounting.MultiLanguageSettings();
        #endregion

        #region Methods
        /// <summary>
        /// Logs in on a separate customer buffer with the given credentials, sends the packets on
        /// it and disposes it when the method leaves. Errors from getting the buffer are merged
        /// into the result and stop the send; any exception is logged and added to the result
        /// instead of thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendOnCustomerBuffer(string customerUserName, string customerPassword, List<Packet> packets, CancellationToken token, Priority PriorityLevel = Priority.High, int timeout = 60000)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var buffer = await Buffer.GetCustomerBufferAsync(customerUserName: customerUserName, customerPassword: customerPassword, token: token, timeOut: timeout);
                using var customerBuffer = buffer.value;
                ret.AddReturnedValue(buffer);

                if(ret.HasError)
                    return ret;
                // The token is checked again between getting the buffer and sending.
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
        /// These send overloads throw when there is no buffer rather than returning an error, and
        /// hand back the buffer's task directly so its failures reach the caller.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SendData(List<Packet> lstPacket, Priority PriorityLevel = Priority.Normal)
        {
            if (Buffer == null)
                throw new NullReferenceException("buffer is null!");

            return Buffer.SendData(lstPacket, PriorityLevel);
        }

        /// <summary>
        /// All timing, retry and batch values are forwarded unchanged to the buffer.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SendAndWaitForResponse(List<Packet> packets, CancellationToken token, int TimeOutSeconds = 20, short RetryCount = 2, short NextRetrySeconds = 10, short BatchCount = 10)
        {
            if (Buffer == null)
                throw new NullReferenceException("buffer is null!");

            return Buffer.SendAndWaitForResponse(packets, token, TimeOutSeconds, RetryCount, NextRetrySeconds, BatchCount);
        }

        public Task SendData(Packet Data, String guid)
        {
            if (Buffer == null)
                throw new NullReferenceException("buffer is null!");

            return Buffer.SendData(Data, guid);
        }

        public Task SendData(Packet packetData, Priority PriorityLevel = Priority.Normal)
        {
            if (Buffer == null)
                throw new NullReferenceException("buffer is null!");

            return Buffer.SendData(packetData, PriorityLevel);
        }


        /// <summary>
        /// Each setup step appends its elapsed milliseconds to sb, restarting sw between steps, and
        /// swTotal gives the total at the end.
        /// </summary>
        public static async Task<ClsCache> GetCacheAsync(
            StringBuilder sb,
            String imagePath,
            Int32 cachingTimeSeconds,
            ENSource source,
            IImageResizer resizer,
            AggregateSqlRepository aggregateSqlRepository,
            IEnumerable<IDatabaseManager> databasemanager,
            NinjectLoggerKernel kernel,
            Interfaces.Sync.SendData2ServerAggregator sendData2ServerInstance,
            Interfaces.Sync.MasterSendData2ServerAggregator masterSendData2ServerAggregator = null,
            Interfaces.Notification.NotificationAggregator notifAggregator = null
            )
        {
            var swTotal = Stopwatch.StartNew();
            var sw = Stopwatch.StartNew();
            using (var monitor = new JaegerMonitor())
            {
                ClsCache ret = null;
                try
                {
                    sb.AppendLine($"Getting... CacheAsync {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();
                    ret = new ClsCache()
                    {
                        SendData2ServerInstance = sendData2ServerInstance,
                        MasterSendData2ServerAggregator = masterSendData2ServerAggregator,
                        NotificationAggregator = notifAggregator
                    };
                    sb.AppendLine($"ret = new ClsCache has been finished. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();

                    // The old entry is removed and disposed before the new one is added. The old
                    // Dispose removes the dictionary entry under its own guid, so adding the new
                    // instance first would let that call remove it.
                    if (_cacheDictionary.TryRemove(aggregateSqlRepository.Context.Guid, out var oldCache))
                    {
                        oldCache?.Dispose();
                    }
                    sb.AppendLine($"old temp cache has been disposed. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();

                    // The instance is visible to GetCache from here on, while Initialized stays
                    // false until CacheRepository is set below.
                    _cacheDictionary.TryAdd(aggregateSqlRepository.Context.Guid, ret);
                    ret.Source = source;
                    ret.Resizer = resizer;
                    // A null path throws here. The general catch logs it and the method still
                    // returns the instance; because InitContext has not yet run, Context is null
                    // and the finally block skips the business aggregator.
                    ret.ImagePath = imagePath ?? throw new ArgumentException($"Argument is needed", nameof(imagePath));
                    // Creates the folder if missing, then checks again so a path that could not be
                    // created is reported. An empty path skips both checks.
                    if (!System.IO.Directory.Exists(imagePath) && !string.IsNullOrEmpty(imagePath))// dir does not exists
                    {
                        System.IO.Directory.CreateDirectory(imagePath);
                    }
                    if (!System.IO.Directory.Exists(imagePath) && !string.IsNullOrEmpty(imagePath))// dir does not exists
                    {
                        throw new ArgumentException($"Image path does not exists");
                    }
                    sb.AppendLine($"initializing context. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();

                    // Must run before the repositories are built, since ret.Context is passed to
                    // AggregatorManager.Initialize.
                    ret.InitContext(contextGuid: aggregateSqlRepository.Context.Guid);
                    sb.AppendLine($"context has been initialized. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();

                    ret.CacheRepository = AggregatorManager.Initialize(
                        aggregatedRepository: aggregateSqlRepository,
                        databaseManagers: databasemanager,
                        cachingTimeSeconds: cachingTimeSeconds,
                        context: ret.Context);
                    sb.AppendLine($"repositiries has been created. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();

                    // For sources other than CompanyAccounting and Test, the user's account guid,
                    // when not empty, is used to load a cashier and make it current. ConnectAsync
                    // later waits for that current cashier.
                    if (source != ENSource.CompanyAccounting && source != ENSource.Test)
                    {
                        sb.AppendLine($"getting userInfoBusiness. {sw.ElapsedMilliseconds:N0}(ms)");
                        sw = Stopwatch.StartNew();
                        var userInfoBusiness = await UserInformationBusiness.GetAsync(contextGuid: ret.ContextGuid);
                        if (userInfoBusiness != null && userInfoBusiness.UserAccGuid != Guid.Empty)
                        {
                            var userCashierBusiness = await CashierBusiness.GetAsync(context: ret.ContextGuid, cashierGuid: userInfoBusiness.UserAccGuid);
                            if (userCashierBusiness != null)
                            {
                                await CashierBusiness.SetCurrentCashierAsync(context: ret.ContextGuid, cashierGuid: userCashierBusiness.Guid);
                            }
                        }
                    }

                    sb.AppendLine($"handling events... {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();
                    // Subscribes this instance so finished syncs are written into the user
                    // information; Dispose removes the handler.
                    WebContextHolder.GetWebContextHolder(ret.ContextGuid).Sync.OnSyncDoneResponse -= ret.SyncInstance_OnSyncDoneResponse;
                    WebContextHolder.GetWebContextHolder(ret.ContextGuid).Sync.OnSyncDoneResponse += ret.SyncInstance_OnSyncDoneResponse;

                    sb.AppendLine($"setting kernel. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();
                    DI.Kernel = kernel;//to avoid leak of kernels in webservice test
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "22222");
                }
                finally
                {
                    sb.AppendLine($"finally, creating businessAggregators. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();
                    // Runs even when setup failed above, so BusinessAggregator is attempted
                    // whenever the context was initialized.
                    if (ret?.Context != null)
                        ret.BusinessAggregator = await EntityCache.Business.BusinessAggregator.GetFactoryAsync(ret.ContextGuid, databasemanager?.Select(p => p.Config));
                    // sb ends with the step time and the whole call's time.
                    sb.AppendLine($"finished creating businessAggregators. {sw.ElapsedMilliseconds:N0}(ms)");
                    sb.AppendLine($"totalTime. {swTotal.ElapsedMilliseconds:N0}(ms)");
                }
                // Null only if building the ClsCache object itself threw.
                return ret;
            }
        }
        /// <summary>
        /// Returns null for a null or empty guid and for a guid with no entry. Exceptions are
        /// logged with the guid and rethrown.
        /// </summary>
        public static ClsCache GetCache(String contextGuid)
        {
            try
            {
                if (String.IsNullOrEmpty(contextGuid))
                    return null;
                if (_cacheDictionary.TryGetValue(contextGuid, out var ret))
                    return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"contextGuid:{contextGuid}//_cacheDictionary is null:{_cacheDictionary == null}");
                throw;
            }
            return null;
        }
        /// <summary>
        /// An existing Context is kept, but the transaction result cache is always replaced. Its
        /// errors are logged and swallowed.
        /// </summary>
        protected void InitContext( String contextGuid = null)
        {
            try
            {
                if (Context == null)
                    Context = WebContextHolder.GetWebContextHolder(contextGuid);
                // The transaction cache is bound to the context guid and given 60000 as its timing
                // value.
                _transactionDistinityResultCache = new TimingCache<String, TaskCompletionSource<ReturnedSaveFuncInfo>>(contextGuid, TransactionDistinityMapper.Instance, 60000);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Builds a diagnostic text about the requested cache and every other cached context:
        /// creation time, whether it is null and whether it is disposed. Exceptions are logged and
        /// appended to the text instead of thrown.
        /// </summary>
        public static String GetCacheHistory(String contextGuid)
        {
            StringBuilder sb = new StringBuilder(100000);
            try
            {
                var thisCache = GetCache(contextGuid);
                sb.AppendLine($"contextGuid({contextGuid}) cache is null:{thisCache == null}");
                sb.AppendLine($"CurrentDate:{DateTime.Now}-CacheCreation:{thisCache?.CtorTime}");
                sb.AppendLine($"CurrentCacheIsDisposed:{thisCache?.IsDisposed ?? true}");
                foreach (var item in _cacheDictionary?.Keys ?? new List<string>())
                {
                    // Empty keys are reported and skipped because GetCache would return null for
                    // them anyway.
                    if (string.IsNullOrEmpty(item))
                    {
                        sb.AppendLine("key is null!!");
                        continue;
                    }

                    var cache = GetCache(item);
                    sb.AppendLine($"Other_caches) ContextGuid({item}) -CtorTime:{cache?.CtorTime ?? ""} -CacheIsNull:{cache == null} -cacheIsDisposed:{cache?.IsDisposed ?? true}");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                sb.AppendLine("❌ExceptionOnGetCacheHistory:" + ex.Message);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Waits in 10-second steps until the cache is initialized. An Automatic source stops
        /// waiting after the first step, and cancellation or disposal ends the handler. Then it
        /// stores the incoming sync info on the user unless the stored one is newer.
        /// </summary>
        protected async Task SyncInstance_OnSyncDoneResponse(Object sender, SyncDoneResponseEventArgs e)
        {
            try
            {
                while (true)
                {
                    await Task.Delay(10000);
                    if (Source == ENSource.Automatic)
                        break;
                    if (e.Connection.cancellationToken.IsCancellationRequested || IsDisposed)
                        return;
                    if (Initialized)
                        break;
                }
                using var monitor = new JaegerMonitor();
                if (e.Connection.cancellationToken.IsCancellationRequested || IsDisposed)
                    return;
                var businessUser = await UserInformationBusiness.GetAsync(contextGuid: ContextGuid);
                if (e.Connection.cancellationToken.IsCancellationRequested || IsDisposed)
                    return;
                if (businessUser == null)
                    return;
                // Only newer or equal info replaces the stored one. With stored time 5 and
                // incoming 3 the handler returns; with stored 3 and incoming 5 it saves. When
                // nothing is stored, the lifted comparison is false, so the incoming info is
                // written.
                if (businessUser.SyncInfo?.SyncInfo?.ServerGenerationTime > e.SyncInfo.ServerGenerationTime)
                {
                    return;
                }
                // Creates the sync holder on first use so the assignment below has a target.
                businessUser.SyncInfo ??= new Sync();
                businessUser.SyncInfo.SyncInfo = e.SyncInfo;
                await businessUser.SaveAsync(token: e.Connection.cancellationToken);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Cancels any earlier connect, links a new token to tokenInput and runs alone under the
        /// semaphore. It waits for a current cashier and the local settings, fills the config,
        /// makes a buffer if needed and logs in. The result always carries a login value:
        /// ServerToken on cancellation, Unknown on other failures.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>> ConnectAsync(EnConnectionType connectionType, IEnumerable<ClientConfig> configs = null, CancellationToken tokenInput = new CancellationToken(), bool ignoreCashierGuidEmpty = false)
        {
            using var monitor = new JaegerMonitor();
            var line = 0;
            var ret = new ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>();

            _connectTokenSource?.Cancel();
            _connectTokenSource = CancellationTokenSource.CreateLinkedTokenSource(tokenInput);
            var token = _connectTokenSource.Token;


            try
            {
                // The guard gets the semaphore with a 10000 value and the linked token; its
                // release comes when the using block ends.
                using (await _connectSemaphore.GaurdAsync(true, $"clsCache.{nameof(ConnectAsync)}", 10000, token))
                {
                    // Only the first config is kept and passed on.
                    if (configs != null && configs.Any()) // only one config is needed
                        configs = new List<ClientConfig>()
                        {
                            configs.First(),
                        };

                    int waiteForCashierLogin = 0; // if cashier is not loggedin so wait a little
                    // Non-Automatic sources wait for a current cashier unless
                    // ignoreCashierGuidEmpty is set. The counter rises before each 1-second delay
                    // and the loop breaks when it passes 100, so the longest wait is 101 delays.
                    // Cancellation during a delay throws and ends as ServerToken.
                    if (Source != ENSource.Automatic)
                        while (CashierBusiness.GetCurrentCashierGuid(ContextGuid) == Guid.Empty && (ignoreCashierGuidEmpty == false && !token.IsCancellationRequested))
                        {
                            waiteForCashierLogin++;
                            await Task.Delay(1000, cancellationToken: token);
                            if (waiteForCashierLogin > 100)
                            {
                                Log.Error($"cashier did not loggedIn after {waiteForCashierLogin}");
                                break;
                            }
                        }
                    WebDepartmentEntitySummery dptEntitySummery = null;
                    // Only CompanyAccounting loads a department summary; for other sources the
                    // configs receive null.
                    if (Source == ENSource.CompanyAccounting)
                    {
                        dptEntitySummery = await GlobalReportBusiness.GetDepartmentEntitySummeryAsync(ContextGuid, token);
                    }
                    // Each config is stamped with the summary, the current cashier guid (still
                    // empty if the wait gave up) and this context guid.
                    if (configs?.Any() ?? false) // set cashierGuid to config
                    {
                        foreach (var conf in configs)
                        {
                            conf.DepartmentEntitySummery = dptEntitySummery;
                            conf.CashierGuid = CashierBusiness.GetCurrentCashierGuid(context: ContextGuid);
                            conf.ClientContextGuid = ContextGuid;
                        }
                    }
                    // The line counter only marks progress for the error log below.
                    line = 1;
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                    line = 2;
                    // Polls once a second until the repository has local settings. Disposal or
                    // cancellation returns with no error added, and the finally block then sets
                    // ServerToken when cancelled or Unknown with "Value is null!!" otherwise.
                    while (CacheRepository?.ILocalSetting == null)
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return ret;
                        line = 3;
                        await Task.Delay(1000, token);
                    }

                    line = 4000;
                    ClientConfig conf1 = configs?.FirstOrDefault();
                    WebErrorLog.ClientUsername = conf1?.UserName;
                    if (configs != null)//do it because Entity holder provide configs as pass null
                    {
                        // Missing credentials throw here, which the general catch turns into an
                        // Unknown login with the error in the result.
                        if (string.IsNullOrEmpty(conf1?.UserName))
                            throw new ArgumentException($"userName OnConfig is null or empty!");
                        if (string.IsNullOrEmpty(conf1?.Password))
                            throw new ArgumentException($"Password OnConfig is null or empty!");
                    }
                    token.ThrowIfCancellationRequested();

                    // A disposed buffer is dropped and a fresh one built. connectionType only
                    // applies when a new buffer is made; a live buffer keeps its own type.
                    if (Buffer?.IsDispsed ?? true)
                    {
                        DisposeBuffer();
                    }
                    if (Buffer == null)
                    {
                        Buffer = new Buffer(source: Source, kernel: DI.Kernel, contextHolder: Context, connectionType: connectionType);
                    }
                    line = 40;
                    if (token.IsCancellationRequested)
                        ret.AddErrorTokenIsCancelled("token is Cancelled!");

                    // The database guid is fetched first and sent along with the config and the
                    // linked token.
                    var connectResult = await Buffer.ConnectAsync(
                        configs,
                        cancellationToken: token,
                        dbGuid: await LocalSettingBusiness.GetDbGuidAsync(
                                    context: ContextGuid,
                                    cancellationToken: token)
                        );
                    ret.AddReturnedValue(connectResult);
                    ret.value = connectResult.value;
                }
                
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
                ret.value = new LoginResponseEventArgs { Status = EnLoginResult.ServerToken };
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Line:{line}//Buffer is null:{Buffer == null}//isDisposed:{IsDisposed}//Configs:{PacketParser.Json.ToStringJson(configs)}");
                ret.AddReturnedValue(ex);
                ret.value = new LoginResponseEventArgs { Status = EnLoginResult.Unknown };
            }
            finally
            {
                // Cancellation overrides even a successful connect result, so a call cancelled
                // after the login finished still reports ServerToken.
                if (token.IsCancellationRequested)
                    ret.value = new LoginResponseEventArgs { Status = EnLoginResult.ServerToken };
                if (ret.value == null)
                    ret.value = new LoginResponseEventArgs { Status = EnLoginResult.Unknown, LoginResultMessage = "Value is null!!" };
            }
            return ret;
        }

        /// <summary>
        /// Returns the completion source already stored for the transaction name, or stores and
        /// returns a new one. Callers await its task, which TransactionDestiny completes. With no
        /// cache for the guid the field access throws; the error is logged and rethrown.
        /// </summary>
        static internal async Task<TaskCompletionSource<ReturnedSaveFuncInfo>> ObserveTransactionDistinity(String contextGuid, String tranName)
        {
            try
            {
                var cache = ClsCache.GetCache(contextGuid);
                if (cache._transactionDistinityResultCache.TryGetValue(tranName, out var ret) && ret != null)
                {
                    return ret;
                }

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
        /// Finds the first database manager that reports the named transaction, then commits or
        /// rolls it back, passing the caller details on for logging. If no manager has it, the
        /// result carries no error. The finally block then completes any waiting observer.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> TransactionDestiny(
            String contextGuid,
            String tranName,
            bool isRollBack,
            bool disposeContext = true,
            [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
            [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
            [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0,
            string debugInfo = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (GetCache(contextGuid)?.DatabaseManager == null)
                    return ret.AddError(EnSystem.EntityCache, "Static cache or DataBaseManager is null");
                var dbManagers = GetCache(contextGuid)?.DatabaseManager;
                // An empty manager list is an error rather than a silent no-op.
                if (dbManagers == null || dbManagers.Any()== false)
                    return ret.AddError(EnSystem.EntityCache, "dbmanager is null or empty!", nameof(dbManagers));
                foreach (var dbManager in dbManagers)
                {
                    var exists = await dbManager.ExistsAsync(tranName);
                    if (dbManager != null && exists)
                    {
                        // Returns right after the first matching manager, so later managers are
                        // not checked.
                        return isRollBack ? ret.AddReturnedValue(await dbManager.RollBackTransactionAsync(tranName, disposeContext, memberName, sourceFilePath, sourceLineNumber)) :
                            ret.AddReturnedValue(await dbManager.CommitTransactionAsync(tranName, disposeContext, memberName, sourceFilePath, sourceLineNumber, debugInfo));
                    }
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
                    // A rollback always gives observers an error result, whatever the rollback
                    // returned; a commit gives them this method's own result. TrySetResult leaves
                    // a source that already has a result unchanged.
                    if (GetCache(contextGuid)._transactionDistinityResultCache.TryGetValue(tranName, out var res) && res != null)
                    {
                        if (isRollBack)
                        {
                            res.TrySetResult(new ReturnedSaveFuncInfo().AddError("transaction has been roll backed"));
                        }
                        else
                        {
                            res.TrySetResult(ret);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"memberName:{memberName}//sourceFilePath:{sourceFilePath}//sourceLineNumber:{sourceLineNumber}");//return result of transaction is unknown
                    ret.AddReturnedValue(ex);
                }
            }
            return ret;
        }

        public void Dispose()
        {
            Dispose(true);
        }
        public virtual void Dispose(Boolean disposing)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // IsDisposed is set before any teardown, so repeated or reentrant calls return
                    // at once.
                    if (IsDisposed)
                        return;
                    IsDisposed = true;
                    // Observers are disposed on a thread-pool task that is not awaited, so Dispose
                    // can return before they finish.
                    Task.Run(DisposeObservers);

                    // After this GetCache no longer finds the instance, which is why GetCacheAsync
                    // disposes an old cache before adding its replacement.
                    _cacheDictionary.TryRemove(ContextGuid, out var value);
                    DisposeBuffer();

                    CacheRepository?.Dispose();
                    CacheRepository = null;

                    WebService?.Dispose();
                    WebService = null;

                    CusAddress?.Dispose();
                    CusAddress = null;

                    _sLocalSetting?.Dispose();
                    _sLocalSetting = null;


                    // Unsubscribes the handler added in GetCacheAsync.
                    WebContextHolder.GetWebContextHolder(ContextGuid).Sync.OnSyncDoneResponse -= SyncInstance_OnSyncDoneResponse;


                    CacheRepository?.Upload?.Dispose();
                    // Dropping the event lists releases their subscribers.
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
        #endregion

        #region EventMethods
        /// <summary>
        /// These handlers re-raise buffer events with this cache as sender, so subscribers never
        /// see the buffer itself.
        /// </summary>
        private Task Buffer_LoggedIn(object sender, LoginResponseEventArgs e)
        {
            return RaiseEvent(BufferLoggedIn, this, e);
        }
        private Task Buffer_Connecting(object sender, EventArgs e)
        {
            return RaiseEvent(BufferConnecting, this, e);
        }
        /// <summary>
        /// The returned buffer is not disposed here; the caller owns it, as SendOnCustomerBuffer
        /// does with its own.
        /// </summary>
        internal Task<ReturnedSaveFuncInfoWithValue<Buffer>> GetCustomerBuffer(string username, string password, CancellationToken token, int timeOut = 60000)
        {
            return Buffer.GetCustomerBufferAsync(customerUserName: username, customerPassword: password, timeOut: timeOut, token: token);
        }
        private Task Buffer_Disconnected(object sender, BaseEventArgs e)
        {
            try
            {
                // The buffer is cleared before subscribers hear of the disconnect. Exceptions
                // thrown synchronously are logged and an already completed task is returned.
                Buffer?.Clear();
                return RaiseEvent(BufferDisconnected, this, e);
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
                return RaiseEvent(BufferConnected, this, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Stamps every buffer config with the cashier guid and this context, then reconnects in
        /// the background unless the source is BnN. Nothing happens without a buffer.
        /// </summary>
        internal void SetCashierGuid(Guid cashierGuid)
        {
            try
            {
                if (Buffer == null)
                    return;
                var configs = Buffer.Configs;
                if (configs != null && configs.Any())
                {
                    foreach (var conf in configs)
                    {
                        conf.CashierGuid = cashierGuid;
                        conf.ClientContextGuid = ContextGuid;
                    }
                }
                if (GetCache(ContextGuid).Source != ENSource.BnN)
                {
                    // The reconnect is not awaited, so its result and errors are not seen by this
                    // method; it uses the buffer's own token.
                    _ = Task.Run(async () => await Buffer.ConnectAsync(configs, BufferCancellationToken, await LocalSettingBusiness.GetDbGuidAsync(ContextGuid)));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Disposes the buffer and detaches this cache's handlers. The field is then cleared
        /// directly because the Buffer setter ignores null. With no buffer it only sets the field
        /// to null.
        /// </summary>
        public void DisposeBuffer()
        {
            try
            {
                if (Buffer != null)
                {
                    Buffer?.Dispose();
                    Buffer.Connected -= Buffer_Connected;
                    Buffer.Disconnected -= Buffer_Disconnected;
                    Buffer.Connecting -= Buffer_Connecting;
                    Buffer.LoggedIn -= Buffer_LoggedIn;
                }
                _buffer = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
    }
}
