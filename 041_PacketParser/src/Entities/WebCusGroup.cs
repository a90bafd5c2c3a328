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
    /// A customer group: the people in it are booked under its Tafsil group and default Moein
    /// account. The same object is the receiver of the CustomerGroup packets.
    /// </summary>
    [Serializable]
    public class WebCusGroup : Serializable<WebCusGroup>, IReceiver, IDeliverableEntity, IHasGuid, Interfaces.ICusGroup
    {
        public short Id { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Special { get; set; }
        public EnCustomerGroupType Type { get; set; }
        public Guid TafsilGroupGuid { get; set; }
        public short TafsilLevelId { get; set; }
        public Guid MoeinDefaultGuid { get; set; }
        public int MoeinDefaultId { get; set; }
        /// <summary>
        /// When the group was last reset; deletions older than a station's last sync are not sent again.
        /// </summary>
        public DateTime ResetTime { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        #region Events

        public event Func<object, ConnectionEventArgs<WebCusGroup>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebCusGroup>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebCusGroup>, Task> OnSync;
        public event Func<object, ConnectionEventArgs<Guid>, Task> OnDeleteRequest;

        #endregion Events

        #region Generate

        /// <summary>
        /// Packets that ask the other side to save the items. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebCusGroup> items, int Version = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.CustomerGroup, (short)CusGroupActions.SaveRequest, Version.ToString());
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

                return responses.GeneratePackets(PacketType.CustomerGroup, (short)CusGroupActions.SaveResponse);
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
        public static List<Packet> GenerateReadResponse(IEnumerable<WebCusGroup> items, bool isSync = false)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.CustomerGroup, (short)CusGroupActions.ReadResponse, isSync: isSync);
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
        public static List<Packet> GenerateReset(IEnumerable<WebCusGroup> items)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.CustomerGroup, (short)CusGroupActions.Reset, reset: true);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Packets that ask the other side to delete the records with these Guids.
        /// </summary>
        public static List<Packet> GenerateDeleteRequest(IEnumerable<Guid> guids, int partition = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (guids == null || !guids.Any())
                    throw new NullReferenceException();

                return guids.GeneratePackets(PacketType.CustomerGroup, (short)CusGroupActions.DeleteRequest, partitionId: partition);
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
                return Utilities.GetDisplay((CusGroupActions)action);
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
                return ((CusGroupActions)action).ToString();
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
                switch ((CusGroupActions)pack.PacketActions)
                {
                    case CusGroupActions.SaveRequest:
                        await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebCusGroup>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case CusGroupActions.SaveResponse:
                        await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case CusGroupActions.ReadResponse:
                        // A synced read response goes to OnSync, any other to OnReadResponse.
                        var args = new ConnectionEventArgs<WebCusGroup>(pack, connectionUniqueId, connection);
                        if (pack.IsSynced)
                            await Utilities.RaiseEvent(OnSync, this, args, connection.cancellationToken);
                        else
                            await Utilities.RaiseEvent(OnReadResponse, this, args, connection.cancellationToken);
                        break;
                    case CusGroupActions.DeleteRequest:
                        await Utilities.RaiseEvent(OnDeleteRequest, this, new ConnectionEventArgs<Guid>(pack, connectionUniqueId, connection), connection.cancellationToken);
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
                OnDeleteRequest = null;
                OnReadResponse = null;
                OnSaveRequest = null;
                OnSaveResponse = null;
                OnSync = null;
            }

            base.Dispose(disposing);
        }
    }
}
