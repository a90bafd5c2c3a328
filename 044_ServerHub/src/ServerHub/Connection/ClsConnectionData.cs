/*
 * Holds the server-side state of one client connection and drives everything sent to it. Owned
 * connections are built from a login by FactoryAsync, while copies made with the mapping
 * constructor send through ServerMessaging instead. Outgoing packets pass through SendPacketAsync,
 * which sends at once or, when too many delivery acknowledgements are outstanding, parks them in
 * high, medium and low queues; PacketDeliveredAsync, EnqueAndSendAsync and Timer drain those
 * queues one packet at a time. Incoming packets go through RecievePacketAndParse, and
 * ProgressReceived stitches multi-part payloads back together. SyncAsync waits for the login
 * response and then repeatedly pushes per-source data through SyncAsync_, clearing the lazy
 * department, user, customer and settings caches after each pass.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.Settings.Accounting;
using PacketParser.TransferLayer.Interfaces;
using Prometheus;
using ServerHub;
using Server.Core.Connection;
using Server.Core.Connection.Dal;
using Server.Core.Connection.Dal.Tickets;
using Server.Core.Mapper;

namespace Server.Core.Connection
{
    public partial class ClsConnectionData : ConnectionData, IClsConnectionData, IConnectionData, IDisposable
    {
        #region Variable
        Boolean _disposeTimerRunning = false;
        /// <summary>
        /// Cancelled by Dispose. The sync loop, the sync-info load and GetUserAccInfoAsync all read
        /// this token, so FactoryAsync and the mapping constructor create it before any of those
        /// can run.
        /// </summary>
        private CancellationTokenSource _connectionToken;
        /// <summary>
        /// Replaced on every GetSaveSyncToken call, which cancels the previous instance first.
        /// </summary>
        private CancellationTokenSource _syncToken = new CancellationTokenSource();
        /// <summary>
        /// Number of sent packets still waiting for a PacketDeliver acknowledgement. It is changed
        /// only through Interlocked and read through WaitForDelivery. It rises when a
        /// delivery-requested packet is sent directly or when any queued packet is sent.
        /// PacketDeliveredAsync lowers it, never below zero, and Timer resets it to zero.
        /// </summary>
        private int _waitForDelivery;

        #endregion

        public bool IsAccountingFamily
        {
            get
            {
                // True when Source is one of the nine listed values, or SalesDelivery; the negated
                // chain of inequalities reads as "Source is Windows or WinPoint6 or …". Attendance
                // or Ticketing, for example, give false. SyncAsync only waits for the login
                // response when this is true, and SyncAsync_ runs the user-account push for it.
                return !(this.Source != ENSource.Windows
                   && this.Source != ENSource.WinPoint6
                   && this.Source != ENSource.X1Shop
                   && this.Source != ENSource.WooCommerce
                   && this.Source != ENSource.Any
                   && this.Source != ENSource.SalesReception
                   && this.Source != ENSource.WooCommerceWordpress
                   && this.Source != ENSource.SalesPeysk
                   && this.Source != ENSource.SalesLoadFactor) || this.Source == ENSource.SalesDelivery;
            }
        }
        public bool IsAttendanceFamily
        {
            get
            {
                return this.Source == ENSource.Attendance;
            }
        }
        /// <summary>
        /// Set by Instance_OnLoginResponseProcessed once this connection's login response has been
        /// handled, or forced by SyncAsync after its 10 second wait.
        /// </summary>
        public Boolean SyncStart { get; set; } = false;
        /// <summary>
        /// Volatile read, so a value written through Interlocked on another thread is seen without
        /// taking a lock.
        /// </summary>
        public int WaitForDelivery { get { return Volatile.Read(ref _waitForDelivery); } }
        private Int32 _maxParalelPackets = 10;
        /// <summary>
        /// Number of outstanding acknowledgements above which SendPacketAsync starts queueing.
        /// WooCommerce is pinned to 1; every other source uses the stored value, which is 10 unless
        /// set. EnqueAndSendAsync also stops rescheduling itself once WaitForDelivery reaches this
        /// value.
        /// </summary>
        private Int32 MaxParalelPackets
        {
            get
            {
                if (this.Source == ENSource.WooCommerce)
                    return 1;
                else
                    return _maxParalelPackets;
            }
            set { _maxParalelPackets = value; }
        }
        private Boolean _isDisposed = false;

        /// <summary>
        /// True only for connections made by FactoryAsync. It selects direct sending (ServerFactory
        /// or the WooCommerce API) over ServerMessaging, and only owned connections queue packets
        /// under backpressure.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bool IsOwnedConnection { get; private set; }

        /// <summary>
        /// Partial payloads being reassembled by ProgressReceived, keyed first by reference id and
        /// then by part index. An entry is removed once all its parts are joined, and Dispose sets
        /// the whole map to null.
        /// </summary>
        private ConcurrentDictionary<string, ConcurrentDictionary<short, byte[]>> _chunks = new ConcurrentDictionary<string, ConcurrentDictionary<short, byte[]>>();
        /// <summary>
        /// Locks guarding the three priority queues. Code that holds more than one takes them in
        /// the order low, medium, high, so any new code that nests them must keep that order to
        /// avoid deadlock.
        /// </summary>
        private object MediumeQueueLock = new object();
        private object lowQueueLock = new object();
        private object highQueueLock = new object();
        /// <summary>
        /// Packets waiting while too many deliveries are outstanding. Dispose sets each queue to
        /// null, so an enqueue after that goes through ?. and the packet is dropped.
        /// </summary>
        private ConcurrentQueue<Packet> _highQueue = new ConcurrentQueue<Packet>();
        private ConcurrentQueue<Packet> _mediumQueue = new ConcurrentQueue<Packet>();
        private ConcurrentQueue<Packet> _lowQueue = new ConcurrentQueue<Packet>();
        /// <summary>
        /// Lazy caches filled on first access by the getters below. clear() resets them to null
        /// after each sync pass, and Dispose does the same.
        /// </summary>
        private ICus _customerInfo = null;
        private IHesabTree _hesabInfo = null;
        private AccGlobalSettings _settings = null;
        private IUserAcc _userAccInfo = null;
        private SyncInformation _SyncInfo = null;
        private String _username = "";
        /// <summary>
        /// Copied from the cached WebUser on the first read that finds it empty, so it stays empty
        /// until GetUserAsync has loaded the user. Once set, it is kept even after clear() drops
        /// _user. Errors are logged and the current value is returned.
        /// </summary>
        public String Username
        {
            get
            {
                try
                {
                    if (String.IsNullOrEmpty(_username))
                        _username = _user?.Name ?? "";
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
                return _username;
            }
            set
            {

            }
        }
        private WebUser _user = null;
        [XmlIgnore]
        [JsonIgnore]
        public Boolean IsDisposed { get { return _isDisposed || base.IsDisposed; } }
        private String _depname = "";
        /// <summary>
        /// Read from the cached department only. It is therefore empty until GetDepartmentAsync has
        /// run, and empty again after clear().
        /// </summary>
        public string DepName
        {
            get
            {
                return _department?.Name ?? "";
            }
            set
            {

            }
        }
        private WebDepartment _department = null;
        /// <summary>
        /// Updated on each delivery acknowledgement. Timer compares it with the current time to
        /// decide whether acknowledgements have stalled.
        /// </summary>
        private DateTime _LastRecivedPacket = DateTime.Now;
        [XmlIgnore]
        [JsonIgnore]
        public DateTime SyncDoneTime { get; internal set; } = DateTime.Now.AddMinutes(-10);
        /// <summary>
        /// Keeps at most one pending Timer per connection: Timer sets it on entry and clears it in
        /// finally.
        /// </summary>
        private Boolean TimerIsRun = false;
        /// <summary>
        /// Returns null and drops the cached department when DepId is not positive or the
        /// connection is disposed. Otherwise it loads the department for DepId once and reuses it
        /// until clear(). A failed load is logged and returns null without caching anything, so the
        /// next call tries again.
        /// </summary>
        public async Task<WebDepartment> GetDepartmentAsync()
        {
            try
            {
                if (base.DepId <= 0 || IsDisposed)
                {
                    _department = null;
                    return null;
                }
                if (_department == null)
                    _department = await Dal.Initializer.Dal.Department.LoadDataAsync(base.DepId);
                return _department;
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        /// <summary>
        /// Loads the user for UserId once and caches it. On failure the error is logged and
        /// whatever is cached, possibly null, is returned.
        /// </summary>
        public async Task<WebUser> GetUserAsync()
        {
            try
            {
                if (_user is null)
                    _user = await Dal.Initializer.Dal.User.LoadDataAsync(base.UserId);
                startDisposeTimer();
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return _user;
        }
        [JsonIgnore]
        [XmlIgnore]
        public ICus CustomerInfo
        {
            get
            {
                int line = 0;
                try
                {
                    if (_customerInfo == null)
                        _customerInfo = Dal.Initializer.Dal.Cus.LoadDataAsync(DepId, CustomerTafsilGuid).GetAwaiter().GetResult();
                    startDisposeTimer();
                    return _customerInfo;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                    return null;
                }
            }


        }
        [JsonIgnore]
        [XmlIgnore]
        public IHesabTree HesabInfo
        {
            get
            {
                int line = 0;
                try
                {
                    if (_hesabInfo == null)
                        _hesabInfo = Dal.Initializer.Dal.HesabTree.LoadDataAsync(DepId, CustomerTafsilGuid, true).GetAwaiter().GetResult();
                    startDisposeTimer();
                    return _hesabInfo;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                    return null;
                }
            }
        }
        /// <summary>
        /// Reads the department's stored value under the key AccGlobalSettings, parses it with
        /// FromString and caches the parsed object. When parsing yields null, null is returned and
        /// nothing is cached, so the next call tries the settings load again. The line counter goes
        /// into the error log to show how far the method got.
        /// </summary>
        public async Task<AccGlobalSettings> GetSettingsAsync()
        {
            int line = 0;
            try
            {
                if (_settings == null)
                {
                    line = 1;
                    var res = await Dal.Initializer.Dal.Settings.LoadDataAsync(DepId, "AccGlobalSettings");
                    line = 2;
                    _settings = PacketParser.Settings.Accounting.AccGlobalSettings.FromString(res?.Val);
                    if (_settings == null)
                    {
                        // The result is not used here; the call loads and caches the user-account
                        // info as a side effect.
                        var dep = await GetUserAccInfoAsync();
                    }
                }
                line = 3;
                startDisposeTimer();
                line = 4;
                return _settings;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//isDisposed:{IsDisposed}\r\n" +
                    $"#DepId_{DepId}\r\n" +
                    $"//Initializer.Dal.Settings is null:{Dal.Initializer.Dal?.Settings == null}");
                return null;
            }
        }
        /// <summary>
        /// Delegates to the overload that takes a token, passing the connection token, and caches
        /// the result. Any exception from that call, including cancellation after Dispose, is
        /// logged and turns into null.
        /// </summary>
        public async Task<IUserAcc> GetUserAccInfoAsync()
        {
            int line = 0;
            try
            {
                if (_userAccInfo == null)
                    _userAccInfo = await GetUserAccInfoAsync(_connectionToken.Token);
                startDisposeTimer();
                return _userAccInfo;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                return null;
            }
        }
        /// <summary>
        /// Loads only for WinPoint6, SalesDelivery, WooCommerce, Any, SalesReception, AsacGuesst,
        /// Ticketing, Attendance and Windows; every other source gets null. The lookup is by HashId
        /// with a token linked to both the caller's token and the connection token, so cancelling
        /// either one returns null. When the Sync data layer is null the cache stays empty, and a
        /// later call retries.
        /// </summary>
        public async Task<SyncInformation> GetSyncInfoAsync(CancellationToken token = default)
        {
            int line = 0;
            try
            {
                line = 1;
                if (_SyncInfo == null)
                    if (!(this.Source != ENSource.WinPoint6
                        && this.Source != ENSource.SalesDelivery
                        && this.Source != ENSource.WooCommerce
                        && this.Source != ENSource.Any
                        && this.Source != ENSource.SalesReception
                        && this.Source != ENSource.AsacGuesst
                        && this.Source != ENSource.Ticketing
                        && this.Source != ENSource.Attendance)
                        || this.Source == ENSource.Windows)
                    {
                        line = 2;
                        if (Dal.Initializer.Dal?.Sync != null)
                        {
                            line = 3;
                            var data = await (Dal.Initializer.Dal.Sync).LoadDataAsync(HashId, CancellationTokenSource.CreateLinkedTokenSource(token, _connectionToken.Token).Token);
                            _SyncInfo = data?.value?.SyncInfo;
                            line = 4;
                        }
                    }
                line = 5;
                startDisposeTimer();
                line = 6;
                return _SyncInfo;
            }
            catch (OperationCanceledException) { return null; }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                return null;
            }
        }
        #region AutoDispose
        async Task AutoDisposeAsync()
        {
            try
            {
                await Task.Delay(10000);
                WebErrorLog.ErrorLogInstance.StartLog("AutoDisposeAsync");
                Dispose("AutoDispose");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion
        /// <summary>
        /// Used by FactoryAsync, which sets the connection token and every login-derived field
        /// right after construction.
        /// </summary>
        public ClsConnectionData()
        {
        }
        #region Factory
        /// <summary>
        /// Builds an owned connection from a processed login. Identity and department come from the
        /// login response; device, database and version data come from the login request. It
        /// subscribes to the context's login-response event so that SyncStart flips once this
        /// connection's response is processed. Exceptions are logged, and the partly filled object
        /// is still returned.
        /// </summary>
        public static async Task<ClsConnectionData> FactoryAsync(WebContextHolder context, string ConnectionUniqueId, LoginExtention LoginRequest, WebUserInformation LoginResponse, long HashId, string Ip)
        {
            var conn = new ClsConnectionData();
            try
            {
                conn.Context = context;

                context.LoginExtention.OnLoginResponseProcessed
                    += conn.Instance_OnLoginResponseProcessed;
                conn._connectionToken = new System.Threading.CancellationTokenSource();


                conn.Guid = ConnectionUniqueId;
                conn.CompressedMode = LoginRequest.CompressedMode;

                conn.Source = LoginResponse.Source;
                conn.UserId = LoginResponse.UserId;
                conn.UserAccGuid = LoginResponse.UserAccGuid;
                conn.UserDepGuid = LoginResponse.UserDepGuid;
                conn.DepId = LoginResponse.DepId;
                // Both checks only test that an Id is present. When customer and account info both
                // have one, the account-info Guid wins because it is assigned second.
                if (LoginResponse.CustomerInfo?.Id is int)
                    conn.CustomerTafsilGuid = LoginResponse.CustomerInfo.Guid;
                if (LoginResponse.HesabInfo?.Id is int)
                    conn.CustomerTafsilGuid = LoginResponse.HesabInfo.Guid;
                conn.UserAccId = LoginResponse.UserAccId;
                conn.ConnectionStartTime = DateTime.Now;
                conn.TotalSendBytes = 0;
                conn.TotalRecivedBytes = 0;
                conn.HashId = HashId;
                conn.Ip = Ip;
                conn.LkSerial = LoginRequest.LkSerial;
                conn.AndroidIme = LoginRequest.AndroidIme;
                conn.DbGuid = LoginRequest.DbGuid;
                conn.Version = LoginRequest.Version;
                conn.ClientVersion = LoginRequest.ClientVersion;
                conn.IsOwnedConnection = true;

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "ctor2");
            }
            return conn;
        }
        #endregion
        /// <summary>
        /// Copies another connection's fields through ConnectionMapper and marks the copy as not
        /// owned, so its packets go through ServerMessaging. A null connection or context throws
        /// inside the try and is only logged, leaving a mostly empty object.
        /// </summary>
        public ClsConnectionData(ConnectionData connection)
        {
            int line = 0;
            try
            {
                line = 1;
                if (connection is null)
                    throw new Exception("connection is null!!");
                if (connection.Context is null)
                    throw new Exception("connection.Context is null!!");
                // Blocks until the async mapping finishes; the context is then taken directly from
                // the source connection.
                ConnectionMapper.Instance.MapAsync(connection.Context.Guid, connection, this, "").Wait();
                this.Context = connection.Context;
                line = 2;
                _connectionToken = new CancellationTokenSource();
                line = 3;
                IsOwnedConnection = false;
                line = 4;

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"ctor1//Line:{line}");
            }
        }
        /// <summary>
        /// The event is raised on the shared context for every login, so each connection compares
        /// the Guid, and only the matching one unsubscribes itself and sets SyncStart. A disposed
        /// connection returns early, because Dispose has already removed the handler.
        /// </summary>
        private Task Instance_OnLoginResponseProcessed(object sender, LoginResponseProcessedEventArgs e)
        {
            using (var j = new JaegerMonitor("Instance_OnLoginResponseProcessed"))
            {
                try
                {
                    // Runs before the disposed check, so the login packet is marked as processed
                    // by every connection that receives the event.
                    PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Login, 3, true);
                    if (IsDisposed)
                        return Task.CompletedTask;
                    if (e.ConnectionUniqueId == this.Guid)
                    {
                        Context.LoginExtention.OnLoginResponseProcessed -= Instance_OnLoginResponseProcessed;
                        SyncStart = true;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return Task.CompletedTask;
            }
        }
        /// <summary>
        /// Logs a fixed message and routes to Dispose(string) with a fixed reason.
        /// </summary>
        public new void Dispose()
        {
            WebErrorLog.ErrorLogInstance.StartLog("این یارو داره از تابع اشتباه دیسپوز استفاده میکنه!");
            this.Dispose("by dispose without parameter");
        }
        public void Dispose(string reason) => Dispose(true, reason);
        /// <summary>
        /// Ignores its argument and always runs full disposal with a fixed reason.
        /// </summary>
        public override void Dispose(bool disposing) => Dispose(true, "OS deposed!");
        string _reason;
        public string DisposedReason
        {
            get { return _reason; }
        }

        /// <summary>
        /// Only the first call does any work, but the reason is recorded on every call. The flag is
        /// set first so that concurrent senders and receivers see IsDisposed and stop. Then the
        /// login handler is removed, the connection is unregistered, the token is cancelled, and
        /// each queue is drained under its own lock, lowering the queue gauge and disposing each
        /// packet before the queue is set to null.
        /// </summary>
        protected void Dispose(bool disposing, string reason)
        {
            try
            {
                _reason = reason;
                using (var j = new JaegerMonitor("Dispose"))
                {
                    if (_isDisposed)
                        return;
                    _isDisposed = true;
                    // Removing a handler that was already removed has no effect, so this is fine
                    // after the event handler has unsubscribed itself.
                    Context.LoginExtention.OnLoginResponseProcessed -= Instance_OnLoginResponseProcessed;
                    // Not awaited; disposal continues without waiting for the connection manager.
                    Task.Run(() => ConnectionManager.Instance.UnHandleConnection(this, "Clsconnection.Dispose Reson:" + reason, Source));
                    _connectionToken?.Cancel();
                    lock (highQueueLock)
                    {
                        while ((_highQueue?.Count ?? 0) > 0)
                        {
                            Packet p;
                            if (_highQueue.TryDequeue(out p))
                            {
                                SystemMetrics.QueuePackets.WithLabels(new[] { "high" }).Dec();
                                p?.Dispose();
                            }
                        }
                        // Set to null so that later enqueues through ?. are dropped and queue
                        // counts read as zero.
                        _highQueue = null;
                    }
                    lock (MediumeQueueLock)
                    {
                        while ((_mediumQueue?.Count ?? 0) > 0)
                        {
                            Packet p;
                            if (_mediumQueue.TryDequeue(out p))
                            {
                                SystemMetrics.QueuePackets.WithLabels(new[] { "medium" }).Dec();
                                p?.Dispose();
                            }
                        }
                        _mediumQueue = null;
                    }
                    lock (lowQueueLock)
                    {
                        while ((_lowQueue?.Count ?? 0) > 0)
                        {
                            Packet p;
                            if (_lowQueue.TryDequeue(out p))
                            {
                                SystemMetrics.QueuePackets.WithLabels(new[] { "low" }).Dec();
                                p?.Dispose();
                            }
                        }
                        _lowQueue = null;
                    }
                    // Cached lookups and chunk buffers are released, SyncDoneBuffer is completed
                    // so its consumers can finish, and then the base class disposes.
                    _customerInfo = null;
                    _hesabInfo = null;
                    _userAccInfo = null;
                    _SyncInfo = null;

                    _chunks?.Clear();
                    _chunks = null;
                    SyncDoneBuffer?.Complete();
                    SyncDoneBuffer = null;
                    base.Dispose(true);
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Reports how busy the connection is: the larger of the outstanding-acknowledgement count
        /// and the number of packets waiting in the low and medium queues. For example, 3
        /// outstanding with 5 low and 2 medium queued returns 7, and 12 outstanding with 4 queued
        /// returns 12. A disposed connection or an error returns 0.
        /// </summary>
        internal int SendQueue()
        {
            using (var j = new JaegerMonitor("SendQueue"))
            {
                try
                {
                    if (IsDisposed)
                        return 0;
                    int lowIndex = 0;
                    int mediumIndex = 0;
                    lock (lowQueueLock)
                    {
                        lowIndex = _lowQueue?.Count ?? 0;
                    }
                    lock (MediumeQueueLock)
                    {
                        mediumIndex = _mediumQueue?.Count ?? 0;
                    }
                    if (WaitForDelivery > lowIndex + mediumIndex)
                        return WaitForDelivery;
                    else return lowIndex + mediumIndex;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return 0;
                }
            }
        }
        #region startDisposeTimer
        private void startDisposeTimer()
        {
            try
            {
                if (_disposeTimerRunning)
                    return;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion
        #region CalcHashData
        /// <summary>
        /// Joins UserId, DbGuid and CustomerTafsilId back to back, then appends AndroidIme,
        /// LkSerial and CpuSerial each preceded by a slash, and returns the 32-byte SHA-256 of that
        /// string's UTF-8 bytes. The same inputs always give the same bytes. A non-positive UserId
        /// throws ArgumentException and cancellation is rethrown; any other failure is logged and
        /// yields null.
        /// </summary>
        public static async Task<byte[]> CalcHashDataAsync(int UserId, Guid DbGuid, int CustomerTafsilId, long AndroidIme, long LkSerial, string CpuSerial, CancellationToken token)
        {
            using (var j = new JaegerMonitor("CalcHashDataAsync"))
            {
                int line = 0;
                try
                {
                    line = 1;
                    token.ThrowIfCancellationRequested();
                    line = 2;
                    if (UserId <= 0)
                        throw new ArgumentException("UserId", "is less or equel zero");
                    line = 3;
                    // Example: UserId 12, CustomerTafsilId 7, AndroidIme 0, LkSerial 55 and
                    // CpuSerial "X" give "12", then the DbGuid text, then "7/0/55/X".
                    string temp = UserId.ToString() + DbGuid.ToString() + CustomerTafsilId.ToString()
                        + "/" + AndroidIme.ToString() + "/" + LkSerial.ToString() + "/" + CpuSerial;
                    line = 4;
                    token.ThrowIfCancellationRequested();
                    line = 5;
                    SHA256CryptoServiceProvider hash = new SHA256CryptoServiceProvider();
                    line = 6;
                    token.ThrowIfCancellationRequested();
                    line = 7;
                    return hash.ComputeHash(Encoding.UTF8.GetBytes(temp));
                }
                catch (OperationCanceledException) { throw; }
                catch (ArgumentException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                    return null;
                }
            }
        }
        #endregion
        #region SendPacketAsync
        /// <summary>
        /// Runs the list send on the thread pool and returns that task. Packets are sent one after
        /// another in list order, each awaited before the next, and null entries are skipped.
        /// </summary>
        public Task SendPacketAsync(List<Packet> packs, Priority priority = Priority.Normal, int partitionId = 0, CancellationToken cancellationToken = default(CancellationToken), int timeOutInMilliseconds = 0)
            => Task.Run(() => SendPacketAsync_(packs, priority, partitionId, cancellationToken));
        /// <summary>
        /// Stops between packets once cancellation is seen and passes its token to each
        /// single-packet send. A cancellation exception ends the loop quietly; any other error is
        /// logged and abandons the rest of the list.
        /// </summary>
        private async Task SendPacketAsync_(List<Packet> packs, Priority priority, int partitionId = 0, CancellationToken token = default(CancellationToken))
        {
            int line = 0;
            try
            {
                if (cancellationToken.IsCancellationRequested)
                    return;
                line = 4;
                if (packs?.Any() ?? false)
                    foreach (var packet in packs)
                        if (packet != null)
                        {
                            line = 6;
                            if (cancellationToken.IsCancellationRequested)
                                return;
                            line = 7;
                            if (packet != null)
                            {
                                line = 8;
                                if (cancellationToken.IsCancellationRequested)
                                    return;
                                line = 9;
                                await SendPacketAsync(packet, priority, partitionId, token);
                                line = 10;
                                if (cancellationToken.IsCancellationRequested)
                                    return;
                            }
                        }
            }
            catch (OperationCanceledException) { return; }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"listPackets//Line:{line}");
            }
        }
        /// <summary>
        /// For Product, WebProductAttribute and Delivery packets, skips the WooCommerce call.
        /// Instead it builds a SyncDone packet for the matching entity part and partition and feeds
        /// it through RecievePacketAndParse as if the client had sent it. Any other packet type
        /// only writes a skip line to sb and returns. A Telegram report goes out before the
        /// SyncDone is processed.
        /// </summary>
        private async Task MarkWpPacketSyncedWithoutSendAsync(Packet packet, StringBuilder sb)
        {
            EntityPart partType;
            switch (packet.PacketType)
            {
                case PacketType.Product:
                    partType = EntityPart.Product;
                    break;
                case PacketType.WebProductAttribute:
                    partType = EntityPart.ProductAttribute;
                    break;
                case PacketType.Delivery:
                    partType = EntityPart.Delivery;
                    break;
                default:
                    sb.AppendLine($"#SkipSend:unsupported PacketType:{packet.PacketType}");
                    return;
            }

            sb.AppendLine($"#SkipSend:WP API disabled for {packet.PacketType}/{partType} → SyncDone only (no HTTP)");

            WebTelegramMessage.Get_UnseenErrors_bot().Sent2web(
                $"#depIdInstance_{DepId}\r\n" +
                $"#DepId_{DepId}\r\n" +
                "#Caller:MarkWpPacketSyncedWithoutSendAsync\r\n#PacketAction:WpSend.skippedMarkSynced\r\n" +
                $"PacketType:{packet.PacketType}\r\n" +
                $"EntityPart:{partType}\r\n" +
                $"PartitionId:{packet.PartitionId}\r\n" +
                "🔍sb:ارسال به وردپرس غیرفعال — فقط SyncDone");

            var pk = Sync.GenerateSyncDone(partType, packet.PartitionId);
            await RecievePacketAndParse(pk, Context, Guid, Ip, sb);
            sb.AppendLine($"SyncDone emitted for {partType} partition:{packet.PartitionId}");
        }
        /// <summary>
        /// Chooses between queueing and sending. An owned, non-WooCommerce connection with more
        /// than MaxParalelPackets acknowledgements outstanding puts the packet in the queue for its
        /// priority and starts Timer; otherwise the packet is sent at once. For example, with 11
        /// outstanding and a limit of 10 a Medium packet is queued, but with exactly 10 it is sent.
        /// Errors are logged rather than thrown, and WooCommerce product sends are reported to
        /// Telegram with the trace in sb.
        /// </summary>
        public async Task SendPacketAsync(Packet packet, Priority priority = Priority.Normal, int partitionId = 0, CancellationToken cancellationToken = default(CancellationToken), int timeOutInMilliseconds = 0, int connectionCountTime = 0)
        {
            using (var j = new JaegerMonitor("SendPacketAsync"))
            {
                int line = 0;
                StringBuilder sb = new StringBuilder();
                Stopwatch sw = Stopwatch.StartNew();
                short depId = DepId;
                try
                {
                    // A cancelled token stops here, before anything is queued or counted.
                    cancellationToken.ThrowIfCancellationRequested();
                    if (packet == null)
                        return;
                    line = 1;
                    line = 6;
                    sb.AppendLine($"SendPacketAsync started. PacketType:{packet?.PacketType}_PacketAction:{packet?.PacketActions}_Priority:{priority}_PartitionId:{partitionId}_Source:{Source}");
                    if (WaitForDelivery > MaxParalelPackets
                        && this.Source != ENSource.WooCommerce
                        && this.IsOwnedConnection)//این بدین خاطر که احساس میشد که نباید این اتفاق بیوفتد اگر قرار باشد باید توی وردپرس هم بویفتد حالا هنوز در مورد وردپرس تصمیمی نگرفته
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        if (priority == Priority.High)
                        {
                            line = 80;
                            if (IsDisposed)
                                return;
                            SystemMetrics.QueuePackets.WithLabels(new[] { "high" }).Inc();
                            lock (highQueueLock)
                                _highQueue?.Enqueue(packet);
                            sb.AppendLine($"Queued to highQueue");
                        }
                        else
                            if (priority == Priority.Medium)
                        {
                            line = 9;
                            if (IsDisposed)
                                return;
                            SystemMetrics.QueuePackets.WithLabels(new[] { "medium" }).Inc();
                            lock (MediumeQueueLock)
                                _mediumQueue?.Enqueue(packet);
                            sb.AppendLine($"Queued to mediumQueue");
                        }
                        else
                        {
                            line = 8;
                            if (IsDisposed)
                                return;
                            SystemMetrics.QueuePackets.WithLabels(new[] { "low" }).Inc();
                            lock (lowQueueLock)
                                _lowQueue?.Enqueue(packet);
                            sb.AppendLine($"Queued to lowQueue");
                        }
                        line = 10;
                        // Not awaited; Timer returns immediately when one is already pending.
                        _ = Task.Run(Timer);
                        line = 11;
                    }
                    else//WaitForDelivery <= MaxParalelPackets
                    {
                        line = 12;
                        if (IsDisposed)
                            return;
                        // On this direct path, only packets that ask for delivery count towards
                        // the outstanding total.
                        if (packet.DeliveryRequested)
                            Interlocked.Increment(ref _waitForDelivery);
                        line = 13;
                        await SendPacketAndUpdateVariablesAsync(packet, partitionId, cancellationToken, priority);
                        line = 14;
                        sb.AppendLine($"SendPacketAndUpdateVariablesAsync finished");
                    }
                    sb.AppendLine($"💚Success!!");
                }
                catch (OperationCanceledException)
                {
                    sb.AppendLine($"❌OperationCanceledException");
                }
                catch (Exception ex)
                {
                    sb.AppendLine($"❌Exception:{ex}");
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"singlePacket/Line:{line}\r\n" +
                        $"#depId_{DepId}\r\n" +
                        $"#User_{_user?.Name}\r\n" +
                        $"#HashId_{HashId}\r\n" +
                        $"#depName_{this.DepName}");
                }
                finally
                {
                    if (packet?.PacketType == PacketType.Product && this.Source == ENSource.WooCommerce)
                    {
                        WebTelegramMessage.Get_UnseenErrors_bot().Sent2web(
                            $"#depIdInstance_{WooInstance?.DepId ?? -1}\r\n" +
                            $"#DepId_{depId}\r\n" +
                            "#Caller:ClsConnectionData.SendPacketAsync\r\n" +
                            $"#PacketType:{packet?.PacketType}\r\n" +
                            $"#PacketAction:{packet?.GetPacketActionName()}({packet?.PacketActions})\r\n" +
                            $"⏰ElapsedTime:{sw.ElapsedMilliseconds:N0}(ms)\r\n" +
                            $"🔍sb:{sb}");
                    }
                }
            }
        }
        /// <summary>
        /// Recovers from stalled acknowledgements. It waits 60 seconds on the base cancellation
        /// token, then, if no acknowledgement has arrived in the last 50 seconds, resets the
        /// outstanding count to zero and sends the next queued packet. For example, a last ack 55 s
        /// ago triggers the reset, while one 30 s ago leaves draining to PacketDeliveredAsync.
        /// Cancellation ends it quietly.
        /// </summary>
        private async Task Timer()
        {
            int line = 0;
            try
            {
                if (TimerIsRun)
                    return;
                TimerIsRun = true;
                await Task.Delay(60000, cancellationToken);
                if (DateTime.Now.Subtract(_LastRecivedPacket).TotalSeconds > 50)
                {
                    // Treats the outstanding acknowledgements as lost so that queued packets can
                    // move again.
                    Interlocked.Exchange(ref _waitForDelivery, 0);
                    await EnqueAndSendAsync();
                }
            }
            catch (OperationCanceledException) { return; }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
            finally
            {
                TimerIsRun = false;
            }
        }
        /// <summary>
        /// Sends one queued packet, taking from the high queue first, then medium, then low, and
        /// lowering that queue's gauge. It counts the packet as outstanding before sending and
        /// starts Timer. Afterwards it reschedules itself while anything is still queued and
        /// WaitForDelivery is below MaxParalelPackets, so the queues drain one packet per run.
        /// </summary>
        private async Task EnqueAndSendAsync()//base on low priority
        {
            try
            {
                Packet packet = null;
                if (IsDisposed)
                    return;
                // All three locks are held together so the emptiness check and the dequeue see one
                // consistent state. This is the same low, medium, high order used by the
                // reschedule check below.
                lock (lowQueueLock)
                    lock (MediumeQueueLock)
                        lock (highQueueLock)
                        {
                            if (((_highQueue?.Count ?? 0) <= 0
                                && (_mediumQueue?.Count ?? 0) <= 0
                                && (_lowQueue?.Count ?? 0) <= 0))
                                return;
                            if (!(_highQueue?.TryDequeue(out packet) ?? false))
                            {
                                if (!(_mediumQueue?.TryDequeue(out packet) ?? false))
                                {
                                    if (!(_lowQueue?.TryDequeue(out packet) ?? false))
                                        return;
                                    else
                                        SystemMetrics.QueuePackets.WithLabels(new[] { "low" }).Dec();
                                }
                                else
                                    SystemMetrics.QueuePackets.WithLabels(new[] { "medium" }).Dec();
                            }
                            else
                                SystemMetrics.QueuePackets.WithLabels(new[] { "high" }).Dec();
                        }

                // Every packet taken from a queue counts as outstanding, whereas the direct path
                // counts only delivery-requested packets.
                Interlocked.Increment(ref _waitForDelivery);
                _ = Task.Run(Timer);
                await SendPacketAndUpdateVariablesAsync(packet);
                lock (lowQueueLock)
                    lock (MediumeQueueLock)
                        lock (highQueueLock)
                        {
                            // The check runs under the locks so all three queues are read at once.
                            // The next run is started on the thread pool and is not awaited.
                            if (((_highQueue?.Count ?? 0) > 0
                                || (_mediumQueue?.Count ?? 0) > 0
                                || (_lowQueue?.Count ?? 0) > 0) && WaitForDelivery < MaxParalelPackets)
                                Task.Run(() => EnqueAndSendAsync());
                        }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Handles a delivery acknowledgement. It stamps the receive time for Timer and lowers the
        /// outstanding count, clamping it back to zero if it went negative, for example when an ack
        /// arrives after Timer has already reset the count. Then it tries to send one queued
        /// packet.
        /// </summary>
        internal async Task PacketDeliveredAsync(Guid PacketReferenceId, int Part)
        {
            using (var j = new JaegerMonitor("PacketDeliveredAsync"))
            {
                int line = 0;
                try
                {
                    line = 1;
                    Console.WriteLine("Part" + Part + " Received");
                    line = 2;
                    _LastRecivedPacket = DateTime.Now;
                    line = 3;
                    if (Interlocked.Decrement(ref _waitForDelivery) < 0)
                        Interlocked.Exchange(ref _waitForDelivery, 0);
                    line = 4;
                    await EnqueAndSendAsync();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                }
            }
        }
        private ReturnedSaveFuncInfo CheckPacketValidationForParseRecieved(Packet packet)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Processes one incoming packet. Validation runs under a one-at-a-time semaphore, and a
        /// failing result disposes the connection. Otherwise the packet is logged, its size is
        /// added to TotalRecivedBytes, and it is parsed. When the packet asked for delivery, a
        /// high-priority PacketDeliver with the same part, total and reference id is sent back
        /// after parsing. Cancellation disposes the connection; other errors are logged.
        /// </summary>
        public async Task RecievePacketAndParse(Packet packet, WebContextHolder context, string ConnectionUniqueId, string ip, StringBuilder sb)
        {
            if (packet == null)
                return;
            using (var j = new JaegerMonitor("RecievePacketAndParse"))
            {


                byte[] packetByte = null;
                TaskCompletionSource<bool> taskCompleted = null;
                try
                {
                    taskCompleted = new TaskCompletionSource<bool>();
                    try
                    {
                        if (IsDisposed)
                            return;

                        sb.AppendLine("RecievePacketAndParse...");
                        // The semaphore covers only validation; logging and parsing run outside
                        // it.
                        await _singledPacketProcessSemaphore.WaitAsync();
                        try
                        {
                            ReturnedSaveFuncInfo result = CheckPacketValidationForParseRecieved(packet);
                            if (result.HasError)
                            {
                                WebErrorLog.Instance.StartLog("connection(" + ConnectionUniqueId + ")exceeded!\r\n"
                                    + $"CurrentPacket({packet.PacketType})Action({ packet.GetPacketActionName(packet.PacketActions)})\r\n"
                                    + result.ErrorMessage);
                                // A failed validation closes the whole connection, using the error
                                // text as the reason.
                                Dispose(result.ErrorMessage);
                                return;
                            }
                        }
                        finally
                        {
                            _singledPacketProcessSemaphore.Release();
                        }

                        // The incoming packet is logged before parsing; the send path makes the
                        // same call with true.
                        Initializer.Dal.DalPacketLog.Insert(packet.GenerateLogPacket(DepId, HashId, context, this.Guid), false);

                        if (this.Source == ENSource.WooCommerce)
                        {
                            // WooCommerce connections never acknowledge the packets they receive.
                            packet.DeliveryRequested = false;
                        }
                        if (packet.PacketType == PacketType.UserPacket)
                            WebErrorLog.Instance.Trace($"User Packet Recieved date:{packet}");
                        // Delivery fields are captured before parsing so the acknowledgement
                        // carries the values as received.
                        bool DeliveryRequested = packet.DeliveryRequested;
                        short Part = packet.Part;
                        short TotalParts = packet.TotalParts;
                        Guid PacketReferenceId = packet.PacketReferenceId;
                        // An empty ip keeps the previously recorded address.
                        if (!string.IsNullOrEmpty(ip))
                            Ip = ip;
                        packetByte = packet.ToBytes();
                        // Packets that serialize to nothing are neither counted nor parsed, and
                        // get no acknowledgement.
                        if (packetByte != null && packetByte.Length > 0)
                        {
                            TotalRecivedBytes += packetByte.Length;
                            await PacketParser.Packet.ParsePacket(context, packet, ConnectionUniqueId, this, sb);

                            if (DeliveryRequested)
                                await SendPacketAsync(new Packet(PacketType.PacketDeliver, 1, null, null, Part, TotalParts, PacketReferenceId), Priority.High);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        sb.AppendLine("❌OperationCanceledException");
                        try
                        {
                            // Cancellation while receiving tears down the connection.
                            Dispose("RecievePacketAndParse_OperationCanceledException");
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(ex);
                        }
                    }
                    catch (Exception ex)
                    {
                        sb.AppendLine($"❌Exception:{ex.Message}");
                        try
                        { taskCompleted?.TrySetResult(true); }
                        catch { }
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                    }
                }
                finally
                {
                    taskCompleted?.TrySetResult(true);
                }
            }
        }
        private async Task PasrPacketTimeOut(TaskCompletionSource<bool> taskCompletion, Packet packet, string ConnectionUniqueId)
        {
            try
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion
        #region Update
        /// <summary>
        /// Runs the connection's sync loop. For accounting-family sources with ClientVersion 3 or
        /// above, except DepId 256, it first polls every 100 ms for SyncStart. After 10 seconds it
        /// gives up, logs for version-6 departments and forces SyncStart. It then runs SyncAsync_
        /// repeatedly until disposal, cancellation or a non-positive DepId ends the loop.
        /// </summary>
        internal async Task<ReturnedSaveFuncInfo> SyncAsync()
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int line = 0;

            try
            {
                _connectionToken.Token.ThrowIfCancellationRequested();

                // Throws before any waiting when the department cannot be loaded, and the error is
                // returned in the result.
                var department = await GetDepartmentAsync() ?? throw new NullReferenceException("department is null!");
                line = 1;
                // This token cancels itself after 10,000 ms but is only polled, so the wait ends
                // at the first 100 ms check after that.
                CancellationToken waitForSyncDoneResponseTimeOut = new CancellationTokenSource(10000).Token;
                while (DepId != 256 && IsAccountingFamily && ClientVersion >= 3 && !SyncStart)
                {
                    await Task.Delay(100, _connectionToken.Token);
                    if (waitForSyncDoneResponseTimeOut.IsCancellationRequested)
                    {
                        if (department.IsAccountingVerion6)
                            WebErrorLog.Instance.StartLog($"#depId_{DepId}\r\n" +
                                $"#HashId_{HashId}\r\n" +
                                $"#User: #" + Username + "\r\n" +
                                $"source: {Source}\r\n" +
                                "#waitFroDeliveryResponseTimedOut after 10secods!", "", $"SyncAsync_{System.Guid.NewGuid()}");
                        SyncStart = true;//عامل بی خاصیت کردنش مشکل ساز میشه
                        break;
                    }
                }
                line = 5;
                while (!IsDisposed)
                {
                    line = 6;
                    // Dispose sets its flag before cancelling, so a cancelled token while the flag
                    // is still clear is reported as an error.
                    if (_connectionToken.IsCancellationRequested)
                        throw new Exception("connection is not disposed but token has been cancelled!");
                    line = 7;
                    ret = new ReturnedSaveFuncInfo();
                    line = 8;
                    // A non-positive DepId ends the loop with a cancelled-token error result.
                    if (_connectionToken.Token.IsCancellationRequested || DepId <= 0)
                        return ret.AddErrorTokenIsCancelled();
                    line = 10;
                    ret.AddReturnedValue(await SyncAsync_(_connectionToken.Token));
                    line = 11;
                    if (IsDisposed)
                        return ret.AddError(EnSystem.Any, "disposed!");

                    line = 12;
                    // 30,000,000 ms is 500 minutes, about 8.3 hours; other sources wait 300,000
                    // ms, five minutes, between passes.
                    if (this.Source == ENSource.WooCommerce)
                        await Task.Delay(30000000, _connectionToken.Token);
                    else
                        await Task.Delay(300000, _connectionToken.Token);
                }
                line = 13;
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex, $"Line:{line}");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"Line={line}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Runs one sync pass: depending on Source, it pushes undelivered or unsent data of each
        /// kind to the client. It then clears the lazy caches so the next pass reloads them, and
        /// fires a SyncDone response without waiting for it. Any exception, including cancellation,
        /// disposes the connection and is recorded in the result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncAsync_(CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int line = 100;
            StringBuilder sb = new StringBuilder();
            StringBuilder report = new StringBuilder();
            var sw = Stopwatch.StartNew();

            try
            {
                line = 1201;
                var department = await GetDepartmentAsync();
                // Windows clients of version 10 or above get SyncsKolMoeinTafsil set on their
                // department and saved, but only while it is still false.
                if (ClientVersion >= 10 && this.Source == ENSource.Windows && !department.SyncsKolMoeinTafsil)
                {
                    line = 12020;
                    if (department is null)
                        throw new NullReferenceException("department is null #depid_" + DepId + "\r\nisDisposed:" + IsDisposed);
                    department.SyncsKolMoeinTafsil = true;
                    line = 12020;
                    line = 1203;
                    ret.AddReturnedValue(await Initializer.Dal.Department.SaveAsync(department));
                }
                line = 130;
                // The user-account push gets at most 5 seconds here. WhenAny returns after the
                // delay without cancelling the push, which keeps running.
                if (IsAccountingFamily && Source != ENSource.Windows)
                    await Task.WhenAny(Dal.ClsUserAcc.Sync2ClientAsync(this, 1, 60000), Task.Delay(5000));

                ENSource tmpsource = Source;
                switch (tmpsource)
                {
                    case ENSource.Windows:
                        {
                            line = 1500;
                            var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                            line = 1501;
                            WebTelegramMessage tradeMessage = null;
                            line = 1502;
                            line = 1503;
                            // DepId 256 skips all the per-entity pushes below and only sends user
                            // logs, tickets and descriptions.
                            if (DepId != 256)
                            {
                                line = 1504;
                                report.AppendLine($"سینک #HashId{HashId}");
                                report.AppendLine($"#LkSerial{LkSerial}");
                                // The customer name goes into the report only when the license
                                // serial maps to a tafsil. The lookup uses department 3 and this
                                // connection's CustomerTafsilGuid.
                                Guid? lkTafsilGuid = PacketParser.Activation.CLSLKInfo.LoadData(LkSerial, false, null)?.TafsilGuid;
                                if (lkTafsilGuid.HasValue)
                                {
                                    Guid cusGuid = CustomerTafsilGuid;
                                    var lkCustomer = await Dal.Initializer.Dal.Cus.LoadDataAsync(3, cusGuid);
                                    if (lkCustomer != null)
                                        report.AppendLine("LkCustomerName:" + lkCustomer?.FullName?.FixForTelegram("_"));
                                }
                                line = 1506;
                                line = 1507;
                                // Each push is awaited in turn and timed, and the stopwatch
                                // restarts after each one so the report shows milliseconds per
                                // entity. Version gates: 9 for these accounting entities, 4 for
                                // instalments, 7 for calling logs.
                                if (ClientVersion >= 9)
                                {
                                    line = 1508;
                                    line = 1509;
                                    ret.AddReturnedValue(await Dal.ClsKol.KolInstance.SendNotDeliveredAsync(this, Guid));
                                    report.AppendLine($"#Kol_sent_time:{sw.ElapsedMilliseconds:N0}(ms)");
                                    sw = Stopwatch.StartNew();
                                    line = 1510;
                                    line = 1511;
                                    ret.AddReturnedValue(await Dal.ClsMoein.MoeinInstance.SendNotDeliveredAsync(this, Guid));
                                    report.AppendLine($"#Moein_sent_time:{sw.ElapsedMilliseconds:N0}(ms)");
                                    sw = Stopwatch.StartNew();
                                    line = 15;
                                    line = 1512;
                                    ret.AddReturnedValue(await Dal.ClsTafsil.TafsilInstance.SendNotDeliveredAsync(this, Guid, false, 5));
                                    report.AppendLine($"#Tafsil_sent_time:{sw.ElapsedMilliseconds:N0}(ms)");
                                    sw = Stopwatch.StartNew();
                                    line = 1513;
                                    line = 1514;
                                    ret.AddReturnedValue(await Dal.ClsProductVahed.ProductVahedInstance.SendNotDeliveredAsync(this, Guid, 5));
                                    report.AppendLine($"#PrdVahed_sent_time:{sw.ElapsedMilliseconds:N0}(ms)");
                                    sw = Stopwatch.StartNew();
                                    line = 1515;
                                    line = 1516;
                                    ret.AddReturnedValue(await Dal.ClsProductGroup.ProductGroupInstance.SendNotDeliveredAsync(this, Guid, 5));
                                    report.AppendLine($"#PrdGroup_sent_time:{sw.ElapsedMilliseconds:N0}(ms)");
                                    sw = Stopwatch.StartNew();
                                    line = 1517;
                                    line = 1518;
                                    ret.AddReturnedValue(await Dal.ClsCusTitle.CusTitleInstance.SendNotDeliveredAsync(this, Guid, 5));
                                    report.AppendLine($"#CusTitle_sent_time:{sw.ElapsedMilliseconds:N0}(ms)");
                                    sw = Stopwatch.StartNew();
                                    line = 1519;
                                    line = 1520;
                                    ret.AddReturnedValue(await Dal.ClsCusGroup.CusGroupInstance.SendNotDeliveredAsync(this, Guid, 5));
                                    report.AppendLine($"#CusGroup_sent_time:{sw.ElapsedMilliseconds:N0}(ms)");
                                    sw = Stopwatch.StartNew();
                                    line = 1521;
                                    line = 1522;
                                    ret.AddReturnedValue(await Dal.ClsTafsilGroup.TafsilGroupInstance.SendNotDeliveredAsync(this, Guid));
                                    report.AppendLine($"#TafsilGroup_sent_time:{sw.ElapsedMilliseconds:N0}(ms)");
                                    sw = Stopwatch.StartNew();
                                    line = 1523;
                                    line = 1524;
                                    ret.AddReturnedValue(await Dal.ClsProductAttribute.ProductAttributeInstance.SendNotDeliveredAsync(this, Guid));
                                    report.AppendLine($"#PrdAttributes_sent_time:{sw.ElapsedMilliseconds:N0}(ms)");
                                    sw = Stopwatch.StartNew();
                                    line = 1525;
                                    line = 1526;
                                }
                                line = 1527;
                                line = 1528;
                                ret.AddReturnedValue(await Dal.ClsProduct.ProductInstance.SendNotDeliveredAsync(this, Guid, 5));
                                report.AppendLine($"#Products_sent_time:{sw.ElapsedMilliseconds:N0}(ms)");
                                sw = Stopwatch.StartNew();
                                ret.AddReturnedValue(await Dal.ClsCustomer.CusInstance.SendNotDelivered(sb, this, Guid, 5));
                                report.AppendLine($"#Customers_sent_time:{sw.ElapsedMilliseconds:N0}(ms)");
                                sw = Stopwatch.StartNew();
                                ret.AddReturnedValue(await Dal.ClsUserAcc.UserAccInstance.SendNotDelivered(this, Guid));
                                report.AppendLine($"#Users_sent_time:{sw.ElapsedMilliseconds:N0}(ms)");
                                sw = Stopwatch.StartNew();
                                ret.AddReturnedValue(await Dal.ClsVisit.VisitInstance.SendNotDeliveredAsync(this, Guid));
                                report.AppendLine($"#Visit_sent_time:{sw.ElapsedMilliseconds:N0}(ms)");
                                sw = Stopwatch.StartNew();
                                line = 1529;
                                line = 1530;
                                token.ThrowIfCancellationRequested();
                                line = 1531;
                                if (ClientVersion >= 4)
                                {
                                    ret.AddReturnedValue(await Task.WhenAll(Dal.ClsAghsatAshkhas.AghsatAshkhasInstance.SendNotDeliveredAsync(this, Guid),
                                        Dal.ClsAghsatShakhsi.AghsatShakhsiInstance.SendNotDeliveredAsync(this, Guid)));
                                }
                                report.AppendLine($"#AghsatAshkhas_sent_time:{sw.ElapsedMilliseconds:N0}(ms)");
                                sw = Stopwatch.StartNew();
                                line = 1540;
                                token.ThrowIfCancellationRequested();
                                line = 1545;
                                // Receptions, orders and payments are pushed concurrently, and
                                // their combined results are merged.
                                ret.AddReturnedValue(await Task.WhenAll(Dal.ClsReception.ReceptionInstance.SendUnSent(this, Guid, 5),
                                    new Dal.ClsOrder(_taxManager).SendUnsent(this, 5),
                                    Dal.ClsPardakht.PardakhtInstance.SendUnsent(this, Guid, 5)));
                                line = 1550;
                                report.AppendLine($"#Reception_order_Pardakht_sent_time:{sw.ElapsedMilliseconds:N0}(ms)");
                                sw = Stopwatch.StartNew();
                                token.ThrowIfCancellationRequested();
                                line = 1555;
                                // Files and calling logs are only started here. They join the
                                // ticket task and are awaited together after the user logs.
                                tasks.Add(Task.Run(() => Dal.ClsFileInfo.FileInfoInstance.Sync2Client(this, Guid), token));
                                if (ClientVersion >= 7)
                                    tasks.Add(Task.Run(() => Dal.ClsCallingLog.CallingLogInstance.Sync2ClientAsync(this, Guid, 10), token));
                                report.AppendLine($"#CallingLog_File_sent_time:{sw.ElapsedMilliseconds:N0}(ms)");
                                line = 1560;
                                line = 1561;
                            }
                            line = 1565;
                            token.ThrowIfCancellationRequested();
                            if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                            line = 1505;
                            ret.AddReturnedValue(await Dal.ClsUserLog.UserLogInstance.SendUnSent(this, Guid, 5));
                            report.AppendLine($"#UserLog_sent_time:{sw.ElapsedMilliseconds:N0}(ms)");
                            sw = Stopwatch.StartNew();
                            // Tickets run alongside any file and calling-log tasks started
                            // earlier; all of them are awaited together.
                            tasks.Add(Task.Run(() => SendSyncData2ClientTicketsAndDesc(), token));
                            ret.AddReturnedValue(await Task.WhenAll(tasks));
                            if (ret.HasError)
                            {
                                tradeMessage?.Sent2web("❌❌❌پایان ناموفق سینک حسابداری با اتمام سینک تیکت ها.\r\n" +
                                    $"{report}\r\n" +
                                    $"UserName:{Username}\r\n" +
                                    $"#depId_{DepId}\r\n" +
                                    $"#HashId{HashId}\r\n" +
                                    ret.ErrorMessage);
                            }
                            else
                            {
                                tradeMessage?.Sent2web("✅✅✅پایان موفق سینک حسابداری با اتمام سینک تیکت ها. \r\n" +
                                    $"{report}\r\n" +
                                    $"UserName:{Username}\r\n" +
                                    $"#depId_{DepId}\r\n" +
                                    $"#HashId{HashId}");
                            }
                            break;
                        }
                    // Pushes products, news, links, contacts, customer titles and groups, the
                    // account tree and deliveries concurrently. DepId 3 also gets customers, and
                    // then tickets and files follow in order.
                    case ENSource.SalesDelivery:
                        line = 200;
                        ret.AddReturnedValue(await Task.WhenAll(Sync2Client.SyncProducts(this, Guid, 5, 60000),
                            Dal.ClsNews.NewsInstance.Sync2Client(this, Guid),
                            Dal.ClsHyperLink.HyperLinkInstance.Sync2Client(this, Guid),
                            Dal.ClsContactsUs.ContactsUsInstance.Sync2Client(this, Guid),
                            Dal.ClsCusTitle.CusTitleInstance.Sync2Client(this, Guid, sb),
                            Dal.ClsCusGroup.CusGroupInstance.Sync2Client(this, Guid, sb),
                            Dal.ClsHesabTree.HesabTreeInstance.Sync2Client(this, Guid, sb, 10),
                            Dal.ClsDeliveryPartitioned.DeliveriInstance.Sync2ClientAsyncFromEntityDelivery(this, Guid, 10)));
                        if (DepId == 3)
                            ret.AddReturnedValue(await Dal.ClsCustomer.CusInstance.Sync2Client(this, Guid, 1, sb));
                        token.ThrowIfCancellationRequested();
                        ret.AddReturnedValue(await SendSyncData2ClientTicketsAndDesc());
                        ret.AddReturnedValue(await Dal.ClsFileInfo.FileInfoInstance.Sync2Client(this, Guid));
                        break;
                    // Guest and X1Shop clients get groups, units and files first, then products
                    // (passing 1 where other sources pass 5) together with catalogue and delivery
                    // data. No account tree is sent.
                    case ENSource.AsacGuesst:
                    case ENSource.WebOrAndroidX1Shop:
                        line = 250;
                        ret.AddReturnedValue(await Task.WhenAll(Dal.ClsProductGroup.ProductGroupInstance.Sync2Client(this, Guid),
                            Dal.ClsProductVahed.ProductVahedInstance.Sync2Client(this, Guid),
                            Dal.ClsFileInfo.FileInfoInstance.Sync2Client(this, Guid)));
                        ret.AddReturnedValue(await Task.WhenAll(Sync2Client.SyncProducts(this, Guid, 1, 60000),
                            Dal.ClsNews.NewsInstance.Sync2Client(this, Guid),
                            Dal.ClsHyperLink.HyperLinkInstance.Sync2Client(this, Guid),
                            Dal.ClsContactsUs.ContactsUsInstance.Sync2Client(this, Guid),
                            Dal.ClsCusTitle.CusTitleInstance.Sync2Client(this, Guid, sb),
                            Dal.ClsCusGroup.CusGroupInstance.Sync2Client(this, Guid, sb),
                            Dal.ClsDeliveryPartitioned.DeliveriInstance.Sync2ClientAsyncFromEntityDelivery(this, Guid, 10)));
                        token.ThrowIfCancellationRequested();
                        ret.AddReturnedValue(await SendSyncData2ClientTicketsAndDesc());
                        break;
                    // These sources share one path: products, accounts, visits and deliveries run
                    // concurrently, then tickets, files, last prices and, from version 7, calling
                    // logs.
                    case ENSource.Any:
                    case ENSource.WinPoint6:
                    case ENSource.SalesReception:
                    case ENSource.SalesDiscount:
                        {
                            line = 300;
                            ret.AddReturnedValue(await Task.WhenAll(Task.Run(() => Sync2Client.SyncProducts(this, Guid, 5, 60000), token),
                                Task.Run(() => Sync2Client.SyncHesab(this, Guid, sb), token),
                                Task.Run(() => Dal.ClsVisit.VisitInstance.Sync2Client(this), token),
                                Task.Run(() => Dal.ClsDeliveryPartitioned.DeliveriInstance.Sync2ClientAsyncFromEntityDelivery(this, Guid, 10), token)));
                            if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                            var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                            tasks.Add(Task.Run(() => SendSyncData2ClientTicketsAndDesc(), token));
                            tasks.Add(Task.Run(() => Dal.ClsFileInfo.FileInfoInstance.Sync2Client(this, Guid), token));
                            tasks.Add(Task.Run(() => Dal.ClsLastPrice.Instance.Sync2Client(this, Guid, 10), token));
                            if (ClientVersion >= 7)
                                tasks.Add(Task.Run(() => Dal.ClsCallingLog.CallingLogInstance.Sync2ClientAsync(this, Guid, 10), token));
                            ret.AddReturnedValue(await Task.WhenAll(tasks));
                            break;
                        }
                    case ENSource.Attendance:
                        line = 400;
                        ret.AddReturnedValue(await Dal.ClsAttendaceLogOnPerson.ClsAttendaceLogOnPersonInstance.Sync2ClientAsync(this, Guid, 10));
                        break;
                    case ENSource.Ticketing:
                        line = 450;
                        ret.AddReturnedValue(await SendSyncData2ClientTicketsAndDesc());
                        break;
                    // Same two-stage pattern as the shared path above, but without visits, and
                    // calling logs are sent regardless of version.
                    case ENSource.WooCommerce:
                        {
                            line = 500;
                            ret.AddReturnedValue(await Task.WhenAll(Task.Run(() => Sync2Client.SyncProducts(this, Guid, 5, 60000), token),
                                Task.Run(() => Sync2Client.SyncHesab(this, Guid, sb), token),
                                Task.Run(() => Dal.ClsDeliveryPartitioned.DeliveriInstance.Sync2ClientAsyncFromEntityDelivery(this, Guid, 10), token)));
                            token.ThrowIfCancellationRequested();
                            var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                            tasks.Add(Task.Run(() => SendSyncData2ClientTicketsAndDesc(), token));
                            tasks.Add(Task.Run(() => Dal.ClsCallingLog.CallingLogInstance.Sync2ClientAsync(this, Guid, 10), token));
                            tasks.Add(Task.Run(() => Dal.ClsFileInfo.FileInfoInstance.Sync2Client(this, Guid), token));
                            tasks.Add(Task.Run(() => Dal.ClsLastPrice.Instance.Sync2Client(this, Guid, 10), token));
                            ret.AddReturnedValue(await Task.WhenAll(tasks));
                            break;
                        }
                    // Other sources push nothing, but still clear their caches and send SyncDone
                    // below.
                    default:
                        break;
                }
                line = 500;
                token.ThrowIfCancellationRequested();
                line = 501;
                // The caches are emptied so department, user and settings are fetched fresh on the
                // next pass.
                clear();
                line = 502;
                if (IsDisposed)
                    ret.AddError(EnSystem.None, "connection is disposed!");
                line = 503;
                // Not awaited, so the pass returns before the SyncDone response completes.
                _ = Dal.ClsSync.SendSyncDoneResponseAsync(token, this, null);
                line = 511;
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
                sb.AppendLine("❌❌Error:OperationCancell exception❌❌");
                // A cancelled pass disposes the connection, which also ends the loop in SyncAsync.
                Dispose("SyncAsync_OperationCanceledException");
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);

                sb.AppendLine("❌❌Exception:" + ex.Message + "❌❌");
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                Dispose("SyncAsync_exception:" + ex.Message);
            }
            return ret;
        }
        /// <summary>
        /// Pushes ticket parts, descriptions, tickets and ticket details in that order, awaiting
        /// each one. Cancellation disposes the connection and other errors are logged; both are
        /// added to the result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendSyncData2ClientTicketsAndDesc()
        {
            using (var j = new JaegerMonitor("SendSyncData2ClientTicketsAndDesc", 300000))
            {

                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    ret.AddReturnedValue(await Dal.Tickets.ClsTicketPart.TicketPartInstance.Sync2Client(this, Guid, true));
                    ret.AddReturnedValue(await Dal.ClsDesc.DescInstance.Sync2Client(this, Guid, 10));
                    ret.AddReturnedValue(await Dal.Tickets.ClsTicket.TicketInstance.Sync2Client(this, Guid));
                    ret.AddReturnedValue(await Dal.Tickets.ClsTicketDet.TicketDetInstance.Sync2Client(this, Guid));
                }
                catch (OperationCanceledException ex)
                {
                    Dispose("SendSyncData2ClientTicketsAndDesc_OperationCanceledException");
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        #endregion
        #region SendPacket
        /// <summary>
        /// Final send step shared by the direct and queued paths. It serializes the packet, adds
        /// its size to TotalSendBytes, logs it, and then routes it. Owned WooCommerce connections
        /// call the store API through WooSendPacketAsync, other owned connections write to the
        /// client through ServerFactory, and non-owned copies hand the packet to ServerMessaging
        /// with its priority. Errors are logged, not thrown.
        /// </summary>
        private async Task SendPacketAndUpdateVariablesAsync(Packet packet, int partitionId = 0, CancellationToken token = new CancellationToken(), Priority priority = Priority.Medium)
        {
            using (var j = new JaegerMonitor("SendPacketAndUpdateVariablesAsync"))
            {
                StringBuilder sb = new StringBuilder();
                Stopwatch sw = Stopwatch.StartNew();
                short depId = DepId;
                byte[] byteData = null;
                try
                {
                    if (packet == null || IsDisposed)
                        return;
                    token.ThrowIfCancellationRequested();
                    // The serialized bytes decide both whether anything is sent and how much is
                    // added to the byte total.
                    byteData = packet.ToBytes();
                    if (byteData == null || byteData.Length == 0)
                        return;
                    TotalSendBytes += byteData.Length;
                    sb.AppendLine($"SendPacketAndUpdateVariablesAsync started. PacketType:{packet?.PacketType}_PacketAction:{packet?.PacketActions}_Priority:{priority}_PartitionId:{partitionId}_Source:{Source}_IsOwnedConnection:{IsOwnedConnection}");
                    ConnectionLogger.SaveLogSend(HashId, packet, Guid, 100);
                    Initializer.Dal.DalPacketLog.Insert(packet.GenerateLogPacket(DepId, HashId, Context, Guid, byteData.Length), true);
                    if (IsOwnedConnection)
                    {
                        if (this.Source == ENSource.WooCommerce)
                        {
                            sb.AppendLine($"Awaiting WooSendPacketAsync. PacketType:{packet.PacketType}" +
                                $"_Action:{packet.PacketActions}_Partition:{packet.PartitionId}");
                            await WooSendPacketAsync(packet, token);
                            sb.AppendLine($"WooSendPacketAsync finished (awaited)");
                        }
                        else
                        {
                            await ServerFactory.Instance.SendToClient(packet, Context, Guid, CompressedMode, $"SendAndUpdateVariables//Type:{packet.PacketType}//Action:{packet.PacketActions}");
                            sb.AppendLine($"Sent via ServerFactory");
                        }
                    }
                    else
                    {
                        await ServerMessaging.Instance.SendToClient(packet, Guid, priority);
                        sb.AppendLine($"Sent via ServerMessaging");
                    }
                    sb.AppendLine($"💚Success!!");
                    byteData = null;
                }
                catch (OperationCanceledException)
                {
                    sb.AppendLine($"❌OperationCanceledException");
                }
                catch (Exception ex)
                {
                    sb.AppendLine($"❌Exception:{ex}");
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                finally
                {
                    if (packet?.PacketType == PacketType.Product && this.Source == ENSource.WooCommerce)
                    {
                        WebTelegramMessage.Get_UnseenErrors_bot().Sent2web(
                            $"#depIdInstance_{WooInstance?.DepId ?? -1}\r\n" +
                            $"#DepId_{depId}\r\n" +
                            $"#Caller:SendPacketAndUpdateVariablesAsync\r\n" +
                            $"#PacketType:{packet?.PacketType}\r\n" +
                            $"#PacketAction:{packet?.GetPacketActionName()}({packet?.PacketActions})\r\n" +
                            $"⏰ElapsedTime:{sw.ElapsedMilliseconds:N0}(ms)\r\n" +
                            $"🔍sb:{sb}");
                    }
                }
            }
        }
        #endregion
        #region Others
        /// <summary>
        /// Drops every lazy cache, including user and department, so the next access reloads from
        /// the data layer. Username keeps its copied value.
        /// </summary>
        internal void clear()
        {
            try
            {
                _customerInfo = null;
                _hesabInfo = null;
                _settings = null;
                _userAccInfo = null;
                _SyncInfo = null;
                _user = null;
                _department = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }
        /// <summary>
        /// Reassembles a payload that was split into parts. A single-part payload comes back
        /// unchanged. Each part of a multi-part payload is stored under its reference id and index,
        /// and once every index from 0 to totalPart-1 is present the parts are joined in index
        /// order and returned. For example, with totalPart 3 and parts arriving as 2, 0, 1, the
        /// calls return null, null, then the bytes of 0+1+2. A repeated index keeps the bytes that
        /// arrived first.
        /// </summary>
        public byte[] ProgressReceived(byte[] bytes, short part, short totalPart, string refrenceId, StringBuilder sb)
        {
            using (var j = new JaegerMonitor("ProgressReceived"))
            {
                try
                {
                    sb.AppendLine($"Received part:{part} from {totalPart} size:{bytes.Length}");
                    WebErrorLog.Instance.Trace($"Received part:{part} from {totalPart} size:{bytes.Length}");
                    if (bytes == null || bytes.Length == 0)
                        return null;
                    // A totalPart of 0 or 1 means the payload was never split.
                    if (totalPart <= 1)
                        return bytes;
                    // Out-of-range parts and a null reference id return null without storing
                    // anything.
                    if (part < 0 || part >= totalPart || refrenceId == null)
                        return null;

                    if (_chunks == null)
                        return null;
                    _chunks.TryGetValue(refrenceId, out ConcurrentDictionary<short, byte[]> chunk);
                    if (chunk == null)
                    {
                        chunk = new ConcurrentDictionary<short, byte[]>();
                        _chunks.TryAdd(refrenceId, chunk);
                    }
                    chunk.TryAdd(part, bytes);
                    // Because out-of-range indices were rejected above, a count equal to totalPart
                    // means every index is present.
                    if (chunk.Count == totalPart)
                    {

                        List<byte> FullPacketBytes = new List<byte>();

                        for (short i = 0; i < totalPart; i++)
                        {
                            if (!chunk.TryGetValue(i, out byte[] data) || data == null)
                                return null;
                            FullPacketBytes.AddRange(data);
                        }
                        // Removing the entry lets the same reference id start a new reassembly.
                        _chunks?.TryRemove(refrenceId, out _);
                        return FullPacketBytes.ToArray();
                    }
                    return null;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }
        /// <summary>
        /// Each call cancels the token handed out by the previous call, so only the latest caller
        /// keeps a live token. The returned token is also linked to the connection's cancellation
        /// token. On failure, a default token that never cancels is returned.
        /// </summary>
        public CancellationToken GetSaveSyncToken()
        {
            try
            {
                _syncToken?.Cancel();
                _syncToken = new CancellationTokenSource();
                return CancellationTokenSource.CreateLinkedTokenSource(_syncToken.Token, cancellationToken).Token;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return new CancellationToken();
            }
        }

        /// <summary>
        /// Returns a source linked to the caller's token and the connection's token that also
        /// cancels itself after timeOut ms, 300,000 or five minutes by default, unless
        /// taskComplation finishes first. The timeout watcher runs in the background and is not
        /// awaited.
        /// </summary>
        internal CancellationTokenSource CreateLinkedToken(CancellationToken cancelationToken, TaskCompletionSource<bool> taskComplation, int timeOut = 300000)
        {
            var token = CancellationTokenSource.CreateLinkedTokenSource(cancelationToken, this.cancellationToken);
            AutoCancellTokenAsync(taskComplation, token, timeOut);
            return token;
        }

        /// <summary>
        /// Completing taskComplation before the delay leaves the token untouched; the delay simply
        /// runs out.
        /// </summary>
        private async Task AutoCancellTokenAsync(TaskCompletionSource<bool> taskComplation, CancellationTokenSource token, int timeOut)
        {
            try
            {
                var timeOutTask = Task.Delay(timeOut);
                var t = await Task.WhenAny(timeOutTask, taskComplation.Task);
                if (t == timeOutTask)
                    token?.Cancel();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion

        #region Interface implementation
        #region IClsConnectionData
        /// <summary>
        /// These explicit interface members map straight onto the base class properties, so callers
        /// using IClsConnectionData see the same values.
        /// </summary>
        CancellationToken IClsConnectionData.cancellationToken => base.cancellationToken;
        short IClsConnectionData.DepId { get => base.DepId; set => base.DepId = value; }
        long IClsConnectionData.HashId { get => base.HashId; set => base.HashId = value; }
        long IClsConnectionData.LkSerial { get => base.LkSerial; set => base.LkSerial = value; }
        ENSource IClsConnectionData.Source { get => Source; set => Source = value; }
        Guid IClsConnectionData.UserAccGuid { get => base.UserAccGuid; set => UserAccGuid = value; }
        Guid IClsConnectionData.CustomerTafsilGuid { get => base.CustomerTafsilGuid; set => CustomerTafsilGuid = value; }
        short IClsConnectionData.ClientVersion { get => base.ClientVersion; set => base.ClientVersion = value; }

        /// <summary>
        /// Dispose completes this buffer and sets it to null.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public System.Threading.Tasks.Dataflow.BufferBlock<DateTime> SyncDoneBuffer { get; internal set; } = new System.Threading.Tasks.Dataflow.BufferBlock<DateTime>();
        #endregion
        #endregion

        #region WooCommerceSpecial


        /// <summary>
        /// Lets only one incoming packet at a time through validation in RecievePacketAndParse.
        /// </summary>
        private SemaphoreSlim _singledPacketProcessSemaphore = new SemaphoreSlim(1, 1);
        [XmlIgnore]
        [JsonIgnore]
        public SemaphoreSlim WordPressSemaphore { get; internal set; } = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Created on the first WooCommerce send and reused afterwards; its DepId appears in the
        /// Telegram reports.
        /// </summary>
        SharedWpApi.WooInstance WooInstance = null;

        /// <summary>
        /// Maps the packet type to the matching store call: product groups, attributes, products,
        /// customers, and deliveries sent as orders. Packet, Kala, Kol, Moein, CallingLog and
        /// WebFileInfo packets are accepted and ignored. The token is linked to both the caller's
        /// and the connection's, and product, attribute and delivery sends are reported to Telegram
        /// with their elapsed time.
        /// </summary>
        private async Task WooSendPacketAsync(Packet packet, CancellationToken cancellationToken)
        {
            StringBuilder sb = new StringBuilder();
            Stopwatch sw = Stopwatch.StartNew();
            var depId = DepId;
            try
            {
                sb.AppendLine($"WooSendPacketAsync started. PacketType:{packet?.PacketType}_PacketAction:{packet?.PacketActions}");
                var token = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, this.cancellationToken).Token;

                if (WooInstance == null)
                    WooInstance = new SharedWpApi.WooInstance(this, Initializer.Dal);
                token.ThrowIfCancellationRequested();

                switch (packet.PacketType)
                {
                    case PacketType.ProductGroup:
                        await SharedWpApi.WooPrdGroup.SendPacketAsync(packet, WooInstance, token);
                        break;
                    case PacketType.WebProductAttribute:
                        await SharedWpApi.WooProductAttribute.SendPacketAsync(packet, WooInstance, token, PacketType.WebProductAttribute, 2);
                        break;
                    case PacketType.Product:
                        await SharedWpApi.WooProduct.SendPacketAsync(packet, WooInstance, token);
                        break;
                    case PacketType.Customer:
                        await SharedWpApi.WooCustomer.SendPacketAsync(packet, WooInstance, 1, token);
                        break;
                    case PacketType.Delivery:
                        await SharedWpApi.WooOrder.SendPacketAsync(packet, WooInstance, token);
                        break;
                    case PacketType.Packet:
                    case PacketType.Kala:
                    case PacketType.Kol:
                    case PacketType.Moein:
                    case PacketType.CallingLog:
                    case PacketType.WebFileInfo:
                        sb.AppendLine($"#SkipReason:PacketType_{packet.PacketType}_is_noop_for_WooSend");
                        break;
                    default:
                        // Any other type throws here; the exception is caught below and logged,
                        // carrying the type, action and the packet's debug text.
                        throw new Exception($"packetType:{packet.PacketType}//action:{packet.PacketActions}.//Pack.Desc:{packet.ExteraDataForDebug}");
                }
                sb.AppendLine($"💚Success!!");
            }
            catch (OperationCanceledException)
            {
                sb.AppendLine($"❌OperationCanceledException");
            }
            catch (Exception ex)
            {
                sb.AppendLine($"❌Exception:{ex}");
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
            finally
            {
                if (packet?.PacketType == PacketType.Product
                    || packet?.PacketType == PacketType.WebProductAttribute
                    || packet?.PacketType == PacketType.Delivery)
                {
                    WebTelegramMessage.Get_UnseenErrors_bot().Sent2web(
                        $"#depIdInstance_{WooInstance?.DepId ?? -1}\r\n" +
                        $"#DepId_{depId}\r\n" +
                        $"#Caller:WooSendPacketAsync\r\n#PacketType:{packet?.PacketType}\r\n" +
                        $"#PacketAction:{packet?.GetPacketActionName()}({packet?.PacketActions})\r\n" +
                        $"⏰ElapsedTime:{sw.ElapsedMilliseconds:N0}(ms)\r\n" +
                        $"🔍sb:{sb}");
                }
            }
        }
        #endregion
    }
}
