/*
 * Describes a biometric write job for one device and routes incoming biometric packets to async
 * event handlers. DataReceived switches on the packet action, builds or deserializes the matching
 * event args, attaches the connection and awaits the subscribed handler with that connection's
 * cancellation token. The static Generate methods build outgoing packets; the request packets put
 * the action code at argument 0 and the serialized args at argument 1, which is where DataReceived
 * reads them back. Dispose clears every handler, and after it DataReceived throws instead of
 * routing. Generate methods log and rethrow failures, while DataReceived logs and swallows
 * everything except cancellation.
 */
namespace PacketParser.Entities
{
    using PacketParser.BusinessLayer;
    using PacketParser.BusinessLayer.Models.Attendance;
    using PacketParser.Entities;
    using PacketParser.Entities.Attendance;
    using PacketParser.Entities.Attendance.Biometric;
    using PacketParser.Entities.CompositeKeys;
    using PacketParser.Entities.Interfaces.Attendance.Biometric;
    using PacketParser.EventArgs;
    using PacketParser.EventArgs.Attendance;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Xml.Serialization;

    /// <summary>
    /// The Serializable base supplies the Dispose that is overridden below. Members marked
    /// XmlIgnore and JsonIgnore are derived or runtime-only, so serialized copies carry only the
    /// device and job data.
    /// </summary>
    public class WebBioWriteDevice : Serializable<WebBioWriteDevice>, IBioWriteDevice, IReceiver
    {
        /// <summary>
        /// Starts as an empty string, so it is non-null when never assigned.
        /// </summary>
        public string HarwareName { get; set; } = "";

        public Guid BioGuid { get; set; }
        public Guid DeviceGuid { get; set; }
        public string DeviceIp { get; set; }
        public int DevicePort { get; set; }
        public int DeviceNumber { get; set; }
        public int DevicePassword { get; set; }
        public int HardwareCode { get; set; }
        public DateTime InsertedDateM { get; set; }
        public short TryCount { get; set; }
        public DateTime NextTry { get; set; }
        public Guid UserGuid { get; set; }
        public string Message { get; set; }
        public EnAttendancePrivilage Privilage { get; set; }
        public WebBiometricData BiometricData { get; set; }
        public EnDeviceMessageType MessageType { get; set; }

        /// <summary>
        /// Derived from BiometricData and left out of serialization. It falls back to
        /// EnDeviceGroup.None when BiometricData is null, and CastToMicro passes that fallback on.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public EnDeviceGroup DeviceGroup => BiometricData?.DeviceGroup ?? EnDeviceGroup.None;
        
        /// <summary>
        /// Handlers return a Task and are awaited through Utilities.RaiseEvent. A null event means
        /// no subscriber, and DataReceived then drops that action's packet without error.
        /// </summary>
        public event Func<object, BioMetricReadEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebBiometricReadMaster>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebBioWriteDevice>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs<BioWriteDeviceCompositeKey>, Task> OnSaveResponse;
        public event Func<object, BioMetricDisconnectEventArgs, Task> OnDisconnectRequest;
        public event Func<object, BioMetricDisconnectEventArgs, Task> OnDisconnectResponse;

        #region main

