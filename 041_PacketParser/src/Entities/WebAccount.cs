using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Coding;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// The balance of one Moein and Tafsil pair, with its movement history. The same object is the
    /// receiver of the Account packets and raises one event per action.
    /// </summary>
    [Serializable]
    public class WebAccount : Serializable<WebAccount>, IAccount, IReceiver, IDeliverableEntity
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid TafsilGuid { get; set; }
        public decimal Account { get; set; }
        /// <summary>
        /// The movement rows of the pair as GZip-packed JSON.
        /// </summary>
        public List<byte> GardeshHesab { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        #region Events

        public event Func<object, ConnectionEventArgs<WebAccount>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;

        #endregion Events

        #region Generate

        /// <summary>
        /// Packets that ask the other side to save the items. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebAccount> items, int partitionId = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.Account, (short)AccountActions.SaveRequest, partitionId: partitionId);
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

                return responses.GeneratePackets(PacketType.Account, (short)AccountActions.SaveResponse);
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
        public static List<Packet> GenerateReadResponse(IEnumerable<WebAccount> items, bool isSync = false, int partition = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.Account, (short)AccountActions.ReadResponse, isSync: isSync, partitionId: partition);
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
                return Utilities.GetDisplay((AccountActions)action);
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
                return ((AccountActions)action).ToString();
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
                switch ((AccountActions)pack.PacketActions)
                {
                    case AccountActions.SaveRequest:
                        await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebAccount>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case AccountActions.SaveResponse:
                        await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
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
                OnSaveRequest = null;
                OnSaveResponse = null;
            }

            base.Dispose(disposing);
        }
    }
}
