/*
 * Takes note group requests from calling connections, stores the caller for each of six
 * operations, and forwards the request to NoteGroupAccountingHub.Server. The matching
 * ...ResponseAsync method sends a result back to the stored caller under an On... event. A
 * response can therefore be delivered only after its request has run. Server and the caller
 * proxies are static and hold the most recent values, so overlapping requests of one kind share a
 * single reply target. When NoteGroupAccountingHub.Server is null, the request ends silently and
 * the caller never gets an answer. Errors are logged and swallowed.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace IssabelCore.SignalRHub.AccountingHub.Note
{
    public class NoteGroupClientHub : Hub
    {
        /// <summary>
        /// Set only through SetServer, which runs from PingPong and the request methods. Connecting
        /// or disconnecting does not change it.
        /// </summary>
        private static NoteGroupClientHub _server;
        /// <summary>
        /// Read only by PingPong's reply; the request methods take Clients.Caller from the current
        /// invocation.
        /// </summary>
        private static IHubCallerClients _clients;
        /// <summary>
        /// Each proxy is written by its request method and read by its response method. Before the
        /// first request of a kind it is null, and the response send throws into the log.
        /// </summary>
        private static IClientProxy _getAllCaller;
        private static IClientProxy _countGroupChildsCaller;
        private static IClientProxy _getCaller;
        private static IClientProxy _getAllByGuidCaller;
        private static IClientProxy _checkNameCaller;
        private static IClientProxy _saveCaller;

        public static NoteGroupClientHub Server
        {
            get
            {
                return _server;
            }
        }


        /// <summary>
        /// Public, unlike the private SetServer of the accounting hubs. It overwrites both statics
        /// in one step so they come from the same call.
        /// </summary>
        public void SetServer(NoteGroupClientHub client)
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
        /// Registers this instance and replies PingPongAsync true to the calling connection alone.
        /// The return value is true even when the send fails.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using JaegerMonitor monitor = new();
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


        /// <summary>
        /// Only the base handler runs, so a connection that never pings or requests leaves Server
        /// unset.
        /// </summary>
        public override async Task OnConnectedAsync()
        {
            using JaegerMonitor monitor = new();
            try
            {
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


        /// <summary>
        /// Disconnect keeps the stored callers. A later response can still be sent to a proxy whose
        /// connection has gone.
        /// </summary>
        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using JaegerMonitor monitor = new();
            try
            {
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "");
            }
            finally
            {

            }
        }


        #region GetAll

        /// <summary>
        /// The list is sent as received, so an empty list reaches the caller as an empty result.
        /// </summary>
        public async Task GetAllResponseAsync(List<WebNoteGroup> e)
        {
            try
            {
                await _getAllCaller.SendAsync("OnGetAllAsync", e);
            }
            catch (Exception er)
            {
                Serilog.Log.Error(er, "");
            }
            finally
            {
            }
        }

        /// <summary>
        /// Takes no key, only the token and tranName. The stored caller is the only reply target.
        /// </summary>
        public async Task GetAllAsync(CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getAllCaller = Clients.Caller;
                if (NoteGroupAccountingHub.Server == null) { return; }
                await NoteGroupAccountingHub.Server.GetAllAsync(token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            finally
            {
            }
        }

        #endregion


        #region CountGroupChilds

        /// <summary>
        /// The child count is forwarded as the int received.
        /// </summary>
        public async Task CountGroupChildsResponseAsync(int e)
        {
            try
            {
                await _countGroupChildsCaller.SendAsync("OnCountGroupChildsAsync", e);
            }
            catch (Exception er)
            {
                Serilog.Log.Error(er, "");
            }
            finally
            {
            }
        }

        /// <summary>
        /// The caller is stored before the null check, so the proxy stays set even when the request
        /// is dropped.
        /// </summary>
        public async Task CountGroupChildsAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _countGroupChildsCaller = Clients.Caller;
                if (NoteGroupAccountingHub.Server == null) { return; }
                await NoteGroupAccountingHub.Server.CountGroupChildsAsync(guid, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            finally
            {
            }
        }

        #endregion

        #region Get

        public async Task GetResponseAsync(WebNoteGroup e)
        {
            try
            {
                // Sends a single group to the caller that ran GetAsync most recently.
                await _getCaller.SendAsync("OnGetAsync", e);
            }
            catch (Exception er)
            {
                Serilog.Log.Error(er, "");
            }
            finally
            {
            }
        }

        /// <summary>
        /// Same order as the other requests: register, store the caller, then forward only if
        /// NoteGroupAccountingHub.Server exists.
        /// </summary>
        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getCaller = Clients.Caller;
                if (NoteGroupAccountingHub.Server == null) { return; }
                await NoteGroupAccountingHub.Server.GetAsync(guid, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            finally
            {
            }
        }

        #endregion


        #region GetAllByGuid

        public async Task GetAllByGuidResponseAsync(List<WebNoteGroup> e)
        {
            try
            {
                // Sends under OnGetAllAsync, the same event name as GetAllResponseAsync. A
                // caller's handler for that event receives lists from both operations and cannot
                // tell them apart by name.
                await _getAllByGuidCaller.SendAsync("OnGetAllAsync", e);
            }
            catch (Exception er)
            {
                Serilog.Log.Error(er, "");
            }
            finally
            {
            }
        }

        /// <summary>
        /// The guid is forwarded unchanged. The reply is routed through _getAllByGuidCaller, not
        /// _getAllCaller, even though both use the same event name.
        /// </summary>
        public async Task GetAllByGuidAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getAllByGuidCaller = Clients.Caller;
                if (NoteGroupAccountingHub.Server == null) { return; }
                await NoteGroupAccountingHub.Server.GetAllByGuidAsync(guid, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            finally
            {
            }
        }

        #endregion

        #region CheckName

        public async Task CheckNameResponseAsync(WebNoteGroup e)
        {
            try
            {
                // The result is a WebNoteGroup and is sent to the caller as received.
                await _checkNameCaller.SendAsync("OnCheckNameAsync", e);
            }
            catch (Exception er)
            {
                Serilog.Log.Error(er, "");
            }
            finally
            {
            }
        }

        /// <summary>
        /// The guid and name are passed along unchanged; nothing here validates them.
        /// </summary>
        public async Task CheckNameAsync(Guid guid, string name, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _checkNameCaller = Clients.Caller;
                if (NoteGroupAccountingHub.Server == null) { return; }
                await NoteGroupAccountingHub.Server.CheckNameAsync(guid, name, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            finally
            {
            }
        }

        #endregion

        #region Save

        public async Task SaveResponseAsync(ReturnedSaveFuncInfo e)
        {
            try
            {
                // Delivers the save outcome to the caller stored by SaveAsync. With no save
                // request yet, the send throws and is logged.
                await _saveCaller.SendAsync("OnSaveAsync", e);
            }
            catch (Exception er)
            {
                Serilog.Log.Error(er, "");
            }
            finally
            {
            }
        }

        /// <summary>
        /// The group, retry count, token and tranName go to NoteGroupAccountingHub as given.
        /// Nothing here retries or checks tryCount.
        /// </summary>
        public async Task SaveAsync(WebNoteGroup item, short tryCount, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _saveCaller = Clients.Caller;
                if (NoteGroupAccountingHub.Server == null) { return; }
                await NoteGroupAccountingHub.Server.SaveAsync(item, tryCount, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            finally
            {

            }
        }

        #endregion

    }
}
