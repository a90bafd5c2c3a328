using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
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
    /// The delivery state of one record that was sent to the other side: whether it was saved there
    /// (DeliveryStatus) and the message that came back. Part names the kind of record. The same
    /// object is the receiver of the Delivery packets.
    /// </summary>
    [Serializable]
    public class WebDelivery : Serializable<WebDelivery>, IReceiver, IHasJustGuid, IHasModified
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public EntityPart Part { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public bool DeliveryStatus { get; set; }
        public string Message { get; set; }
        public string ShortMessage { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        #region Events

        public event Func<object, DeliveryReadEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebDelivery>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebDelivery>, Task> OnSync;

        #endregion Events

        #region Generate

        /// <summary>
        /// Packets that report the delivery state of records; <paramref name="packetReferenceId"/>
        /// ties them to the request they answer. A failure is logged and gives null.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebDelivery> items, Guid packetReferenceId = default, bool isSync = false)
        {
            return GenerateReadResponse(items, packetReferenceId, isSync, 0);
        }

        public static List<Packet> GenerateReadResponse(IEnumerable<WebDelivery> items, bool isSync)
        {
            return GenerateReadResponse(items, Guid.Empty, isSync, 0);
        }

        public static List<Packet> GenerateReadResponse(IEnumerable<WebDelivery> items, int partition, bool isSync)
        {
            return GenerateReadResponse(items, Guid.Empty, isSync, partition);
        }

        private static List<Packet> GenerateReadResponse(IEnumerable<WebDelivery> items, Guid packetReferenceId, bool isSync, int partition)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.Delivery, (short)DeliveryActions.ReadResponse,
                    isSync: isSync, packetRefrenceId: packetReferenceId, partitionId: partition);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// One packet that asks for the delivery state of the records with these Guids.
        /// </summary>
        public static Packet GenerateReadRequest(IEnumerable<Guid> guids)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                var request = new DeliveryReadEventArgs
                {
                    PacketType = PacketType.Delivery,
                    Requests = guids?.Select(g => new WebDelivery { Guid = g }).ToList() ?? new List<WebDelivery>()
                };
                var args = new List<string> { ((short)DeliveryActions.ReadRequest).ToString(), request.ToString() };
                return new Packet(PacketType.Delivery, (short)DeliveryActions.ReadRequest, null, args.ToArray(), 0, 1, Guid.NewGuid());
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
                return Utilities.GetDisplay((DeliveryActions)action);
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
                return ((DeliveryActions)action).ToString();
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
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                switch ((DeliveryActions)pack.PacketActions)
                {
                    case DeliveryActions.ReadRequest:
                        // Args[1] carries the request written by the matching Generate method.
                        var request = Json.FromJson<DeliveryReadEventArgs>(pack.Args?.Length > 1 ? pack.Args[1] : null) ?? new DeliveryReadEventArgs();
                        request.ConnectionUniqueId = connectionUniqueId;
                        request.Connection = connection;
                        request.Part = pack.Part;
                        request.TotalParts = pack.TotalParts;
                        request.PacketReferenceId = pack.PacketReferenceId;
                        await Utilities.RaiseEvent(OnReadRequest, this, request, connection.cancellationToken);
                        break;
                    case DeliveryActions.ReadResponse:
                        // A synced read response goes to OnSync, any other to OnReadResponse.
                        var args = new ConnectionEventArgs<WebDelivery>(pack, connectionUniqueId, connection);
                        if (pack.IsSynced)
                            await Utilities.RaiseEvent(OnSync, this, args, connection.cancellationToken);
                        else
                            await Utilities.RaiseEvent(OnReadResponse, this, args, connection.cancellationToken);
                        break;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Drops every event handler, so a disposed receiver keeps no subscriber alive.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                OnReadRequest = null;
                OnReadResponse = null;
                OnSync = null;
            }

            base.Dispose(disposing);
        }
    }
}
