/*
 * Sadr scale manager that adds nothing of its own: the scale record, SignalR hub context, Sadr
 * command provider, logger and connection-string options all go straight to BaseScaleManager.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.Provider;
using PacketParser.Scale.Services;
using ScaleService.Hubs;
using Serilog;

namespace ScaleService.Services.Sadr
{
    public class SadrManager : BaseScaleManager, IScaleManager
    {
        public SadrManager(MicroScaleInfo scaleInfo, IHubContext<ScaleHub, IScaleNotificationClient> hubContext, ISadrCommandProvider scaleCommandProvider, ILogger logger, ConnectionStringOptions conProvider)
             : base(scaleInfo, hubContext, scaleCommandProvider, logger, conProvider)
        {

        }
    }
}
