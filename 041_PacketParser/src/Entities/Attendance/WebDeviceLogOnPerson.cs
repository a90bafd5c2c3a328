/*
 * Carries one attendance device log record and converts between such records and packets of the
 * AttendanceDeviceLogOnPersonel type. The static Generate methods build outgoing packets for read
 * and save requests and for their responses. An instance receives packets through DataReceived,
 * which chooses an event from the packet's action and awaits it with the connection's cancellation
 * token. Handlers must be attached before packets arrive. Dispose clears every event, and after
 * that DataReceived throws ObjectDisposedException.
 */
using Newtonsoft.Json;

using PacketParser.EventArgs;
using PacketParser.Entities.Interfaces.Attendance;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PacketParser.Entities.Attendance
{
    public class WebDeviceLogOnPerson : Serializable<WebDeviceLogOnPerson>, IDeviceLogOnPerson
    {
        #region properties

        public Guid Guid { get; set; }
        public string DeviceIp { get; set; }
        public string DeviceSerial { get; set; }
        public string DeviceModel { get; set; }
        public string DevicePassword { get; set; }
        public string InOut { get; set; }
        public string VerifyMode { get; set; }
        public string LogPhoto { get; set; }
        public int DeviceNo { get; set; }
        public int DevicePort { get; set; }
        public int IoMode { get; set; }
        public DeviceModelEnumType TerminalType { get; set; }
        public DateTime DateTimeLogM { get; set; }
        public long IdTraffic { get; set; }
        public int PersonNo { get; set; }
        public DateTime FixedDateM { get; }

        #endregion properties

        #region Dispose

        /// <summary>
        /// Excluded from both XML and JSON serialization, so a deserialized copy always starts out
        /// not disposed.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get; private set; }

        #endregion Dispose

        #region Events

        /// <summary>
        /// The events return Task so that DataReceived can await the handlers through
        /// Utilities.RaiseEvent rather than fire and forget them.
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebDeviceLogOnPerson>, Task> OnSaveRequest;

        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;

        public event Func<object, ConnectionEventArgs<DeviceLogOnPersonReadEventArgs>, Task> OnReadRequest;

        public event Func<object, ConnectionEventArgs<WebDeviceLogOnPerson>, Task> OnReadResponse;

        #endregion Events

        #region Static Members

        /// <summary>
        /// The payload holds two strings: the ReadRequest action code as short text, then the
        /// string form of a DeviceLogOnPersonReadEventArgs carrying modified. The result is one
        /// Packet with a fresh Guid.
        /// </summary>
        public static Packet GenerateReadRequest(int requestedUId, DateTime modified)
        {
            // The monitor is scoped by using, so it is disposed when the method leaves, on a throw
            // as well.
            using (new JaegerMonitor())
            {
                try
                {
                    var sendedData = new List<string>();
                    sendedData.Add(((short)DeviceLogOnPersonActions.ReadRequest).ToString());

                    var eventArg = new DeviceLogOnPersonReadEventArgs
                    {
                        Modified = modified,
                    };

                    sendedData.Add(eventArg.ToString());
                    return new Packet(PacketType.AttendanceDeviceLogOnPersonel, 5, null, sendedData.ToArray(), 0, 1, Guid.NewGuid());
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }

        public static List<Packet> GenerateReadResponse(IEnumerable<IDeviceLogOnPerson> items, bool isSync = false)
        {
            // This check sits outside the try block, so a null or empty input reaches the caller
            // as a NullReferenceException. Any later failure is logged and returns null, unlike
            // the save generators, which rethrow.
            if (items == null || !items.Any()) throw new NullReferenceException();
            using (new JaegerMonitor())
            {
                try
                {
                    // The ?. cannot meet null here because the check above has already rejected
                    // null.
                    return items?.GeneratePackets(PacketType.AttendanceDeviceLogOnPersonel, 6, null, isSync, null, 0, true);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Splits the records into packets through GeneratePackets and passes partitionId through
        /// unchanged.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebDeviceLogOnPerson> data,int partitionId=0)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // This check runs inside the try block, so an empty or null input is logged
                    // before the NullReferenceException is rethrown.
                    if (data == null || !data.Any()) throw new NullReferenceException();
                    return data?.GeneratePackets(PacketType.AttendanceDeviceLogOnPersonel, 1, null, false, null, partitionId, false);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }


        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Same rule as GenerateSaveRequest: no responses means a logged, rethrown
                    // NullReferenceException.
                    if (responses == null || !responses.Any()) throw new NullReferenceException();
                    return responses?.GeneratePackets(PacketType.AttendanceDeviceLogOnPersonel, 2, null, false, null, 0, false);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }

        #endregion Static Members

        #region Event Methods

        /// <summary>
        /// Returns the action's enum member name, for example ReadRequest, while
        /// GetPacketActionName returns its display text.
        /// </summary>
        public string GetPacketActionEnumName(short action)
        {
            return ((DeviceLogOnPersonActions)action).ToString();
        }

        public string GetPacketActionName(short action)
        {
            return ((DeviceLogOnPersonActions)action).GetDisplay();
        }

        /// <summary>
        /// Dispatches one received packet to the event matching its action and wraps the packet in
        /// the event arguments together with the connection id and connection. Each handler is
        /// awaited before the method returns.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {

            // Checked before the monitor starts, so a disposed instance rejects the packet at
            // once.
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            using (new JaegerMonitor())
            {
                try
                {
                    // Actions not listed below match no case and are ignored.
                    switch ((DeviceLogOnPersonActions)pack.PacketActions)
                    {
                        case DeviceLogOnPersonActions.ReadRequest:
                            var readReqEventArg = new ConnectionEventArgs<DeviceLogOnPersonReadEventArgs>(pack, connectionUniqueId, connection);
                            // Read handler failures are logged and swallowed inside the case, so
                            // they never reach the outer catch.
                            try
                            {
                                await Utilities.RaiseEvent(OnReadRequest, this, readReqEventArg, connection.cancellationToken).ConfigureAwait(false);
                            }
                            catch (Exception ex)
                            {
                                WebErrorLog.Instance.StartLog(ex);
                            }
                            break;

                        case DeviceLogOnPersonActions.ReadResponse:
                            var readResEventArg = new ConnectionEventArgs<WebDeviceLogOnPerson>(pack, connectionUniqueId, connection);
                            try
                            {
                                await Utilities.RaiseEvent(OnReadResponse, this, readResEventArg, connection.cancellationToken).ConfigureAwait(false);
                            }
                            catch (Exception ex)
                            {
                                WebErrorLog.Instance.StartLog(ex);
                            }
                            break;

                        case DeviceLogOnPersonActions.SaveRequest:
                            // The save cases return early when no handler is attached. Their
                            // handler exceptions go to the outer catch instead of being caught per
                            // case.
                            if (OnSaveRequest == null) break;
                            var reqEventArg = new ConnectionEventArgs<WebDeviceLogOnPerson>(pack, connectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnSaveRequest, this, reqEventArg, connection.cancellationToken).ConfigureAwait(false);
                            break;

                        case DeviceLogOnPersonActions.SaveResponse:
                            if (OnSaveResponse == null) break;
                            var resEventArg = new SaveResponseEventArgs(pack, connectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnSaveResponse, this, resEventArg, connection.cancellationToken).ConfigureAwait(false);

                            break;
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown so the caller sees it; every other exception is
                    // only logged.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// IsDisposed is set before anything else, so a second call returns immediately. Clearing
        /// the four events releases the references to the subscribed handlers.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                if (OnReadRequest != null) OnReadRequest = null;
                if (OnReadResponse != null) OnReadResponse = null;
                if (OnSaveRequest != null) OnSaveRequest = null;
                if (OnSaveResponse != null) OnSaveResponse = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion Event Methods
    }
}
