/*
 * Binds the shared workflow of BaseScaleManager to a Takin command provider; the class adds no
 * behaviour of its own.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Provider;
using PacketParser.Scale.Services;
using ScaleService.Hubs;
using Serilog;

namespace ScaleService.Services.Takin
{
    public class TakinManager : BaseScaleManager, IScaleManager
    {
        /// <summary>
        /// Requires an ITakinCommandProvider and passes every argument unchanged to the base
        /// constructor.
        /// </summary>
        public TakinManager(
            MicroScaleInfo scaleInfo,
            IHubContext<ScaleHub, IScaleNotificationClient> hubContext,
            ITakinCommandProvider scaleCommandProvider,
            ILogger logger,
            ConnectionStringOptions conProvider) : 
            base(scaleInfo, hubContext, scaleCommandProvider, logger, conProvider)
        { }
    }

}
