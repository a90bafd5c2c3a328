/*
 * Dispatches incoming packets for the biometric entity to async event handlers, choosing one event
 * per packet action. DataReceived casts the packet's action to BioMetricActions and builds event
 * arguments from the packet, the connection id and the connection. It awaits each handler with the
 * connection's cancellation token. Read requests carry their arguments as JSON inside the packet
 * and become BioMetricReadEventArgs. Read responses go to OnSync or OnReadResponse depending on
 * whether the packet is synced. Dispose marks the instance disposed and drops all handlers, after
 * which DataReceived throws.
 */
using Newtonsoft.Json;
using PacketParser.EventArgs;
using PacketParser.Entities.Interfaces;
using System;
using System.Threading.Tasks;

namespace PacketParser.Entities
{

    /// <summary>
    /// Arguments for a read request: Modified and DeviceInfo come from the packet's JSON, and
    /// DataReceived sets ConnectionUniqueId and Connection after deserialization.
    /// </summary>
    public class BioMetricReadEventArgs : System.EventArgs
    {
        public DateTime Modified { get; set; }
        public string ConnectionUniqueId { get; set; }
        public ConnectionData Connection { get; set; }
        public PacketParser.BusinessLayer.Models.Attendance.MicroDeviceInfo DeviceInfo { get; set; }

        public BioMetricReadEventArgs() { }

        public BioMetricReadEventArgs(DateTime modified, PacketParser.BusinessLayer.Models.Attendance.MicroDeviceInfo deviceInfo)
        {
            Modified = modified;
            DeviceInfo = deviceInfo;
        }

        public override string ToString() => Json.ToStringJson(this);
    }

    [Serializable]
    public class WebBioMetric : Serializable<WebBioMetric>, IReceiver, INpDisposable, IDeliverableEntity
    {

        #region AddressData
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime DateM { get; set; }
        public DateTime Modified { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// Kept out of XML and JSON output, so the disposal state is not written out with the
        /// entity's data.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get; private set; }
        #endregion
        /// <summary>
        /// An event is raised only when it has at least one handler; when the matching event is
        /// null, that action is ignored.
        /// </summary>
        public event Func<object, BioMetricReadEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebBioMetric>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebBioMetric>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebBioMetric>, Task> OnSync;
        public event Func<object, ConnectionEventArgs<Guid>, Task> OnDeleteRequest;

        /// <summary>
        /// The cast does not check the value, so an action with no named member in BioMetricActions
        /// comes back as its number in text.
        /// </summary>
        public string GetPacketActionEnumName(short action)
        {
            try
            {
                return ((BioMetricActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, string.Empty); ;
                return $"Error({action})";
            }
        }

        /// <summary>
        /// Returns the same text as GetPacketActionEnumName for every action.
        /// </summary>
        public string GetPacketActionName(short action)
        {
            try
            {
                return ((BioMetricActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, string.Empty); ;
                return $"Error({action})";
            }
        }

        public async Task DataReceived(Packet pack, string ConnectionUniqueId, ConnectionData connection)
        {
            // This check runs before the try block, so a disposed instance throws to the caller
            // instead of having the error logged.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using JaegerMonitor jaeger = new JaegerMonitor(nameof(DataReceived));
            try
            {
                // Actions without a case, and actions whose event has no handler, are dropped
                // without any error.
                switch ((BioMetricActions)pack.PacketActions)
                {
                    case BioMetricActions.SaveRequest:
                        if (OnSaveRequest != null)
                        {
                            var e = new ConnectionEventArgs<WebBioMetric>(pack, ConnectionUniqueId, connection);
                            await OnSaveRequest.RaiseEvent(this, e,connection.cancellationToken);
                        }
                        break;
                    case BioMetricActions.SaveResponse:
                        if (OnSaveResponse != null)
                        {
                            var e = new SaveResponseEventArgs(pack, ConnectionUniqueId, connection);
                            await OnSaveResponse.RaiseEvent(this, e, connection.cancellationToken);
                        }
                        break;
                    case BioMetricActions.ReadRequest:
                        if (OnReadRequest != null)
                        {
                            // The read arguments are deserialized from the packet's second
                            // argument, and the two connection properties are then overwritten
                            // with this call's id and connection.
                            var e = pack.Args[1].FromJson<BioMetricReadEventArgs>();
                            e.ConnectionUniqueId = ConnectionUniqueId;
                            e.Connection = connection;
                            await OnReadRequest.RaiseEvent(this, e, connection.cancellationToken);
                        }
                        break;
                    case BioMetricActions.ReadResponse:
                        // One argument object is built and sent to a single event. A synced packet
                        // goes only to OnSync and an unsynced one only to OnReadResponse, so a
                        // synced packet is dropped when only OnReadResponse has a handler.
                        if (OnReadResponse != null || OnSync != null)
                        {
                            var e = new ConnectionEventArgs<WebBioMetric>(pack, ConnectionUniqueId, connection);
                            if (pack.IsSynced)
                            {
                                if (OnSync != null)
                                {
                                    await OnSync.RaiseEvent(this, e, connection.cancellationToken);
                                }
                            }
                            else if (OnReadResponse != null)
                            {
                                await OnReadResponse.RaiseEvent(this, e, connection.cancellationToken);
                            }
                        }
                        break;
                    case BioMetricActions.DeleteRequest:
                        if (OnDeleteRequest != null)
                        {
                            var e = new ConnectionEventArgs<Guid>(pack, ConnectionUniqueId, connection);
                            await OnDeleteRequest.RaiseEvent(this, e, connection.cancellationToken);
                        }
                        break;

                    default:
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
            }
        }

        public override void Dispose()
        {
            try
            {
                // A repeat call returns early, so Dispose can be called more than once.
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                // Clearing every event removes the references to all subscribed handlers.
                OnReadRequest = null;
                OnReadResponse = null;
                OnSaveRequest = null;
                OnSaveResponse = null;
                OnDeleteRequest = null;
                OnSync = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
