using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Scale;
using PacketParser.Scale.Services;
using ScaleService.Hubs;
using Serilog;
using PacketParser.Scale.Provider;
using PacketParser.Scale.Entities;

namespace ScaleService.Services.Takin
{
    /// <summary>
    /// Manager that binds the shared base logic to the DaldaRo POS command provider. All behaviour
    /// comes from the base class.
    /// </summary>
    public class DaldaRo_PosScaleManager : BaseScaleManager, IScaleManager
    {
        public DaldaRo_PosScaleManager(
            MicroScaleInfo scaleInfo,
            IHubContext<ScaleHub, IScaleNotificationClient> hubContext,
            IDaldaRoPosCommandProvider scaleCommandProvider,
            ILogger logger,
            ConnectionStringOptions conProvider) : 
            base(scaleInfo, hubContext, scaleCommandProvider, logger, conProvider)
        { }
    }

}
