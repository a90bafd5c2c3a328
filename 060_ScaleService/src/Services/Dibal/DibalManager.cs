/*
 * Binds the shared workflow of BaseScaleManager to a Dibal command provider; the class adds no
 * behaviour of its own.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Provider;
using PacketParser.Scale.Services;
using ScaleService.Hubs;
using Serilog;

namespace ScaleService.Services.Dibal;

public class DibalManager : BaseScaleManager, IScaleManager
{
    /// <summary>
    /// Requires an IDibalCommandProvider and passes every argument unchanged to the base
    /// constructor.
    /// </summary>
    public DibalManager(
        MicroScaleInfo scaleInfo,
        IHubContext<ScaleHub, IScaleNotificationClient> hubContext,
        IDibalCommandProvider scaleCommandProvider,
        ILogger logger,
        ConnectionStringOptions conProvider) : 
        base(scaleInfo, hubContext, scaleCommandProvider, logger, conProvider)
    { }
}
