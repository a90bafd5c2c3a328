/*
 * Binds the shared workflow of BaseScaleManager to a Pand command provider; the class adds no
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
    public class PandManager : BaseScaleManager, IScaleManager
    {
        /// <summary>
        /// Requires an IPandCommandProvider and passes every argument unchanged to the base
        /// constructor.
        /// </summary>
        public PandManager(
            MicroScaleInfo scaleInfo,
            IHubContext<ScaleHub, IScaleNotificationClient> hubContext,
            IPandCommandProvider scaleCommandProvider,
            ILogger logger,
            ConnectionStringOptions conProvider) : 
            base(scaleInfo, hubContext, scaleCommandProvider, logger, conProvider)
        { }
    }

}
