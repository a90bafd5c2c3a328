   /*
    * Relays note-group requests between two SignalR hubs. Request methods such as GetAllAsync,
    * GetAsync, CheckNameAsync and SaveAsync broadcast their arguments to every client connected to
    * this hub. The matching ...ResponseAsync methods are invoked by a connected client and pass
    * the result on to NoteGroupClientHub.Server. SetServer keeps the latest hub instance and that
    * instance's Clients in static fields, and it runs from PingPong, the connection events and
    * each response method. Broadcasts go through the static _clients, so one of those calls must
    * run first; every method catches its own exceptions and logs them.
    */
   using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.Note
{
    public class NoteGroupAccountingHub : Hub
    {
        /// <summary>
        /// Static so that other hubs can reach this hub through Server. It holds whichever instance
        /// last ran SetServer and stays null until then.
        /// </summary>
        private static NoteGroupAccountingHub _server;
        public static NoteGroupAccountingHub Server { get { return _server; } }

        /// <summary>
        /// Shared by all instances, because the request methods read it without calling SetServer
        /// themselves. It holds the Clients of the last instance that did call SetServer.
        /// </summary>
        private static IHubCallerClients _clients;
        /// <summary>
        /// Both statics are overwritten on every call, so the last hub instance to run it wins.
        /// </summary>
        private void SetServer(NoteGroupAccountingHub client)
        {
            try
            {
                _clients = base.Clients;
                _server = client;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// Replies "PingPongAsync" with true to the calling connection only. It returns true even
        /// when the send failed, because the caught error is only logged and added to a local
        /// result.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using var monitor = new JaegerMonitor("PingPong");
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Runs before the send so that _clients is set even on the very first ping.
                SetServer(this);
                await _clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            return true;
        }

        public override async Task OnConnectedAsync()
        {
            using var monitor = new JaegerMonitor("OnConnectedAsync");
            try
            {
                // Registering on connect makes Server and _clients usable as soon as any client
                // connects.
                SetServer(this);
                await base.OnConnectedAsync();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        public override async Task OnDisconnectedAsync(Exception exception)
        {
            try
            {
                SetServer(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                // Unlike the other handlers, failures here go to WebErrorLog rather than Serilog.
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>
        /// The token and tranName are sent to every connected client as message arguments; the
        /// token does not cancel the send itself. If no SetServer call has run yet, _clients is
        /// null and the resulting exception is only logged.
        /// </summary>
        public async Task GetAllAsync(CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnGetAllAsync", token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        public async Task GetAllResponseAsync(List<WebNoteGroup> e)
        {
            try
            {
                // Refreshes the statics, then forwards only if the client hub has registered;
                // otherwise the result is dropped without a log entry.
                SetServer(this);
                if (NoteGroupClientHub.Server == null)
                    return;
                await NoteGroupClientHub.Server.GetAllResponseAsync(e);
            }
            catch (Exception e1)
            {
                Serilog.Log.Error(e1, "");
            }
        }

        public async Task CountGroupChildsAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnCountGroupChildsAsync", guid,token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        public async Task CountGroupChildsResponseAsync(int e)
        {
            try
            {
                SetServer(this);
                if (NoteGroupClientHub.Server == null)
                    return;
                await NoteGroupClientHub.Server.CountGroupChildsResponseAsync(e);
            }
            catch (Exception e1)
            {
                Serilog.Log.Error(e1, "");
            }
        }

        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnGetAsync", guid, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        public async Task GetResponseAsync(WebNoteGroup e)
        {
            try
            {
                SetServer(this);
                if (NoteGroupClientHub.Server == null)
                    return;
                await NoteGroupClientHub.Server.GetResponseAsync(e);
            }
            catch (Exception e1)
            {
                Serilog.Log.Error(e1, "");
            }
        }

        public async Task GetAllByGuidAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnGetAllByGuidAsync", guid, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        public async Task GetAllByGuidResponseAsync(List<WebNoteGroup> e)
        {
            try
            {
                SetServer(this);
                if (NoteGroupClientHub.Server == null)
                    return;
                await NoteGroupClientHub.Server.GetAllByGuidResponseAsync(e);
            }
            catch (Exception e1)
            {
                Serilog.Log.Error(e1, "");
            }
        }

        public async Task CheckNameAsync(Guid guid, string name, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnCheckNameAsync", guid, name, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        public async Task CheckNameResponseAsync(WebNoteGroup e)
        {
            try
            {
                SetServer(this);
                if (NoteGroupClientHub.Server == null)
                    return;
                await NoteGroupClientHub.Server.CheckNameResponseAsync(e);
            }
            catch (Exception e1)
            {
                Serilog.Log.Error(e1, "");
            }
        }

        /// <summary>
        /// tryCount is passed through unchanged, together with the item, to the clients'
        /// "OnSaveAsync" handler.
        /// </summary>
        public async Task SaveAsync(WebNoteGroup item, short tryCount, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnSaveAsync",item,tryCount, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        /// <summary>
        /// The save outcome arrives as a ReturnedSaveFuncInfo and is passed on as-is to the client
        /// hub.
        /// </summary>
        public async Task SaveResponseAsync(ReturnedSaveFuncInfo e)
        {
            try
            {
                SetServer(this);
                if (NoteGroupClientHub.Server == null)
                    return;
                await NoteGroupClientHub.Server.SaveResponseAsync(e);
            }
            catch (Exception e1)
            {
                Serilog.Log.Error(e1, "");
            }
        }
    }
}
