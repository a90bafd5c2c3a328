using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// One instalment of a person (AghsatM) in an instalment group (GuidGroup), with the receipt that
    /// paid it and the display fields the lists show. The same object is the receiver of the
    /// AghsatAshkhas packets and raises one event per action.
    /// </summary>
    [Serializable]
    public class WebAghsatAshkhas : Serializable<WebAghsatAshkhas>, IAghsatAshkhas, IReceiver, IDeliverableEntity, IHasGuid
    {
        public int? SanadNo { get; set; }
        public DateTime? VajhEltezamModified { get; set; }
        public Guid? CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public int Id2 { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public HesabType HType { get; set; }
        public string Description { get; set; }
        public DateTime DateSarResid { get; set; }
        public string DateSarResidSh { get; set; }
        public DateTime Date { get; set; }
        public string DateSh { get; set; }
        public Guid UserGuid { get; set; }
        public string UserName { get; set; }
        public decimal Price { get; set; }
        public bool Checked { get; set; }
        public int TypePardakht { get; set; }
        public string Mounth { get; set; }
        public int Count { get; set; }
        public Guid GuidGroup { get; set; }
        public decimal PriceMande { get; set; }
        public decimal PriceSum { get; set; }
        public decimal VajhEltezam { get; set; }
        public string Code { get; set; }
        public string FullCode { get; set; }
        public string FullName { get; set; }
        public Guid? ReceptionGuid { get; set; }
        public decimal ReceptionSum { get; set; }
        public string ReceptionDescription { get; set; }
        public DateTime ReceptionDateM { get; set; }
        public string ReceptionDateSh { get; set; }
        // The receipt's second id and its voucher number (the main server's instalment class reads and saves them).
        public int ReceptionId2 { get; set; }
        public string ReceptionSanadNo { get; set; }
        public AghsatMMetaData MetaData { get; set; }
        public DateTime? DateUtc { get; set; }
        /// <summary>
        /// When the record was last reset; deletions older than a station's last sync are not sent again.
        /// </summary>
        public DateTime ResetTime { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        #region Events

        public event Func<object, ConnectionEventArgs<WebAghsatAshkhas>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebAghsatAshkhas>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebAghsatAshkhas>, Task> OnSync;
        public event Func<object, ConnectionEventArgs<Guid>, Task> OnDeletedRequest;

        #endregion Events

        #region Generate

        /// <summary>
        /// Packets that ask the other side to save the items; description goes with the packets for
        /// the logs. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebAghsatAshkhas> items, int partitionId = 0, string description = null)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.AghsatAshkhas, (short)AghsatAshkhasActions.SaveRequest, partitionId: partitionId, description: description);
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

                return responses.GeneratePackets(PacketType.AghsatAshkhas, (short)AghsatAshkhasActions.SaveResponse);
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
        public static List<Packet> GenerateReadResponse(IEnumerable<WebAghsatAshkhas> items, int partitionId = 0, bool isSync = false)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.AghsatAshkhas, (short)AghsatAshkhasActions.ReadResponse, isSync: isSync, partitionId: partitionId);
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

                return guids.GeneratePackets(PacketType.AghsatAshkhas, (short)AghsatAshkhasActions.DeleteRequest, partitionId: partitionId, isMultiPacket: false);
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
        public static List<Packet> GenerateDeleteRequest(IEnumerable<WebAghsatAshkhas> items, int partitionId)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.AghsatAshkhas, (short)AghsatAshkhasActions.DeleteRequest, partitionId: partitionId, isMultiPacket: false);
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
                return Utilities.GetDisplay((AghsatAshkhasActions)action);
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
                return ((AghsatAshkhasActions)action).ToString();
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
                switch ((AghsatAshkhasActions)pack.PacketActions)
                {
                    case AghsatAshkhasActions.SaveRequest:
                        await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebAghsatAshkhas>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case AghsatAshkhasActions.SaveResponse:
                        await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case AghsatAshkhasActions.ReadResponse:
                        // A synced read response goes to OnSync, any other to OnReadResponse.
                        var args = new ConnectionEventArgs<WebAghsatAshkhas>(pack, connectionUniqueId, connection);
                        if (pack.IsSynced)
                            await Utilities.RaiseEvent(OnSync, this, args, connection.cancellationToken);
                        else
                            await Utilities.RaiseEvent(OnReadResponse, this, args, connection.cancellationToken);
                        break;
                    case AghsatAshkhasActions.DeleteRequest:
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
