using Newtonsoft.Json;
using PacketParser.Access;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    /// <summary>
    /// An accounting user of a department: the defaults it works with (bank, cash box, depot,
    /// visitor, customer) and what it may do (UserAccess, UserTime). The same object is the
    /// receiver of the UserAcc packets.
    /// </summary>
    [Serializable]
    public class WebUserAcc : Serializable<WebUserAcc>, IUserAcc, IReceiver, IDeliverableEntity, Mapping.IItemAsyncMapper<WebUserAcc, WebUserAcc>
    {
        public short Id { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Pass { get; set; }
        /// <summary>
        /// The password as kept by the server; Pass is the plain text a station sends.
        /// </summary>
        public byte[] SafePassword { get; set; }
        /// <summary>The station's password as the server hashes a login's (Utilities.CalcHash), in text; null with none.</summary>
        [JsonIgnore]
        public string HashedPass => Pass == null ? null : Convert.ToBase64String(Utilities.CalcHash(Pass));
        public string Description { get; set; }
        public int BankId1 { get; set; }
        public int BankId2 { get; set; }
        public int BankId3 { get; set; }
        public int BankId4 { get; set; }
        public Guid? BankGuid1 { get; set; }
        public Guid? BankGuid2 { get; set; }
        public Guid? BankGuid3 { get; set; }
        public Guid? BankGuid4 { get; set; }
        public int SandoghId { get; set; }
        public Guid? SandoghGuid { get; set; }
        public short DepotId { get; set; }
        public Guid? DepotGuid { get; set; }
        public int VisitorId { get; set; }
        public Guid? VisitorGuid { get; set; }
        public int CusId { get; set; }
        public Guid? CusGuid { get; set; }
        public Guid DefaultCusGroup { get; set; }
        public bool AllVisitorAccess { get; set; }
        public bool AllSandoghsAccess { get; set; }
        public bool AllDepotsAccess { get; set; }
        public bool AllBanksAccess { get; set; }
        public short LoginAccess { get; set; }
        
        /// <summary>
        /// The version of the accounting program the user works with.
        /// </summary>
        public int AccountingVersion { get; set; }
        public AccessLevel UserAccess { get; set; } = new AccessLevel();
        /// <summary>
        /// Allowed time windows, as pairs of start and end moments.
        /// </summary>
        public List<Tuple<DateTime, DateTime>> UserTime { get; set; } = new List<Tuple<DateTime, DateTime>>();
        /// <summary>
        /// The cashiers an Android user works as: the listed ones, else one that carries the user's own banks, cash box,
        /// depot, visitor and customer accesses (WebCashier holds the same fields).
        /// </summary>
        public List<WebCashier> GetDefaultCashiers() => CashierList?.Count > 0 ? CashierList : new List<WebCashier>
        {
            new WebCashier
            {
                Guid = Guid, UserGuid = Guid, Name = Name, UserName = Code, Status = Status, Modified = Modified,
                BankGuid1 = BankGuid1, BankGuid2 = BankGuid2, BankGuid3 = BankGuid3, BankGuid4 = BankGuid4, AllBanksAccess = AllBanksAccess,
                SandoghGuid = SandoghGuid, AllSandoghsAccess = AllSandoghsAccess, DepotGuid = DepotGuid, AllDepotsAccess = AllDepotsAccess,
                VisitorGuid = VisitorGuid, AllVisitorAccess = AllVisitorAccess, CusGuid = CusGuid, DefaultCusGroup = DefaultCusGroup,
                LoginAccess = LoginAccess,
            }
        };
        public List<WebCashier> CashierList { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        #region Events

        public event Func<object, ConnectionEventArgs<WebUserAcc>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebUserAcc>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebUserAcc>, Task> OnSync;

        #endregion Events

        #region Generate

        /// <summary>
        /// Packets that ask the other side to save the items. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebUserAcc> items, int partitionId = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.UserAcc, (short)UserAccActions.SaveRequest, partitionId: partitionId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Packets that answer a save request with the result of each item. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (responses == null || !responses.Any())
                    throw new NullReferenceException();

                return responses.GeneratePackets(PacketType.UserAcc, (short)UserAccActions.SaveResponse);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Packets that carry the users to the other side. nextLength is the number of parts still to
        /// come after these; RequestSyncingPacket marks them as part of a sync. A failure is logged and
        /// gives null.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebUserAcc> items, int nextLength = 0, bool RequestSyncingPacket = false, bool destinationIsDiffrent = false)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.UserAcc, (short)UserAccActions.ReadResponse, nextLength.ToString(), isSync: RequestSyncingPacket);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// One packet that tells the other side to drop its copy and take these items. A failure is logged and gives null.
        /// </summary>
        public static List<Packet> GenerateReset(IEnumerable<WebUserAcc> items)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.UserAcc, (short)UserAccActions.Reset, reset: true);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        #endregion Generate

        public string GetPacketActionName(short action)
        {
            try
            {
                return Utilities.GetDisplay((UserAccActions)action);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        public string GetPacketActionEnumName(short action)
        {
            try
            {
                // An undefined number gives the number itself as text.
                return ((UserAccActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        /// <summary>
        /// Raises the event that matches the packet action; actions without an event are ignored.
        /// A disposed receiver refuses packets.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                switch ((UserAccActions)pack.PacketActions)
                {
                    case UserAccActions.SaveRequest:
                        await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebUserAcc>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case UserAccActions.SaveResponse:
                        await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case UserAccActions.ReadResponse:
                        // A synced read response goes to OnSync, any other to OnReadResponse.
                        var args = new ConnectionEventArgs<WebUserAcc>(pack, connectionUniqueId, connection);
                        if (pack.IsSynced)
                            await Utilities.RaiseEvent(OnSync, this, args, connection.cancellationToken);
                        else
                            await Utilities.RaiseEvent(OnReadResponse, this, args, connection.cancellationToken);
                        break;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Drops every event handler, so a disposed receiver keeps no subscriber alive.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                OnReadResponse = null;
                OnSaveRequest = null;
                OnSaveResponse = null;
                OnSync = null;
            }

            base.Dispose(disposing);
        }
        /// <summary>
        /// The account is its own cache mapper (TimingCache): a cached account takes the fields of a fresh one.
        /// </summary>
        public Task<WebUserAcc> MapAsync(string contextGuid, WebUserAcc source, WebUserAcc destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            if (source == null) return Task.FromResult<WebUserAcc>(null);
            destination ??= new WebUserAcc();
            JsonConvert.PopulateObject(JsonConvert.SerializeObject(source), destination);
            return Task.FromResult(destination);
        }

        public Task<List<WebUserAcc>> MapListAsync(string contextGuid, IEnumerable<WebUserAcc> source, List<WebUserAcc> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            => Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    }
}
