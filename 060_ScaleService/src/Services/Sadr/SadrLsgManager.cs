/*
 * Binds the shared workflow of BaseScaleManager to ISadrCommandProvider, unlike the two Sadr
 * serial managers; no behaviour is added.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Scale;
using PacketParser.Scale.Services;
using ScaleService.Hubs;
using Serilog;

using PacketParser.Scale.Provider;
using PacketParser.Scale.Entities;

namespace ScaleService.Services.Sadr
{
    public class SadrLsgManager : BaseScaleManager, IScaleManager
    {
        /// <summary>
        /// Every argument, including the provider, passes unchanged to the base constructor.
        /// </summary>
        public SadrLsgManager(
            MicroScaleInfo scaleInfo,
            IHubContext<ScaleHub, IScaleNotificationClient> hubContext,
            ISadrCommandProvider scaleCommandProvider,
            ILogger logger,
            ConnectionStringOptions conProvider) : 
            base(scaleInfo, hubContext, scaleCommandProvider, logger, conProvider)
        { }
    }


}
