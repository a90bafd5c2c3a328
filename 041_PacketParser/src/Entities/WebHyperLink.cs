/*
 * Defines a hyperlink record that moves over the packet protocol as `PacketType.HyperLink`, and
 * handles the packets that come back for it. The static `Generate*` methods turn link lists, save
 * results or a modification time into outgoing packets, each tagged with a `HyperLinkActions`
 * code. `DataReceived` reads that code off an incoming packet and awaits the matching subscribed
 * event with the connection's cancellation token. `Dispose` clears every event, so later packets
 * find no handler and are dropped.
 */
using Newtonsoft.Json;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Jaeger;
namespace PacketParser.Entities
{
    [Serializable]
    public class WebHyperLink : Serializable<WebHyperLink>, IHyperLink
    {
        private const int ChunckSizeKB = 100;

        public int Id { get; set; }
        public int ParentId { get; set; }
        public Guid ParentGuid { get; set; }
        public bool Enable { get; set; }
        public short Order { get; set; }
        public DateTime Modified { get; set; }

        public string Title { get; set; } = "";
        public string Target { get; set; } = "";
        public string Url { get; set; } = "";
        public string Style { get; set; } = "";
        public string Category { get; set; } = "";

        public string Icon { get; set; } = "";

        /// <summary>
        /// Each new instance starts with its own fresh `Guid` unless a caller or deserializer
        /// assigns one.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        /// <summary>
        /// Excluded from XML and JSON output, so disposal state never travels inside a packet.
        /// </summary>
        [XmlIgnore, JsonIgnore]
        public bool IsDisposed { get; private set; }


