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
    /// The stock of one product (PrdGuid) in one depot (AnbarGuid), with the minimum and maximum to
    /// keep there.
    /// </summary>
    [Serializable]
    public class WebPrdAnbarRelation : Serializable<WebPrdAnbarRelation>, IPrdAnbarRelation, IReceiver
    {
        public Guid PrdGuid { get; set; }
        public Guid AnbarGuid { get; set; }
        public decimal Amount { get; set; }
        public decimal Min { get; set; }
        public double Max { get; set; }
        public DateTime Modified { get; set; }

        #region Events

        public event Func<object, ConnectionEventArgs<WebPrdAnbarRelation>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebPrdAnbarRelation>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebPrdAnbarRelation>, Task> OnSync;

        #endregion Events

        #region Generate

        /// <summary>
        /// Packets that ask the other side to save the items. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebPrdAnbarRelation> items, int partitionId = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.PrdAnbarRelation, (short)PrdAnbarRelationActions.SaveRequest, partitionId: partitionId);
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

                return responses.GeneratePackets(PacketType.PrdAnbarRelation, (short)PrdAnbarRelationActions.SaveResponse);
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
        public static List<Packet> GenerateReadResponse(IEnumerable<WebPrdAnbarRelation> items, int partition = 0, bool isSync = false)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.PrdAnbarRelation, (short)PrdAnbarRelationActions.ReadResponse, isSync: isSync, partitionId: partition);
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
                return Utilities.GetDisplay((PrdAnbarRelationActions)action);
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
                return ((PrdAnbarRelationActions)action).ToString();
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
                switch ((PrdAnbarRelationActions)pack.PacketActions)
                {
                    case PrdAnbarRelationActions.SaveRequest:
                        await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebPrdAnbarRelation>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case PrdAnbarRelationActions.SaveResponse:
                        await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case PrdAnbarRelationActions.ReadResponse:
                        // A synced read response goes to OnSync, any other to OnReadResponse.
                        var args = new ConnectionEventArgs<WebPrdAnbarRelation>(pack, connectionUniqueId, connection);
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
