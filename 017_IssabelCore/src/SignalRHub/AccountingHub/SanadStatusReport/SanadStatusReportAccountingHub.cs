/*
 * Relays a request for sanad status reports from clients of SanadStatusReportClientHub to
 * connections on SanadStatusReportAccountingHub, and returns the resulting list. GetAllAsync on
 * the client hub remembers its caller and calls SanadStatusReportAccountingHub.Server, which
 * broadcasts "OnGetAllItems" with the optional type and status to every accounting connection. An
 * accounting connection replies through GetAllResponse. That call is forwarded to
 * SanadStatusReportClientHub.Server, which sends the list to the remembered caller under the same
 * event name. Each hub reaches the other only through static fields filled by SetServer.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace IssabelCore.SignalRHub.AccountingHub.SanadStatusReport
{

    public class SanadStatusReportAccountingHub : Hub
    {
        /// <summary>
        /// Static copy of Hub.Clients that hides the inherited property. GetAllAsync depends on a
        /// prior SetServer having filled it.
        /// </summary>
        private static IHubCallerClients Clients;
        private static SanadStatusReportAccountingHub _server;
        public static SanadStatusReportAccountingHub Server
        {
            get	
            {
                return _server;	
            }
        }
        private void SetServer(SanadStatusReportAccountingHub value)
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
        /// <summary>
        /// Registering on connect makes Server available as soon as one accounting connection has
        /// opened. The client hub checks for this before forwarding.
        /// </summary>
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
        /// <summary>
        /// Disconnects also refresh Server and the static Clients, as every method here except
        /// GetAllAsync does.
        /// </summary>
        public override async Task OnDisconnectedAsync(Exception exception)
        {
			using var Monitor = new JaegerMonitor();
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
        /// Called by an accounting connection with the report rows. The rows pass unchanged to the
        /// client that made the latest request.
        /// </summary>
        public async Task GetAllResponse(List<WebSanadStatusReport> e)
        {
			try
			{
                SetServer(this);
                if (SanadStatusReportClientHub.Server != null)
					await SanadStatusReportClientHub.Server.GetAllResponse(e);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
        /// <summary>
        /// Broadcasts to all accounting connections. A null asType or status is passed on
        /// unchanged, and the Clients used here is the static copy from the last SetServer.
        /// </summary>
        public async Task GetAllAsync(Document? asType, bool? status, CancellationToken token, string tranName)
        {
			try
			{
				await Clients.All.SendAsync("OnGetAllItems", asType, status, token, tranName);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
	}
    /// <summary>
    /// Client-facing side of the relay. Its connect and disconnect handlers do not register it, so
    /// Server is set only through PingPong or GetAllAsync.
    /// </summary>
    public class SanadStatusReportClientHub : Hub
    {
        private static IHubCallerClients Clients;
        private static IClientProxy _getAllCaller;
        private static SanadStatusReportClientHub _server;
        public static SanadStatusReportClientHub Server
        {
            get
            {
                return _server;
            }
        }
        private void SetServer(SanadStatusReportClientHub value)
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
            using var Monitor = new JaegerMonitor();
            try
            {
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        public async Task GetAllAsync(Document? asType, bool? status, CancellationToken token, string tranName)
        {
			try
			{
                SetServer(this);
                // Stored before forwarding so the reply can reach the requester. A newer
                // GetAllAsync from any client overwrites it.
                _getAllCaller = base.Clients.Caller;
                // If the accounting hub has no registered instance yet, nothing is forwarded and
                // the caller receives no reply.
                if (SanadStatusReportAccountingHub.Server != null)
					await SanadStatusReportAccountingHub.Server.GetAllAsync(asType, status, token, tranName);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
        public async Task GetAllResponse(List<WebSanadStatusReport> e)
        {
			try
			{
				// Null until GetAllAsync has run once; the send then throws and the exception is
				// logged.
				await _getAllCaller.SendAsync("OnGetAllItems", e);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
	}
}
