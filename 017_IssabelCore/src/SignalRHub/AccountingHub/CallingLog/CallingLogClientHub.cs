/*
 * Forms the client-facing end of the calling-log request/response pair. GetAllAsync and GetAsync
 * store the caller's proxy in a static field, then forward the request to
 * CallingLogAccountingHub.Server. When that hub receives an answer, it calls GetAllResponse or
 * GetResponse here, and these send the result to the stored proxy. Only one proxy is kept per
 * operation, so overlapping requests of the same kind from different clients share it, and the
 * answer goes to the last requester. Connecting does not register this instance; Server becomes
 * non-null only after PingPong or a request.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Crm;
using IssabelCore.SignalRHub.AccountingHub;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace IssabelCore.SignalRHub.AccountingHub.CallingLog
{
    public class CallingLogClientHub : Hub
    {
        static IHubCallerClients Clients;
        /// <summary>
        /// GetAllAsync sets this and GetAllResponse reads it. Before the first GetAllAsync it is
        /// null, so GetAllResponse throws and the exception is logged.
        /// </summary>
        static IClientProxy _getAllCaller;
        /// <summary>
        /// Plays the same role for the single-record path: GetAsync sets it and GetResponse reads
        /// it.
        /// </summary>
        static IClientProxy _getCaller;
        static CallingLogClientHub _server;
        public static CallingLogClientHub Server { get { return _server; } }
        private void SetServer(CallingLogClientHub value)
        {
            try
            {
                // Keeps the invocation's client collection in a static so that PingPong and code
                // running on the stored Server can use it.
                Clients = base.Clients;
                _server = value;
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public async Task<bool> PingPong(string message)
        {
            using (JaegerMonitor monitor = new JaegerMonitor("PingPong"))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    SetServer(this);
                    await Clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (System.Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }
                return true;
            }
        }
        public async override Task OnConnectedAsync()
        {
            using (JaegerMonitor monitor = new JaegerMonitor("OnConnectedAsync"))
            {

                try
                {
                    // There is no SetServer here, so connecting alone leaves Server as it was.
                    await base.OnConnectedAsync();


                }
                catch (System.Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }
        }
        public async override Task OnDisconnectedAsync(System.Exception exception)
        {
            using (JaegerMonitor monitor = new JaegerMonitor("OnDisconnectedAsync"))
            {

                try
                {
                    await base.OnDisconnectedAsync(exception);
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }
        public async Task GetAllAsync(CallingLogFilter filter, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // The proxy is stored before the accounting-hub check. It is therefore replaced
                // even when the request is dropped just below.
                _getAllCaller = base.Clients.Caller;
                // If no accounting connection has registered, the request is dropped and the
                // caller gets no reply.
                if (CallingLogAccountingHub.Server == null)
                    return;
                await (CallingLogAccountingHub.Server).GetAllAsync( filter, token ,tranName);
            }
            catch (System.Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }
        public async Task GetAllResponse(List<WebCallingLogReport> e)
        {
            try
            {
                // Sends on the proxy of the latest GetAllAsync caller, not on the connection that
                // invoked this method.
                await _getAllCaller.SendAsync("OnGetAllAsync", e);
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public async Task GetAsync(string uuid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // Kept separate from _getAllCaller, so a list request and a single-record request
                // in flight together do not redirect each other's replies.
                _getCaller = base.Clients.Caller;
                if (CallingLogAccountingHub.Server == null)
                    return;
                await (CallingLogAccountingHub.Server).GetAsync( uuid, token,  tranName);
            }
            catch (System.Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }
        public async Task GetResponse(WebCallingLog e)
        {
            try
            {
                // Routes the record to the latest GetAsync caller.
                await _getCaller.SendAsync("OnGetAsync", e);
            }
            catch (System.Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }
      
    }
}
