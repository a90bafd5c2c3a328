using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    /// <summary>
    /// A product group in the group tree (ParentGuid, Level, FullCode). The same object is the
    /// receiver of the ProductGroup packets.
    /// </summary>
    [Serializable]
    public class WebPrdGroup : Serializable<WebPrdGroup>, IPrdGroup, IReceiver, IDeliverableEntity
    {
        public short Id { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string Description { get; set; }
        public long Code { get; set; }
        public long FullCode { get; set; }
        public int Level { get; set; }
        public short ParentId { get; set; }
        public Guid? ParentGuid { get; set; }
        public string HtmlFull { get; set; }
        public string HtmlQuick { get; set; }
        public string Pic { get; set; }
        public bool Special { get; set; }
        public string Slug { get; set; }
        public EnProductType Type { get; set; }
        public string TechInfoData { get; set; }
        /// <summary>
        /// The titles of the technical fields of this group, read from TechInfoData on each call.
        /// </summary>
        [XmlIgnore, JsonIgnore]
        public PrdGroupTechnicalInformations TechInfo => PrdGroupTechnicalInformations.FromString(TechInfoData);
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

        public event Func<object, ConnectionEventArgs<WebPrdGroup>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebPrdGroup>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebPrdGroup>, Task> OnSync;
        public event Func<object, ConnectionEventArgs<Guid>, Task> OnDeleteRequest;

        #endregion Events

        #region Generate

        /// <summary>
        /// Packets that ask the other side to save the items. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebPrdGroup> items, int partitionId = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.ProductGroup, (short)PrdGroupActions.SaveRequest, partitionId: partitionId);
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

                return responses.GeneratePackets(PacketType.ProductGroup, (short)PrdGroupActions.SaveResponse);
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
        public static List<Packet> GenerateReadResponse(IEnumerable<WebPrdGroup> items, bool isSync = false)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.ProductGroup, (short)PrdGroupActions.ReadResponse, isSync: isSync);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Packets that ask the other side to delete these groups, carried whole for a station that
        /// needs more than their Guids (the web shop).
        /// </summary>
        public static List<Packet> GenerateDeleteRequest(IEnumerable<WebPrdGroup> items)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.ProductGroup, (short)PrdGroupActions.Delete);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Packets that ask the other side to delete the groups with these Guids.
        /// </summary>
        public static List<Packet> GenerateDeleteRequest(IEnumerable<Guid> guids)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (guids == null || !guids.Any())
                    throw new NullReferenceException();

                return guids.GeneratePackets(PacketType.ProductGroup, (short)PrdGroupActions.Delete);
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
                return Utilities.GetDisplay((PrdGroupActions)action);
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
                return ((PrdGroupActions)action).ToString();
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
                switch ((PrdGroupActions)pack.PacketActions)
                {
                    case PrdGroupActions.SaveRequest:
                        await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebPrdGroup>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case PrdGroupActions.SaveResponse:
                        await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case PrdGroupActions.ReadResponse:
                        // A synced read response goes to OnSync, any other to OnReadResponse.
                        var args = new ConnectionEventArgs<WebPrdGroup>(pack, connectionUniqueId, connection);
                        if (pack.IsSynced)
                            await Utilities.RaiseEvent(OnSync, this, args, connection.cancellationToken);
                        else
                            await Utilities.RaiseEvent(OnReadResponse, this, args, connection.cancellationToken);
                        break;
                    case PrdGroupActions.Delete:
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
