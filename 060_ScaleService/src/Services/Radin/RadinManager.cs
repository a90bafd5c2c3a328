/*
 * Binds the shared workflow of BaseScaleManager to a Radin command provider; the class adds no
 * behaviour of its own.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Provider;
using PacketParser.Scale.Services;
using ScaleService.Hubs;
using Serilog;

namespace ScaleService.Services.Radin
{
    public class RadinManager : BaseScaleManager, IScaleManager
    {
        /// <summary>
        /// Requires an IRadinCommandProvider and passes every argument unchanged to the base
        /// constructor.
        /// </summary>
        public RadinManager(
            MicroScaleInfo scaleInfo,
            IHubContext<ScaleHub, IScaleNotificationClient> hubContext,
            IRadinCommandProvider scaleCommandProvider,
            ILogger logger,
            ConnectionStringOptions conProvider) : 
            base(scaleInfo, hubContext, scaleCommandProvider, logger, conProvider)
        { }
    }

}
