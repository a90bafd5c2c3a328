/*
 * Sends a query request through the cache bound to a context id and waits for the reply that
 * matches its packet reference id. The waiter is created before the request goes out, and it is
 * disposed once the reply arrives or an exception ends the wait. Any failure is logged and turned
 * into a reply that carries an error message, so callers check Messages.HasError instead of
 * catching.
 */
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public class ExecuteQueryBusiness : PacketParser.Entities.Interfaces.IHasContext
    {
        public string ContextGuid { get; set; }

        public ExecuteQueryBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static async Task<ExecuteQueryResponseEventArgs> GetQueryResponseAsync(string contextGuid, ExecuteQueryRequestEventArgs queryRequest, CancellationToken token, int timeOutMiliSeconds = 30000)
        {
            try
            {
                ClsCache currentCache = ClsCache.GetCache(contextGuid);
                var Context = currentCache.Context;

                // The same PacketReferenceId is given to both the waiter and the outgoing packet,
                // and this shared id is what pairs the reply with this request.
                using (ExecuteQueryWaiter waiter = new ExecuteQueryWaiter(Context, queryRequest.PacketReferenceId, token, timeOutMiliSeconds))
                {
                    currentCache.SendData(PacketParser.Entities.WebExecuteQuery.GenerateQueryRequest(queryRequest, queryRequest.PacketReferenceId), PacketParser.Entities.Priority.Low);

                    var ExecuteQueryResponseEventArgs = await waiter.WaiteForExecuteResponseAsync();
                    return ExecuteQueryResponseEventArgs;
                }
            }
            catch (Exception eX)
            {
                Log.Error(eX, "");
                // The reference id is copied into the error reply so that it still matches the
                // request.
                return new ExecuteQueryResponseEventArgs() { Messages = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo().AddError(PacketParser.Entities.EnSystem.General, "خطا در ارسال کوئری به سرور\r\n " + eX.Message), PacketReferenceId = queryRequest.PacketReferenceId };
            }
        }
    }
}
