/*
 * Relays calling-log requests between the client-facing CallingLogClientHub and the connections on
 * this hub. A request arrives through CallingLogClientHub, which calls GetAllAsync or GetAsync on
 * the static Server instance here. Those methods broadcast the arguments to every connection of
 * this hub. A connection answers by invoking GetAllResponseAsync or GetResponseAsync, which pass
 * the result back through CallingLogClientHub.Server to the client that asked. Both the hub
 * instance and its client collection live in static fields, so forwarding works only after some
 * call here has run SetServer.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Crm;
using IssabelCore.SignalRHub.AccountingHub;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.CallingLog
{
    public class CallingLogAccountingHub : Hub
    {
        /// <summary>
        /// Shared by all instances of this hub. SetServer writes it, and GetAllAsync and GetAsync
        /// read it when they run on the stored instance.
        /// </summary>
        static IHubCallerClients Clients;
        static CallingLogAccountingHub _server;
        public static CallingLogAccountingHub Server { get { return _server; } }
        /// <summary>
        /// Copies this instance's client collection and the instance itself into the statics. Each
        /// later call overwrites both, so the last connection to touch the hub is the one other
        /// code reaches through Server.
        /// </summary>
        private void SetServer(CallingLogAccountingHub value)
        {
            try
            {
                Clients = base.Clients;
                _server = value;
            }
            catch (Exception ex)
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
                    // A ping also registers the instance, so Server is set even when no connect
                    // event has run on this instance.
                    SetServer(this);
                  await  Clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    ret.AddReturnedValue(exception:ex);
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
                    // Registering on connect means Server is usually set as soon as any connection
                    // arrives.
                    SetServer(this);
                    await base.OnConnectedAsync();


                }
                catch (Exception ex)
                {

                    Serilog.Log.Error(ex, "");
                }
            }
        }
        public async override Task OnDisconnectedAsync(Exception exception)
        {
            using (JaegerMonitor monitor = new JaegerMonitor("OnDisconnectedAsync"))
            {

                try
                {
                    SetServer(this);
                    await base.OnDisconnectedAsync(exception);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }

        public async Task GetAllResponseAsync(List<WebCallingLogReport> e)
        {
            try
            {
                SetServer(this);
                // If the client hub has never registered, the result is dropped without raising an
                // error.
                if (CallingLogClientHub.Server == null)
                    return;
                await (CallingLogClientHub.Server).GetAllResponse(e);

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public async Task GetAllAsync(CallingLogFilter filter, CancellationToken token, string tranName)
        {
            try
            {
             // There is no SetServer call here because CallingLogClientHub calls this method on
             // the stored Server. It relies on the static Clients captured by an earlier call.
             await   (Clients).All.SendAsync("OnGetAllIAsync", filter, token, tranName);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            
        }
        public async Task GetResponseAsync(WebCallingLog e)
        {
            try
            {
                SetServer(this);
                if (CallingLogClientHub.Server == null)
                    return;
                // Hands the single record back to the client hub, which sends it to whoever last
                // called its GetAsync.
                await (CallingLogClientHub.Server).GetResponse(e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public async Task GetAsync(string uuid, CancellationToken token, string tranName)
        {
            try
            {
                // Uses the same broadcast pattern as GetAllAsync, carrying the uuid of the one
                // record wanted.
                await (Clients).All.SendAsync("OnGetAsync", uuid, token, tranName);

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }
      
    }
}
