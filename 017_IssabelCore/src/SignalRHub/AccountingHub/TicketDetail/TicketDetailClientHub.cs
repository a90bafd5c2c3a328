/*
 * Client-facing ticket-detail hub that forwards each request to TicketDetailAccountingHub and
 * routes the reply back to the connection that asked. A request method stores the calling
 * connection in a per-operation static proxy, then calls the matching method on
 * TicketDetailAccountingHub.Server. When that hub later calls the Response method, the reply goes
 * to the stored proxy. Only one caller is held per operation, so overlapping requests of one kind
 * send each reply to the most recent caller.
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
    public class TicketDetailClientHub : Hub
    {
		static IHubCallerClients Clients;
		/// <summary>
		/// One slot per operation, shared by all connections; each new request of that kind
		/// overwrites it, and nothing clears it.
		/// </summary>
		static IClientProxy _saveCaller;
		static IClientProxy _getAllCaller;
		static IClientProxy _getAllByFilterCaller;
		static TicketDetailClientHub _server;
		public static TicketDetailClientHub Server { get => _server; }
		void SetServer(TicketDetailClientHub value)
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

        /// <summary>
        /// Unlike the accounting hub, connecting does not call SetServer here, so Server stays null
        /// until a ping or a request arrives.
        /// </summary>
        public override async Task OnConnectedAsync()
        {
			using (var Monitor = new JaegerMonitor())
			{
				try
				{
					await base.OnConnectedAsync();
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
				}
			}
        }

        public override async Task OnDisconnectedAsync(Exception exception)
        {
			using (var Monitor = new JaegerMonitor())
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
		/// The caller is saved before the null check. Even when no accounting hub has registered
		/// and the request is dropped, the slot still points at this caller.
		/// </summary>
		public async Task SaveAsync(WebTicketDet item, CancellationToken token, string tranName)
		{
			try
			{
				SetServer(this);
				_saveCaller = base.Clients.Caller;
				if (TicketDetailAccountingHub.Server == null) return;
				await TicketDetailAccountingHub.Server.SaveAsync(item, token, tranName);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
		/// <summary>
		/// Invoked by TicketDetailAccountingHub.SaveResponse. If no save request has set
		/// _saveCaller, the send throws on null and the exception is logged.
		/// </summary>
		public async Task SaveResponse(ReturnedSaveFuncInfo e)
		{
			try { await _saveCaller.SendAsync("OnSaveResponse", e); }
			catch (Exception ex) { Log.Error(ex, ""); }
		}

		public async Task GetAllAsync(Guid masterGuid, CancellationToken token, string tranName)
		{
			try
			{
				SetServer(this);
				_getAllCaller = base.Clients.Caller;
				if (TicketDetailAccountingHub.Server == null) return;
				await TicketDetailAccountingHub.Server.GetAllAsync(masterGuid, token, tranName);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
		/// <summary>
		/// Replies under OnGetAllItems to the caller stored by GetAllAsync.
		/// </summary>
		public async Task GetAllResponse(List<WebTicketDet> e)
		{
			try { await _getAllCaller.SendAsync("OnGetAllItems", e); }
			catch (Exception ex) { Log.Error(ex, ""); }
		}

		public async Task GetAllByFilterAsync(TicketDetFilter filter, CancellationToken token, string tranName)
		{
			try
			{
				SetServer(this);
				_getAllByFilterCaller = base.Clients.Caller;
				if (TicketDetailAccountingHub.Server == null) return;
				await TicketDetailAccountingHub.Server.GetAllByFilterAsync(filter, token, tranName);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
		public async Task GetAllByFilterResponseAsync(List<WebTicketReport> e)
		{
			try { await _getAllByFilterCaller.SendAsync("OnGetAllByFilterResponseAsync", e); }
			catch (Exception ex) { Log.Error(ex, ""); }
		}
	}
}
