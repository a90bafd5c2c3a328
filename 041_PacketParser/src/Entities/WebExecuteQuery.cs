using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// Receiver of the ExecuteQuery packets: a web client asks (through the server) the accounting
    /// side to run a query, and the answer comes back with the same PacketReferenceId.
    /// </summary>
    public class WebExecuteQuery : IReceiver, IDisposable
    {
        public bool IsDisposed { get; private set; }

        public event Func<object, ConnectionEventArgs<ExecuteQueryRequestEventArgs>, Task> OnExecuteQueryRequest;
        public event Func<object, ConnectionEventArgs<ExecuteQueryResponseEventArgs>, Task> OnExecuteQueryResponse;

        /// <summary>
        /// The packet that asks for the query; both the packet and the request carry
        /// packetReferenceId, so the answer can be matched to it.
        /// </summary>
        public static Packet GenerateQueryRequest(ExecuteQueryRequestEventArgs request, Guid packetReferenceId)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (request == null)
                    throw new ArgumentNullException(nameof(request));

                request.PacketReferenceId = packetReferenceId;
                return new List<ExecuteQueryRequestEventArgs> { request }
                    .GeneratePackets(PacketType.ExecuteQuery, (short)ExecuteQueryActions.QueryRequest, packetRefrenceId: packetReferenceId, isMultiPacket: false)[0];
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// The packets of the answer, under the PacketReferenceId of the request it answers.
        /// </summary>
        public static List<Packet> GenerateQueryResponse(ExecuteQueryResponseEventArgs e)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (e == null)
                    throw new ArgumentNullException(nameof(e));

                return new List<ExecuteQueryResponseEventArgs> { e }
                    .GeneratePackets(PacketType.ExecuteQuery, (short)ExecuteQueryActions.QueryResponse, packetRefrenceId: e.PacketReferenceId, isMultiPacket: false);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        public string GetPacketActionName(short action)
        {
            try
            {
                return ((ExecuteQueryActions)action).GetDisplay();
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
                return ((ExecuteQueryActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        /// <summary>
        /// Raises the event that matches the packet action; other actions are ignored.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                switch ((ExecuteQueryActions)pack.PacketActions)
                {
                    case ExecuteQueryActions.QueryRequest:
                        await Utilities.RaiseEvent(OnExecuteQueryRequest, this, new ConnectionEventArgs<ExecuteQueryRequestEventArgs>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case ExecuteQueryActions.QueryResponse:
                        await Utilities.RaiseEvent(OnExecuteQueryResponse, this, new ConnectionEventArgs<ExecuteQueryResponseEventArgs>(pack, connectionUniqueId, connection), connection.cancellationToken);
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
            if (IsDisposed)
                return;
            IsDisposed = true;
            OnExecuteQueryRequest = null;
            OnExecuteQueryResponse = null;
        }
    }
}
