/*
 * Takes note requests from calling connections, remembers who asked, and forwards each request to
 * NoteAccountingHub.Server, which broadcasts it to the connections on that hub. When one of them
 * replies, NoteAccountingHub calls the matching ...ResponseAsync method here through the static
 * Server. That method sends the result to the remembered caller under an On... event name. The
 * static caller fields and Server are the only link between a request and its reply, so a request
 * must run before its response method can deliver anything. Errors are logged and swallowed.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;

namespace IssabelCore.SignalRHub.AccountingHub.Note
{
    public class NoteClientHub : Hub
    {

        /// <summary>
        /// Registered only by PingPong and the request methods, not on connect. Until a caller here
        /// has made a request or a ping, NoteAccountingHub finds this null and drops replies.
        /// </summary>
        private static NoteClientHub _server;
        /// <summary>
        /// Read only by PingPong; the request methods take Clients.Caller from the current
        /// invocation instead.
        /// </summary>
        private static IHubCallerClients _clients;
        /// <summary>
        /// There is one static proxy per operation. A second request of the same kind replaces the
        /// first, so the reply goes to the most recent requester.
        /// </summary>
        private static IClientProxy _getAllByFilterCaller;
        private static IClientProxy _getCaller;
        private static IClientProxy _countNumbersInGroupCaller;
        private static IClientProxy _saveCaller;

        public static NoteClientHub Server
        {
            get
            {
                return _server;
            }
        }


        public void SetServer(NoteClientHub client)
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
        /// Registers this instance and answers the calling connection with PingPongAsync and true.
        /// It returns true even when the send fails.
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
        /// Connect only runs the base handler, so connecting alone does not set Server.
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
        /// Disconnect leaves Server and the stored callers as they were. Failures are written to
        /// WebErrorLog.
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


        #region GetAllByFilter

        /// <summary>
        /// Sends to the proxy stored by GetAllByFilterAsync. Before any such request the field is
        /// null, and the resulting exception is logged.
        /// </summary>
        public async Task GetAllByFilterResponseAsync(List<WebNote> e)
        {
            try
            {
                await _getAllByFilterCaller.SendAsync("OnGetAllByFilterAsync", e);
            }
            catch (Exception er)
            {
                Serilog.Log.Error(er, "");
            }
        }

        /// <summary>
        /// The caller is stored before Server is checked, so the proxy is ready when the reply
        /// comes back. With no accounting hub registered, the request ends here and the caller gets
        /// nothing.
        /// </summary>
        public async Task GetAllByFilterAsync(NoteFilter filter, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getAllByFilterCaller = Clients.Caller;
                if (NoteAccountingHub.Server == null) { return; }
                await NoteAccountingHub.Server.GetAllByFilterAsync(filter, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        #endregion

        #region Get

        public async Task GetResponseAsync(WebNote e)
        {
            try
            {
                // Uses the same event name the accounting hub broadcasts, but here it goes to one
                // caller and carries the result.
                await _getCaller.SendAsync("OnGetAsync", e);
            }
            catch (Exception er)
            {
                Serilog.Log.Error(er, "");
            }
        }

        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getCaller = Clients.Caller;
                if (NoteAccountingHub.Server == null) { return; }
                await NoteAccountingHub.Server.GetAsync(guid, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        #endregion


        #region CountNumbersInGroup

        public async Task CountNumbersInGroupResponseAsync(int e)
        {
            try
            {
                // The count is sent as the int received.
                await _countNumbersInGroupCaller.SendAsync("OnCountNumbersInGroupAsync", e);
            }
            catch (Exception er)
            {
                Serilog.Log.Error(er, "");
            }
        }

        public async Task CountNumbersInGroupAsync(Guid groupGuid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _countNumbersInGroupCaller = Clients.Caller;
                if (NoteAccountingHub.Server == null) { return; }
                await NoteAccountingHub.Server.CountNumbersInGroupAsync(groupGuid, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        #endregion


        #region Save

        public async Task SaveResponseAsync(ReturnedSaveFuncInfo e)
        {
            try
            {
                await _saveCaller.SendAsync("OnSaveAsync", e);
            }
            catch (Exception er)
            {
                Serilog.Log.Error(er, "");
            }
        }

        /// <summary>
        /// The note, retry count, token and tranName are forwarded as given. The outcome later
        /// returns as a ReturnedSaveFuncInfo through SaveResponseAsync.
        /// </summary>
        public async Task SaveAsync(WebNote item, short tryCount, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _saveCaller = Clients.Caller;
                if (NoteAccountingHub.Server == null) { return; }
                await NoteAccountingHub.Server.SaveAsync(item, tryCount, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        #endregion




    }
}
