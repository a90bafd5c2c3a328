using Microsoft.AspNetCore.SignalR;
using PacketParser.Scale;
using PacketParser.Scale.Provider;
using ScaleService.Hubs;
using Serilog;

namespace ScaleService.Services;

/// <summary>
/// Manager that binds the shared base logic to the Calmenia command provider.
/// </summary>
public class CalmeniaManager : BaseScaleManager
{
    public CalmeniaManager(
        MicroScaleInfo scaleInfo,
        IHubContext<ScaleHub, IScaleNotificationClient> hubContext,
        ICalmeniaCommandProvider scaleCommandProvider,
        ILogger logger,
        ConnectionStringOptions conProvider) : 
        base(scaleInfo, hubContext, scaleCommandProvider, logger, conProvider)
    { }
}
