using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// One grouped error (see IErrorLogSum). The same object is the receiver of the ErrorHandleSum
    /// packets and raises one event per ErrorLogSumActions action.
    /// </summary>
    [Serializable]
    public class WebErrorLogSum : Serializable<WebErrorLogSum>, IErrorLogSum, IReceiver
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public short DepId { get; set; }
        public int HashAll { get; set; }
        public ENSource Source { get; set; }
        public string Version { get; set; }
        public string ClassName { get; set; }
        public string FuncName { get; set; }
        public short Status { get; set; }
        public string ExceptionType { get; set; }
        public string ExceptionMessage { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// How many times the error happened.
        /// </summary>
        public int Count { get; set; }
        public DateTime FirstLogTime { get; set; }
        [DefaultValue(Priority.Normal)]
        public Priority Priority { get; set; }
        /// <summary>
        /// The occurrences of the error, when they were asked for.
        /// </summary>
        public List<WebErrorLog> Errors { get; set; }
        public List<WebErrorStateChanges> StateChanges { get; set; }

        #region Events

        /// <summary>Someone asks for the grouped errors (ReadRequest or ReadByModifiedRequest).</summary>
        public event Func<object, ErrorLogSumEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebErrorLogSum>, Task> OnReadResponse;
        /// <summary>New grouped errors were reported.</summary>
        public event Func<object, ConnectionEventArgs<WebErrorLogSum>, Task> OnNewError;

        #endregion Events

        #region Generate

        /// <summary>
        /// Packets that answer a read request with the errors. A failure is logged and gives null.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<IErrorLogSum> items)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null)
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.ErrorHandleSum, (short)ErrorLogSumActions.ReadResponse);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Packets that report new errors. A failure is logged and gives null.
        /// </summary>
        public static List<Packet> GenerateNewError(IEnumerable<IErrorLogSum> items)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.ErrorHandleSum, (short)ErrorLogSumActions.NewError);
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
                return ((ErrorLogSumActions)action).GetDisplay();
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
                return ((ErrorLogSumActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        /// <summary>
        /// Raises the event that matches the packet action; actions without an event are ignored.
        /// A read request carries its ErrorLogSumEventArgs as JSON in Args[1].
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                switch ((ErrorLogSumActions)pack.PacketActions)
                {
                    case ErrorLogSumActions.ReadRequest:
                    case ErrorLogSumActions.ReadByModifiedRequest:
                        var readArgs = (pack.Args?.Length > 1 ? Json.FromJson<ErrorLogSumEventArgs>(pack.Args[1]) : null) ?? new ErrorLogSumEventArgs();
                        readArgs.ConnectionUniqueId = connectionUniqueId;
                        readArgs.Connection = connection;
                        readArgs.PacketReferenceId = pack.PacketReferenceId;
                        await Utilities.RaiseEvent(OnReadRequest, this, readArgs, connection.cancellationToken);
                        break;
                    case ErrorLogSumActions.ReadResponse:
                        await Utilities.RaiseEvent(OnReadResponse, this, new ConnectionEventArgs<WebErrorLogSum>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case ErrorLogSumActions.NewError:
                        await Utilities.RaiseEvent(OnNewError, this, new ConnectionEventArgs<WebErrorLogSum>(pack, connectionUniqueId, connection), connection.cancellationToken);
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
                OnNewError = null;
            }

            base.Dispose(disposing);
        }
    }
}
