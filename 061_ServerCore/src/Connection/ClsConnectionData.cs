using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.TaxService;
using Server.Core.Assistance;

namespace Server.Core.Connection
{
    /// <summary>
    /// One client connection as the server holds it: who logged in (department, user, hash), how its
    /// data comes (compression, encryption, parts of a split packet) and the packets it sends and
    /// receives. ServerFactory makes one for a new connection, ConnectionManager keeps those that logged
    /// in; the data-access classes read the user's department, settings and sync state through it.
    /// </summary>
    public class ClsConnectionData : ConnectionData, IClsConnectionData
    {
        private readonly CancellationTokenSource _connectionToken;
        private CancellationTokenSource _saveSyncToken = new CancellationTokenSource();
        private readonly ConcurrentDictionary<string, ConcurrentDictionary<short, byte[]>> _chunks = new ConcurrentDictionary<string, ConcurrentDictionary<short, byte[]>>();
        private readonly ITaxConnectionManager _taxManager;
        private WebUser _user;
        private WebDepartment _department;
        private AccGlobalSettings _settings;
        private SyncInformation _syncInfo;
        private bool _isDisposed;

        public ClsConnectionData(WebUser user, ITaxConnectionManager taxManager) : this(new CancellationTokenSource(), user, taxManager)
        {
        }

        private ClsConnectionData(CancellationTokenSource token, WebUser user, ITaxConnectionManager taxManager) : base(token.Token, null)
        {
            _connectionToken = token;
            _user = user;
            _taxManager = taxManager;
            if (user != null)
                UserId = user.Id;
        }

        /// <summary>A connection that another server holds, as it reported it.</summary>
        public static Task<ClsConnectionData> GetConnectionAsync(ConnectionData connection, WebUser user, ITaxConnectionManager taxManager)
        {
            var conn = new ClsConnectionData(user, taxManager);
            conn.CopyFrom(connection);
            conn.IsOwnedConnection = false;
            return Task.FromResult(conn);
        }

        /// <summary>A connection of this server whose login was accepted.</summary>
        public static Task<ClsConnectionData> FactoryAsync(WebContextHolder context, string connectionUniqueId, LoginExtention loginRequest,
            WebUserInformation loginResponse, long hashId, string ip, WebUser user, ITaxConnectionManager taxManager)
        {
            var conn = new ClsConnectionData(user, taxManager)
            {
                Context = context,
                Guid = connectionUniqueId,
                CompressedMode = loginRequest.CompressedMode,
                Source = loginResponse.Source,
                UserId = loginResponse.UserId,
                UserAccGuid = loginResponse.UserAccGuid,
                UserDepGuid = loginResponse.UserDepGuid,
                DepId = loginResponse.DepId,
                UserAccId = loginResponse.UserAccId,
                HashId = hashId,
                Ip = ip,
                LkSerial = loginRequest.LkSerial,
                AndroidIme = loginRequest.AndroidIme,
                DbGuid = loginRequest.DbGuid,
                Version = loginRequest.Version,
                ClientVersion = loginRequest.ClientVersion,
                Username = loginRequest.Username,
                UserInfo = loginResponse,
                IsOwnedConnection = true
            };
            if (loginResponse.HesabInfo?.Id is int)
                conn.CustomerTafsilGuid = loginResponse.HesabInfo.Guid;
            return Task.FromResult(conn);
        }

        private void CopyFrom(ConnectionData connection)
        {
            if (connection == null) return;
            Context = connection.Context;
            Guid = connection.Guid;
            CompressedMode = connection.CompressedMode;
            Source = connection.Source;
            UserId = connection.UserId;
            UserAccGuid = connection.UserAccGuid;
            UserDepGuid = connection.UserDepGuid;
            DepId = connection.DepId;
            CustomerTafsilGuid = connection.CustomerTafsilGuid;
            UserAccId = connection.UserAccId;
            HashId = connection.HashId;
            Ip = connection.Ip;
            LkSerial = connection.LkSerial;
            AndroidIme = connection.AndroidIme;
            DbGuid = connection.DbGuid;
            Version = connection.Version;
            ClientVersion = connection.ClientVersion;
        }

        /// <summary>Data of a connection that has not logged in is always encrypted; Full keeps it so after.</summary>
        public EncryptionType Encryption { get; set; } = EncryptionType.Full;

        /// <summary>False for a connection another server holds and reported.</summary>
        public bool IsOwnedConnection { get; private set; }
        /// <summary>Open and not cancelled: the broadcasts to a department's connections skip the others.</summary>
        public bool IsEnabled => !IsDisposed && !cancellationToken.IsCancellationRequested;

