/*
 * Represents a customer role synced with WordPress and handles its packet traffic. DataReceived
 * reads the action code of an incoming Packet and raises the matching async event. Read requests
 * are built from JSON in the packet's second argument, and read responses go to OnSync or
 * OnReadResponse depending on pack.IsSynced. The static Generate methods build outgoing packets
 * for each action through GeneratePackets. Dispose marks the object and clears all five events,
 * after which DataReceived throws ObjectDisposedException.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;

namespace PacketParser.Entities.WordPress
{
    public class WebCustomerRole : Serializable<WebCustomerRole>, Interfaces.Accounting.ICustomerRole
    {
        public Guid? PriceTypeGuid { get; set; }
        #region MyRegion
        /// <summary>
        /// DataReceived passes received packets to callers only through these events, awaiting each
        /// through Utilities.RaiseEvent with the connection's cancellation token.
        /// </summary>
        public event Func<object, CusTitleReadEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebCustomerRole>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebCustomerRole>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebCustomerRole>, Task> OnSync;
        #endregion MyRegion

        /// <summary>
        /// Excluded from XML and JSON serialization, so an instance deserialized from a packet
        /// starts as not disposed.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get; private set; } = false;

        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public Guid Guid { get; set; }

        public string WordPressName { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Dictionary<string, string> MetaData { get; set; }
        public EnPriceType PriceType { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// Dispatches one received packet by casting its PacketActions to CustomerRoleActions. An
        /// action with no case here, such as Reset, falls through the switch and raises nothing.
        /// </summary>
        public async Task DataReceived(Packet pack, string ConnectionUniqueId, ConnectionData connection)
        {
            // Calls after Dispose are rejected before any packet is read.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            using var monitor = new JaegerMonitor();
            // OperationCanceledException is rethrown, while any other exception from parsing or a
            // handler is logged and swallowed, so the caller sees only cancellation.
            try
            {
                switch ((CustomerRoleActions)pack.PacketActions)
                {
                    case CustomerRoleActions.SaveRequest:
                        ConnectionEventArgs<WebCustomerRole> request = new ConnectionEventArgs<WebCustomerRole>(pack, ConnectionUniqueId, connection);
                        await Utilities.RaiseEvent(OnSaveRequest, this, request, connection.cancellationToken);
                        break;
                    case CustomerRoleActions.SaveResponse:
                        SaveResponseEventArgs saveResponse = new SaveResponseEventArgs(pack, ConnectionUniqueId, connection);
                        await Utilities.RaiseEvent(OnSaveResponse, this, saveResponse, connection.cancellationToken);
                        break;
                    case CustomerRoleActions.ReadRequest:
                        // Args[1] is read as JSON to match GenerateReadRequest, which puts the
                        // action code in Args[0] and the CusTitleReadEventArgs text in Args[1].
                        // The connection id and connection are not part of that text, so they are
                        // filled in before raising.
                        var readEvtArgs = Json.FromJson<CusTitleReadEventArgs>(pack.Args[1]);
                        readEvtArgs.ConnectionUniqueId = ConnectionUniqueId;
                        readEvtArgs.Connection = connection;
                        await Utilities.RaiseEvent(OnReadRequest, this, readEvtArgs, connection.cancellationToken);
                        break;
                    case CustomerRoleActions.ReadResponse:
                        ConnectionEventArgs<WebCustomerRole> readResponse = new ConnectionEventArgs<WebCustomerRole>(pack, ConnectionUniqueId, connection);
                        // Synced read responses go only to OnSync and the rest only to
                        // OnReadResponse, never both.
                        if (pack.IsSynced)
                        {
                            await Utilities.RaiseEvent(OnSync, this, readResponse, connection.cancellationToken);
                        }
                        else
                        {
                            await Utilities.RaiseEvent(OnReadResponse, this, readResponse, connection.cancellationToken);
                        }
                        break;

                }

            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        /// <summary>
        /// Returns the enum member name; for example, the value of CustomerRoleActions.SaveRequest
        /// yields "SaveRequest". GetPacketActionName returns the display text from
        /// Utilities.GetDisplay instead.
        /// </summary>
        public string GetPacketActionEnumName(short action) { return ((CustomerRoleActions)action).ToString(); }
        public string GetPacketActionName(short action) { return Utilities.GetDisplay((CustomerRoleActions)action); }

        public void Dispose()
        {
            try
            {
                // A second call returns at once because IsDisposed is already set.
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;

                // Nulling each event field drops all of its subscribers at once; the null checks
                // only skip fields that are already empty.
                if (OnReadRequest is not null) { OnReadRequest = null; }
                if (OnReadResponse is not null) { OnReadResponse = null; }
                if (OnSaveRequest is not null) { OnSaveRequest = null; }
                if (OnSaveResponse is not null) { OnSaveResponse = null; }
                if (OnSync is not null) { OnSync = null; }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        /// <summary>
        /// Builds a single read packet carrying the modified date in its arguments, with a new Guid
        /// for the packet. Any failure is logged and rethrown.
        /// </summary>
        public static Packet GenerateReadRequest(DateTime modified)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    List<string> argumentList = new List<string>();
                    argumentList.Add(((short)CustomerRoleActions.ReadRequest).ToString());
                    argumentList.Add(new CusTitleReadEventArgs
                    {
                        Modified = modified,
                    }.ToString());
                    Packet workingPacket = new Packet(PacketType.CustomerRole, (short)CustomerRoleActions.ReadRequest, null, argumentList.ToArray(), 0, 1, Guid.NewGuid());
                    return workingPacket;
                }
                catch (Exception ex) { Log.Error(ex, ""); throw; }
            }
        }

        /// <summary>
        /// Null or empty items throw NullReferenceException before the try, so that case reaches
        /// the caller. A failure inside the try is logged and returns null instead of throwing.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebCustomerRole> items, bool isSync, int partitionId = 0)
        {
            if (items == null || items.Count() <= 0)
            {
                throw new NullReferenceException();
            }
            using (new JaegerMonitor())
            {
                try
                {
                    if (items == null || items.Count() <= 0)
                    {
                        throw new NullReferenceException();
                    }

                    return items?.GeneratePackets(PacketType.CustomerRole, (short)CustomerRoleActions.ReadResponse, null, isSync, null, partitionId, true);
                }
                catch (Exception ex) { Log.Error(ex, ""); return null; }
            }
        }

        /// <summary>
        /// Null or empty input throws NullReferenceException, which is logged and rethrown like any
        /// other failure. Each role adds a Guid/Name entry to the debug text; for example, a role
        /// named Admin gives "&lt;its guid&gt;/Admin".
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebCustomerRole> titles, int partitionId = 0)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (titles == null || !titles.Any())
                    {
                        throw new NullReferenceException();
                    }
                    string debugStr = Utilities.GenerateDebugDescription(titles.Select(p => $"{p.Guid}/{p.Name}"), 5);
                    return titles?.GeneratePackets(PacketType.CustomerRole, (short)CustomerRoleActions.SaveRequest, partitionId: partitionId, debug: debugStr);
                }
                catch (Exception ex) { Log.Error(ex, ""); throw; }
            }
        }

        /// <summary>
        /// Follows the same pattern as GenerateSaveRequest, but for SaveResponse results; each
        /// debug entry shows the response's Guid, SaveResultStatus and Message. No partitionId is
        /// passed on.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (responses == null || responses.Count() <= 0)
                    {
                        throw new NullReferenceException();
                    }
                    string debugStr = Utilities.GenerateDebugDescription(responses.Select(p => $"Guid:{p.Guid}/Success:{p.SaveResultStatus}/{p.Message}"), 5);
                    return responses?.GeneratePackets(PacketType.CustomerRole, (short)CustomerRoleActions.SaveResponse, debug: debugStr);
                }
                catch (Exception ex) { Log.Error(ex, ""); throw; }
            }
        }

        /// <summary>
        /// Has no empty check, so null titles give null through the ?. operator rather than an
        /// exception, and an empty list goes straight to GeneratePackets.
        /// </summary>
        public static List<Packet> GenerateReset(IEnumerable<WebCustomerRole> titles)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    return titles?.GeneratePackets(PacketType.CustomerRole, (short)CustomerRoleActions.Reset, null, false, null, 0, true);
                }
                catch (Exception ex) { Log.Error(ex, ""); throw; }
            }
        }
    }
}
