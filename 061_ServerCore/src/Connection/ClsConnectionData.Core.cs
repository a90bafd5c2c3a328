using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.TaxService;

namespace Server.Core.Connection
{
    /// <summary>
    /// What Server.Core's callers need of 044's ClsConnectionData (Connection/ClsConnectionData.cs) and that file
    /// lacks: the connection made with its user and the tax service's link, the login's answer it keeps, and the
    /// lookups in the forms IClsConnectionData gives them.
    /// </summary>
    public partial class ClsConnectionData
    {
        private ITaxConnectionManager _taxManager;

        public ClsConnectionData(WebUser user, ITaxConnectionManager taxManager) : this()
        {
            _connectionToken = new CancellationTokenSource();
            _user = user;
            _taxManager = taxManager;
            if (user != null)
                UserId = user.Id;
        }

        /// <summary>A connection that another server holds, as it reported it.</summary>
        public static async Task<ClsConnectionData> GetConnectionAsync(ConnectionData connection, WebUser user, ITaxConnectionManager taxManager)
        {
            var conn = await Mapper.ConnectionMapper.Instance.MapAsync(connection?.Context?.Guid, connection, new ClsConnectionData(user, taxManager));
            conn.IsOwnedConnection = false;
            return conn;
        }

        /// <summary>A connection of this server whose login was accepted.</summary>
        public static async Task<ClsConnectionData> FactoryAsync(WebContextHolder context, string connectionUniqueId, LoginExtention loginRequest,
            WebUserInformation loginResponse, long hashId, string ip, WebUser user, ITaxConnectionManager taxManager)
        {
            var conn = await FactoryAsync(context, connectionUniqueId, loginRequest, loginResponse, hashId, ip);
            conn._user = user;
            conn._taxManager = taxManager;
            conn.UserInfo = loginResponse;
            return conn;
        }

        public ITaxConnectionManager TaxManager => _taxManager;
        /// <summary>What the server answered to the login of this connection.</summary>
        public WebUserInformation UserInfo { get; private set; }
        /// <summary>Data of a connection that has not logged in is always encrypted; Full keeps it so after.</summary>
        public EncryptionType Encryption { get; set; } = EncryptionType.Full;
        /// <summary>Open and not cancelled: the broadcasts to a department's connections skip the others.</summary>
        public bool IsEnabled => !IsDisposed && !cancellationToken.IsCancellationRequested;
        public Guid UserAccGuidForSync => UserAccGuid;
        /// <summary>Whether the shop sync mends what it sends for this link (a category's parent 0 sent as none); off unless set.</summary>
        public ShopTools UseTools { get; } = new ShopTools();
        public class ShopTools
        {
            public bool val { get; set; }
        }

        /// <summary>The sync the hub starts at a client's login (SyncAsync); this version's sync does not read the client's summary.</summary>
        internal Task<ReturnedSaveFuncInfo> SyncAsync(PacketParser.Entities.DepartmentEntitySummery.WebDepartmentEntitySummery summery) => SyncAsync();

        public async Task<ICus> GetCustomerInfoAsync()
        {
            if (_customerInfo == null && Dal.Initializer.Dal?.Cus != null && CustomerTafsilGuid != System.Guid.Empty)
                _customerInfo = await Dal.Initializer.Dal.Cus.LoadDataAsync(DepId, CustomerTafsilGuid);
            return _customerInfo;
        }

        public async Task<IHesabTree> GetHesabInfoAsync()
        {
            if (_hesabInfo == null && Dal.Initializer.Dal?.HesabTree != null && CustomerTafsilGuid != System.Guid.Empty)
                _hesabInfo = await Dal.Initializer.Dal.HesabTree.LoadDataAsync(DepId, CustomerTafsilGuid, true);
            return _hesabInfo;
        }

        /// <summary>The cashier the client logged in as.</summary>
        public async Task<WebCashier> GetCashierInfoAsync(CancellationToken token = default)
        {
            if (Dal.Initializer.Dal?.UserAcc == null || UserInfo == null || UserInfo.CashierGuid == System.Guid.Empty)
                return null;
            return await Dal.Initializer.Dal.UserAcc.GetByCashierAsync(DepId, UserInfo.CashierGuid, token);
        }

        /// <summary>The access group of the user the client logged in as.</summary>
        public async Task<WebUserAcc> GetUserAccInfoAsync(CancellationToken token)
        {
            if (UserInfo?.UserAcc != null || Dal.Initializer.Dal?.UserAcc == null || UserInfo == null)
                return UserInfo?.UserAcc;
            return await Dal.Initializer.Dal.UserAcc.GetUserGroupByCashierGuid(DepId, UserInfo.CashierGuid, token);
        }
        /// <summary>The department's customers (persons) of one code, as the shop sync's customer import looks them up.</summary>
        public async Task<WebFaGeCus_PrdGrpPrc> GetFaGeCusAsync(string code)
        {
            var all = await Dal.Initializer.Dal.Cus.SearchAsync(DepId, cancellationToken, null, null);
            return new WebFaGeCus_PrdGrpPrc { cus = all?.Where(c => c.Code == code).ToList() ?? new List<WebCus>() };
        }

        /// <summary>The number of the accounting invoice saved for a shop order (0 where none is).</summary>
        public async Task<int> GetFactorNumberByWooIdAsync(int wooOrderId) =>
            (await Dal.Initializer.Dal.Order.LoadDataAsync(DepId, Document.Factor, wooOrderId.ToString()))?.Id ?? 0;

        Task IClsConnectionData.SendPacketAsync(Packet packet, Priority priority, int partitiion, CancellationToken token)
            => SendPacketAsync(packet, priority, partitiion, token);
        Task IClsConnectionData.SendPacketAsync(List<Packet> packs, Priority priority, int partitiion, CancellationToken token)
            => SendPacketAsync(packs, priority, partitiion, token);
        Task<WebUserAcc> IClsConnectionData.GetUserAccInfoAsync(CancellationToken token) => GetUserAccInfoAsync(token);
    }

    /// <summary>What a customer lookup by code gave: the customers found, or the error it met.</summary>
    public class WebFaGeCus_PrdGrpPrc
    {
        public List<WebCus> cus { get; set; }
        public string ErrorMsg { get; set; }
    }
}