        /// <summary>
        /// Builds one read-request packet asking for links changed since `modified`; failures are
        /// logged and rethrown.
        /// </summary>
        public static Packet GenerateReadRequest(DateTime modified)
        {
            using var monitor= new JaegerMonitor();
            try
            {
                // Index 0 holds the action code and index 1 the read args' string form, which
                // `DataReceived` parses back as JSON from `Args[1]`, so the two layouts must stay
                // in step.
                var Args = new List<string> {((short)HyperLinkActions.ReadRequest).ToString(), new HyperLinkReadEventArgs() { Modified = modified}.ToString()};
                return new Packet(PacketType.HyperLink, 5, null, Args.ToArray(), 0, 1, Guid.NewGuid());
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }
        }
        /// <summary>
        /// A null or empty `items` throws before the try block, so that exception is not logged;
        /// only failures inside `GeneratePackets` are logged, and they return null.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebHyperLink> items, bool isSync = false)
        {
            if (items == null || items.Count() <= 0)
                throw new NullReferenceException();
            using var monitor= new JaegerMonitor();
            try
            {
                // Read responses are always marked as a reset, and `isSync` is passed through so
                // the receiver can route them to `OnSync` instead of `OnReadResponse`.
                return items?.GeneratePackets(PacketType.HyperLink, (short)HyperLinkActions.ReadResponse, isSync: isSync, isReset: true, connectionUniqueId:"");
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }

        }
        /// <summary>
        /// An empty or null list throws inside the try block, so unlike `GenerateReadResponse` it
        /// is logged and then rethrown.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebHyperLink> links)
        {
            using var monitor= new JaegerMonitor();
            try
            {
                if (links == null || !links.Any())
                    throw new NullReferenceException();
                return links?.GeneratePackets(PacketType.HyperLink, (short)HyperLinkActions.SaveRequest, connectionUniqueId: "");
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }
        }
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using var monitor= new JaegerMonitor();
            try
            {
                // The second test repeats the null check, so this throws for null and for zero
                // responses alike.
                if (responses == null || (responses != null && responses.Count() == 0))
                    throw new NullReferenceException();
                return responses?.GeneratePackets(PacketType.HyperLink, (short)HyperLinkActions.SaveResponse, connectionUniqueId: "");
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }
        }
        /// <summary>
        /// A null `links` gives null through `?.`, and any failure in packet generation is logged
        /// and also gives null.
        /// </summary>
        public static List<Packet> GenerateReset(IEnumerable<WebHyperLink> links)
        {
            using var monitor= new JaegerMonitor();
            try
            {
                return links?.GeneratePackets(PacketType.HyperLink, (short)HyperLinkActions.Reset, isReset: true, connectionUniqueId: "");
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
        }

        /// <summary>
        /// Handlers return `Task` and are awaited one packet at a time through
        /// `Utilities.RaiseEvent`.
        /// </summary>
        public event Func<object, HyperLinkReadEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebHyperLink>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebHyperLink>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebHyperLink>, Task> OnSync;

        /// <summary>
        /// Casting a `short` to the enum does not throw, and an undefined code such as 99 prints as
        /// "99"; the `Error(n)` fallback covers failures in logging or formatting.
        /// </summary>
        public string GetPacketActionEnumName(short action)
        {
            try
            {
                return ((HyperLinkActions)action).ToString();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                return $"Error({action})";
            }
        }
        /// <summary>
        /// Same as `GetPacketActionEnumName` but uses the enum's display text, with `Error(n)` when
        /// `GetDisplay` throws.
        /// </summary>
        public string GetPacketActionName(short action)
        {
            try
            {
                return ((HyperLinkActions)action).GetDisplay();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                return $"Error({action})";
            }
        }
        /// <summary>
        /// Action codes with no case here are ignored without logging.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            using var monitor= new JaegerMonitor();
            try
            {
                switch ((HyperLinkActions)pack.PacketActions)
                {
                    case HyperLinkActions.SaveRequest:

                        // Returning when no handler is subscribed also makes a disposed instance
                        // drop packets, because `Dispose` nulls every event.
                        if (OnSaveRequest == null)
                            return;
                        var Args = new ConnectionEventArgs<WebHyperLink>(pack, connectionUniqueId, connection);
                        await Utilities.RaiseEvent(OnSaveRequest, this, Args, connection.cancellationToken);

                        break;

                    case HyperLinkActions.SaveResponse:

                        if (OnSaveResponse == null)
                            return;
                        var Args1 = new SaveResponseEventArgs(pack, connectionUniqueId, connection);
                        await Utilities.RaiseEvent(OnSaveResponse, this, Args1, connection.cancellationToken);
                        break;

                    case HyperLinkActions.ReadRequest:

                        if (OnReadRequest == null)
                            return;
                        // The read args are rebuilt from JSON and then given the live connection,
                        // which is not carried in the packet.
                        var Args2 = Json.FromJson<HyperLinkReadEventArgs>(pack.Args[1]);
                        Args2.ConnectionUniqueId = connectionUniqueId;
                        Args2.Connection = connection;
                        await Utilities.RaiseEvent(OnReadRequest, this, Args2, connection.cancellationToken);
                        break;

                    case HyperLinkActions.ReadResponse:

                        // Skipped only when both handlers are missing; a synced packet still goes
                        // to `OnSync` whenever `OnReadResponse` alone is subscribed.
                        if (OnReadResponse == null && OnSync == null)
                            return;

                        var Args5 = new ConnectionEventArgs<WebHyperLink>(pack, connectionUniqueId, connection);
                        if (pack.IsSynced)
                            await Utilities.RaiseEvent(OnSync, this, Args5, connection.cancellationToken);
                        else if (OnReadResponse != null)
                            await Utilities.RaiseEvent(OnReadResponse, this, Args5, connection.cancellationToken);

                        break;

                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation passes up to the caller, while every other failure is logged and
                // swallowed below.
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
        /// <summary>
        /// Safe to call twice: the flag returns early on repeat calls, and nulling the events
        /// releases the subscribers.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                if (OnReadRequest != null)
                    OnReadRequest = null;

                if (OnReadResponse != null)
                    OnReadResponse = null;

                if (OnSaveRequest != null)
                    OnSaveRequest = null;

                if (OnSaveResponse != null)
                    OnSaveResponse = null;

                if (OnSync != null)
                    OnSync = null;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
    }
}
