/*
 * A ticket message that also receives the TicketDet packets. The static Generate methods turn
 * messages, save results or bare Guids into TicketDet packets, each tagged with one
 * TicketDetActions value. On the receiving side, DataReceived casts the packet's action back to
 * that enum and awaits the matching event, so handlers must be subscribed before packets arrive.
 * Packet building logs every failure; most builders then rethrow, but GenerateReadResponse returns
 * null. Dispose clears all seven events, and a disposed instance refuses further packets.
 */
using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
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
    /// One message of a ticket (MasterGuid): who wrote it, to whom, when it should be followed up
    /// (NextDateM) and whether it was seen. The same object is the receiver of the TicketDet
    /// packets.
    /// </summary>
    [Serializable]
    public class WebTicketDet : Serializable<WebTicketDet>, ITicketDet, IReceiver, IDeliverableEntity
    {
        /// <summary>
        /// Each new instance gets its own fresh Guid, so a message built locally already has its
        /// key before it is saved or sent.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public Guid MasterGuid { get; set; }
        public short DepId { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh { get; set; }
        public DateTime InsertDate { get; set; }
        public string Desc { get; set; }
        public string Description { get; set; }
        public TicketTargetEnum SourceType { get; set; }
        public string Source { get; set; }
        public string SourceName { get; set; }
        public Guid SourceGuid { get; set; }
        public TicketTargetEnum DestinationType { get; set; }
        public string Destination { get; set; }
        public Guid TargetGuid { get; set; }
        public Guid? CashierGuid { get; set; }
        public DateTime? NextDateM { get; set; }
        /// <summary>
        /// Computed from NextDateM on every read and kept out of JSON. A null NextDateM gives an
        /// empty string, so callers never get null here.
        /// </summary>
        [JsonIgnore]
        public string NextDateSh => NextDateM.HasValue ? Calendar.MiladiToCalture(NextDateM.Value) : "";
        public bool Seen { get; set; }
        public bool IsSeen { get; set; }
        public TicketMetaData MetaData { get; set; }
        public List<WebFileInfo> AddedFiles { get; set; } = new List<WebFileInfo>();
        public List<WebFileInfo> RemovedFiles { get; set; } = new List<WebFileInfo>();
        /// <summary>
        /// The attribute only describes the default. The initializer is what makes a new message
        /// start with Status true.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        #region Events

        public event Func<object, ConnectionEventArgs<WebTicketDet>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebTicketDet>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebTicketDet>, Task> OnSync;
        /// <summary>
        /// The seen pair mirrors the save pair: a request carries messages, and a response carries
        /// SaveResponse results.
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebTicketDet>, Task> OnSeenRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSeenResponse;
        /// <summary>
        /// Delivery confirmations carry only Guids, so this event's arguments are typed on Guid
        /// rather than on the message.
        /// </summary>
        public event Func<object, ConnectionEventArgs<Guid>, Task> OnDeliverdRequest;

        #endregion Events

        #region Generate

        /// <summary>
        /// Packets that ask the other side to save the items. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebTicketDet> items, int partitionId = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // Null and empty input both throw here, so the catch logs them and the caller gets
                // an exception instead of an empty packet list. A deferred query passed in is
                // enumerated once by Any and again by GeneratePackets.
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                // Only this request and the read response take a partition. The other builders
                // leave it at its default.
                return items.GeneratePackets(PacketType.TicketDet, (short)TicketDetActions.SaveRequest, partitionId: partitionId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // The error is rethrown after logging, so callers must be ready to catch it.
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
                // Uses the same null-or-empty rule as the request: at least one result is needed
                // to build a packet.
                if (responses == null || !responses.Any())
                    throw new NullReferenceException();

                return responses.GeneratePackets(PacketType.TicketDet, (short)TicketDetActions.SaveResponse);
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
        public static List<Packet> GenerateReadResponse(IEnumerable<WebTicketDet> items, int partition = 0, bool isSync = false)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                // Unlike the save builders, a failure here, including an empty list, ends with
                // null. Callers must check for null before sending.
                return items.GeneratePackets(PacketType.TicketDet, (short)TicketDetActions.ReadResponse, isSync: isSync, partitionId: partition);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Packets that tell the sender which messages were marked as seen.
        /// </summary>
        public static List<Packet> GenererateSeenResponse(IEnumerable<SaveResponse> responses, int partition = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (responses == null || !responses.Any())
                    throw new NullReferenceException();

                // Seen results travel as SaveResponse values, which is why the receiver raises
                // OnSeenResponse with SaveResponseEventArgs.
                return responses.GeneratePackets(PacketType.TicketDet, (short)TicketDetActions.SeenResponse, partitionId: partition);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Packets that ask the server to mark these messages as seen.
        /// </summary>
        public static List<Packet> GenerateSeenRequest(IEnumerable<WebTicketDet> items)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                // No partition is passed, so these packets use GeneratePackets' default.
                return items.GeneratePackets(PacketType.TicketDet, (short)TicketDetActions.SeenRequest);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Packets that confirm the messages with these Guids reached the station.
        /// </summary>
        public static List<Packet> GenerateDeliverdRequest(IEnumerable<Guid> guids)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (guids == null || !guids.Any())
                    throw new NullReferenceException();

                // Only the Guids are packed. The receiver reads this action with
                // ConnectionEventArgs of Guid and raises OnDeliverdRequest.
                return guids.GeneratePackets(PacketType.TicketDet, (short)TicketDetActions.DeliverdRequest);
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
                // A failure is logged and gives a fallback text; for example, action 7 becomes
                // "Error(7)".
                return Utilities.GetDisplay((TicketDetActions)action);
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
                return ((TicketDetActions)action).ToString();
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
            // The check sits outside the try, so the ObjectDisposedException reaches the caller
            // instead of being logged and swallowed.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // Casting a short to the enum does not throw. A number with no case below falls
                // through the switch, and the packet is dropped without an event.
                switch ((TicketDetActions)pack.PacketActions)
                {
                    case TicketDetActions.SaveRequest:
                        // Each event is awaited with the connection's cancellation token, so the
                        // handlers for one packet finish before DataReceived returns.
                        await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebTicketDet>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case TicketDetActions.SaveResponse:
                        await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case TicketDetActions.ReadResponse:
                        // A synced read response goes to OnSync, any other to OnReadResponse.
                        var args = new ConnectionEventArgs<WebTicketDet>(pack, connectionUniqueId, connection);
                        if (pack.IsSynced)
                            await Utilities.RaiseEvent(OnSync, this, args, connection.cancellationToken);
                        else
                            await Utilities.RaiseEvent(OnReadResponse, this, args, connection.cancellationToken);
                        break;
                    case TicketDetActions.SeenRequest:
                        // Carries full messages, the same argument type as a save request.
                        await Utilities.RaiseEvent(OnSeenRequest, this, new ConnectionEventArgs<WebTicketDet>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case TicketDetActions.SeenResponse:
                        await Utilities.RaiseEvent(OnSeenResponse, this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case TicketDetActions.DeliverdRequest:
                        // The packet is read as Guids, matching what GenerateDeliverdRequest
                        // packs.
                        await Utilities.RaiseEvent(OnDeliverdRequest, this, new ConnectionEventArgs<Guid>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is passed on so the connection's shutdown reaches the caller. Every
                // other exception is only logged, so a failing handler does not surface to whoever
                // delivered the packet.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public string ToStringJson()
        {
            return Json.ToStringJson(this);
        }

        /// <summary>
        /// Drops every event handler, so a disposed receiver keeps no subscriber alive.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            // The guard clears the handlers only on the first dispose, but base.Dispose runs on
            // every call.
            if (!IsDisposed)
            {
                OnDeliverdRequest = null;
                OnReadResponse = null;
                OnSaveRequest = null;
                OnSaveResponse = null;
                OnSeenRequest = null;
                OnSeenResponse = null;
                OnSync = null;
            }

            base.Dispose(disposing);
        }
    }
}
