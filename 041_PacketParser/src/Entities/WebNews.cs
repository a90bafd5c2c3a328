/*
 * Defines a news record that travels as `PacketType.News` packets, with the same request and
 * response flow as the hyperlink entity. The static `Generate*` methods wrap news items, save
 * results or a modification time into packets tagged with `NewsActions` codes. `DataReceived`
 * dispatches incoming packets by that code to awaited events, passing the connection's
 * cancellation token. Once `Dispose` has run, `DataReceived` refuses packets with
 * `ObjectDisposedException`.
 */
using Newtonsoft.Json;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using System.Xml.Serialization;
using static PacketParser.Utilities;
using Jaeger;
namespace PacketParser.Entities
{
    [Serializable]
    public class WebNews : Serializable<WebNews>, INews
    {
        private const int ChunckSizeKB = 100;

        public int Id { get; set; }
        public string Title { get; set; } = "";
        public string QuickText { get; set; } = "";
        public string FullContent { get; set; } = "";
        public string PicUrl { get; set; } = "";
        public string KeyWords { get; set; } = "";
        /// <summary>
        /// Computed on each read from `DateM` and never stored, so only `DateM` needs to be set.
        /// </summary>
        public string DateSh => Calendar.MiladiToCalture(DateM);
        /// <summary>
        /// Defaults to `DateTime.MaxValue` until a real date is assigned.
        /// </summary>
        public DateTime DateM { get; set; } = DateTime.MaxValue;
        public string Category { get; set; } = "";
        public NewsType Type { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        private string _MetaDescription = "";
        /// <summary>
        /// Every assigned value passes through `FixString` before it is stored.
        /// </summary>
        public string MetaDescription { get => _MetaDescription; set { _MetaDescription = value.FixString(); } }
        public Guid Guid { get; set; } = Guid.NewGuid();
        /// <summary>The record's state on the server, which decides the clients it goes to.</summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime Modified { get; set; }
        [XmlIgnore, JsonIgnore]
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// UI-only selection flag, kept out of both XML and JSON serialization.
        /// </summary>
        [XmlIgnore, JsonIgnore]
        public bool Checked { get; set; }
        /// <summary>
        /// Unlike the hyperlink version, failures here are logged and return null instead of being
        /// rethrown.
        /// </summary>
        public static Packet GenerateReadRequest(DateTime modified)
        {
            using var monitor= new JaegerMonitor();
            try
            {
                var Args = new List<string> { ((short)NewsActions.ReadRequest).ToString(), new NewsReadEventArgs() { Modified = modified }.ToString() };
                return new Packet(PacketType.News, 5, null, Args.ToArray(), 0, 1, Guid.NewGuid());
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
        }
        /// <summary>
        /// `isSync` has no default here and must be passed; a null or empty list throws before the
        /// try block and is not logged.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebNews> items, bool isSync)
        {
            if (items == null || items.Count() <= 0)
                throw new NullReferenceException();
            using var monitor= new JaegerMonitor();
            try
            {
                return items?.GeneratePackets(PacketType.News, (short)NewsActions.ReadResponse, isSync: isSync, isReset: true, connectionUniqueId:"");
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
        }
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebNews> news)
        {
            using var monitor= new JaegerMonitor();
            try
            {
                // A null `news` yields null rather than throwing, and there is no empty-list
                // check; generation errors are logged and rethrown.
                return news?.GeneratePackets(PacketType.News, (short)NewsActions.SaveRequest, connectionUniqueId: "");
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }
        }
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using var monitor= new JaegerMonitor();
            try
            {
                // Null `responses` gives null through `?.`; generation errors are logged and
                // rethrown.
                return responses?.GeneratePackets(PacketType.News, (short)NewsActions.SaveResponse, connectionUniqueId: "");
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }
        }
        /// <summary>
        /// `news` is dereferenced without `?.`, and any exception raised in the call is logged and
        /// turned into a null result.
        /// </summary>
        public static List<Packet> GenerateReset(IEnumerable<WebNews> news)
        {
            using var monitor= new JaegerMonitor();
            try
            {
                return news.GeneratePackets(PacketType.News, (short)NewsActions.Reset, isReset:true, connectionUniqueId: "");
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
        }

        /// <summary>
        /// Each event is awaited per packet through `Utilities.RaiseEvent` with the connection's
        /// token.
        /// </summary>
        public event Func<object, NewsReadEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebNews>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebNews>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebNews>, Task> OnSync;

        public string GetPacketActionEnumName(short action)
        {
            try
            {
                return ((NewsActions)action).ToString();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                return $"Error({action})";
            }
        }
        public string GetPacketActionName(short action)
        {
            try
            {
                return ((NewsActions)action).GetDisplay();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                return $"Error({action})";
            }
        }
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            // Checked before the try block, so this exception reaches the caller without being
            // logged.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using var monitor= new JaegerMonitor();
            try
            {
                // Handlers are passed to `RaiseEvent` without a null check, unlike the hyperlink
                // entity's early returns.
                switch ((NewsActions)pack.PacketActions)
                {
                    case NewsActions.SaveRequest:
                        var Args = new ConnectionEventArgs<WebNews>(pack, connectionUniqueId, connection);
                        await Utilities.RaiseEvent(OnSaveRequest, this, Args, connection.cancellationToken);
                        break;

                    case NewsActions.SaveResponse:

                        var Args1 = new SaveResponseEventArgs(pack, connectionUniqueId, connection);
                        await Utilities.RaiseEvent(OnSaveResponse, this, Args1, connection.cancellationToken);
                        break;

                    case NewsActions.ReadRequest:

                        // `Args[1]` is the JSON written by `GenerateReadRequest`; the connection
                        // details are attached after parsing because they are not serialized.
                        var Args2 = Json.FromJson<NewsReadEventArgs>(pack.Args[1]);
                        Args2.ConnectionUniqueId = connectionUniqueId;
                        Args2.Connection = connection;
                        await Utilities.RaiseEvent(OnReadRequest, this, Args2, connection.cancellationToken);
                        break;

                    case NewsActions.ReadResponse:

                        var Args5 = new ConnectionEventArgs<WebNews>(pack, connectionUniqueId, connection);
                        // Synced packets go to `OnSync`, and all other read responses go to
                        // `OnReadResponse`.
                        if (pack.IsSynced)
                            await Utilities.RaiseEvent(OnSync, this, Args5, connection.cancellationToken);
                        else
                         await Utilities.RaiseEvent(OnReadResponse, this, Args5, connection.cancellationToken);

                        break;

                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation from `connection.cancellationToken` is rethrown, while other
                // exceptions are logged and the packet is dropped.
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
        /// <summary>
        /// A second call returns at once; the first marks the instance disposed and clears all five
        /// events.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                if (OnReadRequest != null)
                    OnReadRequest = null;

                if (OnReadResponse != null)
                    OnReadResponse = null;

                if (OnSaveRequest != null)
                    OnSaveRequest = null;

                if (OnSaveResponse != null)
                    OnSaveResponse = null;

                if (OnSync != null)
                    OnSync = null;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
    }
}
