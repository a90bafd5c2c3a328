using Microsoft.AspNetCore.SignalR;
using PacketParser.Scale.EventArguments;
using ScaleService.Hubs;

namespace ScaleService.Services;

/// <summary>
/// Tells the scale-info hub's clients (the accounting program's scale window) each time a scale connects or goes.
/// </summary>
public class ScaleInfoStatusWatcher
{
    private readonly IHubContext<ScaleInfoHub, IScaleInfoHubClient> hubContext;

    public ScaleInfoStatusWatcher(ScaleConnectionManager connectionManager, IHubContext<ScaleInfoHub, IScaleInfoHubClient> hubContext)
    {
        this.hubContext = hubContext;
        connectionManager.StatusChanged += ConnectionManager_StatusChanged;
    }

    private void ConnectionManager_StatusChanged(object sender, ScaleConnectionEventArgs e)
        => _ = hubContext.Clients.All.OnStatusChanged(e.Scale, e.Status);
}
