/*
 * Client for the WindowsService SignalR hub that invokes the hub methods StartFendadorAsync and
 * GetFendadorStatusAsync. When the hub is not connected, each method returns the CheckConnection
 * result without calling out.
 */
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using ScaleUi_CSharp.Services.Core;
using Serilog;
using System.Threading.Tasks;

namespace ScaleUi_CSharp.Services;
public class WindowsService_Service(ISignalRConnectionFactory<SignalRConnectionFactory.SignalRHub> connectionFactory) : BaseScaleService(connectionFactory, SignalRConnectionFactory.SignalRHub.WindowsService)
{
    private readonly ILogger logger = Log.Logger;

    public async Task<ReturnedSaveFuncInfo> StartFendadorAsync()
    {
        if (State != HubConnectionState.Connected)
        {
            return CheckConnection();
        }
        try
        {
            return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("StartFendadorAsync");
        }
        catch (TaskCanceledException ex)
        {
            // Only a TaskCanceledException is turned into an error result, tagged
            // EnSystem.Windows; other exceptions reach the caller.
            return new ReturnedSaveFuncInfo().AddError(EnSystem.Windows, ex.Message);
        }
    }

    public async Task<ReturnedSaveFuncInfo> GetFendadorStatusAsync()
    {
        if (State != HubConnectionState.Connected)
        {
            return CheckConnection();
        }
        try
        {
            return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("GetFendadorStatusAsync");
        }
        catch (TaskCanceledException ex)
        {
            // Same handling, but the error is tagged EnSystem.Ui; ServiceStatus.OnAllConnected
            // catches and logs anything else thrown.
            return new ReturnedSaveFuncInfo().AddError(EnSystem.Ui, ex.Message);
        }
    }
}
