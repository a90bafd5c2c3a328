/*
 * Hub facing the clients that ask for account sums. GetAccountSumAsync records the caller's
 * connection id in a static field and forwards the request to AccountAccountingClientHub.Service.
 * The result comes back later through GetAccountSunResponseAsync, which the accounting hub calls.
 * That method sends "OnGetAccountSumResponseAsync" only to the recorded connection. Only one id is
 * kept, so each new request replaces it and a pending answer goes to the most recent requester.
 * The static client set and instance are filled by SetService.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.Account
{
    public class AccountClientHub : Hub
    {
        private static AccountClientHub _service = null;
        private static IHubCallerClients _client = null;
        /// <summary>
        /// Connection id of the latest GetAccountSumAsync caller; null until the first request
        /// arrives.
        /// </summary>
        private static string _requestConnectionId = null;

        public static AccountClientHub Service
        {
            get { return _service; }
        }

        private void SetService(AccountClientHub service)
        {
            try
            {
                _client = base.Clients;
                _service = service;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Always returns true; a failed send is only logged.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using var monitor = new JaegerMonitor(nameof(PingPong));

            var res = new ReturnedSaveFuncInfo();

            try
            {
                SetService(this);

                if (Clients?.All != null)
                {
                    await Clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "", "PingPong");
            }

            return true;
        }
        public override async Task OnConnectedAsync()
        {
            using var monitor = new JaegerMonitor(nameof(OnConnectedAsync));

            try
            {
                SetService(this);
                await base.OnConnectedAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using var monitor = new JaegerMonitor(nameof(OnDisconnectedAsync));

            try
            {
                SetService(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", nameof(OnDisconnectedAsync));
            }
        }

        public async Task GetAccountSumAsync(List<Guid> moeinGuidList, List<Guid> tafsilGuidList, bool? status, CancellationToken token, string tranName)
        {
            try
            {
                SetService(this);
                // The id is stored before the accounting hub check, so it changes even when the
                // request is then dropped.
                _requestConnectionId = Context.ConnectionId;

                // Without an accounting hub instance, the request is silently dropped and the
                // client gets no response.
                if (AccountAccountingClientHub.Service == null)
                {
                    return;
                }

                await AccountAccountingClientHub.Service.GetAccountSumAsync(moeinGuidList, tafsilGuidList, status, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Called from the accounting hub rather than by a client of this hub, so it uses the
        /// stored client set and connection id instead of Context.
        /// </summary>
        public async Task GetAccountSunResponseAsync(decimal e)
        {
            try
            {
                // Copying to a local keeps the null check and the send on the same id even if a
                // new request overwrites the field in between.
                var connectionId = _requestConnectionId;
                // If either value is missing, the result is discarded.
                if (_client != null && connectionId != null)
                {
                    await _client.Client(connectionId).SendAsync("OnGetAccountSumResponseAsync", e);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
