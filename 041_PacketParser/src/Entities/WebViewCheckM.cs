using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// A cheque received from a person, as the cheque lists show it, with its operations. The same
    /// object is the receiver of the ViewCheckM packets and raises one event per action.
    /// </summary>
    [Serializable]
    public class WebViewCheckM : Serializable<WebViewCheckM>, IViewCheckM, IReceiver, IDeliverableEntity
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public string BankName { get; set; }
        public decimal Price { get; set; }
        public ENUMCheck Status { get; set; }
        /// <summary>
        /// The name of Status, for display.
        /// </summary>
        public string STName { get; set; }
        public string DateSanad { get; set; }
        public DateTime DateSanadM { get; set; }
        public string DateCheck { get; set; }
        public DateTime DateCheckM { get; set; }
        public string DateBargashtORVosol { get; set; }
        public DateTime DateBargashtORVosolM { get; set; }
        public string DateToPlace { get; set; }
        public string Place { get; set; }
        public string Description { get; set; }
        public string Number { get; set; }
        public int IDSanad { get; set; }
        public Guid GuidSanad { get; set; }
        public int PardakhtId { get; set; }
        public Guid PardakhtGuid { get; set; }
        public bool Personal { get; set; }
        public string HesabNum { get; set; }
        public string CustomerFullName { get; set; }
        public bool Aval2re { get; set; }
        public long PoshtNomreh { get; set; }
        public Guid VisitorGuid { get; set; }
        public Guid PardazandeTafsilGuid { get; set; }
        public bool IsEnteghali { get; set; }
        public int Version { get; set; }
        public string Sayadi_Name { get; set; }
        public string Sayadi_Identity { get; set; }
        public string Sayadi_NationalCode { get; set; }
        public bool SayadiRegistered { get; set; }
        public DateTime? DateUtc { get; set; }
        public List<WebChequeMOperation> OperationList { get; set; }
        /// <summary>
        /// When the record was last reset; deletions older than a station's last sync are not sent again.
        /// </summary>
        public DateTime ResetTime { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// A cheque record is always active; its state is the cheque Status above.
        /// </summary>
        bool IHasStatus.Status => true;

        #region Events

        public event Func<object, ConnectionEventArgs<WebViewCheckM>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebViewCheckM>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebViewCheckM>, Task> OnSync;
        public event Func<object, ConnectionEventArgs<Guid>, Task> OnDeletedRequest;

        #endregion Events

        #region Generate

        /// <summary>
        /// Packets that ask the other side to save the items. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebViewCheckM> items, int partitionId = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.ViewCheckM, (short)ViewCheckMActions.SaveRequest, partitionId: partitionId);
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

                return responses.GeneratePackets(PacketType.ViewCheckM, (short)ViewCheckMActions.SaveResponse);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Packets that carry the items to the other side; isSync marks them as part of a sync. A failure is logged and gives null.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebViewCheckM> items, int partitionId = 0, bool isSync = false)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.ViewCheckM, (short)ViewCheckMActions.ReadResponse, isSync: isSync, partitionId: partitionId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// One packet that asks the other side to delete the records with these Guids.
        /// </summary>
        public static List<Packet> GenerateDeleteRequest(IEnumerable<Guid> guids, int partitionId)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (guids == null || !guids.Any())
                    throw new NullReferenceException();

                return guids.GeneratePackets(PacketType.ViewCheckM, (short)ViewCheckMActions.DeleteRequest, partitionId: partitionId, isMultiPacket: false);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// The same request carrying the whole records, for stations that keep them.
        /// </summary>
        public static List<Packet> GenerateDeleteRequest(IEnumerable<WebViewCheckM> items, int partitionId)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.ViewCheckM, (short)ViewCheckMActions.DeleteRequest, partitionId: partitionId, isMultiPacket: false);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        #endregion Generate

        public string GetPacketActionName(short action)
        {
            try
            {
                return Utilities.GetDisplay((ViewCheckMActions)action);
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
                return ((ViewCheckMActions)action).ToString();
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
                switch ((ViewCheckMActions)pack.PacketActions)
                {
                    case ViewCheckMActions.SaveRequest:
                        await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebViewCheckM>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case ViewCheckMActions.SaveResponse:
                        await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case ViewCheckMActions.ReadResponse:
                        // A synced read response goes to OnSync, any other to OnReadResponse.
                        var args = new ConnectionEventArgs<WebViewCheckM>(pack, connectionUniqueId, connection);
                        if (pack.IsSynced)
                            await Utilities.RaiseEvent(OnSync, this, args, connection.cancellationToken);
                        else
                            await Utilities.RaiseEvent(OnReadResponse, this, args, connection.cancellationToken);
                        break;
                    case ViewCheckMActions.DeleteRequest:
                        await Utilities.RaiseEvent(OnDeletedRequest, this, new ConnectionEventArgs<Guid>(pack, connectionUniqueId, connection), connection.cancellationToken);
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
                OnDeletedRequest = null;
                OnReadResponse = null;
                OnSaveRequest = null;
                OnSaveResponse = null;
                OnSync = null;
            }

            base.Dispose(disposing);
        }
    }
}
