/*
 * Client for the Settings SignalR hub that reads and writes BaseScaleSettings. When the hub is not
 * connected, both methods return the CheckConnection result without any remote call. Otherwise
 * they invoke the hub method "Get" or "Set". Any exception becomes a result carrying an
 * EnSystem.Ui error with the exception message, so callers check HasError instead of catching.
 */
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities;
using ScaleUi_CSharp.Services.Core;
using Serilog;
using System;
using System.Threading.Tasks;

namespace ScaleUi_CSharp.Services;
public class SettingsService(ISignalRConnectionFactory<SignalRConnectionFactory.SignalRHub> connectionFactory) : BaseScaleService(connectionFactory, SignalRConnectionFactory.SignalRHub.Settings)
{
    private readonly ILogger logger = Log.Logger;
    public async Task<ReturnedSaveFuncInfoWithValue<BaseScaleSettings>> GetAsync()
    {
        if (State != HubConnectionState.Connected)
        {
            return CheckConnection<BaseScaleSettings>();
        }
        try
        {
            return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<BaseScaleSettings>>("Get");
        }
        catch (Exception ex)
        {
            return new ReturnedSaveFuncInfoWithValue<BaseScaleSettings>().AddError(EnSystem.Ui, ex.Message);
        }
    }
    public async Task<ReturnedSaveFuncInfo> SetAsync(BaseScaleSettings settings)
    {
        if (State != HubConnectionState.Connected)
        {
            return CheckConnection();
        }
        try
        {
            // The settings object is sent as the single argument of the "Set" hub method.
            return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("Set", settings);
        }
        catch (Exception ex)
        {
            return new ReturnedSaveFuncInfo().AddError(EnSystem.Ui, ex.Message);
        }
    }
}
