/*
 * Relays an execute-query request from a web connection to the accounting connection of the same
 * department, waits for that side's reply, and returns it to the requesting connection as response
 * packets. A missing accounting connection or a null reply becomes an error response instead of
 * silence. All failures are caught and logged rather than rethrown. One shared instance is exposed
 * through a nested holder class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using ServerHub.Connection;
using Serilog;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;

namespace ServerHub.Dal
{
    public class ClsExecuteQuery
    {
        public async  Task WebExecuteQuery_OnExecuteQueryRequest(object sender, ConnectionEventArgs<ExecuteQueryRequestEventArgs> e)
        {
            using (new PacketParser.Entities.JaegerMonitor("WebExecuteQuery_OnExecuteQueryRequest"))
            {
                try
                {
                    // Requests coming from accounting itself are not relayed; the exception lands
                    // in the catch below and is only logged.
                    if (e.Connection.Source == ENSource.Accounting)
                        throw new NotImplementedException();

                    ClsConnectionData accConnection = ConnectionManager.GetAccountingConnection(e.Connection.DepId);
                    if (accConnection == null)
                    {
                        // The error carries the request's PacketReferenceId so the web side can
                        // match it to its request.
                        await SendResponse(e.ConnectionUniqueId, new ExecuteQueryResponseEventArgs() { Messages = new ReturnedSaveFuncInfo().AddError("نرم افزار حسابداری آفلاین است", "AccOffline"), PacketReferenceId = e.PacketReferenceId });
                        return;
                    }

                    var request = PacketParser.Entities.WebExecuteQuery.GenerateQueryRequest(e.ConnectionData.Single(), e.PacketReferenceId);
                    ExecuteQueryWaiter executeQueryWaiter = new ExecuteQueryWaiter(e.Connection.Context, e.PacketReferenceId, e.Connection.cancellationToken);
                    accConnection.SendPacketAsync(request);
                   
                    // A null reply is replaced by an error response with code ResultIsNull, so the
                    // web side still gets an answer.
                    var response = await executeQueryWaiter.WaiteForExecuteResponseAsync() ?? new ExecuteQueryResponseEventArgs() { PacketReferenceId = e.PacketReferenceId, Messages = new ReturnedSaveFuncInfo().AddError("پاسخی از سمت حسابداری دریافت نشد.", "ResultIsNull") };
                    // The connection is looked up again because it may have closed while waiting;
                    // if it or the request's connection is disposed, or the token is cancelled,
                    // the reply is dropped.
                    ClsConnectionData connection = ConnectionManager.GetConnection(e.Connection.Guid);
                    if ((e?.Connection?.IsDisposed ?? true) || e.Connection.cancellationToken.IsCancellationRequested || (connection?.IsDisposed ?? true))
                        return;

                    List<Packet> dataSetPacket = PacketParser.Entities.WebExecuteQuery.GenerateQueryResponse(response);
                    await connection.SendPacketAsync(dataSetPacket);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        private async Task SendResponse(string connectionUniqueId, ExecuteQueryResponseEventArgs response)
        {
            try
            {
                ClsConnectionData connection = ConnectionManager.GetConnection(connectionUniqueId);
                // A connection that is missing or disposed gets nothing, and any send failure is
                // logged instead of reaching the caller.
                if (connection?.IsDisposed ?? true)
                    return;

                List<Packet> dataSetPacket = PacketParser.Entities.WebExecuteQuery.GenerateQueryResponse(response);
                await connection.SendPacketAsync(dataSetPacket);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public static ClsExecuteQuery QueryInstance => NestedExecuteQuery.Instance;

        private class NestedExecuteQuery
        {
            /// <summary>
            /// Built once by the static initializer of this nested class, which runs on first use
            /// of QueryInstance.
            /// </summary>
            internal static readonly ClsExecuteQuery Instance = new ClsExecuteQuery();
        }
    }
}
