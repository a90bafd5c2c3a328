using PacketParser.Entities.CompositeKeys;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// The last invoice price of a product for one party (Tafsil). A record is known by the pair,
    /// so save answers carry a <see cref="LastPriceCompositeKey"/> instead of a Guid. The same
    /// object is the receiver of the LastPrice packets and raises one event per action.
    /// </summary>
    [Serializable]
    public class WebLastPrice : Serializable<WebLastPrice>, ILastPrice, IReceiver, IDeliverableEntity
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public DateTime Date { get; set; }
        public decimal Price { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid PrdGuid { get; set; }
        public bool Invalidated { get; set; }
        /// <summary>
        /// The document (AsType) and its Guid (AsGuid) the price was taken from.
        /// </summary>
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        #region Events

        public event Func<object, ConnectionEventArgs<WebLastPrice>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs<LastPriceCompositeKey>, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebLastPrice>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebLastPrice>, Task> OnSync;

        #endregion Events

        #region Generate

        /// <summary>
        /// Packets that ask the other side to save the items. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebLastPrice> items, int partitionId = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.LastPrice, (short)LastPriceActions.SaveRequest, partitionId: partitionId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Packets that answer the save request whose reference id is given, one result per product
        /// and party pair. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse<LastPriceCompositeKey>> responses, Guid packetReferenceId)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (responses == null || !responses.Any())
                    throw new NullReferenceException();

                return responses.GeneratePackets(PacketType.LastPrice, (short)LastPriceActions.SaveResponse, packetRefrenceId: packetReferenceId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// The same answer with results that carry no key, for a whole request at once. An empty
        /// list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses, Guid packetReferenceId)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (responses == null || !responses.Any())
                    throw new NullReferenceException();

                return responses.GeneratePackets(PacketType.LastPrice, (short)LastPriceActions.SaveResponse, packetRefrenceId: packetReferenceId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Packets that carry the items to the other side; inSync marks them as part of a sync. A failure is logged and gives null.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebLastPrice> items, int partition = 0, bool inSync = false)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.LastPrice, (short)LastPriceActions.ReadResponse, isSync: inSync, partitionId: partition);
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
                return Utilities.GetDisplay((LastPriceActions)action);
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
                return ((LastPriceActions)action).ToString();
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
                switch ((LastPriceActions)pack.PacketActions)
                {
                    case LastPriceActions.SaveRequest:
                        await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebLastPrice>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case LastPriceActions.SaveResponse:
                        await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs<LastPriceCompositeKey>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case LastPriceActions.ReadResponse:
                        // A synced read response goes to OnSync, any other to OnReadResponse.
                        var args = new ConnectionEventArgs<WebLastPrice>(pack, connectionUniqueId, connection);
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
                OnReadResponse = null;
                OnSaveRequest = null;
                OnSaveResponse = null;
                OnSync = null;
            }

            base.Dispose(disposing);
        }
    }
}
