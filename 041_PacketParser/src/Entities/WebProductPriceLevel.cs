/*
 * Builds outgoing packets for price-level records and passes incoming price-level packets to async
 * event handlers. The static Generate methods turn a modified-time query, a set of entities, or a
 * set of save results into packets tagged with the price-level packet type and an action code.
 * DataReceived reads the action code of an incoming packet and raises the matching event, sending
 * read responses to OnSync or OnReadResponse depending on the packet's IsSynced flag. Failures
 * inside the monitored blocks are logged to WebErrorLog and rethrown, except in DataReceived,
 * where only cancellation is rethrown. Dispose marks the instance disposed and clears all five
 * events, and DataReceived throws ObjectDisposedException after that.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PacketParser.Entities
{

    public class WebProductPriceLevel : Serializable<WebProductPriceLevel>, Entities.Interfaces.Accounting.Product.IProductPriceLevel
    {
        /// <summary>
        /// Unlike the other events, this one receives arguments deserialized from the packet's
        /// second argument, with the connection details attached afterwards.
        /// </summary>
        public event Func<object, EventArgs.ProductPriceLevelReadEventArgs, Task> OnReadRequest;
        public event Func<object, EventArgs.ConnectionEventArgs<WebProductPriceLevel>, Task> OnReadResponse;
        public event Func<object, EventArgs.ConnectionEventArgs<WebProductPriceLevel>, Task> OnSaveRequest;
        public event Func<object, EventArgs.SaveResponseEventArgs, Task> OnSaveResponse;
        /// <summary>
        /// Raised in place of OnReadResponse when an incoming ReadResponse packet has IsSynced set.
        /// </summary>
        public event Func<object, EventArgs.ConnectionEventArgs<WebProductPriceLevel>, Task> OnSync;
       

        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public short Ordinal { get; set; }
        public EnPriceLevelType Type { get; set; }
        public decimal DiscountCoefficient { get; set; }
        public bool IsSystem { get; set; }
        public bool IsDefault { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        /// <summary>
        /// آیا این کلاس آزاد شده است
        /// </summary>
        [System.Xml.Serialization.XmlIgnore,JsonIgnore]
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The cast does not check the value, so an action code outside ProductPriceLevelActions is
        /// still passed on to GetDisplay.
        /// </summary>
        public string GetPacketActionName(short action)
        => Utilities.GetDisplay((ProductPriceLevelActions)action);
        /// <summary>
        /// Enum ToString gives the member name, or the plain number when the code matches no
        /// defined member.
        /// </summary>
        public string GetPacketActionEnumName(short action)
            => ((ProductPriceLevelActions)action).ToString();

        public static Packet GenerateReadRequest(DateTime modified)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Args[0] holds the action code as text. Args[1] holds the read arguments,
                    // which DataReceived reads back with FromJson from index 1, so the two entries
                    // must stay in this order.
                    List<string> args = new List<string>()
                    {
                        ((short)ProductPriceLevelActions.ReadRequest).ToString()
                    };

                    args.Add(new EventArgs.ProductPriceLevelReadEventArgs() { Modified = modified }.ToString());

                    // Each read request gets a new Guid.
                    var packetModified = new Packet(PacketType.ProductPriceLevel, (short)ProductPriceLevelActions.ReadRequest, null, args.ToArray(), 0, 1, Guid.NewGuid());

                    return packetModified;
                }
                catch (Exception Ex)
                {

                    WebErrorLog.Instance.StartLog(Ex);
                    throw;
                }
            }
        }
        public static List<Packet> GenerateReadResponse(IEnumerable<WebProductPriceLevel> items, bool isSync, int partitionId)
        {
            // This check runs before the monitor and the try block, so an empty or null list
            // throws without being logged to WebErrorLog.
            if (items == null || !items.Any())
            {
                throw new NullReferenceException();
            }
            using (new JaegerMonitor())
            {
                try
                {
                    // The isSync flag travels with the packets, and DataReceived uses the packet's
                    // IsSynced value to choose between OnSync and OnReadResponse.
                    return items?.GeneratePackets(PacketType.ProductPriceLevel, (short)ProductPriceLevelActions.ReadResponse, isSync: isSync, partitionId: partitionId);
                }
                catch (Exception Ex)
                {
                    WebErrorLog.Instance.StartLog(Ex, memberName: nameof(GenerateReadResponse));
                    throw;
                }
            }
        }
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebProductPriceLevel> titles, int partitionId)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // This check sits inside the try block, so here an empty or null list is
                    // logged first and then rethrown.
                    if (titles == null || !titles.Any())
                    {
                        throw new NullReferenceException();
                    }
                    // Each item contributes one "Guid/Name" entry, for example two levels named
                    // Retail and Wholesale give two entries ending in /Retail and /Wholesale.
                    var description = Utilities.GenerateDebugDescription(titles.Select(p => $"{p.Guid}/{p.Name}"));
                    return titles?.GeneratePackets(PacketType.ProductPriceLevel, (short)ProductPriceLevelActions.SaveRequest, partitionId: partitionId, description: description);
                }
                catch (Exception Ex)
                {
                    WebErrorLog.Instance.StartLog(Ex,
                        memberName: nameof(GenerateSaveRequest));
                    throw;
                }
            }
        }

        public static List<Packet> GenerateSaveResponse(IEnumerable<EventArgs.SaveResponse> responses)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (responses == null || !responses.Any())
                    {
                        throw new NullReferenceException();
                    }
                    // Each result contributes "Guid:{guid}/Success:{status}/{message}", so a
                    // failed save carries its message in the description.
                    var description = Utilities.GenerateDebugDescription(responses.Select(p => $"Guid:{p.Guid}/Success:{p.SaveResultStatus}/{p.Message}"));
                    // No partitionId is passed, unlike the save request.
                    return responses?.GeneratePackets(PacketType.ProductPriceLevel, (short)ProductPriceLevelActions.SaveResponse, description: description);
                }
                catch (Exception Ex)
                {
                    WebErrorLog.Instance.StartLog(Ex,
                        memberName: nameof(GenerateSaveResponse));
                    throw;
                }
            }
        }

        public static List<Packet> GenerateReset(IEnumerable<WebProductPriceLevel> titles)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // There is no emptiness check here: a null list returns null instead of
                    // throwing, and an empty list is passed on to GeneratePackets.
                    return titles?.GeneratePackets(PacketType.ProductPriceLevel, (short)ProductPriceLevelActions.Reset, isReset: true);
                }
                catch (Exception Ex)
                {

                    WebErrorLog.Instance.StartLog(Ex, memberName: nameof(GenerateReset));
                    throw;
                }
            }
        }

        public async Task DataReceived(Packet pack, string ConnectionUniqueId, ConnectionData connection)
        {
            // This check runs before the try block, so calling after Dispose throws to the caller
            // instead of being logged and swallowed.
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using (new JaegerMonitor())
            {
                try
                {
                    EventArgs.ConnectionEventArgs<WebProductPriceLevel> eventArgs;
                    // Actions without a case here, such as Reset, leave the switch without raising
                    // any event.
                    switch ((ProductPriceLevelActions)pack.PacketActions)
                    {
                        case ProductPriceLevelActions.SaveRequest:
                            eventArgs = new EventArgs.ConnectionEventArgs<WebProductPriceLevel>(pack, ConnectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnSaveRequest, this, eventArgs, connection.cancellationToken).ConfigureAwait(false);
                            break;
                        case ProductPriceLevelActions.SaveResponse:
                            var responseEventArgs = new EventArgs.SaveResponseEventArgs(pack, ConnectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnSaveResponse, this, responseEventArgs, connection.cancellationToken).ConfigureAwait(false);
                            break;
                        case ProductPriceLevelActions.ReadRequest:
                            // If Args has fewer than two entries or is null, the exception is
                            // caught below, logged, and no event is raised.
                            var modified = pack.Args[1].FromJson<EventArgs.ProductPriceLevelReadEventArgs>();
                            // The connection details are not part of the JSON payload, so they are
                            // set after deserialization.
                            modified.ConnectionUniqueId = ConnectionUniqueId;
                            modified.Connection = connection;
                            await Utilities.RaiseEvent(OnReadRequest, this, modified, connection.cancellationToken).ConfigureAwait(false);
                            break;
                        case ProductPriceLevelActions.ReadResponse:
                            eventArgs = new EventArgs.ConnectionEventArgs<WebProductPriceLevel>(pack, ConnectionUniqueId, connection);
                            if (pack.IsSynced)
                                await Utilities.RaiseEvent(OnSync, this, eventArgs, connection.cancellationToken).ConfigureAwait(false);
                            else
                                await Utilities.RaiseEvent(OnReadResponse, this, eventArgs, connection.cancellationToken).ConfigureAwait(false);
                            break;
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    return;
                }
            }
        }

        public override void Dispose()
        {
            try
            {
                // Repeated calls return here, so Dispose can be called more than once.
                if (IsDisposed) return;
                IsDisposed = true;
                // Setting each field-like event to null drops every subscribed handler, so the
                // entity no longer holds references to their targets.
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
            catch (Exception Ex)
            {
                WebErrorLog.Instance.StartLog(Ex);
            }
        }
    }
}
