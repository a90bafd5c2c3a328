/*
 * Relays a print request for a document from clients of SanadPrintClientHub to connections on
 * SanadPrintAccountingHub, and carries the answer back. GetAsync on the client hub stores the
 * caller, then calls SanadPrintAccountingHub.Server, which broadcasts "OnGetItem" to all
 * accounting connections. One of those connections answers through GetResponse, and
 * SanadPrintClientHub.Server passes the answer to the stored caller as "OnGetItem". Each hub keeps
 * a static Server instance and a static Clients copy, both set by SetServer, so the other hub can
 * call into it.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace IssabelCore.SignalRHub.AccountingHub.SanadPrint
{

    public class SanadPrintAccountingHub : Hub
    {
        /// <summary>
        /// Hides the inherited Hub.Clients property, so an unqualified Clients in this class reads
        /// this static copy. The copy is null until SetServer has run.
        /// </summary>
        private static IHubCallerClients Clients;
        private static SanadPrintAccountingHub _server;
        public static SanadPrintAccountingHub Server
        {
            get	
            {
                return _server;	
            }
        }
        /// <summary>
        /// Copies this invocation's Hub.Clients into the static field and publishes the instance.
        /// SanadPrintClientHub can then broadcast through it later, without a hub context of its
        /// own.
        /// </summary>
        private void SetServer(SanadPrintAccountingHub value)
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
        /// SetServer must run before the send, because the send goes through the static Clients.
        /// Returns true even when the send fails.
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
        /// Invoked by SanadPrintClientHub, not by a connection on this hub. If no call has filled
        /// the static Clients yet, the null access is caught and logged.
        /// </summary>
        public async Task GetAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
			try
			{
				await Clients.All.SendAsync("OnGetItem", asGuid, asType, token, tranName);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
        public async Task GetResponse(WebSanadPrint e)
        {
			try
			{
                SetServer(this);
                // If no client hub instance has been registered yet, the response is dropped.
                if (SanadPrintClientHub.Server != null)
					await SanadPrintClientHub.Server.GetResponse(e);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
	}
    /// <summary>
    /// OnConnectedAsync here does not call SetServer, so Server stays null until a client calls
    /// PingPong or GetAsync.
    /// </summary>
    public class SanadPrintClientHub : Hub
    {
        private static IHubCallerClients Clients;
        private static IClientProxy _getCaller;
        private static SanadPrintClientHub _server;
        public static SanadPrintClientHub Server
        {
            get
            {
                return _server;
            }
        }
        private void SetServer(SanadPrintClientHub value)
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
        public async Task GetAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
			try
			{
                SetServer(this);
                // There is one static slot: a later GetAsync from any client replaces it, so the
                // response goes to the most recent requester.
                _getCaller = base.Clients.Caller;
                if (SanadPrintAccountingHub.Server != null)
					await SanadPrintAccountingHub.Server.GetAsync(asGuid, asType, token, tranName);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
        public async Task GetResponse(WebSanadPrint e)
        {
			try
			{
				// _getCaller is null before any GetAsync has run; the exception that follows is
				// caught and logged.
				await _getCaller.SendAsync("OnGetItem", e);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
	}
}