        public string Username { get; set; }
        /// <summary>What the server answered to the login of this connection.</summary>
        public WebUserInformation UserInfo { get; private set; }
        public string DepName { get; set; }
        /// <summary>Serialises this link's work with its web shop (044 SharedWpApi's WooInstance.SemaphoreSlime).</summary>
        public SemaphoreSlim WordPressSemaphore { get; } = new SemaphoreSlim(1, 1);
        /// <summary>Whether the shop sync mends what it sends for this link (a category's parent 0 sent as none); off unless set.</summary>
        public ShopTools UseTools { get; } = new ShopTools();
        public class ShopTools
        {
            public bool val { get; set; }
        }
        public Guid UserAccGuidForSync => UserAccGuid;

        public bool IsAccountingFamily =>
            !(Source != ENSource.Windows && Source != ENSource.WinPoint6 && Source != ENSource.X1Shop
              && Source != ENSource.WooCommerce && Source != ENSource.Any && Source != ENSource.SalesReception
              && Source != ENSource.WooCommerceWordpress && Source != ENSource.SalesPeysk
              && Source != ENSource.SalesLoadFactor) || Source == ENSource.SalesDelivery;

        public bool IsAttendanceFamily => Source == ENSource.Attendance;

        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        public DateTime SyncDoneTime { get; internal set; } = DateTime.Now.AddMinutes(-10);
        public System.Threading.Tasks.Dataflow.BufferBlock<DateTime> SyncDoneBuffer { get; } = new System.Threading.Tasks.Dataflow.BufferBlock<DateTime>();

        public ITaxConnectionManager TaxManager => _taxManager;

        public async Task<WebDepartment> GetDepartmentAsync()
        {
            if (_department == null && Initializer.Dal?.Department != null)
                _department = await Initializer.Dal.Department.LoadDataAsync(DepId);
            if (_department != null && string.IsNullOrEmpty(DepName))
                DepName = _department.Name;
            return _department;
        }

        public async Task<WebUser> GetUserAsync()
        {
            if (_user == null && UserId > 0 && Initializer.Dal?.User != null)
                _user = await Initializer.Dal.User.LoadDataAsync(UserId);
            return _user;
        }

        public async Task<ICus> GetCustomerInfoAsync()
        {
            if (Initializer.Dal?.Cus == null || CustomerTafsilGuid == System.Guid.Empty)
                return null;
            return await Initializer.Dal.Cus.LoadDataAsync(DepId, CustomerTafsilGuid);
        }

        public async Task<IHesabTree> GetHesabInfoAsync()
        {
            if (Initializer.Dal?.HesabTree == null || CustomerTafsilGuid == System.Guid.Empty)
                return null;
            return await Initializer.Dal.HesabTree.LoadDataAsync(DepId, CustomerTafsilGuid, true);
        }

        public async Task<AccGlobalSettings> GetSettingsAsync()
        {
            if (_settings == null && Initializer.Dal?.Settings != null)
            {
                var res = await Initializer.Dal.Settings.LoadDataAsync(DepId, "AccGlobalSettings");
                _settings = AccGlobalSettings.FromString(res?.Val);
            }
            return _settings;
        }

        public async Task<SyncInformation> GetSyncInfoAsync(CancellationToken token = default)
        {
            if (_syncInfo == null && HashId != 0 && Initializer.Dal?.Sync != null)
                _syncInfo = (await Initializer.Dal.Sync.LoadDataAsync(HashId, token))?.value?.SyncInfo;
            return _syncInfo;
        }

        /// <summary>The cashier the client logged in as.</summary>
        public async Task<WebCashier> GetCashierInfoAsync(CancellationToken token = default)
        {
            if (Initializer.Dal?.UserAcc == null || UserInfo == null || UserInfo.CashierGuid == System.Guid.Empty)
                return null;
            return await Initializer.Dal.UserAcc.GetByCashierAsync(DepId, UserInfo.CashierGuid, token);
        }

        /// <summary>The access group of the user the client logged in as.</summary>
        public async Task<WebUserAcc> GetUserAccInfoAsync(CancellationToken token = default)
        {
            if (UserInfo?.UserAcc != null || Initializer.Dal?.UserAcc == null || UserInfo == null)
                return UserInfo?.UserAcc;
            return await Initializer.Dal.UserAcc.GetUserGroupByCashierGuid(DepId, UserInfo.CashierGuid, token);
        }

        /// <summary>The sync's token: cancelled when the connection is disposed.</summary>
        public CancellationToken GetSaveSyncToken()
        {
            if (_saveSyncToken.IsCancellationRequested)
                _saveSyncToken = CancellationTokenSource.CreateLinkedTokenSource(_connectionToken.Token);
            return _saveSyncToken.Token;
        }

