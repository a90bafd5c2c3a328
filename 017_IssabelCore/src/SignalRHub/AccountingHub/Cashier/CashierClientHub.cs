/*
 * Serves as the client-facing side of three cashier lookups: a list by status, one item by guid,
 * and one item by username. Each request method stores the caller's proxy in a static field kept
 * for that operation, then forwards the arguments to CashierAccountingHub.Server. The matching
 * response method later sends the result to the stored proxy. There is one proxy per operation
 * rather than per request, so in concurrent requests of the same kind the answer goes to whichever
 * client asked last. The hub instance and its client collection are also static; PingPong and the
 * request methods set them through SetServer, but connecting does not. Each method catches and
 * logs its own exceptions.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using IssabelCore.SignalRHub.AccountingHub;
using System;
using System.Collections.Generic;
using System.Threading;

namespace IssabelCore.SignalRHub.AccountingHub.Cashier
{
    public class CashierClientHub : Hub
    {
        static IHubCallerClients Clients;
        /// <summary>
        /// Holds the proxy of the most recent GetAllAsync caller; GetAllResponse writes to it.
        /// </summary>
        static IClientProxy _getAllCaller;
        static IClientProxy _getCaller;
        /// <summary>
        /// Holds the proxy of the most recent GetByUsernameAsync caller, used by
        /// GetByUsernameResponseAsync.
        /// </summary>
        static IClientProxy _getByUsernameCaller;
        static CashierClientHub _server;
        public static CashierClientHub Server { get { return _server; } }
        private void SetServer(CashierClientHub value)
        {
            try
            {
                // base.Clients belongs to the current invocation. Copying it into the static makes
                // it reachable from code that runs on the stored Server instance.
                Clients = base.Clients;
                _server = value;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
            }
        }
        public async System.Threading.Tasks.Task<bool> PingPong(string message)
        {
            using (JaegerMonitor monitor = new JaegerMonitor("PingPong"))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {                    
                    SetServer(this);
                    await Clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                    }
                    return true;
            }
        }
        public async override System.Threading.Tasks.Task OnConnectedAsync()
        {
            using (var monitor = new PacketParser.Entities.JaegerMonitor("OnConnectedAsync"))
            {

                try
                {
                    // Connecting does not call SetServer, so Server stays null for a fresh hub
                    // until a ping or a request arrives.
                    await base.OnConnectedAsync();


                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }
        }
        public async override System.Threading.Tasks.Task OnDisconnectedAsync(Exception exception)
        {
            using (var monitor = new PacketParser.Entities.JaegerMonitor("OnDisconnectedAsync"))
            {

                try
                {
                    await base.OnDisconnectedAsync(exception);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }
        /// <summary>
        /// status is passed through unchanged, including null.
        /// </summary>
        public async System.Threading.Tasks.Task GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // Caller is captured before the null check, so even a dropped request replaces the
                // stored proxy.
                _getAllCaller = base.Clients.Caller;
                // If no accounting connection has registered, the request is dropped and the
                // caller gets no reply.
                if (CashierAccountingHub.Server == null)
                    return;
                await (CashierAccountingHub.Server).GetAllAsync( status, token, tranName);
            }
            catch (Exception ee)
            {
                Serilog.Log.Error(ee, "");
            }
           
        }
        public async System.Threading.Tasks.Task GetAllResponse(List<WebCashier> e)
        {
            try
            {
                // The list goes to the latest GetAllAsync caller, whichever connection invokes
                // this response.
                await _getAllCaller.SendAsync("OnGetAllItems", e);
            }
            catch (Exception ee)
            {

                Serilog.Log.Error(ee, "");
            }
        }
        public async System.Threading.Tasks.Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // Captures the proxy used by GetResponse, kept apart from the list and username
                // proxies.
                _getCaller = base.Clients.Caller;
                if (CashierAccountingHub.Server == null)
                    return;
              await  (CashierAccountingHub.Server).GetAsync(guid, token, tranName);
            }
            catch (Exception ee)
            {
                Serilog.Log.Error(ee, "");
            }
            
        }
        public async System.Threading.Tasks.Task GetResponse(WebCashier e)
        {
            try
            {
                // Single-item replies use their own client event, separate from the list event.
                await _getCaller.SendAsync("OnGetItem", e);
            }
            catch (Exception ee)
            {
                Serilog.Log.Error(ee, "");
            }
        }     
        public async System.Threading.Tasks.Task GetByUsernameAsync(string username, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // The username lookup has its own proxy, separate from GetAsync. A guid lookup and
                // a username lookup in flight together therefore do not overwrite each other's
                // target.
                _getByUsernameCaller = base.Clients.Caller;
                if (CashierAccountingHub.Server == null)
                    return ;
               await (CashierAccountingHub.Server).GetByUsernameAsync(username, token, tranName);
            }
            catch (Exception ee)
            {
                Serilog.Log.Error(ee, "");
            }         
        }
        public async System.Threading.Tasks.Task GetByUsernameResponseAsync(WebCashier e)
        {
            try
            {
                // If GetByUsernameAsync has never run, the proxy is null; the resulting exception
                // is caught and logged below.
                await _getByUsernameCaller.SendAsync("OnGetByUsernameAsync", e);
            }
            catch (Exception ee)
            {
              Serilog.Log.Error(ee, "");
            }
        }

    }
   
}
