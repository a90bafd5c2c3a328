/*
 * Relays an execute-query request from a client connection to its department's accounting
 * connection and returns the accounting reply to the caller. The handler builds a request packet
 * from the single connection data item and creates a waiter with the packet reference id before
 * sending. It then awaits the reply and substitutes an error result when none arrives. Before
 * replying, it fetches the caller's connection again and drops the reply if that connection or its
 * token is gone. Callers reach the handler through one shared, lazily created instance.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    public class ClsExecuteQuery
    {
        public static ClsExecuteQuery QueryInstance
        {
            get { return NestedExecuteQuery.Instance; }
        }

        public async Task WebExecuteQuery_OnExecuteQueryRequest(object sender, ConnectionEventArgs<ExecuteQueryRequestEventArgs> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // Web-source connections are rejected; the catch below only logs this, so such
                    // a caller gets no reply at all.
                    if (e.Connection.Source == ENSource.Web) throw new NotSupportedException();
                    var accConn = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);
                    if (accConn == null)
                    {
                        // With no accounting connection, the caller gets an immediate error result
                        // that carries the original packet reference id.
                        await SendResponse(e.ConnectionUniqueId, new ExecuteQueryResponseEventArgs
                        {
                            Messages = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo(ReturnedState.Error, "نرم افزار حسابداری آفلاین است"),
                            PacketReferenceId = e.PacketReferenceId
                        });
                        return;
                    }

                    // Single() throws unless ConnectionData holds exactly one item, and the catch
                    // only logs it.
                    var queryReq = WebExecuteQuery.GenerateQueryRequest(e.ConnectionData.Single(), e.PacketReferenceId);
                    // Created before the send, so it already exists by the time a reply can come
                    // back.
                    using (var waiter = new ExecuteQueryWaiter(e.Connection.Context,
                                                               e.PacketReferenceId,
                                                               e.Connection.cancellationToken))
                    {
                        // Not awaited; the reply arrives through the waiter instead.
                        accConn.SendPacketAsync(queryReq, Priority.High);
                        var responseData = await waiter.WaiteForExecuteResponseAsync();
                        // A null result becomes an error response, so the caller still gets an
                        // answer.
                        if (responseData == null) responseData = new ExecuteQueryResponseEventArgs
                        {
                            PacketReferenceId = e.PacketReferenceId,
                            Messages = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo(ReturnedState.Error, "پاسخی از سمت حسابداری دریافت نشد.")
                        };
                        // Looked up again by Guid because the caller may have disconnected during
                        // the wait.
                        var connInfo = ConnectionManager.Instance.GetConnection(e.Connection.Guid);
                        if (e?.Connection?.IsDisposed ?? true) return;
                        if (e.Connection.cancellationToken.IsCancellationRequested) return;
                        if (connInfo?.IsDisposed ?? true) return;
                        var response = WebExecuteQuery.GenerateQueryResponse(responseData);
                        await connInfo.SendPacketAsync(response, Priority.High);
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }

            }
        }
        /// <summary>
        /// A missing or disposed connection silently drops the reply, and send failures are only
        /// logged.
        /// </summary>
        private async Task SendResponse(string connectionUniqueId, ExecuteQueryResponseEventArgs response)
        {
            try
            {
                var conn = ConnectionManager.Instance.GetConnection(connectionUniqueId);
                if (conn?.IsDisposed ?? true) return;
                await conn.SendPacketAsync(WebExecuteQuery.GenerateQueryResponse(response), Priority.High);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private class NestedExecuteQuery
        {
            /// <summary>
            /// The empty static constructor defers creating Instance until this nested class is
            /// first touched.
            /// </summary>
            static NestedExecuteQuery() { }
            internal static readonly ClsExecuteQuery Instance = new ClsExecuteQuery();
        }
    }
}
