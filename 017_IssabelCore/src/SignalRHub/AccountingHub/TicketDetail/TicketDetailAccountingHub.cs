/*
 * Accounting-side hub for ticket details that broadcasts requests forwarded by
 * TicketDetailClientHub to all of its own connections and passes their replies back. Each *Async
 * method sends an "On…" event to every connection through the static Clients. Each *Response
 * method hands the reply to TicketDetailClientHub.Server. Requests can only go out after some
 * invocation here has run SetServer, which happens on every connect, disconnect, ping and
 * response.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.TicketDetail
{
    public class TicketDetailAccountingHub : Hub
    {
		/// <summary>
		/// Static copy of one invocation's Clients, used by the request methods; it is null until
		/// SetServer runs.
		/// </summary>
		static IHubCallerClients Clients;
		static TicketDetailAccountingHub _server;
		public static TicketDetailAccountingHub Server { get => _server; }
		void SetServer(TicketDetailAccountingHub value)
		{
			try
			{
				Clients = base.Clients;
				_server = value;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

        public async Task<bool> PingPong(string message)
        {
			using (var Monitor = new JaegerMonitor())
			{
				var ret = new ReturnedSaveFuncInfo();
				try
				{
					SetServer(this);
					await Clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					ret.AddReturnedValue(ex);
				}
				return true;
			}
        }

        public override async Task OnConnectedAsync()
        {
			using (var Monitor = new JaegerMonitor())
			{
				try
				{
					SetServer(this);
					await base.OnConnectedAsync();
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
				}
			}
        }

        /// <summary>
        /// Exceptions here go to WebErrorLog rather than to the Serilog call the other handlers
        /// use.
        /// </summary>
        public override async Task OnDisconnectedAsync(Exception exception)
        {
			using (var Monitor = new JaegerMonitor())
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

		/// <summary>
		/// Reply path for SaveAsync: TicketDetailClientHub.SaveResponse delivers it to the
		/// connection that made the save request.
		/// </summary>
		public async Task SaveResponse(ReturnedSaveFuncInfo e)
		{
			try
			{
				SetServer(this);
				if (TicketDetailClientHub.Server == null) return;
				await TicketDetailClientHub.Server.SaveResponse(e);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
		/// <summary>
		/// Called from TicketDetailClientHub.SaveAsync. It broadcasts to all connections, so every
		/// connected responder receives the item.
		/// </summary>
		public async Task SaveAsync(WebTicketDet item, CancellationToken token, string tranName)
		{
			try { await Clients.All.SendAsync("OnSaveItems", item, token, tranName); }
			catch (Exception ex) { Log.Error(ex, ""); }
		}

		public async Task GetAllResponse(List<WebTicketDet> e)
		{
			try
			{
				SetServer(this);
				if (TicketDetailClientHub.Server == null) return;
				await TicketDetailClientHub.Server.GetAllResponse(e);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
		/// <summary>
		/// The reply to this request returns through GetAllResponse, which the client hub sends on
		/// to its stored caller.
		/// </summary>
		public async Task GetAllAsync(Guid masterGuid, CancellationToken token, string tranName)
		{
			try { await Clients.All.SendAsync("OnGetAllItems", masterGuid, token, tranName); }
			catch (Exception ex) { Log.Error(ex, ""); }
		}
		public async Task GetAllByFilterResponseAsync(List<WebTicketReport> e)
		{
			try
			{
				SetServer(this);
				if (TicketDetailClientHub.Server == null) return;
				await TicketDetailClientHub.Server.GetAllByFilterResponseAsync(e);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
		public async Task GetAllByFilterAsync(TicketDetFilter filter, CancellationToken token, string tranName)
		{
			try { await Clients.All.SendAsync("OnGetAllByFilterAsync", filter, token, tranName); }
			catch (Exception ex) { Log.Error(ex, ""); }
		}
	}
}
