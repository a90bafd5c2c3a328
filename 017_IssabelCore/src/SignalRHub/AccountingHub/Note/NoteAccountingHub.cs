/*
 * Relays note queries and saves between callers on NoteClientHub and every connection on this hub.
 * NoteClientHub calls the request methods directly on the static Server. Each one broadcasts an
 * On... event with the same arguments to all connections, using the Clients captured at the last
 * registration. A connection answers by invoking the matching ...ResponseAsync method, which
 * registers itself and hands the result to NoteClientHub.Server. Connect, disconnect, ping and the
 * response calls register the current instance; the broadcast methods do not, since they run
 * outside a hub invocation of their own. Errors are logged and swallowed, so no exception reaches
 * a caller.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Microsoft.AspNetCore.SignalR;

namespace IssabelCore.SignalRHub.AccountingHub.Note
{
    public class NoteAccountingHub : Hub
    {
        /// <summary>
        /// Replaced on every registration, so readers get the instance from the most recent hub
        /// call, which may belong to a different connection than the one now running.
        /// </summary>
        private static NoteAccountingHub _server;
        /// <summary>
        /// Set together with _server. It stays null until a connection has connected or called in,
        /// and a broadcast made before then throws inside the try and is only logged.
        /// </summary>
        private static IHubCallerClients _clients;

        public static NoteAccountingHub Server
        {
            get
            {
                return _server;
            }
        }

        private void SetServer(NoteAccountingHub client)
        {
            try
            {
                _clients = Clients;
                _server = client;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }


        /// <summary>
        /// Answers only the calling connection with PingPongAsync and true. The result is true even
        /// if that send fails.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using JaegerMonitor momitor = new();
            ReturnedSaveFuncInfo res;
            try
            {
                res = new();
                try
                {
                    SetServer(this);
                    await _clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                    res.AddReturnedValue(e, "");
                }
                return true;
            }
            finally
            {

            }
        }


        public override async Task OnConnectedAsync()
        {
            using JaegerMonitor momitor = new();
            try
            {
                SetServer(this);
                await base.OnConnectedAsync();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            finally
            {

            }
        }


        public override async Task OnDisconnectedAsync(Exception exception)
        {
            try
            {
                // The instance is still registered on disconnect, and failures here go to
                // WebErrorLog rather than Serilog.
                SetServer(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "");
            }
        }


        #region GetAllByFilter

        /// <summary>
        /// The filter, token and tranName go out as plain message arguments, so the token is
        /// serialized as data and does not cancel the send.
        /// </summary>
        public async Task GetAllByFilterAsync(NoteFilter filter, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnGetAllByFilterAsync", filter, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            finally
            {
            }
        }

        /// <summary>
        /// Receives the list a connection found. If NoteClientHub has not registered yet, the list
        /// is dropped with no log entry.
        /// </summary>
        public async Task GetAllByFilterResponseAsync(List<WebNote> e)
        {
            try
            {
                SetServer(this);
                if (NoteClientHub.Server == null) { return; }
                await NoteClientHub.Server.GetAllByFilterResponseAsync(e);
            }
            catch (Exception er)
            {
                Serilog.Log.Error(er, "");
            }
            finally
            {
            }
        }

        #endregion

        #region Get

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
            finally
            {
            }
        }

        public async Task GetResponseAsync(WebNote e)
        {
            try
            {
                SetServer(this);
                if (NoteClientHub.Server == null) { return; }
                await NoteClientHub.Server.GetResponseAsync(e);
            }
            catch (Exception er)
            {
                Serilog.Log.Error(er, "");
            }
            finally
            {
            }
        }

        #endregion


        #region CountNumbersInGroup

        /// <summary>
        /// Same broadcast shape as GetAsync, keyed by the group's guid.
        /// </summary>
        public async Task CountNumbersInGroupAsync(Guid groupGuid, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnCountNumbersInGroupAsync", groupGuid, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            finally
            {
            }
        }

        /// <summary>
        /// The count arrives as a plain int and is passed on unchanged; zero is forwarded like any
        /// other value.
        /// </summary>
        public async Task CountNumbersInGroupResponseAsync(int e)
        {
            try
            {
                SetServer(this);
                if (NoteClientHub.Server == null) { return; }
                await NoteClientHub.Server.CountNumbersInGroupResponseAsync(e);
            }
            catch (Exception er)
            {
                Serilog.Log.Error(er, "");
            }
            finally
            {
            }
        }

        #endregion


        #region Save

        public async Task SaveAsync(WebNote item, short tryCount, CancellationToken token, string tranName)
        {
            try
            {
                // tryCount is forwarded untouched, and nothing here retries or checks it.
                await _clients.All.SendAsync("OnSaveAsync", item, tryCount, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            finally
            {

            }
        }

        /// <summary>
        /// The save outcome is forwarded as received, without inspection.
        /// </summary>
        public async Task SaveResponseAsync(ReturnedSaveFuncInfo e)
        {
            try
            {
                SetServer(this);
                if (NoteClientHub.Server == null) { return; }
                await NoteClientHub.Server.SaveResponseAsync(e);
            }
            catch (Exception er)
            {
                Serilog.Log.Error(er, "");
            }
            finally
            {

            }
        }

        #endregion




    }
}
