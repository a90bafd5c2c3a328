using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    /// <summary>
    /// A cheque issued by the business (personal cheque), as the cheque lists show it, with its
    /// operations. The same object is the receiver of the ViewCheckSh packets and raises one event
    /// per action.
    /// </summary>
    [Serializable]
    public class WebViewCheckSh : Serializable<WebViewCheckSh>, IViewCheckSh, IReceiver, IDeliverableEntity
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public string Number { get; set; }
        public decimal Price { get; set; }
        public ENCheckSHStatus ChequeStatus { get; set; }
        /// <summary>
        /// The cheque state under the name the data readers and IViewCheckSh use; the same value as
        /// ChequeStatus, so it travels once.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public ENCheckSHStatus Status { get => ChequeStatus; set => ChequeStatus = value; }
        /// <summary>
        /// The name of the cheque state, for display.
        /// </summary>
        public string ST { get; set; }
        public string BankName { get; set; }
        public Guid BankGuid { get; set; }
        public string CustomerFullName { get; set; }
        public string PardakhtDate { get; set; }
        public string PardakhtDesc { get; set; }
        public int IDSanad { get; set; }
        public Guid GuidSanad { get; set; }
        public bool Aval2re { get; set; }
        public string DateSarresid { get; set; }
        public DateTime DateSarresidM { get; set; }
        public Guid? A2reMoeinGuid { get; set; }
        public Guid? A2reTafsilGuid { get; set; }
        public Guid CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public bool IsEnteghali { get; set; }
        public int Version { get; set; }
        public bool SayadiRegistered { get; set; }
        public DateTime? DateUtc { get; set; }
        public List<WebChequeShOperation> OperationList { get; set; }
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

        public event Func<object, ConnectionEventArgs<WebViewCheckSh>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebViewCheckSh>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebViewCheckSh>, Task> OnSync;
        public event Func<object, ConnectionEventArgs<Guid>, Task> OnDeletedRequest;

        #endregion Events

        #region Generate

        /// <summary>
        /// Packets that ask the other side to save the items. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebViewCheckSh> items, int partitionId = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.ViewCheckSh, (short)ViewCheckShActions.SaveRequest, partitionId: partitionId);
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

                return responses.GeneratePackets(PacketType.ViewCheckSh, (short)ViewCheckShActions.SaveResponse);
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
        public static List<Packet> GenerateReadResponse(IEnumerable<WebViewCheckSh> items, int partitionId = 0, bool isSync = false)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.ViewCheckSh, (short)ViewCheckShActions.ReadResponse, isSync: isSync, partitionId: partitionId);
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

                return guids.GeneratePackets(PacketType.ViewCheckSh, (short)ViewCheckShActions.DeleteRequest, partitionId: partitionId, isMultiPacket: false);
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
        public static List<Packet> GenerateDeleteRequest(IEnumerable<WebViewCheckSh> items, int partitionId)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.ViewCheckSh, (short)ViewCheckShActions.DeleteRequest, partitionId: partitionId, isMultiPacket: false);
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
                return Utilities.GetDisplay((ViewCheckShActions)action);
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
                return ((ViewCheckShActions)action).ToString();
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
                switch ((ViewCheckShActions)pack.PacketActions)
                {
                    case ViewCheckShActions.SaveRequest:
                        await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebViewCheckSh>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case ViewCheckShActions.SaveResponse:
                        await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case ViewCheckShActions.ReadResponse:
                        // A synced read response goes to OnSync, any other to OnReadResponse.
                        var args = new ConnectionEventArgs<WebViewCheckSh>(pack, connectionUniqueId, connection);
                        if (pack.IsSynced)
                            await Utilities.RaiseEvent(OnSync, this, args, connection.cancellationToken);
                        else
                            await Utilities.RaiseEvent(OnReadResponse, this, args, connection.cancellationToken);
                        break;
                    case ViewCheckShActions.DeleteRequest:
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
