/*
 * Holds one tafsil group's settings, its linked Moein account Guids and its delivery status, and
 * moves such groups between peers as packets. Static Generate* methods turn a query or a list of
 * items into Packets of PacketType.TafsilGroup, each tagged with a TafsilLevelActions code. On the
 * receiving side, DataReceived reads that code back from the packet and raises the matching async
 * event for the subscribed handlers. Dispose marks the instance as disposed and clears every
 * event; after that, DataReceived throws ObjectDisposedException, so handlers must be attached
 * before any packets are routed to the object.
 */
using Newtonsoft.Json;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    public class WebTafsilGroup : Serializable<WebTafsilGroup>, ITafsilGroup
    {
        public EnTafsilGroupType Type { get; set; }
        public PacketParser.Entities.MetaData.TafsilGroupMetaData MetaData { get; set; }
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Tbl { get; set; }
        public long CodeMin { get; set; }
        public long CodeMax { get; set; }
        public bool Checked { get; set; }
        public bool Status { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid MoeinSellGuid { get; set; }
        public Guid MoeinBuyGuid { get; set; }
        public Guid MoeinBackSellGuid { get; set; }
        public Guid MoeinBackBuyGuid { get; set; }
        public Guid MoeinReceptionGuid { get; set; }
        public Guid MoeinPardakhtGuid { get; set; }
        public Guid MoeinAmaniMaNazdDigaranGuid { get; set; }
        public Guid MoeinAmaniDigaranNazdMaGuid { get; set; }
        public short Id { get; set; }
        public SerializeData.DefualtBazaryabGuidInTafsilGroup BazaryabDefaultGuid { get; set; }
        public DateTime Modified { get; set; }

        /// <summary>
        /// The JSON and XML serializers both skip this flag, so a copy made from serialized data
        /// always starts out not disposed.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get; private set; }

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        public event Func<object, TafsilLevelReadEventArgs, Task> OnReadRequest;

        public event Func<object, ConnectionEventArgs<WebTafsilGroup>, Task> OnReadResponse;

        public event Func<object, ConnectionEventArgs<WebTafsilGroup>, Task> OnSaveRequest;

        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;

        public event Func<object, ConnectionEventArgs<WebTafsilGroup>, Task> OnSync;

        /// <summary>
        /// Builds a single read packet. Its data index holds the action code as a string, followed
        /// by the serialized read arguments that carry modified. The packet gets a new Guid on
        /// every call and asks for no delivery confirmation.
        /// </summary>
        public static Packet GenerateReadRequest(int requestedUId, DateTime modified)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    List<string> dataIndex = new List<string>();
                    dataIndex.Add(((short)TafsilLevelActions.ReadRequest).ToString());
                    dataIndex.Add((new TafsilLevelReadEventArgs { Modified = modified }).ToString());
                    return new Packet(PacketType.TafsilGroup, (short)TafsilLevelActions.ReadRequest, null, dataIndex.ToArray(),
                        0, 1, Guid.NewGuid(), partitionId: 0) { DeliveryRequested = false };
                }
                catch (Exception exc)
                {
                    // The error is logged and then rethrown, so the caller still sees the failure.
                    WebErrorLog.ErrorLogInstance.StartLog(exc);
                    throw;
                }
            }
        }

        /// <summary>
        /// If items is null or empty, the method throws NullReferenceException before any packet is
        /// built. Any later failure is logged and the method returns null, so callers must check
        /// for a null result.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebTafsilGroup> items, bool isSync = false)
        {
            if (items == null || items.Count() <= 0)
                throw new NullReferenceException();

            using (new JaegerMonitor())
            {
                try
                {
                    return items == null ? null : Utilities.GeneratePackets(items, PacketType.TafsilGroup, (short)TafsilLevelActions.ReadResponse, null, isSync, null, 0, true, "");
                }
                catch (Exception exc)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exc);
                }
                return null;
            }
        }

        /// <summary>
        /// Passes partitionId through to the packet builder. A null levels list returns null rather
        /// than throwing, but a builder exception is logged and then rethrown.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebTafsilGroup> levels, int partitionId = 0)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    return levels == null ? null : Utilities.GeneratePackets(levels, PacketType.TafsilGroup, (short)TafsilLevelActions.SaveRequest, null, false, null, partitionId, false, "");
                }
                catch (Exception exc)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exc);
                    throw;
                }
            }
        }

        /// <summary>
        /// Wraps the SaveResponse results under the same packet type with the SaveResponse action
        /// code. A null responses list gives null, and errors are rethrown after they are logged.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    return responses == null ? null : Utilities.GeneratePackets(responses, PacketType.TafsilGroup, (short)TafsilLevelActions.SaveResponse, null, false, null, 0, false, "");
                }
                catch (Exception exc)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exc);
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike the save builders, this swallows errors: it logs the exception and returns null.
        /// </summary>
        public static List<Packet> GenerateReset(IEnumerable<WebTafsilGroup> levels)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    return Utilities.GeneratePackets(levels, PacketType.TafsilGroup, (short)TafsilLevelActions.Reset, null, false, null, 0, true, "");
                }
                catch (Exception exc)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exc);
                }
                return null;
            }
        }

        /// <summary>
        /// Each action case returns early when its event has no subscriber, so a packet with no
        /// listener is dropped without being handled. Inside the switch, OperationCanceledException
        /// is rethrown so the caller sees the cancellation; any other exception is logged here and
        /// goes no further.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using (new JaegerMonitor())
            {
                try
                {
                    switch ((TafsilLevelActions)pack.PacketActions)
                    {
                        case TafsilLevelActions.SaveRequest:
                            if (OnSaveRequest == null) return;
                            ConnectionEventArgs<WebTafsilGroup> connection2 = new ConnectionEventArgs<WebTafsilGroup>(pack, connectionUniqueId, connection);

                            await Utilities.RaiseEvent(OnSaveRequest, this, connection2, connection.cancellationToken, 60);
                            break;

                        case TafsilLevelActions.SaveResponse:
                            if (OnSaveResponse == null) return;
                            SaveResponseEventArgs acc4 = new SaveResponseEventArgs(pack, connectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnSaveResponse, this, acc4, connection.cancellationToken, 60);
                            break;

                        // The read-request arguments carry only the connection details. The packet
                        // itself is not passed to the handlers.
                        case TafsilLevelActions.ReadRequest:
                            if (OnReadRequest == null) return;
                            TafsilLevelReadEventArgs level7Args = new TafsilLevelReadEventArgs() { ConnectionUniqueId = connectionUniqueId, Connection = connection };
                            await Utilities.RaiseEvent(OnReadRequest, this, level7Args, connection.cancellationToken, 60);
                            break;

                        case TafsilLevelActions.ReadResponse:
                            // A ReadResponse goes on if either event has a subscriber.
                            // pack.IsSynced then decides which of the two events is raised.
                            if (OnReadResponse == null && OnSync == null) return;
                            ConnectionEventArgs<WebTafsilGroup> level7Args2 = new ConnectionEventArgs<WebTafsilGroup>(pack, connectionUniqueId, connection);
                            // This inner catch takes every exception, OperationCanceledException
                            // included, so a cancellation during a read response is logged here
                            // and never reaches the outer rethrow.
                            try
                            {
                                if (pack.IsSynced)
                                    await Utilities.RaiseEvent(OnSync, this, level7Args2, connection.cancellationToken, 60);
                                else
                                    await Utilities.RaiseEvent(OnReadResponse, this, level7Args2, connection.cancellationToken, 60);
                            }
                            catch (Exception ex)
                            {
                                WebErrorLog.ErrorLogInstance.StartLog(ex);
                            }
                            break;

                        // SaveWaitResponse packets, and any action code not listed, are accepted
                        // without raising an event.
                        case TafsilLevelActions.SaveWaitResponse:
                            break;

                        default:
                            break;
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exc);
                }
            }
        }

        /// <summary>
        /// If the cast or its text conversion throws, the error is logged and "Error(n)" is
        /// returned, so a log caller always gets back a string.
        /// </summary>
        public string GetPacketActionEnumName(short action)
        {
            try
            {
                return ((TafsilLevelActions)action).ToString();
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
                return $"Error({action})";
            }
        }

        public string GetPacketActionName(short action)
        {
            try
            {
                return ((TafsilLevelActions)action).GetDisplay();
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
                return $"Error({action})";
            }
        }

        /// <summary>
        /// IsDisposed is set before the events are cleared, so a second call returns at once.
        /// Clearing all five events drops this object's references to its subscribers.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                if (OnReadRequest != null)
                {
                    OnReadRequest = null;
                }
                if (OnReadResponse != null)
                {
                    OnReadResponse = null;
                }
                if (OnSaveRequest != null)
                {
                    OnSaveRequest = null;
                }
                if (OnSaveResponse != null)
                {
                    OnSaveResponse = null;
                }
                if (OnSync != null)
                {
                    OnSync = null;
                }
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
        }
    }
}
