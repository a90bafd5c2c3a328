using Newtonsoft.Json;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    /// <summary>
    /// The receiver of the Note packets: the notes (reminders) a client saves on the server and the
    /// server sends back to the clients of the company.
    /// </summary>
    public partial class WebNote : IReceiver
    {
        public event Func<object, ConnectionEventArgs<WebNote>, Task> OnSaveRequest;
        public event Func<object, ConnectionEventArgs<WebNote>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebNote>, Task> OnSync;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;

        /// <summary>
        /// Excluded from XML and JSON so a disposed state never travels with the record.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Packets that ask the other side to save the notes. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebNote> items, int partitionId = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();
                return items.GeneratePackets(PacketType.Note, (short)NoteActions.SaveRequest, partitionId: partitionId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Packets that answer a save request with the result of each note.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (responses == null || !responses.Any())
                    throw new NullReferenceException();
                return responses.GeneratePackets(PacketType.Note, (short)NoteActions.SaveResponse);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Packets that carry the notes of one partition to the other side; isSync marks them as
        /// part of a sync. A failure is logged and gives null.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebNote> items, bool isSync, int partitionId = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();
                return items.GeneratePackets(PacketType.Note, (short)NoteActions.ReadResponse, isSync: isSync, partitionId: partitionId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public string GetPacketActionName(short action)
        {
            try
            {
                return Utilities.GetDisplay((NoteActions)action);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        public string GetPacketActionEnumName(short action)
        {
            // An undefined number gives the number itself as text.
            return ((NoteActions)action).ToString();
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
                switch ((NoteActions)pack.PacketActions)
                {
                    case NoteActions.SaveRequest:
                        if (OnSaveRequest != null)
                            await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebNote>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case NoteActions.SaveResponse:
                        if (OnSaveResponse != null)
                            await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case NoteActions.ReadResponse:
                        // A synced read response goes to OnSync, any other to OnReadResponse.
                        var args = new ConnectionEventArgs<WebNote>(pack, connectionUniqueId, connection);
                        if (pack.IsSynced)
                        {
                            if (OnSync != null)
                                await Utilities.RaiseEvent(OnSync, this, args, connection.cancellationToken);
                        }
                        else if (OnReadResponse != null)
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
        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            OnSaveRequest = null;
            OnReadResponse = null;
            OnSync = null;
            OnSaveResponse = null;
        }
    }
}
