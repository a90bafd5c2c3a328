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
    /// A file kept by the server for an entity (a picture, backup or scanned document) and where it
    /// can be fetched (Url). The same object is the receiver of the File packets: files are saved
    /// whole, or written in parts and then joined by a commit.
    /// </summary>
    [Serializable]
    public class WebFileInfo : Serializable<WebFileInfo>, IFileInfo, IReceiver, IDeliverableEntity
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public short DepId { get; set; }
        public Guid EntityGuid { get; set; }
        public string FileName { get; set; }
        public string SubDirectory { get; set; }
        public FileManagement_Parts Part { get; set; }
        public string FullPath { get; set; }
        public string LocalFullPath { get; set; }
        public string Url { get; set; }
        public string FileVersion { get; set; }
        public long Crc { get; set; }
        public long FileLen { get; set; }
        public byte[] FileContent { get; set; }

        /// <summary>
        /// The file content under its other name; the same bytes as FileContent.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public byte[] Content { get => FileContent; set => FileContent = value; }

        public ENCompressedMode CompressMode { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        #region Events

        public event Func<object, ConnectionEventArgs<WebFileInfo>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebFileInfo>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebFileInfo>, Task> OnSync;
        public event Func<object, ConnectionEventArgs<WebFileInfo>, Task> OnWriteRequest;
        public event Func<object, ConnectionEventArgs<WebFileInfo>, Task> OnWriteResponse;
        public event Func<object, FileCommitRequestEventArgs, Task> OnCommitRequest;
        public event Func<object, ConnectionEventArgs<WebFileInfo>, Task> OnCommitResponse;
        public event Func<object, ConnectionEventArgs<WebFileInfo>, Task> OnDeleteRequest;

        #endregion Events

        #region Generate

        /// <summary>
        /// Packets that ask the other side to save the files (with their content). An empty list throws.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebFileInfo> items, int partitionId = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.File, (short)WebFileInfoCmd.SaveRequest, partitionId: partitionId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Packets that answer a save request with the result of each file.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses, string description = "")
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (responses == null || !responses.Any())
                    throw new NullReferenceException();

                return responses.GeneratePackets(PacketType.File, (short)WebFileInfoCmd.SendSaveResponse, description: description);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Packets that carry one part of each file (FileContent) to be written on the server.
        /// </summary>
        public static List<Packet> GenerateWriteRequest(IEnumerable<WebFileInfo> parts)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (parts == null || !parts.Any())
                    throw new NullReferenceException();

                return parts.GeneratePackets(PacketType.File, (short)WebFileInfoCmd.WriteRequest);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// One answer for all parts of a write request: the three lists are read by index, so the n-th
        /// name, result and message belong together. On success the message is where the part was kept.
        /// </summary>
        public static List<Packet> GenerateWriteResponse(IList<string> fileNames, IList<bool> successes, IList<string> messages)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (fileNames == null || successes == null || messages == null
                    || fileNames.Count != successes.Count || fileNames.Count != messages.Count)
                    throw new ArgumentException("نام فایل ها، نتیجه ها و پیام ها باید هم اندازه باشند");

                var results = fileNames.Select((name, i) => new WebFileInfo
                {
                    FileName = name,
                    Status = successes[i],
                    DeliveryMessage = messages[i],
                    Modified = DateTime.Now
                }).ToList();
                return results.GeneratePackets(PacketType.File, (short)WebFileInfoCmd.SendWriteResponse);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// One packet that asks the server to join the written parts into the file.
        /// </summary>
        public static Packet GenerateCommitRequest(FileCommitRequestEventArgs request)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (request == null)
                    throw new ArgumentNullException(nameof(request));

                var args = new List<string> { ((short)WebFileInfoCmd.CommitRequest).ToString(), request.ToString() };
                return new Packet(PacketType.File, (short)WebFileInfoCmd.CommitRequest, null, args.ToArray(), 0, 1, Guid.NewGuid());
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// The answer to a commit request: whether the file was put together, where it can be fetched
        /// (url) and its checksum. It carries the reference id of the request so the sender can match it.
        /// </summary>
        public static Packet GenerateCommitResponse(long crc, bool success, string message, string fileName, string url, Guid packetReferenceId, Guid fileGuid)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                var result = new WebFileInfo
                {
                    Guid = fileGuid,
                    FileName = fileName,
                    Crc = crc,
                    Url = url,
                    FullPath = url,
                    Status = success,
                    DeliveryMessage = message,
                    Modified = DateTime.Now
                };
                return new List<WebFileInfo> { result }
                    .GeneratePackets(PacketType.File, (short)WebFileInfoCmd.SendCommitResponse, packetRefrenceId: packetReferenceId)
                    .Single();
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
        public static List<Packet> GenerateReadResponse(IEnumerable<WebFileInfo> items, int partition = 0, bool isSync = false)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.File, (short)WebFileInfoCmd.ReadResponse, isSync: isSync, partitionId: partition);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        /// <summary>
        /// Packets that ask the other side to delete these files.
        /// </summary>
        public static List<Packet> GenerateDeleteRequest(IEnumerable<WebFileInfo> items, int partition = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.File, (short)WebFileInfoCmd.DeleteRequest, partitionId: partition);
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
                return Utilities.GetDisplay((WebFileInfoCmd)action);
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
                return ((WebFileInfoCmd)action).ToString();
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
                switch ((WebFileInfoCmd)pack.PacketActions)
                {
                    case WebFileInfoCmd.SaveRequest:
                        await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebFileInfo>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case WebFileInfoCmd.SendSaveResponse:
                        await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case WebFileInfoCmd.ReadResponse:
                        // A synced read response goes to OnSync, any other to OnReadResponse.
                        var args = new ConnectionEventArgs<WebFileInfo>(pack, connectionUniqueId, connection);
                        if (pack.IsSynced)
                            await Utilities.RaiseEvent(OnSync, this, args, connection.cancellationToken);
                        else
                            await Utilities.RaiseEvent(OnReadResponse, this, args, connection.cancellationToken);
                        break;
                    case WebFileInfoCmd.WriteRequest:
                        await Utilities.RaiseEvent(OnWriteRequest, this, new ConnectionEventArgs<WebFileInfo>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case WebFileInfoCmd.SendWriteResponse:
                        await Utilities.RaiseEvent(OnWriteResponse, this, new ConnectionEventArgs<WebFileInfo>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case WebFileInfoCmd.CommitRequest:
                        // Args[1] carries the request written by the matching Generate method.
                        var request = Json.FromJson<FileCommitRequestEventArgs>(pack.Args?.Length > 1 ? pack.Args[1] : null) ?? new FileCommitRequestEventArgs();
                        request.ConnectionUniqueId = connectionUniqueId;
                        request.Connection = connection;
                        request.Part = pack.Part;
                        request.TotalParts = pack.TotalParts;
                        request.PacketReferenceId = pack.PacketReferenceId;
                        await Utilities.RaiseEvent(OnCommitRequest, this, request, connection.cancellationToken);
                        break;
                    case WebFileInfoCmd.SendCommitResponse:
                        await Utilities.RaiseEvent(OnCommitResponse, this, new ConnectionEventArgs<WebFileInfo>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case WebFileInfoCmd.DeleteRequest:
                        await Utilities.RaiseEvent(OnDeleteRequest, this, new ConnectionEventArgs<WebFileInfo>(pack, connectionUniqueId, connection), connection.cancellationToken);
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
                OnCommitRequest = null;
                OnCommitResponse = null;
                OnDeleteRequest = null;
                OnReadResponse = null;
                OnSaveRequest = null;
                OnSaveResponse = null;
                OnSync = null;
                OnWriteRequest = null;
                OnWriteResponse = null;
            }

            base.Dispose(disposing);
        }
    }
}
