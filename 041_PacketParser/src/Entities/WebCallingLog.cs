using Newtonsoft.Json;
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
    /// One phone call seen by the call centre: who called whom, on which line (Co) and extension,
    /// when it was picked up and hung up, and its detail rows. The same object is the receiver of
    /// the CallingLog packets.
    /// </summary>
    [Serializable]
    public class WebCallingLog : Serializable<WebCallingLog>, IReceiver, IDeliverableEntity, IHasJustGuid, IHasModified
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh { get; set; }
        public DateTime? DateUtc { get; set; }
        /// <summary>
        /// The call id given by the telephone exchange.
        /// </summary>
        public string Uuid { get; set; }
        public string CallerIdNumber { get; set; }
        public string DialedNumber { get; set; }
        /// <summary>
        /// The caller's number as a plain number, for lookups.
        /// </summary>
        public long CalcedNumber { get; set; }
        public string FullName { get; set; }
        public Guid? CoGuid { get; set; }
        public WebCallingLine Co { get; set; }
        public Guid? ExGuid { get; set; }
        public WebCallingLine Extension { get; set; }
        public DateTime? PickUpDateM { get; set; }
        public DateTime? HangUpDateM { get; set; }
        public short Rings { get; set; }
        public bool IsIncoming { get; set; }
        public bool IsCompleteCall { get; set; }
        public EnumNotification Status { get; set; }
        public string Description { get; set; }
        public Guid? TicketGuid { get; set; }
        public int Version { get; set; }
        /// <summary>
        /// When the log was last reset; deletions older than a station's last sync are not sent again.
        /// </summary>
        public DateTime ResetTime { get; set; }
        public List<WebCallingLogDetail> ListCallingLogDetail { get; set; } = new List<WebCallingLogDetail>();
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        #region Events

        public event Func<object, ConnectionEventArgs<WebCallingLog>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebCallingLog>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebCallingLog>, Task> OnSync;
        public event Func<object, ConnectionEventArgs<Guid>, Task> OnDeletedRequest;

        #endregion Events

        #region Generate

        /// <summary>
        /// The call as a notice for the call centre's chat: its direction, numbers, name, date, rings and
        /// description. The department is named in the notice.
        /// </summary>
        public Task<WebTelegramMessage> ToWebTelegramAsync(short depId, System.Threading.CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            var msg = WebTelegramMessage.GetNp_SupportCallCenterAlarm_bot();
            msg.AppendLine($"#CallingLog//DepId:{depId}//{(IsIncoming ? "#Incoming" : "#Outgoing")}{(IsCompleteCall ? "" : "//#Missed")}");
            msg.AppendLine($"Caller:{CallerIdNumber}//Dialed:{DialedNumber}//{FullName}");
            msg.AppendLine($"Date:{DateSh} {DateM:HH:mm:ss}//Rings:{Rings}");
            if (!string.IsNullOrWhiteSpace(Description))
                msg.AppendLine(Description);
            return Task.FromResult(msg);
        }

        /// <summary>
        /// Packets that ask the other side to save the items. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebCallingLog> items, int partitionId = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.CallingLog, (short)CallingLogActions.SaveRequest, partitionId: partitionId);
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

                return responses.GeneratePackets(PacketType.CallingLog, (short)CallingLogActions.SaveResponse);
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
        public static List<Packet> GenerateReadResponse(IEnumerable<WebCallingLog> items, int partition = 0, bool isSync = false)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.CallingLog, (short)CallingLogActions.ReadResponse, isSync: isSync, partitionId: partition);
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
        public static List<Packet> GenerateReset(IEnumerable<WebCallingLog> items)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.CallingLog, (short)CallingLogActions.Reset, reset: true);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Packets that ask the other side to delete the records with these Guids.
        /// </summary>
        public static List<Packet> GenerateDeleteRequest(IEnumerable<Guid> guids, int partition = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (guids == null || !guids.Any())
                    throw new NullReferenceException();

                return guids.GeneratePackets(PacketType.CallingLog, (short)CallingLogActions.DeleteRequest, partitionId: partition);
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
                return Utilities.GetDisplay((CallingLogActions)action);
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
                return ((CallingLogActions)action).ToString();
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
                switch ((CallingLogActions)pack.PacketActions)
                {
                    case CallingLogActions.SaveRequest:
                        await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebCallingLog>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case CallingLogActions.SaveResponse:
                        await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case CallingLogActions.ReadResponse:
                        // A synced read response goes to OnSync, any other to OnReadResponse.
                        var args = new ConnectionEventArgs<WebCallingLog>(pack, connectionUniqueId, connection);
                        if (pack.IsSynced)
                            await Utilities.RaiseEvent(OnSync, this, args, connection.cancellationToken);
                        else
                            await Utilities.RaiseEvent(OnReadResponse, this, args, connection.cancellationToken);
                        break;
                    case CallingLogActions.DeleteRequest:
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
