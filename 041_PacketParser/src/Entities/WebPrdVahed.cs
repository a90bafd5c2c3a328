/*
 * Serializable entity that also turns its own records, read requests and save responses into
 * packets of type ProductVahed, and routes incoming packets of that type to asynchronous event
 * handlers. On the sending side, the static Generate methods wrap the input in packets tagged with
 * a PrdVahedActions value, mostly through the GeneratePackets extension. On the receiving side,
 * DataReceived switches on the packet's action and awaits the matching event, passing along the
 * connection and its cancellation token. Dispose sets IsDisposed and drops every subscribed
 * handler. After that, DataReceived throws instead of dispatching.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using ReturnedSaveFuncInfo = PacketParser.BusinessLayer.ReturnedSaveFuncInfo;

namespace PacketParser.Entities
{
    [Serializable]
    public partial class WebPrdVahed : Serializable<WebPrdVahed>, IPrdVahed, IHasGuid, IHasModified, IHasStatus, IHasJustGuid,
        IReceiver, INpDisposable, IDisposable, ISyncFromClient2Server<WebPrdVahed>, IDeliverableEntity,
        IEditableDelivery
    {
        public bool DecimalSales { get; set; }
        public Guid? TaxUnitGuid { get; set; }
        #region Constants

        private const int ChunckSizeKB = 100;

        #endregion Constants

        #region Properties

        public short Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// XmlSerializer leaves out a member whose value equals its DefaultValue. The initializer
        /// makes sure an instance built without that element still reads true, so the two have to
        /// agree.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        public DateTime Modified { get; set; }

        /// <summary>
        /// Kept out of both XML and JSON output. Only Dispose can set it, through the private
        /// setter.
        /// </summary>
        [XmlIgnore] [JsonIgnore] public bool IsDisposed { get; private set; }

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        #endregion Properties

        #region Events

        /// <summary>
        /// DataReceived awaits every handler through RaiseEvent, so a handler's returned Task is
        /// part of packet processing. Unsubscribed events make the matching action a no-op.
        /// </summary>
        public event Func<object, PrdVahedReadEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebPrdVahed>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebPrdVahed>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebPrdVahed>, Task> OnSync;

        #endregion Events

        #region GenerateMethods

        /// <summary>
        /// Builds one packet whose command values are the action number as a string, followed by a
        /// PrdVahedReadEventArgs carrying only the Modified timestamp, rendered through its
        /// ToString.
        /// </summary>
        public static Packet GenerateReadRequest(int requestedUId, DateTime modified)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                List<string> commandValueList = new List<string>();
                commandValueList.Add(((short) PrdVahedActions.ReadRequest).ToString());
                commandValueList.Add(new PrdVahedReadEventArgs {Modified = modified}.ToString());
                return new Packet(PacketType.ProductVahed, (short) PrdVahedActions.ReadRequest, null,
                    commandValueList.ToArray(), 0, 1, Guid.NewGuid(), false, 0, "", 300000);
            }
            catch (Exception Error)
            {
                // The error is logged and then rethrown with a bare throw, which keeps the
                // original stack trace for the caller.
                WebErrorLog.ErrorLogInstance.StartLog(Error);
                throw;
            }
        }

        /// <summary>
        /// Generates a packet previously defined based on the request from the appliance. This is used as response
        /// to the packet and every information according to the request is passed to this method to construct the
        /// packet.
        /// </summary>
        /// <param name="items">A list of all items to transform into packets.</param>
        /// <returns>A list of packets based on the conditions to send as the appliance response.</returns>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebPrdVahed> items, bool isSync = false)
        {
            // This check runs before the try, so null or empty input reaches the caller as an
            // exception. Failures inside the try are logged and turned into a null result instead.
            if (items == null || items.Count() <= 0)
            {
                throw new NullReferenceException();
            }

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || (items != null && items.Count() == 0))
                {
                    throw new NullReferenceException();
                }

                // Every item becomes part of the returned packet list. isSync is passed through,
                // and DataReceived on the receiver reads it back as pack.IsSynced to pick OnSync
                // over OnReadResponse.
                return items?.GeneratePackets(PacketType.ProductVahed, (short) PrdVahedActions.ReadResponse, null,
                    isSync, null, 0, true);
            }
            catch (Exception Error)
            {
                WebErrorLog.ErrorLogInstance.StartLog(Error);
                // Callers receive null rather than an exception here, so they must check the
                // result before sending it.
                return null;
            }
        }

        /// <summary>
        /// When you want to change or save or update the product vaheds on the client, you should send a packet to the
        /// server. The information in the packet must be passed to pass in 'vaheds' parameter. When you want to update them,
        /// generate the packets using this method and pass it to SendData method of the Connection.
        /// </summary>
        /// <param name="vaheds">All the product vaheds you want to add/update.</param>
        /// <returns>Updating data packets to send to the server.</returns>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebPrdVahed> vaheds, int partitionId = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // Any stops at the first element, so a long or lazy sequence is not enumerated in
                // full just for this check.
                if (vaheds == null || !vaheds.Any())
                {
                    throw new NullReferenceException();
                }

                // partitionId defaults to 0 and is handed straight to GeneratePackets.
                return vaheds?.GeneratePackets(PacketType.ProductVahed, (short) PrdVahedActions.SaveRequest, null, false,
                    null, partitionId, false);
            }
            catch (Exception Error)
            {
                WebErrorLog.ErrorLogInstance.StartLog(Error);
                throw;
            }
        }

        /// <summary>
        /// After the server handles the save request, it must send the save response back to the client with this method.
        /// </summary>
        /// <param name="responses">All the responses of the updates that must be sent back to the client.</param>
        /// <returns>A list of packets to be sent back to the client.</returns>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // The empty-input exception is thrown inside the try, so it is logged before being
                // rethrown to the caller.
                if (responses == null || (responses != null && responses.Count() == 0))
                {
                    throw new NullReferenceException();
                }

                return responses?.GeneratePackets(PacketType.ProductVahed, (short) PrdVahedActions.SaveResponse, null,
                    false, null, 0, false);
            }
            catch (Exception Error)
            {
                WebErrorLog.ErrorLogInstance.StartLog(Error);
                throw;
            }
        }

        /// <summary>
        /// Packs the records with the Reset action. Because the empty check sits inside the try,
        /// both null and empty input end up logged and return null instead of throwing.
        /// </summary>
        public static List<Packet> GenerateReset(IEnumerable<WebPrdVahed> vaheds)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (vaheds == null || (vaheds != null && vaheds.Count() == 0))
                {
                    throw new NullReferenceException();
                }

                return vaheds.GeneratePackets(PacketType.ProductVahed, (short) PrdVahedActions.Reset, null, false,
                    null, 0, true);
            }
            catch (Exception Error)
            {
                WebErrorLog.ErrorLogInstance.StartLog(Error);
                return null;
            }
        }

        #endregion GenerateMethods

        #region ConvertMethods

        /// <summary>
        /// Casting a short to the enum never fails, even for undefined values. The catch only
        /// covers exceptions raised by GetDisplay, and it returns a label such as "Error(7)".
        /// </summary>
        public string GetPacketActionName(short action)
        {
            try
            {
                PrdVahedActions prodVahedAction = (PrdVahedActions) action;
                return prodVahedAction.GetDisplay();
            }
            catch (Exception Error)
            {
                WebErrorLog.Instance.StartLog(Error);
                return $"Error({action})";
            }
        }

        public string GetPacketActionEnumName(short action)
        {
            try
            {
                PrdVahedActions command = (PrdVahedActions) action;
                // For a value with no enum member, ToString returns the number itself. For
                // example, action 999 gives "999" rather than an error.
                return command.ToString();
            }
            catch (Exception Error)
            {
                WebErrorLog.Instance.StartLog(Error);
                return $"Error({action})";
            }
        }

        #endregion ConvertMethods

        #region DataReceived

        /// <summary>
        /// Any exception other than cancellation is logged and swallowed, so one bad packet does
        /// not stop the caller. The disposed check sits outside the try, so that exception does
        /// reach the caller.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // Actions without a case, Reset among them, fall out of the switch without doing
                // anything.
                switch ((PrdVahedActions) pack.PacketActions)
                {
                    case PrdVahedActions.SaveRequest:
                        // Returning here leaves the whole method, and the using declaration still
                        // disposes the monitor.
                        if (OnSaveRequest == null) return;
                        await OnSaveRequest.RaiseEvent(this,
                            new ConnectionEventArgs<WebPrdVahed>(pack, connectionUniqueId, connection),
                            connection.cancellationToken, 60
                        );
                        break;
                    case PrdVahedActions.SaveResponse:
                        if (OnSaveResponse == null) return;
                        await OnSaveResponse.RaiseEvent(this, new SaveResponseEventArgs(pack, connectionUniqueId, connection),
                            connection.cancellationToken, 60);
                        break;
                    case PrdVahedActions.ReadRequest:
                        if (OnReadRequest == null) return;
                        // Unlike the other cases, the packet itself is not passed on. The handler
                        // gets only the connection id and the connection.
                        await OnReadRequest.RaiseEvent(this,
                            new PrdVahedReadEventArgs
                            {
                                ConnectionUniqueId = connectionUniqueId,
                                Connection = connection
                            },
                            connection.cancellationToken, 60
                        );
                        break;
                    case PrdVahedActions.ReadResponse:
                        // The method returns only when both events are unsubscribed, because
                        // either one can handle a ReadResponse packet.
                        if (OnReadResponse == null && OnSync == null) return;
                        ConnectionEventArgs<WebPrdVahed> args =
                            new ConnectionEventArgs<WebPrdVahed>(pack, connectionUniqueId, connection);
                        // This inner try catches everything, including OperationCanceledException.
                        // Cancellation raised by these handlers is therefore logged, not rethrown
                        // like it is in the outer catch.
                        try
                        {
                            // Packets generated with isSync set go to OnSync. All other read
                            // responses go to OnReadResponse.
                            if (pack.IsSynced)
                            {
                                await OnSync.RaiseEvent(this, args, connection.cancellationToken, 60);
                            }
                            else
                            {
                                await OnReadResponse.RaiseEvent(this, args, connection.cancellationToken, 60);
                            }
                        }
                        catch (Exception Error)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(Error);
                        }

                        break;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception Error)
            {
                WebErrorLog.ErrorLogInstance.StartLog(Error);
            }
        }

        #endregion DataReceived

        #region Dispose

        /// <summary>
        /// Calling this more than once does nothing further, because IsDisposed is checked first.
        /// Clearing the events releases this entity's references to its subscribers.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                if (OnReadRequest != null) OnReadRequest = null;
                if (OnReadResponse != null) OnReadResponse = null;
                if (OnSaveRequest != null) OnSaveRequest = null;
                if (OnSaveResponse != null) OnSaveResponse = null;
                if (OnSync != null) OnSync = null;
            }
            catch (Exception Error)
            {
                WebErrorLog.ErrorLogInstance.StartLog(Error);
            }
        }

        #endregion Dispose

        #region IDeliverableEntity

        /// <summary>
        /// Each new instance gets a fresh Guid. A deserialized instance takes whatever value the
        /// payload supplies in place of it.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();

        #endregion
    }
}