        /// <summary>
        /// Casts the raw action code to BioMetricActions; a code that matches no member yields its
        /// decimal digits, as enum ToString does. The next method returns the same string.
        /// </summary>
        public string GetPacketActionEnumName(short action) => ((BioMetricActions)action).ToString();
        public string GetPacketActionName(short action) => ((BioMetricActions)action).ToString();
        /// <summary>
        /// Handles one packet per call and returns once the matching handler has finished.
        /// </summary>
        public async Task DataReceived(Packet pack, string ConnectionUniqueId, ConnectionData connection)
        {
            // This check sits before the try, so the ObjectDisposedException reaches the caller
            // instead of being logged and swallowed.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Declared with using so the monitor is disposed on every exit path, including the
            // early returns and rethrows.
            using var monitor = new JaegerMonitor();

            // Passed unchanged as the timeout argument to every RaiseEvent call below.
            const int timeOutOne = 60;
            try
            {
                // Routes on the packet's action field, not on argument 0.
                switch ((BioMetricActions)pack.PacketActions)
                {
                    case BioMetricActions.SaveRequest:
                        {
                            // With no subscriber the method returns quietly, so the packet is
                            // neither logged nor treated as an error.
                            if (OnSaveRequest is null) return;

                            // Save and read events build their args from the whole packet; the
                            // request and disconnect events deserialize theirs from argument 1.
                            var eventArgs = new ConnectionEventArgs<WebBioWriteDevice>(pack, ConnectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnSaveRequest,
                                this, eventArgs, connection.cancellationToken, timeOutOne).ConfigureAwait(false);
                            break;
                        }
                    case BioMetricActions.SaveResponse:
                        {
                            if (OnSaveResponse is null) return;

                            var eventArgs =
                                new SaveResponseEventArgs<BioWriteDeviceCompositeKey>(
                                    pack, ConnectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnSaveResponse,
                                 this, eventArgs, connection.cancellationToken, timeOutOne).ConfigureAwait(false);
                            break;
                        }
                    case BioMetricActions.ReadRequest:
                        {
                            if (OnReadRequest is null) return;

                            // Argument 1 is the slot where GenerateReadRequest writes the
                            // serialized args. A missing slot or bad JSON throws here, and the
                            // general catch below logs it.
                            var eventArgs = Json.FromJson<BioMetricReadEventArgs>(pack.Args[1]);
                            // The connection id and connection do not come from the packet's JSON,
                            // so they are set here before the handler sees the args.
                            eventArgs.ConnectionUniqueId = ConnectionUniqueId;
                            eventArgs.Connection = connection;
                            await Utilities.RaiseEvent(OnReadRequest,
                                 this, eventArgs, connection.cancellationToken, timeOutOne).ConfigureAwait(false);
                            break;
                        }
                    case BioMetricActions.ReadResponse:
                        {
                            if (OnReadResponse is null) return;

                            var eventArgs =
                                new ConnectionEventArgs<WebBiometricReadMaster>(
                                    pack, ConnectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnReadResponse,
                                 this, eventArgs, connection.cancellationToken, timeOutOne).ConfigureAwait(false);
                            break;
                        }

                    case BioMetricActions.DisconnectRequest:
                        {
                            if (OnDisconnectRequest is null) return;

                            var eventArgs = Json.FromJson<BioMetricDisconnectEventArgs>(pack.Args[1]);
                            eventArgs.ConnectionUniqueId = ConnectionUniqueId;
                            eventArgs.Connection = connection;
                            await Utilities.RaiseEvent(OnDisconnectRequest,
                                 this, eventArgs, connection.cancellationToken, timeOutOne).ConfigureAwait(false);
                            break;
                        }
                    case BioMetricActions.DisconnectResponse:
                        {
                            if (OnDisconnectResponse is null) return;

                            var eventArgs = Json.FromJson<BioMetricDisconnectEventArgs>(pack.Args[1]);
                            eventArgs.ConnectionUniqueId = ConnectionUniqueId;
                            eventArgs.Connection = connection;
                            await Utilities.RaiseEvent(OnDisconnectResponse,
                                this, eventArgs, connection.cancellationToken, timeOutOne).ConfigureAwait(false);
                            break;
                        }
                    default:
                        // Thrown inside the try, so an unknown action is logged by the general
                        // catch and never reaches the caller.
                        throw new NotImplementedException();
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so the caller can stop; every other failure falls to
                // the next catch.
                throw;
            }
            catch (Exception exception)
            {
                // Logged and swallowed, so a failing handler or a malformed packet does not stop
                // the caller's receive loop.
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        /// <summary>
        /// Turns the devices into packets through GeneratePackets. A null or empty sequence throws
        /// NullReferenceException, which is logged and then rethrown.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebBioWriteDevice> bioMetrics, int partitionId = 0, string debuggerInfo = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (bioMetrics is null || !bioMetrics.Any())
                    throw new NullReferenceException();

                // Uses PacketType.BioWriteMetric with the BioWriteActions.SaveRequest code, and
                // passes the partition id and the caller's debug text through.
                return bioMetrics?.GeneratePackets(PacketType.BioWriteMetric, (short)BioWriteActions.SaveRequest, partitionId: partitionId, debuggerInfo: debuggerInfo);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                throw;
            }
        }
        /// <summary>
        /// Wraps the save results in SaveResponse packets and passes the optional reference id
        /// through. Like GenerateSaveRequest, it throws on a null or empty sequence after logging.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse<BioWriteDeviceCompositeKey>> responses, Guid? packetRefrenceId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (responses is null || !responses.Any())
                    throw new NullReferenceException();

                return responses?.GeneratePackets(PacketType.BioMetric, (short)BioMetricActions.SaveResponse, packetRefrenceId: packetRefrenceId, debuggerInfo: "GenerateSaveResponse");
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                throw;
            }
        }
        /// <summary>
        /// Builds a single ReadRequest packet with a fresh Guid. The modified time and device info
        /// travel inside the serialized args, not as separate fields.
        /// </summary>
        public static Packet GenerateReadRequest(MicroDeviceInfo deviceInfo, DateTime modified)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Argument 0 holds the action code as text and argument 1 holds the args string;
                // DataReceived depends on that second position.
                return new Packet(PacketType.BioMetric, (short)BioMetricActions.ReadRequest, null, new List<string>
                {
                    ((short)BioMetricActions.ReadRequest).ToString(),
                    new BioMetricReadEventArgs(modified, deviceInfo).ToString()
                }.ToArray(), 0, 1, Guid.NewGuid(), false, 0, "", 30000);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                throw;
            }
        }
        /// <summary>
        /// Has no empty check: a null sequence returns null through the null-conditional, and an
        /// empty one is handed to GeneratePackets as it is.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebBiometricReadMaster> data, int partitionId = 0)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                return data?.GeneratePackets(PacketType.BioWriteMetric, (short)BioMetricActions.ReadResponse, partitionId: partitionId, debuggerInfo: "GenerateReadResponse");
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                throw;
            }
        }

        /// <summary>
        /// Builds a single DisconnectRequest packet whose argument 1 carries the device info. A
        /// null deviceInfo throws after logging.
        /// </summary>
        public static Packet GenerateDisconnectRequest(MicroDeviceInfo deviceInfo)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (deviceInfo == null)
                    throw new NullReferenceException();

                return new Packet(PacketType.BioMetric, (short)BioMetricActions.DisconnectRequest, null, new List<string>
                {
                    ((short)BioMetricActions.DisconnectRequest).ToString(),
                    new BioMetricDisconnectEventArgs(deviceInfo).ToString()
                }.ToArray(), 0, 1, Guid.NewGuid(), false, 0, "", 30000);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                throw;
            }
        }
        /// <summary>
        /// Requires both the device and the result; the result travels in argument 1 with the
        /// device info. Argument 0 holds the DisconnectRequest code, while routing in DataReceived
        /// uses the packet action DisconnectResponse and reads only argument 1.
        /// </summary>
        public static Packet GenerateDisconnectResponse(MicroDeviceInfo deviceInfo, ReturnedSaveFuncInfo result)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (deviceInfo == null || result == null)
                    throw new NullReferenceException();

                return new Packet(PacketType.BioMetric, (short)BioMetricActions.DisconnectResponse, null, new List<string>
                {
                    ((short)BioMetricActions.DisconnectRequest).ToString(),
                    new BioMetricDisconnectEventArgs(deviceInfo, result).ToString()
                }.ToArray(), 0, 1, Guid.NewGuid(), false, 0, "", 30000);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                throw;
            }
        }


        #endregion

        #region Helper
        /// <summary>
        /// Copies the connection fields and the derived DeviceGroup into a new MicroDeviceInfo,
        /// which the read and disconnect generators accept.
        /// </summary>
        public MicroDeviceInfo CastToMicro()
        {
            return new MicroDeviceInfo(this.DeviceGuid,
                this.DeviceIp,
                this.DevicePort,
                this.DeviceNumber,
                this.DevicePassword,
                this.DeviceGroup);
        }

        #endregion
        #region Dispose


        /// <summary>
        /// Runtime state only; it is excluded from serialization and can be set only by Dispose.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Safe to call more than once: only the first call does any work.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                // Set before any cleanup, so a repeated or re-entrant call returns at once, and
                // DataReceived rejects new packets from this point.
                IsDisposed = true;

                // Dropping the handlers releases the subscribers' references held by this object.
                OnReadRequest = null;
                OnReadResponse = null;
                OnSaveRequest = null;
                OnSaveResponse = null;
                OnDisconnectRequest = null;
                OnDisconnectResponse = null;

                // Runs after the local cleanup. If it throws, IsDisposed still stays true.
                base.Dispose();
            }
            catch (Exception exception)
            {
                // Dispose logs failures and never throws.
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        #endregion
    }



    /// <summary>
    /// Pairs one attribute name with a list of its values.
    /// </summary>
    public class AttributeGroupModel
    {
        public string AttributeName { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers can add to it without a null check unless it is
        /// replaced.
        /// </summary>
        public List<string> Values { get; set; } = new();
    }

}