        /// <summary>
        /// Hands a packet of this connection to the packet parser, which raises the context's event for
        /// its type (the handlers HubConnection registered); a requested delivery is confirmed.
        /// </summary>
        public async Task RecievePacketAndParse(Packet packet, WebContextHolder context, string ConnectionUniqueId, string ip, StringBuilder sb)
        {
            if (packet == null || IsDisposed)
                return;
            sb.AppendLine("RecievePacketAndParse...");
            if (!string.IsNullOrEmpty(ip))
                Ip = ip;
            bool deliveryRequested = packet.DeliveryRequested;
            short part = packet.Part;
            short totalParts = packet.TotalParts;
            Guid referenceId = packet.PacketReferenceId;
            TotalRecivedBytes += packet.ToBytes()?.Length ?? 0;
            await Packet.ParsePacket(context, packet, ConnectionUniqueId, this, sb);
            if (deliveryRequested)
                await SendPacketAsync(new Packet(PacketType.PacketDeliver, 1, null, null, part, totalParts, referenceId), Priority.High);
        }

        public Task SendPacketAsync(List<Packet> packs, Priority priority = Priority.Normal, int partitiion = 0, CancellationToken cancellationToken = default,
            int timeOutInMilliseconds = 0)
            => Task.WhenAll((packs ?? new List<Packet>()).Select(p => SendPacketAsync(p, priority, partitiion, cancellationToken, timeOutInMilliseconds)));

        Task IClsConnectionData.SendPacketAsync(List<Packet> packs, Priority priority, int partitiion, CancellationToken token)
            => SendPacketAsync(packs, priority, partitiion, token);

        Task IClsConnectionData.SendPacketAsync(Packet packet, Priority priority, int partitiion, CancellationToken token)
            => SendPacketAsync(packet, priority, partitiion, token);

        /// <summary>
        /// Sends a packet to this client through the server that holds it. timeOutInMilliseconds and
        /// connectionCountTime are the callers' wait for a delivery and count of tries to find the
        /// connection; the send itself does not wait.
        /// </summary>
        public async Task SendPacketAsync(Packet packet, Priority priority = Priority.Normal, int partitiion = 0, CancellationToken cancellationToken = default,
            int timeOutInMilliseconds = 0, int connectionCountTime = 0)
        {
            if (packet == null || IsDisposed)
                return;
            cancellationToken.ThrowIfCancellationRequested();
            if (await ServerFactory.Instance.SendToClient(packet, Context, Guid, CompressedMode, $"SendPacketAsync:{priority}"))
            {
                TotalSendBytes += packet.ToBytes()?.Length ?? 0;
                if (packet.DeliveryRequested)
                    Interlocked.Increment(ref _waitForDelivery);
            }
        }

        /// <summary>The sync a client asks for at its login: its products, then its accounts, as Sync2Client runs them.</summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SyncAsync(PacketParser.Entities.DepartmentEntitySummery.WebDepartmentEntitySummery summery)
        {
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            ret.AddReturnedValue(await Sync2Client.SyncProducts(this, Guid, 10));
            ret.AddReturnedValue(await Sync2Client.SyncHesab(this, Guid, new StringBuilder()));
            return ret;
        }

        private int _waitForDelivery;
        /// <summary>The packets sent to this client that asked for a delivery and are not confirmed yet.</summary>
        public int WaitForDelivery => Volatile.Read(ref _waitForDelivery);

        /// <summary>The client confirmed a part of a packet it was sent: one fewer awaits its delivery.</summary>
        public Task PacketDeliveredAsync(Guid packetReferenceId, int part)
        {
            if (Interlocked.Decrement(ref _waitForDelivery) < 0)
                Interlocked.Exchange(ref _waitForDelivery, 0);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Joins the parts of a split packet: gives the whole packet once its last part has come, the
        /// bytes themselves for a packet in one part, and null while parts are missing.
        /// </summary>
        public byte[] ProgressReceived(byte[] bytes, short part, short totalPart, string refrenceId, StringBuilder sb)
        {
            sb.AppendLine($"Received part:{part} from {totalPart} size:{bytes?.Length}");
            if (bytes == null || bytes.Length == 0)
                return null;
            if (totalPart <= 1)
                return bytes;
            if (part < 0 || part >= totalPart || refrenceId == null)
                return null;
            var chunk = _chunks.GetOrAdd(refrenceId, _ => new ConcurrentDictionary<short, byte[]>());
            chunk[part] = bytes;
            if (chunk.Count < totalPart)
                return null;
            _chunks.TryRemove(refrenceId, out _);
            return Enumerable.Range(0, totalPart).SelectMany(i => chunk[(short)i]).ToArray();
        }

        public string DisposedReason { get; private set; }

        /// <summary>Ends the connection once: its tokens are cancelled and ConnectionManager lets it go.</summary>
        public void Dispose(string reason)
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            DisposedReason = reason;
            _connectionToken.Cancel();
            _saveSyncToken.Cancel();
            if (IsOwnedConnection)
                _ = ConnectionManager.Instance.UnHandleConnection(this, "ClsConnectionData.Dispose Reason:" + reason, Source);
            base.Dispose(true);
        }

        public override void Dispose(bool disposing) => Dispose("disposed");
    }
}
