/*
 * Runs a SignalR hub that relays account balance requests to an accounting hub and sends the
 * answers back. Every hub call stores the current instance and its Clients in static fields, so
 * code outside a hub call can reach the hub through Service. GetAccountSumAsync records the
 * caller's proxy and forwards the request to AccountAccountingClientHub.Service. The result comes
 * back later through GetAccountSunResponseAsync, which sends it to that stored proxy. Only the
 * most recent requester is kept.
 */
using IssabelCore.SignalRHub.AccountingHub.Account;
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.DTO.Account;
using PacketParser.DTO.Signalr;
using PacketParser.Entities;
using PacketParser.Utility;
using System.Text.Json;

namespace IssabelCore.SignalRHub.AccountingHub.Account;

public class AccountClientHub : Hub
{

    private static AccountClientHub? _service;
    private static IHubCallerClients? _client;
    /// <summary>
    /// This is overwritten on each GetAccountSumAsync call, so a reply goes to whoever asked last.
    /// </summary>
    private static IClientProxy? _getAccountSumCaller;

    public static AccountClientHub? Service => _service;

    /// <summary>
    /// Both fields are static; each hub call replaces them with the newest hub instance and its
    /// Clients.
    /// </summary>
    private void SetService(AccountClientHub service)
    {
        try
        {
            _client = Clients;
            _service = service;
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }

    public async Task<bool> PingPong(string message)
    {
        using (JaegerMonitor monitor = new JaegerMonitor())
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                SetService(this);
                if (Clients?.All != null)
                {
                    // The reply goes only to the connection that sent the ping.
                    await Clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }

            return true;
        }
    }


    public override async Task OnConnectedAsync()
    {
        using (JaegerMonitor monitor = new JaegerMonitor())
        {
            try
            {
                SetService(this);
                await base.OnConnectedAsync();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
    }

    public override async Task OnDisconnectedAsync(Exception? exception)
    {
        using (JaegerMonitor monitor = new JaegerMonitor())
        {
            try
            {
                SetService(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                // Disconnect errors go to WebErrorLog rather than Serilog.
                WebErrorLog.Instance.StartLog(e);
            }
        }
    }

    public async Task GetAccountSumAsync(List<Guid> moeinGuidList, List<Guid> tafsilGuidList, bool? status,
        CancellationToken token, string tranName)
    {
        try
        {
            SetService(this);
            _getAccountSumCaller = Clients.Caller;
            // With no accounting hub connected, the method returns and the caller never gets a
            // reply.
            if (AccountAccountingClientHub.Service == null)
                return;

            await AccountAccountingClientHub.Service.GetAccountSumAsync(moeinGuidList, tafsilGuidList, status, token, tranName);
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }

    /// <summary>
    /// Sends the balance to the client that asked (its caller proxy, kept by GetAccountSumAsync).
    /// </summary>
    public async Task GetAccountSunResponseAsync(decimal e)
    {
        try
        {
            // The guard checks the stored _client, but the message goes to _getAccountSumCaller;
            // if no request came first, that proxy is null and the resulting exception is caught
            // and logged.
            if (_client?.All != null)
            {
                await _getAccountSumCaller!.SendAsync("OnGetAccountSumResponseAsync", e);
            }
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }
}
