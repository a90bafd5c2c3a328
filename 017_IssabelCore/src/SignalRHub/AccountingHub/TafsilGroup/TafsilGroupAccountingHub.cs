/*
 * Relays requests for tafsil groups between clients of TafsilGroupClientHub and connections on
 * TafsilGroupAccountingHub, along two parallel paths. GetAllAsync asks for a list filtered by an
 * optional status, broadcasts "OnGetAllItems", and returns through GetAllResponse. GetAsync asks
 * for one group by Guid, broadcasts "OnGetAsync", and returns through GetResponseAsync. On each
 * path the client hub stores the requester in its own static slot, the accounting hub broadcasts
 * through its static Clients, and the reply from an accounting connection is handed back to
 * TafsilGroupClientHub.Server. Both hubs expose the instance that last ran SetServer through a
 * static Server property.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace IssabelCore.SignalRHub.AccountingHub.TafsilGroup
{

    public class TafsilGroupAccountingHub : Hub
    {
        /// <summary>
        /// Hides the inherited Hub.Clients property. GetAllAsync and GetAsync broadcast through
        /// this static copy, which stays null until SetServer has run.
        /// </summary>
        private static IHubCallerClients Clients;
        private static TafsilGroupAccountingHub _server;
        public static TafsilGroupAccountingHub Server
        {
            get	
            {
                return _server;	
            }
        }
        /// <summary>
        /// Captures this invocation's Hub.Clients and publishes the instance, so the client hub can
        /// call in later without a hub context.
        /// </summary>
        private void SetServer(TafsilGroupAccountingHub value)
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
        /// <summary>
        /// Returns true regardless of whether the ping reached the caller; a failed send is only
        /// logged.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using var Monitor = new JaegerMonitor();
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
        public override async Task OnConnectedAsync()
        {
			using var Monitor = new JaegerMonitor();
			try
			{
				SetServer(this);
				await base.OnConnectedAsync();
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
        }
        public override async Task OnDisconnectedAsync(Exception exception)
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
        /// <summary>
        /// List reply from an accounting connection. It is dropped if no client hub instance has
        /// been registered yet.
        /// </summary>
        public async Task GetAllResponse(List<WebTafsilGroup> e)
        {
			try
			{
                SetServer(this);
                if (TafsilGroupClientHub.Server != null)
					await TafsilGroupClientHub.Server.GetAllResponse(e);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
        /// <summary>
        /// Sends the status, which may be null, together with the token and transaction name to
        /// every accounting connection.
        /// </summary>
        public async Task GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
			try
			{
				await Clients.All.SendAsync("OnGetAllItems", status, token, tranName);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
        /// <summary>
        /// Single-item reply, routed on the same terms as GetAllResponse but answered on the
        /// client's "OnGetAsync" path.
        /// </summary>
        public async Task GetResponseAsync(WebTafsilGroup e)
        {
			try
			{
                SetServer(this);
                if (TafsilGroupClientHub.Server != null)
					await TafsilGroupClientHub.Server.GetResponseAsync(e);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
        /// <summary>
        /// Called by TafsilGroupClientHub. If the static Clients is still null, the exception is
        /// caught and logged.
        /// </summary>
        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
			try
			{
				await Clients.All.SendAsync("OnGetAsync", guid, token, tranName);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
	}
    /// <summary>
    /// Client-facing side of the relay. Only PingPong, GetAllAsync and GetAsync register it, so its
    /// connect handler alone leaves Server null.
    /// </summary>
    public class TafsilGroupClientHub : Hub
    {
        private static IHubCallerClients Clients;
        /// <summary>
        /// The list path and the single-item path use separate slots, so a request on one path does
        /// not replace the requester on the other. Each slot still holds only the latest caller of
        /// its kind.
        /// </summary>
        private static IClientProxy _getAllCaller;
        private static IClientProxy _getCaller;
        private static TafsilGroupClientHub _server;
        public static TafsilGroupClientHub Server
        {
            get
            {
                return _server;
            }
        }
        private void SetServer(TafsilGroupClientHub value)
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
            using var Monitor = new JaegerMonitor();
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
        public override async Task OnConnectedAsync()
        {
            using var Monitor = new JaegerMonitor();
            try
            {
                await base.OnConnectedAsync();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public override async Task OnDisconnectedAsync(Exception exception)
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
        public async Task GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
			try
			{
                SetServer(this);
                // Stored before forwarding; a later list request from any client overwrites it.
                _getAllCaller = base.Clients.Caller;
                // If no accounting instance is registered yet, nothing is sent and the caller
                // never receives "OnGetAllItems".
                if (TafsilGroupAccountingHub.Server != null)
					await TafsilGroupAccountingHub.Server.GetAllAsync(status, token, tranName);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
        public async Task GetAllResponse(List<WebTafsilGroup> e)
        {
			try
			{
				// Null before the first GetAllAsync, in which case the send throws and the
				// exception is logged.
				await _getAllCaller.SendAsync("OnGetAllItems", e);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
			try
			{
                SetServer(this);
                // Overwritten by each single-item request, so the reply goes to whichever client
                // asked most recently.
                _getCaller = base.Clients.Caller;
                if (TafsilGroupAccountingHub.Server != null)
					await TafsilGroupAccountingHub.Server.GetAsync(guid, token, tranName);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
        public async Task GetResponseAsync(WebTafsilGroup e)
        {
			try
			{
				// Uses _getCaller, not _getAllCaller, so single-item replies never reach a client
				// that only requested the list.
				await _getCaller.SendAsync("OnGetAsync", e);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
	}
}
