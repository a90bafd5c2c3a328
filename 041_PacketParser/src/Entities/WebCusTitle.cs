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
    /// A title a customer can carry (Mr., Dr., company…). The same object is the receiver of the
    /// CustomerTitle packets.
    /// </summary>
    [Serializable]
    public class WebCusTitle : Serializable<WebCusTitle>, IReceiver, IDeliverableEntity, IHasGuid
    {
        public short Id { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public string Name { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        #region Events

        public event Func<object, CusTitleReadEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebCusTitle>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebCusTitle>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebCusTitle>, Task> OnSync;

        #endregion Events

        #region Generate

        /// <summary>
        /// One packet that asks for the records changed since <paramref name="modified"/>.
        /// </summary>
        public static Packet GenerateReadRequest(DateTime modified)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                var args = new List<string>
                {
                    ((short)CusTitleActions.ReadRequest).ToString(),
                    new CusTitleReadEventArgs { Modified = modified }.ToString()
                };
                return new Packet(PacketType.CustomerTitle, (short)CusTitleActions.ReadRequest, null, args.ToArray(), 0, 1, Guid.NewGuid(), false, 0, "", 300000);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Packets that ask the other side to save the items. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebCusTitle> items, int partitionId = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.CustomerTitle, (short)CusTitleActions.SaveRequest, partitionId: partitionId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Packets that answer a save request with the result of each item. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (responses == null || !responses.Any())
                    throw new NullReferenceException();

                return responses.GeneratePackets(PacketType.CustomerTitle, (short)CusTitleActions.SaveResponse);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Packets that carry the items to the other side; isSync marks them as part of a sync. A failure is logged and gives null.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebCusTitle> items, bool isSync = false)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.CustomerTitle, (short)CusTitleActions.ReadResponse, isSync: isSync);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// One packet that tells the other side to drop its copy and take these items. A failure is logged and gives null.
        /// </summary>
        public static List<Packet> GenerateReset(IEnumerable<WebCusTitle> items)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.CustomerTitle, (short)CusTitleActions.Reset, reset: true);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        #endregion Generate

        public string GetPacketActionName(short action)
        {
            try
            {
                return Utilities.GetDisplay((CusTitleActions)action);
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
                return ((CusTitleActions)action).ToString();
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
                switch ((CusTitleActions)pack.PacketActions)
                {
                    case CusTitleActions.ReadRequest:
                        // Args[1] carries the request written by the matching Generate method.
                        var request = Json.FromJson<CusTitleReadEventArgs>(pack.Args?.Length > 1 ? pack.Args[1] : null) ?? new CusTitleReadEventArgs();
                        request.ConnectionUniqueId = connectionUniqueId;
                        request.Connection = connection;
                        request.Part = pack.Part;
                        request.TotalParts = pack.TotalParts;
                        request.PacketReferenceId = pack.PacketReferenceId;
                        await Utilities.RaiseEvent(OnReadRequest, this, request, connection.cancellationToken);
                        break;
                    case CusTitleActions.SaveRequest:
                        await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebCusTitle>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case CusTitleActions.SaveResponse:
                        await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case CusTitleActions.ReadResponse:
                        // A synced read response goes to OnSync, any other to OnReadResponse.
                        var args = new ConnectionEventArgs<WebCusTitle>(pack, connectionUniqueId, connection);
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
                OnSaveRequest = null;
                OnSaveResponse = null;
                OnSync = null;
            }

            base.Dispose(disposing);
        }
    }
}
