/*
 * Packs WebDesc records into Desc packets for read, save and reset actions, and routes incoming
 * Desc packets to async events. The static Generate methods go through the GeneratePackets
 * extension or a Packet constructor. Save, save-response and reset return null for null input
 * instead of throwing. DataReceived splits read responses between OnSync and OnReadResponse using
 * the packet's IsSynced flag. Dispose clears all five events and blocks later DataReceived calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;

namespace PacketParser.Entities
{
    [Serializable]
    public class WebDesc : Serializable<WebDesc>, IDesc, IReceiver, PacketParser.Entities.Interfaces.INpDisposable
    {

        private const int ChunckSizeKb = 100;

        public DescSection Section { get; set; }
        public string Description { get; set; }
        public TicketTargetEnum SourceType { get; set; }
        public string Source { get; set; }
        public TicketTargetEnum DestinationType { get; set; }

        public string Destination { get; set; }

        /// <summary>
        /// Each new instance gets a fresh Guid and the current local time in Modified, so
        /// deserialized values overwrite these defaults.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; } = DateTime.Now;
        [DefaultValue(true)]
        public bool Status { get; set; } = true;


        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// OnSync is raised instead of OnReadResponse when an incoming read response has IsSynced
        /// set.
        /// </summary>
        public event Func<object, GeneralReadEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebDesc>, Task> OnReadResponse;

        public event Func<object, ConnectionEventArgs<WebDesc>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;

        public event Func<object, ConnectionEventArgs<WebDesc>, Task> OnSync;

        /// <summary>
        /// Args[0] is the action code as text and Args[1] the GeneralReadEventArgs holding the
        /// Modified cutoff. The receiving DataReceived parses Args[1] back as JSON.
        /// </summary>
        public static Packet GenerateReadRequest(DateTime modified)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var data = new[]
                {
                    ((short)DescActions.ReadRequest).ToString(),
                    new GeneralReadEventArgs
                    {
                        Modified = modified,
                    }.ToString()
                };

                return new Packet(PacketType.Desc, (short)DescActions.ReadRequest, null, data, 0, 1, Guid.NewGuid());

            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Null or empty input throws before the try and is not logged. A failure inside
        /// GeneratePackets is logged and gives null.
        /// </summary>
        public static System.Collections.Generic.List<Packet> GenerateReadResponse(IEnumerable<WebDesc> items, int partitionId, bool isSync = false)
        {
            if (items == null || items.Count() <= 0) throw new NullReferenceException();
            using var monitor = new JaegerMonitor();
            try
            {
                // partitionId and isSync are handed to GeneratePackets. On the receiving side,
                // DataReceived chooses OnSync or OnReadResponse from pack.IsSynced.
                return items.GeneratePackets(PacketType.Desc, (short)DescActions.ReadResponse, null, isSync, null, partitionId, true);
            }
            catch (System.Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
        }


        /// <summary>
        /// A null list gives null through the null-conditional, while an empty list goes on to
        /// GeneratePackets. Errors are logged and rethrown.
        /// </summary>
        public static System.Collections.Generic.List<Packet> GenerateSaveRequest(System.Collections.Generic.IEnumerable<WebDesc> titles, int partitionId = 0)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                return titles?.GeneratePackets(PacketType.Desc, (short)DescActions.SaveRequest, null, false, null, partitionId);
            }
            catch (System.Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Packs save results as SaveResponse packets. A null list gives null.
        /// </summary>
        public static System.Collections.Generic.List<Packet> GenerateSaveResponse(System.Collections.Generic.IEnumerable<PacketParser.EventArgs.SaveResponse> responses)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                return responses?.GeneratePackets(PacketType.Desc, (short)DescActions.SaveResponse);
            }
            catch (System.Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Reset packets are always marked isSync: true. A null list gives null.
        /// </summary>
        public static System.Collections.Generic.List<Packet> GenerateReset(System.Collections.Generic.IEnumerable<WebDesc> titles)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                return titles?.GeneratePackets(PacketType.Desc, (short)DescActions.Reset, isSync: true);
            }
            catch (System.Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Casts the action to DescActions and returns its name. Any exception is logged and
        /// becomes text such as "Error(7)".
        /// </summary>
        public string GetPacketActionEnumName(short action)
        {
            try
            {
                DescActions packetAction = (DescActions)action;
                return packetAction.ToString();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                return String.Format("Error({0})", action);
            }
        }

        /// <summary>
        /// Returns the GetDisplay text for the action, or "Error(n)" after logging.
        /// </summary>
        public string GetPacketActionName(short action)
        {
            try
            {
                return ((DescActions)action).GetDisplay();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                return String.Format("Error({0})", action);
            }
        }

        /// <summary>
        /// Calling it after Dispose throws ObjectDisposedException. Actions without a case, such as
        /// Reset, do nothing.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            using var monitor = new JaegerMonitor();
            try
            {

                switch ((DescActions)pack.PacketActions)
                {

                    case DescActions.SaveRequest:
                        {
                            var SaveReqEvent = new ConnectionEventArgs<WebDesc>(pack, connectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnSaveRequest, this, SaveReqEvent, connection.cancellationToken);
                            return;
                        }
                    case DescActions.SaveResponse:
                        {
                            var SaveRespEvent = new SaveResponseEventArgs(pack, connectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnSaveResponse, this, SaveRespEvent, connection.cancellationToken);
                            return;
                        }
                    case DescActions.ReadRequest:
                        {
                            // Only Args[1] is parsed. The connection is attached so handlers can
                            // answer on it.
                            var ReadEvent = Json.FromJson<GeneralReadEventArgs>(pack.Args[1]);
                            ReadEvent.ConnectionUniqueId = connectionUniqueId;
                            ReadEvent.Connection = connection;
                            await Utilities.RaiseEvent(OnReadRequest, this, ReadEvent, connection.cancellationToken);
                            return;
                        }

                    case DescActions.ReadResponse:
                        {
                            var readrespEv = new ConnectionEventArgs<WebDesc>(pack, connectionUniqueId, connection);
                            // A packet marked as synced goes to OnSync, any other to
                            // OnReadResponse, never both.
                            if (pack.IsSynced)
                                await Utilities.RaiseEvent(OnSync, this, readrespEv, connection.cancellationToken);
                            else
                                await Utilities.RaiseEvent(OnReadResponse, this, readrespEv, connection.cancellationToken);
                            return;
                        }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation propagates to the caller, while every other exception is logged and
                // swallowed.
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
        /// <summary>
        /// Ignored by XML and Newtonsoft.Json, so the disposed state is never serialized.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool IsDisposed { get; private set; } = false;

        /// <summary>
        /// Calling it twice is harmless. Clearing the events releases the subscribers, and errors
        /// are logged rather than thrown.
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
