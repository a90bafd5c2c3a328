/*
 * Relays tafsil requests and replies between this SignalR hub and TafsilClientHub. Request methods
 * broadcast an "On…" event with their arguments to every connection of this hub through the static
 * Clients. Connected clients answer by invoking the matching *Response method, which forwards the
 * payload to TafsilClientHub.Server. SetServer must run on some invocation before any broadcast,
 * since it fills the shared static Clients and Server; the connect, disconnect, ping and response
 * handlers all call it, but the request methods do not. Every method catches and logs its own
 * exceptions instead of throwing.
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

namespace IssabelCore.SignalRHub.AccountingHub.Tafsil
{
    public class TafsilAccountingHub : Hub
    {
		/// <summary>
		/// Static and shared by every instance, this hides Hub.Clients inside the class. It stays
		/// null until SetServer first runs, so a broadcast before that throws, and the exception is
		/// logged.
		/// </summary>
		static IHubCallerClients Clients;
		/// <summary>
		/// Static reference other code reads through Server; it is null until an invocation on this
		/// hub calls SetServer.
		/// </summary>
		static TafsilAccountingHub _server;
		public static TafsilAccountingHub Server { get => _server; }
		/// <summary>
		/// Copies the current invocation's client proxies and instance into the statics; each later
		/// call overwrites both.
		/// </summary>
		void SetServer(TafsilAccountingHub value)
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

        /// <summary>
        /// Answers only the calling connection with PingPongAsync and returns true whether or not
        /// the send succeeds; a send failure is logged and added to ret.
        /// </summary>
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
        /// Registers this instance before the base connect logic, so Server and Clients are set as
        /// soon as any client connects.
        /// </summary>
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
		/// Sends to every connection, not to one chosen responder, so each connected client
		/// receives the request; replies come back through GetTafsilResponse.
		/// </summary>
		public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
		{
			try { await Clients.All.SendAsync("OnGetTafsil", guid, token, tranName); }
			catch (Exception ex) { Log.Error(ex, ""); }
		}
		/// <summary>
		/// Callback invoked by the answering client; the reply is dropped without notice when
		/// TafsilClientHub.Server has not been set yet.
		/// </summary>
		public async Task GetTafsilResponse(WebTafsil e)
		{
			try
			{
				SetServer(this);
				if (TafsilClientHub.Server == null) return;
				await TafsilClientHub.Server.GetTafsilResponse(e);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public async Task GetAllAsync(EnSystem system, TafsilFilter filter, CancellationToken token, string tranName)
		{
			try { await Clients.All.SendAsync("OnGetAllItems", system, filter, token, tranName); }
			catch (Exception ex) { Log.Error(ex, ""); }
		}
		public async Task GetAllTafsilResponse(List<WebTafsil> e)
		{
			try
			{
				SetServer(this);
				if (TafsilClientHub.Server == null) return;
				await TafsilClientHub.Server.GetAllTafsilResponse(e);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}


		/// <summary>
		/// Being internal, this cannot be invoked by clients as a hub method; only server code
		/// calls it. Its answer arrives through NextCodeInGroupResponseAsync.
		/// </summary>
		internal async Task NextCodeInGroupAsync(Guid tfGuid, EnSuggestionType suggestionMode, CancellationToken token, string tranName)
		{
			try { await Clients.All.SendAsync("OnNextCodeInGroupAsync", tfGuid, suggestionMode, token, tranName); }
			catch (Exception ex) { Log.Error(ex, ""); }
		}
		public async Task NextCodeInGroupResponseAsync(ReturnedSaveFuncInfoWithValue<long> e)
		{
			try
			{
				SetServer(this);
				if (TafsilClientHub.Server == null) return;
				await TafsilClientHub.Server.NextCodeInGroupResponseAsync(e);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		internal async Task GetByTypeAndCodeAsync(HesabType hesabType, long code, CancellationToken token, string tranName)
		{
			try { await Clients.All.SendAsync("OnGetByTypeAndCodeAsync", hesabType, code, token, tranName); }
			catch (Exception ex) { Log.Error(ex, ""); }
		}
		public async Task GetByTypeAndCodeResponseAsync(WebTafsil e)
		{
			try
			{
				SetServer(this);
				if (TafsilClientHub.Server == null) return;
				await TafsilClientHub.Server.GetByTypeAndCodeResponseAsync(e);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public async Task GetByCodeAsync(long tafsilCode, CancellationToken token, string tranName)
		{
			try { await Clients.All.SendAsync("OnGetByCodeAsync", tafsilCode, token, tranName); }
			catch (Exception ex) { Log.Error(ex, ""); }
		}
		public async Task GetByCodeResponseAsync(WebTafsil e)
		{
			try
			{
				SetServer(this);
				if (TafsilClientHub.Server == null) return;
				await TafsilClientHub.Server.GetByCodeResponseAsync(e);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Passes the entity, the updateAccount flag and tryCount through unchanged; the outcome
		/// returns through SaveResponseAsync.
		/// </summary>
		public async Task SaveAsync(WebTafsil tafsil, bool updateAccount, short tryCount, CancellationToken token, string tranName)
		{
			try { await Clients.All.SendAsync("OnSaveAsync", tafsil, updateAccount, tryCount, token, tranName); }
			catch (Exception ex) { Log.Error(ex, ""); }
		}
		public async Task SaveResponseAsync(ReturnedSaveFuncInfo e)
		{
			try
			{
				SetServer(this);
				if (TafsilClientHub.Server == null) return;
				await TafsilClientHub.Server.SaveResponseAsync(e);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
	}
}
